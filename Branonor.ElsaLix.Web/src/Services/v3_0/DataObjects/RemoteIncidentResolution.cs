/*
 * Records one resolution note on an incident, with its text, creator ID and name, and creation
 * date. The resolution and creator IDs are nullable, while the incident ID is not.
 */
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents an incident resolution
    /// </summary>
    public class RemoteIncidentResolution
    {
        public int? IncidentResolutionId;

        public int IncidentId;

        public int? CreatorId;

        public string Resolution;

        public System.DateTime CreationDate;

        public string CreatorName;
    }
}
