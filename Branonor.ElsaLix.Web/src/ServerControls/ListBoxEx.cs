using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's list box, which posts back and raises DoubleClick when an item is
    /// double-clicked (only while a handler is attached)
    /// </summary>
    [ToolboxData("<{0}:ListBoxEx runat=server></{0}:ListBoxEx>")]
    public class ListBoxEx : ListBox, IPostBackEventHandler
    {
        /// <summary>
        /// The postback argument of a double-click
        /// </summary>
        protected const string DOUBLE_CLICK_ARGUMENT = "DoubleClick";

        /// <summary>
        /// Raised on the postback that follows a double-click on an item. The posted selection
        /// has been loaded by then.
        /// </summary>
        public event EventHandler DoubleClick;

        /// <summary>
        /// Raises the DoubleClick event
        /// </summary>
        /// <param name="e">The arguments</param>
        protected virtual void OnDoubleClick(EventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(this, e);
            }
        }

        /// <summary>
        /// Adds the double-click postback when a handler is attached
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (DoubleClick != null && Enabled && Page != null)
            {
                writer.AddAttribute("ondblclick", Page.ClientScript.GetPostBackEventReference(this, DOUBLE_CLICK_ARGUMENT));
            }
        }

        /// <summary>
        /// Handles the double-click postback
        /// </summary>
        /// <param name="eventArgument">The postback argument</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument == DOUBLE_CLICK_ARGUMENT)
            {
                OnDoubleClick(EventArgs.Empty);
            }
        }
    }
}
