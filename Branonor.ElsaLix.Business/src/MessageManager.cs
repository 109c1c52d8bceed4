using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the instant messages between users
    /// </summary>
    public class MessageManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.MessageManager::";

        /// <summary>
        /// Sends a message from one user to another
        /// </summary>
        /// <param name="senderUserId">The sender</param>
        /// <param name="recipientUserId">The recipient</param>
        /// <param name="body">The text</param>
        /// <returns>The new message</returns>
        /// <exception cref="DataValidationException">The message is empty</exception>
        public Message Message_Create(int senderUserId, int recipientUserId, string body)
        {
            const string METHOD_NAME = "Message_Create";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(body))
            {
                throw new DataValidationException("The message is empty");
            }
            DateTime now = DateTime.UtcNow;
            Message message = new Message();
            message.SenderUserId = senderUserId;
            message.RecipientUserId = recipientUserId;
            message.Body = body;
            message.CreationDate = now;
            message.LastUpdateDate = now;
            message.IsRead = false;
            message.IsDeleted = false;
            Insert(message, "TST_MESSAGE", "MESSAGE_ID");

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return message;
        }

        /// <summary>
        /// Marks a message as read
        /// </summary>
        /// <param name="messageId">The message</param>
        public void Message_MarkAsRead(long messageId)
        {
            const string METHOD_NAME = "Message_MarkAsRead";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Execute("UPDATE TST_MESSAGE SET IS_READ = TRUE, LAST_UPDATE_DATE = @Now WHERE MESSAGE_ID = @MessageId AND IS_READ = FALSE",
                new { MessageId = messageId, Now = DateTime.UtcNow });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the unread messages of a user, oldest first
        /// </summary>
        /// <param name="recipientUserId">The user</param>
        /// <returns>The messages</returns>
        public List<Message> Message_RetrieveUnread(int recipientUserId)
        {
            const string METHOD_NAME = "Message_RetrieveUnread";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<Message> messages = Query<Message>(
                "SELECT * FROM TST_MESSAGE WHERE RECIPIENT_USER_ID = @RecipientUserId AND IS_READ = FALSE AND IS_DELETED = FALSE ORDER BY CREATION_DATE, MESSAGE_ID",
                new { RecipientUserId = recipientUserId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return messages;
        }

        /// <summary>
        /// Deletes the messages older than the retention period (Message_RetentionPeriod days of the settings)
        /// </summary>
        /// <param name="includeUnread">Also the old messages that were never read</param>
        /// <param name="retentionPeriodDays">The retention period (null: that of the settings)</param>
        /// <returns>The number of messages deleted</returns>
        public int Message_PurgeOld(bool includeUnread, int? retentionPeriodDays)
        {
            const string METHOD_NAME = "Message_PurgeOld";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            int days = retentionPeriodDays ?? ConfigurationSettings.Default.Message_RetentionPeriod;
            int count = Execute("DELETE FROM TST_MESSAGE WHERE LAST_UPDATE_DATE < @Before AND (@IncludeUnread OR IS_READ = TRUE OR IS_DELETED = TRUE)",
                new { Before = DateTime.UtcNow.AddDays(-Math.Max(0, days)), IncludeUnread = includeUnread });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return count;
        }
    }
}
