using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Retrieves all the available release statuses associated with a particular project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of statuses</returns>
        public List<RemoteReleaseStatus> Release_RetrieveStatuses(string project_id)
        {
            //Make sure the user has been validated and is a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveStatuses");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                //Get the userId and initialize the session
                int? loginUserId = AuthenticatedUserId;

                // A caller can be authenticated and still have no user ID, so this second check is
                // needed before loginUserId.Value is read below.
                if (loginUserId == null)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveStatuses");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //First convert to the strongly typed variables
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

                //Now check that the user is actually a member of the selected project and has access to view release statuses
                ProjectManager projectManager = new ProjectManager();
                // Membership is checked before the permission check so that a non-member gets the
                // project-specific message rather than the generic release-view refusal.
                if (!projectManager.RetrieveForUser(loginUserId.Value).Any(p => p.ProjectId == projectId))
                {
                    //Return an exception saying that the user is not a member of the specified project
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveStatuses");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), System.Net.HttpStatusCode.Unauthorized);
                }
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    //Return an exception saying that the user is not authorized to view releases in this project
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveStatuses");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, System.Net.HttpStatusCode.Unauthorized);
                }

                //Populate and return the data collections
                ReleaseManager releaseManager = new ReleaseManager();
                try
                {
                    // Statuses are retrieved without any project argument, so every project gets
                    // the same list; project_id is used only for the membership and permission
                    // checks.
                    List<ReleaseStatus> statuses = releaseManager.RetrieveStatuses();
                    List<RemoteReleaseStatus> returnList = new List<RemoteReleaseStatus>();
                    foreach (ReleaseStatus status in statuses)
                    {
                        RemoteReleaseStatus remoteReleaseStatus = new RemoteReleaseStatus();
                        PopulationFunctions.PopulateReleaseStatus(remoteReleaseStatus, status);
                        returnList.Add(remoteReleaseStatus);
                    }
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveStatuses");
                    Logger.Flush();
                    return returnList;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveStatuses", exception);
                    // ConvertExceptions turns business exceptions into a form that can be sent
                    // back over the service; the original exception is logged first so its details
                    // are kept.
                    throw ConvertExceptions(exception);
                }
            }
        }

        /// <summary>
        /// Retrieves all the available release types associated with a particular project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of types</returns>
        public List<RemoteReleaseType> Release_RetrieveTypes(string project_id)
        {
            //Make sure the user has been validated and is a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveTypes");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                //Get the userId and initialize the session
                int? loginUserId = AuthenticatedUserId;

                // A caller can be authenticated and still have no user ID, so this second check is
                // needed before loginUserId.Value is read below.
                if (loginUserId == null)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveTypes");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //First convert to the strongly typed variables
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

                //Now check that the user is actually a member of the selected project and has access to view release statuses
                ProjectManager projectManager = new ProjectManager();
                // Membership is checked before the permission check so that a non-member gets the
                // project-specific message rather than the generic release-view refusal.
                if (!projectManager.RetrieveForUser(loginUserId.Value).Any(p => p.ProjectId == projectId))
                {
                    //Return an exception saying that the user is not a member of the specified project
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveTypes");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), System.Net.HttpStatusCode.Unauthorized);
                }
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    //Return an exception saying that the user is not authorized to view releases in this project
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveTypes");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, System.Net.HttpStatusCode.Unauthorized);
                }

                //Populate and return the data collections
                ReleaseManager releaseManager = new ReleaseManager();
                ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
                try
                {
                    // The template is resolved once, before the loop, because every type in the
                    // project shares it; each type's workflow is then looked up against this same
                    // template.
                    int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                    // Types come from the release manager without a project filter, so the list of
                    // types is the same for every project; only the WorkflowId values differ
                    // between templates.
                    List<ReleaseType> types = releaseManager.RetrieveTypes();
                    List<RemoteReleaseType> returnList = new List<RemoteReleaseType>();
                    foreach (ReleaseType type in types)
                    {
                        RemoteReleaseType remoteReleaseType = new RemoteReleaseType();
                        PopulationFunctions.PopulateReleaseType(remoteReleaseType, type);
                        returnList.Add(remoteReleaseType);
                        // WorkflowId is set after the object was added to the list; this still
                        // shows up in the returned data because the list holds a reference to the
                        // same object.
                        remoteReleaseType.WorkflowId = releaseWorkflowManager.Workflow_GetForReleaseType(templateId, type.ReleaseTypeId);
                    }
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveTypes");
                    Logger.Flush();
                    return returnList;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveTypes", exception);
                    // ConvertExceptions turns business exceptions into a form that can be sent
                    // back over the service; the original exception is logged first so its details
                    // are kept.
                    throw ConvertExceptions(exception);
                }
            }
        }

        /// <summary>
        /// Retrieves all the workflow transitions for a particular release type, input release status
        /// and user's role/ownership amount
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_type_id">The ID of the release type</param>
        /// <param name="release_status_id">The ID of the release status</param>
        /// <param name="is_creator">Is the user the creator of the release?</param>
        /// <param name="is_owner">Is the user the owner of the release</param>
        /// <returns>List of transitions</returns>
        public List<RemoteWorkflowTransition> Release_RetrieveWorkflowTransitions(string project_id, string release_type_id, string release_status_id, string is_creator, string is_owner)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveWorkflowTransitions";

            //Make sure the user has been validated and is a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                //Get the userId and initialize the session
                int? loginUserId = AuthenticatedUserId;

                // A caller can be authenticated and still have no user ID, so this second check is
                // needed before loginUserId.Value is read below.
                if (loginUserId == null)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //First convert to the strongly typed variables
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                // All IDs and flags are parsed before any authorization, so a malformed value is
                // rejected even when the user is not a member of the project.
                int releaseTypeId = RestUtils.ConvertToInt32(release_type_id, "release_type_id");
                int releaseStatusId = RestUtils.ConvertToInt32(release_status_id, "release_status_id");
                bool isCreator = RestUtils.ConvertToBoolean(is_creator, "is_creator");
                bool isOwner = RestUtils.ConvertToBoolean(is_owner, "is_owner");

                //Now check that the user is actually a member of the selected project and has access to view release statuses
                ProjectManager projectManager = new ProjectManager();
                if (!projectManager.RetrieveForUser(loginUserId.Value).Any(p => p.ProjectId == projectId))
                {
                    //Return an exception saying that the user is not a member of the specified project
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), System.Net.HttpStatusCode.Unauthorized);
                }
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    //Return an exception saying that the user is not authorized to view this project
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, System.Net.HttpStatusCode.Unauthorized);
                }

                //Populate and return the data collections
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                List<RemoteWorkflowTransition> returnList = new List<RemoteWorkflowTransition>();

                //Need a ProjectRoleId
                int projectRoleId = projectManager.RetrieveUserMembershipById(projectId, loginUserId.Value).ProjectRoleId;

                ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
                // Resolves the workflow from the project's template and the release type, so two
                // projects on different templates can return different transitions for the same
                // type and status IDs.
                int workflowId = releaseWorkflowManager.Workflow_GetForReleaseType(templateId, releaseTypeId);
                // Only transitions leaving the given input status are returned, filtered by role
                // and by the caller-supplied creator and owner flags; an empty list is returned
                // when none match.
                List<ReleaseWorkflowTransition> workflowTransitions = releaseWorkflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, releaseStatusId, projectRoleId, isCreator, isOwner);
                // Unlike the statuses and types calls, this loop has no try/catch, so any
                // exception from the workflow lookups reaches the client without going through
                // ConvertExceptions.
                foreach (ReleaseWorkflowTransition workflowTransition in workflowTransitions)
                {
                    RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                    PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                    returnList.Add(remoteWorkflowTransition);
                }

                return returnList;
            }
        }

        /// <summary>
        /// Retrieves all the fields that need to be modified for a particular release type and status
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_type_id">The ID of the release type</param>
        /// <param name="release_status_id">The ID of the release status</param>
        /// <returns>List of fields</returns>
        public List<RemoteWorkflowField> Release_RetrieveWorkflowFields(string project_id, string release_type_id, string release_status_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveWorkflowFields";

            //Make sure the user has been validated and is a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                //Get the userId and initialize the session
                int? loginUserId = AuthenticatedUserId;

                if (loginUserId == null)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //First convert to the strongly typed variables
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                // Both IDs are parsed before authorization, so a malformed value is rejected even
                // for a user who has no access to the project.
                int releaseTypeId = RestUtils.ConvertToInt32(release_type_id, "release_type_id");
                int releaseStatusId = RestUtils.ConvertToInt32(release_status_id, "release_status_id");

                //Now check that the user is actually a member of the selected project and has access to view release statuses
                ProjectManager projectManager = new ProjectManager();
                if (!projectManager.RetrieveForUser(loginUserId.Value).Any(p => p.ProjectId == projectId))
                {
                    //Return an exception saying that the user is not a member of the specified project
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), System.Net.HttpStatusCode.Unauthorized);
                }
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    //Return an exception saying that the user is not authorized to view this project
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, System.Net.HttpStatusCode.Unauthorized);
                }

                //Populate and return the data collections
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                List<RemoteWorkflowField> returnList = new List<RemoteWorkflowField>();
                ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
                // The workflow depends on the project's template, so field states for the same
                // type and status can differ between projects.
                int workflowId = releaseWorkflowManager.Workflow_GetForReleaseType(templateId, releaseTypeId);
                // Returns the field states recorded for this status in the resolved workflow; with
                // no entries the result is an empty list.
                List<ReleaseWorkflowField> workflowFields = releaseWorkflowManager.Workflow_RetrieveFieldStates(workflowId, releaseStatusId);
                foreach (ReleaseWorkflowField workflowField in workflowFields)
                {
                    RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                    PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, workflowField);
                    returnList.Add(remoteWorkflowField);
                }

                return returnList;
            }
        }

        /// <summary>
        /// Retrieves all the custom properties that need to be modified for a particular release type and status
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_type_id">The ID of the release type</param>
        /// <param name="release_status_id">The ID of the release status</param>
        /// <returns>List of custom properties</returns>
        public List<RemoteWorkflowCustomProperty> Release_RetrieveWorkflowCustomProperties(string project_id, string release_type_id, string release_status_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_RetrieveWorkflowCustomProperties";

            //Make sure the user has been validated and is a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                //Get the userId and initialize the session
                int? loginUserId = AuthenticatedUserId;

                if (loginUserId == null)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //First convert to the strongly typed variables
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                int releaseTypeId = RestUtils.ConvertToInt32(release_type_id, "release_type_id");
                int releaseStatusId = RestUtils.ConvertToInt32(release_status_id, "release_status_id");

                //Now check that the user is actually a member of the selected project and has access to view release statuses
                ProjectManager projectManager = new ProjectManager();
                if (!projectManager.RetrieveForUser(loginUserId.Value).Any(p => p.ProjectId == projectId))
                {
                    //Return an exception saying that the user is not a member of the specified project
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), System.Net.HttpStatusCode.Unauthorized);
                }
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    //Return an exception saying that the user is not authorized to view this project
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, System.Net.HttpStatusCode.Unauthorized);
                }

                //Populate and return the data collections
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                List<RemoteWorkflowCustomProperty> returnList = new List<RemoteWorkflowCustomProperty>();
                ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
                // The workflow depends on the project's template, so custom property states for
                // the same type and status can differ between projects.
                int workflowId = releaseWorkflowManager.Workflow_GetForReleaseType(templateId, releaseTypeId);
                // Returns the custom property states recorded for this status in the resolved
                // workflow; with no entries the result is an empty list.
                List<ReleaseWorkflowCustomProperty> workflowCustomProperties = releaseWorkflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, releaseStatusId);
                foreach (ReleaseWorkflowCustomProperty workflowCustomProperty in workflowCustomProperties)
                {
                    RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new RemoteWorkflowCustomProperty();
                    PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty);
                    returnList.Add(remoteWorkflowCustomProperty);
                }

                return returnList;
            }
        }

        /// <summary>
        /// Adds a test mapping to a release
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release</param>
        /// <param name="testCaseIds">List of test case IDs</param>
        public void Release_AddTestMapping(string project_id, string release_id, int[] testCaseIds)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_AddTestMapping");

            //Make sure the user has been validated and is a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_AddTestMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                //Get the userId and initialize the session
                int? loginUserId = AuthenticatedUserId;

                if (loginUserId == null)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_AddTestMapping");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //Make sure we have data to insert
                if (testCaseIds == null || testCaseIds.Length < 1)
                {
                    // An empty or null list returns before project_id and release_id are parsed or
                    // permissions are checked, so malformed IDs are not reported when there is
                    // nothing to add.
                    return;
                }

                //First convert to the strongly typed variables
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
                int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");

                //Now check that the user is actually a member of the selected project and has access to edit release test mappings
                ProjectManager projectManager = new ProjectManager();
                if (!projectManager.RetrieveForUser(loginUserId.Value).Any(p => p.ProjectId == projectId))
                {
                    //Return an exception saying that the user is not a member of the specified project
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_AddTestMapping");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), System.Net.HttpStatusCode.Unauthorized);
                }
                // Linking test cases to a release needs Edit permission on test cases rather than
                // on releases, so a user who can only edit releases is refused here.
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
                {
                    //Return an exception saying that the user is not authorized to edit test case in this project
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_AddTestMapping");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, System.Net.HttpStatusCode.Unauthorized);
                }

                //Trap any database primary key/integrity constraint exceptions
                try
                {
                    TestCaseManager testCaseManager = new TestCaseManager();
                    // All test case IDs are passed in one call, and the releaseId is not checked
                    // against the project in this method.
                    testCaseManager.AddToRelease(projectId, releaseId, testCaseIds.ToList());
                }
                catch (EntityConstraintViolationException)
                {
                    //This means that one of the test cases was already mapped to the release
                    //We can happily ignore
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_AddTestMapping", exception);
                    Logger.Flush();
                    // The rethrow keeps the original exception and stack trace, and unlike the
                    // read methods this is not passed through ConvertExceptions.
                    throw;
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_AddTestMapping");
            Logger.Flush();
        }

        /// <summary>
        /// Counts the number of releases matching a search criteria
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteFilters">Any filters we have</param>
        /// <returns>The count</returns>
        public long Release_Count(string project_id, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Count");

            //Make sure the user has been validated and is a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Count");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                //Get the userId and initialize the session
                int? loginUserId = AuthenticatedUserId;

                if (loginUserId == null)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Count");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }

                //First convert to the strongly typed variables
                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

                //Now check that the user is actually a member of the selected project and has access to view releases
                ProjectManager projectManager = new ProjectManager();
                if (!projectManager.RetrieveForUser(loginUserId.Value).Any(p => p.ProjectId == projectId))
                {
                    //Return an exception saying that the user is not a member of the specified project
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Count");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), System.Net.HttpStatusCode.Unauthorized);
                }
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.View))
                {
                    //Return an exception saying that the user is not authorized to view release in this project
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Count");
                    Logger.Flush();
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewReleases, System.Net.HttpStatusCode.Unauthorized);
                }

                //Populate and return the count
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
                // The -1, 0 and false arguments are fixed values that the caller cannot change;
                // only the project and the filters vary between requests.
                long count = new ReleaseManager().Count(-1, projectId, filters, 0, false);
                // The exit event is logged without a flush on this path, unlike the early-exit
                // paths above.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Release_Count");
                return count;
            }
        }


        /// <summary>
        /// Creates a new release in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteRelease">The new release</param>
        public RemoteRelease Release_Create1(string project_id, RemoteRelease remoteRelease)
        {
            // Delegates with a null second argument, so this overload creates the release through
            // the same code path as Release_Create2 with no value for that parameter.
            return Release_Create2(project_id, null, remoteRelease);
        }
    }
}
