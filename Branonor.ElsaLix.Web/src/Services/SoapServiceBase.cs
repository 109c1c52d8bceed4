using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services
{
    /// <summary>
    /// The base class of the SOAP web services of every version: authentication of the user (by the
    /// credentials passed with a call, or by the ASP.NET session that the connection methods fill),
    /// authorization against the project role permissions, and the faults returned to the client
    /// </summary>
    /// <remarks>
    /// The services run in ASP.NET compatibility mode (web.config enables it), so the session is the
    /// ASP.NET session (of the call's HttpContext, see AspNetCompatibilityContext); it keeps the ids of the user, project and
    /// project role under the same keys that the pages use
    /// </remarks>
    public class SoapServiceBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.SoapServiceBase::";

        #region Session

        /// <summary>
        /// Stores the user in the session once they are authenticated
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="isSystemAdmin">Is the user a system administrator</param>
        protected void SetSessionUser(int userId, bool isSystemAdmin)
        {
            SetSessionValue(ServiceSecurity.SESSION_USER_ID, userId);
            SetSessionValue(ServiceSecurity.SESSION_USER_IS_ADMIN, isSystemAdmin);
        }

        /// <summary>
        /// Stores the project the user is connected to (and their role in it) in the session
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="projectRoleId">The id of the user's role in the project</param>
        protected void SetSessionProject(int projectId, int projectRoleId)
        {
            SetSessionValue(ServiceSecurity.SESSION_PROJECT_ID, projectId);
            SetSessionValue(ServiceSecurity.SESSION_PROJECT_ROLE_ID, projectRoleId);
            SetSessionValue(ServiceSecurity.SESSION_PROJECT_ROLE_PERMISSIONS, null);
        }

        /// <summary>
        /// The id of the user authenticated in this session, null if none
        /// </summary>
        protected int? AuthenticatedUserId
        {
            get
            {
                return SessionInt(ServiceSecurity.SESSION_USER_ID);
            }
        }

        /// <summary>
        /// The id of the project the session is connected to, null if none
        /// </summary>
        protected int? AuthorizedProject
        {
            get
            {
                return SessionInt(ServiceSecurity.SESSION_PROJECT_ID);
            }
        }

        /// <summary>
        /// The id of the role the user has in the project the session is connected to (-1 if none)
        /// </summary>
        protected int ProjectRoleId
        {
            get
            {
                int? projectRoleId = SessionInt(ServiceSecurity.SESSION_PROJECT_ROLE_ID);
                return projectRoleId.HasValue ? projectRoleId.Value : -1;
            }
        }

        /// <summary>
        /// Is the user of this session a system administrator
        /// </summary>
        protected bool IsSystemAdmin
        {
            get
            {
                HttpContext context = AspNetCompatibilityContext.Current;
                return (context != null && context.Session != null && context.Session[ServiceSecurity.SESSION_USER_IS_ADMIN] is bool && (bool)context.Session[ServiceSecurity.SESSION_USER_IS_ADMIN]);
            }
        }

        /// <summary>
        /// The role-permission list of the project the session is connected to (null if not connected)
        /// </summary>
        protected List<ProjectRolePermission> ProjectRolePermissions
        {
            get
            {
                HttpContext context = AspNetCompatibilityContext.Current;
                if (context == null || context.Session == null || !AuthorizedProject.HasValue)
                {
                    return null;
                }
                List<ProjectRolePermission> permissions = context.Session[ServiceSecurity.SESSION_PROJECT_ROLE_PERMISSIONS] as List<ProjectRolePermission>;
                if (permissions == null)
                {
                    ProjectRole projectRole = new ProjectManager().RetrieveRolePermissions(ProjectRoleId);
                    if (projectRole == null || !projectRole.IsActive)
                    {
                        return null;
                    }
                    permissions = new List<ProjectRolePermission>(projectRole.RolePermissions);
                    context.Session[ServiceSecurity.SESSION_PROJECT_ROLE_PERMISSIONS] = permissions;
                }
                return permissions;
            }
        }

        private static int? SessionInt(string key)
        {
            HttpContext context = AspNetCompatibilityContext.Current;
            if (context == null || context.Session == null || !(context.Session[key] is int))
            {
                return null;
            }
            return (int)context.Session[key];
        }

        private static void SetSessionValue(string key, object value)
        {
            HttpContext context = AspNetCompatibilityContext.Current;
            if (context != null && context.Session != null)
            {
                context.Session[key] = value;
            }
        }

        #endregion

        #region Authentication

        /// <summary>
        /// Authenticates a user by login and password, or by login and API key (RSS token), and stores
        /// the user in the session when authenticated
        /// </summary>
        /// <param name="userName">The login</param>
        /// <param name="password">The password (null when the API key is used)</param>
        /// <param name="apiKey">The API key (null when the password is used)</param>
        /// <param name="plugInName">The name of the plug-in making the call (logged), may be null</param>
        /// <param name="user">The authenticated user</param>
        /// <returns>True if authenticated</returns>
        protected bool Authenticate(string userName, string password, string apiKey, string plugInName, out User user)
        {
            const string METHOD_NAME = CLASS_NAME + "Authenticate";

            user = ServiceSecurity.AuthenticateUser(userName, password, apiKey);
            if (user == null)
            {
                return false;
            }
            if (!String.IsNullOrEmpty(plugInName))
            {
                Logger.LogTraceEvent(METHOD_NAME, "User '" + user.UserName + "' authenticated by plug-in '" + plugInName + "'");
            }
            SetSessionUser(user.UserId, ServiceSecurity.IsSystemAdmin(user));
            return true;
        }

        /// <summary>
        /// Is the user a member of the project
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <returns>True if the user is a member</returns>
        protected bool IsProjectMember(int userId, int projectId)
        {
            return ServiceSecurity.ProjectRoleOf(userId, projectId).HasValue;
        }

        /// <summary>
        /// Connects the session to a project the user is a member of (stores the project and the user's role in the session)
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <returns>True if connected, false if the user is not a member of the project</returns>
        protected bool ConnectToProject(int userId, int projectId)
        {
            int? projectRoleId = ServiceSecurity.ProjectRoleOf(userId, projectId);
            if (!projectRoleId.HasValue)
            {
                return false;
            }
            SetSessionProject(projectId, projectRoleId.Value);
            return true;
        }

        /// <summary>
        /// Does the user have a permission on a type of artifact in a project (through their role in it)
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <param name="permission">The permission needed</param>
        /// <returns>True if authorized</returns>
        protected bool HasPermission(int userId, int projectId, Artifact.ArtifactTypeEnum artifactType, Project.PermissionEnum permission)
        {
            return ServiceSecurity.IsAuthorized(userId, projectId, artifactType, permission);
        }

        #endregion

        #region Template authorization

        /// <summary>
        /// Can the user view the project template (a member of a project that uses it, or a system administrator)
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectTemplateId">The id of the project template</param>
        protected bool IsAuthorizedToViewTemplate(int userId, int projectTemplateId)
        {
            return new TemplateManager().IsAuthorizedToViewTemplate(userId, projectTemplateId);
        }

        /// <summary>
        /// Can the user change the project template (an administrator of a project that uses it, or a system administrator)
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="projectTemplateId">The id of the project template</param>
        protected bool IsAuthorizedToEditTemplate(int userId, int projectTemplateId)
        {
            return new TemplateManager().IsAuthorizedToEditTemplate(userId, projectTemplateId);
        }

        #endregion

        #region Faults

        /// <summary>
        /// Creates the SOAP fault to throw
        /// </summary>
        /// <param name="type">The type of fault (e.g. SessionNotAuthenticated)</param>
        /// <param name="message">The message</param>
        /// <returns>The fault exception</returns>
        protected SoapServiceFaultException CreateFault(string type, string message)
        {
            ServiceFaultMessage detail = new ServiceFaultMessage();
            detail.Type = type;
            detail.Message = message;
            return new SoapServiceFaultException(detail);
        }

        /// <summary>
        /// Creates the SOAP fault that reports invalid data
        /// </summary>
        /// <param name="messages">The message of each field that is not valid (field name, message)</param>
        /// <returns>The fault exception</returns>
        protected FaultException<ValidationFaultMessage> CreateValidationException(Dictionary<string, string> messages)
        {
            ValidationFaultMessage detail = ServiceSecurity.CreateValidationFaultMessage(messages);
            return new FaultException<ValidationFaultMessage>(detail, new FaultReason(detail.Summary), new FaultCode("ValidationFault"));
        }

        /// <summary>
        /// Turns an exception raised by the business layer into the SOAP fault the client receives
        /// </summary>
        /// <param name="exception">The exception</param>
        /// <returns>The fault exception</returns>
        protected SoapServiceFaultException ConvertExceptions(Exception exception)
        {
            SoapServiceFaultException fault = exception as SoapServiceFaultException;
            if (fault != null)
            {
                return fault;
            }
            ServiceFaultMessage detail = new ServiceFaultMessage();
            detail.Type = ServiceSecurity.FaultTypeOf(exception);
            detail.Message = exception.Message;
            detail.ExceptionType = exception.GetType().FullName;
            return new SoapServiceFaultException(detail);
        }

        #endregion
    }
}
