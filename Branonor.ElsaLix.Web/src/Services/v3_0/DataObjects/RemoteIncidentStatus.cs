/*
 * A plain data carrier for an incident status, holding a nullable ID, a name, and separate Active
 * and Open flags.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents an incident status
    /// </summary>
    public class RemoteIncidentStatus
    {
        public int? IncidentStatusId;

        public string Name;

        public bool Active;

        public bool Open;
    }
}
