using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a source code revision of a build
    /// </summary>
    public class RemoteBuildSourceCode
    {
        /// <summary>
        /// The id of the build
        /// </summary>
        public int BuildId;

        /// <summary>
        /// The key of the revision
        /// </summary>
        public string RevisionKey;

        /// <summary>
        /// The date the revision was added (null uses the current date)
        /// </summary>
        public DateTime? CreationDate;
    }
}
