using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// The execution statuses (TST_EXECUTION_STATUS.EXECUTION_STATUS_ID), numbered as the old test case layer numbers them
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
    /// An execution status (table TST_EXECUTION_STATUS)
    /// </summary>
    public class ExecutionStatus : Entity
    {
        /// <summary>
        /// The execution statuses (same numbers as DataModel.ExecutionStatusEnum)
        /// </summary>
        public enum ExecutionStatusEnum
        {
            Failed = DataModel.ExecutionStatusEnum.Failed,
            Passed = DataModel.ExecutionStatusEnum.Passed,
            NotRun = DataModel.ExecutionStatusEnum.NotRun,
            NotApplicable = DataModel.ExecutionStatusEnum.NotApplicable,
            Blocked = DataModel.ExecutionStatusEnum.Blocked,
            Caution = DataModel.ExecutionStatusEnum.Caution
        }

        /// <summary>Execution status id</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Position</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// The types of test run (TST_TEST_RUN_TYPE.TEST_RUN_TYPE_ID)
    /// </summary>
    public enum TestRunTypeEnum
    {
        Manual = 1,
        Automated = 2
    }

    /// <summary>
    /// A run of a test case (table TST_TEST_RUN)
    /// </summary>
    public partial class TestRun : Artifact
    {
        /// <summary>
        /// The execution statuses of a run (same numbers as DataModel.ExecutionStatusEnum);
        /// a run that has started and not reported yet is NotRun
        /// </summary>
        public enum ExecutionStatusEnum
        {
            Failed = DataModel.ExecutionStatusEnum.Failed,
            Passed = DataModel.ExecutionStatusEnum.Passed,
            NotRun = DataModel.ExecutionStatusEnum.NotRun,
            NotApplicable = DataModel.ExecutionStatusEnum.NotApplicable,
            Blocked = DataModel.ExecutionStatusEnum.Blocked,
            Caution = DataModel.ExecutionStatusEnum.Caution,
            Running = DataModel.ExecutionStatusEnum.NotRun
        }

        /// <summary>
        /// The execution statuses under their test run names (same numbers as DataModel.ExecutionStatusEnum);
        /// a new run starts NotStarted, that is not run
        /// </summary>
        public enum TestRunStatusEnum
        {
            Failed = DataModel.ExecutionStatusEnum.Failed,
            Passed = DataModel.ExecutionStatusEnum.Passed,
            NotRun = DataModel.ExecutionStatusEnum.NotRun,
            NA = DataModel.ExecutionStatusEnum.NotApplicable,
            Blocked = DataModel.ExecutionStatusEnum.Blocked,
            Caution = DataModel.ExecutionStatusEnum.Caution,
            NotStarted = DataModel.ExecutionStatusEnum.NotRun
        }

        /// <summary>
        /// The formats of the results of a run (TST_TEST_RUN_FORMAT.TEST_RUN_FORMAT_ID); 1 is the
        /// format of standard automated tests, and the default
        /// </summary>
        public enum TestRunFormatEnum
        {
            PlainText = 1,
            Text = PlainText,
            Definite = PlainText
        }

        /// <summary>
        /// The types of test run (same numbers as DataModel.TestRunTypeEnum); the automated runs that
        /// were executed are the automated ones
        /// </summary>
        public enum TestRunTypeEnum
        {
            Manual = DataModel.TestRunTypeEnum.Manual,
            Automated = DataModel.TestRunTypeEnum.Automated,
            AutomatedExecuted = DataModel.TestRunTypeEnum.Automated
        }

        /// <summary>The id of the run</summary>
        public int TestRunId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The name (that of the test case)</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>The id of the test case run</summary>
        public int TestCaseId { get; set; }
        /// <summary>The type of run (see TestRunTypeEnum)</summary>
        public int TestRunTypeId { get; set; }
        /// <summary>The id of the user who ran it</summary>
        public int TesterId { get; set; }
        /// <summary>The id of the status (see ExecutionStatusEnum)</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The id of the release it ran against</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the test set it ran in</summary>
        public int? TestSetId { get; set; }
        /// <summary>The id of the test case entry of the test set</summary>
        public int? TestSetTestCaseId { get; set; }
        /// <summary>The id of the pending run set it belongs to while it is executed</summary>
        public int? TestRunsPendingId { get; set; }
        /// <summary>The id of the build</summary>
        public int? BuildId { get; set; }
        /// <summary>The id of the automation host</summary>
        public int? AutomationHostId { get; set; }
        /// <summary>The id of the automation engine</summary>
        public int? AutomationEngineId { get; set; }
        /// <summary>The id of the automation script attachment</summary>
        public int? AutomationAttachmentId { get; set; }
        /// <summary>The format of the results (see TestRunFormatEnum)</summary>
        public int? TestRunFormatId { get; set; }
        /// <summary>The name of the automated test runner</summary>
        public string RunnerName { get; set; }
        /// <summary>The name of the test in the runner</summary>
        public string RunnerTestName { get; set; }
        /// <summary>The number of assertions the runner counted</summary>
        public int? RunnerAssertCount { get; set; }
        /// <summary>The message of the runner</summary>
        public string RunnerMessage { get; set; }
        /// <summary>The stack trace reported by the runner</summary>
        public string RunnerStackTrace { get; set; }
        /// <summary>When it started</summary>
        public DateTime StartDate { get; set; }
        /// <summary>When it ended</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>The estimated duration (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The actual duration (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }

        /// <summary>The steps of the run</summary>
        public TrackableCollection<TestRunStep> TestRunSteps
        {
            get
            {
                if (testRunSteps == null)
                {
                    testRunSteps = new TrackableCollection<TestRunStep>();
                }
                return testRunSteps;
            }
            set { testRunSteps = value; }
        }
        private TrackableCollection<TestRunStep> testRunSteps;

        /// <summary>The user who ran it</summary>
        public User Tester { get; set; }

        /// <summary>The release it ran against</summary>
        public Release Release { get; set; }

        /// <summary>Adds a new step to the run (inserted when the run is saved)</summary>
        public TestRunStep AddNewStep(int position, string description, string expectedResult, string sampleData)
        {
            TestRunStep testRunStep = new TestRunStep { TestRun = this, Position = position, Description = description, ExpectedResult = expectedResult, SampleData = sampleData };
            testRunStep.MarkAsAdded();
            TestRunSteps.Add(testRunStep);
            return testRunStep;
        }
    }

    /// <summary>
    /// A step of a test run (table TST_TEST_RUN_STEP)
    /// </summary>
    public partial class TestRunStep : Artifact
    {
        /// <summary>The id of the run step</summary>
        public int TestRunStepId { get; set; }
        /// <summary>The id of the run</summary>
        public int TestRunId { get; set; }
        /// <summary>The id of the test step it comes from (null for a step added during an exploratory run)</summary>
        public int? TestStepId { get; set; }
        /// <summary>The id of the test case the step belongs to</summary>
        public int? TestCaseId { get; set; }
        /// <summary>The id of the status (see ExecutionStatusEnum)</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The position in the run</summary>
        public int Position { get; set; }
        /// <summary>What to do</summary>
        public string Description { get; set; }
        /// <summary>What should happen</summary>
        public string ExpectedResult { get; set; }
        /// <summary>The data to use</summary>
        public string SampleData { get; set; }
        /// <summary>What happened</summary>
        public string ActualResult { get; set; }
        /// <summary>The duration (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>When it started</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>When it ended</summary>
        public DateTime? EndDate { get; set; }

        /// <summary>The run the step belongs to</summary>
        public TestRun TestRun { get; set; }
    }

    /// <summary>
    /// A test run with the names of its lookups (view VW_TEST_RUN_LIST)
    /// </summary>
    public partial class TestRunView : Artifact
    {
        /// <summary>The type of the artifact the row shows</summary>
        public override ArtifactTypeEnum ArtifactType
        {
            get { return ArtifactTypeEnum.TestRun; }
        }

        /// <summary>The id of the artifact the row shows</summary>
        public override int ArtifactId
        {
            get { return TestRunId; }
        }

        /// <summary>The id of the run</summary>
        public int TestRunId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The type of run</summary>
        public int TestRunTypeId { get; set; }
        /// <summary>The id of the tester</summary>
        public int TesterId { get; set; }
        /// <summary>The id of the status</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The id of the release</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the test set</summary>
        public int? TestSetId { get; set; }
        /// <summary>The id of the test case entry of the test set</summary>
        public int? TestSetTestCaseId { get; set; }
        /// <summary>The id of the build</summary>
        public int? BuildId { get; set; }
        /// <summary>The id of the automation host</summary>
        public int? AutomationHostId { get; set; }
        /// <summary>The id of the automation engine</summary>
        public int? AutomationEngineId { get; set; }
        /// <summary>The token of the automation engine</summary>
        public string AutomationEngineToken { get; set; }
        /// <summary>The id of the automation script attachment</summary>
        public int? AutomationAttachmentId { get; set; }
        /// <summary>The format of the results</summary>
        public int? TestRunFormatId { get; set; }
        /// <summary>The name of the automated test runner</summary>
        public string RunnerName { get; set; }
        /// <summary>The name of the test in the runner</summary>
        public string RunnerTestName { get; set; }
        /// <summary>The number of assertions the runner counted</summary>
        public int? RunnerAssertCount { get; set; }
        /// <summary>The message of the runner</summary>
        public string RunnerMessage { get; set; }
        /// <summary>The stack trace reported by the runner</summary>
        public string RunnerStackTrace { get; set; }
        /// <summary>When it is scheduled to run (the planned date of its test set)</summary>
        public DateTime? ScheduledDate { get; set; }
        /// <summary>When it started</summary>
        public DateTime StartDate { get; set; }
        /// <summary>When it ended</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>The estimated duration (minutes)</summary>
        public int? EstimatedDuration { get; set; }
        /// <summary>The actual duration (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>The name of the status</summary>
        public string ExecutionStatusName { get; set; }
        /// <summary>The name of the run type</summary>
        public string TestRunTypeName { get; set; }
        /// <summary>The full name of the tester</summary>
        public string TesterName { get; set; }
        /// <summary>The version number of the release</summary>
        public string ReleaseVersionNumber { get; set; }
        /// <summary>The name of the test set</summary>
        public string TestSetName { get; set; }
        /// <summary>The name of the build</summary>
        public string BuildName { get; set; }

        /// <summary>
        /// The run the row shows, as the entity that is changed and saved (the columns of TST_TEST_RUN), so that a
        /// view a manager returns can be taken where a test run is expected
        /// </summary>
        public static implicit operator TestRun(TestRunView view)
        {
            return ViewConversion.ToEntity<TestRun>(view);
        }
    }

    /// <summary>
    /// A test run step with the names of its lookups (view VW_TEST_RUN_STEP_LIST)
    /// </summary>
    public class TestRunStepView : Entity
    {
        /// <summary>The id of the run step</summary>
        public int TestRunStepId { get; set; }
        /// <summary>The id of the run</summary>
        public int TestRunId { get; set; }
        /// <summary>The id of the test step</summary>
        public int? TestStepId { get; set; }
        /// <summary>The id of the test case</summary>
        public int? TestCaseId { get; set; }
        /// <summary>The id of the status</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The position in the run</summary>
        public int Position { get; set; }
        /// <summary>What to do</summary>
        public string Description { get; set; }
        /// <summary>What should happen</summary>
        public string ExpectedResult { get; set; }
        /// <summary>The data to use</summary>
        public string SampleData { get; set; }
        /// <summary>What happened</summary>
        public string ActualResult { get; set; }
        /// <summary>The duration (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>When it started</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>When it ended</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>The name of the status</summary>
        public string ExecutionStatusName { get; set; }
    }

    /// <summary>
    /// A test run step linked to an incident (view VW_TEST_RUN_STEP_INCIDENT_LIST over TST_TEST_RUN_STEP_INCIDENT)
    /// </summary>
    public class TestRunStepIncidentView : Entity
    {
        /// <summary>The id of the incident</summary>
        public int IncidentId { get; set; }
        /// <summary>The id of the run step</summary>
        public int TestRunStepId { get; set; }
        /// <summary>The id of the run</summary>
        public int TestRunId { get; set; }
        /// <summary>The id of the test step</summary>
        public int? TestStepId { get; set; }
        /// <summary>The id of the test case</summary>
        public int? TestCaseId { get; set; }
        /// <summary>The id of the status of the step</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>The name of the run</summary>
        public string TestRunName { get; set; }
        /// <summary>When the run ended</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>The full name of the tester</summary>
        public string TesterName { get; set; }
        /// <summary>The name of the status of the step</summary>
        public string ExecutionStatusName { get; set; }
    }

    /// <summary>
    /// A set of runs being executed by a tester (table TST_TEST_RUNS_PENDING)
    /// </summary>
    public partial class TestRunsPending : Entity
    {
        /// <summary>The id of the pending set</summary>
        public int TestRunsPendingId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the test set they come from</summary>
        public int? TestSetId { get; set; }
        /// <summary>The id of the tester</summary>
        public int TesterId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The number of runs that passed</summary>
        public int CountPassed { get; set; }
        /// <summary>The number of runs that failed</summary>
        public int CountFailed { get; set; }
        /// <summary>The number of runs with caution</summary>
        public int CountCaution { get; set; }
        /// <summary>The number of runs that are blocked</summary>
        public int CountBlocked { get; set; }
        /// <summary>The number of runs not run yet</summary>
        public int CountNotRun { get; set; }
        /// <summary>The number of runs that are N/A</summary>
        public int CountNotApplicable { get; set; }
        /// <summary>Is the tester resuming it (some runs already have results)</summary>
        public bool IsResumed { get; set; }

        /// <summary>The runs of the set</summary>
        public TrackableCollection<TestRun> TestRuns
        {
            get
            {
                if (testRuns == null)
                {
                    testRuns = new TrackableCollection<TestRun>();
                }
                return testRuns;
            }
            set { testRuns = value; }
        }
        private TrackableCollection<TestRun> testRuns;
    }
}
