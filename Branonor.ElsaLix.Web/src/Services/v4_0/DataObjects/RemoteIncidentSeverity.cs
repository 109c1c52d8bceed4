using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an incident severity
    /// </summary>
    public class RemoteIncidentSeverity
    {
        /// <summary>
        /// The id of the severity (null when creating a new one)
        /// </summary>
        public int? SeverityId;

        /// <summary>
        /// The name of the severity
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the severity active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The display color of the severity
        /// </summary>
        public string Color;
    }
}
