/*
 * Carries one step of a test run: its links to the run, the test step and the test case, an
 * execution status, the actual result, the duration, and start and end times. Position,
 * Description, ExpectedResult and SampleData are marked ReadOnly.
 */
using System;
using System.Web;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestRunStep
    {
        public Nullable<Int32> TestRunStepId;
        public Int32 TestRunId;
        public Nullable<Int32> TestStepId;
        public Nullable<Int32> TestCaseId;
        public Int32 ExecutionStatusId;
        [ReadOnly]
        public int Position;
        [ReadOnly]
        public String Description;
        [ReadOnly]
        public String ExpectedResult;
        [ReadOnly]
        public String SampleData;
        public String ActualResult;
        public Nullable<Int32> ActualDuration;
        public Nullable<DateTime> StartDate;
        public Nullable<DateTime> EndDate;
    }
}
