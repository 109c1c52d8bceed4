using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using System.Web;
using System.Net;
using System.ServiceModel.Description;

using RoleEnum = Branonor.ElsaLix.DataModel.ProjectRole.RoleEnum;
using PermissionEnum = Branonor.ElsaLix.DataModel.Project.PermissionEnum;
using Resources;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;

using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Adds a new document in binary format (file)
        /// </summary>
        /// <param name="project_id">The id of the project the document will be created in</param>
        /// <param name="filename">The name that the document will be given (with extension)</param>
        /// <param name="document_type_id">The id of the document type it belongs to</param>
        /// <param name="tags">The tags (strings) to associate with the document</param>
        /// <param name="binaryData">The binary content</param>
        /// <param name="folder_id">The document folder</param>
        /// <param name="artifact_type_id">The type of artifact linked to (e.g. Requirements)</param>
        /// <param name="artifact_id">The artifact to assigned to</param>
        /// <remarks>This call requires the user has the document permission</remarks>
        public RemoteDocument Document_AddFile(string project_id, string filename, string tags, string folder_id, string document_type_id, string artifact_type_id, string artifact_id, byte[] binaryData)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFile");

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFile");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // IsAuthenticated alone does not guarantee a user id. Both checks are needed before
            // .Value, which would otherwise throw InvalidOperationException instead of returning
            // 401.
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFile");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Get parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Optional ids come back as null when the argument is absent. project_id, by contrast,
            // is required and converted as a non-nullable int.
            int? folderId = RestUtils.ConvertToInt32Nullable(folder_id, "folder_id");
            int? documentTypeId = RestUtils.ConvertToInt32Nullable(document_type_id, "document_type_id");
            int? artifactTypeId = RestUtils.ConvertToInt32Nullable(artifact_type_id, "artifact_type_id");
            int? artifactId1 = RestUtils.ConvertToInt32Nullable(artifact_id, "artifact_id");

            //Verify that the user is a member of this project
            ProjectManager pManager = new ProjectManager();
            List<ProjectForUserView> projects = pManager.RetrieveForUser(userId);
            // Membership is checked against the user's full project list before the role
            // permission check. A non-member gets the project-specific 401 message, and the
            // permission check is never reached.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFile");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is an editor (or higher) in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, PermissionEnum.AddEdit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFile");
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocuments, HttpStatusCode.Unauthorized);
            }

            // Only the work below is wrapped. The authorization faults above are thrown outside
            // the try, so they are neither logged as errors nor rewrapped.
            try
            {
                //Get the authenticated user
                int creatorId = this.AuthenticatedUserId.Value;

                string filenameAbsoluteUrl = null;
                string versionNumber = null;
                // An empty tag string is turned into null, so an empty value and an omitted value
                // are stored the same way.
                if (String.IsNullOrEmpty(tags))
                {
                    tags = null;
                }
                Artifact.ArtifactTypeEnum artifactType = Artifact.ArtifactTypeEnum.None;
                if (artifactTypeId.HasValue)
                {
                    // The integer is cast straight to the enum with no range check. An id that
                    // matches no defined member still passes through to Insert as an undefined
                    // enum value.
                    artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId.Value;
                }

                AttachmentManager attachmentManager = new AttachmentManager();
                // The arguments are positional and many share a type: filename and
                // filenameAbsoluteUrl are both strings, and artifactId1 and documentTypeId are
                // both int?. Reordering them would compile but store the values in the wrong
                // fields. The trailing null is passed unconditionally.
                int attachmentId = attachmentManager.Insert(projectId, filename, filenameAbsoluteUrl, creatorId, binaryData, artifactId1, artifactType, versionNumber, tags, documentTypeId, folderId, null);

                //Handle scenario where uploading screenshot to test run step
                if (artifactType == Artifact.ArtifactTypeEnum.TestRun && TestRunManager.IsDescriptionGuidUrl(filenameAbsoluteUrl) && artifactId1.HasValue)
                {
                    TestRunManager trManager = new TestRunManager();
                    trManager.TestRun_UpdateAttachmentImgUrls(projectId, artifactId1.Value, filenameAbsoluteUrl, attachmentId);
                }

                // The new row is read back through the project-scoped view so the response carries
                // server-assigned fields rather than only the request values.
                ProjectAttachmentView attachmentView  = attachmentManager.RetrieveForProjectById2(projectId, attachmentId);
                RemoteDocument remoteDocument = new RemoteDocument();
                PopulationFunctions.PopulateDocument(remoteDocument, attachmentView);

                //Send a web-hook notification
                attachmentManager.SendCreationNotification(projectId, remoteDocument.AttachmentId.Value);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFile");
                Logger.Flush();
                return remoteDocument;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFile", exception);
                Logger.Flush();
                // A bare throw keeps the original stack trace and the exception type, so a
                // WebFaultException raised inside reaches the client unchanged.
                throw;
            }
        }

        /// <summary>
        /// Adds a new document in URL link format
        /// </summary>
        /// <param name="project_id">The id of the project the document will be created in</param>
        /// <param name="url">The url that the document links to</param>
        /// <param name="document_type_id">The id of the document type it belongs to</param>
        /// <param name="tags">The tags (strings) to associate with the document</param>
        /// <param name="folder_id">The document folder</param>
        /// <param name="artifact_type_id">The type of artifact linked to (e.g. Requirements)</param>
        /// <param name="artifact_id">The artifact to assigned to</param>
        /// <remarks>This call requires the user has the document permission</remarks>
        public RemoteDocument Document_AddUrl(string project_id, string url, string tags, string folder_id, string document_type_id, string artifact_type_id, string artifact_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrl");

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrl");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrl");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Get parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int? folderId = RestUtils.ConvertToInt32Nullable(folder_id, "folder_id");
            int? documentTypeId = RestUtils.ConvertToInt32Nullable(document_type_id, "document_type_id");
            int? artifactTypeId = RestUtils.ConvertToInt32Nullable(artifact_type_id, "artifact_type_id");
            int? artifactId1 = RestUtils.ConvertToInt32Nullable(artifact_id, "artifact_id");

            //Verify that the user is a member of this project
            ProjectManager pManager = new ProjectManager();
            List<ProjectForUserView> projects = pManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrl");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is an editor (or higher) in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, PermissionEnum.AddEdit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrl");
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the authenticated user
                int creatorId = this.AuthenticatedUserId.Value;

                string filenameAbsoluteUrl = null;
                string versionNumber = null;
                if (String.IsNullOrEmpty(tags))
                {
                    tags = null;
                }
                Artifact.ArtifactTypeEnum artifactType = Artifact.ArtifactTypeEnum.None;
                if (artifactTypeId.HasValue)
                {
                    artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId.Value;
                }

                AttachmentManager attachmentManager = new AttachmentManager();
                // This overload has no binary content, which marks the attachment as a link. The
                // url takes the filename position, so swapping it with filenameAbsoluteUrl would
                // store the link in the wrong column.
                int attachmentId = attachmentManager.Insert(projectId, url, filenameAbsoluteUrl, creatorId, artifactId1, artifactType, versionNumber, tags, documentTypeId, folderId, null);
                ProjectAttachmentView attachmentView = attachmentManager.RetrieveForProjectById2(projectId, attachmentId);
                RemoteDocument remoteDocument = new RemoteDocument();
                PopulationFunctions.PopulateDocument(remoteDocument, attachmentView);

                //Send a web-hook notification
                attachmentManager.SendCreationNotification(projectId, remoteDocument.AttachmentId.Value);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrl");
                Logger.Flush();
                return remoteDocument;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrl", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new version of an existing document in binary format (file)
        /// Note this results in the document having a different id.
        /// Old versions of a document can still be accessed (they're read-only)
        /// </summary>
        /// <param name="project_id">The id of the project the document is in</param>
        /// <param name="document_id">The id of the document that the new version belongs to</param>
        /// <param name="filename">The name that the new document version will be given (with file extension)</param>
        /// <param name="version">The version number of the new version</param>
        /// <param name="make_current">Do we want to make the version the new current (otherwise it replaces the last version)</param>
        /// <param name="binaryData">The binary content</param>
        /// <remarks>This call requires the user has the document permission</remarks>
        public int Document_AddFileVersion(string project_id, string document_id, string filename, string version, string make_current, byte[] binaryData)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFileVersion");

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFileVersion");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFileVersion");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Get parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // document_id is required. A missing or non-numeric value fails conversion before any
            // membership check runs.
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");
            // make_current is required. Per the parameter docs, false replaces the last version
            // instead of adding a new current one.
            bool makeCurrent = RestUtils.ConvertToBoolean(make_current, "make_current");

            //Verify that the user is a member of this project
            ProjectManager pManager = new ProjectManager();
            List<ProjectForUserView> projects = pManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFileVersion");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is an editor (or higher) in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, PermissionEnum.AddEdit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFileVersion");
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Get the authenticated user
                int creatorId = this.AuthenticatedUserId.Value;

                string documentFilenameAbsoluteUrl = null;
                // An empty version string is turned into null, so an omitted version and "" both
                // reach InsertVersion as null.
                if (String.IsNullOrEmpty(version))
                {
                    version = null;
                }

                // The id returned is the id that InsertVersion yields for the new version. Per the
                // summary, the document may then be addressed by a different id, so callers should
                // keep this value rather than the document_id they sent.
                int attachmentId = attachmentManager.InsertVersion(projectId, documentId, filename, documentFilenameAbsoluteUrl, creatorId, binaryData, version, makeCurrent);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFileVersion");
                Logger.Flush();
                return attachmentId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddFileVersion", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new version of an existing URL link document
        /// Note this results in the document having a different id.
        /// Old versions of a document can still be accessed (they're read-only)
        /// </summary>
        /// <param name="project_id">The id of the project the document is in</param>
        /// <param name="document_id">The id of the document that the new version belongs to</param>
        /// <param name="url">The url the document links to</param>
        /// <param name="version">The version number of the new version</param>
        /// <param name="make_current">Do we want to make the version the new current (otherwise it replaces the last version)</param>
        /// <remarks>This call requires the user has the document permission</remarks>
        public int Document_AddUrlVersion(string project_id, string document_id, string url, string version, string make_current)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrlVersion");

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrlVersion");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrlVersion");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Get parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");
            bool makeCurrent = RestUtils.ConvertToBoolean(make_current, "make_current");

            //Verify that the user is a member of this project
            ProjectManager pManager = new ProjectManager();
            List<ProjectForUserView> projects = pManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrlVersion");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is an editor (or higher) in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, PermissionEnum.AddEdit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrlVersion");
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Get the authenticated user
                int creatorId = this.AuthenticatedUserId.Value;

                string documentFilenameAbsoluteUrl = null;
                // An empty version string is turned into null, matching the file-version call.
                if (String.IsNullOrEmpty(version))
                {
                    version = null;
                }

                // The URL goes in the filename slot, and documentFilenameAbsoluteUrl is always
                // null here. The file overload differs only by the binaryData argument, so
                // argument order must match that overload's parameter list.
                int attachmentId = attachmentManager.InsertVersion(projectId, documentId, url, documentFilenameAbsoluteUrl, creatorId, version, makeCurrent);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrlVersion");
                Logger.Flush();
                return attachmentId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_AddUrlVersion", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Deletes an existing document that is no longer required
        /// </summary>
        /// <param name="project_id">The id of the project to delete from</param>
        /// <param name="document_id">The id of document to be deleted</param>
        /// <remarks>
        /// This method requires the user has the delete documents permission.
        /// </remarks>
        public void Document_Delete(string project_id, string document_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Delete");

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Get parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

            //Verify that the user is a member of this project
            ProjectManager pManager = new ProjectManager();
            List<ProjectForUserView> projects = pManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is an administrator in the project (need delete permissions)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedDeleteDocuments, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                //Delete the document
                attachmentManager.Delete(projectId, documentId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Delete", exception);
                Logger.Flush();
                throw;
            }

            // The exit log sits after the try/catch because this method has no return value inside
            // the try. On failure, only the error event is logged.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Delete");
            Logger.Flush();

        }

        /// <summary>
        /// Retrieves all the documents in a project
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve the documents for</param>
        /// <returns>Array of remote documents</returns>
        /// <remarks>Requires the user to be a member of the project</remarks>
        /// <exception cref="WebFaultException">Thrown if the user is not a member of the project</exception>
        public List<RemoteDocument> Document_Retrieve1(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve1");

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Get parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user is a member of this project
            ProjectManager pManager = new ProjectManager();
            List<ProjectForUserView> projects = pManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user can view documents in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the template associated with the project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Get the first page of documents, sorted by upload date
                AttachmentManager attachmentManager = new AttachmentManager();
                // Only the first page is returned: page 1, DEFAULT_PAGINATION_SIZE rows, sorted by
                // UploadDate with false as the sort-ascending flag. A project with more documents
                // than one page holds gets a truncated list, and the caller has no paging argument
                // to ask for the rest.
                List<ProjectAttachmentView> attachments = attachmentManager.RetrieveForProject(projectId, null, "UploadDate", false, 1, DEFAULT_PAGINATION_SIZE, null, 0D);

                //Get the custom property definitions for documents
                List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                //Populate the API data objects
                List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
                foreach (ProjectAttachmentView attachment in attachments)
                {
                    RemoteDocument remoteDocument = new RemoteDocument();
                    PopulationFunctions.PopulateDocument(remoteDocument, attachment);
                    // Custom properties are filled after the standard fields, from the same
                    // attachment row, using the template's definitions.
                    PopulationFunctions.PopulateCustomProperties(remoteDocument, attachment, customProperties);
                    remoteDocuments.Add(remoteDocument);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve1");
                Logger.Flush();
                return remoteDocuments;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_Retrieve1", exception);
                // Unlike the other document calls, this one does not rethrow. Any failure,
                // including a database error, reaches the client as 400 Bad Request carrying the
                // exception message, and it is not flushed to the log here.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
    }
}
