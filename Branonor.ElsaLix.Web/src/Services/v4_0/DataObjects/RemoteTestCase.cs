using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a single test case artifact in the system
    /// </summary>
    public class RemoteTestCase : RemoteArtifact
    {
        /// <summary>
        /// The id of the test case (null when creating a new one)
        /// </summary>
        public int? TestCaseId;

        /// <summary>
        /// The id of the user that wrote the test case (null uses the authenticated user)
        /// </summary>
        public int? AuthorId;

        /// <summary>
        /// The id of the user that the test case is assigned to
        /// </summary>
        public int? OwnerId;

        /// <summary>
        /// The priority of the test case
        /// </summary>
        public int? TestCasePriorityId;

        /// <summary>
        /// The name of the test case
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the test case
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the test case was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// Is the test case active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The estimated duration (in minutes)
        /// </summary>
        public int? EstimatedDuration;

        /// <summary>
        /// The test steps of the test case
        /// </summary>
        public List<RemoteTestStep> TestSteps;
    }
}
