using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The service contract of the version 4.0 REST web service
    /// </summary>
    /// <remarks>Implemented by <see cref="RestService"/>. Operations whose URL is stated in the code's comments carry
    /// that URL as their UriTemplate; the others keep WCF's default address (the operation name).</remarks>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/v4.0/")]
    public interface IRestService
    {
        #region "Association"

        /// <summary>
        ///  Adds a new data-mapping association to SpiraTeam
        /// </summary>
        /// <param name="remoteAssociation">The association object to be inserted</param>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The new association with the artifact link id filled in</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAssociation Association_Create(string project_id, RemoteAssociation remoteAssociation);

        /// <summary>
        /// Updates a specific data-mapping association
        /// </summary>
        /// <param name="remoteAssociation">The association to be updated (artifact link id must be set)</param>
        /// <param name="project_id">The ID of the project</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Association_Update(string project_id, RemoteAssociation remoteAssociation);

        /// <summary>
        /// Retrieves the list of association objects contained by a specific artifact
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAssociation> Association_RetrieveForArtifact(string project_id, string artifact_type_id, string artifact_id);

        #endregion

        #region "AutomationHost"

        /// <summary>
        /// Returns all the automation hosts
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The automation hosts</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteAutomationHost> AutomationHost_Retrieve1(string project_id);

        /// <summary>
        /// Returns all the automation hosts in a project page by page
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The starting row</param>
        /// <param name="number_of_rows">Number of rows to return</param>
        /// <param name="sort_field">The name of the sortable field</param>
        /// <param name="sort_direction">The sort direction</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>The automation hosts</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomationHost> AutomationHost_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a single automation host
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="automation_host_id">The id of the automation host</param>
        /// <returns>The specified automation host</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_RetrieveById(string project_id, string automation_host_id);

        /// <summary>
        /// Retrieves a single automation host based on the token
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="token">The token of the host</param>
        /// <returns>The specified automation host</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_RetrieveByToken(string project_id, string token);

        /// <summary>
        /// Creates a new automation host
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteAutomationHost">The new automation host</param>
        /// <returns>The created automation host</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_Create(string project_id, RemoteAutomationHost remoteAutomationHost);

        #endregion

        #region "Build"

        /// <summary>
        /// Retrieves a single build by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="build_id">The id of the build</param>
        /// <returns>The matching build</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteBuild Build_RetrieveById(string project_id, string release_id, string build_id);

        /// <summary>
        /// Retrieves a list of the builds for a release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>The builds</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteBuild> Build_RetrieveByReleaseId(string project_id, string release_id);

        /// <summary>
        /// Adds a new build
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="remoteBuild">The build to be added/modified</param>
        /// <returns>The inserted build (plus the id)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteBuild Build_Create(string project_id, string release_id, RemoteBuild remoteBuild);

        #endregion

        #region "CustomProperty"

        /// <summary>
        /// Adds a custom list to a project
        /// </summary>
        /// <param name="project_id">The id of the project to add the custom list to</param>
        /// <param name="remoteCustomList">The custom list data</param>
        /// <returns>The custom list that was created</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomList CustomProperty_AddCustomList(string project_id, RemoteCustomList remoteCustomList);

        /// <summary>
        /// Retrieves all custom list definitions in the specified project
        /// </summary>
        /// <param name="project_id">The id of the project whose custom lists you want to retrieve</param>
        /// <returns>Array of custom list definitions for the project</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteCustomList> CustomProperty_RetrieveCustomLists(string project_id);

        /// <summary>
        /// Updates information about the specified custom list in a project
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_UpdateCustomList(string project_id, string custom_list_id, RemoteCustomList remoteCustomList);

        /// <summary>
        /// Adds a new option to a custom list in a project
        /// </summary>
        /// <returns>The populated custom list value data item</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomListValue CustomProperty_AddCustomListValue(string project_id, string custom_list_id, RemoteCustomListValue remoteCustomListValue);

        /// <summary>
        /// Adds a new custom property definition to a project
        /// </summary>
        /// <returns>The populated custom property definition data item</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomProperty CustomProperty_AddDefinition(string project_id, string custom_list_id, RemoteCustomProperty remoteCustomProperty);

        /// <summary>
        /// Updates a custom property definition in a project
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_UpdateDefinition(string project_id, string custom_property_id, RemoteCustomProperty remoteCustomProperty);

        /// <summary>
        /// Deletes a custom property from a project
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_DeleteDefinition(string project_id, string custom_property_id);

        /// <summary>
        /// Retrieves the custom properties that exist for a particular project and artifact type
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="artifact_type_name">The name of the artifact type (e.g. Requirement)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(string project_id, string artifact_type_name);

        /// <summary>
        /// Retrieves the details for a custom list
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="custom_list_id">The custom list id</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomList CustomProperty_RetrieveCustomListById(string project_id, string custom_list_id);

        #endregion

        #region "DataMapping"

        /// <summary>
        /// Retrieves a list of artifact-mapping data items for a project, data-sync configuration and artifact-type
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDataMapping> DataMapping_RetrieveArtifactMappings(string project_id, string data_sync_system_id, string artifact_type_id);

        /// <summary>
        /// Adds a new data-mapping artifact entry to SpiraTeam
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataMapping_AddArtifactMappings(string project_id, string data_sync_system_id, string artifact_type_id, List<RemoteDataMapping> remoteDataMappings);

        #endregion

        #region "DataSyncSystem"

        /// <summary>
        /// Records that a data synchronization system ran with warnings, along with the run date
        /// </summary>
        /// <param name="data_sync_system_id">The ID of the data synchronization system</param>
        /// <param name="lastRunDate">The new last run date to save</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataSyncSystem_SaveRunWarning(string data_sync_system_id, DateTime lastRunDate);

        /// <summary>
        /// Called when a data synchronization event needs to be logged
        /// </summary>
        /// <param name="remoteEvent">The event object</param>
        [OperationContract]
        [WebInvoke]
        void DataSyncSystem_WriteEvent(RemoteEvent remoteEvent);

        #endregion

        #region "Document"

        /// <summary>
        /// Returns the list of all document types
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="active_only">Should we only include active document types?</param>
        /// <returns>List of document types</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocumentType> Document_RetrieveTypes(string project_id, string active_only);

        /// <summary>
        /// Returns the list of all document folders
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of folders</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteDocumentFolder> Document_RetrieveFolders(string project_id);

        /// <summary>
        /// Retrieves a particular document folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="folder_id">The id of the doc folder</param>
        /// <returns>The folder see above</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocumentFolder Document_RetrieveFolderById(string project_id, string folder_id);

        /// <summary>
        /// Creates a new document folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteDocumentFolder">The new folder being created</param>
        /// <returns>The newly created folder</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocumentFolder Document_AddFolder(string project_id, RemoteDocumentFolder remoteDocumentFolder);

        /// <summary>
        /// Deletes a document folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="folder_id">The id of the document folder</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_DeleteFolder(string project_id, string folder_id);

        /// <summary>
        /// Updates a particular document folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="folder_id">The id of the doc folder</param>
        /// <param name="remoteDocumentFolder">The updated folder information</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_UpdateFolder(string project_id, string folder_id, RemoteDocumentFolder remoteDocumentFolder);

        #endregion

        #region "Incident"

        /// <summary>
        /// Retrieves the workflow-controlled custom property information for a specific Project, Incident Type and Incident Status
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the incident status</param>
        /// <returns>A list of the workflow custom properties</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "incidents/workflow?incident_type_id={incident_type_id}&incident_status_id={incident_status_id}")]
        List<RemoteWorkflowIncidentCustomProperties> Incident_RetrieveWorkflowCustomProperties(string project_id, string incident_type_id, string incident_status_id);

        /// <summary>
        /// Retrieves a count of the number of incidents in the specified project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The number of incidents</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "incidents/count")]
        Int64 Incident_Count(string project_id);

        /// <summary>
        /// Retrieves a list of the most recent incidents in a project - sorted by CreationDate descending
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>A list of values of the incidents</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteIncident> Incident_Retrieve1(string project_id);

        /// <summary>
        /// Retrieves a list of the most recent incidents in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The row number of results to start at (1+)</param>
        /// <param name="number_rows">The maximum number of rows to return</param>
        /// <param name="sort_by">The field to sort by</param>
        /// <returns>A list of values of the incidents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_Retrieve2(string project_id, string start_row, string number_rows, string sort_by);

        /// <summary>
        /// Retrieves a list of the most recently created incidents
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The row number of results to start at (1+)</param>
        /// <param name="number_rows">The maximum number of rows to return</param>
        /// <param name="creation_date">The creation date of the oldest item to include</param>
        /// <returns>A list of values of the incidents</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "incidents/new?number_rows={number_rows}&creation_date={creation_date}", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_RetrieveNew(string project_id, string start_row, string number_rows, string creation_date);

        /// <summary>
        /// Adds a list of new comments to a specific incident
        /// </summary>
        /// <param name="project_id">The id of the project the list belongs to</param>
        /// <param name="incident_id">The id of the incident</param>
        /// <returns>The newly created comments</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "incidents/{incident_id}/comments", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Incident_AddComments(string project_id, string incident_id, List<RemoteComment> remoteComments);

        /// <summary>
        /// Retrieves all the available incident statuses
        /// </summary>
        /// <returns>List of statuses</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteIncidentStatus> Incident_RetrieveStatuses(string project_id);

        /// <summary>
        /// Adds a new incident status
        /// </summary>
        /// <param name="project_id"></param>
        /// <param name="remoteIncidentStatus"></param>
        /// <returns>The new status</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncidentStatus Incident_AddStatus(string project_id, RemoteIncidentStatus remoteIncidentStatus);

        /// <summary>
        /// Adds a new incident type
        /// </summary>
        /// <param name="project_id"></param>
        /// <param name="remoteIncidentType"></param>
        /// <returns>The new type</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncidentType Incident_AddType(string project_id, RemoteIncidentType remoteIncidentType);

        /// <summary>
        /// Retrieves a filtered, paginated and sorted list of incidents from a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="sort_by">The name of the column to sort by</param>
        /// <param name="start_row">The row to start pagination</param>
        /// <param name="number_rows">The number of rows to bring back for pagination</param>
        /// <param name="remoteFilters">A key-value pair collection corresponding to the possible filters for this object</param>
        /// <returns>List of objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_Retrieve3(string project_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of comments associated with an incident
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="incident_id">The ID of the incident we want comments for</param>
        /// <returns>List of comments</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Incident_RetrieveComments(string project_id, string incident_id);

        /// <summary>
        /// Retrieves an existing incident in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="incident_id">The ID of the incident to retrieve</param>
        /// <returns>The incident</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncident Incident_RetrieveById(string project_id, string incident_id);

        /// <summary>
        /// Adds an incident to a project
        /// </summary>
        /// <param name="project_id">The id of the project to add the incident to</param>
        /// <param name="remoteIncident">The incident data</param>
        /// <returns>The incident that was created</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncident Incident_Create(string project_id, RemoteIncident remoteIncident);

        /// <summary>
        /// Updates an incident in a project
        /// </summary>
        /// <param name="project_id">The id of the project to update the incident in</param>
        /// <param name="incident_id">The id of the incident to update</param>
        /// <param name="remoteIncident">The incident data</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Incident_Update(string project_id, string incident_id, RemoteIncident remoteIncident);

        /// <summary>
        /// Deletes an incident in the specified project
        /// </summary>
        /// <param name="project_id">The id of the project to update the incident in</param>
        /// <param name="incident_id">The id of the incident to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Incident_Delete(string project_id, string incident_id);

        /// <summary>
        /// Retrieves information about a set of incidents based on their IDs
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_ids">The list of incident ids.  Separated by pluses (+)</param>
        /// <returns>A list of incidents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_RetrieveByIdList(string project_id, string incident_ids);

        /// <summary>
        /// Retrieves the available list of incident priorities for a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The list of priorities</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteIncidentPriority> Incident_RetrievePriorities(string project_id);

        /// <summary>
        /// Retrieves the available list of incident types for a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The list of incident types</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteIncidentType> Incident_RetrieveTypes(string project_id);

        /// <summary>
        /// Retrieves the default (system) status
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The default status</returns>
        [OperationContract]
        [WebInvoke]
        RemoteIncidentStatus Incident_RetrieveDefaultStatus(string project_id);

        /// <summary>
        /// Retrieves the the default incident type
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The default type</returns>
        [OperationContract]
        [WebInvoke]
        RemoteIncidentType Incident_RetrieveDefaultType(string project_id);

        /// <summary>
        /// Retrieves the workflow transitions for an incident
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the incident status</param>
        /// <param name="is_detector">Are we the detector for the incident or not?</param>
        /// <param name="is_owner">Are we the owner for the incident or not?</param>
        /// <returns>The list of possible next status</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowIncidentTransition> Incident_RetrieveWorkflowTransitions(string project_id, string incident_type_id, string incident_status_id, string is_detector, string is_owner);

        /// <summary>
        /// Retrieves the rules processed for an incident (by type &amp; current status)
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the incident status</param>
        /// <returns>The list of fields and their rules</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowIncidentFields> Incident_RetrieveWorkflowFields(string project_id, string incident_type_id, string incident_status_id);

        /// <summary>
        /// Creates a new incident priority
        /// </summary>
        /// <returns>The new priority</returns>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteIncidentPriority">The new priority</param>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "projects/{project_id}/incident-priorities")]
        RemoteIncidentPriority Incident_AddPriority(string project_id, RemoteIncidentPriority remoteIncidentPriority);

        /// <summary>
        /// Retrieves all of the available incident severities
        /// </summary>
        /// <returns>List of incident severities</returns>
        /// <param name="project_id">The id of the project</param>
        [OperationContract]
        [WebGet(UriTemplate = "projects/{project_id}/incident-severities")]
        List<RemoteIncidentSeverity> Incident_RetrieveSeverities(string project_id);

        /// <summary>
        /// Creates a new incident severity
        /// </summary>
        /// <returns>The new severity</returns>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteIncidentSeverity">The new severity</param>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "projects/{project_id}/incident-severities")]
        RemoteIncidentSeverity Incident_AddSeverity(string project_id, RemoteIncidentSeverity remoteIncidentSeverity);

        #endregion

        #region "Project"

        /// <summary>
        /// Creates a new child project from a parent template
        /// </summary>
        /// <param name="existing_project_id">The id of the project to clone from</param>
        /// <param name="remoteProject">The new project</param>
        /// <returns>The new project</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "projects?existing_project_id={existing_project_id}")]
        RemoteProject Project_Create(string existing_project_id, RemoteProject remoteProject);

        /// <summary>
        /// Deletes an existing project
        /// </summary>
        /// <param name="project_id">The id of the project we want to delete</param>
        [OperationContract]
        [WebInvoke(Method = "DELETE", UriTemplate = "projects/{project_id}")]
        void Project_Delete(string project_id);

        /// <summary>
        /// Refreshes the test execution status and task progress caches of a project
        /// </summary>
        /// <param name="project_id">The id of the project we want to refresh</param>
        /// <param name="release_id">The optional release id to restrict to</param>
        /// <param name="run_async">Specifies whether the refreshing happens in the background</param>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "projects/{project_id}/refresh-caches?release_id={release_id}&run_async={run_async}")]
        void Project_RefreshProgressExecutionStatusCaches(string project_id, string release_id, string run_async);

        /// <summary>
        /// Retrieves just the list of projects that the currently-logged in user has access to
        /// </summary>
        /// <returns>List of project data items</returns>
        [OperationContract]
        [WebGet(UriTemplate = "projects")]
        List<RemoteProject> Project_Retrieve();

        /// <summary>
        /// Retrieves the project information based on the project id
        /// </summary>
        /// <param name="project_id">The id of the project we want the information for</param>
        /// <returns>The project object</returns>
        [OperationContract]
        [WebGet(UriTemplate = "projects/{project_id}")]
        RemoteProject Project_RetrieveById(string project_id);

        /// <summary>
        /// Retrieves the project users information based on the project id
        /// </summary>
        /// <param name="project_id">The id of the project we want the information for</param>
        /// <returns>The project user objects</returns>
        [OperationContract]
        [WebGet(UriTemplate = "projects/{project_id}/users")]
        List<RemoteProjectUser> Project_RetrieveUserMembership(string project_id);

        #endregion

        #region "Release"

        /// <summary>
        /// Retrieves a list of all the releases in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        [OperationContract]
        [WebInvoke]
        List<RemoteRelease> Release_Retrieve1(string project_id);

        /// <summary>
        /// Retrieves a list of releases in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The index of the first row to retrieve</param>
        /// <param name="number_rows">The number of rows to retrieve</param>
        /// <param name="remoteFilters">The filters to apply</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRelease> Release_Retrieve2(string project_id, string start_row, string number_rows, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves details on a single release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRelease Release_RetrieveById(string project_id, string release_id);

        /// <summary>
        /// Adds mappings between the release and test cases
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="testCaseIds">The test case ids to link to the release</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_AddTestMapping(string project_id, string release_id, int[] testCaseIds);

        /// <summary>
        /// Moves the specified release under a new parent release or top-level
        /// </summary>
        /// <param name="project_id">The id of the project the release is currently part of</param>
        /// <param name="release_id">The id of the release to be moved</param>
        /// <param name="destination_release_id">
        /// The id of the new parent release (if specified). If missing or empty, means moved to be a top-level release in the project
        /// </param>
        /// <returns>No content</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Move(string project_id, string release_id, string destination_release_id);

        /// <summary>
        /// Retrieves a list of discussion comments for a release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>List of comments</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Release_RetrieveComments(string project_id, string release_id);

        /// <summary>
        /// Retrieves a list of release test case mappings of a release in a project
        /// </summary>
        /// <param name="project_id">The ID of the project the mappings belong to</param>
        /// <param name="release_id">The ID of the release who's test case mappings are retrieved</param>
        /// <returns>List of release test case mappings by project and release ID</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(string project_id, string release_id);

        /// <summary>
        /// Adds a new comment to a release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="remoteComment">The comment to be added/modified</param>
        /// <returns>The inserted comment (plus the id)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment Release_CreateComment(string project_id, string release_id, RemoteComment remoteComment);

        #endregion

        #region "Requirement"

        /// <summary>
        /// Moves an existing Requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The requirement id</param>
        /// <param name="destination_requirement_id">The id of the requirement to move above (or null)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Move(string project_id, string requirement_id, string destination_requirement_id);

        /// <summary>
        /// Indents an existing requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The requirement id</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Indent(string project_id, string requirement_id);

        /// <summary>
        /// Outdents an existing requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The requirement id</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Outdent(string project_id, string requirement_id);

        /// <summary>
        /// Retrieves the list of comments associated with a particular requirement
        /// </summary>
        /// <param name="project_id">The id of the project the requirement belongs to</param>
        /// <param name="requirement_id">The id of the Requirement</param>
        /// <returns>The list of associated comment objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Requirement_RetrieveComments(string project_id, string requirement_id);

        /// <summary>
        /// Used to create a new comment
        /// </summary>
        /// <param name="project_id">The id of the project the requirement belongs to</param>
        /// <param name="requirement_id">The id of the requirement artifact</param>
        /// <param name="remoteComment">The comment to be created</param>
        /// <returns>The newly created comment object (refreshed from database)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment Requirement_CreateComment(string project_id, string requirement_id, RemoteComment remoteComment);

        /// <summary>
        /// Retrieves a list of requirements using a (optional) filter set.
        /// WARNING: Not recommended for use on servers with large artifact counts (>1000)
        /// </summary>
        /// <returns>List of requirements</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirement> Requirement_Retrieve1(string project_id, string starting_row, string number_of_rows, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of requirements in a project
        /// </summary>
        /// <returns>List of requirements</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirement> Requirement_Retrieve2(string project_id, string starting_row, string number_of_rows);

        /// <summary>
        /// Retrieves a specific requirement by id
        /// </summary>
        /// <param name="requirement_id">The id of the requirement to be retrieved</param>
        /// <returns>The requirement</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_RetrieveById(string project_id, string requirement_id);

        /// <summary>
        /// Updates an existing specific requirement
        /// </summary>
        /// <param name="remoteRequirement">The requirement object to be updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Update(string project_id, RemoteRequirement remoteRequirement);

        /// <summary>
        /// Retrieves a list of requirements assigned to a user
        /// </summary>
        /// <returns>List of requirements</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteRequirement> Requirement_RetrieveForOwner();

        /// <summary>
        /// Returns the test coverage for a specific requirement
        /// </summary>
        /// <param name="requirement_id">The ID of the requirement to retrieve</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(string project_id, string requirement_id);

        /// <summary>
        /// Deletes a specific requirement by id
        /// </summary>
        /// <param name="requirement_id">The id of the requirement to be deleted</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Delete(string project_id, string requirement_id);

        /// <summary>
        /// Support method for backwards compatibility
        /// </summary>
        /// <param name="project_id"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        long Requirement_Count1(string project_id);

        #endregion

        #region "System"

        /// <summary>
        /// Get the current version of the application
        /// </summary>
        [OperationContract]
        [WebInvoke]
        RemoteVersion System_GetProductVersion();

        #endregion

        #region "Task"

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_Update(string project_id, RemoteTask remoteTask);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_Delete(string project_id, string task_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Task_RetrieveComments(string project_id, string task_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment Task_CreateComment(string project_id, string task_id, RemoteComment remoteComment);

        /// <summary>
        /// Inserts a new task into the system
        /// </summary>
        /// <param name="project_id">The Id of the project</param>
        /// <param name="remoteTask">The new task object</param>
        /// <returns>The newly created object (with an id)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTask Task_Create(string project_id, RemoteTask remoteTask);

        /// <summary>
        /// Retrieves a total count of the number of matching tasks
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The total count</returns>
        [OperationContract]
        [WebInvoke]
        long Task_Count1(string project_id);

        /// <summary>
        /// Retrieves a total count of the number of matching tasks using filters
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteFilters">The list of filter objects</param>
        /// <returns>The total count</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long Task_Count2(string project_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves an array of tasks for the specified project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The starting row of the overall paging view</param>
        /// <param name="number_of_rows">The number of rows to be displayed in the paging view</param>
        /// <param name="sort_field">The field by which to sort the artifacts</param>
        /// <param name="sort_direction">The direction by which to sort the artifacts (ASC/DESC)</param>
        /// <param name="remoteFilters">The collection of filters to apply</param>
        /// <returns>Array of tasks</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTask> Task_Retrieve( string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a specific task by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="task_id">The id of the task</param>
        /// <returns>The task object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTask Task_RetrieveById(string project_id, string task_id);

        /// <summary>
        /// Retrieves all tasks for which the authenticated user is the current owner/assignee
        /// </summary>
        /// <returns>Array of tasks</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTask> Task_RetrieveForOwner();

        /// <summary>
        /// Retrieves all tasks that have been newly added to the project since a certain date/time
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="creation_date">The date/time to start retrieving from</param>
        /// <param name="start_row">The starting row of the paging operation</param>
        /// <param name="number_of_rows">The number of rows to return in the paging operation</param>
        /// <returns>Array of tasks</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTask> Task_RetrieveNew(string project_id, string creation_date, string start_row, string number_of_rows);

        #endregion

        #region "TestCase"

        /// <summary>
        /// Retrieves a test case by its unique identifier
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>The test case object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCase TestCase_RetrieveById(string project_id, string test_case_id);

        /// <summary>
        /// Retrieves a list of test cases that the current user owns
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCase> TestCase_RetrieveForOwner();

        /// <summary>
        /// Retrives a test case list for a project, optionally filtering by folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The ID of the folder</param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByFolder(string project_id, string test_case_folder_id);

        /// <summary>
        /// Updates the specified test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteTestCase">The populated test case data object</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_Update(string project_id, RemoteTestCase remoteTestCase);

        /// <summary>
        /// Deletes a test step from a test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="test_step_id">The id of the test step to be deleted</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_DeleteStep(string project_id, string test_case_id, string test_step_id);

        /// <summary>
        /// Adds a test step to an existing test case
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="remoteTestStep"> The data item to add. If the new test step needs to be blank pass in a dummy DataObject.</param>
        /// <returns>data item</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestStep TestCase_AddStep(string project_id, string test_case_id, RemoteTestStep remoteTestStep);

        /// <summary>
        /// Links an existing test case to the current test case as a new test step
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="linked_test_case_id">The id of the test case to link</param>
        /// <param name="position">The order/position of the test step</param>
        /// <param name="parameters">The parameter name and value pairs</param>
        /// <returns>The new test step id</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int TestCase_AddLink(string project_id, string test_case_id, string linked_test_case_id, string position, List<RemoteTestStepParameter> parameters);

        /// <summary>
        /// Retrieves the test cases that have been specifically included in a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <returns>data item</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByTestSetId(string project_id, string test_set_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByReleaseId( string project_id, string release_id, string starting_row, string number_of_rows, List<RemoteFilter> remoteFilters);

        [OperationContract]
        [WebInvoke]
        Int64 TestCase_Count1(string project_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        Int64 TestCase_Count2(string project_id, List<RemoteFilter> remoteFilters);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCaseParameter TestCase_AddParameter(string project_id, RemoteTestCaseParameter remoteTestCaseParameter);

        /// <summary>
        /// Deletes either a test case or a test case folder through one endpoint. The sign of
        /// test_case_id selects which one: a positive value is a test case id, and a negative value
        /// is a folder id given as its negation.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_Delete(string project_id, string test_case_id);

        /// <summary>
        /// Moves a single test case into another folder. Only the test case and the destination
        /// folder are validated here; the move itself is done by TestCase_UpdateFolder.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_Move(string project_id, string test_case_id, string destination_test_case_folder_id);

        /// <summary>
        /// Adds or updates the automation script of a test case. The string parameters arrive from
        /// the URL and are converted to nullable ints, so an empty optional id reaches the manager
        /// as null.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_AddUpdateAutomationScript(string project_id, string test_case_id, string automation_engine_id, string url_or_filename, string description, string version, string project_attachment_type_id, string project_attachment_folder_id, byte[] binaryData);

        /// <summary>
        /// This overload counts without any filters by passing null to the filtered version.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_CountForFolder1(string project_id, string test_folder_id);

        /// <summary>
        /// Counts the test cases in one folder, optionally narrowed by remote filters that are
        /// turned into the hashtable form the manager expects.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_CountForFolder2(string project_id, string test_folder_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Returns the comments of a test case. An id of zero or below never reaches
        /// commentRetrieve, so the result is an empty list rather than an error.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> TestCase_RetrieveComments(string project_id, string test_case_id);

        /// <summary>
        /// Adds a comment to a test case, using the id from the URL when the comment body does not
        /// carry one.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment TestCase_CreateComment(string project_id, string test_case_id, RemoteComment remoteComment);

        /// <summary>
        /// Returns the name/value parameter pairs of one step of a test case. The step must belong
        /// to that test case in that project.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(string project_id, string test_case_id, string test_step_id);

        /// <summary>
        /// Reorders test steps within a single test case. A null destination step is accepted, and
        /// both step ids are validated against the test case's own steps before MoveStep is called.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_MoveStep(string project_id, string test_case_id, string source_test_step_id, string destination_test_step_id);

        #endregion

        #region "TestRun"

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(string project_id, string automation_host_token, DateRange dateRange);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(string project_id, string test_set_id, string automation_host_token);

        [OperationContract]
        [WebInvoke]
        long TestRun_Count1(string project_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestRun_Count2(string project_id, List<RemoteFilter> remoteFilters);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomatedTestRun TestRun_RecordAutomated1(string project_id, RemoteAutomatedTestRun remoteTestRun);

        /// <summary>
        /// Logs an automated test run
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_RecordAutomated2(string project_id, List<RemoteAutomatedTestRun> remoteTestRuns);

        /// <summary>
        /// Logs one or more manual test run
        /// </summary>
        /// <param name="remoteTestRuns">The array of test runs to log</param>
        /// <returns>The remote test runs with the newly added test run id field populated</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_Save(string project_id, string end_date, List<RemoteManualTestRun> remoteTestRuns);

        /// <summary>
        /// Retrieves a particular test run by its id
        /// </summary>
        /// <param name="test_run_id">The id of the test run</param>
        /// <returns>The requested test run</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestRun TestRun_RetrieveById(string project_id, string test_run_id);

        /// <summary>
        /// Retrieves a particular automated test run by its id
        /// </summary>
        /// <param name="test_run_id">The id of the test run</param>
        /// <returns>The requested test run</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomatedTestRun TestRun_RetrieveAutomatedById(string project_id, string test_run_id);

        /// <summary>
        /// Allows you to retrieve a single manual test run object using its ID
        /// </summary>
        /// <param name="test_run_id">The ID of the manual test run to retrieve</param>
        /// <param name="project_id">The ID of the project the test run belongs to</param>
        /// <returns>The matching test run object (includes Steps)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteManualTestRun TestRun_RetrieveManualById(string project_id, string test_run_id);

        /// <summary>
        /// Retrieves a list of test runs for the specified project (no filters)
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <returns>Array of test run objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestRun> TestRun_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction);

        /// <summary>
        /// Retrieves a list of test runs for the specified project and filters
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <param name="remoteFilters">An optional array of (PropertyName, PropertyValue) filters</param>
        /// <returns>Array of test run objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestRun> TestRun_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of manual test runs for the specified project (no filters)
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <returns>Array of manul test run objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_RetrieveManual1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction);

        /// <summary>
        /// Retrieves a list of manual test runs for the specified project and filters
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <param name="remoteFilters">An optional array of (PropertyName, PropertyValue) filters</param>
        /// <returns>Array of manual test run objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_RetrieveManual2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of automated test runs for the specified project (no filters)
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <returns>Array of automated test run objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction);

        /// <summary>
        /// Retrieves a list of automated test runs for the specified project and filters
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <param name="remoteFilters">An optional array of (PropertyName, PropertyValue) filters</param>
        /// <returns>Array of automated test run objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Creates new manual test runs for the specified project, based on the associated test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set to use as the basis for the new test runs</param>
        /// <returns>Array of RemoteManualTestRun</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_CreateFromTestSet(string project_id, string test_set_id);

        /// <summary>
        /// Creates new manual test runs for the specified project, based on the provided test cases
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The release this is being created under (optional)</param>
        /// <param name="testCaseIds">The list of test cases</param>
        /// <returns>Array of RemoteManualTestRun</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_CreateFromTestCases(string project_id, string release_id, List<int> testCaseIds);

        #endregion

        #region "TestSet"

        /// <summary>
        /// Retrieves the comments associated with a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set we want the comments for</param>
        /// <returns>The list of comments</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> TestSet_RetrieveComments(string project_id, string test_set_id);

        /// <summary>
        /// Adds a comment to a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set we're adding the comment to</param>
        /// <param name="remoteComment">The data item to add. If the new comment needs to be blank pass in a dummy DataObject.</param>
        /// <returns>data item</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment TestSet_CreateComment(string project_id, string test_set_id, RemoteComment remoteComment);

        /// <summary>
        /// Retrieves the test sets for a particular project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The test sets</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestSet> TestSet_Retrieve1(string project_id);

        /// <summary>
        /// Creates a new test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="parent_test_set_folder_id">The ID of the test set folder to put this set in</param>
        /// <param name="remoteTestSet">The data-item to be inserted</param>
        /// <returns>The newly created test set</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSet TestSet_Create(string project_id, string parent_test_set_folder_id, RemoteTestSet remoteTestSet);

        /// <summary>
        /// Creates a new folder for test sets
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="parent_test_set_folder_id">The ID of the parent test set folder to put this folder in</param>
        /// <param name="remoteTestSet">The data-item to be inserted (name, description, etc.)</param>
        /// <returns>The newly created test set folder (with a negative id)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSet TestSet_CreateFolder(string project_id, string parent_test_set_folder_id, RemoteTestSet remoteTestSet);

        /// <summary>
        /// Removes a mapped test case from a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <param name="test_set_test_case_id">The ID of the test set - test case mapping  to remove</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_RemoveTestMapping(string project_id, string test_set_id, string test_set_test_case_id);

        /// <summary>
        /// Retrieves the list of mapped test cases to a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <returns>Array of mapped test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(string project_id, string test_set_id);

        /// <summary>
        /// Updates a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteTestSet">The data-item to be updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Update(string project_id, RemoteTestSet remoteTestSet);

        /// <summary>
        /// Retrieves a list of test sets for the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">What row the data returned to begin at</param>
        /// <param name="number_of_rows">What the maximum number of rows to return</param>
        /// <param name="remoteFilters">The list of filters to apply to the results</param>
        /// <returns>A list of data items representing the test set</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_Retrieve2(string project_id, string starting_row, string number_of_rows, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a test set by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <returns>Data item containing the test set</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSet TestSet_RetrieveById(string project_id, string test_set_id);

        /// <summary>
        /// Retrieves a list of test sets for testsets owned by the current user
        /// </summary>
        /// <returns>A list of data items representing the test sets</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestSet> TestSet_RetrieveForOwner();

        /// <summary>
        /// Adds a new test case to a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="owner_id">The ID of the owner to use</param>
        /// <param name="existing_test_set_test_case_id">The id of an existing mapping to use as a template (optional)</param>
        /// <param name="parameters">The list of test case parameters (optional)</param>
        /// <returns>The data item (with the ID filled in)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(string project_id, string test_set_id, string test_case_id, string owner_id, string existing_test_set_test_case_id, List<RemoteTestSetTestCaseParameter> parameters);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Delete(string project_id, string test_set_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Move(string project_id, string test_set_id, string destination_test_set_folder_id);

        [OperationContract]
        [WebInvoke]
        long TestSet_Count1(string project_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestSet_Count2(string project_id, List<RemoteFilter> remoteFilters);

        #endregion

        #region "User"

        /// <summary>
        /// Create a new user
        /// </summary>
        /// <param name="password">The password (must meet the complexity policy)</param>
        /// <param name="password_question">The password question</param>
        /// <param name="password_answer">The password answer</param>
        /// <param name="project_id">The id of the project to assign, if any</param>
        /// <param name="project_role_id">The id of the project role to assign</param>
        /// <param name="remoteUser">The new user to add</param>
        /// <returns>The newly created user object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteUser User_Create(string password, string password_question, string password_answer, string project_id, string project_role_id, RemoteUser remoteUser);

        /// <summary>
        /// Retrieves the user that is currently logged in
        /// </summary>
        /// <returns>The RemoteUser</returns>
        [OperationContract]
        [WebInvoke]
        RemoteUser User_Retrieve();

        /// <summary>
        /// Retrieves the specified user - administrators see more data
        /// </summary>
        /// <param name="user_id">The id of the user you want to retrieve</param>
        /// <returns>The RemoteUser</returns>
        [OperationContract]
        [WebInvoke]
        RemoteUser User_RetrieveById(string user_id);

        /// <summary>
        /// Retrieves the specified user - administrators see more data
        /// </summary>
        /// <param name="user_name">The username of the user you want to retrieve</param>
        /// <returns>The RemoteUser</returns>
        [OperationContract]
        [WebInvoke]
        RemoteUser User_RetrieveByUserName(string user_name);

        /// <summary>
        /// Deletes an existing user - can only be invoked by an administrator
        /// </summary>
        /// <param name="user_id">The id of the user you want to delete</param>
        [OperationContract]
        [WebInvoke]
        void User_Delete(string user_id);

        #endregion
    }
}
