using System.Text;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Helpers shared by the server controls. The controls also name this type as the owner of
    /// the web resources they reference.
    /// </summary>
    public static class ServerControlCommon
    {
        /// <summary>
        /// Encodes text for use inside a JavaScript string literal: backslashes, quotes and line
        /// breaks are escaped, and &lt; &gt; are written as unicode escapes so the text cannot
        /// close a script block
        /// </summary>
        /// <param name="text">The text; null gives an empty string</param>
        /// <param name="surroundWithQuotes">Whether the result is put in single quotes</param>
        /// <returns>The encoded text</returns>
        public static string JSEncode(string text, bool surroundWithQuotes)
        {
            StringBuilder builder = new StringBuilder();
            if (surroundWithQuotes)
            {
                builder.Append('\'');
            }
            if (text != null)
            {
                foreach (char c in text)
                {
                    switch (c)
                    {
                        case '\\':
                            builder.Append("\\\\");
                            break;
                        case '\'':
                            builder.Append("\\'");
                            break;
                        case '"':
                            builder.Append("\\\"");
                            break;
                        case '\n':
                            builder.Append("\\n");
                            break;
                        case '\r':
                            builder.Append("\\r");
                            break;
                        case '\t':
                            builder.Append("\\t");
                            break;
                        case '<':
                            builder.Append("\\u003c");
                            break;
                        case '>':
                            builder.Append("\\u003e");
                            break;
                        default:
                            builder.Append(c);
                            break;
                    }
                }
            }
            if (surroundWithQuotes)
            {
                builder.Append('\'');
            }
            return builder.ToString();
        }
    }
}
