using System;
using System.Web.UI;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.UserControls.DataItems;
using System.Configuration;

namespace Branonor.ElsaLix.Web.Administration
{
    /// <summary>
    /// Only system administrators can open this page.
    /// </summary>
    [AdministrationLevel(Branonor.ElsaLix.Web.Attributes.AdministrationLevelAttribute.AdministrationLevels.SystemAdministrator)]
    [HeaderSettings(UserControls.GlobalNavigation.NavigationHighlightedLink.Administration, "TestingSettings_Title", "System/#testing-settings", "TestingSettings_Title")]
    public class TestingSettings : Branonor.ElsaLix.Web.AdministrationBase
    {
        //Class name for logging purposes
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration.TestingSettings::";

        protected System.Web.UI.WebControls.Localize Localize1;
        protected ServerControls.MessageBox lblMessage;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary;
        protected ServerControls.LabelEx chkDisplayBuildDuringTestExecutionLabel;
        protected ServerControls.CheckBoxYnEx chkDisplayBuildDuringTestExecution;
        protected ServerControls.LabelEx chkTestAutoUnassignLabel;
        protected ServerControls.CheckBoxYnEx chkTestCaseAutoUnassign;
        protected System.Web.UI.WebControls.Localize Localize6;
        protected ServerControls.CheckBoxYnEx chkTestSetAutoUnassign;
        protected System.Web.UI.WebControls.Localize Localize7;
        protected ServerControls.LabelEx chkCreateDefaultTestStepLabel;
        protected ServerControls.CheckBoxYnEx chkCreateDefaultTestStep;
        protected System.Web.UI.WebControls.Localize Localize2;
        protected ServerControls.LabelEx chkEnableWorXLabel;
        protected ServerControls.CheckBoxYnEx chkEnableWorX;
        protected System.Web.UI.WebControls.Localize chkEnableWorXNotes;
        protected ServerControls.ButtonEx btnGeneralUpdate;
        protected ServerControls.ButtonEx btnCancel;

        protected void Page_Load(object sender, EventArgs e)
        {
            //Add the event handlers
            if (!Page.IsPostBack)
            {
                // Load only on the first request; on postback the checkboxes keep the user's edits
                // through view state, and reloading would overwrite them before the update handler
                // reads them.
                this.LoadAndBindData();
            }
            // Handlers are attached on every request, postbacks included, because event wiring is
            // not kept between requests and must exist before the click events fire.
            btnGeneralUpdate.Click += new EventHandler(btnGeneralUpdate_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);

            //Also get the product name
            productName = Common.ConfigurationSettings.Default.License_ProductType;
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        /// <remarks>
        /// Redirects back to the administration home page.
        /// </remarks>
        void btnCancel_Click(object sender, EventArgs e)
        {
            // Response.Redirect ends the response here, so no setting is saved on cancel.
            Response.Redirect("Default.aspx");
        }

        /// <summary>
        /// Loads and binds the initial data for display
        /// </summary>
        protected void LoadAndBindData()
        {
            //Get the information
            this.DataBind();

            //Bind up the main settings
            chkDisplayBuildDuringTestExecution.Checked = Common.ConfigurationSettings.Default.General_DisplayBuild;
            // These are set after DataBind so that a binding expression cannot reset them.
            chkTestCaseAutoUnassign.Checked = Common.ConfigurationSettings.Default.Testing_PassingTestCaseUnassigns;
            chkTestSetAutoUnassign.Checked = Common.ConfigurationSettings.Default.Testing_CompletingTestSetUnassigns;
            chkEnableWorX.Checked = Common.ConfigurationSettings.Default.WorX_Enabled;
            chkCreateDefaultTestStep.Checked = Common.ConfigurationSettings.Default.Testing_CreateDefaultTestStep;
        }

        /// <summary>
        /// Handles the Click event of the btnGeneralUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        /// <remarks>
        /// Updates the testing settings
        /// </remarks>
        void btnGeneralUpdate_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnGeneralUpdate_Click");

            //Make sure the data in the page is valid
            if (!Page.IsValid)
            {
                // An invalid page returns before anything is saved, so the exit event is not
                // logged either.
                return;
            }

            //Update the main settings
            Common.ConfigurationSettings.Default.General_DisplayBuild = chkDisplayBuildDuringTestExecution.Checked;
            Common.ConfigurationSettings.Default.Testing_PassingTestCaseUnassigns = chkTestCaseAutoUnassign.Checked;
            Common.ConfigurationSettings.Default.Testing_CompletingTestSetUnassigns = chkTestSetAutoUnassign.Checked;
            Common.ConfigurationSettings.Default.WorX_Enabled = chkEnableWorX.Checked;
            Common.ConfigurationSettings.Default.Testing_CreateDefaultTestStep = chkCreateDefaultTestStep.Checked;
            // All five values are assigned before this single Save, so they are persisted
            // together.
            Common.ConfigurationSettings.Default.Save();

            // This is reached only if Save returns, so a failed save shows no success message.
            lblMessage.Text = Resources.Messages.TestingSettings_Success;
            lblMessage.Type = ServerControls.MessageBox.MessageType.Information;

            Logger.LogExitingEvent(CLASS_NAME + "btnGeneralUpdate_Click");
            Logger.Flush();
        }

        /// <summary>
        /// This stays empty until Page_Load fills it from the license product type on every
        /// request.
        /// </summary>
        protected string productName = "";
    }
}
