using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Business.GlobalResources;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The workflows of risks: per project template, their transitions between the risk statuses with the
    /// roles allowed on them, and the state of the fields and custom properties in each status
    /// </summary>
    public class RiskWorkflowManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.RiskWorkflowManager::";

        private static readonly WorkflowStore<RiskWorkflow, RiskWorkflowTransition, RiskWorkflowTransitionRole, RiskWorkflowField, RiskWorkflowCustomProperty> store =
            new WorkflowStore<RiskWorkflow, RiskWorkflowTransition, RiskWorkflowTransitionRole, RiskWorkflowField, RiskWorkflowCustomProperty>(CLASS_NAME, "TST_RISK_WORKFLOW", "RISK_WORKFLOW_ID", "RISK_STATUS_ID", "IS_EXECUTE_BY_CREATOR", "TST_RISK_STATUS", null, null);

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
        public RiskWorkflowTransition WorkflowTransition_Insert(int workflowId, int inputStatusId, int outputStatusId, string name, bool isExecuteByCreator = false, bool isExecuteByOwner = false, List<int> executeProjectRoleIds = null)
        {
            const string METHOD_NAME = "WorkflowTransition_Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            RiskWorkflowTransition transition = store.InsertTransition(workflowId, inputStatusId, outputStatusId, name, isExecuteByCreator, isExecuteByOwner, executeProjectRoleIds);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transition;
        }

        /// <summary>
        /// Retrieves all the transitions out of a status (whoever may execute them)
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The status</param>
        /// <returns>The transitions with their roles</returns>
        public List<RiskWorkflowTransition> WorkflowTransition_RetrieveByInputStatus(int workflowId, int inputStatusId)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveByInputStatus";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<RiskWorkflowTransition> transitions = store.RetrieveTransitionsByInputStatus(workflowId, inputStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transitions;
        }

        /// <summary>
        /// Retrieves the workflows of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="activeOnly">Only the active workflows</param>
        /// <returns>The workflows, by name</returns>
        public List<RiskWorkflow> Workflow_Retrieve(int projectTemplateId, bool activeOnly)
        {
            const string METHOD_NAME = "Workflow_Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<RiskWorkflow> workflows = store.RetrieveWorkflows(projectTemplateId, activeOnly);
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
        public RiskWorkflow Workflow_RetrieveById(int workflowId, bool includeTransitions = false, bool activeOnly = false)
        {
            const string METHOD_NAME = "Workflow_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            RiskWorkflow workflow = store.RetrieveWorkflowById(workflowId, includeTransitions, activeOnly);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflow;
        }
    }
}
