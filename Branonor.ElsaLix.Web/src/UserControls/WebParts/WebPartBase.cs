using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// The base of the user controls shown as web parts on the dashboards: their title, the project or program
    /// (project group) they show, whether they are shown, and the message box their errors go to
    /// </summary>
    public class WebPartBase : UserControl, IWebPart
    {
        private int? projectId = null;
        private int? projectGroupId = null;
        private string title = "";
        private string description = "";
        private string subtitle = "";
        private string titleUrl = "";
        private string titleIconImageUrl = "";
        private string catalogIconImageUrl = "";

        /// <summary>
        /// The message box that the web part's errors are shown in (set by the page; may be null)
        /// </summary>
        public MessageBox Message { get; set; }

        /// <summary>
        /// The project the web part shows: the one set, else the page's current project (0 if none)
        /// </summary>
        public int ProjectId
        {
            get
            {
                if (this.projectId.HasValue)
                {
                    return this.projectId.Value;
                }
                PageLayout pageLayout = Page as PageLayout;
                return (pageLayout == null) ? 0 : pageLayout.ProjectId;
            }
            set
            {
                this.projectId = value;
            }
        }

        /// <summary>
        /// The program (project group) the web part shows: the one set, else the one in the page's address (0 if none)
        /// </summary>
        public int ProjectGroupId
        {
            get
            {
                if (this.projectGroupId.HasValue)
                {
                    return this.projectGroupId.Value;
                }
                int value;
                if (Int32.TryParse(Context.Request.QueryString[Classes.UrlRewriterModule.PARAMETER_PROJECT_GROUP_ID], NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    return value;
                }
                return 0;
            }
            set
            {
                this.projectGroupId = value;
            }
        }

        /// <summary>
        /// Whether the web part is shown: it is visible and, on a dashboard, neither closed nor minimized
        /// </summary>
        public bool WebPartVisible
        {
            get
            {
                if (!Visible)
                {
                    return false;
                }
                WebPart webPart = Parent as WebPart;
                if (webPart != null)
                {
                    return !webPart.IsClosed && webPart.ChromeState != PartChromeState.Minimized;
                }
                return true;
            }
        }

        #region IWebPart

        /// <summary>The title of the web part</summary>
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value ?? "";
            }
        }

        /// <summary>The description of the web part</summary>
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value ?? "";
            }
        }

        /// <summary>The subtitle of the web part</summary>
        public string Subtitle
        {
            get
            {
                return this.subtitle;
            }
        }

        /// <summary>The address the title links to</summary>
        public string TitleUrl
        {
            get
            {
                return this.titleUrl;
            }
            set
            {
                this.titleUrl = value ?? "";
            }
        }

        /// <summary>The icon of the title</summary>
        public string TitleIconImageUrl
        {
            get
            {
                return this.titleIconImageUrl;
            }
            set
            {
                this.titleIconImageUrl = value ?? "";
            }
        }

        /// <summary>The icon of the web part in the catalog</summary>
        public string CatalogIconImageUrl
        {
            get
            {
                return this.catalogIconImageUrl;
            }
            set
            {
                this.catalogIconImageUrl = value ?? "";
            }
        }

        #endregion
    }
}
