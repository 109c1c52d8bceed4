using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Data;
using System.IO;
using System.Web;

using Newtonsoft.Json.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements the REST WCF Service interface.
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Inserts a new test set into the system
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSet">The new test set object -- the primary key must be empty</param>
        /// <exception cref="WebFaultException(401 Unauthorized">raised if the current user isn't logged-in</exception> 
        public RemoteTestSet TestSet_Create(string project_id, RemoteTestSet remoteTestSet)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_Create";
            Debug.Assert(!String.IsNullOrWhiteSpace(project_id));
            Debug.Assert(remoteTestSet != null);

            Logger.LogEnteringEvent(METHOD);

            //First let's verify that the primary key is null
            if (remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestSetIdNotNull);
            }

            //Next let's verify that the authentication status of the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Initialize the business class with the correct project
            int userId;
            // IsAuthenticated alone is not enough here. A user id is required for the permission
            // checks and audit fields, so a missing id is also treated as 401.
            if (AuthenticatedUserId.HasValue)
            {
                userId = AuthenticatedUserId.Value;
            }
            else
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Next make sure we have permission to at least view the project in question
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId);
            // Being a member of the project comes first. The role check for creating test sets
            // follows as a separate step, and both failures return 401.
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now we have to make sure that they have the correct permission to make the change
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestSets, HttpStatusCode.Unauthorized);
            }

            //Next retrieve the details for the project we are adding the artifact to
            TemplateManager templateManager = new TemplateManager();
            // The template id is needed for the custom property definitions, which belong to the
            // template rather than to the project.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //See if the client has explicitly provided a creator id, if not use the current user
            int creatorId = userId;
            // When the client names a creator, that id is used as is. The caller is still recorded
            // separately as the acting user through userId.
            if (remoteTestSet.CreatorId.HasValue)
            {
                creatorId = remoteTestSet.CreatorId.Value;
            }

            //Set the project id to make sure we use the id from the URL
            remoteTestSet.ProjectId = projectId;

            //Check the custom property values before the test set is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteTestSet, projectId, Artifact.ArtifactTypeEnum.TestSet, 0, projectTemplateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            //Next convert the incoming remoteTestSet to the internal business object
            TestSetManager testSetsManager = new TestSetManager();
            // Insert returns the new key, written back into the same object so the caller gets it
            // in the response. TestRunTypeId is unwrapped with .Value, so a body without it fails
            // here with an InvalidOperationException rather than a validation fault.
            // TestSetStatusId is cast straight to the enum, so any integer is passed through
            // unchecked.
            remoteTestSet.TestSetId = testSetsManager.Insert(
                userId,
                projectId,
                remoteTestSet.TestSetFolderId,
                remoteTestSet.ReleaseId,
                creatorId,
                remoteTestSet.OwnerId,
                (TestSet.TestSetStatusEnum)remoteTestSet.TestSetStatusId,
                remoteTestSet.Name,
                remoteTestSet.Description,
                remoteTestSet.PlannedDate,
                (TestRun.TestRunTypeEnum)remoteTestSet.TestRunTypeId.Value,
                remoteTestSet.AutomationHostId,
                (remoteTestSet.RecurrenceId.HasValue && remoteTestSet.RecurrenceId == null) ? null : (TestSet.RecurrenceEnum?)remoteTestSet.RecurrenceId,
                remoteTestSet.IsAutoScheduled,
                remoteTestSet.IsDynamic,
                remoteTestSet.BuildExecuteTimeInterval,
                remoteTestSet.DynamicQuery
            );

            //Handle the custom properties
            CustomPropertyManager cpManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            // Custom properties need the new TestSetId, so they are saved after the insert; their
            // values were already checked before it.
            Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestSet, remoteTestSet.ProjectId.Value, Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, projectTemplateId);
            if (validationMessages != null && validationMessages.Count > 0)
            {
                // This path does not log the exit event or flush the logger, unlike the other
                // early exits in this method.
                throw CreateValidationException(validationMessages);
            }
            // artifactCustomProperty starts as null and is filled by UpdateCustomPropertyData
            // through the ref argument. The object it produced is the one saved here and passed to
            // the notification.
            cpManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

            //Trigger any associated workflow events
            testSetsManager.SendCreationNotification(remoteTestSet.TestSetId.Value, artifactCustomProperty, null);

            Logger.LogExitingEvent(METHOD);
            Logger.Flush();

            return remoteTestSet;
        }

        /// <summary>
        /// Creates a new test set folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSetFolder">The new folder object -- the primary key must be empty</param>
        /// <exception cref="WebFaultException(401 Unauthorized">raised if the current user isn't logged-in</exception> 
        public RemoteTestSetFolder TestSet_CreateFolder(string project_id, RemoteTestSetFolder remoteTestSetFolder)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_CreateFolder";
            Debug.Assert(!String.IsNullOrWhiteSpace(project_id));
            Debug.Assert(remoteTestSetFolder != null);

            Logger.LogEnteringEvent(METHOD);

            //First let's verify that the primary key is null
            if (remoteTestSetFolder.TestSetFolderId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestSetIdNotNull);
            }

            //Next let's verify that the authentication status of the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Initialize the business class with the correct project
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Next make sure we have permission to at least view the project in question
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId);

            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now we have to make sure that they have the correct permission to make the change
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestFolders, HttpStatusCode.Unauthorized);
            }

            //Set the project id to make sure we use the id from the URL
            remoteTestSetFolder.ProjectId = projectId;
            // The timestamp is set on the returned object only and is not passed to
            // TestSet_CreateFolder.
            remoteTestSetFolder.LastUpdateDate = DateTime.UtcNow;

            TestSetManager testSetManager = new TestSetManager();
            // Uses the project id set just above from the URL, not one sent by the client. No
            // custom properties or notifications are handled for folders.
            TestSetFolder testFolder = testSetManager.TestSetFolder_Create(remoteTestSetFolder.Name, remoteTestSetFolder.ProjectId, remoteTestSetFolder.Description, remoteTestSetFolder.ParentTestSetFolderId);
            // The id assigned when the folder is stored is copied back so the client receives the
            // new key.
            remoteTestSetFolder.TestSetFolderId = testFolder.TestSetFolderId;

            Logger.LogExitingEvent(METHOD);
            Logger.Flush();

            return remoteTestSetFolder;
        }

        /// <summary>
        /// Retrieves a test set given its ID
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set we want to retrieve</param>
        /// <exception cref="WebFaultException(401 Unauthorized">raised if the current user isn't logged-in</exception> 
        /// <exception cref="WebFaultException(404 Not-Found)">raised if the specified test set is not found</exception>
        public RemoteTestSet TestSet_RetrieveById(string project_id, string test_set_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveById";
            Debug.Assert(!String.IsNullOrWhiteSpace(project_id));
            Debug.Assert(!String.IsNullOrWhiteSpace(test_set_id));

            Logger.LogEnteringEvent(METHOD);

            //First let's verify that the authentication status of the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Initialize the business class with the correct project
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Next make sure we have permission to at least view the project in question
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now we have to make sure that they have the correct permission to view the item
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();
            CustomPropertyManager cpManager = new CustomPropertyManager();
            try
            {
                //Get the project to find out the project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //get the data object and the custom props
                TestSetView testSetView = testSetManager.RetrieveById(projectId, testSetId);
                ArtifactCustomProperty artifactCustomProperty = cpManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testSetId, Artifact.ArtifactTypeEnum.TestSet);

                // The lookup is passed projectId, but the project of the result is still compared
                // to the URL. That way an item from another project is refused rather than
                // returned.
                if (testSetView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                RemoteTestSet remoteTestSet = new RemoteTestSet();
                PopulationFunctions.PopulateTestSet(remoteTestSet, testSetView);

                // A test set may have no custom property row, and then the response carries only
                // the built-in fields.
                if (artifactCustomProperty != null)
                {
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, artifactCustomProperty);
                }

                Logger.LogExitingEvent(METHOD);
                Logger.Flush();

                return remoteTestSet;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD, Resources.Messages.TestSetDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestSetDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Updates a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSet">The test set object</param>
        /// <exception cref="WebFaultException(401 Unauthorized">raised if the current user isn't logged-in</exception> 
        /// <exception cref="WebFaultException(404 Not-Found)">raised if the specified test set is not found</exception>
        public void TestSet_Update(string project_id, RemoteTestSet remoteTestSet)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_Update";
            Debug.Assert(!String.IsNullOrWhiteSpace(project_id));
            Debug.Assert(remoteTestSet != null);

            Logger.LogEnteringEvent(METHOD);

            //First let's verify that the primary key is not null
            if (!remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestSetIdMissing);
            }

            //Next let's verify that the authentication status of the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Initialize the business class with the correct project
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Next make sure we have permission to at least view the project in question
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now we have to make sure that they have the correct permission to make the change
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestSets, HttpStatusCode.Unauthorized);
            }

            try
            {
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Next we need to retrieve the object first so can can parse it and apply modifications
                TestSetManager testSetManager = new TestSetManager();
                CustomPropertyManager cpManager = new CustomPropertyManager();
                // The test set and its custom properties are loaded from storage first. Fields the
                // client leaves out keep their stored values, and the concurrency check in Update
                // has a loaded entity to compare against.
                TestSet testSet = testSetManager.RetrieveById2(projectId, remoteTestSet.TestSetId.Value);
                ArtifactCustomProperty artifactCustomProperty = cpManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestSet.TestSetId.Value, Artifact.ArtifactTypeEnum.TestSet);
                // The id comes from the body, not the URL, so a test set from another project
                // could be loaded. This check turns that case into a fault instead of an update.
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Handle the updating of the built-in fields
                UpdateFunctions.UpdateTestSetData(testSet, remoteTestSet);

                //Handle the custom properties
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestSet, projectId, Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, projectTemplateId);
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }

                //Clone the test set and custom property (for notification emails)
                Artifact oldArtifact = ArtifactHelper.Clone(testSet);
                ArtifactCustomProperty oldArtifactCustomProperty = CustomPropertyHelper.Clone(artifactCustomProperty);

                //Call the update method.
                testSetManager.Update(testSet, userId, null, true);
                cpManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Need to send a notification
                NotificationManager notificationManager = new NotificationManager();
                // A failure while notifying is only logged. The update has already been stored, so
                // the call still succeeds.
                try
                {
                    notificationManager.SendNotificationForArtifact(oldArtifact, oldArtifactCustomProperty);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("TestSet_Update", exception, "Sending message for " + oldArtifact.ArtifactToken);
                }
            }
            catch (System.Data.OptimisticConcurrencyException optimisticException)
            {
                Logger.LogWarningEvent(METHOD, optimisticException.Message);
                throw ConvertExceptions(optimisticException);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD, Resources.Messages.TestSetDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestSetDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Marks a test set as deleted
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set we want to delete</param>
        /// <exception cref="WebFaultException(401 Unauthorized">raised if the current user isn't logged-in</exception> 
        /// <exception cref="WebFaultException(404 Not-Found)">raised if the specified test set is not found</exception>
        public void TestSet_Delete(string project_id, string test_set_id)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_Delete";
            Debug.Assert(!String.IsNullOrWhiteSpace(project_id));
            Debug.Assert(!String.IsNullOrWhiteSpace(test_set_id));

            Logger.LogEnteringEvent(METHOD);

            //First let's verify that the authentication status of the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Initialize the business class with the correct project
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Next make sure we have permission to at least view the project in question
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId);
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now we have to make sure that they have the correct permission to make the change
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            try
            {
                //First make sure that the test set belongs to the appropriate project
                TestSetManager testSetManager = new TestSetManager();
                // The item is loaded first so the project check can run, and so a missing id
                // becomes 404 before anything is marked as deleted.
                TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId);
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the deletion method.
                testSetManager.MarkAsDeleted(userId, projectId, testSetId);
            }
            catch (System.Data.OptimisticConcurrencyException optimisticException)
            {
                Logger.LogWarningEvent(METHOD, optimisticException.Message);
                throw ConvertExceptions(optimisticException);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD, Resources.Messages.TestSetDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestSetDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }
    }
}
