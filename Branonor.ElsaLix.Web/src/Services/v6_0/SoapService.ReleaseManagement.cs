using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
	public partial class SoapService
	{

		/// <summary>
		/// Retrieves the list of releases in the specified project
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="projectId">Id of the project</param>
		/// <param name="activeOnly">Do we only want to retrieve active (non-indented) releases, or also descendants</param>
		/// <returns>The requested releases</returns>
		public List<RemoteRelease> Release_Retrieve(RemoteCredentials credentials, int projectId, bool activeOnly)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve");

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to view releases in this project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Open))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
			}

			//Get the template Id associated to this project
			int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

			//Retrieve the releases
			ReleaseManager releaseManager = new ReleaseManager();
			// The first argument is the project id and the next three are boolean flags;
			// activeOnly is passed straight through, so its effect on which releases come back is
			// decided by ReleaseManager, not here.
			List<ReleaseView> releases = releaseManager.RetrieveByProjectId(projectId, activeOnly, true, false);

			//Next retrieve the custom properties for the artifact type
			List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, false, false, false);

			//Convert to remoteRelease object
			List<RemoteRelease> remoteReleases = new List<RemoteRelease>();
			foreach (ReleaseView release in releases)
			{
				RemoteRelease remoteRelease = new RemoteRelease();
				PopulationFunctions.PopulateRelease(remoteRelease, release);
				PopulationFunctions.PopulateCustomProperties(remoteRelease, release, customProperties);
				remoteReleases.Add(remoteRelease);
			}

			//Log exit
			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve");
			Logger.Flush();

			return remoteReleases;
		}

		/// <summary>
		/// Retrieves the list of releases in the specified project
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="projectId">Id of the project</param>
		/// <param name="remoteFilters">List of filters to apply</param>
		/// <param name="startingRow">The starting row (if paging)</param>
		/// <param name="numberOfRows">The number of rows to retrieve (if paging)</param>
		/// <returns>The requested releases</returns>
		public List<RemoteRelease> Release_Retrieve2(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve2");

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve2");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve2");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to view releases in this project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Open))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve2");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
			}

			//Get the template Id associated to this project
			int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

			//Get the filters as a hash
			Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

			//Retrieve the releases
			ReleaseManager releaseManager = new ReleaseManager();
			// Unlike Release_Retrieve, this overload passes explicit paging and the filter
			// hashtable; startingRow and numberOfRows go through unchanged, so any range checks on
			// them happen inside ReleaseManager.
			List<ReleaseView> releases = releaseManager.RetrieveByProjectId(0, projectId, startingRow, numberOfRows, filters, 0, false);

			//Next retrieve the custom properties for the artifact type
			List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, false, false, false);

			//Convert to remoteRelease object
			List<RemoteRelease> remoteReleases = new List<RemoteRelease>();
			foreach (ReleaseView release in releases)
			{
				RemoteRelease remoteRelease = new RemoteRelease();
				PopulationFunctions.PopulateRelease(remoteRelease, release);
				PopulationFunctions.PopulateCustomProperties(remoteRelease, release, customProperties);
				remoteReleases.Add(remoteRelease);
			}

			//Log exit
			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Retrieve2");
			Logger.Flush();

			return remoteReleases;
		}



		/// <summary>
		/// Retrieves a specific release
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="releaseId">The id of the release</param>
		/// <returns>The requested release object</returns>
		/// <exception cref="FaultException">Throws a:<br/>
		/// SessionNotAuthenticated - if the session has not been authenticated<br/>
		/// NotConnectedToProject - if user is not authorized to access the project<br/>
		/// AuthorizationViolation - if user is not permitted to access releases
		/// </exception>
		public RemoteRelease Release_RetrieveById(RemoteCredentials credentials, int projectId, int releaseId)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveById");

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveById");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveById");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to view releases in this project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Open))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveById");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
			}

			//Now populate the business objects and retrieve the requested release
			ReleaseManager releaseManager = new ReleaseManager();
			CustomPropertyManager customPropertyManager = new CustomPropertyManager();

			try
			{
				//Get the template Id associated to this project
				int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				//Retrieve the release and associated custom properties
				ReleaseView release = releaseManager.RetrieveById2(projectId, releaseId, false);
				// The custom properties are fetched before the project check below, so a release
				// from another project still costs this lookup before the fault is raised.
				ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, releaseId, Artifact.ArtifactTypeEnum.Release);

				//Make sure that they match the project passed-in
				if (release.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Convert to remote object
				RemoteRelease remoteRelease = new RemoteRelease();
				PopulationFunctions.PopulateRelease(remoteRelease, release);
				// A release may have no stored custom property row, in which case the returned
				// object keeps only its standard fields.
				if (artifactCustomProperties != null)
				{
					PopulationFunctions.PopulateCustomProperties(remoteRelease, artifactCustomProperties);
				}

				//Log exit
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveById");
				Logger.Flush();

				//Return the remote release object
				return remoteRelease;
			}
			catch (ArtifactNotExistsException)
			{
				//Log error
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveById", "Unable to locate requested release", "Application");
				Logger.Flush();

				//Otherwise return null since the artifact didn't exist
				return null;
			}
		}

		/// <summary>
		/// Updates the properties of an existing release in a project
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="remoteRelease">The remote release object we're updating</param>
		/// <exception cref="FaultException">Throws a:<br/>
		/// SessionNotAuthenticated - if the session has not been authenticated<br/>
		/// NotConnectedToProject - if user is not authorized to access the project<br/>
		/// AuthorizationViolation - if user is not permitted to modify releases 
		/// </exception>
		public void Release_Update(RemoteCredentials credentials, RemoteRelease remoteRelease)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Update");

			//Validate the remote release
			if (!remoteRelease.ReleaseId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Update");
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Resources.Messages.Services_ReleaseIdMissing);
			}

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Update");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;
			// The target project is taken from the submitted object itself, so the permission
			// checks below apply to the project the caller named in the payload.
			int projectId = remoteRelease.ProjectId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Update");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to modify releases in this project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Update");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyReleases);
			}

			//Now populate the business objects and update the release
			try
			{
				//Get the template Id associated to this project
				int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

				ReleaseManager releaseManager = new ReleaseManager();
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();

				//Retrieve the release (need the real release object for updating)
				Release release = releaseManager.RetrieveById3(projectId, remoteRelease.ReleaseId.Value, false);
				ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteRelease.ReleaseId.Value, Artifact.ArtifactTypeEnum.Release);

				//Make sure that it matches the project id passed-in
				if (release.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now update the physical release with the values from the remote object
				UpdateFunctions.UpdateReleaseData(release, remoteRelease);
				// The custom property collection is passed by ref so the helper can replace it,
				// for example when the release had none stored yet; the saved value below is
				// whichever instance comes back.
				Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteRelease, projectId, Artifact.ArtifactTypeEnum.Release, remoteRelease.ReleaseId.Value, projectTemplateId);
				// Validation failures abort before anything is written, so neither the release
				// fields nor the custom properties are saved when any message is returned.
				if (validationMessages != null && validationMessages.Count > 0)
				{
					throw CreateValidationException(validationMessages);
				}

				//Send the updated back to the database
				releaseManager.Update(new List<Release> { release }, userId, projectId);
				customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId);
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Update", exception.Message, "Application");
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				//Log error
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Update", "Unable to locate requested release", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Indents a release underneath the preceeding release
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="releaseId">The id of the release to indent</param>
		/// <exception cref="FaultException">Throws a:<br/>
		/// SessionNotAuthenticated - if the session has not been authenticated<br/>
		/// NotConnectedToProject - if user is not authorized to access the project<br/>
		/// AuthorizationViolation - if user is not permitted to modify releases
		/// </exception>
		public void Release_Indent(RemoteCredentials credentials, int projectId, int releaseId)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Indent");

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Indent");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Indent");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to modify releases in this project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Indent");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyReleases);
			}

			//Now populate the business objects and retrieve the release (need the real object since we're going to modify)
			try
			{
				ReleaseManager releaseManager = new ReleaseManager();

				//Make sure that it matches the project id passed-in
				if (releaseManager.RetrieveById(0, projectId, releaseId, false).ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Indent the artifact
				releaseManager.Indent(userId, projectId, releaseId);
			}
			catch (ArtifactNotExistsException)
			{
				//Log error
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Indent", "Unable to locate requested release", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Outdents a release from the preceeding release
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="releaseId">The id of the release to outdent</param>
		/// <exception cref="FaultException">Throws a:<br/>
		/// SessionNotAuthenticated - if the session has not been authenticated<br/>
		/// NotConnectedToProject - if user is not authorized to access the project<br/>
		/// AuthorizationViolation - if user is not permitted to modify releases
		/// </exception>
		public void Release_Outdent(RemoteCredentials credentials, int projectId, int releaseId)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Outdent");

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Outdent");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Outdent");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to modify releases in this project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Outdent");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyReleases);
			}

			//Now populate the business objects and retrieve the release (need the real object since we're going to modify)
			try
			{
				ReleaseManager releaseManager = new ReleaseManager();

				//Make sure that it matches the project id passed-in
				if (releaseManager.RetrieveById(0, projectId, releaseId, false).ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Outdent the artifact
				releaseManager.Outdent(userId, projectId, releaseId);
			}
			catch (ArtifactNotExistsException)
			{
				//Log error
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Outdent", "Unable to locate requested release", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Moves a release to the specified new location
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="releaseId">The id of the release to move</param>
		/// <param name="destinationReleaseId">The id of the release that will be the new parent of the moved release (null to make it a top-level item)</param>
		/// <exception cref="FaultException">Throws a:<br/>
		/// SessionNotAuthenticated - if the session has not been authenticated<br/>
		/// NotConnectedToProject - if user is not authorized to access the project<br/>
		/// AuthorizationViolation - if user is not permitted to modify releases
		/// </exception>
		public void Release_Move(RemoteCredentials credentials, int projectId, int releaseId, int? destinationReleaseId)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Move");

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Move");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Move");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to modify releases in this project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Move");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyReleases);
			}

			//Now populate the business objects and retrieve the release (need the real object since we're going to modify)
			try
			{
				ReleaseManager releaseManager = new ReleaseManager();
				ReleaseView release = releaseManager.RetrieveById2(projectId, releaseId, false);

				//Make sure that it matches the project id passed-in
				if (release.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Make sure that the destination release is also in the same project
				if (destinationReleaseId.HasValue)
				{
					// Without this check a release could be moved beneath a parent that belongs to
					// another project; a missing destination raises ArtifactNotExistsException and
					// the move is skipped without a fault.
					if (releaseManager.RetrieveById2(projectId, destinationReleaseId.Value, false).ProjectId != projectId)
					{
						throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
					}
				}

				//Move the artifact
				releaseManager.Move(userId, projectId, releaseId, destinationReleaseId);
			}
			catch (ArtifactNotExistsException)
			{
				//Log error
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Move", "Unable to locate requested release", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Deletes a specific release
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="releaseId">The id of the release</param>
		/// <exception cref="FaultException">Throws a:<br/>
		/// SessionNotAuthenticated - if the session has not been authenticated<br/>
		/// NotConnectedToProject - if user is not authorized to access the project<br/>
		/// AuthorizationViolation - if user is not permitted to delete releases
		/// </exception>
		public void Release_Delete(RemoteCredentials credentials, int projectId, int releaseId)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Delete");

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Delete");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Delete");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to delete releases in this project
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Delete))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Delete");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
			}

			//Now populate the business objects and retrieve the release (need the real object since we're going to modify)
			try
			{
				ReleaseManager releaseManager = new ReleaseManager();
				ReleaseView release = releaseManager.RetrieveById2(projectId, releaseId, false);

				//Make sure that it matches the project id passed-in
				if (release.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				// MarkAsDeleted flags the release as deleted rather than removing its row.
				releaseManager.MarkAsDeleted(userId, projectId, releaseId);
			}
			catch (OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Delete", exception.Message, "Application");
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				//Log error
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Delete", "Unable to locate requested release", "Application");
				Logger.Flush();
			}
		}

		/// <summary>
		/// Adds a test to a specific release
		/// </summary>
		/// <param name="credentials">The authentication token for the session</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="remoteReleaseTestCaseMapping">The mapping that should be added</param>
		/// <exception cref="FaultException">Throws a:<br/>
		/// SessionNotAuthenticated - if the session has not been authenticated<br/>
		/// NotConnectedToProject - if user is not authorized to access the project<br/>
		/// AuthorizationViolation - if user is not permitted to modify test cases
		/// </exception>
		public void Release_AddTestMapping(RemoteCredentials credentials, int projectId, RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping)
		{
			//Log entrance
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping");

			//Validate the credentials
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Validate that they have permission to this project
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Validate that they have permission to modify test cases in this project (because this is where it is stored)
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Create))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
			}
			try
			{
				// Unlike the release operations, this method does not verify that the release or
				// test case belongs to projectId; it relies on the project passed to AddToRelease.
				TestCaseManager testCaseManager = new TestCaseManager();
				List<int> testCaseIds = new List<int>();
				// The manager accepts a list of ids, so the single test case from the mapping is
				// wrapped in a one-element list.
				testCaseIds.Add(remoteReleaseTestCaseMapping.TestCaseId);
				testCaseManager.AddToRelease(projectId, remoteReleaseTestCaseMapping.ReleaseId, testCaseIds);
			}
			catch (EntityConstraintViolationException)
			{
				//This means they are trying to map an existing association - just ignore
			}
			catch (Exception exception)
			{
				// Any other error is logged and rethrown unchanged, so the exit event below is
				// written only when the call succeeds or the mapping already existed.
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping", exception);
				Logger.Flush();
				throw;
			}

			//Log exit
			Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping");
			Logger.Flush();

		}
	}
}
