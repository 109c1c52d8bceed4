namespace Branonor.ElsaLix.Web
{
    public partial class SourceCodeFileDetails
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl shCore;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl shTheme;
        protected global::Branonor.ElsaLix.Web.ServerControls.SidebarPanel pnlSidebar;
        protected global::Branonor.ElsaLix.Web.ServerControls.ImageEx imgFolderOrRevision;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblFolderName;
        protected global::Branonor.ElsaLix.Web.ServerControls.DataListEx lstFiles;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx btnBack;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx LabelEx1;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu mnuBranches;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblClientMessage;
        protected global::Branonor.ElsaLix.Web.ServerControls.ImageEx imgDocumentFileType;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkFileName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsUsers;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblAuthorLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblAuthor;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsDefault;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lnkFilePathLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblFilePath;
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblFileType;
        protected global::Branonor.ElsaLix.Web.ServerControls.ImageEx imgFileType;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblSize;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lnkLatestRevisionLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.ImageEx imgRevision;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkLatestRevision;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl customFieldsDates;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblLastEditedLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblLastEdited;
        protected global::Branonor.ElsaLix.Web.ServerControls.TabControl tclFileDetails;
        protected global::Branonor.ElsaLix.Web.ServerControls.TabPage tabPreview;
        protected global::Branonor.ElsaLix.Web.ServerControls.TabPage tabRevisions;
        protected global::Branonor.ElsaLix.Web.ServerControls.TabPage tabAssociations;
        protected global::System.Web.UI.WebControls.Panel pnlPreview;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl prePreview;
        protected global::System.Web.UI.WebControls.Literal ltrCode;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::System.Web.UI.WebControls.Panel pnlRevisions;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkRefreshRQTK;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropMenu btnFilters;
        protected global::Branonor.ElsaLix.Web.ServerControls.SortedGrid grdSourceCodeRevisionList;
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
