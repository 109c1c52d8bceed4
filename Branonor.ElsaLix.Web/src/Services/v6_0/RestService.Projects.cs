using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using PermissionEnum = Branonor.ElsaLix.DataModel.Project.PermissionEnum;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using static Branonor.ElsaLix.Common.Configuration;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using RemoteIncident = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteIncident;
using RemoteProject = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteProject;
using RemoteProjectUser = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteProjectUser;
using RemoteArtifactField = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteArtifactField;
using PopulationFunctions = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.PopulationFunctions;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the Spira REST API
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Triggers an update of all the execution status/progress caches for all artifacts in a project
        /// </summary>
        /// <param name="project_id">The ID of the project to be updated</param>
        /// <param name="run_async">Should the process run asynchronously (true) or wait for it to complete (false)</param>
        /// <remarks>This service is only available to system administrators</remarks>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">The calling user does not have permissions to do this operation</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">An error occurred on the server</exception>
        public void Project_RefreshProgressExecutionStatusCaches1(string project_id, string run_async)
        {
            const string METHOD_NAME = ClassName + "::" + "Project_RefreshProgressExecutionStatusCaches1";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                // Exit is logged and flushed before throwing, because this check sits outside any
                // try block whose catch would log it.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Next convert all the non-string parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both parameters are converted before the administrator check, so a malformed
            // project_id or run_async fails before any user lookup.
            bool runAsync = RestUtils.ConvertToBoolean(run_async, "run_async");
            try
            {
                UserManager userManager = new UserManager();
                User currentUser = userManager.GetUserById(userId.Value, false);
                // Only an active, approved, unlocked system administrator may refresh the caches.
                // All four flags must hold, and any one failing is rejected as Unauthorized.
                if (currentUser == null || !currentUser.Profile.IsAdmin || !currentUser.IsActive || !currentUser.IsApproved || currentUser.IsLocked)
                {
                    throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyProject, HttpStatusCode.Unauthorized);
                }
            }

            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Call the business object and refresh the caches for the passed in project ID
            try
            {
                ProjectManager projectManager = new ProjectManager();
                // When runAsync is true the call may return before the caches are rebuilt. Any
                // exception raised while starting it is reported as BadRequest with its message.
                projectManager.RefreshTestStatusAndTaskProgressCache(projectId, runAsync);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Any failure while refreshing is reported as BadRequest carrying the exception
                // message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves the list of projects the user is a member of
        /// </summary>
        /// <returns>List of project entities</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">The calling user does not have the correct permissions</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">The RetrieveForUser operation failed due to some unknown error</exception>
        public List<RemoteProject> Project_Retrieve()
        {
            const string METHOD_NAME = ClassName + "::" + "Project_Retrieve";

            //Log entry
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure there is a currently identified user, otherwise authentication failed
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Call the business object and retrieve all projects
            try
            {
                ProjectManager projectManager = new ProjectManager();
                List<ProjectForUserView> projectViews = projectManager.RetrieveForUser(userId.Value);
                List<RemoteProject> remoteProjects = new List<RemoteProject>();
                // An empty list is returned, not an error, when the user belongs to no projects.
                foreach (ProjectForUserView projectView in projectViews)
                {
                    RemoteProject remoteProject = new RemoteProject();
                    // The per-user view is converted to a Project first, because the population
                    // function only accepts the full project entity.
                    PopulationFunctions.PopulateProject(remoteProject, ArtifactHelper.ConvertTo<ProjectForUserView, Project>(projectView));
                    remoteProjects.Add(remoteProject);
                }

                //Log exit
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteProjects;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Any failure while loading or converting the list is reported as BadRequest
                // carrying the exception message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves the details about a specific project possessing a matching ID
        /// </summary>
        /// <param name="project_id">The id of the project being retrieved</param>
        /// <returns>Project entity</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">The calling user does not have the correct permissions</exception>
        /// <remarks>If the user is not a member of the project they cannot retrieve details on the project</remarks>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">Thrown if the lookup failed to find the project</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">The RetrieveById operation failed due to some unknown error</exception>
        public RemoteProject Project_RetrieveById(string project_id)
        {
            const string METHOD_NAME = ClassName + "::" + "Project_RetrieveById";

            //Log entry
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure there is a currently identified user, otherwise authentication failed
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the various non-string parameters to the correct types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Next, check that the project is viewable to this user (will also filter out non-existant projects too)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectViews = projectManager.RetrieveForUser(userId.Value);
            // The user's own project list doubles as an existence check. An unknown project and a
            // project the user does not belong to both get the same Unauthorized reply, so the
            // reply never reveals which project IDs exist.
            if (!projectViews.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // The message includes the project ID so the caller can see which project was
                // refused.
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Call the business object and retrieve the project details and convert to the remote version
            try
            {
                // Membership was checked above, outside the try, so only a lookup failure here can
                // become NotFound.
                Project project = projectManager.RetrieveById(projectId);
                RemoteProject remoteProject = new RemoteProject();
                PopulationFunctions.PopulateProject(remoteProject, project);

                //Log exit
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteProject;
            }
            catch (ArtifactNotExistsException exception)
            {
                // A project that disappears between the membership check and this lookup is
                // reported as NotFound.
                Logger.LogWarningEvent(METHOD_NAME, Messages.Service_ProjectNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves all the users in a project with their project role basic membership info.
        /// Even inactive memberships will be included in the results.
        /// </summary>
        /// <param name="project_id">The ID of the project to retrieve</param>
        /// <returns>List of users/roles</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">The calling user does not have the correct permissions</exception>
        /// <remarks>If the user is not a member of the project they cannot retrieve details on the project</remarks>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">The RetrieveUserMembershipById operation failed due to some unknown error</exception>
        public List<RemoteProjectUser> Project_RetrieveUserMembership(string project_id)
        {
            const string METHOD_NAME = ClassName + "::" + "Project_RetrieveUserMembership";

            //Log entry
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure there is a currently identified user, otherwise authentication failed
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the various non-string parameters to the correct types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Next, check that the project is viewable to this user (will also filter out non-existant projects too)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectViews = projectManager.RetrieveForUser(userId.Value);
            // Same rule as the single-project lookup: non-members and missing projects both get
            // Unauthorized.
            if (!projectViews.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Call the business object and retrieve all users for the passed in project ID
            try
            {
                // The true argument includes inactive memberships, which matches the summary
                // above.
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);
                List<RemoteProjectUser> remoteProjectUsers = new List<RemoteProjectUser>();
                foreach (ProjectUser projectUser in projectUsers)
                {
                    RemoteProjectUser remoteProjectUser = new RemoteProjectUser();
                    PopulationFunctions.PopulateProjectUser(remoteProjectUser, projectUser);
                    remoteProjectUsers.Add(remoteProjectUser);
                }

                //Log exit
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteProjectUsers;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Adds a user to a project with a specified role
        /// </summary>
        /// <param name="project_id">The ID of the project to update</param>
        /// <param name="remoteProjectUser">The user to add to the project</param>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">The calling user does not have the correct permissions</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">Thrown if the project was not found</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">The AddUserMembership operation failed due to some unknown error</exception>
        public void Project_AddUserMembership(string project_id, RemoteProjectUser remoteProjectUser)
        {
            const string METHOD_NAME = ClassName + "::" + "Project_AddUserMembership";

            //Log entry
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure there is a currently identified user, otherwise authentication failed
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the various non-string parameters to the correct types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Next, check that the project is viewable to this user (will also filter out non-existant projects too)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectViews = projectManager.RetrieveForUser(userId.Value);
            // Being a member is required first. Administrator permission on the project is checked
            // separately below.
            if (!projectViews.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next, see if the user can administer a project using the common services code
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, PermissionEnum.Administrator))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // This fault is thrown outside the try block, so it returns directly as
                // Unauthorized without ConvertExceptions.
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddCustomLists, HttpStatusCode.Unauthorized);
            }

            //Call the business object and retrieve all users for the passed in project ID
            try
            {
                // The current membership list is loaded before the body is checked, so that the
                // duplicate test below can run against it.
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //Make sure the passed in project-id is correct
                if (remoteProjectUser.ProjectId != projectId)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    // This fault is thrown inside the try, so it also passes through the catch
                    // below and ConvertExceptions.
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyProject);
                }

                if (!remoteProjectUser.UserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("NeedToProvideUserId", Messages.Services_UserIdIsNull);
                }

                //See if the user is already a member
                if (projectUsers.Any(p => p.ProjectId == remoteProjectUser.ProjectId && p.UserId == remoteProjectUser.UserId))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("UserIsAlreadyMemberOfProject", Messages.Services_UserIsAlreadyMemberOfProject);
                }

                //Try to insert the membership
                projectManager.InsertUserMembership(remoteProjectUser.UserId.Value, remoteProjectUser.ProjectId, remoteProjectUser.ProjectRoleId);

                //Log exit
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Every failure in the try block, including the faults created above, is logged
                // and then mapped to a web fault by ConvertExceptions.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds/updates a user's membership in a project. May activate/deactivate membership.
        /// </summary>
        /// <param name="project_id">The ID of the project to update</param>
        /// <param name="remoteProjectUser">The user membership object</param>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">The calling user does not have the correct permissions</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">Thrown if the project was not found</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">The AddUserMembership operation failed due to some unknown error</exception>
        public void Project_UpdateUserMembership(string project_id, RemoteProjectUser remoteProjectUser)
        {
            const string METHOD_NAME = ClassName + "::" + "Project_UpdateUserMembership";

            //Log entry
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure there is a currently identified user, otherwise authentication failed
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the various non-string parameters to the correct types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Next, check that the project is viewable to this user (will also filter out non-existant projects too)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectViews = projectManager.RetrieveForUser(userId.Value);
            if (!projectViews.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next, see if the user can administer a project using the common services code
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, PermissionEnum.Administrator))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedAddCustomLists, HttpStatusCode.Unauthorized);
            }

            //Call the business object and retrieve all users for the passed in project ID
            try
            {
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //Make sure the passed in project-id is correct
                if (remoteProjectUser.ProjectId != projectId)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyProject);
                }

                if (!remoteProjectUser.UserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("NeedToProvideUserId", Messages.Services_UserIdIsNull);
                }

                //See if the user is not yet a member, which is an error
                ProjectUser projectMembership = projectUsers.FirstOrDefault(p => p.UserId == remoteProjectUser.UserId.Value);
                if (projectMembership == null)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("NotFindProjectMembership", Messages.Services_UserMembershipNotFound);
                }

                //Convert the remote membership back to the business one
                projectMembership.StartTracking();
                projectMembership.ProjectRoleId = remoteProjectUser.ProjectRoleId;

                //Try to save the current state of the memberships
                projectManager.UpdateMembership(projectUsers);

                //Log exit
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes a user's membership from a project
        /// </summary>
        /// <param name="project_id">The ID of the project to update</param>
        /// <param name="user_id">The ID of the user to remove from the project</param>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">The calling user does not have the correct permissions</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">Thrown if the project was not found</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">The DeleteUserMembership operation failed due to some unknown error</exception>
        /// <remarks>This operation automatically removes all project-level permission associations for the user in this project</remarks>
        public void Project_RemoveUserMembership(string project_id, string user_id)
        {
            const string METHOD_NAME = ClassName + "::" + "Project_RemoveUserMembership";

            //Log entry
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure there is a currently identified user, otherwise authentication failed
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the various non-string parameters to the correct types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both IDs are converted up front, and a malformed user_id fails before the permission
            // check.
            int userToRemoveId = RestUtils.ConvertToInt32(user_id, "user_id");

            //Next, see if the user can administer a project using the common services code
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, PermissionEnum.Administrator))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyProject, HttpStatusCode.Unauthorized);
            }

            //Call the business object and retrieve all users for the passed in project ID
            try
            {
                ProjectManager projectManager = new ProjectManager();
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //See if the user is not yet a member, which is an error
                if (!projectUsers.Any(p => p.ProjectId == projectId && p.UserId == userToRemoveId))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("UserNotMemberOfProject", Messages.Services_UserMembershipNotFound);
                }

                //Try to save the current state of the memberships
                projectManager.DeleteUserMembership(userToRemoveId, projectId);

                //Log exit
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Creates a new project template
        /// </summary>
        /// <param name="existing_project_template_id">The ID or project to use as a base for creating the new one [Optional]</param>
        /// <param name="remoteProjectTemplate">The project template to be created</param>
        /// <returns>The properties of the created project template</returns>
        /// <remarks>
        /// The primary key id must be null
        /// This method is only be available to the system administrator
        /// </remarks>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">The calling user does not have permissions to do this operation</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">Thrown if the lists were not found</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">One of the parameters was invalid (e.g. the remote artifact could not be converted to a local artifact for insertion)</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.InternalServerError)">An error occurred on the server</exception>
        public RemoteProjectTemplate ProjectTemplate_Create(string existing_project_template_id, RemoteProjectTemplate remoteProjectTemplate)
        {
            const string METHOD_NAME = ClassName + "::" + "ProjectTemplate_Create";

            //Log entry
            Logger.LogEnteringEvent(METHOD_NAME);

            // A template ID in the body is rejected, because the ID is assigned by the insert
            // below. This check runs even before authentication.
            if (remoteProjectTemplate.ProjectTemplateId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_ProjectTemplateIdNotNull);
            }

            //Make sure there is a currently identified user, otherwise authentication failed
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //If we are not authenticated, don't continue
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // The base template is optional. When none is given the value stays null and is passed
            // as such to the insert.
            int? existingProjectTemplateId = RestUtils.ConvertToInt32Nullable(existing_project_template_id, "existing_project_template_id");

            //First make sure that the user is an administrator (only administrators can create project templates)
            if (!IsSystemAdmin())
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateProjectTemplates);
            }
            //Call the business object and create the project template
            try
            {
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.Insert(
                    remoteProjectTemplate.Name,
                    remoteProjectTemplate.Description,
                    remoteProjectTemplate.IsActive,
                    existingProjectTemplateId);

                //Return the project template ID that was assigned to the record
                remoteProjectTemplate.ProjectTemplateId = projectTemplateId;

                //Log exit
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteProjectTemplate;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Insert failures go through ConvertExceptions, so their status codes may differ
                // from the plain BadRequest used by the read methods.
                throw ConvertExceptions(exception);
            }
        }
    }
}
