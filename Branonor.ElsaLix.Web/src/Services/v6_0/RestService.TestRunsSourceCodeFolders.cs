using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net;
using System.Data;

using Newtonsoft.Json.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This HTML/JSON REST implementation of the SOAP Service API
    /// </summary>
    /// <remarks>The newer JSON counterpart to the previous Basic HTTP Binding SOAP service</remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Retrieves all automated test run records based on a filter that the customer wants, explicitly
        /// </summary>
        /// <param name="project_id">Project to restrict to</param>
        /// <param name="starting_row">The starting row (1 = first row)</param>
        /// <param name="number_of_rows">Max # of rows to return</param>
        /// <param name="sort_field">The field to sort by</param>
        /// <param name="sort_direction">The sort direction</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>Array of test runs</returns>
        /// <exception cref="FaultException">Any problem</exception>
        public List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated2(
            string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters
            )
        {
            const string METHOD_NAME = "TestRun_RetrieveAutomated";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + "Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + "Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // This is reached only when both checks above passed, so Value always holds a user ID
            // here.
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // startingRow is 1-based, so 1 is the first row. These conversions run before any
            // authorization check, which means malformed numbers are reported before the user's
            // project access is known.
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // Without a sort field the runs are ordered by EndDate. A supplied name is trimmed, so
            // " Name " becomes "Name".
            string sortField = (String.IsNullOrEmpty(sort_field)) ? "EndDate" : sort_field.Trim();
            // A null sort direction or the exact text "desc" in any casing sorts descending. Any
            // other value sorts ascending, including "asc", an empty string or a misspelling. For
            // example, "DESC" gives false and "up" gives true.
            bool sortAscending = (sort_direction == null || sort_direction.ToLowerInvariant() == "desc") ? false : true;

            //Make sure we are authorized (throws an exception if not)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            // Membership is checked before the permission check. A project the user does not
            // belong to is rejected with its ID in the message, and the TestRun View permission is
            // never consulted for it.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + "Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + "Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
                }
            }

            //We need to retrieve the project template in order to get the columns for the custom properties
            TemplateManager templateManager = new TemplateManager();
            // Custom property definitions belong to the project's template rather than the project
            // itself, so the template ID is resolved first and used in the definition lookup
            // below.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Add the filter to restrict us to only automated test runs
            if (remoteFilters == null)
            {
                remoteFilters = new List<RemoteFilter>();
            }
            // This filter is appended to the caller's own list object, so the caller's list also
            // grows by one entry. It is added after the caller's filters and holds the results to
            // automated runs whatever else was asked for.
            remoteFilters.Add(new RemoteFilter { PropertyName = "TestRunTypeId", IntValue = (int)TestRun.TestRunTypeEnum.Automated });

            //Populate the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object and get the list of test run records
            TestRunManager testRunManager = new TestRunManager();
            // The filters, sort and paging go to the business layer together, so the page is cut
            // after filtering. For example, startingRow 1 with numberOfRows 15 returns the first
            // 15 matching runs.
            List<TestRunView> testRuns = testRunManager.Retrieve(projectId, sortField, sortAscending, startingRow, numberOfRows, filters);

            //Retrieve the custom property definitions
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun);

            //Now place the retrieved test runs into the data structure expected by the REST API
            List<RemoteAutomatedTestRun> testRunsRest = new List<RemoteAutomatedTestRun>();
            foreach (TestRunView testRunView in testRuns)
            {
                RemoteAutomatedTestRun testRunRest = new RemoteAutomatedTestRun();
                // Standard fields are filled before custom properties, and both use the same
                // definitions list loaded once outside the loop.
                PopulationFunctions.PopulateAutomatedTestRun(testRunRest, testRunView, projectId);

                //Next we need to handle the custom properties;
                PopulationFunctions.PopulateCustomProperties(testRunRest, testRunView, customPropertyDefinitions);

                testRunsRest.Add(testRunRest);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            return testRunsRest;
        }

        /// <summary>
        /// Retrieves all test run records for a specific test case
        /// </summary>
        /// <param name="project_id">Project to restrict to</param>
        /// <param name="test_case_id">The test case we're restricting to</param>
        /// <param name="starting_row">The starting row (1 = first row)</param>
        /// <param name="number_of_rows">Max # of rows to return</param>
        /// <param name="sort_field">The field to sort by</param>
        /// <param name="sort_direction">The sort direction</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>Array of test runs</returns>
        /// <exception cref="FaultException">Any problem</exception>
        public List<RemoteTestRun> TestRun_RetrieveByTestCaseId(
            string project_id, string test_case_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters
            )
        {
            //Convert the IDs to integers
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Add the filter to restrict test runs
            if (remoteFilters == null)
            {
                // A missing filter list is treated as no filters, so the test case restriction
                // below still applies.
                remoteFilters = new List<RemoteFilter>();
            }
            // The test case restriction travels as an ordinary filter added to the caller's list.
            // Authentication and authorization are left entirely to TestRun_Retrieve2.
            // test_case_id is converted before that call, so an invalid ID fails before any access
            // check.
            remoteFilters.Add(new RemoteFilter { PropertyName = "TestCaseId", IntValue = testCaseId });

            //Call the general retrieve method
            return this.TestRun_Retrieve2(project_id, starting_row, number_of_rows, sort_field, sort_direction, remoteFilters);
        }

        #region Deletion Methods

        /// <summary>
        /// Deletes a specific test run and all associated artifacts
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_run_id">The ID of the test run</param>
        public void TestRun_Delete(string project_id, string test_run_id)
        {
            const string METHOD_NAME = "TestRun_Delete";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testRunId = RestUtils.ConvertToInt32(test_run_id, "test_run_id");

            //Make sure we are authorized (throws an exception if not)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Delete))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
                }
            }

            //Call the business object
            try
            {
                // Only the two exception types caught below are handled here. Anything else thrown
                // inside the try propagates unchanged.
                TestRunManager testRunManager = new TestRunManager();

                //Verify that the artifact belongs to this project
                TestRun testRun = testRunManager.RetrieveById(testRunId);
                // The Delete permission was checked against the project ID the caller supplied.
                // This check ensures the run actually lives in that project, so rights in one
                // project cannot be used to delete a run from another.
                if (testRun.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Do the deletion
                testRunManager.Delete(testRunId, projectId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception.Message);
                // Concurrency conflicts are logged as warnings and turned into a service fault for
                // the client.
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                // A test run that cannot be found is logged, and the method then returns normally
                // without throwing.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, "Unable to locate requested test run");
                Logger.Flush();
            }
        }

        #endregion

        #region Source Code Methods

        /// <summary>
        /// Retrieves a list of the source-code branches in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>List of branches</returns>
        public List<RemoteSourceCodeBranch> SourceCode_RetrieveBranches(string project_id)
        {
            const string METHOD_NAME = "SourceCode_RetrieveBranches";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we are authorized (throws an exception if not)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Get the user's role rights in the project membership
            ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId);
            if (projectUserView == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUserView.ProjectRoleId;
            // Source-code access comes from the role's permissions, not from the artifact
            // permission check used by the test run methods.
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);

            //Make sure we have the source-code view
            bool hasUpdate = false;
            // A role whose permissions cannot be loaded is treated as having no source-code
            // access.
            if (projectRole != null)
            {
                if (projectRole.IsSourceCodeView)
                {
                    hasUpdate = true;
                }
            }
            // Only the IsSourceCodeView flag grants access here. Every other role permission is
            // ignored.
            if (!hasUpdate)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Call the business object
            try
            {
                // The manager is scoped to the project, so only that project's repository branches
                // are read.
                List<SourceCodeBranch> branches = new SourceCodeManager(projectId).RetrieveBranches();
                // A null branch list is returned to the client as null, while an empty list is
                // returned as an empty list.
                if (branches == null)
                {
                    //If we don't have any branches, just return NULL
                    return null;
                }

                //Convert to remote
                List<RemoteSourceCodeBranch> remoteBranches = new List<RemoteSourceCodeBranch>();
                foreach (SourceCodeBranch branch in branches)
                {
                    RemoteSourceCodeBranch remoteBranch = new RemoteSourceCodeBranch();
                    PopulationFunctions.PopulateSourceCodeBranch(remoteBranch, branch);
                    remoteBranches.Add(remoteBranch);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteBranches;
            }
            catch (Exception exception)
            {
                // Every failure in the repository calls is logged as an error and converted into a
                // fault, including lookups of keys that do not exist.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of the folders at a specified level in the repository
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The ID/key of the branch. Null if the default branch</param>
        /// <param name="parent_folder_id">The ID of the parent folder (null for root)</param>
        /// <returns>List of folders</returns>
        public List<RemoteSourceCodeFolder> SourceCode_RetrieveFoldersByParent(string project_id, string branch_id, string parent_folder_id)
        {
            const string METHOD_NAME = "SourceCode_RetrieveFoldersByParent";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Branch and folder IDs are repository keys kept as strings and are not converted to
            // integers. A null branch ID means the default branch.
            string branchId = branch_id;
            string parentFolderId = parent_folder_id;

            //Make sure we are authorized (throws an exception if not)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Get the user's role rights in the project membership
            ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId);
            if (projectUserView == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUserView.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);

            //Make sure we have the source-code view
            bool hasUpdate = false;
            if (projectRole != null)
            {
                if (projectRole.IsSourceCodeView)
                {
                    hasUpdate = true;
                }
            }
            if (!hasUpdate)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Call the business object
            try
            {
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                int? folderId = null;

                //Check if the parent folder ID was supplied
                if (!String.IsNullOrEmpty(parentFolderId))
                {
                    // The string key is resolved to the internal integer folder ID within the
                    // given branch. The folder listing below needs the integer ID.
                    SourceCodeFolder parentFolder = sourceCodeManager.RetrieveFolderByKey(parentFolderId, branchId);
                    folderId = parentFolder.FolderId;
                }

                //Get the list of folders at this level only
                List<SourceCodeFolder> folders = sourceCodeManager.RetrieveFoldersByParentId(folderId, branchId);

                // As with branches, a null result is passed on as null rather than as an empty
                // list.
                if (folders == null)
                {
                    //If we don't have any folders or files, just return NULL
                    return null;
                }

                //Convert to remote
                List<RemoteSourceCodeFolder> remoteFolders = new List<RemoteSourceCodeFolder>();
                foreach (SourceCodeFolder folder in folders)
                {
                    RemoteSourceCodeFolder remoteFolder = new RemoteSourceCodeFolder();
                    PopulationFunctions.PopulateSourceCodeFolder(remoteFolder, folder);
                    remoteFolders.Add(remoteFolder);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the files in a specified folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="branch_id">The ID/key of the branch. Null if the default branch</param>
        /// <param name="folder_id">The ID of the folder</param>
        /// <returns>List of files in folder</returns>
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesByFolder(string project_id, string branch_id, string folder_id)
        {
            const string METHOD_NAME = "SourceCode_RetrieveFilesByFolder";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            else if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The folder key is required here. Unlike the parent in the folder listing, there is
            // no root fallback, and the lookup below receives whatever was sent.
            string branchId = branch_id;
            string folderId = folder_id;

            //Make sure we are authorized (throws an exception if not)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Get the user's role rights in the project membership
            ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId);
            if (projectUserView == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUserView.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);

            //Make sure we have the source-code view
            bool hasUpdate = false;
            if (projectRole != null)
            {
                if (projectRole.IsSourceCodeView)
                {
                    hasUpdate = true;
                }
            }
            if (!hasUpdate)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, HttpStatusCode.Unauthorized);
            }

            //Call the business object
            try
            {
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                // The folder key is converted to the integer ID within the branch before any files
                // are listed.
                int folderIntId = sourceCodeManager.RetrieveFolderByKey(folderId, branchId).FolderId;

                //Get the list of files in the specified folder
                int count = 0;
                // Starting at row 1 with Int32.MaxValue rows returns every file in the folder in
                // one page, sorted by Filename ascending. branchId is passed by reference and may
                // be updated by the manager. count receives the total number of files.
                List<SourceCodeFile> files = sourceCodeManager.RetrieveFilesByFolderId(folderIntId, "Filename", true, 1, Int32.MaxValue, null, ref branchId, ref count);

                // A null file list is returned as null.
                if (files == null)
                {
                    //If we don't have any folders or files, just return NULL
                    return null;
                }

                //Convert to remote
                List<RemoteSourceCodeFile> remoteFiles = new List<RemoteSourceCodeFile>();
                foreach (SourceCodeFile file in files)
                {
                    RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                    PopulationFunctions.PopulateSourceCodeFile(remoteFile, file);
                    remoteFiles.Add(remoteFile);

                    //Add the parent folder if there is one
                    if (!String.IsNullOrEmpty(folderId))
                    {
                        remoteFile.ParentFolder = new RemoteSourceCodeFolder();
                        remoteFile.ParentFolder.Id = folderId;
                    }
                }
                // The exit event is logged only on the successful path. The null-result return
                // above exits without it.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteFiles;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
