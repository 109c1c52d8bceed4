/*
 * Holds one version of an attachment: its filename or URL, description, upload date, size, version
 * number string and author name. The version and author IDs are nullable, while the attachment ID
 * is required.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a version of a document
    /// </summary>
    public class RemoteDocumentVersion
    {
        public int? AttachmentVersionId;

        public int AttachmentId;

        public int? AuthorId;

        public string FilenameOrUrl;

        public string Description;

        public System.DateTime UploadDate;

        public int Size;

        public string VersionNumber;

        public string AuthorName;
    }
}
