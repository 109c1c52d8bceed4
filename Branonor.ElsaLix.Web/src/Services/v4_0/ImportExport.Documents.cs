using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.IO;
using System.Collections;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;

using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, IImportExport
    {
        /// <summary>
        /// Retrieves the list of documents/attachments in the current project
        /// </summary>
        /// <param name="remoteFilters">The filters to use</param>
        /// <param name="remoteSort">The sorting to use</param>
        /// <param name="startingRow">The number of the first row to return</param>
        /// <param name="numberRows">The total number of rows to return</param>
        /// <returns>The list of documents</returns>
        public List<DataObjects.RemoteDocument> Document_Retrieve(List<RemoteFilter> remoteFilters, DataObjects.RemoteSort remoteSort, Int32 startingRow, Int32 numberRows)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (remoteSort == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure that the current user has the requisite permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Document, DataModel.Permission.Permission_View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Populate the filters hashtable
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Instantiate the business class
                AttachmentManager attachmentManager = new AttachmentManager();
                //Now get the data itself
                List<ProjectAttachmentView> documents = attachmentManager.RetrieveForProject(projectId, null, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberRows, filters);

                //Now populate the remote document
                List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
                foreach (ProjectAttachmentView document in documents)
                {
                    RemoteDocument remoteDocument = new RemoteDocument();
                    PopulationFunctions.PopulateDocument(remoteDocument, document);
                    remoteDocuments.Add(remoteDocument);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteDocuments;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);

                //Finally convert the exception to one or more faults and return.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes an attachment from a selected artifact
        /// </summary>
        /// <param name="attachmentId">The id of the document to delete</param>
        /// <param name="artifactTypeId">The id of the containing artifact type</param>
        /// <param name="artifactId">The id of the containing artifact</param>
        public void Document_DeleteFromArtifact(int attachmentId, int artifactTypeId, int artifactId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_DeleteFromArtifact";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure that the current user has the requisite permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Document, DataModel.Permission.Permission_Delete) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteDocuments);
            }

            try
            {
                //Call the business class with the relevant data
                DataModel.Artifact.ArtifactTypeEnum artifactType = (DataModel.Artifact.ArtifactTypeEnum)artifactTypeId;
                new AttachmentManager().Delete(projectId, attachmentId, artifactId, artifactType);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                //Rethrow the original exception
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Deletes an attachment from the project
        /// </summary>
        /// <param name="attachmentId">The id of the document to delete</param>
        public void Document_Delete(int attachmentId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure that the current user has the requisite permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Document, DataModel.Permission.Permission_Delete) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteDocuments);
            }

            try
            {
                //Call the business class with the relevant data
                new AttachmentManager().Delete(projectId, attachmentId);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                //Rethrow the original exception
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Opens an attachment and returns the binary file
        /// </summary>
        /// <param name="attachmentId">The ID of the attachment to retrieve</param>
        /// <returns>The data stream of the attachment</returns>
        public byte[] Document_OpenFile(int attachmentId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_OpenFile";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure that the current user has the requisite permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Document, DataModel.Permission.Permission_View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Instantiate the business class
                AttachmentManager attachmentManager = new AttachmentManager();

                //Now get the data itself
                using (FileStream attachmentStream = attachmentManager.OpenById(attachmentId))
                {
                    //We need to copy the FileStream into a byte array of the correct length
                    byte[] attachmentBuffer = new BinaryReader(attachmentStream).ReadBytes((int)attachmentStream.Length);

                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return attachmentBuffer;
                }
            }
            catch (ArtifactNotExistsException)
            {
                //Just log a warning, don't throw an error since the client will be expecting success
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_DocumentNotFound);
                Logger.Flush();

                //Return null
                return null;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);

                //Finally convert the exception to one or more faults and return.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of attachment/document types
        /// </summary>
        /// <param name="activeOnly">Whether to filter out the inactive document types or not</param>
        /// <returns>The list of document types</returns>
        public List<DataObjects.RemoteDocumentType> Document_RetrieveTypes(bool activeOnly)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveTypes";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            try
            {
                //Get the project template id first
                TemplateManager templateManager = new TemplateManager();
				ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
				int projectTemplateId = projectTemplate.ProjectTemplateId;

                //Now get the system types
                List<DocumentType> documentTypes = new AttachmentManager().RetrieveDocumentTypes(projectTemplateId, activeOnly);

                //Now finally return the types to the client
                List<RemoteDocumentType> remoteDocumentTypes = new List<RemoteDocumentType>();
                foreach (DocumentType documentType in documentTypes)
                {
                    RemoteDocumentType remoteDocumentType = new RemoteDocumentType();
                    PopulationFunctions.PopulateDocumentType(projectId, remoteDocumentType, documentType);
                    remoteDocumentTypes.Add(remoteDocumentType);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteDocumentTypes;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);

                //Finally convert the exception to one or more faults and return.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds a new project document folder to the system
        /// </summary>
        /// <param name="remoteDocumentFolder">The new document folder to add</param>
        /// <returns>the newly added folder</returns>
        public RemoteDocumentFolder Document_AddFolder(RemoteDocumentFolder remoteDocumentFolder)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure that the current user has the requisite permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Document, DataModel.Permission.Permission_Create) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestFolders);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Make sure that the parent folder Id actually belongs to this project (if specified)
                //(this check is carried out in the business-logic but we want to nicely change to the
                // default project folder instead of hard-aborting which it would do)
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    try
                    {
                        ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById((int)remoteDocumentFolder.ParentProjectAttachmentFolderId);
                        if (projectAttachmentFolder.ProjectId != projectId)
                        {
                            //Change the parent record id to the default project folder
                            attachmentManager.GetDefaultProjectFolder(projectId);
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Change the parent id to the default project folder
                        attachmentManager.GetDefaultProjectFolder(projectId);
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                    }
                }

                //Make sure that we assign the new folder to the correct project
                remoteDocumentFolder.ProjectId = projectId;

                //Call the business class with the relevant data
                remoteDocumentFolder.ProjectAttachmentFolderId = attachmentManager.InsertProjectAttachmentFolder(remoteDocumentFolder.ProjectId, remoteDocumentFolder.Name, remoteDocumentFolder.ParentProjectAttachmentFolderId);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                //Rethrow the original exception
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteDocumentFolder;
        }

        /// <summary>
        /// Updates the properties of a project folder
        /// </summary>
        /// <param name="remoteDocumentFolder">The document folder to update</param>
        public void Document_UpdateFolder(RemoteDocumentFolder remoteDocumentFolder)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_UpdateFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the properties needed are present
            if (!remoteDocumentFolder.ProjectAttachmentFolderId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_ProjectAttachmentFolderIdMissing);
            }

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure that the current user has the requisite permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Document, DataModel.Permission.Permission_Modify) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestFolders);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Make sure that the parent folder Id actually belongs to this project (if specified)
                //(this check is carried out in the business-logic but we want to nicely change to the
                // default project folder instead of hard-aborting which it would do)
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    try
                    {
                        ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById((int)remoteDocumentFolder.ParentProjectAttachmentFolderId);
                        if (projectAttachmentFolder.ProjectId != projectId)
                        {
                            //Change the parent record id to the default project folder
                            attachmentManager.GetDefaultProjectFolder(projectId);
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Change the parent id to the default project folder
                        attachmentManager.GetDefaultProjectFolder(projectId);
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                    }
                }

                //Use the properties to update the folder
                ProjectAttachmentFolder folderToChange = attachmentManager.RetrieveFolderById((int)remoteDocumentFolder.ProjectAttachmentFolderId);
                if (folderToChange.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                folderToChange.StartTracking();
                folderToChange.Name = remoteDocumentFolder.Name;
                folderToChange.ParentProjectAttachmentFolderId = remoteDocumentFolder.ParentProjectAttachmentFolderId;

                //Call the business class with the modified folder
                attachmentManager.UpdateFolder(folderToChange);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                //Rethrow the original exception
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Deletes the specific project folder
        /// </summary>
        /// <param name="projectAttachmentFolderId">The id of the folder to delete</param>
        public void Document_DeleteFolder(int projectAttachmentFolderId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_DeleteFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure that the current user has the requisite permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Document, DataModel.Permission.Permission_Delete) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestFolders);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Make sure that the folder actually belongs to this project or raise a hard error
                ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById(projectAttachmentFolderId);
                if (projectAttachmentFolder.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the business class with the relevant data
                attachmentManager.DeleteFolder(projectId, projectAttachmentFolderId);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                //Rethrow the original exception
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the list of project folders in the current project
        /// </summary>
        /// <returns>The list of folders</returns>
        public List<RemoteDocumentFolder> Document_RetrieveFolders()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveFolders";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            try
            {
                //Instantiate the business class
                AttachmentManager attachmentManager = new AttachmentManager();

                //Now get the data itself
                List<ProjectAttachmentFolderHierarchy> projectAttachmentFolders = attachmentManager.RetrieveFoldersByProjectId(projectId);

                //Now populate the remote document folders
                List<RemoteDocumentFolder> remoteDocumentFolder = new List<RemoteDocumentFolder>();
                foreach (ProjectAttachmentFolderHierarchy projectAttachmentFolder in projectAttachmentFolders)
                {
                    RemoteDocumentFolder remoteDocumentFolderLevel = new RemoteDocumentFolder();
                    PopulationFunctions.PopulateDocumentFolder(remoteDocumentFolderLevel, projectAttachmentFolder);
                    remoteDocumentFolder.Add(remoteDocumentFolderLevel);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteDocumentFolder;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);

                //Finally convert the exception to one or more faults and return.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a particular project document folder
        /// </summary>
        /// <param name="folderId">The id of the folder to retrieve</param>
        /// <returns>The specified folder</returns>
        public RemoteDocumentFolder Document_RetrieveFolderById(int folderId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveFolderById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated and authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            try
            {
                //Instantiate the business class
                AttachmentManager attachmentManager = new AttachmentManager();

                //Now get the data itself
                ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById(folderId);

                //Now populate the remote document folder
                RemoteDocumentFolder remoteDocumentFolder = new RemoteDocumentFolder();
                PopulationFunctions.PopulateDocumentFolder(remoteDocumentFolder, projectAttachmentFolder);
                Logger.LogExitingEvent(METHOD_NAME);
                return remoteDocumentFolder;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);

                //Finally convert the exception to one or more faults and return.
                throw ConvertExceptions(exception);
            }
        }
    }
}
