using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ServiceModel.Web;
using System.Net;
using System.Data;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using TST = Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Resources;

namespace Branonor.ElsaLix.Web.Services.v6_0
{


    /// <summary>
    /// Implements the task portions of the WCF Service
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Deletes a task after four gates in a fixed order: a valid ticket, a resolved user id,
        /// membership of the project, then Delete/Edit/View permission on tasks. A failure at any
        /// gate ends the call before the task is loaded.
        /// </summary>
        public void Task_Delete(string project_id, string task_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Delete";
            Logger.LogEnteringEvent(METHOD);

            //Make sure we have a valid authentication ticket
            if (!IsAuthenticated)
            {
                // Exit logging and the flush happen before each throw, because the throw leaves
                // the method and skips any later logging.
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user id
            int? authUserId = AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Both ids come from the URL as strings. They are converted only after authentication,
            // so an unauthenticated caller gets 401 whatever the ids are.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");

            //First make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the full list of the user's projects. This gives a
            // clearer "not authorized for project" message before the finer permission check runs.
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(authUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is an authorized member of the correct project and has permissions to delete the artifact (VIEW, ADD, EDIT, DELETE)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.DeleteEditView))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            //Handle any exceptions
            try
            {
                // Everything that touches the task sits inside the try. A missing task turns into
                // 404 and a concurrency clash goes through ConvertExceptions.
                TaskManager taskManager = new TaskManager();
                //Make sure that it belongs to the project
                if (taskManager.RetrieveById(taskId, false).ProjectId != projectId)
                {
                    // This fault is thrown inside the try block. It reaches the client unchanged
                    // unless it matches one of the two exception types caught below.
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }
                // The project id and the acting user are both passed along with the task id. The
                // deletion is recorded against the caller.
                taskManager.MarkAsDeleted(projectId, taskId, authUserId.Value);
            }
            catch (OptimisticConcurrencyException exception)
            {
                // A concurrency conflict is only logged as a warning, because it comes from
                // competing edits and not from a server failure.
                Logger.LogWarningEvent(METHOD, exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD, Messages.Services_TaskNotFound, "Application");
                Logger.Flush();
                // An unknown task id is reported as 404 and not as an authorization error.
                throw new WebFaultException<string>(Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Returns the comments on a task. A task id of zero or below gives an empty list and does
        /// not raise an error.
        /// </summary>
        public List<RemoteComment> Task_RetrieveComments(string project_id, string task_id)
        {
            List<RemoteComment> remoteComments = new List<RemoteComment>();

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");
            // Guards the lookup so that a non-positive id never reaches commentRetrieve.
            if (taskId > 0)
            {
                remoteComments = commentRetrieve(projectId, taskId, Artifact.ArtifactTypeEnum.Task);
            }
            return remoteComments;
        }

        /// <summary>
        /// Adds a comment to a task and then notifies followers. The created comment is returned
        /// even when the notification fails.
        /// </summary>
        public RemoteComment Task_CreateComment(string project_id, string task_id, RemoteComment remoteComment)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_CreateComment";

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");

            //Ensure that the IDs are correct
            if (remoteComment.ArtifactId < 1 && taskId > 0)
            {
                remoteComment.ArtifactId = taskId;
            }

            //Create the comment
            RemoteComment returnComment =  createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.Task);

            //Now we also need to send out a notification for this item, since comments are not supported by the core notification mechanism
            //Needs to be wrapped in a try/catch block in case there are problems
            try
            {
                // The task to notify is looked up by the comment's ArtifactId, not by the URL id.
                // The task that gets notified is therefore always the one that was commented on.
                TST.Task taskToNotify = new TaskManager().RetrieveById(remoteComment.ArtifactId, false);
                // Only a loaded task with a positive id triggers a notification.
                if (taskToNotify.TaskId > 0)
                {
                    // The comment text is passed as the notification body, because the core
                    // notification mechanism does not cover comments.
                    new NotificationManager().SendNotificationForArtifact(taskToNotify, null, remoteComment.Text, null);
                }
            }
            catch (Exception exception)
            {
                // Any notification error is logged and swallowed. The comment has already been
                // saved and must still be returned to the caller.
                Logger.LogErrorEvent(METHOD + "()", exception, "Sending message for Task #" + remoteComment.ArtifactId + ".", "Application");
            }

            return returnComment;
        }

        /// <summary>
        /// Lists task statuses for a caller who may view the template.
        /// </summary>
        public List<RemoteTaskStatus> Task_RetrieveStatuses(string project_template_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveStatuses";

            //Make sure we have a valid authentication ticket
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user id
            int? authUserId = AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int templateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            //First make sure the user is a member of the template.
            TemplateManager templateManager = new TemplateManager();
            // Access is decided by the template, not by a project, because statuses, priorities
            // and types belong to templates.
            if (!templateManager.IsAuthorizedToViewTemplate(authUserId.Value, templateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, templateId), HttpStatusCode.Unauthorized);
            }

            //Get the data
            TaskManager taskManager = new TaskManager();
            try
            {
                // The status list is fetched without the template id, so every template gets the
                // same statuses.
                List<TST.TaskStatus> taskStatuses = taskManager.RetrieveStatuses();
                List<RemoteTaskStatus> returnValues = new List<RemoteTaskStatus>();
                foreach (TST.TaskStatus status in taskStatuses)
                {
                    RemoteTaskStatus remoteStatus = new RemoteTaskStatus();
                    PopulationFunctions.PopulateTaskStatus(remoteStatus, status);
                    returnValues.Add(remoteStatus);
                }
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return returnValues;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                // Unexpected errors are logged in full and then mapped to a web fault by
                // ConvertExceptions.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Lists the active task priorities of a template.
        /// </summary>
        public List<RemoteTaskPriority> Task_RetrievePriorities(string project_template_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrievePriorities";
            Logger.LogEnteringEvent(METHOD);

            //Make sure we have a valid authentication ticket
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user id
            int? authUserId = AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int templateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            //First make sure the user is a member of the template.
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(authUserId.Value, templateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, templateId), HttpStatusCode.Unauthorized);
            }

            //Get the data -- we don't want deleted entries
            TaskManager taskManager = new TaskManager();
            try
            {
                List<TST.TaskPriority> taskPriorities = taskManager.TaskPriority_Retrieve(templateId, true);
                List<RemoteTaskPriority> returnValues = new List<RemoteTaskPriority>();
                foreach (TST.TaskPriority priority in taskPriorities)
                {
                    RemoteTaskPriority remotePriority = new RemoteTaskPriority();
                    PopulationFunctions.PopulateTaskPriority(remotePriority, priority);
                    returnValues.Add(remotePriority);
                }
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return returnValues;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Lists the active task types of a template, each carrying the id of its workflow.
        /// </summary>
        public List<RemoteTaskType> Task_RetrieveTypes(string project_template_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveTypes";

            //Make sure we have a valid authentication ticket
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user id
            int? authUserId = AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int templateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            //First make sure the user is a member of the template.
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(authUserId.Value, templateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, templateId), HttpStatusCode.Unauthorized);
            }

            //Get the data -- we don't want deleted entries
            TaskManager taskManager = new TaskManager();
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();
            try
            {
                List<TST.TaskType> taskTypes = taskManager.TaskType_Retrieve(templateId, true);
                List<RemoteTaskType> returnValues = new List<RemoteTaskType>();
                foreach (TST.TaskType taskType in taskTypes)
                {
                    RemoteTaskType remoteTaskType = new RemoteTaskType();
                    PopulationFunctions.PopulateTaskType(remoteTaskType, taskType);
                    returnValues.Add(remoteTaskType);

                    //Add the workflow ID since it is not in the main entity object
                    remoteTaskType.WorkflowId = workflowManager.Workflow_GetForTaskType(taskType.TaskTypeId);
                }
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                return returnValues;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the workflow transitions open to the caller from a given status. These depend on
        /// the task type, the caller's project role, and whether the caller created or owns the
        /// task.
        /// </summary>
        public List<RemoteWorkflowTransition> Task_RetrieveWorkflowTransitions(string project_id, string task_type_id, string task_status_id, string is_creator, string is_owner)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveWorkflowTransitions";

            //Make sure we have a valid authentication ticket
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user id
            int? authUserId = AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskTypeId = RestUtils.ConvertToInt32(task_type_id, "task_type_id");
            int taskStatusId = RestUtils.ConvertToInt32(task_status_id, "task_status_id");
            // is_creator and is_owner are taken from the caller as stated. They are not checked
            // against any task here.
            bool isCreator = RestUtils.ConvertToBoolean(is_creator, "is_creator");
            bool isOwner = RestUtils.ConvertToBoolean(is_owner, "is_owner");

            //First make sure the user is a member of that project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(authUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is an authorized member of the correct project and has permissions to view content (VIEW, ADD, EDIT)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.AddEditView))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            List<RemoteWorkflowTransition> returnValues = new List<RemoteWorkflowTransition>();

            //Next we need to get the user's project role for this project
            int projectRoleId = projectManager.RetrieveUserMembershipById(projectId, authUserId.Value).ProjectRoleId;

            //Get the results from the database for these IDs, roleID, creator and owner
            TaskWorkflowManager taskWorkflowManager = new TaskWorkflowManager();
            // The workflow is found from the task type alone. A task type id from another template
            // still resolves to that template's workflow.
            int taskWorkflowId = taskWorkflowManager.Workflow_GetForTaskType(taskTypeId);
            // The role, creator and owner flags filter the transitions. The same status can
            // therefore give different lists to different users.
            List<TaskWorkflowTransition> workflowTransitions = taskWorkflowManager.WorkflowTransition_RetrieveByInputStatus(taskWorkflowId, taskStatusId, projectRoleId, isCreator, isOwner);

            //Populate the returned dataset
            foreach (TaskWorkflowTransition workflowTransition in workflowTransitions)
            {
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                returnValues.Add(remoteWorkflowTransition);
            }
            return returnValues;
        }

        /// <summary>
        /// Returns the field states (such as hidden, required or inactive) that the workflow sets
        /// for a task type at a given status.
        /// </summary>
        public List<RemoteWorkflowField> Task_RetrieveWorkflowFields(string project_template_id, string task_type_id, string task_status_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveWorkflowFields";

            //Make sure we have a valid authentication ticket
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user id
            int? authUserId = AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int templateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int taskTypeId = RestUtils.ConvertToInt32(task_type_id, "task_type_id");
            int taskStatusId = RestUtils.ConvertToInt32(task_status_id, "task_status_id");

            //First make sure the user is a member of the template.
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(authUserId.Value, templateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, templateId), HttpStatusCode.Unauthorized);
            }

            List<RemoteWorkflowField> returnValues = new List<RemoteWorkflowField>();

            //Get the results from the database for these IDs
            TaskWorkflowManager taskWorkflowManager = new TaskWorkflowManager();
            // The workflow comes from the task type. The template id is used only for the access
            // check.
            int taskWorkflowId = taskWorkflowManager.Workflow_GetForTaskType(taskTypeId);
            List<TaskWorkflowField> workflowFields = taskWorkflowManager.Workflow_RetrieveFieldStates(taskWorkflowId, taskStatusId);

            //Populate the returned dataset
            foreach (TaskWorkflowField workflowField in workflowFields)
            {
                RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, workflowField);
                returnValues.Add(remoteWorkflowField);
            }
            return returnValues;
        }

        /// <summary>
        /// Returns the custom-property states that the workflow sets for a task type at a given
        /// status.
        /// </summary>
        public List<RemoteWorkflowCustomProperty> Task_RetrieveWorkflowCustomProperties(string project_template_id, string task_type_id, string task_status_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveWorkflowCustomProperties";

            //Make sure we have a valid authentication ticket
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user id
            int? authUserId = AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int templateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int taskTypeId = RestUtils.ConvertToInt32(task_type_id, "task_type_id");
            int taskStatusId = RestUtils.ConvertToInt32(task_status_id, "task_status_id");

            //First make sure the user is a member of the template.
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(authUserId.Value, templateId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, templateId), HttpStatusCode.Unauthorized);
            }

            List<RemoteWorkflowCustomProperty> returnValues = new List<RemoteWorkflowCustomProperty>();

            //Get the results from the database for these IDs
            TaskWorkflowManager taskWorkflowManager = new TaskWorkflowManager();
            // As with fields, the workflow is found from the task type, and the template id only
            // controls access.
            int taskWorkflowId = taskWorkflowManager.Workflow_GetForTaskType(taskTypeId);
            List<TaskWorkflowCustomProperty> workflowCustomProperties = taskWorkflowManager.Workflow_RetrieveCustomPropertyStates(taskWorkflowId, taskStatusId);

            //Populate the returned dataset
            foreach (TaskWorkflowCustomProperty workflowCustomProperty in workflowCustomProperties)
            {
                RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty);
                returnValues.Add(remoteWorkflowCustomProperty);
            }
            return returnValues;
        }

        /// <summary>
        /// Creates a task folder in the project given in the URL and returns the request object
        /// with its new id filled in.
        /// </summary>
        public RemoteTaskFolder Task_CreateFolder(string project_id, RemoteTaskFolder remoteTaskFolder)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_CreateFolder";
            Logger.LogEnteringEvent(METHOD);

            //Make sure the id is null since it's a create
            if (remoteTaskFolder.TaskFolderId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TaskIdNotNull);
            }

            //Make sure we have a valid authentication ticket
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user id
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The user id is read once here after the check, so later code uses a plain int.
            int authUserId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First make sure the user is a member of that project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(authUserId);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Then make sure the user is an authorized member of the correct project and has permissions to create (VIEW, ADD)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.AddView))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedCreateTestFolders, HttpStatusCode.Unauthorized);
            }

            // The project in the URL always replaces any ProjectId in the body, so a folder can
            // only be created in a project the caller was checked against.
            remoteTaskFolder.ProjectId = projectId;

            TaskManager taskManager = new TaskManager();
            // Only the name, project and parent id are passed on, and every other body field is
            // ignored. The new id is written back into the caller's object.
            remoteTaskFolder.TaskFolderId = taskManager.TaskFolder_Create(remoteTaskFolder.Name, remoteTaskFolder.ProjectId, remoteTaskFolder.ParentTaskFolderId).TaskFolderId;

            //Return the populated task folder
            Logger.LogExitingEvent(METHOD);
            Logger.Flush();
            return remoteTaskFolder;
        }
    }
}
