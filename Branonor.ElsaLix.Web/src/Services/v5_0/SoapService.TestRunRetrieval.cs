using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Automation

        /// <summary>
        /// Instantiates a test runs in the system based on the specified automation host token and date range of planned execution
        /// </summary>
        /// <param name="automationHostToken">The public token of the specified automation host</param>
        /// <returns>Array of remote test run</returns>
        /// <remarks>
        /// This is an obsolete method, use TestRun_CreateForAutomationHost2 instead.
        /// </remarks>
        public List<Services.v5_0.DataObjects.RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(string automationHostToken, DataObjects.DateRange dateRange)
        {
            //Log the event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost");

            //Verify that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Now verify that we are authorized
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that the user is authorized to perform this operation
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Project.PermissionEnum.Create) == null)
            {
                // Reached when permissions are null or the role has no Create permission on test
                // runs. Null permissions are treated the same as a refusal.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            // Only the work after the three checks is wrapped. Faults raised by those checks leave
            // the method directly, without passing through ConvertExceptions.
            try
            {
                //Get the template id for the project
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Get the host id from the remote ID
                AutomationManager automationManager = new AutomationManager();
                // The host is looked up by token within the authorized project only. A token from
                // another project does not resolve here.
                int automationHostId = automationManager.RetrieveHostByToken(projectId, automationHostToken).AutomationHostId;

                //Create a list of test set ids that match the criteria using the automation host and date range
                TestSetManager testSetManager = new TestSetManager();
                // Both ends of the range are universalized before the query. A null dateRange
                // throws inside the try block and reaches the client through ConvertExceptions.
                List<TestSetView> testSets = testSetManager.RetrieveByAutomationHostId(automationHostId,
                    GlobalFunctions.UniversalizeDate(dateRange.StartDate),
                    GlobalFunctions.UniversalizeDate(dateRange.EndDate));
                // With no matching test sets the method returns null, not an empty list, so
                // callers must handle both. When test sets exist but none of their test cases
                // qualify, an empty list is returned instead.
                if (testSets.Count < 1)
                {
                    //Log the event
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost");
                    
                    //If we have no test sets just return null
                    return null;
                }

                //Now for each test set we need to populate the constituent test cases runs, and parameters
                List<Services.v5_0.DataObjects.RemoteAutomatedTestRun> remoteTestRuns = new List<Services.v5_0.DataObjects.RemoteAutomatedTestRun>();
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (TestSetView testSet in testSets)
                {
                    int testSetId = testSet.TestSetId;
                    // Test set parameters are read once per test set and reused for every test
                    // case in it.
                    List<TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);
                    List<TestSetTestCaseView> testCases = testSetManager.RetrieveTestCases(testSetId);

                    //Now populate a single test run for each test case we encounter as long as it is automated
                    foreach (TestSetTestCaseView testCase in testCases)
                    {
                        // The test case is looked up within the authorized project, so the project
                        // scope applies to each test case as well.
                        TestCaseView remoteTestCase = testCaseManager.RetrieveById(projectId, testCase.TestCaseId);

                        //Now only include test cases that are marked as automated test cases
                        if (remoteTestCase.AutomationEngineId.HasValue)
                        {
                            // A test case is scheduled only when it has both an automation engine
                            // and an automation attachment. Having just one of them skips the test
                            // case without any fault.
                            if (remoteTestCase.AutomationAttachmentId.HasValue)
                            {
                                // The engine is looked up once for every qualifying test case.
                                // Only its token is used.
                                AutomationEngine automationEngine = automationManager.RetrieveEngineById(remoteTestCase.AutomationEngineId.Value);
                                //Looks like a valid automated test case, create a new test run
                                Services.v5_0.DataObjects.RemoteAutomatedTestRun remoteTestRun = new Services.v5_0.DataObjects.RemoteAutomatedTestRun();
                                remoteTestRun.ProjectId = projectId;
                                remoteTestRun.AutomationHostId = automationHostId;
                                remoteTestRun.AutomationEngineId = remoteTestCase.AutomationEngineId;
                                remoteTestRun.AutomationEngineToken = automationEngine.Token;
                                remoteTestRun.AutomationAttachmentId = remoteTestCase.AutomationAttachmentId;
                                remoteTestRun.TestCaseId = remoteTestCase.TestCaseId;
                                remoteTestRun.TestSetId = testSet.TestSetId;
                                // The scheduled date comes from the test set's planned date, so
                                // all runs from one test set share the same date.
                                remoteTestRun.ScheduledDate = testSet.PlannedDate;
                                remoteTestRun.TestSetTestCaseId = testCase.TestSetTestCaseId;
                                remoteTestRun.ReleaseId = testSet.ReleaseId;
                                remoteTestRun.Name = remoteTestCase.Name;
                                // New runs always start as NotStarted and Automated, whatever
                                // state earlier runs of the test case were in.
                                remoteTestRun.ExecutionStatusId = (int)TestRun.TestRunStatusEnum.NotStarted;
                                // The runner name is taken from the test case's automation engine
                                // name, not from the engine record looked up above.
                                remoteTestRun.RunnerName = remoteTestCase.AutomationEngineName;					//Assumption!
                                remoteTestRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Automated;
                                // Every generated run is assigned to the calling user as tester.
                                remoteTestRun.TesterId = this.AuthenticatedUserId;

                                // The run is added to the result before its parameters are
                                // attached. The list keeps a reference to this same object, so
                                // AddParameterValues below still fills in the entry that is
                                // returned.
                                remoteTestRuns.Add(remoteTestRun);

                                //Now add the parameter values for:
                                //  test set parameters (if any)
                                //  test set test case parameters (if any)
                                //  test case parameters (if any)
                                List<TestSetTestCaseParameter> testSetTestCaseParameters = testSetManager.RetrieveTestCaseParameterValues(testCase.TestSetTestCaseId);
                                List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testCase.TestCaseId);
                                // Test case parameters, test set parameters and test set test case
                                // parameters are all passed together. The order in which they are
                                // applied is decided inside AddParameterValues.
                                UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetTestCaseParameters);
                            }
                        }
                    }

                    //Now add the custom properties
                    UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, remoteTestRuns.FindAll(r => r.TestSetId == testSetId));
                }

                //Log the event
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost");
                Logger.Flush();
                
                // The list holds runs from all test sets in the order they were returned, and test
                // cases in test set order within each.
                return remoteTestRuns;
            }
            catch (ArtifactNotExistsException exception)
            {
                // A missing artifact, such as an unknown host token, is converted to a fault
                // without being written to the error log. Only other exceptions are logged below.
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log the event
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost", exception);
                Logger.Flush();
                // Any other failure is logged and flushed first, then converted, so the client
                // always receives a fault and never a raw exception.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Instantiates a test runs in the system based on the specified automation host token
        /// </summary>
        /// <param name="automationHostToken">The public token of the specified automation host</param>
        /// <returns>Array of remote test run</returns>
        public List<Services.v5_0.DataObjects.RemoteAutomatedTestRun> TestRun_CreateForAutomationHost2(string automationHostToken)
        {
            //Log the event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost2");

            //Verify that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost2");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Now verify that we are authorized
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost2");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that the user is authorized to perform this operation
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Project.PermissionEnum.Create) == null)
            {
                // Reached when permissions are null or the role has no Create permission on test
                // runs. Null permissions are treated the same as a refusal.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost2");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            // Only the work after the three checks is wrapped. Faults raised by those checks leave
            // the method directly, without passing through ConvertExceptions.
            try
            {
                //Get the template id for the project
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Get the host id from the remote ID
                AutomationManager automationManager = new AutomationManager();
                // The host is looked up by token within the authorized project only.
                int automationHostId = automationManager.RetrieveHostByToken(projectId, automationHostToken).AutomationHostId;

                //Create a list of test set ids that match the criteria using the automation host
                TestSetManager testSetManager = new TestSetManager();
                // No date range is passed here, unlike the date-ranged variant, so which test sets
                // are returned depends only on how the manager treats null bounds.
                List<TestSetView> testSets = testSetManager.RetrieveByAutomationHostId(automationHostId, null, null);
                // Returns null rather than an empty list when the host has no test sets. An empty
                // list comes back only when test sets exist but none of their test cases are
                // automated.
                if (testSets.Count < 1)
                {
                    //Log the event
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost2");

                    //If we have no test sets just return null
                    return null;
                }

                //Now for each test set we need to populate the constituent test cases runs, and parameters
                List<Services.v5_0.DataObjects.RemoteAutomatedTestRun> remoteTestRuns = new List<Services.v5_0.DataObjects.RemoteAutomatedTestRun>();
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (TestSetView testSet in testSets)
                {
                    int testSetId = testSet.TestSetId;
                    // Test set parameters are read once per test set and reused for every test
                    // case in it.
                    List<TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);
                    List<TestSetTestCaseView> testCases = testSetManager.RetrieveTestCases(testSetId);

                    //Now populate a single test run for each test case we encounter as long as it is automated
                    foreach (TestSetTestCaseView testCase in testCases)
                    {
                        TestCaseView remoteTestCase = testCaseManager.RetrieveById(projectId, testCase.TestCaseId);

                        //Now only include test cases that are marked as automated test cases
                        if (remoteTestCase.AutomationEngineId.HasValue)
                        {
                            // Both an engine and an attachment are required. A test case with only
                            // one of them is skipped silently.
                            if (remoteTestCase.AutomationAttachmentId.HasValue)
                            {
                                AutomationEngine automationEngine = automationManager.RetrieveEngineById(remoteTestCase.AutomationEngineId.Value);
                                //Looks like a valid automated test case, create a new test run
                                Services.v5_0.DataObjects.RemoteAutomatedTestRun remoteTestRun = new Services.v5_0.DataObjects.RemoteAutomatedTestRun();
                                remoteTestRun.ProjectId = projectId;
                                remoteTestRun.AutomationHostId = automationHostId;
                                remoteTestRun.AutomationEngineId = remoteTestCase.AutomationEngineId;
                                remoteTestRun.AutomationEngineToken = automationEngine.Token;
                                remoteTestRun.AutomationAttachmentId = remoteTestCase.AutomationAttachmentId;
                                remoteTestRun.TestCaseId = remoteTestCase.TestCaseId;
                                remoteTestRun.TestSetId = testSet.TestSetId;
                                // The scheduled date comes from the test set's planned date, so
                                // all runs from one test set share the same date.
                                remoteTestRun.ScheduledDate = testSet.PlannedDate;
                                remoteTestRun.TestSetTestCaseId = testCase.TestSetTestCaseId;
                                remoteTestRun.ReleaseId = testSet.ReleaseId;
                                remoteTestRun.Name = remoteTestCase.Name;
                                remoteTestRun.ExecutionStatusId = (int)TestRun.TestRunStatusEnum.NotStarted;
                                remoteTestRun.RunnerName = remoteTestCase.AutomationEngineName;					//Assumption!
                                remoteTestRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Automated;
                                remoteTestRun.TesterId = this.AuthenticatedUserId;

                                // The run is added before its parameters are attached. Because the
                                // list holds this same object, the parameter values set below
                                // still appear in the returned entry.
                                remoteTestRuns.Add(remoteTestRun);

                                //Now add the parameter values for:
                                //  test set parameters (if any)
                                //  test set test case parameters (if any)
                                //  test case parameters (if any)
                                List<TestSetTestCaseParameter> testSetTestCaseParameters = testSetManager.RetrieveTestCaseParameterValues(testCase.TestSetTestCaseId);
                                List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testCase.TestCaseId);
                                // Test case parameters, test set parameters and test set test case
                                // parameters are all passed together. The order in which they are
                                // applied is decided inside AddParameterValues.
                                UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetTestCaseParameters);
                            }
                        }
                    }

                    //Now add the custom properties
                    UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, remoteTestRuns.FindAll(r => r.TestSetId == testSetId));
                }

                //Log the event
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost2");
                Logger.Flush();

                // The list holds runs from all test sets in the order they were returned, and test
                // cases in test set order within each.
                return remoteTestRuns;
            }
            catch (ArtifactNotExistsException exception)
            {
                // A missing artifact, such as an unknown host token, is converted to a fault
                // without being written to the error log. Only other exceptions are logged below.
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log the event
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomationHost2", exception);
                Logger.Flush();
                // Any other failure is logged and flushed first, then converted, so the client
                // always receives a fault and never a raw exception.
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region TestRunService

        /// <summary>
        /// Retrieves a list of test runs in the system for a particular(!) test case
        /// </summary>
        /// <returns>Array of test run</returns>
        /// <remarks>This is here because our web service generator doesn't generate subclasses
        /// as input parameters, otherwise you could call TestRun_Retrieve and give it it a TestCriteria object
        /// </remarks>
        public List<Services.v5_0.DataObjects.RemoteTestRun> TestRun_RetrieveByTestCaseId(int testCaseId, List<Services.v5_0.DataObjects.RemoteFilter> remoteFilters, Services.v5_0.DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            //Add the filter and call the actual retrieval method
            if (remoteFilters == null)
            {
                remoteFilters = new List<Services.v5_0.DataObjects.RemoteFilter>();
            }
            // The test case filter is appended to the list that was passed in, so the caller's own
            // list object gains this entry. Any filters the caller supplied are kept alongside it.
            remoteFilters.Add(new Services.v5_0.DataObjects.RemoteFilter() { PropertyName = "TestCaseId", IntValue = testCaseId });
            // Authentication, permission and sort checks are all left to TestRun_Retrieve. A null
            // sort therefore faults there, after the filter has already been added.
            return this.TestRun_Retrieve(remoteFilters, remoteSort, startingRow, numberOfRows);
        }

        /// <summary>
        /// Retrieves a list of test runs in the system that match the passed in filters
        /// </summary>
        /// <returns>Array of test run</returns>
        public List<Services.v5_0.DataObjects.RemoteTestRun> TestRun_Retrieve(List<Services.v5_0.DataObjects.RemoteFilter> remoteFilters, Services.v5_0.DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            //Log the event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Retrieve");

            //Validate the arguments
            if (remoteSort == null)
            {
                // The sort is checked before authentication, so a missing sort gives an
                // ArgumentMissing fault even when the session is not authenticated.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Retrieve");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Verify that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Now verify that we are authorized
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that the user is authorized to perform this operation
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Project.PermissionEnum.View) == null)
            {
                // Reached when permissions are null or the role lacks View permission on test
                // runs.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            //Get the template id for the project
            int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Get the hashtable of filter properties
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Retrieve from database
            TestRunManager testRunManager = new TestRunManager();
            // Paging values are passed through unchanged, and sorting uses the property name given
            // by the client.
            List<TestRunView> testRuns = testRunManager.Retrieve(
                projectId,
                remoteSort.PropertyName,
                remoteSort.SortAscending,
                startingRow,
                numberOfRows,
                filters,
                0
                );

            //Get the custom property definitions
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false);

            // Custom property definitions are fetched once per call and shared by every row,
            // because they depend only on the project template.
            List<Services.v5_0.DataObjects.RemoteTestRun> remoteTestRuns = new List<Services.v5_0.DataObjects.RemoteTestRun>();
            foreach (TestRunView testRun in testRuns)
            {
                Services.v5_0.DataObjects.RemoteTestRun remoteTestRun = new Services.v5_0.DataObjects.RemoteTestRun();
                PopulationFunctions.PopulateTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRun, customProperties);
                remoteTestRuns.Add(remoteTestRun);
            }

            //Log the event
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Retrieve");
            Logger.Flush();

            return remoteTestRuns;
        }

        /// <summary>
        /// Retrieves a list of automated test runs in the system that match the passed in filters
        /// </summary>
        /// <returns>Array of test run</returns>
        public List<Services.v5_0.DataObjects.RemoteAutomatedTestRun> TestRun_RetrieveAutomated(List<Services.v5_0.DataObjects.RemoteFilter> remoteFilters, Services.v5_0.DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            //Log the event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomated");

            //Validate the arguments
            if (remoteSort == null)
            {
                // The sort is checked before authentication, so a missing sort gives an
                // ArgumentMissing fault even when the session is not authenticated.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomated");
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Verify that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomated");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Now verify that we are authorized
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomated");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that the user is authorized to perform this operation
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomated");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            //Get the template id for the project
            int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Add the filter for automated test runs for the generic call
            if (remoteFilters == null)
            {
                remoteFilters = new List<Services.v5_0.DataObjects.RemoteFilter>();
            }
            // The run type filter is appended after the caller's filters and is always present, so
            // this call only ever asks for automated runs.
            remoteFilters.Add(new Services.v5_0.DataObjects.RemoteFilter() { IntValue = (int)TestRun.TestRunTypeEnum.Automated, PropertyName = "TestRunTypeId" });

            //Get the hashtable of filter properties
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Retrieve from database
            TestRunManager testRunManager = new TestRunManager();
            List<TestRunView> testRuns = testRunManager.Retrieve(
                projectId,
                remoteSort.PropertyName,
                remoteSort.SortAscending,
                startingRow,
                numberOfRows,
                filters,
                0
                );

            //Get the custom property definitions
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false);

            // Custom property definitions are fetched once per call and shared by every row.
            List<Services.v5_0.DataObjects.RemoteAutomatedTestRun> remoteTestRuns = new List<Services.v5_0.DataObjects.RemoteAutomatedTestRun>();
            foreach (TestRunView testRun in testRuns)
            {
                Services.v5_0.DataObjects.RemoteAutomatedTestRun remoteTestRun = new Services.v5_0.DataObjects.RemoteAutomatedTestRun();
                PopulationFunctions.PopulateAutomatedTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRun, customProperties);
                remoteTestRuns.Add(remoteTestRun);
            }

            //Log the event
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomated");

            return remoteTestRuns;
        }

        /// <summary>
        /// Retrieves a list of manual test runs in the system that match the passed in filters
        /// </summary>
        /// <returns>Array of test run</returns>
        public List<Services.v5_0.DataObjects.RemoteManualTestRun> TestRun_RetrieveManual(List<Services.v5_0.DataObjects.RemoteFilter> remoteFilters, Services.v5_0.DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            //Log the event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManual");

            //Validate the arguments
            if (remoteSort == null)
            {
                // The sort is checked before authentication, so a missing sort gives an
                // ArgumentMissing fault even when the session is not authenticated.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManual");
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Verify that we are authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManual");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Now verify that we are authorized
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManual");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that the user is authorized to perform this operation
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManual");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            //Get the template id for the project
            int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Add the filter for manual test runs for the generic call
            if (remoteFilters == null)
            {
                remoteFilters = new List<Services.v5_0.DataObjects.RemoteFilter>();
            }
            // The run type filter is appended after the caller's filters and is always present, so
            // this call only ever asks for manual runs.
            remoteFilters.Add(new Services.v5_0.DataObjects.RemoteFilter() { IntValue = (int)TestRun.TestRunTypeEnum.Manual, PropertyName = "TestRunTypeId" });

            //Get the hashtable of filter properties
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Retrieve from database
            TestRunManager testRunManager = new TestRunManager();
            List<TestRunView> testRuns = testRunManager.Retrieve(
                projectId,
                remoteSort.PropertyName,
                remoteSort.SortAscending,
                startingRow,
                numberOfRows,
                filters,
                0
                );

            //Get the custom property definitions
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false);

            List<Services.v5_0.DataObjects.RemoteManualTestRun> remoteTestRuns = new List<Services.v5_0.DataObjects.RemoteManualTestRun>();
            foreach (TestRunView testRun in testRuns)
            {
                // Each listed row is loaded again with its steps, which costs one more query per
                // row. A row whose full load comes back null is dropped, so the result can hold
                // fewer items than numberOfRows even when the page was full.
                TestRun testRunFull = testRunManager.RetrieveByIdWithSteps(testRun.TestRunId);
                if (testRunFull != null)
                {
                    Services.v5_0.DataObjects.RemoteManualTestRun remoteTestRun = new Services.v5_0.DataObjects.RemoteManualTestRun();
                    // This is built from the full record loaded with steps, not from the list view
                    // row.
                    PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRunFull, projectId);
                    PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRunFull, customProperties);
                    remoteTestRuns.Add(remoteTestRun);
                }
            }

            //Log the event
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManual");

            return remoteTestRuns;
        }
        #endregion

    }
}
