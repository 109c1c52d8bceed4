using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's login control, which also tells the page when the user's password has
    /// expired and must be changed
    /// </summary>
    [ToolboxData("<{0}:LoginEx runat=server></{0}:LoginEx>")]
    public class LoginEx : System.Web.UI.WebControls.Login
    {
        /// <summary>
        /// Raised when the user's password has expired and must be changed before going on
        /// </summary>
        public event EventHandler PasswordExpired;

        /// <summary>
        /// Raises the PasswordExpired event
        /// </summary>
        /// <param name="e">The arguments</param>
        protected virtual void OnPasswordExpired(EventArgs e)
        {
            if (PasswordExpired != null)
            {
                PasswordExpired(this, e);
            }
        }
    }
}
