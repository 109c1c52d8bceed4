#region Using Directives

using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.ServerControls;

using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;

using System.Web.UI.WebControls;

#endregion

namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
	[HeaderSettings(NavigationHighlightedLink.Administration, "Admin_WorkflowDetails_Title", "Template-Risks/#edit-workflow-detailsn", "Admin_WorkflowDetails_Title")]
	[AdministrationLevel(AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator | AdministrationLevelAttribute.AdministrationLevels.ProjectTemplateAdmin)]
	public partial class RiskWorkflowDetails : AdministrationBase
	{
		private const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration.ProjectTemplate.RiskWorkflowDetails::";

		protected int workflowId;
		protected List<RiskStatus> riskStatuses;

		#region Event Handlers

		/// <summary>
		/// Executed when the page is loaded
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{

			Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

			// Cleared each request so the add-success text is not shown again after a later
			// postback.
			lblMessage.Text = "";

			//Parse querystring value
			int workflowId;
			if (!int.TryParse(Request.QueryString["workflowId"], out workflowId))
			{
				//Redirect back to the list
				Response.Redirect(UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "RiskWorkflows"));
				return;
			}
			// The field is set only once the querystring value parses as an integer.
			this.workflowId = workflowId;

			//Add row-created event handler
			this.grdWorkflowSteps.RowCreated += new GridViewRowEventHandler(grdWorkflowSteps_RowCreated);

			//Add handlers for buttons
			btnAdd.Click += new EventHandler(btnAdd_Click);

			//We need to build a list of risk statuses for the source/destination statuses
			//Also to bind to the grid's rows in the row-created event.
			RiskManager riskManager = new RiskManager();
			// Loaded on every request, not just the first, because RowCreated and
			// GetRiskStatusesAsJson read it and the add and delete handlers rebind after
			// Page_Load.
			this.riskStatuses = riskManager.RiskStatus_Retrieve(this.ProjectTemplateId, true, false);
			
			//Setup URL for worklow list
			this.lnkWorkflowList.NavigateUrl = UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "RiskWorkflows");
			
			//Load the data on first load
			if (!this.IsPostBack)
			{
				LoadAndBindData();
			}

			Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
			Logger.Flush();
		}
		#endregion

		#region Form Controls Load/Bind

		/// <summary>
		/// Loads the workflow and binds the risk statuses to the grid
		/// </summary>
		protected void LoadAndBindData()
		{
			//Get the workflow details
			RiskWorkflowManager riskWorkflowManager = new RiskWorkflowManager();
			RiskWorkflow riskWorkflow = riskWorkflowManager.Workflow_RetrieveById(this.workflowId, false, false);
			// Also checked on postback rebinds, so a workflow that no longer exists sends the user
			// back to the list.
			if (riskWorkflow == null)
			{
				//Redirect back to the list
				Response.Redirect(UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "RiskWorkflows"));
				return;
			}

			ltrWorkflowName.Text = riskWorkflow.Name;
			
			//Bind the grid view with the list of statuses
			this.grdWorkflowSteps.DataSource = this.riskStatuses;
			// Binds the whole page rather than just the grid, so every data-binding expression on
			// the page is refreshed too.
			this.DataBind();
		}

		/// <summary>
		/// Called when a row is created in the grid view
		/// </summary>
		private void grdWorkflowSteps_RowCreated(object sender, GridViewRowEventArgs e)
		{
			//We need to bind the transitions of the status to the repeater in the grid view row
			if (e.Row.DataItem != null && e.Row.RowType == DataControlRowType.DataRow)
			{
				//Get the step id
				int riskStatusId = ((RiskStatus)e.Row.DataItem).RiskStatusId;
				// Runs only while the grid is data-bound, because DataItem is null when rows are
				// rebuilt from view state on postback. It costs one transitions query per status
				// row.
				List<RiskWorkflowTransition> transitions = new RiskWorkflowManager().WorkflowTransition_RetrieveByInputStatus(this.workflowId, riskStatusId);

				//Find the repeater in the row
				Repeater rptWorkflowStepTransitions = (Repeater)e.Row.FindControl("rptWorkflowStepTransitions");
				if (rptWorkflowStepTransitions != null)
				{
					// The row's own data binding, which follows RowCreated, binds the repeater to
					// this list.
					rptWorkflowStepTransitions.DataSource = transitions;
				}
			}
		}
		#endregion

		#region Row Commands

		/// <summary>
		/// Called when an item in the transition repeater is command (i.e. a button clicked)
		/// </summary>
		protected void rptWorkflowStepTransitions_ItemCommand(Object source, RepeaterCommandEventArgs e)
		{
			// Case-insensitive, so "Delete" and "DELETE" both match.
			if (e.CommandName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "delete")
			{
				int workflowTransitionId = Int32.Parse(e.CommandArgument.ToString());
				RiskWorkflowManager riskWorkflowManager = new RiskWorkflowManager();
				riskWorkflowManager.WorkflowTransition_Delete(workflowTransitionId);

				//Refresh the grid
				LoadAndBindData();
			}
		}
		#endregion

		#region Button Handlers

		/// <summary>
		/// Called when the add button is clicked
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			//Make sure user input is valid
			if (!IsValid)
			{
				return;
			}

			// Throws if the field is empty or not a number.
			int inputStepId = Int32.Parse(hdnSourceStep.Value);
			int outputStepId = Int32.Parse(ddlDestinationStep.RawSelectedValue);
			RiskWorkflowManager riskWorkflowManager = new RiskWorkflowManager();
			riskWorkflowManager.WorkflowTransition_Insert(this.workflowId, inputStepId, outputStepId, txtTransitionName.Text, false, true, null);
			
			//Refresh the grid
			LoadAndBindData();
			lblMessage.Type = ServerControls.MessageBox.MessageType.Information;
			lblMessage.Text = Resources.Messages.Admin_WorkflowDetails_AddSuccess;
		}
		#endregion

		#region Utility Functions

		/// <summary>
		/// A JSON serialized version of the workflow steps
		/// </summary>
		protected string GetRiskStatusesAsJson()
		{
			const string METHOD_NAME = CLASS_NAME + "GetRiskStatusesAsJson";

			Logger.LogEnteringEvent(METHOD_NAME);

			//We need to return a dictionary of status ids and names
			Dictionary<string, string> dictionary = new Dictionary<string,string>();
			foreach (RiskStatus step in this.riskStatuses)
			{
				//Make sure it isn't already in the dictionary
				if (!dictionary.ContainsKey(step.RiskStatusId.ToString()))
				{
					dictionary.Add(step.RiskStatusId.ToString(), step.Name);
				}
			}

			JavaScriptSerializer js = new JavaScriptSerializer();
			Logger.LogExitingEvent(METHOD_NAME);
			// Produces an object keyed by status id as a string; statuses 3 and 5 give
			// {"3":"name3","5":"name5"}.
			return js.Serialize(dictionary);
		}
		#endregion
	}
}
