using System;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The arguments of a drop menu's Click event
    /// </summary>
    public class DropMenuEventArgs : EventArgs
    {
        private string selectedName;

        /// <summary>
        /// Creates the arguments
        /// </summary>
        /// <param name="selectedName">The name of the menu entry that was clicked, or an empty
        /// string when the button itself was clicked</param>
        public DropMenuEventArgs(string selectedName)
        {
            this.selectedName = selectedName;
        }

        /// <summary>
        /// The name of the menu entry that was clicked, or an empty string when the button itself
        /// was clicked
        /// </summary>
        public string SelectedName
        {
            get
            {
                return this.selectedName;
            }
        }
    }

    /// <summary>
    /// The arguments of the event raised when a filter's lookup list has been data bound
    /// </summary>
    public class FilterLookupDataBoundEventArgs : EventArgs
    {
        private ListControl lookupControl;

        /// <summary>
        /// Creates the arguments
        /// </summary>
        /// <param name="lookupControl">The lookup list that was bound</param>
        public FilterLookupDataBoundEventArgs(ListControl lookupControl)
        {
            this.lookupControl = lookupControl;
        }

        /// <summary>
        /// The lookup list that was bound
        /// </summary>
        public ListControl LookupControl
        {
            get
            {
                return this.lookupControl;
            }
        }
    }
}
