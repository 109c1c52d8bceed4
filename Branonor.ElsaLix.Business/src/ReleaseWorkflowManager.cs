using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Business.GlobalResources;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The workflows of releases: per project template, their transitions between the release statuses with the
    /// roles allowed on them, and the state of the fields and custom properties in each status
    /// </summary>
    public class ReleaseWorkflowManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ReleaseWorkflowManager::";

        private static readonly WorkflowStore<ReleaseWorkflow, ReleaseWorkflowTransition, ReleaseWorkflowTransitionRole, ReleaseWorkflowField, ReleaseWorkflowCustomProperty> store =
            new WorkflowStore<ReleaseWorkflow, ReleaseWorkflowTransition, ReleaseWorkflowTransitionRole, ReleaseWorkflowField, ReleaseWorkflowCustomProperty>(CLASS_NAME, "TST_RELEASE_WORKFLOW", "RELEASE_WORKFLOW_ID", "RELEASE_STATUS_ID", "IS_EXECUTE_BY_CREATOR", "TST_RELEASE_STATUS", null, null);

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
        public ReleaseWorkflowTransition WorkflowTransition_Insert(int workflowId, int inputStatusId, int outputStatusId, string name, bool isExecuteByCreator = false, bool isExecuteByOwner = false, List<int> executeProjectRoleIds = null)
        {
            const string METHOD_NAME = "WorkflowTransition_Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            ReleaseWorkflowTransition transition = store.InsertTransition(workflowId, inputStatusId, outputStatusId, name, isExecuteByCreator, isExecuteByOwner, executeProjectRoleIds);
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
        public ReleaseWorkflowTransition WorkflowTransition_RetrieveById(int workflowId, int workflowTransitionId)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            ReleaseWorkflowTransition transition = store.RetrieveTransitionById(workflowId, workflowTransitionId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transition;
        }

        /// <summary>
        /// Retrieves the transitions out of a status that a user may execute: by his project role, or as the
        /// creator or owner of the release where the transition allows it
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The current status</param>
        /// <param name="projectRoleId">The user's role in the project</param>
        /// <param name="isCreator">Is the user the creator</param>
        /// <param name="isOwner">Is the user the owner</param>
        /// <returns>The transitions (into active statuses only)</returns>
        public List<ReleaseWorkflowTransition> WorkflowTransition_RetrieveByInputStatus(int workflowId, int inputStatusId, int projectRoleId, bool isCreator, bool isOwner)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveByInputStatus";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<ReleaseWorkflowTransition> transitions = store.RetrieveTransitionsByInputStatus(workflowId, inputStatusId, projectRoleId, isCreator, isOwner);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transitions;
        }


        /// <summary>
        /// Retrieves all the transitions out of a status (whoever may execute them)
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The status</param>
        /// <returns>The transitions with their roles</returns>
        public List<ReleaseWorkflowTransition> WorkflowTransition_RetrieveByInputStatus(int workflowId, int inputStatusId)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveByInputStatus";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<ReleaseWorkflowTransition> transitions = store.RetrieveTransitionsByInputStatus(workflowId, inputStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transitions;
        }

        /// <summary>
        /// Updates a transition and its roles (roles added to TransitionRoles are inserted, those marked as
        /// deleted removed)
        /// </summary>
        /// <param name="workflowTransition">The transition</param>
        public void WorkflowTransition_Update(ReleaseWorkflowTransition workflowTransition)
        {
            const string METHOD_NAME = "WorkflowTransition_Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            store.UpdateTransition(workflowTransition);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Returns the workflow of a release type in a project template. The release types are shared by all the
        /// templates and name no workflow, so it is the template's default release workflow.
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="releaseTypeId">The release type</param>
        /// <returns>The id of the workflow</returns>
        public int Workflow_GetForReleaseType(int projectTemplateId, int releaseTypeId)
        {
            const string METHOD_NAME = "Workflow_GetForReleaseType";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (Scalar<long>("SELECT COUNT(*) FROM TST_RELEASE_TYPE WHERE RELEASE_TYPE_ID = @ReleaseTypeId", new { ReleaseTypeId = releaseTypeId }) == 0)
            {
                throw new ArtifactNotExistsException("Release type " + releaseTypeId + " does not exist");
            }
            int workflowId = store.GetDefault(projectTemplateId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflowId;
        }

        /// <summary>
        /// Retrieves the workflows of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="activeOnly">Only the active workflows</param>
        /// <returns>The workflows, by name</returns>
        public List<ReleaseWorkflow> Workflow_Retrieve(int projectTemplateId, bool activeOnly)
        {
            const string METHOD_NAME = "Workflow_Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<ReleaseWorkflow> workflows = store.RetrieveWorkflows(projectTemplateId, activeOnly);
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
        public ReleaseWorkflow Workflow_RetrieveById(int workflowId, bool includeTransitions = false, bool activeOnly = false)
        {
            const string METHOD_NAME = "Workflow_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            ReleaseWorkflow workflow = store.RetrieveWorkflowById(workflowId, includeTransitions, activeOnly);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflow;
        }

        /// <summary>
        /// Retrieves the state (active, required) of the custom properties in a status of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="releaseStatusId">The status</param>
        /// <returns>The custom property states with their custom properties</returns>
        public List<ReleaseWorkflowCustomProperty> Workflow_RetrieveCustomPropertyStates(int workflowId, int releaseStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveCustomPropertyStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<ReleaseWorkflowCustomProperty> states = store.RetrieveCustomPropertyStates(workflowId, releaseStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }

        /// <summary>
        /// Retrieves the state (active, required) of the fields in a status of a workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="releaseStatusId">The status</param>
        /// <returns>The field states with their fields</returns>
        public List<ReleaseWorkflowField> Workflow_RetrieveFieldStates(int workflowId, int releaseStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveFieldStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<ReleaseWorkflowField> states = store.RetrieveFieldStates(workflowId, releaseStatusId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }
    }
}
