/*
 * Exposes SOAP operations that read and write data-sync mappings between internal ids and external
 * keys, plus private comment helpers and system information calls. Most public methods log entry,
 * check authentication and, where a project id is passed, project membership; each failed check
 * logs exit, flushes and throws a fault from CreateFault. Retrieval methods load business records
 * through DataMappingManager and copy each into a RemoteDataMapping, whose InternalId holds a
 * different kind of id in each method. The add methods load the existing list, append only entries
 * whose id is not yet present, and save the whole list back. Removal clears ExternalKey on
 * matching records instead of dropping them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using System.Web;
using System.Web.Security;
using System.Web.Script.Serialization;
using System.Web.Configuration;
using System.Security.Principal;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Configuration;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.Compilation;
using System.Net.Mail;
using System.Web.Hosting;
using System.Web.Caching;
using System.Net.Mime;
using System.Transactions;
using System.ServiceModel.Channels;
using System.Security.Cryptography;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Classes;
using System.Security.Cryptography.X509Certificates;
using System.IdentityModel.Tokens;
using System.Security.Claims;
using static Branonor.ElsaLix.DataModel.Artifact;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Custom Props

        /// <summary>
        /// Retrieves the mappings for the custom property value lists
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="projectId"></param>
        /// <param name="dataSyncSystemId"></param>
        /// <param name="artifactTypeId"></param>
        /// <returns></returns>
        public List<RemoteDataMapping> DataMapping_RetrieveCustomPropertyValueMappings(RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId, int customPropertyId)
        {
            // Every early exit below logs the exit event and flushes before throwing, so each
            // entering event in the log is paired with an exiting one even on failure.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyValueMappings");
            // Authentication comes first because the project check that follows relies on the same
            // credentials object.
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyValueMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // Only project membership is checked here; no per-artifact-type permission is
            // requested before reading the value mappings.
            if (!IsAuthorized(credentials, projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyValueMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            // The integer artifactTypeId is cast straight to ArtifactTypeEnum; a C# enum cast
            // accepts any int, even one that names no member, so no value is rejected at this
            // point.
            List<DataSyncCustomPropertyValueMappingView> dataSyncCustomPropertyValueMappings = dataMappingManager.RetrieveDataSyncCustomPropertyValueMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, customPropertyId, false);

            List<RemoteDataMapping> remoteDataMappings = new List<RemoteDataMapping>();
            // Each view row becomes one RemoteDataMapping, so an empty list from the manager
            // yields an empty result, not a fault.
            foreach (DataSyncCustomPropertyValueMappingView dataSyncCustomPropertyValueMapping in dataSyncCustomPropertyValueMappings)
            {
                RemoteDataMapping remoteDataMapping = new RemoteDataMapping();
                // InternalId here is the custom property value id, not the custom property id
                // passed in; in the other mapping methods it holds a project, user or artifact id
                // instead.
                remoteDataMapping.InternalId = dataSyncCustomPropertyValueMapping.CustomPropertyValueId;
                remoteDataMapping.ProjectId = dataSyncCustomPropertyValueMapping.ProjectId;
                remoteDataMapping.ExternalKey = dataSyncCustomPropertyValueMapping.ExternalKey;
                remoteDataMappings.Add(remoteDataMapping);
            }
            // Exit logging and flush happen only on the success path; an exception from the
            // manager propagates without them.
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveCustomPropertyValueMappings");
            Branonor.ElsaLix.Common.Logger.Flush();

            return remoteDataMappings;
        }
        #endregion

        #region Projects

        /// <summary>
        /// Retrieves all the data-mappings for projects for a given backlog integration
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="dataSyncSystemId"></param>
        /// <returns></returns>
        public List<RemoteDataMapping> DataMapping_RetrieveProjectMappings(RemoteCredentials credentials, int dataSyncSystemId)
        {
            // Project mappings take no project id, so authentication is the only check before all
            // of the system's project mappings are returned.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveProjectMappings");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveProjectMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            // One DataSyncProject row is read per mapped project of the given data-sync system.
            List<DataSyncProject> dataSyncProjects = dataMappingManager.RetrieveDataSyncProjects(dataSyncSystemId);

            List<RemoteDataMapping> remoteDataMappings = new List<RemoteDataMapping>();
            foreach (DataSyncProject dataSyncProject in dataSyncProjects)
            {
                RemoteDataMapping remoteDataMapping = new RemoteDataMapping();
                // InternalId and ProjectId both receive the project id, so a client reading either
                // field gets the same number.
                remoteDataMapping.InternalId = dataSyncProject.ProjectId;
                remoteDataMapping.ProjectId = dataSyncProject.ProjectId;
                remoteDataMapping.ExternalKey = dataSyncProject.ExternalKey;
                remoteDataMappings.Add(remoteDataMapping);
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveProjectMappings");
            Branonor.ElsaLix.Common.Logger.Flush();

            return remoteDataMappings;
        }
        #endregion

        #region Users

        /// <summary>
        /// Retrieves all the known mappings for users for the specified data-sync system
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="dataSyncSystemId"></param>
        /// <returns></returns>
        public List<RemoteDataMapping> DataMapping_RetrieveUserMappings(RemoteCredentials credentials, int dataSyncSystemId)
        {
            // User mappings are system-wide, so only authentication is checked here.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveUserMappings");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveUserMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            List<DataSyncUserMapping> dataSyncUserMappings = dataMappingManager.RetrieveDataSyncUserMappingsForSystem(dataSyncSystemId);

            List<RemoteDataMapping> remoteDataMappings = new List<RemoteDataMapping>();
            foreach (DataSyncUserMapping dataSyncUserMapping in dataSyncUserMappings)
            {
                RemoteDataMapping remoteDataMapping = new RemoteDataMapping();
                // ProjectId is not assigned because user mappings carry no project; clients should
                // read only InternalId and ExternalKey.
                remoteDataMapping.InternalId = dataSyncUserMapping.UserId;
                remoteDataMapping.ExternalKey = dataSyncUserMapping.ExternalKey;
                remoteDataMappings.Add(remoteDataMapping);
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveUserMappings");
            Branonor.ElsaLix.Common.Logger.Flush();

            return remoteDataMappings;
        }

        /// <summary>
        /// Adds the specified user data-mappings to the database
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="dataSyncSystemId"></param>
        /// <param name="remoteDataMappings"></param>
        public void DataMapping_AddUserMappings(RemoteCredentials credentials, int dataSyncSystemId, List<RemoteDataMapping> remoteDataMappings)
        {
            // Adding user mappings requires authentication and then system administrator rights
            // instead of project membership.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_AddUserMappings");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_AddUserMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // The administrator flag is read from the credentials object; a non-admin gets an
            // AuthorizationViolation fault.
            if (!credentials.IsSystemAdmin)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_AddUserMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyDataSyncs);
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            // The existing mappings serve two purposes: the duplicate check in the loop and the
            // list that is saved afterwards.
            List<DataSyncUserMapping> dataSyncUserMappings = dataMappingManager.RetrieveDataSyncUserMappingsForSystem(dataSyncSystemId);

            //Add the mappings
            foreach (RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                //Make sure we don't already have it
                if (dataSyncUserMappings.FirstOrDefault(m => m.UserId == remoteDataMapping.InternalId) == null)
                {
                    // A record is created only when no mapping in the list has the same UserId.
                    // Example: existing user 5 with key A, incoming (5, B) and (7, C) gives one
                    // new record for 7, and user 5 keeps key A because existing entries are not
                    // updated.
                    DataSyncUserMapping dataSyncUserMapping = new DataSyncUserMapping();
                    // The new entity is flagged as added before its fields are set, so the save
                    // can tell it apart from the records that were loaded.
                    dataSyncUserMapping.MarkAsAdded();
                    dataSyncUserMapping.DataSyncSystemId = dataSyncSystemId;
                    dataSyncUserMapping.UserId = remoteDataMapping.InternalId;
                    dataSyncUserMapping.ExternalKey = remoteDataMapping.ExternalKey;
                    // Appending to the same list that the duplicate check searches means a second
                    // incoming entry with the same InternalId in one call is skipped as well.
                    dataSyncUserMappings.Add(dataSyncUserMapping);
                }
            }
            // The full list, including loaded records that were not changed, goes to the manager
            // in one save; a null remoteDataMappings throws in the foreach before this line is
            // reached.
            dataMappingManager.SaveDataSyncUserMappings(dataSyncUserMappings);
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_AddUserMappings");
            Branonor.ElsaLix.Common.Logger.Flush();
        }
        #endregion

        #region Artifacts

        /// <summary>
        /// Retrieves all the artifact mappings of a given artifact type contained within a project
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="projectId"></param>
        /// <param name="dataSyncSystemId"></param>
        /// <param name="artifactTypeId"></param>
        /// <returns></returns>
        public List<RemoteDataMapping> DataMapping_RetrieveArtifactMappings(RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId)
        {
            // Artifact mappings are scoped by data-sync system, project and artifact type, so
            // authentication and project membership are both checked.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveArtifactMappings");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveArtifactMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized(credentials, projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveArtifactMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            // As in the other methods, the artifact type is an unchecked enum cast from the
            // incoming integer.
            List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            List<RemoteDataMapping> remoteDataMappings = new List<RemoteDataMapping>();
            foreach (DataSyncArtifactMapping dataSyncArtifactMapping in dataSyncArtifactMappings)
            {
                RemoteDataMapping remoteDataMapping = new RemoteDataMapping();
                // InternalId carries the internal artifact id and ProjectId the project it lives
                // in.
                remoteDataMapping.InternalId = dataSyncArtifactMapping.ArtifactId;
                remoteDataMapping.ProjectId = dataSyncArtifactMapping.ProjectId;
                remoteDataMapping.ExternalKey = dataSyncArtifactMapping.ExternalKey;
                remoteDataMappings.Add(remoteDataMapping);
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RetrieveArtifactMappings");
            Branonor.ElsaLix.Common.Logger.Flush();

            return remoteDataMappings;
        }

        /// <summary>
        /// Retrieves all the artifact mappings of a given artifact type contained within all the
        /// projects the user has access to
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="dataSyncSystemId"></param>
        /// <param name="artifactTypeId"></param>
        /// <returns></returns>
        public List<RemoteProjectArtifact> DataMapping_SearchArtifactMappings(RemoteCredentials credentials, int dataSyncSystemId, int artifactTypeId, string externalKey)
        {
            // Searching by external key covers every project the caller belongs to, so only
            // authentication is checked and membership acts as the project filter.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_SearchArtifactMappings");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_SearchArtifactMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // The caller's user id drives the membership lookup below, so results are limited to
            // the caller's own projects.
            int userId = credentials.UserId;

            //Get the projects the user is a member of
            ProjectManager projectManager = new ProjectManager();
            DataMappingManager dataMappingManager = new DataMappingManager();

            // The membership list decides which projects are searched; projects the user is not a
            // member of are never queried.
            List<ProjectUser> projectMemberships = projectManager.RetrieveProjectMembershipForUser(userId);

            //For each project, create a remote project artifact and then add any artifacts with the external key
            List<RemoteProjectArtifact> remoteProjectArtifacts = new List<RemoteProjectArtifact>();
            foreach (ProjectUser projectUser in projectMemberships)
            {
                // The result entry is built before it is known whether any mapping matches, and is
                // kept only if at least one does.
                RemoteProjectArtifact remoteProjectArtifact = new RemoteProjectArtifact();
                remoteProjectArtifact.ProjectId = projectUser.ProjectId;
                remoteProjectArtifact.ArtifactIds = new List<int>();

                //Now get the mappings for this project
                List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappingByExternalKey(dataSyncSystemId, projectUser.ProjectId, (Artifact.ArtifactTypeEnum)artifactTypeId, externalKey);
                // Projects with no matching key are left out, so an empty result means the key
                // matched in none of the caller's projects.
                if (dataSyncArtifactMappings.Count > 0)
                {
                    foreach (DataSyncArtifactMapping dataSyncArtifactMapping in dataSyncArtifactMappings)
                    {
                        // The Contains check removes repeated artifact ids. Example: mappings for
                        // artifacts 12, 12 and 15 give ArtifactIds [12, 15].
                        if (!remoteProjectArtifact.ArtifactIds.Contains(dataSyncArtifactMapping.ArtifactId))
                        {
                            remoteProjectArtifact.ArtifactIds.Add(dataSyncArtifactMapping.ArtifactId);
                        }
                    }
                    // Only the project id and its distinct artifact ids are returned; the external
                    // key is not echoed back.
                    remoteProjectArtifacts.Add(remoteProjectArtifact);
                }
            }
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_SearchArtifactMappings");
            Branonor.ElsaLix.Common.Logger.Flush();

            return remoteProjectArtifacts;
        }

        /// <summary>
        /// Adds the specified artifact data-mappings to the database
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="projectId"></param>
        /// <param name="dataSyncSystemId"></param>
        /// <param name="artifactTypeId"></param>
        /// <param name="remoteDataMappings"></param>
        public void DataMapping_AddArtifactMappings(RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId, List<RemoteDataMapping> remoteDataMappings)
        {
            // Adding artifact mappings requires authentication and project membership; unlike user
            // mappings, no administrator flag is checked.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_AddArtifactMappings");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_AddArtifactMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized(credentials, projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_AddArtifactMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            // Existing mappings for this system, project and type are loaded so that duplicates
            // can be skipped and the combined list saved.
            List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            //Add the mappings
            foreach (RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                //Make sure we don't already have it
                if (dataSyncArtifactMappings.FirstOrDefault(m => m.ArtifactId == remoteDataMapping.InternalId) == null)
                {
                    // A record is created only when no loaded or already-added mapping has the
                    // same ArtifactId; an existing mapping keeps its old external key even if a
                    // different one is sent.
                    DataSyncArtifactMapping dataSyncArtifactMapping = new DataSyncArtifactMapping();
                    // The new entity is flagged as added before its fields are set, in the same
                    // way as the user mappings.
                    dataSyncArtifactMapping.MarkAsAdded();
                    dataSyncArtifactMapping.DataSyncSystemId = dataSyncSystemId;
                    // Project and artifact type come from the method parameters, so any ProjectId
                    // set on the incoming RemoteDataMapping has no effect.
                    dataSyncArtifactMapping.ProjectId = projectId;
                    dataSyncArtifactMapping.ArtifactTypeId = artifactTypeId;
                    dataSyncArtifactMapping.ArtifactId = remoteDataMapping.InternalId;
                    dataSyncArtifactMapping.ExternalKey = remoteDataMapping.ExternalKey;
                    dataSyncArtifactMappings.Add(dataSyncArtifactMapping);
                }
            }
            // All loaded records and the new ones are passed to one save call.
            dataMappingManager.SaveDataSyncArtifactMappings(dataSyncArtifactMappings);
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_AddArtifactMappings");
            Branonor.ElsaLix.Common.Logger.Flush();
        }

        /// <summary>
        /// Removes the specified artifact data-mappings to the database
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="projectId"></param>
        /// <param name="dataSyncSystemId"></param>
        /// <param name="artifactTypeId"></param>
        /// <param name="remoteDataMappings"></param>
        public void DataMapping_RemoveArtifactMappings(RemoteCredentials credentials, int projectId, int dataSyncSystemId, int artifactTypeId, List<RemoteDataMapping> remoteDataMappings)
        {
            // Removal needs the same checks as adding: authentication, then project membership.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RemoveArtifactMappings");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RemoveArtifactMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized(credentials, projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RemoveArtifactMappings");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            DataMappingManager dataMappingManager = new DataMappingManager();
            // Only mappings of this system, project and artifact type can be found below, so ids
            // from other projects or types are not touched.
            List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            //Remove the mappings (the manager won't actually delete just empty out the key to indicate we don't need it)
            foreach (RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                // Mappings are matched by ArtifactId alone; ids with no loaded mapping are
                // silently skipped and raise no fault.
                DataSyncArtifactMapping dataSyncArtifactMapping = dataSyncArtifactMappings.FirstOrDefault(m => m.ArtifactId == remoteDataMapping.InternalId);
                if (dataSyncArtifactMapping != null)
                {
                    // Tracking is started before the key is changed so that the null assignment is
                    // part of what the save writes.
                    dataSyncArtifactMapping.StartTracking();
                    // A null ExternalKey marks the mapping as no longer needed; the record stays
                    // in the list and is saved, not deleted here.
                    dataSyncArtifactMapping.ExternalKey = null;
                }
            }
            // The whole list is saved, including records that were not matched and therefore not
            // changed.
            dataMappingManager.SaveDataSyncArtifactMappings(dataSyncArtifactMappings);
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::DataMapping_RemoveArtifactMappings");
            Branonor.ElsaLix.Common.Logger.Flush();
        }
        #endregion

        #region Basic Comments API

        /// <summary>
        /// Retrieves the comments for the specified artifact
        /// </summary>
        /// <param name="projectId">The id of the project the artifact is in</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="artifactType">The artifact type</param>
        /// <returns>Array of comments</returns>
        private List<RemoteComment> CommentRetrieve(RemoteCredentials credentials, int projectId, int artifactId, ArtifactTypeEnum artifactType)
        {
            // Takes the artifact type as a parameter, so one body serves comment retrieval for any
            // artifact type.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CommentRetrieve");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CommentRetrieve");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            Int32 userId = credentials.UserId;
            // Only project membership is checked; the artifact id is not verified to belong to
            // projectId before its discussions are read.
            if (!IsAuthorized(credentials, projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CommentRetrieve");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Retrieve matching comments returns the comments
            List<RemoteComment> remoteComments = new List<RemoteComment>();
            // Discussions are looked up by artifact id and type only; projectId plays no part in
            // the query.
            IEnumerable<IDiscussion> discussions = new DiscussionManager().Retrieve(artifactId, artifactType, false);

            // Count() walks the sequence once before the foreach walks it again; an empty sequence
            // gives an empty list either way.
            if (discussions.Count() > 0)
            {
                foreach (IDiscussion discussion in discussions)
                {
                    RemoteComment remoteComment = new RemoteComment();
                    remoteComment.ArtifactId = discussion.ArtifactId;
                    // DiscussionId becomes CommentId, and CreatorId and CreatorName become UserId
                    // and UserName on the returned comment.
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
        /// Creates a new comment
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="remoteComment"></param>
        /// <returns></returns>
        private RemoteComment CreateComment(RemoteCredentials credentials, int projectId, RemoteComment remoteComment, ArtifactTypeEnum artifactType)
        {
            // Shared creation path for comments on any artifact type; the caller supplies the
            // type, and the comment object passed in is filled and returned.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CreateComment");
            if (!IsAuthenticated(credentials))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CreateComment");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            Int32 userId = credentials.UserId;
            // Only project membership is checked before inserting; there is no per-artifact-type
            // permission check.
            if (!IsAuthorized(credentials, projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::CreateComment");
                Branonor.ElsaLix.Common.Logger.Flush();

                //Return the appropriate fault to the client
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Create the comment
            if (remoteComment.ArtifactId > 0)
            {
                // Reached only when ArtifactId is positive; zero or a negative id goes to the else
                // branch and throws.
                DiscussionManager discussionManager = new DiscussionManager();
                // Two Insert overloads are used: one takes the supplied CreationDate, the other
                // leaves the date to the manager.
                if (remoteComment.CreationDate.HasValue)
                {
                    // The author is the comment's UserId when set, otherwise the caller. Example:
                    // UserId null and credentials.UserId 3 makes user 3 the author. The new id is
                    // written back into the same object that is returned.
                    remoteComment.CommentId = discussionManager.Insert((remoteComment.UserId.HasValue ? remoteComment.UserId.Value : credentials.UserId), remoteComment.ArtifactId, artifactType, remoteComment.Text, remoteComment.CreationDate.Value, projectId, remoteComment.IsPermanent, true);
                }
                else
                {
                    remoteComment.CommentId = discussionManager.Insert((remoteComment.UserId.HasValue ? remoteComment.UserId.Value : credentials.UserId), remoteComment.ArtifactId, artifactType, remoteComment.Text, projectId, remoteComment.IsPermanent, true);                    
                }
            }
            else
            {
                // This is a plain Exception, not a fault built by CreateFault, so it reaches the
                // caller without the fault codes used above.
                throw new Exception("ArtifactID must be entered.");
            }

            //Return the added comment
            return remoteComment;
        }
        #endregion

        #region System

        /// <summary>
        /// Gets the URL to an artifact for browser linking purposes
        /// </summary>
        /// <param name="navigationLinkId">The id of the navigatable artifact type</param>
        /// <param name="projectId">The project id</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="tabName">The default tab to open</param>
        /// <returns>The web URL</returns>
        public string System_GetArtifactUrl(int navigationLinkId, int projectId, int artifactId, string tabName)
        {
            // Takes no credentials; it only builds a URL from the navigation link type, project,
            // artifact and tab, with the link id cast to NavigationLinkEnum without a range check.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::System_GetArtifactUrl");
            string url = UrlRewriterModule.RetrieveRewriterURL((UrlRoots.NavigationLinkEnum)navigationLinkId, projectId, artifactId, tabName);
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::System_GetArtifactUrl");
            return url;
        }

        /// <summary>
        /// Returns the version of this product
        /// </summary>
        /// <returns>v3.6.0.1 or higher string</returns>
        public RemoteVersion System_GetProductVersion()
        {
            // The returned version and patch number are literals in this method and are not read
            // from configuration or the assembly.
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::System_GetProductVersion");
            RemoteVersion remoteVersion = new RemoteVersion();
            remoteVersion.Version = "6.2.0.1";
            remoteVersion.Patch = 1;
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::System_GetProductVersion");
            return remoteVersion;
        }

        /// <summary>
        /// Returns an arrayList of the property name->value combinations stored in the
        /// service settings file
        /// </summary>
        /// <returns>Array of settings</returns>
        public List<RemoteSetting> System_GetSettings(RemoteCredentials credentials)
        {
            // The whole body is guarded so that any failure is logged and converted with
            // ConvertExceptions before reaching the client.
            try
            {
                // Callers that are not authenticated, including those passing null credentials,
                // still get a list that holds only the two user-count entries added below.
                List<RemoteSetting> arraySettings = new List<RemoteSetting>();

                //If we're authenticated, then return a list of all the settings, otherwise just a few
                if (credentials != null && this.IsAuthenticated(credentials))
                {
                    //Enumerate the setting properties
                    foreach (SettingsPropertyValue settingsProperty in Branonor.ElsaLix.Common.ConfigurationSettings.Default.PropertyValues)
                    {
                        // Setting names are compared in lower case, so "SmtpPassword" or
                        // "DbPASSWD" are both skipped from the output.
                        string settingName = settingsProperty.Name;

                        //We do not return any passwords
                        if (!(settingName.ToLowerInvariant().Contains("password") || settingName.ToLowerInvariant().Contains("passwd")))
                        {
                            RemoteSetting setting = new RemoteSetting();
                            setting.Name = settingName;
                            // Each value is sent as its ToString() text; a null PropertyValue
                            // would throw here and end up in the catch block below.
                            setting.Value = settingsProperty.PropertyValue.ToString();
                            arraySettings.Add(setting);
                        }
                    }
                }

                //Add a list of the users that the organization has named
                List<User> users = new UserManager().GetUsers(false);
                // The named-user count is added for every caller, whether or not authenticated.
                RemoteSetting namedUsersSetting = new RemoteSetting();
                namedUsersSetting.Name = "Users_NamedUserCount";
                // The value is the size of the list GetUsers(false) returns, turned into a string.
                namedUsersSetting.Value = users.Count.ToString();
                arraySettings.Add(namedUsersSetting);

                //Add the number of active users - defined as users who logged in recently
                int noOfActiveUsers = new UserManager().GetNumberOfUsersOnline(5);
                // The active-user count comes from a separate UserManager instance and is also
                // added for every caller.
                RemoteSetting activeUsersSetting = new RemoteSetting();
                activeUsersSetting.Name = "Users_ActiveUserCount";
                activeUsersSetting.Value = noOfActiveUsers.ToString();
                arraySettings.Add(activeUsersSetting);

                //Returns an array
                return arraySettings;
            }
            catch (Exception exception)
            {
                // Errors are logged and converted, but no exiting event is logged on this path.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::System_GetSettings", exception);
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
