using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A workflow of incidents (TST_WORKFLOW)
    /// </summary>
    public class Workflow : Entity
    {
        public Workflow()
        {
            Transitions = new TrackableCollection<WorkflowTransition>();
        }

        public int WorkflowId { get; set; }
        public int ProjectTemplateId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }

        /// <summary>The transitions of the workflow</summary>
        public TrackableCollection<WorkflowTransition> Transitions { get; set; }
    }

    /// <summary>
    /// A transition of an incident workflow from one incident status to another (TST_WORKFLOW_TRANSITION)
    /// </summary>
    public class WorkflowTransition : Entity
    {
        public WorkflowTransition()
        {
            TransitionRoles = new TrackableCollection<WorkflowTransitionRole>();
        }

        public int WorkflowTransitionId { get; set; }
        public int WorkflowId { get; set; }
        public int InputIncidentStatusId { get; set; }
        public int OutputIncidentStatusId { get; set; }
        public string Name { get; set; }
        public bool IsExecuteByDetector { get; set; }
        public bool IsExecuteByOwner { get; set; }
        public bool IsSignatureRequired { get; set; }

        /// <summary>The incident status the transition starts from</summary>
        public IncidentStatus InputStatus { get; set; }

        /// <summary>The incident status the transition leads to</summary>
        public IncidentStatus OutputStatus { get; set; }

        /// <summary>The project roles that can execute the transition or are notified of it</summary>
        public TrackableCollection<WorkflowTransitionRole> TransitionRoles { get; set; }
    }

    /// <summary>
    /// A project role that can execute an incident workflow transition or is notified of it (TST_WORKFLOW_TRANSITION_ROLE)
    /// </summary>
    public class WorkflowTransitionRole : Entity
    {
        /// <summary>
        /// What the role can do with the transition (TST_WORKFLOW_TRANSITION_ROLE_TYPE), numbered as the first
        /// commit's Workflow.WorkflowTransitionRoleType
        /// </summary>
        public enum WorkflowTransitionTransitionTypeEnum
        {
            Execute = 1,
            Notify = 2
        }

        public int WorkflowTransitionId { get; set; }
        public int ProjectRoleId { get; set; }
        public int WorkflowTransitionRoleTypeId { get; set; }

        /// <summary>The project role</summary>
        public ProjectRole Role { get; set; }
    }

    /// <summary>
    /// The state of a standard field in an incident status of a workflow (TST_WORKFLOW_FIELD)
    /// </summary>
    public class WorkflowField : Entity
    {
        /// <summary>
        /// The states of a field (TST_WORKFLOW_FIELD_STATE), numbered as the first commit's Workflow.WorkflowFieldStateType
        /// </summary>
        public enum WorkflowFieldStateEnum
        {
            Active = 1,
            Required = 2
        }

        public int WorkflowId { get; set; }
        public int IncidentStatusId { get; set; }
        public int ArtifactFieldId { get; set; }
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The field</summary>
        public ArtifactField Field { get; set; }
    }

    /// <summary>
    /// The state of a custom property in an incident status of a workflow (TST_WORKFLOW_CUSTOM_PROPERTY)
    /// </summary>
    public class WorkflowCustomProperty : Entity
    {
        public int WorkflowId { get; set; }
        public int IncidentStatusId { get; set; }
        public int CustomPropertyId { get; set; }
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The custom property</summary>
        public CustomProperty CustomProperty { get; set; }
    }

    /// <summary>
    /// A standard field of a type of artifact (TST_ARTIFACT_FIELD)
    /// </summary>
    public class ArtifactField : Entity
    {
        public int ArtifactFieldId { get; set; }
        public int ArtifactTypeId { get; set; }
        public int ArtifactFieldTypeId { get; set; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool IsActive { get; set; }
        public bool IsWorkflowConfig { get; set; }
    }

    /// <summary>
    /// A type of artifact (TST_ARTIFACT_TYPE), with the ids of Artifact.ArtifactTypeEnum
    /// </summary>
    public class ArtifactType : Entity
    {
        public int ArtifactTypeId { get; set; }
        public string Name { get; set; }
        public string Prefix { get; set; }
        public bool IsActive { get; set; }
    }
}
