namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    public partial class TaskWorkflowDetails
    {
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkWorkflowList;
        protected global::System.Web.UI.WebControls.Literal artifactName;
        protected global::System.Web.UI.WebControls.Literal ltrWorkflowName;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage;
        protected global::Branonor.ElsaLix.Web.ServerControls.GridViewEx grdWorkflowSteps;
        protected global::Branonor.ElsaLix.Web.ServerControls.DialogBoxPanel pnlAddTransition;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtTransitionNameLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtTransitionName;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblSourceStepLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblSourceStep;
        protected global::System.Web.UI.WebControls.HiddenField hdnSourceStep;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlDestinationStepLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropDownListEx ddlDestinationStep;
        protected global::Branonor.ElsaLix.Web.ServerControls.ButtonEx btnAdd;
        protected global::Branonor.ElsaLix.Web.ServerControls.ButtonEx btnCancel;
    }
}
