using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.Net;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.Web.Services.v5_0;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService
    {
        /// <summary>
        /// Adds one or more comments to an incident
        /// </summary>
        /// <param name="project_id">The id of the incident's project</param>
        /// <param name="incident_id">The incident's id</param>
        /// <param name="remoteComments">The new comments to add</param>
        /// <returns>The comments with their new ids</returns>
        public List<RemoteComment> Incident_AddComments(string project_id, string incident_id, List<RemoteComment> remoteComments)
        {
            // Every early exit below logs the exiting event and flushes before throwing, the same
            // pattern as the other service methods.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_AddComments");

            //See if we are authenticated or not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_AddComments");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we were able to retrieve a userId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_AddComments");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ids from string to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

            //Make sure user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked first, then Modify rights on incidents; failing either gives
            // 401.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_AddComments");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that they are authorized to edit incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_AddComments");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyIncidents, HttpStatusCode.Unauthorized);
            }

            //Add the comments
            try
            {
                //Check that the incident is in the project
                IncidentManager incidentManager = new IncidentManager();
                // An incident id alone does not tie it to the route's project, so an incident from
                // another project is refused even if the caller may modify incidents there. A
                // missing incident surfaces as ArtifactNotExistsException and is answered with
                // 404.
                if (incidentManager.RetrieveById(incidentId).ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Now update the database, note comments are append only
                foreach (RemoteComment remoteComment in remoteComments)
                {
                    // The caller is the default author, but a UserId on the comment overrides it,
                    // so one call can record comments under other users. A null comment list fails
                    // in this loop and reaches the generic catch as 400.
                    int insertedUserId = userId.Value;
                    if (remoteComment.UserId.HasValue)
                    {
                        insertedUserId = remoteComment.UserId.Value;
                    }
                    // The creation date defaults to the current UTC time unless the comment
                    // supplies one, which is stored as given.
                    DateTime insertedDate = DateTime.UtcNow;
                    if (remoteComment.CreationDate.HasValue)
                    {
                        insertedDate = remoteComment.CreationDate.Value;
                    }

                    //Associate a new artifact comment to the incident optionally specifying the user and date of the comment
                    int commentId = incidentManager.InsertResolution(incidentId, remoteComment.Text, insertedDate, insertedUserId);
                    // The new id goes onto the request item and the same list is returned, so ids
                    // come back in the order the comments were sent.
                    remoteComment.CommentId = commentId;
                }

                return remoteComments;
            }
            catch (ArtifactNotExistsException ex)
            {
                // Only the fixed resource message is logged as a warning, while the caller gets
                // the exception's own message with 404.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_AddComments", Resources.Messages.Services_IncidentNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(ex.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_AddComments", exception);

                //Convert the exception, and return the service exception.
                throw new WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }
    }
}
