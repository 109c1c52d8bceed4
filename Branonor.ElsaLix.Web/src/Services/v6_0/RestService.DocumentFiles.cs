using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Services.Protocols;
using System.IO;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

using Resources;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;
using Task = System.Threading.Tasks.Task;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Returns the contents (bytes array) of an attached file
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The ID of the document</param>
        /// <returns>The bytes array from the document with that ID</returns>
        /// <exception cref="WebFaultException{UnauthorizedAccessException}">User doesn't have correct permissions</exception>
        /// <exception cref="WebFaultException{ArtifactNotExistsException}">Document does not exist</exception>
        public byte[] Document_OpenFile(string project_id, string document_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_OpenFile";
            Logger.LogEnteringEvent(METHOD);

            //Check if authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that we can actually retrieve the authorized user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            //Convert the document ID
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

            //Create the manager objects
            ProjectManager projectManager = new ProjectManager();

            //Verify that the user is a member of this project
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Make sure the document belongs to the project
                attachmentManager.RetrieveForProjectById2(projectId, documentId);

                byte[] attachmentData;
                using (FileStream attachmentContents = attachmentManager.OpenById(documentId))
                {
                    attachmentData = new BinaryReader(attachmentContents).ReadBytes((int)attachmentContents.Length);
                }

                //Return the bytes for the response
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return attachmentData;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD, Messages.Services_DocumentNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_DocumentNotFound, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Adds a new document (file attachment) to a project
        /// </summary>
        /// <param name="project_id">The ID of the project to add the document to</param>
        /// <param name="remoteDocument">The new version of the document to add</param>
        /// <returns>The ID of the document marked with the updated fields</returns>
        /// <exception cref="WebFaultException{UnauthorizedAccessException}">User doesn't have correct permissions</exception>
        /// <exception cref="WebFaultException{ArtifactNotExistsException}">Project ID does not exist/remote document is null</exception>
        public RemoteDocument Document_AddFile(string project_id, RemoteDocumentFile remoteDocument)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddFile";
            Logger.LogEnteringEvent(METHOD);

            //Check if authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that we can actually retrieve the authorized user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Create the manager objects
            ProjectManager projectManager = new ProjectManager();

            //Verify that the user is a member of this project
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, DataModel.Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the template for this project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Use the authenticated user as the author unless one is specified
                int authorId = userId.Value;
                if (remoteDocument.AuthorId.HasValue)
                {
                    authorId = remoteDocument.AuthorId.Value;
                }

                //Handle nullable data
                string description = null;
                string version = null;
                string tags = null;

                if (!String.IsNullOrEmpty(remoteDocument.Description))
                {
                    description = remoteDocument.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocument.CurrentVersion))
                {
                    version = remoteDocument.CurrentVersion;
                }
                if (!String.IsNullOrEmpty(remoteDocument.Tags))
                {
                    tags = remoteDocument.Tags;
                }

                //Add the new document
                remoteDocument.ProjectId = projectId;
                AttachmentManager attachmentManager = new AttachmentManager();
                remoteDocument.AttachmentId = attachmentManager.Insert(remoteDocument.ProjectId, remoteDocument.FilenameOrUrl, description, authorId,
                    remoteDocument.BinaryData, null, Artifact.ArtifactTypeEnum.None, version, tags, remoteDocument.DocumentTypeId, remoteDocument.ProjectAttachmentFolderId, remoteDocument.DocumentStatusId);


                // Create artifact associations
                if (remoteDocument.AttachedArtifacts != null && remoteDocument.AttachedArtifacts.Count > 0)
                {
                    foreach (RemoteLinkedArtifact artifact in remoteDocument.AttachedArtifacts)
                    {
                        attachmentManager.InsertArtifactAssociation(projectId, remoteDocument.AttachmentId.Value, artifact.ArtifactId, (Artifact.ArtifactTypeEnum)artifact.ArtifactTypeId);

                        // check is the artifact is test run step. If yes, attach img urls
                        if (artifact.ArtifactTypeId == (int)Artifact.ArtifactTypeEnum.TestRun && TestRunManager.IsDescriptionGuidUrl(remoteDocument.Description))
                        {
                            new TestRunManager().TestRun_UpdateAttachmentImgUrls(projectId, artifact.ArtifactId, remoteDocument.Description, remoteDocument.AttachmentId.Value);
                        }
                    }
                }


                //Handle the custom properties (if supplied)
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                DataModel.ArtifactCustomProperty artifactCustomProperty = null;
                Dictionary<string, string> invalidFieldNames = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteDocument, remoteDocument.ProjectId, Artifact.ArtifactTypeEnum.Document,
                    remoteDocument.AttachmentId.Value, projectTemplateId);
                if (invalidFieldNames != null && invalidFieldNames.Count > 0)
                {
                    throw CreateValidationException(invalidFieldNames);
                }
                //Only persist the custom property list once to save the database round trip
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value);

                //Send a creation notification to modified subscribers
                attachmentManager.SendCreationNotification(projectId, remoteDocument.AttachmentId.Value, null, null);

                //Return the object back, as the document that the contract names (without the file's data)
                RemoteDocument addedDocument = new RemoteDocument();
                PopulationFunctions.PopulateDocument(addedDocument, remoteDocument);
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return addedDocument;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new document (URL attachment) to a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteDocument">The new document to add</param>
        /// <returns>The ID of the document marked with the updated fields</returns>
        /// <exception cref="WebFaultException{UnauthorizedAccessException}">User doesn't have correct permissions</exception>
        /// <exception cref="WebFaultException{ArtifactNotExistsException}">Project ID does not exist/remote document is null</exception>
        public RemoteDocument Document_AddUrl(string project_id, RemoteDocument remoteDocument)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddUrl";
            Logger.LogEnteringEvent(METHOD);

            //Check if authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that we can actually retrieve the authorized user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Create the manager objects
            ProjectManager projectManager = new ProjectManager();

            //Verify that the user is a member of this project
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, DataModel.Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the template for this project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Use the authenticated user as the author unless one is specified
                int authorId = userId.Value;
                if (remoteDocument.AuthorId.HasValue)
                {
                    authorId = remoteDocument.AuthorId.Value;
                }

                //Handle nullable data
                string description = null;
                string version = null;
                string tags = null;

                if (!String.IsNullOrEmpty(remoteDocument.Description))
                {
                    description = remoteDocument.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocument.CurrentVersion))
                {
                    version = remoteDocument.CurrentVersion;
                }
                if (!String.IsNullOrEmpty(remoteDocument.Tags))
                {
                    tags = remoteDocument.Tags;
                }

                //Add the new document
                remoteDocument.ProjectId = projectId;
                AttachmentManager attachmentManager = new AttachmentManager();
                remoteDocument.AttachmentId = attachmentManager.Insert(remoteDocument.ProjectId, remoteDocument.FilenameOrUrl, description, authorId,
                    null, Artifact.ArtifactTypeEnum.None, version, tags, remoteDocument.DocumentTypeId, remoteDocument.ProjectAttachmentFolderId, remoteDocument.DocumentStatusId);

                // Create artifact associations
                if (remoteDocument.AttachedArtifacts != null && remoteDocument.AttachedArtifacts.Count > 0)
                {
                    foreach (RemoteLinkedArtifact artifact in remoteDocument.AttachedArtifacts)
                    {
                        attachmentManager.InsertArtifactAssociation(projectId, remoteDocument.AttachmentId.Value, artifact.ArtifactId, (Artifact.ArtifactTypeEnum)artifact.ArtifactTypeId);
                    }
                }


                //Handle the custom properties (if supplied)
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                DataModel.ArtifactCustomProperty artifactCustomProperty = null;
 
                Dictionary<string, string> invalidFieldNames = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteDocument, remoteDocument.ProjectId, Artifact.ArtifactTypeEnum.Document,
                    remoteDocument.AttachmentId.Value, projectTemplateId);
                if (invalidFieldNames != null && invalidFieldNames.Count > 0)
                {
                    throw CreateValidationException(invalidFieldNames);
                }
                //Only persist the custom property list once to save the database round trip
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value);

                //Send a creation notification to modified subscribers
                attachmentManager.SendCreationNotification(projectId, remoteDocument.AttachmentId.Value, null, null);

                //Return the object back
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return remoteDocument;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new version to an existing document (file attachment)
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The document to add a new version to</param>
        /// <param name="make_current">True/False whether to update the primary version number</param>
        /// <param name="remoteDocumentVersion">The new version of the document to add</param>
        /// <returns>The ID of the document marked with the updated fields</returns>
        /// <exception cref="WebFaultException{UnauthorizedAccessException}">User doesn't have correct permissions</exception>
        /// <exception cref="WebFaultException{ArtifactNotExistsException}">Document ID/remote document version is null</exception>
        public RemoteDocumentVersion Document_AddFileVersion(string project_id, string document_id, string make_current, RemoteDocumentVersionFile remoteDocumentVersion)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddFileVersion";
            Logger.LogEnteringEvent(METHOD);

            //Check if authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that we can actually retrieve the authorized user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            //Convert the document ID to an integer
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");
            //Get the make current
            bool makeCurrent = RestUtils.ConvertToBoolean(make_current, "make_current");

            //Create the manager objects
            ProjectManager projectManager = new ProjectManager();

            //Verify that the user is a member of this project
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, DataModel.Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                remoteDocumentVersion.AttachmentId = documentId;

                int authorId = userId.Value;
                if (remoteDocumentVersion.AuthorId.HasValue)
                {
                    authorId = remoteDocumentVersion.AuthorId.Value;
                }

                //Handle nullable data
                string description = null;
                string version = null;

                if (!String.IsNullOrEmpty(remoteDocumentVersion.Description))
                {
                    description = remoteDocumentVersion.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocumentVersion.VersionNumber))
                {
                    version = remoteDocumentVersion.VersionNumber;
                }

                //Now add the new version to the database
                remoteDocumentVersion.AttachmentVersionId = attachmentManager.InsertVersion(projectId, remoteDocumentVersion.AttachmentId, remoteDocumentVersion.FilenameOrUrl, description, authorId,
                    remoteDocumentVersion.BinaryData, version, makeCurrent);

                //Return the object back, as the version that the contract names (without the file's data)
                RemoteDocumentVersion addedVersion = new RemoteDocumentVersion();
                PopulationFunctions.PopulateDocumentVersion(addedVersion, remoteDocumentVersion);
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return addedVersion;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new version to an existing document (url attachment)
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The document to add a new version to</param>
        /// <param name="make_current">True/False whether to update the primary version number</param>
        /// <param name="remoteDocumentVersion">The new version of the document to add</param>
        /// <returns>The ID of the document marked with the updated fields</returns>
        /// <exception cref="WebFaultException{UnauthorizedAccessException}">User doesn't have correct permissions</exception>
        /// <exception cref="WebFaultException{ArtifactNotExistsException}">Project ID/remote document version is null</exception>
        public RemoteDocumentVersion Document_AddUrlVersion(string project_id, string document_id, string make_current, RemoteDocumentVersion remoteDocumentVersion)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddUrlVersion";
            Logger.LogEnteringEvent(METHOD);

            //Check if authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that we can actually retrieve the authorized user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            //Convert the document ID to an integer
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");
            //Get the make current
            bool makeCurrent = RestUtils.ConvertToBoolean(make_current, "make_current");

            //Create the manager objects
            ProjectManager projectManager = new ProjectManager();

            //Verify that the user is a member of this project
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, DataModel.Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                remoteDocumentVersion.AttachmentId = documentId;

                //Make sure the document exists
                attachmentManager.RetrieveById(remoteDocumentVersion.AttachmentId, true);

                int authorId = userId.Value;
                if (remoteDocumentVersion.AuthorId.HasValue)
                {
                    authorId = remoteDocumentVersion.AuthorId.Value;
                }

                //Handle nullable data
                string description = null;
                string version = null;

                if (!String.IsNullOrEmpty(remoteDocumentVersion.Description))
                {
                    description = remoteDocumentVersion.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocumentVersion.VersionNumber))
                {
                    version = remoteDocumentVersion.VersionNumber;
                }

                //Now add the new version to the database
                remoteDocumentVersion.AttachmentVersionId = attachmentManager.InsertVersion(projectId, remoteDocumentVersion.AttachmentId, remoteDocumentVersion.FilenameOrUrl, description, authorId,
                    version, makeCurrent);

                //Return the object back
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return remoteDocumentVersion;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Deletes a document from the database. NOT REVERSIBLE!
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The ID of the document to delete</param>
        /// <returns>No content</returns>
        /// <exception cref="WebFaultException{UnauthorizedAccessException}">User doesn't have correct permissions</exception>
        /// <exception cref="WebFaultException{ArtifactNotExistsException}">Document or project ID does not exist</exception>
        public void Document_Delete(string project_id, string document_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Delete";
            Logger.LogEnteringEvent(METHOD);

            //Check if authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that we can actually retrieve the authorized user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            //Convert the document ID to an integer
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

            //Create the manager objects
            ProjectManager projectManager = new ProjectManager();

            //Verify that the user is a member of this project
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, DataModel.Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedDeleteDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                attachmentManager.Delete(projectId, documentId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                Logger.Flush();
                throw;
            }

            //Flush and Return
            Logger.LogExitingEvent(METHOD);
            Logger.Flush();

            return;
        }
    }
}
