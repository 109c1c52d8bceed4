using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

using Newtonsoft.Json;

using System.ServiceModel.Web;
using System.ServiceModel.Activation;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
		#region ================ TEST RUNS ================
		/// <summary>
		/// Allows you to retrieve a single manual test run object using its ID
		/// </summary>
		/// <param name="test_run_id">The ID of the manual test run to retrieve</param>
		/// <param name="project_id">The ID of the project the test run belongs to</param>
		/// <returns>The matching test run object (includes Steps)</returns>
		public RemoteManualTestRun TestRun_RetrieveManualById(string project_id, string test_run_id)
        {
			const string METHOD_NAME = "TestRun_RetrieveManualById";

			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

			//First verify that we have been authenticated
			if (!IsAuthenticated)
			{
				// The exit is logged and flushed before each fault, so the log shows where the
				// call ended even when it throws.
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int? userId = AuthenticatedUserId;
			// Being authenticated is not enough on its own. A session without a user ID is refused
			// with the same Unauthorized status, because membership is looked up by that ID.
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Convert the parameters
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both IDs are converted before the project check, because the check compares against
            // the numeric project ID.
            int testRunId = RestUtils.ConvertToInt32(test_run_id, "test_run_id");


            ProjectManager projectManager = new ProjectManager();

            //Verify that the project exists and the current user is a member
            if (!projectManager.RetrieveForUser(userId.Value).Where(p => p.ProjectId == projectId).Any())
            {
                //If we are not a member, we raise an unauthorized fault
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that the user has permission to view test runs
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

			//We need to load the custom properties too
			TestRunManager testRunManager = new TestRunManager();
			CustomPropertyManager customPropertyManager = new CustomPropertyManager();
			TemplateManager templateManager = new TemplateManager();
			// The template ID is needed to read the custom property values of this run against the
			// project's definitions.
			int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

			// Only ArtifactNotExistsException is mapped to NotFound here. The NotFound fault
			// thrown inside the try is a different type and passes through unchanged. The template
			// lookup above sits outside the try, so its failures are not mapped.
			try
			{
				//Actually retrieve the item
				TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);

				//Make sure that the test run belongs to the specified project
				if (testRun == null || testRun.ProjectId != projectId)
				{
					Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, "Unable to locate requested test run");
					Logger.Flush();
					throw new WebFaultException<string>(Resources.Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
				}

				// Custom values are read only after the run is confirmed to belong to the
				// requested project.
				ArtifactCustomProperty customProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);

                //Populate and return the data item
                RemoteManualTestRun dataItem = new RemoteManualTestRun();
                // Base fields are set first, then the custom properties are added to the same
                // object.
                PopulationFunctions.PopulateManualTestRun(dataItem, testRun, projectId);
				PopulationFunctions.PopulateCustomProperties(dataItem, customProperties);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
				Logger.Flush();
				return dataItem;
			}
			catch (ArtifactNotExistsException)
			{
				//We need to return a specific exception back to the caller
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, "Unable to locate requested test run");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}

        /// <summary>
        /// Retrieves a list of test runs for the specified project (no filters)
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <returns>Array of test run objects</returns>
        public List<RemoteTestRun> TestRun_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction)
        {
            // Passes null for the filters, the same as a caller sending no filter list.
            return this.TestRun_Retrieve2(project_id, starting_row, number_of_rows, sort_field, sort_direction, null);
        }

        /// <summary>
        /// Retrieves a list of test runs for the specified project and filters
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <param name="remoteFilters">An optional array of (PropertyName, PropertyValue) filters</param>
        /// <returns>Array of test run objects</returns>
        public List<RemoteTestRun> TestRun_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            // Retrieve1 and Retrieve2 both log under this one name.
            const string METHOD_NAME = "TestRun_Retrieve";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //First verify that we have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            // A session without a user ID is refused, because the membership check below needs
            // that ID.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Paging values arrive as strings from the request and are converted before the
            // membership and permission checks run.
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // Null or empty falls back to EndDate. The check runs before Trim, so a value of only
            // spaces becomes an empty string rather than EndDate.
            string sortField = String.IsNullOrEmpty(sort_field) ? "EndDate" : sort_field.Trim();
            // A null direction sorts descending, and any other value except "desc" (in any case)
            // sorts ascending. So "DESC" gives descending, while "", "asc" or "down" all give
            // ascending.
            bool sortAsc = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            ProjectManager projectManager = new ProjectManager();

            //Verify that the project exists and the current user is a member
            if (!projectManager.RetrieveForUser(userId.Value).Where(p => p.ProjectId == projectId).Any())
            {
                //If we are not a member, we raise an unauthorized fault
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that the user has permission to view test runs
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            //Populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Next we need to get the template id
            TemplateManager templateManager = new TemplateManager();
            // The template is fetched so the custom property definitions match the project's
            // template.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Actually retrieve the items
            TestRunManager testRunManager = new TestRunManager();
            // Starting row and row count are passed through as converted, with no range check in
            // this method.
            List<TestRunView> testRuns = testRunManager.Retrieve(projectId, sortField, sortAsc, startingRow, numberRows, filters);

            //We need to retrieve the custom property fields we need
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Definitions are read once per call from the project's template and shared by every
            // row, rather than fetched again for each run.
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun);


            List<RemoteTestRun> dataItems = new List<RemoteTestRun>();
            foreach (TestRunView testRun in testRuns)
            {
                //Populate the remote data items
                RemoteTestRun dataItem = new RemoteTestRun();
                // Base fields are set first, then custom properties are added to the same object
                // using the shared definitions.
                PopulationFunctions.PopulateTestRun(dataItem, testRun, projectId);

                //Populate the custom properties
                PopulationFunctions.PopulateCustomProperties(dataItem, testRun, customProperties);

                dataItems.Add(dataItem);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
            Logger.Flush();
            return dataItems;
        }

        /// <summary>
        /// Retrieves a list of manual test runs for the specified project (no filters)
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <returns>Array of manul test run objects</returns>
        public List<RemoteManualTestRun> TestRun_RetrieveManual1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction)
        {
            // Passes null for the filters; Manual2 still adds the manual type filter.
            return this.TestRun_RetrieveManual2(project_id, starting_row, number_of_rows, sort_field, sort_direction, null);
        }

        /// <summary>
        /// Retrieves a list of manual test runs for the specified project and filters
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <param name="remoteFilters">An optional array of (PropertyName, PropertyValue) filters</param>
        /// <returns>Array of manual test run objects</returns>
        public List<RemoteManualTestRun> TestRun_RetrieveManual2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            // Manual1 and Manual2 both log under this one name.
            const string METHOD_NAME = "TestRun_RetrieveManual";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //First verify that we have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            // A session without a user ID is refused, because the membership check below needs
            // that ID.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = String.IsNullOrEmpty(sort_field) ? "EndDate" : sort_field.Trim();
            bool sortAsc = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            ProjectManager projectManager = new ProjectManager();

            //Verify that the project exists and the current user is a member
            if (!projectManager.RetrieveForUser(userId.Value).Where(p => p.ProjectId == projectId).Any())
            {
                //If we are not a member, we raise an unauthorized fault
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that the user has permission to view test runs
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            //Populate the type-filter with the correct type value for manual test runs
            if (remoteFilters == null)
            {
                remoteFilters = new List<RemoteFilter>();
            }
            // When the caller passes a list, the type filter is appended to that same list object,
            // not to a copy, so the caller's list grows by one entry. Manual1 passes null, so
            // there the new list holds only this filter.
            remoteFilters.Add(new RemoteFilter() { PropertyName = "TestRunTypeId", IntValue = (int)TestRun.TestRunTypeEnum.Manual });

            //Populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Next we need to get the template id
            TemplateManager templateManager = new TemplateManager();
            // The template is fetched so the custom property definitions match the project's
            // template.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Actually retrieve the items
            TestRunManager testRunManager = new TestRunManager();
            // The filters now include the manual type, so only manual runs are paged and counted
            // against number_of_rows.
            List<TestRunView> testRuns = testRunManager.Retrieve(projectId, sortField, sortAsc, startingRow, numberRows, filters);

            //We need to retrieve the custom property fields we need
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun);


            List<RemoteManualTestRun> dataItems = new List<RemoteManualTestRun>();
            foreach (TestRunView testRun in testRuns)
            {
                // Each listed row is loaded again with its steps, so a page of 25 rows costs 25
                // further retrievals on top of the list query. A row that comes back null is
                // skipped, so the result can hold fewer items than number_of_rows.
                TestRun testRun2 = testRunManager.RetrieveByIdWithSteps(testRun.TestRunId);
                if (testRun2 != null)
                {
                    //Populate the remote data items
                    RemoteManualTestRun dataItem = new RemoteManualTestRun();
                    // The copy loaded with steps is used for both the base fields and the custom
                    // properties, not the list view row.
                    PopulationFunctions.PopulateManualTestRun(dataItem, testRun2, projectId);

                    //Populate the custom properties
                    PopulationFunctions.PopulateCustomProperties(dataItem, testRun2, customProperties);

                    dataItems.Add(dataItem);
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
            return dataItems;
        }

        /// <summary>
        /// Retrieves a list of automated test runs for the specified project (no filters)
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <returns>Array of automated test run objects</returns>
        public List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction)
        {
            // Passes null for the filters; Automated2 still adds the automated type filter.
            return this.TestRun_RetrieveAutomated2(project_id, starting_row, number_of_rows, sort_field, sort_direction, null);
        }

        /// <summary>
        /// Retrieves a list of automated test runs for the specified project and filters
        /// </summary>
        /// <param name="project_id">The ID of the project we're retrieving test runs for</param>
        /// <param name="starting_row">The number of the first row to retrieve (used for paging)</param>
        /// <param name="number_of_rows">The number of rows to retrieve (used for paging)</param>
        /// <param name="sort_field">The field to sort the results by</param>
        /// <param name="sort_direction">The direction to sort by (ASC/DESC)</param>
        /// <param name="remoteFilters">An optional array of (PropertyName, PropertyValue) filters</param>
        /// <returns>Array of automated test run objects</returns>
        public List<RemoteAutomatedTestRun> TestRun_RetrieveAutomated2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            // Automated1 and Automated2 both log under this one name.
            const string METHOD_NAME = "TestRun_RetrieveAutomated";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //First verify that we have been authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            // A session without a user ID is refused, because the membership check below needs
            // that ID.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = String.IsNullOrEmpty(sort_field) ? "EndDate" : sort_field.Trim();
            bool sortAsc = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            ProjectManager projectManager = new ProjectManager();

            //Verify that the project exists and the current user is a member
            if (!projectManager.RetrieveForUser(userId.Value).Where(p => p.ProjectId == projectId).Any())
            {
                //If we are not a member, we raise an unauthorized fault
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Verify that the user has permission to view test runs
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            //Populate the type-filter with the correct type value for automated test runs
            if (remoteFilters == null)
            {
                remoteFilters = new List<RemoteFilter>();
            }
            // As in the manual list, the type filter is appended to the caller's own list when one
            // is passed. Automated1 passes null, so there the list holds only this filter.
            remoteFilters.Add(new RemoteFilter() { PropertyName = "TestRunTypeId", IntValue = (int)TestRun.TestRunTypeEnum.Automated });

            //Populate the filter hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Next we need to get the template id
            TemplateManager templateManager = new TemplateManager();
            // The template is fetched so the custom property definitions match the project's
            // template.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Actually retrieve the items
            TestRunManager testRunManager = new TestRunManager();
            // The filters now include the automated type, so only automated runs are paged and
            // counted against number_of_rows.
            List<TestRunView> testRuns = testRunManager.Retrieve(projectId, sortField, sortAsc, startingRow, numberRows, filters);

            //We need to retrieve the custom property fields we need
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun);


            List<RemoteAutomatedTestRun> dataItems = new List<RemoteAutomatedTestRun>();
            foreach (TestRunView testRun in testRuns)
            {
                //Populate the remote data items
                RemoteAutomatedTestRun dataItem = new RemoteAutomatedTestRun();
                // Automated rows are filled straight from the list view, with no second retrieval
                // per row as the manual list needs for its steps.
                PopulationFunctions.PopulateAutomatedTestRun(dataItem, testRun, projectId);

                //Populate the custom properties
                PopulationFunctions.PopulateCustomProperties(dataItem, testRun, customProperties);

                dataItems.Add(dataItem);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
            return dataItems;
        }
		#endregion
	}
}
