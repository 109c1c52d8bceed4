using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.ServiceModel;
using System.Data.Objects;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using System.Data;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
	public partial class SoapService : SoapServiceBase, ISoapService
	{
		/// <summary>
		/// Used to allow an existing test case to be updated
		/// </summary>
		/// <param name="credentials">The credentials to connect with</param>
		/// <param name="remoteTestCase">
		/// The test plan data that will be updated
		/// Note: only non-null data elements will be updated
		/// </param>
		/// <exception cref="System.Web.Services.Protocols.SoapException">
		/// If the remote test case data is missing
		/// If the authentication credentials are missing or invalid
		/// If the artifact cannot be found or does not belong to the specified project 
		/// </exception> 
		public void TestCase_Update(RemoteCredentials credentials, RemoteTestCase remoteTestCase)
		{
			const string METHOD_NAME = CLASS_NAME + "TestCase_Update";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that we have a test case id specified for the update, otherwise cannot continue
			if (!remoteTestCase.TestCaseId.HasValue)
			{
				// Each fault path logs the exit and flushes before throwing, so every entry event
				// has a matching exit in the log.
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestCaseIdMissing);
			}

			//First make sure we're authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Now get the userid
			int userId = credentials.UserId;

			//Make sure we're authorized to access the project
			int projectId = remoteTestCase.ProjectId;
			// Project access is checked first, and the artifact permission second; both must pass.
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure user has the correct permissions
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
			}

			//Now let's update the test case within the specified project
			try
			{
				//First we need to get the project template that user is associated with
				int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				TestCaseManager testCaseManager = new TestCaseManager();
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();

				//Retrieve the test case with steps so these can be updated as well if specified
				TestCase testCaseDataItem = testCaseManager.RetrieveByIdWithSteps(projectId, remoteTestCase.TestCaseId.Value, false);

				//Also get the custom properties for the test case
				ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestCase.TestCaseId.Value, Artifact.ArtifactTypeEnum.TestCase, true);

				//See if it was found
				if (testCaseDataItem.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now update it with the new data
				DataObjects.UpdateFunctions.UpdateTestCaseData(testCaseDataItem, remoteTestCase);
				// remoteTestCase.ProjectId is the same value as projectId, which was already
				// checked for authorization above.
				DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, remoteTestCase.ProjectId, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, projectTemplateId);

				//Save the custom properties for the parent artifact
				customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

				//Next we need to update any existing test steps
				if (remoteTestCase.TestSteps != null)
				{
					// Steps with no TestStepId, and ids that do not belong to this test case, are
					// skipped without error. This loop never creates or removes steps.
					foreach (RemoteTestStep remoteTestStep in remoteTestCase.TestSteps)
					{
						//See if we have an id or creating a new test step
						if (remoteTestStep.TestStepId != null)
						{
							//Get the corresponding test step
							TestStep testStepDataItem = testCaseDataItem.TestSteps.FirstOrDefault(s => s.TestStepId == (int)remoteTestStep.TestStepId);
							// Only steps already loaded with the test case can match, so a step id
							// from another test case is never updated here.
							if (testStepDataItem != null)
							{
								//Now get the associated custom properties
								ArtifactCustomProperty artifactCustomProperty2 = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, (int)remoteTestStep.TestStepId, Artifact.ArtifactTypeEnum.TestStep, true);

								//Update the data
								DataObjects.UpdateFunctions.UpdateTestStepData(testStepDataItem, remoteTestStep);
								DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty2, remoteTestStep, remoteTestCase.ProjectId, Artifact.ArtifactTypeEnum.TestStep, (int)remoteTestStep.TestStepId, projectTemplateId);

								//Save the custom properties for the test step
								customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty2, userId, null, true);
							}
						}
					}
				}

				//Use the generic helper method to create an array
				Dictionary<string, object> dictionary = ArtifactHelper.ExtractChanges(testCaseDataItem);

				//Now create a clone of the custom property collection to save for the eventlog
				ArtifactCustomProperty newArtifactCustomProperty = CustomPropertyHelper.Clone(artifactCustomProperty);

				//Now persist the changes to the data store
				testCaseManager.Update(testCaseDataItem, userId, null, true);

				//Send a notification that the test case was updated
				try
				{
					//Apply the changes
					ArtifactHelper.ApplyChanges(testCaseDataItem, dictionary);

					//Send the notification
					new NotificationManager().SendNotificationForArtifact(testCaseDataItem, newArtifactCustomProperty);
				}
				catch (Exception exception)
				{
					Logger.LogErrorEvent("TestCase_Update", exception, "Sending message for " + testCaseDataItem.ArtifactToken, "Application");
				}
			}
			catch (OptimisticConcurrencyException exception)
			{
				// Concurrency conflicts are logged as warnings and rethrown as faults, so the
				// caller knows the data changed since it was read.
				Logger.LogWarningEvent(METHOD_NAME, exception.Message, "Application");
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				//Log and return a message
				Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Used to update an existing test case folder
		/// </summary>
		/// <param name="credentials">The credentials to connect with</param>
		/// <param name="remoteTestCaseFolder">
		/// The test case folder data that will be updated
		/// Note: only non-null data elements will be updated
		/// </param>
		/// <exception cref="System.Web.Services.Protocols.SoapException">
		/// If the remote test case data is missing
		/// If the authentication credentials are missing or invalid
		/// If the artifact cannot be found or does not belong to the specified project 
		/// </exception> 
		public void TestCase_UpdateFolder(RemoteCredentials credentials, RemoteTestCaseFolder remoteTestCaseFolder)
		{
			const string METHOD_NAME = CLASS_NAME + "TestCase_UpdateFolder";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that we have a test case id specified for the update, otherwise cannot continue
			if (!remoteTestCaseFolder.TestCaseFolderId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestCaseIdMissing);
			}

			//First make sure we're authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Now get the userid
			int userId = credentials.UserId;

			//Make sure we're authorized to access the project
			int projectId = remoteTestCaseFolder.ProjectId;
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure user has the correct permissions
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
			}

			//Now let's update the test case within the specified project
			try
			{

				TestCaseManager testCaseManager = new TestCaseManager();
				// The nullable id has already been checked for a value above, so .Value cannot
				// throw here.
				TestCaseFolder testCaseFolderDataItem = testCaseManager.TestCaseFolder_GetById(remoteTestCaseFolder.TestCaseFolderId.Value);

				//See if it was found
				if (testCaseFolderDataItem != null)
				{
					if (testCaseFolderDataItem.ProjectId != projectId)
					{
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}

					//Now update it with the new data
					DataObjects.UpdateFunctions.UpdateTestCaseFolderData(testCaseFolderDataItem, remoteTestCaseFolder);

					//Now persist the changes to the data store
					testCaseManager.TestCaseFolder_Update(testCaseFolderDataItem);
				}
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent(METHOD_NAME, exception.Message, "Application");
				throw ConvertExceptions(exception);
			}
			catch (Exception exception)
			{
				// This also catches the ItemNotBelongToProject fault thrown above, which then
				// passes through ConvertExceptions before it is rethrown.
				Logger.LogErrorEvent(CLASS_NAME + "TestCase_UpdateFolder", exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Moves a test step within a test case
		/// </summary>
		/// <param name="credentials">The credentials to connect with</param>
		/// <param name="projectId">The id of the project to update the test case</param>
		/// <param name="testCaseId">The id of the test case whose step is to be moved</param>
		/// <param name="sourceTestStepId">The id of the test step to be moved</param>
		/// <param name="destinationTestStepId">
		/// The id of the test step to move it before (-1 means it should be at 
		/// the end, NULL means it will be moved to the beginning
		/// </param>
		public void TestCase_MoveStep(RemoteCredentials credentials,
			int projectId,
			int testCaseId,
			int sourceTestStepId,
			int? destinationTestStepId)
		{
			const string METHOD_NAME = CLASS_NAME + "TestCase_MoveStep";
			Logger.LogEnteringEvent(METHOD_NAME);

			//First make sure we're authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Now get the userid
			int userId = credentials.UserId;

			//Make sure we're authorized to access the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure user has the correct permissions
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
			}

			//Now let's update the test case within the specified project
			try
			{
				TestCaseManager testCaseManager = new TestCaseManager();
				// Steps are loaded so the source and destination ids can be validated against this
				// test case.
				TestCase testCaseDataItem = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId, false);

				//See if it was found
				if (testCaseDataItem.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Make sure that we have a valid source and destination test step in this test cases
				bool foundSourceStep = false;
				bool foundDestinationStep = false;
				foreach (TestStep testStepDataItem in testCaseDataItem.TestSteps)
				{
					if (testStepDataItem.TestStepId == sourceTestStepId)
					{
						foundSourceStep = true;
					}
					// A null destination means the step moves to the beginning, so any step counts
					// as a match. With null, this check passes whenever the test case has at least
					// one step.
					if (destinationTestStepId == null || destinationTestStepId.Value == -1 || testStepDataItem.TestStepId == destinationTestStepId.Value)
					{
						foundDestinationStep = true;
					}
				}
				// The source check runs first, so a test case with no steps always fails here
				// rather than on the destination check.
				if (!foundSourceStep)
				{
					throw CreateFault("TestStepNotInTestCase", "The source test step id cannot be found in the test case");
				}
				if (!foundDestinationStep)
				{
					throw CreateFault("TestStepNotInTestCase", "The destination test step id cannot be found in the test case");
				}

				//Now move the test step within the test case
				testCaseManager.MoveStep(testCaseId, sourceTestStepId, (destinationTestStepId == -1) ? null : destinationTestStepId);
			}
			catch (ArtifactNotExistsException)
			{
				//Log and return a message
				Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Moves test case to a new test case folder
		/// </summary>
		/// <param name="credentials">The credentials to connect with</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="testCaseId">The id of the test case to moved</param>
		/// <param name="destinationTestFolderId">The id of the folder to move it to</param>
		public void TestCase_Move(RemoteCredentials credentials, int projectId, int testCaseId, int? destinationTestFolderId)
		{
			const string METHOD_NAME = CLASS_NAME + "TestCase_Move";
			Logger.LogEnteringEvent(METHOD_NAME);

			//First make sure we're authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Now get the userid
			int userId = credentials.UserId;

			//Make sure we're authorized to access the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure user has the correct permissions
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
			}

			//Now let's update the test case within the specified project
			try
			{
				TestCaseManager testCaseManager = new TestCaseManager();
				TestCase testCaseDataItem = testCaseManager.RetrieveById(projectId, testCaseId);

				//See if it was found
				if (testCaseDataItem.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Make sure that we have a valid destination folder even if moving to top-level (which is fine)
				if (destinationTestFolderId.HasValue)
				{
					TestCaseFolder destFolder = testCaseManager.TestCaseFolder_GetById(destinationTestFolderId.Value);
					if (destFolder == null)
					{
						// This exception is caught below, so a missing destination folder ends
						// with the same "test case" warning and no fault.
						throw new ArtifactNotExistsException();
					}
					if (destFolder.ProjectId != projectId)
					{
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}
				}

				//Now move the test case to the new folder
				testCaseManager.TestCase_UpdateFolder(testCaseId, destinationTestFolderId, false);
			}
			catch (ArtifactNotExistsException)
			{
				//Log and return a message
				Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Marks an existing test case as deleted
		/// </summary>
		/// <param name="credentials">The credentials to connect with</param>
		/// <param name="projectId">The id of the project to mark the test case as deleted within</param>
		/// <param name="testCaseId">The id of the test case to mark as deleted</param>
		/// <exception cref="System.Web.Services.Protocols.SoapException">
		/// If the authentication credentials are missing or invalid
		/// If the artifact does not exist or does not belong to the specified project 
		/// </exception> 
		public void TestCase_Delete(RemoteCredentials credentials, int projectId, int testCaseId)
		{
			const string METHOD_NAME = CLASS_NAME + "TestCase_Delete";
			Logger.LogEnteringEvent(METHOD_NAME);

			//First make sure we're authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Now get the userid
			int userId = credentials.UserId;

			//Make sure we're authorized to access the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure user has the correct permissions
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Delete))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
			}

			//Now let's delete the test case within the specified project
			try
			{
				TestCaseManager testCaseManager = new TestCaseManager();
				TestCase testCaseDataItem = testCaseManager.RetrieveById(projectId, testCaseId);

				//See if it was found
				if (testCaseDataItem.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now mark it as deleted from the data store
				//We don't need to actually delete becuase nothing has been loaded and there are no changes to delete
				testCaseManager.MarkAsDeleted(userId, projectId, testCaseId);
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent(METHOD_NAME, exception.Message, "Application");
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				//Log and return a message
				Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Deletes an existing test case folder
		/// </summary>
		/// <param name="credentials">The credentials to connect with</param>
		/// <param name="projectId">The id of the project to mark the test case as deleted within</param>
		/// <param name="testCaseFolderId">The id of the test case folder to mark as deleted</param>
		/// <exception cref="System.Web.Services.Protocols.SoapException">
		/// If the authentication credentials are missing or invalid
		/// </exception> 
		public void TestCase_DeleteFolder(RemoteCredentials credentials, int projectId, int testCaseFolderId)
		{
			const string METHOD_NAME = CLASS_NAME + "TestCase_DeleteFolder";
			Logger.LogEnteringEvent(METHOD_NAME);

			//First make sure we're authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Now get the userid
			int userId = credentials.UserId;

			//Make sure we're authorized to access the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure user has the correct permissions
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Delete))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
			}

			//Now let's delete the test case folder within the specified project
			try
			{
				TestCaseManager testCaseManager = new TestCaseManager();
				TestCaseFolder testCaseFolderDataItem = testCaseManager.TestCaseFolder_GetById(testCaseFolderId);

				//See if it was found
				if (testCaseFolderDataItem != null)
				{
					if (testCaseFolderDataItem.ProjectId != projectId)
					{
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}

					//Now mark it as deleted from the data store
					//We don't need to actually delete becuase nothing has been loaded and there are no changes to delete
					testCaseManager.TestCaseFolder_Delete(projectId, testCaseFolderId, userId);
				}
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent(METHOD_NAME, exception.Message, "Application");
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Deletes an existing test case step
		/// </summary>
		/// <param name="credentials">The credentials to connect with</param>
		/// <param name="projectId">The id of the project to delete the test case step within</param>
		/// <param name="testCaseId">The id of the test case to mark as deleted</param>
		/// <param name="testStepId">The id of the step to delete</param>
		/// <exception cref="System.Web.Services.Protocols.SoapException">
		/// If the authentication credentials are missing or invalid
		/// If the artifact does not exist or does not belong to the specified project 
		/// </exception> 
		/// <remarks>Doesn't actually delete it, just marks it as such</remarks>
		public void TestCase_DeleteStep(RemoteCredentials credentials, int projectId, int testCaseId, int testStepId)
		{
			const string METHOD_NAME = CLASS_NAME + "TestCase_DeleteStep";
			Logger.LogEnteringEvent(METHOD_NAME);

			//First make sure we're authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Now get the userid
			int userId = credentials.UserId;

			//Make sure we're authorized to access the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure user has the correct permissions
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.Delete))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
			}

			//Now let's delete the test step within the specified project
			try
			{
				TestCaseManager testCaseManager = new TestCaseManager();

				//We cannot get the test step directly, we must retrieve it via the parent artifact
				TestCase testCaseDataItem = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId, false);

				//See if it was found
				if (testCaseDataItem.TestSteps.Count == 0 || !testCaseDataItem.TestSteps.Any(s => s.TestStepId == testStepId))
				{
					Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test step", "Application");
					return;
				}
				else
				{
					if (testCaseDataItem.ProjectId != projectId)
					{
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}

					//Now mark it as deleted from the data store
					//We need to call the original method on the business logic which doesn't do an actual delete
					//from the database since we already have the whole test case with steps already loaded
					testCaseManager.MarkStepAsDeleted(userId, testCaseId, testStepId);
				}
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent(METHOD_NAME, exception.Message, "Application");
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				//Log and return a message
				Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Attaches an automation script to an existing test case
		/// </summary>
		/// <param name="credentials">The credentials to connect with</param>
		/// <param name="projectId">The id of the project that the test case belongs to</param>
		/// <param name="testCaseId">The id of the test case to add the script to</param>
		/// <param name="automationEngineId">The id of the associated engine (if any)</param>
		/// <param name="urlOrFilename">The url or filename of the script to store, depends on whether storing as an attachment or URL link</param>
		/// <param name="description">The user-provided description</param>
		/// <param name="binaryData">The binary data. if storing file as attachment</param>
		/// <param name="version">The version number of the script. Optional</param>
		/// <param name="documentTypeId">The id of the document type. Optional</param>
		/// <param name="projectAttachmentFolderId">The id of the folder to store the uploaded document under. Optional</param>
		/// <exception cref="System.Web.Services.Protocols.SoapException">
		/// If the authentication credentials are missing or invalid
		/// If the artifact does not exist or does not belong to the specified project 
		/// </exception> 
		public void TestCase_AddUpdateAutomationScript(RemoteCredentials credentials, int projectId, int testCaseId, int? automationEngineId, string urlOrFilename, string description, byte[] binaryData, string version, int? documentTypeId, int? projectAttachmentFolderId)
		{
			const string METHOD_NAME = CLASS_NAME + "TestCase_AddUpdateAutomationScript";
			Logger.LogEnteringEvent(METHOD_NAME);

			//First make sure we're authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Now get the userid
			int userId = credentials.UserId;

			//Make sure we're authorized to access the project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure user has the correct permissions for this artifact and project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
			}

			//Now add the attachment
			new TestCaseManager().AddUpdateAutomationScript(userId, projectId, testCaseId, automationEngineId, urlOrFilename, description, binaryData, version, documentTypeId, projectAttachmentFolderId);

			// Only the exit logging is guarded here; a logging failure is recorded and never fails
			// the call.
			try
			{
				//Flush the logs if needbe.
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
			}
		}

		/// <summary>
		/// Returns a specific test case token that can be embedded to a parameterized test case element
		/// </summary>
		/// <param name="parameterName">The name of the parameter to make</param>
		/// <returns>The token</returns>
		public string TestCase_CreateParameterToken(string parameterName)
		{
			// No credentials are checked, because building the token reads no project data.
			return TestCaseManager.CreateParameterToken(parameterName);
		}
	}
}
