using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A box for rich text (HTML). It renders as a multi-line text box with the RichTextBox css
    /// class; it registers as a script control but brings no client script of its own.
    /// </summary>
    [ToolboxData("<{0}:RichTextBoxJ runat=server></{0}:RichTextBoxJ>")]
    public class RichTextBoxJ : TextBox, IScriptControl
    {
        /// <summary>
        /// Creates the box
        /// </summary>
        public RichTextBoxJ()
        {
            TextMode = TextBoxMode.MultiLine;
        }

        /// <summary>
        /// The project that screenshots pasted into the box are stored in; rendered as the
        /// data-screenshot-project-id attribute when set
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(-1)]
        public int Screenshot_ProjectId
        {
            get
            {
                if (ViewState["Screenshot_ProjectId"] == null)
                {
                    return -1;
                }
                return (int)ViewState["Screenshot_ProjectId"];
            }
            set
            {
                ViewState["Screenshot_ProjectId"] = value;
            }
        }

        /// <summary>
        /// Adds the RichTextBox css class, the maximum length (a multi-line box does not render
        /// MaxLength itself) and the screenshot project
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            CssClass = string.IsNullOrEmpty(cssClass) ? "RichTextBox" : cssClass + " RichTextBox";
            base.AddAttributesToRender(writer);
            CssClass = cssClass;
            if (MaxLength > 0)
            {
                writer.AddAttribute("maxlength", MaxLength.ToString());
            }
            if (Screenshot_ProjectId > 0)
            {
                writer.AddAttribute("data-screenshot-project-id", Screenshot_ProjectId.ToString());
            }
        }

        #region IScriptControl Members

        /// <summary>
        /// The box has no client control, so there are no descriptors
        /// </summary>
        /// <returns>An empty list</returns>
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            return new List<ScriptDescriptor>();
        }

        /// <summary>
        /// The box has no client script, so there are no references
        /// </summary>
        /// <returns>An empty list</returns>
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            return new List<ScriptReference>();
        }

        #endregion
    }
}
