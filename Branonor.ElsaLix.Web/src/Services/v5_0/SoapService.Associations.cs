/*
 * Provides the SOAP operations that create, update and list associations (artifact links) between
 * artifacts. Each operation first checks its arguments, then checks that the session is
 * authenticated, that it is connected to a project, and that the role holds the needed permission
 * on an artifact type. Only then does it call ArtifactLinkManager inside a try block. Rejections
 * before the try log an exit and throw a fault from CreateFault, while exceptions inside it are
 * logged and passed through ConvertExceptions. All three methods read the same session state from
 * the base class: AuthenticatedUserId, AuthorizedProject, ProjectRoleId and
 * ProjectRolePermissions.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Collections;
using System.Collections.Generic;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase
    {
        /// <summary>
        /// Inserts a manual association and returns the passed object with ArtifactLinkId set from
        /// the insert. Every check runs before anything is written: the key must be null, the
        /// session must be authenticated and connected to a project, the role must hold Create on
        /// the source artifact type, and the source artifact must pass VerifyArtifactExists for the
        /// current project.
        /// </summary>
        public RemoteAssociation Association_Create(RemoteAssociation remoteAssociation)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_Create");

            //Enforce the primary key being passed empty
            if (remoteAssociation.ArtifactLinkId != null)
            {
                // Logging the exit and flushing before the throw keeps the entering and exiting
                // events paired in the log even when the call is rejected.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_Create");
                Logger.Flush();
                // The caller must leave ArtifactLinkId null, because the value is assigned from
                // the result of Insert further down.
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_ArtifactLinkIdNotNull);
            }

            //Make sure we're authenticated/logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // The session user is kept as the default creator of the new association.
            int userId = AuthenticatedUserId;

            //Make sure we're authorized to access this project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_Create");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // The insert and the source artifact check are both scoped to this project id.
            int projectId = AuthorizedProject;

            //Make sure we're authorized to create an association from the artifact type that is at the
            //source (as opposed to destination) of the association
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, remoteAssociation.SourceArtifactTypeId, (int)Project.PermissionEnum.Create) == null)
            {
                // Reached when the permission table is missing or has no Create row for this role
                // and the source artifact type.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_Create");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddAssociations);
            }

            //Make sure the source artifact is in this project
            if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId, remoteAssociation.SourceArtifactId, projectId))
            {
                // Reached when VerifyArtifactExists returns false for the source type, the source
                // id and the current project.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_Create");
                Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
            }

            // From here on, any exception, including one from Insert, is logged as an error and
            // converted by ConvertExceptions.
            try
            {
                //First we need to work out the creating user and creation date
                int creatorUserId = userId;
                // A supplied CreatorId overrides the session user. For example, with session user
                // 7, a null CreatorId records 7, while a CreatorId of 12 records 12.
                if (remoteAssociation.CreatorId != null)
                {
                    creatorUserId = remoteAssociation.CreatorId.Value;
                }
                // Strings.MaxLength caps the stored comment at 255 characters.
                string comment = Strings.MaxLength(remoteAssociation.Comment, 255);
                // A missing creation date is set to the current UTC time on the passed object
                // itself, so the returned association carries the date that was stored.
                if (remoteAssociation.CreationDate == null)
                {
                    remoteAssociation.CreationDate = System.DateTime.UtcNow;
                }

                //Add the new manual association
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();
                // The integer type ids are cast straight to their enums. The CreationDate cast
                // cannot meet a null because that case was filled in above. The new id is written
                // back into the object that is returned.
                remoteAssociation.ArtifactLinkId = artifactLinkManager.Insert(projectId, (Artifact.ArtifactTypeEnum)remoteAssociation.SourceArtifactTypeId, remoteAssociation.SourceArtifactId, (Artifact.ArtifactTypeEnum)remoteAssociation.DestArtifactTypeId, remoteAssociation.DestArtifactId, creatorUserId, comment, (System.DateTime)remoteAssociation.CreationDate, (ArtifactLink.ArtifactLinkTypeEnum)remoteAssociation.ArtifactLinkTypeId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_Create", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_Create");
            Logger.Flush();
            return remoteAssociation;
        }

        /// <summary>
        /// Updates an existing association. The key must be present and not negative, and the
        /// session must be authenticated, connected and hold Create on the request's source type.
        /// The stored link is then loaded, checked again against its own source artifact and type,
        /// overwritten with the passed values, and saved under the session user.
        /// </summary>
        public void Association_Update(RemoteAssociation remoteAssociation)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");

            //Enforce the primary key being passed for an update
            if (remoteAssociation.ArtifactLinkId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_ArtifactLinkIdMissing);
            }
            else
            {
                // A negative id is refused as read-only. For example, -3 is rejected, while 0 and
                // any positive id go on to the later checks.
                if (remoteAssociation.ArtifactLinkId < 0)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                    Logger.Flush();
                    throw CreateFault("InvalidArgument", Resources.Messages.Services_ArtifactLinkReadOnly);
                }
            }

            //Make sure we're authenticated/logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized to access this project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're authorized to update this artifact type's assoications
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, remoteAssociation.SourceArtifactTypeId, (int)Project.PermissionEnum.Create) == null)
            {
                // This first check uses the source type sent by the caller. The stored link's own
                // type is checked again inside the try once it has been loaded.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddAssociations);
            }

            // The next two checks use the loaded link rather than the incoming object, so changing
            // SourceArtifactTypeId in the request does not change which artifact or type they
            // test.
            try
            {
                //Create the artifact link manager
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();

                //First we need to retrieve the existing artifact link
                ArtifactLink artifactLink = artifactLinkManager.RetrieveById((int)remoteAssociation.ArtifactLinkId);

                //Make sure the stored association starts from an artifact of this project whose associations we may update
                if (!new ArtifactManager().VerifyArtifactExists((Artifact.ArtifactTypeEnum)artifactLink.SourceArtifactTypeId, artifactLink.SourceArtifactId, projectId))
                {
                    // Faults thrown inside the try are caught by the handler below and go through
                    // ConvertExceptions like any other exception.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // ProjectRolePermissions cannot be null here, because the same null test before
                // the try would already have thrown.
                if (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, artifactLink.SourceArtifactTypeId, (int)Project.PermissionEnum.Create) == null)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddAssociations);
                }

                //Now update the changed properties
                UpdateFunctions.UpdateAssociationData(artifactLink, remoteAssociation);

                //Save the changes
                artifactLinkManager.Update(artifactLink, userId);
            }
            catch (Exception exception)
            {
                // Failures here are logged as a warning carrying only the message, without a
                // flush, before they are converted.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update", exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Lists the associations of one artifact, filtered and sorted as the caller asks, and
        /// turns each ArtifactLinkView into a RemoteAssociation. It needs a sort, an authenticated
        /// and connected session, and View permission on the given artifact type.
        /// </summary>
        public List<RemoteAssociation> Association_RetrieveForArtifact(int artifactTypeId, int artifactId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_RetrieveForArtifact");

            //Enforce that a sort is passed
            if (remoteSort == null)
            {
                // A null sort is rejected because its PropertyName and SortAscending are passed
                // directly to the retrieval call.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            //Make sure we're authenticated/logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized to access this project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we're authorized to view this artifact type's assoications
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewAssociations);
            }

            // PopulateFilters turns the remote filter list into the Hashtable that
            // RetrieveByArtifactId takes, and the sort property and direction are passed alongside
            // it.
            try
            {
                //Populate the parameter filters
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Create the artifact link manager
                ArtifactLinkManager artifactLinkManager = new ArtifactLinkManager();

                //Now retrieve the filtered set of associations
                List<ArtifactLinkView> artifactLinks = artifactLinkManager.RetrieveByArtifactId((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, remoteSort.PropertyName, remoteSort.SortAscending, filters, 0);
                
                //Convert into the Remote Object for serialization
                List<RemoteAssociation> remoteTestSteps = new List<RemoteAssociation>();
                // The foreach keeps the order returned by the manager, which received the sort.
                // The requested artifact's id and type are handed to PopulateAssociation with
                // every view.
                foreach (ArtifactLinkView artifactLink in artifactLinks)
                {
                    RemoteAssociation remoteAssociation = new RemoteAssociation();
                    PopulationFunctions.PopulateAssociation(remoteAssociation, artifactLink, artifactId, artifactTypeId);
                    remoteTestSteps.Add(remoteAssociation);
                }
                // The exit is logged only on this successful path, before the converted list is
                // returned.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_RetrieveForArtifact");
                Logger.Flush();
                return remoteTestSteps;

            }
            catch (Exception exception)
            {
                // Errors are logged together with the exception and then converted, without a
                // flush.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Association_RetrieveForArtifact", exception);
                throw ConvertExceptions(exception);
            }
        }

    }
}
