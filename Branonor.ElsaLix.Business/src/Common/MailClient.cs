using System;
using System.Globalization;
using System.Net;
using System.Net.Mail;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// Sends e-mail through the mail server the settings name (host, port, user and password); when no
    /// host is set, through the SMTP settings of the configuration file (system.net/mailSettings)
    /// </summary>
    public static class MailClient
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Common.MailClient::";

        /// <summary>
        /// Sends an e-mail
        /// </summary>
        /// <param name="fromAddress">The sender's address</param>
        /// <param name="toAddress">The recipient's address</param>
        /// <param name="subject">The subject</param>
        /// <param name="body">The body</param>
        /// <param name="isHtml">Is the body HTML</param>
        public static void SendMessage(string fromAddress, string toAddress, string subject, string body, bool isHtml)
        {
            SendMessage(new MailAddress(fromAddress), new MailAddress(toAddress), subject, body, isHtml, null);
        }

        /// <summary>
        /// Sends an e-mail with a reply-to address
        /// </summary>
        /// <param name="fromAddress">The sender</param>
        /// <param name="toAddress">The recipient</param>
        /// <param name="subject">The subject</param>
        /// <param name="body">The body</param>
        /// <param name="isHtml">Is the body HTML</param>
        /// <param name="replyToAddress">Where replies go (null for the sender)</param>
        public static void SendMessage(MailAddress fromAddress, MailAddress toAddress, string subject, string body, bool isHtml, MailAddress replyToAddress)
        {
            const string METHOD_NAME = "SendMessage";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            using (MailMessage message = new MailMessage(fromAddress, toAddress))
            {
                message.Subject = subject;
                message.Body = body;
                message.IsBodyHtml = isHtml;
                if (replyToAddress != null)
                {
                    message.ReplyToList.Add(replyToAddress);
                }

                using (SmtpClient smtpClient = CreateSmtpClient())
                {
                    smtpClient.Send(message);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Creates the SMTP client for the mail server of the settings (else of the configuration file)
        /// </summary>
        private static SmtpClient CreateSmtpClient()
        {
            string mailServer = Configuration.GetMailServerSetting();
            if (String.IsNullOrWhiteSpace(mailServer))
            {
                //Mono's SmtpClient takes the host from system.net/mailSettings but not the delivery method nor the
                //pickup folder, so those are applied here
                SmtpClient configuredClient = new SmtpClient();
                System.Net.Configuration.SmtpSection smtpSection = System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp") as System.Net.Configuration.SmtpSection;
                if (smtpSection != null && smtpSection.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory
                    && !String.IsNullOrEmpty(smtpSection.SpecifiedPickupDirectory.PickupDirectoryLocation))
                {
                    configuredClient.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    configuredClient.PickupDirectoryLocation = smtpSection.SpecifiedPickupDirectory.PickupDirectoryLocation;
                }
                return configuredClient;
            }

            SmtpClient smtpClient = new SmtpClient(mailServer.Trim());
            int port;
            if (Int32.TryParse(Configuration.GetMailServerPortSetting(), NumberStyles.Integer, CultureInfo.InvariantCulture, out port) && port > 0)
            {
                smtpClient.Port = port;
            }
            string userName = Configuration.GetSmtpUserSetting();
            if (!String.IsNullOrWhiteSpace(userName))
            {
                smtpClient.Credentials = new NetworkCredential(userName, Configuration.GetSmtpPasswordSetting());
            }
            return smtpClient;
        }
    }
}
