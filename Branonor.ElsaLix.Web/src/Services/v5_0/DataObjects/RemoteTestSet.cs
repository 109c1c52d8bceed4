/*
 * Carries a test set as public fields and extends RemoteArtifact. It holds ids for status,
 * creator, owner, release, automation host, run type, recurrence, folder and configuration set,
 * along with dates, scheduling flags and a dynamic query string. The members marked ReadOnly hold
 * the per-status counts, display names and both durations.
 */
using System;
using System.Web;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteTestSet : RemoteArtifact
    {
        public Nullable<Int32> TestSetId;
        public String IndentLevel;
        /// <summary>
        /// TestSetStatusId is the only id in this class that is a plain int, so it can never be
        /// null and defaults to zero.
        /// </summary>
        public Int32 TestSetStatusId;
        public Nullable<Int32> CreatorId;
        public Nullable<Int32> OwnerId;
        public Nullable<Int32> ReleaseId;
        public Nullable<Int32> AutomationHostId;
        public Nullable<Int32> TestRunTypeId;
        public Nullable<Int32> RecurrenceId;
		public String Name;
        public String Description;
        public DateTime CreationDate;
        public DateTime LastUpdateDate;
        public Nullable<DateTime> PlannedDate;
        public Nullable<DateTime> ExecutionDate;
        /// <summary>
        /// The six counts cover passed, failed, caution, blocked, not run and not applicable. Each
        /// is nullable rather than defaulting to zero.
        /// </summary>
        [ReadOnly]
        public Nullable<Int32> CountPassed;
        [ReadOnly]
        public Nullable<Int32> CountFailed;
        [ReadOnly]
        public Nullable<Int32> CountCaution;
        [ReadOnly]
        public Nullable<Int32> CountBlocked;
        [ReadOnly]
        public Nullable<Int32> CountNotRun;
        [ReadOnly]
        public Nullable<Int32> CountNotApplicable;
        [ReadOnly]
        public String CreatorName;
        [ReadOnly]
        public String OwnerName;
        [ReadOnly]
        public String ProjectName;
        [ReadOnly]
        public String TestSetStatusName;
        [ReadOnly]
        public String ReleaseVersionNumber;
        [ReadOnly]
        public String RecurrenceName;
        public Nullable<Int32> TestSetFolderId;
        [ReadOnly]
        public Nullable<Int32> EstimatedDuration;
        [ReadOnly]
        public Nullable<Int32> ActualDuration;
        public bool IsAutoScheduled;
        public bool IsDynamic;
        public string DynamicQuery;
        public Nullable<Int32> TestConfigurationSetId;
        public Nullable<Int32> BuildExecuteTimeInterval;
    }
}
