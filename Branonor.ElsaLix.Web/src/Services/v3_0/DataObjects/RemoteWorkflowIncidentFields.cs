using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a workflow's field transformations for an incident
    /// </summary>
    public class RemoteWorkflowIncidentFields
    {
        public string FieldCaption;

        public string FieldName;

        public int FieldId;

        public int FieldStateId;

        /// <summary>
        /// Used for serialization.
        /// </summary>
        public RemoteWorkflowIncidentFields()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteWorkflowIncidentFields"/> class.
        /// </summary>
        /// <param name="workflowField">The workflow field.</param>
        internal RemoteWorkflowIncidentFields(WorkflowField workflowField)
        {
            // workflowField and its Field must be non-null. Caption and name come from Field,
            // while the id and state come from workflowField itself.
            this.FieldCaption = workflowField.Field.Caption;
            this.FieldId = workflowField.ArtifactFieldId;
            this.FieldName = workflowField.Field.Name;
            this.FieldStateId = workflowField.WorkflowFieldStateId;
        }
    }
}
