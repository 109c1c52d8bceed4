using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Net;

using Newtonsoft.Json;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

using Resources;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// The RestService class exposes application functionality for a specific SpiraTeam project using a RESTful API
    /// </summary>
    /// <remarks>
    /// This class is NOT designed for multi-threaded access to the same instance, however, the REST
    /// calls will all create instances of this for each service call
    /// </remarks>
    public partial class RestService : RestServiceBase
    {
        /// <summary>
        /// Returns the total count of tasks matching the filter criteria specified
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteFilters">List of filter criteria</param>
        /// <returns>Total count</returns>
        public long Task_Count2(string project_id, List<RemoteFilter> remoteFilters)
        {
            // The logged name is "Task_Count", not the method name Task_Count2.
            const string METHOD_NAME = CLASS_NAME + "Task_Count";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if we don't have a valid authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //For the REST service, we always need to re-authentic before each call, since each call creates a new instance of the service class
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);                
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user is actually a member of that project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the list of the user's projects. A project id that
            // does not exist fails the same way as one the user cannot see: 401 with the
            // not-authorized message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);                
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if the user has permissions to view tasks in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);                
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Populate the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now perform the retrieval
            TaskManager taskManager = new TaskManager();
            // The count uses the same filter conversion as Task_Retrieve, so the two stay
            // consistent for paging.
            long totalCount = taskManager.Count(projectId, filters);

            Logger.LogExitingEvent(METHOD_NAME);
            return totalCount;
        }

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
        public List<RemoteTask> Task_Retrieve(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if we don't have a valid authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //For the REST service, we always need to re-authentic before each call, since each call creates a new instance of the service class
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            // Both values are passed straight to the manager. starting_row is one-based, so page 2
            // of size 20 starts at row 21.
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");

            //Verify the sorting
            string sortProperty = String.IsNullOrEmpty(sort_field) ? "CreationDate" : sort_field.Trim();
            // A null sort_direction sorts descending. Any other value except "desc" (in any case)
            // sorts ascending, so "DESC" gives descending and "up" gives ascending.
            bool sortAscending = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            //Verify that the user is actually a member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if the user has permissions to view tasks in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Get the template, since we need it to work out custom properties
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Populate the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now perform the retrieval
            TaskManager taskManager = new TaskManager();
            // The caller's filters are passed through unchanged. Paging and sorting are applied by
            // the manager, not in this loop.
            List<TaskView> tasks = taskManager.Retrieve(projectId, sortProperty, sortAscending, startingRow, numberOfRows, filters, 0.0D);

            //Get the list of possible custom properties
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Task);

            //Convert the List<TaskView> into List<RemoteTask>
            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            // Each row is filled from the list view plus the definitions loaded once above. No
            // per-task custom property lookup is done here.
            foreach (TaskView task in tasks)
            {
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);
                PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTasks;
        }

        /// <summary>
        /// Retrieves a task by id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="task_id">The ID of the task to be returned</param>
        /// <returns>The Task object</returns>
        public RemoteTask Task_RetrieveById(string project_id, string task_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if we don't have a valid authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //For the REST service, we always need to re-authentic before each call, since each call creates a new instance of the service class
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the id
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");

            //Verify that the user is actually a member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if the user has permissions to view tasks in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Now retrieve the task
            TaskManager taskManager = new TaskManager();
            try
            {
                //Get the template, since we need it to work out custom properties
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Get the task
                TaskView task = taskManager.TaskView_RetrieveById(taskId);
                // A task that exists but sits in another project gets a fault, not the task data.
                // This stops the id route from reading across projects.
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Convert the task
                ArtifactCustomProperty artifactCustomProperty = new CustomPropertyManager().ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, taskId, Artifact.ArtifactTypeEnum.Task, true);
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);
                PopulationFunctions.PopulateCustomProperties(remoteTask, artifactCustomProperty);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTask;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Messages.Services_TaskNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a list of tasks owned by the current user
        /// </summary>
        /// <returns>List of matching tasks (no long description field)</returns>
        public List<RemoteTask> Task_RetrieveForOwner()
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveForOwner";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if we don't have a valid authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //For the REST service, we always need to re-authentic before each call, since each call creates a new instance of the service class
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            try
            {
                TaskManager taskManager = new TaskManager();
                List<TaskView> tasks = taskManager.RetrieveByOwnerId(userId);

                //Get the custom properties of each project template

                //Convert the List<TaskView> into List<RemoteTask>
                List<RemoteTask> remoteTasks = new List<RemoteTask>();
                foreach (TaskView task in tasks)
                {
                    int projectTemplateId = new TemplateManager().RetrieveForProject(task.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task, false, false, false);

                    RemoteTask remoteTask = new RemoteTask();
                    PopulationFunctions.PopulateTask(remoteTask, task);
                    PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                    remoteTasks.Add(remoteTask);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTasks;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of new tasks created after the specified date
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="creation_date">The creation date to use (i.e. return any new tasks since that date)</param>
        /// <param name="start_row">Which row to start retrieval (one-based)</param>
        /// <param name="number_of_rows">The number of rows to return</param>
        /// <returns>List of matching tasks (no long description field)</returns>
        public List<RemoteTask> Task_RetrieveNew(string project_id, string creation_date, string start_row, string number_of_rows)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveNew";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if we don't have a valid authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //For the REST service, we always need to re-authentic before each call, since each call creates a new instance of the service class
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the params
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            // The parameter is named number_of_rows, but the conversion is labelled "number_rows",
            // so conversion errors report that label.
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_rows");
            DateTime creationDate = RestUtils.ConvertToDateTime(creation_date, "creation_date");

            //Verify that the user is actually a member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if the user has permissions to view tasks in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Get the template, since we need it to work out custom properties
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Now perform the retrieval
            TaskManager taskManager = new TaskManager();

            //Create the filters
            Hashtable filters = new Hashtable();
            // Only a start date is set, so the range is open-ended: tasks created at or after
            // creation_date. ConsiderTimes makes the time of day count, so 10:30 excludes a task
            // created at 09:00 on the same day.
            Common.DateRange dateRange = new Common.DateRange();
            dateRange.StartDate = creationDate;
            dateRange.ConsiderTimes = true;
            filters.Add("CreationDate", dateRange);

            //Get the list of matching items
            List<TaskView> tasks = taskManager.Retrieve(projectId, "CreationDate", true, startRow, numberOfRows, filters, 0.0D);

            //Get the list of possible custom properties
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Task);

            //Convert the List<TaskView> into List<RemoteTask>
            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            foreach (TaskView task in tasks)
            {
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);
                PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTasks;
        }

        /// <summary>
        /// Updates a task
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTask">The task with updated information (should not include the long description field)</param>
        public void Task_Update(string project_id, RemoteTask remoteTask)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_Update";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify the arguments
            if (!remoteTask.TaskId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_TaskIdMissing);
            }

            //See if we don't have a valid authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //For the REST service, we always need to re-authentic before each call, since each call creates a new instance of the service class
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Convert the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user is actually a member of that project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //See if the user has permissions to modify tasks in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTasks, HttpStatusCode.Unauthorized);
            }

            //Now perform the update
            try
            {
                //Get the template, since we need it to work out custom properties
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Get the task and the custom properties
                TaskManager taskManager = new TaskManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The task is loaded by id alone, so it can come from any project. The project
                // check below is what keeps this call from reaching tasks outside the project in
                // the URL.
                Task task = taskManager.RetrieveById(remoteTask.TaskId.Value);
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTask.TaskId.Value, Artifact.ArtifactTypeEnum.Task, true);

                //Verify that the artifact belongs to the specified project
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Populate the data object from the web service input
                UpdateFunctions.UpdateTaskData(templateId, task, remoteTask);

                //Method returns a list of custom field validation errors
                Dictionary<String, String> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTask, projectId, Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, templateId);
                // Both null and an empty dictionary mean the custom fields are valid. Any entry
                // stops the update here, before anything has been persisted.
                if (validationErrors != null && validationErrors.Count > 0)
                {
                    throw CreateValidationException(validationErrors);
                }

                //Clone the new/modified data items for comparison
                Artifact artifact = task.Clone();
                ArtifactCustomProperty artifactCustomPropertyNew = artifactCustomProperty.Clone();

                //Persist the changes
                taskManager.Update(task, userId);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                //Raise a notification
                try
                {
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(artifact, artifactCustomPropertyNew, null, null);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Task_Update", exception, "Sending message for Task #" + task.TaskId + ".");
                }
            }
            catch (DataValidationException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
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
                throw new WebFaultException<string>(Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }

        }
    }
}
