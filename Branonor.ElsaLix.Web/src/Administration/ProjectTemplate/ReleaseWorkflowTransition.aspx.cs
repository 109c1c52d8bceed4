/*
 * Shows and saves the settings of one release workflow transition: its name, whether it needs a
 * signature, whether the creator or owner may run it, and which project roles may execute it. The
 * workflow and transition ids come from the query string on every request. On the first load,
 * Page_Load reads the transition and the project roles, fills the labels and links, and then binds
 * the page; the grid's row handler ticks the role boxes during that bind. On update, the
 * transition is read again, changed under tracking, and its Execute role links are added or marked
 * deleted to match the grid before it is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;

namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    /// <summary>
    /// Lets the user edit a release workflow transition
    /// </summary>
    [
    HeaderSettings(NavigationHighlightedLink.Administration, ResourceStrings.Admin_WorkflowTransition_Title, @"Template-Releases/#edit-workflow-transition", ResourceStrings.Admin_WorkflowTransition_Title),
    AdministrationLevel(AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator | AdministrationLevelAttribute.AdministrationLevels.ProjectTemplateAdmin)
    ]
    public partial class ReleaseWorkflowTransition : AdministrationBase
    {
        /// <summary>
        /// Filled only on the first load or during an update, because fields do not survive between
        /// requests. The grid row handler reads it, so it must be set before DataBind runs.
        /// </summary>
        private DataModel.ReleaseWorkflowTransition workflowTransition = null;
        /// <summary>
        /// Flag lookup values, read on the first load before the page-wide DataBind.
        /// </summary>
        protected SortedList<string, string> flagList;

        /// <summary>
        /// Both ids are parsed from the query string on every request and are used for lookups and
        /// for the return and step links.
        /// </summary>
        protected int workflowId;
        protected int workflowTransitionId;

        /// <summary>
        /// Prefix for the names of the events written to the log.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration.ProjectTemplate.ReleaseWorkflowTransition::";

        /// <summary>
        /// Called on page load
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event params</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Log entering event
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            //Add handler to the row databound event to retrieve the localized names
            lblMessage.Text = "";
            // Int32.Parse throws if either query string value is missing or is not a whole number,
            // so the page can't run without both ids.
            this.workflowId = Int32.Parse(Request.QueryString["workflowId"]);
            this.workflowTransitionId = Int32.Parse(Request.QueryString["workflowTransitionId"]);
            // The handlers are attached on every request, including postbacks, so that the button
            // click events and grid bind events fire.
            this.grdExecuteRoles.RowDataBound += new GridViewRowEventHandler(grdExecuteRoles_RowDataBound);
            btnUpdate.Click += new EventHandler(btnUpdate_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);

            //Set up the page at first load
            if (!IsPostBack)
            {
                ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
                releaseWorkflowManager.Workflow_RetrieveById(this.workflowId, false, false);
                // Must be loaded before DataBind below, because grdExecuteRoles_RowDataBound
                // checks each role against this transition.
                this.workflowTransition = releaseWorkflowManager.WorkflowTransition_RetrieveById(this.workflowId, this.workflowTransitionId);
                ProjectManager projectManager = new ProjectManager();
                List<ProjectRole> projectRoles = projectManager.RetrieveProjectRoles(true, false);
                this.grdExecuteRoles.DataSource = projectRoles;

                //Get the list of flags
                this.flagList = releaseWorkflowManager.RetrieveFlagLookup();

                //Fill-in the location label
                this.lblTransitionName.Text = this.workflowTransition.Name + " (WT" + this.workflowTransition.WorkflowTransitionId.ToString() + ")";
                // Both labels show the same text, for example "Review (WT12)" for transition 12
                // named Review.
                this.lblTransitionName2.Text = this.workflowTransition.Name + " (WT" + this.workflowTransition.WorkflowTransitionId.ToString() + ")";

                //Setup the signature flag, source and destination steps
                this.lnkIncomingStep.Text = this.workflowTransition.InputReleaseStatus.Name + " (" + this.workflowTransition.InputReleaseStatusId.ToString() + ")";
                // Links to the step page of the input status. For example, workflow 4 and status 7
                // add "?workflowId=4&releaseStatusId=7" to the template admin URL.
                this.lnkIncomingStep.NavigateUrl = UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "ReleaseWorkflowStep") + "?workflowId=" + this.workflowId + "&releaseStatusId=" + this.workflowTransition.InputReleaseStatusId;
                this.lnkOutgoingStep.Text = this.workflowTransition.OutputReleaseStatus.Name + " (" + this.workflowTransition.OutputReleaseStatusId.ToString() + ")";
                // The same link, built for the output status.
                this.lnkOutgoingStep.NavigateUrl = UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "ReleaseWorkflowStep") + "?workflowId=" + this.workflowId + "&releaseStatusId=" + this.workflowTransition.OutputReleaseStatusId;
                this.txtTransitionName.Text = this.workflowTransition.Name;
                this.chkRequireSignature.Checked = this.workflowTransition.IsSignatureRequired;

                //Bind the entire page
                DataBind();

                //Bind the roles and configuration checkboxes
                this.chkExecuteByCreatorYn.Checked = this.workflowTransition.IsExecuteByCreator;
                // These two boxes are set only after the page-wide DataBind call.
                this.chkExecuteByOwnerYn.Checked = this.workflowTransition.IsExecuteByOwner;
            }

            //Log exiting event
            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            // Flushes the logged enter and exit events for this request.
            Logger.Flush();
        }

        /// <summary>
        /// Redirect to the main step admin page
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event parameters</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Goes back to the details page of the same workflow without saving anything.
            Response.Redirect(UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "ReleaseWorkflowDetails") + "?workflowId=" + this.workflowId);
        }

        /// <summary>
        /// Handles the initial setting of the grid
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event parameters</param>
        private void grdExecuteRoles_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows hold a role checkbox, so header and footer rows are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                CheckBoxEx chkExecuteRole = (CheckBoxEx)e.Row.FindControl("chkExecuteRole");
                if (chkExecuteRole != null)
                {
                    // The checkbox MetaData holds the project role id of the row as text.
                    int projectRoleId = Int32.Parse(chkExecuteRole.MetaData);
                    // A box is ticked only if the transition has an Execute role link for that
                    // role. Links of other role types do not count.
                    if (this.workflowTransition.TransitionRoles.Any(r => r.Role.ProjectRoleId == projectRoleId && r.WorkflowTransitionRoleTypeId == (int)WorkflowTransitionRole.WorkflowTransitionTransitionTypeEnum.Execute))
                    {
                        chkExecuteRole.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the workflow transition with the new details
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event parameters</param>
        void btnUpdate_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnUpdate_Click");

            // Stops if any page validator has failed, before anything is read or saved.
            if (!IsValid)
                return;

            //See if the name is valid, if not return an error
            if (String.IsNullOrWhiteSpace(this.txtTransitionName.Text))
            {
                this.lblMessage.Text = Resources.Messages.Admin_WorkflowTransition_NameRequired;
                this.lblMessage.Type = MessageBox.MessageType.Error;
                return;
            }

            //Update the workflow transition details
            ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
            UserManager userManager = new UserManager();

            // Read again here because the object loaded on the first request is not kept.
            // StartTracking then records the changes that follow, so the update can save them.
            this.workflowTransition = releaseWorkflowManager.WorkflowTransition_RetrieveById(this.workflowId, this.workflowTransitionId);
            this.workflowTransition.StartTracking();
            this.workflowTransition.Name = this.txtTransitionName.Text.Trim();
            this.workflowTransition.IsSignatureRequired = this.chkRequireSignature.Checked;
            this.workflowTransition.IsExecuteByCreator = this.chkExecuteByCreatorYn.Checked;
            this.workflowTransition.IsExecuteByOwner = this.chkExecuteByOwnerYn.Checked;

            //Now deal with the (Execute) roles for the workflow transition
            foreach (GridViewRow row in this.grdExecuteRoles.Rows)
            {
                // Header and footer rows have no role checkbox.
                if (row.RowType == DataControlRowType.DataRow)
                {
                    //Get the role assigned
                    CheckBoxEx chkExecuteRole = (CheckBoxEx)row.FindControl("chkExecuteRole");

                    //Also get the corresponding association
                    int projectRoleId = Int32.Parse(chkExecuteRole.MetaData);
                    // Looks for an existing Execute link for this role, if there is one.
                    ReleaseWorkflowTransitionRole transitionRole = workflowTransition.TransitionRoles.FirstOrDefault(r => r.ProjectRoleId == projectRoleId && r.WorkflowTransitionRoleTypeId == (int)WorkflowTransitionRole.WorkflowTransitionTransitionTypeEnum.Execute);
                    // Checked with no link creates a new Execute link. Unchecked with a link marks
                    // that link deleted. In every other case nothing changes. For example, if role
                    // 3 is ticked and has no link, one is added; if role 5 is unticked and has a
                    // link, that link is marked deleted.
                    if (transitionRole == null && chkExecuteRole.Checked)
                    {
                        transitionRole = new ReleaseWorkflowTransitionRole();
                        transitionRole.WorkflowTransitionRoleTypeId = (int)WorkflowTransitionRole.WorkflowTransitionTransitionTypeEnum.Execute;
                        transitionRole.ProjectRoleId = projectRoleId;
                        this.workflowTransition.TransitionRoles.Add(transitionRole);
                    }
                    // A link added in the step above has a ticked box, so it is never marked
                    // deleted here.
                    if (transitionRole != null && !chkExecuteRole.Checked)
                    {
                        transitionRole.MarkAsDeleted();
                    }
                }
            }

            // Saves the tracked name, flags, and role link changes in one call.
            releaseWorkflowManager.WorkflowTransition_Update(workflowTransition);

            //Display confirmation
            this.lblMessage.Text = Resources.Messages.Admin_WorkflowTransition_SettingsSaved;
            this.lblMessage.Type = MessageBox.MessageType.Information;

            //Log exiting event
            Logger.LogExitingEvent(CLASS_NAME + "btnUpdate_Click");
            Logger.Flush();
        }
    }
}
