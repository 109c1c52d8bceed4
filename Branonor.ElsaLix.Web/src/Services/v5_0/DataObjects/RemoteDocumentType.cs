namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a document type in the system
    /// </summary>
    public class RemoteDocumentType
    {
        /// <summary>
        /// The id of the type. Do not specify on create operations
        /// </summary>
        public int? ProjectAttachmentTypeId;

        /// <summary>
        /// The ID of the assigned project.
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The name given to this document type..
        /// </summary>
        public string Name;

        /// <summary>
        /// A brief description of this document type
        /// </summary>
        public string Description;

        /// <summary>
        /// Indicates whether or not this document type is in use.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Indicates whether this is the default document type. Each project is required to define at least one default document type. When a new document type is created/edited, its default option will not display. Only one document type can be set as the default for a particular project.
        /// </summary>
        public bool Default;
    }
}
