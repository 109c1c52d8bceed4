using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Collections;
using System.Net;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Properties;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Retrieves a list of history changes for an artifact
        /// </summary>
        /// <param name="project_id">The project we're editing</param>
        /// <param name="artifact_type_id">The artifact type we're retrieving</param>
        /// <param name="artifact_id">The artifact id we're retrieving</param>
        /// <param name="sort_property">The property to sort by (defaults to ChangeDate)</param>
        /// <param name="sort_direction">The direction to sort (defaults to DESC)</param>
        /// <param name="start_row">The starting row (1-based)</param>
        /// <param name="number_rows">The total number of rows to return</param>
        /// <returns>The filled history structure</returns>
        public List<RemoteHistoryChange> History_RetrieveForArtifact1(string project_id, string artifact_type_id, string artifact_id, string start_row, string number_rows, string sort_property, string sort_direction)
        {
            // This overload is the same call with no filters.
            return this.History_RetrieveForArtifact2(project_id, artifact_type_id, artifact_id, start_row, number_rows, sort_property, sort_direction, null);
        }

        /// <summary>
        /// Retrieves a list of history changes for an artifact
        /// </summary>
        /// <param name="project_id">The project we're editing</param>
        /// <param name="artifact_type_id">The artifact type we're retrieving</param>
        /// <param name="artifact_id">The artifact id we're retrieving</param>
        /// <param name="sort_property">The property to sort by (defaults to ChangeDate)</param>
        /// <param name="sort_direction">The direction to sort (defaults to DESC)</param>
        /// <param name="start_row">The starting row (1-based)</param>
        /// <param name="number_rows">The total number of rows to return</param>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <returns>The filled history structure</returns>
        public List<RemoteHistoryChange> History_RetrieveForArtifact2(string project_id, string artifact_type_id, string artifact_id, string start_row, string number_rows, string sort_property, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            // Both overloads share this method name, so their log entries cannot be told apart.
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::History_RetrieveForArtifact";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure we are authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Extract the values concerned
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
            // The start row is 1-based and passed through without checking, so zero or negative
            // values go to the history manager as they are.
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            // A null or empty sort property falls back to ChangeDate; other values are trimmed but
            // not validated.
            string sortProperty = (String.IsNullOrEmpty(sort_property)) ? "ChangeDate" : sort_property.Trim();
            // Only an exact "desc" in any case, or null, sorts descending. Any other text,
            // including an empty string or "descending", sorts ascending.
            bool sortAscending = (sort_direction == null) ? false : (sort_direction.ToLowerInvariant() == "desc") ? false : true;

            //Make sure they are allowed to view the requested artifact
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            Artifact.ArtifactTypeEnum artifactType = (Artifact.ArtifactTypeEnum)artifactTypeId;
            // Unlike the source code calls, this uses the view permission for the given artifact
            // type, not a source code flag.
            if (!IsAuthorized(projectId, artifactType, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Populate the filters structure
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Retrieve the change history
                HistoryManager historyManager = new HistoryManager();
                // The trailing 0 and true arguments are passed as fixed values to the history
                // manager.
                List<HistoryChangeView> historyChanges = historyManager.RetrieveByArtifactId(projectId, artifactId, (Artifact.ArtifactTypeEnum)artifactTypeId, sortProperty, sortAscending, filters, startRow, numberRows, 0, true);

                //Now convert to the appropriate remote object
                List<RemoteHistoryChange> remoteChanges = new List<RemoteHistoryChange>();
                foreach (HistoryChangeView historyChange in historyChanges)
                {
                    RemoteHistoryChange remoteChange = new RemoteHistoryChange();
                    PopulationFunctions.PopulateHistoryChangeSet(remoteChange, historyChange);
                    remoteChanges.Add(remoteChange);
                }

                //Return the results
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteChanges;
            }
            catch (Exception exception)
            {
                //Log and convert exceptions
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }
    }
}
