/*
 * Provides REST endpoints for task folders (list all, list under a parent, fetch one, update,
 * delete) and for test cases (count, add a parameter). Most methods check, in order, that the
 * session is authenticated, that a user id is present, that the user belongs to the project in the
 * URL, and that the user holds the needed permission on the artifact type. Only after all of these
 * checks pass do they call TaskManager or TestCaseManager. Business records are turned into remote
 * data objects through PopulationFunctions, and incoming data is applied through UpdateFunctions.
 * Failed checks throw WebFaultException, while business errors are logged and usually passed
 * through ConvertExceptions.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net;
using System.Data;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Returns every task folder in the project as one flat list built from the hierarchy view,
        /// rather than walking folders level by level. The caller needs project membership and Open
        /// permission on tasks. A project with no folders gives an empty list.
        /// </summary>
        public List<RemoteTaskFolder> Task_RetrieveFolders(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolders");

            // The session check comes before the user id check, and both fail with a bare 401 that
            // has no message body. A caller therefore learns nothing about the project until it is
            // signed in.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolders");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? currentUserId = AuthenticatedUserId;
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolders");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // The project id is parsed only after authentication, so an unauthenticated caller
            // gets 401 whatever the format of project_id.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId.Value);
            // Membership is decided by scanning every project the user belongs to. An id missing
            // from that list, including an id of a project that does not exist, gives 401 with a
            // message that names the id.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolders");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now make sure authorized to view tasks in this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Open))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolders");
                Logger.Flush();
                // Open permission on the Task artifact type is the read right here. A project
                // member who lacks it still gets 401, with a message body explaining why.
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Create the business objects
            TaskManager taskManager = new TaskManager();

            // Only the business calls sit inside this try. The authorization faults thrown above
            // leave the method as they are, without being logged as errors or converted.
            try
            {
                //Get just the hierarchy information (we'll get the name later)
                List<TaskFolderHierarchyView> taskFolders = taskManager.TaskFolder_GetList(projectId);
                List<RemoteTaskFolder> remoteFolders = new List<RemoteTaskFolder>();
                foreach (TaskFolderHierarchyView folderHierarchy in taskFolders)
                {
                    RemoteTaskFolder remoteFolder = new RemoteTaskFolder();
                    // This overload takes the project id as a separate argument alongside the
                    // hierarchy row, unlike the TaskFolder overload used by the other folder
                    // methods in this file.
                    PopulationFunctions.PopulateTaskFolder(projectId, remoteFolder, folderHierarchy);
                    remoteFolders.Add(remoteFolder);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolders");
                Logger.Flush();
                return remoteFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolders", exception);
                // The exception is logged first, and then whatever ConvertExceptions returns is
                // thrown in its place.
                throw ConvertExceptions(exception);
            }
        }

        #region Task Folders

        /// <summary>
        /// Lists the task folders directly under one parent folder, with the same membership and
        /// Open permission checks as Task_RetrieveFolders. When ConvertToInt32Nullable yields null
        /// for parent_task_folder_id, that null is passed straight into TaskFolder_GetByParentId.
        /// </summary>
        public List<RemoteTaskFolder> Task_RetrieveFoldersByParent(string project_id, string parent_task_folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFoldersByParent");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? currentUserId = AuthenticatedUserId;
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int? parentTaskFolderId = RestUtils.ConvertToInt32Nullable(parent_task_folder_id, "parent_task_folder_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now make sure authorized to view tasks in this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Open))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Create the business objects
            TaskManager taskManager = new TaskManager();

            try
            {
                //Get list of folders
                List<TaskFolder> taskFolders = taskManager.TaskFolder_GetByParentId(projectId, parentTaskFolderId, null, true, null, 0);
                // The other arguments of TaskFolder_GetByParentId are fixed at null, true, null
                // and 0, so a caller of this endpoint can only choose the project and the parent.
                List<RemoteTaskFolder> remoteFolders = new List<RemoteTaskFolder>();
                foreach (TaskFolder taskFolder in taskFolders)
                {
                    RemoteTaskFolder remoteFolder = new RemoteTaskFolder();
                    // Each folder is copied with an empty string as the third argument, the same
                    // value Task_RetrieveFolderById passes.
                    PopulationFunctions.PopulateTaskFolder(remoteFolder, taskFolder, "");
                    remoteFolders.Add(remoteFolder);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFoldersByParent");
                Logger.Flush();
                return remoteFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFoldersByParent", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes one task folder, which needs Delete permission on tasks in the project. If no
        /// folder has the given id, nothing is deleted and the method returns normally. For
        /// example, deleting folder 7 twice succeeds both times, and the second call does nothing.
        /// </summary>
        public void Task_DeleteFolder(string project_id, string task_folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_DeleteFolder");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The user id is read once here, after the HasValue check above, and this int is used
            // for the membership lookup.
            int currentUserId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskFolderId = RestUtils.ConvertToInt32(task_folder_id, "task_folder_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now make sure authorized to delete tasks in this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the task folder
                TaskManager taskManager = new TaskManager();
                TaskFolder taskFolder = taskManager.TaskFolder_GetById(taskFolderId);
                // A null result is not treated as an error. The request simply ends without any
                // change.
                if (taskFolder != null)
                {
                    //Make sure it belongs to the specified project
                    if (taskFolder.ProjectId != projectId)
                    {
                        // The ownership check keeps rights in one project from reaching folders in
                        // another. For example, if folder 7 lives in project 2 but the request
                        // names project 1, this fault is thrown, even when the user may delete in
                        // project 1. Because only OptimisticConcurrencyException is caught below,
                        // this fault leaves the method as thrown.
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Now delete it
                    taskManager.TaskFolder_Delete(taskFolderId);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_DeleteFolder", exception.Message, "Application");
                // A concurrency conflict is logged as a warning rather than as an error, and is
                // then thrown as converted by ConvertExceptions.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Saves changes to an existing task folder, which needs Edit permission on tasks. The
        /// folder is loaded from storage and the incoming values are copied onto it, so only the
        /// fields that UpdateTaskFolderData copies can change.
        /// </summary>
        public void Task_UpdateFolder(string project_id, RemoteTaskFolder remoteTaskFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_UpdateFolder");

            //Make sure the data passed is valid
            if (!remoteTaskFolder.TaskFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                // The folder id check runs before authentication, so even an unauthenticated
                // caller receives this ArgumentMissing fault rather than 401.
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int currentUserId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now make sure authorized to modify tasks in this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_UpdateFolder");
                Logger.Flush();
                // Changing a folder needs Edit permission, the same right that is checked for
                // modifying tasks.
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTasks, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the task folder
                TaskManager taskManager = new TaskManager();
                // If no folder has this id, nothing is updated and the method returns normally
                // without reporting it.
                TaskFolder taskFolder = taskManager.TaskFolder_GetById(remoteTaskFolder.TaskFolderId.Value);
                if (taskFolder != null)
                {
                    //Make sure it belongs to the specified project
                    if (taskFolder.ProjectId != projectId)
                    {
                        // The ownership fault is thrown inside the try, so the general catch below
                        // logs it and passes it through ConvertExceptions.
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Update with the incoming values
                    UpdateFunctions.UpdateTaskFolderData(taskFolder, remoteTaskFolder);
                    //Save the changes
                    taskManager.TaskFolder_Update(taskFolder);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_UpdateFolder", exception.Message, "Application");
                // This specific catch is listed before the general one, as C# requires. A
                // concurrency conflict therefore becomes HTTP 409 carrying the exception message,
                // instead of going through ConvertExceptions.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_UpdateFolder", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Fetches one task folder by id after the membership and Open permission checks. An
        /// unknown id returns null rather than a fault, while a folder from another project raises
        /// ItemNotBelongToProject.
        /// </summary>
        public RemoteTaskFolder Task_RetrieveFolderById(string project_id, string task_folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolderById");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? currentUserId = AuthenticatedUserId;
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskFolderId = RestUtils.ConvertToInt32(task_folder_id, "task_folder_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now make sure authorized to view tasks in this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Open))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTasks, HttpStatusCode.Unauthorized);
            }

            //Create the business objects
            TaskManager taskManager = new TaskManager();

            try
            {
                //Retrieve the task folder
                TaskFolder taskFolder = taskManager.TaskFolder_GetById(taskFolderId);
                if (taskFolder == null)
                {
                    // Callers must be ready for a null result, because a missing folder is
                    // reported only in this way.
                    return null;
                }

                //Make sure it belongs to the specified project
                if (taskFolder.ProjectId != projectId)
                {
                    // This fault is thrown inside the try, so the catch below logs it as an error
                    // and rethrows whatever ConvertExceptions makes of it.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert to remote object for transmission and return
                RemoteTaskFolder remoteTaskFolder = new RemoteTaskFolder();
                PopulationFunctions.PopulateTaskFolder(remoteTaskFolder, taskFolder, "");
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolderById");
                Logger.Flush();
                return remoteTaskFolder;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Task_RetrieveFolderById", exception);
                throw ConvertExceptions(exception);
            }
        }


        #endregion

        //Test Cases
        #region Test Cases

        public long TestCase_Count1(string project_id, string release_id)
        {
            // The caller sends no filters, so null is passed on as the filter list.
            // TestCase_Count2 hands that null to PopulateFilters.
            return TestCase_Count2(project_id, release_id, null);
        }

        /// <summary>
        /// Counts test cases in a project, optionally limited to one release and narrowed by remote
        /// filters. The caller needs membership and Open permission on test cases. The filters are
        /// converted into a Hashtable before either count call.
        /// </summary>
        public long TestCase_Count2(string project_id, string release_id, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Count");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? currentUserId = AuthenticatedUserId;
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The release is optional, and its presence alone decides which count method is used
            // below.
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Count");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now make sure authorized in this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Open))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Count");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //Convert the incoming filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            // Both branches assign count, so no starting value is needed.
            long count;
            // For example, release_id "5" counts through CountByRelease with release 5, and a null
            // release counts across the whole project with Count. The trailing arguments are the
            // same in both calls, so only the release scope differs.
            if (releaseId.HasValue)
            {
                //Do the count
                TestCaseManager testCaseManager = new TestCaseManager();
                count = testCaseManager.CountByRelease(projectId, releaseId.Value, filters, 0, -999, false, false);
            }
            else
            {
                //Do the count
                TestCaseManager testCaseManager = new TestCaseManager();
                count = testCaseManager.Count(projectId, filters, 0, -999, false, false);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Count");
            return count;
        }

        /// <summary>
        /// A test case-specific method to add a parameter. 
        /// </summary>
        public RemoteTestCaseParameter TestCase_AddParameter(string project_id, RemoteTestCaseParameter remoteTestCaseParameter)
        {
            // Adds a named parameter with a default value to a test case and returns the same
            // object with its new id filled in. The caller needs Edit permission on test cases.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddParameter");

            // The id must arrive empty because it is assigned on insert. For example, a body
            // carrying TestCaseParameterId 12 is rejected with DataObjectPrimaryKeyNotNull before
            // any authentication check.
            if (remoteTestCaseParameter.TestCaseParameterId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddParameter");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseParameterIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddParameter");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have an authenticated user
            int? currentUserId = AuthenticatedUserId;
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddParameter");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the project id and see if the user is a member of it
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddParameter");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure authorized in this project
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddParameter");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Create the new parameter record
                TestCaseManager testCaseManager = new TestCaseManager();

                //Make sure the test case belongs to the project
                TestCase testCase = testCaseManager.RetrieveById(null, remoteTestCaseParameter.TestCaseId, false);
                // The test case is loaded only to compare its project with the one in the URL. A
                // parameter aimed at a test case in another project is refused with
                // ItemNotBelongToProject.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // The id returned by InsertParameter is written back onto the incoming object, and
                // that object is what the caller gets back.
                remoteTestCaseParameter.TestCaseParameterId = testCaseManager.InsertParameter(
                    remoteTestCaseParameter.TestCaseId,
                    remoteTestCaseParameter.Name,
                    remoteTestCaseParameter.DefaultValue);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddParameter");
                Logger.Flush();
                return remoteTestCaseParameter;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddParameter", exception);
                Logger.Flush();
                // The exception is rethrown unchanged rather than through ConvertExceptions. The
                // ItemNotBelongToProject fault therefore reaches the caller exactly as it was
                // created.
                throw;
            }
        }

        #endregion
    }
}
