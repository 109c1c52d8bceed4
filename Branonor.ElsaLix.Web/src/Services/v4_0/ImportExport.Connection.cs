using System;
using System.ServiceModel;

using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The connection web methods of the Import/Export web service: authenticating the calling session and
    /// connecting it to a project, which the other web methods require
    /// </summary>
    public partial class ImportExport : ServiceBase
    {
        /// <summary>
        /// The name of the class for logging (as some of the web method files name it)
        /// </summary>
        private const string THIS = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::";

        #region Connection Methods

        /// <summary>
        /// Authenticates the user against the system, starting an authenticated session
        /// </summary>
        /// <param name="userName">The login of the user</param>
        /// <param name="password">The password of the user</param>
        /// <returns>True if the user was authenticated, false otherwise</returns>
        public bool Connection_Authenticate(string userName, string password)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Connection_Authenticate";
            Logger.LogEnteringEvent(METHOD_NAME);

            bool authenticated = AuthenticateSession(userName, password, null);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return authenticated;
        }

        /// <summary>
        /// Connects the authenticated session to a project that the user is a member of
        /// </summary>
        /// <param name="projectId">The id of the project to connect to</param>
        /// <returns>True if connected, false if the session is not authenticated or the user is not a member of the project</returns>
        public bool Connection_ConnectToProject(int projectId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Connection_ConnectToProject";
            Logger.LogEnteringEvent(METHOD_NAME);

            bool connected = ConnectSessionToProject(projectId);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return connected;
        }

        #endregion
    }
}
