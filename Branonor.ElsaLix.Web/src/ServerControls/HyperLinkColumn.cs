/*
 * Subclasses the standard ASP.NET hyperlink grid column without changing its behavior; the
 * ToolboxData attribute only sets the designer markup.
 */
namespace Branonor.ElsaLix.Web.ServerControls
{
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	[
	ToolboxData("<{0}:HyperLinkColumn runat=server></{0}:HyperLinkColumn>")
	]
	public class HyperLinkColumn : System.Web.UI.WebControls.HyperLinkColumn
	{
        public HyperLinkColumn() : base()
        {
        }
     }
}
