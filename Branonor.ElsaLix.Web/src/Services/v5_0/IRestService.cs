using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// The service contract of the version 5.0 REST web service
    /// </summary>
    /// <remarks>Implemented by <see cref="RestService"/>. Operations whose URL is stated in the code's comments carry
    /// that URL as their UriTemplate; the others keep WCF's default address (the operation name).</remarks>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/v5.0/")]
    public interface IRestService
    {
        #region "AutomationEngine"

        /// <summary>
        /// Retrieves a specific Automation Engine by it's unique token
        /// </summary>
        /// <param name="token">The unique token attached to that automation node</param>
        /// <returns>The selected Automation Engine</returns>
        [OperationContract]
        [WebInvoke]
        RemoteAutomationEngine AutomationEngine_RetrieveByToken(string token);

        /// <summary>
        /// Retrieves a list of Automation Engines that can be optionally filtered by only active engines
        /// </summary>
        /// <param name="active_only">Should inactive engines be filtered</param>
        /// <returns>The selected Automation Engines</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteAutomationEngine> AutomationEngine_Retrieve(string active_only);

        /// <summary>
        /// Creates a new automation engine
        /// </summary>
        /// <param name="remoteEngine">The engine to add</param>
        [OperationContract]
        [WebInvoke]
        RemoteAutomationEngine AutomationEngine_Create(RemoteAutomationEngine remoteEngine);

        /// <summary>
        /// Retrieves a specific Automation Engine by it's unique ID
        /// </summary>
        /// <param name="automation_engine_id">The unique ID attached to the automation engine</param>
        /// <returns>The selected Automation Engine</returns>
        [OperationContract]
        [WebInvoke]
        RemoteAutomationEngine AutomationEngine_RetrieveById(string automation_engine_id);

        /// <summary>
        /// Updates an automation engine
        /// </summary>
        /// <param name="remoteEngine">The engine we want to update</param>
        [OperationContract]
        [WebInvoke]
        void AutomationEngine_Update(RemoteAutomationEngine remoteEngine);

        #endregion

        #region "AutomationHost"

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void AutomationHost_Delete(string project_id, string automation_host_id);

        /// <summary>
        /// Retrieves a list of the hosts in a specific project filtered by custom property values. Also
        /// allows you to chose in the sort and also the pagination.
        /// </summary>
        /// <param name="project_id">The ID of the project you want to retrieve</param>
        /// <param name="starting_row">The row to start with (1 based)</param>
        /// <param name="number_of_rows">How many rows to retrieve</param>
        /// <param name="sort_field">The column to sort by (UI Name)</param>
        /// <param name="sort_direction">The sort direction to use (ASC or DESC)</param>
        /// <param name="remoteFilters">The custom property filter collection (see RetrieveCustom Properties for valid values)</param>
        /// <returns>Collection of data objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomationHost> AutomationHost_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a single automation host
        /// </summary>
        /// <param name="project_id">The ID of the project you want to retrieve</param>
        /// <param name="automation_host_id">The ID of the automation host you want to retrieve</param>
        /// <returns>Data object if found</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_RetrieveById(string project_id, string automation_host_id);

        /// <summary>
        /// Retrieves an automation host by its build token. Build tokens are unique within a project.
        /// </summary>
        /// <param name="project_id"></param>
        /// <param name="token"></param>
        /// <returns>Data object if found</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_RetrieveByToken(string project_id, string token);

        /// <summary>
        /// Creates a new Automation Host for the specified project
        /// </summary>
        /// <param name="project_id">The ID of the project you want to update</param>
        /// <param name="remoteAutomationHost">The automation host object to be created (ID field must be empty)</param>
        /// <returns>The newly created automation host</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_Create(string project_id, RemoteAutomationHost remoteAutomationHost);

        /// <summary>
        /// Updates an automation host
        /// </summary>
        /// <param name="project_id">The ID of the project you want to update</param>
        /// <param name="remoteAutomationHost">The automation host data being updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void AutomationHost_Update(string project_id, RemoteAutomationHost remoteAutomationHost);

        /// <summary>
        /// Gets all of the hosts in the project and returns them
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteAutomationHost> AutomationHost_Retrieve1(string project_id);

        #endregion

        #region "Build"

        /// <summary>
        /// Retrieves a single build
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release</param>
        /// <param name="build_id">The ID of the build</param>
        /// <returns>RemoteBuild</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteBuild Build_RetrieveById(string project_id, string release_id, string build_id);

        /// <summary>
        /// Retrieves the list of builds for a release
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release</param>
        /// <returns>Array of RemoteBuild</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteBuild> Build_RetrieveByReleaseId(string project_id, string release_id);

        /// <summary>
        /// Creates a new build
        /// </summary>
        /// <param name="project_id">The ID of the project to create the build in</param>
        /// <param name="release_id">The ID of the release to create the build in</param>
        /// <param name="remoteBuild">The new build</param>
        /// <returns>Created build object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteBuild Build_Create(string project_id, string release_id, RemoteBuild remoteBuild);

        #endregion

        #region "Component"

        /// <summary>
        /// Lists a project's components for any member of it. activeOnly and includeDeleted are
        /// passed through to the component query unchanged.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComponent> Component_Retrieve(string project_id, string active_only, string include_deleted);

        /// <summary>
        /// Fetches one component by id; a deleted or unknown component returns null.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComponent Component_RetrieveById(string project_id, string component_id);

        /// <summary>
        /// Creates a component in the given project and returns it with its new id.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComponent Component_Create(string project_id, RemoteComponent remoteComponent);

        /// <summary>
        /// Overwrites a component's fields with those sent by the client after checking it exists
        /// and belongs to the project.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Component_Update(string project_id, string component_id, RemoteComponent remoteComponent);

        /// <summary>
        /// Deletes a component after checking it belongs to the project.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Component_Delete(string project_id, string component_id);

        /// <summary>
        /// Restores a deleted component after checking it belongs to the project.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Component_Undelete(string project_id, string component_id);

        #endregion

        #region "CustomProperty"

        /// <summary>
        /// Deletes the defintion of a specific custom property
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="custom_property_id">The ID of the custom property to delete the definition of</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_DeleteDefinition(string project_id, string custom_property_id);

        /// <summary>
        /// Retrieves the list of custom properties for a specific artifact type and project, together
        /// with the values of any custom lists they use
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="artifact_type_name">The name of the artifact type</param>
        /// <returns>The list of custom properties</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(string project_id, string artifact_type_name);

        /// <summary>
        /// Retrieves the details of a specific custom property list (and values).
        /// </summary>
        /// <param name="project_id">The id of the project that the list must (or is associated to)</param>
        /// <param name="custom_list_id">The id of the custom list to retrieve</param>
        /// <returns>The custom list</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomList CustomProperty_RetrieveCustomListById(string project_id, string custom_list_id);

        /// <summary>
        /// Adds a new custom property list and values at the specified project
        /// </summary>
        /// <param name="project_id">The id of the project whose template the item is added to</param>
        /// <param name="remoteCustomList">The custom property list to be added</param>
        /// <returns>The newly created custom list</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomList CustomProperty_AddCustomList(string project_id, RemoteCustomList remoteCustomList);

        /// <summary>
        /// Retrieves the list of defined custom properties lists for a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of custom list objects</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteCustomList> CustomProperty_RetrieveCustomLists(string project_id);

        /// <summary>
        /// Updates a specific custom property list on the system
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="custom_list_id">The id of the custom property</param>
        /// <param name="remoteCustomList">The definition of the custom property list with the updated values</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_UpdateCustomList(string project_id, string custom_list_id, RemoteCustomList remoteCustomList);

        /// <summary>
        /// Adds a custom property list value to a specific custom list
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="custom_list_id">The id of the custom property list</param>
        /// <param name="remoteCustomListValue">The definition of custom property list value</param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomListValue CustomProperty_AddCustomListValue(string project_id, string custom_list_id, RemoteCustomListValue remoteCustomListValue);

        /// <summary>
        /// Adds a custom property definition to the specified project, and optional custom property list
        /// </summary>
        /// <param name="project_id">The Id of the project to create the property in</param>
        /// <param name="custom_list_id">The Id of the optional custom property list to link the property to</param>
        /// <param name="remoteCustomProperty">The custom property definition object</param>
        /// <returns>The fully populated remote custom property definition</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomProperty CustomProperty_AddDefinition(string project_id, string custom_list_id, RemoteCustomProperty remoteCustomProperty);

        /// <summary>
        /// Updates a new custom property definition in the specified project
        /// </summary>
        /// <param name="project_id">The Id of the project to create the property in</param>
        /// <param name="custom_property_id">The Id of the custom property definition</param>
        /// <param name="remoteCustomProperty">The custom property definition object to update</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_UpdateDefinition(string project_id, string custom_property_id, RemoteCustomProperty remoteCustomProperty);

        #endregion

        #region "DataMapping"

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataMapping_RemoveArtifactMappings(string project_id, string data_sync_system_id, string artifact_type_id, List<RemoteDataMapping> remoteDataMappings);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataMapping_AddUserMappings(string data_sync_system_id, List<RemoteDataMapping> remoteDataMappings);

        [OperationContract]
        [WebInvoke]
        List<RemoteDataMapping> DataMapping_RetrieveUserMappings(string data_sync_system_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDataMapping DataMapping_RetrieveCustomPropertyMapping(string project_id, string data_sync_system_id, string artifact_type_id, string custom_property_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDataMapping> DataMapping_RetrieveCustomPropertyValueMappings(string project_id, string data_sync_system_id, string artifact_type_id, string custom_property_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDataMapping> DataMapping_RetrieveFieldValueMappings(string project_id, string data_sync_system_id, string artifact_field_id);

        [OperationContract]
        [WebInvoke]
        List<RemoteDataMapping> DataMapping_RetrieveProjectMappings(string data_sync_system_id);

        #endregion

        #region "DataSyncSystem"

        [OperationContract]
        [WebInvoke]
        List<RemoteDataSyncSystem> DataSyncSystem_Retrieve();

        [OperationContract]
        [WebInvoke]
        RemoteDataSyncSystem DataSyncSystem_RetrieveById(string data_sync_system_id);

        /// <summary>
        /// Creates a new data-sync plugin
        /// </summary>
        /// <param name="remoteDataSyncSystem">The data sync system to create</param>
        /// <returns>The created data sync system</returns>
        [OperationContract]
        [WebInvoke]
        RemoteDataSyncSystem DataSyncSystem_Create(RemoteDataSyncSystem remoteDataSyncSystem);

        /// <summary>
        /// Updates a data-sync plugin
        /// </summary>
        /// <param name="data_sync_system_id">The ID of the plugin to udpate</param>
        /// <param name="remoteDataSyncSystem">The updated properties</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataSyncSystem_Update(string data_sync_system_id, RemoteDataSyncSystem remoteDataSyncSystem);

        /// <summary>
        /// Marks a plugin as failing
        /// </summary>
        /// <param name="data_sync_system_id">The plugin id</param>
        [OperationContract]
        [WebInvoke]
        void DataSyncSystem_SaveRunFailure(string data_sync_system_id);

        /// <summary>
        /// Saves the last successful run of a plugin
        /// </summary>
        /// <param name="data_sync_system_id">The plugin id</param>
        /// <param name="lastRunDate">The last successful run date</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataSyncSystem_SaveRunSuccess(string data_sync_system_id, DateTime lastRunDate);

        /// <summary>
        /// Saves the last run of a plugin that completed with warnings
        /// </summary>
        /// <param name="data_sync_system_id">The plugin id</param>
        /// <param name="lastRunDate">The last run date</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataSyncSystem_SaveRunWarning(string data_sync_system_id, DateTime lastRunDate);

        /// <summary>
        /// Writes a new event to the EventLog
        /// </summary>
        /// <param name="remoteEvent">The event details</param>
        [OperationContract]
        [WebInvoke]
        void DataSyncSystem_WriteEvent(RemoteEvent remoteEvent);

        #endregion

        #region "Document"

        /// <summary>
        /// Opens a document from the attachment (document) repository and returns the binary as a byte array
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The attachment id of the document</param>
        /// <returns>The byte array representing the document file</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        byte[] Document_OpenFile(string project_id, string document_id);

        /// <summary>
        /// Retrieves a list of documents for the specified project using optional filters applied in bulk
        /// Does not include the folder information. Supports pagination
        /// </summary>
        /// <param name="project_id">The id of the project we're retrieving the documents for</param>
        /// <param name="start_row">The first row to be retrieved (1st = 1)</param>
        /// <param name="number_rows">The number of rows to retrieve (-1 = all)</param>
        /// <param name="sort_by">The sort string to apply (FieldName 'asc'|'desc', separated by commas)</param>
        /// <param name="remoteFilters">An array of filter objects (name + value)</param>
        /// <returns>List of remote documents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocument> Document_Retrieve2(string project_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of documents for the specified project using optional filters applied in bulk
        /// Supports pagination
        /// </summary>
        /// <param name="project_id">The id of the project we're retrieving the documents for</param>
        /// <param name="folder_id">The id of the folder we're retrieving the documents from</param>
        /// <param name="start_row">The first row to be retrieved (1st = 1)</param>
        /// <param name="number_rows">The number of rows to retrieve (-1 = all)</param>
        /// <param name="sort_by">The sort string to apply (FieldName 'asc'|'desc', separated by commas)</param>
        /// <param name="remoteFilters">An array of filter objects (name + value)</param>
        /// <returns>List of remote documents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocument> Document_RetrieveForFolder(string project_id, string folder_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Returns all information about a specific document
        /// </summary>
        /// <param name="project_id">The id of the project we're retrieving the document for</param>
        /// <param name="document_id">The document we're retrieving</param>
        /// <returns>The remote document</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocument Document_RetrieveById(string project_id, string document_id);

        /// <summary>
        /// Attaches an existing document to an artifact.
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The type of artifact to add the document to</param>
        /// <param name="artifact_id">The id of the artifact to add the document to</param>
        /// <param name="document_id">The id of the document</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_AddToArtifactId(string project_id, string artifact_type_id, string artifact_id, string document_id);

        /// <summary>
        /// Remove an association between an existing document and artifact
        /// </summary>
        /// <param name="project_id">The project that contains the artifacts</param>
        /// <param name="artifact_type_id">The type of artifact to remove the document from</param>
        /// <param name="artifact_id">The id of the artifact to remove the document from</param>
        /// <param name="document_id">The id of the document to remove from the association</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_DeleteFromArtifact(string project_id, string artifact_type_id, string artifact_id, string document_id);

        /// <summary>
        /// Returns the documents attached to one item of a project, sorted by filename, with the
        /// custom property values defined for documents in the project's template.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocument> Document_RetrieveForArtifact(string project_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Retrieves the list of document/attachment types for the specific project
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve</param>
        /// <param name="active_only">Do we only want the active items</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocumentType> Document_RetrieveTypes(string project_id, string active_only);

        /// <summary>
        /// Retrieves a list of all the document/attachment folders in the specified project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of folders</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteDocumentFolder> Document_RetrieveFolders(string project_id);

        /// <summary>
        /// Retrieves a document/attachment folder by its id
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="folder_id">The ID of the folder</param>
        /// <returns>The folder</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocumentFolder Document_RetrieveFolderById(string project_id, string folder_id);

        /// <summary>
        /// Adds a new document/attachment folder to the specified project
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="remoteDocumentFolder">The folder to add</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocumentFolder Document_AddFolder(string project_id, RemoteDocumentFolder remoteDocumentFolder);

        /// <summary>
        /// Adds a new document in binary format (file)
        /// </summary>
        /// <param name="project_id">The id of the project the document will be created in</param>
        /// <param name="filename">The name that the document will be given (with extension)</param>
        /// <param name="document_type_id">The id of the document type it belongs to</param>
        /// <param name="tags">The tags (strings) to associate with the document</param>
        /// <param name="binaryData">The binary content</param>
        /// <param name="folder_id">The document folder</param>
        /// <param name="artifact_type_id">The type of artifact linked to (e.g. Requirements)</param>
        /// <param name="artifact_id">The artifact to assigned to</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocument Document_AddFile(string project_id, string filename, string tags, string folder_id, string document_type_id, string artifact_type_id, string artifact_id, byte[] binaryData);

        /// <summary>
        /// Adds a new document in URL link format
        /// </summary>
        /// <param name="project_id">The id of the project the document will be created in</param>
        /// <param name="url">The url that the document links to</param>
        /// <param name="document_type_id">The id of the document type it belongs to</param>
        /// <param name="tags">The tags (strings) to associate with the document</param>
        /// <param name="folder_id">The document folder</param>
        /// <param name="artifact_type_id">The type of artifact linked to (e.g. Requirements)</param>
        /// <param name="artifact_id">The artifact to assigned to</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocument Document_AddUrl(string project_id, string url, string tags, string folder_id, string document_type_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Adds a new version of an existing document in binary format (file)
        /// Note this results in the document having a different id.
        /// Old versions of a document can still be accessed (they're read-only)
        /// </summary>
        /// <param name="project_id">The id of the project the document is in</param>
        /// <param name="document_id">The id of the document that the new version belongs to</param>
        /// <param name="filename">The name that the new document version will be given (with file extension)</param>
        /// <param name="version">The version number of the new version</param>
        /// <param name="make_current">Do we want to make the version the new current (otherwise it replaces the last version)</param>
        /// <param name="binaryData">The binary content</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int Document_AddFileVersion(string project_id, string document_id, string filename, string version, string make_current, byte[] binaryData);

        /// <summary>
        /// Adds a new version of an existing URL link document
        /// Note this results in the document having a different id.
        /// Old versions of a document can still be accessed (they're read-only)
        /// </summary>
        /// <param name="project_id">The id of the project the document is in</param>
        /// <param name="document_id">The id of the document that the new version belongs to</param>
        /// <param name="url">The url the document links to</param>
        /// <param name="version">The version number of the new version</param>
        /// <param name="make_current">Do we want to make the version the new current (otherwise it replaces the last version)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int Document_AddUrlVersion(string project_id, string document_id, string url, string version, string make_current);

        /// <summary>
        /// Deletes an existing document that is no longer required
        /// </summary>
        /// <param name="project_id">The id of the project to delete from</param>
        /// <param name="document_id">The id of document to be deleted</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_Delete(string project_id, string document_id);

        /// <summary>
        /// Retrieves all the documents in a project
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve the documents for</param>
        /// <returns>Array of remote documents</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteDocument> Document_Retrieve1(string project_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_DeleteFolder(string project_id, string folder_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_UpdateFolder(string project_id, string folder_id, RemoteDocumentFolder remoteDocumentFolder);

        #endregion

        #region "History"

        /// <summary>
        /// Retrieves a history change set by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="history_change_set_id">The unique id of the object to retrieve</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteHistoryChangeSet History_RetrieveById(string project_id, String history_change_set_id);

        /// <summary>
        /// Retrieves a list of history changes for an artifact
        /// </summary>
        /// <param name="project_id">The project we're editing</param>
        /// <param name="artifact_type_id">The artifact type we're retrieving</param>
        /// <param name="artifact_id">The artifact id we're retrieving</param>
        /// <param name="sort_property">The property to sort by (defaults to ChangeDate)</param>
        /// <param name="sort_direction">The direction to sort (defaults to DESC)</param>
        /// <param name="start_row">The starting row (1-based)</param>
        /// <param name="number_rows">The total number of rows to return</param>
        /// <returns>The filled history structure</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteHistoryChange> History_RetrieveForArtifact1(string project_id, string artifact_type_id, string artifact_id, string start_row, string number_rows, string sort_property, string sort_direction);

        /// <summary>
        /// Retrieves a list of history changes for an artifact
        /// </summary>
        /// <param name="project_id">The project we're editing</param>
        /// <param name="artifact_type_id">The artifact type we're retrieving</param>
        /// <param name="artifact_id">The artifact id we're retrieving</param>
        /// <param name="sort_property">The property to sort by (defaults to ChangeDate)</param>
        /// <param name="sort_direction">The direction to sort (defaults to DESC)</param>
        /// <param name="start_row">The starting row (1-based)</param>
        /// <param name="number_rows">The total number of rows to return</param>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <returns>The filled history structure</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteHistoryChange> History_RetrieveForArtifact2(string project_id, string artifact_type_id, string artifact_id, string start_row, string number_rows, string sort_property, string sort_direction, List<RemoteFilter> remoteFilters);

        #endregion

        #region "Incident"

        /// <summary>Adds a new incident status in the system</summary>
        /// <returns>The incident status in its final form</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncidentStatus Incident_AddStatus(string project_id, RemoteIncidentStatus remoteIncidentStatus);

        /// <summary>Adds a new incident type in the system</summary>
        /// <returns>The incident type in its final form</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncidentType Incident_AddType(string project_id, RemoteIncidentType remoteIncidentType);

        /// <summary>Lets you retrieve a filtered set of incidents using custom filters and sorting</summary>
        /// <returns>Array of incidents (a subset of the fields will be populated)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_Retrieve3( string project_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters);

        /// <summary>Retrieves all the comments for a particular incident</summary>
        /// <returns>Array of comments</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Incident_RetrieveComments( string project_id, string incident_id);

        /// <summary>
        /// Retrieves a single incident using its ID (includes custom properties)
        /// </summary>
        /// <returns>The incident object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncident Incident_RetrieveById( string project_id, string incident_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowCustomProperty> Incident_RetrieveWorkflowCustomProperties(string project_id, string incident_type_id, string incident_status_id);

        [OperationContract]
        [WebInvoke]
        List<RemoteIncident> Incident_RetrieveForOwner();

        [OperationContract]
        [WebInvoke]
        Int64 Incident_Count(string project_id);

        [OperationContract]
        [WebInvoke]
        List<RemoteIncident> Incident_Retrieve1(string project_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_Retrieve2(string project_id, string start_row, string number_rows, string sort_by);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_RetrieveNew(string project_id, string start_row, string number_rows, string creation_date);

        /// <summary>
        /// Creates a new incident in the system
        /// </summary>
        /// <param name="project_id">The id of the project to add the item to</param>
        /// <param name="remoteIncident">The incident to be created</param>
        /// <returns>The newly created incident</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncident Incident_Create(string project_id, RemoteIncident remoteIncident);

        /// <summary>
        /// Updates the specified incident the system
        /// </summary>
        /// <param name="project_id">The id of the project that the incident belongs to</param>
        /// <param name="incident_id">The id of the existing incident</param>
        /// <param name="remoteIncident">The incident to be updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Incident_Update(string project_id, string incident_id, RemoteIncident remoteIncident);

        /// <summary>
        /// Deletes an incident
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_id">The id of the incident to be deleted</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Incident_Delete(string project_id, string incident_id);

        /// <summary>
        /// Adds one or more comments to an incident
        /// </summary>
        /// <param name="project_id">The id of the incident's project</param>
        /// <param name="incident_id">The incident's id</param>
        /// <param name="remoteComments">The new comments to add</param>
        /// <returns>The comments with their new ids</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Incident_AddComments(string project_id, string incident_id, List<RemoteComment> remoteComments);

        /// <summary>
        /// Returns the incidents named in incident_ids that belong to project_id, each with its
        /// custom property values. The caller must be authenticated, a member of the project, and
        /// hold View permission on incidents.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_RetrieveByIdList(string project_id, string incident_ids);

        /// <summary>
        /// Returns the incident priorities of the template used by the project. Membership is
        /// required, but no incident permission is checked.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteIncidentPriority> Incident_RetrievePriorities(string project_id);

        /// <summary>
        /// Returns the incident types of the project's template, including each type's workflow id.
        /// Membership is required, but no incident permission is checked.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteIncidentType> Incident_RetrieveTypes(string project_id);

        /// <summary>
        /// Returns the status that the project's template marks as the default.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        RemoteIncidentStatus Incident_RetrieveDefaultStatus(string project_id);

        /// <summary>
        /// Returns the project template's default incident type with its flags and workflow id.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        RemoteIncidentType Incident_RetrieveDefaultType(string project_id);

        /// <summary>
        /// Returns the workflow transitions that lead out of the given status for the given type.
        /// They are filtered by the caller's project role and by the detector and owner flags
        /// supplied by the client.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowTransition> Incident_RetrieveWorkflowTransitions(string project_id, string incident_type_id, string incident_status_id, string is_detector, string is_owner);

        /// <summary>
        /// Returns the field states for the given status in the workflow of the given incident
        /// type. Membership is required, but no incident permission is checked.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowField> Incident_RetrieveWorkflowFields(string project_id, string incident_type_id, string incident_status_id);

        #endregion

        #region "Message"

        /// <summary>
        /// Retrieves the current unread message count and the list of all users that are currently online
        /// </summary>
        /// <returns>Currently unread messages and the user IDs for currently online users</returns>
        [OperationContract]
        [WebInvoke]
        RemoteMessageInfo Message_GetInfo();

        /// <summary>
        /// Posts a new message from the current user to another user
        /// </summary>
        /// <param name="remoteMessage">The remote message to post</param>
        /// <returns>The MessageId of the message posted</returns>
        [OperationContract]
        [WebInvoke]
        long Message_PostNew(RemoteMessageIndividual remoteMessage);

        /// <summary>
        /// Marks all the unread messages from the specified sender as read
        /// </summary>
        /// <param name="sender_user_id">The id of the person who's messages we want to mark as read</param>
        [OperationContract]
        [WebInvoke]
        void Message_MarkAllAsRead(string sender_user_id);

        /// <summary>
        /// Retrieves a list of unread messages by sender for the current user
        /// </summary>
        /// <returns>The list of unread messages</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteUserMessage> Message_GetUnreadMessageSenders();

        /// <summary>
        /// Retrieves all the user's unread messages
        /// </summary>
        /// <returns>The current list of unread messages</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteMessage> Message_RetrieveUnread();

        #endregion

        #region "Project"

        /// <summary>
        /// Creates a project for an active administrator. It copies an existing project when
        /// existing_project_id has a value and builds a blank one otherwise. The same RemoteProject
        /// is returned with ProjectId filled in.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteProject Project_Create(string existing_project_id, RemoteProject remoteProject);

        /// <summary>
        /// Deletes a project. Only an active, approved, unlocked administrator may do this, checked
        /// the same way as in Project_Create.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        void Project_Delete(string project_id);

        /// <summary>
        /// Used to refresh the test execution status and progress/accepted percentage task summary
        /// cache tables for a particular project/release.
        /// </summary>
        /// <param name="project_id">The id of the project to refresh</param>
        /// <param name="release_id">The specific release id</param>
        /// <param name="run_async">Whether the action is run using a background thread or synchronously (the latter can be long-running)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Project_RefreshProgressExecutionStatusCaches2(string project_id, string release_id, string run_async);

        /// <summary>
        /// Used to refresh the test execution status and progress/accepted percentage task summary
        /// cache tables for a particular project.
        /// </summary>
        /// <param name="project_id">The id of the project to refresh</param>
        /// <param name="run_async">Whether the action is run using a background thread or synchronously (the latter can be long-running)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Project_RefreshProgressExecutionStatusCaches1(string project_id, string run_async);

        /// <summary>
        /// Retrieves a list of all projects the current user is assigned to
        /// </summary>
        /// <returns>List of projects</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteProject> Project_Retrieve();

        /// <summary>
        /// Retrieves a particular project by its ID number
        /// </summary>
        /// <param name="project_id">Path param - The id we want</param>
        /// <returns>Project</returns>
        [OperationContract]
        [WebInvoke]
        RemoteProject Project_RetrieveById(string project_id);

        /// <summary>
        /// Retrieves a list of users and their permissions for a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of project users and their permissions</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteProjectUser> Project_RetrieveUserMembership(string project_id);

        #endregion

        #region "ProjectRole"

        /// <summary>
        /// Retrieves a list of all the project roles in the system.
        /// </summary>
        /// <returns>The project role indicated</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteProjectRole> ProjectRole_Retrieve();

        #endregion

        #region "Release"

        /// <summary>
        /// Retrieves all the releases in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of release objects</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteRelease> Release_Retrieve1(string project_id);

        /// <summary>
        /// Retrieves a page of releases in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The number of the first row to retrieve (first row = 1)</param>
        /// <param name="number_rows">The number of rows to retrieve</param>
        /// <param name="remoteFilters">Any filters to apply</param>
        /// <returns>List of release objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRelease> Release_Retrieve2(string project_id, string start_row, string number_rows, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a specific release by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>The release object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRelease Release_RetrieveById(string project_id, string release_id);

        /// <summary>
        /// Moves a release and its child releases/iterations/phases under the specified
        /// destination release (optional, otherwise root)
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="release_id">The release id to be moved</param>
        /// <param name="destination_release_id">Optional release to put the sources item under. Otherwise moved to the root level.</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Move(string project_id, string release_id, string destination_release_id);

        /// <summary>
        /// Retrieves the comments for a release
        /// </summary>
        /// <param name="project_id">The ID of the project the release belongs to</param>
        /// <param name="release_id">The ID of the release you want to retrieve the comments for</param>
        /// <returns>Collection of comments</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Release_RetrieveComments(string project_id, string release_id);

        /// <summary>
        /// Retrieves the list of test cases that have been explicitly mapped to this release by its id
        /// </summary>
        /// <param name="project_id">The id of the project the release belongs to</param>
        /// <param name="release_id">The id of the release to retrieve the mappings for</param>
        /// <returns>Array of release to test case mappings</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(string project_id, string release_id);

        /// <summary>
        /// Creates a new comment on an existing release
        /// </summary>
        /// <param name="remoteComment">The new comment object</param>
        /// <param name="project_id">The ID of the project the release belongs to</param>
        /// <param name="release_id">The ID of the release to add the comment to</param>
        /// <returns>Updated comment</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment Release_CreateComment(string project_id, string release_id, RemoteComment remoteComment);

        /// <summary>
        /// Retrieves all the available release statuses associated with a particular project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of statuses</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteReleaseStatus> Release_RetrieveStatuses(string project_id);

        /// <summary>
        /// Retrieves all the available release types associated with a particular project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of types</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteReleaseType> Release_RetrieveTypes(string project_id);

        /// <summary>
        /// Retrieves all the workflow transitions for a particular release type, input release status
        /// and user's role/ownership amount
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_type_id">The ID of the release type</param>
        /// <param name="release_status_id">The ID of the release status</param>
        /// <param name="is_creator">Is the user the creator of the release?</param>
        /// <param name="is_owner">Is the user the owner of the release</param>
        /// <returns>List of transitions</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowTransition> Release_RetrieveWorkflowTransitions(string project_id, string release_type_id, string release_status_id, string is_creator, string is_owner);

        /// <summary>
        /// Retrieves all the fields that need to be modified for a particular release type and status
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_type_id">The ID of the release type</param>
        /// <param name="release_status_id">The ID of the release status</param>
        /// <returns>List of fields</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowField> Release_RetrieveWorkflowFields(string project_id, string release_type_id, string release_status_id);

        /// <summary>
        /// Retrieves all the custom properties that need to be modified for a particular release type and status
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_type_id">The ID of the release type</param>
        /// <param name="release_status_id">The ID of the release status</param>
        /// <returns>List of custom properties</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowCustomProperty> Release_RetrieveWorkflowCustomProperties(string project_id, string release_type_id, string release_status_id);

        /// <summary>
        /// Adds a test mapping to a release
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release</param>
        /// <param name="testCaseIds">List of test case IDs</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_AddTestMapping(string project_id, string release_id, int[] testCaseIds);

        /// <summary>
        /// Counts the number of releases matching a search criteria
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteFilters">Any filters we have</param>
        /// <returns>The count</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long Release_Count(string project_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Creates a new release in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteRelease">The new release</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRelease Release_Create1(string project_id, RemoteRelease remoteRelease);

        /// <summary>
        /// Adds a new release to the system
        /// </summary>
        /// <param name="project_id">The id of the project we're adding the release to</param>
        /// <param name="parent_release_id">The id of the parent release (for iterations)</param>
        /// <param name="remoteRelease">The new release</param>
        /// <returns>The updated data item</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRelease Release_Create2(string project_id, string parent_release_id, RemoteRelease remoteRelease);

        /// <summary>
        /// Removes the mapping to a test case from an existing release in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="test_case_id">The id of the test case</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_RemoveTestMapping(string project_id, string release_id, string test_case_id);

        /// <summary>
        /// Updates an existing release in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteRelease">The updated release</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Update(string project_id, RemoteRelease remoteRelease);

        /// <summary>
        /// Deletes an existing release from the system
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Delete(string project_id, string release_id);

        /// <summary>
        /// Indents a release underneath its immediate predecessor
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Indent(string project_id, string release_id);

        /// <summary>
        /// Outdents a release to be at the same level as its parent
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Outdent(string project_id, string release_id);

        #endregion

        #region "Requirement"

        /// <summary>
        /// Adds a new requirement
        /// </summary>
        /// <param name="remoteRequirement">The requirement to create</param>
        /// <param name="project_id">The id of the project the requirement will be added to</param>
        /// <param name="indent_position">Indent the new requirement the specified amount.  Use negatives to promote a requirement to a higher indent level, leave zero or missing for default</param>
        /// <returns>the newly created requirement with the ID populated</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_Create2(string project_id, string indent_position, RemoteRequirement remoteRequirement);

        /// <summary>
        /// Adds a new requirement
        /// </summary>
        /// <param name="remoteRequirement">The new requirement to create</param>
        /// <param name="project_id">The id of the project the requirement will be added to</param>
        /// <param name="parent_requirement_id">Optionally, add a new item as a child of an existing requirement.  Pass in null, if not applicable</param>
        /// <returns>the newly created requirement with the ID populated</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_Create3(string project_id, string parent_requirement_id, RemoteRequirement remoteRequirement);

        /// <summary>
        /// Removes the coverage (association) between a requirement and a test case in a project
        /// </summary>
        /// <param name="remoteReqTestCaseMapping">The requirement-test case association that should be removed</param>
        /// <param name="project_id">The id of the project</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_RemoveTestCoverage(string project_id, RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        /// <summary>
        /// Retrieves the details of all of the user's requirements in the specified project in a list
        /// </summary>
        /// <param name="remoteFilters">The list of filters to appy to the retrieval</param>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The starting row to return (for paging)</param>
        /// <param name="number_of_rows">The number of rows to return (for paging)</param>
        /// <returns>List of requirements</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirement> Requirement_Retrieve1(string project_id, string starting_row, string number_of_rows, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves the details of all of the user's requirements in the specified project in a list
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The starting row to return (for paging)</param>
        /// <param name="number_of_rows">The number of rows to return (for paging)</param>
        /// <returns>List of requirements</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirement> Requirement_Retrieve2(string project_id, string starting_row, string number_of_rows);

        /// <summary>
        /// Retrieves the details a specific requirement given its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The id of the requirement we want to retrieve</param>
        /// <returns>The requested requirement</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_RetrieveById(string project_id, string requirement_id);

        /// <summary>
        /// Updates an existing requirement and its custom properties; the request must carry a
        /// requirement id, and the caller must belong to the project and hold Modify on
        /// requirements.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Update(string project_id, RemoteRequirement remoteRequirement);

        /// <summary>
        /// Lists requirements owned by the calling user together with their custom property values.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteRequirement> Requirement_RetrieveForOwner();

        /// <summary>
        /// Lists the test cases that cover one requirement as requirement-to-test-case pairs; an
        /// uncovered requirement gives an empty list.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(string project_id, string requirement_id);

        /// <summary>
        /// Marks a requirement as deleted after confirming membership, Delete permission and that
        /// the requirement is in the URL's project.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Delete(string project_id, string requirement_id);

        /// <summary>
        /// Moves a requirement to the end of the list; requires Modify permission.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_MoveToEnd(string project_id, string requirement_id);

        /// <summary>
        /// Moves a requirement relative to a destination requirement; all three ids must parse as
        /// integers before any check runs.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Move(string project_id, string requirement_id, string destination_requirement_id);

        /// <summary>
        /// Indents a requirement one level; requires Modify permission and that the requirement is
        /// in the URL's project.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Indent(string project_id, string requirement_id);

        /// <summary>
        /// Outdents an existing requirement by one level.
        /// </summary>
        /// <param name="project_id">The project the requirement belongs to</param>
        /// <param name="requirement_id">The requirement we want to outdent</param>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "projects/{project_id}/requirements/{requirement_id}/outdent")]
        void Requirement_Outdent(string project_id, string requirement_id);

        /// <summary>
        /// Retrieves the list of all comments attached to a requirement
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_id">The ID of the requirement</param>
        /// <returns>List of comments for the requirement</returns>
        [OperationContract]
        [WebGet(UriTemplate = "projects/{project_id}/requirements/{requirement_id}/comments")]
        List<RemoteComment> Requirement_RetrieveComments(string project_id, string requirement_id);

        /// <summary>
        /// Adds a comment to a requirement and sends a notification for it
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_id">The ID of the requirement</param>
        /// <param name="remoteComment">The comment to add</param>
        /// <returns>The newly created comment</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "projects/{project_id}/requirements/{requirement_id}/comments")]
        RemoteComment Requirement_CreateComment(string project_id, string requirement_id, RemoteComment remoteComment);

        /// <summary>
        /// Retrieves the list of all status values for requirements
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of status values</returns>
        [OperationContract]
        [WebGet(UriTemplate = "projects/{project_id}/requirements/statuses")]
        List<RemoteRequirementStatus> Requirement_RetrieveStatuses(string project_id);

        /// <summary>
        /// Retrieves the list of all types of requirements
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of requirement types</returns>
        [OperationContract]
        [WebGet(UriTemplate = "project/{project_id}/requirements/types")]
        List<RemoteRequirementType> Requirement_RetrieveTypes(string project_id);

        /// <summary>
        /// Retrieves the valid workflow transitions for a given requirement status, type and project
        /// as well as where any additional conditions are taken into account
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_type_id">The ID of the requirement type</param>
        /// <param name="requirement_status_id">The ID of the requirement status</param>
        /// <param name="is_creator">Are they the creator of the requirement?</param>
        /// <param name="is_owner">Are they the owner of the requirement?</param>
        /// <returns>List of type/status transitions</returns>
        [OperationContract]
        [WebGet(UriTemplate = "project/{project_id}/requirements/types/{requirement_type_id}/statuses/{requirement_status_id}/transitions?is_creator={is_creator}&is_owner={is_owner}")]
        List<RemoteWorkflowTransition> Requirement_RetrieveWorkflowTransitions(string project_id, string requirement_type_id, string requirement_status_id, string is_creator, string is_owner);

        /// <summary>
        /// Retrieves the list of field states (active and required) for the specified
        /// workflow filter in the order they should appear on the screen
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_type_id">The ID of the requirement type</param>
        /// <param name="requirement_status_id">The curent status of the requirement</param>
        /// <returns>List of workflow field states</returns>
        [OperationContract]
        [WebGet(UriTemplate = "project/{project_id}/requirements/types/{requirement_type_id}/statuses/{requirement_status_id}/fields")]
        List<RemoteWorkflowField> Requirement_RetrieveWorkflowFields(string project_id, string requirement_type_id, string requirement_status_id);

        /// <summary>
        /// Retrieves the list of custom property field states (active and required) for the specified
        /// workflow filter in the order they should appear on the screen
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_type_id">The ID of the requirement type</param>
        /// <param name="requirement_status_id">The curent status of the requirement</param>
        /// <returns>List of workflow custom property states</returns>
        [OperationContract]
        [WebGet(UriTemplate = "project/{project_id}/requirements/types/{requirement_type_id}/statuses/{requirement_status_id}/custom-properties")]
        List<RemoteWorkflowCustomProperty> Requirement_RetrieveWorkflowCustomProperties(string project_id, string requirement_type_id, string requirement_status_id);

        /// <summary>
        /// Retrieves the list of steps for a particular requirement
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="requirementId">The ID of the requirement</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementStep> Requirement_RetrieveSteps(string project_id, string requirement_id);

        /// <summary>
        /// Retrieves a step for a requirement
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <param name="stepId">The ID of the step to be retrieved</param>
        /// <returns>The requested step</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirementStep Requirement_RetrieveStepById(string project_id, string requirement_id, string requirement_step_id);

        /// <summary>
        /// Adds a new step to the end of a specified requirement
        /// </summary>
        /// <param name="projectId">The project you are adding the step to</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <param name="existingRequirementStepId">The ID of an existing requirement step to clone from</param>
        /// <param name="creatorId">The creator of the step - overrides the default current user</param>
        /// <param name="remoteRequirementStep">The new requirement step to be inserted</param>
        /// <returns>The new requirement step with the ID populated</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirementStep Requirement_AddStep(string project_id, string requirement_id, string existing_requirement_step_id, string creator_id, RemoteRequirementStep remoteRequirementStep);

        /// <summary>
        /// Updates an existing requirement step in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_id">The ID of the requirement</param>
        /// <param name="remoteRequirementStep">An object containing the modified requirement step</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_UpdateStep(string project_id, string requirement_id, RemoteRequirementStep remoteRequirementStep);

        /// <summary>
        /// Moves a requirement step up or down in the order
        /// </summary>
        /// <param name="projectId">The project you are adding the step to</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <param name="sourceRequirementStepId">The ID of the requirement step to be moved</param>
        /// <param name="destinationRequirementStepId">The ID of the requirement step where you want to move the step to</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_MoveStep(string project_id, string requirement_id, string source_requirement_step_id, string destination_requirement_step_id);

        /// <summary>
        /// Deletes a requirement step in the system
        /// </summary>
        /// <param name="projectId">The ID of the project the step is in</param>
        /// <param name="requirementId">The ID of the requirement step's parent requirement</param>
        /// <param name="requirementStepId">The ID of the requirement</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_DeleteStep(string project_id, string requirement_id, string requirement_step_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_AddTestStepCoverage(string project_id, RemoteRequirementTestStepMapping remoteReqTestStepMapping);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementTestStepMapping> Requirement_RetrieveTestStepCoverage(string project_id, string requirement_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_RemoveTestStepCoverage(string project_id, RemoteRequirementTestStepMapping remoteReqTestStepMapping);

        [OperationContract]
        [WebInvoke]
        long Requirement_Count1(string project_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long Requirement_Count2(string project_id, List<RemoteFilter> remoteFilters);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_AddTestCoverage(string project_id, RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_Create1(string project_id, RemoteRequirement remoteRequirement);

        #endregion

        #region "SavedFilter"

        /// <summary>
        /// Retrieves the saved filters for the current user
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteSavedFilter> SavedFilter_RetrieveForUser();

        #endregion

        #region "SourceCode"

        /// <summary>
        /// Retrieves a list of source code branches in a project
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve branches from</param>
        [OperationContract]
        [WebInvoke]
        List<RemoteSourceCodeBranch> SourceCode_RetrieveBranches(string project_id);

        /// <summary>
        /// Retrieves the list of folders in a particular parent folder
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve folders from</param>
        /// <param name="branch_id">The id of the branch within the project</param>
        /// <param name="parent_folder_id">The id of the parent folder (or blank for project root)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeFolder> SourceCode_RetrieveFoldersByParent(string project_id, string branch_id, string parent_folder_id);

        /// <summary>
        /// Retrieves the list of files in a particular folder
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve files from</param>
        /// <param name="branch_id">The id of the branch within the project</param>
        /// <param name="folder_id">The id of the folder</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByFolder(string project_id, string branch_id, string folder_id);

        /// <summary>
        /// Retrieves the list of files in a particular revision
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve files from</param>
        /// <param name="branch_id">The id of the branch within the project</param>
        /// <param name="revision_id">The id of the revision</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByRevision(string project_id, string branch_id, string revision_id);

        /// <summary>
        /// Retrieves a file and its revision data
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve files from</param>
        /// <param name="branch_id">The id of the branch within the project</param>
        /// <param name="file_id">The id of the file</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteSourceCodeFile SourceCode_RetrieveFileById(string project_id, string branch_id, string file_id);

        /// <summary>
        /// Retrieves all the revisions that affect a particular artifact (requirement, incident, etc.)
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The artifact type we're using as a filter</param>
        /// <param name="artifact_id">The id of the artifact we're using as a filter</param>
        /// <param name="branch_id">The branch_id we're using as a filter (for 2w-sync)</param>
        /// <returns>List of remote object representing the AMs for the artifact</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForArtifact(string project_id, string branch_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Retrieves all the artifact associations for a given source code branch/revision
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The branch ID (2w-sync specific)</param>
        /// <param name="revision_id">The ID of the source code revision</param>
        /// <returns>List of the artifacts that are associated with the revision</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteLinkedArtifact> SourceCode_RetrieveArtifactsForRevision(string project_id, string branch_id, string revision_id);

        /// <summary>
        /// Lists the source-code files linked to one item in a project. branch_id is accepted but
        /// never read here. Requires sign-in, project membership and a role with source-code view
        /// rights; any failure yields 401 before the repository is touched.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesForArtifact(string project_id, string branch_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Returns the raw bytes of one file at a given revision and branch. The file, revision and
        /// branch ids stay as strings and go to the manager unparsed; only project_id must be an
        /// integer. METHOD_NAME names SourceCode_RetrieveFileById, so log entries for this call
        /// carry that name.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        byte[] SourceCode_OpenFileById(string project_id, string branch_id, string file_id, string revision_id);

        /// <summary>
        /// Returns one page of commits for a branch, with optional column filters and sorting. The
        /// total count from the manager is computed but not passed back to the caller.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisions(string project_id, string branch_id, string start_Row, string number_rows, string sort_property, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Returns every commit touching one file on a branch, newest first by LastUpdated. There
        /// is no paging or filtering on this endpoint.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForFile(string project_id, string branch_id, string file_id);

        /// <summary>
        /// Looks up a single commit by its revision key on a branch. Both keys are passed through
        /// as strings without parsing.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteSourceCodeRevision SourceCode_RetrieveRevisionById(string project_id, string branch_id, string revision_id);

        #endregion

        #region "Subscription"

        /// <summary>
        /// Adds a user subscription from an artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The unique id of the artifact type id</param>
        /// <param name="artifact_id">The unique id of the artifact</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Subscription_SubscribeToArtifact(string project_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Removes a user subscription from an artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The unique id of the artifact type id</param>
        /// <param name="artifact_id">The unique id of the artifact</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Subscription_UnsubscribeFromArtifact(string project_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Retrieves the notification subscriptions for the current user
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteArtifactSubscription> Subscription_RetrieveForUser();

        /// <summary>
        /// Retrieves the user subscriptions for the current artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The unique id of the artifact type id</param>
        /// <param name="artifact_id">The unique id of the artifact</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteArtifactSubscription> Subscription_RetrieveForArtifact(string project_id, string artifact_type_id, string artifact_id);

        #endregion

        #region "System"

        /// <summary>
        /// Returns the current system version
        /// </summary>
        [OperationContract]
        [WebInvoke]
        RemoteVersion System_GetProductVersion();

        #endregion

        #region "Task"

        /// <summary>
        /// Creates a new task
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The new task object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTask Task_Create(string project_id, RemoteTask remoteTask);

        /// <summary>
        /// Retrieves the number of artifacts in a particular project
        /// </summary>
        /// <param name="project_id"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        long Task_Count1(string project_id);

        /// <summary>
        /// Deletes a specific task
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="task_id">The ID of the task</param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_Delete(string project_id, string task_id);

        /// <summary>
        /// Retrieves a list of comments attached to a specific task
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="task_id">The ID of the task</param>
        /// <returns>List of comments</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Task_RetrieveComments(string project_id, string task_id);

        /// <summary>
        /// Creates a new comment on a specific task
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="task_id">The ID of the task</param>
        /// <param name="remoteComment">The comment to create</param>
        /// <returns>The created comment object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment Task_CreateComment(string project_id, string task_id, RemoteComment remoteComment);

        /// <summary>
        /// Retrieves a list of the available task statuses
        /// </summary>
        /// <param name="project_id">The project to retrieve task statuses from</param>
        /// <returns>Array of object representing the task statuses</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTaskStatus> Task_RetrieveStatuses(string project_id);

        /// <summary>
        /// Retrieves a list of the available task types
        /// </summary>
        /// <param name="project_id">The project to retrieve task types from</param>
        /// <returns>Array of object representing the task types</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTaskType> Task_RetrieveTypes(string project_id);

        /// <summary>
        /// Retrieves a list of the available values when transitioning to a new status in a workflow
        /// </summary>
        /// <param name="project_id">The project to retrieve task types from</param>
        /// <param name="task_type_id">The id of the task type</param>
        /// <param name="task_status_id">The id of the input status</param>
        /// <param name="is_creator">Is the current user (or anonymous) the creator of the task</param>
        /// <param name="is_owner">Is the current user (or anonymous) owner of the task</param>
        /// <returns>Array of object representing the allowed workflow transitions</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowTransition> Task_RetrieveWorkflowTransitions(string project_id, string task_type_id, string task_status_id, string is_creator, string is_owner);

        /// <summary>
        /// Retrieves a list of the available fields with workflow states
        /// </summary>
        /// <param name="project_id">The project to retrieve task types from</param>
        /// <param name="task_type_id">The id of the task type</param>
        /// <param name="task_status_id">The id of the input status</param>
        /// <returns>Array of object representing the workflow field states</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowField> Task_RetrieveWorkflowFields(string project_id, string task_type_id, string task_status_id);

        /// <summary>
        /// Retrieves a list of the available custom properties for a particular workflow and status
        /// </summary>
        /// <param name="project_id">The project to retrieve task types from</param>
        /// <param name="task_type_id">The id of the task type</param>
        /// <param name="task_status_id">The id of the input status</param>
        /// <returns>Array of object representing the workflow custom property states</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowCustomProperty> Task_RetrieveWorkflowCustomProperties(string project_id, string task_type_id, string task_status_id);

        /// <summary>
        /// Saves a new Task folder
        /// </summary>
        /// <param name="remoteTaskFolder">The values that are to be saved to the database.
        /// The TaskFolderId must not have a value since this is a new folder.</param>
        /// <returns>The new task folder with its id populated</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTaskFolder Task_CreateFolder(string project_id, RemoteTaskFolder remoteTaskFolder);

        /// <summary>
        /// Allows you to retrieve all Task Folders in a project - in order and in hierarchical format
        /// </summary>
        /// <returns>The array of Tasks in order in a hierarchical structure</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTaskFolder> Task_RetrieveFolders(string project_id);

        /// <summary>
        /// Allows you to retrieve Task folder(s) by parent folder id
        /// </summary>
        /// <returns>The array of Task folders</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTaskFolder> Task_RetrieveFoldersByParent(string project_id, string parent_task_folder_id);

        /// <summary>
        /// Deletes an existing task folder
        /// </summary>
        /// <param name="taskFolderId">The id of the task folder we want to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_DeleteFolder(string project_id, string task_folder_id);

        /// <summary>
        /// Updates an existing task folder
        /// </summary>
        /// <param name="projectId">The id of the project we are adding to</param>
        /// <param name="remoteTaskFolder">The remote object containing the new values</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_UpdateFolder(string project_id, RemoteTaskFolder remoteTaskFolder);

        /// <summary>
        /// Allows you to retrieve a Task folder by its id
        /// </summary>
        /// <param name="projectId">The id of the project that the task folder belongs to</param>
        /// <param name="taskFolderId">The id of the task folder to retrieve</param>
        /// <returns>The RemoteTaskFolder</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTaskFolder Task_RetrieveFolderById(string project_id, string task_folder_id);

        /// <summary>
        /// Returns the total count of tasks matching the filter criteria specified
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteFilters">List of filter criteria</param>
        /// <returns>Total count</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long Task_Count2(string project_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of tasks matching the search criteria in the current project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">Which row to start retrieval (one-based)</param>
        /// <param name="number_of_rows">The number of rows to return</param>
        /// <param name="sort_field">The name of the field to sort by (i.e. 'Name')</param>
        /// <param name="sort_direction">The direction of the sort (ASC | DESC)</param>
        /// <param name="remoteFilters">List of filter criteria</param>
        /// <returns>List of matching tasks (no long description field)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTask> Task_Retrieve(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a task by id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="task_id">The ID of the task to be returned</param>
        /// <returns>The Task object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTask Task_RetrieveById(string project_id, string task_id);

        /// <summary>
        /// Retrieves a list of tasks owned by the current user
        /// </summary>
        /// <returns>List of matching tasks (no long description field)</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTask> Task_RetrieveForOwner();

        /// <summary>
        /// Retrieves a list of new tasks created after the specified date
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="creation_date">The creation date to use (i.e. return any new tasks since that date)</param>
        /// <param name="start_row">Which row to start retrieval (one-based)</param>
        /// <param name="number_of_rows">The number of rows to return</param>
        /// <returns>List of matching tasks (no long description field)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTask> Task_RetrieveNew(string project_id, string creation_date, string start_row, string number_of_rows);

        /// <summary>
        /// Updates a task
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTask">The task with updated information (should not include the long description field)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_Update(string project_id, RemoteTask remoteTask);

        #endregion

        #region "TestCase"

        /// <summary>
        /// Updates a test case folder
        /// </summary>
        /// <param name="remoteTestCaseFolder">The test case folder object to be updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_UpdateFolder(string project_id, RemoteTestCaseFolder remoteTestCaseFolder);

        /// <summary>
        /// Deletes (or places into recycle bin) a test case
        /// </summary>
        /// <param name="project_id">The ID of the project to use</param>
        /// <param name="test_case_id">The ID of the test case to be deleted</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_Delete(string project_id, string test_case_id);

        /// <summary>
        /// Deletes a test case folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The ID of the test case folder</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_DeleteFolder(string project_id, string test_case_folder_id);

        /// <summary>
        /// Moves a test case from one folder to another
        /// </summary>
        /// <param name="project_id">The project the test case and the folder belongs to</param>
        /// <param name="test_case_id">The ID of the test case to move</param>
        /// <param name="test_case_folder_id">The ID of the destination folder</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_Move(string project_id, string test_case_id, string test_case_folder_id);

        /// <summary>
        /// Adds or updates a test case automation script
        /// </summary>
        /// <param name="automation_engine_id">The ID of the automation engine to use. Use this if you are uploading an attachment</param>
        /// <param name="description">A textual description of the script</param>
        /// <param name="version">An optional version number for the script</param>
        /// <param name="project_attachment_type_id">The ID of the attachment type</param>
        /// <param name="project_attachment_folder_id">The ID of the attachment folder</param>
        /// <param name="binaryData">The automation script (as a ZIP or JAR) that is being associated</param>
        /// <param name="project_id">The ID of the project to be used</param>
        /// <param name="test_case_id">The ID of the test case to be updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_AddUpdateAutomationScript(string project_id, string test_case_id, string automation_engine_id, string url_or_filename, string description, string version, string project_attachment_type_id, string project_attachment_folder_id, byte[] binaryData);

        /// <summary>
        /// Counts the number of test cases that belong to a certain category
        /// </summary>
        /// <param name="release_id">Only count test cases associated with this release. Use -1 for any release</param>
        /// <param name="test_folder_id">Only count test cases associated with this folder. Use -1 to ignore</param>
        /// <param name="project_id">The ID of the project that holds the test cases</param>
        /// <returns>The number found</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_CountForFolder1(string project_id, string test_folder_id, string release_id);

        /// <summary>
        /// Counts the number of test cases that belong to a certain category (also includes any filters)
        /// </summary>
        /// <param name="project_id">The ID of the project that holds the test cases</param>
        /// <param name="test_folder_id">Only count test cases associated with this folder. Use -1 to ignore</param>
        /// <param name="release_id">Only count test cases associated with this release. Use -1 for any release</param>
        /// <param name="remoteFilters">The filters to be applied</param>
        /// <returns>The number found</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_CountForFolder2(string project_id, string test_folder_id, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves the details of all comments associated with a particular test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>An array of comment information</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> TestCase_RetrieveComments(string project_id, string test_case_id);

        /// <summary>
        /// Creates a comment associated with a test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <param name="remoteComment">The data object containing the comment text</param>
        /// <returns>The data object containing the comment text and ids</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment TestCase_CreateComment(string project_id, string test_case_id, RemoteComment remoteComment);

        /// <summary>
        /// Retrieves the list of test case statuses available in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of test case statuses</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCaseStatus> TestCase_RetrieveStatuses(string project_id);

        /// <summary>
        /// Retrieves the list of test case types available in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of test case types</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCaseType> TestCase_RetrieveTypes(string project_id);

        /// <summary>
        /// Returns the list of available workflow transitions
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="testCase_type_id">The test case type id</param>
        /// <param name="testCase_status_id">The test case status id</param>
        /// <param name="is_creator">Is the user the creator of the item</param>
        /// <param name="is_owner">Is the user the owner of the item</param>
        /// <returns>List of workflow transitions</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowTransition> TestCase_RetrieveWorkflowTransitions(string project_id, string testCase_type_id, string testCase_status_id, string is_creator, string is_owner);

        /// <summary>
        /// Returns the list of available workflow fields
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="testCase_type_id">The test case type id</param>
        /// <param name="testCase_status_id">The test case status id</param>
        /// <returns>List of workflow fields</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowField> TestCase_RetrieveWorkflowFields(string project_id, string testCase_type_id, string testCase_status_id);

        /// <summary>
        /// Returns the list of available workflow custom property fields
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="testCase_type_id">The test case type id</param>
        /// <param name="testCase_status_id">The test case status id</param>
        /// <returns>List of workflow custom property fields</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowCustomProperty> TestCase_RetrieveWorkflowCustomProperties(string project_id, string testCase_type_id, string testCase_status_id);

        /// <summary>
        /// Retrieves the list of test case folders available in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of test case folders</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCaseFolder> TestCase_RetrieveFolders(string project_id);

        /// <summary>
        /// Lists the child folders under a parent in a project, with a parent id of null meaning
        /// the root. When a release id is given, folders come from the release-specific view
        /// instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCaseFolder> TestCase_RetrieveFoldersByParent(string project_id, string parent_test_case_folder_id, string release_id);

        /// <summary>
        /// Retrieves a list of all the parameters within a specified test step
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <param name="test_step_id">The ID of the test step</param>
        /// <returns>The list of parameters</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(string project_id, string test_case_id, string test_step_id);

        /// <summary>
        /// Used to move a test step within a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case to update</param>
        /// <param name="source_test_step_id">The id of the test step to move</param>
        /// <param name="destination_test_step_id">The id of the test step that the source test step will be placed after. If null or empty then placed first.</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_MoveStep(string project_id, string test_case_id, string source_test_step_id, string destination_test_step_id);

        /// <summary>
        /// Used to delete a test step from a test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="test_step_id">The id of the test step</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_DeleteStep(string project_id, string test_case_id, string test_step_id);

        /// <summary>
        /// Used to add a test step in a test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="remoteTestStep">The data item to be inserted - id must be null or empty. parent id must be included.</param>
        /// <returns>The inserted data item id populated.</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestStep TestCase_AddStep(string project_id, string test_case_id, RemoteTestStep remoteTestStep);

        /// <summary>
        /// Linke two test cases together
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">ID of the 'parent' test case that the other test case is being linked to</param>
        /// <param name="linked_test_case_id">ID of the 'child' test case that is being linked to the parent test case</param>
        /// <param name="position">The positionj in the parent test case to insert the link</param>
        /// <param name="parameters">Any test parameters being passed to the child test case</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int TestCase_AddLink(string project_id, string test_case_id, string linked_test_case_id, string position, List<RemoteTestStepParameter> parameters);

        /// <summary>
        /// Updates an existing test step
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <param name="remoteTestStep">The new test step object</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_UpdateStep(string project_id, string test_case_id, RemoteTestStep remoteTestStep);

        /// <summary>
        /// Retrieves a test step given the test step id or null if it wasn't found
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <param name="test_step_id">The ID of the test step to retrieve</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestStep TestCase_RetrieveStepById(string project_id, string test_case_id, string test_step_id);

        /// <summary>
        /// Retrieves the test steps for a test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>List of test steps belonging to a test case. Only those the user is allowed to view</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestStep> TestCase_RetrieveSteps(string project_id, string test_case_id);

        /// <summary>
        /// Counts the number of test cases belonging to a specific release
        /// </summary>
        /// <param name="projectId">The project id to use</param>
        /// <param name="releaseId">The id of the release we're interested in</param>
        /// <returns>The number of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_Count1(string project_id, string release_id);

        /// <summary>
        /// Counts the number of test cases belonging to a specific release
        /// </summary>
        /// <param name="projectId">The project id to use</param>
        /// <param name="releaseId">The id of the release we're interested in</param>
        /// <returns>The number of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_Count2(string project_id, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves the values of all the custom test case parameters for a test case
        ///     GET /{project}/test-cases/{id}/parameters
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve the test cases from, e.g. /5/test-case/24/parameters</param>
        /// <param name="test_case_id">The id of the test case to retreive</param>
        /// <returns>List of test case parameters</returns>
        [OperationContract]
        [WebGet(UriTemplate = "{project_id}/test-cases/{test_case_id}/parameters")]
        List<RemoteTestCaseParameter> TestCase_RetrieveParameters(string project_id, string test_case_id);

        /// <summary>
        /// Retrieves a test case object by its id within a project
        ///     GET /{project}/test-cases/{id}
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve the test cases from</param>
        /// <param name="test_case_id">The id of the test case to retreive</param>
        /// <returns>Test case</returns>
        [OperationContract]
        [WebGet(UriTemplate = "{project_id}/test-cases/{test_case_id}")]
        RemoteTestCase TestCase_RetrieveById(string project_id, string test_case_id);

        /// <summary>
        /// Retrieves a test case folder object by its id within a project
        ///     GET /{project}/test-cases/folders/{id}
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve the test cases from</param>
        /// <param name="test_case_folder_id">The id of the test case folder to retreive</param>
        /// <returns>Test case folder</returns>
        [OperationContract]
        [WebGet(UriTemplate = "{project_id}/test-cases/folders/{test_case_folder_id}")]
        RemoteTestCaseFolder TestCase_RetrieveFolderById(string project_id, string test_case_folder_id);

        /// <summary>
        /// Retrieves a list of all test cases belonging to the current user
        ///     GET project/{project-id}/test-cases/owner
        /// </summary>
        /// <returns>List of test cases</returns>
        [OperationContract]
        [WebGet]
        List<RemoteTestCase> TestCase_RetrieveForOwner();

        /// <summary>
        /// Updates an existing test case and its existing test steps
        ///     POST /{project-id}/test-cases
        /// </summary>
        /// <param name="project_id">The id of the current project that the test case belongs to</param>
        /// <param name="remoteTestCase">The test case object to be updated</param>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "{project_id}/test-cases")]
        void TestCase_Update(String project_id, RemoteTestCase remoteTestCase);

        /// <summary>
        /// Adds a new parameter to a test case
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteTestCaseParameter">The remote test case parameter to create</param>
        /// <returns>The newly created test case parameter</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCaseParameter TestCase_AddParameter(string project_id, RemoteTestCaseParameter remoteTestCaseParameter);

        /// <summary>
        /// Adds a new test case to the system
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteTestCase">The test case to create</param>
        /// <returns>The newly created test case</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCase TestCase_Create(string project_id, RemoteTestCase remoteTestCase);

        /// <summary>
        /// Creates a new test case folder
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteTestCaseFolder">The test case folder to add</param>
        /// <returns>The new test case folder with any fields populated as necessary</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCaseFolder TestCase_CreateFolder(string project_id, RemoteTestCaseFolder remoteTestCaseFolder);

        /// <summary>
        /// Creates a token representing a parameter within a test case's description field
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="parameter_name">The name of the parameter</param>
        /// <returns>The token to embed into the test case's description</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string TestCase_CreateParameterToken(string project_id, string parameter_name);

        /// <summary>
        /// Retrieves a list of test cases from a project, or the ones used/covered by
        /// a specific release. Can specify the output sort order.
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="startingRow">The starting number, i.e. 1</param>
        /// <param name="numberOfRows">The requested number of rows</param>
        /// <param name="sortField">The name of the field to sort by. Null if no sort required.</param>
        /// <param name="sortDirection">ASC or DESC. Null if sort not required.</param>
        /// <param name="releaseId">Populated if you wish to only return test cases within a release</param>
        /// <returns>List of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id);

        /// <summary>
        /// Retrieves a list of test cases from a project, or the ones used/covered by
        /// a specific release. Can specify the output sort order.
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="startingRow">The starting number, i.e. 1</param>
        /// <param name="numberOfRows">The requested number of rows</param>
        /// <param name="sortField">The name of the field to sort by. Null if no sort required.</param>
        /// <param name="sortDirection">ASC or DESC. Null if sort not required.</param>
        /// <param name="releaseId">Populated if you wish to only return test cases within a release</param>
        /// <param name="remoteFilters">The set of filters to apply to what's returned</param>
        /// <returns>List of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of test cases from a project by a specific test case folder
        /// Can specify the output sort order.
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testCaseFolderId">The id of the test case folder</param>
        /// <param name="startingRow">The starting number, i.e. 1</param>
        /// <param name="numberOfRows">The requested number of rows</param>
        /// <param name="sortField">The name of the field to sort by. Null if no sort required.</param>
        /// <param name="sortDirection">ASC or DESC. Null if sort not required.</param>
        /// <param name="releaseId">Populated if you wish to only return test cases within a release</param>
        /// <returns>List of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByFolder1(string project_id, string test_case_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id);

        /// <summary>
        /// Retrieves a list of test cases from a project by a specific test case folder
        /// Can specify the output sort order.
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testCaseFolderId">The id of the test case folder</param>
        /// <param name="startingRow">The starting number, i.e. 1</param>
        /// <param name="numberOfRows">The requested number of rows</param>
        /// <param name="sortField">The name of the field to sort by. Null if no sort required.</param>
        /// <param name="sortDirection">ASC or DESC. Null if sort not required.</param>
        /// <param name="releaseId">Populated if you wish to only return test cases within a release</param>
        /// <param name="remoteFilters">The set of filters to apply to what's returned</param>
        /// <returns>List of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByFolder2(string project_id, string test_case_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByTestSetId(string project_id, string test_set_id);

        #endregion

        #region "TestConfiguration"

        /// <summary>
        /// Retrieves a test configuration set for the project and test set specified
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <returns>The test configuration set data</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestConfigurationSet TestConfiguration_RetrieveForTestSet(string project_id, string test_set_id);

        /// <summary>
        /// Retrieves a single test configuration set for the project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_configuration_set_id">The ID of the test configuration set</param>
        /// <returns>The test configuration set</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestConfigurationSet TestConfiguration_RetrieveSetById(string project_id, string test_configuration_set_id);

        /// <summary>
        /// Retrieves all the test configuration sets for the project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>The test configuration set</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestConfigurationSet> TestConfiguration_RetrieveSets(string project_id);

        #endregion

        #region "TestRun"

        /// <summary>
        /// Creates all the test runs for a particular project that are scheduled to execute automatically for a particular host
        /// </summary>
        /// <param name="project_id">The ID of the project being tested</param>
        /// <param name="automation_host_token">The token of the automation host performing the test run.</param>
        /// <returns>Array of test run objects in business object format (as JSON)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(string project_id, string automation_host_token, DateRange dateRange);

        /// <summary>
        /// Creates all the test runs for a particular project that are scheduled to execute automatically for a particular host
        /// </summary>
        /// <param name="project_id">The ID of the project being tested</param>
        /// <param name="test_set_id">The ID of the test set being executed</param>
        /// <param name="automation_host_token">The token of the automation host performing the test run.</param>
        /// <returns>Array of test run objects in business object format (as JSON)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(string project_id, string test_set_id, string automation_host_token);

        /// <summary>
        /// Returns the number of test runs in a project, given a specified filter
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>The number of test runs in a project</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "projects/{project_id}/test-runs/count")]
        long TestRun_Count1(string project_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestRun_Count2(string project_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Records an automated test run in ElsaLix, if the runner name and test parameters match a particular test case.
        /// </summary>
        /// <param name="project_id">The ID of the project the test is in</param>
        /// <param name="remoteTestRun">The test run object</param>
        /// <returns>The saved test run object (with new ID set)</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "projects/{project_id}/test-runs/record-automated")]
        RemoteAutomatedTestRun TestRun_RecordAutomated1(string project_id, RemoteAutomatedTestRun remoteTestRun);

        /// <summary>
        /// Records one or more automated test runs. If the runs are associated with test cases, the automated
        /// test connector framework will automatically create a new test set, assign the test cases to it, and log
        /// the results. if the test runs are not associated with test cases, then the system will create a 'default'
        /// test case that will be used to store the results, as well as a new release - if a default one isn't already
        /// in place.
        /// <param name="project_id">The id of the project to record the test run in</param>
        /// <param name="remoteTestRuns">The list of test run results to record (and their associated steps)</param>
        /// </summary>
        /// <returns>The list of recorded test runs</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_RecordAutomated2(string project_id, List<RemoteAutomatedTestRun> remoteTestRuns);

        /// <summary>
        /// Records one or more manual test runs into a new/next pending test run set. All test runs will get associated with the product (if not
        /// already in it) and a pending test run set.
        /// </summary>
        /// <param name="project_id">The id of the project to record the test runs in</param>
        /// <param name="end_date">
        /// The end-date to save the test runs with. This is used by the Windows Service when storing mobile
        /// offline test run packets where the tests have a date, and the associated resulting test set or test runs
        /// need to be set to the same date (or end of day date)
        /// </param>
        /// <param name="remoteTestRuns">The list of test runs to record (and their associated steps)</param>
        /// <returns>Refreshed list of test runs</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_Save(string project_id, string end_date, List<RemoteManualTestRun> remoteTestRuns);

        /// <summary>
        /// Returns the specified test run
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_run_id">The id of the test run to retrieve</param>
        /// <returns>The full representation of the test run</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestRun TestRun_RetrieveById(string project_id, string test_run_id);

        /// <summary>
        /// Returns the specified test run with automated test run data
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_run_id">The id of the test run to retrieve</param>
        /// <returns>The full representation of the test run</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomatedTestRun TestRun_RetrieveAutomatedById(string project_id, string test_run_id);

        /// <summary>
        /// Creates multiple new test runs (not yet saved at this point) from the indicated list of test cases, linking
        /// them up appropriately with the current test set and parameters and test configuration set if present.
        /// This is temporary until the main CreateFromTestSet call accepts a list of test cases id to create
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release to link to (or null)</param>
        /// <param name="testCaseIds">The IDs of the test cases to create test runs for</param>
        /// <returns>The list of new test runs</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_CreateFromTestCases(string project_id, string release_id, List<int> testCaseIds);

        /// <summary>
        /// Fills up the queue of created test run documents from an existing test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <returns>Populated test run documents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_CreateFromTestSet(string project_id, string test_set_id);

        /// <summary>
        /// Returns one manual test run with its steps and custom properties, after authentication,
        /// project membership and view permission checks.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteManualTestRun TestRun_RetrieveManualById(string project_id, string test_run_id);

        /// <summary>
        /// Retrieves a page of all test runs in the project with no caller filters.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestRun> TestRun_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction);

        /// <summary>
        /// Retrieves a page of test runs in the project, of any type, applying the caller's
        /// filters; starting_row and number_of_rows are passed straight to the business layer.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestRun> TestRun_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Manual-run variant with no caller filters.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_RetrieveManual1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction);

        /// <summary>
        /// Retrieves a page of manual test runs, each with its steps, applying the caller's filters
        /// plus a manual-type filter.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteManualTestRun> TestRun_RetrieveManual2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Automated-run variant with no caller filters.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction);

        /// <summary>
        /// Retrieves a page of automated test runs, applying the caller's filters plus an
        /// automated-type filter; no steps are loaded.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a page of test runs of one test case in the project, with the caller's filters
        /// also applied.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestRun> TestRun_RetrieveByTestCaseId(string project_id, string test_case_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>Deletes an existing test Run in the system</summary>
        /// <param name="project_id">The ID of the project you are retrieving from</param>
        /// <param name="test_run_id">The ID of the test run that you are deleting</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestRun_Delete(string project_id, string test_run_id);

        #endregion

        #region "TestSet"

        /// <summary>
        /// Retrieves a list of the parameter values for a given test set.
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <returns>List of parameter values for. Only those the user is allowed to view</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetParameter> TestSet_RetrieveParameters(string project_id, string test_set_id);

        /// <summary>
        /// Returns one page of test sets for a project, optionally limited to a release and to the
        /// given filters. The caller must be authenticated, a member of the project and allowed to
        /// browse test sets. Each failed check throws Unauthorized with the exit event logged and
        /// the logger flushed first.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_Retrieve2(string project_id, string starting_row, string number_of_rows, string release_id, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Overload without filters; it forwards with null filters to TestSet_RetrieveByFolder2.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_RetrieveByFolder1(string project_id, string test_set_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id);

        /// <summary>
        /// Same as TestSet_Retrieve2, except that the folder id is passed to the manager in place
        /// of the fixed -999.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_RetrieveByFolder2(string project_id, string test_set_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Overload without filters; it forwards with null filters to TestSet_CountForFolder2.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestSet_CountForFolder1(string project_id, string test_folder_id, string release_id);

        /// <summary>
        /// Counts test sets in a folder, optionally limited to a release and to filters, after the
        /// same login, membership and permission checks as the retrieve methods.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestSet_CountForFolder2(string project_id, string test_folder_id, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Lists every test set folder in the project, in the order the manager returns them.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestSetFolder> TestSet_RetrieveFolders(string project_id);

        /// <summary>
        /// Lists the child folders of one parent folder, optionally as seen for a release.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetFolder> TestSet_RetrieveFoldersByParent(string project_id, string parent_test_set_folder_id, string release_id);

        /// <summary>
        /// Deletes a test set folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_folder_id">The ID of the test set folder</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_DeleteFolder(string project_id, string test_set_folder_id);

        /// <summary>
        /// Moves an existing test set to a different folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set to move</param>
        /// <param name="test_set_folder_id">The ID of the folder to move to</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Move(string project_id, string test_set_id, string test_set_folder_id);

        /// <summary>
        /// Updates a test set folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSetFolder">The test set folder being updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_UpdateFolder(string project_id, RemoteTestSetFolder remoteTestSetFolder);

        /// <summary>
        /// Retrieves a test set folder based on its ID
        /// </summary>
        /// <param name="project_id">The ID of the project to search</param>
        /// <param name="test_set_folder_id">The ID of the test set folder to retrieve</param>
        /// <returns>The data item</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSetFolder TestSet_RetrieveFolderById(string project_id, string test_set_folder_id);

        /// <summary>
        /// Retrieves a list of test sets owned by the current user
        /// </summary>
        /// <returns>Array of test sets</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestSet> TestSet_RetrieveForOwner();

        /// <summary>
        /// Counts the number of test sets in a project, using the specified filters
        /// </summary>
        /// <param name="project_id">The name of the project</param>
        /// <param name="release_id">If specified, we limit the count to test sets mapped to
        /// the supplied release. Or Nothing ("-1") for test sets not assigned to a release</param>
        /// <returns>Number of test sets</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestSet_Count1(string project_id, string release_id);

        /// <summary>
        /// Counts the number of test sets in a project, using the specified filters
        /// </summary>
        /// <param name="project_id">The name of the project</param>
        /// <param name="release_id">If specified, we limit the count to test sets mapped to
        /// the supplied release. Or Null (-1) for test sets not assigned to a release</param>
        /// <param name="remoteFilters">The filter objects for filtering</param>
        /// <returns>Number of test sets</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestSet_Count2(string project_id, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves the list of test sets for a particular release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The first row you want returned (1-based)</param>
        /// <param name="number_of_rows">The number of rows to return</param>
        /// <param name="sort_field">The field used for sorting. Null to used default</param>
        /// <param name="sort_direction">The direction of the sort (ASC or DESC)</param>
        /// <param name="release_id">If specified, we limit the count to test sets mapped to
        /// the supplied release. Leave nothing for all test sets</param>
        /// <returns>Array of test sets</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetTestCaseParameter> TestSet_RetrieveTestCaseParameters(string project_id, string test_set_id, string test_set_test_case_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(string project_id, string test_set_id, string test_case_id, string owner_id, string existing_test_set_test_case_id, List<RemoteTestSetTestCaseParameter> parameters);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_RemoveTestMapping(string project_id, string test_set_id, string test_set_test_case_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(string project_id, string test_set_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> TestSet_RetrieveComments(string project_id, string test_set_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment TestSet_CreateComment(string project_id, string test_set_id, RemoteComment remoteComment);

        /// <summary>
        /// Inserts a new test set into the system
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSet">The new test set object -- the primary key must be empty</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSet TestSet_Create(string project_id, RemoteTestSet remoteTestSet);

        /// <summary>
        /// Creates a new test set folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSetFolder">The new folder object -- the primary key must be empty</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSetFolder TestSet_CreateFolder(string project_id, RemoteTestSetFolder remoteTestSetFolder);

        /// <summary>
        /// Retrieves a test set given its ID
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set we want to retrieve</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSet TestSet_RetrieveById(string project_id, string test_set_id);

        /// <summary>
        /// Updates a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSet">The test set object</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Update(string project_id, RemoteTestSet remoteTestSet);

        /// <summary>
        /// Marks a test set as deleted
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set we want to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Delete(string project_id, string test_set_id);

        #endregion

        #region "TestStep"

        /// <summary>
        /// Retrieves the requirements that a given test step covers
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_step_id">The ID of the test step</param>
        /// <returns>List of requirements that the test step covers</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementTestStepMapping> TestStep_RetrieveRequirementCoverage(string project_id, string test_step_id);

        #endregion

        #region "User"

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteUser User_Create(string password, string password_question, string password_answer, string project_id, string project_role_id, RemoteUser remoteUser);

        [OperationContract]
        [WebInvoke]
        RemoteUser User_Retrieve();

        [OperationContract]
        [WebInvoke]
        RemoteUser User_RetrieveById(string user_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteUser User_RetrieveByUserName(string user_name, string include_inactive);

        [OperationContract]
        [WebInvoke]
        void User_Delete(string user_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void User_Update(string user_id, RemoteUser remoteUser);

        /// <summary>
        /// Returns a list of all users in the system
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteUser> User_RetrieveAll();

        /// <summary>
        /// Handles the POST /users/{user_id}/add_contact service endpoint
        /// </summary>
        /// <param name="user_id">The ID of the user to add</param>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "users/{user_id}/add_contact")]
        void User_AddContact(string user_id);

        /// <summary>
        /// Handles the POST /users/{user_id}/remove_contact service endpoint
        /// </summary>
        /// <param name="user_id">The ID of the user</param>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "users/{user_id}/remove_contact")]
        void User_RemoveContact(string user_id);

        /// <summary>
        /// Retrieves the Points of Contact for the current user
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteUser> User_RetrieveContacts();

        #endregion
    }
}
