using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Resources;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    partial class RestService
    {
        /// <summary>
        /// Adds a new requirement test step mapping (coverage) entry to the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <exception cref="WebFaultException(Of T)">Thrown if there are any issues adding the requirement-test step mapping</exception>
        public void Requirement_AddTestStepCoverage(string project_id, RemoteRequirementTestStepMapping remoteReqTestStepMapping)
        {
            // Requirement_AddTestStepCoverage: no entering event is logged, but every exit path
            // still logs an exit.
            const string METHOD_NAME = "Requirement_AddTestStepCoverage";

            //First we authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                //You can only get here if using ASP.NET authentication
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Verify that user is active and a member of the project
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Ensure the user has the correct project permissions
            bool isAuthorized = IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify);
            if (!isAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyTestSteps, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the business object
                RequirementManager requirementManager = new RequirementManager();

                //See if this mapping already exists, just ignore
                try
                {
                    List<int> requirementIds = new List<int>();
                    requirementIds.Add(remoteReqTestStepMapping.RequirementId);
                    // Adding a link that already exists raises a constraint violation, which is
                    // swallowed below, so repeating the call succeeds with no change.
                    requirementManager.RequirementTestStep_AddToTestStep(projectId, remoteReqTestStepMapping.TestStepId, requirementIds, true);
                }
                catch (EntityConstraintViolationException)
                {
                    //Do nothing
                }
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();

                //Then handle it
                throw;
            }

            //Write out to the logs
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves a list of test step-requirement coverage for a specific requirement
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="requirement_id">The ID of the requirement</param>
        /// <returns>List of matching test step mappings</returns>
        /// <exception cref="WebFaultException(Of T)">Thrown if there are any issues retrieving the coverage</exception>
        public List<RemoteRequirementTestStepMapping> Requirement_RetrieveTestStepCoverage(string project_id, string requirement_id)
        {
            //Write entry to the log
            const string METHOD_NAME = "Requirement_RetrieveTestStepCoverage";
            // Requirement_RetrieveTestStepCoverage: reading links needs only View permission on
            // Requirement.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            
            //First we authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                //You can only get here if using ASP.NET authentication
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Verify that user is active and a member of the project
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = Rest.RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Ensure the user has the correct project permissions
            bool isAuthorized = IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View);
            if (!isAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTestSteps, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the business object
                RequirementManager requirementManager = new RequirementManager();
                //Retrieve the list of test steps for this requirement
                List<TestStep> testSteps = requirementManager.RequirementTestStep_RetrieveByRequirementId(projectId, requirementId, false);

                //Now convert to our remote entity, overriding the missing field from the join table
                List<RemoteRequirementTestStepMapping> remoteReqTestStepMappings = new List<RemoteRequirementTestStepMapping>();
                // The returned TestStep rows have no requirement ID, so each mapping is filled
                // with the ID from the URL.
                foreach (TestStep test in testSteps)
                {
                    RemoteRequirementTestStepMapping mapping = new RemoteRequirementTestStepMapping();
                    mapping.RequirementId = requirementId;
                    mapping.TestStepId = test.TestStepId;
                    remoteReqTestStepMappings.Add(mapping);
                }

                //Write out to the logs
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();

                return remoteReqTestStepMappings;
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();

                //Then handle it
                throw;
            }
        }

        /// <summary>
        /// Removes an existing requirement test step mapping (coverage) on the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <exception cref="WebFaultException(Of T)">Thrown if there are any issues removal the requirement-test step mapping</exception>
        public void Requirement_RemoveTestStepCoverage(string project_id, RemoteRequirementTestStepMapping remoteReqTestStepMapping)
        {
            //Write entry to the log
            const string METHOD_NAME = "Requirement_RemoveTestStepCoverage";
            // Requirement_RemoveTestStepCoverage: this needs the same Modify on Requirement
            // permission as adding a link.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //First we authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                //You can only get here if using ASP.NET authentication
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Verify that user is active and a member of the project
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Ensure the user has the correct project permissions
            bool isAuthorized = IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify);
            if (!isAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyTestSteps, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the business object
                RequirementManager requirementManager = new RequirementManager();

                //Remove the association
                List<int> associationIds = new List<int>();
                // The list holds requirement IDs, one per call, all unlinked from the single test
                // step given in the body.
                associationIds.Add(remoteReqTestStepMapping.RequirementId);
                requirementManager.RequirementTestStep_RemoveFromTestStep(projectId, remoteReqTestStepMapping.TestStepId, associationIds);
            }
            catch (Exception exception)
            {
                //Log the exception first
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();

                //Then handle it
                throw;
            }

            //Write out to the logs
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Returns the total number of requirements for the specified project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>The total number of matching requirements</returns>
        public Int64 Requirement_Count1(string project_id)
        {
            //Just call the other method
            return Requirement_Count2(project_id, null);
        }
    }
}
