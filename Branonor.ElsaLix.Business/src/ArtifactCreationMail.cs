/*
 * Builds an HTML notice for the owner of a newly created artifact and hands it to
 * MailClient.SendMessage. Send returns false, without building anything, when there is no owner id
 * or the owner row is missing or inactive. It also returns false when the owner has opted out or
 * has no address, or when no sender address can be found. Only after these checks does it read the
 * project name, assemble the body and send. The nested classes are row shapes that the ManagerBase
 * query helpers fill from the selected columns.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Net.Configuration;
using System.Text;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using ConfigurationSettings = Branonor.ElsaLix.Common.ConfigurationSettings;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The e-mail that tells the owner of a new artifact (requirement, task) that it was created and given to him.
    /// It goes through MailClient (System.Net.Mail.SmtpClient with the configured mail settings).
    /// </summary>
    internal static class ArtifactCreationMail
    {
        /// <summary>
        /// Prefixed to METHOD_NAME to form the source name passed to Logger.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ArtifactCreationMail::";

        /// <summary>A custom property's definition: its number (Custom_NN) and its name</summary>
        private class CustomPropertyName
        {
            /// <summary>
            /// Selects the Custom_NN property of ArtifactCustomProperty, formatted with two digits:
            /// 5 reads Custom_05.
            /// </summary>
            public int PropertyNumber { get; set; }
            public string Name { get; set; }
        }

        /// <summary>A recipient</summary>
        private class Recipient
        {
            public string EmailAddress { get; set; }
            public string FullName { get; set; }
            /// <summary>
            /// The COALESCE in the owner query makes this true for a user with no profile row, so
            /// only an explicit opt-out stops the mail.
            /// </summary>
            public bool IsEmailEnabled { get; set; }
        }

        /// <summary>
        /// Sends the mail to the owner of an artifact (nothing when it has no owner, the owner has no address or
        /// takes no mail, or no sender address is configured)
        /// </summary>
        /// <param name="artifact">The new artifact (RequirementView, TaskView)</param>
        /// <param name="projectId">Its project</param>
        /// <param name="ownerId">Its owner</param>
        /// <param name="name">Its name</param>
        /// <param name="description">Its description</param>
        /// <param name="artifactCustomProperty">Its custom property values (or null)</param>
        /// <param name="newComment">A comment to add (or null)</param>
        /// <returns>Was a mail sent</returns>
        public static bool Send(Artifact artifact, int projectId, int? ownerId, string name, string description, ArtifactCustomProperty artifactCustomProperty, string newComment)
        {
            const string METHOD_NAME = "Send";
            if (!ownerId.HasValue)
            {
                return false;
            }
            // The LEFT JOIN keeps users without a profile, and the IS_ACTIVE condition makes an
            // inactive owner return no row, which the next check treats like a missing recipient.
            Recipient owner = ManagerBase.QueryFirst<Recipient>(
                "SELECT USR.EMAIL_ADDRESS, FN_USER_FULL_NAME(USR.USER_ID) AS FULL_NAME, COALESCE(PRF.IS_EMAIL_ENABLED, TRUE) AS IS_EMAIL_ENABLED " +
                "FROM TST_USER USR LEFT JOIN TST_USER_PROFILE PRF ON PRF.USER_ID = USR.USER_ID WHERE USR.USER_ID = @UserId AND USR.IS_ACTIVE",
                new { UserId = ownerId.Value });
            if (owner == null || !owner.IsEmailEnabled || String.IsNullOrWhiteSpace(owner.EmailAddress))
            {
                return false;
            }
            // The application setting is preferred; the from attribute of the system.net smtp
            // configuration section is only the fallback when it is blank.
            string fromAddress = ConfigurationSettings.Default.EmailSettings_FromAddress;
            if (String.IsNullOrWhiteSpace(fromAddress))
            {
                SmtpSection smtp = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
                fromAddress = (smtp == null) ? null : smtp.From;
            }
            if (String.IsNullOrWhiteSpace(fromAddress))
            {
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, "No sender address is configured, the creation of " + artifact.ArtifactToken + " is not notified");
                return false;
            }
            string projectName = ManagerBase.Scalar<string>("SELECT NAME FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = projectId });

            StringBuilder body = new StringBuilder();
            // Names, token and project are HTML-encoded so that characters such as < or & appear
            // as text in the markup body.
            body.Append("<p>" + WebUtility.HtmlEncode(owner.FullName) + ",</p>");
            body.Append("<p>[" + WebUtility.HtmlEncode(artifact.ArtifactToken) + "] " + WebUtility.HtmlEncode(name) + " was created in " + WebUtility.HtmlEncode(projectName) + " and assigned to you.</p>");
            if (!String.IsNullOrEmpty(description))
            {
                body.Append("<div>" + description + "</div>");
            }
            if (artifactCustomProperty != null)
            {
                // Only the non-deleted definitions of this artifact type in the project's template
                // are read, ordered by number, so the list items follow property-number order.
                List<CustomPropertyName> properties = ManagerBase.Query<CustomPropertyName>(
                    "SELECT CUS.PROPERTY_NUMBER, CUS.NAME FROM TST_CUSTOM_PROPERTY CUS INNER JOIN TST_PROJECT PRJ ON PRJ.PROJECT_TEMPLATE_ID = CUS.PROJECT_TEMPLATE_ID " +
                    "WHERE PRJ.PROJECT_ID = @ProjectId AND CUS.ARTIFACT_TYPE_ID = @ArtifactTypeId AND NOT CUS.IS_DELETED ORDER BY CUS.PROPERTY_NUMBER",
                    new { ProjectId = projectId, ArtifactTypeId = (int)artifact.ArtifactType });
                StringBuilder values = new StringBuilder();
                foreach (CustomPropertyName property in properties)
                {
                    // With invariant two-digit formatting, number 7 looks up Custom_07 and 12
                    // looks up Custom_12; a number with no matching property gives null and is
                    // skipped.
                    System.Reflection.PropertyInfo valueProperty = typeof(ArtifactCustomProperty).GetProperty("Custom_" + property.PropertyNumber.ToString("00", CultureInfo.InvariantCulture));
                    // The "as string" cast turns a non-string value into null, so such a property
                    // is left out like an empty one.
                    string value = (valueProperty == null) ? null : valueProperty.GetValue(artifactCustomProperty, null) as string;
                    if (!String.IsNullOrEmpty(value))
                    {
                        values.Append("<li>" + WebUtility.HtmlEncode(property.Name) + ": " + WebUtility.HtmlEncode(value) + "</li>");
                    }
                }
                // The list element is added only when at least one property had a non-empty value.
                if (values.Length > 0)
                {
                    body.Append("<ul>" + values + "</ul>");
                }
            }
            if (!String.IsNullOrEmpty(newComment))
            {
                body.Append("<p>" + WebUtility.HtmlEncode(newComment) + "</p>");
            }

            // A blank reply-to setting passes null instead of an address.
            string replyTo = ConfigurationSettings.Default.EmailSettings_ReplyToAddress;
            // The subject is plain text, so unlike the body it is not encoded.
            MailClient.SendMessage(new System.Net.Mail.MailAddress(fromAddress), new System.Net.Mail.MailAddress(owner.EmailAddress, owner.FullName),
                "[" + projectName + "] " + artifact.ArtifactToken + " " + name, body.ToString(), true,
                String.IsNullOrWhiteSpace(replyTo) ? null : new System.Net.Mail.MailAddress(replyTo));
            // True means the message was handed to MailClient.
            return true;
        }
    }
}
