namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a specific incident status object
    /// </summary>
    /// <remarks>
    /// Artifact-Type-Id: 14
    /// </remarks>
    public class RemoteIncidentStatus
    {
        /// <summary>
        /// The id of the status. Can be null for creation operations.
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public int? IncidentStatusId;

        /// <summary>
        /// The name of the status
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the status active
        /// </summary>
        public bool Active;

        /// <summary>
        /// Is the status open or closed
        /// </summary>
        public bool Open;
    }
}
