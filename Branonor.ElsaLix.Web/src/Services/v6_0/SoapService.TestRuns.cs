using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The test run operations of the v6.0 SOAP contract (ISoapService) that the other parts of the class lack:
    /// recording automated runs and retrieving single runs and manual runs
    /// </summary>
    public partial class SoapService
    {
        private const string CLASS_NAME_TEST_RUNS = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::";

        #region Test Run Retrieval

        /// <summary>
        /// Retrieves an existing test run
        /// </summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test run</param>
        /// <param name="testRunId">The ID of the test run to be retrieved</param>
        /// <returns>The test run, or null if it does not exist in the project</returns>
        public RemoteTestRun TestRun_RetrieveById(RemoteCredentials credentials, int projectId, int testRunId)
        {
            const string METHOD_NAME = CLASS_NAME_TEST_RUNS + "TestRun_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we have authenticated for the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user is authorized to view test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            try
            {
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the test run with its test steps
                TestRunManager testRunManager = new TestRunManager();
                TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);

                //Make sure that the test run belongs to this project
                if (testRun == null || testRun.ProjectId != projectId)
                {
                    throw new ArtifactNotExistsException("Unable to locate requested test run");
                }

                //Retrieve the custom properties as well (which will include the list information)
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);

                //Populate the web object to send back
                RemoteTestRun remoteTestRun = new RemoteTestRun();
                PopulationFunctions.PopulateTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, customProperties);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test run", "Application");
                Logger.Flush();
                return null;
            }
            catch (FaultException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves an existing automated test run
        /// </summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test run</param>
        /// <param name="testRunId">The ID of the test run to be retrieved</param>
        /// <returns>The test run, or null if it does not exist in the project</returns>
        public RemoteAutomatedTestRun TestRun_RetrieveAutomatedById(RemoteCredentials credentials, int projectId, int testRunId)
        {
            const string METHOD_NAME = CLASS_NAME_TEST_RUNS + "TestRun_RetrieveAutomatedById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we have authenticated for the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user is authorized to view test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            try
            {
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the test run with its test steps
                TestRunManager testRunManager = new TestRunManager();
                TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);

                //Make sure that the test run belongs to this project
                if (testRun == null || testRun.ProjectId != projectId)
                {
                    throw new ArtifactNotExistsException("Unable to locate requested test run");
                }

                //Retrieve the custom properties as well (which will include the list information)
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);

                //Populate the web object to send back
                RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                PopulationFunctions.PopulateAutomatedTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, customProperties);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test run", "Application");
                Logger.Flush();
                return null;
            }
            catch (FaultException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves an existing manual test run (with its steps)
        /// </summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The project id of the test run</param>
        /// <param name="testRunId">The ID of the test run to be retrieved</param>
        /// <returns>The test run, or null if it does not exist in the project</returns>
        public RemoteManualTestRun TestRun_RetrieveManualById(RemoteCredentials credentials, int projectId, int testRunId)
        {
            const string METHOD_NAME = CLASS_NAME_TEST_RUNS + "TestRun_RetrieveManualById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we have authenticated for the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user is authorized to view test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            try
            {
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the test run with its test steps
                TestRunManager testRunManager = new TestRunManager();
                TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);

                //Make sure that the test run belongs to this project
                if (testRun == null || testRun.ProjectId != projectId)
                {
                    throw new ArtifactNotExistsException("Unable to locate requested test run");
                }

                //Retrieve the custom properties as well (which will include the list information)
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);

                //Populate the web object to send back
                RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, customProperties);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test run", "Application");
                Logger.Flush();
                return null;
            }
            catch (FaultException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the manual test runs of a project
        /// </summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="projectId">The id of the project to get the test runs for</param>
        /// <param name="remoteFilters">The filters if you wish to limit the test runs returned</param>
        /// <param name="remoteSort">The sorting field and direction</param>
        /// <param name="startingRow">The first row you want returned</param>
        /// <param name="numberOfRows">The total number of rows you want returned</param>
        /// <returns>The manual test runs</returns>
        public List<RemoteManualTestRun> TestRun_RetrieveManual(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            const string METHOD_NAME = CLASS_NAME_TEST_RUNS + "TestRun_RetrieveManual";
            Logger.LogEnteringEvent(METHOD_NAME);

            //verify input params
            if (remoteSort == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we have authenticated for the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user is authorized to view test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            try
            {
                //Get the template id for the project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Translate the filters, limited to the manual test runs
                if (remoteFilters == null)
                {
                    remoteFilters = new List<RemoteFilter>();
                }
                remoteFilters.Add(new RemoteFilter() { IntValue = (int)TestRun.TestRunTypeEnum.Manual, PropertyName = "TestRunTypeId" });
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Now actually call the manager to get the data
                TestRunManager manager = new TestRunManager();
                List<TestRunView> testRunsList = manager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters);

                //Get the custom properties used for the test runs in this project so that they can be assigned to the remote objects
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false, false, false);

                //Convert the result into DataContract objects that can be sent via web service
                List<RemoteManualTestRun> remoteManualTestRuns = new List<RemoteManualTestRun>();
                foreach (TestRunView testRun in testRunsList)
                {
                    RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);
                    PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRun, customProperties);
                    remoteManualTestRuns.Add(remoteTestRun);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteManualTestRuns;
            }
            catch (FaultException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region Test Run Recording

        /// <summary>
        /// Records a new automated test run in the database
        /// </summary>
        /// <param name="credentials">The security credentials</param>
        /// <param name="remoteTestRun">The test run being recorded</param>
        /// <returns>The recorded automated test run (with its new id and the ids of its steps)</returns>
        public RemoteAutomatedTestRun TestRun_RecordAutomated1(RemoteCredentials credentials, RemoteAutomatedTestRun remoteTestRun)
        {
            const string METHOD_NAME = CLASS_NAME_TEST_RUNS + "TestRun_RecordAutomated1";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a runner name and a project
            if (remoteTestRun == null || String.IsNullOrEmpty(remoteTestRun.RunnerName))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RunnerNameMissing);
            }
            int? remoteProjectId = remoteTestRun.ProjectId;
            if (!remoteProjectId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_ProjectIdMissing);
            }
            int projectId = remoteProjectId.Value;

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we have authenticated for the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user is authorized to create test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //The tester is the authenticated user unless one is given
                int testerId = userId;
                if (remoteTestRun.TesterId.HasValue)
                {
                    testerId = remoteTestRun.TesterId.Value;
                }

                //Default to plain text format
                if (remoteTestRun.TestRunFormatId < (int)TestRun.TestRunFormatEnum.PlainText)
                {
                    remoteTestRun.TestRunFormatId = (int)TestRun.TestRunFormatEnum.PlainText;
                }

                //Fill in what the runner did not report
                DateTime endDate = remoteTestRun.EndDate.HasValue ? remoteTestRun.EndDate.Value : DateTime.UtcNow;
                string runnerTestName = String.IsNullOrEmpty(remoteTestRun.RunnerTestName) ? "Unknown?" : remoteTestRun.RunnerTestName;
                string runnerMessage = String.IsNullOrEmpty(remoteTestRun.RunnerMessage) ? "Nothing Reported" : remoteTestRun.RunnerMessage;
                string runnerStackTrace = String.IsNullOrEmpty(remoteTestRun.RunnerStackTrace) ? "Nothing Reported" : remoteTestRun.RunnerStackTrace;
                int runnerAssertCount = remoteTestRun.RunnerAssertCount.HasValue ? remoteTestRun.RunnerAssertCount.Value : 0;

                //The test run steps (if any)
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
                        if (remoteTestRunStep.Position < 1)
                        {
                            remoteTestRunStep.Position = i + 1;
                        }
                        testRunStep.Position = remoteTestRunStep.Position;
                        testRunSteps.Add(testRunStep);
                    }
                }

                //Record the run
                int testRunId = testRunManager.Record(projectId, testerId, remoteTestRun.TestCaseId, remoteTestRun.ReleaseId, remoteTestRun.TestSetId, remoteTestRun.TestSetTestCaseId,
                    remoteTestRun.StartDate, endDate, remoteTestRun.ExecutionStatusId, remoteTestRun.RunnerName, runnerTestName,
                    runnerAssertCount, runnerMessage, runnerStackTrace, remoteTestRun.AutomationHostId, remoteTestRun.AutomationEngineId,
                    remoteTestRun.BuildId, (TestRun.TestRunFormatEnum)remoteTestRun.TestRunFormatId, testRunSteps);

                //Now save the custom properties
                ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteTestRun, projectId, Artifact.ArtifactTypeEnum.TestRun, testRunId, templateId);
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId);

                //Return the new ids
                remoteTestRun.TestRunId = testRunId;
                if (testRunSteps != null)
                {
                    foreach (TestRunStepInfo testRunStep in testRunSteps)
                    {
                        RemoteTestRunStep remoteTestRunStep = remoteTestRun.TestRunSteps.FirstOrDefault(r => r.Position == testRunStep.Position);
                        if (remoteTestRunStep != null)
                        {
                            remoteTestRunStep.TestRunStepId = testRunStep.TestRunStepId;
                        }
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRun;
            }
            catch (FaultException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Records the results of an automated test run, authenticating by login and password with the call
        /// </summary>
        /// <returns>The id of the recorded test run</returns>
        public int TestRun_RecordAutomated2(string userName, string password, int projectId, int? testerUserId, int testCaseId, int? releaseId, int? testSetId, int? testSetTestCaseId, int? buildId, DateTime startDate, DateTime endDate, int executionStatusId, string runnerName, string runnerTestName, int runnerAssertCount, string runnerMessage, string runnerStackTrace, int testRunFormatId)
        {
            const string METHOD_NAME = CLASS_NAME_TEST_RUNS + "TestRun_RecordAutomated2";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a runner name
            if (String.IsNullOrEmpty(runnerName))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RunnerNameMissing);
            }

            //Authenticate with the login and password passed
            RemoteCredentials credentials = new RemoteCredentials();
            credentials.UserName = userName;
            credentials.Password = password;
            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we have authenticated for the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure the user is authorized to create test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                TestRunManager testRunManager = new TestRunManager();

                //The tester is the authenticated user unless one is given
                if (!testerUserId.HasValue)
                {
                    testerUserId = userId;
                }

                //Default to plain text format
                if (testRunFormatId < (int)TestRun.TestRunFormatEnum.PlainText)
                {
                    testRunFormatId = (int)TestRun.TestRunFormatEnum.PlainText;
                }

                int testRunId = testRunManager.Record(projectId, testerUserId.Value, testCaseId, releaseId, testSetId, testSetTestCaseId,
                    startDate, endDate, executionStatusId, runnerName, runnerTestName,
                    runnerAssertCount, runnerMessage, runnerStackTrace, null, null, buildId, (TestRun.TestRunFormatEnum)testRunFormatId, null);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return testRunId;
            }
            catch (FaultException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        #endregion
    }
}
