using System;

using Branonor.ElsaLix.Common;
using static Branonor.ElsaLix.Common.UrlRoots;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web
{
	/// <summary>
	/// Shown when the user manually entered the URL for the InvalidDbRevision page, 
	/// or if GlobalFunctions detected an invalid DB rev.  In case they select from the project, 
	/// we verify if the DB rev is actually valid, and if so, we redirect to Login.aspx.
	/// </summary>
	public partial class InvalidDbRevision : PageBase
	{
		/// <summary>
		/// Executes when the page is loaded
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">The arguments associated with the event</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			//First check if the database revision is actually invalid

			if (ConfigurationSettings.Default.Database_Revision == Global.REQUIRED_DATABASE_REVISION)
			{
				// If the configured revision matches the required one, there is nothing to report
				// and the user goes to login. The return keeps the title and message code below
				// from running if the request is not ended.
				Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.LOGIN), true);
				return;
			}

			//set title
			((MasterPages.Login)Master).PageTitle = Resources.Main.InvalidDatabase_Title;

			//Set the labels
			ltrMessage.Text = String.Format(Resources.Messages.InvalidDatabase_InvalidRevisionInstalled, "v" + Global.REQUIRED_DATABASE_REVISION, "v" + ConfigurationSettings.Default.Database_Revision);
		}
	}
}
