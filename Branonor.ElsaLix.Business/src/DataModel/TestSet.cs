using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A test set of a project (table TST_TEST_SET)
    /// </summary>
    public partial class TestSet : Artifact
    {
        /// <summary>
        /// The test set statuses (TST_TEST_SET_STATUS.TEST_SET_STATUS_ID), numbered as the old test set layer numbers them
        /// </summary>
        public enum TestSetStatusEnum
        {
            NotStarted = 1,
            InProgress = 2,
            Completed = 3,
            Blocked = 4,
            Deferred = 5
        }

        /// <summary>
        /// How often a test set recurs (TST_TEST_SET.RECURRENCE_ID); the code names no recurrence
        /// </summary>
        public enum RecurrenceEnum
        {
        }

        /// <summary>
        /// The types of run a test set makes (same numbers as TestRun.TestRunTypeEnum)
        /// </summary>
        public enum TestRunTypeEnum
        {
            Manual = DataModel.TestRunTypeEnum.Manual,
            Automated = DataModel.TestRunTypeEnum.Automated
        }

        /// <summary>The id of the test set</summary>
        public int TestSetId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the folder (null at the root)</summary>
        public int? TestSetFolderId { get; set; }
        /// <summary>The id of the release it is run against</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the status (see TestSetStatusEnum)</summary>
        public int TestSetStatusId { get; set; }
        /// <summary>The id of the user who created it</summary>
        public int CreatorId { get; set; }
        /// <summary>The id of the user who owns it</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the automation host that runs it</summary>
        public int? AutomationHostId { get; set; }
        /// <summary>The type of run (see TestRunTypeEnum)</summary>
        public int? TestRunTypeId { get; set; }
        /// <summary>How often it recurs</summary>
        public int? RecurrenceId { get; set; }
        /// <summary>The id of the test configuration set it runs with</summary>
        public int? TestConfigurationSetId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>Is it scheduled automatically after a build</summary>
        public bool IsAutoScheduled { get; set; }
        /// <summary>Are its test cases chosen by a query</summary>
        public bool IsDynamic { get; set; }
        /// <summary>The query that chooses its test cases</summary>
        public string DynamicQuery { get; set; }
        /// <summary>The seconds after a build at which it runs</summary>
        public int? BuildExecuteTimeInterval { get; set; }
        /// <summary>When it is planned to run</summary>
        public DateTime? PlannedDate { get; set; }
        /// <summary>When it last ran</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The estimated duration (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The actual duration (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>The number of its test cases that passed</summary>
        public int CountPassed { get; set; }
        /// <summary>The number of its test cases that failed</summary>
        public int CountFailed { get; set; }
        /// <summary>The number of its test cases with caution</summary>
        public int CountCaution { get; set; }
        /// <summary>The number of its test cases that are blocked</summary>
        public int CountBlocked { get; set; }
        /// <summary>The number of its test cases not run</summary>
        public int CountNotRun { get; set; }
        /// <summary>The number of its test cases that are N/A</summary>
        public int CountNotApplicable { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
    }

    /// <summary>
    /// A test set with the names of its lookups (view VW_TEST_SET_LIST)
    /// </summary>
    public partial class TestSetView : Artifact
    {
        /// <summary>The type of the artifact the row shows</summary>
        public override ArtifactTypeEnum ArtifactType
        {
            get { return ArtifactTypeEnum.TestSet; }
        }

        /// <summary>The id of the artifact the row shows</summary>
        public override int ArtifactId
        {
            get { return TestSetId; }
        }

        /// <summary>The id of the test set</summary>
        public int TestSetId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the folder</summary>
        public int? TestSetFolderId { get; set; }
        /// <summary>The id of the release</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the status</summary>
        public int TestSetStatusId { get; set; }
        /// <summary>The id of the creator</summary>
        public int CreatorId { get; set; }
        /// <summary>The id of the owner</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the automation host</summary>
        public int? AutomationHostId { get; set; }
        /// <summary>The type of run</summary>
        public int? TestRunTypeId { get; set; }
        /// <summary>How often it recurs</summary>
        public int? RecurrenceId { get; set; }
        /// <summary>The id of the test configuration set</summary>
        public int? TestConfigurationSetId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>Is it scheduled automatically after a build</summary>
        public bool IsAutoScheduled { get; set; }
        /// <summary>Are its test cases chosen by a query</summary>
        public bool IsDynamic { get; set; }
        /// <summary>The query that chooses its test cases</summary>
        public string DynamicQuery { get; set; }
        /// <summary>The seconds after a build at which it runs</summary>
        public int? BuildExecuteTimeInterval { get; set; }
        /// <summary>When it is planned to run</summary>
        public DateTime? PlannedDate { get; set; }
        /// <summary>When it last ran</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The estimated duration (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The actual duration (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>The number of its test cases that passed</summary>
        public int CountPassed { get; set; }
        /// <summary>The number of its test cases that failed</summary>
        public int CountFailed { get; set; }
        /// <summary>The number of its test cases with caution</summary>
        public int CountCaution { get; set; }
        /// <summary>The number of its test cases that are blocked</summary>
        public int CountBlocked { get; set; }
        /// <summary>The number of its test cases not run</summary>
        public int CountNotRun { get; set; }
        /// <summary>The number of its test cases that are N/A</summary>
        public int CountNotApplicable { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>The name of the status</summary>
        public string TestSetStatusName { get; set; }
        /// <summary>The full name of the creator</summary>
        public string CreatorName { get; set; }
        /// <summary>The full name of the owner</summary>
        public string OwnerName { get; set; }
        /// <summary>The version number of the release</summary>
        public string ReleaseVersionNumber { get; set; }
        /// <summary>The name of the automation host</summary>
        public string AutomationHostName { get; set; }

        /// <summary>
        /// The test set the row shows, as the entity that is changed and saved (the columns of TST_TEST_SET), so
        /// that a view a manager returns can be taken where a test set is expected
        /// </summary>
        public static implicit operator TestSet(TestSetView view)
        {
            return ViewConversion.ToEntity<TestSet>(view);
        }
    }

    /// <summary>
    /// A folder of test sets (table TST_TEST_SET_FOLDER)
    /// </summary>
    public class TestSetFolder : Entity
    {
        /// <summary>The id of the folder</summary>
        public int TestSetFolderId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the parent folder (null at the top)</summary>
        public int? ParentTestSetFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>When its test sets last ran</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The estimated duration of its test sets (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The actual duration of its test sets (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>The number of test cases in it that are blocked</summary>
        public int CountBlocked { get; set; }
        /// <summary>The number of test cases in it with caution</summary>
        public int CountCaution { get; set; }
        /// <summary>The number of test cases in it that failed</summary>
        public int CountFailed { get; set; }
        /// <summary>The number of test cases in it that are N/A</summary>
        public int CountNotApplicable { get; set; }
        /// <summary>The number of test cases in it not run</summary>
        public int CountNotRun { get; set; }
        /// <summary>The number of test cases in it that passed</summary>
        public int CountPassed { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
    }

    /// <summary>
    /// A test set folder with its place in the folder tree (view VW_TEST_SET_FOLDER_HIERARCHY)
    /// </summary>
    public class TestSetFolderHierarchyView : Entity
    {
        /// <summary>The id of the folder</summary>
        public int TestSetFolderId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the parent folder</summary>
        public int? ParentTestSetFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The position in the tree (three letters a level)</summary>
        public string IndentLevel { get; set; }
    }

    /// <summary>
    /// A test set folder with the execution data of one release (view VW_TEST_SET_FOLDER_RELEASE_LIST)
    /// </summary>
    public class TestSetFolderReleaseView : Entity
    {
        /// <summary>The id of the folder</summary>
        public int TestSetFolderId { get; set; }
        /// <summary>The id of the release</summary>
        public int ReleaseId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the parent folder</summary>
        public int? ParentTestSetFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>When its test sets last ran in the release</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The number of test cases in it that passed in the release</summary>
        public int CountPassed { get; set; }
        /// <summary>The number of test cases in it that failed in the release</summary>
        public int CountFailed { get; set; }
        /// <summary>The number of test cases in it with caution in the release</summary>
        public int CountCaution { get; set; }
        /// <summary>The number of test cases in it that are blocked in the release</summary>
        public int CountBlocked { get; set; }
        /// <summary>The number of test cases in it not run in the release</summary>
        public int CountNotRun { get; set; }
        /// <summary>The number of test cases in it that are N/A in the release</summary>
        public int CountNotApplicable { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
    }

    /// <summary>
    /// A test set with the execution data of one release (view VW_TEST_SET_RELEASE_LIST)
    /// </summary>
    public class TestSetReleaseView : Entity
    {
        /// <summary>The id of the test set</summary>
        public int TestSetId { get; set; }
        /// <summary>The id of the release the data is for</summary>
        public int ReleaseId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the folder</summary>
        public int? TestSetFolderId { get; set; }
        /// <summary>The id of the status</summary>
        public int TestSetStatusId { get; set; }
        /// <summary>The id of the owner</summary>
        public int? OwnerId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>When it is planned to run</summary>
        public DateTime? PlannedDate { get; set; }
        /// <summary>When it last ran in the release</summary>
        public DateTime? ExecutionDate { get; set; }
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
    /// The value a test set gives a parameter of its test cases (table TST_TEST_SET_PARAMETER, read through VW_TEST_SET_PARAMETER_LIST)
    /// </summary>
    public class TestSetParameter : Entity
    {
        /// <summary>The id of the test set</summary>
        public int TestSetId { get; set; }
        /// <summary>The id of the test case parameter</summary>
        public int TestCaseParameterId { get; set; }
        /// <summary>The name of the parameter</summary>
        public string Name { get; set; }
        /// <summary>The value</summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// The value a test case in a test set gives one of its parameters (table TST_TEST_SET_TEST_CASE_PARAMETER, read through VW_TEST_SET_TEST_CASE_PARAMETER_LIST)
    /// </summary>
    public class TestSetTestCaseParameter : Entity
    {
        /// <summary>The id of the test case in the test set</summary>
        public int TestSetTestCaseId { get; set; }
        /// <summary>The id of the test case parameter</summary>
        public int TestCaseParameterId { get; set; }
        /// <summary>The name of the parameter</summary>
        public string Name { get; set; }
        /// <summary>The value</summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// A test case in a test set (table TST_TEST_SET_TEST_CASE)
    /// </summary>
    public class TestSetTestCase : Entity
    {
        /// <summary>The id of the entry</summary>
        public int TestSetTestCaseId { get; set; }
        /// <summary>The id of the test set</summary>
        public int TestSetId { get; set; }
        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The id of the user who runs it in the test set</summary>
        public int? OwnerId { get; set; }
        /// <summary>The position in the test set</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// A test case in a test set with the test case's data (view VW_TEST_SET_TEST_CASE_LIST over TST_TEST_SET_TEST_CASE)
    /// </summary>
    public class TestSetTestCaseView : TestSetTestCase
    {
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The name of the test case</summary>
        public string Name { get; set; }
        /// <summary>The description of the test case</summary>
        public string Description { get; set; }
        /// <summary>The id of the status of its latest run in the test set</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>When it last ran in the test set</summary>
        public DateTime? ExecutionDate { get; set; }
        /// <summary>The id of the priority of the test case</summary>
        public int? TestCasePriorityId { get; set; }
        /// <summary>The id of the automation engine of the test case</summary>
        public int? AutomationEngineId { get; set; }
        /// <summary>The id of the automation script attachment of the test case</summary>
        public int? AutomationAttachmentId { get; set; }
        /// <summary>The estimated duration (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The duration of its latest run (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>Does the test case have steps</summary>
        public bool IsTestSteps { get; set; }
        /// <summary>Is the test case in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>The full name of the owner</summary>
        public string OwnerName { get; set; }
        /// <summary>The name of the execution status</summary>
        public string ExecutionStatusName { get; set; }
    }
}
