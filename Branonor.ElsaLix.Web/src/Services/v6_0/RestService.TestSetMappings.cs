using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using System.Net;
using System.ServiceModel.Configuration;
using System.Web;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This class implements methods for service requests
    /// </summary>
    /// <remarks>
    /// Technically, the functions that take a 'string projectId' as their first parameter, rather than
    /// having projectId be a separate parameter, should be taking it as a query parameter from the URI.
    /// This change had to be made in order to get around the issue of SOAP Headers being filtered out and replaced
    /// by the CDN in Microsoft Azure, since those credentials cannot be placed as headers in the request.
    /// </remarks>
    public partial class RestService
    {
        /// <summary>
        /// Adds an existing test case to an existing test set, enabling it to be executed
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test group/set</param>
        /// <param name="test_case_id">The ID of the test case we're adding to the test set</param>
        /// <param name="owner_id">The id of the user who will own this test set, or null to leave as-is</param>
        /// <param name="existing_test_set_test_case_id">The ID of an existing test set to test case mapping that you are replacing with this mapping - used when you are doing an Add then Remove to swap a test case</param>
        /// <param name="parameters">The test parameters for this association</param>
        /// <returns>List of mappings</returns>
        /// <exception cref="System.ServiceModel.FaultException"></exception>
        /// <remarks>
        /// The logged in user must have permission to modify test cases
        ///          
        /// This method will fail if the test case is already assigned to the test set
        /// </remarks>
        public List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(string project_id, string test_set_id, string test_case_id, string owner_id, string existing_test_set_test_case_id, List<RemoteTestSetTestCaseParameter> parameters)
        {
            const string METHOD_NAME = "TestSet_AddTestMapping";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int? existingTestSetTestCaseId = RestUtils.ConvertToInt32Nullable(existing_test_set_test_case_id, "existing_test_set_test_case_id");
            int? ownerId = RestUtils.ConvertToInt32Nullable(owner_id, "owner_id");
            ProjectManager projectManager = new ProjectManager();

            //Make sure they have permission to view the project
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we haven't disallowed the web-service
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                TestSetManager testSetManager = new TestSetManager();

                //See if we have pre-defined parameter values we need to assign to the new test set test case row
                int testSetTestCaseId;
                if (parameters != null && parameters.Count > 0)
                {
                    Dictionary<string, string> parameterValues = new Dictionary<string, string>();
                    foreach (RemoteTestSetTestCaseParameter parameter in parameters)
                    {
                        parameterValues.Add(parameter.Name, parameter.Value);
                    }
                    testSetTestCaseId = testSetManager.AddTestCase(projectId, testSetId, testCaseId, ownerId, existingTestSetTestCaseId, parameterValues);
                }
                else
                {
                    testSetTestCaseId = testSetManager.AddTestCase(projectId, testSetId, testCaseId, ownerId, existingTestSetTestCaseId, null);
                }

                //Populate and return the results            
                List<RemoteTestSetTestCaseMapping> results = new List<RemoteTestSetTestCaseMapping>();
                RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping = new RemoteTestSetTestCaseMapping();
                remoteTestSetTestCaseMapping.TestSetTestCaseId = testSetTestCaseId;
                remoteTestSetTestCaseMapping.TestSetId = testSetId;
                remoteTestSetTestCaseMapping.TestCaseId = testCaseId;
                results.Add(remoteTestSetTestCaseMapping);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();

                return results;
            }
            catch (Exception exception)
            {
                //Log the error and then pass on
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Removes a test case from a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test group/set</param>
        /// <param name="test_set_test_case_id">The ID of the test set to test case mapping you want to delete</param>
        /// <remarks>
        /// The logged in user must have permission to modify test cases
        ///          
        /// You must reference the test set and test cases mapping (no way to specify the actual test case)
        /// </remarks>
        public void TestSet_RemoveTestMapping(string project_id, string test_set_id, string test_set_test_case_id)
        {
            const string METHOD_NAME = "TestSet_RemoveTestMapping";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            int testSetTestCaseId = RestUtils.ConvertToInt32(test_set_test_case_id, "test_set_test_case_id");
            ProjectManager projectManager = new ProjectManager();

            //Make sure they have permission to view the project
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we haven't disallowed the web-service
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                TestSetManager testSetManager = new TestSetManager();

                //Remove the test case
                testSetManager.RemoveTestCase(projectId, testSetId, testSetTestCaseId);
            }
            catch (Exception exception)
            {
                //Log the error and then pass on
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the list of mappings between test sets and test cases
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <returns>A remote list of the mappings (just IDs)</returns>
        /// <exception cref="System.ServiceModel.FaultException" />
        /// <remarks>
        /// Returns the complete list of test set to test case mappings. Useful for doing bulk data exports
        /// </remarks>
        public List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(string project_id, string test_set_id)
        {
            const string METHOD_NAME = "TestSet_RetrieveTestCaseMapping";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            ProjectManager projectManager = new ProjectManager();
            //Make sure they have permission to view the project
            if (!projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we haven't disallowed the web-service
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();
            try
            {
                //First make sure the test set exists, and it belongs to project
                TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId, false);
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Get the list of mappings
                List<TestSetTestCaseView> mappings = testSetManager.RetrieveTestCases(testSetId, false);

                //Now output the limited data structure (to prevent over-wire serialization issues)
                List<RemoteTestSetTestCaseMapping> results = new List<RemoteTestSetTestCaseMapping>();
                foreach (TestSetTestCaseView mapping in mappings)
                {
                    RemoteTestSetTestCaseMapping remoteMapping = new RemoteTestSetTestCaseMapping();
                    results.Add(remoteMapping);
                    remoteMapping.TestSetTestCaseId = mapping.TestSetTestCaseId;
                    remoteMapping.TestSetId = mapping.TestSetId;
                    remoteMapping.TestCaseId = mapping.TestCaseId;
                    remoteMapping.OwnerId = mapping.OwnerId;
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();

                return results;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, System.Net.HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves the list of comments for a test set
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set to get comments for</param>
        /// <returns>A list of remote comment objects</returns>
        public List<RemoteComment> TestSet_RetrieveComments(string project_id, string test_set_id)
        {
            List<RemoteComment> results = new List<RemoteComment>();
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Make sure we have a positive integer
            if (testSetId > 0)
            {
                results = this.commentRetrieve(projectId, testSetId, Artifact.ArtifactTypeEnum.TestSet);
            }
            return results;
        }

        /// <summary>
        /// Creates a comment on a test set.
        /// </summary>
        /// <param name="project_id">The ID of the project to create the comment in</param>
        /// <param name="test_set_id">The ID of the test set</param>
        /// <param name="remoteComment">The comment object (note: the ArtifactId property can be set to 0 and it will use the test set id as the artifact ID)</param>
        /// <returns>The comment object with its ID set</returns>
        public RemoteComment TestSet_CreateComment(string project_id, string test_set_id, RemoteComment remoteComment)
        {
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //If no artifact id drop to the parent artifact (i.e. test set)
            if (remoteComment.ArtifactId < 1 && testSetId > 0)
            {
                remoteComment.ArtifactId = testSetId;
            }

            return this.createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.TestSet);
        }

        /// <summary>
        /// Retrieves all the test cases in a particular test set folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set to retrieve the test cases for</param>
        /// <returns>A list of remote test case objects</returns>
        public List<RemoteTestCase> TestCase_RetrieveByTestSetId(string project_id, string test_set_id)
        {
            const string METHOD_NAME = "TestCase_RetrieveByTestSetId";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            ProjectManager projectManager = new ProjectManager();
            //Make sure they have permission to view the project
            if (!projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we haven't disallowed the web-service
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                //Retrieve the test cases
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                List<TestSetTestCaseView> testCases = testSetManager.RetrieveTestCases3(projectId, testSetId);
                List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase);

                //Now output the limited data structure (to prevent over-wire serialization issues)
                List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
                foreach (TestSetTestCaseView testCase in testCases)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    remoteTestCases.Add(remoteTestCase);
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);

                    //Also fill in the custom properties
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();

                return remoteTestCases;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME, Resources.Messages.TestCaseDetails_ArtifactNotExists);
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Create a new test set
        /// </summary>
        /// <param name="project_id">The ID of the project to create this folder in</param>
        /// <param name="remoteTestSet">The remote test set to create</param>
        /// <returns>The updated test set with its new ID</returns>
        /// <exception cref="System.ServiceModel.FaultException"></exception>
        public RemoteTestSet TestSet_Create(string project_id, RemoteTestSet remoteTestSet)
        {
            const string METHOD_NAME = "TestSet_Create";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);

            //Make sure this folder is new
            if (remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestSetIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();

            //Make sure they have permission to view the project
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we haven't disallowed the web-service
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Retrieve the project template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Deal with optional values so they have the right value set
            int creatorId = userId;
            if (remoteTestSet.CreatorId.HasValue)
            {
                creatorId = remoteTestSet.CreatorId.Value;
            }
            remoteTestSet.ProjectId = projectId;

            //Validate the custom properties before adding the test set
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteTestSet, projectId, Artifact.ArtifactTypeEnum.TestSet, 0, projectTemplateId);
            if (preValidationErrors != null && preValidationErrors.Count > 0)
            {
                throw CreateValidationException(preValidationErrors);
            }

            TestSetManager testSetManager = new TestSetManager();
            //Update with the proper values before sending onto the business layer to create

            remoteTestSet.TestSetId = testSetManager.Insert(
                userId, 
                projectId, 
                remoteTestSet.TestSetFolderId, 
                remoteTestSet.ReleaseId, 
                creatorId, 
                remoteTestSet.OwnerId, 
                (Branonor.ElsaLix.DataModel.TestSet.TestSetStatusEnum)remoteTestSet.TestSetStatusId, 
                remoteTestSet.Name, 
                remoteTestSet.Description, 
                remoteTestSet.PlannedDate, 
                (TestRun.TestRunTypeEnum)remoteTestSet.TestRunTypeId.Value,
                remoteTestSet.AutomationHostId,
                PopulationFunctions.DeriveNullableEnum<DataModel.TestSet.RecurrenceEnum>(remoteTestSet.RecurrenceId),
                remoteTestSet.IsAutoScheduled,
                remoteTestSet.IsDynamic,
                remoteTestSet.BuildExecuteTimeInterval,
                remoteTestSet.DynamicQuery, 
                null //Imported Artifact Id
                );

            //Update the custom property values
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            //First deserialize the custom properties to the custom property object
            Dictionary<string, string> fieldErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestSet, remoteTestSet.ProjectId, Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, projectTemplateId);
            if (fieldErrors != null && fieldErrors.Count > 0)
            {
                throw CreateValidationException(fieldErrors);
            }
            //Now insert
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            //Send actions for the workflow sub-system to process
            testSetManager.SendCreationNotification(remoteTestSet.TestSetId.Value, artifactCustomProperty);


            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::" + METHOD_NAME);
            Logger.Flush();
            return remoteTestSet;
        }
    }
}
