using System;
using System.Collections.Generic;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Resources;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implementation of Soap Service.  This partial class contains methods that only relate
    /// to product requirements
    /// </summary>
    public partial class SoapService
    {
        #region Requirements Methods

        /// <see cref="ISoapService"/>
        public void Requirement_Delete(RemoteCredentials credentials, int projectId, int requirementId)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;

            //Make sure we're authorized to access the project
            if (!IsAuthorized(credentials, projectId))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure they have the right permissions to delete the requirement
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Delete))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            // Only concurrency and not-found exceptions are handled here; any other exception from
            // the managers, including the ownership fault, propagates as it is.
            try
            {
                //Instantiate the required business objects
                RequirementManager requirementManager = new RequirementManager();

                //Make sure the requirement is from the right project
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                // RetrieveById2 is called with projectId, yet the result's own ProjectId is still
                // compared, so a requirement id from another project is refused rather than
                // changed. The fault thrown here is not an OptimisticConcurrencyException or
                // ArtifactNotExistsException, so it passes through both catch blocks unchanged.
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Now mark the requirement as deleted
                requirementManager.MarkAsDeleted(userId, projectId, requirementId);
            }
            catch (System.Data.OptimisticConcurrencyException exConcurrency)
            {
                // The concurrency conflict is logged only as a warning and then passed to
                // ConvertExceptions, so the caller gets the converted fault and not the raw
                // exception.
                Logger.LogWarningEvent(METHOD_NAME, exConcurrency.Message);
                throw ConvertExceptions(exConcurrency);
            }
            catch (ArtifactNotExistsException)
            {
                //The artifact has already been marked as deleted, consume exception
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested requirement");
                Logger.Flush();
            }
        }

        /// <see cref="ISoapService"/>
        public void Requirement_Update(RemoteCredentials credentials, RemoteRequirement remoteRequirement)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_Update";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have the input we require
            if (!remoteRequirement.RequirementId.HasValue)
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Messages.Services_RequirementIdMissing);
            }

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;
            // The project comes from the caller's object and not from the stored requirement, so
            // both authorization checks run against the supplied ProjectId; the ownership check
            // further down is what ties the stored requirement to it.
            int projectId = remoteRequirement.ProjectId;

            //Make sure we're authorized to access the project
            if (!IsAuthorized(credentials, projectId))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Authorize the User for this operation
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Modify))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyRequirements);
            }

            try
            {
                //Instantiate the required business objects
                TemplateManager templateManager = new TemplateManager();
                RequirementManager requirementManager = new RequirementManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Lookup the project template that this project is currently using
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //First we need to retrieve the existing requirement data and custom properties, so we can compare them
                Requirement requirement = requirementManager.RetrieveById3(projectId, remoteRequirement.RequirementId.Value);
                // The custom properties are read with the project template found above, so they
                // follow the template the project uses now and not one passed by the caller.
                ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteRequirement.RequirementId.Value, Artifact.ArtifactTypeEnum.Requirement, true);

                //Make sure the requirement is from the right project
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Update the keys of the requirement data object
                UpdateFunctions.UpdateRequirementData(requirement, remoteRequirement);

                //Update the keys of the custom properties (can return a list of validation errors)
                Dictionary<string, string> invalidFields = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteRequirement, remoteRequirement.ProjectId, Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);
                // A null dictionary and an empty one both mean no validation errors. Any entry
                // stops the update before anything is saved.
                if (invalidFields != null && invalidFields.Count > 0)
                {
                    throw CreateValidationException(invalidFields);
                }

                //Clone the current requirement list before we make changes so that we can detect which
                //properties to send notifications for
                Artifact oldRequirement = ArtifactHelper.Clone(requirement);
                // The custom properties are cloned only after UpdateCustomPropertyData has changed
                // them through the ref parameter, so this copy carries the updated values too.
                ArtifactCustomProperty oldArtifactCustomProperties = CustomPropertyHelper.Clone(artifactCustomProperties);

                //Now save the requirement and custom properties (turn on flag to suppress notification since we'll handle that separately below)
                List<Requirement> requirements = new List<Requirement>();
                requirements.Add(requirement);
                //Now save the requirement and custom properties
                requirementManager.Update(userId, projectId, requirements, null, true);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId, null, true);

                //Send notifications (but make this operation 'safe')
                try
                {
                    // A failure while sending the notification is logged and swallowed, so it
                    // never turns an update that has already been saved into a fault for the
                    // caller.
                    NotificationManager notificationManager = new NotificationManager();
                    notificationManager.SendNotificationForArtifact(oldRequirement, oldArtifactCustomProperties);
                }
                catch (Exception exception)
                {
                    //We need to log but not process further
                    Logger.LogErrorEvent("Requirement_Update", exception, "Sending message for Requirement #" + requirement.RequirementId + ".");
                }
            }
            catch (System.Data.OptimisticConcurrencyException exConcurrency)
            {
                Logger.LogWarningEvent(METHOD_NAME, exConcurrency.Message);
                throw ConvertExceptions(exConcurrency);
            }
            catch (ArtifactNotExistsException)
            {
                //The artifact has already been marked as deleted, consume exception
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested requirement");
                Logger.Flush();
            }
        }

        /// <see cref="ISoapService"/>
        public List<RemoteComment> Requirement_RetrieveComments(RemoteCredentials credentials, int projectId, int RequirementId)
        {
            List<RemoteComment> list = new List<RemoteComment>();
            // For a zero or negative id the list stays empty and CommentRetrieve is not called, so
            // no authentication or authorization is done for those ids.
            if (RequirementId > 0)
            {
                list = CommentRetrieve(credentials, projectId, RequirementId, Artifact.ArtifactTypeEnum.Requirement);
            }
            return list;
        }

        /// <see cref="ISoapService"/>
        public RemoteComment Requirement_CreateComment(RemoteCredentials credentials, int projectId, RemoteComment remoteComment)
        {
            //Create the new comment in the system.
            RemoteComment result = CreateComment(credentials, projectId, remoteComment, Artifact.ArtifactTypeEnum.Requirement);

            //Send an email notification if there was one associated
            int requirementId = -1;
            // Everything after the comment has been created is best effort: any exception is
            // logged and the created comment is still returned.
            try
            {                
                //Get the requirement from the requirement id
                //NOTE: Don't pass in project otherwise it could also potentially remove the 'Author' part of data mapping!!!!
                RequirementManager requirementManager = new RequirementManager();
                // The project id is passed as null, so the lookup is not restricted to the project
                // the comment was created under.
                var requirement = requirementManager.RetrieveById2(null, remoteComment.ArtifactId, true);
                //Need this for logging
                requirementId = requirement.RequirementId;

                //Now send the notification
                if (requirement != null)
                {
                    NotificationManager notifyManager = new NotificationManager();
                    notifyManager.SendNotificationForArtifact(requirement, null, remoteComment.Text);
                }
            }
            catch (Exception exception)
            {
                //We need to log but not process further
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_CreateComment()", exception, "Sending message for Requirement #" + requirementId + ".");
            }

            //Returns
            return result;

        }

        /// <see cref="ISoapService"/>
        public List<RemoteRequirementStatus> Requirement_RetrieveStatuses(RemoteCredentials credentials)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveStatuses";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;

            //Now actually populate the individual objects
            RequirementManager requirementManager = new RequirementManager();
            // Statuses need no project or template argument and no authorization beyond sign-in;
            // the comment below gives the reason.
            try
            {
                //We do not need to lookup the project template for this project because all built-in
                //workflows share the same requirement status values between all built-in templates

                //Retrieve the workflow fields that relate to this type/state combination
                List<RequirementStatus> requirementStatuses = requirementManager.RetrieveStatuses();

                //Put the values in a new array
                List<RemoteRequirementStatus> remoteRequirementStatuses = new List<RemoteRequirementStatus>();
                // Each business status is mapped into a new remote object, so the caller never
                // gets the entity itself.
                foreach (RequirementStatus requirementStatus in requirementStatuses)
                {
                    RemoteRequirementStatus remoteRequirementStatus = new RemoteRequirementStatus();
                    PopulationFunctions.PopulateRequirementStatus(remoteRequirementStatus, requirementStatus);
                    remoteRequirementStatuses.Add(remoteRequirementStatus);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteRequirementStatuses;
            }
            catch (Exception exception)
            {
                // Every exception, including faults, is logged as an error and passed through
                // ConvertExceptions.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <see cref="ISoapService"/>
        public List<RemoteRequirementImportance> Requirement_RetrieveImportances(RemoteCredentials credentials, int projectTemplateId)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveImportances";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;

            //Make sure we're authorized to access the template
            TemplateManager templateManager = new TemplateManager();
            // Access is checked against the template id the caller gives, not against a project,
            // so a user can read the lists of any template this check allows.
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Now actually populate the individual objects
            RequirementManager requirementManager = new RequirementManager();
            try
            {
                //Retrieve the workflow fields that relate to this type/state combination
                List<Importance> requirementImportances = requirementManager.RequirementImportance_Retrieve(projectTemplateId, true);

                //Put the values in a new array
                List<RemoteRequirementImportance> remoteRequirementImportances = new List<RemoteRequirementImportance>();
                foreach (Importance requirementImportance in requirementImportances)
                {
                    RemoteRequirementImportance remoteRequirementImportance = new RemoteRequirementImportance();
                    PopulationFunctions.PopulateRequirementImportance(remoteRequirementImportance, requirementImportance);
                    remoteRequirementImportances.Add(remoteRequirementImportance);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteRequirementImportances;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <see cref="ISoapService"/>
        public List<RemoteRequirementType> Requirement_RetrieveTypes(RemoteCredentials credentials, int projectTemplateId)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveTypes";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;

            //Make sure we're authorized to access the template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Now actually populate the individual objects
            RequirementManager requirementManager = new RequirementManager();
            // The workflow manager is created outside the try, so a failure while constructing it
            // is not logged or converted by the catch below.
            RequirementWorkflowManager workflowManager = new RequirementWorkflowManager();
            try
            {
                //Retrieve the workflow fields that relate to this type/state combination
                List<RequirementType> requirementTypes = requirementManager.RequirementType_Retrieve(projectTemplateId, false, true);

                //Put the values in a new array
                List<RemoteRequirementType> remoteRequirementTypes = new List<RemoteRequirementType>();
                foreach (RequirementType requirementType in requirementTypes)
                {
                    RemoteRequirementType remoteRequirementType = new RemoteRequirementType();
                    PopulationFunctions.PopulateRequirementType(remoteRequirementType, requirementType);
                    remoteRequirementTypes.Add(remoteRequirementType);

                    //Copy the workflow id for this type
                    remoteRequirementType.WorkflowId = workflowManager.Workflow_GetForRequirementType(requirementType.RequirementTypeId);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                return remoteRequirementTypes;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <see cref="ISoapService"/>
        public List<RemoteWorkflowField> Requirement_RetrieveWorkflowFields(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            // This method logs no entering event, but its fault paths still log an exiting one.
            // There is no try block, so exceptions from the workflow manager reach the caller
            // without conversion.
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveWorkflowFields";

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;

            //Make sure we're authorized to access the template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Now actually populate the individual objects
            List<RemoteWorkflowField> remoteWorkflowFields = new List<RemoteWorkflowField>();
            RequirementWorkflowManager workflowManager = new RequirementWorkflowManager();
            // The workflow is found from the type id alone. The type is not checked against
            // projectTemplateId, so the template check above does not limit which workflow gets
            // read.
            int workflowId = workflowManager.Workflow_GetForRequirementType(currentTypeId);

            //Retrieve the workflow fields that relate to this type/state combination
            List<RequirementWorkflowField> requirementWorkflowFields = workflowManager.Workflow_RetrieveFieldStates(workflowId, currentStatusId);

            //Put the values in a new array
            foreach (RequirementWorkflowField requirementWorkflowField in requirementWorkflowFields)
            {
                RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, requirementWorkflowField);
                remoteWorkflowFields.Add(remoteWorkflowField);
            }

            // An empty list is returned when nothing matches the workflow and status.
            return remoteWorkflowFields;
        }

        /// <see cref="ISoapService"/>
        public List<RemoteWorkflowTransition> Requirement_RetrieveWorkflowTransitions(RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isCreator, bool isOwner)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveWorkflowTransitions";

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
               Logger.LogExitingEvent(METHOD_NAME);
               Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;

            //Make sure we're authorized to access the project
            if (!IsAuthorized(credentials, projectId))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Ensure the user has 'View' permissions for requirements
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewRequirements);
            }

            //Now actually populate the individual objects
            List<RemoteWorkflowTransition> remoteWorkflowTransitions = new List<RemoteWorkflowTransition>();

            //First we need to the retrieve the project role for the specified user
            ProjectManager projectManager = new ProjectManager();
            // Project authorization has already passed, yet the membership row is still read,
            // because its role decides which transitions are allowed. A missing membership gives
            // the same NotConnectedToProject fault.
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, userId);
            if (projectUser == null)
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            int projectRoleId = projectUser.ProjectRoleId;

            //Now we get the custom workflow id from the current type
            RequirementWorkflowManager workflowManager = new RequirementWorkflowManager();
            int workflowId = workflowManager.Workflow_GetForRequirementType(currentTypeId);

            //Retrieve the workflow transitions that relate to this combination of type, state, role and creator/owner status
            List<RequirementWorkflowTransition> requirementWorkflowTransitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, currentStatusId, projectRoleId, isCreator, isOwner);

            //Put the values in a new array
            foreach (RequirementWorkflowTransition requirementWorkflowTransition in requirementWorkflowTransitions)
            {
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, requirementWorkflowTransition);
                remoteWorkflowTransitions.Add(remoteWorkflowTransition);
            }

            return remoteWorkflowTransitions;
        }

        /// <see cref="ISoapService"/>
        public List<RemoteWorkflowCustomProperty> Requirement_RetrieveWorkflowCustomProperties(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveWorkflowCustomProperties";

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;

            //Make sure we're authorized to access the template
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", string.Format(Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Now actually populate the individual objects
            List<RemoteWorkflowCustomProperty> remoteWorkflowCustomProperties = new List<RemoteWorkflowCustomProperty>();
            RequirementWorkflowManager workflowManager = new RequirementWorkflowManager();
            // As with the workflow fields, the type id alone picks the workflow and is not checked
            // against projectTemplateId.
            int workflowId = workflowManager.Workflow_GetForRequirementType(currentTypeId);

            //Retrieve the workflow custom properties that relate to this type/state combination
            List<RequirementWorkflowCustomProperty> requirementWorkflowCustomProperties = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, currentStatusId);

            //Put the values in a new array
            foreach (RequirementWorkflowCustomProperty requirementWorkflowCustomProperty in requirementWorkflowCustomProperties)
            {
                RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, requirementWorkflowCustomProperty);
                remoteWorkflowCustomProperties.Add(remoteWorkflowCustomProperty);
            }

            return remoteWorkflowCustomProperties;
        }

        /// <see cref="ISoapService"/>
        public List<RemoteRequirementStep> Requirement_RetrieveSteps(RemoteCredentials credentials, int projectId, int requirementId)
        {
            const string METHOD_NAME = CLASS_NAME + "Requirement_RetrieveSteps";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated(credentials))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            //Get the current user id
            int userId = credentials.UserId;

            //Make sure we're authorized to access the project
            if (!IsAuthorized(credentials, projectId))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", string.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Authorize the User for this operation
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                //Need to throw a new validation fault
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //Instantiate the required business objects
                RequirementManager requirementManager = new RequirementManager();

                //Make sure the requirement is from the right project
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                // The ownership check runs before the steps are read, so steps are never returned
                // for a requirement that belongs to another project.
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Now get the steps for the requirement.
                List<RequirementStep> requirementSteps = requirementManager.RetrieveSteps(requirementId);

                //Put the values in a new array
                List<RemoteRequirementStep> remoteRequirementSteps = new List<RemoteRequirementStep>();
                foreach (RequirementStep requirementStep in requirementSteps)
                {
                    RemoteRequirementStep remoteRequirementStep = new RemoteRequirementStep();
                    PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, requirementStep);
                    remoteRequirementSteps.Add(remoteRequirementStep);
                }

                // This success path returns without logging an exiting event, unlike the other
                // retrieve methods.
                return remoteRequirementSteps;
            }
            catch (Exception exception)
            {
                // Here the ownership fault and a not-found exception are caught too, so both are
                // logged as errors and passed through ConvertExceptions, unlike in Delete.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }
        #endregion Requirements Methods
    }
}
