using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The area of an upload dialog into which a screenshot is pasted. It renders a DIV carrying
    /// the client event handlers as a JSON data- attribute.
    /// </summary>
    [ToolboxData("<{0}:ScreenshotCapture runat=server></{0}:ScreenshotCapture>")]
    public class ScreenshotCapture : WebControl
    {
        /// <summary>
        /// Map of client-side event names to handler names. It is a plain field outside view state,
        /// so it has to be supplied again on every request before rendering.
        /// </summary>
        protected Dictionary<string, string> handlers = null;

        /// <summary>
        /// The DIV tag is used.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Sets the client-side event handlers (event name to the name of a function of the page)
        /// </summary>
        /// <param name="handlers">The handlers</param>
        public void SetClientEventHandlers(Dictionary<string, string> handlers)
        {
            // Replaces any earlier map rather than merging with it.
            this.handlers = handlers;
        }

        /// <summary>
        /// Adds the ScreenshotCapture css class and the handlers
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            CssClass = string.IsNullOrEmpty(cssClass) ? "ScreenshotCapture" : "ScreenshotCapture " + cssClass;
            base.AddAttributesToRender(writer);
            CssClass = cssClass;
            if (this.handlers != null)
            {
                writer.AddAttribute("data-handlers", new JavaScriptSerializer().Serialize(this.handlers));
            }
        }
    }
}
