using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a mapping between a requirement and a test case
    /// </summary>
    public class RemoteRequirementTestCaseMapping
    {
        /// <summary>
        /// The id of the requirement
        /// </summary>
        public int RequirementId;

        /// <summary>
        /// The id of the test case
        /// </summary>
        public int TestCaseId;
    }
}
