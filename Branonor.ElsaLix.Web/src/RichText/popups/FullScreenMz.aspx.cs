/*
 * Adds a script tag for the rich text client script, an embedded web resource of the assembly that
 * holds TextBoxEx, to this popup page's header on each load.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web.RichText.popups
{
    public class FullScreenMz : System.Web.UI.Page
	{
        protected System.Web.UI.HtmlControls.HtmlForm form1;

		/// <summary>
		/// This runs on postbacks too, and AddAt(0) puts the tag ahead of any other header content.
		/// Page.Header is only non-null when the page markup has a server-side head.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			//Registers the rich text client scripts
            string clientScriptUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(TextBoxEx), "Branonor.ElsaLix.Web.ServerControls.ClientScripts.RichTextMz.js");

			StringBuilder builder = new StringBuilder(200);
			builder.AppendLine("<script src=\"" + clientScriptUrl + "\" type=\"text/javascript\"></script>");
	
			//Register the controls to be added to the header of the document
			this.Page.Header.Controls.AddAt(0, new LiteralControl(builder.ToString()));
		}
    }
}
