using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Provides the implementation of the versioned rest services for v5.0
    /// </summary>
    /// <remarks>
    /// We can only extend the interface since we cannot change the operation signatures.
    /// Extending the interface requires re-defining all methods in the interface with the 
    /// attributes defined. However, the underlying implementation can inherit from the
    /// same class as the previous release. We can also inherit from the previous versions
    /// of the services.
    /// </remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        

        #region Source Code Methods

        /// <summary>
        /// Retrieves a list of source code branches in a project
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve branches from</param>
        public List<RemoteSourceCodeBranch> SourceCode_RetrieveBranches(string project_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveBranches";
            Logger.LogEnteringEvent(METHOD_NAME);

            // Authentication is checked before anything else, so an anonymous request is refused
            // with 401 before any project data is read.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an authenticated user
            int? userId = AuthenticatedUserId;
            // Even when the request counts as authenticated, a request with no resolvable user id
            // is refused, because every project check below needs the id.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projManager = new ProjectManager();

            //Make sure we're allowed to retrieve it
            List<ProjectForUserView> authorizedProjects = projManager.RetrieveForUser(userId.Value);
            // Two checks run in order. The project must be among those the user can see, and then
            // a membership row is needed to get the role. Both failures give the same message, so
            // the response does not reveal which check failed.
            if (!authorizedProjects.Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            // The membership lookup supplies the ProjectRoleId that the permission check below
            // depends on. Without a membership row there is no role to check, so the request is
            // refused.
            ProjectUserView user = projManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (user == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //finally we make sure that this user has the correct permission to perform this task for this project
            int projectRoleId = user.ProjectRoleId;
            ProjectRole projectRole = projManager.RetrieveRolePermissions(projectRoleId);
            bool isAuthorized = false;

            // A missing role record is treated the same as a role without source-code viewing
            // permission. Access is granted only when the role exists and IsSourceCodeView is
            // true.
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                isAuthorized = true;
            }

            if (!isAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // This fault uses the generic artifact message without the project id, which
                // separates a permission failure from the membership failures above.
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            // Only the repository work is inside the try block. Authorization faults above are
            // thrown directly and keep their 401 status, while repository errors are logged and
            // mapped by ConvertExceptions.
            try
            {
                SourceCodeManager sourceManager = new SourceCodeManager(projectId);

                // Branches are read for the project given to SourceCodeManager. This method takes
                // no branch parameter.
                List<Business.SourceCodeBranch> branches = sourceManager.RetrieveBranches();

                // A null result from the manager is passed back as null, not as an empty list, so
                // clients may receive either.
                if (branches == null)
                {
                    return null;
                }
                else
                {
                    List<RemoteSourceCodeBranch> remoteBranches = new List<RemoteSourceCodeBranch>();
                    // Each business object is copied into a new remote data object, so the
                    // response contains only the fields that PopulationFunctions maps.
                    foreach (Business.SourceCodeBranch branch in branches)
                    {
                        RemoteSourceCodeBranch remoteBranch = new RemoteSourceCodeBranch();
                        PopulationFunctions.PopulateSourceCodeBranch(remoteBranch, branch);
                        remoteBranches.Add(remoteBranch);
                    }
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteBranches;
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and flushed before conversion, so the log entry is written
                // even though the converted exception ends the request.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of folders in a particular parent folder
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve folders from</param>
        /// <param name="branch_id">The id of the branch within the project</param>
        /// <param name="parent_folder_id">The id of the parent folder (or blank for project root)</param>
        public List<RemoteSourceCodeFolder> SourceCode_RetrieveFoldersByParent(string project_id, string branch_id, string parent_folder_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveFoldersByParent";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an authenticated user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The branch and folder identifiers are kept as strings because the repository
            // addresses them by key, not by number.
            string branchId = branch_id;
            string parentFolderId = parent_folder_id;
            ProjectManager projManager = new ProjectManager();

            //Make sure we're allowed to retrieve it
            List<ProjectForUserView> authorizedProjects = projManager.RetrieveForUser(userId.Value);
            if (!authorizedProjects.Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            ProjectUserView user = projManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (user == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //finally we make sure that this user has the correct permission to perform this task for this project
            int projectRoleId = user.ProjectRoleId;
            ProjectRole projectRole = projManager.RetrieveRolePermissions(projectRoleId);
            bool isAuthorized = false;

            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                isAuthorized = true;
            }

            if (!isAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the folder
                SourceCodeManager sourceManager = new SourceCodeManager(projectId);
                int? folderId = null;

                //Only need to retrieve folder if we're not root
                if (!String.IsNullOrEmpty(parentFolderId))
                {
                    SourceCodeFolder folder = sourceManager.RetrieveFolderByKey(parentFolderId, branchId);
                    // If the key does not resolve, dereferencing the folder throws, and the catch
                    // block converts that into a fault rather than the root listing being
                    // returned.
                    folderId = folder.FolderId;
                }

                //Now retrieve the folders
                List<SourceCodeFolder> subFolders = sourceManager.RetrieveFoldersByParentId(folderId, branchId);
                // A null list of subfolders is returned as null. An empty list is returned as an
                // empty list.
                if (subFolders == null)
                {
                    return null;
                }
                else
                {
                    List<RemoteSourceCodeFolder> remoteSubFolders = new List<RemoteSourceCodeFolder>();
                    foreach (SourceCodeFolder subFolder in subFolders)
                    {
                        RemoteSourceCodeFolder remoteSubFolder = new RemoteSourceCodeFolder();
                        PopulationFunctions.PopulateSourceCodeFolder(remoteSubFolder, subFolder);
                        remoteSubFolders.Add(remoteSubFolder);
                    }
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteSubFolders;
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of files in a particular folder
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve files from</param>
        /// <param name="branch_id">The id of the branch within the project</param>
        /// <param name="folder_id">The id of the folder</param>
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByFolder(string project_id, string branch_id, string folder_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveFilesByFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an authenticated user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // folderId here is the string key. The numeric id used for the file lookup is resolved
            // separately inside the try block.
            string branchId = branch_id;
            string folderId = folder_id;
            ProjectManager projManager = new ProjectManager();

            //Make sure we're allowed to retrieve it
            List<ProjectForUserView> authorizedProjects = projManager.RetrieveForUser(userId.Value);
            if (!authorizedProjects.Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            ProjectUserView user = projManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (user == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //finally we make sure that this user has the correct permission to perform this task for this project
            int projectRoleId = user.ProjectRoleId;
            ProjectRole projectRole = projManager.RetrieveRolePermissions(projectRoleId);
            bool isAuthorized = false;

            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                isAuthorized = true;
            }

            if (!isAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the folder
                SourceCodeManager sourceManager = new SourceCodeManager(projectId);
                // The folder key from the URL is resolved to its numeric FolderId within the
                // branch, because the file lookup below works by number. The result is
                // dereferenced directly, so if the key does not resolve, the resulting exception
                // goes to the catch block and through ConvertExceptions.
                int folderIdNumber = sourceManager.RetrieveFolderByKey(folderId, branchId).FolderId;

                //Now retrieve the files
                int count = 0;
                // Sorted by "Filename" ascending, starting at row 1 with Int32.MaxValue as the
                // page size, so every file in the folder comes back in one page. The out parameter
                // overwrites branchId, so any use of the caller's branch has to come before this
                // call, as it does on the line above.
                List<SourceCodeFile> files = sourceManager.RetrieveFilesByFolderId(folderIdNumber, "Filename", true, 1, Int32.MaxValue, null, ref branchId, ref count);

                if (files == null)
                {
                    return null;
                }
                else
                {
                    List<RemoteSourceCodeFile> remoteFiles = new List<RemoteSourceCodeFile>();
                    foreach (SourceCodeFile file in files)
                    {
                        RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                        PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);
                        remoteFiles.Add(remoteFile);

                        //Add the folder reference
                        if (!String.IsNullOrEmpty(folderId))
                        {
                            // The parent folder is set from the caller's folder key rather than
                            // looked up again, because every file returned was fetched from that
                            // one folder. It is added after population so it is not replaced by
                            // whatever PopulateSourceCodeFile sets.
                            remoteFile.ParentFolder = new RemoteSourceCodeFolder();
                            remoteFile.ParentFolder.Id = folderId;
                        }
                    }
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteFiles;
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of files in a particular revision
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve files from</param>
        /// <param name="branch_id">The id of the branch within the project</param>
        /// <param name="revision_id">The id of the revision</param>
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByRevision(string project_id, string branch_id, string revision_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveFilesByRevision";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an authenticated user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The revision is passed through as a key string without parsing, so its format is
            // checked only by RetrieveFilesForRevision.
            string branchId = branch_id;
            string revisionId = revision_id;
            ProjectManager projManager = new ProjectManager();

            //Make sure we're allowed to retrieve it
            List<ProjectForUserView> authorizedProjects = projManager.RetrieveForUser(userId.Value);
            if (!authorizedProjects.Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            ProjectUserView user = projManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (user == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //finally we make sure that this user has the correct permission to perform this task for this project
            int projectRoleId = user.ProjectRoleId;
            ProjectRole projectRole = projManager.RetrieveRolePermissions(projectRoleId);
            bool isAuthorized = false;

            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                isAuthorized = true;
            }

            if (!isAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Now retrieve the files
                int count;
                // Same paging as the folder listing: row 1 with Int32.MaxValue as the page size
                // returns the whole revision, sorted by filename. The count value is not used.
                List<SourceCodeFile> files = new SourceCodeManager(projectId).RetrieveFilesForRevision(revisionId, branchId, "Filename", true, 1, Int32.MaxValue, null, out count);

                if (files == null)
                {
                    return null;
                }
                else
                {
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
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a file and its revision data
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve files from</param>
        /// <param name="branch_id">The id of the branch within the project</param>
        /// <param name="file_id">The id of the file</param>
        public RemoteSourceCodeFile SourceCode_RetrieveFileById(string project_id, string branch_id, string file_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveFileById";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an authenticated user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid project id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The file key is passed through unparsed. Whether it matches a file in the given
            // branch is decided by RetrieveFileByKey.
            string branchId = branch_id;
            string fileId = file_id;
            ProjectManager projManager = new ProjectManager();

            //Make sure we're allowed to retrieve it
            List<ProjectForUserView> authorizedProjects = projManager.RetrieveForUser(userId.Value);
            if (!authorizedProjects.Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            ProjectUserView user = projManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (user == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //finally we make sure that this user has the correct permission to perform this task for this project
            int projectRoleId = user.ProjectRoleId;
            ProjectRole projectRole = projManager.RetrieveRolePermissions(projectRoleId);
            bool isAuthorized = false;

            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                isAuthorized = true;
            }

            if (!isAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Now retrieve the file
                SourceCodeManager sourceManager = new SourceCodeManager(projectId);
                // A file key that does not match returns null to the caller rather than a fault.
                SourceCodeFile file = sourceManager.RetrieveFileByKey(fileId, branchId);
                if (file == null)
                {
                    return null;
                }

                //Convert to the template data object
                RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);

                //Add the parent folder
                if (file.ParentFolderId.HasValue)
                {
                    // Files store their parent as a numeric id, but clients address folders by
                    // key, so the folder is fetched to expose FolderKey as the parent's Id. The
                    // out parameter overwrites branchId, which is not read again after this point.
                    SourceCodeFolder folder = sourceManager.RetrieveFolderById(file.ParentFolderId.Value, ref branchId);
                    // If the folder lookup returns null, the file is still returned, just without
                    // a ParentFolder.
                    if (folder != null)
                    {
                        remoteFile.ParentFolder = new RemoteSourceCodeFolder();
                        remoteFile.ParentFolder.Id = folder.FolderKey;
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
        #endregion
    }
}
