using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an incident type
    /// </summary>
    public class RemoteIncidentType
    {
        /// <summary>
        /// The id of the type (null when creating a new one)
        /// </summary>
        public int? IncidentTypeId;

        /// <summary>
        /// The name of the type
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the type active
        /// </summary>
        public bool Active;

        /// <summary>
        /// Is this an issue type
        /// </summary>
        public bool Issue;

        /// <summary>
        /// Is this a risk type
        /// </summary>
        public bool Risk;

        /// <summary>
        /// The workflow used by the type
        /// </summary>
        public int WorkflowId;
    }
}
