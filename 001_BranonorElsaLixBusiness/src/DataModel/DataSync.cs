using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// An external system that the data-sync plug-ins synchronize with (TST_DATA_SYNC_SYSTEM)
    /// </summary>
    public class DataSyncSystem : Entity
    {
        /// <summary>
        /// The states of the last synchronization (TST_DATA_SYNC_STATUS)
        /// </summary>
        public enum DataSyncStatusEnum
        {
            NotRun = 1,
            Success = 2,
            Failure = 3,
            Warning = 4
        }

        public int DataSyncSystemId { get; set; }
        public int DataSyncStatusId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string ConnectionString { get; set; }
        public string ExternalLogin { get; set; }
        public string ExternalPassword { get; set; }
        public int TimeOffsetHours { get; set; }
        public DateTime? LastSyncDate { get; set; }
        public string Custom01 { get; set; }
        public string Custom02 { get; set; }
        public string Custom03 { get; set; }
        public string Custom04 { get; set; }
        public string Custom05 { get; set; }
        public bool IsAutoMapUsers { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The project in an external system that a project is synchronized with (TST_DATA_SYNC_PROJECT)
    /// </summary>
    public class DataSyncProject : Entity
    {
        public int DataSyncSystemId { get; set; }
        public int ProjectId { get; set; }
        public string ExternalKey { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The key of an artifact in an external system (TST_DATA_SYNC_ARTIFACT_MAPPING)
    /// </summary>
    public class DataSyncArtifactMapping : Entity
    {
        public int DataSyncSystemId { get; set; }
        public int ProjectId { get; set; }
        public int ArtifactTypeId { get; set; }
        public int ArtifactId { get; set; }
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// The key of a user in an external system (TST_DATA_SYNC_USER_MAPPING)
    /// </summary>
    public class DataSyncUserMapping : Entity
    {
        public int DataSyncSystemId { get; set; }
        public int UserId { get; set; }
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// The key of a custom property in an external system (TST_DATA_SYNC_CUSTOM_PROPERTY_MAPPING)
    /// </summary>
    public class DataSyncCustomPropertyMapping : Entity
    {
        public int DataSyncSystemId { get; set; }
        public int ProjectId { get; set; }
        public int CustomPropertyId { get; set; }
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// The key of a custom list value in an external system (TST_DATA_SYNC_CUSTOM_PROPERTY_VALUE_MAPPING)
    /// </summary>
    public class DataSyncCustomPropertyValueMapping : Entity
    {
        public int DataSyncSystemId { get; set; }
        public int ProjectId { get; set; }
        public int CustomPropertyValueId { get; set; }
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// A custom list value mapping with its value and property (view VW_DATA_SYNC_CUSTOM_PROPERTY_VALUE_MAPPING)
    /// </summary>
    public class DataSyncCustomPropertyValueMappingView : Entity
    {
        public int DataSyncSystemId { get; set; }
        public int ProjectId { get; set; }
        public int CustomPropertyId { get; set; }
        public int CustomPropertyValueId { get; set; }
        public string CustomPropertyValueName { get; set; }
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// The key of a value of a standard (lookup) field in an external system (TST_DATA_SYNC_ARTIFACT_FIELD_VALUE_MAPPING).
    /// Several external keys can map to one value; the primary one is used when writing to the external system.
    /// </summary>
    public class DataSyncArtifactFieldValueMapping : Entity
    {
        public int DataSyncSystemId { get; set; }
        public int ProjectId { get; set; }
        public int ArtifactFieldId { get; set; }
        public int ArtifactFieldValue { get; set; }
        public string ExternalKey { get; set; }
        public bool IsPrimary { get; set; }
    }

    /// <summary>
    /// A value of a standard field with its external key, if mapped (view VW_DATA_SYNC_FIELD_VALUE_MAPPING).
    /// PrimaryYn is "Y" for the primary mapping of the value, else "N".
    /// </summary>
    public class DataSyncFieldValueMappingView : Entity
    {
        public int DataSyncSystemId { get; set; }
        public int ProjectId { get; set; }
        public int ArtifactFieldId { get; set; }
        public int? ArtifactFieldValue { get; set; }
        public string ExternalKey { get; set; }
        public string PrimaryYn { get; set; }
    }
}
