namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a custom incident/issue type
    /// </summary>
    public class RemoteIncidentType
    {
        /// <summary>
        /// The id of the type. Do not specify on create operations
        /// </summary>
        public int? IncidentTypeId;

        /// <summary>
        /// The name of the type
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the status active
        /// </summary>
        public bool Active;

        /// <summary>
        /// Is the incident actually an issue
        /// </summary>
        public bool Issue;

        /// <summary>
        /// Is the incident actually a Risk
        /// </summary>
        public bool Risk;

        /// <summary>
        /// The id of the workflow. Do not specify on create operation
        /// </summary>
        public int WorkflowId;
    }
}
