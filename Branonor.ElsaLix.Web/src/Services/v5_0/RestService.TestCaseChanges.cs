using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Linq;
using System.Net;
using System.Data.SqlTypes;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

using Resources;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements the REST-based Spira Web Service interface for TestCases
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Updates a test case folder
        /// </summary>
        /// <param name="remoteTestCaseFolder">The test case folder object to be updated</param>
        /// <exception cref="WebFaultException{String}">Raised if the user is not allowed to update test folders </exception>
        public void TestCase_UpdateFolder(string project_id, RemoteTestCaseFolder remoteTestCaseFolder)
        {
            const string METHOD_NAME = "TestCase_UpdateFolder";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Make sure we have an id
            if (!remoteTestCaseFolder.TestCaseFolderId.HasValue)
            {
                // Every early exit logs the exit and flushes before throwing, so each entry event
                // has a matching exit event in the log.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_TestCaseIdMissing);
            }

            //Make sure that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user and project ID
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            // A value that cannot be converted raises a fault naming project_id before any project
            // lookup is done.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we are allowed to access this project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the user's project list before any role permission, so
            // users outside the project get the project-specific message.
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permissions to modify test case folders
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            //Create the manager classes
            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(remoteTestCaseFolder.TestCaseFolderId.Value);
                // An unknown folder ID is skipped without a fault, so the call returns normally
                // and nothing is updated.
                if (testCaseFolder != null)
                {
                    //Make sure the folder belongs to the right project
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    // Copies the client's values onto the stored entity before it is saved. Saving
                    // the stored entity rather than a new object keeps the fields the client did
                    // not send.
                    DataObjects.UpdateFunctions.UpdateTestCaseFolderData(testCaseFolder, remoteTestCaseFolder);
                    testCaseManager.TestCaseFolder_Update(testCaseFolder);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log the exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception.Message, "Application");
                // ConvertExceptions produces the fault that is thrown. This includes the
                // ItemNotBelongToProject fault raised inside the try, which also passes through
                // the general catch below.
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                // Any other failure is logged as an error and flushed before it is converted, so
                // the log entry survives even if the request is torn down.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();

                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes (or places into recycle bin) a test case
        /// </summary>
        /// <param name="project_id">The ID of the project to use</param>
        /// <param name="test_case_id">The ID of the test case to be deleted</param>
        public void TestCase_Delete(string project_id, string test_case_id)
        {
            const string METHOD_NAME = "TestCase_Delete";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Make sure that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user and project ID
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both IDs are required. A missing or non-numeric value raises a fault before any
            // permission check.
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure we are allowed to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permissions to delete test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            //Create the manager classes
            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                //Make sure that the test case belongs to the right project
                if (testCaseManager.RetrieveById(projectId, testCaseId, false).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Mark the test case as deleted
                testCaseManager.MarkAsDeleted(userId, projectId, testCaseId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log the exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Log the exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, Messages.TestCaseDetails_ArtifactNotExists, "Application");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Deletes a test case folder 
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The ID of the test case folder</param>
        public void TestCase_DeleteFolder(string project_id, string test_case_folder_id)
        {
            const string METHOD_NAME = "TestCase_DeleteFolder";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Make sure that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user and project ID
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The folder ID is required here, unlike the destination folder in TestCase_Move.
            int testCaseFolderId = RestUtils.ConvertToInt32(test_case_folder_id, "test_case_folder_id");

            //Make sure we are allowed to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permissions to delete test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            //Create the manager classes
            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(testCaseFolderId);
                // As with update, an unknown folder ID makes the delete return without a fault.
                if (testCaseFolder != null)
                {
                    //Make sure that the folder belongs to the right project
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }
                    // Deleting a folder uses the same Delete permission on test cases that was
                    // checked above. There is no separate folder permission.
                    testCaseManager.TestCaseFolder_Delete(projectId, testCaseFolderId, userId);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log the exception
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Moves a test case from one folder to another
        /// </summary>
        /// <param name="project_id">The project the test case and the folder belongs to</param>
        /// <param name="test_case_id">The ID of the test case to move</param>
        /// <param name="test_case_folder_id">The ID of the destination folder</param>
        public void TestCase_Move(string project_id, string test_case_id, string test_case_folder_id)
        {
            const string METHOD_NAME = "TestCase_Move";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Make sure that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user and project ID
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            // The destination folder is optional. A null value is passed straight to
            // TestCase_UpdateFolder, and the folder checks below are skipped.
            int? testCaseFolderId = RestUtils.ConvertToInt32Nullable(test_case_folder_id, "test_case_folder_id");

            //Make sure we are allowed to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permissions to modify test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            //Create the manager classes
            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                //Make sure the test case belongs to the right project
                if (testCaseManager.RetrieveById(projectId, testCaseId, false).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                if (testCaseFolderId.HasValue)
                {
                    //Make sure the folder belongs to the right project
                    TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(testCaseFolderId.Value);
                    // A null folder is turned into ArtifactNotExistsException so it follows the
                    // same quiet path as a missing test case.
                    if (testCaseFolder == null)
                    {
                        throw new ArtifactNotExistsException();
                    }

                    // The folder must be in the same project as the test case, so an item cannot
                    // be moved across projects through a foreign folder ID.
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Now move the test case
                testCaseManager.TestCase_UpdateFolder(testCaseId, testCaseFolderId, false);
            }
            catch (ArtifactNotExistsException)
            {
                //Log the exception
                const string MESSAGE = "Unable to locate requested test case";
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, MESSAGE, "Application");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Adds or updates a test case automation script
        /// </summary>
        /// <param name="automation_engine_id">The ID of the automation engine to use. Use this if you are uploading an attachment</param>
        /// <param name="description">A textual description of the script</param>
        /// <param name="version">An optional version number for the script</param>
        /// <param name="project_attachment_type_id">The ID of the attachment type</param>
        /// <param name="project_attachment_folder_id">The ID of the attachment folder</param>
        /// <param name="binaryData">The automation script (as a ZIP or JAR) that is being associated</param>
        /// <param name="project_id">The ID of the project to be used</param>
        /// <param name="test_case_id">The ID of the test case to be updated</param>
        public void TestCase_AddUpdateAutomationScript(string project_id, string test_case_id, string automation_engine_id, string url_or_filename, string description, string version, string project_attachment_type_id, string project_attachment_folder_id, byte[] binaryData)
        {
            const string METHOD_NAME = "TestCase_AddUpdateAutomationScript";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Make sure that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user and project ID
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            // The engine, attachment type and attachment folder IDs are optional. Empty values
            // become null instead of raising a conversion fault.
            int? automationEngineId = RestUtils.ConvertToInt32Nullable(automation_engine_id, "automation_engine_id");
            string urlOrFilename = url_or_filename;
            int? projectAttachmentTypeId = RestUtils.ConvertToInt32Nullable(project_attachment_type_id, "project_attachment_type_id");
            int? projectAttachmentFolderId = RestUtils.ConvertToInt32Nullable(project_attachment_folder_id, "project_attachment_folder_id");

            //Make sure we are allowed to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permissions to modify test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            //Create the manager classes
            TestCaseManager testCaseManager = new TestCaseManager();

            //Make sure the test case belongs to the right project
            if (testCaseManager.RetrieveById(projectId, testCaseId, false).ProjectId != projectId)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
            }

            //Add/Update the automation script
            testCaseManager.AddUpdateAutomationScript(userId, projectId, testCaseId, automationEngineId, urlOrFilename, description, binaryData, version, projectAttachmentTypeId, projectAttachmentFolderId);

            try
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
            }

        }

        /// <summary>
        /// Counts the number of test cases that belong to a certain category
        /// </summary>
        /// <param name="release_id">Only count test cases associated with this release. Use -1 for any release</param>
        /// <param name="test_folder_id">Only count test cases associated with this folder. Use -1 to ignore</param>
        /// <param name="project_id">The ID of the project that holds the test cases</param>
        /// <returns>The number found</returns>
        public long TestCase_CountForFolder1(string project_id, string test_folder_id, string release_id)
        {
            // Passes null filters, so this overload counts with only the folder and release limits
            // applied.
            return this.TestCase_CountForFolder2(project_id, test_folder_id, release_id, null);
        }

        /// <summary>
        /// Counts the number of test cases that belong to a certain category (also includes any filters)
        /// </summary>
        /// <param name="project_id">The ID of the project that holds the test cases</param>
        /// <param name="test_folder_id">Only count test cases associated with this folder. Use -1 to ignore</param>
        /// <param name="release_id">Only count test cases associated with this release. Use -1 for any release</param>
        /// <param name="remoteFilters">The filters to be applied</param>
        /// <returns>The number found</returns>
        public long TestCase_CountForFolder2(string project_id, string test_folder_id, string release_id,
            List<RemoteFilter> remoteFilters)
        {
            // Both count overloads log under this one name, so log entries do not show which
            // overload was called.
            const string METHOD_NAME = "TestCase_CountForFolder";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Make sure that we have an authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user and project ID
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both IDs are optional, so the nullable converter is used. An empty value gives null
            // rather than a fault.
            int? testFolderId = RestUtils.ConvertToInt32Nullable(test_folder_id, "test_folder_id");
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure we are allowed to access this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user has permissions to view Test Cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<String>(Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //Extract the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Count the test cases
            long count;
            // A release_id that converts to a value switches to the release-scoped count. If it is
            // omitted, the count covers the whole project. The -1 for "any release" in the summary
            // is still a value, so it is passed through to CountByRelease as-is.
            if (releaseId.HasValue)
            {
                // The folder ID is passed as a nullable. When test_folder_id is omitted it is null
                // and the count is not limited to a folder. The literal 0 and the two false flags
                // are fixed for every REST caller.
                count = new TestCaseManager().CountByRelease(projectId, releaseId.Value, filters, 0, testFolderId, false, false);
            }
            else
            {
                count = new TestCaseManager().Count(projectId, filters, 0, testFolderId, false, false);
            }
            // The successful path logs the exit without flushing.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
            return count;
        }

        /// <summary>
        /// Retrieves the details of all comments associated with a particular test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>An array of comment information</returns>
        public List<RemoteComment> TestCase_RetrieveComments(string project_id, string test_case_id)
        {
            List<RemoteComment> retVal = new List<RemoteComment>();

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            // Test case IDs of zero or below skip the lookup and return an empty list, never null.
            if (testCaseId > 0)
            {
                // The project and artifact type are passed along with the ID so that the lookup is
                // scoped to a test case in that project.
                retVal = this.commentRetrieve(projectId, testCaseId, Artifact.ArtifactTypeEnum.TestCase);
            }
            return retVal;
        }

        /// <summary>
        /// Creates a comment associated with a test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <param name="remoteComment">The data object containing the comment text</param>
        /// <returns>The data object containing the comment text and ids</returns>
        /// <remarks>Leave the CreationDate empty and it will be set automatically</remarks>
        public RemoteComment TestCase_CreateComment(string project_id, string test_case_id, RemoteComment remoteComment)
        {
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            // The test case ID from the URL is used only when the body has no valid artifact ID.
            // An ArtifactId of 1 or more in the body is kept even if it differs from test_case_id.
            if (remoteComment.ArtifactId < 1 && testCaseId > 0)
            {
                remoteComment.ArtifactId = testCaseId;
            }
            // The CreationDate may be left empty. Per the remarks above, it is filled in
            // automatically.
            return this.createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.TestCase);
        }
    }
}
