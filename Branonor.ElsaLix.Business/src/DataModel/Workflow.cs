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

        /// <summary>Workflow id</summary>
        public int WorkflowId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is default</summary>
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

        /// <summary>Workflow transition id</summary>
        public int WorkflowTransitionId { get; set; }
        /// <summary>Workflow id</summary>
        public int WorkflowId { get; set; }
        /// <summary>Input incident status id</summary>
        public int InputIncidentStatusId { get; set; }
        /// <summary>Output incident status id</summary>
        public int OutputIncidentStatusId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is execute by detector</summary>
        public bool IsExecuteByDetector { get; set; }
        /// <summary>Is execute by owner</summary>
        public bool IsExecuteByOwner { get; set; }
        /// <summary>Is signature required</summary>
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

        /// <summary>Workflow id</summary>
        public int WorkflowId { get; set; }
        /// <summary>Incident status id</summary>
        public int IncidentStatusId { get; set; }
        /// <summary>Artifact field id</summary>
        public int ArtifactFieldId { get; set; }
        /// <summary>Workflow field state id</summary>
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The field</summary>
        public ArtifactField Field { get; set; }
    }

    /// <summary>
    /// The state of a custom property in an incident status of a workflow (TST_WORKFLOW_CUSTOM_PROPERTY)
    /// </summary>
    public class WorkflowCustomProperty : Entity
    {
        /// <summary>Workflow id</summary>
        public int WorkflowId { get; set; }
        /// <summary>Incident status id</summary>
        public int IncidentStatusId { get; set; }
        /// <summary>Custom property id</summary>
        public int CustomPropertyId { get; set; }
        /// <summary>Workflow field state id</summary>
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The custom property</summary>
        public CustomProperty CustomProperty { get; set; }
    }

    /// <summary>
    /// A standard field of a type of artifact (TST_ARTIFACT_FIELD)
    /// </summary>
    public class ArtifactField : Entity
    {
        /// <summary>Artifact field id</summary>
        public int ArtifactFieldId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Artifact field type id</summary>
        public int ArtifactFieldTypeId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Caption</summary>
        public string Caption { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is workflow config</summary>
        public bool IsWorkflowConfig { get; set; }
    }

    /// <summary>
    /// A type of artifact (TST_ARTIFACT_TYPE), with the ids of Artifact.ArtifactTypeEnum
    /// </summary>
    public class ArtifactType : Entity
    {
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Prefix</summary>
        public string Prefix { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
    }
}
