namespace Branonor.ElsaLix.Web
{
    public partial class EmailPassword
    {
        /// <summary>
        /// PasswordRecoveryValidationSummary control.
        /// </summary>
        protected global::System.Web.UI.WebControls.ValidationSummary PasswordRecoveryValidationSummary;

        /// <summary>
        /// PasswordRecovery control.
        /// </summary>
        protected global::Branonor.ElsaLix.Web.ServerControls.PasswordRecoveryEx PasswordRecovery;
    }
}
