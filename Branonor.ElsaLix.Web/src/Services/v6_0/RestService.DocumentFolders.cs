using System;
using System.Net;
using System.Linq;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Resources;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    partial class RestService
    {
        #region Document Folders

        /// <summary>
        /// Adds a new document folder to the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteDocumentFolder">The document folder to be added</param>
        /// <returns>The newly created document folder</returns>
        /// <exception cref="WebFaultException(Of T)">Thrown if there are any issues creating the folder</exception>
        public RemoteDocumentFolder Document_AddFolder(string project_id, RemoteDocumentFolder remoteDocumentFolder)
        {
            //Write entry to the log
            const string METHOD_NAME = "Document_AddFolder";
            // Document_AddFolder: every rejection below logs an exit and flushes before throwing,
            // so each failed call still writes a matching entry and exit pair.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //First we authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A caller can be authenticated and still have no user ID, so this second check is
            // still needed after IsAuthenticated.
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                //You can only get here if using ASP.NET authentication
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Verify that user is active and a member of the project
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the projects returned for the user, so an unknown
            // project ID and a project the user is not in both get the same Unauthorized fault.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Retrieve the current user's project-role permissions
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // A null membership gets the same fault as the list check above, so the two tests can
            // disagree without an unhandled null reaching ProjectRoleId.
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;
            // Adding a folder needs Create permission on Documents; rename/move needs Modify and
            // delete needs Delete.
            bool isAuthorized = IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Documents, Project.PermissionEnum.Create);
            if (!isAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocumentFolders, HttpStatusCode.Unauthorized);
            }

            // Faults thrown above this point are not logged as errors; anything thrown inside is
            // logged and then rethrown unchanged, so the client gets the original exception.
            try
            {
                //Instantiate the business object
                AttachmentManager attachmentManager = new AttachmentManager();

                //See if have an incoming folder id, if not use our default
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    // A parent folder from another project, or one that does not exist, is
                    // silently swapped for the project's default folder instead of failing the
                    // call.
                    try
                    {
                        // The parent is looked up without a project filter, so the ProjectId
                        // comparison below keeps a folder from being nested under another
                        // project's tree.
                        ProjectAttachmentFolder folder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
                        if (folder.ProjectId != projectId)
                        {
                            attachmentManager.GetDefaultProjectFolder(projectId);
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        }
                    }
                    catch (Business.ArtifactNotExistsException)
                    {
                        attachmentManager.GetDefaultProjectFolder(projectId);
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                    }
                }

                //Create a new folder
                remoteDocumentFolder.ProjectId = projectId;
                // The project ID comes from the URL and overwrites any ProjectId sent in the body,
                // so a client cannot create a folder in a project it was not authorized for. A
                // null parent is passed through as null.
                remoteDocumentFolder.ProjectAttachmentFolderId = attachmentManager.InsertProjectAttachmentFolder(remoteDocumentFolder.ProjectId, remoteDocumentFolder.Name, remoteDocumentFolder.ParentProjectAttachmentFolderId);
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();

                //Then handle it
                throw;
            }

            //Write out to the logs
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            Logger.Flush();

            // The same object that came in is returned, now holding the new folder ID, the URL
            // project ID and any substituted parent.
            return remoteDocumentFolder;
        }

        /// <summary>
        /// Deletes a document folder from the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="folder_id">The ID of the document folder to delete</param>
        /// <exception cref="WebFaultException(Of T)">Thrown if there are any issues deleting a document folder</exception>
        public void Document_DeleteFolder(string project_id, string folder_id)
        {
            //Write entry to the log
            const string METHOD_NAME = "Document_DeleteFolder";
            // Document_DeleteFolder: both the project and folder IDs are converted before the
            // membership check, so a malformed folder ID fails before any project lookup.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //First we authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                //You can only get here if using ASP.NET authentication
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Verify that user is active and a member of the project
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int folderId = Rest.RestUtils.ConvertToInt32(folder_id, "folder_id");
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Retrieve the current user's project-role permissions
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;
            // Deleting a folder needs Delete permission on Documents.
            bool isAuthorized = IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Documents, Project.PermissionEnum.Delete);
            if (!isAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedDeleteDocumentFolders, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the business object
                AttachmentManager attachmentManager = new AttachmentManager();

                //See if the folder exists in the found project
                ProjectAttachmentFolder folder = attachmentManager.RetrieveFolderById(folderId);
                // The folder is fetched by ID alone, so this check stops a member of one project
                // deleting another project's folder by passing their own project ID. The
                // BadRequest fault thrown here also goes through the catch below and is logged as
                // an error.
                if (folder.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }

                //Mark the folder as deleted
                attachmentManager.DeleteFolder(projectId, folderId);
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();

                //Then handle it
                throw;
            }

            //Write out to the logs
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Updates a document folder in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="folder_id">The ID of the document folder to update</param>
        /// <param name="remoteDocumentFolder">The document folder object</param>
        /// <exception cref="WebFaultException(Of T)">Thrown if there are any issues updating a document folder</exception>
        public void Document_UpdateFolder(string project_id, string folder_id, RemoteDocumentFolder remoteDocumentFolder)
        {
            //Write entry to the log
            const string METHOD_NAME = "Document_UpdateFolder";
            // Document_UpdateFolder: the folder being changed is identified by the ID in the body;
            // folder_id from the URL is parsed but not used to pick the folder.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //Clients can send us an ID via the URL, so ensure can still change projects.
            if (!remoteDocumentFolder.ProjectAttachmentFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_ProjectAttachmentFolderIdMissing, HttpStatusCode.BadRequest);
            }

            //First we authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                //You can only get here if using ASP.NET authentication
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Verify that user is active and a member of the project
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int folderId = Rest.RestUtils.ConvertToInt32(folder_id, "folder_id");
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Retrieve the current user's project-role permissions
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;
            // Renaming or moving a folder needs Modify permission on Documents.
            bool isAuthorized = IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Documents, Project.PermissionEnum.Modify);
            if (!isAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyDocumentFolders, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the business object
                AttachmentManager attachmentManager = new AttachmentManager();

                //See if have an incoming folder id, if not use our default
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    // The same parent substitution as in Document_AddFolder applies: an invalid or
                    // foreign parent becomes the project default rather than an error.
                    try
                    {
                        ProjectAttachmentFolder folder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
                        if (folder.ProjectId != projectId)
                        {
                            attachmentManager.GetDefaultProjectFolder(projectId);
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        }
                    }
                    catch (Business.ArtifactNotExistsException)
                    {
                        attachmentManager.GetDefaultProjectFolder(projectId);
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                    }
                }

                //Set the remote values to the changeset object and save
                var documentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ProjectAttachmentFolderId.Value);
                // The folder being edited must belong to the URL project, which keeps an
                // authorized user of one project from editing another project's folder.
                if (documentFolder.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }
                // Tracking starts before the property changes so the manager can see them as
                // modifications when it saves.
                documentFolder.StartTracking();
                //Update the folder details
                documentFolder.Name = remoteDocumentFolder.Name;
                // A null parent in the body is written through as null.
                documentFolder.ParentProjectAttachmentFolderId = remoteDocumentFolder.ParentProjectAttachmentFolderId;
                attachmentManager.UpdateFolder(documentFolder);
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();

                //Then handle it
                throw;
            }

            //Write out to the logs
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            Logger.Flush();
        }
        #endregion
    }
}
