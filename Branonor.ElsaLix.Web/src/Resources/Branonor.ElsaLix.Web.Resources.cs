// The App_GlobalResources resource classes (namespace Resources) under the namespace Branonor.ElsaLix.Web.Resources, the name some
// callers give them. Each class is the same resource set as the Resources class it derives from (its static
// members are reached through this name); no key is repeated here.
namespace Branonor.ElsaLix.Web.Resources
{
    /// <summary>
    /// The resource set Resources.Buttons (App_GlobalResources/Buttons.resx)
    /// </summary>
    internal class Buttons : global::Resources.Buttons
    {
    }

    /// <summary>
    /// The resource set Resources.ClientScript (App_GlobalResources/ClientScript.resx)
    /// </summary>
    internal class ClientScript : global::Resources.ClientScript
    {
    }

    /// <summary>
    /// The resource set Resources.Dialogs (App_GlobalResources/Dialogs.resx)
    /// </summary>
    internal class Dialogs : global::Resources.Dialogs
    {
    }

    /// <summary>
    /// The resource set Resources.Fields (App_GlobalResources/Fields.resx)
    /// </summary>
    internal class Fields : global::Resources.Fields
    {
    }

    /// <summary>
    /// The resource set Resources.Main (App_GlobalResources/Main.resx)
    /// </summary>
    internal class Main : global::Resources.Main
    {
    }

    /// <summary>
    /// The resource set Resources.Messages (App_GlobalResources/Messages.resx)
    /// </summary>
    internal class Messages : global::Resources.Messages
    {
    }

    /// <summary>
    /// The resource set Resources.ServerControls (App_GlobalResources/ServerControls.resx)
    /// </summary>
    internal class ServerControls : global::Resources.ServerControls
    {
    }
}
