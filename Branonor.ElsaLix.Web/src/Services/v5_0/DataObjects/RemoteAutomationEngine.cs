namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an automation engine in the system
    /// </summary>
    public class RemoteAutomationEngine
    {
        /// <summary>
        /// The id of the AE. Do not specify on create operations
        /// </summary>
        public int? AutomationEngineId;

        /// <summary>
        /// The name of the automation engine
        /// </summary>
        public string Name;

        /// <summary>
        /// The API key to be used when creating new automation host or test runs
        /// </summary>
        public string Token;

        /// <summary>
        /// The description, can be in HTML format
        /// </summary>
        public string Description;

        /// <summary>
        /// Is it active true or not
        /// </summary>
        public bool Active;
    }
}
