using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business.GlobalResources;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The business object of the workflows of documents (TST_DOCUMENT_WORKFLOW): their transitions between document
    /// statuses and the project roles that may execute them or are told of them
    /// </summary>
    public class DocumentWorkflowManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.DocumentWorkflowManager::";

        /// <summary>
        /// What a role does with a transition (TST_WORKFLOW_TRANSITION_ROLE_TYPE)
        /// </summary>
        public enum TransitionRoleTypeEnum
        {
            /// <summary>The role can execute the transition</summary>
            Execute = 1,
            /// <summary>The role is told when the transition is executed</summary>
            Notify = 2
        }

        private SortedList<string, string> activeFlags;

        /// <summary>
        /// Retrieves the document workflows of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="activeOnly">Only the active workflows</param>
        /// <returns>The workflows, by name</returns>
        public List<DocumentWorkflow> Workflow_Retrieve(int projectTemplateId, bool activeOnly)
        {
            return Query<DocumentWorkflow>("SELECT * FROM TST_DOCUMENT_WORKFLOW WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND (NOT @ActiveOnly OR IS_ACTIVE) ORDER BY NAME, DOCUMENT_WORKFLOW_ID",
                new { ProjectTemplateId = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>
        /// Retrieves a document workflow
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="includeTransitions">Should its transitions (with their statuses and roles) be loaded</param>
        /// <param name="activeOnly">Only an active workflow is returned</param>
        /// <returns>The workflow, null if there is no such (active) workflow</returns>
        public DocumentWorkflow Workflow_RetrieveById(int workflowId, bool includeTransitions = false, bool activeOnly = false)
        {
            const string METHOD_NAME = "Workflow_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            DocumentWorkflow workflow = QueryFirst<DocumentWorkflow>("SELECT * FROM TST_DOCUMENT_WORKFLOW WHERE DOCUMENT_WORKFLOW_ID = @Id AND (NOT @ActiveOnly OR IS_ACTIVE)",
                new { Id = workflowId, ActiveOnly = activeOnly });
            if (workflow != null && includeTransitions)
            {
                foreach (DocumentWorkflowTransition transition in Query<DocumentWorkflowTransition>(
                    "SELECT * FROM TST_DOCUMENT_WORKFLOW_TRANSITION WHERE DOCUMENT_WORKFLOW_ID = @Id ORDER BY INPUT_DOCUMENT_STATUS_ID, NAME, WORKFLOW_TRANSITION_ID", new { Id = workflowId }))
                {
                    LoadTransitionDetails(transition);
                    workflow.Transitions.Add(transition);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflow;
        }

        /// <summary>
        /// Retrieves a transition of a document workflow with its input and output statuses and its roles
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">No such transition in the workflow</exception>
        public DocumentWorkflowTransition WorkflowTransition_RetrieveById(int workflowId, int workflowTransitionId)
        {
            DocumentWorkflowTransition transition = QueryFirst<DocumentWorkflowTransition>(
                "SELECT * FROM TST_DOCUMENT_WORKFLOW_TRANSITION WHERE DOCUMENT_WORKFLOW_ID = @WorkflowId AND WORKFLOW_TRANSITION_ID = @Id",
                new { WorkflowId = workflowId, Id = workflowTransitionId });
            if (transition == null)
            {
                throw new ArtifactNotExistsException("Transition " + workflowTransitionId + " does not exist in document workflow " + workflowId);
            }
            LoadTransitionDetails(transition);
            return transition;
        }

        /// <summary>
        /// Saves a transition: its name and flags, the roles added to its TransitionRoles and the ones marked as deleted
        /// </summary>
        public void WorkflowTransition_Update(DocumentWorkflowTransition workflowTransition)
        {
            const string METHOD_NAME = "WorkflowTransition_Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(workflowTransition.Name))
            {
                throw new DataValidationException("The name of the transition is required");
            }
            if (Update(workflowTransition, "TST_DOCUMENT_WORKFLOW_TRANSITION", "WORKFLOW_TRANSITION_ID") == 0)
            {
                throw new ArtifactNotExistsException("Transition " + workflowTransition.WorkflowTransitionId + " does not exist");
            }

            foreach (DocumentWorkflowTransitionRole transitionRole in workflowTransition.TransitionRoles.ToList())
            {
                var key = new
                {
                    TransitionId = workflowTransition.WorkflowTransitionId,
                    RoleId = transitionRole.ProjectRoleId,
                    TypeId = transitionRole.WorkflowTransitionRoleTypeId
                };
                if (transitionRole.ChangeTracker.State == ObjectState.Deleted)
                {
                    Execute(@"DELETE FROM TST_DOCUMENT_WORKFLOW_TRANSITION_ROLE
                              WHERE WORKFLOW_TRANSITION_ID = @TransitionId AND PROJECT_ROLE_ID = @RoleId AND WORKFLOW_TRANSITION_ROLE_TYPE_ID = @TypeId", key);
                    workflowTransition.TransitionRoles.Remove(transitionRole);
                }
                else
                {
                    //A role added to the collection (new, or marked as added) is stored unless it already is
                    Execute(@"INSERT INTO TST_DOCUMENT_WORKFLOW_TRANSITION_ROLE (WORKFLOW_TRANSITION_ID, PROJECT_ROLE_ID, WORKFLOW_TRANSITION_ROLE_TYPE_ID)
                              VALUES (@TransitionId, @RoleId, @TypeId) ON CONFLICT DO NOTHING", key);
                    transitionRole.WorkflowTransitionId = workflowTransition.WorkflowTransitionId;
                    transitionRole.AcceptChanges();
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the values of a yes/no flag with their captions
        /// </summary>
        public SortedList<string, string> RetrieveFlagLookup()
        {
            if (activeFlags == null)
            {
                activeFlags = new SortedList<string, string>();
                activeFlags.Add("Y", General.Global_Yes);
                activeFlags.Add("N", General.Global_No);
            }
            return activeFlags;
        }

        /// <summary>Loads the statuses and roles of a transition</summary>
        private static void LoadTransitionDetails(DocumentWorkflowTransition transition)
        {
            transition.InputDocumentStatus = QueryFirst<DocumentStatus>("SELECT * FROM TST_DOCUMENT_STATUS WHERE DOCUMENT_STATUS_ID = @Id", new { Id = transition.InputDocumentStatusId });
            transition.OutputDocumentStatus = QueryFirst<DocumentStatus>("SELECT * FROM TST_DOCUMENT_STATUS WHERE DOCUMENT_STATUS_ID = @Id", new { Id = transition.OutputDocumentStatusId });
            foreach (DocumentWorkflowTransitionRole transitionRole in Query<DocumentWorkflowTransitionRole>(
                "SELECT * FROM TST_DOCUMENT_WORKFLOW_TRANSITION_ROLE WHERE WORKFLOW_TRANSITION_ID = @Id ORDER BY PROJECT_ROLE_ID, WORKFLOW_TRANSITION_ROLE_TYPE_ID",
                new { Id = transition.WorkflowTransitionId }))
            {
                transitionRole.Role = QueryFirst<ProjectRole>("SELECT * FROM TST_PROJECT_ROLE WHERE PROJECT_ROLE_ID = @Id", new { Id = transitionRole.ProjectRoleId });
                transition.TransitionRoles.Add(transitionRole);
            }
        }
    }
}
