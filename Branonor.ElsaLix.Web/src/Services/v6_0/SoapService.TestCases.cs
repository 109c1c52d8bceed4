using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Business;



namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This class implements the methods supported by the SOAP web service
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Returns the count of the number of test cases for a particular folder (or all test case folders in a project if the folder isn't specified)
        /// </summary>
        /// <param name="projectId">The id of the project you're interested in</param>
        /// <param name="testCaseFolderId">The id of the test case folder</param>
        /// <param name="remoteFilters">An optional set of filters to be applied</param>
        /// <param name="releaseId">The optional id of a release the test case is associated with (can be null)</param>
        /// <returns>The count of test cases</returns>
        /// <param name="credentials">The user's login credentials</param>
        public Int64 TestCase_CountForFolder(RemoteCredentials credentials, int projectId, int? testCaseFolderId, List<RemoteFilter> remoteFilters, int? releaseId)
        {
            // Every operation checks in the same order: login, then project membership, then the
            // artifact-level permission. Each failing step logs the exit and throws a fault with
            // its own code, so a client can tell an expired session from a missing project role or
            // a missing permission.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CountForFolder");
            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CountForFolder");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            // Membership is checked before the View permission, so a user outside the project gets
            // NotConnectedToProject rather than AuthorizationViolation.
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CountForFolder");
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next check authorization
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CountForFolder");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Populate the filters - ensure they are case sensitive
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object
            Int64 count;
            // A release id switches to the release-scoped count. Without one, the count covers the
            // project's test cases as a whole, still narrowed by the folder when one is given.
            if (releaseId.HasValue)
            {
                count = new TestCaseManager().CountByRelease(projectId, releaseId.Value, filters, 0, testCaseFolderId);
            }
            else
            {
                count = new TestCaseManager().Count(projectId, filters, 0, testCaseFolderId);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CountForFolder");
            return count;
        }

        /// <summary>
        /// Creates a new test case folder
        /// </summary>
        /// <param name="remoteTestCaseFolder">The test case folder to create</param>
        /// <param name="credentials">The user's login credentials</param>
        /// <returns>updated test case folder</returns>
        public RemoteTestCaseFolder TestCase_CreateFolder(RemoteCredentials credentials, RemoteTestCaseFolder remoteTestCaseFolder)
        {
            // The new folder's project comes from the payload, so the membership and Create checks
            // below apply to the project the folder will be written to.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CreateFolder");

            //First check the primary key has not been set
            if (remoteTestCaseFolder.TestCaseFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CreateFolder");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseIdNotNull);
            }

            //Next authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CreateFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            // projectId is read from the submitted object, not from a separate argument. Every
            // authorization check after this point is made against that value.
            int projectId = remoteTestCaseFolder.ProjectId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CreateFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next check authorization
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CreateFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestFolders);
            }

            //Make sure we set the project Id of the test case folder object to the one passed into the web method (security)
            remoteTestCaseFolder.ProjectId = projectId;

            //Next we need to call the business object to update the database
            TestCaseManager testCaseManager = new TestCaseManager();

            //Create the new test case folder
            remoteTestCaseFolder.TestCaseFolderId = testCaseManager.TestCaseFolder_Create(remoteTestCaseFolder.Name, remoteTestCaseFolder.ProjectId, remoteTestCaseFolder.Description, remoteTestCaseFolder.ParentTestCaseFolderId).TestCaseFolderId;

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_CreateFolder");
            Logger.Flush();
            return remoteTestCaseFolder;
        }


        /// <summary>
        /// Creates a new test case
        /// </summary>
        /// <param name="remoteTestCase">The test case to create</param>
        /// <param name="credentials">The user's login credentials</param>
        /// <returns>updated test case</returns>
        public RemoteTestCase TestCase_Create(RemoteCredentials credentials, RemoteTestCase remoteTestCase)
        {
            // The steps run in a fixed order: reject a preset id, check access, insert the row,
            // fill and validate custom properties, save them, then send the notification. The
            // custom property step needs the id produced by the insert.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Create");

            //First check the primary key has not been set
            if (remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseIdNotNull);
            }

            //Next authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            int projectId = remoteTestCase.ProjectId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Create");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next check authorization
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Create");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestCases);
            }

            //Get the project template now, for use below - always used
            TemplateManager projectTemplateManager = new TemplateManager();
            // The template is looked up once, and its id selects which custom property definitions
            // apply to the new test case.
            ProjectTemplate projectTemplate = projectTemplateManager.RetrieveForProject(projectId);
            int projectTemplateId = projectTemplate.ProjectTemplateId;

            //Next we need to call the business object to update the database
            TestCaseManager testCaseManager = new TestCaseManager();

            //If an author has been specified, and the template supports it, use it (note author is intentionally non-mandatory even if field present in template)
            int authorId = userId;
            if (remoteTestCase.AuthorId.HasValue)
            {
                authorId = remoteTestCase.AuthorId.Value;
            }

            //Create the new test case first (because premium custom properties in missing template section will be added to the default template)
            //Make sure we set the project Id of the test case object to the one passed into the web method (security)
            remoteTestCase.ProjectId = projectId;

            //Call the actual database saving function
            DataModel.TestCase.TestCaseStatusEnum testCaseStatus = ((DataModel.TestCase.TestCaseStatusEnum)remoteTestCase.TestCaseStatusId);
            //Validate the custom property values before the row is inserted, so invalid values do not leave a test case behind
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, 0, projectTemplateId);
            if (validationErrors != null && validationErrors.Count > 0)
            {
                throw CreateValidationException(validationErrors);
            }
            // The insert has to come before the custom property update, because that update is
            // keyed on remoteTestCase.TestCaseId.Value, which is null until this assignment. The
            // same id is returned to the caller in the response object.
            remoteTestCase.TestCaseId = testCaseManager.Insert(userId, projectId, authorId, remoteTestCase.OwnerId, remoteTestCase.Name, remoteTestCase.Description, remoteTestCase.TestCaseTypeId, testCaseStatus, remoteTestCase.TestCasePriorityId, remoteTestCase.TestCaseFolderId, remoteTestCase.EstimatedDuration, null, null, true, false, remoteTestCase.ComponentIds);

            //Now need to update any custom properties in a batch (initial batch is the fixed ones that come with every project) - because new artifact
            //In this case we never want to delete just a single value, we want to set all the custom property values so we ignore the chosen template and simply add all missing custom property records for the default template
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // This starts as null and is filled in through the ref parameter by
            // UpdateCustomPropertyData. The save and the notification below both use whatever that
            // call leaves here.
            ArtifactCustomProperty artifactCustomProperty = null;
            // Validation runs against the template found above. Errors come back keyed by field,
            // and success is shown by a null or empty dictionary.
            validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, remoteTestCase.ProjectId, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, projectTemplateId);

            // Both null and an empty dictionary count as success. Any entry turns the whole call
            // into a validation exception, and the custom property save and the notification are
            // then skipped.
            if (validationErrors != null && validationErrors.Count > 0)
            {
                throw CreateValidationException(validationErrors);
            }

            // The values are saved before the notification is sent, so the notification is built
            // from the same property record that was just stored.
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

            //Send a notification
            testCaseManager.SendCreationNotification(remoteTestCase.TestCaseId.Value, artifactCustomProperty, null);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Create");
            Logger.Flush();
            return remoteTestCase;
        }

        /// <summary>
        /// Retrieves a test cases
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="startingRow">The row we want to start at</param>
        /// <param name="numberOfRows">The number of rows to retrieve</param>
        /// <param name="remoteFilters">The filters to be applied</param>
        /// <param name="remoteSort">The sorting to be applied</param>
        /// <param name="releaseId">The optional id of a release the test case is associated with (can be null)</param>
        /// <returns>List of test cases</returns>
        /// <param name="credentials">The user's login credentials</param>
        public List<RemoteTestCase> TestCase_Retrieve(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId)
        {
            // Paging is controlled by startingRow and numberOfRows, which are passed to the
            // manager unchanged. remoteSort is dereferenced without a null check, so callers must
            // always supply it.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Retrieve");
            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next check authorization
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Get the project template now, for use below - always used
            TemplateManager projectTemplateManager = new TemplateManager();
            ProjectTemplate projectTemplate = projectTemplateManager.RetrieveForProject(projectId);
            // The template id is needed to choose the custom property definitions that are
            // attached to each returned test case.
            int projectTemplateId = projectTemplate.ProjectTemplateId;

            //Populate the filters - ensure they are case sensitive
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object (never include deleted items), retrieving the test cases from all folders
            TestCaseManager testCaseManager = new TestCaseManager();

            //Retrieve the list of premium custom properties so that we can return even if they are not in the current template
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are fetched once for the whole page rather than per row, and every
            // returned test case is populated against this one list.
            List<DataModel.CustomProperty> globalCustomProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase);

            //Depending upon whether we have a release id or not, call a different retrieve method
            List<RemoteTestCase> results = new List<RemoteTestCase>();
            // With a release the rows are TestCaseReleaseView, otherwise TestCaseView.
            // PopulationFunctions has overloads for each type, so the two loops differ only in
            // their row type.
            if (releaseId.HasValue)
            {
                // The sort property name is passed as a string and is not checked here against the
                // row's columns.
                foreach (TestCaseReleaseView testCase in testCaseManager.RetrieveByReleaseId(projectId, releaseId.Value, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, -999, false, true))
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, globalCustomProperties);
                    results.Add(remoteTestCase);
                }
            }
            else
            {
                foreach (DataModel.TestCaseView testCase in testCaseManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, -999, false, true))
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, globalCustomProperties);
                    results.Add(remoteTestCase);
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_Retrieve");
            Logger.Flush();
            return results;
        }
        
        /// <summary>
        /// Retrieves all testCases that an authenticated user owns.
        /// </summary>
        /// <param name="credentials">The user's login credentials</param>
        /// <returns>List of test cases</returns>
        public List<RemoteTestCase> TestCase_RetrieveForOwner(RemoteCredentials credentials)
        {
            // Only authentication is checked here. No project id is involved, so the result can
            // span every project the user owns test cases in, and no project-level permission is
            // checked.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveForOwner");
            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveForOwner");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // The owner is always the authenticated caller; this call has no way to ask for
            // another user's test cases.
            int userId = credentials.UserId;

            // From here on any exception is logged and passed through ConvertExceptions. The
            // authentication fault above is thrown before this block, so it reaches the client as
            // it is.
            try
            {
                //Call the business object (never include deleted items)
                TestCaseManager testCaseManager = new TestCaseManager();
                List<TestCaseView> testCaseList = testCaseManager.RetrieveByOwnerId(userId, null, false);

                //Retrieve the list of custom properties, per project template
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definitions are fetched for the template of each test case's project, because
                // the test cases may come from projects with different templates.

                List<RemoteTestCase> results = new List<RemoteTestCase>();
                // An owner with no test cases gets an empty list, not a fault.
                foreach (TestCaseView testCase in testCaseList)
                {
					RemoteTestCase remoteTestCase = new RemoteTestCase();
					PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    int templateId = new TemplateManager().RetrieveForProject(testCase.ProjectId).ProjectTemplateId;
                    List<DataModel.CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                    results.Add(remoteTestCase);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveForOwner");
                Logger.Flush();
                return results;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveForOwner", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of test case folders
        /// </summary>
        /// <param name="projectId">The id of the project we want to retrieve folders for</param>
        /// <returns>List of test case folders</returns>
        /// <param name="credentials">The user's login credentials</param>
        public List<RemoteTestCaseFolder> TestCase_RetrieveFolders(RemoteCredentials credentials, int projectId)
        {
            // The folder list comes from TestCaseFolderHierarchyView, so it returns the whole
            // folder tree of the project in one list rather than one level.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolders");
            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next check authorization
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolders");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Call the business object
            TestCaseManager testCaseManager = new TestCaseManager();

            // Only the data access is wrapped. The access-check faults above are raised outside
            // the try, so ConvertExceptions never rewrites them.
            try
            {
                List<TestCaseFolderHierarchyView> testCaseFolders = testCaseManager.TestCaseFolder_GetList(projectId);

                List<RemoteTestCaseFolder> results = new List<RemoteTestCaseFolder>();
                // Results keep the order returned by TestCaseFolder_GetList, and no sorting is
                // applied here.
                foreach (TestCaseFolderHierarchyView testCaseFolder in testCaseFolders)
                {
					RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
					PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);
                    results.Add(remoteTestCaseFolder);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolders");
                Logger.Flush();
                return results;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolders", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of test case folder in a project that are direct children of a particular parent
        /// </summary>
        /// <param name="projectId">The id of the project we want to retrieve folders for</param>
        /// <param name="parentTestCaseFolderId">The id of the parent (null = root)</param>
        /// <param name="releaseId">An optional release id to return a release test case folders instead</param>
        /// <returns>List of test case folders</returns>
        /// <param name="credentials">The user's login credentials</param>
        public List<RemoteTestCaseFolder> TestCase_RetrieveFoldersByParent(RemoteCredentials credentials, int projectId, int? parentTestCaseFolderId, int? releaseId)
        {
            // Only the direct children of one parent are returned. A null parentTestCaseFolderId
            // asks for the root level.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFoldersByParent");
            //First authenticate
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Next check authorization
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Call the business object
            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                // The list is created before the branch so both paths fill the same result, and an
                // empty list is returned when the parent has no children.
                List<RemoteTestCaseFolder> results = new List<RemoteTestCaseFolder>();
                // A release id switches to release-scoped folder rows of type
                // TestCaseFolderReleaseView. Without one, plain TestCaseFolder rows are used. Both
                // are mapped to the same RemoteTestCaseFolder shape.
                if (releaseId.HasValue)
                {
                    // The trailing arguments are fixed here and match the non-release call below,
                    // apart from the added release id.
                    List<TestCaseFolderReleaseView> testCaseFolders = testCaseManager.TestCaseFolder_GetByParentIdForRelease(projectId, parentTestCaseFolderId, releaseId.Value, null, true, null, 0);
                    foreach (TestCaseFolderReleaseView testCaseFolder in testCaseFolders)
                    {
                        RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                        PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);
                        results.Add(remoteTestCaseFolder);
                    }
                }
                else
                {
                    List<TestCaseFolder> testCaseFolders = testCaseManager.TestCaseFolder_GetByParentId(projectId, parentTestCaseFolderId, null, true, null, 0);
                    foreach (TestCaseFolder testCaseFolder in testCaseFolders)
                    {
                        RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                        PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);
                        results.Add(remoteTestCaseFolder);
                    }
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();
                return results;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFoldersByParent", exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
