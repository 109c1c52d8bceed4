using System;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The authentication and authorization of the v6.0 SOAP calls, which carry the credentials of the user
    /// (login with password or API key) with each call
    /// </summary>
    public partial class SoapService
    {
        /// <summary>
        /// Authenticates the credentials passed with a call, and fills in the user's id and system administrator flag
        /// </summary>
        /// <param name="credentials">The credentials (login with password or API key)</param>
        /// <returns>True if authenticated</returns>
        protected bool IsAuthenticated(RemoteCredentials credentials)
        {
            if (credentials == null)
            {
                return false;
            }
            User user;
            if (!Authenticate(credentials.UserName, credentials.Password, credentials.ApiKey, credentials.PlugInName, out user))
            {
                return false;
            }
            credentials.UserId = user.UserId;
            credentials.IsSystemAdmin = (user.Profile != null && user.Profile.IsAdmin);
            return true;
        }

        /// <summary>
        /// Is the authenticated user a member of the project
        /// </summary>
        /// <param name="credentials">The authenticated credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <returns>True if a member</returns>
        protected bool IsAuthorized(RemoteCredentials credentials, int projectId)
        {
            return IsProjectMember(credentials.UserId, projectId);
        }

        /// <summary>
        /// Does the authenticated user have a permission on a type of artifact in the project (through their role in it)
        /// </summary>
        /// <param name="credentials">The authenticated credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <param name="permission">The permission needed</param>
        /// <returns>True if authorized</returns>
        protected bool IsAuthorized(RemoteCredentials credentials, int projectId, Artifact.ArtifactTypeEnum artifactType, Project.PermissionEnum permission)
        {
            return HasPermission(credentials.UserId, projectId, artifactType, permission);
        }

        /// <summary>
        /// Can the authenticated user view the project template
        /// </summary>
        /// <param name="credentials">The authenticated credentials</param>
        /// <param name="projectTemplateId">The id of the project template</param>
        /// <returns>True if authorized</returns>
        protected bool IsAuthorizedToViewTemplate(RemoteCredentials credentials, int projectTemplateId)
        {
            return IsAuthorizedToViewTemplate(credentials.UserId, projectTemplateId);
        }
    }
}
