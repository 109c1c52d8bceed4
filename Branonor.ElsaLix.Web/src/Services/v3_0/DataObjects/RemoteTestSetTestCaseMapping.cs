using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a mapping between a test case and a test set
    /// </summary>
    public class RemoteTestSetTestCaseMapping
    {
        /// <summary>
        /// A plain int here, unlike the nullable TestSetTestCaseId on RemoteTestRun.
        /// </summary>
        public int TestSetTestCaseId;

        public int TestSetId;

        public int TestCaseId;

        public int? OwnerId;
   }
}
