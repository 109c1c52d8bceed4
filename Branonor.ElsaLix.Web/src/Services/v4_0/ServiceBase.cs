using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The base of the session-based SOAP web services (v4.0 ImportExport, v5.0 SoapService): keeps the authenticated
    /// user and the connected project of the calling session, checks them for the web methods and turns the exceptions
    /// of the business layer into SOAP faults
    /// </summary>
    /// <remarks>
    /// The session is kept by the service itself (a cookie that the client returns, as with allowCookies="true"), since
    /// the WCF handler of the host does not load the ASP.NET session state
    /// </remarks>
    public class ServiceBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ServiceBase::";

        /// <summary>
        /// The name of the cookie that carries the id of the calling session
        /// </summary>
        public const string SESSION_COOKIE_NAME = "ElsaLixServiceSession";

        /// <summary>
        /// How long an unused session is kept (minutes), as the web application's sessions
        /// </summary>
        protected const int SESSION_TIMEOUT_MINUTES = 60;

        /// <summary>
        /// The state of one calling session
        /// </summary>
        protected class ServiceSession
        {
            public string SessionId { get; set; }
            public DateTime LastAccessDate { get; set; }
            public int? UserId { get; set; }
            public string UserName { get; set; }
            public string PlugInName { get; set; }
            public bool IsSystemAdmin { get; set; }
            public int? ProjectId { get; set; }
            public int? ProjectRoleId { get; set; }
            public bool IsProjectAdmin { get; set; }
            public List<ProjectRolePermission> ProjectRolePermissions { get; set; }
        }

        private static readonly ConcurrentDictionary<string, ServiceSession> sessions = new ConcurrentDictionary<string, ServiceSession>();

        #region Session

        /// <summary>
        /// Returns the session of the current call, null if the caller has none (or it has expired)
        /// </summary>
        protected ServiceSession CurrentSession
        {
            get
            {
                string sessionId = GetSessionIdFromRequest();
                if (String.IsNullOrEmpty(sessionId))
                {
                    return null;
                }
                ServiceSession session;
                if (!sessions.TryGetValue(sessionId, out session))
                {
                    return null;
                }
                if (session.LastAccessDate.AddMinutes(SESSION_TIMEOUT_MINUTES) < DateTime.UtcNow)
                {
                    sessions.TryRemove(sessionId, out session);
                    return null;
                }
                session.LastAccessDate = DateTime.UtcNow;
                return session;
            }
        }

        /// <summary>
        /// Starts a new session for the caller (replacing any previous one) and sends its id back in a cookie
        /// </summary>
        /// <returns>The new session</returns>
        protected ServiceSession StartSession()
        {
            RemoveExpiredSessions();

            string oldSessionId = GetSessionIdFromRequest();
            if (!String.IsNullOrEmpty(oldSessionId))
            {
                ServiceSession oldSession;
                sessions.TryRemove(oldSessionId, out oldSession);
            }

            ServiceSession session = new ServiceSession();
            session.SessionId = Guid.NewGuid().ToString("N");
            session.LastAccessDate = DateTime.UtcNow;
            sessions[session.SessionId] = session;

            //Send the session id back to the client; the rest of this call works in the new session
            if (OperationContext.Current != null)
            {
                OperationContext.Current.IncomingMessageProperties[SESSION_COOKIE_NAME] = session.SessionId;
                HttpResponseMessageProperty responseProperty;
                object property;
                if (OperationContext.Current.OutgoingMessageProperties.TryGetValue(HttpResponseMessageProperty.Name, out property))
                {
                    responseProperty = (HttpResponseMessageProperty)property;
                }
                else
                {
                    responseProperty = new HttpResponseMessageProperty();
                    OperationContext.Current.OutgoingMessageProperties.Add(HttpResponseMessageProperty.Name, responseProperty);
                }
                responseProperty.Headers[HttpResponseHeader.SetCookie] = SESSION_COOKIE_NAME + "=" + session.SessionId + "; path=/; HttpOnly";
            }
            return session;
        }

        /// <summary>
        /// Ends the session of the caller
        /// </summary>
        protected void EndSession()
        {
            string sessionId = GetSessionIdFromRequest();
            if (!String.IsNullOrEmpty(sessionId))
            {
                ServiceSession session;
                sessions.TryRemove(sessionId, out session);
            }
        }

        /// <summary>
        /// Reads the session id of the current call: the session started in it, else the one the cookie of the request carries
        /// </summary>
        private static string GetSessionIdFromRequest()
        {
            if (OperationContext.Current == null)
            {
                return null;
            }
            object property;
            if (OperationContext.Current.IncomingMessageProperties.TryGetValue(SESSION_COOKIE_NAME, out property))
            {
                return (string)property;
            }
            if (!OperationContext.Current.IncomingMessageProperties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
                return null;
            }
            HttpRequestMessageProperty requestProperty = (HttpRequestMessageProperty)property;
            string cookieHeader = requestProperty.Headers[HttpRequestHeader.Cookie];
            if (String.IsNullOrEmpty(cookieHeader))
            {
                return null;
            }
            foreach (string cookie in cookieHeader.Split(';'))
            {
                string[] parts = cookie.Trim().Split(new char[] { '=' }, 2);
                if (parts.Length == 2 && parts[0].Trim() == SESSION_COOKIE_NAME)
                {
                    return parts[1].Trim();
                }
            }
            return null;
        }

        /// <summary>
        /// Forgets the sessions that have not been used for longer than the timeout
        /// </summary>
        private static void RemoveExpiredSessions()
        {
            DateTime oldest = DateTime.UtcNow.AddMinutes(-SESSION_TIMEOUT_MINUTES);
            foreach (KeyValuePair<string, ServiceSession> entry in sessions.ToList())
            {
                if (entry.Value.LastAccessDate < oldest)
                {
                    ServiceSession session;
                    sessions.TryRemove(entry.Key, out session);
                }
            }
        }

        #endregion

        #region Authentication and Authorization

        /// <summary>
        /// Checks the login and password and, if they are valid, starts an authenticated session for the user
        /// </summary>
        /// <param name="userName">The login</param>
        /// <param name="password">The password</param>
        /// <param name="plugInName">The name of the calling plug-in (logged), null if none</param>
        /// <returns>True if the user is authenticated</returns>
        protected bool AuthenticateSession(string userName, string password, string plugInName)
        {
            const string METHOD_NAME = CLASS_NAME + "AuthenticateSession";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (String.IsNullOrEmpty(userName) || password == null)
            {
                EndSession();
                Logger.LogExitingEvent(METHOD_NAME);
                return false;
            }

            if (!System.Web.Security.Membership.ValidateUser(userName, password))
            {
                EndSession();
                Logger.LogExitingEvent(METHOD_NAME);
                return false;
            }

            User user = new UserManager().GetUserByLogin(userName, false, false);
            if (user == null)
            {
                EndSession();
                Logger.LogExitingEvent(METHOD_NAME);
                return false;
            }

            ServiceSession session = StartSession();
            session.UserId = user.UserId;
            session.UserName = user.UserName;
            session.PlugInName = plugInName;
            session.IsSystemAdmin = (user.Profile != null && user.Profile.IsAdmin);

            if (!String.IsNullOrEmpty(plugInName))
            {
                Logger.LogInformationalEvent(METHOD_NAME, String.Format("User '{0}' authenticated through the web service by plug-in '{1}'", userName, plugInName));
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return true;
        }

        /// <summary>
        /// Connects the authenticated session to a project that the user is a member of, reading the user's role and its permissions
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <returns>True if connected, false if not authenticated or not a member of the project</returns>
        protected bool ConnectSessionToProject(int projectId)
        {
            const string METHOD_NAME = CLASS_NAME + "ConnectSessionToProject";
            Logger.LogEnteringEvent(METHOD_NAME);

            ServiceSession session = CurrentSession;
            if (session == null || !session.UserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                return false;
            }

            //Disconnect from any current project first
            session.ProjectId = null;
            session.ProjectRoleId = null;
            session.IsProjectAdmin = false;
            session.ProjectRolePermissions = null;

            ProjectManager projectManager = new ProjectManager();
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, session.UserId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                return false;
            }

            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
            if (projectRole == null || !projectRole.IsActive)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                return false;
            }

            session.ProjectId = projectId;
            session.ProjectRoleId = projectRole.ProjectRoleId;
            session.IsProjectAdmin = projectRole.IsAdmin;
            session.ProjectRolePermissions = new List<ProjectRolePermission>(projectRole.RolePermissions);

            Logger.LogExitingEvent(METHOD_NAME);
            return true;
        }

        /// <summary>
        /// Is the caller's session authenticated
        /// </summary>
        protected bool IsAuthenticated
        {
            get
            {
                ServiceSession session = CurrentSession;
                return (session != null && session.UserId.HasValue);
            }
        }

        /// <summary>
        /// Is the caller's session connected to a project
        /// </summary>
        protected bool IsAuthorized
        {
            get
            {
                ServiceSession session = CurrentSession;
                return (session != null && session.UserId.HasValue && session.ProjectId.HasValue);
            }
        }

        /// <summary>
        /// The id of the authenticated user (-1 if the session is not authenticated)
        /// </summary>
        protected int AuthenticatedUserId
        {
            get
            {
                ServiceSession session = CurrentSession;
                if (session == null || !session.UserId.HasValue)
                {
                    return -1;
                }
                return session.UserId.Value;
            }
        }

        /// <summary>
        /// The id of the project that the session is connected to (-1 if none)
        /// </summary>
        protected int AuthorizedProject
        {
            get
            {
                ServiceSession session = CurrentSession;
                if (session == null || !session.ProjectId.HasValue)
                {
                    return -1;
                }
                return session.ProjectId.Value;
            }
        }

        /// <summary>
        /// The id of the user's role in the connected project (-1 if none)
        /// </summary>
        protected int ProjectRoleId
        {
            get
            {
                ServiceSession session = CurrentSession;
                if (session == null || !session.ProjectRoleId.HasValue)
                {
                    return -1;
                }
                return session.ProjectRoleId.Value;
            }
        }

        /// <summary>
        /// The permissions of the user's role in the connected project (null if not connected)
        /// </summary>
        protected List<ProjectRolePermission> ProjectRolePermissions
        {
            get
            {
                ServiceSession session = CurrentSession;
                if (session == null)
                {
                    return null;
                }
                return session.ProjectRolePermissions;
            }
        }

        /// <summary>
        /// Is the authenticated user a system administrator
        /// </summary>
        protected bool IsSystemAdmin
        {
            get
            {
                ServiceSession session = CurrentSession;
                return (session != null && session.UserId.HasValue && session.IsSystemAdmin);
            }
        }

        /// <summary>
        /// Is the authenticated user an owner (administrator role) of the connected project
        /// </summary>
        protected bool IsProjectOwner
        {
            get
            {
                ServiceSession session = CurrentSession;
                return (session != null && session.ProjectId.HasValue && session.IsProjectAdmin);
            }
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
        /// Creates the SOAP fault to throw, its type given as one of the fault type enumerations
        /// </summary>
        /// <param name="type">The type of fault (its name is the fault type)</param>
        /// <param name="message">The message</param>
        /// <returns>The fault exception</returns>
        protected SoapServiceFaultException CreateFault(Enum type, string message)
        {
            return CreateFault(type.ToString(), message);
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
        /// (a fault already made is passed through)
        /// </summary>
        /// <param name="exception">The exception</param>
        /// <returns>The fault exception</returns>
        protected FaultException ConvertExceptions(Exception exception)
        {
            FaultException fault = exception as FaultException;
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
