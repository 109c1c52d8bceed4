using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Sends the e-mail that tells users about a new artifact (the SendCreationNotification methods of the
    /// managers): to each given user who has an address and has e-mail turned on, from the address the e-mail
    /// settings give. A failure to send is logged and does not undo the saved artifact.
    /// </summary>
    internal static class CreationNotification
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.CreationNotification::";

        /// <summary>
        /// Sends the notification
        /// </summary>
        /// <param name="userIds">The users to tell</param>
        /// <param name="subject">The subject</param>
        /// <param name="body">The body (plain text)</param>
        /// <returns>The number of messages sent</returns>
        public static int Send(IEnumerable<int> userIds, string subject, string body)
        {
            const string METHOD_NAME = "Send";
            string fromAddress = ConfigurationSettings.Default.EmailSettings_FromAddress;
            int[] ids = userIds.Distinct().ToArray();
            if (String.IsNullOrWhiteSpace(fromAddress) || ids.Length == 0)
            {
                return 0;
            }
            List<string> addresses = ManagerBase.QueryValues<string>(
                @"SELECT U.EMAIL_ADDRESS FROM TST_USER U LEFT JOIN TST_USER_PROFILE P ON U.USER_ID = P.USER_ID
                  WHERE U.USER_ID = ANY(@Ids) AND COALESCE(U.EMAIL_ADDRESS, '') <> '' AND COALESCE(P.IS_EMAIL_ENABLED, TRUE)",
                new { Ids = ids });
            int sent = 0;
            foreach (string address in addresses)
            {
                try
                {
                    MailClient.SendMessage(fromAddress, address, subject, body, false);
                    sent++;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception, "Unable to send the notification to " + address);
                }
            }
            return sent;
        }
    }
}
