using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an automation host (machine that runs automated tests)
    /// </summary>
    public class RemoteAutomationHost : RemoteArtifact
    {
        /// <summary>
        /// The id of the host (null when creating a new one)
        /// </summary>
        public int? AutomationHostId;

        /// <summary>
        /// The name of the host
        /// </summary>
        public string Name;

        /// <summary>
        /// The unique token of the host
        /// </summary>
        public string Token;

        /// <summary>
        /// The description of the host
        /// </summary>
        public string Description;

        /// <summary>
        /// The date the host was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// Is the host active
        /// </summary>
        public bool Active;
    }
}
