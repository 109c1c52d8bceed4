/*
 * Defines a void callback type that passes test case confirmation status event arguments to its
 * handlers.
 */
using System;

namespace Branonor.ElsaLix.Web.UserControls
{
    #region TestCaseSelectorConfirmationStatus EventHandlers and EventArgs

    /// <summary>
    /// Handlers get only the event arguments, with no sender parameter.
    /// </summary>
    public delegate void TestCaseSelectorConfirmationStatus(TestCaseSelectorConfirmationStatusEventArgs e);

    #endregion
}
