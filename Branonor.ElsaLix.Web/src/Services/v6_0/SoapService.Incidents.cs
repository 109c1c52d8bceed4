using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;
using Project = Branonor.ElsaLix.DataModel.Project;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Counts the number of incidents that match a filter set
        /// </summary>
        /// <param name="credentials">The credentials for this connection</param>
        /// <param name="projectId">The project</param>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <returns></returns>
        public long Incident_Count(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters)
        {
            // Returns how many incidents in the project match the filters. The checks run in a
            // fixed order: signed in, connected to the project, then allowed to view incidents.
            // Each failure produces its own fault code.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Count");

            //Specify methods and messages
            string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Count";

            //Authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the right project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault(StringResources.NotConnectedToProject, string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user can view incidents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault(StringResources.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Populate the filters collection
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Retrieve the total number of items for the filter set
            IncidentManager incidentManager = new IncidentManager();
            // The filters go through the same PopulateFilters conversion as in Incident_Retrieve,
            // so the same filter set gives a count that matches the rows that method can page
            // through.
            long count = incidentManager.Count(projectId, filters);
            
            Logger.LogExitingEvent(METHOD_NAME);
            return count;
        }

        /// <summary>
        /// Retrieves a list of incidents in the project based on the project, filter and sort
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="projectId">The project id to search</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <param name="remoteSort">The sort to apply</param>
        /// <param name="startingRow">The starting row of the dataset to retrieve</param>
        /// <param name="numberOfRows">The total number of rows to return</param>
        /// <returns>Array of incidents</returns>
        public List<RemoteIncident> Incident_Retrieve(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            // Returns one page of incidents in the project that match the filters, in the
            // requested sort order. The sort is mandatory and is checked before authentication, so
            // a missing sort faults even for an unauthenticated caller.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Retrieve");

            //Specify methods and messages
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Retrieve";

            //Make sure that we have a sort argument
            if (remoteSort == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.ArgumentMissing, Resources.Messages.Services_SortMissing);
            }

            //Authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the right project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.NotConnectedToProject, string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user can view incidents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Retrieve the project template id (needed to get the custom field names)
            TemplateManager templateManager = new TemplateManager();
            // Custom property definitions belong to the project's template, so the template id is
            // looked up before the definitions can be fetched.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Populate the filters collection
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Retrieve the filtered data
            IncidentManager incidentManager = new IncidentManager();
            // The sort property name, direction, startingRow and numberOfRows are passed unchanged
            // to IncidentManager. Their valid ranges are whatever that manager accepts.
            List<IncidentView> incidents = incidentManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters);

            //Retrieve the custom property definitions also
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are fetched once and shared by every incident in the list, not
            // fetched per incident.
            List<CustomProperty> customPropertiesList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident);

            List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
            foreach (IncidentView incidentView in incidents)
            {
                //Create the new item of the specified type and call the populate methods
                RemoteIncident remoteIncident = new RemoteIncident();
                // Null is passed for the test run step list because this query is not tied to any
                // particular run step.
                PopulationFunctions.PopulateIncident(remoteIncident, incidentView, null);
                PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customPropertiesList);
                remoteIncidents.Add(remoteIncident);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteIncidents;
        }

        /// <summary>
        /// Retrieves a list of incidents associated with a particular test run step
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="projectId">The project id to search</param>
        /// <param name="testRunStepId">The test run step id</param>
        /// <returns>Array of incidents</returns>
        public List<RemoteIncident> Incident_RetrieveByTestRunStep(RemoteCredentials credentials, int projectId, int testRunStepId)
        {
            // Returns the incidents linked to one test run step. The permission checks cover only
            // projectId, so the results are narrowed to that project below.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveByTestRunStep");

            //Specify methods and messages
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveByTestRunStep";

            //Authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the right project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.NotConnectedToProject, string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user can view incidents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Retrieve the project template id (needed to get the custom field names)
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the incidents
            IncidentManager incidentManager = new IncidentManager();
            // The lookup uses only the step id, so it can return incidents from projects other
            // than projectId.
            List<IncidentView> incidents = incidentManager.RetrieveByTestRunStepId(testRunStepId);

            //Retrieve the custom property definitions also
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customPropertiesList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident);

            List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
            // This is a one-element list holding the requested run step id. It is handed to
            // PopulateIncident for every incident, so each result is reported against that step.
            List<int> testRunStepIds = new List<int>(){testRunStepId};
            foreach (IncidentView incidentView in incidents)
            {
                // Incidents from other projects are dropped here. Without this filter, a caller
                // allowed into one project could read incidents of another by passing a run step
                // id from that project. A step id from another project therefore returns an empty
                // list rather than a fault.
                if (incidentView.ProjectId == projectId)
                {
                    //Create the new item of the specified type and call the populate methods
                    RemoteIncident remoteIncident = new RemoteIncident();
                    PopulationFunctions.PopulateIncident(remoteIncident, incidentView, testRunStepIds);
                    PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customPropertiesList);
                    remoteIncidents.Add(remoteIncident);
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteIncidents;
        }

        /// <summary>
        /// Retrieves a list of incidents associated with a particular test step
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="projectId">The project id to search</param>
        /// <param name="testStepId">The test step id</param>
        /// <returns>Array of incidents</returns>
        public List<RemoteIncident> Incident_RetrieveByTestStep(RemoteCredentials credentials, int projectId, int testStepId)
        {
            // Returns the incidents linked to one test step. As with the run step query, the
            // lookup uses the step id alone, so results are filtered to projectId before they are
            // returned.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveByTestStep");

            //Specify methods and messages
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveByTestStep";

            //Authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the right project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.NotConnectedToProject, string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user can view incidents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Retrieve the project template id (needed to get the custom field names)
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the incidents
            IncidentManager incidentManager = new IncidentManager();
            List<IncidentView> incidents = incidentManager.RetrieveByTestStepId(testStepId);

            //Retrieve the custom property definitions also
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customPropertiesList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident);

            List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
            foreach (IncidentView incidentView in incidents)
            {
                // Only incidents in the project the caller was checked against are returned. A
                // foreign step id yields an empty list.
                if (incidentView.ProjectId == projectId)
                {
                    //Create the new item of the specified type and call the populate methods
                    RemoteIncident remoteIncident = new RemoteIncident();
                    PopulationFunctions.PopulateIncident(remoteIncident, incidentView, null);
                    PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customPropertiesList);
                    remoteIncidents.Add(remoteIncident);
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteIncidents;
        }

        /// <summary>
        /// Retrieves a list of incidents associated with a particular test case
        /// </summary>
        /// <param name="credentials">The credentials to use</param>
        /// <param name="projectId">The project id to search</param>
        /// <param name="testCaseId">The test case associated with the incidents</param>
        /// <param name="openOnly">Should we only retrieve open incidents?</param>
        /// <returns>Array of incidents</returns>
        public List<RemoteIncident> Incident_RetrieveByTestCase(RemoteCredentials credentials, int projectId, int testCaseId, bool openOnly)
        {
            // Returns the incidents linked to a test case. openOnly is passed to IncidentManager
            // to limit the results to open incidents.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveByTestCase");

            //Specify methods and messages
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveByTestCase";

            //Authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the right project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.NotConnectedToProject, string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user can view incidents in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(StringResources.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Retrieve the project template id (needed to get the custom field names)
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the incidents
            IncidentManager incidentManager = new IncidentManager();
            // The lookup uses the test case id alone, so incidents from other projects can appear
            // here and are filtered out below.
            List<IncidentView> incidents = incidentManager.RetrieveByTestCaseId(testCaseId, openOnly);

            //Retrieve the custom property definitions also
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customPropertiesList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident);

            List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
            foreach (IncidentView incidentView in incidents)
            {
                // This drops incidents outside projectId, because the view permission was checked
                // only for that project.
                if (incidentView.ProjectId == projectId)
                {
                    //Create the new item of the specified type and call the populate methods
                    RemoteIncident remoteIncident = new RemoteIncident();
                    PopulationFunctions.PopulateIncident(remoteIncident, incidentView, null);
                    PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customPropertiesList);
                    remoteIncidents.Add(remoteIncident);
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteIncidents;
        }

    }
}
