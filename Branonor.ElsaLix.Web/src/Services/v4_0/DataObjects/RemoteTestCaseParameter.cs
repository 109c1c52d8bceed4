using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a parameter of a test case
    /// </summary>
    public class RemoteTestCaseParameter
    {
        /// <summary>
        /// The id of the parameter (null when creating a new one)
        /// </summary>
        public int? TestCaseParameterId;

        /// <summary>
        /// The id of the test case
        /// </summary>
        public int TestCaseId;

        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name;

        /// <summary>
        /// The default value of the parameter
        /// </summary>
        public string DefaultValue;
    }
}
