using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Net;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Properties;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	public partial class RestService : RestServiceBase, IRestService
	{
		/// <summary>
		/// Retrieves the current unread message count and the list of all users that are currently online
		/// </summary>
		/// <returns>Currently unread messages and the user IDs for currently online users</returns>
		public RemoteMessageInfo Message_GetInfo()
		{
			// This method returns the unread count and the list of online users. It also runs the
			// periodic purge of old messages.
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Message_GetInfo";

			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			// The user id is read from the property several times here. The value is captured
			// after this check.
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Make sure the user doesn't have a 'pure' trial or no license installed
			if (License.LicenseProductName == LicenseProductNameEnum.Inactive)
			{
				throw new WebFaultException<string>(Resources.Messages.Services_InvalidLicense, System.Net.HttpStatusCode.NotImplemented);
			}

			try
			{
				//Populate the return structure
				RemoteMessageInfo remoteMessageInfo = new RemoteMessageInfo();
				UserManager userManager = new UserManager();
				// The user is read without checking for null. A missing user throws inside the try
				// and goes through ConvertExceptions.
				User user = userManager.GetUserById(userId, false);

				//Preferences
				if (user.Profile != null)
				{
					remoteMessageInfo.UnreadMessages = user.Profile.UnreadMessages;
				}

				//Get the online admin users
				remoteMessageInfo.OnlineUsers = Global.GetActiveUserIds();

				//Perform periodic cleanup of old messages
				if (DateTime.UtcNow.AddDays(-ConfigurationSettings.Default.Message_RetentionPeriod) > ConfigurationSettings.Default.Message_LastPurgeAttempt)
				{
					MessageManager messageManager = new MessageManager();
					messageManager.Message_PurgeOld(false, null);

					// The time is recorded and saved only after the purge succeeds. If the purge
					// throws, the next request tries again.
					ConfigurationSettings.Default.Message_LastPurgeAttempt = DateTime.UtcNow;
					ConfigurationSettings.Default.Save();
				}

				Logger.LogExitingEvent(METHOD_NAME);
				return remoteMessageInfo;
			}
			catch (Exception exception)
			{
				//Log and convert exceptions
				Logger.LogErrorEvent(METHOD_NAME, exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Posts a new message from the current user to another user
		/// </summary>
		/// <param name="remoteMessage">The remote message to post</param>
		/// <returns>The MessageId of the message posted</returns>
		public long Message_PostNew(RemoteMessageIndividual remoteMessage)
		{
			// Sends a message from the signed-in user. The sender always comes from the session,
			// never from the request body.
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Message_PostNew";

			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Make sure the user doesn't have a 'pure' trial or no license installed
			if (License.LicenseProductName == LicenseProductNameEnum.Inactive)
			{
				throw new WebFaultException<string>(Resources.Messages.Services_InvalidLicense, System.Net.HttpStatusCode.NotImplemented);
			}

			try
			{
				//Get the person we are sending the message to
				UserManager userManager = new UserManager();
				// The recipient id is not converted or checked for range. A missing remote message
				// object throws here and is converted.
				User recipientUser = userManager.GetUserById(remoteMessage.RecipientUserId, false);
				// -1 means no message was created because the recipient does not exist. No fault
				// is raised in that case.
				long messageId = -1;
				if (recipientUser != null)
				{
					MessageManager messageManager = new MessageManager();
					Message message = messageManager.Message_Create(userId, remoteMessage.RecipientUserId, remoteMessage.MessageText);
					messageId = message.MessageId;
				}

				return messageId;
			}
			catch (Exception exception)
			{
				//Log and convert exceptions
				Logger.LogErrorEvent(METHOD_NAME, exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Marks all the unread messages from the specified sender as read
		/// </summary>
		/// <param name="sender_user_id">The id of the person who's messages we want to mark as read</param>
		public void Message_MarkAllAsRead(string sender_user_id)
		{
			// This only marks messages that are addressed to the current user. A sender id never
			// touches anyone else's inbox.
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Message_MarkAllAsRead";

			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Make sure the user doesn't have a 'pure' trial or no license installed
			if (License.LicenseProductName == LicenseProductNameEnum.Inactive)
			{
				throw new WebFaultException<string>(Resources.Messages.Services_InvalidLicense, System.Net.HttpStatusCode.NotImplemented);
			}
			// Parsing happens outside the try block, so a bad id gives the RestUtils error, not a
			// converted one.
			int senderUserId = RestUtils.ConvertToInt32(sender_user_id, "sender_user_id");

			try
			{
				//Get all my unread messages
				MessageManager messageManager = new MessageManager();
				List<Message> messages = messageManager.Message_RetrieveUnread(userId);
				// Messages are marked one at a time, one call each. A failure partway leaves the
				// earlier ones marked.
				foreach (Message message in messages)
				{
					//See if we need to mark it as read
					if (message.SenderUserId == senderUserId)
					{
						messageManager.Message_MarkAsRead(message.MessageId);
					}
				}
			}
			catch (Exception exception)
			{
				//Log and convert exceptions
				Logger.LogErrorEvent(METHOD_NAME, exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves a list of unread messages by sender for the current user
		/// </summary>
		/// <returns>The list of unread messages</returns>
		public List<RemoteUserMessage> Message_GetUnreadMessageSenders()
		{
			// Groups unread messages by sender. For example, messages from senders 5, 7 and 5 give
			// {5: 2, 7: 1}.
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Message_GetUnreadMessageSenders";

			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = this.AuthenticatedUserId.Value;

			//Make sure the user doesn't have a 'pure' trial or no license installed
			if (License.LicenseProductName == LicenseProductNameEnum.Inactive)
			{
				throw new WebFaultException<string>(Resources.Messages.Services_InvalidLicense, System.Net.HttpStatusCode.NotImplemented);
			}

			try
			{
				List<RemoteUserMessage> userMessages = new List<RemoteUserMessage>();
				MessageManager messageManager = new MessageManager();
				List<Message> messages = messageManager.Message_RetrieveUnread(userId);
				foreach (Message message in messages)
				{
					// This is a linear search per message, so the cost is quadratic in the number
					// of unread messages. The output keeps the order in which each sender was
					// first seen.
					RemoteUserMessage userMessage = userMessages
                        .FirstOrDefault(m => m.UserId == message.SenderUserId);
					if (userMessage == null)
					{
						userMessage = new RemoteUserMessage();
						userMessage.UserId = message.SenderUserId;
						userMessage.UnreadMessages = 1;
						userMessages.Add(userMessage);
					}
					else
					{
						userMessage.UnreadMessages++;
					}
				}

				Logger.LogExitingEvent(METHOD_NAME);
				return userMessages;
			}
			catch (Exception exception)
			{
				//Log and convert exceptions
				Logger.LogErrorEvent(METHOD_NAME, exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves all the user's unread messages
		/// </summary>
		/// <returns>The current list of unread messages</returns>
		/// <remarks>A valid session/userId must be passed</remarks>
		public List<RemoteMessage> Message_RetrieveUnread()
		{
			// Returns full unread messages for the current user only.
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Message_RetrieveUnread";

			Logger.LogEnteringEvent(METHOD_NAME);

			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = -1;
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			userId = this.AuthenticatedUserId.Value;

			//Make sure the user doesn't have a 'pure' trial or no license installed
			if (License.LicenseProductName == LicenseProductNameEnum.Inactive)
			{
				throw new WebFaultException<string>(Resources.Messages.Services_InvalidLicense, System.Net.HttpStatusCode.NotImplemented);
			}

			try
			{
				//Extract the values concerned
				MessageManager messageManager = new MessageManager();
				List<Message> messages = messageManager.Message_RetrieveUnread(userId);
				if (messages == null || messages.Count == 0)
				{
					// An empty result is returned as null, not an empty list, so callers must
					// handle null.
					return null;
				}

				//Populate the arrays and add to the list.
				List<RemoteMessage> result = new List<RemoteMessage>();
				foreach (Message messageRow in messages)
				{
					RemoteMessage remoteMessage = new RemoteMessage();
					PopulationFunctions.PopulateMessage(remoteMessage, messageRow);
					result.Add(remoteMessage);
				}

				//Return the results
				Logger.LogExitingEvent(METHOD_NAME);
				return result;
			}
			catch (Exception exception)
			{
				//Log and convert exceptions
				Logger.LogErrorEvent(METHOD_NAME, exception);
				throw ConvertExceptions(exception);
			}
		}
	}
}
