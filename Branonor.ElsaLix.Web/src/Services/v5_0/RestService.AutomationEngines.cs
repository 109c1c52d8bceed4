using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.ServiceModel.Web;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// This is the version 5.0 implementation of the service contract
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        public void AutomationHost_Delete(string project_id, string automation_host_id)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationHost_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to make sure that the user is authenticated (if not throw a special REST exception)
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? authenticatedUserId = AuthenticatedUserId;
            if (!authenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Next up we need to parse any input parameters (if not throw a standard REST exception)
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int id = RestUtils.ConvertToInt32(automation_host_id, "automation_host_id");

            //Next we need to see if the current user is authorized to access that project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> activeProjects_ = projectManager.RetrieveForUser(authenticatedUserId.Value);
            if (!activeProjects_.Any<ProjectForUserView>(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Lastly we need to verify that the current authenticated user has the appropriate permission to delete an automation hosts
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationHosts, HttpStatusCode.Unauthorized);
            }

            try
            {
                AutomationManager automationManager = new AutomationManager();

                //Make sure the host id is in the specified project
                AutomationHost host = automationManager.RetrieveHostById(id);
                if (host.ProjectId != projectId) {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                automationManager.MarkHostAsDeleted(projectId, id, authenticatedUserId.Value);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);

                //The data is out of date
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.ResetContent);
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.AutomationHostsService_AutomationHostNotFound);

                //The artifact doesn't exist
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a specific Automation Engine by it's unique token
        /// </summary>
        /// <param name="token">The unique token attached to that automation node</param>
        /// <returns>The selected Automation Engine</returns>
        /// <exception cref="System.ServiceModel.Web.WebFaultException">Thrown if there is an exception</exception>
        /// <exception cref="System.ServiceModel.Web.WebFaultException{DataObjects.ExceptionDetail}">Thrown if there is a problem with the input parameters</exception>
        public RemoteAutomationEngine AutomationEngine_RetrieveByToken(string token)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationEngine_RetrieveByToken";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to make sure that the user is authenticated (if not throw a special REST exception)
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                //This method doesn't take into account the active status, which would normally be used
                //in Spira, but REST will use it just for the record being looked up.
                AutomationManager automationManager = new AutomationManager();

                AutomationEngine automationEngine = automationManager.RetrieveEngineByToken(token);

                RemoteAutomationEngine remoteEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteEngine, automationEngine);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteEngine;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_AutomationEngineNotExist);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationEngineNotExist, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a list of Automation Engines that can be optionally filtered by only active engines
        /// </summary>
        /// <param name="active_only">Should inactive engines be filtered</param>
        /// <returns>The selected Automation Engines</returns>
        /// <exception cref="System.ServiceModel.Web.WebFaultException">Thrown if there is an exception</exception>
        /// <exception cref="System.ServiceModel.Web.WebFaultException{DataObjects.ExceptionDetail}">Thrown if there is a problem with the input parameters</exception>
        public List<RemoteAutomationEngine> AutomationEngine_Retrieve(string active_only)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationEngine_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to make sure that the user is authenticated (if not throw a special REST exception)
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? authenticatedUserId = AuthenticatedUserId;
            if (!authenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Next up we need to parse any input parameters (if not throw a standard REST exception)
            bool activeOnly = RestUtils.ConvertToBoolean(active_only, "active_only");

            AutomationManager automationManager = new AutomationManager();

            List<AutomationEngine> automationEngines = automationManager.RetrieveEngines(activeOnly);
            List<RemoteAutomationEngine> remoteEngines = new List<RemoteAutomationEngine>();
            foreach (AutomationEngine automationEngine in automationEngines)
            {
                RemoteAutomationEngine remoteEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteEngine, automationEngine);
                remoteEngines.Add(remoteEngine);
            }
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteEngines;
        }

        /// <summary>
        /// Creates a new automation engine
        /// </summary>
        /// <param name="remoteEngine">The engine to add</param>
        /// <exception cref="System.ServiceModel.Web.WebFaultException">Thrown if there is an exception</exception>
        /// <exception cref="System.ServiceModel.Web.WebFaultException{DataObjects.ExceptionDetail}">Thrown if there is a problem with the input parameters</exception>
        public RemoteAutomationEngine AutomationEngine_Create(RemoteAutomationEngine remoteEngine)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationEngine_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to make sure that the user is authenticated (if not throw a special REST exception)
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? authenticatedUserId = AuthenticatedUserId;
            if (!authenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Only system admins can create automation engines
            try
            {
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(authenticatedUserId.Value);
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationEngines, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Attempt to add it by calling the business logic
            AutomationManager automationManager = new AutomationManager();
            automationManager.InsertEngine(remoteEngine.Name, remoteEngine.Token, remoteEngine.Description, remoteEngine.Active, authenticatedUserId.Value);

			//Unfortunately the insert method doesn't give us back the ID of what was created, so
			//we have to retrieve the list of engines and find the one with the token passed in
			List<AutomationEngine> automationEngines = automationManager.RetrieveEngines(false);
			List<RemoteAutomationEngine> remoteAutomationEngines = new List<RemoteAutomationEngine>();
			foreach (AutomationEngine engine in automationEngines.Where(ae => ae.Token == remoteEngine.Token))
			{
				RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
				PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, engine);
				remoteAutomationEngines.Add(remoteAutomationEngine);
			}
			RemoteAutomationEngine returnValue = null;
			if (remoteAutomationEngines.Where(ae => ae.Token == remoteEngine.Token).Count() == 1)
			{
				returnValue = remoteAutomationEngines.Where(ae => ae.Token == remoteEngine.Token).Single();
			}
			Logger.LogExitingEvent(METHOD_NAME);
			return returnValue;
        }

        /// <summary>
        /// Retrieves a specific Automation Engine by it's unique ID
        /// </summary>
        /// <param name="automation_engine_id">The unique ID attached to the automation engine</param>
        /// <returns>The selected Automation Engine</returns>
        /// <exception cref="System.ServiceModel.Web.WebFaultException">Thrown if there is an exception</exception>
        /// <exception cref="System.ServiceModel.Web.WebFaultException{DataObjects.ExceptionDetail}">Thrown if there is a problem with the input parameters</exception>
        public RemoteAutomationEngine AutomationEngine_RetrieveById(string automation_engine_id)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationEngine_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to make sure that the user is authenticated (if not throw a special REST exception)
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Next up we need to parse any input parameters (if not throw a standard REST exception)
            int automationEngineId = RestUtils.ConvertToInt32(automation_engine_id, "automation_engine_id");

            try
            {
                //This method doesn't take into account the active status, which would normally be used
                //in Spira, but REST will use it just for the record being looked up.
                AutomationManager automationManager = new AutomationManager();

                AutomationEngine automationEngine = automationManager.RetrieveEngineById(automationEngineId);

                RemoteAutomationEngine remoteEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteEngine, automationEngine);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteEngine;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_AutomationEngineNotExist);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationEngineNotExist, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Updates an automation engine
        /// </summary>
        /// <param name="remoteEngine">The engine we want to update</param>
        /// <exception cref="System.ServiceModel.Web.WebFaultException">Thrown if there is an exception</exception>
        /// <exception cref="System.ServiceModel.Web.WebFaultException{DataObjects.ExceptionDetail}">Thrown if there is a problem with the input parameters</exception>
        public void AutomationEngine_Update(RemoteAutomationEngine remoteEngine)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationEngine_Update";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!remoteEngine.AutomationEngineId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_AutomationEngineIdMissing);
            }

            //First we need to make sure that the user is authenticated (if not throw a special REST exception)
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? authenticatedUserId = AuthenticatedUserId;
            if (!authenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Only system admins can update automation engines
            try
            {
                UserManager userManager = new UserManager();
                User user = userManager.GetUserById(authenticatedUserId.Value);
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationEngines, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                //We need to retrieve the existing engine, update the values and reset
                AutomationManager automationManager = new AutomationManager();
                AutomationEngine engine = automationManager.RetrieveEngineById(remoteEngine.AutomationEngineId.Value);
                if (engine != null)
                {
                    engine.StartTracking();
                    engine.Name = remoteEngine.Name;
                    engine.Description = remoteEngine.Description;
                    engine.IsActive = remoteEngine.Active;
                    engine.Token = remoteEngine.Token;

                    automationManager.UpdateEngine(engine, authenticatedUserId.Value);
                }

                Logger.LogExitingEvent(METHOD_NAME);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                //Convert and throw the right REST fault exception
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of all the project roles in the system.
        /// </summary>
        /// <returns>The project role indicated</returns>
        /// <exception cref="System.ServiceModel.Web.WebFaultException">Thrown if there is an exception</exception>
        /// <exception cref="System.ServiceModel.Web.WebFaultException">Thrown if there is a problem with the input parameters</exception>
        public List<RemoteProjectRole> ProjectRole_Retrieve()
        {
            const string METHOD_NAME = CLASS_NAME + "ProjectRole_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to make sure that the user is authenticated (if not throw a special REST exception)
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int authenticatedUserId = AuthenticatedUserId.Value;

            ProjectManager projectManager = new ProjectManager();

            //Return a list of all the project roles
            List<ProjectRole> roles = projectManager.RetrieveProjectRoles(false, true);
            List<RemoteProjectRole> remoteRoles = new List<RemoteProjectRole>();
            foreach (ProjectRole role in roles)
            {
                RemoteProjectRole remoteRole = new RemoteProjectRole();
                PopulationFunctions.PopulateProjectRole(remoteRole, role);
                remoteRoles.Add(remoteRole);
            }
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteRoles;
        }

        /// <summary>
		/// Opens a document from the attachment (document) repository and returns the binary as a byte array
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <param name="document_id">The attachment id of the document</param>
		/// <returns>The byte array representing the document file</returns>
		/// <exception cref="System.ServiceModel.Web.WebFaultException">Thrown if there is an exception</exception>
		/// <exception cref="System.ServiceModel.Web.WebFaultException{DataObjects.ExceptionDetail}">Thrown if there is a problem with the input parameters</exception>
        public byte[] Document_OpenFile(string project_id, string document_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Document_OpenFile";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to make sure that the user is authenticated (if not throw a special REST exception)
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? authenticatedUserId = AuthenticatedUserId;
            if (!authenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Next up we need to parse any input parameters (if not throw a standard REST exception)
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int documentId = RestUtils.ConvertToInt32(document_id, "document_id");

            //Next we need to see if the current user is authorized to access that project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> activeProjects_ = projectManager.RetrieveForUser(authenticatedUserId.Value);
            if (!activeProjects_.Any<ProjectForUserView>(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Lastly we need to verify that the current authenticated user has the appropriate permission to view artifacts (since documents have no specific permissions)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                //Make sure the document belongs to this project (throws ArtifactNotExistsException if not)
                attachmentManager.RetrieveForProjectById2(projectId, documentId);
                using (FileStream fs = attachmentManager.OpenById(documentId))
                {
                    byte[] bytes = new BinaryReader(fs).ReadBytes((int)fs.Length);

                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return bytes;
                }
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_DocumentNotFound);
                Logger.Flush();
                //The artifact doesn't exist
                throw new WebFaultException<string>(Resources.Messages.Services_DocumentNotFound, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
    }
}
