using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using System.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements the Import/Export Web Service
    /// </summary>
    public partial class SoapService
    {
        /// <summary>
        /// Retrieves a single requirement by its primary key
        /// </summary>
        /// <param name="requirementId">The requirement's ID</param>
        /// <returns>The requirement object</returns>
        public RemoteRequirement Requirement_RetrieveById(int requirementId)
        {
            // Each public call checks, in order, that the session is authenticated, that a project
            // is connected and that the role grants the needed permission. Each failure logs the
            // exit and flushes before it throws.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveById");

            //First verify the user is authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated user
            int userId = AuthenticatedUserId;

            //Make sure we're connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Next verify that the user has permission to view requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            //Now call the method
            RequirementManager requirementManager = new RequirementManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                //Get the project's template Id
                TemplateManager templateManager = new TemplateManager();
                // The custom property lookup below needs the template ID, because custom property
                // definitions belong to the template rather than to the project.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId);
                //Get the custom properties (must pass the artifact type id (Requirement))
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, requirementId, Artifact.ArtifactTypeEnum.Requirement, true);

                // RetrieveById2 is given the connected project but the result is still compared,
                // so a requirement from another project raises ItemNotBelongToProject instead of
                // being returned.
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                RemoteRequirement remoteRequirement = new RemoteRequirement();
                PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);
                // Custom properties are mapped only when a record exists, and the base fields are
                // returned either way.
                if (artifactCustomProperty != null)
                {
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, artifactCustomProperty);
                }
                var reqSteps = requirementManager.RetrieveSteps(requirementId);
                // Steps stays unset when the requirement has no steps, so clients must allow a
                // null list rather than an empty one.
                if (reqSteps.Count > 0)
                {
                    remoteRequirement.Steps = new List<RemoteRequirementStep>();
                    foreach (RequirementStep requirementStep in reqSteps)
                    {
                        RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                        PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, requirementStep);
                        remoteRequirement.Steps.Add(remoteRequirementStep);
                    }
                }

                //All done
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveById");
                Logger.Flush();
                return remoteRequirement;
            }
            catch (ArtifactNotExistsException)
            {
                //Returns NULL if no requirement
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveById", "Unable to locate requested requirement");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Retrieves a list of requirements for the current project
        /// </summary>
        /// <param name="remoteFilters">The filters that should be applied</param>
        /// <param name="startingRow">What row to start retrieving</param>
        /// <param name="numberOfRows">Max number of rows to return</param>
        /// <returns>List of remote requirements</returns>
        public List<RemoteRequirement> Requirement_Retrieve(List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Retrieve");

            //First we need to verify that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated user
            int userId = AuthenticatedUserId;

            //Make sure we're connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Next verify that the user has permission to view requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //Get the project's template Id
                TemplateManager templateManager = new TemplateManager();
                // The template ID is used only for the custom property definitions.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Populate the filters
                System.Collections.Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                //Now get the artifacts       

                //First call the method
                RequirementManager requirementManager = new RequirementManager();
                // startingRow and numberOfRows are passed through as given, so paging is done by
                // RequirementManager.Retrieve.
                List<RequirementView> requirements = requirementManager.Retrieve(0, projectId, startingRow, numberOfRows, filters, 0, false);
                //Get the custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definitions are fetched once for the template and reused for every row, so
                // there is no per-requirement custom property query.
                List<CustomProperty> customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Requirement);

                //And convert to structures that can be passed back via the Web Service
                List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                foreach (RequirementView requirementView in requirements)
                {
                    RemoteRequirement remoteRequirement = new RemoteRequirement();
                    PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);
                    //Add any custom properties available
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirementView, customPropertyList);
                    remoteRequirements.Add(remoteRequirement);
                }

                //All done
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Retrieve");
                Logger.Flush();
                return remoteRequirements;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Retrieve", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Deletes an existing requirement in the system
        /// </summary>
        /// <param name="requirementId">The ID of the requirement to delete</param>
        public void Requirement_Delete(int requirementId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Delete");

            //First verify the user is authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Delete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated user
            int userId = AuthenticatedUserId;

            //Make sure we're connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Delete");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Next verify that the user has permission to delete an artifact of this type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Delete");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            //Now call the method            
            try
            {
                //Retrieve the requirement first to verify that its part of the project
                RequirementManager requirementManager = new RequirementManager();
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId);
                // The delete happens only after this check succeeds, so a requirement in another
                // project is left untouched.
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // MarkAsDeleted records the user so that the deletion is tied to them.
                requirementManager.MarkAsDeleted(userId, projectId, requirementId);
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Delete", exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Just log, no need to return error to client
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Delete", "Unable to locate requested requirement");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Updates existing requirements in the system
        /// </summary>
        /// <param name="remoteRequirement"></param>
        public void Requirement_Update(RemoteRequirement remoteRequirement)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Update");

            //First verify the user is authenticated and connected to a project
            if (!remoteRequirement.RequirementId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RequirementIdMissing);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Update");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated user
            int userId = AuthenticatedUserId;

            //Make sure we're connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Update");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Next verify that the user has permission to edit a requirement
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Edit) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Update");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyRequirements);
            }

            //Now call the method            
            try
            {
                //Get the project's template Id
                TemplateManager templateManager = new TemplateManager();
                // The template ID is used by the data copy, by the custom property retrieval and
                // by its validation.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                RequirementManager requirementManager = new RequirementManager();
                //Get the managers so that we can update custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Retrieve the requirement first to verify that its part of the project
                Requirement requirement = requirementManager.RetrieveById3(projectId, remoteRequirement.RequirementId.Value);
                //Get the custom properties (must pass the artifact type id (Requirement))
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteRequirement.RequirementId.Value, Artifact.ArtifactTypeEnum.Requirement, true);
                // The lookup is keyed by the connected project, but the record's own project is
                // checked again before any values from the client are copied onto it.
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Copy across all the values passed in. Will also validate the data
                UpdateFunctions.UpdateRequirementData(projectTemplateId, requirement, remoteRequirement);

                //Now copy the custom properties
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRequirement, projectId, Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);

                //Make sure we don't have any validation errors
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }

                //Make originals copies to compare for notifications
                Artifact originalArtifact = requirement.Clone();
                // Both copies are taken after the client's values have been applied and before
                // Update and ArtifactCustomProperty_Save run. These are the objects handed to the
                // notification.
                ArtifactCustomProperty originalArtifactCustomProperty = artifactCustomProperty.Clone();

                // The requirement is saved before its custom properties. If the second save fails,
                // the first is not undone here.
                requirementManager.Update(userId, projectId, new List<Requirement>() { requirement }, null, true);
                //Update the custom properties
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);

                //Send off a notification if enabled
                try
                {
                    //Send notification
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(originalArtifact, originalArtifactCustomProperty, null, null);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Requirement_Update", exception, "Sending message for Requirement #" + requirement.RequirementId + ".");
                }
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Update", exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_Update", "Unable to locate requested requirement");
                Logger.Flush();
            }
        }

        /// <summary>
        ///  Retrieves list of comments for a specified requirement
        /// </summary>
        /// <param name="RequirementId">Requirement ID</param>
        /// <returns></returns>
        //Get Comments on a requirement
        public List<RemoteComment> Requirement_RetrieveComments(int RequirementId)
        {
            //Create the remote comments
            List<RemoteComment> remoteComments = new List<RemoteComment>();

            //Get the comments list from the method that returns comments
            if (RequirementId > 0)
            {
                remoteComments = commentRetrieve(RequirementId, Artifact.ArtifactTypeEnum.Requirement);
            }
            return remoteComments;
        }

        /// <summary>
        ///  Creates a comment on a requirement
        /// </summary>
        /// <param name="remoteComment">The comment to add</param>
        /// <returns></returns>
        //Create Comments on requirement
        public RemoteComment Requirement_CreateComment(RemoteComment remoteComment)
        {
            RemoteComment remoteCommentResponse = new RemoteComment();
            // The comment is created first, so the notification step below cannot stop it from
            // being saved.
            remoteCommentResponse = createComment(remoteComment, Artifact.ArtifactTypeEnum.Requirement);
            //Send off a notification if enabled
            int artifactId = -1;
            // Any error while looking up the requirement or sending the message is logged, and the
            // created comment is still returned.
            try
            {
                RequirementManager requirementManager = new RequirementManager();
                // The lookup passes null for the project, so it does not depend on which project
                // is connected. The final argument is passed as true.
                RequirementView requirement = requirementManager.RetrieveById2(null, remoteComment.ArtifactId, true);
                artifactId = requirement.RequirementId;

                if (requirement != null)
                {
                    //Send notification
                    NotificationManager notificationManager = new NotificationManager();
                    // The comment text goes with the notification so that it can be included in
                    // the message.
                    notificationManager.SendNotificationForArtifact(requirement, null, remoteComment.Text);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_CreateComment()", exception, "Sending message for Requirement #" + artifactId + ".");
            }
            return remoteCommentResponse;
        }

        /// <summary>
        /// Retrieves a list of requirement statuses
        /// </summary>
        /// <returns></returns>
        public List<RemoteRequirementStatus> Requirement_RetrieveStatuses()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStatuses");

            //First we need to verify that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStatuses");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated user
            int userId = AuthenticatedUserId;

            //Make sure we're connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStatuses");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Next verify that the user has permission to view requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStatuses");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            //Now call the method            
            RequirementManager requirementManager = new RequirementManager();
            try
            {
                //Now we need to call the methods

                //First call the method
                List<RequirementStatus> requirementStatuses = requirementManager.RetrieveStatuses();

                //Now we need to populate the return list
                List<RemoteRequirementStatus> remoteRequirementStatuses = new List<RemoteRequirementStatus>();
                foreach (RequirementStatus requirementStatus in requirementStatuses)
                {
                    RemoteRequirementStatus remoteRequirementStatus = new RemoteRequirementStatus();
                    PopulationFunctions.PopulateRequirementStatus(remoteRequirementStatus, requirementStatus);
                    remoteRequirementStatuses.Add(remoteRequirementStatus);
                }

                //All done
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStatuses");
                Logger.Flush();
                return remoteRequirementStatuses;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveStatuses", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of requirement types used by the current project
        /// </summary>
        /// <returns></returns>
        public List<RemoteRequirementType> Requirement_RetrieveTypes()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTypes");

            //First we need to verify that we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTypes");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated user
            int userId = AuthenticatedUserId;

            //Make sure we're connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTypes");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Next verify that the user has permission to view requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTypes");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            //Now call the method            
            RequirementManager requirementManager = new RequirementManager();
            RequirementWorkflowManager workflowManager = new RequirementWorkflowManager();
            try
            {
                //Get the project's template Id
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Now we need to call the methods

                //First call the method
                List<RequirementType> requirementTypes = requirementManager.RequirementType_Retrieve(projectTemplateId, false, true);

                //Now we need to populate the return list
                List<RemoteRequirementType> remoteRequirementTypes = new List<RemoteRequirementType>();
                foreach (RequirementType requirementType in requirementTypes)
                {
                    RemoteRequirementType remoteTaskType = new RemoteRequirementType();
                    PopulationFunctions.PopulateRequirementType(remoteTaskType, requirementType);
                    remoteRequirementTypes.Add(remoteTaskType);

                    //Add the workflow id
                    remoteTaskType.WorkflowId = workflowManager.Workflow_GetForRequirementType(requirementType.RequirementTypeId);
                }

                //All done
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTypes");
                Logger.Flush();
                return remoteRequirementTypes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveTypes", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the workflow field-state settings for the specified type and status
        /// </summary>
        /// <param name="currentTypeId">The requirement type id</param>
        /// <param name="currentStatusId">The requirement status id</param>
        /// <returns>A list of fields and their state</returns>
        public List<RemoteWorkflowField> Requirement_RetrieveWorkflowFields(int currentTypeId, int currentStatusId)
        {
            //First verify the user is authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            //Get the authenticated user
            int userId = AuthenticatedUserId;

            //Make sure we're connected to a project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Next verify that the user has permission to view requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Project.PermissionEnum.Open) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Requirement_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            //The return set
            List<RemoteWorkflowField> remoteWorkflowFields = new List<RemoteWorkflowField>();

            //Now call the method            
            RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
            // The workflow is found from the type alone, and the field states from that workflow
            // and the given status. A type or status the client invents is passed straight to
            // these lookups.
            int workflowId = requirementWorkflowManager.Workflow_GetForRequirementType(currentTypeId);
            List<RequirementWorkflowField> workflowFields = requirementWorkflowManager.Workflow_RetrieveFieldStates(workflowId, currentStatusId);
            // Field states are returned as-is, without the logging or exception conversion the
            // other methods use.
            foreach (RequirementWorkflowField workflowField in workflowFields)
            {
                RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, workflowField);
                remoteWorkflowFields.Add(remoteWorkflowField);
            }
            return remoteWorkflowFields;
        }
    }
}
