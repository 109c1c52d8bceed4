using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;

namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    /// <summary>
    /// Allows admins to view/edit the transitions for a specific workflow
    /// </summary>
    [
    HeaderSettings(NavigationHighlightedLink.Administration, "Admin_WorkflowDetails_Title",
       "Template-Tasks/#edit-workflow-details", "Admin_WorkflowDetails_Title"),
    AdministrationLevel(Branonor.ElsaLix.Web.Attributes.AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator | Branonor.ElsaLix.Web.Attributes.AdministrationLevelAttribute.AdministrationLevels.ProjectTemplateAdmin)
    ]
    public partial class TaskWorkflowDetails : Branonor.ElsaLix.Web.ApplicationCode.AdministrationBase
    {
        const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration.ProjectTemplate.TaskWorkflowDetails::";

        /// <summary>
        /// Filled only after the query string parses and the workflow is found in the current
        /// template, so later handlers read a checked id.
        /// </summary>
        protected int workflowId;
        protected List<TaskStatus> taskStatuses;

        #region Event Handlers

        /// <summary>
        /// Handles the page load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            lblMessage.Text = "";

            //Get the ID of the workflow
            int workflowId;
            // A missing or non-numeric workflowId sends the user back to the workflow list instead
            // of failing.
            if (!Int32.TryParse(Request.QueryString["workflowId"], out workflowId))
            {
                Response.Redirect(Common.UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "TaskWorkflows"));
                return;
            };

            //Make sure the workflow is part of the current template
            List<TaskWorkflow> templateWorkflows = new TaskWorkflowManager().Workflow_Retrieve(this.ProjectTemplateId, false);
            // Stops a valid id that belongs to another template from being viewed or edited
            // through this template's admin pages.
            if (templateWorkflows == null || !templateWorkflows.Exists(w => w.TaskWorkflowId == workflowId))
            {
                Response.Redirect(Common.UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "TaskWorkflows"));
                return;
            }
            this.workflowId = workflowId;

            //Hook-up the rowcreated event of the gridview
            grdWorkflowSteps.RowCreated += new GridViewRowEventHandler(grdWorkflowSteps_RowCreated);

            //Hook-up the button event handler
            btnAdd.Click += new EventHandler(btnAdd_Click);

            //Retrieve the list of statuses for the event
            TaskManager taskManager = new TaskManager();
            // Statuses are loaded on every request, postbacks included, because the JSON helper
            // reads this list and the add and delete handlers rebind the grid from it.
            taskStatuses = taskManager.RetrieveStatuses();

            //Set the primary navigation path
            lnkWorkflowList.NavigateUrl = Common.UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "TaskWorkflows");

            //Only load the data once
            if (!IsPostBack)
            {
                // On a postback the grid is rebuilt from view state, and the add and delete
                // handlers rebind it themselves after they change data.
                this.LoadAndBindData();
            }

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Loads and binds the data
        /// </summary>
        protected void LoadAndBindData()
        {
            //Start by retrieving the workflow
            TaskWorkflow workflow = new TaskWorkflowManager().Workflow_RetrieveById(workflowId, false, false);
            // Covers a workflow removed after the template check above passed.
            if (workflow == null)
            {
                //Redirect the user back to the workflow page since this is an invalid workflow id
                Response.Redirect(Common.UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "TaskWorkflows"));
                return;
            }

            //Update the workflow name
            ltrWorkflowName.Text = workflow.Name;

            //Bind the GridView to the list of statuses
            grdWorkflowSteps.DataSource = taskStatuses;
            // Binds the whole page, not only the grid, so data-binding expressions in the markup,
            // such as the status JSON, are evaluated again.
            this.DataBind();
        }

        /// <summary>
        /// Called when the gridview is being created
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// This is where we do the nested databinding of the transitions for each workflow step
        /// </remarks>
        void grdWorkflowSteps_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //Only process normal datarows
            if (e.Row.DataItem != null && e.Row.RowType == DataControlRowType.DataRow)
            {
                //First of all we need to get the source step in the workflow
                int sourceTaskStatusId = ((TaskStatus)e.Row.DataItem).TaskStatusId;

                //Now retrieve the transitions for this step in the workflow
                TaskWorkflowManager workflowManager = new TaskWorkflowManager();
                // Runs once for each status row, so a grid of N statuses makes N transition
                // queries.
                List<DataModel.TaskWorkflowTransition> transitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(this.workflowId, sourceTaskStatusId);

                //Now find the repeater and databinding to it
                Repeater rptWorkflowStepTransitions = (Repeater)e.Row.FindControl("rptWorkflowStepTransitions");
                // Only the data source is set here; the repeater is bound when the page-level
                // DataBind reaches it.
                if (rptWorkflowStepTransitions != null)
                {
                    rptWorkflowStepTransitions.DataSource = transitions;
                }
            }
        }

        /// <summary>
        /// handles the deleting of a transition
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        protected void rptWorkflowStepTransitions_ItemCommand(Object source, RepeaterCommandEventArgs e)
        {
            //If we have a delete action, delete the specified transition
            if (e.CommandName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "delete")
            {
                // The argument is the transition id taken from the repeater item, so any value
                // that isn't numeric throws.
                int workflowTransitionId = Int32.Parse(e.CommandArgument.ToString());
                TaskWorkflowManager workflowManager = new TaskWorkflowManager();
                // Only the transition id is passed, so the delete is not limited to this workflow
                // by the code shown here.
                workflowManager.WorkflowTransition_Delete(workflowTransitionId);

                //Re-Bind the data
                LoadAndBindData();
            }
        }

        /// <summary>
        /// Handles adding a new transition
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnAdd_Click(object sender, EventArgs e)
        {
            //Validate it
            if (!IsValid)
            {
                // When validation fails the dialog's own messages are shown, and nothing is
                // inserted.
                return;
            }

            //Get the step as an actual int
            int sourceStep = Int32.Parse(hdnSourceStep.Value);
            // The source comes from a hidden field set on the client, and the destination from the
            // raw posted value of the dropdown; both must parse as integers.
            int destinationStep = Int32.Parse(ddlDestinationStep.RawSelectedValue);

            //Insert the row and rebind the grid
            TaskWorkflowManager manager = new TaskWorkflowManager();
            // Always tied to the workflow that passed the template check in Page_Load.
            manager.WorkflowTransition_Insert(workflowId, sourceStep, destinationStep, txtTransitionName.Text, false, true, null);
            LoadAndBindData();

            //Display a confirmation message
            lblMessage.Type = MessageBox.MessageType.Information;
            // Set after the rebind so the information message is the one shown on the reloaded
            // page.
            lblMessage.Text = Resources.Messages.Admin_WorkflowDetails_AddSuccess;
        }

        /// <summary>
        /// Gets the list of task statuses as a JSON string
        /// </summary>
        /// <returns>JSON string</returns>
        protected string GetTaskStatusesAsJson()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "GetTaskStatusesAsJson");

            //Convert the list to a dictionary
            Dictionary<string, string> taskStatusesDictionary = new Dictionary<string, string>();
            foreach (TaskStatus taskStatus in this.taskStatuses)
            {
                // Skips a repeated status id, because Dictionary.Add throws on a duplicate key;
                // the first name found is kept.
                if (!taskStatusesDictionary.ContainsKey(taskStatus.TaskStatusId.ToString()))
                {
                    taskStatusesDictionary.Add(taskStatus.TaskStatusId.ToString(), taskStatus.Name);
                }
            }

            //Convert the dictionary to a JSON string
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            Logger.LogExitingEvent(CLASS_NAME + "GetTaskStatusesAsJson");

            // Gives a JSON object keyed by status id, for example {"1":"Not Started"}; the keys
            // are strings because JSON object keys must be strings.
            return serializer.Serialize(taskStatusesDictionary);
        }
        #endregion
    }
}
