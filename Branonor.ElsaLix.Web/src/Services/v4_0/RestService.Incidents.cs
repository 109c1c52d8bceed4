using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel.Web;
using System;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
	/// <summary>
	/// Concrete implementation of the REST interface
	/// See the IRestService.cs file for details of the methods exposed
	/// </summary>
	public partial class RestService : RestServiceBase, IRestService
	{
		#region Incidents

        /// <summary>
        /// Retrieves information about a set of incidents based on their IDs
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_ids">The list of incident ids.  Separated by pluses (+)</param>
        /// <returns>A list of incidents</returns>
        public List<RemoteIncident> Incident_RetrieveByIdList(string project_id, string incident_ids)
        {
            //First check that we are authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveByIdList");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveByIdList");
                // The log is flushed before every throw so the exit event is written even though
                // the request ends with a fault.
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A session can count as authenticated but still carry no user ID. Both checks must
            // pass, because the user ID is needed for the membership lookup below.
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveByIdList");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //store the userId in a local variabe to make the code easier to read
            int userId = AuthenticatedUserId.Value;

            //Next we need to see if we have the permissions to view artifacts of this type in the specified project
            //First of all make sure we're a member of the project
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The ID list is parsed before the membership and permission checks. A malformed
            // incident_ids value therefore fails before authorization is evaluated.
            MultiValueFilter filter = RestUtils.ConvertToMultiValueFilter(incident_ids, "incident_ids");
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against every project the user belongs to. A project ID the
            // user is not a member of is rejected with 401, whether or not that project exists.
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveByIdList");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            //Now we need to see if we're authorized to view this type of artifact
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Incident, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveByIdList");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the template
                TemplateManager templateManager = new TemplateManager();
                // Priorities, types, statuses and custom properties are defined on the project's
                // template, not on the project itself. Each method resolves the template ID first
                // for that reason.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                //Retrieve the artifacts
                IncidentManager incidentManager = new IncidentManager();
                Hashtable filters = new Hashtable();
                // The MultiValueFilter is stored under the "IncidentId" key, so the manager
                // matches incidents against the whole parsed ID set rather than a single value.
                filters.Add("IncidentId", filter);
                // Page 1 with int.MaxValue rows returns every incident matching the ID filter in
                // one page, ordered by LastUpdateDate. The request has no paging, so the ID list
                // alone bounds the result size.
                List<IncidentView> artifacts = incidentManager.Retrieve(projectId, "LastUpdateDate", false, 1, int.MaxValue, filters, 0, false);

                //Next retrieve the custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Custom property definitions are fetched once per template and reused for every
                // incident in the loop. This keeps lookups constant no matter how many IDs are
                // requested.
                List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.Incident, false, false, false);

                //We need to convert each artifact into the correct remote artifact data object and return it
                List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
                foreach (IncidentView artifactView in artifacts)
                {
                    // Only incidents whose ProjectId matches the requested project are returned.
                    // IDs that belong to another project are dropped from the result without an
                    // error, so the output can be shorter than the ID list, and is empty if none
                    // match.
                    if (artifactView.ProjectId == projectId)
                    {
                        RemoteIncident remoteArtifact = new RemoteIncident();
                        PopulationFunctions.PopulateIncident(remoteArtifact, artifactView);
                        PopulationFunctions.PopulateCustomProperties(remoteArtifact, artifactView, customPropertyDefinitions);
                        remoteIncidents.Add(remoteArtifact);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveByIdList");
                Logger.Flush();
                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveByIdList", exception);
                // Any exception inside the try, including a template or manager failure, reaches
                // the client as 400 with the exception's message. The error is logged first so the
                // server keeps the full details.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves the available list of incident priorities for a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The list of priorities</returns>
        public List<RemoteIncidentPriority> Incident_RetrievePriorities(string project_id)
        {
            //First check that we are authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrievePriorities");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //store the userId in a local variabe to make the code easier to read
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the incident priorities for this project
                IncidentManager incidentManager = new IncidentManager();
                // The priority list comes from the template, so every project that shares the
                // template gets the same priorities.
                List<IncidentPriority> priorities = incidentManager.RetrieveIncidentPriorities(projectTemplateId, true);

                //Now convert to the remote format
                List<RemoteIncidentPriority> remotePriorities = new List<RemoteIncidentPriority>();
                foreach (IncidentPriority priority in priorities)
                {
                    RemoteIncidentPriority remotePriority = new RemoteIncidentPriority();
                    // The object is added to the list before its fields are set. This works
                    // because the list holds a reference, so the assignments below still show up
                    // in the returned item.
                    remotePriorities.Add(remotePriority);
                    remotePriority.PriorityId = priority.PriorityId;
                    remotePriority.Name = priority.Name;
                    remotePriority.Color = priority.Color;
                    // The Active flag is copied through, so callers can tell inactive priorities
                    // apart from the ones still in use.
                    remotePriority.Active = priority.IsActive;
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrievePriorities");
                Logger.Flush();
                return remotePriorities;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrievePriorities", exception);
                Logger.Flush();
                // A bare throw rethrows the original exception with its stack trace intact, after
                // the error has been logged and flushed.
                throw;
            }
        }

        /// <summary>
        /// Retrieves the available list of incident types for a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The list of incident types</returns>
        public List<RemoteIncidentType> Incident_RetrieveTypes(string project_id)
        {
            //First check that we are authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveTypes");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //store the userId in a local variabe to make the code easier to read
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the incident types for this project
                IncidentManager incidentManager = new IncidentManager();
                // Types come from the template. Each type carries the WorkflowId that the workflow
                // endpoints below use to find transitions and field rules.
                List<IncidentType> types = incidentManager.RetrieveIncidentTypes(projectTemplateId, true);

                //Now convert to the remote format
                List<RemoteIncidentType> remoteTypes = new List<RemoteIncidentType>();
                foreach (IncidentType type in types)
                {
                    RemoteIncidentType remoteType = new RemoteIncidentType();
                    remoteTypes.Add(remoteType);
                    remoteType.IncidentTypeId = type.IncidentTypeId;
                    remoteType.Name = type.Name;
                    remoteType.Risk = type.IsRisk;
                    remoteType.Issue = type.IsIssue;
                    remoteType.Active = type.IsActive;
                    remoteType.WorkflowId = type.WorkflowId;
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveTypes");
                Logger.Flush();
                return remoteTypes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveTypes", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves the default (system) status
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The default status</returns>
        public RemoteIncidentStatus Incident_RetrieveDefaultStatus(string project_id)
        {
            //First check that we are authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultStatus");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultStatus");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultStatus");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //store the userId in a local variabe to make the code easier to read
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultStatus");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the incident status for this project
                IncidentManager incidentManager = new IncidentManager();
                // The default status is looked up per template and mapped field by field. Open
                // tells callers whether incidents in this status count as open.
                IncidentStatus status = incidentManager.IncidentStatus_RetrieveDefault(projectTemplateId);

                //Now convert to the remote format
                RemoteIncidentStatus remoteStatus = new RemoteIncidentStatus();
                remoteStatus.IncidentStatusId = status.IncidentStatusId;
                remoteStatus.Name = status.Name;
                remoteStatus.Open = status.IsOpenStatus;
                remoteStatus.Active = status.IsActive;

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultStatus");
                Logger.Flush();
                return remoteStatus;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultStatus", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves the the default incident type
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The default type</returns>
        public RemoteIncidentType Incident_RetrieveDefaultType(string project_id)
        {
            //First check that we are authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultType");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultType");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultType");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //store the userId in a local variabe to make the code easier to read
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultType");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the incident types for this project
                IncidentManager incidentManager = new IncidentManager();
                // Finding the default type takes two steps: first get its ID for the template,
                // then load the full type so it can be mapped like the entries from
                // Incident_RetrieveTypes.
                int incidentTypeId = incidentManager.GetDefaultIncidentType(projectTemplateId);
                IncidentType type = incidentManager.RetrieveIncidentTypeById(incidentTypeId);

                //Now convert to the remote format
                RemoteIncidentType remoteType = new RemoteIncidentType();
                remoteType.IncidentTypeId = type.IncidentTypeId;
                remoteType.Name = type.Name;
                remoteType.Risk = type.IsRisk;
                remoteType.Issue = type.IsIssue;
                remoteType.Active = type.IsActive;
                remoteType.WorkflowId = type.WorkflowId;

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultType");
                Logger.Flush();
                return remoteType;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveDefaultType", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves the workflow transitions for an incident
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the incident status</param>
        /// <param name="is_detector">Are we the detector for the incident or not?</param>
        /// <param name="is_owner">Are we the owner for the incident or not?</param>
        /// <returns>The list of possible next status</returns>
        public List<RemoteWorkflowIncidentTransition> Incident_RetrieveWorkflowTransitions(string project_id, string incident_type_id, string incident_status_id, string is_detector, string is_owner)
        {
            //First check that we are authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowTransitions");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //store the userId in a local variabe to make the code easier to read
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The type and status IDs are parsed as given and are not checked against the template
            // here. An unknown type simply leaves no matching workflow in the loop below.
            int incidentTypeId = RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");
            // The detector and owner flags come from the caller. The server does not derive them
            // from the incident, and they decide which detector-only or owner-only transitions are
            // returned.
            bool isDetector = RestUtils.ConvertToBoolean(is_detector, "is_detector");
            bool isOwner = RestUtils.ConvertToBoolean(is_owner, "is_owner");

            //Retrieve the template
            TemplateManager templateManager = new TemplateManager();
            // In this method the template lookup runs before the membership check and outside any
            // try block. A failure here propagates as-is instead of being wrapped into a 400
            // fault.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Make sure we're a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            List<RemoteWorkflowIncidentTransition> remoteTransitions = new List<RemoteWorkflowIncidentTransition>();

            //Get the user's project role
            DataModel.ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId);
            // Project membership was already confirmed above. This second lookup is needed to get
            // the user's role, and a null membership is still turned into 401 rather than left to
            // fail on the next line.
            if (projectUserView == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            // The role ID limits the transitions to those the user's project role is allowed to
            // execute.
            int projectRoleId = projectUserView.ProjectRoleId;

            //Get the workflow ID that we need
            int workflowId = -1;
            IncidentManager incidentManager = new IncidentManager();
            // The false flag differs from the true used by Incident_RetrieveTypes. The same flag
            // is used in Incident_RetrieveWorkflowFields, so both methods resolve the type to its
            // workflow in the same way.
            List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, false);
            // The loop stops at the first type whose ID matches. If no type in the template
            // matches, workflowId stays -1 and is passed on unchanged.
            for (int i = 0; i < incidentTypes.Count && workflowId < 0; i++)
            {
                if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                {
                    workflowId = incidentTypes[i].WorkflowId;
                }
            }

            //Now get all transitions for the current status (based on the user's rights and the project's settings)
            WorkflowManager workflowManager = new WorkflowManager();
            // Only transitions that start from the given status are returned, filtered by role,
            // detector and owner. An empty list means no move from this status is open to this
            // caller.
            List<WorkflowTransition> transitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, incidentStatusId, projectRoleId, isDetector, isOwner);

            //Now convert to a remote list for serialization
            foreach (WorkflowTransition workflowTransition in transitions)
            {
                RemoteWorkflowIncidentTransition transition = new RemoteWorkflowIncidentTransition();
                transition.ExecuteByDetector = workflowTransition.IsExecuteByDetector;
                transition.ExecuteByOwner = workflowTransition.IsExecuteByOwner;
                transition.IncidentStatusId_Input = workflowTransition.InputIncidentStatusId;
                // The input and output status names are read through the InputStatus and
                // OutputStatus objects on each transition. These objects must be populated by the
                // workflow manager or the mapping fails.
                transition.IncidentStatusName_Input = workflowTransition.InputStatus.Name;
                transition.IncidentStatusId_Output = workflowTransition.OutputIncidentStatusId;
                transition.IncidentStatusName_Output = workflowTransition.OutputStatus.Name;
                transition.Name = workflowTransition.Name;
                transition.TransitionId = workflowTransition.WorkflowTransitionId;
                transition.WorkflowId = workflowTransition.WorkflowId;
                // Each transition keeps its own WorkflowId and status IDs, so a client can match
                // it back to the type's workflow and to the status list.
                remoteTransitions.Add(transition);
            }

            return remoteTransitions;
        }

        /// <summary>
        /// Retrieves the rules processed for an incident (by type &amp; current status)
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the incident status</param>
        /// <returns>The list of fields and their rules</returns>
        public List<RemoteWorkflowIncidentFields> Incident_RetrieveWorkflowFields(string project_id, string incident_type_id, string incident_status_id)
        {
            //First check that we are authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowFields");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //store the userId in a local variabe to make the code easier to read
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentTypeId = RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");

            //Retrieve the template
            TemplateManager templateManager = new TemplateManager();
            // As in the transitions method, the template lookup runs before the membership check
            // and outside the try block below.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Make sure we're a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            // The list is created before the try. If the workflow has no field rules for this
            // status, the result is an empty list rather than an error.
            List<RemoteWorkflowIncidentFields> fields = new List<RemoteWorkflowIncidentFields>();

            try
            {
                //Get the workflow ID that we need
                int workflowId = -1;
                IncidentManager incidentManager = new IncidentManager();
                List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, false);
                // This is the same first-match lookup as in the transitions method. An incident
                // type that is not in the template leaves workflowId at -1.
                for (int i = 0; i < incidentTypes.Count && workflowId < 0; i++)
                {
                    if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                    {
                        workflowId = incidentTypes[i].WorkflowId;
                    }
                }

                //Get the list of fields with their workflow states
                WorkflowManager workflowManager = new WorkflowManager();
                // Field states are looked up per workflow and per status. The same type in a
                // different status can return different rules.
                List<WorkflowField> workflowFields = workflowManager.Workflow_RetrieveFieldStates(workflowId, incidentStatusId);

                //Now we need to convert the fields to the remote format
                foreach (WorkflowField workflowField in workflowFields)
                {
                    // Each workflow field is mapped through the RemoteWorkflowIncidentFields
                    // constructor, so the set of fields exposed is decided by that data object.
                    fields.Add(new RemoteWorkflowIncidentFields(workflowField));
                }

                return fields;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowFields", exception);
                // Failures while resolving the workflow or its fields are logged and returned as
                // 400 with the exception's message, matching Incident_RetrieveByIdList.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion
	}
}
