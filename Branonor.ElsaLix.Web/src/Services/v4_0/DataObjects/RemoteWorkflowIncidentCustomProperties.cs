using System;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents the workflow state of an incident custom property
    /// </summary>
    public class RemoteWorkflowIncidentCustomProperties
    {
        /// <summary>
        /// The field name of the custom property
        /// </summary>
        public string FieldName;

        /// <summary>
        /// The id of the custom property
        /// </summary>
        public int CustomPropertyId;

        /// <summary>
        /// The workflow state of the field (inactive, required, hidden)
        /// </summary>
        public int FieldStateId;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteWorkflowIncidentCustomProperties()
        {
        }

        /// <summary>
        /// Constructor for use when being returned by service calls
        /// </summary>
        /// <param name="workflowCustomProperty">The workflow custom property state being converted into a Remote version</param>
        internal RemoteWorkflowIncidentCustomProperties(WorkflowCustomProperty workflowCustomProperty)
        {
            this.CustomPropertyId = workflowCustomProperty.CustomPropertyId;
            this.FieldName = workflowCustomProperty.CustomProperty.LegacyName;
            this.FieldStateId = workflowCustomProperty.WorkflowFieldStateId;
        }
    }
}
