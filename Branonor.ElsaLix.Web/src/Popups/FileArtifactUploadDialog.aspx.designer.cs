namespace Branonor.ElsaLix.Web.Popups
{
    public partial class FileArtifactUploadDialog
    {
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::Branonor.ElsaLix.Web.ServerControls.MessageBox lblMessage;
        protected global::Branonor.ElsaLix.Web.ServerControls.ScriptManagerProxyEx ajxDialogScriptManager;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblType;
        protected global::Branonor.ElsaLix.Web.ServerControls.RadioButtonEx radFile;
        protected global::Branonor.ElsaLix.Web.ServerControls.RadioButtonEx radUrl;
        protected global::System.Web.UI.WebControls.Localize Localize1;
        protected global::Branonor.ElsaLix.Web.ServerControls.RadioButtonEx radScreenshot;
        protected global::System.Web.UI.WebControls.Localize Localize2;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx filAttachmentLabel;
        protected global::System.Web.UI.WebControls.FileUpload filAttachment;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtURLLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtURL;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator vldWebSite;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtScreenshotFilenameLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtScreenshotFilename;
        protected global::Branonor.ElsaLix.Web.ServerControls.ScreenshotCapture ajxScreenshotCapture;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtAttachmentDescriptionLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtAttachmentDescription;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblDocType;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropDownListEx ddlDocType;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx lblDocFolder;
        protected global::Branonor.ElsaLix.Web.ServerControls.DropDownHierarchy ddlDocFolder;
        protected global::Branonor.ElsaLix.Web.ServerControls.LabelEx txtTagsLabel;
        protected global::Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtTags;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator vldTags;
        protected global::Branonor.ElsaLix.Web.ServerControls.LinkButtonEx btnUpload;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx btnUploadScreenshot;
        protected global::Branonor.ElsaLix.Web.ServerControls.HyperLinkEx lnkCancel;
    }
}
