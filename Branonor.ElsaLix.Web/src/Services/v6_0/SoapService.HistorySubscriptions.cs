using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.DataModel;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
	/// <summary>
	/// A web-service class that allows access to Spira internal features using a SOAP API
	/// </summary>
	/// <remarks>
	/// This web service implementation is for the latest Spira API (v6.0)
	/// </remarks>
	public partial class SoapService : SoapServiceBase, ISoapService
	{
		#region History Services

		/// <summary>
		/// Returns the history entries for a specific artifact in a project suitable
		/// for displaying in the UI or a SOAP API client
		/// </summary>
		/// <param name="credentials">The security credentials</param>
		/// <param name="projectId">The id of the project we're retrieving the artifacts for</param>
		/// <param name="artifactTypeId">The id of the artifact type required</param>
		/// <param name="artifactId">The id of the artifact</param>
		/// <param name="startingRow">The starting row (-1 = ALL)</param>
		/// <param name="numberOfRows">The number of rows to return</param>
		/// <param name="remoteSort">The sort criteria</param>
		/// <param name="remoteFilters">The filters to use</param>
		/// <returns>List of history entries</returns>
		public List<RemoteHistoryChange> History_RetrieveForArtifact(RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId, int startingRow, int numberOfRows, RemoteSort remoteSort, List<RemoteFilter> remoteFilters)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveForArtifact");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveForArtifact"); Logger.Flush();
				// Every early exit logs the exit event and flushes before throwing, which keeps
				// entry and exit events paired in the log.
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			// Each method reads the user id only after authentication succeeds, so unauthenticated
			// credentials never reach a manager call.
			int userId = credentials.UserId;

			//Make sure that the user is authorized for the project and can view this artifact type
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveForArtifact"); Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}
			else if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveForArtifact"); Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			// Authentication and authorization faults are thrown before this try block, so they
			// skip the error log and ConvertExceptions. Faults thrown inside a try block go
			// through both.
			try
			{
				//Populate the filter hashtable
				Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

				//Retrieve the datasets
				//Note: ignore the total field, since from a SOAP client won't want pagination
				double totalNumberOfRows;
				bool includeDeleted = true;
				// Passing true includes history for deleted artifacts. The total row count is
				// received but never returned, so a SOAP client pages only through startingRow and
				// numberOfRows, where -1 for startingRow means all rows.
				List<HistoryChangeView> changeSets = (new HistoryManager()).RetrieveByArtifactId(projectId, artifactId, (Artifact.ArtifactTypeEnum)artifactTypeId, remoteSort.PropertyName, remoteSort.SortAscending, filters, startingRow, numberOfRows, out totalNumberOfRows, includeDeleted);

				//Convert the datasets to their SOAP equivalent
				List<RemoteHistoryChange> remoteChangeSets = new List<RemoteHistoryChange>();
				foreach (HistoryChangeView changeSet in changeSets)
				{
					//Convert the dataset
					RemoteHistoryChange remoteChange = new RemoteHistoryChange();
					// Each change set is mapped into a RemoteHistoryChange, the same type used for
					// individual detail rows in History_RetrieveById.
					PopulationFunctions.PopulateHistoryChangeSet(remoteChange, changeSet);

					//Store in the various collections
					remoteChangeSets.Add(remoteChange);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveForArtifact"); Logger.Flush();
				return remoteChangeSets;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveForArtifact", exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves a single history change set by its id, including details
		/// </summary>
		/// <param name="credentials">The credentials for the user</param>
		/// <param name="projectId">The project's id</param>
		/// <param name="historyChangeSetId">The id of the change set</param>
		public RemoteHistoryChangeSet History_RetrieveById(RemoteCredentials credentials, int projectId, int historyChangeSetId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveById");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveById"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Make sure that the user is authorized for the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveById"); Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			try
			{
				//Retrieve the dataset
				HistoryManager historyManager = new HistoryManager();
				bool includeDeleted = true;
				// Passing true means change sets for deleted artifacts can still be returned by
				// id.
				HistoryChangeSet changeSet = historyManager.RetrieveChangeSetById(historyChangeSetId, includeDeleted);

				//Convert the dataset to their SOAP equivalent
				RemoteHistoryChangeSet remoteChangeSet = null;
				// An unknown id is not treated as an error. The method returns null, and no
				// project or permission check runs after the project membership check.
				if (changeSet != null)
				{
					//Make sure that the change set belongs to the specified project
					if (changeSet.ProjectId != projectId)
					{
						Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveById"); Logger.Flush();
						throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
					}

					//Make sure that the user has permission to view this kind of artifact
					remoteChangeSet = new RemoteHistoryChangeSet();
					// The artifact type is only known once the change set is loaded, so the view
					// permission check has to come after the retrieval rather than before the try
					// block. A fault thrown here is caught and converted like any other exception.
					if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)changeSet.ArtifactTypeId, Project.PermissionEnum.View))
					{
						Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveById"); Logger.Flush();
						throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
					}

					//Populate the change set info
					PopulationFunctions.PopulateHistoryChangeSet(remoteChangeSet, changeSet);

					//Now do the individual changes
					if (changeSet.Details.Count > 0)
					{
						// The list is created lazily and then filled in the same order as
						// changeSet.Details.
						remoteChangeSet.Changes = new List<RemoteHistoryChange>();
						foreach (HistoryDetail detailSet in changeSet.Details)
						{
							RemoteHistoryChange remoteChange = new RemoteHistoryChange();
							PopulationFunctions.PopulateHistoryChange(remoteChange, detailSet);
							remoteChangeSet.Changes.Add(remoteChange);
						}
					}
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveById"); Logger.Flush();
				return remoteChangeSet;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::History_RetrieveById", exception);
				throw ConvertExceptions(exception);
			}
		}
		#endregion

		#region Subscription Services

		/// <summary>
		/// Subscribe the current user to an artifact in the system
		/// </summary>
		/// <param name="credentials">The security credentials</param>
		/// <param name="projectId">The id of the project we're adding a sub to</param>
		/// <param name="artifactTypeId">The artifact type we're subbing to</param>
		/// <param name="artifactId">The id of the artifact we're subbing to</param>
		public void Subscription_SubscribeToArtifact(RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_SubscribeToArtifact");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_SubscribeToArtifact"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Make sure that the user is authorized for the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_SubscribeToArtifact"); Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Verify that the artifact actually exists in this project
			if (!(new ArtifactManager()).VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_SubscribeToArtifact"); Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			// Viewing rights on the artifact type are required to subscribe. The same rule applies
			// to unsubscribing and to listing subscribers.
			if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_SubscribeToArtifact"); Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			try
			{
				//First add the subscription to the artifact
				NotificationManager notificationManager = new NotificationManager();
				// The subscription is stored against the signed-in user only. A caller cannot
				// subscribe anyone else.
				notificationManager.AddUserSubscription(userId, artifactTypeId, artifactId);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_SubscribeToArtifact"); Logger.Flush();
				return;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_SubscribeToArtifact", exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Unsubscribe the current user from an artifact in the system
		/// </summary>
		/// <param name="credentials">The security credentials</param>
		/// <param name="projectId">The id of the project we're removing the sub to</param>
		/// <param name="artifactTypeId">The artifact type we're unsubbing to</param>
		/// <param name="artifactId">The id of the artifact we're unsubbing to</param>
		public void Subscription_UnsubscribeFromArtifact(RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_UnsubscribeFromArtifact");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_UnsubscribeFromArtifact"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Make sure that the user is authorized for the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_UnsubscribeFromArtifact"); Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Verify that the artifact actually exists in this project
			if (!(new ArtifactManager()).VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_UnsubscribeFromArtifact"); Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_UnsubscribeFromArtifact"); Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			try
			{
				//First remove the subscription to the artifact
				NotificationManager notificationManager = new NotificationManager();
				// Only the signed-in user's own subscription is removed.
				notificationManager.RemoveUserSubscription(userId, artifactTypeId, artifactId);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_UnsubscribeFromArtifact"); Logger.Flush();
				return;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_UnsubscribeFromArtifact", exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Returns all the subscriptions for a single user
		/// </summary>
		/// <param name="credentials">The security credentials</param>
		/// <returns>The full list of subscriptions for this user</returns>
		public List<RemoteArtifactSubscription> Subscription_RetrieveForUser(RemoteCredentials credentials)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			try
			{
				//First get the subscriptions for the user
				NotificationManager notificationManager = new NotificationManager();
				// This call has no project parameter and no project authorization step, so the
				// list covers the user's subscriptions across every project returned by the
				// manager.
				List<NotificationUserSubscriptionView> changeSets = notificationManager.RetrieveSubscriptionsForUser(userId, null);

				//Convert to the SOAP data object and return
				List<RemoteArtifactSubscription> remoteChangeSets = new List<RemoteArtifactSubscription>();
				foreach (NotificationUserSubscriptionView changeSet in changeSets)
				{
					RemoteArtifactSubscription remoteChangeSet = new RemoteArtifactSubscription();
					remoteChangeSet.ArtifactId = changeSet.ArtifactId;
					remoteChangeSet.ArtifactTypeId = changeSet.ArtifactTypeId;
					remoteChangeSet.ArtifactName = changeSet.ArtifactName;
					remoteChangeSet.ArtifactDescription = changeSet.ArtifactDescription;
					remoteChangeSet.ArtifactTypeName = changeSet.ArtifactTypeName;
					remoteChangeSet.ProjectId = changeSet.ProjectId;
					remoteChangeSet.ProjectName = changeSet.ProjectName;
					remoteChangeSet.UserId = changeSet.UserId;
					remoteChangeSet.LastUpdateDate = changeSet.LastUpdateDate;
					remoteChangeSets.Add(remoteChangeSet);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser"); Logger.Flush();
				return remoteChangeSets;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser", exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Returns all the subscriptions for a single artifact
		/// </summary>
		/// <param name="credentials">The security credentials</param>
		/// <param name="projectId">The id of the project containing the artifact</param>
		/// <param name="artifactTypeId">The artifact's type</param>
		/// <param name="artifactId">The artifact's id</param>
		/// <returns>The full list of subscriptions for this artifact</returns>
		public List<RemoteArtifactSubscription> Subscription_RetrieveForArtifact(RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Make sure that the user is authorized for the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser"); Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Verify that the artifact actually exists in this project
			if (!(new ArtifactManager()).VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser"); Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			//Check permissions to view this artifact type
			if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser"); Logger.Flush();
				throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewArtifact);
			}

			try
			{
				//First get the subscriptions for the artifact
				NotificationManager notificationManager = new NotificationManager();
				// The lookup is by artifact type and id only, so the project check above is what
				// limits the result to this project.
				List<NotificationUserSubscription> subscriptions = notificationManager.RetrieveSubscriptionsForArtifact(artifactTypeId, artifactId);

				//Convert to the SOAP data object and return
				List<RemoteArtifactSubscription> remoteSubscriptions = new List<RemoteArtifactSubscription>();
				foreach (NotificationUserSubscription subscription in subscriptions)
				{
					RemoteArtifactSubscription remoteSubscription = new RemoteArtifactSubscription();
					remoteSubscription.ArtifactId = subscription.ArtifactId;
					remoteSubscription.ArtifactTypeId = subscription.ArtifactTypeId;
					remoteSubscription.UserId = subscription.UserId;
					// The related user may not be loaded. In that case UserFullName stays unset
					// while UserId is still filled in.
					if (subscription.User != null)
					{
						remoteSubscription.UserFullName = subscription.User.FullName;
					}
					remoteSubscriptions.Add(remoteSubscription);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser"); Logger.Flush();
				return remoteSubscriptions;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Subscription_RetrieveForUser", exception);
				throw ConvertExceptions(exception);
			}
		}
		#endregion

		#region SavedFilter Services

		/// <summary>
		/// Gets the saved filters for the current user
		/// </summary>
		/// <param name="credentials">The authentication credentials</param>
		/// <returns>List of filters</returns>
		public List<RemoteSavedFilter> SavedFilter_RetrieveForUser(RemoteCredentials credentials)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SavedFilter_RetrieveForUser");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SavedFilter_RetrieveForUser"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			try
			{
				//Now get the specified saved filters
				SavedFilterManager savedFiltersManager = new SavedFilterManager();
				// The null second argument is passed through as given, and the result is whatever
				// the manager returns for this user alone. No project membership check is made
				// here, because there is no projectId parameter.
				List<SavedFilter> savedFilters = savedFiltersManager.Retrieve(userId, null);

				//Translate to the web-service object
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
					remoteSavedFilters.Add(remoteSavedFilter);

					//Now get the details of the saved filter
					SavedFilter savedFilterFull = savedFiltersManager.RetrieveById(savedFilter.SavedFilterId);
					if (savedFilterFull != null)
					{
						remoteSavedFilter.Filters = new List<RemoteFilter>();
						foreach (SavedFilterEntry savedFilterEntry in savedFilterFull.Entries)
						{
							RemoteFilter filter = new RemoteFilter();
							PopulationFunctions.PopulateFilters(filter, savedFilterEntry, savedFiltersManager);
							remoteSavedFilter.Filters.Add(filter);
						}
					}
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SavedFilter_RetrieveForUser"); Logger.Flush();
				return remoteSavedFilters;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::SavedFilter_RetrieveForUser", exception);
				throw ConvertExceptions(exception);
			}
		}
		#endregion

		#region User Services

		/// <summary>
		/// Retrieves a list of users that have given the current user contacts permission
		/// </summary>
		/// <param name="credentials">The authentication credentials</param>
		/// <returns>List of user information</returns>
		public List<RemoteUser> User_RetrieveContacts(RemoteCredentials credentials)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveContacts");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveContacts"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			try
			{
				//Now get the user's contacts
				UserManager userManager = new UserManager();
				// Only the signed-in user's own contacts are read, so no project check is needed.
				var users = userManager.UserContact_Retrieve(userId);

				//Translate to the web-service object
				List<RemoteUser> remoteUsers = new List<RemoteUser>();
				foreach (User user in users)
				{
					RemoteUser remoteUser = new RemoteUser();
					// The false flag is passed through to PopulateUser for every contact in the
					// same way.
					PopulationFunctions.PopulateUser(remoteUser, user, false);
					remoteUsers.Add(remoteUser);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveContacts"); Logger.Flush();
				return remoteUsers;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RetrieveContacts", exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Adds another user to the authenticated users contact list (there is no confirmations
		/// required when using the API)
		/// </summary>
		/// <param name="credentials">The authentication credentials</param>
		/// <param name="userId">The id of the user to be added as a contact</param>
		public void User_AddContact(RemoteCredentials credentials, int userId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_AddContact");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_AddContact"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int currentUserId = credentials.UserId;

			try
			{
				//Now add the specified user, but make sure that they share a common project
				UserManager userManager = new UserManager();
				ProjectManager projectManager = new ProjectManager();
				// The current user's projects are loaded once and reused for each project of the
				// target user.
				List<ProjectForUserView> currentUserProjects = projectManager.RetrieveForUser(currentUserId);
				// A contact can only be added when the two users share at least one project. The
				// check compares every project of the target user against the current user's
				// projects, so with 3 and 4 projects it makes up to 12 id comparisons. A user with
				// no projects on either side never matches, and the fault below is raised.
				if (projectManager.RetrieveForUser(userId).Any(p => currentUserProjects.Any(q => q.ProjectId == p.ProjectId)))
				{
					userManager.UserContact_Add(currentUserId, userId);
				}
				else
				{
					// This fault is thrown inside the try block, so the catch below logs it as an
					// error and passes it through ConvertExceptions before it reaches the caller.
					throw CreateFault("NotAuthorizedAddContact", Messages.Services_NotAuthorizedAddContact);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_AddContact"); Logger.Flush();
				return;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_AddContact", exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Removes a contact user from the authenticated users contact list
		/// </summary>
		/// <param name="credentials">The authentication credentials</param>
		/// <param name="userId">The id of the user to be deleted from the contacts list</param>
		public void User_RemoveContact(RemoteCredentials credentials, int userId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RemoveContact");

			//Validate that the session represents a real, active session
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RemoveContact"); Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
			}
			int currentUserId = credentials.UserId;

			try
			{
				//Now remove the specified user
				UserManager userManager = new UserManager();
				// Removal needs no shared-project check. It only affects the signed-in user's own
				// contact list.
				userManager.UserContact_Remove(currentUserId, userId);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RemoveContact"); Logger.Flush();
				return;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::User_RemoveContact", exception);
				throw ConvertExceptions(exception);
			}
		}
		#endregion
	}
}
