using System;
using System.Collections.Generic;
using System.Web.Security;
using System.Security.Principal;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;


namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the SOAP web methods
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Document Methods

        /// <summary>
        /// This method links an existing attachment with an artifact
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="projectId">The project containing the artifact/attachment</param>
        /// <param name="artifactTypeId">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact to link the document to</param>
        /// <param name="attachmentId">The id of the document to link with the artifact</param>
        /// <exception cref="SoapException" />
        public void Document_AddToArtifactId(RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId, int attachmentId)
        {
            //Write to the log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddToArtifactId");

            //Verify the authentication
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddToArtifactId");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            // This is an unchecked cast, so any integer becomes an enum value. The same value
            // decides both the permission check and the association type.
            Artifact.ArtifactTypeEnum attachmentArtifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

            // Project membership is checked before the artifact-level permissions, so a non-member
            // always gets the NotConnectedToProject fault.
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddToArtifactId");
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the user is authorized to add a new document to that project
            //First make sure that they have permissions to link files to the artifact
            if (!IsAuthorized(credentials, projectId, attachmentArtifactType, Project.PermissionEnum.Modify) && !IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddToArtifactId");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyArtifact);
            }

            //Make sure that the user is authorized to add a new document to that project
            //Verify that they are also authorized to view documents in that project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddToArtifactId");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            // Only this block goes through ConvertExceptions. The other document methods rethrow
            // the original exception.
            try
            {
                //Link the attachment with the artifact
                new AttachmentManager().InsertArtifactAssociation(projectId, attachmentId, artifactId, attachmentArtifactType);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddToArtifactId", exception);
                // The exception is mapped to a SOAP fault before it reaches the caller.
                throw ConvertExceptions(exception);
            }

            //Write to the log
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddToArtifactId");
        }

        /// <summary>
        /// This method adds a new file to a project
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="remoteDocument">The file to add</param>
        /// <param name="binaryData">The binary contents of the document file</param>
        /// <exception cref="SoapException" />
        public RemoteDocument Document_AddFile(RemoteCredentials credentials, RemoteDocument remoteDocument, byte[] binaryData)
        {
            //Write to the log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFile");

            //Make sure that no attachment id was specified
            if (remoteDocument.AttachmentId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFile");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentIdNotNull);
            }

            //Verify the authentication
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFile");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            int projectId = remoteDocument.ProjectId;

            //First make sure that they have the correct RoleManager membership for the project
            if (!IsAuthorized(credentials, projectId))
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFile");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next make sure they have the correct permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Create))
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFile");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            try
            {
                //Get project's template id for update functions
                AttachmentManager attachmentManager = new AttachmentManager();
                TemplateManager templateManager = new TemplateManager();
                // The template id is fetched up front because the custom property validation below
                // needs it.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Update all fields
                int newAuthorId = userId;
                // AuthorId lets the caller record another user as author. When it is null, the
                // authenticated user is the author.
                if (remoteDocument.AuthorId != null)
                {
                    newAuthorId = remoteDocument.AuthorId.Value;
                }

                //Setup variables for parameters
                String description = null;
                string currentVersion = null;
                string tags = null;

                // Empty strings become null for description, version and tags, so an empty string
                // and an absent value are stored the same way.
                if (!String.IsNullOrEmpty(remoteDocument.Description))
                {
                    description = remoteDocument.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocument.CurrentVersion))
                {
                    currentVersion = remoteDocument.CurrentVersion;
                }
                if (!String.IsNullOrEmpty(remoteDocument.Tags))
                {
                    tags = remoteDocument.Tags;
                }
                
                //Create the document
                remoteDocument.ProjectId = projectId;
                // The attachment row is written before the artifact links, custom properties and
                // notification below, because they all need the new id. If a later step throws,
                // this row already exists.
                remoteDocument.AttachmentId = attachmentManager.Insert(remoteDocument.ProjectId, remoteDocument.FilenameOrUrl, description, newAuthorId, binaryData, null, Artifact.ArtifactTypeEnum.None, currentVersion, tags, remoteDocument.DocumentTypeId, remoteDocument.ProjectAttachmentFolderId, remoteDocument.DocumentStatusId);

                //Add any initial associated artifacts, specified by the user
                if (remoteDocument.AttachedArtifacts != null && remoteDocument.AttachedArtifacts.Count > 0)
                {
                    foreach (RemoteLinkedArtifact artifactLink in remoteDocument.AttachedArtifacts)
                    {
                        attachmentManager.InsertArtifactAssociation(projectId, remoteDocument.AttachmentId.Value, artifactLink.ArtifactId, (Artifact.ArtifactTypeEnum)artifactLink.ArtifactTypeId);

                        // Image URLs are rewritten only for test run links, and only when the
                        // description passes TestRunManager.IsDescriptionGuidUrl. The raw
                        // remoteDocument.Description is passed here, not the nulled-out local
                        // copy.
                        if (artifactLink.ArtifactTypeId == (int)Artifact.ArtifactTypeEnum.TestRun && Branonor.ElsaLix.Business.TestRunManager.IsDescriptionGuidUrl(remoteDocument.Description))
                        {
                            //Update the image urls of the test run to point to the attachment
                            TestRunManager tRManager = new TestRunManager();
                            tRManager.TestRun_UpdateAttachmentImgUrls(projectId, artifactLink.ArtifactId, remoteDocument.Description, remoteDocument.AttachmentId.Value);
                        }
                    }
                }

                //Get the document id.
                int attachmentId = remoteDocument.AttachmentId.Value;
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty fakeArtifactCustomProperty = null;
                // fakeArtifactCustomProperty goes in as null and is filled by reference. The save
                // below must use the instance returned here, not a new one.
                Dictionary<string, string> dictionary = UpdateFunctions.UpdateCustomPropertyData(ref fakeArtifactCustomProperty, remoteDocument, remoteDocument.ProjectId, Artifact.ArtifactTypeEnum.Document, attachmentId, projectTemplateId);
                //Throws a validation exception containing the errors.
                if (dictionary != null && dictionary.Count > 0)
                {
                    throw CreateValidationException(dictionary);
                }
                // This save runs only when the dictionary came back null or empty.
                customPropertyManager.ArtifactCustomProperty_Save(fakeArtifactCustomProperty, userId, null, true);

                // Let's send the notifications
                attachmentManager.SendCreationNotification(remoteDocument.ProjectId, attachmentId, fakeArtifactCustomProperty, null);
            }
            catch (Exception exception)
            {
                //Write to the log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFile", exception);
                Logger.Flush();
                //Throw the exception
                throw;
            }

            //Write to the log
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFile");
            Logger.Flush();
            return remoteDocument;
        }

        /// <summary>
        /// This method adds a new url to a project
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="remoteDocument">The file to add</param>
        /// <exception cref="SoapException" />
        public RemoteDocument Document_AddUrl(RemoteCredentials credentials, RemoteDocument remoteDocument)
        {
            //Write to the log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrl");

            //Make sure that no attachment id was specified
            if (remoteDocument.AttachmentId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrl");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentIdNotNull);
            }

            //Verify the authentication
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrl");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            int projectId = remoteDocument.ProjectId;

            //First make sure that they have the correct RoleManager membership for the project
            if (!IsAuthorized(credentials, projectId))
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrl");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next make sure they have the correct permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Create))
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrl");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            try
            {
                //Get project's template id for update functions
                AttachmentManager attachmentManager = new AttachmentManager();
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Update all fields
                int newAuthorId = userId;
                if (remoteDocument.AuthorId != null)
                {
                    newAuthorId = remoteDocument.AuthorId.Value;
                }

                //Setup variables for parameters
                String description = null;
                string currentVersion = null;
                string tags = null;

                if (!String.IsNullOrEmpty(remoteDocument.Description))
                {
                    description = remoteDocument.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocument.CurrentVersion))
                {
                    currentVersion = remoteDocument.CurrentVersion;
                }
                if (!String.IsNullOrEmpty(remoteDocument.Tags))
                {
                    tags = remoteDocument.Tags;
                }
                
                //Create the document
                remoteDocument.ProjectId = projectId;
                // This is the Insert overload without the binary data argument, used for URL
                // attachments. Otherwise it matches the Document_AddFile call.
                remoteDocument.AttachmentId = attachmentManager.Insert(remoteDocument.ProjectId, remoteDocument.FilenameOrUrl, description, newAuthorId, null, Artifact.ArtifactTypeEnum.None, currentVersion, tags, remoteDocument.DocumentTypeId, remoteDocument.ProjectAttachmentFolderId, remoteDocument.DocumentStatusId);

                //Add any initial associated artifacts, specified by the user
                if (remoteDocument.AttachedArtifacts != null && remoteDocument.AttachedArtifacts.Count > 0)
                {
                    foreach (RemoteLinkedArtifact artifactLink in remoteDocument.AttachedArtifacts)
                    {
                        // URL attachments skip the test run image URL rewrite that
                        // Document_AddFile does.
                        attachmentManager.InsertArtifactAssociation(projectId, remoteDocument.AttachmentId.Value, artifactLink.ArtifactId, (Artifact.ArtifactTypeEnum)artifactLink.ArtifactTypeId);
                    }
                }

                //Get the document id. A new one was created.
                int attachmentId = remoteDocument.AttachmentId.Value;
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty fakeArtifactCustomProperty = null;
                // fakeArtifactCustomProperty starts as null and is filled by reference. The
                // following save depends on that instance.
                Dictionary<string, string> dictionary = UpdateFunctions.UpdateCustomPropertyData(ref fakeArtifactCustomProperty, remoteDocument, remoteDocument.ProjectId, Artifact.ArtifactTypeEnum.Document, attachmentId, projectTemplateId);
                //Throws a validation exception containing the errors.
                if (dictionary != null && dictionary.Count > 0)
                {
                    // The document and its links already exist by the time validation errors are
                    // thrown.
                    throw CreateValidationException(dictionary);
                }
                customPropertyManager.ArtifactCustomProperty_Save(fakeArtifactCustomProperty, userId, null, true);

                // Let's send the notifications
                attachmentManager.SendCreationNotification(remoteDocument.ProjectId, attachmentId, fakeArtifactCustomProperty, null);
            }
            catch (Exception exception)
            {
                //Write to the log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrl", exception);
                Logger.Flush();
                //Throw the exception
                throw;
            }

            //Write to the log
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrl");
            Logger.Flush();
            return remoteDocument;
        }

        /// <summary>
        /// This method adds a new version for an existing document attached to a project
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="remoteDocumentVersion">The version of the file to add</param>
        /// <param name="binaryData">The binary contents of the document file</param>
        /// <param name="makeCurrent">Do we make the newly added version, the current version</param>
        /// <exception cref="SoapException" />
        public RemoteDocumentVersion Document_AddFileVersion(RemoteCredentials credentials, int projectId, RemoteDocumentVersion remoteDocumentVersion, byte[] binaryData, bool makeCurrent)
        {
            //Write to the log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFileVersion");

            //Make sure that no version id was specified
            if (remoteDocumentVersion.AttachmentVersionId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentVersionIdNotNull);
            }

            //Verify the authentication
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //First make sure that they have the correct RoleManager membership for the project
            if (!IsAuthorized(credentials, projectId))
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next make sure they have the correct permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Delete))
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            try
            {
                //Update all fields
                AttachmentManager attachmentManager = new AttachmentManager();
                int newAuthorId = userId;
                // When the caller gives no AuthorId, the authenticated user is recorded as author
                // of the version.
                if (remoteDocumentVersion.AuthorId != null)
                {
                    newAuthorId = remoteDocumentVersion.AuthorId.Value;
                }

                //Setup variables for parameters
                String description = null;
                string versionNumber = null;
                // Empty description and version number are passed on as null.
                if (!String.IsNullOrEmpty(remoteDocumentVersion.Description))
                {
                    description = remoteDocumentVersion.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocumentVersion.VersionNumber))
                {
                    versionNumber = remoteDocumentVersion.VersionNumber;
                }

                //Create the version in the provided project
                remoteDocumentVersion.AttachmentVersionId = attachmentManager.InsertVersion(projectId, remoteDocumentVersion.AttachmentId, remoteDocumentVersion.FilenameOrUrl, description, newAuthorId, binaryData, versionNumber, makeCurrent);
            }
            catch (Exception exception)
            {
                //Write to the log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFileVersion", exception);
                Logger.Flush();
                //Throw the exception
                throw;
            }

            //Write to the log
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFileVersion");
            Logger.Flush();
            return remoteDocumentVersion;
        }

        /// <summary>
        /// This method adds a new version for an existing url attached to a project
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="remoteDocumentVersion">The version of the url to add</param>
        /// <param name="makeCurrent">Do we make the newly added version, the current version</param>
        /// <exception cref="SoapException" />
        public RemoteDocumentVersion Document_AddUrlVersion(RemoteCredentials credentials, int projectId, RemoteDocumentVersion remoteDocumentVersion, bool makeCurrent)
        {
            //Write to the log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrlVersion");

            //Make sure that no version id was specified
            if (remoteDocumentVersion.AttachmentVersionId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentVersionIdNotNull);
            }

            //Verify the authentication
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //First make sure that they have the correct RoleManager membership for the project
            if (!IsAuthorized(credentials, projectId))
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next make sure they have the correct permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Delete))
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            try
            {
                //Update all fields
                AttachmentManager attachmentManager = new AttachmentManager();

                //Retrieve the existing attachment to make sure that it exists
                attachmentManager.RetrieveById(remoteDocumentVersion.AttachmentId, true);

                int newAuthorId = userId;
                if (remoteDocumentVersion.AuthorId != null)
                {
                    newAuthorId = remoteDocumentVersion.AuthorId.Value;
                }

                //Setup variables for parameters
                String description = null;
                string versionNumber = null;
                if (!String.IsNullOrEmpty(remoteDocumentVersion.Description))
                {
                    description = remoteDocumentVersion.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocumentVersion.VersionNumber))
                {
                    versionNumber = remoteDocumentVersion.VersionNumber;
                }

                //Create the version in the provided project
                remoteDocumentVersion.AttachmentVersionId = attachmentManager.InsertVersion(projectId, remoteDocumentVersion.AttachmentId, remoteDocumentVersion.FilenameOrUrl, description, newAuthorId, versionNumber, makeCurrent);
            }
            catch (Exception exception)
            {
                //Write to the log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrlVersion", exception);
                Logger.Flush();
                //Throw the exception
                throw;
            }

            //Write to the log
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddUrlVersion");
            Logger.Flush();
            return remoteDocumentVersion;
        }

        #endregion

        #region User Methods

        /// <summary>
        /// Adds a new user to the system, primarily used to create bootstrap accounts for
        /// directory service lookups
        /// </summary>
        public RemoteUser User_Create(RemoteCredentials credentials, RemoteUser remoteUser, string password, string passwordQuestion, string passwordAnswer, int? projectId, int? projectRoleId)
        {
            //Write to the log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create");

            //Make sure that no user id was specified
            if (remoteUser.UserId.HasValue)
            {
                // A caller-supplied user id is rejected before authentication. Ids always come
                // from the membership provider.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_UserIdNotNull);
            }

            //Verify the authentication
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            // Project membership is checked only when both projectId and projectRoleId are
            // supplied. If either is null, the user is created with no project role.
            if (projectId.HasValue && projectRoleId.HasValue)
            {
                if (!IsAuthorized(credentials, projectId.Value))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
            }

            // The admin check comes after the project membership check. A non-admin who is not a
            // member of the given project gets NotConnectedToProject rather than
            // AuthorizationViolation.
            if (!credentials.IsSystemAdmin) // User not a sys admin
            {
                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateUsers);
            }

            try
            {
                //Get a reference to the project manager
                ProjectManager projectManager = new ProjectManager();

                //Get a reference to the membership of the actual user
                MembershipUser membershipUser = Membership.GetUser(remoteUser.UserName);

                //If we found an existing user, just add the project membership
                if (membershipUser != null)
                {
                    //Find the user in the list of users
                    int newUserId = (int)membershipUser.ProviderUserKey;
                    remoteUser.UserId = newUserId;

                    //See if we need to create the project membership record
                    if (projectId.HasValue && projectRoleId.HasValue)
                    {
                        try
                        {
                            // Duplicate membership and constraint violations are swallowed, so
                            // repeating the call for the same user and project does not fail.
                            projectManager.InsertUserMembership(newUserId, projectId.Value, projectRoleId.Value);
                        }
                        catch (Business.ProjectDuplicateMembershipRecordException)
                        {
                            //Ignore
                        }
                        catch (Business.EntityConstraintViolationException)
                        {
                            //Ignore
                        }
                    }

                    //Return the existing user
                    return remoteUser;
                }
                else
                {
                    MembershipCreateStatus createStatus;
                    // The cast requires the configured provider to be SpiraMembershipProvider,
                    // because this overload takes the LDAP DN and RSS token.
                    membershipUser = ((SpiraMembershipProvider)Membership.Provider).CreateUser(remoteUser.UserName, password, remoteUser.EmailAddress, passwordQuestion, passwordAnswer, remoteUser.Approved, remoteUser.LdapDn, remoteUser.RssToken, out createStatus);
                    if (createStatus == MembershipCreateStatus.Success)
                    {
                        // A Success status with no user returned is still treated as a failure.
                        if (membershipUser == null)
                        {
                            String errorMessage = "Unable to create user - " + createStatus.ToString();
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create", errorMessage);
                            Logger.Flush();
                            throw CreateFault(createStatus.ToString(), errorMessage);
                        }

                        //Now add the profile fields
                        ProfileEx profile = new ProfileEx(remoteUser.UserName);
                        profile.FirstName = remoteUser.FirstName;
                        profile.LastName = remoteUser.LastName;
                        profile.MiddleInitial = remoteUser.MiddleInitial;
                        if (projectRoleId.HasValue)
                        {
                            // LastOpenedProjectId is set whenever a role is given. When projectId
                            // is null, this sets it to null.
                            profile.LastOpenedProjectId = projectId;
                        }
                        profile.IsEmailEnabled = true;
                        profile.Department = remoteUser.Department;
                        // The profile's admin flag comes straight from the request, so a system
                        // admin can create other admins here.
                        profile.IsAdmin = remoteUser.Admin;
                        profile.Save();
                    }
                    else if (createStatus == MembershipCreateStatus.DuplicateUserName)
                    {
                        // Another request may have created the same user name between the first
                        // lookup and CreateUser. In that case the existing account is reused and
                        // its profile is left unchanged.
                        membershipUser = Membership.GetUser(remoteUser.UserName);
                    }
                    else
                    {
                        // Any other status, such as an invalid password or duplicate email,
                        // becomes a fault whose code is the enum name.
                        string errorMessage = "Unable to create user - " + createStatus.ToString();
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create", errorMessage);
                        Logger.Flush();
                        throw CreateFault(createStatus.ToString(), errorMessage);
                    }

                    //Find the user in the list of users
                    int newUserId = (int)membershipUser.ProviderUserKey;
                    remoteUser.UserId = newUserId;

                    //See if we need to create the project membership record
                    if (projectId.HasValue && projectRoleId.HasValue)
                    {
                        try
                        {
                            // As in the existing user branch, a membership that is already
                            // present, or a constraint violation, is ignored.
                            projectManager.InsertUserMembership(newUserId, projectId.Value, projectRoleId.Value);
                        }
                        catch (Business.ProjectDuplicateMembershipRecordException)
                        {
                            //Ignore
                        }
                        catch (Business.EntityConstraintViolationException)
                        {
                            //Ignore
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                //Write to the log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create", exception);
                Logger.Flush();
                //Throw the exception
                throw;
            }

            //Write to the log
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Create");
            Logger.Flush();

            return remoteUser;
        }

        /// <summary>
        /// Retrieves the details for a specific user using the user id
        /// </summary>
        public RemoteUser User_RetrieveById(RemoteCredentials credentials, int userId)
        {
            //Write to the log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveById");

            //Verify the authentication
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get a reference to the user manager
            UserManager userManager = new UserManager();

            try
            {
                //Try to retrieve the user
                User user = userManager.GetUserById(userId, false);

                //Create the remote user
                RemoteUser remoteUser = new RemoteUser();
                // Only system admins get the admin-level population of the user details.
                PopulationFunctions.PopulateUser(remoteUser, user, credentials.IsSystemAdmin);

                //Write to the log
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveById");
                Logger.Flush();

                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveById", "Unable to locate requested user", "Application");
                Logger.Flush();
                return null;
            }
        }

        #endregion
    }
}
