using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a test step execution within a test run
    /// </summary>
    public class RemoteTestRunStep
    {
        public int? TestRunStepId;

        public int TestRunId;

        /// <summary>
        /// TestStepId and TestCaseId are nullable, while TestRunId, ExecutionStatusId and Position
        /// are plain ints.
        /// </summary>
        public int? TestStepId;

        public int? TestCaseId;

        public int ExecutionStatusId;

        public int Position;

        public string Description;

        public string ExpectedResult;

        public string SampleData;

        public string ActualResult;
    }
}
