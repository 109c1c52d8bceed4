using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using DomainModel = Branonor.ElsaLix.DataModel;
using DataObjects = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using PopulationFunctions = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.PopulationFunctions;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase
    {
        /// <summary>
        /// Gets the total number of releases in a project
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <returns>Count</returns>
        public long Release_Count(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "Release_Count";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                // Unlike the other methods in this class, the log is not flushed before throwing
                // here.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            _ = credentials.UserId;
            //Next make sure we have permission to view the project
            if (!IsAuthorized(credentials, projectId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have permission to view releases
            if (!IsAuthorized(credentials, projectId, DomainModel.Artifact.ArtifactTypeEnum.Release, DomainModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Convert the filters into the hashtable
            Hashtable filterParameters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the data
            ReleaseManager releaseManager = new ReleaseManager();
            // -1 and 0 are passed as fixed arguments alongside the project id and filters. The
            // count is limited only by the project and the filters converted from remoteFilters.
            long releasesCount = releaseManager.Count(-1, projectId, filterParameters, 0, false);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return releasesCount;
        }

        /// <summary>
        /// Retrieves a list of all release statuses
        /// </summary>
        public List<RemoteReleaseStatus> Release_RetrieveStatuses(RemoteCredentials credentials)
        {
            const string METHOD_NAME = "Release_RetrieveStatuses";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // Statuses are shared across projects, so only authentication is required. No project
            // or template check follows.
            _ = credentials.UserId;
            //Release are now generic across projects, no need to specify project id

            //Get the list from the business class
            ReleaseManager releaseManager = new ReleaseManager();

            try
            {
                //Get the statuses
                List<ReleaseStatus> statuses = releaseManager.RetrieveStatuses();

                //Convert to the list defined for this web service
                List<RemoteReleaseStatus> listRemoteReleaseStatus = new List<RemoteReleaseStatus>();
                foreach (ReleaseStatus status in statuses)
                {
                    RemoteReleaseStatus remoteReleaseStatus = new RemoteReleaseStatus();
                    PopulationFunctions.PopulateReleaseStatus(remoteReleaseStatus, status);
                    listRemoteReleaseStatus.Add(remoteReleaseStatus);
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return listRemoteReleaseStatus;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                // Unlike the incident methods, which rethrow the original exception, any failure
                // while loading statuses is logged and then passed through ConvertExceptions
                // before being thrown.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of all release types in a template
        /// </summary>
        /// <param name="projectTemplateId">The id of the template</param>
        public List<RemoteReleaseType> Release_RetrieveTypes(RemoteCredentials credentials, int projectTemplateId)
        {
            const string METHOD_NAME = "Release_RetrieveTypes";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Get the list from the business class
            TemplateManager templateManager = new TemplateManager();
            // The template check comes before any data is loaded, so an unauthorized caller causes
            // no workflow lookups.
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            ReleaseManager releaseManager = new ReleaseManager();
            // A single workflow manager instance is reused for every type in the loop below.
            ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
            try
            {
                //Get the types
                List<ReleaseType> types = releaseManager.RetrieveTypes();

                //Convert to the list defined for this web service
                List<RemoteReleaseType> listRemoteReleaseType = new List<RemoteReleaseType>();
                foreach (ReleaseType type in types)
                {
                    RemoteReleaseType remoteReleaseType = new RemoteReleaseType();
                    PopulationFunctions.PopulateReleaseType(remoteReleaseType, type);
                    listRemoteReleaseType.Add(remoteReleaseType);
                    // The workflow id is looked up for each type within the requested template and
                    // set after the object has been added to the list. The same reference is
                    // updated, so the list entry carries the id. The result costs one workflow
                    // lookup per release type.
                    remoteReleaseType.WorkflowId = releaseWorkflowManager.Workflow_GetForReleaseType(projectTemplateId, type.ReleaseTypeId);
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return listRemoteReleaseType;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                // Errors from loading the types or their workflows are converted the same way as
                // in Release_RetrieveStatuses.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of editable fields on the release workflow for a particular type and status
        /// </summary>
        /// <param name="projectTemplateId">The project template the release type belongs to</param>
        /// <param name="currentTypeId">The id of the release type</param>
        /// <param name="currentStatusId">The id of the current status</param>
        /// <returns>List of workflow fields</returns>
        public List<RemoteWorkflowField> Release_RetrieveWorkflowFields(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            const string METHOD_NAME = "Release_RetrieveWorkflowFields";

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Get the list from the business class
            TemplateManager templateManager = new TemplateManager();
            // Same template authorization as in the other template-level methods.
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Convert to the list defined for this web service
            List<RemoteWorkflowField> listRemoteWorkflowField = new List<RemoteWorkflowField>();

            ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
            // Release types map to a workflow per template through the workflow manager, not
            // through a field on the type as incidents do.
            int workflowId = releaseWorkflowManager.Workflow_GetForReleaseType(projectTemplateId, currentTypeId);

            //Get the workflow field states
            List<ReleaseWorkflowField> fieldStates = releaseWorkflowManager.Workflow_RetrieveFieldStates(workflowId, currentStatusId);

            // Release field states are mapped through the same PopulateWorkflowField used for
            // incidents. An empty list is returned when no states exist.
            foreach (ReleaseWorkflowField fieldState in fieldStates)
            {
                RemoteWorkflowField remoteFieldState = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteFieldState, fieldState);
                listRemoteWorkflowField.Add(remoteFieldState);
            }

            return listRemoteWorkflowField;
        }

        /// <summary>
        /// Processes requests to retrieve the workflow transitions available next for a release
        /// </summary>
        /// <param name="projectId">The id of the project the release type exists in</param>
        /// <param name="currentTypeId">The current type id of the release</param>
        /// <param name="currentStatusId">The current status id of the release</param>
        /// <param name="isCreator">Is the current user the release creator</param>
        /// <param name="isOwner">Is the current user the release owner</param>
        /// <returns>the workflow transitions converted into a list</returns>
        public List<RemoteWorkflowTransition> Release_RetrieveWorkflowTransitions(RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isCreator, bool isOwner)
        {
            const string METHOD_NAME = "Release_RetrieveWorkflowTransitions";

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next make sure we have permission to view the project
            if (!IsAuthorized(credentials, projectId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have permission to view release
            if (!IsAuthorized(credentials, projectId, DomainModel.Artifact.ArtifactTypeEnum.Release, DomainModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Convert to the list defined for this web service
            List<DataObjects.RemoteWorkflowTransition> remoteWorkflowTransitions = new List<RemoteWorkflowTransition>();

            //Get the project manager to get the user's role
            ProjectManager projectManager = new ProjectManager();
            // The role is taken from the membership row. A project member whose row is missing is
            // refused even after passing the permission checks.
            ProjectUserView membershipDataRow = projectManager.RetrieveUserMembershipById(projectId, userId);
            if (membershipDataRow == null)
            {
                //User is not a member
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            int roleId = membershipDataRow.ProjectRoleId;

            //Load the type so we can get the workflow id
            TemplateManager templateManager = new TemplateManager();
            // The template is resolved from the project id because this method, unlike the other
            // release workflow methods, receives a project id.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
            ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
            int workflowId = releaseWorkflowManager.Workflow_GetForReleaseType(projectTemplateId, currentTypeId);

            //Get the workflow transitions
            List<ReleaseWorkflowTransition> workflowTransitions = releaseWorkflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, currentStatusId, roleId, isCreator, isOwner);
            // The order of the result follows the workflow manager. An empty list means no
            // transitions are available from this status for the given role.
            foreach (ReleaseWorkflowTransition workflowTransition in workflowTransitions)
            {
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                remoteWorkflowTransitions.Add(remoteWorkflowTransition);
            }

            return remoteWorkflowTransitions;
        }

        /// <summary>
        /// Retrieves the list of custom property fields on the release workflow for a particular type and status
        /// </summary>
        /// <param name="projectTemplateId">The project template the release type belongs to</param>
        /// <param name="currentTypeId">The id of the release type</param>
        /// <param name="currentStatusId">The id of the current status</param>
        /// <returns>List of workflow fields</returns>
        public List<RemoteWorkflowCustomProperty> Release_RetrieveWorkflowCustomProperties(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            const string METHOD_NAME = "Release_RetrieveWorkflowCustomProperties";

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Get the list from the business class
            TemplateManager templateManager = new TemplateManager();
            // Access to the template is checked using only the user id from the credentials. No
            // project check is made here.
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Convert to the list defined for this web service
            List<RemoteWorkflowCustomProperty> listRemoteWorkflowCustomProperty = new List<RemoteWorkflowCustomProperty>();

            ReleaseWorkflowManager releaseWorkflowManager = new ReleaseWorkflowManager();
            // The workflow is resolved for this template and type before the custom property
            // states for the current status are read.
            int workflowId = releaseWorkflowManager.Workflow_GetForReleaseType(projectTemplateId, currentTypeId);

            //Get the workflow custom properties states
            List<ReleaseWorkflowCustomProperty> customPropertyStates = releaseWorkflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, currentStatusId);
            // An empty list is returned when the workflow has no custom property states for this
            // status.
            foreach (ReleaseWorkflowCustomProperty customPropertyState in customPropertyStates)
            {
                RemoteWorkflowCustomProperty remoteCustomPropertyState = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteCustomPropertyState, customPropertyState);
                listRemoteWorkflowCustomProperty.Add(remoteCustomPropertyState);
            }

            return listRemoteWorkflowCustomProperty;
        }
    }
}
