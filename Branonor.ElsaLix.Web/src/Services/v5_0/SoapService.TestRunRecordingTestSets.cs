using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using static Branonor.ElsaLix.Common.Configuration;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

using Resources;


namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Provides access to the soap web service
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService, IService
    {
        #region Test Run Methods

        /// <summary>Records a set of automated test results in the system</summary>
        /// <param name="remoteTestRuns">The list of test runs we want to record</param>
        /// <returns>The saved test run data objects</returns>
        /// <remarks>Supports multiple test runs, but everything must be the same project and be automated</remarks>
        /// <exception cref="ValidationException">Thrown if any business rule validations fail</exception>
        /// <exception cref="ArtifactNotExistsException">Thrown if the test runs id in the system do not exist (could have been deleted)</exception>
        /// <exception cref="ConcurrencyException">Thrown if another user has updated the test run data</exception>
        public List<RemoteAutomatedTestRun> TestRun_RecordAutomated3(List<RemoteAutomatedTestRun> remoteTestRuns)
        {
            const string METHOD_NAME = "TestRun_RecordAutomated3";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            //First make sure that all the test runs have the same pre-requisites
            foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
            {
                // Runner name is checked for every run before the session, so a batch with one
                // unnamed run fails as a whole and records nothing.
                if (String.IsNullOrEmpty(remoteTestRun.RunnerName))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("ArgumentMissing", Messages.Services_RunnerNameMissing);
                }
            }

            //Make sure the user is authenticated and connected to a project
            //If not throw a SOAP fault to that effect
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Figure out the user id
            int userId = AuthenticatedUserId;

            // Authentication alone is not enough: the session must also be connected to a project,
            // since every run below is recorded against that single project.
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Figure out the project id
            int projectId = AuthorizedProject;

            //Make sure the user has permissions to create test runs on that project
            if (ProjectRolePermissions == null || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, DataModel.Permission.PERMISSION_CREATE_ID) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestRuns);
            }

            // Only failures from here on are logged as errors and rethrown unchanged; the earlier
            // guard faults are thrown before this point and only log the exit.
            try
            {
                //Get the template id as well, since we need it to update the custom property data
                int templateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Now instantiate the managers we need
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Iterate through each remote test run to handle
                foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
                {
                    //Set the tester to the remote value, if not specified, use current user as tester
                    int testerId = userId;
                    // A supplied tester id is used as given, so a run can be recorded for someone
                    // other than the caller; with no value the caller becomes the tester.
                    if (remoteTestRun.TesterId.HasValue)
                    {
                        testerId = remoteTestRun.TesterId.Value;
                    }

                    //Set the default test run format (unless defined as step-by-step in RemoteTestRun object)
                    if (remoteTestRun.TestRunFormatId < 1)
                    {
                        // Any format id below 1, including an unset 0, falls back to the Definite
                        // format, so only an explicit positive id selects another format.
                        remoteTestRun.TestRunFormatId = (int)TestRun.TestRunFormatEnum.Definite;
                    }

                    //Handle the processing of the remote data attributes
                    DateTime endDate = DateTime.UtcNow;
                    // These placeholders are stored whenever the runner leaves a field null or
                    // empty, so stored runs always carry a test name, message and stack trace.
                    string runnerTestName = "Unknown?";
                    string runnerMessage = "Nothing Reported";
                    string runnerStackTrace = "Nothing Reported";
                    int runnerAssertCount = 0;

                    // With no end date the run ends at the current UTC time on the server, not at
                    // any time reported by the client.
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

                    //Process any test run steps
                    List<TestRunStepInfo> testRunSteps = null;
                    // A null or empty step list is passed on as null rather than as an empty list.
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
                            // Steps without a usable position (0 or negative) are numbered by
                            // their place in the list, one-based. Example: positions 0, 0, 5
                            // become 1, 2, 5. The value is written back onto the caller's step as
                            // well, because the later lookup matches steps by position.
                            if (remoteTestRunStep.Position < 1)
                            {
                                remoteTestRunStep.Position = i + 1;
                            }
                            testRunStep.Position = remoteTestRunStep.Position;
                            testRunSteps.Add(testRunStep);
                        }
                    }

                    //Record the data - and attachment if provided
                    int testRunId = testRunManager.Record(projectId, testerId, remoteTestRun.TestCaseId, remoteTestRun.ReleaseId, remoteTestRun.TestSetId, remoteTestRun.TestSetTestCaseId, remoteTestRun.StartDate, endDate, remoteTestRun.ExecutionStatusId, remoteTestRun.RunnerName, runnerTestName, runnerAssertCount, runnerMessage, runnerStackTrace, remoteTestRun.AutomationHostId, remoteTestRun.AutomationEngineId, remoteTestRun.BuildId, (TestRun.TestRunFormatEnum)remoteTestRun.TestRunFormatId, testRunSteps);

                    //Update the custom properties - we are just going to have one set for the whole
                    //progressive test run - the Step details are not carried in the custom properties
                    ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);
                    // The custom property row is loaded for the new run id first and then filled
                    // from the remote object, so the template id must match the project's
                    // template.
                    Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestRun, projectId, Artifact.ArtifactTypeEnum.TestRun, testRunId, templateId);

                    //See if we have any validation messages and throw an exception
                    if (validationMessages != null && validationMessages.Count > 0)
                    {
                        // The first run whose custom properties fail validation stops the loop;
                        // later runs in the list are not processed.
                        throw CreateValidationException(validationMessages);
                    }

                    //Update the custom properties
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                    //Update the transaction
                    remoteTestRun.TestRunId = testRunId;

                    //Link back to the remote test run steps, using the position as the key
                    if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
                    {
                        // The ids on the step objects are read after Record returns, so they only
                        // appear here once Record has filled them in.
                        foreach (TestRunStepInfo testRunStep in testRunSteps)
                        {
                            // Steps are matched by position, so with duplicate positions only the
                            // first remote step with that number receives an id; the others keep
                            // theirs unset.
                            RemoteTestRunStep remoteTestRunStep = remoteTestRun.TestRunSteps.FirstOrDefault(r => r.Position == testRunStep.Position);
                            if (remoteTestRunStep != null)
                            {
                                remoteTestRunStep.TestRunStepId = testRunStep.TestRunStepId;
                            }
                        }
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                // The same list that came in is returned, with run ids and step ids written onto
                // it, so callers see the changes on the objects they sent.
                return remoteTestRuns;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>Creates a new set of manual test runs in the system</summary>
        /// <param name="remoteTestRuns">The list of remote test run data items to record</param>
        /// <param name="endDate">The end date of the test run(s) we're recording</param>
        /// <exception cref="ValidationException">Thrown if there was a problem with the test run data</exception>
        /// <exception cref="EntityConcurrencyException">Throw if another user has updated the test run(s)</exception>
        /// <returns>An array of remote test run data objects</returns>
        public List<RemoteManualTestRun> TestRun_Save(List<RemoteManualTestRun> remoteTestRuns, DateTime? endDate = null)
        {
            const string METHOD_NAME = "TestRun_Save";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            //Make sure the user is authenticated and connected to a project
            //If not throw a SOAP fault to that effect
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Figure out the user id
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Figure out the project id
            int projectId = AuthorizedProject;

            //Make sure the user has permissions to create test runs on that project
            if (ProjectRolePermissions == null || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, DataModel.Permission.PERMISSION_CREATE_ID) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestRuns);
            }

            // Unlike the automated call, this method does not check the runner name; every run is
            // built into one pending set and saved together.
            try
            {
                //Get the template id as well, since we need it to update the custom property data
                int templateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Now instantiate the managers we need
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Create the pending test run
                TestRunsPending testRunsPending = new TestRunsPending();

                //Create the rows for the test runs
                List<RemoteManualTestRun> returnTestRuns = new List<RemoteManualTestRun>();

                //Update the pending test run
                UpdateFunctions.UpdatePendingTestRun(testRunsPending, remoteTestRuns, projectId, userId);

                //Add all the test runs
                for (int i = 0; i < remoteTestRuns.Count; i++)
                {
                    //Get the remote test run
                    RemoteManualTestRun remoteTestRun = remoteTestRuns[i];

                    //Make sure the tester is set
                    if (!remoteTestRun.TesterId.HasValue)
                    {
                        // A missing tester is filled with the caller, and this is written back to
                        // the remote object before its data is applied.
                        remoteTestRun.TesterId = userId;
                    }

                    //Update the test steps collection from the remote data
                    UpdateFunctions.UpdateManualTestRunData(testRunsPending, remoteTestRun);

                    //Update the execution status
                    testRunManager.UpdateExecutionStatus(projectId, userId, testRunsPending, i, endDate: endDate, saveAtEnd: false, complete: true);
                }

                //Save and convert to server-side test runs
                testRunManager.Save(testRunsPending, projectId, false);
                // The pending id is read only after Save, since the id is assigned when the
                // pending set is stored.
                int testRunPendingId = testRunsPending.TestRunsPendingId;

                //Update the custom properties for the test runs and re-constitute
                for (int i = 0; i < remoteTestRuns.Count; i++)
                {
                    RemoteManualTestRun remoteTestRun = remoteTestRuns[i];
                    // This relies on Save keeping the pending test runs in the same order as the
                    // remote list, so index i still pairs the right objects.
                    remoteTestRun.TestRunId = testRunsPending.TestRuns[i].TestRunId;
                    // Starting from null lets the update function build a fresh custom property
                    // row for the newly created run instead of loading an existing one.
                    ArtifactCustomProperty artifactCustomProperty = null;

                    //Update the custom properties
                    Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestRun, projectId,
                        Artifact.ArtifactTypeEnum.TestRun, remoteTestRun.TestRunId.Value, templateId);

                    //See if we have any validation messages and throw an exception
                    if (validationMessages != null && validationMessages.Count > 0)
                    {
                        // A validation failure here comes after Save, so the runs are already
                        // stored but the pending set is never completed.
                        throw CreateValidationException(validationMessages);
                    }

                    //Update the custom properties
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                    //Re-consitute the test runs
                    RemoteManualTestRun returnTestRun = new RemoteManualTestRun();
                    // The returned objects are rebuilt from the saved runs rather than copied from
                    // the input, so they carry server-assigned values.
                    PopulationFunctions.PopulateManualTestRun(returnTestRun, testRunsPending.TestRuns[i], projectId);
                    returnTestRuns.Add(returnTestRun);
                }

                //Convert the pending test run to actual test runs
                testRunManager.CompletePending(testRunPendingId, userId);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                return returnTestRuns;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        #endregion

        #region Test Set Methods


        /// <summary>Retrieves the parameter values for the specified test set</summary>
        /// <param name="testSetId">The id of the test set we want to retrieve</param>
        /// <returns>A collection of parameter name+values</returns>
        /// <exception cref="ArtifactNotExistsException">If the requested test set does not exist</exception>
        public List<RemoteTestSetParameter> TestSet_RetrieveParameters(int testSetId)
        {
            const string METHOD_NAME = "TestSet_RetrieveTestCaseParameters";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            //Make sure the user is authenticated and connected to a project
            //If not throw a SOAP fault to that effect
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Figure out the user id
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Figure out the project id
            int projectId = AuthorizedProject;

            //Make sure the user has permissions to view test sets on that project
            if (ProjectRolePermissions == null || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, DataModel.Permission.PERMISSION_VIEW_ID) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestSets);
            }

            // The manager is created outside the try, so only failures from the lookups and
            // conversion below are converted into faults.
            TestSetManager testSetManager = new TestSetManager();

            //Next try and retrieve the specified test set
            try
            {
                //Make sure that the remote object belongs to this project
                if (testSetManager.RetrieveById(projectId, testSetId, false).ProjectId != projectId)
                {
                    // This fault is thrown inside the try, so it also passes through the general
                    // catch and ConvertExceptions.
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
                }

                //Retrieve the flat collection of test set parameters
                List<TestSetParameter> parameters = testSetManager.RetrieveParameterValues(testSetId);

                //Now we need to convert to remote objects
                List<RemoteTestSetParameter> remoteTestSetParameters = new List<RemoteTestSetParameter>();
                // An empty parameter list gives an empty result, not an error.
                foreach (TestSetParameter testSetParameter in parameters)
                {
                    RemoteTestSetParameter remoteTestSetParameter = new RemoteTestSetParameter();
                    remoteTestSetParameter.TestCaseParameterId = testSetParameter.TestCaseParameterId;
                    remoteTestSetParameter.TestSetId = testSetParameter.TestSetId;
                    remoteTestSetParameter.Name = testSetParameter.Name;
                    remoteTestSetParameter.Value = testSetParameter.Value;
                    remoteTestSetParameters.Add(remoteTestSetParameter);
                }

                return remoteTestSetParameters;
            }
            //Handle any exceptions and convert types
            catch (ArtifactNotExistsException artifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, artifactNotExistsException.Message);
                // A missing test set is logged only as a warning, since it reflects a bad id from
                // the caller rather than a server failure.
                throw ConvertExceptions(artifactNotExistsException);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>Retrieves the parameter values for the specified test case in the test set</summary>
        /// <param name="testSetId">The id of the test set (optional extra integrity check)</param>
        /// <param name="testSetTestCaseId">The id of the test case</param>
        /// <returns>A collection of parameter name+values</returns>
        /// <exception cref="ArtifactNotExistsException">If the requested test set does not exist</exception>
        public List<RemoteTestSetTestCaseParameter> TestSet_RetrieveTestCaseParameters(int testSetId, int testSetTestCaseId)
        {
            const string METHOD_NAME = "TestSet_RetrieveTestCaseParameters";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            //Make sure the user is authenticated and connected to a project
            //If not throw a SOAP fault to that effect
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Figure out the user id
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Figure out the project id
            int projectId = AuthorizedProject;

            //Make sure the user has permissions to view test cases on that project
            if (ProjectRolePermissions == null || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, DataModel.Permission.PERMISSION_VIEW_ID) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            TestSetManager testSetManager = new TestSetManager();

            //Next try and retrieve the specified test case
            try
            {
                //Make sure that the remote object belongs to this project
                if (testSetManager.RetrieveById(projectId, testSetId, false).ProjectId != projectId)
                {
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
                }

                //Make sure that the test case belongs to the specified set
                if (testSetManager.RetrieveTestCaseById2(testSetTestCaseId, false).TestSetId != testSetId)
                {
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
                }

                //Retrieve the flat collection of test set parameters
                List<TestSetTestCaseParameter> parameters = testSetManager.RetrieveTestCaseParameterValues(testSetTestCaseId);

                //Now we need to convert to remote objects
                List<RemoteTestSetTestCaseParameter> remoteTestParameters = new List<RemoteTestSetTestCaseParameter>();
                // Each parameter is copied field by field into the remote type, so a field added
                // to the stored parameter is not returned unless it is also mapped here.
                foreach (TestSetTestCaseParameter testSetTestCaseParameter in parameters)
                {
                    RemoteTestSetTestCaseParameter remoteTestSetTestCaseParameter = new RemoteTestSetTestCaseParameter();
                    remoteTestSetTestCaseParameter.TestCaseParameterId = testSetTestCaseParameter.TestCaseParameterId;
                    remoteTestSetTestCaseParameter.TestSetTestCaseId = testSetTestCaseParameter.TestSetTestCaseId;
                    remoteTestSetTestCaseParameter.Name = testSetTestCaseParameter.Name;
                    remoteTestSetTestCaseParameter.Value = testSetTestCaseParameter.Value;
                    remoteTestParameters.Add(remoteTestSetTestCaseParameter);
                }

                return remoteTestParameters;
            }
            //Handle any exceptions and convert types
            catch (ArtifactNotExistsException artifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, artifactNotExistsException.Message);
                throw ConvertExceptions(artifactNotExistsException);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region New Test Set Methods
        /// <summary>Creates a new test set folder</summary>
        /// <param name="remoteTestSetFolder">The test set folder to create</param>
        /// <exception cref="ValidationException">Thrown if there was a problem with the test set folder data</exception>
        /// <returns>The new test set folder</returns>
        public RemoteTestSetFolder TestSet_CreateFolder(RemoteTestSetFolder remoteTestSetFolder)
        {
            const string METHOD_NAME = "TestSet_CreateFolder";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            //Make sure the primary key isn't set
            if (remoteTestSetFolder.TestSetFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TestSetIdNotNull);
            }

            //Make sure the user is authenticated and connected to a project
            //If not throw a SOAP fault to that effect
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Figure out the user id
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Figure out the project id
            int projectId = AuthorizedProject;

            //Make sure the user has permissions to create a test set in this project
            if (ProjectRolePermissions == null || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, DataModel.Permission.PERMISSION_CREATE_ID) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestFolders);
            }

            //Make sure that the enclosing project id is set to the one in the project connection
            remoteTestSetFolder.ProjectId = projectId;
            
            TestSetManager testSetManager = new TestSetManager();
            // Only the new id is copied back; other values the manager may set on the folder are
            // not returned to the caller.
            remoteTestSetFolder.TestSetFolderId = testSetManager.TestSetFolder_Create(
                remoteTestSetFolder.Name,
                remoteTestSetFolder.ProjectId,
                remoteTestSetFolder.Description,
                remoteTestSetFolder.ParentTestSetFolderId).TestSetFolderId;

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
            Logger.Flush();
            return remoteTestSetFolder;
        }

        /// <summary>Creates a new test set</summary>
        /// <param name="remoteTestSet">The test set to create</param>
        /// <exception cref="ValidationException">Thrown if there was a problem with the test set data</exception>
        /// <returns>The new test set object</returns>
        public RemoteTestSet TestSet_Create(RemoteTestSet remoteTestSet)
        {
            const string METHOD_NAME = "TestSet_Create";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            //Make sure the primary key isn't set
            if (remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TestSetIdNotNull);
            }

            //Make sure the user is authenticated and connected to a project
            //If not throw a SOAP fault to that effect
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Figure out the user id
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Figure out the project id
            int projectId = AuthorizedProject;

            //Make sure the user has permissions to create a test set in this project
            if (ProjectRolePermissions == null || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, DataModel.Permission.PERMISSION_CREATE_ID) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestSets);
            }

            //Make sure that the enclosing project id is set to the one in the project connection
            int templateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;
            int creatorId = userId;
            // A supplied creator id is used as given; with no value the caller is recorded as
            // creator, while the caller is still passed separately as the acting user.
            if (remoteTestSet.CreatorId.HasValue)
            {
                creatorId = remoteTestSet.CreatorId.Value;
            }
            // Any project id sent by the caller is overwritten, so the set is always created in
            // the connected project, and the later reads of ProjectId.Value rely on this
            // assignment.
            remoteTestSet.ProjectId = projectId;

            //Check the custom property values before the test set is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteTestSet, projectId, Artifact.ArtifactTypeEnum.TestSet, 0, templateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            TestSetManager testSetManager = new TestSetManager();
            remoteTestSet.TestSetId = testSetManager.Insert(
                userId,
                remoteTestSet.ProjectId.Value,
                remoteTestSet.TestSetFolderId,
                remoteTestSet.ReleaseId,
                creatorId,
                remoteTestSet.OwnerId,
                (TestSet.TestSetStatusEnum)remoteTestSet.TestSetStatusId,
                remoteTestSet.Name,
                remoteTestSet.Description,
                remoteTestSet.PlannedDate,
                (TestRun.TestRunTypeEnum)remoteTestSet.TestRunTypeId.Value,
                remoteTestSet.AutomationHostId,
                (TestSet.RecurrenceEnum?)remoteTestSet.RecurrenceId,
                remoteTestSet.IsAutoScheduled,
                remoteTestSet.IsDynamic,
                remoteTestSet.BuildExecuteTimeInterval,
                remoteTestSet.DynamicQuery,
                null);

            //Update the custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Starting from null makes the update function build a new custom property row for the
            // new test set.
            ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestSet, remoteTestSet.ProjectId.Value,
                Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, templateId);

            //See if we have any validation messages and throw an exception
            if (validationMessages != null && validationMessages.Count > 0)
            {
                throw CreateValidationException(validationMessages);
            }

            //Update the custom properties
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            //Put in any notifications that may be necessary
            testSetManager.SendCreationNotification(remoteTestSet.TestSetId.Value, artifactCustomProperty, null);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
            Logger.Flush();
            return remoteTestSet;
        }
        #endregion
    }
}
