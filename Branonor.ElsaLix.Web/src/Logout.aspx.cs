using System;
using static Branonor.ElsaLix.Common.UrlRoots;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web
{
	/// <summary>
	/// This page logouts the user
	/// </summary>
	public partial class Logout : PageBase
	{
		/// <summary>
		/// Executes when the page is loaded
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">The arguments associated with the event</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			//[SPIRATEAM-2323] - Kill all the sessions associated with the user
			KillAllSessionsForUser();

			// This runs after the sessions are killed, because KillAllSessionsForUser finds the
			// user through Membership.GetUser while the request is still signed in. SignOut drops
			// the forms ticket and Abandon ends this session.
			System.Web.Security.FormsAuthentication.SignOut();
			Session.Abandon();

			//Redirect to landing page
			Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.LOGIN, 0, 0), true);
		}

		/// <summary>
		/// Kills all the sessions for this particular user
		/// </summary>
		protected void KillAllSessionsForUser()
		{
			System.Web.Security.MembershipUser currentMembershipUser = System.Web.Security.Membership.GetUser();
			if (currentMembershipUser != null && currentMembershipUser.ProviderUserKey != null)
			{
				// The cast expects the provider key to be an int. Ids of zero or below are
				// skipped.
				int userId = (int)currentMembershipUser.ProviderUserKey;
				if (userId > 0)
				{
					Global.KillUserSessions(userId, false);
				}
			}
		}
	}
}
