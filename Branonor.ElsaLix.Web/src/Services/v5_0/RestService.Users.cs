/*
 * Implements the user and task endpoints of the REST service, plus a task count alias. Most
 * endpoints follow the same order: log entry, reject the call if it is not authenticated or has no
 * user id, load the caller through UserManager to judge admin rights, do the work, then log exit.
 * The caller counts as a system administrator only when the record exists, its profile admin flag
 * is set, and it is active, approved and not locked. User creation goes through the ASP.NET
 * Membership API, then the profile, then project membership. Task creation checks project
 * membership and permission, validates custom properties, inserts the task, saves the properties
 * and sends a notification.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using System.Linq;

using System.Web.Security;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.Rest;
using Resources = Branonor.ElsaLix.Web.GlobalResources;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	/// <summary>
	/// This web-service provider exposes a REST interface to clients
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
	public partial class RestService : RestServiceBase, IRestService
	{
		#region Implementation of IRestService

		#region Users
		/// <summary>
		/// Creates a login account, or reuses one found under the same user name, and can also add
		/// it to a project with a role. The result is the incoming remoteUser with UserId filled
		/// from the membership provider key.
		/// </summary>
		public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser User_Create(string password, string password_question, string password_answer, string project_id, string project_role_id, Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Create");

			// A client-supplied id is refused, before authentication is even checked, because this
			// method assigns the id itself.
			if (remoteUser.UserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Create");
				Logger.Flush();
				throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_UserIdNotNull);
			}

			// Both checks are needed: a caller can be authenticated and still have no user id, and
			// the later steps need the integer value.
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Create");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}


			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Create");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int authenticationUserId = this.AuthenticatedUserId.Value;

			//To create a user you have to be logged in as a system administrator
			int? projectIdNullable = Branonor.ElsaLix.Web.Services.Rest.RestUtils.ConvertToInt32Nullable(project_id, "project_id");
			// A null result for either value skips the project membership step below, so a user
			// can be created without joining any project.
			int? projectRoleIdNullable = Branonor.ElsaLix.Web.Services.Rest.RestUtils.ConvertToInt32Nullable(project_role_id, "project_role_id");
			string passwordQuestion = password_question;
			string passwordAnswer = password_answer;

			//See if we have SysAdmins across projects
			//This will also return false if you are not sysadmin but are project owner
			try
			{
				// The WebFaultException thrown here is not an ArtifactNotExistsException, so it
				// passes the catch below and reaches the client as 401 with the message text. A
				// caller id with no record instead becomes a bare 401.
				UserManager userManager = new UserManager();
				User authenticatedUser = userManager.GetUserById(authenticationUserId, false);
				if (authenticatedUser == null || !authenticatedUser.Profile.IsAdmin || !authenticatedUser.IsActive || !authenticatedUser.IsApproved || authenticatedUser.IsLocked)
				{
					throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
				}
			}
			catch (ArtifactNotExistsException) {throw new WebFaultException(HttpStatusCode.Unauthorized);}

			//OK, we've got authenticated user ans a system sysadmin, we can create the user an assign him/her to the specified project

			try
			{
				// The whole creation sequence sits in one try block, so any failure is logged and
				// rethrown unchanged by the catch at the end.
				ProjectManager projectManager = new ProjectManager();

				//First try and get the user, even though we are trying to create them, this way we will get the user
				//account if it already exists (i.e. if we are trying to create users in multiple projects)
				MembershipUser user = System.Web.Security.Membership.GetUser(remoteUser.UserName);
				// When the name already exists, no password, profile or approval value from the
				// request is applied. Only the project membership is added, and the existing
				// account's id is returned.
				if (user != null)
				{
					//The user already exists, so just add a new membership record
					int userId = (int)user.ProviderUserKey;
					// Writes the existing account's key back into the DTO so the client learns
					// which user the name maps to.
					remoteUser.UserId = userId;

					//Now add/update a membership account
					if (projectRoleIdNullable != null && projectIdNullable != null)
					{
						try
						{
							// Duplicate membership and constraint violations are both swallowed.
							// Repeating the call for a user who is already in the project
							// therefore still returns success.
							projectManager.InsertUserMembership(userId, projectIdNullable.Value, projectRoleIdNullable.Value);
						}
						catch (ProjectDuplicateMembershipRecordException)
						{ /* Ignore */ }
						catch (EntityConstraintViolationException)
						{ /* Ignore */ }
					}

					//Return to client
					return remoteUser;
				}
				else
				{
					// The provider is cast to a custom type so the call can also pass the LDAP DN
					// and RSS token. The outcome is reported through createStatus rather than by
					// an exception.
					user = ((SpiraMembershipProvider)Membership.Provider).CreateUser(remoteUser.UserName, password, remoteUser.EmailAddress, passwordQuestion, passwordAnswer, remoteUser.Approved, remoteUser.LdapDn, remoteUser.RssToken, out var createStatus);

					int userId;
					// Even on Success the returned user is checked. A null user is turned into a
					// fault whose code is the status name.
					if (createStatus == MembershipCreateStatus.Success)
					{
						if (user == null)
						{
							string message = "Unable to create user - " + createStatus.ToString();
							Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Create", message);
							Logger.Flush();
							throw CreateFault(createStatus.ToString(), message);
						}

						//Update the profile of the user to add any additional data - Spira will automatically create the profile record
						ProfileEx profile = new ProfileEx(remoteUser.UserName);
						// The provider creates the profile record with the account. These
						// assignments only fill in the extra fields from the DTO before Save.
						profile.FirstName = remoteUser.FirstName;
						profile.LastName = remoteUser.LastName;
						profile.MiddleInitial = remoteUser.MiddleInitial;
						// The guard tests the role id, not the project id. If a role is given
						// without a project, LastOpenedProjectId is assigned null.
						if (projectRoleIdNullable != null)
						{
							profile.LastOpenedProjectId = projectIdNullable;
						}
						profile.IsEmailEnabled = true;
						profile.Department = remoteUser.Department;
						profile.IsAdmin = remoteUser.Admin;
						// Save writes the profile changes. Without it the name, department and
						// admin flag given in the request would not be stored.
						profile.Save();
					}
					else if (createStatus == MembershipCreateStatus.DuplicateUserName)
					{
						// The lookup above found no user, so a duplicate status means the name
						// exists now. Reading it again lets the call go on to the membership step
						// instead of failing.
						user = System.Web.Security.Membership.GetUser(remoteUser.UserName);
					}
					else
					{
						// Every other status, for example an invalid password or email, becomes a
						// fault whose code is the status name.
						string message = "Unable to create user - " + createStatus.ToString();
						Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Create", message);
						Logger.Flush();
						throw CreateFault(createStatus.ToString(), message);
					}

					// The provider key is cast straight to int. Both paths that reach this line
					// have either a created user or a re-read one.
					userId = (int)user.ProviderUserKey;
					remoteUser.UserId = userId;

					//Now add a membership account
					if (projectRoleIdNullable != null && projectIdNullable != null)
					{
						try
						{
							// This is the same tolerant membership insert as in the existing-user
							// branch, so both paths end in the same state.
							projectManager.InsertUserMembership(userId, projectIdNullable.Value, projectRoleIdNullable.Value);
						}
						catch (ProjectDuplicateMembershipRecordException)
						{ /* Ignore */ }
						catch (EntityConstraintViolationException)
						{ /* Ignore */ }
					}
				}
			}
			catch (Exception exception)
			{
				// A bare throw rethrows the exception with its original stack, so faults built
				// with CreateFault reach the client unchanged after being logged.
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Create", exception);
				Logger.Flush();
				throw;
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Create");
			Logger.Flush();
			return remoteUser;
		}

		/// <summary>
		/// Returns the record of the caller themselves. The caller's admin status is passed to
		/// PopulateUser along with the user.
		/// </summary>
		public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser User_Retrieve()
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int authenticationUserId = this.AuthenticatedUserId.Value;

			UserManager userManager = new UserManager();

			//Retrieve system administrator status across projects
			//This will also return false if you are not sysadmin but owner on some projects
			bool isSystemAdmin = false;
			// A missing caller record leaves isSystemAdmin false. The second lookup of the same id
			// below then reports 404 instead.
			try
			{
				User authenticatedUser = userManager.GetUserById(authenticationUserId, false);
				if (authenticatedUser != null && authenticatedUser.Profile.IsAdmin && authenticatedUser.IsActive && authenticatedUser.IsApproved && !authenticatedUser.IsLocked)
				{
					isSystemAdmin = true;
				}
			}
			catch (ArtifactNotExistsException){/* Ignore */}

			//Now return our user information
			try
			{
				// This loads the same id again as the admin check did. Only this lookup's
				// ArtifactNotExistsException is mapped to 404.
				User user = userManager.GetUserById(authenticationUserId, false);
				Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser = new Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser();
				Branonor.ElsaLix.Web.Services.v5_0.DataObjects.PopulationFunctions.PopulateUser(remoteUser, user, isSystemAdmin);
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve");
				Logger.Flush();
				return remoteUser;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve", Resources.Messages.Services_UserNotFound, "Application");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Any authenticated caller may fetch any user by id. The admin flag given to PopulateUser
		/// describes the caller, not the user being fetched.
		/// </summary>
		public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser User_RetrieveById(string user_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveById");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveById");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}


			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveById");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int authenticationUserId = this.AuthenticatedUserId.Value;

            UserManager userManager = new UserManager();

			//Retrieve system administrator status across projects
			//This will also return false if you are not sysadmin but owner on some projects
			bool isSystemAdmin = false;
			try
			{
				User authenticatedUser = userManager.GetUserById(authenticationUserId, false);
				// Same five-part admin test as the other endpoints. It does not block the request;
				// it only decides the flag passed on.
				if (authenticatedUser != null && authenticatedUser.Profile.IsAdmin && authenticatedUser.IsActive && authenticatedUser.IsApproved && !authenticatedUser.IsLocked)
				{
					isSystemAdmin = true;
				}
			}
			catch (ArtifactNotExistsException){/* Ignore */}

			// The id is parsed after the admin lookup, so a caller with a bad user_id still pays
			// for that lookup before the conversion rejects the value.
			int userId = Branonor.ElsaLix.Web.Services.Rest.RestUtils.ConvertToInt32(user_id, "user_id");

			//Now return our user information
			try
			{
				// An unknown id raises ArtifactNotExistsException, which the catch turns into 404
				// with the localized not-found message.
				User user = userManager.GetUserById(userId, false);
                Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser = new Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser();
				Branonor.ElsaLix.Web.Services.v5_0.DataObjects.PopulationFunctions.PopulateUser(remoteUser, user, isSystemAdmin);
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveById");
				Logger.Flush();
				return remoteUser;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveById", Resources.Messages.Services_UserNotFound, "Application");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Looks a user up by login name. include_inactive is parsed as a boolean and passed to
		/// GetUserByLogin, so inactive accounts can be matched on request.
		/// </summary>
		public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser User_RetrieveByUserName(string user_name, string include_inactive)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveByUserName");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveByUserName");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}


			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveByUserName");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int authenticationUserId = this.AuthenticatedUserId.Value;

            UserManager userManager = new UserManager();

			//Retrieve system administrator status across projects
			//This will also return false if you are not sysadmin but owner on some projects
			bool isSystemAdmin = false;
			try
			{
				User authenticatedUser = userManager.GetUserById(authenticationUserId, false);
				if (authenticatedUser != null && authenticatedUser.Profile.IsAdmin && authenticatedUser.IsActive && authenticatedUser.IsApproved && !authenticatedUser.IsLocked)
				{
					isSystemAdmin = true;
				}
			}
			catch (ArtifactNotExistsException){/* Ignore */}

			string userLogin = user_name;
			// ConvertToBoolean is given the parameter name, as the other RestUtils conversions
			// are, and runs before the lookup.
			bool includeInactive = Branonor.ElsaLix.Web.Services.Rest.RestUtils.ConvertToBoolean(include_inactive, "include_inactive");

			//Now return our user information
			try
			{
				User user = userManager.GetUserByLogin(userLogin, false, includeInactive);
				Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser = new Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser();
				Branonor.ElsaLix.Web.Services.v5_0.DataObjects.PopulationFunctions.PopulateUser(remoteUser, user, isSystemAdmin);
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveByUserName");
				Logger.Flush();
				return remoteUser;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveByUserName", Resources.Messages.Services_UserNotFound, "Application");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_UserNotFound, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Deletes a user by id. Only callers who pass the system administrator test may do so.
		/// </summary>
		public void User_Delete(string user_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Delete");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Delete");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Delete");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int authenticationUserId = this.AuthenticatedUserId.Value;

			// The id is parsed before the admin check, so a malformed id fails first, before any
			// user record is loaded.
			int userId = Branonor.ElsaLix.Web.Services.Rest.RestUtils.ConvertToInt32(user_id, "user_id");

			//To delete a user you have to be a system administrator
			//See if we have SysAdmins across projects
			//This will also return false if you are not sysadmin but are project owner
			try
			{
				UserManager userManager = new UserManager();
				User authenticatedUser = userManager.GetUserById(authenticationUserId, false);
				// Same admin test as in User_Create, but a failure carries the
				// delete-not-authorized message.
				if (authenticatedUser == null || !authenticatedUser.Profile.IsAdmin || !authenticatedUser.IsActive || !authenticatedUser.IsApproved || authenticatedUser.IsLocked)
				{
					throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
				}
			}
			catch (ArtifactNotExistsException) { throw new WebFaultException(HttpStatusCode.Unauthorized); }

			//OK, we've got an authenticated system administrator, we can delete the user
			try
			{
				UserManager userManager = new UserManager();
				// DeleteUser reports failure through its return value. A false result is turned
				// into an exception right below.
				bool deleted = userManager.DeleteUser(userId, true);
				if (!deleted)
				{
					throw CreateFault("DeleteUserFailed", "Failed to delete user.");
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Delete", exception, "Trying to delete specified user #" + userId.ToString(), "Application");
				throw CreateFault(exception.GetType().ToString(), "Unable to delete user.");
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Delete");
			return;
		}

		/// <summary>
		/// Applies the DTO fields to the user named by user_id. An admin may edit anyone; any other
		/// caller may edit only their own record.
		/// </summary>
		public void User_Update(string user_id, Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Updates");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Updates");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}


			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Updates");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int authenticationUserId = this.AuthenticatedUserId.Value;

			//Convert any IDs to integers
			int userId = Branonor.ElsaLix.Web.Services.Rest.RestUtils.ConvertToInt32(user_id, "user_id");

			//Get specific permissions
			bool isSystemAdmin = false;
			try
			{
				// Unlike the retrieve endpoints, a missing caller record here ends the request
				// with 401 instead of just leaving the flag false.
				User authenticatedUser = new UserManager().GetUserById(authenticationUserId, false);
				if (authenticatedUser != null && authenticatedUser.Profile.IsAdmin && authenticatedUser.IsActive && authenticatedUser.IsApproved && !authenticatedUser.IsLocked)
				{
					//You are a system administrator
					isSystemAdmin = true;
				}
			}
			catch (ArtifactNotExistsException)
			{
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//You have to either be an admin, or you are editing the logged-in user
			if (!isSystemAdmin && userId != authenticationUserId)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Updates");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Update the user details
			UserManager userManager = new UserManager();

			try
			{
				// The stored entity is loaded first, so UpdateUser changes an existing record
				// instead of building a new one.
				User user = userManager.GetUserById(userId, false);

				//Hydrate the entity from the DTO
				remoteUser.UserId = userId;
				// UserId in the DTO was just overwritten with the id from the URL, so a body
				// naming a different user cannot redirect the update. UpdateUser copies the DTO
				// into the entity, and Update then persists it.
				Branonor.ElsaLix.Web.Services.v5_0.DataObjects.UpdateFunctions.UpdateUser(user, remoteUser);
                userManager.Update(user);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Updates");
				Logger.Flush();
			}
			catch (ArtifactNotExistsException)
			{
				// A missing target user is only logged as a warning. The method then returns
				// normally, so the client gets no error for an unknown id.
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Updates", "Unable to locate requested user", "Application");
				Logger.Flush();
			}
			
			return;
		}


		/// <summary>
		/// Returns a list of all users in the system
		/// </summary>
		/// <returns></returns>
		public List<Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser> User_RetrieveAll()
		{
			// The entry and exit log lines reuse the User_Retrieve name.
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve");

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int authenticationUserId = this.AuthenticatedUserId.Value;

			
			//To retrieve all users you have to be logged in as a system administrator
            try
			{
				// Listing all users is admin-only. The denial reuses the create-users message
				// text.
				User authenticatedUser = new UserManager().GetUserById(authenticationUserId, false);
				if (authenticatedUser == null || !authenticatedUser.Profile.IsAdmin || !authenticatedUser.IsActive || !authenticatedUser.IsApproved || authenticatedUser.IsLocked)
				{
					throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
				}
			}
			catch (ArtifactNotExistsException) { throw new WebFaultException(HttpStatusCode.Unauthorized); }
			
			//Now return our users
			UserManager userManager = new UserManager();
			
			try
			{
				// GetUsers is called with true. Each entity is then mapped to a DTO one at a time.
				List<User> users = userManager.GetUsers(true);

				List<Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser> remoteUsers = new List<Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser>();
                foreach (User user in users)
                {
                    Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser = new Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser();
                    // The admin flag is always true here, because only a caller who passed the
                    // admin test reaches this loop.
                    Branonor.ElsaLix.Web.Services.v5_0.DataObjects.PopulationFunctions.PopulateUser(remoteUser, user, true);
                    remoteUsers.Add(remoteUser);
                }

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve");
				Logger.Flush();
				return remoteUsers;
			}
			catch (Exception exception)
			{
				// Any failure while loading or mapping is logged and then passed through
				// ConvertExceptions. What that call returns is what gets thrown.
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_Retrieve", exception);
				throw ConvertExceptions(exception);
			}
		}
		#endregion

		#region Task

		/// <summary>
		/// Creates a new task
		/// </summary>
		/// <param name="project_id">The id of the project</param>
		/// <returns>The new task object</returns>
		public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteTask Task_Create(string project_id, Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteTask remoteTask)
		{
			// Creates a task in the given project and returns the DTO with its new TaskId.
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_Create");

			// As with users, a preset primary key is refused because the insert assigns it.
			if (remoteTask.TaskId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_Create");
				Logger.Flush();
				throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TaskIdNotNull);
			}

			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_Create");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}


			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_Create");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int authenticationUserId = this.AuthenticatedUserId.Value;

			//Convert any IDs to integers
			int projectId = Branonor.ElsaLix.Web.Services.Rest.RestUtils.ConvertToInt32(project_id, "project_id");

			//First make sure we have permissions to access the project
			//Let's get a list of all projects this user is a member of
			ProjectManager projectManager = new ProjectManager();
			// Membership is checked against the caller's project list. Example: project_id 12 not
			// in that list ends the request with 401 and a message formatted with 12.
			List<DataModel.ProjectForUserView> projects = projectManager.RetrieveForUser(authenticationUserId);
			if (!projects.Where(p => p.ProjectId == projectId).Any())
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_Create");
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Next make sure we have the required permissions based on that project and user
			if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Task, DataModel.Project.PermissionEnum.Create))
			{
				// Membership alone is not enough. The caller also needs Create permission on tasks
				// in that project.
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_Create");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTasks, HttpStatusCode.Unauthorized);
			}

            //Get the template to use
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Hydrate the entity from the DTO
            remoteTask.ProjectId = projectId;
			// The creator defaults to the caller unless the DTO names one. The audit user passed
			// to Insert stays the caller either way.
			int creatorId = authenticationUserId;
			if (remoteTask.CreatorId.HasValue)
			{
				creatorId = remoteTask.CreatorId.Value;
			}

			//Fix the static legacy IDs if needed
			if ((remoteTask.TaskPriorityId >= 1 && remoteTask.TaskPriorityId <= 4) || (remoteTask.TaskTypeId >= 1 && remoteTask.TaskTypeId <= 5))
			{
				// The conversion runs if either id falls in a fixed range: priority 1 to 4, or
				// type 1 to 5. Example: priority 3 with type 9 triggers it, while priority 7 with
				// type 9 does not.
				Branonor.ElsaLix.Web.Services.v5_0.DataObjects.UpdateFunctions.ConvertLegacyStaticIds(templateId, remoteTask);
			}

			//Check the custom property values before the task is inserted
			ArtifactCustomProperty checkedCustomProperty = null;
			// Custom property values are validated with artifact id 0 before the insert. Invalid
			// data therefore stops the request before any task row exists. The object built by
			// this pass is not used afterwards.
			Dictionary<string, string> preInsertErrors = Branonor.ElsaLix.Web.Services.v5_0.DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteTask, projectId, DataModel.Artifact.ArtifactTypeEnum.Task, 0, templateId);
			if (preInsertErrors != null && preInsertErrors.Count > 0)
			{
				// CreateValidationException receives the whole error dictionary, so every field
				// problem is reported together.
				throw CreateValidationException(preInsertErrors);
			}

			TaskManager taskManager = new TaskManager();
			// Insert returns the new task id, which is stored in the DTO that is returned. The
			// status id is cast to the status enum.
			remoteTask.TaskId = taskManager.Insert(
				projectId,
				creatorId,
				(DataModel.Task.TaskStatusEnum)remoteTask.TaskStatusId,
				remoteTask.TaskTypeId,
				remoteTask.TaskFolderId,
				remoteTask.RequirementId,
				remoteTask.ReleaseId,
				remoteTask.OwnerId,
				remoteTask.TaskPriorityId,
				remoteTask.Name,
				remoteTask.Description,
				remoteTask.StartDate,
				remoteTask.EndDate,
				remoteTask.EstimatedEffort,
				remoteTask.ActualEffort,
				remoteTask.RemainingEffort,
				userId: authenticationUserId,
				copyStatusChanges: true);

            //Now handle any custom properties
            //===================================
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            // This second pass uses the real task id, producing the property object that is then
            // saved. Errors here are raised after the task has already been inserted.
            Dictionary<string, string> errors = Branonor.ElsaLix.Web.Services.v5_0.DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTask, remoteTask.ProjectId.Value, DataModel.Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, templateId);
            if (errors != null && errors.Count > 0)
            {
                throw CreateValidationException(errors);
            }

            //Save the custom properties
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, authenticationUserId, null, true);

            // The notification is sent after the custom properties are saved, and the saved
            // property object is passed along with the new task id.
            taskManager.SendCreationNotification(remoteTask.TaskId.Value, artifactCustomProperty);

			// Unlike the user endpoints, this method returns without writing an exit log entry.
			return remoteTask;
        }

		#endregion

		#region Count
		/// <summary>
		/// Retrieves the number of artifacts in a particular project
		/// </summary>
		/// <param name="project_id"></param>
		/// <returns></returns>
		/// <remarks>Can be considered an alias to Task_Count2 with null for the filter</remarks>
		public long Task_Count1(string project_id)
		{
            // Delegates to Task_Count2 with a null filter, so both endpoints share one counting
            // path.
            return (Task_Count2(project_id, null));
        }
		#endregion

		#endregion
	}

}
