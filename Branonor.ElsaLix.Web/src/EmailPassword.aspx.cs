using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.MasterPages;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// This is a wrapper page for the password recovery controls
    /// </summary>
    public partial class EmailPassword : PageBase
    {

        /// <summary>
        /// Always the login URL, the same target the cancel button uses.
        /// </summary>
        protected string ReturnUrl
        {
            get
            {
                return UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SessionLogin);
            }
        }
        
        #region Event Handlers

        /// <summary>
        /// Runs when page loads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Throws InvalidCastException if the page's master is not the Login master.
            MasterPages.Login masterPage = (MasterPages.Login)this.Master;
            masterPage.PageTitle = Resources.Main.EmailPassword_Title;

            PasswordRecovery.DataBind();
            // The failure texts are set after DataBind, so these resource strings are in place
            // when the control renders.
            PasswordRecovery.UserNameFailureText = Resources.Messages.EmailPassword_UserNameFailureText;
            PasswordRecovery.GeneralFailureText = Resources.Messages.EmailPassword_GeneralFailureText;
            PasswordRecovery.QuestionFailureText = Resources.Messages.EmailPassword_QuestionFailureText;
        }

        /// <summary>
        /// Handles the cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCancel_Click(object sender, System.EventArgs e)
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SessionLogin), true);
        }

        #endregion

    }
}
