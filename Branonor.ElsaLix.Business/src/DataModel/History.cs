using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A set of changes made to an artifact at one time by one user (TST_HISTORY_CHANGESET)
    /// </summary>
    public class HistoryChangeSet : Entity
    {
        /// <summary>
        /// The kinds of change set (TST_HISTORY_CHANGESET_TYPE), numbered as the first commit's History.ChangeSetTypeEnum
        /// </summary>
        public enum ChangeSetTypeEnum
        {
            Modified = 1,
            Deleted = 2,
            Added = 3,
            Purged = 4,
            Rollback = 5,
            Undelete = 6
        }

        public HistoryChangeSet()
        {
            Details = new TrackableCollection<HistoryDetail>();
        }

        /// <summary>Change set id</summary>
        public long ChangeSetId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>Artifact desc</summary>
        public string ArtifactDesc { get; set; }
        /// <summary>Change date</summary>
        public DateTime ChangeDate { get; set; }
        /// <summary>Change type id</summary>
        public int ChangeTypeId { get; set; }
        /// <summary>Revert id</summary>
        public long? RevertId { get; set; }

        /// <summary>The changed fields</summary>
        public TrackableCollection<HistoryDetail> Details { get; set; }
    }

    /// <summary>
    /// The change of one field in a change set (TST_HISTORY_DETAIL)
    /// </summary>
    public class HistoryDetail : Entity
    {
        /// <summary>Artifact history id</summary>
        public long ArtifactHistoryId { get; set; }
        /// <summary>Change set id</summary>
        public long ChangeSetId { get; set; }
        /// <summary>Artifact field id</summary>
        public int? ArtifactFieldId { get; set; }
        /// <summary>Custom property id</summary>
        public int? CustomPropertyId { get; set; }
        /// <summary>Field name</summary>
        public string FieldName { get; set; }
        /// <summary>Field caption</summary>
        public string FieldCaption { get; set; }
        /// <summary>Old value</summary>
        public string OldValue { get; set; }
        /// <summary>New value</summary>
        public string NewValue { get; set; }
        /// <summary>Old value int</summary>
        public int? OldValueInt { get; set; }
        /// <summary>New value int</summary>
        public int? NewValueInt { get; set; }
        /// <summary>Old value date</summary>
        public DateTime? OldValueDate { get; set; }
        /// <summary>New value date</summary>
        public DateTime? NewValueDate { get; set; }

        /// <summary>The change set of the change</summary>
        public HistoryChangeSet ChangeSet { get; set; }
    }

    /// <summary>
    /// A changed field with its change set, artifact and user (view VW_HISTORYCHANGE_LIST)
    /// </summary>
    public class HistoryChangeView : Entity
    {
        /// <summary>Artifact history id</summary>
        public long ArtifactHistoryId { get; set; }
        /// <summary>Change set id</summary>
        public long ChangeSetId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Artifact type name</summary>
        public string ArtifactTypeName { get; set; }
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>Artifact desc</summary>
        public string ArtifactDesc { get; set; }
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>User name</summary>
        public string UserName { get; set; }
        /// <summary>Change date</summary>
        public DateTime ChangeDate { get; set; }
        /// <summary>Change type id</summary>
        public int ChangeTypeId { get; set; }
        /// <summary>Change type name</summary>
        public string ChangeTypeName { get; set; }
        /// <summary>Artifact field id</summary>
        public int? ArtifactFieldId { get; set; }
        /// <summary>Custom property id</summary>
        public int? CustomPropertyId { get; set; }
        /// <summary>Field name</summary>
        public string FieldName { get; set; }
        /// <summary>Field caption</summary>
        public string FieldCaption { get; set; }
        /// <summary>Old value</summary>
        public string OldValue { get; set; }
        /// <summary>New value</summary>
        public string NewValue { get; set; }
    }
}
