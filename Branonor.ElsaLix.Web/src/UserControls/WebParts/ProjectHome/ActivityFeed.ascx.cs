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
    /// WebPart that displays the latest changes made in the project (its newest history change sets)
    /// </summary>
    public class ActivityFeed : WebPartBase, IWebPartReloadable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.ActivityFeed::";

        protected GridViewEx grdActivityFeed;
        private const int ROWS_TO_DISPLAY = 10;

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
        /// Loads the latest history change sets of the project and binds them to the grid
        /// </summary>
        public void LoadAndBindData()
        {
            //Load the latest change sets of the project (newest first)
            List<HistoryChangeSet> rows = ManagerBase.Query<HistoryChangeSet>(
                "SELECT * FROM TST_HISTORY_CHANGESET WHERE PROJECT_ID = @ProjectId ORDER BY CHANGE_DATE DESC, CHANGE_SET_ID DESC LIMIT @RowsToDisplay",
                new { ProjectId = this.ProjectId, RowsToDisplay = ROWS_TO_DISPLAY });
            this.grdActivityFeed.DataSource = rows;
            this.grdActivityFeed.DataBind();
        }

        #endregion
    }
}
