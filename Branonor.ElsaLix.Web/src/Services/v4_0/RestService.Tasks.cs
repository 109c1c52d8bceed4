using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Security.Authentication;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// RESTful API Operations related to tasks
    /// </summary>
    public partial class RestService
    {
        #region Tasks
        /// <summary>
        /// Inserts a new task into the system
        /// </summary>
        /// <param name="project_id">The Id of the project</param>
        /// <param name="remoteTask">The new task object</param>
        /// <returns>The newly created object (with an id)</returns>
        /// <exception cref="ApplicationValidationException">Occurs when there is a validation problem with a custom property</exception>
        /// <exception cref="AuthenticationException">Occurs when the user isn't authenticated for any reason</exception>
        /// <exception cref="ArtifactNotExistsException">Occurs when the artifact cannot be found</exception>
        /// <exception cref="ExceptionNoResultsPage">Occurs when the results page is missing</exception>
        /// <exception cref="DataAccessException">Occurs when there is a problem inserting the data</exception>
        /// <exception cref="DataValidationException">Occurs when there the data is invalid</exception>
        /// <exception cref="InvalidOperationException">Occurs when there is an internal system problem</exception>
        public RemoteTask Task_Create(string project_id, RemoteTask remoteTask)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Create");

            //Check that we don't already have an ID
            if (remoteTask.TaskId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TaskIdNotNull);
            }

          
            //Make sure that we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //We have to check to make sure that the person isn't sending a JWT token for another user
            int? intendedUserId = AuthenticatedUserId;
            if (!intendedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert for the id, to make sure that they are numeric
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projMan = new ProjectManager();

            //Make sure the user is a member of the project (including inactive) and belongs to the correct project group (if any)
            if (!projMan.RetrieveForUser(intendedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Create");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next we need to see if the user is authorized for this artifact type within that project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTasks, HttpStatusCode.Unauthorized);
            }

            //Need to get the project template information for this project
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Set the data sync properties
            remoteTask.ProjectId = projectId;
            int creatorId = intendedUserId.Value;
            if (remoteTask.CreatorId.HasValue)
            {
                creatorId = remoteTask.CreatorId.Value;
            }

            //If they pass the larger legacy ids, we need to convert for the specific project's template id
            if (remoteTask.TaskPriorityId >= 1 && remoteTask.TaskPriorityId <= 4)
            {
                UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteTask);
            }

            //Validate the custom properties before adding the task
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteTask, projectId, Artifact.ArtifactTypeEnum.Task, 0, projectTemplateId);
            if (preValidationErrors != null && preValidationErrors.Count > 0)
                throw CreateValidationException(preValidationErrors);

            //Now we need to actually insert the new task object
            TaskManager taskManager = new TaskManager();

            //Create the task
            remoteTask.TaskId = taskManager.Insert(
                                    projectId,
                                    creatorId,
                                    (Task.TaskStatusEnum)remoteTask.TaskStatusId,
                                    null,
                                    null,
                                    remoteTask.RequirementId,
                                    remoteTask.ReleaseId,
                                    remoteTask.OwnerId,
                                    remoteTask.TaskPriorityId,
                                    remoteTask.Name,
                                    remoteTask.Description,
                                    remoteTask.StartDate,
                                    remoteTask.EndDate,
                                    remoteTask.EstimatedEffort,
                                    remoteTask.ActualEffort,
                                    remoteTask.RemainingEffort,
                                    intendedUserId,
                                    true,
                                    null);

            //Now we need to add any custom properties passed
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> errors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTask, remoteTask.ProjectId.Value, Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, projectTemplateId);
            if (errors != null && errors.Count > 0)
                throw CreateValidationException(errors);

            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, intendedUserId.Value, null, true);

            //Send notification if we have any recipients
            taskManager.SendCreationNotification(remoteTask.TaskId.Value, artifactCustomProperty, null);

            return remoteTask;
        }

        /// <summary>
        /// Retrieves a total count of the number of matching tasks
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The total count</returns>
        /// <exception cref="AuthenticationException">Occurs when the user isn't authenticated for any reason</exception>
        /// <exception cref="ArtifactNotExistsException">Occurs when the artifact cannot be found</exception>
        /// <exception cref="ExceptionNoResultsPage">Occurs when the results page is missing</exception>
        public long Task_Count1(string project_id)
        {
            return this.Task_Count2(project_id, null);
        }

        /// <summary>
        /// Retrieves a total count of the number of matching tasks using filters
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteFilters">The list of filter objects</param>
        /// <returns>The total count</returns>
        /// <exception cref="AuthenticationException">Occurs when the user isn't authenticated for any reason</exception>
        /// <exception cref="ArtifactNotExistsException">Occurs when the artifact cannot be found</exception>
        /// <exception cref="ExceptionNoResultsPage">Occurs when the results page is missing</exception>
        public long Task_Count2(string project_id, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Count");

            //Make sure that we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //We have to check to make sure that the person isn't sending a JWT token for another user
            int? intendedUserId = AuthenticatedUserId;
            if (!intendedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert for the id, to make sure that they are numeric
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projMan = new ProjectManager();

            //Make sure the user is a member of the project (including inactive) and belongs to the correct project group (if any)
            if (!projMan.RetrieveForUser(intendedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Count");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next we need to see if the user is authorized for this artifact type within that project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Count");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Convert the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            TaskManager taskMan = new TaskManager();
            long count = taskMan.Count(projectId, filters, 0, null, false);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Count");
            return count;
        }

        /// <summary>
        /// Retrieves an array of tasks for the specified project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The starting row of the overall paging view</param>
        /// <param name="number_of_rows">The number of rows to be displayed in the paging view</param>
        /// <param name="sort_field">The field by which to sort the artifacts</param>
        /// <param name="sort_direction">The direction by which to sort the artifacts (ASC/DESC)</param>
        /// <param name="remoteFilters">The collection of filters to apply</param>
        /// <returns>Array of tasks</returns>
        /// <exception cref="ApplicationValidationException">Occurs when there is a validation problem with a custom property</exception>
        /// <exception cref="AuthenticationException">Occurs when the user isn't authenticated for any reason</exception>
        /// <exception cref="ArtifactNotExistsException">Occurs when the artifact cannot be found</exception>
        /// <exception cref="ExceptionNoResultsPage">Occurs when the results page is missing</exception>
        /// <exception cref="DataAccessException">Occurs when there is a problem retrieving the data</exception>
        /// <exception cref="InvalidOperationException">Occurs when there is an internal system problem</exception>
        public List<RemoteTask> Task_Retrieve(
            string project_id,
            string starting_row, string number_of_rows,
            string sort_field, string sort_direction,
            List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Retrieve");

            //Make sure that we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //We have to check to make sure that the person isn't sending a JWT token for another user
            int? intendedUserId = AuthenticatedUserId;
            if (!intendedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert for the id, to make sure that they are numeric
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = (string.IsNullOrEmpty(sort_field)) ? "CreationDate" : sort_field.Trim();
            bool sortAscending = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");
            ProjectManager projMan = new ProjectManager();

            //Make sure the user is a member of the project (including inactive) and belongs to the correct project group (if any)
            if (!projMan.RetrieveForUser(intendedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Retrieve");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next we need to see if the user is authorized for this artifact type within that project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Retrieve");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Convert the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Need to get the project template information for this project
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the task
            TaskManager taskManager = new TaskManager();
            List<TaskView> tasks = taskManager.Retrieve(projectId, sortField, sortAscending, startingRow, numberOfRows, filters, 0, null, false, true);
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task, false, false, false);
            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            foreach (TaskView task in tasks)
            {
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);

                //Retrieve the artifact custom property returned using the above override and then populate the remote task
                PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_Retrieve");
            Logger.Flush();
            return remoteTasks;
        }

        /// <summary>
        /// Retrieves a specific task by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="task_id">The id of the task</param>
        /// <returns>The task object</returns>
        /// <exception cref="ApplicationValidationException">Occurs when there is a validation problem with a custom property</exception>
        /// <exception cref="AuthenticationException">Occurs when the user isn't authenticated for any reason</exception>
        /// <exception cref="ArtifactNotExistsException">Occurs when the artifact cannot be found</exception>
        /// <exception cref="ExceptionNoResultsPage">Occurs when the results page is missing</exception>
        /// <exception cref="DataAccessException">Occurs when there is a problem retrieving the data</exception>
        /// <exception cref="InvalidOperationException">Occurs when there is an internal system problem</exception>
        public RemoteTask Task_RetrieveById(string project_id, string task_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveById");

            //Make sure that we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //We have to check to make sure that the person isn't sending a JWT token for another user
            int? intendedUserId = AuthenticatedUserId;
            if (!intendedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert for the id, to make sure that they are numeric
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");
            ProjectManager projMan = new ProjectManager();

            //Make sure the user is a member of the project (including inactive) and belongs to the correct project group (if any)
            if (!projMan.RetrieveForUser(intendedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next we need to see if the user is authorized for this artifact type within that project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Retrieve the task
            TaskManager taskManager = new TaskManager();
            try
            {
                TaskView task = taskManager.TaskView_RetrieveById(taskId, false);

                //Make sure the task is in the specified project
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Need to get the project template information for this project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the artifact custom property returned using the above override and then populate the remote task
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, taskId, Artifact.ArtifactTypeEnum.Task, true, null);

                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);

                //Retrieve the artifact custom property returned using the above override and then populate the remote task
                PopulationFunctions.PopulateCustomProperties(remoteTask, artifactCustomProperty);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveById");
                Logger.Flush();
                return remoteTask;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveById", Resources.Messages.Services_TaskNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves all tasks for which the authenticated user is the current owner/assignee
        /// </summary>
        /// <returns>Array of tasks</returns>
        /// <exception cref="AuthenticationException">Occurs when the user isn't authenticated for any reason</exception>
        /// <exception cref="ArtifactNotExistsException">Occurs when the artifact cannot be found</exception>
        /// <exception cref="ExceptionNoResultsPage">Occurs when the results page is missing</exception>
        /// <exception cref="DataAccessException">Occurs when there is a problem retrieving the data</exception>
        /// <exception cref="InvalidOperationException">Occurs when there is an internal system problem</exception>
        public List<RemoteTask> Task_RetrieveForOwner()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveForOwner");

            //Make sure that we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveForOwner");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the authenticated userId
            int intendedUserId;
            int? intendedUserIdNullable = AuthenticatedUserId;
            if (!intendedUserIdNullable.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveForOwner");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else
            {
                intendedUserId = intendedUserIdNullable.Value;
            }

            try
            {
                //Retrieve the tasks owned/assigned to this user
                TaskManager taskManager = new TaskManager();
                List<TaskView> tasks = taskManager.RetrieveByOwnerId(intendedUserId, null, null, false, false);
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<RemoteTask> remoteTasks = new List<RemoteTask>();
                foreach (TaskView task in tasks)
                {
                    RemoteTask remoteTask = new RemoteTask();
                    PopulationFunctions.PopulateTask(remoteTask, task);

                    int projectTemplateId = new TemplateManager().RetrieveForProject(task.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task, false, false, false);
                    //Retrieve the artifact custom property returned using the above override and then populate the remote task
                    PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                    remoteTasks.Add(remoteTask);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveForOwner");
                Logger.Flush();
                return remoteTasks;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveForOwner", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all tasks that have been newly added to the project since a certain date/time
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="creation_date">The date/time to start retrieving from</param>
        /// <param name="start_row">The starting row of the paging operation</param>
        /// <param name="number_of_rows">The number of rows to return in the paging operation</param>
        /// <returns>Array of tasks</returns>
        /// <exception cref="ApplicationValidationException">Occurs when there is a validation problem with a custom property</exception>
        /// <exception cref="AuthenticationException">Occurs when the user isn't authenticated for any reason</exception>
        /// <exception cref="ArtifactNotExistsException">Occurs when the artifact cannot be found</exception>
        /// <exception cref="ExceptionNoResultsPage">Occurs when the results page is missing</exception>
        /// <exception cref="DataAccessException">Occurs when there is a problem retrieving the data</exception>
        /// <exception cref="InvalidOperationException">Occurs when there is an internal system problem</exception>
        public List<RemoteTask> Task_RetrieveNew(string project_id, string creation_date, string start_row, string number_of_rows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveNew");

            //Make sure that we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveNew");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //We have to check to make sure that the person isn't sending a JWT token for another user
            int? intendedUserId = AuthenticatedUserId;
            if (!intendedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveNew");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert for the id, to make sure that they are numeric
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_rows");
            DateTime creationDate = RestUtils.ConvertToDateTime(creation_date, "creation_date");
            ProjectManager projMan = new ProjectManager();

            //Make sure the user is a member of the project (including inactive) and belongs to the correct project group (if any)
            if (!projMan.RetrieveForUser(intendedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveNew");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next we need to see if the user is authorized for this artifact type within that project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveNew");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Need to get the project template information for this project
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the tasks added since the specified date
            TaskManager taskManager = new TaskManager();
            Hashtable filters = new Hashtable();
            Common.DateRange dateRange = new Common.DateRange();
            dateRange.StartDate = creationDate;
            dateRange.ConsiderTimes = true;
            filters.Add("CreationDate", dateRange);
            List<TaskView> tasks = taskManager.Retrieve(projectId, "CreationDate", true, startRow, numberRows, filters, 0, null, false, true);
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task, false, false, false);
            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            foreach (TaskView task in tasks)
            {
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);

                //Retrieve the artifact custom property returned using the above override and then populate the remote task
                PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Task_RetrieveNew");
            Logger.Flush();
            return remoteTasks;
        }

        #endregion

    }
}
