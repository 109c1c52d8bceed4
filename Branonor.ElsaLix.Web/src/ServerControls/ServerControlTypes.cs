using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The types of conditional comment
    /// </summary>
    public enum CommentType
    {
        /// <summary>
        /// DownlevelHidden is 0, so it is the value of a CommentType field that was never set.
        /// </summary>
        DownlevelHidden = 0,
        DownlevelRevealed = 1
    }

    /// <summary>
    /// How a control is displayed
    /// </summary>
    public enum DisplayTypeEnum
    {
        /// <summary>
        /// Block is 0, so a DisplayTypeEnum field that was never set means Block.
        /// </summary>
        Block = 0,
        Inline = 1,
        Hidden = 2
    }

    /// <summary>
    /// Handles the events raised by a drop menu
    /// </summary>
    public delegate void DropMenuEventHandler(object sender, DropMenuEventArgs e);

    /// <summary>
    /// How a stylesheet is embedded
    /// </summary>
    public enum EmbedType
    {
        Link = 0,
        Import = 1
    }

    /// <summary>
    /// Handles the data bound event of a filter lookup
    /// </summary>
    public delegate void FilterLookupDataBoundEventHandler(object sender, FilterLookupDataBoundEventArgs e);

    /// <summary>
    /// Implemented by grid fields that keep a running total
    /// </summary>
    public interface IRunningTotalField
    {
        void RestartCount();
    }

    /// <summary>
    /// Implemented by grid fields that display a sub-header
    /// </summary>
    public interface ISubHeaderField
    {
        void InitializeSubHeaderCell(string gridViewClientId, DataControlFieldCell cell, DataControlRowState rowState, int rowIndex);
    }

    /// <summary>
    /// How a popup element is positioned
    /// </summary>
    public enum PositioningMode
    {
        /// <summary>
        /// Absolute is 0 and so is the default. The values run from 0 to 7 without gaps.
        /// </summary>
        Absolute = 0,
        Center = 1,
        BottomLeft = 2,
        BottomRight = 3,
        TopLeft = 4,
        TopRight = 5,
        Right = 6,
        Left = 7
    }
}
