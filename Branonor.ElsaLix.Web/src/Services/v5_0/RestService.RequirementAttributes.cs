using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Resources;
using System.Web.UI;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	/// <summary>
	/// Implements the Rest service version 5.0
	/// </summary>
	/// <remarks>Version 5.0 is Deprecated. Please use version 6.0 instead.</remarks>
	public partial class RestService : RestServiceBase, IRestService
	{
		#region IRestService Members

		/// <summary>
		/// Outdents an existing requirement by one level.
		/// </summary>
		/// <param name="project_id">The project the requirement belongs to</param>
		/// <param name="requirement_id">The requirement we want to outdent</param>
		/// <remarks>
		/// Http method: PUT
		/// Url: projects/{project_id}/requirements/{requirement_id}/outdent
		/// </remarks>
		public void Requirement_Outdent(string project_id, string requirement_id)
		{
			const string METHOD = "Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Outdent";
			Logger.LogEnteringEvent(METHOD);

			//First we need to verify that the user has authenticated.
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			//Check that we have a valid internal user id as well
			if (!this.AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)this.AuthenticatedUserId;

			//Make entity IDs are proper format
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

			//Next thing we need to do is verify that the user does have access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
			ProjectForUserView project = projects.FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent(METHOD);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Next we need to verify that this user has rights to modify Requirements in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent(METHOD);
				Logger.Flush();
				throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
			}

			//Now surround the rest in a try...catch in case any of the business entities throw an error
			try
			{
				RequirementManager requirementManager = new RequirementManager();

				//We need to verify that the item being updated is part of the project being passed in.
				if (requirementManager.RetrieveById2(projectId, requirementId).ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
				}

				requirementManager.Outdent(userId, projectId, requirementId);
			}
			catch (ArtifactNotExistsException)
			{
				//Log and return as Http error
				Logger.LogWarningEvent(METHOD, Messages.Services_RequirementNotFound);
				Logger.Flush();
				throw new WebFaultException<string>(Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Retrieves the list of all comments attached to a requirement
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <param name="requirement_id">The ID of the requirement</param>
		/// <returns>List of comments for the requirement</returns>
		/// <remarks>
		/// Http method: GET
		/// Url: projects/{project_id}/requirements/{requirement_id}/comments
		/// </remarks>
		public List<RemoteComment> Requirement_RetrieveComments(string project_id, string requirement_id)
		{
			List<RemoteComment> remoteComments = new List<RemoteComment>();

			//Make entity IDs are proper format
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

			if (requirementId > 0)
			{
				remoteComments = this.commentRetrieve(projectId, requirementId, Artifact.ArtifactTypeEnum.Requirement);
			}
			return remoteComments;
		}

		/// <summary>
		/// Adds a comment to a requirement and sends a notification for it
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <param name="requirement_id">The ID of the requirement</param>
		/// <param name="remoteComment">The comment to add</param>
		/// <returns>The newly created comment</returns>
		/// <remarks>
		/// Url: projects/{project_id}/requirements/{requirement_id}/comments
		/// </remarks>
		public RemoteComment Requirement_CreateComment(string project_id, string requirement_id,
			RemoteComment remoteComment)
		{
			//Get the various IDs from the REST URL
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
			if (remoteComment != null && remoteComment.ArtifactId < 1 && requirementId > 0)
			{
				remoteComment.ArtifactId = requirementId;
			}

			//Create the remote comment
			RemoteComment newRemoteComment = this.createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.Requirement);

			//Now we need to send a notification. First we need to get the artifact
			//Notification doesn't prevent/abort the rest of the methods. Just Logs.
			int artifactId = -1;
			try
			{
				RequirementView requirement = new RequirementManager().RetrieveById2(null, remoteComment.ArtifactId, true);
				artifactId = requirement.RequirementId;
				if (requirement != null)
				{
					new NotificationManager().SendNotificationForArtifact(requirement, null, remoteComment.Text);
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_CreateComment()", exception,
					"Sending message for Requirement #" + artifactId + ".", EventLogNotificationGroup.Application);
			}
			return newRemoteComment;
		}

		/// <summary>
		/// Retrieves the list of all status values for requirements
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <returns>List of status values</returns>
		/// <remarks>
		/// Http method: GET
		/// Url: /projects/{project_id}/requirements/statuses
		/// </remarks>
		public List<RemoteRequirementStatus> Requirement_RetrieveStatuses(string project_id)
		{
			//First we need to verify that the user has authenticated.
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveStatuses");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			//Check that we have a valid internal user id as well
			if (this.AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveStatuses");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)this.AuthenticatedUserId;

			//Make entity IDs are proper format
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

			//Next thing we need to do is verify that the user does have access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
			ProjectForUserView project = projects.FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveStatuses");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Next we need to verify that this user has rights to view Requirements in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveStatuses");
				Logger.Flush();
				throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
			}

			//Now surround the rest in a try...catch in case any of the business entities throw an error
			RequirementManager requirementManager = new RequirementManager();
			try
			{
				List<RequirementStatus> statuses = requirementManager.RetrieveStatuses();

				//Map the list of requirement status fields
				List<RemoteRequirementStatus> statusList = new List<RemoteRequirementStatus>();
				foreach (RequirementStatus status in statuses)
				{
					RemoteRequirementStatus remoteStatus = new RemoteRequirementStatus();
					PopulationFunctions.PopulateRequirementStatus(remoteStatus, status);
					statusList.Add(remoteStatus);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveStatuses");
				Logger.Flush();
				return statusList;
			}
			catch (Exception exception)
			{
				//Log and return as Http error
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveStatuses", exception);
				throw this.ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves the list of all types of requirements
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <returns>List of requirement types</returns>
		/// <remarks>
		/// Http method: GET
		/// Url: /project/{project_id}/requirements/types
		/// </remarks>
		public List<RemoteRequirementType> Requirement_RetrieveTypes(string project_id)
		{
			//First we need to verify that the user has authenticated.
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTypes");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			//Check that we have a valid internal user id as well
			if (this.AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTypes");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)this.AuthenticatedUserId;

			//Make entity IDs are proper format
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

			//Next thing we need to do is verify that the user does have access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
			ProjectForUserView project = projects.FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTypes");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Next we need to verify that this user has rights to view Requirements in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTypes");
				Logger.Flush();
				throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
			}

			//Now surround the rest in a try...catch in case any of the business entities throw an error
			RequirementManager requirementManager = new RequirementManager();
			RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
			try
			{
				TemplateManager tmplManager = new TemplateManager();
				int templateId = tmplManager.RetrieveForProject(projectId).ProjectTemplateId;

				List<RequirementType> typeList = requirementManager.RequirementType_Retrieve(templateId, false, true);

				//Map the list of requirement types
				List<RemoteRequirementType> typeList2 = new List<RemoteRequirementType>();
				foreach (RequirementType type in typeList)
				{
					RemoteRequirementType remoteType = new RemoteRequirementType();
					PopulationFunctions.PopulateRequirementType(remoteType, type);
					typeList2.Add(remoteType);

					//Retrieve the WorkflowId for this type and assign to remote type object
					remoteType.WorkflowId = requirementWorkflowManager.Workflow_GetForRequirementType(type.RequirementTypeId);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTypes");
				Logger.Flush();
				return typeList2;
			}
			catch (Exception exception)
			{
				//Log and return as Http error
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTypes", exception);
				throw this.ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Retrieves the valid workflow transitions for a given requirement status, type and project
		/// as well as where any additional conditions are taken into account
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <param name="requirement_type_id">The ID of the requirement type</param>
		/// <param name="requirement_status_id">The ID of the requirement status</param>
		/// <param name="is_creator">Are they the creator of the requirement?</param>
		/// <param name="is_owner">Are they the owner of the requirement?</param>
		/// <returns>List of type/status transitions</returns>
		/// <remarks>
		/// Http method: GET
		/// Url: /project/{project_id}/requirements/types/{requirement_type_id}/statuses/{requirement_status_id}/transitions?is_creator={is_creator}&is_owner={is_owner}
		/// </remarks>
		public List<RemoteWorkflowTransition> Requirement_RetrieveWorkflowTransitions(string project_id, string requirement_type_id, string requirement_status_id, string is_creator, string is_owner)
		{
			//First we need to verify that the user has authenticated.
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowTransitions");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			//Check that we have a valid internal user id as well
			if (this.AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowTransitions");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)this.AuthenticatedUserId;

			//Make entity IDs are proper format
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementTypeId = RestUtils.ConvertToInt32(requirement_type_id, "requirement_type_id");
			int requirementStatusId = RestUtils.ConvertToInt32(requirement_status_id, "requirement_status_id");

			bool isCreator = RestUtils.ConvertToBoolean(is_creator, "is_creator");
			bool isOwner = RestUtils.ConvertToBoolean(is_owner, "is_owner");

			//Next thing we need to do is verify that the user does have access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
			ProjectForUserView project = projects.FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowTransitions");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Next we need to verify that this user has rights to view Requirements in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowTransitions");
				Logger.Flush();
				throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
			}

			List<RemoteWorkflowTransition> remoteList = new List<RemoteWorkflowTransition>();
			int userRoleId = projectManager.RetrieveUserMembershipById(projectId, userId).ProjectRoleId;

			RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
			//First we need to get the workflow
			int workflowId = requirementWorkflowManager.Workflow_GetForRequirementType(requirementTypeId);
			List<RequirementWorkflowTransition> transitions = requirementWorkflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, requirementStatusId, userRoleId, isCreator, isOwner);
			foreach (RequirementWorkflowTransition transition in transitions)
			{
				RemoteWorkflowTransition remoteTransition = new RemoteWorkflowTransition();
				PopulationFunctions.PopulateWorkflowTransition(remoteTransition, transition);
				remoteList.Add(remoteTransition);
			}
			return remoteList;
		}

		/// <summary>
		/// Retrieves the list of field states (active and required) for the specified
		/// workflow filter in the order they should appear on the screen
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <param name="requirement_type_id">The ID of the requirement type</param>
		/// <param name="requirement_status_id">The curent status of the requirement</param>
		/// <returns>List of workflow field states</returns>
		/// <remarks>
		/// Http method: GET
		/// Url: /project/{PROJECT_ID}/requirements/types/{REQUIREMENT_TYPE_ID}/statuses/{REQUIREMENT_STATUS_ID}/fields
		/// </remarks>
		public List<RemoteWorkflowField> Requirement_RetrieveWorkflowFields(string project_id, string requirement_type_id, string requirement_status_id)
		{
			//First we need to verify that the user has authenticated.
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowFields");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			//Check that we have a valid internal user id as well
			if (this.AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowFields");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)this.AuthenticatedUserId;

			//Make entity IDs are proper format
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementTypeId = RestUtils.ConvertToInt32(requirement_type_id, "requirement_type_id");
			int requirementStatusId = RestUtils.ConvertToInt32(requirement_status_id, "requirement_status_id");

			//Next thing we need to do is verify that the user does have access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
			ProjectForUserView project = projects.FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowFields");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Next we need to verify that this user has rights to view Requirements in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowFields");
				Logger.Flush();
				throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
			}

			List<RemoteWorkflowField> remoteList = new List<RemoteWorkflowField>();

			RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
			//First we need to get the workflow
			int workflowId = requirementWorkflowManager.Workflow_GetForRequirementType(requirementTypeId);
			List<RequirementWorkflowField> fields = requirementWorkflowManager.Workflow_RetrieveFieldStates(workflowId, requirementStatusId);
			foreach (RequirementWorkflowField field in fields)
			{
				RemoteWorkflowField remoteField = new RemoteWorkflowField();
				PopulationFunctions.PopulateWorkflowField(remoteField, field);
				remoteList.Add(remoteField);
			}
			return remoteList;
		}

		/// <summary>
		/// Retrieves the list of custom property field states (active and required) for the specified
		/// workflow filter in the order they should appear on the screen
		/// </summary>
		/// <param name="project_id">The ID of the project</param>
		/// <param name="requirement_type_id">The ID of the requirement type</param>
		/// <param name="requirement_status_id">The curent status of the requirement</param>
		/// <returns>List of workflow custom property states</returns>
		/// <remarks>
		/// Http method: GET
		/// Url: /project/{PROJECT_ID}/requirements/types/{REQUIREMENT_TYPE_ID}/statuses/{REQUIREMENT_STATUS_ID}/custom-properties
		/// </remarks>
		public List<RemoteWorkflowCustomProperty> Requirement_RetrieveWorkflowCustomProperties(string project_id, string requirement_type_id, string requirement_status_id)
		{
			//First we need to verify that the user has authenticated.
			if (!this.IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowCustomProperties");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			//Check that we have a valid internal user id as well
			if (this.AuthenticatedUserId == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowCustomProperties");
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)this.AuthenticatedUserId;

			//Make entity IDs are proper format
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementTypeId = RestUtils.ConvertToInt32(requirement_type_id, "requirement_type_id");
			int requirementStatusId = RestUtils.ConvertToInt32(requirement_status_id, "requirement_status_id");

			//Next thing we need to do is verify that the user does have access to this project
			ProjectManager projectManager = new ProjectManager();
			List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
			ProjectForUserView project = projects.FirstOrDefault(p => p.ProjectId == projectId);
			if (project == null)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowCustomProperties");
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Next we need to verify that this user has rights to view Requirements in this project
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveWorkflowCustomProperties");
				Logger.Flush();
				throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
			}

			List<RemoteWorkflowCustomProperty> remoteList = new List<RemoteWorkflowCustomProperty>();

			RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
			//First we need to get the workflow
			int workflowId = requirementWorkflowManager.Workflow_GetForRequirementType(requirementTypeId);
			List<RequirementWorkflowCustomProperty> rankedFields = requirementWorkflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, requirementStatusId);
			foreach (RequirementWorkflowCustomProperty rankedField in rankedFields)
			{
				RemoteWorkflowCustomProperty remoteRankedField = new RemoteWorkflowCustomProperty();
				PopulationFunctions.PopulateWorkflowCustomProperty(remoteRankedField, rankedField);
				remoteList.Add(remoteRankedField);
			}
			return remoteList;
		}
		#endregion
	}
}
