using System;
using System.Collections;
using System.Collections.Generic;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService
    {
        #region Document_ Methods

        /// <summary>
        /// Retrieves all the document folders in the current project
        /// </summary>
        /// <returns>Array of document folders</returns>
        /// <exception cref="WebServiceNotValidException">Occurs if the service is reconfigured to use cooperative authentication.</exception>
        /// <exception cref="WebServiceAuthenticationException">Occurs if a connection has not had an opportunity to be established
        /// through the Connection_Authenticate service; or if there was a problem validating a reconfigured Url</exception>
        /// <exception cref="WebServiceNotAuthorizedException">Occurs if the user has not been properly assigned a default project 
        /// either at login or through the Connection_ConnectToProject service</exception>
        /// <exception cref="WebServiceFaultException">Occurs if there is a problem with retrieving documents.</exception>
        /// <exception cref="WebServiceUsageException">Occurs if there is some other problem with the data that was passed to the service</exception>
        [Webservice_OperationImpact(SelfImpact = Webservice_OperationImpact.ImpactEnum.Read, ArtifactTypeImpact = Webservice_OperationImpact.ImpactEnum.Read)]
        public List<RemoteDocumentFolder> Document_RetrieveFolders()
        {
            const string METHOD_NAME = "Document_RetrieveFolders";
            Logger.LogEnteringEvent(THIS + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_SESSION_NOT_AUTHENTICATED, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_NOT_CONNECTED_TO_PROJECT, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            try
            {
                //Get the folders in this project
                List<ProjectAttachmentFolderHierarchy> folders = new AttachmentManager().RetrieveFoldersByProjectId(projectId);

                //Generate the output list
                List<RemoteDocumentFolder> remoteFolders = new List<RemoteDocumentFolder>();
                foreach (ProjectAttachmentFolderHierarchy folder in folders)
                {
                    RemoteDocumentFolder remoteFolder = new RemoteDocumentFolder();
                    PopulationFunctions.PopulateDocumentFolder(remoteFolder, folder);

                    remoteFolders.Add(remoteFolder);
                }

                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                return remoteFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a specific document folder
        /// </summary>
        /// <param name="folderId">The id of the document folder to retrieve</param>
        /// <returns>The document folder</returns>
        /// <exception cref="WebServiceNotValidException">Occurs if the service is reconfigured to use cooperative authentication.</exception>
        /// <exception cref="WebServiceAuthenticationException">Occurs if a connection has not had an opportunity to be established
        /// through the Connection_Authenticate service; or if there was a problem validating a reconfigured Url</exception>
        /// <exception cref="WebServiceNotAuthorizedException">Occurs if the user has not been properly assigned a project or if no document folder with that id exists for the project</exception>
        /// <exception cref="WebServiceFaultException">Occurs if there is a problem with retrieving documents.</exception>
        /// <exception cref="WebServiceUsageException">Occurs if there is some other problem with the data that was passed to the service</exception>
        [Webservice_OperationImpact(SelfImpact = Webservice_OperationImpact.ImpactEnum.Read, ArtifactTypeImpact = Webservice_OperationImpact.ImpactEnum.Read)]
        public RemoteDocumentFolder Document_RetrieveFolderById(int folderId)
        {
            const string METHOD_NAME = "Document_RetrieveFolderById";
            Logger.LogEnteringEvent(THIS + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                throw CreateFault(FAULT_SESSION_NOT_AUTHENTICATED, Resources.Messages.Services_SessionNotAuthenticated); ;
            }
            int userId = this.AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                throw CreateFault(FAULT_NOT_CONNECTED_TO_PROJECT, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            try
            {
                //Get the folder by its id, if it doesn't exist, will throw an exception
                ProjectAttachmentFolder folder = new AttachmentManager().RetrieveFolderById(folderId);

                //Make sure that the folder belongs to the current project
                if (folder == null || folder.ProjectId != projectId)
                {
                    Logger.LogExitingEvent(THIS + METHOD_NAME);
                    throw CreateFault(FAULT_AUTHORIZATION_VIOLATION, Resources.Messages.Services_NotAuthorizedViewArtifact);
                }

                //Generate the output object
                RemoteDocumentFolder remoteFolder = new RemoteDocumentFolder();
                PopulationFunctions.PopulateDocumentFolder(remoteFolder, folder);

                Logger.LogExitingEvent(THIS + METHOD_NAME);
                return remoteFolder;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a specific document from the current project
        /// </summary>
        /// <param name="attachmentId">The id of the document to retrieve</param>
        /// <returns>The document, or null if it does not exist</returns>
        /// <exception cref="WebServiceNotValidException">Occurs if the service is reconfigured to use cooperative authentication.</exception>
        /// <exception cref="WebServiceAuthenticationException">Occurs if a connection has not had an opportunity to be established
        /// through the Connection_Authenticate service; or if there was a problem validating a reconfigured Url</exception>
        /// <exception cref="WebServiceNotAuthorizedException">Occurs if the user has not been properly assigned a default project 
        /// either at login or through the Connection_ConnectToProject service</exception>
        /// <exception cref="WebServiceFaultException">Occurs if there is a problem with retrieving documents.</exception>
        /// <exception cref="WebServiceUsageException">Occurs if there is some other problem with the data that was passed to the service</exception>
        [Webservice_OperationImpact(SelfImpact = Webservice_OperationImpact.ImpactEnum.Read, ArtifactTypeImpact = Webservice_OperationImpact.ImpactEnum.Read)]
        public RemoteDocument Document_RetrieveById(int attachmentId)
        {
            const string METHOD_NAME = "Document_RetrieveById";
            Logger.LogEnteringEvent(THIS + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_SESSION_NOT_AUTHENTICATED, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_NOT_CONNECTED_TO_PROJECT, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have permissions to view attachment in this project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_AUTHORIZATION_VIOLATION, Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Get the project's template Id (needed for retrieving custom properties)
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Next create a new record in the database
                AttachmentManager attachmentManager = new AttachmentManager();
                ProjectAttachmentView attachmentView;
                attachmentView = attachmentManager.RetrieveForProjectById2(projectId, attachmentId);

                ArtifactCustomProperty artifactCustomProperties = new CustomPropertyManager().ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, attachmentId, Artifact.ArtifactTypeEnum.Document, true);

                //Construct the data object to return
                RemoteDocument remoteAttachment = new RemoteDocument();
                PopulationFunctions.PopulateDocument(remoteAttachment, attachmentView);
                PopulationFunctions.PopulateCustomProperties(remoteAttachment, artifactCustomProperties);

                //Retrieve the versions of the document
                List<AttachmentVersionView> documentVersions = attachmentManager.RetrieveVersions(attachmentId);
                remoteAttachment.Versions = new List<RemoteDocumentVersion>();
                foreach (AttachmentVersionView attachmentVersion in documentVersions)
                {
                    RemoteDocumentVersion remoteVersion = new RemoteDocumentVersion();
                    PopulationFunctions.PopulateDocumentVersion(remoteVersion, attachmentVersion);
                    remoteAttachment.Versions.Add(remoteVersion);
                }

                //Next, we need to populate all the artifacts that this document is attached to
                List<ArtifactAttachmentView> documentArtifacts = new ArtifactLinkManager().RetrieveByAttachmentId(projectId, attachmentId);
                if (documentArtifacts != null && documentArtifacts.Count > 0)
                {
                    remoteAttachment.AttachedArtifacts = new List<RemoteLinkedArtifact>();
                    foreach (ArtifactAttachmentView artifactAttachmentView in documentArtifacts)
                    {
                        RemoteLinkedArtifact artifactAttachment = new RemoteLinkedArtifact();
                        PopulationFunctions.PopulateArtifactAttachment(artifactAttachment, artifactAttachmentView);
                        remoteAttachment.AttachedArtifacts.Add(artifactAttachment);
                    }
                }

                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                return remoteAttachment;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(THIS + METHOD_NAME, Resources.Messages.Services_DocumentNotFound, Logger.Category.Application);
                Logger.Flush();
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all the documents in the current project associated with a particular artifact
        /// </summary>
        /// <param name="artifactTypeId">The artifact type of the artifact the associated documents is being retrieved for</param>
        /// <param name="artifactId">The artifact that the documents are being retrieved for</param>
        /// <param name="remoteFilters">An array of filters to limit the results</param>
        /// <param name="remoteSort">The current sort to use in the query</param>
        /// <returns>An array containing active documents</returns>
        /// <exception cref="WebServiceNotValidException">Occurs if the service is reconfigured to use cooperative authentication.</exception>
        /// <exception cref="WebServiceAuthenticationException">Occurs if a connection has not had an opportunity to be established
        /// through the Connection_Authenticate service; or if there was a problem validating a reconfigured Url</exception>
        /// <exception cref="WebServiceNotAuthorizedException">Occurs if the user has not been properly assigned a default project 
        /// either at login or through the Connection_ConnectToProject service</exception>
        /// <exception cref="WebServiceFaultException">Occurs if there is a problem with retrieving documents.</exception>
        /// <exception cref="WebServiceUsageException">Occurs if there is some other problem with the data that was passed to the service</exception>
        [Webservice_OperationImpact(SelfImpact = Webservice_OperationImpact.ImpactEnum.Read, ArtifactTypeImpact = Webservice_OperationImpact.ImpactEnum.Read)]
        public List<RemoteDocument> Document_RetrieveForArtifact(int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort)
        {
            const string METHOD_NAME = "Document_RetrieveForArtifact";
            Logger.LogEnteringEvent(THIS + METHOD_NAME);

            //Make sure we have a valid sort
            if (remoteSort == null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_ARGUMENT_MISSING, Resources.Messages.Services_SortMissing);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_SESSION_NOT_AUTHENTICATED, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_NOT_CONNECTED_TO_PROJECT, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check permissions either to view the artifact or the attachments for the project and artifact
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_AUTHORIZATION_VIOLATION, Resources.Messages.Services_NotAuthorizedViewArtifact);
            }
            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_AUTHORIZATION_VIOLATION, Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Get the project's template Id (needed for retrieving custom properties)
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Need to convert the user's filters into the format required by the business management class
                Hashtable localFilters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Retrieve the attachments
                List<ProjectAttachmentView> attachments = new AttachmentManager().RetrieveByArtifactId(projectId, artifactId, artifactType, remoteSort.PropertyName, remoteSort.SortAscending, 1, Int32.MaxValue, localFilters);

                //Get the custom properties for the document artifact-type
                List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                //Generate the output
                List<RemoteDocument> remoteAttachments = new List<RemoteDocument>();
                foreach (ProjectAttachmentView attachment in attachments)
                {
                    RemoteDocument remoteAttachment = new RemoteDocument();
                    PopulationFunctions.PopulateDocument(remoteAttachment, attachment);
                    PopulationFunctions.PopulateCustomProperties(remoteAttachment, attachment, customProperties);

                    remoteAttachments.Add(remoteAttachment);
                }

                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                return remoteAttachments;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds a particular attachment (already uploaded into the document library) to an artifact's
        /// list of associated attachments
        /// <param name="artifactTypeId">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact to update</param>
        /// <param name="attachmentId">The attachment to be linked to the artifact</param>
        /// </summary>
        /// <exception cref="WebServiceNotValidException">Occurs if the service is reconfigured to use cooperative authentication.</exception>
        /// <exception cref="WebServiceAuthenticationException">Occurs if a connection has not had an opportunity to be established
        /// through the Connection_Authenticate service; or if there was a problem validating a reconfigured Url</exception>
        /// <exception cref="WebServiceNotAuthorizedException">Occurs if the user has not been properly assigned a default project 
        /// either at login or through the Connection_ConnectToProject service</exception>
        /// <exception cref="WebServiceFaultException">Occurs if there is a problem with retrieving documents.</exception>
        /// <exception cref="WebServiceUsageException">Occurs if there is some other problem with the data that was passed to the service</exception>
        [Webservice_OperationImpact(SelfImpact = Webservice_OperationImpact.ImpactEnum.Modify, ArtifactTypeImpact = Webservice_OperationImpact.ImpactEnum.Modify)]
        public void Document_AddToArtifactId(int artifactTypeId, int artifactId, int attachmentId)
        {
            const string METHOD_NAME = "Document_AddToArtifactId";
            Logger.LogEnteringEvent(THIS + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                throw CreateFault(FAULT_SESSION_NOT_AUTHENTICATED, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                throw CreateFault(FAULT_NOT_CONNECTED_TO_PROJECT, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have the necessary permissions to add attachment to an artifact 
            //unless we're the "site administrator"
            if (ProjectRolePermissions == null || (userId != 1 && ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.Create) == null && ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.Modify) == null))
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                throw CreateFault(FAULT_AUTHORIZATION_VIOLATION, Resources.Messages.Services_NotAuthorizedModifyArtifact);
            }
            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

            //Make sure we have permissions to view document in this project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_AUTHORIZATION_VIOLATION, Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Now create an artifact link
                new AttachmentManager().InsertArtifactAssociation(projectId, attachmentId, artifactId, artifactType);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }

            Logger.LogExitingEvent(THIS + METHOD_NAME);
        }

        /// <summary>
        /// Adds a new file attachment
        /// <param name="remoteDocument">The details of the new attachment to add. Note AttachmentId should be null</param>
        /// <param name="binaryData">The binary data for the file attachment.</param>
        /// </summary>
        /// <returns>The document with its new id populated</returns>
        /// <exception cref="WebServiceNotValidException">Occurs if the service is reconfigured to use cooperative authentication.</exception>
        /// <exception cref="WebServiceAuthenticationException">Occurs if a connection has not had an opportunity to be established
        /// through the Connection_Authenticate service; or if there was a problem validating a reconfigured Url</exception>
        /// <exception cref="WebServiceNotAuthorizedException">Occurs if the user has not been properly assigned a default project 
        /// either at login or through the Connection_ConnectToProject service</exception>
        /// <exception cref="WebServiceFaultException">Occurs if there is a problem with retrieving documents.</exception>
        /// <exception cref="WebServiceUsageException">Occurs if there is some other problem with the data that was passed to the service</exception>
        [Webservice_OperationImpact(SelfImpact = Webservice_OperationImpact.ImpactEnum.Create, ArtifactTypeImpact = Webservice_OperationImpact.ImpactEnum.Modify)]
        public RemoteDocument Document_AddFile(RemoteDocument remoteDocument, byte[] binaryData)
        {
            const string METHOD_NAME = "Document_AddFile";
            Logger.LogEnteringEvent(THIS + METHOD_NAME);

            //Ensure that we don't pass null values for any required fields.
            if (remoteDocument.AttachmentId != null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_DATAOBJECT_PRIMARYKEY_NOTNULL, Resources.Messages.Services_AttachmentIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_SESSION_NOT_AUTHENTICATED, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_NOT_CONNECTED_TO_PROJECT, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have the necessary permissions to add documents.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_AUTHORIZATION_VIOLATION, Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            try
            {
                //Get the project's template Id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Insert the record
                //Now deal with optional fields
                int authorId = userId;
                if (remoteDocument.AuthorId.HasValue)
                {
                    authorId = remoteDocument.AuthorId.Value;
                }

                //Wrap any string properties; so we are sure they are valid
                string description = null;
                string currentVersion = null;
                string tags = null;
                if (!String.IsNullOrEmpty(remoteDocument.Description)) { description = remoteDocument.Description; }
                if (!String.IsNullOrEmpty(remoteDocument.CurrentVersion)) { currentVersion = remoteDocument.CurrentVersion; }
                if (!String.IsNullOrEmpty(remoteDocument.Tags)) { tags = remoteDocument.Tags; }

                remoteDocument.ProjectId = projectId;

                AttachmentManager attachmentManager = new AttachmentManager();
                remoteDocument.AttachmentId = attachmentManager.Insert(remoteDocument.ProjectId.Value, remoteDocument.FilenameOrUrl, description, authorId, binaryData, null, Artifact.ArtifactTypeEnum.None,
                    currentVersion, tags, remoteDocument.ProjectAttachmentTypeId, remoteDocument.ProjectAttachmentFolderId);

                //Need to add any artifact links that were specified
                if (remoteDocument.AttachedArtifacts != null && remoteDocument.AttachedArtifacts.Count > 0)
                {
                    foreach (RemoteLinkedArtifact artifactLink in remoteDocument.AttachedArtifacts)
                    {
                        attachmentManager.InsertArtifactAssociation(projectId, remoteDocument.AttachmentId.Value, artifactLink.ArtifactId, (Artifact.ArtifactTypeEnum)artifactLink.ArtifactTypeId);

                        //Update any image urls in the test run that refer to this attachment
                        if (artifactLink.ArtifactTypeId == (int)Artifact.ArtifactTypeEnum.TestRun && TestRunManager.IsDescriptionGuidUrl(remoteDocument.Description))
                        {
                            new TestRunManager().TestRun_UpdateAttachmentImgUrls(projectId, artifactLink.ArtifactId, remoteDocument.Description, remoteDocument.AttachmentId.Value);
                        }
                    }
                }

                //Deal with the custom properties now
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = null;
                Dictionary<string, string> propertyValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteDocument, remoteDocument.ProjectId.Value, Artifact.ArtifactTypeEnum.Document, remoteDocument.AttachmentId.Value, projectTemplateId);
                if (propertyValidationErrors != null && propertyValidationErrors.Count > 0)
                {
                    throw CreateValidationException(propertyValidationErrors);
                }
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Need to send notification if applicable
                attachmentManager.SendCreationNotification(projectId, remoteDocument.AttachmentId.Value, artifactCustomProperty);
            }
            catch(Exception exception)
            {
                Logger.LogErrorEvent(THIS + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent(THIS + METHOD_NAME);
            Logger.Flush();
            return remoteDocument;
        }

        /// <summary>
        /// Adds a new URL-type attachment (link to external website)
        /// <param name="remoteDocument">The details of the new attachment to add. Note AttachmentId should be null</param>
        /// </summary>
        /// <returns>The document with its new id populated</returns>
        /// <exception cref="WebServiceNotValidException">Occurs if the service is reconfigured to use cooperative authentication.</exception>
        /// <exception cref="WebServiceAuthenticationException">Occurs if a connection has not had an opportunity to be established
        /// through the Connection_Authenticate service; or if there was a problem validating a reconfigured Url</exception>
        /// <exception cref="WebServiceNotAuthorizedException">Occurs if the user has not been properly assigned a default project 
        /// either at login or through the Connection_ConnectToProject service</exception>
        /// <exception cref="WebServiceFaultException">Occurs if there is a problem with retrieving documents.</exception>
        /// <exception cref="WebServiceUsageException">Occurs if there is some other problem with the data that was passed to the service</exception>
        [Webservice_OperationImpact(SelfImpact = Webservice_OperationImpact.ImpactEnum.Create, ArtifactTypeImpact = Webservice_OperationImpact.ImpactEnum.Modify)]
        public RemoteDocument Document_AddUrl(RemoteDocument remoteDocument)
        {
            const string METHOD_NAME = "Document_AddUrl";
            Logger.LogEnteringEvent(THIS + METHOD_NAME);

            //Ensure that we don't pass null values for any required fields.
            if (remoteDocument.AttachmentId != null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_DATAOBJECT_PRIMARYKEY_NOTNULL, Resources.Messages.Services_AttachmentIdNotNull); ;
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_SESSION_NOT_AUTHENTICATED, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_NOT_CONNECTED_TO_PROJECT, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have the necessary permissions to add documents.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent(THIS + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(FAULT_AUTHORIZATION_VIOLATION, Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            try
            {
                //Get the project's template Id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Insert the record
                //Now deal with optional fields
                int authorId = userId;
                if (remoteDocument.AuthorId.HasValue)
                {
                    authorId = remoteDocument.AuthorId.Value;
                }

                //Wrap any string properties; so we are sure they are valid
                string description = null;
                string currentVersion = null;
                string tags = null;
                if (!String.IsNullOrEmpty(remoteDocument.Description)) { description = remoteDocument.Description; }
                if (!String.IsNullOrEmpty(remoteDocument.CurrentVersion)) { currentVersion = remoteDocument.CurrentVersion; }
                if (!String.IsNullOrEmpty(remoteDocument.Tags)) { tags = remoteDocument.Tags; }

                remoteDocument.ProjectId = projectId;

                AttachmentManager attachmentManager = new AttachmentManager();
                remoteDocument.AttachmentId = attachmentManager.Insert(remoteDocument.ProjectId.Value, remoteDocument.FilenameOrUrl, description, authorId, null, Artifact.ArtifactTypeEnum.None,
                    currentVersion, tags, remoteDocument.ProjectAttachmentTypeId, remoteDocument.ProjectAttachmentFolderId);

                //Need to add any artifact links that were specified
                if (remoteDocument.AttachedArtifacts != null && remoteDocument.AttachedArtifacts.Count > 0)
                {
                    foreach (RemoteLinkedArtifact artifactLink in remoteDocument.AttachedArtifacts)
                    {
                        attachmentManager.InsertArtifactAssociation(projectId, remoteDocument.AttachmentId.Value, artifactLink.ArtifactId, (Artifact.ArtifactTypeEnum)artifactLink.ArtifactTypeId);
                    }
                }

                //Deal with the custom properties now
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = null;
                Dictionary<string, string> propertyValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteDocument, remoteDocument.ProjectId.Value, Artifact.ArtifactTypeEnum.Document, remoteDocument.AttachmentId.Value, projectTemplateId);
                if (propertyValidationErrors != null && propertyValidationErrors.Count > 0)
                {
                    throw CreateValidationException(propertyValidationErrors);
                }
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Need to send notification if applicable
                attachmentManager.SendCreationNotification(projectId, remoteDocument.AttachmentId.Value, artifactCustomProperty);
            }
            catch(Exception exception)
            {
                Logger.LogErrorEvent(THIS + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent(THIS + METHOD_NAME);
            Logger.Flush();
            return remoteDocument;
        }

        #endregion
    }
}
