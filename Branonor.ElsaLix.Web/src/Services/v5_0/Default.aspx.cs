/*
 * Redirects every request for this page to ImportExport.aspx before it renders.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public class Default : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Passing true ends the response at once, so no later page events run.
            Response.Redirect("ImportExport.aspx", true);
        }
    }
}
