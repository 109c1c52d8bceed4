/*
 * A plain data carrier for an automation engine, holding a nullable ID, a name, a token, a
 * description and an active flag.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents an automation engine
    /// </summary>
    public class RemoteAutomationEngine
    {
        public int? AutomationEngineId;
       
        public string Name;

        public string Token;

        public string Description;

        public bool Active;
    }
}
