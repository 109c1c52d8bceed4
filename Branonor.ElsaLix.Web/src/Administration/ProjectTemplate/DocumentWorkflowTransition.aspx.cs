/*
 * Code-behind for an administration page that edits one document workflow transition: its name,
 * whether a signature is required, whether the author or editor may execute it, and which project
 * roles get an Execute permission. Page_Load reads the workflow and transition ids from the query
 * string on every request. On the first request it also loads the transition, binds the
 * project-role grid and fills the form. grdExecuteRoles_RowDataBound ticks each role's checkbox
 * from the transition loaded in that same request. btnUpdate_Click loads the transition again,
 * applies the form values, adds or marks role links as deleted, and saves.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.UserControls;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;

namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    [HeaderSettings(NavigationHighlightedLink.Administration, "Admin_WorkflowTransition_Title", "Template-Documents/#edit-workflow-transition", "Admin_WorkflowTransition_Title")]
    [AdministrationLevel(AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator | AdministrationLevelAttribute.AdministrationLevels.ProjectTemplateAdmin)]
    public partial class DocumentWorkflowTransition : AdministrationBase
    {
        /// <summary>
        /// Filled only on the first request in Page_Load and again in btnUpdate_Click. It is not
        /// kept between requests, so each use must follow a load in the same request.
        /// </summary>
        DataModel.DocumentWorkflowTransition workflowTransition;
        /// <summary>
        /// Filled from the manager's flag lookup on the first request only.
        /// </summary>
        protected SortedList<string, string> flagList;
        protected int workflowId;
        protected int workflowTransitionId;

        //Logging Constants
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration.ProjectTemplate.DocumentWorkflowTransition::";

        /// <summary>
        /// Initializes event chain on page load.
        /// </summary>
        /// <param name="sender">Parent object</param>
        /// <param name="e">Arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            //Initialize the page
            lblMessage.Text = "";

            // Parsed on every request, postbacks included, so the click handlers can use both ids.
            // A missing or non-numeric value makes Int32.Parse throw.
            workflowId = Int32.Parse(Request.QueryString["workflowId"]);
            workflowTransitionId = Int32.Parse(Request.QueryString["workflowTransitionId"]);

            //Event handlers
            grdExecuteRoles.RowDataBound += grdExecuteRoles_RowDataBound;
            // Handlers are attached on every request because attached handlers do not persist
            // across postbacks.
            btnUpdate.Click += btnUpdate_Click;
            btnCancel.Click += btnCancel_Click;

            if (!IsPostBack)
            {
                //Set up objects.
                DocumentWorkflowManager documentWorkflowManager = new DocumentWorkflowManager();
                documentWorkflowManager.Workflow_RetrieveById(workflowId, false, false);
                // Kept in the field so grdExecuteRoles_RowDataBound can read its roles when
                // DataBind runs below.
                workflowTransition = documentWorkflowManager.WorkflowTransition_RetrieveById(workflowId, workflowTransitionId);

                ProjectManager projectManager = new ProjectManager();
                // The grid lists these roles. Each row's checkbox MetaData must hold the role's
                // ProjectRoleId as a numeric string, because both handlers parse it.
                List<ProjectRole> projectRoles = projectManager.RetrieveProjectRoles(true, false);
                grdExecuteRoles.DataSource = projectRoles;

                flagList = documentWorkflowManager.RetrieveFlagLookup();

                // For example, a transition named "Review" with id 12 displays as "Review (WT12)".
                lblTransitionName.Text = workflowTransition.Name + " (WT" + workflowTransition.WorkflowTransitionId.ToString() + ")";
                lblTransitionName2.Text = workflowTransition.Name + " (WT" + workflowTransition.WorkflowTransitionId.ToString() + ")";
                lnkIncomingStep.Text = workflowTransition.InputDocumentStatus.Name + " (" + workflowTransition.InputDocumentStatusId.ToString() + ")";
                // Links to the step page for the transition's input status, for example
                // "?workflowId=3&documentStatusId=5".
                lnkIncomingStep.NavigateUrl = UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "DocumentWorkflowStep") + "?workflowId=" + workflowId.ToString() + "&documentStatusId=" + workflowTransition.InputDocumentStatusId;
                lnkOutgoingStep.Text = workflowTransition.OutputDocumentStatus.Name + " (" + workflowTransition.OutputDocumentStatusId.ToString() + ")";
                lnkOutgoingStep.NavigateUrl = UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "DocumentWorkflowStep") + "?workflowId=" + workflowId.ToString() + "&documentStatusId=" + workflowTransition.OutputDocumentStatusId;
                txtTransitionName.Text = workflowTransition.Name;
                chkRequireSignature.Checked = workflowTransition.IsSignatureRequired;

                // Binds the whole page, including grdExecuteRoles. This raises RowDataBound for
                // each role row while workflowTransition is still set.
                DataBind();

                //Set up objects.
                chkExecuteByCreatorYn.Checked = workflowTransition.IsExecuteByAuthor;
                // The page's "owner" checkbox maps to the transition's IsExecuteByEditor flag.
                chkExecuteByOwnerYn.Checked = workflowTransition.IsExecuteByEditor;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user cancels their editing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnCancel_Click(object sender, EventArgs e)
        {
            // Leaves without saving and returns to the details page of the same workflow.
            Response.Redirect(UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "DocumentWorkflowDetails") + "?workflowId=" + workflowId);
        }

        /// <summary>
        /// Called when the grid is data-bound
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Arguments</param>
        void grdExecuteRoles_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows contain the role checkbox. Header and footer rows are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                CheckBoxEx chkExecuteRole = (CheckBoxEx)e.Row.FindControl("chkExecuteRole");
                if (chkExecuteRole != null)
                {
                    // The role id comes from the checkbox MetaData, not from the row's data item.
                    int projectRoleId = Int32.Parse(chkExecuteRole.MetaData);
                    // The box is ticked only when the transition has a role link for this role
                    // whose type is Execute. Links of other types for the same role do not count.
                    if (workflowTransition.TransitionRoles.Any(r => r.Role.ProjectRoleId == projectRoleId && r.WorkflowTransitionRoleTypeId == (int)Business.DocumentWorkflowManager.TransitionRoleTypeEnum.Execute))
                    {
                        chkExecuteRole.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Called when the button is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnUpdate_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnUpdate_Click");

            //Make sure the form is valid
            if (!IsValid)
            {
                // Nothing is saved and no message is set when page validation fails.
                return;
            }

            if (String.IsNullOrWhiteSpace(txtTransitionName.Text))
            {
                // A name that is empty or only whitespace is rejected before anything is loaded or
                // changed.
                lblMessage.Text = Resources.Messages.Admin_WorkflowTransition_NameRequired;
                lblMessage.Type = MessageBox.MessageType.Error;
                return;
            }

            //Retrieve the transition again so that it's part of EF's cache and doesn't cause any id, fk errors
            DocumentWorkflowManager documentWorkflowManager = new DocumentWorkflowManager();
            this.workflowTransition = documentWorkflowManager.WorkflowTransition_RetrieveById(workflowId, workflowTransitionId);
            // After tracking starts, the property edits, additions and MarkAsDeleted calls below
            // are recorded as changes for WorkflowTransition_Update to save.
            this.workflowTransition.StartTracking();

            // Surrounding whitespace is trimmed. For example, "  Approve " is stored as "Approve".
            workflowTransition.Name = txtTransitionName.Text.Trim();
            workflowTransition.IsSignatureRequired = chkRequireSignature.Checked;
            workflowTransition.IsExecuteByAuthor = chkExecuteByCreatorYn.Checked;
            workflowTransition.IsExecuteByEditor = chkExecuteByOwnerYn.Checked;

            UserManager userManager = new UserManager();

            // Each grid row is compared with the transition's current Execute links. A ticked role
            // with no link gets a new link. An unticked role with a link has that link marked as
            // deleted. Rows already in agreement are left alone.
            foreach (GridViewRow gvrDataItem in grdExecuteRoles.Rows)
            {
                if (gvrDataItem.RowType == DataControlRowType.DataRow)
                {
                    CheckBoxEx chkExecuteRole = (CheckBoxEx)gvrDataItem.FindControl("chkExecuteRole");
                    int projectRoleId = Int32.Parse(chkExecuteRole.MetaData);

                    // Only Execute-type links are matched, so links of other types for the same
                    // role are never added or removed here.
                    DocumentWorkflowTransitionRole transitionRole = workflowTransition.TransitionRoles.FirstOrDefault(r => r.ProjectRoleId == projectRoleId && r.WorkflowTransitionRoleTypeId == (int)Business.DocumentWorkflowManager.TransitionRoleTypeEnum.Execute);

                    //Add
                    if (transitionRole == null && chkExecuteRole.Checked)
                    {
                        transitionRole = new DocumentWorkflowTransitionRole();
                        transitionRole.WorkflowTransitionRoleTypeId = (int)Business.DocumentWorkflowManager.TransitionRoleTypeEnum.Execute;
                        transitionRole.ProjectRoleId = projectRoleId;
                        // The new link is not null and its box is ticked, so the delete branch
                        // just below skips it.
                        workflowTransition.TransitionRoles.Add(transitionRole);
                    }
                    //Delete
                    if (transitionRole != null && !chkExecuteRole.Checked)
                    {
                        // The link is marked rather than removed from the collection, so the
                        // update call can delete it from the store.
                        transitionRole.MarkAsDeleted();
                    }
                }
            }

            //Update DB
            documentWorkflowManager.WorkflowTransition_Update(workflowTransition);

            //Update Page
            lblMessage.Text = Resources.Messages.Admin_WorkflowTransition_SettingsSaved;
            // The form keeps the posted values. Nothing is reloaded after saving.
            lblMessage.Type = MessageBox.MessageType.Information;

            // Logged on the success path only. The early returns above skip the exit log and the
            // flush.
            Logger.LogExitingEvent(CLASS_NAME + "btnUpdate_Click");
            Logger.Flush();
        }
    }
}
