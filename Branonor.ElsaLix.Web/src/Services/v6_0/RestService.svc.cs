using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using HttpStatusCode = System.Net.HttpStatusCode;
using ConfigurationSettings = Branonor.ElsaLix.Common.ConfigurationSettings;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the RESTful web service version 6.0 of the API
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region System Services
        /// <summary>
        /// Returns the system settings
        /// </summary>
        /// <returns>The settings collection</returns>
        /// <remarks>Requires SpiraPlan, ElsaLix or SpiraTeam</remarks>
        public List<RemoteSetting> System_GetSettings()
        {
            try
            {
                List<RemoteSetting> settings = new List<RemoteSetting>();

                //Add all the current settings for authenticated users
                if (IsAuthenticated)
                {
                    // Configuration settings are listed only for authenticated callers. Anonymous
                    // callers get just the two user counts added below.
                    foreach (SettingsPropertyValue setting in ConfigurationSettings.Default.PropertyValues)
                    {
                        string name = setting.Name;
                        //Remove any password fields
                        if (!(name.ToLowerInvariant().Contains("password") || (name.ToLowerInvariant().Contains("passwd"))))
                        {
                            RemoteSetting remoteSetting = new RemoteSetting();
                            remoteSetting.Name = name;
                            remoteSetting.Value = setting.PropertyValue.ToString();
                            settings.Add(remoteSetting);
                        }
                    }
                }

                //Add the additional ones for all users (not user specific)

                //See how many users in the system user database
                List<User> users = new UserManager().GetUsers(false);
                RemoteSetting remoteTimezoneSetting = new RemoteSetting();
                remoteTimezoneSetting.Name = "Users_NamedUserCount";
                remoteTimezoneSetting.Value = users.Count.ToString();
                settings.Add(remoteTimezoneSetting);

                //See how many users are currently logged into the system
                int activeUserSessionCount = new UserManager().GetNumberOfUsersOnline(5);
                // The same local is reused for a second setting. A new object is created so the
                // entry already added is not overwritten.
                remoteTimezoneSetting = new RemoteSetting();
                remoteTimezoneSetting.Name = "Users_ActiveUserCount";
                remoteTimezoneSetting.Value = activeUserSessionCount.ToString();
                settings.Add(remoteTimezoneSetting);


                // Authenticated callers get the configuration entries first and the two user
                // counts last.
                return settings;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::System_GetSettings", exception);
                // Any failure is logged with the method name and then turned into a service fault
                // by ConvertExceptions.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the Spira product version
        /// </summary>
        /// <returns>The version number and the patch level</returns>
        /// <remarks>Does not require authentication</remarks>
        public RemoteVersion System_GetProductVersion()
        {
            //Log entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::System_GetProductVersion");

            //Create the new object and populate version information
            RemoteVersion remoteVersion = new RemoteVersion();
            // The version and patch are fixed values set in code and are not read from
            // configuration.
            remoteVersion.Version = "6.2.0.1";
            remoteVersion.Patch = 1;

            //Log exiting
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::System_GetProductVersion");

            // This method needs no authentication and has no try block. It only builds fixed
            // values.
            return remoteVersion;
        }
        #endregion

        #region Automation Hosts
        /// <summary>
        /// Retrieves all of the automation hosts in a project.
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>List of automation hosts</returns>
        /// <remarks>Requires ElsaLix</remarks>
        public List<RemoteAutomationHost> AutomationHost_Retrieve1(string project_id)
        {
            //Log entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve1");

            //See if the caller is authenticated, if not generate an exception
            if (!IsAuthenticated)
            {
                // Each early exit logs the exit and flushes before throwing, so every entering
                // event has a matching exiting event in the log.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have the authenticated user id, not sure how this could not have been populated
            //but check anyway
            int? userId = AuthenticatedUserId;
            // IsAuthenticated may be true while no user id is set. The project lookup below needs
            // a concrete id, so this also returns 401.
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve1");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the string parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First we need to verify that the user can access the project at all
            ProjectManager projectManager = new ProjectManager();
            // A project is accessible only if it appears in the user's project list. This check
            // comes before the permission check, which assumes the project is one the user belongs
            // to.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve1");
                Logger.Flush();
                // The message is formatted with the requested project id, and the response is 401,
                // not 404.
                throw new WebFaultException<string>(string.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next, check that the user has permissions to view automation hosts in the project in question
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve1");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Next retrieve the template in use
            TemplateManager templateManager = new TemplateManager();
            // Custom property definitions belong to the project's template, not to the project.
            // The template id must be found before the definitions can be loaded.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Next, get the automation host and custom properties
            AutomationManager automationManager = new AutomationManager();
            // Asking for rows from 1 to Int32.MaxValue returns every host in the project, ordered
            // by Name ascending with no filters. This is the unpaged form of
            // AutomationHost_Retrieve2.
            List<AutomationHostView> automationHosts = automationManager.RetrieveHosts(projectId, "Name", true, 1, Int32.MaxValue, null, 0, false);
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The definitions are loaded once and shared by every host in the loop, not looked up
            // per host.
            List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost);

            //Convert to the data contract objects and populate their custom properties. Note that we
            //only show indicators in this list view so don't need to populate each custom properties text
            List<RemoteAutomationHost> remoteAutomationHosts = new List<RemoteAutomationHost>();
            foreach (AutomationHostView automationHostView in automationHosts)
            {
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                // The standard fields are filled first, and then the custom properties are added
                // from the view's own columns using the shared definitions.
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHostView);
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHostView, customPropertyDefinitions);
                remoteAutomationHosts.Add(remoteAutomationHost);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve1");
            Logger.Flush();
            // An empty list is returned when the project has no hosts.
            return remoteAutomationHosts;
        }

        /// <summary>
        /// Retrieves all of the automation hosts in a project (with extra filtering and sorting options).
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The number of the first row to return (for pagination, 1 for first row, etc).</param>
        /// <param name="number_of_rows">How many rows to return</param>
        /// <param name="sort_field">The name of the database field to sort by - leave blank for default</param>
        /// <param name="sort_direction">The direction that we're sorting by (ASC/DESC)</param>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <returns>List of automation hosts</returns>
        /// <remarks>Requires ElsaLix</remarks>
        public List<RemoteAutomationHost> AutomationHost_Retrieve2(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            //Log entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve2");

            //See if the caller is authenticated, if not generate an exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have the authenticated user id, not sure how this could not have been populated
            //but check anyway
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve2");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert to the internal types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // starting_row is 1-based, so 1 is the first row. Both paging values go through the
            // same conversion as project_id.
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // A null or empty sort_field falls back to "Name", the same default
            // AutomationHost_Retrieve1 uses. Any other value is trimmed and passed on as is.
            string sortField = (string.IsNullOrEmpty(sort_field)) ? "Name" : sort_field.Trim();
            // The direction is ascending only when sort_direction is present and is not "desc" in
            // any letter case. For example, "DESC" gives false and "asc" gives true. A null
            // sort_direction gives false, so leaving the direction out sorts descending.
            bool sortAscending = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            //First we need to verify that the user can access the project at all
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve2");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next, check that the user has permissions to view automation hosts in the project in question
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve2");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Next, populate the filters hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Next retrieve the template in use
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Next, get the automation host and custom properties
            AutomationManager automationManager = new AutomationManager();
            // Paging, sorting and filtering are all handed to RetrieveHosts, so the list holds at
            // most numberOfRows entries.
            List<AutomationHostView> automationHosts = automationManager.RetrieveHosts(projectId, sortField, sortAscending, startingRow, numberOfRows, filters, 0, false);
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost);

            //Convert to the data contract objects and populate their custom properties.  
            //Note that we only show indicators in this list view so don't need to populate each custom properties text
            List<RemoteAutomationHost> remoteAutomationHosts = new List<RemoteAutomationHost>();
            foreach (AutomationHostView automationHostView in automationHosts)
            {
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHostView);
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHostView, customPropertyDefinitions);
                remoteAutomationHosts.Add(remoteAutomationHost);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Retrieve2");
            Logger.Flush();
            return remoteAutomationHosts;
        }

        /// <summary>
        /// Retrieves an automation host by its id.
        /// </summary>
        /// <param name="project_id">The id of the project that contains the automation host</param>
        /// <param name="automation_host_id">The id of the test automation host</param>
        /// <returns>The automation host</returns>
        /// <remarks>Requires ElsaLix</remarks>
        public RemoteAutomationHost AutomationHost_RetrieveById(string project_id, string automation_host_id)
        {
            //Log entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveById");

            //See if the caller is authenticated, if not generate an exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have the authenticated user id, not sure how this could not have been populated
            //but check anyway
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveById");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert to the internal types
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both ids are converted before any data access, so a malformed id fails before the
            // project lookups.
            int automationHostId = RestUtils.ConvertToInt32(automation_host_id, "automation_host_id");

            //First we need to verify that the user can access the project at all
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next, check that the user has permissions to view automation hosts in the project in question
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Next, get the automation host and custom properties
            AutomationManager automationManager = new AutomationManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            // Only ArtifactNotExistsException is turned into 404 here. Other exceptions pass
            // through unchanged.
            try
            {
                AutomationHostView automationHost = automationManager.RetrieveHostById(automationHostId, false);
                // A host id is unique across projects, so the host's own ProjectId must be
                // compared with the requested project. Without this, a user with view rights in
                // one project could read hosts from another. The catch below handles only
                // ArtifactNotExistsException, so this fault reaches the caller as 401.
                if (automationHost.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Resources.Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Get the template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Get the custom properties
                ArtifactCustomProperty acp = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, automationHostId, Artifact.ArtifactTypeEnum.AutomationHost, true, null);

                //Convert and populate any custom properties
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);

                //Pass the method the custom property collection to save a lookup
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, acp);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveById");
                Logger.Flush();
                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveById", Resources.Messages.AutomationHostsService_AutomationHostNotFound, "Application");
                // The message from the business layer is returned to the caller with 404.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves an automation host by its token.
        /// </summary>
        /// <param name="project_id">The id of the project that contains the automation host</param>
        /// <param name="token">The token for the test automation host</param>
        /// <returns>The automation host</returns>
        /// <remarks>Requires ElsaLix</remarks>
        public RemoteAutomationHost AutomationHost_RetrieveByToken(string project_id, string token)
        {
            //Log entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveByToken");

            //See if the caller is authenticated, if not generate an exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveByToken");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have the authenticated user id, not sure how this could not have been populated
            //but check anyway
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveByToken");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert to int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First we need to verify that the user can access the project at all
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveByToken");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next, check that the user has permissions to view automation hosts in the project in question
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveByToken");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Next, get the automation host and custom properties
            AutomationManager automationManager = new AutomationManager();

            try
            {
                //Retrieve the project template and custom property definitions
                TemplateManager templateManager = new TemplateManager();
                // The template is looked up inside the try, so an ArtifactNotExistsException from
                // here also gives 404.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                // The token lookup is scoped by projectId, so a token that exists only in another
                // project counts as not found and gives 404.
                AutomationHostView automationHost = automationManager.RetrieveHostByToken(projectId, token, false);
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost);

                //Convert to the data contract object and populate the associates
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHost, customPropertyDefinitions);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveByToken");
                Logger.Flush();
                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_RetrieveByToken", Resources.Messages.AutomationHostsService_AutomationHostNotFound, "Application");
                Logger.Flush();
                // This method returns the resource message, not the exception text, which differs
                // from AutomationHost_RetrieveById.
                throw new WebFaultException<string>(Resources.Messages.AutomationHostsService_AutomationHostNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Creates a new automation host
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteAutomationHost">The automation host to create</param>
        /// <returns>The created automation host</returns>
        /// <remarks>Requires ElsaLix</remarks>
        public RemoteAutomationHost AutomationHost_Create(string project_id, RemoteAutomationHost remoteAutomationHost)
        {
            //Log entering
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Create");

            //Make sure an existing automation host wasn't passed in, we don't support creating with an id
            if (remoteAutomationHost.AutomationHostId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationHostIdNotNull, System.Net.HttpStatusCode.BadRequest);
            }

            //See if the caller is authenticated, if not generate an exception
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //See if we have the authenticated user id, not sure how this could not have been populated
            //but check anyway
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Create");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert to int
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //First we need to verify that the user can access the project at all
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Create");
                Logger.Flush();
                throw new WebFaultException<string>(string.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Next, check that the user has permissions to create automation hosts in the project in question
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::AutomationHost_Create");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Get the project template
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
            // The project comes from the URL, not from the body. It is copied onto the object so
            // the custom property update and the returned host both use the checked project.
            remoteAutomationHost.ProjectId = projectId;

            //Check the custom property values before the host is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteAutomationHost, projectId, Artifact.ArtifactTypeEnum.AutomationHost, 0, projectTemplateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            //Now we need to insert the item
            AutomationManager automationManager = new AutomationManager();
            // The new id has to be stored on the object before the custom property update below,
            // because that call needs AutomationHostId.Value. The stored id is also what the
            // caller gets back.
            remoteAutomationHost.AutomationHostId = automationManager.InsertHost(projectId, remoteAutomationHost.Name, remoteAutomationHost.Token, remoteAutomationHost.Description, remoteAutomationHost.Active, userId.Value);

            //Next, we need to insert any custom properties via the binder
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // This starts as null and is filled in by UpdateCustomPropertyData through the ref
            // parameter. The save below uses that result.
            ArtifactCustomProperty acp = null;

            //Next add any custom properties - done in a seperate method so that it can be called by other related methods
            Dictionary<string, string> customPropertyMessages = UpdateFunctions.UpdateCustomPropertyData(ref acp, remoteAutomationHost, remoteAutomationHost.ProjectId, Artifact.ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, projectTemplateId);

            //If we have custom property validation errors, throw a validation exception
            if (customPropertyMessages != null && customPropertyMessages.Count > 0)
            {
                // Validation messages are grouped into one exception, so the caller sees every
                // invalid property at once.
                throw CreateValidationException(customPropertyMessages);
            }

            //Finally insert the actual custom properties values, marking this as being in its own new transaction since these have nested stored procedure calls
            customPropertyManager.ArtifactCustomProperty_Save(acp, userId.Value, null, true);

            // The same object that was passed in is returned, now carrying the new id and the
            // project id.
            return remoteAutomationHost;
        }
        #endregion
    }
}
