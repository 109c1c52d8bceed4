using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// This structure holds the version number and the patch number
    /// </summary>
    public class RemoteVersion
    {
        public string Version;
        /// <summary>
        /// Patch is nullable, so a version can arrive without a patch number.
        /// </summary>
        public Nullable<Int32> Patch;
    }
}
