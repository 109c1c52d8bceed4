using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Data;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Syndication;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.IO;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;
using Project = Branonor.ElsaLix.DataModel.Project;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
	/// <summary>
	/// Implements the version 4.0 REST API (in JSON format)
	/// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Test Case Related Methods

        /// <summary>
        /// Deletes a test step from a test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="test_step_id">The id of the test step to be deleted</param>
        public void TestCase_DeleteStep(string project_id, string test_case_id, string test_step_id)
        {
            //Start the logging
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_DeleteStep");

            //First lets make sure we're authenticated, will throw a webfault if not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_DeleteStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Being authenticated is not enough on its own. A missing user id is also rejected,
            // because every later step needs userId for the membership check and the audit of the
            // change.
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_DeleteStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Next we apply the standard filters to make sure we have valid input
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Each id is converted separately with its parameter name, so a bad value is reported
            // against the specific argument that failed.
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

            //Make sure user is authorized to this project
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked before the per-artifact permission. A user outside the
            // project gets the not-authorized-for-project message, and a member without the Delete
            // permission gets the artifact-type message.
            if (projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                //See if we have the authorization to delete test steps
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.Delete))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_DeleteStep");
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
                }

                try
                {
                    TestCaseManager testCaseManager = new TestCaseManager();

                    //Verify the test step is from that test case
                    TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId, false);
                    // The step must belong to this test case, not just exist somewhere. When it is
                    // missing, the call returns quietly with a success response and only a warning
                    // is logged. This path skips the exiting-event log and the flush that the
                    // other exits perform.
                    if (testCase.TestSteps.Count == 0 || !testCase.TestSteps.Any(s => s.TestStepId == testStepId))
                    {
                        Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_DeleteStep", "Unable to locate requested test step");
                        return;
                    }
                    //See if we specified a valid project id, and that it corresponds to the item
                    if (testCase.ProjectId != projectId)
                    {
                        // The step is removed only when the retrieved test case reports the same
                        // project as the URL. A mismatch raises the ItemNotBelongToProject fault
                        // instead of deleting.
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Delete the step
                    testCaseManager.MarkStepAsDeleted(userId, testCaseId, testStepId);
                }
                catch (OptimisticConcurrencyException exception)
                {
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_DeleteStep", exception.Message);
                    // Concurrency conflicts are logged as warnings and converted by
                    // ConvertExceptions into a service fault, not left to surface as a raw
                    // exception.
                    throw ConvertExceptions(exception);
                }
                catch (ArtifactNotExistsException)
                {
                    // A test case that does not exist becomes a 404 with the artifact-not-exists
                    // message. Other exception types are not caught here and propagate unchanged.
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_DeleteStep", Resources.Messages.TestCaseDetails_ArtifactNotExists);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
                }
            }
            else
            {
                //Not authorized for project, throw 
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_DeleteStep");
                Logger.Flush();
                // The project id is formatted into the message so the caller can see which project
                // was refused.
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Adds a test step to an existing test case
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="remoteTestStep"> The data item to add. If the new test step needs to be blank pass in a dummy DataObject.</param>
        /// <returns>data item</returns>
        /// <remarks>
        /// The PK of the data item must not be set, since it will be automatically populated by the system and returned from this call
        /// </remarks>
        public RemoteTestStep TestCase_AddStep(string project_id, string test_case_id, RemoteTestStep remoteTestStep)
        {
            //Start the logging
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddStep");

            // This check runs before authentication. An unauthenticated caller who sends a body
            // with TestStepId set gets this fault, not a 401. The id is assigned by InsertStep
            // below and written back into this same object, so a caller-supplied value is never
            // used.
            if (remoteTestStep.TestStepId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddStep");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_TestStepIdNotNull);
            }

            //First lets make sure we're authenticated, will throw a webfault if not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddStep");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Next we apply the standard filters to make sure we have valid input
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Make sure user is authorized to this project
            ProjectManager projectManager = new ProjectManager();
            if (projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                //See if we have the authorization to create test steps
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.Create))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddStep");
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestSteps, HttpStatusCode.Unauthorized);
                }

                try
                {
                    //Get the project's template id for later
                    TemplateManager templateManager = new TemplateManager();
                    // Custom properties for the new step are resolved against the project's
                    // template, so its id is read before the step is inserted.
                    int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //See if we specified a valid project id, and that it corresponds to the test case
                    TestCaseManager testCaseManager = new TestCaseManager();
                    TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId, false);
                    // Same project check as in the delete path. The test case is fetched with its
                    // steps, but only ProjectId is used here.
                    if (testCase.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Add the test step to the test case
                    remoteTestStep.TestStepId = testCaseManager.InsertStep(userId, testCaseId,
                        (remoteTestStep.Position >= 1) ? (int?)remoteTestStep.Position : null,
                        remoteTestStep.Description,
                        remoteTestStep.ExpectedResult,
                        remoteTestStep.SampleData,
                        true,
                        null
                        );

                    //Handle any custom properties
                    CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                    // TestStepId.Value is safe here because InsertStep just assigned it. A
                    // Position below 1, including 0 or a negative value, was passed to InsertStep
                    // as null, so the manager chooses the placement.
                    ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteTestStep.TestStepId.Value, Artifact.ArtifactTypeEnum.TestStep, true, null);
                    // The step has already been inserted by the call above, so a validation
                    // failure marks the new step as deleted before throwing. The ref argument lets
                    // the update replace the artifactCustomProperty instance, and the saved value
                    // is whatever it holds afterwards.
                    Dictionary<string, string> validationErrorsCusProps = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestStep, projectId, Artifact.ArtifactTypeEnum.TestStep, remoteTestStep.TestStepId.Value, templateId);
                    if (validationErrorsCusProps != null && validationErrorsCusProps.Count > 0)
                    {
                        testCaseManager.MarkStepAsDeleted(userId, testCaseId, remoteTestStep.TestStepId.Value);
                        throw CreateValidationException(validationErrorsCusProps);
                    }
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                    //Log the functionality
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddStep");
                    Logger.Flush();
                    return remoteTestStep;
                }
                catch (Exception exception)
                {
                    // Every failure, including faults created inside this try block, is logged as
                    // an error before being rethrown.
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddStep", exception);
                    Logger.Flush();
                    // A bare throw keeps the original stack trace and exception type, so
                    // WebFaultExceptions created above still reach the client as their own status
                    // codes.
                    throw;
                }
            }
            else
            {
                //Not authorized for project, throw 
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddStep");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Links an existing test case to the current test case as a new test step
        /// </summary>
        /// <param name="project_id">The id of the project to retrieve</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="linked_test_case_id">The id of the test case to link</param>
        /// <param name="position">The order/position of the test step</param>
        /// <param name="parameters">The parameter name and value pairs</param>
        /// <returns>The new test step id</returns>
        public int TestCase_AddLink(string project_id, string test_case_id, string linked_test_case_id, string position, List<RemoteTestStepParameter> parameters) {
            //Start the logging
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddLink");

            //First lets make sure we're authenticated, will throw a webfault if not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddLink");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddLink");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = this.AuthenticatedUserId.Value;

            //Next we apply the standard filters to make sure we have valid input
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int linkedTestCaseId = RestUtils.ConvertToInt32(linked_test_case_id, "linked_test_case_id");
            // position is optional, so it is parsed as a nullable value, unlike the required ids
            // above.
            int? positionToUse = RestUtils.ConvertToInt32Nullable(position, "position");

            //Make sure user is authorized to this project
            ProjectManager projectManager = new ProjectManager();
            if (projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                //See if we have the authorization to create test steps
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestStep, Project.PermissionEnum.Create))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddLink");
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestSteps, HttpStatusCode.Unauthorized);
                }

                try
                {
                    //See if we specified a valid project id, and that it corresponds to the test case
                    TestCaseManager testCaseManager = new TestCaseManager();
                    TestCase testCase = testCaseManager.RetrieveByIdWithSteps(projectId, testCaseId, false);
                    // The link is inserted only into a test case that belongs to the project named
                    // in the URL.
                    if (testCase.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Add the new link at the specified point
                    Dictionary<string, string> remoteParameters = new Dictionary<string,string>();
                    // A null parameter list is treated the same as an empty one, and the link is
                    // inserted with no parameter values.
                    if (parameters != null)
                    {
                        foreach (RemoteTestStepParameter parameter in parameters)
                        {
                            // Dictionary.Add throws ArgumentException when two parameters share a
                            // name, and ArgumentNullException for a null name. The catch below
                            // logs it and rethrows, so the whole link request fails.
                            remoteParameters.Add(parameter.Name, parameter.Value);
                        }
                    }
                    // positionToUse may be null, leaving placement of the linked step to
                    // InsertLink. The returned value is the new test step id and is passed back to
                    // the caller unchanged.
                    int result = testCaseManager.InsertLink(userId, testCaseId, positionToUse, linkedTestCaseId, remoteParameters, true);

                    //Log the functionality
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddLink");
                    Logger.Flush();
                    return result;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddLink", exception);
                    Logger.Flush();
                    throw;
                }
            }
            else
            {
                //Not authorized for project, throw 
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_AddLink");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }
        #endregion

        #region Test Set Related Functions

        /// <summary>
        /// Retrieves the comments associated with a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set we want the comments for</param>
        /// <returns>The list of comments</returns>
        public List<RemoteComment> TestSet_RetrieveComments(string project_id, string test_set_id)
        {
            // The list starts empty so that an invalid test set id still returns an empty JSON
            // array rather than null.
            List<RemoteComment> comments = new List<RemoteComment>();

            //Apply the standard filters to make sure we have valid input
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            // A test set id of zero or less returns an empty list rather than a fault, and no
            // lookup is made.
            if (testSetId > 0)
            {
                comments = commentRetrieve(projectId, testSetId, DataModel.Artifact.ArtifactTypeEnum.TestSet);
            }

            return comments;
        }

        /// <summary>
        /// Adds a comment to a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set we're adding the comment to</param>
        /// <param name="remoteComment">The data item to add. If the new comment needs to be blank pass in a dummy DataObject.</param>
        /// <returns>data item</returns>
        public RemoteComment TestSet_CreateComment(string project_id, string test_set_id, RemoteComment remoteComment)
        {
            //Apply the standard filters to make sure we have valid input
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            // The URL's test set id is used only when the body has no positive ArtifactId. A
            // positive id already in the body is kept, even if it differs from test_set_id.
            if (remoteComment.ArtifactId < 1 && testSetId > 0)
            {
                remoteComment.ArtifactId = testSetId;
            }
            // The comment is always stored against the TestSet artifact type, whatever type
            // information the body carries.
            return createComment(projectId, remoteComment, DataModel.Artifact.ArtifactTypeEnum.TestSet);
        }

        /// <summary>
        /// Retrieves the test cases that have been specifically included in a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <returns>data item</returns>
        public List<RemoteTestCase> TestCase_RetrieveByTestSetId(string project_id, string test_set_id)
        {
            //Start the logging
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_RetrieveByTestSetId");

            //First lets make sure we're authenticated, will throw a webfault if not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Next we apply the standard filters to make sure we have valid input
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Make sure user is authorized to this project
            ProjectManager projectManager = new ProjectManager();
            // Value is safe to read directly because the HasValue check above has already rejected
            // the null case.
            if (projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                //See if we have the authorization to view test cases
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_RetrieveByTestSetId");
                    Logger.Flush();
                    // Viewing the test cases of a set needs the TestCase View permission. No
                    // permission on the test set itself is checked here.
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
                }

                //Initialize the return values
                TestSetManager testSetManager = new TestSetManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                try
                {
                    //Get the project's template id for later
                    TemplateManager templateManager = new TemplateManager();
                    // The template id is needed because custom property definitions are looked up
                    // per template, not per project.
                    int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //Get test cases from the test set
                    List<TestSetTestCaseView> artifacts = testSetManager.RetrieveTestCases3(projectId, testSetId, null, false);

                    //Get the list of custom properties for later
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

                    //We need to convert the list of internal artifacts to external view objects.
                    List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
                    foreach (DataModel.TestSetTestCaseView artifact in artifacts)
                    {
                        RemoteTestCase remoteTestCase = new RemoteTestCase();
                        // The object is added to the list before it is populated. Because the list
                        // holds the reference, the population calls below still show up in the
                        // returned item.
                        remoteTestCases.Add(remoteTestCase);
                        // PopulateTestCase copies the standard fields, and the custom properties
                        // are filled in by a separate call using the shared definitions.
                        PopulationFunctions.PopulateTestCase(remoteTestCase, artifact);

                        //Also need to populate the custom properties
                        PopulationFunctions.PopulateCustomProperties(remoteTestCase, artifact, customProperties);
                    }

                    //Log the functionality
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_RetrieveByTestSetId");
                    Logger.Flush();
                    return remoteTestCases;
                }
                catch (ArtifactNotExistsException)
                {
                    // Missing test sets or test cases become a 404. Other errors are not caught
                    // and are not logged with an exiting event.
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_RetrieveByTestSetId", Resources.Messages.TestCaseDetails_ArtifactNotExists);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.TestCaseDetails_ArtifactNotExists, HttpStatusCode.NotFound);
                }
            }
            else
            {
                //Not authorized for project, throw 
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestCase_RetrieveByTestSetId");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }
        #endregion

        /// <summary>
        /// Retrieves the test sets for a particular project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The test sets</returns>
        public List<RemoteTestSet> TestSet_Retrieve1(string project_id)
        {
            //Call the standard function
            return this.TestSet_Retrieve2(project_id, 1.ToString(), Int32.MaxValue.ToString(), null);
        }
    }
}
