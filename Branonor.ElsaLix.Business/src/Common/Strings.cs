using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Net;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// Null-safe string helpers
    /// </summary>
    public static class Strings
    {
        private static readonly Regex htmlBreaks = new Regex(@"<\s*(br|/p|/div|/li|/tr|/h[1-6])\b[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex htmlHiddenElements = new Regex(@"<\s*(script|style)\b[^>]*>.*?<\s*/\s*\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);
        private static readonly Regex htmlTags = new Regex(@"<[^>]*>", RegexOptions.Compiled);
        private static readonly Regex whitespace = new Regex(@"\s+", RegexOptions.Compiled);

        /// <summary>
        /// Cuts a string down to a maximum length (null stays null)
        /// </summary>
        public static string MaxLength(string input, int maxLength)
        {
            if (input == null || input.Length <= maxLength)
            {
                return input;
            }
            return input.Substring(0, Math.Max(0, maxLength));
        }

        /// <summary>
        /// Returns part of a string without throwing when the start or length fall outside it
        /// </summary>
        /// <param name="input">The string (null gives an empty string)</param>
        /// <param name="startIndex">The start (a negative start counts from 0)</param>
        /// <param name="length">The length, or -1 (any negative) for the rest of the string</param>
        public static string SafeSubstring(string input, int startIndex, int length)
        {
            if (String.IsNullOrEmpty(input))
            {
                return "";
            }
            int start = Math.Max(0, startIndex);
            if (start >= input.Length)
            {
                return "";
            }
            int available = input.Length - start;
            return input.Substring(start, (length < 0) ? available : Math.Min(length, available));
        }

        /// <summary>
        /// Removes the HTML markup from a string, leaving its text
        /// </summary>
        /// <param name="html">The HTML (null gives an empty string)</param>
        /// <param name="decodeEntities">Turn the entities (e.g. &amp;amp;, &amp;nbsp;) into their characters</param>
        /// <param name="collapseWhitespace">Turn each run of white space into one space and trim the ends</param>
        public static string StripHTML(string html, bool decodeEntities, bool collapseWhitespace)
        {
            if (String.IsNullOrEmpty(html))
            {
                return "";
            }
            string text = htmlHiddenElements.Replace(html, "");
            text = htmlBreaks.Replace(text, "\n");
            text = htmlTags.Replace(text, "");
            if (decodeEntities)
            {
                text = WebUtility.HtmlDecode(text).Replace('\u00A0', ' ');
            }
            if (collapseWhitespace)
            {
                text = whitespace.Replace(text, " ").Trim();
            }
            return text;
        }

        /// <summary>
        /// Returns a value as culture-invariant text, empty for null
        /// </summary>
        public static string ToSafeString(object value)
        {
            if (value == null)
            {
                return "";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
