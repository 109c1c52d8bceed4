using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using RC = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Retrieves a list of test cases in a particular project and folder by the specified parameters
        /// </summary>
        /// <param name="credentials">The credentials to login with</param>
        /// <param name="projectId">The id of the project we're getting data from</param>
        /// <param name="testCaseFolderId">The id of the folder we want to return the test cases from</param>
        /// <param name="remoteFilters">The list of filters to apply to the returned set</param>
        /// <param name="remoteSort">The sorting field/direction</param>
        /// <param name="startingRow">The top-most row to return in the set</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="releaseId">The Id of the release to use for rollup of test cases (optional)</param>
        /// <returns>A list of test case data objects</returns>
        /// <remarks>Also provides the ability to return test cases associated with a release</remarks>
        public List<RC.RemoteTestCase> TestCase_RetrieveByFolder(RC.RemoteCredentials credentials, int projectId, int? testCaseFolderId, List<RC.RemoteFilter> remoteFilters, RC.RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId)
        {
            //Write to the event log that we've entered the function
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByFolder");

            //First we need to validate that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the UserId
                int userId = credentials.UserId;

                //Next we verify that the user is even associated with the passed in projectId
                if (!IsAuthorized(credentials, projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByFolder");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
                else
                {
                    //Now we check if they are authorized for this feature
                    if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByFolder");
                        Logger.Flush();
                        throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                    }
                    else
                    {
                        //Get the current project template
                        TemplateManager templateManager = new TemplateManager();
                        // The custom property definitions belong to the project template, not the
                        // project itself, so the template id has to be resolved before any
                        // definitions can be read.
                        int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                        //Populate the various filter parameters
                        Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                        // Both managers are created per call and hold no state between requests,
                        // so calls to this service never share them.
                        TestCaseManager testCaseManager = new TestCaseManager();
                        CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                        //Get the custom properties that are available for this project
                        List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase);

                        // An empty list, never null, is returned when no case matches the folder,
                        // release or filters.
                        List<RemoteTestCase>  remoteTestCases = new List<RemoteTestCase>();

                        //Depending on whether we've been passed a release id or not, we call different business functions to get the cases
                        if (releaseId.HasValue)
                        {
                            //This function includes support for child rollup on the system folder
                            List<TestCaseReleaseView> testCases = testCaseManager.RetrieveByReleaseId(projectId, releaseId.Value, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, testCaseFolderId, false, true);
                            //Next need to populate the remote test cases
                            foreach (TestCaseReleaseView testCase in testCases)
                            {
                                //Create the web service remote version
                                RemoteTestCase remoteTestCase = new RemoteTestCase();
                                // Cases come back already paged and sorted by the business layer,
                                // so this loop only maps them and must not re-sort or trim the
                                // list. The sort is read from remoteSort.PropertyName with no null
                                // check, so a call without a sort object fails before any case is
                                // read.
                                PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                                //Now need to populate the custom properties
                                PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                                // Adding after population keeps the output order the same as the
                                // order the business layer returned, which is the order remoteSort
                                // asked for.
                                remoteTestCases.Add(remoteTestCase);
                            }
                        }
                        else
                        {
                            //This function includes support for child rollup on the system folder
                            List<TestCaseView> testCases = testCaseManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, testCaseFolderId, false, true);
                            //Next need to populate the remote test cases
                            foreach (TestCaseView testCase in testCases)
                            {
                                //Create the web service remote version
                                RemoteTestCase remoteTestCase = new RemoteTestCase();
                                // Same mapping as the release branch but from TestCaseView, so the
                                // release-specific fields are absent on this path. Both branches
                                // pass 0 and the folder id in the same argument positions, so the
                                // two result shapes line up with each other.
                                PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                                //Now need to populate the custom properties
                                PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                                remoteTestCases.Add(remoteTestCase);
                            }
                        }
                        // The exit is logged and flushed on every path, including each fault throw
                        // above, so entering and exiting entries stay paired in the log.
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByFolder");
                        Logger.Flush();
                        return remoteTestCases;
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the test case with the specified id
        /// </summary>
        /// <param name="credentials">The credentials to login with</param>
        /// <param name="projectId">The id of the project the test case belongs to</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <returns>The corresponding remote test cases</returns>
        public RemoteTestCase TestCase_RetrieveById(RemoteCredentials credentials, int projectId, int testCaseId)
        {
            //Write to the event log that we've entered the function
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveById");

            //First we need to validate that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the UserId
                int userId = credentials.UserId;

                //Next we verify that the user is even associated with the passed in projectId
                if (!IsAuthorized(credentials, projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveById");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
                else
                {
                    //Now we check if they are authorized for this feature
                    if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveById");
                        Logger.Flush();
                        throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                    }
                    else
                    {
                        TestCaseManager testCaseManager = new TestCaseManager();
                        CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                        try
                        {
                            //Get the ProjectTemplateId so that we can get the custom properties
                            //Get the current project template
                            TemplateManager templateManager = new TemplateManager();
                            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                            // The test case is loaded with the caller's projectId, yet its
                            // ProjectId is still compared below. That comparison is what turns a
                            // case from another project into an ItemNotBelongToProject fault
                            // instead of returning its data.
                            TestCaseView testCase = testCaseManager.RetrieveById(projectId, testCaseId);
                            ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testCaseId, Artifact.ArtifactTypeEnum.TestCase, true);

                            //Verify the project
                            if (testCase.ProjectId != projectId)
                            {
                                // This fault is thrown inside the try, but only
                                // ArtifactNotExistsException is caught here, so it passes straight
                                // out to the caller. The exit event is not logged on this path.
                                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                            }

                            RemoteTestCase remoteTestCase = new RemoteTestCase();
                            PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                            //Now need to populate the custom properties
                            if (artifactCustomProperty != null)
                            {
                                // A case with no custom property row is still returned; its custom
                                // property fields are just left unset.
                                PopulationFunctions.PopulateCustomProperties(remoteTestCase, artifactCustomProperty);
                            }

                            //Also populate the test steps for the test case if the user has permissions (but not the attachments which are only retrieved individually).
                            if (IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.View))
                            {
                                //Get the test steps for the test case
                                List<TestStepView> testSteps = testCaseManager.RetrieveStepsForTestCase(testCaseId);
                                // TestSteps is created only when the step permission holds. A
                                // caller without view rights on test steps gets a null TestSteps,
                                // while a case that has no steps gets an empty list, so clients
                                // can tell the two apart.
                                remoteTestCase.TestSteps = new List<RemoteTestStep>();

                                //Get the custom properties that are available for this project
                                List<CustomProperty> customPropertiesTestSteps = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestStep);

                                // Steps are mapped in the order RetrieveStepsForTestCase returns
                                // them. Attachments are left out on purpose and must be fetched
                                // one by one.
                                foreach (TestStepView testStep in testSteps)
                                {
                                    RemoteTestStep remoteTestStep = new RemoteTestStep();
                                    PopulationFunctions.PopulateTestStep(remoteTestStep, testStep, testCase.ProjectId);
                                    PopulationFunctions.PopulateCustomProperties(remoteTestStep, testStep, customPropertiesTestSteps);
                                    remoteTestCase.TestSteps.Add(remoteTestStep);
                                }
                            }
                            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveById");
                            Logger.Flush();
                            return remoteTestCase;
                        }
                        catch (ArtifactNotExistsException)
                        {
                            Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveById", "Unable to locate requested test case");
                            Logger.Flush();
                            // A missing test case comes back as null, not as a fault, so callers
                            // have to check for null.
                            return null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a specific test case folder by id
        /// </summary>
        /// <param name="credentials">The credentials to login with</param>
        /// <param name="projectId">The id of the project the test case belongs to</param>
        /// <param name="testCaseFolderId">The id of the test case folder</param>
        /// <returns>The corresponding remote test case folder</returns>
        public RemoteTestCaseFolder TestCase_RetrieveFolderById(RemoteCredentials credentials, int projectId, int testCaseFolderId)
        {
            //Write to the event log that we've entered the function
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolderById");

            //First we need to validate that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolderById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the UserId
                int userId = credentials.UserId;

                //Next we verify that the user is even associated with the passed in projectId
                if (!IsAuthorized(credentials, projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolderById");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
                else
                {
                    //Now we check if they are authorized for this feature
                    if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolderById");
                        Logger.Flush();
                        throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                    }
                    else
                    {
                        TestCaseManager testCaseManager = new TestCaseManager();
                        try
                        {
                            //First retrieve the actual folder
                            TestCaseFolder folder = testCaseManager.TestCaseFolder_GetById(testCaseFolderId);
                            // An unknown folder id yields null with no fault. This early return
                            // skips the exit log and flush.
                            if (folder == null)
                            {
                                return null;
                            }

                            //Verify the project
                            if (folder.ProjectId != projectId)
                            {
                                // A folder that exists but lives in another project is refused
                                // instead of being returned.
                                throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                            }

                            RemoteTestCaseFolder remoteTestCaseFolder = new RemoteTestCaseFolder();
                            PopulationFunctions.PopulateTestCaseFolder(remoteTestCaseFolder, folder);
                            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolderById");
                            Logger.Flush();
                            return remoteTestCaseFolder;
                        }
                        catch (Exception exception)
                        {
                            // Every failure, including the ItemNotBelongToProject fault thrown
                            // just above, is logged as an error and passed through
                            // ConvertExceptions.
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveFolderById", exception);
                            throw ConvertExceptions(exception);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a list of test cases in a test set
        /// </summary>
        /// <param name="credentials">The credentials to login with</param>
        /// <param name="projectId">The id of the project the test set belongs to</param>
        /// <param name="testSetId">The id of the test set</param>
        /// <returns>The list of test cases</returns>
        public List<RemoteTestCase> TestCase_RetrieveByTestSetId(RemoteCredentials credentials, int projectId, int testSetId)
        {
            //Write to the event log that we've entered the function
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByTestSetId");

            //First we need to validate that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the UserId
                int userId = credentials.UserId;

                //Next we verify that the user is even associated with the passed in projectId
                if (!IsAuthorized(credentials, projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByTestSetId");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
                else
                {
                    //Now we check if they are authorized for this feature
                    if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByTestSetId");
                        Logger.Flush();
                        throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                    }
                    else
                    {
                        TestSetManager testSetManager = new TestSetManager();
                        CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                        try
                        {
                            //Get the current project template
                            TemplateManager templateManager = new TemplateManager();
                            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                            // Only test case view permission is checked. Access to the test set
                            // itself is limited only by the projectId passed to
                            // RetrieveTestCases3.
                            List<TestSetTestCaseView> testCases = testSetManager.RetrieveTestCases3(projectId, testSetId);
                            //Get the custom properties that are available for this project
                            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase);

                            List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
                            foreach (TestSetTestCaseView testCase in testCases)
                            {
                                RemoteTestCase remoteTestCase = new RemoteTestCase();
                                // The case is added to the list before it is populated, so the
                                // list holds the same object that is filled in afterwards.
                                remoteTestCases.Add(remoteTestCase);
                                PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);

                                //Populate the custom properties
                                PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                            }
                            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByTestSetId");
                            Logger.Flush();
                            return remoteTestCases;
                        }
                        catch (ArtifactNotExistsException)
                        {
                            Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveByTestSetId", "Unable to locate requested test case");
                            Logger.Flush();
                            // A missing test set or case gives null rather than an empty list, so
                            // callers must handle both.
                            return null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a list of test case parameters (definitions)
        /// </summary>
        /// <param name="credentials">The credentials to login with</param>
        /// <param name="projectId">The id of the project the test case belongs to</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <returns>The list of test case parameter data items</returns>
        public List<RemoteTestCaseParameter> TestCase_RetrieveParameters(RemoteCredentials credentials, int projectId, int testCaseId)
        {
            //Write to the event log that we've entered the function
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveParameters");

            //First we need to validate that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveParameters");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the UserId
                int userId = credentials.UserId;

                //Next we verify that the user is even associated with the passed in projectId
                if (!IsAuthorized(credentials, projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveParameters");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
                else
                {
                    //Now we check if they are authorized for this feature
                    if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveParameters");
                        Logger.Flush();
                        throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                    }
                    else
                    {
                        TestCaseManager testCaseManager = new TestCaseManager();
                        try
                        {
                            //First verify that this test case belongs to the project
                            if (testCaseManager.RetrieveById(projectId, testCaseId).ProjectId != projectId)
                            {
                                // A case from another project is reported as an authorization
                                // violation, not as ItemNotBelongToProject, so it looks the same
                                // as lacking the permission.
                                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                            }

                            //Get the list of parameters
                            List<TestCaseParameter> parameters = testCaseManager.RetrieveParameters(testCaseId);
                            List<RemoteTestCaseParameter> results = new List<RemoteTestCaseParameter>();

                            foreach (TestCaseParameter param in parameters)
                            {
                                //Populate the remote entity
                                RemoteTestCaseParameter result = new RemoteTestCaseParameter();
                                result.TestCaseParameterId = param.TestCaseParameterId;
                                result.TestCaseId = param.TestCaseId;
                                result.Name = param.Name;
                                // An empty default value is sent as null, so clients only ever see
                                // either null or a non-empty string.
                                result.DefaultValue = (String.IsNullOrEmpty(param.DefaultValue)) ? null : param.DefaultValue;
                                results.Add(result);
                            }

                            // The success path returns without logging the exit event or flushing
                            // the log.
                            return results;
                        }
                        catch (ArtifactNotExistsException exception)
                        {
                            Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveParameters", exception.Message);
                            // A missing test case becomes a converted fault here and is logged
                            // only as a warning, not as an error. That differs from
                            // TestCase_RetrieveById, which returns null for a missing case.
                            throw ConvertExceptions(exception);
                        }
                        catch (Exception exception)
                        {
                            // The CreateFault results thrown inside the try also land in this
                            // catch and are converted again.
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveParameters", exception);
                            throw ConvertExceptions(exception);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a list of test step parameter values for the specified step
        /// </summary>
        /// <param name="credentials">The credentials to login with</param>
        /// <param name="projectId">The id of the project the test case belongs to</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="testStepId">The id of the test step</param>
        /// <returns>The list of test case step parameter data items</returns>
        public List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(RemoteCredentials credentials, int projectId, int testCaseId, int testStepId)
        {
            //Write to the event log that we've entered the function
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveStepParameters");

            //First we need to validate that we are authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveStepParameters");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            else
            {
                //Get the UserId
                int userId = credentials.UserId;

                //Next we verify that the user is even associated with the passed in projectId
                if (!IsAuthorized(credentials, projectId))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveStepParameters");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
                else
                {
                    //Now we check if they are authorized for this feature
                    if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveStepParameters");
                        Logger.Flush();
                        throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                    }
                    else
                    {
                        TestCaseManager testCaseManager = new TestCaseManager();
                        try
                        {
                            //First verify that this test case belongs to the project
                            TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                            if (testCase.ProjectId != projectId)
                            {
                                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                            }

                            //Verify that the test step belongs to the test case
                            if (testCase.TestSteps.FirstOrDefault(s => s.TestStepId == testStepId) == null)
                            {
                                // A step id taken from a different test case is refused here.
                                // Without this check, parameter values could be read for any step
                                // by pairing its id with a case the caller is allowed to see.
                                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                            }

                            // Values are read by step id alone, which is only safe because of the
                            // ownership check just above.
                            List<TestStepParameter> parameters = testCaseManager.RetrieveParameterValues(testStepId);
                            List<RemoteTestStepParameter> results = new List<RemoteTestStepParameter>();
                            foreach (TestStepParameter param in parameters)
                            {
                                //Populate the remote entity
                                RemoteTestStepParameter result = new RemoteTestStepParameter();
                                // Only the name and value are copied. Null values pass through
                                // unchanged, unlike test case parameter defaults, which turn empty
                                // into null.
                                result.Name = param.Name;
                                result.Value = param.Value;
                                results.Add(result);
                            }

                            return results;
                        }
                        catch (ArtifactNotExistsException exception)
                        {
                            Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveStepParameters", exception.Message);
                            throw ConvertExceptions(exception);
                        }
                        catch (Exception exception)
                        {
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestCase_RetrieveStepParameters", exception);
                            throw ConvertExceptions(exception);
                        }
                    }
                }
            }
        }
    }
}
