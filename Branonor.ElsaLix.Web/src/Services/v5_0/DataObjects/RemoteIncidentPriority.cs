namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a specific incident priority object
    /// </summary>
    /// <remarks>
    /// Artifact-Type-Id: 14
    /// </remarks>
    public class RemoteIncidentPriority
    {
        /// <summary>
        /// The id of the status. Can be null for creation operations.
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public int? PriorityId;

        /// <summary>
        /// The name of the priority
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the priority active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The hexadecimal color
        /// </summary>
        public string Color;
    }
}
