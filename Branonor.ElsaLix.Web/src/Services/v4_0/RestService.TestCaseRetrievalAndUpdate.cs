using System;
using System.Net;
using System.Linq;
using System.Web;
using System.Data;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Data.SqlClient;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// This class defines the REST web service
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Individual Test Case Methods

        /// <summary>
        /// Retrieves a test case by its unique identifier
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>The test case object</returns>
        public RemoteTestCase TestCase_RetrieveById(string project_id, string test_case_id)
        {
            const string METHOD_NAME = "TestCase_RetrieveById";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //Make sure we have a UserId to work with
            if (!IsAuthenticated)
            {
                // Each early exit logs the exit and flushes before throwing, so the log shows
                // matching enter and exit entries.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A session can be authenticated without a user id. Such a request is refused as well,
            // since every check below needs the id.
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Non-numeric ids are rejected during conversion, before any lookup runs.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure that the user belongs to this project
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked before the per-artifact permission check. A user
            // outside the project is rejected here whatever their role.
            if (!projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            try
            {
                //Get the project's template
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                RemoteTestCase remoteTestCase = null;

                // Ids share one number space: a positive value is a test case and a negative value
                // is a folder whose id is its absolute value. Zero takes the folder branch and
                // looks up folder 0.
                if (testCaseId > 0)
                {
                    //This is a case
                    TestCaseView testCaseView = testCaseManager.RetrieveById(projectId, testCaseId);
                    //If the test case isn't in the currently selected project, throw exception
                    if (testCaseView.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Get the custom property list for the test case
                    List<CustomProperty> customProperties = (new CustomPropertyManager()).CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase);

                    //Populate the web-service object from the business object
                    remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCaseView);

                    //Populate the custom properties
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCaseView, customProperties);

                    //Only get the test steps if we have permissions
                    if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.View))
                    {
                        //Retrieve the associated test steps
                        List<TestStepView> testSteps = testCaseManager.RetrieveStepsForTestCase(testCaseId);
                        //Get the custom property list for the test step
                        customProperties = (new CustomPropertyManager()).CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestStep);
                        List<RemoteTestStep> remoteTestSteps = new List<RemoteTestStep>();
                        foreach (TestStepView testStep in testSteps)
                        {
                            RemoteTestStep remoteTestStep = new RemoteTestStep();
                            PopulationFunctions.PopulateTestStep(remoteTestStep, testStep, projectId);
                            //Populate the custom properties
                            PopulationFunctions.PopulateCustomProperties(remoteTestStep, testStep, customProperties);
                            remoteTestSteps.Add(remoteTestStep);
                        }
                        remoteTestCase.TestSteps = remoteTestSteps;
                    }
                }
                else
                {
                    //This is a folder
                    TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(-testCaseId);
                    //If the folder isn't in the currently selected project, throw exception
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }
                    //Populate the web-service object from the business object
                    remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCaseFolder);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteTestCase;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a list of test cases that the current user owns
        /// </summary>
        /// <returns></returns>
        public List<RemoteTestCase> TestCase_RetrieveForOwner()
        {
            const string METHOD_NAME = "TestCase_RetrieveForOwner";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //Make sure we have a UserId to work with
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we have a UserId to work with
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                // Owned test cases are not filtered by project membership or permission here.
                List<TestCaseView> testCaseViews = testCaseManager.RetrieveByOwnerId(userId);

                //Populate the web-service object from the business object
                List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
                foreach (TestCaseView testCase in testCaseViews)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);

                    int projectTemplateId = new TemplateManager().RetrieveForProject(testCase.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = (new CustomPropertyManager()).CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);
                    //Populate the custom properties
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                    remoteTestCases.Add(remoteTestCase);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteTestCases;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region List Methods

        /// <summary>
        /// Retrives a test case list for a project, optionally filtering by folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The ID of the folder</param>
        /// <returns></returns>
        public List<RemoteTestCase> TestCase_RetrieveByFolder(string project_id, string test_case_folder_id)
        {
            const string METHOD_NAME = "TestCase_RetrieveByFolder";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //Make sure we have a UserId to work with
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseFolderId = RestUtils.ConvertToInt32(test_case_folder_id, "test_case_folder_id");

            //Make sure that the user belongs to this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //Get the project's template
            int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

            TestCaseManager testCaseManager = new TestCaseManager();

            //The folder id will be a positive number if it's there
            if (testCaseFolderId < 0)
            {
                testCaseFolderId = -testCaseFolderId;
            }

            // The folder is looked up in this project's folder list. A folder id from another
            // project therefore finds nothing, and the request gets an empty list.
            List<TestCaseFolderHierarchyView> folderList = testCaseManager.TestCaseFolder_GetList(projectId);
            TestCaseFolderHierarchyView folder = folderList.FirstOrDefault(f => f.TestCaseFolderId == testCaseFolderId);

            //If the folder doesn't exist, return an empty list, nothing more to do
            if (folder == null)
            {
                return new List<RemoteTestCase>();
            }

            //Get the test cases in this folder
            List<TestCaseView> testCaseViews = testCaseManager.Retrieve(projectId, "Name", true, 1, System.Int32.MaxValue, null, 0, testCaseFolderId, false, true);

            //Get the custom property list for the artifact
            List<CustomProperty> customProperties = (new CustomPropertyManager()).CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase);

            //Populate the web-service object from the business object
            List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
            // Test cases are listed one level below their folder, so "AAA" is appended to the
            // folder's indent level. For a folder at "AAB", the first case gets "AABAAA" and each
            // later case gets the next level from IncrementIndentLevel.
            string indentLevel = folder.IndentLevel + "AAA";
            foreach (TestCaseView testCase in testCaseViews)
            {
                RemoteTestCase remoteTestCase = new RemoteTestCase();
                PopulationFunctions.PopulateTestCase(remoteTestCase, testCase, indentLevel);

                //Populate the custom properties
                PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                remoteTestCases.Add(remoteTestCase);
                // Advance only after the current case has taken its level, so no two cases share
                // an indent level.
                indentLevel = HierarchicalList.IncrementIndentLevel(indentLevel);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
            Logger.Flush();
            return remoteTestCases;
        }
        #endregion

        /// <summary>
        /// Updates the specified test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteTestCase">The populated test case data object</param>
        public void TestCase_Update(string project_id, RemoteTestCase remoteTestCase)
        {
            const string METHOD_NAME = "TestCase_Update";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            // The id check runs before authentication, so a request without a TestCaseId fails
            // with ArgumentMissing even when the caller is not signed in.
            if (!remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_TestCaseIdMissing);
            }

            //Make sure we have a UserId to work with
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the user belongs to this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to edit test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the managers and template info
                TestCaseManager testCaseManager = new TestCaseManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                // The same sign rule as the read method applies: a negative TestCaseId updates
                // folder -TestCaseId instead of a test case.
                if (remoteTestCase.TestCaseId < 0)
                {
                    //This is a folder
                    TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(-remoteTestCase.TestCaseId.Value);
                    //If the test case isn't in the currently selected project, throw exception
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }
                    // Tracking has to start before the fields are assigned, or the name,
                    // description and date changes are not recorded for the update.
                    testCaseFolder.StartTracking();

                    testCaseFolder.Name = remoteTestCase.Name;
                    testCaseFolder.Description = remoteTestCase.Description;
                    // The client's LastUpdateDate is written into the entity. Concurrency
                    // conflicts raised during the save are handled by the
                    // OptimisticConcurrencyException catch below.
                    testCaseFolder.LastUpdateDate = remoteTestCase.LastUpdateDate;
                    testCaseManager.TestCaseFolder_Update(testCaseFolder);

                    return;
                }
                else
                {
                    //This is a case
                    TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, remoteTestCase.TestCaseId.Value);
                    //Get the custom properties for this artifact
                    ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(
                        projectId,
                        projectTemplateId,
                        remoteTestCase.TestCaseId.Value, Artifact.ArtifactTypeEnum.TestCase);

                    //If the test case isn't in the currently selected project, throw exception
                    if (testCase.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Update the test case business entity
                    UpdateFunctions.UpdateTestCaseData(projectTemplateId, testCase, remoteTestCase);
                    //Update the custom properties entity
                    UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, projectTemplateId);

                    //Save the changes
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                    //Update test steps if any
                    if (remoteTestCase.TestSteps != null && remoteTestCase.TestSteps.Count > 0)
                    {
                        foreach (RemoteTestStep remoteTestStep in remoteTestCase.TestSteps)
                        {
                            // Steps without an id are skipped. This path only edits existing steps
                            // and never adds new ones.
                            if (remoteTestStep.TestStepId != null)
                            {
                                // Steps are matched only against this test case's own steps. An id
                                // that belongs to another test case finds no match and is ignored.
                                var matchingTestSteps = from TestStep ts in testCase.TestSteps
                                         where ts.TestStepId == remoteTestStep.TestStepId.Value
                                         select ts;
                                if (matchingTestSteps.Count() > 0)
                                {
                                    // Step ids are unique, so at most one step matches.
                                    TestStep testStep = matchingTestSteps.First();
                                    //Need to retrieve the old custom-properties
                                    ArtifactCustomProperty artifactCustomProperty2 = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(
                                       projectId,
                                       projectTemplateId,
                                       remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep);

                                    // Step fields are changed on the test case's step collection
                                    // and are saved together with the test case by Update.
                                    UpdateFunctions.UpdateTestStepData(testStep, remoteTestStep);
                                    //Update the custom properties entity
                                    UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty2, remoteTestStep, projectId, Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, projectTemplateId);

                                    //Save the changes
                                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty2, userId, null, true);
                                }
                            }
                        }
                    }

                    //Store the old dictionary list so we can send a notification about the changes
                    Dictionary<String, Object> originalValues = testCase.ExtractChanges();
                    // Snapshot of the custom properties for the notification, taken before the
                    // test case itself is saved.
                    ArtifactCustomProperty originalCustomProperties = CustomPropertyHelper.Clone(artifactCustomProperty);

                    //Save the test case -- bypass source code check-in
                    testCaseManager.Update(testCase, userId, null, true);

                    //Now notify all interested users, but make sure this doesn't fail
                    try
                    {
                        testCase.ApplyChanges(originalValues);
                        NotificationManager notificationManager = new NotificationManager();
                        notificationManager.SendNotificationForArtifact(testCase, originalCustomProperties);
                    }
                    catch (Exception exception)
                    {
                        // Logged with the artifact token so a failed notification can be traced to
                        // the test case.
                        Logger.LogErrorEvent("TestCase_Update", exception, "Sending message for " + testCase.ArtifactToken);
                    }
                    return;
                }
            }
            //Catch Concurrency and not-exists exceptions:
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }
    }
}
