using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The service contract of the version 6.0 REST web service
    /// </summary>
    /// <remarks>Implemented by <see cref="RestService"/>. No URL is stated in the code's comments for these
    /// operations, so each keeps WCF's default address (the operation name). The four overloaded methods
    /// are told apart by operation names numbered as in version 5.0 (no filters: 1, with filters: 2).</remarks>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/v6.0/")]
    public interface IRestService
    {
        #region "Association"

        /// <summary>
        /// Creates a Association
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteAssociation">The association to create</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAssociation Association_Create(string project_id, RemoteAssociation remoteAssociation);

        /// <summary>
        /// Updates an Association
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteAssociation">The association to update</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Association_Update(string project_id, RemoteAssociation remoteAssociation);

        /// <summary>
        /// Retrieves the association for an artifact
        /// </summary>
        /// <param name="project_id">The id of the project the artifact belongs to</param>
        /// <param name="artifact_type_id">The id of the type of artifact</param>
        /// <param name="artifact_id">The id of the artifact whose associations we want</param>
        /// <returns>List of matching associations</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAssociation> Association_RetrieveForArtifact1(string project_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Retrieves the associations for an artifact
        /// </summary>
        /// <param name="project_id">The id of the project the artifact belongs to</param>
        /// <param name="artifact_type_id">The id of the type of artifact</param>
        /// <param name="artifact_id">The id of the artifact whose associations we want</param>
        /// <param name="sort_by">The field to sort by, optionally append ASC for ascending order</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>List of matching associations</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAssociation> Association_RetrieveForArtifact2(string project_id, string artifact_type_id, string artifact_id, string sort_by, List<RemoteFilter> remoteFilters);

        #endregion

        #region "AutomationEngine"

        /// <summary>
        /// Looks up one engine by its token. Any signed-in user may call this, and no project or
        /// admin check applies.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        RemoteAutomationEngine AutomationEngine_RetrieveByToken(string token);

        /// <summary>
        /// Lists engines for any signed-in user. active_only is parsed from the query string, so an
        /// invalid value fails before the database is read.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteAutomationEngine> AutomationEngine_Retrieve(string active_only);

        /// <summary>
        /// Creates an engine. Only an admin account that is active, approved and not locked may do
        /// this.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        RemoteAutomationEngine AutomationEngine_Create(RemoteAutomationEngine remoteEngine);

        /// <summary>
        /// Looks up one engine by numeric id for any signed-in user. A non-numeric id fails in the
        /// conversion before the lookup.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        RemoteAutomationEngine AutomationEngine_RetrieveById(string automation_engine_id);

        /// <summary>
        /// Updates an engine's name, description, active flag and token. The same admin rules as
        /// creation apply.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        void AutomationEngine_Update(RemoteAutomationEngine remoteEngine);

        #endregion

        #region "AutomationHost"

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void AutomationHost_Update(string project_id, RemoteAutomationHost remoteAutomationHost);

        /// <summary>
        /// Marks a host as deleted in a project. The caller must be a project member with Delete
        /// permission on automation hosts.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void AutomationHost_Delete(string project_id, string automation_host_id);

        /// <summary>
        /// Retrieves all of the automation hosts in a project.
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of automation hosts</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteAutomationHost> AutomationHost_Retrieve1(string project_id);

        /// <summary>
        /// Retrieves all of the automation hosts in a project (with extra filtering and sorting options).
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The number of the first row to return (for pagination, 1 for first row, etc).</param>
        /// <param name="number_of_rows">How many rows to return</param>
        /// <param name="sort_field">The name of the database field to sort by - leave blank for default</param>
        /// <param name="sort_direction">The direction that we're sorting by (ASC/DESC)</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>List of automation hosts</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomationHost> AutomationHost_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves an automation host by its id.
        /// </summary>
        /// <param name="project_id">The id of the project that contains the automation host</param>
        /// <param name="automation_host_id">The id of the test automation host</param>
        /// <returns>The automation host</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_RetrieveById(string project_id, string automation_host_id);

        /// <summary>
        /// Retrieves an automation host by its token.
        /// </summary>
        /// <param name="project_id">The id of the project that contains the automation host</param>
        /// <param name="token">The token for the test automation host</param>
        /// <returns>The automation host</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_RetrieveByToken(string project_id, string token);

        /// <summary>
        /// Creates a new automation host
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteAutomationHost">The automation host to create</param>
        /// <returns>The created automation host</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteAutomationHost AutomationHost_Create(string project_id, RemoteAutomationHost remoteAutomationHost);

        #endregion

        #region "Build"

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteBuild Build_RetrieveById(string project_id, string release_id, string build_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteBuild> Build_RetrieveByReleaseId1(string project_id, string release_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteBuild> Build_RetrieveByReleaseId2(string project_id, string release_id, string starting_row, string number_of_rows, string sort_by, List<RemoteFilter> remoteFilters);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteBuild Build_Create(string project_id, string release_id, RemoteBuild remoteBuild);

        #endregion

        #region "Component"

        /// <summary>
        /// Retrieves the list of components in the project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="active_only">Should we return active values only</param>
        /// <param name="include_deleted">Should we return deleted values also</param>
        /// <returns>List of components</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComponent> Component_Retrieve(string project_id, string active_only, string include_deleted);

        /// <summary>
        /// Retrieves the specified components's details
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="component_id">The id of the component</param>
        /// <returns>The specified component's properties</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComponent Component_RetrieveById(string project_id, string component_id);

        /// <summary>
        /// Creates a new component in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteComponent">The new component</param>
        /// <returns>The created component</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComponent Component_Create(string project_id, RemoteComponent remoteComponent);

        /// <summary>
        /// Updates an existing component in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="component_id">The id of the component to be updated</param>
        /// <param name="remoteComponent">The component to be updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Component_Update(string project_id, string component_id, RemoteComponent remoteComponent);

        /// <summary>
        /// Deletes the specified component
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="component_id">The component to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Component_Delete(string project_id, string component_id);

        /// <summary>
        /// Undeletes the specified component
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="component_id">The component to undelete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Component_Undelete(string project_id, string component_id);

        #endregion

        #region "CustomProperty"

        /// <summary>
        /// Deletes a custom property definition from the system
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="custom_property_id">The id of the custom property to be removed</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_DeleteDefinition(string project_template_id, string custom_property_id);

        /// <summary>
        /// Retrieves all user-defined custom properties for an artifact type
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="artifact_type_name">The name of the artifact type we're interested in</param>
        /// <returns>List of custom property definitions</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(string project_template_id, string artifact_type_name);

        /// <summary>
        /// Retrieves a particular custom property's custom list contents
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="custom_list_id">The ID of the custom list to retrieve</param>
        /// <returns>The remote custom list object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomList CustomProperty_RetrieveCustomListById(string project_template_id, string custom_list_id);

        /// <summary>
        /// Adds a new custom property list to an artifact type
        /// </summary>
        /// <param name="project_template_id">The ID of the template to add the custom list definition to</param>
        /// <param name="remoteCustomList">The custom property list to add (its ID should be set to null)</param>
        /// <returns>The newly created custom property list</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomList CustomProperty_AddCustomList(string project_template_id, RemoteCustomList remoteCustomList);

        /// <summary>
        /// Retrieves all the custom lists for a given project template
        /// </summary>
        /// <param name="project_template_id">The ID of the project template to retrieve the custom property definitions for.</param>
        /// <returns>The list of custom list definitions (in an array)</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteCustomList> CustomProperty_RetrieveCustomLists(string project_template_id);

        /// <summary>
        /// Updates a custom list (and all of its associated values)
        /// </summary>
        /// <param name="project_template_id">The ID of the template you're updating the custom list for</param>
        /// <param name="custom_list_id">The ID of the custom list you're updating (should match the ID in the body of the method)</param>
        /// <param name="remoteCustomList">The custom list information to update</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_UpdateCustomList(string project_template_id, string custom_list_id, RemoteCustomList remoteCustomList);

        /// <summary>
        /// Adds a new custom property value to a custom list
        /// </summary>
        /// <param name="project_template_id">The ID of the template that the custom list belongs to</param>
        /// <param name="custom_list_id">The ID of the custom list to add the value to</param>
        /// <param name="remoteCustomListValue">The custom list value to add (its ID should be set to null)</param>
        /// <returns>The newly created custom property value</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomListValue CustomProperty_AddCustomListValue(string project_template_id, string custom_list_id, RemoteCustomListValue remoteCustomListValue);

        /// <summary>
        /// Adds a new custom property definition to a specific artifact type in a template
        /// </summary>
        /// <param name="project_template_id">The ID of the template to add the custom property definition to</param>
        /// <param name="custom_list_id">The ID of the custom list associated with the property definition (can be null)</param>
        /// <param name="remoteCustomProperty">The custom property definition to add (its ID should be set to null)</param>
        /// <returns>The newly created custom property definition</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteCustomProperty CustomProperty_AddDefinition(string project_template_id, string custom_list_id, RemoteCustomProperty remoteCustomProperty);

        /// <summary>
        /// Updates a project custom property defintion
        /// </summary>
        /// <param name="project_template_id">The ID of the template you're updating the definition for</param>
        /// <param name="custom_property_id">The ID of the custom property you're updating (should match the ID in the body of the method)</param>
        /// <param name="remoteCustomProperty">The custom property information to update</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void CustomProperty_UpdateDefinition(string project_template_id, string custom_property_id, RemoteCustomProperty remoteCustomProperty);

        #endregion

        #region "DataMapping"

        /// <summary>
        /// Retrieves all the information for a particular artifact (bug, feature etc) being synched
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync item</param>
        /// <param name="artifact_type_id">The id of the artifact type we're looking for</param>
        /// <param name="externalKey">The external key to search for</param>
        /// <returns>Mapping data across all the projects the user has access to</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteProjectArtifact> DataMapping_SearchArtifactMappings(string data_sync_system_id, string artifact_type_id, string externalKey);

        /// <summary>
        /// Retrieves all the artifact mappings and their external ids
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync item</param>
        /// <param name="project_id">The id of the project we're interested in</param>
        /// <param name="artifact_type_id">The id of the artifact type we're interested in</param>
        /// <returns>List of artifact internal and external keys</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDataMapping> DataMapping_RetrieveArtifactMappings(string project_id, string data_sync_system_id, string artifact_type_id);

        #endregion

        #region "DataSyncSystem"

        /// <summary>
        /// Gets a list of all active data sync systems
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteDataSyncSystem> DataSyncSystem_Retrieve();

        /// <summary>
        /// Retrieves a data sync system by its id
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
        /// <returns>The requested data sync system</returns>
        [OperationContract]
        [WebInvoke]
        RemoteDataSyncSystem DataSyncSystem_RetrieveById(string data_sync_system_id);

        /// <summary>
        /// Saves an additional data sync system
        /// </summary>
        /// <param name="remoteDataSyncSystem">The remote data sync object to be saved</param>
        [OperationContract]
        [WebInvoke]
        RemoteDataSyncSystem DataSyncSystem_Create(RemoteDataSyncSystem remoteDataSyncSystem);

        /// <summary>
        /// Updates a data sync system
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
        /// <param name="remoteDataSyncSystem">The remote object to be updated</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataSyncSystem_Update(string data_sync_system_id, RemoteDataSyncSystem remoteDataSyncSystem);

        /// <summary>
        /// Saves that a data sync run has failed
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
        [OperationContract]
        [WebInvoke]
        void DataSyncSystem_SaveRunFailure(string data_sync_system_id);

        /// <summary>
        /// Saves that a data sync run has succeeded
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
        /// <param name="lastRunDate">The last run date of the system</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataSyncSystem_SaveRunSuccess(string data_sync_system_id, DateTime lastRunDate);

        /// <summary>
        /// Saves that a data sync run has partially passed
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
        /// <param name="lastRunDate">The last run date of the system</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void DataSyncSystem_SaveRunWarning(string data_sync_system_id, DateTime lastRunDate);

        /// <summary>
        /// Saves an event log entry
        /// </summary>
        /// <param name="remoteEvent">The event log entry to be saved</param>
        [OperationContract]
        [WebInvoke]
        void DataSyncSystem_WriteEvent(RemoteEvent remoteEvent);

        #endregion

        #region "Document"

        /// <summary>
        /// Adds a new document folder to the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteDocumentFolder">The document folder to be added</param>
        /// <returns>The newly created document folder</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocumentFolder Document_AddFolder(string project_id, RemoteDocumentFolder remoteDocumentFolder);

        /// <summary>
        /// Deletes a document folder from the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="folder_id">The ID of the document folder to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_DeleteFolder(string project_id, string folder_id);

        /// <summary>
        /// Updates a document folder in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="folder_id">The ID of the document folder to update</param>
        /// <param name="remoteDocumentFolder">The document folder object</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_UpdateFolder(string project_id, string folder_id, RemoteDocumentFolder remoteDocumentFolder);

        /// <summary>
        /// Retrieves multiple documents from the system (paginated)
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of documents</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteDocument> Document_Retrieve1(string project_id);

        /// <summary>
        /// Retrieves multiple documents from the system (sortable/paginated/filtered)
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="start_row">The number of the first row you want to retrieve (for pagination)</param>
        /// <param name="number_rows">The number of rows you want to retrieve (for pagination)</param>
        /// <param name="sort_by">The name of the field you want to sort by (defaults to filename)</param>
        /// <param name="remoteFilters">The field/value pairs you want to filter the results by</param>
        /// <returns>List of documents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocument> Document_Retrieve2(string project_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves multiple documents from the system (sortable/paginated/filtered) and a selected folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="folder_id">The ID of the folder</param>
        /// <param name="start_row">The number of the first row you want to retrieve (for pagination)</param>
        /// <param name="number_rows">The number of rows you want to retrieve (for pagination)</param>
        /// <param name="sort_by">The name of the field you want to sort by (defaults to filename)</param>
        /// <param name="remoteFilters">The field/value pairs you want to filter the results by</param>
        /// <returns>List of documents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocument> Document_RetrieveForFolder(string project_id, string folder_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a single document by its id
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The ID of the document</param>
        /// <returns>The populated document</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocument Document_RetrieveById(string project_id, string document_id);

        /// <summary>
        /// Associates a document with an artifact
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="artifact_type_id">The ID of the artifact type</param>
        /// <param name="artifact_id">The ID of the artifact</param>
        /// <param name="document_id">The ID of the document</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_AddToArtifactId(string project_id, string artifact_type_id, string artifact_id, string document_id);

        /// <summary>
        /// Deletes a document from an artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The id of the type of artifact containing the document</param>
        /// <param name="artifact_id">The id of the artifact containing the document</param>
        /// <param name="document_id">The id of the document to be deleted</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_DeleteFromArtifact(string project_id, string artifact_type_id, string artifact_id, string document_id);

        /// <summary>
        /// Returns an array of documents belonging to a particular artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The id of the artifact type containing the document</param>
        /// <param name="artifact_id">The id of the artifact containing the document</param>
        /// <returns>The retrieved documents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocument> Document_RetrieveForArtifact1(string project_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Returns an array of documents belonging to a particular artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The id of the artifact type containing the document</param>
        /// <param name="artifact_id">The id of the artifact containing the document</param>
        /// <param name="sort_by">The field to sort by, can be specified as "FIELD_NAME [ASC|DESC]"</param>
        /// <param name="remoteFilters">An array of filters to apply</param>
        /// <returns>The retrieved documents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocument> Document_RetrieveForArtifact2(string project_id, string artifact_type_id, string artifact_id, string sort_by, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of all document types available in a project
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="active_only">Do we exclude inactive document types</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocumentType> Document_RetrieveTypes(string project_template_id, string active_only);

        /// <summary>
        /// Retreives all root-level folders in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        [OperationContract]
        [WebInvoke]
        List<RemoteDocumentFolder> Document_RetrieveFolders(string project_id);

        /// <summary>
        /// Retreives all child subfolders within a given folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="parent_folder_id">The parent folder id</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteDocumentFolder> Document_RetrieveFoldersByParentFolderId(string project_id, string parent_folder_id);

        /// <summary>
        /// Retrieves a project document/file attachment folder by its ID
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="folder_id">The id of the folder to be retrieved</param>
        /// <returns>The matching folder</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocumentFolder Document_RetrieveFolderById(string project_id, string folder_id);

        /// <summary>
        /// Returns the contents (bytes array) of an attached file
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The ID of the document</param>
        /// <returns>The bytes array from the document with that ID</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        byte[] Document_OpenFile(string project_id, string document_id);

        /// <summary>
        /// Adds a new document (file attachment) to a project
        /// </summary>
        /// <param name="project_id">The ID of the project to add the document to</param>
        /// <param name="remoteDocument">The new version of the document to add</param>
        /// <returns>The ID of the document marked with the updated fields</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocument Document_AddFile(string project_id, RemoteDocumentFile remoteDocument);

        /// <summary>
        /// Adds a new document (URL attachment) to a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteDocument">The new document to add</param>
        /// <returns>The ID of the document marked with the updated fields</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocument Document_AddUrl(string project_id, RemoteDocument remoteDocument);

        /// <summary>
        /// Adds a new version to an existing document (file attachment)
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The document to add a new version to</param>
        /// <param name="make_current">True/False whether to update the primary version number</param>
        /// <param name="remoteDocumentVersion">The new version of the document to add</param>
        /// <returns>The ID of the document marked with the updated fields</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocumentVersion Document_AddFileVersion(string project_id, string document_id, string make_current, RemoteDocumentVersionFile remoteDocumentVersion);

        /// <summary>
        /// Adds a new version to an existing document (url attachment)
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The document to add a new version to</param>
        /// <param name="make_current">True/False whether to update the primary version number</param>
        /// <param name="remoteDocumentVersion">The new version of the document to add</param>
        /// <returns>The ID of the document marked with the updated fields</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteDocumentVersion Document_AddUrlVersion(string project_id, string document_id, string make_current, RemoteDocumentVersion remoteDocumentVersion);

        /// <summary>
        /// Deletes a document from the database. NOT REVERSIBLE!
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="document_id">The ID of the document to delete</param>
        /// <returns>No content</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Document_Delete(string project_id, string document_id);

        #endregion

        #region "Incident"

        /// <summary>
        /// Retrieves a list of available workflow transitions for a incident
        /// </summary>
        /// <param name="project_id">Id of the project the incident is in</param>
        /// <param name="incident_type_id">ID of the current incident type</param>
        /// <param name="incident_status_id">ID of the current incident status</param>
        /// <param name="is_detector">true if the user is the detector</param>
        /// <param name="is_owner">true if the user is the owner</param>
        /// <returns>List of transitions</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowTransition> Incident_RetrieveWorkflowTransitions(string project_id, string incident_type_id, string incident_status_id, string is_detector, string is_owner);

        /// <summary>
        /// Retrieves a list of available workflow fields for a incident
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the execution status</param>
        /// <returns>List of fields</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowField> Incident_RetrieveWorkflowFields(string project_template_id, string incident_type_id, string incident_status_id);

        /// <summary>
        /// Retrieves a list of available custom workflow properties for a incident
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="incident_type_id">The id of the incident type</param>
        /// <param name="incident_status_id">The id of the incident status</param>
        /// <returns>List of properties</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowCustomProperty> Incident_RetrieveWorkflowCustomProperties(string project_template_id, string incident_type_id, string incident_status_id);

        /// <summary>
        /// Retrieves the incidents that the user is assigned to own
        /// </summary>
        /// <returns>List of incidents</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteIncident> Incident_RetrieveForOwner();

        /// <summary>
        /// Gets the count of incidents in the project (for math functions)
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>Count of artifacts</returns>
        [OperationContract]
        [WebInvoke]
        long Incident_Count(string project_id);

        /// <summary>
        /// Retrieves the top 500 most recently created incidents in the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of artifacts</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteIncident> Incident_Retrieve1(string project_id);

        /// <summary>
        /// Retrieves a paged list of incidents
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="start_row">The paging starting row</param>
        /// <param name="number_rows">The number of rows to retrieve</param>
        /// <param name="sort_by">An optional field to sort by (can be null or empty string)</param>
        /// <returns>List of artifacts</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_Retrieve2(string project_id, string start_row, string number_rows, string sort_by);

        /// <summary>
        /// Retrieves a list of incidents for a specific project that have been created after the specified date
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="start_row">The starting row (1-based)</param>
        /// <param name="number_rows">The number of rows per page</param>
        /// <param name="creation_date">The earliest creation date</param>
        /// <returns>The list of incidents</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteIncident> Incident_RetrieveNew(string project_id, string start_row, string number_rows, string creation_date);

        /// <summary>
        /// Adds one or more incident comments
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_id">The id of the incident</param>
        /// <param name="remoteComments">The list of comments to add (only the Text & UserId properties are required)</param>
        /// <returns>The updated comment list with the comment ids</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Incident_AddComments(string project_id, string incident_id, List<RemoteComment> remoteComments);

        /// <summary>
        /// Creates a new incident in ElsaLix
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteIncident">The new incident object</param>
        /// <returns>The new incident record populated with the primary key</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteIncident Incident_Create(string project_id, RemoteIncident remoteIncident);

        /// <summary>
        /// Updates an existing incident in ElsaLix
        /// </summary>
        /// <param name="project_id">The id of project</param>
        /// <param name="incident_id">The id of the incident</param>
        /// <param name="remoteIncident">The updated remote data object</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Incident_Update(string project_id, string incident_id, RemoteIncident remoteIncident);

        /// <summary>
        /// Deletes an existing incidents in ElsaLix. The incident is marked as deleted and then permanently
        /// deleted after a period set by the administrator. Until that time the incident can be restored by the user.
        /// Protected artifacts cannot be deleted.
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_id">The id of the incident</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Incident_Delete(string project_id, string incident_id);

        #endregion

        #region "Message"

        /// <summary>
        /// Returns the instant message information for the end user
        /// </summary>
        /// <returns>The message information</returns>
        [OperationContract]
        [WebInvoke]
        RemoteMessageInfo Message_GetInfo();

        /// <summary>
        /// Creates a new instant message to be sent to someone (and saves the entity to the database)
        /// </summary>
        /// <param name="remoteMessage">The details of the message to send</param>
        /// <returns>The ID of the message. -1 if it failed</returns>
        [OperationContract]
        [WebInvoke]
        long Message_PostNew(RemoteMessageIndividual remoteMessage);

        /// <summary>Marks all instant messages for the authenticated user from the specified user as read.</summary>
        /// <param name="sender_user_id">The ID of the user that sent the message</param>
        [OperationContract]
        [WebInvoke]
        void Message_MarkAllAsRead(string sender_user_id);

        #endregion

        #region "Project"

        /// <summary>
        /// Creates a new project and returns it
        /// </summary>
        /// <param name="existing_project_id">The id of the project to be copied (optional)</param>
        /// <param name="remoteProject">The new remote project artifact</param>
        /// <returns>The created project</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteProject Project_Create(string existing_project_id, RemoteProject remoteProject);

        /// <summary>
        /// Updates an existing project
        /// </summary>
        /// <param name="project_id">The id of the project to be retrieved</param>
        /// <param name="remoteProject">The updated project object</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Project_Update(string project_id, RemoteProject remoteProject);

        /// <summary>
        /// Deletes an existing project
        /// </summary>
        /// <param name="project_id">The id of the project to be deleted</param>
        [OperationContract]
        [WebInvoke]
        void Project_Delete(string project_id);

        /// <summary>
        /// Refreshes the cached test execution statii + task execution progress attributes
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <param name="run_async">Should the refresh happen as a background process</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Project_RefreshProgressExecutionStatusCaches2(string project_id, string release_id, string run_async);

        /// <summary>
        /// Triggers an update of all the execution status/progress caches for all artifacts in a project
        /// </summary>
        /// <param name="project_id">The ID of the project to be updated</param>
        /// <param name="run_async">Should the process run asynchronously (true) or wait for it to complete (false)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Project_RefreshProgressExecutionStatusCaches1(string project_id, string run_async);

        /// <summary>
        /// Retrieves the list of projects the user is a member of
        /// </summary>
        /// <returns>List of project entities</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteProject> Project_Retrieve();

        /// <summary>
        /// Retrieves the details about a specific project possessing a matching ID
        /// </summary>
        /// <param name="project_id">The id of the project being retrieved</param>
        /// <returns>Project entity</returns>
        [OperationContract]
        [WebInvoke]
        RemoteProject Project_RetrieveById(string project_id);

        /// <summary>
        /// Retrieves all the users in a project with their project role basic membership info.
        /// Even inactive memberships will be included in the results.
        /// </summary>
        /// <param name="project_id">The ID of the project to retrieve</param>
        /// <returns>List of users/roles</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteProjectUser> Project_RetrieveUserMembership(string project_id);

        /// <summary>
        /// Adds a user to a project with a specified role
        /// </summary>
        /// <param name="project_id">The ID of the project to update</param>
        /// <param name="remoteProjectUser">The user to add to the project</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Project_AddUserMembership(string project_id, RemoteProjectUser remoteProjectUser);

        /// <summary>
        /// Adds/updates a user's membership in a project. May activate/deactivate membership.
        /// </summary>
        /// <param name="project_id">The ID of the project to update</param>
        /// <param name="remoteProjectUser">The user membership object</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Project_UpdateUserMembership(string project_id, RemoteProjectUser remoteProjectUser);

        /// <summary>
        /// Deletes a user's membership from a project
        /// </summary>
        /// <param name="project_id">The ID of the project to update</param>
        /// <param name="user_id">The ID of the user to remove from the project</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Project_RemoveUserMembership(string project_id, string user_id);

        #endregion

        #region "ProjectRole"

        /// <summary>
        /// Lists every project role to any signed-in user, whether or not they belong to a project.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteProjectRole> ProjectRole_Retrieve();

        #endregion

        #region "ProjectTemplate"

        /// <summary>
        /// Creates a new project template
        /// </summary>
        /// <param name="existing_project_template_id">The ID or project to use as a base for creating the new one [Optional]</param>
        /// <param name="remoteProjectTemplate">The project template to be created</param>
        /// <returns>The properties of the created project template</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteProjectTemplate ProjectTemplate_Create(string existing_project_template_id, RemoteProjectTemplate remoteProjectTemplate);

        #endregion

        #region "Release"

        /// <summary>
        /// Lists all the releases in a particular project
        /// Same as the original API but adds in custom properties
        /// </summary>
        /// <param name="project_id">The id of the project to list</param>
        /// <returns>The list of releases</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteRelease> Release_Retrieve1(string project_id);

        /// <summary>
        /// Lists all the releases in a paginated/filtered format
        /// Same as the original API but adds in custom properties
        /// </summary>
        /// <param name="project_id">The id of the project to list</param>
        /// <param name="start_row">The starting row</param>
        /// <param name="number_rows">The number of rows to return</param>
        /// <param name="remoteFilters">Parameter value filters</param>
        /// <returns>The list of releases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRelease> Release_Retrieve2(string project_id, string start_row, string number_rows, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a specific release by its ID
        /// Same as the original API but adds in custom properties
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="release_id">The ID of the release to be retrieved</param>
        /// <returns>The release</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRelease Release_RetrieveById(string project_id, string release_id);

        /// <summary>
        /// Retrieves all of the available release statuses
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <returns>The release statuses available</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteReleaseStatus> Release_RetrieveStatuses(string project_template_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_RemoveTestMapping(string project_id, string release_id, string test_case_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Update(string project_id, RemoteRelease remoteRelease);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Delete(string project_id, string release_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Indent(string project_id, string release_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Outdent(string project_id, string release_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Release_Move(string project_id, string release_id, string destination_release_id);

        /// <summary>
        /// Retrieves the comments associated with the release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>List of comment objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Release_RetrieveComments(string project_id, string release_id);

        /// <summary>
        /// Retrieves the list of test case to release mappings
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The id of the release</param>
        /// <returns>List of test case mappings</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(string project_id, string release_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment Release_CreateComment(string project_id, string release_id, RemoteComment remoteComment);

        #endregion

        #region "Requirement"

        /// <summary>
        /// Adds a new requirement test step mapping (coverage) entry to the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_AddTestStepCoverage(string project_id, RemoteRequirementTestStepMapping remoteReqTestStepMapping);

        /// <summary>
        /// Retrieves a list of test step-requirement coverage for a specific requirement
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_id">The ID of the requirement</param>
        /// <returns>List of matching test step mappings</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementTestStepMapping> Requirement_RetrieveTestStepCoverage(string project_id, string requirement_id);

        /// <summary>
        /// Removes an existing requirement test step mapping (coverage) on the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_RemoveTestStepCoverage(string project_id, RemoteRequirementTestStepMapping remoteReqTestStepMapping);

        /// <summary>
        /// Returns the total number of requirements for the specified project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>The total number of matching requirements</returns>
        [OperationContract]
        [WebInvoke]
        Int64 Requirement_Count1(string project_id);

        /// <summary>
        /// Returns one requirement with its custom properties and steps. The caller must be signed
        /// in, be a member of the project and hold View permission on requirements.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_RetrieveById(string project_id, string requirement_id);

        /// <summary>
        /// Applies the incoming requirement over the stored one and saves it along with its custom
        /// properties. The requirement ID comes from the body, not the URL, so it must be present.
        /// The caller needs AddEdit permission on requirements.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Update(string project_id, RemoteRequirement remoteRequirement);

        /// <summary>
        /// Lists the requirements owned by the signed-in user. No project ID is taken, so the
        /// project membership and permission checks made by the other endpoints are not made here.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteRequirement> Requirement_RetrieveForOwner();

        /// <summary>
        /// Lists the test cases that cover a requirement. Access is gated on View permission for
        /// test cases, not requirements, because the result is a list of test case IDs.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(string project_id, string requirement_id);

        /// <summary>
        /// Marks a requirement as deleted. The caller needs Delete permission on requirements.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Delete(string project_id, string requirement_id);

        /// <summary>
        /// Moves a requirement within its project. The destination is optional. A null destination
        /// is passed to the manager unchanged, and the manager decides what it means.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Move(string project_id, string requirement_id, string destination_requirement_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Indent(string project_id, string requirement_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_Outdent(string project_id, string requirement_id);

        /// <summary>
        /// Retrieves the list of comments for a particular requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The id of the requirement</param>
        /// <returns>List of comments</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Requirement_RetrieveComments(string project_id, string requirement_id);

        /// <summary>
        /// Adds a new comment for a particular requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The id of the requirement</param>
        /// <param name="remoteComment">The new comment data to be added</param>
        /// <returns>The newly created comment</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment Requirement_CreateComment(string project_id, string requirement_id, RemoteComment remoteComment);

        /// <summary>
        /// Returns all of the requirement statuses for the product
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <returns>The list of requirement statuses in order of name</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteRequirementStatus> Requirement_RetrieveStatuses(string project_template_id);

        /// <summary>
        /// Returns all of the requirement importances for the template
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <returns>The list of requirement importance</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteRequirementImportance> Requirement_RetrieveImportances(string project_template_id);

        /// <summary>
        /// Returns all of the requirement types associated with a template
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <returns>The list of requirement types</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteRequirementType> Requirement_RetrieveTypes(string project_template_id);

        /// <summary>
        /// Returns the workflow transitions that a user can select next in a requirement (used by custom widgets and the requirement editing pages)
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_type_id">The id of the requirement type</param>
        /// <param name="requirement_status_id">The id of the current requirement status</param>
        /// <param name="is_creator">Is the requirement creator</param>
        /// <param name="is_owner">Is the requirement owner</param>
        /// <returns>A list of available transitions</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowTransition> Requirement_RetrieveWorkflowTransitions(string project_id, string requirement_type_id, string requirement_status_id, string is_creator, string is_owner);

        /// <summary>
        /// Returns the workflow field configurations for a particular requirement type and status (used by custom widgets and the requirement editing pages)
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <param name="requirement_type_id">The id of the requirement type</param>
        /// <param name="requirement_status_id">The id of the requirement status</param>
        /// <returns>A list of field configurations</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowField> Requirement_RetrieveWorkflowFields(string project_template_id, string requirement_type_id, string requirement_status_id);

        /// <summary>
        /// Returns the workflow custom property configurations for a particular requirement type and status (used by custom widgets and the requirement editing pages)
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <param name="requirement_type_id">The id of the requirement type</param>
        /// <param name="requirement_status_id">The id of the requirement status</param>
        /// <returns>A list of custom property configurations</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowCustomProperty> Requirement_RetrieveWorkflowCustomProperties(string project_template_id, string requirement_type_id, string requirement_status_id);

        /// <summary>
        /// Gives the number of requirements ('artifacts') in the
        /// project that match the filter
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long Requirement_Count2(string project_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Associates an existing test case with the specified existing requirement
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_AddTestCoverage(string project_id, RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        /// <summary>
        /// Creates a new requirement, based on the data passed into method. Requirements
        /// are the artifacts used to drive all testing.
        /// </summary>
        /// <param name="remoteRequirement">The remote requirement object</param>
        /// <returns>The new requirement (inlude the new requirement id)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_Create1(string project_id, RemoteRequirement remoteRequirement);

        /// <summary>
        /// Creates a new requirement, based on the data passed into method. Requirements
        /// are the artifacts used to drive all testing.
        /// </summary>
        /// <param name="remoteRequirement">The remote requirement object</param>
        /// <returns>The new requirement (inlude the new requirement id)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_Create2(string project_id, string indent_position, RemoteRequirement remoteRequirement);

        /// <summary>
        /// Creates a new requirement or new child requirement, based on the data passed into method. Requirements
        /// are the artifacts used to drive all testing.
        /// </summary>
        /// <param name="parent_requirement_id">The Id of the parent requirement. Specify '' to create a root level requirement.</param>
        /// <param name="remoteRequirement">The remote requirement object</param>
        /// <returns>The new requirement (include the new requirement id)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirement Requirement_Create3(string project_id, string parent_requirement_id, RemoteRequirement remoteRequirement);

        /// <summary>
        /// Removes an existing association between the specified requirement and the specified
        /// existing test case
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_RemoveTestCoverage(string project_id, RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        /// <summary>
        /// Returns the requirements in the project that match the specified filters
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirement> Requirement_Retrieve1(string project_id, string starting_row, string number_of_rows, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Returns all requirements in the specified project using no filters
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirement> Requirement_Retrieve2(string project_id, string starting_row, string number_of_rows);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementStep> Requirement_RetrieveSteps(string project_id, string requirement_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirementStep Requirement_RetrieveStepById(string project_id, string requirement_id, string requirement_step_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteRequirementStep Requirement_AddStep(string project_id, string requirement_id, string existing_requirement_step_id, string creator_id, RemoteRequirementStep remoteRequirementStep);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_UpdateStep(string project_id, string requirement_id, RemoteRequirementStep remoteRequirementStep);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_MoveStep(string project_id, string requirement_id, string source_requirement_step_id, string destination_requirement_step_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Requirement_DeleteStep(string project_id, string requirement_id, string requirement_step_id);

        #endregion

        #region "SavedFilter"

        /// <summary>
        /// Retrieves a list of shared or private user-defined filters, used to populate a prefiltered list
        /// </summary>
        /// <returns>The list of saved filters</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteSavedFilter> SavedFilter_RetrieveForUser();

        #endregion

        #region "SourceCode"

        /// <summary>
        /// Retrieves the information for all source code files in the specified branch associated with a particular revision
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        /// <param name="revision_id">The ID of the SVN revision we want to get the files for. Specify null to get the latest revision</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByRevision(string project_id, string branch_id, string revision_id);

        /// <summary>
        /// Retrieves the information for a specific source code file using its ID
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        /// <param name="file_id">The ID of the file we want to retrieve</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteSourceCodeFile SourceCode_RetrieveFileById(string project_id, string branch_id, string file_id);

        /// <summary>
        /// Retrieves the list of source code files associated with a particular requirement, task or defect artifact
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        /// <param name="artifact_type_id">The type of syste artifact (use the artifactTypeIds added to the ArtifactType constants include file)</param>
        /// <param name="artifact_id">The artifact id of artifact the version control file(s) are linked to</param>
        /// <returns>The list of version controlled files which exist within the project</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesForArtifact(string project_id, string branch_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Opens a specific source code file and returns its binary contents using its ID
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        /// <param name="file_id">The ID of the file we want to retrieve</param>
        /// <param name="revision_id">The ID of the SVN revision we want to get the files for. Specify null to get the latest revision</param>
        /// <returns>A byte array representing the binary contents of the file</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        byte[] SourceCode_OpenFileById(string project_id, string branch_id, string file_id, string revision_id);

        /// <summary>
        /// Retrieves the information for all source code repository check-ins
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The source code branch we're interested in, specify null to reference the default branch</param>
        /// <param name="sort_property">The name of the sortable property</param>
        /// <param name="sort_direction">Either 'ASC' or 'DESC'</param>
        /// <param name="start_Row">The number of the first row to be retrieved (it's a paged dataset)</param>
        /// <param name="number_rows">The number of rows to be retrieved</param>
        /// <param name="remoteFilters">The collection of additional filters to be used (can be null)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisions(string project_id, string branch_id, string start_Row, string number_rows, string sort_property, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Gets all of the revision detail for a particular source-code file (revision, dates, message)
        /// </summary>
        /// <param name="project_id">The project ID</param>
        /// <param name="branch_id">The branch ID (if blank, all branches will be used)</param>
        /// <param name="file_id">The source code file ID</param>
        /// <returns>The list of revisions</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForFile(string project_id, string branch_id, string file_id);

        /// <summary>
        /// Gets the specified source code revision by ID
        /// </summary>
        /// <param name="project_id">The project that we're using</param>
        /// <param name="branch_id">The branch that we're using</param>
        /// <param name="revision_id">The revision ID to retrieve</param>
        /// <returns>the revision details</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteSourceCodeRevision SourceCode_RetrieveRevisionById(string project_id, string branch_id, string revision_id);

        /// <summary>
        /// Gets the revision detail for a particular artifact (revision, dates, message)
        /// </summary>
        /// <param name="project_id">The project ID</param>
        /// <param name="branch_id">The branch ID (if blank, all branches will be used)</param>
        /// <param name="artifact_type_id">The type of artifact</param>
        /// <param name="artifact_id">The artifact id</param>
        /// <returns>The list of revisions</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForArtifact(string project_id, string branch_id, string artifact_type_id, string artifact_id);

        /// <summary>
        /// Gets all of the artifacts associated with a specific source code revision
        /// </summary>
        /// <param name="project_id">The project ID</param>
        /// <param name="branch_id">The branch ID</param>
        /// <param name="revision_id">The revision ID</param>
        /// <returns>The list of linked artifacts</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteLinkedArtifact> SourceCode_RetrieveArtifactsForRevision(string project_id, string branch_id, string revision_id);

        /// <summary>
        /// Retrieves a list of the source-code branches in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of branches</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteSourceCodeBranch> SourceCode_RetrieveBranches(string project_id);

        /// <summary>
        /// Retrieves a list of the folders at a specified level in the repository
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The ID/key of the branch. Null if the default branch</param>
        /// <param name="parent_folder_id">The ID of the parent folder (null for root)</param>
        /// <returns>List of folders</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeFolder> SourceCode_RetrieveFoldersByParent(string project_id, string branch_id, string parent_folder_id);

        /// <summary>
        /// Retrieves the files in a specified folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The ID/key of the branch. Null if the default branch</param>
        /// <param name="folder_id">The ID of the folder</param>
        /// <returns>List of files in folder</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByFolder(string project_id, string branch_id, string folder_id);

        #endregion

        #region "Subscription"

        /// <summary>
        /// Retrieves the list of all user subscriptions for a specific artifact
        /// </summary>
        /// <param name="project_id">The ID of the project to act on</param>
        /// <param name="artifact_type_id">The ID of the artifact type to act on</param>
        /// <param name="artifact_id">The ID of the artifact to retrieve subscriptions for</param>
        /// <returns>The list of artifact subscriptions for the artifact</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteArtifactSubscription> Subscription_RetrieveForArtifact(string project_id, string artifact_type_id, string artifact_id);

        #endregion

        #region "System"

        /// <summary>
        /// Returns the URL of a specific artifact
        /// </summary>
        /// <param name="navigation_link_id">The navigation id of the link we want</param>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_id">The id of the artifact (null for parent pages)</param>
        /// <param name="tab_name">If you want to specify a sub-page (optional)</param>
        /// <returns>String containing URL</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string System_GetArtifactUrl(string navigation_link_id, string project_id, string artifact_id, string tab_name);

        /// <summary>
        /// Returns the ID of the project that an artifact belongs to
        /// </summary>
        /// <param name="artifact_type_id">The id of the artifact type</param>
        /// <param name="artifact_id">The artifact id</param>
        /// <returns>ID of project that it belongs to</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int System_GetProjectIdForArtifact(string artifact_type_id, string artifact_id);

        /// <summary>
        /// Returns the server date/time
        /// </summary>
        [OperationContract]
        [WebInvoke]
        DateTime System_GetServerDateTime();

        /// <summary>
        /// Returns the web server's current application URL
        /// </summary>
        [OperationContract]
        [WebInvoke]
        string System_GetWebServerUrl();

        /// <summary>
        /// Returns the name of the current product
        /// </summary>
        [OperationContract]
        [WebInvoke]
        string System_GetProductName();

        /// <summary>
        /// Returns the system settings
        /// </summary>
        /// <returns>The settings collection</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteSetting> System_GetSettings();

        /// <summary>
        /// Returns the Spira product version
        /// </summary>
        /// <returns>The version number and the patch level</returns>
        [OperationContract]
        [WebInvoke]
        RemoteVersion System_GetProductVersion();

        #endregion

        #region "Task"

        /// <summary>
        /// Counts the number of tasks in a project using the specified filters
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteFilters">A hashtable containing the list of filters</param>
        /// <returns>The count</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long Task_Count2(string project_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a sorted, filtered list of tasks from the system.
        /// </summary>
        /// <param name="project_id">The Id of the project</param>
        /// <param name="starting_row">What row to start retrieval</param>
        /// <param name="number_of_rows">How many rows to return</param>
        /// <param name="sort_field">The field we're sorting on</param>
        /// <param name="sort_direction">The sort direction (asc/desc)</param>
        /// <param name="remoteFilters">The list of field=value filters</param>
        /// <returns>The list of tasks</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTask> Task_Retrieve(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a task by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="task_id">the id of the task to retrieve</param>
        /// <returns>The task</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTask Task_RetrieveById(string project_id, string task_id);

        /// <summary>
        /// Retrieves a list of tasks owned by the authenticated user
        /// </summary>
        /// <returns>The list of tasks</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTask> Task_RetrieveForOwner();

        /// <summary>
        /// Retrieves a list of tasks created since the specified date
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="creation_date">The date to retrieve from</param>
        /// <param name="start_row">the start row value</param>
        /// <param name="number_of_rows">the number of rows to return</param>
        /// <returns>The list of tasks</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTask> Task_RetrieveNew(string project_id, string creation_date, string start_row, string number_of_rows);

        /// <summary>
        /// Updates an existing task
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTask">The task to update</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_Update(string project_id, RemoteTask remoteTask);

        [OperationContract]
        [WebInvoke]
        List<RemoteTaskFolder> Task_RetrieveFolders(string project_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTaskFolder> Task_RetrieveFoldersByParent(string project_id, string parent_task_folder_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_DeleteFolder(string project_id, string task_folder_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_UpdateFolder(string project_id, RemoteTaskFolder remoteTaskFolder);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTaskFolder Task_RetrieveFolderById(string project_id, string task_folder_id);

        /// <summary>
        /// Deletes a task after four gates in a fixed order: a valid ticket, a resolved user id,
        /// membership of the project, then Delete/Edit/View permission on tasks. A failure at any
        /// gate ends the call before the task is loaded.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Task_Delete(string project_id, string task_id);

        /// <summary>
        /// Returns the comments on a task. A task id of zero or below gives an empty list and does
        /// not raise an error.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> Task_RetrieveComments(string project_id, string task_id);

        /// <summary>
        /// Adds a comment to a task and then notifies followers. The created comment is returned
        /// even when the notification fails.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment Task_CreateComment(string project_id, string task_id, RemoteComment remoteComment);

        /// <summary>
        /// Lists task statuses for a caller who may view the template.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteTaskStatus> Task_RetrieveStatuses(string project_template_id);

        /// <summary>
        /// Lists the active task priorities of a template.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteTaskPriority> Task_RetrievePriorities(string project_template_id);

        /// <summary>
        /// Lists the active task types of a template, each carrying the id of its workflow.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        List<RemoteTaskType> Task_RetrieveTypes(string project_template_id);

        /// <summary>
        /// Returns the workflow transitions open to the caller from a given status. These depend on
        /// the task type, the caller's project role, and whether the caller created or owns the
        /// task.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowTransition> Task_RetrieveWorkflowTransitions(string project_id, string task_type_id, string task_status_id, string is_creator, string is_owner);

        /// <summary>
        /// Returns the field states (such as hidden, required or inactive) that the workflow sets
        /// for a task type at a given status.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowField> Task_RetrieveWorkflowFields(string project_template_id, string task_type_id, string task_status_id);

        /// <summary>
        /// Returns the custom-property states that the workflow sets for a task type at a given
        /// status.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowCustomProperty> Task_RetrieveWorkflowCustomProperties(string project_template_id, string task_type_id, string task_status_id);

        /// <summary>
        /// Creates a task folder in the project given in the URL and returns the request object
        /// with its new id filled in.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTaskFolder Task_CreateFolder(string project_id, RemoteTaskFolder remoteTaskFolder);

        /// <summary>Creates a new task</summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The newly created task</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTask Task_Create(string project_id, RemoteTask remoteTask);

        /// <summary>Gets a count of the number of tasks in a project</summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The number of tasks in the project</returns>
        [OperationContract]
        [WebInvoke]
        long Task_Count1(string project_id);

        #endregion

        #region "TestCase"

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_Count1(string project_id, string release_id);

        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_Count2(string project_id, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// A test case-specific method to add a parameter.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCaseParameter TestCase_AddParameter(string project_id, RemoteTestCaseParameter remoteTestCaseParameter);

        /// <summary>
        /// Create a new test case
        /// </summary>
        /// <param name="project_id">The ID of project the test case is being created in</param>
        /// <param name="remoteTestCase">The remote test case object to be created</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCase TestCase_Create(string project_id, RemoteTestCase remoteTestCase);

        /// <summary>
        /// Create a new test case folder
        /// </summary>
        /// <param name="project_id">The ID of project the folder is being created in, can pass in null if specifying remoteTestCaseFolder.ParentTestCaseFolderId</param>
        /// <param name="remoteTestCaseFolder">The remote test case folder object to be created</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCaseFolder TestCase_CreateFolder(string project_id, RemoteTestCaseFolder remoteTestCaseFolder);

        /// <summary>
        /// Generates a new test case parameter token
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="parameter_name">The name to be used as the parameter name</param>
        /// <returns>The generated parameter token</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string TestCase_CreateParameterToken(string project_id, string parameter_name);

        /// <summary>
        /// Retrieves a list of test cases
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="starting_row">The first row of data to return</param>
        /// <param name="number_of_rows">Number of rows of data to return</param>
        /// <param name="sort_field">Which field to sort by</param>
        /// <param name="sort_direction">Direction of sorting (ASC,DESC)</param>
        /// <param name="release_id">The ID of the release to limit test cases to</param>
        /// <returns>Array of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id);

        /// <summary>
        /// Retrieves a list of test cases
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="starting_row">The first row of data to return</param>
        /// <param name="number_of_rows">Number of rows of data to return</param>
        /// <param name="sort_field">Which field to sort by</param>
        /// <param name="sort_direction">Direction of sorting (ASC,DESC)</param>
        /// <param name="release_id">The ID of the release to limit test cases to</param>
        /// <param name="remoteFilters">Array of additional filters</param>
        /// <returns>Array of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of test cases for a specific folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The id of the folder</param>
        /// <param name="starting_row">The first row of data to return</param>
        /// <param name="number_of_rows">Number of rows of data to return</param>
        /// <param name="sort_field">Which field to sort by</param>
        /// <param name="sort_direction">Direction of sorting (ASC,DESC)</param>
        /// <param name="release_id">The ID of the release to limit test cases to</param>
        /// <returns>Array of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByFolder1(string project_id, string test_case_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id);

        /// <summary>
        /// Retrieves a list of test cases for a specific folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The id of the folder</param>
        /// <param name="starting_row">The first row of data to return</param>
        /// <param name="number_of_rows">Number of rows of data to return</param>
        /// <param name="sort_field">Which field to sort by</param>
        /// <param name="sort_direction">Direction of sorting (ASC,DESC)</param>
        /// <param name="release_id">The ID of the release to limit test cases to</param>
        /// <param name="remoteFilters">Array of additional filters</param>
        /// <returns>Array of test cases</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByFolder2(string project_id, string test_case_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves a list of test case parameters for the specified test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>Array of test case parameters</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCaseParameter> TestCase_RetrieveParameters(string project_id, string test_case_id);

        /// <summary>
        /// Retrieves a particular test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>The test case</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCase TestCase_RetrieveById(string project_id, string test_case_id);

        /// <summary>
        /// Retrieves a particular test case folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The ID of the test case folder</param>
        /// <returns>The test case folder</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestCaseFolder TestCase_RetrieveFolderById(string project_id, string test_case_folder_id);

        /// <summary>
        /// Retrieves an enumerated list of the test cases assigned to the current user
        /// </summary>
        /// <returns>The list of test cases assigned the current user</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCase> TestCase_RetrieveForOwner();

        /// <summary>
        /// Updates an existing test case in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteTestCase">The test case object to update</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_Update(string project_id, RemoteTestCase remoteTestCase);

        /// <summary>
        /// Updates an existing test case folder in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteTestCaseFolder">The test case folder object to update</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_UpdateFolder(string project_id, RemoteTestCaseFolder remoteTestCaseFolder);

        /// <summary>
        /// Retrieves a specified test step in a specific test case by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="test_step_id">The id of the test step</param>
        /// <returns>The test step object</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestStep TestCase_RetrieveStepById(string project_id, string test_case_id, string test_step_id);

        /// <summary>
        /// Retrieves all the test steps in a particular test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <returns>The test step objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestStep> TestCase_RetrieveSteps(string project_id, string test_case_id);

        /// <summary>
        /// Deletes a test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_Delete(string project_id, string test_case_id);

        /// <summary>
        /// Deletes a test case folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_folder_id">The id of the test case folder to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_DeleteFolder(string project_id, string test_case_folder_id);

        /// <summary>
        /// Moves a test case to another folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case to move</param>
        /// <param name="test_case_folder_id">The id of the new folder (empty string for the root folder)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_Move(string project_id, string test_case_id, string test_case_folder_id);

        /// <summary>
        /// Adds or updates a test case automation script
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="automation_engine_id">The id of the automation engine to use, null if resolving automatically</param>
        /// <param name="url_or_filename">The URL or filename associated</param>
        /// <param name="description">The description associated with the automation script</param>
        /// <param name="version">The version associated with the automation script</param>
        /// <param name="project_attachment_type_id">The id of the attachment type, null if not storing as attachment</param>
        /// <param name="project_attachment_folder_id">The id of the attachment folder, null if not storing as attachment</param>
        /// <param name="binaryData">The binary data associated with the automation script</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestCase_AddUpdateAutomationScript(String project_id, String test_case_id, String automation_engine_id, String url_or_filename, String description, String version, String project_attachment_type_id, String project_attachment_folder_id, byte[] binaryData);

        /// <summary>
        /// Counts the number of test cases in a folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_folder_id">The id of the testfolder to count</param>
        /// <param name="release_id">The id of the release, null if not associated with a release</param>
        [OperationContract(Name = "TestCase_CountForFolder1")]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_CountForFolder(string project_id, string test_folder_id, string release_id);

        [OperationContract(Name = "TestCase_CountForFolder2")]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestCase_CountForFolder(string project_id, string test_folder_id, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves the comments for a specific test case
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve from</param>
        /// <param name="test_case_id">The id of the test case to retrieve the comments for (optional, leave as empty string if not used)</param>
        /// <returns>The list of comments</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> TestCase_RetrieveComments(string project_id, string test_case_id);

        /// <summary>
        /// Creates a new comment for a specific test case
        /// </summary>
        /// <param name="project_id">The id of the project the test case belongs to</param>
        /// <param name="test_case_id">The id of the test case (optional, leave as null if not used)</param>
        /// <param name="remoteComment">The remote comment to be created</param>
        /// <returns>The updated (with the new id) comment that was created</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment TestCase_CreateComment(string project_id, string test_case_id, RemoteComment remoteComment);

        /// <summary>
        /// Retrieves the list of test case statuses available for a project template
        /// </summary>
        /// <param name="project_template_id">The project template id</param>
        /// <returns>Array of configurable statuses</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCaseStatus> TestCase_RetrieveStatuses(string project_template_id);

        /// <summary>
        /// Retrieves the test case priority list
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCasePriority> TestCase_RetrievePriorities(string project_template_id);

        /// <summary>
        /// Retrieves all the test cases in a particular test set folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set to retrieve the test cases for</param>
        /// <returns>A list of remote test case objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCase> TestCase_RetrieveByTestSetId(string project_id, string test_set_id);

        /// <summary>
        /// Retrieves the various test case types associated with a project template
        /// </summary>
        /// <param name="project_template_id">The project template we're interested in</param>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCaseType> TestCase_RetrieveTypes(string project_template_id);

        /// <summary>
        /// Retrieves the allowable workflow transitions for a test case based on its project membership and type/status
        /// </summary>
        /// <param name="project_id">The project being edited</param>
        /// <param name="testCase_type_id">The test case's type</param>
        /// <param name="testCase_status_id">The test case's status</param>
        /// <param name="is_creator">Is the user the test case's creator?</param>
        /// <param name="is_owner">Is the user the test case's owner?</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowTransition> TestCase_RetrieveWorkflowTransitions(string project_id, string testCase_type_id, string testCase_status_id, string is_creator, string is_owner);

        /// <summary>
        /// Retrieves the workflow field states for the specified test case type and status
        /// </summary>
        /// <param name="project_template_id">The project template we're editing</param>
        /// <param name="test_case_type_id">The test case's type</param>
        /// <param name="test_case_status_id">The test case's status</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowField> TestCase_RetrieveWorkflowFields(string project_template_id, string test_case_type_id, string test_case_status_id);

        /// <summary>
        /// Retrieves the workflow field custom property states for the specified test case type and status
        /// </summary>
        /// <param name="project_template_id">The project template we're editing</param>
        /// <param name="testCase_type_id">The test case's type</param>
        /// <param name="testCase_status_id">The test case's status</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteWorkflowCustomProperty> TestCase_RetrieveWorkflowCustomProperties(string project_template_id, string testCase_type_id, string testCase_status_id);

        /// <summary>
        /// Retrieves the entire tree-view of test case folders (in alphabetical order)
        /// </summary>
        /// <param name="project_id">The project we want to retrieve the test case folders for</param>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestCaseFolder> TestCase_RetrieveFolders(string project_id);

        /// <summary>
        /// Retrieves the test case folders for a specific project and parent folder
        /// </summary>
        /// <param name="project_id">The project we want to retrieve the test case folders for</param>
        /// <param name="parent_test_case_folder_id">This is the null, 'empty' or integer value corresponding to a test case folder ID.</param>
        /// <param name="release_id">Use null for all folders, else limit to folders linked to a particular release</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestCaseFolder> TestCase_RetrieveFoldersByParent(string project_id, string parent_test_case_folder_id, string release_id);

        /// <summary>
        /// Retrieves the list of parameters and bound values for a specific test step
        /// </summary>
        /// <param name="project_id">The project</param>
        /// <param name="test_case_id">The test case's id</param>
        /// <param name="test_step_id">The id of the test step</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(string project_id, string test_case_id, string test_step_id);

        #endregion

        #region "TestConfiguration"

        /// <summary>
        /// Retrieves the currently assigned test config
        /// </summary>
        /// <param name="project_id">the id of the project</param>
        /// <param name="test_set_id">the id of the test set</param>
        /// <returns>Result</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestConfigurationSet TestConfiguration_RetrieveForTestSet(string project_id, string test_set_id);

        /// <summary>
        /// Retrieves a test configuration set given its id
        /// </summary>
        /// <param name="project_id">the id of the project</param>
        /// <param name="test_configuration_set_id">the id of the configuration set</param>
        /// <returns>Result</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestConfigurationSet TestConfiguration_RetrieveSetById(string project_id, string test_configuration_set_id);

        /// <summary>
        /// Retrieves the list of test configuration sets for a given project
        /// </summary>
        /// <param name="project_id">the id of the project</param>
        /// <returns>Result</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestConfigurationSet> TestConfiguration_RetrieveSets(string project_id);

        #endregion

        #region "TestRun"

        /// <summary>
        /// Retrieves all automated test run records based on a filter that the customer wants, explicitly
        /// </summary>
        /// <param name="project_id">Project to restrict to</param>
        /// <param name="starting_row">The starting row (1 = first row)</param>
        /// <param name="number_of_rows">Max # of rows to return</param>
        /// <param name="sort_field">The field to sort by</param>
        /// <param name="sort_direction">The sort direction</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>Array of test runs</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated2( string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters );

        /// <summary>
        /// Retrieves all test run records for a specific test case
        /// </summary>
        /// <param name="project_id">Project to restrict to</param>
        /// <param name="test_case_id">The test case we're restricting to</param>
        /// <param name="starting_row">The starting row (1 = first row)</param>
        /// <param name="number_of_rows">Max # of rows to return</param>
        /// <param name="sort_field">The field to sort by</param>
        /// <param name="sort_direction">The sort direction</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>Array of test runs</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestRun> TestRun_RetrieveByTestCaseId( string project_id, string test_case_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters );

        /// <summary>
        /// Deletes a specific test run and all associated artifacts
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_run_id">The ID of the test run</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestRun_Delete(string project_id, string test_run_id);

        #endregion

        #region "TestSet"

        /// <summary>
        /// Counts the number of test sets in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_folder_id">The id of the folder (null for all)</param>
        /// <param name="release_id">The release id (optional)</param>
        /// <param name="remoteFilters">The list of filters to use</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        Int64 TestSet_CountForFolder2(string project_id, string test_folder_id, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Returns the list of folders
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>Array of Folders</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestSetFolder> TestSet_RetrieveFolders(string project_id);

        /// <summary>
        /// Returns the list of folders by parent id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="parent_test_set_folder_id">The id of the parent folder (leave null for all)</param>
        /// <param name="release_id">The release id (optional)</param>
        /// <returns>Array of Folders</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetFolder> TestSet_RetrieveFoldersByParent(string project_id, string parent_test_set_folder_id, string release_id);

        /// <summary>
        /// Retrieves the list of parameters and their values defined at test set level
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <returns>The list of test set parameters</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetParameter> TestSet_RetrieveParameters(string project_id, string test_set_id);

        /// <summary>
        /// Retrieves the list of parameters and their values defined for a test-case within a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <param name="test_set_test_case_id">The id of the test case within the test set</param>
        /// <returns>The list of test set test case parameters</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetTestCaseParameter> TestSet_RetrieveTestCaseParameters(string project_id, string test_set_id, string test_set_test_case_id);

        /// <summary>
        /// Create a folder for storing test sets
        /// </summary>
        /// <param name="project_id">The ID for the project</param>
        /// <param name="remoteTestSetFolder">The object containing the test set folder details</param>
        /// <returns>The updated object from the database (with updated primary keys field)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSetFolder TestSet_CreateFolder(string project_id, RemoteTestSetFolder remoteTestSetFolder);

        /// <summary>
        /// Retrieves a single test set by id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <returns>The populated test set</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSet TestSet_RetrieveById(string project_id, string test_set_id);

        /// <summary>
        /// Updates a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSet">The test set to update</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Update(string project_id, RemoteTestSet remoteTestSet);

        /// <summary>
        /// Deletes a single test set from the project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Delete(string project_id, string test_set_id);

        /// <summary>
        /// Deletes a test set folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_folder_id">The id of the test set folder</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_DeleteFolder(string project_id, string test_set_folder_id);

        /// <summary>
        /// Moves a test set from one folder to another
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set to move</param>
        /// <param name="test_set_folder_id">The id of the test set folder we're moving to (can be null for project root)</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_Move(string project_id, string test_set_id, string test_set_folder_id);

        /// <summary>
        /// Adds an existing test case to an existing test set, enabling it to be executed
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test group/set</param>
        /// <param name="test_case_id">The ID of the test case we're adding to the test set</param>
        /// <param name="owner_id">The id of the user who will own this test set, or null to leave as-is</param>
        /// <param name="existing_test_set_test_case_id">The ID of an existing test set to test case mapping that you are replacing with this mapping - used when you are doing an Add then Remove to swap a test case</param>
        /// <param name="parameters">The test parameters for this association</param>
        /// <returns>List of mappings</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(string project_id, string test_set_id, string test_case_id, string owner_id, string existing_test_set_test_case_id, List<RemoteTestSetTestCaseParameter> parameters);

        /// <summary>
        /// Removes a test case from a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test group/set</param>
        /// <param name="test_set_test_case_id">The ID of the test set to test case mapping you want to delete</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_RemoveTestMapping(string project_id, string test_set_id, string test_set_test_case_id);

        /// <summary>
        /// Retrieves the list of mappings between test sets and test cases
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>A remote list of the mappings (just IDs)</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(string project_id, string test_set_id);

        /// <summary>
        /// Retrieves the list of comments for a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set to get comments for</param>
        /// <returns>A list of remote comment objects</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteComment> TestSet_RetrieveComments(string project_id, string test_set_id);

        /// <summary>
        /// Creates a comment on a test set.
        /// </summary>
        /// <param name="project_id">The ID of the project to create the comment in</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <param name="remoteComment">The comment object (note: the ArtifactId property can be set to 0 and it will use the test set id as the artifact ID)</param>
        /// <returns>The comment object with its ID set</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteComment TestSet_CreateComment(string project_id, string test_set_id, RemoteComment remoteComment);

        /// <summary>
        /// Create a new test set
        /// </summary>
        /// <param name="project_id">The ID of the project to create this folder in</param>
        /// <param name="remoteTestSet">The remote test set to create</param>
        /// <returns>The updated test set with its new ID</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSet TestSet_Create(string project_id, RemoteTestSet remoteTestSet);

        /// <summary>
        /// Updates a test set folder
        /// </summary>
        /// <param name="remoteTestSetFolder">The test set folder</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void TestSet_UpdateFolder(string project_id, RemoteTestSetFolder remoteTestSetFolder);

        /// <summary>
        /// Retrieves an existing test set folder by its id
        /// </summary>
        /// <param name="test_set_folder_id">The id of the test set folder</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteTestSetFolder TestSet_RetrieveFolderById(string project_id, string test_set_folder_id);

        /// <summary>
        /// Retrieves all the test sets owned by the authenticated user
        /// </summary>
        /// <returns>List of test sets</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteTestSet> TestSet_RetrieveForOwner();

        /// <summary>
        /// Returns the number of test sets in the project
        /// </summary>
        /// <returns>The total number of test sets</returns>
        [OperationContract(Name = "TestSet_Count1")]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestSet_Count(string project_id, string release_id);

        /// <summary>
        /// Returns the number of test sets that match the filter from the project
        /// </summary>
        /// <param name="remoteFilters">The filter criteria</param>
        /// <returns>The total number of test sets</returns>
        [OperationContract(Name = "TestSet_Count2")]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestSet_Count(string project_id, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves all the authorized test sets for the current user and project
        /// </summary>
        /// <param name="project_id">The project to retrieve test sets from</param>
        /// <param name="starting_row">Which row should we start from (1 is first row)?</param>
        /// <param name="number_of_rows">Counld of rows to retrieve</param>
        /// <param name="sort_field">Which field is being sorted on (e.g. Name, Description)</param>
        /// <param name="sort_direction">Which direction to sort (e.g. ASC, DESC)</param>
        /// <returns>List of test sets</returns>
        [OperationContract(Name = "TestSet_Retrieve1")]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_Retrieve(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id);

        /// <summary>
        /// Retrieves all the authorized test sets for the current user and project
        /// </summary>
        /// <param name="project_id">The project to retrieve test sets from</param>
        /// <param name="starting_row">Which row should we start from (1 is first row)?</param>
        /// <param name="number_of_rows">Counld of rows to retrieve</param>
        /// <param name="sort_field">Which field is being sorted on (e.g. Name, Description)</param>
        /// <param name="sort_direction">Which direction to sort (e.g. ASC, DESC)</param>
        /// <returns>List of test sets</returns>
        [OperationContract(Name = "TestSet_Retrieve2")]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_Retrieve(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Retrieves all the test sets for the specified project and folder ID. Pass NULL for the folder Id
        /// parameter to retrieve all the test sets at the root folder level
        /// </summary>
        /// <param name="project_id">The project to retrieve test sets from</param>
        /// <param name="test_set_folder_id">The folder Id of the test set</param>
        /// <param name="starting_row">Which row should we start from (1 is first row)?</param>
        /// <param name="number_of_rows">Counld of rows to retrieve</param>
        /// <param name="sort_field">Which field is being sorted on (e.g. Name, Description)</param>
        /// <param name="sort_direction">Which direction to sort (e.g. ASC, DESC)</param>
        [OperationContract(Name = "TestSet_RetrieveByFolder1")]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_RetrieveByFolder(string project_id, string test_set_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id);

        /// <summary>
        /// Retrieves all the test sets for the specified project and folder ID. Pass NULL for the folder Id
        /// parameter to retrieve all the test sets at the root folder level, using the filters passed
        /// </summary>
        /// <param name="project_id">The project to retrieve test sets from</param>
        /// <param name="test_set_folder_id">The folder Id of the test set</param>
        /// <param name="starting_row">Which row should we start from (1 is first row)?</param>
        /// <param name="number_of_rows">Counld of rows to retrieve</param>
        /// <param name="sort_field">Which field is being sorted on (e.g. Name, Description)</param>
        /// <param name="sort_direction">Which direction to sort (e.g. ASC, DESC)</param>
        /// <param name="release_id">The release we are filtering by, or null</param>
        /// <param name="remoteFilters">The filters to apply, or NULL</param>
        [OperationContract(Name = "TestSet_RetrieveByFolder2")]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteTestSet> TestSet_RetrieveByFolder(string project_id, string test_set_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters);

        /// <summary>
        /// Returns the number of test sets that match the specified folder
        /// </summary>
        /// <returns>The total number of test sets in the folder</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        long TestSet_CountForFolder(string project_id, string test_folder_id, string release_id);

        #endregion

        #region "TestStep"

        /// <summary>
        /// Retrieves the requirements currently mapped to a particular test step
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_step_id">The id of the test step</param>
        /// <returns>The list of requirement test step mappings found</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        List<RemoteRequirementTestStepMapping> TestStep_RetrieveRequirementCoverage(string project_id, string test_step_id);

        #endregion

        #region "User"

        /// <summary>
        /// This operation retrieves all contacts for a user
        /// </summary>
        /// <returns>The list of contacts</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteUser> User_RetrieveContacts();

        /// <summary>
        /// This operation adds a specified contact to the current user's contact list
        /// </summary>
        /// <param name="user_id">Specifies the ID of the user you want to add as a contact</param>
        [OperationContract]
        [WebInvoke]
        void User_AddContact(string user_id);

        /// <summary>
        /// This operation removes/deletes a specified contact from the current user's contact list
        /// </summary>
        /// <param name="user_id">Specifies the ID of the user you want to delete as a contact</param>
        [OperationContract]
        [WebInvoke]
        void User_RemoveContact(string user_id);

        /// <summary>Creates a new user, or reuses an existing one with the same login, and optionally adds it to a project</summary>
        /// <param name="password">The password of the new user</param>
        /// <param name="password_question">The password recovery question</param>
        /// <param name="password_answer">The password recovery answer</param>
        /// <param name="project_id">The id of the project to add the user to (optional)</param>
        /// <param name="project_role_id">The id of the project role to give the user (optional)</param>
        /// <param name="remoteUser">The user to create</param>
        /// <returns>The user with its id populated</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteUser User_Create(string password, string password_question, string password_answer, string project_id, string project_role_id, RemoteUser remoteUser);

        /// <summary>Retrieves the currently authenticated user</summary>
        /// <returns>The authenticated user</returns>
        [OperationContract]
        [WebInvoke]
        RemoteUser User_Retrieve();

        /// <summary>Retrieves a user by its id</summary>
        /// <param name="user_id">The id of the user</param>
        /// <returns>The user</returns>
        [OperationContract]
        [WebInvoke]
        RemoteUser User_RetrieveById(string user_id);

        /// <summary>Retrieves a user by its login name</summary>
        /// <param name="user_name">The login name of the user</param>
        /// <param name="include_inactive">Whether inactive users are included</param>
        /// <returns>The user</returns>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RemoteUser User_RetrieveByUserName(string user_name, string include_inactive);

        /// <summary>Deletes a user</summary>
        /// <param name="user_id">The id of the user</param>
        [OperationContract]
        [WebInvoke]
        void User_Delete(string user_id);

        /// <summary>Updates a user</summary>
        /// <param name="user_id">The id of the user</param>
        /// <param name="remoteUser">The updated user</param>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void User_Update(string user_id, RemoteUser remoteUser);

        /// <summary>Retrieves all the users in the system</summary>
        /// <returns>The list of users</returns>
        [OperationContract]
        [WebInvoke]
        List<RemoteUser> User_RetrieveAll();

        #endregion
    }
}
