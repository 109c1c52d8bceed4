/*
 * Carries one run of a test case: the case, tester, status, release, test set entry and build it
 * ties to, plus start and end times and durations.
 */
using System;
using System.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestRun : RemoteArtifact
    {
        public Nullable<Int32> TestRunId;
        public String Name;
        public Int32 TestCaseId;
        public Int32 TestRunTypeId;
        public Nullable<Int32> TesterId;
        public Int32 ExecutionStatusId;
        public Nullable<Int32> ReleaseId;
        public Nullable<Int32> TestSetId;
        public Nullable<Int32> TestSetTestCaseId;
        public DateTime StartDate;
        /// <summary>
        /// EndDate is nullable, while StartDate is not.
        /// </summary>
        public Nullable<DateTime> EndDate;
        public Nullable<Int32> BuildId;
        public Nullable<Int32> EstimatedDuration;
        public Nullable<Int32> ActualDuration;
    }
}
