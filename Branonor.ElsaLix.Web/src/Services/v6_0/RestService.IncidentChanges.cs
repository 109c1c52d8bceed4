using System;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the CRUD services (create, read, update and delete)
    /// </summary>
    public partial class RestService
    {
        /// <summary>
        /// Adds one or more incident comments
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_id">The id of the incident</param>
        /// <param name="remoteComments">The list of comments to add (only the Text & UserId properties are required)</param>
        /// <returns>The updated comment list with the comment ids</returns>
        /// <exception cref="ValidationFaultMessage">Thrown if there are validation failures</exception>
        /// <exception cref="System.Data.OptimisticConcurrencyException">The record has been modified since you last retrieved it</exception>
        /// <exception cref="ArtifactNotExistsException">The artifact does not exist in the specified project</exception>
        public List<DataObjects.RemoteComment> Incident_AddComments(string project_id, string incident_id, List<DataObjects.RemoteComment> remoteComments)
        {
            const string METHOD_NAME = className + "Incident_AddComments";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert params
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = Rest.RestUtils.ConvertToInt32(incident_id, "incident_id");

            //First make sure that we are authorized for this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure they can edit incidents (commenting on an incident is considered part of this)
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Edit))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyIncidents, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                IncidentManager incidentManager = new IncidentManager();

                //Make sure the incident is in the project
                Incident incident = incidentManager.RetrieveById(incidentId, false);
                if (incident.ProjectId != projectId)
                {
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.Unauthorized);
                }

                //Now loop through all the comments
                foreach (DataObjects.RemoteComment remoteComment in remoteComments)
                {
                    //Determine who the commenter should be (if the UserId not specified)
                    int commenterId = userId.Value;
                    if (remoteComment.UserId.HasValue)
                    {
                        commenterId = remoteComment.UserId.Value;
                    }

                    //Determine the date of the change (if not specified)
                    DateTime creationDate = DateTime.UtcNow;
                    if (remoteComment.CreationDate.HasValue)
                    {
                        creationDate = remoteComment.CreationDate.Value;
                    }

                    //Now add the comments - ignore validation since it's just a comment
                    remoteComment.CommentId = incidentManager.InsertResolution(incidentId, remoteComment.Text, creationDate, commenterId, true);
                }

                return remoteComments;
            }
            catch (ArtifactNotExistsException ex)
            {
                Common.Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_IncidentNotFound, EventLogNames.APPLICATION);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Creates a new incident in ElsaLix
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteIncident">The new incident object</param>
        /// <returns>The new incident record populated with the primary key</returns>
        /// <exception cref="ValidationFaultMessage">Thrown if there are validation failures</exception>
        public DataObjects.RemoteIncident Incident_Create(string project_id, DataObjects.RemoteIncident remoteIncident)
        {
            const string METHOD_NAME = className + "Incident_Create";

            //Video Start
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert params
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");

            //First make sure that we are authorized for this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure they can create incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Create))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateIncidents, System.Net.HttpStatusCode.Unauthorized);
            }

            //The opener is the authenticated user unless specified
            int openerId = userId.Value;
            if (remoteIncident.OpenerId.HasValue)
            {
                openerId = remoteIncident.OpenerId.Value;
            }

            try
            {
                //Get the project-template for this project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Force the project-id that's passed in via the URL parameter
                remoteIncident.ProjectId = projectId;

                //Determine the date of the change (if not specified)
                DateTime creationDate = DateTime.UtcNow;
                if (remoteIncident.CreationDate.HasValue)
                {
                    creationDate = remoteIncident.CreationDate.Value;
                }

                //Validate the custom properties before adding the incident
                ArtifactCustomProperty validationCustomProperty = null;
                Dictionary<string, string> preValidationErrors = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteIncident, projectId, Artifact.ArtifactTypeEnum.Incident, 0, projectTemplateId);
                if (preValidationErrors != null && preValidationErrors.Count > 0)
                {
                    throw CreateValidationException(preValidationErrors);
                }

                //Now save to database (insert)
                IncidentManager incidentManager = new IncidentManager();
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
                    userId.Value,
                    true
                    );

                //Deal with any custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = null;

                //Process any validation failures here and throw a validation fault
                Dictionary<string, string> validationFailures = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, remoteIncident.ProjectId, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);
                if (validationFailures != null && validationFailures.Count > 0)
                {
                    throw CreateValidationException(validationFailures);
                }

                //Create the custom properties and save
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value);

                //Send any notifications
                incidentManager.SendCreationNotification(remoteIncident.IncidentId.Value, artifactCustomProperty, null);

                //Return the incident
                return remoteIncident;
            }
            catch (System.ServiceModel.Web.WebFaultException<ValidationFaultMessage> wex)
            {
                //Log the message
                Common.Logger.LogWarningEvent(METHOD_NAME, wex.Detail.Summary, EventLogNames.APPLICATION);
                throw;
            }
            catch (System.ServiceModel.Web.WebFaultException wex)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, wex.Message);
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Updates an existing incident in ElsaLix
        /// </summary>
        /// <param name="project_id">The id of project</param>
        /// <param name="incident_id">The id of the incident</param>
        /// <param name="remoteIncident">The updated remote data object</param>
        /// <exception cref="ValidationFaultMessage">Thrown if there are validation failures</exception>
        /// <exception cref="System.Data.OptimisticConcurrencyException">The record has been modified since you last retrieved it</exception>
        /// <exception cref="ArtifactNotExistsException">The artifact does not exist in the specified project</exception>
        public void Incident_Update(string project_id, string incident_id, DataObjects.RemoteIncident remoteIncident)
        {
            const string METHOD_NAME = className + "Incident_Update";

            //Video Start
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert params
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = Rest.RestUtils.ConvertToInt32(incident_id, "incident_id");

            //First make sure that we are authorized for this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure they can edit incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Edit))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyIncidents, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the project-template for this project
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Save to database (update)
                IncidentManager incidentManager = new IncidentManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Force the incident-id that's passed in via the URL parameter
                remoteIncident.IncidentId = incidentId;
                Incident incident = incidentManager.RetrieveById(remoteIncident.IncidentId.Value, false, false, true);
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteIncident.IncidentId.Value, Artifact.ArtifactTypeEnum.Incident, true);

                //Make sure the incident is in the project
                if (incident.ProjectId != projectId)
                {
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.Unauthorized);
                }

                //Populate the update
                DataObjects.UpdateFunctions.UpdateIncidentData(incident, remoteIncident);

                //Deal with any custom properties
                Dictionary<string, string> validationFailures = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, remoteIncident.ProjectId, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);

                //Process any validation failures here and throw a validation fault
                if (validationFailures != null && validationFailures.Count > 0)
                {
                    throw CreateValidationException(validationFailures);
                }

                //We need to clone the incident so that we can send the correct notification
                DataModel.Artifact artifact = ArtifactHelper.Clone(incident);
                DataModel.ArtifactCustomProperty deltaCustomProperties = CustomPropertyHelper.Clone(artifactCustomProperty);

                //Update the incident
                incidentManager.Update(incident, userId.Value);

                //Finally update the custom properties
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value);

                //Associate any test run steps - note that we are not allowed to disassociate
                if (remoteIncident.TestRunStepIds != null && remoteIncident.TestRunStepIds.Count > 0)
                {
                    foreach (int testRunStepId in remoteIncident.TestRunStepIds)
                    {
                        //Only associate if relationship doesn't already exist
                        if (!incident.TestRunSteps.Any(t => t.TestRunStepId == testRunStepId))
                        {
                            incidentManager.Incident_AssociateToTestRunStep(projectId, testRunStepId, new List<int>() { remoteIncident.IncidentId.Value }, userId.Value);
                        }
                    }
                }


                //Now send any notifications that result from the update
                try
                {
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(artifact, deltaCustomProperties);
                }
                catch (Exception exception)
                {
                    //Log the error, but don't fail the update
                    Common.Logger.LogErrorEvent("Incident_Update", exception, "Sending message for Incident " + incident.ArtifactToken + ".");
                }
            }
            catch (System.ServiceModel.Web.WebFaultException<ValidationFaultMessage> wex)
            {
                //Log the message
                Common.Logger.LogWarningEvent(METHOD_NAME, wex.Detail.Summary, EventLogNames.APPLICATION);
                throw;
            }
            catch (System.ServiceModel.Web.WebFaultException wex)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, wex.Message);
                throw;
            }
            catch (System.Data.OptimisticConcurrencyException ex)
            {
                Common.Logger.LogWarningEvent(METHOD_NAME, ex.Message, EventLogNames.APPLICATION);
                throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException ex)
            {
                Common.Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_IncidentNotFound, EventLogNames.APPLICATION);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// Deletes an existing incidents in ElsaLix. The incident is marked as deleted and then permanently
        /// deleted after a period set by the administrator. Until that time the incident can be restored by the user.
        /// Protected artifacts cannot be deleted.
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="incident_id">The id of the incident</param>
        /// <exception cref="System.ServiceModel.Web.WebFaultException">If the artifact cannot be deleted</exception>
        /// <exception cref="System.Data.OptimisticConcurrencyException">The record has been modified since you last retrieved it</exception>
        /// <exception cref="ArtifactNotExistsException">The artifact does not exist in the specified project</exception>
        public void Incident_Delete(string project_id, string incident_id)
        {
            const string METHOD_NAME = className + "Incident_Delete";

            //Video Start
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we've authenticated
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert params
            int projectId = Rest.RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = Rest.RestUtils.ConvertToInt32(incident_id, "incident_id");

            //First make sure that we are authorized for this project
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Now make sure they can delete incidents
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.Delete))
            {
                Common.Logger.LogExitingEvent(METHOD_NAME);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Save to database (update)
                IncidentManager incidentManager = new IncidentManager();
                Incident incident = incidentManager.RetrieveById(incidentId, false);

                //Make sure the incident is in the project
                if (incident.ProjectId != projectId)
                {
                    throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, System.Net.HttpStatusCode.Unauthorized);
                }

                //Perform the delete
                incidentManager.MarkAsDeleted(projectId, incidentId, userId.Value);
            }
            catch (System.ServiceModel.Web.WebFaultException wex)
            {
                Common.Logger.LogErrorEvent(METHOD_NAME, wex.Message);
                throw;
            }
            catch (System.Data.OptimisticConcurrencyException oex)
            {
                Common.Logger.LogWarningEvent(METHOD_NAME, oex.Message, EventLogNames.APPLICATION);
                throw new System.ServiceModel.Web.WebFaultException<string>(oex.Message, System.Net.HttpStatusCode.Conflict);
            }
            catch (ArtifactNotExistsException ex)
            {
                Common.Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_IncidentNotFound, EventLogNames.APPLICATION);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(ex.Message, System.Net.HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.BadRequest);
            }
        }

    }
}
