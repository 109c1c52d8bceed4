/*
 * Serves the user and task endpoints of the REST API as one part of RestService. Most methods
 * follow one pattern: log entry, reject an unauthenticated caller with 401, read the caller's id,
 * check through UserManager whether the caller is an active, approved, unlocked administrator,
 * then call a business manager and map between data objects and Remote* types with
 * PopulationFunctions and UpdateFunctions. Creating a user goes through the ASP.NET Membership
 * provider and a ProfileEx, then optionally adds a project membership through ProjectManager.
 * Creating a task first checks project membership and Create permission. It then validates custom
 * properties against the project's template before the insert and saves them after it. Failures
 * reach the client as WebFaultException with an HTTP status, or as faults built by CreateFault or
 * ConvertExceptions.
 */
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web.Security;
using TaskBL = Branonor.ElsaLix.Business.TaskManager;
using TaskDO = Branonor.ElsaLix.DataModel.Task;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the Rest-based remote API
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>Creates a new user, or reuses an existing one with the same login, and optionally adds it to a project</summary>
        /// <param name="password">The password of the new user</param>
        /// <param name="password_question">The password recovery question</param>
        /// <param name="password_answer">The password recovery answer</param>
        /// <param name="project_id">The id of the project to add the user to (optional)</param>
        /// <param name="project_role_id">The id of the project role to give the user (optional)</param>
        /// <param name="remoteUser">The user to create</param>
        /// <returns>The user with its id populated</returns>
        public RemoteUser User_Create(string password, string password_question, string password_answer, string project_id, string project_role_id, RemoteUser remoteUser)
        {
            // The three guard exits that follow each log the matching exit event and flush before
            // throwing, so the entry and exit records in the log stay paired.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Create");

            //Make sure we're not using a User with an existing ID
            if (remoteUser.UserId.HasValue)
            {
                // A caller-supplied UserId is rejected before any authentication check. A body
                // carrying "UserId": 5 therefore fails with the DataObjectPrimaryKeyNotNull fault
                // even for an anonymous caller.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_UserIdNotNull);
            }

            // IsAuthenticated and AuthenticatedUserId are checked separately. A session that is
            // authenticated but has no user id still gets 401, and both checks must pass before
            // .Value is read below.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int authenticatedUserId = AuthenticatedUserId.Value;
            // Both optional ids are converted up front, before any membership work. A membership
            // is only added when both are present, so a project id sent without a role id is
            // parsed but changes nothing further down.
            int? projectId = RestUtils.ConvertToInt32Nullable(project_id, "project_id");
            int? projectRoleId = RestUtils.ConvertToInt32Nullable(project_role_id, "project_role_id");

            //Only active, approved and unlocked system administrators can create users
            try
            {
                // A caller may create users only if their record exists, Profile.IsAdmin is set,
                // and they are active, approved and not locked; failing any one condition gives
                // 401 with a message. A missing caller may show up either as null or as
                // ArtifactNotExistsException, and both end in 401. The WebFaultException thrown
                // inside is not an ArtifactNotExistsException, so it passes the catch below
                // unchanged.
                DataModel.User authenticatedUser = new UserManager().GetUserById(authenticatedUserId, false);
                if (authenticatedUser == null || !authenticatedUser.Profile.IsAdmin || !authenticatedUser.IsActive || !authenticatedUser.IsApproved || authenticatedUser.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                // One ProjectManager serves both the existing-login path and the new-user path for
                // adding the optional membership.
                ProjectManager projectManager = new ProjectManager();

                //If the user already exists, just add the project membership if requested
                MembershipUser membershipUser = Membership.GetUser(remoteUser.UserName);
                // When the login already exists, the call only adds the membership. The existing
                // id is written into the returned object, and the password, question, answer,
                // profile fields and flags in the request are not applied. Posting login "jdoe"
                // twice returns the same UserId both times.
                if (membershipUser != null)
                {
                    // ProviderUserKey is cast straight to int, so the configured provider must key
                    // users by an integer. Any other key type throws InvalidCastException here,
                    // which the outer catch logs and rethrows.
                    int existingUserId = (int)membershipUser.ProviderUserKey;
                    remoteUser.UserId = existingUserId;
                    if (projectRoleId.HasValue && projectId.HasValue)
                    {
                        try
                        {
                            // Both membership exceptions are swallowed, so a user who is already a
                            // member, or a membership blocked by a constraint violation, still
                            // yields a successful response. Any other exception reaches the outer
                            // catch.
                            projectManager.InsertUserMembership(existingUserId, projectId.Value, projectRoleId.Value);
                        }
                        catch (ProjectDuplicateMembershipRecordException)
                        {
                            //The user is already a member of the project
                        }
                        catch (EntityConstraintViolationException)
                        {
                            //The membership could not be added
                        }
                    }
                    return remoteUser;
                }

                //Create the new user
                MembershipCreateStatus status;
                // The configured provider is cast to the custom provider type to reach a
                // CreateUser overload that also takes the approval flag, LDAP DN and RSS token.
                // With any other provider configured, the cast throws InvalidCastException.
                membershipUser = ((SpiraMembershipProvider)Membership.Provider).CreateUser(remoteUser.UserName, password, remoteUser.EmailAddress, password_question, password_answer, remoteUser.Approved, remoteUser.LdapDn, remoteUser.RssToken, out status);
                if (status == MembershipCreateStatus.Success)
                {
                    // A Success status paired with a null user is treated as a failure and turned
                    // into a fault named after the status.
                    if (membershipUser == null)
                    {
                        string message = "Unable to create user - " + status.ToString();
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Create", message);
                        Logger.Flush();
                        throw CreateFault(status.ToString(), message);
                    }

                    //Now populate the profile of the new user
                    ProfileEx profile = new ProfileEx(remoteUser.UserName);
                    profile.FirstName = remoteUser.FirstName;
                    profile.LastName = remoteUser.LastName;
                    profile.MiddleInitial = remoteUser.MiddleInitial;
                    if (projectRoleId.HasValue)
                    {
                        // The last-opened project is written only when a role id was sent. A role
                        // id without a project id therefore stores null here.
                        profile.LastOpenedProjectId = projectId;
                    }
                    profile.IsEmailEnabled = true;
                    profile.Department = remoteUser.Department;
                    profile.IsAdmin = remoteUser.Admin;
                    profile.Save();
                }
                else if (status == MembershipCreateStatus.DuplicateUserName)
                {
                    // DuplicateUserName here means the login exists by the time CreateUser runs,
                    // even though the earlier Membership.GetUser lookup found nothing. The profile
                    // is not filled in on this path, and flow goes on to the membership step with
                    // that user's id.
                    membershipUser = Membership.GetUser(remoteUser.UserName);
                }
                else
                {
                    // Any other status becomes a fault whose code is the enum name. For example,
                    // InvalidPassword gives code "InvalidPassword" and message "Unable to create
                    // user - InvalidPassword".
                    string message = "Unable to create user - " + status.ToString();
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Create", message);
                    Logger.Flush();
                    throw CreateFault(status.ToString(), message);
                }

                // Both the Success and DuplicateUserName paths reach this point, so the id comes
                // from whichever MembershipUser those paths produced.
                int newUserId = (int)membershipUser.ProviderUserKey;
                remoteUser.UserId = newUserId;

                //Add the project membership if requested
                if (projectRoleId.HasValue && projectId.HasValue)
                {
                    try
                    {
                        // As on the existing-login path, duplicate membership and constraint
                        // violations are ignored and the created user is still returned.
                        projectManager.InsertUserMembership(newUserId, projectId.Value, projectRoleId.Value);
                    }
                    catch (ProjectDuplicateMembershipRecordException)
                    {
                        //The user is already a member of the project
                    }
                    catch (EntityConstraintViolationException)
                    {
                        //The membership could not be added
                    }
                }
            }
            catch (Exception exception)
            {
                // The bare throw rethrows the original exception with its stack after logging it.
                // Faults created inside the try, such as the status faults above, also pass
                // through this log.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Create", exception);
                Logger.Flush();
                throw;
            }

            // Only the new-user path reaches these exit records.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Create");
            Logger.Flush();
            return remoteUser;
        }

        /// <summary>Retrieves the currently authenticated user</summary>
        /// <returns>The authenticated user</returns>
        public RemoteUser User_Retrieve()
        {
            // Returns the caller's own record. The admin flag is worked out first and handed to
            // PopulateUser together with the record.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int authenticatedUserId = AuthenticatedUserId.Value;
            UserManager userManager = new UserManager();

            //See if the authenticated user is a system administrator
            bool isSystemAdmin = false;
            // Unlike User_Create, a missing or non-admin caller is not rejected here; the flag
            // simply stays false and the request continues.
            try
            {
                DataModel.User authenticatedUser = userManager.GetUserById(authenticatedUserId, false);
                if (authenticatedUser != null && authenticatedUser.Profile.IsAdmin && authenticatedUser.IsActive && authenticatedUser.IsApproved && !authenticatedUser.IsLocked)
                {
                    isSystemAdmin = true;
                }
            }
            catch (ArtifactNotExistsException)
            {
                //Not an administrator
            }

            try
            {
                // The caller's record is read again for the response. If it is missing, a warning
                // is logged and the client gets 404 with Services_UserNotFound.
                DataModel.User user = userManager.GetUserById(authenticatedUserId, false);
                RemoteUser remoteUser = new RemoteUser();
                PopulationFunctions.PopulateUser(remoteUser, user, isSystemAdmin);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve");
                Logger.Flush();
                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve", Resources.Messages.Services_UserNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>Retrieves a user by its id</summary>
        /// <param name="user_id">The id of the user</param>
        /// <returns>The user</returns>
        public RemoteUser User_RetrieveById(string user_id)
        {
            // Any authenticated caller may fetch any user by id. Being an administrator only
            // changes the flag passed to PopulateUser.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveById");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int authenticatedUserId = AuthenticatedUserId.Value;
            UserManager userManager = new UserManager();

            //See if the authenticated user is a system administrator
            bool isSystemAdmin = false;
            try
            {
                DataModel.User authenticatedUser = userManager.GetUserById(authenticatedUserId, false);
                if (authenticatedUser != null && authenticatedUser.Profile.IsAdmin && authenticatedUser.IsActive && authenticatedUser.IsApproved && !authenticatedUser.IsLocked)
                {
                    isSystemAdmin = true;
                }
            }
            catch (ArtifactNotExistsException)
            {
                //Not an administrator
            }

            int userId = RestUtils.ConvertToInt32(user_id, "user_id");
            try
            {
                // An unknown id gives 404 with Services_UserNotFound, the same as in
                // User_Retrieve.
                DataModel.User user = userManager.GetUserById(userId, false);
                RemoteUser remoteUser = new RemoteUser();
                PopulationFunctions.PopulateUser(remoteUser, user, isSystemAdmin);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveById");
                Logger.Flush();
                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveById", Resources.Messages.Services_UserNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>Retrieves a user by its login name</summary>
        /// <param name="user_name">The login name of the user</param>
        /// <param name="include_inactive">Whether inactive users are included</param>
        /// <returns>The user</returns>
        public RemoteUser User_RetrieveByUserName(string user_name, string include_inactive)
        {
            // Works like User_RetrieveById, except the target is found by login name.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveByUserName");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveByUserName");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveByUserName");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int authenticatedUserId = AuthenticatedUserId.Value;
            UserManager userManager = new UserManager();

            //See if the authenticated user is a system administrator
            bool isSystemAdmin = false;
            try
            {
                DataModel.User authenticatedUser = userManager.GetUserById(authenticatedUserId, false);
                if (authenticatedUser != null && authenticatedUser.Profile.IsAdmin && authenticatedUser.IsActive && authenticatedUser.IsApproved && !authenticatedUser.IsLocked)
                {
                    isSystemAdmin = true;
                }
            }
            catch (ArtifactNotExistsException)
            {
                //Not an administrator
            }

            // include_inactive is converted to a bool and passed to GetUserByLogin, which decides
            // whether inactive accounts can match the login.
            bool includeInactive = RestUtils.ConvertToBoolean(include_inactive, "include_inactive");
            try
            {
                DataModel.User user = userManager.GetUserByLogin(user_name, false, includeInactive);
                RemoteUser remoteUser = new RemoteUser();
                PopulationFunctions.PopulateUser(remoteUser, user, isSystemAdmin);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveByUserName");
                Logger.Flush();
                return remoteUser;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_RetrieveByUserName", Resources.Messages.Services_UserNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>Deletes a user</summary>
        /// <param name="user_id">The id of the user</param>
        public void User_Delete(string user_id)
        {
            // Deleting is limited to active, approved, unlocked administrators; any other
            // authenticated caller gets 401.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Delete");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int authenticatedUserId = AuthenticatedUserId.Value;
            // The target id is converted before the administrator check runs.
            int userId = RestUtils.ConvertToInt32(user_id, "user_id");

            //Only active, approved and unlocked system administrators can delete users
            try
            {
                DataModel.User authenticatedUser = new UserManager().GetUserById(authenticatedUserId, false);
                if (authenticatedUser == null || !authenticatedUser.Profile.IsAdmin || !authenticatedUser.IsActive || !authenticatedUser.IsApproved || authenticatedUser.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                // The second argument to DeleteUser is passed as true. A false result is turned
                // into a DeleteUserFailed fault.
                if (!new UserManager().DeleteUser(userId, true))
                {
                    throw CreateFault("DeleteUserFailed", "Failed to delete user.");
                }
            }
            catch (Exception exception)
            {
                // Every exception here is logged with the target id, for example "Trying to delete
                // specified user #42". The client then gets a fault whose code is the exception's
                // type name and whose message is "Unable to delete user.".
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Delete", exception, "Trying to delete specified user #" + userId.ToString(), "Application");
                throw CreateFault(exception.GetType().ToString(), "Unable to delete user.");
            }

            // Reached only when DeleteUser returned true.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Delete");
        }

        /// <summary>Updates a user</summary>
        /// <param name="user_id">The id of the user</param>
        /// <param name="remoteUser">The updated user</param>
        public void User_Update(string user_id, RemoteUser remoteUser)
        {
            // Administrators may update any user; every other caller may update only their own
            // record.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Updates");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Updates");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Updates");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int authenticatedUserId = AuthenticatedUserId.Value;
            int userId = RestUtils.ConvertToInt32(user_id, "user_id");

            //See if the authenticated user is a system administrator
            bool isSystemAdmin = false;
            try
            {
                DataModel.User authenticatedUser = new UserManager().GetUserById(authenticatedUserId, false);
                if (authenticatedUser != null && authenticatedUser.Profile.IsAdmin && authenticatedUser.IsActive && authenticatedUser.IsApproved && !authenticatedUser.IsLocked)
                {
                    isSystemAdmin = true;
                }
            }
            catch (ArtifactNotExistsException)
            {
                // Unlike the retrieve methods, a missing caller record is rejected here with 401
                // instead of being treated as a non-administrator.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Users other than administrators can only update themselves
            if (!isSystemAdmin && userId != authenticatedUserId)
            {
                // Caller 7 sending user_id "7" passes this check. Sending "8" gets 401 unless
                // caller 7 is an active, approved, unlocked administrator.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Updates");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            UserManager userManager = new UserManager();
            try
            {
                DataModel.User user = userManager.GetUserById(userId, false);
                // The route id overwrites any UserId in the body, so the body cannot redirect the
                // update to another user. The stored record is loaded, changed by
                // UpdateFunctions.UpdateUser, and then saved.
                remoteUser.UserId = userId;
                UpdateFunctions.UpdateUser(user, remoteUser);
                userManager.Update(user);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Updates");
                Logger.Flush();
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Updates", exception.Message, "Application");
                // An OptimisticConcurrencyException raised while saving becomes 409 Conflict
                // carrying the exception message, so a client working from a stale copy learns the
                // save was refused.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Updates", "Unable to locate requested user", "Application");
                Logger.Flush();
            }
        }

        /// <summary>Retrieves all the users in the system</summary>
        /// <returns>The list of users</returns>
        public List<RemoteUser> User_RetrieveAll()
        {
            // Listing all users is limited to active, approved, unlocked administrators.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int authenticatedUserId = AuthenticatedUserId.Value;

            //Only active, approved and unlocked system administrators can list users
            try
            {
                DataModel.User authenticatedUser = new UserManager().GetUserById(authenticatedUserId, false);
                if (authenticatedUser == null || !authenticatedUser.Profile.IsAdmin || !authenticatedUser.IsActive || !authenticatedUser.IsApproved || authenticatedUser.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            UserManager userManager = new UserManager();
            try
            {
                // GetUsers is called with true. Each user is mapped with the admin flag set to
                // true, because only administrators get past the check above. An empty result
                // returns an empty list.
                List<DataModel.User> users = userManager.GetUsers(true);
                List<RemoteUser> remoteUsers = new List<RemoteUser>();
                foreach (DataModel.User user in users)
                {
                    RemoteUser remoteUser = new RemoteUser();
                    PopulationFunctions.PopulateUser(remoteUser, user, true);
                    remoteUsers.Add(remoteUser);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve");
                Logger.Flush();
                return remoteUsers;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::User_Retrieve", exception);
                // Any failure while loading or mapping is logged, then handed to ConvertExceptions
                // to build the fault the client receives.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>Creates a new task</summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The newly created task</returns>
        /// <remarks>
        /// This service can be used to create a new task for the specified project.
        /// </remarks>
        public RemoteTask Task_Create(string project_id, RemoteTask remoteTask)
        {
            // Checks run in a fixed order: no preset TaskId, authentication, project membership,
            // then Create permission. Custom properties are validated next, the task is inserted,
            // its custom properties are saved, and a notification is sent last.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Create");

            //Make sure we're not using a Task with an existing ID
            if (remoteTask.TaskId.HasValue)
            {
                // A preset TaskId is rejected before authentication, just as User_Create rejects a
                // preset UserId.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TaskIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Route parameter project_id is converted once, and the same value is used for every
            // check and write that follows.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Let's make sure the user is a member of this project.
            ProjectManager projectManager = new ProjectManager();
            // project_id "12" passes only if RetrieveForUser returns a project with ProjectId 12
            // for the caller. Otherwise the client gets 401, with 12 placed into the
            // NotAuthorizedForProject message.
            if (!projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Create");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to create it.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTasks, HttpStatusCode.Unauthorized);
            }

            //We can only use custom properties defined for this project's template so we need to figure that out
            TemplateManager templateManager = new TemplateManager();
            // The template id tells UpdateCustomPropertyData which custom property definitions
            // apply to this project.
            var template = templateManager.RetrieveForProject(projectId);
            int templateId = template.ProjectTemplateId;

            //Overwrite remote object with values, make sure correct project is set
            remoteTask.ProjectId = projectId;

            //Populate the item with any updates, then update it in the database
            int loggedInUserId = AuthenticatedUserId.Value;
            if (remoteTask.CreatorId != null)
            {
                loggedInUserId = remoteTask.CreatorId.Value;
            }

            //Check the custom property values before the task is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            // Validation before the insert uses artifact id 0 because the task does not exist yet.
            // Any message aborts the call before a task row is written; the record built here is
            // discarded.
            Dictionary<string, string> preInsertMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteTask, projectId, Artifact.ArtifactTypeEnum.Task, 0, templateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            //First insert the dataitem itself - also create a revision entry
            TaskBL taskBL = new TaskBL();
            // Insert returns the new id, which is stored on remoteTask for the custom property
            // step and the response. TaskStatusId is cast directly to TaskStatusEnum.
            remoteTask.TaskId = taskBL.Insert(projectId, loggedInUserId, (TaskDO.TaskStatusEnum)remoteTask.TaskStatusId, remoteTask.TaskTypeId,
                remoteTask.TaskFolderId, remoteTask.RequirementId, remoteTask.ReleaseId, remoteTask.OwnerId,
                remoteTask.TaskPriorityId, remoteTask.Name, remoteTask.Description,
                remoteTask.StartDate, remoteTask.EndDate, remoteTask.EstimatedEffort, remoteTask.ActualEffort, remoteTask.RemainingEffort, AuthenticatedUserId, true, remoteTask.RiskId);

            //Now we need to save any custom properties - This will automatically re-use the previous save's revision information                
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            // Custom property data is built again with the real task id to produce the record that
            // gets saved. A validation failure at this point is thrown after the task row already
            // exists.
            Dictionary<string, string> validationMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTask, remoteTask.ProjectId, Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, templateId);
            if (validationMessages != null && validationMessages.Count > 0)
            {
                throw CreateValidationException(validationMessages);
            }
            // The custom properties are saved under the authenticated user's id.
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, AuthenticatedUserId.Value);

            //Send notification
            taskBL.SendCreationNotification(remoteTask.TaskId.Value, artifactCustomProperty);

            // The returned object carries the new TaskId and the route's ProjectId; its other
            // fields are as sent.
            return remoteTask;
        }

        /// <summary>Gets a count of the number of tasks in a project</summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The number of tasks in the project</returns>
        public long Task_Count1(string project_id)
        {
            // Adds no checks of its own: it returns Task_Count2's result for the same project_id,
            // with null as the second argument.
            return Task_Count2(project_id, null);
        }
    }
}
