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

        /// <summary>Attachment id</summary>
        public int AttachmentId { get; set; }
        /// <summary>Attachment type id</summary>
        public int AttachmentTypeId { get; set; }
        /// <summary>Document type id</summary>
        public int DocumentTypeId { get; set; }
        /// <summary>Document status id</summary>
        public int? DocumentStatusId { get; set; }
        /// <summary>Author id</summary>
        public int AuthorId { get; set; }
        /// <summary>Editor id</summary>
        public int EditorId { get; set; }
        /// <summary>Filename</summary>
        public string Filename { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Upload date</summary>
        public DateTime UploadDate { get; set; }
        /// <summary>Edited date</summary>
        public DateTime EditedDate { get; set; }
        /// <summary>Concurrency date</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>Size</summary>
        public int Size { get; set; }
        /// <summary>Current version</summary>
        public string CurrentVersion { get; set; }
        /// <summary>Tags</summary>
        public string Tags { get; set; }
        /// <summary>Is deleted</summary>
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
        /// <summary>Attachment version id</summary>
        public int AttachmentVersionId { get; set; }
        /// <summary>Attachment id</summary>
        public int AttachmentId { get; set; }
        /// <summary>Author id</summary>
        public int AuthorId { get; set; }
        /// <summary>Filename</summary>
        public string Filename { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Upload date</summary>
        public DateTime UploadDate { get; set; }
        /// <summary>Size</summary>
        public int Size { get; set; }
        /// <summary>Version number</summary>
        public string VersionNumber { get; set; }
        /// <summary>Is current</summary>
        public bool IsCurrent { get; set; }

        /// <summary>The document that the version belongs to</summary>
        public Attachment Attachment { get; set; }
    }

    /// <summary>
    /// A version of a document with the author's name (view VW_ATTACHMENT_VERSION_LIST)
    /// </summary>
    public class AttachmentVersionView : Entity
    {
        /// <summary>Attachment version id</summary>
        public int AttachmentVersionId { get; set; }
        /// <summary>Attachment id</summary>
        public int AttachmentId { get; set; }
        /// <summary>Author id</summary>
        public int AuthorId { get; set; }
        /// <summary>Author name</summary>
        public string AuthorName { get; set; }
        /// <summary>Filename</summary>
        public string Filename { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Upload date</summary>
        public DateTime UploadDate { get; set; }
        /// <summary>Size</summary>
        public int Size { get; set; }
        /// <summary>Version number</summary>
        public string VersionNumber { get; set; }
        /// <summary>Is current</summary>
        public bool IsCurrent { get; set; }
    }

    /// <summary>
    /// The presence of a document in a project, in one of the project's folders (TST_PROJECT_ATTACHMENT)
    /// </summary>
    public class ProjectAttachment : Entity
    {
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Attachment id</summary>
        public int AttachmentId { get; set; }
        /// <summary>Project attachment folder id</summary>
        public int ProjectAttachmentFolderId { get; set; }
        /// <summary>Is key document</summary>
        public bool IsKeyDocument { get; set; }

        /// <summary>The document</summary>
        public Attachment Attachment { get; set; }
    }

    /// <summary>
    /// A document of a project with its folder, type, status and people (view VW_PROJECT_ATTACHMENT_LIST)
    /// </summary>
    public class ProjectAttachmentView : Entity
    {
        /// <summary>Attachment id</summary>
        public int AttachmentId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Project attachment folder id</summary>
        public int ProjectAttachmentFolderId { get; set; }
        /// <summary>Project attachment folder name</summary>
        public string ProjectAttachmentFolderName { get; set; }
        /// <summary>Is key document</summary>
        public bool IsKeyDocument { get; set; }
        /// <summary>Attachment type id</summary>
        public int AttachmentTypeId { get; set; }
        /// <summary>Attachment type name</summary>
        public string AttachmentTypeName { get; set; }
        /// <summary>Document type id</summary>
        public int DocumentTypeId { get; set; }
        /// <summary>Document type name</summary>
        public string DocumentTypeName { get; set; }
        /// <summary>Document status id</summary>
        public int? DocumentStatusId { get; set; }
        /// <summary>Document status name</summary>
        public string DocumentStatusName { get; set; }
        /// <summary>Author id</summary>
        public int AuthorId { get; set; }
        /// <summary>Author name</summary>
        public string AuthorName { get; set; }
        /// <summary>Editor id</summary>
        public int EditorId { get; set; }
        /// <summary>Editor name</summary>
        public string EditorName { get; set; }
        /// <summary>Filename</summary>
        public string Filename { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Upload date</summary>
        public DateTime UploadDate { get; set; }
        /// <summary>Edited date</summary>
        public DateTime EditedDate { get; set; }
        /// <summary>Concurrency date</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>Size</summary>
        public int Size { get; set; }
        /// <summary>Current version</summary>
        public string CurrentVersion { get; set; }
        /// <summary>Tags</summary>
        public string Tags { get; set; }
        /// <summary>Is deleted</summary>
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// The attachment of a document to an artifact (TST_ARTIFACT_ATTACHMENT)
    /// </summary>
    public class ArtifactAttachment : Entity
    {
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Attachment id</summary>
        public int AttachmentId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
    }

    /// <summary>
    /// An artifact that a document is attached to, with its name (view VW_ARTIFACT_ATTACHMENT_LIST)
    /// </summary>
    public class ArtifactAttachmentView : Entity
    {
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Artifact type name</summary>
        public string ArtifactTypeName { get; set; }
        /// <summary>Artifact name</summary>
        public string ArtifactName { get; set; }
        /// <summary>Artifact status name</summary>
        public string ArtifactStatusName { get; set; }
        /// <summary>Attachment id</summary>
        public int AttachmentId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
    }

    /// <summary>
    /// A folder of documents in a project (TST_PROJECT_ATTACHMENT_FOLDER)
    /// </summary>
    public class ProjectAttachmentFolder : Entity
    {
        /// <summary>Project attachment folder id</summary>
        public int ProjectAttachmentFolderId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Parent project attachment folder id</summary>
        public int? ParentProjectAttachmentFolderId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// A document folder of a project with its place in the folder tree (view VW_PROJECT_ATTACHMENT_FOLDER_HIERARCHY).
    /// IndentLevel is the path of the folder: three characters per level (AAA, AAAAAB, ...)
    /// </summary>
    public class ProjectAttachmentFolderHierarchy : Entity
    {
        /// <summary>Project attachment folder id</summary>
        public int ProjectAttachmentFolderId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Parent project attachment folder id</summary>
        public int? ParentProjectAttachmentFolderId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Indent level</summary>
        public string IndentLevel { get; set; }
        /// <summary>Hierarchy level</summary>
        public int HierarchyLevel { get; set; }
    }

    /// <summary>
    /// A type of document in a project template (TST_DOCUMENT_TYPE)
    /// </summary>
    public class DocumentType : Entity
    {
        /// <summary>Document type id</summary>
        public int DocumentTypeId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Document workflow id</summary>
        public int? DocumentWorkflowId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is default</summary>
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// A status of a document in a project template (TST_DOCUMENT_STATUS)
    /// </summary>
    public class DocumentStatus : Entity
    {
        /// <summary>Document status id</summary>
        public int DocumentStatusId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is default</summary>
        public bool IsDefault { get; set; }
        /// <summary>Is open status</summary>
        public bool IsOpenStatus { get; set; }
        /// <summary>Position</summary>
        public int Position { get; set; }
    }
}
