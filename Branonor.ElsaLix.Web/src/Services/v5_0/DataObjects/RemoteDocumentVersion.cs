using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a document version artifact in the system
    /// </summary>
    public class RemoteDocumentVersion
    {
        /// <summary>
        /// The id of the document version. Do not specify on create operations
        /// </summary>
        public Nullable<int> AttachmentVersionId;

        /// <summary>
        /// The id of the parent document
        /// </summary>
        public int AttachmentId;

        /// <summary>
        /// The id of the user that made the change
        /// </summary>
        public Nullable<int> AuthorId;

        /// <summary>
        /// The filename of the attachment or URL
        /// </summary>
        public string FilenameOrUrl;

        /// <summary>
        /// A free-format description of the changes made.
        /// </summary>
        public string Description;

        /// <summary>
        /// The date at which the document was uploaded
        /// </summary>
        public DateTime UploadDate;

        /// <summary>
        /// The size (in bytes) of the current version of the document
        /// </summary>
        public int Size;

        /// <summary>
        /// The version number of the current version of the document
        /// </summary>
        public string VersionNumber;

        /// <summary>
        /// The name of the author
        /// </summary>
        public string AuthorName;
    }
}
