using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Displays a message to the user (an error or an information), styled by its type. Nothing
    /// is rendered while the message text is empty.
    /// </summary>
    [ToolboxData("<{0}:MessageBox runat=server></{0}:MessageBox>")]
    public class MessageBox : Label
    {
        /// <summary>
        /// The kinds of message
        /// </summary>
        public enum MessageType
        {
            /// <summary>
            /// Information is 0, so a message whose type was never set is an information.
            /// </summary>
            Information = 0,
            Error = 1
        }

        /// <summary>
        /// The kind of message being displayed; kept in view state
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(MessageType.Information)]
        public MessageType Type
        {
            get
            {
                if (ViewState["Type"] == null)
                {
                    return MessageType.Information;
                }
                return (MessageType)ViewState["Type"];
            }
            set
            {
                ViewState["Type"] = value;
            }
        }

        /// <summary>
        /// The css classes of a message of the given type
        /// </summary>
        /// <param name="type">The message type</param>
        /// <returns>The css classes</returns>
        public static string GetCssClass(MessageType type)
        {
            if (type == MessageType.Error)
            {
                return "MessageBox alert alert-danger";
            }
            return "MessageBox alert alert-info";
        }

        /// <summary>
        /// The DIV tag is used.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Adds the css classes of the message type to any class set on the control
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            string typeCssClass = GetCssClass(Type);
            CssClass = string.IsNullOrEmpty(cssClass) ? typeCssClass : typeCssClass + " " + cssClass;
            base.AddAttributesToRender(writer);
            CssClass = cssClass;
            writer.AddAttribute("role", "alert");
        }

        /// <summary>
        /// Renders the message, or nothing when there is no message text
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                base.Render(writer);
            }
        }
    }
}
