/*
 * Describes a test case parameter by its name and default value.
 */
namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestCaseParameter
    {
        public int? TestCaseParameterId;
        public int TestCaseId;
        public string Name;
        public string DefaultValue;
    }
}
