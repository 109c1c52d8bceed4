#pragma warning disable 419

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Linq.Expressions;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Security.Principal;
using System.Xml.Serialization;
using System.Linq;


using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using System.Net;
using System.IO;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The RESTful web interface for Spira
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Create a folder for storing test sets
        /// </summary>
        /// <param name="project_id">The ID for the project</param>
        /// <param name="remoteTestSetFolder">The object containing the test set folder details</param>
        /// <returns>The updated object from the database (with updated primary keys field)</returns>
        public RemoteTestSetFolder TestSet_CreateFolder(string project_id, RemoteTestSetFolder remoteTestSetFolder)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_CreateFolder";

			Logger.LogEnteringEvent(METHOD_NAME);
            // A caller-supplied primary key is rejected; the id is always assigned by the database
            // and written back into the returned object.
            if (remoteTestSetFolder.TestSetFolderId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestSetIdNotNull);
            }

            //Make sure authenticated
            if (!IsAuthenticated)
            {
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = AuthenticatedUserId.Value;

            //Get the project
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're a member of the project first
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId);
            // Membership is checked before permissions so that a user outside the project gets the
            // not-authorised-for-project message rather than a permission message.
            if (!projectIds.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user has this product in their license
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestFolders, HttpStatusCode.Unauthorized);
            }

			//Finally save
			remoteTestSetFolder.ProjectId = projectId;
			// The date is set only on the returned object; TestSetFolder_Create is not given it.
			remoteTestSetFolder.LastUpdateDate = DateTime.UtcNow;
			TestSetManager testSetManager = new TestSetManager();
			// The parent folder is passed through unchecked here; a null parent places the folder
			// at the project root.
			remoteTestSetFolder.TestSetFolderId = testSetManager.TestSetFolder_Create(
				remoteTestSetFolder.Name,
				remoteTestSetFolder.ProjectId,
				remoteTestSetFolder.Description,
				remoteTestSetFolder.ParentTestSetFolderId).TestSetFolderId;

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();

			return remoteTestSetFolder;
		}

        /// <summary>
        /// Retrieves a single test set by id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <returns>The populated test set</returns>
        /// <exception cref="WebFaultException">Thrown if unauthorized or non-existent artifact</exception>
        public RemoteTestSet TestSet_RetrieveById(string project_id, string test_set_id)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveById";

			Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userIdValue = userId.Value;

            //Get the project
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Make sure we're a member of the project first
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userIdValue);
            if (!projectIds.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user has this product in their license
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();
			CustomPropertyManager customPropManager = new CustomPropertyManager();

			try
			{
				//Get the project-template
				TemplateManager templateManager = new TemplateManager();
				// The custom property definitions belong to the project's template, so the
				// template id is needed before custom values can be read.
				int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Retrieve the test set
				TestSetView remoteTestCase = testSetManager.RetrieveById(projectId, testSetId, false);

				//Get custom properties
				ArtifactCustomProperty artifactCustomProperties = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testSetId, Artifact.ArtifactTypeEnum.TestSet);

				//Make sure we retrieved one and that it actually belongs to the project we want
				if (remoteTestCase.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Populate the test set object
				RemoteTestSet newRemoteTestSet = new RemoteTestSet();
				PopulationFunctions.PopulateTestSet(newRemoteTestSet, remoteTestCase);

				//Populate custom properties, if we have any
				if (artifactCustomProperties != null)
				{
					PopulationFunctions.PopulateCustomProperties(newRemoteTestSet, artifactCustomProperties);
				}

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return newRemoteTestSet;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.TestSetDetails_ArtifactNotExists);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.TestSetDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}

        /// <summary>
        /// Updates a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSet">The test set to update</param>
        /// <exception cref="WebFaultException">Thrown if unauthorized or non-existent artifact</exception>
        public void TestSet_Update(string project_id, RemoteTestSet remoteTestSet)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Update";

			Logger.LogEnteringEvent(METHOD_NAME);

            // The id must be present in the body because the service has no other source for which
            // test set to update.
            if (!remoteTestSet.TestSetId.HasValue)
            {
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestSetIdMissing);
			}
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're a member of the project first
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId);
            if (!projectIds.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized for this and that it exists
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestSets, HttpStatusCode.Unauthorized);
            }

			try
			{
				//Get the project-template
				TemplateManager templateManager = new TemplateManager();
				int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Retrieve the object from the database, but have it raise an exception if doesn't exist
                TestSetManager testCaseManager = new TestSetManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The false arguments are passed as given to RetrieveById2; a missing test set
                // throws ArtifactNotExistsException, which is mapped to 404 below.
                TestSet testSet = testCaseManager.RetrieveById2(projectId, remoteTestSet.TestSetId.Value, false, false);
				ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestSet.TestSetId.Value, Artifact.ArtifactTypeEnum.TestSet);

				//Make sure we retrieved one and that it actually belongs to the project we want
				if (testSet.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Finally update the values
				UpdateFunctions.UpdateTestSetData(testSet, remoteTestSet);
				// Validation runs after the standard fields are copied onto the tracked entity,
				// but nothing is saved before the check, so a validation failure leaves the
				// database unchanged.
				Dictionary<string, string> customValidationFailureMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteTestSet, remoteTestSet.ProjectId, Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, projectTemplateId);
				// A null or empty dictionary both mean every custom property passed validation.
				if (customValidationFailureMessages != null && customValidationFailureMessages.Count > 0)
				{
					throw CreateValidationException(customValidationFailureMessages);
				}

				//Save copies of the current artifact (if we change the artifact directly it will also update these objects)
				Artifact artifactBefore = ArtifactHelper.Clone<TestSet>(testSet);
				ArtifactCustomProperty artifactCustomPropertiesBefore = CustomPropertyHelper.Clone(artifactCustomProperties);

				testCaseManager.Update(testSet, userId);
				customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId);

				//Send a notification that the artifact has been updated
				try
				{
					NotificationManager notificationManager = new NotificationManager();
					// Only the before-snapshots are passed; the new values are taken from the
					// tracked artifact the notification manager sees, so this call must stay after
					// Update and ArtifactCustomProperty_Save.
					notificationManager.SendNotificationForArtifact(artifactBefore, artifactCustomPropertiesBefore, null, null);
				}
				catch (Exception exception)
				{
					Logger.LogErrorEvent("TestSet_Update", exception, "Sending message for " + artifactBefore.ArtifactToken);
				}
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent(METHOD_NAME, exception.Message);
				throw new WebFaultException<string>(exception.Message, HttpStatusCode.Conflict);
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.TestSetDetails_ArtifactNotExists);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.TestSetDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Deletes a single test set from the project
		/// </summary>
		/// <param name="project_id">The id of the project</param>
		/// <param name="test_set_id">The id of the test set</param>
		/// <exception cref="WebFaultException">Thrown if unauthorized or non-existent artifact</exception>
		public void TestSet_Delete(string project_id, string test_set_id)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Delete";

			Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure authenticated
            if (!IsAuthenticated)
            {
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Make sure we're a member of the project first
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId);
            if (!projectIds.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized for this and that it exists
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

			try
			{
				TestSetManager testSetManager = new TestSetManager();

				//Make sure we retrieved one and that it actually belongs to the project we want
				TestSetView testSetView = testSetManager.RetrieveById(projectId, testSetId, false);
				// Delete follows the same rule as retrieve: the test set must belong to the
				// project in the URL, or a member of one project could delete another project's
				// test sets.
				if (testSetView.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				// This is a soft delete; the test set is only marked as deleted, not removed.
				testSetManager.MarkAsDeleted(userId, projectId, testSetId);
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent(METHOD_NAME, exception.Message);
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.TestSetDetails_ArtifactNotExists);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.TestSetDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}

        /// <summary>
        /// Deletes a test set folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_folder_id">The id of the test set folder</param>
        public void TestSet_DeleteFolder(string project_id, string test_set_folder_id)
        {
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_DeleteFolder";

			Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure authenticated
            if (!IsAuthenticated)
            {
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testSetFolderId = RestUtils.ConvertToInt32(test_set_folder_id, "test_set_folder_id");

            //Make sure we're a member of the project first
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userId);
            if (!projectIds.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized for this and that it exists
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

			try
			{
				//Retrieve the object from the database, but have it return a null if it doesn't exist
				TestSetManager testSetManager = new TestSetManager();
				// Returns null for an unknown folder, and the delete is then skipped without an
				// error, so deleting a folder that is already gone counts as success.
				TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(testSetFolderId);

                //Make sure we actually found it
                if (testSetFolder != null)
                {
                    //Make sure we retrieved one and that it actually belongs to the project we want
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Finally mark the test set folder as deleted     
                    testSetManager.TestSetFolder_Delete(projectId, testSetFolderId, userId);
                }
            }
            catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent(METHOD_NAME, exception.Message);
				throw ConvertExceptions(exception);
			}
        }

        /// <summary>
        /// Moves a test set from one folder to another
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set to move</param>
        /// <param name="test_set_folder_id">The id of the test set folder we're moving to (can be null for project root)</param>
        public void TestSet_Move(string project_id, string test_set_id, string test_set_folder_id)
        {
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Move";

			Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure authenticated
            if (!IsAuthenticated)
            {
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userIdValue = userId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            int? testSetFolderIdNew = RestUtils.ConvertToInt32Nullable(test_set_folder_id, "test_set_folder_id");

            //Make sure we're a member of the project first
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectIds = projectManager.RetrieveForUser(userIdValue);
            if (!projectIds.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we are authorized for this and that it exists
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestSets, HttpStatusCode.Unauthorized);
            }

			try
			{
				TestSetManager testSetManager = new TestSetManager();

				//Retrieve the test set to make sure it exists and it is in the right project
				//Will throw an exception if it doesn't exist
				TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId, false);
				// Both the test set and the target folder are checked against the URL project so
				// that a move can never carry a test set across projects.
				if (testSet.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now check the test set folder
				//If it's null it means we're moving to the project root
				if (testSetFolderIdNew.HasValue)
				{
					//Retrieve the objects from the database, but have it return a null if it doesn't exist
					TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(testSetFolderIdNew.Value);
					if (testSetFolder == null)
					{
						// Raised here so that a missing target folder takes the same soft-error
						// path as a missing test set instead of moving the test set into a folder
						// that does not exist.
						throw new ArtifactNotExistsException();
					}

					//Make sure we retrieved one and that it actually belongs to the project we want
					if (testSetFolder.ProjectId != projectId)
					{
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}
				}

				//Finally carry out the update of the test set
				testSetManager.TestSet_UpdateFolder(testSetId, testSetFolderIdNew, false);
			}
			catch (ArtifactNotExistsException)
			{
				//Leaves as a soft error so that we don't break older extensions that set the folder even if query, release or build filtered
				Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test set");
				Logger.Flush();
			}
		}
    }
}
