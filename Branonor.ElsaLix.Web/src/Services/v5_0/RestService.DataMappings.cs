/*
 * Implements REST endpoints that read and change the links between local records (users, projects,
 * artifacts, custom properties and field values) and the keys an external synchronization system
 * uses for them, plus endpoints that list the data sync systems. Each method takes the same path:
 * log entry, reject callers who are not signed in with 401, parse the string route values into
 * integers with RestUtils.ConvertToInt32, check project membership or system-admin rights where
 * required, call a DataMappingManager, then copy the results into RemoteDataMapping or
 * RemoteDataSyncSystem objects. Every guard logs an exit event and flushes the logger before it
 * throws, so each entry log has a matching exit. The two write methods load the whole current
 * mapping set, change it in memory and save the full list back in one call.
 */
using System;
using System.Net;
using System.Linq;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Collections.Generic;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// A RESTful version of the Spira API (v5.0)
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Data Mapping Services

        /// <summary>
        /// Clears the external key of each stored artifact mapping whose ArtifactId equals an
        /// InternalId in the request. The ExternalKey values sent in the request are never read;
        /// only InternalId picks the rows. Beyond sign-in, the only access rule applied is that the
        /// project appears in the caller's own project list.
        /// </summary>
        public void DataMapping_RemoveArtifactMappings(string project_id, string data_sync_system_id, string artifact_type_id, List<DataObjects.RemoteDataMapping> remoteDataMappings)
        {
            const string METHOD_NAME = "DataMapping_RemoveArtifactMappings";

            // Entry and exit events are logged under the same "class::method" text, so each call
            // can be paired up in the log.
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                // Both the exit log and the flush come before the throw, because nothing after the
                // throw would run.
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Checked separately from IsAuthenticated because AuthenticatedUserId.Value is read
            // later, and reading Value on an empty nullable would throw InvalidOperationException
            // instead of giving a clean 401.
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, PARAMETER_PROJECT_ID);
            // Each string is turned into an int together with the name of its parameter, which is
            // handed to RestUtils.ConvertToInt32 along with the value.
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
            // This number is later cast to Artifact.ArtifactTypeEnum, and a C# enum cast accepts
            // any int, so a value with no named enum member still passes the cast.
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");

            //Verify that we're allowed to access this project (user-level)
            ProjectManager projectManager = new ProjectManager();
            // Access is decided by loading every project the user belongs to and scanning that
            // list in memory. For example, a user in projects 3 and 7 who asks about project 5
            // gets a 401 carrying the formatted message.
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                // String.Format puts the requested project id into the resource message, so the
                // caller can see which project was refused.
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now we need to retrieve the complete set of data sync mappings and pull out just the ones we need
            DataMappingManager dataMappingManager = new DataMappingManager();
            // The full set for this system, project and artifact type is loaded at once, so all
            // the changes below are made on one in-memory list and written back in a single save.
            List<DataSyncArtifactMapping> artifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            //Process the individual remote data mappings, removing the external key from the original artifacts
            foreach (DataObjects.RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                //Find the corresponding artifact
                DataSyncArtifactMapping artifactMapping = artifactMappings.FirstOrDefault(d => d.ArtifactId == remoteDataMapping.InternalId);
                // An input id with no matching stored mapping is skipped without any error, so a
                // request that matches nothing still saves and returns normally.
                if (artifactMapping != null)
                {
                    // Tracking is started before the property is assigned, so the change to
                    // ExternalKey is made while tracking is active on this object.
                    artifactMapping.StartTracking();
                    // The mapping object stays in the list with a null key and is passed to the
                    // save, rather than being removed from the list.
                    artifactMapping.ExternalKey = null;
                }
            }

            //Save back to the database, connections closed automatically
            dataMappingManager.SaveDataSyncArtifactMappings(artifactMappings);

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Adds a user mapping for each requested InternalId that has none yet in this sync system.
        /// Existing mappings are left as they are, even when the request carries a different
        /// ExternalKey for them. For example, with user 4 already mapped, the input 4→"a", 9→"b",
        /// 9→"c" adds only 9→"b".
        /// </summary>
        public void DataMapping_AddUserMappings(string data_sync_system_id, List<DataObjects.RemoteDataMapping> remoteDataMappings)
        {
            const string METHOD_NAME = "DataMapping_AddUserMappings";

            // Same entry-log, guard and exit-log pattern as the other endpoints.
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized as a system administrator
            if (!IsSystemAdmin())
            {
                // Only a system administrator may add user mappings; this check runs after the
                // authentication checks, so callers who are not signed in get the plain 401 first.
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyDataSyncs, HttpStatusCode.Unauthorized);
            }

            //Get the input parameters
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Now we need to retrieve the complete set of user mappings
            DataMappingManager dataMappingManager = new DataMappingManager();
            // All mappings for the system are loaded, not just those named in the request, so the
            // lookup below can see every user that is already mapped.
            List<DataSyncUserMapping> userMappings = dataMappingManager.RetrieveDataSyncUserMappingsForSystem(dataSyncSystemId);

            //Process the individual remote data mappings, adding new entries if missing
            foreach (DataObjects.RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                // A linear scan of the list for each input item; the work grows with the number of
                // input items times the number of stored mappings.
                if (userMappings.FirstOrDefault(d => d.UserId == remoteDataMapping.InternalId) == null)
                {
                    DataSyncUserMapping userMapping = new DataSyncUserMapping();
                    // Flags the new object as added, which sets it apart from the mappings loaded
                    // from the store that share the list.
                    userMapping.MarkAsAdded();
                    userMapping.DataSyncSystemId = dataSyncSystemId;
                    userMapping.UserId = remoteDataMapping.InternalId;
                    userMapping.ExternalKey = remoteDataMapping.ExternalKey;
                    // Appending to the same list that the lookup scans means a later duplicate
                    // InternalId in the request finds this entry and is skipped, so the first
                    // occurrence wins.
                    userMappings.Add(userMapping);
                }
            }

            //Save back to the database, connections closed automatically
            dataMappingManager.SaveDataSyncUserMappings(userMappings);

            // Exit is logged only after the save has returned, so an exception thrown by the save
            // skips the exit log.
            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Returns every user mapping for the given sync system, with InternalId set to the local
        /// user id. No project or admin check is made beyond sign-in, and ProjectId is left at its
        /// default value.
        /// </summary>
        public List<DataObjects.RemoteDataMapping> DataMapping_RetrieveUserMappings(string data_sync_system_id)
        {
            const string METHOD_NAME = "DataMapping_RetrieveUserMappings";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the input parameters
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Retrieve the user mappings that are used in the sync process
            List<DataSyncUserMapping> dataSyncUserMappings = new DataMappingManager().RetrieveDataSyncUserMappingsForSystem(dataSyncSystemId);

            //Convert the local sync objects into their web object equivalents
            List<DataObjects.RemoteDataMapping> dataSyncUserMappingsWeb = new List<DataObjects.RemoteDataMapping>();
            // When there are no mappings the loop does not run and an empty list, not null, is
            // returned.
            foreach (DataSyncUserMapping dataSyncUserMapping in dataSyncUserMappings)
            {
                DataObjects.RemoteDataMapping dataSyncUserMappingWeb = new DataObjects.RemoteDataMapping();
                dataSyncUserMappingWeb.InternalId = dataSyncUserMapping.UserId;
                dataSyncUserMappingWeb.ExternalKey = dataSyncUserMapping.ExternalKey;
                dataSyncUserMappingsWeb.Add(dataSyncUserMappingWeb);
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();

            return dataSyncUserMappingsWeb;
        }

        /// <summary>
        /// Looks up the single mapping of one custom property for a given system, project and
        /// artifact type, and returns null when none is stored.
        /// </summary>
        public DataObjects.RemoteDataMapping DataMapping_RetrieveCustomPropertyMapping(string project_id, string data_sync_system_id, string artifact_type_id, string custom_property_id)
        {
            const string METHOD_NAME = "DataMapping_RetrieveCustomPropertyMapping";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, PARAMETER_PROJECT_ID);
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            // All four route values are parsed before the project check, so a value that fails to
            // parse is reported before any authorization work happens.
            int customPropertyId = RestUtils.ConvertToInt32(custom_property_id, "custom_property_id");

            //Verify that we're allowed to access this project (user-level)
            ProjectManager projectManager = new ProjectManager();
            // Same project-membership check as in DataMapping_RemoveArtifactMappings.
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Retrieve the custom property mapping
            DataMappingManager dataMappingManager = new DataMappingManager();
            // The lookup is keyed by all four ids, and the artifact type goes through the same
            // unchecked enum cast as elsewhere.
            DataSyncCustomPropertyMapping dataSyncCustomPropertyMapping = dataMappingManager.RetrieveDataSyncCustomPropertyMapping(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, customPropertyId);
            if (dataSyncCustomPropertyMapping == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                // The exit is logged before this early return, so the log stays paired on the
                // not-found path as well.
                return null;
            }

            DataObjects.RemoteDataMapping remoteDataMapping = new DataObjects.RemoteDataMapping();
            // InternalId carries the custom property id, while ProjectId is copied from the stored
            // mapping rather than from the request.
            remoteDataMapping.InternalId = dataSyncCustomPropertyMapping.CustomPropertyId;
            remoteDataMapping.ProjectId = dataSyncCustomPropertyMapping.ProjectId;
            remoteDataMapping.ExternalKey = dataSyncCustomPropertyMapping.ExternalKey;

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();

            return remoteDataMapping;
        }

        /// <summary>
        /// Lists the value mappings for one custom property, giving one RemoteDataMapping per
        /// stored row with InternalId set to the custom property value id.
        /// </summary>
        public List<DataObjects.RemoteDataMapping> DataMapping_RetrieveCustomPropertyValueMappings(string project_id, string data_sync_system_id, string artifact_type_id, string custom_property_id)
        {
            const string METHOD_NAME = "DataMapping_RetrieveCustomPropertyValueMappings";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, PARAMETER_PROJECT_ID);
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int customPropertyId = RestUtils.ConvertToInt32(custom_property_id, "custom_property_id");

            //Verify that we're allowed to access this project (user-level)
            ProjectManager projectManager = new ProjectManager();
            // Same project-membership check as in the methods above.
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Retrieve the custom property mappings
            DataMappingManager dataMappingManager = new DataMappingManager();
            List<DataSyncCustomPropertyValueMappingView> dataSyncCustomPropertyValueMappings = dataMappingManager.RetrieveDataSyncCustomPropertyValueMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId, customPropertyId, false);

            //Convert the custom list value mappings into their web object equivalents
            List<DataObjects.RemoteDataMapping> dataSyncMappingsWeb = new List<DataObjects.RemoteDataMapping>();
            // Rows are copied in the order the manager returns them, and no filtering is done
            // here.
            foreach (DataSyncCustomPropertyValueMappingView dataSyncMapping in dataSyncCustomPropertyValueMappings)
            {
                DataObjects.RemoteDataMapping dataSyncMappingWeb = new DataObjects.RemoteDataMapping();
                dataSyncMappingWeb.InternalId = dataSyncMapping.CustomPropertyValueId;
                dataSyncMappingWeb.ProjectId = dataSyncMapping.ProjectId;
                dataSyncMappingWeb.ExternalKey = dataSyncMapping.ExternalKey;
                dataSyncMappingsWeb.Add(dataSyncMappingWeb);
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();

            //Return the list
            return dataSyncMappingsWeb;
        }

        /// <summary>
        /// Lists the value mappings for one artifact field, adding a Primary flag for each row.
        /// Unlike the custom-property endpoints, this lookup is keyed by the field id alone, with
        /// no artifact type.
        /// </summary>
        public List<DataObjects.RemoteDataMapping> DataMapping_RetrieveFieldValueMappings(string project_id, string data_sync_system_id, string artifact_field_id)
        {
            const string METHOD_NAME = "DataMapping_RetrieveFieldValueMappings";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the input parameters
            int projectId = RestUtils.ConvertToInt32(project_id, PARAMETER_PROJECT_ID);
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");
            int artifactFieldId = RestUtils.ConvertToInt32(artifact_field_id, "artifact_field_id");

            //Verify that we're allowed to access this project (user-level)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Retrieve the field value mappings
            DataMappingManager dataMappingManager = new DataMappingManager();
            // The project check above has to pass before any field mapping is read.
            List<DataSyncFieldValueMappingView> dataSyncFieldValueMappings = dataMappingManager.RetrieveDataSyncFieldValueMappings(dataSyncSystemId, projectId, artifactFieldId, false);

            //Convert the field value mappings into their web object equivalents
            List<DataObjects.RemoteDataMapping> dataSyncMappingsWeb = new List<DataObjects.RemoteDataMapping>();
            foreach (DataSyncFieldValueMappingView dataSyncMapping in dataSyncFieldValueMappings)
            {
                DataObjects.RemoteDataMapping dataSyncMappingWeb = new DataObjects.RemoteDataMapping();
                // ArtifactFieldValue is a nullable value here; a row where it is null would make
                // .Value throw InvalidOperationException and end the whole request.
                dataSyncMappingWeb.InternalId = dataSyncMapping.ArtifactFieldValue.Value;
                dataSyncMappingWeb.ProjectId = dataSyncMapping.ProjectId;
                dataSyncMappingWeb.ExternalKey = dataSyncMapping.ExternalKey;
                // Primary is true only for the exact string "Y"; for example "y", "N" or null all
                // give false.
                dataSyncMappingWeb.Primary = (dataSyncMapping.PrimaryYn == "Y");
                dataSyncMappingsWeb.Add(dataSyncMappingWeb);
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();

            //Return the list
            return dataSyncMappingsWeb;
        }

        /// <summary>
        /// Returns every project mapping for the sync system. No project-membership filter is
        /// applied, so any signed-in caller receives all of them.
        /// </summary>
        public List<DataObjects.RemoteDataMapping> DataMapping_RetrieveProjectMappings(string data_sync_system_id)
        {
            const string METHOD_NAME = "DataMapping_RetrieveProjectMappings";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the input parameters
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            //Retrieve the project mappings that are used in the sync process
            List<DataSyncProject> dataSyncProjectMappings = new DataMappingManager().RetrieveDataSyncProjects(dataSyncSystemId);

            //Convert the local sync objects into their web object equivalents
            List<DataObjects.RemoteDataMapping> dataSyncProjectMappingsWeb = new List<DataObjects.RemoteDataMapping>();
            foreach (DataSyncProject dataSyncProjectMapping in dataSyncProjectMappings)
            {
                DataObjects.RemoteDataMapping dataSyncProjectMappingWeb = new DataObjects.RemoteDataMapping();
                // For project mappings the local project id fills both InternalId and ProjectId,
                // so callers can read it from either field.
                dataSyncProjectMappingWeb.InternalId = dataSyncProjectMapping.ProjectId;
                dataSyncProjectMappingWeb.ProjectId = dataSyncProjectMapping.ProjectId;
                dataSyncProjectMappingWeb.ExternalKey = dataSyncProjectMapping.ExternalKey;
                dataSyncProjectMappingsWeb.Add(dataSyncProjectMappingWeb);
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();

            return dataSyncProjectMappingsWeb;
        }

        #endregion

        #region Data Sync Service

        /// <summary>
        /// Lists the data sync systems, passing true to the manager, and copies each one through
        /// PopulationFunctions.PopulateDataSyncSystem.
        /// </summary>
        public List<DataObjects.RemoteDataSyncSystem> DataSyncSystem_Retrieve()
        {
            const string METHOD_NAME = "DataSyncSystem_Retrieve";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Retrieve the data sync systems
            List<DataSyncSystem> dataSyncSystems = new DataMappingManager().RetrieveDataSyncSystems(true);

            //Convert the local data sync systems into the RemoteDataSyncSystem
            List<DataObjects.RemoteDataSyncSystem> dataSyncSystemsWeb = new List<DataObjects.RemoteDataSyncSystem>();
            // Each remote object is created fresh and filled by the population helper, so field
            // mapping rules live in one shared place.
            foreach (DataSyncSystem dataSyncSystem in dataSyncSystems)
            {
                DataObjects.RemoteDataSyncSystem dataSyncSystemRemote = new DataObjects.RemoteDataSyncSystem();
                DataObjects.PopulationFunctions.PopulateDataSyncSystem(dataSyncSystemRemote, dataSyncSystem);
                dataSyncSystemsWeb.Add(dataSyncSystemRemote);
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            Logger.Flush();

            return dataSyncSystemsWeb;
        }

        /// <summary>
        /// Returns one data sync system by id, with its errors mapped into HTTP faults by the try
        /// block below.
        /// </summary>
        public DataObjects.RemoteDataSyncSystem DataSyncSystem_RetrieveById(string data_sync_system_id)
        {
            const string METHOD_NAME = "DataSyncSystem_Retrieve";

            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Parsing happens before the try block, so a bad id is not passed through the catch
            // handlers below.
            int dataSyncSystemId = RestUtils.ConvertToInt32(data_sync_system_id, "data_sync_system_id");

            try
            {
                //Retrieve the data sync system
                DataSyncSystem dataSyncSystem = new DataMappingManager().RetrieveDataSyncSystemById(dataSyncSystemId);

                //Convert the local data sync system into the RemoteDataSyncSystem
                DataObjects.RemoteDataSyncSystem dataSyncSystemRemote = new DataObjects.RemoteDataSyncSystem();
                // When the manager returns null, an empty RemoteDataSyncSystem with default field
                // values is returned rather than a 404.
                if (dataSyncSystem != null)
                {
                    DataObjects.PopulationFunctions.PopulateDataSyncSystem(dataSyncSystemRemote, dataSyncSystem);
                }

                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                Logger.Flush();

                return dataSyncSystemRemote;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                // A missing system reported by the manager as ArtifactNotExistsException becomes a
                // 404 that carries the exception message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                // Any other exception is logged, the logger is flushed, and the fault built by
                // ConvertExceptions is thrown to the caller.
                throw ConvertExceptions(exception);
            }
        }

        #endregion
    }
}
