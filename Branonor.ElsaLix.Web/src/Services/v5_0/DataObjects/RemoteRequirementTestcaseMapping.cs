/*
 * Links a requirement to a test case by their two integer ids.
 */
namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteRequirementTestCaseMapping
    {
        public int RequirementId;
        public int TestCaseId;
    }
}
