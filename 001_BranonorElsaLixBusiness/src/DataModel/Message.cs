using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// An instant message from one user to another (TST_MESSAGE)
    /// </summary>
    public class Message : Entity
    {
        public long MessageId { get; set; }
        public int SenderUserId { get; set; }
        public int RecipientUserId { get; set; }
        public int? RecipientArtifactId { get; set; }
        public int? RecipientArtifactTypeId { get; set; }
        public string Body { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public bool IsRead { get; set; }
        public bool IsDeleted { get; set; }
    }
}
