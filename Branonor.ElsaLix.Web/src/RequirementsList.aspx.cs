using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.UserControls;
using Resources;
using System.Web.UI.HtmlControls;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// This class implements the code behind the RequirementsList.aspx page.
    /// </summary>
    [HeaderSettings(NavigationHighlightedLink.Requirements, "SiteMap_Requirements", "Requirements-Management/#requirements-sorted-list")]
    public partial class RequirementsList : PageLayout
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.RequirementsList::";

        /// <summary>
        /// Called when the page is loaded
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            //If we don't have the appropriate license spec redirect back to the project home page
            if (License.LicenseProductName == LicenseProductNameEnum.Portfolio)
            {
                // Passing true ends the response, so nothing after the redirect runs.
                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, ProjectId, 0) + "?errorMessage=" + Messages.RequirementsFeature_InvalidLicense, true);
            }

            //See whether the user has the requisite authorization to show this page
            int effectiveProjectRoleId = this.ProjectRoleId;
            // A site admin who holds a role in this project is checked as role 1 instead of their
            // own role; an admin with no project role (0 or less) is checked with that role
            // unchanged.
            if (this.UserIsAdmin && this.ProjectRoleId > 0)
            {
                effectiveProjectRoleId = (int)ProjectRole.RoleEnum.Administrator;
            }
            ProjectManager projectManager = new ProjectManager();
            Project.AuthorizationState permission = projectManager.IsAuthorized(effectiveProjectRoleId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Open);
            if (permission != Project.AuthorizationState.Authorized)
            {
                // An admin with a project role is never redirected here, even when the check
                // fails; only non-admins and users without a project role are sent back.
                if (!this.UserIsAdmin || this.ProjectRoleId <= 0)
                {
                    Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, ProjectId, 0) + "?errorMessage=" + Messages.GlobalNavigation_NotHavePermissionToView, true);
                }
            }

            //Make sure the table view is saved as the layout of the list
            string overriddenLayout = GetProjectSetting("RequirementsList.GeneralSettings", "ProjectHomePage", "");
            // Writing only when the value differs avoids a save on every load; a missing setting
            // reads as empty and is then saved as "Table".
            if (overriddenLayout != "Table")
            {
                SaveProjectSetting("RequirementsList.GeneralSettings", "ProjectHomePage", "Table");
            }

            //Initialize the grid
            grdRequirementsList.ProjectId = this.ProjectId;
            grdRequirementsList.BaseUrl = UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.RequirementsList, this.ProjectId, UrlRoots.ARTIFACT_ID_TOKEN);
            grdRequirementsList.ArtifactPrefix = "RQ";
            Dictionary<string,string> clientEvents = new Dictionary<string,string>();
            clientEvents.Add("loaded", "grdRequirementsList_loaded");
            grdRequirementsList.SetClientEventHandlers(clientEvents);

            pnlQuickFilters.ProjectId = this.ProjectId;            
            // Both sidebar panels read the same shared settings, so they always share one
            // minimized state and width (175 pixels by default).
            pnlQuickFilters.Minimized = GetProjectSetting("Global.SidebarPanel", "Minimized", false);
            pnlQuickFilters.BodyWidth = Unit.Pixel(GetProjectSetting("Global.SidebarPanel", "Width", 175));

            pnlCharts.ProjectId = this.ProjectId;
            pnlCharts.Minimized = GetProjectSetting("Global.SidebarPanel", "Minimized", false);
            pnlCharts.BodyWidth = Unit.Pixel(GetProjectSetting("Global.SidebarPanel", "Width", 175));

            //If this is the first time in, must bind back to controls
            if (!IsPostBack)
            {
                //Bind reusable menu
                plcListBoardSelector.DataBind();
                
                //Bind to columns to show/hide dropdown
                ddlShowHideColumns.DataSource = CreateShowHideColumnsList(Artifact.ArtifactTypeEnum.Requirement);
                ddlShowHideColumns.DataBind();

                //Setup the enter key catcher to do nothing
                Form.DefaultButton = btnEnterCatch.UniqueID;
                btnEnterCatch.Attributes.Add("onclick", "return false;");
                btnEnterCatch.Style.Add(HtmlTextWriterStyle.Display, "none");
            }
            // Cleared on postbacks too, so a message never carries over to the next request.
            divMessage.Text = "";
        
            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Shows the column chosen in the show/hide list if the user hid it, else hides it (kept for the user in the
        /// project)
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        protected void ddlShowHideColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            string fieldName = ddlShowHideColumns.SelectedValue;
            if (fieldName != "")
            {
                SaveProjectSetting(Services.Ajax.RequirementsService.PROJECT_SETTINGS_HIDDEN_COLUMNS, fieldName, !GetProjectSetting(Services.Ajax.RequirementsService.PROJECT_SETTINGS_HIDDEN_COLUMNS, fieldName, false));
            }
            ddlShowHideColumns.SelectedValue = "";
        }
    }
}
