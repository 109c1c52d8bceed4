using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents the version of the application
    /// </summary>
    public class RemoteVersion
    {
        /// <summary>
        /// The version number
        /// </summary>
        public string Version;

        /// <summary>
        /// The patch number
        /// </summary>
        public int? Patch;
    }
}
