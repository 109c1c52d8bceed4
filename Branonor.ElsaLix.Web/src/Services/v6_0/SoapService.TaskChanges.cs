using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.SessionState;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This partial class contains all the Task related web methods exposed via the SOAP web service
    /// The naming convention is Task_ActionName
    /// </summary>
	public partial class SoapService : SoapServiceBase, ISoapService
	{
        /// <summary>
        /// Retreives a task by its primary key
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <param name="projectId">The id of the project the task belongs to.</param>
        /// <param name="taskId">The task primary key</param>
        /// <returns>remoteTask object</returns>
        /// <exception cref="SoapException">An error with the name: SessionNotAuthenticated, NotConnectedToProject, AuthorizationViolation or ItemNotBelongToProject</exception>
		public RemoteTask Task_RetrieveById(RemoteCredentials credentials, int projectId, int taskId)
		{
            const string METHOD_NAME = "Task_RetrieveById";
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are connected to the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure authorized to view tasks
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            TaskManager taskManager = new TaskManager();
            TemplateManager templateManager = new TemplateManager();

			try
			{
                // The project template id is resolved first because custom property definitions
                // belong to the template, not to the project.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the task
                TaskView task = taskManager.TaskView_RetrieveById(taskId, false);
                // Permission was checked for the projectId the caller supplied. Comparing it with
                // the task's own project stops a caller from reading a task in another project
                // through rights held in this one. The fault is not an ArtifactNotExistsException,
                // so the catch below does not swallow it.
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Retrieve the custom property values
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, taskId, Artifact.ArtifactTypeEnum.Task);

                //Populate the remote task;
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);

				//Populate the custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTask, artifactCustomProperty);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();

                return remoteTask;
            }
			catch (ArtifactNotExistsException exception)
			{
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, "Unable to locate requested task");
                Logger.Flush();
                return null;
			}
		}

        /// <summary>
        /// Updates an existing task
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <param name="remoteTask">The artifact to update</param>
        /// <exception cref="SoapException">An error with the name: ArgumentMissing, SessionNotAuthenticated, NotConnectedToProject, AuthorizationViolation, ItemNotBelongToProject</exception>
		public void Task_Update(RemoteCredentials credentials, RemoteTask remoteTask)
		{
            const string METHOD_NAME = "Task_Update";
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);

            // The missing-id check comes before authentication. A call without TaskId gets
            // ArgumentMissing even when its session is not valid.
            if (remoteTask.TaskId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
				throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            int projectId = remoteTask.ProjectId;

            //Make sure they are connected to the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure authorized to modify tasks
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTasks);
            }

            TemplateManager templateManager = new TemplateManager();
            TaskManager taskManager = new TaskManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

			try
			{
                // The template id must be known before custom properties can be loaded or
                // validated against their definitions.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the task and artifact custom properties by id
                Task task = taskManager.RetrieveById(remoteTask.TaskId.Value, false);
                // The custom properties are loaded together with the task, so that a single
                // ArtifactCustomProperty_Save writes the merged values.
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTask.TaskId.Value, Artifact.ArtifactTypeEnum.Task);

                //Make sure it belongs to project
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate and db artifacts from in-bound values
                UpdateFunctions.UpdateTaskData(task, remoteTask);

                //Populate the db artifact from in-bound values
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTask, remoteTask.ProjectId, Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, projectTemplateId);
                // Custom property validation runs before Update and Save. If any message comes
                // back, the fault is raised and neither the task nor its properties are persisted.
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }

                //Clone the artifacts and save
                Artifact originalArtifact = ArtifactHelper.Clone(task);
                // The custom properties are cloned for the same reason, so the notification gets
                // the property values as they stood just before ArtifactCustomProperty_Save.
                ArtifactCustomProperty clonedArtifactCustomProperty = CustomPropertyHelper.Clone(artifactCustomProperty);
                taskManager.Update(task, userId);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                // Notification errors are logged and swallowed. The task and its custom properties
                // are already saved at this point, so a mail failure must not reach the caller as
                // a failed update.
                try
                {
                    //Send notifications
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(originalArtifact, clonedArtifactCustomProperty);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Task_Update", exception, "Sending message for Task #" + task.TaskId + ".");
                }
			}
			catch (DataValidationException exception)
			{
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, exception.Message);
				throw ConvertExceptions(exception);
			}
			catch(OptimisticConcurrencyException exception)
			{
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, exception.Message);
				throw ConvertExceptions(exception);
			}
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, "Unable to locate requested task");
                Logger.Flush();
            }
		}

        /// <summary>
        /// Deletes an existing Task. Only users with permissions can perform this operation
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <param name="projectId">The id of the project the task belongs to.</param>
        /// <param name="taskId">The primary key of the artifact to delete</param>
        /// <exception cref="SoapException">An error with the name: OptimisticConcurrencyException</exception>
        /// <exception cref="SoapException">An error with the name: SessionNotAuthenticated, NotConnectedToProject, AuthorizationViolation or ItemNotBelongToProject</exception>
		public void Task_Delete(RemoteCredentials credentials, int projectId, int taskId)
		{
            const string METHOD_NAME = "Task_Delete";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are connected to the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure authorized to delete tasks
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
			{
                TaskManager taskManager = new TaskManager();

                //To make sure the task belongs to project
                Task task = taskManager.RetrieveById(taskId, false);
                // Delete permission applies to the supplied project, so the task must belong to
                // that project before it is marked deleted.
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Mark the task as deleted
                taskManager.MarkAsDeleted(projectId, taskId, userId);
			}
			catch(OptimisticConcurrencyException exception)
			{
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, exception.Message);
				throw ConvertExceptions(exception);
			}
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, "Unable to locate requested task");
                Logger.Flush();
            }
		}

        /// <summary>
        /// Creates a new task in the system
        /// </summary>
        /// <param name="credentials">Object containing login session id and project id.</param>
        /// <param name="remoteTask">The artifact to create</param>
        /// <returns>The populated artifact</returns>
        /// <exception cref="SoapException">An error with the name: DataObjectPrimaryKeyNotNull, SessionNotAuthenticated, NotConnectedToProject, AuthorizationViolation</exception>
        public RemoteTask Task_Create(RemoteCredentials credentials, RemoteTask remoteTask)
		{
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_Create");

            //Let's make sure we're not trying to work on an existing item
            if (remoteTask.TaskId != null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TaskIdNotNull);
            }

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            // The project comes from the in-bound object, not from the credentials, and all
            // permission checks below use that value.
            int projectId = remoteTask.ProjectId;

            //Make sure they are connected to the project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_Create");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure authorized to create tasks
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_Create");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTasks);
            }

            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            remoteTask.ProjectId = projectId;

            //If the creator is specified, set it. Otherwise set it to the current user.
            int creatorId = userId;
            // A client may create the task on behalf of another user by sending CreatorId. The
            // user from the credentials is still passed separately as the acting user.
            if (remoteTask.CreatorId != null)
            {
                creatorId = remoteTask.CreatorId.Value;
            }

            //Check the custom property values before the task is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteTask, projectId, Artifact.ArtifactTypeEnum.Task, 0, projectTemplateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            //Insert the new artifact
            TaskManager taskManager = new TaskManager();
			// The custom property values were checked above, before the insert. TaskStatusId is
			// cast straight to Task.TaskStatusEnum, so the client must send an id that matches one
			// of the enum's values.
			remoteTask.TaskId = taskManager.Insert(projectId, creatorId, (Task.TaskStatusEnum)remoteTask.TaskStatusId, remoteTask.TaskTypeId, remoteTask.TaskFolderId, remoteTask.RequirementId, remoteTask.ReleaseId, remoteTask.OwnerId, remoteTask.TaskPriorityId, remoteTask.Name, remoteTask.Description, remoteTask.StartDate, remoteTask.EndDate, remoteTask.EstimatedEffort, remoteTask.ActualEffort, remoteTask.RemainingEffort, userId, true, remoteTask.RiskId);

            //Insert the custom properties if needed
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            Dictionary<string, string> validationMessages = null;
            ArtifactCustomProperty artifactCustomProperty = null;
            validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTask, remoteTask.ProjectId, Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, projectTemplateId);
            // A non-empty message dictionary becomes a validation fault. Nothing is caught in this
            // method, so the fault goes back to the client unchanged.
            if (validationMessages != null && validationMessages.Count > 0)
            {
                throw CreateValidationException(validationMessages);
            }
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            // The creation notification goes out only after the custom properties are saved, so it
            // can include them. Unlike in Task_Update, an exception here is not caught and reaches
            // the caller.
            taskManager.SendCreationNotification(remoteTask.TaskId.Value, artifactCustomProperty);

			return remoteTask;
		}

        /// <summary>
        /// Returns all comments associated with the specified Task
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <param name="projectId">The id of the project the comments belongs to.</param>
        /// <param name="TaskId">The id of the Task</param>
        /// <returns>List of remoteComment objects</returns>
        /// <exception cref="SoapException">An error with the name: SessionNotAuthenticated, NotConnectedToProject or AuthorizationViolation</exception>
        public List<RemoteComment> Task_RetrieveComments(RemoteCredentials credentials, int projectId, int TaskId)
        {
            List<RemoteComment> remoteComments = new List<RemoteComment>();
            // A TaskId of zero or less returns an empty list without calling CommentRetrieve. That
            // means no credential or permission check runs for such ids.
            if (TaskId > 0)
            {
                remoteComments = CommentRetrieve(credentials, projectId, TaskId, Artifact.ArtifactTypeEnum.Task);
            }
            return remoteComments;
        }

        /// <summary>
        /// Adds a comment to an existing TaskId
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <param name="projectId">The id of the project the comment belongs to.</param>
        /// <param name="remoteComment">The comment to create</param>
        /// <returns>The populated comment</returns> 
        /// <exception cref="SoapException">An error with the name: SessionNotAuthenticated, NotConnectedToProject or AuthorizationViolation</exception>
        public RemoteComment Task_CreateComment(RemoteCredentials credentials, int projectId, RemoteComment remoteComment)
        {
            //Get artifact data first
            RemoteComment postedComment = CreateComment(credentials, projectId, remoteComment, Artifact.ArtifactTypeEnum.Task);

            //Next we need to send notifications
            int TaskId = -1;
            // Failures while loading the task or sending mail are logged and swallowed, because
            // the comment has already been stored. TaskId stays at -1 in the log message when the
            // retrieval itself fails.
            try
            {
                Task task = new TaskManager().RetrieveById(remoteComment.ArtifactId, true);
                TaskId = task.TaskId;

                if (task != null)
                {
                    NotificationManager notificationManager = new NotificationManager();
                    // The comment text is passed so the notification can carry it. Null stands in
                    // for the custom property values.
                    notificationManager.SendNotificationForArtifact(task, null, remoteComment.Text);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_CreateComment()", exception, "Sending message for Task #" + TaskId + ".");
            }

            return postedComment;
        }

        /// <summary>
        /// Retrieves the list of statuses that can be assigned to tasks
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <returns>See description</returns>
        /// <exception cref="SoapException">An error with the name: SessionNotAuthenticated, NotConnectedToProject or AuthorizationViolation</exception>
        public List<RemoteTaskStatus> Task_RetrieveStatuses(RemoteCredentials credentials)
        {
            const string METHOD_NAME = "Task_RetrieveStatuses";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);

            // Statuses are not scoped to a project or template, so any authenticated session may
            // read them without a project check.
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            TaskManager taskManager = new TaskManager();
            try
            {
                //Get the DataSet
                List<DataModel.TaskStatus> taskStatuses = taskManager.RetrieveStatuses();

                //Next we need to replace with the local nullable data types
                List<RemoteTaskStatus> remoteTaskStatuses = new List<RemoteTaskStatus>();
                foreach (DataModel.TaskStatus taskStatus in taskStatuses)
                {
                    RemoteTaskStatus remoteTaskStatus = new RemoteTaskStatus();
                    PopulationFunctions.PopulateTaskStatus(remoteTaskStatus, taskStatus);
                    remoteTaskStatuses.Add(remoteTaskStatus);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                return remoteTaskStatuses;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of task types
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <returns>See description</returns>
        /// <exception cref="SoapException">An error with the name: SessionNotAuthenticated, NotConnectedToProject or AuthorizationViolation</exception>
        public List<RemoteTaskType> Task_RetrieveTypes(RemoteCredentials credentials, int projectTemplateId)
        {
            const string METHOD_NAME = "Task_RetrieveTypes";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are connected to the project template
            TemplateManager templateManager = new TemplateManager();
            // Types belong to a project template, so access is checked against the template. A
            // failure raises NotConnectedToProjectTemplate rather than NotConnectedToProject.
            if (!templateManager.IsAuthorizedToViewTemplate(credentials.UserId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            TaskManager taskManager = new TaskManager();
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();

            try
            {
                //Get the DataSet
                List<DataModel.TaskType> taskTypes = taskManager.TaskType_Retrieve(projectTemplateId, true);

                //Next we need to replace with the local nullable data types
                List<RemoteTaskType> remoteTaskTypes = new List<RemoteTaskType>();
                foreach (DataModel.TaskType taskType in taskTypes)
                {
                    RemoteTaskType remoteTaskType = new RemoteTaskType();
                    PopulationFunctions.PopulateTaskType(remoteTaskType, taskType);
                    remoteTaskTypes.Add(remoteTaskType);

                    //Work with the workflow
                    remoteTaskType.WorkflowId = workflowManager.Workflow_GetForTaskType(taskType.TaskTypeId);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                return remoteTaskTypes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of priorities
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <returns>See description</returns>
        /// <exception cref="SoapException">An error with the name: SessionNotAuthenticated, NotConnectedToProject or AuthorizationViolation</exception>
        public List<RemoteTaskPriority> Task_RetrievePriorities(RemoteCredentials credentials, int projectTemplateId)
        {
            const string METHOD_NAME = "Task_RetrievePriorities";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are connected to the project template
            TemplateManager templateManager = new TemplateManager();
            // Priorities are defined per template, so the template view check stands in for a
            // project check.
            if (!templateManager.IsAuthorizedToViewTemplate(credentials.UserId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            TaskManager taskManager = new TaskManager();
            try
            {
                //Get the DataSet
                List<DataModel.TaskPriority> taskPriorities = taskManager.TaskPriority_Retrieve(projectTemplateId, true);

                //Next we need to replace with the local nullable data types
                List<RemoteTaskPriority> remoteTaskPriorities = new List<RemoteTaskPriority>();
                foreach (DataModel.TaskPriority taskPriority in taskPriorities)
                {
                    RemoteTaskPriority remoteTaskPriority = new RemoteTaskPriority();
                    PopulationFunctions.PopulateTaskPriority(remoteTaskPriority, taskPriority);
                    remoteTaskPriorities.Add(remoteTaskPriority);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                return remoteTaskPriorities;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of the current state of the workflow fields given the current state
        /// </summary>
        /// <param name="credentials">Object containing login session id and artifact access privileges in this project.</param>
        /// <param name="projectTemplateId">The ID of the project template</param>
        /// <param name="currentTypeId">The current task type ID</param>
        /// <param name="currentStatusId">The current task status ID</param>
        /// <returns>See description</returns>
        /// <exception cref="SoapException">An error with the name: SessionNotAuthenticated, NotConnectedToProject or AuthorizationViolation</exception>
        public List<RemoteWorkflowField> Task_RetrieveWorkflowFields(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            // This method logs no entering event, only the exit on a failed check.
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure they are connected to the project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(credentials.UserId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Task_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            List<RemoteWorkflowField> remoteWorkflowFields = new List<RemoteWorkflowField>();
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();

            //First get the workflow based on the task type
            int workflowId = workflowManager.Workflow_GetForTaskType(currentTypeId);

            //Then the workflow fields given the workflow and the current status
            List<TaskWorkflowField> workflowFields = workflowManager.Workflow_RetrieveFieldStates(workflowId, currentStatusId);
            foreach (TaskWorkflowField workflowField in workflowFields)
            {
                //Populate the remote field object
                RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, workflowField);
                remoteWorkflowFields.Add(remoteWorkflowField);
            }

            return remoteWorkflowFields;
        }
	}
}
