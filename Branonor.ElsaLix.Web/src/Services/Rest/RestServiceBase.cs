using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Text;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.Rest
{
    /// <summary>
    /// The base class of the REST web services of every version: authenticates each call, checks the
    /// project role permissions, and makes the faults returned to the client
    /// </summary>
    /// <remarks>
    /// A REST call carries its own credentials (there is no session): the login in the 'username' query
    /// parameter or HTTP header, with the API key (the user's RSS token) in the 'api-key' query parameter or
    /// HTTP header; or an HTTP Basic 'Authorization' header whose password is the user's password or API key.
    /// </remarks>
    public class RestServiceBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.Rest.RestServiceBase::";

        /// <summary>The name of the query parameter or header that holds the login</summary>
        public const string PARAMETER_USERNAME = "username";
        /// <summary>The name of the query parameter or header that holds the API key</summary>
        public const string PARAMETER_API_KEY = "api-key";

        /// <summary>The property of the incoming message that keeps the user who made the call</summary>
        private const string PROPERTY_AUTHENTICATED_USER = "ElsaLix.AuthenticatedUser";

        #region Authentication

        /// <summary>
        /// Has the current call been made by an authenticated user
        /// </summary>
        protected bool IsAuthenticated
        {
            get
            {
                return (AuthenticatedUser != null);
            }
        }

        /// <summary>
        /// The id of the user who made the current call, null if not authenticated
        /// </summary>
        protected int? AuthenticatedUserId
        {
            get
            {
                User user = AuthenticatedUser;
                if (user == null)
                {
                    return null;
                }
                return user.UserId;
            }
        }

        /// <summary>
        /// Is the user who made the current call a system administrator
        /// </summary>
        protected bool IsSystemAdmin()
        {
            return ServiceSecurity.IsSystemAdmin(AuthenticatedUser);
        }

        /// <summary>
        /// The user who made the current call (authenticated once per call), null if not authenticated
        /// </summary>
        private User AuthenticatedUser
        {
            get
            {
                OperationContext context = OperationContext.Current;
                if (context != null && context.IncomingMessageProperties.ContainsKey(PROPERTY_AUTHENTICATED_USER))
                {
                    return context.IncomingMessageProperties[PROPERTY_AUTHENTICATED_USER] as User;
                }

                string userName, password, apiKey;
                ReadCredentials(out userName, out password, out apiKey);
                User user;
                if (!String.IsNullOrEmpty(password))
                {
                    //The Basic password may be the user's API key or their password
                    user = ServiceSecurity.AuthenticateUserByApiKeyOrPassword(userName, password);
                }
                else
                {
                    user = ServiceSecurity.AuthenticateUser(userName, null, apiKey);
                }
                if (context != null)
                {
                    context.IncomingMessageProperties[PROPERTY_AUTHENTICATED_USER] = user;
                }
                return user;
            }
        }

        /// <summary>
        /// Reads the credentials of the current call from its query string and HTTP headers
        /// </summary>
        private static void ReadCredentials(out string userName, out string password, out string apiKey)
        {
            userName = null;
            password = null;
            apiKey = null;

            NameValueCollection headers = null;
            NameValueCollection query = null;
            OperationContext context = OperationContext.Current;
            if (context != null && context.IncomingMessageProperties.ContainsKey(HttpRequestMessageProperty.Name))
            {
                HttpRequestMessageProperty request = (HttpRequestMessageProperty)context.IncomingMessageProperties[HttpRequestMessageProperty.Name];
                headers = request.Headers;
                query = HttpUtility.ParseQueryString(request.QueryString ?? "");
            }
            else if (AspNetCompatibilityContext.Current != null)
            {
                headers = AspNetCompatibilityContext.Current.Request.Headers;
                query = AspNetCompatibilityContext.Current.Request.QueryString;
            }
            if (headers == null)
            {
                return;
            }

            userName = FirstNonEmpty(query[PARAMETER_USERNAME], headers[PARAMETER_USERNAME]);
            apiKey = FirstNonEmpty(query[PARAMETER_API_KEY], headers[PARAMETER_API_KEY]);

            //HTTP Basic authentication: the password is the user's password or API key
            string authorization = headers["Authorization"];
            if (String.IsNullOrEmpty(userName) && !String.IsNullOrEmpty(authorization) && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    string decoded = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
                    int colon = decoded.IndexOf(':');
                    if (colon > 0)
                    {
                        userName = decoded.Substring(0, colon);
                        password = decoded.Substring(colon + 1);
                    }
                }
                catch (FormatException)
                {
                    //Not valid base64: not authenticated
                }
            }
        }

        private static string FirstNonEmpty(string first, string second)
        {
            return String.IsNullOrEmpty(first) ? second : first;
        }

        #endregion

        #region Authorization

        /// <summary>
        /// Does the user who made the current call have a permission on a type of artifact in a project
        /// (through their role in the project)
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <param name="permission">The permission needed</param>
        /// <returns>True if authorized</returns>
        protected bool IsAuthorized(int projectId, Artifact.ArtifactTypeEnum artifactType, Project.PermissionEnum permission)
        {
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                return false;
            }
            return ServiceSecurity.IsAuthorized(userId.Value, projectId, artifactType, permission);
        }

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
        /// Creates the fault to throw: its HTTP status tells the kind of fault, its body the type and message
        /// </summary>
        /// <param name="type">The type of fault (e.g. SessionNotAuthenticated, ItemNotBelongToProject)</param>
        /// <param name="message">The message</param>
        /// <returns>The exception to throw</returns>
        protected WebFaultException<ServiceFaultMessage> CreateFault(string type, string message)
        {
            ServiceFaultMessage detail = new ServiceFaultMessage();
            detail.Type = type;
            detail.Message = message;
            return new WebFaultException<ServiceFaultMessage>(detail, StatusCodeOf(type));
        }

        /// <summary>
        /// Creates the fault that reports invalid data (HTTP 400)
        /// </summary>
        /// <param name="messages">The message of each field that is not valid (field name, message)</param>
        /// <returns>The exception to throw</returns>
        protected WebFaultException<ValidationFaultMessage> CreateValidationException(Dictionary<string, string> messages)
        {
            return new WebFaultException<ValidationFaultMessage>(ServiceSecurity.CreateValidationFaultMessage(messages), HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// Turns an exception into the fault the client receives (a fault made by the service passes unchanged)
        /// </summary>
        /// <param name="exception">The exception</param>
        /// <returns>The exception to throw</returns>
        protected Exception ConvertExceptions(Exception exception)
        {
            if (exception is WebFaultException || exception is FaultException || IsWebFaultOfT(exception))
            {
                return exception;
            }
            string type = ServiceSecurity.FaultTypeOf(exception);
            ServiceFaultMessage detail = new ServiceFaultMessage();
            detail.Type = type;
            detail.Message = exception.Message;
            detail.ExceptionType = exception.GetType().FullName;
            HttpStatusCode statusCode;
            if (exception is ArtifactNotExistsException)
            {
                statusCode = HttpStatusCode.NotFound;
            }
            else if (exception is DataAccessConcurrencyException)
            {
                statusCode = HttpStatusCode.Conflict;
            }
            else if (exception is DataValidationException || exception is ArgumentException || exception is FormatException)
            {
                statusCode = HttpStatusCode.BadRequest;
            }
            else
            {
                statusCode = HttpStatusCode.InternalServerError;
            }
            return new WebFaultException<ServiceFaultMessage>(detail, statusCode);
        }

        private static bool IsWebFaultOfT(Exception exception)
        {
            Type type = exception.GetType();
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(WebFaultException<>);
        }

        /// <summary>
        /// The HTTP status of a type of fault, as the operations answer the same cases themselves
        /// </summary>
        private static HttpStatusCode StatusCodeOf(string type)
        {
            switch (type)
            {
                case "SessionNotAuthenticated":
                case "AuthorizationViolation":
                case "NotConnectedToProject":
                case "NotConnectedToProjectTemplate":
                case "ItemNotBelongToProject":
                case "NotAuthorizedAddContact":
                case "UserNotMemberOfProject":
                    return HttpStatusCode.Unauthorized;
                case "ArtifactNotFoundException":
                case "NotFindProjectMembership":
                    return HttpStatusCode.NotFound;
                case "UserIsAlreadyMemberOfProject":
                    return HttpStatusCode.Conflict;
                default:
                    return HttpStatusCode.BadRequest;
            }
        }

        #endregion
    }
}
