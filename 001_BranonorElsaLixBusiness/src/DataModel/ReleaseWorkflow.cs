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

        public int ReleaseWorkflowId { get; set; }
        public int ProjectTemplateId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }

        /// <summary>The transitions of the workflow</summary>
        public TrackableCollection<ReleaseWorkflowTransition> Transitions { get; set; }
    }

    /// <summary>
    /// A transition of a release workflow from one status to another (TST_RELEASE_WORKFLOW_TRANSITION)
    /// </summary>
    public partial class ReleaseWorkflowTransition : Entity
    {
        public ReleaseWorkflowTransition()
        {
            TransitionRoles = new TrackableCollection<ReleaseWorkflowTransitionRole>();
        }

        public int WorkflowTransitionId { get; set; }
        public int ReleaseWorkflowId { get; set; }
        public int InputReleaseStatusId { get; set; }
        public int OutputReleaseStatusId { get; set; }
        public string Name { get; set; }
        public bool IsExecuteByCreator { get; set; }
        public bool IsExecuteByOwner { get; set; }
        public bool IsSignatureRequired { get; set; }

        /// <summary>The project roles that can execute the transition or are notified of it</summary>
        public TrackableCollection<ReleaseWorkflowTransitionRole> TransitionRoles { get; set; }
        /// <summary>The status the transition leaves</summary>
        public ReleaseStatus InputReleaseStatus { get; set; }

        /// <summary>The status the transition leads to</summary>
        public ReleaseStatus OutputReleaseStatus { get; set; }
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

        public int WorkflowTransitionId { get; set; }
        public int ProjectRoleId { get; set; }
        public int WorkflowTransitionRoleTypeId { get; set; }

        /// <summary>The project role</summary>
        public ProjectRole Role { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a standard field in a status of a release workflow (TST_RELEASE_WORKFLOW_FIELD)
    /// </summary>
    public class ReleaseWorkflowField : Entity
    {
        public int ReleaseWorkflowId { get; set; }
        public int ReleaseStatusId { get; set; }
        public int ArtifactFieldId { get; set; }
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The field</summary>
        public ArtifactField Field { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a custom property in a status of a release workflow (TST_RELEASE_WORKFLOW_CUSTOM_PROPERTY)
    /// </summary>
    public class ReleaseWorkflowCustomProperty : Entity
    {
        public int ReleaseWorkflowId { get; set; }
        public int ReleaseStatusId { get; set; }
        public int CustomPropertyId { get; set; }
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The custom property</summary>
        public CustomProperty CustomProperty { get; set; }
    }
}
