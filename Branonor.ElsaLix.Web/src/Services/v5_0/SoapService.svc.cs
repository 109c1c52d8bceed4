using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Data;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService, IService
    {
        #region Incidents

        /// <summary>
        /// Retrieves an individual project incident using its unique Id
        /// </summary>
        /// <param name="incidentId">The Incident Id you want to retrieve</param>
        /// <returns>The Incident</returns>
        public RemoteIncident Incident_RetrieveById(int incidentId)
        {
            //Log Entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveById");

            //*** First we validate the user is authenticated
            if (!IsAuthenticated)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveById");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //*** Then that they have a project selected
            if (!IsAuthorized)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveById");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //*** Next we need to make sure that they have permission to see incidents in the project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(
                ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)Project.PermissionEnum.View) == null)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveById");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Finally, call the business method to do the retrieve.
            IncidentManager incidentManager = new IncidentManager();
            try
            {
                IncidentView incident = incidentManager.RetrieveById2(incidentId, false);

                // Ensure that artifact belongs to the same project with the one that has been passed as parameter
                if (incident.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Select the template for the project since we don't want to include projects where the custom property has been defined
                //but disabled/removed for the project.
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, incidentId, Artifact.ArtifactTypeEnum.Incident, true, null);

                //Populate the Test Run Step Ids
                List<int> testRunStepIds = null;
                List<TestRunStepIncidentView> incidentTestRunSteps = incidentManager.Incident_RetrieveTestRunSteps(incidentId);
                if (incidentTestRunSteps != null && incidentTestRunSteps.Count > 0)
                {
                    //Map into list of int ids
                    testRunStepIds = incidentTestRunSteps.Select(t => t.TestRunStepId).ToList();
                }

                //Now populate and return the remote version
                RemoteIncident remoteIncident = new RemoteIncident();
                PopulationFunctions.PopulateIncident(remoteIncident, incident, testRunStepIds);
                PopulationFunctions.PopulateCustomProperties(remoteIncident, artifactCustomProperty);

                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveById");
                Logger.Flush();

                return remoteIncident;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_RetrieveById", Resources.Messages.Services_IncidentNotFound);
                Logger.Flush();

                //Return null since the actually incident doesn't exist
                return null;
            }
        }

        /// <summary>
        /// Updates an existing incident
        /// </summary>
        /// <param name="remoteIncident">The incident</param>
        public void Incident_Update(RemoteIncident remoteIncident)
        {
            //Log Entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");

            //Primary key must be not null
            if (!remoteIncident.IncidentId.HasValue)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                Logger.Flush();

                throw CreateFault("ArgumentMissing", Resources.Messages.Services_IncidentIdMissing);
            }
            //*** First we validate the user is authenticated
            if (!IsAuthenticated)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //*** Then that they are connected to a project
            if (!IsAuthorized)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //*** Next we need to make sure that they have permission to edit incidents in the project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(
                ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)Project.PermissionEnum.Edit) == null)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyIncidents);
            }

            try
            {
                //Select the template for the project since we don't want to include projects where the custom property has been defined
                //but disabled/removed for the project.
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Next we need to retrieve the current existing incident
                IncidentManager incidentManager = new IncidentManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                Incident dataConcurrencyIncidentBackup = incidentManager.RetrieveById(remoteIncident.IncidentId.Value, false, false, true);
                ArtifactCustomProperty dataConcurrencyArtifactCustomPropertyBackup = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteIncident.IncidentId.Value, Artifact.ArtifactTypeEnum.Incident, true, null);

                // Ensure that artifact belongs to the same project with the one that has been passed as parameter
                if (dataConcurrencyIncidentBackup.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // Declare the incident DO
                Incident incident = dataConcurrencyIncidentBackup;
                // Update the data
                UpdateFunctions.UpdateIncidentData(incident, remoteIncident);

                // Declare the Artifact Custom Property DO
                ArtifactCustomProperty artifactCustomProperty = dataConcurrencyArtifactCustomPropertyBackup;
                // Update the data
                Dictionary<string, string> validationFailureMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, projectId, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);
                // Check for custom property validation failure in case of present we generate the exception
                if (validationFailureMessages != null && validationFailureMessages.Count > 0)
                {
                    throw CreateValidationException(validationFailureMessages);
                }

                // Clone the data for use in the notification message
                Artifact currentArtifactData = incident.Clone();
                ArtifactCustomProperty currentCustomArtifactData = artifactCustomProperty.Clone();

                //Save all the fields
                incidentManager.Update(incident, userId, null, false);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Now handle the link to the test run steps.
                if (remoteIncident.TestRunStepIds != null && remoteIncident.TestRunStepIds.Count > 0)
                {
                    foreach (int testRunStepId in remoteIncident.TestRunStepIds)
                    {
                        //Skip any entries where the step IDs are already linked
                        if (incident.TestRunSteps.Where(t => t.TestRunStepId == testRunStepId).Count() == 0)
                        {
                            //Link - we pass an array due to bulk method we are using
                            incidentManager.Incident_AssociateToTestRunStep(projectId, testRunStepId, new List<int> { remoteIncident.IncidentId.Value }, userId);
                        }
                    }
                }

                //Send notification about incident change
                try
                {
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(currentArtifactData, currentCustomArtifactData);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Incident_Update", exception, "Sending message for Incident " + incident.ArtifactToken + ".");
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update", exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update", "Unable to locate requested incident");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Update", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Deletes an incident from the system
        /// </summary>
        /// <param name="incidentId">The id of the incident to be deleted.</param>
        public void Incident_Delete(int incidentId)
        {
            //Log Entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Delete");

            //*** First we validate the user is authenticated
            if (!IsAuthenticated)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Delete");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //*** Then that they are connected to a project
            if (!IsAuthorized)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Delete");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //*** Next we need to make sure that they have permission to delete incidents in the project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(
                ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)Project.PermissionEnum.Delete) == null)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Delete");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                //Next we need to retrieve the current existing incident
                IncidentManager incidentManager = new IncidentManager();
                Incident dataConcurrencyIncidentBackup = incidentManager.RetrieveById(incidentId, false, false, false);

                // Ensure that artifact belongs to the same project with the one that has been passed as parameter
                if (dataConcurrencyIncidentBackup.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Pass to the business object
                incidentManager.MarkAsDeleted(projectId, incidentId, userId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Delete", exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Delete", "Unable to locate requested incident");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Creates a new incident
        /// </summary>
        /// <param name="remoteIncident">The incident to create</param>        
        /// <returns>The newly created incident (with primary key id filled in)</returns>
        public RemoteIncident Incident_Create(RemoteIncident remoteIncident)
        {
            //Log Entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Create");

            //Primary key must be null
            if (remoteIncident.IncidentId.HasValue)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Create");
                Logger.Flush();

                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_IncidentIdNotNull);
            }

            //*** First we validate the user is authenticated
            if (!IsAuthenticated)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Create");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //*** Then that they are connected to a project
            if (!IsAuthorized)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Create");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //*** Next we need to make sure that they have permission to create incidents in the project
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(
                ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)Project.PermissionEnum.Create) == null)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Create");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateIncidents);
            }

            try
            {
                //Select the template for the project since we don't want to include projects where the custom property has been defined
                //but disabled/removed for the project.
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                int openerUserId = userId;
                if (remoteIncident.OpenerId.HasValue)
                {
                    openerUserId = remoteIncident.OpenerId.Value;
                }

                //Set the projectId (according to the session)
                remoteIncident.ProjectId = projectId;

                DateTime creationDate = DateTime.UtcNow;
                if (remoteIncident.CreationDate.HasValue)
                {
                    creationDate = remoteIncident.CreationDate.Value;
                }

                //Check the custom property values before the incident is inserted
                ArtifactCustomProperty checkedCustomProperty = null;
                Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteIncident, projectId, Artifact.ArtifactTypeEnum.Incident, 0, projectTemplateId);
                if (preInsertMessages != null && preInsertMessages.Count > 0)
                {
                    throw CreateValidationException(preInsertMessages);
                }

                //Insert
                IncidentManager incidentManager = new IncidentManager();
                remoteIncident.IncidentId = incidentManager.Insert(
                    projectId,
                    remoteIncident.PriorityId,
                    remoteIncident.SeverityId,
                    openerUserId,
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
                    true
                );

                //Now we need to insert\update any custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = null;
                Dictionary<string, string> validationFailureMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, remoteIncident.ProjectId.Value, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);
                // Check for custom property validation failure in case of present we generate the exception
                if (validationFailureMessages != null && validationFailureMessages.Count > 0)
                {
                    throw CreateValidationException(validationFailureMessages);
                }
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Send the notification
                incidentManager.SendCreationNotification(remoteIncident.IncidentId.Value, artifactCustomProperty);

                return remoteIncident;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Create", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new custom incident severity to a template
        /// </summary>
        /// <param name="remoteIncidentSeverity">The incident severity to be added</param>
        public RemoteIncidentSeverity Incident_AddSeverity(RemoteIncidentSeverity remoteIncidentSeverity)
        {
            //Log Entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddSeverity");

            //*** First we validate the user is authenticated
            if (!IsAuthenticated)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddSeverity");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //*** Then that they are connected to a project
            if (!IsAuthorized)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddSeverity");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //*** Next we need to make sure that they are the project owner - since this type of operation is not controlled
            //*** by standard role permissions
            if (!IsProjectOwner)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddSeverity");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddIncidentSeverities);
            }

            try
            {
                //Pass to the business object
                IncidentManager incidentManager = new IncidentManager();
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                remoteIncidentSeverity.SeverityId = incidentManager.InsertIncidentSeverity(projectTemplateId, remoteIncidentSeverity.Name, remoteIncidentSeverity.Color, remoteIncidentSeverity.Active);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddSeverity", exception);
                Logger.Flush();
                throw;
            }
            //Log exiting
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddSeverity");
            Logger.Flush();

            return remoteIncidentSeverity;
        }

        /// <summary>
        /// Adds a new custom incident type to a template
        /// </summary>
        /// <param name="remoteIncidentType">The incident type to be added</param>
        public RemoteIncidentType Incident_AddType(RemoteIncidentType remoteIncidentType)
        {
            //Log Entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddType");

            //*** First we validate the user is authenticated
            if (!IsAuthenticated)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddType");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //*** Then that they are connected to a project
            if (!IsAuthorized)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddType");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //*** Next we need to make sure that they are the project owner - since this type of operation is not controlled
            //*** by standard role permissions
            if (!IsProjectOwner)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddType");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddIncidentTypes);
            }

            try
            {
                //Pass to the business object
                IncidentManager incidentManager = new IncidentManager();
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                remoteIncidentType.IncidentTypeId = incidentManager.InsertIncidentType(projectTemplateId, remoteIncidentType.Name, null, remoteIncidentType.Issue, remoteIncidentType.Risk, false, remoteIncidentType.Active);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddType", exception);
                Logger.Flush();
                throw;
            }
            //Log exiting
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddType");
            Logger.Flush();

            return remoteIncidentType;
        }

        /// <summary>
        /// Adds a new custom incident status to a template
        /// </summary>
        /// <param name="remoteIncidentStatus">The incident status to be added</param>
        public RemoteIncidentStatus Incident_AddStatus(RemoteIncidentStatus remoteIncidentStatus)
        {
            //Log Entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddStatus");

            //*** First we validate the user is authenticated
            if (!IsAuthenticated)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddStatus");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //*** Then that they are connected to a project
            if (!IsAuthorized)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddStatus");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //*** Next we need to make sure that they are the project owner - since this type of operation is not controlled
            //*** by standard role permissions
            if (!IsProjectOwner)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddStatus");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddIncidentStatuses);
            }

            try
            {
                //Pass to the business object
                IncidentManager incidentManager = new IncidentManager();
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                remoteIncidentStatus.IncidentStatusId = incidentManager.IncidentStatus_Insert(projectTemplateId, remoteIncidentStatus.Name, remoteIncidentStatus.Open, false, remoteIncidentStatus.Active);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddStatus", exception);
                Logger.Flush();
                throw;
            }
            //Log exiting
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddStatus");
            Logger.Flush();

            return remoteIncidentStatus;
        }

        /// <summary>
        /// Adds a new custom incident priority to a template
        /// </summary>
        /// <param name="remoteIncidentPriority">The incident priority to be added</param>
        public RemoteIncidentPriority Incident_AddPriority(RemoteIncidentPriority remoteIncidentPriority)
        {
            //Log Entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddPriority");

            //*** First we validate the user is authenticated
            if (!IsAuthenticated)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddPriority");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //*** Then that they are connected to a project
            if (!IsAuthorized)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddPriority");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //*** Next we need to make sure that they are the project owner - since this type of operation is not controlled
            //*** by standard role permissions
            if (!IsProjectOwner)
            {
                //Log exiting
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddPriority");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddIncidentPriorities);
            }

            try
            {
                //Pass to the business object
                IncidentManager incidentManager = new IncidentManager();
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                remoteIncidentPriority.PriorityId = incidentManager.InsertIncidentPriority(projectTemplateId, remoteIncidentPriority.Name, remoteIncidentPriority.Color, remoteIncidentPriority.Active);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddPriority", exception);
                Logger.Flush();
                throw;
            }
            //Log exiting
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_AddPriority");
            Logger.Flush();

            return remoteIncidentPriority;
        }
        #endregion
    }
}
