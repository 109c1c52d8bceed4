using System;
using System.Net;
using System.Linq;
using System.ServiceModel;
using System.Collections.Generic;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Resources;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Implementation of the RESTful web-services for version 4.0 and above
    /// </summary>
    public partial class RestService : Web.Services.Rest.RestServiceBase, v4_0.IRestService
    {
        /// <summary>
        /// Creates a new test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="parent_test_set_folder_id">The ID of the test set folder to put this set in</param>
        /// <param name="remoteTestSet">The data-item to be inserted</param>
        /// <returns>The newly created test set</returns>
        public DataObjects.RemoteTestSet TestSet_Create(string project_id, string parent_test_set_folder_id, DataObjects.RemoteTestSet remoteTestSet)
        {
            //Logging Code----------------
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Create");

            //Make sure we have a test set
            if (remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TestSetIdNotNull);
            }

            //Authorize the call
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Create");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Create");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = (int)AuthenticatedUserId;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int? parentTestSetFolderId = RestUtils.ConvertToInt32Nullable(parent_test_set_folder_id, "parent_test_set_folder_id");

            //See if this project exists
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Create");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //See if the user is authorized to create test sets
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Create");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Messages.Services_NotAuthorizedCreateTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the default template for the project
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Set the userId
            int creatorId = userId;
            if (remoteTestSet.CreatorId.HasValue)
            {
                creatorId = remoteTestSet.CreatorId.Value;
            }

            //Add the ProjectId to the test set (not there when calling from the web-API)
            remoteTestSet.ProjectId = projectId;

            //Use a manager to create the data-item
            TestSetManager manager = new TestSetManager();
            if (parentTestSetFolderId.HasValue && parentTestSetFolderId.Value < 0)
            {
                parentTestSetFolderId = -parentTestSetFolderId.Value;
            }

            //Validate the custom properties before adding the test set
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteTestSet, projectId, Artifact.ArtifactTypeEnum.TestSet, 0, projectTemplateId);
            if (preValidationErrors != null && preValidationErrors.Count > 0)
            {
                throw CreateValidationException(preValidationErrors);
            }
            remoteTestSet.TestSetId = manager.Insert(
                userId, projectId, parentTestSetFolderId,
                remoteTestSet.ReleaseId,
                creatorId,
                remoteTestSet.OwnerId,
                (TestSet.TestSetStatusEnum)remoteTestSet.TestSetStatusId,
                remoteTestSet.Name,
                remoteTestSet.Description,
                remoteTestSet.PlannedDate,
                TestRun.TestRunTypeEnum.Manual,
                remoteTestSet.AutomationHostId,
                remoteTestSet.RecurrenceId == null ? (TestSet.RecurrenceEnum?)null : (TestSet.RecurrenceEnum?)remoteTestSet.RecurrenceId,
                false,
                false,
                null,
                null,
                null);

            //Now we need to update any custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestSet, (int)remoteTestSet.ProjectId, Artifact.ArtifactTypeEnum.TestSet, (int)remoteTestSet.TestSetId, projectTemplateId);
            if (validationMessages != null && validationMessages.Count > 0)
            {
                throw CreateValidationException(validationMessages);
            }
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            //Send any notifications
            manager.SendCreationNotification((int)remoteTestSet.TestSetId, artifactCustomProperty);

            //Return
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Create");
            Logger.Flush();
            return remoteTestSet;
        }

        /// <summary>
        /// Creates a new folder for test sets
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="parent_test_set_folder_id">The ID of the parent test set folder to put this folder in</param>
        /// <param name="remoteTestSet">The data-item to be inserted (name, description, etc.)</param>
        /// <returns>The newly created test set folder (with a negative id)</returns>
        public DataObjects.RemoteTestSet TestSet_CreateFolder(string project_id, string parent_test_set_folder_id, DataObjects.RemoteTestSet remoteTestSet)
        {
            //Logging Code----------------
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_CreateFolder");

            //Make sure we have a test set
            if (remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_CreateFolder");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TestSetIdNotNull);
            }

            //Authorize the call
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_CreateFolder");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_CreateFolder");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = (int)AuthenticatedUserId;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int? parentTestSetFolderId = RestUtils.ConvertToInt32Nullable(parent_test_set_folder_id, "parent_test_set_folder_id");

            //See if this project exists
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_CreateFolder");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //See if the user is authorized to create test set folders
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_CreateFolder");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Messages.Services_NotAuthorizedCreateTestFolders, System.Net.HttpStatusCode.Unauthorized);
            }

            //Add the ProjectId to the folder (not there when calling from the web-API)
            remoteTestSet.ProjectId = projectId;

            //Use a manager to create the data-item
            TestSetManager manager = new TestSetManager();
            if (parentTestSetFolderId.HasValue && parentTestSetFolderId.Value < 0)
            {
                parentTestSetFolderId = -parentTestSetFolderId.Value;
            }
            TestSetFolder createdFolder = manager.TestSetFolder_Create(remoteTestSet.Name, projectId, remoteTestSet.Description, parentTestSetFolderId);

            //Return the test set folder id (we negate in order to be able to specify)
            remoteTestSet.TestSetId = -createdFolder.TestSetFolderId;

            //Return
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_CreateFolder");
            Logger.Flush();
            return remoteTestSet;
        }

        /// <summary>
        /// Removes a mapped test case from a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <param name="test_set_test_case_id">The ID of the test set - test case mapping  to remove</param>
        /// <exception cref="System.ServiceModel.FaultException">Any problems removing the mapping</exception>
        public void TestSet_RemoveTestMapping(string project_id, string test_set_id, string test_set_test_case_id)
        {
            //Logging Code----------------
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RemoveTestMapping");

            //Authorize the call
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RemoveTestMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RemoveTestMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = (int)AuthenticatedUserId;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            int testSetTestCaseId = RestUtils.ConvertToInt32(test_set_test_case_id, "test_set_test_case_id");

            //See if this project exists
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RemoveTestMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //See if the user is authorized to edit test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RemoveTestMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Messages.Services_NotAuthorizedModifyTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Remove the mapping
            try
            {
                TestSetManager testSetManager = new TestSetManager();

                //Validate that the test set belongs to the project
                TestSet testSet = testSetManager.RetrieveById2(projectId, testSetId);
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                testSetManager.RemoveTestCase(projectId, testSetId, testSetTestCaseId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RemoveTestMapping", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RemoveTestMapping");
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the list of mapped test cases to a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <returns>Array of mapped test cases</returns>
        /// <exception cref="System.ServiceModel.FaultException">Any problems retrieving the mapped test cases</exception>
        public List<DataObjects.RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(string project_id, string test_set_id)
        {
            //Logging Code----------------
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RetrieveTestCaseMapping");

            //Authorize the call
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = (int)AuthenticatedUserId;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //See if this project exists
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //See if the user is authorized to view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the mapped test cases
            TestSetManager testSetManager = new TestSetManager();
            try
            {
                //Validate that the test set belongs to the project
                TestSet testSet = testSetManager.RetrieveById2(projectId, testSetId);
                if (testSet.ProjectId != projectId)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RetrieveTestCaseMapping");
                    Logger.Flush();
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                List<TestSetTestCaseView> mapping = testSetManager.RetrieveTestCases(testSetId, false);

                //Transfer to the test case data object and return
                List<DataObjects.RemoteTestSetTestCaseMapping> results = new List<RemoteTestSetTestCaseMapping>();
                foreach (TestSetTestCaseView testSetTestCaseView in mapping)
                {
                    DataObjects.RemoteTestSetTestCaseMapping mapped = new DataObjects.RemoteTestSetTestCaseMapping();
                    results.Add(mapped);
                    mapped.TestSetTestCaseId = testSetTestCaseView.TestSetTestCaseId;
                    mapped.TestSetId = testSetTestCaseView.TestSetId;
                    mapped.TestCaseId = testSetTestCaseView.TestCaseId;
                    mapped.OwnerId = testSetTestCaseView.OwnerId;
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                return results;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_RetrieveTestCaseMapping", Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Messages.TestCaseDetails_ArtifactNotExists, System.Net.HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Updates a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="remoteTestSet">The data-item to be updated</param>
        public void TestSet_Update(string project_id, DataObjects.RemoteTestSet remoteTestSet)
        {
            //Logging Code----------------
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Update");

            //Make sure we have a test set
            if (!remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_TestSetIdMissing);
            }

            //Authorize the call
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Update");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Update");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int userId = (int)AuthenticatedUserId;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //See if this project exists
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Update");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //See if the user is authorized to modify test sets
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Update");
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Messages.Services_NotAuthorizedModifyTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Attempt to update
            try
            {
                //Get the data needed
                TestSetManager testSetManager = new TestSetManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //If we have a negative value, this is a folder
                if (remoteTestSet.TestSetId < 0)
                {
                    TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(-(int)remoteTestSet.TestSetId);

                    //Validate that the test set folder belongs to the project
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Update
                    testSetFolder.StartTracking();
                    testSetFolder.Name = remoteTestSet.Name;
                    testSetFolder.Description = remoteTestSet.Description;
                    testSetFolder.LastUpdateDate = remoteTestSet.LastUpdateDate;
                    testSetManager.TestSetFolder_Update(testSetFolder);
                }
                else
                {
                    //Retrieve the existing test set
                    TestSet testSet = testSetManager.RetrieveById2(projectId, (int)remoteTestSet.TestSetId);
                    ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, (int)remoteTestSet.TestSetId, Artifact.ArtifactTypeEnum.TestSet);

                    //Validate that the test set belongs to the project
                    if (testSet.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Map Data to persistence
                    UpdateFunctions.UpdateTestSetData(testSet, remoteTestSet);

                    //Now we need to update any custom properties
                    Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestSet, projectId, Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, projectTemplateId);
                    if (validationMessages != null && validationMessages.Count > 0)
                    {
                        throw CreateValidationException(validationMessages);
                    }

                    //Update the test set
                    Artifact origTestSet = testSet.Clone();
                    ArtifactCustomProperty origCustomProperties = artifactCustomProperty.Clone();
                    testSetManager.Update(testSet, userId);
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                    //Send notification
                    try
                    {
                        NotificationManager notificationManager = new NotificationManager();
                        notificationManager.SendNotificationForArtifact(origTestSet, origCustomProperties);
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("TestSet_Update", exception, "Sending message for " + origTestSet.ArtifactToken);
                    }
                }
            }
            catch (System.Data.OptimisticConcurrencyException odcException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Update", odcException.Message);
                throw ConvertExceptions(odcException);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Update", Messages.TestSetDetails_ArtifactNotExists);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Messages.TestSetDetails_ArtifactNotExists, System.Net.HttpStatusCode.NotFound);
            }
        }
    }
}
