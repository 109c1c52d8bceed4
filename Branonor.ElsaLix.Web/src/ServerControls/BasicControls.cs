using System;
using System.Net.Configuration;
using System.Net.Mail;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's button. It renders as the standard ASP.NET button.
    /// </summary>
    [ToolboxData("<{0}:ButtonEx runat=server></{0}:ButtonEx>")]
    public class ButtonEx : Button
    {
    }

    /// <summary>
    /// The application's link button. It renders as the standard ASP.NET link button.
    /// </summary>
    [ToolboxData("<{0}:LinkButtonEx runat=server></{0}:LinkButtonEx>")]
    public class LinkButtonEx : LinkButton
    {
    }

    /// <summary>
    /// The application's hyperlink. It renders as the standard ASP.NET hyperlink.
    /// </summary>
    [ToolboxData("<{0}:HyperLinkEx runat=server></{0}:HyperLinkEx>")]
    public class HyperLinkEx : HyperLink
    {
    }

    /// <summary>
    /// The application's image. It renders as the standard ASP.NET image.
    /// </summary>
    [ToolboxData("<{0}:ImageEx runat=server></{0}:ImageEx>")]
    public class ImageEx : Image
    {
    }

    /// <summary>
    /// The application's radio button. It renders as the standard ASP.NET radio button.
    /// </summary>
    [ToolboxData("<{0}:RadioButtonEx runat=server></{0}:RadioButtonEx>")]
    public class RadioButtonEx : RadioButton
    {
    }

    /// <summary>
    /// The application's data list. It renders as the standard ASP.NET data list; the item to select can be
    /// given by its key value (DataKeyField) before the list is bound.
    /// </summary>
    [ToolboxData("<{0}:DataListEx runat=server></{0}:DataListEx>")]
    public class DataListEx : DataList
    {
        private object selectedValueToBind = null;

        /// <summary>
        /// The key value (DataKeyField) of the selected item. Set before binding, the item of the data source with
        /// that key is selected when the list is bound (no item if none has it).
        /// </summary>
        public new object SelectedValue
        {
            get
            {
                return base.SelectedValue;
            }
            set
            {
                this.selectedValueToBind = value;
            }
        }

        /// <summary>
        /// Selects the item whose key is the value set, then binds the list
        /// </summary>
        public override void DataBind()
        {
            if (this.selectedValueToBind != null && !string.IsNullOrEmpty(DataKeyField))
            {
                int selectedIndex = -1;
                System.Collections.IEnumerable items = DataSource as System.Collections.IEnumerable;
                if (items != null)
                {
                    int index = 0;
                    foreach (object item in items)
                    {
                        object key = DataBinder.GetPropertyValue(item, DataKeyField);
                        if (key != null && key.ToString() == this.selectedValueToBind.ToString())
                        {
                            selectedIndex = index;
                            break;
                        }
                        index++;
                    }
                }
                SelectedIndex = selectedIndex;
                this.selectedValueToBind = null;
            }
            base.DataBind();
        }
    }

    /// <summary>
    /// The application's password recovery control. It renders as the standard ASP.NET one, and delivers its mail
    /// into the pickup folder when the configuration (system.net/mailSettings/smtp) asks for one: Mono's SmtpClient
    /// ignores the configured delivery method and would try the network without a host.
    /// </summary>
    [ToolboxData("<{0}:PasswordRecoveryEx runat=server></{0}:PasswordRecoveryEx>")]
    public class PasswordRecoveryEx : PasswordRecovery
    {
        private bool mailDelivered = false;

        /// <summary>
        /// Stops the recovery of a user who has no e-mail address (the new password could not be sent to them),
        /// before the password is reset, and shows the general failure text
        /// </summary>
        /// <param name="e">The arguments (Cancel stops the recovery)</param>
        protected override void OnVerifyingUser(LoginCancelEventArgs e)
        {
            base.OnVerifyingUser(e);
            if (e.Cancel)
            {
                return;
            }
            MembershipProvider provider = String.IsNullOrEmpty(MembershipProvider) ? Membership.Provider : Membership.Providers[MembershipProvider];
            MembershipUser user = (provider == null) ? null : provider.GetUser(UserName, false);
            if (user != null && String.IsNullOrWhiteSpace(user.Email))
            {
                e.Cancel = true;
                ITextControl failureText = (UserNameTemplateContainer == null) ? null : UserNameTemplateContainer.FindControl("FailureText") as ITextControl;
                if (failureText != null)
                {
                    failureText.Text = GeneralFailureText;
                }
            }
        }

        /// <summary>
        /// Delivers the mail into the configured pickup folder (and stops the control from sending it again)
        /// </summary>
        /// <param name="e">The mail</param>
        protected override void OnSendingMail(MailMessageEventArgs e)
        {
            base.OnSendingMail(e);
            if (e.Cancel)
            {
                return;
            }
            SmtpSection smtpSection = WebConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
            if (smtpSection != null && smtpSection.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
            {
                using (SmtpClient smtpClient = new SmtpClient())
                {
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    smtpClient.PickupDirectoryLocation = smtpSection.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    smtpClient.Send(e.Message);
                }
                this.mailDelivered = true;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Ignores the failure of a second sending of a mail already delivered (Mono sends it even when cancelled)
        /// </summary>
        /// <param name="e">The failure</param>
        protected override void OnSendMailError(SendMailErrorEventArgs e)
        {
            if (this.mailDelivered)
            {
                e.Handled = true;
                return;
            }
            base.OnSendMailError(e);
        }
    }

    /// <summary>
    /// The panel that holds the contents of a dialog box on the page. It renders as a DIV with
    /// the DialogBoxPanel css class added to any class set on it.
    /// </summary>
    [ToolboxData("<{0}:DialogBoxPanel runat=server></{0}:DialogBoxPanel>")]
    public class DialogBoxPanel : Panel
    {
        /// <summary>
        /// Adds the dialog box css class
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            CssClass = string.IsNullOrEmpty(cssClass) ? "DialogBoxPanel" : "DialogBoxPanel " + cssClass;
            base.AddAttributesToRender(writer);
            CssClass = cssClass;
        }
    }

    /// <summary>
    /// Marks the place in the page head where the theme's stylesheets go. ASP.NET adds the
    /// theme's stylesheet links to the head itself; this placeholder renders its own children.
    /// </summary>
    [ToolboxData("<{0}:ThemeStylePlaceHolder runat=server></{0}:ThemeStylePlaceHolder>")]
    public class ThemeStylePlaceHolder : PlaceHolder
    {
    }

    /// <summary>
    /// The page's script manager
    /// </summary>
    [ToolboxData("<{0}:ScriptManagerEx runat=server></{0}:ScriptManagerEx>")]
    public class ScriptManagerEx : ScriptManager
    {
    }

    /// <summary>
    /// The script manager proxy of a content page or user control, through which it adds its
    /// script references (Scripts) to the page's script manager
    /// </summary>
    [ToolboxData("<{0}:ScriptManagerProxyEx runat=server></{0}:ScriptManagerProxyEx>")]
    public class ScriptManagerProxyEx : ScriptManagerProxy
    {
    }

    /// <summary>
    /// The application's update panel. It renders as the standard ASP.NET update panel.
    /// </summary>
    [ToolboxData("<{0}:UpdatePanelEx runat=server></{0}:UpdatePanelEx>")]
    public class UpdatePanelEx : UpdatePanel
    {
    }
}
