/*
 * REST operations on the partial RestService class that change releases (update, delete, indent,
 * outdent, move), remove a test case from a release, and read a release's comments and test case
 * mappings. Most operations pass through the same gates in order: the caller must be authenticated
 * and have a user id, the string route ids are converted to integers, the user must belong to the
 * project, and the user must hold the needed artifact permission. A failed gate logs an exiting
 * event, flushes the logger and throws a 401 WebFaultException. Past the gates, the release is
 * loaded from ReleaseManager and its ProjectId is compared with the route project before the
 * business-layer call runs. Business exceptions become HTTP faults: ArtifactNotExistsException
 * becomes 404, and OptimisticConcurrencyException becomes 409 where it is caught.
 * Release_RetrieveComments only converts its ids and delegates to commentRetrieve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Data;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.ServiceModel.Configuration;
using Branonor.ElsaLix.Common;
using EncodingConsts = Branonor.ElsaLix.Common.Consts;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Release

        /// <summary>
        /// Removes one test case from one release. The gate checks Modify permission on test cases
        /// rather than on releases, because the change is made through TestCaseManager. Any
        /// exception raised during the removal is logged as an error, flushed and rethrown
        /// unchanged, so it reaches the caller without being translated to an HTTP status.
        /// </summary>
        public void Release_RemoveTestMapping(string project_id, string release_id, string test_case_id) {
            const string METHOD_NAME = "Release_RemoveTestMapping";
            // The entering event is written first so that each early-exit branch below can log a
            // matching exiting event before it throws.
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                // The logger is flushed before the throw because the throw ends the method and no
                // later logging line would run.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // IsAuthenticated can be true while AuthenticatedUserId is still null; that case also
            // returns 401, since later calls need a concrete user id.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Route ids arrive as strings and are converted only after authentication, so an
            // unauthenticated request gets 401 before any parsing is tried.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure we're on a project that the user belongs to
            ProjectManager projectManager = new ProjectManager();
            // Membership check: the route project id must be among the projects returned for this
            // user. For example, a user in projects 1 and 4 who calls with project_id 7 gets 401,
            // and the message is formatted with 7.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission to modify TestCases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }
            try
            {
                TestCaseManager tcManager = new TestCaseManager();
                // RemoveFromRelease takes a list of test case ids, so the single route id is
                // wrapped in a one-element list.
                List<int> testCaseIdentifiers = new List<int>();
                testCaseIdentifiers.Add(testCaseId);
                tcManager.RemoveFromRelease(projectId, releaseId, testCaseIdentifiers);
            }
            catch (Exception exception) {
                // Logs the exception as an error and flushes, then the bare throw rethrows the
                // same exception with its original stack trace.
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
            // Success path: the exiting event is logged only after the removal has returned
            // without an exception.
            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();
}

        /// <summary>
        /// Copies a RemoteRelease's standard fields and custom properties onto the stored release.
        /// Only the project id comes from the route; the release id is read from the body. The
        /// steps run in this order: load the template id, the release and its custom property
        /// record; check ownership; copy the standard fields; copy the custom properties and
        /// collect validation failures; save the release; then save the custom properties as a
        /// separate call.
        /// </summary>
        public void Release_Update(string project_id, RemoteRelease remoteRelease) {
            const string METHOD_NAME = "Release_Update";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're on a project that the user belongs to
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission to modify releases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyReleases, HttpStatusCode.Unauthorized);
            }
            try
            {
                // The project template id is needed to look up the custom property record for this
                // release and to copy custom values into it.
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;
                ReleaseManager releaseManager = new ReleaseManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The body must carry a ReleaseId, because .Value on an empty nullable throws
                // InvalidOperationException before any business call is made.
                Release release = releaseManager.RetrieveById3(projectId, remoteRelease.ReleaseId.Value);
                // The custom property record is loaded before anything changes, so
                // UpdateCustomPropertyData can modify it in place and ArtifactCustomProperty_Save
                // can write it back at the end.
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteRelease.ReleaseId.Value, Artifact.ArtifactTypeEnum.Release, true);

                //Make that the artifact belongs to us
                if (release.ProjectId != projectId)
                {
                    // A release that belongs to another project is rejected with 400 rather than
                    // updated. This fault is not one of the caught exception types, so it
                    // propagates unchanged.
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }

                //Update from the super-class            
                v6_0.DataObjects.UpdateFunctions.UpdateReleaseData(release, remoteRelease);

                //Check for any custom properties
                Dictionary<string, string> customValidationFailures = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRelease, remoteRelease.ProjectId, Artifact.ArtifactTypeEnum.Release, remoteRelease.ReleaseId.Value, projectTemplateId);
                // UpdateCustomPropertyData updates artifactCustomProperty through the ref argument
                // and returns any validation failures. A null or empty result means the values are
                // valid. Any failure throws before either save runs, so neither the release nor
                // its custom properties are written.
                if (customValidationFailures != null && customValidationFailures.Count > 0) {
                    //Convert to the exception to return back to the service consumer
                    throw CreateValidationException(customValidationFailures);
                }

                //Actually do the update (validation will occur in the business layer)
                releaseManager.Update(new List<Release>{release}, userId.Value, projectId);

                //Now do the custom properties if passed
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value);
            }
            catch (OptimisticConcurrencyException exception1)
            {
                // A concurrency conflict from the update is returned as 409 Conflict, and the
                // business exception's message becomes the fault body.
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, exception1.Message);
                throw new WebFaultException<string>(exception1.Message, HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException)
            {
                // A release that cannot be found during retrieval or update becomes 404 with the
                // fixed release-not-found message.
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Deletes a release and requires Delete permission on releases. The release is loaded only
        /// to confirm that it belongs to the route project; MarkAsDeleted then receives the user,
        /// project and release ids. Concurrency conflicts map to 409 and a missing release maps to
        /// 404.
        /// </summary>
        public void Release_Delete(string project_id, string release_id) {
            const string METHOD_NAME = "Release_Delete";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure we're on a project that the user belongs to
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission to delete releases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }
            try
            {
                ReleaseManager releaseManager = new ReleaseManager();

                //Make sure that the artifact belongs to us
                Release release = releaseManager.RetrieveById2(projectId, releaseId);
                // Ownership check: if the stored ProjectId differs from the route project, the
                // request gets 400 and MarkAsDeleted is not reached.
                if (release.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }

                // The route release id is used here, which the check above has already tied to
                // this project.
                releaseManager.MarkAsDeleted(userId.Value, projectId, releaseId);
            }
            catch (OptimisticConcurrencyException optimisticException)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, optimisticException.Message);
                throw new WebFaultException<string>(optimisticException.Message, HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Indents a release by one level through ReleaseManager.Indent, after the usual gates with
        /// Modify permission on releases. If the release belongs to another project, the fault
        /// built by CreateFault is thrown instead of a 400 WebFaultException. Only
        /// ArtifactNotExistsException is translated here (to 404); other exceptions propagate
        /// unchanged.
        /// </summary>
        public void Release_Indent(string project_id, string release_id) {
            const string METHOD_NAME = "Release_Indent";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The HasValue check above means Value cannot throw here, so the unwrapped int is used
            // for all later calls.
            int userId = this.AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure we're on a project that the user belongs to
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission to modify releases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyReleases, HttpStatusCode.Unauthorized);
            }
            try
            {
                ReleaseManager releaseManager = new ReleaseManager();
                // The release is loaded only so its ProjectId can be compared with the route
                // project before the hierarchy changes.
                Release release = releaseManager.RetrieveById(0, projectId, releaseId);

                //Make that the artifact belongs to us
                if (release.ProjectId != projectId)
                {
                    // The fault carries the code "ItemNotBelongToProject" with the matching
                    // resource message, and Indent is not called.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Actually do the update
                releaseManager.Indent(userId, projectId, releaseId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Outdents a release by one level through ReleaseManager.Outdent. It uses the same gates,
        /// ownership check through CreateFault and 404 translation as Release_Indent, and differs
        /// only in the final business call.
        /// </summary>
        public void Release_Outdent(string project_id, string release_id) {
            const string METHOD_NAME = "Release_Outdent";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure we're on a project that the user belongs to
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission to modify releases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyReleases, HttpStatusCode.Unauthorized);
            }
            try
            {
                ReleaseManager releaseManager = new ReleaseManager();
                // The release is loaded for the ownership check alone; its other fields are not
                // used.
                Release release = releaseManager.RetrieveById(0, projectId, releaseId);

                //Make that the artifact belongs to us
                if (release.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                //Actually do the update
                releaseManager.Outdent(userId, projectId, releaseId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Moves a release to a new position given by an optional destination release. The source
        /// release is checked for project ownership, and so is the destination when one is
        /// supplied. ReleaseManager.Move then receives the nullable destination id as is. Only
        /// ArtifactNotExistsException is translated (to 404).
        /// </summary>
        public void Release_Move(string project_id, string release_id, string destination_release_id) {
            const string METHOD_NAME = "Release_Move";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");
            // The destination id is nullable; when it is null, the destination check below is
            // skipped and Move receives null.
            int? destinationReleaseId = RestUtils.ConvertToInt32Nullable(destination_release_id, "destination_release_id");

            //Make sure we're on a project that the user belongs to
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission to modify releases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyReleases, HttpStatusCode.Unauthorized);
            }
            try
            {
                ReleaseManager releaseManager = new ReleaseManager();

                //Make that the artifact belongs to us
                Release release = releaseManager.RetrieveById2(projectId, releaseId);
                if (release.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }
                // A supplied destination must also belong to the route project. For example,
                // moving release 12 in project 3 to a destination release that belongs to project
                // 5 returns 400 before Move runs.
                if (destinationReleaseId.HasValue)
                {
                    Release destinationParent = releaseManager.RetrieveById2(projectId, destinationReleaseId.Value);
                    if (destinationParent.ProjectId != projectId)
                    {
                        throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                    }
                }
                //Actually do the update
                releaseManager.Move(userId.Value, projectId, releaseId, destinationReleaseId);
            }
            catch (ArtifactNotExistsException)
            {
                // The same 404 message is returned whether the exception came from loading the
                // source, loading the destination or the move itself.
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        #endregion

        #region Release - Artifact Supporting Methods

        /// <summary>
        /// Retrieves the comments associated with the release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>List of comment objects</returns>
        /// <exception cref="WebFaultException">Thrown if any errors occur</exception>
        public List<RemoteComment> Release_RetrieveComments(string project_id, string release_id)
        {
            // Both ids are converted from the route strings; a value that cannot be converted is
            // handled inside RestUtils before any lookup.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactId = RestUtils.ConvertToInt32(release_id, "release_id");

            List<RemoteComment> comments = new List<RemoteComment>();
            // A release id of zero or less skips the lookup, and the empty list created above is
            // returned. For example, release_id "0" yields an empty list without calling
            // commentRetrieve.
            if (artifactId > 0)
            {
                // commentRetrieve does the lookup and the conversion to RemoteComment for the
                // release artifact type.
                comments = this.commentRetrieve(projectId, artifactId, Artifact.ArtifactTypeEnum.Release);
            }

            return comments;
        }
        #endregion

        #region Release Test Case Mapping

        /// <summary>
        /// Retrieves the list of test case to release mappings
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>List of test case mappings</returns>
        /// <exception cref="WebFaultException">Thrown if any errors occur</exception>
        public List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(string project_id, string release_id)
        {
            // Lists the test cases mapped to a release as pairs of release id and test case id.
            // The gates require View permission on test cases, not on releases. Any exception in
            // the lookup is logged as an error and rethrown unchanged.
            const string METHOD_NAME = "Release_RetrieveTestMapping";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure we're on a project that the user belongs to
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission to view TestCases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            try
            {
                TestCaseManager tcManager = new TestCaseManager();
                List<RemoteReleaseTestCaseMapping> test_mappings = new List<RemoteReleaseTestCaseMapping>();
                // One mapping is built for each mapped test case, each paired with the route
                // release id. For example, mapped test cases 5 and 9 on release 2 give the
                // mappings (2, 5) and (2, 9); no mapped test cases gives an empty list.
                List<TestCase> testCases = tcManager.RetrieveMappedByReleaseId(projectId, releaseId);
                foreach (TestCase testCase in testCases)
                {
                    RemoteReleaseTestCaseMapping test_mapping = new RemoteReleaseTestCaseMapping();
                    test_mapping.ReleaseId = releaseId;
                    test_mapping.TestCaseId = testCase.TestCaseId;
                    test_mappings.Add(test_mapping);
                }
                // The exiting event is logged inside the try so that it is written only when the
                // mappings were built without an exception.
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                return test_mappings;
            }
            catch (Exception exception)
            {
                // Logs the exception as an error and flushes, then the bare throw rethrows the
                // original exception with its stack trace.
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }
        #endregion
    }
}
