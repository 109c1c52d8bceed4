/*
 * Serves REST operations for listing the users subscribed to one artifact, listing the caller's
 * saved filters with their entries, and reading, adding and removing the caller's contacts. Every
 * operation first requires an authenticated session with a known user ID and answers 401
 * otherwise, then converts its string route parameters to integers. Work is handed to
 * business-layer managers created per call. Their entity results are copied field by field, or
 * through PopulationFunctions, into remote data objects returned to the client. Failures inside
 * each try block are logged as errors and rethrown through ConvertExceptions, while earlier
 * authorization failures are thrown directly after logging the exit and flushing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.ServiceModel.Web;
using System.Resources;
using Newtonsoft.Json;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// REST API for ElsaLix
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        //******************* Methods ***********************

        #region Subscriptions

        /// <summary>
        /// Retrieves the list of all user subscriptions for a specific artifact
        /// </summary>
        /// <param name="project_id">The ID of the project to act on</param>
        /// <param name="artifact_type_id">The ID of the artifact type to act on</param>
        /// <param name="artifact_id">The ID of the artifact to retrieve subscriptions for</param>
        /// <returns>The list of artifact subscriptions for the artifact</returns>
        public List<RemoteArtifactSubscription> Subscription_RetrieveForArtifact(string project_id, string artifact_type_id, string artifact_id)
        {
            const string METHOD_NAME = CLASS_NAME + "Subscription_RetrieveForUser";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Being authenticated is not enough: a session without a resolved user ID is also
            // rejected with 401, because that ID drives every later lookup in this method.
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The three IDs below are converted outside the try block, so a bad project, type or
            // artifact ID reaches the client as whatever RestUtils.ConvertToInt32 throws, without
            // the error log or ConvertExceptions.
            int userId = AuthenticatedUserId.Value;

            //Convert the input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeID = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            //First we need to make sure user has permission for the project and the association of artifact and project is valid
            ProjectManager projectManager = new ProjectManager();
            // Membership is tested by scanning every project the user belongs to for projectId. A
            // user with no projects fails here with a 401 whose message names the requested
            // project.
            List<ProjectForUserView> projectUsers = projectManager.RetrieveForUser(userId);
            if (!projectUsers.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            
            //Make sure the artifact exists in the project and the user is allowed to view this artifact type
            ArtifactManager artifactManager = new ArtifactManager();
            // The type ID is cast straight to ArtifactTypeEnum with no range check, so an unknown
            // number is passed to VerifyArtifactExists as it is. A missing artifact, or one
            // outside this project, is reported as an authorization fault rather than a not-found.
            if (!artifactManager.VerifyArtifactExists((global::Branonor.ElsaLix.DataModel.Artifact.ArtifactTypeEnum)artifactTypeID, artifactId, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }
            // Type-level view permission is checked only after existence. Both failures carry the
            // same message but are thrown as different fault types.
            if (!IsAuthorized(projectId, (global::Branonor.ElsaLix.DataModel.Artifact.ArtifactTypeEnum)artifactTypeID, global::Branonor.ElsaLix.DataModel.Project.PermissionEnum.Authorized_View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            // Only the lookup and the mapping are wrapped. Faults thrown above bypass this catch
            // and ConvertExceptions.
            try
            {
                NotificationManager notificationManager = new NotificationManager();
                // Subscriptions are looked up by type and artifact alone, without the project ID,
                // so project scoping rests on the existence check above.
                List<NotificationUserSubscription> subscriptions = notificationManager.RetrieveSubscriptionsForArtifact(artifactTypeID, artifactId);
                List<RemoteArtifactSubscription> remoteSubscriptions = new List<RemoteArtifactSubscription>();
                
                //Iterate through each one
                foreach (NotificationUserSubscription subscription in subscriptions)
                {
                    //Create the remote subscription object
                    RemoteArtifactSubscription remoteSubscription = new RemoteArtifactSubscription();
                    // The object is added before its fields are set. This works because the list
                    // holds a reference to the same instance that is filled in below.
                    remoteSubscriptions.Add(remoteSubscription);

                    remoteSubscription.ArtifactId = subscription.ArtifactId;
                    remoteSubscription.ArtifactTypeId = subscription.ArtifactTypeId;
                    remoteSubscription.UserId = subscription.UserId;
                    
                    //Get the user info
                    if (subscription.User != null)
                    {
                        // UserFullName stays unset when the subscription carries no user object,
                        // while UserId is still filled from the subscription itself.
                        remoteSubscription.UserFullName = subscription.User.FullName;
                    }
                }

                // An artifact with no subscribers returns an empty list, not a fault.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteSubscriptions;
            }
            catch (Exception exception)
            {
                // The exception is logged here before ConvertExceptions maps it to what the client
                // receives; the exit event is not logged on this path.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region Saved Filters

        /// <summary>
        /// Retrieves a list of shared or private user-defined filters, used to populate a prefiltered list
        /// </summary>
        /// <returns>The list of saved filters</returns>
        public List<RemoteSavedFilter> SavedFilter_RetrieveForUser()
        {
            // Saved filters take no route parameters, so the authenticated user ID is the only
            // input that scopes the query.
            const string METHOD_NAME = CLASS_NAME + "SavedFilter_RetrieveForUser";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            try
            {
                SavedFilterManager savedFilterManager = new SavedFilterManager();
                // The second argument is passed as null. The entries of each filter are fetched
                // separately below by ID.
                List<SavedFilter> remoteFilters = savedFilterManager.Retrieve(userId, null);

                List<RemoteSavedFilter> retVal = new List<RemoteSavedFilter>();
                foreach (SavedFilter remoteFilter in remoteFilters)
                {
                    RemoteSavedFilter filter = new RemoteSavedFilter();
                    retVal.Add(filter);

                    filter.SavedFilterId = remoteFilter.SavedFilterId;
                    filter.ArtifactTypeId = remoteFilter.ArtifactTypeId;
                    filter.IsShared = remoteFilter.IsShared;
                    filter.ProjectId = remoteFilter.ProjectId;
                    filter.ArtifactTypeName = remoteFilter.ArtifactTypeName;
                    filter.ProjectName = remoteFilter.ProjectName;
                    filter.Name = remoteFilter.Name;

					//We need to get the individual entries
					SavedFilter remoteFilterWithEntries = savedFilterManager.RetrieveById(remoteFilter.SavedFilterId);
					// Each filter costs one extra RetrieveById call, so three filters mean four
					// manager calls in total. If that lookup returns null, Filters is never
					// assigned and the filter is returned with its header fields only.
					if (remoteFilterWithEntries != null)
					{
						filter.Filters = new List<RemoteFilter>();
						foreach (SavedFilterEntry entry in remoteFilterWithEntries.Entries)
						{
							RemoteFilter newFilter = new RemoteFilter();
							// PopulationFunctions.PopulateFilters fills the new RemoteFilter from
							// the entry and is given the same manager instance. A filter with zero
							// entries yields an empty, non-null Filters list.
							PopulationFunctions.PopulateFilters(newFilter, entry, savedFilterManager);
							filter.Filters.Add(newFilter);
						}
					}
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return retVal;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region Users

        /// <summary>
        /// This operation retrieves all contacts for a user
        /// </summary>
        /// <returns>The list of contacts</returns>
        public List<RemoteUser> User_RetrieveContacts()
        {
            // Contacts need no route parameters; the authenticated user ID is the only input.
            const string METHOD_NAME = CLASS_NAME + "User_RetrieveContacts";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;            

            try
            {
                //Call the business method
                UserManager userManager = new UserManager();
                // UserContact_Retrieve returns the caller's contacts. Each one is mapped with
                // PopulateUser, with the same false flag passed for every contact, and no contacts
                // yields an empty list.
                List<User> users = userManager.UserContact_Retrieve(userId);

                List<RemoteUser> retVal = new List<RemoteUser>();
                foreach (User user in users)
                {
                    RemoteUser remoteUser = new RemoteUser();
                    retVal.Add(remoteUser);
                    PopulationFunctions.PopulateUser(remoteUser, user, false);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return retVal;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// This operation adds a specified contact to the current user's contact list
        /// </summary>
        /// <param name="user_id">Specifies the ID of the user you want to add as a contact</param>
        public void User_AddContact(string user_id)
        {
            const string METHOD_NAME = CLASS_NAME + "User_AddContact";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            // The target ID is converted before the try block, so conversion errors skip the error
            // log and ConvertExceptions.
            int newUserId = RestUtils.ConvertToInt32(user_id, "user_id");
            try
            {
                UserManager userManager = new UserManager();
                //we need the ID for both users to ensure they're in any of the same projects
                ProjectManager projectManager = new ProjectManager();
                // The caller's projects are loaded once and reused inside the overlap test below,
                // so the inner scan does not query again.
                List<ProjectForUserView> projectUsers = projectManager.RetrieveForUser(userId);
                // A contact is added only when the two users share at least one project. For
                // example, a caller in projects 1 and 4 and a target in 4 and 7 match on project
                // 4, so the contact is added. A target only in project 2 matches nothing and a
                // fault is raised. A target with no projects never matches.
                if (projectManager.RetrieveForUser(newUserId).Any(p => projectUsers.Any(q => q.ProjectId == p.ProjectId)))
                {
                    userManager.UserContact_Add(userId, newUserId);
                }
                else
                {
                    // This fault is thrown inside the try, so it is caught below, logged as an
                    // error and passed through ConvertExceptions like any business failure.
                    throw CreateFault("NotAuthorizedAddContact", Resources.Messages.Services_NotAuthorizedAddContact);
                }
                
                // The exit event is logged only on success. The catch path logs an error instead.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// This operation removes/deletes a specified contact from the current user's contact list
        /// </summary>
        /// <param name="user_id">Specifies the ID of the user you want to delete as a contact</param>
        public void User_RemoveContact(string user_id)
        {
            const string METHOD_NAME = CLASS_NAME + "User_RemoveContact";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authentication
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            // Despite its name, newUserId holds the ID of the contact being removed.
            int newUserId = RestUtils.ConvertToInt32(user_id, "user_id");

            try
            {
                UserManager userManager = new UserManager();
                // Unlike adding, removal runs no shared-project test before calling
                // UserContact_Remove.
                userManager.UserContact_Remove(userId, newUserId);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                // Business-layer failures from the removal are logged and converted here.
                // Authentication failures never reach this catch because they are thrown before
                // the try.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
