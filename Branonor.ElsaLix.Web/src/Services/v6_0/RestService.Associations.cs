//The use of generics requires .NET v3.5 compilation
#pragma warning disable 1591

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    using System;
    using System.Collections;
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
	/// This class encapsulates the associations
	/// </summary>
	/// <remarks>
	/// This class may not be used by 3rd-party developers, please use the equivalent
	/// SOAP services
	/// </remarks>
    public partial class RestService
    {
        /// <summary>
        /// Creates a Association
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteAssociation">The association to create</param>
        public RemoteAssociation Association_Create(string project_id, RemoteAssociation remoteAssociation)
        {
            //Validate that the user is authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_Create");
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_Create");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? creatorId = this.AuthenticatedUserId;
            if (!creatorId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_Create");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(creatorId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_Create");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId;
            //Make sure that the user has permissions to make this change
            if (!this.IsAuthorized(projectId, artifactType, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_Create");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
            }

            //Make sure the source artifact belongs to the project
            if (!new ArtifactManager().VerifyArtifactExists(artifactType, remoteAssociation.SourceArtifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_Create");
                Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
            }

            //Now we need to insert the artifact
            try
            {
                //Default the creator ID to the authenticated user ID
                int creationUserId = creatorId.Value;
                if (remoteAssociation.CreatorId.HasValue)
                {
                    creationUserId = remoteAssociation.CreatorId.Value;
                }

                //Limit the comment to the appropriate number of characters, make sure default date if not set
                string comment = Strings.MaxLength(remoteAssociation.Comment, 255);
                if (!remoteAssociation.CreationDate.HasValue)
                {
                    remoteAssociation.CreationDate = DateTime.UtcNow;
                }

                //Now add the association
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                remoteAssociation.ArtifactLinkId = artifactLinkManager.Insert(
                    projectId,
                    (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId,
                    remoteAssociation.SourceArtifactId,
                    (Artifact.ArtifactTypeEnum)remoteAssociation.DestArtifactTypeId,
                    remoteAssociation.DestArtifactId,
                    creationUserId,
                    comment,
                    remoteAssociation.CreationDate.Value,
                    (ArtifactLink.ArtifactLinkTypeEnum)remoteAssociation.ArtifactLinkTypeId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_Create", exception);
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_Create");
            Logger.Flush();

            //Return the updated association
            return remoteAssociation;
        }

		/// <summary>
		/// Updates an Association
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <param name="remoteAssociation">The association to update</param>
		public void Association_Update(string project_id, RemoteAssociation remoteAssociation)
		{
			//Validate that the user is authenticated
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update");
			if (!remoteAssociation.ArtifactLinkId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ArtifactLinkIdMissing, HttpStatusCode.PreconditionFailed);
			}
			if (remoteAssociation.ArtifactLinkId.Value < 0)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ArtifactLinkReadOnly, HttpStatusCode.PreconditionFailed);
			}
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
			}
			int? creatorId = this.AuthenticatedUserId;
			if (!creatorId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the parameters
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(creatorId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

			Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId;
			//Make sure that the user has permissions to make this change
			if (!this.IsAuthorized(projectId, artifactType, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update");
				Logger.Flush();
				throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
			}

			//Now we need to update the artifact
			try
			{
				//First retrieve the data being updated
				ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
				ArtifactLink associationDataSet = artifactLinkManager.RetrieveById(remoteAssociation.ArtifactLinkId.Value);

				//Make sure its source artifact belongs to the project and that we can modify it
				Artifact.ArtifactTypeEnum sourceArtifactType = (Artifact.ArtifactTypeEnum)associationDataSet.SourceArtifactTypeId;
				if (!new ArtifactManager().VerifyArtifactExists(sourceArtifactType, associationDataSet.SourceArtifactId, projectId))
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}
				if (!this.IsAuthorized(projectId, sourceArtifactType, Project.PermissionEnum.Modify))
				{
					throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyArtifact, HttpStatusCode.Unauthorized);
				}

				//Now update it by mapping the remote object onto it
				UpdateFunctions.UpdateAssociationData(associationDataSet, remoteAssociation);

				//Save back to database using concurrency checking
				artifactLinkManager.Update(associationDataSet, creatorId.Value);
			}
			catch (System.Data.OptimisticConcurrencyException concurrencyException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update", concurrencyException.Message);
				throw new System.ServiceModel.Web.WebFaultException<string>(concurrencyException.Message, HttpStatusCode.Conflict);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Incident_Update", exception);
				throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
			}
		}

        /// <summary>
        /// Retrieves the association for an artifact
        /// </summary>
        /// <param name="project_id">The id of the project the artifact belongs to</param>
        /// <param name="artifact_type_id">The id of the type of artifact</param>
        /// <param name="artifact_id">The id of the artifact whose associations we want</param>
        /// <returns>List of matching associations</returns>
        /// <remarks>
        /// Uses the default sorting by creation date and does not do any filtering
        /// </remarks>
        public List<RemoteAssociation> Association_RetrieveForArtifact1(string project_id, string artifact_type_id, string artifact_id)
        {
            //Validate that the user is authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact1");
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact1");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact1");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact1");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;
            //Make sure that the user has permissions to view this artifact
            if (!this.IsAuthorized(projectId, artifactType, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact1");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Make sure the artifact belongs to the project
            if (!new ArtifactManager().VerifyArtifactExists(artifactType, artifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact1");
                Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
            }

            try
            {
                //Now retrieve the associations (hardcode the default sort order)
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                List<ArtifactLinkView> associations = artifactLinkManager.RetrieveByArtifactId(artifactType, artifactId, "CreationDate", false, null);

                //Copy the array to the serializable dataset class
                List<RemoteAssociation> returnList = new List<RemoteAssociation>();
                foreach (ArtifactLinkView artifactLink in associations)
                {
                    RemoteAssociation remoteArtifactLink = new RemoteAssociation();
                    PopulationFunctions.PopulateAssociation(remoteArtifactLink, artifactLink, artifactId, artifactTypeId);
                    returnList.Add(remoteArtifactLink);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact1");
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact1", exception);
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }


        /// <summary>
        /// Retrieves the associations for an artifact
        /// </summary>
        /// <param name="project_id">The id of the project the artifact belongs to</param>
        /// <param name="artifact_type_id">The id of the type of artifact</param>
        /// <param name="artifact_id">The id of the artifact whose associations we want</param>
        /// <param name="sort_by">The field to sort by, optionally append ASC for ascending order</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>List of matching associations</returns>
        public List<RemoteAssociation> Association_RetrieveForArtifact2(string project_id, string artifact_type_id, string artifact_id, string sort_by, List<RemoteFilter> remoteFilters)
        {
            //Validate that the user is authenticated
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact2");
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact2");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact2");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");
            string sortField = "CreationDate";
            bool sortAscending = false;
            if (!String.IsNullOrEmpty(sort_by))
            {
                if (sort_by.Contains(" "))
                {
                    string[] sortFilters = sort_by.Split(' ');
                    sortField = sortFilters[0].Trim();
                    sortAscending = sortFilters[1].ToLowerInvariant() == "asc";
                }
            }

            //First we need to make sure that the user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact2");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;
            //Make sure that the user has permissions to view this artifact
            if (!this.IsAuthorized(projectId, artifactType, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact2");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Make sure the artifact belongs to the project
            if (!new ArtifactManager().VerifyArtifactExists(artifactType, artifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact2");
                Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
            }

            //Now we need to create a filter for the project
            try
            {
                //Create the filters and convert any custom properties prior to use
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Now retrieve the list of associations
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                List<ArtifactLinkView> associations = artifactLinkManager.RetrieveByArtifactId(artifactType, artifactId, sortField, sortAscending, filters);

                //Copy the array to the serializable dataset class
                List<RemoteAssociation> returnList = new List<RemoteAssociation>();
                foreach (ArtifactLinkView artifactLink in associations)
                {
                    RemoteAssociation remoteArtifactLink = new RemoteAssociation();
                    PopulationFunctions.PopulateAssociation(remoteArtifactLink, artifactLink, artifactId, artifactTypeId);
                    returnList.Add(remoteArtifactLink);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact2");
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Association_RetrieveForArtifact2", exception);
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
    }
}
