using System;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The operations of the version 4.0 SOAP web service that are shared by the whole service
    /// rather than one kind of artifact: the connection of the session (Connection_*) and the system information (System_*)
    /// </summary>
    /// <remarks>Implemented by <see cref="ImportExport"/>; <see cref="IImportExport"/> extends it</remarks>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/v4.0/", SessionMode = SessionMode.Allowed)]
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
        /// Returns the URL for an artifact based on the artifact and project
        /// </summary>
        /// <param name="navigationLinkId">The type of artifact</param>
        /// <param name="projectId">The project containing the artifact</param>
        /// <param name="artifactId">The artifact id</param>
        /// <param name="tabName">(Optional) The tab to open the link to</param>
        /// <returns>URL for use on the website</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        string System_GetArtifactUrl(int navigationLinkId, int projectId, int artifactId, string tabName);

        /// <summary>
        /// Lets us know the version information of the ElsaLix system
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteVersion System_GetProductVersion();

        /// <summary>
        /// Returns the administration settings currently in use by the web server. Only authenticated
        /// users have access to this information
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSetting> System_GetSettings();

        /// <summary>
        /// Gets the project ID for an artifact
        /// </summary>
        /// <param name="artifactTypeId">ID for artifact type</param>
        /// <param name="artifactId">ID for artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int System_GetProjectIdForArtifact(int artifactTypeId, int artifactId);

        #endregion
    }
}
