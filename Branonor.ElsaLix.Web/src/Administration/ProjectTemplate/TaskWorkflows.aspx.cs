using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    /// <summary>
    /// Lets an admin maintain the task workflows for their template
    /// </summary>
    [
    HeaderSettings(NavigationHighlightedLink.Administration, "Admin_EditTaskWorkflows_Title",
        "Template-Tasks/#task-workflows", "Admin_EditTaskWorkflows_Title"),
    AdministrationLevel(Branonor.ElsaLix.Web.Attributes.AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator | Branonor.ElsaLix.Web.Attributes.AdministrationLevelAttribute.AdministrationLevels.ProjectTemplateAdmin)
    ]
    public partial class TaskWorkflows : Branonor.ElsaLix.Web.ApplicationCode.AdministrationBase
    {
        const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration.ProjectTemplate.TaskWorkflows";

        protected SortedList<string, string> flagList;
        protected List<TaskWorkflow> workflows;

        #region Event Handlers

        /// <summary>
        /// Page load event handler. 
        /// Checks to make sure page should be displayed before loading
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");
            //First make sure we have a valid template.
            if (ProjectTemplateId < 1)
            {
                // The true argument ends the response, so nothing below runs when no template is
                // selected.
                Response.Redirect("Default.aspx?errorMessage=" + Resources.Messages.Admin_SelectProjectTemplate, true);
            }

            try
            {
                //Populate the text fields
                ltrTemplateName.Text = ProjectTemplateName;

                //Set the primary navigation paths
                lnkAdminHome.NavigateUrl = UrlRewriterModule.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "Default");
                // Handlers are attached on every request, postbacks included; otherwise button
                // clicks and grid commands would not be raised.
                this.btnCancel.Click += new EventHandler(btnCancel_Click);
                this.btnSave.Click += new EventHandler(btnSave_Click);
                this.grdEditWorkflows.RowCommand += new GridViewCommandEventHandler(grdEditWorkflows_RowCommand);

                // After a postback the grid comes back from view state, and the Save handler
                // depends on those posted-back rows.
                if (!this.Page.IsPostBack)
                {
                    this.LoadAndBindData();
                }

                //Set the default button
                this.Form.DefaultButton = this.btnSave.UniqueID;
                Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                // The error is logged and flushed, then thrown again so the normal error handling
                // still runs.
                Logger.LogErrorEvent(CLASS_NAME + "Page_Load", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Handles the receipt of a command from the workflow grid view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdEditWorkflows_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "grdEditWorkflows_RowCommand");

            try
            {
                TaskWorkflowManager workflowManager = new TaskWorkflowManager();

                //Look to see if we have an add action and handle it
                if (e.CommandName.ToLowerInvariant() == "workflowadd")
                {
                    //Add a new workflow with a placeholder name
                    workflowManager.Workflow_Insert(this.ProjectTemplateId, Resources.Main.Admin_Workflows_NewWorkflowName, false, true);

                    //Redisplay the grid
                    LoadAndBindData();
                }

                //Look to see if we have a copy action and handle it
                if (e.CommandName.ToLowerInvariant() == "workflowcopy")
                {
                    // The argument is the workflow id from the grid row; if it isn't numeric,
                    // Parse throws and the error goes to the outer catch.
                    int workflowId = Int32.Parse(e.CommandArgument.ToString());
                    workflowManager.Workflow_Copy(workflowId);

                    //Redisplay the grid
                    LoadAndBindData();

                    //Display a confirmation message
                    lblMessage.Text = Resources.Messages.Admin_Workflows_Default_CopySuccess;
                    lblMessage.Type = MessageBox.MessageType.Information;
                }

                //Look to see if we have a delete action and handle it
                if (e.CommandName.ToLowerInvariant() == "workflowdelete")
                {
                    int workflowId = Int32.Parse(e.CommandArgument.ToString());
                    // A workflow still in use cannot be deleted; this is shown as an error message
                    // instead of a failure, and the grid is not rebound.
                    try
                    {
                        workflowManager.Workflow_Delete(workflowId);

                        //Redisplay the grid
                        LoadAndBindData();

                        //Display a confirmation message
                        lblMessage.Text = Resources.Messages.Admin_Workflows_Default_DeleteSuccess;
                        lblMessage.Type = MessageBox.MessageType.Information;
                    }
                    catch (WorkflowInUseException exception)
                    {
                        lblMessage.Text = exception.Message;
                        lblMessage.Type = MessageBox.MessageType.Error;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "grdEditWorkflows_RowCommand", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent(CLASS_NAME + "grdEditWorkflows_RowCommand");
            Logger.Flush();
        }

        /// <summary>
        /// Gets the data for this page and binds it to the grid views.
        /// </summary> 
        protected void LoadAndBindData()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LoadAndBindData");

            try
            {
                TaskManager taskManager = new TaskManager();

				TaskWorkflowManager workflowManager = new TaskWorkflowManager();
				// The flag lookup and the workflow list are kept in fields so expressions in the
				// markup can read them while the grid binds.
				this.flagList = workflowManager.RetrieveFlagLookup();

                //Also get workflows, one for the dropdownlist, other for the grid
                this.workflows = workflowManager.Workflow_Retrieve(ProjectTemplateId, true);
                List<TaskWorkflow> workflows = workflowManager.Workflow_Retrieve(ProjectTemplateId, false);
                grdEditWorkflows.DataSource = workflows;
                grdEditWorkflows.DataBind();

                Logger.LogExitingEvent(CLASS_NAME + "LoadAndBindData");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "LoadAndBindData", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Cancels the display and redirects back to default.aspx
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "Default"), true);
        }

        /// <summary>
        /// Saves the grid back to the database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event arguments</param>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnSave_Click");

            //Validate the control first.
            if (!this.IsValid)
            {
                return;
            }

            //Catch any errors thrown by the data layer;
            try
            {
                // Workflows are reloaded from the database, and only the ones still present are
                // changed from the grid rows.
                TaskWorkflowManager workflowsManager = new TaskWorkflowManager();

                //We need to cycle through each workflow and update the name, default and active flags
                List<TaskWorkflow> workflows = workflowsManager.Workflow_Retrieve(ProjectTemplateId, false);

                //Need to keep track of how many are active
                int activeCount = 0;

                // The loop index is used for both Rows and DataKeys, so both must stay in the same
                // order.
                for (int i = 0; i < grdEditWorkflows.Rows.Count; i++)
                {
                    GridViewRow gridViewRow = grdEditWorkflows.Rows[i];
                    if (gridViewRow.RowType == DataControlRowType.DataRow)
                    {
                        TextBoxEx txtWorkflowName = (TextBoxEx)gridViewRow.FindControl("txtName");
                        RadioButtonEx radWorkflowDefault = (RadioButtonEx)gridViewRow.FindControl("radWorkflowDefault");
                        CheckBoxYnEx chkActiveFlag = (CheckBoxYnEx)gridViewRow.FindControl("chkActiveFlag");

                        int workflowId = (int)grdEditWorkflows.DataKeys[i].Value;

                        // A null result means the workflow was deleted by someone else while this
                        // page was open; that row is skipped.
                        TaskWorkflow workflow = workflows.Find(w => { return w.TaskWorkflowId == workflowId; });

                        //Test for null in event of new property being added whilst page is being edited
                        if (chkActiveFlag.Checked)
                        {
                            activeCount++;
                        }

                        if (workflow != null)
                        {
                            // Tracking starts before the changes are made, so Workflow_Update can
                            // see which fields changed.
                            workflow.StartTracking();
                            workflow.Name = txtWorkflowName.Text;
                            workflow.IsDefault = radWorkflowDefault.Checked;
                            workflow.IsActive = chkActiveFlag.Checked;
                        }
                    }
                }

                //Make sure that we have at least one active workflow
                if (activeCount == 0)
                {
                    lblMessage.Text = Resources.Messages.Admin_Workflows_Default_OneNeedsToBeActive;
                    lblMessage.Type = MessageBox.MessageType.Error;
                    return;
                }

                //Now persist each workflow record to the database
                try
                {
                    //Actually update the data.
                    foreach (TaskWorkflow workflow in workflows)
                    {
                        workflowsManager.Workflow_Update(workflow);
                    }
                }
                catch (WorkflowInUseException exception)
                {
                    lblMessage.Text = exception.Message;
                    lblMessage.Type = MessageBox.MessageType.Error;
                    return;
                }
                catch (WorkflowMustBeActiveException exception)
                {
                    lblMessage.Text = exception.Message;
                    lblMessage.Type = MessageBox.MessageType.Error;
                    return;
                }

                //Now rebind the workflows
                LoadAndBindData();

                //Display a confirmation message
                lblMessage.Text = Resources.Messages.Admin_Workflows_Default_SaveConfirm;
                lblMessage.Type = MessageBox.MessageType.Information;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnSave_Click", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnSave_Click");
            Logger.Flush();
        }
        #endregion
    }
}
