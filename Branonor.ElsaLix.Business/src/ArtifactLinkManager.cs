using System;
using System.Collections;
using System.Collections.Generic;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The business object of the associations between artifacts (TST_ARTIFACT_LINK) and of the artifacts a
    /// document is attached to
    /// </summary>
    public class ArtifactLinkManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ArtifactLinkManager::";

        /// <summary>
        /// Associates two artifacts
        /// </summary>
        /// <param name="projectId">The project the association is made in</param>
        /// <param name="sourceArtifactType">The type of the artifact the association is made from</param>
        /// <param name="sourceArtifactId">The artifact the association is made from</param>
        /// <param name="destArtifactType">The type of the associated artifact</param>
        /// <param name="destArtifactId">The associated artifact</param>
        /// <param name="creatorId">The user making the association</param>
        /// <param name="comment">A comment</param>
        /// <param name="creationDate">When it was made</param>
        /// <param name="artifactLinkType">The kind of association</param>
        /// <returns>The id of the association</returns>
        /// <exception cref="ArtifactLinkSelfReferentialException">An artifact cannot be associated with itself</exception>
        /// <exception cref="ArtifactLinkDestNotFoundException">The associated artifact does not exist</exception>
        /// <exception cref="ArtifactLinkDuplicateException">The two artifacts are already associated</exception>
        public int Insert(int projectId, Artifact.ArtifactTypeEnum sourceArtifactType, int sourceArtifactId, Artifact.ArtifactTypeEnum destArtifactType, int destArtifactId,
            int creatorId, string comment, DateTime creationDate, ArtifactLink.ArtifactLinkTypeEnum artifactLinkType = ArtifactLink.ArtifactLinkTypeEnum.Related)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (sourceArtifactType == destArtifactType && sourceArtifactId == destArtifactId)
            {
                throw new ArtifactLinkSelfReferentialException("An artifact cannot be associated with itself");
            }
            if (!ArtifactExists(destArtifactType, destArtifactId))
            {
                throw new ArtifactLinkDestNotFoundException("The artifact " + destArtifactType + " " + destArtifactId + " does not exist");
            }
            if (!ArtifactExists(sourceArtifactType, sourceArtifactId))
            {
                throw new ArtifactNotExistsException("The artifact " + sourceArtifactType + " " + sourceArtifactId + " does not exist");
            }
            long existing = Scalar<long>(
                @"SELECT COUNT(*) FROM TST_ARTIFACT_LINK
                  WHERE (SOURCE_ARTIFACT_TYPE_ID = @SourceType AND SOURCE_ARTIFACT_ID = @SourceId AND DEST_ARTIFACT_TYPE_ID = @DestType AND DEST_ARTIFACT_ID = @DestId)
                     OR (SOURCE_ARTIFACT_TYPE_ID = @DestType AND SOURCE_ARTIFACT_ID = @DestId AND DEST_ARTIFACT_TYPE_ID = @SourceType AND DEST_ARTIFACT_ID = @SourceId)",
                new { SourceType = (int)sourceArtifactType, SourceId = sourceArtifactId, DestType = (int)destArtifactType, DestId = destArtifactId });
            if (existing > 0)
            {
                throw new ArtifactLinkDuplicateException("The two artifacts are already associated");
            }

            ArtifactLink artifactLink = new ArtifactLink();
            artifactLink.SourceArtifactTypeId = (int)sourceArtifactType;
            artifactLink.SourceArtifactId = sourceArtifactId;
            artifactLink.DestArtifactTypeId = (int)destArtifactType;
            artifactLink.DestArtifactId = destArtifactId;
            artifactLink.ArtifactLinkTypeId = (int)artifactLinkType;
            artifactLink.CreatorId = creatorId;
            artifactLink.CreationDate = creationDate;
            artifactLink.Comment = String.IsNullOrEmpty(comment) ? null : comment;
            int artifactLinkId = Insert(artifactLink, "TST_ARTIFACT_LINK", "ARTIFACT_LINK_ID");

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return artifactLinkId;
        }

        /// <summary>
        /// Saves the changes made to an association (its kind and comment)
        /// </summary>
        /// <param name="artifactLink">The association, retrieved and changed</param>
        /// <param name="userId">The user making the change</param>
        /// <exception cref="ArtifactNotExistsException">The association no longer exists</exception>
        public void Update(ArtifactLink artifactLink, int userId)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (artifactLink.SourceArtifactTypeId == artifactLink.DestArtifactTypeId && artifactLink.SourceArtifactId == artifactLink.DestArtifactId)
            {
                throw new ArtifactLinkSelfReferentialException("An artifact cannot be associated with itself");
            }
            if (Update(artifactLink, "TST_ARTIFACT_LINK", "ARTIFACT_LINK_ID") == 0)
            {
                throw new ArtifactNotExistsException("Association " + artifactLink.ArtifactLinkId + " does not exist");
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves an association
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such association</exception>
        public ArtifactLink RetrieveById(int artifactLinkId)
        {
            ArtifactLink artifactLink = QueryFirst<ArtifactLink>("SELECT * FROM TST_ARTIFACT_LINK WHERE ARTIFACT_LINK_ID = @Id", new { Id = artifactLinkId });
            if (artifactLink == null)
            {
                throw new ArtifactNotExistsException("Association " + artifactLinkId + " does not exist");
            }
            return artifactLink;
        }

        /// <summary>
        /// Retrieves the associations of an artifact, each seen from it (ArtifactId is the other artifact)
        /// </summary>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="sortProperty">The property to sort by (null for the creation date)</param>
        /// <param name="sortAscending">Ascending sort</param>
        /// <param name="filters">The filters (property name -> value)</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours), for date filters</param>
        public List<ArtifactLinkView> RetrieveByArtifactId(Artifact.ArtifactTypeEnum artifactType, int artifactId, string sortProperty = null, bool sortAscending = true, Hashtable filters = null, double utcOffset = 0)
        {
            return new ListQuery(typeof(ArtifactLinkView))
                .And("SOURCE_ARTIFACT_TYPE_ID = @Type AND SOURCE_ARTIFACT_ID = @Id", ListQuery.P("Type", (int)artifactType), ListQuery.P("Id", artifactId))
                .Filters(filters, utcOffset)
                .Page<ArtifactLinkView>("VW_ARTIFACT_LINK_LIST", String.IsNullOrEmpty(sortProperty) ? "CreationDate" : sortProperty, sortAscending, "ARTIFACT_LINK_ID", 1, Int32.MaxValue);
        }

        /// <summary>
        /// Retrieves the artifacts of a project that a document is attached to
        /// </summary>
        public List<ArtifactAttachmentView> RetrieveByAttachmentId(int projectId, int attachmentId)
        {
            return Query<ArtifactAttachmentView>(
                "SELECT * FROM VW_ARTIFACT_ATTACHMENT_LIST WHERE PROJECT_ID = @ProjectId AND ATTACHMENT_ID = @AttachmentId ORDER BY ARTIFACT_TYPE_ID, ARTIFACT_ID",
                new { ProjectId = projectId, AttachmentId = attachmentId });
        }

        /// <summary>Does an artifact exist (and is it not in the recycle bin)</summary>
        internal static bool ArtifactExists(Artifact.ArtifactTypeEnum artifactType, int artifactId)
        {
            string key = Scalar<string>("SELECT FN_ARTIFACT_COLUMN(@Type, @Id, FN_ARTIFACT_TABLE(@Type) || '_ID')", new { Type = (int)artifactType, Id = artifactId });
            if (key == null)
            {
                return false;
            }
            string deleted = Scalar<string>("SELECT FN_ARTIFACT_COLUMN(@Type, @Id, 'IS_DELETED')", new { Type = (int)artifactType, Id = artifactId });
            return deleted == null || !deleted.StartsWith("t", StringComparison.OrdinalIgnoreCase);
        }
    }
}
