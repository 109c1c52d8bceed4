namespace Branonor.ElsaLix.Web
{
	public partial class InvalidDbRevision
	{
		protected global::System.Web.UI.WebControls.Literal ltrMessage;
	}
}
