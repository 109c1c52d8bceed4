using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an automation engine (test tool plug-in)
    /// </summary>
    public class RemoteAutomationEngine
    {
        /// <summary>
        /// The id of the engine (null when creating a new one)
        /// </summary>
        public int? AutomationEngineId;

        /// <summary>
        /// The name of the engine
        /// </summary>
        public string Name;

        /// <summary>
        /// The unique token of the engine
        /// </summary>
        public string Token;

        /// <summary>
        /// The description of the engine
        /// </summary>
        public string Description;

        /// <summary>
        /// Is the engine active
        /// </summary>
        public bool Active;
    }
}
