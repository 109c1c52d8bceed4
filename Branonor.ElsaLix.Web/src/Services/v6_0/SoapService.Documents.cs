using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using static Branonor.ElsaLix.Web.Services.v6_0.DataObjects.PopulationFunctions;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;
using System.ServiceModel;
using System.ServiceModel.Web;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    partial class SoapService
    {
        /// <summary>
        /// Retrieves the list of documents contained in a particutal folder
        /// </summary>
        /// <returns>An array of the documents</returns>
        public List<RemoteDocument> Document_RetrieveForFolder(RemoteCredentials credentials, int projectId, int folderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForFolder");

            //Make sure we have sort fields
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForFolder");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_SortMissing);
            }

            //Make sure that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to view documents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //First get the project template id
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Convert the filters
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Get the list
                AttachmentManager attachmentManager = new AttachmentManager();
                List<ProjectAttachmentView> documents = attachmentManager.RetrieveForProject(projectId, folderId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberRows, filters);

                //Also retrieve the custom properties
                List<CustomProperty> customPropertyList = (new CustomPropertyManager()).CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                //Now populate the output list
                List<RemoteDocument> remoteObjects = new List<RemoteDocument>();
                foreach (ProjectAttachmentView document in documents)
                {
                    RemoteDocument remoteDocument = new RemoteDocument();
                    PopulateDocument(remoteDocument, document);

                    //And custom properties
                    PopulateCustomProperties(remoteDocument, document, customPropertyList);

                    remoteObjects.Add(remoteDocument);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForFolder");
                Logger.Flush();
                return remoteObjects;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForFolder", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of documents in a project
        /// </summary>
        /// <returns>An array of the documents</returns>
        public List<RemoteDocument> Document_Retrieve(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Retrieve");

            //Make sure we have sort fields
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Retrieve");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_SortMissing);
            }

            //Make sure that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to view documents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //First get the project template id
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Convert the filters
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Get the list
                AttachmentManager attachmentManager = new AttachmentManager();
                List<ProjectAttachmentView> documents = attachmentManager.RetrieveForProject(projectId, null, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberRows, filters);

                //Also retrieve the custom properties
                List<CustomProperty> customPropertyList = (new CustomPropertyManager()).CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                //Now populate the output list
                List<RemoteDocument> remoteObjects = new List<RemoteDocument>();
                foreach (ProjectAttachmentView document in documents)
                {
                    RemoteDocument remoteDocument = new RemoteDocument();
                    PopulateDocument(remoteDocument, document);

                    //And custom properties
                    PopulateCustomProperties(remoteDocument, document, customPropertyList);

                    remoteObjects.Add(remoteDocument);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Retrieve");
                Logger.Flush();
                return remoteObjects;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Retrieve", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Removes an existing document from an artifact
        /// </summary>
        /// <param name="attachmentId">The id of the document</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        public void Document_DeleteFromArtifact(RemoteCredentials credentials, int projectId, int attachmentId, int artifactTypeId, int artifactId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFromArtifact");

            //Make sure that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFromArtifact");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFromArtifact");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to delete documents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFromArtifact");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteDocuments);
            }

            try
            {
                //Cast the artifact type
                Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

                //Delete the artifact
                AttachmentManager attachmentManager = new AttachmentManager();
                attachmentManager.Delete(projectId, attachmentId, artifactId, artifactType);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFromArtifact", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFromArtifact");
            Logger.Flush();
        }

        /// <summary>
        /// Removes an existing document from ElsaLix
        /// </summary>
        /// <param name="attachmentId">The id of the document</param>
        public void Document_Delete(RemoteCredentials credentials, int projectId, int attachmentId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Delete");

            //Make sure that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Delete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Delete");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to delete documents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Delete");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteDocuments);
            }

            try
            {
                //Delete the artifact
                AttachmentManager attachmentManager = new AttachmentManager();
                attachmentManager.Delete(projectId, attachmentId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Delete", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_Delete");
            Logger.Flush();
        }

        /// <summary>
        /// Opens an existing document
        /// </summary>
        /// <param name="credentials">The remote credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="attachmentId">The id of the attachment</param>
        /// <returns>Contents of the file</returns>
        public byte[] Document_OpenFile(RemoteCredentials credentials, int projectId, int attachmentId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_OpenFile");

            //Make sure that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_OpenFile");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_OpenFile");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to view documents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_OpenFile");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Get the file from the attachment manager
                AttachmentManager attachmentManager = new AttachmentManager();
                //Make sure the document belongs to this project (throws ArtifactNotExistsException if not)
                attachmentManager.RetrieveForProjectById2(projectId, attachmentId);
                byte[] fileBytes;
                using (FileStream fileContents = attachmentManager.OpenById(attachmentId))
                {
                    //Read in the file and return the byte array
                    fileBytes = new BinaryReader(fileContents).ReadBytes((int)fileContents.Length);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_OpenFile");
                Logger.Flush();
                return fileBytes;
            }
            catch (ArtifactNotExistsException)
            {
                //Return a null object
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_OpenFile", Messages.Services_DocumentNotFound, "Application");
                Logger.Flush();
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_OpenFile", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of document types for a particular project template
        /// </summary>
        /// <returns>An array of the document types</returns>
        public List<RemoteDocumentType> Document_RetrieveTypes(RemoteCredentials credentials, int projectTemplateId, bool activeOnly)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveTypes");

            //Make sure that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveTypes");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized to the specified project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(credentials.UserId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveTypes");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            try
            {
                //Get the list
                AttachmentManager attachmentManager = new AttachmentManager();
                List<DocumentType> documentTypes = attachmentManager.RetrieveDocumentTypes(projectTemplateId, activeOnly);

                //Now populate the output list
                List<RemoteDocumentType> remoteObjects = new List<RemoteDocumentType>();
                foreach (DocumentType documentType in documentTypes)
                {
                    RemoteDocumentType remoteDocumentType = new RemoteDocumentType();
                    PopulateDocumentType(remoteDocumentType, documentType);
                    remoteObjects.Add(remoteDocumentType);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveTypes");
                Logger.Flush();
                return remoteObjects;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveTypes", exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
