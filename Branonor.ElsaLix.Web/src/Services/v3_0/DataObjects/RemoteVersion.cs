using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents the version of Spira, which can be part of the URL path
    /// </summary>
    public class RemoteVersion
    {
        public string Version;

        /// <summary>
        /// Version is text, and Patch is a separate number that may be null.
        /// </summary>
        public int? Patch;
    }
}
