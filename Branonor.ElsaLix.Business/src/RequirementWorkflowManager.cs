using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Business.GlobalResources;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The workflows of requirements: per project template, their transitions between the requirement statuses with the
    /// roles allowed on them, and the state of the fields and custom properties in each status
    /// </summary>
    public class RequirementWorkflowManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.RequirementWorkflowManager::";

        private static readonly WorkflowStore<RequirementWorkflow, RequirementWorkflowTransition, RequirementWorkflowTransitionRole, RequirementWorkflowField, RequirementWorkflowCustomProperty> store =
            new WorkflowStore<RequirementWorkflow, RequirementWorkflowTransition, RequirementWorkflowTransitionRole, RequirementWorkflowField, RequirementWorkflowCustomProperty>(CLASS_NAME, "TST_REQUIREMENT_WORKFLOW", "REQUIREMENT_WORKFLOW_ID", "REQUIREMENT_STATUS_ID", "IS_EXECUTE_BY_CREATOR", "TST_REQUIREMENT_STATUS", "TST_REQUIREMENT_TYPE", "REQUIREMENT_TYPE_ID");

        /// <summary>
        /// Retrieves the transitions out of a status that a user may execute: by his project role, or as the
        /// creator or owner of the requirement where the transition allows it
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The current status</param>
        /// <param name="projectRoleId">The user's role in the project</param>
        /// <param name="isCreator">Is the user the creator</param>
        /// <param name="isOwner">Is the user the owner</param>
        /// <returns>The transitions (into active statuses only)</returns>
        public List<RequirementWorkflowTransition> WorkflowTransition_RetrieveByInputStatus(int workflowId, int inputStatusId, int projectRoleId, bool isCreator, bool isOwner)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveByInputStatus";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<RequirementWorkflowTransition> transitions = store.RetrieveTransitionsByInputStatus(workflowId, inputStatusId, projectRoleId, isCreator, isOwner);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transitions;
        }


        /// <summary>
        /// Returns the workflow of a requirement type (the default workflow of its template if it names none)
        /// </summary>
        /// <param name="requirementTypeId">The type</param>
        /// <returns>The id of the workflow</returns>
        public int Workflow_GetForRequirementType(int requirementTypeId)
        {
            const string METHOD_NAME = "Workflow_GetForRequirementType";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            int workflowId = store.GetForType(requirementTypeId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflowId;
        }

        /// <summary>
        /// Retrieves the state (active, required) of the custom properties in a status of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="requirementStatusId">The status</param>
        /// <returns>The custom property states with their custom properties</returns>
        public List<RequirementWorkflowCustomProperty> Workflow_RetrieveCustomPropertyStates(int workflowId, int requirementStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveCustomPropertyStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<RequirementWorkflowCustomProperty> states = store.RetrieveCustomPropertyStates(workflowId, requirementStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }

        /// <summary>
        /// Retrieves the state (active, required) of the fields in a status of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="requirementStatusId">The status</param>
        /// <returns>The field states with their fields</returns>
        public List<RequirementWorkflowField> Workflow_RetrieveFieldStates(int workflowId, int requirementStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveFieldStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<RequirementWorkflowField> states = store.RetrieveFieldStates(workflowId, requirementStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }
    }
}
