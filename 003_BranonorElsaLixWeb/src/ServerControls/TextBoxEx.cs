using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's text box, which can carry meta-data about the field it edits
    /// </summary>
    [ToolboxData("<{0}:TextBoxEx runat=server></{0}:TextBoxEx>")]
    public class TextBoxEx : TextBox
    {
        /// <summary>
        /// Lets you store a set of meta-data for the control
        /// </summary>
        /// <remarks>
        ///     Used by filter boxes (the name of the filter) and custom property fields ("key=value;" options)
        /// </remarks>
        [Bindable(true), Category("Misc"),
        Description("Contains meta-data about the field that can be used in dynamic controls"),
        PersistenceMode(PersistenceMode.Attribute),
        DefaultValue("")]
        public string MetaData
        {
            get
            {
                if (ViewState["MetaData"] == null)
                {
                    return "";
                }
                else
                {
                    return (string)ViewState["MetaData"];
                }
            }
            set
            {
                ViewState["MetaData"] = value;
            }
        }

        /// <summary>
        /// Whether the box edits rich text (HTML). A rich text box is a multi-line box with the
        /// RichText css class added.
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(false)]
        public bool RichText
        {
            get
            {
                if (ViewState["RichText"] == null)
                {
                    return false;
                }
                return (bool)ViewState["RichText"];
            }
            set
            {
                ViewState["RichText"] = value;
            }
        }

        /// <summary>
        /// Makes a rich text box multi-line and marks it with the RichText css class
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (RichText)
            {
                TextMode = TextBoxMode.MultiLine;
                string cssClass = CssClass;
                CssClass = string.IsNullOrEmpty(cssClass) ? "RichText" : cssClass + " RichText";
                base.AddAttributesToRender(writer);
                CssClass = cssClass;
            }
            else
            {
                base.AddAttributesToRender(writer);
            }
        }
    }
}
