using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data.Entity;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Runtime.Serialization.Json;
using System.Data;

using System.Web;
using System.Web.Security;
using System.Data.Objects;
using System.Net;
using System.Security.Principal;
using System.Xml.XPath;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Class that implements the actual ElsaLix services interface
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Lists the child folders under a parent in a project, with a parent id of null meaning
        /// the root. When a release id is given, folders come from the release-specific view
        /// instead.
        /// </summary>
        public List<RemoteTestCaseFolder> TestCase_RetrieveFoldersByParent(string project_id, string parent_test_case_folder_id,
            string release_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveFoldersByParent";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Validate Authentication and Authorization
            //First need to see if we've passed authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we can retrieve the authenticated user
            int? userId = AuthenticatedUserId;

            //Authenticated, but we don't know who.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the project, release and parent folder id's into integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Null or empty strings become null here, which selects the root folders and the
            // non-release branch.
            int? parentIdInt = RestUtils.ConvertToInt32Nullable(parent_test_case_folder_id, "parent_test_case_folder_id");
            int? releaseIdInt = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Now make sure user can view this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId.Value);
            // Project membership is checked before the role permission, so a user outside the
            // project gets the project message rather than the view message.
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure we have the necessary permission to select the test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                List<RemoteTestCaseFolder> remoteTestCaseFolders = new List<RemoteTestCaseFolder>();

                //We need to determine whether we are outputting a list of folders in the root or nested beneath a parent (which could be null to represent root)
                if (releaseIdInt.HasValue)
                {
                    List<TestCaseFolderReleaseView> testCaseFoldersList = testCaseManager.TestCaseFolder_GetByParentIdForRelease(projectId, parentIdInt, releaseIdInt.Value, null, true);
                    foreach (TestCaseFolderReleaseView testCaseFolder in testCaseFoldersList)
                    {
                        RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                        PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);
                        remoteTestCaseFolders.Add(remoteTestCaseFolder);
                    }
                }
                else
                {
                    List<TestCaseFolder> testCaseFoldersList = testCaseManager.TestCaseFolder_GetByParentId(projectId, parentIdInt, null, true);
                    foreach (TestCaseFolder testCaseFolder in testCaseFoldersList)
                    {
                        RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                        PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);
                        remoteTestCaseFolders.Add(remoteTestCaseFolder);
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                //Return the list
                return remoteTestCaseFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of all the parameters within a specified test step
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <param name="test_step_id">The ID of the test step</param>
        /// <returns>The list of parameters</returns>
        public List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(string project_id, string test_case_id, string test_step_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveStepParameters";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Validate Authentication and Authorization
            //First need to see if we've passed authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we can retrieve the authenticated user
            int? userId = AuthenticatedUserId;

            //Authenticated, but we don't know who.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the project, test case and step id's into integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

            //Now make sure user can view this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId.Value);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure we have the necessary permission to select the test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                //Retrieve the test case
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                // A test case from another project is reported as an authorization fault, not as
                // not-found, so a caller cannot probe ids in other projects.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Validate that the test step is in the test case
                if (testCase.TestSteps.FirstOrDefault(s => s.TestStepId == testStepId) == null)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                // Values are read by step id alone, which is why the ownership checks above must
                // run first.
                List<TestStepParameter> parameterValues = testCaseManager.RetrieveParameterValues(testStepId);
                List<RemoteTestStepParameter> remoteParameterValues = new List<RemoteTestStepParameter>();
                foreach (TestStepParameter parameterValue in parameterValues)
                {
                    RemoteTestStepParameter remoteTestStepParameter = new RemoteTestStepParameter();
                    remoteTestStepParameter.Name = parameterValue.Name;
                    remoteTestStepParameter.Value = parameterValue.Value;
                    remoteParameterValues.Add(remoteTestStepParameter);
                }

                return remoteParameterValues;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Used to move a test step within a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case to update</param>
        /// <param name="source_test_step_id">The id of the test step to move</param>
        /// <param name="destination_test_step_id">The id of the test step that the source test step will be placed after. If null or empty then placed first.</param>
        public void TestCase_MoveStep(string project_id, string test_case_id, string source_test_step_id, string destination_test_step_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_MoveStep";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Validate Authentication and Authorization
            //First need to see if we've passed authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we can retrieve the authenticated user
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Read once after the check so later code uses a plain int.
            int userId = this.AuthenticatedUserId.Value;

            //First convert the project, test case and step id's into integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int sourceTestStepId = RestUtils.ConvertToInt32(source_test_step_id, "source_test_step_id");
            // Left null when the destination is empty, which the manager takes as "move to first
            // position".
            int? destTestStepId = RestUtils.ConvertToInt32Nullable(destination_test_step_id, "destination_test_step_id");

            //Now make sure user can view this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure we have the necessary permission to over-write the test case and its steps
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            //First make sure the test case belongs to this project
            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                // Mismatched project is reported as ItemNotBelongToProject here, unlike the read
                // method, which uses AuthorizationViolation.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Make sure that both the source and destination test steps are in the test case
                bool sourceStepFound = false;
                bool destStepFound = false;
                foreach (var testStep in testCase.TestSteps)
                {
                    if (testStep.TestStepId == sourceTestStepId)
                    {
                        sourceStepFound = true;
                    }
                    // A null destination means "place first", so it counts as found on any step;
                    // with no steps at all it stays false and the call is rejected.
                    if (!destTestStepId.HasValue || testStep.TestStepId == destTestStepId.Value)
                    {
                        destStepFound = true;
                    }
                }
                if (!sourceStepFound)
                {
                    throw CreateFault("TestStepNotInTestCase", "The source test step id cannot be found in the test case");
                }
                if (!destStepFound)
                {
                    throw CreateFault("TestStepNotInTestCase", "The destination test step id cannot be found in the test case");
                }

                //Now move the test step
                testCaseManager.MoveStep(testCaseId, sourceTestStepId, destTestStepId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Used to delete a test step from a test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="test_step_id">The id of the test step</param>
        public void TestCase_DeleteStep(string project_id, string test_case_id, string test_step_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_DeleteStep";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Validate Authentication and Authorization
            //First need to see if we've passed authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we can retrieve the authenticated user
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //First convert the project, test case and step id's into integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

            //Now make sure user can view this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure we have the necessary permission to delete the test steps
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            try
            {
                //See if the step is attached to the particular test case
                TestCaseManager testCaseManager = new TestCaseManager();
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                // A step missing from this test case returns quietly with success rather than a
                // fault, and this check runs before the project check below, so a missing step
                // never reaches it.
                if (testCase.TestSteps.Count == 0 || !testCase.TestSteps.Any(s => s.TestStepId == testStepId))
                {
                    Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test step");
                    return;
                }
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // The step is flagged as deleted under this user, not removed from the test case
                // here.
                testCaseManager.MarkStepAsDeleted(userId, testCaseId, testStepId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Used to add a test step in a test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="remoteTestStep">The data item to be inserted - id must be null or empty. parent id must be included.</param>
        /// <returns>The inserted data item id populated.</returns>
        public RemoteTestStep TestCase_AddStep(string project_id, string test_case_id, RemoteTestStep remoteTestStep)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_AddStep";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the test step id is null - that's not valid for ADD
            if (remoteTestStep.TestStepId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestStepIdNotNull);
            }

            //Validate Authentication and Authorization
            //First need to see if we've passed authentication
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we can retrieve the authenticated user
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //First convert the project id and test case ids into integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Now make sure user can view this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(userId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure we have the necessary permission to create the test steps
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestSteps, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the project's template id
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                TestCaseManager testCaseManager = new TestCaseManager();

                //Make sure the test case belongs to this project
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                // Checked before inserting so no step is created on a test case outside this
                // project.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // The new id is written back onto the incoming object, which is returned as the
                // response and also keys the custom property lookup below.
                remoteTestStep.TestStepId = testCaseManager.InsertStep(
                    userId,
                    testCaseId,
                    (remoteTestStep.Position >= 1) ? remoteTestStep.Position : (int?)null,
                    remoteTestStep.Description,
                    remoteTestStep.ExpectedResult,
                    remoteTestStep.SampleData,
                    true
                    );

                //Now populate the custom properties, using new insert API
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // This runs after the step insert, so a validation failure below marks the new
                // step as deleted before throwing.
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep, true);
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestStep, projectId, Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, templateId);
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    testCaseManager.MarkStepAsDeleted(userId, testCaseId, remoteTestStep.TestStepId.Value);
                    throw CreateValidationException(validationMessages);
                }
                // Only reached when validation returned null or an empty dictionary.
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteTestStep;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                // Rethrown as is, not passed through ConvertExceptions as in the read methods, so
                // callers see the original exception type.
                throw;
            }
        }

    }
}
