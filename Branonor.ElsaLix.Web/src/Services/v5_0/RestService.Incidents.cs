using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.IO;
using System.Data;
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
        /// Creates a new incident in the system
        /// </summary>
        /// <param name="project_id">The id of the project to add the item to</param>
        /// <param name="remoteIncident">The incident to be created</param>
        /// <returns>The newly created incident</returns>
        public RemoteIncident Incident_Create(string project_id, RemoteIncident remoteIncident)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Create");

            //See if we are authenticated or not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we were able to retrieve a userId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project Id from string to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Create");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that they are authorized to create new incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateIncidents, HttpStatusCode.Unauthorized);
            }

            //See if we need to set the openerId to a custom value or just to the current userId (default could be updated by following code)
            int openerId = userId.Value;
            if (remoteIncident.OpenerId.HasValue)
            {
                openerId = remoteIncident.OpenerId.Value;
            }

            //Create the actual artifact
            try
            {
                //First create the template info we need
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Next create the incident and custom property data we need
                remoteIncident.ProjectId = projectId;
                DateTime creationDate = DateTime.UtcNow;
                if (remoteIncident.CreationDate.HasValue)
                {
                    creationDate = remoteIncident.CreationDate.Value;
                }
                //Check the custom property values before the incident is inserted
                ArtifactCustomProperty checkedCustomProperty = null;
                Dictionary<string, string> preInsertResults = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteIncident, projectId, Artifact.ArtifactTypeEnum.Incident, 0, templateId);
                if (preInsertResults != null && preInsertResults.Count > 0)
                {
                    throw CreateValidationException(preInsertResults);
                }
                IncidentManager incidentManager = new IncidentManager();
                remoteIncident.IncidentId = incidentManager.Insert(projectId, remoteIncident.PriorityId, remoteIncident.SeverityId, openerId, remoteIncident.OwnerId, remoteIncident.TestRunStepIds,
                    remoteIncident.Name, remoteIncident.Description, remoteIncident.DetectedReleaseId, remoteIncident.ResolvedReleaseId, remoteIncident.VerifiedReleaseId, remoteIncident.IncidentTypeId,
                    remoteIncident.IncidentStatusId, creationDate, remoteIncident.StartDate, remoteIncident.ClosedDate, remoteIncident.EstimatedEffort, remoteIncident.ActualEffort, remoteIncident.RemainingEffort,
                    remoteIncident.FixedBuildId, remoteIncident.ComponentIds, userId.Value);
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Now update the custom properties and save them
                ArtifactCustomProperty artifactCustomProperty = null;
                Dictionary<string, string> validationResults = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, remoteIncident.ProjectId.Value,
                    Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, templateId);
                if (validationResults != null && validationResults.Count > 0)
                {
                    throw CreateValidationException(validationResults);
                }
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value);

                //Send a notification
                incidentManager.SendCreationNotification(remoteIncident.IncidentId.Value, artifactCustomProperty);

                return remoteIncident;
            }
            catch (WebFaultException<ValidationFaultMessage> ex)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Create", ex.Detail.Summary, "Application");
                throw;
            }
            catch (WebFaultException ex)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Create", ex.Message);
                //Just rethrow, already converted
                throw;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Create", exception);

                //Convert the exception, and return the service exception.
                throw new WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Updates the specified incident the system
        /// </summary>
        /// <param name="project_id">The id of the project that the incident belongs to</param>
        /// <param name="incident_id">The id of the existing incident</param>
        /// <param name="remoteIncident">The incident to be updated</param>
        public void Incident_Update(string project_id, string incident_id, RemoteIncident remoteIncident)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update");

            //See if we are authenticated or not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we were able to retrieve a userId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project Id from string to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

            //Make sure user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that they are authorized to edit all incidents, not just their own
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyIncidents, HttpStatusCode.Unauthorized);
            }

            //Create the actual artifact
            try
            {
                //First create the template info we need
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Next retrieve the incident and all the custom property data we need
                IncidentManager incidentManager = new IncidentManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                remoteIncident.IncidentId = incidentId;
                remoteIncident.ProjectId = projectId;
                Incident artifact = incidentManager.RetrieveById(remoteIncident.IncidentId.Value, false, false, true);
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteIncident.IncidentId.Value, Artifact.ArtifactTypeEnum.Incident);

                //Check that the incident is in the project
                if (artifact.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Now update the data object
                UpdateFunctions.UpdateIncidentData(artifact, remoteIncident);

                //Now update the custom properties and the data object
                Dictionary<string, string> validationResults = UpdateFunctions.UpdateCustomPropertyData(
                    ref artifactCustomProperty,
                    remoteIncident,
                    remoteIncident.ProjectId.Value,
                    Artifact.ArtifactTypeEnum.Incident,
                    remoteIncident.IncidentId.Value,
                    templateId);
                if (validationResults != null && validationResults.Count > 0)
                {
                    throw CreateValidationException(validationResults);
                }

                //Save copies of the artifact and custom property for sending notification
                Artifact artifactCopy = ArtifactHelper.Clone(artifact);
                ArtifactCustomProperty artifactCustomPropertyCopy = CustomPropertyHelper.Clone(artifactCustomProperty);

                //Now update the database against the concurrency date of the original artifact
                incidentManager.Update(artifact, userId.Value);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value);

                //Now check to see if we have any tests steps IDs that need to be linked
                if (remoteIncident.TestRunStepIds != null && remoteIncident.TestRunStepIds.Count > 0)
                {
                    foreach (int testRunStepId in remoteIncident.TestRunStepIds)
                    {
                        //We need to have a 1 to 1 mapping with links so make sure it's not linked already
                        if (!artifact.TestRunSteps.Any(t => t.TestRunStepId == testRunStepId))
                        {
                            incidentManager.Incident_AssociateToTestRunStep(
                                projectId,
                                testRunStepId,
                                new List<int>() { remoteIncident.IncidentId.Value },
                                userId.Value);
                        }
                    }
                }

                //Now check to see if we need to send a notification
                try
                {
                    NotificationManager nm = new NotificationManager();
                    nm.SendNotificationForArtifact(artifactCopy, artifactCustomPropertyCopy);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Incident_Update", exception, "Sending message for Incident " + artifact.ArtifactToken + ".", "Application");
                }
            }
            catch (WebFaultException<ValidationFaultMessage> ex)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update", ex.Detail.Summary, "Application");
                throw;
            }
            catch (WebFaultException ex)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update", ex.Message);
                //Just rethrow, already converted
                throw;
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update", exception.Message, "Application");
                throw new WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.ResetContent);
            }
            catch (ArtifactNotExistsException ex)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update", Resources.Messages.Services_IncidentNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(ex.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Update", exception);
                Logger.Flush();
                throw new WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Deletes an incident
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_id">The id of the incident to be deleted</param>
        public void Incident_Delete(string project_id, string incident_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete");

            //See if we are authenticated or not
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we were able to retrieve a userId
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ids from string to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");


            //Make sure user is a member of the project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure that user is allowed to delete incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            //Delete the actual artifact
            try
            {
                //First retrieve the incident
                IncidentManager incidentManager = new IncidentManager();

                //Check that the incident is in the project
                if (incidentManager.RetrieveById(incidentId).ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Now just mark the actual data item as inactive
                incidentManager.MarkAsDeleted(projectId, incidentId, userId.Value);
            }
            catch (WebFaultException ex)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete", ex.Message);
                //Just rethrow, already converted
                throw;
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete", exception.Message, "Application");
                throw new WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.ResetContent);
            }
            catch (ArtifactNotExistsException ex)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete", Resources.Messages.Services_IncidentNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(ex.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Incident_Delete", exception);

                //Convert the exception, and return the service exception.
                throw new WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }        
    }
}
