using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Services.Description;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;
using Resources;
using System.IdentityModel.Tokens;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Implements the Import/Export web service interface
    /// </summary>
    /// <remarks>
    /// Inherits from the ServiceBase class so that all the basic helper functions are available
    /// </remarks>
    public partial class ImportExport : ServiceBase, IImportExport
    {

        /// <summary>
        /// Retrieves a set of test cases filtered to a specific project test set id
        /// </summary>
        /// <param name="testSetId">the id of the test set</param>
        /// <returns>A filtered list of test cases</returns>
        public List<RemoteTestCase> TestCase_RetrieveByTestSetId(int testSetId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveByTestSetId");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.SessionNotAuthenticated, Messages.Services_SessionNotAuthenticated);
            }

            // This value is never used in the retrieval methods. Reading AuthenticatedUserId still
            // happens only after IsAuthenticated has been confirmed.
            int userId = AuthenticatedUserId;

            //Make sure we are connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.NotConnectedToProject, Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the appropriate permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedViewTestCases);
            }

            //instantiate necessary objects
            var testSetManager = new TestSetManager();
            var customPropertyManager = new CustomPropertyManager();

            try
            {
                // Custom property definitions are held per template, so the project's template id
                // is needed to look them up.
                int templateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //Next populate the list of test cases
                List<TestSetTestCaseView> testCases = testSetManager.RetrieveTestCases3(projectId, testSetId, null, false);

                //Also get the custom properties for the items
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestCase);

                List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
                foreach (TestSetTestCaseView testCase in testCases)
                {
                    //Next we need to get its custom properties
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    remoteTestCases.Add(remoteTestCase);
                    PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, testCase, customProperties);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                return remoteTestCases;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveByTestSetId", "Unable to locate requested test case", Constants.APPLICATION_EVENT_LOG_CATEGORY);
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Retrieves a list of parameters for a test case
        /// </summary>
        /// <param name="testCaseId">the id of the test case</param>
        /// <returns>The list of test case parameters</returns>
        public List<RemoteTestCaseParameter> TestCase_RetrieveParameters(int testCaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveParameters");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveParameters");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.SessionNotAuthenticated, Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;

            //Make sure we are connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveParameters");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.NotConnectedToProject, Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the appropriate permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveParameters");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedViewTestCases);
            }

            //instantiate necessary objects
            var testCaseManager = new TestCaseManager();

            try
            {
                //Make sure item is in the project
                TestCase testCase = testCaseManager.RetrieveById(projectId, testCaseId);
                // RetrieveById is given the authorized project, but the owning project is compared
                // again here. A test case from another project is therefore rejected as an
                // authorization fault rather than returned.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedViewTestCases);
                }

                //Now get the test case parameters that corresponds to the id passed in
                List<TestCaseParameter> testCaseParameters = testCaseManager.RetrieveParameters(testCaseId);

                List<RemoteTestCaseParameter> remoteTestCaseParameters = new List<RemoteTestCaseParameter>();
                foreach (TestCaseParameter testCaseParameter in testCaseParameters)
                {
                    RemoteTestCaseParameter remoteTestCaseParameter = new RemoteTestCaseParameter();
                    remoteTestCaseParameter.TestCaseParameterId = testCaseParameter.TestCaseParameterId;
                    remoteTestCaseParameter.TestCaseId = testCaseParameter.TestCaseId;
                    remoteTestCaseParameter.Name = testCaseParameter.Name;
                    // An empty default value is sent to the client as null, so callers see one
                    // representation for "no default".
                    remoteTestCaseParameter.DefaultValue = string.IsNullOrEmpty(testCaseParameter.DefaultValue) ? null : testCaseParameter.DefaultValue;
                    remoteTestCaseParameters.Add(remoteTestCaseParameter);
                }

                return remoteTestCaseParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveParameters", exception.Message, Constants.APPLICATION_EVENT_LOG_CATEGORY);
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveParameters", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of parameter values for particular test step in a test case
        /// </summary>
        /// <param name="testCaseId">the id of the test case</param>
        /// <param name="testStepId">the id of the test step</param>
        /// <returns>The list of parameter values</returns>
        public List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(int testCaseId, int testStepId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveStepParameters");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveStepParameters");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.SessionNotAuthenticated, Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;

            //Make sure we are connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveStepParameters");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.NotConnectedToProject, Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the appropriate permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveStepParameters");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedViewTestCases);
            }

            //instantiate necessary objects
            var testCaseManager = new TestCaseManager();

            try
            {
                //Make sure item is in the project
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedViewTestCases);
                }

                //Make sure test step is part of the test case (otherwise we open ourselves to hackers)
                TestStep testStep = testCase.TestSteps.FirstOrDefault(s => s.TestStepId == testStepId);
                if (testStep == null)
                {
                    throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedViewTestCases);
                }

                //Now get the test cases' parameter values that corresponds to the id passed in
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
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveStepParameters", exception.Message, Constants.APPLICATION_EVENT_LOG_CATEGORY);
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_RetrieveStepParameters", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates a test case's properties
        /// </summary>
        /// <param name="remoteTestCase">The test case to be updated</param>
        public void TestCase_Update(RemoteTestCase remoteTestCase)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Update");

            //Make sure we've been passed a test case id and throw exception if not
            if (!remoteTestCase.TestCaseId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Update");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.ArgumentMissing, Messages.Services_TestCaseIdMissing);
            }

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Update");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.SessionNotAuthenticated, Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;

            //Make sure we are connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Update");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.NotConnectedToProject, Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the appropriate permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Update");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedModifyTestCases);
            }

            //instantiate necessary objects
            var testCaseManager = new TestCaseManager();
            var customPropertyManager = new CustomPropertyManager();

            try
            {
                int templateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //See if this is a folder or an actual item
                if (remoteTestCase.TestCaseId < 0)
                {
                    //Retrieve the folder 
                    TestCaseFolder folder = testCaseManager.TestCaseFolder_GetById(-remoteTestCase.TestCaseId.Value);
                    if (folder == null)
                    {
                        throw new ArtifactNotExistsException();
                    }
                    if (folder.ProjectId != projectId)
                    {
                        throw CreateFault(FaultExceptionTypeEnum.ItemNotBelongToProject, Messages.Services_ItemNotBelongToProject);
                    }

                    //Start tracking the changes
                    folder.StartTracking();

                    //Send in the modifiable properties only
                    folder.Name = remoteTestCase.Name;
                    folder.Description = remoteTestCase.Description;

                    //Need to pass in the concurrency info from the remote artifact - but not custom property - thus this code is backwards from post 2.2
                    folder.LastUpdateDate = remoteTestCase.LastUpdateDate;

                    testCaseManager.TestCaseFolder_Update(folder);
                }
                else
                {
                    //Retrieve the original testCase
                    TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, remoteTestCase.TestCaseId.Value);

                    //Also get the test case's custom propertes
                    ArtifactCustomProperty testCaseCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestCase.TestCaseId.Value, Artifact.ArtifactTypeEnum.TestCase, true);

                    if (testCase.ProjectId != projectId)
                    {
                        throw CreateFault(FaultExceptionTypeEnum.ItemNotBelongToProject, Messages.Services_ItemNotBelongToProject);
                    }

                    //Convert the remote test case to the local version
                    UpdateFunctions.UpdateTestCaseData(templateId, testCase, remoteTestCase);
                    // The custom property row is updated with the authorized projectId,
                    // not with the ProjectId sent by the client.
                    UpdateFunctions.UpdateCustomPropertyData(ref testCaseCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, templateId);
                    customPropertyManager.ArtifactCustomProperty_Save(testCaseCustomProperty, UserId: userId, returnOriginal: true);

                    //Need to iterate through the steps and update the ones that already exist
                    if (remoteTestCase.TestSteps != null)
                    {
                        foreach (RemoteTestStep remoteTestStep in remoteTestCase.TestSteps)
                        {
                            if (remoteTestStep.TestStepId.HasValue)
                            {
                                TestStep testStep = testCase.TestSteps.FirstOrDefault(s => s.TestStepId == remoteTestStep.TestStepId.Value);
                                if (testStep != null)
                                {
                                    //Also get the test step's custom propertes
                                    ArtifactCustomProperty testStepCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep, true);

                                    //Update this element
                                    UpdateFunctions.UpdateTestStepData(testStep, remoteTestStep);
                                    UpdateFunctions.UpdateCustomPropertyData(ref testStepCustomProperty, remoteTestStep, projectId, Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, templateId);
                                    customPropertyManager.ArtifactCustomProperty_Save(testStepCustomProperty, UserId: userId, returnOriginal: true);
                                }
                            }
                        }
                    }

                    //Gets the original artifact for later difference comparison in the notification system
                    Dictionary<string, object> testCaseOriginal = ArtifactHelper.ExtractChanges(testCase);
                    ArtifactCustomProperty testCaseCustomPropertyClone = CustomPropertyHelper.Clone(testCaseCustomProperty);

                    testCaseManager.Update(testCase, UserId: userId, returnOriginalCustomProperty: true);

                    //Re-inflate the local objects with the details of the updated item - otherwise we cannot detect the changes
                    try
                    {
                        ArtifactHelper.ApplyChanges(testCase, testCaseOriginal);

                        NotificationManager notificationManager = new NotificationManager();
                        notificationManager.SendNotificationForArtifact(testCase, testCaseCustomPropertyClone);
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("TestCase_Update", exception, "Sending message for " + testCase.ArtifactToken);
                    }
                }
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Update", exception.Message, Constants.APPLICATION_EVENT_LOG_CATEGORY);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Update", "Unable to locate requested test case", Constants.APPLICATION_EVENT_LOG_CATEGORY);
                Logger.Flush();
            }
        }

        /// <summary>
        /// Reorders a test step in a test case
        /// </summary>
        /// <param name="testCaseId">The test case id</param>
        /// <param name="sourceTestStepId">The id of the step getting moved</param>
        /// <param name="destinationTestStepId">The id of the destination step (will be placed after)</param>
        public void TestCase_MoveStep(int testCaseId, int sourceTestStepId, int? destinationTestStepId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_MoveStep");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_MoveStep");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.SessionNotAuthenticated, Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;

            //Make sure we are connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_MoveStep");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.NotConnectedToProject, Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the appropriate permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_MoveStep");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedModifyTestCases);
            }

            //instantiate necessary objects
            var testCaseManager = new TestCaseManager();

            try
            {
                //Retrieve the original testCase
                TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId);
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault(FaultExceptionTypeEnum.ItemNotBelongToProject, Messages.Services_ItemNotBelongToProject);
                }
                // Both ids must belong to the steps of this test case, which has already been
                // confirmed to be in the authorized project. Without this check, a caller could
                // move steps that belong to some other test case.
                bool foundSourceTestStep = false;
                bool foundDestinationTestStep = false;
                foreach (TestStep testStep in testCase.TestSteps)
                {
                    if (testStep.TestStepId == sourceTestStepId)
                    {
                        foundSourceTestStep = true;
                    }
                    // A null destination counts as found on the first step. That means only the
                    // source id has to match, and the null is forwarded unchanged to MoveStep. If
                    // the test case has no steps at all, the source check below fails first, so
                    // MoveStep is never called with an empty step list.
                    if (!destinationTestStepId.HasValue || (testStep.TestStepId == destinationTestStepId.Value))
                    {
                        foundDestinationTestStep = true;
                    }
                }
                if (!foundSourceTestStep)
                {
                    throw CreateFault(FaultExceptionTypeEnum.TestStepNotInTestCase, "The source test step id cannot be found in the test case");
                }
                if (!foundDestinationTestStep)
                {
                    throw CreateFault(FaultExceptionTypeEnum.TestStepNotInTestCase, "The destination test step id cannot be found in the test case");
                }

                //Now we can call the move operation
                testCaseManager.MoveStep(testCaseId, sourceTestStepId, destinationTestStepId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_MoveStep", "Unable to locate requested test case", Constants.APPLICATION_EVENT_LOG_CATEGORY);
                Logger.Flush();
            }
        }

        /// <summary>
        /// Move the test case to folder
        /// </summary>
        /// <param name="testCaseId">id for the test case</param>
        /// <param name="destinationTestFolderId">id of the destination folder (null = no folder)</param>
        public void TestCase_Move(int testCaseId, int? destinationTestFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Move");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Move");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.SessionNotAuthenticated, Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;

            //Make sure we are connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Move");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.NotConnectedToProject, Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we have the appropriate permission
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Move");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedModifyTestCases);
            }

            //instantiate necessary objects
            var testCaseManager = new TestCaseManager();

            try
            {
                //Retrieve the test case
                TestCase testCase = testCaseManager.RetrieveById(projectId, testCaseId);
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault(FaultExceptionTypeEnum.ItemNotBelongToProject, Messages.Services_ItemNotBelongToProject);
                }

                //See if we are moving to an actual folder or the root
                if (destinationTestFolderId.HasValue)
                {
                    //Make sure the value is valid
                    if (destinationTestFolderId.Value < 0)
                    {
                        destinationTestFolderId = -destinationTestFolderId;
                    }
                    TestCaseFolder folder = testCaseManager.TestCaseFolder_GetById(destinationTestFolderId.Value);
                    if (folder == null)
                    {
                        throw new ArtifactNotExistsException();
                    }
                    if (folder.ProjectId != projectId)
                    {
                        throw CreateFault(FaultExceptionTypeEnum.ItemNotBelongToProject, Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Update the folder structure
                testCaseManager.TestCase_UpdateFolder(testCaseId, destinationTestFolderId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Move", "Unable to locate requested test case", Constants.APPLICATION_EVENT_LOG_CATEGORY);
                Logger.Flush();
            }
        }

        /// <summary>
        /// Deletes a test case
        /// </summary>
        /// <param name="testCaseId">The test case to be deleted</param>
        public void TestCase_Delete(int testCaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Delete");

            //Make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Delete");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.SessionNotAuthenticated, Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;

            //Make sure we are connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Delete");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.NotConnectedToProject, Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            // Deleting a test case or a folder requires the separate Delete permission. Modify
            // alone is not enough.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Project.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Delete");
                Logger.Flush();
                throw CreateFault(FaultExceptionTypeEnum.AuthorizationViolation, Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                //instantiate necessary objects
                var testCaseManager = new TestCaseManager();

                //Make sure not a folder first
                if (testCaseId < 0)
                {
                    //Retrieve the folder and make sure it is correct
                    TestCaseFolder folder = testCaseManager.TestCaseFolder_GetById(-testCaseId);
                    if (folder == null)
                    {
                        throw new ArtifactNotExistsException(Messages.TestCaseDetails_ArtifactNotExists);
                    }
                    if (folder.ProjectId != projectId)
                    {
                        throw CreateFault(FaultExceptionTypeEnum.ItemNotBelongToProject, Messages.Services_ItemNotBelongToProject);
                    }

                    //Delete it
                    testCaseManager.TestCaseFolder_Delete(projectId, -testCaseId, userId);
                }
                else
                {
                    TestCase originalTestCase = testCaseManager.RetrieveById(projectId, testCaseId);
                    if (originalTestCase.ProjectId != projectId)
                    {
                        throw CreateFault(FaultExceptionTypeEnum.ItemNotBelongToProject, Messages.Services_ItemNotBelongToProject);
                    }

                    //Mark the artifact as deleted
                    testCaseManager.MarkAsDeleted(userId, projectId, testCaseId);
                }
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Delete", exception.Message, Constants.APPLICATION_EVENT_LOG_CATEGORY);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_Delete", "Unable to locate requested test case", Constants.APPLICATION_EVENT_LOG_CATEGORY);
                Logger.Flush();
            }
        }
    }
}
