using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Net;
using System.ServiceModel.Web;


using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements the v5.0 REST API
    /// </summary>
    /// <remarks>This API is used by the Windows/console applications to get/set data to ElsaLix</remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region TestRun Methods

        /// <summary>
        /// Creates all the test runs for a particular project that are scheduled to execute automatically for a particular host
        /// </summary>
        /// <param name="project_id">The ID of the project being tested</param>
        /// <param name="automation_host_token">The token of the automation host performing the test run.</param>
        /// <returns>Array of test run objects in business object format (as JSON)</returns>
        /// <remarks>
        /// The endpoint is: Services/v5_0/RestService.svc/projects/{project_id}/test-runs/scheduled
        /// Permissions Required: Execute Test Runs
        /// </remarks>
        public List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(string project_id, string automation_host_token, DataObjects.DateRange dateRange)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomationHost");

            // Both checks are needed: a request can be authenticated and still have no resolved
            // user ID. Either case gives 401.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project id to an int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            string token = automation_host_token;

            //Make sure the current user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before permissions, so a caller outside the project gets the
            // project message rather than the permission message.
            if (!(projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                // Figure out which fields are active
                TemplateManager templateManager = new TemplateManager();
                // The project's template ID is needed to resolve which custom properties apply to
                // the runs.
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;

                //First we need to create the automated run and find out its id
                AutomationManager automationManager = new AutomationManager();
                // The host is found by its token within this project, and its ID is stamped on
                // every run built below.
                int automationHostId = automationManager.RetrieveHostByToken(projectId, token).AutomationHostId;

                //Next we retrieve the list of test sets that are related to this host and are set to executing
                TestSetManager manager = new TestSetManager();
                // The range bounds are converted to universal time before the test sets are
                // queried.
                List<TestSetView> testSets = manager.RetrieveByAutomationHostId(automationHostId, GlobalFunctions.UniversalizeDate(dateRange.StartDate), GlobalFunctions.UniversalizeDate(dateRange.EndDate));
                // Only test sets linked to this host and falling within the date range are
                // returned by the call above.
                if (testSets.Count < 1)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomationHost");
                    // When no test sets match, the method returns null, not an empty list.
                    return null;
                }
                else
                {
                    List<RemoteAutomatedTestRun> testRuns = new List<RemoteAutomatedTestRun>();
                    TestCaseManager tcManager = new TestCaseManager();

                    //Now we need to loop through each test set and all the test cases that are in it
                    foreach (TestSetView testSet in testSets)
                    {
                        int testSetId = testSet.TestSetId;
                        // Test set parameter values are loaded once per set and shared by every
                        // test case in it.
                        List<TestSetParameter> tsParameters = manager.RetrieveParameterValues(testSetId);
                        List<TestSetTestCaseView> testSetTestCases = manager.RetrieveTestCases(testSetId);

                        foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
                        {
                            //We need to retrieve the core details of the test case (since we need the custom properties)
                            TestCaseView testCase = tcManager.RetrieveById(projectId, testSetTestCase.TestCaseId);
                            // Test cases with no automation engine are skipped without any error,
                            // so the returned list can be shorter than the test set.
                            if (testCase.AutomationEngineId.HasValue)
                            {
                                //Make sure this test case has an attachment
                                if (testCase.AutomationAttachmentId.HasValue)
                                {
                                    //Now we need to add a new test run entity for this test
                                    AutomationEngine engine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value);
                                    // A case with an engine but no automation attachment is also
                                    // skipped, because the runner has no script to execute.
                                    RemoteAutomatedTestRun testRun = new RemoteAutomatedTestRun();
                                    testRun.ProjectId = projectId;
                                    testRun.AutomationHostId = automationHostId;
                                    testRun.AutomationEngineId = testCase.AutomationEngineId.Value;
                                    testRun.AutomationEngineToken = engine.Token;
                                    testRun.AutomationAttachmentId = testCase.AutomationAttachmentId.Value;
                                    //Specific to this test run/test case
                                    testRun.TestCaseId = testCase.TestCaseId;
                                    testRun.TestSetId = testSet.TestSetId;
                                    // Only this host-wide call sets ScheduledDate, taken from the
                                    // test set's planned date. The single test set call leaves it
                                    // unset.
                                    testRun.ScheduledDate = testSet.PlannedDate;
                                    testRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                                    testRun.ReleaseId = testSet.ReleaseId;
                                    testRun.Name = testCase.Name;
                                    // Runs are returned as NotRun. The runner reports the real
                                    // outcome later through the record call.
                                    testRun.ExecutionStatusId = (int)TestRun.ExecutionStatusEnum.NotRun;
                                    testRun.RunnerName = testCase.AutomationEngineName;
                                    testRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Automated;
                                    // The tester is the signed-in user who asked for the runs, not
                                    // the host.
                                    testRun.TesterId = this.AuthenticatedUserId;

                                    testRuns.Add(testRun);

                                    // Add the parameter values...
                                    List<TestSetTestCaseParameter> testSetTestCaseParameters = manager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                                    // The test case's own parameter definitions are loaded for
                                    // each case and merged with the set-level values.
                                    List<TestCaseParameter> testSetParameters = tcManager.RetrieveParameters(testSetTestCase.TestCaseId, false, false);
                                    // Parameter values are assembled from three levels: the test
                                    // case's own parameters, the test set's values and the values
                                    // for this test set test case.
                                    DataObjects.UpdateFunctions.AddParameterValues(testRun, testSetParameters, tsParameters, testSetTestCaseParameters);
                                }
                            }
                        }

                        // Add the custom properties...
                        DataObjects.UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, testRuns.Where(r => r.TestSetId == testSetId).ToList());
                    }

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomationHost");
                    Logger.Flush();
                    return testRuns;
                }
            }
            catch (ArtifactNotExistsException exception)
            {
                // Missing artifacts are converted to a fault without being logged as errors,
                // unlike other exceptions.
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomationHost", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Creates all the test runs for a particular project that are scheduled to execute automatically for a particular host
        /// </summary>
        /// <param name="project_id">The ID of the project being tested</param>
        /// <param name="test_set_id">The ID of the test set being executed</param>
        /// <param name="automation_host_token">The token of the automation host performing the test run.</param>
        /// <returns>Array of test run objects in business object format (as JSON)</returns>
        /// <remarks>
        /// The endpoint is: Services/v5_0/RestService.svc/projects/{project_id}/test-runs/scheduled
        /// Permissions Required: Execute Test Runs
        /// </remarks>
        public List<RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(string project_id, string test_set_id, string automation_host_token)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomatedTestSet");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project id to an int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            string token = automation_host_token;

            //Make sure the current user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!(projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                // Figure out which fields are active
                TemplateManager templateManager = new TemplateManager();
                // The template is resolved first, because custom properties of the recorded runs
                // depend on it.
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;

                //First we need to create the automated run and find out its id
                AutomationManager automationManager = new AutomationManager();
                int automationHostId = automationManager.RetrieveHostByToken(projectId, token).AutomationHostId;

                //Retrieve the specific test set
                TestSetManager manager = new TestSetManager();
                // Both the test set and the host are looked up within the given project.
                TestSetView testSet = manager.RetrieveById(projectId, testSetId);
                //Check it is automated
                if (testSet.TestRunTypeId != (int)TestSet.TestRunTypeEnum.Automated)
                {
                    throw new ApplicationException(Resources.Messages.Services_TestSetNotAutomated);
                }
                List<TestSetParameter> tsParameters = manager.RetrieveParameterValues(testSetId);
                // Runs are built in the order the test set returns its test cases.
                List<TestSetTestCaseView> testSetTestCases = manager.RetrieveTestCases(testSetId);

                List<RemoteAutomatedTestRun> testRuns = new List<RemoteAutomatedTestRun>();
                TestCaseManager tcManager = new TestCaseManager();

                //Now we need to loop through each test case in the set
                foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
                {
                    //We need to retrieve the core details of the test case (since we need the custom properties)
                    TestCaseView testCase = tcManager.RetrieveById(projectId, testSetTestCase.TestCaseId);
                    if (testCase.AutomationEngineId.HasValue)
                    {
                        //Make sure this test case has an attachment
                        if (testCase.AutomationAttachmentId.HasValue)
                        {
                            //Now we need to add a new test run entity for this test
                            AutomationEngine engine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value);
                            RemoteAutomatedTestRun testRun = new RemoteAutomatedTestRun();
                            testRun.ProjectId = projectId;
                            testRun.AutomationHostId = automationHostId;
                            testRun.AutomationEngineId = testCase.AutomationEngineId.Value;
                            testRun.AutomationEngineToken = engine.Token;
                            testRun.AutomationAttachmentId = testCase.AutomationAttachmentId.Value;
                            //Specific to this test run/test case
                            testRun.TestCaseId = testCase.TestCaseId;
                            testRun.TestSetId = testSet.TestSetId;
                            testRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                            testRun.ReleaseId = testSet.ReleaseId;
                            testRun.Name = testCase.Name;
                            testRun.ExecutionStatusId = (int)TestRun.ExecutionStatusEnum.NotRun;
                            testRun.RunnerName = testCase.AutomationEngineName;
                            testRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Automated;
                            testRun.TesterId = this.AuthenticatedUserId;

                            testRuns.Add(testRun);

                            // Add the parameter values...
                            List<TestSetTestCaseParameter> testSetTestCaseParameters = manager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                            List<TestCaseParameter> testSetParameters = tcManager.RetrieveParameters(testSetTestCase.TestCaseId, false, false);
                            DataObjects.UpdateFunctions.AddParameterValues(testRun, testSetParameters, tsParameters, testSetTestCaseParameters);
                        }
                    }
                }

                // Add the custom properties...
                DataObjects.UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, testRuns);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                return testRuns;
            }
            catch (ArtifactNotExistsException exception)
            {
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_CreateForAutomatedTestSet", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }


        /// <summary>
        /// Returns the number of test runs in a project, given a specified filter
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>The number of test runs in a project</returns>
        /// <remarks>
        /// The endpoint is: Services/v5_0/RestService.svc/projects/{project_id}/test-runs/count
        /// Permissions Required: View Test Runs
        /// </remarks>
        public long TestRun_Count1(string project_id)
        {
            // With no filters, the count covers every test run in the project that the manager
            // counts.
            return TestRun_Count2(project_id, null);
        }
        public long TestRun_Count2(string project_id, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Count");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Count");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project id to an int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the current user is a member of the project
            Business.ProjectManager projectManager = new ProjectManager();
            if (!(projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Count");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Count");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, System.Net.HttpStatusCode.Unauthorized);
            }

            //Populate the filter hashtable
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the artifacts
            TestRunManager manager = new TestRunManager();
            long artifactCount = manager.Count(projectId, filters, 0);
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Count");
            return artifactCount;
        }

        /// <summary>
        /// Records an automated test run in ElsaLix, if the runner name and test parameters match a particular test case.
        /// </summary>
        /// <param name="project_id">The ID of the project the test is in</param>
        /// <param name="remoteTestRun">The test run object</param>
        /// <returns>The saved test run object (with new ID set)</returns>
        /// <remarks>
        /// The endpoint is: Services/v5_0/RestService.svc/projects/{project_id}/test-runs/record-automated
        /// Permissions Required: Execute Test Runs
        /// </remarks>
        public RemoteAutomatedTestRun TestRun_RecordAutomated1(string project_id, RemoteAutomatedTestRun remoteTestRun)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1");

            //The runner name must have been provided
            if (String.IsNullOrEmpty(remoteTestRun.RunnerName))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RunnerNameMissing);
            }

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? runnerUserId = this.AuthenticatedUserId;
            if (!runnerUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1");
				Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // From here on the caller's ID is a plain int, used both for membership and as the
            // default tester.
            int userId = runnerUserId.Value;

            //Convert the incoming project id to an int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the current user is a member of the project
            Business.ProjectManager projectManager = new ProjectManager();
            if (!(projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1");
				Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the user has the correct permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure any 'on-behalf-of' tester is also a member of the project
            if (remoteTestRun.TesterId.HasValue && remoteTestRun.TesterId.Value != userId)
            {
                int onBehalfOfTesterId = remoteTestRun.TesterId.Value;
                if (!(projectManager.RetrieveForUser(onBehalfOfTesterId).Any(p => p.ProjectId == projectId)))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1");
                    Logger.Flush();
                    throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
                }
            }
            
            try
            {
                //Instantiate the relevant business objects
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                // Figure out which fields are active
                TemplateManager templateManager = new TemplateManager();
                ProjectTemplate projectTemplate = templateManager.RetrieveForProject(projectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;

                // Determine if the 'on-behalf-of' tester should be used instead
                int testerId = userId; //By default we use the person that is recording the test
                // A supplied TesterId always overrides the caller as tester. The membership check
                // above has already approved any ID that differs from the caller.
                if (remoteTestRun.TesterId.HasValue)
                {
                    testerId = remoteTestRun.TesterId.Value;
                }

                //Deal with some properties that have a default value
                if (remoteTestRun.TestRunFormatId < 1)
                {
                    remoteTestRun.TestRunFormatId = (int)TestRun.TestRunFormatEnum.PlainText;
                }

                //Now deal with the RunnerTestData parameters
                DateTime endDate = DateTime.UtcNow;
                // Empty or missing runner fields get placeholder text, and the assert count
                // defaults to 0, so Record always receives non-null values.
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

                //Now deal with the test steps, if valid
                List<TestRunStepInfo> testRunSteps = null;
                // A null or empty step list is passed to Record as null, not as an empty list.
                if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                {
                    testRunSteps = new List<TestRunStepInfo>();
                    for (int i = 0; i < remoteTestRun.TestRunSteps.Count; i++)
                    {
                        RemoteTestRunStep testStep = remoteTestRun.TestRunSteps[i];
                        TestRunStepInfo step = new TestRunStepInfo();
                        step.TestStepId = testStep.TestStepId;
                        step.Description = testStep.Description;
                        step.ExpectedResult = testStep.ExpectedResult;
                        step.SampleData = testStep.SampleData;
                        step.ActualResult = testStep.ActualResult;
                        step.ExecutionStatusId = testStep.ExecutionStatusId;
                        //Assume the steps are in the correct order
                        if (testStep.Position < 1)
                        {
                            // A step position below 1 is treated as unset and replaced by its
                            // one-based index in the list. For example, a third step sent with
                            // Position 0 is stored as 3. The caller's step object is changed too,
                            // so the returned steps carry the positions actually used.
                            testStep.Position = i + 1;
                        }
                        step.Position = testStep.Position;
                        testRunSteps.Add(step);
                    }
                }

                //Create the artifact
                int testRunId = testRunManager.Record(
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
                    testRunSteps,
                    true);

                //Now update any custom properties
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);
                // Custom field values from the request are copied onto the stored properties. Any
                // fields with an invalid format come back in a dictionary and none of them are
                // saved.
                Dictionary<string, string> invalidFormatCustomFields = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestRun, projectId, Artifact.ArtifactTypeEnum.TestRun, testRunId, projectTemplateId);
                // The run and its steps are already recorded at this point. The validation
                // exception is thrown inside the try block, so the general catch below logs it and
                // converts it to a fault.
                if (invalidFormatCustomFields != null && invalidFormatCustomFields.Count > 0)
                {
                    //Need to throw an exception (can't throw fault directly) so it is caught in the next layer up
                    throw CreateValidationException(invalidFormatCustomFields);
                }
                else
                {
                    // Custom properties are saved under the signed-in user's ID, even when the run
                    // is recorded for an on-behalf-of tester.
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);
                }

                //Now set the IDs on the test steps being returned
                remoteTestRun.TestRunId = testRunId;
                if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                {
                    // testRunSteps is non-null here, because it was built under the same condition
                    // on TestRunSteps.
                    foreach (TestRunStepInfo testRunStep in testRunSteps)
                    {
                        //Find the corresponding run step
                        RemoteTestRunStep remoteTestRunStep = remoteTestRun.TestRunSteps.FirstOrDefault(r => r.Position == testRunStep.Position);
                        if (remoteTestRunStep != null)
                        {
                            remoteTestRunStep.TestRunStepId = testRunStep.TestRunStepId;
                        }
                    }
                }

                //Return the saved test run object back to the runner, since it's now populated with IDs
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1");
				Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException exception)
            {
                // A missing artifact is logged only as a warning before being converted to a
                // fault.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1", Resources.Messages.TestCaseDetails_ArtifactNotExists, "Application");
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RecordAutomated1", exception);
				Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
