using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Net;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	public partial class RestService : RestServiceBase, IRestService
	{
        #region REST API

        /// <summary>
        /// Adds a new release to the system
        /// </summary>
        /// <param name="project_id">The id of the project we're adding the release to</param>
        /// <param name="parent_release_id">The id of the parent release (for iterations)</param>
        /// <param name="remoteRelease">The new release</param>
        /// <returns>The updated data item</returns>
        public RemoteRelease Release_Create2(string project_id, string parent_release_id, RemoteRelease remoteRelease)
        {
            const string METHOD = "Release_Create";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int userId;
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int? parentReleaseId = RestUtils.ConvertToInt32Nullable(parent_release_id, "parent_release_id");

            //Make sure authorized to get projects (can only get data that's allowed)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> allProjects = projectManager.RetrieveForUser(userId);
            if (!allProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have permissions in this product to this type of artifact
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedCreateReleases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Always set the project to the URL value
            remoteRelease.ProjectId = projectId;

            try
            {
                //See if we have a project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //See if we've passed in a pseudo-user id, otherwise use authenticated id
                int creatorId = AuthenticatedUserId.Value;
                if (remoteRelease.CreatorId.HasValue)
                {
                    creatorId = remoteRelease.CreatorId.Value;
                }

                //Check the custom property values before the release is inserted
                ArtifactCustomProperty checkedCustomProperty = null;
                Dictionary<string, string> preInsertFailures = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteRelease, projectId, Artifact.ArtifactTypeEnum.Release, 0, projectTemplateId);
                if (preInsertFailures != null && preInsertFailures.Count > 0)
                {
                    throw CreateValidationException(preInsertFailures);
                }

                ReleaseManager releaseManager = new ReleaseManager();

                //If we have a parent release then we're creating an incremental (child) iteration
                if (parentReleaseId.HasValue)
                {
                    //First we need to get the release we're trying to indent under.
                    ReleaseView parentRelease = releaseManager.RetrieveById2(projectId, parentReleaseId.Value);
                    if (parentRelease == null)
                    {
                        throw new WebFaultException<String>(Resources.Messages.Services_ReleaseNotFound, System.Net.HttpStatusCode.NotFound);
                    }

                    //We need to determine whether we have other child iterations, which determines the behavior
                    List<ReleaseView> childReleases = releaseManager.RetrieveChildren(0, projectId, parentRelease.IndentLevel, false, false);
                    if (childReleases.Count > 0)
                    {
                        //If we have existing child iterations, create a sibling iteration at the same indent level
                        string newIndentLevel = childReleases[childReleases.Count - 1].IndentLevel;
                        newIndentLevel = HierarchicalList.IncrementIndentLevel(newIndentLevel);
                        remoteRelease.ReleaseId = releaseManager.Insert(
                            userId,
                            projectId,
                            creatorId,
                            remoteRelease.Name,
                            remoteRelease.Description,
                            remoteRelease.VersionNumber,
                            newIndentLevel,
                            (Release.ReleaseStatusEnum)remoteRelease.ReleaseStatusId,
                            (Release.ReleaseTypeEnum)remoteRelease.ReleaseTypeId,
                            remoteRelease.StartDate,
                            remoteRelease.EndDate,
                            remoteRelease.ResourceCount, //No. of Days
                            remoteRelease.DaysNonWorking, //No. of Days Non-working
                            remoteRelease.OwnerId,
                            true //Generate Notifications
                            );
                    }
                    else
                    {
                        //If we don't have any existing child iterations, create a child iteration indented under the specified release
                        string newIndentLevel = HierarchicalList.IncrementIndentLevel(parentRelease.IndentLevel);
                        remoteRelease.ReleaseId = releaseManager.Insert(
                            userId,
                            projectId,
                            creatorId,
                            remoteRelease.Name,
                            remoteRelease.Description,
                            remoteRelease.VersionNumber,
                            newIndentLevel,
                            (Release.ReleaseStatusEnum)remoteRelease.ReleaseStatusId,
                            (Release.ReleaseTypeEnum)remoteRelease.ReleaseTypeId,
                            remoteRelease.StartDate,
                            remoteRelease.EndDate,
                            remoteRelease.ResourceCount, //No. of Days
                            remoteRelease.DaysNonWorking, //No. of Days Non-working
                            remoteRelease.OwnerId,
                            true //Generate Notifications
                            );
                        //Now indent under the new parent
                        releaseManager.Indent(userId, projectId, remoteRelease.ReleaseId.Value);
                    }
                }
                else
                {
                    //Add the new release as a standard one, not a child iteration
                    remoteRelease.ReleaseId = releaseManager.Insert(
                        userId,
                        projectId,
                        creatorId,
                        remoteRelease.Name,
                        remoteRelease.Description,
                        remoteRelease.VersionNumber,
                        null,
                        (Release.ReleaseStatusEnum)remoteRelease.ReleaseStatusId,
                        (Release.ReleaseTypeEnum)remoteRelease.ReleaseTypeId,
                        remoteRelease.StartDate,
                        remoteRelease.EndDate,
                        remoteRelease.ResourceCount, //No. of Days
                        remoteRelease.DaysNonWorking, //No. of Days Non-working
                        remoteRelease.OwnerId,
                        true, //Generate Notifications
                        true
                        );
                }

                //Add in any custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = null;
                Dictionary<string, string> customPropertyFailures = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRelease, remoteRelease.ProjectId.Value, Artifact.ArtifactTypeEnum.Release, remoteRelease.ReleaseId.Value, projectTemplateId);
                //Handle any failures
                if (customPropertyFailures != null && customPropertyFailures.Count > 0)
                {
                    throw CreateValidationException(customPropertyFailures);
                }
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                return remoteRelease;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Removes the mapping to a test case from an existing release in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="test_case_id">The id of the test case</param>
        public void Release_RemoveTestMapping(string project_id, string release_id, string test_case_id)
        {
            const string METHOD = "Release_RemoveTestMapping";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert all string parameters into int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure authorized to get projects (can only get data that's allowed)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> allProjects = projectManager.RetrieveForUser(userId.Value);
            if (!allProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have permissions to update this artifact type in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedModifyTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();

                //Perform the actual operation
                List<int> testCasesToRemove = new List<int>();
                testCasesToRemove.Add(testCaseId);
                testCaseManager.RemoveFromRelease(projectId, releaseId, testCasesToRemove);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
            Logger.Flush();
        }

        /// <summary>
        /// Updates an existing release in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteRelease">The updated release</param>
        public void Release_Update(string project_id, RemoteRelease remoteRelease)
        {
            const string METHOD = "Release_Update";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure authorized to get projects (can only get data that's allowed)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> allProjects = projectManager.RetrieveForUser(userId.Value);
            if (!allProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have permissions in this product to this artifact type
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedModifyReleases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //See if we have a project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Get the data item
                ReleaseManager releaseManager = new ReleaseManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                Release dataItem = releaseManager.RetrieveById3(projectId, remoteRelease.ReleaseId.Value);
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteRelease.ReleaseId.Value, Artifact.ArtifactTypeEnum.Release);

                //Make sure that the item we're updating belongs to the correct project
                if (dataItem.ProjectId != projectId)
                {
                    throw new WebFaultException<String>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.BadRequest);
                }

                //Transfer the new values from the passed in data item to the existing one
                //Any properties that are not specified will be left alone
                UpdateFunctions.UpdateReleaseData(dataItem, remoteRelease);
                Dictionary<string, string> customPropertyFailures = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRelease, projectId, Artifact.ArtifactTypeEnum.Release, remoteRelease.ReleaseId.Value, projectTemplateId);
                
                //Handle any failures
                if (customPropertyFailures != null && customPropertyFailures.Count > 0)
                {
                    throw CreateValidationException(customPropertyFailures);
                }

                //Perform the actual updates
                List<Release> releases = new List<Release>() { dataItem };
                releaseManager.Update(releases, userId.Value, projectId);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value, null, true);
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, exception.Message);
                throw new WebFaultException<String>(exception.Message, HttpStatusCode.ResetContent);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Deletes an existing release from the system
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release to delete</param>
        public void Release_Delete(string project_id, string release_id)
        {
            const string METHOD = "Release_Delete";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert all string parameters into int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure authorized to get projects (can only get data that's allowed)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> allProjects = projectManager.RetrieveForUser(userId.Value);
            if (!allProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have permissions to delete this artifact type in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                ReleaseManager releaseManager = new ReleaseManager();

                //Make sure that the item we're deleting belongs to the correct project
                ReleaseView dataItem = releaseManager.RetrieveById2(projectId, releaseId);
                if (dataItem.ProjectId != projectId)
                {
                    throw new WebFaultException<String>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.BadRequest);
                }

                //Perform the actual deletion
                releaseManager.MarkAsDeleted(userId.Value, projectId, releaseId);
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, exception.Message);
                throw new WebFaultException<String>(exception.Message, HttpStatusCode.ResetContent);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Indents a release underneath its immediate predecessor
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        public void Release_Indent(string project_id, string release_id)
        {
            const string METHOD = "Release_Indent";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure authorized to get projects (can only get data that's allowed)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> allProjects = projectManager.RetrieveForUser(userId);
            if (!allProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have permissions in this product to this type of artifact
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedModifyReleases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Make sure that the item we're indenting belongs to the correct project
                ReleaseManager releaseManager = new ReleaseManager();
                ReleaseView dataItem = releaseManager.RetrieveById(0, projectId, releaseId);
                if (dataItem.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                releaseManager.Indent(userId, projectId, releaseId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Outdents a release to be at the same level as its parent
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        public void Release_Outdent(string project_id, string release_id)
        {
            const string METHOD = "Release_Outdent";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

            //Make sure authorized to get projects (can only get data that's allowed)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> allProjects = projectManager.RetrieveForUser(userId);
            if (!allProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have permissions in this product to this artifact type
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedModifyReleases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Make sure that the item we're outdenting belongs to the correct project
                ReleaseManager releaseManager = new ReleaseManager();
                ReleaseView dataItem = releaseManager.RetrieveById(0, projectId, releaseId);
                if (dataItem.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                releaseManager.Outdent(userId, projectId, releaseId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, Resources.Messages.Services_ReleaseNotFound);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_ReleaseNotFound, HttpStatusCode.NotFound);
            }
        }
        #endregion
    }
}
