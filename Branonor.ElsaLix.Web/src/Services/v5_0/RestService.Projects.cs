/*
 * Provides the REST endpoints for the documents attached to an artifact and for creating,
 * deleting, listing and looking up projects, refreshing their status caches and listing their
 * members. Most methods run the same sequence: log entry, reject callers who are not authenticated
 * or have no user id, convert the string route parameters to typed values, then check either
 * project membership or system-administrator status. After the checks, each method calls a
 * business-layer manager and maps the returned entities onto Remote* data objects through
 * PopulationFunctions. Failures reach the client as WebFaultException with an Unauthorized,
 * NotFound or BadRequest status, often carrying the exception message as the body.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IdentityModel.Policy;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using System.Web;

using Newtonsoft.Json;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService: RestServiceBase, IRestService
    {
        #region Document Methods

        /// <summary>
        /// Returns one RemoteDocument for each attachment on the given artifact. The caller must be
        /// a member of the project and hold Browse permission on both the artifact's type and on
        /// documents. Custom property values are filled using the Document definitions of the
        /// project's template.
        /// </summary>
        public List<RemoteDocument> Document_RetrieveForArtifact(string project_id, string artifact_type_id,
            string artifact_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForArtifact");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // IsAuthenticated and a non-null AuthenticatedUserId are both required; either failure
            // gives a bare 401 with no message body, and userId.Value is safe to use only after
            // this check.
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // These conversions run outside the try block below, so any exception they throw is
            // not logged or rewrapped as a BadRequest by this method's catch.
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            //Make sure the user is an active member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            // Membership is decided only by whether the project id appears in the list of projects
            // returned for this user; if it is absent, the 401 body names the requested project
            // id.
            ProjectForUserView projectForUserView = projectsForUser.FirstOrDefault(p => p.ProjectId == projectId);
            if (projectForUserView == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized
            Artifact.ArtifactTypeEnum artifactTypeEnum = (Artifact.ArtifactTypeEnum)artifactTypeId;
            // The int-to-enum cast above does not check that a matching member exists, so this
            // Browse check runs for whatever artifact type number the caller sent.
            if (!IsAuthorized(projectId, artifactTypeEnum, Project.PermissionEnum.Browse))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }
            // A second, separate Browse check on Document is needed because the result exposes
            // document data, not just the parent artifact; both checks fail with the same message.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.Browse))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            // From here on, any exception is logged as an error and returned as a 400 with its
            // message; the exit event is not logged on that path.
            try
            {
                //Get the project template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Get the list of attachments
                AttachmentManager attachmentManager = new AttachmentManager();
                // Attachments are ordered on Filename with the flag true, and the paging arguments
                // 1 and Int32.MaxValue are passed so the call is not limited to a small page.
                List<ProjectAttachmentView> attachments = attachmentManager.RetrieveByArtifactId(projectId, artifactId, artifactTypeEnum, "Filename", true, 1, Int32.MaxValue);
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Custom property definitions belong to the project template, not the project, so
                // the template id looked up just above must be resolved first; only the Document
                // artifact type's definitions are read.
                List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Document);

                //Convert
                List<RemoteDocument> remoteDocuments = new List<RemoteDocument>();
                // The output keeps the order of the attachments list, one entry per attachment; an
                // artifact with no attachments yields an empty list rather than an error.
                foreach (ProjectAttachmentView attachment in attachments)
                {
                    RemoteDocument remoteDocument = new RemoteDocument();
                    // Standard fields are copied first, then custom properties are mapped against
                    // the template definitions loaded before the loop.
                    PopulationFunctions.PopulateDocument(remoteDocument, attachment);
                    PopulationFunctions.PopulateCustomProperties(remoteDocument, attachment, customPropertyDefinitions);
                    remoteDocuments.Add(remoteDocument);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForArtifact");
                Logger.Flush();
                return remoteDocuments;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Document_RetrieveForArtifact", exception);
                // Business-layer failures, including a project with no template, come back as 400
                // with the raw exception message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        #endregion

        #region Project Methods

        /// <summary>
        /// Creates a project, either as a copy of an existing project when existing_project_id is
        /// given or as a new blank project otherwise. Only an active, approved, unlocked system
        /// administrator may call it. The same request object is returned with the defaults applied
        /// and ProjectId set to the new id.
        /// </summary>
        public RemoteProject Project_Create(string existing_project_id, RemoteProject remoteProject)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Create");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameter
            int? newExistingProjectId = RestUtils.ConvertToInt32Nullable(existing_project_id, "existing_project_id");

            //Make sure the user is a system administrator
            try
            {
                User user = new UserManager().GetUserById(userId.Value);
                // All five conditions must pass: the user exists, has an admin profile, is active,
                // is approved and is not locked. The WebFaultException thrown here is not an
                // ArtifactNotExistsException, so it passes straight through the catch below with
                // its message intact.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateProjects, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                // GetUserById signalling a missing user through ArtifactNotExistsException is
                // turned into a bare 401 instead of a server error.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Apply defaults for the non-nullable ones
            string newProjectDescription = "";
            // Description and website fall back to empty strings when null or empty, because the
            // business calls below receive these locals instead of the request's properties.
            string newProjectWebsite = "";
            if (!String.IsNullOrEmpty(remoteProject.Description))
            {
                newProjectDescription = remoteProject.Description;
            }
            if (!String.IsNullOrEmpty(remoteProject.Website))
            {
                newProjectWebsite = remoteProject.Website;
            }
            // Values below 1 are replaced and written back into the request object, so for example
            // WorkingHours 0 and WorkingDays -2 become 8 and 5 both in the stored project and in
            // the response.
            if (remoteProject.WorkingHours < 1)
            {
                remoteProject.WorkingHours = 8;
            }
            if (remoteProject.WorkingDays < 1)
            {
                remoteProject.WorkingDays = 5;
            }

            //Now pipe to the business layer
            ProjectManager projectManager = new ProjectManager();
            // The copy path passes the name, description, website, active flag, working hours,
            // working days and non-working hours from the request.
            if (newExistingProjectId.HasValue)
            {
                // The copy path still uses the defaulted description, website, hours and days
                // computed above; the new project's id is written back into the request object.
                int newProjectId = projectManager.CreateFromExisting(remoteProject.Name, newProjectDescription, newProjectWebsite, newExistingProjectId.Value, true, false, remoteProject.Active,
                    remoteProject.WorkingHours, remoteProject.WorkingDays, remoteProject.NonWorkingHours);
                remoteProject.ProjectId = newProjectId;
            }
            else
            {
                // The blank-project path passes the caller's user id as the last argument. None of
                // the business calls in this method sit inside a try, so their exceptions are not
                // converted to a BadRequest here.
                int newProjectId = projectManager.Insert(
                    remoteProject.Name,
                    null,
                    newProjectDescription,
                    newProjectWebsite,
                    remoteProject.Active,
                    null,
                    remoteProject.WorkingHours,
                    remoteProject.WorkingDays,
                    remoteProject.NonWorkingHours,
                    true,
                    true,
                    true,
                    true,
                    false,
                    false,
                    1.0M,
                    480,
                    null,
                    true,
                    true,
                    true,
                    userId
                    );
                remoteProject.ProjectId = newProjectId;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Create");
            Logger.Flush();
            // Returns the caller's own object, so any fields the business layer set on the stored
            // project but not on this object are not reflected.
            return remoteProject;
        }

        /// <summary>
        /// Deletes a project by id, allowed only for an active, approved, unlocked system
        /// administrator; no project-membership check is made. The delete call is not wrapped, so
        /// its exceptions propagate unchanged.
        /// </summary>
        public void Project_Delete(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Delete");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a system administrator
            try
            {
                User user = new UserManager().GetUserById(userId.Value);
                // Uses the same five-condition administrator test as project creation, but with
                // the delete-specific message in the 401 body.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteProjects, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now pipe to the business layer
            ProjectManager projectManager = new ProjectManager();
            // The caller's user id is passed with the project id into the business-layer delete.
            projectManager.Delete(userId.Value, projectId);
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Delete");
            Logger.Flush();
        }

        /// <summary>
        /// Used to refresh the test execution status and progress/accepted percentage task summary
        /// cache tables for a particular project/release.
        /// </summary>
        /// <param name="project_id">The id of the project to refresh</param>
        /// <param name="release_id">The specific release id</param>
        /// <param name="run_async">Whether the action is run using a background thread or synchronously (the latter can be long-running)</param>
        public void Project_RefreshProgressExecutionStatusCaches2(string project_id, string release_id, string run_async)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RefreshProgressExecutionStatusCaches2");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RefreshProgressExecutionStatusCaches2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RefreshProgressExecutionStatusCaches2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");
            // run_async is parsed as a boolean and decides whether the refresh runs in the
            // background or blocks this request.
            bool runAsync = RestUtils.ConvertToBoolean(run_async, "run_async");

            //Make sure the user is an active system administrator
            try
            {
                User user = new UserManager().GetUserById(userId.Value);
                // Same administrator test as create and delete, reported with the modify-project
                // message.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyProject, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now pipe to the business layer
            try
            {
                ProjectManager projectManager = new ProjectManager();
                // Unlike the project-wide variant, the release id is passed as a third argument so
                // the refresh targets that release.
                projectManager.RefreshTestStatusAndTaskProgressCache(projectId, runAsync, releaseId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RefreshProgressExecutionStatusCaches2", exception);
                // Errors from the refresh are logged and returned as 400; a background run's later
                // failures cannot surface here because this call has already returned.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Used to refresh the test execution status and progress/accepted percentage task summary
        /// cache tables for a particular project.
        /// </summary>
        /// <param name="project_id">The id of the project to refresh</param>
        /// <param name="run_async">Whether the action is run using a background thread or synchronously (the latter can be long-running)</param>
        public void Project_RefreshProgressExecutionStatusCaches1(string project_id, string run_async)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RefreshProgressExecutionStatusCaches1");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RefreshProgressExecutionStatusCaches1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RefreshProgressExecutionStatusCaches1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Only the project id and run_async are converted; there is no release parameter in
            // this variant.
            bool runAsync = RestUtils.ConvertToBoolean(run_async, "run_async");

            //Make sure the user is an active system administrator
            try
            {
                User user = new UserManager().GetUserById(userId.Value);
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyProject, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now pipe to the business layer
            try
            {
                ProjectManager projectManager = new ProjectManager();
                // The same manager method is called without a release id, which refreshes the
                // caches for the project as a whole.
                projectManager.RefreshTestStatusAndTaskProgressCache(projectId, runAsync);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RefreshProgressExecutionStatusCaches1", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a list of all projects the current user is assigned to
        /// </summary>
        /// <returns>List of projects</returns>
        public List<RemoteProject> Project_Retrieve()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Retrieve");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the data to work with
                ProjectManager projectManager = new ProjectManager();
                // No route parameter is converted here; the list comes entirely from the projects
                // returned for the authenticated user, so membership needs no separate check.
                List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);

                //Convert
                List<RemoteProject> remoteProjects = new List<RemoteProject>();
                foreach (ProjectForUserView projectForUserView in projectsForUser)
                {
                    RemoteProject remoteProject = new RemoteProject();
                    // Each view row is first converted to a Project because PopulateProject takes
                    // a Project, the same type Project_RetrieveById passes it.
                    PopulationFunctions.PopulateProject(remoteProject, projectForUserView.ConvertTo<ProjectForUserView, Project>());
                    remoteProjects.Add(remoteProject);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Retrieve");
                Logger.Flush();
                // A user belonging to no projects receives an empty list.
                return remoteProjects;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_Retrieve", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a particular project by its ID number
        /// </summary>
        /// <param name="project_id">Path param - The id we want</param>
        /// <returns>Project</returns>
        public RemoteProject Project_RetrieveById(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveById");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we are authorized to view this project by the current user
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked against the user's project list before loading, so a project
            // the user cannot see gives 401 rather than revealing whether it exists.
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve
                Project data = projectManager.RetrieveById(projectId);

                //Convert
                RemoteProject remoteProject = new RemoteProject();
                PopulationFunctions.PopulateProject(remoteProject, data);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveById");
                Logger.Flush();
                return remoteProject;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveById", Resources.Messages.Service_ProjectNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveById", exception);
                // Any other failure during lookup or mapping is logged as an error and returned as
                // 400.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a list of users and their permissions for a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of project users and their permissions</returns>
        public List<RemoteProjectUser> Project_RetrieveUserMembership(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveUserMembership");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            
            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is authorized
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            // Any member of the project may list its users; no administrator status or
            // per-artifact permission is checked.
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get data via the business layer
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //Convert
                List<RemoteProjectUser> remoteProjectUsers = new List<RemoteProjectUser>();
                // Each ProjectUser becomes one RemoteProjectUser in the same order; a project with
                // no members returns an empty list.
                foreach (ProjectUser projectUser in projectUsers)
                {
                    RemoteProjectUser remoteProjectUser = new RemoteProjectUser();
                    PopulationFunctions.PopulateProjectUser(remoteProjectUser, projectUser);
                    remoteProjectUsers.Add(remoteProjectUser);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveUserMembership");
                Logger.Flush();
                return remoteProjectUsers;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Project_RetrieveUserMembership", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion
    }
}
