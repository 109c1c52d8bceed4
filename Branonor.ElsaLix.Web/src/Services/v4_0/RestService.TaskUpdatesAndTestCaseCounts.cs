/*
 * Implements REST endpoints for updating, deleting and commenting on tasks, and for listing,
 * counting and adding parameters to test cases. Each guarded endpoint runs the same sequence. It
 * logs entry and rejects callers who are not authenticated or have no user ID with 401. It then
 * parses the path strings to integers, requires the project to be among those returned for the
 * user, and checks the per-artifact permission before calling business managers. Early exits log
 * the exit and flush the logger before throwing. Endpoints that change data reload the stored
 * artifact and compare its ProjectId with the URL project before writing. The two comment
 * endpoints skip these checks here and hand straight to commentRetrieve and createComment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Security;
using System.Data.EntityClient;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The implementation of the Rest-based web service
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Task Methods

        // Updates a task in a project
        public void Task_Update(string project_id, DataObjects.RemoteTask remoteTask)
        {
            //First thing, start a logger event
            const string METHOD_NAME = "Task_Update";
            // Entry is logged before any validation, so rejected calls also appear in the log,
            // each followed by a matching exit entry and a flush.
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we have a valid Task ID
            if (!remoteTask.TaskId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();

                // The ID check runs before authentication, so a body without TaskId is refused
                // with an ArgumentMissing fault whether or not the caller is signed in.
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TaskIdMissing);
            }

            //also make sure that user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Being authenticated is not enough on its own: the user ID is needed later for the
            // project lookup and as the acting user for the saves. A missing ID is therefore also
            // answered with 401.
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Captured once and reused as the acting user for the project lookup, the task update
            // and the custom property save.
            int userId = AuthenticatedUserId.Value;

            // project_id arrives as a string and is parsed only after authentication has passed,
            // so unauthenticated callers are rejected before any parsing happens.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projMgr = new ProjectManager();

            // Membership check. The project must appear in the list returned for this user. For
            // example, a user whose projects are 3 and 7 who calls with project_id "5" gets 401,
            // with 5 formatted into the message.
            if (!projMgr.RetrieveForUser(userId).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();

                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            // Membership alone does not allow writes. The user's rights must also grant Modify on
            // the Task artifact type, checked as a separate step.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();

                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTasks, HttpStatusCode.Unauthorized);
            }

            // Only the three exception types caught below are translated. Any other exception from
            // inside this block, including faults made by CreateFault, leaves the method
            // unchanged.
            try
            {
                //Need to retrieve the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business object
                TaskManager taskManager = new TaskManager();
                CustomPropertyManager customManager = new CustomPropertyManager();

                //Populate a Task object by retrieving it
                DataModel.Task task = taskManager.RetrieveById(remoteTask.TaskId.Value, false);
                // Custom property values are loaded with the template ID looked up from the
                // project, so values and definitions come from the same template. If either lookup
                // throws ArtifactNotExistsException, the last catch answers 404.
                ArtifactCustomProperty artifactCustomProperty = customManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTask.TaskId.Value, Artifact.ArtifactTypeEnum.Task, true, null);

                //Make sure Task belongs to the specified project
                if (task.ProjectId != projectId)
                {
                    // Stops a task from another project being edited through this project's URL.
                    // For example, task 12 stored under project 4 but requested via project 9 is
                    // refused before any field is copied onto it.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate and update the task data
                UpdateFunctions.UpdateTaskData(projectTemplateId, task, remoteTask);

                //Populate and update the custom properties data
                Dictionary<String, String> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTask, projectId, Artifact.ArtifactTypeEnum.Task, remoteTask.TaskId.Value, projectTemplateId);

                //If we have any validation errors from the custom properties, we need to throw an exception. 
                if (validationErrors != null && validationErrors.Count > 0)
                {
                    // Any invalid custom value aborts here, before either save runs, so neither
                    // the task nor its custom properties are written.
                    throw CreateValidationException(validationErrors);
                }

                //Remember to clone the artifacts prior to modifying in order to send correct notifications
                Artifact taskClone = task.Clone<DataModel.Task>();
                // Both clones are taken after the request data has been applied in memory and
                // before saving. They are the objects handed to the notification below.
                ArtifactCustomProperty customPropertyClone = artifactCustomProperty.Clone();

                //Save back to the database
                taskManager.Update(task, userId, null, true);
                // The task is saved first and its custom properties second, as two separate calls.
                // The custom property save runs only if the task update did not throw.
                customManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Send a notification if necessary
                try
                {
                    // Notification sending has its own try block, so a failure here cannot fail
                    // the request after both saves have completed.
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(taskClone, customPropertyClone, null, null);
                }
                catch (Exception notificationException)
                {
                    // The error is logged under the bare method name with the task number added,
                    // and is not rethrown. The caller still receives success.
                    Logger.LogErrorEvent(METHOD_NAME, notificationException, "Sending message for Task #" + task.TaskId + ".");
                }
            }
            catch (DataValidationException exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, exception.Message);
                // Validation failures raised by the managers are logged as warnings, and the
                // result of ConvertExceptions is what the client receives.
                throw ConvertExceptions(exception);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, exception.Message);
                // A concurrency conflict raised during the saves takes the same logging and
                // conversion route as a validation failure.
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, Resources.Messages.Services_TaskNotFound);
                Logger.Flush();

                // A missing task becomes HTTP 404 carrying the task-not-found message rather than
                // a generic fault.
                throw new WebFaultException<string>(Resources.Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }
        }

        // Deletes a task in a project
        public void Task_Delete(string project_id, string task_id)
        {
            // There is no request body to check first, so authentication is the first gate in this
            // method.
            Logger.LogEnteringEvent(CLASS_NAME + "::Task_Delete");

            //also make sure that user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::Task_Delete");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::Task_Delete");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both path IDs are parsed only after authentication succeeds.
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");

            ProjectManager projMgr = new ProjectManager();

            if (!projMgr.RetrieveForUser(AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::Task_Delete");
                Logger.Flush();

                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            // Deleting requires the Delete permission on tasks, which is checked separately from
            // the Modify permission used by Task_Update.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::Task_Delete");
                Logger.Flush();

                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the business object and delete the task
                TaskManager taskManager = new TaskManager();

                //Make sure Task belongs to the specified project
                DataModel.Task task = taskManager.RetrieveById(taskId, false);
                // The task is loaded only to compare its project. For example, task 12 in project
                // 4 requested through project 9 is refused, and MarkAsDeleted is never reached.
                if (task.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // Receives the project, the task and the acting user, and runs only after the
                // ownership check has passed.
                taskManager.MarkAsDeleted(projectId, taskId, AuthenticatedUserId.Value);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::Task_Delete", exception.Message);
                // Concurrency conflicts are converted as in Task_Update. DataValidationException
                // is not caught in this method and propagates as thrown.
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::Task_Delete", Resources.Messages.Services_TaskNotFound);
                Logger.Flush();

                throw new WebFaultException<string>(Resources.Messages.Services_TaskNotFound, HttpStatusCode.NotFound);
            }
        }

        // Retrieves a list of task comments
        public List<DataObjects.RemoteComment> Task_RetrieveComments(string project_id, string task_id)
        {
            // Starts as an empty list, so the method returns an empty list rather than null when
            // no lookup is made.
            List<DataObjects.RemoteComment> returnComments = new List<DataObjects.RemoteComment>();

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");
            // Only positive task IDs are looked up. A task_id of "0" or "-3" returns the empty
            // list without calling commentRetrieve.
            if (taskId > 0)
            {
                returnComments = this.commentRetrieve(projectId, taskId, Artifact.ArtifactTypeEnum.Task);
            }

            return returnComments;
        }

        // Creates a task comment
        public DataObjects.RemoteComment Task_CreateComment(string project_id, string task_id, DataObjects.RemoteComment remoteComment)
        {
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int taskId = RestUtils.ConvertToInt32(task_id, "task_id");
            // The path task_id fills in ArtifactId only when the body left it below 1. For
            // example, a body ArtifactId of 0 with task_id "15" becomes 15, while a body
            // ArtifactId of 8 is kept even when the path says 15.
            if (remoteComment.ArtifactId < 1 && taskId > 0)
            {
                remoteComment.ArtifactId = taskId;
            }

            // Whatever createComment returns is handed back to the caller unchanged.
            return this.createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.Task);
        }
        #endregion

        #region TestCase Methods

        // Retrieves the test cases associated with a specific release
        public List<DataObjects.RemoteTestCase> TestCase_RetrieveByReleaseId(
            string project_id,
            string release_id,
            string starting_row,
            string number_of_rows,
            List<DataObjects.RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "::TestCase_RetrieveByReleaseId");

            //also make sure that user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_RetrieveByReleaseId");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_RetrieveByReleaseId");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int releaseId = RestUtils.ConvertToInt32(release_id, "release_id");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // Paging values are parsed from strings and passed to the manager as they are. No
            // range check on starting_row or number_of_rows happens in this method.
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");

            ProjectManager projMgr = new ProjectManager();

            if (!projMgr.RetrieveForUser(AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_RetrieveByReleaseId");
                Logger.Flush();

                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            // Reading test cases requires View permission on the TestCase artifact type.
            // Membership in the project alone is not sufficient.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_RetrieveByReleaseId");
                Logger.Flush();

                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //First we populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Need to retrieve the project template
            int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

            //Instantiate the business object and retrieve the test cases
            Business.TestCaseManager testCaseManager = new Business.TestCaseManager();
            // Paging and filtering are done inside the manager call. The literal arguments around
            // startingRow, numberOfRows and filters are the same on every request.
            List<DataModel.TestCaseReleaseView> testCases = testCaseManager.RetrieveByReleaseId(
                projectId,
                releaseId,
                "Name",
                true,
                startingRow,
                numberOfRows,
                filters,
                0,
                null,
                false,
                true);

            //Now we need to extract the template's custom property definitions
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are fetched once per request and reused for every test case in the
            // loop below, rather than once per row.
            List<DataModel.CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

            //Now go through each of the test cases and populate the remote data object
            List<DataObjects.RemoteTestCase> remoteTestCases = new List<DataObjects.RemoteTestCase>();
            // The output keeps the order the manager returned. When nothing matches, the loop is
            // skipped and an empty list is returned.
            foreach (DataModel.TestCaseReleaseView testCase in testCases)
            {
                //First we populate the main and extension tables
                DataObjects.RemoteTestCase remoteTestCase = new DataObjects.RemoteTestCase();
                // Core fields are copied first. Custom property values are then added from the
                // same view row, using the shared definitions fetched above.
                PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);

                //Now the custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);

                remoteTestCases.Add(remoteTestCase);
            }

            Logger.LogExitingEvent(CLASS_NAME + "::TestCase_RetrieveByReleaseId");
            // The success path flushes the logger, as the early exits do.
            Logger.Flush();

            return remoteTestCases;
        }

        // Counts the number of test cases in the project
        public Int64 TestCase_Count1(string project_id)
        {
            // Delegates with null filters, so both count endpoints share one authorization and
            // counting path.
            return this.TestCase_Count2(project_id, null);
        }

        // Counts the number of test cases meeting the filter conditions in the project
        public Int64 TestCase_Count2(string project_id, List<DataObjects.RemoteFilter> remoteFilters)
        {
            // Entry is logged under the name TestCase_Count for both overloads.
            Logger.LogEnteringEvent(CLASS_NAME + "::TestCase_Count");
            
            //also make sure that user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_Count");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_Count");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Parsed only after both authentication checks have passed.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            ProjectManager projMgr = new ProjectManager();
            if (!projMgr.RetrieveForUser(AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_Count");
                Logger.Flush();

                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_Count");
                Logger.Flush();

                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //First we populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Instantiate the business object and count the test cases
            TestCaseManager testCaseManager = new TestCaseManager();
            // The filter table is the only request-dependent input besides the project. The
            // trailing literal arguments are fixed for every call.
            Int64 count = testCaseManager.Count(projectId, filters, 0, -999, false, false);

            // This success path logs the exit but does not flush, unlike the retrieval endpoint
            // above.
            Logger.LogExitingEvent(CLASS_NAME + "::TestCase_Count");
            return count;
        }

        //Methods for working with test case parameters
        public DataObjects.RemoteTestCaseParameter TestCase_AddParameter(string project_id, DataObjects.RemoteTestCaseParameter remoteTestCaseParameter)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "::TestCase_AddParameter");

            //Make sure that they aren't changing the data-item-id that should be auto-generated
            if (remoteTestCaseParameter.TestCaseParameterId != null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_AddParameter");
                Logger.Flush();

                // A client-supplied parameter ID is refused, even before authentication, because
                // the ID is assigned from the value InsertParameter returns below.
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseParameterIdNotNull);
            }

            //also make sure that user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_AddParameter");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_AddParameter");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projMgr = new ProjectManager();

            if (!projMgr.RetrieveForUser(AuthenticatedUserId.Value).Any(p => (p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_AddParameter");
                Logger.Flush();

                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            // Adding a parameter counts as modifying the test case, so Modify permission on the
            // TestCase type is required.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_AddParameter");
                Logger.Flush();

                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            // Every exception inside this block, including the ownership fault, is logged as an
            // error and rethrown with a bare throw, which keeps the original stack trace.
            try
            {
                TestCaseManager tcMgr = new TestCaseManager();
                //Make sure the test case belongs to the specified project
                DataModel.TestCase testCase = tcMgr.RetrieveByIdWithSteps(projectId, remoteTestCaseParameter.TestCaseId, false);
                // The test case named in the body must belong to the URL's project. Without this
                // check, a parameter could be attached to another project's test case.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // The new ID from InsertParameter is written back onto the request object, which
                // is then returned as the response. For example, a body with TestCaseId 20, a Name
                // and a DefaultValue comes back with TestCaseParameterId filled in.
                remoteTestCaseParameter.TestCaseParameterId = tcMgr.InsertParameter(remoteTestCaseParameter.TestCaseId, remoteTestCaseParameter.Name, remoteTestCaseParameter.DefaultValue);
                Logger.LogExitingEvent(CLASS_NAME + "::TestCase_AddParameter");
                Logger.Flush();

                return remoteTestCaseParameter;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::TestCase_AddParameter", exception);
                Logger.Flush();

                throw;
            }
        }

        #endregion
    }
}
