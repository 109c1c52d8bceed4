using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This defines the REST service methods for the various actions
    /// </summary>
    public partial class RestService
    {
        /// <summary>
        /// Retrieves a list of incidents for a specific project that have been created after the specified date
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="start_row">The starting row (1-based)</param>
        /// <param name="number_rows">The number of rows per page</param>
        /// <param name="creation_date">The earliest creation date</param>
        /// <returns>The list of incidents</returns>
        public List<DataObjects.RemoteIncident> Incident_RetrieveNew(string project_id, string start_row, string number_rows, string creation_date)
        {
            const string METHOD_NAME = className + "Incident_RetrieveNew";

            //Video Start
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated
            if (!IsAuthenticated)
            {
                // Each early exit logs and flushes before throwing, because the throw skips the
                // exit logging at the end.
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            // Being authenticated is not enough on its own; a session without a user id is also
            // rejected as Unauthorized.
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert params
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            // start_row is 1-based and is passed to the paging query unchanged.
            int startRow = Rest.RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = Rest.RestUtils.ConvertToInt32(number_rows, "number_rows");
            DateTime startDate = Rest.RestUtils.ConvertToDateTime(creation_date, "creation_date");

            //First make sure that we are authorized for this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked before the incident view permission, so a user outside the
            // project gets the project-specific message.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure they can view incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewIncidents, System.Net.HttpStatusCode.Unauthorized);
            }

            IncidentManager incidentManager = new IncidentManager();

            // The try starts only after the authorization checks, so their Unauthorized faults
            // reach the caller unchanged instead of being rewrapped as BadRequest.
            try
            {
                //Get the project-template for this project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Set up the filter
                Hashtable filters = new Hashtable();
                // Only the start is set, so the range is open-ended and every incident created
                // from startDate onward qualifies.
                DateRange creationDateRange = new DateRange();
                creationDateRange.StartDate = startDate;
                // Time of day counts, so an incident created earlier on the same day as startDate
                // is excluded.
                creationDateRange.ConsiderTimes = true;
                filters.Add("CreationDate", creationDateRange);

                //Retrieve a list of incidents in the project
                List<IncidentView> incidents = incidentManager.Retrieve(projectId, "CreationDate", true, startRow, numberRows, filters, 0, false);

                //Get a list of custom properties for the incident
                List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);

                //Populate the remote data objects
                List<DataObjects.RemoteIncident> remoteIncidents = new List<DataObjects.RemoteIncident>();
                // If no incidents match, the loop is skipped and an empty list is returned.
                foreach (IncidentView incident in incidents)
                {
                    //Instantiate the remote object
                    DataObjects.RemoteIncident remoteIncident = new DataObjects.RemoteIncident();

                    //Populate the data
                    DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incident, null);

                    //Add the custom properties
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, incident, customProperties);

                    //Add to list
                    remoteIncidents.Add(remoteIncident);
                }

                //Video End
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();

                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                // Any failure while retrieving or populating becomes a 400 response carrying the
                // exception message.
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }
    }
}
