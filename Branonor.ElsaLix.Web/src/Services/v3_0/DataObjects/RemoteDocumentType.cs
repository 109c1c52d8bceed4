/*
 * Represents one document type within a project, with a name, a description and two flags, Active
 * and Default. Only the type ID is nullable.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a type of document
    /// </summary>
    public class RemoteDocumentType
    {
        public int? ProjectAttachmentTypeId;

        public int ProjectId;

        public string Name;

        public string Description;

        public bool Active;

        public bool Default;
    }
}
