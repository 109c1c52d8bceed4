using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a document folder
    /// </summary>
    public class RemoteDocumentFolder
    {
        /// <summary>
        /// The id of the folder (null when creating a new one)
        /// </summary>
        public int? ProjectAttachmentFolderId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The id of the parent folder (null for the root folder)
        /// </summary>
        public int? ParentProjectAttachmentFolderId;

        /// <summary>
        /// The name of the folder
        /// </summary>
        public string Name;

        /// <summary>
        /// The indent level of the folder
        /// </summary>
        public string IndentLevel;
    }
}
