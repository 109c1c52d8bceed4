using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel.Web;
using System.Net;
using System.Web;
using System.IO;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Handles the internal implementation of a Representational State Transfer (REST) based web service 
    /// that exposes ElsaLix functionality.
    /// </summary>
    public partial class RestService : RestServiceBase, v4_0.IRestService
    {
        /// <summary>
        /// Records that a data synchronization system ran with warnings, along with the run date
        /// </summary>
        /// <param name="data_sync_system_id">The ID of the data synchronization system</param>
        /// <param name="lastRunDate">The new last run date to save</param>
        public void DataSyncSystem_SaveRunWarning(string data_sync_system_id, DateTime lastRunDate)
        {
            const string METHOD_NAME = CLASS_NAME + "DataSyncSystem_SaveRunWarning";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we are authenticated, if not throw exception
            if (!IsAuthenticated)
            {
                // The exit event is logged and flushed before throwing, so every entering event
                // logged above has a matching exit entry.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an authenticated user
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Extract the data sync system id
            int id = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
            DataMappingManager dataMappingManager = new DataMappingManager();
            // The run date is saved as given, with no conversion applied here.
            dataMappingManager.SaveRunWarning(id, lastRunDate);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Called when a data synchronization event needs to be logged
        /// </summary>
        /// <param name="remoteEvent">The event object</param>
        public void DataSyncSystem_WriteEvent(RemoteEvent remoteEvent)
        {
            //Make sure that we are authenticated, if not throw exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataSyncSystem_WriteEvent");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an authenticated user
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataSyncSystem_WriteEvent");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Any failure to write the event is swallowed, so the caller gets a normal reply even
            // when logging failed and a sync run is not stopped by it.
            try
            {
                //Log the event
                Logger.WriteToDatabase("DataSync::DataSyncSystem_WriteEvent", remoteEvent.Message, remoteEvent.Details, ((EventLogEntryType)remoteEvent.EventLogEntryType), null, "Data Synchronization");
            }
            catch (Exception)
            {
                //Catch this exception so as not to crash the data-sync
            }
        }

        /// <summary>
        /// Returns the list of all document types
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="active_only">Should we only include active document types?</param>
        /// <returns>List of document types</returns>
        public List<RemoteDocumentType> Document_RetrieveTypes(string project_id, string active_only)
        {
            const string METHOD_NAME = CLASS_NAME + "Document_RetrieveTypes";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we are authenticated, if not throw exception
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

            //Extract the list of parameters we need
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            bool activeOnly = RestUtils.ConvertToBoolean(active_only, "active_only");

            //Make sure the project is in the list of projects the user is a member of
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // Access needs the project to appear in the user's own project list. A user with no
            // projects is refused for every project id.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the template first, as the document types are on the template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Now we populate all the return values, fetching additional detail as required
                AttachmentManager attachmentManager = new AttachmentManager();
                // When activeOnly is false, inactive types are returned as well.
                List<DocumentType> documentTypes = attachmentManager.RetrieveDocumentTypes(projectTemplateId, activeOnly);
                List<RemoteDocumentType> remoteDocumentTypes = new List<RemoteDocumentType>();

                foreach (DocumentType documentType in documentTypes)
                {
                    //update that type
                    RemoteDocumentType remoteDocumentType = new RemoteDocumentType();
                    // The project id is passed separately because the document type itself is
                    // keyed by template.
                    DataObjects.PopulationFunctions.PopulateDocumentType(projectId, remoteDocumentType, documentType);

                    remoteDocumentTypes.Add(remoteDocumentType);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // If the template has no matching types, an empty list is returned rather than an
                // error.
                return remoteDocumentTypes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Any failure after the access checks is returned to the client as BadRequest,
                // with the exception's message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Returns the list of all document folders
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of folders</returns>
        public List<RemoteDocumentFolder> Document_RetrieveFolders(string project_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Document_RetrieveFolders";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we are authenticated, if not throw exception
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

            //Extract the list of parameters we need
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the project is in the list of projects the user is a member of
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Now we populate all the return values, fetching additional detail as required
                AttachmentManager attachmentManager = new AttachmentManager();
                List<ProjectAttachmentFolderHierarchy> projectAttachmentFolders = attachmentManager.RetrieveFoldersByProjectId(projectId);

                List<RemoteDocumentFolder> folders = new List<RemoteDocumentFolder>();
                // The order of the result follows the order of the folder hierarchy list from the
                // manager.
                foreach (ProjectAttachmentFolderHierarchy projectAttachmentFolder in projectAttachmentFolders)
                {
                    RemoteDocumentFolder folder = new RemoteDocumentFolder();
                    DataObjects.PopulationFunctions.PopulateDocumentFolder(folder, projectAttachmentFolder);

                    folders.Add(folder);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // A project with no folders gives an empty list.
                return folders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Any failure while loading or converting folders is reported as BadRequest, with
                // the exception's message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a particular document folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="folder_id">The id of the doc folder</param>
        /// <returns>The folder see above</returns>
        public RemoteDocumentFolder Document_RetrieveFolderById(string project_id, string folder_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Document_RetrieveFolderById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we are authenticated, if not throw exception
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

            //Extract the list of parameters we need
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int id = RestUtils.ConvertToInt32(folder_id, "folder_id");

            //Make sure the project is in the list of projects the user is a member of
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Make sure the folder exists (throws exception if doesn't)
                AttachmentManager attachmentManager = new AttachmentManager();
                ProjectAttachmentFolder folder = attachmentManager.RetrieveFolderById(id);
                // A folder that exists but belongs to another project gets BadRequest rather than
                // NotFound. It is thrown inside the try, so the general catch below handles it.
                if (folder.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }

                //Now we populate all the return values, fetching additional detail as required
                RemoteDocumentFolder remoteFolder = new RemoteDocumentFolder();
                DataObjects.PopulationFunctions.PopulateDocumentFolder(remoteFolder, folder);

                Logger.LogExitingEvent(METHOD_NAME);
                return remoteFolder;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // All remaining failures, including the project mismatch above, become BadRequest.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Creates a new document folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteDocumentFolder">The new folder being created</param>
        /// <returns>The newly created folder</returns>
        public RemoteDocumentFolder Document_AddFolder(string project_id, RemoteDocumentFolder remoteDocumentFolder)
        {
            const string METHOD_NAME = CLASS_NAME + "Document_AddFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we are authenticated, if not throw exception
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

            //Extract the list of parameters we need
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the project is in the list of projects the user is a member of
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permission to edit this project and retrieve their role
            ProjectUserView projectMember = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // Membership is looked up a second time for the specific project. A null result is
            // treated like non-membership, with Unauthorized.
            if (projectMember == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectMember.ProjectRoleId;

            //Make sure we have permissions to create new document folders
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocumentFolders, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Make sure the parent if set exists and belongs to this project, otherwise assign the default project folder
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    // A missing parent, or one from another project, does not fail the request.
                    // The parent is silently replaced with the project's default folder. A null
                    // parent is left as null.
                    try
                    {
                        ProjectAttachmentFolder parentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
                        if (parentFolder.ProjectId != projectId)
                        {
                            //Set to the default folder
                            int defaultFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                            // The folder is moved under the project's default folder instead of
                            // being attached across projects.
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = defaultFolderId;
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //set to default folder
                        int defaultFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        // A parent id that does not exist falls back to the project's default
                        // folder, the same as a foreign parent.
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = defaultFolderId;
                    }
                }

                //Assign the project id
                remoteDocumentFolder.ProjectId = projectId;

                //Save the folder
                remoteDocumentFolder.ProjectAttachmentFolderId = attachmentManager.InsertProjectAttachmentFolder(
                    remoteDocumentFolder.ProjectId,
                    remoteDocumentFolder.Name,
                    remoteDocumentFolder.ParentProjectAttachmentFolderId
                );

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // A bare rethrow keeps the original exception type and its stack trace. A
                // WebFaultException raised inside the try therefore reaches the client with its
                // own status.
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            // The same object that was received is returned, with the project id, any corrected
            // parent, and the new folder id filled in.
            return remoteDocumentFolder;
        }

        /// <summary>
        /// Deletes a document folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="folder_id">The id of the document folder</param>
        public void Document_DeleteFolder(string project_id, string folder_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Document_DeleteFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we are authenticated, if not throw exception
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

            //Extract the list of parameters we need
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int folderId = RestUtils.ConvertToInt32(folder_id, "folder_id");

            //Make sure the project is in the list of projects the user is a member of
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permission to edit this project and retrieve their role
            ProjectUserView projectMember = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectMember == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectMember.ProjectRoleId;

            //Make sure we have permissions to delete document folders
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedDeleteDocumentFolders, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Make sure the folder belongs to the correct project
                AttachmentManager attachmentManager = new AttachmentManager();
                ProjectAttachmentFolder folder = attachmentManager.RetrieveFolderById(folderId);
                // Ownership is checked before deleting, so a folder id from another project is
                // never deleted through this project's URL.
                if (folder.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }

                //Now actually delete it
                attachmentManager.DeleteFolder(projectId, folderId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // The rethrow keeps the original exception. The BadRequest for a folder in another
                // project reaches the client unchanged.
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Updates a particular document folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="folder_id">The id of the doc folder</param>
        /// <param name="remoteDocumentFolder">The updated folder information</param>
        public void Document_UpdateFolder(string project_id, string folder_id, RemoteDocumentFolder remoteDocumentFolder)
        {
            const string METHOD_NAME = CLASS_NAME + "Document_UpdateFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the remote folder has the minimal required properties
            if (!remoteDocumentFolder.ProjectAttachmentFolderId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_ProjectAttachmentFolderIdMissing, HttpStatusCode.BadRequest);
            }

            //Make sure that we are authenticated, if not throw exception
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

            //Extract the list of parameters we need
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int folderId = RestUtils.ConvertToInt32(folder_id, "folder_id");

            //Make sure the project is in the list of projects the user is a member of
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permission to edit this project and retrieve their role
            ProjectUserView projectMember = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectMember == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectMember.ProjectRoleId;

            //Make sure we have permissions to modify document folders
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyDocumentFolders, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Make sure the parent if set exists and belongs to this project, otherwise assign the default project folder
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    // This does the same parent check as when adding a folder. A missing or
                    // foreign parent becomes the project's default folder, and a null parent stays
                    // null.
                    try
                    {
                        ProjectAttachmentFolder parentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
                        if (parentFolder.ProjectId != projectId)
                        {
                            //Set to the default folder
                            int defaultFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = defaultFolderId;
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //set to default folder
                        int defaultFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = defaultFolderId;
                    }
                }

                //Get the existing document folder (throws exception if not there)
                ProjectAttachmentFolder folder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ProjectAttachmentFolderId.Value);
                // The folder to update is found by the id in the body. It must belong to the
                // project in the URL.
                if (folder.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }
                // Tracking has to start before the new values are assigned, so that the changes
                // below are recorded on the folder passed to UpdateFolder.
                folder.StartTracking();

                //Assign the new values (need to check parent is valid)
                folder.Name = remoteDocumentFolder.Name;
                // The parent is assigned exactly as the body gives it after the check above. This
                // includes null.
                folder.ParentProjectAttachmentFolderId = remoteDocumentFolder.ParentProjectAttachmentFolderId;

                //Save the folder
                attachmentManager.UpdateFolder(folder);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // The original exception is rethrown as it is, so the status it carries is kept.
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Support method for backwards compatibility
        /// </summary>
        /// <param name="project_id"></param>
        /// <returns></returns>
        public long Requirement_Count1(string project_id) { return Requirement_Count2(project_id, null); }

    }
}
