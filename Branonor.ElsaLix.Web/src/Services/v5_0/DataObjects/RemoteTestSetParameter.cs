/*
 * Gives a test case parameter a value within one test set.
 */
namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestSetParameter
    {
        public int TestSetId;
        public int TestCaseParameterId;
        public string Name;
        public string Value;
    }
}
