// Stand-in for Microsoft.Security.Application.Encoder of the Microsoft AntiXSS library (AntiXSSLibrary.dll),
// which no package registry serves. Only the member the web code calls is here; it hands on to the HTML
// encoder of System.Web (Mono's System.Web has no System.Web.Security.AntiXss.AntiXssEncoder).
using System.Web;

namespace Microsoft.Security.Application
{
    /// <summary>Encodes text for safe output in a web page.</summary>
    public static class Encoder
    {
        /// <summary>
        /// Encodes text for use in HTML content. Like the library, null or empty text gives an empty
        /// string; &lt; &gt; &amp; " and ' are turned into character references.
        /// </summary>
        public static string HtmlEncode(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            return HttpUtility.HtmlEncode(input);
        }
    }
}
