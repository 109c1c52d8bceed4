using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService
    {
        /// <summary>
        /// Returns the total number of tasks in the system using the filters specified
        /// </summary>
        /// <param name="remoteFilters">List of filters to apply</param>
        /// <returns>The total count</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Thrown if session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Thrown if we haven't selected a project</exception>
        /// <exception cref="AuthorizationViolationFaultException">Thrown if we don't have permissions to access this type of artifact</exception>
        public Int64 Task_Count(List<DataObjects.RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_Count";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the session is valid
            if (!IsAuthenticated)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                // The guards in this method log the exit but never flush. Nothing that follows is
                // wrapped in a try, so any errors from the filters or from the count leave the
                // method without being logged or converted.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure that the session is still authorized
            if (!IsAuthorized)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has the permissions to access the selected artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, Permission.PERMISSION_VIEW) == null)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Populate the filters
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object then return as normal
            TaskManager taskManager = new TaskManager();
            // The count is limited to the session project and uses the same filter set as
            // Task_Retrieve, so the two can be used together for paging.
            long count = taskManager.Count(projectId, filters);

            Logger.LogExitingEvent(METHOD_NAME);
            return count;
        }

        #region Methods for MyPage
        /// <summary>
        /// Retrieves a list of tasks whose creation falls on or after the datetime passed in
        /// </summary>
        /// <param name="creationDate">The datetime of reference</param>
        /// <param name="startRow">The starting row (used in paging, 1 based)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>A list of data objects</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Thrown if session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Thrown if we haven't selected a project</exception>
        /// <exception cref="AuthorizationViolationFaultException">Thrown if we don't have permissions to access this type of artifact</exception>
        public List<DataObjects.RemoteTask> Task_RetrieveNew(DateTime creationDate, int startRow, int numberOfRows)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveNew";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the session is valid
            if (!IsAuthenticated)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure that the session is still authorized
            if (!IsAuthorized)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has the permissions to access the selected artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, Permission.PERMISSION_VIEW) == null)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Get the template id
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Call the business object then return as normal
            TaskManager taskManager = new TaskManager();

            //Set up the call with the hashtable
            Hashtable filters = new Hashtable();
            DateRange dateRange = new DateRange();
            dateRange.StartDate = creationDate;
            // ConsiderTimes keeps the time of day part of creationDate, so the filter is on or
            // after that exact moment rather than that calendar day. No EndDate is set, so the
            // range has no upper bound.
            dateRange.ConsiderTimes = true;
            filters.Add("CreationDate", dateRange);

            //Call the business object then return as normal
            List<DataModel.TaskView> tasks = taskManager.Retrieve(projectId, "CreationDate", true, startRow, numberOfRows, filters);

            //We need to get the custom property data for this item and add to list
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task);

            //Convert into remote type and return to caller
            List<DataObjects.RemoteTask> remoteTasks = new List<DataObjects.RemoteTask>();
            foreach (DataModel.TaskView task in tasks)
            {
                DataObjects.RemoteTask remoteTask = new DataObjects.RemoteTask();
                DataObjects.PopulationFunctions.PopulateTask(remoteTask, task);
                // Custom property values are read from the task view row itself and mapped using
                // the definitions loaded above.
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTasks;
        }
        #endregion

        /// <summary>
        /// Retrieves a list of tasks based on the filter criteria
        /// </summary>
        /// <param name="remoteFilters">List of filters to apply</param>
        /// <param name="remoteSort">The sort criteria to apply</param>
        /// <param name="startingRow">The starting row (used in paging, 1 based)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>A list of data objects</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Thrown if session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Thrown if we haven't selected a project</exception>
        /// <exception cref="AuthorizationViolationFaultException">Thrown if we don't have permissions to access this type of artifact</exception>
        public List<DataObjects.RemoteTask> Task_Retrieve(List<DataObjects.RemoteFilter> remoteFilters, DataObjects.RemoteSort remoteSort,
            int startingRow, int numberOfRows)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            // The sort is checked before authentication, so a call with no sort gets
            // ArgumentMissing even when the session is not valid.
            if (remoteSort == null)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Make sure the session is valid
            if (!IsAuthenticated)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure that the session is still authorized
            if (!IsAuthorized)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has the permissions to access the selected artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, Permission.PERMISSION_VIEW) == null)
            {
                //Always need a log exit for any exceptions that can come from this function
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Get the template id
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Populate the filters
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object then return as normal
            TaskManager taskManager = new TaskManager();
            // The sort property name is passed through without being checked here. The query is
            // always limited to the session project, whatever filters are supplied.
            List<DataModel.TaskView> tasks = taskManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters);

            //We need to get the custom property data for this item and add to list
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task);

            //Convert into remote type and return to caller
            List<DataObjects.RemoteTask> remoteTasks = new List<DataObjects.RemoteTask>();
            foreach (DataModel.TaskView task in tasks)
            {
                DataObjects.RemoteTask remoteTask = new DataObjects.RemoteTask();
                DataObjects.PopulationFunctions.PopulateTask(remoteTask, task);
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTasks;
        }

        /// <summary>
        /// Retrieves a list of tasks by the current user id
        /// </summary>
        /// <returns>List of tasks</returns>
        /// <remarks>
        /// This method will get called from other projects as explained in the comment below.  In such a case, we
        /// should only check for authentication, not for an authorized project.
        /// </remarks>
        public List<DataObjects.RemoteTask> Task_RetrieveForOwner()
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveForOwner";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the session is valid
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // Only authentication is checked: there is no project or permission guard, so tasks
            // owned by the user come back from every project the user owns tasks in.
            int userId = AuthenticatedUserId;

            //Note: We cannot check for anything else, because we want this service to work from a connection to any
            //product, and all we know is authentication and user id (not the project nor permissions)

            //Instantiate the necessary business objects
            TaskManager taskManager = new TaskManager();

            //Next retrieve all tasks in all projects that are assigned to the user
            try
            {
                // The query is by owner across projects, which is why no project id is passed
                // anywhere in this method.
                List<DataModel.TaskView> tasks = taskManager.RetrieveByOwnerId(userId);

                //We need to get the custom property data of each project template

                //Convert into remote data objects and return to caller
                List<DataObjects.RemoteTask> remoteTasks = new List<DataObjects.RemoteTask>();
                foreach (DataModel.TaskView task in tasks)
                {
                    int projectTemplateId = new TemplateManager().RetrieveForProject(task.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task, false, false, false);

                    DataObjects.RemoteTask remoteTask = new DataObjects.RemoteTask();
                    DataObjects.PopulationFunctions.PopulateTask(remoteTask, task);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                    remoteTasks.Add(remoteTask);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTasks;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Unlike the other methods, this catch does not flush the log before it rethrows.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a specific task based on its unique ID
        /// </summary>
        /// <param name="taskId">The ID of the requested task</param>
        /// <returns>The task that was returned</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Thrown if session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Thrown if we haven't selected a project</exception>
        /// <exception cref="AuthorizationViolationFaultException">Thrown if we don't have permissions to this type of artifact</exception>
        public DataObjects.RemoteTask Task_RetrieveById(int taskId)
        {
            const string METHOD_NAME = CLASS_NAME + "Task_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the session is valid
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure that the session is still authorized
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has the permissions to access the selected artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, Permission.PERMISSION_VIEW) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Instantiate the necessary business objects
            TaskManager taskManager = new TaskManager();

            // This catch handles ArtifactNotExistsException only, so other errors, including the
            // fault for the wrong project, leave the method without being logged or converted.
            try
            {
                //Get the template id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the specific task
                DataModel.TaskView task = taskManager.TaskView_RetrieveById(taskId);

                //Only allow retrieving tasks in the right project
                if (task.ProjectId != projectId)
                {
                    // The task is looked up by id alone, so this check is what confines callers to
                    // the session project.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Retrieve the list of custom properties as well, so that we can neatly display in UI
                var customProperties = new CustomPropertyManager().ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, taskId, Artifact.ArtifactTypeEnum.Task);

                //Convert to a data object and then return to caller
                DataObjects.RemoteTask remoteTask = new DataObjects.RemoteTask();
                DataObjects.PopulationFunctions.PopulateTask(remoteTask, task);
                // This is the overload that takes the artifact's own custom property record, not
                // the one that takes a task view row and a list of definitions.
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTask, customProperties);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTask;
            }
            catch (ArtifactNotExistsException)
            {
                //Don't raise the exception, just pass back a null value
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested task");

                Logger.Flush();
                // A missing task gives null with a warning in the log, not a fault, and no exit
                // event is logged on this path.
                return null;
            }
        }
    }
}
