using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a single test set artifact in the system
    /// </summary>
    public class RemoteTestSet : RemoteArtifact
    {
        /// <summary>
        /// The id of the test set (null when creating a new one)
        /// </summary>
        public int? TestSetId;

        /// <summary>
        /// The status of the test set
        /// </summary>
        public int TestSetStatusId;

        /// <summary>
        /// The id of the user that created the test set (null uses the authenticated user)
        /// </summary>
        public int? CreatorId;

        /// <summary>
        /// The id of the user that the test set is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The release/iteration the test set is scheduled for
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The automation host that runs the test set
        /// </summary>
        public int? AutomationHostId;

        /// <summary>
        /// How often the test set recurs
        /// </summary>
        public int? RecurrenceId;

        /// <summary>
        /// The name of the test set
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the test set
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the test set was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The date the test set is planned to be executed
        /// </summary>
        public DateTime? PlannedDate;
    }
}
