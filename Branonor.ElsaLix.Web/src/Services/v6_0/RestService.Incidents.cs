using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;
using CustomProperty = Branonor.ElsaLix.DataModel.CustomProperty;
using ProjectRole = Branonor.ElsaLix.DataModel.ProjectRole;
using Resources;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This service exposes REST web-services support for Spira.
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Incidents
        /// <summary>
        /// Retrieves a list of available workflow transitions for a incident
        /// </summary>
        /// <param name="project_id">Id of the project the incident is in</param>
        /// <param name="incident_type_id">ID of the current incident type</param>
        /// <param name="incident_status_id">ID of the current incident status</param>
        /// <param name="is_detector">true if the user is the detector</param>
        /// <param name="is_owner">true if the user is the owner</param>
        /// <returns>List of transitions</returns>
        public List<Services.v6_0.DataObjects.RemoteWorkflowTransition> Incident_RetrieveWorkflowTransitions(string project_id, string incident_type_id, string incident_status_id, string is_detector, string is_owner)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_RetrieveWorkflowTransitions";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // IsAuthenticated alone is not enough. A session without a resolvable user ID is also
            // rejected, because every later check needs the ID.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The conversion helpers are called outside any try block, so a bad value raises
            // whatever fault they throw rather than the 400 used further down.
            int incidentTypeId = RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");
            bool isDetector = RestUtils.ConvertToBoolean(is_detector, "is_detector");
            bool isOwner = RestUtils.ConvertToBoolean(is_owner, "is_owner");

            //Next make sure the user belongs to the selected project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked against the project list before the permission check, so a
            // non-member gets the project-specific message instead of the generic view message.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            // A member still needs View rights on incidents. Both failures return 401, but with
            // different messages.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Lets create a list to hold all of our transitions
            List<Services.v6_0.DataObjects.RemoteWorkflowTransition> remoteWorkflowTransitions = new List<Services.v6_0.DataObjects.RemoteWorkflowTransition>();

            //We need to first of all get the workflow id from the selected incidentTypeId (there are times when the current status will be retyped, like for example, if the incident has been closed and the type was changed, so we need the latest workflow
            //information to get the correct list of transitions that are allowed)
            TemplateManager templateManager = new TemplateManager();
            // Incident types belong to the project's template, not to the project, so the template
            // ID must be resolved first and used for the type lookup.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Now get the project role id for this user and project
            ProjectUserView userView = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // Being in the list of projects for the user does not by itself give a role row, so a
            // missing membership is turned into the same Unauthorized fault as a non-member rather
            // than being dereferenced below.
            if (userView == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = userView.ProjectRoleId;

            //Now get the workflow ID
            int workflowId = -1;
            IncidentManager incidentManager = new IncidentManager();
            List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, false);
            // The loop stops at the first incident type whose ID matches, because the condition
            // also requires workflowId to still be negative. If no type in the template matches,
            // workflowId stays at -1 and is passed on as it is.
            for (int i = 0; i < incidentTypes.Count && workflowId < 0; i++)
            {
                if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                    workflowId = incidentTypes[i].WorkflowId;
            }

            //Use that to get the list of transitions
            WorkflowManager workflowManager = new WorkflowManager();
            // The transitions depend on the workflow of the type as it is now, the current status,
            // and the user's role in this project. The detector and owner flags come straight from
            // the caller's query string and are passed through unchanged.
            List<WorkflowTransition> transitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, incidentStatusId, projectRoleId, isDetector, isOwner);
            foreach (WorkflowTransition transition in transitions)
            {
                Services.v6_0.DataObjects.RemoteWorkflowTransition remoteWorkflowTransition = new Services.v6_0.DataObjects.RemoteWorkflowTransition();
                // Each transition is copied into its own transport object, so the business entity
                // is never returned directly.
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, transition);
                remoteWorkflowTransitions.Add(remoteWorkflowTransition);
            }
            // No exit event is logged on this success path, although the list calls log one before
            // returning.
            return remoteWorkflowTransitions;
        }

        /// <summary>
        /// Retrieves a list of available workflow fields for a incident
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the execution status</param>
        /// <returns>List of fields</returns>
        public List<Services.v6_0.DataObjects.RemoteWorkflowField> Incident_RetrieveWorkflowFields(string project_template_id, string incident_type_id, string incident_status_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_RetrieveWorkflowFields";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming parameters
            int templateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int incidentTypeId = RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");

            //Next make sure the user belongs to the selected project
            if (!new TemplateManager().IsAuthorizedToViewTemplate(userId.Value, templateId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, templateId), HttpStatusCode.Unauthorized);
            }

            //Lets create a list to hold all of our transitions
            List<Services.v6_0.DataObjects.RemoteWorkflowField> remoteWorkflowFields = new List<Services.v6_0.DataObjects.RemoteWorkflowField>();

            try
            {
                //We need to first of all get the workflow id from the selected incidentTypeId (there are times when the current status will be retyped, like for example, if the incident has been closed and the type was changed, so we need the latest workflow
                //information to get the correct list of transitions that are allowed)
                int workflowId = -1;
                IncidentManager incidentManager = new IncidentManager();
                List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(templateId, false);
                // This is the same first-match search as in the transitions call, but over the
                // template given by the caller. An unmatched type leaves workflowId at -1.
                for (int i = 0; i < incidentTypes.Count && workflowId < 0; i++)
                {
                    if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                        workflowId = incidentTypes[i].WorkflowId;
                }

                //Use that to get the list of fields
                WorkflowManager workflowManager = new WorkflowManager();
                // Field states are keyed by workflow and status only. Unlike transitions, no role,
                // detector or owner filter applies here.
                List<WorkflowField> fields = workflowManager.Workflow_RetrieveFieldStates(workflowId, incidentStatusId);
                foreach (WorkflowField field in fields)
                {
                    Services.v6_0.DataObjects.RemoteWorkflowField remoteWorkflowField = new Services.v6_0.DataObjects.RemoteWorkflowField();
                    PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, field);
                    remoteWorkflowFields.Add(remoteWorkflowField);
                }
                return remoteWorkflowFields;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Any failure during lookup or mapping is reported as 400 with the exception's
                // message as the body, after being logged.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a list of available custom workflow properties for a incident
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the incident status</param>
        /// <returns>List of properties</returns>
        public List<Services.v6_0.DataObjects.RemoteWorkflowCustomProperty> Incident_RetrieveWorkflowCustomProperties(string project_template_id, string incident_type_id, string incident_status_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_RetrieveWorkflowCustomProperties";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming parameters
            int templateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int incidentTypeId = RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");

            //Next make sure the user belongs to the selected project
            if (!new TemplateManager().IsAuthorizedToViewTemplate(userId.Value, templateId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, templateId), HttpStatusCode.Unauthorized);
            }

            //Lets create a list to hold all of our transitions
            List<Services.v6_0.DataObjects.RemoteWorkflowCustomProperty> remoteWorkflowCustomProperties = new List<Services.v6_0.DataObjects.RemoteWorkflowCustomProperty>();

            try
            {
                //We need to first of all get the workflow id from the selected incidentTypeId (there are times when the current status will be retyped, like for example, if the incident has been closed and the type was changed, so we need the latest workflow
                //information to get the correct list of transitions that are allowed)
                int workflowId = -1;
                IncidentManager incidentManager = new IncidentManager();
                List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(templateId, false);
                // This is the same first-match lookup as for workflow fields. An unknown type ID
                // leaves workflowId at -1.
                for (int i = 0; i < incidentTypes.Count && workflowId < 0; i++)
                {
                    if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                        workflowId = incidentTypes[i].WorkflowId;
                }

                //Use that to get the list of fields
                WorkflowManager workflowManager = new WorkflowManager();
                // Custom property states are keyed by workflow and status only, with no per-user
                // filtering.
                List<WorkflowCustomProperty> customProperties = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, incidentStatusId);
                foreach (WorkflowCustomProperty customProperty in customProperties)
                {
                    Services.v6_0.DataObjects.RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new Services.v6_0.DataObjects.RemoteWorkflowCustomProperty();
                    PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, customProperty);
                    remoteWorkflowCustomProperties.Add(remoteWorkflowCustomProperty);
                }
                return remoteWorkflowCustomProperties;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves the incidents that the user is assigned to own
        /// </summary>
        /// <returns>List of incidents</returns>
        public List<Services.v6_0.DataObjects.RemoteIncident> Incident_RetrieveForOwner()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_RetrieveForOwner";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // No project or template check applies to this call. It is scoped only by the
            // signed-in user as owner.
            int loggedInUserId = userId.Value;

            try
            {
                //Get the data from the source
                var incidentManager = new IncidentManager();
                // Only open incidents owned by the signed-in user are returned. The two null
                // arguments are passed through as they stand.
                List<IncidentView> artifacts = incidentManager.RetrieveOpenByOwnerId(loggedInUserId, null, null);

                //Now serialize the data.
                List<Services.v6_0.DataObjects.RemoteIncident> remoteArtifacts = new List<Services.v6_0.DataObjects.RemoteIncident>();
                foreach (IncidentView incident in artifacts)
                {
                    var remoteIncident = new Services.v6_0.DataObjects.RemoteIncident();
                    PopulationFunctions.PopulateIncident(remoteIncident, incident);
                    // Custom properties are filled after the standard fields, on the same remote
                    // object.
                    int templateId = new TemplateManager().RetrieveForProject(incident.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteIncident, incident, customProperties);
                    remoteArtifacts.Add(remoteIncident);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteArtifacts;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Unlike the other incident calls, errors here go through ConvertExceptions
                // instead of always becoming a 400 fault.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Gets the count of incidents in the project (for math functions)
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>Count of artifacts</returns>
        public long Incident_Count(string project_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Count";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the currently logged in user is actually a member of the project and has permissions to view this type of artifact
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // Count is only given to project members who hold View rights on incidents, the same
            // gate as the list calls.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Now actually get the data
            //Set up parameters
            IncidentManager incidentManager = new IncidentManager();

            try
            {
                //Get the data from the source
                long count = incidentManager.Count(projectId);
                return count;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves the top 500 most recently created incidents in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of artifacts</returns>
        public List<Services.v6_0.DataObjects.RemoteIncident> Incident_Retrieve1(string project_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Retrieve2";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the currently logged in user is actually a member of the project and has permissions to view this type of artifact
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked first, then View rights, in the same order as the other
            // project-scoped incident calls.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Now actually get the data
            //Set up parameters
            const int startRow = 1;
            const string sortField = "CreationDate";
            IncidentManager incidentManager = new IncidentManager();

            try
            {
                //Get the data from the source
                TemplateManager templateManager = new TemplateManager();
                // Resolving the template inside the try block means a failure here returns a 400
                // fault with its message.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                // The sort field is fixed to CreationDate, and the sort flag is false.
                // Incident_Retrieve2 passes true for the same flag, so the two calls can order
                // results differently.
                List<IncidentView> incidents = incidentManager.Retrieve(projectId, sortField, false, startRow, DEFAULT_PAGINATION_SIZE);

                //Get the template of the results to get the artifact name
                List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);

                //Now serialize the data.
                List<Services.v6_0.DataObjects.RemoteIncident> remoteArtifacts = new List<Services.v6_0.DataObjects.RemoteIncident>();
                foreach (IncidentView incident in incidents)
                {
                    var remoteArtifact = new Services.v6_0.DataObjects.RemoteIncident();
                    PopulationFunctions.PopulateIncident(remoteArtifact, incident);
                    PopulationFunctions.PopulateCustomProperties(remoteArtifact, incident, customProperties);
                    remoteArtifacts.Add(remoteArtifact);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteArtifacts;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a paged list of incidents
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The paging starting row</param>
        /// <param name="number_rows">The number of rows to retrieve</param>
        /// <param name="sort_by">An optional field to sort by (can be null or empty string)</param>
        /// <returns>List of artifacts</returns>
        public List<Services.v6_0.DataObjects.RemoteIncident> Incident_Retrieve2(string project_id, string start_row, string number_rows, string sort_by)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Retrieve2";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Start row and row count are parsed but not range checked here. Zero, negative or
            // very large values go straight to the manager call.
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
            // A null or empty sort_by falls back to CreationDate. Any other value is only trimmed
            // and passed on as a field name, so whitespace-only input becomes an empty string
            // rather than the default.
            string sortField = String.IsNullOrEmpty(sort_by) ? "CreationDate" : sort_by.Trim();

            //Make sure that the currently logged in user is actually a member of the project and has permissions to view this type of artifact
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Now actually get the data
            //Set up parameters.
            var incidentManager = new IncidentManager();

            try
            {
                //Get the data from the source
                TemplateManager templateManager = new TemplateManager();
                // The template is looked up inside the try block, so a project with no template
                // comes back as 400 rather than an unhandled error.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                // The sort flag is true here, and the caller controls the start row and row count,
                // unlike the fixed first page in Incident_Retrieve1.
                List<IncidentView> incidents = incidentManager.Retrieve(projectId, sortField, true, startRow, numberRows);

                //Get the template of the results to get the artifact name
                List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);

                //Now serialize the data.
                List<Services.v6_0.DataObjects.RemoteIncident> remoteArtifacts = new List<Services.v6_0.DataObjects.RemoteIncident>();
                foreach (IncidentView incident in incidents)
                {
                    var remoteArtifact = new Services.v6_0.DataObjects.RemoteIncident();
                    PopulationFunctions.PopulateIncident(remoteArtifact, incident);
                    PopulationFunctions.PopulateCustomProperties(remoteArtifact, incident, customProperties);
                    remoteArtifacts.Add(remoteArtifact);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteArtifacts;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion
    }
}
