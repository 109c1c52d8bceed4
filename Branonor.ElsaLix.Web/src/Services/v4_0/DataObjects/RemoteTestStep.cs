using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a single test step of a test case
    /// </summary>
    public class RemoteTestStep : RemoteArtifact
    {
        /// <summary>
        /// The id of the test step (null when creating a new one)
        /// </summary>
        public int? TestStepId;

        /// <summary>
        /// The id of the test case the step belongs to
        /// </summary>
        public int TestCaseId;

        /// <summary>
        /// The execution status of the last run of the step
        /// </summary>
        public int? ExecutionStatusId;

        /// <summary>
        /// The position of the step in the test case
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
        /// The id of the linked test case (if the step is a link)
        /// </summary>
        public int? LinkedTestCaseId;

        /// <summary>
        /// The date the step was last updated
        /// </summary>
        public DateTime LastUpdateDate;
    }
}
