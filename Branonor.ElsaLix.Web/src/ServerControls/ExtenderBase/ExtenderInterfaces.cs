using System.Web.UI;

namespace Branonor.ElsaLix.Web.ServerControls.ExtenderBase
{
    /// <summary>
    /// Implemented by controls that keep state on the client
    /// </summary>
    public interface IClientStateManager
    {
        bool SupportsClientState
        {
            get;
        }

        /// <summary>
        /// This takes a client state string of the kind SaveClientState returns, so the two should
        /// round-trip.
        /// </summary>
        void LoadClientState(string clientState);

        string SaveClientState();
    }

    /// <summary>
    /// Resolves a control from its id
    /// </summary>
    public interface IControlResolver
    {
        Control ResolveControl(string controlId);
    }

    /// <summary>
    /// Handles requests to resolve a control
    /// </summary>
    public delegate void ResolveControlEventHandler(object sender, ResolveControlEventArgs e);
}
