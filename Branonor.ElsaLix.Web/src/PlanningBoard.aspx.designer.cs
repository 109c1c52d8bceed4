namespace Branonor.ElsaLix.Web
{
	public partial class PlanningBoard
	{
		protected global::Branonor.ElsaLix.Web.ServerControls.ThemeStylePlaceHolder themeStylePlaceHolder;
		protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlSelectReleaseLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityDropDownHierarchy ddlSelectRelease;
		protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx imgRefresh;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlGroupByLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityDropDownListEx ddlGroupBy;
		protected global::Branonor.ElsaLix.Web.ServerControls.CheckBoxEx chkIncludeDetails;
		protected global::Branonor.ElsaLix.Web.ServerControls.CheckBoxEx chkIncludeIncidents;
		protected global::Branonor.ElsaLix.Web.ServerControls.CheckBoxEx chkIncludeTasks;
		protected global::Branonor.ElsaLix.Web.ServerControls.CheckBoxEx chkIncludeTestCases;
		protected global::Branonor.ElsaLix.Web.ServerControls.PlanningBoard ajxPlanningBoard;
		protected global::Branonor.ElsaLix.Web.ServerControls.ScriptManagerProxyEx ajxScriptManager;
		protected global::System.Web.UI.WebControls.Button btnEnterCatch;
		protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage2;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtRequirementNameLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityTextBoxEx txtRequirementName;
		protected global::Branonor.ElsaLix.Web.ServerControls.RichTextBoxJ txtDescription;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtDescriptionLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlStatusLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblRequirementStatusValue;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlTypeLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityDropDownListEx ddlType;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlReleaseLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityDropDownHierarchy ddlRelease;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsUsers;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlAuthorLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityDropDownUserList ddlAuthor;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlOwnerLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityDropDownUserList ddlOwner;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsDefault;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlImportanceLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityDropDownListEx ddlImportance;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlComponentLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityDropDownListEx ddlComponent;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsDates;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtPlannedEffortLabel;
		protected global::Branonor.ElsaLix.Web.ServerControls.UnityTextBoxEx txtEstimatePoints;
		protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblEstimatedEffort;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsRichText;
		protected global::Branonor.ElsaLix.Web.ServerControls.ButtonEx btnCreateRequirement;
		protected global::Branonor.ElsaLix.Web.ServerControls.AjaxFormManager ajxFormManager;
	}
}
