using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This is the SOAP Web Service Class for Branonor ElsaLix
    /// It is responsible for exposing the SOAP/XML web service layer in the application and
    /// catching and wrapping exceptions at the outermost level.
    /// </summary>
    /// <remarks>
    /// It is also the ONLY place that a ThreadAbort exception will be swallowed since we need all other code
    /// to allow it to percolate upwards to the SotErrorHandler. So all other SoapService
    /// methods should handle Exceptions and wrap them in FaultExceptions.
    /// 
    /// To do this you should use the ConvertExceptions method which will rethrow the Exception as a FaultException
    /// </remarks>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Creates a new Automation Engine
        /// </summary>
        /// <param name="credentials">The credentials of the authenticated user</param>
        /// <param name="remoteEngine">The data object to create (id attribute should be null)</param>
        /// <returns>The newly created object (including id)</returns>
        public DataObjects.RemoteAutomationEngine AutomationEngine_Create(DataObjects.RemoteCredentials credentials, DataObjects.RemoteAutomationEngine remoteEngine)
        {
            // This method has no try/catch, so any exception from the insert or the re-fetch
            // leaves without ConvertExceptions wrapping it and without the exiting event being
            // logged.
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationEngine_Create";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are an administrator
            if (!credentials.IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateAutomationEngines);
            }

            AutomationManager automationManager = new AutomationManager();
            automationManager.InsertEngine(remoteEngine.Name, remoteEngine.Token, remoteEngine.Description, remoteEngine.Active, userId);

            //Fetch the new object back, by its token
            List<AutomationEngine> newList = new AutomationManager().RetrieveEngines(activeOnly:false, fetchAutomationHosts:false);
            List<RemoteAutomationEngine> remoteList = new List<RemoteAutomationEngine>();
            // The new engine is found again by matching its token among all engines, active or not.
            foreach (AutomationEngine ae in newList.Where(ae => ae.Token == remoteEngine.Token))
            {
                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, ae);

                remoteList.Add(remoteAutomationEngine);
            }
            RemoteAutomationEngine newRemoteEngine = null;
            // A result is returned only when exactly one engine carries the token; zero
            // matches or a duplicate token both yield null rather than a fault.
            if (remoteList.Where(ae => ae.Token == remoteEngine.Token).Count() == 1)
            {
                newRemoteEngine = remoteList.Where(ae => ae.Token == remoteEngine.Token).Single();
            }
            Logger.LogExitingEvent(METHOD_NAME);
            return newRemoteEngine;
        }

        /// <summary>
        /// Updates an existing Automation Engine
        /// </summary>
        /// <param name="credentials">The credentials of the authenticated user</param>
        /// <param name="remoteEngine">The data object to update (id attribute must be set)</param>
        public void AutomationEngine_Update(DataObjects.RemoteCredentials credentials, DataObjects.RemoteAutomationEngine remoteEngine)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationEngine_Update";

            Logger.LogEnteringEvent(METHOD_NAME);

            // The id is checked before authentication, so a request without an id fails the same
            // way whether or not the credentials are valid.
            if (!remoteEngine.AutomationEngineId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_AutomationEngineIdMissing);
            }

            //Make sure we have a valid user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are an administrator
            if (!credentials.IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateAutomationEngines);
            }

            try
            {
                AutomationManager automationManager = new AutomationManager();
                AutomationEngine ae = automationManager.RetrieveEngineById(remoteEngine.AutomationEngineId.Value);
                // An id that matches no engine is ignored silently and the call still succeeds
                // without changing anything.
                if (ae != null)
                {
                    // Change tracking must start before the fields are assigned, so that
                    // UpdateEngine sees them as modified values to save.
                    ae.StartTracking();

                    ae.Name = remoteEngine.Name;
                    ae.Description = remoteEngine.Description;
                    ae.IsActive = remoteEngine.Active;
                    // The token is overwritten along with the other fields; it is the key that
                    // AutomationEngine_Create uses to find an engine again.
                    ae.Token = remoteEngine.Token;

                    automationManager.UpdateEngine(ae, userId);
                }

                Logger.LogExitingEvent(METHOD_NAME);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of automation engines
        /// </summary>
        /// <param name="credentials">The credentials of the authenticated user</param>
        /// <param name="activeOnly">Should we just return active engines</param>
        /// <returns>The list of automation engines</returns>
        public List<DataObjects.RemoteAutomationEngine> AutomationEngine_Retrieve(DataObjects.RemoteCredentials credentials, bool activeOnly)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationEngine_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Fetch the items we need
            List<AutomationEngine> automationEngines = new AutomationManager().RetrieveEngines(activeOnly, fetchAutomationHosts:false);

            List<DataObjects.RemoteAutomationEngine> remoteList = new List<DataObjects.RemoteAutomationEngine>();
            foreach (AutomationEngine ae in automationEngines)
            {
                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, ae);

                remoteList.Add(remoteAutomationEngine);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteList;
        }

        /// <summary>
        /// Retrieves a single automation engine by its id
        /// </summary>
        /// <param name="credentials">The credentials of the authenticated user</param>
        /// <param name="automationEngineId">The unique id of the engine to retrieve</param>
        /// <returns>The automation engine</returns>
        public DataObjects.RemoteAutomationEngine AutomationEngine_RetrieveById(DataObjects.RemoteCredentials credentials, int automationEngineId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::AutomationEngine_RetrieveById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Fetch the items we need
            AutomationManager automationManager = new AutomationManager();
            try
            {
                AutomationEngine automationEngine = automationManager.RetrieveEngineById(automationEngineId);

                RemoteAutomationEngine remoteAutomationEngine = new RemoteAutomationEngine();
                PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, automationEngine);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteAutomationEngine;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested automation engine");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Retrieves a list of builds for the specified release
        /// </summary>
        /// <param name="credentials">The credentials of the authenticated user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="releaseId">The id of the release</param>
        /// <param name="remoteFilters">The filters to use when selecting the builds</param>
        /// <param name="remoteSort">The sort to use when selecting the builds</param>
        /// <param name="startingRow">The paging information - starting row</param>
        /// <param name="numberOfRows">The paging information - number of rows</param>
        /// <returns>List of build data objects</returns>
        public List<DataObjects.RemoteBuild> Build_RetrieveByReleaseId(DataObjects.RemoteCredentials credentials, int projectId, int releaseId, List<DataObjects.RemoteFilter> remoteFilters, DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Build_RetrieveByReleaseId";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid user and they are a member of the project
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            // Project membership is checked before the release View permission, so a non-member
            // gets NotConnectedToProject rather than an authorization fault.
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Convert the filters
            Hashtable filterHt = PopulationFunctions.PopulateFilters(remoteFilters);

            //Convert the sort fields
            string sortFields = "";
            // A null sort leaves sortFields empty and the manager's default ordering applies.
            if (remoteSort != null)
            {
                sortFields = PopulationFunctions.PopulateSort(remoteSort);
            }

            //Fetch the requested data
            //Remote clients don't work with 0 based row numbering
            int startingRowZeroBased = startingRow - 1;
            int totalCount;
            BuildManager buildManager = new BuildManager();
            // totalCount is filled by the manager but is not returned to the client, which only
            // sees the page of builds.
            List<BuildView> builds = buildManager.RetrieveForRelease(projectId, releaseId, sortFields, startingRowZeroBased, numberOfRows, filterHt, 0, out totalCount);

            //Create the remote objects and push to array
            List<DataObjects.RemoteBuild> remoteList = new List<DataObjects.RemoteBuild>();
            foreach (BuildView view in builds)
            {
                // Each listed view is reloaded as a full Build and its revisions are fetched
                // separately, so one page of N builds costs 2N extra lookups.
                Build build = buildManager.RetrieveById(view.BuildId);

                //Add to the actual parameter list
                RemoteBuild remoteBuild = new RemoteBuild();
                PopulationFunctions.PopulateBuild(remoteBuild, build);

                remoteList.Add(remoteBuild);

                //Now get the associated revisions
                List<BuildSourceCode> revisions = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                // Revisions stays unset when a build has no linked revisions, so clients see no
                // list rather than an empty one.
                if (revisions.Count > 0)
                {
                    remoteBuild.Revisions = new List<RemoteBuildSourceCode>();
                    foreach (BuildSourceCode revision in revisions)
                    {
                        RemoteBuildSourceCode remoteBuildSourceCode = new RemoteBuildSourceCode();
                        PopulationFunctions.PopulateBuildSourceCode(remoteBuildSourceCode, revision);
                        remoteBuild.Revisions.Add(remoteBuildSourceCode);
                    }
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteList;
        }

        /// <summary>
        /// Retrieves a specific build
        /// </summary>
        /// <param name="credentials">The credentials of the authenticated user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="releaseId">The id of the release</param>
        /// <param name="buildId">The id of the build</param>
        /// <returns>The data object</returns>
        public DataObjects.RemoteBuild Build_RetrieveById(DataObjects.RemoteCredentials credentials, int projectId, int releaseId, int buildId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Build_RetrieveById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid user and they are a member of the project
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            try
            {
                //First retrieve the build
                BuildManager buildManager = new BuildManager();
                Build build = buildManager.RetrieveById(buildId);
                //Make sure it belongs to this project or the calling client messed up
                if (build.ProjectId != projectId)
                {
                    // This fault is thrown inside the try, but only ArtifactNotExistsException is
                    // caught, so it reaches the client unchanged.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Add to the actual parameter list
                RemoteBuild remoteBuild = new RemoteBuild();
                PopulationFunctions.PopulateBuild(remoteBuild, build);

                //Now get the associated revisions
                List<BuildSourceCode> revisions = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                if (revisions.Count > 0)
                {
                    remoteBuild.Revisions = new List<RemoteBuildSourceCode>();
                    foreach (BuildSourceCode revision in revisions)
                    {
                        RemoteBuildSourceCode remoteBuildSourceCode = new RemoteBuildSourceCode();
                        PopulationFunctions.PopulateBuildSourceCode(remoteBuildSourceCode, revision);
                        remoteBuild.Revisions.Add(remoteBuildSourceCode);
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteBuild;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested build");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Creates a new build
        /// </summary>
        /// <param name="credentials">The credentials of the authenticated user</param>
        /// <param name="remoteBuild">The remote data object to create</param>
        /// <returns>The newly created data object (including ID)</returns>
        /// <remarks>The creationDate attribute is populated with the current date/time if not specified</remarks>
        public DataObjects.RemoteBuild Build_Create(DataObjects.RemoteCredentials credentials, DataObjects.RemoteBuild remoteBuild)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Build_Create";

            Logger.LogEnteringEvent(METHOD_NAME);

            // A create must not carry an id; the id is assigned by the insert and copied back onto
            // the same object below.
            if (remoteBuild.BuildId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_BuildIdNotNull);
            }

            //Make sure we have a valid user and they are a member of the project
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            // The project is taken from the submitted build itself, so membership and Create
            // permission are checked against the project the build will be written into.
            int projectId = remoteBuild.ProjectId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateReleases);
            }

            //Get the various properties
            DateTime creationDate = DateTime.UtcNow;
            if (remoteBuild.CreationDate.HasValue)
            {
                creationDate = remoteBuild.CreationDate.Value;
            }
            
            //Actually create the object
            BuildManager buildManager = new BuildManager();
            // BuildStatusId is cast straight to the enum, so a number outside the defined values
            // is passed through to the insert unchecked.
            Build build = buildManager.Insert(projectId, remoteBuild.ReleaseId, remoteBuild.Name, remoteBuild.Description, creationDate, (Build.BuildStatusEnum)remoteBuild.BuildStatusId, userId);
            // Populating the caller's object from the inserted build fills in BuildId, which the
            // revision inserts below rely on.
            PopulationFunctions.PopulateBuild(remoteBuild, build);

            //Now associate any source code revisions with the new build
            if (remoteBuild.Revisions != null)
            {
                foreach (RemoteBuildSourceCode remoteBuildSourceCode in remoteBuild.Revisions)
                {
                    // Each revision without a date gets the current UTC time, set on the returned
                    // object too so the client sees the stored value.
                    if (!remoteBuildSourceCode.CreationDate.HasValue)
                    {
                        remoteBuildSourceCode.CreationDate = DateTime.UtcNow;
                    }
                    // Revisions are inserted one at a time after the build exists; if one fails,
                    // the build and any earlier revisions stay saved.
                    buildManager.InsertSourceCodeRevision(remoteBuild.BuildId.Value, remoteBuildSourceCode.RevisionKey, remoteBuildSourceCode.CreationDate.Value);
                }
            }

            // Unlike the other methods, this path does not log the exiting event or flush the
            // logger.
            return remoteBuild;
        }

        /// <summary>
        /// Retrieves the list of source code branches for a project
        /// </summary>
        /// <param name="credentials">The credentials of the authenticated user</param>
        /// <param name="projectId">The id of the project</param>
        /// <returns>The list of source code branches</returns>
        /// <remarks>Used by extensions to show a list of available branches for integration purposes</remarks>
        public List<DataObjects.RemoteSourceCodeBranch> SourceCode_RetrieveBranches(DataObjects.RemoteCredentials credentials, int projectId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveBranches";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid user and they are a member of the project
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            // Make sure the user is authorized to view source code
            if (!credentials.IsSystemAdmin)
            {
                ProjectManager projectManager = new ProjectManager();
                // A membership record is assumed to exist because IsAuthorized above has already
                // confirmed the user belongs to the project.
                ProjectUserView projectUser = (new ProjectManager()).RetrieveUserMembershipById(projectId, userId);
                ProjectRole role = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool authorized = false;
                // A role that cannot be found counts the same as one lacking the permission, so
                // the call is refused.
                if (role != null)
                {
                    if (role.IsSourceCodeView)
                        authorized = true;
                }
                if (!authorized)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            //Next we have to actually retrieve the branches requested
            try
            {
                //First retrieve the branches
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                List<SourceCodeBranch> branches = sourceCodeManager.RetrieveBranches();

                //If we have no branches, return null
                if (branches == null)
                {
                    return null;
                }

                //Populate the list to return
                List<DataObjects.RemoteSourceCodeBranch> branchesReturn = new List<DataObjects.RemoteSourceCodeBranch>();
                foreach (SourceCodeBranch branch in branches)
                {
                    RemoteSourceCodeBranch remoteBranch = new RemoteSourceCodeBranch();
                    PopulationFunctions.PopulateSourceCodeBranch(remoteBranch, branch);
                    branchesReturn.Add(remoteBranch);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return branchesReturn;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
    }
}
