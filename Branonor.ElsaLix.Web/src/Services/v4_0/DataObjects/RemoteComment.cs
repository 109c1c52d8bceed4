using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a comment on an artifact
    /// </summary>
    public class RemoteComment
    {
        /// <summary>
        /// The id of the comment (null when creating a new one)
        /// </summary>
        public int? CommentId;

        /// <summary>
        /// The id of the artifact the comment belongs to
        /// </summary>
        public int ArtifactId;

        /// <summary>
        /// The id of the user that wrote the comment (null uses the authenticated user)
        /// </summary>
        public int? UserId;

        /// <summary>
        /// The name of the user that wrote the comment
        /// </summary>
        public string UserName;

        /// <summary>
        /// The text of the comment
        /// </summary>
        public string Text;

        /// <summary>
        /// The date the comment was written (null uses the current date)
        /// </summary>
        public DateTime? CreationDate;

        /// <summary>
        /// Has the comment been deleted
        /// </summary>
        public bool IsDeleted;
    }
}
