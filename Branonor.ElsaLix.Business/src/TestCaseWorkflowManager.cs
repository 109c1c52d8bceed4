using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The workflows of test cases: per project template, their transitions between the test case statuses with the
    /// roles allowed on them, and the state of the fields and custom properties in each status
    /// </summary>
    public class TestCaseWorkflowManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.TestCaseWorkflowManager::";

        /// <summary>
        /// Returns the workflow of a test case type (the default workflow of its template if it names none)
        /// </summary>
        /// <param name="testCaseTypeId">The type</param>
        /// <returns>The id of the workflow</returns>
        /// <exception cref="ArtifactNotExistsException">No such type, or its template has no workflow</exception>
        public int Workflow_GetForTestCaseType(int testCaseTypeId)
        {
            const string METHOD_NAME = "Workflow_GetForTestCaseType";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<int> workflowIds = QueryValues<int>(
                "SELECT COALESCE(TYP.WORKFLOW_ID, (SELECT WKF.TEST_CASE_WORKFLOW_ID FROM TST_TEST_CASE_WORKFLOW WKF WHERE WKF.PROJECT_TEMPLATE_ID = TYP.PROJECT_TEMPLATE_ID "
                + "ORDER BY WKF.IS_DEFAULT DESC, WKF.TEST_CASE_WORKFLOW_ID LIMIT 1)) FROM TST_TEST_CASE_TYPE TYP WHERE TYP.TEST_CASE_TYPE_ID = @Id",
                new { Id = testCaseTypeId });
            if (workflowIds.Count == 0 || workflowIds[0] == 0)
            {
                throw new ArtifactNotExistsException("Test case type " + testCaseTypeId + " has no workflow.");
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return workflowIds[0];
        }

        /// <summary>
        /// Retrieves the transitions out of a status that a user may execute: by his project role, or as the
        /// creator or owner of the test case where the transition allows it
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputStatusId">The current status</param>
        /// <param name="projectRoleId">The user's role in the project</param>
        /// <param name="isCreator">Is the user the author</param>
        /// <param name="isOwner">Is the user the owner</param>
        /// <returns>The transitions, with their roles</returns>
        public List<TestCaseWorkflowTransition> WorkflowTransition_RetrieveByInputStatus(int workflowId, int inputStatusId, int projectRoleId, bool isCreator, bool isOwner)
        {
            const string METHOD_NAME = "WorkflowTransition_RetrieveByInputStatus";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TestCaseWorkflowTransition> transitions = Query<TestCaseWorkflowTransition>(
                "SELECT TRN.* FROM TST_TEST_CASE_WORKFLOW_TRANSITION TRN WHERE TRN.TEST_CASE_WORKFLOW_ID = @WorkflowId AND TRN.INPUT_TEST_CASE_STATUS_ID = @InputStatusId "
                + "AND ((TRN.IS_EXECUTE_BY_CREATOR AND @IsCreator) OR (TRN.IS_EXECUTE_BY_OWNER AND @IsOwner) OR EXISTS (SELECT 1 FROM TST_TEST_CASE_WORKFLOW_TRANSITION_ROLE ROL "
                + "WHERE ROL.WORKFLOW_TRANSITION_ID = TRN.WORKFLOW_TRANSITION_ID AND ROL.PROJECT_ROLE_ID = @ProjectRoleId AND ROL.WORKFLOW_TRANSITION_ROLE_TYPE_ID = @CanExecute)) "
                + "ORDER BY TRN.NAME, TRN.WORKFLOW_TRANSITION_ID",
                new { WorkflowId = workflowId, InputStatusId = inputStatusId, IsCreator = isCreator, IsOwner = isOwner, ProjectRoleId = projectRoleId, CanExecute = (int)TestCaseWorkflowTransitionRole.WorkflowTransitionRoleTypeEnum.CanExecute });
            foreach (TestCaseWorkflowTransition transition in transitions)
            {
                foreach (TestCaseWorkflowTransitionRole role in Query<TestCaseWorkflowTransitionRole>(
                    "SELECT * FROM TST_TEST_CASE_WORKFLOW_TRANSITION_ROLE WHERE WORKFLOW_TRANSITION_ID = @Id ORDER BY PROJECT_ROLE_ID", new { Id = transition.WorkflowTransitionId }))
                {
                    transition.TransitionRoles.Add(role);
                }
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return transitions;
        }

        /// <summary>Retrieves the state (active, required, ...) of the fields in a status of a workflow</summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="testCaseStatusId">The status</param>
        /// <returns>The field states with their fields</returns>
        public List<TestCaseWorkflowField> Workflow_RetrieveFieldStates(int workflowId, int testCaseStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveFieldStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TestCaseWorkflowField> states = Query<TestCaseWorkflowField>(
                "SELECT * FROM TST_TEST_CASE_WORKFLOW_FIELD WHERE TEST_CASE_WORKFLOW_ID = @WorkflowId AND TEST_CASE_STATUS_ID = @StatusId ORDER BY ARTIFACT_FIELD_ID, WORKFLOW_FIELD_STATE_ID",
                new { WorkflowId = workflowId, StatusId = testCaseStatusId });
            foreach (TestCaseWorkflowField state in states)
            {
                state.Field = QueryFirst<ArtifactField>("SELECT * FROM TST_ARTIFACT_FIELD WHERE ARTIFACT_FIELD_ID = @Id", new { Id = state.ArtifactFieldId });
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }

        /// <summary>Retrieves the state (active, required, ...) of the custom properties in a status of a workflow</summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="testCaseStatusId">The status</param>
        /// <returns>The custom property states with their custom properties</returns>
        public List<TestCaseWorkflowCustomProperty> Workflow_RetrieveCustomPropertyStates(int workflowId, int testCaseStatusId)
        {
            const string METHOD_NAME = "Workflow_RetrieveCustomPropertyStates";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<TestCaseWorkflowCustomProperty> states = Query<TestCaseWorkflowCustomProperty>(
                "SELECT * FROM TST_TEST_CASE_WORKFLOW_CUSTOM_PROPERTY WHERE TEST_CASE_WORKFLOW_ID = @WorkflowId AND TEST_CASE_STATUS_ID = @StatusId ORDER BY CUSTOM_PROPERTY_ID, WORKFLOW_FIELD_STATE_ID",
                new { WorkflowId = workflowId, StatusId = testCaseStatusId });
            foreach (TestCaseWorkflowCustomProperty state in states)
            {
                state.CustomProperty = QueryFirst<CustomProperty>("SELECT * FROM TST_CUSTOM_PROPERTY WHERE CUSTOM_PROPERTY_ID = @Id", new { Id = state.CustomPropertyId });
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return states;
        }
    }
}
