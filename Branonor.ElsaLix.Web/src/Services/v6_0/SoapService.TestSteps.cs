using System.Collections.Generic;
using Branonor.ElsaLix.Business;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService
    {
        #region Test Cases

        /// <summary>
        /// Adds a parameter with an optional default value to an existing test case in the given
        /// project, and returns the same object with its new id filled in.
        /// </summary>
        public DataObjects.RemoteTestCaseParameter TestCase_AddParameter(
            DataObjects.RemoteCredentials credentials,
            int projectId,
            DataObjects.RemoteTestCaseParameter remoteTestCaseParameter)
        {
            // The method name tags the entry, exit and error log events. Every early fault logs
            // its exit and flushes before throwing.
            const string METHOD_NAME = STUB_CLASS_NAME + "TestCase_AddParameter";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the test case ID is not set
            if (remoteTestCaseParameter.TestCaseParameterId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseParameterIdNotNull);
            }

            //If we need to authenticate/authorize, do it here
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Get the credentials
            int userId = credentials.UserId;
            // There are two levels of check. The first confirms the user belongs to the project at
            // all. The second confirms the user's role has the artifact permission. Each failure
            // gets its own fault code.
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.Modify))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                //Call the business component
                Business.TestCaseManager testCaseManager = new Business.TestCaseManager();

                //Make sure the test case belongs to the project
                DataModel.TestCase testCase = testCaseManager.RetrieveById(null, remoteTestCaseParameter.TestCaseId, false);
                // Without this check, a user with modify rights in one project could add
                // parameters to a test case in another project. TestCaseId is taken from the
                // parameter object.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // The new id is written back into the caller's object, which is then returned as
                // the result.
                remoteTestCaseParameter.TestCaseParameterId = testCaseManager.InsertParameter(remoteTestCaseParameter.TestCaseId, remoteTestCaseParameter.Name, remoteTestCaseParameter.DefaultValue);

                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return remoteTestCaseParameter;
            }
            catch (System.Exception exception)
            {
                // Errors are logged and rethrown unchanged, including faults raised above such as
                // ItemNotBelongToProject.
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }
        }


        /// <summary>
        /// Adds a new test step to a test case
        /// </summary>
        /// <param name="credentials">The credentials of the user</param>
        /// <param name="remoteTestStep">The new test step</param>
        /// <returns>The new test step</returns>
        /// <exception cref="System.ServiceModel.FaultException{SoapServiceFault}">Thrown if a soap-related exception occurs</exception>
        /// <exception cref="System.Web.Services.Protocols.SoapException">Thrown if a web-related exceptionexception occurs</exception>
        public DataObjects.RemoteTestStep TestCase_AddStep(
            DataObjects.RemoteCredentials credentials,
            DataObjects.RemoteTestStep remoteTestStep,
            int testCaseId
            )
        {
            const string METHOD_NAME = STUB_CLASS_NAME + "TestCase_AddStep";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the test step ID is not set
            if (remoteTestStep.TestStepId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestStepIdNotNull);
            }

            //If we need to authenticate/authorize, do it here
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Get the credentials
            int userId = credentials.UserId;
            // The project comes from the step object, not from a separate argument. Authorization
            // and the ownership check below both depend on it being set correctly.
            int projectId = remoteTestStep.ProjectId;
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestSteps);
            }

            try
            {
                //Get the project template
                Business.TemplateManager templateManager = new Business.TemplateManager();
                // The template comes from the project id sent in the step object, which is the
                // same id the permission checks used.
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Call the business component
                Business.TestCaseManager testCaseManager = new Business.TestCaseManager();

                //Make sure the test case belongs to the project
                DataModel.TestCase testCase = testCaseManager.RetrieveById(null, testCaseId, false);
                // Permission is checked against the caller's project. This check ties the target
                // test case to that project, so a user cannot add steps to a test case in another
                // project.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Insert the base test step
                remoteTestStep.TestStepId = testCaseManager.InsertStep(
                    userId,
                    testCaseId,
                    (remoteTestStep.Position >= 1) ? remoteTestStep.Position : (int?)null,
                    remoteTestStep.Description,
                    remoteTestStep.ExpectedResult,
                    remoteTestStep.SampleData);

                //Now insert any custom properties
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();
                // The step row is already inserted at this point, so its new id can be used to
                // load the custom property record.
                DataModel.ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestStep.TestStepId.Value, DataModel.Artifact.ArtifactTypeEnum.TestStep, true);
                // The update works on the record by ref, so the helper may replace the instance.
                // Validation runs against the project's template, and each failure is returned as
                // an entry keyed by field.
                Dictionary<string, string> customPropertyValidationMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestStep, projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, templateId);

                //See if any custom property validations rules failed
                if (customPropertyValidationMessages != null && customPropertyValidationMessages.Count > 0)
                {
                    //Throw the exception if any field-level update rules failed, after marking the new step as deleted
                    testCaseManager.MarkStepAsDeleted(userId, testCaseId, remoteTestStep.TestStepId.Value);
                    throw CreateValidationException(customPropertyValidationMessages);
                }

                //Now save the custom properties
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return remoteTestStep;
            }
            catch (System.Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }
        }


        /// <summary>
        /// Inserts a step that links to another test case, with optional parameter values passed to
        /// it. Requires create permission on test steps.
        /// </summary>
        public int TestCase_AddLink(
            DataObjects.RemoteCredentials credentials,
            int projectId,
            int testCaseId,
            int position,
            int linkedTestCaseId,
            List<DataObjects.RemoteTestStepParameter> parameters
            )
        {
            const string METHOD_NAME = STUB_CLASS_NAME + "TestCase_AddLink";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //If we need to authenticate/authorize, do it here
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Get the credentials
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestSteps);
            }

            try
            {
                Business.TestCaseManager testCaseManager = new Business.TestCaseManager();
                Dictionary<string, string> parameterDictionary = new Dictionary<string, string>();
                // A null parameter list is allowed and becomes an empty dictionary, so the link is
                // inserted with no parameter values.
                if (parameters != null)
                {
                    foreach (DataObjects.RemoteTestStepParameter testStepParameter in parameters)
                    {
                        // Names must be unique and not null. A second parameter with the same
                        // name, or a null name, makes Dictionary.Add throw ArgumentException. That
                        // happens before any ownership check or insert, so nothing is written.
                        parameterDictionary.Add(testStepParameter.Name, testStepParameter.Value);
                    }
                }
                //Make sure the test case belongs to the project
                DataModel.TestCase testCase = testCaseManager.RetrieveById(null, testCaseId, false);
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // The returned id is that of the new step holding the link, not of the linked test
                // case. The position is passed as given, with none of the ">= 1" mapping that
                // TestCase_AddStep applies.
                int testStepId = testCaseManager.InsertLink(userId, testCaseId, position, linkedTestCaseId, parameterDictionary);

                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return testStepId;
            }
            catch (System.Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves a list of test step from a test case
        /// </summary>
        /// <param name="credentials">The credentials of the user</param>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="testCaseId">The ID of the test case to retrieve</param>
        /// <returns>The list of test steps</returns>
        /// <exception cref="System.ServiceModel.FaultException{SoapServiceFault}">Thrown if a soap-related exception occurs</exception>
        /// <exception cref="System.Web.Services.Protocols.SoapException">Thrown if a web-related exceptionexception occurs</exception>
        public List<DataObjects.RemoteTestStep> TestCase_RetrieveSteps(
            DataObjects.RemoteCredentials credentials,
            int projectId,
            int testCaseId)
        {
            const string METHOD_NAME = STUB_CLASS_NAME + "TestCase_RetrieveSteps";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //If we need to authenticate/authorize, do it here
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Get the credentials
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.View))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Get reference to the business component
            Business.TestCaseManager testCaseManager = new Business.TestCaseManager();
            Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();

            try
            {
                //Get the template for the project and retrieve the active custom properties
                Business.TemplateManager templateManager = new Business.TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                // The definitions are loaded once, then applied to every step in the loop. This
                // avoids a lookup per step.
                List<DataModel.CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, DataModel.Artifact.ArtifactTypeEnum.TestStep, false, false, false);

                //Make sure the test case belongs to the project
                DataModel.TestCase testCase = testCaseManager.RetrieveById(null, testCaseId, false);
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the business component to get the results
                List<DataModel.TestStepView> dataItems = testCaseManager.RetrieveStepsForTestCase(testCaseId, false);

                //Convert back to the outside format
                List<DataObjects.RemoteTestStep> remoteDataItems = new List<DataObjects.RemoteTestStep>();
                foreach (DataModel.TestStepView testStepView in dataItems)
                {
                    DataObjects.RemoteTestStep remoteTestStep = new DataObjects.RemoteTestStep();
                    DataObjects.PopulationFunctions.PopulateTestStep(remoteTestStep, testStepView, projectId);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestStep, testStepView, customProperties);
                    remoteDataItems.Add(remoteTestStep);
                }

                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return remoteDataItems;
            }
            #region Exception Handling
            catch (System.Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                // Unlike the Add methods, this converts the exception into a service fault instead
                // of rethrowing it unchanged.
                throw ConvertExceptions(exception);
            }
            #endregion
        }

        /// <summary>
        /// Returns one step with its custom properties, or null when the id is not found.
        /// </summary>
        public DataObjects.RemoteTestStep TestCase_RetrieveStepById(
            DataObjects.RemoteCredentials credentials,
            int projectId,
            int testStepId)
        {
            const string METHOD_NAME = STUB_CLASS_NAME + "TestCase_RetrieveStepById";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //If we need to authenticate/authorize, do it here
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Get the credentials
            int userId = credentials.UserId;
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.View))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Get reference to the business component
            Business.TestCaseManager testCaseManager = new Business.TestCaseManager();
            Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();

            try
            {
                //Get the template for the project
                Business.TemplateManager templateManager = new Business.TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Call the business component to get the item
                DataModel.TestStepView testStepView = testCaseManager.RetrieveStepById2(null, testStepId, false);
                // An unknown step id returns null rather than a fault. That happens before the
                // project check, so callers cannot tell a missing step apart from one they may not
                // see.
                if (testStepView == null)
                {
                    return null;
                }

                //Get the custom properties
                DataModel.ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testStepId, DataModel.Artifact.ArtifactTypeEnum.TestStep, true);

                //Get the parent test case
                DataModel.TestCase testCase = testCaseManager.RetrieveById(null, testStepView.TestCaseId, false);
                // Ownership is decided through the parent test case, because the step view is
                // matched to the project only by its TestCaseId.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert back to the outside format
                DataObjects.RemoteTestStep remoteTestStep = new DataObjects.RemoteTestStep();
                DataObjects.PopulationFunctions.PopulateTestStep(remoteTestStep, testStepView, projectId);
                // A step may have no custom property record. In that case its custom fields stay
                // at their defaults.
                if (artifactCustomProperty != null)
                {
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestStep, artifactCustomProperty);
                }

                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return remoteTestStep;
            }
            #region Exception Handling
            catch (System.Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
            #endregion
        }

        /// <summary>
        /// Updates a test step
        /// </summary>
        /// <param name="credentials">The credentials of the user</param>
        /// <param name="remoteTestStep">A test step</param>
        /// <exception cref="System.ServiceModel.FaultException{SoapServiceFault}">Thrown if a soap-related exception occurs</exception>
        /// <exception cref="System.Web.Services.Protocols.SoapException">Thrown if a web-related exceptionexception occurs</exception>
        public void TestCase_UpdateStep(
            DataObjects.RemoteCredentials credentials,
            DataObjects.RemoteTestStep remoteTestStep)
        {
            const string METHOD_NAME = STUB_CLASS_NAME + "TestCase_UpdateStep";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the test step ID PK is set
            if (!remoteTestStep.TestStepId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestStepIdMissing);
            }

            //If we need to authenticate/authorize, do it here
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Get the credentials
            int userId = credentials.UserId;
            // As in TestCase_AddStep, the project id comes from the step object and drives both
            // the permission checks and the ownership check.
            int projectId = remoteTestStep.ProjectId;
            if (!IsAuthorized(credentials, projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.Modify))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                //Get the project template
                Business.TemplateManager templateManager = new Business.TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Call the business component
                Business.TestCaseManager testCaseManager = new Business.TestCaseManager();
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();

                // This loads the stored step so that only fields mapped by UpdateTestStepData
                // change. Other columns keep their stored values.
                DataModel.TestStep testStep = testCaseManager.RetrieveStepById(null, remoteTestStep.TestStepId.Value, false);
                DataModel.ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestStep.TestStepId.Value, DataModel.Artifact.ArtifactTypeEnum.TestStep, true);

                //Make sure the test step belongs to the project
                if (testStep.TestCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Update the base test step
                DataObjects.UpdateFunctions.UpdateTestStepData(testStep, remoteTestStep);

                //Now update any custom properties
                DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestStep, testStep.TestCase.ProjectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, templateId);

                //Now update the data items. A stale step raises OptimisticConcurrencyException here, before any
                //custom property value is saved
                testCaseManager.UpdateStep(testStep, userId);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                //Convert and re-throw
                Common.Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region Test Case Statuses

        /// <summary>
        /// Statuses are not scoped to a project, so only authentication is required here.
        /// </summary>
        public List<DataObjects.RemoteTestCaseStatus> TestCase_RetrieveStatuses(
            DataObjects.RemoteCredentials credentials)
        {
            const string METHOD_NAME = STUB_CLASS_NAME + "TestCase_RetrieveStatuses";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //If we need to authenticate/authorize, do it here
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Get the credentials
            int userId = credentials.UserId;

            //Get reference to the business component
            Business.TestCaseManager testCaseManager = new Business.TestCaseManager();

            try
            {
                //Call the business component to get the results
                List<DataModel.TestCaseStatus> dataItems = testCaseManager.RetrieveStatuses();

                //Convert back to the outside format
                List<DataObjects.RemoteTestCaseStatus> remoteDataItems = new List<DataObjects.RemoteTestCaseStatus>();
                // Each status is copied into a new remote object, keeping the order the business
                // layer returns.
                foreach (DataModel.TestCaseStatus dataProjectGroup in dataItems)
                {
                    DataObjects.RemoteTestCaseStatus remoteTestCaseStatus = new DataObjects.RemoteTestCaseStatus();
                    DataObjects.PopulationFunctions.PopulateTestCaseStatus(remoteTestCaseStatus, dataProjectGroup);
                    remoteDataItems.Add(remoteTestCaseStatus);
                }

                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return remoteDataItems;
            }
            #region Exception Handling
            catch (System.Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
            #endregion
        }

        /// <summary>
        /// Priorities belong to a template rather than a project. Access is therefore checked
        /// through template membership, not project permissions.
        /// </summary>
        public List<DataObjects.RemoteTestCasePriority> TestCase_RetrievePriorities(
            DataObjects.RemoteCredentials credentials,
            int projectTemplateId)
        {
            const string METHOD_NAME = STUB_CLASS_NAME + "TestCase_RetrievePriorities";
            Common.Logger.LogEnteringEvent(METHOD_NAME);

            //If we need to authenticate/authorize, do it here
            if (!IsAuthenticated(credentials))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // Get the credentials
            int userId = credentials.UserId;

            //Check the authorization
            Business.TemplateManager templateManager = new Business.TemplateManager();
            // This single check replaces the two project-level checks the other methods use.
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Get reference to the business component
            Business.TestCaseManager testCaseManager = new Business.TestCaseManager();

            try
            {
                //Call the business component to get the results
                List<DataModel.TestCasePriority> dataItems = testCaseManager.TestCasePriority_Retrieve(projectTemplateId, true);

                //Convert back to the outside format
                List<DataObjects.RemoteTestCasePriority> remoteDataItems = new List<DataObjects.RemoteTestCasePriority>();
                foreach (DataModel.TestCasePriority dataProjectGroup in dataItems)
                {
                    DataObjects.RemoteTestCasePriority remoteTestCasePriority = new DataObjects.RemoteTestCasePriority();
                    DataObjects.PopulationFunctions.PopulateTestCasePriority(remoteTestCasePriority, dataProjectGroup);
                    remoteDataItems.Add(remoteTestCasePriority);
                }

                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                return remoteDataItems;
            }
            #region Exception Handling
            catch (System.Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
            #endregion
        }
        #endregion

        #region Test Case Comments

        /// <summary>
        /// Retrieves a list of comments associated with the test case
        /// </summary>
        /// <param name="projectId">The id of the current project</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <returns>The list of comments</returns>
        /// <exception cref="System.ServiceModel.FaultException{SoapServiceFault}">Thrown if a soap-related exception occurs</exception>
        /// <exception cref="System.Web.Services.Protocols.SoapException">Thrown if a web-related exceptionexception occurs</exception>
        public List<DataObjects.RemoteComment> TestCase_RetrieveComments(
            DataObjects.RemoteCredentials credentials,
            int projectId,
            int testCaseId)
        {
            //Call common method
            List<DataObjects.RemoteComment> remoteComments = new List<DataObjects.RemoteComment>();
            // Ids of zero or below skip the lookup and return an empty list, without
            // authentication or any fault.
            if (testCaseId > 0)
            {
                // Authentication and authorization are done inside the shared comment routine for
                // the test case artifact type.
                remoteComments = CommentRetrieve(credentials, projectId, testCaseId, DataModel.Artifact.ArtifactTypeEnum.TestCase);
            }
            return remoteComments;
        }

        /// <summary>
        /// Creates a new test-case comment
        /// </summary>
        /// <param name="credentials">The credentials of the user</param>
        /// <param name="remoteComment">The new comment</param>
        /// <returns>The new comment that was created</returns>
        /// <exception cref="System.ServiceModel.FaultException{SoapServiceFault}">Thrown if a soap-related exception occurs</exception>
        /// <exception cref="System.Web.Services.Protocols.SoapException">Thrown if a web-related exceptionexception occurs</exception>
        public DataObjects.RemoteComment TestCase_CreateComment(
            DataObjects.RemoteCredentials credentials,
            int projectId,
            DataObjects.RemoteComment remoteComment)
        {
            //Call common method
            return CreateComment(credentials, projectId, remoteComment, DataModel.Artifact.ArtifactTypeEnum.TestCase);
        }
        #endregion
    }
}
