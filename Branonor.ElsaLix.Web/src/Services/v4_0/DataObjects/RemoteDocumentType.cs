using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a document type
    /// </summary>
    public class RemoteDocumentType
    {
        /// <summary>
        /// The id of the type (null when creating a new one)
        /// </summary>
        public int? ProjectAttachmentTypeId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The name of the type
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the type
        /// </summary>
        public string Description;

        /// <summary>
        /// Is the type active
        /// </summary>
        public bool Active;

        /// <summary>
        /// Is this the default type
        /// </summary>
        public bool Default;
    }
}
