using System;
using System.Net;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using System.ServiceModel.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements the REST/JSON API for SpiraPlan/Test/Team
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region APIv5.0 - Requirement Steps

        /// <summary>
        /// Retrieves the list of steps for a particular requirement
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="requirementId">The ID of the requirement</param>
        public List<RemoteRequirementStep> Requirement_RetrieveSteps(string project_id, string requirement_id)
        {
            const string METHOD_NAME = "Requirement_RetrieveSteps";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Make sure person is a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Validate that the current user has permissions to view requirements in the projects
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                //First need to make sure that the entire requirement tree belongs to the project
                RequirementManager requirementManager = new RequirementManager();
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Get the steps
                List<RequirementStep> steps = requirementManager.RetrieveSteps(requirementId);

                //Convert into a serializable object we can pass over as a web-service
                //The steps will already be in the correct order
                List<RemoteRequirementStep> remoteSteps = new List<RemoteRequirementStep>();
                foreach (RequirementStep step in steps)
                {
                    RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                    PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, step);
                    remoteSteps.Add(remoteRequirementStep);
                }

                return remoteSteps;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a step for a requirement
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <param name="stepId">The ID of the step to be retrieved</param>
        /// <returns>The requested step</returns>
        public RemoteRequirementStep Requirement_RetrieveStepById(string project_id, string requirement_id, string requirement_step_id)
        {
            const string METHOD_NAME = "Requirement_RetrieveStepById";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            int requirementStepId = RestUtils.ConvertToInt32(requirement_step_id, "requirement_step_id");

            //First make sure that the current user can actually access the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Validate that the current user has permissions to view requirements in the projects
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the requirement step
                RequirementManager requirementManager = new RequirementManager();
                RequirementStep requirementStep = requirementManager.RetrieveStepById(requirementStepId, false, true);

                if (requirementStep.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert to serializable object
                RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, requirementStep);

                return remoteRequirementStep;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Adds a new step to the end of a specified requirement
        /// </summary>
        /// <param name="projectId">The project you are adding the step to</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <param name="existingRequirementStepId">The ID of an existing requirement step to clone from</param>
        /// <param name="creatorId">The creator of the step - overrides the default current user</param>
        /// <param name="remoteRequirementStep">The new requirement step to be inserted</param>
        /// <returns>The new requirement step with the ID populated</returns>
        public RemoteRequirementStep Requirement_AddStep(string project_id, string requirement_id, string existing_requirement_step_id, string creator_id, RemoteRequirementStep remoteRequirementStep)
        {
            const string METHOD_NAME = "Requirement_AddStep";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Validate the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            int? existingRequirementStepId = RestUtils.ConvertToInt32Nullable(existing_requirement_step_id, "existing_requirement_step_id");
            int? overriddenUserId = RestUtils.ConvertToInt32Nullable(creator_id, "creator_id");

            //First make sure that the current user can actually access the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Validate that the current user has permissions to modify requirements in the projects
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                //First need to make sure that the entire requirement tree belongs to the project
                RequirementManager requirementManager = new RequirementManager();
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Add the new step
                remoteRequirementStep.RequirementStepId = requirementManager.InsertStep(projectId, requirementId, existingRequirementStepId, remoteRequirementStep.Description, ((overriddenUserId.HasValue) ? overriddenUserId.Value : userId), remoteRequirementStep.CreationDate, true);

                return remoteRequirementStep;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates an existing requirement step in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_id">The ID of the requirement</param>
        /// <param name="remoteRequirementStep">An object containing the modified requirement step</param>
        /// <remarks>Even if you are not modifying a particular field, you need to still pass in the field as part of the object</remarks>
        public void Requirement_UpdateStep(string project_id, string requirement_id, RemoteRequirementStep remoteRequirementStep)
        {
            const string METHOD_NAME = "Requirement_UpdateStep";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!remoteRequirementStep.RequirementStepId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("RequirementStepIdMissing", Resources.Messages.Services_RequirementStepIdMissing);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Validate the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");


            //First make sure that the current user can actually access the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Validate that the current user has permissions to modify requirements in the projects
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                //First need to make sure that the entire requirement tree and step belong to the project
                RequirementManager requirementManager = new RequirementManager();
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now we need to update the existing step with the new data
                RequirementStep requirementStep = requirementManager.RetrieveStepById(remoteRequirementStep.RequirementStepId.Value, false, false);
                if (requirementStep != null && requirementStep.RequirementId == requirement.RequirementId)
                {
                    requirementStep.StartTracking();
                    requirementStep.Description = remoteRequirementStep.Description;
                    requirementStep.ConcurrencyDate = remoteRequirementStep.ConcurrencyDate;

                    requirementManager.UpdateStep(projectId, requirementStep, userId);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Moves a requirement step up or down in the order
        /// </summary>
        /// <param name="projectId">The project you are adding the step to</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <param name="sourceRequirementStepId">The ID of the requirement step to be moved</param>
        /// <param name="destinationRequirementStepId">The ID of the requirement step where you want to move the step to</param>
        /// <remarks>This is a resource that can be used with any HTTP verb, but POST is preferred since it change the state of the object</remarks>
        public void Requirement_MoveStep(string project_id, string requirement_id, string source_requirement_step_id, string destination_requirement_step_id)
        {
            const string METHOD_NAME = "Requirement_MoveStep";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Validate the incoming parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            int sourceRequirementStepId = RestUtils.ConvertToInt32(source_requirement_step_id, "source_requirement_step_id");
            int? destinationRequirementStepId = RestUtils.ConvertToInt32Nullable(destination_requirement_step_id, "destination_requirement_step_id");

            //First make sure that the current user can actually access the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Validate that the current user has permissions to modify requirements in the projects
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                //First need to make sure that the entire requirement tree and step belong to the project
                RequirementManager requirementManager = new RequirementManager();
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now perform the actual operation
                //We also need to check that the steps actually belong to the requirement

                //Get the steps
                List<RequirementStep> steps = requirementManager.RetrieveSteps(requirementId);

                bool sourceFound = false;
                bool destinationFound = false;
                foreach (RequirementStep step in steps)
                {
                    if (step.RequirementStepId == sourceRequirementStepId)
                    {
                        sourceFound = true;
                    }
                    if (destinationRequirementStepId == null || step.RequirementStepId == destinationRequirementStepId.Value)
                    {
                        destinationFound = true;
                    }
                }

                //Throw error if IDs not found
                if (!sourceFound)
                {
                    throw CreateFault("RequirementStepNotInRequirement", "The source requirement step id cannot be found in the requirement");
                }
                if (!destinationFound)
                {
                    throw CreateFault("RequirementStepNotInRequirement", "The destination requirement step id cannot be found in the requirement");
                }

                //Perform move
                requirementManager.MoveStep(requirementId, sourceRequirementStepId, destinationRequirementStepId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes a requirement step in the system
        /// </summary>
        /// <param name="projectId">The ID of the project the step is in</param>
        /// <param name="requirementId">The ID of the requirement step's parent requirement</param>
        /// <param name="requirementStepId">The ID of the requirement</param>
        public void Requirement_DeleteStep(string project_id, string requirement_id, string requirement_step_id)
        {
            const string METHOD_NAME = "Requirement_DeleteStep";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the incoming parameters
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            int requirementStepId = RestUtils.ConvertToInt32(requirement_step_id, "requirement_step_id");

            //First make sure that the current user can actually access the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Validate that the current user has permissions to modify requirements in the projects
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                //First need to make sure that the entire requirement tree and step belong to the project
                RequirementManager requirementManager = new RequirementManager();
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //To make doubly-sure, we need to check that the requirement step exists and belong to the requirement
                List<RequirementStep> steps = requirementManager.RetrieveSteps(requirementId);

                if (steps.Any(r => r.RequirementStepId == requirementStepId))
                {
                    //Now we can delete
                    requirementManager.DeleteStep(projectId, requirementStepId, userId);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
