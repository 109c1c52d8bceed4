namespace Branonor.ElsaLix.Web
{
    public partial class SourceCodeRevisionDetails
    {
        protected global::Branonor.ElsaLix.Web.ServerControls.SidebarPanel pnlSidebar;
        protected global::Branonor.ElsaLix.Web.ServerControls.ImageEx imgFile;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblFileName;
        protected global::Branonor.ElsaLix.Web.ServerControls.DataListEx lstRevisions;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx btnBack;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx LabelEx1;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu mnuBranches;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblClientMessage;
        protected global::Branonor.ElsaLix.Web.ServerControls.ImageEx imgIcon;
        protected global::System.Web.UI.WebControls.Label lblRevisionName;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtRevisionNotesLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.UnityTextBoxEx txtRevisionNotes;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsUsers;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblAuthorLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblAuthor;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsDefault;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblContentChangedLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblContentChanged;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblPropertiesChangedLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblPropertiesChanged;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lnkBuildLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.ImageEx imgBuild;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkBuild;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsDates;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblLastEditedLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblLastEdited;
        protected global::Branonor.ElsaLix.Web.ServerControls.TabControl tclRevisionDetails;
        protected global::Branonor.ElsaLix.Web.ServerControls.TabPage tabFiles;
        protected global::Branonor.ElsaLix.Web.ServerControls.TabPage tabAssociations;
        protected global::System.Web.UI.WebControls.Panel pnlFiles;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkRefreshFiles;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnFilters;
        protected global::Branonor.ElsaLix.Web.ServerControls.SortedGrid grdSourceCodeFileList;
        protected global::System.Web.UI.WebControls.Panel pnlAssociations;
        protected global::Branonor.ElsaLix.Web.ServerControls.GridViewEx grdArtifactLinks;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkAddAssociation;
        protected global::Branonor.ElsaLix.Web.ServerControls.DialogBoxPanel dlgAddAssociation;
        protected global::System.Web.UI.WebControls.Localize Localize3;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx ddlAssociationArtifactTypeLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropDownListEx ddlAssociationArtifactType;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtAssociationArtifactIdLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtAssociationArtifactId;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtAssociationCommentLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtAssociationComment;
        protected global::Branonor.ElsaLix.Web.ServerControls.ButtonEx btnAssociationAdd;
        protected global::Branonor.ElsaLix.Web.ServerControls.ScriptManagerProxyEx ajxScriptManager;
    }
}
