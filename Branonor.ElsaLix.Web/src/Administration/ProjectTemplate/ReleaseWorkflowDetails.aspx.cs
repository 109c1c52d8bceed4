using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Collections.Generic;
using System.Resources;
using System.Web.Script.Serialization;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using Branonor.ElsaLix.Web.Attributes;

namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    [HeaderSettings(NavigationHighlightedLink.Administration, "Admin_WorkflowDetails_Title", "Template-Releases/#edit-workflow-details", "Admin_WorkflowDetails_Title")]
    [AdministrationLevel(AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator | AdministrationLevelAttribute.AdministrationLevels.ProjectTemplateAdmin)]
    public class ReleaseWorkflowDetails : AdministrationBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration.ProjectTemplate.ReleaseWorkflowDetails::";
        protected int workflowId;
        protected List<ReleaseStatus> releaseStatuses;

        protected HyperLinkEx lnkWorkflowList;
        protected Literal artifactName;
        protected Literal ltrWorkflowName;
        protected MessageBox lblMessage;
        protected GridViewEx grdWorkflowSteps;
        protected DialogBoxPanel pnlAddTransition;
        protected ValidationSummary ValidationSummary1;
        protected LabelEx txtTransitionNameLabel;
        protected TextBoxEx txtTransitionName;
        protected LabelEx lblSourceStepLabel;
        protected LabelEx lblSourceStep;
        protected HiddenField hdnSourceStep;
        protected LabelEx ddlDestinationStepLabel;
        protected DropDownListEx ddlDestinationStep;
        protected ButtonEx btnAdd;
        protected ButtonEx btnCancel;

        #region Event Handlers

        /// <summary>
        /// Called when the page is loaded
        /// </summary>
        /// <param name="sender">The page itself</param>
        /// <param name="e">Any event params</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "Page_Load";
            Logger.LogEnteringEvent(METHOD_NAME);

            // Cleared on each request so the add confirmation only shows on the request that did
            // the insert.
            lblMessage.Text = "";
            lnkWorkflowList.NavigateUrl = UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "ReleaseWorkflows");

            //See if we have a workflow id
            int workflowIdRaw;
            // A missing or non-numeric workflowId sends the user back to the workflow list.
            if (!Int32.TryParse(Request.QueryString["workflowId"], out workflowIdRaw))
            {
                //Redirect back to the previous page
                Response.Redirect(UrlRoots.RetrieveTemplateAdminUrl(ProjectTemplateId, "ReleaseWorkflows"));
                return;
            }
            else
            {
                workflowId = workflowIdRaw;
            }

            //Step 1: Add all the buttons and events to the GridView
            grdWorkflowSteps.RowCreated += new GridViewRowEventHandler(grdWorkflowSteps_RowCreated);
            // Handlers are attached on every request, before postback events are raised. Otherwise
            // the click and row events would not fire.
            btnAdd.Click += new EventHandler(btnAdd_Click);

            //Step 2: Retrieve the possible statuses
            ReleaseManager releaseManager = new ReleaseManager();
            // Statuses are loaded on every request, postbacks included. LoadAndBindData after an
            // add or delete, and GetReleaseStatusesAsJson, both read this field.
            releaseStatuses = releaseManager.RetrieveStatuses();

            //Step 3: Load the data if not a postback
            if (!IsPostBack)
            {
                LoadAndBindData();
            }
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Loads the list of transitions and iterates them
        /// </summary>
        protected void LoadAndBindData()
        {
            ReleaseWorkflowManager workflowManager = new ReleaseWorkflowManager();
            // The workflow itself is only checked here, on first load and after an add or delete.
            ReleaseWorkflow workflow = workflowManager.Workflow_RetrieveById(workflowId, false, false);
            if (workflow == null)
            {
                //Redirect back to the list of workflows
                Response.Redirect(UrlRoots.RetrieveTemplateAdminUrl(this.ProjectTemplateId, "ReleaseWorkflows"));
                return;
            }
            ltrWorkflowName.Text = workflow.Name;

            grdWorkflowSteps.DataSource = releaseStatuses;
            // This binds the whole page, not just the grid, so any binding expressions in the
            // markup are evaluated too. The binding cascades into each row's repeater through
            // RowCreated.
            DataBind();
        }

        /// <summary>
        /// Called when a row is created in the workflow steps Gridview
        /// </summary>
        /// <param name="sender">The row</param>
        /// <param name="e">Any event params</param>
        private void grdWorkflowSteps_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // DataItem is only set while the grid is being data-bound. On postbacks the rows are
            // rebuilt from view state with a null DataItem, so the repeaters are left to restore
            // themselves.
            if (e.Row.DataItem != null && e.Row.RowType == DataControlRowType.DataRow)
            {
                ReleaseWorkflowManager workflowManager = new ReleaseWorkflowManager();
                int statusId = ((ReleaseStatus)e.Row.DataItem).ReleaseStatusId;
                List<DataModel.ReleaseWorkflowTransition> workflowSteps = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, statusId);
                Repeater rptWorkflowStepTransitions = (Repeater)e.Row.FindControl("rptWorkflowStepTransitions");
                if (rptWorkflowStepTransitions != null)
                {
                    // The DataSource is set here, before the row is bound, so the repeater is
                    // bound along with its row. This costs one transition query per status row.
                    rptWorkflowStepTransitions.DataSource = workflowSteps;
                }
            }
        }

        /// <summary>
        /// Called when the repeater is commanded
        /// </summary>
        protected void rptWorkflowStepTransitions_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // Command names are compared without regard to case, using the invariant culture.
            if (e.CommandName.ToLower(CultureInfo.InvariantCulture) == "delete")
            {
                // CommandArgument must hold the integer transition id; any other value throws
                // FormatException.
                int workflowTransitionId = Int32.Parse(e.CommandArgument.ToString());

                // Delete the workflow transitions
                ReleaseWorkflowManager workflowManager = new ReleaseWorkflowManager();
                workflowManager.WorkflowTransition_Delete(workflowTransitionId);

                LoadAndBindData();
            }
        }

        /// <summary>
        /// Called when the Add button is clicked
        /// </summary>
        /// <param name="sender">The button itself</param>
        /// <param name="e">Any event params</param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Nothing is inserted when any validator on the page failed.
            if (!this.IsValid)
            {
                return;
            }

            //Get the selected statuses
            int sourceStatus = Int32.Parse(hdnSourceStep.Value);
            int destStatus = Int32.Parse(ddlDestinationStep.RawSelectedValue);

            //Insert the new transition
            ReleaseWorkflowManager workflowManager = new ReleaseWorkflowManager();
            workflowManager.WorkflowTransition_Insert(workflowId, sourceStatus, destStatus, txtTransitionName.Text, false, true, null);

            //Need to reload and bind data
            LoadAndBindData();

            //Confirmation for user
            lblMessage.Type = MessageBox.MessageType.Information;
            lblMessage.Text = Resources.Messages.Admin_WorkflowDetails_AddSuccess;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// We need to generate a hashtable as JSONArray that contains release status ids -> names
        /// </summary>
        /// <returns>JSONString</returns>
        protected string GetReleaseStatusesAsJson()
        {
            const string METHOD_NAME = CLASS_NAME + "GetReleaseStatusesAsJson";
            Logger.LogEnteringEvent(METHOD_NAME);

            // Keys are strings because JavaScriptSerializer only serializes dictionaries with
            // string keys, for example {"3":"A"}.
            Dictionary<string, string> releaseStatusesDictionary = new Dictionary<string, string>();
            foreach (ReleaseStatus releaseStatus in releaseStatuses)
            {
                // With a duplicate id the first name is kept: statuses (3,"A") and (3,"B") give
                // {"3":"A"}. Without this check, Add would throw ArgumentException.
                if (!releaseStatusesDictionary.ContainsKey(releaseStatus.ReleaseStatusId.ToString()))
                {
                    releaseStatusesDictionary.Add(releaseStatus.ReleaseStatusId.ToString(), releaseStatus.Name);
                }
            }
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            Logger.LogExitingEvent(METHOD_NAME);
            return jsonSerializer.Serialize(releaseStatusesDictionary);
        }

        #endregion
    }
}
