namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The result of one step of a test run as a client reports it (e.g. an automated run), passed
    /// to the recording of the test run; the id of the saved test run step is set back on it
    /// </summary>
    public class TestRunStepInfo
    {
        /// <summary>The id of the test run step once recorded</summary>
        public int TestRunStepId { get; set; }

        /// <summary>The test step the run step is for (null for a step not in the test case)</summary>
        public int? TestStepId { get; set; }

        /// <summary>The position of the step in the run</summary>
        public int Position { get; set; }

        /// <summary>What the step does</summary>
        public string Description { get; set; }

        /// <summary>What the step should result in</summary>
        public string ExpectedResult { get; set; }

        /// <summary>The sample data of the step</summary>
        public string SampleData { get; set; }

        /// <summary>What the step actually resulted in</summary>
        public string ActualResult { get; set; }

        /// <summary>The execution status of the step</summary>
        public int ExecutionStatusId { get; set; }
    }
}
