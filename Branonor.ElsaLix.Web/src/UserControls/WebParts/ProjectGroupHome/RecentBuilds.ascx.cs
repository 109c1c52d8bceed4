using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.UserControls.WebParts.ProjectGroupHome
{
	/// <summary>
	/// WebPart that displays the list of recent builds in the project group
	/// </summary>
	public class RecentBuilds : WebPartBase, IWebPartReloadable
	{
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.RecentBuilds::";

        protected GridViewEx grdBuildList;
        protected LabelEx lblNoData;
        protected ScriptManagerProxyEx ajxScriptManager;

		protected void Page_Load(object sender, EventArgs e)
		{
			const string METHOD_NAME = CLASS_NAME + "Page_Load";

			try
			{
                //Attach the RowDataBound event for the build grid
                this.grdBuildList.RowDataBound += new System.Web.UI.WebControls.GridViewRowEventHandler(this.grdBuildList_RowDataBound);

                // The RowDataBound handler must be attached before this bind, or the rows would
                // keep the column-level URLs. Hidden parts skip the database query.
                if (this.WebPartVisible)
                {
                    this.LoadAndBindData();
                }
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // The error is logged and swallowed so the rest of the page still renders. It is
                // shown only when the part has a message box.
                if (this.Message != null)
                {
                    Message.Text = Resources.Messages.Global_UnableToLoad + " '" + this.Title + "'";
                    Message.Type = MessageBox.MessageType.Error;
                }
			}
		}

        /// <summary>
        /// Called when we're databinding each build row
        /// </summary>
        /// <param name="sender">The control that sent the event</param>
        /// <param name="e">The event parameters</param>
        private void grdBuildList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows have no DataItem, so only data rows are processed.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // DataItem is a BuildView only because LoadAndBindData binds a List<BuildView>;
                // changing the data source breaks this cast.
                BuildView build = (BuildView)e.Row.DataItem;

                //Set the URL to the project dashboard page with the real project ID
                HyperLinkEx lnkProject = (HyperLinkEx)e.Row.FindControl("lnkBuildProject");
                if (lnkProject != null)
                {
                    lnkProject.NavigateUrl = UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectDashboard, build.ProjectId);
                }

                //Set the appropriate CSS class for the build status
                e.Row.Cells[3].CssClass = GlobalFunctions.GetBuildStatusCssClass((Build.BuildStatusEnum)build.BuildStatusId);

                //Set the URL to the build details page with the real values
                //project ID and build ID
                HyperLinkEx lnkName = (HyperLinkEx)e.Row.Cells[2].Controls[0];
                // Cells[2] must stay the name column (Columns[2] in LoadAndBindData) and Cells[3]
                // the status column.
                if (lnkName != null)
                {
                    lnkName.NavigateUrl = UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ReleaseBuildDetails, build.ProjectId, build.BuildId);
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
            // Exposes this part as the provider for reload connections.
            return this;
        }

        /// <summary>
        /// Loads the data from the database into the datasets
        /// </summary>
        public void LoadAndBindData()
        {
            int projectGroupId = this.ProjectGroupId;

            //Set the visibility of WebParts - done here because this might be the first load of the page
            this.grdBuildList.Visible = true;
            this.lblNoData.Text = "";

            //Load the list of recently run builds
            BuildManager buildManager = new BuildManager();
			List<BuildView> builds = buildManager.RetrieveForProjectGroup(projectGroupId, true);

            //Set the URL for the name column before binding
            NameDescriptionFieldEx textFieldName = (NameDescriptionFieldEx)this.grdBuildList.Columns[2];
			// The format URL uses the page's project ID, but builds in a group come from different
			// projects, so RowDataBound overwrites each row's link with that row's own project and
			// build IDs.
			textFieldName.NavigateUrlFormat = UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ReleaseBuildDetails, this.ProjectId, UrlRoots.ARTIFACT_ID_FORMAT);

            //Bind the grid to the data
			this.grdBuildList.DataSource = builds;
            this.grdBuildList.DataBind();
        }

        #endregion
	}
}
