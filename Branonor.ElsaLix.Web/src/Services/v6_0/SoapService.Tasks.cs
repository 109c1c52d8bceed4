using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService
    {
        #region Workflow Methods

        /// <summary>
        /// Retrieves the list of workflow transitions that this user can perform if a task
        /// is of a given type, priority, owner, creator, release, component, requirement etc.
        /// </summary>
        /// <param name="credentials">The credentials of the user</param>
        /// <param name="projectId">The project id</param>
        /// <param name="currentTypeId">The id of the task type</param>
        /// <param name="currentStatusId">The current status id</param>
        /// <param name="isCreator">Is the user the task's creator</param>
        /// <param name="isOwner">Is the user the task's owner</param>
        /// <returns>List of workflow transitions</returns>
        public List<RemoteWorkflowTransition> Task_RetrieveWorkflowTransitions(
            RemoteCredentials credentials,
            int projectId,
            int currentTypeId,
            int currentStatusId,
            bool isCreator,
            bool isOwner)
        {
            //Get the userId of the current user
            if (!IsAuthenticated(credentials))
            {
                // Each early exit logs the exit and flushes before throwing, so the trace shows
                // where the call stopped.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next see if the user is authorized to access this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now see if the user is authorized to view task workflows
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //The results list
            List<RemoteWorkflowTransition> results = new List<RemoteWorkflowTransition>();

            //To find the user's role within the current project
            ProjectManager projectManager = new ProjectManager();
            // A user who passes the project checks above but has no membership row gets the same
            // NotConnectedToProject fault. That membership row is needed because it supplies the
            // role used to filter transitions.
            ProjectUserView user = projectManager.RetrieveUserMembershipById(projectId, userId);
            if (user == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            int projectRoleId = user.ProjectRoleId;

            //Get the workflow transitions by current status
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();
            // The workflow comes from the task type alone. Two tasks in the same status but of
            // different types can offer different transitions.
            int currentWorkflowId = workflowManager.Workflow_GetForTaskType(currentTypeId);
            // The role, creator flag and owner flag all narrow the transitions returned. The
            // caller supplies isCreator and isOwner, and they are used as given. If nothing
            // matches, an empty list is returned rather than a fault.
            List<TaskWorkflowTransition> workflowTransitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(currentWorkflowId, currentStatusId, projectRoleId, isCreator, isOwner);

            //Populate the result list
            foreach (TaskWorkflowTransition workflowTransition in workflowTransitions)
            {
                // A new remote object is filled for each transition, so the data objects
                // themselves are never sent back to the caller.
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                results.Add(remoteWorkflowTransition);
            }

            return results;
        }


        /// <summary>
        /// Retrieves the list of workflow states for the custom properties if a task is of
        /// a given type, priority, owner, creator, release, component, requirement etc.
        /// </summary>
        /// <param name="credentials">The credentials of the user</param>
        /// <param name="projectTemplateId">The project template id</param>
        /// <param name="currentTypeId">The id of the task type</param>
        /// <param name="currentStatusId">The current status id</param>
        /// <returns>List of workflow transition states</returns>
        public List<RemoteWorkflowCustomProperty> Task_RetrieveWorkflowCustomProperties(
            RemoteCredentials credentials,
            int projectTemplateId,
            int currentTypeId,
            int currentStatusId)
        {
            //Get the userId of the current user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next see if the user is authorized to access this project template
            TemplateManager templateManager = new TemplateManager();
            // Access here is decided by the project template, not by a project. No project
            // membership or task permission check is made in this method.
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //The results list
            List<RemoteWorkflowCustomProperty> results = new List<RemoteWorkflowCustomProperty>();

            //Get the workflow transitions by current status
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();
            int currentWorkflowId = workflowManager.Workflow_GetForTaskType(currentTypeId);
            // Custom property states depend only on the workflow and the current status. The
            // user's role plays no part, unlike the transitions above.
            List<TaskWorkflowCustomProperty> workflowStates = workflowManager.Workflow_RetrieveCustomPropertyStates(currentWorkflowId, currentStatusId);

            //Populate the result list
            foreach (TaskWorkflowCustomProperty workflowState in workflowStates)
            {
                RemoteWorkflowCustomProperty remoteWorkflowState = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowState, workflowState);
                results.Add(remoteWorkflowState);
            }

            return results;
        }
        #endregion

        #region Folder Methods

        /// <summary>
        /// Creates a new task folder, the TaskFolderId should be null
        /// since this is assigned by the call and returned by it
        /// </summary>
        /// <param name="credentials">The user login and pass</param>
        /// <param name="remoteTaskFolder">The task folder to create</param>
        /// <returns>The populated rermote version containing the new task folder id</returns>
        public RemoteTaskFolder Task_CreateFolder(RemoteCredentials credentials, RemoteTaskFolder remoteTaskFolder)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_CreateFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the task does not already exist
            if (remoteTaskFolder.TaskFolderId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TaskIdNotNull);
            }

            //Get the userId of the current user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next see if the user is authorized to access this project
            int projectId = remoteTaskFolder.ProjectId;
            // The project id is taken from the submitted folder. Both authorization checks are
            // therefore made against the project the caller asked to create in.
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestFolders);
            }
            remoteTaskFolder.ProjectId = projectId;

            //Create the entity and assign the primary key
            TaskManager taskManager = new TaskManager();
            // The id comes from the entity that TaskFolder_Create returns. Only that id is written
            // back to the caller's object. Every other field goes back exactly as the caller sent
            // it.
            remoteTaskFolder.TaskFolderId = taskManager.TaskFolder_Create(remoteTaskFolder.Name, remoteTaskFolder.ProjectId, remoteTaskFolder.ParentTaskFolderId).TaskFolderId;

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTaskFolder;
        }

        /// <summary>
        /// Returns the list of task folders in all levels in a given project
        /// </summary>
        /// <param name="credentials">The username and password</param>
        /// <param name="projectId">The project ID</param>
        /// <returns>List of task folders</returns>
        public List<RemoteTaskFolder> Task_RetrieveFolders(RemoteCredentials credentials, int projectId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveFolders";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Get the userId of the current user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next see if the user is authorized to access this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have browse permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }


            //Retrieve the task folder
            TaskManager taskManager = new TaskManager();
            try
            {
                List<RemoteTaskFolder> remoteFolderList = new List<RemoteTaskFolder>();

                //Retrieve the list of task folders for the project
                List<TaskFolderHierarchyView> folderList = taskManager.TaskFolder_GetList(projectId);
                foreach (TaskFolderHierarchyView folder in folderList)
                {
                    RemoteTaskFolder remoteNode = new RemoteTaskFolder();
                    // This overload also takes the project id, because the hierarchy view rows are
                    // mapped with the project supplied by the caller.
                    PopulationFunctions.PopulateTaskFolder(projectId, remoteNode, folder);
                    remoteFolderList.Add(remoteNode);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteFolderList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the task folder for the given folder id
        /// </summary>
        /// <param name="credentials">The username and password</param>
        /// <param name="projectId">The project ID</param>
        /// <param name="taskFolderId">The task folder ID</param>
        /// <returns>The retrieved task folder</returns>
        /// <remarks>Returns null if folder does not exist</remarks>
        public RemoteTaskFolder Task_RetrieveFolderById(RemoteCredentials credentials, int projectId, int taskFolderId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveFolderById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Get the userId of the current user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next see if the user is authorized to access this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have browse permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }


            //Retrieve the task folder
            TaskManager taskManager = new TaskManager();
            try
            {
                // A folder id that does not exist gives null below rather than a fault, as the
                // remarks describe.
                TaskFolder taskFolder = taskManager.TaskFolder_GetById(taskFolderId);
                if (taskFolder == null)
                {
                    return null;
                }
                else
                {
                    // A missing folder returns null, but a folder found in another project raises
                    // a fault. Callers can therefore tell "does not exist" apart from "not in this
                    // project". Without this check, a folder could be read through any project the
                    // user can view.
                    if (taskFolder.ProjectId != projectId)
                    {
                        // This fault is raised inside the try block. It passes through the catch
                        // below, so it is logged as an error and handed to ConvertExceptions like
                        // any other failure.
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                    RemoteTaskFolder remoteTaskFolder = new RemoteTaskFolder();
                    PopulationFunctions.PopulateTaskFolder(remoteTaskFolder, taskFolder);
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteTaskFolder;
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }


        /// <summary>
        /// Retrieves the task folders under a given parent folder in a project
        /// </summary>
        /// <param name="credentials">The login and password</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="parentTaskFolderId">The parentTaskFolderId to retrieve from</param>
        /// <returns>A list of populated remote data-object task folders</returns>
        /// <remarks>Will not return any error if the parentTaskFolderId does not exist</remarks>
        public List<RemoteTaskFolder> Task_RetrieveFoldersByParent(RemoteCredentials credentials, int projectId, int? parentTaskFolderId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveFoldersByParent";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Get the userId of the current user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next see if the user is authorized to access this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have browse permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Retrieve the folders
            TaskManager taskManager = new TaskManager();
            try
            {
                List<RemoteTaskFolder> remoteFolderList = new List<RemoteTaskFolder>();

                //Retrieve the list of task folders for the parent folder
                List<TaskFolder> folderList = taskManager.TaskFolder_GetByParentId(
                    projectId,
                    parentTaskFolderId
                );
                foreach (TaskFolder folder in folderList)
                {
                    RemoteTaskFolder remoteNode = new RemoteTaskFolder();
                    PopulationFunctions.PopulateTaskFolder(remoteNode, folder);
                    remoteFolderList.Add(remoteNode);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteFolderList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates an existing folder
        /// </summary>
        /// <param name="credentials">The user login and pass</param>
        /// <param name="remoteTaskFolder">The task folder to update</param>
        public void Task_UpdateFolder(RemoteCredentials credentials, RemoteTaskFolder remoteTaskFolder)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_UpdateFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the task has a primary key to update
            if (!remoteTaskFolder.TaskFolderId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }

            //Get the userId of the current user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next see if the user is authorized to access this project
            int projectId = remoteTaskFolder.ProjectId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTasks);
            }

            try
            {
                //Create the manager classes
                TaskManager taskManager = new TaskManager();

                //Retrieve the entity
                TaskFolder folder = taskManager.TaskFolder_GetById(remoteTaskFolder.TaskFolderId.Value);
                // If no folder has the given id, nothing is updated and the call returns normally
                // with no fault.
                if (folder != null)
                {
                    //Make sure that the PK field was not changed and that the task actually belongs to the
                    //project specified
                    if (folder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                    //Update the entity with the data contained in the remote object
                    UpdateFunctions.UpdateTaskFolderData(folder, remoteTaskFolder);

                    //Attempt to save the updated entity back to the database
                    taskManager.TaskFolder_Update(folder);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }


        /// <summary>
        /// Deletes a task folder
        /// </summary>
        /// <param name="credentials">The login and password</param>
        /// <param name="projectId">The id of the connector project</param>
        /// <param name="taskFolderId">The id of the task folder</param>
        public void Task_DeleteFolder(RemoteCredentials credentials, int projectId, int taskFolderId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_DeleteFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Get the userId of the current user
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next see if the user is authorized to access this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                //Create the manager classes
                TaskManager taskManager = new TaskManager();

                //First retrieve it to make sure the folder belongs to specified project
                TaskFolder taskFolder = taskManager.TaskFolder_GetById(taskFolderId);
                // Deleting an id that does not exist is a no-op and raises no fault. Repeated
                // deletes of the same folder therefore succeed quietly.
                if (taskFolder != null)
                {
                    //Make sure that the task folder actually belongs to the project specified
                    if (taskFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                    taskManager.TaskFolder_Delete(taskFolderId);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region Data Mapping Methods

        /// <summary>
        /// Retrieves the list of enumerated field values for a data object
        /// that can be used for data synchronization
        /// </summary>
        /// <param name="credentials">The login and password</param>
        /// <param name="projectId">The id of the connector project</param>
        /// <param name="dataSyncSystemId">The ID of the synchronization config to use</param>
        /// <param name="artifactFieldId">The enumerated artifact field to retrieve</param>
        /// <returns>List of data mappings</returns>
        public List<RemoteDataMapping> DataMapping_RetrieveFieldValueMappings(
            RemoteCredentials credentials,
            int projectId,
            int dataSyncSystemId,
            int artifactFieldId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveFieldValueMappings");

            //First see if user is authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveFieldValueMappings");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Next see if the user is authorized to access this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveFieldValueMappings");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Retrieve the values from the BL
            //For backwards compatibility with old releases of the add-in, setting updateLookups to False so saved lookups aren't lost.
            DataMappingManager dataMappingManager = new DataMappingManager();
            // A data sync system id or field id with no mappings gives an empty list, not a fault.
            List<DataSyncFieldValueMappingView> mappings = dataMappingManager.RetrieveDataSyncFieldValueMappings(dataSyncSystemId, projectId, artifactFieldId, false);

            List<RemoteDataMapping> remoteMappings = new List<RemoteDataMapping>();
            // One remote mapping is built for each stored mapping, and the order is kept as the
            // manager returns it.
            foreach (DataSyncFieldValueMappingView mapping in mappings)
            {
                RemoteDataMapping dataMapping = new RemoteDataMapping();
                // ArtifactFieldValue is nullable, and .Value throws InvalidOperationException when
                // it is null. Every mapping returned for this field must therefore carry a value,
                // or the whole call fails.
                dataMapping.InternalId = mapping.ArtifactFieldValue.Value;
                dataMapping.ProjectId = mapping.ProjectId;
                dataMapping.ExternalKey = mapping.ExternalKey;
                // Only the exact string "Y" marks a mapping as primary. "y", "N", an empty string
                // or null all give false.
                dataMapping.Primary = (mapping.PrimaryYn == "Y");
                remoteMappings.Add(dataMapping);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveFieldValueMappings");
            Logger.Flush();
            return remoteMappings;
        }

        /// <summary>
        /// Retrieves the mapped external custom property for a data object that can be used for data synchronization
        /// </summary>
        /// <param name="credentials">The login and password</param>
        /// <param name="projectId">The id of the connector project</param>
        /// <param name="dataSyncSystemId">The ID of the synchronization config to use</param>
        /// <param name="artifactTypeId">The artifact type we are interested in</param>
        /// <param name="customPropertyId">The custom property id we are interested in</param>
        /// <returns>Mapping or null if none</returns>
        public RemoteDataMapping DataMapping_RetrieveCustomPropertyMapping(
            RemoteCredentials credentials,
            int projectId,
            int dataSyncSystemId,
            int artifactTypeId,
            int customPropertyId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");

            //First see if user is authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Next see if the user is authorized to access this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Retrieve the values from the BL
            DataMappingManager dataMappingManager = new DataMappingManager();
            // The int is cast to the enum without any range check. A number that matches no
            // artifact type is passed through unchanged to the lookup.
            DataSyncCustomPropertyMapping mapping = dataMappingManager.RetrieveDataSyncCustomPropertyMapping(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, customPropertyId);

            //If we don't have any, return null
            if (mapping == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
                Logger.Flush();
                return null;
            }
            //Convert mapping to remote format
            RemoteDataMapping dataMapping = new RemoteDataMapping();
            // For custom property mappings, InternalId holds the custom property id. In the field
            // value mappings above, it holds the field value instead.
            dataMapping.InternalId = mapping.CustomPropertyId;
            // No Primary flag is set here, so it keeps its default value.
            dataMapping.ProjectId = mapping.ProjectId;
            dataMapping.ExternalKey = mapping.ExternalKey;

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyMapping");
            Logger.Flush();
            return dataMapping;
        }
        #endregion
    }
}
