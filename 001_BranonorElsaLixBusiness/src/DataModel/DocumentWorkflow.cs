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

        public int DocumentWorkflowId { get; set; }
        public int ProjectTemplateId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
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

        public int WorkflowTransitionId { get; set; }
        public int DocumentWorkflowId { get; set; }
        public int InputDocumentStatusId { get; set; }
        public int OutputDocumentStatusId { get; set; }
        public string Name { get; set; }
        public bool IsExecuteByAuthor { get; set; }
        public bool IsExecuteByEditor { get; set; }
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

        public int WorkflowTransitionId { get; set; }
        public int ProjectRoleId { get; set; }
        public int WorkflowTransitionRoleTypeId { get; set; }

        /// <summary>The project role</summary>
        public ProjectRole Role { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a standard field in a status of a document workflow (TST_DOCUMENT_WORKFLOW_FIELD)
    /// </summary>
    public class DocumentWorkflowField : Entity
    {
        public int DocumentWorkflowId { get; set; }
        public int DocumentStatusId { get; set; }
        public int ArtifactFieldId { get; set; }
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The field</summary>
        public ArtifactField Field { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a custom property in a status of a document workflow (TST_DOCUMENT_WORKFLOW_CUSTOM_PROPERTY)
    /// </summary>
    public class DocumentWorkflowCustomProperty : Entity
    {
        public int DocumentWorkflowId { get; set; }
        public int DocumentStatusId { get; set; }
        public int CustomPropertyId { get; set; }
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The custom property</summary>
        public CustomProperty CustomProperty { get; set; }
    }
}
