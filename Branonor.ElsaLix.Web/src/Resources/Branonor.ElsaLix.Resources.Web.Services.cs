// The App_GlobalResources resource classes (namespace Resources) under the namespace Branonor.ElsaLix.Resources.Web.Services, the name some
// callers give them. Each class is the same resource set as the Resources class it derives from (its static
// members are reached through this name); no key is repeated here.
namespace Branonor.ElsaLix.Resources.Web.Services
{
    /// <summary>
    /// The resource set Resources.Messages (App_GlobalResources/Messages.resx)
    /// </summary>
    internal class Messages : global::Resources.Messages
    {
    }
}
