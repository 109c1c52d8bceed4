using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.Net;
using System.IO;
using System.Resources;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// This class implements the REST service available in v4.0 release of the
    /// ElsaLix product
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region IncidentService

        /// <summary>
        /// Adds an incident to a project
        /// </summary>
        /// <param name="project_id">The id of the project to add the incident to</param>
        /// <param name="remoteIncident">The incident data</param>
        /// <returns>The incident that was created</returns>
        /// <exception cref="WebFaultException">Thrown if any error occurs adding the incident</exception>
        public RemoteIncident Incident_Create(string project_id, RemoteIncident remoteIncident)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Create");

            //If we aren't authenticated throw an authentication exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? currentUserId = AuthenticatedUserId;
            if (currentUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string that represents the project id, to its integer value
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Now we need to verify their authorization to perform this request on the 
            //data item in question
            ProjectManager projectManager = new ProjectManager();

            //First verify that they have access to the project
            if (!projectManager.RetrieveForUser(currentUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Create");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            //Now verify that they have access to create incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateIncidents, HttpStatusCode.Unauthorized);
            }

            //Set the opener id to the user id unless the opener id is passed in
            int openerUserId = currentUserId.Value;
            if (remoteIncident.OpenerId.HasValue)
            {
                openerUserId = remoteIncident.OpenerId.Value;
            }

            //Now add it. We need to catch any exception that gets thrown and pass it on as an HTTP status code
            try
            {
                //Find out the project-template this item currently belongs to
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Ensure we have the correct project identifier
                remoteIncident.ProjectId = projectId;

                //Get the creation date or use the current date if not specified
                DateTime creationDate = DateTime.UtcNow;
                if (remoteIncident.CreationDate.HasValue)
                {
                    creationDate = remoteIncident.CreationDate.Value;
                }

                //Validate the custom properties before adding the incident
                ArtifactCustomProperty validationCustomProperty = null;
                Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteIncident, projectId, Artifact.ArtifactTypeEnum.Incident, 0, projectTemplateId);
                if (preValidationErrors != null && preValidationErrors.Count > 0)
                {
                    throw CreateValidationException(preValidationErrors);
                }

                //Add the incident
                IncidentManager incidentManager = new IncidentManager();
                remoteIncident.IncidentId = incidentManager.Insert(
                    projectId,
                    remoteIncident.PriorityId,
                    remoteIncident.SeverityId,
                    openerUserId,
                    remoteIncident.OwnerId, 
                    (remoteIncident.TestRunStepId != null) ? new List<int>() { remoteIncident.TestRunStepId.Value } : null, 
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
                    (List<int>)null,
                    currentUserId.Value,
                    true); //notify

                //Create a corresponding custom property row in case we have custom properties
                CustomPropertyManager customPropManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = null;
                Dictionary<string, string> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, remoteIncident.ProjectId.Value, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);
                if (validationErrors != null && validationErrors.Count > 0)
                {
                    throw CreateValidationException(validationErrors);
                }
                customPropManager.ArtifactCustomProperty_Save(artifactCustomProperty, currentUserId.Value);

                //Send notification
                incidentManager.SendCreationNotification(remoteIncident.IncidentId.Value, artifactCustomProperty, null);

                //Return the data
                return remoteIncident;
            }
            catch (WebFaultException<ValidationFaultMessage> exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Create", exception.Detail.Summary, EventLogNames.Application);
                throw;
            }
            catch (WebFaultException exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Create", exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Create", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Updates an incident in a project
        /// </summary>
        /// <param name="project_id">The id of the project to update the incident in</param>
        /// <param name="incident_id">The id of the incident to update</param>
        /// <param name="remoteIncident">The incident data</param>
        /// <exception cref="WebFaultException">Thrown if any error occurs updating the incident</exception>
        public void Incident_Update(string project_id, string incident_id, RemoteIncident remoteIncident)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");

            //If we aren't authenticated throw an authentication exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? currentUserId = AuthenticatedUserId;
            if (currentUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string that represents the id, to its integer value
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

            //Now we need to verify their authorization to perform this request on the 
            //data item in question
            ProjectManager projectManager = new ProjectManager();

            //First verify that they have access to the project
            if (!projectManager.RetrieveForUser(currentUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            //Now verify that they have access to modify incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyIncidents, HttpStatusCode.Unauthorized);
            }

            //Now update it. We need to catch any exception that gets thrown and pass it on as an HTTP status code
            try
            {
                //Find out the project-template this item currently belongs to
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                IncidentManager incidentManager = new IncidentManager();
                CustomPropertyManager customPropManager = new CustomPropertyManager();

                //Ensure we have the correct project and incident identifiers
                remoteIncident.ProjectId = projectId;
                remoteIncident.IncidentId = incidentId;

                //First retrieve the item
                Incident incident = incidentManager.RetrieveById(incidentId, false, false, true);
                ArtifactCustomProperty artifactCustomProperty = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, incidentId, Artifact.ArtifactTypeEnum.Incident);

                //Verify that it does belong to the correct project (otherwise they were passing an incorrect value as part of the URL)
                if (incident.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Convert the updatable fields
                UpdateFunctions.UpdateIncidentData(incident, remoteIncident);

                //Set the custom properties
                Dictionary<string, string> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, remoteIncident.ProjectId.Value, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);
                if (validationErrors != null && validationErrors.Count > 0)
                {
                    throw CreateValidationException(validationErrors);
                }

                //Clone a copy of the incident and custom properties so we can detect/notify changes
                Artifact originalArtifact = ArtifactHelper.Clone(incident);
                ArtifactCustomProperty originalArtifactCustomProperty = CustomPropertyHelper.Clone(artifactCustomProperty);

                //Update the item
                incidentManager.Update(incident, currentUserId.Value, null, false);

                //Update custom properties
                customPropManager.ArtifactCustomProperty_Save(artifactCustomProperty, currentUserId.Value);

                //Update association if we have one passed
                if (remoteIncident.TestRunStepId != null && !incident.TestRunSteps.Any(t => t.TestRunStepId == remoteIncident.TestRunStepId.Value))
                {
                    incidentManager.Incident_AssociateToTestRunStep(projectId, remoteIncident.TestRunStepId.Value, new List<int>() { remoteIncident.IncidentId.Value }, currentUserId.Value);
                }

                //Send a notification
                try
                {
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(originalArtifact, originalArtifactCustomProperty, null);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Incident_Update", exception, "Sending message for Incident " + incident.ArtifactToken + ".", EventLogNames.Application);
                }
            }
            catch (WebFaultException<ValidationFaultMessage> exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update", exception.Detail.Summary, EventLogNames.Application);
                throw;
            }
            catch (WebFaultException exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update", exception.Message);
                throw;
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update", exception.Message, EventLogNames.Application);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.ResetContent); //Use 205 since that is what WCF RESTful returns in this situation
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update", Resources.Messages.Services_IncidentNotFound, EventLogNames.Application);
                Logger.Flush();
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Update", exception);
                Logger.Flush();
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Deletes an incident in the specified project
        /// </summary>
        /// <param name="project_id">The id of the project to update the incident in</param>
        /// <param name="incident_id">The id of the incident to delete</param>
        /// <remarks>This marks the existing incident as deleted, as opposed to purging it physically. This means that you can undelete it on the ElsaLix
        /// client as results, test steps, revision history is preserved</remarks>
        /// <exception cref="WebFaultException">Thrown if any error occurs deleting the incident</exception>
        public void Incident_Delete(string project_id, string incident_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete");

            //If we aren't authenticated throw an authentication exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? currentUserId = AuthenticatedUserId;
            if (currentUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string that represents the id, to its integer value
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

            //Now we need to verify their authorization to perform this request on the 
            //data item in question
            ProjectManager projectManager = new ProjectManager();

            //First verify that they have access to the project
            if (!projectManager.RetrieveForUser(currentUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            //Now verify that they have access to delete incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            //Now delete it. We need to catch any exception that gets thrown and pass it on as an HTTP status code
            try
            {
                //First verify that the item is in the correct project as we were passed
                IncidentManager incidentManager = new IncidentManager();
                Incident incident = incidentManager.RetrieveById(incidentId, false, false, false);
                if (incident.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Now we need to actually delete it
                incidentManager.MarkAsDeleted(projectId, incidentId, currentUserId.Value);
            }
            catch (WebFaultException exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete", exception.Message);
                throw;
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete", exception.Message, EventLogNames.Application);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.ResetContent); //Use 205 since that is what WCF RESTful returns in this situation
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete", Resources.Messages.Services_IncidentNotFound, EventLogNames.Application);
                Logger.Flush();
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Incident_Delete", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        #endregion

        #region CustomPropertyService

        /// <summary>
        /// Adds a custom list to a project
        /// </summary>
        /// <param name="project_id">The id of the project to add the custom list to</param>
        /// <param name="remoteCustomList">The custom list data</param>
        /// <returns>The custom list that was created</returns>
        /// <exception cref="WebFaultException">Thrown if any error occurs adding the custom list</exception>
        public RemoteCustomList CustomProperty_AddCustomList(string project_id, RemoteCustomList remoteCustomList)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomList");

            //Make sure the id of the custom list is null
            if (remoteCustomList.CustomPropertyListId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_CustomListIdNotNull, HttpStatusCode.BadRequest);
            }

            //If we aren't authenticated throw an authentication exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? currentUserId = AuthenticatedUserId;
            if (currentUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string that represents the project id, to its integer value
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Now we need to verify their authorization to perform this request on the 
            //data item in question
            ProjectManager projectManager = new ProjectManager();

            //First verify that they have access to the project
            if (!projectManager.RetrieveForUser(currentUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
            //Now verify that they have access to add custom lists at the template level
            if (!IsAuthorized(projectId, 0, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedAddCustomLists, HttpStatusCode.Unauthorized);
            }

            //Now add it. We need to catch any exception that gets thrown and pass it on as an HTTP status code
            try
            {
                //Find out the project-template this item currently belongs to
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Add the custom list
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                remoteCustomList.CustomPropertyListId = customPropertyManager.CustomPropertyList_Add(projectTemplateId, remoteCustomList.Name, remoteCustomList.Active, true).CustomPropertyListId;

                //Add any values from the list
                if (remoteCustomList.Values != null)
                {
                    foreach (RemoteCustomListValue item in remoteCustomList.Values)
                    {
                        item.CustomPropertyValueId = customPropertyManager.CustomPropertyList_AddValue(remoteCustomList.CustomPropertyListId.Value, item.Name, true, false).CustomPropertyValueId;
                    }
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomList");
                Logger.Flush();
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_AddCustomList", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Retrieves all custom list definitions in the specified project
        /// </summary>
        /// <param name="project_id">The id of the project whose custom lists you want to retrieve</param>
        /// <remarks>This functionality uses the lightweight REST API rather than the heavier SOAP API</remarks>
        /// <returns>Array of custom list definitions for the project</returns>
        /// <exception cref="WebFaultException">Thrown if any error occurs retrieving the items</exception>
        public List<RemoteCustomList> CustomProperty_RetrieveCustomLists(string project_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_RetrieveCustomLists");

            //If we aren't authenticated throw an authentication exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? currentUserId = AuthenticatedUserId;
            if (currentUserId == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string that represents the project id, to its integer value
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Now we need to verify their authorization to perform this request on the 
            //data item in question
            ProjectManager projectManager = new ProjectManager();

            //First verify that they have access to the project
            if (!projectManager.RetrieveForUser(currentUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now get the data - We need to catch any exception that gets thrown and pass it on as an HTTP status code
            try
            {
                //Find out the project-template this item currently belongs to
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomPropertyList> dataItems = customPropertyManager.CustomPropertyList_RetrieveForProjectTemplate(projectTemplateId, false, false);

                List<RemoteCustomList> returnList = new List<RemoteCustomList>();

                foreach (CustomPropertyList dataItem in dataItems)
                {
                    RemoteCustomList remoteCustomList = new RemoteCustomList(projectId, dataItem);
                    returnList.Add(remoteCustomList);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_RetrieveCustomLists");
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::CustomProperty_RetrieveCustomLists", exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }

        #endregion
    }
}
