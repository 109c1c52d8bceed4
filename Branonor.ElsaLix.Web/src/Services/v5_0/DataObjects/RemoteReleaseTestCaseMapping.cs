namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a test case - release association
    /// </summary>
    public class RemoteReleaseTestCaseMapping
    {
        /// <summary>
        /// The ID of the associated Release.
        /// </summary>
        public int ReleaseId;

        /// <summary>
        /// The ID of the associated Test Case.
        /// </summary>
        public int TestCaseId;
    }
}
