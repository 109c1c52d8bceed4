using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        public RemoteRequirementStep Requirement_RetrieveStepById(
            RemoteCredentials credentials,
            int projectId,
            int requirementStepId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveStepById");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveStepById");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveStepById");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are an authorized user for requirements
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Read))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveStepById");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //Retrieve the requirement step
                RequirementManager requirementManager = new RequirementManager();
                // The step is loaded by id alone, so its project must be compared to the requested
                // one before anything is returned.
                RequirementStep step = requirementManager.RetrieveStepById(requirementStepId, false, true);

                //Convert the requirement step to the web-service object
                if (step.ProjectId != projectId)
                {
                    // The fault is raised inside the try block, so it passes through the exception
                    // conversion below.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, step);
                return remoteRequirementStep;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveStepById", exception);
                throw ConvertExceptions(exception);
            }
        }

        public RemoteRequirementStep Requirement_AddStep(
            RemoteCredentials credentials,
            int projectId,
            RemoteRequirementStep remoteRequirementStep,
            int? existingRequirementStepId,
            int? creatorId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddStep");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddStep");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the user text from the security token
            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddStep");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are an authorized user for requirements
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddStep");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                RequirementManager requirementsManager = new RequirementManager();

                //We need to retrieve the associated requirement and make sure it is in the project
                RequirementView requirement = requirementsManager.RetrieveById2(projectId, remoteRequirementStep.RequirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Insert the new step into the requirement
                remoteRequirementStep.RequirementStepId = requirementsManager.InsertStep(
                    projectId,
                    remoteRequirementStep.RequirementId,
                    existingRequirementStepId,
                    remoteRequirementStep.Description,
                    (creatorId == null) ? userId : creatorId.Value,
                    remoteRequirementStep.CreationDate);

                //Return the requirement step with its new id
                return remoteRequirementStep;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddStep", exception);
                throw ConvertExceptions(exception);
            }
        }

        public void Requirement_UpdateStep(
            RemoteCredentials credentials,
            int projectId,
            RemoteRequirementStep remoteRequirementStep)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_UpdateStep");
            // This check runs before authentication, so a request without a step id is refused
            // even with bad credentials.
            if (!remoteRequirementStep.RequirementStepId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_UpdateStep");
                Common.Logger.Flush();
                throw CreateFault("RequirementStepIdMissing", Resources.Messages.Services_RequirementStepIdMissing);
            }

            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_UpdateStep");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user text from the security token
            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_UpdateStep");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are an authorized user for requirements
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_UpdateStep");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //Retrieve the Requirement first in its own entity manager (security check)
                RequirementManager requirementsManager = new RequirementManager();
                // The requirement is loaded first so its project can be checked before the step is
                // looked up.
                RequirementView requirement = requirementsManager.RetrieveById2(projectId, remoteRequirementStep.RequirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Retrieve the step
                RequirementStep step = requirementsManager.RetrieveStepById(remoteRequirementStep.RequirementStepId.Value, false, false);

                //Update the object from the remote object
                if (step != null && step.RequirementId == requirement.RequirementId)
                {
                    // Tracking starts before any field is set, so the description and concurrency
                    // date below are recorded as changes for the update.
                    step.StartTracking();
                    step.Description = remoteRequirementStep.Description;
                    // The concurrency date comes from the caller, so an update based on a stale
                    // copy of the step can be rejected by the manager.
                    step.ConcurrencyDate = remoteRequirementStep.ConcurrencyDate;

                    //Update the requirement step
                    requirementsManager.UpdateStep(projectId, step, userId);
                }
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_UpdateStep", exception);
                throw ConvertExceptions(exception);
            }
        }

        public void Requirement_MoveStep(
            RemoteCredentials credentials,
            int projectId,
            int requirementId,
            int sourceRequirementStepId,
            int? destinationRequirementStepId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_MoveStep");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_MoveStep");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_MoveStep");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are an authorized user for requirements
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_MoveStep");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                RequirementManager requirementsManager = new RequirementManager();

                //We need to retrieve the associated requirement
                RequirementView requirement = requirementsManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Make sure the source and destination step ids are both valid--we can leave the destination step id null to indicate the end, which doesn't need to be in the list
                List<RequirementStep> steps = requirementsManager.RetrieveSteps(requirementId);
                bool sourceStepFound = false;
                bool destinationStepFound = false;
                // The loop does not stop early, since the source and destination may appear in
                // either order and both flags must be settled.
                foreach (RequirementStep step in steps)
                {
                    if (step.RequirementStepId == sourceRequirementStepId)
                    {
                        sourceStepFound = true;
                    }

                    // A null destination counts as found on the first step, because null means the
                    // end of the list, which is not itself a step; an empty step list leaves both
                    // flags false, so the source fault is raised first.
                    if ((destinationRequirementStepId == null) || step.RequirementStepId == destinationRequirementStepId.Value)
                    {
                        destinationStepFound = true;
                    }
                }
                // The source is checked before the destination, so when both are missing the
                // caller sees the source fault.
                if (!sourceStepFound)
                {
                    throw CreateFault("RequirementStepNotInRequirement", "The source requirement step id cannot be found in the requirement");
                }
                if (!destinationStepFound)
                {
                    throw CreateFault("RequirementStepNotInRequirement", "The destination requirement step id cannot be found in the requirement");
                }

                //Move the step
                requirementsManager.MoveStep(
                    requirementId,
                    sourceRequirementStepId,
                    destinationRequirementStepId);
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_MoveStep", exception);
                throw ConvertExceptions(exception);
            }
        }

        public void Requirement_DeleteStep(
            RemoteCredentials credentials,
            int projectId,
            int requirementId,
            int requirementStepId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_DeleteStep");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_DeleteStep");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_DeleteStep");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to table edit for this project
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_DeleteStep");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //We first must retrieve the requirement to make sure it belongs to the correct project
                RequirementManager requirementsManager = new RequirementManager();
                // The requirement is checked against the project before its steps are looked at.
                RequirementView requirement = requirementsManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Also make sure the requirement step is in the requirement (in case the user supplied the wrong id)
                if (requirementsManager.RetrieveSteps(requirementId).Any(r => r.RequirementStepId == requirementStepId))
                {
                    requirementsManager.DeleteStep(projectId, requirementStepId, userId);
                }
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_DeleteStep", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds a new test step to requirement coverage
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="remoteReqTestStepMapping">requirement-testStep mapping object</param>
        public void Requirement_AddTestStepCoverage(RemoteCredentials credentials, int projectId, RemoteRequirementTestStepMapping remoteReqTestStepMapping)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the user text from the security token
            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to modify test cases
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                //Call the new method that takes a collection of requirements and test steps
                RequirementManager rm = new RequirementManager();
                List<int> requirementIds = new List<int>();
                requirementIds.Add(remoteReqTestStepMapping.RequirementId);

                //currently only adding a single mapping via the old web-method
                rm.RequirementTestStep_AddToTestStep(projectId, remoteReqTestStepMapping.TestStepId, requirementIds, true);
            }
            catch (EntityConstraintViolationException)
            {
                //nothing to do since already has the requirement
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage", exception);
                Common.Logger.Flush();
                throw;
            }
            Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
            Common.Logger.Flush();
        }

        /// <summary>
        /// Retrieves the list of test step coverage for a requirement
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="requirementId">The id of the requirement</param>
        /// <returns>The list of test steps (in mapping objects)</returns>
        public List<RemoteRequirementTestStepMapping> Requirement_RetrieveTestStepCoverage(RemoteCredentials credentials, int projectId, int requirementId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestStepCoverage");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the user text from the security token
            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to view test cases
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Read))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            try
            {
                RequirementManager rm = new RequirementManager();
                List<RemoteRequirementTestStepMapping> remoteReqTestStepMappings = new List<RemoteRequirementTestStepMapping>();
                // Each returned test step becomes one mapping whose requirement id is the
                // argument; no test steps gives an empty list, not a fault.
                foreach (TestStep listItem in rm.RequirementTestStep_RetrieveByRequirementId(projectId, requirementId))
                {
                    RemoteRequirementTestStepMapping remoteMapping = new RemoteRequirementTestStepMapping();
                    remoteMapping.RequirementId = requirementId;
                    remoteMapping.TestStepId = listItem.TestStepId;
                    remoteReqTestStepMappings.Add(remoteMapping);
                }
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestStepCoverage");
                Common.Logger.Flush();
                return remoteReqTestStepMappings;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestStepCoverage", exception);
                Common.Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// removes a test step from coverage
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="remoteReqTestStepMapping">requirement-testStep mapping object</param>
        public void Requirement_RemoveTestStepCoverage(RemoteCredentials credentials, int projectId, RemoteRequirementTestStepMapping remoteReqTestStepMapping)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the user text from the security token
            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized to modify test cases
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                //Call the new method that takes a collection of requirements and test steps
                RequirementManager rm = new RequirementManager();
                List<int> requirementIds = new List<int>();
                requirementIds.Add(remoteReqTestStepMapping.RequirementId);
                // As with adding, a single requirement id is wrapped in a list for the manager
                // call.
                rm.RequirementTestStep_RemoveFromTestStep(projectId, remoteReqTestStepMapping.TestStepId, requirementIds);
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage", exception);
                Common.Logger.Flush();
                throw;
            }
            Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestStepCoverage");
            Common.Logger.Flush();
        }

        /// <summary>
        /// Retrieves the list of requirement coverage for a test step
        /// </summary>
        /// <param name="credentials">The login credentials</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testStepId">The id of the test step</param>
        /// <returns>The list of requirements (in mapping objects)</returns>
        public List<RemoteRequirementTestStepMapping> TestStep_RetrieveRequirementCoverage(RemoteCredentials credentials, int projectId, int testStepId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestStep_RetrieveRequirementCoverage");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestStep_RetrieveRequirementCoverage");
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user ID from the security token
            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestStep_RetrieveRequirementCoverage");
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            // Reading the links needs read permission on test cases.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Read))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestStep_RetrieveRequirementCoverage");
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            try
            {
                RequirementManager rm = new RequirementManager();
                List<RemoteRequirementTestStepMapping> remoteReqTestStepMappings = new List<RemoteRequirementTestStepMapping>();
                // The results are mapped one per requirement, with the test step id copied from
                // the argument rather than read from each row.
                foreach (RequirementView listItem in rm.RequirementTestStep_RetrieveByTestStepId(0, projectId, testStepId))
                {
                    RemoteRequirementTestStepMapping remoteMapping = new RemoteRequirementTestStepMapping();
                    remoteMapping.RequirementId = listItem.RequirementId;
                    remoteMapping.TestStepId = testStepId;
                    remoteReqTestStepMappings.Add(remoteMapping);
                }
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestStep_RetrieveRequirementCoverage");
                Common.Logger.Flush();
                return remoteReqTestStepMappings;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestStep_RetrieveRequirementCoverage", exception);
                Common.Logger.Flush();
                //No exceptions expected, but required to rethrow if another exception occurs
                throw;
            }
        }

        /// <summary>
        /// Counts the number of test cases in a project, also with optional filters
        /// </summary>
        /// <param name="credentials">The user's credentials (we're using user id)</param>
        /// <param name="projectId">The id of the project to use</param>
        /// <param name="remoteFilters">The array of remote filters (optional)</param>
        /// <returns>The count</returns>
        public Int64 TestCase_Count(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, int? releaseId)
        {
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Count");
            //Make sure we are authenticated first
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = credentials.UserId;

            //Make sure we are authorized and access the profile
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Count");
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are an authorized user to view test cases
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Read))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Count");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Convert the input filter objects into internal ones
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now call the internal function
            TestCaseManager testCaseManager = new TestCaseManager();
            // The count is not wrapped in a try block, so failures here reach the caller without
            // being logged or converted.
            Int64 count;
            // With a release id the count is limited to that release; without one the whole
            // project is counted.
            if (releaseId.HasValue)
            {
                count = testCaseManager.CountByRelease(projectId, releaseId.Value, filters, 0, -999);
            }
            else
            {
                count = testCaseManager.Count(projectId, filters, 0, -999);
            }

            Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Count");
            return count;
        }
    }
}
