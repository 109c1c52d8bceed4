using System;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Common;
using Resources;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService
    {
        /// <summary>
        /// Retrieves the list of projects the user has access to
        /// </summary>
        /// <param name="credentials">The credentials to be used for retrieving data about a user</param>
        /// <returns>A list of the projects the user is allowed to access</returns>
        public List<RemoteProject> Project_Retrieve(RemoteCredentials credentials)
        {
            // Every exit path writes a matching exiting event and flushes the log, so a new return
            // or throw in this method needs the same pair in front of it.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Retrieve");
            // Authentication comes before any data access, and the fault carries the name
            // SessionNotAuthenticated so that clients can tell an expired or missing session apart
            // from a permission failure.
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            // The list is scoped to the caller's own user id from the credentials, so a client can
            // never ask for another user's projects through this method.
            int userId = credentials.UserId;
            ProjectManager projectManager = new ProjectManager();

            //First get the list of projects
            List<ProjectForUserView> remoteProjectsView = projectManager.RetrieveForUser(userId);

            // If the user belongs to no projects, an empty list is returned rather than null or a
            // fault.
            List<RemoteProject> remoteProjects = new List<RemoteProject>();
            foreach (ProjectForUserView projectView in remoteProjectsView)
            {
                RemoteProject remoteProject = new RemoteProject();
                // Each user-specific view row is converted to a plain Project first, so the same
                // PopulateProject routine serves both this method and Project_RetrieveById.
                PopulationFunctions.PopulateProject(remoteProject, projectView.ConvertTo<ProjectForUserView, Project>());
                remoteProjects.Add(remoteProject);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Retrieve");
            Logger.Flush();
            return remoteProjects;
        }

        /// <summary>
        /// Retrieves the list of project roles in the system
        /// </summary>
        /// <param name="credentials">The credentials to be used for retrieving data about a user</param>
        /// <returns>A list of all role</returns>
        public List<RemoteProjectRole> ProjectRole_Retrieve(RemoteCredentials credentials)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectRole_Retrieve");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectRole_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            // The caller's user id is read here but takes no part in the query, because roles are
            // system-wide rather than per user.
            int userId = credentials.UserId;
            ProjectManager projectManager = new ProjectManager();

            //First get the list of roles
            List<ProjectRole> projectRoles = projectManager.RetrieveProjectRoles(false, true);

            //Convert to remote
            List<RemoteProjectRole> remoteRoles = new List<RemoteProjectRole>();
            // Every role from RetrieveProjectRoles is converted, and the list is not filtered by
            // the caller's memberships, so any authenticated user sees the same set.
            foreach (ProjectRole projectRole in projectRoles)
            {
                RemoteProjectRole remoteProjectRole = new RemoteProjectRole();
                PopulationFunctions.PopulateProjectRole(remoteProjectRole, projectRole);

                remoteRoles.Add(remoteProjectRole);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectRole_Retrieve");
            Logger.Flush();
            return remoteRoles;
        }

        /// <summary>
        /// Retrieves the specified Project
        /// </summary>
        /// <param name="credentials">The credentials to be used for retrieving data about a user</param>
        /// <param name="projectId">The Project's ID</param>
        /// <returns>The project</returns>
        public RemoteProject Project_RetrieveById(RemoteCredentials credentials, int projectId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveById");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            // Authentication alone is not enough for this method: the membership check below must
            // also pass before the project is read.
            int userId = credentials.UserId;

            //Make sure connected to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveById");
                Logger.Flush();
                // The project id is formatted into the fault text so the client can see which
                // project it was refused.
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            ProjectManager projectManager = new ProjectManager();
            // Only ArtifactNotExistsException is caught here; any other error from the manager
            // propagates as it is, without the ConvertExceptions wrapping used by the membership
            // methods.
            try
            {
                //First get the project
                Project project = projectManager.RetrieveById(projectId);

                RemoteProject remoteProject = new RemoteProject();
                PopulationFunctions.PopulateProject(remoteProject, project);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveById");
                Logger.Flush();
                return remoteProject;
            }
            catch (ArtifactNotExistsException)
            {
                // A project that has been authorized but no longer exists gives a null result and
                // a warning instead of a fault, so clients must check for null.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveById", "Unable to locate requested project");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Adds membership between a project and a user
        /// </summary>
        /// <param name="credentials">The credentials being used to authenticate the user</param>
        /// <param name="remoteProjectUser">The remote project user object</param>
        public void Project_AddUserMembership(RemoteCredentials credentials, RemoteProjectUser remoteProjectUser)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;
            // The target project comes from the request object itself, so both authorization
            // checks below apply to the project being changed, not to any project stored with the
            // session.
            int projectId = remoteProjectUser.ProjectId;

            //Make sure connected to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user has Admin permissions on project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyProject);
            }

            try
            {
                //First get the list of project users
                ProjectManager projectManager = new ProjectManager();
                // All memberships of the project are loaded once, and the duplicate check below
                // runs against this in-memory list.
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //Make sure project ids match
                if (remoteProjectUser.ProjectId != projectId)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyProject);
                }

                //Make sure user id is set
                if (!remoteProjectUser.UserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership");
                    Logger.Flush();
                    throw CreateFault("NeedToProvideUserId", Messages.Services_UserIdIsNull);
                }

                //Make sure user isn't already a member
                if (projectUsers.Any(p => p.ProjectId == remoteProjectUser.ProjectId && p.UserId == remoteProjectUser.UserId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership");
                    Logger.Flush();
                    throw CreateFault("UserIsAlreadyMemberOfProject", Messages.Services_UserIsAlreadyMemberOfProject);
                }

                //Create the user membership
                projectManager.InsertUserMembership(remoteProjectUser.UserId.Value, remoteProjectUser.ProjectId, remoteProjectUser.ProjectRoleId);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_AddUserMembership", exception);
                Logger.Flush();
                // Faults thrown inside this try block are also caught here, logged as errors and
                // passed through ConvertExceptions, so the client receives whatever that
                // conversion produces.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Removes membership between a project and a user
        /// </summary>
        /// <param name="credentials">The credentials being used to authenticate the user</param>
        /// <param name="remoteProjectUser">The remote project user object</param>
        public void Project_RemoveUserMembership(RemoteCredentials credentials, RemoteProjectUser remoteProjectUser)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;
            // As with adding a member, the permission checks apply to the project named in the
            // request.
            int projectId = remoteProjectUser.ProjectId;

            //Make sure connected to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user has Admin permissions on project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyProject);
            }

            try
            {
                //First get the list of project users
                ProjectManager projectManager = new ProjectManager();
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //Make sure project ids match
                if (remoteProjectUser.ProjectId != projectId)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyProject);
                }

                //Make sure user id is set
                if (!remoteProjectUser.UserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership");
                    Logger.Flush();
                    throw CreateFault("NeedToProvideUserId", Messages.Services_UserIdIsNull);
                }

                //Make sure user is member of the project
                if (!projectUsers.Any(p => p.ProjectId == remoteProjectUser.ProjectId && p.UserId == remoteProjectUser.UserId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership");
                    Logger.Flush();
                    throw CreateFault("UserNotMemberOfProject", Messages.Services_UserMembershipNotFound);
                }

                //Delete the user membership
                projectManager.DeleteUserMembership(remoteProjectUser.UserId.Value, remoteProjectUser.ProjectId);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RemoveUserMembership", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates membership between a project and a user
        /// </summary>
        /// <param name="credentials">The credentials being used to authenticate the user</param>
        /// <param name="remoteProjectUser">The remote project user object</param>
        public void Project_UpdateUserMembership(RemoteCredentials credentials, RemoteProjectUser remoteProjectUser)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;
            int projectId = remoteProjectUser.ProjectId;

            //Make sure connected to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user has Admin permissions on project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyProject);
            }

            try
            {
                //First get the list of project users
                ProjectManager projectManager = new ProjectManager();
                List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                //Make sure project ids match
                if (remoteProjectUser.ProjectId != projectId)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyProject);
                }

                //Make sure user id is set
                if (!remoteProjectUser.UserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership");
                    Logger.Flush();
                    throw CreateFault("NeedToProvideUserId", Messages.Services_UserIdIsNull);
                }

                //Make sure user is member of the project
                ProjectUser updateProjectUser = projectUsers.FirstOrDefault(p => p.UserId == remoteProjectUser.UserId.Value);
                if (updateProjectUser == null)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership");
                    Logger.Flush();
                    throw CreateFault("NotFindProjectMembership", Messages.Services_UserMembershipNotFound);
                }

                //Set the object for updating
                updateProjectUser.StartTracking();
                updateProjectUser.ProjectRoleId = remoteProjectUser.ProjectRoleId;

                //Now update the list
                projectManager.UpdateMembership(projectUsers);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_UpdateUserMembership", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

    }
}
