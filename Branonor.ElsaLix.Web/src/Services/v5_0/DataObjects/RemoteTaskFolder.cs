using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a Task folder artifact in the system
    /// </summary>
    public class RemoteTaskFolder
    {
        /// <summary>
        /// The id of the folder. Read-only (but required to update folders)
        /// </summary>
        public int? TaskFolderId;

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
        /// The id of the folder parent, if
        /// </summary>
        public int? ParentTaskFolderId;
    }
}
