using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the user accounts (TST_USER) with their profiles (TST_USER_PROFILE) and contacts
    /// </summary>
    public class UserManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.UserManager::";

        /// <summary>The user columns that the filters and sorts can name (property -> column)</summary>
        private static readonly Dictionary<string, string> userColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "UserId", "U.USER_ID" }, { "UserName", "U.USER_NAME" }, { "EmailAddress", "U.EMAIL_ADDRESS" }, { "LdapDn", "U.LDAP_DN" },
            { "IsActive", "U.IS_ACTIVE" }, { "IsApproved", "U.IS_APPROVED" }, { "IsLocked", "U.IS_LOCKED" }, { "CreationDate", "U.CREATION_DATE" },
            { "LastLoginDate", "U.LAST_LOGIN_DATE" }, { "LastPasswordChangedDate", "U.LAST_PASSWORD_CHANGED_DATE" }, { "LastLockoutDate", "U.LAST_LOCKOUT_DATE" },
            { "LastActivityDate", "U.LAST_ACTIVITY_DATE" }, { "FailedPasswordAttemptCount", "U.FAILED_PASSWORD_ATTEMPT_COUNT" },
            { "FirstName", "P.FIRST_NAME" }, { "LastName", "P.LAST_NAME" }, { "MiddleInitial", "P.MIDDLE_INITIAL" }, { "Department", "P.DEPARTMENT" },
            { "IsAdmin", "P.IS_ADMIN" }, { "IsEmailEnabled", "P.IS_EMAIL_ENABLED" }, { "FullName", "UFN.FULL_NAME" }
        };

        private const string USER_FROM = " FROM TST_USER U LEFT JOIN TST_USER_PROFILE P ON U.USER_ID = P.USER_ID INNER JOIN VW_USER_FULL_NAME UFN ON U.USER_ID = UFN.USER_ID ";

        /// <summary>
        /// Retrieves a user by login name, with the profile
        /// </summary>
        /// <param name="userName">The login (case-insensitive)</param>
        /// <param name="includeUnapproved">Should a user not yet approved be found</param>
        /// <param name="includeInactive">Should an inactive user be found</param>
        /// <returns>The user</returns>
        /// <exception cref="ArtifactNotExistsException">There is no such user</exception>
        public User GetUserByLogin(string userName, bool includeUnapproved = true, bool includeInactive = true)
        {
            const string METHOD_NAME = "GetUserByLogin";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            User user = QueryFirst<User>(
                "SELECT * FROM TST_USER WHERE LOWER(USER_NAME) = LOWER(@UserName) AND (@IncludeUnapproved OR IS_APPROVED = TRUE) AND (@IncludeInactive OR IS_ACTIVE = TRUE)",
                new { UserName = userName ?? "", IncludeUnapproved = includeUnapproved, IncludeInactive = includeInactive });
            if (user == null)
            {
                throw new ArtifactNotExistsException("User '" + userName + "' does not exist in the system");
            }
            FillProfiles(new List<User> { user });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return user;
        }

        /// <summary>
        /// Retrieves a user by id, with the profile (and the number of unread messages)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="includeInactive">Should an inactive user be found</param>
        /// <returns>The user</returns>
        /// <exception cref="ArtifactNotExistsException">There is no such user</exception>
        public User GetUserById(int userId, bool includeInactive = true)
        {
            const string METHOD_NAME = "GetUserById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            User user = QueryFirst<User>(
                "SELECT * FROM TST_USER WHERE USER_ID = @UserId AND (@IncludeInactive OR IS_ACTIVE = TRUE)",
                new { UserId = userId, IncludeInactive = includeInactive });
            if (user == null)
            {
                throw new ArtifactNotExistsException("User " + userId + " does not exist in the system");
            }
            FillProfiles(new List<User> { user });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return user;
        }

        /// <summary>
        /// Retrieves the users, sorted by name
        /// </summary>
        /// <param name="includeInactive">Should inactive users be included</param>
        /// <returns>The users with their profiles</returns>
        public List<User> GetUsers(bool includeInactive)
        {
            const string METHOD_NAME = "GetUsers";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<User> users = Query<User>(
                "SELECT U.*" + USER_FROM + "WHERE (@IncludeInactive OR U.IS_ACTIVE = TRUE) ORDER BY P.FIRST_NAME, P.LAST_NAME, U.USER_NAME",
                new { IncludeInactive = includeInactive });
            FillProfiles(users);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return users;
        }

        /// <summary>
        /// Retrieves a page of the users that match the filters
        /// </summary>
        /// <param name="filters">The filters: property name (of the user or its profile) -> value; text matches the start</param>
        /// <param name="sortExpression">The sort, e.g. "Profile.FirstName ASC" or "LastLockoutDate DESC"</param>
        /// <param name="startRow">The first row (0-based)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours), for the date filters</param>
        /// <param name="count">The number of users that match</param>
        /// <param name="includeInactive">Should inactive users be included</param>
        /// <param name="includeUnapproved">Should users not yet approved be included</param>
        /// <param name="excludeProjectMembersProjectId">Leave out the members of this project (null: none)</param>
        /// <param name="excludeProjectGroupMembersProjectGroupId">Leave out the members of this project group (null: none)</param>
        /// <returns>The users with their profiles</returns>
        public List<User> GetUsers(Hashtable filters, string sortExpression, int startRow, int numberOfRows, double utcOffset, out int count,
            bool includeInactive, bool includeUnapproved, int? excludeProjectMembersProjectId, int? excludeProjectGroupMembersProjectGroupId)
        {
            const string METHOD_NAME = "GetUsers";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
            StringBuilder where = new StringBuilder("WHERE 1 = 1");
            if (!includeInactive)
            {
                where.Append(" AND U.IS_ACTIVE = TRUE");
            }
            if (!includeUnapproved)
            {
                where.Append(" AND U.IS_APPROVED = TRUE");
            }
            if (excludeProjectMembersProjectId.HasValue)
            {
                where.Append(" AND U.IS_ACTIVE = TRUE AND U.USER_ID NOT IN (SELECT USER_ID FROM TST_PROJECT_USER WHERE PROJECT_ID = @ExcludeProjectId)");
                parameters.Add(new NpgsqlParameter("ExcludeProjectId", excludeProjectMembersProjectId.Value));
            }
            if (excludeProjectGroupMembersProjectGroupId.HasValue)
            {
                where.Append(" AND U.IS_ACTIVE = TRUE AND U.USER_ID NOT IN (SELECT USER_ID FROM TST_PROJECT_GROUP_USER WHERE PROJECT_GROUP_ID = @ExcludeProjectGroupId)");
                parameters.Add(new NpgsqlParameter("ExcludeProjectGroupId", excludeProjectGroupMembersProjectGroupId.Value));
            }
            if (filters != null)
            {
                int index = 0;
                foreach (DictionaryEntry filter in filters)
                {
                    string column;
                    if (filter.Value == null || !userColumns.TryGetValue(PropertyName(filter.Key as string), out column))
                    {
                        continue;
                    }
                    string parameterName = "Filter" + (index++);
                    object value = filter.Value;
                    if (value is bool || value is int || value is long)
                    {
                        where.Append(" AND " + column + " = @" + parameterName);
                        parameters.Add(new NpgsqlParameter(parameterName, value));
                    }
                    else if (value is DateRange)
                    {
                        DateRange range = (DateRange)value;
                        if (range.StartDate.HasValue)
                        {
                            where.Append(" AND " + column + " >= @" + parameterName + "S");
                            parameters.Add(new NpgsqlParameter(parameterName + "S", range.StartDate.Value.AddHours(-utcOffset)));
                        }
                        if (range.EndDate.HasValue)
                        {
                            where.Append(" AND " + column + " <= @" + parameterName + "E");
                            parameters.Add(new NpgsqlParameter(parameterName + "E", range.EndDate.Value.AddHours(-utcOffset)));
                        }
                    }
                    else
                    {
                        string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                        if (String.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        bool flag;
                        int number;
                        if (column.StartsWith("U.IS_") || column.StartsWith("P.IS_"))
                        {
                            if (text == "Y" || text == "N")
                            {
                                flag = (text == "Y");
                            }
                            else if (!Boolean.TryParse(text, out flag))
                            {
                                continue;
                            }
                            where.Append(" AND " + column + " = @" + parameterName);
                            parameters.Add(new NpgsqlParameter(parameterName, flag));
                        }
                        else if (column == "U.USER_ID" || column == "U.FAILED_PASSWORD_ATTEMPT_COUNT")
                        {
                            if (Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                            {
                                where.Append(" AND " + column + " = @" + parameterName);
                                parameters.Add(new NpgsqlParameter(parameterName, number));
                            }
                        }
                        else
                        {
                            where.Append(" AND CAST(" + column + " AS TEXT) ILIKE @" + parameterName);
                            parameters.Add(new NpgsqlParameter(parameterName, EscapeLike(text) + "%"));
                        }
                    }
                }
            }

            //The sort (by a known column only)
            string orderBy = "P.FIRST_NAME, P.LAST_NAME, U.USER_NAME";
            if (!String.IsNullOrWhiteSpace(sortExpression))
            {
                string[] parts = sortExpression.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string sortColumn;
                if (userColumns.TryGetValue(PropertyName(parts[0]), out sortColumn))
                {
                    bool descending = parts.Length > 1 && parts[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
                    orderBy = sortColumn + (descending ? " DESC NULLS LAST" : " ASC") + ", U.USER_ID";
                }
            }

            List<User> users;
            using (NpgsqlConnection connection = OpenConnection())
            {
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT COUNT(*)" + USER_FROM + where, connection))
                {
                    command.Parameters.AddRange(parameters.Select(p => p.Clone()).ToArray());
                    count = Convert.ToInt32(command.ExecuteScalar());
                }
                users = new List<User>();
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT U.*" + USER_FROM + where + " ORDER BY " + orderBy + " OFFSET @StartRow LIMIT @NumberOfRows", connection))
                {
                    command.Parameters.AddRange(parameters.Select(p => p.Clone()).ToArray());
                    command.Parameters.AddWithValue("StartRow", Math.Max(0, startRow));
                    command.Parameters.AddWithValue("NumberOfRows", Math.Max(0, numberOfRows));
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            users.Add(Map<User>(reader));
                        }
                    }
                }
            }
            FillProfiles(users);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return users;
        }

        /// <summary>The property name of a filter or sort key (Profile.FirstName -> FirstName)</summary>
        private static string PropertyName(string key)
        {
            if (String.IsNullOrEmpty(key))
            {
                return "";
            }
            int dot = key.LastIndexOf('.');
            return (dot >= 0) ? key.Substring(dot + 1) : key;
        }

        /// <summary>Escapes the wildcards of a LIKE pattern</summary>
        internal static string EscapeLike(string text)
        {
            return text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
        }

        /// <summary>
        /// Retrieves the members of a project (active or not), sorted by name
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <returns>The users with their profiles</returns>
        public List<User> RetrieveForProject(int projectId)
        {
            const string METHOD_NAME = "RetrieveForProject";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<User> users = Query<User>(
                "SELECT U.*" + USER_FROM + "INNER JOIN TST_PROJECT_USER PU ON U.USER_ID = PU.USER_ID WHERE PU.PROJECT_ID = @ProjectId ORDER BY P.FIRST_NAME, P.LAST_NAME, U.USER_NAME",
                new { ProjectId = projectId });
            FillProfiles(users);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return users;
        }

        /// <summary>
        /// Retrieves the active members of a project, sorted by name
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <returns>The users with their profiles</returns>
        public List<User> RetrieveActiveByProjectId(int projectId)
        {
            const string METHOD_NAME = "RetrieveActiveByProjectId";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<User> users = Query<User>(
                "SELECT U.*" + USER_FROM + "INNER JOIN TST_PROJECT_USER PU ON U.USER_ID = PU.USER_ID " +
                "WHERE PU.PROJECT_ID = @ProjectId AND U.IS_ACTIVE = TRUE AND U.IS_APPROVED = TRUE ORDER BY P.FIRST_NAME, P.LAST_NAME, U.USER_NAME",
                new { ProjectId = projectId });
            FillProfiles(users);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return users;
        }

        /// <summary>
        /// Fills in the profiles of users, with the number of unread messages
        /// </summary>
        internal void FillProfiles(List<User> users)
        {
            if (users.Count == 0)
            {
                return;
            }
            int[] userIds = users.Select(u => u.UserId).ToArray();
            Dictionary<int, UserProfile> profiles = Query<UserProfile>(
                "SELECT P.*, (SELECT COUNT(*) FROM TST_MESSAGE M WHERE M.RECIPIENT_USER_ID = P.USER_ID AND M.IS_READ = FALSE AND M.IS_DELETED = FALSE) AS UNREAD_MESSAGES " +
                "FROM TST_USER_PROFILE P WHERE P.USER_ID = ANY(@UserIds)", new { UserIds = userIds }).ToDictionary(p => p.UserId);
            foreach (User user in users)
            {
                UserProfile profile;
                if (profiles.TryGetValue(user.UserId, out profile))
                {
                    user.Profile = profile;
                }
                user.AcceptChanges();
            }
        }

        /// <summary>
        /// Saves the changes made to a user and (if filled in) the profile
        /// </summary>
        /// <param name="user">The user</param>
        /// <exception cref="ArtifactNotExistsException">The user no longer exists</exception>
        public void Update(User user)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(user.UserName))
            {
                throw new DataValidationException("The login of the user is required");
            }
            try
            {
                if (Update(user, "TST_USER", "USER_ID") == 0)
                {
                    throw new ArtifactNotExistsException("User " + user.UserId + " does not exist in the system");
                }
            }
            catch (PostgresException exception) when (exception.SqlState == "23505")
            {
                throw new DataValidationException("The login '" + user.UserName + "' is already in use", exception);
            }

            if (user.Profile != null)
            {
                UserProfile profile = user.Profile;
                profile.UserId = user.UserId;
                profile.LastUpdateDate = DateTime.UtcNow;
                if (Update(profile, "TST_USER_PROFILE", "USER_ID") == 0)
                {
                    Execute("INSERT INTO TST_USER_PROFILE (USER_ID, FIRST_NAME, LAST_NAME, MIDDLE_INITIAL, DEPARTMENT, IS_ADMIN, IS_EMAIL_ENABLED, LAST_OPENED_PROJECT_ID, LAST_UPDATE_DATE) " +
                        "VALUES (@UserId, @FirstName, @LastName, @MiddleInitial, @Department, @IsAdmin, @IsEmailEnabled, @LastOpenedProjectId, @LastUpdateDate)",
                        new
                        {
                            UserId = user.UserId,
                            FirstName = profile.FirstName ?? user.UserName,
                            LastName = profile.LastName ?? "",
                            MiddleInitial = profile.MiddleInitial,
                            Department = profile.Department,
                            IsAdmin = profile.IsAdmin,
                            IsEmailEnabled = profile.IsEmailEnabled,
                            LastOpenedProjectId = profile.LastOpenedProjectId,
                            LastUpdateDate = profile.LastUpdateDate
                        });
                    profile.AcceptChanges();
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>The columns that name a user without a foreign key: (table, column, reassigned to the system administrator, else cleared)</summary>
        private static readonly string[][] userColumnsOfArtifacts =
        {
            new[] { "TST_TASK", "CREATOR_ID", "Y" }, new[] { "TST_TASK", "OWNER_ID", "N" },
            new[] { "TST_INCIDENT", "OPENER_ID", "Y" }, new[] { "TST_INCIDENT", "OWNER_ID", "Y" },
            new[] { "TST_INCIDENT_RESOLUTION", "CREATOR_ID", "Y" },
            new[] { "TST_TEST_CASE", "OWNER_ID", "Y" }, new[] { "TST_TEST_CASE", "AUTHOR_ID", "Y" },
            new[] { "TST_TEST_SET", "OWNER_ID", "Y" }, new[] { "TST_TEST_SET", "CREATOR_ID", "Y" },
            new[] { "TST_REQUIREMENT", "AUTHOR_ID", "Y" }, new[] { "TST_RELEASE", "CREATOR_ID", "Y" },
            new[] { "TST_TEST_RUN", "TESTER_ID", "Y" },
            new[] { "TST_ATTACHMENT", "AUTHOR_ID", "Y" }, new[] { "TST_ATTACHMENT", "EDITOR_ID", "Y" }, new[] { "TST_ATTACHMENT_VERSION", "AUTHOR_ID", "Y" }
        };

        /// <summary>
        /// Deletes a user. The system administrator cannot be deleted. With deleteAllRelatedData, what the user made
        /// is handed over to the system administrator first (the artifacts he/she wrote, the history, links and
        /// comments), the tasks he/she owned lose their owner and his/her pending test runs are deleted; what only
        /// makes sense with the user (memberships, contacts, subscriptions, messages, saved filters) goes with the
        /// user. Without it, a user that anything still refers to is not deleted.
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="deleteAllRelatedData">Hand over what the user made first</param>
        /// <returns>True if the user was deleted</returns>
        public bool DeleteUser(int userId, bool deleteAllRelatedData)
        {
            const string METHOD_NAME = "DeleteUser";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            int administratorId = ProjectManager.SYSTEM_ADMINISTRATOR_USER_ID;
            if (userId == administratorId)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return false;
            }

            bool deleted;
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    if (deleteAllRelatedData)
                    {
                        //The columns that name the user: those of the artifacts (if the schema has them) and every foreign key that does not cascade
                        List<string[]> columns = new List<string[]>();
                        using (NpgsqlCommand command = new NpgsqlCommand(
                            "SELECT UPPER(TABLE_NAME), UPPER(COLUMN_NAME) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = CURRENT_SCHEMA()", connection, transaction))
                        using (NpgsqlDataReader reader = command.ExecuteReader())
                        {
                            HashSet<string> existing = new HashSet<string>();
                            while (reader.Read())
                            {
                                existing.Add(reader.GetString(0) + "." + reader.GetString(1));
                            }
                            columns.AddRange(userColumnsOfArtifacts.Where(c => existing.Contains(c[0] + "." + c[1])));
                        }
                        using (NpgsqlCommand command = new NpgsqlCommand(
                            "SELECT UPPER(CL.RELNAME), UPPER(A.ATTNAME) FROM PG_CONSTRAINT C INNER JOIN PG_CLASS CL ON C.CONRELID = CL.OID INNER JOIN PG_CLASS RCL ON C.CONFRELID = RCL.OID " +
                            "INNER JOIN PG_ATTRIBUTE A ON A.ATTRELID = C.CONRELID AND A.ATTNUM = C.CONKEY[1] " +
                            "WHERE C.CONTYPE = 'f' AND RCL.RELNAME = 'tst_user' AND C.CONFDELTYPE NOT IN ('c', 'n') AND CL.RELNAME <> 'tst_user'", connection, transaction))
                        using (NpgsqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string table = reader.GetString(0);
                                string column = reader.GetString(1);
                                if (!columns.Any(c => c[0] == table && c[1] == column))
                                {
                                    columns.Add(new[] { table, column, "Y" });
                                }
                            }
                        }

                        ExecuteIn(connection, transaction, "DELETE FROM TST_TEST_RUNS_PENDING WHERE TESTER_ID = @UserId", userId, administratorId);
                        foreach (string[] column in columns)
                        {
                            ExecuteIn(connection, transaction, "UPDATE " + column[0] + " SET " + column[1] + " = " + ((column[2] == "Y") ? "@AdministratorId" : "NULL") +
                                " WHERE " + column[1] + " = @UserId", userId, administratorId);
                        }
                    }
                    deleted = ExecuteIn(connection, transaction, "DELETE FROM TST_USER WHERE USER_ID = @UserId", userId, administratorId) > 0;
                    transaction.Commit();
                }
                catch (PostgresException exception) when (exception.SqlState == "23503")
                {
                    //Still referred to: the user cannot be deleted
                    Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, "User " + userId + " could not be deleted: " + exception.MessageText);
                    transaction.Rollback();
                    deleted = false;
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return deleted;
        }

        private static int ExecuteIn(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, int userId, int administratorId)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                command.Parameters.AddWithValue("UserId", userId);
                command.Parameters.AddWithValue("AdministratorId", administratorId);
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The number of users active in the last minutes
        /// </summary>
        /// <param name="minutes">The minutes</param>
        /// <returns>The number of users</returns>
        public int GetNumberOfUsersOnline(int minutes)
        {
            const string METHOD_NAME = "GetNumberOfUsersOnline";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            int count = (int)Scalar<long>("SELECT COUNT(*) FROM TST_USER WHERE IS_ACTIVE = TRUE AND LAST_ACTIVITY_DATE >= @Since",
                new { Since = DateTime.UtcNow.AddMinutes(-minutes) });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return count;
        }

        /// <summary>
        /// Adds a user to the contacts of another (nothing happens if already there)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="contactUserId">The new contact</param>
        public void UserContact_Add(int userId, int contactUserId)
        {
            const string METHOD_NAME = "UserContact_Add";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (userId != contactUserId)
            {
                Execute("INSERT INTO TST_USER_CONTACT (USER_ID, CONTACT_USER_ID, CREATION_DATE) VALUES (@UserId, @ContactUserId, @CreationDate) ON CONFLICT DO NOTHING",
                    new { UserId = userId, ContactUserId = contactUserId, CreationDate = DateTime.UtcNow });
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Removes a user from the contacts of another
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="contactUserId">The contact</param>
        public void UserContact_Remove(int userId, int contactUserId)
        {
            const string METHOD_NAME = "UserContact_Remove";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Execute("DELETE FROM TST_USER_CONTACT WHERE USER_ID = @UserId AND CONTACT_USER_ID = @ContactUserId", new { UserId = userId, ContactUserId = contactUserId });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the contacts of a user (the active ones), sorted by name
        /// </summary>
        /// <param name="userId">The user</param>
        /// <returns>The contacts with their profiles</returns>
        public List<User> UserContact_Retrieve(int userId)
        {
            const string METHOD_NAME = "UserContact_Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<User> users = Query<User>(
                "SELECT U.*" + USER_FROM + "INNER JOIN TST_USER_CONTACT C ON U.USER_ID = C.CONTACT_USER_ID " +
                "WHERE C.USER_ID = @UserId AND U.IS_ACTIVE = TRUE ORDER BY P.FIRST_NAME, P.LAST_NAME, U.USER_NAME",
                new { UserId = userId });
            FillProfiles(users);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return users;
        }

        #region User Settings

        /// <summary>The id of a named settings collection (made on first use)</summary>
        private static int SettingsCollectionId(string collectionName)
        {
            return Scalar<int>(
                "INSERT INTO TST_USER_COLLECTION (NAME) VALUES (@Name) ON CONFLICT (NAME) DO NOTHING; " +
                "SELECT USER_COLLECTION_ID FROM TST_USER_COLLECTION WHERE NAME = @Name", new { Name = collectionName });
        }

        /// <summary>
        /// Retrieves a settings collection of a user: table UserCollection with EntryKey, EntryValue, EntryTypeCode
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="collectionName">The name of the collection</param>
        public System.Data.DataSet RetrieveSettings(int userId, string collectionName)
        {
            System.Data.DataSet dataSet = new System.Data.DataSet();
            System.Data.DataTable table = dataSet.Tables.Add("UserCollection");
            table.Columns.Add("EntryKey", typeof(string));
            table.Columns.Add("EntryValue", typeof(string));
            table.Columns.Add("EntryTypeCode", typeof(TypeCode));
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(
                "SELECT UCE.ENTRY_KEY, UCE.ENTRY_VALUE, UCE.ENTRY_TYPE_CODE FROM TST_USER_COLLECTION_ENTRY UCE " +
                "INNER JOIN TST_USER_COLLECTION UCL ON UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                "WHERE UCE.USER_ID = @UserId AND UCL.NAME = @Name ORDER BY UCE.ENTRY_KEY", connection))
            {
                command.Parameters.AddWithValue("UserId", userId);
                command.Parameters.AddWithValue("Name", collectionName);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        table.Rows.Add(reader.GetString(0), reader.IsDBNull(1) ? "" : reader.GetString(1), (TypeCode)reader.GetInt32(2));
                    }
                }
            }
            return dataSet;
        }

        /// <summary>Adds an entry to a settings collection of a user</summary>
        public void InsertSetting(int userId, string collectionName, string entryKey, string entryValue, TypeCode typeCode)
        {
            Execute("INSERT INTO TST_USER_COLLECTION_ENTRY (USER_ID, USER_COLLECTION_ID, ENTRY_KEY, ENTRY_VALUE, ENTRY_TYPE_CODE) " +
                "VALUES (@UserId, @CollectionId, @EntryKey, @EntryValue, @TypeCode)",
                new { UserId = userId, CollectionId = SettingsCollectionId(collectionName), EntryKey = entryKey, EntryValue = entryValue, TypeCode = (int)typeCode });
        }

        /// <summary>Changes an entry of a settings collection of a user</summary>
        public void UpdateSetting(int userId, string collectionName, string entryKey, string entryValue, TypeCode typeCode)
        {
            Execute("UPDATE TST_USER_COLLECTION_ENTRY SET ENTRY_VALUE = @EntryValue, ENTRY_TYPE_CODE = @TypeCode " +
                "WHERE USER_ID = @UserId AND USER_COLLECTION_ID = @CollectionId AND ENTRY_KEY = @EntryKey",
                new { UserId = userId, CollectionId = SettingsCollectionId(collectionName), EntryKey = entryKey, EntryValue = entryValue, TypeCode = (int)typeCode });
        }

        /// <summary>Removes an entry from a settings collection of a user</summary>
        public void DeleteSetting(int userId, string collectionName, string entryKey)
        {
            Execute("DELETE FROM TST_USER_COLLECTION_ENTRY WHERE USER_ID = @UserId AND USER_COLLECTION_ID = @CollectionId AND ENTRY_KEY = @EntryKey",
                new { UserId = userId, CollectionId = SettingsCollectionId(collectionName), EntryKey = entryKey });
        }

        #endregion
    }
}
