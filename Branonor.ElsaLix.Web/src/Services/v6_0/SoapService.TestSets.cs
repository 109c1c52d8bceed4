using System;
using System.Collections.Generic;
using System.Data;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

using Resources;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <remarks>
    /// Concrete implementation of the Soap service for Version 6.0.  This partial file has been created
    /// to make the file easier to navigate within Visual Studio, but compiles as a single class.
    /// This file deals with the Test Sets section of the API
    /// </remarks>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region TestSet Methods

        /// <summary>
        /// Retrieves a test set given its id
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetId">The id of the test set being retrieved</param>
        /// <returns>Data object representing the test set</returns>
        public RemoteTestSet TestSet_RetrieveById(RemoteCredentials credentials, int projectId, int testSetId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveById");

            //First make sure the user is still authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get userId from session
            int userId = credentials.UserId;

            //Let's make sure that the user is authorized to view this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the current user is authorized to view test sets
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestSets);
            }

            //Now call the actual service
            TestSetManager testSetManager = new TestSetManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                //Get the template id
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the item
                TestSetView testSetView = testSetManager.RetrieveById(projectId, testSetId, false);

                //Retrieve any custom property values
                ArtifactCustomProperty customProps = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testSetId, Artifact.ArtifactTypeEnum.TestSet, true);

                //Need to ensure that the test set belongs to the right project
                if (testSetView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Populate and return the remote artifact
                RemoteTestSet remoteTestSet = new RemoteTestSet();
                PopulationFunctions.PopulateTestSet(remoteTestSet, testSetView);

                //Now populate the custom property values
                if (customProps != null)
                {
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, customProps);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveById");
                Logger.Flush();
                return remoteTestSet;
            }
            catch (ArtifactNotExistsException)
            {
                //Log a warning that the requested item does not exist - maybe deleted
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveById", "Unable to locate requested test set", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Retrieves a test set folder given its id
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetFolderId">The id of the test set folder being retrieved</param>
        /// <returns>Data object representing the test set folder</returns>
        public RemoteTestSetFolder TestSet_RetrieveFolderById(RemoteCredentials credentials, int projectId, int testSetFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolderById");

            //First make sure the user is still authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get userId from session
            int userId = credentials.UserId;

            //Let's make sure that the user is authorized to view this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the current user is authorized to view test sets
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestSets);
            }

            //Now call the actual service
            TestSetManager testSetManager = new TestSetManager();
            try
            {
                //Retrieve the item
                TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(testSetFolderId);
                // A missing folder gives null rather than a fault, and this path returns before
                // the exit event is logged.
                if (testSetFolder == null)
                {
                    return null;
                }

                // Check project is valid
                if (testSetFolder.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Populate and return the remote artifact
                RemoteTestSetFolder remoteTestSetFolder = new RemoteTestSetFolder();
                PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolderById");
                Logger.Flush();
                return remoteTestSetFolder;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolderById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all test set folders in a project
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <returns>Data object representing the test set folder</returns>
        public List<RemoteTestSetFolder> TestSet_RetrieveFolders(RemoteCredentials credentials, int projectId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolders");

            //First make sure the user is still authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get userId from session
            int userId = credentials.UserId;

            //Let's make sure that the user is authorized to view this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the current user is authorized to view test sets
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestSets);
            }

            //Now call the actual service
            TestSetManager testSetManager = new TestSetManager();
            try
            {
                //Retrieve the item
                List<RemoteTestSetFolder> remoteTestSetFolders = new List<RemoteTestSetFolder>();
                // Folders come from the hierarchy view for the whole project; the order of the
                // list is the order the manager returns.
                foreach (TestSetFolderHierarchyView testSetFolder in testSetManager.TestSetFolder_GetList(projectId))
                {
                    RemoteTestSetFolder remoteTestSetFolder = new RemoteTestSetFolder();
                    PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);
                    remoteTestSetFolders.Add(remoteTestSetFolder);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolders");
                Logger.Flush();
                return remoteTestSetFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFolders", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of test set folders by parent folder id
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="parentTestSetFolderId">The id of the parent test set folder</param>
        /// <returns>Data object representing the list of child test set folders</returns>
        /// <remarks>
        /// If the optional releaseId parameter is included, will filter the counts and progress
        /// to match that release (does not filter by id, since this is a folder level field)
        /// </remarks>
        public List<RemoteTestSetFolder> TestSet_RetrieveFoldersByParent(RemoteCredentials credentials, int projectId, int? parentTestSetFolderId, int? releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFoldersByParent");

            //First make sure the user is still authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get userId from session
            int userId = credentials.UserId;

            //Let's make sure that the user is authorized to view this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the current user is authorized to view test sets
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestSets);
            }

            //Now call the actual service
            TestSetManager testSetManager = new TestSetManager();
            try
            {
                List<RemoteTestSetFolder> remoteTestSetFolders = new List<RemoteTestSetFolder>();

                // With a release, the release view is used so that counts and progress match that
                // release. Without one, the plain folder records are used. The same
                // parentTestSetFolderId, which may be null, is passed in both cases.
                if (releaseId.HasValue)
                {
                    foreach (TestSetFolderReleaseView testSetFolder in testSetManager.TestSetFolder_GetByParentIdForRelease(projectId, parentTestSetFolderId, releaseId.Value))
                    {
                        RemoteTestSetFolder remoteTestSetFolder = new RemoteTestSetFolder();
                        PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);
                        remoteTestSetFolders.Add(remoteTestSetFolder);
                    }
                }
                else
                {
                    foreach (TestSetFolder testSetFolder in testSetManager.TestSetFolder_GetByParentId(projectId, parentTestSetFolderId))
                    {
                        RemoteTestSetFolder remoteTestSetFolder = new RemoteTestSetFolder();
                        PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);
                        remoteTestSetFolders.Add(remoteTestSetFolder);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFoldersByParent");
                Logger.Flush();
                return remoteTestSetFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveFoldersByParent", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates a particular test set in the system
        /// </summary>
        /// <param name="remoteTestSet">The test set being updated</param>
        public void TestSet_Update(RemoteCredentials credentials, RemoteTestSet remoteTestSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Update");

            //First, make sure we have a test set id set
            if (!remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_TestSetIdMissing);
            }

            //First make sure the user is still authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Update");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get userId from session
            int userId = credentials.UserId;
            // The project used for every permission check below is taken from the submitted
            // object, not from a separate argument.
            int projectId = remoteTestSet.ProjectId;

            //Let's make sure that the user is authorized to view this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Update");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the current user is authorized to modify test sets
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, DataModel.Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Update");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestSets);
            }

            //Now call the actual service
            try
            {
                //Get the template id
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the existing test set
                TestSetManager testSetManager = new TestSetManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // This throws ArtifactNotExistsException for an unknown id. The handler at the end
                // turns that into a logged warning, so the call returns normally without saving
                // anything.
                TestSet testSet = testSetManager.RetrieveById2(projectId, remoteTestSet.TestSetId.Value, false, false);

                //Retrieve any custom property values
                ArtifactCustomProperty customProps = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestSet.TestSetId.Value, Artifact.ArtifactTypeEnum.TestSet, true);

                //Need to ensure that the test set belongs to the right project
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Convert over the values from the remote object to the local one
                UpdateFunctions.UpdateTestSetData(testSet, remoteTestSet);
                // The customProps reference may be replaced by this call, which is why it is
                // passed by ref. Later steps must use the returned object, not an earlier copy.
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref customProps, remoteTestSet, remoteTestSet.ProjectId, Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, templateId);

                //Return any errors
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }

                //Save the original entities for notifications
                Artifact testSetOriginal = ArtifactHelper.Clone(testSet);
                ArtifactCustomProperty customPropertiesOriginal = CustomPropertyHelper.Clone(customProps);

                //Call the update function
                testSetManager.Update(testSet, userId);
                customPropertyManager.ArtifactCustomProperty_Save(customProps, userId);

                //Send notifications
                //We want to see if the owner has changed, or a 'significant' change has been made to the test set
                try
                {
                    NotificationManager notificationManager = new NotificationManager();
                    // This runs only after both saves have succeeded, so a failure here cannot
                    // undo the update; that is why it has its own try block and is logged without
                    // being passed on to the caller.
                    notificationManager.SendNotificationForArtifact(testSetOriginal, customPropertiesOriginal);
                }
                catch (Exception exception)
                {
                    //Log the error but don't report to caller
                    Logger.LogErrorEvent("TestSet_Update", exception, "Sending message for " + testSetOriginal.ArtifactToken, "Application");
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log a warning about the concurrency exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Update", exception.Message, "Application");

                //Convert the exception
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Log a warning that the requested item does not exist - maybe deleted
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Update", "Unable to locate requested test set", "Application");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Updates a particular test set folder in the system
        /// </summary>
        /// <param name="remoteTestSetFolder">The test set folder being updated</param>
        public void TestSet_UpdateFolder(RemoteCredentials credentials, RemoteTestSetFolder remoteTestSetFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_UpdateFolder");

            //First, make sure we have a test set folder id set
            if (!remoteTestSetFolder.TestSetFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_UpdateFolder");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_TestSetIdMissing);
            }

            //First make sure the user is still authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_UpdateFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get userId from session
            int userId = credentials.UserId;
            // Ownership is checked against the project id the caller sent with the folder.
            int projectId = remoteTestSetFolder.ProjectId;

            //Let's make sure that the user is authorized to view this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_UpdateFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the current user is authorized to modify test sets
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, DataModel.Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_UpdateFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestSets);
            }

            //Now call the actual service
            try
            {
                //Retrieve the existing test set folder
                TestSetManager testSetManager = new TestSetManager();
                TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(remoteTestSetFolder.TestSetFolderId.Value);

                //Make sure it exists
                if (testSetFolder != null)
                {
                    //Need to ensure that the test set folder belongs to the right project
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Convert over the values from the remote object to the local one
                    UpdateFunctions.UpdateTestSetFolderData(testSetFolder, remoteTestSetFolder);

                    //Call the update function
                    testSetManager.TestSetFolder_Update(testSetFolder);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log a warning about the concurrency exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_UpdateFolder", exception.Message, "Application");

                //Convert the exception
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Convert the exception to a fault and rethrow
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_UpdateFolder", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes a test set from the system
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetId">The id of the test set being deleted</param>
        public void TestSet_Delete(RemoteCredentials credentials, int projectId, int testSetId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Delete");

            //First make sure the user is still authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Delete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get userId from session
            int userId = credentials.UserId;

            //Let's make sure that the user is authorized to view this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Delete");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the current user is authorized to delete test sets
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, DataModel.Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Delete");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            //Now call the actual service
            try
            {
                TestSetManager testSetManager = new TestSetManager();

                //Need to ensure that the test set belongs to the right project
                TestSetView testSetView = testSetManager.RetrieveById(projectId, testSetId, false);
                if (testSetView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Call the mark as deleted function
                testSetManager.MarkAsDeleted(userId, projectId, testSetId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log a warning about the concurrency exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Delete", exception.Message, "Application");

                //Convert the exception
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Log a warning that the requested item does not exist - maybe deleted
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Delete", "Unable to locate requested test set", "Application");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Deletes a test set folder from the system
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetFolderId">The id of the test set folder being deleted</param>
        public void TestSet_DeleteFolder(RemoteCredentials credentials, int projectId, int testSetFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_DeleteFolder");

            //First make sure the user is still authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_DeleteFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get userId from session
            int userId = credentials.UserId;

            //Let's make sure that the user is authorized to view this project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_DeleteFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the current user is authorized to delete test sets
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, DataModel.Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_DeleteFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            //Now call the actual service
            try
            {
                TestSetManager testSetManager = new TestSetManager();

                //Retrieve the existing test set folder
                TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(testSetFolderId);

                //Make sure it exists
                if (testSetFolder != null)
                {
                    // Check project ID
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Call the delete function
                    testSetManager.TestSetFolder_Delete(projectId, testSetFolderId, userId);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log a warning about the concurrency exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_DeleteFolder", exception.Message, "Application");

                //Convert the exception
                throw ConvertExceptions(exception);
            }
        }

        #endregion
    }
}
