/*
 * Exposes REST operations that list, fetch, add, update, reorder and delete the steps of a
 * requirement, converting between the business-layer RequirementStep entity and the
 * RemoteRequirementStep data object. Every operation follows the same gate sequence: log entry,
 * confirm authentication and a resolved user id, parse the string ids, confirm the user belongs to
 * the project, then check View or Modify permission on requirements. Gate failures throw
 * WebFaultException directly with Unauthorized after logging exit and flushing. Work after the
 * gates runs inside a try whose catch logs the error and rethrows whatever ConvertExceptions
 * returns, so faults raised there also pass through that conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the sub-section of Spira's REST API that relates to requirements
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Requirement Steps

        /// <summary>
        /// Returns every step of one requirement as remote objects, after confirming the
        /// requirement lies in the given project; needs View permission on requirements.
        /// </summary>
        public List<RemoteRequirementStep> Requirement_RetrieveSteps(string project_id, string requirement_id)
        {
            // The same fully qualified method name is used for the entry, exit and error log
            // events, so they can be matched up.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveSteps");

            //Verify that we've been authenticated and handle appropriately
            if (!IsAuthenticated)
            {
                // Exit is logged and the log flushed before each early throw, because these throws
                // happen outside the try and never reach the catch that logs errors.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we've lost our Spira authentication (but ASP.NET thinks we're still authenticated)
            int? currentUserId = AuthenticatedUserId;
            // IsAuthenticated can be true while AuthenticatedUserId is null; both cases end in the
            // same bare Unauthorized fault.
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project id.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The id conversions run before the try block, so anything they throw is neither
            // logged by the catch below nor passed through ConvertExceptions.
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Verify that we're authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            // Project access is decided by scanning the projects returned for this user; a project
            // id that is absent from that list, including one that does not exist, gets
            // Unauthorized with the id formatted into the message.
            if (!projectManager.RetrieveForUser(currentUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that we're authorized to view requirements
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                // Reached only when the user is a project member but lacks View permission on
                // requirements, so membership alone is not enough.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
            }

            // From here on, every exception, including the faults built by CreateFault inside the
            // block, goes through the catch and is logged before ConvertExceptions produces what
            // is thrown.
            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Make sure the requirement belongs to that project
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId, false);
                // RetrieveById2 is given projectId, yet the returned ProjectId is still compared,
                // and a mismatch raises ItemNotBelongToProject.
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Get the entity
                List<RequirementStep> requirementSteps = requirementManager.RetrieveSteps(requirementId, false);

                //Convert back to the remote format before returning
                List<RemoteRequirementStep> remoteRequirementSteps = new List<RemoteRequirementStep>();
                // Steps are converted one by one in the order RetrieveSteps returns them, so the
                // response keeps that order; a requirement with no steps yields an empty list
                // rather than an error.
                foreach (RequirementStep requirementStep in requirementSteps)
                {
                    RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                    PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, requirementStep);
                    remoteRequirementSteps.Add(remoteRequirementStep);
                }
                return remoteRequirementSteps;
            }
            catch (Exception exception)
            {
                // Logs the original exception before conversion, so the log keeps the full detail
                // even when the client receives a converted fault.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveSteps", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns a single step by its id, requiring View permission, and checks the step's own
        /// ProjectId against the project in the route.
        /// </summary>
        public RemoteRequirementStep Requirement_RetrieveStepById(string project_id, string requirement_id, string requirement_step_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStepById");

            //Verify that we've been authenticated and handle appropriately
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we've lost our Spira authentication (but ASP.NET thinks we're still authenticated)
            int? currentUserId = AuthenticatedUserId;
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the incoming project id.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            // Only the step id is needed for the lookup below; the step is fetched directly rather
            // than through its requirement's step list.
            int requirementStepId = RestUtils.ConvertToInt32(requirement_step_id, "requirement_step_id");

            //Verify that we're authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(currentUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that we're authorized to view requirements
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the entity
                RequirementManager requirementManager = new RequirementManager();
                // The project check that follows relies on the ProjectId carried on the step
                // entity returned here.
                RequirementStep requirementStep = requirementManager.RetrieveStepById(requirementStepId, false, true);

                //Make sure the requirement belongs to that project
                if (requirementStep.ProjectId != projectId)
                {
                    // A step from another project is reported as ItemNotBelongToProject and, being
                    // inside the try, is logged and passed through ConvertExceptions like any
                    // other error.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Return the item
                RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                // PopulateRequirementStep fills the freshly created remote object from the entity;
                // the same helper is used by the list operation, so both return the same shape.
                PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, requirementStep);
                return remoteRequirementStep;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStepById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Inserts a new step into a requirement and returns the caller's object with its new id
        /// filled in; needs Modify permission on requirements.
        /// </summary>
        public RemoteRequirementStep Requirement_AddStep(string project_id, string requirement_id, string existing_requirement_step_id, string creator_id, RemoteRequirementStep remoteRequirementStep)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddStep");

            //Verify that we've been authenticated and handle appropriately
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we've lost our Spira authentication (but ASP.NET thinks we're still authenticated)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The user id is read once here after the null check and reused for the project
            // membership test and as the default creator.
            int userId = AuthenticatedUserId.Value;

            //Convert the incoming project id.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            // existing_requirement_step_id and creator_id are optional, so they are parsed to
            // nullable ints; the existing step id goes to InsertStep unchanged, including when it
            // is null.
            int? existingRequirementStepId = RestUtils.ConvertToInt32Nullable(existing_requirement_step_id, "existing_requirement_step_id");
            int? creatorId = RestUtils.ConvertToInt32Nullable(creator_id, "creator_id");

            //Verify that we're authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            // Membership is tested for the authenticated user, not for creator_id, so a supplied
            // creator id does not need to pass this check.
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddStep");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that we're authorized to modify requirements
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddStep");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Make sure the requirement belongs to that project
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId, false);
                if (requirementView.ProjectId != projectId)
                {
                    // The requirement is confirmed to exist in the project before insertion, so a
                    // step is never inserted against a requirement that fails this check.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Insert the new requirement step, using the creator if one was passed in, otherwise the authenticated user
                remoteRequirementStep.RequirementStepId = requirementManager.InsertStep(projectId, requirementId, existingRequirementStepId, remoteRequirementStep.Description, creatorId.HasValue ? creatorId.Value : userId, remoteRequirementStep.CreationDate, true);
                // The returned object is the request body itself with only RequirementStepId
                // replaced; Description, CreationDate and any other fields are echoed back as
                // sent. For example, a call with creator_id omitted by user 7 records 7 as creator
                // but the response does not show it.
                return remoteRequirementStep;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_AddStep", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates the Description and ConcurrencyDate of an existing step; needs Modify permission
        /// on requirements and a RequirementStepId in the body.
        /// </summary>
        public void Requirement_UpdateStep(string project_id, string requirement_id, RemoteRequirementStep remoteRequirementStep)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_UpdateStep");

            //Make sure a requirement step id was provided
            if (!remoteRequirementStep.RequirementStepId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_UpdateStep");
                Logger.Flush();
                // This missing-id check runs before authentication, so a request without a step id
                // gets this fault even when the caller is not authenticated.
                throw CreateFault("RequirementStepIdMissing", Resources.Messages.Services_RequirementStepIdMissing);
            }

            //Verify that we've been authenticated and handle appropriately
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_UpdateStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we've lost our Spira authentication (but ASP.NET thinks we're still authenticated)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_UpdateStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The user id is passed to UpdateStep below as well as used for the membership check.
            int userId = AuthenticatedUserId.Value;

            //Convert the incoming project id.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Verify that we're authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_UpdateStep");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that we're authorized to modify requirements
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_UpdateStep");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Make sure the requirement belongs to that project
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId, false);
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Make sure the step belongs to that requirement
                RequirementStep requirementStepDb = requirementManager.RetrieveStepById(remoteRequirementStep.RequirementStepId.Value, false, false);
                // A step id that is not found, or that belongs to a different requirement, is
                // skipped without any error, so the call returns normally and nothing is changed.
                if (requirementStepDb != null && requirementStepDb.RequirementId == requirementView.RequirementId)
                {
                    // StartTracking is called on the stored entity before the two assignments, and
                    // only Description and ConcurrencyDate are copied from the request; other
                    // fields of the stored step are left as loaded.
                    requirementStepDb.StartTracking();
                    requirementStepDb.Description = remoteRequirementStep.Description;
                    requirementStepDb.ConcurrencyDate = remoteRequirementStep.ConcurrencyDate;
                    // The update is made on the entity loaded from the store with the client's
                    // ConcurrencyDate copied onto it, and passes the authenticated user id
                    // together with a null argument.
                    requirementManager.UpdateStep(projectId, requirementStepDb, userId, null, true);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_UpdateStep", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Moves one step to a new position within its requirement; a missing destination id is
        /// passed through as null to MoveStep.
        /// </summary>
        public void Requirement_MoveStep(string project_id, string requirement_id, string source_requirement_step_id, string destination_requirement_step_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_MoveStep");

            //Verify that we've been authenticated and handle appropriately
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_MoveStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we've lost our Spira authentication (but ASP.NET thinks we're still authenticated)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_MoveStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the incoming project id.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            int sourceRequirementStepId = RestUtils.ConvertToInt32(source_requirement_step_id, "source_requirement_step_id");
            // Only the destination is optional; the source step id must parse to an int.
            int? destinationRequirementStepId = RestUtils.ConvertToInt32Nullable(destination_requirement_step_id, "destination_requirement_step_id");

            //Verify that we're authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_MoveStep");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that we're authorized to modify requirements
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_MoveStep");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Make sure the requirement belongs to that project
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId, false);
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Check that the step-ids exist
                List<RequirementStep> steps = requirementManager.RetrieveSteps(requirementId, false);
                // Both flags are set by one pass over the requirement's steps, so the check costs
                // a single RetrieveSteps call.
                bool foundSource = false;
                bool foundDestination = false;
                foreach (RequirementStep step in steps)
                {
                    if (step.RequirementStepId == sourceRequirementStepId)
                    {
                        foundSource = true;
                    }
                    // When no destination is given, any step sets foundDestination. With steps 10,
                    // 11 and 12, source 11 and destination omitted, both flags end true; with
                    // destination 15 foundDestination stays false and the second fault is raised.
                    if (!destinationRequirementStepId.HasValue || step.RequirementStepId == destinationRequirementStepId.Value)
                    {
                        foundDestination = true;
                    }
                }
                // The source is checked first, so when the requirement has no steps at all the
                // source fault is the one reported, even if the destination was omitted.
                if (!foundSource)
                {
                    throw CreateFault("RequirementStepNotInRequirement", "The source requirement step id cannot be found in the requirement");
                }
                if (!foundDestination)
                {
                    // Both missing cases share the RequirementStepNotInRequirement code and differ
                    // only in the message text.
                    throw CreateFault("RequirementStepNotInRequirement", "The destination requirement step id cannot be found in the requirement");
                }

                //Move the step to the new location
                requirementManager.MoveStep(requirementId, sourceRequirementStepId, destinationRequirementStepId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_MoveStep", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes one step of a requirement, needing Modify permission; the call returns normally
        /// when the step is not in that requirement.
        /// </summary>
        public void Requirement_DeleteStep(string project_id, string requirement_id, string requirement_step_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_DeleteStep");

            //Verify that we've been authenticated and handle appropriately
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_DeleteStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we've lost our Spira authentication (but ASP.NET thinks we're still authenticated)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_DeleteStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the incoming project id.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            int requirementStepId = RestUtils.ConvertToInt32(requirement_step_id, "requirement_step_id");

            //Verify that we're authorized to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_DeleteStep");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that we're authorized to modify requirements
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_DeleteStep");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Make sure the requirement belongs to that project
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId, false);
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Make sure the step belongs to that requirement
                List<RequirementStep> steps = requirementManager.RetrieveSteps(requirementId, false);
                // Membership is checked against this requirement's own steps, so a step id
                // belonging to another requirement is left untouched and no error is returned.
                if (steps.Any(r => r.RequirementStepId == requirementStepId))
                {
                    //Delete it. Note we don't do anything if it doesn't exist since the desired end-result is to not have the item
                    requirementManager.DeleteStep(projectId, requirementStepId, userId);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_DeleteStep", exception);
                throw ConvertExceptions(exception);
            }
        }

        #endregion
    }
}
