/*
 * Code-behind for a help banner page that fills a label with the product type from the shared
 * Configuration class.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Help
{
    public class Banner : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Label lblProductName;

        /// <summary>
        /// This runs on every request, including postbacks, so the label is set again each time the
        /// page is built.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Get the product name from the config file
            lblProductName.Text = Configuration.GetProductType();
        }
    }
}
