using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A link (association) between two artifacts: a row of TST_ARTIFACT_LINK
    /// </summary>
    /// <remarks>
    /// An entity of the data model: the services that use it (with ArtifactLinkManager) import only
    /// Branonor.ElsaLix.Business and Branonor.ElsaLix.DataModel (e.g. Services/v6_0/SoapService.AssociationCreation.cs),
    /// so it is declared in the DataModel namespace.
    /// </remarks>
    public class ArtifactLink : Entity
    {
        /// <summary>
        /// The kinds of link between two artifacts
        /// </summary>
        public enum ArtifactLinkTypeEnum
        {
            /// <summary>The artifacts are related</summary>
            RelatedTo = 1,
            /// <summary>The artifacts are related</summary>
            Related = 1,
            /// <summary>The source artifact depends on the destination one</summary>
            Depends = 2
        }

        /// <summary>The id of the link</summary>
        public int ArtifactLinkId { get; set; }

        /// <summary>The id of the artifact the link starts from</summary>
        public int SourceArtifactId { get; set; }

        /// <summary>The artifact type of the artifact the link starts from</summary>
        public int SourceArtifactTypeId { get; set; }

        /// <summary>The id of the artifact the link goes to</summary>
        public int DestArtifactId { get; set; }

        /// <summary>The artifact type of the artifact the link goes to</summary>
        public int DestArtifactTypeId { get; set; }

        /// <summary>The user who made the link</summary>
        public int CreatorId { get; set; }

        /// <summary>When the link was made</summary>
        public DateTime CreationDate { get; set; }

        /// <summary>The comment on the link</summary>
        public string Comment { get; set; }

        /// <summary>The kind of link (see <see cref="ArtifactLinkTypeEnum"/>)</summary>
        public int ArtifactLinkTypeId { get; set; }
    }
}
