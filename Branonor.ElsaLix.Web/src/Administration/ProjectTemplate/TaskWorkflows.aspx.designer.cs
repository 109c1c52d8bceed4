namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    public partial class TaskWorkflows
    {
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkAdminHome;
        protected global::System.Web.UI.WebControls.Literal ltrTemplateName;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage;
        protected global::System.Web.UI.WebControls.ValidationSummary vldSummary;
        protected global::System.Web.UI.WebControls.Localize Localize3;
        protected global::Branonor.ElsaLix.Web.ServerControls.GridViewEx grdEditWorkflows;
        protected global::Branonor.ElsaLix.Web.ServerControls.ButtonEx btnSave;
        protected global::Branonor.ElsaLix.Web.ServerControls.ButtonEx btnCancel;
    }
}
