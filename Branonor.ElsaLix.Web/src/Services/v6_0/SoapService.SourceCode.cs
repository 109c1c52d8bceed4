using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
	/// <summary>
	/// Contains the methods that can be called via the SOAP web-service
	/// </summary>
	public partial class SoapService : SoapServiceBase, ISoapService
	{
        #region Source Code Related Methods

        /// <summary>
        /// Gets the list of SVN folders associated for a particular parent folder
        /// </summary>
        /// <param name="credentials">The credentials of the user making the request</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="branchId">The id of the source code branch</param>
        /// <param name="parentFolderId">The id of the parent folder whose children we want to retrieve (or null for top-level)</param>
        /// <returns>List of folders</returns>
        public List<RemoteSourceCodeFolder> SourceCode_RetrieveFoldersByParent(RemoteCredentials credentials, int projectId, string branchId, string parentFolderId)
        {
            const string METHOD_NAME = CLASS_NAME + "SourceCode_RetrieveFoldersByParent";
            Logger.LogEnteringEvent(METHOD_NAME);

            // Authentication is checked first, so an unauthenticated caller gets a
            // SessionNotAuthenticated fault before any project data is touched.
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            // Project membership is checked separately from the role permission below. A caller
            // who is not connected to the project gets NotConnectedToProject rather than an
            // authorization fault.
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now verify that the user is authorized to perform the specified action
            if (!credentials.IsSystemAdmin)
            {
                // System administrators skip this block entirely. Only non-admin users need a
                // project role that grants source code view.
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);

                //Get the project role for the user and see if they have permissions to view the source code
                ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool isAuthorized = false;
                // A missing role counts as no permission. Only the IsSourceCodeView flag grants
                // access; other role flags are ignored here.
                if (projectRole != null && projectRole.IsSourceCodeView)
                {
                    isAuthorized = true;
                }
                // Exit is logged and flushed before each fault is thrown. Every logged entry then
                // has a matching exit even on rejection.
                if (!isAuthorized)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            //Now actually perform the retrieval
            try
            {
                // The manager is bound to this project, so every key and branch lookup below is
                // resolved within projectId.
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                //Convert the parent source code folder (if any)
                int? parentFolderNum = null;
                // A null or empty parent key leaves parentFolderNum null, which asks the manager
                // for the top-level folders of the branch.
                if (!String.IsNullOrEmpty(parentFolderId))
                {
                    // The caller passes the repository folder key as a string. The manager works
                    // with the numeric FolderId, so the key is resolved within the given branch
                    // first.
                    var parentFolder = sourceCodeManager.RetrieveFolderByKey(parentFolderId, branchId);
                    parentFolderNum = parentFolder.FolderId;
                }

                //Get the list of associated folders (if any)
                List<SourceCodeFolder> folders = sourceCodeManager.RetrieveFoldersByParentId(parentFolderNum, branchId);
                // A null list from the manager is passed back to the caller as null, not as an
                // empty list. Clients must handle both.
                if (folders == null)
                {
                    return null;
                }

                //Create the data synchronization object
                List<RemoteSourceCodeFolder> remoteFolders = new List<RemoteSourceCodeFolder>();
                // Folders are returned in the order the manager supplies them. No sorting is
                // applied here.
                foreach (SourceCodeFolder folder in folders)
                {
                    RemoteSourceCodeFolder remoteFolder = new RemoteSourceCodeFolder();
                    PopulationFunctions.PopulateSourceCodeFolder(remoteFolder, folder);
                    remoteFolders.Add(remoteFolder);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteFolders;
            }
            catch (Exception exception)
            {
                // Failures inside the retrieval are logged and converted to service faults. Faults
                // thrown by the checks above sit outside this try and reach the caller unchanged.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Gets the list of files for a particular folder
        /// </summary>
        /// <param name="credentials">The credentials of the user making the request</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="branchId">The id of the source code branch</param>
        /// <param name="folderId">The id of the folder whose files we want to retrieve (null = top-level)</param>
        /// <returns>List of files</returns>
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByFolder(RemoteCredentials credentials, int projectId, string branchId, string folderId)
        {
            const string METHOD_NAME = CLASS_NAME + "SourceCode_RetrieveFilesByFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now verify that the user is authorized to perform the specified action
            if (!credentials.IsSystemAdmin)
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);

                //Get the project role for the user and see if they have permissions to view the source code
                ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool isAuthorized = false;
                if (projectRole != null && projectRole.IsSourceCodeView)
                {
                    isAuthorized = true;
                }
                if (!isAuthorized)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            //Now actually perform the retrieval
            try
            {
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                //Convert the parent source code folder id
                var folder = sourceCodeManager.RetrieveFolderByKey(folderId, branchId);
                int folderNum = folder.FolderId;

                //Get the list of associated files (if any)
                int totalCount = 0;
                // Start row 1 with a page size of Int32.MaxValue fetches every file of the folder
                // in one page, sorted by Filename ascending. branchId is passed by ref, so the
                // manager may replace it. totalCount is not used afterwards.
                List<SourceCodeFile> files = sourceCodeManager.RetrieveFilesByFolderId(folderNum, "Filename", true, 1, Int32.MaxValue, null, ref branchId, ref totalCount);
                if (files == null)
                {
                    return null;
                }

                //Create the data objects
                List<RemoteSourceCodeFile> remoteFiles = new List<RemoteSourceCodeFile>();
                foreach (SourceCodeFile file in files)
                {
                    RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                    PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);
                    remoteFiles.Add(remoteFile);
                    // ParentFolder is set only when the caller supplied a folder key. The key is
                    // echoed back exactly as given, not re-read from the repository.
                    if (!String.IsNullOrEmpty(folderId))
                    {
                        remoteFile.ParentFolder = new RemoteSourceCodeFolder();
                        remoteFile.ParentFolder.Id = folderId;
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteFiles;
            }
            catch (Exception exception)
            {
                // Any error from key resolution or file listing ends up here, including a folder
                // key that could not be resolved.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Gets the list of source code files that were affected by a revision
        /// </summary>
        /// <param name="credentials">The credentials of the user making the request</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="branchId">The id of the source code branch</param>
        /// <param name="revisionId">The id of the revision whose files we're interested in</param>
        /// <returns>List of files</returns>
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByRevision(RemoteCredentials credentials, int projectId, string branchId, string revisionId)
        {
            const string METHOD_NAME = CLASS_NAME + "SourceCode_RetrieveFilesByRevision";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now verify that the user is authorized to perform the specified action
            if (!credentials.IsSystemAdmin)
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);

                //Get the project role for the user and see if they have permissions to view the source code
                ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool isAuthorized = false;
                if (projectRole != null && projectRole.IsSourceCodeView)
                {
                    isAuthorized = true;
                }
                if (!isAuthorized)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            //Now actually perform the retrieval
            try
            {
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                //Get the list of associated files (if any)
                int totalCount;
                // The same single-page rule applies as for folder listings: row 1, Int32.MaxValue
                // rows, sorted by Filename. The total count output is discarded.
                List<SourceCodeFile> files = sourceCodeManager.RetrieveFilesForRevision(revisionId, branchId, "Filename", true, 1, Int32.MaxValue, null, out totalCount);
                if (files == null)
                {
                    return null;
                }

                //Create the data objects
                List<RemoteSourceCodeFile> remoteFiles = new List<RemoteSourceCodeFile>();
                foreach (SourceCodeFile file in files)
                {
                    RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                    PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);
                    remoteFiles.Add(remoteFile);

                    //In this case we do not populate the parent folder.
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteFiles;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the details about a specific file
        /// </summary>
        /// <param name="credentials">The credentials of the user making the request</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="branchId">The id of the source code branch</param>
        /// <param name="fileId">The id of the file</param>
        /// <returns>The source code file object</returns>
        public RemoteSourceCodeFile SourceCode_RetrieveFileById(RemoteCredentials credentials, int projectId, string branchId, string fileId)
        {
            const string METHOD_NAME = CLASS_NAME + "SourceCode_RetrieveFileById";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now verify that the user is authorized to perform the specified action
            if (!credentials.IsSystemAdmin)
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);

                //Get the project role for the user and see if they have permissions to view the source code
                ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool isAuthorized = false;
                if (projectRole != null && projectRole.IsSourceCodeView)
                {
                    isAuthorized = true;
                }
                if (!isAuthorized)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            //Now actually perform the retrieval
            try
            {
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                //Convert the source code file
                SourceCodeFile file = sourceCodeManager.RetrieveFileByKey(fileId, branchId);
                if (file == null)
                {
                    return null;
                }

                //Create the data synchronization object
                RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);

                // Files at the top level have no ParentFolderId, so ParentFolder stays unset for
                // them.
                if (file.ParentFolderId.HasValue)
                {
                    // The parent is looked up by its numeric id and reported by its FolderKey, so
                    // the caller gets the same kind of key that the folder methods accept.
                    // branchId is passed by ref and may be changed by the manager.
                    var parentFolder = sourceCodeManager.RetrieveFolderById(file.ParentFolderId.Value, ref branchId);
                    // If the parent folder cannot be found, the file is still returned without a
                    // ParentFolder instead of failing.
                    if (parentFolder != null)
                    {
                        remoteFile.ParentFolder = new RemoteSourceCodeFolder();
                        remoteFile.ParentFolder.Id = parentFolder.FolderKey;
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteFile;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }



        /// <summary>
        /// Gets the associated source code files from SVN repository for a given artifact
        /// </summary>
        /// <param name="credentials">The credentials of the user making the request</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="branchId">The id of the source code branch</param>
        /// <param name="artifactTypeId">Id of the artifact type we want to retrieve files for</param>
        /// <param name="artifactId">The id of the artifact to return files for</param>
        /// <returns>List of files (null if not found)</returns>
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesForArtifact(RemoteCredentials credentials, int projectId, string branchId, int artifactTypeId, int artifactId)
        {
            const string METHOD_NAME = CLASS_NAME + "SourceCode_RetrieveFilesForArtifact";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now verify that the user is authorized to perform the specified action
            if (!credentials.IsSystemAdmin)
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);

                //Get the project role for the user and see if they have permissions to view the source code
                ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool isAuthorized = false;
                if (projectRole != null && projectRole.IsSourceCodeView)
                {
                    isAuthorized = true;
                }
                if (!isAuthorized)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            //Now actually perform the retrieval
            try
            {
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                //Get the list of associated files (if any)
                List<SourceCodeFile> files = sourceCodeManager.RetrieveFilesForArtifact((DataModel.Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, null, branchId);
                // A null result means no files were found and is returned as null, matching the
                // documented "null if not found".
                if (files == null)
                {
                    return null;
                }

                //Create the data objects
                List<RemoteSourceCodeFile> remoteFiles = new List<RemoteSourceCodeFile>();
                foreach (SourceCodeFile file in files)
                {
                    RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                    PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);
                    remoteFiles.Add(remoteFile);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteFiles;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the contents of a single revision of a file
        /// </summary>
        /// <param name="credentials">The credentials of the user making the request</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="branchId">The id of the source code branch</param>
        /// <param name="fileId">The id of the file to retrieve</param>
        /// <param name="revisionId">The id of the specific revision</param>
        /// <returns>The contents of the file</returns>
        public byte[] SourceCode_OpenFileById(RemoteCredentials credentials, int projectId, string branchId, string fileId, string revisionId)
        {
            const string METHOD_NAME = CLASS_NAME + "SourceCode_RetrieveFileById";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now verify that the user is authorized to perform the specified action
            if (!credentials.IsSystemAdmin)
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);

                //Get the project role for the user and see if they have permissions to view the source code
                ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool isAuthorized = false;
                if (projectRole != null && projectRole.IsSourceCodeView)
                {
                    isAuthorized = true;
                }
                if (!isAuthorized)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            //Now actually perform the retrieval
            try
            {
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                //Open the file
                SourceCodeFileStream file = sourceCodeManager.OpenFile(fileId, revisionId, branchId);

                if (file == null)
                {
                    return null;
                }

                //Convert to a byte array
                System.IO.Stream fileStream = file.DataStream;
                // The buffer is sized to the full stream length, so the whole content is held in
                // memory at once. The content must fit within a single byte array.
                byte[] fileBytes;
                using (fileStream)
                {
                    fileBytes = new System.IO.BinaryReader(fileStream).ReadBytes((int)fileStream.Length);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return fileBytes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }



        /// <summary>
        /// Gets the list of revisions from SVN repository
        /// </summary>
        /// <param name="credentials">The credentials of the user making the request</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="branchId">The id of the source code branch</param>
        /// <param name="startRow">The starting row to retrieve</param>
        /// <param name="numberRows">The number of rows to retrieve</param>
        /// <param name="remoteSort">The sorting to use</param>
        /// <param name="remoteFilters">The filters to use</param>
        /// <returns>List of revisions</returns>
        public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisions(RemoteCredentials credentials, int projectId, string branchId, int startRow, int numberRows, RemoteSort remoteSort, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "SourceCode_RetrieveRevisions";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now verify that the user is authorized to perform the specified action
            if (!credentials.IsSystemAdmin)
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);

                //Get the project role for the user and see if they have permissions to view the source code
                ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool isAuthorized = false;
                if (projectRole != null && projectRole.IsSourceCodeView)
                {
                    isAuthorized = true;
                }
                if (!isAuthorized)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            //Now actually perform the retrieval
            try
            {
                //Convert the filters
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                //Get the list of associated revisions (if any)
                int totalCount;
                // Sort property, direction, start row and row count are passed through unchanged,
                // so paging and sort semantics are those of the manager. remoteSort is
                // dereferenced here, so a null sort ends in the catch below. totalCount is not
                // returned to the caller.
                List<SourceCodeCommit> revisions = sourceCodeManager.RetrieveRevisions(branchId, remoteSort.PropertyName, remoteSort.SortAscending, startRow, numberRows, filters, out totalCount);
                // A null list is returned as null, the same as in the other retrieval methods.
                if (revisions == null)
                {
                    return null;
                }

                //Create the data objects
                List<RemoteSourceCodeRevision> remoteRevisions = new List<RemoteSourceCodeRevision>();
                // Each commit is mapped one to one, keeping the manager's page order.
                foreach (SourceCodeCommit revision in revisions)
                {
                    RemoteSourceCodeRevision remoteRevision = new RemoteSourceCodeRevision();
                    PopulationFunctions.PopulateSourceCodeRevision(remoteRevision, revision);
                    remoteRevisions.Add(remoteRevision);
                }

                // Exit is logged only on the successful path and on rejected checks. Early null
                // returns inside the try skip it.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteRevisions;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        #endregion
    }
}
