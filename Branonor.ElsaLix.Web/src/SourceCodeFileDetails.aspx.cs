/*
 * Builds the details page for one source code file: the file's properties, a read-only text
 * preview with a syntax-highlighting brush, the list of files beside it, its revisions and its
 * links to other artifacts. Page_Load reads the file and revision keys from the query string and
 * checks the license and the role's view and edit permissions, redirecting away when either check
 * fails. It then wires the handlers and calls LoadAndBindData, which fills every panel. With no
 * revision key the file list shows the containing folder; with one it shows the files of that
 * revision. The add and remove handlers change associations through SourceCodeManager and then
 * call LoadAndBindData again, and the branch menu reloads the page with the chosen branch in the
 * query string.
 */
using System;
using System.Data;

using Resources;
using System.Web;
using System.Web.Security;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.UserControls;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.MasterPages;
using GlobalNavigation = Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using Main = Branonor.ElsaLix.Web.MasterPages.Main;

namespace Branonor.ElsaLix.Web
{
    [HeaderSettings(GlobalNavigation.NavigationHighlightedLink.SourceCode, null, "Source-Code/#source-code-file-details", "SourceCodeFileDetails_Title")]
    public partial class SourceCodeFileDetails : SourceCodePage
    {
        /// <summary>
        /// Prefix joined to each method name in the Logger calls, so log entries name both this
        /// class and the method.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.SourceCodeFileDetails::";

        /// <summary>
        /// Trimmed sourceCodeFileKey from the query string. Page_Load sets it, and the handlers
        /// read the query string again to set it before they use it.
        /// </summary>
        protected string fileKey;
        /// <summary>
        /// Empty string when no sourceCodeRevisionKey is given. Empty selects folder mode in
        /// LoadAndBindData, ReturnToFileListUrl and the file-list links; any other value selects
        /// revision mode.
        /// </summary>
        protected string revisionKey;

        /// <summary>
        /// Starts true and is cleared in Page_Load when the role lacks source-code edit permission.
        /// The add and remove handlers check it, so a postback that reaches them without that
        /// permission changes nothing.
        /// </summary>
        private bool editingEnabled = true;
        /// <summary>
        /// Read-only view of editingEnabled, protected so the page markup can use it.
        /// </summary>
        protected bool EditingEnabled { get { return editingEnabled; } }

        /// <summary>
        /// ASP.NET runs Load before postback control events, so the keys and editingEnabled are set
        /// before any handler below runs. The sourceCodeFileKey parameter must be present, because
        /// Trim is called on it directly.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            //Query string parameters
            fileKey = Request.QueryString["sourceCodeFileKey"].Trim();
            // Absence is stored as "" rather than null, so later checks written as == "" and as
            // IsNullOrEmpty agree.
            revisionKey = "";
            if (!String.IsNullOrEmpty(Request.QueryString["sourceCodeRevisionKey"]))
            {
                revisionKey = Request.QueryString["sourceCodeRevisionKey"].Trim();
            }

            //Make sure that the license allows access to source code
            if (License.LicenseProductName == LicenseProductNameEnum.BugTracker)
            {
                //Redirect away with a message saying that the license does not allow it
                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.Administration_Global, ProjectId, 0) + "?errorMessage=" + Messages.SourceCodeList_InvalidLicense, true);
            }

            //If we lack permissions then go back to the home page
            ProjectManager projectManager = new ProjectManager();
            // Loads the permissions for the current user's role in this project. A null result
            // means no role was found, and the user is sent away.
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(this.ProjectRoleId);
            if (projectRole == null) 
            {
                // With endResponse true the redirect ends the request here, so the rest of
                // Page_Load does not run for a user without a role.
                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.Administration_Global, ProjectId, 0) + "?errorMessage=" + Messages.SourceCodeList_InvalidRole, true);
            }
            else
            {
                //Make sure they have the view permission
                if (!projectRole.IsSourceCodeView)
                {
                    // Having a role is not enough; without the view flag the user gets the same
                    // redirect and message.
                    Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.Administration_Global, ProjectId, 0) + "?errorMessage=" + Messages.SourceCodeList_InvalidRole, true);
                }

                //Set if they have edit permissions
                if (!projectRole.IsSourceCodeEdit)
                {
                    // Disabling the button only affects the rendered control; the flag also makes
                    // both association handlers return early on the server.
                    editingEnabled = false;
                    btnAssociationAdd.Enabled = false;
                }
            }

            //Wire up the row binding events
            grdArtifactLinks.RowDataBound += new GridViewRowEventHandler(grdArtifactLinks_RowDataBound);
            // These handlers are attached in code on every request. They must be in place before
            // the controls raise their events, which happens after Load on a postback.
            grdArtifactLinks.RowCommand += new GridViewCommandEventHandler(grdArtifactLinks_RowCommand);
            lstFiles.ItemDataBound += new DataListItemEventHandler(lstFiles_ItemDataBound);

            //Register other event handlers
            btnAssociationAdd.Click += new EventHandler(btnAssociationAdd_Click);

            //Pass needed info to the revisions grid
            this.grdSourceCodeRevisionList.ProjectId = this.ProjectId;
            // The file key is URL-encoded so that paths containing slashes, spaces or ampersands
            // stay inside one parameter. The {art} token is passed to the grid as part of its
            // BaseUrl.
            this.grdSourceCodeRevisionList.BaseUrl = "~/SourceCodeRedirect.aspx?projectId=" + this.ProjectId + "&sourceCodeFileKey=" + Server.UrlEncode(fileKey) + "&sourceCodeRevSessionId={art}";

            //Clear the messages box and load data
            this.lblMessage.Text = "";
            // Runs on every request, postbacks included. The association handlers call it a second
            // time afterwards so the grids show the changed data.
            LoadAndBindData(fileKey);

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the additional association is added to the document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAssociationAdd_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnAssociationAdd_Click");

            // Server-side guard that backs up the disabled button; the click is ignored when the
            // role cannot edit.
            if (!editingEnabled)
            {
                return;
            }

            // The outer try logs any unexpected exception and rethrows it. Expected failures
            // (blank or bad ID, duplicate, missing artifact) are caught inside and shown in
            // lblMessage instead.
            try
            {
                //Query string parameters
                fileKey = Request.QueryString["sourceCodeFileKey"].Trim();
                // Stays null when no sourceCodeBranch value is given, and is passed as is to
                // AddFileAssociation.
                string branchKey = null;
                if (!String.IsNullOrWhiteSpace(Request.QueryString["sourceCodeBranch"]))
                {
                    branchKey = Request.QueryString["sourceCodeBranch"].Trim();
                }

                //Get the values being passed
                int artifactId = -1;
                // The dropdown's raw value is parsed as an int and cast to the artifact type enum.
                // A non-numeric value makes int.Parse throw, and the outer catch logs and rethrows
                // it.
                Artifact.ArtifactTypeEnum artifactTypeId = (Artifact.ArtifactTypeEnum)int.Parse(this.ddlAssociationArtifactType.RawSelectedValue);

                //Validate them - mainly that the ID is present and numeric.
                if (txtAssociationArtifactId.Text.Trim() == "")
                {
                    // A blank or whitespace-only ID shows the required message and returns before
                    // anything is added.
                    lblMessage.Text = Messages.DocumentDetails_ArtifactIdRequired;
                    lblMessage.Type = MessageBox.MessageType.Error;
                    return;
                }
                else
                {
                    // int.TryParse accepts surrounding whitespace, so " 12 " gives 12. Values such
                    // as "12.5" or text with letters fail and show the invalid-ID message.
                    if (!int.TryParse(txtAssociationArtifactId.Text, out artifactId))
                    {
                        lblMessage.Text = Messages.DocumentDetails_ArtifactIdInvalid;
                        lblMessage.Type = MessageBox.MessageType.Error;
                        return;
                    }
                }
                string comment = txtAssociationComment.Text.Trim();

                //Call the business method to add the association
                SourceCodeManager sourceCodeManager = new SourceCodeManager(ProjectId);
                try
                {
                    // Records the link with the current UTC time, the optional branch and the
                    // trimmed comment.
                    sourceCodeManager.AddFileAssociation(this.ProjectId, fileKey, artifactTypeId, artifactId, DateTime.UtcNow, branchKey, comment);
                }
                catch (EntityConstraintViolationException)
                {
                    //Association already exists
                    lblMessage.Text = Messages.SourceCodeFileDetails_AssociationAlreadyExists;
                    // A constraint violation from the business layer is reported as an existing
                    // duplicate link for this file and artifact.
                    lblMessage.Type = MessageBox.MessageType.Error;
                    return;
                }
                catch (ArtifactLinkDestNotFoundException)
                {
                    //Artifact doesn't exist
                    lblMessage.Text = Messages.DocumentDetails_ArtifactNotExists;
                    // Raised when the target artifact ID does not exist for the chosen type; the
                    // inputs are kept so the user can correct them.
                    lblMessage.Type = MessageBox.MessageType.Error;
                    return;
                }

                //Rebind the list of associations and clear the boxes
                this.LoadAndBindData(fileKey);
                // The inputs are cleared only after a successful add; every early return above
                // leaves them filled in.
                txtAssociationArtifactId.Text = "";
                txtAssociationComment.Text = "";

                // Only the success path logs the exit; the early returns skip it.
                Logger.LogExitingEvent(CLASS_NAME + "btnAssociationAdd_Click");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "btnAssociationAdd_Click", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Fires when a action is generated on a row-level within the association grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdArtifactLinks_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Only the "Remove" command is handled, and only when editing is enabled; any other
            // command is logged and ignored.
            Logger.LogEnteringEvent(CLASS_NAME + "grdArtifactLinks_RowCommand");

            //If the row command name is Remove then we need to remove the association
            if (e.CommandName == "Remove" && editingEnabled)
            {
                //Query string parameters
                this.fileKey = Request.QueryString["sourceCodeFileKey"].Trim();

                //The artifact type and link Id are stored in the command argument
                string[] commandArguments = ((string)e.CommandArgument).Split(new char[] { ':' });
                // CommandArgument carries "typeId:linkId", for example "3:57", which gives type 3
                // and link 57. Arguments with fewer than two parts are ignored and parts after the
                // second are unused. Int32.Parse throws on non-numeric parts.
                if (commandArguments.Length > 1)
                {
                    int artifactTypeId = Int32.Parse(commandArguments[0]);
                    int artifactLinkId = Int32.Parse(commandArguments[1]);

                    //Call the business method to remove the association
                    SourceCodeManager sourceCodeManager = new SourceCodeManager();
                    // Removes the link by file key, artifact type and link ID, and then rebinds so
                    // the row disappears.
                    sourceCodeManager.RemoveFileAssociation(fileKey, (Artifact.ArtifactTypeEnum)artifactTypeId, artifactLinkId);

                    //Rebind the list of associations
                    this.LoadAndBindData(fileKey);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + "grdArtifactLinks_RowCommand");
            Logger.Flush();
        }

        /// <summary>
        /// Returns the current selected tab as URL parameter
        /// </summary>
        protected string UrlSuffix
        {
            get
            {
                // Turns the selected tab into a query flag so that links and redirects reopen that
                // tab. The preview tab, or any other tab, gives "". LoadAndBindData reads these
                // flags back when it chooses the tab.
                string urlSuffix = "";
                if (tclFileDetails.SelectedTab == pnlAssociations.ClientID)
                {
                    // For example, with the associations panel selected, links end in
                    // "&viewAssociations=true".
                    urlSuffix = "&viewAssociations=true";
                }
                else if (tclFileDetails.SelectedTab == pnlRevisions.ClientID)
                {
                    urlSuffix = "&viewRevisions=true";
                }
                return urlSuffix;
            }
        }

        /// <summary>
        /// Fires when a row on the association grid is bound to a data
        /// source event and the row is not actually a header or footer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdArtifactLinks_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header, footer and pager rows have no data item, so only data rows get a link.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //Get the type and link Ids
                HyperLinkEx lnkViewArtifact = (HyperLinkEx)e.Row.FindControl("lnkViewArtifact");
                if (lnkViewArtifact != null)
                {
                    // The row's data item is an ArtifactLinkView because LoadAndBindData binds the
                    // grid to RetrieveAssociationsForFile's list.
                    ArtifactLinkView artifactLink = (ArtifactLinkView)e.Row.DataItem;

                    //Rewrite the URL for the artifact
                    string ArtifactViewUrl = UrlRewriterModule.RetrieveRewriterURL((UrlRoots.NavigationLinkEnum)artifactLink.ArtifactTypeId, this.ProjectId, artifactLink.ArtifactId, "Attachments");

                    // The artifact type ID is cast straight to NavigationLinkEnum, so this relies
                    // on the two sharing numeric values. The "Attachments" argument goes to the
                    // URL builder along with the artifact ID.
                    lnkViewArtifact.NavigateUrl = ArtifactViewUrl;
                }
            }
        }

        /// <summary>
        /// Fires when an item in the list is bound
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstFiles_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            //Only handle item types
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // Only real items (plain or alternating) get a link; header, footer and separator
                // items are skipped.
                HyperLinkEx hypFileName = (HyperLinkEx)e.Item.FindControl("lnkFileDetails");
                if (hypFileName != null && e.Item.DataItem != null)
                {
                    int fileId = ((SourceCodeFile)e.Item.DataItem).FileId;

                    //Set the URL to reference the correct folder and file list view.
                    string suffix = this.UrlSuffix;
                    // In revision mode the tab suffix is replaced, not extended, by the revision
                    // key. For example, FileId 42 with revision key "r15" links to
                    // ...&sourceCodeFileSessionId=42&sourceCodeRevisionKey=r15, which keeps the
                    // user inside that revision.
                    if (revisionKey != "")
                    {
                        suffix = "&sourceCodeRevisionKey=" + Server.UrlEncode(revisionKey);
                    }

                    hypFileName.NavigateUrl = "~/SourceCodeRedirect.aspx?projectId=" + this.ProjectId + "&sourceCodeFileSessionId=" + fileId + suffix;
                }
            }
        }

        /// <summary>
        /// Target of the sidebar header and the back button. Folder mode goes to the source code
        /// list; revision mode goes to the details page of the current revision.
        /// </summary>
        protected string ReturnToFileListUrl
        {
            get
            {
                if (String.IsNullOrEmpty(revisionKey))
                {
                    return UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SourceCode_List, ProjectId);
                }
                else
                {
                    return "~/SourceCodeRevisionDetails.aspx?projectId=" + this.ProjectId + "&sourceCodeRevisionKey=" + Server.UrlEncode(revisionKey);
                }
            }
        }

        /// <summary>
        /// Fills the whole page for fileKey in this order: project check, sidebar, branch, revision
        /// filters, file lookup, mode-specific list and labels, details, preview, associations and
        /// tab choice. A provider failure anywhere in the try is caught at the end, and whatever
        /// was set before it still renders.
        /// </summary>
        private void LoadAndBindData(string fileKey)
        {
            //Query string parameters
            int totalCount = 0;
            // projectId comes from the query string; Int32.Parse throws if it is missing or not
            // numeric.
            int projectId = Int32.Parse(Request.QueryString["projectId"]);

            VerifyArtifactProject(projectId, UrlRoots.NavigationLinkEnum.SourceCode_List, 0);

            //Set the sidebar properties
            pnlSidebar.ProjectId = ProjectId;
            // The sidebar's minimized state and width come from project settings, with defaults of
            // not minimized and 250 pixels.
            pnlSidebar.Minimized = GetProjectSetting("SourceCodeList.GeneralSettings", "Minimized", false);
            pnlSidebar.BodyWidth = Unit.Pixel(GetProjectSetting("SourceCodeList.GeneralSettings", "Width", 250));

            //Populate the 'return to file list' links
            this.pnlSidebar.HeaderUrl = this.ReturnToFileListUrl;
            this.btnBack.NavigateUrl = this.ReturnToFileListUrl;

            try
            {
                //Get user settings
                string branchKey = "";
                // A branch in the query string is saved as the user's selected branch before
                // LoadBranchList runs. branchKey keeps the raw value for the OpenFile call below.
                if (!String.IsNullOrEmpty(Request.QueryString["sourceCodeBranch"]))
                {
                    branchKey = Request.QueryString["sourceCodeBranch"].Trim();
                    SourceCodeManager.Set_UserSelectedBranch(this.UserId, this.ProjectId, branchKey);
                }

                //Get a reference to the business object
                SourceCodeManager sourceCodeManager = new SourceCodeManager(this.ProjectId);
                
                //Get the list of branches and store the currently selected one
                string selectedBranchKey = LoadBranchList(sourceCodeManager, this.mnuBranches, mnuBranches_Click);

                //Set the project-scope and branch filter for the revisions grid view
                Dictionary<string, object> filters = new Dictionary<string, object>();
                // Limits the revisions grid to this file on the selected branch.
                filters.Add("BranchKey", selectedBranchKey);
                filters.Add("FileKey", fileKey);
                this.grdSourceCodeRevisionList.SetFilters(filters);

                //Retrieve the file
                SourceCodeFile file = null;
                try
                {
                    // Any of three results sends the user back to the source code list with the
                    // not-found message: a not-found exception, a null file, or both. Redirect
                    // with true ends the request, so later steps never see a null file.
                    file = sourceCodeManager.RetrieveFileByKey(this.fileKey, selectedBranchKey);
                }
                catch (ArtifactNotExistsException)
                {
                    Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeFileDetails_FileNotExists, true);
                }

                if (file == null)
                {
                    Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeFileDetails_FileNotExists, true);
                }

                //How we load the content differs depending on whether we have a revision key or not
                if (this.revisionKey == "")
                {
                    //Retrieve the folder that contains the file
                    SourceCodeFolder folder = null;
                    // Folder mode: the list shows the folder that holds the file, and that folder
                    // is saved as the user's last opened folder.
                    try
                    {
                        folder = sourceCodeManager.RetrieveFolderByFileKey(this.fileKey, selectedBranchKey);
                    }
                    catch (ArtifactNotExistsException)
                    {
                        Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeFileDetails_FolderNotExists, true);
                    }
                    if (folder == null)
                    {
                        Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeFileDetails_FolderNotExists, true);
                    }

                    //Store as the last opened folder 
                    SourceCodeManager.Set_UserSelectedSourceFolder(this.UserId, ProjectId, folder.FolderKey);

                    //Get the pagination and filter information (pagination not used).
                    Hashtable filterListValues = SourceCodeManager.Get_UserFilterFiles(UserId, ProjectId);
                    int currentPage;
                    int pageSize;
                    SourceCodeManager.Get_UserPagnationFiles(UserId, ProjectId, out pageSize, out currentPage);
                    // Start row from the saved paging, for example page 3 of size 15 gives (3 - 1)
                    // * 15 + 1 = 31.
                    int startRow = ((currentPage - 1) * pageSize) + 1;

                    bool sortAscending;
                    string sortProperty;
                    SourceCodeManager.Get_UserSortFiles(UserId, ProjectId, out sortAscending, out sortProperty);

                    //Get the contents of the folder
                    List<SourceCodeFile> files = sourceCodeManager.RetrieveFilesByFolderId(folder.FolderId, sortProperty, sortAscending, startRow, pageSize, filterListValues, ref branchKey, ref totalCount);
                    // branchKey goes to RetrieveFilesByFolderId by ref, so the call can change it,
                    // and OpenFile later receives the value it leaves. SelectedValue is set to the
                    // current FileId before DataBind so that this file is highlighted in the list.
                    lstFiles.DataSource = files;
                    lstFiles.SelectedValue = file.FileId;
                    lstFiles.DataBind();

                    lnkFileName.Text = GlobalFunctions.HtmlRenderAsPlainText(file.Name);
                    // The viewer link carries the file key, plus the branch only when the query
                    // string named one.
                    lnkFileName.NavigateUrl = "SourceCodeFileViewer.aspx?projectId=" + ProjectId + "&sourceCodeFileKey=" + Server.UrlEncode(this.fileKey);
                    if (!String.IsNullOrWhiteSpace(Request.QueryString["sourceCodeBranch"]))
                    {
                        lnkFileName.NavigateUrl += "&sourceCodeBranch=" + Server.UrlEncode(Request.QueryString["sourceCodeBranch"].Trim());
                    }

                    // In folder mode the heading names the folder and shows the open-folder icon.
                    this.lblFolderName.Text = folder.Name;
                    this.imgFolderOrRevision.ImageUrl = "Images/FolderOpen.svg";
                    this.imgFolderOrRevision.AlternateText = "Folder";
                }
                else
                {
                    SourceCodeCommit commit = null;
                    try
                    {
                        // Revision mode: looks up the commit on the selected branch; a not-found
                        // exception redirects to the list.
                        commit = sourceCodeManager.RetrieveRevisionByKey(this.revisionKey, selectedBranchKey);
                    }
                    catch (ArtifactNotExistsException)
                    {
                        Response.Redirect("SourceCodeList.aspx" + "?errorMessage=The revision you selected has been deleted from the system.", true);
                    }

                    //Get the pagination and filter information (pagination not used).
                    Hashtable filterListValues = SourceCodeManager.Get_UserFilterFiles(UserId, ProjectId);
                    int currentPage;
                    int pageSize;
                    SourceCodeManager.Get_UserPagnationFiles(UserId, ProjectId, out pageSize, out currentPage);
                    // Same start-row arithmetic as folder mode, from the same saved paging, sort
                    // and filter settings.
                    int startRow = ((currentPage - 1) * pageSize) + 1;

                    bool sortAscending;
                    string sortProperty;
                    SourceCodeManager.Get_UserSortFiles(UserId, ProjectId, out sortAscending, out sortProperty);

                    //Get the contents of the revision
                    List<SourceCodeFile> files = sourceCodeManager.RetrieveFilesForRevision(revisionKey, selectedBranchKey, sortProperty, sortAscending, startRow, pageSize, filterListValues, out totalCount);
                    // The list here holds the files in the revision, highlighted and bound the
                    // same way as in folder mode.
                    lstFiles.DataSource = files;
                    lstFiles.SelectedValue = file.FileId;
                    lstFiles.DataBind();

                    // The revision key is appended to the link text, as in "Main.cs (Revision
                    // r15)". The viewer link also carries the revision key so that it opens that
                    // version.
                    lnkFileName.Text = GlobalFunctions.HtmlRenderAsPlainText(file.Name) + " (Revision " + GlobalFunctions.HtmlRenderAsPlainText(this.revisionKey) + ")";
                    lnkFileName.NavigateUrl = "SourceCodeFileViewer.aspx?projectId=" + ProjectId + "&sourceCodeFileKey=" + Server.UrlEncode(this.fileKey) + "&sourceCodeRevisionKey=" + Server.UrlEncode(this.revisionKey);
                    if (!String.IsNullOrWhiteSpace(Request.QueryString["sourceCodeBranch"]))
                    {
                        lnkFileName.NavigateUrl += "&sourceCodeBranch=" + Server.UrlEncode(Request.QueryString["sourceCodeBranch"].Trim());
                    }
                    // In revision mode the heading shows the commit's name and the revision icon
                    // instead of a folder.
                    this.lblFolderName.Text = commit.Name;
                    this.imgFolderOrRevision.ImageUrl = "Images/artifact-Revision.svg";
                    this.imgFolderOrRevision.AlternateText = "Revision";
                }

                //Set the details properties
                this.lblFilePath.Text = GlobalFunctions.HtmlRenderAsPlainText(this.fileKey);
                // "{0:G}" formats the date as short date plus long time in the current culture.
                lblLastEdited.Text = string.Format("{0:G}", file.LastUpdateDate);
                this.lblSize.Text = file.Size.ToString();
                this.lnkLatestRevision.Text = file.RevisionName;
                // The latest-revision link passes the file's RevisionId and file key through the
                // redirect page.
                this.lnkLatestRevision.NavigateUrl = "SourceCodeRedirect.aspx?projectId=" + ProjectId + "&sourceCodeRevSessionId=" + file.RevisionId + "&sourceCodeFileKey=" + Server.UrlEncode(this.fileKey);
                lblAuthor.Text = file.AuthorName;
                ((Main)Master).PageTitle = Fields.File + " - " + file.Name;

                //Look up the icon for the type of file
                Dictionary<string, string> fileType = GlobalFunctions.GetFileTypeInformation(file.Name);
                // The code reads "description" and later "extension" from the file-type dictionary
                // without checking for them; only "mimetype" is checked with ContainsKey.
                lblFileType.Text = fileType["description"];
                string fileTypeIcon = "Images/Filetypes/" + GlobalFunctions.GetFileTypeImage(file.Name);
                imgFileType.ImageUrl = fileTypeIcon;
                imgFileType.AlternateText = fileType["description"];
                imgDocumentFileType.ImageUrl = fileTypeIcon;
                imgDocumentFileType.AlternateText = fileType["description"];

                //Try and return the file, note that we only want to show text based files in the preview
                bool previewAvailable = false;
                // Only MIME types beginning with "text", such as "text/plain", get a preview.
                // Other types, and files with no MIME type, show the not-available message, and
                // the preview tab is marked as having no data.
                if (fileType.ContainsKey("mimetype"))
                {
                    if (fileType["mimetype"].StartsWith("text"))
                    {
                        // Opens the content at revisionKey ("" in folder mode) using branchKey,
                        // which is the query-string branch or the value RetrieveFilesByFolderId
                        // left in it.
                        SourceCodeFileStream fileStream = sourceCodeManager.OpenFile(fileKey, revisionKey, branchKey);
                        Stream source = fileStream.DataStream;
                        // The whole stream is read into one buffer sized from Length, so the
                        // stream must support Length.
                        byte[] data = new byte[source.Length];

                        source.Read(data, 0, (int)source.Length);
                        try
                        {
                            // The bytes are decoded as UTF-8 and then HTML-encoded, so any markup
                            // in the file is displayed as text inside the pre element. A failure
                            // here logs a warning and shows the not-available message.
                            string fileContents = System.Text.Encoding.UTF8.GetString(data);
                            ltrCode.Text = HttpUtility.HtmlEncode(fileContents);
                            previewAvailable = true;

                            //Choose the syntax highlighter to use based on the file extension
                            string brushType = "";
                            // The extension is lowercased first, so "CS" and "cs" both select
                            // "csharp" with shBrushCSharp.js. Each case registers exactly one
                            // brush script, several extensions share a brush (c, cp, m and mm all
                            // use cpp), and unlisted extensions fall to plain.
                            switch (fileType["extension"].ToLowerInvariant())
                            {
                                case "as3":
                                    brushType = "as3";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushAS3.js"));
                                    break;

                                case "applescript":
                                    brushType = "applescript";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushAppleScript.js"));
                                    break;

                                case "bash":
                                case "sh":
                                    brushType = "bash";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushBash.js"));
                                    break;

                                case "bat":
                                case "cmd":
                                case "txt":
                                    brushType = "plain";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushPlain.js"));
                                    break;

                                case "cfm":
                                case "cf":
                                    brushType = "coldfusion";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushColdFusion.js"));
                                    break;

                                case "cpp":
                                case "c":
                                case "cp":
                                case "m":
                                case "mm":
                                    brushType = "cpp";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushCpp.js"));
                                    break;

                                case "cs":
                                    brushType = "csharp";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushCSharp.js"));
                                    break;

                                case "css":
                                    brushType = "css";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushCss.js"));
                                    break;

                                case "pas":
                                    brushType = "delphi";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushDelphi.js"));
                                    break;

                                case "diff":
                                    brushType = "diff";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushDelphi.js"));
                                    break;

                                case "erl":
                                case "hrl":
                                    brushType = "erlang";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushErlang.js"));
                                    break;

                                case "groovy":
                                    brushType = "groovy";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushGroovy.js"));
                                    break;

                                case "java":
                                    brushType = "java";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushJava.js"));
                                    break;

                                case "jfx":
                                    brushType = "javafx";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushJavaFX.js"));
                                    break;

                                case "js":
                                    brushType = "js";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushJScript.js"));
                                    break;

                                case "pl":
                                    brushType = "perl";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushPerl.js"));
                                    break;

                                case "php":
                                    brushType = "php";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushPhp.js"));
                                    break;

                                case "ps1":
                                    brushType = "powershell";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushPowerShell.js"));
                                    break;

                                case "py":
                                    brushType = "python";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushPython.js"));
                                    break;

                                case "rb":
                                    brushType = "ruby";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushRuby.js"));
                                    break;

                                case "sass":
                                    brushType = "sass";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushSass.js"));
                                    break;

                                case "scala":
                                    brushType = "scala";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushScala.js"));
                                    break;

                                case "sql":
                                    brushType = "sql";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushSql.js"));
                                    break;

                                case "vb":
                                case "vbnet":
                                case "vbs":
                                    brushType = "vb";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushVb.js"));
                                    break;

                                case "xml":
                                case "xhtml":
                                case "html":
                                case "htm":
                                case "xslt":
                                case "xsd":
                                case "xsl":
                                case "asp":
                                case "aspx":
                                case "ascx":
                                case "rss":
                                    brushType = "xml";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushXml.js"));
                                    break;

                                default:
                                    brushType = "plain";
                                    this.ajxScriptManager.Scripts.Add(new ScriptReference("~/SyntaxHighlighter/scripts/shBrushPlain.js"));
                                    break;
                            }
                            // The pre element gets a class such as "brush: csharp", which the
                            // SyntaxHighlighter scripts read on the client to choose the brush.
                            prePreview.Attributes.Add("class", "brush: " + brushType);
                        }
                        catch (Exception exception)
                        {
                            //Log a warning so that the cause can be looked up, but don't treat it as a major issue
                            Logger.LogWarningEvent(CLASS_NAME + "LoadAndBindData", "Unable to generate preview for source code file - " + exception.Message, "Application");
                            ltrCode.Text = Messages.SourceCodeFileDetails_PreviewNotAvailable;
                        }
                        // Comes after the inner try/catch, so the stream is closed whether
                        // decoding succeeded or was caught.
                        sourceCodeManager.CloseFile(fileStream);
                    }
                    else
                    {
                        ltrCode.Text = Messages.SourceCodeFileDetails_PreviewNotAvailable;
                    }
                }
                else
                {
                    ltrCode.Text = Messages.SourceCodeFileDetails_PreviewNotAvailable;
                }

                // The preview tab is marked as having data only when the text was decoded and
                // placed in ltrCode.
                tclFileDetails.GetTabById("tabPreview").HasData = previewAvailable;

                //Bind to the artifact association types
                this.ddlAssociationArtifactType.DataSource = this.GetArtifactTypeList();
                // The artifact-type dropdown is bound on every load, postbacks included; the add
                // handler reads its RawSelectedValue.
                this.ddlAssociationArtifactType.DataBind();

                //**ASSOCIATION TAB**
                try 
                {
                    // Loads the file's associations on the selected branch, and the tab has data
                    // only when there is at least one. A permission-denied exception from the
                    // provider redirects to the list with a not-authorized message.
                    List<ArtifactLinkView> artifactLinks = sourceCodeManager.RetrieveAssociationsForFile(this.fileKey, selectedBranchKey);
                    grdArtifactLinks.DataSource = artifactLinks;
                    grdArtifactLinks.DataBind();
                    tclFileDetails.GetTabById("tabAssociations").HasData = artifactLinks.Count > 0;
                }
                catch (SourceCodeProviderArtifactPermissionDeniedException)
                {
                    Response.Redirect("SourceCodeList.aspx" + "?errorMessage=" + Resources.Messages.SourceCodeRevisionDetails_NotAuthorizedForRevision, true);
                }

                //**REVISIONS TAB**
                tclFileDetails.GetTabById("tabRevisions").HasData = true;
                // The revisions tab is always marked as having data, and its grid loads on its own
                // unless the associations flag switches that off below.
                grdSourceCodeRevisionList.AutoLoad = true;


                //Show any relevant tabs based on the view state
                if (Request.QueryString["viewRevisions"] == "true")
                {
                    // viewRevisions is checked before viewAssociations. If both are present,
                    // associations wins and the revisions grid is not auto-loaded.
                    tclFileDetails.SelectedTab = pnlRevisions.ClientID;
                    grdSourceCodeRevisionList.AutoLoad = true;
                }
                if (Request.QueryString["viewAssociations"] == "true")
                {
                    tclFileDetails.SelectedTab = pnlAssociations.ClientID;
                    grdSourceCodeRevisionList.AutoLoad = false;
                }

            }
            catch (SourceCodeProviderAuthenticationException)
            {
                // Each of the four provider failures shows its own message and hides the revisions
                // grid; controls filled before the failure keep their values.
                this.lblMessage.Text = Messages.SourceCodeList_UnableToAuthenticate;
                this.lblMessage.Type = MessageBox.MessageType.Error;
                grdSourceCodeRevisionList.Visible = false;
            }
            catch (SourceCodeProviderLoadingException)
            {
                this.lblMessage.Text = Messages.SourceCodeList_UnableToLoadProvider;
                this.lblMessage.Type = MessageBox.MessageType.Error;
                grdSourceCodeRevisionList.Visible = false;
            }
            catch (SourceCodeProviderGeneralException)
            {
                this.lblMessage.Text = Messages.SourceCodeList_GeneralError;
                this.lblMessage.Type = MessageBox.MessageType.Error;
                grdSourceCodeRevisionList.Visible = false;
            }
            catch (SourceCodeCacheInvalidException)
            {
                this.lblMessage.Text = Messages.SourceCodeList_CacheNotReadyError;
                this.lblMessage.Type = MessageBox.MessageType.Error;
                grdSourceCodeRevisionList.Visible = false;
            }
        }

        /// <summary>
        /// Fires when the branch to view is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuBranches_Click(object sender, DropMenuEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "mnuBranches_Click");
            // Errors are logged and rethrown, the same pattern as the add handler.
            try
            {
                //Get the branch selected
                string selectedBranchKey = e.SelectedName;

                //Reload the page with the new branch information
                string url = "projectId=" + ProjectId + "&sourceCodeFileKey=" + Server.UrlEncode(Request.QueryString["sourceCodeFileKey"]);
                // Rebuilds the page URL from the current file key, the revision key when present,
                // the chosen branch (left out when empty) and the current tab suffix. For example,
                // branch "dev" on the revisions tab adds
                // "&sourceCodeBranch=dev&viewRevisions=true".
                if (!String.IsNullOrEmpty(Request.QueryString["sourceCodeRevisionKey"]))
                {
                    url += "&sourceCodeRevisionKey=" + Server.UrlEncode(Request.QueryString["sourceCodeRevisionKey"]);
                }
                if (!String.IsNullOrEmpty(selectedBranchKey))
                {
                    url += "&sourceCodeBranch=" + Server.UrlEncode(selectedBranchKey);
                }
                url += this.UrlSuffix;
                // After the redirect, LoadAndBindData sees the new sourceCodeBranch and saves it
                // as the user's selected branch.
                this.Response.Redirect("~/SourceCodeFileDetails.aspx?" + url);

                Logger.LogExitingEvent(CLASS_NAME + "mnuBranches_Click");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "mnuBranches_Click", exception);
                Logger.Flush();
                throw;
            }
        }
    }
}
