using System;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The web part manager of the dashboards: the dashboard instance shown (e.g. the project of a project home)
    /// and the drill-down event that a web part's title raises
    /// </summary>
    public class WebPartManagerEx : WebPartManager
    {
        /// <summary>
        /// Raised when the user drills down from a web part (clicks its title)
        /// </summary>
        public event WebPartEventHandler WebPartDrillDown;

        /// <summary>
        /// The instance of the dashboard that is shown (e.g. the id of the project whose home page it is)
        /// </summary>
        public int DashboardInstanceId
        {
            get;
            set;
        }

        /// <summary>
        /// Raises the WebPartDrillDown event for the web part
        /// </summary>
        /// <param name="webPart">The web part drilled down from</param>
        public void DrillDown(WebPart webPart)
        {
            OnWebPartDrillDown(new WebPartEventArgs(webPart));
        }

        /// <summary>
        /// Raises the WebPartDrillDown event
        /// </summary>
        /// <param name="e">The web part drilled down from</param>
        protected virtual void OnWebPartDrillDown(WebPartEventArgs e)
        {
            if (WebPartDrillDown != null)
            {
                WebPartDrillDown(this, e);
            }
        }
    }
}
