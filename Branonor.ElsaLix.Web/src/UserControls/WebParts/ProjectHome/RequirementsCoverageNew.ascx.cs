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
    /// WebPart that displays the new (requested) requirements of the project, counted by whether test cases cover them
    /// </summary>
    public class RequirementsCoverageNew : WebPartBase, IWebPartReloadable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.RequirementsCoverageNew::";

        protected GridViewEx grdRequirementsCoverageNew;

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
        /// Loads the new requirements counted by test coverage and binds them to the grid
        /// </summary>
        public void LoadAndBindData()
        {
            //Load the requirements of the project (of the release chosen on the page)
            RequirementManager requirementManager = new RequirementManager();
            List<RequirementView> requirements = requirementManager.Retrieve(this.CurrentUserId, this.ProjectId, 1, Int32.MaxValue, ProjectHome3.GetReleaseFilters(Page, "ReleaseId"));
            //Covered: at least one test case maps to the requirement
            List<int> coveredIds = ManagerBase.QueryValues<int>("SELECT DISTINCT RTC.REQUIREMENT_ID FROM TST_REQUIREMENT_TEST_CASE RTC INNER JOIN TST_REQUIREMENT REQ ON REQ.REQUIREMENT_ID = RTC.REQUIREMENT_ID WHERE REQ.PROJECT_ID = @ProjectId",
                new { ProjectId = this.ProjectId });
            List<RequirementView> newRequirements = requirements.Where(r => r.RequirementStatusId == (int)Requirement.RequirementStatusEnum.Requested).ToList();
            int coveredCount = newRequirements.Count(r => coveredIds.Contains(r.RequirementId));
            var rows = new[]
            {
                new { Name = Resources.Fields.Coverage, Count = coveredCount },
                new { Name = Resources.Fields.NotCovered, Count = newRequirements.Count - coveredCount }
            }.ToList();

            this.grdRequirementsCoverageNew.DataSource = rows;
            this.grdRequirementsCoverageNew.DataBind();
        }

        #endregion
    }
}
