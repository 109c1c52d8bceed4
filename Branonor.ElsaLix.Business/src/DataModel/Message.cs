using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// An instant message from one user to another (TST_MESSAGE)
    /// </summary>
    public class Message : Entity
    {
        /// <summary>Message id</summary>
        public long MessageId { get; set; }
        /// <summary>Sender user id</summary>
        public int SenderUserId { get; set; }
        /// <summary>Recipient user id</summary>
        public int RecipientUserId { get; set; }
        /// <summary>Recipient artifact id</summary>
        public int? RecipientArtifactId { get; set; }
        /// <summary>Recipient artifact type id</summary>
        public int? RecipientArtifactTypeId { get; set; }
        /// <summary>Body</summary>
        public string Body { get; set; }
        /// <summary>Creation date</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>Last update date</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>Is read</summary>
        public bool IsRead { get; set; }
        /// <summary>Is deleted</summary>
        public bool IsDeleted { get; set; }
    }
}
