using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Updates the entities of the business layer from the data objects passed to the v5.0 web services
    /// </summary>
    public static partial class UpdateFunctions
    {
        #region Custom Properties

        /// <summary>
        /// Sets the custom property values of an artifact from the custom properties of its data object
        /// </summary>
        /// <param name="artifactCustomProperty">The values to update (with their definitions); made when null</param>
        /// <param name="remoteArtifact">The data object</param>
        /// <param name="projectId">The project of the artifact</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="projectTemplateId">The template of the project</param>
        /// <returns>The validation messages (field name, message); empty if all values are valid</returns>
        public static Dictionary<string, string> UpdateCustomPropertyData(ref ArtifactCustomProperty artifactCustomProperty, RemoteArtifact remoteArtifact, int projectId, Artifact.ArtifactTypeEnum artifactType, int artifactId, int projectTemplateId)
        {
            Dictionary<string, string> validationMessages = new Dictionary<string, string>();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            //Get the definitions of the artifact type's custom properties
            List<CustomProperty> customProperties;
            if (artifactCustomProperty != null && artifactCustomProperty.CustomPropertyDefinitions != null && artifactCustomProperty.CustomPropertyDefinitions.Count > 0)
            {
                customProperties = artifactCustomProperty.CustomPropertyDefinitions;
            }
            else
            {
                customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, artifactType, true);
            }

            //Make the values if the artifact has none yet
            if (artifactCustomProperty == null)
            {
                artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, artifactType, artifactId, customProperties);
            }
            else
            {
                artifactCustomProperty.CustomPropertyDefinitions = customProperties;
                if (artifactCustomProperty.ArtifactId <= 0)
                {
                    artifactCustomProperty.ArtifactId = artifactId;
                }
            }

            if (remoteArtifact.CustomProperties == null)
            {
                return validationMessages;
            }

            foreach (RemoteArtifactCustomProperty remoteProperty in remoteArtifact.CustomProperties)
            {
                if (remoteProperty == null)
                {
                    continue;
                }
                CustomProperty customProperty = customProperties.FirstOrDefault(c => c.PropertyNumber == remoteProperty.PropertyNumber && !c.IsDeleted);
                string fieldName = "Custom_" + remoteProperty.PropertyNumber.ToString("00", CultureInfo.InvariantCulture);
                if (customProperty == null)
                {
                    validationMessages[fieldName] = String.Format("Custom property {0} is not defined for this type of artifact", remoteProperty.PropertyNumber);
                    continue;
                }
                artifactCustomProperty.SetCustomProperty(customProperty.PropertyNumber, GetCustomPropertyValue(customProperty, remoteProperty));
            }

            //Check the values against their definitions
            foreach (KeyValuePair<string, string> message in customPropertyManager.CustomProperty_Check(customProperties, artifactCustomProperty))
            {
                validationMessages[message.Key] = message.Value;
            }
            return validationMessages;
        }

        /// <summary>
        /// Returns the value of a custom property data object, taken from the field that its definition's type uses
        /// </summary>
        private static object GetCustomPropertyValue(CustomProperty customProperty, RemoteArtifactCustomProperty remoteProperty)
        {
            switch ((CustomProperty.CustomPropertyTypeEnum)customProperty.CustomPropertyTypeId)
            {
                case CustomProperty.CustomPropertyTypeEnum.Boolean:
                    return remoteProperty.BooleanValue;
                case CustomProperty.CustomPropertyTypeEnum.Integer:
                case CustomProperty.CustomPropertyTypeEnum.List:
                case CustomProperty.CustomPropertyTypeEnum.User:
                    return remoteProperty.IntegerValue;
                case CustomProperty.CustomPropertyTypeEnum.Decimal:
                    return remoteProperty.DecimalValue;
                case CustomProperty.CustomPropertyTypeEnum.Date:
                    return remoteProperty.DateTimeValue;
                case CustomProperty.CustomPropertyTypeEnum.MultiList:
                    return remoteProperty.IntegerListValue;
                default:
                    return remoteProperty.StringValue;
            }
        }

        /// <summary>
        /// Gives each automated test run the custom property values of its test set (for the properties that test runs
        /// and test sets share by name), unless the run already has a value for the property
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="projectTemplateId">The template of the project</param>
        /// <param name="testSetId">The test set the runs are made from</param>
        /// <param name="remoteTestRuns">The test runs</param>
        public static void AddCustomPropertyValuesToAutomatedTestRun(int projectId, int projectTemplateId, int testSetId, List<RemoteAutomatedTestRun> remoteTestRuns)
        {
            if (remoteTestRuns == null || remoteTestRuns.Count == 0)
            {
                return;
            }
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty testSetCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testSetId, Artifact.ArtifactTypeEnum.TestSet, true);
            if (testSetCustomProperty == null || testSetCustomProperty.CustomPropertyDefinitions == null)
            {
                return;
            }
            List<CustomProperty> testRunCustomProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun);
            foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
            {
                if (remoteTestRun.CustomProperties == null)
                {
                    remoteTestRun.CustomProperties = new List<RemoteArtifactCustomProperty>();
                }
                foreach (CustomProperty testRunCustomProperty in testRunCustomProperties)
                {
                    CustomProperty testSetDefinition = testSetCustomProperty.CustomPropertyDefinitions.FirstOrDefault(c => !c.IsDeleted && c.Name == testRunCustomProperty.Name && c.CustomPropertyTypeId == testRunCustomProperty.CustomPropertyTypeId);
                    if (testSetDefinition == null || remoteTestRun.CustomProperties.Any(p => p.PropertyNumber == testRunCustomProperty.PropertyNumber))
                    {
                        continue;
                    }
                    string value = testSetCustomProperty.CustomProperty(testSetDefinition.PropertyNumber) as string;
                    if (value == null)
                    {
                        continue;
                    }
                    RemoteArtifactCustomProperty remoteProperty = new RemoteArtifactCustomProperty();
                    remoteProperty.PropertyNumber = testRunCustomProperty.PropertyNumber;
                    switch ((CustomProperty.CustomPropertyTypeEnum)testRunCustomProperty.CustomPropertyTypeId)
                    {
                        case CustomProperty.CustomPropertyTypeEnum.Boolean:
                            remoteProperty.BooleanValue = value.FromDatabaseSerialization_Boolean();
                            break;
                        case CustomProperty.CustomPropertyTypeEnum.Integer:
                        case CustomProperty.CustomPropertyTypeEnum.List:
                        case CustomProperty.CustomPropertyTypeEnum.User:
                            remoteProperty.IntegerValue = value.FromDatabaseSerialization_Int32();
                            break;
                        case CustomProperty.CustomPropertyTypeEnum.Decimal:
                            remoteProperty.DecimalValue = value.FromDatabaseSerialization_Decimal();
                            break;
                        case CustomProperty.CustomPropertyTypeEnum.Date:
                            DateTime date;
                            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
                            {
                                remoteProperty.DateTimeValue = date;
                            }
                            break;
                        case CustomProperty.CustomPropertyTypeEnum.MultiList:
                            remoteProperty.IntegerListValue = value.FromDatabaseSerialization_List_Int32();
                            break;
                        default:
                            remoteProperty.StringValue = value;
                            break;
                    }
                    remoteTestRun.CustomProperties.Add(remoteProperty);
                }
            }
        }

        #endregion

        #region Test Runs

        /// <summary>
        /// Adds the parameter values of a test case to an automated test run: the value set for the test case in the
        /// test set, else the test set's value, else the parameter's default value
        /// </summary>
        /// <param name="remoteTestRun">The test run</param>
        /// <param name="testCaseParameters">The parameters of the test case (with their default values)</param>
        /// <param name="testSetParameters">The parameter values of the test set</param>
        /// <param name="testSetTestCaseParameters">The parameter values of the test case in the test set</param>
        public static void AddParameterValues(RemoteAutomatedTestRun remoteTestRun, List<TestCaseParameter> testCaseParameters, List<TestSetParameter> testSetParameters, List<TestSetTestCaseParameter> testSetTestCaseParameters)
        {
            if (remoteTestRun.Parameters == null)
            {
                remoteTestRun.Parameters = new List<RemoteTestSetTestCaseParameter>();
            }
            if (testCaseParameters == null)
            {
                return;
            }
            foreach (TestCaseParameter testCaseParameter in testCaseParameters)
            {
                string value = testCaseParameter.DefaultValue;
                TestSetParameter testSetParameter = (testSetParameters == null) ? null : testSetParameters.FirstOrDefault(p => p.TestCaseParameterId == testCaseParameter.TestCaseParameterId);
                if (testSetParameter != null)
                {
                    value = testSetParameter.Value;
                }
                TestSetTestCaseParameter testSetTestCaseParameter = (testSetTestCaseParameters == null) ? null : testSetTestCaseParameters.FirstOrDefault(p => p.TestCaseParameterId == testCaseParameter.TestCaseParameterId);
                if (testSetTestCaseParameter != null)
                {
                    value = testSetTestCaseParameter.Value;
                }
                if (value == null)
                {
                    continue;
                }
                RemoteTestSetTestCaseParameter remoteParameter = new RemoteTestSetTestCaseParameter();
                remoteParameter.Name = testCaseParameter.Name;
                remoteParameter.Value = value;
                remoteTestRun.Parameters.Add(remoteParameter);
            }
        }

        /// <summary>
        /// Fills in the pending test run (the header of a set of manual test runs) from the test runs being recorded
        /// </summary>
        /// <param name="testRunsPending">The pending test run</param>
        /// <param name="remoteTestRuns">The test runs</param>
        /// <param name="projectId">The project</param>
        /// <param name="userId">The user recording the runs</param>
        public static void UpdatePendingTestRun(TestRunsPending testRunsPending, List<RemoteManualTestRun> remoteTestRuns, int projectId, int userId)
        {
            testRunsPending.ProjectId = projectId;
            testRunsPending.TesterId = userId;
            testRunsPending.CreationDate = DateTime.UtcNow;
            testRunsPending.LastUpdateDate = DateTime.UtcNow;
            testRunsPending.CountNotRun = 0;
            testRunsPending.CountPassed = 0;
            testRunsPending.CountFailed = 0;
            testRunsPending.CountCaution = 0;
            testRunsPending.CountBlocked = 0;
            testRunsPending.CountNotApplicable = 0;
            testRunsPending.IsResumed = false;
            if (remoteTestRuns != null && remoteTestRuns.Count > 0)
            {
                testRunsPending.Name = remoteTestRuns[0].Name;
                testRunsPending.TestSetId = remoteTestRuns[0].TestSetId;
            }
            if (testRunsPending.TestRuns == null)
            {
                testRunsPending.TestRuns = new TrackableCollection<TestRun>();
            }
        }

        /// <summary>
        /// Adds a manual test run (with its steps) to the pending test run: a run sent back by its id is the stored run of
        /// its pending set, with its steps matched by id; others are new
        /// </summary>
        /// <param name="testRunsPending">The pending test run</param>
        /// <param name="remoteTestRun">The test run</param>
        public static void UpdateManualTestRunData(TestRunsPending testRunsPending, RemoteManualTestRun remoteTestRun)
        {
            TestRun testRun = new TestRunManager().RetrievePendingRun(testRunsPending, remoteTestRun.TestRunId) ?? new TestRun();
            testRun.Name = remoteTestRun.Name;
            testRun.TestCaseId = remoteTestRun.TestCaseId;
            testRun.TestRunTypeId = remoteTestRun.TestRunTypeId;
            if (remoteTestRun.TesterId.HasValue)
            {
                testRun.TesterId = remoteTestRun.TesterId.Value;
            }
            testRun.ExecutionStatusId = remoteTestRun.ExecutionStatusId;
            testRun.ReleaseId = remoteTestRun.ReleaseId;
            testRun.TestSetId = remoteTestRun.TestSetId;
            testRun.TestSetTestCaseId = remoteTestRun.TestSetTestCaseId;
            testRun.StartDate = remoteTestRun.StartDate;
            testRun.EndDate = remoteTestRun.EndDate;
            testRun.BuildId = remoteTestRun.BuildId;
            testRun.EstimatedDuration = remoteTestRun.EstimatedDuration;
            testRun.ActualDuration = remoteTestRun.ActualDuration;
            testRun.ConcurrencyDate = remoteTestRun.ConcurrencyDate;
            testRun.ProjectId = testRunsPending.ProjectId;
            testRun.TestRunsPendingId = (testRunsPending.TestRunsPendingId > 0) ? (int?)testRunsPending.TestRunsPendingId : null;
            if (testRun.TestRunSteps == null)
            {
                testRun.TestRunSteps = new TrackableCollection<TestRunStep>();
            }
            if (remoteTestRun.TestRunSteps != null)
            {
                foreach (RemoteTestRunStep remoteTestRunStep in remoteTestRun.TestRunSteps)
                {
                    TestRunStep testRunStep = testRun.TestRunSteps.FirstOrDefault(s => s.TestRunStepId == remoteTestRunStep.TestRunStepId)
                        ?? testRun.AddNewStep(remoteTestRunStep.Position, remoteTestRunStep.Description, remoteTestRunStep.ExpectedResult, remoteTestRunStep.SampleData);
                    testRunStep.TestStepId = remoteTestRunStep.TestStepId;
                    testRunStep.TestCaseId = remoteTestRunStep.TestCaseId;
                    testRunStep.ExecutionStatusId = remoteTestRunStep.ExecutionStatusId;
                    testRunStep.ActualResult = remoteTestRunStep.ActualResult;
                    testRunStep.ActualDuration = remoteTestRunStep.ActualDuration;
                    testRunStep.StartDate = remoteTestRunStep.StartDate;
                    testRunStep.EndDate = remoteTestRunStep.EndDate;
                }
            }
            testRun.MarkAsAdded();
            if (testRunsPending.TestRuns == null)
            {
                testRunsPending.TestRuns = new TrackableCollection<TestRun>();
            }
            testRunsPending.TestRuns.Add(testRun);
        }

        #endregion

        #region Artifacts

        /// <summary>
        /// Converts the legacy static ids (1-4) of a test case's priority into the ids of the template's priorities of that score
        /// </summary>
        public static void ConvertLegacyStaticIds(int projectTemplateId, RemoteTestCase remoteTestCase)
        {
            if (remoteTestCase.TestCasePriorityId.HasValue)
            {
                remoteTestCase.TestCasePriorityId = ConvertLegacyId("SELECT TEST_CASE_PRIORITY_ID FROM TST_TEST_CASE_PRIORITY WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND SCORE = @Score ORDER BY TEST_CASE_PRIORITY_ID", projectTemplateId, remoteTestCase.TestCasePriorityId.Value);
            }
        }

        /// <summary>
        /// Looks up the template's id for a legacy id (its score); a value outside the legacy range is kept
        /// </summary>
        private static int? ConvertLegacyId(string sql, int projectTemplateId, int legacyId)
        {
            if (legacyId < 1 || legacyId > 4)
            {
                return legacyId;
            }
            List<int> ids = ManagerBase.QueryValues<int>(sql, new { ProjectTemplateId = projectTemplateId, Score = legacyId });
            if (ids.Count == 0)
            {
                return null;
            }
            return ids[0];
        }

        /// <summary>
        /// Updates a test case from its data object
        /// </summary>
        public static void UpdateTestCaseData(int projectTemplateId, TestCase testCase, RemoteTestCase remoteTestCase)
        {
            if (remoteTestCase.TestCasePriorityId.HasValue && remoteTestCase.TestCasePriorityId >= 1 && remoteTestCase.TestCasePriorityId <= 4)
            {
                ConvertLegacyStaticIds(projectTemplateId, remoteTestCase);
            }
            if (remoteTestCase.ExecutionStatusId.HasValue)
            {
                testCase.ExecutionStatusId = remoteTestCase.ExecutionStatusId.Value;
            }
            if (remoteTestCase.AuthorId.HasValue)
            {
                testCase.AuthorId = remoteTestCase.AuthorId.Value;
            }
            testCase.OwnerId = remoteTestCase.OwnerId;
            testCase.TestCasePriorityId = remoteTestCase.TestCasePriorityId;
            testCase.TestCaseTypeId = remoteTestCase.TestCaseTypeId;
            testCase.TestCaseStatusId = remoteTestCase.TestCaseStatusId;
            testCase.TestCaseFolderId = remoteTestCase.TestCaseFolderId;
            testCase.AutomationEngineId = remoteTestCase.AutomationEngineId;
            testCase.AutomationAttachmentId = remoteTestCase.AutomationAttachmentId;
            testCase.Name = remoteTestCase.Name;
            testCase.Description = remoteTestCase.Description;
            testCase.ExecutionDate = remoteTestCase.ExecutionDate;
            testCase.EstimatedDuration = remoteTestCase.EstimatedDuration;
            testCase.ActualDuration = remoteTestCase.ActualDuration;
            testCase.ConcurrencyDate = remoteTestCase.ConcurrencyDate;
            if (remoteTestCase.ComponentIds != null)
            {
                testCase.ComponentIds = DatabaseExtensions.ToDatabaseSerialization(remoteTestCase.ComponentIds);
            }
        }

        /// <summary>
        /// Updates a test case folder from its data object
        /// </summary>
        public static void UpdateTestCaseFolderData(TestCaseFolder testCaseFolder, RemoteTestCaseFolder remoteTestCaseFolder)
        {
            testCaseFolder.Name = remoteTestCaseFolder.Name;
            testCaseFolder.Description = remoteTestCaseFolder.Description;
            testCaseFolder.ParentTestCaseFolderId = remoteTestCaseFolder.ParentTestCaseFolderId;
        }

        /// <summary>
        /// Updates a test step from its data object
        /// </summary>
        public static void UpdateTestStepData(TestStep testStep, RemoteTestStep remoteTestStep)
        {
            if (remoteTestStep.ExecutionStatusId.HasValue)
            {
                testStep.ExecutionStatusId = remoteTestStep.ExecutionStatusId.Value;
            }
            testStep.Position = remoteTestStep.Position;
            testStep.Description = remoteTestStep.Description;
            testStep.ExpectedResult = remoteTestStep.ExpectedResult;
            testStep.SampleData = remoteTestStep.SampleData;
            testStep.LinkedTestCaseId = remoteTestStep.LinkedTestCaseId;
            testStep.ConcurrencyDate = remoteTestStep.ConcurrencyDate;
        }

        /// <summary>
        /// Updates a test set from its data object
        /// </summary>
        public static void UpdateTestSetData(TestSet testSet, RemoteTestSet remoteTestSet)
        {
            testSet.TestSetStatusId = remoteTestSet.TestSetStatusId;
            if (remoteTestSet.CreatorId.HasValue)
            {
                testSet.CreatorId = remoteTestSet.CreatorId.Value;
            }
            testSet.OwnerId = remoteTestSet.OwnerId;
            testSet.ReleaseId = remoteTestSet.ReleaseId;
            testSet.AutomationHostId = remoteTestSet.AutomationHostId;
            testSet.TestRunTypeId = remoteTestSet.TestRunTypeId;
            testSet.RecurrenceId = remoteTestSet.RecurrenceId;
            testSet.Name = remoteTestSet.Name;
            testSet.Description = remoteTestSet.Description;
            testSet.PlannedDate = remoteTestSet.PlannedDate;
            testSet.TestSetFolderId = remoteTestSet.TestSetFolderId;
            testSet.IsAutoScheduled = remoteTestSet.IsAutoScheduled;
            testSet.IsDynamic = remoteTestSet.IsDynamic;
            testSet.DynamicQuery = remoteTestSet.DynamicQuery;
            testSet.TestConfigurationSetId = remoteTestSet.TestConfigurationSetId;
            testSet.BuildExecuteTimeInterval = remoteTestSet.BuildExecuteTimeInterval;
            testSet.ConcurrencyDate = remoteTestSet.ConcurrencyDate;
        }

        /// <summary>
        /// Updates a test set folder from its data object
        /// </summary>
        public static void UpdateTestSetFolderData(TestSetFolder testSetFolder, RemoteTestSetFolder remoteTestSetFolder)
        {
            testSetFolder.Name = remoteTestSetFolder.Name;
            testSetFolder.Description = remoteTestSetFolder.Description;
            testSetFolder.ParentTestSetFolderId = remoteTestSetFolder.ParentTestSetFolderId;
        }

        /// <summary>
        /// Updates a task folder from its data object
        /// </summary>
        public static void UpdateTaskFolderData(TaskFolder taskFolder, RemoteTaskFolder remoteTaskFolder)
        {
            taskFolder.Name = remoteTaskFolder.Name;
            taskFolder.ParentTaskFolderId = remoteTaskFolder.ParentTaskFolderId;
        }

        /// <summary>
        /// Updates a component from its data object
        /// </summary>
        public static void UpdateComponent(Component component, RemoteComponent remoteComponent)
        {
            component.Name = remoteComponent.Name;
            component.IsDeleted = remoteComponent.IsDeleted;
            component.IsActive = remoteComponent.IsActive;
        }

        /// <summary>
        /// Updates an automation host from its data object
        /// </summary>
        public static void UpdateAutomationHostData(AutomationHost automationHost, RemoteAutomationHost remoteAutomationHost)
        {
            automationHost.Name = remoteAutomationHost.Name;
            automationHost.Token = remoteAutomationHost.Token;
            automationHost.Description = remoteAutomationHost.Description;
            automationHost.IsActive = remoteAutomationHost.Active;
            automationHost.LastContactDate = remoteAutomationHost.LastContactDate;
            automationHost.ConcurrencyDate = remoteAutomationHost.ConcurrencyDate;
        }

        /// <summary>
        /// Updates an artifact link from its association data object
        /// </summary>
        public static void UpdateAssociationData(ArtifactLink artifactLink, RemoteAssociation remoteAssociation)
        {
            artifactLink.SourceArtifactId = remoteAssociation.SourceArtifactId;
            artifactLink.SourceArtifactTypeId = remoteAssociation.SourceArtifactTypeId;
            artifactLink.DestArtifactId = remoteAssociation.DestArtifactId;
            artifactLink.DestArtifactTypeId = remoteAssociation.DestArtifactTypeId;
            artifactLink.ArtifactLinkTypeId = remoteAssociation.ArtifactLinkTypeId;
            if (remoteAssociation.CreatorId.HasValue)
            {
                artifactLink.CreatorId = remoteAssociation.CreatorId.Value;
            }
            artifactLink.Comment = remoteAssociation.Comment;
        }

        /// <summary>
        /// Updates a data-sync system from its data object
        /// </summary>
        public static void UpdateDataSyncSystem(DataSyncSystem dataSyncSystem, RemoteDataSyncSystem remoteDataSyncSystem)
        {
            dataSyncSystem.Name = remoteDataSyncSystem.Name;
            dataSyncSystem.DisplayName = remoteDataSyncSystem.DisplayName;
            dataSyncSystem.Description = remoteDataSyncSystem.Description;
            dataSyncSystem.ConnectionString = remoteDataSyncSystem.ConnectionString;
            dataSyncSystem.TimeOffsetHours = remoteDataSyncSystem.TimeOffsetHours;
            dataSyncSystem.Custom01 = remoteDataSyncSystem.Custom01;
            dataSyncSystem.Custom02 = remoteDataSyncSystem.Custom02;
            dataSyncSystem.Custom03 = remoteDataSyncSystem.Custom03;
            dataSyncSystem.Custom04 = remoteDataSyncSystem.Custom04;
            dataSyncSystem.Custom05 = remoteDataSyncSystem.Custom05;
            dataSyncSystem.ExternalLogin = remoteDataSyncSystem.Login;
            dataSyncSystem.ExternalPassword = remoteDataSyncSystem.Password;
            dataSyncSystem.IsAutoMapUsers = remoteDataSyncSystem.AutoMapUsers;
        }

        /// <summary>
        /// Updates a user (and the user's profile) from its data object
        /// </summary>
        public static void UpdateUser(User user, RemoteUser remoteUser)
        {
            user.UserName = remoteUser.UserName;
            user.LdapDn = remoteUser.LdapDn;
            user.EmailAddress = remoteUser.EmailAddress;
            user.IsActive = remoteUser.Active;
            user.IsApproved = remoteUser.Approved;
            user.IsLocked = remoteUser.Locked;
            if (user.Profile != null)
            {
                user.Profile.FirstName = remoteUser.FirstName;
                user.Profile.LastName = remoteUser.LastName;
                user.Profile.MiddleInitial = remoteUser.MiddleInitial;
                user.Profile.Department = remoteUser.Department;
                user.Profile.IsAdmin = remoteUser.Admin;
            }
        }

        #endregion
    }
}
