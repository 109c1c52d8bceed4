using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// An association seen from one of its artifacts, with the other artifact's name and the creator's name
    /// (view VW_ARTIFACT_LINK_LIST; each link gives one row for each side)
    /// </summary>
    public class ArtifactLinkView : Entity
    {
        /// <summary>Artifact link id</summary>
        public int ArtifactLinkId { get; set; }
        /// <summary>Source artifact id</summary>
        public int SourceArtifactId { get; set; }
        /// <summary>Source artifact type id</summary>
        public int SourceArtifactTypeId { get; set; }
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Artifact type name</summary>
        public string ArtifactTypeName { get; set; }
        /// <summary>Artifact name</summary>
        public string ArtifactName { get; set; }
        /// <summary>Artifact link type id</summary>
        public int ArtifactLinkTypeId { get; set; }
        /// <summary>Artifact link type name</summary>
        public string ArtifactLinkTypeName { get; set; }
        /// <summary>Creator id</summary>
        public int CreatorId { get; set; }
        /// <summary>Creator name</summary>
        public string CreatorName { get; set; }
        /// <summary>Creation date</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>Comment</summary>
        public string Comment { get; set; }
    }
}
