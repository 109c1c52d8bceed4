using System;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// The service contract of the version 5.0 SOAP web service
    /// </summary>
    /// <remarks>Implemented by <see cref="SoapService"/></remarks>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/v5.0/", SessionMode = SessionMode.Allowed)]
    public interface ISoapService : IService
    {
        #region "Association"

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAssociation Association_Create(RemoteAssociation remoteAssociation);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Association_Update(RemoteAssociation remoteAssociation);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAssociation> Association_RetrieveForArtifact(int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort);

        #endregion

        #region "AutomationEngine"

        /// <summary>
        /// Updates an automation engine
        /// </summary>
        /// <param name="remoteEngine">The automation engine to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void AutomationEngine_Update(RemoteAutomationEngine remoteEngine);

        /// <summary>
        /// Retrieves a list of all the current automation engines in the system
        /// </summary>
        /// <param name="activeOnly">Should only return active engines</param>
        /// <returns>List of automation engines</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomationEngine> AutomationEngine_Retrieve(bool activeOnly);

        /// <summary>
        /// Retrieves a single automation engine
        /// </summary>
        /// <param name="automationEngineId">The ID of the automation engine you want to retrieve</param>
        /// <returns>Return null if automation engine not found</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationEngine AutomationEngine_RetrieveById(int automationEngineId);

        /// <summary>
        /// Retrieves an automation engine by its token. Returns null if the engine does not exist.
        /// </summary>
        /// <param name="token">The token of the engine</param>
        /// <returns>The automation engine</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationEngine AutomationEngine_RetrieveByToken(string token);

        /// <summary>
        /// Creates a new engine and returns it
        /// </summary>
        /// <param name="remoteEngine">The engine to save</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationEngine AutomationEngine_Create(RemoteAutomationEngine remoteEngine);

        #endregion

        #region "AutomationHost"

        /// <summary>
        /// Retrieves a list of automation hosts in a project
        /// </summary>
        /// <param name="remoteSort">The sort options</param>
        /// <param name="startingRow">The row number of the first row to return</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>Array containing the list of automation hosts</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomationHost> AutomationHost_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves an automation host by its Id. Returns null if the host does not exist.
        /// </summary>
        /// <param name="automationHostId">The artifact id of the host</param>
        /// <returns>The automation host</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationHost AutomationHost_RetrieveById(int automationHostId);

        /// <summary>
        /// Retrieves an automation host by its token. Returns null if the host does not exist.
        /// </summary>
        /// <param name="token">The token of the host</param>
        /// <returns>The automation host</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationHost AutomationHost_RetrieveByToken(string token);

        /// <summary>
        /// Creates a new automation host
        /// </summary>
        /// <param name="remoteAutomationHost">The automation host to add</param>
        /// <returns>The added automation host (w/id)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteAutomationHost AutomationHost_Create(RemoteAutomationHost remoteAutomationHost);

        /// <summary>
        /// Updates an existing automation host
        /// </summary>
        /// <param name="remoteAutomationHost">The host to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void AutomationHost_Update(RemoteAutomationHost remoteAutomationHost);

        /// <summary>
        /// Deleted an automation host
        /// </summary>
        /// <param name="automationHostId">The id of the automation host to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void AutomationHost_Delete(int automationHostId);

        #endregion

        #region "Build"

        /// <summary>
        /// Retrieves the list of builds
        /// </summary>
        /// <param name="releaseId">The ID of the release/sprint or -1 to return all builds in the project</param>
        /// <param name="remoteFilters">The set of filters that are to be applied</param>
        /// <param name="remoteSort">The field to sort by (or NULL for none)</param>
        /// <param name="startingRow">The starting row number (1 = first)</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        /// <returns>List of the build objects that match the cross product between the projectid and the release id</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteBuild> Build_RetrieveByReleaseId(int releaseId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves a single build
        /// </summary>
        /// <param name="buildId">The ID of the build you want to retrieve</param>
        /// <returns>Return null if not found</returns>
        /// <param name="releaseId">The ID of the release that the build belongs to</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteBuild Build_RetrieveById(int releaseId, int buildId);

        /// <summary>
        /// Creates a new build in the system
        /// </summary>
        /// <param name="remoteBuild">The build you want to create</param>
        /// <returns>The newly created build</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteBuild Build_Create(RemoteBuild remoteBuild);

        #endregion

        #region "Component"

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComponent> Component_Retrieve(bool activeOnly, bool includeDeleted);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComponent Component_RetrieveById(Int32 componentId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComponent Component_Create(RemoteComponent remoteComponent);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Component_Update(RemoteComponent remoteComponent);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Component_Delete(Int32 componentId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Component_Undelete(Int32 componentId);

        #endregion

        #region "CustomProperty"

        /// <summary>
        /// Retrieves the custom property definitions for a particular artifact type
        /// </summary>
        /// <param name="artifactTypeId">The id of the type of artifact</param>
        /// <param name="includeDeleted">Should we include custom properties assigned to deleted artifacts</param>
        /// <returns>List of matching custom properties</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(int artifactTypeId, bool includeDeleted);

        /// <summary>
        /// Retrieves a custom list
        /// </summary>
        /// <returns>List of custom list values</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteCustomList CustomProperty_RetrieveCustomListById(int customListId);

        /// <summary>
        /// Retrieves the custom lists of the project's template
        /// </summary>
        /// <returns>List of custom lists</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteCustomList> CustomProperty_RetrieveCustomLists();

        /// <summary>
        /// Updates a custom list and any custom list values
        /// </summary>
        /// <param name="remoteCustomList">The custom list and its values to be updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_UpdateCustomList(RemoteCustomList remoteCustomList);

        /// <summary>
        /// Adds a new custom list
        /// </summary>
        /// <param name="remoteCustomList">The custom list to be created (and any values)</param>
        /// <returns>The new custom list object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteCustomList CustomProperty_AddCustomList(RemoteCustomList remoteCustomList);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteCustomListValue CustomProperty_AddCustomListValue(RemoteCustomListValue remoteCustomListValue);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteCustomProperty CustomProperty_AddDefinition(RemoteCustomProperty remoteCustomProperty, int? customListId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_DeleteDefinition(int customPropertyId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_UpdateDefinition(RemoteCustomProperty remoteCustomProperty);

        #endregion

        #region "DataMapping"

        /// <summary>
        /// Retrieves a mapping for a field value in an artifact
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <param name="artifactFieldId">The id of the artifact field (e.g. TestCaseTypeId)</param>
        /// <returns>List of mappings for current project</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDataMapping> DataMapping_RetrieveFieldValueMappings(int dataSyncSystemId, int artifactFieldId);

        /// <summary>
        /// Retrieves a mapping for a custom property
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <param name="artifactTypeId">The artifact type</param>
        /// <param name="customPropertyId">The id of the custom property</param>
        /// <returns>List of mappings for current project</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDataMapping DataMapping_RetrieveCustomPropertyMapping(int dataSyncSystemId, int artifactTypeId, int customPropertyId);

        /// <summary>
        /// Retrieves a mapping custom property list value
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <param name="artifactTypeId">The artifact type</param>
        /// <param name="customPropertyId">The id of the custom property list</param>
        /// <returns>List of mappings for current project</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDataMapping> DataMapping_RetrieveCustomPropertyValueMappings(int dataSyncSystemId, int artifactTypeId, int customPropertyId);

        /// <summary>
        /// Retrieves a mapping of projects for a particular plug-in
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <returns>List of mappings for current project</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDataMapping> DataMapping_RetrieveProjectMappings(int dataSyncSystemId);

        /// <summary>
        /// Retrieves a mapping of users across all projects
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <returns>List of mappings</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDataMapping> DataMapping_RetrieveUserMappings(int dataSyncSystemId);

        /// <summary>
        /// Adds mappings for users
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="remoteDataMappings">The list of mappings to create</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataMapping_AddUserMappings(int dataSyncSystemId, List<RemoteDataMapping> remoteDataMappings);

        /// <summary>
        /// Retrieves the artifact mappings for the current user's active project
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="artifactTypeId">The artifact type id</param>
        /// <returns>List of project artifact mappings</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDataMapping> DataMapping_RetrieveArtifactMappings(int dataSyncSystemId, int artifactTypeId);

        /// <summary>
        /// Searches the artifact mappings for where the external key matches for each project the
        /// currently logged in user is a member of
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="artifactTypeId">The artifact type id</param>
        /// <param name="externalKey">The external key to search for</param>
        /// <returns>List of project artifact mappings</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteProjectArtifact> DataMapping_SearchArtifactMappings(int dataSyncSystemId, int artifactTypeId, string externalKey);

        /// <summary>
        /// Adds new mappings for artifacts
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="artifactTypeId">The artifact type id</param>
        /// <param name="remoteDataMappings">The list of mappings to create</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataMapping_AddArtifactMappings(int dataSyncSystemId, int artifactTypeId, List<RemoteDataMapping> remoteDataMappings);

        /// <summary>
        /// Removes mappings for artifacts
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="artifactTypeId">The artifact type id</param>
        /// <param name="remoteDataMappings">The list of mappings to remove</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataMapping_RemoveArtifactMappings(int dataSyncSystemId, int artifactTypeId, List<RemoteDataMapping> remoteDataMappings);

        #endregion

        #region "DataSyncSystem"

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDataSyncSystem DataSyncSystem_RetrieveById(int dataSyncSystemId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDataSyncSystem DataSyncSystem_Create(RemoteDataSyncSystem remoteDataSyncSystem);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_Update(RemoteDataSyncSystem remoteDataSyncSystem);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDataSyncSystem> DataSyncSystem_Retrieve();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_SaveRunFailure(int dataSyncSystemId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_SaveRunSuccess(int dataSyncSystemId, DateTime lastRunDate);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_SaveRunWarning(int dataSyncSystemId, DateTime lastRunDate);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_WriteEvent(String message, String details, int eventLogEntryType);

        #endregion

        #region "Document"

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocument> Document_RetrieveForFolder(int folderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberRows);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocument> Document_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberRows);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_DeleteFromArtifact(int attachmentId, int artifactTypeId, int artifactId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_Delete(int attachmentId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        byte[] Document_OpenFile(int attachmentId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocumentType> Document_RetrieveTypes(bool activeOnly);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocumentFolder Document_AddFolder(RemoteDocumentFolder remoteDocumentFolder);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_UpdateFolder(RemoteDocumentFolder remoteDocumentFolder);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_DeleteFolder(int projectAttachmentFolderId);

        /// <summary>
        /// Allows the addition of a new version of a file attachment or document
        /// </summary>
        /// <param name="remoteDocumentVersion">The document version object to add the new version to</param>
        /// <param name="binaryData">The binary data containing the file in memory to upload</param>
        /// <param name="makeCurrent">Should the new version be made the current document, or just a historical version</param>
        /// <returns>The updated document version object with the new attachment version-id</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocumentVersion Document_AddFileVersion(RemoteDocumentVersion remoteDocumentVersion, byte[] binaryData, bool makeCurrent);

        /// <summary>
        /// Allows the addition of a new version of a URL-based document
        /// </summary>
        /// <param name="remoteDocumentVersion">The document version object to add the new version to</param>
        /// <param name="makeCurrent">Should the new version be made the current document, or just a historical version</param>
        /// <returns>The updated document version object with the new attachment version-id</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocumentVersion Document_AddUrlVersion(RemoteDocumentVersion remoteDocumentVersion, bool makeCurrent);

        /// <summary>
        /// Retrieves all the document folders in the current project
        /// </summary>
        /// <returns>Array of document folders</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocumentFolder> Document_RetrieveFolders();

        /// <summary>
        /// Retrieves a specific document folder
        /// </summary>
        /// <param name="folderId">The id of the document folder to retrieve</param>
        /// <returns>The document folder</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocumentFolder Document_RetrieveFolderById(int folderId);

        /// <summary>
        /// Retrieves a specific document from the current project
        /// </summary>
        /// <param name="attachmentId">The id of the document to retrieve</param>
        /// <returns>The document, or null if it does not exist</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocument Document_RetrieveById(int attachmentId);

        /// <summary>
        /// Retrieves all the documents in the current project associated with a particular artifact
        /// </summary>
        /// <param name="artifactTypeId">The artifact type of the artifact the associated documents is being retrieved for</param>
        /// <param name="artifactId">The artifact that the documents are being retrieved for</param>
        /// <param name="remoteFilters">An array of filters to limit the results</param>
        /// <param name="remoteSort">The current sort to use in the query</param>
        /// <returns>An array containing active documents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocument> Document_RetrieveForArtifact(int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort);

        /// <summary>
        /// Adds a particular attachment (already uploaded into the document library) to an artifact's
        /// list of associated attachments
        /// <param name="artifactTypeId">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact to update</param>
        /// <param name="attachmentId">The attachment to be linked to the artifact</param>
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_AddToArtifactId(int artifactTypeId, int artifactId, int attachmentId);

        /// <summary>
        /// Adds a new file attachment
        /// <param name="remoteDocument">The details of the new attachment to add. Note AttachmentId should be null</param>
        /// <param name="binaryData">The binary data for the file attachment.</param>
        /// </summary>
        /// <returns>The document with its new id populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteDocument Document_AddFile(RemoteDocument remoteDocument, byte[] binaryData);

        /// <summary>
        /// Adds a new URL-type attachment (link to external website)
        /// <param name="remoteDocument">The details of the new attachment to add. Note AttachmentId should be null</param>
        /// </summary>
        /// <returns>The document with its new id populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteDocument Document_AddUrl(RemoteDocument remoteDocument);

        #endregion

        #region "History"

        /// <summary>Retrieves change set data for a specific artifact </summary>
        /// <param name="artifactTypeId">The type of artifact we're looking at</param>
        /// <param name="artifactId">The artifact to look</param>
        /// <param name="remoteFilters">Any filters to apply (in addition to the global filters).</param>
        /// <param name="remoteSort">The sorting to use</param>
        /// <param name="startingRow">The starting row to retrieve (one based)</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteHistoryChange> History_RetrieveForArtifact(int artifactTypeId, int artifactId, int startingRow, int numberOfRows, RemoteSort remoteSort, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a specific change set and all of its details (i.e. individual changes).
        /// </summary>
        /// <param name="historyChangeSetId">The id of the change set to retrieve.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteHistoryChangeSet History_RetrieveById(int historyChangeSetId);

        #endregion

        #region "Incident"

        /// <summary>
        /// Returns the list of incident priority values.
        /// </summary>
        /// <returns>List of priority values and their properties.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncidentPriority> Incident_RetrievePriorities();

        /// <summary>
        /// Returns the list of incident severity values.
        /// </summary>
        /// <returns>List of severity values and their properties.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncidentSeverity> Incident_RetrieveSeverities();

        /// <summary>
        /// Returns the list of incident type values.
        /// </summary>
        /// <returns>List of type values and their properties.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncidentType> Incident_RetrieveTypes();

        /// <summary>
        /// Returns the list of incident status values.
        /// </summary>
        /// <returns>List of status values and their properties.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncidentStatus> Incident_RetrieveStatuses();

        /// <summary>
        /// Returns the default incident status of a project
        /// </summary>
        /// <returns>The default RemoteIncidentStatus object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentStatus Incident_RetrieveDefaultStatus();

        /// <summary>
        /// Returns the default incident type of a project
        /// </summary>
        /// <returns>The default RemoteIncidentType</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentType Incident_RetrieveDefaultType();

        /// <summary>
        /// Returns a list of the possible incident workflow transitions available for the
        /// current user in the current project.
        /// </summary>
        /// <param name="currentTypeId">The incident type id they are currently in (not relevant to transition)</param>
        /// <param name="currentStatusId">The artifact status id they are currently in</param>
        /// <param name="isDetector">Whether the user is the detector on the artifact</param>
        /// <param name="isOwner">Whether the user is the owner on the artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowTransition> Incident_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isDetector, bool isOwner);

        /// <summary>
        /// Returns a list of the incident workflow field states appropriate for the specified artifact
        /// </summary>
        /// <param name="currentTypeId">The incident type id they are currently in</param>
        /// <param name="currentStatusId">The artifact status id they are currently in</param>
        /// <returns>List of fields and their states</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowField> Incident_RetrieveWorkflowFields(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Returns an array containing the states for each of the workflow custom properties
        /// </summary>
        /// <param name="currentTypeId">The incident type id they are currently in</param>
        /// <param name="currentStatusId">The artifact status id they are currently in</param>
        /// <returns>List containing the custom property states</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowCustomProperty> Incident_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Returns a count of all the incidents that fit in the filter settings
        /// </summary>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <returns>Count of all incidents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Incident_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves an individual project incident using its unique Id
        /// </summary>
        /// <param name="incidentId">The Incident Id you want to retrieve</param>
        /// <returns>The Incident</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncident Incident_RetrieveById(int incidentId);

        /// <summary>
        /// Updates an existing incident
        /// </summary>
        /// <param name="remoteIncident">The incident</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Incident_Update(RemoteIncident remoteIncident);

        /// <summary>
        /// Deletes an incident from the system
        /// </summary>
        /// <param name="incidentId">The id of the incident to be deleted.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Incident_Delete(int incidentId);

        /// <summary>
        /// Creates a new incident
        /// </summary>
        /// <param name="remoteIncident">The incident to create</param>
        /// <returns>The newly created incident (with primary key id filled in)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteIncident Incident_Create(RemoteIncident remoteIncident);

        /// <summary>
        /// Adds a new custom incident severity to a template
        /// </summary>
        /// <param name="remoteIncidentSeverity">The incident severity to be added</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentSeverity Incident_AddSeverity(RemoteIncidentSeverity remoteIncidentSeverity);

        /// <summary>
        /// Adds a new custom incident type to a template
        /// </summary>
        /// <param name="remoteIncidentType">The incident type to be added</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentType Incident_AddType(RemoteIncidentType remoteIncidentType);

        /// <summary>
        /// Adds a new custom incident status to a template
        /// </summary>
        /// <param name="remoteIncidentStatus">The incident status to be added</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentStatus Incident_AddStatus(RemoteIncidentStatus remoteIncidentStatus);

        /// <summary>
        /// Adds a new custom incident priority to a template
        /// </summary>
        /// <param name="remoteIncidentPriority">The incident priority to be added</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentPriority Incident_AddPriority(RemoteIncidentPriority remoteIncidentPriority);

        #endregion

        #region "Message"

        /// <summary>
        /// Returns the number of unread messages if any
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteMessageInfo Message_GetInfo();

        /// <summary>
        /// Posts a new message
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Message_PostNew(int recipientUserId, string messageText);

        /// <summary>
        /// Marks all of the messages from a particular sender as read
        /// </summary>
        /// <param name="senderUserId">The id of the sender whose messages to mark</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Message_MarkAllAsRead(int senderUserId);

        /// <summary>
        /// Returns a list of users with unread messages
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteUserMessage> Message_GetUnreadMessageSenders();

        /// <summary>
        /// Returns all the unread messages for the current user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteMessage> Message_RetrieveUnread();

        #endregion

        #region "Project"

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteProject Project_Create(RemoteProject remoteProject, int? existingProjectId);

        /// <summary>Deletes a project</summary>
        /// <param name="projectId">The ID of the project to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_Delete(int projectId);

        /// <summary>Retrieves all of the projects that the user is allowed to access or all projects if an administrator</summary>
        /// <returns>Array of projects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteProject> Project_Retrieve();

        /// <summary>Retrieves a project by its ID</summary>
        /// <returns>Project record</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteProject Project_RetrieveById(int projectId);

        /// <summary>Adds a new project user membership</summary>
        /// <returns>Nothing</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_AddUserMembership(RemoteProjectUser remoteProjectUser);

        /// <summary>Updates an existing project user membership</summary>
        /// <returns>Nothing</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_UpdateUserMembership(RemoteProjectUser remoteProjectUser);

        /// <summary>
        /// Retrieves all the members in a project
        /// </summary>
        /// <returns>List of RemoteProjectUser</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteProjectUser> Project_RetrieveUserMembership();

        /// <summary>
        /// Allows the user to run cache refresh on project
        /// </summary>
        /// <param name="releaseId">The release to use</param>
        /// <param name="runInBackground">Should the refresh run in the background</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_RefreshProgressExecutionStatusCaches(int? releaseId, bool runInBackground);

        #endregion

        #region "ProjectRole"

        /// <summary>Retrieves all of the project roles within the system</summary>
        /// <returns>Array of project roles</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteProjectRole> ProjectRole_Retrieve();

        #endregion

        #region "Release"

        /// <summary>
        /// Returns the workflow field states for the given release type and status. The workflow is
        /// found through the project's template, so the same type ID can map to a different
        /// workflow in another project.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowField> Release_RetrieveWorkflowFields(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Returns the transitions open to the connected user from the given status. The creator
        /// and owner flags come from the client and affect which transitions the manager returns.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowTransition> Release_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isCreator, bool isOwner);

        /// <summary>
        /// Returns the custom property states that the release's workflow sets for the given type
        /// and status.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowCustomProperty> Release_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Returns every release in the connected project, each with its full set of custom
        /// properties.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRelease> Release_Retrieve( bool activeOnly );

        /// <summary>
        /// Retrieves the releases in the current project, filtered by the parameters passed in
        /// </summary>
        /// <param name="remoteFilters">What filters to apply</param>
        /// <param name="startingRow">The starting row (for paging)</param>
        /// <param name="numberOfRows">The number of rows desired (for paging)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRelease> Release_Retrieve2( List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows );

        /// <summary>
        /// Returns one release in the connected project, or null if it cannot be found.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteRelease Release_RetrieveById( int releaseId );

        /// <summary>
        /// Saves the client's changes to an existing release and its custom properties. The client
        /// must supply the release ID.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Release_Update( RemoteRelease remoteRelease);

        /// <summary>
        /// Moves a release one level down in the release hierarchy.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_Indent( int releaseId);

        /// <summary>
        /// Moves a release one level up in the release hierarchy.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_Outdent( int releaseId);

        /// <summary>
        /// Retrieves the total number of releases that match a filter clause
        /// </summary>
        /// <param name="remoteFilters">A list of the filters to apply</param>
        /// <returns>A count of the number of releases that match the filters</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Release_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of all the release statuses
        /// </summary>
        /// <returns>The list of release statuses</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteReleaseStatus> Release_RetrieveStatuses();

        /// <summary>
        /// Retrieves a list of all the release types
        /// </summary>
        /// <returns>The list of release types</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteReleaseType> Release_RetrieveTypes();

        #endregion

        #region "Requirement"

        /// <summary>
        /// Removes the association between a TestStep and a Requirement
        /// </summary>
        /// <param name="remoteReqTestStepMapping">The Requirement/TestStep association to be removed</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_RemoveTestStepCoverage(RemoteRequirementTestStepMapping remoteReqTestStepMapping);

        /// <summary>
        /// Retrieves a single requirement by its primary key
        /// </summary>
        /// <param name="requirementId">The requirement's ID</param>
        /// <returns>The requirement object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteRequirement Requirement_RetrieveById(int requirementId);

        /// <summary>
        /// Retrieves a list of requirements for the current project
        /// </summary>
        /// <param name="remoteFilters">The filters that should be applied</param>
        /// <param name="startingRow">What row to start retrieving</param>
        /// <param name="numberOfRows">Max number of rows to return</param>
        /// <returns>List of remote requirements</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirement> Requirement_Retrieve(List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows);

        /// <summary>
        /// Deletes an existing requirement in the system
        /// </summary>
        /// <param name="requirementId">The ID of the requirement to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Delete(int requirementId);

        /// <summary>
        /// Updates existing requirements in the system
        /// </summary>
        /// <param name="remoteRequirement"></param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Requirement_Update(RemoteRequirement remoteRequirement);

        /// <summary>
        ///  Retrieves list of comments for a specified requirement
        /// </summary>
        /// <param name="RequirementId">Requirement ID</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> Requirement_RetrieveComments(int RequirementId);

        /// <summary>
        ///  Creates a comment on a requirement
        /// </summary>
        /// <param name="remoteComment">The comment to add</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComment Requirement_CreateComment(RemoteComment remoteComment);

        /// <summary>
        /// Retrieves a list of requirement statuses
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirementStatus> Requirement_RetrieveStatuses();

        /// <summary>
        /// Retrieves the list of requirement types used by the current project
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirementType> Requirement_RetrieveTypes();

        /// <summary>
        /// Retrieves the workflow field-state settings for the specified type and status
        /// </summary>
        /// <param name="currentTypeId">The requirement type id</param>
        /// <param name="currentStatusId">The requirement status id</param>
        /// <returns>A list of fields and their state</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowField> Requirement_RetrieveWorkflowFields(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Retrieves the list of available workflow transitions the user can take from the current status
        /// </summary>
        /// <param name="currentTypeId">The current type of the requirement, indicates which workflow to pick</param>
        /// <param name="currentStatusId">The current status of the requirement</param>
        /// <param name="isCreator">Whether the user is the requirement's creator</param>
        /// <param name="isOwner">Whether the user is the requirement's owner</param>
        /// <returns>A flat list of following workflow transitions</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowTransition> Requirement_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isCreator, bool isOwner);

        /// <summary>
        /// Retrieves the list of workflow custom properties available for the specified current workflow state
        /// </summary>
        /// <param name="currentTypeId">The current type of the requirement, indicates which workflow to pick</param>
        /// <param name="currentStatusId">The current status of the requirement</param>
        /// <returns>A flat list of workflow custom properties</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowCustomProperty> Requirement_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Lists all the steps in a requirement sorted by their order
        /// </summary>
        /// <param name="requirementId">The id of the requirement to retrieve steps for</param>
        /// <returns>The list of requirement steps</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirementStep> Requirement_RetrieveSteps(int requirementId);

        /// <summary>
        /// Retrieves a specific requirement step by its id
        /// </summary>
        /// <param name="requirementStepId">The id of the step</param>
        /// <returns>The requirement step object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteRequirementStep Requirement_RetrieveStepById(int requirementStepId);

        /// <summary>
        /// Adds a requirement step to the specified requirement and inserts it after the existing step specified
        /// </summary>
        /// <param name="remoteRequirementStep">The remote requirement step object</param>
        /// <param name="existingRequirementStepId">The id of the existing step. If null it will be added to the end of the list.</param>
        /// <param name="creatorId">Optionally specify the user id to override the creator of this requirement step.</param>
        /// <returns>The updated requirement step object (with the new id)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteRequirementStep Requirement_AddStep(RemoteRequirementStep remoteRequirementStep, int? existingRequirementStepId, int? creatorId);

        /// <summary>
        /// Updates the specified requirement step in the specified requirement.
        /// Step updates are optimistic so any updates that are too old will not be saved.
        /// </summary>
        /// <param name="remoteRequirementStep">The requirement step to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_UpdateStep(RemoteRequirementStep remoteRequirementStep);

        /// <summary>
        /// Moves a requirement step up or down the step list
        /// </summary>
        /// <param name="requirementId">The requirement we're changing the list for</param>
        /// <param name="sourceRequirementStepId">The id of the step being moved</param>
        /// <param name="destinationRequirementStepId">The id of the step being moved after. If null, we'll add to the top of the list</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_MoveStep(int requirementId, int sourceRequirementStepId, int? destinationRequirementStepId);

        /// <summary>
        /// Deletes a specified requirement step
        /// </summary>
        /// <param name="requirementId">The id of the requirement that owns the step</param>
        /// <param name="requirementStepId">The id of the requirement step</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_DeleteStep(int requirementId, int requirementStepId);

        /// <summary>
        /// Adds a requirement to test-step coverage
        /// </summary>
        /// <param name="remoteReqTestStepMapping">The requirement test step mapping value</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_AddTestStepCoverage(RemoteRequirementTestStepMapping remoteReqTestStepMapping);

        /// <summary>
        /// Retrieves a list of requirement-test step mappings by requirement
        /// </summary>
        /// <param name="requirementId">The id of the requirement to get test step mappings from</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirementTestStepMapping> Requirement_RetrieveTestStepCoverage(int requirementId);

        /// <summary>
        /// Creates a new requirement
        /// </summary>
        /// <param name="remoteRequirement">Artifact that will be inserted into the system</param>
        /// <param name="indentPosition">+/- value for indent position</param>
        /// <returns>The new requirement (with its assigned id)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteRequirement Requirement_Create1(RemoteRequirement remoteRequirement, int indentPosition);

        /// <summary>
        /// Creates a new requirement with a specific parent requirement
        /// </summary>
        /// <param name="remoteRequirement">Artifact that will be inserted into the system</param>
        /// <param name="parentRequirementId">Artifact ID of the parent requirement</param>
        /// <returns>The new requirement (with its assigned id)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteRequirement Requirement_Create2(RemoteRequirement remoteRequirement, int? parentRequirementId);

        /// <summary>
        /// Indents a requirement
        /// </summary>
        /// <param name="requirementId">Artifact that will be indented</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Indent(int requirementId);

        /// <summary>
        /// Outdents a requirement
        /// </summary>
        /// <param name="requirementId">Artifact that will be outdented</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Outdent(int requirementId);

        /// <summary>
        /// Moves a requirement to a different parent document
        /// </summary>
        /// <param name="requirementId">Artifact that will be moved</param>
        /// <param name="destinationRequirementId">The new location for this artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Move(int requirementId, int? destinationRequirementId);

        /// <summary>
        /// Adds test coverage linkage to a requirement
        /// </summary>
        /// <param name="remoteReqTestCaseMapping">The remote requirement-testcase mapping entry to add</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_AddTestCoverage(RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        /// <summary>
        /// Removes test coverage linkage to a requirement
        /// </summary>
        /// <param name="remoteReqTestCaseMapping">The remote requirement-testcase mapping entry to remove</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_RemoveTestCoverage(RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        /// <summary>
        /// Retrieves the test coverage for a particular requirement
        /// </summary>
        /// <param name="requirementId">The ID of the requirement you want to retrieve coverage for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(int requirementId);

        /// <summary>
        /// Retrieves the requirements that are currently assigned to the currently authenticated user
        /// </summary>
        /// <returns>The prioritized list of requirements</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirement> Requirement_RetrieveForOwner();

        #endregion

        #region "SavedFilter"

        /// <summary>
        /// Retrieves all the saved filters for the current user
        /// </summary>
        /// <returns>A list of saved filters</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSavedFilter> SavedFilter_RetrieveForUser();

        #endregion

        #region "SourceCode"

        /// <summary>
        /// Retrieves the list of source code branches that the user is authorized to view
        /// </summary>
        /// <returns>List of branches</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSourceCodeBranch> SourceCode_RetrieveBranches();

        /// <summary>
        /// Retrieves the list of source code folders for a given branch and parent folder
        /// </summary>
        /// <param name="branchId">The ID of the branch to return (or the default if null)</param>
        /// <param name="parentFolderId">The ID of the parent folder of the folders to return (or null for the root)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSourceCodeFolder> SourceCode_RetrieveFoldersByParent(string branchId, string parentFolderId);

        /// <summary>
        /// Retrieves the list of source code files for a given folder
        /// </summary>
        /// <param name="branchId">The ID of the branch to retrieve files for</param>
        /// <param name="folderId">The ID of the folder to retrieve files for (leave empty for the root folder)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByFolder(string branchId, string folderId);

        /// <summary>
        /// Retrieves association details for all artifacts associated with a particular revision
        /// </summary>
        /// <param name="revisionId">The identifier of the commit/changeset</param>
        /// <param name="branchId">The identifier of the branch to filter by</param>
        /// <returns>A collection of active revision information</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteLinkedArtifact> SourceCode_RetrieveArtifactsForRevision(string branchId, string revisionId);

        /// <summary>
        /// Retrieves a collection of file matches for a source code revision
        /// </summary>
        /// <returns>List of file matches</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByRevision(string branchId, string revisionId);

        /// <summary>
        /// Retrieves a single source code file.
        /// </summary>
        /// <param name="branchId">The artifact's parent branch/repository</param>
        /// <param name="fileId">The Id of the file to retrieve</param>
        /// <returns>File details</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteSourceCodeFile SourceCode_RetrieveFileById(string branchId, string fileId);

        /// <summary>
        /// Retrieves a list of files for an artifact
        /// </summary>
        /// <param name="artifactTypeId">The type of artifact you want to retrieve files for</param>
        /// <param name="artifactId">The id of the artifact you want to retrieve files for</param>
        /// <returns>List of source code files</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesForArtifact(string branchId, int artifactTypeId, int artifactId);

        /// <summary>
        /// Opens the content of a specific version of a file
        /// </summary>
        /// <param name="branchId">The parent repo</param>
        /// <param name="fileId">The ID of the file</param>
        /// <param name="revisionId">The ID of the revision you want to fetch</param>
        /// <returns>The file's content</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        byte[] SourceCode_OpenFileById(string branchId, string fileId, string revisionId);

        /// <summary>
        /// Retrieves a filtered set of revisions within a branch
        /// </summary>
        /// <param name="branchId">The branch or repository you want to fetch revisions for</param>
        /// <param name="startRow">The starting row</param>
        /// <param name="numberRows">The number of rows to fetch</param>
        /// <param name="remoteSort">How to sort the list</param>
        /// <param name="remoteFilters">The list of filters to use</param>
        /// <returns>Revision commit info</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisions(string branchId, int startRow, int numberRows, RemoteSort remoteSort, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves the revisions for a particular file
        /// </summary>
        /// <param name="branchId">The branch id</param>
        /// <param name="fileId">The file id</param>
        /// <returns>History of file revisions</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForFile(string branchId, string fileId);

        /// <summary>
        /// Retrieves a single revision detail for a particular repository (branch)
        /// </summary>
        /// <param name="branchId">The id of the repo (branch)</param>
        /// <param name="revisionId">The unique id of the revision</param>
        /// <returns>The commit details</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteSourceCodeRevision SourceCode_RetrieveRevisionById(string branchId, string revisionId);

        /// <summary>
        /// Retrieves a list of revisions for a particular artifact
        /// </summary>
        /// <param name="branchId">The repository (branch)</param>
        /// <param name="artifactTypeId">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <returns>List of matching revisions</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForArtifact(string branchId, int artifactTypeId, int artifactId);

        #endregion

        #region "Subscription"

        /// <summary>Subscribes the current user to changes to an artifact, so they get alerted by email.</summary>
        /// <param name="artifactTypeId">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Subscription_SubscribeToArtifact(int artifactTypeId, int artifactId);

        /// <summary>Unsubscribes the current user from changes to an artifact.</summary>
        /// <param name="artifactTypeId">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Subscription_UnsubscribeFromArtifact(int artifactTypeId, int artifactId);

        /// <summary>Gets all of the artifact subscriptions for the user.</summary>
        /// <returns>List of artifact subscriptions for the user</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteArtifactSubscription> Subscription_RetrieveForUser();

        /// <summary>
        /// Gets a list of all notifications for the specific artifact. User must have permissions for the artifact etc.
        /// </summary>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <returns>The list of subscribers</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteArtifactSubscription> Subscription_RetrieveForArtifact(int artifactTypeId, int artifactId);

        #endregion

        #region "Task"

        /// <summary>
        /// Creates a new task folder
        /// </summary>
        /// <param name="remoteTaskFolder">The folder to be inserted</param>
        /// <returns>The newly created task folder object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTaskFolder Task_CreateFolder(RemoteTaskFolder remoteTaskFolder);

        /// <summary>
        /// Retrieves the complete list of task folders for the current project
        /// </summary>
        /// <returns>List of task folders</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTaskFolder> Task_RetrieveFolders();

        /// <summary>
        /// Retrieves the details of a particular task folder
        /// </summary>
        /// <param name="taskFolderId">The id of the folder to return</param>
        /// <returns>Populated folder object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTaskFolder Task_RetrieveFolderById(int taskFolderId);

        /// <summary>
        /// Retrieves the complete list of task folders based on the parent folder id
        /// </summary>
        /// <param name="parentTaskFolderId">The id of the parent task folder</param>
        /// <returns>List of task folders</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTaskFolder> Task_RetrieveFoldersByParent(int? parentTaskFolderId);

        /// <summary>
        /// Updates an existing task folder
        /// </summary>
        /// <param name="remoteTaskFolder">The folder object to be updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Task_UpdateFolder(RemoteTaskFolder remoteTaskFolder);

        /// <summary>
        /// Deletes an existing task folder
        /// </summary>
        /// <param name="taskFolderId">The id of the folder to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Task_DeleteFolder(int taskFolderId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Task_Update(RemoteTask remoteTask);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Task_Delete(int taskId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteTask Task_Create(RemoteTask remoteTask);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> Task_RetrieveComments(int TaskId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComment Task_CreateComment(RemoteComment remoteComment);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTaskStatus> Task_RetrieveStatuses();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTaskType> Task_RetrieveTypes();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowField> Task_RetrieveWorkflowFields(int currentTypeId, int currentStatusId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowTransition> Task_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isCreator, bool isOwner);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowCustomProperty> Task_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Returns the total number of tasks in the system using the filters specified
        /// </summary>
        /// <param name="remoteFilters">List of filters to apply</param>
        /// <returns>The total count</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        Int64 Task_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of tasks whose creation falls on or after the datetime passed in
        /// </summary>
        /// <param name="creationDate">The datetime of reference</param>
        /// <param name="startRow">The starting row (used in paging, 1 based)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>A list of data objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTask> Task_RetrieveNew(DateTime creationDate, int startRow, int numberOfRows);

        /// <summary>
        /// Retrieves a list of tasks based on the filter criteria
        /// </summary>
        /// <param name="remoteFilters">List of filters to apply</param>
        /// <param name="remoteSort">The sort criteria to apply</param>
        /// <param name="startingRow">The starting row (used in paging, 1 based)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>A list of data objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTask> Task_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves a list of tasks by the current user id
        /// </summary>
        /// <returns>List of tasks</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTask> Task_RetrieveForOwner();

        /// <summary>
        /// Retrieves a specific task based on its unique ID
        /// </summary>
        /// <param name="taskId">The ID of the requested task</param>
        /// <returns>The task that was returned</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTask Task_RetrieveById(int taskId);

        #endregion

        #region "TestCase"

        /// <summary>
        /// Creates a new empty test folder in the specified project
        /// </summary>
        /// <param name="remoteTestCaseFolder">The test case folder to be created</param>
        /// <returns>The populated test case folder</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestCaseFolder TestCase_CreateFolder(RemoteTestCaseFolder remoteTestCaseFolder);

        /// <summary>
        /// Retrieves the hierarchical set of test folders for the current project
        /// </summary>
        /// <returns>The list of test folders (and sub-folders)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCaseFolder> TestCase_RetrieveFolders();

        /// <summary>
        /// Retrieves the list of test cases by applying a filter/sort to the complete
        /// list of test cases in current project
        /// </summary>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <param name="remoteSort">The sort to apply</param>
        /// <param name="startingRow">The first row of the non-filtered dataset to return (1-based)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <param name="releaseId">The release filter (optional)</param>
        /// <returns>A filtered/sorted list of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId);

        /// <summary>
        /// Counts the number of test cases matching a filter in the current project
        /// </summary>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <param name="releaseId">The release filter (optional)</param>
        /// <returns>The filtered count</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestCase_Count(List<RemoteFilter> remoteFilters, int? releaseId);

        /// <summary>
        /// Counts the number of test cases matching a filter in the specified folder
        /// </summary>
        /// <param name="testCaseFolderId">The ID of the test case folder</param>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <param name="releaseId">The release filter (optional)</param>
        /// <returns>The filtered count</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestCase_CountForFolder(int? testCaseFolderId, List<RemoteFilter> remoteFilters, int? releaseId);

        /// <summary>
        /// Retrieves the list of test cases assigned to the currently authenticated user
        /// </summary>
        /// <returns>A filtered/sorted list of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_RetrieveForOwner();

        /// <summary>
        /// Creates a test case and populates its primary key
        /// </summary>
        /// <param name="remoteTestCase">The data object that contains the test case to be created - primary key will be populated by method</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteTestCase TestCase_Create(RemoteTestCase remoteTestCase);

        /// <summary>
        /// Retrieves the list of fields associated with a test case and current type, status and workflow
        /// </summary>
        /// <param name="currentTypeId">The ID of the current test case type</param>
        /// <param name="currentStatusId">The ID of the current test case status</param>
        /// <returns>List of fields and states</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowField> TestCase_RetrieveWorkflowFields(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Retrieves the list of transitions associated with a test case and current type and status values
        /// </summary>
        /// <param name="currentTypeId">The ID of the current test case type</param>
        /// <param name="currentStatusId">The ID of the current test case status</param>
        /// <param name="isCreator">Is the user the creator of the test case</param>
        /// <param name="isOwner">Is the user the owner of the test case</param>
        /// <returns>List of transitions</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowTransition> TestCase_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isCreator, bool isOwner);

        /// <summary>
        /// Retrieves the list of custom properties associated with a test case and current type, status and workflow
        /// </summary>
        /// <param name="currentTypeId">The ID of the current test case type</param>
        /// <param name="currentStatusId">The ID of the current test case status</param>
        /// <returns>List of fields and states</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteWorkflowCustomProperty> TestCase_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId);

        /// <summary>
        /// Retrieves the test case folders under a particular parent folder (optionally for a release)
        /// </summary>
        /// <param name="parentTestCaseFolderId">The (optional) id of the parent folder to return folders for</param>
        /// <param name="releaseId">The (optional) id of the release</param>
        /// <returns>The list of assocated folders</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCaseFolder> TestCase_RetrieveFoldersByParent(int? parentTestCaseFolderId, int? releaseId);

        /// <summary>
        /// Retrieves test cases in a particular folder in the system
        /// </summary>
        /// <param name="testCaseFolderId">The (optional) id of the folder to return test cases for</param>
        /// <returns>The list of assocated test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_RetrieveByFolder(int? testCaseFolderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId);

        /// <summary>
        /// Returns a specific test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case to retrieve</param>
        /// <returns>The object containing the test case object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestCase TestCase_RetrieveById(int testCaseId);

        /// <summary>
        /// Returns a specific test case folder
        /// </summary>
        /// <param name="testCaseFolderId">The id of the test case folder to retrieve</param>
        /// <returns>The object containing the test case folder object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestCaseFolder TestCase_RetrieveFolderById(int testCaseFolderId);

        /// <summary>
        /// Retrieves test cases in a particular test set. This only retrieves the info on the test cases, not any of the
        /// historical information about when they've been executed.
        /// It does not take filters or pagination since the number of items per test set should be small
        /// </summary>
        /// <param name="testSetId">The test set to retrieve key test case fields for</param>
        /// <returns>The list of assocated test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_RetrieveByTestSetId(int testSetId);

        /// <summary>
        /// Retrieves test case parameters in a particular test case. Does not take filters or pagination
        /// since the number of items per test case should be small (a dozen or so)
        /// </summary>
        /// <param name="testCaseId">The test case to retrieve parameters for</param>
        /// <returns>The list of assocated parameters</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCaseParameter> TestCase_RetrieveParameters(int testCaseId);

        /// <summary>
        /// Retrieves the step parameter values for a specific test case/step combo. Does not take filters or pagination
        /// since the number of items should be small (a dozen or so)
        /// </summary>
        /// <param name="testCaseId">The test case to retrieve parameters for</param>
        /// <param name="testStepId">The test step to retrieve parameters for</param>
        /// <returns>The list of parameter values</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(int testCaseId, int testStepId);

        /// <summary>
        /// Modifies an existing test case in the system
        /// </summary>
        /// <param name="remoteTestCase">The modified name of the test case</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_Update(RemoteTestCase remoteTestCase);

        /// <summary>
        /// Updates an existing test case folder
        /// </summary>
        /// <param name="remoteTestCaseFolder">The updated test case folder details</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_UpdateFolder(RemoteTestCaseFolder remoteTestCaseFolder);

        /// <summary>
        /// Changes the display sequence position of a test step in a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="sourceTestStepId">The id of the source test step</param>
        /// <param name="destinationTestStepId">The id of the target test step (null for end of sequence)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_MoveStep(int testCaseId, int sourceTestStepId, int? destinationTestStepId);

        /// <summary>
        /// Changes the grouping of a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="destinationTestFolderId">The id of the destination test folder (null for root folder)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_Move(int testCaseId, int? destinationTestFolderId);

        /// <summary>
        /// Deletes an existing test case in the system
        /// </summary>
        /// <param name="testCaseId">The ID of the test case</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_Delete(int testCaseId);

        /// <summary>
        /// Deletes an existing test case folder
        /// </summary>
        /// <param name="testCaseFolderId">The ID of the folder</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_DeleteFolder(int testCaseFolderId);

        /// <summary>
        /// Deletes an existing test step
        /// </summary>
        /// <param name="testCaseId">The ID of the test case</param>
        /// <param name="testStepId">The ID of the test step</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_DeleteStep(int testCaseId, int testStepId);

        /// <summary>
        /// Adds or updates an automation script associated with a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="automationEngineId">The id of the automation engine that will run the script</param>
        /// <param name="urlOrFilename">Either the url to a script file, or the name of an attached script file</param>
        /// <param name="description">The description of the script</param>
        /// <param name="binaryData">The binary content of the attached script file (for uploads)</param>
        /// <param name="version">The version number of the script file</param>
        /// <param name="projectAttachmentTypeId">The id of the project attachment type for the script (null for default)</param>
        /// <param name="projectAttachmentFolderId">The id of the project attachment folder for the script (null for default)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_AddUpdateAutomationScript(int testCaseId, int? automationEngineId, string urlOrFilename, string description, Byte[] binaryData, string version, int? projectAttachmentTypeId, int? projectAttachmentFolderId);

        /// <summary>
        /// Creates a test case parameter token based on a name
        /// </summary>
        /// <param name="parameterName">The name of the parameter</param>
        /// <returns>The token name which you can store in the test case or test step description</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        string TestCase_CreateParameterToken(string parameterName);

        #endregion

        #region "TestConfiguration"

        /// <summary>
        /// Retrieves a specific test configuration set based on its ID
        /// </summary>
        /// <param name="testSetId">The id of the test set</param>
        /// <returns>The specific test set</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestConfigurationSet TestConfiguration_RetrieveForTestSet(int testSetId);

        /// <summary>
        /// Retrieves a specific test configuration set
        /// </summary>
        /// <param name="testConfigurationSetId">The id of the test configuration set</param>
        /// <returns>The specific test configuration set</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestConfigurationSet TestConfiguration_RetrieveSetById(int testConfigurationSetId);

        /// <summary>
        /// Retrieves the list of test configuration sets in this project
        /// </summary>
        /// <returns>List of test configuration sets</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestConfigurationSet> TestConfiguration_RetrieveSets();

        #endregion

        #region "TestRun"

        /// <summary>
        /// Retrieves a test run by id
        /// </summary>
        /// <param name="testRunId">The id of the test run</param>
        /// <returns>The test run data</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestRun TestRun_RetrieveById(int testRunId);

        /// <summary>
        /// Retrieves an automated test run by id
        /// </summary>
        /// <returns>The test run data</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomatedTestRun TestRun_RetrieveAutomatedById(int testRunId);

        /// <summary>
        /// Retrieves a manual test run by id
        /// </summary>
        /// <returns>The test run data</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteManualTestRun TestRun_RetrieveManualById(int testRunId);

        /// <summary>
        /// Records an automated test run
        /// </summary>
        /// <param name="remoteTestRun">The test run to record</param>
        /// <returns>The recorded test run, including its new id</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteAutomatedTestRun TestRun_RecordAutomated1(RemoteAutomatedTestRun remoteTestRun);

        /// <summary>
        /// Records an automated test run
        /// Is passed non-strongly typed arguments such as userName that are more easily accessible by non-web-based callers
        /// </summary>
        /// <param name="startDate">The date/time the test began executing</param>
        /// <param name="endDate">The date/time the test finished executing</param>
        /// <param name="executionStatusId">The execution status id representing the result of the test</param>
        /// <param name="runnerName">The name of the runner (Selenium, VuGen, etc.)</param>
        /// <param name="runnerTestName">The name of the test as recorded in the runner</param>
        /// <param name="runnerAssertCount">The number of assertions executed (if available)</param>
        /// <param name="runnerMessage">A short textual message indicating the status of the test run</param>
        /// <param name="runnerStackTrace">A longer textual description of the execution status of the test run</param>
        /// <param name="testRunFormatId">The format of the runner message and stack-trace (defaults to plain-text)</param>
        /// <param name="buildId">The id of the build that this test is being associated with</param>
        /// <param name="projectId">The id of the project that the test will run inside</param>
        /// <param name="userName">The login of a user with access to the project</param>
        /// <param name="password">The password of the above user</param>
        /// <param name="testCaseId">The id of the test case being executed</param>
        /// <param name="testSetTestCaseId">The id of the test set test case being executed (optional)</param>
        /// <param name="testSetId">The id of the test set being executed in (optional)</param>
        /// <param name="releaseId">the release (iteration) being executed in (optional)</param>
        /// <param name="testerUserId">The id of the user performing the test (if null will default to the authenticated user)</param>
        /// <returns>The test run id</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int TestRun_RecordAutomated2(string userName, string password, int projectId, int? testerUserId, int testCaseId, int? releaseId, int? testSetId, int? testSetTestCaseId, int? buildId, DateTime startDate, DateTime endDate, int executionStatusId, string runnerName, string runnerTestName, int runnerAssertCount, string runnerMessage, string runnerStackTrace, int testRunFormatId);

        /// <summary>
        /// Instantiates a test runs in the system based on the specified automation host token and date range of planned execution
        /// </summary>
        /// <param name="automationHostToken">The public token of the specified automation host</param>
        /// <returns>Array of remote test run</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(string automationHostToken, DateRange dateRange);

        /// <summary>
        /// Instantiates a test runs in the system based on the specified automation host token
        /// </summary>
        /// <param name="automationHostToken">The public token of the specified automation host</param>
        /// <returns>Array of remote test run</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost2(string automationHostToken);

        /// <summary>
        /// Retrieves a list of test runs in the system for a particular(!) test case
        /// </summary>
        /// <returns>Array of test run</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestRun> TestRun_RetrieveByTestCaseId(int testCaseId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves a list of test runs in the system that match the passed in filters
        /// </summary>
        /// <returns>Array of test run</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestRun> TestRun_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves a list of automated test runs in the system that match the passed in filters
        /// </summary>
        /// <returns>Array of test run</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves a list of manual test runs in the system that match the passed in filters
        /// </summary>
        /// <returns>Array of test run</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteManualTestRun> TestRun_RetrieveManual(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Records a set of automated test results in the system</summary>
        /// <param name="remoteTestRuns">The list of test runs we want to record</param>
        /// <returns>The saved test run data objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_RecordAutomated3(List<RemoteAutomatedTestRun> remoteTestRuns);

        /// <summary>Creates a new set of manual test runs in the system</summary>
        /// <param name="remoteTestRuns">The list of remote test run data items to record</param>
        /// <param name="endDate">The end date of the test run(s) we're recording</param>
        /// <returns>An array of remote test run data objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        List<RemoteManualTestRun> TestRun_Save(List<RemoteManualTestRun> remoteTestRuns, DateTime? endDate = null);

        /// <summary>
        /// Gets the total count of test runs that meet the passed in criteria
        /// </summary>
        /// <param name="remoteFilters">List of filter conditions - these are boolean ANDs - the order doesn't matter</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestRun_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Creates a test run from one or more test cases for the set of test case IDs
        /// </summary>
        /// <param name="testCaseIds">The IDs of the Test Cases to run</param>
        /// <param name="releaseId">The ID of the optional release (null for none)</param>
        /// <returns>The list of test runs that were generated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteManualTestRun> TestRun_CreateFromTestCases(List<int> testCaseIds, int? releaseId);

        /// <summary>
        /// Deletes a test run
        /// </summary>
        /// <param name="testRunId">The ID of the test run</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestRun_Delete(int testRunId);

        /// <summary>
        /// Creates a set of test runs from a specific test set
        /// </summary>
        /// <param name="testSetId">The ID of the test set to execute</param>
        /// <returns>The list of test runs that were generated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteManualTestRun> TestRun_CreateFromTestSet(int testSetId);

        /// <summary>
        /// Creates an automated test run from an automated test set
        /// </summary>
        /// <param name="testSetId">The ID of the test set to execute</param>
        /// <param name="automationHostToken">The token of the automation host</param>
        /// <returns>The list of test runs that were generated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(int testSetId, string automationHostToken);

        #endregion

        #region "TestSet"

        /// <summary>
        /// Used to count the total number of test sets in the specified testset folder
        /// </summary>
        /// <param name="testSetFolderId">The testset folder to retrieve the test sets for</param>
        /// <param name="remoteFilters">A list of filters to apply to the query [optional]</param>
        /// <param name="releaseId">The release to restrict the count to (optional)</param>
        /// <returns>The total number of test sets</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestSet_CountForFolder(int? testSetFolderId, List<RemoteFilter> remoteFilters, int? releaseId);

        /// <summary>
        /// Retrieves a list of test sets for the currently logged-in project
        /// </summary>
        /// <param name="remoteFilters">A list of filters to apply, an empty list means no filtering [optional]</param>
        /// <param name="remoteSort">The field to sort by [optional]</param>
        /// <param name="startingRow">The starting row [optional, defaults to 1]</param>
        /// <param name="numberOfRows">How many rows to retrieve [optional]</param>
        /// <param name="releaseId">Alternative release to restrict to</param>
        /// <returns>Array of test sets</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSet> TestSet_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId);

        /// <summary>
        /// Retrieves a list of test sets for the currently logged-in project in the specified test set folder
        /// </summary>
        /// <param name="testSetFolderId">The testset folder to retrieve the test sets for</param>
        /// <param name="remoteFilters">A list of filters to apply, an empty list means no filtering [optional]</param>
        /// <param name="remoteSort">The field to sort by [optional]</param>
        /// <param name="startingRow">The starting row [optional, defaults to 1]</param>
        /// <param name="numberOfRows">How many rows to retrieve [optional]</param>
        /// <param name="releaseId">Alternative release to restrict to</param>
        /// <returns>Array of test sets</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSet> TestSet_RetrieveByFolder(int? testSetFolderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId);

        /// <summary>
        /// Retrieves a list of test sets that are owned by the currently authenticated user
        /// </summary>
        /// <returns>Array of test sets</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSet> TestSet_RetrieveForOwner();

        /// <summary>
        /// Moves a test set to another test set folder
        /// </summary>
        /// <param name="testSetId">The id of the test set to move</param>
        /// <param name="destinationTestSetFolderId">The id of the destination test set folder (optional)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_Move(int testSetId, int? destinationTestSetFolderId);

        /// <summary>
        /// Retrieves the list of test cases associated with the specified test set
        /// </summary>
        /// <param name="testSetId">The id of the test set</param>
        /// <returns>List of matching test cases (contains no documents or detailed step data)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(int testSetId);

        /// <summary>
        /// Adds a single test mapping to a test set
        /// </summary>
        /// <param name="remoteTestSetTestCaseMapping">The test mapping</param>
        /// <param name="existingTestSetTestCaseId">Id of an existing mapping that is being moved out of the specific testset</param>
        /// <param name="parameters">A list of parameters that apply to the test case</param>
        /// <returns>List of test set test cases updated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping, int? existingTestSetTestCaseId, List<RemoteTestSetTestCaseParameter> parameters);

        /// <summary>
        /// Removes a single test mapping from a test set
        /// </summary>
        /// <param name="remoteTestSetTestCaseMapping">The resource to remove</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_RemoveTestMapping(RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping);

        /// <summary>
        /// Retrieves the comments on the specified test set item
        /// </summary>
        /// <param name="TestSetId">Id of the test set</param>
        /// <returns>List of comments with the comment text and user</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> TestSet_RetrieveComments(int TestSetId);

        /// <summary>
        /// Adds a new comment to a test set (requires the comment permissions)
        /// </summary>
        /// <param name="remoteComment">The text to the comment</param>
        /// <returns>Returns the newly created comment with the new ID</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComment TestSet_CreateComment(RemoteComment remoteComment);

        /// <summary>Retrieves the parameter values for the specified test set</summary>
        /// <param name="testSetId">The id of the test set we want to retrieve</param>
        /// <returns>A collection of parameter name+values</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSetParameter> TestSet_RetrieveParameters(int testSetId);

        /// <summary>Retrieves the parameter values for the specified test case in the test set</summary>
        /// <param name="testSetId">The id of the test set (optional extra integrity check)</param>
        /// <param name="testSetTestCaseId">The id of the test case</param>
        /// <returns>A collection of parameter name+values</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSetTestCaseParameter> TestSet_RetrieveTestCaseParameters(int testSetId, int testSetTestCaseId);

        /// <summary>Creates a new test set folder</summary>
        /// <param name="remoteTestSetFolder">The test set folder to create</param>
        /// <returns>The new test set folder</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestSetFolder TestSet_CreateFolder(RemoteTestSetFolder remoteTestSetFolder);

        /// <summary>Creates a new test set</summary>
        /// <param name="remoteTestSet">The test set to create</param>
        /// <returns>The new test set object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteTestSet TestSet_Create(RemoteTestSet remoteTestSet);

        #endregion

        #region "TestStep"

        /// <summary>
        ///  Returns the Requirements mapped to a given TestStepId
        /// </summary>
        /// <param name="testStepId">The TestStepId of interest</param>
        /// <returns>A list of RemoteRequirementTestStepMapping objects that are mapped to the TestStepId</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirementTestStepMapping> TestStep_RetrieveRequirementCoverage(int testStepId);

        #endregion

        #region "User"

        /// <summary>
        /// Retrieves the current user's contact list. Does not require a project selection
        /// </summary>
        /// <returns>The contacts as legacy RemoteUser objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteUser> User_RetrieveContacts();

        /// <summary>
        /// Adds a particular user to the current user's contact list
        /// </summary>
        /// <param name="userId">The id of the user to add</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_AddContact(int userId);

        /// <summary>
        /// Removes a particular user from the current user's contact list
        /// </summary>
        /// <param name="userId">The id of the user to remove</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_RemoveContact(int userId);

        /// <summary>
        /// Allows the addition of a new user by admin
        /// </summary>
        /// <param name="remoteUser">The user to add</param>
        /// <param name="password">The password to add</param>
        /// <param name="passwordQuestion">The password reset question</param>
        /// <param name="passwordAnswer">The answer to the reset question</param>
        /// <param name="projectRoleId">We have the ability to add them to a project at the same time if provided</param>
        /// <returns>The updated user object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteUser User_Create(RemoteUser remoteUser, string password, string passwordQuestion, string passwordAnswer, int? projectRoleId);

        /// <summary>
        /// The following operations support retrieving of user information by ID, name, etc.
        /// </summary>
        /// <param name="userId">The internal id of the user to retrieve</param>
        /// <returns>The user</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteUser User_RetrieveById(int userId);

        /// <summary>
        /// Updates a user account
        /// </summary>
        /// <param name="remoteUser">The user to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_Update(RemoteUser remoteUser);

        /// <summary>
        /// Retrieves all users in the system
        /// </summary>
        /// <returns>User array</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteUser> User_Retrieve();

        /// <summary>
        /// Retrieves a user by their user name
        /// </summary>
        /// <returns>The user</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteUser User_RetrieveByUserName(string userName, bool includeInactive);

        /// <summary>
        /// Deletes a user account
        /// </summary>
        /// <param name="userId">The id of the user to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_Delete(int userId);

        #endregion
    }
}
