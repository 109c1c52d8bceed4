using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Resources;
using Project = Branonor.ElsaLix.DataModel.Project;
using RemoteDocument = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteDocument;
using RemoteFilter = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteFilter;
using RemoteSort = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteSort;
using RemoteProject = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteProject;
using RemoteRelease = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRelease;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// All web-methods for the ElsaLix API v6.0.  Includes RESTful methods also.
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Deletes a document from an artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The id of the type of artifact containing the document</param>
        /// <param name="artifact_id">The id of the artifact containing the document</param>
        /// <param name="document_id">The id of the document to be deleted</param>
        public void Document_DeleteFromArtifact(string project_id, string artifact_type_id, string artifact_id, string document_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_DeleteFromArtifact");
            
            //First check that we have a valid authenticated session
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_DeleteFromArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_DeleteFromArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate arguments
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

            //Next make sure that the user is a member of this project (based on the user retrieved using the username)
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against every project the user belongs to. A project that does
            // not exist fails the same way as one the user cannot see, with 401.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_DeleteFromArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next see if we are authorized to perform this operation
            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

            // Removing a document counts as modifying the owning artifact, so Modify on the
            // artifact type is required; document-level permission is not checked here.
            if (!IsAuthorized(projectId, artifactType, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_DeleteFromArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
            }

            AttachmentManager attachmentManager = new AttachmentManager();
            try
            {
                // Delete receives the artifact id and type, so it works on that artifact's
                // association with the document. Any failure, including a bad id, becomes 400 with
                // the exception message.
                attachmentManager.Delete(projectId, documentId, artifactId, artifactType);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_DeleteFromArtifact", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_DeleteFromArtifact");
            Logger.Flush();
        }

        /// <summary>
        /// Returns an array of documents belonging to a particular artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The id of the artifact type containing the document</param>
        /// <param name="artifact_id">The id of the artifact containing the document</param>
        /// <returns>The retrieved documents</returns>
        /// <remarks>
        /// This method returns a full list of all documents owned by the specified artifact. It returns the
        /// document's meta-data (including custom properties) and the list of artifact links.
        /// </remarks>
        public List<RemoteDocument> Document_RetrieveForArtifact1(string project_id, string artifact_type_id, string artifact_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact1");

            //First check that we have a valid authenticated session
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate arguments
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            //Next make sure that the user is a member of this project (based on the user retrieved using the username)
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact1");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next see if we are authorized to perform this operation
            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

            if (!IsAuthorized(projectId, artifactType, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact1");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Also see if the user can view documents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact1");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Populate the custom properties
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId;

            try
            {
                projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                // The page runs from 1 up to Int32.MaxValue, so every attachment is returned in
                // one call. Results are sorted by filename ascending with no filters.
                List<ProjectAttachmentView> projectAttachments = new AttachmentManager().RetrieveByArtifactId(projectId, artifactId, artifactType, "Filename", true, 1, Int32.MaxValue, null, 0);
                // Custom property definitions come from the project's template, not the project
                // itself, so the template is looked up first.
                List<CustomProperty> documentCustomProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
                foreach (ProjectAttachmentView projectAttachment in projectAttachments)
                {
                    RemoteDocument remoteDocument = new RemoteDocument();
                    PopulationFunctions.PopulateDocument(remoteDocument, projectAttachment);
                    //Overlay the custom properties
                    PopulationFunctions.PopulateCustomProperties(remoteDocument, projectAttachment, documentCustomProperties);
                    remoteDocuments.Add(remoteDocument);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact1");
                Logger.Flush();

                return remoteDocuments;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact1", exception);
                // Lookup and mapping failures are reported as 400 with the exception message; the
                // authorization faults above are thrown before this try block.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Returns an array of documents belonging to a particular artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The id of the artifact type containing the document</param>
        /// <param name="artifact_id">The id of the artifact containing the document</param>
        /// <param name="sort_by">The field to sort by, can be specified as "FIELD_NAME [ASC|DESC]"</param>
        /// <param name="remoteFilters">An array of filters to apply</param>
        /// <returns>The retrieved documents</returns>
        /// <remarks>
        /// This method returns a full list of all documents owned by the specified artifact. It returns the
        /// document's meta-data (including custom properties) and the list of artifact links.
        /// </remarks>
        public List<RemoteDocument> Document_RetrieveForArtifact2(string project_id, string artifact_type_id, string artifact_id, string sort_by, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact2");

            //First check that we have a valid authenticated session
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate arguments
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            // With no sort_by, or one without a space, the default filename ascending is used. For
            // example, "Filename" alone is ignored, so a field name given without a direction is
            // not applied.
            string sortField = "Filename";
            bool sortAsc = true;
            if (!String.IsNullOrEmpty(sort_by))
            {
                if (sort_by.Contains(" "))
                {
                    // For "Size desc" the field is "Size" and the order is descending. Any word
                    // other than "asc" in second place also means descending. With two spaces in a
                    // row the second part is empty, which also gives descending.
                    string[] sortParams = sort_by.Split(' ');
                    sortField = sortParams[0].Trim();
                    sortAsc = (sortParams[1].ToLowerInvariant() == "asc");
                }
            }

            //Next make sure that the user is a member of this project (based on the user retrieved using the username)
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact2");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next see if we are authorized to perform this operation
            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;

            if (!IsAuthorized(projectId, artifactType, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact2");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Also see if the user can view documents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact2");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Populate the custom properties
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId;

            try
            {
                projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Populate the fields to filter on
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                List<ProjectAttachmentView> projectAttachments = new AttachmentManager().RetrieveByArtifactId(projectId, artifactId, artifactType, sortField, sortAsc, 1, Int32.MaxValue, filters, 0);
                List<CustomProperty> documentCustomProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document, false, false, false);

                List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
                foreach (ProjectAttachmentView projectAttachment in projectAttachments)
                {
                    RemoteDocument remoteDocument = new RemoteDocument();
                    PopulationFunctions.PopulateDocument(remoteDocument, projectAttachment);
                    //Overlay the custom properties
                    PopulationFunctions.PopulateCustomProperties(remoteDocument, projectAttachment, documentCustomProperties);
                    remoteDocuments.Add(remoteDocument);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact2");
                Logger.Flush();

                return remoteDocuments;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Document_RetrieveForArtifact2", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        #region Project

        /// <summary>
        /// Creates a new project and returns it
        /// </summary>
        /// <param name="existing_project_id">The id of the project to be copied (optional)</param>
        /// <param name="remoteProject">The new remote project artifact</param>
        /// <returns>The created project</returns>
        /// <exception cref="WebFaultException">
        /// Thrown if the ids do not exist or the user lacks the necessary permissions.
        /// </exception>       
        public RemoteProject Project_Create(string existing_project_id, RemoteProject remoteProject)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Create");

            //First check that we have a valid authenticated session
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate arguments
            int? existingProjectId = RestUtils.ConvertToInt32Nullable(existing_project_id, "existing_project_id");

            //First see if we are authorized to perform this operation
            try
            {
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(userId.Value, false);
                // Creating a project needs a system administrator whose account is active,
                // approved and not locked; project membership or project-level permissions are not
                // consulted. A null user is refused the same way as a non-admin.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    //throw a fault
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateProjects, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Use default values for project description, website etc.
            string description = "";
            string website = "";
            if (!String.IsNullOrEmpty(remoteProject.Description))
            {
                description = remoteProject.Description;
            }
            if (!String.IsNullOrEmpty(remoteProject.Website))
            {
                website = remoteProject.Website;
            }
            // Zero or negative working hours and days fall back to 8 hours and 5 days. These
            // defaults are written back into the returned object, so the caller sees them, and
            // they reach the database on both the insert and the copy paths.
            if (remoteProject.WorkingHours < 1)
            {
                remoteProject.WorkingHours = 8;
            }
            if (remoteProject.WorkingDays < 1)
            {
                remoteProject.WorkingDays = 5;
            }

            //Insert the project, and populate the id field
            ProjectManager projectManager = new ProjectManager();
            // When an existing project id is given, the name, description, website, active flag and
            // working time settings are passed to the copy. Group and template are not taken from
            // the request.
            if (existingProjectId.HasValue)
            {
                int projectId = projectManager.CreateFromExisting(remoteProject.Name, description, website, existingProjectId.Value, true, false, remoteProject.Active,
                    remoteProject.WorkingHours, remoteProject.WorkingDays, remoteProject.NonWorkingHours);
                remoteProject.ProjectId = projectId;
            }
            else
            {
                // The fixed arguments after the working time values are passed unchanged on every
                // insert; only the name, group, template, active flag, working time values and the
                // creating user come from the request.
                int projectId = projectManager.Insert(remoteProject.Name, remoteProject.ProjectGroupId, description, website, remoteProject.Active, remoteProject.ProjectTemplateId,
                    remoteProject.WorkingHours, remoteProject.WorkingDays, remoteProject.NonWorkingHours,
                    true, true, true, true, false, false,
                    1.0M, 480, null,
                    true, true, true, userId);
                remoteProject.ProjectId = projectId;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Create");
            Logger.Flush();

            // The request object is returned with only ProjectId, and any defaulted working time
            // values, changed; other values the server may have set are not read back.
            return remoteProject;
        }

        /// <summary>
        /// Updates an existing project
        /// </summary>
        /// <param name="project_id">The id of the project to be retrieved</param>
        /// <param name="remoteProject">The updated project object</param>
        /// <exception cref="WebFaultException">
        /// Thrown if the project cannot be found or the user lacks the necessary permissions.
        /// </exception>
        public void Project_Update(string project_id, RemoteProject remoteProject)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update");

            //Make sure the new project has an id
            if (!remoteProject.ProjectId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_ProjectIdMissing);
            }

            //First check that we have a valid authenticated session
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate arguments
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the project id specified in the URL matches that of the project to be updated
            if (projectId != remoteProject.ProjectId)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Next see if we are authorized to perform this operation
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, (~Project.PermissionEnum.Create)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyProject, HttpStatusCode.Unauthorized);
            }

            //Now try and retrieve the project and update it.
            //Will throw an exception if the project doesn't exist
            try
            {
                ProjectManager projectManager = new ProjectManager();
                // RetrieveById is given the body id; the check above guarantees it equals
                // projectId.
                Project project = projectManager.RetrieveById(remoteProject.ProjectId.Value);

                //If we cannont retrieve the project, throw a fault
                if (project == null)
                {
                    throw CreateFault("ArtifactNotFoundException", Resources.Messages.Services_ArtifactNotFound);
                }

                //Update the project from the remote object
                UpdateFunctions.UpdateProject(project, remoteProject);

                //Persist the changes to the database
                projectManager.Update(project);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update", exception.Message, "Application");
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log exception details
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update", exception);

                //Throw a fault
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log exception details
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Update", exception);
                //Throw a fault
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes an existing project
        /// </summary>
        /// <param name="project_id">The id of the project to be deleted</param>
        /// <exception cref="WebFaultException">
        /// Thrown if the project cannot be found or the user lacks the necessary permissions.
        /// </exception>
        public void Project_Delete(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Delete");

            //First check that we have a valid authenticated session
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate arguments
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First see if we are authorized to perform this operation
            try
            {
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(userId.Value, false);
                // Deleting a project has the same admin and account-state rule as creating one.
                // Membership in the target project is not required.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    //throw a fault
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteProjects, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now delete the project (no exception to handle)
            ProjectManager projectManager = new ProjectManager();
            projectManager.Delete(userId.Value, projectId, null);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_Delete");
            Logger.Flush();
        }

        /// <summary>
        /// Refreshes the cached test execution statii + task execution progress attributes
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="run_async">Should the refresh happen as a background process</param>
        public void Project_RefreshProgressExecutionStatusCaches2(string project_id, string release_id, string run_async)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_RefreshProgressExecutionStatusCaches2");

            //First check that we have a valid authenticated session
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_RefreshProgressExecutionStatusCaches2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_RefreshProgressExecutionStatusCaches2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate arguments
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");
            // ConvertToBoolean is called for every request, so run_async is parsed here even when
            // it has no effect on the outcome of the checks that follow.
            bool runAsync = RestUtils.ConvertToBoolean(run_async, "run_async");


            //First see if we are authorized to perform this operation
            try
            {
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(userId.Value, false);
                // Refreshing the caches needs a system administrator as well, even though only one
                // project is affected.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    //throw a fault
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyProject, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                //Call the function
                ProjectManager projectManager = new ProjectManager();
                // If runAsync is true, the refresh may still be running when this call returns, so
                // a successful response does not mean the figures are current. The exit event is
                // not logged on this path.
                projectManager.RefreshTestStatusAndTaskProgressCache(projectId, runAsync, releaseId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Project_RefreshProgressExecutionStatusCaches2", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion
    }
}
