/*
 * Serves part of the ImportExport web service: it clears data-sync mappings, returns custom
 * property definitions, reads and inserts artifact comments, reports system details, settings and
 * an artifact's owning project, and looks up automation hosts. Most methods pass the same gate
 * first: they log entry, fault an unauthenticated session, fault a session with no connected
 * project, and then read the project id from AuthorizedProject. Before each of those faults, the
 * method logs its exit and flushes the logger. Business managers are created fresh on each call,
 * and their entities are copied into Remote* data objects, either by hand or through
 * PopulationFunctions. The comment helpers are private and take the artifact type from their
 * caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.ServiceModel.Activation;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Services.Utils;
using static Branonor.ElsaLix.Common.UrlRoots;
using ConfigurationSettings = Branonor.ElsaLix.Common.ConfigurationSettings;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// This class is used to define the web-service methods that are provided by the data-sync and
    /// import/export functionality
    /// </summary>
    public partial class ImportExport : ServiceBase, IImportExport
    {
        //This file contains the general import/export web-service methods, then has a series of #region blocks
        //for the specific artifact types. All the methods follow a common syntax, see XXX_Retrieve()

        #region Data Mapping

        /// <summary>
        /// Deletes any mappings between an artifact type and a specific data-sync system
        /// </summary>
        /// <param name="dataSyncSystemId"></param>
        /// <param name="artifactTypeId"></param>
        /// <param name="remoteDataMappings"></param>
        public void DataMapping_RemoveArtifactMappings(int dataSyncSystemId, int artifactTypeId, List<RemoteDataMapping> remoteDataMappings)
        {
            // The method finds this system's mappings for the artifact type in the connected
            // project and blanks the external key on each one whose artifact id matches a supplied
            // InternalId. It then saves the whole list back in one call.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::DataMapping_RemoveArtifactMappings");

            // Authentication is checked before project authorization, so a caller with no session
            // always gets SessionNotAuthenticated, even if it would also fail the project check.
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::DataMapping_RemoveArtifactMappings");
                Logger.Flush();
                FaultException fault = this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
                throw fault;
            }
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::DataMapping_RemoveArtifactMappings");
                Logger.Flush();
                FaultException fault = this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
                throw fault;
            }
            // The project comes from the session, not from the request, so only mappings in the
            // connected project can be changed.
            int projectId = this.AuthorizedProject;
            DataMappingManager dataMappingManager = new DataMappingManager();

            //Get any matching mappings for this artifact type/sync provider
            List<DataSyncArtifactMapping> dataSyncArtifactMappings = dataMappingManager.RetrieveDataSyncArtifactMappings(dataSyncSystemId, projectId, (Artifact.ArtifactTypeEnum)artifactTypeId);

            // Entries with no matching mapping are skipped quietly. If the list holds the same
            // InternalId twice, the same mapping is blanked twice, which has no further effect.
            // Mappings that were not matched are still passed to SaveDataSyncArtifactMappings,
            // unchanged.
            foreach (RemoteDataMapping remoteDataMapping in remoteDataMappings)
            {
                // FirstOrDefault picks the first mapping for that artifact. If the retrieved list
                // holds several with the same ArtifactId, only that first one is changed.
                DataSyncArtifactMapping dataSyncArtifactMapping = dataSyncArtifactMappings.FirstOrDefault(m => m.ArtifactId == remoteDataMapping.InternalId);
                if (dataSyncArtifactMapping != null)
                {
                    // Tracking starts before the key is changed, so the change is recorded and
                    // picked up when the list is saved.
                    dataSyncArtifactMapping.StartTracking();
                    // The mapping row is kept, and only its external key is nulled. For example,
                    // an artifact 12 linked to remote key "A-7" keeps its row but loses the link.
                    dataSyncArtifactMapping.ExternalKey = null;
                }
            }

            //Save the artifact mappings
            dataMappingManager.SaveDataSyncArtifactMappings(dataSyncArtifactMappings);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::DataMapping_RemoveArtifactMappings");
            Logger.Flush();
        }

        #endregion

        #region Custom Properties

        /// <summary>
        /// Retrieves an entire list of custom property definitions for a particular artifact
        /// </summary>
        /// <param name="artifactTypeId">The internal code of the artifact you want to retrieve data for</param>
        /// <param name="includeDeleted">Should we include properties that have been deleted?</param>
        /// <returns>List of RemoteCustomProperty data-objects</returns>
        public List<RemoteCustomProperty> CustomProperty_RetrieveForArtifactType(int artifactTypeId, bool includeDeleted)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_RetrieveForArtifactType");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                FaultException fault = this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
                throw fault;
            }
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                FaultException fault = this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
                throw fault;
            }
            int projectId = this.AuthorizedProject;

            try
            {
                //Get the project's template
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                // The definitions are looked up by the project's template, so projects that share
                // a template get the same list.
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the list of custom properties 
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, (Artifact.ArtifactTypeEnum)artifactTypeId, false, includeDeleted, false);

                //We need to also get all custom lists defined 
                List<RemoteCustomProperty> artifactCustomProperties = new List<RemoteCustomProperty>();
                // The definitions list is passed false, includeDeleted, false, so deleted
                // properties appear only when the caller asks for them.
                foreach (CustomProperty customProperty in customProperties)
                {
                    //Create a remote object and populate
                    RemoteCustomProperty remoteCustomProperty = new RemoteCustomProperty(projectId, customProperty);
                    // Only list-type properties carry a CustomPropertyListId. For these, the whole
                    // custom list is loaded through CustomProperty_RetrieveCustomListById, one
                    // call per property.
                    if (customProperty.CustomPropertyListId.HasValue)
                    {
                        remoteCustomProperty.CustomList = this.CustomProperty_RetrieveCustomListById(customProperty.CustomPropertyListId.Value);
                    }
                    else
                    {
                        // An explicit null marks the property as having no list.
                        remoteCustomProperty.CustomList = null;
                    }
                    artifactCustomProperties.Add(remoteCustomProperty);
                }

                //Return the entire list
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_RetrieveForArtifactType");
                Logger.Flush();
                return artifactCustomProperties;
            }
            catch (Exception exception)
            {
                // Only failures inside the try block are logged here and turned into service
                // faults by ConvertExceptions. The session faults above are thrown before the try
                // block and pass through unchanged.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::CustomProperty_RetrieveForArtifactType", exception);
                throw this.ConvertExceptions(exception);
            }
        }

        #endregion

        #region Comments

        /// <summary>
        /// This helper runs the same session and project checks as the public methods and then maps
        /// each discussion on the artifact to a RemoteComment. It returns an empty list, not null,
        /// when there are no comments.
        /// </summary>
        private List<RemoteComment> commentRetrieve(int artifactId, Artifact.ArtifactTypeEnum artifactType)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::commentRetrieve");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::commentRetrieve");
                Logger.Flush();
                FaultException fault = this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
                throw fault;
            }

            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::commentRetrieve");
                Logger.Flush();
                FaultException fault = this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
                throw fault;
            }
            int projectId = this.AuthorizedProject;

            List<RemoteComment> remoteComments = new List<RemoteComment>();
            // The artifact type tells the discussion manager which kind of artifact artifactId
            // refers to, because the same id can exist under different types.
            IEnumerable<IDiscussion> discussions = new DiscussionManager().Retrieve(artifactId, artifactType, false);
            // The count check only guards the loop; with no discussions the loop would add nothing
            // anyway.
            if (discussions.Count() > 0)
            {
                foreach (IDiscussion discussion in discussions)
                {
                    // Deleted comments are returned too, with IsDeleted copied across. Callers
                    // must filter them out if they are not wanted.
                    RemoteComment remoteComment = new RemoteComment();
                    remoteComment.ArtifactId = discussion.ArtifactId;
                    remoteComment.CommentId = discussion.DiscussionId;
                    remoteComment.IsDeleted = discussion.IsDeleted;
                    remoteComment.Text = discussion.Text;
                    remoteComment.CreationDate = discussion.CreationDate;
                    remoteComment.UserId = discussion.CreatorId;
                    remoteComment.UserName = discussion.CreatorName;

                    remoteComments.Add(remoteComment);
                }
            }

            return remoteComments;
        }

        /// <summary>
        /// The helper inserts one comment on the artifact through DiscussionManager and returns the
        /// same object it was given, with CommentId set to the new id.
        /// </summary>
        private RemoteComment createComment(RemoteComment remoteComment, Artifact.ArtifactTypeEnum artifactType)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::createComment");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::createComment");
                Logger.Flush();
                FaultException fault = this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
                throw fault;
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::createComment");
                Logger.Flush();
                FaultException fault = this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
                throw fault;
            }
            int projectId = this.AuthorizedProject;

            DiscussionManager discussionManager = new DiscussionManager();
            // An ArtifactId of zero or less is rejected with a plain Exception, not a service
            // fault, after both session checks have passed.
            if (remoteComment.ArtifactId > 0)
            {
                // When the caller supplies CreationDate, it is passed on so imported comments keep
                // their original timestamp. Otherwise the Insert overload without a date is used.
                if (remoteComment.CreationDate != null)
                {
                    // A supplied UserId is used as the author. Without one, the comment is
                    // attributed to the signed-in user, so an import can credit another user.
                    remoteComment.CommentId = discussionManager.Insert((remoteComment.UserId != null) ? (int)remoteComment.UserId : userId, remoteComment.ArtifactId, artifactType, remoteComment.Text, (DateTime)remoteComment.CreationDate, AuthorizedProject, false, true);
                }
                else
                {
                    // Both Insert calls pass the same project from AuthorizedProject and the same
                    // two trailing flags; they differ only in the date argument.
                    remoteComment.CommentId = discussionManager.Insert((remoteComment.UserId != null) ? (int)remoteComment.UserId : userId, remoteComment.ArtifactId, artifactType, remoteComment.Text, AuthorizedProject, false, true);
                }
            }
            else
            {
                throw new Exception("ArtifactID must be entered.");
            }

            // The caller's object is changed in place and returned, so any other fields keep the
            // values the caller sent.
            return remoteComment;
        }

        #endregion

        #region System Information

        /// <summary>
        /// Returns the URL for an artifact based on the artifact and project
        /// </summary>
        /// <param name="navigationLinkId">The type of artifact</param>
        /// <param name="projectId">The project containing the artifact</param>
        /// <param name="artifactId">The artifact id</param>
        /// <param name="tabName">(Optional) The tab to open the link to</param>
        /// <returns>URL for use on the website</returns>
        public string System_GetArtifactUrl(int navigationLinkId, int projectId, int artifactId, string tabName)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::System_GetArtifactUrl");
            // The link is built only from the arguments, and the session is not consulted. The
            // numeric navigationLinkId is cast straight to NavigationLinkEnum, so the caller must
            // send a valid value of that enum.
            string url = UrlRewriterModule.RetrieveRewriterURL((NavigationLinkEnum)navigationLinkId, projectId, artifactId, tabName);
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::System_GetArtifactUrl");
            return url;
        }

        /// <summary>
        /// Lets us know the version information of the ElsaLix system
        /// </summary>
        /// <returns></returns>
        public RemoteVersion System_GetProductVersion()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::System_GetProductVersion");

            //Populate the return-parameter
            RemoteVersion remoteVersion = new RemoteVersion();
            // The version and patch are fixed values and are not read from configuration or
            // assemblies.
            remoteVersion.Version = "6.2.0.1";
            remoteVersion.Patch = 1;
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::System_GetProductVersion");
            return remoteVersion;
        }

        #region Settings

        /// <summary>
        /// Returns the administration settings currently in use by the web server. Only authenticated 
        /// users have access to this information
        /// </summary>
        /// <returns></returns>
        public List<RemoteSetting> System_GetSettings()
        {
            // There is no session gate here. An anonymous caller still gets the two user-count
            // entries, and only the configuration settings depend on authentication.
            try
            {
                //Instantiate the list
                List<RemoteSetting> remoteSettings = new List<RemoteSetting>();
                RemoteSetting remoteSetting;

                // When IsAuthenticated is false, the settings loop is skipped and the list starts
                // empty.
                if (this.IsAuthenticated)
                {
                    foreach (SettingsPropertyValue settingsPropertyValue in ConfigurationSettings.Default.PropertyValues)
                    {
                        //We need to suppress if they are password related
                        string propertyName = settingsPropertyValue.Name;
                        // The name is lowercased with the invariant culture, so the match ignores
                        // case. For example, "SmtpPassword" becomes "smtppassword" and is left
                        // out.
                        string propertyNameLower = propertyName.ToLowerInvariant();
                        // Any setting whose name contains "password" or "passwd" is dropped. A
                        // secret stored under some other name would still be returned.
                        if (!(propertyNameLower.Contains("password") || propertyNameLower.Contains("passwd")))
                        {
                            //Convert the setting
                            remoteSetting = new RemoteSetting();
                            remoteSetting.Name = propertyName;
                            // Each value is returned in its ToString form, so the caller receives
                            // strings whatever the setting's type.
                            remoteSetting.Value = settingsPropertyValue.PropertyValue.ToString();
                            remoteSettings.Add(remoteSetting);
                        }
                    }
                }

                //Add in the user information
                List<User> users = new UserManager().GetUsers(false);
                // The user counts are appended after the settings, so in an authenticated reply
                // they come last in the list.
                remoteSetting = new RemoteSetting();
                remoteSetting.Name = "Users_NamedUserCount";
                // The named user count is the number of users returned by GetUsers(false).
                remoteSetting.Value = users.Count.ToString();
                remoteSettings.Add(remoteSetting);

                // The argument 5 is passed to GetNumberOfUsersOnline as it stands, and the result
                // is reported as the active user count.
                int numberUsersOnline = new UserManager().GetNumberOfUsersOnline(5);
                remoteSetting = new RemoteSetting();
                remoteSetting.Name = "Users_ActiveUserCount";
                remoteSetting.Value = numberUsersOnline.ToString();
                remoteSettings.Add(remoteSetting);

                //Output the results
                return remoteSettings;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::System_GetSettings", exception);
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Gets the project ID for an artifact
        /// </summary>
        /// <param name="artifactTypeId">ID for artifact type</param>
        /// <param name="artifactId">ID for artifact</param>
        public int System_GetProjectIdForArtifact(int artifactTypeId, int artifactId)
        {
            // The method returns 0 when the artifact type is not handled by the switch or when the
            // lookup returns null, so 0 means the project was not found.
            int projectId = 0;

            try
            {
                // Each handled type uses its own manager, and each null check covers a manager
                // that returns null for a missing id. An exception from a manager is logged and
                // rethrown as it is.
                switch (artifactTypeId)
                {
                    // For automation hosts, the lookup passes true as the second argument, where
                    // the AutomationHost_RetrieveById service method passes false.
                    case (int)Artifact.ArtifactTypeEnum.AutomationHost:
                        AutomationHostView automationHostView = new AutomationManager().RetrieveHostById(artifactId, true);
                        if (automationHostView != null)
                        {
                            projectId = automationHostView.ProjectId;
                        }
                        break;
                    case (int)Artifact.ArtifactTypeEnum.Incident:
                        // Incidents are looked up with the flags false, true, false, and only
                        // ProjectId is read from the result.
                        Incident incident = new IncidentManager().RetrieveById(artifactId, false, true, false);
                        if (incident != null)
                        {
                            projectId = incident.ProjectId;
                        }
                        break;
                    case (int)Artifact.ArtifactTypeEnum.Release:
                        // The release and requirement lookups pass null as the first argument and
                        // true as the last, and read only ProjectId.
                        ReleaseView release = new ReleaseManager().RetrieveById2(null, artifactId, true);
                        if (release != null)
                        {
                            projectId = release.ProjectId;
                        }
                        break;
                    case (int)Artifact.ArtifactTypeEnum.Requirement:
                        RequirementView requirement = new RequirementManager().RetrieveById2(null, artifactId, true);
                        if (requirement != null)
                        {
                            projectId = requirement.ProjectId;
                        }
                        break;
                    case (int)Artifact.ArtifactTypeEnum.Task:
                        Task task = new TaskManager().RetrieveById(artifactId, true);
                        if (task != null)
                        {
                            projectId = task.ProjectId;
                        }
                        break;
                    case (int)Artifact.ArtifactTypeEnum.TestCase:
                        TestCaseView testCase = new TestCaseManager().RetrieveById(null, artifactId, true);
                        if (testCase != null)
                        {
                            projectId = testCase.ProjectId;
                        }
                        break;
                    case (int)Artifact.ArtifactTypeEnum.TestRun:
                        TestRunView testRun = new TestRunManager().RetrieveById(artifactId);
                        if (testRun != null)
                        {
                            projectId = testRun.ProjectId;
                        }
                        break;
                    case (int)Artifact.ArtifactTypeEnum.TestSet:
                        TestSetView testSet = new TestSetManager().RetrieveById(null, artifactId, true);
                        if (testSet != null)
                        {
                            projectId = testSet.ProjectId;
                        }
                        break;
                    case (int)Artifact.ArtifactTypeEnum.TestStep:
                        // A test step has no project of its own here, so the project is read from
                        // its parent test case. If either the step or the test case is null, the
                        // result stays 0.
                        TestStep testStep = new TestCaseManager().RetrieveStepById(null, artifactId, false);
                        if (testStep != null && testStep.TestCase != null)
                        {
                            projectId = testStep.TestCase.ProjectId;
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                // The log entry records the type and id being resolved, for example "Type #3, ID
                // #42", so a failed lookup can be traced.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::System_GetSettings", exception, "Pulling project id for: Type #" + artifactTypeId.ToString() + ", ID #" + artifactId.ToString(), "Application");
                // The plain throw rethrows the original exception and keeps its stack trace. It is
                // not passed through ConvertExceptions.
                throw;
            }

            // Any artifact type outside the switch reaches this line with projectId still 0.
            return projectId;
        }

        #endregion

        #endregion

        #region Automation Hosts

        /// <summary>
        /// Retrieves a list of automation hosts in the current project that match the filters
        /// </summary>
        /// <param name="remoteFilters">The list of filters to apply</param>
        /// <param name="remoteSort">The sort to apply</param>
        /// <param name="startingRow">The first row to return</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <returns>List of automation hosts</returns>
        public List<RemoteAutomationHost> AutomationHost_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_Retrieve");

            //Make sure a sort was provided
            if (remoteSort == null)
            {
                // The sort is checked before authentication. A request with no sort gets
                // ArgumentMissing even from a session that would fail the later checks.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_Retrieve");
                Logger.Flush();
                FaultException fault = this.CreateFault("ArgumentMissing", Resources.Messages.Services_SortMissing);
                throw fault;
            }

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_Retrieve");
                Logger.Flush();
                FaultException fault = this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
                throw fault;
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_Retrieve");
                Logger.Flush();
                FaultException fault = this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
                throw fault;
            }
            // After the project is fixed, the role must also hold View permission on automation
            // hosts. That check runs before any data is read.
            int projectId = this.AuthorizedProject;

            //Make sure the user is allowed to view automation hosts
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.AutomationHost, (int)Project.PermissionEnum.View) == null)
            {
                // This fault is raised when the role's permission table is null or when it has no
                // View entry for automation hosts in this project role.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_Retrieve");
                Logger.Flush();
                FaultException fault = this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
                throw fault;
            }

            //Convert the filters and get the matching hosts
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            // The startingRow and numberOfRows arguments are passed straight to the manager for
            // paging, and the sort property name is passed as a string. The 0 and false arguments
            // are passed as they stand.
            List<AutomationHostView> automationHosts = new AutomationManager().RetrieveHosts(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filters, 0, false);

            //Get the custom property definitions
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
            // The custom property definitions are fetched once, before the loop, and every host
            // reuses them to fill in its custom fields.
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.AutomationHost, false, false, false);

            //Populate the remote objects
            List<RemoteAutomationHost> remoteAutomationHosts = new List<RemoteAutomationHost>();
            // The output keeps the manager's order, so the requested sort carries through to the
            // reply.
            foreach (AutomationHostView automationHost in automationHosts)
            {
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                // This overload reads the custom values from the host view itself, with the
                // definitions as a guide. AutomationHost_RetrieveById uses a separate custom
                // property record instead.
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHost, customProperties);
                remoteAutomationHosts.Add(remoteAutomationHost);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_Retrieve");
            Logger.Flush();
            return remoteAutomationHosts;
        }

        /// <summary>
        /// Retrieves a single automation host by its id
        /// </summary>
        /// <param name="automationHostId">The id of the automation host</param>
        /// <returns>The automation host, or null if it does not exist</returns>
        public RemoteAutomationHost AutomationHost_RetrieveById(int automationHostId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveById");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveById");
                Logger.Flush();
                FaultException fault = this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
                throw fault;
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveById");
                Logger.Flush();
                FaultException fault = this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
                throw fault;
            }
            int projectId = this.AuthorizedProject;

            //Make sure the user is allowed to view automation hosts
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.AutomationHost, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveById");
                Logger.Flush();
                FaultException fault = this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
                throw fault;
            }

            AutomationManager automationManager = new AutomationManager();
            try
            {
                // The lookup is by id only and is not limited to one project. The ownership check
                // below keeps hosts in other projects from being returned.
                AutomationHostView automationHost = automationManager.RetrieveHostById(automationHostId, false);

                //Make sure the host belongs to the current project
                if (automationHost.ProjectId != projectId)
                {
                    // This fault is thrown inside the try block but is not an
                    // ArtifactNotExistsException, so it reaches the caller, not the null-returning
                    // catch.
                    throw this.CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Get the custom property values
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                // The custom values are loaded as a separate record for this host id, using both
                // the project and its template.
                ArtifactCustomProperty artifactCustomProperty = new CustomPropertyManager().ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, automationHostId, Artifact.ArtifactTypeEnum.AutomationHost, true, null);

                //Populate the remote object
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                // This overload copies the values from that separate record instead of reading
                // them off the host view.
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, artifactCustomProperty);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveById");
                Logger.Flush();
                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException)
            {
                // A missing host is logged as a warning and gives a null reply, not a fault.
                // Callers must check for null.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveById", "Unable to locate requested automation host", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Retrieves a single automation host by its token
        /// </summary>
        /// <param name="token">The token of the automation host</param>
        /// <returns>The automation host, or null if it does not exist</returns>
        public RemoteAutomationHost AutomationHost_RetrieveByToken(string token)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveByToken");

            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveByToken");
                Logger.Flush();
                FaultException fault = this.CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
                throw fault;
            }
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveByToken");
                Logger.Flush();
                FaultException fault = this.CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
                throw fault;
            }
            int projectId = this.AuthorizedProject;

            //Make sure the user is allowed to view automation hosts
            if (this.ProjectRolePermissions == null || this.ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.AutomationHost, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveByToken");
                Logger.Flush();
                FaultException fault = this.CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewAutomationHosts);
                throw fault;
            }

            AutomationManager automationManager = new AutomationManager();
            try
            {
                // The project id is passed with the token, so the lookup itself is limited to the
                // connected project and needs no separate ownership check.
                AutomationHostView automationHost = automationManager.RetrieveHostByToken(projectId, token, false);

                //Get the custom property definitions
                int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.AutomationHost, false, false, false);

                //Populate the remote object
                RemoteAutomationHost remoteAutomationHost = new RemoteAutomationHost();
                PopulationFunctions.PopulateAutomationHost(remoteAutomationHost, automationHost);
                // As in AutomationHost_Retrieve, the custom values are read from the host view
                // using the definitions fetched just above.
                PopulationFunctions.PopulateCustomProperties(remoteAutomationHost, automationHost, customProperties);

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveByToken");
                Logger.Flush();
                return remoteAutomationHost;
            }
            catch (ArtifactNotExistsException)
            {
                // As with the lookup by id, an unknown token gives a warning and a null reply
                // instead of a fault.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::AutomationHost_RetrieveByToken", "Unable to locate requested automation host", "Application");
                Logger.Flush();
                return null;
            }
        }

        #endregion
    }
}
