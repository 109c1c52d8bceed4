using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A workflow of test cases (TST_TEST_CASE_WORKFLOW)
    /// </summary>
    public class TestCaseWorkflow : Entity
    {
        public TestCaseWorkflow()
        {
            Transitions = new TrackableCollection<TestCaseWorkflowTransition>();
        }

        public int TestCaseWorkflowId { get; set; }
        public int ProjectTemplateId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }

        /// <summary>The transitions of the workflow</summary>
        public TrackableCollection<TestCaseWorkflowTransition> Transitions { get; set; }
    }

    /// <summary>
    /// A transition of a test case workflow from one status to another (TST_TEST_CASE_WORKFLOW_TRANSITION)
    /// </summary>
    public class TestCaseWorkflowTransition : Entity
    {
        public TestCaseWorkflowTransition()
        {
            TransitionRoles = new TrackableCollection<TestCaseWorkflowTransitionRole>();
        }

        public int WorkflowTransitionId { get; set; }
        public int TestCaseWorkflowId { get; set; }
        public int InputTestCaseStatusId { get; set; }
        public int OutputTestCaseStatusId { get; set; }
        public string Name { get; set; }
        public bool IsExecuteByCreator { get; set; }
        public bool IsExecuteByOwner { get; set; }
        public bool IsSignatureRequired { get; set; }

        /// <summary>The project roles that can execute the transition or are notified of it</summary>
        public TrackableCollection<TestCaseWorkflowTransitionRole> TransitionRoles { get; set; }
    }

    /// <summary>
    /// A project role that can execute a test case workflow transition or is notified of it (TST_TEST_CASE_WORKFLOW_TRANSITION_ROLE)
    /// </summary>
    public class TestCaseWorkflowTransitionRole : Entity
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
    /// The state (active, required) of a standard field in a status of a test case workflow (TST_TEST_CASE_WORKFLOW_FIELD)
    /// </summary>
    public class TestCaseWorkflowField : Entity
    {
        public int TestCaseWorkflowId { get; set; }
        public int TestCaseStatusId { get; set; }
        public int ArtifactFieldId { get; set; }
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The field</summary>
        public ArtifactField Field { get; set; }
    }

    /// <summary>
    /// The state (active, required) of a custom property in a status of a test case workflow (TST_TEST_CASE_WORKFLOW_CUSTOM_PROPERTY)
    /// </summary>
    public class TestCaseWorkflowCustomProperty : Entity
    {
        public int TestCaseWorkflowId { get; set; }
        public int TestCaseStatusId { get; set; }
        public int CustomPropertyId { get; set; }
        public int WorkflowFieldStateId { get; set; }

        /// <summary>The custom property</summary>
        public CustomProperty CustomProperty { get; set; }
    }
}
