using Newtonsoft.Json;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

using System;
using System.Net;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Provides additional REST-only functions for Spira
    /// </summary>
    /// <remarks>- initial version</remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        //***** THESE ARE THE REST-ONLY METHODS *****//

        #region Test Cases

        /// <summary>
        /// Retrieves a specified test step in a specific test case by its id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <param name="test_step_id">The id of the test step</param>
        /// <returns>The test step object</returns>
        /// <seealso cref="DataObjects.RemoteTestStep"/>
        /// <remarks>
        /// There is no corresponding SOAP method for this function
        /// <para>- Initial version</para>
        /// </remarks>
        public RemoteTestStep TestCase_RetrieveStepById(string project_id, string test_case_id, string test_step_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepById");

            //First verify that the user has been authenticated.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                // A missing or failed sign-in gets a plain 401 with no message body. The
                // permission failures below instead carry a message string.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // Being authenticated is not enough on its own. Every later step needs a concrete user
            // id for the project membership lookup, so a session without one is refused here.
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Each id string is converted before any permission check. Text that is not a number
            // is therefore rejected by RestUtils before the project lookups run.
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

            //First make sure that the user is part of the project and has permissions to edit/view the details
            //If not in project or don't have correct permissions throw a FaultException
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the full list of projects for the user. An id that is
            // valid but belongs to a project the user is not in is refused with 401 before any
            // artifact lookup, so callers cannot probe which items exist in other projects.
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has view steps rights
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                // View rights on test steps are checked separately from project membership, so a
                // member whose role lacks step access is still refused.
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSteps, HttpStatusCode.Unauthorized);
            }

            // The managers are created outside the try block, so any error in their constructors
            // is not logged or converted by the catch below.
            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            //Next we need to call the business-layer function that actually returns the step details
            try
            {
                //We need the template id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //See if any step exists with that id
                TestStepView testStepView = testCaseManager.RetrieveStepById2(testCaseId, testStepId, false);
                // A step id that matches nothing for this test case ends the call here with a null
                // result rather than a fault, so the caller receives an empty body. The ownership
                // check and custom property mapping below are skipped in that case.
                if (testStepView == null)
                {
                    return null;
                }

                //See if the test step has any custom properties, not a generic method so have to retrieve from the main
                //custom properties table and then do a conditional on whether it was returned or not
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testStepId, DataModel.Artifact.ArtifactTypeEnum.TestStep, true);

                //If the parent test case does not belong to the project then throw
                if (testCaseManager.RetrieveById(null, testStepView.TestCaseId).ProjectId != projectId)
                {
                    //Throw a fault exception
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now we have to convert the data-object
                RemoteTestStep remoteType = new RemoteTestStep();
                // Standard fields are filled first. PopulateCustomProperties then adds values on
                // top of the same object, so the order of these two calls must stay as it is.
                PopulationFunctions.PopulateTestStep(remoteType, testStepView, projectId);
                // The custom property record is looked up by step id alone, so it can be absent
                // for a step that has never had a value set. Only then is the object left without
                // custom property values instead of failing.
                if (artifactCustomProperty != null)
                {
                    PopulationFunctions.PopulateCustomProperties(remoteType, artifactCustomProperty);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepById");
                Logger.Flush();
                return remoteType;
            }
            catch (Exception exception)
            {
                //Log the exception in the system event log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepById", exception);
                // Every failure inside the try, including the ownership fault, passes through
                // ConvertExceptions. That keeps the error shape returned to REST clients the same
                // across these methods.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all the test steps in a particular test case
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_case_id">The id of the test case</param>
        /// <returns>The test step objects</returns>
        /// <seealso cref="DataObjects.RemoteTestStep"/>
        /// <remarks>
        /// There is no corresponding SOAP method for this function
        /// <para>- Initial version</para>
        /// </remarks>
        public List<RemoteTestStep> TestCase_RetrieveSteps(string project_id, string test_case_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveSteps");

            //First verify that the user has been authenticated.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //First make sure that the user is part of the project and has permissions to edit/view the details
            //If not in project or don't have correct permissions throw a FaultException
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has view test steps rights
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSteps, HttpStatusCode.Unauthorized);
            }

            // Both managers are shared by all steps in the loop, so only one instance of each is
            // created per request.
            TestCaseManager testCaseManager = new TestCaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            //Next we need to call the business-layer function that actually returns the test step details
            try
            {
                //We need the template id
                TemplateManager templateManager = new TemplateManager();
                // Custom property definitions belong to the project template rather than to the
                // project itself, so the template id must be resolved first.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //If the test case does not belong to the project then throw
                if (testCaseManager.RetrieveById(null, testCaseId).ProjectId != projectId)
                {
                    //Throw a fault exception
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Retrieve any custom properties associated with this test case's steps
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestStep, false, false, false);

                //Create the corresponding web-service object and copy over any custom buckets
                List<TestStepView> testStepViews = testCaseManager.RetrieveStepsForTestCase(testCaseId, false);
                // An existing test case with no steps gives an empty list, not null.
                List<RemoteTestStep> remoteTestSteps = new List<RemoteTestStep>();
                foreach (TestStepView testStepView in testStepViews)
                {
                    RemoteTestStep remoteTestStep = new RemoteTestStep();
                    PopulationFunctions.PopulateTestStep(remoteTestStep, testStepView, projectId);
                    // The custom property definitions are fetched once for the template and
                    // applied to every step, rather than being looked up once per step. The step
                    // view is passed as its base Artifact type so its custom fields can be read
                    // against those definitions.
                    PopulationFunctions.PopulateCustomProperties(remoteTestStep, testStepView, customProperties);
                    remoteTestSteps.Add(remoteTestStep);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveSteps");
                Logger.Flush();
                return remoteTestSteps;
            }
            catch (Exception exception)
            {
                //Log the exception in the system event log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveSteps", exception);
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region Test Steps

        /// <summary>
        /// Retrieves the requirements currently mapped to a particular test step
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_step_id">The id of the test step</param>
        /// <returns>The list of requirement test step mappings found</returns>
        /// <remarks>
        /// Maps to the same logic used by the SOAP function = RequirementTestStep_RetrieveByTestStepId_Coverage
        /// </remarks>
        public List<RemoteRequirementTestStepMapping> TestStep_RetrieveRequirementCoverage(string project_id, string test_step_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestStep_RetrieveRequirementCoverage");

            //First verify that the user has been authenticated.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

            //First make sure that the user is part of the project and has permissions to edit/view the details
            //If not in project or don't have correct permissions throw a FaultException
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), HttpStatusCode.Unauthorized);
            }

            // Make sure that the user has appropriate permissions
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestStep, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSteps, HttpStatusCode.Unauthorized);
            }

            //Next we need to call the business-layer function that actually returns the artifact details
            try
            {
                // The user's project membership and the View permission on test steps have already
                // been checked above, so no further checks are made on the requirement side.
                RequirementManager requirementManager = new RequirementManager();
                List<RemoteRequirementTestStepMapping> remoteMappings = new List<RemoteRequirementTestStepMapping>();

                //Load all of the requirements linked to the test step
                List<RequirementView> linkedRequirements = requirementManager.RequirementTestStep_RetrieveByTestStepId(0, projectId, testStepId, false);

                //Convert and add to the list of returned requirement mappings
                foreach (RequirementView linkedRequirement in linkedRequirements)
                {
                    // Each linked requirement becomes one mapping. The step id is copied from the
                    // request rather than from the requirement row, so every mapping in the list
                    // carries the same step id.
                    RemoteRequirementTestStepMapping remoteMapping = new RemoteRequirementTestStepMapping();
                    remoteMapping.RequirementId = linkedRequirement.RequirementId;
                    remoteMapping.TestStepId = testStepId;

                    //Add to output
                    remoteMappings.Add(remoteMapping);
                }

                // An unknown step or a step with no coverage both produce an empty list.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestStep_RetrieveRequirementCoverage");
                Logger.Flush();
                return remoteMappings;
            }
            catch (Exception exception)
            {
                //Log the exception in the system event log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestStep_RetrieveRequirementCoverage", exception);
                Logger.Flush();
                // This handler rethrows the original exception unchanged, so clients of this
                // method receive it without the ConvertExceptions mapping used elsewhere. The
                // flush is done first so the error entry is written out before the exception
                // leaves the method.
                throw;
            }
        }

        #endregion

        #region Test Sets

        /// <summary>
        /// Retrieves the list of parameters and their values defined at test set level
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <returns>The list of test set parameters</returns>
        /// <remarks>
        /// Called by the elsaLix.TestSet_RetrieveParameters REST web-method<br />
        /// version = 3.1.0
        /// </remarks>
        public List<RemoteTestSetParameter> TestSet_RetrieveParameters(string project_id, string test_set_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveParameters");

            //First verify that the user has been authenticated.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //First make sure that the user is part of the project and has permissions to view the details
            //If not in project or don't have correct permissions throw a FaultException
            ProjectManager projectManager = new ProjectManager();
            // This membership test applies to the test set methods in the same way as in the step
            // methods, so no data is read for a project the user does not belong to.
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has view test sets rights
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestSet, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveParameters");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();

            //Next we need to call the business-layer function that actually returns the values
            try
            {
                //Make sure test set belongs to project
                if (testSetManager.RetrieveById(projectId, testSetId, false).ProjectId != projectId)
                {
                    // A test set from another project is reported as an authorization violation
                    // rather than as not found, so the reply does not reveal that the set exists
                    // elsewhere.
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Now get parameter values
                List<TestSetParameter> parameters = testSetManager.RetrieveParameterValues(testSetId);

                //Convert to required return type
                List<DataObjects.RemoteTestSetParameter> outputParameters = new List<RemoteTestSetParameter>();
                foreach (TestSetParameter parameter in parameters)
                {
                    DataObjects.RemoteTestSetParameter outputParameter = new DataObjects.RemoteTestSetParameter();
                    // Each parameter keeps the id of the test case parameter it overrides together
                    // with the owning test set id, so clients can match values back to their
                    // definitions.
                    outputParameter.TestCaseParameterId = parameter.TestCaseParameterId;
                    outputParameter.TestSetId = parameter.TestSetId;
                    outputParameter.Name = parameter.Name;
                    outputParameter.Value = parameter.Value;

                    outputParameters.Add(outputParameter);
                }

                // A test set with no parameter values set gives an empty list.
                return outputParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                // Missing artifacts are logged only as a warning with their message, because a bad
                // id from a client is an expected outcome. Other errors are logged in full as
                // errors.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveParameters", exception.Message);

                //Convert the exceptions
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log the exception in the system event log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveParameters", exception);

                //Convert the exceptions
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of parameters and their values defined for a test-case within a test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set</param>
        /// <param name="test_set_test_case_id">The id of the test case within the test set</param>
        /// <returns>The list of test set test case parameters</returns>
        /// <remarks>
        /// Called by the elsaLix.TestSet_RetrieveTestCaseParameters REST web-method<br />
        /// version = 3.1.0
        /// </remarks>
        public List<RemoteTestSetTestCaseParameter> TestSet_RetrieveTestCaseParameters(string project_id, string test_set_id, string test_set_test_case_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveTestCaseParameters");

            //First verify that the user has been authenticated.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveTestCaseParameters");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveTestCaseParameters");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            int testSetTestCaseId = RestUtils.ConvertToInt32(test_set_test_case_id, "test_set_test_case_id");

            //First make sure that the user is part of the project and has permissions to view the details
            //If not in project or don't have correct permissions throw a FaultException
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(this.AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveTestCaseParameters");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId.ToString()), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user has view test cases rights
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveTestCaseParameters");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();

            //Next we need to call the business-layer function that actually returns the values
            try
            {
                //Make sure test set belongs to project
                if (testSetManager.RetrieveById(projectId, testSetId, false).ProjectId != projectId)
                {
                    // The test set is checked against the project first, and only after that the
                    // test set test case is checked against the set. Together these two checks
                    // stop an id from another project's set being read through a set the user is
                    // allowed to see.
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Make sure test set test case belongs to testset
                if (testSetManager.RetrieveTestCaseById2(testSetTestCaseId, false).TestSetId != testSetId)
                {
                    // The test set test case id is global, so without this comparison any entry
                    // could be read by pairing it with an unrelated test set id.
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Now get parameter values
                List<TestSetTestCaseParameter> parameters = testSetManager.RetrieveTestCaseParameterValues(testSetTestCaseId);

                //Convert to required return type
                List<DataObjects.RemoteTestSetTestCaseParameter> outputParameters = new List<RemoteTestSetTestCaseParameter>();
                foreach (TestSetTestCaseParameter parameter in parameters)
                {
                    DataObjects.RemoteTestSetTestCaseParameter outputParameter = new DataObjects.RemoteTestSetTestCaseParameter();
                    outputParameter.TestCaseParameterId = parameter.TestCaseParameterId;
                    // Values here are keyed by the test set test case rather than by the test set,
                    // so the same test case added twice to one set can carry different values in
                    // each entry.
                    outputParameter.TestSetTestCaseId = parameter.TestSetTestCaseId;
                    outputParameter.Name = parameter.Name;
                    outputParameter.Value = parameter.Value;

                    outputParameters.Add(outputParameter);
                }

                // An entry with no parameter values set gives an empty list.
                return outputParameters;
            }
            catch (ArtifactNotExistsException exception)
            {
                // As in TestSet_RetrieveParameters, a missing set or entry is recorded only as a
                // warning and then converted for the client.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveTestCaseParameters", exception.Message);

                //Convert the exceptions
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                //Log the exception in the system event log
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveTestCaseParameters", exception);

                //Convert the exceptions
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
