using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Contains all the methods relating to manipulating requirements artifacts and exposed as a SOAP web-service for legacy support
    /// </summary>
    public partial class SoapService
    {
        /// <summary>
        /// Retrieves the list of available workflow transitions the user can take from the current status
        /// </summary>
        /// <param name="currentTypeId">The current type of the requirement, indicates which workflow to pick</param>
        /// <param name="currentStatusId">The current status of the requirement</param>
        /// <param name="isCreator">Whether the user is the requirement's creator</param>
        /// <param name="isOwner">Whether the user is the requirement's owner</param>
        /// <returns>A flat list of following workflow transitions</returns>
        /// <exception cref="FaultException<ValidationFault>">One or more validation rules has been violated</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other error</exception>
        public List<RemoteWorkflowTransition> Requirement_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isCreator, bool isOwner)
        {
            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                // In these first two methods there is no matching entering event. The exit event
                // is logged only on the fault paths, and these checks run outside any try, so the
                // faults reach the caller directly without ConvertExceptions.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // Reading these properties has no effect beyond the checks. The user id and project id
            // are taken only after each check has passed.
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to view this requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            List<RemoteWorkflowTransition> retVal = new List<RemoteWorkflowTransition>();

            // The role id is read once here so that the transition query uses the same role that
            // passed the permission check above.
            int projectRoleId = ProjectRoleId;
            RequirementWorkflowManager businessObject = new RequirementWorkflowManager();
            // The requirement type picks the workflow. Transitions are then filtered by status,
            // project role, and whether the user is the creator or owner. The same status can give
            // different lists for different types or roles.
            int workflowId = businessObject.Workflow_GetForRequirementType(currentTypeId);

            //Retrieve the appropriate set of transitions
            List<RequirementWorkflowTransition> workflowTransitions = businessObject.WorkflowTransition_RetrieveByInputStatus(
                workflowId,
                currentStatusId,
                projectRoleId,
                isCreator,
                isOwner);
            // An empty transition set gives an empty list, not null.
            foreach (RequirementWorkflowTransition requirementWorkflowTransition in workflowTransitions)
            {
                //Convert the data object to the remote object
                RemoteWorkflowTransition remoteRequirementWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteRequirementWorkflowTransition, requirementWorkflowTransition);
                retVal.Add(remoteRequirementWorkflowTransition);
            }
            return retVal;
        }

        /// <summary>
        /// Retrieves the list of workflow custom properties available for the specified current workflow state
        /// </summary>
        /// <param name="currentTypeId">The current type of the requirement, indicates which workflow to pick</param>
        /// <param name="currentStatusId">The current status of the requirement</param>
        /// <returns>A flat list of workflow custom properties</returns>
        /// <exception cref="FaultException<ValidationFault>">One or more validation rules has been violated</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other error</exception>
        public List<RemoteWorkflowCustomProperty> Requirement_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId)
        {
            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to view this requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            List<RemoteWorkflowCustomProperty> retVal = new List<RemoteWorkflowCustomProperty>();

            RequirementWorkflowManager businessObject = new RequirementWorkflowManager();
            int workflowId = businessObject.Workflow_GetForRequirementType(currentTypeId);

            //Retrieve all custom properties for that workflow and current state (via dummy transition)
            List<RequirementWorkflowCustomProperty> workflowCustomProperties = businessObject.Workflow_RetrieveCustomPropertyStates(workflowId, currentStatusId);
            // Each property state is converted one by one. No states gives an empty list.
            foreach (RequirementWorkflowCustomProperty workflowCustomProperty in workflowCustomProperties)
            {
                //Convert the data object to the remote object
                RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty);
                retVal.Add(remoteWorkflowCustomProperty);
            }
            return retVal;
        }

        /// <summary>
        /// Lists all the steps in a requirement sorted by their order
        /// </summary>
        /// <param name="requirementId">The id of the requirement to retrieve steps for</param>
        /// <returns>The list of requirement steps</returns>
        /// <exception cref="FaultException<ValidationFault>">Thrown if there are validation problems (e.g. required fields missing)</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other exception</exception>
        public List<RemoteRequirementStep> Requirement_RetrieveSteps(int requirementId)
        {
            //Log message
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveSteps");

            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveSteps");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveSteps");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to view this requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveSteps");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            // From here on, any exception, including faults created inside the block, is logged as
            // an error and mapped through ConvertExceptions before it reaches the caller.
            try
            {
                //First we verify that the requirement belongs to the current project
                RequirementManager requirementManager = new RequirementManager();

                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                // The requirement is fetched by the project as well as its id, and then its
                // ProjectId is compared again. A requirement from another project raises
                // ItemNotBelongToProject before any step is read.
                if (requirement.ProjectId != projectId)
                {
                    // This fault is thrown inside the try, so it also passes through the catch and
                    // ConvertExceptions like any other error.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now lets go and get the steps
                List<RequirementStep> dataItems = requirementManager.RetrieveSteps(requirementId);

                //Convert into the remote versions
                List<RemoteRequirementStep> remoteRequirementSteps = new List<RemoteRequirementStep>();
                foreach (RequirementStep requirementStep in dataItems)
                {
                    RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                    PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, requirementStep);
                    remoteRequirementSteps.Add(remoteRequirementStep);
                }
                return remoteRequirementSteps;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveSteps", exception);

                //Will automatically map any standard exceptions into Fault Exceptions
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a specific requirement step by its id
        /// </summary>
        /// <param name="requirementStepId">The id of the step</param>
        /// <returns>The requirement step object</returns>
        /// <exception cref="FaultException<ValidationFault>">Thrown if there are validation problems (e.g. required fields missing)</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other exception</exception>
        public RemoteRequirementStep Requirement_RetrieveStepById(int requirementStepId)
        {
            //Log message
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStepById");

            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStepById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStepById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to view this requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStepById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //First we verify that the requirement-step belongs to the current project
                RequirementManager requirementManager = new RequirementManager();

                //Retrieve including any attachments
                RequirementStep requirementStep = requirementManager.RetrieveStepById(requirementStepId, false, true);
                // This comparison is the only thing that stops a caller from reading a step that
                // belongs to a different project by guessing its id.
                if (requirementStep.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert into the remote version and then return it.
                RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, requirementStep);
                return remoteRequirementStep;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStepById", exception);

                //Will automatically map any standard exceptions into Fault Exceptions
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds a requirement step to the specified requirement and inserts it after the existing step specified
        /// </summary>
        /// <param name="remoteRequirementStep">The remote requirement step object</param>
        /// <param name="existingRequirementStepId">The id of the existing step. If null it will be added to the end of the list.</param>
        /// <param name="creatorId">Optionally specify the user id to override the creator of this requirement step.</param>
        /// <returns>The updated requirement step object (with the new id)</returns>
        /// <exception cref="FaultException<ValidationFault>">Thrown if there are validation problems (e.g. required fields missing)</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other exception</exception>
        public RemoteRequirementStep Requirement_AddStep(RemoteRequirementStep remoteRequirementStep, int? existingRequirementStepId, int? creatorId)
        {
            //Log message
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddStep");

            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddStep");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddStep");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to modify this requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddStep");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //First we verify that the requirement belongs to the current project
                RequirementManager requirementManager = new RequirementManager();

                // The target requirement is taken from the step object, not from a separate
                // argument. The project check therefore guards the RequirementId that the caller
                // puts in the payload.
                RequirementView requirement = requirementManager.RetrieveById2(projectId, remoteRequirementStep.RequirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now add the step.
                remoteRequirementStep.RequirementStepId = requirementManager.InsertStep(
                    projectId,
                    remoteRequirementStep.RequirementId,
                    existingRequirementStepId,
                    remoteRequirementStep.Description,
                    (creatorId.HasValue) ? creatorId.Value : userId,
                    remoteRequirementStep.CreationDate
                    );

                return remoteRequirementStep;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddStep", exception);

                //Will automatically map any standard exceptions into Fault Exceptions
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates the specified requirement step in the specified requirement.
        /// Step updates are optimistic so any updates that are too old will not be saved.
        /// </summary>
        /// <param name="remoteRequirementStep">The requirement step to update</param>
        /// <exception cref="FaultException<ValidationFault>">Thrown if there are validation problems (e.g. required fields missing)</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other exception</exception>
        public void Requirement_UpdateStep(RemoteRequirementStep remoteRequirementStep)
        {
            //Log message
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_UpdateStep");

            //Verify we have a valid id passed in
            if (!remoteRequirementStep.RequirementStepId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_UpdateStep");
                Logger.Flush();
                throw CreateFault("RequirementStepIdMissing", Resources.Messages.Services_RequirementStepIdMissing);
            }

            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_UpdateStep");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_UpdateStep");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to modify this requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_UpdateStep");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //First we verify that the requirement belongs to the current project
                RequirementManager requirementManager = new RequirementManager();

                //Need to attach requirement to get the ID required to find the step even though we don't update the requirement
                RequirementView requirement = requirementManager.RetrieveById2(projectId, remoteRequirementStep.RequirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now lets retrieve the step
                RequirementStep requirementStep = requirementManager.RetrieveStepById(remoteRequirementStep.RequirementStepId.Value);

                //Make sure that the step belongs to the requirement
                if (requirementStep != null && requirementStep.RequirementId == requirement.RequirementId)
                {
                    //Make sure we track the changes by calling the StartTracking() method
                    requirementStep.StartTracking();

                    //Update the step's editable fields
                    requirementStep.Description = remoteRequirementStep.Description;
                    // The concurrency date comes from the caller, not from the stored step. The
                    // manager can then compare it and refuse an update based on an older copy, as
                    // the summary's optimistic rule describes.
                    requirementStep.ConcurrencyDate = remoteRequirementStep.ConcurrencyDate;

                    //Now persist
                    requirementManager.UpdateStep(projectId, requirementStep, userId);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_UpdateStep", exception);

                //Will automatically map any standard exceptions into Fault Exceptions
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Moves a requirement step up or down the step list
        /// </summary>
        /// <param name="requirementId">The requirement we're changing the list for</param>
        /// <param name="sourceRequirementStepId">The id of the step being moved</param>
        /// <param name="destinationRequirementStepId">The id of the step being moved after. If null, we'll add to the top of the list</param>
        /// <exception cref="FaultException<ValidationFault>">Thrown if there are validation problems (e.g. required fields missing)</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other exception</exception>
        public void Requirement_MoveStep(int requirementId, int sourceRequirementStepId, int? destinationRequirementStepId)
        {
            //Log message
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_MoveStep");

            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_MoveStep");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_MoveStep");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to modify this requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_MoveStep");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //First we verify that the requirement belongs to the current project
                RequirementManager requirementManager = new RequirementManager();

                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Verify that the source and destination ids belong to the requirement id passed in
                List<RequirementStep> steps = requirementManager.RetrieveSteps(requirementId);
                // Both ids are matched against this requirement's own step list, so a step from
                // another requirement or project is rejected before MoveStep runs.
                bool sourceOk = false;
                bool destinationOk = false;
                foreach (RequirementStep step in steps)
                {
                    if (step.RequirementStepId == sourceRequirementStepId)
                    {
                        sourceOk = true;
                    }
                    // A null destination counts as found on any step, so a move to the top passes
                    // this check whenever the requirement has at least one step. If the
                    // requirement has no steps, both flags stay false and the source check fails
                    // first.
                    if (!destinationRequirementStepId.HasValue || step.RequirementStepId == destinationRequirementStepId.Value)
                    {
                        destinationOk = true;
                    }
                }
                // The source is checked before the destination, so when both ids are wrong the
                // caller sees only the source fault.
                if (!sourceOk)
                {
                    throw CreateFault("RequirementStepNotInRequirement", "The source requirement step id cannot be found in the requirement");
                }
                if (!destinationOk)
                {
                    throw CreateFault("RequirementStepNotInRequirement", "The destination requirement step id cannot be found in the requirement");
                }

                //Now move the step.
                requirementManager.MoveStep(
                    requirementId,
                    sourceRequirementStepId,
                    destinationRequirementStepId
                    );
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_MoveStep", exception);

                //Will automatically map any standard exceptions into Fault Exceptions
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes a specified requirement step
        /// </summary>
        /// <param name="requirementId">The id of the requirement that owns the step</param>
        /// <param name="requirementStepId">The id of the requirement step</param>
        /// <exception cref="FaultException<ValidationFault>">Thrown if there are validation problems (e.g. required fields missing)</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other exception</exception>
        public void Requirement_DeleteStep(int requirementId, int requirementStepId)
        {
            //Log message
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_DeleteStep");

            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_DeleteStep");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_DeleteStep");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to modify this requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_DeleteStep");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //First we verify that the requirement belongs to the current project and the step belongs to teh requirement
                RequirementManager requirementManager = new RequirementManager();

                // A requirement from another project is rejected before its step list is read, so
                // the step check below only ever looks inside the authorized project.
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Check that the step is in the requirement
                List<RequirementStep> steps = requirementManager.RetrieveSteps(requirementId);
                // A step id that is not in this requirement's list is ignored without a fault. The
                // delete only runs for a step that the requirement owns, so a request naming one
                // requirement cannot remove another requirement's step.
                if (steps.Any(r => (r.RequirementStepId == requirementStepId)))
                {
                    //Now delete the step.
                    requirementManager.DeleteStep(
                        projectId,
                        requirementStepId,
                        userId
                        );
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_DeleteStep", exception);

                //Will automatically map any standard exceptions into Fault Exceptions
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds a requirement to test-step coverage
        /// </summary>
        /// <param name="remoteReqTestStepMapping">The requirement test step mapping value</param>
        /// <exception cref="FaultException<ValidationFault>">Thrown if there are validation problems (e.g. required fields missing)</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other exception</exception>
        public void Requirement_AddTestStepCoverage(RemoteRequirementTestStepMapping remoteReqTestStepMapping)
        {
            //Log enter event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddTestStepCoverage");

            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to modify test steps
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddTestStepCoverage");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Now need to call the RequirementBM to create the mapping
            try
            {
                RequirementManager requirementManager = new RequirementManager();
                List<int> requirementIds = new List<int>();
                requirementIds.Add(remoteReqTestStepMapping.RequirementId);
                // The manager takes a list of requirement ids. A single mapping is sent as a
                // one-element list, for example [RequirementId] for one TestStepId.
                requirementManager.RequirementTestStep_AddToTestStep(projectId, remoteReqTestStepMapping.TestStepId, requirementIds, true);
            }
            catch (EntityConstraintViolationException)
            {
                //We can eat this error, it just means that the test-step mapping already exists! (not prepared to do something on this event at this time)
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddTestStepCoverage", exception);
                Logger.Flush();
                // Unlike the step methods, this rethrows the original exception without passing it
                // through ConvertExceptions. Callers therefore receive whatever type the manager
                // threw.
                throw;
            }

            //Otherwise return normally
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_AddTestStepCoverage");
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves a list of requirement-test step mappings by requirement
        /// </summary>
        /// <param name="requirementId">The id of the requirement to get test step mappings from</param>
        /// <exception cref="FaultException<ValidationFault>">Thrown if there are validation problems (e.g. required fields missing)</exception>
        /// <exception cref="FaultException<ExceptionFault>">Any other exception</exception>
        public List<RemoteRequirementTestStepMapping> Requirement_RetrieveTestStepCoverage(int requirementId)
        {
            //Log enter event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTestStepCoverage");

            //Verify that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Verify that we have an authorized project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Verify permission to view test steps
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Now need to call the RequirementBM to retrieve the mappings
            try
            {
                RequirementManager requirementManager = new RequirementManager();
                List<RemoteRequirementTestStepMapping> remoteReqTestStepMappings = new List<RemoteRequirementTestStepMapping>();
                // The mappings are looked up by the authorized project and the requirement id.
                // Each returned test step becomes one mapping, and an empty result gives an empty
                // list.
                List<TestStep> testSteps = requirementManager.RequirementTestStep_RetrieveByRequirementId(projectId, requirementId);
                foreach (TestStep testStep in testSteps)
                {
                    //Create the mapping from the requirement and test step
                    RemoteRequirementTestStepMapping mapping = new RemoteRequirementTestStepMapping();
                    // The requirement id is copied from the argument because the returned TestStep
                    // objects only supply the test step side of the mapping.
                    mapping.RequirementId = requirementId;
                    mapping.TestStepId = testStep.TestStepId;
                    remoteReqTestStepMappings.Add(mapping);
                }
                // The exit event is logged only on the success path here. On failure the catch
                // logs an error event instead.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTestStepCoverage");
                Logger.Flush();
                return remoteReqTestStepMappings;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTestStepCoverage", exception);
                Logger.Flush();
                throw;
            }
        }
    }
}
