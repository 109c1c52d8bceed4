using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an Build in the system
    /// </summary>
    /// <remarks>
    /// Artifact Type Id: 9
    /// </remarks>
    public class RemoteBuild
    {
        /// <summary>
        /// The id of the Build, should NOT be specified on updates
        /// </summary>
        public int? BuildId;

        /// <summary>
        /// The id of the status of the Build
        /// </summary>
        /// <remarks>
        /// Predefined values are:
        ///  5 - In Progress     ->  "Buildstatus_InProgress"
        ///  6 - Succeeded       ->  "Buildstatus_Succeeded"
        ///  7 - Failed          ->  "Buildstatus_Failed"
        ///  8 - Abandoned       ->  "Buildstatus_Abandoned"
        /// </remarks>
        public int BuildStatusId;

        /// <summary>
        /// The id of the project that the build belongs to
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The id of the release that the build belongs to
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
        /// The last date the build properties were modified
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The date the build started running
        /// </summary>
        public DateTime? CreationDate;

        /// <summary>
        /// The name of the Build status. Read Only
        /// </summary>
        public string BuildStatusName;

        /// <summary>
        /// Holds the list of associated source code revisions (Read-only)
        /// </summary>
        public List<RemoteBuildSourceCode> Revisions;
    }
}
