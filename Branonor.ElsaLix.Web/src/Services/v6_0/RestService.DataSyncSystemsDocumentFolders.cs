using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the RESTful web services
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Data Synchronization Systems

        /// <summary>
        /// Gets a list of all active data sync systems
        /// </summary>
        /// <returns></returns>
        public List<RemoteDataSyncSystem> DataSyncSystem_Retrieve()
        {
            const string METHOD_NAME = "DataSyncSystem_Retrieve";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated) 
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Now we need to get the data from the database and convert to data objects
            DataMappingManager dataMappingManager = new DataMappingManager();
            List<DataSyncSystem> dataSyncSystems = dataMappingManager.RetrieveDataSyncSystems(true);
            List<RemoteDataSyncSystem> remoteDataSyncSystems = new List<RemoteDataSyncSystem>();
            foreach (DataSyncSystem dataSyncSystem in dataSyncSystems)
            {
                RemoteDataSyncSystem remoteDataSyncSystem = new RemoteDataSyncSystem();
                PopulationFunctions.PopulateDataSyncSystem(remoteDataSyncSystem, dataSyncSystem);
                remoteDataSyncSystems.Add(remoteDataSyncSystem);
            }

            Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
            Logger.Flush();
            return remoteDataSyncSystems;
        }

        /// <summary>
        /// Retrieves a data sync system by its id
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
	    /// <returns>The requested data sync system</returns>
        public RemoteDataSyncSystem DataSyncSystem_RetrieveById(string data_sync_system_id)
        {
            const string METHOD_NAME = "DataSyncSystem_Retrieve";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int id = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            try
            {
                //Now we need to get the data from the database and convert to data objects
                DataMappingManager dataMappingManager = new DataMappingManager();
                DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemById(id);
                RemoteDataSyncSystem remoteDataSyncSystem = new RemoteDataSyncSystem();
                if (dataSyncSystem != null)
                {
                    PopulationFunctions.PopulateDataSyncSystem(remoteDataSyncSystem, dataSyncSystem);
                }

                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                return remoteDataSyncSystem;
            }
            catch (ArtifactNotExistsException ex)
            {
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, ex);
                throw new WebFaultException<string>(ex.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Saves an additional data sync system
        /// </summary>
        /// <param name="remoteDataSyncSystem">The remote data sync object to be saved</param>
	    /// <remarks>
	    /// Requires administrator privileges
	    /// </remarks>
		public RemoteDataSyncSystem DataSyncSystem_Create(RemoteDataSyncSystem remoteDataSyncSystem)
        {
            const string METHOD_NAME = "DataSyncSystem_Create";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //if the user is not an admin, throw an error
            try
            {
                User currentUser = new UserManager().GetUserById(authUserId.Value, false);
                if (currentUser == null || !currentUser.Profile.IsAdmin || !currentUser.IsActive || !currentUser.IsApproved || currentUser.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                //User was specified, but doesn't exist, throw unauthorized error
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                //See if we have an existing item with the same name
                DataMappingManager dataMappingManager = new DataMappingManager();
                DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemByName(remoteDataSyncSystem.Name);
                if (dataSyncSystem != null)
                {
                    PopulationFunctions.PopulateDataSyncSystem(remoteDataSyncSystem, dataSyncSystem);
                    Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                    Logger.Flush();
                    return remoteDataSyncSystem;
                }

                //Insert the new data sync system
                int dataSyncSystemId = dataMappingManager.InsertDataSyncSystem(
                    remoteDataSyncSystem.Name,
                    remoteDataSyncSystem.DisplayName,
                    remoteDataSyncSystem.Description,
                    remoteDataSyncSystem.ConnectionString,
                    remoteDataSyncSystem.Login,
                    remoteDataSyncSystem.Password,
                    remoteDataSyncSystem.TimeOffsetHours,
                    remoteDataSyncSystem.AutoMapUsers,
                    remoteDataSyncSystem.Custom01,
                    remoteDataSyncSystem.Custom02,
                    remoteDataSyncSystem.Custom03,
                    remoteDataSyncSystem.Custom04,
                    remoteDataSyncSystem.Custom05,
                    true //Active
                );
                remoteDataSyncSystem.DataSyncSystemId = dataSyncSystemId;

                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                return remoteDataSyncSystem;
            }
            catch (WebFaultException)
            {
                //Just pass it through so the correct error code, etc. is preserved
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates a data sync system
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
        /// <param name="remoteDataSyncSystem">The remote object to be updated</param>
	    /// <remarks>
	    /// Requires administrator privileges
	    /// </remarks>
        public void DataSyncSystem_Update(string data_sync_system_id, RemoteDataSyncSystem remoteDataSyncSystem)
        {
            const string METHOD_NAME = "DataSyncSystem_Update";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int id = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //if the user is not an admin, throw an error
            try
            {
                User currentUser = new UserManager().GetUserById(authUserId.Value, false);
                if (currentUser == null || !currentUser.Profile.IsAdmin || !currentUser.IsActive || !currentUser.IsApproved || currentUser.IsLocked)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateUsers, HttpStatusCode.Unauthorized);
                }
            }
            catch (ArtifactNotExistsException)
            {
                //User was specified, but doesn't exist, throw unauthorized error
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                //Load the existing data sync system and update it with the set values
                DataMappingManager dataMappingManager = new DataMappingManager();
                remoteDataSyncSystem.DataSyncSystemId = id;
                DataSyncSystem dataSyncSystem = dataMappingManager.RetrieveDataSyncSystemById(id);
                UpdateFunctions.UpdateDataSyncSystem(dataSyncSystem, remoteDataSyncSystem);
                dataMappingManager.UpdateDataSyncSystem(dataSyncSystem);

                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
            }
            catch (WebFaultException)
            {
                //Just pass it through so the correct error code, etc. is preserved
                throw;
            }
            catch (System.Data.OptimisticConcurrencyException ex)
            {
                //Log the exception
                Logger.LogWarningEvent(this.baseLogFile + METHOD_NAME, ex.Message, "Application");

                //Return a conflict response
                throw new WebFaultException<string>(ex.Message, HttpStatusCode.Conflict);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Saves that a data sync run has failed
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
		public void DataSyncSystem_SaveRunFailure(string data_sync_system_id)
        {
            const string METHOD_NAME = "DataSyncSystem_SaveRunFailure";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int id = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Save the run failure
            DataMappingManager dataMappingManager = new DataMappingManager();
            dataMappingManager.SaveRunFailure(id);

            Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Saves that a data sync run has succeeded
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
        /// <param name="lastRunDate">The last run date of the system</param>
		public void DataSyncSystem_SaveRunSuccess(string data_sync_system_id, DateTime lastRunDate)
        {
            const string METHOD_NAME = "DataSyncSystem_SaveRunSuccess";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int id = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Save the run success
            DataMappingManager dataMappingManager = new DataMappingManager();
            dataMappingManager.SaveRunSuccess(id, lastRunDate);

            Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Saves that a data sync run has partially passed
        /// </summary>
        /// <param name="data_sync_system_id">The id of the data sync system</param>
        /// <param name="lastRunDate">The last run date of the system</param>
		public void DataSyncSystem_SaveRunWarning(string data_sync_system_id, DateTime lastRunDate)
        {
            const string METHOD_NAME = "DataSyncSystem_SaveRunWarning";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int id = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Save the run warning
            DataMappingManager dataMappingManager = new DataMappingManager();
            dataMappingManager.SaveRunWarning(id, lastRunDate);

            Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Saves an event log entry 
        /// </summary>
        /// <param name="remoteEvent">The event log entry to be saved</param>
		public void DataSyncSystem_WriteEvent(RemoteEvent remoteEvent)
        {
            const string METHOD_NAME = "DataSyncSystem_WriteEvent";

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Just write to the event log, don't surface any errors
            try
            {
                Logger.WriteToDatabase("DataSync::" + METHOD_NAME, remoteEvent.Message, remoteEvent.Details, (EventLogEntryType)remoteEvent.EventLogEntryType, null, "Data Synchronization");
            }
            catch
            {
            }
        }
        #endregion

        #region Documents and File Attachments

        /// <summary>
        /// Retrieves a list of all document types available in a project
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        /// <param name="active_only">Do we exclude inactive document types</param>
        public List<RemoteDocumentType> Document_RetrieveTypes(string project_template_id, string active_only)
        {
            const string METHOD_NAME = "Document_RetrieveTypes";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            bool activeOnly = RestUtils.ConvertToBoolean(active_only, "active_only");

            //First make sure that the user is authorized to view this project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(authUserId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            //Now we need to get the data from the database and convert to data objects
            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                List<DocumentType> docTypes = attachmentManager.RetrieveDocumentTypes(projectTemplateId, activeOnly);
                List<RemoteDocumentType> remoteProjects = new List<RemoteDocumentType>();
                foreach (DocumentType docType in docTypes)
                {
                    RemoteDocumentType remoteDocType = new RemoteDocumentType();
                    PopulationFunctions.PopulateDocumentType(remoteDocType, docType);
                    remoteProjects.Add(remoteDocType);
                }

                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                return remoteProjects;
            }
            catch (Exception exception)
            {
                //Log and throw
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retreives all root-level folders in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        public List<RemoteDocumentFolder> Document_RetrieveFolders(string project_id)
        {
            const string METHOD_NAME = "Document_RetrieveFolders";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int id = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user can view the documents of the project
            if (!IsAuthorized(id, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Now we need to get the data from the database and convert to data objects
            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();

                List<ProjectAttachmentFolderHierarchy> folders = attachmentManager.RetrieveFoldersByProjectId(id);
                List<RemoteDocumentFolder> remoteFolders = new List<RemoteDocumentFolder>();
                foreach (ProjectAttachmentFolderHierarchy folder in folders)
                {
                    RemoteDocumentFolder remoteFolder = new RemoteDocumentFolder();
                    PopulationFunctions.PopulateDocumentFolder(remoteFolder, folder);
                    remoteFolders.Add(remoteFolder);
                }

                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                return remoteFolders;
            }
            catch (Exception exception)
            {
                //Log and throw
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retreives all child subfolders within a given folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="parent_folder_id">The parent folder id</param>
        public List<RemoteDocumentFolder> Document_RetrieveFoldersByParentFolderId(string project_id, string parent_folder_id)
        {
            const string METHOD_NAME = "Document_RetrieveFoldersByParentFolderId";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int? folderId = RestUtils.ConvertToInt32Nullable(parent_folder_id, "parent_folder_id");

            //Make sure the user can view the documents of the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Now we need to get the data from the database and convert to data objects
            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                List<ProjectAttachmentFolder> folders = attachmentManager.RetrieveFoldersByParentId(projectId, folderId);
                List<RemoteDocumentFolder> remoteFolders = new List<RemoteDocumentFolder>();
                foreach (ProjectAttachmentFolder folder in folders)
                {
                    RemoteDocumentFolder remoteFolder = new RemoteDocumentFolder();
                    PopulationFunctions.PopulateDocumentFolder(remoteFolder, folder);
                    remoteFolders.Add(remoteFolder);
                }

                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                return remoteFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a project document/file attachment folder by its ID
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="folder_id">The id of the folder to be retrieved</param>
	    /// <returns>The matching folder</returns>
        public RemoteDocumentFolder Document_RetrieveFolderById(string project_id, string folder_id)
        {
            const string METHOD_NAME = "Document_RetrieveFolderById";
            Logger.LogEnteringEvent(this.baseLogFile + METHOD_NAME);

            //Make sure we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we've got the user id
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameters to the correct data types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int folderId = RestUtils.ConvertToInt32(folder_id, "folder_id");

            //Make sure the user can view the documents of the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Document, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                AttachmentManager attachmentManager = new AttachmentManager();
                ProjectAttachmentFolder folder = attachmentManager.RetrieveFolderById(folderId);
                if (folder.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.BadRequest);
                }
                RemoteDocumentFolder remoteFolder = new RemoteDocumentFolder();
                PopulationFunctions.PopulateDocumentFolder(remoteFolder, folder);

                Logger.LogExitingEvent(this.baseLogFile + METHOD_NAME);
                return remoteFolder;				
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log the exception
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, (exception));

                //Return a not found response
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(this.baseLogFile + METHOD_NAME, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        #endregion
    }
}
