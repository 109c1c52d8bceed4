using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A box for a color, kept as its six hexadecimal digits without '#' (e.g. "ff0000"). The box
    /// is shown in the color it holds.
    /// </summary>
    [ToolboxData("<{0}:ColorPicker runat=server></{0}:ColorPicker>")]
    public class ColorPicker : TextBox
    {
        /// <summary>
        /// Six hexadecimal digits
        /// </summary>
        private static readonly Regex colorRegex = new Regex("^[0-9a-fA-F]{6}$");

        /// <summary>
        /// The color as six hexadecimal digits; a leading '#' is dropped
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = (value != null && value.StartsWith("#")) ? value.Substring(1) : value;
            }
        }

        /// <summary>
        /// Limits the box to the six digits and shows it in its color
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (MaxLength == 0)
            {
                MaxLength = 6;
            }
            base.AddAttributesToRender(writer);
            if (Text != null && colorRegex.IsMatch(Text))
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#" + Text);
            }
        }
    }
}
