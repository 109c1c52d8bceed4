/*
 * Carries one link between a source artifact and a destination artifact, each given by an ID and
 * an artifact type ID. It also holds an optional comment, creator and creation date, and display
 * names for the destination and the creator.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents an other-to-other association (like requirement to test case)
    /// </summary>
    public class RemoteAssociation
    {
        /// <summary>
        /// This ID is nullable, so it can be left unset, while the source and destination IDs are
        /// always required.
        /// </summary>
        public int? ArtifactLinkId;

        public int SourceArtifactId;

        public int SourceArtifactTypeId;

        public int DestArtifactId;

        public int DestArtifactTypeId;

        public int? CreatorId;

        public string Comment;

        public System.DateTime? CreationDate;

        public string DestArtifactName;

        public string DestArtifactTypeName;

        public string CreatorName;
   }
}
