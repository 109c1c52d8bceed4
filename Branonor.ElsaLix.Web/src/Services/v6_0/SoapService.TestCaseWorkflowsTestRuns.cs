using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Security;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using static Branonor.ElsaLix.DataModel.Artifact;
using static Branonor.ElsaLix.DataModel.Project;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The SOAP web-service (XML messages wrapped in envelope)
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Retrieves the types associated with this test case
        /// </summary>
        /// <returns>List of types populated with their linked workflows</returns>
        /// <exception cref="FaultException">Raised if there are any problems with the items themselves</exception>
        public List<RemoteTestCaseType> TestCase_RetrieveTypes(RemoteCredentials credentials, int projectTemplateId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveTypes");
            //Ensure that the user is on the correct protocol
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveTypes");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Ensure we have permissions (have to be connected to entire template for template admin functions)
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveTypes");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Instantiate the necessary BLLs and DALs
            TestCaseManager testCaseManager = new TestCaseManager();
            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();
            try
            {
                //Next we need to retrieve the enumeration of test types and their linked workflows
                List<TestCaseType> testCaseTypes = testCaseManager.TestCaseType_Retrieve(projectTemplateId, true);
                List<RemoteTestCaseType> remoteTestCaseTypes = new List<RemoteTestCaseType>();
                foreach (TestCaseType dataItem in testCaseTypes)
                {
                    //Populate the remote data-object
                    RemoteTestCaseType remoteTestCaseType = new RemoteTestCaseType();
                    PopulationFunctions.PopulateTestCaseType(remoteTestCaseType, dataItem);
                    remoteTestCaseTypes.Add(remoteTestCaseType);
                    //Now the linked workflow
                    remoteTestCaseType.WorkflowId = workflowManager.Workflow_GetForTestCaseType(dataItem.TestCaseTypeId);
                }

                //Finally return the results to the caller
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveTypes");
                Logger.Flush();
                return remoteTestCaseTypes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveTypes", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the workflow fields associated with a test case and a particular type and status
        /// </summary>
        /// <param name="projectTemplateId">The id of the template that the artifact belongs to</param>
        /// <param name="currentTypeId">The current type id</param>
        /// <param name="currentStatusId">The current status id</param>
        /// <returns></returns>
        public List<RemoteWorkflowField> TestCase_RetrieveWorkflowFields(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            //Ensure that the user is on the correct protocol
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Ensure we have permissions (have to be connected to entire template for template admin functions)
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Instantiate the necessary BLLs and DALs
            List<RemoteWorkflowField> remoteWorkflowFields = new List<RemoteWorkflowField>();
            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();
            int workflowId = workflowManager.Workflow_GetForTestCaseType(currentTypeId);
            List<TestCaseWorkflowField> dataItems = workflowManager.Workflow_RetrieveFieldStates(workflowId, currentStatusId);
            //Transfer to remote objects to return
            foreach (TestCaseWorkflowField dataItem in dataItems)
            {
                RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, dataItem);
                remoteWorkflowFields.Add(remoteWorkflowField);
            }

            return remoteWorkflowFields;
        }

        /// <summary>
        /// Retrieves the list of workflow transitions associated with a test case and a particular type and status,
        /// for a specific project
        /// </summary>
        /// <param name="projectId">The id of the project that the artifact belongs to</param>
        /// <param name="currentTypeId">The current type id</param>
        /// <param name="currentStatusId">The current status id</param>
        /// <param name="isCreator">Has the current user created the artifact?</param>
        /// <param name="isOwner">Is the current user the artifact owner?</param>
        /// <returns>List of transitions</returns>
        /// <remarks>
        /// The projectId parameter is needed for backwards compatibility with pre-5.0 releases
        /// where workflows were project-specific rather than project-agnostic
        /// </remarks>
        public List<RemoteWorkflowTransition> TestCase_RetrieveWorkflowTransitions(RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isCreator, bool isOwner)
        {
            //Ensure that the user is on the correct protocol
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Ensure we have permissions
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            if (!IsAuthorized(credentials, projectId, ArtifactTypeEnum.TestCase, PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Get a list of the available transitions based on the current workflow, type, status 
            //and whether the user created or owner it.
            List<RemoteWorkflowTransition> remoteWorkflowTransitions = new List<RemoteWorkflowTransition>();
            ProjectManager projectManager = new ProjectManager();
            ProjectUserView user = projectManager.RetrieveUserMembershipById(projectId, userId);
            if (user == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            int projectRoleId = user.ProjectRoleId;
            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();
            int workflowId = workflowManager.Workflow_GetForTestCaseType(currentTypeId);
            List<TestCaseWorkflowTransition> dataItems = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, currentStatusId, projectRoleId, isCreator, isOwner);

            //Transfer to remote objects to return
            foreach (TestCaseWorkflowTransition dataItem in dataItems)
            {
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, dataItem);
                remoteWorkflowTransitions.Add(remoteWorkflowTransition);
            }

            return remoteWorkflowTransitions;
        }

        /// <summary>
        /// Retrieves the workflow custom properties associated with a test case and a particular type and status
        /// </summary>
        /// <param name="projectTemplateId">The id of the template that the artifact belongs to</param>
        /// <param name="currentTypeId">The current type id</param>
        /// <param name="currentStatusId">The current status id</param>
        /// <returns></returns>
        /// <remarks>Requires that the user is connected to the template for permissions sake</remarks>
        public List<RemoteWorkflowCustomProperty> TestCase_RetrieveWorkflowCustomProperties(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            //Ensure that the user is on the correct protocol
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Ensure we have permissions (have to be connected to entire template for template admin functions)
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            List<RemoteWorkflowCustomProperty> remoteWorkflowCustomProperties = new List<RemoteWorkflowCustomProperty>();

            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();
            int workflowId = workflowManager.Workflow_GetForTestCaseType(currentTypeId);

            List<TestCaseWorkflowCustomProperty> dataItems = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, currentStatusId);
            //Transfer to remote objects to return
            foreach (TestCaseWorkflowCustomProperty dataItem in dataItems)
            {
                RemoteWorkflowCustomProperty remoteWorkflowField = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowField, dataItem);
                remoteWorkflowCustomProperties.Add(remoteWorkflowField);
            }

            return remoteWorkflowCustomProperties;
        }

        /// <summary>Counts the number of test runs in the current project</summary>
        /// <param name="projectId">The project id</param>
        /// <param name="remoteFilters">The list of filters being applied</param>
        /// <returns>The total count of test runs in the current project</returns>
        /// <exception cref="FaultException">Raised if there are any problems with the items themselves</exception>
        public long TestRun_Count(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Count");

            //Ensure that the user is on the correct protocol
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Ensure we have permissions
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Count");
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, ArtifactTypeEnum.TestRun, PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Count");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            //Next we need to convert the list of Remote filters to a filter HashTable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Finally retrieve the results to the caller
            TestRunManager testRunManager = new TestRunManager();
            long count = testRunManager.Count(projectId, filters, 0);
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Count");
            return count;
        }

        /// <summary>
        /// Creates a set of test runs based on a list of test cases
        /// </summary>
        /// <param name="projectId">The id of the project we're adding a test set to</param>
        /// <param name="testCaseIds">The array of test cases ids</param>
        /// <param name="releaseId">The optional id of the release or test cycle (if present)</param>
        /// <returns>The list of created test runs</returns>
        /// <exception cref="FaultException">Raised if there are any problems with the project or test runs themselves</exception>
        public List<RemoteManualTestRun> TestRun_CreateFromTestCases(RemoteCredentials credentials, int projectId, List<int> testCaseIds, int? releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestCases");

            //Ensure that the user is on the correct protocol
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Ensure we have permissions
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, ArtifactTypeEnum.TestRun, PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            //Finally retrieve the results to the caller
            try
            {
                TestRunManager testRunManager = new TestRunManager();
                TestRunsPending testRuns = testRunManager.CreateFromTestCase(userId, projectId, releaseId, testCaseIds, false, null, null);
                //Return the created test runs to the caller
                List<RemoteManualTestRun> remoteTestRuns = new List<RemoteManualTestRun>();
                foreach (TestRun testRun in testRuns.TestRuns)
                {
                    RemoteManualTestRun remoteManualTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(remoteManualTestRun, testRun, projectId);
                    remoteTestRuns.Add(remoteManualTestRun);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestCases");
                Logger.Flush();
                return remoteTestRuns;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestCases", exception);
                Logger.Flush();
                //No conversion needed as we throw own exceptions
                throw;
            }
        }

        /// <summary>
        /// Marks a test run as deleted
        /// </summary>
        /// <param name="projectId">The id of the project we're deleting an test set from</param>
        /// <param name="testRunId">The test run id</param>
        /// <exception cref="FaultException">Raised if there are any problems with the project or test runs themselves</exception>
        public void TestRun_Delete(RemoteCredentials credentials, int projectId, int testRunId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Delete");
            //Ensure that the user is on the correct protocol
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Delete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Ensure we have permissions
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Delete");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, ArtifactTypeEnum.TestRun, PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Delete");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                TestRunManager testRunManager = new TestRunManager();
                TestRun testRun = testRunManager.RetrieveById(testRunId);
                if (testRun.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                testRunManager.Delete(testRunId, projectId);
            }
            catch (OptimisticConcurrencyException concurrencyException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Delete", concurrencyException.Message, "Application");
                throw ConvertExceptions(concurrencyException);
            }
            catch (ArtifactNotExistsException)
            {
                //Ignore, already deleted
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_Delete", "Unable to locate requested test run", "Application");
                Logger.Flush();
            }
        }

        /// <summary>
		/// Creates a set of test runs based on a test set
		/// </summary>
		/// <param name="projectId">The id of the project we're adding a test runs to</param>
		/// <param name="testSetId">The test set id we want to create test runs from</param>
		/// <returns>The list of created test runs</returns>
		/// <exception cref="FaultException">Raised if there are any problems with the project or test runs themselves</exception>
        public List<RemoteManualTestRun> TestRun_CreateFromTestSet(RemoteCredentials credentials, int projectId, int testSetId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestSet");

            //Ensure that the user is on the correct protocol
            if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestSet");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Ensure we have permissions
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestSet");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}
            if (!IsAuthorized(credentials, projectId, ArtifactTypeEnum.TestRun, PermissionEnum.Create))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestSet");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
			}

			//Finally retrieve the results to the caller
			try
			{
                //Lookup the template
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Create the test runs
				TestRunManager testRunManager = new TestRunManager();
				TestRunsPending testRuns = testRunManager.CreateFromTestSet(userId, projectId, testSetId, false, null);

				//Return the created test runs to the caller
				List<RemoteManualTestRun> remoteTestRuns = new List<RemoteManualTestRun>();
				foreach (TestRun testRun in testRuns.TestRuns)
				{
					RemoteManualTestRun remoteManualTestRun = new RemoteManualTestRun();
					PopulationFunctions.PopulateManualTestRun(remoteManualTestRun, testRun, projectId);
					remoteTestRuns.Add(remoteManualTestRun);
				}

                //Now we need to copy any common custom properties from the test-set to the test-runs
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testSetId, ArtifactTypeEnum.TestSet, true, null);
                if (artifactCustomProperty != null)
                {
                    //Get the list of dest custom properties
                    List<CustomProperty> destCustomProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, ArtifactTypeEnum.TestRun, false, false, false);

                    //Create a new custom property data-item
                    ArtifactCustomProperty artifactCustomPropertyNew = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, ArtifactTypeEnum.TestRun, -1, destCustomProperties);
                    artifactCustomPropertyNew = customPropertyManager.CustomProperty_PopulateDefaults(templateId, artifactCustomPropertyNew);
                    //Match up any matching types (user, list)
                    foreach (CustomProperty customProperty in artifactCustomProperty.CustomPropertyDefinitions)
                    {
                        if (customProperty.CustomPropertyListId.HasValue)
                        {
                            foreach (CustomProperty destCustomProperty in destCustomProperties)
                            {
                                if (destCustomProperty.CustomPropertyListId.HasValue && destCustomProperty.CustomPropertyListId.Value == customProperty.CustomPropertyListId.Value)
                                {
                                    object value = artifactCustomProperty.CustomProperty(customProperty.PropertyNumber);
                                    artifactCustomPropertyNew.SetCustomProperty(destCustomProperty.PropertyNumber, value);
                                }
                            }
                        }
                    }

                    //Populate the custom properties of all test-runs
                    if (artifactCustomPropertyNew != null)
                    {
                        foreach (RemoteManualTestRun remoteManualTestRun in remoteTestRuns)
                        {
                            PopulationFunctions.PopulateCustomProperties(remoteManualTestRun, artifactCustomPropertyNew);
                        }
                    }
                }

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestSet");
				Logger.Flush();
				return remoteTestRuns;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestRun_CreateFromTestSet", exception);
				Logger.Flush();
				//No conversion needed as we throw own exceptions
				throw;
			}
		}
    }
}
