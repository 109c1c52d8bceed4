using System.Web.UI;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The drop-down list used on the pages of the newer layout
    /// </summary>
    [ToolboxData("<{0}:UnityDropDownListEx runat=server></{0}:UnityDropDownListEx>")]
    public class UnityDropDownListEx : DropDownListEx
    {
    }

    /// <summary>
    /// The multi-value list used on the pages of the newer layout
    /// </summary>
    [ToolboxData("<{0}:UnityDropDownMultiList runat=server></{0}:UnityDropDownMultiList>")]
    public class UnityDropDownMultiList : DropDownMultiList
    {
    }

    /// <summary>
    /// The text box used on the pages of the newer layout
    /// </summary>
    [ToolboxData("<{0}:UnityTextBoxEx runat=server></{0}:UnityTextBoxEx>")]
    public class UnityTextBoxEx : TextBoxEx
    {
    }
}
