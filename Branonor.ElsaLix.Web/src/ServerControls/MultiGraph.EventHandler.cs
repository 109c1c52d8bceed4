/*
 * Declares the delegate type that multi-graph event handlers must match: the sender plus
 * MultiGraphEventArgs.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.ServerControls {
    public delegate void MultiGraphEventHandler( object sender, MultiGraphEventArgs e ); 
}
