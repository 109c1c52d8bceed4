using System;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// Default page for the website. Will decide what the landing page based on
    /// the user's settings
    /// </summary>
    public partial class _Default : PageBase
    {
        /// <summary>
        ///Handles the entire logic for determining the landing page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //See if we're logged in first
            var currentMembership = System.Web.Security.Membership.GetUser();
            // Membership.GetUser() returns null when no one is signed in, so anonymous visitors go
            // straight to the system home page.
            if (currentMembership == null)
            {
                // With endResponse true, Redirect ends the response by throwing
                // ThreadAbortException, so the return and every break below are never reached.
                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SystemHome), true);
                return;
            }
            // The membership provider's user key must be an int, or this cast throws
            // InvalidCastException.
            int userId = (int)currentMembership.ProviderUserKey;

            //First see what page the user wants to a start page
            UserSettingsCollection userSettings = new UserSettingsCollection(userId, "UserProfile.GeneralSettings");
            userSettings.Restore();

            //See which start page they want to use
            if (userSettings["StartPage"] != null && userSettings["StartPage"] is int)
            {
                // A stored int that matches neither case below still casts without error and falls
                // through to the default branch.
                NavigationHighlightedLink startPageSelection = (NavigationHighlightedLink)(int)userSettings["StartPage"];

                //See if we have a last opened project
                int lastOpenedProjectId = (Profile.LastOpenedProjectId.HasValue) ? Profile.LastOpenedProjectId.Value : 0;

                //Else depends what they selected
                switch (startPageSelection)
                {
                    // With no last opened project group, this falls back to the system home page.
                    case NavigationHighlightedLink.ProjectGroupHome:
                        //Redirect to last opened project group
                        if (Profile.LastOpenedProjectGroupId.HasValue)
                        {
                            Response.Redirect(UrlRewriterModule.RetrieveGroupRewriterURL(UrlRoots.NavigationLinkEnum.ProjectGroupHome, Profile.LastOpenedProjectGroupId.Value), true);
                        }
                        else
                        {
                            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SystemHome), true);
                        }
                        break;
                    case NavigationHighlightedLink.ProjectHome:
                        //Redirect to last opened project
                        if (Profile.LastOpenedProjectId.HasValue)
                        {
                            //See if they have a default page - otherwise the project general
                            ProjectSettingsCollection projectSettings = new ProjectSettingsCollection(lastOpenedProjectId, userId, "ProjectHome.GeneralSettings");
                            projectSettings.Restore();
                            // Only a string setting is used as the project home tab; a missing
                            // value or any other type falls back to the General tab.
                            if (projectSettings["ProjectHomePage"] != null && projectSettings["ProjectHomePage"] is string)
                            {
                                string startPage = (string)projectSettings["ProjectHomePage"];
                                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, lastOpenedProjectId, 0, startPage), true);
                            }
                            else
                            {
                                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, lastOpenedProjectId, 0, "General"), true);
                            }
                        }
                        else
                        {
                            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SystemHome), true);
                        }
                        break;
                    // The last project id is passed along, or 0 when none is recorded.
                    default:
                        //Redirect to last opened project
                        Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SystemHome, lastOpenedProjectId, 0), true);
                        break;
                }
            }
            else
            {
                //Redirect to last opened project
                int lastOpenedProjectId = (Profile.LastOpenedProjectId.HasValue) ? Profile.LastOpenedProjectId.Value : 0;
                // A missing or non-int StartPage setting takes the same route as the default
                // branch, e.g. last project 0 when none was opened.
                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SystemHome, lastOpenedProjectId, 0), true);
            }
        }
    }
}
