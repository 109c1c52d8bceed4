/*
 * Exposes incident creation and incident lookup values (priorities, severities, types, statuses)
 * as service operations on the current session's project. Every operation first checks the
 * session: it must be authenticated and connected to a project. Creating an incident also needs an
 * incident Create permission for the session's project role, while adding lookup values needs
 * project ownership. Lookups are read from and written to the project's template, so each
 * operation first resolves the template id from the authorized project and then calls the business
 * managers. Failures past the session checks are logged as errors, flushed and rethrown unchanged,
 * and DTO results are the passed-in objects or new objects copied field by field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;

using System.Xml.Serialization;

using Business = Branonor.ElsaLix.Business;
using DataModel = Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.DataModel;
using Common = Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport : ServiceBase, IImportExport, IService
    {
        /// <summary>
        /// Creates one incident from the remote DTO in the session's project and returns the same
        /// DTO with IncidentId filled in. Custom properties are validated twice: once before the
        /// insert with artifact id 0, and again after it with the new id. This lets invalid custom
        /// data stop the call before the Insert call, while the values that are saved are tied to
        /// the real incident. The creation notification is sent last, after the custom properties
        /// are saved, so it receives the saved property object.
        /// </summary>
        public RemoteIncident Incident_Create(RemoteIncident remoteIncident)
        {
            // Passed to every logger call so that the entering, exiting and error events of this
            // operation share one source name.
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_Create";

            Common.Logger.LogEnteringEvent(METHOD);

            // A caller-supplied id is rejected because the id comes from Insert. This check runs
            // before authentication, so even an unauthenticated caller that sets IncidentId gets
            // this fault rather than the session fault.
            if (remoteIncident.IncidentId.HasValue)
            {
                // Every guard logs the exit and flushes before throwing, so the entering event
                // still has a matching exiting event when the operation is refused.
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_IncidentIdNotNull);
            }
            // These guards sit outside the try block, so their faults go straight to the caller
            // and are never logged as errors by the catch below.
            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // The logged-in user is used twice: as the default opener and as the acting user
            // passed to Insert and ArtifactCustomProperty_Save.
            int currentUserId = this.AuthenticatedUserId;
            // The session must be connected to a project, because AuthorizedProject supplies the
            // project the incident is created in, whatever the DTO says.
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;
            // Permission is looked up by the session's project role, the Incident artifact type
            // and the Create permission. A missing permission table counts as no permission, so
            // the short-circuit also keeps FindBy... from being called on null.
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Incident, (int)DataModel.Project.PermissionEnum.Create) == null)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateIncidents);
            }

            // Any exception thrown from here on, including the validation exceptions, is logged by
            // the catch block and then rethrown unchanged.
            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                //Check if a user was specified as the opener of this incident, if so, insert it as that instead
                int openingUserId = currentUserId;
                // Example: with a logged-in user of 7 and OpenerId 12, the incident is opened by
                // 12, but 7 is still passed to Insert as the acting user. With OpenerId null, both
                // values are 7.
                if (remoteIncident.OpenerId.HasValue)
                {
                    openingUserId = remoteIncident.OpenerId.Value;
                }

                //Make sure the project Id is set correctly
                remoteIncident.ProjectId = currentProject;

                //If the incident creation date is null, set it to now
                System.DateTime openedDate = DateTime.UtcNow;
                // A supplied CreationDate is used exactly as sent and is not converted to UTC.
                // Only the default comes from DateTime.UtcNow.
                if (remoteIncident.CreationDate.HasValue)
                {
                    openedDate = remoteIncident.CreationDate.Value;
                }

                //Validate the custom properties before adding the incident
                DataModel.ArtifactCustomProperty validationCustomProperty = null;
                // Artifact id 0 is passed because the incident does not exist yet. The ref
                // argument starts as null and may be filled by the call, but this pre-validation
                // object is never saved. Only its messages are used.
                Dictionary<string, string> preValidationMessages = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteIncident, currentProject, DataModel.Artifact.ArtifactTypeEnum.Incident, 0, projectTemplateId);
                // A null dictionary and an empty one both mean the data is valid, and creation
                // goes on.
                if (preValidationMessages != null && preValidationMessages.Count > 0)
                {
                    // The validation exception is thrown before Insert, so invalid custom
                    // properties stop the call with no incident inserted.
                    throw CreateValidationException(preValidationMessages);
                }

                //Create the new incident and send notification
                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // The returned id is written back onto the DTO. The later custom property call,
                // the notification and the return value all read it from there.
                remoteIncident.IncidentId = incidentManager.Insert(
                    currentProject,                         //The project this incident belongs to
                    remoteIncident.PriorityId,              //The priority this incident will get assigned to(can be left null)
                    remoteIncident.SeverityId,              //The severity this incident will get assigned to(can be left null)
                    openingUserId,                          //The user that opens up this incident (usually the user that is logged in)
                    remoteIncident.OwnerId,                 //The user this incident will get assigned to (can be left null)
                    (!remoteIncident.TestRunStepId.HasValue) ? null : new List<int>() { remoteIncident.TestRunStepId.Value },  //The test run step(s) this incident is associated with (can be left null)
                    remoteIncident.Name,                    //The name of this incident
                    remoteIncident.Description,             //The description of this incident
                    remoteIncident.DetectedReleaseId,       //The detected release, can be left null
                    remoteIncident.ResolvedReleaseId,       //The release when this incident was resolved, can be left null
                    remoteIncident.VerifiedReleaseId,       //The release when the fix was verified, can be left null
                    remoteIncident.IncidentTypeId,          //The type of incident
                    remoteIncident.IncidentStatusId,        //The status of the incident
                    openedDate,                             //The date the incident was opened
                    remoteIncident.StartDate,               //The date the incident started
                    remoteIncident.ClosedDate,              //The date the incident was closed
                    remoteIncident.EstimatedEffort,         //The estimated effort(in minutes)
                    remoteIncident.ActualEffort,            //The actual effort(in minutes)
                    remoteIncident.RemainingEffort,         //The remaining effort(in minutes)
                    remoteIncident.FixedBuildId,            //The ID of the associated build(can be left null)
                    null,                                   //Not set (can be left null)
                    currentUserId,                          //The user that currently is logged in
                    true);

                //Now update the custom properties with the values passed in
                Business.CustomPropertyManager customPropertyManager = new Business.CustomPropertyManager();
                // Starts as null so that UpdateCustomPropertyData can fill it through the ref
                // argument for the new incident. That object is then saved and passed to the
                // notification.
                DataModel.ArtifactCustomProperty artifactCustomProperty = null;

                // ProjectId.Value is safe to read here because ProjectId was set to the authorized
                // project above. The real IncidentId ties the custom property data to the incident
                // that was just inserted.
                Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteIncident, remoteIncident.ProjectId.Value, DataModel.Artifact.ArtifactTypeEnum.Incident, remoteIncident.IncidentId.Value, projectTemplateId);
                // Same convention as the pre-validation check: null or empty means valid.
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }
                // Saved under the logged-in user, not the opener chosen above.
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, currentUserId);

                //Send the creation notification
                incidentManager.SendCreationNotification(remoteIncident.IncidentId.Value, artifactCustomProperty);

                // The caller gets its own DTO back, with IncidentId set and ProjectId replaced by
                // the session's project.
                return remoteIncident;
            }
            catch (Exception exception)
            {
                // The error is logged and flushed before rethrowing so the log is written even if
                // the fault ends the request.
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                // A bare throw keeps the original exception and its stack trace for the service
                // layer.
                throw;
            }
        }

        /// <summary>
        /// Adds a severity value to the project's template and returns the DTO with SeverityId set
        /// to the new id. Only a project owner may do this. No role permission is checked.
        /// </summary>
        public RemoteIncidentSeverity Incident_AddSeverity(RemoteIncidentSeverity remoteIncidentSeverity)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_AddSeverity";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;
            // Adding lookup values needs project ownership, a stricter rule than the role
            // permission Incident_Create checks.
            if (!IsProjectOwner)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddIncidentSeverities);
            }

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // The severity is stored against the template id, not the project id. Name, Color
                // and Active are passed as sent.
                remoteIncidentSeverity.SeverityId = incidentManager.InsertIncidentSeverity(projectTemplateId, remoteIncidentSeverity.Name, remoteIncidentSeverity.Color, remoteIncidentSeverity.Active);
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }

            // Exit is logged only on success. A failing insert leaves through the catch, which
            // logs an error event instead.
            Common.Logger.LogExitingEvent(METHOD);
            Common.Logger.Flush();

            // Returns the caller's own object, changed only by the new SeverityId.
            return remoteIncidentSeverity;
        }

        /// <summary>
        /// Adds an incident type to the project's template for a project owner, and returns the DTO
        /// with IncidentTypeId set to the new id.
        /// </summary>
        public RemoteIncidentType Incident_AddType(RemoteIncidentType remoteIncidentType)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_AddType";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;
            if (!IsProjectOwner)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddIncidentTypes);
            }

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // Issue, Risk and Active come from the DTO, while the other two arguments are
                // fixed. WorkflowId on the DTO is not passed, so it plays no part in what is
                // inserted.
                remoteIncidentType.IncidentTypeId = incidentManager.InsertIncidentType(projectTemplateId, remoteIncidentType.Name, null, remoteIncidentType.Issue, remoteIncidentType.Risk, false, remoteIncidentType.Active);
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }

            Common.Logger.LogExitingEvent(METHOD);
            Common.Logger.Flush();

            return remoteIncidentType;
        }

        /// <summary>
        /// Adds an incident status to the project's template for a project owner, and returns the
        /// DTO with IncidentStatusId set to the new id.
        /// </summary>
        public RemoteIncidentStatus Incident_AddStatus(RemoteIncidentStatus remoteIncidentStatus)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_AddStatus";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;
            if (!IsProjectOwner)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddIncidentStatuses);
            }

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // The DTO's Open flag is passed as the status's open setting, and the flag after
                // it is always false from this operation.
                remoteIncidentStatus.IncidentStatusId = incidentManager.IncidentStatus_Insert(projectTemplateId, remoteIncidentStatus.Name, remoteIncidentStatus.Open, false, remoteIncidentStatus.Active);
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }

            Common.Logger.LogExitingEvent(METHOD);
            Common.Logger.Flush();

            return remoteIncidentStatus;
        }

        /// <summary>
        /// Adds an incident priority to the project's template for a project owner, and returns the
        /// DTO with PriorityId set to the new id.
        /// </summary>
        public RemoteIncidentPriority Incident_AddPriority(RemoteIncidentPriority remoteIncidentPriority)
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_AddPriority";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;
            if (!IsProjectOwner)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddIncidentPriorities);
            }

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // Uses the same pattern as the severity insert: template id, Name, Color and
                // Active, with the new id copied back onto the DTO.
                remoteIncidentPriority.PriorityId = incidentManager.InsertIncidentPriority(projectTemplateId, remoteIncidentPriority.Name, remoteIncidentPriority.Color, remoteIncidentPriority.Active);
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }

            Common.Logger.LogExitingEvent(METHOD);
            Common.Logger.Flush();

            return remoteIncidentPriority;
        }

        /// <summary>
        /// Lists the priorities of the project's template as new remote DTOs, in the order the
        /// manager returns them.
        /// </summary>
        public List<RemoteIncidentPriority> Incident_RetrievePriorities()
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrievePriorities";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // Reading lookups needs only a project connection. There is no ownership or role
            // permission check, unlike the Add operations.
            int currentProject = this.AuthorizedProject;

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                // Priorities are read by template id, so the project id is used only to find that
                // template.
                List<DataModel.IncidentPriority> priorities = new Business.IncidentManager().RetrieveIncidentPriorities(projectTemplateId, true);
                List<RemoteIncidentPriority> remotePriorities = new List<RemoteIncidentPriority>();

                //Iterate through our priorities and create newly 'converted' RemoteIncidentPriority objects
                foreach (DataModel.IncidentPriority priority in priorities)
                {
                    // The DTO is added to the list before it is filled. This works because the
                    // list holds a reference to the same object that the next lines set.
                    RemoteIncidentPriority remoteIncidentPriority = new RemoteIncidentPriority();
                    remotePriorities.Add(remoteIncidentPriority);

                    remoteIncidentPriority.PriorityId = priority.PriorityId;
                    remoteIncidentPriority.Name = priority.Name;
                    remoteIncidentPriority.Color = priority.Color;
                    // The data model's IsActive maps to the DTO's Active. If the manager returns
                    // no priorities, an empty list is returned.
                    remoteIncidentPriority.Active = priority.IsActive;
                }

                // Exit is logged inside the try, just before returning, so it is written only when
                // the conversion succeeds.
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();

                return remotePriorities;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }
        }

        /// <summary>
        /// Lists the severities of the project's template as new remote DTOs, using the same
        /// conversion pattern as the priority list.
        /// </summary>
        public List<RemoteIncidentSeverity> Incident_RetrieveSeverities()
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveSeverities";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                // Called with the same template id and flag pattern as the priority lookup. Each
                // result becomes one RemoteIncidentSeverity.
                List<DataModel.IncidentSeverity> severities = new Business.IncidentManager().RetrieveIncidentSeverities(projectTemplateId, true);
                List<RemoteIncidentSeverity> remoteSeverities = new List<RemoteIncidentSeverity>();

                //Iterate through our severities and create newly 'converted' RemoteIncidentSeverity objects
                foreach (DataModel.IncidentSeverity severity in severities)
                {
                    RemoteIncidentSeverity remoteIncidentSeverity = new RemoteIncidentSeverity();
                    remoteSeverities.Add(remoteIncidentSeverity);

                    remoteIncidentSeverity.SeverityId = severity.SeverityId;
                    remoteIncidentSeverity.Name = severity.Name;
                    remoteIncidentSeverity.Color = severity.Color;
                    remoteIncidentSeverity.Active = severity.IsActive;
                }

                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();

                return remoteSeverities;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }
        }

        /// <summary>
        /// Lists the incident types of the project's template, including each type's Risk, Issue,
        /// Active and WorkflowId values.
        /// </summary>
        public List<RemoteIncidentType> Incident_RetrieveTypes()
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveTypes";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // A manager instance is kept in a local here, while the other lookups create one
                // inline. Both forms make one retrieve call.
                List<DataModel.IncidentType> types = incidentManager.RetrieveIncidentTypes(projectTemplateId, true);
                List<RemoteIncidentType> remoteTypes = new List<RemoteIncidentType>();

                //Iterate through our types and create newly 'converted' RemoteIncidentType objects
                foreach (DataModel.IncidentType type in types)
                {
                    RemoteIncidentType remoteIncidentType = new RemoteIncidentType();
                    remoteTypes.Add(remoteIncidentType);

                    remoteIncidentType.IncidentTypeId = type.IncidentTypeId;
                    remoteIncidentType.Name = type.Name;
                    remoteIncidentType.Risk = type.IsRisk;
                    remoteIncidentType.Issue = type.IsIssue;
                    remoteIncidentType.Active = type.IsActive;
                    // WorkflowId is copied out here even though Incident_AddType does not pass it
                    // in, so it is read-only through these operations.
                    remoteIncidentType.WorkflowId = type.WorkflowId;
                }

                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();

                return remoteTypes;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }
        }

        /// <summary>
        /// Lists the incident statuses of the project's template as new remote DTOs, mapping
        /// IsOpenStatus to Open.
        /// </summary>
        public List<RemoteIncidentStatus> Incident_RetrieveStatuses()
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveStatuses";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                // Unlike the other lookups, this one takes two flags, passed here as true and
                // false.
                List<DataModel.IncidentStatus> statuses = new Business.IncidentManager().IncidentStatus_Retrieve(projectTemplateId, true, false);
                List<RemoteIncidentStatus> remoteStatuses = new List<RemoteIncidentStatus>();

                //Iterate through our statuses and create newly 'converted' RemoteIncidentStatus objects
                foreach (DataModel.IncidentStatus status in statuses)
                {
                    RemoteIncidentStatus remoteIncidentStatus = new RemoteIncidentStatus();
                    remoteStatuses.Add(remoteIncidentStatus);

                    remoteIncidentStatus.IncidentStatusId = status.IncidentStatusId;
                    remoteIncidentStatus.Name = status.Name;
                    // IsOpenStatus maps to Open, the same DTO field Incident_AddStatus passes back
                    // in when inserting.
                    remoteIncidentStatus.Open = status.IsOpenStatus;
                    remoteIncidentStatus.Active = status.IsActive;
                }

                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();

                return remoteStatuses;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }
        }

        /// <summary>
        /// Returns the template's default incident status as a single new DTO, with the same fields
        /// as each item from Incident_RetrieveStatuses.
        /// </summary>
        public RemoteIncidentStatus Incident_RetrieveDefaultStatus()
        {
            const string METHOD = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Incident_RetrieveDefaultStatus";

            Common.Logger.LogEnteringEvent(METHOD);

            if (!IsAuthenticated)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int currentUserId = this.AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int currentProject = this.AuthorizedProject;

            try
            {
                //First lookup the project's template id
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(currentProject).ProjectTemplateId;

                // The default status comes from the template, so projects are not given their own
                // default here.
                DataModel.IncidentStatus status = new Business.IncidentManager().IncidentStatus_RetrieveDefault(projectTemplateId);
                RemoteIncidentStatus remoteIncidentStatus = new RemoteIncidentStatus();

                remoteIncidentStatus.IncidentStatusId = status.IncidentStatusId;
                remoteIncidentStatus.Name = status.Name;
                remoteIncidentStatus.Open = status.IsOpenStatus;
                remoteIncidentStatus.Active = status.IsActive;

                Common.Logger.LogExitingEvent(METHOD);
                Common.Logger.Flush();

                // A new DTO is returned, so changing it does not affect the data model object.
                return remoteIncidentStatus;
            }
            catch (Exception exception)
            {
                // Any exception from the template lookup, the retrieve or the field copy is logged
                // and flushed here, then rethrown.
                Common.Logger.LogErrorEvent(METHOD, exception);
                Common.Logger.Flush();

                throw;
            }
        }
    }
}
