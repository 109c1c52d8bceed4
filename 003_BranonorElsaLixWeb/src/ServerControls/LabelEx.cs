using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's label. A label of a required field is marked as such.
    /// </summary>
    [ToolboxData("<{0}:LabelEx runat=server></{0}:LabelEx>")]
    public class LabelEx : Label
    {
        /// <summary>
        /// Whether the field this label names must be filled in. A required label gets the
        /// Required css class and a trailing asterisk.
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool Required
        {
            get
            {
                if (ViewState["Required"] == null)
                {
                    return false;
                }
                return (bool)ViewState["Required"];
            }
            set
            {
                ViewState["Required"] = value;
            }
        }

        /// <summary>
        /// Adds the Required css class to a required label
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (Required)
            {
                string cssClass = CssClass;
                CssClass = string.IsNullOrEmpty(cssClass) ? "Required" : cssClass + " Required";
                base.AddAttributesToRender(writer);
                CssClass = cssClass;
            }
            else
            {
                base.AddAttributesToRender(writer);
            }
        }

        /// <summary>
        /// Renders the text, followed by an asterisk for a required field
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            if (Required)
            {
                writer.Write("<span class=\"RequiredMark\">*</span>");
            }
        }
    }
}
