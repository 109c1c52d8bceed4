using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The steps of the requirements (numbered by POSITION from 1) and the test steps that cover the requirements
    /// </summary>
    public partial class RequirementManager
    {
        #region Steps

        /// <summary>
        /// Retrieves the steps of a requirement in order
        /// </summary>
        /// <param name="requirementId">The requirement</param>
        /// <param name="includeDeleted">Include the deleted steps</param>
        /// <returns>The steps</returns>
        public List<RequirementStep> RetrieveSteps(int requirementId, bool includeDeleted = false)
        {
            return Query<RequirementStep>(
                "SELECT * FROM VW_REQUIREMENT_STEP_LIST WHERE REQUIREMENT_ID = @RequirementId AND (NOT IS_DELETED OR @IncludeDeleted) ORDER BY POSITION, REQUIREMENT_STEP_ID",
                new { RequirementId = requirementId, IncludeDeleted = includeDeleted });
        }

        /// <summary>
        /// Retrieves a step of a requirement
        /// </summary>
        /// <param name="requirementStepId">The step</param>
        /// <param name="includeDeleted">Also if the step is deleted</param>
        /// <param name="includeDeletedRequirement">Also if its requirement is deleted</param>
        /// <returns>The step</returns>
        /// <exception cref="ArtifactNotExistsException">No such step</exception>
        public RequirementStep RetrieveStepById(int requirementStepId, bool includeDeleted = false, bool includeDeletedRequirement = false)
        {
            RequirementStep step = QueryFirst<RequirementStep>(
                "SELECT STP.* FROM VW_REQUIREMENT_STEP_LIST STP INNER JOIN TST_REQUIREMENT REQ ON REQ.REQUIREMENT_ID = STP.REQUIREMENT_ID " +
                "WHERE STP.REQUIREMENT_STEP_ID = @RequirementStepId AND (NOT STP.IS_DELETED OR @IncludeDeleted) AND (NOT REQ.IS_DELETED OR @IncludeDeletedRequirement)",
                new { RequirementStepId = requirementStepId, IncludeDeleted = includeDeleted, IncludeDeletedRequirement = includeDeletedRequirement });
            if (step == null)
            {
                throw new ArtifactNotExistsException("Requirement step " + requirementStepId + " does not exist");
            }
            return step;
        }

        /// <summary>
        /// Inserts a step in a requirement: before an existing step, or at the end
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="requirementId">The requirement</param>
        /// <param name="existingRequirementStepId">The step to insert it before (null for the end)</param>
        /// <param name="description">Its text</param>
        /// <param name="creatorId">The user inserting it</param>
        /// <param name="creationDate">Its creation date (null for now)</param>
        /// <param name="logHistory">Record the change</param>
        /// <returns>The id of the new step</returns>
        public int InsertStep(int projectId, int requirementId, int? existingRequirementStepId, string description, int creatorId, DateTime? creationDate = null, bool logHistory = true)
        {
            const string METHOD_NAME = "InsertStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            RetrieveById2(projectId, requirementId);
            if (String.IsNullOrWhiteSpace(description))
            {
                throw new DataValidationException("The description of the step is required");
            }

            int position;
            int? existingPosition = null;
            if (existingRequirementStepId.HasValue)
            {
                existingPosition = Scalar<int?>("SELECT POSITION FROM TST_REQUIREMENT_STEP WHERE REQUIREMENT_STEP_ID = @StepId AND REQUIREMENT_ID = @RequirementId",
                    new { StepId = existingRequirementStepId.Value, RequirementId = requirementId });
            }
            if (existingPosition.HasValue)
            {
                position = existingPosition.Value;
                Execute("UPDATE TST_REQUIREMENT_STEP SET POSITION = POSITION + 1 WHERE REQUIREMENT_ID = @RequirementId AND POSITION >= @Position",
                    new { RequirementId = requirementId, Position = position });
            }
            else
            {
                position = Scalar<int>("SELECT COALESCE(MAX(POSITION), 0) + 1 FROM TST_REQUIREMENT_STEP WHERE REQUIREMENT_ID = @RequirementId", new { RequirementId = requirementId });
            }

            DateTime now = DateTime.UtcNow;
            RequirementStep step = new RequirementStep
            {
                RequirementId = requirementId,
                ProjectId = projectId,
                Position = position,
                Description = description,
                CreationDate = creationDate ?? now,
                LastUpdateDate = now,
                ConcurrencyDate = now
            };
            int stepId = ManagerBase.Insert(step, "TST_REQUIREMENT_STEP", "REQUIREMENT_STEP_ID");
            TouchRequirement(requirementId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return stepId;
        }

        /// <summary>
        /// Updates a step (its text, its deleted flag)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="requirementStep">The step</param>
        /// <param name="userId">The user making the change</param>
        /// <param name="rollbackId">The history change set this update undoes (null if none)</param>
        /// <param name="updHistory">Record the change</param>
        public void UpdateStep(int projectId, RequirementStep requirementStep, int userId, long? rollbackId = null, bool updHistory = true)
        {
            const string METHOD_NAME = "UpdateStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (String.IsNullOrWhiteSpace(requirementStep.Description))
            {
                throw new DataValidationException("The description of the step is required");
            }
            ArtifactQueryHelper.CheckConcurrency("TST_REQUIREMENT_STEP", "REQUIREMENT_STEP_ID", requirementStep.RequirementStepId, requirementStep.ConcurrencyDate);
            DateTime now = DateTime.UtcNow;
            int count = Execute(
                "UPDATE TST_REQUIREMENT_STEP STP SET DESCRIPTION = @Description, IS_DELETED = @IsDeleted, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now " +
                "FROM TST_REQUIREMENT REQ WHERE REQ.REQUIREMENT_ID = STP.REQUIREMENT_ID AND STP.REQUIREMENT_STEP_ID = @StepId AND REQ.PROJECT_ID = @ProjectId",
                new { Description = requirementStep.Description, IsDeleted = requirementStep.IsDeleted, Now = now, StepId = requirementStep.RequirementStepId, ProjectId = projectId });
            if (count == 0)
            {
                throw new ArtifactNotExistsException("Requirement step " + requirementStep.RequirementStepId + " does not exist");
            }
            TouchRequirement(requirementStep.RequirementId);
            requirementStep.LastUpdateDate = now;
            requirementStep.ConcurrencyDate = now;
            requirementStep.AcceptChanges();
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Marks a step of a requirement as deleted
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="requirementStepId">The step</param>
        /// <param name="userId">The user deleting it</param>
        public void DeleteStep(int projectId, int requirementStepId, int userId)
        {
            const string METHOD_NAME = "DeleteStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            RequirementStep step = RetrieveStepById(requirementStepId, true, true);
            if (step.ProjectId != projectId)
            {
                throw new ArtifactNotExistsException("Requirement step " + requirementStepId + " is not in project " + projectId);
            }
            Execute("UPDATE TST_REQUIREMENT_STEP SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE REQUIREMENT_STEP_ID = @StepId",
                new { Now = DateTime.UtcNow, StepId = requirementStepId });
            TouchRequirement(step.RequirementId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Moves a step of a requirement before another of its steps, or to the end
        /// </summary>
        /// <param name="requirementId">The requirement</param>
        /// <param name="sourceRequirementStepId">The step to move</param>
        /// <param name="destinationRequirementStepId">The step to move it before (null for the end)</param>
        public void MoveStep(int requirementId, int sourceRequirementStepId, int? destinationRequirementStepId)
        {
            const string METHOD_NAME = "MoveStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<int> stepIds = QueryValues<int>("SELECT REQUIREMENT_STEP_ID FROM TST_REQUIREMENT_STEP WHERE REQUIREMENT_ID = @RequirementId ORDER BY POSITION, REQUIREMENT_STEP_ID",
                new { RequirementId = requirementId });
            if (!stepIds.Contains(sourceRequirementStepId))
            {
                throw new ArtifactNotExistsException("Requirement step " + sourceRequirementStepId + " is not in requirement " + requirementId);
            }
            if (destinationRequirementStepId.HasValue && !stepIds.Contains(destinationRequirementStepId.Value))
            {
                throw new ArtifactNotExistsException("Requirement step " + destinationRequirementStepId.Value + " is not in requirement " + requirementId);
            }
            if (destinationRequirementStepId != sourceRequirementStepId)
            {
                stepIds.Remove(sourceRequirementStepId);
                int index = destinationRequirementStepId.HasValue ? stepIds.IndexOf(destinationRequirementStepId.Value) : stepIds.Count;
                stepIds.Insert(index, sourceRequirementStepId);
                for (int i = 0; i < stepIds.Count; i++)
                {
                    Execute("UPDATE TST_REQUIREMENT_STEP SET POSITION = @Position WHERE REQUIREMENT_STEP_ID = @StepId AND POSITION <> @Position",
                        new { Position = i + 1, StepId = stepIds[i] });
                }
                TouchRequirement(requirementId);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>Records that a requirement changed (its steps)</summary>
        private static void TouchRequirement(int requirementId)
        {
            Execute("UPDATE TST_REQUIREMENT SET LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE REQUIREMENT_ID = @RequirementId",
                new { Now = DateTime.UtcNow, RequirementId = requirementId });
        }

        #endregion

        #region Test step coverage

        /// <summary>
        /// Retrieves the test steps that cover a requirement
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="requirementId">The requirement</param>
        /// <param name="includeDeleted">Include the deleted test steps</param>
        /// <returns>The test steps</returns>
        public List<TestStep> RequirementTestStep_RetrieveByRequirementId(int projectId, int requirementId, bool includeDeleted = false)
        {
            return Query<TestStep>(
                "SELECT STP.* FROM TST_REQUIREMENT_TEST_STEP RTS INNER JOIN TST_TEST_STEP STP ON STP.TEST_STEP_ID = RTS.TEST_STEP_ID " +
                "INNER JOIN TST_TEST_CASE TST ON TST.TEST_CASE_ID = STP.TEST_CASE_ID INNER JOIN TST_REQUIREMENT REQ ON REQ.REQUIREMENT_ID = RTS.REQUIREMENT_ID " +
                "WHERE RTS.REQUIREMENT_ID = @RequirementId AND REQ.PROJECT_ID = @ProjectId AND ((NOT STP.IS_DELETED AND NOT TST.IS_DELETED) OR @IncludeDeleted) " +
                "ORDER BY STP.TEST_CASE_ID, STP.POSITION",
                new { RequirementId = requirementId, ProjectId = projectId, IncludeDeleted = includeDeleted });
        }

        /// <summary>
        /// Retrieves the requirements that a test step covers
        /// </summary>
        /// <param name="userId">The user viewing them</param>
        /// <param name="projectId">The project</param>
        /// <param name="testStepId">The test step</param>
        /// <param name="includeDeleted">Include the deleted requirements</param>
        /// <returns>The requirements in hierarchy order</returns>
        public List<RequirementView> RequirementTestStep_RetrieveByTestStepId(int userId, int projectId, int testStepId, bool includeDeleted = false)
        {
            return Query<RequirementView>(
                "SELECT REQ.* FROM TST_REQUIREMENT_TEST_STEP RTS INNER JOIN VW_REQUIREMENT_LIST REQ ON REQ.REQUIREMENT_ID = RTS.REQUIREMENT_ID " +
                "WHERE RTS.TEST_STEP_ID = @TestStepId AND REQ.PROJECT_ID = @ProjectId AND (NOT REQ.IS_DELETED OR @IncludeDeleted) ORDER BY REQ.INDENT_LEVEL",
                new { TestStepId = testStepId, ProjectId = projectId, IncludeDeleted = includeDeleted });
        }

        /// <summary>
        /// Makes a test step cover requirements (and the test case of the step cover them too)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="testStepId">The test step</param>
        /// <param name="requirementIds">The requirements</param>
        /// <param name="addTestCaseCoverage">Also make the step's test case cover the requirements</param>
        public void RequirementTestStep_AddToTestStep(int projectId, int testStepId, List<int> requirementIds, bool addTestCaseCoverage = true)
        {
            const string METHOD_NAME = "RequirementTestStep_AddToTestStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            int? testCaseId = Scalar<int?>("SELECT TEST_CASE_ID FROM TST_TEST_STEP WHERE TEST_STEP_ID = @TestStepId", new { TestStepId = testStepId });
            if (!testCaseId.HasValue)
            {
                throw new ArtifactNotExistsException("Test step " + testStepId + " does not exist");
            }
            foreach (int requirementId in requirementIds.Distinct())
            {
                RequirementView requirement = RetrieveById2(projectId, requirementId);
                if (requirement.IsSummary)
                {
                    throw new RequirementSummaryCoverageNotAllowed("A summary requirement cannot be covered by a test step");
                }
                Execute("INSERT INTO TST_REQUIREMENT_TEST_STEP (REQUIREMENT_ID, TEST_STEP_ID) VALUES (@RequirementId, @TestStepId) ON CONFLICT DO NOTHING",
                    new { RequirementId = requirementId, TestStepId = testStepId });
                if (addTestCaseCoverage)
                {
                    Execute("INSERT INTO TST_REQUIREMENT_TEST_CASE (REQUIREMENT_ID, TEST_CASE_ID) VALUES (@RequirementId, @TestCaseId) ON CONFLICT DO NOTHING",
                        new { RequirementId = requirementId, TestCaseId = testCaseId.Value });
                }
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Removes the coverage of requirements by a test step
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="testStepId">The test step</param>
        /// <param name="requirementIds">The requirements</param>
        public void RequirementTestStep_RemoveFromTestStep(int projectId, int testStepId, List<int> requirementIds)
        {
            const string METHOD_NAME = "RequirementTestStep_RemoveFromTestStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            Execute("DELETE FROM TST_REQUIREMENT_TEST_STEP RTS USING TST_REQUIREMENT REQ WHERE REQ.REQUIREMENT_ID = RTS.REQUIREMENT_ID " +
                "AND RTS.TEST_STEP_ID = @TestStepId AND REQ.PROJECT_ID = @ProjectId AND RTS.REQUIREMENT_ID = ANY(@RequirementIds)",
                new { TestStepId = testStepId, ProjectId = projectId, RequirementIds = requirementIds.ToArray() });
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion
    }
}
