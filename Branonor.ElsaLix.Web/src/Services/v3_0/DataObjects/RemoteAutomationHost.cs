/*
 * Describes an automation host with its project, name, token, description, last update date and
 * active flag. It inherits the text and list custom property fields of RemoteArtifact.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a automation host
    /// </summary>
    public class RemoteAutomationHost : RemoteArtifact
    {
        public int? AutomationHostId;

        public int? ProjectId;

        public string Name;

        public string Token;

        public string Description;

        public System.DateTime LastUpdateDate;

        public bool Active;
    }
}
