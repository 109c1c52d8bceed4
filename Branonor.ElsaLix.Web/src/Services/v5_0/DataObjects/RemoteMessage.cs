using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an instant message to/from another user
    /// </summary>
    public class RemoteMessage
    {
        /// <summary>
        /// The id of the message, should not be specified on updates
        /// </summary>
        public Int64 MessageId;

        /// <summary>
        /// The sender of the message
        /// </summary>
        /// <remarks>
        /// Read-only, auto-populated using appropriate web service user
        /// </remarks>
        public RemoteUser SenderUser;

        /// <summary>
        /// The recipient of the message
        /// </summary>
        public RemoteUser RecipientUser;

        /// <summary>
        /// When the message was sent
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// When the message was read by the recipient
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The contents of the message
        /// </summary>
        public string Body;

        /// <summary>
        /// Has the message been read
        /// </summary>
        public bool IsRead;

        /// <summary>
        /// An optional related artifact
        /// </summary>
        public RemoteLinkedArtifact RecipientArtifact;
    }
}
