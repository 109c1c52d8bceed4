/*
 * Exposes task operations on the v5.0 SOAP service: update, delete, create, comments, and lookups
 * of statuses, types and workflow data. Every method except the two comment methods follows the
 * same gate sequence before doing work: authenticated session, connected project, then a role
 * permission for the Task artifact type. Writes load the project template id first, because the
 * field updates, custom property handling and type lookups are all keyed by it. Domain exceptions
 * from the managers are logged as warnings and turned into faults by ConvertExceptions, while
 * notification failures are only logged so that an already saved change is not reported as failed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService, IService
    {
        /// <summary>
        /// Applies a remote task's scalar fields and custom properties to an existing task in the
        /// caller's current project, saves both, then sends change notifications. A missing TaskId
        /// is rejected before any session check, so such a call fails with ArgumentMissing even
        /// when the session is unauthenticated.
        /// </summary>
        public void Task_Update(Web.Services.v5_0.DataObjects.RemoteTask remoteTask)
        {
            const string METHOD_NAME = "Task_Update";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            if (!remoteTask.TaskId.HasValue)
            {
                // Each guard logs the exit event and flushes the logger before throwing, because
                // the fault leaves the method without reaching any later logging.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            // Modify permission is required; a null permission set counts the same as a missing
            // role entry, so both produce AuthorizationViolation.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, (int)DataModel.ProjectGroup.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTasks);
            }

            try
            {
                //Get the current project template
                TemplateManager templateManager = new TemplateManager();
                // The template id ties the update to the project's own types, priorities and
                // custom property definitions, and is passed to both update helpers below.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the task we are updating
                TaskManager taskManager = new TaskManager();
                CustomPropertyManager customPropManager = new CustomPropertyManager();
                DataModel.Task task = taskManager.RetrieveById(remoteTask.TaskId.Value);
                // The custom property row is loaded for the same task id, so the helper below
                // edits the existing values rather than building a new set.
                DataModel.ArtifactCustomProperty ac = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTask.TaskId.Value, DataModel.Artifact.ArtifactTypeEnum.Task, true);

                //Make sure task belongs to take project. If it does not, throw an exception.
                if (task.ProjectId != projectId)
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);


                //Set the task properties to the scalar properties passed in
                DataObjects.UpdateFunctions.UpdateTaskData(projectTemplateId, task, remoteTask);

                //Set the custom properties
                Dictionary<string, string> validationMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref ac, remoteTask, projectId, DataModel.Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, projectTemplateId);
                // All custom property errors are gathered into one dictionary and thrown together,
                // so nothing is saved if any single value fails validation.
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    //Create a validation exception object to be thrown.
                    throw CreateValidationException(validationMessages);
                }

                //Need to take a snapshot of the changes in order to do notification processing later once we have made and committed them
                DataModel.Artifact artifactBeforeUpdate = task.Clone();
                // The clones are taken after the new values are applied in memory but before
                // either save runs, and they are what the notification manager receives
                // afterwards.
                DataModel.ArtifactCustomProperty artifactCustomPropertyBeforeUpdate = ac.Clone();

                //Save the changes
                taskManager.Update(task, userId);
                // The task row is saved before its custom properties; if the task save throws, for
                // example on a concurrency conflict, the custom properties are not written.
                customPropManager.ArtifactCustomProperty_Save(ac, userId);

                try
                {
                    //Compute any notifications that need to be send
                    NotificationManager notificationManager = new NotificationManager();
                    // This runs only after both saves have succeeded, so any exception raised here
                    // cannot undo the update.
                    notificationManager.SendNotificationForArtifact(artifactBeforeUpdate, artifactCustomPropertyBeforeUpdate);
                }
                catch (Exception exception)
                {
                    // A notification failure is logged with the task number and then ignored, so
                    // the caller still sees a successful update.
                    Logger.LogErrorEvent("Task_Update", exception, "Sending message for Task #" + task.TaskId + ".");
                }
            }
            catch (DataValidationException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception.Message);
                // Validation and concurrency errors are logged as warnings, not errors, and then
                // rethrown as service faults through ConvertExceptions.
                throw ConvertExceptions(exception);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException exception)
            {
                // A task id that does not resolve ends up here, and the caller receives the
                // converted not-found fault.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, "Unable to locate requested task");
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Marks a task in the caller's current project as deleted after checking the session, the
        /// project connection and the Delete permission on tasks.
        /// </summary>
        public void Task_Delete(int taskId)
        {
            const string METHOD_NAME = "Task_Delete";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            // Delete permission is checked separately from Modify, so a role may be able to edit
            // tasks yet still be refused here.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, (int)DataModel.ProjectGroup.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                //Get the task
                TaskManager taskManager = new TaskManager();
                // The task is loaded first so that its project can be compared with the connected
                // project, which stops a caller from deleting a task in another project by passing
                // its id.
                DataModel.Task task = taskManager.RetrieveById(taskId);

                //Make sure task belongs to take project. If it does not, throw an exception.
                if (task.ProjectId != projectId)
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);

                //Perform the deletion
                taskManager.MarkAsDeleted(projectId, taskId, userId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                // Unlike Task_Update, this handler does not rethrow, so asking to delete a task
                // that cannot be found is logged and then returns normally.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, "Unable to locate requested task");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Inserts a new task into the caller's current project and returns the same remote object
        /// with its new TaskId filled in. A TaskId supplied by the caller is rejected, because the
        /// id must come from the insert.
        /// </summary>
        public Web.Services.v5_0.DataObjects.RemoteTask Task_Create(Web.Services.v5_0.DataObjects.RemoteTask remoteTask)
        {
            const string METHOD_NAME = "Task_Create";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            if (remoteTask.TaskId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TaskIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, (int)DataModel.ProjectGroup.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTasks);
            }

            //Get the current project template
            TemplateManager templateManager = new TemplateManager();
            // The template id is needed both for the legacy id conversion and for both passes of
            // custom property validation.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Force the tasks to be the current project
            remoteTask.ProjectId = projectId;

            //Set the creator as the logged on user unless the caller supplied their own
            int creatorId = userId;
            // A caller-supplied CreatorId takes precedence; when it is null, the authenticated
            // user becomes the creator. Either way, userId is still passed separately as the last
            // Insert argument.
            if (remoteTask.CreatorId != null)
            {
                creatorId = remoteTask.CreatorId.Value;
            }

            //If we have one of our legacy Priority or Type ids from v4.2/v4.3, need to convert them to the track-specific value
            if ((remoteTask.TaskPriorityId >= 1 && remoteTask.TaskPriorityId <= 4)
                || (remoteTask.TaskTypeId >= 1 && remoteTask.TaskTypeId <= 5))
            {
                // The conversion runs when either id falls in its legacy range. For example, a
                // priority of 3 or a type of 5 triggers it, while a priority of 5 together with a
                // type of 6 does not.
                DataObjects.UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteTask);
            }

            //Check the custom property values before the task is inserted
            DataModel.ArtifactCustomProperty checkedCustomProperty = null;
            // This first pass passes artifact id 0 because the task has no id yet, and it lets bad
            // custom property values be rejected before any row is inserted.
            Dictionary<string, string> preInsertMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteTask, projectId, DataModel.Artifact.ArtifactTypeEnum.Task, 0, projectTemplateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            //Update using the manager object
            TaskManager taskManager = new TaskManager();
            // Status is cast to TaskStatusEnum, and the id returned by Insert is written back onto
            // remoteTask so that the later custom property calls and the return value carry it.
            remoteTask.TaskId = taskManager.Insert(
                projectId,                                  //Project
                creatorId,                                  //Creator
                (DataModel.Task.TaskStatusEnum)remoteTask.TaskStatusId,  //Status
                remoteTask.TaskTypeId,                      //Type
                remoteTask.TaskFolderId,                    //Folder
                remoteTask.RequirementId,                   //Requirement
                remoteTask.ReleaseId,                       //Release
                remoteTask.OwnerId,                         //Owner
                remoteTask.TaskPriorityId,                  //Priority
                remoteTask.Name,                            //Name
                remoteTask.Description,                     //Description
                remoteTask.StartDate,                       //StartDate
                remoteTask.EndDate,                         //EndDate
                remoteTask.EstimatedEffort,                 //Estimated Effort
                remoteTask.ActualEffort,                    //Actual Effort
                remoteTask.RemainingEffort,                 //Remaining Effort
                userId);

            //Set the custom properties
            CustomPropertyManager customPropManager = new CustomPropertyManager();
            DataModel.ArtifactCustomProperty ac = null;
            // The second pass builds the custom property record against the newly inserted task
            // id, using the ProjectId that was forced onto remoteTask above.
            Dictionary<string, string> validationMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref ac, remoteTask, remoteTask.ProjectId.Value, DataModel.Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, projectTemplateId);
            if (validationMessages != null && validationMessages.Count > 0)
            {
                //Create a validation exception object to be thrown.
                throw CreateValidationException(validationMessages);
            }
            // Custom properties are saved only after the task row exists, because they are keyed
            // by its id.
            customPropManager.ArtifactCustomProperty_Save(ac, userId);

            // The creation notification receives the saved custom property record, so it can
            // include those values as well as the task fields.
            taskManager.SendCreationNotification(remoteTask.TaskId.Value, ac);

            return remoteTask;
        }

        /// <summary>
        /// Returns the comments for one task; an id of zero or below skips the lookup and returns
        /// an empty list instead of calling commentRetrieve.
        /// </summary>
        public List<v5_0.DataObjects.RemoteComment> Task_RetrieveComments(int TaskId)
        {
            List<v5_0.DataObjects.RemoteComment> comments = new List<v5_0.DataObjects.RemoteComment>();
            if (TaskId > 0)
            {
                comments = this.commentRetrieve(TaskId, DataModel.Artifact.ArtifactTypeEnum.Task);
            }
            return comments;
        }

        /// <summary>
        /// Adds a comment to a task through the shared createComment helper, then tries to notify
        /// about the task with the comment text attached.
        /// </summary>
        public v5_0.DataObjects.RemoteComment Task_CreateComment(v5_0.DataObjects.RemoteComment remoteComment)
        {
            //Create the comment first
            v5_0.DataObjects.RemoteComment created = this.createComment(remoteComment, DataModel.Artifact.ArtifactTypeEnum.Task);

            //Now send any notifications for the comment
            int taskId = -1;
            try
            {
                //Compute any notifications that need to be send
                TaskManager taskManager = new TaskManager();
                // The task is loaded with an extra true argument, and its id is copied into taskId
                // only so that the error message below can name it.
                DataModel.Task task = taskManager.RetrieveById(remoteComment.ArtifactId, true);
                taskId = task.TaskId;
                if (task != null)
                {
                    NotificationManager notificationManager = new NotificationManager();
                    // Null is passed in place of a custom property snapshot, and the comment text
                    // is passed as the extra argument, so this notification concerns the comment
                    // rather than a field change.
                    notificationManager.SendNotificationForArtifact(task, null, remoteComment.Text);
                }
            }
            catch (Exception exception)
            {
                // Any failure while loading the task or sending the notification is logged and
                // ignored, so the comment that was already created is still returned.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Task_CreateComment()", exception, "Sending message for Task #" + taskId + ".");
            }

            //Return the created entry
            return created;
        }  

        /// <summary>
        /// Lists every task status, mapped to remote objects, for a caller with Open (view)
        /// permission on tasks.
        /// </summary>
        public List<v5_0.DataObjects.RemoteTaskStatus> Task_RetrieveStatuses()
        {
            const string METHOD_NAME = "Task_RetrieveStatuses";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, (int)DataModel.ProjectGroup.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //retrieve the Task Statuses
            TaskManager taskManager = new TaskManager();

            try
            {
                // No template or project id is passed here, unlike the type lookup below, so the
                // same status list is returned whichever project is connected.
                List<DataModel.TaskStatus> tasks = taskManager.RetrieveStatuses();

                List<v5_0.DataObjects.RemoteTaskStatus> remoteTasks = new List<v5_0.DataObjects.RemoteTaskStatus>();
                foreach (DataModel.TaskStatus task in tasks)
                {
                    v5_0.DataObjects.RemoteTaskStatus remoteTask = new v5_0.DataObjects.RemoteTaskStatus();
                    v5_0.DataObjects.PopulationFunctions.PopulateTaskStatus(remoteTask, task);
                    remoteTasks.Add(remoteTask);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                return remoteTasks;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Lists the task types of the connected project's template, each paired with the id of the
        /// workflow assigned to that type.
        /// </summary>
        public List<v5_0.DataObjects.RemoteTaskType> Task_RetrieveTypes()
        {
            const string METHOD_NAME = "Task_RetrieveTypes";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, (int)DataModel.ProjectGroup.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //retrieve the Task types
            TaskManager taskManager = new TaskManager();
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();

            try
            {
                //Get the current project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                // The types come from the project template, so two projects that share a template
                // receive the same list.
                List<DataModel.TaskType> tasks = taskManager.TaskType_Retrieve(projectTemplateId, true);

                List<v5_0.DataObjects.RemoteTaskType> remoteTasks = new List<v5_0.DataObjects.RemoteTaskType>();
                foreach (DataModel.TaskType task in tasks)
                {
                    v5_0.DataObjects.RemoteTaskType remoteTask = new v5_0.DataObjects.RemoteTaskType();
                    v5_0.DataObjects.PopulationFunctions.PopulateTaskType(remoteTask, task);
                    remoteTasks.Add(remoteTask);
                    // The workflow id is set after the object has been added to the list, and it
                    // still reaches the caller because the list holds that same object.
                    remoteTask.WorkflowId = workflowManager.Workflow_GetForTaskType(task.TaskTypeId);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                return remoteTasks;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the field states of the workflow assigned to the given task type at the given
        /// status, so a client can tell how each field should behave.
        /// </summary>
        public List<v5_0.DataObjects.RemoteWorkflowField> Task_RetrieveWorkflowFields(int currentTypeId, int currentStatusId)
        {
            const string METHOD_NAME = "Task_RetrieveWorkflowFields";

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, (int)DataModel.ProjectGroup.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Create the return list
            List<v5_0.DataObjects.RemoteWorkflowField> remoteWorkflowFields = new List<v5_0.DataObjects.RemoteWorkflowField>();

            //retrieve the transitions
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();

            //First get the workflow Id
            int workflowId = workflowManager.Workflow_GetForTaskType(currentTypeId);

            //Now get all the fields from the workflow that match the status or are independent
            List<DataModel.TaskWorkflowField> workflowFields = workflowManager.Workflow_RetrieveFieldStates(workflowId, currentStatusId);
            // Each workflow field is mapped one to one, so an empty result from the workflow
            // manager gives an empty list, not a fault.
            foreach (DataModel.TaskWorkflowField workflowField in workflowFields)
            {
                v5_0.DataObjects.RemoteWorkflowField remoteWorkflowField = new v5_0.DataObjects.RemoteWorkflowField();
                v5_0.DataObjects.PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, workflowField);
                remoteWorkflowFields.Add(remoteWorkflowField);
            }

            return remoteWorkflowFields;
        }

        /// <summary>
        /// Returns the workflow transitions available from the given type and status, filtered by
        /// the caller's project role and by the creator and owner flags.
        /// </summary>
        public List<Web.Services.v5_0.DataObjects.RemoteWorkflowTransition> Task_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isCreator, bool isOwner)
        {
            const string METHOD_NAME = "Task_RetrieveWorkflowTransitions";

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, (int)DataModel.ProjectGroup.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Create the return list
            List<Web.Services.v5_0.DataObjects.RemoteWorkflowTransition> remoteWorkflowTransitions = new List<Web.Services.v5_0.DataObjects.RemoteWorkflowTransition>();

            //retrieve the transitions
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();

            // The role id comes from the session, but isCreator and isOwner are taken as given by
            // the caller and are not checked against the task here.
            int projectRoleId = ProjectRoleId;

            //First get the workflow Id
            int workflowId = workflowManager.Workflow_GetForTaskType(currentTypeId);

            //Now get all the possible transitions for the workflow and current status, filtered by project role
            List<DataModel.TaskWorkflowTransition> workflowTransitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, currentStatusId, projectRoleId, isCreator, isOwner);
            // Transitions are mapped in the order the workflow manager returns them.
            foreach (DataModel.TaskWorkflowTransition workflowTransition in workflowTransitions)
            {
                v5_0.DataObjects.RemoteWorkflowTransition remoteWorkflowTransition = new v5_0.DataObjects.RemoteWorkflowTransition();
                v5_0.DataObjects.PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                remoteWorkflowTransitions.Add(remoteWorkflowTransition);
            }

            return remoteWorkflowTransitions;
        }

        /// <summary>
        /// Returns the custom property states of the workflow for the given task type at the given
        /// status, following the same steps as Task_RetrieveWorkflowFields.
        /// </summary>
        public List<DataObjects.RemoteWorkflowCustomProperty> Task_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId)
        {
            const string METHOD_NAME = "Task_RetrieveWorkflowCustomProperties";

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Task, (int)DataModel.ProjectGroup.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Create the return list
            List<v5_0.DataObjects.RemoteWorkflowCustomProperty> remoteWorkflowCustomProperties = new List<v5_0.DataObjects.RemoteWorkflowCustomProperty>();

            //retrieve the custom properties
            TaskWorkflowManager workflowManager = new TaskWorkflowManager();

            //First get the workflow Id
            int workflowId = workflowManager.Workflow_GetForTaskType(currentTypeId);

            //Now get all the custom properties from the workflow that match the status or are independent
            List<DataModel.TaskWorkflowCustomProperty> workflowCustomProperties = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, currentStatusId);
            // Each custom property state is mapped one to one into a remote object; the list is
            // returned even when it is empty.
            foreach (DataModel.TaskWorkflowCustomProperty workflowCustomProperty in workflowCustomProperties)
            {
                v5_0.DataObjects.RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new v5_0.DataObjects.RemoteWorkflowCustomProperty();
                v5_0.DataObjects.PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty);
                remoteWorkflowCustomProperties.Add(remoteWorkflowCustomProperty);
            }
            return remoteWorkflowCustomProperties;
        }
    }
}
