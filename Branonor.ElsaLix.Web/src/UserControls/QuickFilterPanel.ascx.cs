using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web.UserControls
{
    /// <summary>
    /// The panel of quick filters beside a list page: the filters of the list's artifact type that the user saved
    /// in the project (my filters) and those other users shared in it (shared filters)
    /// </summary>
    public class QuickFilterPanel : UserControl
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.QuickFilterPanel::";

        protected Repeater rptMyFilters;
        protected Repeater rptSharedFilters;
        protected LabelEx lblNoFilters;

        /// <summary>
        /// The artifact type of the list the panel filters
        /// </summary>
        public Artifact.ArtifactTypeEnum ArtifactType
        {
            get;
            set;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "Page_Load";
            Logger.LogEnteringEvent(METHOD_NAME);

            PageLayout pageLayout = Page as PageLayout;
            if (!IsPostBack && pageLayout != null)
            {
                int userId = pageLayout.UserId;
                int projectId = pageLayout.ProjectId;

                //The user's own filters of this artifact type in the project
                List<SavedFilter> myFilters = new SavedFilterManager().Retrieve(userId, projectId).Where(f => f.ArtifactTypeId == (int)ArtifactType).ToList();

                //The filters other users shared in the project
                List<SavedFilter> sharedFilters = ManagerBase.Query<SavedFilter>(
                    "SELECT * FROM VW_SAVED_FILTER_LIST WHERE PROJECT_ID = @ProjectId AND ARTIFACT_TYPE_ID = @ArtifactTypeId AND IS_SHARED AND USER_ID <> @UserId ORDER BY NAME, SAVED_FILTER_ID",
                    new { ProjectId = projectId, ArtifactTypeId = (int)ArtifactType, UserId = userId });

                rptMyFilters.DataSource = myFilters;
                rptMyFilters.DataBind();
                rptSharedFilters.DataSource = sharedFilters;
                rptSharedFilters.DataBind();
                lblNoFilters.Visible = (myFilters.Count == 0 && sharedFilters.Count == 0);
            }

            Logger.LogExitingEvent(METHOD_NAME);
        }
    }
}
