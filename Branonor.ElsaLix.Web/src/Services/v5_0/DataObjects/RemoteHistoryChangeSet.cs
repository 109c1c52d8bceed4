using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents one set of changes made to an artifact at the same time
    /// </summary>
    public class RemoteHistoryChangeSet
    {
        /// <summary>
        /// The id of the change set
        /// </summary>
        public int ChangeSetId;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The id of the user that made the changes
        /// </summary>
        public int UserId;

        /// <summary>
        /// The full name of the user that made the changes
        /// </summary>
        public string UserFullName;

        /// <summary>
        /// The type of the changed artifact
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The id of the changed artifact
        /// </summary>
        public int ArtifactId;

        /// <summary>
        /// The name of the changed artifact
        /// </summary>
        public string ArtifactDesc;

        /// <summary>
        /// The date of the changes
        /// </summary>
        public DateTime ChangeDate;

        /// <summary>
        /// The type of change (modified, deleted, added, ...)
        /// </summary>
        public int ChangeTypeId;

        /// <summary>
        /// The name of the type of change
        /// </summary>
        public string ChangeTypeName;

        /// <summary>
        /// The individual field changes
        /// </summary>
        public List<RemoteHistoryChange> Changes;
    }
}
