/*
 * Serves a popup page whose only server-side work, on each load, is to put a script tag at the top
 * of the page head for a script embedded as a web resource in the ServerControls assembly.
 */
namespace Branonor.ElsaLix.Web.RichText.popups
{
	using System;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Branonor.ElsaLix.Web.ServerControls;
	using Branonor.ElsaLix.Common;

	public class FullScreenIe : Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			//We need to inject a link to the script file for the non-ASP.NET AJAX controls
			string ieJsUrl = this.Page.ClientScript.GetWebResourceUrl(
				typeof(Branonor.ElsaLix.Web.ServerControls.TextBoxEx),
					"Branonor.ElsaLix.Web.ServerControls.ClientScripts.RichTextIe.js");
			StringBuilder newScript = new StringBuilder(200);
			newScript.AppendLine("<script src=\"" + ieJsUrl + "\" type=\"text/javascript\"></script>");
			// Index 0 places the tag ahead of every other head control, so this script loads
			// before anything the markup puts in the head.
			Page.Header.Controls.AddAt(0, new LiteralControl(newScript.ToString()));
		}
	}
}
