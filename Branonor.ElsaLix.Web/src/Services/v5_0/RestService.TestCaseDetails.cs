using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;

using System.ServiceModel.Activation;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using System.ServiceModel.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService
    {
        #region Test Cases

        /// <summary>
        /// Retrieves the values of all the custom test case parameters for a test case
        ///     GET /{project}/test-cases/{id}/parameters
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve the test cases from, e.g. /5/test-case/24/parameters</param>
        /// <param name="test_case_id">The id of the test case to retreive</param>
        /// <returns>List of test case parameters</returns>
        /// <remarks>
        /// 3.0
        /// </remarks>
        public List<RemoteTestCaseParameter> TestCase_RetrieveParameters(string project_id, string test_case_id)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_RetrieveParameters";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                // The log is flushed before every early throw, because the fault leaves the method
                // without reaching the normal exit logging.
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the current user
            int? userId = AuthenticatedUserId;
            // A session can be authenticated but still lack a user id. That is treated the same as
            // not being signed in.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project and test id params
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The parameter name is passed along so a non-numeric value can be reported against
            // the right route parameter.
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure user belongs to the appropriate project
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked before role permissions. This way a user outside the
            // project gets the project-specific message and not a permission message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure user has the necessary permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                //First make sure that the user is also authorized to access this artifact with the correct permissions (singular view)
                if (testCaseManager.RetrieveById(projectId, testCaseId).ProjectId != projectId)
                {
                    // The test case is loaded only to confirm it belongs to the project in the
                    // route. A missing id is handled by the ArtifactNotExistsException branch
                    // below.
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Now retrieve the test case parameters
                List<TestCaseParameter> remoteTestCaseParameters = testCaseManager.RetrieveParameters(testCaseId);
                // Only id, test case id, name and default value are copied into each DTO. An empty
                // parameter list gives an empty result.
                return (from p in remoteTestCaseParameters select new RemoteTestCaseParameter { TestCaseParameterId = p.TestCaseParameterId, TestCaseId = p.TestCaseId, Name = p.Name, DefaultValue = p.DefaultValue }).ToList();
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log, but not a severe error as could be caused by trying to access a non-existent artifact
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                // Missing artifacts are logged as warnings, not errors, but are still converted
                // into a fault for the caller.
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a test case object by its id within a project
        ///     GET /{project}/test-cases/{id}
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve the test cases from</param>
        /// <param name="test_case_id">The id of the test case to retreive</param>
        /// <returns>Test case</returns>
        /// <remarks>
        /// 3.0
        /// </remarks>
        public RemoteTestCase TestCase_RetrieveById(string project_id, string test_case_id)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_RetrieveById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the current user
            int? userId = AuthenticatedUserId;
            // A session can be authenticated but still lack a user id. That is treated the same as
            // not being signed in.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project and test id params
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The parameter name is passed along so a non-numeric value can be reported against
            // the right route parameter.
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure user belongs to the appropriate project
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked before role permissions. This way a user outside the
            // project gets the project-specific message and not a permission message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure user has the necessary permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }
            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            try
            {
                //First retrieve the project template Id for use later when getting the custom properties
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //First retrieve the data object
                TestCaseView testCase = testCaseManager.RetrieveById(projectId, testCaseId);

                //Also retrieve the custom properties
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testCaseId, Artifact.ArtifactTypeEnum.TestCase);

                //Now make sure that the user is also authorized to access this artifact with the correct permissions (singular view)
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the remote data object
                RemoteTestCase remoteTestCase = new RemoteTestCase();
                DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                // A test case with no stored custom property row is returned without custom field
                // values.
                if (artifactCustomProperty != null)
                {
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestCase, artifactCustomProperty);
                }

                //If authorized to view test run steps, also return those
                if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.View))
                {
                    //Get custom properties for test steps
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestStep);

                    List<TestStepView> testSteps = testCaseManager.RetrieveStepsForTestCase(testCaseId);
                    // When the test case has no steps, this leaves an empty list, which is
                    // different from steps being withheld for lack of permission.
                    remoteTestCase.TestSteps = new List<RemoteTestStep>();
                    foreach (TestStepView testStep in testSteps)
                    {
                        RemoteTestStep remoteTestStep = new RemoteTestStep();
                        // The step is populated with the project id of the loaded test case, which
                        // the check above has made equal to projectId.
                        DataObjects.PopulationFunctions.PopulateTestStep(remoteTestStep, testStep, testCase.ProjectId);
                        DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestStep, testStep, customProperties);
                        remoteTestCase.TestSteps.Add(remoteTestStep);
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestCase;
            }
            catch (ArtifactNotExistsException)
            {
                //Log, but not a severe error as could be caused by trying to access a non-existent artifact
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                // A missing test case becomes 404 with a fixed message.
                throw new WebFaultException<String>(Resources.Messages.TestCaseDetails_ArtifactNotExists, System.Net.HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // Any other failure becomes 400 carrying the exception message. Faults thrown
                // inside the try, such as ItemNotBelongToProject, are caught and rewrapped here as
                // well.
                throw new WebFaultException<String>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a test case folder object by its id within a project
        ///     GET /{project}/test-cases/folders/{id}
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve the test cases from</param>
        /// <param name="test_case_folder_id">The id of the test case folder to retreive</param>
        /// <returns>Test case folder</returns>
        /// <remarks>
        /// 3.0
        /// </remarks>
        public RemoteTestCaseFolder TestCase_RetrieveFolderById(string project_id, string test_case_folder_id)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_RetrieveFolderById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the current user
            int? userId = AuthenticatedUserId;
            // A session can be authenticated but still lack a user id. That is treated the same as
            // not being signed in.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project and test id params
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The parameter name is passed along so a non-numeric value can be reported against
            // the right route parameter.
            int testCaseFolderId = RestUtils.ConvertToInt32(test_case_folder_id, "test_case_folder_id");

            //Make sure user belongs to the appropriate project
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked before role permissions. This way a user outside the
            // project gets the project-specific message and not a permission message.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure user has the necessary permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }
            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                //First retrieve the data object
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(testCaseFolderId);

                //In case the object doesn't exist
                if (testCaseFolder == null)
                {
                    // A missing folder returns null instead of raising a not-found fault. The
                    // project check below is skipped in that case.
                    return null;
                }

                //Now make sure that the user is also authorized to access this artifact with the correct permissions (singular view)
                if (testCaseFolder.ProjectId != projectId)
                {
                    // The folder lookup takes no project id, so this comparison is the only thing
                    // that keeps folders of other projects hidden.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the remote data object
                RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                DataObjects.PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestCaseFolder;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }


        /// <summary>
        /// Retrieves a list of all test cases belonging to the current user
        ///     GET project/{project-id}/test-cases/owner
        /// </summary>
        /// <returns>List of test cases</returns>
        /// <remarks>
        /// 3.0
        /// </remarks>
        public List<RemoteTestCase> TestCase_RetrieveForOwner()
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_RetrieveForOwner";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the current user
            int? userIdTemp = AuthenticatedUserId;
            if (!userIdTemp.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Only the authenticated user's own id is used. The caller cannot ask for another
            // owner.
            int userId = userIdTemp.Value;

            try
            {
                //Retrieve the test cases
                TestCaseManager testCaseManager = new TestCaseManager();
                // This call takes no project id. It returns the user's test cases from every
                // project, and no membership or permission check runs for them here.
                List<TestCaseView> testCases = testCaseManager.RetrieveByOwnerId(userId);

                //For each one, also retrieve the associated custom properties.
                //Retrieve the custom property definitions for the artifact-type
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definitions are read per project template, because the owned test
                // cases can come from several projects.

                //Populate the remote data object
                List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
                foreach (TestCaseView testCase in testCases)
                {
                    int projectTemplateId = new TemplateManager().RetrieveForProject(testCase.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

                    //Convert each one
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    DataObjects.PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                    remoteTestCases.Add(remoteTestCase);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestCases;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates an existing test case and its existing test steps
        ///     POST /{project-id}/test-cases
        /// </summary>
        /// <param name="project_id">The id of the current project that the test case belongs to</param>
        /// <param name="remoteTestCase">The test case object to be updated</param>
        /// <remarks>
        /// 3.0
        /// </remarks>
        public void TestCase_Update(String project_id, RemoteTestCase remoteTestCase)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_Update";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid object
            if (!remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestCaseIdMissing);
            }

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Get the current user
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the project id to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure user belongs to the appropriate project
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked before role permissions. This way a user outside the
            // project gets the project-specific message and not a permission message.
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure user has the necessary permissions
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.Services_NotAuthorizedModifyTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Call the business object to do the update
            try
            {
                //First retrieve the project template Id for use later when getting the custom properties
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                TestCaseManager testCaseManager = new TestCaseManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The test case is loaded with its steps, so the step loop below can match ids in
                // memory without a query per step.
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, remoteTestCase.TestCaseId.Value);
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestCase.TestCaseId.Value, Artifact.ArtifactTypeEnum.TestCase);

                //Now make sure that the user is also authorized to access this artifact with the correct permissions (singular view)
                if (testCase.ProjectId != projectId)
                {
                    // This stops an item from another project being edited through a project the
                    // user can access.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the artifact
                DataObjects.UpdateFunctions.UpdateTestCaseData(projectTemplateId, testCase, remoteTestCase);

                //Call the functions to update the custom propert values passed
                DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, projectTemplateId);
                //Save the custom properties
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                //Now update any steps
                //We don't allow adding/removing steps since that would invalidate test runs/results
                if (remoteTestCase.TestSteps != null)
                {
                    foreach (RemoteTestStep remoteTestStep in remoteTestCase.TestSteps)
                    {
                        // A step with no id is ignored rather than inserted. The set of steps
                        // stays the same, and only the content of existing steps changes.
                        if (remoteTestStep.TestStepId.HasValue)
                        {
                            // Steps are matched only against those already loaded with this test
                            // case. A step id from another test case finds nothing and is skipped,
                            // so a request can never edit a step outside the test case it names.
                            TestStep testStep = testCase.TestSteps.FirstOrDefault(s => s.TestStepId == remoteTestStep.TestStepId.Value);
                            if (testStep != null)
                            {
                                // Custom properties are looked up and saved once per matched step,
                                // so a request with many steps makes as many round trips.
                                ArtifactCustomProperty artifactStepCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep);
                                // The step entity is changed in memory here. It is written later,
                                // together with the test case, by testCaseManager.Update.
                                DataObjects.UpdateFunctions.UpdateTestStepData(testStep, remoteTestStep);
                                DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactStepCustomProperty, remoteTestStep, projectId, Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, projectTemplateId);
                                customPropertyManager.ArtifactCustomProperty_Save(artifactStepCustomProperty, userId);
                            }
                        }
                    }
                }

                //Send a notification about the change, first get a clone of the pre-change objects and extract the changed values
                Dictionary<String, Object> changesMap = ArtifactHelper.ExtractChanges(testCase);
                // The changed values are captured before Update and put back onto the entity
                // afterwards with ApplyChanges. The notification then sees what changed and not
                // only the saved state. The custom property clone is taken after its save above,
                // so it holds the new values.
                ArtifactCustomProperty artifactCustomPropertyClone = CustomPropertyHelper.Clone(artifactCustomProperty);

                //Save the new test case
                testCaseManager.Update(testCase, userId);

                //Send the notification email
                try
                {
                    //Repopulate the changes DTO so that it contains all the updated fields
                    ArtifactHelper.ApplyChanges(testCase, changesMap);
                    new NotificationManager().SendNotificationForArtifact(testCase, artifactCustomPropertyClone);
                }
                catch (Exception exception)
                {
                    // A failed notification is only logged. By this point the test case and its
                    // custom properties are already saved, so the caller still sees success.
                    Logger.LogErrorEvent("TestCase_Update", exception, "Sending message for " + testCase.ArtifactToken);
                }
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                //Log, but not a severe error as could be caused by two users updating the same item at about the same time.
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                // This is raised when the row changed after it was loaded, for example by two
                // users saving the same item at about the same time.
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Log, but not a severe error as could be caused by trying to update a non-existent artifact
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists);
                // The missing-artifact case is logged and then becomes 404 with a fixed message.
                Logger.Flush();
                throw new WebFaultException<String>(Resources.Messages.TestCaseDetails_ArtifactNotExists, System.Net.HttpStatusCode.NotFound);
            }
        }

        #endregion

    }
}
