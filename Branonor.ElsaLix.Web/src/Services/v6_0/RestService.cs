/*
 * Exposes REST endpoints that update and delete automation hosts, create, read and update
 * automation engines, and list project roles. Each endpoint first checks that the caller is
 * authenticated and has a user id, then converts string route values to typed values through
 * RestUtils. Project-scoped host calls also require project membership, a permission check and a
 * match between the stored item's project and the requested one. Engine writes instead require an
 * active, approved, unlocked admin user. Data goes through the business managers and is copied to
 * or from the Remote* transfer objects by PopulationFunctions and UpdateFunctions, and business
 * exceptions become WebFaultException responses with HTTP status codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Security;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Automation Hosts

        /// <summary>
        /// Updates an existing automation host and its custom properties in a project, then saves
        /// both. Nothing is returned; failures surface as web faults with BadRequest, Unauthorized,
        /// Conflict or NotFound status.
        /// </summary>
        public void AutomationHost_Update(string project_id, RemoteAutomationHost remoteAutomationHost)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Update";

            // Every early exit below logs the exit and flushes the logger before throwing, so the
            // log stays balanced even when the request is rejected.
            Logger.LogEnteringEvent(METHOD_NAME);

            //Validate authentication and authorization
            if (!remoteAutomationHost.AutomationHostId.HasValue)
            {
                // The host id check comes before authentication, so a request without an id gets
                // 400 even from an unauthenticated caller.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationHostIdMissing, HttpStatusCode.BadRequest);
            }
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // IsAuthenticated alone is not enough; a session can be authenticated yet have no user
            // id, and the id is needed for the membership lookup and for saving.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project ID to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're authorized for this project
            ProjectManager projectManager = new ProjectManager();
            // Membership is decided by whether the project appears in the user's project list. For
            // example, a user in projects 3 and 7 who sends project_id "5" gets 401 with the
            // not-authorized-for-project message.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            // Membership alone does not allow updates; the caller also needs Edit permission on
            // the AutomationHost artifact type in this project.
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Wrap the updates in a try-catch
            try
            {
                //Get the required data from the database
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                AutomationManager automationManager = new AutomationManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The host and its custom property record are loaded by the id taken from the
                // request body, not from the URL, which is why the project match below is needed.
                AutomationHost automationHost = automationManager.RetrieveHostById2(remoteAutomationHost.AutomationHostId.Value, false);
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteAutomationHost.AutomationHostId.Value, Artifact.ArtifactTypeEnum.AutomationHost, true, null);

                //Make sure the artifact are part of this project
                if (automationHost.ProjectId != projectId)
                {
                    // Stops a caller who may edit project A from changing a host in project B by
                    // sending B's host id under A's project id.
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Update
                UpdateFunctions.UpdateAutomationHostData(automationHost, remoteAutomationHost);

                //Now we need to validate the custom properties
                Dictionary<string, string> fieldErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteAutomationHost, remoteAutomationHost.ProjectId, Artifact.ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, templateId);

                //See if any custom properties were invalid
                if (fieldErrors != null && fieldErrors.Count > 0)
                {
                    // Throw a fault
                    throw CreateValidationException(fieldErrors);
                }


                //Finally we need to save the data
                automationManager.UpdateHost(automationHost, userId.Value, null);
                // Both saves come after validation, so invalid custom property values stop the
                // host and its custom properties from being saved.
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value, null, true);
            }
            catch (WebFaultException ex)
            {
                //Just rethrow, these are handled
                Logger.LogErrorEvent(METHOD_NAME, ex.Message);
                // Faults already built above are logged as errors and passed on unchanged rather
                // than converted again.
                throw;
            }
            catch (WebFaultException<ValidationFaultMessage> ex1)
            {
                //Just rethrow, these are handled
                Logger.LogWarningEvent(METHOD_NAME, ex1.Detail.Summary, "Application");
                // Validation faults are logged as warnings with their summary and rethrown, so the
                // client receives the field errors.
                throw;
            }
            catch (OptimisticConcurrencyException ex2)
            {
                //Convert to the correct WCF exception so that the client can see it and send a good error
                Logger.LogWarningEvent(METHOD_NAME, ex2.Message, "Application");
                // A concurrency conflict while saving becomes HTTP 409 with the exception message,
                // letting the client reload and retry.
                throw new WebFaultException<string>(ex2.Message, HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException ex3)
            {
                //Convert to the correct WCF exception so that the client can see it and send a good error
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.AutomationHostsService_AutomationHostNotFound, "Application");
                // The log records the fixed host-not-found resource text, while the client
                // receives the exception's own message with HTTP 404.
                throw new WebFaultException<string>(ex3.Message, HttpStatusCode.NotFound);
            }
        }

		/// <summary>
		/// Deletes an automation host by calling MarkHostAsDeleted after the same membership,
		/// permission and project-ownership checks as the update.
		/// </summary>
		public void AutomationHost_Delete(string project_id, string automation_host_id)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Delete";

			Logger.LogEnteringEvent(METHOD_NAME);

			//Validate authentication and authorization
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int? userId = this.AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the project ID to integer
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			// Both ids arrive as route strings; RestUtils converts them and is given the parameter
			// names for use in its own conversion handling.
			int automationHostId = RestUtils.ConvertToInt32(automation_host_id, "automation_host_id");

			//Make sure we're authorized for this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}
			// Deletion requires the Delete permission on automation hosts, separate from the Edit
			// permission the update checks.
			if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Delete))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationHosts, HttpStatusCode.Unauthorized);
			}

			//Perform the deletion
			try
			{
				//Get the details of the item and validate they are part of this project
				AutomationManager automationManager = new AutomationManager();
				// Loads the host only to confirm which project owns it; a missing host raises
				// ArtifactNotExistsException, which is turned into 404 below.
				AutomationHost automationHost = automationManager.RetrieveHostById(automationHostId, false);
				if (automationHost.ProjectId != projectId)
				{
					// Rejects ids of hosts that belong to another project, even when the caller
					// may delete hosts in the requested one.
					throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
				}

				//Delete it
				automationManager.MarkHostAsDeleted(projectId, automationHostId, userId.Value);
			}
			catch (OptimisticConcurrencyException ex2)
			{
				//Convert to the correct WCF exception so that the client can see it and send a good error
				Logger.LogWarningEvent(METHOD_NAME, ex2.Message, "Application");
				// Only concurrency and not-found exceptions are converted here; any other
				// exception leaves this method unconverted.
				throw new WebFaultException<string>(ex2.Message, HttpStatusCode.Conflict);
			}
			catch (ArtifactNotExistsException ex3)
			{
				//Convert to the correct WCF exception so that the client can see it and send a good error
				Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.AutomationHostsService_AutomationHostNotFound, "Application");
				// As in the update, the client gets the exception message and the log gets the
				// fixed resource text.
				throw new WebFaultException<string>(ex3.Message, HttpStatusCode.NotFound);
			}
		}

		#endregion

		#region Automation Engines

        /// <summary>
        /// Looks up a single automation engine by its token and returns it as a
        /// RemoteAutomationEngine. Engines are not project-scoped, so any authenticated user with
        /// an id may call this.
        /// </summary>
        public RemoteAutomationEngine AutomationEngine_RetrieveByToken(string token)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationEngine_RetrieveByToken";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The user id itself is not used afterwards; the check only rejects sessions that have
            // no associated user.
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            AutomationManager automationManager = new AutomationManager();
            //Retrieve from database
            try
            {
                // A token that matches no engine raises ArtifactNotExistsException, which becomes
                // 404 with the engine-not-exist message.
                AutomationEngine automationEngine = automationManager.RetrieveEngineByToken(token, false);
                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                //Convert
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, automationEngine);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteAutomationEngine;
            }
            catch (ArtifactNotExistsException)
            {
                //Return an error message
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_AutomationEngineNotExist, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationEngineNotExist, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Returns all automation engines, or only the active ones when active_only converts to
        /// true, each mapped to a RemoteAutomationEngine.
        /// </summary>
        public List<RemoteAutomationEngine> AutomationEngine_Retrieve(string active_only)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationEngine_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the active-only flag
            bool onlyActive = RestUtils.ConvertToBoolean(active_only, "active_only");

            // This call is not wrapped in a try block, so exceptions from retrieval or mapping
            // propagate unconverted.
            AutomationManager automationManager = new AutomationManager();
            //Retrieve from database
            List<AutomationEngine> automationEngines = automationManager.RetrieveEngines(onlyActive, false);

            //Convert to remote engines
            List<RemoteAutomationEngine> remoteAutomationEngines = new List<RemoteAutomationEngine>();
            // Builds a new list in the same order as the retrieved engines; an empty result gives
            // an empty list, not null.
            foreach (AutomationEngine automationEngine in automationEngines)
            {
                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, automationEngine);
                remoteAutomationEngines.Add(remoteAutomationEngine);
            }
            
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteAutomationEngines;
        }

        /// <summary>
        /// Inserts a new automation engine and returns it as read back from the database, or null
        /// when the token does not identify exactly one engine.
        /// </summary>
        public RemoteAutomationEngine AutomationEngine_Create(RemoteAutomationEngine remoteEngine)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationEngine_Create";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure user can create automation engines
            try
            {
                // Only a user who exists, is an admin, and is active, approved and not locked may
                // create engines; any other case gets 401.
                User user = new UserManager().GetUserById(userId.Value, false);
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationEngines, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                // An unknown user id raises ArtifactNotExistsException and becomes a plain 401.
                // The fault thrown above for a non-admin user matches no catch here and reaches
                // the client with its message.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Do the database insert
            new AutomationManager().InsertEngine(remoteEngine.Name, remoteEngine.Token, remoteEngine.Description, remoteEngine.Active, userId.Value);

            //We need to get the new inserted item (we don't know its ID) which we can get by the token since it is unique
            List<AutomationEngine> automationEngines = new AutomationManager().RetrieveEngines(false, false);
            List<RemoteAutomationEngine> remoteEngines = new List<RemoteAutomationEngine>();
            // Only engines whose token equals the requested one are mapped; all other engines are
            // skipped.
            foreach (AutomationEngine automationEngine in automationEngines.Where(ae => ae.Token == remoteEngine.Token))
            {
                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, automationEngine);
                remoteEngines.Add(remoteAutomationEngine);
            }

            //Only return it if exactly one engine has the token
            RemoteAutomationEngine remoteEngineCreated = null;
            // If no engine or more than one engine has this token, null is returned
            // instead of throwing from Single.
            if (remoteEngines.Where(ae => ae.Token == remoteEngine.Token).Count() == 1)
            {
                // Reached only when the count is exactly 1. For example, if two stored engines
                // share the token, the count is 2 and null is returned instead of Single throwing.
                remoteEngineCreated = remoteEngines.Where(ae => ae.Token == remoteEngine.Token).Single();
            }

            Logger.LogExitingEvent(METHOD_NAME);
            // Unlike the read endpoints, this path logs the exit without flushing the logger.
            return remoteEngineCreated;
        }

        /// <summary>
        /// Retrieves one automation engine by numeric id; the id string is converted by RestUtils
        /// before the lookup.
        /// </summary>
        public RemoteAutomationEngine AutomationEngine_RetrieveById(string automation_engine_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationEngine_RetrieveById";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the engine ID
            int automationEngineId = RestUtils.ConvertToInt32(automation_engine_id, "automation_engine_id");

            AutomationManager automationManager = new AutomationManager();
            //Retrieve from database
            try
            {
                // An unknown id raises ArtifactNotExistsException, which is mapped to 404 exactly
                // as in the token lookup.
                AutomationEngine automationEngine = automationManager.RetrieveEngineById(automationEngineId, false);
                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                //Convert
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, automationEngine);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteAutomationEngine;
            }
            catch (ArtifactNotExistsException)
            {
                //Return an error message
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_AutomationEngineNotExist, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationEngineNotExist, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Overwrites an engine's name, description, active flag and token with the values sent by
        /// an admin user.
        /// </summary>
        public void AutomationEngine_Update(RemoteAutomationEngine remoteEngine)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationEngine_Update";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Validate authentication and authorization
            if (!remoteEngine.AutomationEngineId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                // A missing engine id is rejected before authentication through CreateFault, so
                // this exit is not a WebFaultException with a status code like the others.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_AutomationEngineIdMissing);
            }
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure user can edit automation engines
            try
            {
                // Uses the same admin, active, approved and unlocked test as engine creation.
                User user = new UserManager().GetUserById(userId.Value, false);
                if (user == null || !user.Profile.IsAdmin || !user.IsActive || !user.IsApproved || user.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationEngines, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Update
            try
            {
                //Get the existing engine row
                AutomationManager automationManager = new AutomationManager();
                // The engine id comes from the request body, as there is no route parameter for
                // it.
                AutomationEngine engine = automationManager.RetrieveEngineById(remoteEngine.AutomationEngineId.Value, false);

                //Update the data
                if (engine != null)
                {
                    // Tracking starts before the assignments so the changed fields are recorded
                    // for UpdateEngine to persist.
                    engine.StartTracking();
                    engine.Name = remoteEngine.Name;
                    engine.Description = remoteEngine.Description;
                    engine.IsActive = remoteEngine.Active;
                    // The token can be changed here, so a later lookup by the old token will no
                    // longer find this engine.
                    engine.Token = remoteEngine.Token;
                    automationManager.UpdateEngine(engine, userId.Value);
                }
                // When RetrieveEngineById returns null, nothing is updated and the method still
                // returns normally.
                Logger.LogExitingEvent(METHOD_NAME);

            }
            catch (OptimisticConcurrencyException ex2)
            {
                //Convert to the correct WCF exception so that the client can see it and send a good error
                Logger.LogWarningEvent(METHOD_NAME, ex2.Message, "Application");
                // This catch must come before the general one, or concurrency conflicts would go
                // through ConvertExceptions instead of becoming 409.
                throw new WebFaultException<string>(ex2.Message, HttpStatusCode.Conflict);
            }
            catch (Exception ex)
            {
                Logger.LogErrorEvent(METHOD_NAME, ex);
                // Any other exception is logged with its details and replaced by whatever fault
                // ConvertExceptions builds for it.
                throw ConvertExceptions(ex);
            }
        }

        #endregion

        #region Project Roles

        /// <summary>
        /// Lists project roles for any authenticated user with an id; membership in a particular
        /// project is not required.
        /// </summary>
        public List<RemoteProjectRole> ProjectRole_Retrieve()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::ProjectRole_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Validate authentication and authorization, requires an authenticated user (but not necessarily one
            //that is a member of the current project)
            if (!this.IsAuthenticated || !this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a current user
            int callerUserId = AuthenticatedUserId.Value;

            //Retrieve from database
            ProjectManager projectManager = new ProjectManager();
            // The two boolean arguments are passed as fixed values, so every caller gets the same
            // set of roles.
            List<ProjectRole> projectRoles = projectManager.RetrieveProjectRoles(false, true);

            //Convert to remote roles
            List<RemoteProjectRole> remoteProjectRoles = new List<RemoteProjectRole>();
            // Each role is copied into a new RemoteProjectRole, keeping the order in which the
            // manager returned them.
            foreach (ProjectRole projectRole in projectRoles)
            {
                RemoteProjectRole remoteProjectRole = new RemoteProjectRole();
                PopulationFunctions.PopulateProjectRole(remoteProjectRole, projectRole);
                remoteProjectRoles.Add(remoteProjectRole);
            }

            //Return the retrieved roles
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteProjectRoles;
        }
        #endregion
    }
}
