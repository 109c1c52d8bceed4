using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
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
		/// Retrieves all the revisions that affect a particular artifact (requirement, incident, etc.)
		/// </summary>
		/// <param name="project_id">The id of the project</param>
		/// <param name="artifact_type_id">The artifact type we're using as a filter</param>
		/// <param name="artifact_id">The id of the artifact we're using as a filter</param>
		/// <param name="branch_id">The branch_id we're using as a filter (for 2w-sync)</param>
		/// <returns>List of remote object representing the AMs for the artifact</returns>
		/// <remarks>
		/// This operation can only be used internally by Spira since it does not return any
		/// actual code, just the details of the changesets.
		/// </remarks>
		public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForArtifact(string project_id, string branch_id, string artifact_type_id, string artifact_id)
		{
			// Revisions linked to one artifact, as change set details only, for the user's own
			// project. Access needs membership of the project and a role with the source code view
			// permission.
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveRevisionsForArtifact";

			Logger.LogEnteringEvent(METHOD_NAME);

			// Each failing check logs the exit and flushes before it throws, because these throws
			// sit outside the try block and would never reach the error logging below.
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			// Being signed in is not enough on its own; without a user id there is nothing to
			// check project membership against, so this case is refused too.
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Extract the values concerned
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			// The branch id is passed on as a raw string, with no parsing. Null or empty values go
			// straight to the source code manager.
			string branchId = branch_id;
			// ConvertToInt32 gets the parameter name so a conversion error can say which field was
			// bad. It runs before the try block, so its exceptions skip ConvertExceptions.
			int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
			int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

			//Make sure they are allowed to view the requested artifact
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
			// The project must be among those the user can see, or a 401 is returned. This comes
			// before the role lookup, so a user outside the project never learns anything about
			// roles.
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}

			//Get their project membership and role
			var projectMember = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
			// The membership is checked again here because a project listed for the user does not
			// by itself prove a membership row exists; without this the next line would
			// dereference null.
			if (projectMember == null)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}
			int projectRoleId = projectMember.ProjectRoleId;
			ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);
			bool isAuthorized = false;
			// A missing role record counts as no permission, so the call fails closed.
			if (projectRole != null && projectRole.IsSourceCodeView)
			{
				isAuthorized = true;
			}
			if (!isAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, System.Net.HttpStatusCode.Unauthorized);
			}

			try
			{
				//Populate the arrays and add to the list, note that we are not returning any actual code
				//This operation is only available internally to Spira so that it can display the revisions
				//that affect the artifact in the interface.
				var sourceCodeCommitsArray = new SourceCodeManager(projectId).RetrieveRevisionsForArtifact((Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, branchId);
				if (sourceCodeCommitsArray == null)
				{
					// A null from the manager comes back to the caller as null, not an empty list.
					// This early return also skips the exit log and flush.
					return null;
				}
				List<RemoteSourceCodeRevision> result = new List<RemoteSourceCodeRevision>();
				foreach (SourceCodeCommit sourceCodeCommit in sourceCodeCommitsArray)
				{
					RemoteSourceCodeRevision remoteObject = new RemoteSourceCodeRevision();
					// Each commit is copied into a new remote object, so the data model entities
					// are never serialized directly.
					PopulationFunctions.PopulateSourceCodeRevision(remoteObject, sourceCodeCommit);
					result.Add(remoteObject);
				}

				//Return the results
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return result;
			}
			catch (Exception exception)
			{
				//Log and convert exceptions
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				// Every failure inside the try becomes the service fault from ConvertExceptions,
				// with the original exception only in the log.
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves all the artifact associations for a given source code branch/revision
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <param name="branch_id">The branch ID (2w-sync specific)</param>
		/// <param name="revision_id">The ID of the source code revision</param>
		/// <returns>List of the artifacts that are associated with the revision</returns>
		public List<RemoteLinkedArtifact> SourceCode_RetrieveArtifactsForRevision(string project_id, string branch_id, string revision_id)
		{
			// This is the reverse lookup: the artifacts linked to one revision. It uses the same
			// project membership and source code view checks.
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveArtifactsForRevision";

			Logger.LogEnteringEvent(METHOD_NAME);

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
			string branchId = branch_id;
			// The revision id stays a string because revision identifiers need not be numeric, for
			// example hashes.
			string revisionId = revision_id;

			//Make sure they are allowed to view the requested artifact
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
			// A user outside the project gets 401 with the project id in the message, the same as
			// the revisions call.
			if (!projects.Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}

			//Get their project membership and role
			var projectMember = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
			if (projectMember == null)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
			}
			int projectRoleId = projectMember.ProjectRoleId;
			ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);
			bool isAuthorized = false;
			// Only the source code view flag is tested. The permissions on the linked artifacts
			// themselves are not checked here.
			if (projectRole != null && projectRole.IsSourceCodeView)
			{
				isAuthorized = true;
			}
			if (!isAuthorized)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewArtifact, System.Net.HttpStatusCode.Unauthorized);
			}

			try
			{
				//Populate the arrays and add to the list
				var associationsArray = new SourceCodeManager(projectId).RetrieveAssociationsForRevision(revisionId, branchId);
				if (associationsArray == null)
				{
					// A null association list is returned as null, without the exit log or flush.
					return null;
				}
				List<RemoteLinkedArtifact> result = new List<RemoteLinkedArtifact>();
				foreach (ArtifactLinkView artifactLink in associationsArray)
				{
					RemoteLinkedArtifact remoteObject = new RemoteLinkedArtifact();
					// Each link view is copied into a new remote object before it is returned.
					PopulationFunctions.PopulateArtifactLink(remoteObject, artifactLink);
					result.Add(remoteObject);
				}

				//Return the results
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return result;
			}
			catch (Exception exception)
			{
				//Log and convert exceptions
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw ConvertExceptions(exception);
			}
		}
	}
}
