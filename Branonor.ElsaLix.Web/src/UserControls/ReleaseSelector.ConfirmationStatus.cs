/*
 * Declares the confirmation-status callback for the release selector; unlike standard event
 * delegates, it receives no sender.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.UserControls
{
    public delegate void ReleaseSelectorConfirmationStatus(ReleaseSelectorConfirmationStatusEventArgs e);
}
