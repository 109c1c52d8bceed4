using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, IImportExport
    {
        /// <summary>
        /// Lets you create a new automation host
        /// </summary>
        /// <param name="remoteAutomationHost">The automation host to be created</param>
        /// <returns>The new automation host with its new ID field populated</returns>
        public RemoteAutomationHost AutomationHost_Create(RemoteAutomationHost remoteAutomationHost)
        {
            const string METHOD_NAME = "AutomationHost_Create";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Validate that the incoming object has a null automation host id
            if (remoteAutomationHost.AutomationHostId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AutomationHostIdNotNull);
            }

            //Make sure the user is authenticated and authorized
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if this user has permission to create automation hosts
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.AutomationHost, (int)Project.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateAutomationHosts);
            }

            //Get the project template ID
            TemplateManager templateManager = new TemplateManager();
            // The project's template ID is needed to find the custom property definitions used in
            // the step below.
            int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Force the host to the current project
            remoteAutomationHost.ProjectId = projectId;

            //Validate the custom properties before adding the automation host
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationMessages = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteAutomationHost, projectId, Artifact.ArtifactTypeEnum.AutomationHost, 0, templateId);
            if (preValidationMessages != null && preValidationMessages.Count > 0)
            {
                throw CreateValidationException(preValidationMessages);
            }

            //Now we need to insert the new host using the internal method
            AutomationManager automationManager = new AutomationManager();
            // The ID from the insert is written back into the contract so the custom property step
            // below, and the caller, can use it.
            remoteAutomationHost.AutomationHostId = automationManager.InsertHost(
                projectId,
                remoteAutomationHost.Name,
                remoteAutomationHost.Token,
                remoteAutomationHost.Description,
                remoteAutomationHost.Active,
                userId
                );

            //Update the custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            // artifactCustomProperty starts as null and is passed by ref, so
            // UpdateCustomPropertyData can create the record for the new host. That record is
            // saved only when there are no validation messages.
            Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteAutomationHost, remoteAutomationHost.ProjectId.Value, Artifact.ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, templateId);
            if (validationMessages != null && validationMessages.Count > 0)
            {
                throw CreateValidationException(validationMessages);
            }
            // This save runs after the host insert and is not in a try block, so errors from
            // either call are not converted to faults here.
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            return remoteAutomationHost;
        }

        /// <summary>
        /// Lets you update an existing automation host
        /// </summary>
        /// <param name="remoteAutomationHost">The automation host to be updated</param>
        public void AutomationHost_Update(RemoteAutomationHost remoteAutomationHost)
        {
            const string METHOD_NAME = "AutomationHost_Update";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Validate that the incoming object has a valid automation host id
            if (!remoteAutomationHost.AutomationHostId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_AutomationHostIdMissing);
            }

            //Make sure the user is authenticated and authorized
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if this user has permission to modify automation hosts
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.AutomationHost, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyAutomationHosts);
            }

            try
            {
                //Get the project template ID
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                AutomationManager automationManager = new AutomationManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //First we need to see if this is an existing automation host
                int automationHostId = remoteAutomationHost.AutomationHostId.Value;
                // Unlike Delete, this uses RetrieveHostById2. Both are passed false as their
                // second argument.
                Branonor.ElsaLix.DataModel.AutomationHost automationHost = automationManager.RetrieveHostById2(automationHostId, false);
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, automationHostId, Artifact.ArtifactTypeEnum.AutomationHost, true);

                //Make sure that the automation host belongs to specified project, otherwise generate an error
                if (automationHost.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Update the data model using the data contract
                UpdateFunctions.UpdateAutomationHostData(automationHost, remoteAutomationHost);
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteAutomationHost, projectId, Artifact.ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, templateId);
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }

                //Call the appropriate business object method to execute the update
                automationManager.UpdateHost(automationHost, userId);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);
            }
            catch (DataValidationException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, "Unable to locate requested automation host");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Lets you delete a new automation host in the system. Will be moved to the recyclebin
        /// </summary>
        /// <param name="automationHostId">The id of the automation host to delete</param>
        public void AutomationHost_Delete(int automationHostId)
        {
            const string METHOD_NAME = "AutomationHost_Delete";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Make sure the user is authenticated and authorized
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if this user has permission to delete automation hosts
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.AutomationHost, (int)Project.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                AutomationManager automationManager = new AutomationManager();

                //First we need to see if the requested AutomationHost exists or not
                Branonor.ElsaLix.DataModel.AutomationHost automationHost = automationManager.RetrieveHostById(automationHostId, false);

                //Make sure that the automation host belongs to specified project, otherwise generate an error
                if (automationHost.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the appropriate method
                automationManager.MarkHostAsDeleted(projectId, automationHostId, userId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, "Unable to locate requested automation host");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Retrieves an automation engine
        /// </summary>
        /// <param name="token">The token of the engine to retrieve</param>
        /// <returns>The engine</returns>
        /// <remarks>
        /// This is the endpoint that is meant to be used by external automation engines since it is tied to a custom ID
        /// not the database ID
        /// </remarks>
        public RemoteAutomationEngine AutomationEngine_RetrieveByToken(string token)
        {
            const string METHOD_NAME = "AutomationEngine_RetrieveByToken";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Make sure the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Now we need to retrieve the engine using the internal method
            AutomationManager automationManager = new AutomationManager();
            try
            {
                AutomationEngine engine = automationManager.RetrieveEngineByToken(token, false);
                RemoteAutomationEngine remoteEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteEngine, engine);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                return remoteEngine;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, "Unable to locate requested automation engine");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Lets you create a new engine in the system
        /// </summary>
        /// <param name="remoteEngine">The engine to be created</param>
        public RemoteAutomationEngine AutomationEngine_Create(RemoteAutomationEngine remoteEngine)
        {
            const string METHOD_NAME = "AutomationEngine_Create";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Make sure the user is authenticated - this is the only secure tie-in
            if (!this.IsAuthenticated)
            {
                // This exit path throws without calling Logger.Flush, unlike the other early
                // exits.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Make sure the user is authorized
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateAutomationEngines);
            }

            //Now we need to insert a new automation engine using the internal method
            AutomationManager automationManager = new AutomationManager();

            //Create the record
            automationManager.InsertEngine(
                remoteEngine.Name,
                remoteEngine.Token,
                remoteEngine.Description,
                remoteEngine.Active,
                userId
                );

            //Retrieve the newly created record
            List<AutomationEngine> engines = automationManager.RetrieveEngines(false, false);
            List<RemoteAutomationEngine> remoteEngines = new List<RemoteAutomationEngine>();
            // The new engine's ID is not returned by InsertEngine, so it is found again by
            // matching Token among all engines, active or not.
            foreach (AutomationEngine ae in engines.Where(ae => ae.Token == remoteEngine.Token))
            {
                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, ae);
                remoteEngines.Add(remoteAutomationEngine);
            }

            //Return the newly created record
            RemoteAutomationEngine retEngine = null;
            // A result is returned only when exactly one engine has this token. With zero or
            // several matches the method returns null, even though the insert has already run.
            if (remoteEngines.Where(ae => ae.Token == remoteEngine.Token).Count() == 1)
            {
                retEngine = remoteEngines.Where(ae => ae.Token == remoteEngine.Token).Single();
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
            return retEngine;
        }

        /// <summary>
        /// Retrieves a collection of all automation engines in the system
        /// </summary>
        /// <param name="activeOnly">Only return active engines</param>
        /// <returns>The engines</returns>
        public List<RemoteAutomationEngine> AutomationEngine_Retrieve(bool activeOnly)
        {
            const string METHOD_NAME = "AutomationEngine_Retrieve";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Make sure the user is authenticated and authorized
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Now we need to retrieve the requested collection of engines using the internal method
            AutomationManager automationManager = new AutomationManager();
            List<AutomationEngine> engines = automationManager.RetrieveEngines(activeOnly, false);
            List<RemoteAutomationEngine> remoteEngines = new List<RemoteAutomationEngine>();
            foreach (AutomationEngine ae in engines)
            {
                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, ae);
                remoteEngines.Add(remoteAutomationEngine);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
            Logger.Flush();
            return remoteEngines;
        }

        /// <summary>
        /// Retrieves an automation engine
        /// </summary>
        /// <param name="automationEngineId">The id of the engine to retrieve</param>
        /// <returns>The engine</returns>
        public RemoteAutomationEngine AutomationEngine_RetrieveById(int automationEngineId)
        {
            const string METHOD_NAME = "AutomationEngine_RetrieveById";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Make sure the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Now we need to retrieve the engine using the internal method
            AutomationManager automationManager = new AutomationManager();
            try
            {
                AutomationEngine engine = automationManager.RetrieveEngineById(automationEngineId, false);
                RemoteAutomationEngine remoteEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteEngine, engine);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                return remoteEngine;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, "Unable to locate requested automation engine");
                Logger.Flush();
                return null;
            }
        }

        //
        //Builds
        //

        /// <summary>
        /// Retrieves a paginated collection of builds for a specific release.
        /// </summary>
        /// <param name="releaseId">The ID of the release</param>
        /// <param name="remoteFilters">Any filters being applied to the collection</param>
        /// <param name="remoteSort">Any sorts being applied to the collection</param>
        /// <param name="startingRow">The row to start retrieving (1-based)</param>
        /// <param name="numberOfRows">The number of rows to return in this request</param>
        /// <returns>Paginated collection of builds</returns>
        public List<RemoteBuild> Build_RetrieveByReleaseId(int releaseId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            const string METHOD_NAME = "Build_RetrieveByReleaseId";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Make sure the user is authenticated and authorized
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if this user has permission to view releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Set up the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            string sortFields = "";
            if (remoteSort != null)
            {
                sortFields = PopulationFunctions.PopulateSort(remoteSort);
            }

            //Now we need to retrieve the requested collection of builds filtered and sorted
            BuildManager buildManager = new BuildManager();
            int totalCount;
            // startingRow is 1-based for callers but the manager takes a 0-based offset, so 1
            // becomes 0 and 11 becomes 10. The 0 after the filters is passed as is, and totalCount
            // is filled but never returned to the caller.
            List<BuildView> builds = buildManager.RetrieveForRelease(projectId, releaseId, sortFields, startingRow - 1, numberOfRows, filters, 0, out totalCount, false);

            List<RemoteBuild> remoteBuilds = new List<RemoteBuild>();
            foreach (BuildView buildView in builds)
            {
                // Each listed row is re-read as a full Build, then its revisions are read, so one
                // page of N builds makes 1 + 2N manager calls.
                Build build = buildManager.RetrieveById(buildView.BuildId, false);
                RemoteBuild remoteBuild = new RemoteBuild();
                PopulationFunctions.PopulateBuild(remoteBuild, build);
                remoteBuilds.Add(remoteBuild);

                //See if we have any revisions in the build
                List<BuildSourceCode> revisions = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                // With no revisions, Revisions is left as the data contract built it rather than
                // set to an empty list, so callers must handle both shapes.
                if (revisions.Count > 0)
                {
                    remoteBuild.Revisions = new List<RemoteBuildSourceCode>();
                    foreach (BuildSourceCode revision in revisions)
                    {
                        RemoteBuildSourceCode remoteRevision = new RemoteBuildSourceCode();
                        PopulationFunctions.PopulateBuildSourceCode(remoteRevision, revision);
                        remoteBuild.Revisions.Add(remoteRevision);
                    }
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
            Logger.Flush();
            return remoteBuilds;
        }

        /// <summary>
        /// Retrieves a build by ID for a specified release
        /// </summary>
        /// <param name="releaseId">The ID of the release</param>
        /// <param name="buildId">The ID of the build</param>
        public RemoteBuild Build_RetrieveById(int releaseId, int buildId)
        {
            const string METHOD_NAME = "Build_RetrieveById";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            //Make sure the user is authenticated and authorized
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if this user has permission to view releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            try
            {
                //Now we need to retrieve the requested build and populate the data contract
                BuildManager buildManager = new BuildManager();
                Build build = buildManager.RetrieveById(buildId, false);

                //Make sure that the build belongs to the specified project, otherwise generate an error
                if (build.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                RemoteBuild remoteBuild = new RemoteBuild();
                PopulationFunctions.PopulateBuild(remoteBuild, build);

                //See if we have any revisions in the build
                List<BuildSourceCode> revisions = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                if (revisions.Count > 0)
                {
                    remoteBuild.Revisions = new List<RemoteBuildSourceCode>();
                    foreach (BuildSourceCode revision in revisions)
                    {
                        RemoteBuildSourceCode remoteRevision = new RemoteBuildSourceCode();
                        PopulationFunctions.PopulateBuildSourceCode(remoteRevision, revision);
                        remoteBuild.Revisions.Add(remoteRevision);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                return remoteBuild;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, "Unable to locate requested build");
                Logger.Flush();
                return null;
            }
        }
    }
}
