using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;

namespace Branonor.ElsaLix.Web.MasterPages
{
    /// <summary>
    /// The master page of the application's pages: a header with the global navigation and the page's title,
    /// the page's content and a footer. The page's <see cref="HeaderSettingsAttribute"/> gives the link to
    /// highlight, the breadcrumb and the title (when the page sets none itself).
    /// </summary>
    public class Main : MasterPage
    {
        protected Literal ltrTitle;
        protected Literal ltrPageTitle;
        protected HyperLink lnkHelp;

        /// <summary>The global navigation</summary>
        protected GlobalNavigationBar tstGlobalNavigation;

        private string pageTitle = null;

        /// <summary>
        /// The title of the page, shown in the header and the browser's title bar
        /// </summary>
        public string PageTitle
        {
            get
            {
                return this.pageTitle;
            }
            set
            {
                this.pageTitle = value;
            }
        }

        /// <summary>
        /// The global navigation of the page
        /// </summary>
        public GlobalNavigationBar TstGlobalNavigation
        {
            get
            {
                return this.tstGlobalNavigation;
            }
        }

        /// <summary>
        /// Applies the page's header settings
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            HeaderSettingsAttribute headerSettings = (HeaderSettingsAttribute)Attribute.GetCustomAttribute(Page.GetType(), typeof(HeaderSettingsAttribute), true);
            if (headerSettings != null)
            {
                this.tstGlobalNavigation.HighlightedLink = headerSettings.HighlightedLink;
                if (!String.IsNullOrEmpty(headerSettings.SiteMapKey) && String.IsNullOrEmpty(this.tstGlobalNavigation.BreadcrumbText))
                {
                    this.tstGlobalNavigation.BreadcrumbText = LocalizeKey(headerSettings.SiteMapKey);
                }
                if (!String.IsNullOrEmpty(headerSettings.PageTitleKey) && this.pageTitle == null)
                {
                    this.pageTitle = LocalizeKey(headerSettings.PageTitleKey);
                }
                if (!String.IsNullOrEmpty(headerSettings.HelpPath))
                {
                    //The guide of the help viewer that describes the page: the administration guide for the administration pages
                    this.lnkHelp.NavigateUrl = "~/Help/Help.aspx?" + PageBase.PARAMETER_HELP_URL + "=" + ((Page is AdministrationBase) ? "Administration-Guide" : "User-Manual");
                    this.lnkHelp.Visible = true;
                }
            }
        }

        /// <summary>
        /// Shows the title
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string title = this.pageTitle ?? "";
            this.ltrTitle.Text = Microsoft.Security.Application.Encoder.HtmlEncode(String.IsNullOrEmpty(title) ? Login.PRODUCT_NAME : title + " - " + Login.PRODUCT_NAME);
            this.ltrPageTitle.Text = Microsoft.Security.Application.Encoder.HtmlEncode(title);
        }

        /// <summary>
        /// Returns the text of an entry of the Main resources, or the given text when there is no such entry
        /// </summary>
        private static string LocalizeKey(string key)
        {
            string text = global::Resources.Main.ResourceManager.GetString(key, global::Resources.Main.Culture);
            return String.IsNullOrEmpty(text) ? key : text;
        }
    }
}
