/*
 * Declares the delegate type that bar chart event handlers must match: the sender plus
 * BarChartEventArgs.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.ServerControls {
    public delegate void BarChartEventHandler(object sender, BarChartEventArgs e);
}
