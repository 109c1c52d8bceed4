using System;
using System.Collections;
using System.Collections.Generic;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using static Branonor.ElsaLix.Web.Services.v6_0.DataObjects.PopulationFunctions;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;
using System.ServiceModel;
using System.ServiceModel.Web;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    partial class SoapService
    {
        /// <summary>
        /// Edits an association
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteAssociation">The structure containing the data</param>
        public void Association_Update(RemoteCredentials credentials, int projectId, RemoteAssociation remoteAssociation)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
            //Make sure an artifactLinkId is included
            if (!remoteAssociation.ArtifactLinkId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_ArtifactLinkIdMissing);
            }
            //Ensure we can actually edit an association (some are system generated and read-only)
            if (remoteAssociation.ArtifactLinkId.Value < 0)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("InvalidArgument", Messages.Services_ArtifactLinkReadOnly);
            }

            //Make sure that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to edit the source artifact type in this project
            if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedAddAssociations);
            }

            try
            {
                //Get the existing artifactLink record
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                ArtifactLink artifactLink = artifactLinkManager.RetrieveById(remoteAssociation.ArtifactLinkId.Value);

                //Make sure the stored association starts in this project, and that we can edit its source artifact type
                if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactLink.SourceArtifactTypeId, artifactLink.SourceArtifactId, projectId))
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }
                if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)artifactLink.SourceArtifactTypeId, Project.PermissionEnum.Modify))
                {
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedAddAssociations);
                }

                //Update the artifact
                UpdateFunctions.UpdateAssociationData(artifactLink, remoteAssociation);

                //Perform the update
                artifactLinkManager.Update(artifactLink, userId);
            }
            catch (Exception exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update", exception.Message, "Application");
                throw ConvertExceptions(exception);
            }

        }


        /// <summary>
        /// Retrieves the list of associations for the specified artifact
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactTypeId">The type of the artifact to get the associations for</param>
        /// <param name="artifactId">The id of the artifact to get the associations for</param>
        /// <param name="remoteFilters">An list of filters to apply to the query</param>
        /// <param name="remoteSort">The remote sort command to use to sort the results</param>
        /// <returns>List of associations</returns>
        public List<RemoteAssociation> Association_RetrieveForArtifact(RemoteCredentials credentials, int projectId, int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Association_RetrieveForArtifact");

            //Make sure we have sort fields
            if (remoteSort == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_SortMissing);
            }

            //Make sure that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized to the specified project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to view this artifact type in this project
            if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewAssociations);
            }

            //Make sure the artifact is in this project
            if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
            }

            try
            {
                //Convert the filters
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Get the list
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                List<ArtifactLinkView> artifactLinks = artifactLinkManager.RetrieveByArtifactId((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, remoteSort.PropertyName, remoteSort.SortAscending, filters);

                //Now populate the output list
                List<RemoteAssociation> remoteObjects = new List<RemoteAssociation>();
                foreach (ArtifactLinkView artifactLink in artifactLinks)
                {
                    RemoteAssociation remoteAssociation = new RemoteAssociation();
                    PopulateAssociation(remoteAssociation, artifactLink, artifactId, artifactTypeId);
                    remoteObjects.Add(remoteAssociation);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                return remoteObjects;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Association_RetrieveForArtifact", exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
