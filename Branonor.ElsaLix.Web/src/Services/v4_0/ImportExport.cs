using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ServiceModel;
using Business = Branonor.ElsaLix.Business;
using DataModel = Branonor.ElsaLix.DataModel;
using DataObjects = Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, IImportExport, IService
    {

        /// <summary>
        /// Retrieves the incidents linked to a test case
        /// </summary>
        /// <param name="testCaseId">the id of the test case</param>
        /// <param name="openOnly">whether to only return open incidents</param>
        /// <returns>List of incident objects</returns>
        public List<Services.v4_0.DataObjects.RemoteIncident> Incident_RetrieveByTestCase(int testCaseId, bool openOnly)
        {
            const string METHOD_NAME = CLASS_NAME + "Incident_RetrieveByTestCase";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if the user is authorized to view incidents...
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)CommonPermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the entity
            Business.IncidentManager incidentManager = new Business.IncidentManager();
            List<DataModel.IncidentView> dataView = incidentManager.RetrieveByTestCaseId(testCaseId, openOnly);

            //Retrieve the list of custom properties
            List<DataModel.CustomProperty> customProperties = new Business.CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false);

            //Create the remote objects
            List<Services.v4_0.DataObjects.RemoteIncident> remotes = new List<Services.v4_0.DataObjects.RemoteIncident>();
            foreach (DataModel.IncidentView incident in dataView)
            {
                //See if we need to skip because this is across projects

                if (incident.ProjectId == projectId)
                {
                    Services.v4_0.DataObjects.RemoteIncident remote = new Services.v4_0.DataObjects.RemoteIncident();
                    Services.v4_0.DataObjects.PopulationFunctions.PopulateIncident(remote, incident);
                    Services.v4_0.DataObjects.PopulationFunctions.PopulateCustomProperties(remote, incident, customProperties);
                    remotes.Add(remote);
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remotes;
        }

        /// <summary>
        /// Retrieves a list of new incidents from the system
        /// </summary>
        /// <param name="creationDate">The date that the incident was created after</param>
        /// <param name="startRow">The starting row</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>List of incident objects</returns>
        /// <remarks>The incidents belong to the project that has been authorized</remarks>
        public List<Services.v4_0.DataObjects.RemoteIncident> Incident_RetrieveNew(DateTime creationDate, int startRow, int numberOfRows)
        {
            const string METHOD_NAME = CLASS_NAME + "Incident_RetrieveNew";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if the user is authorized to view incidents...
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)CommonPermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Retrieve the entity - we use the date column for the sort filter and we put the retrieved date range into a hashtable being sent to the entity business method
            Business.IncidentManager incidentManager = new Business.IncidentManager();
            Hashtable commandParams = new Hashtable();
            DateRange range = new DateRange();
            range.StartDate = creationDate;
            range.ConsiderTimes = true;
            commandParams.Add("CreationDate", range);
            List<DataModel.IncidentView> dataView = incidentManager.Retrieve(projectId, "CreationDate", true, startRow, numberOfRows, commandParams);
            int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the list of custom properties
            List<DataModel.CustomProperty> customProperties = new Business.CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false);

            //Create the remote objects
            List<Services.v4_0.DataObjects.RemoteIncident> remotes = new List<Services.v4_0.DataObjects.RemoteIncident>();
            foreach (DataModel.IncidentView incident in dataView)
            {
                Services.v4_0.DataObjects.RemoteIncident remote = new Services.v4_0.DataObjects.RemoteIncident();
                Services.v4_0.DataObjects.PopulationFunctions.PopulateIncident(remote, incident);
                Services.v4_0.DataObjects.PopulationFunctions.PopulateCustomProperties(remote, incident, customProperties);
                remotes.Add(remote);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remotes;
        }

        /// <summary>
        /// Retrieves a list of incidents that are open and owned by the currently logged in user
        /// </summary>
        /// <returns>List of incident objects</returns>
        public List<Services.v4_0.DataObjects.RemoteIncident> Incident_RetrieveForOwner()
        {
            const string METHOD_NAME = CLASS_NAME + "Incident_RetrieveForOwner";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid session
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            try
            {
                //Retrieve the entity
                Business.IncidentManager incidentManager = new Business.IncidentManager();
                List<IncidentView> dataView = incidentManager.RetrieveOpenByOwnerId(userId);

                //Create the remote objects
                List<Services.v4_0.DataObjects.RemoteIncident> remotes = new List<Services.v4_0.DataObjects.RemoteIncident>();
                foreach (DataModel.IncidentView incidentView in dataView)
                {
                    Services.v4_0.DataObjects.RemoteIncident remote = new Services.v4_0.DataObjects.RemoteIncident();
                    Services.v4_0.DataObjects.PopulationFunctions.PopulateIncident(remote, incidentView);
                    int projectTemplateId = new Business.TemplateManager().RetrieveForProject(incidentView.ProjectId).ProjectTemplateId;
                    List<DataModel.CustomProperty> customProperties = new Business.CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident, false, false, false);
                    Services.v4_0.DataObjects.PopulationFunctions.PopulateCustomProperties(remote, incidentView, customProperties);
                    remotes.Add(remote);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remotes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a list of incident's comments
        /// </summary>
        /// <param name="incidentId">the id of the incident to retrieve</param>
        /// <returns>List of comment objects</returns>
        /// <remarks>The incidents belong to the project that has been authorized</remarks>
        public List<Services.v4_0.DataObjects.RemoteComment> Incident_RetrieveComments(int incidentId)
        {
            const string METHOD_NAME = CLASS_NAME + "Incident_RetrieveComments";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if the user is authorized to view incidents...
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)CommonPermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            Business.IncidentManager incidentManager = new Business.IncidentManager();

            try
            {
                List<v4_0.DataObjects.RemoteComment> remotes = new List<v4_0.DataObjects.RemoteComment>();
                //Retrieve the comments and ensure chronological order
                DataModel.Incident incident = incidentManager.RetrieveById(incidentId, true, false, false);
                if (incident.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                List<IncidentResolution> resolutions = incident.Resolutions.OrderBy(r => r.CreationDate).ToList();
                //Convert into the data-contracts
                foreach (IncidentResolution resolution in resolutions)
                {
                    //Create a new empty remote resolution
                    Services.v4_0.DataObjects.RemoteComment remote = new Services.v4_0.DataObjects.RemoteComment();
                    remote.CommentId = resolution.IncidentResolutionId;
                    remote.ArtifactId = resolution.IncidentId;
                    remote.UserId = resolution.CreatorId;
                    remote.Text = resolution.Resolution;
                    remote.CreationDate = resolution.CreationDate;
                    remote.IsDeleted = false;
                    remote.UserName = resolution.Creator.FullName;
                    remotes.Add(remote);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remotes;
            }
            catch (Business.ArtifactNotExistsException)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return null;
            }
        }


        /// <summary>
        /// Adds a list of incident comments
        /// </summary>
        /// <returns>The list of comments including the new ids</returns>
        /// <remarks>
        /// The object's ArtifactId is used to determine what incident it is associated with.
        /// If no user or creation date is given, the current user and current time are used
        /// </remarks>
        public List<Services.v4_0.DataObjects.RemoteComment> Incident_AddComments(List<Services.v4_0.DataObjects.RemoteComment> remoteComments)
        {
            const string METHOD_NAME = CLASS_NAME + "Incident_AddComments";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if the user is authorized to modify incidents...
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)CommonPermissionEnum.Edit) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyIncidents);
            }

            Business.IncidentManager incidentManager = new Business.IncidentManager();
            foreach (Services.v4_0.DataObjects.RemoteComment remoteComment in remoteComments)
            {
                //Default to the current user and time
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

                //Make sure the incident belongs to the current project
                DataModel.Incident incident = incidentManager.RetrieveById(remoteComment.ArtifactId, false, false, false);
                if (incident.ProjectId != projectId)
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Add the resolution
                int incidentResolutionId = incidentManager.InsertResolution(remoteComment.ArtifactId, remoteComment.Text, creationDate, creatorId, true);

                //Set the id on the comment
                remoteComment.CommentId = incidentResolutionId;
            }
            return remoteComments;
        }

        /// <summary>
        /// Retrieves an incident by id
        /// </summary>
        /// <param name="incidentId">the id of the incident</param>
        /// <returns>incident object</returns>
        public Services.v4_0.DataObjects.RemoteIncident Incident_RetrieveById(int incidentId)
        {
            const string METHOD_NAME = CLASS_NAME + "Incident_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if the user is authorized to view incidents...
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)CommonPermissionEnum.View) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            Business.IncidentManager incidentManager = new Business.IncidentManager();
            try
            {
                //Retrieve the entity
                DataModel.IncidentView incident = incidentManager.RetrieveById2(incidentId);
                if (incident.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();
                DataModel.ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, incidentId, Artifact.ArtifactTypeEnum.Incident, true);

                //Handle the linked test run steps
                int? testRunStepId = null;
                List<TestRunStepIncidentView> associatedTestRunSteps = incidentManager.Incident_RetrieveTestRunSteps(incidentId);
                if (associatedTestRunSteps != null && associatedTestRunSteps.Count > 0)
                {
                    testRunStepId = associatedTestRunSteps.FirstOrDefault().TestRunStepId;
                }

                //Create the remote object (also handles traces)
                Services.v4_0.DataObjects.RemoteIncident remoteIncident = new Services.v4_0.DataObjects.RemoteIncident();
                Services.v4_0.DataObjects.PopulationFunctions.PopulateIncident(remoteIncident, incident, testRunStepId);
                Services.v4_0.DataObjects.PopulationFunctions.PopulateCustomProperties(remoteIncident, artifactCustomProperty);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteIncident;
            }
            catch (Business.ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_IncidentNotFound);
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Updates an existing incident to the current values. The object must exist.
        /// </summary>
        /// <param name="remoteIncident">The incident object</param>
        /// <remarks>
        /// Use the Incident_Create method if you want to create a new incident with new artifact no.
        /// 
        /// This method will store off all the values that are non blank and different in the remote incident vs. the current.
        /// The following rules apply
        /// 
        /// * If you pass in an empty value for a text field, it is ignored
        /// * If you pass in an empty numeric field, it is ignored
        /// * If you pass in an empty date field, it is ignored
        /// * If you pass in explicit values, they are set
        /// </remarks>
        /// <exception cref="Faults.ValidationFault">Thrown if there is one or more validation errors for the update</exception>
        public void Incident_Update(Services.v4_0.DataObjects.RemoteIncident remoteIncident)
        {
            const string METHOD_NAME = CLASS_NAME + "Incident_Update";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!remoteIncident.IncidentId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_IncidentIdMissing);
            }
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if the user is authorized to edit incidents...
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)CommonPermissionEnum.Edit) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyIncidents);
            }

            try
            {
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                Business.IncidentManager incidentManager = new Business.IncidentManager();
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();

                //Incident update is potentially a complex operation, we need to retrieve the incident, custom properties
                DataModel.Incident incident = incidentManager.RetrieveById(remoteIncident.IncidentId.Value, false, false, true);
                DataModel.ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId,
                    remoteIncident.IncidentId.Value, Artifact.ArtifactTypeEnum.Incident, true);
                if (incident.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Apply the changes and check the custom properties for validation errors
                DataObjects.UpdateFunctions.UpdateIncidentData(incident, remoteIncident);
                Dictionary<string, string> brokenRules = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, projectId, Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);
                if (brokenRules != null && brokenRules.Count > 0)
                {
                    throw CreateValidationException(brokenRules);
                }

                //Store off the original values for sending the messages
                Artifact originalArtifact = incident.Clone<Incident>();
                ArtifactCustomProperty originalArtifactCustomProperty = artifactCustomProperty.Clone();

                //Make the updates
                incidentManager.Update(incident, userId);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                //See if we have an incident attached to a test run step
                if (remoteIncident.TestRunStepId.HasValue)
                {
                    //See if we have already added this test run step to the incident
                    if (!incident.TestRunSteps.Any(t => t.TestRunStepId == remoteIncident.TestRunStepId.Value))
                    {
                        //We then need to associate it
                        incidentManager.Incident_AssociateToTestRunStep(projectId, remoteIncident.TestRunStepId.Value, new List<int>() { remoteIncident.IncidentId.Value }, userId);
                    }
                }

                //Send the notification
                try
                {
                    Business.NotificationManager notificationManager = new Business.NotificationManager();
                    notificationManager.SendNotificationForArtifact(originalArtifact, originalArtifactCustomProperty, null, null);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Incident_Update", exception, "Sending message for Incident " + incident.ArtifactToken + ".");
                }
            }
            catch (OptimisticConcurrencyException concurrency)
            {
                Logger.LogWarningEvent(METHOD_NAME, concurrency.Message);
                throw this.ConvertExceptions(concurrency);
            }
            catch (Business.ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested incident");
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Deletes an incident
        /// </summary>
        /// <param name="incidentId">The id of the incident to delete</param>
        public void Incident_Delete(int incidentId)
        {
            const string METHOD_NAME = CLASS_NAME + "Incident_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //See if the user is authorized to delete incidents...
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)CommonPermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                //We need to mark the incident as deleted
                Business.IncidentManager incidentManager = new Business.IncidentManager();
                DataModel.Incident dataRow = incidentManager.RetrieveById(incidentId, false, false, false);

                if (dataRow.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Mark as deleted
                incidentManager.MarkAsDeleted(projectId, incidentId, userId);
            }
            catch (OptimisticConcurrencyException concurrency)
            {
                Logger.LogWarningEvent(METHOD_NAME, concurrency.Message);
                throw this.ConvertExceptions(concurrency);
            }
            catch (Business.ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested incident");
                Logger.Flush();
            }
        }
    }
}
