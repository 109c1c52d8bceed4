using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a single requirement artifact in the system
    /// </summary>
    public class RemoteRequirement : RemoteArtifact
    {
        /// <summary>
        /// The id of the requirement (null when creating a new one)
        /// </summary>
        public int? RequirementId;

        /// <summary>
        /// The status of the requirement (null uses the default status)
        /// </summary>
        public int? StatusId;

        /// <summary>
        /// The type of requirement
        /// </summary>
        public int RequirementTypeId;

        /// <summary>
        /// The id of the user that wrote the requirement (null uses the authenticated user)
        /// </summary>
        public int? AuthorId;

        /// <summary>
        /// The id of the user that the requirement is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The importance of the requirement
        /// </summary>
        public int? ImportanceId;

        /// <summary>
        /// The release/iteration that the requirement is scheduled for
        /// </summary>
        public int? ReleaseId;

        /// <summary>
        /// The component that the requirement belongs to
        /// </summary>
        public int? ComponentId;

        /// <summary>
        /// The name of the requirement
        /// </summary>
        public string Name;

        /// <summary>
        /// The detailed description of the requirement
        /// </summary>
        public string Description;

        /// <summary>
        /// The estimate of the requirement in story points
        /// </summary>
        public decimal? EstimatePoints;

        /// <summary>
        /// The steps (scenario) of the requirement
        /// </summary>
        public List<RemoteRequirementStep> Steps;
    }
}
