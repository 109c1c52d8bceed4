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
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The members of the v4.0 REST service that its web method files use and share: the names it logs under
    /// and the filtered requirement count behind Requirement_Count1
    /// </summary>
    public partial class RestService : RestServiceBase
    {
        /// <summary>The name of the class for logging (as some of the web method files name it)</summary>
        private const string CLASS = "Branonor.ElsaLix.Web.Services.v4_0.RestService::";

        /// <summary>The name of the class for logging (as some of the web method files name it)</summary>
        private const string className = "Branonor.ElsaLix.Web.Services.v4_0.RestService::";

        /// <summary>
        /// Counts the requirements of a project that match the filters
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteFilters">The filters (null for all requirements)</param>
        /// <returns>The number of requirements</returns>
        private long Requirement_Count2(string project_id, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS + "Requirement_Count2";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we are authenticated
            if (!IsAuthenticated || !AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Make sure we're authorized to access the project
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that the user may view requirements
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
            }

            RequirementManager requirementManager = new RequirementManager();
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            long count = requirementManager.Count(-1, projectId, filters, 0, false);

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return count;
        }
    }
}
