using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a test run (base of the manual and automated test runs)
    /// </summary>
    public class RemoteTestRun : RemoteArtifact
    {
        /// <summary>
        /// The id of the test run (null when creating a new one)
        /// </summary>
        public int? TestRunId;

        /// <summary>
        /// The name of the test run
        /// </summary>
        public string Name;

        /// <summary>
        /// The id of the test case that was run
        /// </summary>
        public int TestCaseId;

        /// <summary>
        /// The type of test run (manual or automated)
        /// </summary>
        public int TestRunTypeId;

        /// <summary>
        /// The id of the user that ran the test (null uses the authenticated user)
        /// </summary>
        public int? TesterId;

        /// <summary>
        /// The execution status of the test run
        /// </summary>
        public int ExecutionStatusId;

        /// <summary>
        /// The release the test was run against
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The test set the test was run from
        /// </summary>
        public int? TestSetId;

        /// <summary>
        /// The test case entry of the test set the test was run from
        /// </summary>
        public int? TestSetTestCaseId;

        /// <summary>
        /// The date the test run started
        /// </summary>
        public DateTime StartDate;

        /// <summary>
        /// The date the test run ended
        /// </summary>
        public DateTime? EndDate;

        /// <summary>
        /// The build the test was run against
        /// </summary>
        public int? BuildId;
    }
}
