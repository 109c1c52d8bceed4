using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {		
        #region Source Code Methods

        /// <summary>
        /// Gets all of the revision detail for a particular source-code file (revision, dates, message)
        /// </summary>
        /// <param name="project_id">The project ID</param>
        /// <param name="branch_id">The branch ID (if blank, all branches will be used)</param>
        /// <param name="file_id">The source code file ID</param>
        /// <returns>The list of revisions</returns>
        public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForFile(string project_id, string branch_id, string file_id)
        {
            // Entry and exit events are logged in pairs on every path that leaves before the try
            // block, and each is followed by a flush so the trace is written out before the fault
            // goes back to the caller.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForFile");

            //Make sure they are authenticated and stop request if they are not
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();

                // Without a session this is a bare 401 with no message body, unlike the project
                // checks further down, which return a text body.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A caller can pass the IsAuthenticated check yet still have no user ID, so both
            // checks are needed before the ID can be used in the membership lookups.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that user has access to this product
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // These stay as strings: file and branch keys are passed to the source code manager
            // without conversion. The summary says a blank branch means all branches.
            string branchId = branch_id;
            string fileId = file_id;

            ProjectManager projectManager = new ProjectManager();
            // The project must be in the user's own project list first. A project the user cannot
            // see gets the same 401 and message as one they do not belong to, so callers cannot
            // tell the two apart.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();

                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Determine the user's role in the project
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // A membership row is still required even after the project-list check, because the
            // role ID it carries drives the permission check below.
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();

                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;

            //Get the projects permissions for this role and make sure they can view source code
            ProjectRole projectRolePermissions = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            // A role with no permission record is treated the same as one without source code view
            // rights: the request is denied.
            if (projectRolePermissions != null && projectRolePermissions.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();

                // This denial uses the generic artifact message rather than the project message,
                // which lets callers tell "not in project" apart from "in project but no source
                // code rights".
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                int totalRows;
                // Page 1 with a page size of Int32.MaxValue asks for every row in a single page,
                // so no paging reaches the client. totalRows is required by the signature but is
                // not used here. Rows are requested by the "LastUpdated" field.
                List<SourceCodeCommit> commits = new SourceCodeManager(projectId).RetrieveRevisionsForFile(fileId, branchId, "LastUpdated", false, 1, Int32.MaxValue, null, out totalRows);

                // A null result from the manager goes back to the client as a null response, not
                // an empty list. This path returns without logging an exit event.
                if (commits == null)
                {
                    return null;
                }

                List<RemoteSourceCodeRevision> remoteRevisions = new List<RemoteSourceCodeRevision>();
                // Each commit is copied into a new remote object, so the response order matches
                // the order the manager returned.
                foreach (SourceCodeCommit commit in commits)
                {
                    RemoteSourceCodeRevision remoteRevision = new RemoteSourceCodeRevision();
                    PopulationFunctions.PopulateSourceCodeRevision(remoteRevision, commit);
                    remoteRevisions.Add(remoteRevision);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForFile");
                Logger.Flush();

                return remoteRevisions;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForFile", exception);
                Logger.Flush();
                // Any failure inside the retrieval goes through ConvertExceptions, so the client
                // gets a web fault rather than the raw exception.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Gets the specified source code revision by ID
        /// </summary>
        /// <param name="project_id">The project that we're using</param>
        /// <param name="branch_id">The branch that we're using</param>
        /// <param name="revision_id">The revision ID to retrieve</param>
        /// <returns>the revision details</returns>
        public RemoteSourceCodeRevision SourceCode_RetrieveRevisionById(string project_id, string branch_id, string revision_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionById");

            //Make sure they are authenticated and stop request if they are not
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionById");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionById");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that user has access to this product
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            string branchId = branch_id;
            string revisionId = revision_id;

            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionById");
                Logger.Flush();

                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Determine the user's role in the project
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionById");
                Logger.Flush();

                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;

            //Get the projects permissions for this role and make sure they can view source code
            ProjectRole projectRolePermissions = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            if (projectRolePermissions != null && projectRolePermissions.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionById");
                Logger.Flush();

                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                // The revision is looked up by its string key within the given branch. The key is
                // passed as the caller sent it, with no conversion.
                SourceCodeCommit commit = new SourceCodeManager(projectId).RetrieveRevisionByKey(revisionId, branchId);
                // A missing revision gives a null response rather than a fault, and this path
                // returns without an exit log entry.
                if (commit == null)
                {
                    return null;
                }

                RemoteSourceCodeRevision remoteRevision = new RemoteSourceCodeRevision();
                PopulationFunctions.PopulateSourceCodeRevision(remoteRevision, commit);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionById");
                Logger.Flush();

                return remoteRevision;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionById", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Gets the revision detail for a particular artifact (revision, dates, message)
        /// </summary>
        /// <param name="project_id">The project ID</param>
        /// <param name="branch_id">The branch ID (if blank, all branches will be used)</param>
        /// <param name="artifact_type_id">The type of artifact</param>
        /// <param name="artifact_id">The artifact id</param>
        /// <returns>The list of revisions</returns>
        public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForArtifact(string project_id, string branch_id, string artifact_type_id, string artifact_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForArtifact");

            //Make sure they are authenticated and stop request if they are not
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that user has access to this product
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            string branchId = branch_id;
            // Both IDs must be numeric. A bad value fails here, before any project check runs.
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();

                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Determine the user's role in the project
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();

                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;

            //Get the projects permissions for this role and make sure they can view source code
            ProjectRole projectRolePermissions = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            if (projectRolePermissions != null && projectRolePermissions.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();

                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                // The numeric type ID is cast directly to the artifact type enum, so any integer
                // is accepted at this point.
                List<SourceCodeCommit> commits = new SourceCodeManager(projectId).RetrieveRevisionsForArtifact((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, branchId);

                if (commits == null)
                {
                    return null;
                }

                List<RemoteSourceCodeRevision> remoteRevisions = new List<RemoteSourceCodeRevision>();
                foreach (SourceCodeCommit commit in commits)
                {
                    RemoteSourceCodeRevision remoteRevision = new RemoteSourceCodeRevision();
                    PopulationFunctions.PopulateSourceCodeRevision(remoteRevision, commit);
                    remoteRevisions.Add(remoteRevision);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForArtifact");
                Logger.Flush();

                return remoteRevisions;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveRevisionsForArtifact", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Gets all of the artifacts associated with a specific source code revision
        /// </summary>
        /// <param name="project_id">The project ID</param>
        /// <param name="branch_id">The branch ID</param>
        /// <param name="revision_id">The revision ID</param>
        /// <returns>The list of linked artifacts</returns>
        public List<RemoteLinkedArtifact> SourceCode_RetrieveArtifactsForRevision(string project_id, string branch_id, string revision_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveArtifactsForRevision");

            //Make sure they are authenticated and stop request if they are not
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check that user has access to this product
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            string branchId = branch_id;
            string revisionId = revision_id;

            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();

                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Determine the user's role in the project
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            if (projectUser == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();

                throw new WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUser.ProjectRoleId;

            //Get the projects permissions for this role and make sure they can view source code
            ProjectRole projectRolePermissions = projectManager.RetrieveRolePermissions(projectRoleId);
            bool authorized = false;
            if (projectRolePermissions != null && projectRolePermissions.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();

                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            try
            {
                // Links are looked up by revision key and branch. A null result means a null
                // response, and a list with no items means an empty list.
                List<ArtifactLinkView> linkedArtifacts = new SourceCodeManager(projectId).RetrieveAssociationsForRevision(revisionId, branchId);

                if (linkedArtifacts == null)
                {
                    return null;
                }

                List<RemoteLinkedArtifact> remoteLinkedArtifacts = new List<RemoteLinkedArtifact>();
                foreach (ArtifactLinkView linkedArtifact in linkedArtifacts)
                {
                    RemoteLinkedArtifact remoteLinkedArtifact = new RemoteLinkedArtifact();
                    // Each link view becomes a new remote object in the order the manager
                    // returned.
                    PopulationFunctions.PopulateArtifactLink(remoteLinkedArtifact, linkedArtifact);
                    remoteLinkedArtifacts.Add(remoteLinkedArtifact);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveArtifactsForRevision");
                Logger.Flush();

                return remoteLinkedArtifacts;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::SourceCode_RetrieveArtifactsForRevision", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region Instant Message Service

        /// <summary>
        /// Returns the instant message information for the end user
        /// </summary>
        /// <returns>The message information</returns>
        /// <remarks>
        /// The number of unread messages for the user is returned
        /// And list of users currently logged on is returned
        /// </remarks>
        public RemoteMessageInfo Message_GetInfo()
        {
            // Holding the method name in one constant keeps the entry, exit and error log entries
            // identical.
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Message_GetInfo";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure they are authenticated and stop request if they are not
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The ID is read twice from the property. The second read, after the null check, is
            // what the rest of the method uses.
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //If the application is hosted don't allow the service to work due to potentially multiple servers
            if (License.LicenseProductName == LicenseProductNameEnum.ElsaLixHosted)
            {
                throw new WebFaultException<string>(Messages.Services_InvalidLicense, HttpStatusCode.NotImplemented);
            }

            try
            {
                //Create the new message entry
                RemoteMessageInfo remoteMessageInfo = new RemoteMessageInfo();

                //Retrieve the user
                UserManager userManager = new UserManager();
                // The user is looked up by the ID from the session.
                User user = userManager.GetUserById(userId, false);

                //The unread messages for this user
                if (user.Profile != null)
                {
                    remoteMessageInfo.UnreadMessages = user.Profile.UnreadMessages;
                }

                //The currently logged-in users.
                remoteMessageInfo.OnlineUsers = Global.GetActiveUserIds();

                //Purge old messages if haven't done so within the retention period. Don't save within a transaction in case deadlock.
                if (DateTime.UtcNow.AddDays(0 - ConfigurationSettings.Default.Message_RetentionPeriod) > ConfigurationSettings.Default.Message_LastPurgeAttempt)
                {
                    // A purge runs only when the last attempt is older than the retention period.
                    // For example, with a 30-day period and a last attempt 31 days ago, now minus
                    // 30 days is later than that attempt, so a purge runs. One 29 days ago does
                    // not trigger it.
                    MessageManager messageManager = new MessageManager();
                    messageManager.Message_PurgeOld(false, null);
                    // The timestamp is written only after the purge returns. If the purge throws,
                    // the timestamp is left as it was, so the next call tries again.
                    ConfigurationSettings.Default.Message_LastPurgeAttempt = DateTime.UtcNow;
                    // The setting is saved on its own after the purge, outside any transaction, as
                    // the comment above states.
                    ConfigurationSettings.Default.Save();
                }

                // On success this method logs its exit without flushing, unlike the early exits.
                Logger.LogExitingEvent(METHOD_NAME);

                //Finally return the info
                return remoteMessageInfo;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Creates a new instant message to be sent to someone (and saves the entity to the database)
        /// </summary>
        /// <param name="remoteMessage">The details of the message to send</param>
        /// <returns>The ID of the message. -1 if it failed</returns>
        public long Message_PostNew(RemoteMessageIndividual remoteMessage)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Message_PostNew";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure they are authenticated and stop request if they are not
            if (!this.IsAuthenticated)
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
            // The sender is always the authenticated user. The message body does not supply the
            // sender.
            int userId = this.AuthenticatedUserId.Value;

            //If the application is hosted don't allow the service to work due to potentially multiple servers
            if (License.LicenseProductName == LicenseProductNameEnum.ElsaLixHosted)
            {
                throw new WebFaultException<string>(Messages.Services_InvalidLicense, HttpStatusCode.NotImplemented);
            }

            try
            {
                //Retrieve the recipient user
                UserManager userManager = new UserManager();
                // The recipient ID comes from the request body. A recipient the user manager
                // cannot find is reported through the -1 return value below.
                User toUser = userManager.GetUserById(remoteMessage.RecipientUserId, false);

                // -1 means no message was created because the recipient was not found. In that
                // case nothing is written and no fault is raised.
                long messageId = -1;
                if (toUser != null)
                {
                    //Now create the new message between the authenticated user, and the selected user
                    MessageManager messageManager = new MessageManager();
                    // Message_Create returns the stored message, and its ID is what this method
                    // returns on success.
                    Message message = messageManager.Message_Create(userId, remoteMessage.RecipientUserId, remoteMessage.MessageText);
                    messageId = message.MessageId;
                }

                return messageId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>Marks all instant messages for the authenticated user from the specified user as read.</summary>
        /// <param name="sender_user_id">The ID of the user that sent the message</param>
        /// <remarks>Can be used to mark all messages as read when the user exits the notification panel</remarks>
        public void Message_MarkAllAsRead(string sender_user_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Message_MarkAllAsRead";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure they are authenticated and stop request if they are not
            if (!this.IsAuthenticated)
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

            //If the application is hosted don't allow the service to work due to potentially multiple servers
            if (License.LicenseProductName == LicenseProductNameEnum.ElsaLixHosted)
            {
                throw new WebFaultException<string>(Messages.Services_InvalidLicense, HttpStatusCode.NotImplemented);
            }

            // The sender ID is converted outside the try block, so a bad value faults from
            // RestUtils directly and does not pass through ConvertExceptions.
            int senderUserId = RestUtils.ConvertToInt32(sender_user_id, "sender_user_id");

            try
            {
                MessageManager messageManager = new MessageManager();
                // All of the user's unread messages are fetched, and the sender filter is applied
                // in memory.
                List<Message> allUnreadMessages = messageManager.Message_RetrieveUnread(userId);

                foreach (Message thisMessage in allUnreadMessages)
                {
                    // Only messages from the given sender are marked. Unread messages from anyone
                    // else stay unread, and a sender with no unread messages changes nothing.
                    if (thisMessage.SenderUserId == senderUserId)
                    {
                        // Each matching message is marked in its own call, so a failure partway
                        // through leaves the earlier messages already marked as read.
                        messageManager.Message_MarkAsRead(thisMessage.MessageId);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        #endregion
    }
}
