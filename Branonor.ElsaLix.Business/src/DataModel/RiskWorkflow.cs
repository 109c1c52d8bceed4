using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A workflow of risks (TST_RISK_WORKFLOW)
    /// </summary>
    public class RiskWorkflow : Entity
    {
        public RiskWorkflow()
        {
            Transitions = new TrackableCollection<RiskWorkflowTransition>();
        }

        /// <summary>Risk workflow id</summary>
        public int RiskWorkflowId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is default</summary>
        public bool IsDefault { get; set; }

        /// <summary>The transitions of the workflow</summary>
        public TrackableCollection<RiskWorkflowTransition> Transitions { get; set; }
    }

    /// <summary>
    /// A transition of a risk workflow from one status to another (TST_RISK_WORKFLOW_TRANSITION)
    /// </summary>
    public class RiskWorkflowTransition : Entity
    {
        public RiskWorkflowTransition()
        {
            TransitionRoles = new TrackableCollection<RiskWorkflowTransitionRole>();
        }

        /// <summary>Workflow transition id</summary>
        public int WorkflowTransitionId { get; set; }
        /// <summary>Risk workflow id</summary>
        public int RiskWorkflowId { get; set; }
        /// <summary>Input risk status id</summary>
        public int InputRiskStatusId { get; set; }
        /// <summary>Output risk status id</summary>
        public int OutputRiskStatusId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is execute by creator</summary>
        public bool IsExecuteByCreator { get; set; }
        /// <summary>Is execute by owner</summary>
        public bool IsExecuteByOwner { get; set; }
        /// <summary>Is signature required</summary>
        public bool IsSignatureRequired { get; set; }

        /// <summary>The project roles that can execute the transition or are notified of it</summary>
        public TrackableCollection<RiskWorkflowTransitionRole> TransitionRoles { get; set; }
    }

    /// <summary>
    /// A project role that can execute a risk workflow transition or is notified of it (TST_RISK_WORKFLOW_TRANSITION_ROLE)
    /// </summary>
    public class RiskWorkflowTransitionRole : Entity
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
    /// The state (active, required) of a standard field in a status of a risk workflow (TST_RISK_WORKFLOW_FIELD)
    /// </summary>
    public class RiskWorkflowField : Entity
    {
        /// <summary>Risk workflow id</summary>
        public int RiskWorkflowId { get; set; }
        /// <summary>Risk status id</summary>
        public int RiskStatusId { get; set; }
        /// <summary>Artifact field id</summary>
        public int ArtifactFieldId { get; set; }
        /// <summary>Workflow field state id</summary>
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The field</summary>
        public ArtifactField Field { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a custom property in a status of a risk workflow (TST_RISK_WORKFLOW_CUSTOM_PROPERTY)
    /// </summary>
    public class RiskWorkflowCustomProperty : Entity
    {
        /// <summary>Risk workflow id</summary>
        public int RiskWorkflowId { get; set; }
        /// <summary>Risk status id</summary>
        public int RiskStatusId { get; set; }
        /// <summary>Custom property id</summary>
        public int CustomPropertyId { get; set; }
        /// <summary>Workflow field state id</summary>
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The custom property</summary>
        public CustomProperty CustomProperty { get; set; }
    }
}
