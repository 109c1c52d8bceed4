using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an association (link) between two artifacts
    /// </summary>
    public class RemoteAssociation
    {
        /// <summary>
        /// The id of the association (null when creating a new one)
        /// </summary>
        public int? ArtifactLinkId;

        /// <summary>
        /// The id of the artifact the association starts from
        /// </summary>
        public int SourceArtifactId;

        /// <summary>
        /// The type of the artifact the association starts from
        /// </summary>
        public int SourceArtifactTypeId;

        /// <summary>
        /// The id of the artifact the association points to
        /// </summary>
        public int DestArtifactId;

        /// <summary>
        /// The type of the artifact the association points to
        /// </summary>
        public int DestArtifactTypeId;

        /// <summary>
        /// The type of association
        /// </summary>
        public int ArtifactLinkTypeId;

        /// <summary>
        /// The id of the user that created the association (null uses the authenticated user)
        /// </summary>
        public int? CreatorId;

        /// <summary>
        /// The comment on the association
        /// </summary>
        public string Comment;

        /// <summary>
        /// The date the association was created (null uses the current date)
        /// </summary>
        public DateTime? CreationDate;
    }
}
