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
    /// WebPart that displays the test cases of the project counted by execution status (a table of counts)
    /// </summary>
    public class TestExecutionStatus : WebPartBase, IWebPartReloadable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.TestExecutionStatus::";

        protected GridViewEx grdTestExecutionStatus;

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
        /// Loads the test cases counted by execution status and binds them to the grid
        /// </summary>
        public void LoadAndBindData()
        {
            //Load the execution status of the test cases of the project (in the release chosen on the page)
            TestCaseManager testCaseManager = new TestCaseManager();
            int? releaseId = ProjectHome3.GetSelectedReleaseId(Page);
            IEnumerable<string> executionStatuses = releaseId.HasValue
                ? testCaseManager.RetrieveByReleaseId(this.ProjectId, releaseId.Value, "TestCaseId", true, 1, Int32.MaxValue).Select(t => t.ExecutionStatusName)
                : testCaseManager.Retrieve(this.ProjectId, "TestCaseId", true, 1, Int32.MaxValue).Select(t => t.ExecutionStatusName);
            var rows = executionStatuses.GroupBy(s => s).OrderBy(g => g.Key).Select(g => new { Name = g.Key, Count = g.Count() }).ToList();
            this.grdTestExecutionStatus.DataSource = rows;
            this.grdTestExecutionStatus.DataBind();
        }

        #endregion
    }
}
