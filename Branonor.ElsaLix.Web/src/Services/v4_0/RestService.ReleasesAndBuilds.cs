using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// This class contains all the routines that correspond to the ReST API endpoints for
    /// the data-synchronization web service.
    /// </summary>
    /// <remarks>
    /// The naming convention is BusinessObject_MethodName()
    /// </remarks>
    /// <remarks>
    /// The endpoints are being organized by business object to make maintenance easier.
    /// The order that the endpoints appear in this file is similar to the order that
    /// the business objects appears in the interface tables.
    ///
    /// The Product Management Artifacts (Requirements, Releases, Test Cases) should appear
    /// before the Testing Artifacts (Test Sets, Test Runs).
    /// The Source Code Integration Artifacts (Builds, Revisions, SCM Operations) should appear last.
    /// Within these two grouping, business objects should appear in alphanumeric order.
    /// </remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        //****************************************
        // Releases
        //****************************************

        /// <summary>
        /// Moves the specified release under a new parent release or top-level
        /// </summary>
        /// <param name="project_id">The id of the project the release is currently part of</param>
        /// <param name="release_id">The id of the release to be moved</param>
        /// <param name="destination_release_id">
        /// The id of the new parent release (if specified). If missing or empty, means moved to be a top-level release in the project
        /// </param>
        /// <returns>No content</returns>
        /// <exception cref="WebFaultException">Service methods can generate exceptions of type WebFaultException.
        /// These are used to pass back standard HTTP error codes to the caller.
        /// 400: Root or detail section specified but not valid
        /// 401: Not authenticated
        /// 403: Not authorized (return an error message string)
        /// 404: Artifact doesn't exist
        /// 500: Miscellaneous error</exception>
        public void Release_Move(string project_id, string release_id, string destination_release_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_Move");

            //*** Validate the request

            //Make sure we have a valid user authentication section
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_Move");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_Move");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");
            int? newParentReleaseId = RestUtils.ConvertToInt32Nullable(destination_release_id, "destination_release_id");

            //Make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                //See if user is authorized to modify releases
                if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Modify))
                {
                    try
                    {
                        //We need to make sure that the release id and destination releaseIds belongs to the specified project 
                        ReleaseManager releaseManager = new ReleaseManager();
                        Release sourceRelease = releaseManager.RetrieveById2(projectId, releaseId, false);
                        if (sourceRelease.ProjectId != projectId)
                        {
                            throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject,
                            HttpStatusCode.BadRequest);
                        }

                        if (newParentReleaseId.HasValue)
                        {
                            var destRelease = releaseManager.RetrieveById2(projectId, newParentReleaseId.Value, false);
                            if (destRelease.ProjectId != projectId)
                            {
                                throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject,
                                HttpStatusCode.BadRequest);
                            }
                        }

                        //Execute the move
                        releaseManager.Move(userId.Value, projectId, releaseId, newParentReleaseId);
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Specified release does not exist or has been deleted
                        Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_Move", Resources.Messages.Services_ReleaseNotFound, "Application");
                        Logger.Flush();
                        throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound,
                            HttpStatusCode.NotFound);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_Move");
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyReleases, HttpStatusCode.Unauthorized);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_Move");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        #region Comments

        /// <summary>
        /// Retrieves a list of discussion comments for a release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>List of comments</returns>
        /// <exception cref="WebFaultException">Service methods can generate exceptions of type WebFaultException.
        /// These are used to pass back standard HTTP error codes to the caller.
        /// 401: Not authenticated
        /// 403: Not authorized (return an error message string)
        /// 404: Artifact doesn't exist
        /// 500: Miscellaneous error</exception>
        public List<RemoteComment> Release_RetrieveComments(string project_id, string release_id)
        {
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Retrieve the discussions
            List<RemoteComment> comments = new List<RemoteComment>();
            if (releaseId > 0)
            {
                comments = commentRetrieve(projectId, releaseId, Artifact.ArtifactTypeEnum.Release);
            }
            return comments;
        }
        #endregion

        /// <summary>
        /// Retrieves a list of release test case mappings of a release in a project
        /// </summary>
        /// <param name="project_id">The ID of the project the mappings belong to</param>
        /// <param name="release_id">The ID of the release who's test case mappings are retrieved</param>
        /// <returns>List of release test case mappings by project and release ID</returns>
        public List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(string project_id, string release_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_RetrieveTestMapping");
            //Validate the authentication section

            //Make sure we have a authenticated user and security token
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_RetrieveTestMapping");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_RetrieveTestMapping");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project ID  to a number
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the release ID to a number
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Where(p => p.ProjectId == projectId).Any())
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_RetrieveTestMapping");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if user is authorized to view all mappings
            if (IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                try
                {
                    //Get the test cases mapped to the release
                    TestCaseManager testCaseManager = new TestCaseManager();
                    List<RemoteReleaseTestCaseMapping> relMappings = new List<RemoteReleaseTestCaseMapping>();

                    List<TestCase> artifacts = testCaseManager.RetrieveMappedByReleaseId(projectId, releaseId);
                    foreach (TestCase testCase in artifacts)
                    {
                        RemoteReleaseTestCaseMapping testCaseMapping = new RemoteReleaseTestCaseMapping();
                        testCaseMapping.ReleaseId = releaseId;
                        testCaseMapping.TestCaseId = testCase.TestCaseId;
                        relMappings.Add(testCaseMapping);
                    }
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_RetrieveTestMapping");
                    Logger.Flush();
                    return relMappings;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_RetrieveTestMapping", exception);
                    Logger.Flush();
                    throw;
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Release_RetrieveTestMapping");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Adds a new comment to a release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="remoteComment">The comment to be added/modified</param>
        /// <returns>The inserted comment (plus the id)</returns>
        /// <exception cref="WebFaultException">Service methods can generate exceptions of type WebFaultException.
        /// These are used to pass back standard HTTP error codes to the caller.
        /// 401: Not authenticated
        /// 403: Not authorized (return an error message string)
        /// 404: Artifact doesn't exist
        /// 500: Miscellaneous error</exception>
        public RemoteComment Release_CreateComment(string project_id, string release_id, RemoteComment remoteComment)
        {
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            return createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.Release);
        }

        #region Builds

        /// <summary>
        /// Retrieves a single build by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="build_id">The id of the build</param>
        /// <returns>The matching build</returns>
        /// <exception cref="WebFaultException">Service methods can generate exceptions of type WebFaultException.
        /// These are used to pass back standard HTTP error codes to the caller.
        /// 401: Not authenticated
        /// 403: Not authorized (return an error message string)
        /// 404: Artifact doesn't exist
        /// 500: Miscellaneous error</exception>
        public RemoteBuild Build_RetrieveById(string project_id, string release_id, string build_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveById");

            //Make sure we have a valid user authentication section
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project ID  to a number
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the release and build id to a number
            RestUtils.ConvertToInt32(release_id, "release_id");
            int buildId = RestUtils.ConvertToInt32(build_id, "build_id");

            //Make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to view releases (we use the same permissions for builds)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the build specified
                BuildManager buildManager = new BuildManager();
                Build build = buildManager.RetrieveById(buildId, false);
                if (build.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                RemoteBuild buildData = new RemoteBuild();
                PopulationFunctions.PopulateBuild(buildData, build);

                //Also get any revisions
                List<BuildSourceCode> revisions = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                if (revisions.Count > 0)
                {
                    buildData.Revisions = new List<RemoteBuildSourceCode>();
                    foreach (BuildSourceCode revision in revisions)
                    {
                        RemoteBuildSourceCode revisionData = new RemoteBuildSourceCode();
                        PopulationFunctions.PopulateBuildSourceCode(revisionData, revision);
                        buildData.Revisions.Add(revisionData);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveById");
                Logger.Flush();
                return buildData;
            }
            catch (ArtifactNotExistsException)
            {
                //Specified build does not exist or has been deleted
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveById", Resources.Messages.BuildDetails_BuildNotExists, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.BuildDetails_BuildNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a list of the builds for a release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>The builds</returns>
        /// <exception cref="WebFaultException">Service methods can generate exceptions of type WebFaultException.
        /// These are used to pass back standard HTTP error codes to the caller.
        /// 401: Not authenticated
        /// 403: Not authorized (return an error message string)
        /// 404: Artifact doesn't exist
        /// 500: Miscellaneous error</exception>
        public List<RemoteBuild> Build_RetrieveByReleaseId(string project_id, string release_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveByReleaseId");

            //Make sure we have a valid user authentication section
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveByReleaseId");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveByReleaseId");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project ID and release id to a number
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveByReleaseId");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to view releases (we use the same permissions for builds)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveByReleaseId");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            //Get the builds for this release
            BuildManager buildManager = new BuildManager();
            List<BuildView> builds = buildManager.RetrieveForRelease(projectId, releaseId, 0, false);
            List<RemoteBuild> buildDatas = new List<RemoteBuild>();
            foreach (BuildView build in builds)
            {
                //Need to retrieve the underlying build entity
                Build buildEntity = buildManager.RetrieveById(build.BuildId, false);
                RemoteBuild buildData = new RemoteBuild();
                PopulationFunctions.PopulateBuild(buildData, buildEntity);
                buildDatas.Add(buildData);

                //Also get any revisions
                List<BuildSourceCode> revisions = buildManager.RetrieveRevisionsForBuild(projectId, buildEntity.BuildId);
                if (revisions.Count > 0)
                {
                    buildData.Revisions = new List<RemoteBuildSourceCode>();
                    foreach (BuildSourceCode revision in revisions)
                    {
                        RemoteBuildSourceCode revisionData = new RemoteBuildSourceCode();
                        PopulationFunctions.PopulateBuildSourceCode(revisionData, revision);
                        buildData.Revisions.Add(revisionData);
                    }
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_RetrieveByReleaseId");
            Logger.Flush();
            return buildDatas;
        }

        /// <summary>
        /// Adds a new build
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="remoteBuild">The build to be added/modified</param>
        /// <returns>The inserted build (plus the id)</returns>
        /// <exception cref="WebFaultException">Service methods can generate exceptions of type WebFaultException.
        /// These are used to pass back standard HTTP error codes to the caller.
        /// 400: The build id is populated
        /// 401: Not authenticated
        /// 403: Not authorized (return an error message string)
        /// 404: Artifact doesn't exist
        /// 500: Miscellaneous error</exception>
        public RemoteBuild Build_Create(string project_id, string release_id, RemoteBuild remoteBuild)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_Create");

            //*** Validate the request

            //The build id must be totally blank
            if (remoteBuild.BuildId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_BuildIdNotNull, HttpStatusCode.BadRequest);
            }

            //Make sure we have a valid user authentication section
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project ID  to a number
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the release id to a number
            RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_Create");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to create releases (we use the same permissions for builds)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Build_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateReleases, HttpStatusCode.Unauthorized);
            }

            DateTime creationDate = DateTime.UtcNow;
            if (remoteBuild.CreationDate.HasValue)
            {
                creationDate = remoteBuild.CreationDate.Value;
            }
            BuildManager buildManager = new BuildManager();
            Build build = buildManager.Insert(
                projectId,
                remoteBuild.ReleaseId,
                remoteBuild.Name,
                remoteBuild.Description,
                creationDate,
                (Build.BuildStatusEnum)remoteBuild.BuildStatusId,
                userId.Value);

            //Populate the build model entity
            PopulationFunctions.PopulateBuild(remoteBuild, build);

            //Also save any revisions
            if (remoteBuild.Revisions != null)
            {
                foreach (RemoteBuildSourceCode revision in remoteBuild.Revisions)
                {
                    if (!revision.CreationDate.HasValue)
                    {
                        revision.CreationDate = DateTime.UtcNow;
                    }
                    buildManager.InsertSourceCodeRevision(remoteBuild.BuildId.Value, revision.RevisionKey, revision.CreationDate.Value);
                }
            }

            return remoteBuild;
        }
        #endregion

        /// <summary>
        /// Retrieves the discussion comments attached to an artifact
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <returns>List of comments</returns>
        private List<RemoteComment> commentRetrieve(int projectId, int artifactId, Artifact.ArtifactTypeEnum artifactType)
        {
            //Make sure we have a valid user authentication section
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::commentRetrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid user
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::commentRetrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::commentRetrieve");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the release belongs to the specified project
            if (artifactType == Artifact.ArtifactTypeEnum.Release)
            {
                try
                {
                    Release release = new ReleaseManager().RetrieveById2(projectId, artifactId, false);
                    if (release.ProjectId != projectId)
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::commentRetrieve");
                        Logger.Flush();
                        throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                    }
                }
                catch (ArtifactNotExistsException)
                {
                    //Specified release does not exist or has been deleted
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::commentRetrieve", Resources.Messages.Services_ReleaseNotFound, "Application");
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
                }
            }

            //Get the discussions and convert them to comment objects
            List<RemoteComment> remoteComments = new List<RemoteComment>();
            IEnumerable<IDiscussion> discussions = new DiscussionManager().Retrieve(artifactId, artifactType, false);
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
                    remoteComments.Add(remoteComment);
                }
            }
            return remoteComments;
        }
    }
}
