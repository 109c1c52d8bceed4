/*
 * Implements ASP.NET membership over the TST_USER table, and TST_USER_PROFILE on account creation,
 * mostly through ManagerBase's parameterised SQL helpers; account creation alone opens its own
 * Npgsql transaction. Initialize must run first: it fills the private settings fields that the
 * overridden properties expose and that the password, lock-out and paging code reads.
 * ChangePassword and ChangePasswordQuestionAndAnswer check the current password through
 * ValidateUser, so their wrong passwords also count towards lock-out and their right ones record a
 * login. RecordFailure, ExpireLockout, ResetPassword and UnlockUser share the
 * FAILED_PASSWORD_ATTEMPT_COUNT, IS_LOCKED and LAST_LOCKOUT_DATE columns. Dates are written as UTC
 * and converted to local time only when MembershipUser objects are built.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The ASP.NET membership provider of the application: the accounts of TST_USER. Passwords (and password
    /// answers) are kept hashed as the first commit's User class hashed them (MD5 of the UTF-8 bytes, upper-case
    /// hex); accounts with an LDAP DN are checked against the LDAP server. The ProviderUserKey of a user is its
    /// USER_ID (an int). An account is locked after maxInvalidPasswordAttempts wrong passwords in a row
    /// (configuration attribute, default 5) and unlocked by an administrator (or, if passwordAttemptWindow is set,
    /// by itself after that many minutes).
    /// </summary>
    public class SpiraMembershipProvider : MembershipProvider
    {
        /// <summary>
        /// Prefix of the method names passed to Logger, so each log entry names this class and the
        /// method.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.SpiraMembershipProvider::";

        /// <summary>
        /// These defaults match the ones Initialize passes to the Read helpers, so the properties
        /// give the same values before Initialize runs as after it runs with an empty
        /// configuration.
        /// </summary>
        private string applicationName = "/";
        private bool enablePasswordReset = true;
        private bool requiresQuestionAndAnswer = false;
        private bool requiresUniqueEmail = false;
        private int maxInvalidPasswordAttempts = 5;
        private int passwordAttemptWindow = 0;
        private int minRequiredPasswordLength = 6;
        private int minRequiredNonAlphanumericCharacters = 0;
        private string passwordStrengthRegularExpression = "";

        /// <summary>The name of the provider when none is configured</summary>
        public const string DEFAULT_NAME = "SpiraMembershipProvider";

        #region Configuration

        /// <summary>
        /// Reads the provider's attributes from the configuration
        /// </summary>
        public override void Initialize(string name, NameValueCollection config)
        {
            // A null configuration is treated like an empty one, so every setting falls back to
            // its default.
            if (config == null)
            {
                config = new NameValueCollection();
            }
            if (String.IsNullOrEmpty(name))
            {
                name = DEFAULT_NAME;
            }
            // The description is filled in before base.Initialize, because the base provider takes
            // its Description from this collection.
            if (String.IsNullOrEmpty(config["description"]))
            {
                config.Remove("description");
                config.Add("description", "The membership provider of the application's users");
            }
            base.Initialize(name, config);

            // Each setting falls back to its default when the attribute is missing, empty or
            // cannot be parsed; a parsed number is kept as it is, negatives included.
            applicationName = ReadString(config, "applicationName", "/");
            enablePasswordReset = ReadBool(config, "enablePasswordReset", true);
            requiresQuestionAndAnswer = ReadBool(config, "requiresQuestionAndAnswer", false);
            requiresUniqueEmail = ReadBool(config, "requiresUniqueEmail", false);
            maxInvalidPasswordAttempts = ReadInt(config, "maxInvalidPasswordAttempts", 5);
            passwordAttemptWindow = ReadInt(config, "passwordAttemptWindow", 0);
            minRequiredPasswordLength = ReadInt(config, "minRequiredPasswordLength", 6);
            minRequiredNonAlphanumericCharacters = ReadInt(config, "minRequiredNonalphanumericCharacters", 0);
            passwordStrengthRegularExpression = ReadString(config, "passwordStrengthRegularExpression", "");
        }

        private static string ReadString(NameValueCollection config, string key, string defaultValue)
        {
            // An empty attribute counts as missing, so applicationName="" gives "/".
            string value = config[key];
            return String.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private static bool ReadBool(NameValueCollection config, string key, bool defaultValue)
        {
            bool value;
            // Boolean.TryParse accepts "true"/"false" in any case; anything else, such as "yes" or
            // "1", gives the default.
            return Boolean.TryParse(config[key], out value) ? value : defaultValue;
        }

        private static int ReadInt(NameValueCollection config, string key, int defaultValue)
        {
            int value;
            // Parsed with the invariant culture so "5" reads the same on every server; "five" or
            // "5.0" gives the default.
            return Int32.TryParse(config[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public override string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        /// <summary>Passwords are hashed, so they cannot be retrieved</summary>
        public override bool EnablePasswordRetrieval
        {
            // Always false, since only a hash of each password is stored.
            get { return false; }
        }

        public override bool EnablePasswordReset
        {
            get { return enablePasswordReset; }
        }

        public override bool RequiresQuestionAndAnswer
        {
            get { return requiresQuestionAndAnswer; }
        }

        public override bool RequiresUniqueEmail
        {
            get { return requiresUniqueEmail; }
        }

        public override int MaxInvalidPasswordAttempts
        {
            get { return maxInvalidPasswordAttempts; }
        }

        public override int PasswordAttemptWindow
        {
            get { return passwordAttemptWindow; }
        }

        public override MembershipPasswordFormat PasswordFormat
        {
            // Always Hashed; the value is tied to HashPassword and to the stored column, not to
            // any configuration attribute.
            get { return MembershipPasswordFormat.Hashed; }
        }

        public override int MinRequiredPasswordLength
        {
            get { return minRequiredPasswordLength; }
        }

        public override int MinRequiredNonAlphanumericCharacters
        {
            get { return minRequiredNonAlphanumericCharacters; }
        }

        public override string PasswordStrengthRegularExpression
        {
            get { return passwordStrengthRegularExpression; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The hash of a password as it is stored: MD5 of the UTF-8 bytes, upper-case hex
        /// </summary>
        /// <param name="password">The password</param>
        /// <returns>The hash</returns>
        public static string HashPassword(string password)
        {
            // MD5 gives 16 bytes, so the result is always 32 hex characters.
            using (MD5 md5 = MD5.Create())
            {
                // A null password is hashed as the empty string, so null and "" give the same
                // hash.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(password ?? ""));
                StringBuilder hex = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    // "X2" writes each byte as two upper-case hex digits, zero-padded, so byte 10
                    // becomes "0A".
                    hex.Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }
                return hex.ToString();
            }
        }

        private static User FindUser(string userName)
        {
            // The login is matched case-insensitively, so "Admin" finds the row stored as "admin";
            // a null login becomes "" and matches only an empty USER_NAME. QueryFirst is expected
            // to give null when nothing matches, as the callers' null checks assume.
            return ManagerBase.QueryFirst<User>("SELECT * FROM TST_USER WHERE LOWER(USER_NAME) = LOWER(@UserName)", new { UserName = userName ?? "" });
        }

        private static User FindUser(int userId)
        {
            return ManagerBase.QueryFirst<User>("SELECT * FROM TST_USER WHERE USER_ID = @UserId", new { UserId = userId });
        }

        private static DateTime OrMin(DateTime? date)
        {
            // MembershipUser needs a DateTime, so a missing date becomes DateTime.MinValue; a
            // stored value is treated as UTC (the way this class writes it) and converted to the
            // server's local time, so 12:00 UTC shows as 13:00 on a UTC+1 server.
            return date.HasValue ? DateTime.SpecifyKind(date.Value, DateTimeKind.Utc).ToLocalTime() : DateTime.MinValue;
        }

        /// <summary>
        /// The membership user of an account; ProviderUserKey is the USER_ID
        /// </summary>
        private MembershipUser ToMembershipUser(User user)
        {
            if (user == null)
            {
                return null;
            }
            // The password is always passed as null, and the comment argument too; IsApproved is
            // reported as IS_APPROVED and IS_ACTIVE together, so a deactivated account reads as
            // not approved.
            return new MembershipUser(Name, user.UserName, user.UserId, user.EmailAddress, user.PasswordQuestion, null,
                user.IsApproved && user.IsActive, user.IsLocked, OrMin(user.CreationDate), OrMin(user.LastLoginDate), OrMin(user.LastActivityDate),
                OrMin(user.LastPasswordChangedDate), OrMin(user.LastLockoutDate));
        }

        private MembershipUserCollection ToCollection(IEnumerable<User> users)
        {
            MembershipUserCollection collection = new MembershipUserCollection();
            foreach (User user in users)
            {
                collection.Add(ToMembershipUser(user));
            }
            return collection;
        }

        /// <summary>
        /// Is a password as strong as the configuration asks
        /// </summary>
        private bool IsStrongEnough(string password)
        {
            // Checks run cheapest first: an empty password or one shorter than
            // MinRequiredPasswordLength fails at once, e.g. "abc12" with the default minimum of 6.
            if (String.IsNullOrEmpty(password) || password.Length < MinRequiredPasswordLength)
            {
                return false;
            }
            // Counts every character that is neither letter nor digit, so "abc!de_1" has two; with
            // MinRequiredNonAlphanumericCharacters at 0 this test never fails.
            if (password.Count(c => !Char.IsLetterOrDigit(c)) < MinRequiredNonAlphanumericCharacters)
            {
                return false;
            }
            // The regular expression is only applied when one is configured, and it must match
            // somewhere in the password, as Regex.IsMatch does not anchor by itself.
            if (!String.IsNullOrEmpty(PasswordStrengthRegularExpression) && !System.Text.RegularExpressions.Regex.IsMatch(password, PasswordStrengthRegularExpression))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks a password against an account (the hash, or the LDAP server for LDAP accounts)
        /// </summary>
        private static bool CheckPassword(User user, string password)
        {
            // An account with an LDAP DN is checked only by the LDAP server; its stored hash, if
            // any, is not looked at. A client with freshly loaded settings is made for each check.
            if (!String.IsNullOrEmpty(user.LdapDn))
            {
                LdapClient ldapClient = new LdapClient();
                ldapClient.LoadSettings();
                return ldapClient.Authenticate(user.LdapDn, password);
            }
            // An account with no stored hash can never log in by password; the comparison ignores
            // case, so a hash stored in lower-case hex still matches.
            return !String.IsNullOrEmpty(user.Password) && String.Equals(user.Password, HashPassword(password), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unlocks an account whose lock-out window has passed (when a window is configured)
        /// </summary>
        private void ExpireLockout(User user)
        {
            // Unlocks only when a window is set, the account is locked and the lock time is known;
            // e.g. with a window of 30 minutes, an account locked at 10:00 UTC is unlocked by the
            // first check after 10:30 UTC. With a window of 0 only UnlockUser clears a lock.
            if (user.IsLocked && PasswordAttemptWindow > 0 && user.LastLockoutDate.HasValue && user.LastLockoutDate.Value.AddMinutes(PasswordAttemptWindow) < DateTime.UtcNow)
            {
                ManagerBase.Execute("UPDATE TST_USER SET IS_LOCKED = FALSE, FAILED_PASSWORD_ATTEMPT_COUNT = 0 WHERE USER_ID = @UserId", new { UserId = user.UserId });
                // The in-memory user is updated too, so the caller's IsLocked test right after
                // this call sees the unlock.
                user.IsLocked = false;
                user.FailedPasswordAttemptCount = 0;
            }
        }

        /// <summary>
        /// Counts a wrong password; locks the account when there were too many
        /// </summary>
        private void RecordFailure(User user)
        {
            // The count is incremented and read back in one statement, so two wrong passwords sent
            // at once each see their own new value rather than the same old one.
            int attempts = ManagerBase.Scalar<int>(
                "UPDATE TST_USER SET FAILED_PASSWORD_ATTEMPT_COUNT = FAILED_PASSWORD_ATTEMPT_COUNT + 1 WHERE USER_ID = @UserId RETURNING FAILED_PASSWORD_ATTEMPT_COUNT",
                new { UserId = user.UserId });
            // With the default of 5, the fifth wrong password in a row (count going from 4 to 5)
            // locks the account; a value of 0 or less turns lock-out off.
            if (MaxInvalidPasswordAttempts > 0 && attempts >= MaxInvalidPasswordAttempts)
            {
                // The lock time is written in UTC, which is what ExpireLockout compares against
                // DateTime.UtcNow.
                ManagerBase.Execute("UPDATE TST_USER SET IS_LOCKED = TRUE, LAST_LOCKOUT_DATE = @Now WHERE USER_ID = @UserId", new { UserId = user.UserId, Now = DateTime.UtcNow });
                Logger.LogWarningEvent(CLASS_NAME + "ValidateUser", "The account '" + user.UserName + "' has been locked after " + attempts + " wrong passwords");
            }
        }

        #endregion

        #region Authentication and passwords

        /// <summary>
        /// Checks a login and password. Only an active, approved, not locked account can log in. A wrong
        /// password counts towards the lock-out; a right one resets the count.
        /// </summary>
        /// <param name="username">The login</param>
        /// <param name="password">The password</param>
        /// <returns>True if the user may log in</returns>
        public override bool ValidateUser(string username, string password)
        {
            const string METHOD_NAME = "ValidateUser";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            User user = FindUser(username);
            // Missing, deactivated and unapproved accounts are refused before the password is
            // checked, so they never add to the failure count.
            if (user == null || !user.IsActive || !user.IsApproved)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return false;
            }
            // An expired lock is cleared first, so the account may log in again; while it stays
            // locked the password is not checked and nothing is counted.
            ExpireLockout(user);
            if (user.IsLocked)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return false;
            }

            bool valid = CheckPassword(user, password);
            if (valid)
            {
                // A right password resets the failure count and records both the login and
                // activity time with the same UTC instant.
                ManagerBase.Execute("UPDATE TST_USER SET FAILED_PASSWORD_ATTEMPT_COUNT = 0, LAST_LOGIN_DATE = @Now, LAST_ACTIVITY_DATE = @Now WHERE USER_ID = @UserId",
                    new { UserId = user.UserId, Now = DateTime.UtcNow });

                //The log-in page offers registration only once someone has logged in
                ConfigurationSettings settings = ConfigurationSettings.Default;
                // The flag is only saved once, on the first successful login; later logins find it
                // set and skip the save.
                if (!settings.Membership_SomeoneHasLoggedInOnce)
                {
                    settings.Membership_SomeoneHasLoggedInOnce = true;
                    settings.Save();
                }
            }
            else
            {
                // RecordFailure may lock the account, in which case later calls return false at
                // the IsLocked test even with the right password.
                RecordFailure(user);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return valid;
        }

        /// <summary>
        /// Changes a password, the old one being checked first
        /// </summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            const string METHOD_NAME = "ChangePassword";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // ValidateUser also records a login on success, and a wrong old password counts
            // towards lock-out like any failed login.
            if (!ValidateUser(username, oldPassword))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return false;
            }
            // The strength and event checks run only after the old password has been accepted, and
            // raise exceptions rather than return false.
            if (!IsStrongEnough(newPassword))
            {
                throw new ArgumentException("The new password is not strong enough (at least " + MinRequiredPasswordLength + " characters)", "newPassword");
            }
            ValidatePasswordEventArgs args = new ValidatePasswordEventArgs(username, newPassword, false);
            // Lets handlers of the ValidatingPassword event veto the new password; their own
            // exception is thrown when they supplied one.
            OnValidatingPassword(args);
            if (args.Cancel)
            {
                throw args.FailureInformation ?? new MembershipPasswordException("The new password was refused");
            }

            // The LDAP_DN IS NULL condition leaves LDAP accounts unchanged, so for them the method
            // returns false even though the old password was accepted.
            int count = ManagerBase.Execute("UPDATE TST_USER SET PASSWORD = @Password, LAST_PASSWORD_CHANGED_DATE = @Now WHERE LOWER(USER_NAME) = LOWER(@UserName) AND LDAP_DN IS NULL",
                new { UserName = username, Password = HashPassword(newPassword), Now = DateTime.UtcNow });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return count > 0;
        }

        /// <summary>
        /// Changes the password question and answer, the password being checked first
        /// </summary>
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer)
        {
            if (!ValidateUser(username, password))
            {
                return false;
            }
            // The answer is trimmed and lower-cased before hashing, the same way CreateUser stores
            // it and ResetPassword checks it, so " Blue " and "blue" are the same answer; an empty
            // answer is stored as null, which makes ResetPassword skip the answer check.
            return ManagerBase.Execute("UPDATE TST_USER SET PASSWORD_QUESTION = @Question, PASSWORD_ANSWER = @Answer WHERE LOWER(USER_NAME) = LOWER(@UserName)",
                new { UserName = username, Question = newPasswordQuestion, Answer = String.IsNullOrEmpty(newPasswordAnswer) ? null : HashPassword(newPasswordAnswer.Trim().ToLowerInvariant()) }) > 0;
        }

        /// <summary>Passwords are hashed: they cannot be retrieved</summary>
        public override string GetPassword(string username, string answer)
        {
            // Always throws, in line with EnablePasswordRetrieval being false.
            throw new ProviderException("Passwords are stored hashed and cannot be retrieved; reset the password instead");
        }

        /// <summary>
        /// Gives an account a new random password (the answer to the password question is checked when the
        /// configuration asks for one)
        /// </summary>
        /// <returns>The new password</returns>
        public override string ResetPassword(string username, string answer)
        {
            const string METHOD_NAME = "ResetPassword";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (!EnablePasswordReset)
            {
                throw new NotSupportedException("Password reset is not enabled");
            }
            // Checks run in this order: reset enabled, account exists, not an LDAP account, not
            // locked, then the answer.
            User user = FindUser(username);
            if (user == null)
            {
                throw new ProviderException("The user '" + username + "' does not exist");
            }
            if (!String.IsNullOrEmpty(user.LdapDn))
            {
                throw new ProviderException("The password of an LDAP account is managed by the LDAP server");
            }
            ExpireLockout(user);
            if (user.IsLocked)
            {
                throw new MembershipPasswordException("The account is locked");
            }
            // The answer is only checked when the configuration asks for one and the account has a
            // stored answer.
            if (RequiresQuestionAndAnswer && !String.IsNullOrEmpty(user.PasswordAnswer))
            {
                if (answer == null || !String.Equals(user.PasswordAnswer, HashPassword(answer.Trim().ToLowerInvariant()), StringComparison.OrdinalIgnoreCase))
                {
                    // A wrong answer counts towards lock-out like a wrong password.
                    RecordFailure(user);
                    throw new MembershipPasswordException("The password answer is not right");
                }
            }

            // The length is at least 8 and at least the configured minimum (6 gives 8, 12 gives
            // 12), with at least one non-alphanumeric character.
            string newPassword = Membership.GeneratePassword(Math.Max(MinRequiredPasswordLength, 8), Math.Max(MinRequiredNonAlphanumericCharacters, 1));
            // The failure count is reset with the password; IS_LOCKED is not touched, since a
            // locked account was refused above.
            ManagerBase.Execute("UPDATE TST_USER SET PASSWORD = @Password, LAST_PASSWORD_CHANGED_DATE = @Now, FAILED_PASSWORD_ATTEMPT_COUNT = 0 WHERE USER_ID = @UserId",
                new { UserId = user.UserId, Password = HashPassword(newPassword), Now = DateTime.UtcNow });

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return newPassword;
        }

        /// <summary>
        /// Unlocks an account
        /// </summary>
        public override bool UnlockUser(string userName)
        {
            // Clears both the lock and the failure count, matching the login case-insensitively;
            // false means no account has that login.
            return ManagerBase.Execute("UPDATE TST_USER SET IS_LOCKED = FALSE, FAILED_PASSWORD_ATTEMPT_COUNT = 0 WHERE LOWER(USER_NAME) = LOWER(@UserName)",
                new { UserName = userName }) > 0;
        }

        #endregion

        #region Users

        /// <summary>
        /// Creates an account (standard membership signature)
        /// </summary>
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            // USER_ID is assigned by the database, so a caller-supplied key cannot be honoured.
            if (providerUserKey != null)
            {
                status = MembershipCreateStatus.InvalidProviderUserKey;
                return null;
            }
            return CreateUser(username, password, email, passwordQuestion, passwordAnswer, isApproved, null, null, out status);
        }

        /// <summary>
        /// Creates an account, with its LDAP DN (the password is then checked by the LDAP server) and RSS token.
        /// A profile is made for it (first name = login), which the caller fills in.
        /// </summary>
        /// <param name="userName">The login</param>
        /// <param name="password">The password (ignored for an LDAP account)</param>
        /// <param name="email">The e-mail address</param>
        /// <param name="passwordQuestion">The password question</param>
        /// <param name="passwordAnswer">The answer</param>
        /// <param name="approved">Is the account approved</param>
        /// <param name="ldapDn">The LDAP DN (null for none)</param>
        /// <param name="rssToken">The RSS token (null for none)</param>
        /// <param name="status">The outcome</param>
        /// <returns>The new user, null if not created</returns>
        public MembershipUser CreateUser(string userName, string password, string email, string passwordQuestion, string passwordAnswer, bool approved, string ldapDn, string rssToken, out MembershipCreateStatus status)
        {
            const string METHOD_NAME = "CreateUser";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            bool isLdap = !String.IsNullOrWhiteSpace(ldapDn);
            // Logins longer than 50 characters are refused; the length check is on the untrimmed
            // login, while the stored value is trimmed.
            if (String.IsNullOrWhiteSpace(userName) || userName.Length > 50)
            {
                status = MembershipCreateStatus.InvalidUserName;
                return null;
            }
            // LDAP accounts skip the strength check and the ValidatingPassword event, since their
            // stored password is null.
            if (!isLdap && !IsStrongEnough(password))
            {
                status = MembershipCreateStatus.InvalidPassword;
                return null;
            }
            if (!isLdap)
            {
                ValidatePasswordEventArgs args = new ValidatePasswordEventArgs(userName, password, true);
                OnValidatingPassword(args);
                if (args.Cancel)
                {
                    status = MembershipCreateStatus.InvalidPassword;
                    return null;
                }
            }
            // When both are missing the status names the question, as it is tested first.
            if (RequiresQuestionAndAnswer && (String.IsNullOrWhiteSpace(passwordQuestion) || String.IsNullOrWhiteSpace(passwordAnswer)))
            {
                status = String.IsNullOrWhiteSpace(passwordQuestion) ? MembershipCreateStatus.InvalidQuestion : MembershipCreateStatus.InvalidAnswer;
                return null;
            }
            // Runs only when unique addresses are required; GetUserNameByEmail returns null for an
            // empty address, so accounts with no address never clash.
            if (RequiresUniqueEmail && !String.IsNullOrEmpty(GetUserNameByEmail(email)))
            {
                status = MembershipCreateStatus.DuplicateEmail;
                return null;
            }
            // Pre-check for the usual case; a login taken between here and the insert is caught by
            // the 23505 handler below.
            if (FindUser(userName) != null)
            {
                status = MembershipCreateStatus.DuplicateUserName;
                return null;
            }

            int userId;
            // One UTC instant is used for the creation date, the password date and the profile
            // date.
            DateTime now = DateTime.UtcNow;
            // The user row and its profile row are inserted in one transaction, so neither is kept
            // without the other if an insert throws before Commit.
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "INSERT INTO TST_USER (USER_NAME, PASSWORD, PASSWORD_QUESTION, PASSWORD_ANSWER, EMAIL_ADDRESS, LDAP_DN, RSS_TOKEN, IS_ACTIVE, IS_APPROVED, IS_LOCKED, CREATION_DATE, LAST_PASSWORD_CHANGED_DATE, FAILED_PASSWORD_ATTEMPT_COUNT) " +
                        "VALUES (@UserName, @Password, @PasswordQuestion, @PasswordAnswer, @EmailAddress, @LdapDn, @RssToken, TRUE, @IsApproved, FALSE, @Now, @Now, 0) RETURNING USER_ID",
                        connection, transaction))
                    {
                        // The login and the profile's first name are stored trimmed.
                        command.Parameters.AddWithValue("UserName", userName.Trim());
                        command.Parameters.AddWithValue("Password", isLdap ? (object)DBNull.Value : HashPassword(password));
                        command.Parameters.AddWithValue("PasswordQuestion", String.IsNullOrEmpty(passwordQuestion) ? (object)DBNull.Value : passwordQuestion);
                        // The answer is hashed after trimming and lower-casing, matching
                        // ChangePasswordQuestionAndAnswer and ResetPassword.
                        command.Parameters.AddWithValue("PasswordAnswer", String.IsNullOrEmpty(passwordAnswer) ? (object)DBNull.Value : HashPassword(passwordAnswer.Trim().ToLowerInvariant()));
                        command.Parameters.AddWithValue("EmailAddress", String.IsNullOrEmpty(email) ? (object)DBNull.Value : email);
                        command.Parameters.AddWithValue("LdapDn", isLdap ? (object)ldapDn : DBNull.Value);
                        command.Parameters.AddWithValue("RssToken", String.IsNullOrEmpty(rssToken) ? (object)DBNull.Value : rssToken);
                        command.Parameters.AddWithValue("IsApproved", approved);
                        command.Parameters.AddWithValue("Now", now);
                        // RETURNING USER_ID gives the new key, which the profile row needs.
                        userId = Convert.ToInt32(command.ExecuteScalar());
                    }
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "INSERT INTO TST_USER_PROFILE (USER_ID, FIRST_NAME, LAST_NAME, IS_ADMIN, IS_EMAIL_ENABLED, LAST_UPDATE_DATE) VALUES (@UserId, @FirstName, '', FALSE, TRUE, @Now)",
                        connection, transaction))
                    {
                        command.Parameters.AddWithValue("UserId", userId);
                        command.Parameters.AddWithValue("FirstName", userName.Trim());
                        command.Parameters.AddWithValue("Now", now);
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
                catch (PostgresException exception) when (exception.SqlState == "23505")
                {
                    status = MembershipCreateStatus.DuplicateUserName;
                    return null;
                }
            }

            status = MembershipCreateStatus.Success;
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            // Re-reads the row so the returned user holds exactly what was stored, including the
            // trimmed login and the database's dates.
            return ToMembershipUser(FindUser(userId));
        }

        /// <summary>
        /// Deletes an account (see UserManager.DeleteUser)
        /// </summary>
        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            // An unknown login returns false; the deletion and what deleteAllRelatedData covers
            // are up to UserManager.DeleteUser.
            User user = FindUser(username);
            if (user == null)
            {
                return false;
            }
            return new UserManager().DeleteUser(user.UserId, deleteAllRelatedData);
        }

        /// <summary>
        /// Finds an account by login; when the user is online, the last activity is recorded
        /// </summary>
        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            User user = FindUser(username);
            if (user != null && userIsOnline)
            {
                // The object is updated before conversion so the returned MembershipUser shows the
                // new activity time.
                user.LastActivityDate = DateTime.UtcNow;
                ManagerBase.Execute("UPDATE TST_USER SET LAST_ACTIVITY_DATE = @Now WHERE USER_ID = @UserId", new { UserId = user.UserId, Now = user.LastActivityDate.Value });
            }
            return ToMembershipUser(user);
        }

        /// <summary>
        /// Finds an account by its key (the USER_ID); when the user is online, the last activity is recorded
        /// </summary>
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            if (providerUserKey == null)
            {
                return null;
            }
            int userId;
            // The key goes through its invariant string form, so both the int 42 and the string
            // "42" find USER_ID 42; anything that does not parse as an int gives null.
            if (!Int32.TryParse(Convert.ToString(providerUserKey, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out userId))
            {
                return null;
            }
            User user = FindUser(userId);
            if (user != null && userIsOnline)
            {
                user.LastActivityDate = DateTime.UtcNow;
                ManagerBase.Execute("UPDATE TST_USER SET LAST_ACTIVITY_DATE = @Now WHERE USER_ID = @UserId", new { UserId = user.UserId, Now = user.LastActivityDate.Value });
            }
            return ToMembershipUser(user);
        }

        /// <summary>
        /// The login of the (first) account with an e-mail address, null if none
        /// </summary>
        public override string GetUserNameByEmail(string email)
        {
            // A null or empty address returns null without a query, so accounts without an address
            // are never found this way.
            if (String.IsNullOrEmpty(email))
            {
                return null;
            }
            // Matched case-insensitively; when several accounts share the address, the one with
            // the lowest USER_ID is returned.
            return ManagerBase.Scalar<string>("SELECT USER_NAME FROM TST_USER WHERE LOWER(EMAIL_ADDRESS) = LOWER(@Email) ORDER BY USER_ID LIMIT 1", new { Email = email });
        }

        /// <summary>
        /// Saves the e-mail address and approval of an account
        /// </summary>
        public override void UpdateUser(MembershipUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            // Only the e-mail address and approval are written; other MembershipUser fields, such
            // as the password question or comment, are not saved here.
            ManagerBase.Execute("UPDATE TST_USER SET EMAIL_ADDRESS = @Email, IS_APPROVED = @IsApproved WHERE LOWER(USER_NAME) = LOWER(@UserName)",
                new { UserName = user.UserName, Email = user.Email, IsApproved = user.IsApproved });
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            // COUNT(*) comes back as a 64-bit integer, so it is read as long and narrowed to int.
            totalRecords = (int)ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_USER");
            // Pages are zero-based and negative values are clamped to 0: page 2 of size 10 skips
            // 20 rows, and a size of 0 returns no users while totalRecords still gives the full
            // count.
            return ToCollection(ManagerBase.Query<User>("SELECT * FROM TST_USER ORDER BY USER_NAME OFFSET @Start LIMIT @Size",
                new { Start = Math.Max(0, pageIndex) * Math.Max(0, pageSize), Size = Math.Max(0, pageSize) }));
        }

        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            return FindUsers("USER_NAME", usernameToMatch, pageIndex, pageSize, out totalRecords);
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            return FindUsers("EMAIL_ADDRESS", emailToMatch, pageIndex, pageSize, out totalRecords);
        }

        /// <summary>
        /// Finds the accounts whose column matches a pattern (% and _ as in SQL LIKE, as the membership API has it)
        /// </summary>
        private MembershipUserCollection FindUsers(string column, string pattern, int pageIndex, int pageSize, out int totalRecords)
        {
            // The same parameter object serves the count and the page query, so both see the same
            // pattern; a null pattern becomes "", which matches only empty values.
            object parameters = new { Pattern = pattern ?? "", Start = Math.Max(0, pageIndex) * Math.Max(0, pageSize), Size = Math.Max(0, pageSize) };
            // ILIKE makes the match case-insensitive; the column name comes from FindUsersByName
            // or FindUsersByEmail, and the pattern is passed as a parameter.
            totalRecords = (int)ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_USER WHERE " + column + " ILIKE @Pattern", parameters);
            return ToCollection(ManagerBase.Query<User>("SELECT * FROM TST_USER WHERE " + column + " ILIKE @Pattern ORDER BY USER_NAME OFFSET @Start LIMIT @Size", parameters));
        }

        /// <summary>
        /// The number of users active within the configured online window (Membership.UserIsOnlineTimeWindow)
        /// </summary>
        public override int GetNumberOfUsersOnline()
        {
            // The window is the number of minutes set for Membership.UserIsOnlineTimeWindow; the
            // counting is done by UserManager.
            return new UserManager().GetNumberOfUsersOnline(Membership.UserIsOnlineTimeWindow);
        }

        #endregion
    }
}
