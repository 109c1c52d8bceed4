using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// Redirects from a file/revision ID to a file/revision key for a given source code management provider
    /// </summary>
    public class SourceCodeRedirect : PageLayout
    {
        const string CLASS_NAME = "Branonor.ElsaLix.Web.SourceCodeRedirect::";

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Checks three query parameters in order: file session ID, revision session ID, then
        /// artifact link ID. The first one present wins, because Response.Redirect with endResponse
        /// true ends the request and later blocks never run.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            try
            {
                //First see if we have a source code file session ID, if so read it and redirect to the corresponding file-key
                if (!String.IsNullOrEmpty(Request.QueryString[GlobalFunctions.PARAMETER_SOURCE_CODE_FILE_SESSION_ID]))
                {
                    // A non-numeric or out-of-range value throws here, and the catch below does
                    // not handle it.
                    int sourceCodeFileSessionId = int.Parse(Request.QueryString[GlobalFunctions.PARAMETER_SOURCE_CODE_FILE_SESSION_ID]);
                    SourceCodeManager sourceCodeManager = new SourceCodeManager(this.ProjectId);
                    // The branch is needed both to resolve the session ID and to reopen the
                    // details page on the same branch the user chose.
                    String branch = SourceCodeManager.Get_UserSelectedBranch(this.UserId, this.ProjectId);

                    //Get the file-key and redirect
                    string fileKey = sourceCodeManager.GetFileKeyForId(sourceCodeFileSessionId, branch);

                    //See if we have anything else we need to capture (revision key)
                    String redirectQueryString = "";
                    // A revision key already on the link is passed on, so the file page opens at
                    // that revision.
                    if (!String.IsNullOrEmpty(Request.QueryString[GlobalFunctions.PARAMETER_SOURCE_CODE_REVISION_KEY]))
                    {
                        string revisionKey = Request.QueryString[GlobalFunctions.PARAMETER_SOURCE_CODE_REVISION_KEY];
                        redirectQueryString += "&" + GlobalFunctions.PARAMETER_SOURCE_CODE_REVISION_KEY + "=" + HttpUtility.UrlEncode(revisionKey);
                    }
                    // No branch parameter is added when the user has no selection, which leaves
                    // the details page on its default.
                    if(!String.IsNullOrEmpty(branch)) {
                        redirectQueryString += "&" + GlobalFunctions.PARAMETER_SOURCE_CODE_BRANCH + "=" + HttpUtility.UrlEncode(branch);
                    }

                    Response.Redirect("SourceCodeFileDetails.aspx?" + GlobalFunctions.PARAMETER_SOURCE_CODE_FILE_KEY + "=" + HttpUtility.UrlEncode(fileKey) + "&" + GlobalFunctions.PARAMETER_PROJECT_ID + "=" + this.ProjectId + redirectQueryString, true);
                }

                //Now see if we have a source code revision session ID, if so read it and redirect to the corresponding revision-key
                if (!String.IsNullOrEmpty(Request.QueryString[GlobalFunctions.PARAMETER_SOURCE_CODE_REV_SESSION_ID]))
                {
                    // Parsing here follows the same rules as the file session ID above.
                    int revisionSessionId = int.Parse(Request.QueryString[GlobalFunctions.PARAMETER_SOURCE_CODE_REV_SESSION_ID]);
                    SourceCodeManager sourceCodeManager = new SourceCodeManager(this.ProjectId);
                    String branch = SourceCodeManager.Get_UserSelectedBranch(this.UserId, this.ProjectId);

                    //Get the revision-key and redirect
                    String revisionKey = sourceCodeManager.GetRevisionKeyForId(revisionSessionId, branch);

                    //See if we have anything else we need to capture (file key)
                    String redirectQueryString = "";
                    if (!String.IsNullOrEmpty(Request.QueryString[GlobalFunctions.PARAMETER_SOURCE_CODE_FILE_KEY]))
                    {
                        String file_key = Request.QueryString[GlobalFunctions.PARAMETER_SOURCE_CODE_FILE_KEY];
                        redirectQueryString += "&" + GlobalFunctions.PARAMETER_SOURCE_CODE_FILE_KEY + "=" + HttpUtility.UrlEncode(file_key);
                    }
                    // The view options are passed through so the revision page keeps the user's
                    // chosen tabs.
                    if (!String.IsNullOrEmpty(Request.QueryString[SourceCodeUtils.QUERY_VIEW_FILES]))
                    {
                        redirectQueryString += "&" + SourceCodeUtils.QUERY_VIEW_FILES + "=" + Request.QueryString[SourceCodeUtils.QUERY_VIEW_FILES];
                    }
                    if (!String.IsNullOrEmpty(Request.QueryString[SourceCodeUtils.QUERY_VIEW_ASSOCIATIONS]))
                    {
                        redirectQueryString += "&" + SourceCodeUtils.QUERY_VIEW_ASSOCIATIONS + "=" + Request.QueryString[SourceCodeUtils.QUERY_VIEW_ASSOCIATIONS];
                    }
                    if (!String.IsNullOrEmpty(branch))
                    {
                        redirectQueryString += "&" + GlobalFunctions.PARAMETER_SOURCE_CODE_BRANCH + "=" + HttpUtility.UrlEncode(branch);
                    }

                    Response.Redirect("SourceCodeRevisionDetails.aspx?" + GlobalFunctions.PARAMETER_SOURCE_CODE_REVISION_KEY + "=" + HttpUtility.UrlEncode(revisionKey) + "&" + GlobalFunctions.PARAMETER_PROJECT_ID + "=" + this.ProjectId + redirectQueryString, true);
                }

                //Finally handle finding the file from a given artifact type/revision
                //In this case any existing file hints are ignored
                int artifactLinkId;
                // TryParse lets a non-numeric link ID fall through without error. If none of the
                // three parameters applies, the page renders nothing and no redirect happens.
                if (!String.IsNullOrWhiteSpace(Request.QueryString["sourceCodeArtifactLinkId"]) && int.TryParse(Request.QueryString["sourceCodeArtifactLinkId"], out artifactLinkId))
                {
                    // An inner catch is used so that a missing association goes back to the list
                    // with its own message, not the cache-not-ready one.
                    try
                    {
                        SourceCodeManager manager = new SourceCodeManager(this.ProjectId);

                        String fileKey = manager.GetFileKeyForAssociation(artifactLinkId);
                        // The associations view is always forced on, because the user arrived from
                        // an artifact link.
                        Response.Redirect("SourceCodeFileDetails.aspx?" + GlobalFunctions.PARAMETER_SOURCE_CODE_FILE_KEY + "=" + HttpUtility.UrlEncode(fileKey) + "&" + GlobalFunctions.PARAMETER_PROJECT_ID + "=" + this.ProjectId + "&" + SourceCodeUtils.QUERY_VIEW_ASSOCIATIONS + "=true", true);
                    }
                    catch (ArtifactNotExistsException)
                    {
                        Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.SourceCodeList, this.ProjectId) + "?" + GlobalFunctions.PARAMETER_ERROR_MESSAGE + "=" + HttpUtility.UrlEncode(Resources.Messages.SourceCodeRedirect_CacheInvalid), true);
                    }
                }

                // This is reached only when no redirect happened, since a redirect aborts the
                // request first.
                Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
                Logger.Flush();
            }
            catch (SourceCodeCacheInvalidException)
            {
                //This is thrown when we have tried to fetch a list of source code file in a method that does not support fetching from the SCM repository
                //We should redirect to a page that explains the issue
                //We redirect to the source code screen in this case as the parent directory will always exist
                string errorMessage = Resources.Messages.SourceCodeList_CacheNotReadyError;
                Response.Redirect("~/SourceCodeList.aspx?" + GlobalFunctions.PARAMETER_ERROR_MESSAGE + "=" + errorMessage, true);
            }
        }
    }
}
