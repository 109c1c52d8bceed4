using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

using System.Web.Script.Services;
using System.Web.Services;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the REST/JSON/OData-based API endpoints for Spira
    /// </summary>
    public partial class RestService : RestServiceBase
    {
        /// <summary>
        /// Retrieves the various test case types associated with a project template
        /// </summary>
        /// <param name="project_template_id">The project template we're interested in</param>
        public List<RemoteTestCaseType> TestCase_RetrieveTypes(string project_template_id)
        {
            //First verify that the login details are correct
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveTypes");
                Logger.Flush();
                // Every exit path logs an exit event and flushes first, because the throw ends the
                // method and no shared finally block does it.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user
            int? userId = this.AuthenticatedUserId;
            // A session can pass IsAuthenticated yet have no user id. Both cases are rejected as
            // Unauthorized, since all later checks need a concrete user.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            //Make sure authenticated to access the project template
            TemplateManager templateManager = new TemplateManager();
            // The template check replaces the project membership check used by the project-scoped
            // endpoints, because types belong to the template rather than to a single project.
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            // Only the template view check guards this data; the endpoint takes no project id, so
            // project membership and test case view permission are never checked here.
            TestCaseManager manager = new TestCaseManager();
            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();

            // The permission failures above are thrown outside the try block, so they reach the
            // caller unchanged. Only failures while loading data are logged as errors and
            // converted.
            try
            {
                //Get the value list for the specified project template and static list
                List<TestCaseType> typesList = manager.TestCaseType_Retrieve(projectTemplateId, true);

                //Place these values into our list
                List<RemoteTestCaseType> returnList = new List<RemoteTestCaseType>();
                foreach (TestCaseType rawItem in typesList)
                {
                    RemoteTestCaseType item = new RemoteTestCaseType();
                    PopulationFunctions.PopulateTestCaseType(item, rawItem);
                    returnList.Add(item);

                    //Get the workflow id
                    item.WorkflowId = workflowManager.Workflow_GetForTestCaseType(rawItem.TestCaseTypeId);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveTypes");
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveTypes", exception);
                // Any data-layer exception is turned into a web fault here instead of leaking as
                // an unhandled server error.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the allowable workflow transitions for a test case based on its project membership and type/status
        /// </summary>
        /// <param name="project_id">The project being edited</param>
        /// <param name="testCase_type_id">The test case's type</param>
        /// <param name="testCase_status_id">The test case's status</param>
        /// <param name="is_creator">Is the user the test case's creator?</param>
        /// <param name="is_owner">Is the user the test case's owner?</param>
        public List<RemoteWorkflowTransition> TestCase_RetrieveWorkflowTransitions(string project_id, string testCase_type_id, string testCase_status_id, string is_creator, string is_owner)
        {
            //First verify that the login details are correct
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Each id is converted separately with its own parameter name, so a bad value is
            // reported against the argument that caused it. The conversion happens before any
            // authorization query runs.
            int testCaseTypeId = RestUtils.ConvertToInt32(testCase_type_id, "testCase_type_id");
            int testCaseStatusId = RestUtils.ConvertToInt32(testCase_status_id, "testCase_status_id");
            // The flags must parse as booleans, otherwise conversion fails before any database
            // access.
            bool isCreator = RestUtils.ConvertToBoolean(is_creator, "is_creator");
            bool isOwner = RestUtils.ConvertToBoolean(is_owner, "is_owner");

            //First we need to make sure that the user is a member of the specified project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before the permission check. An id for a project the user does
            // not belong to fails here with the project-specific message, not with the test case
            // permission message.
            if (!(projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure authenticated to view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            //Now retrieve the project role of the current user which we will need to get the workflow transitions
            List<RemoteWorkflowTransition> returnList = new List<RemoteWorkflowTransition>();
            // Membership was confirmed above, so a membership record is expected to exist for this
            // user and project. The role id is what limits the transitions to those this role may
            // perform.
            int projectRoleId = projectManager.RetrieveUserMembershipById(projectId, userId.Value).ProjectRoleId;

            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();

            //Get the workflow id for the test case's type
            int workflowId = workflowManager.Workflow_GetForTestCaseType(testCaseTypeId);

            //Now get the transitions
            List<TestCaseWorkflowTransition> testCaseTransitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, testCaseStatusId, projectRoleId, isCreator, isOwner);
            foreach (TestCaseWorkflowTransition transition in testCaseTransitions)
            {
                RemoteWorkflowTransition remoteTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteTransition, transition);
                returnList.Add(remoteTransition);
            }

            // Unlike the type and folder endpoints, this method has no try/catch and no exit
            // logging on success. Exceptions from the workflow manager reach the framework
            // unconverted.
            return returnList;
        }

        /// <summary>
        /// Retrieves the workflow field states for the specified test case type and status
        /// </summary>
        /// <param name="project_template_id">The project template we're editing</param>
        /// <param name="test_case_type_id">The test case's type</param>
        /// <param name="test_case_status_id">The test case's status</param>
        public List<RemoteWorkflowField> TestCase_RetrieveWorkflowFields(string project_template_id, string test_case_type_id, string test_case_status_id)
        {
            //First verify that the login details are correct
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int testCaseTypeId = RestUtils.ConvertToInt32(test_case_type_id, "test_case_type_id");
            int testCaseStatusId = RestUtils.ConvertToInt32(test_case_status_id, "test_case_status_id");

            //Make sure authenticated to access the project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            List<RemoteWorkflowField> returnList = new List<RemoteWorkflowField>();

            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();

            // The type id is not checked against projectTemplateId, so the field states returned
            // are those of whatever workflow the type maps to.
            int workflowId = workflowManager.Workflow_GetForTestCaseType(testCaseTypeId);

            //Now get the field states
            List<TestCaseWorkflowField> workflowFields = workflowManager.Workflow_RetrieveFieldStates(workflowId, testCaseStatusId);
            foreach (TestCaseWorkflowField workflowField in workflowFields)
            {
                RemoteWorkflowField field = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(field, workflowField);
                returnList.Add(field);
            }

            // An empty list is returned when the status has no field states configured. This
            // method also has no exception conversion.
            return returnList;
        }

        /// <summary>
        /// Retrieves the workflow field custom property states for the specified test case type and status
        /// </summary>
        /// <param name="project_template_id">The project template we're editing</param>
        /// <param name="testCase_type_id">The test case's type</param>
        /// <param name="testCase_status_id">The test case's status</param>
        public List<RemoteWorkflowCustomProperty> TestCase_RetrieveWorkflowCustomProperties(string project_template_id, string testCase_type_id, string testCase_status_id)
        {
            //First verify that the login details are correct
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int testCaseTypeId = RestUtils.ConvertToInt32(testCase_type_id, "testCase_type_id");
            int testCaseStatusId = RestUtils.ConvertToInt32(testCase_status_id, "testCase_status_id");

            //Make sure authenticated to access the project template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId), HttpStatusCode.Unauthorized);
            }

            List<RemoteWorkflowCustomProperty> returnList = new List<RemoteWorkflowCustomProperty>();

            TestCaseWorkflowManager workflowManager = new TestCaseWorkflowManager();

            //Get the workflow id
            int workflowId = workflowManager.Workflow_GetForTestCaseType(testCaseTypeId);

            //Now get the field states
            List<TestCaseWorkflowCustomProperty> workflowCustomProperties = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, testCaseStatusId);
            foreach (TestCaseWorkflowCustomProperty workflowCustomProperty in workflowCustomProperties)
            {
                RemoteWorkflowCustomProperty customProperty = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(customProperty, workflowCustomProperty);
                returnList.Add(customProperty);
            }

            return returnList;
        }

        /// <summary>
        /// Retrieves the entire tree-view of test case folders (in alphabetical order)
        /// </summary>
        /// <param name="project_id">The project we want to retrieve the test case folders for</param>
        public List<RemoteTestCaseFolder> TestCase_RetrieveFolders(string project_id)
        {
            // Only the folder and step endpoints log an entering event, so the entry and exit logs
            // match up only for these methods.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolders");

            //First verify that the login details are correct
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolders");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolders");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First we need to make sure that the user is a member of the specified project
            ProjectManager projectManager = new ProjectManager();
            if (!(projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolders");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure authenticated to view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolders");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            TestCaseManager manager = new TestCaseManager();

            try
            {
                //Get the list of folders from the database
                List<RemoteTestCaseFolder> returnList = new List<RemoteTestCaseFolder>();

                // The folder list comes back as a hierarchy view of the whole project, not
                // filtered by parent. The order of the result is the order returned by the
                // manager.
                List<TestCaseFolderHierarchyView> folders = manager.TestCaseFolder_GetList(projectId);
                foreach (TestCaseFolderHierarchyView folder in folders)
                {
                    RemoteTestCaseFolder item = new RemoteTestCaseFolder();
                    PopulationFunctions.PopulateTestCaseFolder(item, folder);
                    returnList.Add(item);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolders");
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFolders", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the test case folders for a specific project and parent folder
        /// </summary>
        /// <param name="project_id">The project we want to retrieve the test case folders for</param>
        /// <param name="parent_test_case_folder_id">This is the null, 'empty' or integer value corresponding to a test case folder ID.</param>
        /// <param name="release_id">Use null for all folders, else limit to folders linked to a particular release</param>
        public List<RemoteTestCaseFolder> TestCase_RetrieveFoldersByParent(string project_id, string parent_test_case_folder_id, string release_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFoldersByParent");

            //First verify that the login details are correct
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // This is nullable: a null or empty value means no parent filter. An integer selects
            // the children of that folder.
            int? testCaseFolderId = RestUtils.ConvertToInt32Nullable(parent_test_case_folder_id, "parent_test_case_folder_id");
            // When a release is given, the release-specific view is queried. When it is absent,
            // all folders under the parent are returned.
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //First we need to make sure that the user is a member of the specified project
            ProjectManager projectManager = new ProjectManager();
            if (!(projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure authenticated to view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            TestCaseManager manager = new TestCaseManager();

            try
            {
                //Get the list of folders from the database
                List<RemoteTestCaseFolder> returnList = new List<RemoteTestCaseFolder>();

                //See if it involves a release
                if (releaseId.HasValue)
                {
                    // The release value is only read after HasValue, so the null case never
                    // reaches this call.
                    List<TestCaseFolderReleaseView> folders = manager.TestCaseFolder_GetByParentIdForRelease(projectId, testCaseFolderId, releaseId.Value);
                    foreach (TestCaseFolderReleaseView folder in folders)
                    {
                        RemoteTestCaseFolder item = new RemoteTestCaseFolder();
                        PopulationFunctions.PopulateTestCaseFolder(item, folder);
                        returnList.Add(item);
                    }
                }
                else
                {
                    List<TestCaseFolder> folders = manager.TestCaseFolder_GetByParentId(projectId, testCaseFolderId);
                    foreach (TestCaseFolder folder in folders)
                    {
                        RemoteTestCaseFolder item = new RemoteTestCaseFolder();
                        PopulationFunctions.PopulateTestCaseFolder(item, folder);
                        returnList.Add(item);
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFoldersByParent");
                Logger.Flush();

                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveFoldersByParent", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of parameters and bound values for a specific test step
        /// </summary>
        /// <param name="project_id">The project</param>
        /// <param name="test_case_id">The test case's id</param>
        /// <param name="test_step_id">The id of the test step</param>
        public List<RemoteTestStepParameter> TestCase_RetrieveStepParameters(string project_id, string test_case_id, string test_step_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepParameters");

            //First verify that the login details are correct
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepParameters");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepParameters");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");
            int testStepId = RestUtils.ConvertToInt32(test_step_id, "test_step_id");

            //First we need to make sure that the user is a member of the specified project
            ProjectManager projectManager = new ProjectManager();
            if (!(projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId)))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepParameters");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure authenticated to view test cases
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepParameters");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
            }

            TestCaseManager manager = new TestCaseManager();

            try
            {
                //Make sure this test case belongs to the correct project
                TestCase testCase = manager.RetrieveByIdWithSteps(projectId, testCaseId, false);
                // The test case is fetched by id, so this comparison rejects a test case id that
                // belongs to another project even though the caller may view the project given in
                // the URL. The failure is reported as an authorization fault, not as "not found",
                // so the caller learns nothing about test cases in other projects.
                if (testCase.ProjectId != projectId)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Make sure that the step belongs to this test case
                if (testCase.TestSteps.FirstOrDefault(s => s.TestStepId == testStepId) == null)
                {
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
                }

                //Get the values
                List<TestStepParameter> fields = manager.RetrieveParameterValues(testStepId);

                //Place these values into our list
                List<RemoteTestStepParameter> returnList = new List<RemoteTestStepParameter>();
                foreach (TestStepParameter rawField in fields)
                {
                    RemoteTestStepParameter field = new RemoteTestStepParameter();
                    // Only the name and value are copied, so any other data on the stored
                    // parameter is not returned.
                    field.Name = rawField.Name;
                    field.Value = rawField.Value;
                    returnList.Add(field);
                }

                // This success path returns without logging an exit event or flushing, unlike the
                // folder endpoints.
                return returnList;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepParameters", exception.Message, "Application");
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestCase_RetrieveStepParameters", exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
