using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel.Web;
using System.Net;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using System.Collections;
using System.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements the IRestService interface that exposes the application's REST service and
    /// implements the actual processing logic.
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region RemoteTaskFolder Methods

        /// <summary>
        /// Saves a new Task folder
        /// </summary>
        /// <param name="remoteTaskFolder">The values that are to be saved to the database.
        /// The TaskFolderId must not have a value since this is a new folder.</param>
        /// <returns>The new task folder with its id populated</returns>
        public RemoteTaskFolder Task_CreateFolder(string project_id, RemoteTaskFolder remoteTaskFolder)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_CreateFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure we're authenticated
            if (remoteTaskFolder.TaskFolderId.HasValue)
            {
                // A new folder must arrive without a TaskFolderId. This check runs before
                // authentication, so a request carrying an id gets this fault even from a caller
                // who is not logged in.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TaskIdNotNull);
            }
            // Authentication is checked before the project id is parsed, so an unauthenticated
            // caller never sees a project_id conversion error.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the specified user actually belongs to the product
            ProjectManager projectManager = new ProjectManager();
            // Membership is tested against the full list of projects the user can reach. A project
            // id that does not exist fails the same way as one the user does not belong to.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            // Membership alone is not enough. The per-artifact permission check below must also
            // pass.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }


            //make sure we are allowed to create a task
            if (!IsAuthorized(projectId,
                Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestFolders, HttpStatusCode.Unauthorized);
            }

            //Force the specified product and artifact
            remoteTaskFolder.ProjectId = projectId;

            //OK, now try to create the new task
            TaskManager taskManager = new TaskManager();
            // ProjectId was overwritten with the route value just above, so any project id sent in
            // the body is ignored. The folder is always created in the project the caller was
            // checked against.
            TaskFolder taskFolder = taskManager.TaskFolder_Create(remoteTaskFolder.Name, remoteTaskFolder.ProjectId, remoteTaskFolder.ParentTaskFolderId);
            // Only the generated id is copied back. The other fields in the response are the
            // caller's own values, not values read back from storage.
            remoteTaskFolder.TaskFolderId = taskFolder.TaskFolderId;

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            // The caller's own object is returned, now holding the new id, rather than a freshly
            // loaded folder.
            return remoteTaskFolder;
        }

        /// <summary>
        /// Allows you to retrieve all Task Folders in a project - in order and in hierarchical format
        /// </summary>
        /// <returns>The array of Tasks in order in a hierarchical structure</returns>
        public List<RemoteTaskFolder> Task_RetrieveFolders(string project_id)
        {
            {
                // The caller must be authenticated, belong to the project and hold View permission
                // on tasks before any folder data is read.
                Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolders");

                //First make sure we're authenticated
                if (!IsAuthenticated)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolders");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }
                int? userId = AuthenticatedUserId;
                if (!userId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolders");
                    Logger.Flush();
                    throw new WebFaultException(HttpStatusCode.Unauthorized);
                }

                int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

                //Make sure that the specified user actually belongs to the product
                ProjectManager projectManager = new ProjectManager();
                List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
                if (!projects.Any(p => p.ProjectId == projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolders");
                    Logger.Flush();
                    throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
                }


                // make sure we are allowed to View
                if (!IsAuthorized(projectId,
                    Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolders");
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
                }

                //OK, now try to retrieve the list of sorted tasks
                TaskManager taskManager = new TaskManager();

                // Only the retrieval is inside the try. Faults raised by the earlier checks are
                // thrown as they are and never pass through ConvertExceptions.
                try
                {
                    List<RemoteTaskFolder> remoteTaskFolders = new List<RemoteTaskFolder>();
                    // Folders are added in the order TaskFolder_GetList returns them, so the
                    // hierarchical ordering of that view is kept in the response.
                    foreach (TaskFolderHierarchyView taskFolder in taskManager.TaskFolder_GetList(projectId))
                    {
                        RemoteTaskFolder remoteTaskFolder = new RemoteTaskFolder();
                        // This overload takes the project id because it maps from the hierarchy
                        // view, not from a TaskFolder entity.
                        PopulationFunctions.PopulateTaskFolder(projectId, remoteTaskFolder, taskFolder);
                        remoteTaskFolders.Add(remoteTaskFolder);
                    }

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolders");
                    Logger.Flush();
                    return remoteTaskFolders;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolders", exception);
                    throw this.ConvertExceptions(exception);
                }
            }
        }


        /// <summary>
        /// Allows you to retrieve Task folder(s) by parent folder id
        /// </summary>
        /// <returns>The array of Task folders</returns>
        public List<RemoteTaskFolder> Task_RetrieveFoldersByParent(string project_id, string parent_task_folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFoldersByParent");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The parent id is nullable, and a null value is passed unchanged to
            // TaskFolder_GetByParentId.
            int? parentTaskId = RestUtils.ConvertToInt32Nullable(parent_task_folder_id, "parent_task_folder_id");

            //Make sure that the specified user actually belongs to the product
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }


            // make sure we are allowed to View
            if (!IsAuthorized(projectId,
                Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //OK, now try to retrieve the list of sorted task folders
            TaskManager taskManager = new TaskManager();

            try
            {
                // Folders are filtered by both project and parent, so a parent id from another
                // project cannot list that project's folders.
                List<TaskFolder> remoteTaskFolders = taskManager.TaskFolder_GetByParentId(projectId, parentTaskId, null, true);

                //Now we need to convert to the web service object
                List<RemoteTaskFolder> convertedremoteTaskFolders = new List<RemoteTaskFolder>();
                foreach (TaskFolder taskFolder in remoteTaskFolders)
                {
                    RemoteTaskFolder remoteTaskFolder = new RemoteTaskFolder();
                    // This overload maps from a TaskFolder entity and takes an empty string as its
                    // third argument.
                    PopulationFunctions.PopulateTaskFolder(
                        remoteTaskFolder,
                        taskFolder,
                        "");
                    convertedremoteTaskFolders.Add(remoteTaskFolder);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                return convertedremoteTaskFolders;

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFoldersByParent", exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes an existing task folder
        /// </summary>
        /// <param name="taskFolderId">The id of the task folder we want to delete</param>
        public void Task_DeleteFolder(string project_id, string task_folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_DeleteFolder");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A session can count as authenticated and still have no user id. Both conditions lead
            // to the same Unauthorized response.
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both ids are parsed before the membership lookup, so a malformed folder id fails
            // before any project data is read.
            int taskFolderId = RestUtils.ConvertToInt32(task_folder_id, "task_folder_id");

            //Make sure that the specified user actually belongs to the product
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }


            // make sure we are allowed to Delete
            if (!IsAuthorized(projectId,
                Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }


            //Carry out the deletion
            try
            {
                //First check that we actually own the folder - otherwise we'll get a security violation
                TaskManager taskManager = new TaskManager();
                // The folder is loaded first so its owning project can be compared with the
                // project in the route.
                TaskFolder taskFolder = taskManager.TaskFolder_GetById(taskFolderId);

                // If no folder has this id, nothing is deleted and the call still returns
                // normally, so deleting a missing folder looks the same as a successful delete.
                if (taskFolder != null)
                {
                    // This stops a member of one project from deleting a folder in another project
                    // by passing their own project id with a foreign folder id.
                    if (taskFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                    // Deletion is by id only. The ownership test above is the only place the
                    // project is enforced for this call.
                    taskManager.TaskFolder_Delete(taskFolderId);
                }
            }
            catch (System.Data.OptimisticConcurrencyException ex)
            {
                // A concurrency conflict is logged as a warning, not an error, and then converted
                // for the client.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_DeleteFolder", ex.Message);
                throw this.ConvertExceptions(ex);
            }
        }

        /// <summary>
        /// Updates an existing task folder
        /// </summary>
        /// <param name="projectId">The id of the project we are adding to</param>
        /// <param name="remoteTaskFolder">The remote object containing the new values</param>
        public void Task_UpdateFolder(string project_id, RemoteTaskFolder remoteTaskFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_UpdateFolder");

            //First make sure we're authenticated
            if (!remoteTaskFolder.TaskFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            // The route project id decides which project the permission checks use, not any
            // project id in the body.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the specified user actually belongs to the product
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }


            // make sure we are allowed to modify
            if (!IsAuthorized(projectId,
                Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTasks, HttpStatusCode.Unauthorized);
            }


            //Carry out the update
            try
            {
                //First check that we actually own the task folder - otherwise we'll get a security violation
                TaskManager taskManager = new TaskManager();
                // The stored folder is loaded and the remote values are copied onto it. Fields
                // that UpdateTaskFolderData does not set keep their stored values.
                TaskFolder taskFolder = taskManager.TaskFolder_GetById(remoteTaskFolder.TaskFolderId.Value);

                // A folder id that matches nothing leads to no update and no fault, and the call
                // returns normally.
                if (taskFolder != null)
                {
                    // Ownership must be checked before the remote values are applied, so a folder
                    // from another project is never changed.
                    if (taskFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    UpdateFunctions.UpdateTaskFolderData(taskFolder, remoteTaskFolder);
                    // The entity saved here is the loaded one. Any concurrency conflict between
                    // load and save appears as OptimisticConcurrencyException.
                    taskManager.TaskFolder_Update(taskFolder);
                }
            }
            catch (System.Data.OptimisticConcurrencyException ex)
            {
                // This catch must come before the general Exception catch below, so that
                // concurrency conflicts are logged as warnings and not as errors.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_UpdateFolder", ex.Message);
                throw this.ConvertExceptions(ex);
            }
            catch (Exception exception)
            {
                // Every other failure, including the ownership fault thrown inside the try, is
                // logged as an error and passed through ConvertExceptions.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_UpdateFolder", exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }

        }

        /// <summary>
        /// Allows you to retrieve a Task folder by its id
        /// </summary>
        /// <param name="projectId">The id of the project that the task folder belongs to</param>
        /// <param name="taskFolderId">The id of the task folder to retrieve</param>
        /// <returns>The RemoteTaskFolder</returns>
        public RemoteTaskFolder Task_RetrieveFolderById(string project_id, string task_folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolderById");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both ids are parsed before the membership check, so a bad id string fails early.
            int taskFolderId = RestUtils.ConvertToInt32(task_folder_id, "task_folder_id");

            //Make sure that the specified user actually belongs to the product
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            
            
            // make sure we are allowed to View
            if (!IsAuthorized(projectId,
                Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }
  
            //OK, now try to retrieve the task by its id
            TaskManager taskManager = new TaskManager();
            
            try
            {
                TaskFolder taskFolder = taskManager.TaskFolder_GetById(taskFolderId);

                // A missing folder produces a null response rather than a fault, and this path
                // returns without the exit log entry.
                if (taskFolder == null)
                {
                    return null;
                }
                // A folder that exists in another project is reported as a fault, so a caller can
                // tell it apart from a folder that does not exist.
                if (taskFolder.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                RemoteTaskFolder remoteTaskFolder = new RemoteTaskFolder();
                // This uses the entity-based mapping, the same one used by
                // Task_RetrieveFoldersByParent.
                PopulationFunctions.PopulateTaskFolder(
                    remoteTaskFolder,
                    taskFolder,
                    "");

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                return remoteTaskFolder;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Task_RetrieveFolderById", exception);
                throw this.ConvertExceptions(exception);
            }
        }
        #endregion

        #region TestCase Methods

        /// <summary>
        /// Counts the number of test cases belonging to a specific release
        /// </summary>
        /// <param name="projectId">The project id to use</param>
        /// <param name="releaseId">The id of the release we're interested in</param>
        /// <returns>The number of test cases</returns>
        public long TestCase_Count1(string project_id, string release_id)
        {
            // This is the unfiltered form. It passes null for the filter list and leaves
            // everything else to TestCase_Count2.
            return this.TestCase_Count2(project_id, release_id, null);
        }

        /// <summary>
        /// Counts the number of test cases belonging to a specific release
        /// </summary>
        /// <param name="projectId">The project id to use</param>
        /// <param name="releaseId">The id of the release we're interested in</param>
        /// <returns>The number of test cases</returns>
        public long TestCase_Count2(string project_id, string release_id, List<RemoteFilter> remoteFilters)
        {
            // Both count overloads log under this one method name.
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_Count";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure we're authenticated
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
            // A missing release id gives null, and null selects the project-wide count below.
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure that the specified user actually belongs to the product
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before any filter is converted, so a caller outside the
            // project gets Unauthorized whatever filters were sent.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }


            // make sure we are allowed to view the item
            if (!IsAuthorized(projectId,
                Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }
            // The remote filter list is converted to the Hashtable form that both TestCaseManager
            // counting methods take.
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            long count;
            //OK, now try to count the test cases
            TestCaseManager testCaseManager = new TestCaseManager();
            // With a release the count covers only test cases tied to that release. Without one it
            // covers the whole project, and the same filters apply in both cases.
            if (releaseId.HasValue)
            {
                count = testCaseManager.CountByRelease(projectId, releaseId.Value, filters);
            }
            else
            {
                count = testCaseManager.Count(projectId, filters);
            }

            // The count is returned without a Flush, unlike the other exits in this file.
            Logger.LogExitingEvent(METHOD_NAME);
            return count;
        }

        #endregion
    }
}
