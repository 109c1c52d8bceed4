using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    using Branonor.ElsaLix.Business;
    using Branonor.ElsaLix.Common;
    using Branonor.ElsaLix.DataModel;
    using System.Collections;
    using System.ServiceModel.Web;
    using System.Net;
    using System.Linq;
    using System.IO;
    using Branonor.ElsaLix.Web.Services.Rest;

    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Retrieves multiple documents from the system (paginated)
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of documents</returns>
        public List<DataObjects.RemoteDocument> Document_Retrieve1(string project_id)
        {
            //Log the entry
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve1");

            //First verify that the user is authenticated
            if (!IsAuthenticated)
            {
                // The exit is logged and flushed before throwing so the log pairs each entry with
                // an exit even when authentication fails.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            // A request can pass IsAuthenticated yet have no user id. It is refused the same way,
            // because the membership lookup below needs the id.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First verify that the specified project exists and that the user has authorization to access it

            //Convert the string inputs to their real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Retrieve the projects the user is a member of and make sure the requested project is in the list
            ProjectManager projectManager = new ProjectManager();
            // Membership comes from the full list of the user's projects. A project id that does
            // not exist and one the user does not belong to give the same 401, so the caller
            // cannot tell them apart.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            bool projectFound = projects.Any(p => p.ProjectId == projectId);
            if (!projectFound)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that the current user has permission to access the specified project and artifact type
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //If we've got this far then the user is authenticated and authorized
            try
            {
                //Get the project's template
                TemplateManager templateManager = new TemplateManager();
                // The template supplies the custom property definitions. Documents in the project
                // share that template's fields.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the first page of documents
                AttachmentManager attachmentManager = new AttachmentManager();
                // The first page uses fixed paging: it starts at row 1, takes
                // DEFAULT_PAGINATION_SIZE rows, uses no folder (null) and no filters, and orders
                // on UploadDate with the flag set to false. The other listings pass true and the
                // caller's sort field.
                List<ProjectAttachmentView> projectAttachments = attachmentManager.RetrieveForProject(projectId, null, "UploadDate", false, 1, DEFAULT_PAGINATION_SIZE);

                //Next we need to retrieve the custom properties used by documents in this project
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Definitions are loaded once for the whole page and applied to each row, instead
                // of being fetched per document.
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                //Next we need to convert the data objects to the serializable proxy objects
                List<DataObjects.RemoteDocument> documents = new List<DataObjects.RemoteDocument>();
                // Each row is copied into the serializable proxy type. An empty page gives an
                // empty list, not an error.
                foreach (ProjectAttachmentView projectAttachment in projectAttachments)
                {
                    DataObjects.RemoteDocument document = new DataObjects.RemoteDocument();
                    DataObjects.PopulationFunctions.PopulateDocument(document, projectAttachment);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(document, projectAttachment, customProperties);
                    documents.Add(document);
                }

                //Log the exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve1");
                // Flushing before return makes sure the buffered log entries are written for
                // successful calls too.
                Logger.Flush();

                return documents;
            }
            catch (Exception exception)
            {
                // Every failure after the authorization checks, including a project with no
                // template, is returned as a 400 carrying the exception message.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve1", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves multiple documents from the system (sortable/paginated/filtered)
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="start_row">The number of the first row you want to retrieve (for pagination)</param>
        /// <param name="number_rows">The number of rows you want to retrieve (for pagination)</param>
        /// <param name="sort_by">The name of the field you want to sort by (defaults to filename)</param>
        /// <param name="remoteFilters">The field/value pairs you want to filter the results by</param>
        /// <returns>List of documents</returns>
        public List<DataObjects.RemoteDocument> Document_Retrieve2(string project_id, string start_row, string number_rows, string sort_by, List<DataObjects.RemoteFilter> remoteFilters)
        {
            //Log the entry
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve2");

            //First verify that the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First verify that the specified project exists and that the user has authorization to access it

            //Convert the string inputs to their real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // These conversions run before the membership check and outside the try block. A
            // malformed start_row or number_rows is therefore reported before membership is
            // checked, and the generic catch below never turns it into a 400.
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
            // A null or empty sort_by falls back to "Filename". Any other value is trimmed and
            // passed on as given, so a whitespace-only value becomes an empty string rather than
            // the default.
            string sortBy = String.IsNullOrEmpty(sort_by) ? "Filename" : sort_by.Trim();

            //Retrieve the projects the user is a member of and make sure the requested project is in the list
            ProjectManager projectManager = new ProjectManager();
            // Same membership rule: an unknown project and a foreign project both yield 401.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            bool projectFound = projects.Any(p => p.ProjectId == projectId);
            if (!projectFound)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve2");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that the current user has permission to access the specified project and artifact type
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve2");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //If we've got this far then the user is authenticated and authorized
            try
            {
                //Get the project's template
                TemplateManager templateManager = new TemplateManager();
                // The template id is needed before the definitions can be loaded.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Convert the filters to a hashtable
                Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

                //Retrieve the requested page of documents
                AttachmentManager attachmentManager = new AttachmentManager();
                // startRow and numberRows go through unchanged, so their range is whatever the
                // attachment manager accepts.
                List<ProjectAttachmentView> projectAttachments = attachmentManager.RetrieveForProject(projectId, null, sortBy, true, startRow, numberRows, filters);

                //Next we need to retrieve the custom properties used by documents in this project
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definitions are shared by every row on the page.
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                //Next we need to convert the data objects to the serializable proxy objects
                List<DataObjects.RemoteDocument> documents = new List<DataObjects.RemoteDocument>();
                foreach (ProjectAttachmentView projectAttachment in projectAttachments)
                {
                    DataObjects.RemoteDocument document = new DataObjects.RemoteDocument();
                    DataObjects.PopulationFunctions.PopulateDocument(document, projectAttachment);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(document, projectAttachment, customProperties);
                    documents.Add(document);
                }

                //Log the exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve2");
                Logger.Flush();

                return documents;
            }
            catch (Exception exception)
            {
                // As in the other listings, any failure while fetching or converting becomes a 400
                // with the exception message.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_Retrieve2", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves multiple documents from the system (sortable/paginated/filtered) and a selected folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="folder_id">The ID of the folder</param>
        /// <param name="start_row">The number of the first row you want to retrieve (for pagination)</param>
        /// <param name="number_rows">The number of rows you want to retrieve (for pagination)</param>
        /// <param name="sort_by">The name of the field you want to sort by (defaults to filename)</param>
        /// <param name="remoteFilters">The field/value pairs you want to filter the results by</param>
        /// <returns>List of documents</returns>
        public List<DataObjects.RemoteDocument> Document_RetrieveForFolder(string project_id, string folder_id, string start_row, string number_rows, string sort_by, List<DataObjects.RemoteFilter> remoteFilters)
        {
            //Log the entry
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForFolder");

            //First verify that the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First verify that the specified project exists and that the user has authorization to access it

            //Convert the string inputs to their real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
            // The folder id is converted like the other ids. It must be a whole number because the
            // folder filter is passed as an int, not as null as in the unfiltered listing.
            int folderId = RestUtils.ConvertToInt32(folder_id, "folder_id");
            // The same sort default as the unfiltered listing applies here: "Filename" only when
            // sort_by is null or empty, otherwise the trimmed value.
            string sortBy = String.IsNullOrEmpty(sort_by) ? "Filename" : sort_by.Trim();

            //Retrieve the projects the user is a member of and make sure the requested project is in the list
            ProjectManager projectManager = new ProjectManager();
            // Same membership rule: an unknown project and a foreign project both yield 401.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            bool projectFound = projects.Any(p => p.ProjectId == projectId);
            if (!projectFound)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that the current user has permission to access the specified project and artifact type
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //If we've got this far then the user is authenticated and authorized
            try
            {
                //Get the project's template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Convert the filters to a hashtable
                Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

                //Retrieve the requested page of documents in the folder
                AttachmentManager attachmentManager = new AttachmentManager();
                // The folder id narrows the same paged, sorted and filtered query used for the
                // whole project.
                List<ProjectAttachmentView> projectAttachments = attachmentManager.RetrieveForProject(projectId, folderId, sortBy, true, startRow, numberRows, filters);

                //Next we need to retrieve the custom properties used by documents in this project
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definitions are shared by every row on the page.
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                //Next we need to convert the data objects to the serializable proxy objects
                List<DataObjects.RemoteDocument> documents = new List<DataObjects.RemoteDocument>();
                foreach (ProjectAttachmentView projectAttachment in projectAttachments)
                {
                    DataObjects.RemoteDocument document = new DataObjects.RemoteDocument();
                    DataObjects.PopulationFunctions.PopulateDocument(document, projectAttachment);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(document, projectAttachment, customProperties);
                    documents.Add(document);
                }

                //Log the exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForFolder");
                Logger.Flush();

                return documents;
            }
            catch (Exception exception)
            {
                // As in the other listings, any failure while fetching or converting becomes a 400
                // with the exception message.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForFolder", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a single document by its id
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The ID of the document</param>
        /// <returns>The populated document</returns>
        public DataObjects.RemoteDocument Document_RetrieveById(string project_id, string document_id)
        {
            //Log the entry
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveById");

            //First verify that the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First verify that the specified project exists and that the user has authorization to access it

            //Convert the string inputs to their real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // document_id becomes the attachment id, because documents are stored as project
            // attachments.
            int attachmentId = RestUtils.ConvertToInt32(document_id, "document_id");

            //Retrieve the projects the user is a member of and make sure the requested project is in the list
            ProjectManager projectManager = new ProjectManager();
            // Same membership rule: an unknown project and a foreign project both yield 401.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            bool projectFound = projects.Any(p => p.ProjectId == projectId);
            if (!projectFound)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that the current user has permission to access the specified project and artifact type
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //If we've got this far then the user is authenticated and authorized
            try
            {
                //Get the project's template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the document
                AttachmentManager attachmentManager = new AttachmentManager();
                // The lookup is scoped to the project as well as the id. If this or the custom
                // property lookup throws ArtifactNotExistsException, the caller gets a 404 from
                // the catch below.
                ProjectAttachmentView projectAttachment = attachmentManager.RetrieveForProjectById2(projectId, attachmentId);

                //Next we need to retrieve the custom properties used by documents in this project
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // This call fetches the stored values for this one document, not the list of
                // definitions used in the listings. The matching overload of
                // PopulateCustomProperties takes the values without the attachment view.
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, attachmentId, Artifact.ArtifactTypeEnum.Document, true, null);

                //Next we need to convert the data objects to the serializable proxy objects
                DataObjects.RemoteDocument document = new DataObjects.RemoteDocument();
                DataObjects.PopulationFunctions.PopulateDocument(document, projectAttachment);
                DataObjects.PopulationFunctions.PopulateCustomProperties(document, customProperties);

                //Retrieve the versions
                List<AttachmentVersionView> attachmentVersions = attachmentManager.RetrieveVersions(attachmentId);
                // Versions is always set, so a document without versions returns an empty list,
                // not a missing field.
                document.Versions = new List<DataObjects.RemoteDocumentVersion>();
                foreach (AttachmentVersionView attachmentVersion in attachmentVersions)
                {
                    DataObjects.RemoteDocumentVersion version = new DataObjects.RemoteDocumentVersion();
                    // Each version is copied into its own proxy object in the order the manager
                    // returns them.
                    DataObjects.PopulationFunctions.PopulateDocumentVersion(version, attachmentVersion);
                    document.Versions.Add(version);
                }

                //Retrieve the associated artifacts
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                List<ArtifactAttachmentView> attachedArtifacts = artifactLinkManager.RetrieveByAttachmentId(projectId, attachmentId);
                // AttachedArtifacts is assigned only when at least one link exists. A document
                // without links leaves the field unset, unlike Versions.
                if (attachedArtifacts != null && attachedArtifacts.Count > 0)
                {
                    document.AttachedArtifacts = new List<DataObjects.RemoteLinkedArtifact>();
                    foreach (ArtifactAttachmentView attachedArtifact in attachedArtifacts)
                    {
                        DataObjects.RemoteLinkedArtifact linkedArtifact = new DataObjects.RemoteLinkedArtifact();
                        // Each link is converted into the linked-artifact proxy used by clients.
                        DataObjects.PopulationFunctions.PopulateArtifactAttachment(linkedArtifact, attachedArtifact);
                        document.AttachedArtifacts.Add(linkedArtifact);
                    }
                }

                //Log the exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveById");
                Logger.Flush();

                //Finally return the document object populated
                return document;
            }
            catch (ArtifactNotExistsException)
            {
                // This catch has to stay above the general Exception catch, since C# rejects a
                // specific catch placed after a more general one. It is the only path that returns
                // 404 rather than 400.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveById", Resources.Messages.Services_DocumentNotFound);
                throw new WebFaultException<string>(Resources.Messages.Services_DocumentNotFound, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                // Any other failure becomes a 400 carrying the exception message.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveById", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Associates a document with an artifact
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="artifact_type_id">The ID of the artifact type</param>
        /// <param name="artifact_id">The ID of the artifact</param>
        /// <param name="document_id">The ID of the document</param>
        public void Document_AddToArtifactId(string project_id, string artifact_type_id, string artifact_id, string document_id)
        {
            //Log the entry
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddToArtifactId");

            //First verify that the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddToArtifactId");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddToArtifactId");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First verify that the specified project exists and that the user has authorization to access it

            //Convert the string inputs to their real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

            //Retrieve the projects the user is a member of and make sure the requested project is in the list
            ProjectManager projectManager = new ProjectManager();
            // Same membership rule: an unknown project and a foreign project both yield 401.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            bool projectFound = projects.Any(p => p.ProjectId == projectId);
            if (!projectFound)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddToArtifactId");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that the current user has permission to update or create the artifact
            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;
            // Either Modify or Create on the target artifact type is enough to link a document to
            // it. Both checks must fail before access is refused.
            if (!IsAuthorized(projectId, artifactType, Project.PermissionEnum.Modify) && !IsAuthorized(projectId, artifactType, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddToArtifactId");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
            }

            //Next make sure that the current user has permission to access the documents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddToArtifactId");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //If we've got this far then the user is authenticated and authorized
            try
            {
                //Add the association
                AttachmentManager attachmentManager = new AttachmentManager();
                // The document id and the artifact id are passed separately from the project id.
                // Only project membership and role permissions are checked before this call.
                attachmentManager.InsertArtifactAssociation(projectId, documentId, artifactId, artifactType);
            }
            catch (Exception exception)
            {
                // A failed insert becomes a 400 with the exception message, and no exit event is
                // logged on this path.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddToArtifactId", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }

            //Log the exit
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_AddToArtifactId");
        }
    }  
}
