using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;

using System.ServiceModel;
using System.ServiceModel.Activation;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService
    {
        #region Methods

        #region Source Code

        /// <summary>
        /// Retrieves association details for all artifacts associated with a particular revision
        /// </summary>
        /// <param name="revisionId">The identifier of the commit/changeset</param>
        /// <param name="branchId">The identifier of the branch to filter by</param>
        /// <returns>A collection of active revision information</returns>
        public List<RemoteLinkedArtifact> SourceCode_RetrieveArtifactsForRevision(string branchId, string revisionId)
        {
            const string METHOD_NAME = "SourceCode_RetrieveArtifactsForRevision";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                // The log is flushed before the fault is thrown so that the exit entry is written
                // even though the method ends with an exception.
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int userId = this.AuthenticatedUserId;

            //Make sure we have a connection
            if (!this.IsAuthorized)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Use this for all other calls
            int projectId = this.AuthorizedProject;

            //Get the permission for this - this is dependent on having global admin permissions
            //since it shows all artifacts involved - source code and tests
            if (!this.IsSystemAdmin)
            {
                ProjectManager projectManager = new ProjectManager();
                // The permissions are looked up for the caller's current project role, so the same
                // user may be allowed in one project and refused in another.
                var roleDetails = projectManager.RetrieveRolePermissions(this.ProjectRoleId);
                var isAllowed = false;
                if (roleDetails != null && roleDetails.IsSourceCodeView)
                {
                    isAllowed = true;
                }
                if (!isAllowed)
                {
                    //Throw a fault
                    Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                    Logger.Flush();
                    throw this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            // Faults raised by the checks above are thrown before the try block, so they reach the
            // caller directly and do not pass through ConvertExceptions.
            try
            {
                //Retrieve all the associations
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                // The revision id and branch id are passed in the reverse order of this method's
                // own parameters. Both are strings, so swapping them here would still compile.
                List<ArtifactLinkView> associations = sourceCodeManager.RetrieveAssociationsForRevision(revisionId, branchId);

                // A null result from the business layer is passed on as null. An empty association
                // list returns an empty collection instead.
                if (associations == null)
                {
                    return null;
                }

                //Populate into smaller objects for serialization
                List<RemoteLinkedArtifact> remoteAssociations = new List<RemoteLinkedArtifact>();
                foreach (ArtifactLinkView association in associations)
                {
                    RemoteLinkedArtifact remoteAssociation = new RemoteLinkedArtifact();
                    // Each association is copied into a smaller remote object for serialization,
                    // keeping the same order as the business layer's list.
                    PopulationFunctions.PopulateArtifactLink(remoteAssociation, association);
                    remoteAssociations.Add(remoteAssociation);
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return remoteAssociations;
            }
            catch (Exception exception)
            {
                // Errors are logged and flushed before they are converted, so the original
                // exception is recorded even if the converted fault hides its details.
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Returns the number of unread messages if any
        /// </summary>
        public RemoteMessageInfo Message_GetInfo()
        {
            const string METHOD_NAME = "Message_GetInfo";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int userId = this.AuthenticatedUserId;

            // Messaging is refused under the ElsaLix product license. This check comes after
            // authentication, so an unauthenticated caller always gets the session fault rather
            // than the license fault.
            if (Common.License.LicenseProductName == LicenseProductNameEnum.ElsaLix)
            {
                //Throw a fault
                throw this.CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                //Populate the message into remote container object
                RemoteMessageInfo remoteMessageInfo = new RemoteMessageInfo();

                //Get the unread count for the logged in user
                UserManager userManager = new UserManager();
                // The user is looked up by the authenticated id, so the unread count is always the
                // caller's own.
                User user = userManager.GetUserById(userId, false);

                //Get the list of active user ids
                if (user.Profile != null)
                {
                    // When the user has no profile, UnreadMessages keeps the default value of the
                    // remote object.
                    remoteMessageInfo.UnreadMessages = user.Profile.UnreadMessages;
                }
                // The list of online users is filled on every call, even when there are no unread
                // messages.
                remoteMessageInfo.OnlineUsers = Global.GetActiveUserIds();

                //Perform the 'Message Retention Purging' if this is the first call made today
                if (DateTime.UtcNow.AddDays((0 - ConfigurationSettings.Default.Message_RetentionPeriod)) > ConfigurationSettings.Default.Message_LastPurgeAttempt)
                {
                    //Remove any messages that are beyond the retention period
                    MessageManager messageManager = new MessageManager();
                    // This block runs only when the last recorded purge attempt is older than the
                    // retention period, not once per day. For example, with a 30-day period and a
                    // last attempt 40 days ago, now minus 30 days is later than the last attempt,
                    // so old messages are purged. With a last attempt 10 days ago, nothing
                    // happens.
                    messageManager.Message_PurgeOld(false, null);

                    //Indicate that the purging has now been done
                    ConfigurationSettings.Default.Message_LastPurgeAttempt = DateTime.UtcNow;
                    // Saving the new attempt time means later calls skip the purge until another
                    // full retention period has passed. If the save is removed, every call to this
                    // method would purge again.
                    ConfigurationSettings.Default.Save();
                }

                //Return the remote populated message
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return remoteMessageInfo;

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                // Unlike the source code method, this catch logs the error but does not flush the
                // log.
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Posts a new message
        /// </summary>
        public long Message_PostNew(int recipientUserId, string messageText)
        {
            const string METHOD_NAME = "Message_PostNew";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int senderUserId = this.AuthenticatedUserId;

            //Make sure we are using a valid license
            if (Common.License.LicenseProductName == LicenseProductNameEnum.ElsaLix)
            {
                //Throw a fault
                throw this.CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                //First validate the recipient user identifier
                UserManager userManager = new UserManager();
                // The recipient is checked only for existence. No project or role check limits who
                // can be messaged.
                User recipientUser = userManager.GetUserById(recipientUserId, false);

                // A value of -1 tells the caller that no message was created because the recipient
                // user could not be found. Real message ids come only from Message_Create.
                long resultId = -1;
                if (recipientUser != null)
                {
                    MessageManager messageManager = new MessageManager();
                    // The sender is always the authenticated user, never a value from the request,
                    // so a caller cannot post as someone else.
                    resultId = messageManager.Message_Create(senderUserId, recipientUserId, messageText).MessageId;
                }

                return resultId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Marks all of the messages from a particular sender as read
        /// </summary>
        /// <param name="senderUserId">The id of the sender whose messages to mark</param>
        public void Message_MarkAllAsRead(int senderUserId)
        {
            const string METHOD_NAME = "Message_MarkAllAsRead";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int recipientUserId = this.AuthenticatedUserId;

            //Make sure we are using a valid license
            if (Common.License.LicenseProductName == LicenseProductNameEnum.ElsaLix)
            {
                //Throw a fault
                throw this.CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                //Retrieve all their unread messages
                MessageManager messageManager = new MessageManager();
                // The lookup is keyed on the authenticated user as recipient, so a caller can only
                // mark their own received messages as read.
                List<Message> unreadMessages = messageManager.Message_RetrieveUnread(recipientUserId);

                //Go through and mark the selected ones as read
                foreach (Message unreadMessage in unreadMessages)
                {
                    // Only messages from the given sender are marked as read. Unread messages from
                    // other senders keep their unread state. If the sender has no unread messages,
                    // nothing is changed.
                    if (unreadMessage.SenderUserId == senderUserId)
                    {
                        messageManager.Message_MarkAsRead(unreadMessage.MessageId);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns a list of users with unread messages
        /// </summary>
        public List<RemoteUserMessage> Message_GetUnreadMessageSenders()
        {
            const string METHOD_NAME = "Message_GetUnreadMessageSenders";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int userId = this.AuthenticatedUserId;

            // The same license rule as for the other message calls. This fault is raised without
            // writing an exit log entry.
            if (Common.License.LicenseProductName == LicenseProductNameEnum.ElsaLix)
            {
                //Throw a fault
                throw this.CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                //Retrieve all the unread messages
                List<RemoteUserMessage> remoteUserMessages = new List<RemoteUserMessage>();
                MessageManager messageManager = new MessageManager();
                List<Message> unreadMessages = messageManager.Message_RetrieveUnread(userId);
                foreach (Message message in unreadMessages)
                {
                    //See if the user is already accounted for
                    RemoteUserMessage remoteUserMessage = remoteUserMessages.FirstOrDefault(m => m.UserId == message.SenderUserId);

                    //If we didn't find one, need to add it
                    if (remoteUserMessage == null)
                    {
                        remoteUserMessage = new RemoteUserMessage();
                        remoteUserMessage.UserId = message.SenderUserId;
                        // A new entry starts at 1 because the message that created it is counted
                        // here. The else branch counts only the later messages from the same
                        // sender.
                        remoteUserMessage.UnreadMessages = 1;
                        remoteUserMessages.Add(remoteUserMessage);
                    }
                    else
                    {
                        //Otherwise just increment the unread total
                        remoteUserMessage.UnreadMessages++;
                    }
                }

                //Now return the grouped data
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return remoteUserMessages;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns all the unread messages for the current user.
        /// </summary>
        public List<RemoteMessage> Message_RetrieveUnread()
        {
            const string METHOD_NAME = "Message_RetrieveUnread";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int recipientUserId = this.AuthenticatedUserId;
            if (Common.License.LicenseProductName == LicenseProductNameEnum.ElsaLix)
            {
                //Throw a fault
                throw this.CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                //Retrieve all the unread messages waiting for this user
                MessageManager messageManager = new MessageManager();
                List<Message> messages = messageManager.Message_RetrieveUnread(recipientUserId);
                // When there are no unread messages, this returns null rather than an empty list.
                // Callers must handle null as meaning "nothing unread".
                if (messages == null || messages.Count == 0)
                {
                    return null;
                }

                //Populate into smaller objects for serialization
                List<RemoteMessage> remoteMessages = new List<RemoteMessage>();
                foreach (Message message in messages)
                {
                    RemoteMessage remoteMessage = new RemoteMessage();
                    // Messages are copied in the order that Message_RetrieveUnread returns them.
                    PopulationFunctions.PopulateMessage(remoteMessage, message);
                    remoteMessages.Add(remoteMessage);
                }

                //Now return the remote object
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return remoteMessages;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }
        #endregion

        #region SourceHistory

        /// <summary>Retrieves change set data for a specific artifact </summary>
        /// <param name="artifactTypeId">The type of artifact we're looking at</param>
        /// <param name="artifactId">The artifact to look</param>
        /// <param name="remoteFilters">Any filters to apply (in addition to the global filters).</param>
        /// <param name="remoteSort">The sorting to use</param>
        /// <param name="startingRow">The starting row to retrieve (one based)</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        public List<RemoteHistoryChange> History_RetrieveForArtifact(int artifactTypeId, int artifactId, int startingRow, int numberOfRows, RemoteSort remoteSort, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "History_RetrieveForArtifact";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int userId = this.AuthenticatedUserId;

            //Make sure we have a connection
            if (!this.IsAuthorized)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Use this for all other calls
            int projectId = this.AuthorizedProject;

            //Check the permission
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.View) == null)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            // The view permission is checked only for the artifact type. Whether this artifact
            // actually belongs to the project is left to the project id given to the history
            // lookup.
            try
            {
                //Populate the hashtable of filters for passing to the business layer
                Hashtable filterTable = PopulationFunctions.PopulateFilters(remoteFilters);

                //Retrieve the history
                HistoryManager historyManager = new HistoryManager();
                // The filters, sort and paging all come from the caller. The starting row is one
                // based, as the parameter documentation states. The artifact type id is cast to
                // the enum as it stands.
                List<HistoryChangeView> changes = historyManager.RetrieveByArtifactId(projectId, artifactId, (Artifact.ArtifactTypeEnum)artifactTypeId, remoteSort.PropertyName, remoteSort.SortAscending, filterTable, startingRow, numberOfRows, 0, true);

                //Populate into smaller objects for serialization
                List<RemoteHistoryChange> remoteChanges = new List<RemoteHistoryChange>();
                // An empty history result gives an empty list, not null.
                foreach (HistoryChangeView change in changes)
                {
                    RemoteHistoryChange remoteChange = new RemoteHistoryChange();
                    // These are change sets without their detail rows. History_RetrieveById
                    // returns the individual changes.
                    PopulationFunctions.PopulateHistoryChangeSet(remoteChange, change);
                    remoteChanges.Add(remoteChange);
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return remoteChanges;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a specific change set and all of its details (i.e. individual changes).
        /// </summary>
        /// <param name="historyChangeSetId">The id of the change set to retrieve.</param>
        public RemoteHistoryChangeSet History_RetrieveById(int historyChangeSetId)
        {
            const string METHOD_NAME = "History_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int userId = this.AuthenticatedUserId;

            //Make sure we have a connection
            if (!this.IsAuthorized)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Use this for all other calls
            int projectId = this.AuthorizedProject;

            try
            {
                //Retrieve the change set with its details
                HistoryManager historyManager = new HistoryManager();
                HistoryChangeSet historyChangeSet = historyManager.RetrieveChangeSetById(historyChangeSetId, true);

                //Populate into smaller objects for serialization
                RemoteHistoryChangeSet remoteHistoryChangeSet = null;
                // An unknown change set id returns null rather than a fault.
                if (historyChangeSet != null)
                {
                    // The remote object is created before the project and permission checks, but
                    // it is returned only if both checks pass.
                    remoteHistoryChangeSet = new RemoteHistoryChangeSet();

                    //Make sure the change set belongs to the current project
                    if (historyChangeSet.ProjectId != projectId)
                    {
                        //Throw a fault
                        Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                        Logger.Flush();
                        throw this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                    }

                    //Check the permission
                    if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, historyChangeSet.ArtifactTypeId, (int)Project.PermissionEnum.View) == null)
                    {
                        //Throw a fault
                        Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                        Logger.Flush();
                        throw this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                    }

                    PopulationFunctions.PopulateHistoryChangeSet(remoteHistoryChangeSet, historyChangeSet);

                    //Add all of the details
                    if (historyChangeSet.Details.Count > 0)
                    {
                        // Changes stays null when the change set has no details, instead of being
                        // an empty list.
                        remoteHistoryChangeSet.Changes = new List<RemoteHistoryChange>();
                        foreach (HistoryDetail historyDetail in historyChangeSet.Details)
                        {
                            RemoteHistoryChange remoteHistoryChange = new RemoteHistoryChange();
                            // Each detail row becomes one entry in Changes, in the order of the
                            // Details collection.
                            PopulationFunctions.PopulateHistoryChange(remoteHistoryChange, historyDetail);
                            remoteHistoryChangeSet.Changes.Add(remoteHistoryChange);
                        }
                    }
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return remoteHistoryChangeSet;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }
        #endregion

        #region Notifications

        /// <summary>Subscribes the current user to changes to an artifact, so they get alerted by email.</summary>
        /// <param name="artifactTypeId">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact</param>
        public void Subscription_SubscribeToArtifact(int artifactTypeId, int artifactId)
        {
            const string METHOD_NAME = "Subscription_SubscribeToArtifact";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int userId = this.AuthenticatedUserId;

            //Make sure we have a connection
            if (!this.IsAuthorized)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Use this for all other calls
            int projectId = this.AuthorizedProject;

            //Make sure the artifact is valid and in this project
            ArtifactManager artifactManager = new ArtifactManager();
            // The artifact must exist within the connected project before a subscription is
            // touched. A missing artifact and an artifact in another project get the same
            // authorization fault as a lack of permission.
            if (!artifactManager.VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //Check the permission
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.View) == null)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Add the subscription
                NotificationManager notificationManager = new NotificationManager();
                // The subscription is always recorded for the authenticated user, never for a user
                // named in the request.
                notificationManager.AddUserSubscription(userId, artifactTypeId, artifactId);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>Unsubscribes the current user from changes to an artifact.</summary>
        /// <param name="artifactTypeId">The type of artifact</param>
        /// <param name="artifactId">The id of the artifact</param>
        public void Subscription_UnsubscribeFromArtifact(int artifactTypeId, int artifactId)
        {
            const string METHOD_NAME = "Subscription_UnsubscribeFromArtifact";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int userId = this.AuthenticatedUserId;

            //Make sure we have a connection
            if (!this.IsAuthorized)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            //Use this for all other calls
            int projectId = this.AuthorizedProject;

            //Make sure the artifact is valid and in this project
            ArtifactManager artifactManager = new ArtifactManager();
            // The same existence and project check as when subscribing, so a user cannot
            // unsubscribe from an artifact outside the connected project through this call.
            if (!artifactManager.VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //Check the permission
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.View) == null)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Remove the subscription
                NotificationManager notificationManager = new NotificationManager();
                // The removal is keyed on the authenticated user, so only the caller's own
                // subscription can be removed.
                notificationManager.RemoveUserSubscription(userId, artifactTypeId, artifactId);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>Gets all of the artifact subscriptions for the user.</summary>
        /// <returns>List of artifact subscriptions for the user</returns>
        public List<RemoteArtifactSubscription> Subscription_RetrieveForUser()
        {
            const string METHOD_NAME = "Subscription_RetrieveForUser";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                //Throw a fault
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we have a connection and are using a valid license
            int userId = this.AuthenticatedUserId;

            // There is no project connection or permission check here, so this call works without
            // a connected project. The results carry ProjectId and ProjectName for each
            // subscription.
            try
            {
                //Retrieve the subscriptions
                NotificationManager notificationManager = new NotificationManager();
                List<NotificationUserSubscriptionView> systemSubscriptions = notificationManager.RetrieveSubscriptionsForUser(userId, null);

                //Convert into a remote object list
                List<RemoteArtifactSubscription> remoteArtifactSubscriptions = new List<RemoteArtifactSubscription>();
                // Each field is copied one by one into the remote object. A new field on the view
                // has to be added here to reach the caller.
                foreach (NotificationUserSubscriptionView systemSubscription in systemSubscriptions)
                {
                    RemoteArtifactSubscription remoteArtifactSubscription = new RemoteArtifactSubscription();
                    remoteArtifactSubscription.ArtifactId = systemSubscription.ArtifactId;
                    remoteArtifactSubscription.ArtifactTypeId = systemSubscription.ArtifactTypeId;
                    remoteArtifactSubscription.ArtifactName = systemSubscription.ArtifactName;
                    remoteArtifactSubscription.ArtifactDescription = systemSubscription.ArtifactDescription;
                    remoteArtifactSubscription.ArtifactTypeName = systemSubscription.ArtifactTypeName;
                    remoteArtifactSubscription.ProjectId = systemSubscription.ProjectId;
                    remoteArtifactSubscription.ProjectName = systemSubscription.ProjectName;
                    remoteArtifactSubscription.UserId = systemSubscription.UserId;
                    remoteArtifactSubscription.LastUpdateDate = systemSubscription.LastUpdateDate.GetValueOrDefault();
                    remoteArtifactSubscriptions.Add(remoteArtifactSubscription);
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();

                return remoteArtifactSubscriptions;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }
        #endregion

        #endregion
    }
}
