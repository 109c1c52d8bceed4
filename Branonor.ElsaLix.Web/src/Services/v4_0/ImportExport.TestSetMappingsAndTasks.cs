/*
 * Exposes the test-set mapping, test-set comment and task operations of the v4.0 import/export
 * service as members of the partial ImportExport class. Most methods follow one sequence: log
 * entry, require an authenticated session, require a connected project, and look up a permission
 * row for the current project role. They then call a business manager and convert its results into
 * Remote transfer objects through PopulationFunctions. A failed check logs the exit and throws a
 * fault built by CreateFault before any manager is called. Task reads attach custom property
 * values using the definitions of the project's template, and Task_Update saves both the task and
 * its custom properties before queuing a notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Security.Permissions;
using System.ServiceModel;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Schema;

using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.Web.Services.v4_0;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, IImportExport, IService
    {
        /// <summary>
        /// Adds a test case to a test set and returns a one-element list holding the caller's own
        /// mapping object, with TestSetTestCaseId set from the manager's result. For example, if
        /// AddTestCase returns 57, the list holds the same instance with TestSetTestCaseId 57.
        /// existingTestSetTestCaseId is passed straight through to TestSetManager.AddTestCase along
        /// with the mapping's test set, test case and owner ids.
        /// </summary>
        public List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping, int? existingTestSetTestCaseId, List<RemoteTestSetTestCaseParameter> parameters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_AddTestMapping");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_AddTestMapping");
				Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var userId = AuthenticatedUserId;

            //Make sure we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_AddTestMapping");
				Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // The manager call below uses this connected project's id, not one read from the
            // mapping.
            int projectId = AuthorizedProject;

            //Make sure we have permission to modify test cases
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, 2) == null)
            {
                // Reached when no permission table is loaded or the role has no test-case row for
                // permission id 2; the null test comes first so
                // FindByProjectRoleIdArtifactTypeIdPermissionId is never called on a null table.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_AddTestMapping");
				Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            // Only the manager work sits inside the try, so the fault checks above are not logged
            // as errors; failures here are logged and rethrown with a bare throw, which keeps the
            // original exception and stack trace for the caller.
            try
            {
                TestSetManager manager = new TestSetManager();
                Int32 testSetTestCaseId;
                // A null list and an empty list are handled alike: both send null as the
                // parameters to AddTestCase rather than an empty dictionary.
                if (parameters != null && parameters.Count > 0)
                {
                    Dictionary<string, string> testParameters= new Dictionary<string, string>();
                    foreach(RemoteTestSetTestCaseParameter param in parameters)
                    {
                        // Dictionary.Add throws ArgumentException when two parameters share a
                        // name, so a duplicate name stops the add before AddTestCase runs; the
                        // catch below logs and rethrows it.
                        testParameters.Add(param.Name, param.Value);
                    }
                    testSetTestCaseId = manager.AddTestCase(projectId, remoteTestSetTestCaseMapping.TestSetId, remoteTestSetTestCaseMapping.TestCaseId, remoteTestSetTestCaseMapping.OwnerId, existingTestSetTestCaseId, testParameters);
                }
                else
                { 
                    testSetTestCaseId = manager.AddTestCase(projectId, remoteTestSetTestCaseMapping.TestSetId, remoteTestSetTestCaseMapping.TestCaseId, remoteTestSetTestCaseMapping.OwnerId, existingTestSetTestCaseId, null);
                }
                List<RemoteTestSetTestCaseMapping> remoteTestSetTestCaseMappings = new List<RemoteTestSetTestCaseMapping>();
                // The input object is changed in place and reused as the result, so the caller's
                // instance carries the new id as well.
                remoteTestSetTestCaseMapping.TestSetTestCaseId = testSetTestCaseId;
                remoteTestSetTestCaseMappings.Add(remoteTestSetTestCaseMapping);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_AddTestMapping");
				Logger.Flush();
                return remoteTestSetTestCaseMappings;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_AddTestMapping", exception);
				Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Removes one test case entry from a test set, identified by the mapping's TestSetId and
        /// TestSetTestCaseId; the mapping's TestCaseId and OwnerId are not read. It applies the
        /// same authentication, project and test-case permission checks as TestSet_AddTestMapping.
        /// </summary>
        public void TestSet_RemoveTestMapping(RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RemoveTestMapping");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RemoveTestMapping");
				Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var userId = AuthenticatedUserId;

            //Make sure we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RemoveTestMapping");
				Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have permission to modify test cases
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, 2) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RemoveTestMapping");
				Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                // The connected project's id is passed with the test set and entry ids taken from
                // the mapping.
                new TestSetManager().RemoveTestCase(projectId, remoteTestSetTestCaseMapping.TestSetId, remoteTestSetTestCaseMapping.TestSetTestCaseId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RemoveTestMapping", exception);
				Logger.Flush();
                throw;
            }

            // Reached only when RemoveTestCase returns normally; on failure the catch writes an
            // error event instead of this exit event.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RemoveTestMapping");
			Logger.Flush();
        }

        /// <summary>
        /// Returns a test set's comments through the shared commentRetrieve helper. An id of zero
        /// or below returns an empty list without calling the helper; for example, TestSetId 0
        /// yields an empty list. This method makes no authentication or permission checks of its
        /// own.
        /// </summary>
        public List<RemoteComment> TestSet_RetrieveComments(Int32 TestSetId)
        {
            // Get the id to test if item is empty
            List<RemoteComment> RemoteComments = new List<RemoteComment>();

            if (TestSetId > 0)
            {
                RemoteComments = commentRetrieve(TestSetId, Artifact.ArtifactTypeEnum.TestSet);
            }

            return RemoteComments;
        }


        /// <summary>
        /// Passes the comment to the shared createComment helper with the test-set artifact type;
        /// this method makes no checks of its own before delegating.
        /// </summary>
        public RemoteComment TestSet_CreateComment(RemoteComment remoteComment)
        {
            return createComment(remoteComment, Artifact.ArtifactTypeEnum.TestSet);
        }

        /// <summary>
        /// Counts the tasks of the connected project that match the given filters.
        /// PopulationFunctions.PopulateFilters turns the remote filters into a Hashtable.
        /// TaskManager.Count then receives the same trailing arguments (0, null, false) that the
        /// task Retrieve calls below pass after their filters.
        /// </summary>
        public long Task_Count(List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Count");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var userId = AuthenticatedUserId;

            //Make sure we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Count");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're an authorized user
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, 4) == null)
            {
                // Reached when no permission table is loaded or the role has no task row for
                // permission id 4, the id that each permission-checked task read in this file
                // tests.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Count");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            // No try block surrounds the conversion and count, so any exception from them reaches
            // the caller as it is, without an error event.
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            long count = new TaskManager().Count(projectId, filters, 0, null, false);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Count");
            return count;
        }

        /// <summary>
        /// Returns one page of the connected project's tasks, filtered on a CreationDate range that
        /// starts at creationDate and sorted by CreationDate ascending. startRow and numberOfRows
        /// select the page. Each task is returned as a RemoteTask with its custom property values
        /// filled in.
        /// </summary>
        public List<RemoteTask> Task_RetrieveNew(DateTime creationDate, int startRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveNew");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveNew");
				Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var userId = AuthenticatedUserId;

            //Make sure we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveNew");
				Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're an authorized user
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, 4) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveNew");
				Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks);
            }

            //Get the project template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            TaskManager taskManager = new TaskManager();

            //Retrieve the new tasks (uses filters to provide listing capability)
            System.Collections.Hashtable filters = new System.Collections.Hashtable();
            // Only StartDate and ConsiderTimes are set on the range; it is stored under the
            // CreationDate key, the same property the results are sorted on below.
            Branonor.ElsaLix.Common.DateRange range = new Branonor.ElsaLix.Common.DateRange();
            range.StartDate = creationDate;
            range.ConsiderTimes = true;
            filters.Add("CreationDate", range);

            // The property name CreationDate with true gives ascending order; the trailing
            // arguments match those Task_Retrieve passes.
            List<TaskView> tasks = taskManager.Retrieve(projectId, "CreationDate", true, startRow, numberOfRows, filters, 0, null, false, true);

            //Get the custom property list and their options
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task, false, false, false);

            // The definitions are fetched once and shared by every task in the loop, which copies
            // the standard fields first and then the custom property values.
            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            foreach (TaskView task in tasks)
            {
                //Convert to remote object
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);
                // Custom values are read from the TaskView and mapped through the template's
                // definitions, unlike Task_RetrieveById, which loads a separate
                // ArtifactCustomProperty record.
                PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveNew");
			Logger.Flush();
            return remoteTasks;
        }

        /// <summary>
        /// Runs a general filtered, sorted and paged task query for the connected project. The sort
        /// is checked before authentication, so a call without a sort fails with ArgumentMissing
        /// even when the session is not authenticated. The sort's PropertyName and SortAscending go
        /// straight to TaskManager.Retrieve.
        /// </summary>
        public List<RemoteTask> Task_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Retrieve");

            //Verify that we have a sort
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Retrieve");
				Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Retrieve");
				Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var userId = AuthenticatedUserId;

            //Make sure we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Retrieve");
				Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're an authorized user
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, 4) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Retrieve");
				Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks); ;
            }

            //Populate the filters that we've been passed
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the project template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            // Apart from the caller-chosen sort and filters, the steps match Task_RetrieveNew: one
            // template lookup, one Retrieve call, one definition lookup, then conversion task by
            // task.
            TaskManager taskManager = new TaskManager();

            //Retrieve the results
            List<TaskView> tasks = taskManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, null, false, true);

            //Get the custom property list and their options
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task, false, false, false);

            List<RemoteTask> remoteTasks = new List<RemoteTask>();
            foreach (TaskView task in tasks)
            {
                //Convert to remote object
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);
                PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                remoteTasks.Add(remoteTask);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Retrieve");
			Logger.Flush();
            return remoteTasks;
        }

        /// <summary>
        /// Returns the tasks owned by the authenticated user. Only authentication is required:
        /// there is no project or permission check, and the owner lookup is passed no project id.
        /// Exceptions inside are logged and passed through ConvertExceptions before being thrown.
        /// </summary>
        public List<RemoteTask> Task_RetrieveForOwner()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveForOwner");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveForOwner");
				Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var userId = AuthenticatedUserId;

            try
            {
                TaskManager taskManager = new TaskManager();

                //Retrieve the results
                List<TaskView> tasks = taskManager.RetrieveByOwnerId(userId, null, null, false, false);

                List<RemoteTask> remoteTasks = new List<RemoteTask>();
                foreach (TaskView task in tasks)
                {
                    //Convert to remote object
                    RemoteTask remoteTask = new RemoteTask();
                    PopulationFunctions.PopulateTask(remoteTask, task);
                    // Template and definitions are looked up for each task from that task's own
                    // ProjectId, since the lookup above is not tied to one project. For example,
                    // three tasks give three template lookups and three definition lookups, even
                    // when all three share a project.
                    int projectTemplateId = new TemplateManager().RetrieveForProject(task.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Task, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteTask, task, customProperties);
                    remoteTasks.Add(remoteTask);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveForOwner");
				Logger.Flush();
                return remoteTasks;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveForOwner", exception);
                // The value returned by ConvertExceptions is thrown in place of the original
                // exception.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns one task of the connected project with its stored custom property values, or
        /// null when the task does not exist. A task from another project produces an
        /// ItemNotBelongToProject fault, which the handler below does not catch, so it reaches the
        /// caller.
        /// </summary>
        public RemoteTask Task_RetrieveById(int taskId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveById");

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveById");
				Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            var userId = AuthenticatedUserId;

            //Make sure we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveById");
				Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're an authorized user
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, 4) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveById");
				Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTasks); ;
            }

            //Instantiate the business class
            TaskManager taskManager = new TaskManager();

            try
            {
                // ArtifactNotExistsException from this call is the case that the catch below turns
                // into a null result.
                TaskView task = taskManager.TaskView_RetrieveById(taskId, false);

                //Make sure the artifact belongs to the current project
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Get the project template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Get the custom property list and their options
                ArtifactCustomProperty artifactCustomProperty = new CustomPropertyManager().ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, taskId, Artifact.ArtifactTypeEnum.Task, true, null);

                // Standard fields are copied first, then the custom values; this
                // PopulateCustomProperties overload takes the stored ArtifactCustomProperty
                // instead of the TaskView and definitions used by the list methods.
                RemoteTask remoteTask = new RemoteTask();
                PopulationFunctions.PopulateTask(remoteTask, task);
                PopulationFunctions.PopulateCustomProperties(remoteTask, artifactCustomProperty);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveById");
				Logger.Flush();
                return remoteTask;
            }
            catch (ArtifactNotExistsException)
            {
                //Log this exception, but we don't need to alert the caller, just return null
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_RetrieveById", "Unable to locate requested task");
				Logger.Flush();
                // A missing task is reported as a warning and a null return, not a fault, so
                // callers must test the result for null.
                return null;
            }
        }

        /// <summary>
        /// Applies a RemoteTask to the stored task and its custom properties, then queues a
        /// notification. Checks run in this order: TaskId present, session authenticated, project
        /// connected, task permission id 2, so a missing TaskId fails even before authentication.
        /// Validation, concurrency and missing-task exceptions are logged as warnings and
        /// converted; other exceptions from the try block pass through unchanged.
        /// </summary>
        public void Task_Update(RemoteTask remoteTask)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Update");

            //First make sure a valid PK is supplied
            if (!remoteTask.TaskId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Update");
				Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Update");
				Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Update");
				Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're an authorized user
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Task, 2) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Update");
				Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTasks);
            }

            try
            {
                //Get the project template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business class
                TaskManager taskManager = new TaskManager();
                // One CustomPropertyManager instance serves both the custom property read below
                // and the save after the task update.
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Update the object
                Task task = taskManager.RetrieveById(remoteTask.TaskId.Value, false);

                //Get the custom property list and their options
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTask.TaskId.Value, Artifact.ArtifactTypeEnum.Task, true, null);

                //Make sure the artifact belongs to the current project
                if (task.ProjectId != projectId)
                {
                    // Both the task and its custom properties are loaded at this point but not yet
                    // changed; the fault stops the update before UpdateTaskData runs.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // Copies the remote fields onto the loaded Task entity using the template id;
                // nothing is written until taskManager.Update below.
                UpdateFunctions.UpdateTaskData(projectTemplateId, task, remoteTask);
                // Validation messages are collected here, not thrown from inside.
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTask, projectId, Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, projectTemplateId);

                //See if we have any validation messages
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    // All custom property messages are gathered first and passed to
                    // CreateValidationException together, so one exception carries every message.
                    // The task entity has been changed in memory at this point, but neither entity
                    // has been saved.
                    throw CreateValidationException(validationMessages);
                }

                //Create the artifact change sets
                Artifact artifactNew = ArtifactHelper.Clone<Task>(task);
                // Copies of the updated task and its custom properties are taken before saving,
                // and the notification receives these copies rather than the instances passed to
                // the save calls.
                ArtifactCustomProperty artifactCustomPropertyNew = CustomPropertyHelper.Clone(artifactCustomProperty);

                // The task is saved first, then its custom properties, both under the
                // authenticated user's id with the same trailing null and true arguments.
                taskManager.Update(task, userId, null, true);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Add a notification to the queue
                try
                {
                    // A notification failure is logged with the task number and not rethrown, so
                    // the update still completes normally when the notification cannot be queued.
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(artifactNew, artifactCustomPropertyNew, null, null);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Task_Update", exception, "Sending message for Task #" + task.TaskId + ".");
                }
            }
            catch (DataValidationException exception)
            {
                // Validation problems, whether from the manager calls or from the collected custom
                // property messages when they arrive as DataValidationException, are logged as
                // warnings and converted by ConvertExceptions.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Update", exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Update", exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException exception)
            {
                // Unlike Task_RetrieveById, a missing task here is not turned into a null result;
                // the exception is converted and thrown.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Task_Update", "Unable to locate requested task");
				Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
    }
}
