/*
 * Lets an administrator create a user or edit an existing one, choosing the mode from the "userId"
 * query-string value when the page is first shown. Page_Load attaches the button and check-box
 * handlers on every request. On the first request it fills the controls and sets which password
 * and LDAP fields are enabled. The insert handler checks the password pair and adds the user. The
 * update handler re-reads the stored row, copies the form into it, saves it and can then change
 * the password; both handlers return to the user list with Server.Transfer. The two check-box
 * handlers switch the password and LDAP DN controls between editable and read-only.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.UserControls;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using Branonor.ElsaLix.Web.Attributes;

namespace Branonor.ElsaLix.Web
{
    [HeaderSettings(NavigationHighlightedLink.Administration, "Edit User Details", "3. System Administration", "User Details")]
    public class AdministrationUserDetails : AdministrationBase
    {
        /// <summary>
        /// Prefix for logger entries, so the logged name reads like
        /// "Branonor.ElsaLix.Web.AdministrationUserDetails::Page_Load".
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.AdministrationUserDetails::";

        protected AdministrationNavigation tstAdministrationNavigation;
        protected Label lblMessage;
        protected ValidationSummary ValidationSummary1;
        protected Label lblUserName;
        protected TextBox txtFirstName;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected TextBox txtMiddleInitial;
        protected TextBox txtLastName;
        protected RequiredFieldValidator Requiredfieldvalidator3;
        protected TextBox txtUserName;
        protected RequiredFieldValidator Requiredfieldvalidator4;
        protected RegularExpressionValidator Regularexpressionvalidator2;
        protected TextBox txtEmailAddress;
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected RegularExpressionValidator Regularexpressionvalidator1;
        protected DropDownListEx ddlAdminYn;
        protected DropDownListEx ddlActiveYn;
        protected CheckBox chkLdapUser;
        protected TextBox txtLdapDn;
        protected CheckBox chkChangePassword;
        protected Label lblNewPassword;
        protected TextBox txtNewPassword;
        protected Label lblConfirmPassword;
        protected TextBox txtConfirmPassword;
        protected ImageButtonEx btnUpdate;
        protected ImageButtonEx btnInsert;
        protected ImageButtonEx btnCancel;
        /// <summary>
        /// Filled on the first request only, before DataBind runs, so binding that reads it sees
        /// the flag lookup; on postbacks it stays null.
        /// </summary>
        protected SortedList<string, string> flagList;

        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            // The base class load runs first, before this page clears the message and wires its
            // own handlers.
            base.Page_Load(sender, e);

            // A Label keeps its Text in view state, so without this reset a message from the
            // previous postback would show again.
            lblMessage.Text = "";

            //Display an error message if we have one
            string lastError = this.CheckLastError();
            // Any non-null result shows the same fixed text; the content of lastError is not
            // shown.
            if (lastError != null)
            {
                lblMessage.Text = "You cannot put &gt; or &lt; symbols inside the text boxes!";
            }

            // Handlers attached in code are not kept between requests, so they are attached again
            // on each load; postback events are raised after Load, so they still fire this
            // request.
            chkChangePassword.CheckedChanged += new EventHandler(chkChangePassword_CheckedChanged);
            chkLdapUser.CheckedChanged += new EventHandler(chkLdapUser_CheckedChanged);
            btnUpdate.Click += new System.Web.UI.ImageClickEventHandler(btnUpdate_Click);
            btnCancel.Click += new System.Web.UI.ImageClickEventHandler(btnCancel_Click);
            btnInsert.Click += new System.Web.UI.ImageClickEventHandler(btnInsert_Click);

            // Controls are filled only on the first GET; on postbacks they keep the entered values
            // through view state.
            if (!IsPostBack)
            {
                User userAdapter = new User();

                // -1 marks insert mode: a missing or empty "userId" leaves it at -1, while
                // "userId=7" loads user 7 and selects update mode.
                int userId = -1;
                UserData currentUser = null;
                //Display the current user's profile
                if (Request.QueryString["userId"] != null && Request.QueryString["userId"] != "")
                {
                    // A value that is not an integer makes Int32.Parse throw here.
                    userId = Int32.Parse(Request.QueryString["userId"]);
                    currentUser = userAdapter.RetrieveById(userId);
                }

                this.flagList = userAdapter.RetrieveFlagLookup();

                //Setup the page controls
                this.DataBind();

                //Branch depending on whether adding or updating user
                if (userId == -1)
                {
                    //Need to setup the user for inserting
                    btnInsert.Visible = true;
                    // A new user must get a password, so the change-password box is forced on and
                    // locked, and both password fields are made editable.
                    btnUpdate.Visible = false;
                    lblUserName.Text = "New User";
                    chkChangePassword.Checked = true;
                    chkChangePassword.Enabled = false;
                    txtNewPassword.Enabled = true;
                    txtConfirmPassword.Enabled = true;
                    lblNewPassword.Enabled = true;
                    lblConfirmPassword.Enabled = true;
                    txtNewPassword.CssClass = "TextBox";
                    txtConfirmPassword.CssClass = "TextBox";

                    //We need to default the active/admin select controls                    
                    ddlActiveYn.SelectedIndex = (int)DataAccess.FlagValues.Yes;
                    // Index values come from the FlagValues enum, so new users start active and
                    // not admin.
                    ddlAdminYn.SelectedIndex = (int)DataAccess.FlagValues.No;

                    // The LDAP option is locked in insert mode; the insert call in btnInsert_Click
                    // sends no DN from the form.
                    chkLdapUser.Enabled = false;
                    
                    txtLdapDn.Enabled = false;
                    txtLdapDn.CssClass = "ReadOnlyTextBox";
                }
                else
                {
                    //Need to setup the update settings
                    btnInsert.Visible = false;
                    btnUpdate.Visible = true;
                    chkChangePassword.Checked = false;
                    txtNewPassword.Enabled = false;
                    txtConfirmPassword.Enabled = false;
                    lblNewPassword.Enabled = false;
                    lblConfirmPassword.Enabled = false;

                    // A null LDAP DN marks a local-password user; for LDAP users the
                    // change-password box is disabled so only the DN is edited.
                    if (currentUser.User[0].IsLdapDnNull())
                    {
                        chkLdapUser.Checked = false;
                        txtLdapDn.Enabled = false;
                        txtLdapDn.CssClass = "ReadOnlyTextBox";
                        chkChangePassword.Enabled = true;
                        txtLdapDn.Text = "";
                    }
                    else
                    {
                        chkLdapUser.Checked = true;
                        txtLdapDn.Enabled = true;
                        txtLdapDn.CssClass = "TextBox";
                        chkChangePassword.Enabled = false;
                        txtLdapDn.Text = currentUser.User[0].LdapDn;
                    }

                    //Display the current user's properties
                    lblUserName.Text = PageLayout.HtmlRenderAsPlainText(currentUser.User[0].FullName);
                    txtFirstName.Text = currentUser.User[0].FirstName;
                    txtLastName.Text = currentUser.User[0].LastName;
                    // A null middle initial is shown as an empty box; btnUpdate_Click turns an
                    // empty box back into null.
                    txtMiddleInitial.Text = (currentUser.User[0].IsMiddleInitialNull()) ? "" : currentUser.User[0].MiddleInitial;
                    txtUserName.Text = currentUser.User[0].UserName;
                    txtEmailAddress.Text = currentUser.User[0].EmailAddress;
                    // Only the exact value "Y" selects the Yes index; any other stored value shows
                    // as No.
                    ddlAdminYn.SelectedIndex = (currentUser.User[0].AdminYn == "Y") ? (int)DataAccess.FlagValues.Yes : (int)DataAccess.FlagValues.No;
                    ddlActiveYn.SelectedIndex = (currentUser.User[0].ActiveYn == "Y") ? (int)DataAccess.FlagValues.Yes : (int)DataAccess.FlagValues.No;
                }

                //If this is the SystemAdmin, disable the fields
                if (userId == 1)
                {
                    // User id 1 is treated as the system administrator: names, user name and
                    // admin/active flags are locked, while email, LDAP and password controls stay
                    // as set above.
                    this.txtFirstName.Enabled = false;
                    this.txtLastName.Enabled = false;
                    this.txtMiddleInitial.Enabled = false;
                    this.txtUserName.Enabled = false;
                    this.ddlAdminYn.Enabled = false;
                    this.ddlActiveYn.Enabled = false;
                }
            }
            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            // Flush writes out the entries buffered during this event.
            Logger.Flush();
        }

        private void btnInsert_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnInsert_Click");

            // Failed validators stop the insert before any password check or database call.
            if (!IsValid)
            {
                return;
            }

            User userAdapter = new User();

            //Get the values from the text-boxes
            //Make sure we have a new password
            if (txtNewPassword.Text == "")
            {
                lblMessage.Text = "You need to enter the new password";
            }
            else if (txtConfirmPassword.Text == "")
            {
                lblMessage.Text = "You need to confirm the new password";
            }
            else if (txtNewPassword.Text != txtConfirmPassword.Text)
            {
                lblMessage.Text = "The password confirmation does not match the new password";
            }
            else
            {
                // Admin and active flags become booleans by comparing the selected value with "Y";
                // on success Server.Transfer ends the request, so the exit log below is not
                // reached.
                try {
                    //All we need to do is add the new user
                    userAdapter.Insert(txtFirstName.Text, txtMiddleInitial.Text, txtLastName.Text, txtUserName.Text, txtEmailAddress.Text, txtNewPassword.Text, "", (ddlAdminYn.SelectedValue == "Y"), (ddlActiveYn.SelectedValue == "Y"));
                    
                    //Redirect to the user list
                    Server.Transfer("Administration.aspx?administrationPanel=pnlViewEditUsers");
                }
                catch (UserDuplicateUserNameException)
                {
                    // Raised by the insert when the user name already exists; the page stays open
                    // with the entered values.
                    lblMessage.Text = "The entered user-name is already in use, please choose another!";
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnInsert_Click");
            Logger.Flush();
        }

        private void btnUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnUpdate_Click");

            if (!IsValid)
            {
                return;
            }

            User userAdapter = new User();

            // The id is read from the query string again because no record is kept between
            // requests; the row is re-fetched so columns not on the form keep their stored values.
            int userId = Int32.Parse(Request.QueryString["userId"]);
            UserData userData = userAdapter.RetrieveById(userId);

            //Get the values from the textboxes
            userData.User[0].FirstName = txtFirstName.Text;
            // An empty middle initial is stored as null, not as an empty string.
            if (txtMiddleInitial.Text == "")
            {
                userData.User[0].SetMiddleInitialNull();
            }
            else
            {
                userData.User[0].MiddleInitial = txtMiddleInitial.Text;
            }
            userData.User[0].LastName = txtLastName.Text;
            userData.User[0].UserName = txtUserName.Text;
            userData.User[0].EmailAddress = txtEmailAddress.Text;
            // When the LDAP box is checked a DN is required; unchecking it clears the stored DN to
            // null.
            if (chkLdapUser.Checked)
            {
                if (txtLdapDn.Text == "")
                {
                    lblMessage.Text = "You need to specify the Distinguished Name (DN) for the LDAP user.";
                    // Returning here leaves the fetched row unsaved, so none of the edited fields
                    // reach the database.
                    return;
                }
                userData.User[0].LdapDn = txtLdapDn.Text;
            }
            else
            {
                userData.User[0].SetLdapDnNull();
            }

            // The flags are copied only when one of them differs from the stored value, so
            // unchanged flags skip the system-administrator check.
            if (userData.User[0].AdminYn != ddlAdminYn.SelectedValue || userData.User[0].ActiveYn != ddlActiveYn.SelectedValue)
            {
                //You cannot change the admin/active status of the SystemAdmin
                if (userId == 1)
                {
                    // For user 1 a changed flag blocks the whole save, including the name and
                    // email edits already copied into the row.
                    lblMessage.Text = "You cannot change the admin/active status of the System Administrator account!";
                    return;
                }
                userData.User[0].AdminYn = ddlAdminYn.SelectedValue;
                userData.User[0].ActiveYn = ddlActiveYn.SelectedValue;
            }

            //We first have to update the main user information
            try
            {
                // A duplicate user name stops the flow before the session check and the password
                // change.
                userAdapter.Update(userData);
            }
            catch (UserDuplicateUserNameException)
            {
                //Inform the user that the username is already in use
                lblMessage.Text = "The entered user-name is already in use, please choose another!";
                return;
            }

            //If we're changing the session's user, then we need to abandon the session
            int sessionUserId = (int)Session["userId"];
            // Editing the signed-in user's own record abandons the session, which ends after this
            // request.
            if (userId == sessionUserId)
            {
                Session.Abandon();
            }

            // The password step runs after the profile is saved, so a missing or mismatched
            // password shows a message while the profile changes stay stored.
            if (chkChangePassword.Checked)
            {
                //Make sure we have a new password
                if (txtNewPassword.Text == "")
                {
                    lblMessage.Text = "You need to enter the new password";
                }
                else if (txtConfirmPassword.Text == "")
                {
                    lblMessage.Text = "You need to confirm the new password";
                }
                else if (txtNewPassword.Text != txtConfirmPassword.Text)
                {
                    lblMessage.Text = "The password confirmation does not match the new password";
                }
                else
                {
                    //Update the user record
                    userAdapter.ChangePassword(userId, txtNewPassword.Text);

                    //Redirect to the user list
                    Server.Transfer("Administration.aspx?administrationPanel=pnlViewEditUsers");
                }
            }
            else
            {
                //Redirect to the user list
                Server.Transfer("Administration.aspx?administrationPanel=pnlViewEditUsers");
            }

            // Reached only when a password check failed, because every successful path ends in
            // Server.Transfer.
            Logger.LogExitingEvent(CLASS_NAME + "btnUpdate_Click");
            Logger.Flush();
        }

        private void btnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnCancel_Click");

            // Passing true keeps the posted form values for the target page; the transfer ends the
            // request, so the exit log below does not run.
            Server.Transfer("Administration.aspx?administrationPanel=pnlViewEditUsers", true);
            
            Logger.LogExitingEvent(CLASS_NAME + "btnCancel_Click");
            Logger.Flush();
        }
        
        /// <summary>
        /// Toggles whether the LDAP DN field is editable or not
        /// </summary>
        /// <param name="sender">The control</param>
        /// <param name="e">The arguments</param>
        private void chkLdapUser_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box makes the DN editable and turns off the password change; unchecking
            // makes the DN read-only and only re-enables the password box.
            Logger.LogEnteringEvent(CLASS_NAME + "chkLdapUser_CheckedChanged");

            //Manage the assigned controls, generally just clear them from being valid
            //if the LDAP checkbox has been checked
            if (chkLdapUser.Checked)
            {
                this.chkLdapUser.Checked = true;
                this.txtLdapDn.Enabled = true;
                this.txtLdapDn.CssClass = "TextBox";
                // An LDAP user is not given a password here, so the change-password box is cleared
                // and both password fields locked.
                this.chkChangePassword.Enabled = false;
                this.chkChangePassword.Checked = false;
                this.txtNewPassword.Enabled = false;
                this.txtNewPassword.CssClass = "ReadOnlyTextBox";
                this.txtConfirmPassword.Enabled = false;
                this.txtConfirmPassword.CssClass = "ReadOnlyTextBox";
                this.lblNewPassword.Enabled = false;
                this.lblConfirmPassword.Enabled = false;
            }
            else
            {
                this.chkLdapUser.Checked = false;
                this.txtLdapDn.Enabled = false;
                this.txtLdapDn.CssClass = "ReadOnlyTextBox";
                // The change-password box is re-enabled but stays unchecked, so the password
                // fields stay read-only until it is ticked.
                this.chkChangePassword.Enabled = true;
            }

            Logger.LogExitingEvent(CLASS_NAME + "chkLdapUser_CheckedChanged");
            Logger.Flush();
        }
        
        /// <summary>
        /// Updates the display whenever the change password check-box is selected
        /// </summary>
        /// <param name="sender">The control</param>
        /// <param name="e">The arguments</param>
        private void chkChangePassword_CheckedChanged(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "chkChangePassword_CheckedChanged");

            // Enabled state and CSS class change together, so a read-only field also looks
            // read-only.
            if (chkChangePassword.Checked)
            {
                this.txtNewPassword.Enabled = true;
                this.txtNewPassword.CssClass = "TextBox";
                this.txtConfirmPassword.Enabled = true;
                this.txtConfirmPassword.CssClass = "TextBox";
                this.lblNewPassword.Enabled = true;
                this.lblConfirmPassword.Enabled = true;
            }
            else
            {
                this.txtNewPassword.Enabled = false;
                this.txtNewPassword.CssClass = "ReadOnlyTextBox";
                this.txtConfirmPassword.Enabled = false;
                this.txtConfirmPassword.CssClass = "ReadOnlyTextBox";
                this.lblNewPassword.Enabled = false;
                this.lblConfirmPassword.Enabled = false;
            }

            Logger.LogExitingEvent(CLASS_NAME + "chkChangePassword_CheckedChanged");
            Logger.Flush();
        }

        /// <summary>
        /// Extends the page initialization
        /// </summary>
        /// <param name="e">The arguments</param>
        protected override void OnInit(EventArgs e)
        {
            // InitializeComponent runs before the base OnInit; it is empty, so handlers are
            // attached in Page_Load.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }
    }
}
