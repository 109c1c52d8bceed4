using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a test case in a test set
    /// </summary>
    public class RemoteTestSetTestCaseMapping
    {
        /// <summary>
        /// The id of the test case entry in the test set
        /// </summary>
        public int TestSetTestCaseId;

        /// <summary>
        /// The id of the test set
        /// </summary>
        public int TestSetId;

        /// <summary>
        /// The id of the test case
        /// </summary>
        public int TestCaseId;

        /// <summary>
        /// The id of the user the test case entry is assigned to
        /// </summary>
        public int? OwnerId;
    }
}
