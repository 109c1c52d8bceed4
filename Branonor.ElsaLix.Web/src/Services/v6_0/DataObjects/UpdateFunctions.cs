using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v6_0.DataObjects
{
    /// <summary>
    /// Copies the values of the v6.0 service data objects sent by the clients onto the DataModel entities
    /// </summary>
    /// <remarks>
    /// A member marked [ReadOnly] is filled by the server and never copied back; nor are the project and
    /// artifact type of an artifact (an artifact does not change project through an update), nor the dates the
    /// server keeps (creation, last update; the concurrency date is copied, it detects concurrent changes), nor a missing
    /// (null) value for an entity property that cannot hold one (e.g. the id of a new artifact)
    /// </remarks>
    public static class UpdateFunctions
    {
        /// <summary>The members that an update never copies onto the entity</summary>
        private static readonly string[] neverCopied = { "ProjectId", "ArtifactTypeId", "CustomProperties", "CreationDate", "LastUpdateDate" };

        /// <summary>
        /// Copies the members of a data object onto the entity properties of the same name (or 'Is' + name for flags)
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <param name="remoteObject">The data object</param>
        internal static void CopyMembersToEntity(object entity, object remoteObject)
        {
            if (entity == null || remoteObject == null)
            {
                return;
            }
            Type entityType = entity.GetType();
            foreach (MemberInfo member in remoteObject.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                object value;
                FieldInfo field = member as FieldInfo;
                PropertyInfo remoteProperty = member as PropertyInfo;
                if (field != null)
                {
                    value = field.GetValue(remoteObject);
                }
                else if (remoteProperty != null && remoteProperty.CanRead && remoteProperty.GetIndexParameters().Length == 0)
                {
                    value = remoteProperty.GetValue(remoteObject, null);
                }
                else
                {
                    continue;
                }
                if (member.IsDefined(typeof(ReadOnlyAttribute), true) || Array.IndexOf(neverCopied, member.Name) >= 0)
                {
                    continue;
                }

                PropertyInfo property = entityType.GetProperty(member.Name, BindingFlags.Public | BindingFlags.Instance)
                    ?? entityType.GetProperty("Is" + member.Name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanWrite || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                object converted;
                if (TryConvert(value, property.PropertyType, out converted))
                {
                    //A date sent back in JSON carries whole milliseconds only: the concurrency date the entity was
                    //read with stays when the one sent back is the same to the millisecond
                    if (member.Name == "ConcurrencyDate" && converted is DateTime && property.GetValue(entity, null) is DateTime)
                    {
                        DateTime current = (DateTime)property.GetValue(entity, null);
                        if (Math.Abs((current - (DateTime)converted).TotalMilliseconds) < 1)
                        {
                            continue;
                        }
                    }
                    property.SetValue(entity, converted, null);
                }
            }
        }

        private static bool TryConvert(object value, Type targetType, out object converted)
        {
            converted = null;
            Type underlying = Nullable.GetUnderlyingType(targetType);
            Type plainTarget = underlying ?? targetType;
            if (value == null)
            {
                return (underlying != null) || !targetType.IsValueType;
            }
            Type valueType = value.GetType();
            if (plainTarget.IsAssignableFrom(valueType))
            {
                converted = value;
                return true;
            }
            if (plainTarget.IsEnum && valueType == typeof(int))
            {
                converted = Enum.ToObject(plainTarget, value);
                return true;
            }
            if (plainTarget == typeof(int) && valueType.IsEnum)
            {
                converted = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                return true;
            }
            return false;
        }

        #region Custom Properties

        /// <summary>
        /// Copies the custom property values sent with a data object onto the artifact's custom property values
        /// (made when the artifact has none yet), and checks them against their definitions
        /// </summary>
        /// <param name="artifactCustomProperty">The artifact's values (null: new ones are made)</param>
        /// <param name="remoteArtifact">The data object</param>
        /// <param name="projectId">The project of the artifact</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="projectTemplateId">The template of the project (where the definitions are)</param>
        /// <returns>The message of each value that is not valid (field name: message); empty if all are valid</returns>
        public static Dictionary<string, string> UpdateCustomPropertyData(ref ArtifactCustomProperty artifactCustomProperty, RemoteArtifact remoteArtifact, int? projectId, Artifact.ArtifactTypeEnum artifactType, int artifactId, int projectTemplateId)
        {
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> definitions = (artifactCustomProperty != null && artifactCustomProperty.CustomPropertyDefinitions != null && artifactCustomProperty.CustomPropertyDefinitions.Count > 0)
                ? artifactCustomProperty.CustomPropertyDefinitions
                : customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, artifactType, false);
            if (artifactCustomProperty == null)
            {
                artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId ?? remoteArtifact.ProjectId, artifactType, artifactId, definitions);
            }
            else
            {
                artifactCustomProperty.CustomPropertyDefinitions = definitions;
            }

            if (remoteArtifact.CustomProperties != null)
            {
                foreach (RemoteArtifactCustomProperty remoteValue in remoteArtifact.CustomProperties)
                {
                    if (remoteValue == null)
                    {
                        continue;
                    }
                    CustomProperty definition = definitions.FirstOrDefault(d => d.PropertyNumber == remoteValue.PropertyNumber && !d.IsDeleted);
                    if (definition == null)
                    {
                        continue;
                    }
                    artifactCustomProperty.SetCustomProperty(definition.PropertyNumber, ValueOf(remoteValue, (CustomProperty.CustomPropertyTypeEnum)definition.CustomPropertyTypeId));
                }
            }

            return customPropertyManager.CustomProperty_Check(definitions, artifactCustomProperty) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// The value of a custom property sent by a client, from the member of its type
        /// </summary>
        private static object ValueOf(RemoteArtifactCustomProperty remoteValue, CustomProperty.CustomPropertyTypeEnum type)
        {
            switch (type)
            {
                case CustomProperty.CustomPropertyTypeEnum.Text:
                    return remoteValue.StringValue;
                case CustomProperty.CustomPropertyTypeEnum.Integer:
                case CustomProperty.CustomPropertyTypeEnum.List:
                case CustomProperty.CustomPropertyTypeEnum.User:
                    return remoteValue.IntegerValue;
                case CustomProperty.CustomPropertyTypeEnum.Decimal:
                    return remoteValue.DecimalValue;
                case CustomProperty.CustomPropertyTypeEnum.Boolean:
                    return remoteValue.BooleanValue;
                case CustomProperty.CustomPropertyTypeEnum.Date:
                    return remoteValue.DateTimeValue;
                case CustomProperty.CustomPropertyTypeEnum.MultiList:
                case CustomProperty.CustomPropertyTypeEnum.IntegerList:
                    return (remoteValue.IntegerListValue == null || remoteValue.IntegerListValue.Count == 0) ? null : remoteValue.IntegerListValue;
                default:
                    return remoteValue.StringValue;
            }
        }

        #endregion

        #region Artifacts

        /// <summary>Copies a requirement sent by a client onto its entity</summary>
        public static void UpdateRequirementData(Requirement requirement, RemoteRequirement remoteRequirement)
        {
            CopyMembersToEntity(requirement, remoteRequirement);
            //The status is StatusId on the data object and RequirementStatusId on the entity
            if (remoteRequirement.StatusId.HasValue)
            {
                requirement.RequirementStatusId = remoteRequirement.StatusId.Value;
            }
        }

        /// <summary>Copies a release sent by a client onto its entity</summary>
        public static void UpdateReleaseData(Release release, RemoteRelease remoteRelease)
        {
            CopyMembersToEntity(release, remoteRelease);
        }

        /// <summary>Copies a test case sent by a client onto its entity</summary>
        public static void UpdateTestCaseData(TestCase testCase, RemoteTestCase remoteTestCase)
        {
            CopyMembersToEntity(testCase, remoteTestCase);
        }

        /// <summary>Copies a test step sent by a client onto its entity</summary>
        public static void UpdateTestStepData(TestStep testStep, RemoteTestStep remoteTestStep)
        {
            CopyMembersToEntity(testStep, remoteTestStep);
        }

        /// <summary>Copies a test set sent by a client onto its entity</summary>
        public static void UpdateTestSetData(TestSet testSet, RemoteTestSet remoteTestSet)
        {
            CopyMembersToEntity(testSet, remoteTestSet);
        }

        /// <summary>Copies an incident sent by a client onto its entity</summary>
        public static void UpdateIncidentData(Incident incident, RemoteIncident remoteIncident)
        {
            CopyMembersToEntity(incident, remoteIncident);
        }

        /// <summary>Copies a task sent by a client onto its entity</summary>
        public static void UpdateTaskData(Task task, RemoteTask remoteTask)
        {
            CopyMembersToEntity(task, remoteTask);
        }

        /// <summary>Copies an automation host sent by a client onto its entity</summary>
        public static void UpdateAutomationHostData(AutomationHost automationHost, RemoteAutomationHost remoteAutomationHost)
        {
            CopyMembersToEntity(automationHost, remoteAutomationHost);
        }

        #endregion

        #region Automated test runs

        /// <summary>
        /// Gives an automated test run to be executed the values of its test case's parameters: the value set on the
        /// test case in the test set, else the value set on the test set, else the parameter's default value
        /// </summary>
        /// <param name="remoteTestRun">The test run to be executed</param>
        /// <param name="testCaseParameters">The parameters of the test case</param>
        /// <param name="testSetParameters">The parameter values of the test set (may be null)</param>
        /// <param name="testSetTestCaseParameters">The parameter values of the test case in the test set (may be null)</param>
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
                if (testSetParameter != null && testSetParameter.Value != null)
                {
                    value = testSetParameter.Value;
                }
                TestSetTestCaseParameter testSetTestCaseParameter = (testSetTestCaseParameters == null) ? null : testSetTestCaseParameters.FirstOrDefault(p => p.TestCaseParameterId == testCaseParameter.TestCaseParameterId);
                if (testSetTestCaseParameter != null && testSetTestCaseParameter.Value != null)
                {
                    value = testSetTestCaseParameter.Value;
                }
                if (value == null)
                {
                    continue;
                }
                RemoteTestSetTestCaseParameter remoteParameter = new RemoteTestSetTestCaseParameter();
                remoteParameter.TestSetTestCaseId = remoteTestRun.TestSetTestCaseId ?? 0;
                remoteParameter.TestCaseParameterId = testCaseParameter.TestCaseParameterId;
                remoteParameter.Name = testCaseParameter.Name;
                remoteParameter.Value = value;
                remoteTestRun.Parameters.Add(remoteParameter);
            }
        }

        /// <summary>
        /// Gives the automated test runs made from a test set the values of the test set's custom properties, for
        /// each test run custom property that has the name and type of a test set one
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="projectTemplateId">The template of the project</param>
        /// <param name="testSetId">The test set</param>
        /// <param name="remoteTestRuns">The test runs made from the test set</param>
        public static void AddCustomPropertyValuesToAutomatedTestRun(int projectId, int projectTemplateId, int testSetId, List<RemoteAutomatedTestRun> remoteTestRuns)
        {
            if (remoteTestRuns == null || remoteTestRuns.Count == 0)
            {
                return;
            }
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty testSetValues = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testSetId, Artifact.ArtifactTypeEnum.TestSet, true);
            if (testSetValues == null)
            {
                return;
            }
            List<CustomProperty> testRunDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false);
            List<RemoteArtifactCustomProperty> values = new List<RemoteArtifactCustomProperty>();
            foreach (CustomProperty testRunDefinition in testRunDefinitions)
            {
                CustomProperty testSetDefinition = testSetValues.CustomPropertyDefinitions.FirstOrDefault(d => !d.IsDeleted && d.Name == testRunDefinition.Name && d.CustomPropertyTypeId == testRunDefinition.CustomPropertyTypeId);
                if (testSetDefinition == null)
                {
                    continue;
                }
                RemoteArtifact holder = new RemoteArtifact();
                PopulationFunctions.PopulateCustomProperties(holder, testSetValues, new List<CustomProperty> { testSetDefinition });
                foreach (RemoteArtifactCustomProperty value in holder.CustomProperties)
                {
                    value.PropertyNumber = testRunDefinition.PropertyNumber;
                    value.Definition = new RemoteCustomProperty();
                    PopulationFunctions.PopulateCustomProperty(value.Definition, testRunDefinition);
                    values.Add(value);
                }
            }
            foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
            {
                remoteTestRun.CustomProperties = new List<RemoteArtifactCustomProperty>(values);
            }
        }

        #endregion

        #region Manual test runs

        /// <summary>
        /// Fills a new pending test run set from the manual test runs sent by a client: the set's project, tester and
        /// name, and one test run (with its steps) for each run sent, in the order sent; a run sent back by its id is the
        /// stored run of its pending set, with its steps
        /// </summary>
        /// <param name="testRunsPending">The new pending set</param>
        /// <param name="remoteTestRuns">The manual test runs</param>
        /// <param name="projectId">The project</param>
        /// <param name="userId">The user executing the runs (the tester unless a run names one)</param>
        public static void UpdatePendingTestRun(TestRunsPending testRunsPending, List<RemoteManualTestRun> remoteTestRuns, int projectId, int userId)
        {
            DateTime now = DateTime.UtcNow;
            testRunsPending.ProjectId = projectId;
            testRunsPending.TesterId = userId;
            testRunsPending.CreationDate = now;
            testRunsPending.LastUpdateDate = now;
            if (remoteTestRuns == null || remoteTestRuns.Count == 0)
            {
                return;
            }
            testRunsPending.TestSetId = remoteTestRuns[0].TestSetId;
            testRunsPending.Name = remoteTestRuns[0].Name;
            foreach (RemoteManualTestRun remoteTestRun in remoteTestRuns)
            {
                TestRun testRun = new TestRunManager().RetrievePendingRun(testRunsPending, remoteTestRun.TestRunId) ?? new TestRun();
                testRun.ProjectId = projectId;
                testRun.TesterId = userId;
                testRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Manual;
                testRun.ConcurrencyDate = now;
                CopyRunData(testRun, remoteTestRun);
                testRun.MarkAsAdded();
                testRunsPending.TestRuns.Add(testRun);
            }
        }

        /// <summary>
        /// Copies a manual test run sent by a client (and its steps) onto its run in the pending set: the run of the
        /// same id, or else the run made from it by <see cref="UpdatePendingTestRun"/> (same test case, test set entry and start)
        /// </summary>
        /// <param name="testRunsPending">The pending set</param>
        /// <param name="remoteTestRun">The manual test run</param>
        public static void UpdateManualTestRunData(TestRunsPending testRunsPending, RemoteManualTestRun remoteTestRun)
        {
            TestRun testRun = null;
            if (remoteTestRun.TestRunId.HasValue && remoteTestRun.TestRunId.Value > 0)
            {
                testRun = testRunsPending.TestRuns.FirstOrDefault(r => r.TestRunId == remoteTestRun.TestRunId.Value);
            }
            if (testRun == null)
            {
                testRun = testRunsPending.TestRuns.FirstOrDefault(r => r.TestCaseId == remoteTestRun.TestCaseId && r.TestSetTestCaseId == remoteTestRun.TestSetTestCaseId && r.StartDate == remoteTestRun.StartDate);
            }
            if (testRun == null)
            {
                return;
            }
            CopyRunData(testRun, remoteTestRun);
        }

        /// <summary>
        /// Copies the values of a manual test run and its steps (matched by id, else by position; new steps added)
        /// </summary>
        private static void CopyRunData(TestRun testRun, RemoteManualTestRun remoteTestRun)
        {
            int? tester = remoteTestRun.TesterId;
            TrackableCollection<TestRunStep> testRunSteps = testRun.TestRunSteps;
            CopyMembersToEntity(testRun, remoteTestRun);
            testRun.TestRunSteps = testRunSteps;
            if (tester.HasValue)
            {
                testRun.TesterId = tester.Value;
            }
            if (remoteTestRun.TestRunSteps == null)
            {
                return;
            }
            foreach (RemoteTestRunStep remoteStep in remoteTestRun.TestRunSteps)
            {
                TestRunStep testRunStep = null;
                if (remoteStep.TestRunStepId.HasValue && remoteStep.TestRunStepId.Value > 0)
                {
                    testRunStep = testRun.TestRunSteps.FirstOrDefault(s => s.TestRunStepId == remoteStep.TestRunStepId.Value);
                }
                if (testRunStep == null)
                {
                    testRunStep = testRun.TestRunSteps.FirstOrDefault(s => s.Position == remoteStep.Position);
                }
                if (testRunStep == null)
                {
                    testRunStep = testRun.AddNewStep(remoteStep.Position, remoteStep.Description, remoteStep.ExpectedResult, remoteStep.SampleData);
                }
                int testRunStepId = testRunStep.TestRunStepId;
                int testRunId = testRunStep.TestRunId;
                CopyMembersToEntity(testRunStep, remoteStep);
                testRunStep.TestRunStepId = testRunStepId;
                testRunStep.TestRunId = testRunId;
            }
        }

        #endregion

        #region Folders and other objects

        /// <summary>Copies a test case folder sent by a client onto its entity</summary>
        public static void UpdateTestCaseFolderData(TestCaseFolder testCaseFolder, RemoteTestCaseFolder remoteTestCaseFolder)
        {
            CopyMembersToEntity(testCaseFolder, remoteTestCaseFolder);
        }

        /// <summary>Copies a test set folder sent by a client onto its entity</summary>
        public static void UpdateTestSetFolderData(TestSetFolder testSetFolder, RemoteTestSetFolder remoteTestSetFolder)
        {
            CopyMembersToEntity(testSetFolder, remoteTestSetFolder);
        }

        /// <summary>Copies a task folder sent by a client onto its entity</summary>
        public static void UpdateTaskFolderData(TaskFolder taskFolder, RemoteTaskFolder remoteTaskFolder)
        {
            CopyMembersToEntity(taskFolder, remoteTaskFolder);
        }

        /// <summary>
        /// Copies an association sent by a client onto its link: its type and comment (the artifacts it links stay)
        /// </summary>
        public static void UpdateAssociationData(ArtifactLink artifactLink, RemoteAssociation remoteAssociation)
        {
            artifactLink.ArtifactLinkTypeId = remoteAssociation.ArtifactLinkTypeId;
            artifactLink.Comment = remoteAssociation.Comment;
        }

        /// <summary>Copies a project sent by a client onto its entity</summary>
        public static void UpdateProject(Project project, RemoteProject remoteProject)
        {
            CopyMembersToEntity(project, remoteProject);
        }

        /// <summary>Copies a project template sent by a client onto its entity</summary>
        public static void UpdateProjectTemplate(ProjectTemplate projectTemplate, RemoteProjectTemplate remoteProjectTemplate)
        {
            CopyMembersToEntity(projectTemplate, remoteProjectTemplate);
        }

        /// <summary>Copies a component sent by a client onto its entity</summary>
        public static void UpdateComponent(Component component, RemoteComponent remoteComponent)
        {
            CopyMembersToEntity(component, remoteComponent);
        }

        /// <summary>Copies a data-sync system sent by a client onto its entity</summary>
        public static void UpdateDataSyncSystem(DataSyncSystem dataSyncSystem, RemoteDataSyncSystem remoteDataSyncSystem)
        {
            CopyMembersToEntity(dataSyncSystem, remoteDataSyncSystem);
        }

        /// <summary>Copies a user sent by a client onto the user and their profile (the API key and the password are not changed here)</summary>
        public static void UpdateUser(User user, RemoteUser remoteUser)
        {
            string rssToken = user.RssToken;
            CopyMembersToEntity(user, remoteUser);
            user.RssToken = rssToken;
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
