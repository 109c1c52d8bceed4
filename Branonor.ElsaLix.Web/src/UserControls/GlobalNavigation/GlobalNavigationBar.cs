using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web.UserControls.GlobalNavigation
{
    /// <summary>
    /// The global navigation of the main master page: the links to the start page, the administration and
    /// the log-out, the highlighted link of the current page and the page's breadcrumb
    /// </summary>
    [ToolboxData("<{0}:GlobalNavigationBar runat=server></{0}:GlobalNavigationBar>")]
    public class GlobalNavigationBar : WebControl
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.GlobalNavigation.GlobalNavigationBar::";

        private bool userIsAdmin = false;
        private string userFullName = null;

        /// <summary>
        /// The navigation renders as a DIV
        /// </summary>
        public GlobalNavigationBar()
            : base(HtmlTextWriterTag.Div)
        {
            this.HighlightedLink = NavigationHighlightedLink.None;
        }

        /// <summary>The link to highlight</summary>
        public NavigationHighlightedLink HighlightedLink { get; set; }

        /// <summary>The breadcrumb shown after the links (the current page)</summary>
        public string BreadcrumbText { get; set; }

        /// <summary>
        /// Reads the logged-in user's name and rights for the links
        /// </summary>
        /// <param name="reload">Whether to read them again even when already read (e.g. after the user's profile changed)</param>
        public void LoadAndBind(bool reload)
        {
            if (!reload && this.userFullName != null)
            {
                return;
            }
            HttpContext context = HttpContext.Current;
            if (context != null && context.Request.IsAuthenticated)
            {
                ProfileEx profile = new ProfileEx(context.User.Identity.Name);
                this.userIsAdmin = profile.IsAdmin;
                this.userFullName = String.IsNullOrEmpty(profile.FullName) ? context.User.Identity.Name : profile.FullName;
            }
            else
            {
                this.userIsAdmin = false;
                this.userFullName = "";
            }
        }

        /// <summary>
        /// Reads the user before the navigation renders
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            try
            {
                LoadAndBind(false);
            }
            catch (Exception exception)
            {
                //The page still renders without the user's name
                Logger.LogErrorEvent(CLASS_NAME + "OnPreRender", exception);
                this.userFullName = "";
            }
        }

        /// <summary>
        /// Adds the navigation's css class
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, String.IsNullOrEmpty(CssClass) ? "GlobalNavigation" : "GlobalNavigation " + CssClass);
            base.AddAttributesToRender(writer);
        }

        /// <summary>
        /// Renders the links and the breadcrumb
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderLink(writer, "~/Default.aspx", global::Resources.Main.SiteMap_MyPage, this.HighlightedLink == NavigationHighlightedLink.None);
            if (this.userIsAdmin)
            {
                RenderLink(writer, UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.Administration_Global), global::Resources.Main.GlobalNavigation_Administration, this.HighlightedLink == NavigationHighlightedLink.Administration);
            }
            if (!String.IsNullOrEmpty(this.userFullName))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "UserName");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(this.userFullName);
                writer.RenderEndTag();
                RenderLink(writer, "~/Logout.aspx", global::Resources.Buttons.LogOut, false);
            }
            if (!String.IsNullOrEmpty(this.BreadcrumbText))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "Breadcrumb");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(this.BreadcrumbText);
                writer.RenderEndTag();
            }
        }

        /// <summary>
        /// Renders one link
        /// </summary>
        private void RenderLink(HtmlTextWriter writer, string url, string text, bool highlighted)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveUrl(url));
            if (highlighted)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "Highlighted");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.WriteEncodedText(text);
            writer.RenderEndTag();
            writer.Write(" ");
        }
    }
}
