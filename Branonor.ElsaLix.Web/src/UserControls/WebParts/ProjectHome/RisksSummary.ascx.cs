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
    /// WebPart that displays the risks of the project counted by status (a table of counts)
    /// </summary>
    public class RisksSummary : WebPartBase, IWebPartReloadable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome.RisksSummary::";

        protected GridViewEx grdRisksSummary;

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
        /// The template of the project (0 outside a project page)
        /// </summary>
        private int ProjectTemplateId
        {
            get
            {
                PageLayout pageLayout = Page as PageLayout;
                return (pageLayout == null) ? 0 : pageLayout.ProjectTemplateId;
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
        /// Loads the risks counted by status and binds them to the grid
        /// </summary>
        public void LoadAndBindData()
        {
            //Load the risks of the project (of the release chosen on the page) and count them by status
            List<Risk> risks = ManagerBase.Query<Risk>("SELECT * FROM TST_RISK WHERE PROJECT_ID = @ProjectId AND NOT IS_DELETED AND (@ReleaseId::INTEGER IS NULL OR RELEASE_ID = @ReleaseId)", new { ProjectId = this.ProjectId, ReleaseId = ProjectHome3.GetSelectedReleaseId(Page) });
            Dictionary<int, string> statuses = new RiskManager().RiskStatus_Retrieve(this.ProjectTemplateId, false).ToDictionary(s => s.RiskStatusId, s => s.Name);
            var rows = risks.GroupBy(r => statuses.ContainsKey(r.RiskStatusId) ? statuses[r.RiskStatusId] : "").OrderBy(g => g.Key).Select(g => new { Name = g.Key, Count = g.Count() }).ToList();
            this.grdRisksSummary.DataSource = rows;
            this.grdRisksSummary.DataBind();
        }

        #endregion
    }
}
