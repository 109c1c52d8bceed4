/*
 * Serves version 6.0 REST endpoints that read and create builds under a release, plus private
 * helpers that list and add comments on an artifact. Each public build method runs the same
 * sequence: check IsAuthenticated, read AuthenticatedUserId, parse the string route ids with
 * RestUtils.ConvertToInt32, confirm project membership through ProjectManager.RetrieveForUser,
 * then test a Release permission with IsAuthorized. Only after these gates does it call
 * BuildManager and copy business objects into DataObjects types through PopulationFunctions. Each
 * failed gate logs an exit event, flushes the logger, and throws a WebFaultException carrying an
 * HTTP status. The comment helpers reuse the authentication and membership gates and then go
 * through DiscussionManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Net;

using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This class represents the .Net implementation of the REST Web Service for ElsaLix
    /// </summary>
    /// <remarks>All functions that do not require a response body should return void</remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Release

        #region Comments

        /// <summary>
        /// Parses only project_id and hands off to createComment with the Release artifact type;
        /// the release the comment lands on is taken from remoteComment.ArtifactId in the body.
        /// </summary>
        public v6_0.DataObjects.RemoteComment Release_CreateComment(string project_id, string release_id, v6_0.DataObjects.RemoteComment remoteComment)
        {
            //Get the ids
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            // The artifact type fixed here is what createComment passes to
            // DiscussionManager.Insert, so the body's ArtifactId is read as a release id.
            return createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.Release);
        }

        #endregion Comments

        #endregion Releases

        #region Builds

        /// <summary>
        /// Returns one build, with its source code revisions attached when it has any. The gates
        /// run in a fixed order, so an anonymous caller gets a bare 401 before any id is parsed or
        /// any project is looked up.
        /// </summary>
        public DataObjects.RemoteBuild Build_RetrieveById(string project_id, string release_id, string build_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveById");
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user id
            int? userId = this.AuthenticatedUserId;
            // A request can be authenticated yet carry no user id; it is refused the same way,
            // because the membership lookup needs a concrete user.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ids
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");
            // All three route segments are parsed up front, so a malformed id is rejected before
            // any database lookup.
            int buildId = RestUtils.ConvertToInt32(build_id, "build_id");


            //First make sure we're a member of this project
            ProjectManager projectManager = new ProjectManager();
            // RetrieveForUser lists the projects the user belongs to, and Any looks for the
            // requested id among them. For example, a user in projects 1 and 4 who asks for
            // project 7 gets a 401 whose message is formatted with 7.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if we have any viewing permissions on this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                // Membership alone is not enough: the View check is made on the Release artifact
                // type, so a member without release viewing rights is refused here.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            //Now retrieve the build and create a remote artifact
            try
            {
                BuildManager buildManager = new BuildManager();
                // RetrieveById signals a missing build by throwing ArtifactNotExistsException,
                // which the catch below turns into a 404.
                Build build = buildManager.RetrieveById(buildId);
                // The build is fetched by build id alone, so this comparison stops a build from
                // another project being read through this project's URL. The fault thrown here is
                // not an ArtifactNotExistsException, so the catch lets it pass through unchanged.
                if (build.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }
                DataObjects.RemoteBuild remoteBuild = new DataObjects.RemoteBuild();
                // PopulateBuild fills the new remote object from the stored build before any
                // revisions are attached.
                DataObjects.PopulationFunctions.PopulateBuild(remoteBuild, build);

                //See if we have any revisions
                List<BuildSourceCode> dtBuildSourceCodes = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                // Revisions is assigned only when at least one revision exists, so a build with
                // zero revisions keeps whatever value PopulateBuild left in that property.
                if (dtBuildSourceCodes.Count > 0)
                {
                    remoteBuild.Revisions = new List<DataObjects.RemoteBuildSourceCode>();
                    foreach (BuildSourceCode buildSourceCode in dtBuildSourceCodes)
                    {
                        DataObjects.RemoteBuildSourceCode remoteBuildSourceCode = new DataObjects.RemoteBuildSourceCode();
                        DataObjects.PopulationFunctions.PopulateBuildSourceCode(remoteBuildSourceCode, buildSourceCode);
                        remoteBuild.Revisions.Add(remoteBuildSourceCode);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveById");
                Logger.Flush();
                return remoteBuild;
            }
            catch (ArtifactNotExistsException)
            {
                // A missing build is logged as a warning rather than an exit event and is reported
                // with a 404 and the build not exists message.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveById", Resources.Messages.BuildDetails_BuildNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.BuildDetails_BuildNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Returns every build of a release in one unpaged list, each with its revisions. The
        /// membership and View gates match those of Build_RetrieveById.
        /// </summary>
        public List<DataObjects.RemoteBuild> Build_RetrieveByReleaseId1(string project_id, string release_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId1");
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ids
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //First make sure we're a member of this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId1");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if we have any viewing permissions on this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId1");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            // One BuildManager instance serves the list query, the per-build reloads and the
            // revision lookups below.
            BuildManager buildManager = new BuildManager();

            //Retrieve the list of builds for this release.
            List<BuildView> buildViews = buildManager.RetrieveForRelease(projectId, releaseId, 0, false);

            List<DataObjects.RemoteBuild> remoteBuilds = new List<DataObjects.RemoteBuild>();
            foreach (BuildView buildView in buildViews)
            {
                // RetrieveForRelease yields BuildView rows, but PopulateBuild takes a Build, so
                // each row is loaded again by id. A release with 10 builds therefore makes 1 list
                // call, 10 build loads and 10 revision loads.
                Build build = buildManager.RetrieveById(buildView.BuildId);
                DataObjects.RemoteBuild remoteBuild = new DataObjects.RemoteBuild();
                DataObjects.PopulationFunctions.PopulateBuild(remoteBuild, build);
                // The build is added to the result before its revisions are filled in. Because the
                // list holds a reference to the same object, the Revisions assigned below still
                // appear in the returned list.
                remoteBuilds.Add(remoteBuild);

                //See if we have any revisions
                List<BuildSourceCode> dtBuildSourceCodes = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                if (dtBuildSourceCodes.Count > 0)
                {
                    remoteBuild.Revisions = new List<DataObjects.RemoteBuildSourceCode>();
                    foreach (BuildSourceCode buildSourceCode in dtBuildSourceCodes)
                    {
                        DataObjects.RemoteBuildSourceCode remoteBuildSourceCode = new DataObjects.RemoteBuildSourceCode();
                        DataObjects.PopulationFunctions.PopulateBuildSourceCode(remoteBuildSourceCode, buildSourceCode);
                        remoteBuild.Revisions.Add(remoteBuildSourceCode);
                    }
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId1");
            Logger.Flush();
            return remoteBuilds;
        }

        /// <summary>
        /// Paged, sorted and filtered form of Build_RetrieveByReleaseId1. The caller supplies a
        /// starting row, a row count, a sort field name and a list of remote filters.
        /// </summary>
        public List<DataObjects.RemoteBuild> Build_RetrieveByReleaseId2(string project_id, string release_id, string starting_row, string number_of_rows, string sort_by, List<DataObjects.RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId2");
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ids
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Convert the filters and paging parameters
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            // Both paging values arrive as strings and go through the same parser as the ids.
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // The sort field name is passed through as given; nothing here checks it against known
            // columns.
            string sortField = sort_by;
            // Remote filters are converted to the Hashtable form that RetrieveForRelease accepts.
            // Like the paging values, this happens before the membership check.
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //First make sure we're a member of this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId2");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if we have any viewing permissions on this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId2");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, HttpStatusCode.Unauthorized);
            }

            BuildManager buildManager = new BuildManager();

            //Retrieve the list of builds for this release.
            int totalCount;
            // The starting row is reduced by one before the call. For example, starting_row "1"
            // with number_of_rows "15" asks for 15 rows from offset 0, and starting_row "16" asks
            // for the next 15 from offset 15.
            List<BuildView> builds = buildManager.RetrieveForRelease(projectId, releaseId, sortField, startingRow - 1, numberOfRows, filters, 0, out totalCount, false);

            List<DataObjects.RemoteBuild> remoteBuilds = new List<DataObjects.RemoteBuild>();
            foreach (BuildView buildView in builds)
            {
                // As in the unpaged version, each summary row is reloaded as a full Build so that
                // PopulateBuild can fill the remote object.
                Build build = buildManager.RetrieveById(buildView.BuildId);
                DataObjects.RemoteBuild remoteBuild = new DataObjects.RemoteBuild();
                DataObjects.PopulationFunctions.PopulateBuild(remoteBuild, build);
                remoteBuilds.Add(remoteBuild);

                //See if we have any revisions
                List<BuildSourceCode> dtBuildSourceCodes = buildManager.RetrieveRevisionsForBuild(projectId, build.BuildId);
                if (dtBuildSourceCodes.Count > 0)
                {
                    remoteBuild.Revisions = new List<DataObjects.RemoteBuildSourceCode>();
                    foreach (BuildSourceCode buildSourceCode in dtBuildSourceCodes)
                    {
                        DataObjects.RemoteBuildSourceCode remoteBuildSourceCode = new DataObjects.RemoteBuildSourceCode();
                        DataObjects.PopulationFunctions.PopulateBuildSourceCode(remoteBuildSourceCode, buildSourceCode);
                        remoteBuild.Revisions.Add(remoteBuildSourceCode);
                    }
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_RetrieveByReleaseId2");
            Logger.Flush();
            return remoteBuilds;
        }

        /// <summary>
        /// Creates a build under a release, then records any source code revisions listed in the
        /// request body, and returns the body object updated with the stored values.
        /// </summary>
        public DataObjects.RemoteBuild Build_Create(string project_id, string release_id, DataObjects.RemoteBuild remoteBuild)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_Create");

            //First we have verify that we have a null ID
            if (remoteBuild.BuildId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_Create");
                Logger.Flush();
                // A client-supplied BuildId is rejected with 400 before authentication is checked,
                // so even an anonymous request that carries an id gets BadRequest rather than
                // Unauthorized.
                throw new WebFaultException<string>(Resources.Messages.Services_BuildIdNotNull, HttpStatusCode.BadRequest);
            }

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user id
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ids
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //First make sure we're a member of this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_Create");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if we have any creation permissions on this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Build_Create");
                Logger.Flush();
                // Creating a build needs Create permission on the Release artifact type, not View
                // as in the read endpoints.
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateReleases, HttpStatusCode.Unauthorized);
            }

            //Check the creation dates are specified, if not populate them
            DateTime creationDate = DateTime.UtcNow;
            // A client-supplied creation date is kept as sent; otherwise the current UTC time is
            // used.
            if (remoteBuild.CreationDate.HasValue)
            {
                creationDate = remoteBuild.CreationDate.Value;
            }

            //Now insert the new build.
            BuildManager buildManager = new BuildManager();
            // The authenticated user is passed as the creator. The numeric BuildStatusId from the
            // body is cast straight to Build.BuildStatusEnum.
            Build build = buildManager.Insert(
                projectId, //Project Id
                releaseId, //Release Id
                remoteBuild.Name, //Name
                remoteBuild.Description, //Text description
                creationDate, //Creation Date
                (Build.BuildStatusEnum)remoteBuild.BuildStatusId, //Status Id
                userId.Value);

            // PopulateBuild overwrites the request object with the stored build. This gives
            // remoteBuild the new BuildId that the revision loop reads; without this call BuildId
            // would still be null, as checked on entry, and BuildId.Value would throw.
            DataObjects.PopulationFunctions.PopulateBuild(remoteBuild, build);


            //Now add any requested source code revisions
            if (remoteBuild.Revisions != null)
            {
                // Revisions are inserted one at a time after the build exists. A null Revisions
                // list skips this block, and an empty list inserts nothing.
                foreach (DataObjects.RemoteBuildSourceCode remoteBuildSourceCode in remoteBuild.Revisions)
                {
                    if (!remoteBuildSourceCode.CreationDate.HasValue)
                    {
                        // The default date is written back onto the request's revision object, so
                        // the returned build shows the date that was actually stored for each
                        // revision.
                        remoteBuildSourceCode.CreationDate = DateTime.UtcNow;
                    }
                    // Each revision is stored with its RevisionKey against the newly created build
                    // id.
                    buildManager.InsertSourceCodeRevision(remoteBuild.BuildId.Value, remoteBuildSourceCode.RevisionKey, remoteBuildSourceCode.CreationDate.Value);
                }
            }

            // The same instance that arrived in the request is returned, now carrying the stored
            // build fields and the revision dates used.
            return remoteBuild;
        }

        #endregion

        #region Discussions/Comments

        /// <summary>
        /// Retrieves all the discussions associated with the specific type of artifact
        /// </summary>
        /// <param name="projectId">The Project Id of the artifact</param>
        /// <param name="artifactId">The Id of the artifact</param>
        /// <param name="artifactType">The artifact type</param>
        /// <returns>The list of comments</returns>
        private List<DataObjects.RemoteComment> commentRetrieve(int projectId, int artifactId, Artifact.ArtifactTypeEnum artifactType)
        {
            //If this is a web session, need to verify that the user has the correct type of login for the artifact
            if (this.IsAuthenticated)
            {
                //Get the user id
                int? userId = this.AuthenticatedUserId;
                // Builds the caller's comment list for one artifact. An authenticated session with
                // a user id must belong to the project; an unauthenticated one is refused in the
                // else branch.
                if (!userId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::commentRetrieve");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }

                //First make sure we're a member of this project
                ProjectManager projectManager = new ProjectManager();
                // This is the same membership test the build endpoints use. A caller outside the
                // project gets a 401 naming the project id.
                if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::commentRetrieve");
                    Logger.Flush();
                    throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::commentRetrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            List<DataObjects.RemoteComment> comments = new List<DataObjects.RemoteComment>();
            // Discussions are fetched by artifact id and type; projectId is used only for the
            // membership check above.
            IEnumerable<IDiscussion> discussions = new DiscussionManager().Retrieve(artifactId, artifactType);
            // When no discussions exist the method returns an empty list, never null.
            if (discussions.Count() > 0)
            {
                foreach (IDiscussion discussion in discussions)
                {
                    // Fields are copied one by one: DiscussionId becomes CommentId, CreatorId
                    // becomes UserId and CreatorName becomes UserName. No discussion is skipped,
                    // so deleted ones come back with IsDeleted set.
                    DataObjects.RemoteComment commentRemote = new DataObjects.RemoteComment();
                    commentRemote.ArtifactId = discussion.ArtifactId;
                    commentRemote.CommentId = discussion.DiscussionId;
                    commentRemote.IsDeleted = discussion.IsDeleted;
                    commentRemote.Text = discussion.Text;
                    commentRemote.CreationDate = discussion.CreationDate;
                    commentRemote.UserId = discussion.CreatorId;
                    commentRemote.UserName = discussion.CreatorName;
                    commentRemote.IsPermanent = discussion.IsPermanent;
                    comments.Add(commentRemote);
                }
            }
            return (comments);
        }

        /// <summary>
        /// Create comment
        /// </summary>
        /// <param name="projectId">Project Id</param>
        /// <param name="remoteComment">Remote Comment</param>
        /// <param name="artifactType">Artifact Type</param>
        /// <returns></returns>
        private DataObjects.RemoteComment createComment(int projectId, DataObjects.RemoteComment remoteComment, Artifact.ArtifactTypeEnum artifactType)
        {
            //If this is a web session, need to verify that the user has the correct type of login for the artifact
            if (this.IsAuthenticated)
            {
                //Get the user id
                if (!this.AuthenticatedUserId.HasValue)
                {
                    // Follows the same gate as commentRetrieve: an authenticated session with no
                    // user id is refused with 401.
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::commentRetrieve");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
                // This local value serves only the membership test; the Insert calls below read
                // AuthenticatedUserId again, which is present once this point is passed.
                int userId = this.AuthenticatedUserId.Value;

                //First make sure we're a member of this project
                ProjectManager projectManager = new ProjectManager();
                if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::commentRetrieve");
                    Logger.Flush();
                    throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::commentRetrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now add the comment
            if (remoteComment.ArtifactId > 0)
            {
                // The comment is stored only when ArtifactId is positive. Zero or a negative id
                // falls to the else branch.
                DiscussionManager discussionManager = new DiscussionManager();
                // The Insert overload depends on whether the body carries a creation date. When it
                // has one, that date is passed on; otherwise the overload without a date is
                // called.
                if (remoteComment.CreationDate.HasValue)
                {
                    // The stored author is the body's UserId when given, else the caller. For
                    // example, user 2 posting a comment with UserId 5 stores it under user 5. The
                    // returned discussion id is written into CommentId.
                    remoteComment.CommentId = discussionManager.Insert(
                        (remoteComment.UserId.HasValue) ? remoteComment.UserId.Value : this.AuthenticatedUserId.Value,
                        remoteComment.ArtifactId,
                        artifactType,
                        remoteComment.Text,
                        remoteComment.CreationDate.Value,
                        projectId,
                        remoteComment.IsPermanent
                        );
                }
                else
                {
                    remoteComment.CommentId = discussionManager.Insert(
                        (remoteComment.UserId.HasValue) ? remoteComment.UserId.Value : this.AuthenticatedUserId.Value,
                        remoteComment.ArtifactId,
                        artifactType,
                        remoteComment.Text,
                        projectId,
                        remoteComment.IsPermanent
                        );
                }
            }
            else
            {
                // Raised as a plain Exception, unlike the WebFaultException instances used by the
                // other checks in this file.
                throw new Exception("ArtifactID must be entered.");
            }

            // Returns the request object itself, with CommentId set to the new id and every other
            // field as the client sent it.
            return remoteComment;
        }
        #endregion
    }
}
