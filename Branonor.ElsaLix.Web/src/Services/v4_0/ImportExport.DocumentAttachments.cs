using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;


namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, IImportExport
    {
        /// <summary>Retrieves the specified document based on its id</summary>
        /// <param name="attachmentId">The id of the document</param>
        /// <returns>Document object</returns>
        /// <exception cref="FaultException">Any errors are reported as a fault</exception>
        public RemoteDocument Document_RetrieveById(int attachmentId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveById");
            //First lets verify that the user and session have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next lets make sure we are connected to the project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Next lets make sure we have permission to access the artifact in question
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //Now lets return the requested data
            try
            {
                //Get the full object

                AttachmentManager attachmentManager = new AttachmentManager();
                ProjectAttachmentView document = attachmentManager.RetrieveForProjectById2(projectId, attachmentId);

                //Convert it to the web service object
                RemoteDocument remoteDocument = new RemoteDocument();
                PopulationFunctions.PopulateDocument(remoteDocument, document);

                //Now we need to retreive all the versions of the document
                List<AttachmentVersionView> attachmentVersions = attachmentManager.RetrieveVersions(attachmentId);
                remoteDocument.Versions = new List<RemoteDocumentVersion>();
                foreach (AttachmentVersionView attachmentVersion in attachmentVersions)
                {
                    RemoteDocumentVersion remoteDocumentVersion = new RemoteDocumentVersion();
                    PopulationFunctions.PopulateDocumentVersion(remoteDocumentVersion, attachmentVersion);
                    remoteDocument.Versions.Add(remoteDocumentVersion);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveById");
                Logger.Flush();

                return remoteDocument;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveById", Resources.Messages.Services_DocumentNotFound);
                Logger.Flush();
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>Retrieves the documents based on their artifact id</summary>
        /// <param name="artifactId">The id of the attached artifact</param>
        /// <param name="artifactTypeId">The id of the attached artifact's type</param>
        /// <param name="remoteFilters">The filters to apply to the retrieval</param>
        /// <param name="remoteSort">The sort expression to apply to the retrieval</param>
        /// <returns>Document object</returns>
        /// <exception cref="FaultException">Any errors are reported as a fault</exception>
        public List<RemoteDocument> Document_RetrieveForArtifact(int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForArtifact");

            //First lets make sure the remote-sort are present
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //First lets verify that the user and session have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next lets make sure we are connected to the project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Next lets make sure we have permission to access the artifact in question
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

            //See if we're a 'Document' artifact
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //Now lets return the requested data
            try
            {
                //Replace the filters array with a Hashtable
                //The RetrieveByProjectId() function does not handle this conversion because it is
                //also called from inside the system where the filters parameter is a strong typed Hashtable.
                Hashtable hash = PopulationFunctions.PopulateFilters(remoteFilters);

                //Get the full object
                AttachmentManager attachmentManager = new AttachmentManager();
                List<ProjectAttachmentView> documents = attachmentManager.RetrieveByArtifactId(projectId, artifactId, artifactType, remoteSort.PropertyName, remoteSort.SortAscending, 1, Int32.MaxValue, hash, 0);

                //Convert it to the web service object
                List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
                foreach (ProjectAttachmentView document in documents)
                {
                    RemoteDocument remoteDocument = new RemoteDocument();
                    PopulationFunctions.PopulateDocument(remoteDocument, document);
                    remoteDocument.ArtifactId = artifactId;
                    remoteDocument.ArtifactTypeId = artifactTypeId;
                    remoteDocuments.Add(remoteDocument);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForArtifact");
                Logger.Flush();

                return remoteDocuments;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_RetrieveForArtifact", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>Adds the specified document to a business artifact</summary>
        /// <param name="attachmentId">The document we're adding an association for</param>
        /// <param name="artifactTypeId">The type of business artifact we're associating to</param>
        /// <param name="artifactId">The id of the business artifact we're associating to</param>
        /// <exception cref="FaultException">Any errors are reported as a fault</exception>
        public void Document_AddToArtifactId(int artifactTypeId, int artifactId, int attachmentId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddToArtifactId");

            //First lets verify that the user and session have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddToArtifactId");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next lets make sure we are connected to the project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddToArtifactId");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Next lets make sure we have permission to edit the artifact and create documents in the current project
            if (this.ProjectRolePermissions == null || (userId != ProjectManager.SYSTEM_ADMINISTRATOR_USER_ID && this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.Modify) == null && this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.Create) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddToArtifactId");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyArtifact);
            }

            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

            //See if we're a 'Document' artifact
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddToArtifactId");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //Now lets attempt to do the work
            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                attachmentManager.InsertArtifactAssociation(projectId, attachmentId, artifactId, artifactType);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddToArtifactId", exception);
                throw ConvertExceptions(exception);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddToArtifactId");
        }

        /// <summary>Creates a new document instance by passing a object with required properties populated and the document binary data</summary>
        /// <param name="remoteDocument">The document including the required properties</param>
        /// <param name="binaryData">An array that holds the binary data for the files or screenshot</param>
        /// <returns>Newly added document, with all properties populated</returns>
        /// <exception cref="FaultException">Any errors are reported as a fault</exception>
        public RemoteDocument Document_AddFile(RemoteDocument remoteDocument, byte[] binaryData)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFile");

            //First lets make sure that the Document ID field is empty
            if (remoteDocument.AttachmentId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFile");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentIdNotNull);
            }

            //First lets verify that the user and session have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFile");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next lets make sure we are connected to the project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFile");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Next lets make sure we have permission to add documents to the current project
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFile");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            //Now lets attempt to do the work
            try
            {
                //Convert the arguments
                int authorId = userId;
                if (remoteDocument.AuthorId.HasValue)
                {
                    authorId = remoteDocument.AuthorId.Value;
                }
                string description = null;
                string versionNumber = null;
                string tags = null;
                if (!String.IsNullOrEmpty(remoteDocument.Description))
                {
                    description = remoteDocument.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocument.CurrentVersion))
                {
                    versionNumber = remoteDocument.CurrentVersion;
                }
                if (!String.IsNullOrEmpty(remoteDocument.Tags))
                {
                    tags = remoteDocument.Tags;
                }
                Artifact.ArtifactTypeEnum artifactType = Artifact.ArtifactTypeEnum.None;
                if (remoteDocument.ArtifactTypeId.HasValue)
                {
                    artifactType = (Artifact.ArtifactTypeEnum)remoteDocument.ArtifactTypeId.Value;
                }

                AttachmentManager attachmentManager = new AttachmentManager();
                remoteDocument.AttachmentId = attachmentManager.Insert(projectId, remoteDocument.FilenameOrUrl, description, authorId,
                    binaryData, remoteDocument.ArtifactId, artifactType, versionNumber, tags, remoteDocument.ProjectAttachmentTypeId,
                    remoteDocument.ProjectAttachmentFolderId);

                //Send the notification
                attachmentManager.SendCreationNotification(projectId, remoteDocument.AttachmentId.Value);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFile", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFile");
            Logger.Flush();
            return remoteDocument;
        }

        /// <summary>Creates a new document instance by passing a document object with required properties populated</summary>
        /// <param name="remoteDocument">The document object with required properties populated</param>
        /// <returns>Newly added document, with all properties populated</returns>
        /// <exception cref="FaultException">Any errors are reported as a fault</exception>
        public RemoteDocument Document_AddUrl(RemoteDocument remoteDocument)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrl");

            //First lets make sure that the Document ID field is empty
            if (remoteDocument.AttachmentId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrl");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentIdNotNull);
            }

            //First lets verify that the user and session have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrl");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next lets make sure we are connected to the project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrl");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Next lets make sure we have permission to add documents to the current project
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrl");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            //Now lets attempt to do the work
            try
            {
                //Convert the arguments
                int authorId = userId;
                if (remoteDocument.AuthorId.HasValue)
                {
                    authorId = remoteDocument.AuthorId.Value;
                }
                string description = null;
                string versionNumber = null;
                string tags = null;
                if (!String.IsNullOrEmpty(remoteDocument.Description))
                {
                    description = remoteDocument.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocument.CurrentVersion))
                {
                    versionNumber = remoteDocument.CurrentVersion;
                }
                if (!String.IsNullOrEmpty(remoteDocument.Tags))
                {
                    tags = remoteDocument.Tags;
                }
                Artifact.ArtifactTypeEnum artifactType = Artifact.ArtifactTypeEnum.None;
                if (remoteDocument.ArtifactTypeId.HasValue)
                {
                    artifactType = (Artifact.ArtifactTypeEnum)remoteDocument.ArtifactTypeId.Value;
                }

                AttachmentManager attachmentManager = new AttachmentManager();
                remoteDocument.AttachmentId = attachmentManager.Insert(projectId, remoteDocument.FilenameOrUrl, description, authorId, remoteDocument.ArtifactId, artifactType, versionNumber, tags, remoteDocument.ProjectAttachmentTypeId, remoteDocument.ProjectAttachmentFolderId);

                //Send the notification
                attachmentManager.SendCreationNotification(projectId, remoteDocument.AttachmentId.Value);

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrl", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrl");
            Logger.Flush();
            return remoteDocument;
        }

        /// <summary>Creates a new document version by passing an object with required properties populated and the document version binary data</summary>
        /// <param name="remoteDocumentVersion">The document version we want to create</param>
        /// <param name="binaryData">An array that holds the binary data for the files or screenshot</param>
        /// <param name="makeCurrent">True if this should become the current version</param>
        /// <returns>Newly added document version, with all properties populated</returns>
        /// <exception cref="FaultException">Any errors are reported as a fault</exception>
        public RemoteDocumentVersion Document_AddFileVersion(RemoteDocumentVersion remoteDocumentVersion, byte[] binaryData, bool makeCurrent)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFileVersion");

            //First lets make sure that the document version ID field is empty
            if (remoteDocumentVersion.AttachmentVersionId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentVersionIdNotNull);
            }

            //First lets verify that the user and session have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next lets make sure we are connected to the project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Next lets make sure we have permission to add documents in the current project
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            //Now lets attempt to do the work
            try
            {
                //Convert the arguments
                AttachmentManager attachmentManager = new AttachmentManager();

                int authorId = userId;
                if (remoteDocumentVersion.AuthorId.HasValue)
                {
                    authorId = remoteDocumentVersion.AuthorId.Value;
                }
                string description = null;
                string versionNumber = null;
                if (!String.IsNullOrEmpty(remoteDocumentVersion.Description))
                {
                    description = remoteDocumentVersion.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocumentVersion.VersionNumber))
                {
                    versionNumber = remoteDocumentVersion.VersionNumber;
                }

                remoteDocumentVersion.AttachmentVersionId = attachmentManager.InsertVersion(projectId,
                    remoteDocumentVersion.AttachmentId, remoteDocumentVersion.FilenameOrUrl,
                    description, authorId,
                    binaryData, versionNumber, makeCurrent);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFileVersion", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddFileVersion");
            Logger.Flush();
            return remoteDocumentVersion;
        }

        /// <summary>Creates a new document version by passing a document version object with required properties populated</summary>
        /// <param name="remoteDocumentVersion">The document version object with required properties populated</param>
        /// <param name="makeCurrent">True if this should become the current version</param>
        /// <returns>Newly added document version, with all properties populated</returns>
        /// <exception cref="FaultException">Any errors are reported as a fault</exception>
        public RemoteDocumentVersion Document_AddUrlVersion(RemoteDocumentVersion remoteDocumentVersion, bool makeCurrent)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrlVersion");

            //First lets make sure that the document version ID field is empty
            if (remoteDocumentVersion.AttachmentVersionId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentVersionIdNotNull);
            }

            //First lets verify that the user and session have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next lets make sure we are connected to the project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Next lets make sure we have permission to add documents in the current project
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            //Now lets attempt to do the work
            try
            {
                //Convert the arguments
                AttachmentManager attachmentManager = new AttachmentManager();

                //Make sure that the attachment exists
                attachmentManager.RetrieveById(remoteDocumentVersion.AttachmentId, true);

                int authorId = userId;
                if (remoteDocumentVersion.AuthorId.HasValue)
                {
                    authorId = remoteDocumentVersion.AuthorId.Value;
                }
                string description = null;
                string versionNumber = null;
                if (!String.IsNullOrEmpty(remoteDocumentVersion.Description))
                {
                    description = remoteDocumentVersion.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocumentVersion.VersionNumber))
                {
                    versionNumber = remoteDocumentVersion.VersionNumber;
                }

                remoteDocumentVersion.AttachmentVersionId = attachmentManager.InsertVersion(projectId,
                    remoteDocumentVersion.AttachmentId, remoteDocumentVersion.FilenameOrUrl,
                    description, authorId,
                    versionNumber, makeCurrent);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrlVersion", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Document_AddUrlVersion");
            Logger.Flush();
            return remoteDocumentVersion;
        }
    }
}
