using System;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Classes
{
    /// <summary>
    /// The base of the application's HTTP handlers: it runs the request in the culture the browser asks for
    /// (as the pages do with the globalization settings) and gives the logged-in user and the current project
    /// </summary>
    public abstract class LocalizedHttpHandler : IHttpHandler, IRequiresSessionState
    {
        private int? currentUserId = null;
        private int projectId = 0;

        /// <summary>
        /// The logged-in user (null if none); read once the request is being processed
        /// </summary>
        protected int? CurrentUserId
        {
            get
            {
                return this.currentUserId;
            }
        }

        /// <summary>
        /// The current project: the one in the address, else the one of the session (0 if none); read once the
        /// request is being processed
        /// </summary>
        protected int ProjectId
        {
            get
            {
                return this.projectId;
            }
        }

        /// <summary>
        /// Sets the culture of the request and reads the user and project. Handlers call it first.
        /// </summary>
        /// <param name="context">The request</param>
        public virtual void ProcessRequest(HttpContext context)
        {
            //Run in the browser's first language, when it is one .NET knows
            string[] languages = context.Request.UserLanguages;
            if (languages != null && languages.Length > 0 && !String.IsNullOrWhiteSpace(languages[0]))
            {
                string language = languages[0].Split(';')[0].Trim();
                try
                {
                    CultureInfo culture = CultureInfo.CreateSpecificCulture(language);
                    Thread.CurrentThread.CurrentCulture = culture;
                    Thread.CurrentThread.CurrentUICulture = culture;
                }
                catch (ArgumentException)
                {
                    //Not a culture we know: keep the configured one
                }
            }

            //The logged-in user
            this.currentUserId = null;
            if (context.Request.IsAuthenticated)
            {
                if (context.Session != null && context.Session[PageBase.SESSION_USER_ID] is int)
                {
                    this.currentUserId = (int)context.Session[PageBase.SESSION_USER_ID];
                }
                else
                {
                    MembershipUser membershipUser = Membership.GetUser();
                    if (membershipUser != null && membershipUser.ProviderUserKey is int)
                    {
                        this.currentUserId = (int)membershipUser.ProviderUserKey;
                    }
                }
            }

            //The current project
            int value;
            if (Int32.TryParse(context.Request.QueryString[GlobalFunctions.PARAMETER_PROJECT_ID], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && value > 0)
            {
                this.projectId = value;
            }
            else if (context.Session != null && context.Session[PageBase.SESSION_PROJECT_ID] is int)
            {
                this.projectId = (int)context.Session[PageBase.SESSION_PROJECT_ID];
            }
            else
            {
                this.projectId = 0;
            }
        }

        /// <summary>
        /// Whether an instance can serve more than one request
        /// </summary>
        public abstract bool IsReusable { get; }
    }
}
