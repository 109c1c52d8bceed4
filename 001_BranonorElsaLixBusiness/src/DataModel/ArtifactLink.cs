using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// An association seen from one of its artifacts, with the other artifact's name and the creator's name
    /// (view VW_ARTIFACT_LINK_LIST; each link gives one row for each side)
    /// </summary>
    public class ArtifactLinkView : Entity
    {
        public int ArtifactLinkId { get; set; }
        public int SourceArtifactId { get; set; }
        public int SourceArtifactTypeId { get; set; }
        public int ArtifactId { get; set; }
        public int ArtifactTypeId { get; set; }
        public string ArtifactTypeName { get; set; }
        public string ArtifactName { get; set; }
        public int ArtifactLinkTypeId { get; set; }
        public string ArtifactLinkTypeName { get; set; }
        public int CreatorId { get; set; }
        public string CreatorName { get; set; }
        public DateTime CreationDate { get; set; }
        public string Comment { get; set; }
    }
}
