/*
 * A plain data carrier for an incident severity, holding a nullable ID, a name, an active flag and
 * a color string.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents an incident severity
    /// </summary>
    public class RemoteIncidentSeverity
    {
        public int? SeverityId;

        public string Name;

        public bool Active;

        public string Color;
    }
}
