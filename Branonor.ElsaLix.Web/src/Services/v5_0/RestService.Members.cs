using System;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// The members of the v5.0 REST service that its web method files share: the name of the project id
    /// parameter, the view permission check and the adding of a comment to an artifact
    /// </summary>
    public partial class RestService : RestServiceBase
    {
        /// <summary>The name of the project id parameter of the REST URLs (reported when it is not a number)</summary>
        private const string PARAMETER_PROJECT_ID = "project_id";

        /// <summary>
        /// Can the authenticated user view a type of artifact in a project
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="artifactType">The type of artifact</param>
        /// <returns>True if authorized</returns>
        private bool IsAuthorized(int projectId, Artifact.ArtifactTypeEnum artifactType)
        {
            return IsAuthorized(projectId, artifactType, Project.PermissionEnum.View);
        }

        /// <summary>
        /// Adds a comment to an artifact of a project
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteComment">The comment (its user defaults to the authenticated user, its date to now)</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <returns>The comment with its new id</returns>
        private RemoteComment createComment(int projectId, RemoteComment remoteComment, Artifact.ArtifactTypeEnum artifactType)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::createComment";

            //Make sure we are authenticated else sending back Unauthorized Status
            if (!IsAuthenticated || !AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;

            //Make sure we are authorized for the specific project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the remote comment is valid
            if (remoteComment == null || remoteComment.ArtifactId <= 0)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>("ArtifactID must be entered.", HttpStatusCode.BadRequest);
            }

            //Now insert the comment
            DiscussionManager discussionManager = new DiscussionManager();
            int commentUserId = (remoteComment.UserId.HasValue) ? remoteComment.UserId.Value : userId;
            if (remoteComment.CreationDate.HasValue)
            {
                remoteComment.CommentId = discussionManager.Insert(commentUserId, remoteComment.ArtifactId, artifactType, remoteComment.Text, remoteComment.CreationDate.Value, projectId, false, true);
            }
            else
            {
                remoteComment.CommentId = discussionManager.Insert(commentUserId, remoteComment.ArtifactId, artifactType, remoteComment.Text, projectId, false, true);
            }
            remoteComment.UserId = commentUserId;

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteComment;
        }
    }
}
