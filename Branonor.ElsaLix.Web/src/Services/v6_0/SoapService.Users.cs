/*
 * Exposes the user operations of the SOAP service: updating a user, listing all users, looking one
 * up by login and deleting one. Each operation logs its entry, checks the session with
 * IsAuthenticated and then applies its own permission rule before calling a new UserManager.
 * Listing and deleting are for system admins only. An update is allowed for an admin or for
 * callers changing their own record. Any authenticated caller may look up a user by name. Failures
 * reach the client as faults from CreateFault or ConvertExceptions, except a missing user, which
 * update and lookup log as a warning instead.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region User Methods

        /// <summary>
        /// Copies the fields of remoteUser onto the stored user with the same UserId. A missing
        /// UserId is rejected even before the session is checked. A UserId that matches no stored
        /// user is only logged as a warning, and the call returns without a fault.
        /// </summary>
        public void User_Update(RemoteCredentials credentials, RemoteUser remoteUser)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Updates";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!remoteUser.UserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.DataObjectPrimaryKeyNull, Resources.Messages.Services_UserIdIsNull);
            }

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }

            //A non system admin can only update their own user information
            if (!credentials.IsSystemAdmin && remoteUser.UserId.Value != credentials.UserId)
            {
                // Reached only by a non-admin caller naming another user. For example, caller 5
                // sending UserId 7 ends here, while caller 5 sending UserId 5, or any system
                // admin, goes on to the update.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedModifyUsers);
            }

            UserManager userManager = new UserManager();
            try
            {
                //Retrieve and update the user
                User user = userManager.GetUserById(remoteUser.UserId.Value, false);
                // The stored entity is loaded first so that UpdateUser changes an existing object,
                // which Update then saves. The exit is logged inside the try because the catch
                // below ends the method on its own path.
                UpdateFunctions.UpdateUser(user, remoteUser);
                userManager.Update(user);
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (ArtifactNotExistsException)
            {
                //Write to the event log
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested user");
                // Swallowing ArtifactNotExistsException means a client cannot tell from the
                // response whether the update happened.
                Logger.Flush();
            }
        }

        /// <summary>
        /// Retrieves all the users in the system
        /// </summary>
        /// <param name="credentials">The credentials of the logged in user</param>
        /// <returns>Array of remote users</returns>
        public List<RemoteUser> User_Retrieve(RemoteCredentials credentials)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Retrieve");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Retrieve");
                Logger.Flush();
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure the user is a system administrator
            if (!credentials.IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Retrieve");
                Logger.Flush();
                throw CreateFault(StringResources.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewAllUsers);
            }

            //Retrieve the users
            UserManager userManager = new UserManager();
            try
            {
                // Any exception thrown from here down to the return, including during population,
                // goes to the handler below.
                List<User> users = userManager.GetUsers(true);

                //Return the items to the client
                List<RemoteUser> remoteUsers = new List<RemoteUser>();
                foreach (User user in users)
                {
                    RemoteUser remoteUser = new RemoteUser();
                    // Always passes true here, whereas User_RetrieveByUserName passes the caller's
                    // own admin flag.
                    PopulationFunctions.PopulateUser(remoteUser, user, true);
                    remoteUsers.Add(remoteUser);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Retrieve");
                Logger.Flush();
                return remoteUsers;
            }
            catch (Exception exception)
            {
                //Write to the event log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Retrieve", exception);
                // The logged exception is replaced by whatever ConvertExceptions builds, so
                // clients receive that fault rather than the raw exception.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a user by username
        /// </summary>
        /// <param name="credentials">The credentials of the logged in user</param>
        /// <param name="userName">The username to search for</param>
        /// <param name="includeInactive">Should inactive users be included?</param>
        /// <returns>Data about the user</returns>
        public RemoteUser User_RetrieveByUserName(RemoteCredentials credentials, string userName, bool includeInactive)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveByUserName");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveByUserName");
                Logger.Flush();
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Retrieve the users
            UserManager userManager = new UserManager();
            try
            {
                // includeInactive is passed straight through to GetUserByLogin, and no admin check
                // comes before this lookup.
                User remoteUser = userManager.GetUserByLogin(userName, false, includeInactive);

                RemoteUser removeUser = new RemoteUser();
                // The third argument is the caller's IsSystemAdmin flag, not the fixed true used
                // by User_Retrieve.
                PopulationFunctions.PopulateUser(removeUser, remoteUser, credentials.IsSystemAdmin);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveByUserName");
                Logger.Flush();
                return removeUser;
            }
            catch (ArtifactNotExistsException)
            {
                //Write to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveByUserName", "Unable to locate requested user");
                Logger.Flush();
                // A login that matches no user yields null instead of a fault, so callers must
                // check the result before using it.
                return null;
            }
        }

        /// <summary>
        /// Delete a user as ElsaLix System Administrator
        /// </summary>
        /// <param name="credentials">The credentials of the logged in user</param>
        /// <param name="userId">The user id of the user to be deleted</param>
        public void User_Delete(RemoteCredentials credentials, int userId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Delete");

            //Authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Delete");
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure the user is a system administrator
            if (!credentials.IsSystemAdmin)
            {
                //User does not have permissions
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Delete");
                Logger.Flush();
                throw CreateFault(StringResources.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            //Delete the user
            try
            {
                UserManager userManager = new UserManager();
                // Passes true as the second argument. A false result is treated as failure just
                // below.
                bool success = userManager.DeleteUser(userId, true);
                if (!success)
                {
                    // This fault is thrown inside the try, so the catch below intercepts it as
                    // well. The caller then receives the fault built there, with the exception's
                    // type name as its code and the message "Unable to delete user."
                    throw CreateFault(StringResources.DeleteUserFailed, "Failed to delete user.");
                }
            }
            catch (Exception exception)
            {
                // The log entry records the target id, for example "Trying to delete specified
                // user #42", which the fault sent to the client does not carry.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Delete", exception, "Trying to delete specified user #" + userId.ToString());
                throw CreateFault(exception.GetType().ToString(), "Unable to delete user.");
            }

            // Only a successful delete reaches this exit log, because both failure paths leave
            // through the catch above.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_Delete");
        }

        #endregion
    }
}
