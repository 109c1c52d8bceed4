/*
 * Holds one comment on an artifact, with its text, author ID and name, creation date and a deleted
 * flag. The comment and user IDs are nullable, while the artifact ID is required.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents comment on another artifact
    /// </summary>
    public class RemoteComment
    {
        public int? CommentId;

        public int ArtifactId;

        public int? UserId;
        
        public string UserName;

        public string Text;

        public System.DateTime? CreationDate;

        public bool IsDeleted;
   }
}
