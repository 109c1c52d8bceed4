using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The business object of data synchronization: the external systems (TST_DATA_SYNC_SYSTEM) and the mappings of
    /// projects, users, artifacts, custom properties and field values to their keys in those systems
    /// </summary>
    public class DataMappingManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.DataMappingManager::";

        /// <summary>The artifact types that are synchronized with external systems</summary>
        private static readonly int[] synchronizedArtifactTypeIds =
        {
            (int)Artifact.ArtifactTypeEnum.Requirement, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Artifact.ArtifactTypeEnum.Incident,
            (int)Artifact.ArtifactTypeEnum.Release, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Artifact.ArtifactTypeEnum.Task,
            (int)Artifact.ArtifactTypeEnum.TestSet, 14
        };

        #region Systems

        /// <summary>
        /// Adds an external system to synchronize with
        /// </summary>
        /// <returns>The id of the system</returns>
        public int InsertDataSyncSystem(string name, string displayName, string description, string connectionString, string login, string password,
            int timeOffsetHours, bool autoMapUsers, string custom01, string custom02, string custom03, string custom04, string custom05, bool isActive = true)
        {
            const string METHOD_NAME = "InsertDataSyncSystem";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the data-sync system is required");
            }
            if (RetrieveDataSyncSystemByName(name) != null)
            {
                throw new DataValidationException("A data-sync system named '" + name + "' already exists");
            }
            DataSyncSystem dataSyncSystem = new DataSyncSystem();
            dataSyncSystem.Name = name.Trim();
            dataSyncSystem.DisplayName = displayName;
            dataSyncSystem.Description = description;
            dataSyncSystem.ConnectionString = connectionString ?? "";
            dataSyncSystem.ExternalLogin = login ?? "";
            dataSyncSystem.ExternalPassword = password;
            dataSyncSystem.TimeOffsetHours = timeOffsetHours;
            dataSyncSystem.IsAutoMapUsers = autoMapUsers;
            dataSyncSystem.Custom01 = custom01;
            dataSyncSystem.Custom02 = custom02;
            dataSyncSystem.Custom03 = custom03;
            dataSyncSystem.Custom04 = custom04;
            dataSyncSystem.Custom05 = custom05;
            dataSyncSystem.IsActive = isActive;
            dataSyncSystem.DataSyncStatusId = (int)DataSyncSystem.DataSyncStatusEnum.NotRun;
            int id = Insert(dataSyncSystem, "TST_DATA_SYNC_SYSTEM", "DATA_SYNC_SYSTEM_ID");

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return id;
        }

        /// <summary>
        /// Saves the changes made to an external system
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">The system no longer exists</exception>
        public void UpdateDataSyncSystem(DataSyncSystem dataSyncSystem)
        {
            if (Update(dataSyncSystem, "TST_DATA_SYNC_SYSTEM", "DATA_SYNC_SYSTEM_ID") == 0)
            {
                throw new ArtifactNotExistsException("Data-sync system " + dataSyncSystem.DataSyncSystemId + " does not exist");
            }
        }

        /// <summary>
        /// Retrieves an external system (null if there is none)
        /// </summary>
        public DataSyncSystem RetrieveDataSyncSystemById(int dataSyncSystemId)
        {
            return QueryFirst<DataSyncSystem>("SELECT * FROM TST_DATA_SYNC_SYSTEM WHERE DATA_SYNC_SYSTEM_ID = @Id", new { Id = dataSyncSystemId });
        }

        /// <summary>
        /// Retrieves an external system by its name (null if there is none)
        /// </summary>
        public DataSyncSystem RetrieveDataSyncSystemByName(string name)
        {
            return QueryFirst<DataSyncSystem>("SELECT * FROM TST_DATA_SYNC_SYSTEM WHERE LOWER(NAME) = LOWER(@Name)", new { Name = (name ?? "").Trim() });
        }

        /// <summary>
        /// Retrieves the external systems
        /// </summary>
        /// <param name="includeInactive">Include the inactive ones</param>
        public List<DataSyncSystem> RetrieveDataSyncSystems(bool includeInactive = false)
        {
            return Query<DataSyncSystem>("SELECT * FROM TST_DATA_SYNC_SYSTEM WHERE (@IncludeInactive OR IS_ACTIVE) ORDER BY NAME, DATA_SYNC_SYSTEM_ID",
                new { IncludeInactive = includeInactive });
        }

        /// <summary>
        /// Retrieves the active external systems a project is synchronized with
        /// </summary>
        public List<DataSyncSystem> RetrieveDataSyncSystemsForProject(int projectId)
        {
            return Query<DataSyncSystem>(
                @"SELECT S.* FROM TST_DATA_SYNC_SYSTEM S INNER JOIN TST_DATA_SYNC_PROJECT P ON S.DATA_SYNC_SYSTEM_ID = P.DATA_SYNC_SYSTEM_ID
                  WHERE P.PROJECT_ID = @ProjectId AND P.IS_ACTIVE AND S.IS_ACTIVE ORDER BY S.NAME",
                new { ProjectId = projectId });
        }

        /// <summary>
        /// Retrieves the artifact types that are synchronized with external systems
        /// </summary>
        public List<ArtifactType> RetrieveArtifactTypes()
        {
            return Query<ArtifactType>("SELECT * FROM TST_ARTIFACT_TYPE WHERE IS_ACTIVE AND ARTIFACT_TYPE_ID = ANY(@Ids) ORDER BY ARTIFACT_TYPE_ID",
                new { Ids = synchronizedArtifactTypeIds });
        }

        /// <summary>Records that the last synchronization failed</summary>
        public void SaveRunFailure(int dataSyncSystemId)
        {
            SaveRunStatus(dataSyncSystemId, DataSyncSystem.DataSyncStatusEnum.Failure, null);
        }

        /// <summary>Records that a synchronization succeeded, and when it ran</summary>
        public void SaveRunSuccess(int dataSyncSystemId, DateTime lastRunDate)
        {
            SaveRunStatus(dataSyncSystemId, DataSyncSystem.DataSyncStatusEnum.Success, lastRunDate);
        }

        /// <summary>Records that a synchronization ran with warnings, and when it ran</summary>
        public void SaveRunWarning(int dataSyncSystemId, DateTime lastRunDate)
        {
            SaveRunStatus(dataSyncSystemId, DataSyncSystem.DataSyncStatusEnum.Warning, lastRunDate);
        }

        #endregion

        #region Mappings

        /// <summary>
        /// Retrieves the project mappings of an external system
        /// </summary>
        public List<DataSyncProject> RetrieveDataSyncProjects(int dataSyncSystemId)
        {
            return Query<DataSyncProject>("SELECT * FROM TST_DATA_SYNC_PROJECT WHERE DATA_SYNC_SYSTEM_ID = @Id ORDER BY PROJECT_ID", new { Id = dataSyncSystemId });
        }

        /// <summary>
        /// Retrieves the user mappings of an external system
        /// </summary>
        public List<DataSyncUserMapping> RetrieveDataSyncUserMappingsForSystem(int dataSyncSystemId)
        {
            return Query<DataSyncUserMapping>("SELECT * FROM TST_DATA_SYNC_USER_MAPPING WHERE DATA_SYNC_SYSTEM_ID = @Id ORDER BY USER_ID", new { Id = dataSyncSystemId });
        }

        /// <summary>
        /// Saves user mappings: the added ones are inserted (or replace the existing mapping of the user), the deleted
        /// ones and the changed ones left without an external key are removed, the other changed ones updated
        /// </summary>
        public void SaveDataSyncUserMappings(List<DataSyncUserMapping> dataSyncUserMappings)
        {
            foreach (DataSyncUserMapping mapping in dataSyncUserMappings)
            {
                ObjectState state = mapping.ChangeTracker.State;
                int userId = Original(mapping, "UserId", mapping.UserId);
                int systemId = Original(mapping, "DataSyncSystemId", mapping.DataSyncSystemId);
                if (state == ObjectState.Deleted || (state == ObjectState.Modified && String.IsNullOrEmpty(mapping.ExternalKey)))
                {
                    Execute("DELETE FROM TST_DATA_SYNC_USER_MAPPING WHERE DATA_SYNC_SYSTEM_ID = @SystemId AND USER_ID = @UserId", new { SystemId = systemId, UserId = userId });
                }
                else if (state == ObjectState.Added || state == ObjectState.Modified)
                {
                    if (state == ObjectState.Modified)
                    {
                        Execute("DELETE FROM TST_DATA_SYNC_USER_MAPPING WHERE DATA_SYNC_SYSTEM_ID = @SystemId AND USER_ID = @UserId", new { SystemId = systemId, UserId = userId });
                    }
                    Execute(@"INSERT INTO TST_DATA_SYNC_USER_MAPPING (DATA_SYNC_SYSTEM_ID, USER_ID, EXTERNAL_KEY) VALUES (@SystemId, @UserId, @ExternalKey)
                              ON CONFLICT (DATA_SYNC_SYSTEM_ID, USER_ID) DO UPDATE SET EXTERNAL_KEY = EXCLUDED.EXTERNAL_KEY",
                        new { SystemId = mapping.DataSyncSystemId, UserId = mapping.UserId, ExternalKey = mapping.ExternalKey });
                }
                mapping.AcceptChanges();
            }
        }

        /// <summary>
        /// Retrieves the artifact mappings of a project's artifacts of one type with an external system
        /// </summary>
        public List<DataSyncArtifactMapping> RetrieveDataSyncArtifactMappings(int dataSyncSystemId, int projectId, Artifact.ArtifactTypeEnum artifactType)
        {
            return Query<DataSyncArtifactMapping>(
                "SELECT * FROM TST_DATA_SYNC_ARTIFACT_MAPPING WHERE DATA_SYNC_SYSTEM_ID = @SystemId AND PROJECT_ID = @ProjectId AND ARTIFACT_TYPE_ID = @Type ORDER BY ARTIFACT_ID",
                new { SystemId = dataSyncSystemId, ProjectId = projectId, Type = (int)artifactType });
        }

        /// <summary>
        /// Retrieves the artifact mappings that have an external key (the artifacts of a project that an item of
        /// the external system maps to)
        /// </summary>
        public List<DataSyncArtifactMapping> RetrieveDataSyncArtifactMappingByExternalKey(int dataSyncSystemId, int projectId, Artifact.ArtifactTypeEnum artifactType, string externalKey)
        {
            return Query<DataSyncArtifactMapping>(
                @"SELECT * FROM TST_DATA_SYNC_ARTIFACT_MAPPING
                  WHERE DATA_SYNC_SYSTEM_ID = @SystemId AND PROJECT_ID = @ProjectId AND ARTIFACT_TYPE_ID = @Type AND EXTERNAL_KEY = @ExternalKey
                  ORDER BY ARTIFACT_ID",
                new { SystemId = dataSyncSystemId, ProjectId = projectId, Type = (int)artifactType, ExternalKey = externalKey ?? "" });
        }

        /// <summary>
        /// Saves artifact mappings: the added ones are inserted (or replace the existing mapping of the artifact), the
        /// deleted ones and the changed ones left without an external key are removed, the other changed ones updated
        /// </summary>
        public void SaveDataSyncArtifactMappings(List<DataSyncArtifactMapping> dataSyncArtifactMappings)
        {
            const string METHOD_NAME = "SaveDataSyncArtifactMappings";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            foreach (DataSyncArtifactMapping mapping in dataSyncArtifactMappings)
            {
                ObjectState state = mapping.ChangeTracker.State;
                var key = new
                {
                    SystemId = Original(mapping, "DataSyncSystemId", mapping.DataSyncSystemId),
                    ProjectId = Original(mapping, "ProjectId", mapping.ProjectId),
                    Type = Original(mapping, "ArtifactTypeId", mapping.ArtifactTypeId),
                    ArtifactId = Original(mapping, "ArtifactId", mapping.ArtifactId)
                };
                const string DELETE = "DELETE FROM TST_DATA_SYNC_ARTIFACT_MAPPING WHERE DATA_SYNC_SYSTEM_ID = @SystemId AND PROJECT_ID = @ProjectId AND ARTIFACT_TYPE_ID = @Type AND ARTIFACT_ID = @ArtifactId";
                if (state == ObjectState.Deleted || (state == ObjectState.Modified && String.IsNullOrEmpty(mapping.ExternalKey)))
                {
                    Execute(DELETE, key);
                }
                else if (state == ObjectState.Added || state == ObjectState.Modified)
                {
                    if (state == ObjectState.Modified)
                    {
                        Execute(DELETE, key);
                    }
                    Execute(@"INSERT INTO TST_DATA_SYNC_ARTIFACT_MAPPING (DATA_SYNC_SYSTEM_ID, PROJECT_ID, ARTIFACT_TYPE_ID, ARTIFACT_ID, EXTERNAL_KEY)
                              VALUES (@SystemId, @ProjectId, @Type, @ArtifactId, @ExternalKey)
                              ON CONFLICT (DATA_SYNC_SYSTEM_ID, PROJECT_ID, ARTIFACT_TYPE_ID, ARTIFACT_ID) DO UPDATE SET EXTERNAL_KEY = EXCLUDED.EXTERNAL_KEY",
                        new { SystemId = mapping.DataSyncSystemId, ProjectId = mapping.ProjectId, Type = mapping.ArtifactTypeId, ArtifactId = mapping.ArtifactId, ExternalKey = mapping.ExternalKey });
                }
                mapping.AcceptChanges();
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the mapping of a custom property of a project's artifacts of one type (null if there is none)
        /// </summary>
        public DataSyncCustomPropertyMapping RetrieveDataSyncCustomPropertyMapping(int dataSyncSystemId, int projectId, Artifact.ArtifactTypeEnum artifactType, int customPropertyId)
        {
            return QueryFirst<DataSyncCustomPropertyMapping>(
                @"SELECT M.* FROM TST_DATA_SYNC_CUSTOM_PROPERTY_MAPPING M INNER JOIN TST_CUSTOM_PROPERTY CP ON M.CUSTOM_PROPERTY_ID = CP.CUSTOM_PROPERTY_ID
                  WHERE M.DATA_SYNC_SYSTEM_ID = @SystemId AND M.PROJECT_ID = @ProjectId AND M.CUSTOM_PROPERTY_ID = @CustomPropertyId AND CP.ARTIFACT_TYPE_ID = @Type",
                new { SystemId = dataSyncSystemId, ProjectId = projectId, CustomPropertyId = customPropertyId, Type = (int)artifactType });
        }

        /// <summary>
        /// Retrieves the mappings of the values of a list custom property
        /// </summary>
        /// <param name="includeUnmapped">Also return the values that have no mapping (without external key)</param>
        public List<DataSyncCustomPropertyValueMappingView> RetrieveDataSyncCustomPropertyValueMappings(int dataSyncSystemId, int projectId, Artifact.ArtifactTypeEnum artifactType, int customPropertyId, bool includeUnmapped)
        {
            return Query<DataSyncCustomPropertyValueMappingView>(
                @"SELECT @SystemId AS DATA_SYNC_SYSTEM_ID, @ProjectId AS PROJECT_ID, CP.CUSTOM_PROPERTY_ID, V.CUSTOM_PROPERTY_VALUE_ID,
                      V.NAME AS CUSTOM_PROPERTY_VALUE_NAME, M.EXTERNAL_KEY
                  FROM TST_CUSTOM_PROPERTY CP
                      INNER JOIN TST_CUSTOM_PROPERTY_VALUE V ON V.CUSTOM_PROPERTY_LIST_ID = CP.CUSTOM_PROPERTY_LIST_ID
                      LEFT JOIN TST_DATA_SYNC_CUSTOM_PROPERTY_VALUE_MAPPING M ON M.CUSTOM_PROPERTY_VALUE_ID = V.CUSTOM_PROPERTY_VALUE_ID
                          AND M.DATA_SYNC_SYSTEM_ID = @SystemId AND M.PROJECT_ID = @ProjectId
                  WHERE CP.CUSTOM_PROPERTY_ID = @CustomPropertyId AND CP.ARTIFACT_TYPE_ID = @Type AND (@IncludeUnmapped OR M.EXTERNAL_KEY IS NOT NULL)
                  ORDER BY V.CUSTOM_PROPERTY_VALUE_ID",
                new { SystemId = dataSyncSystemId, ProjectId = projectId, CustomPropertyId = customPropertyId, Type = (int)artifactType, IncludeUnmapped = includeUnmapped });
        }

        /// <summary>
        /// Retrieves the mappings of the values of a standard field (status, priority, ...)
        /// </summary>
        /// <param name="includeUnmapped">Also return the rows without external key</param>
        public List<DataSyncFieldValueMappingView> RetrieveDataSyncFieldValueMappings(int dataSyncSystemId, int projectId, int artifactFieldId, bool includeUnmapped)
        {
            return Query<DataSyncFieldValueMappingView>(
                @"SELECT * FROM VW_DATA_SYNC_FIELD_VALUE_MAPPING
                  WHERE DATA_SYNC_SYSTEM_ID = @SystemId AND PROJECT_ID = @ProjectId AND ARTIFACT_FIELD_ID = @FieldId AND (@IncludeUnmapped OR COALESCE(EXTERNAL_KEY, '') <> '')
                  ORDER BY ARTIFACT_FIELD_VALUE, PRIMARY_YN DESC, EXTERNAL_KEY",
                new { SystemId = dataSyncSystemId, ProjectId = projectId, FieldId = artifactFieldId, IncludeUnmapped = includeUnmapped });
        }

        #endregion

        #region Helpers

        private static void SaveRunStatus(int dataSyncSystemId, DataSyncSystem.DataSyncStatusEnum status, DateTime? lastRunDate)
        {
            int count = Execute("UPDATE TST_DATA_SYNC_SYSTEM SET DATA_SYNC_STATUS_ID = @Status, LAST_SYNC_DATE = COALESCE(@LastRunDate, LAST_SYNC_DATE) WHERE DATA_SYNC_SYSTEM_ID = @Id",
                new { Status = (int)status, LastRunDate = lastRunDate, Id = dataSyncSystemId });
            if (count == 0)
            {
                throw new ArtifactNotExistsException("Data-sync system " + dataSyncSystemId + " does not exist");
            }
        }

        /// <summary>The value a key property had when the entity was retrieved (its current value otherwise)</summary>
        private static int Original(Entity entity, string property, int current)
        {
            object value;
            if (entity.ChangeTracker.State != ObjectState.Added && entity.ChangeTracker.OriginalValues.TryGetValue(property, out value) && value is int)
            {
                return (int)value;
            }
            return current;
        }

        #endregion
    }
}
