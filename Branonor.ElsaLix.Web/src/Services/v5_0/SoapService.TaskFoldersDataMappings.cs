using System;
using System.Web;
using System.Data;
using System.Web.Services;
using System.Web.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.ServiceModel.Description;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Principal;

using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Common;
using Business = Branonor.ElsaLix.Business;
using DataModel = Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// This acts a wrapper of the business layer methods, adding security, etc.
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Task Methods

        /// <summary>
        /// Creates a new task folder
        /// </summary>
        /// <param name="remoteTaskFolder">The folder to be inserted</param>
        /// <returns>The newly created task folder object</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occured with the web service call</exception>
        public RemoteTaskFolder Task_CreateFolder(RemoteTaskFolder remoteTaskFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_CreateFolder");

            //Validate the parameters before continuing
            if (remoteTaskFolder.TaskFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_CreateFolder");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TaskIdNotNull);
            }
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_CreateFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_CreateFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have permission to add task folders
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, 1) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_CreateFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestFolders);
            }

            remoteTaskFolder.ProjectId = projectId;

            Business.TaskManager taskManager = new Business.TaskManager();
            remoteTaskFolder.TaskFolderId = taskManager.TaskFolder_Create(remoteTaskFolder.Name, remoteTaskFolder.ProjectId, remoteTaskFolder.ParentTaskFolderId).TaskFolderId;
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_CreateFolder");
            Logger.Flush();
            return remoteTaskFolder;
        }

        /// <summary>
        /// Retrieves the complete list of task folders for the current project
        /// </summary>
        /// <returns>List of task folders</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occured with the web service call</exception>
        public List<RemoteTaskFolder> Task_RetrieveFolders()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolders");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have permissions to view task folders
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, 4) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            Business.TaskManager taskManager = new Business.TaskManager();
            try
            {
                //Now retrieve the list of task folders
                List<RemoteTaskFolder> remoteTaskFolders = new List<RemoteTaskFolder>();
                List<DataModel.TaskFolderHierarchyView> taskFolders = taskManager.TaskFolder_GetList(projectId);

                //Render as a remote folder and return
                foreach (DataModel.TaskFolderHierarchyView dataRow in taskFolders)
                {
                    RemoteTaskFolder taskFolder = new RemoteTaskFolder();
                    DataObjects.PopulationFunctions.PopulateTaskFolder(projectId, taskFolder, dataRow);
                    remoteTaskFolders.Add(taskFolder);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolders");
                Logger.Flush();
                return remoteTaskFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolders", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the details of a particular task folder
        /// </summary>
        /// <param name="taskFolderId">The id of the folder to return</param>
        /// <returns>Populated folder object</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occured with the web service call</exception>
        public RemoteTaskFolder Task_RetrieveFolderById(int taskFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolderById");

            //Validate the parameters before continuing
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have permissions to view task folders
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, 4) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            Business.TaskManager taskManager = new Business.TaskManager();
            try
            {
                DataModel.TaskFolder taskFolder = taskManager.TaskFolder_GetById(taskFolderId);
                if (taskFolder == null)
                {
                    return null;
                }

                //Make sure the folder belongs to the current project
                if (taskFolder.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert to a remote object and return
                RemoteTaskFolder remoteTaskFolder = new RemoteTaskFolder();
                DataObjects.PopulationFunctions.PopulateTaskFolder(remoteTaskFolder, taskFolder);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolderById");
                Logger.Flush();
                return remoteTaskFolder;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFolderById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the complete list of task folders based on the parent folder id
        /// </summary>
        /// <param name="parentTaskFolderId">The id of the parent task folder</param>
        /// <returns>List of task folders</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occured with the web service call</exception>
        public List<RemoteTaskFolder> Task_RetrieveFoldersByParent(int? parentTaskFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFoldersByParent");

            //Validate the parameters before continuing
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have permissions to view task folders
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, 4) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            Business.TaskManager taskManager = new Business.TaskManager();
            try
            {
                //Now retrieve the list of task folders by the parent id
                List<RemoteTaskFolder> remoteTaskFolders = new List<RemoteTaskFolder>();
                List<DataModel.TaskFolder> taskFolders = taskManager.TaskFolder_GetByParentId(projectId, parentTaskFolderId, null, true);

                //Render as a remote folder and return
                foreach (DataModel.TaskFolder dataRow in taskFolders)
                {
                    RemoteTaskFolder taskFolder = new RemoteTaskFolder();
                    DataObjects.PopulationFunctions.PopulateTaskFolder(taskFolder, dataRow);
                    remoteTaskFolders.Add(taskFolder);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                return remoteTaskFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_RetrieveFoldersByParent", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates an existing task folder
        /// </summary>
        /// <param name="remoteTaskFolder">The folder object to be updated</param>
        public void Task_UpdateFolder(RemoteTaskFolder remoteTaskFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_UpdateFolder");

            //Validate the parameters before continuing
            if (!remoteTaskFolder.TaskFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_UpdateFolder");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_UpdateFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_UpdateFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have permissions to modify task folders
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, 2) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_UpdateFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTasks);
            }

            try
            {
                //Retrieve the existing source folder first
                Business.TaskManager taskManager = new Business.TaskManager();
                DataModel.TaskFolder taskFolder = taskManager.TaskFolder_GetById(remoteTaskFolder.TaskFolderId.Value);
                if (taskFolder != null)
                {
                    if (taskFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Update the values
                    DataObjects.UpdateFunctions.UpdateTaskFolderData(taskFolder, remoteTaskFolder);

                    //Persist
                    taskManager.TaskFolder_Update(taskFolder);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_UpdateFolder", exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_UpdateFolder", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes an existing task folder
        /// </summary>
        /// <param name="taskFolderId">The id of the folder to be deleted</param>
        /// <exception cref="FaultException{GeneralFault}">A problem occured with the web service call</exception>
        public void Task_DeleteFolder(int taskFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_DeleteFolder");

            //Validate the parameters before continuing
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_DeleteFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_DeleteFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have permissions to delete task folders
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, 3) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_DeleteFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                Business.TaskManager taskManager = new Business.TaskManager();

                //Verify that the folder belongs to the user's project
                DataModel.TaskFolder taskFolder = taskManager.TaskFolder_GetById(taskFolderId);
                if (taskFolder != null)
                {
                    if (taskFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Delete
                    taskManager.TaskFolder_Delete(taskFolderId);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_DeleteFolder", exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
        }
        #endregion


        #region DataSync Methods

        /// <summary>
        /// Retrieves a mapping for a field value in an artifact
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <param name="artifactFieldId">The id of the artifact field (e.g. TestCaseTypeId)</param>
        /// <returns>List of mappings for current project</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occurred with the web service call</exception>
        public List<RemoteDataMapping> DataMapping_RetrieveFieldValueMappings(int dataSyncSystemId, int artifactFieldId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveFieldValueMappings");
            //Validate the parameters before continuing
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveFieldValueMappings");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveFieldValueMappings");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Now call the business layer to do the work
            Business.DataMappingManager dataMappingManager = new Business.DataMappingManager();
            List<DataModel.DataSyncFieldValueMappingView> dataMappings = dataMappingManager.RetrieveDataSyncFieldValueMappings(dataSyncSystemId, projectId, artifactFieldId, false);

            //Convert to the client list
            List<RemoteDataMapping> mappings = new List<RemoteDataMapping>();
            foreach (DataModel.DataSyncFieldValueMappingView dataMapping in dataMappings)
            {
                RemoteDataMapping mapping = new RemoteDataMapping();
                mapping.InternalId = dataMapping.ArtifactFieldValue.Value;
                mapping.ProjectId = dataMapping.ProjectId;
                mapping.ExternalKey = dataMapping.ExternalKey;
                mapping.Primary = (dataMapping.PrimaryYn == "Y");
                mappings.Add(mapping);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveFieldValueMappings");
            Logger.Flush();
            return mappings;
        }

        /// <summary>
        /// Retrieves a mapping for a custom property
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <param name="artifactTypeId">The artifact type</param>
        /// <param name="customPropertyId">The id of the custom property</param>
        /// <returns>List of mappings for current project</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occurred with the web service call</exception>
        public RemoteDataMapping DataMapping_RetrieveCustomPropertyMapping(int dataSyncSystemId, int artifactTypeId, int customPropertyId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
            //Validate the parameters before continuing
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Now call the business layer to do the work
            Business.DataMappingManager dataMappingManager = new Business.DataMappingManager();
            DataModel.DataSyncCustomPropertyMapping dataMapping = dataMappingManager.RetrieveDataSyncCustomPropertyMapping(dataSyncSystemId, projectId, (DataModel.Artifact.ArtifactTypeEnum)artifactTypeId, customPropertyId);

            //Convert to the client object
            if (dataMapping == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
                Logger.Flush();
                return null;
            }
            RemoteDataMapping mapping = new RemoteDataMapping();
            mapping.InternalId = dataMapping.CustomPropertyId;
            mapping.ProjectId = dataMapping.ProjectId;
            mapping.ExternalKey = dataMapping.ExternalKey;

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
            Logger.Flush();
            return mapping;
        }


        /// <summary>
        /// Retrieves a mapping custom property list value
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <param name="artifactTypeId">The artifact type</param>
        /// <param name="customPropertyId">The id of the custom property list</param>
        /// <returns>List of mappings for current project</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occurred with the web service call</exception>
        public List<RemoteDataMapping> DataMapping_RetrieveCustomPropertyValueMappings(int dataSyncSystemId, int artifactTypeId, int customPropertyId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyValueMappings");
            //Validate the parameters before continuing
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyValueMappings");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyValueMappings");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Now call the business layer to do the work
            Business.DataMappingManager dataMappingManager = new Business.DataMappingManager();
            List<DataModel.DataSyncCustomPropertyValueMappingView> dataMappings = dataMappingManager.RetrieveDataSyncCustomPropertyValueMappings(dataSyncSystemId, projectId, (DataModel.Artifact.ArtifactTypeEnum)artifactTypeId, customPropertyId, false);

            //Convert to the client list
            List<RemoteDataMapping> mappings = new List<RemoteDataMapping>();
            foreach (DataModel.DataSyncCustomPropertyValueMappingView dataMapping in dataMappings)
            {
                RemoteDataMapping mapping = new RemoteDataMapping();
                mapping.InternalId = dataMapping.CustomPropertyValueId;
                mapping.ProjectId = dataMapping.ProjectId;
                mapping.ExternalKey = dataMapping.ExternalKey;
                mappings.Add(mapping);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveCustomPropertyValueMappings");
            Logger.Flush();
            return mappings;
        }

        /// <summary>
        /// Retrieves a mapping of projects for a particular plug-in
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <returns>List of mappings for current project</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occurred with the web service call</exception>
        public List<RemoteDataMapping> DataMapping_RetrieveProjectMappings(int dataSyncSystemId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveProjectMappings");
            //Validate the parameters before continuing
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveProjectMappings");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Now call the business layer to do the work
            Business.DataMappingManager dataMappingManager = new Business.DataMappingManager();
            List<DataModel.DataSyncProject> dataMappings = dataMappingManager.RetrieveDataSyncProjects(dataSyncSystemId);

            //Convert to the client list
            List<RemoteDataMapping> mappings = new List<RemoteDataMapping>();
            foreach (DataModel.DataSyncProject dataMapping in dataMappings)
            {
                RemoteDataMapping mapping = new RemoteDataMapping();
                mapping.InternalId = dataMapping.ProjectId;
                mapping.ProjectId = dataMapping.ProjectId;
                mapping.ExternalKey = dataMapping.ExternalKey;
                mappings.Add(mapping);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveProjectMappings");
            Logger.Flush();
            return mappings;
        }

        /// <summary>
        /// Retrieves a mapping of users across all projects
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the DataSync System (plug-in)</param>
        /// <returns>List of mappings</returns>
        /// <exception cref="FaultException{GeneralFault}">A problem occurred with the web service call</exception>
        public List<RemoteDataMapping> DataMapping_RetrieveUserMappings(int dataSyncSystemId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveUserMappings");
            //Validate the parameters before continuing
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveUserMappings");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Now call the business layer to do the work
            Business.DataMappingManager dataMappingManager = new Business.DataMappingManager();
            List<DataModel.DataSyncUserMapping> dataMappings = dataMappingManager.RetrieveDataSyncUserMappingsForSystem(dataSyncSystemId);

            //Convert to the client list
            List<RemoteDataMapping> mappings = new List<RemoteDataMapping>();
            foreach (DataModel.DataSyncUserMapping dataMapping in dataMappings)
            {
                RemoteDataMapping mapping = new RemoteDataMapping();
                mapping.InternalId = dataMapping.UserId;
                mapping.ExternalKey = dataMapping.ExternalKey;
                mappings.Add(mapping);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::DataMapping_RetrieveUserMappings");
            Logger.Flush();
            return mappings;
        }
        #endregion
    }
}
