using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a paramater values for a manual test step
    /// </summary>
    public class RemoteTestStepParameter
    {
        /// <summary>
        /// Same name/value shape as RemoteTestSetTestCaseParameter, but a separate type.
        /// </summary>
        public string Name;

        public string Value;
    }
}
