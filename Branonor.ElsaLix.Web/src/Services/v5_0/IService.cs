using System;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// The operations of the version 5.0 SOAP web service that are shared by the whole service
    /// rather than one kind of artifact: the connection of the session (Connection_*) and the system information (System_*)
    /// </summary>
    /// <remarks>Implemented by <see cref="SoapService"/>; <see cref="ISoapService"/> extends it</remarks>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/v5.0/", SessionMode = SessionMode.Allowed)]
    public interface IService
    {
        #region "Connection"

        /// <summary>
        /// Authenticates the user against the system, starting an authenticated session (kept in a cookie)
        /// </summary>
        /// <param name="userName">The login of the user</param>
        /// <param name="password">The password of the user</param>
        /// <returns>True if the user was authenticated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        bool Connection_Authenticate(string userName, string password);

        /// <summary>
        /// Connects the authenticated session to a project that the user is a member of
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <returns>True if connected to the project</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        bool Connection_ConnectToProject(int projectId);

        #endregion

        #region "System"

        /// <summary>
        /// Retrieves the URL for an artifact. Allows for some basic customization to be specified that takes effect for
        /// custom URLs such as Incidents.
        /// </summary>
        /// <param name="navigationLinkId">The type of artifact (0 = Requirements, etc.)</param>
        /// <param name="projectId">The project id</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="tabName">The name of the tab or {0} for an Incident</param>
        /// <returns>The fully qualified URL</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        string System_GetArtifactUrl(int navigationLinkId, int projectId, int artifactId, string tabName);

        /// <summary>
        /// Retrieves the version of the Spira API (SOAP/Rest) itself.
        /// </summary>
        /// <returns>The version number.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteVersion System_GetProductVersion();

        /// <summary>
        /// Retrieves a list of various settings (if permissions allow).
        /// </summary>
        /// <returns>A list of settings.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSetting> System_GetSettings();

        /// <summary>
        /// Retrieves the project id for a given artifact type and Id so we can generate an appropriate
        /// URL.
        /// </summary>
        /// <param name="artifactTypeId">The type of artifact.</param>
        /// <param name="artifactId">The artifact's Id.</param>
        /// <returns>The project id, or 0 if not found.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int System_GetProjectIdForArtifact(int artifactTypeId, int artifactId);

        #endregion
    }
}
