using System;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The service contract of the version 4.0 SOAP import/export web service
    /// </summary>
    /// <remarks>Implemented by <see cref="ImportExport"/></remarks>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/v4.0/", SessionMode = SessionMode.Allowed)]
    public interface IImportExport : IService
    {
        #region "Association"

        /// <summary>
        /// Makes an association between two artifacts - sets an artifact link between the artifacts
        /// </summary>
        /// <param name="remoteAssociation">Has all the fields for the association to be made</param>
        /// <returns>The association with its new id</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAssociation Association_Create(RemoteAssociation remoteAssociation);

        /// <summary>
        /// Updates the artifact link
        /// </summary>
        /// <param name="remoteAssociation">The artifact link model object you're updating</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Association_Update(RemoteAssociation remoteAssociation);

        /// <summary>
        /// Retrieves a list of all artifact relationships for the specified artifact
        /// </summary>
        /// <param name="artifactTypeId">The id of the artifact type of the artifact of interest</param>
        /// <param name="artifactId">The id of the artifact of interest</param>
        /// <param name="remoteFilters">Any filters to apply to the list</param>
        /// <param name="remoteSort">The sort to use on the list</param>
        /// <returns>List of matching relationships</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAssociation> Association_RetrieveForArtifact(int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort);

        #endregion

        #region "AutomationEngine"

        /// <summary>
        /// Retrieves an automation engine
        /// </summary>
        /// <param name="token">The token of the engine to retrieve</param>
        /// <returns>The engine</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationEngine AutomationEngine_RetrieveByToken(string token);

        /// <summary>
        /// Lets you create a new engine in the system
        /// </summary>
        /// <param name="remoteEngine">The engine to be created</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationEngine AutomationEngine_Create(RemoteAutomationEngine remoteEngine);

        /// <summary>
        /// Retrieves a collection of all automation engines in the system
        /// </summary>
        /// <param name="activeOnly">Only return active engines</param>
        /// <returns>The engines</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomationEngine> AutomationEngine_Retrieve(bool activeOnly);

        /// <summary>
        /// Retrieves an automation engine
        /// </summary>
        /// <param name="automationEngineId">The id of the engine to retrieve</param>
        /// <returns>The engine</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationEngine AutomationEngine_RetrieveById(int automationEngineId);

        #endregion

        #region "AutomationHost"

        /// <summary>
        /// Lets you create a new automation host
        /// </summary>
        /// <param name="remoteAutomationHost">The automation host to be created</param>
        /// <returns>The new automation host with its new ID field populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteAutomationHost AutomationHost_Create(RemoteAutomationHost remoteAutomationHost);

        /// <summary>
        /// Lets you update an existing automation host
        /// </summary>
        /// <param name="remoteAutomationHost">The automation host to be updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void AutomationHost_Update(RemoteAutomationHost remoteAutomationHost);

        /// <summary>
        /// Lets you delete a new automation host in the system. Will be moved to the recyclebin
        /// </summary>
        /// <param name="automationHostId">The id of the automation host to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void AutomationHost_Delete(int automationHostId);

        /// <summary>
        /// Retrieves a list of automation hosts in the current project that match the filters
        /// </summary>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <param name="remoteSort">The sort to apply</param>
        /// <param name="startingRow">The first row to return</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>List of automation hosts</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomationHost> AutomationHost_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves a single automation host by its id
        /// </summary>
        /// <param name="automationHostId">The id of the automation host</param>
        /// <returns>The automation host, or null if it does not exist</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationHost AutomationHost_RetrieveById(int automationHostId);

        /// <summary>
        /// Retrieves a single automation host by its token
        /// </summary>
        /// <param name="token">The token of the automation host</param>
        /// <returns>The automation host, or null if it does not exist</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteAutomationHost AutomationHost_RetrieveByToken(string token);

        #endregion

        #region "Build"

        /// <summary>
        /// Retrieves a paginated collection of builds for a specific release.
        /// </summary>
        /// <param name="releaseId">The ID of the release</param>
        /// <param name="remoteFilters">Any filters being applied to the collection</param>
        /// <param name="remoteSort">Any sorts being applied to the collection</param>
        /// <param name="startingRow">The row to start retrieving (1-based)</param>
        /// <param name="numberOfRows">The number of rows to return in this request</param>
        /// <returns>Paginated collection of builds</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteBuild> Build_RetrieveByReleaseId(int releaseId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves a build by ID for a specified release
        /// </summary>
        /// <param name="releaseId">The ID of the release</param>
        /// <param name="buildId">The ID of the build</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteBuild Build_RetrieveById(int releaseId, int buildId);

        #endregion

        #region "CustomProperty"

        /// <summary>
        /// Retrieves an entire list of custom property definitions for a particular artifact
        /// </summary>
        /// <param name="artifactTypeId">The internal code of the artifact you want to retrieve data for</param>
        /// <param name="includeDeleted">Should we include properties that have been deleted?</param>
        /// <returns>List of RemoteCustomProperty data-objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(int artifactTypeId, bool includeDeleted);

        /// <summary>
        /// Adds a new definition of a custom property
        /// </summary>
        /// <param name="remoteCustomProperty">The populated data structure to create on the server</param>
        /// <param name="customListId">The optional id of the custom list to use with this property (only valid for list types)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteCustomProperty CustomProperty_AddDefinition(RemoteCustomProperty remoteCustomProperty, int? customListId);

        /// <summary>
        /// Deletes a specific custom property definition
        /// </summary>
        /// <param name="customPropertyId">The id of the custom property to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_DeleteDefinition(int customPropertyId);

        /// <summary>
        /// Updates an existing custom property definition
        /// </summary>
        /// <param name="remoteCustomProperty">The populated data structure to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_UpdateDefinition(RemoteCustomProperty remoteCustomProperty);

        /// <summary>
        /// Retrieves a particular custom-list for the project
        /// </summary>
        /// <param name="customListId">Id of the custom property list</param>
        /// <returns>The remote custom list</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteCustomList CustomProperty_RetrieveCustomListById(int customListId);

        /// <summary>
        /// Retrieves all of the custom lists in the active project
        /// </summary>
        /// <returns>Array of remote custom lists</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteCustomList> CustomProperty_RetrieveCustomLists();

        /// <summary>
        /// Updates a remote custom list, i.e. a set of user-defined values for a custom property.
        /// This will update the underlying user-defined values associated. However note that it
        /// will NOT remove existing user-defined values. Those need to be explicitly deleted.
        /// </summary>
        /// <param name="remoteCustomList">The remote-custom list to modify</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_UpdateCustomList(RemoteCustomList remoteCustomList);

        /// <summary>
        /// Adds a new custom list to the project, and optionally its values
        /// </summary>
        /// <param name="remoteCustomList">The remote custom list to create</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteCustomList CustomProperty_AddCustomList(RemoteCustomList remoteCustomList);

        /// <summary>
        /// Adds a new user-defines value to the project's custom list
        /// </summary>
        /// <param name="remoteCustomListValue">The remote custom list value to create</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteCustomListValue CustomProperty_AddCustomListValue(RemoteCustomListValue remoteCustomListValue);

        #endregion

        #region "DataMapping"

        /// <summary>
        /// Deletes any mappings between an artifact type and a specific data-sync system
        /// </summary>
        /// <param name="dataSyncSystemId"></param>
        /// <param name="artifactTypeId"></param>
        /// <param name="remoteDataMappings"></param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataMapping_RemoveArtifactMappings(int dataSyncSystemId, int artifactTypeId, List<RemoteDataMapping> remoteDataMappings);

        #endregion

        #region "Document"

        /// <summary>Retrieves the specified document based on its id</summary>
        /// <param name="attachmentId">The id of the document</param>
        /// <returns>Document object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocument Document_RetrieveById(int attachmentId);

        /// <summary>Retrieves the documents based on their artifact id</summary>
        /// <param name="artifactId">The id of the attached artifact</param>
        /// <param name="artifactTypeId">The id of the attached artifact's type</param>
        /// <param name="remoteFilters">The filters to apply to the retrieval</param>
        /// <param name="remoteSort">The sort expression to apply to the retrieval</param>
        /// <returns>Document object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocument> Document_RetrieveForArtifact(int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort);

        /// <summary>Adds the specified document to a business artifact</summary>
        /// <param name="attachmentId">The document we're adding an association for</param>
        /// <param name="artifactTypeId">The type of business artifact we're associating to</param>
        /// <param name="artifactId">The id of the business artifact we're associating to</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_AddToArtifactId(int artifactTypeId, int artifactId, int attachmentId);

        /// <summary>Creates a new document instance by passing a object with required properties populated and the document binary data</summary>
        /// <param name="remoteDocument">The document including the required properties</param>
        /// <param name="binaryData">An array that holds the binary data for the files or screenshot</param>
        /// <returns>Newly added document, with all properties populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocument Document_AddFile(RemoteDocument remoteDocument, byte[] binaryData);

        /// <summary>Creates a new document instance by passing a document object with required properties populated</summary>
        /// <param name="remoteDocument">The document object with required properties populated</param>
        /// <returns>Newly added document, with all properties populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocument Document_AddUrl(RemoteDocument remoteDocument);

        /// <summary>Creates a new document version by passing an object with required properties populated and the document version binary data</summary>
        /// <param name="remoteDocumentVersion">The document version we want to create</param>
        /// <param name="binaryData">An array that holds the binary data for the files or screenshot</param>
        /// <param name="makeCurrent">True if this should become the current version</param>
        /// <returns>Newly added document version, with all properties populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocumentVersion Document_AddFileVersion(RemoteDocumentVersion remoteDocumentVersion, byte[] binaryData, bool makeCurrent);

        /// <summary>Creates a new document version by passing a document version object with required properties populated</summary>
        /// <param name="remoteDocumentVersion">The document version object with required properties populated</param>
        /// <param name="makeCurrent">True if this should become the current version</param>
        /// <returns>Newly added document version, with all properties populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocumentVersion Document_AddUrlVersion(RemoteDocumentVersion remoteDocumentVersion, bool makeCurrent);

        /// <summary>
        /// Retrieves a list of documents in a folder - all parameters except the folder are optional
        /// </summary>
        /// <param name="folderId">The id of the folder that you want to filter on</param>
        /// <param name="remoteFilters">Any filters to apply to the list</param>
        /// <param name="remoteSort">The sort to use on the list</param>
        /// <param name="startingRow">Which row to start retrieving from</param>
        /// <param name="numberRows">How many rows to retrieve</param>
        /// <returns>List of matching documents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocument> Document_RetrieveForFolder(int folderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberRows);

        /// <summary>
        /// Retrieves the list of documents/attachments in the current project
        /// </summary>
        /// <param name="remoteFilters">The filters to use</param>
        /// <param name="remoteSort">The sorting to use</param>
        /// <param name="startingRow">The number of the first row to return</param>
        /// <param name="numberRows">The total number of rows to return</param>
        /// <returns>The list of documents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocument> Document_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, Int32 startingRow, Int32 numberRows);

        /// <summary>
        /// Deletes an attachment from a selected artifact
        /// </summary>
        /// <param name="attachmentId">The id of the document to delete</param>
        /// <param name="artifactTypeId">The id of the containing artifact type</param>
        /// <param name="artifactId">The id of the containing artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_DeleteFromArtifact(int attachmentId, int artifactTypeId, int artifactId);

        /// <summary>
        /// Deletes an attachment from the project
        /// </summary>
        /// <param name="attachmentId">The id of the document to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_Delete(int attachmentId);

        /// <summary>
        /// Opens an attachment and returns the binary file
        /// </summary>
        /// <param name="attachmentId">The ID of the attachment to retrieve</param>
        /// <returns>The data stream of the attachment</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        byte[] Document_OpenFile(int attachmentId);

        /// <summary>
        /// Retrieves the list of attachment/document types
        /// </summary>
        /// <param name="activeOnly">Whether to filter out the inactive document types or not</param>
        /// <returns>The list of document types</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocumentType> Document_RetrieveTypes(bool activeOnly);

        /// <summary>
        /// Adds a new project document folder to the system
        /// </summary>
        /// <param name="remoteDocumentFolder">The new document folder to add</param>
        /// <returns>the newly added folder</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocumentFolder Document_AddFolder(RemoteDocumentFolder remoteDocumentFolder);

        /// <summary>
        /// Updates the properties of a project folder
        /// </summary>
        /// <param name="remoteDocumentFolder">The document folder to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_UpdateFolder(RemoteDocumentFolder remoteDocumentFolder);

        /// <summary>
        /// Deletes the specific project folder
        /// </summary>
        /// <param name="projectAttachmentFolderId">The id of the folder to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_DeleteFolder(int projectAttachmentFolderId);

        /// <summary>
        /// Retrieves the list of project folders in the current project
        /// </summary>
        /// <returns>The list of folders</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteDocumentFolder> Document_RetrieveFolders();

        /// <summary>
        /// Retrieves a particular project document folder
        /// </summary>
        /// <param name="folderId">The id of the folder to retrieve</param>
        /// <returns>The specified folder</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteDocumentFolder Document_RetrieveFolderById(int folderId);

        #endregion

        #region "Incident"

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteIncident Incident_Create(RemoteIncident remoteIncident);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentSeverity Incident_AddSeverity(RemoteIncidentSeverity remoteIncidentSeverity);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentType Incident_AddType(RemoteIncidentType remoteIncidentType);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentStatus Incident_AddStatus(RemoteIncidentStatus remoteIncidentStatus);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentPriority Incident_AddPriority(RemoteIncidentPriority remoteIncidentPriority);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncidentPriority> Incident_RetrievePriorities();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncidentSeverity> Incident_RetrieveSeverities();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncidentType> Incident_RetrieveTypes();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncidentStatus> Incident_RetrieveStatuses();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncidentStatus Incident_RetrieveDefaultStatus();

        /// <summary>
        /// Retrieves the count of the number of incidents in the connected project, based on the supplied filters.
        /// </summary>
        /// <param name="remoteFilters">A list of filters to apply</param>
        /// <returns>Total number of incidents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Incident_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves the list of incidents in the connected project, based on the supplied filters, sort and the paging parameters
        /// </summary>
        /// <param name="remoteFilters">A list of filters to apply</param>
        /// <param name="remoteSort">The sort expression to apply</param>
        /// <param name="startingRow">The starting row (1 = first row)</param>
        /// <param name="numberOfRows">How many rows to retrieve</param>
        /// <returns>List of incidents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncident> Incident_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves the list of incidents associated with a test run step
        /// </summary>
        /// <returns>List of incidents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncident> Incident_RetrieveByTestRunStep(int testRunStepId);

        /// <summary>
        /// Retrieves the list of incidents associated with a test step
        /// </summary>
        /// <returns>List of incidents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncident> Incident_RetrieveByTestStep(int testStepId);

        /// <summary>
        /// Retrieves the incidents linked to a test case
        /// </summary>
        /// <param name="testCaseId">the id of the test case</param>
        /// <param name="openOnly">whether to only return open incidents</param>
        /// <returns>List of incident objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncident> Incident_RetrieveByTestCase(int testCaseId, bool openOnly);

        /// <summary>
        /// Retrieves a list of new incidents from the system
        /// </summary>
        /// <param name="creationDate">The date that the incident was created after</param>
        /// <param name="startRow">The starting row</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>List of incident objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncident> Incident_RetrieveNew(DateTime creationDate, int startRow, int numberOfRows);

        /// <summary>
        /// Retrieves a list of incidents that are open and owned by the currently logged in user
        /// </summary>
        /// <returns>List of incident objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteIncident> Incident_RetrieveForOwner();

        /// <summary>
        /// Retrieves a list of incident's comments
        /// </summary>
        /// <param name="incidentId">the id of the incident to retrieve</param>
        /// <returns>List of comment objects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> Incident_RetrieveComments(int incidentId);

        /// <summary>
        /// Adds a list of incident comments
        /// </summary>
        /// <returns>The list of comments including the new ids</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> Incident_AddComments(List<RemoteComment> remoteComments);

        /// <summary>
        /// Retrieves an incident by id
        /// </summary>
        /// <param name="incidentId">the id of the incident</param>
        /// <returns>incident object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteIncident Incident_RetrieveById(int incidentId);

        /// <summary>
        /// Updates an existing incident to the current values. The object must exist.
        /// </summary>
        /// <param name="remoteIncident">The incident object</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Incident_Update(RemoteIncident remoteIncident);

        /// <summary>
        /// Deletes an incident
        /// </summary>
        /// <param name="incidentId">The id of the incident to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Incident_Delete(int incidentId);

        #endregion

        #region "Project"

        /// <summary>
        /// Retrieves a list of users for the currently connected project
        /// </summary>
        /// <returns>List of project users</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteProjectUser> Project_RetrieveUserMembership();

        /// <summary>
        /// Creates a new project from remote side
        /// </summary>
        /// <param name="remoteProject">The populated RemoteProject</param>
        /// <param name="existingProjectId">The id of the project to copy as template</param>
        /// <returns>The populated RemoteProject with a primary key</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteProject Project_Create(RemoteProject remoteProject, int? existingProjectId);

        /// <summary>
        /// Deletes a project and all associated artifacts in the system
        /// </summary>
        /// <param name="projectId">The ID of the project to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_Delete(int projectId);

        /// <summary>
        /// Retrieves the list of projects for the user.
        /// </summary>
        /// <returns>A data table of project information</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteProject> Project_Retrieve();

        /// <summary>
        /// Retrieves the details of a single project
        /// </summary>
        /// <param name="projectId">The project ID</param>
        /// <returns>The project if found, NULL otherwise</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteProject Project_RetrieveById(int projectId);

        #endregion

        #region "ProjectRole"

        /// <summary>
        /// Retrieves the list of project roles, i.e. what a project's users can do
        /// </summary>
        /// <returns>List of project roles</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteProjectRole> ProjectRole_Retrieve();

        #endregion

        #region "Release"

        /// <summary>
        /// Adds a test case mapping to a release/iteration, either through direct or indirect association
        /// </summary>
        /// <param name="remoteReleaseTestCaseMapping">The test case mapping to add</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_AddTestMapping(RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping);

        /// <summary>
        /// Adds test case mapping(S) to release/iteration(s), either through direct or indirect associations
        /// </summary>
        /// <param name="remoteReleaseTestCaseMappings">The test case mappings to be added</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_AddTestMapping2(RemoteReleaseTestCaseMapping[] remoteReleaseTestCaseMappings);

        /// <summary>
        /// Removes any associations between a specified test case and release
        /// </summary>
        /// <param name="remoteReleaseTestCaseMapping">The test case/release to remove</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_RemoveTestMapping(RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping);

        /// <summary>
        /// Creates a new release artifact (and optionally inserts the new release into a parent release hierarchy)
        /// </summary>
        /// <param name="remoteRelease">The release to create (references any built-in and custom properties)</param>
        /// <param name="parentReleaseId">The optional ID of the parent release</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteRelease Release_Create(RemoteRelease remoteRelease, int? parentReleaseId);

        /// <summary>
        /// Retrieves the list of comments for a specified release
        /// </summary>
        /// <param name="ReleaseId">Release we want to retrieve comments for</param>
        /// <returns>List of comments</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> Release_RetrieveComments(int ReleaseId);

        /// <summary>
        /// Retrieves the test mapping(s) for a release/iteration
        /// </summary>
        /// <param name="releaseId">The release/iteration id</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(int releaseId);

        /// <summary>
        /// Adds a new comment to a specified release
        /// </summary>
        /// <param name="remoteComment">The comment to create</param>
        /// <returns>Created comment with updated ID field</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComment Release_CreateComment(RemoteComment remoteComment);

        #endregion

        #region "Requirement"

        /// <summary>
        /// Counts the number of requirements in the currently selected project
        /// </summary>
        /// <param name="remoteFilters">Optional list of filters to only count particular requirements</param>
        /// <returns>Number of requirements stored</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Requirement_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Creates a new requirement artifact
        /// </summary>
        /// <param name="remoteRequirement">The requirement to create (references any built-in and custom properties)</param>
        /// <param name="indentPosition">the indent position from the original location in the list.  +2, +1, -1, -2 etc.</param>
        /// <returns>New requirement</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteRequirement Requirement_Create1(RemoteRequirement remoteRequirement, int indentPosition);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteRequirement Requirement_Create2(RemoteRequirement remoteRequirement, int? parentRequirementId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Indent(int requirementId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Outdent(int requirementId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Move(int requirementId, int? destinationRequirementId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_AddTestCoverage(RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_RemoveTestCoverage(RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(int requirementId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirement> Requirement_RetrieveForOwner();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteRequirement Requirement_RetrieveById(int requirementId);

        /// <summary>
        /// Retrieves a list of the requirements in the current project based on a filter
        /// </summary>
        /// <param name="remoteFilters">The collection of predefined filter parameters</param>
        /// <param name="startingRow">The starting row to return (1 based)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>The list of requirements</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteRequirement> Requirement_Retrieve(List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows);

        /// <summary>
        /// Deletes a specific requirement
        /// </summary>
        /// <param name="requirementId">The ID of the requirement to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Delete(int requirementId);

        /// <summary>
        /// Updates an existing requirement
        /// </summary>
        /// <param name="remoteRequirement">The requirement to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Requirement_Update(RemoteRequirement remoteRequirement);

        /// <summary>
        /// Retrieves a list of the comments associated with a requirement
        /// </summary>
        /// <param name="RequirementId">the id the requirement we are interested in</param>
        /// <returns>The list of comments</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> Requirement_RetrieveComments(int RequirementId);

        /// <summary>
        /// Creates a comment on a requirement
        /// </summary>
        /// <param name="remoteComment">The comment object to create</param>
        /// <returns>Return the inserted requirement comment object</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComment Requirement_CreateComment(RemoteComment remoteComment);

        #endregion

        #region "Task"

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Task_Count(List<RemoteFilter> remoteFilters);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTask> Task_RetrieveNew(DateTime creationDate, int startRow, int numberOfRows);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTask> Task_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTask> Task_RetrieveForOwner();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTask Task_RetrieveById(int taskId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Task_Update(RemoteTask remoteTask);

        #endregion

        #region "TestCase"

        /// <summary>
        /// Retrieves a set of test cases filtered to a specific project test set id
        /// </summary>
        /// <param name="testSetId">the id of the test set</param>
        /// <returns>A filtered list of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_RetrieveByTestSetId(int testSetId);

        /// <summary>
        /// Retrieves a list of parameters for a test case
        /// </summary>
        /// <param name="testCaseId">the id of the test case</param>
        /// <returns>The list of test case parameters</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCaseParameter> TestCase_RetrieveParameters(int testCaseId);

        /// <summary>
        /// Retrieves a list of parameter values for particular test step in a test case
        /// </summary>
        /// <param name="testCaseId">the id of the test case</param>
        /// <param name="testStepId">the id of the test step</param>
        /// <returns>The list of parameter values</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(int testCaseId, int testStepId);

        /// <summary>
        /// Updates a test case's properties
        /// </summary>
        /// <param name="remoteTestCase">The test case to be updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_Update(RemoteTestCase remoteTestCase);

        /// <summary>
        /// Reorders a test step in a test case
        /// </summary>
        /// <param name="testCaseId">The test case id</param>
        /// <param name="sourceTestStepId">The id of the step getting moved</param>
        /// <param name="destinationTestStepId">The id of the destination step (will be placed after)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_MoveStep(int testCaseId, int sourceTestStepId, int? destinationTestStepId);

        /// <summary>
        /// Move the test case to folder
        /// </summary>
        /// <param name="testCaseId">id for the test case</param>
        /// <param name="destinationTestFolderId">id of the destination folder (null = no folder)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_Move(int testCaseId, int? destinationTestFolderId);

        /// <summary>
        /// Deletes a test case
        /// </summary>
        /// <param name="testCaseId">The test case to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_Delete(int testCaseId);

        /// <summary>
        /// Retrieves the total count of test cases in the project, matching the filter
        /// </summary>
        /// <param name="remoteFilters">The collection of predefined filter parameters</param>
        /// <returns>The count of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestCase_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves the total count of test cases in the project, matching the filter, in a specific test case folder
        /// </summary>
        /// <param name="remoteFilters">The collection of predefined filter parameters</param>
        /// <param name="testCaseFolderId">The ID of the test case folder</param>
        /// <returns>The count of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestCase_CountForFolder(List<RemoteFilter> remoteFilters, int testCaseFolderId);

        /// <summary>
        /// Creates a new test case folder and adds it to the specified parent test case folder
        /// </summary>
        /// <param name="remoteTestCase">The test case folder to create</param>
        /// <param name="parentTestFolderId">The ID of the parent test case folder</param>
        /// <returns>The created test case folder - with the new ID populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestCase TestCase_CreateFolder(RemoteTestCase remoteTestCase, int? parentTestFolderId);

        /// <summary>
        /// Creates a new test case in the specified parent test folder
        /// </summary>
        /// <param name="remoteTestCase">The test case to create</param>
        /// <param name="parentTestFolderId">The ID of the parent test case folder</param>
        /// <returns>The created test case - with the new ID populated</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteTestCase TestCase_Create(RemoteTestCase remoteTestCase, int? parentTestFolderId);

        /// <summary>
        /// Retrieves an list of test case folders and their IDs for the current project.
        /// We cannot retrive actual folder data since that is a web service restricted object.
        /// </summary>
        /// <returns>The test case folder hierarchy</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCaseFolder> TestCase_RetrieveFolderHierarchy();

        /// <summary>
        /// Retrieves all of the test cases for the current project, in their folder hierarchy,
        /// </summary>
        /// <returns>The hierarchy of test cases</returns>
        /// <param name="remoteFilters">The list of filters to apply to the test case list</param>
        /// <param name="startingRow">The starting row to retrieve</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_Retrieve(List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves all of the test cases in the project for the specified release
        /// </summary>
        /// <returns>A flat list of test cases</returns>
        /// <param name="releaseId">The release to retrieve the test cases for</param>
        /// <param name="remoteFilters">The list of filters to apply to the test case list</param>
        /// <param name="startingRow">The starting row to retrieve</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_RetrieveByReleaseId(int releaseId, List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves all of the test cases owned by a particular user in the system
        /// </summary>
        /// <returns>A flat list of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_RetrieveForOwner();

        /// <summary>
        /// Retrieves all of the test cases for the specified test case folder (or unassigned test cases)
        /// </summary>
        /// <returns>The hierarchy of test cases</returns>
        /// <param name="testCaseFolderId">The id of the folder</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestCase> TestCase_RetrieveByFolder(int testCaseFolderId);

        /// <summary>
        /// Retrieves a specific test case in the system
        /// </summary>
        /// <returns>The test case</returns>
        /// <param name="testCaseId">The test case to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestCase TestCase_RetrieveById(int testCaseId);

        /// <summary>
        /// Deletes a test step from a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="testStepId">The id of the test step ID to be removed</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_DeleteStep(int testCaseId, int testStepId);

        /// <summary>
        /// Adds or updates the automation script for a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="automationEngineId">The automation engine that executes the script (optional)</param>
        /// <param name="urlOrFilename">The URL of the remote file (if not stored within Spira) or the filename if it's a file attachment (must include extension)</param>
        /// <param name="description">The description/caption of the file attachment if it's stored in Spira</param>
        /// <param name="binaryData">The actual file contents of the file attachment if it's stored in Spira</param>
        /// <param name="version">The current version of the file attachment if it's stored in Spira</param>
        /// <param name="projectAttachmentTypeId">The id of the attachment type</param>
        /// <param name="projectAttachmentFolderId">The id of the attachment folder (used for documents)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_AddUpdateAutomationScript(int testCaseId, int? automationEngineId, string urlOrFilename, string description, byte[] binaryData, string version, int? projectAttachmentTypeId, int? projectAttachmentFolderId);

        /// <summary>
        /// Creates a token to represent a parameter that can be used to pass to test cases
        /// </summary>
        /// <param name="parameterName">The parameter name</param>
        /// <returns>The parameter token</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        string TestCase_CreateParameterToken(string parameterName);

        /// <summary>
        /// Adds a parameter to the test case itself
        /// </summary>
        /// <param name="remoteTestCaseParameter">The parameter object</param>
        /// <returns>The populated test step parameter</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestCaseParameter TestCase_AddParameter(RemoteTestCaseParameter remoteTestCaseParameter);

        /// <summary>
        /// Adds a test step to the specified test case
        /// </summary>
        /// <param name="remoteTestStep">The test step to create</param>
        /// <param name="testCaseId">The test case id</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteTestStep TestCase_AddStep(RemoteTestStep remoteTestStep, int testCaseId);

        /// <summary>
        /// Adds a test step to the specified test case that contains a link to another test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="position">The position of the step</param>
        /// <param name="linkedTestCaseId">The ID of the linked test case</param>
        /// <param name="parameters">The ordered list of parameters to the test case</param>
        /// <returns>the test step id</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int TestCase_AddLink(int testCaseId, int position, int linkedTestCaseId, List<RemoteTestStepParameter> parameters);

        /// <summary>
        /// Retrieves the comments for the test case
        /// </summary>
        /// <param name="TestCaseId">The ID of the test case</param>
        /// <returns>The comments for the test case</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> TestCase_RetrieveComments(int TestCaseId);

        /// <summary>
        /// Creates a new comment for a test case
        /// </summary>
        /// <param name="remoteComment">The comment to be created</param>
        /// <returns>The new comment</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComment TestCase_CreateComment(RemoteComment remoteComment);

        #endregion

        #region "TestRun"

        /// <summary>
        /// Returns a populated list of automated test runs that will automatically run the automated test cases
        /// in the specified test set, for the provided automation host
        /// </summary>
        /// <param name="testSetId">The id of the test set</param>
        /// <param name="automationHostToken">The identifying token of the automation host the test runs will be executed on</param>
        /// <returns>List of new test runs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(int testSetId, string automationHostToken);

        /// <summary>
        /// Returns a populated list of automated test runs that will automatically run the automated test cases
        /// in the specified test sets, for the provided automation host and within the specified date-range
        /// </summary>
        /// <param name="automationHostToken">The identifying token of the automation host the test runs will be executed on</param>
        /// <param name="dateRange">An optional date-range to select only test sets within a certain timeframe</param>
        /// <returns>List of new test runs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(string automationHostToken, DateRange dateRange);

        /// <summary>
        /// Returns a populated list of automated test runs that will automatically run the automated test cases
        /// in the test sets scheduled on the provided automation host
        /// </summary>
        /// <param name="automationHostToken">The identifying token of the automation host the test runs will be executed on</param>
        /// <returns>List of new test runs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost2(string automationHostToken);

        /// <summary>
        /// Retrieves all test runs for the specified product according to the criteria given.
        /// </summary>
        /// <param name="remoteFilters">The list of filters</param>
        /// <param name="remoteSort">The property to sort by and the sort direction</param>
        /// <param name="startingRow">Indicates which is the first row to return (used for pagination), leave as zero (default) to get first page</param>
        /// <param name="numberOfRows">Indicates the number of rows to return (used for pagination), leave as zero (default) to get all rows</param>
        /// <returns>List of test runs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestRun> TestRun_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves all automated test runs for the specified project according to the criteria given.
        /// </summary>
        /// <param name="remoteFilters">The list of filters</param>
        /// <param name="remoteSort">The property to sort by and the sort direction</param>
        /// <param name="startingRow">Indicates which is the first row to return (used for pagination), leave as zero (default) to get first page</param>
        /// <param name="numberOfRows">Indicates the number of rows to return (used for pagination), leave as zero (default) to get all rows</param>
        /// <returns>List of test runs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>
        /// Records a list of automated test runs
        /// </summary>
        /// <param name="remoteTestRuns">The test results</param>
        /// <returns>Updated list of test runs after recording in the database</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        List<RemoteAutomatedTestRun> TestRun_RecordAutomated3(List<RemoteAutomatedTestRun> remoteTestRuns);

        /// <summary>
        /// Saves a list of manual test runs to the database based on the runs passed in.
        /// </summary>
        /// <param name="remoteTestRuns">The list of manual test runs to save to the database</param>
        /// <param name="endDate">The test end date. If null, the current time will be used</param>
        /// <returns>A list of updated the test run fields which can be used to update the client-side objects with the latest DB concurrency date, changed fields, etc.</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        List<RemoteManualTestRun> TestRun_Save(List<RemoteManualTestRun> remoteTestRuns, DateTime? endDate);

        /// <summary>
        /// Retrieves the count of test runs based on a set of filters
        /// </summary>
        /// <param name="remoteFilters">The set of filters</param>
        /// <returns>The number of test runs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestRun_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Creates a new list of test runs from the specified list of test cases
        /// </summary>
        /// <param name="testCaseIds">The ids of the test cases to create runs for</param>
        /// <param name="releaseId">The optional ID of the release this test case is being run against</param>
        /// <returns>List of the test runs created (also updated the new test run steps)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteManualTestRun> TestRun_CreateFromTestCases(List<int> testCaseIds, int? releaseId);

        /// <summary>
        /// Creates a new list of test runs from the specified test set
        /// </summary>
        /// <param name="testSetId">The id of the test set to create runs for</param>
        /// <returns>List of the test runs created (also updated the new test run steps)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteManualTestRun> TestRun_CreateFromTestSet(int testSetId);

        #endregion

        #region "TestSet"

        /// <summary>
        /// Counts the total number of test sets in the project that match the filters specified
        /// </summary>
        /// <param name="remoteFilters">An array of filters to apply</param>
        /// <returns>The number of test sets in the project</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestSet_Count(List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Creates a new test set folder
        /// </summary>
        /// <param name="remoteTestSet">The remote test set (folder) being created. The name should be set</param>
        /// <param name="parentTestSetFolderId">The optional ID of the parent test set. If null the folder will be at the root</param>
        /// <returns>The new folder</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestSet TestSet_CreateFolder(RemoteTestSet remoteTestSet, int? parentTestSetFolderId);

        /// <summary>
        /// Creates a new test set
        /// </summary>
        /// <param name="remoteTestSet">The remote test set being created</param>
        /// <param name="parentTestSetFolderId">The optional ID of the parent test set folder</param>
        /// <returns>The new test set</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        RemoteTestSet TestSet_Create(RemoteTestSet remoteTestSet, int? parentTestSetFolderId);

        /// <summary>
        /// Retrieves all the test cases in a given test set
        /// </summary>
        /// <param name="testSetId">The ID of the test set</param>
        /// <returns>List of test cases in the test set</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(int testSetId);

        /// <summary>
        /// Retrieves a list of test sets for the currently connected project
        /// </summary>
        /// <param name="remoteFilters">The filters to be applied to the test set list</param>
        /// <param name="startingRow">What row should be started at (1-based)</param>
        /// <param name="numberOfRows">How many rows shoult be retrieved</param>
        /// <returns>List of test sets, sorted by their test set number
        ///   Returned as a list of objects rather than a proper XML array
        ///   in order to get round the SoapArrayOrder problem (this way we can
        ///   have multiple types of objects within our list (such as planguage
        ///   attributes)
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSet> TestSet_Retrieve(List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows);

        /// <summary>
        /// Retrieves the list of test sets that you own (across all projects)
        /// </summary>
        /// <returns>The list of test sets</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSet> TestSet_RetrieveForOwner();

        /// <summary>
        /// Retrieves a single test set for the currently connected project
        /// </summary>
        /// <param name="testSetId">The id of the test set to retrieve</param>
        /// <returns>The available test set details</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteTestSet TestSet_RetrieveById(int testSetId);

        /// <summary>
        /// Updates a test set
        /// </summary>
        /// <param name="remoteTestSet">The test set to be updated. Negative ids indicate a test set folder.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void TestSet_Update(RemoteTestSet remoteTestSet);

        /// <summary>
        /// Moves a test set to a different folder
        /// </summary>
        /// <param name="testSetId">The id of the test set to be moved. Negative values specifies a test set folder</param>
        /// <param name="destinationTestSetFolderId">The id of the destination folder. Null value specifies the root folder. Negative values specifies test set folders</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_Move(int testSetId, int? destinationTestSetFolderId);

        /// <summary>
        /// Deletes a test set. Marks it as deleted in the system (doesn't permanently delete)
        /// </summary>
        /// <param name="testSetId">The id of the test set to delete. Negative numbers indicate a test set folder.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_Delete(int testSetId);

        /// <summary>
        /// The session, the project and the permission are checked in that order, and each failure
        /// logs the exit, flushes and throws a named fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping, int? existingTestSetTestCaseId, List<RemoteTestSetTestCaseParameter> parameters);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_RemoveTestMapping(RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<RemoteComment> TestSet_RetrieveComments(Int32 TestSetId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteComment TestSet_CreateComment(RemoteComment remoteComment);

        #endregion

        #region "User"

        /// <summary>
        /// Creates a new user
        /// </summary>
        /// <param name="remoteUser">The user details</param>
        /// <returns>The updated artifact details</returns>
        /// <param name="password">The user's initial password</param>
        /// <param name="passwordQuestion">The user's secret question</param>
        /// <param name="passwordAnswer">The user's secret answer</param>
        /// <param name="projectRoleId">The user's role on the current project (optional) if being assigned to a project</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteUser User_Create(RemoteUser remoteUser, string password, string passwordQuestion, string passwordAnswer, int? projectRoleId);

        /// <summary>
        /// Retrieves a user by id
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <returns>The user details</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteUser User_RetrieveById(int userId);

        /// <summary>
        /// Retrieves a user by userName
        /// </summary>
        /// <param name="userName">The userName of the user</param>
        /// <returns>The user details</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        RemoteUser User_RetrieveByUserName(string userName);

        /// <summary>
        /// Deletes an existing user from the system
        /// </summary>
        /// <param name="userId">The id of the existing user</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_Delete(int userId);

        #endregion
    }
}
