using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Business.GlobalResources;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The workflows of incidents: per project template, their transitions between the incident statuses with the
    /// roles allowed on them, and the state of the fields and custom properties in each status
    /// </summary>
    public class WorkflowManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.WorkflowManager::";

        private static readonly WorkflowStore<Workflow, WorkflowTransition, WorkflowTransitionRole, WorkflowField, WorkflowCustomProperty> store =
            new WorkflowStore<Workflow, WorkflowTransition, WorkflowTransitionRole, WorkflowField, WorkflowCustomProperty>(CLASS_NAME, "TST_WORKFLOW", "WORKFLOW_ID", "INCIDENT_STATUS_ID", "IS_EXECUTE_BY_DETECTOR", "TST_INCIDENT_STATUS", "TST_INCIDENT_TYPE", "INCIDENT_TYPE_ID");

        /// <summary>
        /// Retrieves the transitions out of a status that a user may execute: by his project role, or as the
        /// detector or owner of the incident where the transition allows it
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The current status</param>
        /// <param name="projectRoleId">The user's role in the project</param>
        /// <param name="isDetector">Is the user the detector</param>
        /// <param name="isOwner">Is the user the owner</param>
        /// <returns>The transitions (into active statuses only)</returns>
        public List<WorkflowTransition> WorkflowTransition_RetrieveByInputStatus(int workflowId, int inputStatusId, int projectRoleId, bool isDetector, bool isOwner)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveByInputStatus";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<WorkflowTransition> transitions = store.RetrieveTransitionsByInputStatus(workflowId, inputStatusId, projectRoleId, isDetector, isOwner);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transitions;
        }


        /// <summary>
        /// Returns the default workflow of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <returns>The workflow</returns>
        public Workflow Workflow_GetDefault(int projectTemplateId)
        {
            const string METHOD_NAME = "Workflow_GetDefault";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            Workflow workflow = store.RetrieveWorkflowById(store.GetDefault(projectTemplateId), false, false);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflow;
        }

        /// <summary>
        /// Returns the workflow of a incident type (the default workflow of its template if it names none)
        /// </summary>
        /// <param name="incidentTypeId">The type</param>
        /// <returns>The id of the workflow</returns>
        public int Workflow_GetForIncidentType(int incidentTypeId)
        {
            const string METHOD_NAME = "Workflow_GetForIncidentType";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            int workflowId = store.GetForType(incidentTypeId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflowId;
        }

        /// <summary>
        /// Retrieves the state (active, required) of the custom properties in a status of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="incidentStatusId">The status</param>
        /// <returns>The custom property states with their custom properties</returns>
        public List<WorkflowCustomProperty> Workflow_RetrieveCustomPropertyStates(int workflowId, int incidentStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveCustomPropertyStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<WorkflowCustomProperty> states = store.RetrieveCustomPropertyStates(workflowId, incidentStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }

        /// <summary>
        /// Retrieves the state (active, required) of the fields in a status of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="incidentStatusId">The status</param>
        /// <returns>The field states with their fields</returns>
        public List<WorkflowField> Workflow_RetrieveFieldStates(int workflowId, int incidentStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveFieldStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<WorkflowField> states = store.RetrieveFieldStates(workflowId, incidentStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }
    }
}
