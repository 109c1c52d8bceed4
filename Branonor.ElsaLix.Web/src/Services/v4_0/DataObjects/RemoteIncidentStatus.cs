using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an incident status
    /// </summary>
    public class RemoteIncidentStatus
    {
        /// <summary>
        /// The id of the status (null when creating a new one)
        /// </summary>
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
        /// Is this an open status
        /// </summary>
        public bool Open;
    }
}
