using System;
using System.Web.UI;

namespace Branonor.ElsaLix.Web.ServerControls.ExtenderBase
{
    /// <summary>
    /// The arguments of a request to resolve a control from its id: the handler finds the
    /// control and sets it in Control
    /// </summary>
    public class ResolveControlEventArgs : EventArgs
    {
        private string controlId;
        private Control control;

        /// <summary>
        /// Creates the arguments
        /// </summary>
        /// <param name="controlId">The id of the control to resolve</param>
        public ResolveControlEventArgs(string controlId)
        {
            this.controlId = controlId;
        }

        /// <summary>
        /// The id of the control to resolve
        /// </summary>
        public string ControlId
        {
            get
            {
                return this.controlId;
            }
        }

        /// <summary>
        /// The control found by the handler, null while none has been found
        /// </summary>
        public Control Control
        {
            get
            {
                return this.control;
            }
            set
            {
                this.control = value;
            }
        }
    }
}
