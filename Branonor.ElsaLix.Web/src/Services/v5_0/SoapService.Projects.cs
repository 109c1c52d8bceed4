using System;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
   	public partial class SoapService : SoapServiceBase, ISoapService
	{
        /// <summary>Deletes a project</summary>
        /// <param name="projectId">The ID of the project to be deleted</param>
        /// <exception cref="SoapException">Thrown in the case of an error, or if the user is not authorized</exception>
        /// <remarks>Only administrators are allowed to delete projects</remarks>
        public void Project_Delete(int projectId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Only sys-admins can delete projects
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteProjects);
            }

            //Call the project manager to delete
            ProjectManager projectManager = new ProjectManager();
            projectManager.Delete(userId, projectId, null);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>Retrieves all of the projects that the user is allowed to access or all projects if an administrator</summary>
        /// <returns>Array of projects</returns>
        /// <exception cref="SoapException">Thrown in the case of an error, or if the user is not authorized</exception>
        public List<RemoteProject> Project_Retrieve()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Call the project manager to retrieve
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);

            //Need to convert to a serializable object to send back to the caller
            List<RemoteProject> orderedProjects = new List<RemoteProject>();
            foreach (ProjectForUserView project in projects)
            {
                RemoteProject remoteProject = new RemoteProject();
                PopulationFunctions.PopulateProject(remoteProject, ArtifactHelper.ConvertTo<ProjectForUserView, Project>(project));
                orderedProjects.Add(remoteProject);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();

            return orderedProjects;
        }

        /// <summary>Retrieves all of the project roles within the system</summary>
        /// <returns>Array of project roles</returns>
        /// <exception cref="SoapException">Thrown in the case of an error, or if the user is not authorized</exception>
        /// <remarks>Any user can call this service</remarks>
        public List<RemoteProjectRole> ProjectRole_Retrieve()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::ProjectRole_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Call the project manager to retrieve the list of roles
            ProjectManager projectManager = new ProjectManager();
            List<ProjectRole> projectRoles = projectManager.RetrieveProjectRoles(false, true);

            //Need to convert to a serializable object to send back to the caller
            List<RemoteProjectRole> orderedProjectRoles = new List<RemoteProjectRole>();
            foreach (ProjectRole project in projectRoles)
            {
                RemoteProjectRole remoteProjectRole = new RemoteProjectRole();
                PopulationFunctions.PopulateProjectRole(remoteProjectRole, project);
                orderedProjectRoles.Add(remoteProjectRole);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();

            return orderedProjectRoles;
        }

        /// <summary>Retrieves a project by its ID</summary>
        /// <returns>Project record</returns>
        /// <exception cref="SoapException">Thrown in the case of an error, or if the user is not authorized</exception>
        public RemoteProject Project_RetrieveById(int projectId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Call the project manager to retrieve
            ProjectManager projectManager = new ProjectManager();

            //Make sure the user is a member of the project, unless a system administrator
            if (!this.IsSystemAdmin && !projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //We need to first check to see if the project exists, and if not, return a null WSDL
            try
            {
                Project project = projectManager.RetrieveById(projectId);

                //Need to convert to a serializable object to send back to the caller
                RemoteProject remoteProject = new RemoteProject();
                PopulationFunctions.PopulateProject(remoteProject, project);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteProject;
            }
            catch (ArtifactNotExistsException)
            {
                //This means the project isn't there - catch the exception and return a null WSDL instead
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested project", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>Adds a new project user membership</summary>
        /// <returns>Nothing</returns>
        /// <exception cref="SoapException">Thrown in the case of an error, or if the user is not authorized</exception>
        public void Project_AddUserMembership(RemoteProjectUser remoteProjectUser)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_AddUserMembership";
            Logger.LogEnteringEvent(METHOD_NAME);

            //These operations check authorization and authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // We need the authenticated userId, but we don't use it in this function
            var authenticatedUserId = this.AuthenticatedUserId;

            //Make sure the user is a member of the project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure the user is the owner of the project
            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyProject);
            }

            try
            {
                //Call the project manager to save
                ProjectManager projectManager = new ProjectManager();
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //Make sure the remote project-user's ProjectId is the current project
                if (remoteProjectUser.ProjectId != projectId)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyProject);
                }

                //Make sure the UserId is set
                if (!remoteProjectUser.UserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("NeedToProvideUserId", Resources.Messages.Services_UserIdIsNull);
                }
                //Make sure project user doesn't exist
                if (projectUsers.Any(p => p.ProjectId == remoteProjectUser.ProjectId && p.UserId == remoteProjectUser.UserId))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("UserIsAlreadyMemberOfProject", Resources.Messages.Services_UserIsAlreadyMemberOfProject);
                }
                projectManager.InsertUserMembership(remoteProjectUser.UserId.Value, remoteProjectUser.ProjectId, remoteProjectUser.ProjectRoleId);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                //Log and then throw new exception to Web Service client
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>Updates an existing project user membership</summary>
        /// <returns>Nothing</returns>
        /// <exception cref="SoapException">Thrown in the case of an error, or if the user is not authorized</exception>
        public void Project_UpdateUserMembership(RemoteProjectUser remoteProjectUser)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_UpdateUserMembership";
            Logger.LogEnteringEvent(METHOD_NAME);

            //These operations check authorization and authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // We need the authenticated userId, but we don't use it in this function
            var authenticatedUserId = this.AuthenticatedUserId;

            //Make sure the user is a member of the project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure the user is the owner of the project
            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyProject);
            }

            try
            {
                //Call the project manager to save
                ProjectManager projectManager = new ProjectManager();
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //Make sure the remote project-user's ProjectId is the current project
                if (remoteProjectUser.ProjectId != projectId)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyProject);
                }

                //Make sure the UserId is set
                if (!remoteProjectUser.UserId.HasValue)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("NeedToProvideUserId", Resources.Messages.Services_UserIdIsNull);
                }
                //Make sure project user exists
                ProjectUser projectUser = projectUsers.FirstOrDefault(p => p.UserId == remoteProjectUser.UserId.Value);
                if (projectUser == null)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("NotFindProjectMembership", Resources.Messages.Services_UserMembershipNotFound);
                }
                projectUser.StartTracking();
                projectUser.ProjectRoleId = remoteProjectUser.ProjectRoleId;
                projectManager.UpdateMembership(projectUsers);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                //Log and then throw new exception to Web Service client
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
	}
}
