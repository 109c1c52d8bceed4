/*
 * Defines an event-args class that carries no data, and its delegate, for custom property update
 * events.
 */
using System;

namespace Branonor.ElsaLix.Web.UserControls {

    public class CustomPropertyUpdateEventArgs : EventArgs {
        public CustomPropertyUpdateEventArgs() {
        }
    }

    public delegate void CustomPropertyUpdateEventHandler( object sender, CustomPropertyUpdateEventArgs e ); 
}
