using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a project incident priority
    /// </summary>
    public class RemoteIncidentPriority
    {
        public int? PriorityId;

        public string Name;

        public bool Active;

        /// <summary>
        /// A free-form string; no format is enforced here.
        /// </summary>
        public string Color;
    }
}
