using System;
using System.Collections.Generic;
using System.Collections;
using System.ServiceModel;
using System.Web;

using Newtonsoft.Json;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using DateRange = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.DateRange;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Methods

        #region Test Runs

        /// <summary>
        /// Creates a new set of new test runs from the specified test set by copying all the various configuration settings and 
        /// test case information to the newly created test runs
        /// </summary>
        /// <param name="credentials">The credentials of the user (including their session id)</param>
        /// <param name="projectId">The id of the project we're executing the method on</param>
        /// <param name="testSetId">The id of the test sets</param>
        /// <param name="automationHostToken">The authentication token of the host</param>
        /// <returns>The list of new test runs</returns>
        public List<RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(RemoteCredentials credentials, int projectId, int testSetId, string automationHostToken)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomatedTestSet");

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have authenticated for the correct project
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have authenticated has permissions to create/edit test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            // The permission checks sit outside this try, so their faults reach the caller as
            // created; only failures from the lookups below go through ConvertExceptions.
            try
            {                
                //Get the template id for the project
                TemplateManager templateManager = new TemplateManager();
                // The template id is needed later to resolve the custom property definitions
                // copied from the test set.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                //Get the id for the host with the token provided
                AutomationManager automationManager = new AutomationManager();
                // The token is looked up within this project only, and the host id found is
                // stamped on every run created below.
                DataModel.AutomationHost host = automationManager.RetrieveHostByToken(projectId, automationHostToken, false);
                int automationHostId = host.AutomationHostId;

                //First we need to retrieve the test set itself and make sure it is automated)
                TestSetManager testSetManager = new TestSetManager();
                TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId, false);
                // The null check comes first so a test set with no run type is rejected the same
                // way as a manual one.
                if (testSet.TestRunTypeId == null || testSet.TestRunTypeId != (int)TestRun.TestRunTypeEnum.Automated)
                {
                    throw new ApplicationException(Resources.Messages.Services_TestSetNotAutomated);
                }

                //Get the list of test set parameters (global)
                List<TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                //Next we need to fetch the test cases in the test set
                List<RemoteAutomatedTestRun> remoteTestRuns = new List<RemoteAutomatedTestRun>();
                // Runs are built in the order the test set returns its test cases, one run for
                // each test set entry, so the same test case listed twice gives two runs.
                List<TestSetTestCaseView> testSetTestCases = testSetManager.RetrieveTestCases(testSetId, false);
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
                {
                    //Retrieve the details of the test case
                    TestCaseView testCase = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId, false);
                    // Test cases without both an engine and an automation attachment are skipped
                    // silently, so a set with no such cases returns an empty list rather than a
                    // fault.
                    if (testCase.AutomationEngineId != null && testCase.AutomationAttachmentId != null)
                    {
                        //We need to get the engine token so that the runner knows which one to use
                        DataModel.AutomationEngine automationEngine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value, false);

                        //We need to create a new test run for this test case
                        RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                        remoteTestRun.ProjectId = projectId;
                        remoteTestRun.AutomationHostId = automationHostId;
                        remoteTestRun.AutomationEngineId = testCase.AutomationEngineId;
                        remoteTestRun.AutomationEngineToken = automationEngine.Token;
                        remoteTestRun.AutomationAttachmentId = testCase.AutomationAttachmentId;
                        remoteTestRun.TestCaseId = testCase.TestCaseId;
                        remoteTestRun.TestSetId = testSet.TestSetId;
                        remoteTestRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                        remoteTestRun.ReleaseId = testSet.ReleaseId;
                        remoteTestRun.Name = testCase.Name;
                        // New runs always start as Not Run with the Automated type, whatever the
                        // test case's history, so the harness treats them as pending.
                        remoteTestRun.ExecutionStatusId = (int)ExecutionStatus.ExecutionStatusEnum.NotRun;
                        remoteTestRun.RunnerName = testCase.AutomationEngineName;
                        remoteTestRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Automated;

                        //Find the creator of the test run
                        remoteTestRun.TesterId = userId;

                        //Add it to the list we're going to return and save for later
                        remoteTestRuns.Add(remoteTestRun);

                        //Now we have to copy any parameter values across (cannot set the name/values now because the runs
                        //have not been created yet). Instead we need to pass two parameter value fields the TestSetTestCaseParameter
                        //which we get a record for. The UpdateFunctions.AddParameterValue function uses this
                        List<TestSetTestCaseParameter> testSetParams = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                        // Parameters come from three places: the test case definitions, the test
                        // set level values and the values set on this test set entry.
                        List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId);
                        UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetParams);
                    }
                }

                //Now we need to create the custom property from the test set's values
                UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, remoteTestRuns);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                //We're done, send back the
                //return value
                return remoteTestRuns;
            }
            catch (ArtifactNotExistsException exception1)
            {
                // A missing project, host, test set or test case is converted straight to a fault
                // without an error log entry, unlike every other exception below.
                throw ConvertExceptions(exception1);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomatedTestSet", exception);
                Logger.Flush();

                SoapServiceFaultException remoteException = ConvertExceptions(exception);
                throw remoteException;
            }
        }

        /// <summary>
        /// Creates test runs from all the pending automated test runs on the specific automation host token
        /// </summary>
        /// <param name="credentials">The credentials of the user (including their session id)</param>
        /// <param name="projectId">The id of the project we're executing the method on</param>
        /// <param name="automationHostToken">The authentication token of the host</param>
        /// <param name="dateRange">The date range to insert them in</param>
        /// <returns>The list of new test runs</returns>
        /// <remarks>>
        /// This will take all the test sets with the automation host of the specific token, and within the specified
        /// date range and clone all the automated test cases and then create test runs for those test cases ready
        /// for the automation harness to process
        /// </remarks>
        public List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(RemoteCredentials credentials, int projectId, string automationHostToken, DateRange dateRange)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost");

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have authenticated for the correct project
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have authenticated has permissions to create/edit test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //Get the template id for the project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                //Get the id for the host with the token provided
                AutomationManager automationManager = new AutomationManager();
                DataModel.AutomationHost host = automationManager.RetrieveHostByToken(projectId, automationHostToken, false);
                int automationHostId = host.AutomationHostId;

                //Next we need to fetch the test sets, converting the dates to universal dates
                TestSetManager testSetManager = new TestSetManager();
                // Both ends of the range are converted to universal time before the query, so the
                // caller's dates are taken as local values.
                List<TestSetView> testSets = testSetManager.RetrieveByAutomationHostId(automationHostId, GlobalFunctions.UniversalizeDate(dateRange.StartDate), GlobalFunctions.UniversalizeDate(dateRange.EndDate), false);

                // With no matching test sets the result is null, not an empty list; callers must
                // handle both null and an empty list, which comes back when sets exist but none
                // has an automated test case.
                if (testSets.Count < 1)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost");
                    return null;
                }

                //Create a list of all the new test runs that will be returned
                List<RemoteAutomatedTestRun> remoteTestRuns = new List<RemoteAutomatedTestRun>();

                //We now need to loop through all the test sets that are returned and add in test cases from them
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (TestSetView testSet in testSets)
                {
                    // The id is kept for the parameter, test case and custom property calls within
                    // this set.
                    int testSetId = testSet.TestSetId;

                    //Next we need to get all the test set level parameters
                    List<TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                    //Next we need to fetch the test cases in the test set
                    List<TestSetTestCaseView> testSetTestCases = testSetManager.RetrieveTestCases(testSetId, false);
                    foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
                    {
                        //Retrieve the details of the test case
                        TestCaseView testCase = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId, false);
                        if (testCase.AutomationEngineId != null && testCase.AutomationAttachmentId != null)
                        {
                            //We need to get the engine token so that the runner knows which one to use
                            DataModel.AutomationEngine automationEngine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value, false);

                            //We need to create a new test run for this test case
                            RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                            remoteTestRun.ProjectId = projectId;
                            remoteTestRun.AutomationHostId = automationHostId;
                            remoteTestRun.AutomationEngineId = testCase.AutomationEngineId;
                            remoteTestRun.AutomationEngineToken = automationEngine.Token;
                            remoteTestRun.AutomationAttachmentId = testCase.AutomationAttachmentId;
                            remoteTestRun.TestCaseId = testCase.TestCaseId;
                            remoteTestRun.TestSetId = testSet.TestSetId;
                            // Only the host based methods set a scheduled date, taken from the
                            // test set's planned date.
                            remoteTestRun.ScheduledDate = testSet.PlannedDate;
                            remoteTestRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                            remoteTestRun.ReleaseId = testSet.ReleaseId;
                            remoteTestRun.Name = testCase.Name;
                            remoteTestRun.ExecutionStatusId = (int)ExecutionStatus.ExecutionStatusEnum.NotRun;
                            remoteTestRun.RunnerName = testCase.AutomationEngineName;
                            remoteTestRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Automated;

                            //Find the creator of the test run
                            remoteTestRun.TesterId = userId;

                            //Add it to the list we're going to return and save for later
                            remoteTestRuns.Add(remoteTestRun);

                            //Now we have to copy any parameter values across (cannot set the name/values now because the runs
                            //have not been created yet). Instead we need to pass two parameter value fields the TestSetTestCaseParameter
                            //which we get a record for. The UpdateFunctions.AddParameterValue function uses this
                            List<TestSetTestCaseParameter> testSetParams = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                            List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId);
                            UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetParams);
                        }
                    }

                    //Now we need to create the custom properties from the test set's values
                    UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, remoteTestRuns.FindAll(r => r.TestSetId == testSetId));
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                //We're done, send back the retrieved values
                return remoteTestRuns;
            }
            catch (ArtifactNotExistsException exception1)
            {
                throw ConvertExceptions(exception1);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost", exception);
                Logger.Flush();

                // Every other failure is logged and flushed before it is turned into a fault for
                // the caller.
                SoapServiceFaultException remoteException = ConvertExceptions(exception);
                throw remoteException;
            }
        }

        /// <summary>
        /// Creates test runs from all the pending automated test runs on the specific automation host token
        /// </summary>
        /// <param name="credentials">The credentials of the user (including their session id)</param>
        /// <param name="projectId">The id of the project we're executing the method on</param>
        /// <param name="automationHostToken">The authentication token of the host</param>
        /// <returns>The list of new test runs</returns>
        /// <remarks>
        /// This will take all the test sets with the automation host of the specific token and clone all the automated test cases 
        /// and then create test runs for those test cases ready for the automation harness to process
        /// </remarks>
        public List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost2(RemoteCredentials credentials, int projectId, string automationHostToken)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost2");

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost2");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have authenticated for the correct project
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost2");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have authenticated has permissions to create/edit test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost2");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //Get the template id for the project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                //Get the id for the host with the token provided
                AutomationManager automationManager = new AutomationManager();
                DataModel.AutomationHost host = automationManager.RetrieveHostByToken(projectId, automationHostToken, false);
                int automationHostId = host.AutomationHostId;

                //Next we need to fetch the test sets
                TestSetManager testSetManager = new TestSetManager();
                // No start or end date is passed here, unlike TestRun_CreateForAutomationHost.
                List<TestSetView> testSets = testSetManager.RetrieveByAutomationHostId(automationHostId, null, null, false);

                // With no test sets on this host the result is null, not an empty list; callers
                // must handle both null and an empty list, which comes back when sets exist but
                // none has an automated test case.
                if (testSets.Count < 1)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost2");
                    return null;
                }

                //Create a list of all the new test runs that will be returned
                List<RemoteAutomatedTestRun> remoteTestRuns = new List<RemoteAutomatedTestRun>();

                //We now need to loop through all the test sets that are returned and add in test cases from them
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (TestSetView testSet in testSets)
                {
                    int testSetId = testSet.TestSetId;

                    //Next we need to get all the test set level parameters
                    List<TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                    //Next we need to fetch the test cases in the test set
                    List<TestSetTestCaseView> testSetTestCases = testSetManager.RetrieveTestCases(testSetId, false);
                    foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
                    {
                        //Retrieve the details of the test case
                        TestCaseView testCase = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId, false);
                        if (testCase.AutomationEngineId != null && testCase.AutomationAttachmentId != null)
                        {
                            //We need to get the engine token so that the runner knows which one to use
                            DataModel.AutomationEngine automationEngine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value, false);

                            //We need to create a new test run for this test case
                            RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                            remoteTestRun.ProjectId = projectId;
                            remoteTestRun.AutomationHostId = automationHostId;
                            remoteTestRun.AutomationEngineId = testCase.AutomationEngineId;
                            remoteTestRun.AutomationEngineToken = automationEngine.Token;
                            remoteTestRun.AutomationAttachmentId = testCase.AutomationAttachmentId;
                            remoteTestRun.TestCaseId = testCase.TestCaseId;
                            remoteTestRun.TestSetId = testSet.TestSetId;
                            remoteTestRun.ScheduledDate = testSet.PlannedDate;
                            remoteTestRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                            remoteTestRun.ReleaseId = testSet.ReleaseId;
                            remoteTestRun.Name = testCase.Name;
                            remoteTestRun.ExecutionStatusId = (int)ExecutionStatus.ExecutionStatusEnum.NotRun;
                            remoteTestRun.RunnerName = testCase.AutomationEngineName;
                            remoteTestRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Automated;

                            //Find the creator of the test run
                            remoteTestRun.TesterId = userId;

                            //Add it to the list we're going to return and save for later
                            remoteTestRuns.Add(remoteTestRun);

                            //Now we have to copy any parameter values across (cannot set the name/values now because the runs
                            //have not been created yet). Instead we need to pass two parameter value fields the TestSetTestCaseParameter
                            //which we get a record for. The UpdateFunctions.AddParameterValue function uses this
                            List<TestSetTestCaseParameter> testSetParams = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                            List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId);
                            UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetParams);
                        }
                    }

                    //Now we need to create the custom properties from the test set's values
                    UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, remoteTestRuns.FindAll(r => r.TestSetId == testSetId));
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost2");
                Logger.Flush();
                //We're done, send back the retrieved values
                return remoteTestRuns;
            }
            catch (ArtifactNotExistsException exception1)
            {
                throw ConvertExceptions(exception1);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateForAutomationHost2", exception);
                Logger.Flush();

                SoapServiceFaultException remoteException = ConvertExceptions(exception);
                throw remoteException;
            }
        }

        /// <summary>
        /// Retrieves the list of test runs for the specified Test Case
        /// </summary>
        /// <param name="credentials">The credentials of the user (including their session id)</param>
        /// <param name="projectId">The id of the project we're executing the method on</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="remoteFilters">The list of filters to be applied to the list (excluding TestCaseId)</param>
        /// <param name="remoteSort">The sorting specified for the items</param>
        /// <param name="startingRow">Which row to start with</param>
        /// <param name="numberOfRows">How many rows to return</param>
        /// <returns>The list of retrieved test runs (based on the row counts)</returns>
        public List<RemoteTestRun> TestRun_RetrieveByTestCaseId(RemoteCredentials credentials, int projectId, int testCaseId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            //First add a filter for the TestCaseId
            if (remoteFilters == null)
            {
                // A null filter list is replaced so the test case filter can still be added.
                remoteFilters = new List<RemoteFilter>();
            }
            // The caller's list is modified in place, and a TestCaseId filter the caller already
            // supplied is not removed first.
            remoteFilters.Add(new RemoteFilter()
            {
                PropertyName = "TestCaseId",
                IntValue = testCaseId
            });

            // Authentication, authorization and the sort check all happen inside TestRun_Retrieve,
            // after the filter has been added.
            return TestRun_Retrieve(credentials, projectId, remoteFilters, remoteSort, startingRow, numberOfRows);
        }

        /// <summary>
        /// Retrieves the list of test runs that match the specified filters
        /// </summary>
        /// <param name="credentials">The credentials of the user (including their session id)</param>
        /// <param name="projectId">The id of the project we're executing the method on</param>
        /// <param name="remoteFilters">The list of filters to be applied to the list</param>
        /// <param name="remoteSort">The sorting specified for the items</param>
        /// <param name="startingRow">Which row to start with</param>
        /// <param name="numberOfRows">How many rows to return</param>
        /// <returns>The list of retrieved test runs (based on the row counts)</returns>
        public List<RemoteTestRun> TestRun_Retrieve(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Retrieve");

            //verify input params
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Retrieve");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have authenticated for the correct project
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have authenticated has permissions to view test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            //Get the template id for the project
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Translate the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now actually call the manager to get the data
            TestRunManager manager = new TestRunManager();
            // The starting row and row count are passed through unchanged, and the sort property
            // name goes through without any check here.
            List<TestRunView> testRunsList = manager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters);

            //Get the custom properties used for the test runs in this project so that they can be assigned to the remote objects
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are fetched once for the project template and reused for every run
            // in the page.
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false, false, false);

            //Now we need to convert the result into DataContract objects that can be sent via web service
            List<RemoteTestRun> remoteTestRunsList = new List<RemoteTestRun>();
            foreach (TestRunView testRun in testRunsList)
            {
                RemoteTestRun remoteTestRun = new RemoteTestRun();
                // The standard fields are filled first, then the custom properties from the
                // definitions loaded above.
                PopulationFunctions.PopulateTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRun, customProperties);
                remoteTestRunsList.Add(remoteTestRun);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Retrieve");
            Logger.Flush();
            return remoteTestRunsList;
        }

        /// <summary>
        /// Retrieves the list of automated test runs that match the specified filters
        /// </summary>
        /// <param name="credentials">The credentials of the user (including their session id)</param>
        /// <param name="projectId">The id of the project we're executing the method on</param>
        /// <param name="remoteFilters">The list of filters to be applied to the list</param>
        /// <param name="remoteSort">The sorting specified for the items</param>
        /// <param name="startingRow">Which row to start with</param>
        /// <param name="numberOfRows">How many rows to return</param>
        /// <returns>The list of retrieved automated test runs (based on the row counts)</returns>
        /// <remarks>
        /// Unlike the RetrieveTestRuns function, this will return an object that has additional properties including
        /// the testcase, test set, execution status, artifact links
        /// <br/>
        /// <br/>IMPORTANT: you cannot add a filter on TestRunTypeId, this method will always filter to Test Runs = Automated/Unit
        /// </remarks>
        public List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_RetrieveAutomated");

            //verify input params
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_RetrieveAutomated");
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Check that we're authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_RetrieveAutomated");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have authenticated for the correct project
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_RetrieveAutomated");
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have authenticated has permissions to view test runs in this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_RetrieveAutomated");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            //Get the template id for the project
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Translate the filters
            if (remoteFilters == null)
            {
                remoteFilters = new List<RemoteFilter>();
            }
            // Added after the caller's filters so every result is an automated run, whatever the
            // caller asked for.
            remoteFilters.Add(new RemoteFilter() { IntValue = (int)DataModel.TestRun.TestRunTypeEnum.Automated, PropertyName = "TestRunTypeId"});
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now actually call the manager to get the data
            TestRunManager manager = new TestRunManager();
            List<TestRunView> testRunsList = manager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters);

            //Get the custom properties used for the test runs in this project so that they can be assigned to the remote objects
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false, false, false);

            //Now we need to convert the result into DataContract objects that can be sent via web service
            List<RemoteAutomatedTestRun> remoteAutomatedTestRunsList = new List<RemoteAutomatedTestRun>();
            foreach (TestRunView testRun in testRunsList)
            {
                RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                // The automated form of population is used here, unlike TestRun_Retrieve, so the
                // returned objects carry the extra automation fields.
                PopulationFunctions.PopulateAutomatedTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRun, customProperties);
                remoteAutomatedTestRunsList.Add(remoteTestRun);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_RetrieveAutomated");
            return remoteAutomatedTestRunsList;
        }

        #endregion

        #endregion
    }
}
