using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.MasterPages
{
    /// <summary>
    /// The master page of the pages shown before the log-in (log-in, password recovery, database check):
    /// a header with the page's title, the page's content and a footer
    /// </summary>
    public class Login : MasterPage
    {
        /// <summary>The name of the application, shown in the title</summary>
        public const string PRODUCT_NAME = "ElsaLix";

        protected Literal ltrTitle;
        protected Literal ltrPageTitle;

        private string pageTitle = "";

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
                this.pageTitle = value ?? "";
            }
        }

        /// <summary>
        /// Shows the title
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string productName = PRODUCT_NAME;
            this.ltrTitle.Text = Microsoft.Security.Application.Encoder.HtmlEncode(String.IsNullOrEmpty(this.pageTitle) ? productName : this.pageTitle + " - " + productName);
            this.ltrPageTitle.Text = Microsoft.Security.Application.Encoder.HtmlEncode(this.pageTitle);
        }
    }
}
