using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Retrieves a particular test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>The test case</returns>
        public RemoteTestCase TestCase_RetrieveById(string project_id, string test_case_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveById");

            //First check that they are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Even after authentication succeeds, a request without a user ID is refused, because
            // the membership lookup below needs the ID.
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs into the correct datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The IDs arrive as URL strings; the conversion helper is given each parameter's name
            // for its error report.
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Get the project for the user and make sure the project exists and the user is a member
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            // Membership is checked against the user's own project list. A project that does not
            // exist and one the user does not belong to get the same 401 response.
            ProjectForUserView project = projects.Where(p => p.ProjectId == projectId).FirstOrDefault();
            if (project == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(
                    String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId),
                    HttpStatusCode.Unauthorized
                );
            }

            //Next see if the user is authorized...
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(
                    Resources.Messages.Services_NotAuthorizedViewTestCases, 
                    HttpStatusCode.Unauthorized
                );
            }

            //Get the current template of the project
            TemplateManager templateManager = new TemplateManager();
            // Custom property definitions depend on the project's template, so the template ID
            // must be resolved before any custom properties are read.
            int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Next call the business layer to get the test case
            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                TestCaseView testCase = testCaseManager.RetrieveById(projectId, testCaseId);
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testCaseId, Artifact.ArtifactTypeEnum.TestCase, true);
                // The project check comes after both lookups. Any fault raised here is caught by
                // the general handler below and returned as HTTP 400 with its message.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate properties
                RemoteTestCase item = new RemoteTestCase();
                PopulationFunctions.PopulateTestCase(item, testCase);
                // Custom properties are copied only when a record exists for this test case. A
                // test case with no custom property values is still returned.
                if (customProperties != null)
                {
                    PopulationFunctions.PopulateCustomProperties(item, customProperties);
                }

                //See if we need to generate the steps, user has permission
                if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.View))
                {
                    //Get the test steps
                    List<CustomProperty> remoteTestStepCustomProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestStep, false, false);
                    List<TestStepView> testSteps = testCaseManager.RetrieveStepsForTestCase(testCaseId);
                    item.TestSteps = new List<RemoteTestStep>();
                    foreach (TestStepView testStep in testSteps)
                    {
                        RemoteTestStep remoteTestStep = new RemoteTestStep();
                        PopulationFunctions.PopulateTestStep(remoteTestStep, testStep, testCase.ProjectId);
                        PopulationFunctions.PopulateCustomProperties(remoteTestStep, testStep, remoteTestStepCustomProperties);
                        item.TestSteps.Add(remoteTestStep);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveById");
                Logger.Flush();
                return item;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveById", Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveById", exception);
                //Convert the exception to a SOAP fault
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves a particular test case folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The ID of the test case folder</param>
        /// <returns>The test case folder</returns>
        public RemoteTestCaseFolder TestCase_RetrieveFolderById(string project_id, string test_case_folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolderById");

            //First check that they are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs into the correct datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseFolderId = RestUtils.ConvertToInt32(test_case_folder_id, "test_case_folder_id");

            //Get the project for the user and make sure the project exists and the user is a member
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            ProjectForUserView project = projects.Where(p => p.ProjectId == projectId).FirstOrDefault();
            if (project == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException<string>(
                    String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId),
                    HttpStatusCode.Unauthorized
                );
            }

            //Next see if the user is authorized...
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException<string>(
                    Resources.Messages.Services_NotAuthorizedViewTestCases,
                    HttpStatusCode.Unauthorized
                );
            }

            //Next call the business layer to get the folder
            TestCaseManager testCaseManager = new TestCaseManager();
            try
            {
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(testCaseFolderId);
                // A folder ID that is not found returns null, so the client gets an empty response
                // rather than a 404.
                if (testCaseFolder == null)
                {
                    return null;
                }

                // Folder IDs are looked up without the project, so ownership has to be checked
                // explicitly. The mismatch fault is then passed through ConvertExceptions below.
                if (testCaseFolder.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate properties
                RemoteTestCaseFolder item = new RemoteTestCaseFolder();
                PopulationFunctions.PopulateTestCaseFolder(item, testCaseFolder);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolderById");
                Logger.Flush();
                return item;
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolderById", exception);

                //Convert the exception to a SOAP fault
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves an enumerated list of the test cases assigned to the current user
        /// </summary>
        /// <returns>The list of test cases assigned the current user</returns>
        public List<RemoteTestCase> TestCase_RetrieveForOwner()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveForOwner");

            //First check that they are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveForOwner");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveForOwner");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Next call the business layer to get the artifacts we need
            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                //Get list of matching test cases
                List<TestCaseView> testCases = testCaseManager.RetrieveByOwnerId(userId);

                //Get the list of all custom properties for this artifact type, per project template

                //Populate properties
                List<RemoteTestCase> items = new List<RemoteTestCase>();
                // If the user owns no test cases, an empty list is returned rather than null.
                foreach (TestCaseView testCase in testCases)
                {
                    RemoteTestCase item = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(item, testCase);
                    int templateId = new TemplateManager().RetrieveForProject(testCase.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(item, testCase, customProperties);
                    items.Add(item);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveForOwner");
                Logger.Flush();
                return items;
            }
            catch (Exception exception)
            {
                //Log the error
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveForOwner", exception);

                //Convert the exception to a SOAP fault
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates an existing test case in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteTestCase">The test case object to update</param>
        /// <remarks>The test case must include its ID</remarks>
        public void TestCase_Update(string project_id, RemoteTestCase remoteTestCase)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Update");

            //First make sure the testCaseId isn't null
            if (!remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestCaseIdMissing);
            }

            //Next check that they are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs into the correct datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Get the project for the user and make sure the project exists and the user is a member
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            ProjectForUserView project = projects.Where(p => p.ProjectId == projectId).FirstOrDefault();
            if (project == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Update");
                Logger.Flush();
                throw new WebFaultException<string>(
                    String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId),
                    HttpStatusCode.Unauthorized
                );
            }

            //Next see if the user is authorized...
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Update");
                Logger.Flush();
                throw new WebFaultException<string>(
                    Resources.Messages.Services_NotAuthorizedModifyTestCases,
                    HttpStatusCode.Unauthorized
                );
            }

            try
            {
                //Get the current template of the project
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Next call the business layer to get the test case that we need
                TestCaseManager testCaseManager = new TestCaseManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, remoteTestCase.TestCaseId.Value);
                ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestCase.TestCaseId.Value, Artifact.ArtifactTypeEnum.TestCase, true);
                // Check that the test case belongs to the requested project before anything is
                // copied or saved, so a project the caller is a member of cannot be used to edit
                // an item in another project.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate properties
                UpdateFunctions.UpdateTestCaseData(testCase, remoteTestCase);
                UpdateFunctions.UpdateCustomPropertyData(ref customProperties, remoteTestCase, remoteTestCase.ProjectId, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, templateId);
                // Custom properties are saved here, before any step changes and before
                // testCaseManager.Update. They are therefore already stored even if the later
                // Update throws a concurrency conflict.
                customPropertyManager.ArtifactCustomProperty_Save(customProperties, userId);

                //See if we need to update any steps
                if (remoteTestCase.TestSteps != null)
                {
                    foreach (RemoteTestStep remoteTestStep in remoteTestCase.TestSteps)
                    {
                        //We can only update existing steps
                        if (remoteTestStep.TestStepId.HasValue)
                        {
                            // Only steps that already belong to this test case are matched. A step
                            // ID from another test case finds nothing here and is skipped without
                            // any error, and steps with no ID are never created.
                            TestStep testStep = testCase.TestSteps.Where(s => s.TestStepId == remoteTestStep.TestStepId.Value).FirstOrDefault();
                            if (testStep != null)
                            {
                                //Load the custom properties for this step
                                ArtifactCustomProperty customProperties2 = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep, true);
                                UpdateFunctions.UpdateTestStepData(testStep, remoteTestStep);
                                UpdateFunctions.UpdateCustomPropertyData(ref customProperties2, remoteTestStep, remoteTestCase.ProjectId, Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, templateId);
                                customPropertyManager.ArtifactCustomProperty_Save(customProperties2, userId);
                            }
                        }
                    }
                }

                //Keep the changes and custom properties for the notification
                Dictionary<string, object> changes = ArtifactHelper.ExtractChanges(testCase);
                // Snapshot the custom property values now, so the notification later gets its own
                // copy of the values that were just saved.
                ArtifactCustomProperty notificationCustomProperties = CustomPropertyHelper.Clone(customProperties);

                //Call the business object to make the update and send any notifications
                testCaseManager.Update(testCase, userId);
                // Notification errors are only logged. The update has already been committed by
                // this point, so a failed notification must not turn a successful save into an
                // error for the caller.
                try
                {
                    ArtifactHelper.ApplyChanges(testCase, changes);
                    new NotificationManager().SendNotificationForArtifact(testCase, notificationCustomProperties, null, null);
                }
                catch (Exception notificationException)
                {
                    Logger.LogErrorEvent("TestCase_Update", notificationException, "Sending message for " + testCase.ArtifactToken);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Update", exception.Message);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Update", Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
            }
        }

        /// <summary>
        /// Updates an existing test case folder in the system
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteTestCaseFolder">The test case folder object to update</param>
        /// <remarks>The test case folder must include its ID</remarks>
        public void TestCase_UpdateFolder(string project_id, RemoteTestCaseFolder remoteTestCaseFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_UpdateFolder");

            //First make sure the testCaseFolderId isn't null
            if (!remoteTestCaseFolder.TestCaseFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_UpdateFolder");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestCaseIdMissing);
            }

            //Next check that they are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs into the correct datatypes
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Get the project for the user and make sure the project exists and the user is a member
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            ProjectForUserView project = projects.Where(p => p.ProjectId == projectId).FirstOrDefault();
            if (project == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(
                    String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId),
                    HttpStatusCode.Unauthorized
                );
            }

            //Next see if the user is authorized...
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(
                    Resources.Messages.Services_NotAuthorizedModifyTestCases,
                    HttpStatusCode.Unauthorized
                );
            }

            //Next call the business layer to get the test case folder
            TestCaseManager testCaseManager = new TestCaseManager();
            try
            {
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(remoteTestCaseFolder.TestCaseFolderId.Value);
                // If the folder is not found, nothing is updated and the call still returns
                // normally.
                if (testCaseFolder != null)
                {
                    // Check that the folder belongs to this project before copying the client's
                    // values into it.
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                    //Populate properties
                    UpdateFunctions.UpdateTestCaseFolderData(testCaseFolder, remoteTestCaseFolder);

                    //Call the business object to make the update
                    testCaseManager.TestCaseFolder_Update(testCaseFolder);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_UpdateFolder", exception.Message);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_UpdateFolder", exception);
                Logger.Flush();

                //Convert the exception to a SOAP fault
                throw ConvertExceptions(exception);
            }
        }
    }
}
