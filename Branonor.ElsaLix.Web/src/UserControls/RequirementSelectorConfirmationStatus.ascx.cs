/*
 * Defines a void callback type that passes requirement confirmation status event arguments to its
 * handlers.
 */
using System;

namespace Branonor.ElsaLix.Web.UserControls
{
    #region RequirementSelectorConfirmationStatus EventHandlers and EventArgs

    /// <summary>
    /// Unlike the standard EventHandler pattern, handlers get no sender argument.
    /// </summary>
    public delegate void RequirementSelectorConfirmationStatus(RequirementSelectorConfirmationStatusEventArgs e);

    #endregion
}
