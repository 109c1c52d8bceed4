using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Web.Services;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Gets a list of all notifications for the specific artifact. User must have permissions for the artifact etc.
        /// </summary>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <returns>The list of subscribers</returns>
        public List<RemoteArtifactSubscription> Subscription_RetrieveForArtifact(int artifactTypeId, int artifactId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::Subscription_RetrieveForArtifact";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                // The exit is logged and flushed before each pre-check fault, because these throws
                // happen outside the try and never reach its error logging.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Make sure we're connected
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure that the user has access to the artifact
            ArtifactManager artifactManager = new ArtifactManager();
            // The artifact must exist within the project this session is connected to. An id from
            // another project fails here with the same fault as a missing permission.
            if (!artifactManager.VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            //Make sure the user also has the necessary permissions
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewArtifact);
            }

            try
            {
                //Now get the list of subscribers
                NotificationManager notificationManager = new NotificationManager();
                List<NotificationUserSubscription> notifications = notificationManager.RetrieveSubscriptionsForArtifact(artifactTypeId, artifactId);

                //Populate the array to be returned
                List<RemoteArtifactSubscription> results = new List<RemoteArtifactSubscription>();
                foreach (NotificationUserSubscription notification in notifications)
                {
                    RemoteArtifactSubscription subscriber = new RemoteArtifactSubscription();
                    subscriber.ArtifactId = notification.ArtifactId;
                    subscriber.ArtifactTypeId = notification.ArtifactTypeId;
                    subscriber.UserId = notification.UserId;
                    // If a subscription has no User attached, the subscriber is still returned,
                    // but UserFullName is not assigned here.
                    if (notification.User != null)
                    {
                        subscriber.UserFullName = notification.User.FullName;
                    }
                    results.Add(subscriber);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return results;
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Every error in the body is logged with this method's name first, then converted
                // by ConvertExceptions into what the client receives.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all the saved filters for the current user
        /// </summary>
        /// <returns>A list of saved filters</returns>
        /// <remarks>The filters are not sorted</remarks>
        public List<RemoteSavedFilter> SavedFilter_RetrieveForUser()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::SavedFilter_RetrieveForUser";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = this.AuthenticatedUserId;

            try
            {
                //First retrieve the list of available filters for the user
                SavedFilterManager savedFilterManager = new SavedFilterManager();
                // Only the filters belonging to this user are returned, and in no particular
                // order.
                List<SavedFilter> savedFilters = savedFilterManager.Retrieve(userId);

                //Populate the object to be returned
                List<RemoteSavedFilter> results = new List<RemoteSavedFilter>();
                foreach (SavedFilter savedFilter in savedFilters)
                {
                    RemoteSavedFilter result = new RemoteSavedFilter();
                    result.SavedFilterId = savedFilter.SavedFilterId;
                    result.ArtifactTypeId = savedFilter.ArtifactTypeId;
                    result.IsShared = savedFilter.IsShared;
                    result.ProjectId = savedFilter.ProjectId;
                    result.ArtifactTypeName = savedFilter.ArtifactTypeName;
                    result.ProjectName = savedFilter.ProjectName;
                    result.Name = savedFilter.Name;
                    results.Add(result);

                    //Also get the details of the actual filter entry
                    SavedFilter entryFilter = savedFilterManager.RetrieveById(savedFilter.SavedFilterId);
                    // If that lookup returns null, the filter is still returned, but Filters is
                    // not assigned here.
                    if (entryFilter != null)
                    {
                        result.Filters = new List<RemoteFilter>();
                        foreach (SavedFilterEntry filterEntry in entryFilter.Entries)
                        {
                            RemoteFilter remoteFilter = new RemoteFilter();
                            result.Filters.Add(remoteFilter);
                            PopulationFunctions.PopulateFilters(remoteFilter, filterEntry, savedFilterManager);
                        }
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return results;
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }


        /// <summary>
        /// Retrieves the current user's contact list. Does not require a project selection
        /// </summary>
        /// <returns>The contacts as legacy RemoteUser objects</returns>
        public List<RemoteUser> User_RetrieveContacts()
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveContacts";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure a user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the userId
            int userId = this.AuthenticatedUserId;

            try
            {
                // The contacts are looked up by the authenticated user's id alone, so no connected
                // project is needed.
                List<User> users = new UserManager().UserContact_Retrieve(userId);

                //Convert to legacy structure
                List<RemoteUser> results = new List<RemoteUser>();
                foreach (User user in users)
                {
                    RemoteUser remoteUser = new RemoteUser();
                    // The third argument to PopulateUser is false for every contact in this list.
                    PopulationFunctions.PopulateUser(remoteUser, user, false);
                    results.Add(remoteUser);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return results;
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds a particular user to the current user's contact list
        /// </summary>
        /// <param name="userId">The id of the user to add</param>
        /// <remarks>
        /// The two users must share at least one project
        /// </remarks>
        public void User_AddContact(int userId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_AddContact";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure a user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the userId
            int myUserId = this.AuthenticatedUserId;

            try
            {
                UserManager userManager = new UserManager();
                ProjectManager projectManager = new ProjectManager();

                //Check if they share the same project
                List<ProjectForUserView> myProjects = projectManager.RetrieveForUser(myUserId);
                // Projects are loaded for both users so membership can be compared by ProjectId.
                // Roles within those projects play no part in the check.
                List<ProjectForUserView> theirProjects = projectManager.RetrieveForUser(userId);

                // The target user passes only if one of their projects has a ProjectId that also
                // appears in the caller's projects. If either user has no projects, Any returns
                // false and the add is refused.
                if (theirProjects.Any(p => myProjects.Any(q => q.ProjectId == p.ProjectId)))
                {
                    userManager.UserContact_Add(myUserId, userId);
                }
                else
                {
                    // This fault is thrown inside the try, so it reaches the catch below and goes
                    // through ConvertExceptions like any other error before it leaves the method.
                    throw CreateFault("NotAuthorizedAddContact", Resources.Messages.Services_NotAuthorizedAddContact);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Removes a particular user from the current user's contact list
        /// </summary>
        /// <param name="userId">The id of the user to remove</param>
        public void User_RemoveContact(int userId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RemoveContact";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure a user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the userId
            int myUserId = this.AuthenticatedUserId;

            try
            {
                UserManager userManager = new UserManager();

                // Unlike adding, removal has no shared-project check. Both ids are passed, with
                // the caller's own id first, so only the caller's list is touched.
                userManager.UserContact_Remove(myUserId, userId);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
