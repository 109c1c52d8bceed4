using System;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using static Branonor.ElsaLix.Common.UrlRoots;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web
{
	/// <summary>
	/// Used to dynamically redirect the user to the 'Incident Tab' of the selected project
	/// If none is selected then shows the project list page.
	/// </summary>
	public class IncidentSelector : LocalizedHttpHandler
	{
		private const string CLASS_NAME = "Branonor.ElsaLix.Web.IncidentSelector::";

		/// <summary>
		/// This method is responsible for handling the redirect
		/// </summary>
		/// <param name="context"></param>
		public override void ProcessRequest(HttpContext context)
		{
			//Call the base class
			base.ProcessRequest(context);

			//Start Logging
			Logger.LogEnteringEvent(CLASS_NAME + "ProcessRequest");

			// Redirect(url, true) ends the request by throwing ThreadAbortException, which the
			// first catch ignores so that a normal redirect is not logged as an error.
			try
			{
				string queryParams = "";

				//Check for messages
				if (!String.IsNullOrWhiteSpace(context.Request.QueryString["errorMessage"]))
				{
					// Only a non-blank message is passed on. It is trimmed and URL-encoded so that
					// it survives as a query-string value on whichever page is chosen.
					queryParams = "?errorMessage=" + context.Server.UrlEncode(context.Request.QueryString["errorMessage"].Trim());
				}

				//If we have a project, redirect to the incidents tab of that project
				if (CurrentUserId.HasValue && ProjectId > 0)
				{
					//See if the project has the incident board as the default home page
					ProjectSettingsCollection projectSettings = new ProjectSettingsCollection(ProjectId, CurrentUserId.Value, "IncidentBoard.General");
					// The stored settings must be loaded before ProjectHomePage is read. Without
					// this call the lookup sees no value and always takes the -4 branch.
					projectSettings.Restore();
					// The -5 target is used only when the stored home page is exactly "Board" and
					// the license is not Sources. A missing or different value falls back to -4.
					if (projectSettings["ProjectHomePage"] != null && (string)projectSettings["ProjectHomePage"] == "Board" && License.LicenseProductName != LicenseProductNameEnum.Sources)
					{
						context.Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.INCIDENTS, ProjectId, ARTIFACT_ID_BOARD) + queryParams, true);
					}
					else
					{
						context.Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.INCIDENTS, ProjectId, ARTIFACT_ID_LIST) + queryParams, true);
					}
				}
				else
				{
					context.Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.PROJECT_SELECTOR) + queryParams, true);
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				//Do nothing, since it's just happening due to the redirect
			}
			catch (Exception exception)
			{
				// The log is flushed before the redirect because the redirect aborts the thread.
				// The fallback URL does not carry any error message.
				Logger.LogErrorEvent(CLASS_NAME + "ProcessRequest", exception);
				Logger.Flush();

				//Redirect to the project selector page instead
				context.Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.PROJECT_SELECTOR), true);
			}
		}

		/// <summary>
		/// This handler is not reusable
		/// </summary>
		public override bool IsReusable
		{
			get
			{
				// Not reusable, so ASP.NET builds a new handler instance for each request.
				return false;
			}
		}
	}
}
