/*
 * Holds the shared data for one test run, which RemoteAutomatedTestRun and RemoteManualTestRun
 * extend. It also inherits the custom property fields of RemoteArtifact.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a test run
    /// </summary>
    public class RemoteTestRun : RemoteArtifact
    {
        #region References

        public int? TestRunId;

        public string Name;

        public int TestCaseId;

        public int TestRunTypeId;

        public int? TesterId;

        public int ExecutionStatusId;

        public int? ReleaseId;

        public int? TestSetId;

        public int? TestSetTestCaseId;

        public System.DateTime StartDate;

        /// <summary>
        /// EndDate is nullable while StartDate is not, so a run always carries a start date but may
        /// have no end date.
        /// </summary>
        public System.DateTime? EndDate;

        public int? BuildId;
        #endregion
    }
}
