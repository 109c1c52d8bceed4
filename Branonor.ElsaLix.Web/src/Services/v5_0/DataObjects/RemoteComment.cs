using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a discussion comment in the system
    /// </summary>
    public class RemoteComment
    {
        /// <summary>
        /// The id of the comment, should NOT be specified on updates
        /// </summary>
        public Nullable<int> CommentId;

        /// <summary>
        /// The id of the artifact that the comment belongs to
        /// </summary>
        public int ArtifactId;

        /// <summary>
        /// The id of the user that made the comment
        /// </summary>
        public Nullable<int> UserId;

        /// <summary>
        /// The name of the user that made the comment
        /// </summary>
        public string UserName;

        /// <summary>
        /// The contents of the comment. HTML formatted
        /// </summary>
        public string Text;

        /// <summary>
        /// When the comment was added
        /// </summary>
        public Nullable<System.DateTime> CreationDate;

        /// <summary>
        /// Has the comment been deleted?
        /// </summary>
        public bool IsDeleted;

        /// <summary>
        /// Is the comment permanent
        /// </summary>
        public bool IsPermanent;
    }
}
