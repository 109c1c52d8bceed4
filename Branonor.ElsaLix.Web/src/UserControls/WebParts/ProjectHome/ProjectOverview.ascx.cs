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
    /// WebPart that displays the overview of the project: its name, description and the number of its requirements, tasks and open incidents
    /// </summary>
    public class ProjectOverview : WebPartBase, IWebPartReloadable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.ProjectOverview::";

        protected GridViewEx grdProjectOverview;
        protected LabelEx lblProjectDescription;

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

        /// <summary>
        /// The user viewing the page (0 outside a project page)
        /// </summary>
        private int CurrentUserId
        {
            get
            {
                PageLayout pageLayout = Page as PageLayout;
                return (pageLayout == null) ? 0 : pageLayout.UserId;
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
        /// Loads the project and the counts of its artifacts and binds them to the grid
        /// </summary>
        public void LoadAndBindData()
        {
            //Load the project and the counts of its artifacts
            Project project = new ProjectManager().RetrieveById(this.ProjectId);
            this.lblProjectDescription.Text = GlobalFunctions.HtmlScrubInput(project.Description);
            var rows = new[]
            {
                new { Name = Resources.Fields.Name, Count = project.Name },
                new { Name = Resources.Fields.Requirement, Count = new RequirementManager().Count(this.CurrentUserId, this.ProjectId, null).ToString() },
                new { Name = Resources.Fields.Tasks, Count = new TaskManager().Count(this.ProjectId, null).ToString() },
                new { Name = Resources.Fields.Incident, Count = new IncidentManager().Retrieve(this.ProjectId, "IncidentId", true, 1, Int32.MaxValue).Count(i => i.IncidentStatusIsOpenStatus).ToString() }
            }.ToList();
            this.grdProjectOverview.DataSource = rows;
            this.grdProjectOverview.DataBind();
        }

        #endregion
    }
}
