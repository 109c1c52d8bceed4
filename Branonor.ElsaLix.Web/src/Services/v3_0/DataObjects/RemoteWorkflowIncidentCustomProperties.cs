using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a workflow's custom property transformations for an incident
    /// </summary>
    public class RemoteWorkflowIncidentCustomProperties
    {
        public string FieldName;

        public int CustomPropertyId;

        public int FieldStateId;

        /// <summary>
        /// Used for serialization.
        /// </summary>
        public RemoteWorkflowIncidentCustomProperties()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteWorkflowIncidentCustomProperties"/> class.
        /// </summary>
        /// <param name="workflowCustomProperty">The workflow custom property.</param>
        internal RemoteWorkflowIncidentCustomProperties(WorkflowCustomProperty workflowCustomProperty)
        {
            // Callable only from this assembly. workflowCustomProperty and its CustomProperty must
            // both be non-null, or this constructor throws before any field is set.
            this.CustomPropertyId = workflowCustomProperty.CustomPropertyId;
            // FieldName is filled from LegacyName.
            this.FieldName = workflowCustomProperty.CustomProperty.LegacyName;
            this.FieldStateId = workflowCustomProperty.WorkflowFieldStateId;
        }
    }
}
