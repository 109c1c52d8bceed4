using System;
using System.Collections;
using System.Globalization;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Attributes;
using Npgsql;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// The base of the administration pages. Only the administrators the page's <see cref="AdministrationLevelAttribute"/>
    /// names may open it (a page without the attribute: the system administrator); the others go back to the start
    /// page with a message. It keeps the lists' filters and pages in the session and the user's settings.
    /// </summary>
    public class AdministrationBase : PageBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.AdministrationBase::";

        /// <summary>The format of a date</summary>
        public const string FORMAT_DATE = "{0:d-MMM-yyyy}";

        /// <summary>The query string parameter of the panel of the administration page to show</summary>
        public const string PARAMETER_ADMINISTRATION_PANEL = "panel";

        /// <summary>The application entry mapping the users to their sessions</summary>
        public const string APPLICATION_USER_SESSION_MAPPING = "UserSessionMapping";

        //The panels of the administration page
        public const string ADMINISTRATION_PANEL_VIEW_EDIT_PROJECTS = "ViewEditProjects";
        public const string ADMINISTRATION_PANEL_VIEW_EDIT_USERS = "ViewEditUsers";
        public const string ADMINISTRATION_PANEL_PROJECT_MEMBERSHIP = "ProjectMembership";
        public const string ADMINISTRATION_PANEL_VIEW_EDIT_ROLES = "ViewEditRoles";
        public const string ADMINISTRATION_PANEL_ACTIVE_SESSIONS = "ActiveSessions";
        public const string ADMINISTRATION_PANEL_LICENSE_DETAILS = "LicenseDetails";
        public const string ADMINISTRATION_PANEL_GENERAL_SETTINGS = "GeneralSettings";
        public const string ADMINISTRATION_PANEL_EMAIL_SETTINGS = "EmailSettings";
        public const string ADMINISTRATION_PANEL_LDAP_CONFIGURATION = "LdapConfiguration";
        public const string ADMINISTRATION_PANEL_DATA_SYNCHRONIZATION = "DataSynchronization";
        public const string ADMINISTRATION_PANEL_PROJECT_DATA_CACHING = "ProjectDataCaching";
        public const string ADMINISTRATION_PANEL_EDIT_CUSTOM_PROPERTIES = "EditCustomProperties";
        public const string ADMINISTRATION_PANEL_EDIT_PROPERTY_LISTS = "EditPropertyLists";
        public const string ADMINISTRATION_PANEL_EDIT_INCIDENT_TYPES = "EditIncidentTypes";
        public const string ADMINISTRATION_PANEL_EDIT_INCIDENT_STATUSES = "EditIncidentStatuses";
        public const string ADMINISTRATION_PANEL_EDIT_INCIDENT_PRIORITIES = "EditIncidentPriorities";
        public const string ADMINISTRATION_PANEL_EDIT_INCIDENT_SEVERITIES = "EditIncidentSeverities";
        public const string ADMINISTRATION_PANEL_EDIT_INCIDENT_WORKFLOWS = "EditIncidentWorkflows";
        public const string ADMINISTRATION_PANEL_EDIT_PROJECT_NOTIFICATIONS = "EditProjectNotifications";

        /// <summary>The query string parameter of the project template</summary>
        public const string PARAMETER_PROJECT_TEMPLATE_ID = "projectTemplateId";

        /// <summary>The query string parameter of the program (project group)</summary>
        public const string PARAMETER_PROJECT_GROUP_ID = "projectGroupId";

        //The session entries of the lists
        private const string SESSION_LAST_ERROR = "Administration.LastError";
        private const string SESSION_PROJECT_LIST_FILTER = "Administration.ProjectListFilter";
        private const string SESSION_USER_LIST_FILTER = "Administration.UserListFilter";
        private const string SESSION_PROJECT_PAGINATION_START_ROW = "Administration.ProjectPaginationStartRow";
        private const string SESSION_USER_PAGINATION_START_ROW = "Administration.UserPaginationStartRow";

        /// <summary>The role of a program (project group) owner</summary>
        private const int PROJECT_GROUP_ROLE_GROUP_OWNER = 1;

        #region Properties

        /// <summary>
        /// The logged-in user (0 if none)
        /// </summary>
        protected int UserId
        {
            get
            {
                return Profile.UserId;
            }
        }

        /// <summary>
        /// The project template of the page (from the address; 0 if none)
        /// </summary>
        protected int ProjectTemplateId
        {
            get
            {
                int projectTemplateId;
                if (Int32.TryParse(Context.Request.QueryString[PARAMETER_PROJECT_TEMPLATE_ID], NumberStyles.Integer, CultureInfo.InvariantCulture, out projectTemplateId))
                {
                    return projectTemplateId;
                }
                return 0;
            }
        }

        /// <summary>
        /// The name of the project template of the page (null if none)
        /// </summary>
        protected string ProjectTemplateName
        {
            get
            {
                if (ProjectTemplateId < 1)
                {
                    return null;
                }
                try
                {
                    return new TemplateManager().RetrieveById(ProjectTemplateId).Name;
                }
                catch (ArtifactNotExistsException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The program (project group) of the page (from the address; null if none)
        /// </summary>
        protected int? ProjectGroupId
        {
            get
            {
                int projectGroupId;
                if (Int32.TryParse(Context.Request.QueryString[PARAMETER_PROJECT_GROUP_ID], NumberStyles.Integer, CultureInfo.InvariantCulture, out projectGroupId))
                {
                    return projectGroupId;
                }
                return null;
            }
        }

        /// <summary>
        /// The filters of the project list (kept in the session)
        /// </summary>
        protected Hashtable ProjectListFilter
        {
            get
            {
                return Session[SESSION_PROJECT_LIST_FILTER] as Hashtable;
            }
            set
            {
                Session[SESSION_PROJECT_LIST_FILTER] = value;
            }
        }

        /// <summary>
        /// The filters of the user list (kept in the session)
        /// </summary>
        protected Hashtable UserListFilter
        {
            get
            {
                return Session[SESSION_USER_LIST_FILTER] as Hashtable;
            }
            set
            {
                Session[SESSION_USER_LIST_FILTER] = value;
            }
        }

        /// <summary>
        /// The page of the project list (kept in the session)
        /// </summary>
        protected int ProjectPaginationStartRow
        {
            get
            {
                return (Session[SESSION_PROJECT_PAGINATION_START_ROW] is int) ? (int)Session[SESSION_PROJECT_PAGINATION_START_ROW] : 0;
            }
            set
            {
                Session[SESSION_PROJECT_PAGINATION_START_ROW] = value;
            }
        }

        /// <summary>
        /// The page of the user list (kept in the session)
        /// </summary>
        protected int UserPaginationStartRow
        {
            get
            {
                return (Session[SESSION_USER_PAGINATION_START_ROW] is int) ? (int)Session[SESSION_USER_PAGINATION_START_ROW] : 0;
            }
            set
            {
                Session[SESSION_USER_PAGINATION_START_ROW] = value;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Before the page's own Load (and its postback events): lets in only the administrators the page is for, and
        /// records the user in the session
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnLoad(EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "OnLoad";
            Logger.LogEnteringEvent(METHOD_NAME);

            if (Profile.UserId > 0)
            {
                Session[SESSION_USER_ID] = Profile.UserId;
                Session[SESSION_USER_IS_ADMIN] = Profile.IsAdmin;
            }

            if (!IsAuthorized())
            {
                Logger.LogExitingEvent(METHOD_NAME);
                RedirectNotPermittedToView();
            }

            Logger.LogExitingEvent(METHOD_NAME);
            base.OnLoad(e);
        }

        /// <summary>
        /// Keeps the message of a rejected input (e.g. markup in a text box) for <see cref="CheckLastError"/> and shows the page again
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnError(EventArgs e)
        {
            Exception exception = Server.GetLastError();
            if (exception is HttpRequestValidationException && Context.Session != null)
            {
                Session[SESSION_LAST_ERROR] = exception.Message;
                Server.ClearError();
                Response.Redirect(Request.RawUrl, true);
            }
            base.OnError(e);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns (and forgets) the message of the last rejected input, or null if there was none
        /// </summary>
        /// <returns>The message or null</returns>
        protected string CheckLastError()
        {
            string lastError = Session[SESSION_LAST_ERROR] as string;
            Session.Remove(SESSION_LAST_ERROR);
            return lastError;
        }

        /// <summary>
        /// Whether the logged-in user may open the page: one of the administration levels of the page's
        /// <see cref="AdministrationLevelAttribute"/> (the system administrator when it has none)
        /// </summary>
        /// <returns>True if the user may</returns>
        protected bool IsAuthorized()
        {
            if (Profile.UserId < 1)
            {
                return false;
            }
            if (Profile.IsAdmin)
            {
                return true;
            }
            AdministrationLevelAttribute administrationLevel = (AdministrationLevelAttribute)Attribute.GetCustomAttribute(GetType(), typeof(AdministrationLevelAttribute), true);
            if (administrationLevel == null)
            {
                return false;
            }
            if (administrationLevel.Allows(AdministrationLevelAttribute.AdministrationLevels.ProjectTemplateAdmin) && ProjectTemplateId > 0 &&
                new TemplateManager().IsAuthorizedToEditTemplate(Profile.UserId, ProjectTemplateId))
            {
                return true;
            }
            if (administrationLevel.Allows(AdministrationLevelAttribute.AdministrationLevels.GroupOwner) && ProjectGroupId.HasValue &&
                CountMemberships(
                    "SELECT COUNT(*) FROM TST_PROJECT_GROUP_USER WHERE USER_ID = @userId AND PROJECT_GROUP_ID = @id AND PROJECT_GROUP_ROLE_ID = " +
                    PROJECT_GROUP_ROLE_GROUP_OWNER.ToString(CultureInfo.InvariantCulture), ProjectGroupId.Value) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts the memberships of the logged-in user that a query selects
        /// </summary>
        private long CountMemberships(string sql, int id)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("userId", Profile.UserId);
                    command.Parameters.AddWithValue("id", id);
                    return Convert.ToInt64(command.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// Returns the number of users who have a live session
        /// </summary>
        /// <returns>The number of users</returns>
        protected int ConcurrentUsersCount()
        {
            return Global.GetActiveUserIds().Count;
        }

        /// <summary>
        /// Whether a text is a number
        /// </summary>
        /// <param name="value">The text</param>
        /// <returns>True if it is</returns>
        protected static bool IsNumeric(string value)
        {
            double number;
            return Double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
        }

        /// <summary>
        /// Whether a text is a date
        /// </summary>
        /// <param name="value">The text</param>
        /// <returns>True if it is</returns>
        protected static bool IsValidDate(string value)
        {
            DateTime date;
            return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
        }

        /// <summary>
        /// Returns a setting the user keeps
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The setting</param>
        /// <param name="defaultValue">The value when the setting is missing</param>
        /// <returns>The value</returns>
        protected string GetUserSetting(string collectionName, string entryKey, string defaultValue)
        {
            object value = RetrieveUserSetting(collectionName, entryKey);
            return (value is string) ? (string)value : defaultValue;
        }

        /// <summary>
        /// Returns a setting the user keeps
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The setting</param>
        /// <param name="defaultValue">The value when the setting is missing</param>
        /// <returns>The value</returns>
        protected int GetUserSetting(string collectionName, string entryKey, int defaultValue)
        {
            object value = RetrieveUserSetting(collectionName, entryKey);
            return (value is int) ? (int)value : defaultValue;
        }

        /// <summary>
        /// Gets a collection of the logged-in user's settings, read once per request
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <returns>The settings (empty if the user has none)</returns>
        protected UserSettingsCollection GetUserSettings(string collectionName)
        {
            UserSettingsCollection settings = Context.Items[collectionName] as UserSettingsCollection;
            if (settings == null || settings.UserId != UserId)
            {
                settings = new UserSettingsCollection(UserId, collectionName);
                settings.Restore();
                Context.Items[collectionName] = settings;
            }
            return settings;
        }

        /// <summary>
        /// Saves one setting of the logged-in user in a collection of the user's settings
        /// </summary>
        /// <param name="collectionName">The name of the collection</param>
        /// <param name="entryKey">The setting</param>
        /// <param name="entryValue">The value</param>
        protected void SaveUserSetting(string collectionName, string entryKey, object entryValue)
        {
            UserSettingsCollection settings = GetUserSettings(collectionName);
            settings[entryKey] = entryValue;
            settings.Save();
        }

        /// <summary>
        /// Reads a setting of the logged-in user from the user's settings (TST_USER_COLLECTION_ENTRY)
        /// </summary>
        /// <returns>The value (typed), or null when it is missing</returns>
        private object RetrieveUserSetting(string collectionName, string entryKey)
        {
            const string METHOD_NAME = CLASS_NAME + "RetrieveUserSetting";
            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
                {
                    connection.Open();
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "SELECT UCE.ENTRY_VALUE, UCE.ENTRY_TYPE_CODE FROM TST_USER_COLLECTION_ENTRY UCE " +
                        "INNER JOIN TST_USER_COLLECTION UCL ON UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                        "WHERE UCE.USER_ID = @userId AND UCL.NAME = @collectionName AND UCE.ENTRY_KEY = @entryKey", connection))
                    {
                        command.Parameters.AddWithValue("userId", UserId);
                        command.Parameters.AddWithValue("collectionName", collectionName);
                        command.Parameters.AddWithValue("entryKey", entryKey);
                        using (NpgsqlDataReader reader = command.ExecuteReader())
                        {
                            if (!reader.Read())
                            {
                                return null;
                            }
                            return ProjectSettingsCollection.DeserializeValue(reader.IsDBNull(0) ? "" : reader.GetString(0), (TypeCode)reader.GetInt32(1));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw;
            }
        }

        #endregion
    }
}

namespace Branonor.ElsaLix.Web.ApplicationCode
{
    /// <summary>
    /// The base of the administration pages under its other name: it is <see cref="Branonor.ElsaLix.Web.AdministrationBase"/>
    /// </summary>
    public class AdministrationBase : Branonor.ElsaLix.Web.AdministrationBase
    {
    }
}
