using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an automation host in the system
    /// </summary>
    public class RemoteAutomationHost : RemoteArtifact
    {
        /// <summary>
        /// The id of the host. Do not specify on create operations
        /// </summary>
        public int? AutomationHostId;

        /// <summary>
        /// The name of the automation host
        /// </summary>
        public string Name;

        /// <summary>
        /// The API key required to create new automation test runs
        /// </summary>
        public string Token;

        /// <summary>
        /// The description, can be in HTML format
        /// </summary>
        public string Description;

        /// <summary>
        /// The last date the host properties were modified
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// Whether the host is active or not
        /// </summary>
        public bool Active;

        /// <summary>
        /// The last date the host manager contacted ElsaLix
        /// </summary>
        public DateTime? LastContactDate;
    }
}
