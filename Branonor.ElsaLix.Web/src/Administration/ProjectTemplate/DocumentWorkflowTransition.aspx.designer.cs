namespace Branonor.ElsaLix.Web.Administration.ProjectTemplate
{
    public partial class DocumentWorkflowTransition
    {
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkWorkflowDetails;
        protected global::System.Web.UI.WebControls.Label lblTransitionName;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage;
        protected global::System.Web.UI.WebControls.HyperLink lnkIncomingStep;
        protected global::System.Web.UI.WebControls.Label lblTransitionName2;
        protected global::System.Web.UI.WebControls.HyperLink lnkOutgoingStep;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtTransitionNameLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtTransitionName;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx LabelEx1;
        protected global::Branonor.ElsaLix.Web.ServerControls.CheckBoxYnEx chkRequireSignature;
        protected global::System.Web.UI.WebControls.Localize Localize3;
        protected global::System.Web.UI.WebControls.Localize Localize4;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx chkExcecuteByDetectorYnLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.CheckBoxYnEx chkExecuteByCreatorYn;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx chkExecuteByOwnerYnLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.CheckBoxYnEx chkExecuteByOwnerYn;
        protected global::Branonor.ElsaLix.Web.ServerControls.GridViewEx grdExecuteRoles;
        protected global::Branonor.ElsaLix.Web.ServerControls.ButtonEx btnUpdate;
        protected global::Branonor.ElsaLix.Web.ServerControls.ButtonEx btnCancel;
    }
}
