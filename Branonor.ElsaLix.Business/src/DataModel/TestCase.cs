using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A test case of a project (table TST_TEST_CASE)
    /// </summary>
    public partial class TestCase : Artifact
    {
        /// <summary>
        /// The execution statuses (TST_EXECUTION_STATUS.EXECUTION_STATUS_ID), numbered as the
        /// old test case layer numbers them (Failed = 1, Passed = 2, NotRun = 3, N/A = 4, Blocked = 5, Caution = 6)
        /// </summary>
        public enum ExecutionStatusEnum
        {
            Failed = 1,
            Passed = 2,
            NotRun = 3,
            NotApplicable = 4,
            Blocked = 5,
            Caution = 6
        }

        /// <summary>
        /// The execution statuses as the test case queries use them (same numbers as ExecutionStatusEnum)
        /// </summary>
        public enum TestCaseExecutionStatusEnum
        {
            NotRun = ExecutionStatusEnum.NotRun,
            NotApplicable = ExecutionStatusEnum.NotApplicable
        }

        /// <summary>
        /// The test case statuses (TST_TEST_CASE_STATUS.TEST_CASE_STATUS_ID)
        /// </summary>
        public enum TestCaseStatusEnum
        {
            Draft = 1,
            Active = 2
        }

        /// <summary>
        /// The permissions a role can have on test cases (same numbers as the project permissions)
        /// </summary>
        public enum PermissionEnum
        {
            Edit = Project.PermissionEnum.Modify,
            View = Project.PermissionEnum.View
        }

        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status of its latest run (see ExecutionStatusEnum)</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The id of the user who wrote it</summary>
        public int AuthorId { get; set; }
        /// <summary>The id of the user who owns it</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the priority</summary>
        public int? TestCasePriorityId { get; set; }
        /// <summary>The id of the type</summary>
        public int TestCaseTypeId { get; set; }
        /// <summary>The id of the status (see TestCaseStatusEnum)</summary>
        public int TestCaseStatusId { get; set; }
        /// <summary>The id of the folder (null at the root)</summary>
        public int? TestCaseFolderId { get; set; }
        /// <summary>The id of the automation engine</summary>
        public int? AutomationEngineId { get; set; }
        /// <summary>The id of the attachment that holds the automation script</summary>
        public int? AutomationAttachmentId { get; set; }
        /// <summary>The ids of its components, serialized as a list</summary>
        public string ComponentIds { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>Does it have test steps</summary>
        public bool IsTestSteps { get; set; }
        /// <summary>Has a requirement it covers changed since</summary>
        public bool IsSuspect { get; set; }
        /// <summary>When it last ran</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The estimated duration (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The duration of its latest run (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }

        /// <summary>The steps of the test case</summary>
        public TrackableCollection<TestStep> TestSteps
        {
            get
            {
                if (testSteps == null)
                {
                    testSteps = new TrackableCollection<TestStep>();
                }
                return testSteps;
            }
            set { testSteps = value; }
        }
        private TrackableCollection<TestStep> testSteps;

        /// <summary>
        /// Returns the original values of the properties that have changed since tracking started, so that
        /// they can be put back with ApplyChanges once the changes are saved (for the notifications)
        /// </summary>
        /// <returns>The original values, by property name</returns>
        public Dictionary<string, object> ExtractChanges()
        {
            Dictionary<string, object> originalValues = new Dictionary<string, object>();
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                foreach (string propertyName in ChangeTracker.ChangedProperties)
                {
                    originalValues[propertyName] = ChangeTracker.OriginalValues[propertyName];
                }
            }
            return originalValues;
        }

        /// <summary>
        /// Puts back original values taken by ExtractChanges, so that the entity shows the changes again
        /// (the current values stay as they are)
        /// </summary>
        /// <param name="originalValues">The original values, by property name</param>
        public void ApplyChanges(Dictionary<string, object> originalValues)
        {
            if (originalValues == null)
            {
                return;
            }
            if (!ChangeTracker.ChangeTrackingEnabled)
            {
                StartTracking();
            }
            foreach (KeyValuePair<string, object> originalValue in originalValues)
            {
                ChangeTracker.OriginalValues[originalValue.Key] = originalValue.Value;
            }
        }
    }

    /// <summary>
    /// A test case with the names of its lookups (view VW_TEST_CASE_LIST)
    /// </summary>
    public partial class TestCaseView : Artifact
    {
        /// <summary>The type of the artifact the row shows</summary>
        public override ArtifactTypeEnum ArtifactType
        {
            get { return ArtifactTypeEnum.TestCase; }
        }

        /// <summary>The id of the artifact the row shows</summary>
        public override int ArtifactId
        {
            get { return TestCaseId; }
        }

        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status of its latest run</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The id of the author</summary>
        public int AuthorId { get; set; }
        /// <summary>The id of the owner</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the priority</summary>
        public int? TestCasePriorityId { get; set; }
        /// <summary>The id of the type</summary>
        public int TestCaseTypeId { get; set; }
        /// <summary>The id of the status</summary>
        public int TestCaseStatusId { get; set; }
        /// <summary>The id of the folder</summary>
        public int? TestCaseFolderId { get; set; }
        /// <summary>The id of the automation engine</summary>
        public int? AutomationEngineId { get; set; }
        /// <summary>The id of the automation script attachment</summary>
        public int? AutomationAttachmentId { get; set; }
        /// <summary>The ids of its components, serialized as a list</summary>
        public string ComponentIds { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>Does it have test steps</summary>
        public bool IsTestSteps { get; set; }
        /// <summary>Has a requirement it covers changed since</summary>
        public bool IsSuspect { get; set; }
        /// <summary>When it last ran</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The estimated duration (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The duration of its latest run (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>The full name of the author</summary>
        public string AuthorName { get; set; }
        /// <summary>The full name of the owner</summary>
        public string OwnerName { get; set; }
        /// <summary>The name of the priority</summary>
        public string TestCasePriorityName { get; set; }
        /// <summary>The name of the status</summary>
        public string TestCaseStatusName { get; set; }
        /// <summary>The name of the type</summary>
        public string TestCaseTypeName { get; set; }
        /// <summary>The name of the execution status</summary>
        public string ExecutionStatusName { get; set; }
        /// <summary>The name of the automation engine</summary>
        public string AutomationEngineName { get; set; }

        /// <summary>The type of the test case</summary>
        public TestCaseType Type { get; set; }

        /// <summary>
        /// The test case the row shows, as the entity that is changed and saved (the columns of TST_TEST_CASE),
        /// so that a view a manager returns can be taken where a test case is expected
        /// </summary>
        public static implicit operator TestCase(TestCaseView view)
        {
            return ViewConversion.ToEntity<TestCase>(view);
        }
    }

    /// <summary>
    /// A folder of test cases (table TST_TEST_CASE_FOLDER)
    /// </summary>
    public class TestCaseFolder : Entity
    {
        /// <summary>The id of the folder</summary>
        public int TestCaseFolderId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the parent folder (null at the top)</summary>
        public int? ParentTestCaseFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>When it last ran</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The estimated duration of its test cases (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The actual duration of its test cases (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>The number of its test cases that are blocked</summary>
        public int CountBlocked { get; set; }
        /// <summary>The number of its test cases with caution</summary>
        public int CountCaution { get; set; }
        /// <summary>The number of its test cases that failed</summary>
        public int CountFailed { get; set; }
        /// <summary>The number of its test cases that are N/A</summary>
        public int CountNotApplicable { get; set; }
        /// <summary>The number of its test cases not run</summary>
        public int CountNotRun { get; set; }
        /// <summary>The number of its test cases that passed</summary>
        public int CountPassed { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
    }

    /// <summary>
    /// A test case folder with its place in the folder tree (view VW_TEST_CASE_FOLDER_HIERARCHY)
    /// </summary>
    public class TestCaseFolderHierarchyView : Entity
    {
        /// <summary>The id of the folder</summary>
        public int TestCaseFolderId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the parent folder</summary>
        public int? ParentTestCaseFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The position in the tree (three letters a level)</summary>
        public string IndentLevel { get; set; }
    }

    /// <summary>
    /// A test case folder with the execution data of its test cases in one release (view VW_TEST_CASE_FOLDER_RELEASE_LIST)
    /// </summary>
    public class TestCaseFolderReleaseView : Entity
    {
        /// <summary>The id of the folder</summary>
        public int TestCaseFolderId { get; set; }
        /// <summary>The id of the release</summary>
        public int ReleaseId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the parent folder</summary>
        public int? ParentTestCaseFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>When its test cases last ran in the release</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The estimated duration of its test cases (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The actual duration of its test cases in the release (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>The number of its test cases that passed in the release</summary>
        public int CountPassed { get; set; }
        /// <summary>The number of its test cases that failed in the release</summary>
        public int CountFailed { get; set; }
        /// <summary>The number of its test cases with caution in the release</summary>
        public int CountCaution { get; set; }
        /// <summary>The number of its test cases that are blocked in the release</summary>
        public int CountBlocked { get; set; }
        /// <summary>The number of its test cases not run in the release</summary>
        public int CountNotRun { get; set; }
        /// <summary>The number of its test cases that are N/A in the release</summary>
        public int CountNotApplicable { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
    }

    /// <summary>
    /// Turns the row of a view into the entity of its table: the properties of the same name are copied, and the
    /// entity starts tracking its changes
    /// </summary>
    internal static class ViewConversion
    {
        /// <summary>Copies the view into a new entity (null stays null)</summary>
        public static T ToEntity<T>(object view) where T : Entity, new()
        {
            if (view == null)
            {
                return null;
            }
            T entity = new T();
            foreach (System.Reflection.PropertyInfo property in typeof(T).GetProperties())
            {
                if (!property.CanWrite || !Entity.IsSimple(property.PropertyType))
                {
                    continue;
                }
                System.Reflection.PropertyInfo source = view.GetType().GetProperty(property.Name);
                if (source != null && source.CanRead && property.PropertyType.IsAssignableFrom(source.PropertyType))
                {
                    property.SetValue(entity, source.GetValue(view, null), null);
                }
            }
            entity.AcceptChanges();
            entity.StartTracking();
            return entity;
        }
    }

    /// <summary>
    /// A parameter of a test case (table TST_TEST_CASE_PARAMETER)
    /// </summary>
    public class TestCaseParameter : Entity
    {
        /// <summary>The id of the parameter</summary>
        public int TestCaseParameterId { get; set; }
        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The value used when none is given</summary>
        public string DefaultValue { get; set; }
    }

    /// <summary>
    /// The value a link step gives a parameter of the test case it calls
    /// (table TST_TEST_STEP_PARAMETER, read through VW_TEST_STEP_PARAMETER_LIST)
    /// </summary>
    public class TestStepParameter : Entity
    {
        /// <summary>The id of the link step</summary>
        public int TestStepId { get; set; }
        /// <summary>The id of the test case parameter</summary>
        public int TestCaseParameterId { get; set; }
        /// <summary>The name of the parameter</summary>
        public string Name { get; set; }
        /// <summary>The value</summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// A test case priority of a project template (table TST_TEST_CASE_PRIORITY)
    /// </summary>
    public class TestCasePriority : Entity
    {
        /// <summary>The id</summary>
        public int TestCasePriorityId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The colour (hex, without #)</summary>
        public string Color { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The score (1 = highest)</summary>
        public int Score { get; set; }
    }

    /// <summary>
    /// A test case with its execution data for one release (view VW_TEST_CASE_RELEASE_LIST)
    /// </summary>
    public class TestCaseReleaseView : Entity
    {
        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The id of the release</summary>
        public int ReleaseId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status of its latest run in the release</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The id of the author</summary>
        public int AuthorId { get; set; }
        /// <summary>The id of the owner</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the priority</summary>
        public int? TestCasePriorityId { get; set; }
        /// <summary>The id of the type</summary>
        public int TestCaseTypeId { get; set; }
        /// <summary>The id of the status</summary>
        public int TestCaseStatusId { get; set; }
        /// <summary>The id of the folder</summary>
        public int? TestCaseFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>When it last ran in the release</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The estimated duration (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The duration of its latest run in the release (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The name of the execution status</summary>
        public string ExecutionStatusName { get; set; }
    }

    /// <summary>
    /// A test case status (table TST_TEST_CASE_STATUS)
    /// </summary>
    public class TestCaseStatus : Entity
    {
        /// <summary>The id (see TestCase.TestCaseStatusEnum)</summary>
        public int TestCaseStatusId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// A test case type of a project template (table TST_TEST_CASE_TYPE)
    /// </summary>
    public class TestCaseType : Entity
    {
        /// <summary>The id</summary>
        public int TestCaseTypeId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The id of the workflow used by the type</summary>
        public int? WorkflowId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>Is it the default type</summary>
        public bool IsDefault { get; set; }
        /// <summary>Are test cases of the type run as exploratory tests</summary>
        public bool IsExploratory { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// A step of a test case (table TST_TEST_STEP)
    /// </summary>
    public partial class TestStep : Artifact
    {
        /// <summary>The id of the step</summary>
        public int TestStepId { get; set; }
        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The id of the status of its latest run</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The position in the test case</summary>
        public int Position { get; set; }
        /// <summary>What to do</summary>
        public string Description { get; set; }
        /// <summary>What should happen</summary>
        public string ExpectedResult { get; set; }
        /// <summary>The data to use</summary>
        public string SampleData { get; set; }
        /// <summary>The id of the test case the step calls (a link step)</summary>
        public int? LinkedTestCaseId { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }

        /// <summary>The test case of the step</summary>
        public TestCase TestCase { get; set; }
    }

    /// <summary>
    /// A test step with the names of its lookups (view VW_TEST_STEP_LIST)
    /// </summary>
    public partial class TestStepView : Artifact
    {
        /// <summary>The type of the artifact the row shows</summary>
        public override ArtifactTypeEnum ArtifactType
        {
            get { return ArtifactTypeEnum.TestStep; }
        }

        /// <summary>The id of the artifact the row shows</summary>
        public override int ArtifactId
        {
            get { return TestStepId; }
        }

        /// <summary>The id of the step</summary>
        public int TestStepId { get; set; }
        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The id of the project (of the test case)</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status of its latest run</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The position in the test case</summary>
        public int Position { get; set; }
        /// <summary>What to do</summary>
        public string Description { get; set; }
        /// <summary>What should happen</summary>
        public string ExpectedResult { get; set; }
        /// <summary>The data to use</summary>
        public string SampleData { get; set; }
        /// <summary>The id of the linked test case</summary>
        public int? LinkedTestCaseId { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>The name of the execution status</summary>
        public string ExecutionStatusName { get; set; }
        /// <summary>The name of the linked test case</summary>
        public string LinkedTestCaseName { get; set; }
    }
}
