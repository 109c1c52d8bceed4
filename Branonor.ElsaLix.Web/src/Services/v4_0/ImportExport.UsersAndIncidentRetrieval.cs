using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using System.Web.Security;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : Branonor.ElsaLix.Web.Services.v4_0.ServiceBase, IImportExport
    {
        #region User_ Methods

        /// <summary>
        /// Creates a new user
        /// </summary>
        /// <param name="remoteUser">The user details</param>
        /// <returns>The updated artifact details</returns>
        /// <param name="password">The user's initial password</param>
        /// <param name="passwordQuestion">The user's secret question</param>
        /// <param name="passwordAnswer">The user's secret answer</param>
        /// <param name="projectRoleId">The user's role on the current project (optional) if being assigned to a project</param>
        /// <remarks>Requires administrative rights</remarks>
        /// <exception cref="SoapException">Raised if the user does not have administrative rights or is not authenticated</exception>
        public RemoteUser User_Create(RemoteUser remoteUser, string password, string passwordQuestion, string passwordAnswer, int? projectRoleId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create");

            // The caller must not supply an id, because ids are assigned on creation. This is
            // checked before authentication, so an unauthenticated caller sending an id gets this
            // fault rather than the login fault.
            if (remoteUser.UserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_UserIdNotNull);
            }

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure the user has a connection to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure user is an administrator
            if (!IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateUsers);
            }

            try
            {
                ProjectManager projectManager = new ProjectManager();

                //See if the user already exists
                MembershipUser currentUser = Membership.GetUser(remoteUser.UserName);
                // An existing login name is not treated as an error. Its stored details are left
                // untouched, and the call only adds project membership if a role was given. The
                // caller's object is returned with the existing id filled in.
                if (currentUser != null)
                {
                    //See if we need to make him part of the existing project, if so he's already got a membership record
                    int existingUserId = (int)currentUser.ProviderUserKey;
                    // The id is written back onto the caller's object so the returned RemoteUser
                    // identifies the account that was actually matched.
                    remoteUser.UserId = existingUserId;
                    if (projectRoleId.HasValue)
                    {
                        try
                        {
                            // A repeat membership for the same user and project raises one of the
                            // two exceptions caught below. Swallowing them makes repeated calls
                            // with the same role succeed without a change.
                            projectManager.InsertUserMembership(existingUserId, projectId, projectRoleId.Value);
                        }
                        catch (ProjectDuplicateMembershipRecordException)
                        {
                            //We just ignore this as it just means that the user is already
                            //a member of the project
                        }
                        catch (EntityConstraintViolationException)
                        {
                            //We just ignore this as it just means that the user is already
                            //a member of the project
                        }
                    }
                    // This early return skips the exit log entry that the other success path
                    // writes.
                    return remoteUser;
                }
                else
                {
                    //Create the user
                    MembershipCreateStatus status;
                    // The cast to SpiraMembershipProvider is needed because this CreateUser
                    // overload also takes the LDAP DN and RSS token, which the standard
                    // Membership.CreateUser does not accept.
                    currentUser = ((SpiraMembershipProvider)(Membership.Provider)).CreateUser(remoteUser.UserName, password, remoteUser.EmailAddress, passwordQuestion, passwordAnswer, remoteUser.Approved, remoteUser.LdapDn, remoteUser.RssToken, out status);
                    if (status == MembershipCreateStatus.Success)
                    {
                        // A Success status with no user object is still treated as a failure, so
                        // the code below never dereferences a null user.
                        if (currentUser == null)
                        {
                            string message = "Unable to create user - " + status.ToString();
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create", message);
                            Logger.Flush();
                            throw CreateFault(status.ToString(), message);
                        }

                        //Create the profile
                        ProfileEx profile = new ProfileEx(remoteUser.UserName);
                        profile.FirstName = remoteUser.FirstName;
                        profile.LastName = remoteUser.LastName;
                        profile.MiddleInitial = remoteUser.MiddleInitial;
                        if (projectRoleId.HasValue)
                        {
                            // The newly connected project becomes the user's last opened project
                            // only when they are actually being added to it.
                            profile.LastOpenedProjectId = projectId;
                        }
                        // New accounts always start with email enabled, whatever the caller sent.
                        profile.IsEmailEnabled = true;
                        profile.Department = remoteUser.Department;
                        profile.IsAdmin = remoteUser.Admin;
                        // The profile is saved only for a freshly created user. The duplicate-name
                        // branch below reuses an existing account and leaves its profile alone.
                        profile.Save();
                    }
                    else if (status == MembershipCreateStatus.DuplicateUserName)
                    {
                        // This covers a user created between the lookup above and CreateUser. The
                        // existing account is fetched again and still gets the project membership
                        // below.
                        currentUser = Membership.GetUser(remoteUser.UserName);
                    }
                    else
                    {
                        string message = "Unable to create user - " + status.ToString();
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create", message);
                        Logger.Flush();
                        throw CreateFault(status.ToString(), message);
                    }

                    //Make this user part of the project, if needed
                    int newUserId = (int)currentUser.ProviderUserKey;
                    remoteUser.UserId = newUserId;
                    if (projectRoleId.HasValue)
                    {
                        try
                        {
                            // Duplicate memberships are ignored here for the same reason as in the
                            // existing-user branch.
                            projectManager.InsertUserMembership(newUserId, projectId, projectRoleId.Value);
                        }
                        catch (ProjectDuplicateMembershipRecordException)
                        {
                            //We just ignore this as it just means that the user is already
                            //a member of the project
                        }
                        catch (EntityConstraintViolationException)
                        {
                            //We just ignore this as it just means that the user is already
                            //a member of the project
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create", exception);
                Logger.Flush();
                // A bare rethrow keeps the original exception and stack. Unlike the retrieve
                // methods, it is not passed through ConvertExceptions.
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Create");
            Logger.Flush();
            return remoteUser;
        }

        /// <summary>
        /// Retrieves a list of users for the currently connected project
        /// </summary>
        /// <returns>List of project users</returns>
        /// <remarks>Requires just connection to project</remarks>
        /// <exception cref="SoapException">Raised if the user is not authenticated or is not connected to a project</exception>
        public List<RemoteProjectUser> Project_RetrieveUserMembership()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Project_RetrieveUserMembership");

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Project_RetrieveUserMembership");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure the user has a connection to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Project_RetrieveUserMembership");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            // Any failure in the lookup or population is logged and converted to a service fault
            // by ConvertExceptions.
            try
            {
                ProjectManager projectManager = new ProjectManager();

                //First retrieve the list of users
                List<ProjectUser> users = projectManager.RetrieveUserMembershipById(projectId, true);

                //Populate the list - any authenticated user can see this info
                List<RemoteProjectUser> remoteUsers = new List<RemoteProjectUser>();
                foreach (ProjectUser user in users)
                {
                    RemoteProjectUser remoteUser = new RemoteProjectUser();
                    PopulationFunctions.PopulateProjectUser(remoteUser, user);
                    remoteUsers.Add(remoteUser);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Project_RetrieveUserMembership");
                Logger.Flush();
                return remoteUsers;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Project_RetrieveUserMembership", exception);
                Logger.Flush();
                // ConvertExceptions turns the exception into the fault that is thrown to the
                // client.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a user by id
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <returns>The user details</returns>
        /// <remarks>Admin and non-admin users alike can retrieve info on users</remarks>
        /// <exception cref="FaultException">Raised if the user is not authenticated</exception>
        public RemoteUser User_RetrieveById(int userId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_RetrieveById");

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // No project connection is required, so users can be looked up by id even without a
            // connected project.
            UserManager userManager = new UserManager();
            try
            {
                //First retrieve the user - don't load extended info
                User user = userManager.GetUserById(userId, false);

                //Populate the remote user - any authenticated user can see this info
                RemoteUser remoteUser = new RemoteUser();
                // The caller's admin status is passed in so the populated details can differ for
                // administrators and non-administrators.
                PopulationFunctions.PopulateUser(remoteUser, user, this.IsSystemAdmin);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_RetrieveById");
                Logger.Flush();
                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                // Only ArtifactNotExistsException is handled here. Other exceptions propagate
                // unlogged by this method.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_RetrieveById", "Unable to locate requested user", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Retrieves a user by userName
        /// </summary>
        /// <param name="userName">The userName of the user</param>
        /// <returns>The user details</returns>
        /// <remarks>Admin and non-admin users alike can retrieve info on users</remarks>
        /// <exception cref="FaultException">Raised if the user is not authenticated</exception>
        public RemoteUser User_RetrieveByUserName(string userName)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_RetrieveByUserName");

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_RetrieveByUserName");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            UserManager userManager = new UserManager();
            try
            {
                //First retrieve the user - don't load extended info
                User user = userManager.GetUserByLogin(userName, false, false);

                //Populate the remote user - any authenticated user can see this info
                RemoteUser remoteUser = new RemoteUser();
                PopulationFunctions.PopulateUser(remoteUser, user, this.IsSystemAdmin);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_RetrieveByUserName");
                Logger.Flush();
                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_RetrieveByUserName", "Unable to locate requested user", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Deletes an existing user from the system
        /// </summary>
        /// <param name="userId">The id of the existing user</param>
        /// <remarks>Requires system adminitrator rights</remarks>
        /// <exception cref="SoapException">Raised if the user does not have administrative rights or is not authenticated</exception>
        public void User_Delete(int userId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Delete");

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Delete");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //We need to make sure that the user is an administrator to delete a user from the system
            //Note that we don't need the user to currently be associated with a project
            if (!IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Delete");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                UserManager userManager = new UserManager();
                // A false result from DeleteUser is turned into a fault. That fault is then caught
                // below and replaced with the generic delete fault.
                if (!userManager.DeleteUser(userId, true))
                {
                    throw CreateFault("DeleteUserFailed", "Failed to delete user.");
                }
            } 
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Delete", exception, "Trying to delete specified user #" + userId.ToString(), "Application");
                // Every failure reaches the client as a fault whose code is the exception's type
                // name and whose text is the fixed message. Only the log keeps the details.
                throw CreateFault(exception.GetType().ToString(), "Unable to delete user.");
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::User_Delete");
        }

        #endregion

        #region Incident_ Methods

        /// <summary>
        /// Retrieves the count of the number of incidents in the connected project, based on the supplied filters.
        /// </summary>
        /// <param name="remoteFilters">A list of filters to apply</param>
        /// <returns>Total number of incidents</returns>
        /// <remarks>Requires project membership and authorization to view incidents</remarks>
        /// <exception cref="SoapException">Raised if the user is not authenticated or is not connected to a project or they aren't authorized to view incidents</exception>
        public long Incident_Count(List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Count";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure the user has a connection to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure user is authorized to view incidents in the current project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)RemoteEnumerations.ProjectAndTemplatePermission.BrowseView) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Convert the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the count from the business class
            IncidentManager incidentManager = new IncidentManager();
            // The count is always scoped to the connected project.
            long count = incidentManager.Count(projectId, filters, 0, false);

            Logger.LogExitingEvent(METHOD_NAME);
            return count;
        }

        /// <summary>
        /// Retrieves the list of incidents in the connected project, based on the supplied filters, sort and the paging parameters
        /// </summary>
        /// <param name="remoteFilters">A list of filters to apply</param>
        /// <param name="remoteSort">The sort expression to apply</param>
        /// <param name="startingRow">The starting row (1 = first row)</param>
        /// <param name="numberOfRows">How many rows to retrieve</param>
        /// <returns>List of incidents</returns>
        /// <remarks>Requires project membership and authorization to view incidents</remarks>
        /// <exception cref="SoapException">Raised if the user is not authenticated or is not connected to a project, they aren't authorized to view incidents, no sort key was provided or the paging parameters are out of range</exception>
        public List<RemoteIncident> Incident_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Retrieve");

            //Make sure we have a valid sort
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Retrieve");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure the user has a connection to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure user is authorized to view incidents in the current project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)RemoteEnumerations.ProjectAndTemplatePermission.BrowseView) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Convert the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Populate the custom property list
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Finally retrieve the list of incidents from the business class
            IncidentManager incidentManager = new IncidentManager();
            // Paging is passed through unchanged. startingRow is 1-based, so startingRow 1 with
            // numberOfRows 10 returns the first ten matches.
            List<IncidentView> incidents = incidentManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, false);
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);

            //Convert to a remote list
            List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
            foreach (IncidentView incident in incidents)
            {
                RemoteIncident remoteIncident = new RemoteIncident();
                // No test run step id applies to a filtered listing, so null is passed.
                PopulationFunctions.PopulateIncident(remoteIncident, incident, null);
                // The template's definitions are loaded once and reused for every incident in the
                // list.
                PopulationFunctions.PopulateCustomProperties(remoteIncident, incident, customProperties);
                remoteIncidents.Add(remoteIncident);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Retrieve");
            Logger.Flush();

            return remoteIncidents;
        }

        /// <summary>
        /// Retrieves the list of incidents associated with a test run step
        /// </summary>
        /// <returns>List of incidents</returns>
        /// <remarks>Requires project membership and authorization to view incidents</remarks>
        /// <exception cref="SoapException">Raised if the user is not authenticated or is not connected to a project or they aren't authorized to view incidents</exception>
        public List<RemoteIncident> Incident_RetrieveByTestRunStep(int testRunStepId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestRunStep");

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestRunStep");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure the user has a connection to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestRunStep");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure user is authorized to view incidents in the current project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)RemoteEnumerations.ProjectAndTemplatePermission.BrowseView) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestRunStep");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Populate the custom property list
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Finally retrieve the list of incidents from the business class - only for the current user's project
            IncidentManager incidentManager = new IncidentManager();
            // This lookup is by step id only and is not limited to a project. The loop below drops
            // incidents from other projects.
            List<IncidentView> incidents = incidentManager.RetrieveByTestRunStepId(testRunStepId);
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);

            //Convert to a remote list
            List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
            foreach (IncidentView incident in incidents)
            {
                // Only incidents in the connected project are returned. This keeps the permission
                // check above meaningful for the step lookup.
                if (incident.ProjectId == projectId)
                {
                    RemoteIncident remoteIncident = new RemoteIncident();
                    // The test run step id is passed through so each returned incident carries the
                    // step it was looked up by.
                    PopulationFunctions.PopulateIncident(remoteIncident, incident, testRunStepId);
                    PopulationFunctions.PopulateCustomProperties(remoteIncident, incident, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestRunStep");
            Logger.Flush();

            return remoteIncidents;
        }

        /// <summary>
        /// Retrieves the list of incidents associated with a test step
        /// </summary>
        /// <returns>List of incidents</returns>
        /// <remarks>Requires project membership and authorization to view incidents</remarks>
        /// <exception cref="SoapException">Raised if the user is not authenticated or is not connected to a project, they aren't authorized to view incidents</exception>
        public List<RemoteIncident> Incident_RetrieveByTestStep(int testStepId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestStep");

            //Make sure the user is authenticated at least
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestStep");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure the user has a connection to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestStep");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure user is authorized to view incidents in the current project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)RemoteEnumerations.ProjectAndTemplatePermission.BrowseView) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestStep");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Populate the custom property list
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Finally retrieve the list of incidents from the business class - only for the current user's project
            IncidentManager incidentManager = new IncidentManager();
            // As with test run steps, this lookup is not limited to a project, so results are
            // filtered in the loop below.
            List<IncidentView> incidents = incidentManager.RetrieveByTestStepId(testStepId);
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);

            //Convert to a remote list
            List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
            foreach (IncidentView incident in incidents)
            {
                // Incidents belonging to other projects are skipped. If none match, the result is
                // an empty list rather than a fault.
                if (incident.ProjectId == projectId)
                {
                    RemoteIncident remoteIncident = new RemoteIncident();
                    // Null is passed here because the incidents were found by test step, not by
                    // test run step.
                    PopulationFunctions.PopulateIncident(remoteIncident, incident, null);
                    PopulationFunctions.PopulateCustomProperties(remoteIncident, incident, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveByTestStep");
            Logger.Flush();

            return remoteIncidents;
        }
        #endregion
    }
}
