using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// Helper functions used throughout the application: query-string parameter names, date conversions
    /// between the shown time zone and UTC, HTML scrubbing and file-type lookups
    /// </summary>
    public static class GlobalFunctions
    {
        #region Query string parameters

        /// <summary>The query-string parameter carrying the project id</summary>
        public const string PARAMETER_PROJECT_ID = "projectId";

        /// <summary>The query-string parameter carrying an error message to show</summary>
        public const string PARAMETER_ERROR_MESSAGE = "errorMessage";

        /// <summary>The query-string parameter carrying the key of a source code file</summary>
        public const string PARAMETER_SOURCE_CODE_FILE_KEY = "sourceCodeFileKey";

        /// <summary>The query-string parameter carrying the key of a source code revision</summary>
        public const string PARAMETER_SOURCE_CODE_REVISION_KEY = "sourceCodeRevisionKey";

        /// <summary>The query-string parameter carrying the source code branch</summary>
        public const string PARAMETER_SOURCE_CODE_BRANCH = "sourceCodeBranch";

        /// <summary>The query-string parameter carrying the session id of a source code file</summary>
        public const string PARAMETER_SOURCE_CODE_FILE_SESSION_ID = "sourceCodeFileSessionId";

        /// <summary>The query-string parameter carrying the session id of a source code revision</summary>
        public const string PARAMETER_SOURCE_CODE_REV_SESSION_ID = "sourceCodeRevSessionId";

        #endregion

        #region Folders

        /// <summary>
        /// Returns the folder the application keeps its data in: App_Data under the web application's
        /// root when running under ASP.NET, else the process's base directory
        /// </summary>
        internal static string GetDataFolder()
        {
            //ASP.NET sets the application's path on its application domain; HttpRuntime is only
            //touched then, since its first use outside ASP.NET replaces the configuration system
            //(and with it the connection strings of the app.config) under Mono
            string appPath = null;
            if (AppDomain.CurrentDomain.GetData(".appPath") != null)
            {
                try
                {
                    appPath = HttpRuntime.AppDomainAppPath;
                }
                catch (Exception)
                {
                    //Not running under ASP.NET
                }
            }
            if (!String.IsNullOrEmpty(appPath))
            {
                return Path.Combine(appPath, "App_Data");
            }
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        #endregion

        #region Dates

        /// <summary>
        /// Converts a date entered in the shown time zone to UTC, in which dates are stored
        /// </summary>
        public static DateTime UniversalizeDate(DateTime date)
        {
            return TimeZone.ToUtc(date);
        }

        /// <summary>
        /// Converts a date entered in the shown time zone to UTC (null stays null)
        /// </summary>
        public static DateTime? UniversalizeDate(DateTime? date)
        {
            if (!date.HasValue)
            {
                return null;
            }
            return TimeZone.ToUtc(date.Value);
        }

        /// <summary>
        /// Converts a stored (UTC) date to the shown time zone
        /// </summary>
        public static DateTime LocalizeDate(DateTime date)
        {
            return TimeZone.ToLocal(date);
        }

        /// <summary>
        /// Converts a stored (UTC) date to the shown time zone (null stays null)
        /// </summary>
        public static DateTime? LocalizeDate(DateTime? date)
        {
            if (!date.HasValue)
            {
                return null;
            }
            return TimeZone.ToLocal(date.Value);
        }

        /// <summary>
        /// Returns the current offset of the shown time zone from UTC, in hours
        /// </summary>
        public static double GetCurrentTimezoneUtcOffset()
        {
            return TimeZone.CurrentUtcOffset;
        }

        #endregion

        #region Text and HTML

        private static readonly Regex dangerousElements = new Regex(@"<\s*(script|style|iframe|frame|frameset|object|embed|applet|meta|link|base|form)\b[^>]*>.*?<\s*/\s*\1\s*>|<\s*/?\s*(script|style|iframe|frame|frameset|object|embed|applet|meta|link|base|form)\b[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled);
        private static readonly Regex eventAttributes = new Regex(@"\s+on[a-z]+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex scriptUrls = new Regex(@"(href|src|action|background|lowsrc|dynsrc)\s*=\s*([""']?)\s*(javascript|vbscript|data)\s*:[^""'>\s]*\2", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex styleExpressions = new Regex(@"expression\s*\(", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Removes from HTML entered by a user what could run script in another user's browser: the
        /// script/style/frame/object elements, the on... event attributes and the javascript:/vbscript:/data: links
        /// </summary>
        /// <param name="input">The HTML entered</param>
        /// <returns>The scrubbed HTML (null stays null)</returns>
        public static string HtmlScrubInput(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return input;
            }
            string output = dangerousElements.Replace(input, "");
            output = eventAttributes.Replace(output, "");
            output = scriptUrls.Replace(output, "$1=\"\"");
            output = styleExpressions.Replace(output, "(");
            return output;
        }

        /// <summary>
        /// Encodes text so that a browser shows it as it is rather than as HTML
        /// </summary>
        public static string HtmlRenderAsPlainText(string input)
        {
            if (input == null)
            {
                return null;
            }
            return WebUtility.HtmlEncode(input);
        }

        /// <summary>
        /// Encodes text for use inside a JavaScript string literal
        /// </summary>
        /// <param name="input">The text</param>
        /// <param name="addDoubleQuotes">Surround the result with double quotes</param>
        /// <param name="htmlEncode">HTML-encode the text first (for a literal written into HTML)</param>
        /// <returns>The encoded text (empty for null)</returns>
        public static string JSEncode(string input, bool addDoubleQuotes, bool htmlEncode)
        {
            string text = input ?? "";
            if (htmlEncode)
            {
                text = WebUtility.HtmlEncode(text);
            }
            StringBuilder encoded = new StringBuilder(text.Length + 2);
            if (addDoubleQuotes)
            {
                encoded.Append('"');
            }
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\\': encoded.Append("\\\\"); break;
                    case '"': encoded.Append("\\\""); break;
                    case '\'': encoded.Append("\\'"); break;
                    case '\n': encoded.Append("\\n"); break;
                    case '\r': encoded.Append("\\r"); break;
                    case '\t': encoded.Append("\\t"); break;
                    case '\b': encoded.Append("\\b"); break;
                    case '\f': encoded.Append("\\f"); break;
                    default:
                        //Control characters and the characters that could close a script block or start an entity
                        if (c < ' ' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                        {
                            encoded.Append("\\u" + ((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            encoded.Append(c);
                        }
                        break;
                }
            }
            if (addDoubleQuotes)
            {
                encoded.Append('"');
            }
            return encoded.ToString();
        }

        /// <summary>
        /// Returns the localized text of a field value (e.g. an execution status name) when the
        /// application's resources have one, else the value itself
        /// </summary>
        public static string LocalizeFields(string fieldValue)
        {
            if (String.IsNullOrWhiteSpace(fieldValue))
            {
                return fieldValue;
            }
            string key = Regex.Replace(fieldValue, "[^A-Za-z0-9]", "");
            try
            {
                ResourceManager resourceManager = Business.GlobalResources.General.ResourceManager;
                foreach (string prefix in new string[] { "TestCase_", "Global_" })
                {
                    string localized = resourceManager.GetString(prefix + key);
                    if (!String.IsNullOrEmpty(localized))
                    {
                        return localized;
                    }
                }
            }
            catch (MissingManifestResourceException)
            {
                //No resources embedded: keep the value
            }
            return fieldValue;
        }

        #endregion

        #region Builds

        /// <summary>
        /// Returns the CSS class that shows a build status (e.g. 'BuildStatusSucceeded')
        /// </summary>
        /// <param name="buildStatus">The status of the build (a Build.BuildStatusEnum value)</param>
        public static string GetBuildStatusCssClass(Enum buildStatus)
        {
            if (buildStatus == null)
            {
                return "";
            }
            return "BuildStatus" + buildStatus.ToString();
        }

        #endregion

        #region File types

        /// <summary>
        /// A type of file: what it is, its icon and its MIME type
        /// </summary>
        private class FileType
        {
            public string Description;
            public string Icon;
            public string MimeType;

            public FileType(string description, string icon, string mimeType)
            {
                this.Description = description;
                this.Icon = icon;
                this.MimeType = mimeType;
            }
        }

        private static readonly FileType unknownFileType = new FileType("File", "Unknown.gif", "application/octet-stream");

        private static readonly Dictionary<string, FileType> fileTypes = new Dictionary<string, FileType>(StringComparer.OrdinalIgnoreCase)
        {
            { "txt", new FileType("Text File", "Text.gif", "text/plain") },
            { "log", new FileType("Log File", "Text.gif", "text/plain") },
            { "csv", new FileType("Comma Separated Values", "Excel.gif", "text/csv") },
            { "xml", new FileType("XML Document", "Xml.gif", "text/xml") },
            { "htm", new FileType("HTML Document", "Html.gif", "text/html") },
            { "html", new FileType("HTML Document", "Html.gif", "text/html") },
            { "css", new FileType("Style Sheet", "Css.gif", "text/css") },
            { "js", new FileType("JavaScript File", "JavaScript.gif", "application/javascript") },
            { "json", new FileType("JSON Document", "JavaScript.gif", "application/json") },
            { "cs", new FileType("C# Source File", "CSharp.gif", "text/plain") },
            { "vb", new FileType("Visual Basic Source File", "VisualBasic.gif", "text/plain") },
            { "java", new FileType("Java Source File", "Java.gif", "text/plain") },
            { "c", new FileType("C Source File", "Cpp.gif", "text/plain") },
            { "cpp", new FileType("C++ Source File", "Cpp.gif", "text/plain") },
            { "h", new FileType("C/C++ Header File", "Cpp.gif", "text/plain") },
            { "py", new FileType("Python Source File", "Python.gif", "text/plain") },
            { "rb", new FileType("Ruby Source File", "Ruby.gif", "text/plain") },
            { "php", new FileType("PHP Source File", "Php.gif", "text/plain") },
            { "sql", new FileType("SQL Script", "Sql.gif", "text/plain") },
            { "aspx", new FileType("ASP.NET Page", "Html.gif", "text/plain") },
            { "pdf", new FileType("Adobe PDF Document", "Pdf.gif", "application/pdf") },
            { "doc", new FileType("Microsoft Word Document", "Word.gif", "application/msword") },
            { "docx", new FileType("Microsoft Word Document", "Word.gif", "application/vnd.openxmlformats-officedocument.wordprocessingml.document") },
            { "xls", new FileType("Microsoft Excel Spreadsheet", "Excel.gif", "application/vnd.ms-excel") },
            { "xlsx", new FileType("Microsoft Excel Spreadsheet", "Excel.gif", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet") },
            { "ppt", new FileType("Microsoft PowerPoint Presentation", "PowerPoint.gif", "application/vnd.ms-powerpoint") },
            { "pptx", new FileType("Microsoft PowerPoint Presentation", "PowerPoint.gif", "application/vnd.openxmlformats-officedocument.presentationml.presentation") },
            { "odt", new FileType("OpenDocument Text", "Word.gif", "application/vnd.oasis.opendocument.text") },
            { "ods", new FileType("OpenDocument Spreadsheet", "Excel.gif", "application/vnd.oasis.opendocument.spreadsheet") },
            { "rtf", new FileType("Rich Text Document", "Word.gif", "application/rtf") },
            { "gif", new FileType("GIF Image", "Image.gif", "image/gif") },
            { "jpg", new FileType("JPEG Image", "Image.gif", "image/jpeg") },
            { "jpeg", new FileType("JPEG Image", "Image.gif", "image/jpeg") },
            { "png", new FileType("PNG Image", "Image.gif", "image/png") },
            { "bmp", new FileType("Bitmap Image", "Image.gif", "image/bmp") },
            { "svg", new FileType("SVG Image", "Image.gif", "image/svg+xml") },
            { "zip", new FileType("Zip Archive", "Zip.gif", "application/zip") },
            { "gz", new FileType("GZip Archive", "Zip.gif", "application/gzip") },
            { "tar", new FileType("Tar Archive", "Zip.gif", "application/x-tar") },
            { "exe", new FileType("Program", "Executable.gif", "application/octet-stream") },
            { "dll", new FileType("Library", "Executable.gif", "application/octet-stream") },
            { "mp3", new FileType("MP3 Audio", "Media.gif", "audio/mpeg") },
            { "mp4", new FileType("MP4 Video", "Media.gif", "video/mp4") },
            { "avi", new FileType("AVI Video", "Media.gif", "video/x-msvideo") }
        };

        /// <summary>
        /// Finds the type of a file from the extension of its name
        /// </summary>
        private static FileType LookupFileType(string filename)
        {
            string extension = String.IsNullOrEmpty(filename) ? "" : Path.GetExtension(filename.Trim());
            if (!String.IsNullOrEmpty(extension))
            {
                FileType fileType;
                if (fileTypes.TryGetValue(extension.TrimStart('.'), out fileType))
                {
                    return fileType;
                }
            }
            return unknownFileType;
        }

        /// <summary>
        /// Returns what a file is, from the extension of its name: the keys 'description', 'icon', 'mimetype' and
        /// 'extension' (the extension without its dot, empty if none)
        /// </summary>
        public static Dictionary<string, string> GetFileTypeInformation(string filename)
        {
            FileType fileType = LookupFileType(filename);
            Dictionary<string, string> information = new Dictionary<string, string>();
            information.Add("description", fileType.Description);
            information.Add("icon", fileType.Icon);
            information.Add("mimetype", fileType.MimeType);
            information.Add("extension", String.IsNullOrEmpty(filename) ? "" : Path.GetExtension(filename.Trim()).TrimStart('.'));
            return information;
        }

        /// <summary>
        /// Returns the name of the icon (in Images/Filetypes) of a file, from the extension of its name
        /// </summary>
        public static string GetFileTypeImage(string filename)
        {
            return LookupFileType(filename).Icon;
        }

        /// <summary>
        /// Returns the MIME type of a file, from the extension of its name
        /// </summary>
        public static string GetFileMimeType(string filename)
        {
            return LookupFileType(filename).MimeType;
        }

        #endregion
    }
}
