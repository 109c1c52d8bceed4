using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a build-source code file association
    /// </summary>
    public class RemoteBuildSourceCode
    {
        /// <summary>
        /// The id of the build that the file/revision is associated with
        /// </summary>
        public int BuildId;

        /// <summary>
        /// The artifact id of the source code file associated with the build
        /// </summary>
        public string RevisionKey;

        /// <summary>
        /// When this build/file association was added
        /// </summary>
        public DateTime? CreationDate;
    }
}
