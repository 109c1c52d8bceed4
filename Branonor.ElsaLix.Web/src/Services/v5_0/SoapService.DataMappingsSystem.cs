using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;

using System.ServiceModel.Channels;
using System.ServiceModel.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Adds mappings for users
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="remoteDataMappings">The list of mappings to create</param>
        public void DataMapping_AddUserMappings(int dataSyncSystemId, List<RemoteDataMapping> remoteDataMappings)
        {
            const string METHOD_NAME = "DataMapping_AddUserMappings";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (!IsAuthenticated)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are authorized as a system administrator
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyDataSyncs);
            }

            //Add in any new mappings as necessary
            DataMappingManager dataMappingManager = new DataMappingManager();
            List<DataSyncUserMapping> dataSyncUserMappings = dataMappingManager.RetrieveDataSyncUserMappingsForSystem(dataSyncSystemId);
            foreach (RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                if (dataSyncUserMappings.FirstOrDefault(d => d.UserId == remoteDataMapping.InternalId) == null)
                {
                    DataSyncUserMapping dataSyncUserMapping = new DataSyncUserMapping();
                    dataSyncUserMapping.MarkAsAdded();
                    dataSyncUserMapping.DataSyncSystemId = dataSyncSystemId;
                    dataSyncUserMapping.UserId = remoteDataMapping.InternalId;
                    dataSyncUserMapping.ExternalKey = remoteDataMapping.ExternalKey;
                    dataSyncUserMappings.Add(dataSyncUserMapping);
                }
            }
            //Save any changes
            dataMappingManager.SaveDataSyncUserMappings(dataSyncUserMappings);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the artifact mappings for the current user's active project
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="artifactTypeId">The artifact type id</param>
        /// <returns>List of project artifact mappings</returns>
        public List<RemoteDataMapping> DataMapping_RetrieveArtifactMappings(int dataSyncSystemId, int artifactTypeId)
        {
            const string METHOD_NAME = "DataMapping_RetrieveArtifactMappings";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (!IsAuthenticated)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            int projectId = AuthorizedProject;

            //Next retrieve the mappings for the specified type
            DataMappingManager dataMappingManager = new DataMappingManager();
            List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            List<RemoteDataMapping> remoteDataMappings = new List<RemoteDataMapping>();
            foreach (DataSyncArtifactMapping dataSyncArtifactMapping in dataSyncArtifactMappings)
            {
                RemoteDataMapping remoteDataMapping = new RemoteDataMapping();
                remoteDataMapping.InternalId = dataSyncArtifactMapping.ArtifactId;
                remoteDataMapping.ProjectId = dataSyncArtifactMapping.ProjectId;
                remoteDataMapping.ExternalKey = dataSyncArtifactMapping.ExternalKey;
                remoteDataMappings.Add(remoteDataMapping);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
            return remoteDataMappings;
        }

        /// <summary>
        /// Searches the artifact mappings for where the external key matches for each project the
        /// currently logged in user is a member of
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="artifactTypeId">The artifact type id</param>
        /// <param name="externalKey">The external key to search for</param>
        /// <returns>List of project artifact mappings</returns>
        public List<RemoteProjectArtifact> DataMapping_SearchArtifactMappings(int dataSyncSystemId, int artifactTypeId, string externalKey)
        {
            const string METHOD_NAME = "DataMapping_SearchArtifactMappings";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (!IsAuthenticated)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;

            //Get the list of projects the user is active in
            ProjectManager projectManager = new ProjectManager();
            DataMappingManager dataMappingManager = new DataMappingManager();
            List<ProjectUser> projectUsers = projectManager.RetrieveProjectMembershipForUser(userId);

            //Now search the references for each project the user is an active member of
            List<RemoteProjectArtifact> remoteProjectArtifacts = new List<RemoteProjectArtifact>();
            foreach (ProjectUser projectUser in projectUsers)
            {
                RemoteProjectArtifact remoteProjectArtifact = new RemoteProjectArtifact();
                remoteProjectArtifact.ProjectId = projectUser.ProjectId;
                remoteProjectArtifact.ArtifactIds = new List<int>();
                List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappingByExternalKey(
                    dataSyncSystemId, projectUser.ProjectId, (Artifact.ArtifactTypeEnum)artifactTypeId, externalKey);
                if (dataSyncArtifactMappings.Count > 0)
                {
                    foreach (DataSyncArtifactMapping dataSyncArtifactMapping in dataSyncArtifactMappings)
                    {
                        if (!remoteProjectArtifact.ArtifactIds.Contains(dataSyncArtifactMapping.ArtifactId))
                        {
                            remoteProjectArtifact.ArtifactIds.Add(dataSyncArtifactMapping.ArtifactId);
                        }
                    }
                    remoteProjectArtifacts.Add(remoteProjectArtifact);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
            return remoteProjectArtifacts;
        }

        /// <summary>
        /// Adds new mappings for artifacts
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="artifactTypeId">The artifact type id</param>
        /// <param name="remoteDataMappings">The list of mappings to create</param>
        public void DataMapping_AddArtifactMappings(int dataSyncSystemId, int artifactTypeId, List<RemoteDataMapping> remoteDataMappings)
        {
            const string METHOD_NAME = "DataMapping_AddArtifactMappings";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (!IsAuthenticated)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            int projectId = AuthorizedProject;

            //Get the latest set of mappings for the system
            DataMappingManager dataMappingManager = new DataMappingManager();
            List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            //Add in any new mappings as necessary
            foreach (RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                if (dataSyncArtifactMappings.FirstOrDefault(d => d.ArtifactId == remoteDataMapping.InternalId) == null)
                {
                    DataSyncArtifactMapping dataSyncArtifactMapping = new DataSyncArtifactMapping();
                    dataSyncArtifactMapping.MarkAsAdded();
                    dataSyncArtifactMapping.DataSyncSystemId = dataSyncSystemId;
                    dataSyncArtifactMapping.ProjectId = projectId;
                    dataSyncArtifactMapping.ArtifactTypeId = artifactTypeId;
                    dataSyncArtifactMapping.ArtifactId = remoteDataMapping.InternalId;
                    dataSyncArtifactMapping.ExternalKey = remoteDataMapping.ExternalKey;
                    dataSyncArtifactMappings.Add(dataSyncArtifactMapping);
                }
            }
            //Save any changes
            dataMappingManager.SaveDataSyncArtifactMappings(dataSyncArtifactMappings);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Removes mappings for artifacts
        /// </summary>
        /// <param name="dataSyncSystemId">The id of the system doing the mapping</param>
        /// <param name="artifactTypeId">The artifact type id</param>
        /// <param name="remoteDataMappings">The list of mappings to remove</param>
        /// <remarks>Instead of deleting the record we actually update the external key to be blank</remarks>
        public void DataMapping_RemoveArtifactMappings(int dataSyncSystemId, int artifactTypeId, List<RemoteDataMapping> remoteDataMappings)
        {
            const string METHOD_NAME = "DataMapping_RemoveArtifactMappings";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (!IsAuthenticated)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            int projectId = AuthorizedProject;

            //Get the latest set of mappings for the system
            DataMappingManager dataMappingManager = new DataMappingManager();
            List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            //Remove any matching mappings
            foreach (RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                DataSyncArtifactMapping dataSyncArtifactMapping = dataSyncArtifactMappings.FirstOrDefault(d => d.ArtifactId == remoteDataMapping.InternalId);
                if (dataSyncArtifactMapping != null)
                {
                    //Don't actually delete it, just blank out the external key
                    dataSyncArtifactMapping.StartTracking();
                    dataSyncArtifactMapping.ExternalKey = null;
                }
            }
            //Save any changes
            dataMappingManager.SaveDataSyncArtifactMappings(dataSyncArtifactMappings);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the custom property definitions for a particular artifact type
        /// </summary>
        /// <param name="artifactTypeId">The id of the type of artifact</param>
        /// <param name="includeDeleted">Should we include custom properties assigned to deleted artifacts</param>
        /// <returns>List of matching custom properties</returns>
        public List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(int artifactTypeId, bool includeDeleted)
        {
            const string METHOD_NAME = "CustomProperty_RetrieveForArtifactType";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (!IsAuthenticated)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                //Log that the session info, exception and time
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            int projectId = AuthorizedProject;

            try
            {
                //Get the template id for the current project
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Next retrieve the custom property definitions for the project's template and artifact, but no fields
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomProperty> customPropertyDefinition = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, (Artifact.ArtifactTypeEnum)artifactTypeId, false, includeDeleted, false);

                //Next we need to build up the remote entities
                List<RemoteCustomProperty> remoteCustomProperties = new List<RemoteCustomProperty>();
                foreach (CustomProperty customProperty in customPropertyDefinition)
                {
                    RemoteCustomProperty remoteCustomProperty = new RemoteCustomProperty(projectId, customProperty);
                    if (customProperty.CustomPropertyListId.HasValue)
                    {
                        remoteCustomProperty.CustomList = this.CustomProperty_RetrieveCustomListById(customProperty.CustomPropertyListId.Value);
                    }
                    else
                    {
                        remoteCustomProperty.CustomList = null;
                    }
                    remoteCustomProperties.Add(remoteCustomProperty);
                }

                //Return the remote entities            
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return remoteCustomProperties;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

		#region Comments

		/// <summary>
		/// Retrieves all the comments for the specified artifact
		/// </summary>
		/// <param name="artifactId">ArtifactId</param>
		/// <param name="artifactType">enum version of the ArtifactTypeId</param>
		/// <returns>List</returns>
		private List<RemoteComment> commentRetrieve(int artifactId, Artifact.ArtifactTypeEnum artifactType)
		{
			const string METHOD_NAME = "commentRetrieve";
			Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

			///check that we're authenticated
			if (!this.IsAuthenticated)
			{
				//Log that the session info, exception and time
				Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
				Logger.Flush();

				throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the logged-in user
			//We don't really need the userId because that should be a service needing this call - but
			//we DO need the projectId!
			int userId = AuthenticatedUserId;

			//check that we're authorized
			if (!this.IsAuthorized)
			{
				//Log that the session info, exception and time
				Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
				Logger.Flush();

				throw this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
			}

			//Get the connected project
			int projectId = AuthorizedProject;

			List<RemoteComment> remoteComments = new List<RemoteComment>();

			int totalRecords = 0;

			//Get the discussions for the current artifact
			DiscussionManager discussionManager = new DiscussionManager();
			IEnumerable<IDiscussion> discussions = discussionManager.Retrieve(artifactId, artifactType, false);
			totalRecords = discussions.Count();

			if (totalRecords > 0)
			{
				//Convert the datasource to a NON-paginated list of Discussions
				foreach (IDiscussion discussion in discussions)
				{
					RemoteComment remoteComment = new RemoteComment();
					remoteComment.ArtifactId = discussion.ArtifactId;
					remoteComment.CommentId = discussion.DiscussionId;
					remoteComment.IsDeleted = discussion.IsDeleted;
					remoteComment.Text = discussion.Text;
					remoteComment.CreationDate = discussion.CreationDate;
					remoteComment.UserId = discussion.CreatorId;
					remoteComment.UserName = discussion.CreatorName;
					remoteComment.IsPermanent = discussion.IsPermanent;
					remoteComments.Add(remoteComment);
				}
			}

			return remoteComments;
		}

		/// <summary>
		/// Creates comment
		/// </summary>
		/// <param name="remoteComment">RemoteComment</param>
		/// <param name="artifactType">enum version of the ArtifactTypeId</param>
		/// <returns>RemoteComment</returns>
		private RemoteComment createComment(RemoteComment remoteComment, Artifact.ArtifactTypeEnum artifactType)
		{
			const string METHOD_NAME = "createComment";
			Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

			///check that we're authenticated
			if (!this.IsAuthenticated)
			{
				//Log that the session info, exception and time
				Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
				Logger.Flush();

				throw this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the logged-in user
			//We don't really need the userId because that should be a service needing this call - but
			//we DO need the projectId!
			int userId = AuthenticatedUserId;

			//check that we're authorized
			if (!this.IsAuthorized)
			{
				//Log that the session info, exception and time
				Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
				Logger.Flush();

				throw this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
			}

			//Get the connected project
			int projectId = AuthorizedProject;

			if (remoteComment.ArtifactId > 0)
			{
				//Now populate using the artifact manager
				DiscussionManager discussionManager = new DiscussionManager();
				if (remoteComment.CreationDate.HasValue)
				{
					remoteComment.CommentId = discussionManager.Insert(
						(remoteComment.UserId.HasValue ? remoteComment.UserId.Value : AuthenticatedUserId),
						remoteComment.ArtifactId, artifactType, remoteComment.Text,remoteComment.CreationDate.Value, AuthorizedProject, remoteComment.IsPermanent, true);
				}
				else
				{
					remoteComment.CommentId = discussionManager.Insert(
						(remoteComment.UserId.HasValue ? remoteComment.UserId.Value : AuthenticatedUserId),
						remoteComment.ArtifactId, artifactType, remoteComment.Text, AuthorizedProject, remoteComment.IsPermanent, true);
				}
			}
			else
			{
				throw new Exception("ArtifactID must be entered.");
			}
			return remoteComment;
		}
		#endregion

		#region Routing API

		/// <summary>
		/// Retrieves the URL for an artifact. Allows for some basic customization to be specified that takes effect for
		/// custom URLs such as Incidents.
		/// </summary>
		/// <param name="navigationLinkId">The type of artifact (0 = Requirements, etc.)</param>
		/// <param name="projectId">The project id</param>
		/// <param name="artifactId">The id of the artifact</param>
		/// <param name="tabName">The name of the tab or {0} for an Incident</param>
		/// <returns>The fully qualified URL</returns>
		public string System_GetArtifactUrl(int navigationLinkId, int projectId, int artifactId, string tabName)
		{
			const string METHOD_NAME = "System_GetArtifactUrl";
			Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

			var result = UrlRewriterModule.RetrieveRewriterURL((UrlRoots.NavigationLinkEnum)navigationLinkId, projectId, artifactId, tabName);

			Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
			return result;
		}
		#endregion

		#region Product Settings API

		/// <summary>
		/// Retrieves the version of the Spira API (SOAP/Rest) itself.
		/// </summary>
		/// <returns>The version number.</returns>
		public RemoteVersion System_GetProductVersion()
		{
			const string METHOD_NAME = "System_GetProductVersion";
			Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

			RemoteVersion version = new RemoteVersion();
			version.Version = "6.2.0." + 1;
			version.Patch = 1;

			Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
			return version;
		}

		/// <summary>
		/// Retrieves a list of various settings (if permissions allow).
		/// </summary>
		/// <returns>A list of settings.</returns>
		public List<RemoteSetting> System_GetSettings()
		{
			try
			{
				List<RemoteSetting> settings = new List<RemoteSetting>();

				if (this.IsAuthenticated)
				{
					//Get properties from configuration settings file. MUST only contain web server settings. Otherwise
					// we must enforce more rights on the API.
					foreach (SettingsPropertyValue setting in Common.ConfigurationSettings.Default.PropertyValues)
					{
						//Don't return anything with password in the name, even with this top level info...
						string name = setting.Name;
						if (!name.ToLowerInvariant().Contains("password") && !name.ToLowerInvariant().Contains("passwd"))
						{
							RemoteSetting rs = new RemoteSetting();
							rs.Name = name;
							rs.Value = setting.PropertyValue.ToString();
							settings.Add(rs);
						}
					}
				}

				//Now add the dynamic settings, such as the number of users.

				UserManager userManager = new UserManager();
				List<User> users = userManager.GetUsers(false);

				RemoteSetting userSetting = new RemoteSetting();
				userSetting.Name = "Users_NamedUserCount";
				userSetting.Value = users.Count.ToString();
				settings.Add(userSetting);

				int activeUserCount = userManager.GetNumberOfUsersOnline(5);
				userSetting = new RemoteSetting();
				userSetting.Name = "Users_ActiveUserCount";
				userSetting.Value = activeUserCount.ToString();
				settings.Add(userSetting);

				//Return the result, which will contain the user settings only if we're logged in,
				// but will ALWAYS contain at least the user counts at the end.
				return settings;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(CLASS_NAME + "System_GetSettings", exception);
				throw ConvertExceptions(exception);
			}
		}
		#endregion


		#region Routing API

		/// <summary>
		/// Retrieves the project id for a given artifact type and Id so we can generate an appropriate
		/// URL.
		/// </summary>
		/// <param name="artifactTypeId">The type of artifact.</param>
		/// <param name="artifactId">The artifact's Id.</param>
		/// <returns>The project id, or 0 if not found.</returns>
		public int System_GetProjectIdForArtifact(int artifactTypeId, int artifactId)
		{
			int projectId = 0;
			try
			{
				var type = (Artifact.ArtifactTypeEnum)artifactTypeId;
				switch (type)
				{
					case Artifact.ArtifactTypeEnum.AutomationHost:
						AutomationHostView automationHost = new AutomationManager().RetrieveHostById(artifactId, true);
						if (automationHost != null)
						{
							projectId = automationHost.ProjectId;
						}
						break;
					case Artifact.ArtifactTypeEnum.Incident:
						Incident incident = new IncidentManager().RetrieveById(artifactId, false, true, false);
						if (incident != null)
						{
							projectId = incident.ProjectId;
						}
						break;
					case Artifact.ArtifactTypeEnum.Release:
						ReleaseView release = new ReleaseManager().RetrieveById2(null, artifactId, true);
						if (release != null)
						{
							projectId = release.ProjectId;
						}
						break;
					case Artifact.ArtifactTypeEnum.Requirement:
						RequirementView requirement = new RequirementManager().RetrieveById2(null, artifactId, true);
						if (requirement != null)
						{
							projectId = requirement.ProjectId;
						}
						break;
					case Artifact.ArtifactTypeEnum.Task:
						Branonor.ElsaLix.DataModel.Task task = new TaskManager().RetrieveById(artifactId, true);
						if (task != null)
						{
							projectId = task.ProjectId;
						}
						break;
					case Artifact.ArtifactTypeEnum.TestCase:
						TestCaseView testCase = new TestCaseManager().RetrieveById(null, artifactId, true);
						if (testCase != null)
						{
							projectId = testCase.ProjectId;
						}
						break;
					case Artifact.ArtifactTypeEnum.TestRun:
						TestRunView testRun = new TestRunManager().RetrieveById(artifactId);
						if (testRun != null)
						{
							projectId = testRun.ProjectId;
						}
						break;
					case Artifact.ArtifactTypeEnum.TestSet:
						TestSetView testSet = new TestSetManager().RetrieveById(null, artifactId, true);
						if (testSet != null)
						{
							projectId = testSet.ProjectId;
						}
						break;
					case Artifact.ArtifactTypeEnum.TestStep:
						TestStep testStep = new TestCaseManager().RetrieveStepById(null, artifactId, false);
						if (testStep != null && testStep.TestCase != null)
						{
							projectId = testStep.TestCase.ProjectId;
						}
						break;
				}
			}
			catch (Exception ex)
			{
				Logger.LogErrorEvent(CLASS_NAME + "System_GetSettings", ex,
					"Pulling project id for: Type #" + artifactTypeId + ", ID #" + artifactId, "Application");
				throw;
			}

			return projectId;
		}
		#endregion
	}


}
