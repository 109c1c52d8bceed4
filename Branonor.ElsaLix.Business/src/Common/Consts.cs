using System.Text;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The encodings the application reads and writes text with
    /// </summary>
    public static class Consts
    {
        /// <summary>UTF-8 without a byte order mark</summary>
        public static readonly Encoding Utf8NoBom = new UTF8Encoding(false);

        /// <summary>The encoding of the application's log file</summary>
        public static readonly Encoding LogFileEncoding = Utf8NoBom;
    }
}
