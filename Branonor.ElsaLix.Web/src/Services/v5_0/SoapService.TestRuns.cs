using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Xml.Serialization;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	public partial class SoapService : SoapServiceBase, ISoapService, IService
	{
        #region Test Run Methods

        /// <summary>
        /// Retrieves a test run by id
        /// </summary>
        /// <param name="testRunId">The id of the test run</param>
        /// <returns>The test run data</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Occurs if the user session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Occurs if the user is not connected to a project</exception>
        /// <exception cref="AuthorizationFailureFaultException">Occurs if there is the user is not authorized to perform this action</exception>
        public RemoteTestRun TestRun_RetrieveById(int testRunId)
        {
            //enter log event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveById");

            //Ensure that the user has already been authenticated
            if (!IsAuthenticated)
            {
                // The exit event is logged and flushed before each throw, because the throw skips
                // the logging at the end of the method.
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the authenticated userId
                int userId = this.AuthenticatedUserId;
            }

            //Get the current project info
            if (!this.IsAuthorized)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // The project comes from the session, never from the request. Every lookup below is
            // scoped to it.
            int projectId = this.AuthorizedProject;

            //Validate user authorization to view test runs
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionEnum.View) == null)
            {
                // A missing permission table is treated as no permission.
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            // These are created outside the try, so an exception from a constructor is not turned
            // into a null result.
            TestRunManager testRunManager = new TestRunManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                // The template is that of the session's project. Custom properties are looked up
                // with it even before the run's own project has been checked.
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                //Retrieve the test run with the test steps included if manual
                TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);

                //Make sure that the test run belongs to the current project
                if (testRun == null || testRun.ProjectId != projectId)
                {
                    // A run from another project is rejected exactly like a missing one, so
                    // callers cannot tell the two apart. Throwing here lets the catch below turn
                    // both cases into a null result instead of a fault.
                    throw new ArtifactNotExistsException("Unable to locate requested test run");
                }

                //Retrieve the custom properties as well (which will include the list information)
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, DataModel.Artifact.ArtifactTypeEnum.TestRun, true);

                //Populate the web object to send back
                RemoteTestRun remoteTestRun = new RemoteTestRun();
                // PopulateTestRun fills the generic shape. The automated and manual variants below
                // differ only in the populate function and the returned type.
                PopulationFunctions.PopulateTestRun(remoteTestRun, testRun, projectId);

                //Populate the custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, customProperties);

                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveById");
                Branonor.ElsaLix.Common.Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                Branonor.ElsaLix.Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveById", "Unable to locate requested test run", "Application");
                Branonor.ElsaLix.Common.Logger.Flush();
                // A missing run gives null, not a fault. Only ArtifactNotExistsException is
                // caught, so any other exception leaves this method without logging an exit event.
                return null;
            }
        }

        /// <summary>
        /// Retrieves an automated test run by id
        /// </summary>
        /// <returns>The test run data</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Occurs if the user session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Occurs if the user is not connected to a project</exception>
        /// <exception cref="AuthorizationFailureFaultException">Occurs if there is the user is not authorized to perform this action</exception>
        public RemoteAutomatedTestRun TestRun_RetrieveAutomatedById(int testRunId)
        {
            //enter log event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomatedById");

            //Ensure that the user has already been authenticated
            if (!IsAuthenticated)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomatedById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the authenticated userId
                int userId = this.AuthenticatedUserId;
            }

            //Get the current project info
            if (!this.IsAuthorized)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomatedById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Validate user authorization to view test runs
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)DataModel.Permission.PermissionEnum.View) == null)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomatedById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            TestRunManager testRunManager = new TestRunManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                // Steps are loaded even for an automated run. PopulateAutomatedTestRun decides
                // what reaches the caller.
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                //Retrieve the test run with the test run steps as well
                TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);

                //Make sure that the test run belongs to the current project
                if (testRun == null || testRun.ProjectId != projectId)
                {
                    // A run from another project is rejected exactly like a missing one.
                    throw new ArtifactNotExistsException("Unable to locate requested test run");
                }

                //Retrieve the custom properties as well (which will include the list information)
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, DataModel.Artifact.ArtifactTypeEnum.TestRun, true);

                //Populate the web object to send back
                RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                PopulationFunctions.PopulateAutomatedTestRun(remoteTestRun, testRun, projectId);

                //Populate the custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, customProperties);

                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomatedById");
                Branonor.ElsaLix.Common.Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                Branonor.ElsaLix.Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveAutomatedById", "Unable to locate requested test run", "Application");
                Branonor.ElsaLix.Common.Logger.Flush();
                // A missing run gives null rather than a fault.
                return null;
            }
        }

        /// <summary>
        /// Retrieves a manual test run by id
        /// </summary>
        /// <returns>The test run data</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Occurs if the user session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Occurs if the user is not connected to a project</exception>
        /// <exception cref="AuthorizationFailureFaultException">Occurs if there is the user is not authorized to perform this action</exception>
        public RemoteManualTestRun TestRun_RetrieveManualById(int testRunId)
        {
            //enter log event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManualById");

            //Ensure that the user has already been authenticated
            if (!IsAuthenticated)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManualById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the authenticated userId
                int userId = this.AuthenticatedUserId;
            }

            //Get the current project info
            if (!this.IsAuthorized)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManualById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Validate user authorization to view test runs
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)DataModel.Permission.PermissionEnum.View) == null)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManualById");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            TestRunManager testRunManager = new TestRunManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                //Retrieve the test run with the test run steps as well
                TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);

                //Make sure that the test run belongs to the current project
                if (testRun == null || testRun.ProjectId != projectId)
                {
                    // A run from another project is rejected exactly like a missing one.
                    throw new ArtifactNotExistsException("Unable to locate requested test run");
                }

                //Retrieve the custom properties as well (which will include the list information)
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, DataModel.Artifact.ArtifactTypeEnum.TestRun, true);

                //Populate the web object to send back
                RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                // PopulateManualTestRun decides the returned shape. The retrieval above is
                // identical to the other two methods.
                PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);

                //Populate the custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, customProperties);

                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManualById");
                Branonor.ElsaLix.Common.Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                Branonor.ElsaLix.Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RetrieveManualById", "Unable to locate requested test run", "Application");
                Branonor.ElsaLix.Common.Logger.Flush();
                // A missing run gives null rather than a fault.
                return null;
            }
        }

        /// <summary>
        /// Records an automated test run
        /// </summary>
        /// <param name="remoteTestRun">The test run to record</param>
        /// <returns>The recorded test run, including its new id</returns>
        /// <remarks>
        /// TestSetTest info is optional and can be just passed in as 0 if not part of a test set context
        /// The test runner info is optional. If not present must pass a -1 value or a null
        /// </remarks>
        /// <exception cref="SessionNotAuthenticatedFaultException">Occurs if the user session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Occurs if the user is not connected to a project</exception>
        /// <exception cref="AuthorizationFailureFaultException">Occurs if there is the user is not authorized to perform this action</exception>
        public RemoteAutomatedTestRun TestRun_RecordAutomated1(RemoteAutomatedTestRun remoteTestRun)
        {
            //enter log event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated1");

            // The runner name is checked before authentication. A call with no runner name gets
            // ArgumentMissing even when the session is not authenticated.
            if (string.IsNullOrEmpty(remoteTestRun.RunnerName))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated1");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RunnerNameMissing);
            }

            //Ensure that the user has already been authenticated
            if (!IsAuthenticated)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated1");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated userId
            int userId = this.AuthenticatedUserId;

            //Get the current project info
            if (!this.IsAuthorized)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated1");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Validate user authorization to create test runs
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)DataModel.Permission.PermissionEnum.Create) == null)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated1");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                // The managers are created inside the try, so constructor failures are logged and
                // converted like any other error.
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the tester id if specified, else use the authenticated user
                int testerId = userId;
                // A caller may record the run against another user. The Create permission checked
                // above belongs to the authenticated user, not to the tester.
                if (remoteTestRun.TesterId.HasValue)
                {
                    testerId = remoteTestRun.TesterId.Value;
                }

                //If we don't have a format specified in the remote object, default to plain text
                if (remoteTestRun.TestRunFormatId < (int)TestRun.TestRunFormatEnum.PlainText)
                {
                    remoteTestRun.TestRunFormatId = (int)TestRun.TestRunFormatEnum.PlainText;
                }

                //Set the defaults if not passed in the web object
                DateTime endDate = DateTime.UtcNow;
                // These defaults apply when the caller sends null or an empty string. An empty
                // value is treated the same as an absent one.
                string runnerTestName = "Unknown?";
                string runnerMessage = "Nothing Reported";
                string runnerStackTrace = "Nothing Reported";
                int runnerAssertCount = 0;

                //Only pay attention to them if they were sent
                if (remoteTestRun.EndDate.HasValue)
                {
                    // If no end date is sent, the current UTC time is used.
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
                    // If no assert count is sent, zero is recorded.
                    runnerAssertCount = remoteTestRun.RunnerAssertCount.Value;
                }

                //[ELSALIX-1283] TestStepRun support
                //Populate the TestStepRun values if sent over
                List<TestRunStepInfo> testRunSteps = null;
                // When no steps are sent, testRunSteps stays null and Record receives null rather
                // than an empty list.
                if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                {
                    testRunSteps = new List<TestRunStepInfo>();
                    // An index loop is used because the index supplies the default position.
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

                        //[ELSALIX-3760] - if the position is set to zero (only needed for calling other service procedures)
                        if (remoteTestRunStep.Position < 1)
                        {
                            remoteTestRunStep.Position = i + 1;
                        }
                        testRunStep.Position = remoteTestRunStep.Position;
                        testRunSteps.Add(testRunStep);
                    }
                }

                //Add the test run
                int testRunId = testRunManager.Record(projectId, testerId, remoteTestRun.TestCaseId, remoteTestRun.ReleaseId, remoteTestRun.TestSetId, remoteTestRun.TestSetTestCaseId,
                    remoteTestRun.StartDate, endDate, remoteTestRun.ExecutionStatusId, remoteTestRun.RunnerName, runnerTestName,
                    runnerAssertCount, runnerMessage, runnerStackTrace, remoteTestRun.AutomationHostId, remoteTestRun.AutomationEngineId,
                    remoteTestRun.BuildId, (TestRun.TestRunFormatEnum)remoteTestRun.TestRunFormatId, testRunSteps);

                //Now get the custom property data
                ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);

                //Update the custom properties using the extension method
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteTestRun, projectId, Artifact.ArtifactTypeEnum.TestRun, testRunId, templateId);
                // Custom properties are validated only after Record has returned the new id. The
                // fault thrown here does not undo that call within this method.
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    // This is thrown inside the try, so the general catch below logs it as an
                    // error and passes it through ConvertExceptions.
                    throw CreateValidationException(validationMessages);
                }

                //Save any custom properties
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId);

                //Return the new primary key to the caller
                remoteTestRun.TestRunId = testRunId;

                //[ELSALIX-1283] Update the various TestRunStepRun ids on the object passed back to the caller
                if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                {
                    foreach (TestRunStepInfo testRunStep in testRunSteps)
                    {
                        // Remote steps are matched to stored steps by position alone. The position
                        // was written back onto each remote step in the loop above, so a step sent
                        // with position zero still matches. If two steps share a position, only
                        // the first remote step with that position is updated, and the later
                        // stored step's id overwrites the earlier one.
                        RemoteTestRunStep remoteTestRunStep = remoteTestRun.TestRunSteps.FirstOrDefault(r => r.Position == testRunStep.Position);
                        if (remoteTestRunStep != null)
                        {
                            // The id is read from the same TestRunStepInfo instance that was
                            // handed to Record.
                            remoteTestRunStep.TestRunStepId = testRunStep.TestRunStepId;
                        }
                    }
                }

                // The exit event is logged only on success. The catch blocks log their own event
                // instead.
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated1");
                Branonor.ElsaLix.Common.Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException ex)
            {
                // An ArtifactNotExistsException is logged as a warning, not an error, before being
                // converted to a fault.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated1", Resources.Messages.TestCaseDetails_ArtifactNotExists, "Application");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw ConvertExceptions(ex);
            }
            catch (Exception exception)
            {
                // Any other exception, including the validation exception above, is logged as an
                // error and converted to a fault.
                Branonor.ElsaLix.Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated1", exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw ConvertExceptions(exception);
            }

        }

        /// <summary>
        /// Records an automated test run
        /// Is passed non-strongly typed arguments such as userName that are more easily accessible by non-web-based callers
        /// </summary>
        /// <param name="startDate">The date/time the test began executing</param>
        /// <param name="endDate">The date/time the test finished executing</param>
        /// <param name="executionStatusId">The execution status id representing the result of the test</param>
        /// <param name="runnerName">The name of the runner (Selenium, VuGen, etc.)</param>
        /// <param name="runnerTestName">The name of the test as recorded in the runner</param>
        /// <param name="runnerAssertCount">The number of assertions executed (if available)</param>
        /// <param name="runnerMessage">A short textual message indicating the status of the test run</param>
        /// <param name="runnerStackTrace">A longer textual description of the execution status of the test run</param>
        /// <param name="testRunFormatId">The format of the runner message and stack-trace (defaults to plain-text)</param>
        /// <param name="buildId">The id of the build that this test is being associated with</param>
        /// <param name="projectId">The id of the project that the test will run inside</param>
        /// <param name="userName">The login of a user with access to the project</param>
        /// <param name="password">The password of the above user</param>
        /// <param name="testCaseId">The id of the test case being executed</param>
        /// <param name="testSetTestCaseId">The id of the test set test case being executed (optional)</param>
        /// <param name="testSetId">The id of the test set being executed in (optional)</param>
        /// <param name="releaseId">the release (iteration) being executed in (optional)</param>
        /// <param name="testerUserId">The id of the user performing the test (if null will default to the authenticated user)</param>
        /// <returns>The test run id</returns>
        /// <exception cref="SessionNotAuthenticatedFaultException">Occurs if the user session has not been authenticated</exception>
        /// <exception cref="NotConnectedToProjectFaultException">Occurs if the user is not connected to a project</exception>
        /// <exception cref="AuthorizationFailureFaultException">Occurs if there is the user is not authorized to perform this action</exception>
        /// <remarks>
        /// Mostly used by automation engines that are record test results after automatically executing the test case. For that reason we do not
        /// have the capability to specify custom properties
        /// </remarks>
        public int TestRun_RecordAutomated2(string userName, string password, int projectId, int? testerUserId, int testCaseId,
            int? releaseId, int? testSetId, int? testSetTestCaseId, int? buildId, DateTime startDate, DateTime endDate, int executionStatusId,
            string runnerName, string runnerTestName, int runnerAssertCount, string runnerMessage, string runnerStackTrace,
            int testRunFormatId)
        {
            //enter log event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated2");

            // The runner name is checked before the credentials, so a missing name is reported
            // even when the login would also fail.
            if (String.IsNullOrEmpty(runnerName))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated2");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RunnerNameMissing);
            }

            //Ensure that the user has already been authenticated
            if (!Connection_Authenticate(userName, password))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated2");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated userId
            int userId = this.AuthenticatedUserId;

            //Get the current project info
            if (!this.Connection_ConnectToProject(projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated2");
                Branonor.ElsaLix.Common.Logger.Flush();
                // A project the user cannot join gives a different fault code from the
                // session-based methods.
                throw CreateFault("AuthorizationFailure", Resources.Messages.Services_CannotConnectToProject);
            }

            //Validate user authorization to create test runs
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestRun, (int)DataModel.Permission.PermissionEnum.Create) == null)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated2");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                TestRunManager testRunManager = new TestRunManager();

                //If we don't have a tester id specified, then default to the authenticated user
                if (!testerUserId.HasValue)
                {
                    // After this, testerUserId always has a value, so .Value below cannot fail.
                    testerUserId = userId;
                }

                //If we don't have a format specified, default to the plain-text
                if (testRunFormatId < (int)TestRun.TestRunFormatEnum.PlainText)
                {
                    testRunFormatId = (int)TestRun.TestRunFormatEnum.PlainText;
                }

                // Automation host, engine and steps are always null here, and no custom properties
                // are saved.
                int testRunId = testRunManager.Record(projectId, testerUserId.Value, testCaseId, releaseId, testSetId, testSetTestCaseId,
                    startDate, endDate, executionStatusId, runnerName, runnerTestName,
                    runnerAssertCount, runnerMessage, runnerStackTrace, null, null, buildId, (TestRun.TestRunFormatEnum)testRunFormatId, null);

                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated2");
                Branonor.ElsaLix.Common.Logger.Flush();
                return testRunId;
            }
            catch (Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_RecordAutomated2", exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                // Unlike TestRun_RecordAutomated1, exceptions are rethrown unchanged rather than
                // passed through ConvertExceptions.
                throw;
            }
        }

        #endregion

    }
}
