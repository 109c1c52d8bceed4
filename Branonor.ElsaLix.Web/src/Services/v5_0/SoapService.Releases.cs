using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Resources;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase
    {
        #region Workflow

        /// <summary>
        /// Returns the workflow field states for the given release type and status. The workflow is
        /// found through the project's template, so the same type ID can map to a different
        /// workflow in another project.
        /// </summary>
        public List<RemoteWorkflowField> Release_RetrieveWorkflowFields(int currentTypeId, int currentStatusId)
        {
            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to view releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowFields");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Get the project template
            TemplateManager templateManager = new TemplateManager();
            // The workflow is chosen per template, so the project's template ID must be known
            // before the workflow lookup.
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            List<RemoteWorkflowField> remoteWorkflowFields = new List<RemoteWorkflowField>();

            //Get the workflow fields
            ReleaseWorkflowManager workflowManager = new ReleaseWorkflowManager();
            // The release type picks the workflow, and the status then picks which field states
            // apply within it.
            int workflowId = workflowManager.Workflow_GetForReleaseType(projectTemplateId, currentTypeId);
            List<ReleaseWorkflowField> workflowFields = workflowManager.Workflow_RetrieveFieldStates(workflowId, currentStatusId);

            //Convert to remote version
            foreach (ReleaseWorkflowField workflowField in workflowFields)
            {
                RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                DataObjects.PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, workflowField);
                remoteWorkflowFields.Add(remoteWorkflowField);
            }

            //Return the remote workflow fields
            return remoteWorkflowFields;
        }

        /// <summary>
        /// Returns the transitions open to the connected user from the given status. The creator
        /// and owner flags come from the client and affect which transitions the manager returns.
        /// </summary>
        public List<RemoteWorkflowTransition> Release_RetrieveWorkflowTransitions(int currentTypeId, int currentStatusId, bool isCreator, bool isOwner)
        {
            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to view releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            List<RemoteWorkflowTransition> remoteWorkflowTransitions = new List<RemoteWorkflowTransition>();

            //Get the project template
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Get the current project role id, this is a bit of a special case becasue we can get this from
            //the connection object
            int projectRoleId = this.ProjectRoleId;

            //Get the workflow 
            ReleaseWorkflowManager workflowManager = new ReleaseWorkflowManager();
            int workflowId = workflowManager.Workflow_GetForReleaseType(projectTemplateId, currentTypeId);
            // Transitions are filtered by the starting status, the user's role and the creator and
            // owner flags.
            List<ReleaseWorkflowTransition> workflowTransitions = workflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, currentStatusId, projectRoleId, isCreator, isOwner);

            //Convert to remote version
            foreach (ReleaseWorkflowTransition workflowTransition in workflowTransitions)
            {
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                DataObjects.PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                remoteWorkflowTransitions.Add(remoteWorkflowTransition);
            }

            //Return the remote workflow transitions
            return remoteWorkflowTransitions;
        }

        /// <summary>
        /// Returns the custom property states that the release's workflow sets for the given type
        /// and status.
        /// </summary>
        public List<RemoteWorkflowCustomProperty> Release_RetrieveWorkflowCustomProperties(int currentTypeId, int currentStatusId)
        {
            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to view releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            List<RemoteWorkflowCustomProperty> remoteWorkflowCustomProperties = new List<RemoteWorkflowCustomProperty>();

            //Get the project template
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Get the workflow custom properties
            ReleaseWorkflowManager workflowManager = new ReleaseWorkflowManager();
            int workflowId = workflowManager.Workflow_GetForReleaseType(projectTemplateId, currentTypeId);
            // Custom property states are looked up for the workflow chosen by type and for the
            // current status.
            List<ReleaseWorkflowCustomProperty> workflowCustomProperties = workflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, currentStatusId);

            //Convert to remote version
            foreach (ReleaseWorkflowCustomProperty workflowCustomProperty in workflowCustomProperties)
            {
                RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new RemoteWorkflowCustomProperty();
                DataObjects.PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty);
                remoteWorkflowCustomProperties.Add(remoteWorkflowCustomProperty);
            }

            //Return the remote workflow custom properties
            return remoteWorkflowCustomProperties;
        }
        #endregion


        #region Methods

        /// <summary>
        /// Returns every release in the connected project, each with its full set of custom
        /// properties.
        /// </summary>
        public List<RemoteRelease> Release_Retrieve(
            bool activeOnly
            )
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve");

            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to view releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Actually retrieve the releases
            ReleaseManager releaseManager = new ReleaseManager();
            // The active-only flag from the client is passed straight through to the manager.
            List<ReleaseView> releases = releaseManager.RetrieveByProjectId(projectId, activeOnly, true, false);

            //Get the list of custom properties
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
            //We need to use the method that pulls back all the custom properties, not just the ones for list display
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, false, false, false);

            //Iterate through the list and pull in the custom properties
            List<RemoteRelease> remoteReleases = new List<RemoteRelease>();
            foreach (ReleaseView release in releases)
            {
                //Convert to remote version
                RemoteRelease remoteRelease = new RemoteRelease();
                DataObjects.PopulationFunctions.PopulateRelease(remoteRelease, release);
                // Custom property values are read from the release view against the template's
                // definitions loaded above.
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteRelease, release, customProperties);

                remoteReleases.Add(remoteRelease);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve");
            Logger.Flush();

            return remoteReleases;
        }

        /// <summary>
        /// Retrieves the releases in the current project, filtered by the parameters passed in
        /// </summary>
        /// <param name="remoteFilters">What filters to apply</param>
        /// <param name="startingRow">The starting row (for paging)</param>
        /// <param name="numberOfRows">The number of rows desired (for paging)</param>
        public List<RemoteRelease> Release_Retrieve2(
            List<RemoteFilter> remoteFilters,  
            int startingRow,
            int numberOfRows
            )
        {

            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve2");

            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve2");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve2");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to view releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve2");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Populate the filter hashtable
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the project template
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Actually retrieve the releases
            ReleaseManager releaseManager = new ReleaseManager();
            // The starting row and row count go straight to the manager for paging; no range check
            // is made on them here.
            List<ReleaseView> releases = releaseManager.RetrieveByProjectId(0, projectId, startingRow, numberOfRows, filters, 0, false); 

            //Get the list of custom properties
            //We need to use the method that pulls back all the custom properties, not just the ones for list display
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Loaded once and shared by every release on the page.
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Release, false, false, false);

            //Iterate through the list and pull in the custom properties
            List<RemoteRelease> remoteReleases = new List<RemoteRelease>();
            foreach (ReleaseView release in releases)
            {
                //Convert to remote version
                RemoteRelease remoteRelease = new RemoteRelease();
                DataObjects.PopulationFunctions.PopulateRelease(remoteRelease, release);
                DataObjects.PopulationFunctions.PopulateCustomProperties(remoteRelease, release, customProperties);
                remoteReleases.Add(remoteRelease);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Retrieve2");
            Logger.Flush();

            return remoteReleases;
        }

        /// <summary>
        /// Returns one release in the connected project, or null if it cannot be found.
        /// </summary>
        public RemoteRelease Release_RetrieveById(
            int releaseId
            )
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveById");

            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to view releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewReleases);
            }

            //Actually retrieve the releases
            ReleaseManager releaseManager = new ReleaseManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            try
            {
                //Get a normal artifact entity (not a view table object)
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                // Loads the view object, which is the type PopulateRelease reads from.
                ReleaseView release = releaseManager.RetrieveById2(projectId, releaseId, false);
                // The custom property record is fetched separately; the result is null-checked
                // below.
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, releaseId, Artifact.ArtifactTypeEnum.Release, true, null);

                //Ensure that the release is in the specified project ID (if one has been supplied)
                if (release.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Convert to remote version
                RemoteRelease remoteRelease = new RemoteRelease();
                DataObjects.PopulationFunctions.PopulateRelease(remoteRelease, release);
                // When the release has no custom property record, the remote release is returned
                // without custom properties.
                if (artifactCustomProperty != null)
                {
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteRelease, artifactCustomProperty);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveById");
                Logger.Flush();

                return remoteRelease;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_RetrieveById", "Unable to locate requested release", "Application");
                Logger.Flush();
                return null;
            }

        }

        /// <summary>
        /// Saves the client's changes to an existing release and its custom properties. The client
        /// must supply the release ID.
        /// </summary>
        public void Release_Update(
            RemoteRelease remoteRelease)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Update");

            //See if we have the ReleaseId supplied
            if (!remoteRelease.ReleaseId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_ReleaseIdMissing);
            }

            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Update");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Update");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to modify releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Update");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyReleases);
            }

            try
            {
                //Get a normal artifact entity (not a view table object)
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Actually retrieve the release
                ReleaseManager releaseManager = new ReleaseManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Loads the full Release entity rather than the view object, because the entity is
                // what gets edited and then handed back to the release manager for saving.
                Release releaseFull = releaseManager.RetrieveById3(projectId, remoteRelease.ReleaseId.Value, false);
                // The custom property record is fetched with the same release ID as the release,
                // so both describe one artifact and can be saved together further down.
                ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteRelease.ReleaseId.Value, Artifact.ArtifactTypeEnum.Release, true, null);

                //Ensure that the release is in the specified project ID (if one has been supplied)
                if (releaseFull.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Update the artifact in the business object with the changes
                //in the remote version
                DataObjects.UpdateFunctions.UpdateReleaseData(releaseFull, remoteRelease);

                //Handle any updates to the custom properties
                Dictionary<string, string> customPropertyFieldsInvalid = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRelease, projectId, Artifact.ArtifactTypeEnum.Release, remoteRelease.ReleaseId.Value, projectTemplateId);
                // A null result and an empty dictionary are both taken to mean that every custom
                // property passed validation.
                if (customPropertyFieldsInvalid != null && customPropertyFieldsInvalid.Count > 0)
                {
                    // Thrown before either save runs, so a validation failure leaves both the
                    // release and its custom properties unchanged.
                    throw this.CreateValidationException(customPropertyFieldsInvalid);
                }

                //Save back to the database
                List<Release> releases = new List<Release>();
                releases.Add(releaseFull);
                // The release is saved before its custom properties; if this save throws, the
                // custom property save below never runs.
                releaseManager.Update(releases, userId, projectId, null);
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId, null, true);
                
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Update", exception.Message, "Application");
                throw this.ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Update", "Unable to locate requested release", "Application");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Moves a release one level down in the release hierarchy.
        /// </summary>
        public void Release_Indent(
            int releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Indent");

            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Indent");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Indent");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to modify releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Indent");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyReleases);
            }

            try
            {
                //Actually retrieve the release
                ReleaseManager releaseManager = new ReleaseManager();

                //Ensure that the release is in the specified project ID (if one has been supplied)
                Release releaseFull = releaseManager.RetrieveById(0, projectId, releaseId, false);
                // The release ID comes from the client, so a release in another project is
                // rejected before the indent runs.
                if (releaseFull.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // Only the ID and the acting user are passed; the manager works out the new
                // position itself.
                releaseManager.Indent(userId, projectId, releaseId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Indent", "Unable to locate requested release", "Application");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Moves a release one level up in the release hierarchy.
        /// </summary>
        public void Release_Outdent(
            int releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Outdent");

            //First we need to see if we're still authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Outdent");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Next see if the user is connected to a project
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Outdent");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Check if the user has permission to modify releases
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Release, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Outdent");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyReleases);
            }

            try
            {
                //Actually retrieve the release
                ReleaseManager releaseManager = new ReleaseManager();

                //Ensure that the release is in the specified project ID (if one has been supplied)
                Release releaseFull = releaseManager.RetrieveById(0, projectId, releaseId, false);
                // Rejects a release from another project before it is moved up a level.
                if (releaseFull.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                releaseManager.Outdent(userId, projectId, releaseId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Release_Outdent", "Unable to locate requested release", "Application");
                Logger.Flush();
            }
        }
        #endregion
    }
}
