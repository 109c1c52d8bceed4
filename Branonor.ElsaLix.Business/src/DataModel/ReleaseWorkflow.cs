using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A workflow of releases (TST_RELEASE_WORKFLOW)
    /// </summary>
    public class ReleaseWorkflow : Entity
    {
        public ReleaseWorkflow()
        {
            Transitions = new TrackableCollection<ReleaseWorkflowTransition>();
        }

        /// <summary>Release workflow id</summary>
        public int ReleaseWorkflowId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is default</summary>
        public bool IsDefault { get; set; }

        /// <summary>The transitions of the workflow</summary>
        public TrackableCollection<ReleaseWorkflowTransition> Transitions { get; set; }
    }

    /// <summary>
    /// A transition of a release workflow from one status to another (TST_RELEASE_WORKFLOW_TRANSITION)
    /// </summary>
    public class ReleaseWorkflowTransition : Entity
    {
        public ReleaseWorkflowTransition()
        {
            TransitionRoles = new TrackableCollection<ReleaseWorkflowTransitionRole>();
        }

        /// <summary>Workflow transition id</summary>
        public int WorkflowTransitionId { get; set; }
        /// <summary>Release workflow id</summary>
        public int ReleaseWorkflowId { get; set; }
        /// <summary>Input release status id</summary>
        public int InputReleaseStatusId { get; set; }
        /// <summary>Output release status id</summary>
        public int OutputReleaseStatusId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is execute by creator</summary>
        public bool IsExecuteByCreator { get; set; }
        /// <summary>Is execute by owner</summary>
        public bool IsExecuteByOwner { get; set; }
        /// <summary>Is signature required</summary>
        public bool IsSignatureRequired { get; set; }

        /// <summary>The status the transition starts from</summary>
        public ReleaseStatus InputReleaseStatus { get; set; }

        /// <summary>The status the transition leads to</summary>
        public ReleaseStatus OutputReleaseStatus { get; set; }

        /// <summary>The project roles that can execute the transition or are notified of it</summary>
        public TrackableCollection<ReleaseWorkflowTransitionRole> TransitionRoles { get; set; }
    }

    /// <summary>
    /// A project role that can execute a release workflow transition or is notified of it (TST_RELEASE_WORKFLOW_TRANSITION_ROLE)
    /// </summary>
    public class ReleaseWorkflowTransitionRole : Entity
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
    /// The state (active, required) of a standard field in a status of a release workflow (TST_RELEASE_WORKFLOW_FIELD)
    /// </summary>
    public class ReleaseWorkflowField : Entity
    {
        /// <summary>Release workflow id</summary>
        public int ReleaseWorkflowId { get; set; }
        /// <summary>Release status id</summary>
        public int ReleaseStatusId { get; set; }
        /// <summary>Artifact field id</summary>
        public int ArtifactFieldId { get; set; }
        /// <summary>Workflow field state id</summary>
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The field</summary>
        public ArtifactField Field { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a custom property in a status of a release workflow (TST_RELEASE_WORKFLOW_CUSTOM_PROPERTY)
    /// </summary>
    public class ReleaseWorkflowCustomProperty : Entity
    {
        /// <summary>Release workflow id</summary>
        public int ReleaseWorkflowId { get; set; }
        /// <summary>Release status id</summary>
        public int ReleaseStatusId { get; set; }
        /// <summary>Custom property id</summary>
        public int CustomPropertyId { get; set; }
        /// <summary>Workflow field state id</summary>
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The custom property</summary>
        public CustomProperty CustomProperty { get; set; }
    }
}
