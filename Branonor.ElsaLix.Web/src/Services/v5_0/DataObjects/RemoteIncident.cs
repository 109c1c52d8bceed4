using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a single incident artifact in the system
    /// </summary>
    public class RemoteIncident : RemoteArtifact
    {
        /// <summary>
        /// The id of the incident (null when creating a new one)
        /// </summary>
        public int? IncidentId;

        /// <summary>
        /// The priority of the incident
        /// </summary>
        public int? PriorityId;

        /// <summary>
        /// The severity of the incident
        /// </summary>
        public int? SeverityId;

        /// <summary>
        /// The status of the incident (null uses the default status)
        /// </summary>
        public int? IncidentStatusId;

        /// <summary>
        /// The type of the incident (null uses the default type)
        /// </summary>
        public int? IncidentTypeId;

        /// <summary>
        /// The id of the user that detected the incident (null uses the authenticated user)
        /// </summary>
        public int? OpenerId;

        /// <summary>
        /// The id of the user that the incident is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The ids of the test run steps that the incident is linked to
        /// </summary>
        public List<int> TestRunStepIds;

        /// <summary>
        /// The release the incident was detected in
        /// </summary>
        public int? DetectedReleaseId;

        /// <summary>
        /// The release the incident is resolved in
        /// </summary>
        public int? ResolvedReleaseId;

        /// <summary>
        /// The release the fix was verified in
        /// </summary>
        public int? VerifiedReleaseId;

        /// <summary>
        /// The name of the incident
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the incident
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the incident was created (null uses the current date)
        /// </summary>
        public DateTime? CreationDate;

        /// <summary>
        /// The date work on the incident started
        /// </summary>
        public DateTime? StartDate;

        /// <summary>
        /// The date the incident was closed
        /// </summary>
        public DateTime? ClosedDate;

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

        /// <summary>
        /// The build that the incident was fixed in
        /// </summary>
        public int? FixedBuildId;

        /// <summary>
        /// The ids of the components that the incident belongs to
        /// </summary>
        public List<int> ComponentIds;
    }
}
