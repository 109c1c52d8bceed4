using System;
using System.Collections.Generic;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using System.Globalization;
using System.Linq;
using System.Net.Configuration;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the subscriptions of the users to the artifacts, and sends the notification e-mails (through the mail
    /// server of the settings, else the SMTP settings of the configuration file)
    /// </summary>
    public class NotificationManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.NotificationManager::";

        /// <summary>The sender when neither the settings nor the configuration file name one</summary>
        private const string DEFAULT_FROM_ADDRESS = "elsalix@localhost";

        #region Subscriptions

        /// <summary>
        /// Subscribes a user to the changes of an artifact (nothing happens if already subscribed)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="artifactTypeId">The type of the artifact</param>
        /// <param name="artifactId">The artifact</param>
        public void AddUserSubscription(int userId, int artifactTypeId, int artifactId)
        {
            const string METHOD_NAME = "AddUserSubscription";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Execute("INSERT INTO TST_NOTIFICATION_USER_SUBSCRIPTION (USER_ID, ARTIFACT_TYPE_ID, ARTIFACT_ID) VALUES (@UserId, @ArtifactTypeId, @ArtifactId) ON CONFLICT DO NOTHING",
                new { UserId = userId, ArtifactTypeId = artifactTypeId, ArtifactId = artifactId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Unsubscribes a user from an artifact
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="artifactTypeId">The type of the artifact</param>
        /// <param name="artifactId">The artifact</param>
        public void RemoveUserSubscription(int userId, int artifactTypeId, int artifactId)
        {
            const string METHOD_NAME = "RemoveUserSubscription";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Execute("DELETE FROM TST_NOTIFICATION_USER_SUBSCRIPTION WHERE USER_ID = @UserId AND ARTIFACT_TYPE_ID = @ArtifactTypeId AND ARTIFACT_ID = @ArtifactId",
                new { UserId = userId, ArtifactTypeId = artifactTypeId, ArtifactId = artifactId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the subscribers of an artifact, with their user accounts and profiles
        /// </summary>
        /// <param name="artifactTypeId">The type of the artifact</param>
        /// <param name="artifactId">The artifact</param>
        /// <returns>The subscriptions</returns>
        public List<NotificationUserSubscription> RetrieveSubscriptionsForArtifact(int artifactTypeId, int artifactId)
        {
            const string METHOD_NAME = "RetrieveSubscriptionsForArtifact";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<NotificationUserSubscription> subscriptions = Query<NotificationUserSubscription>(
                "SELECT S.* FROM TST_NOTIFICATION_USER_SUBSCRIPTION S INNER JOIN TST_USER U ON S.USER_ID = U.USER_ID LEFT JOIN TST_USER_PROFILE P ON U.USER_ID = P.USER_ID " +
                "WHERE S.ARTIFACT_TYPE_ID = @ArtifactTypeId AND S.ARTIFACT_ID = @ArtifactId ORDER BY P.FIRST_NAME, P.LAST_NAME, U.USER_NAME",
                new { ArtifactTypeId = artifactTypeId, ArtifactId = artifactId });
            if (subscriptions.Count > 0)
            {
                UserManager userManager = new UserManager();
                List<User> users = Query<User>("SELECT * FROM TST_USER WHERE USER_ID = ANY(@UserIds)", new { UserIds = subscriptions.Select(s => s.UserId).Distinct().ToArray() });
                userManager.FillProfiles(users);
                Dictionary<int, User> usersById = users.ToDictionary(u => u.UserId);
                foreach (NotificationUserSubscription subscription in subscriptions)
                {
                    User user;
                    if (usersById.TryGetValue(subscription.UserId, out user))
                    {
                        subscription.User = user;
                    }
                    subscription.AcceptChanges();
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return subscriptions;
        }

        /// <summary>
        /// Retrieves the subscriptions of a user, with the artifacts' names and projects
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">Only those of this project (null: all)</param>
        /// <returns>The subscriptions, newest change first</returns>
        public List<NotificationUserSubscriptionView> RetrieveSubscriptionsForUser(int userId, int? projectId = null)
        {
            const string METHOD_NAME = "RetrieveSubscriptionsForUser";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<NotificationUserSubscriptionView> subscriptions = Query<NotificationUserSubscriptionView>(
                "SELECT * FROM VW_NOTIFICATION_USER_SUBSCRIPTION WHERE USER_ID = @UserId AND (@AllProjects OR PROJECT_ID = @ProjectId) " +
                "ORDER BY LAST_UPDATE_DATE DESC NULLS LAST, ARTIFACT_TYPE_ID, ARTIFACT_ID",
                new { UserId = userId, AllProjects = !projectId.HasValue, ProjectId = projectId ?? 0 });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return subscriptions;
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Tells the subscribers (and the owner) of an artifact that it changed: an e-mail with the artifact, the
        /// fields that changed (from the change trackers of the artifact and its custom property values) and the new
        /// comment if there is one
        /// </summary>
        /// <param name="artifact">The artifact (tracked since before the change)</param>
        /// <param name="artifactCustomProperty">Its custom property values (tracked since before the change), or null</param>
        /// <param name="newComment">A comment added to the artifact, or null</param>
        /// <param name="subject">The subject of the e-mail (null: made from the artifact)</param>
        /// <returns>The number of e-mails sent</returns>
        public int SendNotificationForArtifact(Artifact artifact, ArtifactCustomProperty artifactCustomProperty, string newComment = null, string subject = null)
        {
            const string METHOD_NAME = "SendNotificationForArtifact";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (artifact == null)
            {
                throw new ArgumentNullException("artifact");
            }
            Artifact.ArtifactTypeEnum artifactType = artifact.ArtifactType;
            int artifactId = artifact.ArtifactId;
            int projectId = IntProperty(artifact, "ProjectId") ?? (artifactCustomProperty != null ? artifactCustomProperty.ProjectId : 0);
            string name = StringProperty(artifact, "Name") ?? Scalar<string>("SELECT FN_ARTIFACT_NAME(@ArtifactTypeId, @ArtifactId)", new { ArtifactTypeId = (int)artifactType, ArtifactId = artifactId });

            //What changed
            StringBuilder changes = new StringBuilder();
            if (artifact.ChangeTracker.ChangeTrackingEnabled)
            {
                foreach (string propertyName in artifact.ChangeTracker.ChangedProperties)
                {
                    object oldValue;
                    artifact.ChangeTracker.OriginalValues.TryGetValue(propertyName, out oldValue);
                    object newValue = artifact.GetType().GetProperty(propertyName).GetValue(artifact, null);
                    changes.AppendLine("  " + propertyName + ": " + Text(oldValue) + " -> " + Text(newValue));
                }
            }
            if (artifactCustomProperty != null && artifactCustomProperty.ChangeTracker.ChangeTrackingEnabled)
            {
                foreach (string propertyName in artifactCustomProperty.ChangeTracker.ChangedProperties)
                {
                    object oldValue;
                    artifactCustomProperty.ChangeTracker.OriginalValues.TryGetValue(propertyName, out oldValue);
                    object newValue = artifactCustomProperty.GetType().GetProperty(propertyName).GetValue(artifactCustomProperty, null);
                    CustomProperty definition = (artifactCustomProperty.CustomPropertyDefinitions ?? new List<CustomProperty>())
                        .FirstOrDefault(d => d.CustomPropertyFieldName == propertyName);
                    changes.AppendLine("  " + ((definition != null) ? definition.Name : propertyName) + ": " + Text(oldValue) + " -> " + Text(newValue));
                }
            }

            //Who is told: the subscribers and the owner
            List<int> userIds = QueryValues<int>("SELECT USER_ID FROM TST_NOTIFICATION_USER_SUBSCRIPTION WHERE ARTIFACT_TYPE_ID = @ArtifactTypeId AND ARTIFACT_ID = @ArtifactId",
                new { ArtifactTypeId = (int)artifactType, ArtifactId = artifactId });
            int? ownerId = IntProperty(artifact, "OwnerId");
            if (ownerId.HasValue && !userIds.Contains(ownerId.Value))
            {
                userIds.Add(ownerId.Value);
            }

            string body = Body(projectId, artifact.ArtifactToken, artifactType, name, changes.ToString(), newComment);
            string mailSubject = subject ?? Subject(projectId, artifact.ArtifactToken, name, (newComment != null) ? "has a new comment" : "has been updated");
            int sent = Send(userIds, null, mailSubject, body);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return sent;
        }

        /// <summary>
        /// Tells the subscribers of an artifact (other than its writer) about a new comment
        /// </summary>
        /// <returns>The number of e-mails sent</returns>
        internal int SendNotificationForComment(int projectId, Artifact.ArtifactTypeEnum artifactType, int artifactId, int writerUserId, string comment)
        {
            string name = Scalar<string>("SELECT FN_ARTIFACT_NAME(@ArtifactTypeId, @ArtifactId)", new { ArtifactTypeId = (int)artifactType, ArtifactId = artifactId });
            string prefix = Scalar<string>("SELECT PREFIX FROM TST_ARTIFACT_TYPE WHERE ARTIFACT_TYPE_ID = @ArtifactTypeId", new { ArtifactTypeId = (int)artifactType });
            string token = (prefix ?? "") + artifactId.ToString(CultureInfo.InvariantCulture);
            List<int> userIds = QueryValues<int>("SELECT USER_ID FROM TST_NOTIFICATION_USER_SUBSCRIPTION WHERE ARTIFACT_TYPE_ID = @ArtifactTypeId AND ARTIFACT_ID = @ArtifactId",
                new { ArtifactTypeId = (int)artifactType, ArtifactId = artifactId });
            return Send(userIds, writerUserId, Subject(projectId, token, name, "has a new comment"), Body(projectId, token, artifactType, name, null, comment));
        }

        private static string Subject(int projectId, string token, string name, string what)
        {
            string projectName = Scalar<string>("SELECT NAME FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = projectId });
            return "[" + (projectName ?? "ElsaLix") + "] " + token + " " + name + " " + what;
        }

        private static string Body(int projectId, string token, Artifact.ArtifactTypeEnum artifactType, string name, string changes, string comment)
        {
            string projectName = Scalar<string>("SELECT NAME FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = projectId });
            StringBuilder body = new StringBuilder();
            body.AppendLine(artifactType + " " + token + ": " + name);
            body.AppendLine("Project: " + projectName);
            if (!String.IsNullOrEmpty(changes))
            {
                body.AppendLine();
                body.AppendLine("Changes:");
                body.Append(changes);
            }
            if (!String.IsNullOrEmpty(comment))
            {
                body.AppendLine();
                body.AppendLine("New comment:");
                body.AppendLine(comment);
            }
            string webServerUrl = ConfigurationSettings.Default.General_WebServerUrl;
            if (!String.IsNullOrWhiteSpace(webServerUrl) && projectId > 0)
            {
                body.AppendLine();
                body.AppendLine(webServerUrl.TrimEnd('/') + "/" + UrlRoots.RetrieveURL((UrlRoots.NavigationLinkEnum)(int)artifactType, projectId, IdFromToken(token)).TrimStart('~', '/'));
            }
            return body.ToString();
        }

        private static int IdFromToken(string token)
        {
            int id;
            Int32.TryParse(new string(token.Where(Char.IsDigit).ToArray()), NumberStyles.Integer, CultureInfo.InvariantCulture, out id);
            return id;
        }

        /// <summary>
        /// Sends an e-mail to each user that can receive one (active, with an address and, if users may choose, with
        /// e-mail turned on)
        /// </summary>
        /// <returns>The number sent</returns>
        private int Send(List<int> userIds, int? exceptUserId, string subject, string body)
        {
            const string METHOD_NAME = "Send";
            if (userIds.Count == 0)
            {
                return 0;
            }
            List<User> recipients = Query<User>(
                "SELECT U.* FROM TST_USER U LEFT JOIN TST_USER_PROFILE P ON U.USER_ID = P.USER_ID WHERE U.USER_ID = ANY(@UserIds) AND U.IS_ACTIVE = TRUE " +
                "AND COALESCE(U.EMAIL_ADDRESS, '') <> '' AND (@IgnoreUserChoice OR COALESCE(P.IS_EMAIL_ENABLED, TRUE))",
                new { UserIds = userIds.Distinct().ToArray(), IgnoreUserChoice = !Configuration.NotificationAllowUserControl });

            MailAddress from = new MailAddress(FromAddress());
            MailAddress replyTo = String.IsNullOrWhiteSpace(Configuration.NotificationReplyToAddress) ? null : new MailAddress(Configuration.NotificationReplyToAddress);
            int sent = 0;
            foreach (User recipient in recipients.Where(r => !exceptUserId.HasValue || r.UserId != exceptUserId.Value))
            {
                try
                {
                    MailClient.SendMessage(from, new MailAddress(recipient.EmailAddress), subject, body, false, replyTo);
                    sent++;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception, "The notification to " + recipient.EmailAddress + " could not be sent");
                }
            }
            return sent;
        }

        /// <summary>
        /// The sender of the notifications: that of the settings, else that of the configuration file's SMTP settings
        /// </summary>
        private static string FromAddress()
        {
            string from = Configuration.NotificationFromAddress;
            if (String.IsNullOrWhiteSpace(from))
            {
                SmtpSection smtp = ConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
                from = (smtp != null) ? smtp.From : null;
            }
            return String.IsNullOrWhiteSpace(from) ? DEFAULT_FROM_ADDRESS : from.Trim();
        }

        private static int? IntProperty(object entity, string propertyName)
        {
            PropertyInfo property = entity.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
            {
                return null;
            }
            object value = property.GetValue(entity, null);
            return (value is int) ? (int?)(int)value : null;
        }

        private static string StringProperty(object entity, string propertyName)
        {
            PropertyInfo property = entity.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            return (property != null && property.PropertyType == typeof(string)) ? (string)property.GetValue(entity, null) : null;
        }

        private static string Text(object value)
        {
            if (value == null)
            {
                return "(none)";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
