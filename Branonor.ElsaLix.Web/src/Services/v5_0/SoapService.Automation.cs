/*
 * Exposes automation hosts and automation engines through the SOAP API. Each host method follows
 * the same gate sequence before touching data. It logs entry, checks arguments, requires an
 * authenticated session, requires a connected project and then requires a role permission on the
 * AutomationHost artifact type. Only then does it call AutomationManager and map results to remote
 * objects through PopulationFunctions or UpdateFunctions. Custom properties are resolved through
 * the project's template, so most host methods first derive the template id from the session's
 * project. Engine methods skip the project and role checks: lookup needs only an authenticated
 * session, and creation needs a system administrator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Utils;

using Artf = Branonor.ElsaLix.DataModel.Artifact;
using ArtifactTypeEnum = Branonor.ElsaLix.DataModel.Artifact.ArtifactTypeEnum;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        /// <summary>
        /// Retrieves a list of automation hosts in a project
        /// </summary>
        /// <param name="remoteSort">The sort options</param>
        /// <param name="startingRow">The row number of the first row to return</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>Array containing the list of automation hosts</returns>
        /// <exception cref="ArgumentMissingFault">If any arguments are missing</exception>
        public List<DataObjects.RemoteAutomationHost> AutomationHost_Retrieve(List<DataObjects.RemoteFilter> remoteFilters, DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            // Entry logging is paired with an exit event and a flush on each early fault below, so
            // log entries for a call stay balanced when it is rejected.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Retrieve");

            //Make sure we have a sort we can use
            if (remoteSort == null)
            {
                // The sort is checked before the session, so a caller with no sort gets
                // ArgumentMissing even when not authenticated; remoteSort.PropertyName and
                // SortAscending are read later without further checks.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Retrieve");
                Logger.Flush();

                throw CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
            }

            // Authentication must be confirmed before AuthenticatedUserId is read on the next
            // line.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Retrieve");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;
            // IsAuthorized means the session is connected to a project; AuthorizedProject is only
            // read after this passes, and every later query is scoped to that project id.
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Retrieve");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has permission to retrieve automation hosts
            List<ProjectRolePermission> permissions = ProjectRolePermissions;
            // A null permission list and a missing (role, AutomationHost, View) entry are treated
            // alike, so a session with no loaded permissions is refused rather than allowed.
            if (permissions == null || permissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artf.ArtifactTypeEnum.AutomationHost, (int)ProjectRolePermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Retrieve");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
            }

            //Get the project template
            TemplateManager templateManager = new TemplateManager();
            // Custom property definitions belong to the project template rather than the project,
            // so the template id is looked up from the session's project.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Populate the filters first
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            AutomationManager automationManager = new AutomationManager();
            // Sorting, paging and filtering are pushed down to RetrieveHosts unchanged; the
            // caller's startingRow and numberOfRows are not range-checked here.
            List<AutomationHostView> hosts = automationManager.RetrieveHosts(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0);
            // The definitions are fetched once for the whole page and shared by every host in the
            // loop, rather than queried per host.
            List<CustomProperty> customPropsList = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, ArtifactTypeEnum.AutomationHost, false, false);

            //Iterate through and construct our return list
            List<DataObjects.RemoteAutomationHost> remoteHosts = new List<DataObjects.RemoteAutomationHost>();
            // One remote object is built per host view in the order RetrieveHosts returned them;
            // an empty result gives an empty list, not null.
            foreach (AutomationHostView host in hosts)
            {
                DataObjects.RemoteAutomationHost remoteAutomationHost = new DataObjects.RemoteAutomationHost();
                DataObjects.PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, host);
                // This overload takes the host view and the definition list, so custom values are
                // mapped from data already on the view with no extra query per host.
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, host, customPropsList);
                remoteHosts.Add(remoteAutomationHost);
            }

            // The success path also logs exit and flushes, matching the entry event at the top of
            // the method.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Retrieve");
            Logger.Flush();

            return remoteHosts;
        }

        /// <summary>
        /// Retrieves an automation host by its Id. Returns null if the host does not exist.
        /// </summary>
        /// <param name="automationHostId">The artifact id of the host</param>
        /// <returns>The automation host</returns>
        public DataObjects.RemoteAutomationHost AutomationHost_RetrieveById(int automationHostId)
        {
            // The managers are created before any checks but are used only inside the try block
            // below.
            AutomationManager automationManager = new AutomationManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveById");

            // The gate order is the same as in AutomationHost_Retrieve: session, then project
            // connection, then View permission.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveById");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveById");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has permission to view automation hosts
            List<ProjectRolePermission> permissions = ProjectRolePermissions;
            // Viewing a single host needs the same View permission as listing hosts.
            if (permissions == null || permissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artf.ArtifactTypeEnum.AutomationHost, (int)ProjectRolePermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveById");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
            }

            // Only ArtifactNotExistsException is caught. Other failures propagate to the caller,
            // including the ownership fault thrown inside this block.
            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                // The template id is needed here because the custom property record is fetched per
                // artifact below.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the host itself
                AutomationHostView host = automationManager.RetrieveHostById(automationHostId);

                //Make sure we're attached to the correct project
                if (host.ProjectId != projectId)
                {
                    // The host is loaded by id alone, so this comparison stops a caller from
                    // reading a host from another project by guessing its id. The fault is not
                    // caught by the handler below and leaves without an exit event.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Get the custom properties
                ArtifactCustomProperty customProps = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, automationHostId, ArtifactTypeEnum.AutomationHost, true);

                // Unlike the list method, custom values come from a per-artifact record fetched
                // above, so the record overload of PopulateCustomProperties is used.
                DataObjects.RemoteAutomationHost remoteAutomationHost = new DataObjects.RemoteAutomationHost();
                DataObjects.PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, host);
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, customProps);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveById");
                Logger.Flush();

                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException)
            {
                //Log error
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveById", "Unable to locate requested automation host");
                Logger.Flush();

                // A missing host yields null instead of a fault. Only a warning is logged on this
                // path, with no exit event.
                return null;
            }
        }

        /// <summary>
        /// Retrieves an automation host by its token. Returns null if the host does not exist.
        /// </summary>
        /// <param name="token">The token of the host</param>
        /// <returns>The automation host</returns>
        public DataObjects.RemoteAutomationHost AutomationHost_RetrieveByToken(string token)
        {
            // The manager is created up front and used only in the try block.
            AutomationManager automationManager = new AutomationManager();
            
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveByToken");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveByToken");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveByToken");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            // The project id found here is passed into the token lookup, which scopes the search
            // to the session's project.
            int projectId = AuthorizedProject;

            //Make sure the user has permission to view
            List<ProjectRolePermission> permissions = ProjectRolePermissions;
            if (permissions == null || permissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artf.ArtifactTypeEnum.AutomationHost, (int)ProjectRolePermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveByToken");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
            }

            // As in AutomationHost_RetrieveById, only a missing host is caught and turned into a
            // null result.
            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                // The template id selects which custom property definitions apply to
                // AutomationHost in this project.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Retrieve the host itself
                AutomationHostView host = automationManager.RetrieveHostByToken(projectId, token);

                //Get all the custom props for the host
                List<CustomProperty> customPropsList = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, ArtifactTypeEnum.AutomationHost, false, false);

                // Because the token lookup already took projectId, no separate ownership
                // comparison is made here. Custom values are mapped with the definition-list
                // overload, as in AutomationHost_Retrieve.
                DataObjects.RemoteAutomationHost remoteAutomationHost = new DataObjects.RemoteAutomationHost();
                DataObjects.PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, host);
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, host, customPropsList);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveByToken");
                Logger.Flush();

                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException)
            {
                //Log error
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_RetrieveByToken", "Unable to locate requested automation host");
                Logger.Flush();

                // An unknown token returns null, and the caller must check for it.
                return null;
            }
        }

        /// <summary>
        /// Creates a new automation host
        /// </summary>
        /// <param name="remoteAutomationHost">The automation host to add</param>
        /// <returns>The added automation host (w/id)</returns>
        public DataObjects.RemoteAutomationHost AutomationHost_Create(DataObjects.RemoteAutomationHost remoteAutomationHost)
        {
            // Both managers are needed: one inserts the host row, the other saves its custom
            // property record.
            AutomationManager automationManager = new AutomationManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Create");

            //Validate missing arguments
            if (remoteAutomationHost.AutomationHostId.HasValue)
            {
                // The id is assigned by the insert, so a client-supplied AutomationHostId is
                // rejected. This runs before authentication and dereferences remoteAutomationHost
                // without a null check.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Create");
                Logger.Flush();

                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AutomationHostIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Create");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Create");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has permission to create automation hosts
            List<ProjectRolePermission> permissions = ProjectRolePermissions;
            // Creating a host requires the Create permission, not View or Modify.
            if (permissions == null || permissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artf.ArtifactTypeEnum.AutomationHost, (int)ProjectRolePermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Create");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateAutomationHosts);
            }

            //Get the project template
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            // Any ProjectId sent by the client is overwritten with the session's project; the
            // second custom property pass below reads ProjectId.Value and relies on this
            // assignment.
            remoteAutomationHost.ProjectId = projectId;

            //Check the custom property values before the host is inserted
            ArtifactCustomProperty checkedCustomProps = null;
            // The first validation pass uses artifact id 0 because no host exists yet, so invalid
            // custom property values fault before any row is inserted.
            Dictionary<String, String> preInsertMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProps, remoteAutomationHost, projectId, ArtifactTypeEnum.AutomationHost, 0, projectTemplateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                // Validation messages are returned as one validation fault carrying every message,
                // not only the first.
                throw CreateValidationException(preInsertMessages);
            }

            //Add the new automation host
            remoteAutomationHost.AutomationHostId = automationManager.InsertHost(projectId, remoteAutomationHost.Name, remoteAutomationHost.Token, remoteAutomationHost.Description, remoteAutomationHost.Active, userId);

            //Render the artifact
            ArtifactCustomProperty customProps = null;
            // The second pass runs with the new id so the custom property record is tied to the
            // inserted host. If it reports messages, the host row already exists when the fault is
            // thrown.
            Dictionary<String, String> validationMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref customProps, remoteAutomationHost, remoteAutomationHost.ProjectId.Value, ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, projectTemplateId);
            if (validationMessages != null && validationMessages.Count > 0)
            {
                throw CreateValidationException(validationMessages);
            }
            // Custom properties are saved only after the host insert and the second validation
            // pass have both succeeded.
            customPropertyManager.ArtifactCustomProperty_Save(customProps, userId);

            // The caller's own object is returned, now carrying the session's ProjectId and the
            // generated AutomationHostId.
            return remoteAutomationHost;
        }

        /// <summary>
        /// Updates an existing automation host
        /// </summary>
        /// <param name="remoteAutomationHost">The host to update</param>
        public void AutomationHost_Update(DataObjects.RemoteAutomationHost remoteAutomationHost)
        {
            // The update keeps the same gate order as creation, but with an id that must be
            // present.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Update");
				
            //Validate missing arguments
            if (!remoteAutomationHost.AutomationHostId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Update");
                Logger.Flush();

                // Without an id there is no host to load, so the call faults before authentication
                // is checked.
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_AutomationHostIdMissing);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Update");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Update");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has permission to modify automation hosts
            List<ProjectRolePermission> permissions = ProjectRolePermissions;
            // Updating a host requires the Modify permission on the AutomationHost artifact type.
            if (permissions == null || permissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artf.ArtifactTypeEnum.AutomationHost, (int)ProjectRolePermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Update");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyAutomationHosts);
            }

            // Business validation and concurrency failures inside this block are converted to
            // service faults. A missing host ends the call quietly.
            try
            {
                //Get the project template
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                AutomationManager automationManager = new AutomationManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                // The entity form of the host is loaded here, not the view, because UpdateHost
                // persists this object after it is filled from the remote data. Its custom
                // property record is loaded alongside it.
                AutomationHost host = automationManager.RetrieveHostById2(remoteAutomationHost.AutomationHostId.Value, false);
                ArtifactCustomProperty customProps = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteAutomationHost.AutomationHostId.Value, ArtifactTypeEnum.AutomationHost, true);

                //Make sure we're attached to the correct project
                if (host.ProjectId != projectId)
                {
                    // The ownership check runs after both loads, so a host from another project
                    // never has its fields or custom properties changed.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Fill the artifact from the web service object - need to retrieve the full host to have something to populate into
                DataObjects.UpdateFunctions.UpdateAutomationHostData(host, remoteAutomationHost);

                //Render the artifact
                Dictionary<String, String> validationMessages = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref customProps, remoteAutomationHost, projectId, ArtifactTypeEnum.AutomationHost, remoteAutomationHost.AutomationHostId.Value, projectTemplateId);
                // Custom property values are merged into customProps by reference, and any
                // validation message stops the update before anything is saved.
                if (validationMessages != null && validationMessages.Count > 0)
                {
                    throw CreateValidationException(validationMessages);
                }

                //Persist the changes
                automationManager.UpdateHost(host, userId);
                // The host is saved before its custom properties. If UpdateHost throws a
                // concurrency exception, the custom property save is never reached.
                customPropertyManager.ArtifactCustomProperty_Save(customProps, userId);
            }
            catch (Business.DataValidationException exception)
            {
                //Log error
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Update", exception.Message);

                //Convert exception and fault the web service
                throw ConvertExceptions(exception);
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log error
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Update", exception.Message);

                //Convert exception and fault the web service
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Log error
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Update", "Unable to locate requested automation host");
                // A host that no longer exists is logged as a warning and the update returns
                // normally, so the caller receives no fault.
                Logger.Flush();

                // Returning here rather than faulting makes updating a missing host
                // indistinguishable from a successful update to the caller.
                return;
            }
        }

        /// <summary>
        /// Deleted an automation host
        /// </summary>
        /// <param name="automationHostId">The id of the automation host to delete</param>
        public void AutomationHost_Delete(int automationHostId)
        {
            // The delete follows the same session, project and permission gates as the other host
            // methods.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Delete");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Delete");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Delete");
                Logger.Flush();

                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the user has permission deleting an automation host
            List<ProjectRolePermission> permissions = ProjectRolePermissions;
            // Deletion needs the Delete permission; the fault uses the generic artifact-type
            // delete message rather than a host-specific one.
            if (permissions == null || permissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artf.ArtifactTypeEnum.AutomationHost, (int)ProjectRolePermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Delete");
                Logger.Flush();

                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                // The manager is created inside the try so that lookup failures during the
                // ownership check reach the handlers below.
                AutomationManager automationManager = new AutomationManager();

                //Need to make sure that this host belongs to the project
                AutomationHostView host = automationManager.RetrieveHostById(automationHostId);
                // The host is loaded only to confirm it belongs to the session's project before it
                // is marked deleted. An unknown id raises ArtifactNotExistsException, which
                // returns quietly.
                if (host.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Delete the automation host
                automationManager.MarkHostAsDeleted(projectId, automationHostId, userId);
            }
            catch (OptimisticConcurrencyException exception)
            {
                //Log error
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Delete", exception.Message);

                //Convert exception and fault the web service
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Log error
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationHost_Delete", "Unable to locate requested automation host");
                // A host that cannot be found is logged as a warning, and the delete returns
                // without a fault.
                Logger.Flush();

                // Deleting a host that does not exist therefore looks the same to the caller as a
                // successful delete.
                return;
            }
        }

        /// <summary>
        /// Retrieves an automation engine by its token. Returns null if the engine does not exist.
        /// </summary>
        /// <param name="token">The token of the engine</param>
        /// <returns>The automation engine</returns>
        public DataObjects.RemoteAutomationEngine AutomationEngine_RetrieveByToken(string token)
        {
            // Engine lookups use the same manager as hosts, but no project template or custom
            // properties are involved.
            AutomationManager automationManager = new AutomationManager();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationEngine_RetrieveByToken");

            // Only authentication is checked. The engine lookup takes the token alone, with no
            // project connection or role permission required.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationEngine_RetrieveByToken");
                Logger.Flush();

                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            try
            {
                //Retrieve the engine itself
                AutomationEngine engine = automationManager.RetrieveEngineByToken(token);
                // The engine is copied field by field into a remote object; an engine has no
                // custom properties to map.
                DataObjects.RemoteAutomationEngine remoteAutomationEngine = new DataObjects.RemoteAutomationEngine();
                DataObjects.PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, engine);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationEngine_RetrieveByToken");
                Logger.Flush();

                return remoteAutomationEngine;
            }
            catch (ArtifactNotExistsException)
            {
                //Log error
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationEngine_RetrieveByToken", "Unable to locate requested automation engine");
                Logger.Flush();

                // An unknown engine token returns null instead of faulting.
                return null;
            }
        }

        /// <summary>
        /// Creates a new engine and returns it
        /// </summary>
        /// <param name="remoteEngine">The engine to save</param>
        public DataObjects.RemoteAutomationEngine AutomationEngine_Create(DataObjects.RemoteAutomationEngine remoteEngine)
        {
            // Engine creation is gated by system administrator status rather than by project role
            // permissions.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationEngine_Create");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationEngine_Create");
                // This early exit logs the exit event but does not flush before throwing.
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // The user id read here is passed to InsertEngine as the creating user.
            int userId = AuthenticatedUserId;

            //Make sure the user is a system admin
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent("SoapService::Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationEngine_Create");
                Logger.Flush();

                //Throw an authorization fault
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateAutomationEngines);
            }

            // The manager is created only after both checks pass.
            AutomationManager automationManager = new AutomationManager();

            //Actually create the engine
            automationManager.InsertEngine(remoteEngine.Name, remoteEngine.Token, remoteEngine.Description, remoteEngine.Active, userId);

            //Re-retrieve the engine we just saved and return the updated token value
            List<AutomationEngine> engines = automationManager.RetrieveEngines(false, false);
            // InsertEngine's result is not used, so the new engine is found again by reading the
            // full engine list and matching on the token the caller supplied.
            List<DataObjects.RemoteAutomationEngine> remoteAutomationEngines = new List<DataObjects.RemoteAutomationEngine>();
            // Every engine whose token equals the requested token is converted, so duplicates
            // produce several entries.
            foreach (AutomationEngine engine in engines.Where(ae => ae.Token == remoteEngine.Token))
            {
                DataObjects.RemoteAutomationEngine remoteAutomationEngine = new DataObjects.RemoteAutomationEngine();
                DataObjects.PopulationFunctions.PopulateAutomationEngine(remoteAutomationEngine, engine);
                remoteAutomationEngines.Add(remoteAutomationEngine);
            }

            DataObjects.RemoteAutomationEngine returnValue = null;
            // A value is returned only when exactly one engine matches. Zero matches, or two
            // engines sharing the token, leave the result null.
            if (remoteAutomationEngines.Where(ae => ae.Token == remoteEngine.Token).Count() == 1)
            {
                // Single cannot throw here because the count on the line above was exactly 1.
                returnValue = remoteAutomationEngines.Where(ae => ae.Token == remoteEngine.Token).Single();
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::AutomationEngine_Create");

            // The result may be null even when the insert succeeded, so callers must check it.
            return returnValue;
        }
    }
}
