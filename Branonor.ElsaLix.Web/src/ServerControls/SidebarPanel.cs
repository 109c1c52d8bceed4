using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A panel at the side of a page: a header (a link to HeaderUrl when set) above a body of
    /// BodyWidth holding the panel's contents. A minimized panel shows only its header.
    /// </summary>
    [ToolboxData("<{0}:SidebarPanel runat=server></{0}:SidebarPanel>")]
    public class SidebarPanel : Panel
    {
        /// <summary>
        /// The caption of the header
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string HeaderCaption
        {
            get
            {
                if (ViewState["HeaderCaption"] == null)
                {
                    return "";
                }
                return (string)ViewState["HeaderCaption"];
            }
            set
            {
                ViewState["HeaderCaption"] = value;
            }
        }

        /// <summary>
        /// The page the header links to; the header is plain text when empty
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(""), UrlProperty]
        public string HeaderUrl
        {
            get
            {
                if (ViewState["HeaderUrl"] == null)
                {
                    return "";
                }
                return (string)ViewState["HeaderUrl"];
            }
            set
            {
                ViewState["HeaderUrl"] = value;
            }
        }

        /// <summary>
        /// Whether the panel shows only its header
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool Minimized
        {
            get
            {
                if (ViewState["Minimized"] == null)
                {
                    return false;
                }
                return (bool)ViewState["Minimized"];
            }
            set
            {
                ViewState["Minimized"] = value;
            }
        }

        /// <summary>
        /// The width of the body
        /// </summary>
        [Bindable(true), Category("Layout"), DefaultValue(typeof(Unit), "")]
        public Unit BodyWidth
        {
            get
            {
                if (ViewState["BodyWidth"] == null)
                {
                    return Unit.Empty;
                }
                return (Unit)ViewState["BodyWidth"];
            }
            set
            {
                ViewState["BodyWidth"] = value;
            }
        }

        /// <summary>
        /// The project whose settings (minimized, width) the panel shows; rendered as the
        /// data-project-id attribute when set
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(-1)]
        public int ProjectId
        {
            get
            {
                if (ViewState["ProjectId"] == null)
                {
                    return -1;
                }
                return (int)ViewState["ProjectId"];
            }
            set
            {
                ViewState["ProjectId"] = value;
            }
        }

        /// <summary>
        /// Adds the SidebarPanel css classes and the project
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            string panelCssClass = Minimized ? "SidebarPanel Minimized" : "SidebarPanel";
            CssClass = string.IsNullOrEmpty(cssClass) ? panelCssClass : panelCssClass + " " + cssClass;
            base.AddAttributesToRender(writer);
            CssClass = cssClass;
            if (ProjectId > 0)
            {
                writer.AddAttribute("data-project-id", ProjectId.ToString());
            }
        }

        /// <summary>
        /// Renders the header and, unless minimized, the body with the contents
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "SidebarPanel-Header");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (!string.IsNullOrEmpty(HeaderUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveClientUrl(HeaderUrl));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(HeaderCaption);
                writer.RenderEndTag();
            }
            else
            {
                writer.WriteEncodedText(HeaderCaption);
            }
            writer.RenderEndTag();

            if (!Minimized)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "SidebarPanel-Body");
                if (!BodyWidth.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, BodyWidth.ToString());
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                base.RenderContents(writer);
                writer.RenderEndTag();
            }
        }
    }
}
