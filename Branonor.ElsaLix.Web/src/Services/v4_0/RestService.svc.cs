using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;
using Task = Branonor.ElsaLix.DataModel.Task;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Each automation host operation authenticates, then checks project membership, then checks
    /// artifact permission, in that order, before touching any data.
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region CONSTANTS

        /// <summary>
        /// This prefix is combined with each method name to form the logger's method identifier.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.v4_0.RestService::";
        private const int DEFAULT_PAGINATION_SIZE = 500; //Should be used as the max limit in case the user does not specify a limit themselves

        #endregion

        #region Interface Implementation

        #region System-level Services

        /// <summary>
        /// Get the current version of the application
        /// </summary>
        public RemoteVersion System_GetProductVersion()
        {
            const string METHOD_NAME = CLASS_NAME + "System_GetProductVersion";
            Logger.LogEnteringEvent(METHOD_NAME);

            RemoteVersion remoteVersion = new RemoteVersion();
            // The version string and patch number are fixed here and are not read from the
            // assembly.
            remoteVersion.Version = "6.2.0.1";
            remoteVersion.Patch = 1;
            Logger.LogExitingEvent(METHOD_NAME);
            return remoteVersion;
        }

        #endregion

        #region Automation Hosts Services

        /// <summary>
        /// Returns all the automation hosts
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>The automation hosts</returns>
        public List<RemoteAutomationHost> AutomationHost_Retrieve1(string project_id)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationHost_Retrieve1";
            Logger.LogEnteringEvent(METHOD_NAME);

            // Every fault path logs the exit and flushes before throwing, so the log is written
            // even though the method leaves early.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //See if we have a valid user id
            int? userId = AuthenticatedUserId;
            // An authenticated session without a user id is treated the same as not being signed
            // in.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //See if we are authorized to the project / professional editions only
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked before the per-artifact permission. A user outside the project
            // gets the project message, which includes the id, rather than the automation-host
            // message.
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to view automation hosts
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Get the project template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Execute the query method itself (get all hosts)
            List<AutomationHostView> automationHosts = new AutomationManager().RetrieveHosts(projectId, "Name", true, 1, Int32.MaxValue);

            //Now lets get the list of all valid custom properties to avoid unnecessary database activity
            List<CustomProperty> customProps = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost, false, false, false);

            //Convert the DataModel automation hosts to RemoteAutomationHosts
            List<RemoteAutomationHost> remoteAutomationHosts = new List<RemoteAutomationHost>();
            foreach (AutomationHostView automationHost in automationHosts)
            {
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                // Values come from the host view itself, matched against the definitions loaded
                // above.
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHost, customProps);
                remoteAutomationHosts.Add(remoteAutomationHost);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteAutomationHosts;

        }

        /// <summary>
        /// Returns all the automation hosts in a project page by page
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The starting row</param>
        /// <param name="number_of_rows">Number of rows to return</param>
        /// <param name="sort_field">The name of the sortable field</param>
        /// <param name="sort_direction">The sort direction</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>The automation hosts</returns>
        public List<RemoteAutomationHost> AutomationHost_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationHost_Retrieve2";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //See if we have a valid user id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Validate the parameters
            int startRow = RestUtils.ConvertToInt32(starting_row, "start_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_rows");
            // A null or empty sort field falls back to "Name". Otherwise surrounding spaces are
            // trimmed and the value is passed on unchecked.
            string sortField = (string.IsNullOrEmpty(sort_field)) ? "Name" : sort_field.Trim();
            // A null sort direction gives false. Any non-null value other than "desc", in any
            // letter case, gives true, so "DESC" gives false and "asc" gives true.
            bool sortAscending = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            //See if we are authorized to the project / professional editions only
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked before the per-artifact permission. A user outside the project
            // gets the project message, which includes the id, rather than the automation-host
            // message.
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to view automation hosts
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Populate the dynamic filters
            Hashtable filterHashtable = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the project template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Execute the query method itself
            List<AutomationHostView> automationHosts = new AutomationManager().RetrieveHosts(projectId, sortField, sortAscending, startRow, numberRows, filterHashtable);

            //Now lets get the list of all valid custom properties to avoid unnecessary database activity
            List<CustomProperty> customProps = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost, false, false, false);

            //Convert the DataModel automation hosts to RemoteAutomationHosts
            List<RemoteAutomationHost> remoteAutomationHosts = new List<RemoteAutomationHost>();
            foreach (AutomationHostView automationHost in automationHosts)
            {
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHost, customProps);
                remoteAutomationHosts.Add(remoteAutomationHost);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
            return remoteAutomationHosts;

        }

        /// <summary>
        /// Retrieves a single automation host
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="automation_host_id">The id of the automation host</param>
        /// <returns>The specified automation host</returns>
        public RemoteAutomationHost AutomationHost_RetrieveById(string project_id, string automation_host_id)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationHost_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //See if we have a valid user id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Validate the automation host id
            int automationHostId = RestUtils.ConvertToInt32(automation_host_id, "automation_host_id");

            //See if we are authorized to the project / professional editions only
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked before the per-artifact permission. A user outside the project
            // gets the project message, which includes the id, rather than the automation-host
            // message.
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to view automation hosts
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            AutomationManager automationManager = new AutomationManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            try
            {
                //Execute the retrieve method itself
                AutomationHostView automationHost = automationManager.RetrieveHostById(automationHostId);

                //Validate that the item is part of the same project
                if (automationHost.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Get the project template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Now get the custom property values of this automation host
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, automationHostId, Artifact.ArtifactTypeEnum.AutomationHost);

                //Convert the DataModel automation hosts to RemoteAutomationHosts
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                // This overload takes the loaded ArtifactCustomProperty, unlike the list methods,
                // which read values from the view plus a definitions list.
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, artifactCustomProperty);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.AutomationHostsService_AutomationHostNotFound, "Application");
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves a single automation host based on the token
        /// </summary>
        /// <param name="project_id">The project id</param>
        /// <param name="token">The token of the host</param>
        /// <returns>The specified automation host</returns>
        public RemoteAutomationHost AutomationHost_RetrieveByToken(string project_id, string token)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationHost_RetrieveByToken";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //See if we have a valid user id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //See if we are authorized to the project / professional editions only
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked before the per-artifact permission. A user outside the project
            // gets the project message, which includes the id, rather than the automation-host
            // message.
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to view automation hosts
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }
            AutomationManager automationManager = new AutomationManager();

            try
            {
                //Get the project template
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Execute the retrieve method itself
                AutomationHostView automationHost = automationManager.RetrieveHostByToken(projectId, token);

                //Now lets get the list of all valid custom properties to avoid unnecessary database activity
                List<CustomProperty> customProps = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost, false, false, false);

                //Convert the DataModel automation hosts to RemoteAutomationHosts
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                // Values are read from the view and definitions, the same way as in the list
                // methods.
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHost, customProps);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.AutomationHostsService_AutomationHostNotFound, "Application");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.AutomationHostsService_AutomationHostNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Creates a new automation host
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteAutomationHost">The new automation host</param>
        /// <returns>The created automation host</returns>
        public RemoteAutomationHost AutomationHost_Create(string project_id, RemoteAutomationHost remoteAutomationHost)
        {
            const string METHOD_NAME = CLASS_NAME + "AutomationHost_Create";
            Logger.LogEnteringEvent(METHOD_NAME);

            //See if we have a remotely-provided automation host id
            if (remoteAutomationHost.AutomationHostId != null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationHostIdNotNull, HttpStatusCode.BadRequest);
            }

            //First make sure that we are authenticated and have a valid user id
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Validate the project_id
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //See if we are authorized to the project / professional editions only
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projectsForUser = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked before the per-artifact permission. A user outside the project
            // gets the project message, which includes the id, rather than the automation-host
            // message.
            if (!projectsForUser.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure the user is authorized to create automation hosts
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Get the project template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //First we need to populate and create a basic automation host
            remoteAutomationHost.ProjectId = projectId;
            AutomationManager automationManager = new AutomationManager();

            //Validate the custom properties before adding the automation host
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteAutomationHost, projectId, Artifact.ArtifactTypeEnum.AutomationHost, 0, projectTemplateId);
            if (preValidationErrors != null && preValidationErrors.Count > 0)
            {
                throw CreateValidationException(preValidationErrors);
            }

            //Save the basic available (non custom properties) properties

            remoteAutomationHost.AutomationHostId = automationManager.InsertHost(projectId, remoteAutomationHost.Name, remoteAutomationHost.Token, remoteAutomationHost.Description, remoteAutomationHost.Active, userId.Value);

            //Now populate and update the custom properties

            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            //First create a dummy custom value with the necessary data
            ArtifactCustomProperty artifactCustomProperty = null;
            // The custom property values were checked before InsertHost. The ref argument starts
            // as null and is filled in by UpdateCustomPropertyData with a record for the new id.
            Dictionary<string, string> validationErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteAutomationHost, remoteAutomationHost.ProjectId.Value, Artifact.ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, projectTemplateId);
            // Both null and an empty dictionary mean there were no validation errors. Any entry
            // turns the whole request into a validation fault.
            if (validationErrors != null && validationErrors.Count > 0)
            {
                throw CreateValidationException(validationErrors);
            }

            //Now save it
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId.Value);

            return remoteAutomationHost;
        }

        #endregion
        #endregion
    }
}
