using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Net;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

using Resources;


namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Creates a new child project from a parent template
        /// </summary>
        /// <param name="existing_project_id">The id of the project to clone from</param>
        /// <param name="remoteProject">The new project</param>
        /// <returns>The new project</returns>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// 
        /// <remarks>
        /// POST:
        ///     /projects[?existing_project_id=x]
        /// </remarks>
        public RemoteProject Project_Create(string existing_project_id, RemoteProject remoteProject)
        {
            // Only active, approved, unlocked administrators may create projects; project
            // membership does not enter into it.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Create");

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // The parse happens before the administrator check, so a malformed existing_project_id
            // is rejected even for a caller who would later be refused.
            int? existingProjectId = RestUtils.ConvertToInt32Nullable(existing_project_id, "existing_project_id");

            //Make sure the user is a system administrator
            try
            {
                // This block throws its own WebFaultException, which passes through because the
                // catch below handles only ArtifactNotExistsException.
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(userId.Value);
                // A user who is missing, not an admin, inactive, unapproved or locked all get the
                // same refusal.
                if (user == null || user.Profile.IsAdmin == false || user.IsActive == false || user.IsApproved == false || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateProjects, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                // A user id that no longer resolves to a user gives a bare 401 with no message.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Null or empty description and website are normalized to empty strings before they
            // reach the manager.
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
            ProjectManager projectManager = new ProjectManager();

            //See if we are cloning an existing project (with sample data)
            if (existingProjectId.HasValue)
            {
                // Cloning uses the source project's settings except remoteProject.Active; the two flags
                // before it are passed as true and false.
                int projectId = projectManager.CreateFromExisting(remoteProject.Name, description, website, existingProjectId.Value, true, false, remoteProject.Active);
                remoteProject.ProjectId = projectId;
            }
            else
            {
                // A new project from scratch takes its active flag from the request and records
                // the caller's id.
                int projectId = projectManager.Insert(remoteProject.Name, null, description, website, remoteProject.Active, null, userId);
                remoteProject.ProjectId = projectId;
            }

            // Failures in creation are not wrapped, so they reach the client unchanged and no exit
            // event is logged for them.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Create");
            Logger.Flush();
            return remoteProject;
        }

        /// <summary>
        /// Deletes an existing project
        /// </summary>
        /// <param name="project_id">The id of the project we want to delete</param>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// 
        /// <remarks>
        /// DELETE:
        ///     /projects/{id}
        /// </remarks>
        public void Project_Delete(string project_id)
        {
            // Deletion is limited to administrators; the caller need not be a member of the
            // project.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Delete");

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Handle the project id which may have an item type prefix
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a system administrator
            try
            {
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(userId.Value);
                if (user == null || user.Profile.IsAdmin == false || user.IsActive == false || user.IsApproved == false || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteProjects, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Delete the project
            ProjectManager projectManager = new ProjectManager();
            // The caller's id is passed along with the project id. Any failure here is not caught
            // and reaches the client unwrapped.
            projectManager.Delete(userId.Value, projectId, null);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Delete");
            Logger.Flush();
        }

        /// <summary>
        /// Refreshes the test execution status and task progress caches of a project
        /// </summary>
        /// <param name="project_id">The id of the project we want to refresh</param>
        /// <param name="release_id">The optional release id to restrict to</param>
        /// <param name="run_async">Specifies whether the refreshing happens in the background</param>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// 
        /// <remarks>
        /// POST:
        ///     /projects/{project_id}/refresh-caches?release_id={release_id}&run_async=true/false
        /// </remarks>
        public void Project_RefreshProgressExecutionStatusCaches(string project_id, string release_id, string run_async)
        {
            // All three query values are parsed before the admin check, so malformed input is
            // refused first.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RefreshProgressExecutionStatusCaches");

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RefreshProgressExecutionStatusCaches");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RefreshProgressExecutionStatusCaches");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if the release id was specified
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // If release_id is missing the value is null, which is handed on so the refresh is not
            // limited to one release.
            int? projectRelease = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //See if we should refresh in the background
            bool runAsync = RestUtils.ConvertToBoolean(run_async, "run_async");

            //Make sure the user is a system administrator
            try
            {
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(userId.Value);
                if (user == null || user.Profile.IsAdmin == false || user.IsActive == false || user.IsApproved == false || user.IsLocked)
                {
                    // The refusal message here speaks of modifying a project, but the test is the
                    // same administrator check used for create and delete.
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyProject, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Surround in a try...catch to return errors correctly
            try
            {
                ProjectManager projectManager = new ProjectManager();
                projectManager.RefreshTestStatusAndTaskProgressCache(projectId, runAsync, projectRelease);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RefreshProgressExecutionStatusCaches", exception);

                //Re-throw as WebFault Exception
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves just the list of projects that the currently-logged in user has access to
        /// </summary>
        /// <returns>List of project data items</returns>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// 
        /// <remarks>
        /// GET:
        ///     /projects
        /// </remarks>
        public List<RemoteProject> Project_Retrieve()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Retrieve");

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Surround in a try...catch to return errors correctly
            try
            {
                ProjectManager projectManager = new ProjectManager();
                // Only projects the user can see are listed; a user with none gets an empty list.
                List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);

                //Populate the list of dataobjects
                List<RemoteProject> remoteProjects = new List<RemoteProject>();
                foreach (ProjectForUserView project in projects)
                {
                    RemoteProject remoteProject = new RemoteProject();
                    // Each view row is converted to a Project entity so that the same
                    // PopulateProject mapping serves both this list and the single-project lookup.
                    PopulationFunctions.PopulateProject(remoteProject, ArtifactHelper.ConvertTo<ProjectForUserView, Project>(project));
                    remoteProjects.Add(remoteProject);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Retrieve");
                Logger.Flush();
                return remoteProjects;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_Retrieve", exception);

                //Re-throw as WebFault Exception
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves the project information based on the project id
        /// </summary>
        /// <param name="project_id">The id of the project we want the information for</param>
        /// <returns>The project object</returns>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// 
        /// <remarks>
        /// GET:
        ///     /projects/{id}
        /// </remarks>
        public RemoteProject Project_RetrieveById(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveById");

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Handle the project id which may have an item type prefix
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a part of this project
            ProjectManager projectManager = new ProjectManager();
            // The membership check runs before the lookup, so a missing project normally shows up
            // as a 401 here rather than the 404 below.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Call the project manager to get data
                Project project = projectManager.RetrieveById(projectId);

                //Populate the list of data-objects (only populate the basic fields)
                RemoteProject remoteProject = new RemoteProject();
                PopulationFunctions.PopulateProject(remoteProject, project);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveById");
                Logger.Flush();
                return remoteProject;
            }
            catch (ArtifactNotExistsException exception)
            {
                // This 404 only arises if the project disappears between the membership check and
                // the lookup.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveById", Resources.Messages.Service_ProjectNotFound);
                Logger.Flush();
                // ArtifactNotExistsException must be caught before the general Exception handler,
                // or it would become a 400.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveById", exception);

                //Re-throw as WebFault Exception
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves the project users information based on the project id
        /// </summary>
        /// <param name="project_id">The id of the project we want the information for</param>
        /// <returns>The project user objects</returns>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// 
        /// <remarks>
        /// GET:
        ///     /projects/{id}/users
        /// </remarks>
        public List<RemoteProjectUser> Project_RetrieveUserMembership(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveUserMembership");

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Handle the project id which may have an item type prefix
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a part of this project
            ProjectManager projectManager = new ProjectManager();
            // The same membership check used for RetrieveById means any member can see everyone in
            // the project.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                // The second argument to RetrieveUserMembershipById is passed as true.
                List<ProjectUser> userMemberships = projectManager.RetrieveUserMembershipById(projectId, true);

                //Populate the list of dataobjects (only populate the basic fields)
                List<RemoteProjectUser> remoteUserMemberships = new List<RemoteProjectUser>();
                foreach (ProjectUser userMembership in userMemberships)
                {
                    RemoteProjectUser remoteUserMembership = new RemoteProjectUser();
                    PopulationFunctions.PopulateProjectUser(remoteUserMembership, userMembership);

                    //Add to the list
                    remoteUserMemberships.Add(remoteUserMembership);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveUserMembership");
                Logger.Flush();
                return remoteUserMemberships;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Project_RetrieveUserMembership", exception);

                //Re-throw as WebFault Exception
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
    }
}
