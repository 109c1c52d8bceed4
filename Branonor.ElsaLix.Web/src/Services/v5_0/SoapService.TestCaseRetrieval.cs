using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Resources;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService
    {
        /// <summary>
        /// Retrieves the test case folders under a particular parent folder (optionally for a release)
        /// </summary>
        /// <param name="parentTestCaseFolderId">The (optional) id of the parent folder to return folders for</param>
        /// <param name="releaseId">The (optional) id of the release</param>
        /// <returns>The list of assocated folders</returns>
        public List<Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteTestCaseFolder> TestCase_RetrieveFoldersByParent(int? parentTestCaseFolderId, int? releaseId)
        {
            // The fully qualified name tags every entry, exit, warning and error log line for this
            // call.
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveFoldersByParent";

            // Entry is logged before any check, so that calls which are refused also show up in
            // the log.
            Logger.LogEnteringEvent(METHOD_NAME);

            //Next make sure we're logged in
            if (!this.IsAuthenticated)
            {
                // Each refusal logs the exit and flushes before throwing, so that entry and exit
                // log lines stay paired.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            // The checks run in a fixed order: signed in, then connected to a project, then view
            // rights. The first check that fails decides the fault.
            int? userId = this.AuthenticatedUserId;

            //Next make sure we're connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Make sure we have permissions to view test cases
            int projectId = this.AuthorizedProject;
            // A missing permission set and a missing TestCase/View row both end in the same
            // AuthorizationViolation fault. The null test must stay first so the lookup is never
            // called on a null collection.
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            // The manager is created outside the try block, so only the data access below is
            // covered by the exception handling.
            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                List<RemoteTestCaseFolder> testCaseFolders = new List<RemoteTestCaseFolder>();
                // With a release, the folder view for that release is used. Without one, the plain
                // folder rows are used. Both are mapped to the same remote type.
                if (releaseId.HasValue)
                {
                    // A null parentTestCaseFolderId is passed on to the manager as is, so the
                    // caller can ask for the folders under that null parent.
                    List<TestCaseFolderReleaseView> testCaseFolders2 = testCaseManager.TestCaseFolder_GetByParentIdForRelease(projectId, parentTestCaseFolderId, releaseId.Value);
                    foreach (TestCaseFolderReleaseView testCaseFolder in testCaseFolders2)
                    {
                        RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                        PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);
                        testCaseFolders.Add(remoteTestCaseFolder);
                    }
                }
                else
                {
                    List<TestCaseFolder> testCaseFolders2 = testCaseManager.TestCaseFolder_GetByParentId(projectId, parentTestCaseFolderId);
                    foreach (TestCaseFolder testCaseFolder in testCaseFolders2)
                    {
                        RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                        PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);
                        testCaseFolders.Add(remoteTestCaseFolder);
                    }
                }

                // Every successful return logs the exit and flushes, the same as the refusal paths
                // do.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return testCaseFolders;
            }
            catch (Exception ex)
            {
                //Log and convert exceptions
                Logger.LogErrorEvent(METHOD_NAME, ex);
                // ConvertExceptions builds the fault that is thrown, so the caller gets a service
                // fault instead of the raw exception.
                throw ConvertExceptions(ex);
            }
        }

        /// <summary>
        /// Retrieves test cases in a particular folder in the system
        /// </summary>
        /// <param name="testCaseFolderId">The (optional) id of the folder to return test cases for</param>
        /// <returns>The list of assocated test cases</returns>
        /// <exception cref="System.ServiceModel.FaultException">Thrown for the various error conditions</exception>
        public List<RemoteTestCase> TestCase_RetrieveByFolder(int? testCaseFolderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveByFolder";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Next make sure we're logged in
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int? userId = this.AuthenticatedUserId;

            //Next make sure we're connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Make sure we have permissions to view test cases
            int projectId = this.AuthorizedProject;
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            //Get the template of the project
            TemplateManager templateManager = new TemplateManager();
            // The template, not the project, owns the custom property definitions. The template id
            // is needed to load the definitions that map the custom fields below.
            int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Populate the filters (if needed)
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are loaded once for the whole page and shared by every row, not
            // looked up per test case.
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

            List<RemoteTestCase> testCases = new List<RemoteTestCase>();

            // With a release the release view of each test case is used, so values such as
            // execution status are the ones for that release. Without a release the plain test
            // case view is used.
            if (releaseId.HasValue)
            {
                // Paging is done by the manager. startingRow and numberOfRows go through
                // unchanged, together with the sort property and direction from remoteSort.
                List<TestCaseReleaseView> testCases2 = testCaseManager.RetrieveByReleaseId(projectId, releaseId.Value, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, testCaseFolderId, false, true);
                foreach (TestCaseReleaseView testCase2 in testCases2)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase2);

                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase2, customProperties);

                    testCases.Add(remoteTestCase);
                }
            }
            else
            {
                // The same arguments are used as in the release branch, apart from the release id.
                // Both branches should stay in step when either call changes.
                List<TestCaseView> testCases2 = testCaseManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, testCaseFolderId, false, true);
                foreach (TestCaseView testCase2 in testCases2)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase2);

                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase2, customProperties);

                    testCases.Add(remoteTestCase);
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return testCases;
        }

        /// <summary>
        /// Returns a specific test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case to retrieve</param>
        /// <returns>The object containing the test case object</returns>
        public RemoteTestCase TestCase_RetrieveById(int testCaseId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Next make sure we're logged in
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int? userId = this.AuthenticatedUserId;

            //Next make sure we're connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Make sure we have permissions to view test cases
            int projectId = this.AuthorizedProject;
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                TestCaseView testCase = testCaseManager.RetrieveById(projectId, testCaseId);
                ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testCaseId, Artifact.ArtifactTypeEnum.TestCase, true);

                //Validate mapping
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Create the object
                RemoteTestCase remoteTestCase = new RemoteTestCase();
                PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);

                //Populate the custom properties
				if (artifactCustomProperties != null)
				{
					PopulationFunctions.PopulateCustomProperties(remoteTestCase, artifactCustomProperties);
				}

                //See if we have test steps and permissions to view
                if (this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)Permission.PermissionEnum.View) != null)
                {
                    //Get the custom property defs for a step
                    List<CustomProperty> customPropertyDefsTestSteps = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestStep, false, false, false);

                    //Return the test steps (see if any custom properties for them)
                    List<TestStepView> testSteps = testCaseManager.RetrieveStepsForTestCase(testCaseId, false);
                    // The list is created even when the case has no steps, so a permitted caller
                    // gets an empty list rather than no list.
                    remoteTestCase.TestSteps = new List<RemoteTestStep>();
                    foreach (TestStepView testStep in testSteps)
                    {
                        RemoteTestStep remoteTestStep = new RemoteTestStep();
                        // The case's own ProjectId is passed; the mapping check above has already
                        // made it equal to projectId.
                        PopulationFunctions.PopulateTestStep(remoteTestStep, testStep, testCase.ProjectId);
                        PopulationFunctions.PopulateCustomProperties(remoteTestStep, testStep, customPropertyDefsTestSteps);
                        remoteTestCase.TestSteps.Add(remoteTestStep);
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestCase;
            }
            catch (ArtifactNotExistsException)
            {
                //Log the missing item
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Returns a specific test case folder
        /// </summary>
        /// <param name="testCaseFolderId">The id of the test case folder to retrieve</param>
        /// <returns>The object containing the test case folder object</returns>
        public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteTestCaseFolder TestCase_RetrieveFolderById(int testCaseFolderId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveFolderById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Next make sure we're logged in
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int? userId = this.AuthenticatedUserId;

            //Next make sure we're connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Make sure we have permissions to view test cases
            int projectId = this.AuthorizedProject;
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(testCaseFolderId);
                // An unknown folder id gives null instead of a fault, the same as
                // TestCase_RetrieveById does for an unknown case.
                if (testCaseFolder == null)
                {
                    return null;
                }

                //Validate mapping
                if (testCaseFolder.ProjectId != projectId)
                {
                    // The fault thrown here is also caught by the general handler below, which
                    // logs it and passes it through ConvertExceptions.
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }
                Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteTestCaseFolder remoteTestCaseFolder = new Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteTestCaseFolder();
                PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, testCaseFolder);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestCaseFolder;
            }
            catch (Exception exception)
            {
                //Log and convert exceptions
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // This also catches the ItemNotBelongToProject fault thrown above and passes it
                // through ConvertExceptions.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves test cases in a particular test set. This only retrieves the info on the test cases, not any of the
        /// historical information about when they've been executed.
        /// It does not take filters or pagination since the number of items per test set should be small
        /// </summary>
        /// <param name="testSetId">The test set to retrieve key test case fields for</param>
        /// <returns>The list of assocated test cases</returns>
        /// <exception cref="System.ServiceModel.FaultException">Thrown for the various error conditions</exception>
        public List<RemoteTestCase> TestCase_RetrieveByTestSetId(int testSetId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveByTestSetId";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Next make sure we're logged in
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int? userId = this.AuthenticatedUserId;

            //Next make sure we're connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Make sure we have permissions to view test cases
            int projectId = this.AuthorizedProject;
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            TestSetManager testSetManager = new TestSetManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                // Only the key test case fields are read here; no execution history is included.
                List<TestSetTestCaseView> testCases2 = testSetManager.RetrieveTestCases3(projectId, testSetId, null, false);
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

                List<RemoteTestCase> testCases = new List<RemoteTestCase>();
                foreach (TestSetTestCaseView testCase2 in testCases2)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    // The object is added before it is filled in. This is harmless because the
                    // list holds the same reference that is populated next.
                    testCases.Add(remoteTestCase);
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase2);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase2, customProperties);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return testCases;
            }
            catch (ArtifactNotExistsException)
            {
                //Log the missing item
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test case");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Retrieves test case parameters in a particular test case. Does not take filters or pagination
        /// since the number of items per test case should be small (a dozen or so)
        /// </summary>
        /// <param name="testCaseId">The test case to retrieve parameters for</param>
        /// <returns>The list of assocated parameters</returns>
        /// <exception cref="System.ServiceModel.FaultException">Thrown for the various error conditions</exception>
        public List<RemoteTestCaseParameter> TestCase_RetrieveParameters(int testCaseId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveParameters";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Next make sure we're logged in
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int? userId = this.AuthenticatedUserId;

            //Next make sure we're connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Make sure we have permissions to view test cases
            int projectId = this.AuthorizedProject;
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                //Make sure that it belongs to the project
                TestCaseView testCase = testCaseManager.RetrieveById(projectId, testCaseId);
                // A case from another project is answered with the same fault as missing view
                // rights. The parameters are only read after this check passes.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
                }

                // Parameters are read only for the requested case; the two flags are passed as
                // false.
                List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testCaseId, false, false);
                List<RemoteTestCaseParameter> remoteTestCaseParameters = new List<RemoteTestCaseParameter>();

                foreach (TestCaseParameter testCaseParameter in testCaseParameters)
                {
                    RemoteTestCaseParameter remoteTestCaseParameter = new RemoteTestCaseParameter();
                    remoteTestCaseParameter.TestCaseParameterId = testCaseParameter.TestCaseParameterId;
                    remoteTestCaseParameter.TestCaseId = testCaseParameter.TestCaseId;
                    remoteTestCaseParameter.Name = testCaseParameter.Name;
                    // An empty default value is sent as null, so clients see a single form for "no
                    // default" instead of both "" and null.
                    remoteTestCaseParameter.DefaultValue = string.IsNullOrEmpty(testCaseParameter.DefaultValue) ? null : testCaseParameter.DefaultValue;
                    remoteTestCaseParameters.Add(remoteTestCaseParameter);
                }

                return remoteTestCaseParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log and convert exceptions
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log and convert exceptions
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the step parameter values for a specific test case/step combo. Does not take filters or pagination
        /// since the number of items should be small (a dozen or so)
        /// </summary>
        /// <param name="testCaseId">The test case to retrieve parameters for</param>
        /// <param name="testStepId">The test step to retrieve parameters for</param>
        /// <returns>The list of parameter values</returns>
        /// <exception cref="System.ServiceModel.FaultException">Thrown for the various error conditions</exception>
        public List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(int testCaseId, int testStepId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestCase_RetrieveStepParameters";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Next make sure we're logged in
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int? userId = this.AuthenticatedUserId;

            //Next make sure we're connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            //Make sure we have permissions to view test cases
            int projectId = this.AuthorizedProject;
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            TestCaseManager testCaseManager = new TestCaseManager();

            try
            {
                //Make sure that the test step and test case belong to the project
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                // A test case from another project is reported as AuthorizationViolation here, not
                // ItemNotBelongToProject as in TestCase_RetrieveById.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
                }
                //Get the parameters
                if (testCase.TestSteps.FirstOrDefault(s => s.TestStepId == testStepId) == null)
                {
                    throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
                }
                // Values are read by step id alone, which is why the step was first checked to
                // belong to the case.
                List<TestStepParameter> testStepParameters = testCaseManager.RetrieveParameterValues(testStepId);
                List<RemoteTestStepParameter> remoteTestStepParameters = new List<RemoteTestStepParameter>();

                foreach (TestStepParameter testStepParameter in testStepParameters)
                {
                    RemoteTestStepParameter remoteTestStepParameter = new RemoteTestStepParameter();
                    remoteTestStepParameter.Name = testStepParameter.Name;
                    remoteTestStepParameter.Value = testStepParameter.Value;
                    remoteTestStepParameters.Add(remoteTestStepParameter);
                }

                return remoteTestStepParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log and convert exceptions
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log and convert exceptions
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
