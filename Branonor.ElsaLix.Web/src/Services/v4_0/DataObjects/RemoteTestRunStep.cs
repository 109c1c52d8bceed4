using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a single step of a test run
    /// </summary>
    public class RemoteTestRunStep
    {
        /// <summary>
        /// The id of the test run step (null when creating a new one)
        /// </summary>
        public int? TestRunStepId;

        /// <summary>
        /// The id of the test run
        /// </summary>
        public int TestRunId;

        /// <summary>
        /// The id of the test step that was run
        /// </summary>
        public int? TestStepId;

        /// <summary>
        /// The id of the test case the step belongs to
        /// </summary>
        public int? TestCaseId;

        /// <summary>
        /// The execution status of the step
        /// </summary>
        public int ExecutionStatusId;

        /// <summary>
        /// The position of the step
        /// </summary>
        public int Position;

        /// <summary>
        /// The description of the step
        /// </summary>
        public string Description;

        /// <summary>
        /// The expected result of the step
        /// </summary>
        public string ExpectedResult;

        /// <summary>
        /// The sample data of the step
        /// </summary>
        public string SampleData;

        /// <summary>
        /// The actual result of the step
        /// </summary>
        public string ActualResult;
    }
}
