using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase
    {
        #region Service Contract Methods

        /// <summary>
        /// Adds a new parameter to a test case
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteTestCaseParameter">The remote test case parameter to create</param>
        /// <returns>The newly created test case parameter</returns>
        public RemoteTestCaseParameter TestCase_AddParameter(string project_id, RemoteTestCaseParameter remoteTestCaseParameter)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_AddParameter";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we don't have an ID
            if (remoteTestCaseParameter.TestCaseParameterId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseParameterIdNotNull);
            }

            //Make sure we are already authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check we actually are authorized and super early bail-out
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this project can create test case parameters
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Insert the test case parameter
                TestCaseManager testCaseManager = new TestCaseManager();
                TestCaseView testCase = testCaseManager.RetrieveById(null, remoteTestCaseParameter.TestCaseId);
                if (testCase == null || testCase.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
                }
                remoteTestCaseParameter.TestCaseParameterId = testCaseManager.InsertParameter(remoteTestCaseParameter.TestCaseId, remoteTestCaseParameter.Name, remoteTestCaseParameter.DefaultValue);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestCaseParameter;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }
         
        /// <summary>
        /// Adds a new test case to the system
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteTestCase">The test case to create</param>
        /// <returns>The newly created test case</returns>
        /// <exception cref="WebFaultException&lt;System.String&gt;"></exception>
        public RemoteTestCase TestCase_Create(string project_id, RemoteTestCase remoteTestCase)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_Create";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we don't have an ID
            if (remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseIdNotNull);
            }

            //Make sure we are already authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check we actually are authorized and super early bail-out
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this project can create test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestCases, HttpStatusCode.Unauthorized);
            }

            //Get the project template so we can see if we need to handle any static IDs
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Determine the author ID for the test case - is either the user, or alternatively the 'author_id' field if provided
            int authorId = userId;
            if (remoteTestCase.AuthorId.HasValue)
            {
                authorId = remoteTestCase.AuthorId.Value;
            }

            //Populate any missing required fields
            remoteTestCase.ProjectId = projectId;

            //Insert the test case
            TestCaseManager testCaseManager = new TestCaseManager();

			//In certain cases we need to trap the static test case priorities and types
			if ((remoteTestCase.TestCasePriorityId >= 1 && remoteTestCase.TestCasePriorityId <= 4) || 
				(remoteTestCase.TestCaseTypeId >= 1 && remoteTestCase.TestCaseTypeId <= 12))
			{
				UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteTestCase);
			}

            //Check the custom property values before the test case is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, 0, projectTemplateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            TestCase.TestCaseStatusEnum testCaseStatus = (TestCase.TestCaseStatusEnum)remoteTestCase.TestCaseStatusId;
			remoteTestCase.TestCaseId = testCaseManager.Insert(
                    userId,
                    projectId,
                    authorId,
                    remoteTestCase.OwnerId,
                    remoteTestCase.Name,
                    remoteTestCase.Description,
					remoteTestCase.TestCaseTypeId,
					testCaseStatus,
					remoteTestCase.TestCasePriorityId,
					remoteTestCase.TestCaseFolderId,
					remoteTestCase.EstimatedDuration,
                    null,
                    null,
                    true,
                    false,
                    remoteTestCase.ComponentIds
                    );

            //Need to also set any custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, remoteTestCase.ProjectId.Value, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, projectTemplateId);
            if (validationMessages != null && validationMessages.Count > 0)
            {
                //Throw a new validation error
                throw CreateValidationException(validationMessages);
            }
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            //Send a notification of item creation
            testCaseManager.SendCreationNotification(remoteTestCase.TestCaseId.Value, artifactCustomProperty);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestCase;
        }

        /// <summary>
        /// Creates a new test case folder
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteTestCaseFolder">The test case folder to add</param>
        /// <returns>The new test case folder with any fields populated as necessary</returns>
        public RemoteTestCaseFolder TestCase_CreateFolder(string project_id, RemoteTestCaseFolder remoteTestCaseFolder)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_CreateFolder";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we don't have an ID
            if (remoteTestCaseFolder.TestCaseFolderId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseIdNotNull);
            }

            //Make sure we are already authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check we actually are authorized and super early bail-out
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this project can add test folders
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestFolders, HttpStatusCode.Unauthorized);
            }

            //Populate any missing required fields
            remoteTestCaseFolder.ProjectId = projectId;
            remoteTestCaseFolder.LastUpdateDate = DateTime.UtcNow;

            //Insert the item
            TestCaseManager testCaseManager = new TestCaseManager();

            remoteTestCaseFolder.TestCaseFolderId = testCaseManager.TestCaseFolder_Create(
                    remoteTestCaseFolder.Name,
                    remoteTestCaseFolder.ProjectId,
                    remoteTestCaseFolder.Description,
                    remoteTestCaseFolder.ParentTestCaseFolderId
                    ).TestCaseFolderId;

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestCaseFolder;
        }

        /// <summary>
        /// Creates a token representing a parameter within a test case's description field
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="parameter_name">The name of the parameter</param>
        /// <returns>The token to embed into the test case's description</returns>
        public string TestCase_CreateParameterToken(string project_id, string parameter_name)
        {
            return TestCaseManager.CreateParameterToken(parameter_name);
        }

        /// <summary>
        /// Retrieves a list of test cases from a project, or the ones used/covered by
        /// a specific release. Can specify the output sort order. 
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="startingRow">The starting number, i.e. 1</param>
        /// <param name="numberOfRows">The requested number of rows</param>
        /// <param name="sortField">The name of the field to sort by. Null if no sort required.</param>
        /// <param name="sortDirection">ASC or DESC. Null if sort not required.</param>
        /// <param name="releaseId">Populated if you wish to only return test cases within a release</param>
        /// <returns>List of test cases</returns>
        public List<RemoteTestCase> TestCase_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id)
        {
            return this.TestCase_Retrieve2(project_id, starting_row, number_of_rows, sort_field, sort_direction, release_id, null);
        }
        
        /// <summary>
        /// Retrieves a list of test cases from a project, or the ones used/covered by
        /// a specific release. Can specify the output sort order. 
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="startingRow">The starting number, i.e. 1</param>
        /// <param name="numberOfRows">The requested number of rows</param>
        /// <param name="sortField">The name of the field to sort by. Null if no sort required.</param>
        /// <param name="sortDirection">ASC or DESC. Null if sort not required.</param>
        /// <param name="releaseId">Populated if you wish to only return test cases within a release</param>
        /// <param name="remoteFilters">The set of filters to apply to what's returned</param>
        /// <returns>List of test cases</returns>
        public List<RemoteTestCase> TestCase_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are already authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check we actually are authorized and super early bail-out
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            int startRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortBy = (string.IsNullOrEmpty(sort_field)) ? "CreationDate" : sort_field.Trim();
            bool sortAsc = (sort_direction == null || sort_direction.ToLowerInvariant() == "desc") ? false : true;
            int? releaseIntId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure we can access this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this project can view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //Get the project template for the custom property definitions
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Examine the incoming filters and populate the dictionary
            System.Collections.Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now retrieve the list of test cases for the user, project and that match the filters
            TestCaseManager testCaseManager = new TestCaseManager();
            
            //Get the list of custom properties as well
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase);

            //Create the test case list
            List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
            if (releaseIntId.HasValue)
            {
                List<TestCaseReleaseView> testCases = testCaseManager.RetrieveByReleaseId(projectId, releaseIntId.Value, sortBy, sortAsc, startRow, numRows, filters, 0, -999, false, true);
                foreach (TestCaseReleaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            else
            {
                List<TestCaseView> testCases = testCaseManager.Retrieve(projectId, sortBy, sortAsc, startRow, numRows, filters, 0, -999, false, true);
                foreach (TestCaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestCases;
        }

        /// <summary>
        /// Retrieves a list of test cases from a project by a specific test case folder
        /// Can specify the output sort order. 
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testCaseFolderId">The id of the test case folder</param>
        /// <param name="startingRow">The starting number, i.e. 1</param>
        /// <param name="numberOfRows">The requested number of rows</param>
        /// <param name="sortField">The name of the field to sort by. Null if no sort required.</param>
        /// <param name="sortDirection">ASC or DESC. Null if sort not required.</param>
        /// <param name="releaseId">Populated if you wish to only return test cases within a release</param>
        /// <returns>List of test cases</returns>
        public List<RemoteTestCase> TestCase_RetrieveByFolder1(string project_id, string test_case_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id)
        {
            return this.TestCase_RetrieveByFolder2(project_id, test_case_folder_id, starting_row, number_of_rows, sort_field, sort_direction, release_id, null);
        }

        /// <summary>
        /// Retrieves a list of test cases from a project by a specific test case folder
        /// Can specify the output sort order. 
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testCaseFolderId">The id of the test case folder</param>
        /// <param name="startingRow">The starting number, i.e. 1</param>
        /// <param name="numberOfRows">The requested number of rows</param>
        /// <param name="sortField">The name of the field to sort by. Null if no sort required.</param>
        /// <param name="sortDirection">ASC or DESC. Null if sort not required.</param>
        /// <param name="releaseId">Populated if you wish to only return test cases within a release</param>
        /// <param name="remoteFilters">The set of filters to apply to what's returned</param>
        /// <returns>List of test cases</returns>
        public List<RemoteTestCase> TestCase_RetrieveByFolder2(string project_id, string test_case_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "TestCase_RetrieveByFolder";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are already authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Check we actually are authorized and super early bail-out
            if (AuthenticatedUserId == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            int startRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortBy = (string.IsNullOrEmpty(sort_field)) ? "CreationDate" : sort_field.Trim();
            bool sortAsc = (sort_direction == null || sort_direction.ToLowerInvariant() == "desc") ? false : true;
            int? releaseIntId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");
            int? testCaseFolderId = RestUtils.ConvertToInt32Nullable(test_case_folder_id, "test_case_folder_id");

            //Make sure we can access this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure this project can view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //Get the project template for the custom property definitions
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Examine the incoming filters and populate the dictionary
            System.Collections.Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now retrieve the list of test cases folder for the user, project and that match the filters
            TestCaseManager testCaseFolderManager = new TestCaseManager();

            //Get the list of custom properties as well
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase);

            //Create the test case list
            List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
            if (releaseIntId.HasValue)
            {
                List<TestCaseReleaseView> testCases = testCaseFolderManager.RetrieveByReleaseId(projectId, releaseIntId.Value, sortBy, sortAsc, startRow, numRows, filters, 0, testCaseFolderId, false, true);
                foreach (TestCaseReleaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            else
            {
                List<TestCaseView> testCases = testCaseFolderManager.Retrieve(projectId, sortBy, sortAsc, startRow, numRows, filters, 0, testCaseFolderId, false, true);
                foreach (TestCaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteTestCases;
        }

        #endregion
    }
}
