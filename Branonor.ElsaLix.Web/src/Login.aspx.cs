using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.Configuration;
using Microsoft.Security.Application;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web
{
	public class Login : PageBase
	{
        protected LoginEx LoginUser;

        /// <summary>
        /// Sets up the login page when it loads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
		{
			((Branonor.ElsaLix.Web.MasterPages.Login)this.Master).PageTitle = "";

			//Now check if we have any admin message to display
			PlaceHolder plcAdminMessage = (PlaceHolder)LoginUser.FindControl("plcAdminMessage");
			Literal ltrAdminMessage = (Literal)LoginUser.FindControl("ltrAdminMessage");
			if (plcAdminMessage != null && ltrAdminMessage != null)
			{
				if (!String.IsNullOrWhiteSpace(Common.ConfigurationSettings.Default.General_AdminMessage))
				{
					plcAdminMessage.Visible = true;
					// Literal writes its text unencoded, so the setting is encoded here and any
					// markup in it shows as plain text.
					ltrAdminMessage.Text = Encoder.HtmlEncode(Common.ConfigurationSettings.Default.General_AdminMessage);
				}
			}

            //Now check if we have any notice to display
            PlaceHolder plcNotice= (PlaceHolder)LoginUser.FindControl("plcNotice");
            Literal ltrNotice = (Literal)LoginUser.FindControl("ltrNotice");
            if (plcNotice != null && ltrNotice != null)
            {
                if (!String.IsNullOrWhiteSpace(Common.ConfigurationSettings.Default.General_LoginNotice))
                {
                    plcNotice.Visible = true;
                    ltrNotice.Text = Encoder.HtmlEncode(Common.ConfigurationSettings.Default.General_LoginNotice);
                }
            }

            //Now see if registering an account is allowed, if it is, then show the 'create new account' option
            if (LoginUser.FindControl("plcNeedAccount") != null)
            {
                // The sign-up option needs both settings true; otherwise it stays hidden.
                LoginUser.FindControl("plcNeedAccount").Visible = (Common.ConfigurationSettings.Default.Membership_AllowUserRegistration && Common.ConfigurationSettings.Default.Membership_SomeoneHasLoggedInOnce);
            }

			//First we need to see if we have SSO configured
			if (!string.IsNullOrWhiteSpace(Common.Properties.Settings.Default.SsoHeader))
			{
				string ssoHeaderName = Common.Properties.Settings.Default.SsoHeader;
				if (!string.IsNullOrWhiteSpace(Request.Headers[ssoHeaderName]))
				{
					string ssoValue = Request.Headers[ssoHeaderName];

					//We need to see if we already have an existing session, in which case we need to close it
					Session.Abandon();
					// The header value becomes the forms-authentication user name, and false
					// issues a session-only cookie rather than a persistent one.
					FormsAuthentication.RedirectFromLoginPage(ssoValue, false);
				}
			}

			//Set focus to the login field
			//We do this here because the control won't be created until after the Page-Load event
			TextBoxEx txtUserName = (TextBoxEx)LoginUser.FindControl("UserName");
			if (txtUserName != null)
			{
				txtUserName.Focus();
			}

            //Add a handler for the password expired event
            LoginUser.PasswordExpired += new EventHandler(LoginUser_PasswordExpired);
        }

        /// <summary>
        /// Goes to the password-expired page when the user needs to change their password
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LoginUser_PasswordExpired(object sender, EventArgs e)
        {
            // Passing true ends the request here, so nothing else on the page runs.
            Response.Redirect("~/PasswordExpired.aspx", true);
        }
	}
}
