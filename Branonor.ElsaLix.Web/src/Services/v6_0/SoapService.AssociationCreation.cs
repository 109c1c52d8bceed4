using System;

using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Xml.Serialization;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;

using Prj = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The SOAP version of the service
    /// </summary>
    partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Associations

        /// <summary>
        /// Creates a new traceability link between two artifacts
        /// </summary>
        /// <param name="remoteAssociation">The association to create</param>
        public Prj.RemoteAssociation Association_Create(Prj.RemoteCredentials credentials, int projectId, Prj.RemoteAssociation remoteAssociation)
        {
            const string METHOD_NAME = CLASS_NAME + "::Association_Create";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure they didn't accidently fill in the primary key (they should only use the update functionality for that)
            if (remoteAssociation.ArtifactLinkId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_ArtifactLinkIdNotNull);
            }

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is assigned to the project
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have the right to create new associations (to the source)
            if (!IsAuthorized(credentials, projectId, (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId, Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddAssociations);
            }

            //Make sure the source artifact is in this project
            if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId, remoteAssociation.SourceArtifactId, projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
            }

            try
            {
                //Actually make the association - make sure we don't exceed the sizes of the comment field
                //Creator defaults to logged in user, or can be overidden
                int creatorId = userId;

                if (remoteAssociation.CreatorId.HasValue)
                {
                    creatorId = remoteAssociation.CreatorId.Value;
                }

                //Creation date default to current date/time, or can be overidden by passing a CreationDate
                string comment = Common.Strings.MaxLength(remoteAssociation.Comment, 255);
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
                    creatorId,
                    comment,
                    remoteAssociation.CreationDate.Value,
                    (ArtifactLink.ArtifactLinkTypeEnum)remoteAssociation.ArtifactLinkTypeId
                    );
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw ConvertExceptions(exception);
            }
            Common.Logger.LogExitingEvent(METHOD_NAME);
            Common.Logger.Flush();
            return remoteAssociation;
        }
        #endregion
    }
}
