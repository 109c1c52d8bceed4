using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Permissions;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Services.Protocols;
using System.Web.Hosting;
using System.Web;
using System.Xml.Serialization;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Resources;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService
    {
        #region Test Cases
        /// <summary>
        /// Modifies an existing test case in the system
        /// </summary>
        /// <param name="remoteTestCase">The modified name of the test case</param>
        /// <remarks>See the Help menu in ElsaLix for specific data requirements for updating test cases</remarks>
        public void TestCase_Update(RemoteTestCase remoteTestCase)
        {
            const string METHOD_NAME = "TestCase_Update";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");

            //First make sure we have a test case defined
            if (!remoteTestCase.TestCaseId.HasValue)
            {
                // The id is checked before authentication, so an unauthenticated caller who omits
                // the id gets ArgumentMissing rather than SessionNotAuthenticated.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_TestCaseIdMissing);
            }

            //Make sure we're currently logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we have selected a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the current authenticated user is authorized to modify test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Business.ProjectManager.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestCases);
            }

            // An ArtifactNotExistsException ends the call without a fault, so clients cannot tell
            // a successful update from one that targeted a deleted test case.
            try
            {
                //Get the template id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Update the test case data and custom properties
                TestCaseManager testcaseManager = new TestCaseManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The project id is passed to the retrieval and the ProjectId is still compared
                // below. If the record does not exist, the ArtifactNotExistsException handler at
                // the bottom turns the call into a no-op.
                TestCase testcase = testcaseManager.RetrieveByIdWithSteps(projectId, remoteTestCase.TestCaseId.Value);
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestCase.TestCaseId.Value, Artifact.ArtifactTypeEnum.TestCase, true);

                //Make sure the belongs to the right project
                if (testcase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Repopulate the bulk of it with the new data
                UpdateFunctions.UpdateTestCaseData(projectTemplateId, testcase, remoteTestCase);
                // Custom properties are written here, before the test case itself is saved, so a
                // later failure in the test case update leaves the new custom values already
                // stored.
                UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, projectTemplateId);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                //Update any steps if present
                if (remoteTestCase.TestSteps != null)
                {
                    // Steps without an id, or whose id is not already on this test case, are
                    // skipped silently. This call never adds steps and never deletes steps that
                    // are missing from the list.
                    foreach (RemoteTestStep remoteTestStep in remoteTestCase.TestSteps)
                    {
                        //Only update existing test steps
                        if (remoteTestStep.TestStepId.HasValue)
                        {
                            // The step is looked up only among the steps loaded for this test
                            // case, so a step id that belongs to another test case is ignored
                            // instead of being updated.
                            TestStep testStep = testcase.TestSteps.FirstOrDefault(s => s.TestStepId == remoteTestStep.TestStepId.Value);
                            if (testStep != null)
                            {
                                //Now update the custom properties
                                ArtifactCustomProperty artifactCustomProperty2 = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep, true);

                                // Step data is changed on the tracked entity and is persisted
                                // later by the testcaseManager.Update call below. Only the step's
                                // custom properties are saved right away.
                                UpdateFunctions.UpdateTestStepData(testStep, remoteTestStep);
                                UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty2, remoteTestStep, projectId, Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, projectTemplateId);
                                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty2, userId);
                            }
                        }
                    }
                }

                //Now save it in the database.
                //This is done to allow us to record the old values prior to updating, so that when
                //it is saved we can trigger alerts that are specific to changes.
                Dictionary<string, object> oldValuesTestCase = testcase.ExtractChanges();
                // The custom properties were already saved above, so this clone holds the new
                // values, not the pre-update ones that the notification is meant to compare
                // against.
                ArtifactCustomProperty oldValuesTestCaseCustomProps = artifactCustomProperty.Clone();
                // Update is called only after ExtractChanges has captured the pending changes.
                // Moving the extraction after this call would lose the old values that the
                // notification needs.
                testcaseManager.Update(testcase, userId);
                try
                {
                    //Now add the old back in and trigger the notification
                    testcase.ApplyChanges(oldValuesTestCase);
                    // This runs inside its own try block, so a notification or email failure is
                    // only logged and the update it follows still counts as successful.
                    new NotificationManager().SendNotificationForArtifact(testcase, oldValuesTestCaseCustomProps);
                }
                catch (Exception exception)
                {
                    //Log but let the user continue - email error is not fatal
                    Logger.LogErrorEvent(METHOD_NAME, exception, "Sending message for " + testcase.ArtifactToken);
                }
                
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", exception.Message);

                //Convert the Business-Layer exception into a FaultException to be thrown back to the client
                throw this.ConvertExceptions(exception);
            }
            //Catch the case where we are trying to update a non-existent test case
            //just ignore w/o exception because might be deleted
            catch (ArtifactNotExistsException)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", "Unable to locate requested test case");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Updates an existing test case folder
        /// </summary>
        /// <param name="remoteTestCaseFolder">The updated test case folder details</param>
        public void TestCase_UpdateFolder(RemoteTestCaseFolder remoteTestCaseFolder)
        {
            const string METHOD_NAME = "TestCase_UpdateFolder";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");

            //First make sure we have a test case folder defined
            if (!remoteTestCaseFolder.TestCaseFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                // The fault reuses the test case id message even though it is the folder id that
                // is missing.
                throw CreateFault("ArgumentMissing", Messages.Services_TestCaseIdMissing);
            }

            //Make sure we're currently logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            long userId = AuthenticatedUserId;

            //Make sure we have selected a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the current authenticated user is authorized to modify test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Business.ProjectManager.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestCases);
            }

            // Unlike the other operations here, this catch-all converts every failure, including
            // the ItemNotBelongToProject fault, through ConvertExceptions.
            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(remoteTestCaseFolder.TestCaseFolderId.Value);

                //Make sure we got the folder, ignore if don't
                if (testCaseFolder != null)
                {
                    //Make sure the belongs to the right project
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Repopulate with the new data
                    UpdateFunctions.UpdateTestCaseFolderData(testCaseFolder, remoteTestCaseFolder);
                    // TestCaseFolder_Update is given no user id, unlike the test case update and
                    // delete calls.
                    testCaseManager.TestCaseFolder_Update(testCaseFolder);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", exception.Message);

                //Convert the Business-Layer exception into a FaultException to be thrown back to the client
                throw this.ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Write the exception detail to the event log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Changes the display sequence position of a test step in a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="sourceTestStepId">The id of the source test step</param>
        /// <param name="destinationTestStepId">The id of the target test step (null for end of sequence)</param>
        public void TestCase_MoveStep(int testCaseId, int sourceTestStepId, int? destinationTestStepId)
        {
            const string METHOD_NAME = "TestCase_MoveStep";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");

            //Make sure we're currently logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            long userId = AuthenticatedUserId;

            //Make sure we have selected a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the current authenticated user is authorized to modify test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Business.ProjectManager.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                TestCaseManager testcaseManager = new TestCaseManager();
                TestCase testcase = testcaseManager.RetrieveByIdWithSteps(projectId, testCaseId);

                //Make sure the belongs to the right project
                if (testcase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Make sure the source and destination items exist in the test case
                bool hasSource = false;
                bool hasDestination = false;
                // A null destination means the end of the sequence. In that case any step, or none
                // at all, satisfies the destination check, so hasDestination is true whenever the
                // test case has at least one step.
                foreach (TestStep testStep in testcase.TestSteps)
                {
                    // Both checks run for every step, so the source and the destination may be the
                    // same step. Only membership is verified here, and MoveStep decides how that
                    // case is handled.
                    if (testStep.TestStepId == sourceTestStepId)
                    {
                        hasSource = true;
                    }
                    if (!destinationTestStepId.HasValue || testStep.TestStepId == destinationTestStepId.Value)
                    {
                        hasDestination = true;
                    }
                }
                // If the test case has no steps, hasSource stays false and this fault is raised
                // even when the destination is null.
                if (!hasSource)
                {
                    throw CreateFault("TestStepNotInTestCase", "The source test step id cannot be found in the test case");
                }
                if (!hasDestination)
                {
                    throw CreateFault("TestStepNotInTestCase", "The destination test step id cannot be found in the test case");
                }

                //Call the business object
                testcaseManager.MoveStep(testCaseId, sourceTestStepId, destinationTestStepId);
            }
            //Catch the case where we are trying to update a non-existent test case
            catch (ArtifactNotExistsException)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", "Unable to locate requested test case");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Changes the grouping of a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="destinationTestFolderId">The id of the destination test folder (null for root folder)</param>
        public void TestCase_Move(int testCaseId, int? destinationTestFolderId)
        {
            const string METHOD_NAME = "TestCase_Move";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");

            //Make sure we're currently logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            long userId = AuthenticatedUserId;

            //Make sure we have selected a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the current authenticated user is authorized to modify test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Business.ProjectManager.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                TestCaseManager testcaseManager = new TestCaseManager();
                TestCase testcase = testcaseManager.RetrieveById(projectId, testCaseId);

                //Make sure the belongs to the right project
                if (testcase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Make sure the folder exists
                if (destinationTestFolderId.HasValue)
                {
                    TestCaseFolder testCaseFolder = testcaseManager.TestCaseFolder_GetById(destinationTestFolderId.Value);
                    if (testCaseFolder == null)
                    {
                        // A missing destination folder raises the same exception as a missing test
                        // case, so the handler below logs "Unable to locate requested test case"
                        // and the move is silently skipped.
                        throw new ArtifactNotExistsException();
                    }
                    //Make sure the belongs to the right project
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Call the business object
                testcaseManager.TestCase_UpdateFolder(testCaseId, destinationTestFolderId);
            }
            //Catch the case where we are trying to update a non-existent test case
            catch (ArtifactNotExistsException)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", "Unable to locate requested test case");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Deletes an existing test case in the system
        /// </summary>
        /// <param name="testCaseId">The ID of the test case</param>
        public void TestCase_Delete(int testCaseId)
        {
            const string METHOD_NAME = "TestCase_Delete";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");

            //Make sure we're currently logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we have selected a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the current authenticated user is authorized to delete test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Business.ProjectManager.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteArtifactType);
            }
            
            try
            {
                //Get the test case first to make sure it exists and belongs to the project
                TestCaseManager testcaseManager = new TestCaseManager();
                // The record is loaded first so that a test case from another project is refused
                // before MarkAsDeleted runs.
                TestCase testcase = testcaseManager.RetrieveById(projectId, testCaseId);
                if (testcase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }
                
                //Now delete it
                testcaseManager.MarkAsDeleted(userId, projectId, testCaseId);                
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", exception.Message);

                //Convert the Business-Layer exception into a FaultException to be thrown back to the client
                throw this.ConvertExceptions(exception);
            }
            //Catch the case where we are trying to delete a non-existent test case
            catch (ArtifactNotExistsException)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", "Unable to locate requested test case");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Deletes an existing test case folder
        /// </summary>
        /// <param name="testCaseFolderId">The ID of the folder</param>
        public void TestCase_DeleteFolder(int testCaseFolderId)
        {
            const string METHOD_NAME = "TestCase_DeleteFolder";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");

            //Make sure we're currently logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we have selected a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the current authenticated user is authorized to delete test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Business.ProjectManager.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                TestCaseFolder testCaseFolder = testCaseManager.TestCaseFolder_GetById(testCaseFolderId);
                // A folder id that does not exist produces no fault. Only
                // OptimisticConcurrencyException is caught here, so any other exception propagates
                // unconverted.
                if (testCaseFolder != null)
                {
                    //Make sure the belongs to the right project
                    if (testCaseFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    // Whatever happens to the folder's contents is decided by
                    // TestCaseFolder_Delete. This service only checks the project and the
                    // permission.
                    testCaseManager.TestCaseFolder_Delete(projectId, testCaseFolderId, userId);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", exception.Message);

                //Convert the Business-Layer exception into a FaultException to be thrown back to the client
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes an existing test step
        /// </summary>
        /// <param name="testCaseId">The ID of the test case</param>
        /// <param name="testStepId">The ID of the test step</param>
        public void TestCase_DeleteStep(int testCaseId, int testStepId)
        {
            const string METHOD_NAME = "TestCase_DeleteStep";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");

            //Make sure we're currently logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we have selected a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the current authenticated user is authorized to delete test steps
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)Business.ProjectManager.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                //Get the test case first to make sure it exists and belongs to the project
                TestCaseManager testcaseManager = new TestCaseManager();
                TestCase testcase = testcaseManager.RetrieveByIdWithSteps(projectId, testCaseId);

                //Make sure it has test steps
                if (testcase.TestSteps.Count == 0 || !testcase.TestSteps.Any(s => s.TestStepId == testStepId))
                {
                    // The logger is not flushed on this early return, unlike the other warning
                    // paths.
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", "Unable to locate requested test step");

                    //Fail silently
                    return;
                }

                //Test belonging to right project
                if (testcase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                } 

                //Now delete it
                testcaseManager.MarkStepAsDeleted(userId, testCaseId, testStepId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", exception.Message);

                //Convert the Business-Layer exception into a FaultException to be thrown back to the client
                throw this.ConvertExceptions(exception);
            }
            //Catch the case where we are trying to delete from a non-existent test case
            catch (ArtifactNotExistsException)
            {
                //Write the exception detail to the event log
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", "Unable to locate requested test case");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Adds or updates an automation script associated with a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="automationEngineId">The id of the automation engine that will run the script</param>
        /// <param name="urlOrFilename">Either the url to a script file, or the name of an attached script file</param>
        /// <param name="description">The description of the script</param>
        /// <param name="binaryData">The binary content of the attached script file (for uploads)</param>
        /// <param name="version">The version number of the script file</param>
        /// <param name="projectAttachmentTypeId">The id of the project attachment type for the script (null for default)</param>
        /// <param name="projectAttachmentFolderId">The id of the project attachment folder for the script (null for default)</param>
        public void TestCase_AddUpdateAutomationScript(int testCaseId, int? automationEngineId, string urlOrFilename, string description, Byte[] binaryData, string version, int? projectAttachmentTypeId, int? projectAttachmentFolderId)
        {
            const string METHOD_NAME = "TestCase_AddUpdateAutomationScript";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");

            //Make sure we're currently logged in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            long userId = AuthenticatedUserId;

            //Make sure we have selected a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the current authenticated user is authorized to edit test cases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Business.ProjectManager.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Call the business object
            TestCaseManager testCaseManager = new TestCaseManager();
            // The user id is read as long and cast back to int for this call. A null engine,
            // attachment type or folder is passed through for TestCaseManager to resolve.
            testCaseManager.AddUpdateAutomationScript((int)userId, projectId, testCaseId, automationEngineId, urlOrFilename, description, binaryData, version, projectAttachmentTypeId, projectAttachmentFolderId);

            // This try covers only the exit logging, so logging failures are swallowed while
            // failures of the business call above are not.
            try
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                //Write the exception detail to the event log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME + "", exception);
                Logger.Flush();
            }
        }

        /// <summary>
        /// Creates a test case parameter token based on a name
        /// </summary>
        /// <param name="parameterName">The name of the parameter</param>
        /// <returns>The token name which you can store in the test case or test step description</returns>
        public string TestCase_CreateParameterToken(string parameterName)
        {
            // This operation skips the authentication, project and permission checks, so any
            // caller can use it, with or without a session. It only formats the name into a token.
            return TestCaseManager.CreateParameterToken(parameterName);
        }
        #endregion

    }
}
