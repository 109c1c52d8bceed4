using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Resources;

//This is the Rest-enabled SOAP API - version 5.0
namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService
    {
        #region v2_0
        //AUTOMATION HOST METHODS

        /// <summary>
        /// Retrieves a list of the hosts in a specific project filtered by custom property values. Also
        /// allows you to chose in the sort and also the pagination.
        /// </summary>
        /// <param name="project_id">The ID of the project you want to retrieve</param>
        /// <param name="starting_row">The row to start with (1 based)</param>
        /// <param name="number_of_rows">How many rows to retrieve</param>
        /// <param name="sort_field">The column to sort by (UI Name)</param>
        /// <param name="sort_direction">The sort direction to use (ASC or DESC)</param>
        /// <param name="remoteFilters">The custom property filter collection (see RetrieveCustom Properties for valid values)</param>
        /// <returns>Collection of data objects</returns>
        /// <remarks>
        /// Returns a 401 if the user is not authenticated or does not have permission to view.
        /// The remoteFilters parameter is of the format:
        /// [
        ///     {
        ///         "PropertyNumber": 10,
        ///         "IntValue": 23
        ///     }
        /// ]
        /// </remarks>
        public List<RemoteAutomationHost> AutomationHost_Retrieve2(string project_id, string starting_row, string number_of_rows,
            string sort_field, string sort_direction,
            List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "AutomationHost_Retrieve2";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Verify that the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Retrieve the authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the next/previous row ids
            int startingRowInt = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberRowsInt = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");

            //Convert the sort into a safe field
            string sortField = String.IsNullOrEmpty(sort_field) ? "Name" : sort_field.Trim();

            //Convert the sort BOOL
            bool sortAscending = sort_direction != null && sort_direction.ToLowerInvariant() != "desc";

            //Verify that the user belongs to the project
            Business.ProjectManager projectManager = new Business.ProjectManager();
            // Membership is checked before the role permission. A user outside the project
            // therefore gets the project-specific message rather than the generic view-permission
            // one.
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now verify that the user is the correct role to retrieve the data
            bool authorized = this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View);
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Populate the custom property filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the project template id
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve the hosts using the parameters passed
            AutomationManager automationManager = new AutomationManager();
            // The starting row (1 based) and row count are passed straight through after integer
            // conversion. They are not range checked here, so zero or negative values reach the
            // manager unchanged.
            List<AutomationHostView> hosts = automationManager.RetrieveHosts(projectId, sortField, sortAscending, startingRowInt, numberRowsInt, filters, 0, false);

            //Next we need to retrieve all the custom properties so that we can cross reference with the artifact CP values
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Custom property definitions belong to the project template, not the project, which
            // is why the template id is looked up first. They are fetched once and shared by every
            // host on the page.
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost);

            //Populate the list in a strictly-typed manner
            List<RemoteAutomationHost> remoteHosts = new List<RemoteAutomationHost>();
            // An empty page of hosts yields an empty list, not a fault.
            foreach (AutomationHostView host in hosts)
            {
                RemoteAutomationHost remoteHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteHost, host);
                // This overload reads the custom property values carried on the host view and
                // matches them against the template definitions.
                PopulationFunctions.PopulateCustomProperties(remoteHost, host, customProperties);
                remoteHosts.Add(remoteHost);
            }

            //All done
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
            Logger.Flush();
            return remoteHosts;
        }

        /// <summary>
        /// Retrieves a single automation host
        /// </summary>
        /// <param name="project_id">The ID of the project you want to retrieve</param>
        /// <param name="automation_host_id">The ID of the automation host you want to retrieve</param>
        /// <returns>Data object if found</returns>
        /// <exception cref="WebFaultException">Throws if the host not found in project or if problem with query</exception>
        /// <remarks>
        /// Returns a 401 if the user is not authenticated or does not have permission to view
        /// </remarks>
        public RemoteAutomationHost AutomationHost_RetrieveById(string project_id, string automation_host_id)
        {
            const string METHOD_NAME = "AutomationHost_RetrieveById";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Verify that the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Retrieve the authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int automationHostId = RestUtils.ConvertToInt32(automation_host_id, "automation_host_id");

            //Verify that the user belongs to the project
            Business.ProjectManager projectManager = new Business.ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now verify that the user is the correct role to retrieve the data
            bool authorized = this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View);
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Make the internal calls to the business objects
            Business.AutomationManager automationManager = new Business.AutomationManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            try
            {
                //Retrieve the automation host
                AutomationHostView automationHost = automationManager.RetrieveHostById(automationHostId, false);

                //Make sure that they match
                if (automationHost.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Get the project template id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the automation host's custom properties
                ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, automationHostId, Artifact.ArtifactTypeEnum.AutomationHost, true);

                //Populate the data object and return
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                // Unlike the list and token calls, this overload fills values from the stored
                // artifact custom property record, fetched with the definitions included.
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, artifactCustomProperties);

                //All done
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException exception)
            {
                // A missing host becomes a 404 that carries the business exception's message.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, Resources.Messages.AutomationHostsService_AutomationHostNotFound);
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves an automation host by its build token. Build tokens are unique within a project.
        /// </summary>
        /// <param name="project_id"></param>
        /// <param name="token"></param>
        /// <returns>Data object if found</returns>
        /// <exception cref="WebFaultException">Throws if the host not found in project or if problem with query</exception>
        /// <remarks>
        /// Returns a 401 if the user is not authenticated or does not have permission to view
        /// </remarks>
        public RemoteAutomationHost AutomationHost_RetrieveByToken(string project_id, string token)
        {
            const string METHOD_NAME = "AutomationHost_RetrieveByToken";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Verify that the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Retrieve the authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user belongs to the project
            Business.ProjectManager projectManager = new Business.ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now verify that the user is the correct role to retrieve the data
            bool authorized = this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.View);
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Make the internal calls to the business objects
            Business.AutomationManager automationManager = new Business.AutomationManager();

            try
            {
                //Get the project template id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the automation host
                AutomationHostView automationHost = automationManager.RetrieveHostByToken(projectId, token, false);

                //Next we need to retrieve all the custom properties so that we can cross reference with the artifact CP values
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.AutomationHost);

                //Populate the data object and return
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHost, customProperties);

                //All done
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException)
            {
                // A missing token is reported with the fixed resource message rather than the
                // exception text.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, Resources.Messages.AutomationHostsService_AutomationHostNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.AutomationHostsService_AutomationHostNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Creates a new Automation Host for the specified project
        /// </summary>
        /// <param name="project_id">The ID of the project you want to update</param>
        /// <param name="remoteAutomationHost">The automation host object to be created (ID field must be empty)</param>
        /// <returns>The newly created automation host</returns>
        /// <exception cref="WebFaultException">Any error that occurs</exception>
        /// <remarks>
        /// Returns a 401 if the user is not authenticated or does not have permission to create
        /// </remarks>
        public RemoteAutomationHost AutomationHost_Create(string project_id, RemoteAutomationHost remoteAutomationHost)
        {
            const string METHOD_NAME = "AutomationHost_Create";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Verify the host doesn't exist
            if (remoteAutomationHost.AutomationHostId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationHostIdNotNull, HttpStatusCode.BadRequest);
            }

            //Verify that the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Retrieve the authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the IDs to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user belongs to the project
            Business.ProjectManager projectManager = new Business.ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now verify that the user is the correct role to retrieve the data
            bool authorized = this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Create);
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationHosts, HttpStatusCode.Unauthorized);
            }

            //Get the project template id
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Set the project from the URL
            remoteAutomationHost.ProjectId = projectId;

            //Check the custom property values before the host is inserted
            ArtifactCustomProperty checkedCustomProperties = null;
            Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperties, remoteAutomationHost, projectId, Artifact.ArtifactTypeEnum.AutomationHost, 0, projectTemplateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            //Make the internal calls to the business objects
            AutomationManager automationManager = new AutomationManager();
            // The new id is written back onto the request object. The custom property save needs
            // it, and REST callers receive the object with the id filled in.
            remoteAutomationHost.AutomationHostId = automationManager.InsertHost(projectId, remoteAutomationHost.Name, remoteAutomationHost.Token, remoteAutomationHost.Description, remoteAutomationHost.Active, userId.Value);

            //Next we need to create an empty artifact custom property value object - to force empty CPs to be saved at the same time
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // The custom property object starts as null and is passed by ref, so
            // UpdateCustomPropertyData can supply the object to be saved.
            ArtifactCustomProperty artifactCustomProperties = null;

            //Deal with any artifact custom properties
            Dictionary<string, string> messages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteAutomationHost, remoteAutomationHost.ProjectId.Value, Artifact.ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, projectTemplateId);
            // Validation messages are keyed by field. Any entry at all turns into a validation
            // fault instead of a save.
            if (messages != null && messages.Count > 0)
            {
                throw CreateValidationException(messages);
            }

            //Force a save of the artifact custom property values even if we have none (needed if we have required custom properties that aren't being populated)
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId.Value, null);

            //Return the new host object (need to populate the ID in case they are using REST)
            return remoteAutomationHost;
        }

        /// <summary>
        /// Updates an automation host
        /// </summary>
        /// <param name="project_id">The ID of the project you want to update</param>
        /// <param name="remoteAutomationHost">The automation host data being updated</param>
        /// <exception cref="WebFaultException">Any error that occurs</exception>
        /// <remarks>
        /// Returns a 401 if the user is not authenticated or does not have permission to modify
        /// </remarks>
        public void AutomationHost_Update(string project_id, Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteAutomationHost remoteAutomationHost)
        {
            //Define constants
            const string METHOD_NAME = "AutomationHost_Update";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);

            //Verify set at proper levels
            if (!remoteAutomationHost.AutomationHostId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_AutomationHostIdMissing, HttpStatusCode.BadRequest);
            }

            //Verify that the user is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Retrieve the authenticated user
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ID to an integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Verify that the user belongs to the project
            Business.ProjectManager projectManager = new Business.ProjectManager();
            if (!projectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Now verify that the user is the correct role to retrieve the data
            bool authorized = this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.AutomationHost, Project.PermissionEnum.Edit);
            if (!authorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateAutomationHosts, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Get the project template id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //Make the internal calls to the business objects
                AutomationManager automationManager = new AutomationManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Retrieve the existing host
                AutomationHost automationHost = automationManager.RetrieveHostById2(remoteAutomationHost.AutomationHostId.Value);

                // The existing custom property values are loaded with their definitions so that
                // only the fields the caller supplies are changed.
                ArtifactCustomProperty artifactCustomProperties = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteAutomationHost.AutomationHostId.Value, Artifact.ArtifactTypeEnum.AutomationHost, true);

                //Make sure that they match
                if (automationHost.ProjectId != projectId)
                {
                    throw new WebFaultException<string>(Messages.Services_ItemNotBelongToProject, HttpStatusCode.Unauthorized);
                }

                //Copy the data across from the serialized object, only the non-null fields
                UpdateFunctions.UpdateAutomationHostData(automationHost, remoteAutomationHost);

                //Deal with any artifact custom properties
                Dictionary<string, string> messages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperties, remoteAutomationHost, projectId, Artifact.ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, projectTemplateId);
                if (messages != null && messages.Count > 0)
                {
                    throw CreateValidationException(messages);
                }

                //Update in the database - new concurrency date will be set automatically
                automationManager.UpdateHost(automationHost, userId.Value);

                //Update the custom properties
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperties, userId.Value, null);
            }
            catch (WebFaultException exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception.Message);
                throw;
            }
            catch (WebFaultException<ValidationFaultMessage> exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception.Detail.Summary);
                throw;
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, exception.Message);
                // A concurrency conflict is reported as HTTP 205 (Reset Content) carrying the
                // exception message. This tells the caller to reload the host before retrying.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.ResetContent);
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD_NAME, Resources.Messages.AutomationHostsService_AutomationHostNotFound);
                // A host id that does not exist becomes a 404 with the business exception's
                // message.
                throw new WebFaultException<string>(exception.Message, HttpStatusCode.NotFound);
            }
        }

        #endregion
    }
}
