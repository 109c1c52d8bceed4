using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a folder within the document repository
    /// </summary>
    public class RemoteDocumentFolder
    {
        public int? ProjectAttachmentFolderId;

        public int ProjectId;

        public int? ParentProjectAttachmentFolderId;

        public string Name;

        /// <summary>
        /// Held as a string, not a number, so any ordering on it is textual.
        /// </summary>
        public string IndentLevel;
    }
}
