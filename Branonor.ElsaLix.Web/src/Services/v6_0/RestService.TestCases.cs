using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Web;
using System.Web;
using System.Xml.Serialization;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the Branonor.ElsaLix.Web.Services.v6_0.IRestService interface (methods marked with the WebInvoke attribute)
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Create a new test case
        /// </summary>
        /// <param name="project_id">The ID of project the test case is being created in</param>
        /// <param name="remoteTestCase">The remote test case object to be created</param>
        public RemoteTestCase TestCase_Create(string project_id, RemoteTestCase remoteTestCase)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Create");

            if (remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Branonor.ElsaLix.Web.Services.Resources.Messages.Services_TestCaseIdNotNull);
            }
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Create");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the current user's ID
            int userId;
            if (!base.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Create");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            userId = base.AuthenticatedUserId.Value;

            //Convert the passed-in ID to an int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user has access to this project
            ProjectManager pm = new ProjectManager();
            if (!(pm.RetrieveForUser(userId)).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Create");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Services.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Verify that the user is authorized to create test cases in this project
            if (!base.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Branonor.ElsaLix.Web.Services.Resources.Messages.Services_NotAuthorizedCreateTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the associated template id for the project
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //See if we're allowed to specify a different author as the passed-in data
            int authorId = userId;
            if (remoteTestCase.AuthorId.HasValue)
            {
                authorId = remoteTestCase.AuthorId.Value;
            }

            //Make sure the project is correct on the incoming remote object
            remoteTestCase.ProjectId = projectId;

            //First create the test case
            TestCaseManager testCaseManager = new TestCaseManager();
            TestCase.TestCaseStatusEnum testCaseStatus = (TestCase.TestCaseStatusEnum)remoteTestCase.TestCaseStatusId;

            //Validate the custom property values before the test case is created
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> customPropertyErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, 0, projectTemplateId);
            if (customPropertyErrors != null && customPropertyErrors.Count > 0)
            {
                throw CreateValidationException(customPropertyErrors);
            }

            //Now we need to populate the test case with all the incoming data
            remoteTestCase.TestCaseId = testCaseManager.Insert(userId,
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
                true,               //Create defaults
                false,              //Allow duplicate name
                remoteTestCase.ComponentIds);

            //Now we need to update the custom property values
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> dataValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, remoteTestCase.ProjectId, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, projectTemplateId);
            if (dataValidationErrors != null && dataValidationErrors.Count > 0)
            {
                throw CreateValidationException(dataValidationErrors);
            }
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

            //Now trigger any event notifications
            testCaseManager.SendCreationNotification(remoteTestCase.TestCaseId.Value, artifactCustomProperty, null);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Create");
            Logger.Flush();

            return remoteTestCase;
        }

        /// <summary>
        /// Create a new test case folder
        /// </summary>
        /// <param name="project_id">The ID of project the folder is being created in, can pass in null if specifying remoteTestCaseFolder.ParentTestCaseFolderId</param>
        /// <param name="remoteTestCaseFolder">The remote test case folder object to be created</param>
        public RemoteTestCaseFolder TestCase_CreateFolder(string project_id, RemoteTestCaseFolder remoteTestCaseFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CreateFolder");

            if (remoteTestCaseFolder.TestCaseFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CreateFolder");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Branonor.ElsaLix.Web.Services.Resources.Messages.Services_TestCaseIdNotNull);
            }
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CreateFolder");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the current user's ID
            int userId;
            if (!base.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CreateFolder");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            userId = base.AuthenticatedUserId.Value;

            //Convert the passed-in ID to an int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user has access to this project
            ProjectManager pm = new ProjectManager();
            if (!(pm.RetrieveForUser(userId)).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CreateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Services.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Verify that the user is authorized to create test case folders in this project
            if (!base.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CreateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Branonor.ElsaLix.Web.Services.Resources.Messages.Services_NotAuthorizedCreateTestFolders, System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the project is correct on the incoming remote object
            remoteTestCaseFolder.ProjectId = projectId;
			remoteTestCaseFolder.LastUpdateDate = DateTime.UtcNow;

            //Create the test case folder
            TestCaseManager testCaseManager = new TestCaseManager();
            remoteTestCaseFolder.TestCaseFolderId =
                testCaseManager.TestCaseFolder_Create(remoteTestCaseFolder.Name, remoteTestCaseFolder.ProjectId, remoteTestCaseFolder.Description, remoteTestCaseFolder.ParentTestCaseFolderId).TestCaseFolderId;
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_CreateFolder");
            Logger.Flush();
            return remoteTestCaseFolder;
        }

        /// <summary>
        /// Generates a new test case parameter token
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="parameter_name">The name to be used as the parameter name</param>
        /// <returns>The generated parameter token</returns>
        public string TestCase_CreateParameterToken(string project_id, string parameter_name)
        {
            return TestCaseManager.CreateParameterToken(parameter_name);
        }

        /// <summary>
        /// Retrieves a list of test cases
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="starting_row">The first row of data to return</param>
        /// <param name="number_of_rows">Number of rows of data to return</param>
        /// <param name="sort_field">Which field to sort by</param>
        /// <param name="sort_direction">Direction of sorting (ASC,DESC)</param>
        /// <param name="release_id">The ID of the release to limit test cases to</param>
        /// <returns>Array of test cases</returns>
        public List<RemoteTestCase> TestCase_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id)
        {
            return TestCase_Retrieve2(project_id, starting_row, number_of_rows, sort_field, sort_direction, release_id, null);
        }

        /// <summary>
        /// Retrieves a list of test cases
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="starting_row">The first row of data to return</param>
        /// <param name="number_of_rows">Number of rows of data to return</param>
        /// <param name="sort_field">Which field to sort by</param>
        /// <param name="sort_direction">Direction of sorting (ASC,DESC)</param>
        /// <param name="release_id">The ID of the release to limit test cases to</param>
        /// <param name="remoteFilters">Array of additional filters</param>
        /// <returns>Array of test cases</returns>
        public List<RemoteTestCase> TestCase_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Retrieve");
            //Make sure the user has authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Retrieve");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the current user's ID
            int? userId = base.AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Retrieve");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the passed-in parameters to ints
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = (String.IsNullOrEmpty(sort_field)) ? "CreationDate" : sort_field.Trim();
            bool sortAsc = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Verify that the user has access to this project
            ProjectManager pm = new ProjectManager();
            if (!(pm.RetrieveForUser(userId.Value)).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Retrieve");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Services.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Verify that the user is authorized to view test cases in this project
            if (!base.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Retrieve");
                Logger.Flush();
                throw new WebFaultException<string>(Branonor.ElsaLix.Web.Services.Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the associated template id for the project
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Create lightweight filters for the incoming arrays of filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now we need to retrieve the test cases from the database.
            TestCaseManager testcaseManager = new TestCaseManager();

            //First get the custom property definitions
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

            //Now determine where to retrieve test cases from - project or release...
            List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
            if (releaseId.HasValue)
            {
                List<TestCaseReleaseView> testCases = testcaseManager.RetrieveByReleaseId(projectId, releaseId.Value, sortField, sortAsc, startingRow, numberRows, filters, 0, -999, false, true);

                //Populate the struct with the test case information
                foreach (TestCaseReleaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);

                    //Add the new Remote Test Case to the list
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            else
            {

                List<TestCaseView> testCases = testcaseManager.Retrieve(projectId, sortField, sortAsc, startingRow, numberRows, filters, 0, -999, false, true);

                //Populate the struct with the test case information
                foreach (TestCaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);

                    //Add the new Remote Test Case to the list
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_Retrieve");
            Logger.Flush();
            return remoteTestCases;
        }

        /// <summary>
        /// Retrieves a list of test cases for a specific folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The id of the folder</param>
        /// <param name="starting_row">The first row of data to return</param>
        /// <param name="number_of_rows">Number of rows of data to return</param>
        /// <param name="sort_field">Which field to sort by</param>
        /// <param name="sort_direction">Direction of sorting (ASC,DESC)</param>
        /// <param name="release_id">The ID of the release to limit test cases to</param>
        /// <returns>Array of test cases</returns>
        public List<RemoteTestCase> TestCase_RetrieveByFolder1(string project_id, string test_case_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id)
        {
            return TestCase_RetrieveByFolder2(project_id, test_case_folder_id, starting_row, number_of_rows, sort_field, sort_direction, release_id, null);
        }

        /// <summary>
        /// Retrieves a list of test cases for a specific folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_folder_id">The id of the folder</param>
        /// <param name="starting_row">The first row of data to return</param>
        /// <param name="number_of_rows">Number of rows of data to return</param>
        /// <param name="sort_field">Which field to sort by</param>
        /// <param name="sort_direction">Direction of sorting (ASC,DESC)</param>
        /// <param name="release_id">The ID of the release to limit test cases to</param>
        /// <param name="remoteFilters">Array of additional filters</param>
        /// <returns>Array of test cases</returns>
        public List<RemoteTestCase> TestCase_RetrieveByFolder2(string project_id, string test_case_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveByFolder");
            //Make sure the user has authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveByFolder");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the current user's ID
            int? userId = base.AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveByFolder");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the passed-in parameters to ints
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = (String.IsNullOrEmpty(sort_field)) ? "CreationDate" : sort_field.Trim();
            bool sortAsc = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");
            int? testCaseFolderId = RestUtils.ConvertToInt32Nullable(test_case_folder_id, "test_case_folder_id");

            //Verify that the user has access to this project
            ProjectManager pm = new ProjectManager();
            if (!(pm.RetrieveForUser(userId.Value)).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveByFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Services.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Verify that the user is authorized to view test cases in this project
            if (!base.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveByFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Branonor.ElsaLix.Web.Services.Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the associated template id for the project
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Create lightweight filters for the incoming arrays of filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now we need to retrieve the test cases from the database.
            TestCaseManager testcaseManager = new TestCaseManager();

            //First get the custom property definitions
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

            //Now determine where to retrieve test cases from - project or release...
            List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
            if (releaseId.HasValue)
            {
                List<TestCaseReleaseView> testCases = testcaseManager.RetrieveByReleaseId(projectId, releaseId.Value, sortField, sortAsc, startingRow, numberRows, filters, 0, testCaseFolderId, false, true);

                //Populate the struct with the test case information
                foreach (TestCaseReleaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);

                    //Add the new Remote Test Case to the list
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            else
            {
                List<TestCaseView> testCases = testcaseManager.Retrieve(projectId, sortField, sortAsc, startingRow, numberRows, filters, 0, testCaseFolderId, false, true);

                //Populate the struct with the test case information
                foreach (TestCaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);

                    //Add the new Remote Test Case to the list
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveByFolder");
            Logger.Flush();
            return remoteTestCases;
        }

        /// <summary>
        /// Retrieves a list of test case parameters for the specified test case
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_case_id">The ID of the test case</param>
        /// <returns>Array of test case parameters</returns>
        public List<RemoteTestCaseParameter> TestCase_RetrieveParameters(string project_id, string test_case_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveParameters");
            //Make sure the user has authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the current user's ID
            int? userId = base.AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the passed-in ID to an int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Verify that the user has access to this project
            ProjectManager pm = new ProjectManager();
            if (!(pm.RetrieveForUser(userId.Value)).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Services.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Verify that the user is authorized to view test cases in this project
            if (!base.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException<string>(Branonor.ElsaLix.Web.Services.Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            //Finally retrieve the test case parameters using the data-access layer
            TestCaseManager testCaseManager = new TestCaseManager();
            try
            {
                //Make sure that we are only returning test cases in the current project even if another project id passed in
                TestCase testcase = testCaseManager.RetrieveById(projectId, testCaseId, false);
                if (testcase.ProjectId != projectId)
                {
                    throw CreateFault("AuthorizationViolation",
                        Branonor.ElsaLix.Web.Services.Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testCaseId, false, false);
                List<RemoteTestCaseParameter> remoteTestCaseParameters = new List<RemoteTestCaseParameter>();

                //Populate the struct with the test case information
                foreach (TestCaseParameter testCaseParameter in testCaseParameters)
                {
                    RemoteTestCaseParameter remoteTestCaseParameter = new RemoteTestCaseParameter();
                    remoteTestCaseParameter.TestCaseParameterId = testCaseParameter.TestCaseParameterId;
                    remoteTestCaseParameter.TestCaseId = testCaseParameter.TestCaseId;
                    remoteTestCaseParameter.Name = testCaseParameter.Name;
                    remoteTestCaseParameter.DefaultValue = testCaseParameter.DefaultValue;
                    remoteTestCaseParameters.Add(remoteTestCaseParameter);
                }
                return remoteTestCaseParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log and convert
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveParameters", exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log and convert
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveParameters", exception);
                throw ConvertExceptions(exception);
            }
		}
    }
}
