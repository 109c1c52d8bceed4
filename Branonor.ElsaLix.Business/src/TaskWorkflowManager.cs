using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Business.GlobalResources;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The workflows of tasks: per project template, their transitions between the task statuses with the
    /// roles allowed on them, and the state of the fields and custom properties in each status
    /// </summary>
    public class TaskWorkflowManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.TaskWorkflowManager::";

        private static readonly WorkflowStore<TaskWorkflow, TaskWorkflowTransition, TaskWorkflowTransitionRole, TaskWorkflowField, TaskWorkflowCustomProperty> store =
            new WorkflowStore<TaskWorkflow, TaskWorkflowTransition, TaskWorkflowTransitionRole, TaskWorkflowField, TaskWorkflowCustomProperty>(CLASS_NAME, "TST_TASK_WORKFLOW", "TASK_WORKFLOW_ID", "TASK_STATUS_ID", "IS_EXECUTE_BY_CREATOR", "TST_TASK_STATUS", "TST_TASK_TYPE", "TASK_TYPE_ID");

        /// <summary>
        /// Retrieves the values of a yes/no flag with their captions
        /// </summary>
        /// <returns>Y and N with their captions</returns>
        public SortedList<string, string> RetrieveFlagLookup()
        {
            SortedList<string, string> flags = new SortedList<string, string>();
            flags.Add("Y", General.Global_Yes);
            flags.Add("N", General.Global_No);
            return flags;
        }

        /// <summary>
        /// Deletes a transition with its roles
        /// </summary>
        /// <param name="workflowTransitionId">The transition</param>
        public void WorkflowTransition_Delete(int workflowTransitionId)
        {
            const string METHOD_NAME = "WorkflowTransition_Delete";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            store.DeleteTransition(workflowTransitionId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Inserts a transition between two statuses of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The status it leaves</param>
        /// <param name="outputStatusId">The status it leads to</param>
        /// <param name="name">Its name</param>
        /// <param name="isExecuteByCreator">May the creator execute it</param>
        /// <param name="isExecuteByOwner">May the owner execute it</param>
        /// <param name="executeProjectRoleIds">The project roles that may execute it (null for none)</param>
        /// <returns>The new transition</returns>
        public TaskWorkflowTransition WorkflowTransition_Insert(int workflowId, int inputStatusId, int outputStatusId, string name, bool isExecuteByCreator = false, bool isExecuteByOwner = false, List<int> executeProjectRoleIds = null)
        {
            const string METHOD_NAME = "WorkflowTransition_Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TaskWorkflowTransition transition = store.InsertTransition(workflowId, inputStatusId, outputStatusId, name, isExecuteByCreator, isExecuteByOwner, executeProjectRoleIds);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transition;
        }

        /// <summary>
        /// Retrieves a transition of a workflow with its roles
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="workflowTransitionId">The transition</param>
        /// <returns>The transition</returns>
        /// <exception cref="ArtifactNotExistsException">No such transition in the workflow</exception>
        public TaskWorkflowTransition WorkflowTransition_RetrieveById(int workflowId, int workflowTransitionId)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TaskWorkflowTransition transition = store.RetrieveTransitionById(workflowId, workflowTransitionId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transition;
        }

        /// <summary>
        /// Retrieves the transitions out of a status that a user may execute: by his project role, or as the
        /// creator or owner of the task where the transition allows it
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The current status</param>
        /// <param name="projectRoleId">The user's role in the project</param>
        /// <param name="isCreator">Is the user the creator</param>
        /// <param name="isOwner">Is the user the owner</param>
        /// <returns>The transitions (into active statuses only)</returns>
        public List<TaskWorkflowTransition> WorkflowTransition_RetrieveByInputStatus(int workflowId, int inputStatusId, int projectRoleId, bool isCreator, bool isOwner)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveByInputStatus";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TaskWorkflowTransition> transitions = store.RetrieveTransitionsByInputStatus(workflowId, inputStatusId, projectRoleId, isCreator, isOwner);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transitions;
        }


        /// <summary>
        /// Retrieves all the transitions out of a status (whoever may execute them)
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The status</param>
        /// <returns>The transitions with their roles</returns>
        public List<TaskWorkflowTransition> WorkflowTransition_RetrieveByInputStatus(int workflowId, int inputStatusId)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveByInputStatus";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TaskWorkflowTransition> transitions = store.RetrieveTransitionsByInputStatus(workflowId, inputStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transitions;
        }

        /// <summary>
        /// Updates a transition and its roles (roles added to TransitionRoles are inserted, those marked as
        /// deleted removed)
        /// </summary>
        /// <param name="workflowTransition">The transition</param>
        public void WorkflowTransition_Update(TaskWorkflowTransition workflowTransition)
        {
            const string METHOD_NAME = "WorkflowTransition_Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            store.UpdateTransition(workflowTransition);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Copies a workflow with its transitions, roles and field/custom property states; the copy is inactive
        /// and not default
        /// </summary>
        /// <param name="workflowId">The workflow to copy</param>
        /// <returns>The copy</returns>
        public TaskWorkflow Workflow_Copy(int workflowId)
        {
            const string METHOD_NAME = "Workflow_Copy";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TaskWorkflow workflow = store.CopyWorkflow(workflowId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflow;
        }

        /// <summary>
        /// Deletes a workflow with its transitions and states
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <exception cref="WorkflowInUseException">A task type uses it</exception>
        public void Workflow_Delete(int workflowId)
        {
            const string METHOD_NAME = "Workflow_Delete";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            store.DeleteWorkflow(workflowId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Returns the workflow of a task type (the default workflow of its template if it names none)
        /// </summary>
        /// <param name="taskTypeId">The type</param>
        /// <returns>The id of the workflow</returns>
        public int Workflow_GetForTaskType(int taskTypeId)
        {
            const string METHOD_NAME = "Workflow_GetForTaskType";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            int workflowId = store.GetForType(taskTypeId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflowId;
        }

        /// <summary>
        /// Inserts a workflow (without transitions) in a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="name">Its name</param>
        /// <param name="isDefault">Is it the default workflow (the others stop being it)</param>
        /// <param name="isActive">Is it active</param>
        /// <returns>The new workflow</returns>
        public TaskWorkflow Workflow_Insert(int projectTemplateId, string name, bool isDefault, bool isActive)
        {
            const string METHOD_NAME = "Workflow_Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TaskWorkflow workflow = store.InsertWorkflow(projectTemplateId, name, isDefault, isActive);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflow;
        }

        /// <summary>
        /// Retrieves the workflows of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="activeOnly">Only the active workflows</param>
        /// <returns>The workflows, by name</returns>
        public List<TaskWorkflow> Workflow_Retrieve(int projectTemplateId, bool activeOnly)
        {
            const string METHOD_NAME = "Workflow_Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TaskWorkflow> workflows = store.RetrieveWorkflows(projectTemplateId, activeOnly);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflows;
        }

        /// <summary>
        /// Retrieves a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="includeTransitions">Include its transitions (with their roles)</param>
        /// <param name="activeOnly">Only if the workflow is active</param>
        /// <returns>The workflow, null if there is no such (active) workflow</returns>
        public TaskWorkflow Workflow_RetrieveById(int workflowId, bool includeTransitions = false, bool activeOnly = false)
        {
            const string METHOD_NAME = "Workflow_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TaskWorkflow workflow = store.RetrieveWorkflowById(workflowId, includeTransitions, activeOnly);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflow;
        }

        /// <summary>
        /// Retrieves the state (active, required) of the custom properties in a status of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="taskStatusId">The status</param>
        /// <returns>The custom property states with their custom properties</returns>
        public List<TaskWorkflowCustomProperty> Workflow_RetrieveCustomPropertyStates(int workflowId, int taskStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveCustomPropertyStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TaskWorkflowCustomProperty> states = store.RetrieveCustomPropertyStates(workflowId, taskStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }

        /// <summary>
        /// Retrieves the state (active, required) of the fields in a status of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="taskStatusId">The status</param>
        /// <returns>The field states with their fields</returns>
        public List<TaskWorkflowField> Workflow_RetrieveFieldStates(int workflowId, int taskStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveFieldStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TaskWorkflowField> states = store.RetrieveFieldStates(workflowId, taskStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }

        /// <summary>
        /// Updates a workflow (name, default, active)
        /// </summary>
        /// <param name="workflow">The workflow</param>
        /// <exception cref="WorkflowMustBeActiveException">A default workflow is made inactive</exception>
        /// <exception cref="WorkflowInUseException">A workflow in use is made inactive</exception>
        public void Workflow_Update(TaskWorkflow workflow)
        {
            const string METHOD_NAME = "Workflow_Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            store.UpdateWorkflow(workflow);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }
    }
}
