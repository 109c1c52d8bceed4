using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a single task artifact in the system
    /// </summary>
    public class RemoteTask : RemoteArtifact
    {
        /// <summary>
        /// The id of the task (null when creating a new one)
        /// </summary>
        public int? TaskId;

        /// <summary>
        /// The status of the task
        /// </summary>
        public int TaskStatusId;

        /// <summary>
        /// The requirement the task belongs to
        /// </summary>
        public int? RequirementId;

        /// <summary>
        /// The release/iteration the task is scheduled for
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The id of the user that created the task (null uses the authenticated user)
        /// </summary>
        public int? CreatorId;

        /// <summary>
        /// The id of the user that the task is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The priority of the task
        /// </summary>
        public int? TaskPriorityId;

        /// <summary>
        /// The name of the task
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the task
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the task starts
        /// </summary>
        public DateTime? StartDate;

        /// <summary>
        /// The date the task ends
        /// </summary>
        public DateTime? EndDate;

        /// <summary>
        /// The estimated effort (in minutes)
        /// </summary>
        public int? EstimatedEffort;

        /// <summary>
        /// The actual effort (in minutes)
        /// </summary>
        public int? ActualEffort;

        /// <summary>
        /// The remaining effort (in minutes)
        /// </summary>
        public int? RemainingEffort;
    }
}
