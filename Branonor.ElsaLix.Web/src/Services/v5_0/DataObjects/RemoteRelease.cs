using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a single release/iteration artifact in the system
    /// </summary>
    public class RemoteRelease : RemoteArtifact
    {
        /// <summary>
        /// The id of the release (null when creating a new one)
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The id of the user that created the release (null uses the authenticated user)
        /// </summary>
        public int? CreatorId;

        /// <summary>
        /// The id of the user that owns the release
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The name of the release
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the release
        /// </summary>
        public string Description;

        /// <summary>
        /// The version number of the release
        /// </summary>
        public string VersionNumber;

        /// <summary>
        /// The status of the release
        /// </summary>
        public int ReleaseStatusId;

        /// <summary>
        /// The type of release (major release, minor release, iteration, phase)
        /// </summary>
        public int ReleaseTypeId;

        /// <summary>
        /// The date the release starts
        /// </summary>
        public DateTime StartDate;

        /// <summary>
        /// The date the release ends
        /// </summary>
        public DateTime EndDate;

        /// <summary>
        /// The number of resources working on the release
        /// </summary>
        public decimal ResourceCount;

        /// <summary>
        /// The number of non-working days in the release
        /// </summary>
        public int DaysNonWorking;
    }
}
