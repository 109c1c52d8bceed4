using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.UserControls.WebParts.Administration
{
    /// <summary>
    /// This class controls the Locked Out Users
    /// </summary>
    public class LockedOutUsers : WebPartBase, IWebPartReloadable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.WebParts.Administration.LockedOutUsers::";

        /// <summary>
        /// The grid that displays the locked out users
        /// </summary>
        protected Branonor.ElsaLix.Web.ServerControls.GridViewEx grdUserManagement;

        protected int rowsToDisplay = 5;

        /// <summary>
        /// Defines the number of rows to display in the web part
        /// </summary>
        [
        WebBrowsable(true),
        Personalizable(PersonalizationScope.User),
        LocalizedWebDisplayName("Global_NumberRowsToDisplay"),
        LocalizedWebDescription("Global_NumberRowsToDisplayTooltip"),		
        DefaultValue(5)
        ]
        public int RowsToDisplay
        {
            get
            {
                return this.rowsToDisplay;
            }
            set
            {
                this.rowsToDisplay = value;
                // Changing the row count through the web part editor rebinds the grid straight
                // away with the new size.
                this.LoadAndBindData();
            }
        }

        /// <summary>
        /// Defines the reloadable provider interface
        /// </summary>
        /// <returns>This object as a IWebPartReloadable Object</returns>
        [ConnectionProvider("ReloadableProvider", "ReloadableProvider")]
        public IWebPartReloadable GetReloadable()
        {
            // Returns itself so a connected consumer web part can call LoadAndBindData to refresh
            // this panel.
            return this;
        }

        /// <summary>
        /// Wraps the method call in a try/catch so we can 
        /// set the error message.
        /// </summary>
        public void LoadAndBindData()
        {
            try
            {
                //Filter on the approved, active and locked out users
                Hashtable filter = new Hashtable();
                // All three filters apply together, so only accounts that are approved, active and
                // currently locked are listed.
                filter.Add("IsApproved", true);
                filter.Add("IsLocked", true);
                filter.Add("IsActive", true);
                UserManager userManager = new UserManager();
                int totalCount = 0;

                // Sorted newest lockout first and capped at RowsToDisplay from row 0, so the panel
                // shows only the most recent lockouts.
                List<DataModel.User> users = userManager.GetUsers(filter, "LastLockoutDate DESC", 0, this.RowsToDisplay, GlobalFunctions.GetCurrentTimezoneUtcOffset(), out totalCount, true, true, null, null);
                this.grdUserManagement.DataSource = users;
                this.grdUserManagement.DataBind();
            }
            catch (Exception exception)
            {
                //Log and display
                Logger.LogErrorEvent(CLASS_NAME + "LoadAndBindData", exception);
                Logger.Flush();

                // Without a Message control the failure is only logged and the panel stays empty.
                if (this.Message != null)
                {
                    Message.Text = Resources.Messages.Global_UnableToLoad + " '" + this.Title + "'";
                    Message.Type = MessageBox.MessageType.Error;
                }
            }
        }

        /// <summary>
        /// Called by ASP.NET when the page loads
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Hidden web parts skip the user query entirely.
            if (this.WebPartVisible)
            {
                this.LoadAndBindData();
            }
        }
    }
}
