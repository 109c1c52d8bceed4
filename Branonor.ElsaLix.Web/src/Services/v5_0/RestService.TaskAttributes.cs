#region Using Directives

using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;

#endregion


namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Task Methods

        /// <summary>
        /// Deletes a specific task
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="task_id">The ID of the task</param>
        /// <returns></returns>
        public void Task_Delete(string project_id, string task_id)
        {
            // Every rejection path logs the exit and flushes the logger before throwing. Otherwise
            // the exit entry could be lost when the fault ends the request.
            const string METHOD_NAME = CLASS_NAME + "Task_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // IsAuthenticated alone is not enough. A request can pass it and still have no user
            // ID, and it is rejected the same way with 401.
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Verify project
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");
            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the full list of projects the user belongs to. A
            // project the user is not a member of returns 401 with the project ID in the message,
            // before any permission check.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            // Only concurrency and not-found exceptions are caught. The fault thrown for a task
            // from another project passes out unchanged.
            try
            {
                TaskManager taskManager = new TaskManager();
                //Make sure the task match's the URL
                if (taskManager.RetrieveById(taskId).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Now mark the task as deleted
                taskManager.MarkAsDeleted(projectId, taskId, userId.Value);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Messages.Services_TaskNotFound);
                Logger.Flush();
                // This is the only place in the method that maps to 404. Every other failure
                // before this point returns 401.
                throw new WebFaultException<string>(Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a list of comments attached to a specific task
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="task_id">The ID of the task</param>
        /// <returns>List of comments</returns>
        public List<RemoteComment> Task_RetrieveComments(string project_id, string task_id)
        {
            //First instantiate the container for the comments
            List<RemoteComment> retrievedComments = new List<RemoteComment>();

            // Both IDs are converted even when no comments will be fetched, so a non-numeric value
            // still fails here.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");

            //Then populate it if we are retrieving an existing task (id = 0 means a new one)
            if (taskId > 0)
            {
                retrievedComments = commentRetrieve(projectId, taskId, Artifact.ArtifactTypeEnum.Task);
            }

            return retrievedComments;
        }

        /// <summary>
        /// Creates a new comment on a specific task
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="task_id">The ID of the task</param>
        /// <param name="remoteComment">The comment to create</param>
        /// <returns>The created comment object</returns>
        public RemoteComment Task_CreateComment(string project_id, string task_id, RemoteComment remoteComment)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_CreateComment";
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");

            //Set the artifactId if not already set
            if (remoteComment.ArtifactId < 1 && taskId > 0)
            {
                remoteComment.ArtifactId = taskId;
            }

            //Now do the actual creation.
            RemoteComment retrievedComment = createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.Task);

            //Also send a notification if needed.
            try
            {
                // The notification looks up the task by remoteComment.ArtifactId, not by taskId
                // from the URL, so it follows the same task the comment was attached to.
                Task task = new TaskManager().RetrieveById(remoteComment.ArtifactId);
                // Only a task with a positive ID triggers a notification. Any exception in the
                // lookup or the send is logged and swallowed, so the caller still gets the created
                // comment.
                if (task.TaskId > 0)
                {
                    //Send the notification
                    NotificationManager notificationManager = new NotificationManager();
                    // The two nulls are passed as given. Only the comment text goes into the
                    // notification.
                    notificationManager.SendNotificationForArtifact(task, null, remoteComment.Text, null);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME + "()", exception, "Sending message for Task #" + remoteComment.ArtifactId + ".");
            }

            return retrievedComment;
        }

        /// <summary>
        /// Retrieves a list of the available task statuses
        /// </summary>
        /// <param name="project_id">The project to retrieve task statuses from</param>
        /// <returns>Array of object representing the task statuses</returns>
        public List<RemoteTaskStatus> Task_RetrieveStatuses(string project_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveStatuses";
            //Make sure we have a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Now retrieve the list of task statuses and populate the remote objects
            TaskManager taskManager = new TaskManager();
            try
            {
                // The status list takes no project or template argument. project_id is used here
                // only for the membership and permission checks.
                List<TaskStatus> taskStatuses = taskManager.RetrieveStatuses();

                List<RemoteTaskStatus> remoteTaskStatuses = new List<RemoteTaskStatus>();
                foreach (TaskStatus taskStatus in taskStatuses)
                {
                    RemoteTaskStatus remoteTaskStatus = new RemoteTaskStatus();
                    PopulationFunctions.PopulateTaskStatus(remoteTaskStatus, taskStatus);
                    remoteTaskStatuses.Add(remoteTaskStatus);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTaskStatuses;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of the available task types
        /// </summary>
        /// <param name="project_id">The project to retrieve task types from</param>
        /// <returns>Array of object representing the task types</returns>
        public List<RemoteTaskType> Task_RetrieveTypes(string project_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveTypes";
            //Make sure we have a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Now retrieve the list of task types and populate the remote objects
            TaskManager taskManager = new TaskManager();
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();
            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                // Task types belong to the project's template, not to the project itself. Two
                // projects sharing a template get the same list.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                // The second argument is passed as true. Its meaning is defined by
                // TaskType_Retrieve.
                List<TaskType> taskTypes = taskManager.TaskType_Retrieve(projectTemplateId, true);

                List<RemoteTaskType> remoteTaskTypes = new List<RemoteTaskType>();
                foreach (TaskType taskType in taskTypes)
                {
                    RemoteTaskType remoteTaskType = new RemoteTaskType();
                    PopulationFunctions.PopulateTaskType(remoteTaskType, taskType);
                    remoteTaskTypes.Add(remoteTaskType);

                    //Also need to add in the workflow for every type
                    remoteTaskType.WorkflowId = workflowManager.Workflow_GetForTaskType(taskType.TaskTypeId);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTaskTypes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of the available values when transitioning to a new status in a workflow
        /// </summary>
        /// <param name="project_id">The project to retrieve task types from</param>
        /// <param name="task_type_id">The id of the task type</param>
        /// <param name="task_status_id">The id of the input status</param>
        /// <param name="is_creator">Is the current user (or anonymous) the creator of the task</param>
        /// <param name="is_owner">Is the current user (or anonymous) owner of the task</param>
        /// <returns>Array of object representing the allowed workflow transitions</returns>
        public List<RemoteWorkflowTransition> Task_RetrieveWorkflowTransitions(string project_id, string task_type_id, string task_status_id, string is_creator, string is_owner)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveWorkflowTransitions";
            //Make sure we have a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // All IDs and flags are converted before the membership check, so malformed input
            // fails on conversion first, whatever the caller's access.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskTypeId = RestUtils.ConvertToInt32(task_type_id, "task_type_id");
            int taskStatusId = RestUtils.ConvertToInt32(task_status_id, "task_status_id");
            // isCreator and isOwner come from the caller rather than from a lookup of the task.
            // They are passed straight to the transition filter together with the caller's role.
            bool isCreator = RestUtils.ConvertToBoolean(is_creator, "is_creator");
            bool isOwner = RestUtils.ConvertToBoolean(is_owner, "is_owner");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            // The list is filled in the order the workflow manager returns transitions. It stays
            // empty when none apply.
            List<RemoteWorkflowTransition> remoteWorkflowTransitions = new List<RemoteWorkflowTransition>();

            // The role comes from the caller's membership in this project.
            // RetrieveUserMembershipById is reached only after RetrieveForUser has listed this
            // project for the user.
            int roleId = projectManager.RetrieveUserMembershipById(projectId, userId.Value).ProjectRoleId;
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();
            // Transitions are looked up through the workflow tied to the task type, not through
            // the project. The given status is the input status of each transition.
            int workflowId = workflowManager.Workflow_GetForTaskType(taskTypeId);

            //Now retrieve the workflow transitions
            List<TaskWorkflowTransition> workflowTransitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, taskStatusId, roleId, isCreator, isOwner);

            //Now populate the list of remote objects
            foreach (TaskWorkflowTransition workflowTransition in workflowTransitions)
            {
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                remoteWorkflowTransitions.Add(remoteWorkflowTransition);
            }
            return remoteWorkflowTransitions;
        }

        /// <summary>
        /// Retrieves a list of the available fields with workflow states
        /// </summary>
        /// <param name="project_id">The project to retrieve task types from</param>
        /// <param name="task_type_id">The id of the task type</param>
        /// <param name="task_status_id">The id of the input status</param>
        /// <returns>Array of object representing the workflow field states</returns>
        public List<RemoteWorkflowField> Task_RetrieveWorkflowFields(string project_id, string task_type_id, string task_status_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveWorkflowFields";
            //Make sure we have a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskTypeId = RestUtils.ConvertToInt32(task_type_id, "task_type_id");
            int taskStatusId = RestUtils.ConvertToInt32(task_status_id, "task_status_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            // Field states are built one to one from the workflow manager's result, in the same
            // order.
            List<RemoteWorkflowField> remoteWorkflowFields = new List<RemoteWorkflowField>();

            //Now retrieve the workflow field states
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();
            // Field states depend only on the task type's workflow and the given status. User
            // role, creator and owner play no part here, unlike transitions.
            int workflowId = workflowManager.Workflow_GetForTaskType(taskTypeId);
            // An empty result gives an empty list, not an error.
            List<TaskWorkflowField> workflowFields = workflowManager.Workflow_RetrieveFieldStates(workflowId, taskStatusId);

            //Now populate the list of remote objects
            foreach (TaskWorkflowField workflowField in workflowFields)
            {
                RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, workflowField);
                remoteWorkflowFields.Add(remoteWorkflowField);
            }

            return remoteWorkflowFields;
        }

        /// <summary>
        /// Retrieves a list of the available custom properties for a particular workflow and status
        /// </summary>
        /// <param name="project_id">The project to retrieve task types from</param>
        /// <param name="task_type_id">The id of the task type</param>
        /// <param name="task_status_id">The id of the input status</param>
        /// <returns>Array of object representing the workflow custom property states</returns>
        public List<RemoteWorkflowCustomProperty> Task_RetrieveWorkflowCustomProperties(string project_id, string task_type_id, string task_status_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveWorkflowCustomProperties";
            //Make sure we have a valid user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskTypeId = RestUtils.ConvertToInt32(task_type_id, "task_type_id");
            int taskStatusId = RestUtils.ConvertToInt32(task_status_id, "task_status_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we have permission
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            // Custom property states are built one to one, in the order returned.
            List<RemoteWorkflowCustomProperty> remoteWorkflowCustomProperties = new List<RemoteWorkflowCustomProperty>();

            //Now retrieve the workflow custom properties
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();
            // As with field states, the workflow comes from the task type and the states from the
            // given status. The caller's role is not used.
            int workflowId = workflowManager.Workflow_GetForTaskType(taskTypeId);
            List<TaskWorkflowCustomProperty> workflowCustomProperties = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, taskStatusId);

            //Now populate the list of remote objects
            foreach (TaskWorkflowCustomProperty workflowCustomProperty in workflowCustomProperties)
            {
                RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty);
                remoteWorkflowCustomProperties.Add(remoteWorkflowCustomProperty);
            }

            return remoteWorkflowCustomProperties;
        }

        #endregion
    }
}
