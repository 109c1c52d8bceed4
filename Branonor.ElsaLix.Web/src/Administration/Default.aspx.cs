using System;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;

namespace Branonor.ElsaLix.Web.Administration
{
    /// <summary>
    /// The administration home (a template's administration home leads here too): the message of the page that sent
    /// the user here, the locked-out users, and the administration pages with the templates, workflows and programs
    /// they are for
    /// </summary>
    [HeaderSettings(NavigationHighlightedLink.Administration, "Admin_Home_Title", null, "Admin_Home_Title")]
    public class _Default : AdministrationBase
    {
        protected MessageBox lblMessage;
        protected Repeater rptTemplates;
        protected Repeater rptPrograms;

        /// <summary>
        /// Shows the message handed over and lists the templates and programs
        /// </summary>
        /// <param name="sender">The page</param>
        /// <param name="e">The event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            string errorMessage = Request.QueryString[GlobalFunctions.PARAMETER_ERROR_MESSAGE];
            if (!String.IsNullOrEmpty(errorMessage))
            {
                lblMessage.Text = Microsoft.Security.Application.Encoder.HtmlEncode(errorMessage);
                lblMessage.Type = MessageBox.MessageType.Error;
            }
            rptTemplates.DataSource = new TemplateManager().Retrieve();
            rptTemplates.DataBind();
            rptPrograms.DataSource = ManagerBase.Query<ProjectGroup>("SELECT * FROM TST_PROJECT_GROUP ORDER BY NAME, PROJECT_GROUP_ID");
            rptPrograms.DataBind();
        }
    }
}
