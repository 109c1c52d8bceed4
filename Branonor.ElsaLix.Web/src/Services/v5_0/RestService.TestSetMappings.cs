/*
 * Exposes the REST endpoints that link test cases to test sets, read and set the parameter values
 * on those links, handle test set comments and list the full test cases in a test set. Each
 * guarded endpoint runs the same steps in order: log entry, reject unauthenticated callers or a
 * missing user ID, convert the string route arguments to integers, confirm the project is in the
 * user's project list, check a read or modify permission on test cases, then call TestSetManager
 * and copy its results into remote data objects. Rejections before the try block are raised as
 * HTTP 401 faults after the exit event is logged and the logger flushed. The two comment endpoints
 * do none of these checks themselves and hand straight off to commentRetrieve and createComment.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Web;
using System.Linq;
using System.Web;
using System.Net;

using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	/// <summary>
	/// The restful HTTP API for Spira (this service file only contains the methods relating to test sets)
	/// </summary>
	/// <remarks>Inherits from RestServiceBase which has the common startup methods and shared state</remarks>
	public partial class RestService : RestServiceBase, IRestService
	{
		#region Test Set Test Case Mapping
		/// <summary>
		/// Returns the parameter name/value pairs stored on one test set test case mapping, and
		/// needs Read permission on test cases. Two ownership checks come before the values are
		/// read: the test set must belong to the URL's project, and the mapping must belong to that
		/// test set. This stops a caller reading another project's mapping by guessing its ID.
		/// </summary>
		public List<RemoteTestSetTestCaseParameter> TestSet_RetrieveTestCaseParameters(string project_id, string test_set_id, string test_set_test_case_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseParameters");

			//Make sure authenticated
			if (!IsAuthenticated)
			{
				// Exit is logged and flushed before each early fault, so every entering event in
				// the log is paired with an exit even when the request is rejected.
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseParameters");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			// Being authenticated is not enough on its own. A null user ID is also rejected,
			// because loggedInUserId.Value is used for the project lookup below.
			int? loggedInUserId = this.AuthenticatedUserId;
			if (!loggedInUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseParameters");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Verify we have the required parameters and also convert to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
			int testSetTestCaseId = RestUtils.ConvertToInt32(test_set_test_case_id, "test_set_test_case_id");

			//Check authorization also
			ProjectManager projectManager = new ProjectManager();
			// Membership is tested by searching the user's project list for projectId. A project
			// that does not exist and one the user cannot see both give null here, and both get
			// the same 401 response.
			ProjectForUserView project = projectManager.RetrieveForUser(loggedInUserId.Value).FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseParameters");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}
			// The permission is checked against the TestCase artifact type, not TestSet, so test
			// case read rights are what grant access to test set parameters.
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Read))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseParameters");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
			}

			// The manager is created before the try, so an exception from its constructor is not
			// logged by the handlers below.
			TestSetManager testSetManager = new TestSetManager();
			try
			{
				//First get the test sets and confirm project
				DataModel.TestSet testSet = testSetManager.RetrieveById(projectId, testSetId, false);
				// Comparing the returned ProjectId with the requested one stops a test set from
				// another project from being reached through this project's URL.
				if (testSet.ProjectId != projectId)
				{
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
				}

				//Make sure that the test case is associated with this test set
				TestSetTestCaseView testSetTestCase = testSetManager.RetrieveTestCaseById2(testSetTestCaseId, false);
				if (testSetTestCase.TestSetId != testSetId)
				{
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
				}

				//Now we need to get the test set test case param values
				List<TestSetTestCaseParameter> testSetTestCaseParameters = testSetManager.RetrieveTestCaseParameterValues(testSetTestCaseId);

				//Populate the parameters
				List<RemoteTestSetTestCaseParameter> parameters = new List<RemoteTestSetTestCaseParameter>();
				// Four fields are copied per parameter. A mapping with no stored values gives an
				// empty list, not null.
				foreach (TestSetTestCaseParameter testSetTestCaseParam in testSetTestCaseParameters)
				{
					RemoteTestSetTestCaseParameter parameter = new RemoteTestSetTestCaseParameter();
					parameter.TestCaseParameterId = testSetTestCaseParam.TestCaseParameterId;
					parameter.TestSetTestCaseId = testSetTestCaseParam.TestSetTestCaseId;
					parameter.Name = testSetTestCaseParam.Name;
					parameter.Value = testSetTestCaseParam.Value;
					parameters.Add(parameter);
				}

				//Output the XML
				return parameters;
			}
			catch (ArtifactNotExistsException exception)
			{
				// A missing test set or mapping is logged as a warning rather than an error, but
				// it still goes through ConvertExceptions to produce the fault that is thrown.
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseParameters", exception.Message, EventLogEntryCategory.Application.ToString());
				throw ConvertExceptions(exception);
			}
			catch (Exception exception)
			{
				// The AuthorizationViolation faults from CreateFault inside the try also land
				// here, so they are logged as errors and passed through ConvertExceptions as well.
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseParameters", exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Adds one test case to a test set and returns a one-element list describing the new
		/// mapping. The owner ID and the existing mapping ID are optional. Parameters arrive as
		/// name/value pairs and are handed to AddTestCase as a dictionary. Needs Modify permission
		/// on test cases.
		/// </summary>
		public List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(string project_id, string test_set_id, string test_case_id, string owner_id, string existing_test_set_test_case_id, List<RemoteTestSetTestCaseParameter> parameters)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_AddTestMapping");

			//Make sure authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_AddTestMapping");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int? loggedInUserId = this.AuthenticatedUserId;
			if (!loggedInUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_AddTestMapping");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Verify we have the required parameters and also convert to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
			int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
			// The owner and existing mapping IDs are optional, so they go through the nullable
			// converter, while the required IDs use the non-nullable one.
			int? existingTestSetTestCaseId = RestUtils.ConvertToInt32Nullable(existing_test_set_test_case_id, "existing_test_set_test_case_id");
			int? overrideOwnerId = RestUtils.ConvertToInt32Nullable(owner_id, "owner_id");

			//Check authorization also
			ProjectManager projectManager = new ProjectManager();
			ProjectForUserView project = projectManager.RetrieveForUser(loggedInUserId.Value).FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_AddTestMapping");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}
			// Adding a mapping needs Modify rather than Read permission on test cases.
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_AddTestMapping");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
			}

			//Create the business objects
			try
			{
				TestSetManager testSetManager = new TestSetManager();
				int testSetTestCaseId;

				//Check if we have any parameters
				if (parameters != null && parameters.Count > 0)
				{
					//Convert the parameters into a dictionary
					Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
					foreach (RemoteTestSetTestCaseParameter param in parameters)
					{
						// Dictionary.Add throws on a duplicate name or a null name. That exception
						// is caught by the handler below, logged and rethrown.
						paramsDictionary.Add(param.Name, param.Value);
					}

					//Add the test case
					testSetTestCaseId = testSetManager.AddTestCase(projectId, testSetId, testCaseId, overrideOwnerId, existingTestSetTestCaseId, paramsDictionary);
				}
				else
				{
					//Add the test case
					testSetTestCaseId = testSetManager.AddTestCase(projectId, testSetId, testCaseId, overrideOwnerId, existingTestSetTestCaseId, (Dictionary<string, string>)null);
				}

				// Only the new mapping ID, test set ID and test case ID are filled in, and OwnerId
				// is left unset. For example, adding test case 7 to test set 3 that yields mapping
				// 55 returns a single entry {55, 3, 7}.
				List<RemoteTestSetTestCaseMapping> mappings = new List<RemoteTestSetTestCaseMapping>();
				RemoteTestSetTestCaseMapping mapping = new RemoteTestSetTestCaseMapping();
				mapping.TestSetTestCaseId = testSetTestCaseId;
				mapping.TestSetId = testSetId;
				mapping.TestCaseId = testCaseId;
				mappings.Add(mapping);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_AddTestMapping");
				Logger.Flush();

				return mappings;
			}
			catch (Exception exception)
			{
				// Unlike the retrieval endpoints, exceptions here are rethrown as they are with a
				// bare throw, which keeps the stack trace, instead of going through
				// ConvertExceptions.
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_AddTestMapping", exception);
				Logger.Flush();
				throw;
			}
		}

		/// <summary>
		/// Deletes one test set test case mapping identified by its mapping ID within the given
		/// project and test set, and needs Modify permission on test cases. Nothing is returned.
		/// </summary>
		public void TestSet_RemoveTestMapping(string project_id, string test_set_id, string test_set_test_case_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RemoveTestMapping");

			//Make sure authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RemoveTestMapping");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int? loggedInUserId = this.AuthenticatedUserId;
			if (!loggedInUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RemoveTestMapping");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Verify we have the required parameters and also convert to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
			int testSetTestCaseId = RestUtils.ConvertToInt32(test_set_test_case_id, "test_set_test_case_id");

			//Check authorization also
			ProjectManager projectManager = new ProjectManager();
			ProjectForUserView project = projectManager.RetrieveForUser(loggedInUserId.Value).FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RemoveTestMapping");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RemoveTestMapping");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestCases, HttpStatusCode.Unauthorized);
			}

			//Create the business objects
			try
			{
				TestSetManager testSetManager = new TestSetManager();

				//Remove the mapping
				testSetManager.RemoveTestCase(projectId, testSetId, testSetTestCaseId);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RemoveTestMapping", exception);
				Logger.Flush();
				throw;
			}
			// The exit event is written only when RemoveTestCase succeeds. The failure path logs
			// an error and rethrows before reaching this line.
			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RemoveTestMapping");
			Logger.Flush();
		}

		/// <summary>
		/// Lists every test case mapping in a test set, including the owner of each, and needs Read
		/// permission on test cases.
		/// </summary>
		public List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(string project_id, string test_set_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseMapping");

			//Make sure authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseMapping");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int? loggedInUserId = this.AuthenticatedUserId;
			if (!loggedInUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseMapping");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Verify we have the required parameters and also convert to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

			//Check authorization also
			ProjectManager projectManager = new ProjectManager();
			ProjectForUserView project = projectManager.RetrieveForUser(loggedInUserId.Value).FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseMapping");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Read))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseMapping");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
			}

			TestSetManager testSetManager = new TestSetManager();
			try
			{
				//First get the test set and confirm project
				DataModel.TestSet testSet = testSetManager.RetrieveById(projectId, testSetId, false);
				// The same project ownership check as in the parameter retrieval, so a test set
				// from another project cannot be listed through this project's URL.
				if (testSet.ProjectId != projectId)
				{
					throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
				}

				//Now we need to get the test cases for the test set
				List<TestSetTestCaseView> testSetTestCases = testSetManager.RetrieveTestCases(testSetId, false);

				//Populate the mappings
				List<RemoteTestSetTestCaseMapping> remoteTestSetTestsCases = new List<RemoteTestSetTestCaseMapping>();
				foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
				{
					//Add the test case
					RemoteTestSetTestCaseMapping remoteTestSetTestCase = new RemoteTestSetTestCaseMapping();
					// The object is added to the list before its fields are set. This works
					// because the list holds a reference, so the assignments below are visible
					// through it.
					remoteTestSetTestsCases.Add(remoteTestSetTestCase);

					remoteTestSetTestCase.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
					remoteTestSetTestCase.TestSetId = testSetTestCase.TestSetId;
					remoteTestSetTestCase.TestCaseId = testSetTestCase.TestCaseId;
                    remoteTestSetTestCase.OwnerId = testSetTestCase.OwnerId;
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseMapping");
				Logger.Flush();

				return remoteTestSetTestsCases;
			}
			catch (ArtifactNotExistsException)
			{
				//Because we don't have either the actual entity nor the ID we can't call the exception technique
				//Simply log a warning entry and fault the service
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_RetrieveTestCaseMapping", Resources.Messages.TestCaseDetails_ArtifactNotExists, EventLogEntryCategory.Application.ToString());
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}
        #endregion

		#region Test Set Comments

		/// <summary>
		/// Returns the comments on a test set. A test set ID of zero or below skips the lookup and
		/// returns an empty list, so test_set_id "0" gives [] rather than an error. No
		/// authentication or permission check is made in this method itself.
		/// </summary>
		public List<RemoteComment> TestSet_RetrieveComments(string project_id, string test_set_id)
		{
			List<RemoteComment> remoteComments = new List<RemoteComment>();

			//Convert the parameters to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

			//Only look up comments for a valid test set
			if (testSetId > 0)
			{
				remoteComments = commentRetrieve(projectId, testSetId, Artifact.ArtifactTypeEnum.TestSet);
			}
			return remoteComments;
		}

		/// <summary>
		/// Creates a comment on a test set. The URL's test set ID is used only when the comment
		/// carries no artifact ID of its own.
		/// </summary>
		public RemoteComment TestSet_CreateComment(string project_id, string test_set_id, RemoteComment remoteComment)
		{
			//Convert the parameters to integers
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

			//Use the test set from the URL if the comment has no artifact set
			if (remoteComment.ArtifactId < 1 && testSetId > 0)
			{
				remoteComment.ArtifactId = testSetId;
			}
			return createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.TestSet);
		}

		#endregion

        #region Test Cases
        /// <summary>
        /// Returns the full test case records for every test case in a test set, each filled with
        /// its custom property values. Needs Read permission on test cases. A missing test set
        /// yields null rather than a fault.
        /// </summary>
        public List<RemoteTestCase> TestCase_RetrieveByTestSetId(string project_id, string test_set_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveByTestSetId");

            //Make sure authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? loggedInUserId = this.AuthenticatedUserId;
            if (!loggedInUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Verify we have the required parameters and also convert to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Check authorization also
            ProjectManager projectManager = new ProjectManager();
            ProjectForUserView project = projectManager.RetrieveForUser(loggedInUserId.Value).FirstOrDefault(p => p.ProjectId == projectId);
            if (project == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Read))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                //Next we need to get the templates test cases that are in this test set
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                List<TestSetTestCaseView> testSetTestCases = testSetManager.RetrieveTestCases3(projectId, testSetId, null, false);

                //Add each custom property definition for retrieved test cases
                List<CustomProperty> testCaseCustomPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

                //Populate the custom fields
                List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
                foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
                {
                    //Add the test case
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    remoteTestCases.Add(remoteTestCase);

                    //If we have any custom properties, populate them
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testSetTestCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testSetTestCase, testCaseCustomPropertyDefinitions);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveByTestSetId");
                Logger.Flush();

                //Output the XML
                return remoteTestCases;
            }
            catch (ArtifactNotExistsException)
            {
                //Not an error, but there is nothing to return
                //Because we don't have either the actual entity nor the ID we can't call the exception technique
                //Simply log a warning entry
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestCase_RetrieveByTestSetId", Resources.Messages.TestCaseDetails_ArtifactNotExists, EventLogEntryCategory.Application.ToString());
                Logger.Flush();
                return null;
            }
        }
        #endregion
    }
}
