using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Newtonsoft.Json;
using DateRange = Branonor.ElsaLix.Common.DateRange;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the IRestService interface. Handles the REST web service SOAP calls
    /// </summary>
    /// <remarks>
    /// This class is an implementation of the REST interface defined in RestInterface.cs file.
    /// </remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Task Methods

        /// <summary>
        /// Counts the number of tasks in a project using the specified filters
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteFilters">A hashtable containing the list of filters</param>
        /// <returns>The count</returns>
        public long Task_Count2(string project_id, List<RemoteFilter> remoteFilters)
        {
            // Every exit path below logs the exit and flushes before throwing, so entry and exit
            // records stay paired in the log.
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Count";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that the specified project id is valid and that the current
            //authenticated user has access to view/modify it.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The project must appear in the user's own project list before any role permission is
            // checked. This list check and the permission check below are separate, and both must
            // pass.
            ProjectManager project = new ProjectManager();
            List<ProjectForUserView> projects = project.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Populate a hashtable with the filters
            Hashtable hashtable = PopulationFunctions.PopulateFilters(remoteFilters);

            TaskManager taskManager = new TaskManager();
            // The filters are the same Hashtable form used by Retrieve, so a count with given
            // filters matches the total of the paged results.
            long count = taskManager.Count(projectId, hashtable);
            Logger.LogExitingEvent(METHOD_NAME);
            return count;
        }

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
        public List<RemoteTask> Task_Retrieve(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that the specified project id is valid and that the current
            //authenticated user has access to view/modify it.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // With no sort field the list is ordered by CreationDate. A given field is trimmed
            // first, so " Name " sorts on "Name".
            string sortField = (String.IsNullOrEmpty(sort_field)) ? "CreationDate" : sort_field.Trim();
            // A null direction sorts descending, and so does any casing of "desc"; every other
            // value sorts ascending. For example "DESC" gives false, while "asc" or "up" give
            // true.
            bool sortAscending = (sort_direction == null) ? false : (sort_direction.ToLowerInvariant() == "desc") ? false : true;

            ProjectManager project = new ProjectManager();
            List<ProjectForUserView> projects = project.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Get the project's active template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Populate a hashtable with the filters
            Hashtable hashtable = PopulationFunctions.PopulateFilters(remoteFilters);

            //Since it is possible that the list is sorted by a custom property, we need
            //to call the Spira procedure

            List<TaskView> tasksDataSet;
            TaskManager taskManager = new TaskManager();
            // Paging values are passed through exactly as converted. For example, startingRow 1
            // with numberOfRows 15 asks the manager for the first fifteen rows.
            tasksDataSet = taskManager.Retrieve(projectId, sortField, sortAscending, startingRow, numberOfRows, hashtable);

            //Now we need to retrieve all the necessary custom property definitions for this project.
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task);

            //Finally we convert the internal entity into the external version.
            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            foreach (TaskView task in tasksDataSet)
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
        /// Retrieves a task by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="task_id">the id of the task to retrieve</param>
        /// <returns>The task</returns>
        public RemoteTask Task_RetrieveById(string project_id, string task_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that the specified project and task id are valid and that the current
            //authenticated user has access to view/modify it.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");

            ProjectManager project = new ProjectManager();
            List<ProjectForUserView> projects = project.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            TaskManager taskManager = new TaskManager();
            try
            {
                //Get the project's active template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                TaskView task = taskManager.TaskView_RetrieveById(taskId);
                // The task is fetched by id alone, so this check keeps a caller from reading a
                // task that belongs to another project through a project they can access.
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                ArtifactCustomProperty artifactCustomProperty = new CustomPropertyManager().ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, taskId, Artifact.ArtifactTypeEnum.Task);
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);
                // For a single task, the stored custom property record is used directly, so no
                // list of definitions is needed.
                PopulationFunctions.PopulateCustomProperties(remoteTask, artifactCustomProperty);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTask;
            }
            catch (ArtifactNotExistsException)
            {
                //The artifact requested is not found, return to the caller appropriately
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_TaskNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a list of tasks owned by the authenticated user
        /// </summary>
        /// <returns>The list of tasks</returns>
        public List<RemoteTask> Task_RetrieveForOwner()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveForOwner";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int currentUserId = AuthenticatedUserId.Value;
            try
            {
                //Retrieve the custom properties available for tasks. We don't need to get any tasks
                //from projects that the user doesn't have access to so we can just send in the authenticated
                //user id as a filter.
                TaskManager taskManager = new TaskManager();
                // Tasks are selected by owner across every project, so no project membership check
                // is made here. The custom property definitions are fetched per project template.
                List<TaskView> tasks = taskManager.RetrieveByOwnerId(currentUserId);

                //Convert to the REST data contract
                List<RemoteTask> remoteTasks = new List<RemoteTask>();
                foreach (TaskView task in tasks)
                {
                    RemoteTask remoteTask = new RemoteTask();
                    PopulationFunctions.PopulateTask(remoteTask, task);
                    int templateId = new TemplateManager().RetrieveForProject(task.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Task, false, false, false);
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
        /// Retrieves a list of tasks created since the specified date
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="creation_date">The date to retrieve from</param>
        /// <param name="start_row">the start row value</param>
        /// <param name="number_of_rows">the number of rows to return</param>
        /// <returns>The list of tasks</returns>
        public List<RemoteTask> Task_RetrieveNew(string project_id, string creation_date, string start_row, string number_of_rows)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveNew";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that the specified project id is valid and that the current
            //authenticated user has access to view/modify it.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int number_rows = RestUtils.ConvertToInt32(number_of_rows, "number_rows");
            // A creation_date that cannot be parsed is rejected here, before any project access is
            // checked.
            DateTime creationDate = RestUtils.ConvertToDateTime(creation_date, "creation_date");
            ProjectManager project = new ProjectManager();
            List<ProjectForUserView> projects = project.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Get the project's active template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the tasks
            TaskManager taskManager = new TaskManager();
            Hashtable filters = new Hashtable();
            DateRange dateRange = new DateRange();
            dateRange.StartDate = creationDate;
            // The time of day is considered, so tasks created earlier on the same day as
            // creationDate are excluded.
            dateRange.ConsiderTimes = true;
            // Only this date filter is applied; no caller filters are accepted by this method.
            filters.Add("CreationDate", dateRange);
            // Results are sorted ascending by creation date, so paging with startRow moves from
            // the oldest matching task to newer ones.
            List<TaskView> tasks = taskManager.Retrieve(projectId, "CreationDate", true, startRow, number_rows, filters);
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task);

            //Convert to the REST data contract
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
        /// Updates an existing task
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTask">The task to update</param>
        public void Task_Update(string project_id, RemoteTask remoteTask)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Update";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we have an id
            if (!remoteTask.TaskId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated user
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The user id is read once and reused for the project list, Update and Save, so all
            // three act for the same user.
            int userId = AuthenticatedUserId.Value;

            //Check that the specified project id is valid and that the current
            //authenticated user has access to view/modify it.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager project = new ProjectManager();
            List<ProjectForUserView> projects = project.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTasks, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the project's active template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Get the managers and retrieve the existing entity
                TaskManager taskManager = new TaskManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the existing entity
                Task task = taskManager.RetrieveById(remoteTask.TaskId.Value);
                ArtifactCustomProperty artifactCustomPropertyFields = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTask.TaskId.Value, Artifact.ArtifactTypeEnum.Task);

                // The task is looked up by id alone, so this check stops a task from another
                // project being changed through a project the user can access. A mismatch is
                // reported as a fault, not as not-found.
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the new entity
                UpdateFunctions.UpdateTaskData(task, remoteTask);
                // Validation errors come back as field/message pairs. A null or empty result means
                // the custom property values were accepted.
                Dictionary<string,string> validationResult = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomPropertyFields, remoteTask, remoteTask.ProjectId, Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, projectTemplateId);
                //Populate the new entity - if we have any validation errors, throw an exception
                if (validationResult != null && validationResult.Count > 0)
                {
                    throw CreateValidationException(validationResult);
                }

                //Store a clone of the artifact for notifications
                Artifact originalArtifact = ArtifactHelper.Clone(task);
                ArtifactCustomProperty originalArtifactCustomPropertyFields = CustomPropertyHelper.Clone(artifactCustomPropertyFields);

                //Update the entity
                taskManager.Update(task, userId);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomPropertyFields, userId);

                //Send notification
                try
                {
                    new NotificationManager().SendNotificationForArtifact(originalArtifact, originalArtifactCustomPropertyFields);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Task_Update", exception, "Sending message for Task #" + task.TaskId + ".", "Application");
                }
            }
            catch (DataValidationException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Update", exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_Update", exception.Message, "Application");
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException)
            {
                //The artifact requested is not found, return to the caller appropriately
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_TaskNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }
        }

        #endregion
    }
}
