/*
 * Exposes document-folder and document operations of the SOAP service: add, update, delete and
 * list folders, fetch one folder or document, and list the documents attached to an artifact.
 * Every operation runs the same gate in the same order: authenticate the credentials, check that
 * the caller may use the project, then, for most operations, check a Document permission (Create,
 * Edit, Delete or View). Only after the gate passes does the work go to AttachmentManager,
 * TemplateManager, CustomPropertyManager or ArtifactLinkManager. PopulationFunctions maps the
 * business entities it returns onto the Remote* data objects. Each method logs on entry and exit,
 * flushes before throwing a fault, logs errors in a catch around the business calls and throws
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Services;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the ElsaLix Document Services
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Creates a folder from the caller's RemoteDocumentFolder and returns the same object with
        /// its new ProjectAttachmentFolderId filled in. The project is read from the folder object,
        /// not from a separate argument, and the caller needs Create permission on documents.
        /// </summary>
        public RemoteDocumentFolder Document_AddFolder(RemoteCredentials credentials, RemoteDocumentFolder remoteDocumentFolder)
        {
            // Each exit path, normal or faulting, is paired with a LogExitingEvent and Flush, so
            // an entry event is always closed in the log.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFolder");

            //Make sure authentication header is passed
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFolder");
                Logger.Flush();

                // CreateFault builds the exception object and the method throws it; the first
                // argument is the fault code the client receives, here SessionNotAuthenticated.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            // Every later check and the insert use this projectId, so a folder object naming
            // another project is gated against that project.
            int projectId = remoteDocumentFolder.ProjectId;
            //Next we need to make sure we're connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFolder");
                Logger.Flush();

                // The project id is formatted into the message so the client can see which project
                // was refused.
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            // Being in the project is not enough to add folders: the caller must also hold Create
            // on the Document artifact type, checked after project access.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFolder");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            //Next we need to make sure that the parent folder actually is in this project, if it is specified
            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                // With no parent id, the null parent goes straight to
                // InsertProjectAttachmentFolder without any lookup or substitution.
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    try
                    {
                        // If the id matches no folder, the lookup throws
                        // ArtifactNotExistsException, which the inner catch below turns into the
                        // same fallback as a foreign parent.
                        ProjectAttachmentFolder parentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
                        // A parent from another project is not rejected but swapped for the target
                        // project's default folder. For example, parent 12 belongs to project 3
                        // while the request is for project 5, so the new folder is created under
                        // project 5's default folder.
                        if (parentFolder.ProjectId != projectId)
                        {
                            //Get the project default folder
                            attachmentManager.GetDefaultProjectFolder(projectId);
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Get the project default folder
                        attachmentManager.GetDefaultProjectFolder(projectId);
                        // A missing parent id gets the same treatment: the new folder lands in the
                        // project's default folder instead of failing.
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                    }
                }

                //Now insert the new folder
                remoteDocumentFolder.ProjectId = projectId;
                // The insert returns the new folder's id. It is written back into the caller's
                // object, which is what the method returns.
                remoteDocumentFolder.ProjectAttachmentFolderId = attachmentManager.InsertProjectAttachmentFolder(remoteDocumentFolder.ProjectId, remoteDocumentFolder.Name, remoteDocumentFolder.ParentProjectAttachmentFolderId);
            }
            catch (Exception exception)
            {
                // Failures from the business layer are logged and rethrown unchanged with throw;
                // so the stack is kept. The retrieval methods instead pass the exception through
                // ConvertExceptions.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFolder", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_AddFolder");
            Logger.Flush();

            return remoteDocumentFolder;
        }

        /// <summary>
        /// Renames and/or moves an existing folder. Only Name and ParentProjectAttachmentFolderId
        /// are copied from the incoming object, and the caller needs Edit permission on documents.
        /// </summary>
        public void Document_UpdateFolder(RemoteCredentials credentials, RemoteDocumentFolder remoteDocumentFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_UpdateFolder");

            //Make sure the folder is specified
            if (!remoteDocumentFolder.ProjectAttachmentFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_UpdateFolder");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_ProjectAttachmentFolderIdMissing);
            }

            //Make sure authentication header is passed
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_UpdateFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next we need to make sure we're connected to the correct project
            int projectId = remoteDocumentFolder.ProjectId;
            // As in the add method, the project comes from the folder object the caller sent, not
            // from the stored folder.
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_UpdateFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            // Editing folders needs Edit on the Document artifact type; a missing right gives the
            // modify-folders authorization fault.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_UpdateFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyDocumentFolders);
            }

            //Next we need to make sure that the parent folder actually is in this project, if it is specified
            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                // The parent is checked the same way as when adding: a parent that is missing or
                // in another project is replaced by the project's default folder before the move.
                if (remoteDocumentFolder.ParentProjectAttachmentFolderId.HasValue)
                {
                    try
                    {
                        ProjectAttachmentFolder parentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ParentProjectAttachmentFolderId.Value);
                        if (parentFolder.ProjectId != projectId)
                        {
                            //Get the project default folder
                            attachmentManager.GetDefaultProjectFolder(projectId);
                            remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Get the project default folder
                        attachmentManager.GetDefaultProjectFolder(projectId);
                        remoteDocumentFolder.ParentProjectAttachmentFolderId = attachmentManager.GetDefaultProjectFolder(projectId);
                    }
                }

                // The folder being updated is loaded by id. It must belong to the project that
                // passed the authorization checks, or the update is refused.
                ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById(remoteDocumentFolder.ProjectAttachmentFolderId.Value);
                if (projectAttachmentFolder.ProjectId != projectId)
                {
                    // This fault is thrown inside the try, so the catch below logs it as an error
                    // before it reaches the client.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // StartTracking is called before the two assignments, so the name and parent edits
                // are made while tracking is on, ahead of UpdateFolder.
                projectAttachmentFolder.StartTracking();
                // Only the name and the (possibly substituted) parent id are applied; other values
                // on the incoming object have no effect on the stored folder.
                projectAttachmentFolder.Name = remoteDocumentFolder.Name;
                projectAttachmentFolder.ParentProjectAttachmentFolderId = remoteDocumentFolder.ParentProjectAttachmentFolderId;
                attachmentManager.UpdateFolder(projectAttachmentFolder);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_UpdateFolder", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_UpdateFolder");
            Logger.Flush();
        }

        /// <summary>
        /// Deletes one folder. Project and folder ids come as separate arguments, and the caller
        /// needs Delete permission on documents.
        /// </summary>
        public void Document_DeleteFolder(RemoteCredentials credentials, int projectId, int projectAttachmentFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFolder");

            //Make sure authentication header is passed
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next we need to make sure we're connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            // Deleting needs Delete on the Document artifact type, checked after project access.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteDocuments);
            }

            //Next we need to make sure that the folder the folder belongs to the project
            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                // The folder is loaded first so its project can be compared with projectId. An
                // unknown id makes RetrieveFolderById throw, and the catch logs and rethrows that
                // exception.
                ProjectAttachmentFolder projectAttachmentFolder = attachmentManager.RetrieveFolderById(projectAttachmentFolderId);
                if (projectAttachmentFolder.ProjectId != projectId)
                {
                    // A folder from another project is refused with ItemNotBelongToProject before
                    // DeleteFolder is called.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // DeleteFolder gets both ids; the ownership check above has already confirmed they
                // agree.
                attachmentManager.DeleteFolder(projectId, projectAttachmentFolderId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFolder", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_DeleteFolder");
            Logger.Flush();
        }

        /// <summary>
        /// Returns every folder of the project as flat RemoteDocumentFolder objects, in the order
        /// AttachmentManager returns them. Only authentication and project access are checked here;
        /// no Document permission is tested.
        /// </summary>
        public List<RemoteDocumentFolder> Document_RetrieveFolders(RemoteCredentials credentials, int projectId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolders");

            //Make sure authentication header is passed
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next we need to make sure we're connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            try
            {
                // The hierarchy entries from RetrieveFoldersByProjectId are mapped one by one. An
                // empty project gives an empty list, not null.
                List<ProjectAttachmentFolderHierarchy> projectAttachmentFolders = new AttachmentManager().RetrieveFoldersByProjectId(projectId);
                List<RemoteDocumentFolder> remoteDocumentFolders = new List<RemoteDocumentFolder>();
                foreach (ProjectAttachmentFolderHierarchy projectAttachmentFolder in projectAttachmentFolders)
                {
                    RemoteDocumentFolder remoteDocumentFolder = new RemoteDocumentFolder();
                    // This PopulateDocumentFolder overload takes a
                    // ProjectAttachmentFolderHierarchy, unlike the ProjectAttachmentFolder
                    // overload used in the other folder lookups.
                    PopulationFunctions.PopulateDocumentFolder(remoteDocumentFolder, projectAttachmentFolder);
                    remoteDocumentFolders.Add(remoteDocumentFolder);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolders");
                Logger.Flush();
                return remoteDocumentFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolders", exception);
                // ConvertExceptions turns the logged exception into the exception that is thrown
                // to the client, unlike the plain rethrow in the add, update and delete methods.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Lists the folders under one parent in a project. parentFolderId is nullable and goes to
        /// RetrieveFoldersByParentId as is, null included, with no check that the parent belongs to
        /// the project.
        /// </summary>
        public List<RemoteDocumentFolder> Document_RetrieveFoldersByParentFolderId(RemoteCredentials credentials, int projectId, int? parentFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFoldersByParentFolderId");

            //Make sure authentication header is passed
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFoldersByParentFolderId");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next we need to make sure we're connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFoldersByParentFolderId");
                Logger.Flush();
                // Only project access gates this lookup; as with the full folder list, no Document
                // permission is checked.
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            try
            {
                // Each returned ProjectAttachmentFolder is copied into a new RemoteDocumentFolder;
                // no matches give an empty list.
                List<ProjectAttachmentFolder> projectAttachmentFolders = new AttachmentManager().RetrieveFoldersByParentId(projectId, parentFolderId);
                List<RemoteDocumentFolder> remoteDocumentFolders = new List<RemoteDocumentFolder>();
                foreach (ProjectAttachmentFolder projectAttachmentFolder in projectAttachmentFolders)
                {
                    RemoteDocumentFolder remoteDocumentFolder = new RemoteDocumentFolder();
                    PopulationFunctions.PopulateDocumentFolder(remoteDocumentFolder, projectAttachmentFolder);
                    remoteDocumentFolders.Add(remoteDocumentFolder);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFoldersByParentFolderId");
                Logger.Flush();
                return remoteDocumentFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFoldersByParentFolderId", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Fetches one folder by id, but only if it belongs to projectId; only project access is
        /// checked, not a Document permission.
        /// </summary>
        public RemoteDocumentFolder Document_RetrieveFolderById(RemoteCredentials credentials, int projectId, int folderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolderById");

            //Make sure authentication header is passed
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next we need to make sure we're connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            try
            {
                // An unknown folderId throws from RetrieveFolderById and comes out through the
                // catch and ConvertExceptions, not as a null result.
                ProjectAttachmentFolder projectAttachmentFolder = new AttachmentManager().RetrieveFolderById(folderId);
                if (projectAttachmentFolder.ProjectId != projectId)
                {
                    // The ownership fault is thrown inside the try, so it is also logged as an
                    // error and passed through ConvertExceptions.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                RemoteDocumentFolder remoteDocumentFolder = new RemoteDocumentFolder();
                PopulationFunctions.PopulateDocumentFolder(remoteDocumentFolder, projectAttachmentFolder);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolderById");
                return remoteDocumentFolder;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveFolderById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns one document with its custom properties, all its versions and the artifacts it
        /// is attached to. A document that does not exist gives null rather than a fault.
        /// </summary>
        public RemoteDocument Document_RetrieveById(RemoteCredentials credentials, int projectId, int attachmentId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveById");

            //Make sure authentication header is passed
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next we need to make sure we're connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Check that we have permission to view the artifact
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {

                TemplateManager templateManager = new TemplateManager();
                // The project's template id is needed because the custom property lookup below is
                // keyed by project template as well as project.
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;

                AttachmentManager attachmentManager = new AttachmentManager();
                // RetrieveForProjectById2 loads the document view for this project and attachment
                // id. When no matching document exists, the ArtifactNotExistsException handler
                // below logs a warning and returns null.
                ProjectAttachmentView remoteDocumentData = attachmentManager.RetrieveForProjectById2(projectId, attachmentId);

                //Get the custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Custom property values are read for the same attachment id under the Document
                // artifact type, using the template id found above.
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, attachmentId, Artifact.ArtifactTypeEnum.Document, true);

                //Populate the document object
                RemoteDocument remoteDocument = new RemoteDocument();
                // Base fields are populated first, then the custom properties are layered onto the
                // same RemoteDocument.
                PopulationFunctions.PopulateDocument(remoteDocument, remoteDocumentData);
                PopulationFunctions.PopulateCustomProperties(remoteDocument, artifactCustomProperty);

                //Get the different versions and populate as well
                List<AttachmentVersionView> projectAttachmentVersions = attachmentManager.RetrieveVersions(attachmentId);
                // Versions is always set, to an empty list when RetrieveVersions returns nothing,
                // so clients can iterate it without a null check.
                remoteDocument.Versions = new List<RemoteDocumentVersion>();
                foreach (AttachmentVersionView projectAttachmentVersion in projectAttachmentVersions)
                {
                    RemoteDocumentVersion remoteDocumentVersion = new RemoteDocumentVersion();
                    PopulationFunctions.PopulateDocumentVersion(remoteDocumentVersion, projectAttachmentVersion);
                    remoteDocument.Versions.Add(remoteDocumentVersion);
                }

                //Get any artifacts this document is attached to
                List<ArtifactAttachmentView> artifactAttachments = new ArtifactLinkManager().RetrieveByAttachmentId(projectId, attachmentId);
                // AttachedArtifacts is only created when at least one link exists, so it is left
                // at whatever RemoteDocument sets it to when the document is attached to nothing.
                if (artifactAttachments != null && artifactAttachments.Count > 0)
                {
                    remoteDocument.AttachedArtifacts = new List<RemoteLinkedArtifact>();
                    foreach (ArtifactAttachmentView artifactAttachment in artifactAttachments)
                    {
                        RemoteLinkedArtifact remoteLinkedArtifact = new RemoteLinkedArtifact();
                        // Each link record becomes a RemoteLinkedArtifact via
                        // PopulateArtifactAttachment, in the order ArtifactLinkManager returns
                        // them.
                        PopulationFunctions.PopulateArtifactAttachment(remoteLinkedArtifact, artifactAttachment);
                        remoteDocument.AttachedArtifacts.Add(remoteLinkedArtifact);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveById");
                Logger.Flush();
                return remoteDocument;
            }
            catch (ArtifactNotExistsException)
            {
                // A missing document is logged as a warning, not an error, since the method treats
                // it as a normal not-found case.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveById", Resources.Messages.Services_DocumentNotFound);
                Logger.Flush();

                // Any ArtifactNotExistsException from the calls in the try, not only the first
                // lookup, ends here and yields null.
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveById", exception);
                // Every other failure is logged as an error and converted for the client by
                // ConvertExceptions.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Lists the documents attached to one artifact of any type, filtered and sorted as
        /// requested. Every match is returned with its custom properties; paging is not offered.
        /// </summary>
        public List<RemoteDocument> Document_RetrieveForArtifact(RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForArtifact");

            //Make sure the sort mode and specifier have been passed
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Make sure authentication header is passed
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next we need to make sure we're connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Check that we have permission to view the artifact
            if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //SECURITY: Make sure they have permission to view the document folders i.e. user is a participant
            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;
            // A second View check covers the Document type itself, so seeing the parent artifact
            // does not on its own expose its documents.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                // The template id is only used to load the Document custom property definitions
                // below.
                TemplateManager templateManager = new TemplateManager();
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;

                //Convert the filters, sorts and search query. If no filters, still need to init hashtable
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Get the matching artifacts
                AttachmentManager attachmentManager = new AttachmentManager();

                // The sort property and direction come from remoteSort. The two numeric arguments
                // are fixed at 1 and int.MaxValue, so the client cannot choose a range here.
                List<ProjectAttachmentView> remoteDocuments = attachmentManager.RetrieveByArtifactId(projectId, artifactId, artifactType, remoteSort.PropertyName, remoteSort.SortAscending, 1, int.MaxValue, filters);
                // The custom property definitions for documents are fetched once per call and
                // shared by every row in the loop, not looked up per document.
                List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false);

                List<RemoteDocument> remoteResults = new List<RemoteDocument>();
                foreach (ProjectAttachmentView remoteDocument in remoteDocuments)
                {
                    RemoteDocument remoteResult = new RemoteDocument();
                    PopulationFunctions.PopulateDocument(remoteResult, remoteDocument);
                    // This PopulateCustomProperties overload reads values from the
                    // ProjectAttachmentView row itself, using the shared definitions to map them
                    // onto the remote object.
                    PopulationFunctions.PopulateCustomProperties(remoteResult, remoteDocument, customProperties);
                    remoteResults.Add(remoteResult);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForArtifact");
                Logger.Flush();
                return remoteResults;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Document_RetrieveForArtifact", exception);
                // Failures, including faults raised inside the try, are logged and passed through
                // ConvertExceptions before reaching the client.
                throw ConvertExceptions(exception);
            }
        }
    }
}
