using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// The application class: keeps track of the sessions of the logged-in users so that the
    /// online users can be listed and the sessions of a user ended
    /// </summary>
    public class Global : HttpApplication
    {
        /// <summary>
        /// The revision of the database schema that this version of the application needs
        /// </summary>
        public const int REQUIRED_DATABASE_REVISION = 1;

        /// <summary>The user of each live session (key: session id)</summary>
        private static readonly Dictionary<string, int> sessionUsers = new Dictionary<string, int>();

        /// <summary>The sessions to end on their next request</summary>
        private static readonly HashSet<string> killedSessions = new HashSet<string>();

        /// <summary>
        /// Returns the ids of the users who have a live session
        /// </summary>
        public static List<int> GetActiveUserIds()
        {
            lock (sessionUsers)
            {
                return sessionUsers.Values.Distinct().ToList();
            }
        }

        /// <summary>
        /// Ends the sessions of a user (on their next request)
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="includeCurrentSession">Whether the session of the current request is ended too</param>
        public static void KillUserSessions(int userId, bool includeCurrentSession)
        {
            string currentSessionId = (HttpContext.Current != null && HttpContext.Current.Session != null) ? HttpContext.Current.Session.SessionID : null;
            lock (sessionUsers)
            {
                foreach (KeyValuePair<string, int> sessionUser in sessionUsers.Where(s => s.Value == userId).ToList())
                {
                    if (includeCurrentSession || sessionUser.Key != currentSessionId)
                    {
                        killedSessions.Add(sessionUser.Key);
                        sessionUsers.Remove(sessionUser.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Records the user of the session, and ends a session that was killed
        /// </summary>
        protected void Application_PostAcquireRequestState(object sender, EventArgs e)
        {
            HttpSessionState session = Context.Session;
            if (session == null)
            {
                return;
            }
            bool killed;
            lock (sessionUsers)
            {
                killed = killedSessions.Remove(session.SessionID);
            }
            if (killed)
            {
                session.Abandon();
                FormsAuthentication.SignOut();
                Response.Redirect(FormsAuthentication.LoginUrl, true);
                return;
            }
            if (Request.IsAuthenticated && session["userId"] is int)
            {
                lock (sessionUsers)
                {
                    sessionUsers[session.SessionID] = (int)session["userId"];
                }
            }
        }

        /// <summary>
        /// Forgets the session
        /// </summary>
        protected void Session_End(object sender, EventArgs e)
        {
            lock (sessionUsers)
            {
                sessionUsers.Remove(Session.SessionID);
                killedSessions.Remove(Session.SessionID);
            }
        }
    }
}
