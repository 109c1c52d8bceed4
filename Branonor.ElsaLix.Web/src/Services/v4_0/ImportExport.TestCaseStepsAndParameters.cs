using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

#pragma warning disable 1591

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport
    {
        /// <summary>
        /// Deletes a test step from a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="testStepId">The id of the test step ID to be removed</param>
        public void TestCase_DeleteStep(int testCaseId, int testStepId)
        {
            // Each call runs the same three gates in order: session, then project connection, then
            // a role permission for the artifact type and action. Each failing gate logs the exit
            // and flushes before throwing, so the fault reaches the client with the log already
            // written.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_DeleteStep");
            if (!IsAuthenticated)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_DeleteStep");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the ID of the user
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_DeleteStep");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // The project comes from the session and is never taken from the request, so all later
            // lookups are scoped to the project the caller is connected to.
            int projectId = AuthorizedProject;
            // A null permission table is treated the same as a missing permission, so an unloaded
            // role can never pass this check. Deleting a step needs Delete on TestStep, not Edit
            // on TestCase.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)Permission.PermissionIdEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_DeleteStep");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                DataModel.TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId, false);
                // An unknown step id is not a fault: the call logs a warning and returns as if it
                // succeeded, so a repeated delete of the same step does not fail.
                if (testCase.TestSteps.Count == 0 || !testCase.TestSteps.Any(s => s.TestStepId == testStepId))
                {
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_DeleteStep", "Unable to locate requested test step", "Application");
                    return;
                }
                // This check runs after the step lookup, so a step id that is absent returns
                // quietly before the project ownership is tested.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                
                // The step is only marked as deleted, and the acting user is passed along with it.
                testCaseManager.MarkStepAsDeleted(userId, testCaseId, testStepId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_DeleteStep", exception.Message, "Application");
                // Concurrency conflicts are logged as warnings and then turned into a service
                // fault, not rethrown unchanged.
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                // A missing test case is swallowed: the client sees success and only the log
                // records it. The exiting event is not logged on this path.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_DeleteStep", "Unable to locate requested test case", "Application");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Adds or updates the automation script for a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="automationEngineId">The automation engine that executes the script (optional)</param>
        /// <param name="urlOrFilename">The URL of the remote file (if not stored within Spira) or the filename if it's a file attachment (must include extension)</param>
        /// <param name="description">The description/caption of the file attachment if it's stored in Spira</param>
        /// <param name="binaryData">The actual file contents of the file attachment if it's stored in Spira</param>
        /// <param name="version">The current version of the file attachment if it's stored in Spira</param>
        /// <param name="projectAttachmentTypeId">The id of the attachment type</param>
        /// <param name="projectAttachmentFolderId">The id of the attachment folder (used for documents)</param>
        /// <remarks>
        /// The attachment will default to storing in the root folder. Passing null will cause the attachment to be removed.
        /// </remarks>
        public void TestCase_AddUpdateAutomationScript(int testCaseId, int? automationEngineId, string urlOrFilename, string description, byte[] binaryData, string version, int? projectAttachmentTypeId, int? projectAttachmentFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddUpdateAutomationScript");
            if (!IsAuthenticated)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the ID of the user
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            // Adding or replacing a script counts as editing the test case, so it needs Edit on
            // TestCase and not any attachment permission.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionIdEnum.Edit) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            TestCaseManager testCaseManager = new TestCaseManager();
            // This call sits outside the try block, so its exceptions reach the caller without
            // being logged here. Per the summary, a null argument removes the script.
            testCaseManager.AddUpdateAutomationScript(userId, projectId, testCaseId, automationEngineId, urlOrFilename, description, binaryData, version, projectAttachmentTypeId, projectAttachmentFolderId);

            // Only the exit logging is guarded, so a failure while writing the log cannot fail a
            // script update that has already been saved.
            try
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddUpdateAutomationScript");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddUpdateAutomationScript", exception);
                Logger.Flush();
            }
        }

        /// <summary>
        /// Creates a token to represent a parameter that can be used to pass to test cases
        /// </summary>
        /// <param name="parameterName">The parameter name</param>
        /// <returns>The parameter token</returns>
        /// <remarks>
        /// This function formats a parameter into the current syntax expected for a parameter usage. It does not add the parameter to the test case
        /// Also the parameter name is assumed to be just a name, garbage characters will be removed/replaced
        /// </remarks>
        public string TestCase_CreateParameterToken(string parameterName)
        {
            // This only formats the name into the token syntax. It needs no session or permission
            // and changes nothing in storage.
            return TestCaseManager.CreateParameterToken(parameterName);
        }

        /// <summary>
        /// Adds a parameter to the test case itself
        /// </summary>
        /// <param name="remoteTestCaseParameter">The parameter object</param>
        /// <returns>The populated test step parameter</returns>
        public RemoteTestCaseParameter TestCase_AddParameter(RemoteTestCaseParameter remoteTestCaseParameter)
        {
            //Log Enter Event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddParameter");
            // The primary key must be empty on a create. This is checked before authentication, so
            // even an anonymous caller gets this fault for a filled id.
            if (remoteTestCaseParameter.TestCaseParameterId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddParameter");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestCaseParameterIdNotNull);
            }
            if (!IsAuthenticated)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddParameter");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the ID of the user
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddParameter");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)Permission.PermissionIdEnum.Edit) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddParameter");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                //Create a new test step
                TestCaseManager testCaseManager = new TestCaseManager();
                // The test case is loaded only to prove that it exists and belongs to the
                // connected project before the parameter is inserted.
                DataModel.TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, remoteTestCaseParameter.TestCaseId, false);
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // The new id is written back into the caller's object, which is then returned as
                // the result.
                remoteTestCaseParameter.TestCaseParameterId = testCaseManager.InsertParameter(remoteTestCaseParameter.TestCaseId, remoteTestCaseParameter.Name, remoteTestCaseParameter.DefaultValue);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddParameter");
                Logger.Flush();
                return remoteTestCaseParameter;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddParameter", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a test step to the specified test case
        /// </summary>
        /// <param name="remoteTestStep">The test step to create</param>
        /// <param name="testCaseId">The test case id</param>
        /// <returns></returns>
        public RemoteTestStep TestCase_AddStep(RemoteTestStep remoteTestStep, int testCaseId)
        {
            //Log Enter Event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddStep");
            // A step id that is already set is refused so that a create can never be mistaken for
            // an update.
            if (remoteTestStep.TestStepId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddStep");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestStepIdNotNull);
            }
            if (!IsAuthenticated)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddStep");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the ID of the user
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddStep");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)Permission.PermissionIdEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddStep");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestSteps);
            }

            try
            {
                // The template is needed because custom property definitions are looked up per
                // template and not per project.
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Create a new test step
                TestCaseManager testCaseManager = new TestCaseManager();
                DataModel.TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId, false);
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // Any position below 1 becomes null, which lets the manager choose the placement.
                // For example, 0 or -3 both pass null, and 2 passes 2.
                remoteTestStep.TestStepId = testCaseManager.InsertStep(userId, testCaseId, (remoteTestStep.Position < 1) ? null : new int?(remoteTestStep.Position), remoteTestStep.Description, remoteTestStep.ExpectedResult, remoteTestStep.SampleData, true);

                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Custom properties are loaded for the new step id, so this must follow
                // InsertStep.
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep);
                Dictionary<string, string> customPropertyUpdateErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestStep, projectId, Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, projectTemplateId);
                // Custom property validation fails after the step is already inserted, so the new
                // step is marked as deleted before throwing.
                if (customPropertyUpdateErrors != null && customPropertyUpdateErrors.Count > 0)
                {
                    testCaseManager.MarkStepAsDeleted(userId, testCaseId, remoteTestStep.TestStepId.Value);
                    throw CreateValidationException(customPropertyUpdateErrors);
                }
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddStep");
                Logger.Flush();
                return remoteTestStep;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddStep", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a test step to the specified test case that contains a link to another test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="position">The position of the step</param>
        /// <param name="linkedTestCaseId">The ID of the linked test case</param>
        /// <param name="parameters">The ordered list of parameters to the test case</param>
        /// <returns>the test step id</returns>
        public int TestCase_AddLink(int testCaseId, int position, int linkedTestCaseId, List<RemoteTestStepParameter> parameters)
        {
            //Log Enter Event
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddLink");
            if (!IsAuthenticated)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddLink");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the ID of the user
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                //Log and error and throw an exception
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddLink");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            // A linked test case is stored as a step, so this needs Create on TestStep, the same
            // as adding a plain step.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)Permission.PermissionIdEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddLink");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateTestSteps);
            }

            try
            {
                //Create a new linked test step
                TestCaseManager testCaseManager = new TestCaseManager();
                DataModel.TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId, false);
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // Parameters are keyed by name. A duplicate name makes Dictionary.Add throw, which
                // fails the whole call before any link is inserted. A null list gives a link with
                // no parameter values.
                var parameterValues = new Dictionary<string, string>();
                if (parameters != null)
                {
                    foreach (RemoteTestStepParameter parameter in parameters)
                    {
                        parameterValues.Add(parameter.Name, parameter.Value);
                    }
                }

                int newTestStepId = testCaseManager.InsertLink(userId, testCaseId, position, linkedTestCaseId, parameterValues, true);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddLink");
                Logger.Flush();
                return newTestStepId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestCase_AddLink", exception);
                Logger.Flush();
                throw;
            }
        }

        #region Comments

        /// <summary>
        /// Retrieves the comments for the test case
        /// </summary>
        /// <param name="TestCaseId">The ID of the test case</param>
        /// <returns>The comments for the test case</returns>
        public List<RemoteComment> TestCase_RetrieveComments(int TestCaseId)
        {
            // An id of zero or less returns an empty list without calling the lookup.
            List<RemoteComment> remoteCommentsList = new List<RemoteComment>();

            // Check for valid ID
            if (TestCaseId > 0)
            {
                remoteCommentsList = commentRetrieve(TestCaseId, Artifact.ArtifactTypeEnum.TestCase);
            }

            // Return comments
            return remoteCommentsList;
        }

        /// <summary>
        /// Creates a new comment for a test case
        /// </summary>
        /// <param name="remoteComment">The comment to be created</param>
        /// <returns>The new comment</returns>
        public RemoteComment TestCase_CreateComment(RemoteComment remoteComment)
        {
            return createComment(remoteComment, Artifact.ArtifactTypeEnum.TestCase);
        }

        #endregion
    }
}
