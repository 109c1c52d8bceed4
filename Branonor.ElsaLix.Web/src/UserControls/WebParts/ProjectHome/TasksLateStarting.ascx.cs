using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome
{
    /// <summary>
    /// WebPart that displays the tasks of the project that are past their start date and not yet started
    /// </summary>
    public class TasksLateStarting : WebPartBase, IWebPartReloadable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.TasksLateStarting::";

        protected GridViewEx grdTasksLateStarting;

        /// <summary>
        /// Is the task late in starting: its start date has passed and it is still not started
        /// </summary>
        /// <param name="task">The task</param>
        /// <param name="now">The current date</param>
        public static bool IsLateStarting(TaskView task, DateTime now)
        {
            return task.StartDate.HasValue && task.StartDate.Value < now && task.TaskStatusId == (int)Task.TaskStatusEnum.NotStarted;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "Page_Load";

            try
            {
                //Hidden parts skip the database query
                if (this.WebPartVisible)
                {
                    this.LoadAndBindData();
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                //The error is shown only when the part has a message box, so the rest of the page still renders
                if (this.Message != null)
                {
                    Message.Text = Resources.Messages.Global_UnableToLoad + " '" + this.Title + "'";
                    Message.Type = MessageBox.MessageType.Error;
                }
            }
        }

        #region IWebPartReloadable Members

        /// <summary>
        /// Our reload event handler
        /// </summary>
        [ConnectionProvider("ReloadableProvider", "ReloadableProvider")]
        public IWebPartReloadable GetReloadable()
        {
            return this;
        }

        /// <summary>
        /// Loads the tasks late in starting and binds them to the grid
        /// </summary>
        public void LoadAndBindData()
        {
            //Load the tasks of the project (of the release chosen on the page)
            TaskManager taskManager = new TaskManager();
            List<TaskView> tasks = taskManager.Retrieve(this.ProjectId, "TaskId", true, 1, Int32.MaxValue, ProjectHome3.GetReleaseFilters(Page, "ReleaseId"));
            DateTime now = DateTime.UtcNow;
            List<TaskView> rows = tasks.Where(t => IsLateStarting(t, now)).ToList();
            this.grdTasksLateStarting.DataSource = rows;
            this.grdTasksLateStarting.DataBind();
        }

        #endregion
    }
}
