/*
 * Exposes REST operations that return an authenticated user's incidents, the incident count of a
 * project, and the workflow custom property states for an incident type and status. Each operation
 * first logs entry and rejects callers with 401 Unauthorized when the request is unauthenticated
 * or carries no user id. It then parses its string arguments through RestUtils, and for
 * project-scoped calls it checks that the requested project is in the user's project list. The
 * count and list calls also require incident view permission. Inside a try block, manager results
 * are copied into DataObjects transfer objects, and caught exceptions are logged and rethrown as
 * fault responses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using Business = Branonor.ElsaLix.Business;
using Common = Branonor.ElsaLix.Common;
using Data = Branonor.ElsaLix.DataModel;
using DataObjects = Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	public partial class RestService : RestServiceBase, IRestService
	{
        /// <summary>
        /// Returns the custom property states of the workflow that applies to the given incident
        /// type when an incident is in the given status. The workflow is found through the
        /// project's template: the template's incident types are searched for the requested type
        /// id, and that type's WorkflowId is used. This method checks project membership but makes
        /// no separate incident permission check.
        /// </summary>
        public List<DataObjects.RemoteWorkflowCustomProperty> Incident_RetrieveWorkflowCustomProperties(string project_id, string incident_type_id, string incident_status_id)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowCustomProperties");

            // Each rejection below logs the exit event and flushes the logger before throwing, so
            // the trace is complete even though the method ends early.
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowCustomProperties");
                Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // IsAuthenticated alone is not enough, because the later project lookup needs a
            // concrete user id. A missing id is also answered with 401.
            if (!AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowCustomProperties");
                Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The three ids are parsed before the try block, so a conversion failure leaves this
            // method without passing through its catch and is not turned into a 400 here.
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentTypeId = Rest.RestUtils.ConvertToInt32(incident_type_id, "incident_type_id");
            int incidentStatusId = Rest.RestUtils.ConvertToInt32(incident_status_id, "incident_status_id");
            Business.ProjectManager projectManager = new Business.ProjectManager();

            // Membership is checked against the full list of the user's projects. If the list does
            // not contain projectId, the response is 401 with a message formatted with that id.
            List<Data.ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowCustomProperties");
                Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            // Starts empty. If the workflow has no property states for this status, an empty list
            // is returned rather than null.
            List<DataObjects.RemoteWorkflowCustomProperty> returnList = new List<DataObjects.RemoteWorkflowCustomProperty>();
            try
            {
                // Incident types belong to the project's template, not to the project itself, so
                // the template id must be resolved before the types can be listed.
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                // -1 marks "no workflow found yet" and doubles as the loop's stop condition. If no
                // incident type matches, -1 is what is passed to the workflow lookup.
                int workflowId = -1;
                List<Data.IncidentType> incidentTypes = new Business.IncidentManager().RetrieveIncidentTypes(projectTemplateId, false);
                // The loop ends at the first match. Example: types [id 3 → workflow 7, id 5 →
                // workflow 9] with incidentTypeId 5; i=0 does not match, i=1 sets workflowId to 9,
                // and the condition workflowId < 0 then stops the loop.
                for (int i=0; i<incidentTypes.Count && workflowId < 0; i++)
                {
                    if (incidentTypes[i].IncidentTypeId == incidentTypeId)
                    {
                        workflowId = incidentTypes[i].WorkflowId;
                    }
                }

                Business.WorkflowManager workflowManager = new Business.WorkflowManager();
                // Uses the workflow found above together with the parsed status id to fetch that
                // workflow's per-property settings for the status.
                List<Data.WorkflowCustomProperty> wcpList = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, incidentStatusId);

                // Each data-layer record is copied into a new transfer object, so the service
                // returns only DataObjects types.
                foreach (Data.WorkflowCustomProperty wcp in wcpList)
                {
                    DataObjects.RemoteWorkflowCustomProperty remoteProp = new DataObjects.RemoteWorkflowCustomProperty();
                    DataObjects.PopulationFunctions.PopulateWorkflowCustomProperty(remoteProp, wcp);
                    returnList.Add(remoteProp);
                }

                return returnList;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveWorkflowCustomProperties", exception);
                // Any failure inside the try, including one from template or workflow lookup,
                // reaches the client as 400 Bad Request carrying the exception's message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }


        }




        /// <summary>
        /// Lists the open incidents owned by the calling user across all of that user's projects.
        /// No project id is taken from the request, so no project membership or permission check is
        /// made here.
        /// </summary>
        public List<DataObjects.RemoteIncident> Incident_RetrieveForOwner()
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveForOwner");

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveForOwner");
                Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            if (!AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveForOwner");
                Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // The owner is always the authenticated user. A caller cannot ask for another user's
            // incidents through this method.
            int ownerId = AuthenticatedUserId.Value;

            try
            {
                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // Returns the open incidents whose owner is ownerId. These can come from different
                // projects.
                List<Data.IncidentView> incidentsView = incidentManager.RetrieveOpenByOwnerId(ownerId);

                // One custom property manager is created and reused for every incident in the
                // loop.
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();

                List<DataObjects.RemoteIncident> returnIncidents = new List<DataObjects.RemoteIncident>();

                foreach (Data.IncidentView incidentView in incidentsView)
                {
                    DataObjects.RemoteIncident returnIncident = new DataObjects.RemoteIncident();

                    // The template is resolved per incident from that incident's ProjectId, so
                    // each incident gets the custom property definitions of its own project's
                    // template. A list of n incidents therefore makes n template and n definition
                    // lookups.
                    int projectTemplateId = new Business.TemplateManager().RetrieveForProject(incidentView.ProjectId).ProjectTemplateId;
                    List<Data.CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Data.Artifact.ArtifactTypeEnum.Incident, false, false, false);

                    // Standard fields are filled first, then custom property values are added
                    // using the definitions fetched for this incident's template.
                    DataObjects.PopulationFunctions.PopulateIncident(returnIncident, incidentView);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(returnIncident, incidentView, customProperties);

                    returnIncidents.Add(returnIncident);
                }

                // On success the exit event is logged and flushed before returning, matching the
                // early-return paths above.
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveForOwner");
                Common.Logger.Flush();
                return returnIncidents;
            }

            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveForOwner", exception);
                // Unlike the other methods here, failures go through ConvertExceptions instead of
                // a fixed 400 response.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the number of incidents in one project. The caller must be authenticated, a
        /// member of the project, and hold incident view permission.
        /// </summary>
        public Int64 Incident_Count(string project_id)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Count");

            //Make sure current user is authorized taking into account any session hijacking concerns
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Count");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Count");
                Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the parameters
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the current user is a member of the project, also takes into account hijacking scenarios
            Business.ProjectManager projMan = new Business.ProjectManager();
            // Membership is tested first, then incident view permission. Both failures are
            // answered with 401, but with different messages.
            List<Data.ProjectForUserView> projectsForUser = projMan.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Count");
                Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized to view this artifact type in the project
            if (!IsAuthorized(projectId, Data.Artifact.ArtifactTypeEnum.Incident, Data.Project.PermissionEnum.View))
            {
                // Reached when the user belongs to the project but lacks view permission on
                // incidents.
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Count");
                Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Execute the manager method to count artifacts. Only return if inside exception block
            Business.IncidentManager incidentManager = new Business.IncidentManager();
            // Only the count call is inside the try. Parsing and authorization errors raised
            // earlier are not converted into 400 responses here.
            try
            {
                // The manager's count is returned directly as the method's Int64 result.
                return incidentManager.Count(projectId);
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Count", exception);
                // Any error from the count becomes 400 Bad Request with the exception's message as
                // the body.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }




        /// <summary>
        /// Returns the first page of a project's incidents with fixed paging and sorting. It runs
        /// the same membership and incident view checks as the other project-scoped calls.
        /// </summary>
        public List<DataObjects.RemoteIncident> Incident_Retrieve1(string project_id)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");

            //Make sure current user is authorized taking into account any session hijacking concerns
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the parameters
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the current user is a member of the project, also takes into account hijacking scenarios
            Business.ProjectManager projMan = new Business.ProjectManager();
            List<Data.ProjectForUserView> projectsForUser = projMan.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized to view this artifact type in the project
            if (!IsAuthorized(projectId, Data.Artifact.ArtifactTypeEnum.Incident, Data.Project.PermissionEnum.View))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Execute the manager method to retrieve the data. Only return if inside exception block
            Business.IncidentManager incidentManager = new Business.IncidentManager();
            try
            {
                //Put into a standard object to allow processing
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                // Sorts by CreationDate, starts at row 1, and takes DEFAULT_PAGINATION_SIZE rows.
                // Unlike Incident_Retrieve2, it passes false for the flag after the sort column.
                List<Data.IncidentView> incidents = incidentManager.Retrieve(projectId, "CreationDate", false, 1, DEFAULT_PAGINATION_SIZE);

                //Retrieve the custom properties
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();
                // All incidents in one project share a template, so the definitions are fetched
                // once, outside the loop, and reused for every incident.
                List<Data.CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Data.Artifact.ArtifactTypeEnum.Incident, false, false, false);

                List<DataObjects.RemoteIncident> remoteIncidents = new List<DataObjects.RemoteIncident>();
                // Each incident view becomes a RemoteIncident with standard fields first and
                // custom property values second. The output keeps the order the manager returned.
                foreach (Data.IncidentView incidentView in incidents)
                {
                    DataObjects.RemoteIncident remoteIncident = new DataObjects.RemoteIncident();
                    DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incidentView);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }

                //Log and return
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                // The list can be empty when the project has no incidents on the first page.
                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }




        /// <summary>
        /// Returns one caller-chosen page of a project's incidents. The start row, the row count
        /// and an optional sort column all come from the request.
        /// </summary>
        public List<DataObjects.RemoteIncident> Incident_Retrieve2(string project_id, string start_row, string number_rows, string sort_by)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");

            //Make sure current user is authorized taking into account any session hijacking concerns
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the parameters
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            // Both paging values must parse as integers. They are passed to the manager unchanged,
            // with no range check in this method.
            int startRow = Rest.RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = Rest.RestUtils.ConvertToInt32(number_rows, "number_rows");
            // A null or empty sort_by falls back to CreationDate. Any other value is trimmed, so "
            // Name " becomes "Name" and a whitespace-only value becomes an empty string.
            string sortBy = (String.IsNullOrEmpty(sort_by)) ? "CreationDate" : sort_by.Trim();

            //Make sure the current user is a member of the project, also takes into account hijacking scenarios
            Business.ProjectManager projMan = new Business.ProjectManager();
            List<Data.ProjectForUserView> projectsForUser = projMan.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized to view this artifact type in the project
            if (!IsAuthorized(projectId, Data.Artifact.ArtifactTypeEnum.Incident, Data.Project.PermissionEnum.View))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Execute the manager method to retrieve the data. Only return if inside exception block
            Business.IncidentManager incidentManager = new Business.IncidentManager();
            try
            {
                //Put into a standard object to allow processing
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                // Passes the caller's sort column, true for the flag after it, and the caller's
                // paging values. A sort column the manager rejects surfaces through the catch
                // below as a 400.
                List<Data.IncidentView> incidents = incidentManager.Retrieve(projectId, sortBy, true, startRow, numberRows);

                //Retrieve the custom properties
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();
                // Fetched once for the project's template and shared by every incident on the
                // page.
                List<Data.CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Data.Artifact.ArtifactTypeEnum.Incident, false, false, false);

                List<DataObjects.RemoteIncident> remoteIncidents = new List<DataObjects.RemoteIncident>();
                foreach (Data.IncidentView incidentView in incidents)
                {
                    DataObjects.RemoteIncident remoteIncident = new DataObjects.RemoteIncident();
                    DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incidentView);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }

                //Log and return
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2");
                Common.Logger.Flush();
                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Retrieve2", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Returns a page of a project's incidents, filtered by creation date against the given
        /// creation_date. Results are sorted by CreationDate and paged like Incident_Retrieve2.
        /// </summary>
        public List<DataObjects.RemoteIncident> Incident_RetrieveNew(string project_id, string start_row, string number_rows, string creation_date)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveNew");

            //Make sure current user is authorized taking into account any session hijacking concerns
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveNew");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveNew");
                Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the parameters
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int startRow = Rest.RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = Rest.RestUtils.ConvertToInt32(number_rows, "number_rows");
            // The date is parsed before the try block together with the other arguments. A value
            // that RestUtils cannot convert therefore never reaches the filter.
            DateTime creationDate = Rest.RestUtils.ConvertToDateTime(creation_date, "creation_date");

            //Make sure the current user is a member of the project, also takes into account hijacking scenarios
            Business.ProjectManager projMan = new Business.ProjectManager();
            List<Data.ProjectForUserView> projectsForUser = projMan.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveNew");
                Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized to view this artifact type in the project
            if (!IsAuthorized(projectId, Data.Artifact.ArtifactTypeEnum.Incident, Data.Project.PermissionEnum.View))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveNew");
                Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Execute the manager method to retrieve the data. Only return if inside exception block
            Business.IncidentManager incidentManager = new Business.IncidentManager();
            try
            {
                //Put into a standard object to allow processing
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                // The filter table maps a field name to its criterion. Here it holds a single
                // entry, so the Hashtable.Add below cannot meet a duplicate key.
                Hashtable filters = new Hashtable();
                Common.DateRange creationDateRange = new Common.DateRange();
                // Only StartDate is assigned on the range; EndDate is left unassigned here. The
                // creation_date value is therefore a lower bound rather than a window.
                creationDateRange.StartDate = creationDate;
                creationDateRange.ConsiderTimes = true;
                // The key names the field the range is applied to, and it is the same column used
                // for sorting below.
                filters.Add("CreationDate", creationDateRange);
                // This is the same Retrieve call as Incident_Retrieve2 with the fixed sort column
                // CreationDate and true as the flag, plus the filter table as a sixth argument.
                List<Data.IncidentView> incidents = incidentManager.Retrieve(projectId, "CreationDate", true, startRow, numberRows, filters);

                //Retrieve the custom properties
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();
                List<Data.CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Data.Artifact.ArtifactTypeEnum.Incident, false, false, false);

                List<DataObjects.RemoteIncident> remoteIncidents = new List<DataObjects.RemoteIncident>();
                foreach (Data.IncidentView incidentView in incidents)
                {
                    DataObjects.RemoteIncident remoteIncident = new DataObjects.RemoteIncident();
                    DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incidentView);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }

                //Log and return
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveNew");
                Common.Logger.Flush();
                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_RetrieveNew", exception);
                // Filter, paging or mapping errors are logged under this method's name and
                // returned as 400 Bad Request with the exception's message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }

        }
    }
}
