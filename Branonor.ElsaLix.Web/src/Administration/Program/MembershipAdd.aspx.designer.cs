namespace Branonor.ElsaLix.Web.Administration.Program
{
    public partial class MembershipAdd
    {
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblProjectGroupName;

        protected global::System.Web.UI.WebControls.Localize Localize1;

        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkBackToProjectGroupMembership;

        protected global::System.Web.UI.WebControls.Localize Localize2;

        protected global::System.Web.UI.WebControls.Localize Localize3;

        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary;

        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnAdd;

        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnCancel;

        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnFilter;

        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnClearFilters;

        protected global::Branonor.ElsaLix.Web.ServerControls.GridViewEx grdUserManagement;
    }
}
