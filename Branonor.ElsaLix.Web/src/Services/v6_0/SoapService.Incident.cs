using System;
using System.Collections.Generic;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using DomainModel = Branonor.ElsaLix.DataModel;
using DataObjects = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using PopulationFunctions = Branonor.ElsaLix.Web.Services.v6_0.DataObjects.PopulationFunctions;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase
    {
        /// <summary>
        /// Processes requests to retrieve the default incident type
        /// </summary>
        /// <param name="projectTemplateId">The id of the template associated with the project</param>
        /// <returns>the dataset converted into a list</returns>
        /// <remarks>Used to prepopulate the new incident page</remarks>
        public RemoteIncidentType Incident_RetrieveDefaultType(RemoteCredentials credentials, int projectTemplateId)
        {
            const string METHOD_NAME = "Incident_RetrieveDefaultType";
            // The entering event is logged before any check, so rejected calls still have a
            // matching exit event.
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                // When authentication fails, the exit event is logged and flushed before the fault
                // is thrown. Nothing after this point runs for an unauthenticated caller.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // Read only after authentication has succeeded. The user id is what the template
            // authorization check below relies on.
            int userId = credentials.UserId;

            //Get the list from the business class
            TemplateManager templateManager = new TemplateManager();
            // Template-level methods check access to the template rather than to one project. Only
            // the user id from the credentials is used for this check.
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Get the incident type from the BL
            try
            {
                IncidentManager incidentManager = new IncidentManager();
                // GetDefaultIncidentType returns only the id. The full type is loaded separately
                // so that its flags and workflow id can be copied onto the result.
                int incidentTypeId = incidentManager.GetDefaultIncidentType(projectTemplateId);

                DomainModel.IncidentType incidentType = incidentManager.RetrieveIncidentTypeById(incidentTypeId);

                // Only these six fields are copied onto the returned object. Any field of
                // RemoteIncidentType not set here keeps its default value.
                RemoteIncidentType remoteIncidentType = new RemoteIncidentType();
                remoteIncidentType.IncidentTypeId = incidentType.IncidentTypeId;
                remoteIncidentType.Name = incidentType.Name;
                remoteIncidentType.Risk = incidentType.IsRisk;
                remoteIncidentType.Issue = incidentType.IsIssue;
                remoteIncidentType.Active = incidentType.IsActive;
                remoteIncidentType.WorkflowId = incidentType.WorkflowId;

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return remoteIncidentType;
            }
            catch (Exception exception)
            {
                // The error is logged and then rethrown unchanged with throw, which keeps the
                // original stack trace. It is not converted into a fault here.
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Processes requests to retrieve the workflow transitions available next for an incident
        /// </summary>
        /// <param name="projectId">The id of the project the incident type exists in</param>
        /// <param name="currentTypeId">The current type id of the incident</param>
        /// <param name="currentStatusId">The current status id of the incident</param>
        /// <param name="isDetector">Is the current user the incident detector</param>
        /// <param name="isOwner">Is the current user the incident owner</param>
        /// <returns>the workflow transitions converted into a list</returns>
        public List<RemoteWorkflowTransition> Incident_RetrieveWorkflowTransitions(RemoteCredentials credentials, int projectId, int currentTypeId, int currentStatusId, bool isDetector, bool isOwner)
        {
            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                // This method has no METHOD_NAME constant. The method name is repeated literally
                // in every log call, so all of them must be changed together if the method is
                // renamed.
                Logger.LogExitingEvent(CLASS_NAME + "Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next make sure we have permission to view the project
            if (!IsAuthorized(credentials, projectId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + "Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we have permission to view incidents
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS_NAME + "Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Get the project template associated with the project
            TemplateManager templateManager = new TemplateManager();
            // This method receives a project id rather than a template id. The incident types are
            // looked up through the template of that project, so a type id from another template
            // finds no match.
            Template projectTemplate = templateManager.RetrieveForProject(projectId);
            int projectTemplateId = projectTemplate.ProjectTemplateId;

            List<DataObjects.RemoteWorkflowTransition> remoteWorkflowTransitions = new List<RemoteWorkflowTransition>();

            //Get the project manager to get the user's role
            ProjectManager projectManager = new ProjectManager();
            // The role comes from the project membership record, not from the credentials. A
            // caller who passes both IsAuthorized checks but has no membership row is still
            // refused with the same NotConnectedToProject fault.
            ProjectUserView membershipDataRow = projectManager.RetrieveUserMembershipById(projectId, userId);
            if (membershipDataRow == null)
            {
                //User is not a member
                Logger.LogExitingEvent(CLASS_NAME + "Incident_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            // The workflow manager filters transitions by this project role. Two users on the same
            // incident can therefore get different lists.
            int roleId = membershipDataRow.ProjectRoleId;

            //Get the incident type to work out the workflow
            int workflowId = -1;
            IncidentManager incidentManager = new IncidentManager();
            //Load the type so we can get the workflow id
            List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, false);
            // Stops at the first incident type whose id matches, because workflowId < 0 ends the
            // loop. If no type in the template matches currentTypeId, workflowId stays -1 and is
            // passed on to the workflow lookup as is. Inactive types are included in the search,
            // because false is passed when loading the types.
            for (int i = 0; (i < incidentTypes.Count && workflowId < 0); i++)
            {
                if (incidentTypes[i].IncidentTypeId == currentTypeId)
                {
                    workflowId = incidentTypes[i].WorkflowId;
                }
            }

            //Get the workflow transitions
            List<DomainModel.WorkflowTransition> workflowTransitions = new WorkflowManager().WorkflowTransition_RetrieveByInputStatus(workflowId, currentStatusId, roleId, isDetector, isOwner);
            // Each domain transition is copied into a new service object. The order of the result
            // follows the order returned by the workflow manager.
            foreach (DomainModel.WorkflowTransition workflowTransition in workflowTransitions)
            {
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                remoteWorkflowTransitions.Add(remoteWorkflowTransition);
            }

            return remoteWorkflowTransitions;
        }

        /// <summary>
        /// Processes requests to retrieve the workflow field state for an incident
        /// </summary>
        /// <param name="projectTemplateId">The id of the template associated with the project</param>
        /// <param name="currentTypeId">The id of the incident type</param>
        /// <param name="currentStatusId">The current status id of the incident</param>
        /// <returns>the workflow fields converted into a list</returns>
        public List<RemoteWorkflowField> Incident_RetrieveWorkflowFields(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            const string METHOD_NAME = "Incident_RetrieveWorkflowFields";

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Get the list from the business class
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Convert to the list defined for this web service
            List<RemoteWorkflowField> listRemoteWorkflowField = new List<RemoteWorkflowField>();

            //First we have to find the workflow we need
            int workflowId = -1;
            IncidentManager incidentManager = new IncidentManager();

            //Load the type so we can get the workflow id, note that we don't really care what the active state of the incident
            //type is, just the workflow
            List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, false);
            // Same lookup as in the transitions method. The first matching type id wins, and -1
            // remains when nothing matches.
            for (int i = 0; (i < incidentTypes.Count && workflowId < 0); i++)
            {
                if (incidentTypes[i].IncidentTypeId == currentTypeId)
                {
                    workflowId = incidentTypes[i].WorkflowId;
                }
            }

            //Get the workflow field states
            List<WorkflowField> fieldStates = new WorkflowManager().Workflow_RetrieveFieldStates(workflowId, currentStatusId);

            // An empty list is returned when the workflow manager finds no field states.
            foreach (WorkflowField fieldState in fieldStates)
            {
                RemoteWorkflowField remoteFieldState = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteFieldState, fieldState);
                listRemoteWorkflowField.Add(remoteFieldState);
            }

            return listRemoteWorkflowField;
        }

        /// <summary>
        /// Processes requests to retrieve the custom property states for the current workflow step
        /// </summary>
        /// <param name="projectTemplateId">The id of the template associated with the project</param>
        /// <param name="currentTypeId">The id of the incident type</param>
        /// <param name="currentStatusId">The current status id of the incident</param>
        /// <returns>the custom properties converted into a list</returns>
        public List<RemoteWorkflowCustomProperty> Incident_RetrieveWorkflowCustomProperties(RemoteCredentials credentials, int projectTemplateId, int currentTypeId, int currentStatusId)
        {
            const string METHOD_NAME = "Incident_RetrieveWorkflowCustomProperties";

            //First let's make sure that the user has authenticated with the service
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Get the list from the business class
            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                //User is not authorized
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProjectTemplate", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId));
            }

            //Convert to the list defined for this web service
            List<RemoteWorkflowCustomProperty> listRemoteWorkflowCustomProperty = new List<RemoteWorkflowCustomProperty>();

            //First we have to find the workflow we need
            int workflowId = -1;
            IncidentManager incidentManager = new IncidentManager();
            //Load the type so we can get the workflow id
            List<IncidentType> incidentTypes = incidentManager.RetrieveIncidentTypes(projectTemplateId, false);
            // Same first-match lookup. An unknown currentTypeId leaves workflowId at -1.
            for (int i = 0; (i < incidentTypes.Count && workflowId < 0); i++)
            {
                if (incidentTypes[i].IncidentTypeId == currentTypeId)
                {
                    workflowId = incidentTypes[i].WorkflowId;
                }
            }

            //Get the workflow custom properties states
            List<WorkflowCustomProperty> customPropertyStates = new WorkflowManager().Workflow_RetrieveCustomPropertyStates(workflowId, currentStatusId);
            // An empty list is returned when there are no custom property states for this workflow
            // and status.
            foreach (WorkflowCustomProperty customPropertyState in customPropertyStates)
            {
                RemoteWorkflowCustomProperty remoteCustomPropertyState = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteCustomPropertyState, customPropertyState);
                listRemoteWorkflowCustomProperty.Add(remoteCustomPropertyState);
            }

            return listRemoteWorkflowCustomProperty;
        }
    }
}
