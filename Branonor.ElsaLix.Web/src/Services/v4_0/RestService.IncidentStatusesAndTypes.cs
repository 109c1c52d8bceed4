using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Net;
using System.ServiceModel.Web;
using System.Linq;

using Resources;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// This is the REST service interface implementation
    /// </summary>
    /// <remarks>
    /// We need to keep this file under 1500 lines so we need to split
    /// up the partial class into separate .cs files
    /// This one handles the incidents methods
    /// </remarks>
    public partial class RestService: RestServiceBase, IRestService
    {
        #region Incident Status Methods

        /// <summary>
        /// Retrieves all the available incident statuses
        /// </summary>
        /// <returns>List of statuses</returns>
        /// <exception cref="WebFaultException">Various</exception>
        public List<RemoteIncidentStatus> Incident_RetrieveStatuses(string project_id)
        {
            // Every log call in this method uses this one name, so each entering event pairs with
            // its exiting or error event.
            const string METHOD = CLASS + "Incident_RetrieveStatuses";
            Logger.LogEnteringEvent(METHOD);

            // Authentication is checked before any argument is parsed. An anonymous caller gets a
            // bare 401 and never a conversion error about the IDs.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                // Each early exit logs the exit and flushes before throwing, because the throw
                // skips the logging at the end of the try block.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A session can count as authenticated and still carry no user ID. That case is
            // refused the same way, since the membership check below needs a real user.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is associated with this project
            ProjectManager projectManager = new ProjectManager();
            // Membership means the project appears in the user's own project list. Any project ID
            // outside that list is refused, even if the project exists.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                // A non-member gets 401 with a message naming the project ID, not a 404. The
                // caller cannot tell a missing project from one they do not belong to.
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            // Only the work after the access checks is inside the try. The 401 faults thrown above
            // never reach this catch.
            try
            {
                TemplateManager templateManager = new TemplateManager();

                //Get the template for the project
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Get the incident statuses
                IncidentManager incidentManager = new IncidentManager();
                // Statuses belong to the project's template, not the project itself. Projects that
                // share a template return the same list.
                List<IncidentStatus> statuses = incidentManager.IncidentStatus_Retrieve(projectTemplateId, true, false);

                //Convert to the remote format
                List<RemoteIncidentStatus> statuses_remote = new List<RemoteIncidentStatus>();
                foreach (IncidentStatus status in statuses)
                {
                    RemoteIncidentStatus remote = new RemoteIncidentStatus();
                    // The object is added before its fields are set. This works because the list
                    // holds a reference, so the assignments below still show in the result.
                    statuses_remote.Add(remote);

                    remote.IncidentStatusId = status.IncidentStatusId;
                    remote.Name = status.Name;
                    // The open flag is sent to clients as Open, under a different name from
                    // IsOpenStatus.
                    remote.Open = status.IsOpenStatus;
                    remote.Active = status.IsActive;
                }

                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                // Zero statuses give an empty list, not null.
                return statuses_remote;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                // The original exception is rethrown unchanged, so any WebFaultException keeps its
                // status code.
                throw;
            }
        }

        /// <summary>
        /// Adds a new incident status
        /// </summary>
        /// <param name="project_id"></param>
        /// <param name="remoteIncidentStatus"></param>
        /// <returns>The new status</returns>
        /// <exception cref="WebFaultException">Various</exception>
        public RemoteIncidentStatus Incident_AddStatus(string project_id, RemoteIncidentStatus remoteIncidentStatus)
        {
            const string METHOD = CLASS + "Incident_AddStatus";
            Logger.LogEnteringEvent(METHOD);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is associated with this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that we have project admin permissions
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                // The refusal reuses the create-incidents message, even though this call adds a
                // status.
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedCreateIncidents, HttpStatusCode.Unauthorized);
            }

            try
            {
                TemplateManager templateManager = new TemplateManager();

                //Get the template for the project
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                IncidentManager incidentManager = new IncidentManager();

                //Create the status
                remoteIncidentStatus.IncidentStatusId = incidentManager.IncidentStatus_Insert(projectTemplateId, remoteIncidentStatus.Name, remoteIncidentStatus.Open, false, remoteIncidentStatus.Active);
                // The caller's own object is returned, with the new ID written into it. Every
                // other field is echoed back as sent.
                return remoteIncidentStatus;
            }
            catch (WebFaultException<ValidationFaultMessage> exception)
            {
                // Validation faults are logged as warnings and rethrown as they are, so the client
                // keeps the validation detail and its status code.
                Logger.LogWarningEvent(METHOD, exception.Detail.Summary, "Application");
                throw;
            }
            catch (WebFaultException exception)
            {
                // Other WebFaultExceptions keep their original status code. Only their message is
                // logged.
                Logger.LogErrorEvent(METHOD, exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                // Any other failure becomes a 400 carrying the exception message. These catches
                // must stay in this order, since the more specific fault types are caught first.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion

        #region Incident Type Methods

        /// <summary>
        /// Adds a new incident type
        /// </summary>
        /// <param name="project_id"></param>
        /// <param name="remoteIncidentType"></param>
        /// <returns>The new type</returns>
        /// <exception cref="WebFaultException">Various</exception>
        public RemoteIncidentType Incident_AddType(string project_id, RemoteIncidentType remoteIncidentType)
        {
            const string METHOD = CLASS + "Incident_AddType";
            Logger.LogEnteringEvent(METHOD);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure the user is associated with this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that we have project admin permissions
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.ProjectAdmin))
            {
                // Adding a type needs the same project admin check as adding a status.
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedCreateIncidents, HttpStatusCode.Unauthorized);
            }

            try
            {
                TemplateManager templateManager = new TemplateManager();

                //Get the template for the project
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                IncidentManager incidentManager = new IncidentManager();

                // Create the type
                remoteIncidentType.IncidentTypeId = incidentManager.InsertIncidentType(projectTemplateId, remoteIncidentType.Name, default(int?), remoteIncidentType.Issue, remoteIncidentType.Risk, false, remoteIncidentType.Active);
                // As with statuses, the caller's object is returned with IncidentTypeId filled in.
                // The remaining fields are echoed unchanged.
                return remoteIncidentType;
            }
            catch (WebFaultException<ValidationFaultMessage> exception)
            {
                // Validation faults are rethrown unchanged so their detail reaches the client.
                Logger.LogWarningEvent(METHOD, exception.Detail.Summary, "Application");
                throw;
            }
            catch (WebFaultException exception)
            {
                Logger.LogErrorEvent(METHOD, exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                // Failures that are not faults are reported as 400 with the exception message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion

        #region Generic Incidents

        /// <summary>
        /// Retrieves a filtered, paginated and sorted list of incidents from a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="sort_by">The name of the column to sort by</param>
        /// <param name="start_row">The row to start pagination</param>
        /// <param name="number_rows">The number of rows to bring back for pagination</param>
        /// <param name="remoteFilters">A key-value pair collection corresponding to the possible filters for this object</param>
        /// <exception cref="WebFaultException">Various</exception>
        /// <returns>List of objects</returns>
        public List<RemoteIncident> Incident_Retrieve3(string project_id, string start_row, string number_rows, string sort_by, List<RemoteFilter> remoteFilters)
        {
            // This method uses the name as a literal rather than a METHOD constant. Every log call
            // here must spell it the same way for entries and exits to match.
            Logger.LogEnteringEvent(CLASS + "Incident_Retrieve3");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS + "Incident_Retrieve3");

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(CLASS + "Incident_Retrieve3");

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The paging values are passed to the manager unchanged. Start row and row count mean
            // whatever IncidentManager.Retrieve takes them to mean.
            int startRow = RestUtils.ConvertToInt32(start_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
            // A null or empty sort_by falls back to CreationDate. Any other value has its
            // surrounding whitespace trimmed, so " Name " sorts as "Name".
            string sortBy = (String.IsNullOrEmpty(sort_by)) ? "CreationDate" : sort_by.Trim();
            // Sorting is always ascending. No argument of this call can reverse it.
            bool sortAscending = true;

            //Make sure the user is associated with this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(CLASS + "Incident_Retrieve3");

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that we have permissions to view incidents
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS + "Incident_Retrieve3");

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Convert the filters to a hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Next we want to retrieve the list of incidents for this project
            IncidentManager incidentManager = new IncidentManager();


            try
            {
                TemplateManager templateManager = new TemplateManager();

                //Get the template for the project
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the incidents
                List<IncidentView> incidents = incidentManager.Retrieve(projectId, sortBy, sortAscending, startRow, numberRows, filters);

                //Retrieve the custom properties for this type of artifact
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Custom property definitions are read once per request and reused for every
                // incident on the page, instead of once per incident.
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Incident);

                //Convert to the output format
                List<RemoteIncident> incidents_remote = new List<RemoteIncident>();
                foreach (IncidentView incident in incidents)
                {
                    //Populate the data object
                    RemoteIncident incident_remote = new RemoteIncident();
                    // Standard fields are filled first, then the custom properties from the shared
                    // definitions.
                    PopulationFunctions.PopulateIncident(incident_remote, incident);

                    //Populate the custom properties
                    PopulationFunctions.PopulateCustomProperties(incident_remote, incident, customProperties);

                    //Add to the collection
                    incidents_remote.Add(incident_remote);
                }
                Logger.LogExitingEvent(CLASS + "Incident_Retrieve3");

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                return incidents_remote;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS + "Incident_Retrieve3", exception);
                // Every failure in the try is reported as 400 with its message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion

        #region Incident Comments

        /// <summary>
        /// Retrieves a list of comments associated with an incident
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="incident_id">The ID of the incident we want comments for</param>
        /// <returns>List of comments</returns>
        /// <exception cref="WebFaultException">Various</exception>
        public List<RemoteComment> Incident_RetrieveComments(string project_id, string incident_id)
        {
            const string METHOD = CLASS + "Incident_RetrieveComments";
            Logger.LogEnteringEvent(METHOD);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both IDs are parsed before the membership check. A malformed incident_id is rejected
            // even for a project the user does not belong to.
            int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

            //Make sure the user is associated with this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that we have permissions to view incidents
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            // The manager is created outside the try. The lookup itself is inside, so a missing
            // incident reaches the not-found handler.
            IncidentManager incidentManager = new IncidentManager();
            try
            {
                //First retrieve the resolutions for this incident
                Incident incident = incidentManager.RetrieveById(incidentId, true, false, false);

                //Make sure the artifact belongs to this project
                if (incident.ProjectId != projectId)
                {
                    // An incident ID from a different project is refused. Without this check, a
                    // member of one project could read comments from any other project by ID.
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                // Comments come back oldest first, sorted by creation date. This does not depend
                // on how the resolutions were loaded.
                List<IncidentResolution> resolutions = incident.Resolutions.OrderBy(r => r.CreationDate).ToList();

                //Convert into the output format
                List<RemoteComment> responses = new List<RemoteComment>();

                //Add the resolutions
                foreach (IncidentResolution resolution in resolutions)
                {
                    RemoteComment response = new RemoteComment();
                    response.CommentId = resolution.IncidentResolutionId;
                    response.ArtifactId = resolution.IncidentId;
                    response.UserId = resolution.CreatorId;
                    response.Text = resolution.Resolution;
                    response.CreationDate = resolution.CreationDate;
                    // Resolutions have no deleted flag of their own, so every comment is reported
                    // as not deleted.
                    response.IsDeleted = false;
                    // The user name comes from the resolution's Creator. A resolution whose
                    // Creator is not loaded would fail here and end in the general 400 handler.
                    response.UserName = resolution.Creator.FullName;
                    responses.Add(response);
                }

                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                // An incident with no resolutions gives an empty list.
                return responses;
            }
            catch (ArtifactNotExistsException)
            {
                // A missing incident is reported as 404 rather than 400. This catch must stay
                // above the general one, or a missing incident would be reported as a 400.
                Logger.LogWarningEvent(METHOD, Messages.Services_IncidentNotFound, "Application");

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_IncidentNotFound, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion

        #region Retrieve Incident

        /// <summary>
        /// Retrieves an existing incident in a project
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="incident_id">The ID of the incident to retrieve</param>
        /// <returns>The incident</returns>
        /// <exception cref="WebFaultException">Various</exception>
        public RemoteIncident Incident_RetrieveById(string project_id, string incident_id)
        {
            const string METHOD = CLASS + "Incident_RetrieveById";
            Logger.LogEnteringEvent(METHOD);

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int incidentId = RestUtils.ConvertToInt32(incident_id, "incident_id");

            //Make sure the user is associated with this project
            ProjectManager projectManager = new ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next make sure that we have permissions to view incidents
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewIncidents, HttpStatusCode.Unauthorized);
            }

            //Next we want to retrieve the incident
            IncidentManager incidentManager = new IncidentManager();
            try
            {
                // The view form of the incident is read here. This is the same type the paged list
                // maps, so both calls fill RemoteIncident the same way.
                IncidentView artifact = incidentManager.RetrieveById2(incidentId, false);

                //Make sure the artifact belongs to this project
                if (artifact.ProjectId != projectId)
                {
                    // As with comments, an incident outside the named project is refused, even
                    // though the user may view incidents here.
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Next we need to see if there are custom properties for this artifact
                TemplateManager templateManager = new TemplateManager();
                // The template is looked up only after the project check passes, and it is used to
                // resolve the incident's custom property definitions.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                CustomPropertyManager customManager = new CustomPropertyManager();
                // This reads the custom property values stored for this one incident. The paged
                // list instead matches shared definitions against each view row.
                ArtifactCustomProperty customPropertyRow = customManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, incidentId, Artifact.ArtifactTypeEnum.Incident, true);

                //Check for test steps
                List<TestRunStepIncidentView> testRunSteps = incidentManager.Incident_RetrieveTestRunSteps(incidentId);

                //Convert to the output format
                RemoteIncident incident_remote = new RemoteIncident();
                PopulationFunctions.PopulateIncident(incident_remote, artifact);
                // The overload used here takes the single custom property row, not a definitions
                // list. The row may hold no values, in which case only the standard fields are
                // filled.
                PopulationFunctions.PopulateCustomProperties(incident_remote, customPropertyRow);

                Logger.LogExitingEvent(METHOD);

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                return incident_remote;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD, Messages.Services_IncidentNotFound, "Application");

                //Need to force end the logging session otherwise it'll wait for the 30s timeout
                Logger.Flush();
                // A missing incident is reported as 404 with the incident-not-found message, as
                // with comments.
                throw new WebFaultException<string>(Messages.Services_IncidentNotFound, HttpStatusCode.NotFound);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD, exception);
                // Any other failure, including a load error after the project check, becomes a 400
                // with the exception message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.BadRequest);
            }
        }
        #endregion
    }
}
