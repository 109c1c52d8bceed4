using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using static Branonor.ElsaLix.Common.Configuration;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using static Branonor.ElsaLix.Web.Services.v4_0.DataObjects.UpdateFunctions;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
	public partial class RestService : RestServiceBase, IRestService 
	{
		private RemoteComment createComment(int projectId, RemoteComment remoteComment, Artifact.ArtifactTypeEnum artifactType)
		{
			//Make sure we are authenticated else sending back Unauthorized Status
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::commentRetrieve");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the user id, if we are authenticated
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::commentRetrieve");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = AuthenticatedUserId.Value;

			//Make sure we are authorized for the specific project
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::commentRetrieve");
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the remote comment is valid
			if (remoteComment.ArtifactId <= 0)
                throw new Exception("ArtifactID must be entered.");

			//Now insert the data
			DiscussionManager discussionManager = new DiscussionManager();
			if (remoteComment.CreationDate.HasValue)
			{
				remoteComment.CommentId = discussionManager.Insert((remoteComment.UserId.HasValue) ? remoteComment.UserId.Value : userId, remoteComment.ArtifactId, artifactType, remoteComment.Text, remoteComment.CreationDate.Value, projectId, false, true);
			}
			else
			{
				remoteComment.CommentId = discussionManager.Insert((remoteComment.UserId.HasValue) ? remoteComment.UserId.Value : userId, remoteComment.ArtifactId, artifactType, remoteComment.Text, projectId, false, true);
			}

			//Return the object with the new comment id
			return remoteComment;
		}

		/// <summary>
		///  Adds a new data-mapping association to SpiraTeam
		/// </summary>
		/// <param name="remoteAssociation">The association object to be inserted</param>
		/// <param name="project_id">The id of the project</param>
		/// <returns>The new association with the artifact link id filled in</returns>
		public RemoteAssociation Association_Create(string project_id, RemoteAssociation remoteAssociation)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_Create");

			//Make sure we are authenticated else sending back Unauthorized Status.
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_Create");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//First make sure we have a valid user
			int? authenticatedUserId = this.AuthenticatedUserId;
			if (!authenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_Create");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = authenticatedUserId.Value;

			//Make sure we are authorizd for the specific project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_Create");
                Logger.Flush();
				//Project not found
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Get the source artifact type
			Artifact.ArtifactTypeEnum artifactTypeEnum = (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId;

			// Only need to check for source
			if (!this.IsAuthorized(projectId, artifactTypeEnum, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_Create");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
			}

			//Make sure the source artifact belongs to the project
			if (!new ArtifactManager().VerifyArtifactExists(artifactTypeEnum, remoteAssociation.SourceArtifactId, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_Create");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
			}

			try
			{
				//Default the creator to the authenticated user
				int createUserId = userId;
				if (remoteAssociation.CreatorId.HasValue)
				{
					createUserId = remoteAssociation.CreatorId.Value;
				}
				string comment = Strings.MaxLength(remoteAssociation.Comment, 255);
				if (!remoteAssociation.CreationDate.HasValue)
				{
					remoteAssociation.CreationDate = DateTime.UtcNow;
				}

				ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
				remoteAssociation.ArtifactLinkId = artifactLinkManager.Insert(
					projectId, 
					(Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId, 
					remoteAssociation.SourceArtifactId, 
					(Artifact.ArtifactTypeEnum)remoteAssociation.DestArtifactTypeId, 
					remoteAssociation.DestArtifactId, 
					createUserId, 
					comment, 
					remoteAssociation.CreationDate.Value, 
					ArtifactLink.ArtifactLinkTypeEnum.RelatedTo);
                
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_Create", exception);
				throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_Create");
            Logger.Flush();
			return remoteAssociation;
		}

		
		/// <summary>
		/// Updates a specific data-mapping association
		/// </summary>
		/// <param name="remoteAssociation">The association to be updated (artifact link id must be set)</param>
		/// <param name="project_id">The ID of the project</param>
		/// <remarks>
		/// Associations with a negative id are read-only and cannot be updated
		/// </remarks>
		public void Association_Update(string project_id, RemoteAssociation remoteAssociation)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");

			//First make sure we have a valid ArtifactLinkId on the request
			if (!remoteAssociation.ArtifactLinkId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_ArtifactLinkIdMissing, HttpStatusCode.PreconditionFailed);
			}

			//Next make sure it's not a legacy data-sync (ie. has a negative id) since these are read-only
			if (remoteAssociation.ArtifactLinkId < 0)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_ArtifactLinkReadOnly, HttpStatusCode.PreconditionFailed);
			}

			//Make sure we are authenticated else sending back Unauthorized Status.
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
                Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//First make sure we have a valid user
			int? authenticatedUserId = AuthenticatedUserId;
			if (!authenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = authenticatedUserId.Value;

			//Make sure we are authorizd for the specific project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
                Logger.Flush();
				//Project not found
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Get the source artifact type
			Artifact.ArtifactTypeEnum artifactTypeEnum = (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId;

			// Only need to check for source
			if (!this.IsAuthorized(projectId, artifactTypeEnum, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
			}

			try
			{
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                ArtifactLink remoteAssociationDb = artifactLinkManager.RetrieveById(remoteAssociation.ArtifactLinkId.Value);

                //Make sure the stored association starts from an artifact of this project that we may modify
                if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)remoteAssociationDb.SourceArtifactTypeId, remoteAssociationDb.SourceArtifactId, projectId))
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }
                if (!this.IsAuthorized(projectId, (Artifact.ArtifactTypeEnum)remoteAssociationDb.SourceArtifactTypeId, Project.PermissionEnum.Modify))
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
                }

                //Copy the data items onto the server object
                UpdateFunctions.UpdateAssociationData(remoteAssociationDb, remoteAssociation);

                //Update the changes
                artifactLinkManager.Update(remoteAssociationDb, userId);
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update", exception);
				throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}
		}

		/// <summary>
		/// Retrieves the list of association objects contained by a specific artifact
		/// </summary>
		public List<RemoteAssociation> Association_RetrieveForArtifact(string project_id, string artifact_type_id, string artifact_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_RetrieveForArtifact");

			//Make sure we are authenticated else sending back Unauthorized Status
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_RetrieveForArtifact");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//First make sure we have a valid user
			int? authenticatedUserId = AuthenticatedUserId;
			if (!authenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_RetrieveForArtifact");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = authenticatedUserId.Value;

			//Make sure we are authorizd for the specific project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
			int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_RetrieveForArtifact");
                Logger.Flush();
				//Project not found
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure we are authorized to view the specific artifact type
			Artifact.ArtifactTypeEnum artifactTypeEnum = (Artifact.ArtifactTypeEnum)artifactTypeId;
			if (!this.IsAuthorized(projectId, artifactTypeEnum, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
			}

			//Make sure the artifact belongs to the project
			if (!new ArtifactManager().VerifyArtifactExists(artifactTypeEnum, artifactId, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_RetrieveForArtifact");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
			}

			try
			{
				//Get the associations - we don't need to pass authorization since we checked on the project earlier
				ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
				List<ArtifactLinkView> artifactLinks = artifactLinkManager.RetrieveByArtifactId(artifactTypeEnum, artifactId, "CreationDate", false, null, 0);

                //Now convert list to our serializeable class
                List<RemoteAssociation> remoteAssociations = new List<RemoteAssociation>();
                foreach (ArtifactLinkView artifactLink in artifactLinks)
                {
                    RemoteAssociation remoteAssociation = new RemoteAssociation();
                    remoteAssociation.ArtifactLinkId = artifactLink.ArtifactLinkId;
                    remoteAssociation.SourceArtifactId = artifactId;
                    remoteAssociation.SourceArtifactTypeId = artifactTypeId;
                    remoteAssociation.DestArtifactId = artifactLink.ArtifactId;
                    remoteAssociation.DestArtifactTypeId = artifactLink.ArtifactTypeId;
                    remoteAssociation.CreatorId = artifactLink.CreatorId;
                    remoteAssociation.Comment = artifactLink.Comment;
                    remoteAssociation.CreationDate = artifactLink.CreationDate;
                    remoteAssociation.DestArtifactName = artifactLink.ArtifactName;
                    remoteAssociation.DestArtifactTypeName = artifactLink.ArtifactTypeName;
                    remoteAssociation.CreatorName = artifactLink.CreatorName;

                    //Add to list
                    remoteAssociations.Add(remoteAssociation);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_RetrieveForArtifact");
                Logger.Flush();
                return remoteAssociations;
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Association_RetrieveForArtifact", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}
		}

		/// <summary>
		/// Retrieves a list of artifact-mapping data items for a project, data-sync configuration and artifact-type
		/// </summary>
		public List<RemoteDataMapping> DataMapping_RetrieveArtifactMappings(string project_id, string data_sync_system_id, string artifact_type_id)
		{
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_RetrieveArtifactMappings");

			//Make sure we are authenticated else sending back Unauthorized Status
			if (!IsAuthenticated)
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_RetrieveArtifactMappings");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//First make sure we have a valid user
			int? authenticatedUserId = AuthenticatedUserId;
			if (!authenticatedUserId.HasValue)
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_RetrieveArtifactMappings");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = authenticatedUserId.Value;

			//Make sure we are authorizd for the specific project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
			int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_RetrieveArtifactMappings");
                Logger.Flush();
				//Project not found
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Get the data
			DataMappingManager dataMappingManager = new DataMappingManager();
			List<DataSyncArtifactMapping> mappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

			//Now convert list to our serializeable class
			List<RemoteDataMapping> remoteDataMappings = new List<RemoteDataMapping>();
			foreach (DataSyncArtifactMapping mapping in mappings)
			{
				RemoteDataMapping remoteDataMapping = new RemoteDataMapping();
				remoteDataMapping.InternalId = mapping.ArtifactId;
				remoteDataMapping.ProjectId = mapping.ProjectId;
				remoteDataMapping.ExternalKey = mapping.ExternalKey;

				//Add to list
				remoteDataMappings.Add(remoteDataMapping);
			}

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_RetrieveArtifactMappings");
            Logger.Flush();
			return remoteDataMappings;
		}

		/// <summary>
		/// Adds a new data-mapping artifact entry to SpiraTeam
		/// </summary>
		public void DataMapping_AddArtifactMappings(string project_id, string data_sync_system_id, string artifact_type_id, List<RemoteDataMapping> remoteDataMappings)
		{
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_AddArtifactMappings");

			//Make sure we are authenticated else sending back Unauthorized Status
			if (!IsAuthenticated)
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_AddArtifactMappings");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//First make sure we have a valid user
			int? authenticatedUserId = AuthenticatedUserId;
			if (!authenticatedUserId.HasValue)
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_AddArtifactMappings");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = authenticatedUserId.Value;

			//Make sure we are authorizd for the specific project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
			int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_AddArtifactMappings");
                Logger.Flush();
				//Project not found
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Get the current data
			DataMappingManager dataMappingManager = new DataMappingManager();
			List<DataSyncArtifactMapping> mappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

			//Now insert the passed-in data
			foreach (RemoteDataMapping remoteDataMapping in remoteDataMappings)
			{
				//See if we already have one, and if not, insert a new one
				if (mappings.FirstOrDefault(d => d.ArtifactId == remoteDataMapping.InternalId) == null)
				{
					DataSyncArtifactMapping mapping = new DataSyncArtifactMapping();
                    mapping.MarkAsAdded();
					mapping.DataSyncSystemId = dataSyncSystemId;
					mapping.ProjectId = projectId;
					mapping.ArtifactTypeId = artifactTypeId;
					mapping.ArtifactId = remoteDataMapping.InternalId;
					mapping.ExternalKey = remoteDataMapping.ExternalKey;
					mappings.Add(mapping);
				}
			}

			//Save the data
			dataMappingManager.SaveDataSyncArtifactMappings(mappings);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::DataMapping_AddArtifactMappings");
            Logger.Flush();
		}
	}
}
