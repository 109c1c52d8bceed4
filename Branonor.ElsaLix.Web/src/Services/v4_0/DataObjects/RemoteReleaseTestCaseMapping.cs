using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a mapping between a release and a test case
    /// </summary>
    public class RemoteReleaseTestCaseMapping
    {
        /// <summary>
        /// The id of the release
        /// </summary>
        public int ReleaseId;

        /// <summary>
        /// The id of the test case
        /// </summary>
        public int TestCaseId;
    }
}
