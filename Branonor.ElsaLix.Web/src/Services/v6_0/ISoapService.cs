using System;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Wsdl.Documentation;
using Branonor.ElsaLix.Web.Classes;

using ServiceTypes = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/v6.0/", SessionMode = SessionMode.Allowed)]
    [XmlComments(XmlCommentFormat.Default, "Branonor.ElsaLix.Web.Services.v6_0.SoapService")]
    public interface ISoapService
    {

        #region "Connection"

        /// <summary>Authenticates the user/password against Spira</summary>
        /// <param name="userName">The username of the Spira user</param>
        /// <param name="password">The password of the Spira user</param>
        /// <param name="plugInName">The name of the plug-in making the request (e.g. 'Quality Center Plug-In')</param>
        /// <returns>Remote credentials object to be passed with each call made to the service</returns>
        /// <remarks>Any individual objects returned by the 3rd party application must be
        /// present in the specified XmlNamespace otherwise the objects will not be recognized</remarks>
        /// <exception cref="Branonor.ElsaLix.Web.Services.Faults.LoginException">Thrown if the user's
        /// username or password don't match any recognized user or if the plugin is not present in the database</exception>
        /// <exception cref="Branonor.ElsaLix.Web.Services.Faults.LicenseException">Thrown if the database's
        /// license is not yet valid, or the license has expired</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteCredentials Connection_Authenticate1(string userName, string password, string plugInName);

        /// <summary>Authenticates the user/api key against Spira</summary>
        /// <param name="userName">The username of the Spira user</param>
        /// <param name="apiKey">The api key of the Spira user</param>
        /// <param name="plugInName">The name of the plug-in making the request (e.g. 'Quality Center Plug-In')</param>
        /// <returns>Remote credentials object to be passed with each call made to the service</returns>
        /// <remarks>Any individual objects returned by the 3rd party application must be
        /// present in the specified XmlNamespace otherwise the objects will not be recognized</remarks>
        /// <exception cref="Branonor.ElsaLix.Web.Services.Faults.LoginException">Thrown if the user's
        /// api key or password don't match any recognized user or if the plugin is not present in the database</exception>
        /// <exception cref="Branonor.ElsaLix.Web.Services.Faults.LicenseException">Thrown if the database's
        /// license is not yet valid, or the license has expired</exception>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteCredentials Connection_Authenticate2(string userName, string apiKey, string plugInName);
        #endregion
        
        #region "System"

        /// <summary>Returns a string with the product name and version</summary>
        /// <returns>String, e.g. Branonor ElsaLix 2.9.116</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        string System_GetProductName();

        /// <summary>Returns the current date/time on the server</summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        DateTime System_GetServerDateTime();

        /// <summary>Returns the base URL of the application as configured</summary>
        /// <returns>The URL of the web interface, e.g. 'http://localhost/ElsaLix/' (if configured)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        string System_GetWebServerUrl();

        #endregion

        #region "DataSyncSystem"

        /// <summary>Retrieves the list of data sync plug-ins</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDataSyncSystem> DataSyncSystem_Retrieve(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves a specific data sync plug-in</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="dataSyncSystemId">The ID of the plug-in</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDataSyncSystem DataSyncSystem_RetrieveById(ServiceTypes.RemoteCredentials credentials, int dataSyncSystemId);

        /// <summary>Creates a new data sync plug-in</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteDataSyncSystem">New plug-in to be created</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDataSyncSystem DataSyncSystem_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteDataSyncSystem remoteDataSyncSystem);

        /// <summary>Updates an existing data sync plug-in</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteDataSyncSystem">Plug-in to be updated</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveById' call, with any relevant property
        /// changes. Only non-computed null properties can be changed</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteDataSyncSystem remoteDataSyncSystem);

        /// <summary>Records a sync run failure</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="dataSyncSystemId">ID of the plug-in</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_SaveRunFailure(ServiceTypes.RemoteCredentials credentials, int dataSyncSystemId);

        /// <summary>Records a sync run success</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="dataSyncSystemId">ID of the plug-in</param>
        /// <param name="lastRunDate">The last run date</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_SaveRunSuccess(ServiceTypes.RemoteCredentials credentials, int dataSyncSystemId, DateTime lastRunDate);

        /// <summary>Records a sync run warning</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="dataSyncSystemId">ID of the plug-in</param>
        /// <param name="lastRunDate">The last run date</param>
        /// <remarks>Will record that there were some non-fatal errors in the synchronization, such
        /// as creation failures of some artifacts, but otherwise was ok</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_SaveRunWarning(ServiceTypes.RemoteCredentials credentials, int dataSyncSystemId, DateTime lastRunDate);

        /// <summary>Writes a message to the event log</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="message">The message</param>
        /// <param name="details">More details on the event</param>
        /// <param name="eventLogEntryType">The entry type: 1=Information, 2=Warning, 3=Error</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataSyncSystem_WriteEvent(ServiceTypes.RemoteCredentials credentials, string message, string details, int eventLogEntryType);

        #endregion

        #region "CustomProperty"

        /// <summary>Retrieves the customization data about a custom field at the artifact type level</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the template</param>
        /// <param name="artifactTypeId">The ID of the artifact type</param>
        /// <param name="includeDeleted">Should we include deleted fields in the return</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int artifactTypeId, bool includeDeleted);

        /// <summary>Adds a new custom list to the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteCustomList">The custom list to create</param>
        /// <returns>The newly created custom list</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteCustomList CustomProperty_AddCustomList(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteCustomList remoteCustomList);

        /// <summary>Adds a new custom list value to the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="remoteCustomListValue">The custom list value to create (id should be 0, custom list should be set)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteCustomListValue CustomProperty_AddCustomListValue(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, ServiceTypes.RemoteCustomListValue remoteCustomListValue);

        /// <summary>Creates a new custom property definition at the project template level</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteCustomProperty">The new definition</param>
        /// <param name="customListId">The ID of the custom list used by the property (optional)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteCustomProperty CustomProperty_AddDefinition(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteCustomProperty remoteCustomProperty, int? customListId);

        /// <summary>Updates a custom property definition</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteCustomProperty">The definition being updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_UpdateDefinition(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteCustomProperty remoteCustomProperty);

        /// <summary>Deletes/Restores a custom property</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="customPropertyId">The ID of the custom property</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_DeleteDefinition(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int customPropertyId);

        /// <summary>Retrieves a specific custom list for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="customListId">The ID of the custom list being retrieved</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteCustomList CustomProperty_RetrieveCustomListById(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int customListId);

        /// <summary>Retrieves the list of custom lists for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteCustomList> CustomProperty_RetrieveCustomLists(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Updates a custom list for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteCustomList">The custom list to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void CustomProperty_UpdateCustomList(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteCustomList remoteCustomList);

        #endregion

        #region "DataMapping"

        /// <summary>Add artifact mappings</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the artifacts are in</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        /// <param name="artifactTypeId">The id of the type of artifact</param>
        /// <param name="remoteDataMappings">The artifact mappings</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataMapping_AddArtifactMappings(ServiceTypes.RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId, List<ServiceTypes.RemoteDataMapping> remoteDataMappings);

        /// <summary>Adds user mappings</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        /// <param name="remoteDataMappings">The user mappings</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataMapping_AddUserMappings(ServiceTypes.RemoteCredentials credentials, int dataSyncSystemId, List<ServiceTypes.RemoteDataMapping> remoteDataMappings);

        /// <summary>Removes artifact mappings</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the artifacts are in</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        /// <param name="artifactTypeId">The id of the type of artifact</param>
        /// <param name="remoteDataMappings">The artifact mappings to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void DataMapping_RemoveArtifactMappings(ServiceTypes.RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId, List<ServiceTypes.RemoteDataMapping> remoteDataMappings);

        /// <summary>Retrieves artifact mappings</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the artifacts are in</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        /// <param name="artifactTypeId">The id of the type of artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDataMapping> DataMapping_RetrieveArtifactMappings(ServiceTypes.RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId);

        /// <summary>Retrieves mappings for a custom property</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the artifacts are in</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        /// <param name="artifactTypeId">The id of the type of artifact</param>
        /// <param name="customPropertyId">The ID of the custom property</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDataMapping DataMapping_RetrieveCustomPropertyMapping(ServiceTypes.RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId, int customPropertyId);

        /// <summary>Retrieves mappings for custom property values</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the artifacts are in</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        /// <param name="artifactTypeId">The id of the type of artifact</param>
        /// <param name="customPropertyId">The id of the custom property</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDataMapping> DataMapping_RetrieveCustomPropertyValueMappings(ServiceTypes.RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId, int customPropertyId);

        /// <summary>Retrieves mappings for field values</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the artifacts are in</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        /// <param name="artifactFieldId">The id of the artifact field</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDataMapping> DataMapping_RetrieveFieldValueMappings(ServiceTypes.RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactFieldId);
        
        /// <summary>Retrieves project mappings</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDataMapping> DataMapping_RetrieveProjectMappings(ServiceTypes.RemoteCredentials credentials, int dataSyncSystemId);

        /// <summary>Retrieves user mappings</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDataMapping> DataMapping_RetrieveUserMappings(ServiceTypes.RemoteCredentials credentials, int dataSyncSystemId);

        /// <summary>Searches for artifact mappings for the specified artifact type</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="dataSyncSystemId">The id of the data sync plug-in</param>
        /// <param name="artifactTypeId">The id of the type of artifact</param>
        /// <param name="externalKey">The external artifact's type-safe key</param>
        /// <returns>List of artifacts</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteProjectArtifact> DataMapping_SearchArtifactMappings(ServiceTypes.RemoteCredentials credentials, int dataSyncSystemId, int artifactTypeId, string externalKey);
        #endregion

        #region "Document"

        #region Document File Methods

        /// <summary>Opens a specified file and returns it</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the file is in</param>
        /// <param name="attachmentId">The id of the attachment</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        byte[] Document_OpenFile(ServiceTypes.RemoteCredentials credentials, int projectId, int attachmentId);

        /// <summary>Creates a new document (file)</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteDocument">The document to be created</param>
        /// <param name="binaryData">The attachment data</param>
        /// <returns>The newly created document</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDocument Document_AddFile(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteDocument remoteDocument, byte[] binaryData);

        /// <summary>Creates a new document (url)</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteDocument">The document to be created</param>
        /// <returns>The newly created document</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDocument Document_AddUrl(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteDocument remoteDocument);

        /// <summary>Creates a new file version for an existing document</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the document is in</param>
        /// <param name="remoteDocumentVersion">The document version to be created</param>
        /// <param name="binaryData">The version data</param>
        /// <param name="makeCurrent">Should this new version be marked as the current version</param>
        /// <returns>The newly created document version</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDocumentVersion Document_AddFileVersion(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteDocumentVersion remoteDocumentVersion, byte[] binaryData, bool makeCurrent);

        /// <summary>Creates a new url version for an existing document</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the document is in</param>
        /// <param name="remoteDocumentVersion">The document version to be created</param>
        /// <param name="makeCurrent">Should this new version be marked as the current version</param>
        /// <returns>The newly created document version</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDocumentVersion Document_AddUrlVersion(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteDocumentVersion remoteDocumentVersion, bool makeCurrent);

        /// <summary>Removes an attachment from an artifact but doesn't delete the actual document</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the attachment is in</param>
        /// <param name="attachmentId">The id of the attachment</param>
        /// <param name="artifactTypeId">The id of the artifact type the document is being detached from</param>
        /// <param name="artifactId">The id of the artifact the document is being detached from</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_DeleteFromArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, int attachmentId, int artifactTypeId, int artifactId);

        /// <summary>Removes a document</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the attachment is in</param>
        /// <param name="attachmentId">The id of the attachment</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int attachmentId);
        #endregion

        #region Document Retrieval/Update Methods

        /// <summary>Tries to retrieve the list of documents (files) in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the documents returned</param>
        /// <param name="remoteSort">The optional sorting you wish to use on the list</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDocument> Document_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberRows);

        /// <summary>Tries to retrieve the list of documents (files) in a specific folder of a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="folderId">The id of the folder</param>
        /// <param name="remoteFilters">The filters if you wish to limit the documents returned</param>
        /// <param name="remoteSort">The optional sorting you wish to use on the list</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDocument> Document_RetrieveForFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int folderId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberRows);

        /// <summary>Tries to retrieve the list of documents (files) attached to an artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="remoteFilters">The filters if you wish to limit the documents returned</param>
        /// <param name="remoteSort">The optional sorting you wish to use on the list</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDocument> Document_RetrieveForArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort);

        /// <summary>Attaches an existing document (file) to an artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the file is in</param>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="attachmentId">The id of the attachment</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_AddToArtifactId(ServiceTypes.RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId, int attachmentId);

        /// <summary>Retrieves a document by its id</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the file is in</param>
        /// <param name="attachmentId">The id of the attachment</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDocument Document_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int attachmentId);
        #endregion

        #region Document Type Methods

        /// <summary>Retrieves the list of document types</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The id of the project template retrieving the types for</param>
        /// <param name="activeOnly">If this should only return active types</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDocumentType> Document_RetrieveTypes(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, bool activeOnly);

        #endregion

        #region Document Folder Methods

        /// <summary>Retrieves the list of folders within a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDocumentFolder> Document_RetrieveFolders(ServiceTypes.RemoteCredentials credentials, int projectId);

        /// <summary>Retrieves a specific document folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="folderId">The id of the folder</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDocumentFolder Document_RetrieveFolderById(ServiceTypes.RemoteCredentials credentials, int projectId, int folderId);

        /// <summary>Retrieves the document folders with a specific parent folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="parentFolderId">The id of the parent folder</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteDocumentFolder> Document_RetrieveFoldersByParentFolderId(ServiceTypes.RemoteCredentials credentials, int projectId, int? parentFolderId);

        /// <summary>Adds a new document folder to a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteDocumentFolder">The folder to be added</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteDocumentFolder Document_AddFolder(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteDocumentFolder remoteDocumentFolder);

        /// <summary>Deletes a specified folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="projectAttachmentFolderId">The id of the folder to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_DeleteFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int projectAttachmentFolderId);

        /// <summary>Updates an existing document folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteDocumentFolder">The folder to be updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Document_UpdateFolder(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteDocumentFolder remoteDocumentFolder);

        #endregion

        #endregion

        #region "Association"

        /// <summary>Creates an association between two artifacts</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project of the source artifact</param>
        /// <param name="remoteAssociation">The data about the association to create</param>
        /// <returns>The newly created association, with IDs filled in</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteAssociation Association_Create(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteAssociation remoteAssociation);

        /// <summary>Updates one or more existing associations</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project of the source artifact</param>
        /// <param name="remoteAssociation">The data about the association to update</param>
        /// <remarks>The association name, source artifact, destination artifact cannot be updated</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Association_Update(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteAssociation remoteAssociation);

        /// <summary>Retrieves all of the association for an artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="remoteFilters">The filters if you wish to limit the items returned</param>
        /// <param name="remoteSort">The optional sorting you wish to use on the list</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteAssociation> Association_RetrieveForArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort);

        #endregion

        #region "Incident"

        #region Incident Attribute Methods

        /// <summary>Adds a new incident priority to the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="remoteIncidentPriority">The priority to be created</param>
        /// <returns>The newly created priority</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteIncidentPriority Incident_AddPriority(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, ServiceTypes.RemoteIncidentPriority remoteIncidentPriority);

        /// <summary>Adds a new incident severity to the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="remoteIncidentSeverity">The severity to be created</param>
        /// <returns>The newly created severity</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteIncidentSeverity Incident_AddSeverity(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, ServiceTypes.RemoteIncidentSeverity remoteIncidentSeverity);

        /// <summary>Adds a new incident status to the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="remoteIncidentStatus">The status to be created</param>
        /// <returns>The newly created status</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteIncidentStatus Incident_AddStatus(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, ServiceTypes.RemoteIncidentStatus remoteIncidentStatus);

        /// <summary>Adds a new incident type to the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="remoteIncidentType">The type to be created</param>
        /// <returns>The newly created type</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteIncidentType Incident_AddType(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, ServiceTypes.RemoteIncidentType remoteIncidentType);

        /// <summary>Retrieves the list of incident priorities for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncidentPriority> Incident_RetrievePriorities(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of incident severities for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncidentSeverity> Incident_RetrieveSeverities(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of incident statuses for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncidentStatus> Incident_RetrieveStatuses(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of incident types for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncidentType> Incident_RetrieveTypes(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of workflow fields for the specified incident type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The incident type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowField> Incident_RetrieveWorkflowFields(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);

        /// <summary>Retrieves the list of workflow statuses for the specified incident type and status and project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The ID of the project where the incident lives</param>
        /// <param name="currentTypeId">The current type (optional)</param>
        /// <param name="currentStatusId">The current status (can be null, if so screen will display workflow 'starting' transitions)</param>
        /// <param name="isDetector">Do you have the detector role</param>
        /// <param name="isOwner">Do you have the owner role</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowTransition> Incident_RetrieveWorkflowTransitions(ServiceTypes.RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isDetector, bool isOwner);

        /// <summary>Retrieves the list of workflow custom properties for the specified incident type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The incident type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowCustomProperty> Incident_RetrieveWorkflowCustomProperties(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);

        /// <summary>Retrieves the status of newly created incidents</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteIncidentStatus Incident_RetrieveDefaultStatus(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the type of newly created incidents</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteIncidentType Incident_RetrieveDefaultType(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);
        #endregion

        #region Basic Incidents Methods

        /// <summary>Counts the number of incidents in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the incidents counted</param>
        /// <returns>The number of incidents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Incident_Count(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters);

        /// <summary>Adds a comments to incident(s)</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteComments">The comments</param>
        /// <returns>The newly created comments</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteComment> Incident_AddComments(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteComment> remoteComments);

        /// <summary>Creates a new incident in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteIncident">The new incident to create</param>
        /// <returns>The newly created incident</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteIncident Incident_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteIncident remoteIncident);

        /// <summary>Retrieves the incidents in Spira</summary>
        /// <remarks>This method is normally only recommended for imports etc. where we want to grab all incidents as quickly as possible. Note that the API does not
        /// return rich-text description fields (discussion and description) due to the large amounts of data that some clients put in this field
        /// To get the full incident including the rich-text description use Incident_RetrieveById
        /// </remarks>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The type and value of filters</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncident> Incident_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Retrieves a specific incident in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the incident is part of</param>
        /// <param name="incidentId">The id of the incident to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteIncident Incident_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int incidentId);

        /// <summary>Retrieves all the incidents detected by a specific test case in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test case is part of</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="openOnly">If only open incidents are retrieved</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncident> Incident_RetrieveByTestCase(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId, bool openOnly);

        /// <summary>Retrieves all the incidents detected by a specific test run step in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test run step is part of</param>
        /// <param name="testRunStepId">The id of the test run step</param>
        /// <returns>List of incidents</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncident> Incident_RetrieveByTestRunStep(ServiceTypes.RemoteCredentials credentials, int projectId, int testRunStepId);
        
        
        /// <summary>Retrieves all the incidents detected by a specific test case step in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test case step is part of</param>
        /// <param name="testStepId">The id of the test step</param>
        /// <remarks>Includes incidents across all releases, not just the current one</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncident> Incident_RetrieveByTestStep(ServiceTypes.RemoteCredentials credentials, int projectId, int testStepId);
        
        /// <summary>Retrieves the list of incidents owned by the current user in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncident> Incident_RetrieveForOwner(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves all the newly created incidents in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="creationDate">The date-time to start retrieving incidents from</param>
        /// <param name="startRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteIncident> Incident_RetrieveNew(ServiceTypes.RemoteCredentials credentials, int projectId, DateTime creationDate, int startRow, int numberOfRows);

        /// <summary>Retrieves the comments on a specific incident in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the incident is part of</param>
        /// <param name="incidentId">The id of the incident to get comments for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteComment> Incident_RetrieveComments(ServiceTypes.RemoteCredentials credentials, int projectId, int incidentId);

        /// <summary>Updates an existing incident in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteIncident">The incident to be updated</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveById' call, with any relevant property
        /// changes. Not all fields are editable (e.g. DetectedReleaseId etc.)</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Incident_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteIncident remoteIncident);

        /// <summary>Deletes an incident in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the incidents are part of</param>
        /// <param name="incidentId">The ID of the incident to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Incident_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int incidentId);
        #endregion
        #endregion

        #region "ProjectTemplate"

        #region Project Template Methods
        /// <summary>Copies a project template to generate a new one</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteProjectTemplate">The new project template object to be created</param>
        /// <param name="existingProjectTemplateId">The id of the existing template used to make the copy</param>
        /// <returns>The new project template</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteProjectTemplate ProjectTemplate_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteProjectTemplate remoteProjectTemplate, int? existingProjectTemplateId);

        /// <summary>Deletes a project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The id of the project template to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void ProjectTemplate_Delete(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Updates an existing project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteProjectTemplate">The project template being updated</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveById' method
        /// with property changes as needed. Non-computed properties cannot be set to 'null'</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void ProjectTemplate_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteProjectTemplate remoteProjectTemplate);

        /// <summary>Retrieves the list of project templates available</summary>
        /// <param name="credentials">The security credentials</param>
        /// <returns>List of project templates</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteProjectTemplate> ProjectTemplate_Retrieve(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves an individual project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The id of the project template to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteProjectTemplate ProjectTemplate_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);
        #endregion
        #endregion

        #region "Project"

        #region Project Methods
        /// <summary>Copies a project to generate a new one</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteProject">The new project object to be created</param>
        /// <param name="existingProjectId">The id of the existing project used to make the copy</param>
        /// <returns>The new project</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteProject Project_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteProject remoteProject, int? existingProjectId);

        /// <summary>Deletes a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_Delete(ServiceTypes.RemoteCredentials credentials, int projectId);

        /// <summary>Updates an existing project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteProject">The new project object</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveById' method
        /// with property changes as needed. Non-computed properties cannot be set to 'null'</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Project_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteProject remoteProject);

        /// <summary>Retrieves the list of projects this user has as least membership privileges for</summary>
        /// <param name="credentials">The security credentials</param>
        /// <returns>List of projects</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteProject> Project_Retrieve(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves an individual project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteProject Project_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId);

        /// <summary>Retrieves the list of membership privileges for users in this project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to retrieve the project users for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteProjectUser> Project_RetrieveUserMembership(ServiceTypes.RemoteCredentials credentials, int projectId);

        /// <summary>Refreshes the cached progress and execution status values</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to refresh the cache in</param>
        /// <param name="releaseId">The id of the release to refresh (optional)</param>
        /// <param name="runInBackground">Should we run these in the background and return immediately</param>
        /// <remarks>Updates the cache after deletion of test cases/sets and import/export operations</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_RefreshProgressExecutionStatusCaches(ServiceTypes.RemoteCredentials credentials, int projectId, int? releaseId, bool runInBackground);

        /// <summary>Adds a new project membership</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteProjectUser">The project user membership to add</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_AddUserMembership(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteProjectUser remoteProjectUser);

        /// <summary>Updates an existing project membership</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteProjectUser">The project user membership to update</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_UpdateUserMembership(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteProjectUser remoteProjectUser);
        
        /// <summary>Removes an existing project membership</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteProjectUser">The project user membership to remove</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Project_RemoveUserMembership(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteProjectUser remoteProjectUser);
        #endregion
        #endregion

        #region "ProjectRole"

        #region Project Role Methods

        /// <summary>Returns the list of project roles</summary>
        /// <param name="credentials">The security credentials</param>
        /// <returns>List of project roles</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteProjectRole> ProjectRole_Retrieve(ServiceTypes.RemoteCredentials credentials);
        #endregion
        #endregion

        #region "Release"

        #region Release Association Methods
        /// <summary>Creates a new association between a release and a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">the id of the project the release is a part of</param>
        /// <param name="remoteReleaseTestCaseMapping">The association object to be created</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_AddTestMapping(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping);

        /// <summary>Creates a new association between one or more releases and test cases</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">the id of the project the releases are a part of</param>
        /// <param name="remoteReleaseTestCaseMappings">The association objects to be created</param>
        /// <remarks>One or more test cases can be assigned to one or more releases in a single operation</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_AddTestMapping2(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteReleaseTestCaseMapping[] remoteReleaseTestCaseMappings);

        /// <summary>Removes an existing association between a release and a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the release</param>
        /// <param name="remoteReleaseTestCaseMapping">The association object to be removed</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_RemoveTestMapping(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping);

        /// <summary>Retrieves the test cases associated with a release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the release</param>
        /// <param name="releaseId">The ID of the release</param>
        /// <returns>List of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(ServiceTypes.RemoteCredentials credentials, int projectId, int releaseId);
        #endregion

        #region Miscelleneous Methods
        /// <summary>Counts the number of releases in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the items counted</param>
        /// <returns>The number of releases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Release_Count(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters);

        /// <summary>Creates a new release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteRelease">The newly created release to be added</param>
        /// <param name="parentReleaseId">The parent release id (NOT the index)</param>
        /// <returns>The newly created release</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteRelease Release_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteRelease remoteRelease, int? parentReleaseId);

        /// <summary>Retrieves all the releases in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project to retrieve the releases for</param>
        /// <param name="activeOnly">If this should only return active releases</param>
        /// <returns>List of releases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRelease> Release_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, bool activeOnly);

        /// <summary>Retrieves all the releases in a project - v2</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project to retrieve the releases for</param>
        /// <param name="remoteFilters">The filters to use against the releases</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        /// <returns>List of releases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRelease> Release_Retrieve2(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, int startingRow, int numberOfRows);

        /// <summary>Retrieves a single release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the release</param>
        /// <param name="releaseId">The release id you are interested in</param>
        /// <returns>A single release</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteRelease Release_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int releaseId);

        /// <summary>Updates an existing release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteRelease">The release being updated</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveById' method
        /// with property changes as needed. The creation/number of requirements/test cases and folder cannot be changed
        /// using this method</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Release_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteRelease remoteRelease);

        /// <summary>Deletes an existing release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the release belongs to</param>
        /// <param name="releaseId">The release being deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int releaseId);

        /// <summary>Moves an existing release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the release belongs to</param>
        /// <param name="releaseId">The release id being moved</param>
        /// <param name="destinationReleaseId">The release id of the parent (null for top-level, sequential)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_Move(ServiceTypes.RemoteCredentials credentials, int projectId, int releaseId, int? destinationReleaseId);

        /// <summary>Indents an existing release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the release belongs to</param>
        /// <param name="releaseId">The release id being indented</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_Indent(ServiceTypes.RemoteCredentials credentials, int projectId, int releaseId);

        /// <summary>Outdents an existing relase</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the release belongs to</param>
        /// <param name="releaseId">The release id being outdented</param>
        /// <remarks>Cannot outdent above the 'Releases' root node (will be silently ignored)</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Release_Outdent(ServiceTypes.RemoteCredentials credentials, int projectId, int releaseId);

        /// <summary>Retrieves comments for a release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the release</param>
        /// <param name="ReleaseId">The release being commented on</param>
        /// <returns>List of comments</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteComment> Release_RetrieveComments(ServiceTypes.RemoteCredentials credentials, int projectId, int ReleaseId);

        /// <summary>Adds a comment to a release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the release</param>
        /// <param name="remoteComment">The comment to be added</param>
        /// <returns>The newly created comment</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteComment Release_CreateComment(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteComment remoteComment);
        #endregion

        #region Release Attribute Methods
        /// <summary>Retrieves the list of release statuses</summary>
        /// <param name="credentials">The security credentials</param>
        /// <returns>List of statuses</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteReleaseStatus> Release_RetrieveStatuses(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves the list of release types</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The project template to use</param>
        /// <returns>List of types</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteReleaseType> Release_RetrieveTypes(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of workflow fields for the specified release type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The release type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowField> Release_RetrieveWorkflowFields(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);

        /// <summary>Retrieves the list of workflow statuses for the specified release type and status and project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The ID of the project where the release lives</param>
        /// <param name="currentTypeId">The current type (optional)</param>
        /// <param name="currentStatusId">The current status (can be null, if so screen will display workflow 'starting' transitions)</param>
        /// <param name="isCreator">Do you have the creator role</param>
        /// <param name="isOwner">Do you have the owner role</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowTransition> Release_RetrieveWorkflowTransitions(ServiceTypes.RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isCreator, bool isOwner);

        /// <summary>Retrieves the list of workflow custom properties for the specified release type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template to use</param>
        /// <param name="currentTypeId">The release type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowCustomProperty> Release_RetrieveWorkflowCustomProperties(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);
        #endregion

        #endregion

        #region "Requirement"

        #region Requirement Methods
        /// <summary>Creates a new association (coverage) between a requirement and a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteReqTestCaseMapping">The association to create</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_AddTestCoverage(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        /// <summary>Counts the number of requirements in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the requirements counted</param>
        /// <returns>The number of requirements</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Requirement_Count(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters);

        /// <summary>Creates a new requirement at the specified indent position</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteRequirement">The new requirement</param>
        /// <param name="indentPosition">The relative indent position of the new requirement</param>
        /// <returns>The newly created requirement</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteRequirement Requirement_Create1(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteRequirement remoteRequirement, int indentPosition);

        /// <summary>Creates a new requirement under the specified parent requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteRequirement">The new requirement</param>
        /// <param name="parentRequirementId">The id of the parent requirement (optional)</param>
        /// <returns>The newly created requirement</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteRequirement Requirement_Create2(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteRequirement remoteRequirement, int? parentRequirementId);

        /// <summary>Removes an existing association between a requirement and a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteReqTestCaseMapping">The association to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_RemoveTestCoverage(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteRequirementTestCaseMapping remoteReqTestCaseMapping);

        /// <summary>Retrieves the requirements in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the requirements returned</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirement> Requirement_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, int startingRow, int numberOfRows);

        /// <summary>Retrieves a specific requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement is part of</param>
        /// <param name="requirementId">The id of the requirement to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteRequirement Requirement_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId);

        /// <summary>Retrieves the list of requirements owned by the current user</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirement> Requirement_RetrieveForOwner(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves the list of test case coverage associations for a requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement belongs to</param>
        /// <param name="requirementId">The id of the requirement</param>
        /// <returns>List of requirement/test case associations</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId);

        /// <summary>Updates an existing requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteRequirement">The requirement being updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Requirement_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteRequirement remoteRequirement);

        /// <summary>Deletes an existing requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement belongs to</param>
        /// <param name="requirementId">The id of the requirement to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId);

        /// <summary>Moves an existing requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement belongs to</param>
        /// <param name="requirementId">The id of the requirement being moved</param>
        /// <param name="destinationRequirementId">The id of the destination requirement (optional)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Move(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId, int? destinationRequirementId);

        /// <summary>Indents an existing requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement belongs to</param>
        /// <param name="requirementId">The id of the requirement being indented</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Indent(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId);

        /// <summary>Outdents an existing requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement belongs to</param>
        /// <param name="requirementId">The id of the requirement being outdented</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_Outdent(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId);

        /// <summary>Retrieves the comments on a specific requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement is part of</param>
        /// <param name="requirementId">The id of the requirement to get comments for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteComment> Requirement_RetrieveComments(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId);

        /// <summary>Adds a comment to a requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteComment">The comment itself</param>
        /// <returns>The newly created comment</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteComment Requirement_CreateComment(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteComment remoteComment);
        #endregion

        #region Requirement Attribute Methods
        /// <summary>Retrieves the list of requirement types</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template to use</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirementType> Requirement_RetrieveTypes(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of requirement statuses</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirementStatus> Requirement_RetrieveStatuses(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves the list of requirement importances</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template to use</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirementImportance> Requirement_RetrieveImportances(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of workflow fields for the specified requirement type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The requirement type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowField> Requirement_RetrieveWorkflowFields(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);

        /// <summary>Retrieves the list of workflow statuses for the specified requirement type and status and project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The ID of the project where the requirement lives</param>
        /// <param name="currentTypeId">The current type (optional)</param>
        /// <param name="currentStatusId">The current status (can be null, if so screen will display workflow 'starting' transitions)</param>
        /// <param name="isCreator">Do you have the creator role</param>
        /// <param name="isOwner">Do you have the owner role</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowTransition> Requirement_RetrieveWorkflowTransitions(ServiceTypes.RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isCreator, bool isOwner);

        /// <summary>Retrieves the list of workflow custom properties for the specified requirement type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The requirement type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowCustomProperty> Requirement_RetrieveWorkflowCustomProperties(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);
        #endregion

        #region Requirement Step Methods
        /// <summary>Retrieves the steps for a particular requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The id of the requirement</param>
        /// <returns>List of requirement steps</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirementStep> Requirement_RetrieveSteps(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId);

        /// <summary>Retrieves a specific requirement step</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementStepId">The id of the requirement step</param>
        /// <returns>A single requirement step</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteRequirementStep Requirement_RetrieveStepById(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementStepId);

        /// <summary>Adds a new requirement step to a requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteRequirementStep">The new requirement step</param>
        /// <param name="existingRequirementStepId">The id of the existing step to insert the new one before (optional)</param>
        /// <param name="creatorId">The id of the creator (optional)</param>
        /// <returns>The newly created requirement step</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteRequirementStep Requirement_AddStep(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteRequirementStep remoteRequirementStep, int? existingRequirementStepId, int? creatorId);

        /// <summary>Updates an existing requirement step</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteRequirementStep">The requirement step being updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_UpdateStep(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteRequirementStep remoteRequirementStep);

        /// <summary>Moves an existing requirement step</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The requirement id of the requirement</param>
        /// <param name="sourceRequirementStepId">The id of the req step being moved</param>
        /// <param name="destinationRequirementStepId">The id of the step it should be moved in front of, null if moving to the end</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_MoveStep(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId, int sourceRequirementStepId, int? destinationRequirementStepId);

        /// <summary>Deletes an existing requirement step</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The id of the requirement the step belongs to</param>
        /// <param name="requirementStepId">The id of the requirement step</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_DeleteStep(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId, int requirementStepId);

        /// <summary>Creates a new association (coverage) between requirement and a test case step</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteReqTestStepMapping">The association to create</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_AddTestStepCoverage(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteRequirementTestStepMapping remoteReqTestStepMapping);

        /// <summary>Retrieves the list of test step requirement coverage associations for a requirement</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement belongs to</param>
        /// <param name="requirementId">The id of the requirement</param>
        /// <returns>List of requirement/step associations</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirementTestStepMapping> Requirement_RetrieveTestStepCoverage(ServiceTypes.RemoteCredentials credentials, int projectId, int requirementId);

        /// <summary>Retrieves the list of requirement test step coverage associations for a step</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test case belongs to</param>
        /// <param name="testStepId">The id of the test step</param>
        /// <returns>List of requirement/step associations</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteRequirementTestStepMapping> TestStep_RetrieveRequirementCoverage(ServiceTypes.RemoteCredentials credentials, int projectId, int testStepId);

        /// <summary>Removes an existing association between a requirement and a test step</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the requirement belongs to</param>
        /// <param name="remoteReqTestStepMapping">The association to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Requirement_RemoveTestStepCoverage(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteRequirementTestStepMapping remoteReqTestStepMapping);
        #endregion

        #region Miscellaneous Methods
        /// <summary>Returns the version number (Major/Minor/Patch)</summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteVersion System_GetProductVersion();

        /// <summary>Retrieves the global settings</summary>
        /// <param name="credentials">The security credentials</param>
        /// <returns>List of settings</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSetting> System_GetSettings(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Returns the artifact URL to navigate to in the application</summary>
        /// <param name="navigationLinkId">The id of the navigation</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactId">The id of the artifact (use zero if in a top-level tab)</param>
        /// <param name="tabName">The name of the tab (Details, Requirements etc.) if appropriate</param>
        /// <remarks>Normally only use NavigationLinkId=0 since all others are deprecated. tabName may be null or empty</remarks>
        /// <returns>The artifact URL</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        string System_GetArtifactUrl(int navigationLinkId, int projectId, int artifactId, string tabName);

        /// <summary>Returns the id of the project containing the specified artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="artifactTypeId">The artifact type (e.g. 1==requirement)</param>
        /// <param name="artifactId">The artifact id to search for</param>
        /// <returns>The project id</returns>
        /// <remarks>If not found, or the user does not have access, will return zero</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int System_GetProjectIdForArtifact(ServiceTypes.RemoteCredentials credentials, int artifactTypeId, int artifactId);
        #endregion
        #endregion

        #region "Task"

        /// <summary>Creates a new task in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTask">The new task to create</param>
        /// <returns>The newly created task</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteTask Task_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTask remoteTask);

        /// <summary>Retrieves the tasks in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to get tasks from</param>
        /// <param name="remoteFilters">The type and value of filters</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTask> Task_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Retrieves a specific task in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the task is part of</param>
        /// <param name="taskId">The id of the task to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTask Task_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int taskId);

        /// <summary>Retrieves the list of tasks owned by the current user in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTask> Task_RetrieveForOwner(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves all the newly created tasks in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="creationDate">The date-time to start retrieving tasks from</param>
        /// <param name="startRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTask> Task_RetrieveNew(ServiceTypes.RemoteCredentials credentials, int projectId, DateTime creationDate, int startRow, int numberOfRows);

        /// <summary>Updates an existing task in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTask">The task being updated</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveById' call, with any relevant property
        /// changes. Only non-computed null properties can be changed</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Task_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTask remoteTask);

        /// <summary>Returns the count of tasks in the specified project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to retrieve info from</param>
        /// <param name="remoteFilters">The filters if you wish to limit the tasks returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        Int64 Task_Count(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters);

        /// <summary>Deletes a task in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the task is part of</param>
        /// <param name="taskId">The ID of the task to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Task_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int taskId);

        /// <summary>Retrieves the comments on a specific task</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the task is part of</param>
        /// <param name="TaskId">The id of the task to get comments for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteComment> Task_RetrieveComments(ServiceTypes.RemoteCredentials credentials, int projectId, int TaskId);

        /// <summary>Adds a comment to a task</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteComment">The comment itself</param>
        /// <returns>The newly created comment</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteComment Task_CreateComment(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteComment remoteComment);

        #region Task Attribute Methods

        /// <summary>Retrieves the list of task statuses</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTaskStatus> Task_RetrieveStatuses(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves the list of task types for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTaskType> Task_RetrieveTypes(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of task priorities for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTaskPriority> Task_RetrievePriorities(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of workflow fields for the specified task type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The task type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowField> Task_RetrieveWorkflowFields(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);

        /// <summary>Retrieves the list of workflow statuses for the specified task type and status and project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The ID of the project where the task lives</param>
        /// <param name="currentTypeId">The current type (optional)</param>
        /// <param name="currentStatusId">The current status (can be null, if so screen will display workflow 'starting' transitions)</param>
        /// <param name="isCreator">Do you have the creator role</param>
        /// <param name="isOwner">Do you have the owner role</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowTransition> Task_RetrieveWorkflowTransitions(ServiceTypes.RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isCreator, bool isOwner);

        /// <summary>Retrieves the list of workflow custom properties for the specified task type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The task type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowCustomProperty> Task_RetrieveWorkflowCustomProperties(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);
        #endregion
        
        #region Task Folder Method

        /// <summary>Retrieves the list of task folders in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we are retrieving the folders for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTaskFolder> Task_RetrieveFolders(ServiceTypes.RemoteCredentials credentials, int projectId);

        /// <summary>Retrieves the list of task folders in a project with a particular parent</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we are retrieving the folders for</param>
        /// <param name="parentTaskFolderId">The id of the parent folder</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTaskFolder> Task_RetrieveFoldersByParent(ServiceTypes.RemoteCredentials credentials, int projectId, int? parentTaskFolderId);

        /// <summary>Creates a new task folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTaskFolder">The task folder being added</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteTaskFolder Task_CreateFolder(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTaskFolder remoteTaskFolder);

        /// <summary>Retrieves an individual task folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="taskFolderId">The id of the task folder</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTaskFolder Task_RetrieveFolderById(ServiceTypes.RemoteCredentials credentials, int projectId, int taskFolderId);

        /// <summary>Deletes an task folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the task folder is in</param>
        /// <param name="taskFolderId">The id of the task folder</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Task_DeleteFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int taskFolderId);

        /// <summary>Updates an existing task folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTaskFolder">The task folder being updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Task_UpdateFolder(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTaskFolder remoteTaskFolder);

        #endregion

        #endregion

        #region "TestCase"

        #region TestCase Methods

        /// <summary>Creates a new test case in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestCase">The new test case</param>
        /// <returns>The newly created test case</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteTestCase TestCase_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestCase remoteTestCase);

        /// <summary>Creates a new test case folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestCaseFolder">The new test case folder</param>
        /// <returns>The newly created test case folder</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteTestCaseFolder TestCase_CreateFolder(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestCaseFolder remoteTestCaseFolder);

        /// <summary>Retrieves a specific test case in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test case is part of</param>
        /// <param name="testCaseId">The id of the test case to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestCase TestCase_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId);

        /// <summary>Retrieves a specific test case folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test case folder is part of</param>
        /// <param name="testCaseFolderId">The id of the test case folder to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestCaseFolder TestCase_RetrieveFolderById(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseFolderId);

        /// <summary>Updates an existing test case in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestCase">The test case being updated</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveById' call, with any relevant property
        /// changes</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void TestCase_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestCase remoteTestCase);

        /// <summary>Deletes a test case folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testCaseFolderId">The ID of the test case folder to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_DeleteFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseFolderId);
        
        /// <summary>Updates an existing test case folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestCaseFolder">The test case folder being updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void TestCase_UpdateFolder(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestCaseFolder remoteTestCaseFolder);

        /// <summary>Deletes a test case in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testCaseId">The ID of the test case to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId);
        #endregion

        #region Test Step Methods
        
        /// <summary>Adds a new parameter to an existing test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteTestCaseParameter">The new test case parameter</param>
        /// <returns>The newly created test case parameter</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestCaseParameter TestCase_AddParameter(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteTestCaseParameter remoteTestCaseParameter);
        
        /// <summary>Creates a parameter string for inserting into a test case step or data-syncing test data from an external system</summary>
        /// <param name="parameterName">The name of the parameter</param>
        /// <returns>The full token version</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        string TestCase_CreateParameterToken(string parameterName);
        
        /// <summary>Retrieves the list of parameters associated with a particular test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testCaseId">The test case id we're getting parameters for</param>
        /// <returns>The test case parameters</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCaseParameter> TestCase_RetrieveParameters(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId);

        /// <summary>Retrieves the list of parameters associated with a test step</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testCaseId">The test case id we're getting parameters for</param>
        /// <param name="testStepId">The test step id we're getting parameters for</param>
        /// <returns>The test case parameters</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestStepParameter> TestCase_RetrieveStepParameters(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId, int testStepId);

        /// <summary>Retrieves a list of the test steps associated with a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testCaseId">The test case id we're getting to steps for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestStep> TestCase_RetrieveSteps(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId);

        /// <summary>Retrieves a specific test step associated with a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testStepId">The id of the test case step to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestStep TestCase_RetrieveStepById(ServiceTypes.RemoteCredentials credentials, int projectId, int testStepId);

        /// <summary>Moves a specific test step in a test case to a different position</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="sourceTestStepId">The id of the test case step to move</param>
        /// <param name="destinationTestStepId">The test step that this step should be moved below</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_MoveStep(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId, int sourceTestStepId, int? destinationTestStepId);

        /// <summary>Deletes a specific test step in a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="testStepId">The id of the test case step to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_DeleteStep(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId, int testStepId);

        /// <summary>Adds a new test step to an existing test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestStep">The new test step</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <returns>The newly created test step</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestStep TestCase_AddStep(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestStep remoteTestStep, int testCaseId);

        /// <summary>Updates an existing test step for an existing test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestStep">The test step being updated</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveStepById' call, with any relevant property changes. Only non-computed null properties can be changed</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_UpdateStep(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestStep remoteTestStep);

        /// <summary>Adds a new linked test case to a position in an existing test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testCaseId">The id of the test case we're adding the link to</param>
        /// <param name="position">The position in the test case where we want to add the link</param>
        /// <param name="linkedTestCaseId">The id of the test case we're linking with</param>
        /// <param name="parameters">The test step parameters</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int TestCase_AddLink(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId, int position, int linkedTestCaseId, List<ServiceTypes.RemoteTestStepParameter> parameters);
        #endregion

        #region Test Automation Methods
        /// <summary>Attaches an automation script to a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test case is in</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="automationEngineId">The id of the automation engine for this test case</param>
        /// <param name="urlOrFilename">The url or filename of the script (if url, set the binary data to null)</param>
        /// <param name="description">The script description</param>
        /// <param name="binaryData">The attachment data (if url, set to null)</param>
        /// <param name="version">The script version number</param>
        /// <param name="documentTypeId">The attachment type (optional)</param>
        /// <param name="projectAttachmentFolderId">The attachment folder (optional)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_AddUpdateAutomationScript(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId, int? automationEngineId, string urlOrFilename, string description, byte[] binaryData, string version, int? documentTypeId, int? projectAttachmentFolderId);
        #endregion

        #region Miscellaneous Methods
        /// <summary>Counts the number of test cases in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test cases counted</param>
        /// <param name="releaseId">Allows you to filter artifacts linked to test cases, e.g. test run in the specified release. Pass null to retrieve all</param>
        /// <returns>The number of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestCase_Count(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, int? releaseId);

        /// <summary>Counts the number of test cases in a specific folder in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testCaseFolderId">The id of the test case folder (optional)</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test cases counted</param>
        /// <param name="releaseId">Allows you to filter artifacts linked to test cases, e.g. test run in the specified release. Pass null to retrieve all</param>
        /// <returns>The number of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestCase_CountForFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int? testCaseFolderId, List<ServiceTypes.RemoteFilter> remoteFilters, int? releaseId);

        /// <summary>Retrieves the test cases in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test cases returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        /// <param name="releaseId">Allows you to filter artifacts linked to test cases, e.g. test run in the specified release. Pass null to retrieve all</param>
        /// <returns>The filtered, sorted list of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCase> TestCase_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId);

        /// <summary>Retrieves the test cases in the specified test case folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testCaseFolderId">The id of the test case folder</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test cases returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        /// <param name="releaseId">Allows you to filter artifacts linked to test cases, e.g. test run in the specified release. Pass null to retrieve all</param>
        /// <returns>The filtered, sorted list of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCase> TestCase_RetrieveByFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int? testCaseFolderId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId);

        /// <summary>Retrieves the test cases mapped to a test set in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetId">The id of the test set</param>
        /// <returns>List of test cases</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCase> TestCase_RetrieveByTestSetId(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId);

        /// <summary>Retrieves the list of test cases where the current user has been assigned as owner in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCase> TestCase_RetrieveForOwner(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Moves an existing test case to a folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test case is part of</param>
        /// <param name="testCaseId">The ID of the test case to be moved</param>
        /// <param name="testCaseFolderId">The id of the folder to move it to</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestCase_Move(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId, int? testCaseFolderId);

        /// <summary>Retrieves the list of test case folders in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we are retrieving the folders for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCaseFolder> TestCase_RetrieveFolders(ServiceTypes.RemoteCredentials credentials, int projectId);

        /// <summary>Retrieves the list of test case folders in a project with a particular parent</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we are retrieving the folders for</param>
        /// <param name="parentTestCaseFolderId">The id of the parent test case folder</param>
        /// <param name="releaseId">The id of the optional release (null if not specified)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCaseFolder> TestCase_RetrieveFoldersByParent(ServiceTypes.RemoteCredentials credentials, int projectId, int? parentTestCaseFolderId, int? releaseId);

        /// <summary>Retrieves the comments on a specific test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test case is part of</param>
        /// <param name="TestCaseId">The id of the test case to get comments for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteComment> TestCase_RetrieveComments(ServiceTypes.RemoteCredentials credentials, int projectId, int TestCaseId);

        /// <summary>Adds a comments to a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteComment">The comment itself</param>
        /// <returns>The newly created comment</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteComment TestCase_CreateComment(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteComment remoteComment);

        #endregion

        #region TestCase Attribute Methods

        /// <summary>Retrieves the list of test case statuses</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCaseStatus> TestCase_RetrieveStatuses(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves the list of test case types for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template to use</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCaseType> TestCase_RetrieveTypes(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of test case priorities for the specified project template</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestCasePriority> TestCase_RetrievePriorities(ServiceTypes.RemoteCredentials credentials, int projectTemplateId);

        /// <summary>Retrieves the list of workflow fields for the specified test case type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The test case type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowField> TestCase_RetrieveWorkflowFields(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);

        /// <summary>Retrieves the list of workflow statuses for the specified test case type and status and project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The ID of the project where the test case lives</param>
        /// <param name="currentTypeId">The current type (optional)</param>
        /// <param name="currentStatusId">The current status (can be null, if so screen will display workflow 'starting' transitions)</param>
        /// <param name="isCreator">Do you have the author role</param>
        /// <param name="isOwner">Do you have the owner role</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowTransition> TestCase_RetrieveWorkflowTransitions(ServiceTypes.RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isCreator, bool isOwner);

        /// <summary>Retrieves the list of workflow custom properties for the specified test case type and status</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The test case type</param>
        /// <param name="currentStatusId">The current status</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteWorkflowCustomProperty> TestCase_RetrieveWorkflowCustomProperties(ServiceTypes.RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId);
        #endregion

        #endregion

        #region "TestRun"

        /// <summary>Creates a test run shell based on one-or-more Test Cases</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The ID of the project the Test Case is a part of</param>
        /// <param name="testCaseIds">A list of test case identifiers used to create the test run shell (all must be in same project)</param>
        /// <param name="releaseId">(Optional) The ID of the Release</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteManualTestRun> TestRun_CreateFromTestCases(ServiceTypes.RemoteCredentials credentials, int projectId, List<int> testCaseIds, int? releaseId);

        /// <summary>Counts the number of test runs in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test runs counted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestRun_Count(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters);

        /// <summary>Creates a test run shell based on the provided test set data</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The ID of the project the Test Case is a part of</param>
        /// <param name="testSetId">The test set ID</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteManualTestRun> TestRun_CreateFromTestSet(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId);

        /// <summary>Deletes an existing test run</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test run</param>
        /// <param name="testRunId">The ID of the test run to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestRun_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int testRunId);

        /// <summary>Creates a number of automated test run record in the database for an
        /// automation host based on test sets</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test runs</param>
        /// <param name="automationHostToken">The token of the automation host</param>
        /// <param name="dateRange">The date range we are interested in</param>        
        /// <returns>List of skeleton test records</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(ServiceTypes.RemoteCredentials credentials, int projectId, string automationHostToken, ServiceTypes.DateRange dateRange);

        /// <summary>Creates a number of automated test run record in the database for the specified test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test runs</param>
        /// <param name="testSetId">The test set id</param>
        /// <param name="automationHostToken">The token of the automation host that will do the testing</param>
        /// <returns>List of skeleton test records</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId, string automationHostToken);

        /// <summary>Records a new automated test run in the database</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestRun">The test run being recorded</param>
        /// <returns>The recorded automated test run</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteAutomatedTestRun TestRun_RecordAutomated1(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteAutomatedTestRun remoteTestRun);
        
        /// <summary>Records a new automated test run in the database</summary>
        /// <param name="userName">Username used to authenticate the request</param>
        /// <param name="password">Password used to authenticate the request</param>
        /// <param name="projectId">The id of the project containing the test case</param>
        /// <param name="testerUserId">The id of the user running the test</param>
        /// <param name="testCaseId">The id of the test being run</param>
        /// <param name="releaseId">The id of the release being tested</param>
        /// <param name="testSetId">The id of the test set that the test case is in</param>
        /// <param name="testSetTestCaseId">The id of the test set / test case mapping entry</param>
        /// <param name="buildId">The id of the source code build being tested</param>
        /// <param name="startDate">The date/time that the test started</param>
        /// <param name="endDate">The date/time that the test ended</param>
        /// <param name="executionStatusId">The execution status id</param>
        /// <param name="runnerName">The name of the runner used to actually execute the test</param>
        /// <param name="runnerTestName">The name of the test used by the automation engine, e.g. class/method combination</param>
        /// <param name="runnerAssertCount">The number of assertions in the test run</param>
        /// <param name="runnerMessage">If the test failed, a short failure message</param>
        /// <param name="runnerStackTrace">The full stack trace for a failed test</param>
        /// <param name="testRunFormatId">The format of the test run details</param>
        /// <returns>The id of the recorded test run</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        int TestRun_RecordAutomated2(string userName, string password, int projectId, int? testerUserId, int testCaseId, int? releaseId, int? testSetId, int? testSetTestCaseId, int? buildId, DateTime startDate, DateTime endDate, int executionStatusId, string runnerName, string runnerTestName, int runnerAssertCount, string runnerMessage, string runnerStackTrace, int testRunFormatId);

        /// <summary>Records a number of new automated test runs in the database</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test runs</param>
        /// <param name="remoteTestRuns">The test runs being recorded</param>
        /// <returns>List of recorded automated test runs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        List<ServiceTypes.RemoteAutomatedTestRun> TestRun_RecordAutomated3(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteAutomatedTestRun> remoteTestRuns);

        /// <summary>Retrieves the test runs in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to get the test runs for</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test runs returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestRun> TestRun_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Retrieves the manual test runs in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to get the test runs for</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test runs returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteManualTestRun> TestRun_RetrieveManual(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Retrieves the automated test runs in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to get the test runs for</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test runs returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteAutomatedTestRun> TestRun_RetrieveAutomated(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Retrieves an existing test run</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test run</param>
        /// <param name="testRunId">The ID of the test run to be retrieved</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestRun TestRun_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int testRunId);

        /// <summary>Retrieves the test runs for a test case</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test case</param>
        /// <param name="testCaseId">The ID of the Test Case</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test runs returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestRun> TestRun_RetrieveByTestCaseId(ServiceTypes.RemoteCredentials credentials, int projectId, int testCaseId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Retrieves an existing automated test run</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test run</param>
        /// <param name="testRunId">The ID of the test run to be retrieved</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteAutomatedTestRun TestRun_RetrieveAutomatedById(ServiceTypes.RemoteCredentials credentials, int projectId, int testRunId);

        /// <summary>Retrieves an existing manual test run</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test run</param>
        /// <param name="testRunId">The ID of the test run to be retrieved</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteManualTestRun TestRun_RetrieveManualById(ServiceTypes.RemoteCredentials credentials, int projectId, int testRunId);

        /// <summary>Updates a number of test runs, typically called as part of saving a test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project ID the test set is part of</param>
        /// <param name="remoteTestRuns">The list of test run steps and case run that have been updated</param>
        /// <param name="endDate">When the test was executed</param>
        /// <returns>List of updated test runs</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        List<ServiceTypes.RemoteManualTestRun> TestRun_Save(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteManualTestRun> remoteTestRuns, DateTime? endDate);
        #endregion

        #region "TestSet"

        #region TestSet Association Methods

        /// <summary>Adds a test mapping to an existing test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test set belongs to</param>
        /// <param name="remoteTestSetTestCaseMapping">The test set mapping to add</param>
        /// <param name="existingTestSetTestCaseId">The id of an existing test set test case entry (optional)</param>
        /// <param name="parameters">The list of parameters used to test the test sets (optional)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping, int? existingTestSetTestCaseId, List<ServiceTypes.RemoteTestSetTestCaseParameter> parameters);

        /// <summary>Removes a test mapping from an existing test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test set belongs to</param>
        /// <param name="remoteTestSetTestCaseMapping">The test set mapping to remove</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_RemoveTestMapping(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping);

        /// <summary>Retrieves the list of test cases for a test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to retrieve the test set for</param>
        /// <param name="testSetId">The id of the test set to retrieve</param>
        /// <returns>List of test set mappings</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId);

        #endregion

        #region Test Attribute Methods

        /// <summary>Creates a new test set in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestSet">The new test set</param>
        /// <returns>The newly created test Set</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteTestSet TestSet_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestSet remoteTestSet);

        /// <summary>Creates a new test set folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestSetFolder">The new test set folder</param>
        /// <returns>The newly created test Set folder</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteTestSetFolder TestSet_CreateFolder(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestSetFolder remoteTestSetFolder);
        #endregion

        #region Test Retrieval Methods

        /// <summary>Counts the number of test sets in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The filters if you wish to limit the items counted</param>
        /// <param name="releaseId">Allows you to filter artifacts linked to test runs, e.g. test runs in the specified release. Pass null to retrieve all</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestSet_Count(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, int? releaseId);

        /// <summary>Counts the number of test sets in a specific folder project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetFolderId">The id of the test set folder (optional)</param>
        /// <param name="remoteFilters">The filters if you wish to limit the items counted</param>
        /// <param name="releaseId">Allows you to filter artifacts linked to test runs, e.g. test runs in the specified release. Pass null to retrieve all</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long TestSet_CountForFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int? testSetFolderId, List<ServiceTypes.RemoteFilter> remoteFilters, int? releaseId);

        /// <summary>Retrieves test sets associated with the specified project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test sets are part of</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test sets returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        /// <param name="releaseId">Allows you to filter artifacts linked to test runs, e.g. test runs in the specified release. Pass null to retrieve all</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSet> TestSet_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId);

        /// <summary>Retrieves sets associated with the specified project and test set folder</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test sets are part of</param>
        /// <param name="testSetFolderId">The id of the test set folder (null for all)</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test sets returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        /// <param name="releaseId">Allows you to filter artifacts linked to test runs, e.g. test runs in the specified release. Pass null to retrieve all</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSet> TestSet_RetrieveByFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int? testSetFolderId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId);

        /// <summary>Retrieves the list of test sets where the current user has been assigned as owner in Spira</summary>
        /// <param name="credentials">The credentials.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSet> TestSet_RetrieveForOwner(ServiceTypes.RemoteCredentials credentials);
        #endregion

        #region Test Modification Methods
        /// <summary>Updates an existing test set in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestSet">The test set that will updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void TestSet_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestSet remoteTestSet);

        /// <summary>Deletes an existing test set in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test set is part of</param>
        /// <param name="testSetId">The ID of the test set to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId);

        /// <summary>Updates an existing test set folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestSetFolder">The test set folder being updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void TestSet_UpdateFolder(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteTestSetFolder remoteTestSetFolder);

        /// <summary>Deletes a test set folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test set is part of</param>
        /// <param name="testSetFolderId">The ID of the test set folder to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_DeleteFolder(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetFolderId);

        /// <summary>Retrieves a specific test set in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test set is part of</param>
        /// <param name="testSetId">The id of the test set to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestSet TestSet_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId);

        /// <summary>Retrieves a specific test set folder in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test set is part of</param>
        /// <param name="testSetFolderId">The id of the test set folder to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestSetFolder TestSet_RetrieveFolderById(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetFolderId);

        /// <summary>Moves an existing test set in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test set is part of</param>
        /// <param name="testSetId">The ID of the test set to be moved</param>
        /// <param name="destinationTestSetId">The test set we want to move it to</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void TestSet_Move(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId, int? destinationTestSetId);

        /// <summary>Retrieves the list of test set folders in a specific project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we are retrieving the folders for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSetFolder> TestSet_RetrieveFolders(ServiceTypes.RemoteCredentials credentials, int projectId);

        /// <summary>Retrieves the list of test set folders in a specific project with a specific parent</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we are retrieving the folders for</param>
        /// <param name="parentTestSetFolderId">The id of the parent test set folder</param>
        /// <param name="releaseId">The id of the optional release (null if not specified)</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSetFolder> TestSet_RetrieveFoldersByParent(ServiceTypes.RemoteCredentials credentials, int projectId, int? parentTestSetFolderId, int? releaseId);

        /// <summary>Retrieves the comments on a specific test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the test set is part of</param>
        /// <param name="TestSetId">The id of the test set to get comments for</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteComment> TestSet_RetrieveComments(ServiceTypes.RemoteCredentials credentials, int projectId, int TestSetId);

        /// <summary>Adds a new comment to a test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteComment">The comment itself</param>
        /// <returns>The newly created comment</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteComment TestSet_CreateComment(ServiceTypes.RemoteCredentials credentials, int projectId, ServiceTypes.RemoteComment remoteComment);
        #endregion

        #region TestSet Parameters Methods

        /// <summary>Retrieves the list of parameters associated with a particular test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test set is part of</param>
        /// <param name="testSetId">The test set id we're getting parameters for</param>
        /// <returns>The test set parameters</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSetParameter> TestSet_RetrieveParameters(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId);

        /// <summary>Retrieves the list of parameters associated with a particular test set test case mapping</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the test set test case mapping is part of</param>
        /// <param name="testSetId">The test set ID of where the test set test case mapping exists</param>
        /// <param name="testSetTestCaseId">The test set / test case mapping id we're getting parameters for</param>
        /// <returns>The test set parameters</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestSetTestCaseParameter> TestSet_RetrieveTestCaseParameters(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId, int testSetTestCaseId);
        #endregion
        #endregion

        #region "TestConfiguration"

        /// <summary>Retrieves the configuration set used by a test set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the configuration set is part of</param>
        /// <param name="testSetId">The test set id we're getting the configuration set for</param>
        /// <returns>The test configuration set</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestConfigurationSet TestConfiguration_RetrieveForTestSet(ServiceTypes.RemoteCredentials credentials, int projectId, int testSetId);

        /// <summary>Retrieves a test configuration set</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project the configuration set is part of</param>
        /// <param name="testConfigurationSetId">The test configuration set id</param>
        /// <returns>The test configuration set</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteTestConfigurationSet TestConfiguration_RetrieveSetById(ServiceTypes.RemoteCredentials credentials, int projectId, int testConfigurationSetId);

        /// <summary>Retrieves the list of test configuration sets defined in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project with the sets</param>
        /// <returns>The test configuration set list</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteTestConfigurationSet> TestConfiguration_RetrieveSets(ServiceTypes.RemoteCredentials credentials, int projectId);
        #endregion

        #region "User"

        #region User Information Methods
        /// <summary>Inserts a new user into the database</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteUser">The user account to add</param>
        /// <param name="password">The user's password (only needed for non-Windows authentication)</param>
        /// <param name="passwordQuestion">The user's password question (only needed for forms authentication)</param>
        /// <param name="passwordAnswer">The user's password answer (only needed for forms authentication)</param>
        /// <param name="projectId">The project to add the user to (optional)</param>
        /// <param name="projectRoleId">The project role for the user (needed if project specified)</param>
        /// <returns>The account of the new user</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteUser User_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteUser remoteUser, string password, string passwordQuestion, string passwordAnswer, int? projectId, int? projectRoleId);

        /// <summary>Retrieves a user account by its id</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="userId">The id of the user being searched for</param>
        /// <returns>The user account, or null if not found</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteUser User_RetrieveById(ServiceTypes.RemoteCredentials credentials, int userId);

        /// <summary>Retrieves a user account by its user name</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="userName">The username</param>
        /// <param name="includeInactive">If we should include inactive users in search</param>
        /// <returns>The user account, or null if not found</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteUser User_RetrieveByUserName(ServiceTypes.RemoteCredentials credentials, string userName, bool includeInactive);

        /// <summary>Deletes an existing user in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="userId">The ID of the user to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_Delete(ServiceTypes.RemoteCredentials credentials, int userId);

        /// <summary>Updates an existing user in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteUser">The user to be updated</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteUser remoteUser);

        /// <summary>Retrieves the list of recognized users in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <returns>List of users</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteUser> User_Retrieve(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves the list of all the users in the contacts list for the current user</summary>
        /// <param name="credentials">The security credentials</param>
        /// <returns>List of user contacts</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteUser> User_RetrieveContacts(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Adds a new user to the contacts list</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="userId">The id of the user to add</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_AddContact(ServiceTypes.RemoteCredentials credentials, int userId);

        /// <summary>Removes a user from the contacts list</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="userId">The id of the user to remove</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void User_RemoveContact(ServiceTypes.RemoteCredentials credentials, int userId);
        #endregion
        #endregion

        #region "AutomationHost"

        #region Automation Host Methods

        /// <summary>Retrieves the list of automation hosts defined in the project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we're getting automation hosts for</param>
        /// <param name="remoteFilters">The filters if you wish to limit the items returned</param>
        /// <param name="remoteSort">The optional sorting you wish to use on the list</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteAutomationHost> AutomationHost_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Retrieves the details of an individual automation host</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we're getting automation hosts for</param>
        /// <param name="automationHostId">The id of the automation host to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteAutomationHost AutomationHost_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int automationHostId);

        /// <summary>Retrieves the details of an individual automation host by its token</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project we're getting automation hosts for</param>
        /// <param name="token">The token of the automation host</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteAutomationHost AutomationHost_RetrieveByToken(ServiceTypes.RemoteCredentials credentials, int projectId, string token);

        /// <summary>Creates a new automation host</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteAutomationHost">The automation host details</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        ServiceTypes.RemoteAutomationHost AutomationHost_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteAutomationHost remoteAutomationHost);

        /// <summary>Updates an existing automation host</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteAutomationHost">The automation host details</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        [FaultContract(typeof(ValidationFaultMessage))]
        void AutomationHost_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteAutomationHost remoteAutomationHost);

        /// <summary>Deletes an existing automation host</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the host is part of</param>
        /// <param name="automationHostId">The id of the automation host we want deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void AutomationHost_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int automationHostId);
        #endregion
        #endregion

        #region "AutomationEngine"

        #region Automation Engine Methods

        /// <summary>Retrieves an engine by its token</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="token">The token of the engine</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteAutomationEngine AutomationEngine_RetrieveByToken(ServiceTypes.RemoteCredentials credentials, string token);

        /// <summary>Retrieves the list of automation engines defined in the system</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="activeOnly">Should we only return active engines</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteAutomationEngine> AutomationEngine_Retrieve(ServiceTypes.RemoteCredentials credentials, bool activeOnly);

        /// <summary>Creates a new automation engine</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteEngine">The engine details</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteAutomationEngine AutomationEngine_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteAutomationEngine remoteEngine);

        /// <summary>Retrieves the details of an automation engine</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="automationEngineId">The id of the engine to retrieve</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteAutomationEngine AutomationEngine_RetrieveById(ServiceTypes.RemoteCredentials credentials, int automationEngineId);

        /// <summary>Updates an existing automation engine</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteEngine">The engine details</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void AutomationEngine_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteAutomationEngine remoteEngine);
        #endregion
        #endregion

        #region "Component"

        #region Basic Component Methods

        /// <summary>Retrieves the list of components defined in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to get components for</param>
        /// <param name="activeOnly">Should we only return active components</param>
        /// <param name="includeDeleted">Should we include deleted components</param>
        /// <returns>List of components</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteComponent> Component_Retrieve(ServiceTypes.RemoteCredentials credentials, int projectId, bool activeOnly, bool includeDeleted);

        /// <summary>Retrieves a component by its id</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the component belongs to</param>
        /// <param name="componentId">The component to retrieve</param>
        /// <returns>The component</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteComponent Component_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int componentId);

        /// <summary>Creates a new component</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteComponent">The new component to create</param>
        /// <returns>The newly created component</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteComponent Component_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteComponent remoteComponent);

        /// <summary>Updates an existing component in Spira</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteComponent">The component to be updated</param>
        /// <remarks>Pass back the object retrieved by the 'RetrieveById' call, with any relevant property
        /// changes. Not all fields are editable (e.g. CreationDate etc.)</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Component_Update(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteComponent remoteComponent);

        /// <summary>Marks a component as 'deleted'</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the component belongs to</param>
        /// <param name="componentId">The ID of the component to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Component_Delete(ServiceTypes.RemoteCredentials credentials, int projectId, int componentId);

        /// <summary>Marks a component as 'not deleted'</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the component belongs to</param>
        /// <param name="componentId">The ID of the component to be undeleted</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Component_Undelete(ServiceTypes.RemoteCredentials credentials, int projectId, int componentId);
        #endregion
        #endregion

        #region "Build"

        #region Basic Build Methods

        /// <summary>Retrieves the list of builds in a project and release</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project containing the builds</param>
        /// <param name="releaseId">The id of the release containing the builds</param>
        /// <param name="remoteFilters">The filters if you wish to limit the builds returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteBuild> Build_RetrieveByReleaseId(ServiceTypes.RemoteCredentials credentials, int projectId, int releaseId, List<ServiceTypes.RemoteFilter> remoteFilters, ServiceTypes.RemoteSort remoteSort, int startingRow, int numberOfRows);

        /// <summary>Retrieves a build in a project by its unique id</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project containing the builds</param>
        /// <param name="releaseId">The id of the release containing the builds</param>
        /// <param name="buildId">The id of the build</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteBuild Build_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int releaseId, int buildId);

        /// <summary>Creates a new build in the specified release in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteBuild">The new build to create</param>
        /// <returns>The newly created build</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteBuild Build_Create(ServiceTypes.RemoteCredentials credentials, ServiceTypes.RemoteBuild remoteBuild);
        #endregion
        #endregion

        #region "SourceCode"

        #region Source Code Methods

        /// <summary>Retrieves the list of branches defined in a project</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to get branches for</param>
        /// <returns>List of branches</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSourceCodeBranch> SourceCode_RetrieveBranches(ServiceTypes.RemoteCredentials credentials, int projectId);

        /// <summary>Retrieves the list of folders defined in a specified branch and parent, use empty string for root</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="parentFolderId">Return the folders whose parent is this folder, use empty string for branch-root</param>
        /// <returns>List of folders</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSourceCodeFolder> SourceCode_RetrieveFoldersByParent(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, string parentFolderId);

        /// <summary>Retrieves the list of files in a specified branch and folder, use empty string for root</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="folderId">Return the files whose folder is this folder, use empty string for branch-root</param>
        /// <returns>List of files</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSourceCodeFile> SourceCode_RetrieveFilesByFolder(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, string folderId);

        /// <summary>Retrieves the list of files in a specified branch and revision</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="revisionId">Get all the files in this revision</param>
        /// <returns>List of files</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSourceCodeFile> SourceCode_RetrieveFilesByRevision(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, string revisionId);

        /// <summary>Retrieves a single file using its unique id and branch</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="fileId">The id of the file you want to retrieve</param>
        /// <returns>The file</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteSourceCodeFile SourceCode_RetrieveFileById(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, string fileId);

        /// <summary>Retrieves the list of files that have been linked to an artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <returns>List of files</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSourceCodeFile> SourceCode_RetrieveFilesForArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, int artifactTypeId, int artifactId);

        /// <summary>Opens a specified file in a specified revision and returns it</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="fileId">The id of the file you want to retrieve</param>
        /// <param name="revisionId">The optional id of the revision. If null will return the latest version</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        byte[] SourceCode_OpenFileById(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, string fileId, string revisionId);

        /// <summary>Retrieves the list of revisions in a specified branch</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="startRow">The first row of data to retrieve</param>
        /// <param name="numberRows">The number of rows to return</param>
        /// <param name="remoteSort">The sorting options</param>
        /// <param name="remoteFilters">The filtering options</param>
        /// <returns>List of revisions</returns>
        /// <remarks>This only retrieves the basic revision information, not the files, changesets, or linked artifacts</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSourceCodeRevision> SourceCode_RetrieveRevisions(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, int startRow, int numberRows, ServiceTypes.RemoteSort remoteSort, List<ServiceTypes.RemoteFilter> remoteFilters);
        
        /// <summary>Retrieves the list of revisions that relate to a specific source code file in a specified branch</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="fileId">The id of the source code file</param>
        /// <returns>List of revisions</returns>
        /// <remarks>This only retrieves the basic revision information, not the files, changesets, or linked artifacts</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForFile(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, string fileId);

        /// <summary>Retrieves the details of an individual revision</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project the branch belongs to</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="revisionId">The id of the revision</param>
        /// <returns>The revision details</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteSourceCodeRevision SourceCode_RetrieveRevisionById(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, string revisionId);

        /// <summary>Retrieves the list of revisions that have been linked to an artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project we're getting revisions for</param>
        /// <param name="branchId">The id of the branch that the artifact belongs to</param>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="artifactId">The id of the artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, int artifactTypeId, int artifactId);

        /// <summary>Retrieves the list of artifacts that have been linked to a specified revision</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project we're getting artifacts for</param>
        /// <param name="branchId">The id of the branch</param>
        /// <param name="revisionId">The id of the revision</param>
        /// <returns>List of artifacts</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteLinkedArtifact> SourceCode_RetrieveArtifactsForRevision(ServiceTypes.RemoteCredentials credentials, int projectId, string branchId, string revisionId);
        #endregion
        #endregion

        #region "Message"

        #region Message Methods

        /// <summary>Retrieve meta-data for the mailbox (total count, new count etc.)</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteMessageInfo Message_GetInfo(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Posts a new message</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="recipientUserId">The ID of the user being sent the message</param>
        /// <param name="message">The text of the message</param>
        /// <returns>The ID of the newly created message</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        long Message_PostNew(ServiceTypes.RemoteCredentials credentials, int recipientUserId, string message);

        /// <summary>Marks all unread messages as 'read' for a particular sender</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="senderUserId">The ID of the sender</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Message_MarkAllAsRead(ServiceTypes.RemoteCredentials credentials, int senderUserId);

        /// <summary>Retrieves the list of people who have sent you unread messages</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteUserMessage> Message_GetUnreadMessageSenders(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves the list of unread messages</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteMessage> Message_RetrieveUnread(ServiceTypes.RemoteCredentials credentials);
        #endregion
        #endregion

        #region "History"

        #region History Methods

        /// <summary>Retrieves the list of history changesets for an artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to work in</param>
        /// <param name="artifactTypeId">The type of artifact the history is for</param>
        /// <param name="artifactId">The id of the actual artifact</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="remoteFilters">The filter list</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteHistoryChange> History_RetrieveForArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId, int startingRow, int numberOfRows, ServiceTypes.RemoteSort remoteSort, List<ServiceTypes.RemoteFilter> remoteFilters);

        /// <summary>Retrieves an individual historychangeset</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to work in</param>
        /// <param name="historyChangeSetId">The id of the historychangeset</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        ServiceTypes.RemoteHistoryChangeSet History_RetrieveById(ServiceTypes.RemoteCredentials credentials, int projectId, int historyChangeSetId);
        #endregion
        #endregion

        #region "Subscription"

        #region Subscription Methods

        /// <summary>Subscribes the current user to an artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the current project</param>
        /// <param name="artifactTypeId">The id of the artifact type (e.g. 1==requirement)</param>
        /// <param name="artifactId">The id of the artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Subscription_SubscribeToArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId);

        /// <summary>Unsubscribes the current user from an artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the current project</param>
        /// <param name="artifactTypeId">The id of the artifact type (e.g. 1==requirement)</param>
        /// <param name="artifactId">The id of the artifact</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        void Subscription_UnsubscribeFromArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId);

        /// <summary>Retrieves all the subscriptions for the current user</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteArtifactSubscription> Subscription_RetrieveForUser(ServiceTypes.RemoteCredentials credentials);

        /// <summary>Retrieves the list of subscriptions for a particular artifact</summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactTypeId">The artifact type (e.g. 1==requirement)</param>
        /// <param name="artifactId">The artifact id</param>
        /// <returns>List of artifact subscriptions</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteArtifactSubscription> Subscription_RetrieveForArtifact(ServiceTypes.RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId);
        #endregion
        #endregion

        #region "SavedFilter"

        #region SavedFilter Methods

        /// <summary>Retrieves the list of saved filters for the user</summary>
        /// <param name="credentials">The security credentials</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        List<ServiceTypes.RemoteSavedFilter> SavedFilter_RetrieveForUser(ServiceTypes.RemoteCredentials credentials);
        #endregion
        #endregion
    }
}
