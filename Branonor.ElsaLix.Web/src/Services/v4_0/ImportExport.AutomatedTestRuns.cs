using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Linq;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Handles all of the SOAP web service methods
    /// </summary>
    public partial class ImportExport : ServiceBase, IImportExport
    {
        /// <summary>
        /// Returns a populated list of automated test runs that will automatically run the automated test cases
        /// in the specified test set, for the provided automation host
        /// </summary>
        /// <param name="testSetId">The id of the test set</param>
        /// <param name="automationHostToken">The identifying token of the automation host the test runs will be executed on</param>
        /// <returns>List of new test runs</returns>
        /// <exception cref="ValidationException">Thrown if user not authorized to operate on this project</exception>
        /// <exception cref="ApplicationException">Thrown if any other server-side error</exception>
        public List<DataObjects.RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(int testSetId, string automationHostToken)
        {
            // All service methods follow the same order: log entry, authentication, project
            // connection, then the role permission check. Each early exit logs its exit and
            // flushes before throwing the fault.
            const string METHOD_NAME = "TestRun_CreateForAutomatedTestSet";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Cache the authenticatedUserId for efficiency
            int authenticatedUserId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Cache the authorizedProject for efficiency
            int projectId = AuthorizedProject;

            //Make sure we have permissions to create test runs
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)Permission.Permissions.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                // The template id is read up front because custom property definitions belong to
                // the template, not the project. It is needed after the loop when the custom
                // property values are copied onto the runs.
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Verify that the provided automation host is valid within this project and retrieve its id
                AutomationManager automationManager = new AutomationManager();
                // The host token is resolved inside the authorized project. A token from another
                // project fails here, before any test set is read, and the failure goes through
                // the catch blocks below.
                int automationHostId = automationManager.RetrieveHostByToken(projectId, automationHostToken).AutomationHostId;

                //First lets retrieve the test set
                TestSetManager testSetManager = new TestSetManager();
                // The test set is looked up within the authorized project. A missing id raises
                // ArtifactNotExistsException, which is converted without being logged as an error.
                TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId);

                //Make sure test set type is automated
                if (!testSet.TestRunTypeId.HasValue || testSet.TestRunTypeId.Value != (int)DataModel.TestRunTypeEnum.Automated)
                {
                    // A test set with no run type, or any type other than Automated, is rejected
                    // before any test runs are built, so the caller receives a converted fault and
                    // never a partial list.
                    throw new ApplicationException(Resources.Messages.Services_TestSetNotAutomated);
                }

                //Next lets get the parameters and their values
                List<DataModel.TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                List<RemoteAutomatedTestRun> testRuns = new List<RemoteAutomatedTestRun>();

                //Finally lets retrieve the test cases
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (TestSetTestCaseView testSetTestCase in testSetManager.RetrieveTestCases(testSetId))
                {
                    //We need to figure out if the test case is automated or manual and retrieve its name
                    TestCaseView testCase = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId);

                    //Make sure it's an automated test
                    if (testCase.AutomationEngineId != null)
                    {
                        // Both an engine and an attachment are required; a test case with an
                        // engine but no attachment is skipped quietly, not reported, so the
                        // returned list can be shorter than the test set's test case count.
                        if (testCase.AutomationAttachmentId != null)
                        {
                            //Get the automation engine token
                            AutomationEngine automationEngine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value);

                            RemoteAutomatedTestRun testRun = new RemoteAutomatedTestRun();
                            testRun.ProjectId = projectId;
                            testRun.AutomationHostId = automationHostId;
                            testRun.AutomationEngineId = testCase.AutomationEngineId;
                            testRun.AutomationEngineToken = automationEngine.Token;
                            testRun.AutomationAttachmentId = testCase.AutomationAttachmentId;
                            testRun.TestCaseId = testCase.TestCaseId;
                            testRun.TestSetId = testSet.TestSetId;
                            testRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                            testRun.ReleaseId = testSet.ReleaseId;
                            testRun.Name = testCase.Name;
                            // New runs always start as NotRun and have the calling user as tester.
                            // None of them is saved here; the caller receives them as pending
                            // runs.
                            testRun.ExecutionStatusId = (int)DataModel.ExecutionStatusEnum.NotRun;

                            testRun.RunnerName = testCase.AutomationEngineName;
                            testRun.TestRunTypeId = (int)DataModel.TestRunTypeEnum.Automated;
                            testRun.TesterId = authenticatedUserId;

                            // The run is added to the list before its parameters are filled in;
                            // AddParameterValues then works on the same object, so the list entry
                            // gets the values as well.
                            testRuns.Add(testRun);

                            //Now we need to retrieve the test case parameters for this test set test case
                            //if we need to add them to the test run
                            List<TestSetTestCaseParameter> testCaseParameterValues = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                            List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId);
                            // Parameter values come from three sources: the test case's own
                            // parameter definitions, the test set's parameter values, and the
                            // values set for this specific test set test case. All three are
                            // passed so AddParameterValues can decide which one applies.
                            UpdateFunctions.AddParameterValues(testRun, testCaseParameters, testSetParameters, testCaseParameterValues);
                        }
                    }
                }

                //Add the custom properties from the test set to each of the test runs, this deals with upgrade cases too
                UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, testRuns);

                //Return the runs
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                return testRuns;
            }
            catch (ArtifactNotExistsException ex)
            {
                // A missing artifact is an expected client error, so it is converted to a fault
                // without an error log entry.
                throw ConvertExceptions(ex);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, exception);
                Logger.Flush();
                // Every other failure is logged and flushed before conversion, so the server-side
                // detail stays in the log even if the fault sent back has less.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns a populated list of automated test runs that will automatically run the automated test cases
        /// in the specified test sets, for the provided automation host and within the specified date-range
        /// </summary>
        /// <param name="automationHostToken">The identifying token of the automation host the test runs will be executed on</param>
        /// <param name="dateRange">An optional date-range to select only test sets within a certain timeframe</param>
        /// <returns>List of new test runs</returns>
        /// <exception cref="ValidationException">Thrown if user not authorized to operate on this project</exception>
        /// <exception cref="ApplicationException">Thrown if any other server-side error</exception>
        public List<DataObjects.RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(string automationHostToken, DataObjects.DateRange dateRange)
        {
            const string METHOD_NAME = "TestRun_CreateForAutomationHost";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Cache the authenticatedUserId for efficiency
            int authenticatedUserId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Cache the authorizedProject for efficiency
            int projectId = AuthorizedProject;

            //Make sure we have permissions to create test runs
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)Permission.Permissions.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Verify that the provided automation host is valid within this project and retrieve its id
                AutomationManager automationManager = new AutomationManager();
                int automationHostId = automationManager.RetrieveHostByToken(projectId, automationHostToken).AutomationHostId;

                //Now retrieve all the automated test sets that have that host ID and match the date-range
                TestSetManager testSetManager = new TestSetManager();
                // dateRange is dereferenced without a null check, so callers must always pass an
                // object. The start and end dates are converted to universal time before the
                // query, and either may be null to leave that side of the range open.
                List<TestSetView> testSets = testSetManager.RetrieveByAutomationHostId(automationHostId, GlobalFunctions.UniversalizeDate(dateRange.StartDate), GlobalFunctions.UniversalizeDate(dateRange.EndDate));
                // When no test set matches, the method returns null rather than an empty list, and
                // this early exit does not flush the log. A list that comes back empty means test
                // sets were found but none held a test case with both an engine and an attachment.
                if (testSets.Count < 1)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                    return null;
                }

                List<RemoteAutomatedTestRun> testRuns = new List<RemoteAutomatedTestRun>();
                TestCaseManager testCaseManager = new TestCaseManager();
                // One list collects the runs from every test set, in the order the test sets are
                // returned.
                foreach (TestSetView testSet in testSets)
                {
                    //Get the test set id
                    int testSetId = testSet.TestSetId;

                    //Next lets get the parameters and their values
                    List<DataModel.TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                    //Finally lets retrieve the test cases
                    foreach (TestSetTestCaseView testSetTestCase in testSetManager.RetrieveTestCases(testSetId))
                    {
                        //We need to figure out if the test case is automated or manual and retrieve its name
                        TestCaseView testCase = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId);

                        //Make sure it's an automated test
                        if (testCase.AutomationEngineId != null)
                        {
                            if (testCase.AutomationAttachmentId != null)
                            {
                                //Get the automation engine token
                                AutomationEngine automationEngine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value);

                                RemoteAutomatedTestRun testRun = new RemoteAutomatedTestRun();
                                testRun.ProjectId = projectId;
                                testRun.AutomationHostId = automationHostId;
                                testRun.AutomationEngineId = testCase.AutomationEngineId;
                                testRun.AutomationEngineToken = automationEngine.Token;
                                testRun.AutomationAttachmentId = testCase.AutomationAttachmentId;
                                testRun.TestCaseId = testCase.TestCaseId;
                                testRun.TestSetId = testSet.TestSetId;
                                // Unlike the single test set method, runs built per host carry the
                                // test set's planned date as their scheduled date.
                                testRun.ScheduledDate = testSet.PlannedDate;
                                testRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                                testRun.ReleaseId = testSet.ReleaseId;
                                testRun.Name = testCase.Name;
                                testRun.ExecutionStatusId = (int)DataModel.ExecutionStatusEnum.NotRun;
                                testRun.RunnerName = testCase.AutomationEngineName;
                                testRun.TestRunTypeId = (int)DataModel.TestRunTypeEnum.Automated;
                                testRun.TesterId = authenticatedUserId;

                                testRuns.Add(testRun);

                                //Now we need to retrieve the test case parameters for the test set test case
                                //if we need to add them to the test run
                                List<TestSetTestCaseParameter> testCaseParameterValues = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                                List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId);
                                UpdateFunctions.AddParameterValues(testRun, testCaseParameters, testSetParameters, testCaseParameterValues);
                            }
                        }
                    }

                    //Add the custom properties from the test set to each of the test runs, this deals with upgrade cases too
                    UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, testRuns.Where(r => r.TestSetId == testSetId).ToList());
                }

                //Return the runs
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                return testRuns;
            }
            catch (ArtifactNotExistsException ex)
            {
                throw ConvertExceptions(ex);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns a populated list of automated test runs that will automatically run the automated test cases
        /// in the test sets scheduled on the provided automation host
        /// </summary>
        /// <param name="automationHostToken">The identifying token of the automation host the test runs will be executed on</param>
        /// <returns>List of new test runs</returns>
        /// <exception cref="ValidationException">Thrown if user not authorized to operate on this project</exception>
        /// <exception cref="ApplicationException">Thrown if any other server-side error</exception>
        public List<DataObjects.RemoteAutomatedTestRun> TestRun_CreateForAutomationHost2(string automationHostToken)
        {
            const string METHOD_NAME = "TestRun_CreateForAutomationHost2";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Cache the authenticatedUserId for efficiency
            int authenticatedUserId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Cache the authorizedProject for efficiency
            int projectId = AuthorizedProject;

            //Make sure we have permissions to create test runs
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)Permission.Permissions.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Verify that the provided automation host is valid within this project and retrieve its id
                AutomationManager automationManager = new AutomationManager();
                int automationHostId = automationManager.RetrieveHostByToken(projectId, automationHostToken).AutomationHostId;

                //Now retrieve all the automated test sets that have that host ID
                TestSetManager testSetManager = new TestSetManager();
                // Passing null for both dates removes the date filter, so every test set tied to
                // this host is returned whatever its planned date.
                List<TestSetView> testSets = testSetManager.RetrieveByAutomationHostId(automationHostId, null, null);
                // As with the date-range method, an empty result gives null instead of an empty
                // list.
                if (testSets.Count < 1)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                    return null;
                }

                List<RemoteAutomatedTestRun> testRuns = new List<RemoteAutomatedTestRun>();
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (TestSetView testSet in testSets)
                {
                    //Get the test set id
                    int testSetId = testSet.TestSetId;

                    //Next lets get the parameters and their values
                    List<DataModel.TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                    //Finally lets retrieve the test cases
                    foreach (TestSetTestCaseView testSetTestCase in testSetManager.RetrieveTestCases(testSetId))
                    {
                        //We need to figure out if the test case is automated or manual and retrieve its name
                        TestCaseView testCase = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId);

                        //Make sure it's an automated test
                        if (testCase.AutomationEngineId != null)
                        {
                            if (testCase.AutomationAttachmentId != null)
                            {
                                //Get the automation engine token
                                AutomationEngine automationEngine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value);

                                RemoteAutomatedTestRun testRun = new RemoteAutomatedTestRun();
                                testRun.ProjectId = projectId;
                                testRun.AutomationHostId = automationHostId;
                                testRun.AutomationEngineId = testCase.AutomationEngineId;
                                testRun.AutomationEngineToken = automationEngine.Token;
                                testRun.AutomationAttachmentId = testCase.AutomationAttachmentId;
                                testRun.TestCaseId = testCase.TestCaseId;
                                testRun.TestSetId = testSet.TestSetId;
                                testRun.ScheduledDate = testSet.PlannedDate;
                                testRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                                testRun.ReleaseId = testSet.ReleaseId;
                                testRun.Name = testCase.Name;
                                testRun.ExecutionStatusId = (int)DataModel.ExecutionStatusEnum.NotRun;
                                testRun.RunnerName = testCase.AutomationEngineName;
                                testRun.TestRunTypeId = (int)DataModel.TestRunTypeEnum.Automated;
                                testRun.TesterId = authenticatedUserId;

                                testRuns.Add(testRun);

                                //Now we need to retrieve the test case parameters for the test set test case
                                //if we need to add them to the test run
                                List<TestSetTestCaseParameter> testCaseParameterValues = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                                List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId);
                                UpdateFunctions.AddParameterValues(testRun, testCaseParameters, testSetParameters, testCaseParameterValues);
                            }
                        }
                    }

                    //Add the custom properties from the test set to each of the test runs, this deals with upgrade cases too
                    UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, testRuns.Where(r => r.TestSetId == testSetId).ToList());
                }

                //Return the runs
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                return testRuns;
            }
            catch (ArtifactNotExistsException ex)
            {
                throw ConvertExceptions(ex);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }


        /// <summary>
        /// Retrieves all test runs for the specified product according to the criteria given.
        /// </summary>
        /// <param name="remoteFilters">The list of filters</param>
        /// <param name="remoteSort">The property to sort by and the sort direction</param>
        /// <param name="startingRow">Indicates which is the first row to return (used for pagination), leave as zero (default) to get first page</param>
        /// <param name="numberOfRows">Indicates the number of rows to return (used for pagination), leave as zero (default) to get all rows</param>
        /// <returns>List of test runs</returns>
        /// <exception cref="ValidationException">Thrown if user not authorized to operate on this project</exception>
        /// <exception cref="ApplicationException">Thrown if any other server-side error</exception>
        public List<RemoteTestRun> TestRun_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            const string METHOD_NAME = "TestRun_Retrieve";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            // The sort is checked before authentication, so a missing sort is reported even for
            // sessions that are not signed in. Its property name and direction are then used
            // without further checks.
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Cache the authenticatedUserId for efficiency
            int authenticatedUserId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Cache the authorizedProject for efficiency
            int projectId = AuthorizedProject;

            //Make sure we have permissions to view test runs
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)Permission.Permissions.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }


            //Populate the named-based filters
            Hashtable namedFilters = PopulationFunctions.PopulateFilters(remoteFilters);

            // There is no try/catch in this method, so exceptions from the template, run or custom
            // property queries are not passed through ConvertExceptions.
            int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the test runs
            TestRunManager testRunManager = new TestRunManager();
            // A startingRow of 0 gives the first page and a numberOfRows of 0 gives all rows. For
            // example, startingRow 20 with numberOfRows 10 asks for the third page of ten.
            List<TestRunView> testRuns = testRunManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, namedFilters, 0);

            //Cache the custom properties for better performance
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are loaded once and reused for every run, not queried again for each
            // row.
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestRun);

            //Convert each one into Remote_Version and add their custom properties
            List<RemoteTestRun> remoteTestRuns = new List<RemoteTestRun>();
            foreach (TestRunView testRun in testRuns)
            {
                RemoteTestRun remoteTestRun = new RemoteTestRun();
                // Standard fields are filled in first, then custom properties are matched against
                // the cached template definitions.
                PopulationFunctions.PopulateTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRun, customProperties);
                remoteTestRuns.Add(remoteTestRun);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
            Logger.Flush();
            return remoteTestRuns;
        }

        /// <summary>
        /// Retrieves all automated test runs for the specified project according to the criteria given.
        /// </summary>
        /// <param name="remoteFilters">The list of filters</param>
        /// <param name="remoteSort">The property to sort by and the sort direction</param>
        /// <param name="startingRow">Indicates which is the first row to return (used for pagination), leave as zero (default) to get first page</param>
        /// <param name="numberOfRows">Indicates the number of rows to return (used for pagination), leave as zero (default) to get all rows</param>
        /// <returns>List of test runs</returns>
        /// <exception cref="ValidationException">Thrown if user not authorized to operate on this project</exception>
        /// <exception cref="ApplicationException">Thrown if any other server-side error</exception>
        public List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            const string METHOD_NAME = "TestRun_RetrieveAutomated";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);

            // Unlike TestRun_Retrieve, the early exits in this method log their exit without
            // flushing.
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Cache the authenticatedUserId for efficiency
            int authenticatedUserId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Cache the authorizedProject for efficiency
            int projectId = AuthorizedProject;

            //Make sure we have permissions to view test runs
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)Permission.Permissions.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            //Get the project template id for use later
            int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

            //Add the automated runs test run-type to the filter
            if (remoteFilters == null)
            {
                remoteFilters = new List<RemoteFilter>();
            }
            RemoteFilter filterAutomated = new RemoteFilter();
            filterAutomated.IntValue = (int)DataModel.TestRunTypeEnum.Automated;
            filterAutomated.PropertyName = "TestRunTypeId";
            // The filter is appended to the list the caller passed in. It is what limits the
            // results to automated runs, so it must be added before PopulateFilters builds the
            // named table.
            remoteFilters.Add(filterAutomated);

            //Populate the named-based filters
            Hashtable namedFilters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Retrieve the test runs
            TestRunManager testRunManager = new TestRunManager();
            List<TestRunView> testRuns = testRunManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, namedFilters, 0);

            //Cache the custom properties for better performance
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestRun);

            //Convert each one into Remote_Version and add their custom properties
            List<RemoteAutomatedTestRun> remoteTestRuns = new List<RemoteAutomatedTestRun>();
            foreach (TestRunView testRun in testRuns)
            {
                RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                // PopulateAutomatedTestRun is used here so the returned objects carry the
                // automation fields, where TestRun_Retrieve uses the general PopulateTestRun.
                PopulationFunctions.PopulateAutomatedTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRun, customProperties);
                remoteTestRuns.Add(remoteTestRun);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::" + METHOD_NAME);
            return remoteTestRuns;
        }
    }
}
