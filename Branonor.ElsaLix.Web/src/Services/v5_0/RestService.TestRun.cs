/*
 * Exposes REST endpoints for test runs: reading one manual run by id, paged lists of all, manual
 * or automated runs (optionally filtered, or narrowed to one test case), and deleting a run. The
 * endpoints that do the work follow the same sequence: log entry, reject unauthenticated callers
 * or those without a user id, parse the string route values, confirm the user belongs to the
 * project, check the artifact permission, then call TestRunManager and map results through
 * PopulationFunctions into serializable remote objects. The numbered "1" overloads forward to
 * their "2" counterparts with no filters. The manual, automated and test-case variants add their
 * own filter before the shared retrieval path runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region TestRun

        /// <summary>
        /// Returns one manual test run with its steps and custom property values, after checking
        /// that the run belongs to the project in the route. A run that does not exist surfaces as
        /// ArtifactNotExistsException and is mapped to a 404 fault.
        /// </summary>
        public RemoteManualTestRun TestRun_RetrieveManualById(string project_id, string test_run_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManualById");
            //Verify the user is authenticated, if not throw fault
            if (!IsAuthenticated)
            {
                // Each early exit logs and flushes before throwing, so the trace has an exit event
                // matching the entering one even when the request ends in a fault.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManualById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Being authenticated is not enough on its own; a missing user id is also rejected
            // with 401, and this guarantees the later (int)userId cast cannot fail.
            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManualById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Route values arrive as strings and are converted before any project lookup, so a
            // malformed id is handled by RestUtils before authorization runs.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testRunId = RestUtils.ConvertToInt32(test_run_id, "test_run_id");

            //Make sure the user is authorized for the specified project
            ProjectManager projectManager = new ProjectManager();
            // Project membership check: the caller must have the requested project in their
            // project list, otherwise a 401 fault carries the project id in its message.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser((int)userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManualById");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user is authorized to view test runs in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManualById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            TestRunManager testRunManager = new TestRunManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            //Try and get the test run..
            try
            {
                // The project's template id is needed because custom property values are looked up
                // per template as well as per project.
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                // Loads the run together with its steps, because the manual representation
                // includes them.
                DataModel.TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);
                // A run from a different project is rejected, so this endpoint only returns runs
                // of the project named in the route.
                if (testRun != null && testRun.ProjectId != projectId)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManualById");
                    Logger.Flush();
                    // This fault is thrown inside the try, but only ArtifactNotExistsException is
                    // caught below, so it reaches the client unchanged.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // Loads this run's custom property values, keyed by project, template, run id and
                // artifact type.
                ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);

                //Convert into a RemoteManualTestRun object for serialization and return it...
                RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                // The standard fields and steps are copied first, and the custom property values
                // are then added to the same object.
                PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, artifactCustomProperties);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManualById");
                Logger.Flush();
                return remoteTestRun;
            }
            catch (ArtifactNotExistsException)
            {
                // The not-found path logs a warning rather than an exit event and returns 404 with
                // the missing-artifact message.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManualById", "Unable to locate requested test run", EventLogNames.Application);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Unfiltered overload: passes a null filter list, so only project, paging and sorting
        /// restrict the results.
        /// </summary>
        public List<RemoteTestRun> TestRun_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction)
        {
            return this.TestRun_Retrieve2(project_id, starting_row, number_of_rows, sort_field, sort_direction, null);
        }

        /// <summary>
        /// Returns one page of test runs of any type, sorted and filtered. Each row is built from
        /// the list view rather than by reloading the full run.
        /// </summary>
        public List<RemoteTestRun> TestRun_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Retrieve");
            //Verify the user is authenticated, if not throw fault
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Retrieve");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // A null or empty sort field falls back to "EndDate"; otherwise the value is trimmed,
            // e.g. " Name " becomes "Name". A whitespace-only value trims to an empty string and
            // is passed on as such.
            string sortField = (string.IsNullOrEmpty(sort_field)) ? "EndDate" : sort_field.Trim();
            // Ascending unless the direction is missing or equals "desc" in any casing: null gives
            // descending, "DESC" gives descending, and "asc" or any other text gives ascending.
            bool sortAscending = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            //Make sure the user is authorized for the specified project
            ProjectManager projectManager = new ProjectManager();
            // Same membership check as the by-id endpoint, using the user id already verified as
            // non-null.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser((int)userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Retrieve");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user is authorized to view test runs in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Retrieve");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            //First we need to populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the template for this project
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Now call the business object method to retrieve test runs
            TestRunManager testRunManager = new TestRunManager();
            // Starting row and row count are passed through unchanged; paging and sort semantics
            // belong to the manager.
            List<TestRunView> testRunViews = testRunManager.Retrieve(projectId, sortField, sortAscending, startingRow, numberOfRows, filters);

            //Also get the custom property definitions
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestRun);

            //Convert into RemoteTestRun objects for serialization and return them...
            List<RemoteTestRun> remoteTestRuns = new List<RemoteTestRun>();
            // Custom property definitions are loaded once per request and reused for every row,
            // while each row's values come from its own view.
            foreach (TestRunView testRunView in testRunViews)
            {
                RemoteTestRun remoteTestRun = new RemoteTestRun();
                PopulationFunctions.PopulateTestRun(remoteTestRun, testRunView, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRunView, customProperties);
                remoteTestRuns.Add(remoteTestRun);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Retrieve");
            Logger.Flush();
            return remoteTestRuns;

        }

        /// <summary>
        /// Unfiltered overload for manual runs; the type filter is still added by the method it
        /// forwards to.
        /// </summary>
        public List<RemoteManualTestRun> TestRun_RetrieveManual1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction)
        {
            return this.TestRun_RetrieveManual2(project_id, starting_row, number_of_rows, sort_field, sort_direction, null);
        }

        /// <summary>
        /// Returns a page of manual test runs. The list query supplies the ids, and each run is
        /// then reloaded with its steps, so each page costs one extra retrieval per row.
        /// </summary>
        public List<RemoteManualTestRun> TestRun_RetrieveManual2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManual");

            //Verify the user is authenticated, if not throw fault
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManual");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManual");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = (string.IsNullOrEmpty(sort_field)) ? "EndDate" : sort_field.Trim();
            bool sortAscending = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            //Make sure the user is authorized for the specified project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser((int)userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManual");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user is authorized to view test runs in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManual");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            //Make sure we have a manual test run filter
            if (remoteFilters == null)
            {
                // A null list is replaced so the type filter can always be appended; when the
                // caller supplies a list, the filter is added to that same list.
                remoteFilters = new List<RemoteFilter>();
            }
            // Restricts the query to manual runs via the TestRunTypeId property, combined with any
            // caller filters.
            remoteFilters.Add(new RemoteFilter { IntValue = (int)TestRun.TestRunTypeEnum.Manual, PropertyName = "TestRunTypeId" });

            //First we need to populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the template for this project
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Now call the business object method to retrieve test runs
            TestRunManager testRunManager = new TestRunManager();
            // Paging applies to this list query, so the page size limits how many runs are
            // reloaded below.
            List<TestRunView> testRunViews = testRunManager.Retrieve(projectId, sortField, sortAscending, startingRow, numberOfRows, filters);

            //Also get the custom property definitions
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestRun);

            //Convert into RemoteManualTestRun objects for serialization and return them...
            List<RemoteManualTestRun> remoteTestRuns = new List<RemoteManualTestRun>();
            // Each row is reloaded as a full DataModel.TestRun, because the list view does not
            // carry the steps.
            foreach (TestRunView testRunView in testRunViews)
            {
                //Now build the test run steps list too
                DataModel.TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunView.TestRunId);
                // Runs that come back null are skipped, so the result can hold fewer items than
                // the page returned.
                if (testRun != null)
                {
                    RemoteManualTestRun remoteTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(remoteTestRun, testRun, projectId);
                    // Unlike the generic list, custom property values here are read from the
                    // reloaded run rather than from the view.
                    PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRun, customProperties);
                    remoteTestRuns.Add(remoteTestRun);
                }
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveManual");
            return remoteTestRuns;
        }

        /// <summary>
        /// Unfiltered overload for automated runs; the type filter is still added by the method it
        /// forwards to.
        /// </summary>
        public List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction)
        {
            return this.TestRun_RetrieveAutomated2(project_id, starting_row, number_of_rows, sort_field, sort_direction, null);
        }

        /// <summary>
        /// Returns a page of automated test runs. The flow is the same as the generic list, but
        /// with an injected type filter and the automated mapping, and no per-row reload.
        /// </summary>
        public List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveAutomated");

            //Verify the user is authenticated, if not throw fault
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveAutomated");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (userId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveAutomated");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = (string.IsNullOrEmpty(sort_field)) ? "EndDate" : sort_field.Trim();
            bool sortAscending = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            //Make sure the user is authorized for the specified project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser((int)userId);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveAutomated");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure user is authorized to view test runs in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveAutomated");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            //Make sure we have an automated test run filter
            if (remoteFilters == null)
            {
                // As in the manual variant, a null list is replaced and a supplied list gets the
                // type filter appended to it.
                remoteFilters = new List<RemoteFilter>();
            }
            // Restricts results to runs of type AutomatedExecuted through the TestRunTypeId
            // filter.
            remoteFilters.Add(new RemoteFilter { IntValue = (int)TestRun.TestRunTypeEnum.AutomatedExecuted, PropertyName = "TestRunTypeId" });

            //First we need to populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the template for this project
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Now call the business object method to retrieve test runs
            TestRunManager testRunManager = new TestRunManager();
            List<TestRunView> testRunViews = testRunManager.Retrieve(projectId, sortField, sortAscending, startingRow, numberOfRows, filters);

            //Also get the custom property definitions
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestRun);

            //Convert into RemoteAutomatedTestRun objects for serialization and return them...
            List<RemoteAutomatedTestRun> remoteTestRuns = new List<RemoteAutomatedTestRun>();
            foreach (TestRunView testRunView in testRunViews)
            {
                RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
                // Maps each view into the automated representation, then adds its custom property
                // values using the shared definitions.
                PopulationFunctions.PopulateAutomatedTestRun(remoteTestRun, testRunView, projectId);
                PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRunView, customProperties);
                remoteTestRuns.Add(remoteTestRun);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_RetrieveAutomated");
            return remoteTestRuns;
        }

        /// <summary>
        /// Lists test runs of any type for one test case by adding a TestCaseId filter and
        /// delegating to the generic list, which performs authentication, authorization and paging.
        /// </summary>
        public List<RemoteTestRun> TestRun_RetrieveByTestCaseId(string project_id, string test_case_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            // The test case id is parsed here, before the delegated method checks authentication,
            // so a malformed value is handled by RestUtils first.
            int testCaseId = RestUtils.ConvertToInt32(test_case_id, "test_case_id");

            //Add a filter for the test case id
            if (remoteFilters == null)
            {
                remoteFilters = new List<RemoteFilter>();
            }
            // Appended to the caller's filters, so it combines with any other criteria they sent.
            remoteFilters.Add(new RemoteFilter { PropertyName = "TestCaseId", IntValue = testCaseId });

            return this.TestRun_Retrieve2(project_id, starting_row, number_of_rows, sort_field, sort_direction, remoteFilters);
        }

        /// <summary>Deletes an existing test Run in the system</summary>
        /// <param name="project_id">The ID of the project you are retrieving from</param>
        /// <param name="test_run_id">The ID of the test run that you are deleting</param>
        public void TestRun_Delete(string project_id, string test_run_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Delete");
            //Verify the user is authenticated, if not throw fault
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Same two-step identity check as the other endpoints, written with HasValue; once it
            // passes, reading Value cannot fail.
            if (!this.AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int userId = this.AuthenticatedUserId.Value;

            int projectIdNumber = RestUtils.ConvertToInt32(project_id, "project_id");
            int testRunIdNumber = RestUtils.ConvertToInt32(test_run_id, "test_run_id");

            //Make sure the user is authorized for the specified project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            if (!projects.Any(p => p.ProjectId == projectIdNumber))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectIdNumber), HttpStatusCode.Unauthorized);
            }

            //Make sure user is authorized to delete test runs in this project
            if (!IsAuthorized(projectIdNumber, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Now call the business object to delete the remote test run.
                TestRunManager testRunManager = new TestRunManager();
                // The run is loaded first so its project can be compared before anything is
                // deleted.
                DataModel.TestRun testRun = testRunManager.RetrieveById(testRunIdNumber);
                if (testRun.ProjectId != projectIdNumber)
                {
                    // A run from another project is refused before Delete is called, so nothing is
                    // removed.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                // Delete receives both the run id and the project id.
                testRunManager.Delete(testRunIdNumber, projectIdNumber);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Delete", exception.Message, EventLogNames.Application);
                // A concurrency conflict is logged as a warning and rethrown in the form produced
                // by ConvertExceptions.
                throw this.ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                // A missing run is logged and the exception is swallowed, so deleting an id that
                // does not exist returns normally without a fault.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestRun_Delete", "Unable to locate requested test run", EventLogNames.Application);
                Logger.Flush();
            }
        }
        #endregion
    }
}
