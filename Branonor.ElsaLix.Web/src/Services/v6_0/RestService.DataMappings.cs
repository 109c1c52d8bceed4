//The use of generics requires .NET v3.5 compilation
#pragma warning disable 1591

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;

    using Branonor.ElsaLix.Web.Services;
    using Branonor.ElsaLix.Web.Services.Rest;
    using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
    using Branonor.ElsaLix.Business;
    using Branonor.ElsaLix.DataModel;
    using Branonor.ElsaLix.Common;


    /// <summary>
	/// This class encapsulates the data mapping functions
	/// </summary>
	public partial class RestService
    {
		/// <summary>
		/// Retrieves all the information for a particular artifact (bug, feature etc) being synched
		/// </summary>
		/// <param name="data_sync_system_id">The id of the data sync item</param>
		/// <param name="artifact_type_id">The id of the artifact type we're looking for</param>
		/// <param name="externalKey">The external key to search for</param>
		/// <returns>Mapping data across all the projects the user has access to</returns>
		public List<RemoteProjectArtifact> DataMapping_SearchArtifactMappings(string data_sync_system_id, string artifact_type_id, string externalKey)
		{
			//Validate that the user is authenticated
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_SearchArtifactMappings");
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_SearchArtifactMappings");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
			}
			int? userId = this.AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_SearchArtifactMappings");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the parameters
			int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
			int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");

			//Get the projects that the user is a member of
			ProjectManager projectManager = new ProjectManager();
			List<ProjectUser> projectUsers = projectManager.RetrieveProjectMembershipForUser(userId.Value);
            DataMappingManager manager = new DataMappingManager();
			List<RemoteProjectArtifact> remoteArtifactMappingLists = new List<RemoteProjectArtifact>();
			foreach (ProjectUser projectUser in projectUsers)
			{
				RemoteProjectArtifact remoteArtifactMappingList = new RemoteProjectArtifact();
				remoteArtifactMappingList.ProjectId = projectUser.ProjectId;
				remoteArtifactMappingList.ArtifactIds = new List<int>();
				List<DataSyncArtifactMapping> artifactMappings = manager.RetrieveDataSyncArtifactMappingByExternalKey(dataSyncSystemId, projectUser.ProjectId, (Artifact.ArtifactTypeEnum)artifactTypeId, externalKey);
				if (artifactMappings.Count > 0)
				{
					//Now we need to loop through each relationship and add its id to the list
					foreach (DataSyncArtifactMapping artifactMapping in artifactMappings)
					{
						if (!remoteArtifactMappingList.ArtifactIds.Contains(artifactMapping.ArtifactId))
						{
							remoteArtifactMappingList.ArtifactIds.Add(artifactMapping.ArtifactId);
						}
					}

					remoteArtifactMappingLists.Add(remoteArtifactMappingList);
				}
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_SearchArtifactMappings");
			Logger.Flush();
			return remoteArtifactMappingLists;
		}

		/// <summary>
		/// Retrieves all the artifact mappings and their external ids
		/// </summary>
		/// <param name="data_sync_system_id">The id of the data sync item</param>
		/// <param name="project_id">The id of the project we're interested in</param>
		/// <param name="artifact_type_id">The id of the artifact type we're interested in</param>
		/// <returns>List of artifact internal and external keys</returns>
		public List<RemoteDataMapping> DataMapping_RetrieveArtifactMappings(string project_id, string data_sync_system_id, string artifact_type_id)
		{
			//Validate that the user is authenticated
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_RetrieveArtifactMappings");
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_RetrieveArtifactMappings");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
			}

			int? userId = this.AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_RetrieveArtifactMappings");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the parameters
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
			int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");

			//First we need to make sure that the user is a member of the project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_RetrieveArtifactMappings");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Now retrieve the list of mappings
			DataMappingManager manager = new DataMappingManager();
			List<DataSyncArtifactMapping> artifactMappings = manager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            //Copy the array to the serializable dataset class
            List<RemoteDataMapping> returnDataSet = new List<RemoteDataMapping>();
            foreach (DataSyncArtifactMapping artifactMapping in artifactMappings)
            {
                RemoteDataMapping remoteArtifactMapping = new RemoteDataMapping();
                remoteArtifactMapping.InternalId = artifactMapping.ArtifactId;
                remoteArtifactMapping.ProjectId = artifactMapping.ProjectId;
                remoteArtifactMapping.ExternalKey = artifactMapping.ExternalKey;
                returnDataSet.Add(remoteArtifactMapping);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::DataMapping_RetrieveArtifactMappings");
            Logger.Flush();
            return returnDataSet;
        }
    }
}
