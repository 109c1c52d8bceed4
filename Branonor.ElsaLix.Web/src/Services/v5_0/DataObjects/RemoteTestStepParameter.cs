/*
 * Pairs a step parameter name with a value, both strings.
 */
namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestStepParameter
    {
        public string Name;
        public string Value;
    }
}
