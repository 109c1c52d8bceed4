using System.Collections.Generic;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a specific saved filter by a user
    /// </summary>
    public class RemoteSavedFilter
    {
        /// <summary>
        /// The id of the saved filter. Do not specified for create operations
        /// </summary>
        public int SavedFilterId;
        /// <summary>
        /// The id of the project the filter belongs to
        /// </summary>
        public int ProjectId;
        /// <summary>
        /// The artifact type
        /// </summary>
        public int ArtifactTypeId;
        /// <summary>
        /// The name of the saved filter
        /// </summary>
        public string Name;
        /// <summary>
        /// If the filter shared or not
        /// </summary>
        public bool IsShared;
        /// <summary>
        /// The optional sort parameters
        /// </summary>
        public RemoteSort Sort;
        /// <summary>
        /// The list of filter parameters
        /// </summary>
        public List<RemoteFilter> Filters;

        /// <summary>
        /// The name of the artifact type
        /// </summary>
        [ReadOnly]
        public string ArtifactTypeName;
        /// <summary>
        /// The name of the project
        /// </summary>
        [ReadOnly]
        public string ProjectName;
    }
}
