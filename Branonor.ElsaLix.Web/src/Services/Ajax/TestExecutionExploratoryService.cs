using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Ajax.Json;
using Branonor.ElsaLix.Web.Services.Ajax.DataObjects;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Public exposed web-service for exploratory execution of test cases. Currently this 
    /// does not use WCF/SOAP, but instead uses non-standard JSON endpoints. The assorted JSON and
    /// other AJAX helper classes are all in the \Web\Services directory under the Spira
    /// installation. 
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class TestExecutionExploratoryService : ListServiceBase, ITestExecutionExploratoryService, INavigationService, IFormService
    {
        //Used for referencing in log messages
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.Ajax.TestExecutionExploratoryService::";

		#region IFormService Members

        /// <summary>
        /// Retrieves a single test-run using the specified key
        /// </summary>
        /// <param name="projectId">The project id of the test-run</param>
        /// <param name="artifactId">The id of the test-run to retrieve</param>
        /// <returns>The contents of the requested test-run</returns>
        /// <remarks>
        /// This only retrieves the first test-run in the pending set
        /// </remarks>
        public DataItem Form_Retrieve(int projectId, int? artifactId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Form_Retrieve");

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            int currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            if (!artifactId.HasValue)
            {
                throw new InvalidOperationException(Resources.Messages.TestExecutionService_TestRunsPendingIdNotProvided);
            }
            int testRunsPendingId = artifactId.Value;

            try
            {
                //Need the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the test run that is pending
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Make sure it is valid given the current project, plus is active
                if (testRunsPending.ProjectId != projectId)
                {
                    throw new FaultException("Authorization failed");
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                bool authorized = false;
                if (testRunsPending.TesterId == currentUserId)
                {
                    authorized = true;
                }
                foreach (TestRun testRun in testRunsPending.TestRuns)
                {
                    if (testRun.TesterId == currentUserId)
                    {
                        authorized = true;
                    }
                }
                if (!authorized)
                {
                    throw new FaultException("Authorization failed");
                }

                //Make sure there is a test run in the result
                if (testRunsPending.TestRuns.Count == 0)
                {
                    Logger.LogWarningEvent(CLASS_NAME + "Form_Retrieve", Resources.Messages.TestExecutionService_NoTestRunsFound);
                    return null;
                }

                //Get the first test-run not the collection (it should only have one in it)
                TestRun firstTestRun = testRunsPending.TestRuns[0];
                int testRunId = firstTestRun.TestRunId;

                //Get the fields for the pending record and run
                SortedDataItem dataItem = new SortedDataItem();
                AddDynamicColumns(Artifact.ArtifactTypeEnum.TestRun, null, projectId, projectTemplateId, currentUserId, dataItem, null);

                // Add Wizard Title to dataItem
                var wizardTitle = Resources.Main.TestCaseExecution_TestExecutionWizard;
                var wizardTitleResume = Resources.Main.TestCaseExecution_TestExecutionResume;
                DataItemField wizardTitleField = new DataItemField();
                wizardTitleField.FieldName = "WizardTitle";
                wizardTitleField.AllowDragAndDrop = true;
                wizardTitleField.FieldType = Artifact.ArtifactFieldTypeEnum.Text;
                wizardTitleField.TextValue = testRunsPending.IsResumed ? wizardTitleResume : wizardTitle;
                dataItem.Fields.Add(wizardTitleField.FieldName, wizardTitleField);

                //Retrieve the custom properties for the test-run
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);
                if (artifactCustomProperty == null)
                {
                    List<CustomProperty> customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, true, false, false);
                    artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, Artifact.ArtifactTypeEnum.TestRun, firstTestRun.TestRunId, customPropertyList);
                    this.PopulateRow(dataItem, testRunsPendingId, firstTestRun, customPropertyList, true, artifactCustomProperty);
                }
                else
                {
                    this.PopulateRow(dataItem, testRunsPendingId, firstTestRun, artifactCustomProperty.CustomPropertyDefinitions, true, artifactCustomProperty);
                }

                return dataItem;
            }
            catch (FaultException exception)
            {
                //Log and re-throw
                Logger.LogErrorEvent(CLASS_NAME + "Form_Retrieve", exception);
                throw;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(CLASS_NAME + "Form_Retrieve", Resources.Messages.TestExecutionService_PendingTestRunDoesNotExist);
                return null;
            }
            catch (Exception exception)
            {
                //Log and re-throw
                Logger.LogErrorEvent(CLASS_NAME + "Form_Retrieve", exception);
                throw;
            }
        }

        /// <summary>
        /// Called when we have finished the exploratory testing and need to record the results in the database
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="dataItem">Contains the field values associated with the pending test run</param>
        /// <param name="operation">The operation to be performed (insert/update)</param>
        /// <param name="signature">Contains the user's e-signature used for workflows</param>
        /// <returns>Any data validation messages</returns>
        public List<ValidationMessage> Form_Save(int projectId, DataItem dataItem, String operation, Signature signature)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Form_Save");

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            int currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact type
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            //The testrun pending Id is the primary key of the dataitem
            int testRunsPendingId = dataItem.PrimaryKey;
            List<ValidationMessage> validationMessages = new List<ValidationMessage>();

            try
            {
                //Need the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the test run that is pending
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Make sure it is valid given the current project, plus is active
                if (projectId != testRunsPending.ProjectId)
                {
                    throw new FaultException("Authorization failed");
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (testRunsPending.TesterId != currentUserId && !testRunsPending.TestRuns.Any(t => t.TesterId == currentUserId))
                {
                    throw new FaultException("Authorization failed");
                }

                int? releaseId = null;

                //The idea is that rather than having a control for every field during exploratory execution, we're going to show custom
                //fields, half the standard test-case fields etc. The remaining standard fields we're going to infer from the execution itself.
                //So we have to now set the remaining standard fields here.
                foreach (TestRun testRun in testRunsPending.TestRuns)
                {
                    //We need to get the concurrency date from before the client updated, otherwise
                    //the client will think the pending test-case has been updated on us when it actually hasn't been
                    DateTime concurrencyDate = testRun.ConcurrencyDate;

                    //Get the custom properties for the test-run
                    ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testRun.TestRunId, Artifact.ArtifactTypeEnum.TestRun, true);
                    if (artifactCustomProperty == null)
                    {
                        List<CustomProperty> customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false, false, false);
                        artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, Artifact.ArtifactTypeEnum.TestRun, testRun.TestRunId, customPropertyList);
                        artifactCustomProperty = customPropertyManager.CustomProperty_PopulateDefaults(projectTemplateId, artifactCustomProperty);
                    }
                    else
                    {
                        //We need to ensure that we are tracking the custom properties so that
                        //changes are detected
                        artifactCustomProperty.StartTracking();
                    }

                    //We need to put back the concurrency date or the client will think the test-case was updated on us
                    testRun.ConcurrencyDate = concurrencyDate;

                    //We need to restart the change tracking on the test run so that the concurrency update works
                    testRun.AcceptChanges();
                    testRun.StartTracking();

                    //Finally start tracking the test-run and custom fields
                    testRun.StartTracking();

                    //The list of fieldnames to not check (they need to be set programmatically elsewhere)
                    List<String> standardFieldNames = new List<string>();
                    standardFieldNames.Add("ExecutionStatusId");
                    standardFieldNames.Add("TesterId");
                    standardFieldNames.Add("StartDate");
                    standardFieldNames.Add("EndDate");
                    standardFieldNames.Add("ActualDuration");
                    standardFieldNames.Add("Name");
                    standardFieldNames.Add("Description");

                    //Now update the test-run fields
                    UpdateFields(validationMessages, dataItem, testRun, artifactCustomProperty.CustomPropertyDefinitions, artifactCustomProperty, projectId, testRun.TestRunId, Artifact.ArtifactTypeEnum.TestRun, standardFieldNames);

                    //See if we have any field-level data validation errors from custom properties
                    Dictionary<string, string> messages = customPropertyManager.CustomProperty_Check(artifactCustomProperty.CustomPropertyDefinitions, artifactCustomProperty);
                    foreach (KeyValuePair<string, string> item in messages)
                    {
                        ValidationMessage validationMessage = new ValidationMessage();
                        validationMessage.FieldName = item.Key;
                        validationMessage.Message = item.Value;
                        AddUniqueMessage(validationMessages, validationMessage);
                    }

                    //If we have invalid fields, return immediately
                    if (validationMessages.Count > 0)
                    {
                        return validationMessages;
                    }

                    //Save the custom property field-data back to the database
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, currentUserId);

                    //Save the release id value for later
                    releaseId = testRun.ReleaseId;
                }

                //Save the test-run
                testRunManager.Update(testRunsPending, currentUserId);

                //If we have a non-zero release id, need to get the version number to return
                if (releaseId.HasValue)
                {
                    try
                    {
                        ReleaseManager releaseManager = new ReleaseManager();
                        ReleaseView release = releaseManager.RetrieveById2(projectId, releaseId.Value);
                        validationMessages.Add(new ValidationMessage { FieldName = "$NewArtifactId", Message = release.VersionNumber });
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Ignore this - shouldn't happen, but we have no choice but to ignore it
                    }
                }
                return validationMessages;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw
                Logger.LogWarningEvent(CLASS_NAME + "Form_Save", exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                //Log and re-throw
                Logger.LogErrorEvent(CLASS_NAME + "Form_Save", exception);
                throw;
            }
        }

        #endregion

        #region INavigationService Members

        /// <summary>
        /// Adds a number of incidents to an existing test-run step if the authorization is valid
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunStepId">The test run step id</param>
        /// <param name="incidentIds">List of incident ids</param>
        public void TestExecution_AddIncidentAssociation(Int32 projectId, Int32 testRunStepId, List<Int32> incidentIds)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "TestExecution_AddIncidentAssociation");

            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            int currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to make changes to this artifact type
            Project.AuthorizationState authorizationState = this.IsAuthorized(projectId, Project.PermissionEnum.Modify, Artifact.ArtifactTypeEnum.Incident);
            if (authorizationState == Project.AuthorizationState.Prohibited || authorizationState == Project.AuthorizationState.ReadonlyAllTamperProtected)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Make sure the test run step is valid given the current project
                TestRunStep testRunStep = new TestRunManager().TestRunStep_RetrieveById(testRunStepId);
                if (testRunStep.TestRun == null || testRunStep.TestRun.ProjectId != projectId)
                {
                    throw new FaultException("Authorization failed");
                }

                //Associate the incidents with the test run step
                IncidentManager incidentManager = new IncidentManager();
                incidentManager.Incident_AssociateToTestRunStep(projectId, testRunStepId, incidentIds, currentUserId);

                Logger.LogExitingEvent(CLASS_NAME + "TestExecution_AddIncidentAssociation");
                Logger.Flush();
            }
            catch (DataValidationException exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + "TestExecution_AddIncidentAssociation", exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_AddIncidentAssociation", exception);
                throw;
            }
        }

        /// <summary>
        /// Retrieves a single test run step to show in the right-hand panel
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunStepId">The id of the run step to retrieve</param>
        /// <returns>The test run step data item (read-only)</returns>
        /// <remarks>
        /// We have to return this in our own DataItem format since we're displaying it read-only
        /// and can't use the full format EntityBase
        /// </remarks>
        public DataItem RetrieveTestRunStep(Int32 projectId, Int32 testRunStepId)
        {
            const String METHOD_NAME = CLASS_NAME + "RetrieveTestRunStep";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Get the test run step and test run
                TestRunStep testRunStep = new TestRunManager().TestRunStep_RetrieveById(testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }
                TestRun testRun = testRunStep.TestRun;
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                //Make sure it is valid given the current project
                if (testRun.ProjectId != projectId)
                {
                    throw new FaultException("Authorization failed");
                }
                int pos = testRunStep.Position;
                DataItem dataItem = new DataItem();
                dataItem.PrimaryKey = testRunStepId;
                DataItemField dataItemField;

                //TestRunId
                dataItemField = new DataItemField();
                dataItemField.FieldName = "TestRunId";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.ArtifactLink;
                dataItemField.IntValue = testRun.TestRunId;
                dataItemField.TextValue = "TR" + String.Format("{0:########}", testRun.TestRunId);
                dataItem.Fields.Add("TestRunId", dataItemField);

                //TestCaseId
                dataItemField = new DataItemField();
                dataItemField.FieldName = "TestCaseId";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.ArtifactLink;
                dataItemField.IntValue = testRun.TestCaseId;
                dataItemField.TextValue = "TC" + String.Format("{0:########}", testRun.TestCaseId);
                dataItem.Fields.Add("TestCaseId", dataItemField);

                //TestRunName
                dataItemField = new DataItemField();
                dataItemField.FieldName = "TestRunName";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Text;
                dataItemField.TextValue = testRun.Name;
                dataItem.Fields.Add("TestRunName", dataItemField);

                //TestRunDescription
                dataItemField = new DataItemField();
                dataItemField.FieldName = "TestRunDescription";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Html;
                dataItemField.TextValue = (String.IsNullOrEmpty(testRun.Description)) ? "" : testRun.Description;
                dataItem.Fields.Add("TestRunDescription", dataItemField);

                //TesterId
                dataItemField = new DataItemField();
                dataItemField.FieldName = "TesterId";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.List;
                dataItemField.IntValue = testRun.TesterId;
                dataItemField.TextValue = testRun.Tester.FullName;
                dataItem.Fields.Add("TesterId", dataItemField);

                //TestRunStepId
                dataItemField = new DataItemField();
                dataItemField.FieldName = "TestRunStepId";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.ArtifactLink;
                dataItemField.IntValue = testRunStep.TestRunStepId;
                dataItem.Fields.Add("TestRunStepId", dataItemField);

                //TestStepId
                if (testRunStep.TestStepId.HasValue)
                {
                    dataItemField = new DataItemField();
                    dataItemField.FieldName = "TestStepId";
                    dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Integer;
                    dataItemField.IntValue = testRunStep.TestStepId.Value;
                    dataItem.Fields.Add("TestStepId", dataItemField);
                }

                //TestStepTestCaseId
                if (testRunStep.TestCaseId.HasValue)
                {
                    dataItemField = new DataItemField();
                    dataItemField.FieldName = "TestStepTestCaseId";
                    dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Integer;
                    dataItemField.IntValue = testRunStep.TestCaseId.Value;
                    dataItem.Fields.Add("TestStepTestCaseId", dataItemField);
                }

                //Position
                dataItemField = new DataItemField();
                dataItemField.FieldName = "Position";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Integer;
                dataItemField.IntValue = pos;
                dataItemField.TextValue = Resources.Main.Global_Step + " " + pos;
                dataItem.Fields.Add("Position", dataItemField);

                //Description
                dataItemField = new DataItemField();
                dataItemField.FieldName = "Description";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Html;
                dataItemField.TextValue = testRunStep.Description;
                dataItem.Fields.Add("Description", dataItemField);

                //ExpectedResult
                dataItemField = new DataItemField();
                dataItemField.FieldName = "ExpectedResult";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Html;
                dataItemField.TextValue = (String.IsNullOrEmpty(testRunStep.ExpectedResult)) ? "" : testRunStep.ExpectedResult;
                dataItem.Fields.Add("ExpectedResult", dataItemField);

                //SampleData
                dataItemField = new DataItemField();
                dataItemField.FieldName = "SampleData";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Html;
                dataItemField.TextValue = (String.IsNullOrEmpty(testRunStep.SampleData)) ? "" : testRunStep.SampleData;
                dataItem.Fields.Add("SampleData", dataItemField);

                //ActualResult
                dataItemField = new DataItemField();
                dataItemField.FieldName = "ActualResult";
                dataItemField.FieldType = Artifact.ArtifactFieldTypeEnum.Html;
                dataItemField.TextValue = (String.IsNullOrEmpty(testRunStep.ActualResult)) ? "" : testRunStep.ActualResult;
                dataItem.Fields.Add("ActualResult", dataItemField);

                return dataItem;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw;
            }
            catch (DataValidationException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw;
            }
        }

        #endregion

        #region Private Utility Functions

        /// <summary>
        /// To determine if the project is exploreable and user is either identified by
        /// the Project Role or is the tester of the test case.
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="userId">The user that needs check if authorized</param>
        /// <param name="testRunId">The identified test run</param>
        /// <returns>True if the user's role can view test cases and the underlying test case is exploratory</returns>
        private bool ExploratoryIsAuthorized(int projectId, int userId, int testRunId)
        {
            ProjectManager projectManager = new ProjectManager();

            //check if project is enablede for exploratory
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId);

            bool projectExploreable = (projectManager.IsAuthorized(projectUser.ProjectRoleId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View) != Project.AuthorizationState.Prohibited);

            //Retrieve underlying test run
            TestCaseManager tcManager = new TestCaseManager();
            TestRunManager runManager = new TestRunManager();

            int testCaseId = runManager.RetrieveById(testRunId).TestCaseId;

            bool tcExploratory = tcManager.RetrieveById2(projectId, testCaseId, true, true).Type.IsExploratory;

            return projectExploreable && tcExploratory;
        }

        #endregion

        #region ITestExecutionExploratoryService Members

        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as passed in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        public JsonDictionaryOfStrings PassTestRunStep
        (
            int projectId,
            int testRunsPendingId,
            int testRunId,
            int testRunStepId,
            String description,
            String expectedResult,
            String sampleData,
            String actualResult,
            DateTime startDate,
            DateTime endDate,
            int actualDuration,
            DataItem incidentDataItem
        )
        {
            Logger.LogEnteringEvent(CLASS_NAME + "PassTestRunStep()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Need the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(String.Format(Resources.Messages.Global_TestRunStepDoesNotExist, testRunStepId));
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Update step if project is exploratory
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                //First start tracking all changes
                testRunStep.StartTracking();

                //The remainder of the function is updating the DB from the field values
                testRunStep.ExecutionStatusId = (int)TestCase.ExecutionStatusEnum.Passed;
                testRunStep.StartDate = GlobalFunctions.UniversalizeDate(startDate);
                testRunStep.EndDate = GlobalFunctions.UniversalizeDate(endDate);
                testRunStep.ActualDuration = actualDuration;
                if (String.IsNullOrEmpty(actualResult))
                {
                    testRunStep.ActualResult = null;
                }
                else
                {
                    testRunStep.ActualResult = GlobalFunctions.HtmlScrubInput(actualResult.Trim());
                }
                if (String.IsNullOrEmpty(description))
                {
                    testRunStep.Description = null;
                }
                else
                {
                    testRunStep.Description = GlobalFunctions.HtmlScrubInput(description.Trim());
                }
                if (String.IsNullOrEmpty(expectedResult))
                {
                    testRunStep.ExpectedResult = null;
                }
                else
                {
                    testRunStep.ExpectedResult = GlobalFunctions.HtmlScrubInput(expectedResult.Trim());
                }
                if (String.IsNullOrEmpty(sampleData))
                {
                    testRunStep.SampleData = null;
                }
                else
                {
                    testRunStep.SampleData = GlobalFunctions.HtmlScrubInput(sampleData.Trim());
                }

                //Update the test run and execution status if necessary
                testRunManager.UpdateExecutionStatus(projectId, currentUserId, testRunsPending, indexOfTestRun, DateTime.UtcNow, true, true, false);

                //Finally we need to see if we have been explicitly asked to associate a new incident with the step
                int newIncidentId = -1;
                if (incidentDataItem != null)
                {
                    //The presence of a non-null incident data item that has fields implies that we're adding a new incident.  The presence of a primary key with it would
                    //indicate that we're editing an existing incident, which should not happen when called from this function.
                    if (incidentDataItem.PrimaryKey < 1 && incidentDataItem.Fields.Count > 0)
                    {
                        //Make sure we have the rights to create incidents
                        Project.AuthorizationState incidentAuthorizationState = this.IsAuthorized(projectId, DataModel.Project.PermissionEnum.View, DataModel.Artifact.ArtifactTypeEnum.Incident);
                        if (incidentAuthorizationState == DataModel.Project.AuthorizationState.Authorized)
                        {
                            //Insert the incident and link it to this step and test run
                            newIncidentId = this.SaveLinkedIncident(currentUserId, projectId, projectTemplateId, incidentDataItem, testRunStep);
                        }
                    }
                }

                //Now we need to build up the list of key/value pairs for the JSON serialization to return to the client
                //We need to return 'nextNode' (testRunStepId if before end otherwise next testRunId if more else 0)
                //We need to return 'nextParentNode' (if nextNode is testRunStepId and testRunId is different)
                //We need to return 'testRunId' (the test run)
                //We need to return 'testRunExecutionStatusId' (the test run execution status)
                JsonDictionaryOfStrings dict = new JsonDictionaryOfStrings();
                dict.Add("TestRunId", testRun.TestRunId.ToString());
                dict.Add("TestRunExecutionStatusId", testRun.ExecutionStatusId.ToString());
                if (newIncidentId != -1)
                {
                    //We've created a new incident, need to return it's id to the client
                    dict.Add("incidentId", "IN" + String.Format("{0:########}", newIncidentId));
                }

                //We need the count of test cases remaining to be executed (for displaying)
                int countNotRun = testRunsPending.TestRuns.Count(t => t.TestRunSteps.Count == 0);
                int countNotRun2 = testRunsPending.CountNotRun - countNotRun;

                int nextTestRunStepId = -1;
                int nextTestRunId = -1;

                //If it's not the last step in the last test run, we need to find the next one
                int pos = 0;
                for (int i = 0; i < testRun.TestRunSteps.Count; i++)
                {
                    if (testRunStep == testRun.TestRunSteps[i])
                    {
                        //Found the step
                        pos = i;
                        break;
                    }
                }
                if (pos < testRun.TestRunSteps.Count - 1)
                {
                    nextTestRunStepId = testRun.TestRunSteps[pos + 1].TestRunStepId;
                    nextTestRunId = testRun.TestRunSteps[pos + 1].TestRunId;
                }
                else if (indexOfTestRun < testRunsPending.TestRuns.Count - 1)
                {
                    //We need to skip all remaining test runs that have no test steps, unless it's the last one in which case we stop
                    for (int i = 1; (indexOfTestRun + i) < testRunsPending.TestRuns.Count; i++)
                    {
                        if (testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps.Count > 0)
                        {
                            nextTestRunStepId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunStepId;
                            nextTestRunId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunId;
                            break;
                        }
                    }
                }

                //Need to send the client-side code the id of the next run step and any parent run test run (it'll merge that in)
                if (nextTestRunStepId != -1)
                {
                    dict.Add("nextNode", "ts" + nextTestRunStepId);
                    if (nextTestRunId != testRunId)
                    {
                        dict.Add("nextParentNode", "tr" + nextTestRunId);
                    }
                }

                //Send back the count of remaining test cases
                dict.Add("countNotRun", countNotRun2.ToString());

                return dict;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactAuthorizationException exception)
            {
                //Log, but re-throw the exception
                Logger.LogWarningEvent(CLASS_NAME + "PassTestRunStep()", exception.Message);
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "PassTestRunStep()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "PassTestRunStep()", exception);
                throw;
            }
        }

        /// <summary>
        /// Marks all test run steps (which makes them a test-run step) as passed in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start and end dates of the recording</param>
        /// <param name="endDate">The start and end dates of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <returns>Used for JSON</returns>
        public JsonDictionaryOfStrings PassAllTestRunSteps
        (
        int projectId,
            int testRunsPendingId,
            int testRunId,
            string actualResult,
            int testRunStepId,
            DateTime startDate,
            DateTime endDate,
            int actualDuration
        )
        {
            Logger.LogEnteringEvent(CLASS_NAME + "PassAllTestRunSteps()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                //Update step if project is exploratory
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }
                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Start tracking all runs
                foreach (TestRunStep runStep in testRun.TestRunSteps)
                {
                    runStep.StartTracking();

                    //Set execution status
                    runStep.ExecutionStatusId = (int)TestCase.ExecutionStatusEnum.Passed;

                    //Set start time and end time
                    if (runStep.TestRunStepId == testRunStepId)
                    {
                        runStep.StartDate = GlobalFunctions.UniversalizeDate(startDate);
                        runStep.EndDate = GlobalFunctions.UniversalizeDate(endDate);
                        runStep.ActualDuration = actualDuration;
                    }
                    else
                    {
                        if (!runStep.StartDate.HasValue)
                        {
                            runStep.StartDate = GlobalFunctions.UniversalizeDate(endDate);
                        }
                        if (!runStep.EndDate.HasValue)
                        {
                            runStep.EndDate = GlobalFunctions.UniversalizeDate(endDate);
                        }
                        if (!runStep.ActualDuration.HasValue)
                        {
                            runStep.ActualDuration = 0;
                        }
                    }

                    //If previously unset set the actual result
                    if (String.IsNullOrWhiteSpace(runStep.ActualResult))
                    {
                        if (String.IsNullOrWhiteSpace(actualResult))
                        {
                            runStep.ActualResult = null;
                        }
                        else
                        {
                            runStep.ActualResult = GlobalFunctions.HtmlScrubInput(actualResult.Trim());
                        }
                    }
                }

                //Update the test run and execution status if necessary
                testRunManager.UpdateExecutionStatus(projectId, currentUserId, testRunsPending, indexOfTestRun, DateTime.UtcNow, true, true, false);

                //Now we need to build up the list of key/value pairs for the JSON serialization to return to the client
                //We need to return 'nextNode' (testRunStepId if before end otherwise next testRunId if more else 0)
                //We need to return 'nextParentNode' (if nextNode is testRunStepId and testRunId is different)
                //We need to return 'testRunId' (the test run)
                //We need to return 'testRunExecutionStatusId' (the test run execution status)
                JsonDictionaryOfStrings dict = new JsonDictionaryOfStrings();
                dict.Add("TestRunId", testRun.TestRunId.ToString());
                dict.Add("TestRunExecutionStatusId", testRun.ExecutionStatusId.ToString());

                //We need the count of test cases remaining to be executed (for displaying)
                int countNotRun = testRunsPending.TestRuns.Count(t => t.TestRunSteps.Count == 0);
                int countNotRun2 = testRunsPending.CountNotRun - countNotRun;

                int nextTestRunStepId = -1;
                int nextTestRunId = -1;

                //We need to skip all remaining test runs that have no test steps, unless it's the last one in which case we stop
                if (indexOfTestRun < testRunsPending.TestRuns.Count - 1)
                {
                    for (int i = 1; (indexOfTestRun + i) < testRunsPending.TestRuns.Count; i++)
                    {
                        if (testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps.Count > 0)
                        {
                            nextTestRunStepId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunStepId;
                            nextTestRunId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunId;
                            break;
                        }
                    }
                }

                //Need to send the client-side code the id of the next run step and any parent run test run (it'll merge that in)
                if (nextTestRunStepId != -1)
                {
                    dict.Add("nextNode", "ts" + nextTestRunStepId);
                    if (nextTestRunId != testRunId)
                    {
                        dict.Add("nextParentNode", "tr" + nextTestRunId);
                    }
                }

                //Send back the count of remaining test cases
                dict.Add("countNotRun", countNotRun2.ToString());

                return dict;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "PassAllTestRunSteps()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "PassAllTestRunSteps()", exception);
                throw;
            }
        }


        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as failed in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        public JsonDictionaryOfStrings FailTestRunStep
        (
            int projectId,
            int testRunsPendingId,
            int testRunId,
            int testRunStepId,
            String description,
            String expectedResult,
            String sampleData,
            String actualResult,
            DateTime startDate,
            DateTime endDate,
            int actualDuration,
            DataItem incidentDataItem
        )
        {
            Logger.LogEnteringEvent(CLASS_NAME + "FailTestRunStep");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Need the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (currentUserId != testRun.TesterId)
                {
                    throw new FaultException("Authorization failed");
                }

                //Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                //First start tracking all changes
                testRunStep.StartTracking();

                //The remainder of the function is updating the DB from the field values
                testRunStep.ExecutionStatusId = (int)TestCase.ExecutionStatusEnum.Failed;
                testRunStep.StartDate = GlobalFunctions.UniversalizeDate(startDate);
                testRunStep.EndDate = GlobalFunctions.UniversalizeDate(endDate);
                testRunStep.ActualDuration = actualDuration;
                if (String.IsNullOrEmpty(actualResult))
                {
                    testRunStep.ActualResult = null;
                }
                else
                {
                    testRunStep.ActualResult = GlobalFunctions.HtmlScrubInput(actualResult.Trim());
                }
                if (String.IsNullOrEmpty(description))
                {
                    testRunStep.Description = null;
                }
                else
                {
                    testRunStep.Description = GlobalFunctions.HtmlScrubInput(description.Trim());
                }
                if (String.IsNullOrEmpty(expectedResult))
                {
                    testRunStep.ExpectedResult = null;
                }
                else
                {
                    testRunStep.ExpectedResult = GlobalFunctions.HtmlScrubInput(expectedResult.Trim());
                }
                if (String.IsNullOrEmpty(sampleData))
                {
                    testRunStep.SampleData = null;
                }
                else
                {
                    testRunStep.SampleData = GlobalFunctions.HtmlScrubInput(sampleData.Trim());
                }

                //Check mandatory fields
                if (String.IsNullOrWhiteSpace(Strings.StripHTML(testRunStep.ActualResult, true, true)))
                {
                    ValidationMessage validationMessage = new ValidationMessage();
                    validationMessage.FieldName = "ActualResult";
                    validationMessage.Message = Resources.ClientScript.TestCaseExecution_ActualResultNeededForFail;
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { validationMessage });
                }

                //Update the test run and execution status if necessary
                testRunManager.UpdateExecutionStatus(projectId, currentUserId, testRunsPending, indexOfTestRun, DateTime.UtcNow, true, true, false);

                //Finally we need to see if we have been explicitly asked to associate a new incident with the step
                int newIncidentId = -1;
                if (incidentDataItem != null)
                {
                    //The presence of a non-null incident data item that has fields implies that we're adding a new incident.  The presence of a primary key with it would
                    //indicate that we're editing an existing incident, which should not happen when called from this function.
                    if (incidentDataItem.PrimaryKey < 1 && incidentDataItem.Fields.Count > 0)
                    {
                        //Make sure we have the rights to create incidents
                        Project.AuthorizationState incidentAuthorizationState = this.IsAuthorized(projectId, DataModel.Project.PermissionEnum.View, DataModel.Artifact.ArtifactTypeEnum.Incident);
                        if (incidentAuthorizationState == DataModel.Project.AuthorizationState.Authorized)
                        {
                            //Insert the incident and link it to this step and test run
                            newIncidentId = this.SaveLinkedIncident(currentUserId, projectId, projectTemplateId, incidentDataItem, testRunStep);
                        }
                    }
                }

                //Now we need to build up the list of key/value pairs for the JSON serialization to return to the client
                //We need to return 'nextNode' (testRunStepId if before end otherwise next testRunId if more else 0)
                //We need to return 'nextParentNode' (if nextNode is testRunStepId and testRunId is different)
                //We need to return 'testRunId' (the test run)
                //We need to return 'testRunExecutionStatusId' (the test run execution status)
                JsonDictionaryOfStrings dict = new JsonDictionaryOfStrings();
                dict.Add("TestRunId", testRun.TestRunId.ToString());
                dict.Add("TestRunExecutionStatusId", testRun.ExecutionStatusId.ToString());
                if (newIncidentId != -1)
                {
                    //We've created a new incident, need to return it's id to the client
                    dict.Add("incidentId", "IN" + String.Format("{0:########}", newIncidentId));
                }

                //We need the count of test cases remaining to be executed (for displaying)
                int countNotRun = testRunsPending.TestRuns.Count(t => t.TestRunSteps.Count == 0);
                int countNotRun2 = testRunsPending.CountNotRun - countNotRun;

                int nextTestRunStepId = -1;
                int nextTestRunId = -1;

                //We need to skip all remaining test runs that have no test steps, unless it's the last one in which case we stop
                if (indexOfTestRun < testRunsPending.TestRuns.Count - 1)
                {
                    for (int i = 1; (indexOfTestRun + i) < testRunsPending.TestRuns.Count; i++)
                    {
                        if (testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps.Count > 0)
                        {
                            nextTestRunStepId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunStepId;
                            nextTestRunId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunId;
                            break;
                        }
                    }
                }

                //Need to send the client-side code the id of the next run step and any parent run test run (it'll merge that in)
                if (nextTestRunStepId != -1)
                {
                    dict.Add("nextNode", "ts" + nextTestRunStepId);
                    if (nextTestRunId != testRunId)
                    {
                        dict.Add("nextParentNode", "tr" + nextTestRunId);
                    }
                }

                //Send back the count of remaining test cases
                dict.Add("countNotRun", countNotRun2.ToString());

                return dict;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "FailTestRunStep", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "FailTestRunStep", exception);
                throw;
            }
        }


        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as blocked in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result. Required for Blocked/Caution</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        public JsonDictionaryOfStrings BlockTestRunStep
        (
            int projectId,
            int testRunsPendingId,
            int testRunId,
            int testRunStepId,
            String description,
            String expectedResult,
            String sampleData,
            String actualResult,
            DateTime startDate,
            DateTime endDate,
            int actualDuration,
            DataItem incidentDataItem
        )
        {
            Logger.LogEnteringEvent(CLASS_NAME + "BlockTestRunStep()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Need the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                //First start tracking all changes
                testRunStep.StartTracking();

                //The remainder of the function is updating the DB from the field values
                testRunStep.ExecutionStatusId = (int)TestCase.ExecutionStatusEnum.Blocked;
                testRunStep.StartDate = GlobalFunctions.UniversalizeDate(startDate);
                testRunStep.EndDate = GlobalFunctions.UniversalizeDate(endDate);
                testRunStep.ActualDuration = actualDuration;
                if (String.IsNullOrEmpty(actualResult))
                {
                    testRunStep.ActualResult = null;
                }
                else
                {
                    testRunStep.ActualResult = GlobalFunctions.HtmlScrubInput(actualResult.Trim());
                }
                if (String.IsNullOrEmpty(description))
                {
                    testRunStep.Description = null;
                }
                else
                {
                    testRunStep.Description = GlobalFunctions.HtmlScrubInput(description.Trim());
                }
                if (String.IsNullOrEmpty(expectedResult))
                {
                    testRunStep.ExpectedResult = null;
                }
                else
                {
                    testRunStep.ExpectedResult = GlobalFunctions.HtmlScrubInput(expectedResult.Trim());
                }
                if (String.IsNullOrEmpty(sampleData))
                {
                    testRunStep.SampleData = null;
                }
                else
                {
                    testRunStep.SampleData = GlobalFunctions.HtmlScrubInput(sampleData.Trim());
                }

                //Check mandatory fields
                if (String.IsNullOrWhiteSpace(Strings.StripHTML(testRunStep.ActualResult, true, true)))
                {
                    ValidationMessage validationMessage = new ValidationMessage();
                    validationMessage.FieldName = "ActualResult";
                    validationMessage.Message = Resources.ClientScript.TestCaseExecution_ActualResultNeededForBlocked;
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { validationMessage });
                }

                //Update the test run and execution status if necessary
                testRunManager.UpdateExecutionStatus(projectId, currentUserId, testRunsPending, indexOfTestRun, DateTime.UtcNow, true, true, false);

                //Finally we need to see if we have been explicitly asked to associate a new incident with the step
                int newIncidentId = -1;
                if (incidentDataItem != null)
                {
                    //The presence of a non-null incident data item that has fields implies that we're adding a new incident.  The presence of a primary key with it would
                    //indicate that we're editing an existing incident, which should not happen when called from this function.
                    if (incidentDataItem.PrimaryKey < 1 && incidentDataItem.Fields.Count > 0)
                    {
                        //Make sure we have the rights to create incidents
                        Project.AuthorizationState incidentAuthorizationState = this.IsAuthorized(projectId, DataModel.Project.PermissionEnum.View, DataModel.Artifact.ArtifactTypeEnum.Incident);
                        if (incidentAuthorizationState == DataModel.Project.AuthorizationState.Authorized)
                        {
                            //Insert the incident and link it to this step and test run
                            newIncidentId = this.SaveLinkedIncident(currentUserId, projectId, projectTemplateId, incidentDataItem, testRunStep);
                        }
                    }
                }

                //Now we need to build up the list of key/value pairs for the JSON serialization to return to the client
                //We need to return 'nextNode' (testRunStepId if before end otherwise next testRunId if more else 0)
                //We need to return 'nextParentNode' (if nextNode is testRunStepId and testRunId is different)
                //We need to return 'testRunId' (the test run)
                //We need to return 'testRunExecutionStatusId' (the test run execution status)
                JsonDictionaryOfStrings dict = new JsonDictionaryOfStrings();
                dict.Add("TestRunId", testRun.TestRunId.ToString());
                dict.Add("TestRunExecutionStatusId", testRun.ExecutionStatusId.ToString());
                if (newIncidentId != -1)
                {
                    //We've created a new incident, need to return it's id to the client
                    dict.Add("incidentId", "IN" + String.Format("{0:########}", newIncidentId));
                }

                //We need the count of test cases remaining to be executed (for displaying)
                int countNotRun = testRunsPending.TestRuns.Count(t => t.TestRunSteps.Count == 0);
                int countNotRun2 = testRunsPending.CountNotRun - countNotRun;

                int nextTestRunStepId = -1;
                int nextTestRunId = -1;

                //We need to skip all remaining test runs that have no test steps, unless it's the last one in which case we stop
                if (indexOfTestRun < testRunsPending.TestRuns.Count - 1)
                {
                    for (int i = 1; (indexOfTestRun + i) < testRunsPending.TestRuns.Count; i++)
                    {
                        if (testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps.Count > 0)
                        {
                            nextTestRunStepId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunStepId;
                            nextTestRunId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunId;
                            break;
                        }
                    }
                }

                //Need to send the client-side code the id of the next run step and any parent run test run (it'll merge that in)
                if (nextTestRunStepId != -1)
                {
                    dict.Add("nextNode", "ts" + nextTestRunStepId);
                    if (nextTestRunId != testRunId)
                    {
                        dict.Add("nextParentNode", "tr" + nextTestRunId);
                    }
                }

                //Send back the count of remaining test cases
                dict.Add("countNotRun", countNotRun2.ToString());

                return dict;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "BlockTestRunStep()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "BlockTestRunStep()", exception);
                throw;
            }
        }

        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as NA in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        public JsonDictionaryOfStrings NotApplicableTestRunStep
        (
            int projectId,
            int testRunsPendingId,
            int testRunId,
            int testRunStepId,
            String description,
            String expectedResult,
            String sampleData,
            String actualResult,
            DateTime startDate,
            DateTime endDate,
            int actualDuration,
            DataItem incidentDataItem
        )
        {
            Logger.LogEnteringEvent(CLASS_NAME + "PassTestRunStep()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Need the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(String.Format(Resources.Messages.Global_TestRunStepDoesNotExist, testRunStepId));
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                //First start tracking all changes
                testRunStep.StartTracking();

                //The remainder of the function is updating the DB from the field values
                testRunStep.ExecutionStatusId = (int)TestCase.ExecutionStatusEnum.NotApplicable;
                testRunStep.StartDate = GlobalFunctions.UniversalizeDate(startDate);
                testRunStep.EndDate = GlobalFunctions.UniversalizeDate(endDate);
                testRunStep.ActualDuration = actualDuration;
                if (String.IsNullOrEmpty(actualResult))
                {
                    testRunStep.ActualResult = null;
                }
                else
                {
                    testRunStep.ActualResult = GlobalFunctions.HtmlScrubInput(actualResult.Trim());
                }
                if (String.IsNullOrEmpty(description))
                {
                    testRunStep.Description = null;
                }
                else
                {
                    testRunStep.Description = GlobalFunctions.HtmlScrubInput(description.Trim());
                }
                if (String.IsNullOrEmpty(expectedResult))
                {
                    testRunStep.ExpectedResult = null;
                }
                else
                {
                    testRunStep.ExpectedResult = GlobalFunctions.HtmlScrubInput(expectedResult.Trim());
                }
                if (String.IsNullOrEmpty(sampleData))
                {
                    testRunStep.SampleData = null;
                }
                else
                {
                    testRunStep.SampleData = GlobalFunctions.HtmlScrubInput(sampleData.Trim());
                }

                //Update the test run and execution status if necessary
                testRunManager.UpdateExecutionStatus(projectId, currentUserId, testRunsPending, indexOfTestRun, DateTime.UtcNow, true, true, false);

                //Finally we need to see if we have been explicitly asked to associate a new incident with the step
                int newIncidentId = -1;
                if (incidentDataItem != null)
                {
                    //The presence of a non-null incident data item that has fields implies that we're adding a new incident.  The presence of a primary key with it would
                    //indicate that we're editing an existing incident, which should not happen when called from this function.
                    if (incidentDataItem.PrimaryKey < 1 && incidentDataItem.Fields.Count > 0)
                    {
                        //Make sure we have the rights to create incidents
                        Project.AuthorizationState incidentAuthorizationState = this.IsAuthorized(projectId, DataModel.Project.PermissionEnum.View, DataModel.Artifact.ArtifactTypeEnum.Incident);
                        if (incidentAuthorizationState == DataModel.Project.AuthorizationState.Authorized)
                        {
                            //Insert the incident and link it to this step and test run
                            newIncidentId = this.SaveLinkedIncident(currentUserId, projectId, projectTemplateId, incidentDataItem, testRunStep);
                        }
                    }
                }

                //Now we need to build up the list of key/value pairs for the JSON serialization to return to the client
                //We need to return 'nextNode' (testRunStepId if before end otherwise next testRunId if more else 0)
                //We need to return 'nextParentNode' (if nextNode is testRunStepId and testRunId is different)
                //We need to return 'testRunId' (the test run)
                //We need to return 'testRunExecutionStatusId' (the test run execution status)
                JsonDictionaryOfStrings dict = new JsonDictionaryOfStrings();
                dict.Add("TestRunId", testRun.TestRunId.ToString());
                dict.Add("TestRunExecutionStatusId", testRun.ExecutionStatusId.ToString());
                if (newIncidentId != -1)
                {
                    //We've created a new incident, need to return it's id to the client
                    dict.Add("incidentId", "IN" + String.Format("{0:########}", newIncidentId));
                }

                //We need the count of test cases remaining to be executed (for displaying)
                int countNotRun = testRunsPending.TestRuns.Count(t => t.TestRunSteps.Count == 0);
                int countNotRun2 = testRunsPending.CountNotRun - countNotRun;

                int nextTestRunStepId = -1;
                int nextTestRunId = -1;

                //If it's not the last step in the last test run, we need to find the next one
                int pos = 0;
                for (int i = 0; i < testRun.TestRunSteps.Count; i++)
                {
                    if (testRunStep == testRun.TestRunSteps[i])
                    {
                        //Found the step
                        pos = i;
                        break;
                    }
                }
                if (pos < testRun.TestRunSteps.Count - 1)
                {
                    nextTestRunStepId = testRun.TestRunSteps[pos + 1].TestRunStepId;
                    nextTestRunId = testRun.TestRunSteps[pos + 1].TestRunId;
                }
                else if (indexOfTestRun < testRunsPending.TestRuns.Count - 1)
                {
                    //We need to skip all remaining test runs that have no test steps, unless it's the last one in which case we stop
                    for (int i = 1; (indexOfTestRun + i) < testRunsPending.TestRuns.Count; i++)
                    {
                        if (testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps.Count > 0)
                        {
                            nextTestRunStepId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunStepId;
                            nextTestRunId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunId;
                            break;
                        }
                    }
                }

                //Need to send the client-side code the id of the next run step and any parent run test run (it'll merge that in)
                if (nextTestRunStepId != -1)
                {
                    dict.Add("nextNode", "ts" + nextTestRunStepId);
                    if (nextTestRunId != testRunId)
                    {
                        dict.Add("nextParentNode", "tr" + nextTestRunId);
                    }
                }

                //Send back the count of remaining test cases
                dict.Add("countNotRun", countNotRun2.ToString());

                return dict;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactAuthorizationException exception)
            {
                //Log, but re-throw the exception
                Logger.LogWarningEvent(CLASS_NAME + "PassTestRunStep()", exception.Message);
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "PassTestRunStep()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "PassTestRunStep()", exception);
                throw;
            }
        }


        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as caution in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        public JsonDictionaryOfStrings CautionTestRunStep
        (
            int projectId,
            int testRunsPendingId,
            int testRunId,
            int testRunStepId,
            String description,
            String expectedResult,
            String sampleData,
            String actualResult,
            DateTime startDate,
            DateTime endDate,
            int actualDuration,
            DataItem incidentDataItem
        )
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CautionTestRunStep()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Need the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                //First start tracking all changes
                testRunStep.StartTracking();

                //The remainder of the function is updating the DB from the field values
                testRunStep.ExecutionStatusId = (int)TestCase.ExecutionStatusEnum.Caution;
                testRunStep.StartDate = GlobalFunctions.UniversalizeDate(startDate);
                testRunStep.EndDate = GlobalFunctions.UniversalizeDate(endDate);
                testRunStep.ActualDuration = actualDuration;
                if (String.IsNullOrEmpty(actualResult))
                {
                    testRunStep.ActualResult = null;
                }
                else
                {
                    testRunStep.ActualResult = GlobalFunctions.HtmlScrubInput(actualResult.Trim());
                }
                if (String.IsNullOrEmpty(description))
                {
                    testRunStep.Description = null;
                }
                else
                {
                    testRunStep.Description = GlobalFunctions.HtmlScrubInput(description.Trim());
                }
                if (String.IsNullOrEmpty(expectedResult))
                {
                    testRunStep.ExpectedResult = null;
                }
                else
                {
                    testRunStep.ExpectedResult = GlobalFunctions.HtmlScrubInput(expectedResult.Trim());
                }
                if (String.IsNullOrEmpty(sampleData))
                {
                    testRunStep.SampleData = null;
                }
                else
                {
                    testRunStep.SampleData = GlobalFunctions.HtmlScrubInput(sampleData.Trim());
                }

                //Check mandatory fields
                if (String.IsNullOrWhiteSpace(Strings.StripHTML(testRunStep.ActualResult, true, true)))
                {
                    ValidationMessage validationMessage = new ValidationMessage();
                    validationMessage.FieldName = "ActualResult";
                    validationMessage.Message = Resources.ClientScript.TestCaseExecution_ActualResultNeededForCaution;
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { validationMessage });
                }

                //Update the test run and execution status if necessary
                testRunManager.UpdateExecutionStatus(projectId, currentUserId, testRunsPending, indexOfTestRun, DateTime.UtcNow, true, true, false);

                //Finally we need to see if we have been explicitly asked to associate a new incident with the step
                int newIncidentId = -1;
                if (incidentDataItem != null)
                {
                    //The presence of a non-null incident data item that has fields implies that we're adding a new incident.  The presence of a primary key with it would
                    //indicate that we're editing an existing incident, which should not happen when called from this function.
                    if (incidentDataItem.PrimaryKey < 1 && incidentDataItem.Fields.Count > 0)
                    {
                        //Make sure we have the rights to create incidents
                        Project.AuthorizationState incidentAuthorizationState = this.IsAuthorized(projectId, DataModel.Project.PermissionEnum.View, DataModel.Artifact.ArtifactTypeEnum.Incident);
                        if (incidentAuthorizationState == DataModel.Project.AuthorizationState.Authorized)
                        {
                            //Insert the incident and link it to this step and test run
                            newIncidentId = this.SaveLinkedIncident(currentUserId, projectId, projectTemplateId, incidentDataItem, testRunStep);
                        }
                    }
                }

                //Now we need to build up the list of key/value pairs for the JSON serialization to return to the client
                //We need to return 'nextNode' (testRunStepId if before end otherwise next testRunId if more else 0)
                //We need to return 'nextParentNode' (if nextNode is testRunStepId and testRunId is different)
                //We need to return 'testRunId' (the test run)
                //We need to return 'testRunExecutionStatusId' (the test run execution status)
                JsonDictionaryOfStrings dict = new JsonDictionaryOfStrings();
                dict.Add("TestRunId", testRun.TestRunId.ToString());
                dict.Add("TestRunExecutionStatusId", testRun.ExecutionStatusId.ToString());
                if (newIncidentId != -1)
                {
                    //We've created a new incident, need to return it's id to the client
                    dict.Add("incidentId", "IN" + String.Format("{0:########}", newIncidentId));
                }

                //We need the count of test cases remaining to be executed (for displaying)
                int countNotRun = testRunsPending.TestRuns.Count(t => t.TestRunSteps.Count == 0);
                int countNotRun2 = testRunsPending.CountNotRun - countNotRun;

                int nextTestRunStepId = -1;
                int nextTestRunId = -1;

                //If it's not the last step in the last test run, we need to find the next one
                int pos = 0;
                for (int i = 0; i < testRun.TestRunSteps.Count; i++)
                {
                    if (testRunStep == testRun.TestRunSteps[i])
                    {
                        //Found the step
                        pos = i;
                        break;
                    }
                }
                if (pos < testRun.TestRunSteps.Count - 1)
                {
                    nextTestRunStepId = testRun.TestRunSteps[pos + 1].TestRunStepId;
                    nextTestRunId = testRun.TestRunSteps[pos + 1].TestRunId;
                }
                else if (indexOfTestRun < testRunsPending.TestRuns.Count - 1)
                {
                    //We need to skip all remaining test runs that have no test steps, unless it's the last one in which case we stop
                    for (int i = 1; (indexOfTestRun + i) < testRunsPending.TestRuns.Count; i++)
                    {
                        if (testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps.Count > 0)
                        {
                            nextTestRunStepId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunStepId;
                            nextTestRunId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunId;
                            break;
                        }
                    }
                }

                //Need to send the client-side code the id of the next run step and any parent run test run (it'll merge that in)
                if (nextTestRunStepId != -1)
                {
                    dict.Add("nextNode", "ts" + nextTestRunStepId);
                    if (nextTestRunId != testRunId)
                    {
                        dict.Add("nextParentNode", "tr" + nextTestRunId);
                    }
                }

                //Send back the count of remaining test cases
                dict.Add("countNotRun", countNotRun2.ToString());

                return dict;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "CautionTestRunStep()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "CautionTestRunStep()", exception);
                throw;
            }
        }

        /// <summary>
        /// We have a wizard that permits easy updating of text fields inside test run.  This function updates a single test run field (inside test run run)
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or 0 if we're editing the test run itself</param>
        /// <param name="fieldToUpdate">The id of the field to update</param>
        /// <param name="textField">The text of the field to update</param>
        public void UpdateTestRunSingleField(int projectId, int testRunsPendingId, int testRunId, int? testRunStepId, int fieldToUpdate, string textField)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateTestRunSingleField()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Retrieve and update underlying test run
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                testRun.StartTracking();

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                //Now find the right field to update
                if ((FieldToUpdateEnum)fieldToUpdate == FieldToUpdateEnum.TestRunName)
                {
                    testRun.Name = (String.IsNullOrEmpty(textField)) ? null : GlobalFunctions.HtmlScrubInput(textField.Trim());
                }
                else if ((FieldToUpdateEnum)fieldToUpdate == FieldToUpdateEnum.TestRunDescription)
                {
                    testRun.Description = (String.IsNullOrEmpty(textField)) ? null : GlobalFunctions.HtmlScrubInput(textField.Trim());
                }
                else if (testRunStepId != null && testRunStepId > 0)
                {
                    TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                    if (testRunStep == null)
                    {
                        throw new DataValidationException(String.Format(Resources.Messages.Global_TestRunStepDoesNotExist, testRunStepId));
                    }
                    testRunStep.StartTracking();
                    if ((FieldToUpdateEnum)fieldToUpdate == FieldToUpdateEnum.TestStepDescription)
                    {
                        testRunStep.Description = (String.IsNullOrEmpty(textField)) ? null : GlobalFunctions.HtmlScrubInput(textField.Trim());
                    }
                    else if ((FieldToUpdateEnum)fieldToUpdate == FieldToUpdateEnum.TestStepExpectedResult)
                    {
                        testRunStep.ExpectedResult = (String.IsNullOrEmpty(textField)) ? null : GlobalFunctions.HtmlScrubInput(textField.Trim());
                    }
                    else if ((FieldToUpdateEnum)fieldToUpdate == FieldToUpdateEnum.TestStepSampleData)
                    {
                        testRunStep.SampleData = (String.IsNullOrEmpty(textField)) ? null : GlobalFunctions.HtmlScrubInput(textField.Trim());
                    }
                    else if ((FieldToUpdateEnum)fieldToUpdate == FieldToUpdateEnum.TestStepActualResult)
                    {
                        testRunStep.ActualResult = (String.IsNullOrEmpty(textField)) ? null : GlobalFunctions.HtmlScrubInput(textField.Trim());
                    }
                }

                //Save the test run
                testRunManager.UpdateExploratoryTestRun(projectId, currentUserId, testRunsPending);
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactAuthorizationException exception)
            {
                //Log, but re-throw the exception
                Logger.LogWarningEvent(CLASS_NAME + "UpdateTestRunSingleField()", exception.Message);
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdateTestRunSingleField()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdateTestRunSingleField()", exception);
                throw;
            }
        }

        /// <summary>
        /// Called when updating the individual test run step positions within the test-run as a result
        /// of dragging/dropping the steps
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test pending artifact</param>
        /// <param name="testRunId">The id of the test run containing the test case</param>
        /// <param name="testRunStepPositions">The list of position changes that have been dragged/dropped</param>
        public void UpdateTestRunStepPositions(int projectId, int testRunsPendingId, int testRunId, List<TestRunStepPosition> testRunStepPositions)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateTestRunStepPositions()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to update the test script
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Retrieve and update underlying test run
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                //Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                testRun.StartTracking();

                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //The remainder of the code is saving the updated positions of the individual test steps
                testRunManager.UpdateExploratoryTestRunStepPositions(testRunId, testRunStepPositions);
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactAuthorizationException exception)
            {
                //Log, but re-throw the exception
                Logger.LogWarningEvent(CLASS_NAME + "UpdateTestRunStepPositions()", exception.Message);
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdateTestRunStepPositions()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdateTestRunStepPositions()", exception);
                throw;
            }
        }
        /// <summary>
        /// Deletes a test run step and updates the positions of the remaining ones in response to user request in exploratory mode
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test pending artifact</param>
        /// <param name="testRunId">The id of the test run containing the test case</param>
        /// <param name="testRunStepId">The id of the test run step to delete and reassign</param>
        /// <returns>Returns the result of the delete operation</returns>
        public int? DeleteExploratoryTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testRunStepId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "DeleteExploratoryTestRunStep()");

            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to update the test script
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Retrieve and update underlying test run
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 1))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_ExploratoryDoNotDeleteLastStep
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.Where(t => t.TestRunId == testRunId).FirstOrDefault();
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                testRun.StartTracking();

                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                //The remainder of the code is deleteing the specific test step and renumbering the steps
                return testRunManager.DeleteExploratoryTestRunStep(testRunId, testRunStepId);
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactAuthorizationException exception)
            {
                //Log, but re-throw the exception
                Logger.LogWarningEvent(CLASS_NAME + "DeleteExploratoryTestRunStep()", exception.Message);
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "DeleteExploratoryTestRunStep()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "DeleteExploratoryTestRunStep()", exception);
                throw;
            }
        }

        /// <summary>
        /// Adds a new test run step at the end of the test script and updates positions in response to user request in exploratory mode
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test pending artifact</param>
        /// <param name="testRunId">The id of the test run containing the test case</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <returns>Returns the new test run step Id</returns>
        public int? CreateNewExploratoryTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testCaseId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CreateNewExploratoryTestRunStep()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to update the test script
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Retrieve and update underlying test run
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_ExploratoryDoNotDeleteLastStep
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.Where(t => t.TestRunId == testRunId).FirstOrDefault();
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                testRun.StartTracking();

                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                //The remainder of the code is creating the new test step at the end of the steps
                int newRunStepId = testRunManager.CreateNewExploratoryTestRunStep(testRunId, testCaseId);

                //If zero is returned, no step was created
                if (newRunStepId == 0)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.Exception_Unknown);
                }

                return newRunStepId;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactAuthorizationException exception)
            {
                //Log, but re-throw the exception
                Logger.LogWarningEvent(CLASS_NAME + "CreateNewExploratoryTestRunStep()", exception.Message);
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "CreateNewExploratoryTestRunStep()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "CreateNewExploratoryTestRunStep()", exception);
                throw;
            }
        }
        /// <summary>
        /// Adds a new test run step at the end of the test script based on the values of another step and updates positions in response to user request in exploratory mode
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test pending artifact</param>
        /// <param name="testRunId">The id of the test run containing the test case</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="description">The set of values for the new test step description</param>
        /// <param name="expectedResult">The set of values for the new test step expected result</param>
        /// <param name="sampleData">The set of values for the new test step sample data</param>
        /// <returns>Returns the new test run step Id</returns>
        public int? CloneExploratoryTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testCaseId, string description, String expectedResult, String sampleData)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CloneExploratoryTestRunStep()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to update the test script
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Retrieve and update underlying test run
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_ExploratoryDoNotDeleteLastStep
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.Where(t => t.TestRunId == testRunId).FirstOrDefault();
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                testRun.StartTracking();

                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Step 10: Update step if project is exploratory
                //Retrieve and update underlying test run
                if (!ExploratoryIsAuthorized(projectId, currentUserId, testRunId))
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_ExploratoryNotAuthorized);
                }

                //The remainder of the code is creating the cloned test step at the end of the steps
                int newRunStepId = testRunManager.CloneExploratoryTestRunStep(testRunId, testCaseId, description, expectedResult, sampleData);

                //If zero is returned, no step was created
                if (newRunStepId == 0)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.Exception_Unknown);
                }

                return newRunStepId;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactAuthorizationException exception)
            {
                //Log, but re-throw the exception
                Logger.LogWarningEvent(CLASS_NAME + "CloneExploratoryTestRunStep()", exception.Message);
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "CloneExploratoryTestRunStep()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "CloneExploratoryTestRunStep()", exception);
                throw;
            }
        }

        /// <summary>
        /// Saves a newly-created incident when logging or updating a test execution step.
        /// </summary>
        /// <param name="userId">The logged in user id</param>
        /// <param name="projectId">The project id</param>
        /// <param name="projectTemplateId">The template id</param>
        /// <param name="incidentDataItem">The incident data item</param>
        /// <param name="testRunStep">The current test step</param>
        /// <param name="overrideActualResult">An optional actual result for the incident (overriding the step one)</param>
        /// <returns>The id of the new incident</returns>
        protected int SaveLinkedIncident(int userId, int projectId, int projectTemplateId, DataItem incidentDataItem, TestRunStep testRunStep, string overrideActualResult = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "SaveLinkedIncident");
            IncidentManager incidentManager = new IncidentManager();
            TestCaseManager testCaseManager = new TestCaseManager();

            //Get the default incident status, used for the workflow field states
            int incidentStatusId = incidentManager.IncidentStatus_RetrieveDefault(projectTemplateId).IncidentStatusId;
            int incidentTypeId = incidentDataItem.Fields["IncidentTypeId"].IntValue.HasValue ? incidentDataItem.Fields["IncidentTypeId"].IntValue.Value : -1;

            //Get the actual result, which may be overridden
            string actualResult = "";
            if (String.IsNullOrEmpty(overrideActualResult))
            {
                if (!String.IsNullOrEmpty(testRunStep.ActualResult))
                {
                    actualResult = testRunStep.ActualResult;
                }
            }
            else
            {
                actualResult = GlobalFunctions.HtmlScrubInput(overrideActualResult);
            }
            string expectedResult = "";
            if (!String.IsNullOrEmpty(testRunStep.ExpectedResult))
            {
                expectedResult = testRunStep.ExpectedResult;
            }

            //Fill in a textual description if needed, including the test run steps involved
            string description = "<b><u>" + Resources.Main.TestExecutionService_IncidentText_Description + "</u></b><br />\n" + testRunStep.Description + "<br /><br />\n"
            + "<b><u>" + Resources.Main.TestExecutionService_IncidentText_ExpectedResult + "</u></b><br />\n" + expectedResult + "<br /><br />\n"
            + "<b><u>" + Resources.Main.TestExecutionService_IncidentText_ActualResult + "</u></b><br />\n" + actualResult + "<br />";
            TrackableCollection<TestRunStep> stepsCollection = testRunStep.TestRun.TestRunSteps;
            if ((stepsCollection != null) && (stepsCollection.Count > 0))
            {
                description += "<br/>" + "<b><u>" + Resources.ServerControls.TabControl_TestRunSteps + "</u></b>" + "\n" + "<ol>" + "\n";

                foreach (TestRunStep testRunStepTemp in stepsCollection)
                {
                    if (testRunStepTemp.TestRunStepId == testRunStep.TestRunStepId)
                    {
                        description += "<li>" + "<strong>" + testRunStepTemp.Description + " = " + GlobalFunctions.LocalizeFields(testCaseManager.GetExecutionStatusName(testRunStepTemp.ExecutionStatusId)) + "</strong></li>" + "\n";
                    }
                    else
                    {
                        description += "<li>" + testRunStepTemp.Description + " = " + GlobalFunctions.LocalizeFields(testCaseManager.GetExecutionStatusName(testRunStepTemp.ExecutionStatusId)) + "</li>" + "\n";
                    }
                }

                description += "</ol>" + "\n";
            }

            //Set the extra incident fields
            if (testRunStep.TestRun.ReleaseId.HasValue)
            {
                incidentDataItem.Fields["DetectedReleaseId"].IntValue = testRunStep.TestRun.ReleaseId;
            }
            incidentDataItem.Fields["Description"].TextValue = description;

            //Create the custom property value
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.Incident, false, false, false);
            ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, DataModel.Artifact.ArtifactTypeEnum.Incident, -1, customPropertyList);
            artifactCustomProperty = customPropertyManager.CustomProperty_PopulateDefaults(projectTemplateId, artifactCustomProperty);

            //Get the right incident type in case we have custom workflows
            WorkflowManager workflowManager = new WorkflowManager();
            int incidentWorkflowId;
            if (incidentTypeId < 1)
            {
                incidentWorkflowId = workflowManager.Workflow_GetDefault(projectTemplateId).WorkflowId;
            }
            else
            {
                incidentWorkflowId = workflowManager.Workflow_GetForIncidentType(incidentTypeId);
            }
            List<WorkflowField> incidentWorkflowFields = workflowManager.Workflow_RetrieveFieldStates(incidentWorkflowId, incidentStatusId);
            List<WorkflowCustomProperty> incidentWorkflowCustomProperties = workflowManager.Workflow_RetrieveCustomPropertyStates(incidentWorkflowId, incidentStatusId);

            //Update the 'local' incident record with the values from the data item, do validation
            List<ValidationMessage> validationMessages = new List<ValidationMessage>();
            int incidentId = -1;
            IncidentView incident = incidentManager.Incident_New(projectId, userId);
            List<string> standardFieldNames = new List<string>();
            standardFieldNames.Add("Resolution");
            standardFieldNames.Add("CreationDate");
            standardFieldNames.Add("LastUpdateDate");
            standardFieldNames.Add("PlaceholderId");
            this.UpdateFields(validationMessages, incidentDataItem, incident, customPropertyList, artifactCustomProperty, projectId, incidentId, DataModel.Artifact.ArtifactTypeEnum.None, standardFieldNames, incidentWorkflowFields, incidentWorkflowCustomProperties);

            //See if we have any field-level data validation errors from custom properties
            Dictionary<string, string> messages = customPropertyManager.CustomProperty_Check(customPropertyList, artifactCustomProperty);
            foreach (KeyValuePair<string, string> item in messages)
            {
                ValidationMessage validationMessage = new ValidationMessage();
                validationMessage.FieldName = item.Key;
                validationMessage.Message = item.Value;
                AddUniqueMessage(validationMessages, validationMessage);
            }

            //If we have invalid fields, return immediately
            if (validationMessages.Count > 0)
            {
                throw new DataValidationExceptionEx(validationMessages);
            }

            //Now save the incident calling the business object
            int? buildId;
            if (testRunStep.TestRun.BuildId.HasValue && (testRunStep.TestRun.BuildId.Value >= 1)) // backward-compat
            {
                buildId = testRunStep.TestRun.BuildId;
            }
            else
            {
                buildId = null;
            }
            List<int> componentIds = null;
            if (!String.IsNullOrEmpty(incident.ComponentIds))
            {
                componentIds = DatabaseExtensions.FromDatabaseSerialization_List_Int32(incident.ComponentIds);
            }
            incidentId = incidentManager.Insert(
                projectId,
                incident.PriorityId,
                incident.SeverityId,
                testRunStep.TestRun.TesterId,
                incident.OwnerId,
                new List<int> { testRunStep.TestRunStepId },
                incident.Name,
                description,
                incident.DetectedReleaseId,
                incident.ResolvedReleaseId,
                incident.VerifiedReleaseId,
            incidentTypeId,
            null,
            DateTime.UtcNow,
            null,
            null,
            null,
            null,
            null,
            buildId,
            componentIds,
                userId,
                true
                );

            //Save the custom property values for this incident
            artifactCustomProperty.ArtifactId = incidentId;
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            // Copy any Screenshots to the newly created Incident
            AttachmentManager attachmentManager = new AttachmentManager();
            attachmentManager.Copy(projectId, Artifact.ArtifactTypeEnum.TestRun, testRunStep.TestRun.TestRunId, Artifact.ArtifactTypeEnum.Incident, incidentId);

            //Send notification
            incidentManager.SendCreationNotification(incidentId, artifactCustomProperty, null);

            Logger.LogExitingEvent(CLASS_NAME + "SaveLinkedIncident");
            return incidentId;
        }

        #endregion

        #region INavigationService Members

        /// <summary>
        /// Updates the navigation bar settings
        /// </summary>
        /// <param name="projectId">The current project</param>
        /// <param name="displayMode">The display mode</param>
        /// <param name="displayWidth">The width of the nav bar</param>
        /// <param name="minimized">Hidden or not</param>
        public void NavigationBar_UpdateSettings(Int32 projectId, Nullable<Int32> displayMode, Nullable<Int32> displayWidth, Nullable<Boolean> minimized)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "NavigationBar_UpdateSettings");

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            int currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to make changes to this artifact type
            if (IsAuthorized(projectId, Project.PermissionEnum.None) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }
            try
            {
                bool requiresUpdate = false;
                ProjectSettingsCollection settings = GetProjectSettings(currentUserId, projectId, "TestExecution.GeneralSettings");

                //See if we have been passed a display mode, and update the settings object if so
                if (displayMode.HasValue)
                {
                    settings["DisplayMode"] = displayMode.Value;
                    requiresUpdate = true;
                }

                //See if we have been passed a minimized flag, and update the settings object if so
                if (minimized.HasValue)
                {
                    settings["Minimized"] = minimized.Value;
                    requiresUpdate = true;
                }

                //See if we have been passed a display pixel width, and update the settings object if so
                if (displayWidth.HasValue)
                {
                    settings["Width"] = displayWidth.Value;
                    requiresUpdate = true;
                }

                //Save the settings if we have updated them
                if (requiresUpdate)
                {
                    settings.Save();
                }

                Logger.LogExitingEvent(CLASS_NAME + "NavigationBar_UpdateSettings");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "NavigationBar_UpdateSettings", exception);
                throw;
            }
        }

        #endregion

        #region Exploratory Help Functions
        /// <summary>
        /// Populates a single row to be displayed in the list
        /// </summary>
        /// <param name="dataItem">The data row to fill out</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRun">The test run to retrieve the values from</param>
        /// <param name="customProperties">The custom property definitions</param>
        /// <param name="editable">If the field should appear editable</param>
        /// <param name="artifactCustomProperty">The custom property values</param>
        protected void PopulateRow(SortedDataItem dataItem, int testRunsPendingId, TestRun testRun, List<CustomProperty> customProperties, bool editable, ArtifactCustomProperty artifactCustomProperty)
        {
            dataItem.PrimaryKey = testRunsPendingId;
            dataItem.Attachment = testRun.IsAttachments;

            //Update and values we have standard fields for
            foreach (KeyValuePair<string, DataItemField> pair in dataItem.Fields)
            {
                DataItemField dataItemField = pair.Value;

                //See if we have a matching standard field in the business object
                if (testRun.ContainsProperty(dataItemField.FieldName) || (artifactCustomProperty != null && artifactCustomProperty.ContainsProperty(dataItemField.FieldName)))
                {
                    PopulateFieldRow(dataItem, dataItemField, testRun, customProperties, artifactCustomProperty, editable);
                }
            }

            //See if the test run is an order set, if so, populate the release and the submitted dates
            if (testRun.TestSetId.HasValue)
            {
                if (testRun.ReleaseId.HasValue)
                {
                    dataItem.Fields["ReleaseId"].Editable = false;
                }
                else
                {
                    dataItem.Fields["ReleaseId"].Editable = true;
                }

                //Lookup in the custom properties collection to see if any of the fields are datesets
                if (artifactCustomProperty != null)
                {
                    foreach (CustomProperty customProperty in customProperties)
                    {
                        if (customProperty.CustomPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.DateList ||
                            customProperty.CustomPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.IntegerList)
                        {
                            if (dataItem.Fields.ContainsKey(customProperty.CustomPropertyFieldName) && artifactCustomProperty.CustomProperty(customProperty.PropertyNumber) != null)
                            {
                                dataItem.Fields[customProperty.CustomPropertyFieldName].Editable = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a set of test runs we wish to work with during exploratory testing
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test-run-pending</param>
        /// <returns>The dataset</returns>
        public TestRunsPendingModel TestExecution_RetrieveTestRunsPending(Int32 projectId, Int32 testRunsPendingId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Form_Retrieve");

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            int currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the test run that is pending
                DataModel.TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Make sure it is valid given the current project, plus is active
                if (testRunsPending.ProjectId != projectId)
                {
                    throw new FaultException("Authorization failed");
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                bool authorized = false;
                if (testRunsPending.TesterId == currentUserId)
                {
                    authorized = true;
                }
                foreach (TestRun testRun in testRunsPending.TestRuns)
                {
                    if (testRun.TesterId == currentUserId)
                    {
                        authorized = true;
                    }
                }
                if (!authorized)
                {
                    throw new FaultException("Authorization failed");
                }

                //Make sure there is a test run in the result
                if (testRunsPending.TestRuns.Count == 0)
                {
                    Logger.LogWarningEvent(CLASS_NAME + "Form_Retrieve", Resources.Messages.TestExecutionService_NoTestRunsFound);
                    return null;
                }

                //Start Building TestRunsPendingModel to return
                TestRunsPendingModel TestRunsPending = new TestRunsPendingModel();
                TestRunsPending.TestRunsPendingId = testRunsPending.TestRunsPendingId;
                TestRunsPending.ProjectId = testRunsPending.ProjectId;
                TestRunsPending.TestSetId = testRunsPending.TestSetId;
                TestRunsPending.Name = testRunsPending.Name;
                TestRunsPending.CountPassed = testRunsPending.CountPassed;
                TestRunsPending.CountFailed = testRunsPending.CountFailed;
                TestRunsPending.CountBlocked = testRunsPending.CountBlocked;
                TestRunsPending.CountCaution = testRunsPending.CountCaution;
                TestRunsPending.CountNotRun = testRunsPending.CountNotRun;
                TestRunsPending.CountNotApplicable = testRunsPending.CountNotApplicable;

                //Collecting UserSettings for Exploratory UI
                ProjectSettingsCollection settingsProject = GetProjectSettings(currentUserId, projectId, "TestExecution.GeneralSettings");
                UserSettingsCollection settingsUser = GetUserSettings(currentUserId, "GuidedTours.State");

                TestRunsPending.SettingsExploratory = new List<UserSettingsExploratory>();

                UserSettingsExploratory UserSettings = new UserSettingsExploratory();

                if (settingsProject["showCaseDescription"] is Boolean)
                {
                    UserSettings.ShowCaseDescription = (Boolean)settingsProject["showCaseDescription"];
                }
                if (settingsProject["showExpectedResults"] is Boolean)
                {
                    UserSettings.ShowExpectedResult = (Boolean)settingsProject["showExpectedResults"];
                }
                if (settingsProject["showSampleData"] is Boolean)
                {
                    UserSettings.ShowSampleData = (Boolean)settingsProject["showSampleData"];
                }
                if (settingsProject["showCustomProperties"] is Boolean)
                {
                    UserSettings.ShowCustomProperties = (Boolean)settingsProject["showCustomProperties"];
                }
                if (settingsProject["showLastResult"] is Boolean)
                {
                    UserSettings.ShowLastResult = (Boolean)settingsProject["showLastResult"];
                }
                if (settingsUser["GuidedToursTestExecutionSeen"] is Boolean)
                {
                    UserSettings.GuidedTourSeen = (Boolean)settingsUser["GuidedToursTestExecutionSeen"];
                }
                if (settingsProject["currentTestRunId"] is Int32)
                {
                    UserSettings.CurrentTestRunId = (Int32)settingsProject["currentTestRunId"];
                }
                if (settingsProject["currentTestRunStepId"] is Int32)
                {
                    UserSettings.CurrentTestRunStepId = (Int32)settingsProject["currentTestRunStepId"];
                }
                TestRunsPending.SettingsExploratory.Add(UserSettings);

                //Build up TestRuns collection
                if (testRunsPending.TestRuns != null && testRunsPending.TestRuns.Count > 0)
                {
                    TestRunsPending.ReleaseId = testRunsPending.TestRuns[0].ReleaseId;
                    if (testRunsPending.TestRuns[0].Release == null)
                    {
                        TestRunsPending.ReleaseVersion = null;
                    }
                    else
                    {
                        TestRunsPending.ReleaseVersion = testRunsPending.TestRuns[0].Release.VersionNumber;
                    }

                    TestRunsPending.TestRuns = new List<TestRunModel>();
                    foreach (TestRun testRunEntity in testRunsPending.TestRuns)
                    {
                        if (testRunEntity.TestRunSteps != null && testRunEntity.TestRunSteps.Count > 0)
                        {
                            TestRunModel TestRun = new TestRunModel();

                            TestRun.TestRunId = testRunEntity.TestRunId;
                            TestRun.TestCaseId = testRunEntity.TestCaseId;
                            TestRun.ReleaseId = testRunEntity.ReleaseId;
                            TestRun.TesterId = testRunEntity.TesterId;
                            TestRun.Name = testRunEntity.Name;
                            TestRun.Description = testRunEntity.Description;
                            TestRun.ExecutionStatusId = testRunEntity.ExecutionStatusId;
                            TestRun.StartDate = GlobalFunctions.LocalizeDate(testRunEntity.StartDate);
                            TestRun.EndDate = GlobalFunctions.LocalizeDate(testRunEntity.EndDate);
                            TestRun.ActualDuration = testRunEntity.ActualDuration;

                            //Get test case detail for last completed test run & loop through Test Steps collection to return prev results
                            bool LastTestRunPresent = false;
                            bool LastTestRunWithSteps = false;

                            Hashtable parameters = new Hashtable();
                            parameters.Add("TestCaseId", testRunEntity.TestCaseId);
                            List<TestCase.ExecutionStatusEnum> execStatuses = new List<TestCase.ExecutionStatusEnum>() {
                                TestCase.ExecutionStatusEnum.Blocked,
                                TestCase.ExecutionStatusEnum.Caution,
                                TestCase.ExecutionStatusEnum.Failed,
                                TestCase.ExecutionStatusEnum.NotApplicable,
                                TestCase.ExecutionStatusEnum.Passed
                            };
                            parameters.Add("ExecutionStatusId", execStatuses);

                            TestRunView LastTestRun = new TestRunView();
                            LastTestRun = testRunManager.Retrieve(projectId, "EndDate", false, 1, 1, parameters, 0).FirstOrDefault();

                            List<TestRunStepView> LastTestRunSteps = new List<TestRunStepView>();
                            LastTestRunPresent = LastTestRun != null;

                            if (LastTestRunPresent)
                            {
                                LastTestRunSteps = testRunManager.TestRunStep_RetrieveForTestRun(LastTestRun.TestRunId);
                                LastTestRunWithSteps = LastTestRunSteps.Count > 0;
                                TestRun.LastTestRunId = LastTestRun.TestRunId;
                                TestRun.LastReleaseId = LastTestRun.ReleaseId;
                                TestRun.LastReleaseVersion = LastTestRun.ReleaseVersionNumber;
                            }

                            TestRun.TestRunSteps = new List<TestRunStepModel>();
                            foreach (TestRunStep testRunStep in testRunEntity.TestRunSteps)
                            {
                                TestRunStepModel TestRunStep = new TestRunStepModel();
                                TestRunStep.TestRunStepId = testRunStep.TestRunStepId;
                                TestRunStep.TestStepId = testRunStep.TestStepId;
                                TestRunStep.TestCaseId = testRunStep.TestCaseId;
                                TestRunStep.Description = testRunStep.Description;
                                TestRunStep.Position = testRunStep.Position;
                                TestRunStep.ExpectedResult = testRunStep.ExpectedResult;
                                TestRunStep.SampleData = testRunStep.SampleData;
                                TestRunStep.ActualResult = testRunStep.ActualResult;
                                TestRunStep.ExecutionStatusId = testRunStep.ExecutionStatusId;
                                TestRunStep.StartDate = GlobalFunctions.LocalizeDate(testRunStep.StartDate);
                                TestRunStep.EndDate = GlobalFunctions.LocalizeDate(testRunStep.EndDate);
                                TestRunStep.ActualDuration = testRunStep.ActualDuration;

                                //Look up testrun step info from last test run
                                if (testRunStep.TestStepId.HasValue && LastTestRunPresent && LastTestRunWithSteps)
                                {
                                    TestRunStepView LastTestRunStep = new TestRunStepView();
                                    LastTestRunStep = LastTestRunSteps.SingleOrDefault(step => step.TestStepId == testRunStep.TestStepId);

                                    if (LastTestRunStep != null)
                                    {
                                        TestRunStep.LastTestRunStepId = LastTestRunStep.TestRunStepId;
                                        TestRunStep.LastActualResult = LastTestRunStep.ActualResult;
                                        TestRunStep.LastExecutionStatusId = LastTestRunStep.ExecutionStatusId;
                                        TestRunStep.LastEndDate = LastTestRunStep.EndDate;
                                    }
                                }

                                TestRun.TestRunSteps.Add(TestRunStep);
                            }

                            TestRun.TestRunSteps = TestRun.TestRunSteps.OrderBy(step => step.Position).ToList();
                            TestRunsPending.TestRuns.Add(TestRun);
                        }
                    }
                }

                return TestRunsPending;
            }
            catch (FaultException exception)
            {
                //Log and re-throw
                Logger.LogErrorEvent(CLASS_NAME + "Form_Retrieve", exception);
                throw;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(CLASS_NAME + "Form_Retrieve", Resources.Messages.TestExecutionService_PendingTestRunDoesNotExist);
                return null;
            }
            catch (Exception exception)
            {
                //Log and re-throw
                Logger.LogErrorEvent(CLASS_NAME + "Form_Retrieve", exception);
                throw;
            }
        }

        /// <summary>
        /// Used for WPF project template when user need to report an incident with no test script available
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The id of the test run step</param>
        /// <param name="actualResult">The actual result text</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        public JsonDictionaryOfStrings TestExecution_LogIncident(Int32 projectId, Int32 testRunsPendingId, Int32 testRunId, Int32 testRunStepId, string actualResult, DataItem incidentDataItem)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "TestExecution_LogIncident");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Need the project template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (currentUserId != testRun.TesterId)
                {
                    throw new FaultException("Authorization failed");
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }
                if (incidentDataItem == null)
                {
                    throw new ApplicationException(Resources.Messages.TestExecutionService_NeedToProvideIncident);
                }

                //Save the incident.  Any errors will be returned as a DataValidationExceptionEx
                int incidentId = SaveLinkedIncident(currentUserId, projectId, projectTemplateId, incidentDataItem, testRunStep, actualResult);

                //We need to build up the list of key/value pairs for the JSON serialization to return to the client
                //We need to return 'nextNode' (testRunStepId if before end otherwise next testRunId if more else 0)
                //We need to return 'nextParentNode' (if nextNode is testRunStepId and testRunId is different)
                //We need the count of test cases remaining to be executed (for displaying)
                JsonDictionaryOfStrings dict = new JsonDictionaryOfStrings();
                if (incidentId != -1)
                {
                    //We've created a new incident, need to return it's id to the client
                    dict.Add("incidentId", "IN" + String.Format("{0:########}", incidentId));
                }

                //We need the count of test cases remaining to be executed (for displaying)
                int countNotRun = testRunsPending.TestRuns.Count(t => t.TestRunSteps.Count == 0);
                int countNotRun2 = testRunsPending.CountNotRun - countNotRun;

                int nextTestRunStepId = -1;
                int nextTestRunId = -1;

                //If it's not the last test run, we need to find the next one
                if (indexOfTestRun < testRunsPending.TestRuns.Count - 1)
                {
                    //We need to skip all remaining test runs that have no test steps, unless it's the last one in which case we stop
                    for (int i = 1; (indexOfTestRun + i) < testRunsPending.TestRuns.Count; i++)
                    {
                        if (testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps.Count > 0)
                        {
                            nextTestRunStepId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunStepId;
                            nextTestRunId = testRunsPending.TestRuns[indexOfTestRun + i].TestRunSteps[0].TestRunId;
                            break;
                        }
                    }
                }

                //Need to send the client-side code the id of the next run step and any parent run test run (it'll merge that in)
                if (nextTestRunStepId != -1)
                {
                    dict.Add("nextNode", "ts" + nextTestRunStepId);
                    if (nextTestRunId != testRunId)
                    {
                        dict.Add("nextParentNode", "tr" + nextTestRunId);
                    }
                }

                //Send back the count of remaining test cases
                dict.Add("countNotRun", countNotRun2.ToString());

                return dict;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_LogIncident", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_LogIncident", exception);
                throw;
            }
        }

        /// <summary>
        /// Saves a newly-created task when logging or updating a test execution step.
        /// </summary>
        /// <param name="projectId">The id of the project the artifact belongs to</param>
        /// <param name="testCaseId">The id of the test case to link to</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The id of the test run step</param>
        /// <param name="name">The name of the task</param>
        /// <param name="description">The description of the task</param>
        /// <param name="ownerId">The owner of the task</param>
        /// <returns>The id of the new task</returns>
        public Int32 TestExecution_LogTask(Int32 projectId, Int32 testCaseId, Int32 testRunsPendingId, Int32 testRunId, Int32 testRunStepId, String name, String description, Nullable<Int32> ownerId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "TestExecution_LogTask");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact - default permission
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.Task) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Instantiate the business objects
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (currentUserId != testRun.TesterId)
                {
                    throw new FaultException("Authorization failed");
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }
                if (String.IsNullOrEmpty(name))
                {
                    throw new ApplicationException(Resources.Messages.TestExecutionService_NeedToProvideTaskName);
                }

                //Save the task
                TaskManager taskManager = new TaskManager();
                int taskId = taskManager.Insert(
                    projectId,
                    currentUserId,
                    Task.TaskStatusEnum.NotStarted,
                    null,
                    null,
                    null,
                    testRun.ReleaseId,
                    ownerId,
                    null,
                    name,
                    description,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    true,
                    null
                    );

                //Save the artifact links to both the test case and the test run
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                DateTime now = DateTime.Now;
                artifactLinkManager.Insert(projectId, Artifact.ArtifactTypeEnum.Task, taskId, Artifact.ArtifactTypeEnum.TestCase, testCaseId, currentUserId, "", now, ArtifactLink.ArtifactLinkTypeEnum.Related);
                artifactLinkManager.Insert(projectId, Artifact.ArtifactTypeEnum.Task, taskId, Artifact.ArtifactTypeEnum.TestRun, testRunId, currentUserId, "", now, ArtifactLink.ArtifactLinkTypeEnum.Related);

                return taskId;
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_LogTask", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_LogTask", exception);
                throw;
            }
        }

        /// <summary>
        /// Records the timing information of a single test run step
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id</param>
        /// <param name="startDate">The start and end dates of the recording</param>
        /// <param name="endDate">The start and end dates of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        public void TestExecution_LogStepTiming(Int32 projectId, Int32 testRunsPendingId, Int32 testRunId, Int32 testRunStepId, System.DateTime startDate, System.DateTime endDate, int actualDuration)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "TestExecution_LogStepTiming()");
            int currentUserId;

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view this artifact
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.TestRun) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                //Retrieve and update underlying test run
                TestRunManager testRunManager = new TestRunManager();

                //Need to retrieve the TestRunsPending object - we need to have the entire tree there for the work to be done.
                TestRunsPending testRunsPending = testRunManager.RetrievePendingById(testRunsPendingId, true);

                //Check validity of request to update
                if (!testRunsPending.TestRuns.Any(t => t.TestRunSteps.Count > 0))
                {
                    throw new DataValidationExceptionEx(new List<ValidationMessage> { new ValidationMessage
                    {
                        Message = Resources.Messages.TestExecutionService_TestRunHasNoSteps
                    }});
                }

                TestRun testRun = testRunsPending.TestRuns.FirstOrDefault(t => t.TestRunId == testRunId);
                if (testRun == null)
                {
                    throw new DataValidationException(Resources.Messages.TestExecutionService_NoTestCaseFound);
                }

                int indexOfTestRun = testRunsPending.TestRuns.IndexOf(testRun); //Saving for later
                TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(t => t.TestRunStepId == testRunStepId);
                if (testRunStep == null)
                {
                    throw new DataValidationException(String.Format(Resources.Messages.Global_TestRunStepDoesNotExist, testRunStepId));
                }

                //Make sure this user has rights to modify the test run (only authorized users can change items assigned to them)
                if (testRun.TesterId != currentUserId)
                {
                    throw new ArtifactAuthorizationException(Resources.Messages.TestExecutionService_NotAuthorizedToUpdateTestRun);
                }

                //Update the test run step with the timing information
                testRunStep.StartTracking();
                testRunStep.StartDate = GlobalFunctions.UniversalizeDate(startDate);
                testRunStep.EndDate = GlobalFunctions.UniversalizeDate(endDate);
                testRunStep.ActualDuration = actualDuration;

                //Save the test run
                testRunManager.Update(testRunsPending, currentUserId);
            }
            catch (DataValidationExceptionEx)
            {
                throw;
            }
            catch (ArtifactAuthorizationException exception)
            {
                //Log, but re-throw the exception
                Logger.LogWarningEvent(CLASS_NAME + "TestExecution_LogStepTiming()", exception.Message);
                throw;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_LogStepTiming()", exception);
                throw;
            }
            catch (Exception exception)
            {
                //Log, but re-throw the exception
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_LogStepTiming()", exception);
                throw;
            }
        }

        /// <summary>
        /// We keep track of a user's last settings when navigating in Test Execution, to save incidental UI clicks later
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="showCaseDescription">User chose to show Case Description</param>
        /// <param name="showExpectedResult">User chose to show Expected Results</param>
        /// <param name="showSampleData">User chose to show Sample Data</param>
        /// <param name="showCustomProperties">User chose to show Custom Properties</param>
        /// <param name="showLastResult">User chose to show Last Result</param>
        /// <param name="guidedTourSeen">User has seen GuidedTour</param>
        public void TestExecution_LogDisplaySettings(Int32 projectId, Boolean showCaseDescription, Boolean showExpectedResult, Boolean showSampleData, Boolean showCustomProperties, Boolean showLastResult, Boolean guidedTourSeen)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "TestExecution_LogDisplaySettings()");

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            int currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to make changes to this artifact type
            if (IsAuthorized(projectId, Project.PermissionEnum.None) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }
            try
            {
                bool needUpdateProjectSettings = false;
                bool needUpdateUserSettings = false;
                ProjectSettingsCollection settingsProject = GetProjectSettings(currentUserId, projectId, "TestExecution.GeneralSettings");
                UserSettingsCollection settingsUser = GetUserSettings(currentUserId, "GuidedTours.State");

                //Need to check project for changes since last populating the exploratory UI:
                //showCaseDescription, showExpectedResult,showSampleData, showCustomProperties, showLastResult
                if (settingsProject["showCaseDescription"] == null || (Boolean)settingsProject["showCaseDescription"] != showCaseDescription)
                {
                    settingsProject["showCaseDescription"] = showCaseDescription;
                    needUpdateProjectSettings = true;
                }
                if (settingsProject["showExpectedResults"] == null || (Boolean)settingsProject["showExpectedResults"] != showExpectedResult)
                {
                    settingsProject["showExpectedResults"] = showExpectedResult;
                    needUpdateProjectSettings = true;
                }
                if (settingsProject["showSampleData"] == null || (Boolean)settingsProject["showSampleData"] != showSampleData)
                {
                    settingsProject["showSampleData"] = showSampleData;
                    needUpdateProjectSettings = true;
                }
                if (settingsProject["showCustomProperties"] == null || (Boolean)settingsProject["showCustomProperties"] != showCustomProperties)
                {
                    settingsProject["showCustomProperties"] = showCustomProperties;
                    needUpdateProjectSettings = true;
                }
                if (settingsProject["showLastResult"] == null || (Boolean)settingsProject["showLastResult"] != showLastResult)
                {
                    settingsProject["showLastResult"] = showLastResult;
                    needUpdateProjectSettings = true;
                }

                // Need to check user for changes since last populating the exploratory UI:
                //guidedTourSeen
                if (settingsUser["GuidedToursTestExecutionSeen"] == null || (Boolean)settingsUser["GuidedToursTestExecutionSeen"] != guidedTourSeen)
                {
                    settingsUser["GuidedToursTestExecutionSeen"] = guidedTourSeen;
                    needUpdateUserSettings = true;
                }

                //Save the settings if we have updated them
                if (needUpdateProjectSettings)
                {
                    settingsProject.Save();
                }

                if (needUpdateUserSettings)
                {
                    settingsUser.Save();
                }

                Logger.LogExitingEvent(CLASS_NAME + "TestExecution_LogDisplaySettings()");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_LogDisplaySettings()", exception);
                throw;
            }
        }

        /// <summary>
        /// This function updates the current resumption point for the test run
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunStepId">The test run step the user was clicked on or null if last update unchanged</param>
        /// <param name="testRunId">The test run the user was clicked on or null if last update unchanged</param>
        public void TestExecution_LogCurrentPosition(Int32 projectId, Int32? testRunStepId, Int32? testRunId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "TestExecution_LogCurrentPosition()");

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            int currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to make changes to this artifact type
            if (IsAuthorized(projectId, Project.PermissionEnum.None) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }
            try
            {
                bool requiresUpdate = false;
                ProjectSettingsCollection settings = GetProjectSettings(currentUserId, projectId, "TestExecution.GeneralSettings");

                //See if we have been passed a test run step, and update the settings object if so
                if (testRunStepId != null)
                {
                    settings["currentTestRunStepId"] = testRunStepId.Value;
                    requiresUpdate = true;
                }
                //See if we have been passed a test run, and update the settings object if so
                if (testRunId != null)
                {
                    settings["currentTestRunId"] = testRunId.Value;
                    requiresUpdate = true;
                }

                //Save the settings if we have updated them
                if (requiresUpdate)
                {
                    settings.Save();
                }

                Logger.LogExitingEvent(CLASS_NAME + "TestExecution_LogCurrentPosition()");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "TestExecution_LogCurrentPosition()", exception);
                throw;
            }
        }
        #endregion

        #region Enumerations

        /// <summary>
        /// The fields that can be updated individually inside a test run
        /// </summary>
        private enum FieldToUpdateEnum : int
        {
            TestRunName = 1,
            TestRunDescription = 2,
            TestStepDescription = 3,
            TestStepExpectedResult = 4,
            TestStepSampleData = 5,
            TestStepActualResult = 6
        }

        #endregion
    }
}
