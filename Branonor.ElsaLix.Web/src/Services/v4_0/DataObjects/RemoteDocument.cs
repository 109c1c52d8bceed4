using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a document (attachment) in the system
    /// </summary>
    public class RemoteDocument
    {
        /// <summary>
        /// The id of the document (null when creating a new one)
        /// </summary>
        public int? AttachmentId;

        /// <summary>
        /// The type of the document (null uses the default type)
        /// </summary>
        public int? ProjectAttachmentTypeId;

        /// <summary>
        /// The folder the document is stored in (null uses the default folder)
        /// </summary>
        public int? ProjectAttachmentFolderId;

        /// <summary>
        /// The artifact the document is attached to
        /// </summary>
        public int? ArtifactId;

        /// <summary>
        /// The type of the artifact the document is attached to
        /// </summary>
        public int? ArtifactTypeId;

        /// <summary>
        /// The id of the user that uploaded the document (null uses the authenticated user)
        /// </summary>
        public int? AuthorId;

        /// <summary>
        /// The filename of a file or the address of a URL
        /// </summary>
        public string FilenameOrUrl;

        /// <summary>
        /// The description of the document
        /// </summary>
        public string Description;

        /// <summary>
        /// The version number of the current version
        /// </summary>
        public string CurrentVersion;

        /// <summary>
        /// Any tags associated with the document
        /// </summary>
        public string Tags;

        /// <summary>
        /// The versions of the document
        /// </summary>
        public List<RemoteDocumentVersion> Versions;
    }
}
