using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Security;


using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Provides a RESTful set of methods for accessing ElsaLix system artifacts
    /// </summary>
    /// <remarks>
    /// 	<para>As a standard all parameters passed by the REST service (either in the URL or as query-string parameters) are passed as STRINGS.
    /// This gives the greatest amount of flexibility and simplifies the application interface.</para>
    /// 
    /// 	<para>The response format is the same as for the corresponding SOAP methods that provide the same functionality.</para>
    /// 
    /// Please refer to the service reference guide for more information.
    /// </remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Requirement

        /// <summary>
        /// Moves an existing Requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The requirement id</param>
        /// <param name="destination_requirement_id">The id of the requirement to move above (or null)</param>
        public void Requirement_Move(string project_id, string requirement_id, string destination_requirement_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Requirement_Move";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            //If we aren't a user access token session we must have the pre-set authenticated user ID
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            // Value cannot throw here because a null AuthenticatedUserId was rejected just above.
            int userId = AuthenticatedUserId.Value;

            //Convert to the real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            // An empty or absent destination converts to null, not to zero.
            int? destinationRequirementId = RestUtils.ConvertToInt32Nullable(destination_requirement_id, "destination_requirement_id");

            //First check that the project is in the set allowed for the user
            ProjectManager projectManager = new ProjectManager();
            // The project must be in the caller's own project list before the permission check
            // runs. A project the caller cannot see returns 401 with the project id in the
            // message, not a permission message.
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            // Moving requires Full permission on requirements in the project. Being a project
            // member alone is not enough.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Full))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            //Call the application logic
            try
            {
                //Make sure the item is in the right project
                RequirementManager requirementManager = new RequirementManager();
                // A missing requirement is expected to raise ArtifactNotExistsException, which the
                // catch below turns into a 404. The project id comparison rejects a requirement
                // that exists but belongs to another project.
                if (requirementManager.RetrieveById2(projectId, requirementId).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // The destination is only checked when one is given. A null destination skips this
                // lookup and is passed on to Move as null. A destination in another project is
                // rejected with the same fault as the source.
                if (destinationRequirementId.HasValue && requirementManager.RetrieveById2(projectId, destinationRequirementId.Value).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now move the requirement
                requirementManager.Move(userId, projectId, requirementId, destinationRequirementId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_RequirementNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Indents an existing requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The requirement id</param>
        public void Requirement_Indent(string project_id, string requirement_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Requirement_Indent";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            //If we aren't a user access token session we must have the pre-set authenticated user ID
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert to the real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //First check that the project is in the set allowed for the user
            ProjectManager projectManager = new ProjectManager();
            // Project visibility is checked before requirement permission, so an unknown project
            // gives the project-specific 401.
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            // Indent needs the same Full requirement permission as Move.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Full))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            //Call the application logic
            try
            {
                //Make sure the item is in the right project
                RequirementManager requirementManager = new RequirementManager();
                // As in Requirement_Move, a missing requirement becomes a 404 through the catch
                // below, and one from another project is rejected.
                if (requirementManager.RetrieveById2(projectId, requirementId).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now indent the requirement
                requirementManager.Indent(userId, projectId, requirementId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_RequirementNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Outdents an existing requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The requirement id</param>
        public void Requirement_Outdent(string project_id, string requirement_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Requirement_Outdent";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            //If we aren't a user access token session we must have the pre-set authenticated user ID
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert to the real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //First check that the project is in the set allowed for the user
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            // Outdent needs the same Full requirement permission as Move and Indent.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Full))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            //Call the application logic
            try
            {
                //Make sure the item is in the right project
                RequirementManager requirementManager = new RequirementManager();
                // Same ownership check as Indent. A missing item goes to the 404 catch.
                if (requirementManager.RetrieveById2(projectId, requirementId).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now outdent the requirement
                requirementManager.Outdent(userId, projectId, requirementId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_RequirementNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves the list of comments associated with a particular requirement
        /// </summary>
        /// <param name="project_id">The id of the project the requirement belongs to</param>
        /// <param name="requirement_id">The id of the Requirement</param>
        /// <returns>The list of associated comment objects</returns>
        public List<RemoteComment> Requirement_RetrieveComments(string project_id, string requirement_id)
        {
            // Starts as an empty list, so an id that is not positive returns no comments rather
            // than a fault.
            List<RemoteComment> remoteComments = new List<RemoteComment>();

            //Convert to the real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            // A requirement id of zero or below skips the lookup entirely and returns the empty
            // list.
            if (requirementId > 0)
            {
                //The underlying method just uses the artifact id, so nothing further needed here
                remoteComments = this.commentRetrieve(projectId, requirementId, Artifact.ArtifactTypeEnum.Requirement);
            }

            return remoteComments;
        }

        /// <summary>
        /// Used to create a new comment
        /// </summary>
        /// <param name="project_id">The id of the project the requirement belongs to</param>
        /// <param name="requirement_id">The id of the requirement artifact</param>
        /// <param name="remoteComment">The comment to be created</param>
        /// <returns>The newly created comment object (refreshed from database)</returns>
        public RemoteComment Requirement_CreateComment(string project_id, string requirement_id, RemoteComment remoteComment)
        {
            //Convert to the real datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            //requirement_id is only validated, the artifact id is taken from the comment
            RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Call the main method
            return this.createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.Requirement);
        }
        #endregion

        #region User

        /// <summary>
        /// Create a new user
        /// </summary>
        /// <param name="password">The password (must meet the complexity policy)</param>
        /// <param name="password_question">The password question</param>
        /// <param name="password_answer">The password answer</param>
        /// <param name="project_id">The id of the project to assign, if any</param>
        /// <param name="project_role_id">The id of the project role to assign</param>
        /// <param name="remoteUser">The new user to add</param>
        /// <returns>The newly created user object</returns>
        public RemoteUser User_Create(string password, string password_question, string password_answer, string project_id, string project_role_id, RemoteUser remoteUser)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::User_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that the user id has not been set
            if (remoteUser.UserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_UserIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            //If we aren't a user access token session we must have the pre-set authenticated user ID
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert parameters to native types
            int? projectId = RestUtils.ConvertToInt32Nullable(project_id, "project_id");
            int? projectRoleId = RestUtils.ConvertToInt32Nullable(project_role_id, "project_role_id");

            //Make sure that the user is an active administrator.
            try
            {
                User user = new UserManager().GetUserById(userId);
                // All five conditions must hold: the profile is admin, and the account is active,
                // approved and not locked. Any one failing gives 401 with the create-users
                // message.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                // A caller id that no longer resolves gives a bare 401 with no message body.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                ProjectManager projectManager = new ProjectManager();

                //See if the user called Users_Create to try to create a pre-existing user
                MembershipUser membershipUser = Membership.GetUser(remoteUser.UserName);
                if (membershipUser != null)
                {
                    // Assumes the membership provider stores integer keys. A key of another type
                    // would fail this cast.
                    int newUserId = (int)membershipUser.ProviderUserKey;

                    //This is OK, we just pretend we created it and return the existing user's id
                    remoteUser.UserId = newUserId;

                    //We do need to create a project-user record however
                    if (projectRoleId != null && projectId != null)
                    {
                        try
                        {
                            // The role is added for the existing user too. A duplicate membership
                            // or constraint violation is swallowed, so repeating the call with the
                            // same data does not fail.
                            projectManager.InsertUserMembership(newUserId, projectId.Value, projectRoleId.Value);
                        }
                        catch (ProjectDuplicateMembershipRecordException)
                        {
                            //If the account already has membership - ignore
                        }
                        catch (EntityConstraintViolationException)
                        {
                            //If the account already has membership - ignore
                        }
                    }

                    return remoteUser;
                }
                else
                {
                    MembershipCreateStatus status;
                    // The configured membership provider must be SpiraMembershipProvider. Any
                    // other provider fails this cast before any user is created.
                    membershipUser = ((SpiraMembershipProvider)Membership.Provider).CreateUser(remoteUser.UserName, password, remoteUser.EmailAddress, password_question, password_answer, remoteUser.Approved, remoteUser.LdapDn, remoteUser.RssToken, out status);
                    if (status == MembershipCreateStatus.Success)
                    {
                        // Success with no user object is treated as a failure and reported with
                        // the status name as the fault code.
                        if (membershipUser != null)
                        {
                            //Create a user profile record as well
                            ProfileEx profile = new ProfileEx(remoteUser.UserName);
                            profile.FirstName = remoteUser.FirstName;
                            profile.LastName = remoteUser.LastName;
                            profile.MiddleInitial = remoteUser.MiddleInitial;
                            // The last opened project follows the role being present, not the
                            // project. A role with no project stores a null project here.
                            if (projectRoleId != null)
                            {
                                profile.LastOpenedProjectId = projectId;
                            }
                            //Enable emails by default
                            profile.IsEmailEnabled = true;
                            profile.Department = remoteUser.Department;
                            // The admin flag comes straight from the request body. It is accepted
                            // here because only admins reach this point.
                            profile.IsAdmin = remoteUser.Admin;
                            // The profile is saved only on a fresh create. The duplicate-name
                            // branch below keeps the existing profile unchanged.
                            profile.Save();
                        }
                        else
                        {
                            string errorMessage = "Unable to create user - " + status.ToString();
                            Logger.LogErrorEvent(METHOD_NAME, errorMessage);
                            Logger.Flush();
                            throw CreateFault(status.ToString(), errorMessage);
                        }
                    }
                    else if (status == MembershipCreateStatus.DuplicateUserName)
                    {
                        //Use the existing user
                        membershipUser = Membership.GetUser(remoteUser.UserName);
                    }
                    else
                    {
                        // Any other status, such as an invalid password or email, becomes a fault
                        // whose code is the status name.
                        string errorMessage = "Unable to create user - " + status.ToString();
                        Logger.LogErrorEvent(METHOD_NAME, errorMessage);
                        Logger.Flush();
                        throw CreateFault(status.ToString(), errorMessage);
                    }

                    //See if we have to assign them to a project
                    int newUserId = (int)membershipUser.ProviderUserKey;
                    remoteUser.UserId = newUserId;
                    // Same duplicate-tolerant membership insert as in the existing-user branch.
                    if (projectRoleId != null && projectId != null)
                    {
                        try
                        {
                            projectManager.InsertUserMembership(newUserId, projectId.Value, projectRoleId.Value);
                        }
                        catch (ProjectDuplicateMembershipRecordException)
                        {
                            //If the account already has membership - ignore
                        }
                        catch (EntityConstraintViolationException)
                        {
                            //If the account already has membership - ignore
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure is logged and rethrown unchanged, including the faults raised
                // above. The bare throw keeps the original stack.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteUser;
        }

        /// <summary>
        /// Retrieves the user that is currently logged in
        /// </summary>
        /// <returns>The RemoteUser</returns>
        /// <exception cref="WebFaultException{string}" />
        public RemoteUser User_Retrieve()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::User_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //If we aren't a user access token session we must have the pre-set authenticated user ID
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            UserManager userManager = new UserManager();

            //See if the current user is an admin (admins see more data)
            bool isAdmin = false;
            try
            {
                User user = userManager.GetUserById(userId);
                if (user != null && user.Profile.IsAdmin && user.IsActive && user.IsApproved && !user.IsLocked)
                {
                    isAdmin = true;
                }
            }
            catch (ArtifactNotExistsException)
            {
                //This means that the specified user in the session does not exist. The session is not legit.
            }

            //Find the user specified
            try
            {
                // The caller is looked up a second time. Here a missing record gives 404 instead
                // of being ignored.
                User user = userManager.GetUserById(userId);
                RemoteUser remoteUser = new RemoteUser();
                // isAdmin controls how much of the user record is filled in.
                PopulationFunctions.PopulateUser(remoteUser, user, isAdmin);
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_UserNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves the specified user - administrators see more data
        /// </summary>
        /// <param name="user_id">The id of the user you want to retrieve</param>
        /// <returns>The RemoteUser</returns>
        /// <exception cref="WebFaultException{string}" />
        public RemoteUser User_RetrieveById(string user_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::User_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);
            //Make sure we have an active session with current authentication credentials.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //If we aren't a user access token session we must have the pre-set authenticated user ID
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            UserManager userManager = new UserManager();

            //See if the current user is an admin (admins see more data)
            bool isAdmin = false;
            try
            {
                // Only the caller's admin status is decided here. A missing caller record leaves
                // it false rather than failing.
                User user = userManager.GetUserById(userId);
                if (user != null && user.Profile.IsAdmin && user.IsActive && user.IsApproved && !user.IsLocked)
                {
                    isAdmin = true;
                }
            }
            catch (ArtifactNotExistsException)
            {
                //This means that the specified user in the session does not exist. The session is not legit.				
            }

            //Convert the parameter to an actual integer
            int retrieveUserId = RestUtils.ConvertToInt32(user_id, "user_id");

            //Find the user specified.
            try
            {
                // A missing target user becomes a 404 through the catch below.
                User user = userManager.GetUserById(retrieveUserId);
                RemoteUser remoteUser = new RemoteUser();
                PopulationFunctions.PopulateUser(remoteUser, user, isAdmin);
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_UserNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves the specified user - administrators see more data
        /// </summary>
        /// <param name="user_name">The username of the user you want to retrieve</param>
        /// <returns>The RemoteUser</returns>
        /// <exception cref="WebFaultException{string}" />
        public RemoteUser User_RetrieveByUserName(string user_name)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::User_RetrieveByUserName";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have an active session with current authentication credentials.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //If we aren't a user access token session we must have the pre-set authenticated user ID
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            UserManager userManager = new UserManager();

            //See if the current user is an admin (admins see more data)
            bool isAdmin = false;
            try
            {
                // Same admin test as in User_RetrieveById. Non-admins get the reduced view.
                User user = userManager.GetUserById(userId);
                if (user != null && user.Profile.IsAdmin && user.IsActive && user.IsApproved && !user.IsLocked)
                {
                    isAdmin = true;
                }
            }
            catch (ArtifactNotExistsException)
            {
                //This means that the specified user in the session does not exist. The session is not legit.				
            }

            //Find the user specified.
            try
            {
                // The lookup is by login name as passed, with no conversion. An unknown login
                // becomes a 404.
                User user = userManager.GetUserByLogin(user_name);
                RemoteUser remoteUser = new RemoteUser();
                PopulationFunctions.PopulateUser(remoteUser, user, isAdmin);
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_UserNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Deletes an existing user - can only be invoked by an administrator
        /// </summary>
        /// <param name="user_id">The id of the user you want to delete</param>
        /// <exception cref="WebFaultException" />
        public void User_Delete(string user_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::User_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have an active session with current authentication credentials.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //If we aren't a user access token session we must have the pre-set authenticated user ID
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            // The id is converted before the admin check, so a malformed user_id is reported even
            // to a caller who is not allowed to delete.
            int retrieveUserId = RestUtils.ConvertToInt32(user_id, "user_id");

            //Make sure that the user is an active administrator
            try
            {
                User user = new UserManager().GetUserById(userId);
                // Same five-part active-admin test as User_Create, but with the
                // delete-not-authorised message.
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                // A caller id that no longer resolves gives a bare 401.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                //Attempt to delete the user
                UserManager userManager = new UserManager();
                // A false return from DeleteUser is turned into a fault. That fault is then caught
                // just below and reported again.
                if (!userManager.DeleteUser(retrieveUserId, true))
                {
                    throw CreateFault("DeleteUserFailed", "Failed to delete user.");
                }
            }
            catch (Exception exception)
            {
                // Every exception here, including the DeleteUserFailed fault, is logged with the
                // target id. It is then replaced by a fault whose code is the exception type name
                // and whose message is generic, so the inner message does not reach the client.
                Logger.LogErrorEvent(METHOD_NAME, exception, "Trying to delete specified user #" + retrieveUserId, "Application");
                throw CreateFault(exception.GetType().ToString(), "Unable to delete user.");
            }
            Logger.LogExitingEvent(METHOD_NAME);
        }
        #endregion
    }
}
