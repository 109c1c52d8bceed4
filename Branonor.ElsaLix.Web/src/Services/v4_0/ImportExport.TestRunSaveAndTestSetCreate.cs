#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Xml.Serialization;

using Microsoft.SqlServer.Server;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;


#endregion

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, Branonor.ElsaLix.Web.Services.v4_0.IImportExport
    {
        #region Explicit Service Interface Implementations

        /// <summary>
        /// Records a list of automated test runs
        /// </summary>
        /// <param name="remoteTestRuns">The test results</param>
        /// <returns>Updated list of test runs after recording in the database</returns>
        /// <exception cref="FaultException{ArgumentFault}">10001 - Runner name is missing</exception>
        /// <exception cref="FaultException{ConcurrencyFault}">10087 - Artifact is out-of-date</exception>
        /// <exception cref="FaultException{ValidationFault}">20005 - Data validation errors occurred</exception>
        public List<RemoteAutomatedTestRun> TestRun_RecordAutomated3(List<RemoteAutomatedTestRun> remoteTestRuns)
        {
            const string METHOD_NAME = CLASS_NAME + "TestRun_RecordAutomated3";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we've been passed a runner name
            foreach (RemoteAutomatedTestRun testRun in remoteTestRuns)
            {
                if (String.IsNullOrEmpty(testRun.RunnerName))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();

                    //Throw a custom fault
                    throw CreateFault(ServiceErrorMessage.ArgumentMissing, Resources.Messages.Services_RunnerNameMissing);
                }
            }

            //First make sure that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //First make sure we've been authorized and got our project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure they are permitted to create a new test run
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionIdEnum.Create) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //Now record the test run
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
                {
                    int testerId = userId;
                    if (remoteTestRun.TesterId.HasValue)
                    {
                        testerId = remoteTestRun.TesterId.Value;
                    }

                    //The test run format
                    if (remoteTestRun.TestRunFormatId < 1)
                    {
                        remoteTestRun.TestRunFormatId = (int)DataModel.TestRun.TestRunFormatEnum.PlainText; //Multi-column text is the default
                    }

                    //The execution date
                    DateTime executionDate = DateTime.UtcNow;

                    //The test case name
                    string testCaseName = "Unknown?";

                    //The test message
                    string message = "Nothing Reported";

                    //The stacktrace
                    string stackTrace = "Nothing Reported";

                    //The assert count
                    int assertCount = 0;

                    //Validate the data
                    if (remoteTestRun.EndDate.HasValue)
                    {
                        executionDate = remoteTestRun.EndDate.Value;
                    }
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerTestName))
                    {
                        testCaseName = remoteTestRun.RunnerTestName;
                    }
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerMessage))
                    {
                        message = remoteTestRun.RunnerMessage;
                    }
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerStackTrace))
                    {
                        stackTrace = remoteTestRun.RunnerStackTrace;
                    }
                    if (remoteTestRun.RunnerAssertCount.HasValue)
                    {
                        assertCount = remoteTestRun.RunnerAssertCount.Value;
                    }

                    //Get the test steps if passed
                    List<TestRunStepInfo> testRunSteps = null;
                    if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                    {
                        testRunSteps = new List<TestRunStepInfo>();
                        for (int i = 0; i < remoteTestRun.TestRunSteps.Count; i++)
                        {
                            RemoteTestRunStep remoteStep = remoteTestRun.TestRunSteps[i];
                            TestRunStepInfo testRunStep = new TestRunStepInfo();
                            testRunStep.TestStepId = remoteStep.TestStepId;
                            testRunStep.Description = remoteStep.Description;
                            testRunStep.ExpectedResult = remoteStep.ExpectedResult;
                            testRunStep.SampleData = remoteStep.SampleData;
                            testRunStep.ActualResult = remoteStep.ActualResult;
                            testRunStep.ExecutionStatusId = remoteStep.ExecutionStatusId;

                            //Handle position ourselves
                            if (remoteStep.Position < 1)
                            {
                                remoteStep.Position = i + 1;
                            }
                            testRunStep.Position = remoteStep.Position;

                            testRunSteps.Add(testRunStep);
                        }

                    }

                    //Record the test run
                    int testRunId = testRunManager.Record(
                        projectId, 
                        testerId, 
                        remoteTestRun.TestCaseId, 
                        remoteTestRun.ReleaseId, 
                        remoteTestRun.TestSetId, 
                        remoteTestRun.TestSetTestCaseId, 
                        remoteTestRun.StartDate, 
                        executionDate, 
                        remoteTestRun.ExecutionStatusId, 
                        remoteTestRun.RunnerName, 
                        testCaseName, 
                        assertCount,
                        message, 
                        stackTrace, 
                        remoteTestRun.AutomationHostId, 
                        remoteTestRun.AutomationEngineId, 
                        remoteTestRun.BuildId, 
                        (DataModel.TestRun.TestRunFormatEnum)remoteTestRun.TestRunFormatId,
                        testRunSteps,
                        false
                        );

                    //Now deal with custom properties
                    int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                    DataModel.ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testRunId, DataModel.Artifact.ArtifactTypeEnum.TestRun, true);
                    Dictionary<string, string> customPropertiesErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestRun, projectId, DataModel.Artifact.ArtifactTypeEnum.TestRun, testRunId, projectTemplateId);
                    if (customPropertiesErrors != null && customPropertiesErrors.Count > 0)
                    {
                        throw CreateValidationException(customPropertiesErrors);                        
                    }
                    //Save the custom property values
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);
                    remoteTestRun.TestRunId = testRunId;

                    //Now deal with the updated IDs of any test run steps
                    if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                    {
                        foreach (TestRunStepInfo testRunStep in testRunSteps)
                        {
                            //Find the matching remote step in the array
                            RemoteTestRunStep updatedTestRunStep = remoteTestRun.TestRunSteps.Where(r => r.Position == testRunStep.Position).FirstOrDefault();
                            if (updatedTestRunStep != null)
                            {
                                updatedTestRunStep.TestRunStepId = testRunStep.TestRunStepId;
                            }
                        }
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRuns;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Saves a list of manual test runs to the database based on the runs passed in.
        /// </summary>
        /// <param name="remoteTestRuns">The list of manual test runs to save to the database</param>
        /// <param name="endDate">The test end date. If null, the current time will be used</param>
        /// <returns>A list of updated the test run fields which can be used to update the client-side objects with the latest DB concurrency date, changed fields, etc.</returns>
        /// <exception cref="FaultException{ConcurrencyFault}">10087 - Artifact is out-of-date</exception>
        /// <exception cref="FaultException{ValidationFault}">20005 - Data validation errors occurred</exception>
        /// <remarks>
        /// Note that the daily metrics rollups will not be updated by this update call. The
        /// Scheduled job should be executed to re-synchronize the rollups with actual project data.
        /// </remarks>
        public List<RemoteManualTestRun> TestRun_Save(List<RemoteManualTestRun> remoteTestRuns, DateTime? endDate)
        {
            const string METHOD_NAME = CLASS_NAME + "TestRun_Save";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //First make sure we've been authorized and got our project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure they are permitted to create a new test run
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionIdEnum.Create) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //Need the project template in case we are adding custom properties
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Make sure all of our business layer managers are ready
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //First we need to populate the test runs pending entity
                TestRunsPending testRunsPending = new TestRunsPending();
                UpdateFunctions.UpdatePendingTestRun(testRunsPending, remoteTestRuns, projectId, userId);

                //Now we need to populate the test run steps for each of the test runs
                for (int i = 0; i < remoteTestRuns.Count; i++)
                {
                    RemoteManualTestRun remoteTestRun = remoteTestRuns[i];
                    //If we have a tester, use that otherwise default to the current user
                    if (!remoteTestRun.TesterId.HasValue)
                    {
                        remoteTestRun.TesterId = userId;
                    }
                    UpdateFunctions.UpdateManualTestRunData(testRunsPending, remoteTestRun);

                    //Now call the business manager to update the execution status, just as if the data was entered from the screen
                    testRunManager.UpdateExecutionStatus(projectId, userId, testRunsPending, i, endDate, false, true, true);
                }

                //Now save the pending test run entity using a Business function call that handles database keys
                testRunManager.Save(testRunsPending, projectId, false);
                int testRunsPendingId = testRunsPending.TestRunsPendingId;

                //Now we want to return the updated primary keys back to the SOAP client
                List<RemoteManualTestRun> result = new List<RemoteManualTestRun>();
                for (int i = 0; i < remoteTestRuns.Count; i++)
                {
                    RemoteManualTestRun remoteTestRun = remoteTestRuns[i];

                    remoteTestRun.TestRunId = testRunsPending.TestRuns[i].TestRunId;

                    //Now deal with custom properties
                    DataModel.ArtifactCustomProperty artifactCustomProperty = null;
                    Dictionary<string, string> customPropertiesErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestRun, projectId, DataModel.Artifact.ArtifactTypeEnum.TestRun, remoteTestRun.TestRunId.Value, projectTemplateId);
                    if (customPropertiesErrors != null && customPropertiesErrors.Count > 0)
                    {
                        throw CreateValidationException(customPropertiesErrors);
                    }
                    //Save the custom property values
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                    //Convert back to a standard remote test run
                    RemoteManualTestRun remoteTestRunResult = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(remoteTestRunResult, testRunsPending.TestRuns[i], projectId);
                    //We need the record identifier back
                    result.Add(remoteTestRunResult);
                }

                //Need to delete the pending test run record so it disappears from the pending list
                testRunManager.CompletePending(testRunsPendingId, userId);
                
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return result;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Counts the total number of test sets in the project that match the filters specified
        /// </summary>
        /// <param name="remoteFilters">An array of filters to apply</param>
        /// <returns>The number of test sets in the project</returns>
        public long TestSet_Count(List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "TestSet_Count";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault(ServiceErrorMessage.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //First make sure we've been authorized and got our project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault(ServiceErrorMessage.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure they are permitted to view test sets
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestSet, (int)Permission.PermissionIdEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault(ServiceErrorMessage.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //Create the filters hashtable. No sorts
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now actually retrieve the count
            TestSetManager testsetManager = new TestSetManager();
            long result = testsetManager.Count(projectId, filters, 0, null, false, true);

            Logger.LogExitingEvent(METHOD_NAME);
            return result;
        }

        /// <summary>
        /// Creates a new test set folder
        /// </summary>
        /// <param name="remoteTestSet">The remote test set (folder) being created. The name should be set</param>
        /// <param name="parentTestSetFolderId">The optional ID of the parent test set. If null the folder will be at the root</param>
        /// <returns>The new folder</returns>
        /// <remarks>To simplify API usage, the same basic data structure (RemoteTestSet) is used for test sets and folders. Setting
        /// TestSetId to null upon creation indicates that a folder is to be created.</remarks>
        /// <exception cref="FaultException{ArgumentFault}">10005 - The test set's ID must be null</exception>
        public RemoteTestSet TestSet_CreateFolder(RemoteTestSet remoteTestSet, int? parentTestSetFolderId)
        {
            const string METHOD_NAME = CLASS_NAME + "TestSet_CreateFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //When we create a new test set folder, the TestSetId must be null, to indicate to the web service to create a new test set
            if (remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.DataObjectPrimaryKeyNotNull, Resources.Messages.Services_TestSetIdNotNull);
            }

            //First make sure that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //First make sure we've been authorized and got our project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure they are permitted to create test sets
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestSet, (int)Permission.PermissionIdEnum.Create) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedCreateTestFolders);
            }

            //No need to get the project template since folders don't support custom properties

            //Handle the creator. If creator is not specified, set to the currently authenticated user. 
            int creatorId = userId;
            if (remoteTestSet.CreatorId.HasValue)
            {
                creatorId = remoteTestSet.CreatorId.Value;
            }

            //Specify the project (it's not on the remote object)
            remoteTestSet.ProjectId = projectId;

            //Create the business class using the remote test set object
            TestSetManager manager = new TestSetManager();

            //The SOAP API allows specifying test set folders as driectly negative numbers. The business layer expects them
            //to be positive, so swap here
            if (parentTestSetFolderId.HasValue && parentTestSetFolderId.Value < 0)
            {
                parentTestSetFolderId = -parentTestSetFolderId.Value;
            }

            remoteTestSet.TestSetId = -manager.TestSetFolder_Create(remoteTestSet.Name, projectId, remoteTestSet.Description, parentTestSetFolderId).TestSetFolderId;
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestSet;
        }

        /// <summary>
        /// Creates a new test set
        /// </summary>
        /// <param name="remoteTestSet">The remote test set being created</param>
        /// <param name="parentTestSetFolderId">The optional ID of the parent test set folder</param>
        /// <returns>The new test set</returns>
        /// <exception cref="FaultException{ArgumentFault}">10005 - The test set's ID must be null</exception>
        /// <exception cref="FaultException{ValidationFault}">20005 - Data validation errors occurred</exception>
        public RemoteTestSet TestSet_Create(RemoteTestSet remoteTestSet, int? parentTestSetFolderId)
        {
            const string METHOD_NAME = CLASS_NAME + "TestSet_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //When we create a new test set, the TestSetId must be null, to indicate to the web service to create a new test set
            if (remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.DataObjectPrimaryKeyNotNull, Resources.Messages.Services_TestSetIdNotNull);
            }

            //First make sure that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //First make sure we've been authorized and got our project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure they are permitted to create test sets
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestSet, (int)Permission.PermissionIdEnum.Create) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedCreateTestSets);
            }

            //Need the project template in case we are adding custom properties
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Handle the creator. If creator is not specified, set to the currently authenticated user
            int creatorId = userId;
            if (remoteTestSet.CreatorId.HasValue)
            {
                creatorId = remoteTestSet.CreatorId.Value;
            }

            //Specify the project (it's not on the remote object)
            remoteTestSet.ProjectId = projectId;

            //Create the business class using the remote test set object
            TestSetManager manager = new TestSetManager();

            //The SOAP API allows specifying test set folders as driectly negative numbers. The business layer expects them
            //to be positive, so swap here
            if (parentTestSetFolderId.HasValue && parentTestSetFolderId.Value < 0)
            {
                parentTestSetFolderId = -parentTestSetFolderId.Value;
            }

            //Validate the custom properties before adding the test set
            DataModel.ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteTestSet, projectId, DataModel.Artifact.ArtifactTypeEnum.TestSet, 0, projectTemplateId);
            if (preValidationErrors != null && preValidationErrors.Count > 0)
            {
                throw CreateValidationException(preValidationErrors);
            }

            remoteTestSet.TestSetId = manager.Insert(
                userId,
                projectId,
                parentTestSetFolderId,
                remoteTestSet.ReleaseId,
                creatorId,
                remoteTestSet.OwnerId,
                (DataModel.TestSet.TestSetStatusEnum)remoteTestSet.TestSetStatusId,
                remoteTestSet.Name,
                remoteTestSet.Description,
                remoteTestSet.PlannedDate,
                DataModel.TestRun.TestRunTypeEnum.Manual,
                remoteTestSet.AutomationHostId,
                (remoteTestSet.RecurrenceId.HasValue) ? (DataModel.TestSet.RecurrenceEnum?)(remoteTestSet.RecurrenceId.Value) : null
                );

            //Now deal with custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            DataModel.ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> customPropertiesErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestSet, remoteTestSet.ProjectId.Value, DataModel.Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, projectTemplateId);
            if (customPropertiesErrors != null && customPropertiesErrors.Count > 0)
            {
                throw CreateValidationException(customPropertiesErrors);
            }
            //Save the custom property values
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            //Send the creation notification
            manager.SendCreationNotification(remoteTestSet.TestSetId.Value, artifactCustomProperty, null);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestSet;
        }

        /// <summary>
        /// Retrieves all the test cases in a given test set
        /// </summary>
        /// <param name="testSetId">The ID of the test set</param>
        /// <returns>List of test cases in the test set</returns>
        public List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(int testSetId)
        {
            const string METHOD_NAME = CLASS_NAME + "TestSet_RetrieveTestCaseMapping";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.SessionNotAuthenticated, Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //First make sure we've been authorized and got our project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.NotConnectedToProject, Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure they are permitted to view test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionIdEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault(ServiceErrorMessage.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            TestSetManager testSetManager = new TestSetManager();
            try
            {
                //Get the test set info
                List<TestSetTestCaseView> testCases = testSetManager.RetrieveTestCases(testSetId, false);

                //Convert to a serializable version
                List<RemoteTestSetTestCaseMapping> testCaseList = new List<RemoteTestSetTestCaseMapping>();
                foreach (TestSetTestCaseView testCase in testCases)
                {
                    RemoteTestSetTestCaseMapping remoteTestCase = new RemoteTestSetTestCaseMapping();
                    testCaseList.Add(remoteTestCase);

                    //Now set the properties
                    remoteTestCase.TestSetTestCaseId = testCase.TestSetTestCaseId;
                    remoteTestCase.TestSetId = testCase.TestSetId;
                    remoteTestCase.TestCaseId = testCase.TestCaseId;
                    remoteTestCase.OwnerId = testCase.OwnerId;
                }


                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return testCaseList;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case", "Application");
                Logger.Flush();
                return null;
            }
        }
        #endregion
    }
}
