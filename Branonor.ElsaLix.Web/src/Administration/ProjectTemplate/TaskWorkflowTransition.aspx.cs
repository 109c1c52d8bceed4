using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Resources;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using Branonor.ElsaLix.Web.ServerControls;
using System.Linq;

namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    [HeaderSettings(NavigationHighlightedLink.Administration, "Admin_WorkflowTransition_Title", "Template-Tasks/#edit-workflow-transition", "Admin_WorkflowTransition_Title")]
    [AdministrationLevel(AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator | AdministrationLevelAttribute.AdministrationLevels.ProjectTemplateAdmin)]
    public class TaskWorkflowTransition : AdministrationBase
    {
        /// <summary>
        /// Only filled on the first request and again inside btnUpdate_Click. Page fields are not
        /// kept across postbacks, so anything reading this must run after one of those loads.
        /// </summary>
        private Branonor.ElsaLix.DataModel.TaskWorkflowTransition workflowTransition;
        protected SortedList<string, string> flagList;
        protected int workflowId;
        protected int workflowTransitionId;
        private const String CLASS_NAME = "Branonor.ElsaLix.Web.Administration.ProjectTemplate.TaskWorkflowTransition::";

        protected HyperLinkEx lnkWorkflowDetails;
        protected Label lblTransitionName;
        protected MessageBox lblMessage;
        protected HyperLink lnkIncomingStep;
        protected Label lblTransitionName2;
        protected HyperLink lnkOutgoingStep;
        protected LabelEx txtTransitionNameLabel;
        protected TextBoxEx txtTransitionName;
        protected LabelEx LabelEx1;
        protected CheckBoxYnEx chkRequireSignature;
        protected Localize Localize3;
        protected Localize Localize4;
        protected LabelEx chkExcecuteByDetectorYnLabel;
        protected CheckBoxYnEx chkExecuteByCreatorYn;
        protected LabelEx chkExecuteByOwnerYnLabel;
        protected CheckBoxYnEx chkExecuteByOwnerYn;
        protected GridViewEx grdExecuteRoles;
        protected ButtonEx btnUpdate;
        protected ButtonEx btnCancel;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "Page_Load";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Clear the labels
            lblMessage.Text = "";

            //Get ID of workflow and make sure we have at least the right level of permissions
            this.workflowId = Int32.Parse(Request.QueryString["workflowId"]);
            this.workflowTransitionId = Int32.Parse(Request.QueryString["workflowTransitionId"]);
            // The handlers are attached in code rather than markup, so they must be wired on every
            // request, postbacks included. Otherwise the button clicks would not fire.
            this.grdExecuteRoles.RowDataBound += grdExecuteRoles_RowDataBound;
            this.btnUpdate.Click += btnUpdate_Click;
            this.btnCancel.Click += btnCancel_Click;

            //First see if we are loading for the first time
            if (!IsPostBack)
            {
                // Load Data
                TaskWorkflowManager workflowManager = new TaskWorkflowManager();
                workflowManager.Workflow_RetrieveById(this.workflowId, false, false);
                this.workflowTransition = workflowManager.WorkflowTransition_RetrieveById(this.workflowId, this.workflowTransitionId);

                //Get roles.
                ProjectManager projectManager = new ProjectManager();
                List<ProjectRole> roles = projectManager.RetrieveProjectRoles(true, false);
                this.grdExecuteRoles.DataSource = roles;

                //Select lists
                this.flagList = workflowManager.RetrieveFlagLookup();

                //We need to manually set the header level details since they are on a non-standard place
                lblTransitionName.Text = this.workflowTransition.Name + " (WT" + this.workflowTransition.WorkflowTransitionId + ")";
                // The same name and id appear in two places on the page, for example "Assign
                // (WT12)".
                lblTransitionName2.Text = this.workflowTransition.Name + " (WT" + this.workflowTransition.WorkflowTransitionId + ")";
                lnkIncomingStep.Text = this.workflowTransition.InputTaskStatus.Name + " (" + this.workflowTransition.InputTaskStatusId + ")";
                // Both step links point to the TaskWorkflowStep page of the same workflow, using
                // the status at each end of the transition.
                lnkIncomingStep.NavigateUrl = Common.UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "TaskWorkflowStep") + "?workflowId=" + this.workflowId + "&taskStatusId=" + this.workflowTransition.InputTaskStatusId;
                lnkOutgoingStep.Text = this.workflowTransition.OutputTaskStatus.Name + " (" + this.workflowTransition.OutputTaskStatusId + ")";
                lnkOutgoingStep.NavigateUrl = Common.UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "TaskWorkflowStep") + "?workflowId=" + this.workflowId + "&taskStatusId=" + this.workflowTransition.OutputTaskStatusId;

                //Bind
                txtTransitionName.Text = this.workflowTransition.Name;
                chkRequireSignature.Checked = this.workflowTransition.IsSignatureRequired;
                // This binds grdExecuteRoles, which raises grdExecuteRoles_RowDataBound, and that
                // handler reads workflowTransition. The transition must therefore be loaded before
                // this call.
                DataBind();

                //For data not handled by data binding
                chkExecuteByCreatorYn.Checked = (this.workflowTransition.IsExecuteByCreator == true) ? true : false;
                chkExecuteByOwnerYn.Checked = (this.workflowTransition.IsExecuteByOwner == true) ? true : false;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel discards the edits and returns to the workflow details page of the same
            // workflow.
            Response.Redirect(Common.UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "TaskWorkflowDetails") + "?workflowId=" + this.workflowId);
        }

        /// <summary>
        /// Process row data to customize the UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdExecuteRoles_RowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //Find the checkbox that we are dealing with.
                CheckBoxEx chkExecuteRole = (CheckBoxEx)e.Row.FindControl("chkExecuteRole");
                if (chkExecuteRole != null)
                {
                    // MetaData holds the project role id that was bound into the row template.
                    int projectRoleId = Int32.Parse(chkExecuteRole.MetaData);

                    // A role counts only when both its ProjectRoleId and the CanExecute role type
                    // match. Transition roles of any other type never tick the box.
                    if (this.workflowTransition.TransitionRoles.Any(r => r.Role.ProjectRoleId == projectRoleId && r.WorkflowTransitionRoleTypeId == (int)TaskWorkflowTransitionRole.WorkflowTransitionRoleTypeEnum.CanExecute))
                    {
                        chkExecuteRole.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        void btnUpdate_Click(object sender, EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "btnUpdate_Click";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Ignore if validation fails
            if (!this.IsValid)
            {
                return;
            }

            //Make sure we have a name
            if (String.IsNullOrWhiteSpace(txtTransitionName.Text))
            {
                lblMessage.Text = Resources.Messages.Admin_WorkflowTransition_NameRequired;
                lblMessage.Type = MessageBox.MessageType.Error;
                return;
            }

            TaskWorkflowManager workflowManager = new TaskWorkflowManager();
            // Reload the transition rather than reuse the field, because the field is empty on a
            // postback.
            this.workflowTransition = workflowManager.WorkflowTransition_RetrieveById(this.workflowId, this.workflowTransitionId);

            //Start tracking our work step and update with entered info
            this.workflowTransition.StartTracking();
            // Surrounding spaces are dropped before saving.
            this.workflowTransition.Name = txtTransitionName.Text.Trim();
            this.workflowTransition.IsSignatureRequired = chkRequireSignature.Checked;
            this.workflowTransition.IsExecuteByCreator = chkExecuteByCreatorYn.Checked;
            this.workflowTransition.IsExecuteByOwner = chkExecuteByOwnerYn.Checked;

            UserManager userManager = new UserManager();

            //Now process the notification and execution permissions
            //See if any are checked specially
            foreach (GridViewRow row in grdExecuteRoles.Rows)
            {
                // Only data rows carry a role checkbox. Header and footer rows are skipped.
                if (row.RowType == DataControlRowType.DataRow)
                {
                    //Find the checkbox that we are dealing with.
                    CheckBoxEx chkExecuteRole = (CheckBoxEx)row.FindControl("chkExecuteRole");
                    // MetaData carries the project role id for the row. A non-numeric value throws
                    // here.
                    int projectRoleId = Int32.Parse(chkExecuteRole.MetaData);

                    //Step 3: Process permissions. We can't delete records when retrieved in this manner, so instead we will 
                    //mark them for deletion
                    TaskWorkflowTransitionRole transitionRole = this.workflowTransition.TransitionRoles.FirstOrDefault(r => r.ProjectRoleId == projectRoleId && r.WorkflowTransitionRoleTypeId == (int)TaskWorkflowTransitionRole.WorkflowTransitionRoleTypeEnum.CanExecute);

                    //See if we are creating a new one
                    if (transitionRole == null && chkExecuteRole.Checked)
                    {
                        transitionRole = new TaskWorkflowTransitionRole();
                        transitionRole.WorkflowTransitionRoleTypeId = (int)TaskWorkflowTransitionRole.WorkflowTransitionRoleTypeEnum.CanExecute;
                        transitionRole.ProjectRoleId = projectRoleId;
                        // The new role is attached to the transition and is saved along with it by
                        // WorkflowTransition_Update.
                        this.workflowTransition.TransitionRoles.Add(transitionRole);
                    }

                    //See if we are deleting one
                    if (transitionRole != null && !chkExecuteRole.Checked)
                    {
                        // The record stays in TransitionRoles and is flagged, so
                        // WorkflowTransition_Update can delete it.
                        transitionRole.MarkAsDeleted();
                    }
                }
            }

            workflowManager.WorkflowTransition_Update(this.workflowTransition);

            //Display message
            lblMessage.Text = Resources.Messages.Admin_WorkflowTransition_SettingsSaved;
            lblMessage.Type = MessageBox.MessageType.Information;

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }
    }
}
