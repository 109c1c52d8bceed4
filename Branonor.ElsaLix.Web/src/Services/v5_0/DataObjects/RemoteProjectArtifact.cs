using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a project artifact assignment. Is used to copy artifacts from one project to another
    /// </summary>
    public class RemoteProjectArtifact
    {
        /// <summary>
        /// The target project id
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The list of IDs of the artifacts of the particular type to be inserted. They should all belong to the same source project and artifact type
        /// </summary>
        public List<int> ArtifactIds;
    }
}
