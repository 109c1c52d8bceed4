using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A document: an uploaded file or a URL (TST_ATTACHMENT)
    /// </summary>
    public class Attachment : Artifact
    {
        /// <summary>
        /// The kinds of attachment (TST_ATTACHMENT_TYPE)
        /// </summary>
        public enum AttachmentTypeEnum
        {
            File = 1,
            URL = 2
        }

        public int AttachmentId { get; set; }
        public int AttachmentTypeId { get; set; }
        public int DocumentTypeId { get; set; }
        public int? DocumentStatusId { get; set; }
        public int AuthorId { get; set; }
        public int EditorId { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public DateTime UploadDate { get; set; }
        public DateTime EditedDate { get; set; }
        public DateTime ConcurrencyDate { get; set; }
        public int Size { get; set; }
        public string CurrentVersion { get; set; }
        public string Tags { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>The type of artifact of a document</summary>
        public override ArtifactTypeEnum ArtifactType
        {
            get { return ArtifactTypeEnum.Document; }
        }

        /// <summary>The id of the document</summary>
        public override int ArtifactId
        {
            get { return AttachmentId; }
        }
    }

    /// <summary>
    /// A version of a document (TST_ATTACHMENT_VERSION)
    /// </summary>
    public class AttachmentVersion : Entity
    {
        public int AttachmentVersionId { get; set; }
        public int AttachmentId { get; set; }
        public int AuthorId { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public DateTime UploadDate { get; set; }
        public int Size { get; set; }
        public string VersionNumber { get; set; }
        public bool IsCurrent { get; set; }

        /// <summary>The document that the version belongs to</summary>
        public Attachment Attachment { get; set; }
    }

    /// <summary>
    /// A version of a document with the author's name (view VW_ATTACHMENT_VERSION_LIST)
    /// </summary>
    public class AttachmentVersionView : Entity
    {
        public int AttachmentVersionId { get; set; }
        public int AttachmentId { get; set; }
        public int AuthorId { get; set; }
        public string AuthorName { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public DateTime UploadDate { get; set; }
        public int Size { get; set; }
        public string VersionNumber { get; set; }
        public bool IsCurrent { get; set; }
    }

    /// <summary>
    /// The presence of a document in a project, in one of the project's folders (TST_PROJECT_ATTACHMENT)
    /// </summary>
    public class ProjectAttachment : Entity
    {
        public int ProjectId { get; set; }
        public int AttachmentId { get; set; }
        public int ProjectAttachmentFolderId { get; set; }
        public bool IsKeyDocument { get; set; }

        /// <summary>The document</summary>
        public Attachment Attachment { get; set; }
    }

    /// <summary>
    /// A document of a project with its folder, type, status and people (view VW_PROJECT_ATTACHMENT_LIST)
    /// </summary>
    public class ProjectAttachmentView : Entity
    {
        public int AttachmentId { get; set; }
        public int ProjectId { get; set; }
        public int ProjectAttachmentFolderId { get; set; }
        public string ProjectAttachmentFolderName { get; set; }
        public bool IsKeyDocument { get; set; }
        public int AttachmentTypeId { get; set; }
        public string AttachmentTypeName { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentTypeName { get; set; }
        public int? DocumentStatusId { get; set; }
        public string DocumentStatusName { get; set; }
        public int AuthorId { get; set; }
        public string AuthorName { get; set; }
        public int EditorId { get; set; }
        public string EditorName { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public DateTime UploadDate { get; set; }
        public DateTime EditedDate { get; set; }
        public DateTime ConcurrencyDate { get; set; }
        public int Size { get; set; }
        public string CurrentVersion { get; set; }
        public string Tags { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// The attachment of a document to an artifact (TST_ARTIFACT_ATTACHMENT)
    /// </summary>
    public class ArtifactAttachment : Entity
    {
        public int ArtifactId { get; set; }
        public int ArtifactTypeId { get; set; }
        public int AttachmentId { get; set; }
        public int ProjectId { get; set; }
    }

    /// <summary>
    /// An artifact that a document is attached to, with its name (view VW_ARTIFACT_ATTACHMENT_LIST)
    /// </summary>
    public class ArtifactAttachmentView : Entity
    {
        public int ArtifactId { get; set; }
        public int ArtifactTypeId { get; set; }
        public string ArtifactTypeName { get; set; }
        public string ArtifactName { get; set; }
        public string ArtifactStatusName { get; set; }
        public int AttachmentId { get; set; }
        public int ProjectId { get; set; }
    }

    /// <summary>
    /// A folder of documents in a project (TST_PROJECT_ATTACHMENT_FOLDER)
    /// </summary>
    public class ProjectAttachmentFolder : Entity
    {
        public int ProjectAttachmentFolderId { get; set; }
        public int ProjectId { get; set; }
        public int? ParentProjectAttachmentFolderId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A document folder of a project with its place in the folder tree (view VW_PROJECT_ATTACHMENT_FOLDER_HIERARCHY).
    /// IndentLevel is the path of the folder: three characters per level (AAA, AAAAAB, ...)
    /// </summary>
    public class ProjectAttachmentFolderHierarchy : Entity
    {
        public int ProjectAttachmentFolderId { get; set; }
        public int ProjectId { get; set; }
        public int? ParentProjectAttachmentFolderId { get; set; }
        public string Name { get; set; }
        public string IndentLevel { get; set; }
        public int HierarchyLevel { get; set; }
    }

    /// <summary>
    /// A type of document in a project template (TST_DOCUMENT_TYPE)
    /// </summary>
    public class DocumentType : Entity
    {
        public int DocumentTypeId { get; set; }
        public int ProjectTemplateId { get; set; }
        public int? DocumentWorkflowId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// A status of a document in a project template (TST_DOCUMENT_STATUS)
    /// </summary>
    public class DocumentStatus : Entity
    {
        public int DocumentStatusId { get; set; }
        public int ProjectTemplateId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
        public bool IsOpenStatus { get; set; }
        public int Position { get; set; }
    }
}
