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
    /// WebPart that displays the releases of the project with the number of test cases mapped to each
    /// </summary>
    public class ReleaseTestSummary : WebPartBase, IWebPartReloadable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.ReleaseTestSummary::";

        protected GridViewEx grdReleaseTestSummary;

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
        /// Loads the releases and their mapped test cases and binds them to the grid
        /// </summary>
        public void LoadAndBindData()
        {
            //Load the releases of the project (the one chosen on the page) and count the test cases mapped to each
            ReleaseManager releaseManager = new ReleaseManager();
            TestCaseManager testCaseManager = new TestCaseManager();
            int? releaseId = ProjectHome3.GetSelectedReleaseId(Page);
            List<ReleaseView> releases = releaseManager.RetrieveByProjectId(this.ProjectId, false, true, false).Where(r => releaseId == null || r.ReleaseId == releaseId).ToList();
            var rows = releases.Select(r => new { Name = r.FullName, Count = testCaseManager.RetrieveMappedByReleaseId(this.ProjectId, r.ReleaseId).Count }).ToList();
            this.grdReleaseTestSummary.DataSource = rows;
            this.grdReleaseTestSummary.DataBind();
        }

        #endregion
    }
}
