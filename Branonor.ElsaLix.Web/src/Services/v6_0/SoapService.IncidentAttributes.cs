using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ServiceModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Task = System.Threading.Tasks.Task;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
	/// <summary>
	/// Provides methods that can be called from remote computers using the SOAP protocol via HTTP callable web services.
	/// </summary>
	/// <remarks>
	/// Most methods require AUTHENTICATION and thus require users to pass in a valid username/password pair.
	/// </remarks>
	public partial class SoapService : SoapServiceBase, ISoapService
	{
		#region Incidents

		/// <summary>
		/// Creates an incident (bug, issue, enhancement, risk, etc.) in a specific project.
		/// </summary>
		/// <param name="remoteIncident">
		/// The local incident object should have ProjectId, Name and at least an IncidentTypeId. 
		/// It should NOT have a IncidentId,CreationDate or an LastUpdateDate.
		/// </param>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <returns>The incident object with the newly assigned IncidentId.</returns>
		public RemoteIncident Incident_Create(RemoteCredentials credentials, RemoteIncident remoteIncident)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Create";
			Logger.LogEnteringEvent(METHOD_NAME);

            if (remoteIncident.IncidentId != null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_IncidentIdNotNull);
            }

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Check that the user is authorized to connect to that project
			int userId = credentials.UserId;
			int projectId = remoteIncident.ProjectId;
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure that the user is authorized to create incidents
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Create))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateIncidents);
			}

			try
			{
				//Get the project template
				TemplateManager templateManager = new TemplateManager();
				int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Get the opener -- Default is the current user, unless specified otherwise
				int openerId = userId;
				if (remoteIncident.OpenerId.HasValue) openerId = remoteIncident.OpenerId.Value;

				//Make sure the incident is associated with the right project
				remoteIncident.ProjectId = projectId;

				//Add in the creation date, using the current server DateTime (UTC)
				DateTime creationDate = DateTime.UtcNow;
				if (remoteIncident.CreationDate.HasValue)
					creationDate = remoteIncident.CreationDate.Value;

				//Validate the custom properties before adding the incident
				ArtifactCustomProperty validationCustomProperty = null;
				Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteIncident, projectId, Artifact.ArtifactTypeEnum.Incident, 0, projectTemplateId);
				if (preValidationErrors != null && preValidationErrors.Count > 0)
				{
					throw CreateValidationException(preValidationErrors);
				}

				//Mark as triggering a notification
				Business.IncidentManager incidentManager = new IncidentManager();
				remoteIncident.IncidentId = incidentManager.Insert(
					projectId,
					remoteIncident.PriorityId,
					remoteIncident.SeverityId,
					openerId,
					remoteIncident.OwnerId,
					remoteIncident.TestRunStepIds,
					remoteIncident.Name,
					remoteIncident.Description,
					remoteIncident.DetectedReleaseId,
					remoteIncident.ResolvedReleaseId,
					remoteIncident.VerifiedReleaseId,
					remoteIncident.IncidentTypeId,
					remoteIncident.IncidentStatusId,
					creationDate,
					remoteIncident.StartDate,
					remoteIncident.ClosedDate,
					remoteIncident.EstimatedEffort,
					remoteIncident.ActualEffort,
					remoteIncident.RemainingEffort,
					remoteIncident.FixedBuildId,
					remoteIncident.ComponentIds,
					userId,
                    true);

				//Now we need to update any custom properties
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				ArtifactCustomProperty artifactCustomProperty = null;

				//Figure out how many custom properties there are and set the appropriate custom property fields
				Dictionary<string, string> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident,
					remoteIncident.ProjectId, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);

				//See if we have any validation errors and handle accordingly
				if (validationErrors != null && validationErrors.Count > 0)
				{
					throw CreateValidationException(validationErrors);
				}

				//Now save the custom properties
				customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                // Notify watchers
                incidentManager.SendCreationNotification(remoteIncident.IncidentId.Value, artifactCustomProperty);

                return remoteIncident;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
		}

		/// <summary>
		/// Adds a new incident severity to a project template
		/// </summary>
		/// <param name="remoteIncidentSeverity">The severity object to be added</param>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <param name="projectTemplateId">The id of the project template</param>
		/// <returns>The severity object with the newly assigned SeverityId.</returns>
		public RemoteIncidentSeverity Incident_AddSeverity(RemoteCredentials credentials, int projectTemplateId, RemoteIncidentSeverity remoteIncidentSeverity)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddSeverity";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the user details
			int userId = credentials.UserId;

			//Make sure that the user is authorized to edit the project template
			if (!(new TemplateManager()).IsAuthorizedToEditTemplate(userId, projectTemplateId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
			}

			try
			{
				//Add the new severity
				IncidentManager incidentManager = new IncidentManager();
				remoteIncidentSeverity.SeverityId = incidentManager.InsertIncidentSeverity(
					projectTemplateId,
					remoteIncidentSeverity.Name,
					remoteIncidentSeverity.Color,
					remoteIncidentSeverity.Active
				);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();

			return remoteIncidentSeverity;
		}

		/// <summary>
		/// Adds a new incident type to a project template
		/// </summary>
		/// <param name="remoteIncidentType">The incident type object to be added</param>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <param name="projectTemplateId">The id of the project template</param>
		/// <returns>The incident type object with the newly assigned IncidentTypeId.</returns>
		public RemoteIncidentType Incident_AddType(RemoteCredentials credentials, int projectTemplateId, RemoteIncidentType remoteIncidentType)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddType";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the user details
			int userId = credentials.UserId;

			//Make sure that the user is authorized to edit the project template
			if (!(new TemplateManager()).IsAuthorizedToEditTemplate(userId, projectTemplateId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
			}

			try
			{
				//Add the new type
				IncidentManager incidentManager = new IncidentManager();
                remoteIncidentType.IncidentTypeId = incidentManager.InsertIncidentType(
					projectTemplateId,
					remoteIncidentType.Name,
                    null,
                    remoteIncidentType.Issue,
                    remoteIncidentType.Risk,
                    false,
                    remoteIncidentType.Active
				);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();

			return remoteIncidentType;
		}

		/// <summary>
		/// Adds a new incident status to a project template
		/// </summary>
		/// <param name="remoteIncidentStatus">The incident status object to be added</param>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <param name="projectTemplateId">The id of the project template</param>
		/// <returns>The incident status object with the newly assigned IncidentStatusId.</returns>
		public RemoteIncidentStatus Incident_AddStatus(RemoteCredentials credentials, int projectTemplateId, RemoteIncidentStatus remoteIncidentStatus)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddStatus";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the user details
			int userId = credentials.UserId;

			//Make sure that the user is authorized to edit the project template
			if (!(new TemplateManager()).IsAuthorizedToEditTemplate(userId, projectTemplateId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
			}

			try
			{
				//Add the new status
				IncidentManager incidentManager = new IncidentManager();
				remoteIncidentStatus.IncidentStatusId = incidentManager.IncidentStatus_Insert(
					projectTemplateId,
					remoteIncidentStatus.Name,
					remoteIncidentStatus.Open,
					false,
					remoteIncidentStatus.Active
				);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();

			return remoteIncidentStatus;
		}

		/// <summary>
		/// Adds a new incident priority to a project template
		/// </summary>
		/// <param name="remoteIncidentPriority">The incident priority object to be added</param>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <param name="projectTemplateId">The id of the project template</param>
		/// <returns>The incident priority object with the newly assigned PriorityId.</returns>
		public RemoteIncidentPriority Incident_AddPriority(RemoteCredentials credentials, int projectTemplateId, RemoteIncidentPriority remoteIncidentPriority)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddPriority";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the user details
			int userId = credentials.UserId;

			//Make sure that the user is authorized to edit the project template
			if (!(new TemplateManager()).IsAuthorizedToEditTemplate(userId, projectTemplateId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", String.Format(Resources.Messages.WebPartBase_NotAuthorizedToEditProjectTemplate, projectTemplateId));
			}

			try
			{
				//Add the new priority
				IncidentManager incidentManager = new IncidentManager();
				remoteIncidentPriority.PriorityId = incidentManager.InsertIncidentPriority(
					projectTemplateId,
					remoteIncidentPriority.Name,
					remoteIncidentPriority.Color,
					remoteIncidentPriority.Active
				);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();

			return remoteIncidentPriority;
		}

		/// <summary>
		/// Retrieves a list of the incident priorities available in a project template
		/// </summary>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <param name="projectTemplateId">The id of the project template</param>
		/// <returns>The list of incident priorities</returns>
		public List<RemoteIncidentPriority> Incident_RetrievePriorities(RemoteCredentials credentials, int projectTemplateId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrievePriorities";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the user details
			int userId = credentials.UserId;

			//Make sure that the user is authorized to view the project template
			if (!(new TemplateManager()).IsAuthorizedToViewTemplate(userId, projectTemplateId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
			}

			try
			{
				//Get the priorities
				IncidentManager incidentManager = new IncidentManager();
				List<Branonor.ElsaLix.DataModel.IncidentPriority> dbIncidentPriorities = incidentManager.RetrieveIncidentPriorities(projectTemplateId, true);
				List<RemoteIncidentPriority> remoteIncidentPriorities = new List<RemoteIncidentPriority>();

				//Now convert the returned object to remote objects
				foreach (DataModel.IncidentPriority incidentPriority in dbIncidentPriorities)
				{
					RemoteIncidentPriority remoteIncidentPriority = new RemoteIncidentPriority();
					remoteIncidentPriorities.Add(remoteIncidentPriority);

					remoteIncidentPriority.PriorityId = incidentPriority.PriorityId;
					remoteIncidentPriority.Name = incidentPriority.Name;
					remoteIncidentPriority.Color = incidentPriority.Color;
					remoteIncidentPriority.Active = incidentPriority.IsActive;
                    remoteIncidentPriority.Score = incidentPriority.Score;
				}
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();

				return remoteIncidentPriorities;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
		}

		/// <summary>
		/// Retrieves a list of the incident severities available in a project template
		/// </summary>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <param name="projectTemplateId">The id of the project template</param>
		/// <returns>The list of incident severities</returns>
		public List<RemoteIncidentSeverity> Incident_RetrieveSeverities(RemoteCredentials credentials, int projectTemplateId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveSeverities";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the user details
			int userId = credentials.UserId;

			//Make sure that the user is authorized to view the project template
			if (!(new TemplateManager()).IsAuthorizedToViewTemplate(userId, projectTemplateId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
			}

			try
			{
				//Get the severities
				IncidentManager incidentManager = new IncidentManager();
				List<Branonor.ElsaLix.DataModel.IncidentSeverity> dbIncidentSeverities = incidentManager.RetrieveIncidentSeverities(projectTemplateId, true);
				List<RemoteIncidentSeverity> remoteIncidentSeverities = new List<RemoteIncidentSeverity>();

				//Now convert the returned object to remote objects
				foreach (DataModel.IncidentSeverity incidentSeverity in dbIncidentSeverities)
				{
					RemoteIncidentSeverity remoteIncidentSeverity = new RemoteIncidentSeverity();
					remoteIncidentSeverities.Add(remoteIncidentSeverity);

					remoteIncidentSeverity.SeverityId = incidentSeverity.SeverityId;
					remoteIncidentSeverity.Name = incidentSeverity.Name;
					remoteIncidentSeverity.Color = incidentSeverity.Color;
					remoteIncidentSeverity.Active = incidentSeverity.IsActive;
                    remoteIncidentSeverity.Score = incidentSeverity.Score;
				}
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();

				return remoteIncidentSeverities;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
		}

		/// <summary>
		/// Retrieves a list of the incident types available in a project template
		/// </summary>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <param name="projectTemplateId">The id of the project template</param>
		/// <returns>The list of incident types</returns>
		public List<RemoteIncidentType> Incident_RetrieveTypes(RemoteCredentials credentials, int projectTemplateId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveTypes";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the user details
			int userId = credentials.UserId;

			//Make sure that the user is authorized to view the project template
			if (!(new TemplateManager()).IsAuthorizedToViewTemplate(userId, projectTemplateId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
			}

			try
			{
				//Get the types
				IncidentManager incidentManager = new IncidentManager();
				List<Branonor.ElsaLix.DataModel.IncidentType> dbIncidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, true);
				List<RemoteIncidentType> remoteIncidentTypes = new List<RemoteIncidentType>();

				//Now convert the returned object to remote objects
				foreach (DataModel.IncidentType incidentType in dbIncidentTypes)
				{
					RemoteIncidentType remoteIncidentType = new RemoteIncidentType();
					remoteIncidentTypes.Add(remoteIncidentType);

					remoteIncidentType.IncidentTypeId = incidentType.IncidentTypeId;
					remoteIncidentType.Name = incidentType.Name;
					remoteIncidentType.Risk = incidentType.IsRisk;
					remoteIncidentType.Issue = incidentType.IsIssue;
					remoteIncidentType.Active = incidentType.IsActive;
                    remoteIncidentType.WorkflowId = incidentType.WorkflowId;
				}
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();

				return remoteIncidentTypes;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
		}

		/// <summary>
		/// Retrieves a list of the incident statuses available in a project template
		/// </summary>
		/// <param name="credentials">The credentials of the user logging in.</param>
		/// <param name="projectTemplateId">The id of the project template</param>
		/// <returns>The list of incident statuses</returns>
		public List<RemoteIncidentStatus> Incident_RetrieveStatuses(RemoteCredentials credentials, int projectTemplateId)
		{
			const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveStatuses";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure that the user has authenticated themselves successfully
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}

			//Get the user details
			int userId = credentials.UserId;

			//Make sure that the user is authorized to view the project template
			if (!(new TemplateManager()).IsAuthorizedToViewTemplate(userId, projectTemplateId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
			}

			try
			{
				//Get the statuses
				IncidentManager incidentManager = new IncidentManager();
				List<Branonor.ElsaLix.DataModel.IncidentStatus> dbIncidentStatuses = incidentManager.IncidentStatus_Retrieve(projectTemplateId, true, false);
				List<RemoteIncidentStatus> remoteIncidentStatuses = new List<RemoteIncidentStatus>();

				//Now convert the returned object to remote objects
				foreach (DataModel.IncidentStatus incidentStatus in dbIncidentStatuses)
				{
					RemoteIncidentStatus remoteIncidentStatus = new RemoteIncidentStatus();
					remoteIncidentStatuses.Add(remoteIncidentStatus);

					remoteIncidentStatus.IncidentStatusId = incidentStatus.IncidentStatusId;
					remoteIncidentStatus.Name = incidentStatus.Name;
					remoteIncidentStatus.Open = incidentStatus.IsOpenStatus;
					remoteIncidentStatus.Active = incidentStatus.IsActive;
				}
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();

				return remoteIncidentStatuses;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
		}

        /// <summary>
        /// Retrieves the default incidentstatus 
        /// </summary>
        /// <param name="credentials">The credentials of the user logging in.</param>
        /// <param name="projectTemplateId">The id of the project template</param>
        /// <returns>The default incident status</returns>
        public RemoteIncidentStatus Incident_RetrieveDefaultStatus(RemoteCredentials credentials, int projectTemplateId)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveDefaultStatus";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure that the user has authenticated themselves successfully
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user details
            int userId = credentials.UserId;

            //Make sure that the user is authorized to view the project template
            if (!(new TemplateManager()).IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            try
            {
                //Get the default status
                IncidentManager incidentManager = new IncidentManager();
                DataModel.IncidentStatus incidentStatus = incidentManager.IncidentStatus_RetrieveDefault(projectTemplateId);

                //Now convert the returned object to remote objects
                RemoteIncidentStatus remoteIncidentStatus = new RemoteIncidentStatus();
                remoteIncidentStatus.IncidentStatusId = incidentStatus.IncidentStatusId;
                remoteIncidentStatus.Name = incidentStatus.Name;
                remoteIncidentStatus.Open = incidentStatus.IsOpenStatus;
                remoteIncidentStatus.Active = incidentStatus.IsActive;

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteIncidentStatus;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }
		#endregion
	}
}
