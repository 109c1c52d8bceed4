using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Defines the Methods used for the REST API.
    /// Where these are named after HTTP Verbs to indicate what HTTP Method they expect to recieve
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Release Operations

        /// <summary>
        /// Moves a release and its child releases/iterations/phases under the specified
        /// destination release (optional, otherwise root)
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="release_id">The release id to be moved</param>
        /// <param name="destination_release_id">Optional release to put the sources item under. Otherwise moved to the root level.</param>
        /// <remarks>Use POST to update</remarks>
        public void Release_Move(string project_id, string release_id, string destination_release_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Release_Move";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!IsAuthenticated) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }

            //Convert ids to integers
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = Rest.RestUtils.ConvertToInt32(release_id, "release_id");
            int? targetReleaseId = Rest.RestUtils.ConvertToInt32Nullable(destination_release_id, "destination_release_id");

            //Make sure that we have essential permissions on the project and we're authorized to modify a release
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Release, DataModel.Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyReleases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                ReleaseManager releaseManager = new ReleaseManager();

                //Validate release id first
                DataModel.Release release = releaseManager.RetrieveById2(projectId, releaseId, false);
                if (release.ProjectId != projectId)
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.BadRequest);

                //Validate target release id
                if (targetReleaseId.HasValue)
                {
                    DataModel.Release destinationRelease = releaseManager.RetrieveById2(projectId, targetReleaseId.Value, false);
                    if (destinationRelease.ProjectId != projectId)
                        throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.BadRequest);
                }

                //Perform the Action
                releaseManager.Move(userId.Value, projectId, releaseId, targetReleaseId);
                return;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, System.Net.HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves the comments for a release
        /// </summary>
        /// <param name="project_id">The ID of the project the release belongs to</param>
        /// <param name="release_id">The ID of the release you want to retrieve the comments for</param>
        /// <returns>Collection of comments</returns>
        /// <remarks>Use POST to retrieve</remarks>
        public List<RemoteComment> Release_RetrieveComments(string project_id, string release_id)
        {
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = Rest.RestUtils.ConvertToInt32(release_id, "release_id");

            List<RemoteComment> response = new List<RemoteComment>();
            if (releaseId > 0)
            {
                response = commentRetrieve(projectId, releaseId, DataModel.Artifact.ArtifactTypeEnum.Release);
            }

            return response;
        }

        /// <summary>
        /// Retrieves the list of test cases that have been explicitly mapped to this release by its id
        /// </summary>
        /// <param name="project_id">The id of the project the release belongs to</param>
        /// <param name="release_id">The id of the release to retrieve the mappings for</param>
        /// <returns>Array of release to test case mappings</returns>
        /// <remarks>Use POST to retrieve</remarks>
        public List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(string project_id, string release_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Release_RetrieveTestMapping";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }

            //Convert ids to integers
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = Rest.RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure that we have essential permissions on the project and we're authorized to view test cases
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                List<RemoteReleaseTestCaseMapping> remoteReleaseTestCaseMappings = new List<RemoteReleaseTestCaseMapping>();
                List<TestCase> testCases = testCaseManager.RetrieveMappedByReleaseId(projectId, releaseId);
                foreach (TestCase testCase in testCases)
                {
                    RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping = new RemoteReleaseTestCaseMapping();
                    remoteReleaseTestCaseMapping.ReleaseId = releaseId;
                    remoteReleaseTestCaseMapping.TestCaseId = testCase.TestCaseId;
                    remoteReleaseTestCaseMappings.Add(remoteReleaseTestCaseMapping);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteReleaseTestCaseMappings;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Creates a new comment on an existing release
        /// </summary>
        /// <param name="remoteComment">The new comment object</param>
        /// <param name="project_id">The ID of the project the release belongs to</param>
        /// <param name="release_id">The ID of the release to add the comment to</param>
        /// <returns>Updated comment</returns>
        /// <remarks>Use POST to create</remarks>
        public RemoteComment Release_CreateComment(string project_id, string release_id, RemoteComment remoteComment)
        {
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = Rest.RestUtils.ConvertToInt32(release_id, "release_id");

            //Use the release from the URL if the comment has no artifact set
            if (remoteComment != null && remoteComment.ArtifactId < 1 && releaseId > 0)
            {
                remoteComment.ArtifactId = releaseId;
            }
            return createComment(projectId, remoteComment, DataModel.Artifact.ArtifactTypeEnum.Release);
        }
        #endregion

        #region Build Operations

        /// <summary>
        /// Retrieves a single build
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release</param>
        /// <param name="build_id">The ID of the build</param>
        /// <returns>RemoteBuild</returns>
        /// <remarks>Use POST to retrieve</remarks>
        public RemoteBuild Build_RetrieveById(string project_id, string release_id, string build_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Build_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }

            //Convert ids to integers
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = Rest.RestUtils.ConvertToInt32(release_id, "release_id");
            int buildId = Rest.RestUtils.ConvertToInt32(build_id, "build_id");

            //Make sure that we have essential permissions on the project and we're authorized to view a build
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Release, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                BuildManager buildManager = new BuildManager();
                DataModel.Build build = buildManager.RetrieveById(buildId, false);

                if (build.ProjectId != projectId)
                {
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.Unauthorized);
                }

                //Convert to remote object
                RemoteBuild remoteBuild = new RemoteBuild();
                PopulationFunctions.PopulateBuild(remoteBuild, build);

                //Also retrieve any revisions we have
                List<DataModel.BuildSourceCode> buildSourceCodes = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                if (buildSourceCodes.Count > 0)
                {
                    remoteBuild.Revisions = new List<RemoteBuildSourceCode>();
                    foreach (DataModel.BuildSourceCode buildSourceCode in buildSourceCodes)
                    {
                        //Convert to remote object
                        RemoteBuildSourceCode remoteBuildSourceCode = new RemoteBuildSourceCode();
                        PopulationFunctions.PopulateBuildSourceCode(remoteBuildSourceCode, buildSourceCode);
                        remoteBuild.Revisions.Add(remoteBuildSourceCode);
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteBuild;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.BuildDetails_BuildNotExists);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.BuildDetails_BuildNotExists, System.Net.HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves the list of builds for a release
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release</param>
        /// <returns>Array of RemoteBuild</returns>
        /// <remarks>Use POST to retrieve</remarks>
        public List<RemoteBuild> Build_RetrieveByReleaseId(string project_id, string release_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Build_RetrieveByReleaseId";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }

            //Convert ids to integers
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = Rest.RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure that we have essential permissions on the project and we're authorized to view a release
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Release, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, System.Net.HttpStatusCode.Unauthorized);
            }

            BuildManager buildManager = new BuildManager();
            List<BuildView> builds = buildManager.RetrieveForRelease(projectId, releaseId, 0, false);
            List<RemoteBuild> remoteBuilds = new List<RemoteBuild>();
            foreach (BuildView build in builds)
            {
                //Get the actual build object
                DataModel.Build buildRow = buildManager.RetrieveById(build.BuildId, false);

                //Convert to remote object
                RemoteBuild remoteBuild = new RemoteBuild();
                PopulationFunctions.PopulateBuild(remoteBuild, buildRow);
                remoteBuilds.Add(remoteBuild);

                //Also retrieve any revisions we have
                List<DataModel.BuildSourceCode> buildSourceCodes = buildManager.RetrieveRevisionsForBuild(projectId, buildRow.BuildId);
                if (buildSourceCodes.Count > 0)
                {
                    remoteBuild.Revisions = new List<RemoteBuildSourceCode>();
                    foreach (DataModel.BuildSourceCode buildSourceCode in buildSourceCodes)
                    {
                        //Convert to remote object
                        RemoteBuildSourceCode remoteBuildSourceCode = new RemoteBuildSourceCode();
                        PopulationFunctions.PopulateBuildSourceCode(remoteBuildSourceCode, buildSourceCode);
                        remoteBuild.Revisions.Add(remoteBuildSourceCode);
                    }
                }


            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteBuilds;
        }

        /// <summary>
        /// Creates a new build
        /// </summary>
        /// <param name="project_id">The ID of the project to create the build in</param>
        /// <param name="release_id">The ID of the release to create the build in</param>
        /// <param name="remoteBuild">The new build</param>
        /// <returns>Created build object</returns>
        /// <remarks>Use POST to create</remarks>
        public RemoteBuild Build_Create(string project_id, string release_id, RemoteBuild remoteBuild)
        {
            const string METHOD_NAME = CLASS_NAME + "Build_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure no id specified
            if (remoteBuild.BuildId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_BuildIdNotNull, System.Net.HttpStatusCode.BadRequest);
            }
            if (!IsAuthenticated) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue) { Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }

            //Convert ids to integers
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = Rest.RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure that we have essential permissions on the project and we're authorized to create a release
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Release, DataModel.Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateReleases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Default the creation date to now if none specified
            DateTime creationDate = DateTime.UtcNow;
            if (remoteBuild.CreationDate.HasValue)
            {
                creationDate = remoteBuild.CreationDate.Value;
            }

            //Make sure the release belongs to the project
            try
            {
                ReleaseManager releaseManager = new ReleaseManager();
                DataModel.Release release = releaseManager.RetrieveById2(projectId, releaseId, false);
                if (release.ProjectId != projectId)
                {
                    Logger.LogExitingEvent(METHOD_NAME); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.BadRequest);
                }
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, System.Net.HttpStatusCode.NotFound);
            }

            //Persist to the database
            BuildManager buildManager = new BuildManager();
            DataModel.Build buildRow = buildManager.Insert(projectId, releaseId, remoteBuild.Name, remoteBuild.Description,
                creationDate, (DataModel.Build.BuildStatusEnum)remoteBuild.BuildStatusId, userId.Value);

            //Return the new id
            PopulationFunctions.PopulateBuild(remoteBuild, buildRow);

            //See if we have any source code change set revisions associated with this build
            if (remoteBuild.Revisions != null)
            {
                foreach (RemoteBuildSourceCode remoteBuildSourceCode in remoteBuild.Revisions)
                {
                    //Make sure we have a creation date
                    if (!remoteBuildSourceCode.CreationDate.HasValue)
                    {
                        remoteBuildSourceCode.CreationDate = DateTime.UtcNow;
                    }

                    //Persist it
                    buildManager.InsertSourceCodeRevision(remoteBuild.BuildId.Value, remoteBuildSourceCode.RevisionKey, remoteBuildSourceCode.CreationDate.Value);
                }
            }

            return remoteBuild;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Retrieves the comments for artifact
        /// </summary>
        /// <param name="projectId">The ID of the project the artifact belongs to</param>
        /// <param name="artifactId">The ID of the artifact you want to retrieve the comments for</param>
        /// <param name="artifactType">The type of artifact you want to retrieve the comments for</param>
        /// <returns>Collection of comments</returns>
        /// <remarks>Use POST to retrieve</remarks>
        private List<RemoteComment> commentRetrieve(int projectId, int artifactId, DataModel.Artifact.ArtifactTypeEnum artifactType)
        {
            //Need to make sure that the user is authenticated and that we have an authenticated user id
            if (!IsAuthenticated) { Logger.LogExitingEvent(CLASS_NAME + "commentRetrieve"); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue) { Logger.LogExitingEvent(CLASS_NAME + "commentRetrieve"); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized); }

            //Make sure that we have essential permissions on the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "commentRetrieve"); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that the artifact belongs to the project
            if (artifactType == DataModel.Artifact.ArtifactTypeEnum.Release)
            {
                try
                {
                    ReleaseManager releaseManager = new ReleaseManager();
                    DataModel.Release release = releaseManager.RetrieveById2(projectId, artifactId, false);
                    if (release.ProjectId != projectId)
                    {
                        Logger.LogExitingEvent(CLASS_NAME + "commentRetrieve"); Logger.Flush(); throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.BadRequest);
                    }
                }
                catch (ArtifactNotExistsException)
                {
                    Logger.LogWarningEvent(CLASS_NAME + "commentRetrieve", Resources.Messages.Services_ReleaseNotFound);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, System.Net.HttpStatusCode.NotFound);
                }
            }

            List<RemoteComment> remoteComments = new List<RemoteComment>();
            DiscussionManager discussionManager = new DiscussionManager();
            IEnumerable<IDiscussion> discussions = discussionManager.Retrieve(artifactId, artifactType, false);
            if (discussions.Count() > 0)
            {
                foreach (IDiscussion discussion in discussions)
                {
                    RemoteComment remoteComment = new RemoteComment();
                    remoteComment.ArtifactId = discussion.ArtifactId;
                    remoteComment.CommentId = discussion.DiscussionId;
                    remoteComment.IsDeleted = discussion.IsDeleted;
                    remoteComment.Text = discussion.Text;
                    remoteComment.CreationDate = discussion.CreationDate;
                    remoteComment.UserId = discussion.CreatorId;
                    remoteComment.UserName = discussion.CreatorName;
                    remoteComment.IsPermanent = discussion.IsPermanent;
                    remoteComments.Add(remoteComment);
                }
            }

            return remoteComments;
        }
        #endregion
    }
}
