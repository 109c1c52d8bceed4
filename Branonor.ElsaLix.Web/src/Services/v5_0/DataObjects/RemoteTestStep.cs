/*
 * Carries one step of a test case and extends RemoteArtifact. It holds the step's position, texts,
 * status and last update time.
 */
using System;
using System.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestStep : RemoteArtifact
    {
        public Nullable<Int32> TestStepId;
        public Int32 TestCaseId;
        public Nullable<Int32> ExecutionStatusId;
        public Int32 Position;
        public String Description;
        public String ExpectedResult;
        public String SampleData;
        /// <summary>
        /// LinkedTestCaseId may be null, unlike TestCaseId.
        /// </summary>
        public Nullable<Int32> LinkedTestCaseId;
        public DateTime LastUpdateDate;
    }
}
