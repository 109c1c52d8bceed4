using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements a new version of the SOAP API
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService, IService
    {
        #region Automation Engines

        /// <summary>
        /// Updates an automation engine
        /// </summary>
        /// <param name="remoteEngine">The automation engine to update</param>
        /// <remarks>This method requires that you be a system administrator</remarks>
        public void AutomationEngine_Update(Services.v5_0.DataObjects.RemoteAutomationEngine remoteEngine)
        {
            // The engine ID is checked before authentication, so a request without an ID fails the
            // same way whether or not the session is signed in.
            const string METHOD_NAME = "AutomationEngine_Update";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure the automation engine id is valid
            if (!remoteEngine.AutomationEngineId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_AutomationEngineIdMissing);
            }

            //First make sure we've authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int currentUserId = this.AuthenticatedUserId;

            //Make sure we're a system admin
            if (!IsSystemAdmin)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.AuthorizationViolation.ToString(), Resources.Messages.Services_NotAuthorizedCreateAutomationEngines);
            }

            // Only the lookup and save are inside the try. The earlier faults are thrown directly
            // and are not passed through ConvertExceptions.
            try
            {
                //Get a reference to the business object manager
                Business.AutomationManager automationManager = new Business.AutomationManager();

                //Get the record to be updated and track changes
                DataModel.AutomationEngine engineUpdate = automationManager.RetrieveEngineById(remoteEngine.AutomationEngineId.Value, false);
                // An unknown engine ID falls through without a fault, so the call returns normally
                // and nothing is updated.
                if (engineUpdate != null)
                {
                    // Tracking starts before any field is assigned, so the assignments below are
                    // recorded as changes for UpdateEngine to save.
                    engineUpdate.StartTracking();

                    //Populate the record
                    engineUpdate.Name = remoteEngine.Name;
                    engineUpdate.Description = remoteEngine.Description;
                    engineUpdate.IsActive = remoteEngine.Active;
                    // The token from the caller replaces the stored one unconditionally, so a null
                    // token in the request clears it.
                    engineUpdate.Token = remoteEngine.Token;

                    //Save the changes
                    automationManager.UpdateEngine(engineUpdate, currentUserId);
                }

                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                // ConvertExceptions turns any failure from the manager into a fault for the SOAP
                // caller, after the full exception has been logged.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of all the current automation engines in the system
        /// </summary>
        /// <param name="activeOnly">Should only return active engines</param>
        /// <returns>List of automation engines</returns>
        public List<Services.v5_0.DataObjects.RemoteAutomationEngine> AutomationEngine_Retrieve(bool activeOnly)
        {
            const string METHOD_NAME = "AutomationEngine_Retrieve";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //First make sure we've authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int currentUserId = this.AuthenticatedUserId;

            //Get a reference to the business object manager
            Business.AutomationManager automationManager = new Business.AutomationManager();

            //Actually retrieve them
            List<DataModel.AutomationEngine> enginesList = automationManager.RetrieveEngines(activeOnly, false);

            //Now we need to convert them to the optimized serializable structures
            List<Services.v5_0.DataObjects.RemoteAutomationEngine> enginesArray = new List<Services.v5_0.DataObjects.RemoteAutomationEngine>();
            foreach (DataModel.AutomationEngine engine in enginesList)
            {
                Services.v5_0.DataObjects.RemoteAutomationEngine remoteEngine = new Services.v5_0.DataObjects.RemoteAutomationEngine();
                Services.v5_0.DataObjects.PopulationFunctions.PopulateAutomationEngine(remoteEngine, engine);
                enginesArray.Add(remoteEngine);
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();
            return enginesArray;
        }

        /// <summary>
        /// Retrieves a single automation engine
        /// </summary>
        /// <param name="automationEngineId">The ID of the automation engine you want to retrieve</param>
        /// <returns>Return null if automation engine not found</returns>
        /// <exception cref="FaultException">Any other SOAP fault exceptions (communications, network, etc.)</exception>
        public Services.v5_0.DataObjects.RemoteAutomationEngine AutomationEngine_RetrieveById(int automationEngineId)
        {
            const string METHOD_NAME = "AutomationEngine_RetrieveById";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Validate authentication, otherwise error
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int currentUserId = this.AuthenticatedUserId;

            //Get a reference to the business object manager
            Business.AutomationManager automationManager = new Business.AutomationManager();

            try
            {
                //Actually retrieve the engine
                DataModel.AutomationEngine engine = automationManager.RetrieveEngineById(automationEngineId, false);

                //Now we need to convert it to the optimized serializable structure
                Services.v5_0.DataObjects.RemoteAutomationEngine remoteEngine = new Services.v5_0.DataObjects.RemoteAutomationEngine();
                // The manager's result goes straight to PopulateAutomationEngine. A missing engine
                // is expected to surface as ArtifactNotExistsException, which is caught below.
                Services.v5_0.DataObjects.PopulationFunctions.PopulateAutomationEngine(remoteEngine, engine);

                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();

                return remoteEngine;
            }
            catch (Business.ArtifactNotExistsException)
            {
                // Not finding the engine is logged as a warning and returns null, as documented,
                // instead of raising a fault.
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, "Unable to locate requested automation engine", "Application");
                Logger.Flush();
                return null;
            }
        }

        #endregion

        #region Builds

        /// <summary>
        /// Retrieves the list of builds
        /// </summary>
        /// <param name="releaseId">The ID of the release/sprint or -1 to return all builds in the project</param>
        /// <param name="remoteFilters">The set of filters that are to be applied</param>
        /// <param name="remoteSort">The field to sort by (or NULL for none)</param>
        /// <param name="startingRow">The starting row number (1 = first)</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        /// <returns>List of the build objects that match the cross product between the projectid and the release id</returns>
        public List<Services.v5_0.DataObjects.RemoteBuild> Build_RetrieveByReleaseId(int releaseId, List<Services.v5_0.DataObjects.RemoteFilter> remoteFilters, Services.v5_0.DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            const string METHOD_NAME = "Build_RetrieveByReleaseId";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //First make sure we've authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int currentUserId = this.AuthenticatedUserId;

            //Make sure we're connected to a project and we're a member of that project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.NotConnectedToProject.ToString(), Resources.Messages.Services_NotConnectedToProject);
            }
            // Every query and insert below is scoped to this project. Permission checks use the
            // role the session holds in it.
            int projectId = this.AuthorizedProject;

            //Make sure we have the permission to view releases in the project
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, Project.Permission_View) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.AuthorizationViolation.ToString(), Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Populate the filters collection
            Hashtable filters = Services.v5_0.DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Set the sort "column"
            string sortColumn = "";
            // Without a sort object the empty string is passed, leaving the order to the manager's
            // default.
            if (remoteSort != null)
            {
                sortColumn = Services.v5_0.DataObjects.PopulationFunctions.PopulateSort(remoteSort);
            }

            //Get a reference to the business object manager
            Business.BuildManager buildManager = new Business.BuildManager();

            //Actually retrieve them
            int totalCount;
            // startingRow is 1-based but the manager takes a 0-based offset, so one is subtracted.
            // For example, startingRow 11 with numberOfRows 10 becomes offset 10 and returns the
            // eleventh to twentieth builds.
            List<DataModel.BuildView> buildsList = buildManager.RetrieveForRelease(projectId, releaseId, sortColumn, startingRow - 1, numberOfRows, filters, 0, out totalCount, false);

            //Now we need to convert them to the optimized serializable structures
            List<Services.v5_0.DataObjects.RemoteBuild> buildsArray = new List<Services.v5_0.DataObjects.RemoteBuild>();
            foreach (DataModel.BuildView build in buildsList)
            {
                //Convert to the extended entity
                DataModel.Build buildEx = buildManager.RetrieveById(build.BuildId, false);

                Services.v5_0.DataObjects.RemoteBuild remoteBuild = new Services.v5_0.DataObjects.RemoteBuild();
                Services.v5_0.DataObjects.PopulationFunctions.PopulateBuild(remoteBuild, buildEx);
                buildsArray.Add(remoteBuild);

                //Also load in any of the source code file associations
                List<DataModel.BuildSourceCode> revisions = buildManager.RetrieveRevisionsForBuild(projectId, buildEx.BuildId);
                if (revisions.Count > 0)
                {
                    // Revisions is only created when at least one revision exists. A build without
                    // revisions is returned with Revisions left as the object's default, not an
                    // empty list.
                    remoteBuild.Revisions = new List<Services.v5_0.DataObjects.RemoteBuildSourceCode>();
                    foreach (DataModel.BuildSourceCode revision in revisions)
                    {
                        var remoteRevision = new Services.v5_0.DataObjects.RemoteBuildSourceCode();
                        Services.v5_0.DataObjects.PopulationFunctions.PopulateBuildSourceCode(remoteRevision, revision);
                        remoteBuild.Revisions.Add(remoteRevision);
                    }
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();
            return buildsArray;
        }


        /// <summary>
        /// Retrieves a single build
        /// </summary>
        /// <param name="buildId">The ID of the build you want to retrieve</param>
        /// <returns>Return null if not found</returns>
        /// <param name="releaseId">The ID of the release that the build belongs to</param>
        /// <remarks>The buildId should be valid (have been obtained using RetrieveByReleaseId(), otherwise an exception will be thrown)</remarks>
        /// <exception cref="FaultException">Any other SOAP fault exceptions (communications, network, etc.)</exception>
        public Services.v5_0.DataObjects.RemoteBuild Build_RetrieveById(int releaseId, int buildId)
        {
            const string METHOD_NAME = "Build_RetrieveById";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Validate authentication, otherwise error
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int currentUserId = this.AuthenticatedUserId;

            //Make sure we're connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.NotConnectedToProject.ToString(), Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have the permission to view releases in the project
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, Project.Permission_View) == null)
            {
                // This uses the same release view permission as the build list, so access to
                // builds follows access to releases.
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.AuthorizationViolation.ToString(), Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Get a reference to the business object manager
            Business.BuildManager buildManager = new Business.BuildManager();

            try
            {
                //Actually retrieve the build
                DataModel.Build build = buildManager.RetrieveById(buildId, false);
                // A build from another project is rejected even though the ID exists. This fault
                // is not an ArtifactNotExistsException, so it passes the catch below and reaches
                // the caller as a fault rather than as null.
                if (build.ProjectId != projectId)
                {
                    throw CreateFault(ServiceExceptionTypes.ItemNotBelongToProject.ToString(), Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now we need to convert it to the optimized serializable structure
                Services.v5_0.DataObjects.RemoteBuild remoteBuild = new Services.v5_0.DataObjects.RemoteBuild();
                Services.v5_0.DataObjects.PopulationFunctions.PopulateBuild(remoteBuild, build);

                //Also load in any of the source code file associations
                List<DataModel.BuildSourceCode> revisions = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                if (revisions.Count > 0)
                {
                    remoteBuild.Revisions = new List<Services.v5_0.DataObjects.RemoteBuildSourceCode>();
                    foreach (DataModel.BuildSourceCode revision in revisions)
                    {
                        var remoteRevision = new Services.v5_0.DataObjects.RemoteBuildSourceCode();
                        Services.v5_0.DataObjects.PopulationFunctions.PopulateBuildSourceCode(remoteRevision, revision);
                        remoteBuild.Revisions.Add(remoteRevision);
                    }
                }
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                return remoteBuild;
            }
            catch (Business.ArtifactNotExistsException)
            {
                // A missing build gives null rather than a fault, which matches the documented
                // return value.
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, "Unable to locate requested build", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Creates a new build in the system
        /// </summary>
        /// <param name="remoteBuild">The build you want to create</param>
        /// <returns>The newly created build</returns>
        /// <remarks>The build should have its release, name, description and status set, and optionally its creation date and revisions.
        /// The remote object will be updated with the newly inserted values</remarks>
        public Services.v5_0.DataObjects.RemoteBuild Build_Create(Services.v5_0.DataObjects.RemoteBuild remoteBuild)
        {
            const string METHOD_NAME = "Build_Create";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure ID is null (not used)
            if (remoteBuild.BuildId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.DataObjectPrimaryKeyNotNull.ToString(), Resources.Messages.Services_BuildIdNotNull);
            }

            //First make sure we've authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int currentUserId = this.AuthenticatedUserId;

            //Make sure we're connected to a project and we're a member of that project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.NotConnectedToProject.ToString(), Resources.Messages.Services_NotConnectedToProject);
            }
            // New builds always go into the connected project. The release ID in the request is
            // used as given.
            int projectId = this.AuthorizedProject;

            //Make sure we have the permission to create releases in the project
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, Project.Permission_Create) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.AuthorizationViolation.ToString(), Resources.Messages.Services_NotAuthorizedCreateReleases);
            }

            //Use the creation date passed in, otherwise the current date
            DateTime creationDate = DateTime.UtcNow;
            if (remoteBuild.CreationDate.HasValue)
            {
                creationDate = remoteBuild.CreationDate.Value;
            }

            //Get a reference to the business object manager
            Business.BuildManager buildManager = new Business.BuildManager();
            // BuildStatusId is cast straight to the enum. Any value the caller sends reaches
            // Insert without being checked against the defined statuses.
            DataModel.Build build = buildManager.Insert(projectId, remoteBuild.ReleaseId, remoteBuild.Name, remoteBuild.Description, creationDate, (DataModel.Build.BuildStatusEnum)remoteBuild.BuildStatusId, currentUserId);

            //Update the remote object
            Services.v5_0.DataObjects.PopulationFunctions.PopulateBuild(remoteBuild, build);
            
            //Save any source code revisions
            if (remoteBuild.Revisions != null)
            {
                // Duplicate revision keys in the list are passed on as they are. Whether they are
                // rejected depends on InsertSourceCodeRevision.
                foreach (var revision in remoteBuild.Revisions)
                {
                    if (!revision.CreationDate.HasValue)
                    {
                        // A revision without a date is stamped with the current UTC time. The
                        // stamp is written into the caller's revision object, so the returned
                        // build shows the date that was stored.
                        revision.CreationDate = DateTime.UtcNow;
                    }
                    // Revisions are inserted one at a time after the build already exists. If one
                    // insert throws, the build and the revisions before it remain saved.
                    buildManager.InsertSourceCodeRevision(remoteBuild.BuildId.Value, revision.RevisionKey, revision.CreationDate.Value);
                }
            }

            return remoteBuild;
        }

        #endregion

        #region Source Code Methods

        /// <summary>
        /// Retrieves the list of source code branches that the user is authorized to view
        /// </summary>
        /// <returns>List of branches</returns>
        public List<Services.v5_0.DataObjects.RemoteSourceCodeBranch> SourceCode_RetrieveBranches()
        {
            const string METHOD_NAME = "SourceCode_RetrieveBranches";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //First make sure we've authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Make sure we're connected to a project and we're a member of that project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.NotConnectedToProject.ToString(), Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have the permission to view source code
            if (!this.IsSystemAdmin)
            {
                //Check the project role permissions
                Business.ProjectManager projectManager = new Business.ProjectManager();
                // Source code rights come from the role's IsSourceCodeView flag, not from the
                // per-artifact permission table used for builds.
                DataModel.ProjectRole projectRole = projectManager.RetrieveRolePermissions(this.ProjectRoleId);
                bool authorized = false;
                // A role that cannot be loaded is treated as having no source code access.
                if (projectRole != null)
                {
                    if (projectRole.IsSourceCodeView)
                    {
                        authorized = true;
                    }
                }

                if (!authorized)
                {
                    Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault(ServiceExceptionTypes.AuthorizationViolation.ToString(), Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            // Any failure while reading from the repository is logged and converted to a fault,
            // including a failed branch lookup.
            try
            {
                //Get the list of branches
                Business.SourceCodeManager sourceCodeManager = new Business.SourceCodeManager(projectId);
                List<Business.SourceCodeBranch> branches = sourceCodeManager.RetrieveBranches();
                // A null branch list from the manager is returned as null rather than an empty
                // list. The exit event is not logged on this path.
                if (branches == null)
                {
                    return null;
                }

                //We need to convert them to the optimized serializable structures
                var branchesArray = new List<Services.v5_0.DataObjects.RemoteSourceCodeBranch>();
                foreach (Business.SourceCodeBranch branch in branches)
                {
                    var remoteBranch = new Services.v5_0.DataObjects.RemoteSourceCodeBranch();
                    Services.v5_0.DataObjects.PopulationFunctions.PopulateSourceCodeBranch(remoteBranch, branch);
                    branchesArray.Add(remoteBranch);
                }

                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                return branchesArray;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of source code folders for a given branch and parent folder
        /// </summary>
        /// <param name="branchId">The ID of the branch to return (or the default if null)</param>
        /// <param name="parentFolderId">The ID of the parent folder of the folders to return (or null for the root)</param>
        public List<Services.v5_0.DataObjects.RemoteSourceCodeFolder> SourceCode_RetrieveFoldersByParent(string branchId, string parentFolderId)
        {
            const string METHOD_NAME = "SourceCode_RetrieveFoldersByParent";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //First make sure we've authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Make sure we're connected to a project and we're a member of that project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.NotConnectedToProject.ToString(), Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have the permission to view source code
            if (!this.IsSystemAdmin)
            {
                //Check the project role permissions
                Business.ProjectManager projectManager = new Business.ProjectManager();
                DataModel.ProjectRole projectRole = projectManager.RetrieveRolePermissions(this.ProjectRoleId);
                bool authorized = false;
                if (projectRole != null)
                {
                    if (projectRole.IsSourceCodeView)
                    {
                        authorized = true;
                    }
                }

                if (!authorized)
                {
                    Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault(ServiceExceptionTypes.AuthorizationViolation.ToString(), Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            // An unknown parent key or branch throws inside this block and reaches the caller as a
            // converted fault.
            try
            {
                //Get the list of folders
                Business.SourceCodeManager sourceCodeManager = new Business.SourceCodeManager(projectId);
                // Leaving this null asks for the root folders. It stays null when parentFolderId
                // is null or empty.
                int? parentFolderInternalId = null;
                if (!String.IsNullOrEmpty(parentFolderId))
                {
                    // The external folder key is turned into the internal numeric ID that
                    // RetrieveFoldersByParentId expects. The key is looked up within the given
                    // branch, so a key from another branch will not resolve.
                    Business.SourceCodeFolder parentFolder = sourceCodeManager.RetrieveFolderByKey(parentFolderId, branchId);
                    parentFolderInternalId = parentFolder.FolderId;
                }
                // branchId may be null here; per the parameter comment, null selects the default
                // branch.
                List<Business.SourceCodeFolder> folders = sourceCodeManager.RetrieveFoldersByParentId(parentFolderInternalId, branchId);
                // As with branches, a null folder list is returned as null. An empty list is
                // returned as an empty list.
                if (folders == null)
                {
                    return null;
                }

                //We need to convert them to the optimized serializable structures
                var foldersArray = new List<Services.v5_0.DataObjects.RemoteSourceCodeFolder>();
                foreach (Business.SourceCodeFolder folder in folders)
                {
                    var remoteFolder = new Services.v5_0.DataObjects.RemoteSourceCodeFolder();
                    Services.v5_0.DataObjects.PopulationFunctions.PopulateSourceCodeFolder(remoteFolder, folder);
                    foldersArray.Add(remoteFolder);
                }

                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                return foldersArray;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of source code files for a given folder
        /// </summary>
        /// <param name="branchId">The ID of the branch to retrieve files for</param>
        /// <param name="folderId">The ID of the folder to retrieve files for (leave empty for the root folder)</param>
        public List<Services.v5_0.DataObjects.RemoteSourceCodeFile> SourceCode_RetrieveFilesByFolder(string branchId, string folderId)
        {
            const string METHOD_NAME = "SourceCode_RetrieveFilesByFolder";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //First make sure we've authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.SessionNotAuthenticated.ToString(), Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Make sure we're connected to a project and we're a member of that project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceExceptionTypes.NotConnectedToProject.ToString(), Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have the permission to view source code
            if (!this.IsSystemAdmin)
            {
                //Check the project role permissions
                Business.ProjectManager projectManager = new Business.ProjectManager();
                DataModel.ProjectRole projectRole = projectManager.RetrieveRolePermissions(this.ProjectRoleId);
                bool authorized = false;
                if (projectRole != null)
                {
                    if (projectRole.IsSourceCodeView)
                    {
                        authorized = true;
                    }
                }

                if (!authorized)
                {
                    Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault(ServiceExceptionTypes.AuthorizationViolation.ToString(), Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            // The folder lookup and file listing share one try block, so an unknown folder key and
            // a repository error both reach the caller through ConvertExceptions.
            try
            {
                //Actually retrieve the files from the inner folder - need to get the inner folder ID using the key first
                Business.SourceCodeManager sourceCodeManager = new Business.SourceCodeManager(projectId);
                // folderId goes to RetrieveFolderByKey even when it is empty, so the root folder
                // case is resolved by the manager. If the lookup returns null, reading FolderId
                // throws and the general catch turns it into a fault.
                int folderInternalId = sourceCodeManager.RetrieveFolderByKey(folderId, branchId).FolderId;

                //Retrieve all the files in the folder (no paging mechanism unfortunately)
                string sortField = "Filename";
                int totalRows = 0;
                // Starting at row 1 with Int32.MaxValue rows asks for every file in the folder in
                // one call, sorted by Filename ascending. branchId is passed by ref, so the
                // manager may replace it with the branch it actually used.
                List<Business.SourceCodeFile> files = sourceCodeManager.RetrieveFilesByFolderId(folderInternalId, sortField, true, 1, Int32.MaxValue, null, ref branchId, ref totalRows);
                // A null file list gives a null result. Files are returned in the manager's sort
                // order, by filename.
                if (files == null)
                {
                    return null;
                }

                //We need to convert them to the optimized serializable structures
                var filesArray = new List<Services.v5_0.DataObjects.RemoteSourceCodeFile>();
                foreach (Business.SourceCodeFile file in files)
                {
                    var remoteFile = new Services.v5_0.DataObjects.RemoteSourceCodeFile();
                    Services.v5_0.DataObjects.PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);
                    filesArray.Add(remoteFile);

                    //Set the parent folder, so that it can be returned (optionally)
                    if (!String.IsNullOrEmpty(folderId))
                    {
                        remoteFile.ParentFolder = new Services.v5_0.DataObjects.RemoteSourceCodeFolder();
                        remoteFile.ParentFolder.Id = folderId;
                    }
                }
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                return filesArray;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
        #endregion

    }
}
