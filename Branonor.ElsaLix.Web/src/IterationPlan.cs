using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.Attributes;

using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.Web
{
    [
    HeaderSettings(NavigationHighlightedLink.Iterations, "Iterations", "7.3. Iteration Planning")
    ]
    public class IterationPlan : PageLayout
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.IterationPlan::";
        protected int projectId, userId;
        protected Branonor.ElsaLix.DataSets.ReleaseData childIterationsDataSet;

        protected ImageButtonEx btnMoveLeft;
        protected ImageButtonEx btnMoveRight;
        protected ImageButtonEx btnRemove;
        protected ImageButtonEx btnRefresh;
        protected HtmlGenericControl lblMessage;
        protected DropDownListEx ddlSelectRelease;
        protected ImageButtonEx btnMoveReleasePrevious;
        protected HyperLinkEx lblReleaseName;
        protected LabelEx lblReleaseStartDate;
        protected LabelEx lblReleaseEndDate;
        protected LabelEx lblReleasePlannedEffort;
        protected LabelEx lblReleaseEstimatedEffort;
        protected LabelEx lblReleaseAvailableEffort;
        protected ImageButtonEx btnMoveReleaseNext;
        protected ImageButtonEx btnMoveIterationPrevious;
        protected Repeater rptIterations;
        protected ImageButtonEx btnMoveIterationNext;
        protected GridViewEx grdTaskList;

        /// <summary>
        /// Holds the index of the child iteration to start displaying with
        /// </summary>
        public int StartingIterationIndex
        {
            get
            {
                if (ViewState["StartingIterationIndex"] == null)
                {
                    return 0;
                }
                else
                {
                    return (int)ViewState["StartingIterationIndex"];
                }
            }
            set
            {
                ViewState["StartingIterationIndex"] = value;
            }
        }
        /// <summary>
        /// Holds the number of child iterations available
        /// </summary>
        public int IterationCount
        {
            get
            {
                if (ViewState["IterationCount"] == null)
                {
                    return 0;
                }
                else
                {
                    return (int)ViewState["IterationCount"];
                }
            }
            set
            {
                ViewState["IterationCount"] = value;
            }
        }

        /// <summary>
        /// Called when the page loads
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event params</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            //Call the base page-load method
            base.Page_Load(sender, e);

            //Cache some basic information in class-level fields
            userId = (int)(Session["userId"]);
            projectId = (int)(Session["projectId"]);

            //Add the event handler for the release dropdown
            ddlSelectRelease.SelectedIndexChanged += new EventHandler(ddlSelectRelease_SelectedIndexChanged);

            //Add the event handlers for the repeaters
            rptIterations.ItemCreated += new RepeaterItemEventHandler(rptIterations_ItemCreated);
            grdTaskList.RowDataBound += new GridViewRowEventHandler(grdTaskList_RowDataBound);
            grdTaskList.RowCommand += new GridViewCommandEventHandler(grdTaskList_RowCommand);

            //Add the event handlers for the buttons
            btnMoveIterationNext.Click += new ImageClickEventHandler(btnMoveIterationNext_Click);
            btnMoveIterationPrevious.Click += new ImageClickEventHandler(btnMoveIterationPrevious_Click);
            btnMoveReleaseNext.Click += new ImageClickEventHandler(btnMoveReleaseNext_Click);
            btnMoveReleasePrevious.Click += new ImageClickEventHandler(btnMoveReleasePrevious_Click);
            btnRefresh.Click += new ImageClickEventHandler(btnRefresh_Click);
            btnRemove.Click += new ImageClickEventHandler(btnRemove_Click);
            btnMoveLeft.Click += new ImageClickEventHandler(btnMoveLeft_Click);
            btnMoveRight.Click += new ImageClickEventHandler(btnMoveRight_Click);

            //Load and bind data if its the first time the page is loaded		 
            if (!IsPostBack)
            {
                LoadAndBindData();
            }

            //Clear the message label
            lblMessage.InnerHtml = "";

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Method that handles the different actions emanating from the task data-grid
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void grdTaskList_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                case ("Refresh"):
                    LoadAndBindData();
                    break;
                case ("InsertTask"):
                    InsertTask();
                    break;
                case ("DeleteTask"):
                    DeleteTask();
                    break;
                case "AddToIteration":
                    AddToIteration();
                    break;
            }
        }

        /// <summary>
        /// Handles the custom markup for the Tasks grid
        /// </summary>
        /// <param name="sender">Sending object</param>
        /// <param name="e">Event args</param>
        private void grdTaskList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //Get the task row
                TaskData.TaskRow taskRow = (TaskData.TaskRow)((DataRowView)e.Row.DataItem).Row;

                //see if the row is active or inactive
                string taskPriorityCssClass = "";

                if (!taskRow.IsTaskPriorityIdNull())
                {
                    taskPriorityCssClass = GetTaskPriorityCssClass(taskRow.TaskPriorityId);
                }

                //Fill each cell with its picked values
                e.Row.Cells[2].CssClass = taskPriorityCssClass;
            }
        }

        /// <summary>
        /// Moves the selected tasks to the future iteration
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void btnMoveRight_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnMoveRight_Click");

            try
            {
                //Cache some basic info
                userId = (int)(Session["userId"]);
                projectId = (int)(Session["projectId"]);

                //Get the set of selected tasks
                Dictionary<int, int> selectedTasks = GetSelectedIterationTasks();

                Task taskBL = new Task();
                Release releaseBL = new Release();

                //Now go through each of the tasks and move it to the next release
                foreach (KeyValuePair<int, int> releaseTask in selectedTasks)
                {
                    // get the Id's
                    int taskId = releaseTask.Key;
                    int currentReleaseId = releaseTask.Value;

                    //get the the dataset
                    int selectedRelease = GetProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, -1);
                    //Check if a release has been selected
                    ReleaseData releaseDataSet = releaseBL.RetrieveSelfAndIterations(0, projectId, selectedRelease);

                    //run backwards through the iterations looking for the release and id
                    int previousReleaseId = -1;
                    for (int i = releaseDataSet.Release.Count - 1; i >= 0; i--)
                    {
                        ReleaseData.ReleaseRow release = releaseDataSet.Release[i];
                        //check if we had a larger previous ID and if so move forward
                        if (release.ReleaseId == currentReleaseId && previousReleaseId != -1)
                        {
                            taskBL.AssociateToIteration(taskId, previousReleaseId, userId);
                            break;
                        }
                        previousReleaseId = release.ReleaseId;
                    }
                }

                //Refresh the data
                LoadAndBindData();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnMoveRight_Click", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnMoveRight_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Moves the selected tasks to the previous iteration
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void btnMoveLeft_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnMoveLeft_Click");

            try
            {
                //Cache some basic info
                userId = (int)(Session["userId"]);
                projectId = (int)(Session["projectId"]);

                //Get the set of selected tasks
                Dictionary<int, int> selectedTasks = GetSelectedIterationTasks();

                Task taskBL = new Task();
                Release releaseBL = new Release();

                //Now go through each of the tasks and move it to the previous release
                foreach (KeyValuePair<int, int> releaseTask in selectedTasks)
                {
                    // get the Id's
                    int taskId = releaseTask.Key;
                    int currentReleaseId = releaseTask.Value;

                    //get the the dataset
                    int selectedRelease = GetProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, -1);
                    //Check if a release has been selected
                    ReleaseData releaseDataSet = releaseBL.RetrieveSelfAndIterations(0, projectId, selectedRelease);

                    //run forewards through the iterations looking for the release and id
                    int previousReleaseId = -1;
                    for (int i = 0; i < releaseDataSet.Release.Count; i++)
                    {
                        ReleaseData.ReleaseRow release = releaseDataSet.Release[i];
                        //check if we had a previous iteration and if so move back to it
                        if (release.ReleaseId == currentReleaseId && previousReleaseId != -1)
                        {
                            taskBL.AssociateToIteration(taskId, previousReleaseId, userId);
                            break;
                        }
                        previousReleaseId = release.ReleaseId;
                    }
                }

                //Refresh the data
                LoadAndBindData();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnMoveLeft_Click", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnMoveLeft_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Un-Associates the selected tasks from their assigned Release
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void btnRemove_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnRemove_Click");

            try
            {
                //Cache some basic info
                userId = (int)(Session["userId"]);
                projectId = (int)(Session["projectId"]);

                //Get the set of selected tasks
                Dictionary<int, int> selectedTasks = GetSelectedIterationTasks();

                Task taskBL = new Task();

                //Now go through each of the tasks and unassociate them with their current releases
                foreach (KeyValuePair<int, int> releaseTask in selectedTasks)
                {
                    int taskId = releaseTask.Key;
                    taskBL.RemoveReleaseAssociation(taskId);
                }

                //Refresh the data
                LoadAndBindData();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnRemove_Click", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnRemove_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Refreshes the data in the grids (in case the user has dragged/dropped something
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void btnRefresh_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnRefresh_Click");

            try
            {
                LoadAndBindData();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnRefresh_Click", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnRefresh_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user moves to the previous set of child iterations
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void btnMoveIterationPrevious_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnMoveIterationPrevious_Click");

            try
            {
                //See if we shift the child iterations displayed
                if (StartingIterationIndex > 0)
                {
                    StartingIterationIndex--;

                    //Now load and bind the data
                    LoadAndBindData();
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnMoveIterationPrevious_Click", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnMoveIterationPrevious_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user moves to the next set of child iterations
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void btnMoveIterationNext_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnMoveIterationNext_Click");

            try
            {
                //See if we shift the child iterations displayed
                if (StartingIterationIndex < (IterationCount - 3))
                {
                    StartingIterationIndex++;

                    //Now load and bind the data
                    LoadAndBindData();
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnMoveIterationNext_Click", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnMoveIterationNext_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user moves to the previous release
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void btnMoveReleasePrevious_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnMoveReleasePrevious_Click");

            try
            {
                if (ddlSelectRelease.SelectedIndex > 1)
                {
                    ddlSelectRelease.SelectedIndex--;
                    SaveProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, int.Parse(ddlSelectRelease.SelectedValue));
                    StartingIterationIndex = 0;
                    LoadAndBindData();
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnMoveReleasePrevious_Click", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnMoveReleasePrevious_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user moves to the next release
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void btnMoveReleaseNext_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnMoveReleaseNext_Click");

            try
            {
                if (ddlSelectRelease.SelectedIndex < ddlSelectRelease.Items.Count - 1)
                {
                    ddlSelectRelease.SelectedIndex++;
                    SaveProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, int.Parse(ddlSelectRelease.SelectedValue));
                    StartingIterationIndex = 0;
                    LoadAndBindData();
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnMoveReleaseNext_Click", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnMoveReleaseNext_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called once each child repeater item has been created
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event params</param>
        private void rptIterations_ItemCreated(object sender, RepeaterItemEventArgs e)
        {
            //Tasks are retrieved from the attached data-row
            Task taskBL = new Task();

            //Load the specific data to each field
            int releaseId = (int)((DataRowView)e.Item.DataItem)["ReleaseId"];

            //Load the task data
            TaskData iterationTasks = taskBL.RetrieveByReleaseId(releaseId);

            //Get the data-grid and attach the data to it
            GridViewEx grdTasks = (GridViewEx)e.Item.FindControl("grdTasks");
            if (grdTasks != null)
            {
                grdTasks.DataSource = iterationTasks;
            }

        }

        /// <summary>
        /// Called when the user chooses a different release
        /// </summary>
        /// <param name="sender">events sender</param>
        /// <param name="e">event params</param>
        private void ddlSelectRelease_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlSelectRelease.SelectedValue == "")
            {
                SaveProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, -1);
            }
            else
            {
                SaveProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, int.Parse(ddlSelectRelease.SelectedValue));
            }

            StartingIterationIndex = 0;
            LoadAndBindData();
        }

        /// <summary>
        /// Assigns the selected Tasks to the selected iterations
        /// </summary>
        protected void AddToIteration()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "AddToIteration");

            try
            {
                //Cache some basic info
                userId = (int)(Session["userId"]);
                projectId = (int)(Session["projectId"]);

                Task taskAdapter = new Task();

                //Need to go through each task and see which ones are selected on the task data grid
                foreach (GridViewRow grdRow in grdTaskList.Rows)
                {
                    if (grdRow.RowType == DataControlRowType.DataRow)
                    {
                        DropDownListEx ddlSelectIteration = (DropDownListEx)grdRow.Cells[7].FindControl("ddlSelectIteration");
                        if (ddlSelectIteration != null)
                        {
                            if (ddlSelectIteration.SelectedValue != "")
                            {
                                //Make sure the task id is set
                                if (ddlSelectIteration.MetaData != "")
                                {
                                    int newReleaseId = int.Parse(ddlSelectIteration.SelectedValue);
                                    int taskId = int.Parse(ddlSelectIteration.MetaData);

                                    //Now associate the release and task together
                                    taskAdapter.AssociateToIteration(taskId, newReleaseId, userId);
                                }
                            }
                        }
                    }
                }


                LoadAndBindData();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "AddToIteration", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "AddToIteration");
            Logger.Flush();
        }

        /// <summary>
        /// Gets the IDs of the tasks selected across the iteration grids
        /// </summary>
        protected Dictionary<int, int> GetSelectedIterationTasks()
        {
            Dictionary<int, int> selectedTasks = new Dictionary<int, int>();
            foreach (RepeaterItem repItem in rptIterations.Items)
            {
                GridViewEx grdTasks = (GridViewEx)repItem.FindControl("grdTasks");
                HtmlInputHidden hdnReleaseId = (HtmlInputHidden)repItem.FindControl("hdnReleaseId");
                if (grdTasks != null && hdnReleaseId != null)
                {
                    int releaseId = int.Parse(hdnReleaseId.Value);

                    //Need to go through each task and see which ones are selected on the task data grid
                    foreach (GridViewRow grdRow in grdTasks.Rows)
                    {
                        if (grdRow.RowType == DataControlRowType.DataRow)
                        {
                            CheckBoxEx chkDelete = (CheckBoxEx)grdRow.Cells[0].FindControl("chkTask");
                            if (chkDelete != null)
                            {
                                if (chkDelete.Checked)
                                {
                                    int taskId = int.Parse(chkDelete.MetaData);
                                    selectedTasks.Add(taskId, releaseId);
                                }
                            }
                        }
                    }
                }
            }
            return selectedTasks;
        }

        /// <summary>
        /// Inserts an empty task
        /// </summary>
        protected void InsertTask()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertTask");

            try
            {
                //Cache some basic info
                userId = (int)(Session["userId"]);
                projectId = (int)(Session["projectId"]);

                Task taskAdapter = new Task();
                taskAdapter.Insert(projectId, 1, -1, -1, -1, -1, "New Task", "", DataAccess.NullParameterDateTime, DataAccess.NullParameterDateTime, 0, -1, -1);


                LoadAndBindData();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "InsertTask", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "InsertTask");
            Logger.Flush();
        }

        /// <summary>
        /// Deletes the selected tasks
        /// </summary>
        protected void DeleteTask()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "DeleteTask");

            try
            {
                //Get the selected tasks
                List<string> selectedIds = ((CheckBoxFieldEx)grdTaskList.Columns[0]).GetSelected();

                // need to be selected incase we had add & delete mixed
                if (selectedIds.Count == 0)
                {
                    lblMessage.InnerHtml = "You need to select at least one Task to Delete!";
                }
                else
                {
                    Task taskAdapter = new Task();
                    foreach (string ids in selectedIds)
                    {
                        string[] split = ids.Split(':');

                        int taskId = int.Parse(split[0]);
                        int releaseId = int.Parse(split[1]);
                        taskAdapter.Delete(taskId);
                    }
                    LoadAndBindData();
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "DeleteTask", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "DeleteTask");
            Logger.Flush();
        }

        /// <summary>
        /// Loads and binds the data to the page
        /// </summary>
        protected void LoadAndBindData()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LoadAndBindData");

            //Check if a release has been selected
            int selectedRelease = GetProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, -1);


            //First do the dropdown box
            Release releaseBL = new Release();
            ReleaseData releaseDataSet = releaseBL.RetrieveByProjectId(0, projectId, true, false);
            ddlSelectRelease.DataSource = releaseDataSet;
            ddlSelectRelease.DataBind();

            if (selectedRelease == -1)
            {
                ddlSelectRelease.SelectedValue = "";
            }
            else
            {
                try
                {
                    ddlSelectRelease.SelectedValue = selectedRelease.ToString();
                }
                catch (Exception)
                {
                    SaveProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, -1);
                    selectedRelease = -1;

                }
            }

            //Now load the data for the main data-grids
            if (selectedRelease != -1)
            {
                //Check that the release still exists and if not deselect
                ReleaseData selfAndChildIterations = null;
                try
                {
                    selfAndChildIterations = releaseBL.RetrieveSelfAndIterations(0, projectId, selectedRelease);
                }
                catch (ArtifactNotExistsException)
                {
                    SaveProjectSetting(PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE, PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID, -1);
                }

                if (selfAndChildIterations != null)
                {
                    IterationCount = selfAndChildIterations.Release.Count;

                    //Bind the items we will be displaying to the repeater
                    rptIterations.DataSource = selfAndChildIterations;

                    //Remove the unwanted release rows
                    int i;
                    for (i = 0; i < selfAndChildIterations.Release.Count; i++)
                    {
                        if (i < StartingIterationIndex || i >= (StartingIterationIndex + 3))
                        {
                            //Remove this item
                            selfAndChildIterations.Release[i].Delete();
                        }
                    }
                    selfAndChildIterations.Release.AcceptChanges();

                    rptIterations.DataBind();

                    //Retrieve the tasks the aren't assigned to a release
                    Task taskAdapter = new Task();

                    Hashtable filters = new Hashtable();
                    filters.Add("TaskStatusId", 1);        //Backlog tasks
                    filters.Add("ReleaseId", -1);           //Non-assigned
                    TaskData backlogTasks = taskAdapter.Retrieve(projectId, "TaskPriorityName", true, 1, 999999, filters);
                    grdTaskList.DataSource = backlogTasks;
                    childIterationsDataSet = selfAndChildIterations;
                    grdTaskList.DataBind();

                    //Now the iteration parent
                    ReleaseData.ReleaseRow parentRow = releaseDataSet.Release.FindByReleaseId(selectedRelease);
                    if (parentRow != null)
                    {
                        //Split out releaseName and scheduledState
                        lblReleaseName.Text = parentRow.VersionNumber;
                        //Add a mouseover with the description
                        if (parentRow.IsDescriptionNull())
                        {
                            lblReleaseName.ToolTip = HtmlRenderAsPlainText(parentRow.FullName);
                        }
                        else
                        {
                            lblReleaseName.ToolTip = "<u>" + HtmlRenderAsPlainText(parentRow.FullName) + "</u>\n" + HtmlRenderAsPlainText(parentRow.Description);
                        }
                        lblReleaseName.NavigateUrl = "ReleaseDetails.aspx?releaseId=" + parentRow.ReleaseId.ToString()
                            + "&referrerIterationPlan=true&viewTasks=true";
                        //Convert the dates (only assigned dates)
                        lblReleaseStartDate.Text = String.Format(FORMAT_DATE_EDITABLE, parentRow.StartDate);
                        lblReleaseEndDate.Text = String.Format(FORMAT_DATE_EDITABLE, parentRow.EndDate);
                        lblReleasePlannedEffort.Text = String.Format(FORMAT_TIME_INTERVAL_HOURS, parentRow.PlannedEffort / 60M);
                        if (parentRow.IsTaskEstimatedEffortNull())
                        {
                            lblReleaseEstimatedEffort.Text = "-";
                        }
                        else
                        {
                            lblReleaseEstimatedEffort.Text = String.Format(FORMAT_TIME_INTERVAL_HOURS, parentRow.TaskEstimatedEffort / 60M);
                        }
                        lblReleaseAvailableEffort.Text = String.Format(FORMAT_TIME_INTERVAL_HOURS, parentRow.AvailableEffort / 60M);
                    }

                    //Figure out if we need to disable navigation for the child iterations
                    btnMoveIterationPrevious.Enabled = (StartingIterationIndex > 0);
                    btnMoveIterationNext.Enabled = (StartingIterationIndex < (IterationCount - 3));

                    //Figure out if we need to disable navigation for the previous/next releases
                    btnMoveReleasePrevious.Enabled = (ddlSelectRelease.SelectedIndex > 1);    //because of the dummy
                    btnMoveReleaseNext.Enabled = (ddlSelectRelease.SelectedIndex < ddlSelectRelease.Items.Count - 1);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + "LoadAndBindData");
            Logger.Flush();
        }
    }
}
