using System;
using System.Net;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Provides the RESTful service interface for accessing ElsaLix/Team/Plan
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public partial class RestService : RestServiceBase, IRestService 
    {
        #region Source Code

        ///<summary>
        /// Retrieves the information for all source code files in the specified branch associated with a particular revision
        ///</summary>
        ///<param name="project_id">The ID of the project</param>
        ///<param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        ///<param name="revision_id">The ID of the SVN revision we want to get the files for. Specify null to get the latest revision</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByRevision(string project_id, string branch_id, string revision_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesByRevision");

            //First make sure we're authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesByRevision");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // An authenticated session without a user ID is refused as well, because every project
            // and role check below needs that ID.
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesByRevision");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now convert the standard strings to the correct format
            int projectId = project_id.ConvertToInt32("project_id");

            //Source Code
            string branchId = branch_id;
            string revisionId = revision_id;

            //Make sure the user is authorized for this project and has permissions in the current project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the list of projects visible to the user before the
            // role lookup. A project ID that does not exist and a project the user does not belong
            // to give the same Unauthorized fault.
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesByRevision");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, this.AuthenticatedUserId.Value);
            // The membership lookup can still return null after the check above, and ProjectRoleId
            // is read from it next, so this null test must stay ahead of that read.
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesByRevision");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            // A missing role record counts as having no source-code view right. Only a role with
            // IsSourceCodeView set gets past this check.
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesByRevision");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }
            // The authorization faults above are thrown outside this try block, so they reach the
            // caller unchanged as Unauthorized. Only failures from the lookup and the conversion
            // below pass through ConvertExceptions.
            try
            {
                //Tell the business object to retrieve all the top-level source code files
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                int count;
                // Asks for page 1 with Int32.MaxValue rows, which returns every file in the
                // revision in a single page, sorted by Filename ascending. The total count is not
                // used. A null revisionId or branchId is passed straight through and stands for
                // the latest revision and the default branch.
                var files = sourceCodeManager.RetrieveFilesForRevision(revisionId, branchId, "Filename", true, 1, Int32.MaxValue, null, out count);
                if (files == null)
                {
                    // A null result from the manager reaches the caller as null, not as an empty
                    // list. An empty list is returned only when the manager returns an empty
                    // collection.
                    return null;
                }

                //Now we need to convert the SourceCodeFile objects into RemoteSourceCodeFile objects to be transmitted
                List<RemoteSourceCodeFile> remoteFiles = new List<RemoteSourceCodeFile>();
                // Each business object is copied into a new transport object, so the returned list
                // has the same order as the manager's result.
                foreach (SourceCodeFile file in files)
                {
                    RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                    PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);
                    remoteFiles.Add(remoteFile);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesByRevision");
                Logger.Flush();
                return remoteFiles;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesByRevision", exception);
                Logger.Flush();
                // Every error inside the try block is logged first and then rethrown in converted
                // form, so the caller never sees the raw exception.
                throw ConvertExceptions(exception);
            }
        }

        ///<summary>
        /// Retrieves the information for a specific source code file using its ID
        ///</summary>
        ///<param name="project_id">The ID of the project</param>
        ///<param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        ///<param name="file_id">The ID of the file we want to retrieve</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public RemoteSourceCodeFile SourceCode_RetrieveFileById(string project_id, string branch_id, string file_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");

            //First make sure we're authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now convert the standard strings to the correct format
            int projectId = project_id.ConvertToInt32("project_id");

            //Source Code
            string branchId = branch_id;
            string fileId = file_id;

            //Make sure the user is authorized for this project and has permissions in the current project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, this.AuthenticatedUserId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }
            try
            {
                //Retrieve the file from the strongly typed business object
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                var file = sourceCodeManager.RetrieveFileByKey(fileId, branchId);
                // An unknown file ID gives a null response, not a fault.
                if (file == null)
                {
                    return null;
                }

                //Now we need to convert the SourceCodeFile object into a RemoteSourceCodeFile to transmit
                RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);

                //Populate the parent folder field if there is one
                if (file.ParentFolderId.HasValue)
                {
                    // branchId is passed by reference, so this call may change it. It is not read
                    // again after this point.
                    var folder = sourceCodeManager.RetrieveFolderById(file.ParentFolderId.Value, ref branchId);
                    if (folder != null)
                    {
                        // Only the folder key is filled in on the parent folder. If the folder
                        // lookup returns null, ParentFolder is left unset and the file is still
                        // returned.
                        remoteFile.ParentFolder = new RemoteSourceCodeFolder()
                        {
                            Id = folder.FolderKey
                        };
                    }
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                return remoteFile;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        ///<summary>
        /// Retrieves the list of source code files associated with a particular requirement, task or defect artifact
        ///</summary>
        ///<param name="project_id">The ID of the project</param>
        ///<param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        ///<param name="artifact_type_id">The type of syste artifact (use the artifactTypeIds added to the ArtifactType constants include file)</param>
        ///<param name="artifact_id">The artifact id of artifact the version control file(s) are linked to</param>
        ///<returns>The list of version controlled files which exist within the project</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesForArtifact(string project_id, string branch_id, string artifact_type_id, string artifact_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesForArtifact");

            //First make sure we're authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesForArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesForArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now convert the standard strings to the correct format
            int projectId = project_id.ConvertToInt32("project_id");
            // The artifact type arrives as a number and is cast to ArtifactTypeEnum below. The
            // cast accepts any integer, including values with no named member.
            int artifactTypeId = artifact_type_id.ConvertToInt32("artifact_type_id");
            int artifactId = artifact_id.ConvertToInt32("artifact_id");

            //Make sure the user is authorized for this project and has permissions in the current project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesForArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, this.AuthenticatedUserId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesForArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesForArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }
            try
            {
                //Tell the business object to retrieve the files representing the artifact
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                // A null branch_id references the default branch.
                var files = sourceCodeManager.RetrieveFilesForArtifact((DataModel.Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, null, branch_id);
                if (files == null)
                {
                    return null;
                }

                //Now we need to convert the SourceCodeFile objects into RemoteSourceCodeFile objects to be transmitted
                List<RemoteSourceCodeFile> remoteFiles = new List<RemoteSourceCodeFile>();
                foreach (SourceCodeFile file in files)
                {
                    RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                    PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);
                    remoteFiles.Add(remoteFile);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesForArtifact");
                Logger.Flush();
                return remoteFiles;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFilesForArtifact", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        ///<summary>
        /// Opens a specific source code file and returns its binary contents using its ID
        ///</summary>
        ///<param name="project_id">The ID of the project</param>
        ///<param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        ///<param name="file_id">The ID of the file we want to retrieve</param>
        ///<param name="revision_id">The ID of the SVN revision we want to get the files for. Specify null to get the latest revision</param>
        ///<returns>A byte array representing the binary contents of the file</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public byte[] SourceCode_OpenFileById(string project_id, string branch_id, string file_id, string revision_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");

            //First make sure we're authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now convert the standard strings to the correct format
            int projectId = project_id.ConvertToInt32("project_id");

            //Source Code
            string branchId = branch_id;
            string fileId = file_id;
            string revisionId = revision_id;

            //Make sure the user is authorized for this project and has permissions in the current project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, this.AuthenticatedUserId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }
            try
            {
                //Retrieve the file from the strongly typed business object
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                // revisionId and branchId may be null, meaning the latest revision and the default
                // branch, as stated in the summary above.
                var fileStream = sourceCodeManager.OpenFile(fileId, revisionId, branchId);
                if (fileStream == null)
                {
                    return null;
                }

                //Now we need to convert the file stream into a byte array to transmit 
                System.IO.Stream memoryStream = fileStream.DataStream;
                // The buffer is sized from the stream's full Length, so the whole file content is
                // returned as one array. For example, a 2048-byte file gives a 2048-byte array.
                byte[] datafile;
                using (memoryStream)
                {
                    datafile = new System.IO.BinaryReader(memoryStream).ReadBytes((int)memoryStream.Length);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById");
                Logger.Flush();
                return datafile;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveFileById", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        ///<summary>
        /// Retrieves the information for all source code repository check-ins
        ///</summary>
        ///<param name="project_id">The ID of the project</param>
        ///<param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        ///<param name="sort_property">The name of the sortable property</param>
        ///<param name="sort_direction">Either 'ASC' or 'DESC'</param>
        ///<param name="start_Row">The number of the first row to be retrieved (it's a paged dataset)</param>
        ///<param name="number_rows">The number of rows to be retrieved</param>
        ///<param name="remoteFilters">The collection of additional filters to be used (can be null)</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisions(string project_id, string branch_id, string start_Row, string number_rows, string sort_property, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisions");

            //First make sure we're authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now convert the standard strings to the correct format
            int projectId = project_id.ConvertToInt32("project_id");

            //Source Code
            string branchId = branch_id;
            // startRow and numberRows are passed to the manager unchanged and define the requested
            // page. No range check is made on them here.
            int startRow = start_Row.ConvertToInt32("start_Row");
            int numberRows = number_rows.ConvertToInt32("number_rows");
            // An empty or null sort property falls back to sorting by CreationDate. Any other
            // value is trimmed and handed to the manager as it is.
            string sortProperty = string.IsNullOrEmpty(sort_property) ? "CreationDate" : sort_property.Trim();
            bool sortAscending = false;
            // A null direction means descending. Any other value except "desc" (case-insensitive)
            // means ascending, so "ASC", "asc" and "up" all sort ascending, and "DESC" or "Desc"
            // sort descending.
            if (sort_direction != null && sort_direction.ToLowerInvariant() != "desc")
            {
                sortAscending = true;
            }

            //Make sure the user is authorized for this project and has permissions in the current project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisions");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, this.AuthenticatedUserId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisions");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisions");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }
            try
            {
                // The filters are converted inside the try block, so a malformed filter is logged
                // and reported through ConvertExceptions like any other failure. A null filter
                // list is passed to PopulateFilters as is.
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
                //Tell the business object to retrieve the revisions
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                int count;
                // The total row count returned through count is discarded. Callers get only the
                // requested page and no total.
                var revisions = sourceCodeManager.RetrieveRevisions(branchId, sortProperty, sortAscending, startRow, numberRows, filters, out count);
                if (revisions == null)
                {
                    return null;
                }

                //Now we need to convert the SourceCodeCommit objects into RemoteSourceCodeRevision objects to be transmitted
                List<RemoteSourceCodeRevision> remoteRevisions = new List<RemoteSourceCodeRevision>();
                // The revisions are copied in the order the manager returns them, which keeps the
                // requested sort and paging.
                foreach (SourceCodeCommit revision in revisions)
                {
                    RemoteSourceCodeRevision remoteRevision = new RemoteSourceCodeRevision();
                    PopulationFunctions.PopulateSourceCodeRevision(remoteRevision, revision);
                    remoteRevisions.Add(remoteRevision);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisions");
                Logger.Flush();
                return remoteRevisions;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisions", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        #endregion Source Code
    }
}
