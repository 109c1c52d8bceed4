/*
 * Renders the details page for one source-code revision: its metadata, the revisions on the chosen
 * branch (optionally limited to one file), the files it changed, its links to other artifacts and
 * its matching build. Page_Load checks the license and the role's permissions, wires the control
 * events, then calls LoadAndBindData, which reads the branch, revision and optional file from the
 * query string and binds every control. The add-association button, the remove command on the
 * links grid and the branch menu each change state or the URL. The two that add or remove a link
 * call LoadAndBindData again so the grid shows the change. Navigation URLs are built from the
 * query string plus UrlSuffix, which carries the selected tab and file key onto the next request.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web
{
    [Branonor.ElsaLix.Web.Attributes.HeaderSettings(Branonor.ElsaLix.Web.UserControls.GlobalNavigation.NavigationHighlightedLink.SourceCode, null, "Source-Code/#source-code-revision-details", "SourceCodeRevisionDetails_Title")]
    public partial class SourceCodeRevisionDetails : SourceCodePage
    {
        /// <summary>
        /// Stays empty when the query string has no file key; LoadAndBindData tests for "" to
        /// choose between all revisions on the branch and the revisions of one file.
        /// </summary>
        protected string fileKey = "";
        /// <summary>
        /// Filled from the query string in Page_Load and read again in the event handlers that need
        /// it.
        /// </summary>
        protected string revisionKey = "";
        /// <summary>
        /// Starts as true and is only cleared in Page_Load when the role lacks source-code edit
        /// rights; the remove command checks it before deleting anything.
        /// </summary>
        private bool editingEnabled = true;

        /// <summary>
        /// Prefix joined with each method name to build the name passed to the Logger calls.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.SourceCodeRevisionDetails::";

        /// <summary>
        /// Returns whether the current user can edit the associations
        /// </summary>
        protected bool EditingEnabled
        {
            // Gives the value Page_Load left in the field, so it reads true until the permission
            // check has run.
            get
            {
                return editingEnabled;
            }
        }

        /// <summary>
        /// Order matters: the license and role checks redirect before any data is read, and the
        /// event handlers must be attached here because ASP.NET raises postback events after Load.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "Page_Load";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Get the QueryString parameters
            revisionKey = Request.QueryString["sourceCodeRevisionKey"].Trim();
            // The file key is optional; when it is absent fileKey keeps its empty default and the
            // page shows branch-wide revisions.
            if (!string.IsNullOrEmpty(Request.QueryString["sourceCodeFileKey"]))
            {
                fileKey = Request.QueryString["sourceCodeFileKey"].Trim();
            }

            //Make sure that the license supports this
            if (Common.License.LicenseProductName == Common.LicenseProductNameEnum.ElsaLix)
            {
                // Passing true to Redirect ends the response, so none of the code below runs for a
                // redirected request.
                Response.Redirect(Classes.UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.Home, ProjectId) + "?errorMessage=" + Resources.Messages.SourceCodeList_InvalidLicense, true);
            }

            //Make sure the user has permission to view this artifact type
            DataModel.ProjectRole authorization = new Business.ProjectManager().RetrieveRolePermissions(ProjectRoleId);
            // A null result means the role has no permissions at all, which is handled the same
            // way as lacking view rights.
            if (authorization == null)
            {
                //No permissions at all
                Response.Redirect(Classes.UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.Home, ProjectId) + "?errorMessage=" + Resources.Messages.SourceCodeList_InvalidRole, true);
            }
            else
            {
                if (!authorization.IsSourceCodeView)
                {
                    Response.Redirect(Classes.UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.Home, ProjectId) + "?errorMessage=" + Resources.Messages.SourceCodeList_InvalidRole, true);
                }
                // View-only users still see the page; only the add button and the remove command
                // are turned off.
                if (!authorization.IsSourceCodeEdit)
                {
                    editingEnabled = false;
                    btnAssociationAdd.Enabled = false;
                }
            }
            //Attach the events
            grdSourceCodeFileList.ProjectId = this.ProjectId;
            // The revision key is URL-encoded because it comes straight from the query string and
            // may contain characters that are not valid in a URL.
            grdSourceCodeFileList.BaseUrl = "~/SourceCodeRedirect.aspx?projectId=" + this.ProjectId + "&sourceCodeRevisionKey=" + Server.UrlEncode(this.revisionKey) + "&sourceCodeFileSessionId={art}";
            // The handlers are attached on every request, postbacks included, because attached
            // delegates are not kept between requests.
            this.grdArtifactLinks.RowDataBound += new System.Web.UI.WebControls.GridViewRowEventHandler(grdArtifactLinks_RowDataBound);
            this.grdArtifactLinks.RowCommand += new System.Web.UI.WebControls.GridViewCommandEventHandler(grdArtifactLinks_RowCommand);
            this.lstRevisions.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(lstRevisions_ItemDataBound);
            btnAssociationAdd.Click += new EventHandler(btnAssociationAdd_Click);
            // Cleared before binding so that a message from an earlier request is not shown again.
            lblMessage.Text = "";

            //Load the data and bind
            LoadAndBindData(revisionKey);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Handles the case where we want to add a new association
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAssociationAdd_Click(object sender, EventArgs e)
        {
            // Validates the artifact type and id from the add-association dialog, stores the link
            // against the current revision and branch, then rebinds. Page_Load has already bound
            // the page before this handler runs.
            const string METHOD_NAME = CLASS_NAME + "btnAssociationAdd_Click";

            Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Get the querystring parameters
                revisionKey = Request.QueryString["sourceCodeRevisionKey"].Trim();
                string revisionBranchKey = null;
                // No branch in the query string leaves revisionBranchKey null, and it is passed on
                // as null.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["sourceCodeBranch"]))
                {
                    revisionBranchKey = Request.QueryString["sourceCodeBranch"].Trim();
                }

                int artifactId;
                // The drop-down value is the numeric artifact type id, cast straight to the enum;
                // a value that is not an integer makes Parse throw, and the outer catch logs and
                // rethrows it.
                DataModel.Artifact.ArtifactTypeEnum artifactType = (DataModel.Artifact.ArtifactTypeEnum)Int32.Parse(ddlAssociationArtifactType.RawSelectedValue);

                //Validate the ids
                if (txtAssociationArtifactId.Text.Trim() == "")
                {
                    lblMessage.Text = Resources.Messages.DocumentDetails_ArtifactIdRequired;
                    lblMessage.Type = ServerControls.MessageBox.MessageType.Error;
                    return;
                }
                else
                {
                    // Uses the untrimmed text, so an id entered with spaces around it, such as "
                    // 12 ", passes the empty check above but fails here.
                    if (!Int32.TryParse(txtAssociationArtifactId.Text, out artifactId))
                    {
                        lblMessage.Text = Resources.Messages.DocumentDetails_ArtifactIdInvalid;
                        lblMessage.Type = ServerControls.MessageBox.MessageType.Error;
                        return;
                    }
                }

                string comment = txtAssociationComment.Text.Trim();
                Business.SourceCodeManager sourceCodeManager = new Business.SourceCodeManager(ProjectId);

                //Add the associate
                try
                {
                    // The link is stamped with the current UTC time.
                    sourceCodeManager.AddRevisionAssociation(ProjectId, revisionKey, artifactType, artifactId, DateTime.UtcNow, revisionBranchKey, comment);
                }
                catch (Business.EntityConstraintViolationException)
                {
                    // A constraint violation is reported as an association that already exists,
                    // for example when the same artifact is linked to this revision twice.
                    lblMessage.Text = Resources.Messages.SourceCodeFileDetails_AssociationAlreadyExists;
                    lblMessage.Type = ServerControls.MessageBox.MessageType.Error;
                    return;
                }
                catch (Business.ArtifactLinkDestNotFoundException)
                {
                    // Raised when no artifact of the chosen type has the entered id.
                    lblMessage.Text = Resources.Messages.DocumentDetails_ArtifactNotExists;
                    lblMessage.Type = ServerControls.MessageBox.MessageType.Error;
                    return;
                }

                //Reload data
                this.LoadAndBindData(revisionKey);

                //Clear some of the textfields so that we're ready for another item
                txtAssociationArtifactId.Text = "";
                // The artifact type selection is kept; only the id and comment are cleared.
                txtAssociationComment.Text = "";

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                // A bare throw rethrows the original exception with its stack trace after it has
                // been logged.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Handles the row command on the artifact links
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdArtifactLinks_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Deletes the artifact link named by the row's command argument, then rebinds so the
            // grid no longer shows it.
            const string METHOD_NAME = CLASS_NAME + "grdArtifactLinks_RowCommand";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Remove the association
            if (e.CommandName == "Remove" && editingEnabled)
            {
                // Re-read here because LoadAndBindData is called again below with this key.
                revisionKey = Request.QueryString["sourceCodeRevisionKey"].Trim();

                int artifactLinkId;
                // The command argument is expected to be the link id as a string; if it does not
                // parse, nothing is removed and nothing is reported.
                if (int.TryParse((string)e.CommandArgument, out artifactLinkId))
                {
                    new Business.SourceCodeManager().RemoveRevisionAssociation(artifactLinkId);
                    LoadAndBindData(revisionKey);
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Sets the link for each revision in the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstRevisions_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            //Only process data-rows
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //Get a reference to the linked item
                ServerControls.HyperLinkEx selectLink = (ServerControls.HyperLinkEx)e.Item.FindControl("lnkRevisionDetails");
                // A row that has no lnkRevisionDetails control, or no data item, keeps its link
                // unchanged.
                if (selectLink != null && e.Item.DataItem != null)
                {
                    // Each data item is a SourceCodeCommit; its RevisionId goes into the URL as
                    // the session id that the redirect page looks up.
                    int revisionSessionId = ((Business.SourceCodeCommit)e.Item.DataItem).RevisionId;
                    // Example: project 3, revision id 17 and the associations tab selected give
                    // SourceCodeRedirect.aspx?projectId=3&sourceCodeRevSessionId=17&viewAssociations=true.
                    selectLink.NavigateUrl = "SourceCodeRedirect.aspx?projectId=" + ProjectId + "&sourceCodeRevSessionId=" + revisionSessionId + UrlSuffix;
                }
            }
        }

        /// <summary>
        /// Handles the row data bound for the artifact links
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdArtifactLinks_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //Only process data rows
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //Find the view artifact link
                ServerControls.HyperLinkEx lnkViewArtifact = (ServerControls.HyperLinkEx)e.Row.FindControl("lnkViewArtifact");
                // Rows whose template has no lnkViewArtifact keep their default link.
                if (lnkViewArtifact != null)
                {
                    // Each row's data item is an ArtifactLinkView from
                    // RetrieveAssociationsForRevision.
                    DataModel.ArtifactLinkView artifactLinkView = (DataModel.ArtifactLinkView)e.Row.DataItem;
                    //Retrieve the URL
                    string url = Classes.UrlRewriterModule.RetrieveRewriterURL((Common.UrlRoots.NavigationLinkEnum)artifactLinkView.ArtifactTypeId, ProjectId, artifactLinkView.ArtifactId, "Associations");
                    // The artifact type id is cast directly to the navigation enum, so the two
                    // must use the same numbers for the link to open the right kind of page; the
                    // link opens that artifact's Associations tab.
                    lnkViewArtifact.NavigateUrl = url;
                }
            }
        }

        /// <summary>
        /// Returns the requested querystring parameters so that they can be retained
        /// </summary>
        protected string UrlSuffix
        {
            // Builds the query-string tail that keeps the selected tab and file key on the next
            // request; the branch menu and the revision list links both append it.
            get
            {
                string urlSuffix = "";
                // The tab control reports its selection as a panel's ClientID, so the value is
                // compared with each panel's ClientID.
                if (tclRevisionDetails.SelectedTab == pnlAssociations.ClientID)
                {
                    urlSuffix = "&viewAssociations=true";
                }
                else if (tclRevisionDetails.SelectedTab == pnlFiles.ClientID)
                {
                    // With neither panel selected, no tab flag is added.
                    urlSuffix = "&viewFiles=true";
                }

                if (!string.IsNullOrEmpty(Request.QueryString["sourceCodeFileKey"]))
                {
                    string keyValue = Request.QueryString["sourceCodeFileKey"].Trim();
                    // Example: associations tab selected and file key "src/a.cs" give
                    // "&viewAssociations=true&sourceCodeFileKey=src%2fa.cs".
                    urlSuffix += "&sourceCodeFileKey=" + Server.UrlEncode(keyValue);
                }
                return urlSuffix;
            }
        }

        /// <summary>
        /// Returns a url back to the list (with the current branch)
        /// </summary>
        protected string ReturnToFileListUrl
        {
            // Leads back to where the user came from: the file details page when a file key is
            // present, otherwise the source-code list.
            get
            {
                if (string.IsNullOrEmpty(Request.QueryString["sourceCodeFileKey"]))
                {
                    // Example: project 5 with no file key gives "~/5/SourceCode/List.aspx".
                    return "~/" + this.ProjectId + "/SourceCode/List.aspx";
                }
                else
                {
                    string keyValue = Request.QueryString["sourceCodeFileKey"].Trim();
                    string url = "~/SourceCodeFileDetails.aspx?projectId=" + this.ProjectId + "&sourceCodeFileKey=" + Server.UrlEncode(keyValue);
                    // The branch is carried over only when it has non-blank text, so the file page
                    // opens on the same branch.
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["sourceCodeBranch"]))
                    {
                        url += "&sourceCodeBranch=" + Server.UrlEncode(Request.QueryString["sourceCodeBranch"].Trim());
                    }
                    return url;
                }
            }
        }

        /// <summary>
        /// Binds the whole page for the given revision key. Redirects with an error message when
        /// the revision or file cannot be found or viewed, and reports provider failures in
        /// lblMessage instead of throwing.
        /// </summary>
        private void LoadAndBindData(string revisionKey)
        {
            //First retrieve the project id
            int projectId = Int32.Parse(Request.QueryString["projectId"]);

            //Make sure that the user has the proper permissions to view this artifact
            VerifyArtifactProject(projectId, Common.UrlRoots.NavigationLinkEnum.SourceCode);

            //Set the minimized parameter from the project
            pnlSidebar.ProjectId = ProjectId;
            // Sidebar defaults when the project has no saved settings: expanded, 250 pixels wide.
            this.pnlSidebar.Minimized = this.GetProjectSetting("SourceCodeList.GeneralSettings", "Minimized", false);
            this.pnlSidebar.BodyWidth = System.Web.UI.WebControls.Unit.Pixel(this.GetProjectSetting("SourceCodeList.GeneralSettings", "Width", 250));

            // The sidebar header and the back button share the same return URL.
            pnlSidebar.HeaderUrl = ReturnToFileListUrl;
            btnBack.NavigateUrl = this.ReturnToFileListUrl;

            try
            {
                //See if a revision-branch has been set. If not, use the cached value
                //Otherwise save the new one.
                string sourceCodeBranch = "";
                if (!string.IsNullOrEmpty(Request.QueryString["sourceCodeBranch"]))
                {
                    sourceCodeBranch = Request.QueryString["sourceCodeBranch"].Trim();
                    // A branch given in the URL is stored as this user's choice for the project,
                    // so later pages without the parameter open on it too.
                    Business.SourceCodeManager.Set_UserSelectedBranch(UserId, ProjectId, sourceCodeBranch);
                }

                //Load the branches
                Business.SourceCodeManager sourceCodeManager = new Business.SourceCodeManager(ProjectId);
                // The branch key returned here is used by every retrieval that follows, and the
                // branch menu is wired to mnuBranches_Click.
                string revisionBranchKey = this.LoadBranchList(sourceCodeManager, this.mnuBranches, mnuBranches_Click);

                //Setup the session variables for the file list
                System.Collections.Generic.Dictionary<string, object> filters = new System.Collections.Generic.Dictionary<string, object>();
                filters.Add("BranchKey", revisionBranchKey);
                filters.Add("RevisionKey", revisionKey);
                // The file grid receives the branch and revision as filters, which limits it to
                // the files of this revision.
                grdSourceCodeFileList.SetFilters(filters);

                //Retrieve the revision for the branch
                Business.SourceCodeCommit sourceCodeRevision = null;
                try
                {
                    //Load the revision
                    sourceCodeRevision = sourceCodeManager.RetrieveRevisionByKey(this.revisionKey, revisionBranchKey);
                }
                catch (Business.SourceCodeProviderArtifactPermissionDeniedException)
                {
                    // Redirect with true ends the request here, so sourceCodeRevision is not used
                    // after a failed lookup.
                    Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeRevisionDetails_NotAuthorizedForRevision, true);
                }
                catch (Business.ArtifactNotExistsException)
                {
                    Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeRevisionDetails_RevisionNotExists, true);
                }
                // A null result is treated the same as a revision that does not exist.
                if (sourceCodeRevision == null)
                {
                    Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeRevisionDetails_RevisionNotExists, true);
                }
                int numberResults;

                //See if we have a file-specific revision list or whether we use all the revisions
                System.Collections.Generic.List<Business.SourceCodeCommit> revisionList = null;
                // fileKey is never null here; it is "" when the query string had no file key.
                if (this.fileKey == "")
                {
                    // Page 1 with int.MaxValue rows returns every revision on the branch in one
                    // list, sorted on LastUpdated.
                    revisionList = sourceCodeManager.RetrieveRevisions(revisionBranchKey, "LastUpdated", false, 1, int.MaxValue, null, out numberResults);

                    //Hide the file name since we don't have a file selected
                    lblFileName.Visible = false;
                    imgFile.Visible = false;
                }
                else
                {
                    try
                    {
                        Business.SourceCodeFile sourceCodeFile = sourceCodeManager.RetrieveFileByKey(this.fileKey, revisionBranchKey);
                        // The file lookup can fail by returning null or by throwing
                        // ArtifactNotExistsException; both lead to the same redirect.
                        if (sourceCodeFile == null)
                        {
                            Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeFileDetails_FileNotExists, true);
                        }
                        lblFileName.Text = sourceCodeFile.Name;
                        lblFileName.Visible = true;
                        // The same file-type image name is used for the image path and as its
                        // alternate text.
                        imgFile.ImageUrl = "Images/Filetypes/" + GlobalFunctions.GetFileTypeImage(sourceCodeFile.Name);
                        imgFile.AlternateText = GlobalFunctions.GetFileTypeImage(sourceCodeFile.Name);
                        imgFile.Visible = true;

                        // Same sort and paging as the branch-wide query, limited to the revisions
                        // that touched this file.
                        revisionList = sourceCodeManager.RetrieveRevisionsForFile(this.fileKey, revisionBranchKey, "LastUpdated", false, 1, int.MaxValue, null, out numberResults);
                    }
                    catch (Business.ArtifactNotExistsException)
                    {
                        Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeFileDetails_FileNotExists, true);
                    }
                }

                // The current revision's id is given as the list's selected value before binding.
                lstRevisions.DataSource = revisionList;
                lstRevisions.SelectedValue = sourceCodeRevision.RevisionId;
                lstRevisions.DataBind();

                //See if it has any associated artifact links
                ddlAssociationArtifactType.DataSource = GetArtifactTypeList();
                // The artifact type list is rebound on every call, postbacks included.
                ddlAssociationArtifactType.DataBind();

                try
                {
                    List<DataModel.ArtifactLinkView> artifactLinks = sourceCodeManager.RetrieveAssociationsForRevision(revisionKey, revisionBranchKey);
                    grdArtifactLinks.DataSource = artifactLinks;
                    grdArtifactLinks.DataBind();
                    // The tab is marked as having data only when the revision has at least one
                    // link.
                    tclRevisionDetails.GetTabById("tabAssociations").HasData = (artifactLinks.Count > 0);
                }
                catch (Business.SourceCodeProviderArtifactPermissionDeniedException)
                {
                    Response.Redirect("SourceCodeList.aspx?errorMessage=" + Resources.Messages.SourceCodeRevisionDetails_NotAuthorizedForRevision, true);
                }

                //See if there's a corresponding build
                Business.BuildManager buildManager = new Business.BuildManager();
                try
                {
                    // Only the not-found exception is caught; when no build matches this revision
                    // the build image and link are hidden.
                    DataModel.Build build = buildManager.RetrieveForRevision(ProjectId, revisionKey);
                    this.lnkBuild.Text = build.Name;
                    this.lnkBuild.NavigateUrl = Classes.UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.Builds, ProjectId, build.BuildId, "Revisions");
                }
                catch (Business.ArtifactNotExistsException)
                {
                    //Just Hide the Build Div
                    this.imgBuild.Visible = false;
                    this.lnkBuild.Visible = false;
                }

                //Basic details
                lblRevisionName.Text = GlobalFunctions.HtmlRenderAsPlainText(sourceCodeRevision.Name);
                // The revision name is shown as plain text, and the message is passed through
                // HtmlScrubInput before it is put in the notes box.
                txtRevisionNotes.Text = GlobalFunctions.HtmlScrubInput(sourceCodeRevision.Message);
                // "G" is the general date and long time format of the current culture.
                lblLastEdited.Text = String.Format("{0:G}", sourceCodeRevision.UpdateDate);
                lblAuthor.Text = sourceCodeRevision.AuthorName;
                // The yes and no texts are fixed strings, not taken from the resource files.
                lblContentChanged.Text = (sourceCodeRevision.ContentChanged ? "Yes" : "No");
                lblPropertiesChanged.Text = (sourceCodeRevision.PropertiesChanged ? "Yes" : "No");

                //Set the page title
                MasterPages.Main main = (MasterPages.Main)this.Master;
                // The page title is built from the same plain-text revision name.
                main.PageTitle = Resources.Fields.Revision + " - " + GlobalFunctions.HtmlRenderAsPlainText(sourceCodeRevision.Name);

                //Always enabled
                tclRevisionDetails.GetTabById("tabFiles").HasData = true;

                //We have to disable the autoload and manually populate the grid when setting up
                //the tab values based on the query string
                this.grdSourceCodeFileList.AutoLoad = true;
                // viewAssociations is checked after viewFiles, so when both are "true" the
                // associations tab is selected and the file grid does not load on its own.
                if (Request.QueryString["viewFiles"] == "true")
                {
                    tclRevisionDetails.SelectedTab = pnlFiles.ClientID;
                    this.grdSourceCodeFileList.AutoLoad = true;
                }
                if (Request.QueryString["viewAssociations"] == "true")
                {
                    tclRevisionDetails.SelectedTab = pnlAssociations.ClientID;
                    this.grdSourceCodeFileList.AutoLoad = false;
                }
            }
            catch (Business.SourceCodeProviderAuthenticationException)
            {
                // Each provider failure shows its own message and hides the file grid; the
                // controls bound before the failure keep their data.
                lblMessage.Text = Resources.Messages.SourceCodeList_UnableToAuthenticate;
                lblMessage.Type = ServerControls.MessageBox.MessageType.Error;
                grdSourceCodeFileList.Visible = false;
            }
            catch (Business.SourceCodeProviderLoadingException)
            {
                lblMessage.Text = Resources.Messages.SourceCodeList_UnableToLoadProvider;
                lblMessage.Type = ServerControls.MessageBox.MessageType.Error;
                grdSourceCodeFileList.Visible = false;
            }
            catch (Business.SourceCodeProviderGeneralException)
            {
                lblMessage.Text = Resources.Messages.SourceCodeList_GeneralError;
                lblMessage.Type = ServerControls.MessageBox.MessageType.Error;
                grdSourceCodeFileList.Visible = false;
            }
            catch (Business.SourceCodeCacheInvalidException)
            {
                lblMessage.Text = Resources.Messages.SourceCodeList_CacheNotReadyError;
                lblMessage.Type = ServerControls.MessageBox.MessageType.Error;
                grdSourceCodeFileList.Visible = false;
            }
        }

        /// <summary>
        /// Handles the case where we want to view a different branch
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuBranches_Click(object sender, Web.ServerControls.DropMenuEventArgs e)
        {
            // Changes branch by redirecting to this page with the chosen branch in the query
            // string; the next request's LoadAndBindData stores that branch and shows it.
            const string METHOD_NAME = CLASS_NAME + "mnuBranches_Click";

            Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Get the selected branch name
                string selectedBranch = e.SelectedName;

                //All we have to do is reload the page with the new branch
                string urlParameters = "projectId=" + ProjectId + "&sourceCodeRevisionKey=" + Server.UrlEncode(Request.QueryString["sourceCodeRevisionKey"]);
                // The file key is kept so that a file-specific view stays file-specific on the new
                // branch.
                if (!string.IsNullOrEmpty(Request.QueryString["sourceCodeFileKey"]))
                {
                    urlParameters += "&sourceCodeFileKey=" + Server.UrlEncode(Request.QueryString["sourceCodeFileKey"]);
                }
                // An empty selection adds no branch parameter, so the next load uses the branch
                // already stored for the user.
                if (!string.IsNullOrEmpty(selectedBranch))
                {
                    urlParameters += "&sourceCodeBranch=" + Server.UrlEncode(selectedBranch);
                }
                // Adds the current tab flag, so the reloaded page opens on the tab the user was
                // on.
                urlParameters += this.UrlSuffix;
                // This Redirect overload ends the response by default.
                Response.Redirect("~/SourceCodeRevisionDetails.aspx?" + urlParameters);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Logs the failure and rethrows it unchanged.
                throw;
            }
        }
    }
}
