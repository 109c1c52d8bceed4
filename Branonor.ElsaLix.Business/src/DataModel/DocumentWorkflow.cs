using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A workflow of documents (TST_DOCUMENT_WORKFLOW)
    /// </summary>
    public class DocumentWorkflow : Entity
    {
        public DocumentWorkflow()
        {
            Transitions = new TrackableCollection<DocumentWorkflowTransition>();
        }

        /// <summary>Document workflow id</summary>
        public int DocumentWorkflowId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is default</summary>
        public bool IsDefault { get; set; }

        /// <summary>The transitions of the workflow</summary>
        public TrackableCollection<DocumentWorkflowTransition> Transitions { get; set; }
    }

    /// <summary>
    /// A transition of a document workflow from one status to another (TST_DOCUMENT_WORKFLOW_TRANSITION)
    /// </summary>
    public class DocumentWorkflowTransition : Entity
    {
        public DocumentWorkflowTransition()
        {
            TransitionRoles = new TrackableCollection<DocumentWorkflowTransitionRole>();
        }

        /// <summary>Workflow transition id</summary>
        public int WorkflowTransitionId { get; set; }
        /// <summary>Document workflow id</summary>
        public int DocumentWorkflowId { get; set; }
        /// <summary>Input document status id</summary>
        public int InputDocumentStatusId { get; set; }
        /// <summary>Output document status id</summary>
        public int OutputDocumentStatusId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is execute by author</summary>
        public bool IsExecuteByAuthor { get; set; }
        /// <summary>Is execute by editor</summary>
        public bool IsExecuteByEditor { get; set; }
        /// <summary>Is signature required</summary>
        public bool IsSignatureRequired { get; set; }

        /// <summary>The status the transition starts from</summary>
        public DocumentStatus InputDocumentStatus { get; set; }

        /// <summary>The status the transition leads to</summary>
        public DocumentStatus OutputDocumentStatus { get; set; }

        /// <summary>The project roles that can execute the transition or are notified of it</summary>
        public TrackableCollection<DocumentWorkflowTransitionRole> TransitionRoles { get; set; }
    }

    /// <summary>
    /// A project role that can execute a document workflow transition or is notified of it (TST_DOCUMENT_WORKFLOW_TRANSITION_ROLE)
    /// </summary>
    public class DocumentWorkflowTransitionRole : Entity
    {
        /// <summary>
        /// What the role can do with the transition (TST_WORKFLOW_TRANSITION_ROLE_TYPE), numbered as the first
        /// commit's Workflow.WorkflowTransitionRoleType (Execute = 1, Notify = 2)
        /// </summary>
        public enum WorkflowTransitionRoleTypeEnum
        {
            CanExecute = 1,
            CanBeNotified = 2
        }

        /// <summary>Workflow transition id</summary>
        public int WorkflowTransitionId { get; set; }
        /// <summary>Project role id</summary>
        public int ProjectRoleId { get; set; }
        /// <summary>Workflow transition role type id</summary>
        public int WorkflowTransitionRoleTypeId { get; set; }

        /// <summary>The project role</summary>
        public ProjectRole Role { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a standard field in a status of a document workflow (TST_DOCUMENT_WORKFLOW_FIELD)
    /// </summary>
    public class DocumentWorkflowField : Entity
    {
        /// <summary>Document workflow id</summary>
        public int DocumentWorkflowId { get; set; }
        /// <summary>Document status id</summary>
        public int DocumentStatusId { get; set; }
        /// <summary>Artifact field id</summary>
        public int ArtifactFieldId { get; set; }
        /// <summary>Workflow field state id</summary>
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The field</summary>
        public ArtifactField Field { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a custom property in a status of a document workflow (TST_DOCUMENT_WORKFLOW_CUSTOM_PROPERTY)
    /// </summary>
    public class DocumentWorkflowCustomProperty : Entity
    {
        /// <summary>Document workflow id</summary>
        public int DocumentWorkflowId { get; set; }
        /// <summary>Document status id</summary>
        public int DocumentStatusId { get; set; }
        /// <summary>Custom property id</summary>
        public int CustomPropertyId { get; set; }
        /// <summary>Workflow field state id</summary>
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The custom property</summary>
        public CustomProperty CustomProperty { get; set; }
    }
}
