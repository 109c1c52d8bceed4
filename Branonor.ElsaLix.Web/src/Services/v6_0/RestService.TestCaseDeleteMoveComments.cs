using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

//Import common code
using Common = Branonor.ElsaLix.Common;

//Import RPC Client interface so we can inherit from it
using IRestService = Branonor.ElsaLix.Web.Services.v6_0.RestClient.IRestServiceClient;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Test Cases
        /// <summary>
        /// Deletes a test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case to delete</param>
        public void TestCase_Delete(string project_id, string test_case_id)
        {
            //Write to the log that we've entered the method
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Delete");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                // The exit event is logged and flushed before the throw, because nothing after the
                // throw runs.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Being authenticated is not enough. Without a user id the call is refused the same
            // way, with a 401.
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // This read is valid only because of the null check just above.
            int loggedInUserId = AuthenticatedUserId.Value;

            //Convert the string values to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // A value that cannot be converted is handled by the conversion helper before any
            // project lookup takes place.
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure that the current user has access to this project
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked before any permission check, so a non-member gets the
            // project-specific message rather than the permission one.
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(loggedInUserId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Delete");
                Logger.Flush();
                // The message includes the requested project id, formatted into the resource
                // string.
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure have the necessary permissions for test cases in this project
            bool authorized = IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.Delete);
            // Deletion needs the Delete permission on test cases. Membership alone is not enough.
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            //Delete the test case
            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                TestCase testCase = testCaseManager.RetrieveById(projectId, testCaseId);
                // RetrieveById already receives projectId, but the owning project is checked again
                // so that a test case from another project is rejected with ItemNotBelongToProject
                // and is never marked as deleted.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // This runs only after the ownership check above has passed for this project.
                testCaseManager.MarkAsDeleted(loggedInUserId, projectId, testCaseId);
            }
            catch (OptimisticConcurrencyException ocex)
            {
                //Log the exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Delete", ocex.Message, "Application");

                //Pass up the chain for handling on the client
                throw ConvertExceptions(ocex);
            }
            catch (ArtifactNotExistsException)
            {
                //Just ignore, if we are deleting an already-deleted test case
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Delete", Resources.Messages.TestCaseDetails_ArtifactNotExists, "Application");
                // Deleting a test case that no longer exists is reported to the caller as success
                // and leaves only a warning in the log.
                Logger.Flush();
            }
        }

        /// <summary>
        /// Deletes a test case folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_folder_id">The id of the test case folder to delete</param>
        public void TestCase_DeleteFolder(string project_id, string test_case_folder_id)
        {
            //Write to the log that we've entered the method
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_DeleteFolder");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int loggedInUserId = AuthenticatedUserId.Value;

            //Convert the string values to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int folderId = RestUtils.ConvertToInt32(test_case_folder_id, "test_case_folder_id");

            //Make sure that the current user has access to this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(loggedInUserId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure have the necessary permissions for test cases in this project
            bool authorized = IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.Delete);
            // Folder deletion uses the same test case Delete permission as deleting a single test
            // case.
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_DeleteFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            //Delete the test case folder
            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(folderId);
                // A folder that cannot be found is not an error here, so deleting the same folder
                // twice returns normally the second time.
                if (testCaseFolder != null)
                {
                    // The folder id alone does not identify a project, so ownership is checked
                    // here before anything is deleted.
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                    // The project id and user id go with the folder id, so the deletion is
                    // recorded against this project and user.
                    testCaseManager.TestCaseFolder_Delete(projectId, folderId, loggedInUserId);
                }
            }
            catch (OptimisticConcurrencyException ocex)
            {
                //Log the exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_DeleteFolder", ocex.Message, "Application");

                //Pass up the chain for handling on the client
                throw ConvertExceptions(ocex);
            }
        }

        /// <summary>
        /// Moves a test case to another folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case to move</param>
        /// <param name="test_case_folder_id">The id of the new folder (empty string for the root folder)</param>
        public void TestCase_Move(string project_id, string test_case_id, string test_case_folder_id)
        {
            //Write to the log that we've entered the method
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Move");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Move");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Move");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int loggedInUserId = AuthenticatedUserId.Value;

            //Convert the string values to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            // Per the parameter contract, an empty folder id means the root folder, so the
            // nullable conversion is used and null is passed through.
            int? testCaseFolderId = RestUtils.ConvertToInt32Nullable(test_case_folder_id, "test_case_folder_id");

            //Make sure that the current user has access to this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(loggedInUserId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Move");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure have the necessary permissions to modify test cases in this project
            bool authorizedEdit = IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.Modify);
            // Moving counts as a modification, so the Modify permission is required rather than
            // Delete.
            if (!authorizedEdit)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Move");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            //Move the test case 
            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                TestCase testCase = testCaseManager.RetrieveById(projectId, testCaseId);
                // The test case is checked against the project before the folder, so a foreign
                // test case is refused even when the folder is valid.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // A null folder id means the root folder, so only a supplied folder is looked up
                // and checked against the project.
                if (testCaseFolderId != null)
                {
                    TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(testCaseFolderId.Value);
                    if (testCaseFolder == null)
                    {
                        // Throwing this routes a missing target folder into the catch below, so a
                        // bad folder id ends the call quietly, like a missing test case, and the
                        // test case stays where it was.
                        throw new ArtifactNotExistsException();
                    }
                    // The target folder must belong to the same project as the test case, or the
                    // move is refused before any change is made.
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                }
                // This call runs only after the test case and, when one was given, the target
                // folder have both passed the project check.
                testCaseManager.TestCase_UpdateFolder(testCaseId, testCaseFolderId, false);
            }
            catch (ArtifactNotExistsException)
            {
                //Just ignore, if we are moving an already-deleted test case
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Move", "Unable to locate requested test case", "Application");
                // A missing test case or folder leaves nothing moved, yet the caller still
                // receives a normal return.
                Logger.Flush();
            }
        }

        /// <summary>
        /// Adds or updates a test case automation script
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="automation_engine_id">The id of the automation engine to use, null if resolving automatically</param>
        /// <param name="url_or_filename">The URL or filename associated</param>
        /// <param name="description">The description associated with the automation script</param>
        /// <param name="version">The version associated with the automation script</param>
        /// <param name="project_attachment_type_id">The id of the attachment type, null if not storing as attachment</param>
        /// <param name="project_attachment_folder_id">The id of the attachment folder, null if not storing as attachment</param>
        /// <param name="binaryData">The binary data associated with the automation script</param>
        public void TestCase_AddUpdateAutomationScript(String project_id, String test_case_id, String automation_engine_id, String url_or_filename, String description, String version, String project_attachment_type_id, String project_attachment_folder_id, byte[] binaryData)

        {
            //Write to the log that we've entered the method
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddUpdateAutomationScript");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int loggedInUserId = AuthenticatedUserId.Value;

            //Convert the string values to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            // Null engine, attachment type and folder ids carry meaning here: per the parameter
            // contract, null engine means resolve automatically, and null type or folder means the
            // script is not stored as an attachment.
            int? automationEngineId = RestUtils.ConvertToInt32Nullable(automation_engine_id, "automation_engine_id");
            // The URL or filename is passed on as given, without parsing or checks in this layer.
            string urlOrFilename = url_or_filename;
            int? projectAttachmentTypeId = RestUtils.ConvertToInt32Nullable(project_attachment_type_id, "project_attachment_type_id");
            int? projectAttachmentFolderId = RestUtils.ConvertToInt32Nullable(project_attachment_folder_id, "project_attachment_folder_id");

            //Make sure that the current user has access to this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(loggedInUserId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure have the necessary permissions for test cases in this project
            bool authorizedEdit = IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.Modify);
            // Adding or updating a script needs the Modify permission on test cases.
            if (!authorizedEdit)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            //Let the business layer handle the saving.
            TestCaseManager testCaseManager = new TestCaseManager();
            // An exception from the save leaves this method directly, without the exit log entry
            // below.
            testCaseManager.AddUpdateAutomationScript(loggedInUserId, projectId, testCaseId, automationEngineId, urlOrFilename, description, binaryData, version, projectAttachmentTypeId, projectAttachmentFolderId);

            //Log that we've exited the business method
            try
            {
                // The save has already happened, so a logging failure is caught and logged rather
                // than failing a request whose work is done.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                // The exception is not rethrown, so the caller still sees success.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_AddUpdateAutomationScript", exception);
                Logger.Flush();
            }
        }

        /// <summary>
        /// Counts the number of test cases in a folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_folder_id">The id of the testfolder to count</param>
        /// <param name="release_id">The id of the release, null if not associated with a release</param>
        public long TestCase_CountForFolder(string project_id, string test_folder_id, string release_id)
        {
            // This overload passes null filters, so PopulateFilters receives null and the count
            // runs with whatever that call builds from no filters.
            return TestCase_CountForFolder(project_id, test_folder_id, release_id, null);
        }
        public long TestCase_CountForFolder(string project_id, string test_folder_id, string release_id, List<RemoteFilter> remoteFilters)
        {
            //Write to the log that we've entered the method
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CountForFolder");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CountForFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CountForFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int loggedInUserId = AuthenticatedUserId.Value;

            //Convert the string values to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // A null folder id is passed on to the count unchanged.
            int? testFolderId = RestUtils.ConvertToInt32Nullable(test_folder_id, "test_folder_id");
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure that the current user has access to this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> userProjects = projectManager.RetrieveForUser(loggedInUserId);
            if (!userProjects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CountForFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure have the necessary permissions to view the test cases in this project
            bool authorized = IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.View);
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CountForFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //Populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business method
            long testRunCount;
            // A release id switches to the release-scoped count. Without one, the plain project
            // count is used, with the folder as the only extra limit.
            if (releaseId == null)
            {
                //Test Cases
                TestCaseManager testCaseManager = new TestCaseManager();
                testRunCount = testCaseManager.Count(projectId, filters, 0, testFolderId);
            }
            else
            {
                //Test Cases
                TestCaseManager testCaseManager = new TestCaseManager();
                // releaseId.Value is read only on this branch, where the null case has already
                // been excluded.
                testRunCount = testCaseManager.CountByRelease(projectId, releaseId.Value, filters, 0, testFolderId);
            }

            //Log that we've exited the business method
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CountForFolder");

            return testRunCount;
        }

        /// <summary>
        /// Retrieves the comments for a specific test case
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve from</param>
        /// <param name="test_case_id">The id of the test case to retrieve the comments for (optional, leave as empty string if not used)</param>
        /// <returns>The list of comments</returns>
        public List<RemoteComment> TestCase_RetrieveComments(string project_id, string test_case_id)
        {
            //Create the return list
            List<RemoteComment> remoteComments = new List<RemoteComment>();

            //Convert the string values to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            // An id of zero or less returns the empty list created above rather than raising an
            // error.
            if (artifactId > 0)
            {
                remoteComments = commentRetrieve(projectId, artifactId, DataModel.Artifact.ArtifactTypeEnum.TestCase);
            }

            //Get the resulting comments
            return remoteComments;
        }

        /// <summary>
        /// Creates a new comment for a specific test case
        /// </summary>
        /// <param name="project_id">The id of the project the test case belongs to</param>
        /// <param name="test_case_id">The id of the test case (optional, leave as null if not used)</param>
        /// <param name="remoteComment">The remote comment to be created</param>
        /// <returns>The updated (with the new id) comment that was created</returns>
        public RemoteComment TestCase_CreateComment(string project_id, string test_case_id, RemoteComment remoteComment)
        {
            //Convert the string values to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Now if the artifact id has not be supplied, but we have one from the
            //URL we should use that instead
            if (remoteComment.ArtifactId < 1 && artifactId > 0)
            {
                // This changes the caller's comment object, so the id it holds afterwards is the
                // one that was saved against.
                remoteComment.ArtifactId = artifactId;
            }

            //Delegate to the base function
            return createComment(projectId, remoteComment, DataModel.Artifact.ArtifactTypeEnum.TestCase);
        }

        /// <summary>
        /// Retrieves the list of test case statuses available for a project template
        /// </summary>
        /// <param name="project_template_id">The project template id</param>
        /// <returns>Array of configurable statuses</returns>
        public List<RemoteTestCaseStatus> TestCase_RetrieveStatuses(string project_template_id)
        {
            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStatuses");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStatuses");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int loggedInUserId = AuthenticatedUserId.Value;

            //Verify that the user is authorized to access the template
            int artifactTypeId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(loggedInUserId, artifactTypeId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStatuses");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, artifactTypeId), HttpStatusCode.Unauthorized);
            }

            //Retrieve the statuses
            TestCaseManager testCaseManager = new TestCaseManager();
            try
            {
                // The statuses are retrieved without the template id, so the template check above
                // only decides whether the caller may see them.
                List<TestCaseStatus> testCaseStatuses = testCaseManager.RetrieveStatuses();
                List<RemoteTestCaseStatus> remoteTestCaseStatuses = new List<RemoteTestCaseStatus>();
                // The list is built in the order the business layer returns, with one remote
                // object for each status.
                foreach (TestCaseStatus testCaseStatus in testCaseStatuses)
                {
                    RemoteTestCaseStatus remoteTestCaseStatus = new RemoteTestCaseStatus();
                    PopulationFunctions.PopulateTestCaseStatus(remoteTestCaseStatus, testCaseStatus);
                    remoteTestCaseStatuses.Add(remoteTestCaseStatus);
                }

                //Log that we've exited the business method
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStatuses");
                Logger.Flush();

                // The exit event is logged only on the success path. Failures are logged by the
                // catch below instead.
                return remoteTestCaseStatuses;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStatuses", exception);
                // ConvertExceptions returns an exception that is thrown here, so every failure
                // leaves as the converted form rather than the original.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the test case priority list
        /// </summary>
        /// <param name="project_template_id">The id of the project template</param>
        public List<RemoteTestCasePriority> TestCase_RetrievePriorities(string project_template_id)
        {
            //Write to the log that we've entered the method
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrievePriorities");

            //First make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int loggedInUserId = AuthenticatedUserId.Value;

            //Verify that the user is authorized to access the template
            int artifactTypeId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(loggedInUserId, artifactTypeId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrievePriorities");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, artifactTypeId), HttpStatusCode.Unauthorized);
            }            

            //Retrieve 
            TestCaseManager testCaseManager = new TestCaseManager();
            try
            {
                // Priorities are retrieved for the requested template, which has just passed the
                // access check.
                List<TestCasePriority> testCasePriorities = testCaseManager.TestCasePriority_Retrieve(artifactTypeId, true);
                List<RemoteTestCasePriority> remoteTestCasePriorities = new List<RemoteTestCasePriority>();
                foreach (TestCasePriority testCasePriority in testCasePriorities)
                {
                    RemoteTestCasePriority remoteTestCasePriority = new RemoteTestCasePriority();
                    PopulationFunctions.PopulateTestCasePriority(remoteTestCasePriority, testCasePriority);
                    remoteTestCasePriorities.Add(remoteTestCasePriority);
                }

                //Log that we've exited the business method
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrievePriorities");
                Logger.Flush();

                return remoteTestCasePriorities;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrievePriorities", exception);
                // Like the statuses call, every failure is logged and then rethrown in converted
                // form.
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
