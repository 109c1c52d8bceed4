using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Incident

        /// <summary>
        /// Returns the incidents named in incident_ids that belong to project_id, each with its
        /// custom property values. The caller must be authenticated, a member of the project, and
        /// hold View permission on incidents.
        /// </summary>
        public List<DataObjects.RemoteIncident> Incident_RetrieveByIdList(string project_id, string incident_ids)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveByIdList");

            //First we need to verify if we are running in secure mode and whether the user is authorized
            if (!IsAuthenticated)
            {
                // Flushed before throwing because the exception ends the request here; the same
                // pattern repeats at every early exit.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveByIdList");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the userId as used by the backend (Branonor) - not to be confused with the external (OpenID) UserId
            int? userId = AuthenticatedUserId;
            // Authentication can succeed without a backend user id being resolved, and that case
            // is rejected as well.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveByIdList");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the project Id into an Int32.
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Parse the IDs as a multi-value filter
            MultiValueFilter incidentIds = Rest.RestUtils.ConvertToMultiValueFilter(incident_ids, "incident_ids");

            //Verify that the user is in the project and that they have the necessary permission to view incidents.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // Membership comes from the user's own project list. It is checked before the incident
            // permission, so a non-member gets the not-authorized-for-project message rather than
            // the view-permission one.
            if (projects.Any(p => p.ProjectId == projectId))
            {
                //Make sure they have permission to view incidents in this project
                if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Incident, DataModel.Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveByIdList");
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
                }

                // Only failures after the authorization checks land here. The Unauthorized faults
                // above are thrown outside this try and keep their status.
                try
                {
                    //Get the template id.
                    int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                    //Get the list of incidents.
                    IncidentManager incidentManager = new IncidentManager();
                    Hashtable filters = new Hashtable();
                    filters.Add("IncidentId", incidentIds);
                    // Asks for page 1 with Int32.MaxValue rows so that every incident matching the
                    // id filter comes back in one call and none is cut off by paging. Results are
                    // ordered by LastUpdateDate.
                    List<DataModel.IncidentView> incidents = incidentManager.Retrieve(projectId, "LastUpdateDate", false, 1, Int32.MaxValue, filters);

                    //Lets get the list of custom properties for this artifact
                    List<DataModel.CustomProperty> customProperties = (new CustomPropertyManager()).CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.Incident);

                    //If we get here, the user is authorized.
                    List<DataObjects.RemoteIncident> remoteIncidents = new List<DataObjects.RemoteIncident>();
                    foreach (DataModel.IncidentView incidentView in incidents)
                    {
                        //Make sure the incident belongs to this project
                        if (incidentView.ProjectId == projectId)
                        {
                            DataObjects.RemoteIncident remoteIncident = new DataObjects.RemoteIncident();
                            DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incidentView);
                            // Custom property definitions are loaded once per request from the
                            // project's template and reused for every incident in the loop.
                            DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customProperties);
                            remoteIncidents.Add(remoteIncident);
                        }
                    }

                    //Log and return
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveByIdList");
                    Logger.Flush();
                    return remoteIncidents;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveByIdList", exception);
                    // Any failure while loading or mapping is returned as 400 Bad Request carrying
                    // the exception message.
                    throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveByIdList");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }
        #endregion

        #region Priority
        /// <summary>
        /// Returns the incident priorities of the template used by the project. Membership is
        /// required, but no incident permission is checked.
        /// </summary>
        public List<DataObjects.RemoteIncidentPriority> Incident_RetrievePriorities(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrievePriorities");

            //First we need to verify if we are running in secure mode and whether the user is authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the userId as used by the backend (Branonor) - not to be confused with the external (OpenID) UserId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the project Id into an Int32.
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user is in the project.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (projects.Any(p => p.ProjectId == projectId))
            {
                try
                {
                    //Get the template id.
                    int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                    //Get the priorities
                    IncidentManager incidentManager = new IncidentManager();
                    // Priorities are read per template, not per project, so projects that share a
                    // template get the same list.
                    List<DataModel.IncidentPriority> incidentPriorities = incidentManager.RetrieveIncidentPriorities(projectTemplateId, true);

                    List<DataObjects.RemoteIncidentPriority> remoteIncidentPriorities = new List<DataObjects.RemoteIncidentPriority>();
                    foreach (DataModel.IncidentPriority dataItem in incidentPriorities)
                    {
                        DataObjects.RemoteIncidentPriority remoteItem = new DataObjects.RemoteIncidentPriority();
                        // The item is added before its fields are set. The list holds the same
                        // object, so the values filled in below still appear in the result.
                        remoteIncidentPriorities.Add(remoteItem);
                        remoteItem.PriorityId = dataItem.PriorityId;
                        remoteItem.Name = dataItem.Name;
                        remoteItem.Color = dataItem.Color;
                        remoteItem.Active = dataItem.IsActive;
                    }

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrievePriorities");
                    Logger.Flush();
                    return remoteIncidentPriorities;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrievePriorities", exception);
                    Logger.Flush();
                    // Rethrows the original exception with its stack, so the caller does not get
                    // the 400 wrapper used by Incident_RetrieveByIdList.
                    throw;
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }
        #endregion

        #region Types

        /// <summary>
        /// Returns the incident types of the project's template, including each type's workflow id.
        /// Membership is required, but no incident permission is checked.
        /// </summary>
        public List<DataObjects.RemoteIncidentType> Incident_RetrieveTypes(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveTypes");

            //First we need to verify if we are running in secure mode and whether the user is authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the userId as used by the backend (Branonor) - not to be confused with the external (OpenID) UserId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the project Id into an Int32.
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user is in the project.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (projects.Any(p => p.ProjectId == projectId))
            {
                try
                {
                    //Get the template id.
                    int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                    //Get the types
                    IncidentManager incidentManager = new IncidentManager();
                    // The true passed here is also used by Incident_RetrievePriorities; the
                    // workflow lookups below pass false, so the two lists are not guaranteed to
                    // match.
                    List<DataModel.IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, true);

                    List<DataObjects.RemoteIncidentType> remoteIncidentTypes = new List<DataObjects.RemoteIncidentType>();
                    foreach (DataModel.IncidentType dataItem in incidentTypes)
                    {
                        DataObjects.RemoteIncidentType remoteItem = new DataObjects.RemoteIncidentType();
                        remoteIncidentTypes.Add(remoteItem);
                        remoteItem.IncidentTypeId = dataItem.IncidentTypeId;
                        remoteItem.Name = dataItem.Name;
                        remoteItem.Risk = dataItem.IsRisk;
                        remoteItem.Issue = dataItem.IsIssue;
                        remoteItem.Active = dataItem.IsActive;
                        remoteItem.WorkflowId = dataItem.WorkflowId;
                    }

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveTypes");
                    Logger.Flush();
                    return remoteIncidentTypes;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveTypes", exception);
                    Logger.Flush();
                    // Original exception is rethrown unchanged, as in Incident_RetrievePriorities.
                    throw;
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }
        #endregion

        #region Default Status/Type

        /// <summary>
        /// Returns the status that the project's template marks as the default.
        /// </summary>
        public DataObjects.RemoteIncidentStatus Incident_RetrieveDefaultStatus(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultStatus");

            //First we need to verify if we are running in secure mode and whether the user is authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultStatus");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the userId as used by the backend (Branonor) - not to be confused with the external (OpenID) UserId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultStatus");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the project Id into an Int32.
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user is in the project.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (projects.Any(p => p.ProjectId == projectId))
            {
                try
                {
                    //Get the template id.
                    int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                    //Get the status
                    IncidentManager incidentManager = new IncidentManager();
                    // The status is read without a null check, so any failure here is raised by
                    // the catch below as the original exception.
                    DataModel.IncidentStatus incidentStatus = incidentManager.IncidentStatus_RetrieveDefault(projectTemplateId);

                    //Populate the status object and return
                    DataObjects.RemoteIncidentStatus remoteIncidentStatus = new DataObjects.RemoteIncidentStatus();
                    remoteIncidentStatus.IncidentStatusId = incidentStatus.IncidentStatusId;
                    remoteIncidentStatus.Name = incidentStatus.Name;
                    remoteIncidentStatus.Open = incidentStatus.IsOpenStatus;
                    remoteIncidentStatus.Active = incidentStatus.IsActive;

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultStatus");
                    Logger.Flush();
                    return remoteIncidentStatus;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultStatus", exception);
                    Logger.Flush();
                    throw;
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultStatus");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Returns the project template's default incident type with its flags and workflow id.
        /// </summary>
        public DataObjects.RemoteIncidentType Incident_RetrieveDefaultType(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultType");

            //First we need to verify if we are running in secure mode and whether the user is authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultType");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the userId as used by the backend (Branonor) - not to be confused with the external (OpenID) UserId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultType");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the project Id into an Int32.
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user is in the project.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (projects.Any(p => p.ProjectId == projectId))
            {
                try
                {
                    //Get the template id.
                    int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                    //Get the type
                    IncidentManager incidentManager = new IncidentManager();
                    // Two steps: the template gives only the default type's id, and the full type
                    // is then loaded by that id.
                    int incidentTypeId = incidentManager.GetDefaultIncidentType(projectTemplateId);
                    DataModel.IncidentType incidentType = incidentManager.RetrieveIncidentTypeById(incidentTypeId);

                    //Populate the type object and return
                    DataObjects.RemoteIncidentType remoteIncidentType = new DataObjects.RemoteIncidentType();
                    remoteIncidentType.IncidentTypeId = incidentType.IncidentTypeId;
                    remoteIncidentType.Name = incidentType.Name;
                    remoteIncidentType.Risk = incidentType.IsRisk;
                    remoteIncidentType.Issue = incidentType.IsIssue;
                    remoteIncidentType.Active = incidentType.IsActive;
                    remoteIncidentType.WorkflowId = incidentType.WorkflowId;

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultType");
                    Logger.Flush();
                    return remoteIncidentType;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultType", exception);
                    Logger.Flush();
                    throw;
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveDefaultType");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }
        #endregion

        #region Workflow

        /// <summary>
        /// Returns the workflow transitions that lead out of the given status for the given type.
        /// They are filtered by the caller's project role and by the detector and owner flags
        /// supplied by the client.
        /// </summary>
        public List<DataObjects.RemoteWorkflowTransition> Incident_RetrieveWorkflowTransitions(string project_id, string incident_type_id, string incident_status_id, string is_detector, string is_owner)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowTransitions");

            //First we need to verify if we are running in secure mode and whether the user is authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the userId as used by the backend (Branonor) - not to be confused with the external (OpenID) UserId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the project Id into an Int32. 
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Parse the incident type and status ID's
            int incidentTypeId = Rest.RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = Rest.RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");

            //Parse the two scenario variables
            bool isDetector = Rest.RestUtils.ConvertToBoolean(is_detector, "is_detector");
            bool isOwner = Rest.RestUtils.ConvertToBoolean(is_owner, "is_owner");

            //Verify that the user is in the project.
            ProjectManager projectManager = new ProjectManager();

            //Get the template id.
            int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

            // Membership is checked only here, after the template for project_id has already been
            // looked up.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (projects.Any(p => p.ProjectId == projectId))
            {
                List<DataObjects.RemoteWorkflowTransition> remoteWorkflowTransitions = new List<DataObjects.RemoteWorkflowTransition>();

                //We need to get the project role for the user
                ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
                if (projectUser == null)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowTransitions");
                    Logger.Flush();
                    throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                }
                // The role id is passed to the workflow lookup as the initiating role.
                int initiatorProjectRoleId = projectUser.ProjectRoleId;

                //Now we need to get the workflow id of the incident type
                int workflowId = -1;
                // Passes false here, unlike the true in Incident_RetrieveTypes.
                List<DataModel.IncidentType> incidentTypes = (new IncidentManager()).RetrieveIncidentTypes(projectTemplateId, false);
                // The loop ends at the first matching type, because the match makes workflowId no
                // longer negative.
                for (int i = 0; i < incidentTypes.Count && workflowId < 0; i++)
                {
                    if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                    {
                        workflowId = incidentTypes[i].WorkflowId;
                    }
                }

                //Get the transitions
                WorkflowManager workflowManager = new WorkflowManager();
                // Transitions are looked up by workflow and input status. Role, detector and owner
                // then narrow the set the user may perform.
                List<DataModel.WorkflowTransition> dataWorkflowTransitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, incidentStatusId, initiatorProjectRoleId, isDetector, isOwner);
                foreach (DataModel.WorkflowTransition dataWorkflowTransition in dataWorkflowTransitions)
                {
                    DataObjects.RemoteWorkflowTransition remoteWorkflowTransition = new DataObjects.RemoteWorkflowTransition();
                    DataObjects.PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, dataWorkflowTransition);

                    //Add to the list
                    remoteWorkflowTransitions.Add(remoteWorkflowTransition);
                }

                // An empty list means no transition is open to this role and scenario from this
                // status.
                return remoteWorkflowTransitions;
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Returns the field states for the given status in the workflow of the given incident
        /// type. Membership is required, but no incident permission is checked.
        /// </summary>
        public List<DataObjects.RemoteWorkflowField> Incident_RetrieveWorkflowFields(string project_id, string incident_type_id, string incident_status_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowFields");

            //First we need to verify if we are running in secure mode and whether the user is authorized
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the userId as used by the backend (Branonor) - not to be confused with the external (OpenID) UserId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the project Id into an Int32.
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Parse the incident type and status ID's
            int incidentTypeId = Rest.RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = Rest.RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");

            //Verify that the user is in the project.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (projects.Any(p => p.ProjectId == projectId))
            {
                List<DataObjects.RemoteWorkflowField> remoteWorkflowFields = new List<DataObjects.RemoteWorkflowField>();

                try
                {
                    //Get the template id.
                    int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                    //Now we need to get the workflow id of the incident type
                    int workflowId = -1;
                    List<DataModel.IncidentType> incidentTypes = (new IncidentManager()).RetrieveIncidentTypes(projectTemplateId, false);
                    // Ends at the first type whose id matches.
                    for (int i = 0; i < incidentTypes.Count && workflowId < 0; i++)
                    {
                        if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                        {
                            workflowId = incidentTypes[i].WorkflowId;
                        }
                    }

                    //Get the fields
                    WorkflowManager workflowManager = new WorkflowManager();
                    // States are read for one status only, so each status needs its own call.
                    List<DataModel.WorkflowField> dataWorkflowFields = workflowManager.Workflow_RetrieveFieldStates(workflowId, incidentStatusId);
                    foreach (DataModel.WorkflowField dataWorkflowField in dataWorkflowFields)
                    {
                        DataObjects.RemoteWorkflowField remoteWorkflowField = new DataObjects.RemoteWorkflowField();
                        DataObjects.PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, dataWorkflowField);

                        //Add to the list
                        remoteWorkflowFields.Add(remoteWorkflowField);
                    }

                    return remoteWorkflowFields;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowFields", exception);
                    // Failures are turned into 400 Bad Request with the exception message, as in
                    // Incident_RetrieveByIdList.
                    throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }
        #endregion

    }
}
