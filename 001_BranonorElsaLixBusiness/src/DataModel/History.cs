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

        public long ChangeSetId { get; set; }
        public int ProjectId { get; set; }
        public int UserId { get; set; }
        public int ArtifactTypeId { get; set; }
        public int ArtifactId { get; set; }
        public string ArtifactDesc { get; set; }
        public DateTime ChangeDate { get; set; }
        public int ChangeTypeId { get; set; }
        public long? RevertId { get; set; }

        /// <summary>The changed fields</summary>
        public TrackableCollection<HistoryDetail> Details { get; set; }
    }

    /// <summary>
    /// The change of one field in a change set (TST_HISTORY_DETAIL)
    /// </summary>
    public class HistoryDetail : Entity
    {
        public long ArtifactHistoryId { get; set; }
        public long ChangeSetId { get; set; }
        public int? ArtifactFieldId { get; set; }
        public int? CustomPropertyId { get; set; }
        public string FieldName { get; set; }
        public string FieldCaption { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public int? OldValueInt { get; set; }
        public int? NewValueInt { get; set; }
        public DateTime? OldValueDate { get; set; }
        public DateTime? NewValueDate { get; set; }

        /// <summary>The change set of the change</summary>
        public HistoryChangeSet ChangeSet { get; set; }
    }

    /// <summary>
    /// A changed field with its change set, artifact and user (view VW_HISTORYCHANGE_LIST)
    /// </summary>
    public class HistoryChangeView : Entity
    {
        public long ArtifactHistoryId { get; set; }
        public long ChangeSetId { get; set; }
        public int ProjectId { get; set; }
        public int ArtifactTypeId { get; set; }
        public string ArtifactTypeName { get; set; }
        public int ArtifactId { get; set; }
        public string ArtifactDesc { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public DateTime ChangeDate { get; set; }
        public int ChangeTypeId { get; set; }
        public string ChangeTypeName { get; set; }
        public int? ArtifactFieldId { get; set; }
        public int? CustomPropertyId { get; set; }
        public string FieldName { get; set; }
        public string FieldCaption { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
