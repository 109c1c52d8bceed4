using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a test case parameter
    /// </summary>
    public class RemoteTestCaseParameter
    {
        public int? TestCaseParameterId;

        /// <summary>
        /// A plain int, while the parameter's own id is nullable.
        /// </summary>
        public int TestCaseId;

        public string Name;

        public string DefaultValue;
    }
}
