using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an incident priority
    /// </summary>
    public class RemoteIncidentPriority
    {
        /// <summary>
        /// The id of the priority (null when creating a new one)
        /// </summary>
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
        /// The display color of the priority
        /// </summary>
        public string Color;
    }
}
