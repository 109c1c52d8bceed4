using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using System.Runtime.Serialization.Json;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Linke two test cases together
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">ID of the 'parent' test case that the other test case is being linked to</param>
        /// <param name="linked_test_case_id">ID of the 'child' test case that is being linked to the parent test case</param>
        /// <param name="position">The positionj in the parent test case to insert the link</param>
        /// <param name="parameters">Any test parameters being passed to the child test case</param>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Thrown if the user isn't authenticated</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.InternalServerError)">Thrown if there is an unhandled error</exception>
        public int TestCase_AddLink(string project_id, string test_case_id, string linked_test_case_id, string position,
            List<RemoteTestStepParameter> parameters)
        {
            // Every early exit logs the exit and flushes before throwing, so each entering event
            // has a matching exit in the log.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_AddLink");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_AddLink");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Being authenticated is not enough; a user ID is needed for the membership lookup and
            // as the acting user on the insert.
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_AddLink");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert IDs to numbers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int linkedTestCaseId = RestUtils.ConvertToInt32(linked_test_case_id, "linked_test_case_id");
            int? positionNumber = RestUtils.ConvertToInt32Nullable(position, "position");

            //Make sure user us a member of the project
            ProjectManager projectManager = new ProjectManager();
            // This list is kept for the later check on the linked test case's project, so it is
            // fetched once here.
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_AddLink");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user can create test steps in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_AddLink");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestSteps, HttpStatusCode.Unauthorized);
            }
            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();

                //Make sure the parent test case belongs to the project and the linked test case to one of the user's projects
                if (testCaseManager.RetrieveById(null, testCaseId).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // The linked test case may come from any project the user belongs to, not only the
                // requested one. Only membership is checked for that project, not its permissions.
                int linkedProjectId = testCaseManager.RetrieveById(null, linkedTestCaseId).ProjectId;
                if (!userProjects.Any(p => p.ProjectId == linkedProjectId))
                {
                    throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, linkedProjectId), HttpStatusCode.Unauthorized);
                }

                //Convert the remote test step parameters to a dictionary
                Dictionary<string, string> testStepParameters = new Dictionary<string, string>();
                // A null parameter list is treated the same as an empty one, so the link is
                // inserted with no parameters.
                if (parameters != null)
                {
                    foreach (RemoteTestStepParameter tParameter in parameters)
                    {
                        // Dictionary.Add throws on a duplicate or null parameter name. The catch
                        // below logs that and rethrows it, so no link is inserted.
                        testStepParameters.Add(tParameter.Name, tParameter.Value);
                    }
                }
                // A null position is passed on as null. Where the link lands in that case is left
                // to InsertLink.
                int insertLinkTestStepId = testCaseManager.InsertLink(userId, testCaseId, positionNumber, linkedTestCaseId, testStepParameters, true);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_AddLink");
                Logger.Flush();
                //Return the ID of new test step that is the link to the test case
                return insertLinkTestStepId;
            }
            catch (Exception exception)
            {
                // The exception is logged and rethrown unchanged, without ConvertExceptions, so
                // the caller receives the original fault or exception.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_AddLink", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Updates an existing test step
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <param name="remoteTestStep">The new test step object</param>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Thrown if the user isn't authenticated</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.InternalServerError)">Thrown if there is an unhandled error</exception>
        public void TestCase_UpdateStep(string project_id, string test_case_id, RemoteTestStep remoteTestStep)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_UpdateStep");
            // This check runs before authentication. A request without a test step ID gets an
            // ArgumentMissing fault even when the caller is not signed in.
            if (!remoteTestStep.TestStepId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_UpdateStep");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestStepIdMissing);
            }
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_UpdateStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_UpdateStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert IDs to numbers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure user us a member of the project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_UpdateStep");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user can modify test steps in the project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_UpdateStep");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestSteps, HttpStatusCode.Unauthorized);
            }

            // Only concurrency failures are caught in this method. Any other exception leaves it
            // without an exit or error log entry.
            try
            {
                //Get the template id of the project
                TemplateManager templateManager = new TemplateManager();
                // The template ID is needed because custom properties are defined per project
                // template, not per project.
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                TestCaseManager testCaseManager = new TestCaseManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the existing test step
                TestStep testStep = testCaseManager.RetrieveStepById(projectId, remoteTestStep.TestStepId.Value, false);
                // Custom property values are loaded for the step ID sent by the client. Its
                // ownership is checked in the next two tests.
                var artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId,
                    templateId, remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep, true);

                //Make sure that we have the right project and test step(TestCaseId)
                if (testStep.TestCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                if (testStep.TestCaseId != testCaseId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_TestStepNotBelongToTestCase);
                }

                //Update the data-mapping.
                UpdateFunctions.UpdateTestStepData(testStep, remoteTestStep);
                // testStep.TestCase.ProjectId equals projectId here because of the check above.
                DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestStep, testStep.TestCase.ProjectId,
                    Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, templateId);

                //Save the changes back to the database
                // A stale step raises OptimisticConcurrencyException here, which is logged as a
                // warning and converted below, before any custom property value is saved.
                testCaseManager.UpdateStep(testStep, userId, null);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);
            }
            catch (System.Data.OptimisticConcurrencyException concurrencyException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_UpdateStep", concurrencyException.Message);
                throw ConvertExceptions(concurrencyException);
            }
        }

        /// <summary>
        /// Retrieves a test step given the test step id or null if it wasn't found
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <param name="test_step_id">The ID of the test step to retrieve</param>
        public RemoteTestStep TestCase_RetrieveStepById(string project_id, string test_case_id, string test_step_id)
        {
            //Set up Logging
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepById");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A signed-in session without a user ID is also rejected with 401.
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Converts Id's to numbers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            // All IDs are converted before the permission checks, so a malformed ID fails before
            // any project lookup.
            int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

            //Ensures users are authorized to be viewing information related to projects
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId.Value);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Makes sure user is authorized to view test steps
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSteps, HttpStatusCode.Unauthorized);
            }

            //Managers used to retrieve the information
            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            try
            {
                //Get the template id of the project
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                // The step is looked up within the given test case, so a step from another test
                // case comes back as null.
                TestStepView testStep = testCaseManager.RetrieveStepById2(testCaseId, testStepId, false);
                // A missing step returns null rather than a 404. This path writes no exit log
                // entry.
                if (testStep == null)
                {
                    return null;
                }
                var artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId,
                    templateId, testStepId, Artifact.ArtifactTypeEnum.TestStep, true);

                //Make sure the authorized project and the test step belong to a test case
                if (testCaseManager.RetrieveById(null, testStep.TestCaseId).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populates the data object
                RemoteTestStep remoteTestStep = new RemoteTestStep();
                DataObjects.PopulationFunctions.PopulateTestStep(remoteTestStep, testStep, projectId);
                // A step with no stored custom property row is returned with its custom fields
                // left unpopulated.
                if (artifactCustomProperty != null)
                {
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestStep, artifactCustomProperty);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                return remoteTestStep;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepById", Resources.Messages.TestStepDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestStepDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the test steps for a test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>List of test steps belonging to a test case. Only those the user is allowed to view</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Thrown if the user isn't authenticated</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.InternalServerError)">Thrown if there is an unhandled error</exception>
        public List<RemoteTestStep> TestCase_RetrieveSteps(string project_id, string test_case_id)
        {
            //Set up Logging
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveSteps");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Converts Id's to numbers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Ensures users are authorized to be viewing information related to projects
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId.Value);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Makes sure user is authorized to view test steps
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSteps, HttpStatusCode.Unauthorized);
            }

            //Managers used to retrieve the information
            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            try
            {
                //Get the template id of the project
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                // The definitions are read once per template and reused for every step in the loop
                // below.
                List<CustomProperty> customProperties =
                    customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestStep);

                //Make sure the test case belongs to the authorized project
                if (testCaseManager.RetrieveById(null, testCaseId).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // A test case with no steps returns an empty list, not null.
                List<TestStepView> testSteps = testCaseManager.RetrieveStepsForTestCase(testCaseId);

                List<RemoteTestStep> remoteTestSteps = new List<RemoteTestStep>();
                foreach (TestStepView testStep in testSteps)
                {
                    RemoteTestStep remoteTestStep = new RemoteTestStep();
                    //Populates the test step and data object with the information
                    DataObjects.PopulationFunctions.PopulateTestStep(remoteTestStep, testStep, projectId);
                    // Here custom values come from the step view itself, read against the
                    // definitions, rather than from a separate lookup per step.
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestStep, testStep, customProperties);
                    remoteTestSteps.Add(remoteTestStep);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                return remoteTestSteps;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveSteps", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the requirements that a given test step covers
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_step_id">The ID of the test step</param>
        /// <returns>List of requirements that the test step covers</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Thrown if the user isn't authenticated</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.InternalServerError)">Thrown if there is an unhandled error</exception>
        public List<RemoteRequirementTestStepMapping> TestStep_RetrieveRequirementCoverage(string project_id, string test_step_id)
        {
            //Set up Logging
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestStep_RetrieveRequirementCoverage");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Converts Id's to numbers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

            //Ensures users are authorized to be viewing information related to projects
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId.Value);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Makes sure user is authorized to view test steps
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSteps, HttpStatusCode.Unauthorized);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Retrieve a list of requirements
                List<RequirementView> requirementViews = requirementManager.RequirementTestStep_RetrieveByTestStepId(0, projectId, testStepId);
                List<RemoteRequirementTestStepMapping> remoteRequirementViews = new List<RemoteRequirementTestStepMapping>();

                // A step with no coverage yields an empty list.
                foreach (RequirementView requirementView in requirementViews)
                {
                    RemoteRequirementTestStepMapping remoteRequirementTestStepMapping = new RemoteRequirementTestStepMapping();
                    remoteRequirementTestStepMapping.RequirementId = requirementView.RequirementId;
                    // Each mapping takes the requested step ID, not a value read from the view.
                    remoteRequirementTestStepMapping.TestStepId = testStepId;
                    remoteRequirementViews.Add(remoteRequirementTestStepMapping);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                return remoteRequirementViews;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestStep_RetrieveRequirementCoverage", exception);
                Logger.Flush();
                // The exception is logged and rethrown as it is, unlike the retrieve methods that
                // convert it.
                throw;
            }
        }

        /// <summary>
        /// Retrieves a list of the parameter values for a given test set.
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <returns>List of parameter values for. Only those the user is allowed to view</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Thrown if the user isn't authenticated</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.InternalServerError)">Thrown if there is an unhandled error</exception>
        public List<RemoteTestSetParameter> TestSet_RetrieveParameters(string project_id, string test_set_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveParameters");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Converts Id's to numbers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Ensures users are authorized to be viewing information related to projects
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId.Value);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Makes sure user is authorized to view test sets
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();

            try
            {
                //Ensure that they are requesting information within their project
                TestSet testSet = testSetManager.RetrieveById(projectId, testSetId);
                if (testSet.ProjectId != projectId)
                {
                    // A mismatch is reported as an AuthorizationViolation fault, not as an item
                    // outside the project.
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Gets the parameter values and puts them into a universal class
                List<TestSetParameter> tParameters = testSetManager.RetrieveParameterValues(testSetId);
                List<RemoteTestSetParameter> rParameters = new List<RemoteTestSetParameter>();
                // The values are copied field by field into the remote class. An empty result
                // gives an empty list.
                foreach (TestSetParameter tParameter in tParameters)
                {
                    RemoteTestSetParameter rParameter = new RemoteTestSetParameter();
                    rParameter.TestCaseParameterId = tParameter.TestCaseParameterId;
                    rParameter.TestSetId = tParameter.TestSetId;
                    rParameter.Name = tParameter.Name;
                    rParameter.Value = tParameter.Value;
                    rParameters.Add(rParameter);
                }
                // This return writes no exit log entry and does not flush.
                return rParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveParameters", exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveParameters", exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
