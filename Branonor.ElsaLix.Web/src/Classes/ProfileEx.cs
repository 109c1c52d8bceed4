/*
 * Holds one user's profile, looked up by login, and loads it on first use of any property except
 * UserName. Load fills the private fields from the user record returned by UserManager, plus the
 * last opened program id from one entry of a user settings collection read with a direct query.
 * Save calls Load, then writes the fields back through UserManager.Update and replaces that one
 * settings entry inside a transaction. Setters call Load before assigning, so a value set early is
 * not overwritten by a later first read.
 */
using System;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// The profile of a user: the person's details and what they last opened. The details are kept in the
    /// user's profile (TST_USER_PROFILE, read and saved through the UserManager); the last opened program
    /// (project group) in the user's settings (collection <see cref="COLLECTION_NAME"/> of TST_USER_COLLECTION_ENTRY).
    /// </summary>
    /// <remarks>
    /// The values are read from the database on first use; <see cref="Save"/> writes them back.
    /// </remarks>
    public class ProfileEx
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.ProfileEx::";

        /// <summary>The user settings collection that holds the profile values that have no column</summary>
        public const string COLLECTION_NAME = "UserProfile.Profile";

        /// <summary>The key of the last opened program (project group) in the collection</summary>
        private const string KEY_LAST_OPENED_PROJECT_GROUP_ID = "LastOpenedProjectGroupId";

        private readonly string userName;
        /// <summary>
        /// Guards the single read per instance; it is set before the read starts, so a read that
        /// throws is not repeated by later property access.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Stays 0 when the login is empty or unknown; Save relies on this to refuse writing.
        /// </summary>
        private int userId = 0;
        private string firstName;
        private string lastName;
        private string middleInitial;
        private string department;
        private bool isAdmin = false;
        /// <summary>
        /// Defaults to true and keeps that value when there is no user or the user has no profile
        /// row.
        /// </summary>
        private bool isEmailEnabled = true;
        /// <summary>
        /// Null when never recorded.
        /// </summary>
        private int? lastOpenedProjectId;
        /// <summary>
        /// Null when the settings entry is absent or not a parseable number.
        /// </summary>
        private int? lastOpenedProjectGroupId;

        /// <summary>
        /// The profile of a user
        /// </summary>
        /// <param name="userName">The login of the user</param>
        public ProfileEx(string userName)
        {
            this.userName = userName;
        }

        #region Properties

        /// <summary>The login of the user</summary>
        public string UserName
        {
            get
            {
                return this.userName;
            }
        }

        /// <summary>The id of the user (0 when there is no such user)</summary>
        public int UserId
        {
            get
            {
                Load();
                return this.userId;
            }
        }

        /// <summary>The first name</summary>
        public string FirstName
        {
            get
            {
                Load();
                return this.firstName;
            }
            set
            {
                // Loading before assigning matters: without it, the first later read would run
                // Load and replace this value with the stored one.
                Load();
                this.firstName = value;
            }
        }

        /// <summary>The last name</summary>
        public string LastName
        {
            get
            {
                Load();
                return this.lastName;
            }
            set
            {
                Load();
                this.lastName = value;
            }
        }

        /// <summary>The middle initial</summary>
        public string MiddleInitial
        {
            get
            {
                Load();
                return this.middleInitial;
            }
            set
            {
                Load();
                this.middleInitial = value;
            }
        }

        /// <summary>The department</summary>
        public string Department
        {
            get
            {
                Load();
                return this.department;
            }
            set
            {
                Load();
                this.department = value;
            }
        }

        /// <summary>Whether the user is a system administrator</summary>
        public bool IsAdmin
        {
            get
            {
                Load();
                return this.isAdmin;
            }
            set
            {
                Load();
                this.isAdmin = value;
            }
        }

        /// <summary>Whether the user receives notification e-mails</summary>
        public bool IsEmailEnabled
        {
            get
            {
                Load();
                return this.isEmailEnabled;
            }
            set
            {
                Load();
                this.isEmailEnabled = value;
            }
        }

        /// <summary>The project the user last opened</summary>
        public int? LastOpenedProjectId
        {
            get
            {
                Load();
                return this.lastOpenedProjectId;
            }
            set
            {
                Load();
                this.lastOpenedProjectId = value;
            }
        }

        /// <summary>The program (project group) the user last opened</summary>
        public int? LastOpenedProjectGroupId
        {
            get
            {
                Load();
                return this.lastOpenedProjectGroupId;
            }
            set
            {
                Load();
                this.lastOpenedProjectGroupId = value;
            }
        }

        /// <summary>The full name: first name, middle initial, last name</summary>
        public string FullName
        {
            get
            {
                Load();
                // Joins the parts with single spaces and trims the ends. For example, first "Ann",
                // middle "", last "Lee" gives "Ann Lee"; first null, last "Lee" gives null + "
                // Lee" = " Lee", trimmed to "Lee". The result is null only when the first name is
                // null and both other parts are empty.
                string fullName = this.firstName;
                if (!String.IsNullOrEmpty(this.middleInitial))
                {
                    fullName += " " + this.middleInitial;
                }
                if (!String.IsNullOrEmpty(this.lastName))
                {
                    fullName += " " + this.lastName;
                }
                return (fullName == null) ? null : fullName.Trim();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the profile of the user from the database (once)
        /// </summary>
        private void Load()
        {
            const string METHOD_NAME = CLASS_NAME + "Load";
            if (this.loaded)
            {
                return;
            }
            // Set before the checks below, so an empty login or an unknown user also counts as
            // loaded and is not looked up again.
            this.loaded = true;
            // With no login nothing is queried and every field keeps its default, including userId
            // 0.
            if (String.IsNullOrEmpty(this.userName))
            {
                return;
            }

            try
            {
                User user;
                try
                {
                    // The missing-user case is caught here, inside the outer try, so it returns an
                    // empty profile without being logged as an error; any other failure reaches
                    // the outer catch.
                    user = new UserManager().GetUserByLogin(this.userName);
                }
                catch (ArtifactNotExistsException)
                {
                    //No such user: an empty profile
                    return;
                }
                this.userId = user.UserId;
                // A user without a profile row still gets userId set, which lets Save create the
                // row later.
                if (user.Profile != null)
                {
                    this.firstName = user.Profile.FirstName;
                    this.lastName = user.Profile.LastName;
                    this.middleInitial = user.Profile.MiddleInitial;
                    this.department = user.Profile.Department;
                    this.isAdmin = user.Profile.IsAdmin;
                    this.isEmailEnabled = user.Profile.IsEmailEnabled;
                    this.lastOpenedProjectId = user.Profile.LastOpenedProjectId;
                }

                // The last opened program is not part of the profile row; it is read from the
                // user's settings collection, matched by collection name and entry key.
                using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
                {
                    connection.Open();
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "SELECT UCE.ENTRY_VALUE FROM TST_USER_COLLECTION_ENTRY UCE INNER JOIN TST_USER_COLLECTION UCL ON UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                        "WHERE UCE.USER_ID = @userId AND UCL.NAME = @collectionName AND UCE.ENTRY_KEY = @entryKey", connection))
                    {
                        command.Parameters.AddWithValue("userId", this.userId);
                        command.Parameters.AddWithValue("collectionName", COLLECTION_NAME);
                        command.Parameters.AddWithValue("entryKey", KEY_LAST_OPENED_PROJECT_GROUP_ID);
                        // ExecuteScalar returns null when no row matches. Only a string that
                        // parses as an int is taken: "12" gives 12, while null, DBNull or "abc"
                        // leave the field null.
                        object value = command.ExecuteScalar();
                        int projectGroupId;
                        if (value is string && Int32.TryParse((string)value, out projectGroupId))
                        {
                            this.lastOpenedProjectGroupId = projectGroupId;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Logs and rethrows the same exception, so callers still see the failure.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw;
            }
        }

        /// <summary>
        /// Writes the profile back to the database
        /// </summary>
        /// <exception cref="InvalidOperationException">There is no user with this login</exception>
        public void Save()
        {
            const string METHOD_NAME = CLASS_NAME + "Save";
            // Loading first means fields the caller never touched are written back with their
            // stored values rather than the defaults.
            Load();
            // userId is 0 for an empty or unknown login, so there is no row to update.
            if (this.userId == 0)
            {
                throw new InvalidOperationException("There is no user with the login '" + this.userName + "'.");
            }

            try
            {
                //The person's details
                UserManager userManager = new UserManager();
                // The user is fetched again by id, and only the profile fields held here are
                // copied onto it before the update.
                User user = userManager.GetUserById(this.userId);
                if (user.Profile == null)
                {
                    // A user without a profile gets a new one linked by user id, so the update
                    // below creates it.
                    user.Profile = new UserProfile();
                    user.Profile.UserId = this.userId;
                }
                // First and last names are stored as "" when unset, while an empty middle initial
                // or department is stored as null.
                user.Profile.FirstName = this.firstName ?? "";
                user.Profile.LastName = this.lastName ?? "";
                user.Profile.MiddleInitial = String.IsNullOrEmpty(this.middleInitial) ? null : this.middleInitial;
                user.Profile.Department = String.IsNullOrEmpty(this.department) ? null : this.department;
                user.Profile.IsAdmin = this.isAdmin;
                user.Profile.IsEmailEnabled = this.isEmailEnabled;
                user.Profile.LastOpenedProjectId = this.lastOpenedProjectId;
                // This update runs before the settings transaction opens and is not part of it; a
                // failure below leaves the profile change in place.
                userManager.Update(user);

                //The last opened program, in the user's settings
                using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
                {
                    connection.Open();
                    using (NpgsqlTransaction transaction = connection.BeginTransaction())
                    {
                        // The first statement adds the collection name if absent (a conflict on
                        // NAME leaves the existing row), so the sub-select in the DELETE and the
                        // INSERT … SELECT below find exactly that row; the DELETE then clears the
                        // old entry, leaving at most one after the insert.
                        using (NpgsqlCommand command = new NpgsqlCommand(
                            "INSERT INTO TST_USER_COLLECTION (NAME) VALUES (@collectionName) ON CONFLICT (NAME) DO NOTHING; " +
                            "DELETE FROM TST_USER_COLLECTION_ENTRY WHERE USER_ID = @userId AND ENTRY_KEY = @entryKey " +
                            "AND USER_COLLECTION_ID = (SELECT USER_COLLECTION_ID FROM TST_USER_COLLECTION WHERE NAME = @collectionName)",
                            connection, transaction))
                        {
                            command.Parameters.AddWithValue("userId", this.userId);
                            command.Parameters.AddWithValue("collectionName", COLLECTION_NAME);
                            command.Parameters.AddWithValue("entryKey", KEY_LAST_OPENED_PROJECT_GROUP_ID);
                            command.ExecuteNonQuery();
                        }
                        // When the value is null the entry is only deleted, so the next Load reads
                        // the program id as null.
                        if (this.lastOpenedProjectGroupId.HasValue)
                        {
                            // INSERT … SELECT looks up the collection id by name; the statement
                            // above ensures that row exists, so one entry is inserted.
                            using (NpgsqlCommand command = new NpgsqlCommand(
                                "INSERT INTO TST_USER_COLLECTION_ENTRY (USER_ID, USER_COLLECTION_ID, ENTRY_KEY, ENTRY_VALUE, ENTRY_TYPE_CODE) " +
                                "SELECT @userId, USER_COLLECTION_ID, @entryKey, @entryValue, @typeCode FROM TST_USER_COLLECTION WHERE NAME = @collectionName",
                                connection, transaction))
                            {
                                command.Parameters.AddWithValue("userId", this.userId);
                                command.Parameters.AddWithValue("collectionName", COLLECTION_NAME);
                                command.Parameters.AddWithValue("entryKey", KEY_LAST_OPENED_PROJECT_GROUP_ID);
                                // Written with the invariant culture, e.g. 1234 becomes "1234"
                                // with no group separators.
                                command.Parameters.AddWithValue("entryValue", this.lastOpenedProjectGroupId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                // Records the type code of the value alongside the text.
                                command.Parameters.AddWithValue("typeCode", (int)TypeCode.Int32);
                                command.ExecuteNonQuery();
                            }
                        }
                        // Commits the delete and the insert together; if an exception leaves the
                        // using block before this line, neither takes effect.
                        transaction.Commit();
                    }
                }
            }
            catch (Exception exception)
            {
                // Logs and rethrows, leaving the error handling to the caller.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw;
            }
        }

        #endregion
    }
}
