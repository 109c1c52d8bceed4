/*
 * Exposes SOAP web methods that read source code revisions and their artifact links, plus the
 * instant messaging calls that report unread counts, post messages and mark them as read. The four
 * source code methods run the same gates in the same order: session authentication, then project
 * authorization, then, for anyone who is not a system administrator, a role check for source code
 * view permission. Only after those gates does each method call SourceCodeManager and map each
 * business object into a remote data object through PopulationFunctions. The messaging methods
 * check authentication and reject the SpiraPlan license before working with MessageManager and
 * UserManager. Failures inside each try block are logged and rethrown through ConvertExceptions,
 * while gate failures throw faults built by CreateFault, whose first argument is a fault code
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the secure SOAP-based web service interface for accessing
    /// and manipulating Branonor ElsaLix data. This is the latest version
    /// (v6.0) of the web service that is compatible with the latest version
    /// of ElsaLix / SpiraPlan / SpiraTeam
    /// </summary>
    /// <remarks>
    /// This implementation is divided into three main sections, the first section consists of namespace 
    /// declarations and constructors. The second section consists of the web methods that actually get exposed
    /// to the outside world. The final section consists of common utility functions that they methods use.
    /// </remarks>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Source Code Management

        //==================================================================================================
        // The following are source code management methods that allow for core CRUD operations to be performed
        // with Source Code Revisions from remote applications. It does not include any functions to trigger
        // actions from within the remote application, only synchronization of data to/from it.
        //==================================================================================================

        public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForFile(RemoteCredentials credentials, int projectId, string branchId, string fileId)
        {
            // The entering event is paired with an exiting event, followed by a flush, before each
            // fault thrown by the checks below and before the normal return.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForFile");

            // Authentication runs first so that nothing read from the credentials, such as UserId,
            // is used before the session has been validated.
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();
                // Flush comes before the throw so the exiting entry is written even though control
                // leaves the method through the fault.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // The caller's user id is used only by the membership lookup in the role check below.
            int userId = credentials.UserId;

            //Make sure we are connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                // IsAuthorized checks the credentials against projectId, and the fault message has
                // projectId formatted into it so the client can see which project was refused.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure they have authorization
            if (!(credentials.IsSystemAdmin))
            {
                // A non-administrator must have a project membership whose role grants
                // IsSourceCodeView; system administrators skip this block entirely.
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);
                // Permissions are looked up by the role id on the user's membership, and a null
                // role is treated as not authorized rather than as an error.
                ProjectRole role = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool authorized = false;
                if (role != null && role.IsSourceCodeView)
                {
                    authorized = true;
                }

                if (!authorized)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForFile");
                    Logger.Flush();
                    // AuthorizationViolation is raised when the role exists but lacks source code
                    // view permission, or when no role was found.
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            // Only exceptions from retrieval and mapping reach the catch below; faults thrown by
            // the gates above leave the method before this try block.
            try
            {
                int totalCount;

                // The arguments are the "LastUpdated" sort field, a false flag, a start of 1 and a
                // count of Int32.MaxValue, so the result is not cut down to a page. The final
                // argument is null, and totalCount is filled by the out parameter but not used
                // afterwards.
                List<SourceCodeCommit> commits = new SourceCodeManager(projectId).RetrieveRevisionsForFile(fileId, branchId, "LastUpdated", false, 1, Int32.MaxValue, null, out totalCount);
                // A null from the manager is passed to the client as null, which differs from the
                // empty list returned when the manager finds no commits.
                if (commits == null)
                {
                    return null;
                }
                List<RemoteSourceCodeRevision> remoteArtifacts = new List<RemoteSourceCodeRevision>();
                // Each commit becomes a new RemoteSourceCodeRevision in the same order, so three
                // commits give a list of three remote revisions.
                foreach (SourceCodeCommit commit in commits)
                {
                    RemoteSourceCodeRevision remoteCommit = new RemoteSourceCodeRevision();
                    PopulationFunctions.PopulateSourceCodeRevision(remoteCommit, commit);
                    remoteArtifacts.Add(remoteCommit);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();

                return remoteArtifacts;
            }
            catch (Exception exception)
            {
                // The full exception is logged before ConvertExceptions turns it into the
                // exception that is thrown back to the SOAP client.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForFile", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns a single revision of the given branch after the same authentication, project and
        /// source code view checks as the file revision lookup.
        /// </summary>
        public RemoteSourceCodeRevision SourceCode_RetrieveRevisionById(RemoteCredentials credentials, int projectId, string branchId, string revisionId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionById");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure they have authorization
            if (!(credentials.IsSystemAdmin))
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);
                ProjectRole role = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool authorized = false;
                if (role != null && role.IsSourceCodeView)
                {
                    authorized = true;
                }

                if (!authorized)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionById");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            try
            {
                // The revision key comes first and the branch second, which is the reverse of the
                // order in this method's parameters.
                SourceCodeCommit commit = new SourceCodeManager(projectId).RetrieveRevisionByKey(revisionId, branchId);
                if (commit == null)
                {
                    // No revision found for the key means the client receives null and no fault.
                    return null;
                }
                RemoteSourceCodeRevision remoteCommit = new RemoteSourceCodeRevision();
                // A single commit is mapped with the same population routine that the list methods
                // use, so single and listed revisions have the same fields.
                PopulationFunctions.PopulateSourceCodeRevision(remoteCommit, commit);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionById");
                Logger.Flush();
                return remoteCommit;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionById", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the revisions of a branch that are associated with one artifact, identified by
        /// its numeric type and id.
        /// </summary>
        public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForArtifact(RemoteCredentials credentials, int projectId, string branchId, int artifactTypeId, int artifactId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForArtifact");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure they have authorization
            if (!(credentials.IsSystemAdmin))
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);
                ProjectRole role = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool authorized = false;
                if (role != null && role.IsSourceCodeView)
                {
                    authorized = true;
                }

                if (!authorized)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForArtifact");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            try
            {
                // The integer type id is cast straight to Artifact.ArtifactTypeEnum; a C# enum
                // cast does not check that the value is one of the defined members.
                List<SourceCodeCommit> commits = new SourceCodeManager(projectId).RetrieveRevisionsForArtifact((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, branchId);
                if (commits == null)
                {
                    return null;
                }
                // Revisions are mapped one for one, so the client sees them in the order the
                // manager returned them.
                List<RemoteSourceCodeRevision> remoteArtifacts = new List<RemoteSourceCodeRevision>();
                foreach (SourceCodeCommit commit in commits)
                {
                    RemoteSourceCodeRevision remoteCommit = new RemoteSourceCodeRevision();
                    PopulationFunctions.PopulateSourceCodeRevision(remoteCommit, commit);
                    remoteArtifacts.Add(remoteCommit);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();

                return remoteArtifacts;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveRevisionsForArtifact", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Goes the other way from the artifact lookup, returning the artifacts linked to one
        /// revision of a branch.
        /// </summary>
        public List<RemoteLinkedArtifact> SourceCode_RetrieveArtifactsForRevision(RemoteCredentials credentials, int projectId, string branchId, string revisionId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveArtifactsForRevision");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are connected to the correct project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure they have authorization
            if (!(credentials.IsSystemAdmin))
            {
                ProjectManager projectManager = new ProjectManager();
                ProjectUserView projectUser = new ProjectManager().RetrieveUserMembershipById(projectId, userId);
                ProjectRole role = projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
                bool authorized = false;
                if (role != null && role.IsSourceCodeView)
                {
                    authorized = true;
                }

                if (!authorized)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveArtifactsForRevision");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
                }
            }

            try
            {
                // The manager returns ArtifactLinkView rows for the revision, again with the
                // revision id before the branch id.
                List<ArtifactLinkView> links = new SourceCodeManager(projectId).RetrieveAssociationsForRevision(revisionId, branchId);
                if (links == null)
                {
                    return null;
                }
                List<RemoteLinkedArtifact> remoteArtifacts = new List<RemoteLinkedArtifact>();
                foreach (ArtifactLinkView link in links)
                {
                    RemoteLinkedArtifact remoteLink = new RemoteLinkedArtifact();
                    // Links are mapped with PopulateArtifactLink into RemoteLinkedArtifact
                    // objects, not into revision objects.
                    PopulationFunctions.PopulateArtifactLink(remoteLink, link);
                    remoteArtifacts.Add(remoteLink);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();

                return remoteArtifacts;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SourceCode_RetrieveArtifactsForRevision", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region User Messaging Functions (Instant Messenger)

        /// <summary>
        /// Returns the caller's unread message count and the ids of online users, and may also
        /// purge old messages as a side effect of the call.
        /// </summary>
        public RemoteMessageInfo Message_GetInfo(RemoteCredentials credentials)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_GetInfo");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_GetInfo");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure it's the right license
            if (Common.License.LicenseProductName == Common.LicenseProductNameEnum.SpiraPlan)
            {
                // Under the SpiraPlan license the messaging feature is refused. This throw sits
                // outside the try block, so the fault reaches the client as built rather than
                // through ConvertExceptions.
                throw CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                // UnreadMessages keeps its default value when the user has no profile.
                RemoteMessageInfo messageInfo = new RemoteMessageInfo();
                //Get the number of unread messages
                User user = new UserManager().GetUserById(userId, false);
                if (user.Profile != null)
                {
                    // The count comes from the stored profile of the caller rather than from
                    // counting message rows.
                    messageInfo.UnreadMessages = user.Profile.UnreadMessages;
                }

                //Get the list of active userids
                messageInfo.OnlineUsers = Global.GetActiveUserIds();

                //Should we attempt to erase old messages?
                if (DateTime.UtcNow.AddDays(-Common.ConfigurationSettings.Default.Message_RetentionPeriod) > Common.ConfigurationSettings.Default.Message_LastPurgeAttempt)
                {
                    // A purge runs when the last attempt is older than the retention period in
                    // days. With a retention of 30 and a last attempt 40 days ago, UtcNow minus 30
                    // days is later than the stored time, so the purge runs.
                    new MessageManager().Message_PurgeOld(false, null);
                    // The timestamp is saved only after the purge returns, so later calls within
                    // the retention period skip the purge. If the purge throws, the stored time
                    // stays old and the next call tries again.
                    Common.ConfigurationSettings.Default.Message_LastPurgeAttempt = DateTime.UtcNow;
                    Common.ConfigurationSettings.Default.Save();
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_GetInfo");
                // This path returns without flushing the logger, unlike the source code methods.
                return messageInfo;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_GetInfo", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Posts a message from the caller to the recipient and returns its new id, or -1 when the
        /// recipient user cannot be found.
        /// </summary>
        public long Message_PostNew(RemoteCredentials credentials, int recipientUserId, string messageText)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_PostNew");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_PostNew");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure it's the right license
            if (Common.License.LicenseProductName == Common.LicenseProductNameEnum.SpiraPlan)
            {
                throw CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                //See if a valid recipient
                User user = new UserManager().GetUserById(recipientUserId, false);
                // -1 is the value returned when no message was created.
                long messageId = -1;
                if (user != null)
                {
                    // The sender is always the authenticated caller, so a client cannot post a
                    // message under another user's id.
                    messageId = new MessageManager().Message_Create(userId, recipientUserId, messageText).MessageId;
                }
                // On success the method returns without writing an exiting event.
                return messageId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_PostNew", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Marks as read only the caller's unread messages whose sender matches senderUserId;
        /// unread messages from other senders stay unread.
        /// </summary>
        public void Message_MarkAllAsRead(RemoteCredentials credentials, int senderUserId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_MarkAllAsRead");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_MarkAllAsRead");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure it's the right license
            if (Common.License.LicenseProductName == Common.LicenseProductNameEnum.SpiraPlan)
            {
                throw CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                //Mark all current unread from this sender as read
                MessageManager messageManager = new MessageManager();
                // All of the caller's unread messages are fetched and then filtered here by
                // sender, with one mark-as-read call per matching message. When no message
                // matches, nothing changes and no error is raised.
                List<Message> unreadMessages = messageManager.Message_RetrieveUnread(userId);
                foreach (Message message in unreadMessages)
                {
                    if (message.SenderUserId == senderUserId)
                    {
                        messageManager.Message_MarkAsRead(message.MessageId);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_MarkAllAsRead", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Groups the caller's unread messages by sender and returns one entry per sender together
        /// with that sender's count.
        /// </summary>
        public List<RemoteUserMessage> Message_GetUnreadMessageSenders(RemoteCredentials credentials)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_GetUnreadMessageSenders");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_GetUnreadMessageSenders");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure it's the right license
            if (Common.License.LicenseProductName == Common.LicenseProductNameEnum.SpiraPlan)
            {
                throw CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                List<RemoteUserMessage> remoteMessages = new List<RemoteUserMessage>();
                List<Message> unreadMessages = new MessageManager().Message_RetrieveUnread(userId);
                foreach (Message message in unreadMessages)
                {
                    //Does the sender already exist in the list?
                    RemoteUserMessage remoteMessage = remoteMessages.FirstOrDefault(m => m.UserId == message.SenderUserId);
                    if (remoteMessage == null)
                    {
                        remoteMessage = new RemoteUserMessage();
                        remoteMessage.UserId = message.SenderUserId;
                        remoteMessage.UnreadMessages = 1;
                        remoteMessages.Add(remoteMessage);
                    }
                    else
                    {
                        remoteMessage.UnreadMessages++;
                    }
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_GetUnreadMessageSenders");
                // With no unread messages this returns an empty list, not null.
                return remoteMessages;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_GetUnreadMessageSenders", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the caller's unread messages as remote objects and does not mark them as read.
        /// </summary>
        public List<RemoteMessage> Message_RetrieveUnread(RemoteCredentials credentials)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_RetrieveUnread");

            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_RetrieveUnread");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure it's the right license
            if (Common.License.LicenseProductName == Common.LicenseProductNameEnum.SpiraPlan)
            {
                throw CreateFault("FeatureNotAvailable", Resources.Messages.Services_InvalidLicense);
            }

            try
            {
                //Retrieve the unread messages
                MessageManager messageManager = new MessageManager();
                List<Message> messages = messageManager.Message_RetrieveUnread(userId);
                // Both a null list and an empty list give null to the client, unlike the sender
                // summary, which returns an empty list.
                if (messages == null || messages.Count == 0)
                {
                    // This early return skips the exiting log event.
                    return null;
                }

                List<RemoteMessage> remoteMessages = new List<RemoteMessage>();
                foreach (Message message in messages)
                {
                    RemoteMessage remoteMessage = new RemoteMessage();
                    // Each message is mapped by PopulateMessage into a new RemoteMessage, in the
                    // order the manager returned the messages.
                    PopulationFunctions.PopulateMessage(remoteMessage, message);
                    remoteMessages.Add(remoteMessage);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_RetrieveUnread");
                return remoteMessages;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Message_RetrieveUnread", exception);
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
