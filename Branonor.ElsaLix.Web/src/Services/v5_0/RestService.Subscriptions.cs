using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ServiceModel;
using System.Net;


using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

using System.ServiceModel.Web;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Rest;


namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Retrieves a history change set by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="history_change_set_id">The unique id of the object to retrieve</param>
        public RemoteHistoryChangeSet History_RetrieveById(string project_id, String history_change_set_id)
        {
            // Every public method here follows the same pattern. Each early exit logs the exit and
            // flushes before throwing, and the final logged exit comes before the return. Keep
            // this pairing when adding a new exit, so entering and exiting events stay balanced.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::History_RetrieveById");

            //Make sure we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::History_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an internal user id
            int? userId = AuthenticatedUserId;
            // Being authenticated is not enough. The user must also map to an internal user id,
            // and both failures give a bare 401 with no message body.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::History_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ints from the string-inputs
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // RestUtils.ConvertToInt32 handles bad numeric input before any lookup is made. Its
            // parameter-name argument must match the route parameter so the error names the right
            // field.
            int history_change_set_id_int = RestUtils.ConvertToInt32(history_change_set_id, "history_change_set_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the projects returned for the user. A non-member gets
            // a 401 naming the project id, before any artifact lookup.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::History_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Actually retrieve the object
            try
            {
                // Two rules decide the 404 below. A missing change set and one from another
                // project both return the same not-found fault. So a caller can't tell whether a
                // set id exists in a project they are not viewing.
                HistoryChangeSet changeSet = new HistoryManager().RetrieveChangeSetById(history_change_set_id_int, true);
                RemoteHistoryChangeSet remoteChangeSet = new RemoteHistoryChangeSet();

                //Make sure we found the artifact and that it belongs to the specified project
                if (changeSet == null || changeSet.ProjectId != projectId)
                {
                    // This throw is inside the try, so it also reaches the catch, gets logged as
                    // an error and passes through ConvertExceptions. The pre-check faults above it
                    // skip that path and are thrown directly.
                    throw new WebFaultException<string>(Resources.Messages.Services_HistoryChangeSetNotFound, HttpStatusCode.NotFound);
                }

                //Make sure we're authorized to view the artifact
                Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)changeSet.ArtifactTypeId;
                // The view check uses the artifact type read from the change set itself, not
                // anything the caller sent. So permission follows the kind of record the history
                // belongs to.
                if (!IsAuthorized(projectId, artifactType))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::History_RetrieveById");
                    Logger.Flush();
                    // The exit event is logged here but not on the not-found path above. Both
                    // faults then go through the catch below.
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
                }

                //Populate the remote version
                PopulationFunctions.PopulateHistoryChangeSet(remoteChangeSet, changeSet);

                //Now add the individual change items
                if (changeSet.Details.Count > 0)
                {
                    // Changes is only created when there is at least one detail. A change set with
                    // no details leaves Changes unset rather than returning an empty list. Clients
                    // should expect either form.
                    remoteChangeSet.Changes = new List<RemoteHistoryChange>();
                    foreach (HistoryDetail detail in changeSet.Details)
                    {
                        RemoteHistoryChange remoteChange = new RemoteHistoryChange();
                        PopulationFunctions.PopulateHistoryChange(remoteChange, detail);
                        remoteChangeSet.Changes.Add(remoteChange);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::History_RetrieveById");
                Logger.Flush();
                return remoteChangeSet;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::History_RetrieveById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds a user subscription from an artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The unique id of the artifact type id</param>
        /// <param name="artifact_id">The unique id of the artifact</param>
        public void Subscription_SubscribeToArtifact(string project_id, string artifact_type_id, string artifact_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_SubscribeToArtifact");

            //Make sure we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_SubscribeToArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an internal user id
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_SubscribeToArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The nullable value is read only after the HasValue check above, so this cannot
            // throw.
            int userId = AuthenticatedUserId.Value;

            //Get the ints from the string-inputs
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_SubscribeToArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that the artifact exists. Note that we use a generic "not authorized" message whether the
            //artifact doesn't exist or the user isn't authorized.
            if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_SubscribeToArtifact");
                Logger.Flush();
                // This uses CreateFault with the same not-authorized text as the rights check
                // below. A missing artifact therefore looks the same as a forbidden one and does
                // not reveal which ids exist.
                throw CreateFault(Enums.WebServiceErrorNames.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //Make sure we're authorized to view the artifact
            if (!IsAuthorized(projectId, (Artifact.ArtifactTypeEnum)artifactTypeId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_SubscribeToArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }


            //Add the user subscription
            try
            {
                // Only the subscribe call sits inside the try. Faults from the checks above are
                // thrown directly and never pass through ConvertExceptions.
                new NotificationManager().AddUserSubscription(userId, artifactTypeId, artifactId);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_SubscribeToArtifact");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_SubscribeToArtifact", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Removes a user subscription from an artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The unique id of the artifact type id</param>
        /// <param name="artifact_id">The unique id of the artifact</param>
        public void Subscription_UnsubscribeFromArtifact(string project_id, string artifact_type_id, string artifact_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_UnsubscribeFromArtifact");

            //Make sure we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_UnsubscribeFromArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an internal user id
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_UnsubscribeFromArtifact");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Get the ints from the string-inputs
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_UnsubscribeFromArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that the artifact exists. Note that we use a generic "not authorized" message whether the
            //artifact doesn't exist or the user isn't authorized.
            if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_UnsubscribeFromArtifact");
                Logger.Flush();
                throw CreateFault(Enums.WebServiceErrorNames.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewArtifact);
            }
            
            //Make sure we're authorized to view the artifact
            if (!IsAuthorized(projectId, (Artifact.ArtifactTypeEnum)artifactTypeId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_UnsubscribeFromArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }


            //Remove the user subscription
            try
            {
                // What this does when there is no such subscription, or a duplicate, is up to
                // NotificationManager. Any exception it throws is logged and converted below.
                new NotificationManager().RemoveUserSubscription(userId, artifactTypeId, artifactId);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_UnsubscribeFromArtifact");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_UnsubscribeFromArtifact", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the notification subscriptions for the current user
        /// </summary>
        public List<RemoteArtifactSubscription> Subscription_RetrieveForUser()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");

            //Make sure we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an internal user id
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Call the actual function
            try
            {
                NotificationManager notificationManager = new NotificationManager();
                // This takes no project id and does no membership or per-type view check. It
                // returns every subscription held by the calling user across all projects,
                // filtered only by user id.
                List<NotificationUserSubscriptionView> subscriptions = notificationManager.RetrieveSubscriptionsForUser(userId);

                //Convert into the SOAP transport format
                List<RemoteArtifactSubscription> remoteSubscriptions = new List<RemoteArtifactSubscription>();
                foreach (NotificationUserSubscriptionView subscription in subscriptions)
                {
                    RemoteArtifactSubscription remoteSubscription = new RemoteArtifactSubscription();
                    // The view row is copied field by field into the transport object. A field
                    // added to RemoteArtifactSubscription stays unset here unless it is also
                    // mapped.
                    remoteSubscription.ArtifactId = subscription.ArtifactId;
                    remoteSubscription.ArtifactTypeId = subscription.ArtifactTypeId;
                    remoteSubscription.ArtifactName = subscription.ArtifactName;
                    remoteSubscription.ArtifactDescription = subscription.ArtifactDescription;
                    remoteSubscription.ArtifactTypeName = subscription.ArtifactTypeName;
                    remoteSubscription.ProjectId = subscription.ProjectId;
                    remoteSubscription.ProjectName = subscription.ProjectName;
                    remoteSubscription.UserId = subscription.UserId;
                    remoteSubscription.LastUpdateDate = subscription.LastUpdateDate.GetValueOrDefault();

                    remoteSubscriptions.Add(remoteSubscription);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                return remoteSubscriptions;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the user subscriptions for the current artifact
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="artifact_type_id">The unique id of the artifact type id</param>
        /// <param name="artifact_id">The unique id of the artifact</param>
        public List<RemoteArtifactSubscription> Subscription_RetrieveForArtifact(string project_id, string artifact_type_id, string artifact_id)
        {
            // The entry, exit and error events in this method log under the
            // Subscription_RetrieveForUser name. Log lines for this call therefore cannot be told
            // apart from the per-user list by name alone.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");

            //Make sure we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an internal user id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the ints from the string-inputs
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            //Make sure the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that the artifact exists. Note that we use a generic "not authorized" message whether the
            //artifact doesn't exist or the user isn't authorized.
            if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                throw CreateFault(Enums.WebServiceErrorNames.AuthorizationViolation, Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //Make sure we're authorized to view the artifact
            if (!IsAuthorized(projectId, (Artifact.ArtifactTypeEnum)artifactTypeId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Call the actual function
            try
            {
                NotificationManager notificationManager = new NotificationManager();
                // The lookup is keyed by type and artifact id only. The project check comes from
                // VerifyArtifactExists above, so that check must stay ahead of this call.
                List<NotificationUserSubscription> subscriptions = notificationManager.RetrieveSubscriptionsForArtifact(artifactTypeId, artifactId);

                //Convert into the SOAP transport format
                List<RemoteArtifactSubscription> remoteSubscriptions = new List<RemoteArtifactSubscription>();
                foreach (NotificationUserSubscription subscription in subscriptions)
                {
                    RemoteArtifactSubscription remoteSubscription = new RemoteArtifactSubscription();
                    remoteSubscription.ArtifactId = subscription.ArtifactId;
                    remoteSubscription.ArtifactTypeId = subscription.ArtifactTypeId;
                    remoteSubscription.UserId = subscription.UserId;
                    // User may be null on a subscription row. In that case UserFullName is left
                    // unset while UserId is still filled.
                    if (subscription.User != null)
                    {
                        remoteSubscription.UserFullName = subscription.User.FullName;
                    }
                    remoteSubscriptions.Add(remoteSubscription);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser");
                Logger.Flush();
                return remoteSubscriptions;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Subscription_RetrieveForUser", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the saved filters for the current user
        /// </summary>
        public List<RemoteSavedFilter> SavedFilter_RetrieveForUser()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::SavedFilter_RetrieveForUser");

            //Make sure we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::SavedFilter_RetrieveForUser");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an internal user id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::SavedFilter_RetrieveForUser");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Call the actual function
            try
            {
                SavedFilterManager savedFilterManager = new SavedFilterManager();
                // Only the user id is passed in, with no project membership check. Whatever
                // Retrieve returns for this user is sent back.
                List<SavedFilter> savedFilters = savedFilterManager.Retrieve(userId.Value);

                //Convert into the SOAP transport format
                List<RemoteSavedFilter> remoteSavedFilters = new List<RemoteSavedFilter>();
                foreach (SavedFilter savedFilter in savedFilters)
                {
                    RemoteSavedFilter remoteSavedFilter = new RemoteSavedFilter();
                    remoteSavedFilter.SavedFilterId = savedFilter.SavedFilterId;
                    remoteSavedFilter.ArtifactTypeId = savedFilter.ArtifactTypeId;
                    remoteSavedFilter.IsShared = savedFilter.IsShared;
                    remoteSavedFilter.ProjectId = savedFilter.ProjectId;
                    remoteSavedFilter.ArtifactTypeName = savedFilter.ArtifactTypeName;
                    remoteSavedFilter.ProjectName = savedFilter.ProjectName;
                    remoteSavedFilter.Name = savedFilter.Name;
                    // The summary object is added to the result before its entries are loaded. If
                    // RetrieveById returns null, the filter is still returned, just without a
                    // Filters list.
                    remoteSavedFilters.Add(remoteSavedFilter);

                    //Get the entries
                    SavedFilter fullSavedFilter = savedFilterManager.RetrieveById(savedFilter.SavedFilterId);
                    if (fullSavedFilter != null)
                    {
                        // Filters is set to an empty list when the filter is found with no
                        // entries. It is left unset when the filter is not found. The two cases
                        // therefore look different to clients.
                        remoteSavedFilter.Filters = new List<RemoteFilter>();
                        foreach (SavedFilterEntry savedFilterEntry in fullSavedFilter.Entries)
                        {
                            RemoteFilter remoteFilter = new RemoteFilter();
                            // savedFilterManager is passed in so the population step can use the
                            // same manager instance for each entry.
                            PopulationFunctions.PopulateFilters(remoteFilter, savedFilterEntry, savedFilterManager);
                            remoteSavedFilter.Filters.Add(remoteFilter);
                        }
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::SavedFilter_RetrieveForUser");
                Logger.Flush();
                return remoteSavedFilters;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::SavedFilter_RetrieveForUser", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the Points of Contact for the current user
        /// </summary>
        public List<RemoteUser> User_RetrieveContacts()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveContacts");

            //Make sure we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveContacts");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have an internal user id
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveContacts");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Call the actual function
            try
            {
                UserManager userManager = new UserManager();
                // Only the calling user's own id is used, so a caller can list only their own
                // contacts.
                List <User> users = userManager.UserContact_Retrieve(userId);

                //Convert into the SOAP transport format
                List<RemoteUser> remoteUsers = new List<RemoteUser>();
                foreach (User user in users)
                {
                    RemoteUser remoteUser = new RemoteUser();
                    // The false flag is passed for every contact. Its effect is up to
                    // PopulateUser, and it is the same for every entry in this list.
                    PopulationFunctions.PopulateUser(remoteUser, user, false);
                    remoteUsers.Add(remoteUser);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveContacts");
                Logger.Flush();
                return remoteUsers;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::User_RetrieveContacts", exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
