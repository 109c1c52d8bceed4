using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The web part zone of the dashboards: each part's title is a link that drills down from the part
    /// (raises WebPartDrillDown of the page's WebPartManagerEx) unless the part gives its own title address
    /// </summary>
    public class WebPartZoneEx : WebPartZone, IPostBackEventHandler
    {
        private const string DRILL_DOWN_PREFIX = "DrillDown:";

        /// <summary>
        /// Renders the title of a web part; a drill-down link when the page's manager handles drill-downs
        /// </summary>
        /// <param name="writer">The writer of the page</param>
        /// <param name="webPart">The web part</param>
        protected override void RenderTitle(HtmlTextWriter writer, WebPart webPart)
        {
            WebPartManagerEx manager = WebPartManager as WebPartManagerEx;
            if (manager == null || !String.IsNullOrEmpty(webPart.TitleUrl))
            {
                base.RenderTitle(writer, webPart);
                return;
            }
            int index = WebParts.IndexOf(webPart);
            writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, DRILL_DOWN_PREFIX + index.ToString(CultureInfo.InvariantCulture)));
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.WriteEncodedText(webPart.Title);
            writer.RenderEndTag();
        }

        /// <summary>
        /// Handles the postback of a title link: raises the drill-down of that web part
        /// </summary>
        /// <param name="eventArgument">DrillDown: and the place of the part in the zone</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            WebPartManagerEx manager = WebPartManager as WebPartManagerEx;
            if (manager == null || eventArgument == null || !eventArgument.StartsWith(DRILL_DOWN_PREFIX))
            {
                return;
            }
            int index;
            if (Int32.TryParse(eventArgument.Substring(DRILL_DOWN_PREFIX.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out index) && index >= 0 && index < WebParts.Count)
            {
                manager.DrillDown(WebParts[index]);
            }
        }
    }
}
