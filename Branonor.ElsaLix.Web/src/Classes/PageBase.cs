using System;
using System.Web;
using System.Web.Security;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// The base of every page of the application: the profile of the logged-in user and small helpers.
    /// It records the logged-in user in the session ('userId'), which the application uses to list and end
    /// the sessions of a user.
    /// </summary>
    public class PageBase : System.Web.UI.Page
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.PageBase::";

        /// <summary>The query string parameter of the help document to show</summary>
        public const string PARAMETER_HELP_URL = "helpUrl";

        /// <summary>The query string parameter of the section of the help document to show</summary>
        public const string PARAMETER_HELP_SECTION = "section";

        /// <summary>The session entry holding the id of the logged-in user</summary>
        public const string SESSION_USER_ID = "userId";

        /// <summary>The session entry telling whether the logged-in user is a system administrator</summary>
        public const string SESSION_USER_IS_ADMIN = "userIsAdmin";

        /// <summary>The session entry holding the id of the current project</summary>
        public const string SESSION_PROJECT_ID = "projectId";

        /// <summary>The session entry holding the name of the current project</summary>
        public const string SESSION_PROJECT_NAME = "projectName";

        /// <summary>The session entry holding the user's role in the current project</summary>
        public const string SESSION_PROJECT_ROLE_ID = "projectRoleId";

        /// <summary>The session entry holding the name of the user's role in the current project</summary>
        public const string SESSION_PROJECT_ROLE_NAME = "projectRoleName";

        private ProfileEx profile = null;

        /// <summary>
        /// The profile of the logged-in user (read on first use; an empty profile when no one is logged in)
        /// </summary>
        protected ProfileEx Profile
        {
            get
            {
                if (this.profile == null)
                {
                    string userName = (User != null && User.Identity != null && User.Identity.IsAuthenticated) ? User.Identity.Name : null;
                    this.profile = new ProfileEx(userName);
                }
                return this.profile;
            }
        }

        /// <summary>
        /// Records the logged-in user in the session
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnInit(EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "OnInit";
            if (Context != null && Context.Request.IsAuthenticated && Context.Session != null && !(Context.Session[SESSION_USER_ID] is int))
            {
                try
                {
                    MembershipUser membershipUser = Membership.GetUser();
                    if (membershipUser != null && membershipUser.ProviderUserKey is int)
                    {
                        Context.Session[SESSION_USER_ID] = (int)membershipUser.ProviderUserKey;
                    }
                }
                catch (Exception exception)
                {
                    //The page still works without the session entry
                    Logger.LogErrorEvent(METHOD_NAME, exception);
                }
            }
            base.OnInit(e);
        }

        /// <summary>
        /// Sends the user back to the start page with the message that he may not view the page (ends the request)
        /// </summary>
        protected void RedirectNotPermittedToView()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SystemHome) + "?" + GlobalFunctions.PARAMETER_ERROR_MESSAGE + "=" + HttpUtility.UrlEncode(global::Resources.Messages.GlobalNavigation_NotHavePermissionToView), true);
        }

        /// <summary>
        /// Whether a text is a whole number
        /// </summary>
        /// <param name="value">The text</param>
        /// <returns>True if it is an integer</returns>
        public static bool IsInteger(string value)
        {
            int result;
            return Int32.TryParse(value, out result);
        }
    }
}
