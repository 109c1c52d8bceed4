/*
 * Builds the help frameset by pointing its reading pane and table of contents frames at their
 * pages, passing on the help file and section named in the query string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Help
{
	/// <summary>
	/// The help frameset page
	/// </summary>
	public class Frameset : PageBase
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl frmHelpCenter;
		protected System.Web.UI.HtmlControls.HtmlGenericControl ftmBanner;
		protected System.Web.UI.HtmlControls.HtmlGenericControl frmTableOfContents;
		protected System.Web.UI.HtmlControls.HtmlGenericControl frmReadingPane;
	
		protected void Page_Load(object sender, System.EventArgs e)
		{
			//Bind the title
			this.Page.Title = Configuration.GetProductType() + " Online Help";
			
			//Read the querystring parameters for the section
			string sectionName = Request.QueryString[PARAMETER_HELP_SECTION];
			string helpUrl = Request.QueryString[PARAMETER_HELP_URL];
			// An absent or empty helpUrl falls back to the user manual file, so both frames always
			// get a document to load.
			if (helpUrl == null || helpUrl == "")
			{
				helpUrl = "User Manual.xml";
			}

			//Render the different versions if we have no section
			if (sectionName == null || sectionName == "")
			{
				// Encoding keeps the query string intact, so the default name becomes
				// "User+Manual.xml".
				frmReadingPane.Attributes["src"] = "ReadingPane.aspx?helpUrl=" + HttpUtility.UrlEncode(helpUrl);
				frmTableOfContents.Attributes["src"] = "TableOfContents.aspx?helpUrl=" + HttpUtility.UrlEncode(helpUrl);
			}
			else
			{
				// Only the reading pane receives the section; the table of contents gets the same
				// URL in both branches.
				frmReadingPane.Attributes["src"] = "ReadingPane.aspx?helpUrl=" + HttpUtility.UrlEncode(helpUrl) + "&section=" + HttpUtility.UrlEncode(sectionName);
				frmTableOfContents.Attributes["src"] = "TableOfContents.aspx?helpUrl=" + HttpUtility.UrlEncode(helpUrl);
			}
		}
	}
}
