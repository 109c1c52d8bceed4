using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.Rest;
using System.Net;
using System.ServiceModel.Web;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Implements the REST endpoint used to provide programmatic access to Spira's core data and
    /// functions for 3rd party clients and tools
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Logs an automated test run                                
        /// </summary>
        public List<RemoteAutomatedTestRun> TestRun_RecordAutomated2(string project_id, List<RemoteAutomatedTestRun> remoteTestRuns)
        {
            const string METHOD = "TestRun_RecordAutomated2";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);

            //Let's make sure that the runner name is specified for all test runs that need to results recorded                                                              
            foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
            {
                if (String.IsNullOrEmpty(remoteTestRun.RunnerName))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                    Logger.Flush();
                    throw CreateFault("ArgumentMissing", Messages.Services_RunnerNameMissing);
                }
            }

            //We need to make sure there is an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int userId;
            if (AuthenticatedUserId.HasValue)
            {
                userId = AuthenticatedUserId.Value;
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager pManager = new ProjectManager();
            //Make sure user is a member of the project
            if (!pManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //We need to now make sure that they have permission to create test runs
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }

            try
            {
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropManager = new CustomPropertyManager();
                TemplateManager templateManager = new TemplateManager();

                //Get the template id
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
                {
                    //Make sure we have a tester id
                    int testerId = userId;
                    if (remoteTestRun.TesterId.HasValue)
                    {
                        testerId = remoteTestRun.TesterId.Value;
                    }

                    //If the test run format is not specified, default to text
                    if (remoteTestRun.TestRunFormatId < 1)
                    {
                        remoteTestRun.TestRunFormatId = (int)TestRun.TestRunFormatEnum.PlainText;
                    }

                    //If the end date is not specified, set it to be the current UTC date/time                                                                    
                    DateTime endDate = DateTime.UtcNow;
                    if (remoteTestRun.EndDate.HasValue)
                    {
                        endDate = remoteTestRun.EndDate.Value;
                    }

                    //Make sure we have a test runner name
                    string testName = "Unknown?";
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerTestName))
                    {
                        testName = remoteTestRun.RunnerTestName;
                    }

                    string message = "Nothing Reported";
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerMessage))
                    {
                        message = remoteTestRun.RunnerMessage;
                    }

                    string stackTrace = "Nothing Reported";
                    if (!String.IsNullOrEmpty(remoteTestRun.RunnerStackTrace))
                    {
                        stackTrace = remoteTestRun.RunnerStackTrace;
                    }

                    int assertCount = 0;
                    if (remoteTestRun.RunnerAssertCount.HasValue)
                    {
                        assertCount = remoteTestRun.RunnerAssertCount.Value;
                    }

                    //Next build up the list of steps to record
                    List<TestRunStepInfo> testRunSteps = null;
                    if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                    {
                        testRunSteps = new List<TestRunStepInfo>();
                        for (int i = 0; i < remoteTestRun.TestRunSteps.Count; i++)
                        {
                            RemoteTestRunStep remoteTestRunStep = remoteTestRun.TestRunSteps[i];
                            TestRunStepInfo stepInfo = new TestRunStepInfo();
                            stepInfo.TestStepId = remoteTestRunStep.TestStepId;
                            stepInfo.Description = remoteTestRunStep.Description;
                            stepInfo.ExpectedResult = remoteTestRunStep.ExpectedResult;
                            stepInfo.SampleData = remoteTestRunStep.SampleData;
                            stepInfo.ActualResult = remoteTestRunStep.ActualResult;
                            stepInfo.ExecutionStatusId = remoteTestRunStep.ExecutionStatusId;

                            //If position is not specified, generate
                            if (remoteTestRunStep.Position < 1)
                            {
                                remoteTestRunStep.Position = i + 1;
                            }
                            stepInfo.Position = remoteTestRunStep.Position;

                            testRunSteps.Add(stepInfo);
                        }
                    }

                    //Record the actual result                                  
                    int currentTestRunId = testRunManager.Record(projectId, testerId, remoteTestRun.TestCaseId, remoteTestRun.ReleaseId, remoteTestRun.TestSetId,
                        remoteTestRun.TestSetTestCaseId, remoteTestRun.StartDate, endDate, remoteTestRun.ExecutionStatusId, remoteTestRun.RunnerName, testName,
                        assertCount, message, stackTrace, remoteTestRun.AutomationHostId, remoteTestRun.AutomationEngineId, remoteTestRun.BuildId, (TestRun.TestRunFormatEnum)remoteTestRun.TestRunFormatId, testRunSteps, false);

                    //Retrieve the blank custom property row from the database - this ensures our update/insert fields are populated
                    ArtifactCustomProperty artifactCustomPropertyRow = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, currentTestRunId, Artifact.ArtifactTypeEnum.TestRun, true, null);
                    Dictionary<string, string> fieldValidationMessages = UpdateFunctions.UpdateCustomPropertyData(
                        ref artifactCustomPropertyRow,
                        remoteTestRun,
                        projectId,
                        Artifact.ArtifactTypeEnum.TestRun,
                        currentTestRunId,
                        projectTemplateId
                        );
                    //See if we have any validation failures...
                    if (fieldValidationMessages != null && fieldValidationMessages.Count > 0)
                    {
                        throw CreateValidationException(fieldValidationMessages);
                    }

                    //Save the custom property data (we use a new transaction since we want the core data to have been committed even if the custom properties file validation fails)
                    customPropManager.ArtifactCustomProperty_Save(artifactCustomPropertyRow, userId, null, true);

                    //Save the new id back to the result (in case we need to pass it back to TestComplete)
                    remoteTestRun.TestRunId = currentTestRunId;

                    //Feed back the test run step id to the remote test steps
                    if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                    {
                        foreach (TestRunStepInfo savedStep in testRunSteps)
                        {
                            RemoteTestRunStep remoteTestRunStep = remoteTestRun.TestRunSteps.FirstOrDefault(r => r.Position == savedStep.Position);
                            if (remoteTestRunStep != null)
                            {
                                remoteTestRunStep.TestRunStepId = savedStep.TestRunStepId;
                            }
                        }
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                return remoteTestRuns;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Logs one or more manual test run                                
        /// </summary>
        /// <param name="remoteTestRuns">The array of test runs to log</param>
        /// <returns>The remote test runs with the newly added test run id field populated</returns>
        public List<RemoteManualTestRun> TestRun_Save(string project_id, string end_date, List<RemoteManualTestRun> remoteTestRuns)
        {
            const string METHOD = "TestRun_Save";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);

            //We need to make sure there is an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the various parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            DateTime? endDate = RestUtils.ConvertToDateTimeNullable(end_date, "end_date");

            //Now make sure that this project is in the user's membership list
            //Get the list of projects that the user is a member of
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //We need to now make sure that they have permission to create test runs
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }
            //Make sure there is an actual data-contract (i.e. SOAP body) provided
            if (remoteTestRuns == null || remoteTestRuns.Count == 0)
            {
                throw new WebFaultException<string>(Messages.Services_NoDataProvided, HttpStatusCode.BadRequest);
            }

            try
            {
                //Get the template id
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropManager = new CustomPropertyManager();
                TestRunsPending testRunsPending = new TestRunsPending();
                List<RemoteManualTestRun> progressTestRuns = new List<RemoteManualTestRun>();

                //Populate the actual test run
                UpdateFunctions.UpdatePendingTestRun(testRunsPending, remoteTestRuns, projectId, userId.Value);

                //Next we need to convert the list of remote test runs into the pending test run list
                for (int i = 0; i < remoteTestRuns.Count; i++)
                {
                    RemoteManualTestRun remoteTestRun = remoteTestRuns[i];

                    //If the tester id is not specified, assume the current user
                    if (!remoteTestRun.TesterId.HasValue)
                    {
                        remoteTestRun.TesterId = userId.Value;
                    }

                    //Update the test run entity
                    UpdateFunctions.UpdateManualTestRunData(testRunsPending, remoteTestRun);

                    //Record the actual result
                    testRunManager.UpdateExecutionStatus(projectId, userId.Value, testRunsPending, i, endDate, false, true, true);
                }

                //Save the test runs
                testRunManager.Save(testRunsPending, projectId, false);
                int testRunsPendingId = testRunsPending.TestRunsPendingId;

                //Next, need to process any custom properties and populate the main data object which has the test run id fields
                for (int i = 0; i < remoteTestRuns.Count; i++)
                {
                    RemoteManualTestRun remoteTestRun = remoteTestRuns[i];
                    remoteTestRun.TestRunId = testRunsPending.TestRuns[i].TestRunId;
                    ArtifactCustomProperty artifactCustomPropertyRow = null;

                    //Update the test run data (the function will create a new entry in the artifact custom properties table)
                    Dictionary<string, string> fieldValidationMessages = UpdateFunctions.UpdateCustomPropertyData(
                        ref artifactCustomPropertyRow,
                        remoteTestRun,
                        projectId,
                        Artifact.ArtifactTypeEnum.TestRun,
                        remoteTestRun.TestRunId.Value,
                        projectTemplateId
                        );
                    //See if we have any validation failures...
                    if (fieldValidationMessages != null && fieldValidationMessages.Count > 0)
                    {
                        throw CreateValidationException(fieldValidationMessages);
                    }

                    //Save the custom property data (we use a new transaction since we want the core data to have been committed even if the custom properties file validation fails)
                    customPropManager.ArtifactCustomProperty_Save(artifactCustomPropertyRow, userId.Value, null, true);

                    //Copy the data back into the progress tracker (to send back to the requestor)
                    RemoteManualTestRun progressTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(progressTestRun, testRunsPending.TestRuns[i], projectId);
                    progressTestRuns.Add(progressTestRun);
                }

                //Complete the pending test run so that it's removed from the table       
                testRunManager.CompletePending(testRunsPendingId, userId.Value);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                return progressTestRuns;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves a particular test run by its id
        /// </summary>
        /// <param name="test_run_id">The id of the test run</param>
        /// <returns>The requested test run</returns>
        /// <remarks>This will work for all test run types</remarks>
        public RemoteTestRun TestRun_RetrieveById(string project_id, string test_run_id)
        {
            const string METHOD = "TestRun_RetrieveById";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);

            //We need to make sure there is an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the various parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testRunId = RestUtils.ConvertToInt32(test_run_id, "test_run_id");

            //Now make sure that this project is in the user's membership list
            //Get the list of projects that the user is a member of
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //We need to now make sure that they have permission to view test runs
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            //Get the template id
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            TestRunManager testRunManager = new TestRunManager();
            CustomPropertyManager customPropManager = new CustomPropertyManager();
            try
            {
                TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);
                //Make sure the test run belongs to the specified project
                if (testRun == null || testRun.ProjectId != projectId)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                    Logger.Flush();
                    throw new WebFaultException<string>(Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
                }
                ArtifactCustomProperty artifactCustomPropertyRow = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true, null);

                //Copy the test run data to the output data object
                RemoteTestRun remoteTestRun = new RemoteTestRun();
                PopulationFunctions.PopulateTestRun(remoteTestRun, testRun, projectId);

                //Next populate the custom properties                          
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, artifactCustomPropertyRow);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();

                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD, "Unable to locate requested test run", "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a particular automated test run by its id
        /// </summary>
        /// <param name="test_run_id">The id of the test run</param>
        /// <returns>The requested test run</returns>        
        public RemoteAutomatedTestRun TestRun_RetrieveAutomatedById(string project_id, string test_run_id)
        {
            const string METHOD = "TestRun_RetrieveAutomatedById";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);

            //We need to make sure there is an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the various parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testRunId = RestUtils.ConvertToInt32(test_run_id, "test_run_id");

            //Now make sure that this project is in the user's membership list
            //Get the list of projects that the user is a member of
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //We need to now make sure that they have permission to view test runs
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            TestRunManager testRunManager = new TestRunManager();
            CustomPropertyManager customPropManager = new CustomPropertyManager();
            TemplateManager templateManager = new TemplateManager();

            //Get the template id
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            try
            {
                TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);
                //Make sure the test run belongs to the specified project
                if (testRun == null || testRun.ProjectId != projectId)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                    Logger.Flush();
                    throw new WebFaultException<string>(Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
                }
                ArtifactCustomProperty artifactCustomPropertyRow = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true, null);

                //Copy the test run data to the output data object
                RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                PopulationFunctions.PopulateAutomatedTestRun(remoteTestRun, testRun, projectId);

                //Next populate the custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, artifactCustomPropertyRow);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD);
                Logger.Flush();

                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD, "Unable to locate requested test run", "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }
    }
}
