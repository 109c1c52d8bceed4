using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Implements a REST endpoint, look at IService.cs for the interface and method comments
    /// </summary>
    /// <remarks>
    /// Important to get the right class for methods that return collections, these will
    /// be exposed to the REST version of the services using the XML, JSON and JSONP serialization, but
    /// we need them to return a structure with the collection element and property rather than the SOAP approach
    /// which uses a simple array type. The special types are in DataObjects.cs and they have a similar structure
    /// to the normal business type, but have the names of the collection and also the property name that will
    /// get serialized into a JSON array
    /// </remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        public List<RemoteAutomatedTestRun> TestRun_CreateForAutomationHost(string project_id, string automation_host_token, DataObjects.DateRange dateRange)
        {
            //Write to the log
            const string METHOD_NAME = CLASS_NAME + "TestRun_CreateForAutomationHost";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we have an authenticated user
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project id to an integer
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we are authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            List<DataModel.ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized to create test runs
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestRun, DataModel.Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }

            //Call the business object
            try
            {
                //We'll need to know the project template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                AutomationManager automationManager = new AutomationManager();

                //Retrieve the automation host record for this token
                int automationHostId = automationManager.RetrieveHostByToken(projectId, automation_host_token, false).AutomationHostId;

                //Retrieve the set of test sets assigned to this host and in the specified date range
                TestSetManager testSetManager = new TestSetManager();
                List<DataModel.TestSetView> testSets = testSetManager.RetrieveByAutomationHostId(automationHostId, GlobalFunctions.UniversalizeDate(dateRange.StartDate), GlobalFunctions.UniversalizeDate(dateRange.EndDate), false);
                if (testSets.Count < 1)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    return null;
                }

                //We need to process each test set in turn, even though we only expect 1 (if passed with the date range)
                //so we basically combine all the different sets into one array of remote test runs.
                List<RemoteAutomatedTestRun> remoteTestRuns = new List<RemoteAutomatedTestRun>();
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (DataModel.TestSetView testSet in testSets)
                {
                    int testSetId = testSet.TestSetId;

                    //Retrieve the test test parameters
                    List<DataModel.TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                    //Now go through each test case in the test set, create a test run for it and retrieve the engine information
                    foreach (DataModel.TestSetTestCaseView testSetTestCase in testSetManager.RetrieveTestCases(testSetId, false))
                    {
                        //Only add if we have an automation attachment
                        DataModel.TestCaseView testCase = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId, false);
                        if (testCase.AutomationEngineId.HasValue)
                        {
                            if (testCase.AutomationAttachmentId.HasValue)
                            {
                                DataModel.AutomationEngine engine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value, false);
                                RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                                remoteTestRun.ProjectId = projectId;
                                remoteTestRun.AutomationHostId = automationHostId;
                                remoteTestRun.AutomationEngineId = testCase.AutomationEngineId;
                                remoteTestRun.AutomationEngineToken = engine.Token;
                                remoteTestRun.AutomationAttachmentId = testCase.AutomationAttachmentId;
                                remoteTestRun.TestCaseId = testCase.TestCaseId;
                                remoteTestRun.TestSetId = testSet.TestSetId;
                                remoteTestRun.ScheduledDate = testSet.PlannedDate;
                                remoteTestRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                                remoteTestRun.ReleaseId = testSet.ReleaseId;
                                remoteTestRun.Name = testCase.Name;

                                //Defaults
                                remoteTestRun.ExecutionStatusId = (int)DataModel.TestRun.ExecutionStatusEnum.NotRun;
                                remoteTestRun.RunnerName = testCase.AutomationEngineName;
                                remoteTestRun.TestRunTypeId = (int)DataModel.TestRun.TestRunTypeEnum.Automated;
                                remoteTestRun.TesterId = this.AuthenticatedUserId;

                                //Copy across any parameters
                                remoteTestRuns.Add(remoteTestRun);
                                List<DataModel.TestSetTestCaseParameter> testSetTestCaseParameters = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                                List<DataModel.TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId, false, false);
                                DataObjects.UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetTestCaseParameters);
                            }
                        }
                    }

                    //Also add any custom properties
                    DataObjects.UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, remoteTestRuns.Where(r => r.TestSetId == testSetId).ToList());
                }

                //Log and finish
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRuns;
            }
            catch (Business.ArtifactNotExistsException ex)
            {
                //Convert and rethrow the exception
                throw ConvertExceptions(ex);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                //Convert and rethrow
                throw ConvertExceptions(exception);
            }
        }

        public List<RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(string project_id, string test_set_id, string automation_host_token)
        {
            //Write to the log
            const string METHOD_NAME = CLASS_NAME + "TestRun_CreateForAutomatedTestSet";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we have an authenticated user
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project id and test set id to an integer
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = Rest.RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Make sure we are authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            List<DataModel.ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized to create test runs
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestRun, DataModel.Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }

            //Call the business object
            try
            {
                //We'll need to know the project template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                AutomationManager automationManager = new AutomationManager();

                //Retrieve the automation host record for this token
                int automationHostId = automationManager.RetrieveHostByToken(projectId, automation_host_token, false).AutomationHostId;

                //Retrieve the test set record
                TestSetManager testSetManager = new TestSetManager();
                DataModel.TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId, false);

                //Make sure this is an automated test set
                if (testSet.TestRunTypeId != (int)DataModel.TestRun.TestRunTypeEnum.Automated)
                {
                    throw new ApplicationException(Resources.Messages.Services_TestSetNotAutomated);
                }

                //Retrieve the test test parameters
                List<DataModel.TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                //Now go through each test case in the test set, create a test run for it and retrieve the engine information
                List<RemoteAutomatedTestRun> remoteTestRuns = new List<RemoteAutomatedTestRun>();
                TestCaseManager testCaseManager = new TestCaseManager();
                foreach (DataModel.TestSetTestCaseView testSetTestCase in testSetManager.RetrieveTestCases(testSetId, false))
                {
                    //Only add if we have an automation attachment
                    DataModel.TestCaseView testCase = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId, false);
                    if (testCase.AutomationEngineId.HasValue)
                    {
                        if (testCase.AutomationAttachmentId.HasValue)
                        {
                            //Get the engine token
                            DataModel.AutomationEngine engine = automationManager.RetrieveEngineById(testCase.AutomationEngineId.Value, false);
                            RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                            remoteTestRun.ProjectId = projectId;
                            remoteTestRun.AutomationHostId = automationHostId;
                            remoteTestRun.AutomationEngineId = testCase.AutomationEngineId;
                            remoteTestRun.AutomationEngineToken = engine.Token;
                            remoteTestRun.AutomationAttachmentId = testCase.AutomationAttachmentId;
                            remoteTestRun.TestCaseId = testCase.TestCaseId;
                            remoteTestRun.TestSetId = testSet.TestSetId;
                            remoteTestRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                            remoteTestRun.ReleaseId = testSet.ReleaseId;
                            remoteTestRun.Name = testCase.Name;

                            //Defaults
                            remoteTestRun.ExecutionStatusId = (int)DataModel.TestRun.ExecutionStatusEnum.NotRun;
                            remoteTestRun.RunnerName = testCase.AutomationEngineName;
                            remoteTestRun.TestRunTypeId = (int)DataModel.TestRun.TestRunTypeEnum.Automated;
                            remoteTestRun.TesterId = this.AuthenticatedUserId;

                            //Copy across any parameters
                            remoteTestRuns.Add(remoteTestRun);
                            List<DataModel.TestSetTestCaseParameter> testSetTestCaseParameters = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                            List<DataModel.TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId, false, false);
                            DataObjects.UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetTestCaseParameters);
                        }
                    }
                }

                //Also add any custom properties
                DataObjects.UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, remoteTestRuns);

                //Log and finish
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRuns;
            }
            catch (Business.ArtifactNotExistsException ex)
            {
                //Convert and rethrow the exception
                throw ConvertExceptions(ex);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                //Convert and rethrow
                throw ConvertExceptions(exception);
            }
        }

        public long TestRun_Count1(string project_id)
        {
            return this.TestRun_Count2(project_id, null);
        }

        public long TestRun_Count2(string project_id, List<DataObjects.RemoteFilter> remoteFilters)
        {
            //Write to the log
            const string METHOD_NAME = CLASS_NAME + "TestRun_Count";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that we have an authenticated user
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project id to an integer
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we are authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            List<DataModel.ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestRun, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            //Populate the filters
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object
            long count = new TestRunManager().Count(projectId, filters, 0);
            Logger.LogExitingEvent(METHOD_NAME);
            return count;
        }

        public Web.Services.v4_0.DataObjects.RemoteAutomatedTestRun TestRun_RecordAutomated1(string project_id, Web.Services.v4_0.DataObjects.RemoteAutomatedTestRun remoteTestRun)
        {
            //Write to the log
            const string METHOD_NAME = CLASS_NAME + "TestRun_RecordAutomated1";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure a runner name was provided
            if (String.IsNullOrEmpty(remoteTestRun.RunnerName))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RunnerNameMissing);
            }

            //Make sure that we have an authenticated user
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Convert the project id to an integer
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we are authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            List<DataModel.ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized to create test runs
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestRun, DataModel.Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }

            //Call the business object
            try
            {
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //We'll need to know the project template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Use the tester if provided, otherwise the authenticated user
                int testerId = userId;
                if (remoteTestRun.TesterId.HasValue)
                {
                    testerId = remoteTestRun.TesterId.Value;
                }

                //Default to plain text format
                if (remoteTestRun.TestRunFormatId < 1)
                {
                    remoteTestRun.TestRunFormatId = (int)DataModel.TestRun.TestRunFormatEnum.PlainText;
                }

                //Defaults for the optional values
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

                //Convert any test run steps
                List<TestRunStepInfo> testRunSteps = null;
                if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                {
                    testRunSteps = new List<TestRunStepInfo>();
                    for (int i = 0; i < remoteTestRun.TestRunSteps.Count; i++)
                    {
                        RemoteTestRunStep remoteTestRunStep = remoteTestRun.TestRunSteps[i];
                        TestRunStepInfo testRunStepInfo = new TestRunStepInfo();
                        testRunStepInfo.TestStepId = remoteTestRunStep.TestStepId;
                        testRunStepInfo.Description = remoteTestRunStep.Description;
                        testRunStepInfo.ExpectedResult = remoteTestRunStep.ExpectedResult;
                        testRunStepInfo.SampleData = remoteTestRunStep.SampleData;
                        testRunStepInfo.ActualResult = remoteTestRunStep.ActualResult;
                        testRunStepInfo.ExecutionStatusId = remoteTestRunStep.ExecutionStatusId;

                        //Default the position if not set
                        if (remoteTestRunStep.Position < 1)
                        {
                            remoteTestRunStep.Position = i + 1;
                        }
                        testRunStepInfo.Position = remoteTestRunStep.Position;
                        testRunSteps.Add(testRunStepInfo);
                    }
                }

                //Record the test run
                int testRunId = testRunManager.Record(projectId, testerId, remoteTestRun.TestCaseId, remoteTestRun.ReleaseId, remoteTestRun.TestSetId, remoteTestRun.TestSetTestCaseId, remoteTestRun.StartDate, endDate, remoteTestRun.ExecutionStatusId, remoteTestRun.RunnerName, runnerTestName, runnerAssertCount, runnerMessage, runnerStackTrace, remoteTestRun.AutomationHostId, remoteTestRun.AutomationEngineId, remoteTestRun.BuildId, (DataModel.TestRun.TestRunFormatEnum)remoteTestRun.TestRunFormatId, testRunSteps, true);

                //Now update the custom properties
                DataModel.ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testRunId, DataModel.Artifact.ArtifactTypeEnum.TestRun, true, null);
                Dictionary<string, string> validationMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestRun, projectId, DataModel.Artifact.ArtifactTypeEnum.TestRun, testRunId, projectTemplateId);
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Return the new ids
                remoteTestRun.TestRunId = testRunId;
                if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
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

                //Log and finish
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRun;
            }
            catch (Business.ArtifactNotExistsException ex)
            {
                //Log and convert the exception
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists, "Application");
                Logger.Flush();
                throw ConvertExceptions(ex);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                //Convert and rethrow
                throw ConvertExceptions(exception);
            }
        }
    }
}
