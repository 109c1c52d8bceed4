using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using System.Net;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Common;

using Business = Branonor.ElsaLix.Business;
using System.ServiceModel;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Incident_AddPriority

        /// <summary>
        /// Creates a new incident priority
        /// </summary>
        /// <returns>The new priority</returns>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// 
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteIncidentPriority">The new priority</param>
        ///
        /// <remarks>
        /// POST:
        ///     /projects/{project_id}/incident-priorities
        /// </remarks>
        public RemoteIncidentPriority Incident_AddPriority(string project_id, RemoteIncidentPriority remoteIncidentPriority)
        {
            // Entry and exit events bracket every call; each early return below logs the exit and
            // flushes first so the log shows where the request stopped before the fault is thrown.
            const string METHOD_NAME = "Incident_AddPriority";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                // An unauthenticated caller gets a bare 401 with no message body, so nothing about
                // the project or the permission model leaks before login is proven.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Being authenticated is not enough on its own: a session without a resolvable user id
            // is also refused, because every later check is keyed on that id.
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Handle the project id which may have an item type prefix
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a part of this project
            Business.ProjectManager projectManager = new Business.ProjectManager();
            // Membership is tested against the full list of the user's projects, so a project id
            // that does not exist and one the user cannot see both give the same 401 rather than a
            // 404.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                // The message is formatted with the numeric project id after parsing, not the raw
                // route string.
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to modify incidents
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ManageParameterLists))
            {
                // Adding a priority changes the project's template, so it needs the
                // ManageParameterLists permission rather than an incident permission, even though
                // the refusal message speaks of creating incidents.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateIncidents, HttpStatusCode.Unauthorized);
            }

            //Surround in a try...catch to return errors correctly
            try
            {
                //Get the template
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Create the incident entities
                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // The priority is stored against the project's template, not the project itself,
                // so every project sharing that template will see the new value.
                int priorityId = incidentManager.InsertIncidentPriority(projectTemplateId, remoteIncidentPriority.Name, remoteIncidentPriority.Color, remoteIncidentPriority.Active);
                // The caller's own object is returned with only the new id filled in; name, color
                // and active flag go back exactly as they were sent.
                remoteIncidentPriority.PriorityId = priorityId;

                // This success path returns without logging an exit event or flushing, unlike the
                // refusal paths above.
                return remoteIncidentPriority;
            }
            catch (WebFaultException<ValidationFaultMessage> exception)
            {
                // Validation faults are logged as warnings using only their summary, then rethrown
                // unchanged so the client keeps the structured fault body.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception.Detail.Summary);

                //Re-throw WebFault exceptions
                throw;
            }
            catch (WebFaultException exception)
            {
                // The generic WebFaultException catch must stay after the typed
                // ValidationFaultMessage catch, or validation faults would be logged as errors
                // here instead.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception.Message);

                //Rethrow it
                throw;
            }
            catch (Exception exception)
            {
                // Any other failure, including a null request body, is reported to the client as a
                // 400 carrying the exception message.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception);

                //Re-throw as WebFault Exception
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion

        #region Incident_RetrieveSeverities

        /// <summary>
        /// Retrieves all of the available incident severities
        /// </summary>
        /// <returns>List of incident severities</returns>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// <param name="project_id">The id of the project</param>
        ///
        /// <remarks>
        /// GET:
        ///     /projects/{project_id}/incident-severities
        /// </remarks>
        public List<RemoteIncidentSeverity> Incident_RetrieveSeverities(string project_id)
        {
            // Read-only endpoint, so only project membership is checked; no ManageParameterLists
            // permission is required to list severities.
            const string METHOD_NAME = "Incident_RetrieveSeverities";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Handle the project id which may have an item type prefix
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a part of this project
            Business.ProjectManager projectManager = new Business.ProjectManager();
            // A missing project and a project the user does not belong to both end here with the
            // same 401.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Surround in a try...catch to return errors correctly
            try
            {
                //Get the template
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the data from the database
                List<IncidentSeverity> incidentSeverities = new Business.IncidentManager().RetrieveIncidentSeverities(projectTemplateId, true);

                //Populate the list of dataobjects
                List<RemoteIncidentSeverity> remoteIncidentSeverities = new List<RemoteIncidentSeverity>();
                // The second argument to RetrieveIncidentSeverities is passed as true. An empty
                // template yields an empty list, not an error.
                foreach (IncidentSeverity incidentSeverity in incidentSeverities)
                {
                    RemoteIncidentSeverity remoteIncidentSeverity = new RemoteIncidentSeverity();
                    // Adding the item before its fields are set is harmless, because the list
                    // holds a reference to the same object.
                    remoteIncidentSeverities.Add(remoteIncidentSeverity);
                    remoteIncidentSeverity.SeverityId = incidentSeverity.SeverityId;
                    remoteIncidentSeverity.Name = incidentSeverity.Name;
                    remoteIncidentSeverity.Color = incidentSeverity.Color;
                    // The entity's IsActive maps to the data object's Active field.
                    remoteIncidentSeverity.Active = incidentSeverity.IsActive;
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteIncidentSeverities;
            }
            catch (Exception exception)
            {
                // Unlike the add methods, the exception is rethrown as is rather than wrapped as a
                // 400, so the status code the client sees depends on how the host handles it.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception);
                Logger.Flush();

                //Re-throw
                throw;
            }
        }
        #endregion

        #region Incident_AddSeverity

        /// <summary>
        /// Creates a new incident severity
        /// </summary>
        /// <returns>The new severity</returns>
        /// <exception cref="WebFaultException">Thrown if any problems</exception>
        /// 
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteIncidentSeverity">The new severity</param>
        ///
        /// <remarks>
        /// POST:
        ///     /projects/{project_id}/incident-severities
        /// </remarks>
        public RemoteIncidentSeverity Incident_AddSeverity(string project_id, RemoteIncidentSeverity remoteIncidentSeverity)
        {
            // Mirrors Incident_AddPriority step for step; keep the two in line when changing
            // either.
            const string METHOD_NAME = "Incident_AddSeverity";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);

            //Make sure we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Handle the project id which may have an item type prefix
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is a part of this project
            Business.ProjectManager projectManager = new Business.ProjectManager();
            // Membership is checked before the permission check, so a non-member is refused with
            // the project message and never reaches the permission test.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to modify incidents
            if (!IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ManageParameterLists))
            {
                // The same ManageParameterLists permission guards severities as well as
                // priorities.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateIncidents, HttpStatusCode.Unauthorized);
            }

            //Surround in a try...catch to return errors correctly
            try
            {
                //Get the template
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Create the incident entities
                Business.IncidentManager incidentManager = new Business.IncidentManager();
                // As with priorities, the severity belongs to the template and is shared by every
                // project using that template.
                int severityId = incidentManager.InsertIncidentSeverity(projectTemplateId, remoteIncidentSeverity.Name, remoteIncidentSeverity.Color, remoteIncidentSeverity.Active);
                remoteIncidentSeverity.SeverityId = severityId;

                // Returns the posted object with its new id; as in the priority method, no exit
                // event is logged on success.
                return remoteIncidentSeverity;
            }
            catch (WebFaultException<ValidationFaultMessage> exception)
            {
                // The catch order matters here too: the typed validation fault must be caught
                // before the untyped WebFaultException.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception.Detail.Summary);

                //Re-throw WebFault exceptions
                throw;
            }
            catch (WebFaultException exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception.Message);

                //Rethrow it
                throw;
            }
            catch (Exception exception)
            {
                // Unexpected failures become a 400 with the raw exception message.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::" + METHOD_NAME, exception);

                //Re-throw as WebFault Exception
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion

    }
}
