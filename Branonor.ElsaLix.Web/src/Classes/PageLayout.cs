using System;
using System.Globalization;
using System.Web;
using System.Web.Security;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// The base of the pages of a project: the current project (from the address, else the one of the session,
    /// else the one the user last opened), the user's role in it, and the settings the user keeps for it.
    /// Before the page's own Load it turns away a user who is no member of the project, records the user and project
    /// in the session ('userId', 'projectId', 'projectRoleId' and the project's name) and remembers the project as the
    /// one the user last opened.
    /// </summary>
    public class PageLayout : PageBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.PageLayout::";

        /// <summary>The format of a date the user can edit</summary>
        public const string FORMAT_DATE_EDITABLE = "{0:d}";

        /// <summary>The format of an effort in hours</summary>
        public const string FORMAT_TIME_INTERVAL_HOURS = "{0:0.0}h";

        /// <summary>The project settings collection of the iteration plan</summary>
        public const string PROJECT_SETTINGS_ITERATION_PLAN_SELECTED_RELEASE = "IterationPlan.SelectedRelease";

        /// <summary>The setting holding the selected release</summary>
        public const string PROJECT_SETTINGS_KEY_SELECTED_RELEASE_ID = "SelectedReleaseId";

        private int? projectId = null;
        private int? userId = null;
        private bool projectLoaded = false;
        private string projectName = null;
        private int projectTemplateId = 0;
        private int projectRoleId = 0;

        #region Properties

        /// <summary>
        /// The current project: the one in the address, else the one of the session, else the one the user last opened (0 if none)
        /// </summary>
        public int ProjectId
        {
            get
            {
                if (!this.projectId.HasValue)
                {
                    int value;
                    if (Int32.TryParse(Context.Request.QueryString[GlobalFunctions.PARAMETER_PROJECT_ID], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) && value > 0)
                    {
                        this.projectId = value;
                    }
                    else if (Context.Session != null && Context.Session[SESSION_PROJECT_ID] is int)
                    {
                        this.projectId = (int)Context.Session[SESSION_PROJECT_ID];
                    }
                    else
                    {
                        this.projectId = Profile.LastOpenedProjectId ?? 0;
                    }
                }
                return this.projectId.Value;
            }
        }

        /// <summary>
        /// The logged-in user (0 if none)
        /// </summary>
        public int UserId
        {
            get
            {
                if (!this.userId.HasValue)
                {
                    if (Context.Session != null && Context.Session[SESSION_USER_ID] is int)
                    {
                        this.userId = (int)Context.Session[SESSION_USER_ID];
                    }
                    else
                    {
                        MembershipUser membershipUser = Context.Request.IsAuthenticated ? Membership.GetUser() : null;
                        this.userId = (membershipUser != null && membershipUser.ProviderUserKey is int) ? (int)membershipUser.ProviderUserKey : 0;
                    }
                }
                return this.userId.Value;
            }
        }

        /// <summary>
        /// Whether the logged-in user is a system administrator
        /// </summary>
        public bool UserIsAdmin
        {
            get
            {
                return Profile.IsAdmin;
            }
        }

        /// <summary>
        /// The name of the current project
        /// </summary>
        public string ProjectName
        {
            get
            {
                LoadProject();
                return this.projectName;
            }
        }

        /// <summary>
        /// The project template of the current project (0 if none)
        /// </summary>
        public int ProjectTemplateId
        {
            get
            {
                LoadProject();
                return this.projectTemplateId;
            }
        }

        /// <summary>
        /// The role of the logged-in user in the current project (0 when not a member)
        /// </summary>
        public int ProjectRoleId
        {
            get
            {
                LoadProject();
                return this.projectRoleId;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Before the page's own Load: turns away a user who is no member of the current project (a system
        /// administrator is let in), records the user and project in the session and remembers the project as the
        /// one last opened
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnLoad(EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "OnLoad";
            Logger.LogEnteringEvent(METHOD_NAME);

            bool projectExists = ProjectId > 0 && ProjectName != null;
            if (projectExists && ProjectRoleId < 1 && !UserIsAdmin)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                RedirectNotPermittedToView();
            }

            if (Context.Session != null)
            {
                if (UserId > 0)
                {
                    Context.Session[SESSION_USER_ID] = UserId;
                    Context.Session[SESSION_USER_IS_ADMIN] = UserIsAdmin;
                }
                if (projectExists)
                {
                    Context.Session[SESSION_PROJECT_ID] = ProjectId;
                    Context.Session[SESSION_PROJECT_ROLE_ID] = ProjectRoleId;
                    Context.Session[SESSION_PROJECT_NAME] = ProjectName;
                }
            }

            //Remember the project as the one the user last opened
            if (UserId > 0 && projectExists && Profile.LastOpenedProjectId != ProjectId)
            {
                Profile.LastOpenedProjectId = ProjectId;
                Profile.Save();
            }

            Logger.LogExitingEvent(METHOD_NAME);
            base.OnLoad(e);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the name of the current project and the user's role in it (once)
        /// </summary>
        private void LoadProject()
        {
            const string METHOD_NAME = CLASS_NAME + "LoadProject";
            if (this.projectLoaded)
            {
                return;
            }
            this.projectLoaded = true;
            if (ProjectId < 1)
            {
                return;
            }
            try
            {
                ProjectManager projectManager = new ProjectManager();
                Project project = projectManager.RetrieveById(ProjectId);
                this.projectName = project.Name;
                this.projectTemplateId = project.ProjectTemplateId;
                ProjectUserView projectUser = (UserId > 0) ? projectManager.RetrieveUserMembershipById(ProjectId, UserId) : null;
                this.projectRoleId = (projectUser == null) ? 0 : projectUser.ProjectRoleId;
            }
            catch (ArtifactNotExistsException)
            {
                //No such project: no name, template or role
                Logger.LogWarningEvent(METHOD_NAME, "Project " + ProjectId + " does not exist");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw;
            }
        }

        /// <summary>
        /// Makes sure that an artifact shown by the page belongs to the current project: an artifact of another
        /// project is shown under its own project when the user is a member of it (or a system administrator),
        /// else the user goes back to the start page with a message
        /// </summary>
        /// <param name="artifactProjectId">The project of the artifact</param>
        /// <param name="navigationLink">The page of the artifact</param>
        /// <param name="artifactId">The artifact (0 for the list)</param>
        protected void VerifyArtifactProject(int artifactProjectId, UrlRoots.NavigationLinkEnum navigationLink, int artifactId = 0)
        {
            if (artifactProjectId == ProjectId)
            {
                return;
            }
            bool isMember = UserIsAdmin || (UserId > 0 && new ProjectManager().RetrieveUserMembershipById(artifactProjectId, UserId) != null);
            if (isMember)
            {
                //Keep the other parameters of the address (the project is in the new one)
                System.Collections.Specialized.NameValueCollection parameters = HttpUtility.ParseQueryString(Request.Url.Query);
                parameters.Remove(GlobalFunctions.PARAMETER_PROJECT_ID);
                string query = parameters.ToString();
                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(navigationLink, artifactProjectId, artifactId) + (String.IsNullOrEmpty(query) ? "" : "?" + query), true);
            }
            else
            {
                RedirectNotPermittedToView();
            }
        }

        /// <summary>
        /// Creates the list of the columns that the user can show or hide in the list page of an artifact type:
        /// the active fields of the artifact type
        /// </summary>
        /// <param name="artifactType">The artifact type of the list</param>
        /// <returns>The field names (keys) and their captions (values), in the order of the fields</returns>
        protected System.Collections.Generic.Dictionary<string, string> CreateShowHideColumnsList(Artifact.ArtifactTypeEnum artifactType)
        {
            System.Collections.Generic.Dictionary<string, string> columns = new System.Collections.Generic.Dictionary<string, string>();
            foreach (ArtifactField artifactField in ManagerBase.Query<ArtifactField>(
                "SELECT * FROM TST_ARTIFACT_FIELD WHERE ARTIFACT_TYPE_ID = @ArtifactTypeId AND IS_ACTIVE ORDER BY ARTIFACT_FIELD_ID",
                new { ArtifactTypeId = (int)artifactType }))
            {
                columns[artifactField.Name] = artifactField.Caption;
            }
            return columns;
        }

        /// <summary>
        /// Returns the settings the user keeps for the current project in a collection
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <returns>The settings (restored from the database)</returns>
        public ProjectSettingsCollection GetProjectSettings(string collectionName)
        {
            ProjectSettingsCollection settings = new ProjectSettingsCollection(ProjectId, UserId, collectionName);
            settings.Restore();
            return settings;
        }

        /// <summary>
        /// Returns a setting the user keeps for the current project
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The setting</param>
        /// <param name="defaultValue">The value when the setting is missing</param>
        /// <returns>The value</returns>
        public string GetProjectSetting(string collectionName, string entryKey, string defaultValue)
        {
            object value = GetProjectSettings(collectionName)[entryKey];
            return (value is string) ? (string)value : defaultValue;
        }

        /// <summary>
        /// Returns a setting the user keeps for the current project
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The setting</param>
        /// <param name="defaultValue">The value when the setting is missing</param>
        /// <returns>The value</returns>
        public int GetProjectSetting(string collectionName, string entryKey, int defaultValue)
        {
            object value = GetProjectSettings(collectionName)[entryKey];
            return (value is int) ? (int)value : defaultValue;
        }

        /// <summary>
        /// Returns a setting the user keeps for the current project
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The setting</param>
        /// <param name="defaultValue">The value when the setting is missing</param>
        /// <returns>The value</returns>
        public bool GetProjectSetting(string collectionName, string entryKey, bool defaultValue)
        {
            object value = GetProjectSettings(collectionName)[entryKey];
            return (value is bool) ? (bool)value : defaultValue;
        }

        /// <summary>
        /// Stores a setting the user keeps for the current project
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The setting</param>
        /// <param name="value">The value (string, int, bool, ...)</param>
        public void SaveProjectSetting(string collectionName, string entryKey, object value)
        {
            ProjectSettingsCollection settings = GetProjectSettings(collectionName);
            settings[entryKey] = value;
            settings.Save();
        }

        /// <summary>
        /// Returns the css class that shows a task priority
        /// </summary>
        /// <param name="taskPriorityId">The task priority</param>
        /// <returns>The css class</returns>
        public static string GetTaskPriorityCssClass(int taskPriorityId)
        {
            return "TaskPriority" + taskPriorityId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Encodes text so that a browser shows it as it is rather than as HTML
        /// </summary>
        /// <param name="input">The text</param>
        /// <returns>The encoded text</returns>
        public static string HtmlRenderAsPlainText(string input)
        {
            return GlobalFunctions.HtmlRenderAsPlainText(input);
        }

        /// <summary>
        /// Returns rich text (HTML) with what could run script removed, for showing or editing as HTML
        /// </summary>
        /// <param name="input">The HTML</param>
        /// <returns>The scrubbed HTML</returns>
        public static string HtmlRenderAsRichText(string input)
        {
            return GlobalFunctions.HtmlScrubInput(input);
        }

        /// <summary>
        /// Removes from HTML entered by a user what could run script in another user's browser
        /// </summary>
        /// <param name="input">The HTML entered</param>
        /// <returns>The scrubbed HTML</returns>
        public static string HtmlScrubInput(string input)
        {
            return GlobalFunctions.HtmlScrubInput(input);
        }

        #endregion
    }
}
