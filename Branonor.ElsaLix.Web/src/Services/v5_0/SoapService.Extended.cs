using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Web.Services;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using System.ServiceModel.Web;
using System.Data;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Retrieves the list of fields associated with a test case and current type, status and workflow
        /// </summary>
        /// <param name="currentTypeId">The ID of the current test case type</param>
        /// <param name="currentStatusId">The ID of the current test case status</param>
        /// <returns>List of fields and states</returns>
        /// <exception cref="FaultException{ExceptionDetail}">Thrown if there is any problem (authorization, concurrency, etc.) </exception>
        public List<RemoteWorkflowField> TestCase_RetrieveWorkflowFields(int currentTypeId, int currentStatusId)
        {
            //First we need to verify that the Login is correct, the user has a valid Project and is allowed access to this method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // The role must hold View permission on test cases. A null permission table is treated
            // the same as a missing permission.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Test_Case, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Create a list of DataContract objects and return it
            List<RemoteWorkflowField> returnList = new List<RemoteWorkflowField>();

            //Get the results first from the database
            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();
            // The workflow is chosen by test case type. The status then selects which field
            // states, such as hidden, required or disabled, apply within that workflow.
            int workflowId = workflowManager.Workflow_GetForTestCaseType(currentTypeId);
            // When no fields have a special state for this status, the result is an empty list
            // rather than a fault.
            List<TestCaseWorkflowField> fields = workflowManager.Workflow_RetrieveFieldStates(workflowId, currentStatusId);

            //Populate the Remote Fields
            foreach (TestCaseWorkflowField field in fields)
            {
                RemoteWorkflowField remoteRelease = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteRelease, field);
                returnList.Add(remoteRelease);
            }
            return returnList;
        }

        /// <summary>
        /// Retrieves the list of transitions associated with a test case and current type and status values
        /// </summary>
        /// <param name="currentTypeId">The ID of the current test case type</param>
        /// <param name="currentStatusId">The ID of the current test case status</param>
        /// <param name="isCreator">Is the user the creator of the test case</param>
        /// <param name="isOwner">Is the user the owner of the test case</param>
        /// <returns>List of transitions</returns>
        /// <exception cref="FaultException{ExceptionDetail}">Thrown if there is any problem (authorization, concurrency, etc.) </exception>
        public List<RemoteWorkflowTransition> TestCase_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isCreator, bool isOwner)
        {
            //First we need to verify that the Login is correct, the user has a valid Project and is allowed access to this method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Test_Case, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Create a list of DataContract objects and return it
            List<RemoteWorkflowTransition> returnList = new List<RemoteWorkflowTransition>();

            //Get the results first from the database
            int projectRoleId = this.ProjectRoleId;
            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();
            int workflowId = workflowManager.Workflow_GetForTestCaseType(currentTypeId);
            // The transitions offered depend on the caller's role and on the isCreator and isOwner
            // flags. Those flags come from the client as supplied and are not checked against the
            // test case.
            List<TestCaseWorkflowTransition> transitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, currentStatusId, projectRoleId, isCreator, isOwner);

            //Populate the Remote Transitions
            foreach (TestCaseWorkflowTransition transition in transitions)
            {
                RemoteWorkflowTransition remoteTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteTransition, transition);
                returnList.Add(remoteTransition);
            }
            return returnList;
        }

        /// <summary>
        /// Retrieves the list of custom properties associated with a test case and current type, status and workflow
        /// </summary>
        /// <param name="currentTypeId">The ID of the current test case type</param>
        /// <param name="currentStatusId">The ID of the current test case status</param>
        /// <returns>List of fields and states</returns>
        /// <exception cref="FaultException{ExceptionDetail}">Thrown if there is any problem (authorization, concurrency, etc.) </exception>
        public List<RemoteWorkflowCustomProperty> TestCase_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId)
        {
            //First we need to verify that the Login is correct, the user has a valid Project and is allowed access to this method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Test_Case, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Create a list of DataContract objects and return it
            List<RemoteWorkflowCustomProperty> returnList = new List<RemoteWorkflowCustomProperty>();

            //Get the results first from the database
            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();
            int workflowId = workflowManager.Workflow_GetForTestCaseType(currentTypeId);
            // Custom property states are resolved per workflow and status, the same way as the
            // field states above.
            List<TestCaseWorkflowCustomProperty> customProperties = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, currentStatusId);

            //Populate the Remote Custom Properties
            foreach (TestCaseWorkflowCustomProperty customProperty in customProperties)
            {
                RemoteWorkflowCustomProperty remoteRelease = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteRelease, customProperty);
                returnList.Add(remoteRelease);
            }
            return returnList;
        }

        /// <summary>
        /// Gets the total count of test runs that meet the passed in criteria
        /// </summary>
        /// <param name="remoteFilters">List of filter conditions - these are boolean ANDs - the order doesn't matter</param>
        /// <returns></returns>
        /// <exception cref="FaultException{ExceptionDetail}">Thrown if there is any problem (authorization, concurrency, etc.) </exception>
        public long TestRun_Count(List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Count");

            //First we need to verify that the Login is correct, the user has a valid Project and is allowed access to this method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Count");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // The project is captured after the authorization check, because it is only meaningful
            // once the session is connected to a project.
            int projectId = this.AuthorizedProject;
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Count");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestRuns);
            }

            //Populate the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Call the business object to get the results
            TestRunManager manager = new TestRunManager();
            // The count is scoped to the authorized project, so filters cannot reach runs in other
            // projects.
            long count = manager.Count(projectId, filters);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Count");
            return count;
        }

        /// <summary>
        /// Creates a test run from one or more test cases for the set of test case IDs 
        /// </summary>
        /// <param name="testCaseIds">The IDs of the Test Cases to run</param>
        /// <param name="releaseId">The ID of the optional release (null for none)</param>
        /// <returns>The list of test runs that were generated</returns>
        /// <exception cref="FaultException{ExceptionDetail}">Thrown if there is any problem (authorization, concurrency, etc.) </exception>
        public List<RemoteManualTestRun> TestRun_CreateFromTestCases(List<int> testCaseIds, int? releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestCases");

            //First we need to verify that the Login is correct, the user has a valid Project and is allowed access to this method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // The user ID is read once authentication succeeds, before the project check, and is
            // recorded as the creator of the new runs.
            int authenticatedUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestCases");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //Call the business object to create the test run
                TestRunManager manager = new TestRunManager();
                // A null releaseId creates runs with no release. Each test case ID produces its
                // own run in the pending set.
                TestRunsPending testRuns = manager.CreateFromTestCase(authenticatedUserId, projectId, releaseId, testCaseIds);

                //Create a list of DataContract objects and return it
                List<RemoteManualTestRun> returnList = new List<RemoteManualTestRun>();

                foreach (TestRun testRun in testRuns.TestRuns)
                {
                    //Populate the Remote Objects
                    RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                    // The project ID is passed in so the populated objects carry the caller's
                    // project rather than a value read from each run.
                    PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);
                    returnList.Add(remoteTestRun);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestCases");
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestCases", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Deletes a test run
        /// </summary>
        /// <param name="testRunId">The ID of the test run</param>
        /// <exception cref="FaultException{ExceptionDetail}">Thrown if there is any problem (authorization, concurrency, etc.) </exception>
        public void TestRun_Delete(int testRunId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Delete");

            //First we need to verify that the Login is correct, the user has a valid Project and is allowed access to this method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Delete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int authenticatedUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Delete");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;
            // Delete permission on test runs is required, in addition to the project ownership
            // check done later.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Delete");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            // A missing test run is swallowed by the ArtifactNotExistsException handler below, so
            // deleting an unknown ID returns normally with only a warning logged. Callers cannot
            // tell this apart from a successful delete.
            try
            {
                TestRunManager businessObject = new TestRunManager();
                //See if the test run id belongs to the specified product, if not an exception occurs.
                if (businessObject.RetrieveById(testRunId).ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                businessObject.Delete(testRunId, projectId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Delete", exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_Delete", "Unable to locate requested test run");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Creates a set of test runs from a specific test set
        /// </summary>
        /// <param name="testSetId">The ID of the test set to execute</param>
        /// <returns>The list of test runs that were generated</returns>
        /// <exception cref="FaultException{ExceptionDetail}">Thrown if there is any problem (authorization, concurrency, etc.) </exception>
        public List<RemoteManualTestRun> TestRun_CreateFromTestSet(int testSetId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestSet");

            //First we need to verify that the Login is correct, the user has a valid Project and is allowed access to this method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestSet");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int authenticatedUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestSet");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;
            // Creating runs from a test set needs Create permission on test runs. No separate
            // permission on the test set is checked here.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestSet");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //First get the project template ID
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Call the business object to create the test run
                TestRunManager manager = new TestRunManager();
                // The runs are returned as pending objects for the caller to execute and fill in.
                // This method itself only reads custom property data.
                TestRunsPending testRuns = manager.CreateFromTestSet(authenticatedUserId, projectId, testSetId);

                //Create a list of DataContract objects and return it
                List<RemoteManualTestRun> returnList = new List<RemoteManualTestRun>();

                foreach (TestRun testRun in testRuns.TestRuns)
                {
                    //Populate the Remote Objects
                    RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);
                    returnList.Add(remoteTestRun);
                }

                //Now add the custom properties as well...
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty  artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testSetId, Artifact.ArtifactTypeEnum.TestSet, true);
                // Copying only happens when the test set has a custom property record. Otherwise
                // the runs are returned without any custom property values.
                if (artifactCustomProperty != null)
                {
                    //We need to get the test sets custom properties, and then update their definitions to match
                    List<CustomProperty> newCustomPropertyRows = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun, false, false, false);
                    //Populate a new test run custom property object
                    ArtifactCustomProperty testRunCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, Artifact.ArtifactTypeEnum.TestRun, -1, newCustomPropertyRows);

                    //Now iterate through the list and populate it with the value of the test set
                    testRunCustomProperty = customPropertyManager.CustomProperty_PopulateDefaults(projectTemplateId, testRunCustomProperty);
                    foreach (CustomProperty sourceCustomProperty in artifactCustomProperty.CustomPropertyDefinitions)
                    {
                        // Only list-based properties are copied. Text, date and other non-list
                        // properties on the test set are never carried to the runs.
                        if (sourceCustomProperty.CustomPropertyListId.HasValue)
                        {
                            foreach (CustomProperty targetCustomProperty in newCustomPropertyRows)
                            {
                                if (targetCustomProperty.CustomPropertyListId.HasValue)
                                {
                                    // When several test run properties use the same list, each of
                                    // them receives the value. Another test set property on that
                                    // list that comes later overwrites an earlier one.
                                    if (targetCustomProperty.CustomPropertyListId.Value == sourceCustomProperty.CustomPropertyListId.Value)
                                    {
                                        object value = artifactCustomProperty.CustomProperty(sourceCustomProperty.PropertyNumber);
                                        testRunCustomProperty.SetCustomProperty(targetCustomProperty.PropertyNumber, value);
                                    }
                                }
                            }
                        }
                    }

                    //Finally attach to test run objects
                    if (testRunCustomProperty != null)
                    {
                        foreach (RemoteManualTestRun remoteTestRun in returnList)
                        {
                            PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRunCustomProperty);
                        }
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestSet");
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateFromTestSet", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Creates an automated test run from an automated test set
        /// </summary>
        /// <param name="testSetId">The ID of the test set to execute</param>
        /// <param name="automationHostToken">The token of the automation host</param>
        /// <returns>The list of test runs that were generated</returns>
        /// <exception cref="FaultException{ExceptionDetail}">Thrown if there is any problem (authorization, concurrency, etc.) </exception>
        public List<RemoteAutomatedTestRun> TestRun_CreateForAutomatedTestSet(int testSetId, string automationHostToken)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomatedTestSet");

            //First we need to verify that the Login is correct, the user has a valid Project and is allowed access to this method
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int authenticatedUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;
            // The same Create permission on test runs covers automated launches, so automation
            // hosts use an ordinary user session.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestRun, (int)Permission.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestRuns);
            }

            try
            {
                //First get the project template ID
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Next get the host Id from the token
                AutomationManager automationManager = new AutomationManager();
                // The host token is resolved before the test set is checked. An unknown token
                // fails here even when the test set is valid.
                int automationHostId = automationManager.RetrieveHostByToken(projectId, automationHostToken).AutomationHostId;

                //Next get the test set and verify that it is marked as automated
                TestSetManager testSetManager = new TestSetManager();
                TestSetView testSetView = testSetManager.RetrieveById(projectId, testSetId, false);
                // Only test sets whose run type is Automated may be launched this way. Manual sets
                // fail with an ApplicationException, which the generic handler logs and converts.
                if (testSetView.TestRunTypeId != (int)TestRun.TestRunTypeEnum.Automated)
                {
                    throw new ApplicationException(Resources.Messages.Services_TestSetNotAutomated);
                }

                //Get the list of parameter values that will apply to all the test cases
                List<TestSetParameter> testSetParameters = testSetManager.RetrieveParameterValues(testSetId);

                //We need to create a separate automated run for each test case in the list that has an automation engine and script
                List<RemoteAutomatedTestRun> returnList = new List<RemoteAutomatedTestRun>();
                TestCaseManager testCaseManager = new TestCaseManager();
                List<TestSetTestCaseView> testSetTestCases = testSetManager.RetrieveTestCases(testSetId, false);
                foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
                {
                    TestCaseView testCaseView = testCaseManager.RetrieveById(projectId, testSetTestCase.TestCaseId, false);
                    // Test cases without both an engine and a script attachment are skipped
                    // silently. The returned list can hold fewer runs than the set has test cases,
                    // or none at all.
                    if (testCaseView.AutomationEngineId.HasValue && testCaseView.AutomationAttachmentId.HasValue)
                    {
                        //Get the specific engine information
                        AutomationEngine engine = automationManager.RetrieveEngineById(testCaseView.AutomationEngineId.Value, false);

                        //Populate the Remote Object
                        RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                        remoteTestRun.ProjectId = projectId;
                        remoteTestRun.AutomationHostId = automationHostId;
                        remoteTestRun.AutomationEngineId = testCaseView.AutomationEngineId;
                        remoteTestRun.AutomationEngineToken = engine.Token;
                        remoteTestRun.AutomationAttachmentId = testCaseView.AutomationAttachmentId;
                        remoteTestRun.TestCaseId = testCaseView.TestCaseId;
                        remoteTestRun.TestSetId = testSetView.TestSetId;
                        remoteTestRun.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                        remoteTestRun.ReleaseId = testSetView.ReleaseId;
                        remoteTestRun.Name = testCaseView.Name;
                        // New automated runs start in Running status. The host reports the final
                        // outcome later.
                        remoteTestRun.ExecutionStatusId = (int)TestRun.ExecutionStatusEnum.Running;
                        remoteTestRun.RunnerName = testCaseView.AutomationEngineName;
                        remoteTestRun.TestRunTypeId = (int)TestRun.TestRunTypeEnum.Automated;
                        // The tester is always the authenticated service user, not the test set
                        // owner.
                        remoteTestRun.TesterId = AuthenticatedUserId;

                        returnList.Add(remoteTestRun);

                        //Now worry about parameters, we need to take into account the priority ordering
                        //if test set and test case have same parameter
                        List<TestSetTestCaseParameter> testSetTestCaseParameters = testSetManager.RetrieveTestCaseParameterValues(testSetTestCase.TestSetTestCaseId);
                        List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testSetTestCase.TestCaseId, false, false);
                        // Values are merged in priority order, because the same parameter name can
                        // be set on the test case, on the test set and on the test set's test case
                        // entry.
                        UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetTestCaseParameters);
                    }
                }

                //Now add the custom property values defined for both the Test Set and the Test Runs...
                UpdateFunctions.AddCustomPropertyValuesToAutomatedTestRun(projectId, projectTemplateId, testSetId, returnList);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomatedTestSet");
                Logger.Flush();
                return returnList;
            }
            catch (ArtifactNotExistsException exception)
            {
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestRun_CreateForAutomatedTestSet", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
    }
}
