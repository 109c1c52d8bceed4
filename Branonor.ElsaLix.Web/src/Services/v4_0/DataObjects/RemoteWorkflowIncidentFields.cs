using System;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents the workflow state of an incident system field
    /// </summary>
    public class RemoteWorkflowIncidentFields
    {
        /// <summary>
        /// The display caption of the field
        /// </summary>
        public string FieldCaption;

        /// <summary>
        /// The name of the field
        /// </summary>
        public string FieldName;

        /// <summary>
        /// The id of the field
        /// </summary>
        public int FieldId;

        /// <summary>
        /// The workflow state of the field (inactive, required, hidden)
        /// </summary>
        public int FieldStateId;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteWorkflowIncidentFields()
        {
        }

        /// <summary>
        /// Constructor for use when being returned by service calls
        /// </summary>
        /// <param name="workflowField">The workflow field state being converted into a Remote version</param>
        internal RemoteWorkflowIncidentFields(WorkflowField workflowField)
        {
            this.FieldCaption = workflowField.Field.Caption;
            this.FieldId = workflowField.ArtifactFieldId;
            this.FieldName = workflowField.Field.Name;
            this.FieldStateId = workflowField.WorkflowFieldStateId;
        }
    }
}
