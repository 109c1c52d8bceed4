using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A pending set of test runs as the exploratory execution page receives it
    /// </summary>
    public class TestRunsPendingModel
    {
        /// <summary>The id of the pending set</summary>
        public int TestRunsPendingId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the test set</summary>
        public int? TestSetId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The id of the release of the runs</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The version number of the release of the runs</summary>
        public string ReleaseVersion { get; set; }
        /// <summary>The number of runs that passed</summary>
        public int CountPassed { get; set; }
        /// <summary>The number of runs that failed</summary>
        public int CountFailed { get; set; }
        /// <summary>The number of runs that are blocked</summary>
        public int CountBlocked { get; set; }
        /// <summary>The number of runs with caution</summary>
        public int CountCaution { get; set; }
        /// <summary>The number of runs not run yet</summary>
        public int CountNotRun { get; set; }
        /// <summary>The number of runs that are N/A</summary>
        public int CountNotApplicable { get; set; }
        /// <summary>The settings of the user for the page</summary>
        public List<UserSettingsExploratory> SettingsExploratory { get; set; }
        /// <summary>The runs</summary>
        public List<TestRunModel> TestRuns { get; set; }
    }

    /// <summary>
    /// A test run as the exploratory execution page receives it
    /// </summary>
    public class TestRunModel
    {
        /// <summary>The id of the run</summary>
        public int TestRunId { get; set; }
        /// <summary>The id of the test case</summary>
        public int TestCaseId { get; set; }
        /// <summary>The id of the release</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the tester</summary>
        public int TesterId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>The id of the status</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>When it started (local time)</summary>
        public DateTime StartDate { get; set; }
        /// <summary>When it ended (local time)</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>The duration (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>The id of the last completed run of the test case</summary>
        public int? LastTestRunId { get; set; }
        /// <summary>The id of the release of that run</summary>
        public int? LastReleaseId { get; set; }
        /// <summary>The version number of the release of that run</summary>
        public string LastReleaseVersion { get; set; }
        /// <summary>The steps</summary>
        public List<TestRunStepModel> TestRunSteps { get; set; }
    }

    /// <summary>
    /// A test run step as the exploratory execution page receives it
    /// </summary>
    public class TestRunStepModel
    {
        /// <summary>The id of the run step</summary>
        public int TestRunStepId { get; set; }
        /// <summary>The id of the test step</summary>
        public int? TestStepId { get; set; }
        /// <summary>The id of the test case</summary>
        public int? TestCaseId { get; set; }
        /// <summary>What to do</summary>
        public string Description { get; set; }
        /// <summary>The position in the run</summary>
        public int Position { get; set; }
        /// <summary>What should happen</summary>
        public string ExpectedResult { get; set; }
        /// <summary>The data to use</summary>
        public string SampleData { get; set; }
        /// <summary>What happened</summary>
        public string ActualResult { get; set; }
        /// <summary>The id of the status</summary>
        public int ExecutionStatusId { get; set; }
        /// <summary>When it started (local time)</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>When it ended (local time)</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>The duration (minutes)</summary>
        public int? ActualDuration { get; set; }
        /// <summary>The id of the same step in the last completed run</summary>
        public int? LastTestRunStepId { get; set; }
        /// <summary>What happened in the last completed run</summary>
        public string LastActualResult { get; set; }
        /// <summary>The status in the last completed run</summary>
        public int? LastExecutionStatusId { get; set; }
        /// <summary>When the step ended in the last completed run</summary>
        public DateTime? LastEndDate { get; set; }
    }

    /// <summary>
    /// The settings of the exploratory execution page for a user
    /// </summary>
    public class UserSettingsExploratory
    {
        /// <summary>Show the description of the test case</summary>
        public bool ShowCaseDescription { get; set; }
        /// <summary>Show the expected results</summary>
        public bool ShowExpectedResult { get; set; }
        /// <summary>Show the sample data</summary>
        public bool ShowSampleData { get; set; }
        /// <summary>Show the custom properties</summary>
        public bool ShowCustomProperties { get; set; }
        /// <summary>Show the result of the last run</summary>
        public bool ShowLastResult { get; set; }
        /// <summary>Has the user seen the guided tour</summary>
        public bool GuidedTourSeen { get; set; }
        /// <summary>The run the user was on</summary>
        public int? CurrentTestRunId { get; set; }
        /// <summary>The run step the user was on</summary>
        public int? CurrentTestRunStepId { get; set; }
    }

    /// <summary>
    /// A new position of a test run step, after a drag and drop
    /// </summary>
    public class TestRunStepPosition
    {
        /// <summary>The id of the run step</summary>
        public int TestRunStepId { get; set; }
        /// <summary>Its new position</summary>
        public int Position { get; set; }
    }
}
