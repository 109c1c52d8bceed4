using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Web.Script.Serialization;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	/// <summary>
	/// The following implements the REST (Resource-oriented) version of the API
	/// </summary>
	public partial class RestService : RestServiceBase, IRestService
	{
		#region Methods used to update values

		/// <summary>
		/// Updates an existing requirement and its custom properties; the request must carry a
		/// requirement id, and the caller must belong to the project and hold Modify on
		/// requirements.
		/// </summary>
		public void Requirement_Update(string project_id, RemoteRequirement remoteRequirement)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Update");

			//Make sure we have a requirement
			if (!remoteRequirement.RequirementId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Update");
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Resources.Messages.Services_RequirementIdMissing);
			}

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Update");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			//Make sure we have an authenticated user id
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Update");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			// The cast is safe only because the HasValue check above has already thrown for a
			// missing user id.
			int userId = (int)AuthenticatedUserId;

			//Make sure that the user is a member of the project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			ProjectManager projectManager = new ProjectManager();
			// Membership is tested before the permission check so a user outside the project is
			// refused with the project message rather than a role message.
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Update");
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the user is capable of modifying this artifact type
			if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Update");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
			}

			try
			{
				//Get the template for the project
				int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				RequirementManager requirementManager = new RequirementManager();
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();

				//Get the current existing requirement
				Requirement requirement = requirementManager.RetrieveById3(projectId, remoteRequirement.RequirementId.Value, false);
				ArtifactCustomProperty customProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteRequirement.RequirementId.Value, Artifact.ArtifactTypeEnum.Requirement, true);

                //Check the existing requirement belongs to the project in the URL
                if (requirement.ProjectId != projectId)
                {
                    // This fault is raised inside the try block but is not one of the caught
                    // types, so it leaves the method unchanged and without the exit log entry.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

				//Now update the data from the remote requirement into the DB entity
				UpdateFunctions.UpdateRequirementData(projectTemplateId, requirement, remoteRequirement);
				// Custom property values are validated against the checked project id from the URL
				// and the requirement id carried in the request body.
				Dictionary<string, string> customValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref customProperty, remoteRequirement, projectId, Artifact.ArtifactTypeEnum.Requirement, (int)remoteRequirement.RequirementId, projectTemplateId);
				if (customValidationErrors != null && customValidationErrors.Count > 0)
				{
					throw CreateValidationException(customValidationErrors);
				}

				//Clone the requirement for the notification later, since we're updating it in-place on the serialized DB object
				Artifact oldArtifact = ArtifactHelper.Clone(requirement);
				ArtifactCustomProperty oldCustomProperty = CustomPropertyHelper.Clone(customProperty);

				//Update the requirement data
				requirementManager.Update(userId, projectId, new List<Requirement>() { requirement });
				//Update the custom properties
				customPropertyManager.ArtifactCustomProperty_Save(customProperty, userId);

				//Handle notifications
				try
				{
					//Create a manager object
					NotificationManager notificationManager = new NotificationManager();
					// Only the cloned copies are passed to the notifier, so the send depends on
					// the data captured before the save rather than on what the save left behind.
					notificationManager.SendNotificationForArtifact(oldArtifact, oldCustomProperty);
				}
				catch (Exception exception)
				{
					//Log the exception but do not abort
					Logger.LogErrorEvent("Requirement_Update", exception, "Sending message for Requirement #" + requirement.RequirementId + ".");
				}
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Update", exception.Message);
				// Concurrency conflicts are logged as warnings and converted, so a stale update is
				// reported to the caller rather than overwriting newer data.
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				// Only this exception becomes a 404; other exceptions from the managers propagate
				// without an exit log entry.
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Update", Resources.Messages.Services_RequirementNotFound);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
			}
		}

        #endregion

        #region Methods that retrieve collections of artifacts

        /// <summary>
        /// Lists requirements owned by the calling user together with their custom property values.
        /// </summary>
        public List<RemoteRequirement> Requirement_RetrieveForOwner()
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveForOwner");

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveForOwner");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			//Make sure we have an authenticated user id
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveForOwner");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			try
			{
				//Call the business object
				RequirementManager requirementManager = new RequirementManager();
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				// Passing the nullable user id with null filters returns every requirement owned
				// by the user across all of their projects, so no project membership or permission
				// check is made here.
				List<RequirementView> artifacts = requirementManager.RetrieveByOwnerId(userId, null, null, false);

				//Now populate the remote objects
				List<RemoteRequirement> remoteArtifacts = new List<RemoteRequirement>();
				foreach (RequirementView artifact in artifacts)
				{
					int projectTemplateId = new TemplateManager().RetrieveForProject(artifact.ProjectId).ProjectTemplateId;
					List<CustomProperty> customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Requirement, false, false, false);

					RemoteRequirement remoteArtifact = new RemoteRequirement();
					PopulationFunctions.PopulateRequirement(remoteArtifact, artifact);
					PopulationFunctions.PopulateCustomProperties(remoteArtifact, artifact, customPropertyList);
					// An owner with no requirements gets an empty list, not an error.
					remoteArtifacts.Add(remoteArtifact);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveForOwner");
				Logger.Flush();
				return remoteArtifacts;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveForOwner", exception);
				throw ConvertExceptions(exception);
			}
		}

		/// <summary>
		/// Lists the test cases that cover one requirement as requirement-to-test-case pairs; an
		/// uncovered requirement gives an empty list.
		/// </summary>
		public List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(string project_id, string requirement_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestCoverage");

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestCoverage");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			//Make sure we have an authenticated user id
			int? userId = AuthenticatedUserId;
			if (!userId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestCoverage");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			//Make sure that the user is a member of the project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestCoverage");
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the user is capable of viewing/listing this artifact type in this project
			//Not that to see requirement coverage you must be able to view test cases too
			if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestCoverage");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
			}

			try
			{
				//Call the business object
				TestCaseManager testCaseManager = new TestCaseManager();
				// The requirement id from the URL is passed straight through with no project
				// membership check on the requirement itself, so an id from another project only
				// yields what the manager returns for this project id.
				List<TestCase> artifacts = testCaseManager.RetrieveCoveredByRequirementId(projectId, requirementId);
				List<RemoteRequirementTestCaseMapping> remoteArtifacts = new List<RemoteRequirementTestCaseMapping>();
				foreach (TestCase artifact in artifacts)
				{
					RemoteRequirementTestCaseMapping remoteArtifact = new RemoteRequirementTestCaseMapping();
					// Each mapping reuses the requested requirement id rather than reading it from
					// the test case, so every entry in the list shares it.
					remoteArtifact.RequirementId = requirementId;
					remoteArtifact.TestCaseId = artifact.TestCaseId;
					remoteArtifacts.Add(remoteArtifact);
				}
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestCoverage");
				Logger.Flush();
				return remoteArtifacts;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_RetrieveTestCoverage", exception);
				Logger.Flush();
				// Unlike the other retrieval, the original exception is rethrown unchanged instead
				// of going through ConvertExceptions.
				throw;
			}
		}
		#endregion


		/// <summary>
		/// Marks a requirement as deleted after confirming membership, Delete permission and that
		/// the requirement is in the URL's project.
		/// </summary>
		public void Requirement_Delete(string project_id, string requirement_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Delete");

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Delete");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			//Make sure we have an authenticated user id
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Delete");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = (int)AuthenticatedUserId;

			//Make sure that the user is a member of the project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Delete");
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the user is capable of deleting this artifact type
			if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.Delete))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Delete");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
			}

			try
			{
				RequirementManager requirementManager = new RequirementManager();

				//Make sure the artifact we're going to delete is part of the project specified in the URL
				Requirement requirement = requirementManager.RetrieveById2(projectId, requirementId, false);
				// Only the project check runs before the delete; MarkAsDeleted flags the
				// requirement rather than removing the row.
				if (requirement.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Mark the requirement as deleted
				requirementManager.MarkAsDeleted(userId, projectId, requirementId);
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Delete", exception.Message);
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Delete", Resources.Messages.Services_RequirementNotFound);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Moves a requirement to the end of the list; requires Modify permission.
		/// </summary>
		public void Requirement_MoveToEnd(string project_id, string requirement_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_MoveToEnd");

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_MoveToEnd");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			//Make sure we have an authenticated user id
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_MoveToEnd");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = (int)AuthenticatedUserId;

			//Make sure that the user is a member of the project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_MoveToEnd");
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the user is capable of modifying this artifact type
			if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_MoveToEnd");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
			}

			// Unlike update and delete, concurrency exceptions are not caught here and reach the
			// caller unconverted.
			try
			{
				RequirementManager requirementManager = new RequirementManager();

				//Make sure the artifact we're going to move is part of the project specified in the URL
				if (requirementManager.RetrieveById2(projectId, requirementId, false).ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Move to the end of the list
				requirementManager.Move(userId, projectId, requirementId, null);
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_MoveToEnd", Resources.Messages.Services_RequirementNotFound);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Moves a requirement relative to a destination requirement; all three ids must parse as
		/// integers before any check runs.
		/// </summary>
		public void Requirement_Move(string project_id, string requirement_id, string destination_requirement_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Move");

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Move");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			//Make sure we have an authenticated user id
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Move");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = (int)AuthenticatedUserId;

			//Make sure that the user is a member of the project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
			int destinationRequirementId = RestUtils.ConvertToInt32(destination_requirement_id, "destination_requirement_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Move");
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the user is capable of modifying this artifact type
			if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Move");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
			}

			try
			{
				RequirementManager requirementManager = new RequirementManager();

				//Make sure the artifact we're going to move is part of the project specified in the URL
				if (requirementManager.RetrieveById2(projectId, requirementId, false).ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Make sure the target artifact is part of the project specified in the URL
				if (requirementManager.RetrieveById2(projectId, destinationRequirementId, false).ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Move the requirement
				requirementManager.Move(userId, projectId, requirementId, destinationRequirementId);
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Move", Resources.Messages.Services_RequirementNotFound);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Indents a requirement one level; requires Modify permission and that the requirement is
		/// in the URL's project.
		/// </summary>
		public void Requirement_Indent(string project_id, string requirement_id)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Indent");

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Indent");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}

			//Make sure we have an authenticated user id
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Indent");
				Logger.Flush();
				throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
			}
			int userId = (int)AuthenticatedUserId;

			//Make sure that the user is a member of the project
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
			ProjectManager projectManager = new ProjectManager();
			if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Indent");
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure that the user is capable of modifying this artifact type
			if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.Modify))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Indent");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
			}

			try
			{
				RequirementManager requirementManager = new RequirementManager();

				//Make sure the artifact we're going to move is part of the project specified in the URL
				if (requirementManager.RetrieveById2(projectId, requirementId, false).ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Indent the requirement
				requirementManager.Indent(userId, projectId, requirementId);
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Requirement_Indent", Resources.Messages.Services_RequirementNotFound);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
			}
		}

	}
}
