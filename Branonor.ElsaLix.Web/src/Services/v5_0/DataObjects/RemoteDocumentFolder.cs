namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a document folder in the system
    /// </summary>
    public class RemoteDocumentFolder
    {
        /// <summary>
        /// The ID of the folder
        /// </summary>
        public int? ProjectAttachmentFolderId;

        /// <summary>
        /// The id of the project to which the test set and belonging attachment belongs.
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The ID of this folder’s parent folder.
        /// </summary>
        /// <remarks>
        /// If this is a parent folder, no value is needed.
        /// </remarks>
        public int? ParentProjectAttachmentFolderId;

        /// <summary>
        /// Not applicable to WSDL
        /// </summary>
        public string Name;

        /// <summary>
        /// Not applicable to WSDL.  Shows this folder’s hierarchal level.
        /// </summary>
        public string IndentLevel;
    }
}
