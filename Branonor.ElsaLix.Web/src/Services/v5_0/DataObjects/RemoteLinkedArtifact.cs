using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a link to an artifact
    /// </summary>
    public class RemoteLinkedArtifact
    {
        /// <summary>
        /// The id of the linked artifact in the local project
        /// </summary>
        public int ArtifactId;
        
        /// <summary>
        /// The type of the linked artifact
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The name of the linked artifact (read-only)
        /// </summary>
        [ReadOnly]
        public string Name;

        /// <summary>
        /// The status of the linked artifact (read-only)
        /// </summary>
        [ReadOnly]
        public string Status;
    }
}
