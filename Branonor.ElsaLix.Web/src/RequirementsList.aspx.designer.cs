namespace Branonor.ElsaLix.Web
{
    public partial class RequirementsList
    {
        protected global::Branonor.ElsaLix.Web.ServerControls.SidebarPanel pnlQuickFilters;
        protected global::Branonor.ElsaLix.Web.UserControls.QuickFilterPanel ucQuickFilterPanel;
        protected global::Branonor.ElsaLix.Web.ServerControls.SidebarPanel pnlCharts;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnInsert;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnDelete;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnRefresh;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnFilters;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnCLone;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnEdit;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnTools;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropDownListEx ddlShowHideColumns;
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::System.Web.UI.WebControls.Label lblVisibleCount;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Label lblTotalCount;
        protected global::System.Web.UI.WebControls.Localize Localize3;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblFilterInfo;
        protected global::System.Web.UI.WebControls.PlaceHolder plcListBoardSelector;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox divMessage;
        protected global::Branonor.ElsaLix.Web.ServerControls.ScriptManagerProxyEx ajxScriptManager;
        protected global::Branonor.ElsaLix.Web.ServerControls.SortedGrid grdRequirementsList;
        protected global::System.Web.UI.WebControls.Button btnEnterCatch;
    }
}
