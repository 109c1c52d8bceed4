using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Web.Security;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services
{
    /// <summary>
    /// The authentication, authorization and fault helpers that the SOAP and REST service base classes share
    /// </summary>
    internal static class ServiceSecurity
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.ServiceSecurity::";

        /// <summary>The session key of the id of the authenticated user (the pages use the same)</summary>
        internal const string SESSION_USER_ID = "userId";
        /// <summary>The session key of the id of the connected project (the pages use the same)</summary>
        internal const string SESSION_PROJECT_ID = "projectId";
        /// <summary>The session key of the id of the user's role in the connected project (the pages use the same)</summary>
        internal const string SESSION_PROJECT_ROLE_ID = "projectRoleId";
        /// <summary>The session key of the system administrator flag of the authenticated user</summary>
        internal const string SESSION_USER_IS_ADMIN = "userIsAdmin";
        /// <summary>The session key of the role permissions of the connected project</summary>
        internal const string SESSION_PROJECT_ROLE_PERMISSIONS = "projectRolePermissions";

        private static SpiraMembershipProvider defaultProvider;

        /// <summary>
        /// The membership provider of the application (the one web.config names, else one with the default settings)
        /// </summary>
        internal static MembershipProvider MembershipProvider
        {
            get
            {
                try
                {
                    if (Membership.Provider is SpiraMembershipProvider)
                    {
                        return Membership.Provider;
                    }
                }
                catch (ProviderException)
                {
                    //No provider configured: use the default one below
                }
                catch (System.Configuration.ConfigurationException)
                {
                    //No provider configured: use the default one below
                }
                if (defaultProvider == null)
                {
                    SpiraMembershipProvider provider = new SpiraMembershipProvider();
                    provider.Initialize(SpiraMembershipProvider.DEFAULT_NAME, null);
                    defaultProvider = provider;
                }
                return defaultProvider;
            }
        }

        /// <summary>
        /// Authenticates a user by login and password, or by login and API key (the user's RSS token)
        /// </summary>
        /// <param name="userName">The login</param>
        /// <param name="password">The password (null or empty when the API key is used)</param>
        /// <param name="apiKey">The API key (null or empty when the password is used)</param>
        /// <returns>The user (with profile) if authenticated, else null</returns>
        /// <remarks>Only an active, approved and not locked account is authenticated</remarks>
        internal static User AuthenticateUser(string userName, string password, string apiKey)
        {
            const string METHOD_NAME = CLASS_NAME + "AuthenticateUser";

            if (String.IsNullOrEmpty(userName) || (String.IsNullOrEmpty(password) && String.IsNullOrEmpty(apiKey)))
            {
                return null;
            }

            User user;
            try
            {
                user = new UserManager().GetUserByLogin(userName, false, false);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Web service authentication failed for unknown user '" + userName + "'");
                return null;
            }
            if (user == null || !user.IsActive || !user.IsApproved)
            {
                return null;
            }

            bool authenticated;
            if (!String.IsNullOrEmpty(apiKey))
            {
                authenticated = !user.IsLocked && !String.IsNullOrEmpty(user.RssToken) && String.Equals(user.RssToken, apiKey.Trim(), StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                //The provider checks the lock-out and counts the failures
                authenticated = MembershipProvider.ValidateUser(user.UserName, password);
            }
            if (!authenticated)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Web service authentication failed for user '" + userName + "'");
                return null;
            }
            return user;
        }

        /// <summary>
        /// Authenticates a user by login and a secret that is either their API key (RSS token) or their password
        /// </summary>
        /// <param name="userName">The login</param>
        /// <param name="secret">The API key or password</param>
        /// <returns>The user (with profile) if authenticated, else null</returns>
        internal static User AuthenticateUserByApiKeyOrPassword(string userName, string secret)
        {
            if (String.IsNullOrEmpty(userName) || String.IsNullOrEmpty(secret))
            {
                return null;
            }
            User user;
            try
            {
                user = new UserManager().GetUserByLogin(userName, false, false);
            }
            catch (ArtifactNotExistsException)
            {
                user = null;
            }
            if (user != null && !String.IsNullOrEmpty(user.RssToken) && String.Equals(user.RssToken, secret.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                return AuthenticateUser(userName, null, secret);
            }
            return AuthenticateUser(userName, secret, null);
        }

        /// <summary>
        /// Is the user a system administrator
        /// </summary>
        internal static bool IsSystemAdmin(User user)
        {
            return user != null && user.Profile != null && user.Profile.IsAdmin;
        }

        /// <summary>
        /// The role of a user in a project
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <returns>The id of the project role, or null if the user is not a member of the project</returns>
        internal static int? ProjectRoleOf(int userId, int projectId)
        {
            ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);
            if (projectUser == null)
            {
                return null;
            }
            return projectUser.ProjectRoleId;
        }

        /// <summary>
        /// Does a user have a permission on a type of artifact in a project (through their role in it)
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <param name="permission">The permission</param>
        /// <returns>True if authorized</returns>
        internal static bool IsAuthorized(int userId, int projectId, Artifact.ArtifactTypeEnum artifactType, Project.PermissionEnum permission)
        {
            int? projectRoleId = ProjectRoleOf(userId, projectId);
            if (!projectRoleId.HasValue)
            {
                return false;
            }
            return new ProjectManager().IsAuthorized(projectRoleId.Value, artifactType, permission) == Project.AuthorizationState.Authorized;
        }

        /// <summary>
        /// The fault type name of a business layer exception
        /// </summary>
        internal static string FaultTypeOf(Exception exception)
        {
            if (exception is ArtifactNotExistsException)
            {
                return "ArtifactNotFoundException";
            }
            if (exception is DataAccessConcurrencyException)
            {
                return "DataAccessConcurrencyException";
            }
            if (exception is DataValidationException)
            {
                return "DataValidationException";
            }
            return exception.GetType().Name;
        }

        /// <summary>
        /// Makes the detail of a validation fault from the messages of the fields that are not valid
        /// </summary>
        internal static ValidationFaultMessage CreateValidationFaultMessage(Dictionary<string, string> messages)
        {
            ValidationFaultMessage detail = new ValidationFaultMessage();
            List<string> summary = new List<string>();
            if (messages != null)
            {
                foreach (KeyValuePair<string, string> message in messages)
                {
                    ValidationFaultMessageItem item = new ValidationFaultMessageItem();
                    item.FieldName = message.Key;
                    item.Message = message.Value;
                    detail.Messages.Add(item);
                    summary.Add(message.Value);
                }
            }
            detail.Summary = String.Join(" ", summary.ToArray());
            return detail;
        }
    }
}
