using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Web.Security;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using System.Net;
using System.Net.Mail;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Implements the REST-JSON v4.0 web service
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Workflow Methods
        /// <summary>
        /// Retrieves the workflow-controlled custom property information for a specific Project, Incident Type and Incident Status
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the incident status</param>
        /// <returns>A list of the workflow custom properties</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the user is not an authorized member of that project</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">Thrown if any other exception occurs</exception>
        /// <example>POST /incidents/workflow?incident_type_id={id}&incident_status_id={id}</example>
        public List<RemoteWorkflowIncidentCustomProperties> Incident_RetrieveWorkflowCustomProperties(string project_id, string incident_type_id, string incident_status_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveWorkflowCustomProperties";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user_id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentTypeId = RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");

            //Make sure that the user is actually a authortized member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            List<RemoteWorkflowIncidentCustomProperties> remoteWorkflows = new List<RemoteWorkflowIncidentCustomProperties>();
            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Need to find the workflow id
                int workflowId = -1;
                IncidentManager incidentManager = new IncidentManager();
                List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, false);
                for (int i = 0; i < incidentTypes.Count && workflowId < 0; i++)
                {
                    if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                    {
                        workflowId = incidentTypes[i].WorkflowId;
                    }
                }

                //Retrieve the workflow controlled custom properties
                WorkflowManager workflowManager = new WorkflowManager();
                List<WorkflowCustomProperty> dataRows = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, incidentStatusId);

                //Loop through each row and convert to the actual data object
                foreach (WorkflowCustomProperty cp in dataRows)
                {
                    remoteWorkflows.Add(new RemoteWorkflowIncidentCustomProperties(cp));
                }

                return remoteWorkflows;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion

        #region Incidents Methods
        /// <summary>
        /// Retrieves a count of the number of incidents in the specified project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The number of incidents</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the user is not an authorized member of that project</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">Thrown if any other exception occurs</exception>
        /// <example>POST /incidents/count</example>
        public Int64 Incident_Count(string project_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Count";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user_id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the user is actually a authortized member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have sufficient permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            IncidentManager incidentManager = new IncidentManager();
            try
            {
                return incidentManager.Count(projectId, null);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a list of the most recent incidents in a project - sorted by CreationDate descending
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>A list of values of the incidents</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the user is not an authorized member of that project</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">Thrown if any other exception occurs</exception>
        /// <example>POST /incidents</example>
        public List<RemoteIncident> Incident_Retrieve1(string project_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Retrieve2";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user_id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the user is actually a authortized member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have sufficient permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            IncidentManager incidentManager = new IncidentManager();
            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                List<IncidentView> incidents = incidentManager.Retrieve(projectId, "CreationDate", false, 1, DEFAULT_PAGINATION_SIZE);

                //Get the custom property definitions
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident);

                //Return these as the REST data objects
                List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
                foreach (IncidentView incident in incidents)
                {
                    RemoteIncident remoteIncident = new RemoteIncident();
                    DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incident);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, incident, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a list of the most recent incidents in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The row number of results to start at (1+)</param>
        /// <param name="number_rows">The maximum number of rows to return</param>
        /// <param name="sort_by">The field to sort by</param>
        /// <returns>A list of values of the incidents</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the user is not an authorized member of that project</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">Thrown if any other exception occurs</exception>
        /// <example>POST /incidents?start_row=1&number_rows=10&sort_by=PriorityName</example>
        public List<RemoteIncident> Incident_Retrieve2(string project_id, string  start_row, string number_rows, string sort_by)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Retrieve2";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user_id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
            string sortBy = (string.IsNullOrEmpty(sort_by)) ? "CreationDate" : sort_by.Trim();

            //Make sure that the user is actually a authortized member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have sufficient permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            IncidentManager incidentManager = new IncidentManager();
            try
            {
                //Get the incidents
                List<IncidentView> incidents = incidentManager.Retrieve(projectId, sortBy, true, startRow, numberRows);

                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Get the custom property definitions
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident);

                //Return these as the REST data objects
                List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
                foreach (IncidentView incident in incidents)
                {
                    RemoteIncident remoteIncident = new RemoteIncident();
                    DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incident);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, incident, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a list of the most recently created incidents
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The row number of results to start at (1+)</param>
        /// <param name="number_rows">The maximum number of rows to return</param>
        /// <param name="creation_date">The creation date of the oldest item to include</param>
        /// <returns>A list of values of the incidents</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the user is not an authorized member of that project</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">Thrown if any other exception occurs</exception>
        /// <example>POST /incidents/new?number_rows=10&creation_date=10/20/2010%2008:00:00%20AM</example>
        public List<RemoteIncident> Incident_RetrieveNew(string project_id, string start_row, string number_rows, string creation_date)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_RetrieveNew";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user_id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
            DateTime creationDate = RestUtils.ConvertToDateTime(creation_date, "creation_date");

            //Make sure that the user is actually a authortized member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have sufficient permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            IncidentManager incidentManager = new IncidentManager();
            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Get the incidents
                Hashtable filters = new Hashtable();
                Common.DateRange dateRange = new Common.DateRange();
                dateRange.StartDate = creationDate;
                dateRange.ConsiderTimes = true;
                filters.Add("CreationDate", dateRange);
                List<IncidentView> incidents = incidentManager.Retrieve(projectId, "CreationDate", true, startRow, numberRows, filters);

                //Get the custom property definitions
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident);

                //Return these as the REST data objects
                List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
                foreach (IncidentView incident in incidents)
                {
                    RemoteIncident remoteIncident = new RemoteIncident();
                    DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incident);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, incident, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Adds a list of new comments to a specific incident
        /// </summary>
        /// <param name="project_id">The id of the project the list belongs to</param>
        /// <param name="incident_id">The id of the incident</param>
        /// <returns>The newly created comments</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if one of the passed params is NULL or incorrect</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.BadRequest)">Thrown if any other exception occurs</exception>
        /// <example>POST /incidents/{incident_id}/comments</example>
        public List<RemoteComment> Incident_AddComments(string project_id, string incident_id, List<RemoteComment> remoteComments)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_AddComments";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the user_id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

            //Make sure that the user is actually a authortized member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have sufficient permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Add))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyIncidents, HttpStatusCode.Unauthorized);
            }

            try
            {
                IncidentManager incidentManager = new IncidentManager();

                //Make sure the incident belongs to the correct project
                {
                    Incident incident = incidentManager.RetrieveById(incidentId, false);
                    if (incident.ProjectId != projectId)
                    {
                        throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                    }
                }

                foreach (RemoteComment remoteComment in remoteComments)
                {
                    //Add the incident resolution - and then retrieve its id
                    int commentUserId = userId.Value;
                    if (remoteComment.UserId.HasValue)
                    {
                        commentUserId = remoteComment.UserId.Value;
                    }
                    DateTime creationDate = DateTime.UtcNow;
                    if (remoteComment.CreationDate.HasValue)
                    {
                        creationDate = remoteComment.CreationDate.Value;
                    }
                    remoteComment.CommentId = incidentManager.InsertResolution(incidentId, remoteComment.Text, creationDate, commentUserId, true);
                }
                return remoteComments;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_IncidentNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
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
