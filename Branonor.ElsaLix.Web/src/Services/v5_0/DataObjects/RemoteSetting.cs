/*
 * Carries one setting as a name and value pair, both strings.
 */
namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteSetting
    {
        public string Name;
        public string Value;
    }
}
