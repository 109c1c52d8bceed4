using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a mapping between a release and a test case
    /// </summary>
    public class RemoteReleaseTestCaseMapping
    {
        /// <summary>
        /// Both ids are plain ints, so an omitted one reads 0.
        /// </summary>
        public int ReleaseId;

        public int TestCaseId;
   }
}
