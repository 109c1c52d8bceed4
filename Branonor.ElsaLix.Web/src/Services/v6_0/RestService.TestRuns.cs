using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The general test run retrieval that the other test run operations of the v6.0 REST service call
    /// </summary>
    public partial class RestService
    {
        /// <summary>
        /// Retrieves the test runs of a project (manual and automated) that match the filters
        /// </summary>
        /// <param name="project_id">Project to restrict to</param>
        /// <param name="starting_row">The starting row (1 = first row)</param>
        /// <param name="number_of_rows">Max # of rows to return</param>
        /// <param name="sort_field">The field to sort by (EndDate if none)</param>
        /// <param name="sort_direction">The sort direction (DESC if none)</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>The test runs</returns>
        public List<RemoteTestRun> TestRun_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestRun_Retrieve2";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated || !AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Convert the parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = (String.IsNullOrEmpty(sort_field)) ? "EndDate" : sort_field.Trim();
            bool sortAscending = (sort_direction == null || sort_direction.ToLowerInvariant() == "desc") ? false : true;

            //Make sure we are a member of the project with permission to view test runs
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
            }

            try
            {
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the test runs
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
                List<TestRunView> testRuns = new TestRunManager().Retrieve(projectId, sortField, sortAscending, startingRow, numberOfRows, filters);

                //Convert them, with their custom properties
                List<CustomProperty> customPropertyDefinitions = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestRun);
                List<RemoteTestRun> remoteTestRuns = new List<RemoteTestRun>();
                foreach (TestRunView testRunView in testRuns)
                {
                    RemoteTestRun remoteTestRun = new RemoteTestRun();
                    PopulationFunctions.PopulateTestRun(remoteTestRun, testRunView, projectId);
                    PopulationFunctions.PopulateCustomProperties(remoteTestRun, testRunView, customPropertyDefinitions);
                    remoteTestRuns.Add(remoteTestRun);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteTestRuns;
            }
            catch (WebFaultException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
    }
}
