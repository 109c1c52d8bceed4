using System;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a Test Set folder artifact in the system
    /// </summary>
    public class RemoteTestSetFolder
    {
        /// <summary>
        /// The id of the folder. Read-only (but required to update folders)
        /// </summary>
        public int? TestSetFolderId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The indent level of the folder
        /// </summary>
        /// <remarks>
        /// Read-only (but required to update folders)
        /// </remarks>
        [ReadOnly]
        public string IndentLevel;

        /// <summary>
        /// The name of the folder
        /// </summary>
        /// <remarks>
        /// Required when creating and editing a folder
        /// </remarks>
        public string Name;

        /// <summary>
        /// The description of the folder
        /// </summary>
        /// <remarks>
        /// Required when creating and editing a folder
        /// </remarks>
        public string Description;

        /// <summary>
        /// The creation date of the folder
        /// </summary>
        /// <remarks>
        /// Read-only (but required to update folders)
        /// </remarks>
        public DateTime CreationDate;

        /// <summary>
        /// The last updated date of the folder
        /// </summary>
        /// <remarks>
        /// Read-only (but required to update folders)
        /// </remarks>
        public DateTime LastUpdateDate;

        /// <summary>
        /// Date of scheduled test execution
        /// </summary>
        /// <remarks>
        /// Read-only
        /// </remarks>
        [ReadOnly] public DateTime? ExecutionDate;

        /// <summary>
        /// The last updated date of the folder
        /// </summary>
        /// <remarks>
        /// Read-only
        /// </remarks>
        [ReadOnly] public int? EstimatedDuration;

        /// <summary>
        /// The name of the project the project belongs to
        /// </summary>
        /// <remarks>
        /// Read-only (but required to update folders)
        /// </remarks>
        public string ProjectName;

        /// <summary>
        /// The id of the folder parent
        /// </summary>
        public int? ParentTestSetFolderId;

        /// <summary>
        /// Actual test set folder duration
        /// </summary>
        public int? ActualDuration;

        /// <summary>
        /// Number of blocked test runs
        /// </summary>
        public int CountBlocked;

        /// <summary>
        /// Number of caution test runs
        /// </summary>
        public int CountCaution;

        /// <summary>
        /// Number of failed test runs
        /// </summary>
        public int CountFailed;

        /// <summary>
        /// Number of Not Applicable test runs
        /// </summary>
        public int CountNotApplicable;

        /// <summary>
        /// Number of test runs that have not been executed
        /// </summary>
        public int CountNotRun;

        /// <summary>
        /// Number of passed test runs
        /// </summary>
        public int CountPassed;
    }
}
