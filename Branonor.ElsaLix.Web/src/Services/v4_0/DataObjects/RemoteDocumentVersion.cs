using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a version of a document
    /// </summary>
    public class RemoteDocumentVersion
    {
        /// <summary>
        /// The id of the version (null when creating a new one)
        /// </summary>
        public int? AttachmentVersionId;

        /// <summary>
        /// The id of the document
        /// </summary>
        public int AttachmentId;

        /// <summary>
        /// The id of the user that uploaded the version (null uses the authenticated user)
        /// </summary>
        public int? AuthorId;

        /// <summary>
        /// The filename of a file or the address of a URL
        /// </summary>
        public string FilenameOrUrl;

        /// <summary>
        /// The description of the version
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the version was uploaded
        /// </summary>
        public DateTime UploadDate;

        /// <summary>
        /// The size of the version (in KB)
        /// </summary>
        public int Size;

        /// <summary>
        /// The version number
        /// </summary>
        public string VersionNumber;

        /// <summary>
        /// The name of the user that uploaded the version
        /// </summary>
        public string AuthorName;
    }
}
