using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a build of a release
    /// </summary>
    public class RemoteBuild
    {
        /// <summary>
        /// The id of the build (null when creating a new one)
        /// </summary>
        public int? BuildId;

        /// <summary>
        /// The status of the build
        /// </summary>
        public int BuildStatusId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The release the build belongs to
        /// </summary>
        public int ReleaseId;

        /// <summary>
        /// The name of the build
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the build
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the build was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The date the build was created (null uses the current date)
        /// </summary>
        public DateTime? CreationDate;

        /// <summary>
        /// The name of the status of the build
        /// </summary>
        public string BuildStatusName;

        /// <summary>
        /// The source code revisions of the build
        /// </summary>
        public List<RemoteBuildSourceCode> Revisions;
    }
}
