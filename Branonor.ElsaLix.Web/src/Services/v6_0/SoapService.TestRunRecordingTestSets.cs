using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Web.Services;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;

using Resources;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// WebService that provides access to Spira from the outside world
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region TestRun

        public List<RemoteAutomatedTestRun> TestRun_RecordAutomated3(RemoteCredentials credentials, int projectId, List<RemoteAutomatedTestRun> remoteTestRuns)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_RecordAutomated3";
            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to do a quick pre-scan of the incoming list of test runs to make sure that all have a runner.
            //Otherwise the entire list would fail due to one being bad...
            foreach (RemoteAutomatedTestRun testRun in remoteTestRuns)
            {
                if (String.IsNullOrEmpty(testRun.RunnerName))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("ArgumentMissing", Resources.Messages.Services_RunnerNameMissing);
                }
            }

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            //Make sure we have permissions for that project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have permissions for that artifact type in this project (record a test run)
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //Get the project template so that we can handle custom properties
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate manager
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Iterate through the untyped dataset to get our input values
                foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
                {
                    int testerId = userId;
                    if (remoteTestRun.TesterId.HasValue)
                    {
                        testerId = remoteTestRun.TesterId.Value;
                    }
                    if (remoteTestRun.TestRunFormatId < 1)
                    {
                        remoteTestRun.TestRunFormatId = (int) TestRun.TestRunFormatEnum.Text;
                    }

                    //Handle nulls
                    DateTime endDate = DateTime.UtcNow;
                    string runnerTestName = "Unknown?";
                    string runnerMessage = "Nothing Reported";
                    string runnerStackTrace = "Nothing Reported";
                    int runnerAssertCount = 0;
                    if (remoteTestRun.EndDate.HasValue)
                    {
                        endDate = remoteTestRun.EndDate.Value;
                    }
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerTestName))
                    {
                        runnerTestName = remoteTestRun.RunnerTestName;
                    }
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerMessage))
                    {
                        runnerMessage = remoteTestRun.RunnerMessage;
                    }
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerStackTrace))
                    {
                        runnerStackTrace = remoteTestRun.RunnerStackTrace;
                    }
                    if (remoteTestRun.RunnerAssertCount.HasValue)
                    {
                        runnerAssertCount = remoteTestRun.RunnerAssertCount.Value;
                    }

					//Get the test steps
					List<TestRunStepInfo> testRunSteps = null;
					if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
					{
						testRunSteps = new List<TestRunStepInfo>();
						for (int i = 0; i < remoteTestRun.TestRunSteps.Count; i++)
						{
							RemoteTestRunStep remoteTestRunStep = remoteTestRun.TestRunSteps[i];
							TestRunStepInfo testRunStep = new TestRunStepInfo();
							testRunStep.TestStepId = remoteTestRunStep.TestStepId;
							testRunStep.Description = remoteTestRunStep.Description;
							testRunStep.ExpectedResult = remoteTestRunStep.ExpectedResult;
							testRunStep.SampleData = remoteTestRunStep.SampleData;
							testRunStep.ActualResult = remoteTestRunStep.ActualResult;
							testRunStep.ExecutionStatusId = remoteTestRunStep.ExecutionStatusId;

							//If no position, assume same order as was passed in
							if (remoteTestRunStep.Position < 1)
							{
								remoteTestRunStep.Position = i + 1;
							}
							testRunStep.Position = remoteTestRunStep.Position;
							testRunSteps.Add(testRunStep);
						}
					}

					//Record test run via manager
					int runId = testRunManager.Record(
						projectId,
						testerId,
						remoteTestRun.TestCaseId,
						remoteTestRun.ReleaseId,
						remoteTestRun.TestSetId,
						remoteTestRun.TestSetTestCaseId,
						remoteTestRun.StartDate,
						endDate,
						remoteTestRun.ExecutionStatusId,
						remoteTestRun.RunnerName,
						runnerTestName,
						runnerAssertCount,
						runnerMessage,
						runnerStackTrace,
						remoteTestRun.AutomationHostId,
						remoteTestRun.AutomationEngineId,
						remoteTestRun.BuildId,
						(TestRun.TestRunFormatEnum)remoteTestRun.TestRunFormatId,
						testRunSteps
						);

					//Handle the custom properties
					ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, runId, Artifact.ArtifactTypeEnum.TestRun, true, null);
					Dictionary<string, string> validationResults = UpdateFunctions.UpdateCustomPropertyData(ref customProperties, remoteTestRun, projectId, Artifact.ArtifactTypeEnum.TestRun, runId, projectTemplateId);
					if (validationResults != null && validationResults.Count > 0)
					{
						throw CreateValidationException(validationResults);
					}

					//Now persist the custom property changes
					customPropertyManager.ArtifactCustomProperty_Save(customProperties, userId);

					//Now return the test run id in the list
					remoteTestRun.TestRunId = runId;

					//Also return any test step ids, if test steps exist for the test run
					if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
					{
						foreach (TestRunStepInfo testRunStep in testRunSteps)
						{
							RemoteTestRunStep remoteTestStep = remoteTestRun.TestRunSteps.FirstOrDefault(r => r.Position == testRunStep.Position);
							if (remoteTestStep != null)
							{
								remoteTestStep.TestRunStepId = testRunStep.TestRunStepId;
							}
						}
					}
				}

                //Return updated list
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

        public List<RemoteManualTestRun> TestRun_Save(RemoteCredentials credentials, int projectId, List<RemoteManualTestRun> remoteTestRuns, DateTime? endDate)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Save";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            //Make sure we have permissions for that project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have permissions for that artifact type in this project (record a test run)
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //Get the project template so that we can handle custom properties
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate managers
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Create the dataset that will hold the various test runs / steps etc.
                TestRunsPending testRunsPendingDataSet = new TestRunsPending();

				//Create the list returned by the function
				List<RemoteManualTestRun> returnedDataList = new List<RemoteManualTestRun>();

				//First populate the test runs pending and test runs
				UpdateFunctions.UpdatePendingTestRun(testRunsPendingDataSet, remoteTestRuns, projectId, userId);

                //Iterate through the list to get our input values
                for (int i = 0; i < remoteTestRuns.Count; i++)
                {
                    RemoteManualTestRun remoteTestRun = remoteTestRuns[i];
                    if (!remoteTestRun.TesterId.HasValue)
                    {
                        remoteTestRun.TesterId = userId;
                    }

                    //Update the test run / test step data
                    UpdateFunctions.UpdateManualTestRunData(testRunsPendingDataSet, remoteTestRun);

                    //Update the execution status of the test run row
                    testRunManager.UpdateExecutionStatus(projectId, userId, testRunsPendingDataSet, i, endDate, false, true, true);
                }

                //Now persist to the database using our transacted method
                testRunManager.Save(testRunsPendingDataSet, projectId, false);

				//Save the pending test run id temporarily
				int testRunsPendingId = testRunsPendingDataSet.TestRunsPendingId;

				//Need to get the some generated IDs
                for (int i = 0; i < remoteTestRuns.Count; i++)
                {
                    RemoteManualTestRun remoteTestRun = remoteTestRuns[i];
					remoteTestRun.TestRunId = testRunsPendingDataSet.TestRuns[i].TestRunId;

                    //Handle the custom properties
                    ArtifactCustomProperty customProperties = null;
                    Dictionary<string, string> validationResults = UpdateFunctions.UpdateCustomPropertyData(ref customProperties, remoteTestRun, projectId, Artifact.ArtifactTypeEnum.TestRun, remoteTestRun.TestRunId.Value, projectTemplateId);
                    if (validationResults != null && validationResults.Count > 0)
                    {
                        throw CreateValidationException(validationResults);
                    }

                    //Now persist the custom property changes
                    customPropertyManager.ArtifactCustomProperty_Save(customProperties, userId);

					//Lastly populate the returned data items
					RemoteManualTestRun returnedDataTestRun = new RemoteManualTestRun();
					PopulationFunctions.PopulateManualTestRun(returnedDataTestRun, testRunsPendingDataSet.TestRuns[i], projectId);
					returnedDataList.Add(returnedDataTestRun);
                }

				//Finally complete the pending test run entry so the test cases count gets updated
				testRunManager.CompletePending(testRunsPendingId, userId);

				//Return updated list
				Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return returnedDataList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        #endregion

        #region TestSet

        /// <summary>
        /// Retrieves the parameters associated with a particular test set
        /// </summary>
        /// <param name="credentials">The credentials of the user</param>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="testSetId">The ID of the test set</param>
        /// <returns>List of test set parameter values</returns>
        public List<RemoteTestSetParameter> TestSet_RetrieveParameters(RemoteCredentials credentials, int projectId, int testSetId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveTestCaseParameters";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Extract the user id
            int userId = credentials.UserId;

            //Make sure we have permissions for that project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }


            //Next get the test set parameters
            TestSetManager testSetManager = new TestSetManager();
            try
            {
                //Make sure that the test actually belongs to that project
                TestSet testSet = testSetManager.RetrieveById(projectId, testSetId, false);
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Get the parameters
                List<TestSetParameter> parameters = testSetManager.RetrieveParameterValues(testSetId);

                //Populate the data-contract
                List<RemoteTestSetParameter> remoteParameters = new List<RemoteTestSetParameter>();
                foreach (TestSetParameter parameter in parameters)
                {
                    RemoteTestSetParameter remoteTestSetParameter = new RemoteTestSetParameter();
                    remoteTestSetParameter.TestCaseParameterId = parameter.TestCaseParameterId;
                    remoteTestSetParameter.TestSetId = parameter.TestSetId;
                    remoteTestSetParameter.Name = parameter.Name;
                    remoteTestSetParameter.Value = parameter.Value;
                    remoteParameters.Add(remoteTestSetParameter);
                }

                return remoteParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
            catch (Exception exception1)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception1);
                throw ConvertExceptions(exception1);
            }
        }

        /// <summary>
        /// Retrieves the parameters associated with a particular test step in a test case
        /// </summary>
        /// <param name="credentials">The credentials of the user</param>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="testSetId">The ID of the test set</param>
        /// <param name="testSetTestCaseId">The ID of the test case</param>
        /// <returns>List of test case parameter values</returns>
        public List<RemoteTestSetTestCaseParameter> TestSet_RetrieveTestCaseParameters(RemoteCredentials credentials, int projectId, int testSetId, int testSetTestCaseId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveTestCaseParameters";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Extract the user id
            int userId = credentials.UserId;

            //Make sure we have permissions for that project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }


            //Next get the test case parameters
            TestSetManager testSetManager = new TestSetManager();
            try
            {
                //Make sure that the test actually belongs to that project
                TestSet testSet = testSetManager.RetrieveById(projectId, testSetId, false);
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Make sure that the test case belongs to that test set
                TestSetTestCase testSetTestCase = testSetManager.RetrieveTestCaseById2(testSetTestCaseId, false);
                if (testSetTestCase.TestSetId != testSetId)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Get the parameters
                List<TestSetTestCaseParameter> parameters = testSetManager.RetrieveTestCaseParameterValues(testSetTestCaseId);

                //Populate the data-contract
                List<RemoteTestSetTestCaseParameter> remoteParameters = new List<RemoteTestSetTestCaseParameter>();
                foreach (TestSetTestCaseParameter parameter in parameters)
                {
                    RemoteTestSetTestCaseParameter remoteTestSetTestCaseParameter = new RemoteTestSetTestCaseParameter();
                    remoteTestSetTestCaseParameter.TestCaseParameterId = parameter.TestCaseParameterId;
                    remoteTestSetTestCaseParameter.TestSetTestCaseId = parameter.TestSetTestCaseId;
                    remoteTestSetTestCaseParameter.Name = parameter.Name;
                    remoteTestSetTestCaseParameter.Value = parameter.Value;
                    remoteParameters.Add(remoteTestSetTestCaseParameter);
                }

                return remoteParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
            catch (Exception exception1)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception1);
                throw ConvertExceptions(exception1);
            }
        }

        /// <summary>Creates a new test set folder</summary>
        /// <param name="credentials">The caller's credentials</param>
        /// <param name="remoteTestSetFolder">Populated test set folder container with the
        /// following fields populated:
        /// - TestSetFolderId = (null)
        /// - Name = must not be empty</param>
        /// - ProjectId = must be a valid project
        /// <returns>The test set folder with a new test set folder ID</returns>
        public RemoteTestSetFolder TestSet_CreateFolder(RemoteCredentials credentials, RemoteTestSetFolder remoteTestSetFolder)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_CreateFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure a null TestSetFolderId was passed in
            if (remoteTestSetFolder.TestSetFolderId != null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestSetIdNotNull);
            }

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Extract the user id
            int userId = credentials.UserId;
            int projectId = remoteTestSetFolder.ProjectId;

            //Make sure we have permissions for that project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestFolders);
            }

            //Make sure the project matches
            remoteTestSetFolder.ProjectId = projectId;

            //Now convert to the local data object and insert using the manager
            TestSetManager testSetManager = new TestSetManager();
            TestSetFolder testSetFolderLocal = testSetManager.TestSetFolder_Create(remoteTestSetFolder.Name, remoteTestSetFolder.ProjectId, remoteTestSetFolder.Description, remoteTestSetFolder.ParentTestSetFolderId);

            //Copy the primary key back to the dataobject
            remoteTestSetFolder.TestSetFolderId = testSetFolderLocal.TestSetFolderId;

            //Return to caller
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestSetFolder;
        }

        /// <summary>Creates a new test set</summary>
        /// <param name="credentials">The caller's credentials</param>
        /// <param name="remoteTestSet">Populated test set container with the
        /// following fields populated:
        /// - TestSetId = (null)
        /// - Name = must not be empty</param>
        /// - ProjectId = must be a valid project
        /// <returns>The test set with a new test set ID</returns>
        public RemoteTestSet TestSet_Create(RemoteCredentials credentials, RemoteTestSet remoteTestSet)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure a null TestSetId was passed in
            if (remoteTestSet.TestSetId != null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestSetIdNotNull);
            }

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Extract the user id
            int userId = credentials.UserId;
            int projectId = remoteTestSet.ProjectId;

            //Make sure we have permissions for that project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestSets);
            }

            //Get the project template ID for handling custom property fields...
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Validate and work-out the various 'ID' fields - note that some may be 'null'
            int creatingUserId = userId;
            if (remoteTestSet.CreatorId != null)
            {
                creatingUserId = (int)remoteTestSet.CreatorId;
            }

            //Make sure the project matches
            remoteTestSet.ProjectId = projectId;

            //Validate the custom properties before adding the test set
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteTestSet, projectId, Artifact.ArtifactTypeEnum.TestSet, 0, projectTemplateId);
            if (preValidationErrors != null && preValidationErrors.Count > 0)
            {
                throw CreateValidationException(preValidationErrors);
            }

            //Now convert to the local data object and insert using the manager
            TestSetManager testSetManager = new TestSetManager();
            //Since test sets can have optional 'owner' fields, which despite their name may be null,
            //we can't use the strongly typed createTestSet command. For example, it would make it very
            //difficult to create a test case using the web services that didn't have an owner.
            remoteTestSet.TestSetId = testSetManager.Insert(
                userId,
                remoteTestSet.ProjectId,
                remoteTestSet.TestSetFolderId,
                remoteTestSet.ReleaseId,
                creatingUserId,
                remoteTestSet.OwnerId,
                (TestSet.TestSetStatusEnum)remoteTestSet.TestSetStatusId,
                remoteTestSet.Name,
                remoteTestSet.Description,
                remoteTestSet.PlannedDate,
                (TestRun.TestRunTypeEnum)remoteTestSet.TestRunTypeId.Value,
				remoteTestSet.AutomationHostId,
				(remoteTestSet.RecurrenceId.HasValue) ? (TestSet.RecurrenceEnum?)remoteTestSet.RecurrenceId : null,
                remoteTestSet.IsAutoScheduled,
                remoteTestSet.IsDynamic,
                remoteTestSet.BuildExecuteTimeInterval,
                remoteTestSet.DynamicQuery);

            //See if we have any custom properties - need to handle AFTER we have inserted the base data item as
            //we won't have the ArtifactId generated otherwise
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty customProperties = null;
            Dictionary<string, string> validationResults = UpdateFunctions.UpdateCustomPropertyData(ref customProperties, remoteTestSet, remoteTestSet.ProjectId, Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, projectTemplateId);
            if (validationResults != null && validationResults.Count > 0)
            {
                throw CreateValidationException(validationResults);
            }

            //Now persist the custom property changes
            customPropertyManager.ArtifactCustomProperty_Save(customProperties, userId);

            //Send a notification about the test set being created
            testSetManager.SendCreationNotification(remoteTestSet.TestSetId.Value, customProperties);

            //Return to caller
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestSet;
        }

        #endregion
    }
}
