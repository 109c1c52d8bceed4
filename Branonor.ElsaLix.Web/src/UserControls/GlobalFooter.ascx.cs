namespace Branonor.ElsaLix.Web.UserControls
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Branonor.ElsaLix.Common;
	using Branonor.ElsaLix.Web.ServerControls;

	
	public class GlobalFooter : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Label lblCopyrightYear;
		protected Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkCompany;
		protected System.Web.UI.WebControls.Label lblProductName;
		protected System.Web.UI.WebControls.Label lblVersionNumber;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			//Update the Version and Copyright Year
			lblVersionNumber.Text = "2.0.1";
			// These are literals set on every load, postbacks included, so changing them needs a
			// rebuild; only the product name is looked up.
			lblCopyrightYear.Text = "2006-2008";

			//Display product-specific name
			lblProductName.Text = Configuration.GetProductType();
		}
	}
}
