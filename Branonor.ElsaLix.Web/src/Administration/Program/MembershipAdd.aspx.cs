using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.Administration.Program
{
    /// <summary>
    /// This page is used add users members into a group.
    /// </summary>
    [AdministrationLevel(
        AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator | 
        AdministrationLevelAttribute.AdministrationLevels.GroupOwner)]
    [HeaderSettings(
        NavigationHighlightedLink.Administration,
        "Admin_ProjectGroupMembershipAdd_Title",
        "System-Workspaces/#viewedit-programs",
        "Admin_ProjectGroupMembershipAdd_Title"
    )]
    public partial class MembershipAdd : AdministrationBase
    {        
        protected List<ProjectGroupRole> projectGroupRoles;

        /// <summary>
        /// This prefixes the event names written to the log, and the trailing '::' separates it
        /// from the method name.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration.Program.MembershipAdd::";

        /// <summary>
        /// Column 4 must stay a FilterSortFieldEx, or these casts throw. Its values show with a US
        /// prefix, and '#' adds no leading zeros, so an id of 42 shows as US42.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            //Set some customizable field captions
            ((FilterSortFieldEx)grdUserManagement.Columns[4]).SubHeaderText = "US";
            ((FilterSortFieldEx)grdUserManagement.Columns[4]).DataFormatString = @"US{0:########}";
        }

        #region Event Handlers

        /// <summary>
        /// This function sets up the page in response to a new request
        /// </summary>
        /// <param name="sender">The object sending this event</param>
        /// <param name="e">The event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            //Reset the message display.
            lblMessage.Text = "";

            //Make sure we've received a valid project group id (administrator will have already been authenticated).
            if (!ProjectGroupId.HasValue)
            {
                // Passing true ends the response, so nothing after this call runs.
                Response.Redirect("~/Administration/ProgramList.aspx", true);
                return;
            }
            else
            {
                //Hook up the events
                btnFilter.Click += btnFilter_Click;
                // Handlers are attached on every request, postbacks included, because event wiring
                // is not kept between requests. Postback events fire after Page_Load, so attaching
                // them here is in time.
                btnClearFilters.Click += btnClearFilters_Click;
                btnAdd.Click += btnAdd_Click;
                btnCancel.Click += btnCancel_Click;
                grdUserManagement.PageIndexChanging += grdUserManagement_PageIndexChanging;
                grdUserManagement.RowCommand += grdUserManagement_RowCommand;

                //Set the URL for the back link, in case pressed
                this.lnkBackToProjectGroupMembership.NavigateUrl = UrlRoots.RetrieveGroupAdminUrl(ProjectGroupId.Value, "Edit");

                //Load and bind.
                if (!IsPostBack)
                {
                    // The grid is bound only on the first request. Binding again on a postback
                    // would rebuild the rows and lose the roles picked before btnAdd_Click reads
                    // them. The other handlers rebind by themselves after saving their settings.
                    LoadAndBindData();
                }
            }
            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Loads the filters and other user settings and then databinds the various controls
        /// </summary>
        /// <remarks>
        /// Only called when the page first loads
        /// </remarks>
        protected void LoadAndBindData()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LoadAndBindData");

            //Load the settings
            UserSettingsCollection filters = GetUserSettings("ProjectGroupMembershipAdd.Filters");
            // With nothing saved, the list sorts by first name ascending, starts at page 0 and
            // shows 15 rows. Page size is read from the Administration.UserPagination settings,
            // not from this page's pagination settings.
            string sortExpression = GetUserSetting("ProjectGroupMembershipAdd.Pagination", "SortExpression", "Profile.FirstName ASC");
            int startRow = GetUserSetting("ProjectGroupMembershipAdd.Pagination", "StartRow", 0);
            int pageSize = GetUserSetting("Administration.UserPagination", "PageSize", 15);
            grdUserManagement.PageSize = pageSize;

            UserManager userManager = new UserManager();
            ProjectGroupManager groupManager = new ProjectGroupManager();
            // This is only assigned here, so it stays null on postbacks that don't rebind.
            this.projectGroupRoles = groupManager.RetrieveRoles(true);

            int count;
            // All matching users are fetched at once (from row 0, Int32.MaxValue rows), and the
            // grid pages them in memory.
            List<User> users = userManager.GetUsers(filters, sortExpression, 0, Int32.MaxValue, GlobalFunctions.GetCurrentTimezoneUtcOffset(), out count, false, false, null, ProjectGroupId.Value);
            grdUserManagement.DataSource = users;
            grdUserManagement.SortExpression = sortExpression;
            grdUserManagement.Filters = filters;
            try
            {
                // If binding at the saved page index fails, the grid falls back to page 0. That 0
                // is also stored, so later loads don't retry the same index.
                grdUserManagement.PageIndex = startRow;
                grdUserManagement.DataBind();
            }
            catch (Exception)
            {
                // If there is an exception, rebind the datagrid to the first page
                startRow = 0;
                grdUserManagement.PageIndex = startRow;
                SaveUserSetting("ProjectGroupMembershipAdd.Pagination", "StartRow", startRow);
                grdUserManagement.DataBind();
            }

            //See what the current group is
            ProjectGroup group = groupManager.RetrieveById(ProjectGroupId.Value, false);
            lblProjectGroupName.Text = group.Name;

            //Make the filter button the default action on this page so it works when pressing enter in the filters
            Form.DefaultButton = btnFilter.UniqueID;

            Logger.LogExitingEvent(CLASS_NAME + "LoadAndBindData");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user clicks in the cancel button
        /// </summary>
        /// <param name="sender">The object sending this event</param>
        /// <param name="e">The arguments</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnCancel_Click");

            //Redirect to the group administration page
            Response.Redirect(UrlRoots.RetrieveGroupAdminUrl(ProjectGroupId.Value, "Edit"));

            Logger.LogExitingEvent(CLASS_NAME + "btnCancel_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user clicks in the add button
        /// </summary>
        /// <param name="sender">The object sending this event</param>
        /// <param name="e">The arguments</param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnAdd_Click");

            //First we retrieve the existing set of membership role assignments for this group.
            ProjectGroupManager groupManager = new ProjectGroupManager();
            // Existing memberships are loaded so the new records can be appended and saved with
            // them in one call. Only the new ones are marked as added.
            List<ProjectGroupUser> memberships = groupManager.RetrieveUserMembership(ProjectGroupId.Value);

            //First we need to create new records for any users that have been selected
            foreach (GridViewRow gvr in grdUserManagement.Rows)
            {
                // Only data rows carry the role list, so header and footer rows are skipped.
                if (gvr.RowType == DataControlRowType.DataRow)
                {
                    //See if we have a selected user
                    DropDownListEx ddlProjectGroupRole = (DropDownListEx)gvr.Cells[5].FindControl("ddlProjectGroupRole");
                    // Rows with no list, or with no role picked (empty value), are skipped.
                    // Otherwise MetaData and the selected value must both be integers, because
                    // int.Parse throws on anything else.
                    if (ddlProjectGroupRole != null && ddlProjectGroupRole.SelectedValue != "")
                    {
                        //Create a new membership role record                
                        int userId = int.Parse(ddlProjectGroupRole.MetaData);
                        int projectGroupRoleId = int.Parse(ddlProjectGroupRole.SelectedValue);

                        ProjectGroupUser projectRoleUser = new ProjectGroupUser();
                        projectRoleUser.MarkAsAdded();
                        projectRoleUser.ProjectGroupId = ProjectGroupId.Value;
                        projectRoleUser.UserId = userId;
                        projectRoleUser.ProjectGroupRoleId = projectGroupRoleId;

                        //Add to the existing list of membership records
                        memberships.Add(projectRoleUser);                        
                    }
                }
            }

            // A duplicate member shows an error and skips the redirect. The grid is not rebound,
            // so the picked roles stay. Any other exception propagates.
            try
            {
                //Call the business method to bulk update
                groupManager.SaveUserMembership(memberships);
            }
            catch (ProjectDuplicateMembershipRecordException)
            {
                //Display the error message
                this.lblMessage.Text = Resources.Messages.Admin_ProjectGroupMembershipAdd_UserAlreadyMember;
                this.lblMessage.Type = MessageBox.MessageType.Error;
                return;
            }

            //Redirect to the group administration page
            Response.Redirect(UrlRoots.RetrieveGroupAdminUrl(ProjectGroupId.Value, "Edit"));

            Logger.LogExitingEvent(CLASS_NAME + "btnAdd_Click");
            Logger.Flush();
        }
        
        /// <summary>
        /// Called when a user action occurs within the grid
        /// </summary>
        /// <param name="source">The object sending this event</param>
        /// <param name="e">The arguments</param>
        private void grdUserManagement_RowCommand(object source, GridViewCommandEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "grdUserManagement_RowCommand");

            //Check to see if we're editing a user
            if (e.CommandName == "Edit")
            {
                //Redirect to the user edit page
                Response.Redirect("UserDetailsEdit.aspx?userId=" + e.CommandArgument);
            }
            //See if we have a sorting change
            if (e.CommandName == "SortColumns")
            {
                //Save it to the user's profile
                SaveUserSetting("ProjectGroupMembershipAdd.Pagination", "SortExpression", e.CommandArgument.ToString());
                // The sort is saved first, since LoadAndBindData reads it back from the settings
                // rather than from the grid.
                LoadAndBindData();
            }

            Logger.LogExitingEvent(CLASS_NAME + "grdUserManagement_RowCommand");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user goes to a different page
        /// </summary>
        /// <param name="source">The object sending this event</param>
        /// <param name="e">The arguments</param>
        private void grdUserManagement_PageIndexChanging(object source, GridViewPageEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "grdUserManagement_PageIndexChanging");

            try
            {
                //Change the datagrid's selected index (the logic to determine the correct indexes is done
                //by the datagrid itself)
                grdUserManagement.PageIndex = e.NewPageIndex;

                //Also need to save this to the user profile
                UserSettingsCollection paginationSettings = GetUserSettings("ProjectGroupMembershipAdd.Pagination");
                // StartRow holds a page index, not a row number. Moving to the third page stores
                // 2, which LoadAndBindData assigns straight to PageIndex.
                paginationSettings["StartRow"] = e.NewPageIndex;
                paginationSettings["PageSize"] = grdUserManagement.PageSize;
                // This must be saved before the rebind, because LoadAndBindData takes the page
                // index from the stored setting and not from the grid.
                paginationSettings.Save();

                //Rebind the datagrid
                LoadAndBindData();
            }
            catch (Exception exception)
            {
                // The error is logged and then rethrown with a bare throw, so the original stack
                // trace is kept.
                Logger.LogErrorEvent(CLASS_NAME + "grdUserManagement_PageIndexChanging", exception);
                Logger.Flush();
                throw;
            }
            Logger.LogExitingEvent(CLASS_NAME + "grdUserManagement_PageIndexChanging");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user clicks the filter button
        /// </summary>
        /// <param name="sender">The object sending this event</param>
        /// <param name="e">The arguments</param>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnFilter_Click");

            //Load the current filters
            UserSettingsCollection filters = GetUserSettings("ProjectGroupMembershipAdd.Filters");
            // The collection is emptied, handed to the grid and updated from it before saving, so
            // old entries the grid doesn't set again are dropped.
            filters.Clear();

            //Need to update the filters on the gridview and then databind back to it to ensure
            //that the correct data gets retrieved
            grdUserManagement.PageIndex = 0;
            SaveUserSetting("ProjectGroupMembershipAdd.Pagination", "StartRow", 0);
            grdUserManagement.Filters = filters;
            grdUserManagement.UpdateFilters();

            //Finally save all our changes
            filters.Save();

            //Rebind
            LoadAndBindData();

            Logger.LogExitingEvent(CLASS_NAME + "btnFilter_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user selects to clear the filters
        /// </summary>
        /// <param name="sender">The object sending this event</param>
        /// <param name="e">The arguments</param>
        private void btnClearFilters_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnClearFilters_Click");

            //First empty out all the existing project group filters
            UserSettingsCollection filters = GetUserSettings("ProjectGroupMembershipAdd.Filters");
            filters.Clear();
            filters.Save();

            //Also delete any pagination preferences
            UserSettingsCollection paginationSettings = GetUserSettings("ProjectGroupMembershipAdd.Pagination");
            // With pagination cleared, the rebind uses the default sort (first name ascending) and
            // page 0. Page size lives in another collection and is kept.
            paginationSettings.Clear();

            //Finally save all our changes
            paginationSettings.Save();

            //Rebind
            LoadAndBindData();

            Logger.LogExitingEvent(CLASS_NAME + "btnClearFilters_Click");
            Logger.Flush();
        }

        #endregion

    }
}
