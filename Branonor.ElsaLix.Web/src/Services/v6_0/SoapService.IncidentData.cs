using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using DateRange = Branonor.ElsaLix.Common.DateRange;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Incident Data Methods

        public List<RemoteIncident> Incident_RetrieveNew(RemoteCredentials credentials, int projectId,
            DateTime creationDate, int startRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveNew");

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveNew");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we're authorized - only members of the project can use this method
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveNew");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that they have at least read-only access to incidents
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Read))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveNew");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

			//Load the template used by the project
			TemplateManager templateManager = new TemplateManager();
			int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Call the business object to perform the retrieval
            IncidentManager incidentManager = new IncidentManager();
            Hashtable filters = new Hashtable();
            DateRange dateRange = new DateRange();
            dateRange.StartDate = creationDate;
            dateRange.ConsiderTimes = true;
            filters.Add("CreationDate", dateRange);
			List<IncidentView> incidents = incidentManager.Retrieve(projectId, "CreationDate", true, startRow, numberOfRows, filters);

			//Next get a list of all the custom properties that this project has associated
			//with its template in order to get entire custom property set
			CustomPropertyManager customPropertyManager = new CustomPropertyManager();
			List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Incident);

            //Convert to a remote format for sending across the web-service...
            List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
            foreach (IncidentView incidentView in incidents)
            {
                RemoteIncident remoteIncident = new RemoteIncident();
                PopulationFunctions.PopulateIncident(remoteIncident, incidentView, null);
				PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customProperties);
                remoteIncidents.Add(remoteIncident);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveNew");
            Logger.Flush();

            //Finally return to the web-method caller...
            return remoteIncidents;
        }

        /// <summary>
        /// Retrieves all open incidents that are owned by a specific user in the system
        /// </summary>
        /// <param name="credentials">Your login credentials</param>
        /// <returns>Array of open incident objects</returns>
        public List<RemoteIncident> Incident_RetrieveForOwner(RemoteCredentials credentials)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveForOwner");

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveForOwner");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            try
            {
                //Call the business object to perform the retrieval...
                IncidentManager incidentManager = new IncidentManager();
                List<IncidentView> incidents = incidentManager.RetrieveOpenByOwnerId(userId);

				//We need to get the data from the assigned template so that we can load the custom properties
				//The custom properties are not stored in the incident view object since they vary by project/template
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Convert to a remote format for sending across the web-service... 
                List<RemoteIncident> remoteIncidents = new List<RemoteIncident>();
                foreach (IncidentView incidentView in incidents)
                {
                    RemoteIncident remoteIncident = new RemoteIncident();
                    PopulationFunctions.PopulateIncident(remoteIncident, incidentView, null);
					int templateId = new TemplateManager().RetrieveForProject(incidentView.ProjectId).ProjectTemplateId;
					List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);
					PopulationFunctions.PopulateCustomProperties(remoteIncident, incidentView, customProperties);
                    remoteIncidents.Add(remoteIncident);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveForOwner");
                Logger.Flush();

                //Finally return to the web-method caller...
                return remoteIncidents;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveForOwner", exception);
                throw ConvertExceptions(exception);
            }
        }

		/// <summary>
		/// Retrieves the comments on an incident
		/// </summary>
		/// <param name="credentials">Your login credentials</param>
		/// <param name="incidentId">The id of the incident</param>
		/// <returns>The comments as an array of objects</returns>
		/// <remarks>This method is used to retrieve an array of comments on an existing incident</remarks>
		public List<RemoteComment> Incident_RetrieveComments(RemoteCredentials credentials, int projectId, int incidentId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveComments");

			//Make sure we've authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveComments");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Make sure we're authorized - only members of the project can use this method
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveComments");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Check the access to incident
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Read))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveComments");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
			}

			//Call the business objects to perform the retrieval
			IncidentManager incidentManager = new IncidentManager();
			try
			{
				//Now get the resolutions (comments) associated with the incident
				//(sorted by the creation date)
				Incident incident = incidentManager.RetrieveById(incidentId, true);
				if (incident.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}
				List<IncidentResolution> incidentComments = incident.Resolutions.OrderBy(r => r.CreationDate).ToList();

				//Convert to a remote format for sending across the web-service...
				List<RemoteComment> remoteIncidentComments = new List<RemoteComment>();
				foreach (IncidentResolution incidentComment in incidentComments)
				{
					RemoteComment remoteIncidentComment = new RemoteComment();
					remoteIncidentComment.CommentId = incidentComment.IncidentResolutionId;
					remoteIncidentComment.ArtifactId = incidentComment.IncidentId;
					remoteIncidentComment.UserId = incidentComment.CreatorId;
					remoteIncidentComment.Text = incidentComment.Resolution;
					remoteIncidentComment.CreationDate = incidentComment.CreationDate;
					remoteIncidentComment.IsDeleted = false;
					remoteIncidentComment.UserName = incidentComment.Creator.FullName;
					remoteIncidentComments.Add(remoteIncidentComment);
				}

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveComments");
				Logger.Flush();

				//Finally return to the web-method caller...
				return remoteIncidentComments;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveComments");
				Logger.Flush();
				return null;
			}
		}

		/// <summary>
		/// Adds comments (also called 'resolutions' in the legacy system) to an incident
		/// </summary>
		/// <param name="credentials">Your login credentials</param>
		/// <param name="remoteComments">The array of incident comment data to add to the incident</param>
		/// <returns>The added comments as an array of objects (with newly assigned ids)</returns>
		/// <remarks>This method is used to add a new comment to an existing incident</remarks>
		public List<RemoteComment> Incident_AddComments(RemoteCredentials credentials, int projectId, List<RemoteComment> remoteComments)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddComments");

			//Make sure we've authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddComments");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Make sure we're authorized - only members of the project can use this method
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddComments");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure that they have at least contributor access to incidents
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Contribute))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddComments");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyIncidents);
			}

			//Define any reusable variables
			IncidentManager incidentManager = new IncidentManager();

			//Go through each comment and add it in
			foreach (RemoteComment remoteComment in remoteComments)
			{
				//Make sure that the incident belongs to the specified project
				Incident incident = incidentManager.RetrieveById(remoteComment.ArtifactId, false);
				if (incident.ProjectId != projectId)
				{
					Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_AddComments");
					Logger.Flush();
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Get the required data if there is any
				int creatorId = userId;
				if (remoteComment.UserId.HasValue)
				{
					creatorId = remoteComment.UserId.Value;
				}
				DateTime creationDate = DateTime.UtcNow;
				if (remoteComment.CreationDate.HasValue)
				{
					creationDate = remoteComment.CreationDate.Value;
				}

				//Now insert the resolution and update the remote comment object
				remoteComment.CommentId = incidentManager.InsertResolution(remoteComment.ArtifactId, remoteComment.Text, creationDate, creatorId, true);
			}

			return remoteComments;
		}

        public RemoteIncident Incident_RetrieveById(RemoteCredentials credentials, int projectId, int incidentId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveById");

            //Make sure we've authenticated
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure we're authorized - only members of the project can use this method
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Read))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Call the business objects to perform the retrieval
            IncidentManager incidentManager = new IncidentManager();
            try
			{
				//Get the template being used by the project
				TemplateManager templateManager = new TemplateManager();
				int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Get the incident
                IncidentView incidentView = incidentManager.RetrieveById2(incidentId);
                if (incidentView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

				//We need to get the data from the assigned template so that we can load the custom properties
				//The custom properties are not stored in the incident view object since they vary by project/template
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, incidentId, Artifact.ArtifactTypeEnum.Incident);

				//Next get any associated test run steps
				List<int> linkedTestRunSteps = null;
				List<TestRunStepIncidentView> incidentTestRunSteps = incidentManager.Incident_RetrieveTestRunSteps(incidentId);
				if (incidentTestRunSteps != null && incidentTestRunSteps.Count > 0)
				{
					linkedTestRunSteps = incidentTestRunSteps.Select(t => t.TestRunStepId).ToList();
				}

				//Convert to a remote format for sending across the web-service...
				RemoteIncident remoteIncident = new RemoteIncident();
				PopulationFunctions.PopulateIncident(remoteIncident, incidentView, linkedTestRunSteps);
				PopulationFunctions.PopulateCustomProperties(remoteIncident, artifactCustomProperty);

				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveById");
				Logger.Flush();

				//Finally return to the web-method caller...
				return remoteIncident;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_RetrieveById", Resources.Messages.Services_IncidentNotFound);
				Logger.Flush();
				return null;
			}
		}

		public void Incident_Update(RemoteCredentials credentials, RemoteIncident remoteIncident)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");

			//Make sure an incident id was provided
			if (!remoteIncident.IncidentId.HasValue)
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
				Logger.Flush();
				throw CreateFault("ArgumentMissing", Resources.Messages.Services_IncidentIdMissing);
			}

			//Make sure we've authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Get the artifact project
			int projectId = remoteIncident.ProjectId;

			//Make sure we're authorized - only members of the project can use this method
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Get the template being used by the project
			TemplateManager templateManager = new TemplateManager();
			int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

			//Make sure that they have at least contributor-level access to incidents
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Contribute))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyIncidents);
			}

			//Call the business object to perform the retrieval
			try
			{
				//Next we need to get the old versions in order to get the old custom properties + validate the incident
				IncidentManager incidentManager = new IncidentManager();
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				Incident updateIncident = incidentManager.RetrieveById(remoteIncident.IncidentId.Value, false, false, true);
				ArtifactCustomProperty updateArtifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteIncident.IncidentId.Value, Artifact.ArtifactTypeEnum.Incident);

				//Make sure that the incident belongs to the user's current project
				if (updateIncident.ProjectId != projectId)
				{
					//This means that the artifact does not belong to the current project and should fail
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Update the core incident properties
				UpdateFunctions.UpdateIncidentData(updateIncident, remoteIncident);

				//Update the custom properties
				Dictionary<string, string> errors = UpdateFunctions.UpdateCustomPropertyData(ref updateArtifactCustomProperty, remoteIncident, remoteIncident.ProjectId, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, templateId);
				if (errors != null && errors.Count > 0)
				{
					throw CreateValidationException(errors);
				}

				//Next we need to call the actual save methods
				//Save the core incident fields
				//Retain copies of the old versions for notifications
				var oldIncident = ArtifactHelper.Clone(updateIncident);
				var oldArtifactCustomProperty = CustomPropertyHelper.Clone(updateArtifactCustomProperty);
				incidentManager.Update(updateIncident, userId);

				//Now the custom properties
				customPropertyManager.ArtifactCustomProperty_Save(updateArtifactCustomProperty, userId, null);

				//Finally handle any test run steps
				if (remoteIncident.TestRunStepIds != null && remoteIncident.TestRunStepIds.Count > 0)
				{
					foreach (int testRunStepId in remoteIncident.TestRunStepIds)
					{
						if (!updateIncident.TestRunSteps.Any(t => t.TestRunStepId == testRunStepId))
						{
							//Attach the incident if not already attached
							incidentManager.Incident_AssociateToTestRunStep(projectId, testRunStepId, new List<int>()
							{
								remoteIncident.IncidentId.Value
							}, userId);
						}
					}
				}

				//Now send the notifications
				try
				{
					NotificationManager notificationManager = new NotificationManager();
					notificationManager.SendNotificationForArtifact(oldIncident, oldArtifactCustomProperty);
				}
				catch (Exception exception)
				{
					Logger.LogErrorEvent("Incident_Update", exception, "Sending message for Incident " + updateIncident.ArtifactToken + ".");
				}
			}
			catch (System.Data.OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update", exception.Message);
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update", "Unable to locate requested incident");
				Logger.Flush();
			}
			catch (Exception exception)
			{
				//Log the exception
				Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Update", exception);
				Logger.Flush();
				throw;
			}
		}

		public void Incident_Delete(RemoteCredentials credentials, int projectId, int incidentId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Delete");

			//Make sure we've authenticated
			if (!IsAuthenticated(credentials))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Delete");
				Logger.Flush();
				throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
			}
			int userId = credentials.UserId;

			//Make sure we're authorized - only members of the project can use this method
			if (!IsAuthorized(credentials, projectId))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Delete");
				Logger.Flush();
				throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
			}

			//Make sure that they have delete access to incidents
			if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Delete))
			{
				Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Delete");
				Logger.Flush();
				throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
			}

			//Call the business object to perform the deletion
			try
			{
				IncidentManager incidentManager = new IncidentManager();
				Incident incident = incidentManager.RetrieveById(incidentId, false);
				if (incident.ProjectId != projectId)
				{
					throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
				}

				//Now delete the incidents
				incidentManager.MarkAsDeleted(projectId, incidentId, userId);
			}
			catch (System.Data.OptimisticConcurrencyException exception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Delete", exception.Message);
				throw ConvertExceptions(exception);
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Incident_Delete", "Unable to locate requested incident");
				Logger.Flush();
			}
		}

		#endregion
	}
}
