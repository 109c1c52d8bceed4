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

        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>Data sync status id</summary>
        public int DataSyncStatusId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Display name</summary>
        public string DisplayName { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Connection string</summary>
        public string ConnectionString { get; set; }
        /// <summary>External login</summary>
        public string ExternalLogin { get; set; }
        /// <summary>External password</summary>
        public string ExternalPassword { get; set; }
        /// <summary>Time offset hours</summary>
        public int TimeOffsetHours { get; set; }
        /// <summary>Last sync date</summary>
        public DateTime? LastSyncDate { get; set; }
        /// <summary>Custom01</summary>
        public string Custom01 { get; set; }
        /// <summary>Custom02</summary>
        public string Custom02 { get; set; }
        /// <summary>Custom03</summary>
        public string Custom03 { get; set; }
        /// <summary>Custom04</summary>
        public string Custom04 { get; set; }
        /// <summary>Custom05</summary>
        public string Custom05 { get; set; }
        /// <summary>Is auto map users</summary>
        public bool IsAutoMapUsers { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The project in an external system that a project is synchronized with (TST_DATA_SYNC_PROJECT)
    /// </summary>
    public class DataSyncProject : Entity
    {
        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>External key</summary>
        public string ExternalKey { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The key of an artifact in an external system (TST_DATA_SYNC_ARTIFACT_MAPPING)
    /// </summary>
    public class DataSyncArtifactMapping : Entity
    {
        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>External key</summary>
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// The key of a user in an external system (TST_DATA_SYNC_USER_MAPPING)
    /// </summary>
    public class DataSyncUserMapping : Entity
    {
        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>External key</summary>
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// The key of a custom property in an external system (TST_DATA_SYNC_CUSTOM_PROPERTY_MAPPING)
    /// </summary>
    public class DataSyncCustomPropertyMapping : Entity
    {
        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Custom property id</summary>
        public int CustomPropertyId { get; set; }
        /// <summary>External key</summary>
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// The key of a custom list value in an external system (TST_DATA_SYNC_CUSTOM_PROPERTY_VALUE_MAPPING)
    /// </summary>
    public class DataSyncCustomPropertyValueMapping : Entity
    {
        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Custom property value id</summary>
        public int CustomPropertyValueId { get; set; }
        /// <summary>External key</summary>
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// A custom list value mapping with its value and property (view VW_DATA_SYNC_CUSTOM_PROPERTY_VALUE_MAPPING)
    /// </summary>
    public class DataSyncCustomPropertyValueMappingView : Entity
    {
        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Custom property id</summary>
        public int CustomPropertyId { get; set; }
        /// <summary>Custom property value id</summary>
        public int CustomPropertyValueId { get; set; }
        /// <summary>Custom property value name</summary>
        public string CustomPropertyValueName { get; set; }
        /// <summary>External key</summary>
        public string ExternalKey { get; set; }
    }

    /// <summary>
    /// The key of a value of a standard (lookup) field in an external system (TST_DATA_SYNC_ARTIFACT_FIELD_VALUE_MAPPING).
    /// Several external keys can map to one value; the primary one is used when writing to the external system.
    /// </summary>
    public class DataSyncArtifactFieldValueMapping : Entity
    {
        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Artifact field id</summary>
        public int ArtifactFieldId { get; set; }
        /// <summary>Artifact field value</summary>
        public int ArtifactFieldValue { get; set; }
        /// <summary>External key</summary>
        public string ExternalKey { get; set; }
        /// <summary>Is primary</summary>
        public bool IsPrimary { get; set; }
    }

    /// <summary>
    /// A value of a standard field with its external key, if mapped (view VW_DATA_SYNC_FIELD_VALUE_MAPPING).
    /// PrimaryYn is "Y" for the primary mapping of the value, else "N".
    /// </summary>
    public class DataSyncFieldValueMappingView : Entity
    {
        /// <summary>Data sync system id</summary>
        public int DataSyncSystemId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Artifact field id</summary>
        public int ArtifactFieldId { get; set; }
        /// <summary>Artifact field value</summary>
        public int? ArtifactFieldValue { get; set; }
        /// <summary>External key</summary>
        public string ExternalKey { get; set; }
        /// <summary>Primary yn</summary>
        public string PrimaryYn { get; set; }
    }
}
