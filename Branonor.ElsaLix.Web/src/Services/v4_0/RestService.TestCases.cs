/*
 * Exposes REST endpoints for test cases, test case folders, automation scripts, comments and test
 * step parameters. Most endpoints follow the same order: log entry, require an authenticated user
 * with a user id, convert the string route values to integers, check that the user belongs to the
 * project via ProjectManager.RetrieveForUser, check the permission with IsAuthorized, and only
 * then call TestCaseManager. Every rejected request logs its exit and flushes the logger before
 * throwing a WebFaultException. Delete and move share one id convention: a negative id names a
 * folder by its absolute value. The two comment endpoints skip these checks and pass straight to
 * commentRetrieve and createComment.
 */
using System;
using System.Net;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
	public partial class RestService : RestServiceBase, IRestService
	{
		#region TestCase Services

		/// <summary>
		/// Deletes a test case or a folder, chosen by the sign of test_case_id. For example, -12
		/// deletes folder 12 through TestCaseFolder_Delete, while 12 passes test case 12 to
		/// MarkAsDeleted. It needs the Delete permission on the TestCase artifact type, and it
		/// checks that the item belongs to the project before any delete call.
		/// </summary>
		public void TestCase_Delete(string project_id, string test_case_id)
		{
			Logger.LogEnteringEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Delete");

			//Make sure user is authenticated
			if (!IsAuthenticated)
			{
				// The exit is logged and flushed before throwing, so rejected calls still leave a
				// complete entry/exit pair in the log; the fault carries only a 401 status and no
				// message body.
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Delete");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Get the authenticated user id
			if (AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Delete");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			// The user id is read once and reused for the membership query and both delete calls.
			int userId = AuthenticatedUserId.Value;

			//Convert the project and test-case/folder id tp ints
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			// The value may be negative; its sign is kept here and interpreted below to choose
			// between folder and test case.
			int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

			//Make sure the user is a member of the specified project
			var projectManager = new ProjectManager();
			// Membership is tested by loading every project the user can see and searching it for
			// projectId; if it is absent, the 401 message includes the requested project id.
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Delete");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the user has permission to delete a test case in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Delete))
			{
				// The same TestCase Delete permission guards folder deletion too, since this check
				// runs before the sign of the id is examined.
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Delete");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
			}

			try
			{
				TestCaseManager testCaseManager = new TestCaseManager();

				// Only strictly negative ids reach the folder branch; zero falls through to the
				// test case branch and is looked up as test case 0.
				if (testCaseId < 0)
				{
					//We need to delete a folder
					TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(-testCaseId);
					// A missing folder is raised as ArtifactNotExistsException so that the catch
					// below turns it into a 404 with the standard not-exists message.
					if (testCaseFolder == null)
					{
						throw new ArtifactNotExistsException(Resources.Messages.TestCaseDetails_ArtifactNotExists);
					}
					// This fault is not one of the caught exception types, so it propagates to the
					// caller unchanged.
					if (testCaseFolder.ProjectId != projectId)
					{
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}
					// The folder id is negated back to positive, e.g. -12 becomes 12, and the user
					// id comes last, unlike MarkAsDeleted where it comes first.
					testCaseManager.TestCaseFolder_Delete(projectId, -testCaseId, userId);
				}
				else
				{
					//we need to delete a test case
					TestCase testCase = testCaseManager.RetrieveById(projectId, testCaseId);
					// The project check is repeated on the loaded test case, so an id that
					// resolves to a test case in another project is refused before MarkAsDeleted
					// runs.
					if (testCase.ProjectId != projectId)
					{
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}
					testCaseManager.MarkAsDeleted(userId, projectId, testCaseId);
				}
			}
			catch (System.Data.OptimisticConcurrencyException exception)
			{
				//Log this exception
				Logger.LogWarningEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Delete", exception.Message);
				// Concurrency conflicts are logged as warnings and mapped through
				// ConvertExceptions; unlike the not-found path, the logger is not flushed here.
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				//Log this exception
				Logger.LogWarningEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Delete", Resources.Messages.TestCaseDetails_ArtifactNotExists);
				// The logger is flushed before the 404 is thrown, because the throw ends the
				// method and no exit event is written on this path.
				Logger.Flush();

				//Throw a custom fault instead of the standard .NET one
				throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Moves a test case into a folder, or passes a null folder id to TestCase_UpdateFolder
		/// when none is given. It needs Modify permission. Both the test case and any target folder
		/// must belong to the project.
		/// </summary>
		public void TestCase_Move(string project_id, string test_case_id, string destination_test_case_folder_id)
		{
			Logger.LogEnteringEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Move");

			//Make sure user is authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Move");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Move");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the project and test-case/folder id tp ints
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
			// An omitted destination becomes null and skips the folder validation block below.
			int? destinationTestCaseFolderId = RestUtils.ConvertToInt32Nullable(destination_test_case_folder_id, "destination_test_case_folder_id");

			//Make sure the user is a member of the specified project
			var projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Move");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the user has permission to edit a test case in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Move");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
			}

			try
			{
				TestCaseManager testCaseManager = new TestCaseManager();

				//Make sure that the artifact is in the right project
				TestCase testCase = testCaseManager.RetrieveById(projectId, testCaseId);
				// The test case must be in the project before its folder is changed; a missing
				// test case raises ArtifactNotExistsException and ends in the 404 handler.
				if (testCase.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now check to see they specified an existing test case folder id (if applicable)
				if (destinationTestCaseFolderId.HasValue)
				{
					// Negative folder ids are accepted and normalized, so -7 and 7 both mean
					// folder 7, matching the negative folder convention used by TestCase_Delete.
					if (destinationTestCaseFolderId.Value < 0)
					{
						destinationTestCaseFolderId = -destinationTestCaseFolderId;
					}
					TestCaseFolder folder = testCaseManager.TestCaseFolder_GetById(destinationTestCaseFolderId.Value);
					if (folder == null)
					{
						// This exception has no message, but the catch below ignores it and
						// returns the test case not-exists text with a 404 even though the folder
						// is what was missing.
						throw new ArtifactNotExistsException();
					}
					if (folder.ProjectId != projectId)
					{
						// The folder must share the project with the test case, so a test case
						// cannot be moved across projects through a folder id.
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}
				}

				//Move the test case to the folder as requested
				testCaseManager.TestCase_UpdateFolder(testCaseId, destinationTestCaseFolderId, false);
			}
			catch (ArtifactNotExistsException)
			{
				//Log this exception
				Logger.LogWarningEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_Move", Resources.Messages.TestCaseDetails_ArtifactNotExists);
				Logger.Flush();

				//Throw a custom fault instead of the standard .NET one
				throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Adds or updates the automation script of a test case after the usual authentication,
		/// membership and Modify permission checks. The optional engine, attachment type and
		/// attachment folder ids are converted to nullable integers, and binaryData is handed to
		/// the manager unchanged. The manager call sits outside any try block, so its exceptions
		/// reach the caller without being mapped to a fault.
		/// </summary>
		public void TestCase_AddUpdateAutomationScript(string project_id, string test_case_id, string automation_engine_id, string url_or_filename, string description, string version, string project_attachment_type_id, string project_attachment_folder_id, byte[] binaryData)
		{
			Logger.LogEnteringEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_AddUpdateAutomationScript");

			//Make sure user is authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_AddUpdateAutomationScript");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_AddUpdateAutomationScript");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the project and test-case/folder id tp ints
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
			// Omitted optional ids become null here and are passed to the manager as null.
			int? automation_engine_id_converted = RestUtils.ConvertToInt32Nullable(automation_engine_id, "automation_engine_id");
			int? project_attachment_type_id_converted = RestUtils.ConvertToInt32Nullable(project_attachment_type_id, "project_attachment_type_id");
			int? project_attachment_folder_id_converted = RestUtils.ConvertToInt32Nullable(project_attachment_folder_id, "project_attachment_folder_id");

			//Make sure the user is a member of the specified project
			var projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_AddUpdateAutomationScript");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the user has permission to modify a test case in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_AddUpdateAutomationScript");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
			}

			// Unlike delete and move, this method does not load the test case itself to compare
			// its project before calling the manager.
			TestCaseManager testCaseManager = new TestCaseManager();
			// The argument order here differs from the method's own parameters: binaryData is
			// placed before version.
			testCaseManager.AddUpdateAutomationScript(
				AuthenticatedUserId.Value,
				projectId,
				testCaseId,
				automation_engine_id_converted,
				url_or_filename,
				description,
				binaryData,
				version,
				project_attachment_type_id_converted,
				project_attachment_folder_id_converted
				);

			// The try covers only the exit logging, so a logging failure is recorded as an error
			// and swallowed rather than failing a request whose script was already saved.
			try
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_AddUpdateAutomationScript");
				Logger.Flush();
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_AddUpdateAutomationScript", exception);
				Logger.Flush();
			}
		}

		/// <summary>
		/// Counts with no filters by delegating to TestCase_CountForFolder2 with a null filter
		/// list.
		/// </summary>
		public long TestCase_CountForFolder1(string project_id, string test_folder_id)
		{
			return TestCase_CountForFolder2(project_id, test_folder_id, null);
		}

		/// <summary>
		/// Counts the test cases in a folder after the same authentication and membership checks,
		/// with View permission required. The remote filters are turned into a hashtable by
		/// PopulationFunctions.PopulateFilters and passed to TestCaseManager.Count.
		/// </summary>
		public long TestCase_CountForFolder2(string project_id, string test_folder_id, List<RemoteFilter> remoteFilters)
		{
			Logger.LogEnteringEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_CountForFolder");

			//Make sure user is authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::" + MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_CountForFolder");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::" + MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_CountForFolder");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			// The folder id is passed to Count as given, with no sign normalization like the one
			// in TestCase_Move.
			int testFolderId = RestUtils.ConvertToInt32(test_folder_id, "test_folder_id");

			//Make sure the user is a member of the specified project
			var projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::" + MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_CountForFolder");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the user has permission to view test cases in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::" + MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_CountForFolder");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
			}

			//populate the actual filter hashtable
			Hashtable filterHash = PopulationFunctions.PopulateFilters(remoteFilters);

			TestCaseManager testCaseManager = new TestCaseManager();
			// The remaining Count arguments are fixed values for every request; only the project,
			// the filters and the folder id vary. The exit is logged but not flushed on success.
			long results = testCaseManager.Count(projectId, filterHash, testFolderId, 0, false, false);
			Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_CountForFolder");
			return results;
		}

		/// <summary>
		/// Returns the comments of a test case through commentRetrieve and runs no checks of its
		/// own here. Only positive ids are queried, so a folder id such as -5, or 0, returns an
		/// empty list instead of an error.
		/// </summary>
		public List<RemoteComment> TestCase_RetrieveComments(string project_id, string test_case_id)
		{
			List<RemoteComment> remoteComments = new List<RemoteComment>();
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

			//Make sure this represents an existing test case and not a folder
			if (testCaseId > 0)
			{
				remoteComments = commentRetrieve(projectId, testCaseId, Artifact.ArtifactTypeEnum.TestCase);
			}

			return remoteComments;

		}

		/// <summary>
		/// Creates a comment on a test case through createComment. The URL id fills the comment's
		/// ArtifactId only when the comment lacks one. For example, ArtifactId 0 with URL id 42
		/// becomes 42, but ArtifactId 17 with URL id 42 stays 17.
		/// </summary>
		public RemoteComment TestCase_CreateComment(string project_id, string test_case_id, RemoteComment remoteComment)
		{
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

			//Make sure we have correctly populated the test case id in the comment
			if (remoteComment.ArtifactId < 1 && testCaseId > 0)
			{
				remoteComment.ArtifactId = testCaseId;
			}

			//Call the main method expecting a remote comment
			return createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.TestCase);
		}

		/// <summary>
		/// Returns the name/value parameters of one test step after the usual checks with View
		/// permission. The step must belong to the test case and the test case to the project, or
		/// an AuthorizationViolation fault is raised.
		/// </summary>
		public List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(string project_id, string test_case_id, string test_step_id)
		{
			Logger.LogEnteringEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_RetrieveStepParameters");

			//Make sure user is authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_RetrieveStepParameters");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_RetrieveStepParameters");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
			int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

			//Make sure the user is a member of the specified project
			var projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(AuthenticatedUserId.Value);
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_RetrieveStepParameters");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the user has permission to view test cases in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_RetrieveStepParameters");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
			}

			var testCaseManager = new TestCaseManager();
			try
			{
				//Validate that the test case exists in the project
				TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
				// Both this mismatch and a step missing from the test case produce the same
				// AuthorizationViolation fault. Being thrown inside the try, these faults pass
				// through the general catch below and ConvertExceptions.
				if (testCase.ProjectId != projectId)
				{
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
				}
				// The step is searched in the steps loaded with the test case; for steps 3, 5 and
				// 8, a request for step 9 is refused before any parameter query.
				if (testCase.TestSteps.FirstOrDefault(s => s.TestStepId == testStepId) == null)
				{
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
				}

				//Retrieve the list of parameters
				var parameters = testCaseManager.RetrieveParameterValues(testStepId);

				//Now we need to loop through and populate the parameter name/value pairs
				List<RemoteTestStepParameter> results = new List<RemoteTestStepParameter>();
				// Only the name and value of each parameter are copied into the result; no other
				// field of TestStepParameter is returned.
				foreach (TestStepParameter parameter in parameters)
				{
					RemoteTestStepParameter remoteParameter = new RemoteTestStepParameter();
					remoteParameter.Name = parameter.Name;
					remoteParameter.Value = parameter.Value;
					results.Add(remoteParameter);
				}
				return results;
			}
			catch (ArtifactNotExistsException exception)
			{
				//Log this, expected in some scenarios
				Logger.LogWarningEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_RetrieveStepParameters", exception.Message);

				//Convert to a fault
				throw ConvertExceptions(exception);
			}
			catch (Exception exception)
			{
				//Log the error, otherwise just map to a fault
				Logger.LogErrorEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_RetrieveStepParameters", exception);
				// Unexpected errors are logged at error level, unlike the not-exists case, which
				// is logged as a warning; both are mapped by ConvertExceptions.
				throw ConvertExceptions(exception);
			}
		}

        /// <summary>
        /// Reorders a test step within its test case after the usual checks with Modify permission.
        /// The source step must exist in the test case. The destination must also exist when one is
        /// given, and a null destination is passed to MoveStep as null.
        /// </summary>
        public void TestCase_MoveStep(string project_id, string test_case_id, string source_test_step_id, string destination_test_step_id)
        {
            Logger.LogEnteringEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_MoveStep");

            //Make sure user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_MoveStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_MoveStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the project and test-case/folder id tp ints
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int sourceTestStepId = RestUtils.ConvertToInt32(source_test_step_id, "source_test_step_id");
            int? destinationTestStepId = RestUtils.ConvertToInt32Nullable(destination_test_step_id, "destination_test_step_id");

            //Make sure the user is a member of the specified project
            var projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_MoveStep");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user has permission to edit a test case in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_MoveStep");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();

                //Make sure that the artifact is in the right project
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                // A test case from another project is refused before its steps are examined; a
                // missing test case ends in the 404 handler below.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Make sure the source and destination test steps are actually found in the test case
                bool foundSourceTestStep = false;
                // For steps 3, 5 and 8 with source 5 and destination 8, both flags become true; a
                // destination of 9 leaves the destination flag false.
                bool foundDestinationTestStep = false;
                foreach (TestStep ts in testCase.TestSteps)
                {
                    if (ts.TestStepId == sourceTestStepId)
                    {
                        foundSourceTestStep = true;
                    }
                    // When no destination is given, any existing step sets the flag, so it stays
                    // false only for a test case with no steps, where the source check fails first
                    // anyway.
                    if (!destinationTestStepId.HasValue || ts.TestStepId == destinationTestStepId.Value)
                    {
                        foundDestinationTestStep = true;
                    }
                }
                // The source is checked first, so when both steps are missing only the source
                // message is reported.
                if (!foundSourceTestStep)
                {
                    throw CreateFault("TestStepNotInTestCase", "The source test step id cannot be found in the test case");
                }
                if (!foundDestinationTestStep)
                {
                    throw CreateFault("TestStepNotInTestCase", "The destination test step id cannot be found in the test case");
                }

                //Move the steps
                testCaseManager.MoveStep(testCaseId, sourceTestStepId, destinationTestStepId);
            }
            catch (ArtifactNotExistsException)
            {
                //Log this exception
                Logger.LogWarningEvent(MethodInfo.GetCurrentMethod().DeclaringType + "::TestCase_MoveStep", Resources.Messages.TestCaseDetails_ArtifactNotExists);
                // The logger is flushed before the 404 because the throw ends the method without
                // an exit event.
                Logger.Flush();

                //Throw a custom fault instead of the standard .NET one
                throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }
		#endregion
	}
}
