using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Encapsulates the Business Logic for User
    /// </summary>
    public class User : DataAccess
    {
        /// <summary>
        /// Prefix for every log event name in this class. For example, CLASS_NAME + "Insert" ends
        /// in "User::Insert".
        /// </summary>
        const string CLASS_NAME = "Branonor.ElsaLix.Business.User::";

        /// <summary>
        /// The user is internal to Branonor (support staff)
        /// </summary>
        public const int UserInternal = 0;
        /// <summary>
        /// The user is a system administrator (can log into admin section)
        /// </summary>
        public const int UserSystemAdministrator = 1;

        /// <summary>
        /// The first name of the user when it is the demo account
        /// </summary>
        protected internal const string UserDemoFirstName = "demo";

        /// <summary>
        /// Updates a particular setting in a collection
        /// </summary>
        /// <param name="userId">The id of the user to update</param>
        /// <param name="collectionName">The collection name to reference</param>
        /// <param name="entryKey">The key to update</param>
        /// <param name="entryValue">The value to change it to</param>
        /// <param name="typeCode">The data type</param>
        internal void UpdateSetting(int userId, string collectionName, string entryKey, string entryValue, TypeCode typeCode)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateSetting");

            //First we need to retrieve the uploaded data from the database to get the specific IDs
            DataSet dataSet = new DataSet();

            // If no collection has this name, @USER_COLLECTION_ID stays NULL, the equality test
            // matches no row, and nothing is updated, with no error raised. An update never
            // creates a missing entry; a new key needs InsertSetting. GetHashCode on the TypeCode
            // enum gives its underlying number, so TypeCode.Int32 is stored as 9 and
            // TypeCode.String as 18. Readers must map the stored number back to TypeCode the same
            // way.
            try
            {
                //Now lets update
                ExecuteNonQuery("DECLARE @USER_COLLECTION_ID INT; " +
                    "SELECT @USER_COLLECTION_ID = USER_COLLECTION_ID FROM TST_USER_COLLECTION WHERE NAME = '" + SqlEncode(collectionName) + "'; " +
                    "UPDATE	TST_USER_COLLECTION_ENTRY SET	ENTRY_VALUE = '" + SqlEncode(entryValue) + "', ENTRY_TYPE_CODE = " + typeCode.GetHashCode().ToString() + " " +
                    "WHERE	USER_ID = " + userId.ToString() + " AND	ENTRY_KEY = '" + SqlEncode(entryKey) + "'" +
                    "AND	USER_COLLECTION_ID = @USER_COLLECTION_ID; "
                );
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "UpdateSetting", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdateSetting");
        }

        /// <summary>
        /// Inserts a particular setting in a collection
        /// </summary>
        /// <param name="userId">The id of the user to update</param>
        /// <param name="collectionName">The collection name to reference</param>
        /// <param name="entryKey">The key to update</param>
        /// <param name="entryValue">The value to change it to</param>
        /// <param name="typeCode">The data type</param>
        internal void InsertSetting(int userId, string collectionName, string entryKey, string entryValue, TypeCode typeCode)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertSetting");

            //First we need to retrieve the uploaded data from the database to get the specific IDs
            DataSet dataSet = new DataSet();

            // The type code is written as the same number UpdateSetting uses. No existing entry
            // for this key is looked up first, so whether a duplicate key is accepted depends on
            // the table's constraints.
            try
            {
                //Now lets update
                ExecuteNonQuery("DECLARE @USER_COLLECTION_ID INT; " +
                    "SELECT @USER_COLLECTION_ID = USER_COLLECTION_ID FROM TST_USER_COLLECTION WHERE NAME = '" + SqlEncode(collectionName) + "'; " +
                    "INSERT INTO TST_USER_COLLECTION_ENTRY (USER_ID, USER_COLLECTION_ID, ENTRY_KEY, ENTRY_VALUE, ENTRY_TYPE_CODE) " +
                    "VALUES (" + userId.ToString() + ", @USER_COLLECTION_ID, '" + SqlEncode(entryKey) + "', '" + SqlEncode(entryValue) + "', " + typeCode.GetHashCode().ToString() + ");"
                );
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "InsertSetting", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "InsertSetting");
        }

        /// <summary>
        /// Deletes a particular setting in a collection
        /// </summary>
        /// <param name="userId">The id of the user to update</param>
        /// <param name="collectionName">The collection name to reference</param>
        /// <param name="entryKey">The key to update</param>
        internal void DeleteSetting(int userId, string collectionName, string entryKey)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "DeleteSetting");

            //First we need to retrieve the uploaded data from the database to get the specific IDs
            DataSet dataSet = new DataSet();

            // A key that does not exist, or an unknown collection name, deletes nothing and raises
            // no error.
            try
            {
                //Now lets update
                ExecuteNonQuery("DECLARE @USER_COLLECTION_ID INT; " +
                    "SELECT @USER_COLLECTION_ID = USER_COLLECTION_ID FROM TST_USER_COLLECTION WHERE NAME = '" + SqlEncode(collectionName) + "'; " +
                    "DELETE FROM TST_USER_COLLECTION_ENTRY WHERE	USER_ID = " + userId.ToString() + " AND	ENTRY_KEY = '" + SqlEncode(entryKey) + "'" +
                    "AND	USER_COLLECTION_ID = @USER_COLLECTION_ID; "
                );
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "DeleteSetting", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "DeleteSetting");
        }

        /// <summary>
        /// Retrieves a user collection for a particular user
        /// </summary>
        /// <param name="userId">The id of the user to retrieve</param>
        /// <param name="collectionName">The collection name to reference</param>
        /// <returns>Dataset</returns>
        internal DataSet RetrieveSettings(int userId, string collectionName)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveSettings");

            //First we need to retrieve the uploaded data from the database to get the specific IDs
            DataSet dataSet = new DataSet();

            // Entries come back in a table named UserCollection, ordered by key, with columns
            // EntryKey, EntryValue and EntryTypeCode. An unknown user or collection name gives an
            // empty table, not an exception. EntryTypeCode holds the number written by
            // UpdateSetting and InsertSetting.
            try
            {
                //Now lets get all the matching entries
                SelectCommand = "SELECT" +
                    "	UCE.ENTRY_KEY AS EntryKey, UCE.ENTRY_VALUE AS EntryValue, UCE.ENTRY_TYPE_CODE AS EntryTypeCode " +
                    "FROM " +
                    "	TST_USER_COLLECTION_ENTRY UCE INNER JOIN TST_USER_COLLECTION UCL ON " +
                    "		UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                    "WHERE " +
                    "	UCE.USER_ID = " + userId.ToString() + " AND " +
                    "	UCL.NAME = '" + SqlEncode(collectionName) + "' " +
                    "ORDER BY ENTRY_KEY";
                Fill(dataSet, "UserCollection");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveSettings", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveSettings");
            return dataSet;
        }

        /// <summary>
        /// Constructor Method that simply sets up the column mappings
        /// </summary>
        public User()
            : base()
        {
            // The table and column mappings are loaded once per instance, before any method of
            // this class can run a query.
            Logger.LogEnteringEvent(CLASS_NAME + "User");

            //Set up the table and column mapping
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/UserDataSet.xsd");

            Logger.LogExitingEvent(CLASS_NAME + "User");
        }

        /// <summary>
        /// Resets the password and sends it to the user by email
        /// </summary>
        /// <param name="userId">The ID of the user account</param>
        public void ResetAndSendPassword(int userId)
        {
            // The new password is written before any e-mail is sent. If NotificationFromAddress is
            // empty, no e-mail goes out and this method passes the new password nowhere else. If
            // sending fails, the exception is rethrown, but the password has already changed. LDAP
            // accounts are refused by ChangePassword before anything is written, and an unknown id
            // throws ArtifactNotExistsException from RetrieveById.
            Logger.LogEnteringEvent(CLASS_NAME + "ResetAndSendPassword");

            UserData userData = RetrieveById(userId);
            string emailAddress = userData.User[0].EmailAddress;

            //Generate a new password
            const string passwordChars = "abcdefghijklmnopqrstuvwxyz234567";
            StringBuilder newPassBuilder = new StringBuilder();
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] randomBytes = new byte[12];
                rng.GetBytes(randomBytes);
                foreach (byte randomByte in randomBytes)
                {
                    // 256 is an exact multiple of the 32 characters in passwordChars, so
                    // randomByte % 32 maps exactly eight byte values to each character and every
                    // character is equally likely. Twelve bytes give twelve characters, 32^12 =
                    // 2^60 combinations. An alphabet whose length does not divide 256 would make
                    // some characters more frequent than others.
                    newPassBuilder.Append(passwordChars[randomByte % passwordChars.Length]);
                }
            }
            string newPass = newPassBuilder.ToString();

            //Change the password
            ChangePassword(userId, newPass);

            //Send to the user address
            string fromAddress = Common.Configuration.NotificationFromAddress;
            string replyAddress = Common.Configuration.NotificationReplyToAddress;
            string productType = Common.Configuration.GetProductType();
            string webSiteURL = Common.Configuration.GetWebServerUrlSetting();
            string subject = "Reset " + productType + " Password";
            string body = "Your " + productType + " password for " + webSiteURL + "  has been reset to:\r\n\r\n" + newPass + "\r\n\r\n" + "Please contact the System Administrator with any questions.\r\n";

            try
            {
                //Send the actual e-mail if we have a trigger address
                if (!String.IsNullOrEmpty(fromAddress))
                {
                    // Without a reply-to setting, the plain string overload is used. Otherwise
                    // each address is wrapped in MailAddress. Its constructor throws on an empty
                    // or malformed address, and that exception is logged and rethrown like a send
                    // failure.
                    if (String.IsNullOrEmpty(replyAddress))
                    {
                        MailClient.SendMessage(fromAddress, emailAddress, subject, body, false);
                    }
                    else
                    {
                        MailClient.SendMessage(new MailAddress(fromAddress), new MailAddress(emailAddress), subject, body, false, new MailAddress(replyAddress));
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "ResetAndSendPassword", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "ResetAndSendPassword");
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves a request for new account e-mail to the activated admin addresses
        /// </summary>
        /// <param name="firstName">The requestor's first name</param>
        /// <param name="lastName">The requestor's last name</param>
        /// <param name="middleInitial">The requestor's middle initial</param>
        /// <param name="emailAddress">The requestor's email</param>
        public void RequestNewAccount(string firstName, string lastName, string middleInitial, string emailAddress)
        {
            // No account is created here. The method only mails the request to user 1.
            Logger.LogEnteringEvent(CLASS_NAME + "RequestNewAccount");

            string fromAddress = Common.Configuration.NotificationFromAddress;

            //We need to send the request to the primary admin user (user id=1)
            string toAddress;
            // UserSystemAdministrator is used here as a user id, so the request always goes to the
            // e-mail address of user 1. If that user row is missing, RetrieveById throws
            // ArtifactNotExistsException and nothing is sent.
            UserData userData = RetrieveById(UserSystemAdministrator);
            toAddress = userData.User[0].EmailAddress;

            string mailServer = Common.Configuration.GetMailServerSetting();
            int mailServerPort = Common.Configuration.GetMailServerPortSetting();
            string mailServerUserName = Common.Configuration.GetSmtpUserSetting();
            string mailServerPassword = Common.Configuration.GetSmtpPasswordSetting();

            //Now build and send an e-mail message to the admin user
            string productType = Common.Configuration.GetProductType();
            string webSiteURL = Common.Configuration.GetWebServerUrlSetting();
            string subject = "Request for New " + productType + " Account";
            string body = "I would like to request a new " + productType + " account be created with the following information:\r\n\r\n" +
                "URL: " + webSiteURL + "\r\n" +
                "First Name: " + firstName + "\r\n" +
                "Last Name: " + lastName + "\r\n" +
                "Middle Initial: " + middleInitial + "\r\n" +
                "Email Address: " + emailAddress + "\r\n\r\n" +
                "Thanks\r\n\r\n" + firstName + "\r\n";

            try
            {
                //Send the actual e-mail if we have a trigger address
                if (!String.IsNullOrEmpty(fromAddress))
                {
                    // The requester's address is the reply-to, so a reply from the administrator
                    // reaches the requester. It is parsed by MailAddress only when
                    // NotificationFromAddress is set, so a malformed requester address fails only
                    // in that case.
                    MailClient.SendMessage(new MailAddress(fromAddress), new MailAddress(toAddress), subject, body, false, new MailAddress(emailAddress));
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RequestNewAccount", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RequestNewAccount");
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves a list of all the active users of a particular project (all are members)
        /// </summary>
        /// <param name="projectId">The ID of the project to filter off</param>
        /// <returns>UserList dataset</returns>
        public DataSet RetrieveActiveByProjectId(int projectId)
        {
            //First we need to retrieve the uploaded data from the database to get the specific IDs
            DataSet DataSet = new DataSet();
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveActiveByProjectId");
            // Name joins the first name, middle initial and last name with single spaces. RTRIM
            // removes the trailing space when the middle initial is NULL: 'First', NULL, 'Last'
            // gives 'First Last', and with 'M' gives 'First M Last'. Under default SQL Server
            // settings, a NULL first or last name makes the whole Name NULL. FULL_NAME in the
            // other queries uses the same expression.
            try
            {
                //First retrieve the information from the database and insert it
                this.SelectCommand = "SELECT " +
                    "	USR.USER_ID AS UserId, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS Name, " +
                    "	USR.ACTIVE_YN AS ActiveYn " +
                    "FROM " +
                    "	TST_USER USR INNER JOIN TST_PROJECT_USER PRU ON " +
                    "		USR.USER_ID = PRU.USER_ID " +
                    "WHERE " +
                    "	USR.ACTIVE_YN = 'Y' AND " +
                    "	PRU.PROJECT_ID = " + projectId.ToString() + " " +
                    "ORDER BY " +
                    "	USR.FIRST_NAME, USR.LAST_NAME, USR.MIDDLE_INITIAL";
                this.Fill(DataSet, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveActiveByProjectId", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "RetrieveActiveByProjectId");
            return DataSet;
        }

        /// <summary>
        /// Retrieves a list of all the active users for lookup purposes
        /// </summary>
        /// <returns>UserList dataset</returns>
        public DataSet RetrieveActiveLookup()
        {
            //First we need to retrieve the uploaded data from the database to get the specific IDs
            DataSet DataSet = new DataSet();
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveActiveLookup");
            // This has the same shape as RetrieveActiveByProjectId but without the project join,
            // so every active user is listed, including users who belong to no project.
            try
            {
                //First retrieve the information from the database and insert it
                this.SelectCommand = "SELECT " +
                    "	USER_ID AS UserId, (RTRIM(FIRST_NAME + ' ' + ISNULL(MIDDLE_INITIAL,'')) + ' ' + LAST_NAME) AS Name, " +
                    "	ACTIVE_YN AS ActiveYn " +
                    "FROM " +
                    "	TST_USER " +
                    "WHERE " +
                    "	ACTIVE_YN = 'Y' " +
                    "ORDER BY " +
                    "	FIRST_NAME, LAST_NAME, MIDDLE_INITIAL";
                this.Fill(DataSet, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveActiveLookup", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "RetrieveActiveLookup");
            return DataSet;
        }

        /// <summary>
        /// Verifies that a user's id is a member of the specified project
        /// </summary>
        /// <param name="userId">User ID to authenticate</param>
        /// <param name="projectId">Project ID to check again</param>
        /// <returns>True/False if the user's correct</returns>
        public bool Authorize(int userId, int projectId)
        {
            // Membership is read from VW_PROJECT_USER. Any row means true and zero rows means
            // false, so nonexistent user or project ids simply return false.
            Logger.LogEnteringEvent(CLASS_NAME + "Authorize");

            //Now set a boolean value to the verified user id
            bool verified = false;
            try
            {
                DataSet usersDataSet = new DataSet();
                SelectCommand = "SELECT	USER_ID AS UserId, PROJECT_ID AS ProjectId FROM	VW_PROJECT_USER WHERE	PROJECT_ID = " + projectId.ToString() + " AND USER_ID = " + userId.ToString();

                //Fill the dataset, should return a count of 1 user (or 0, if not a member of that project)
                Fill(usersDataSet, "ProjectUser");
                if (usersDataSet.Tables["ProjectUser"].Rows.Count > 0)
                {
                    verified = true;
                }

                // The exit event is logged only on this successful path. On error, the error event
                // is logged instead.
                Logger.LogExitingEvent(CLASS_NAME + "Authorize");
                return verified;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Authorize", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Verifies the passed in user-name and password
        /// </summary>
        /// <param name="userName">User-Name to authenticate</param>
        /// <param name="password">Password to authenticate</param>
        /// <returns>True/False if the user's correct</returns>
        public bool Authenticate(string userName, string password)
        {
            // Returns false for an unknown or inactive user name and for a wrong password. It
            // throws only when the lookup, the LDAP call or the login-date update fails. User
            // names match case-insensitively because both sides are lowercased. A user with an
            // LDAP DN is checked only against LDAP, and the stored Password column is ignored for
            // that user. A user with neither an LDAP DN nor a stored password can never be
            // verified here.
            Logger.LogEnteringEvent(CLASS_NAME + "Authenticate");

            //Now set a boolean value to the verified user id
            bool verified = false;
            try
            {
                //See if we have this user in the DB
                UserData userDataSet = RetrieveByUserName(userName);

                //Validate the password - either against the DB or the LDAP server
                if (userDataSet.User.Count > 0)
                {
                    //Hash the password using the standard hash function
                    if (userDataSet.User[0].IsLdapDnNull())
                    {
                        //Build up the hashed password
                        string hashedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5");

                        //See if we have a match
                        if (userDataSet.User[0].Password == hashedPassword)
                        {
                            // The stored Password must hold exactly the string that
                            // HashPasswordForStoringInConfigFile returns, which is uppercase
                            // hexadecimal. The == comparison is ordinal and case-sensitive, so the
                            // same hash stored in lowercase would never match. The last login date
                            // changes only on a successful match.
                            verified = true;
                            UpdateLastLoginDate(userDataSet.User[0].UserId);
                        }
                    }
                    else
                    {
                        //Grab the actual password from the LDAP server
                        string ldapDn = userDataSet.User[0].LdapDn;

                        //Create an LDAP client object
                        LdapClient ldapClient = new LdapClient();
                        ldapClient.LoadSettings();

                        Logger.LogTraceEvent(CLASS_NAME + "Authenticate", "Authenticating user DN: " + ldapDn + " against ldap server " + ldapClient.LdapHost);

                        //Now authenticate the user in Ldap
                        verified = ldapClient.Authenticate(ldapDn, password);
                        // A failed LDAP check leaves verified false and does not touch the login
                        // date.
                        if (verified)
                        {
                            UpdateLastLoginDate(userDataSet.User[0].UserId);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Authenticate", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Authenticate");
            return verified;
        }

        /// <summary>
        /// Retrieves a single user based on user-id
        /// </summary>
        /// <param name="userName">The user-name we need to retrieve</param>
        /// <returns>Filled Project Data</returns>
        public UserData RetrieveByUserName(string userName)
        {
            // Only active users are returned, so Authenticate treats an inactive user exactly like
            // an unknown one. No match gives an empty dataset, not an exception. A null userName
            // makes ToLower throw NullReferenceException, which is logged and rethrown.
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByUserName");

            UserData userData = new UserData();
            try
            {
                //First retrieve the information from the database and insert it
                SelectCommand = "SELECT	USR.*, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME FROM	TST_USER USR WHERE	LOWER(USER_NAME) = '" + SqlEncode(userName.ToLower()) + "' AND ACTIVE_YN = 'Y'";
                Fill(userData, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByUserName", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByUserName");
            return userData;
        }

        /// <summary>
        /// Retrieves a single user based on their RSS token (used to authorize OutlookBridge RSS calls)
        /// </summary>
        /// <param name="rssToken">The user's RSS token</param>
        /// <returns>Filled Project Data</returns>
        public UserData RetrieveByRssToken(string rssToken)
        {
            // Unlike RetrieveByUserName, a missing match throws ArtifactNotExistsException, so
            // callers never get an empty dataset. A valid token belonging to an inactive user is
            // treated as not found.
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByRssToken");

            UserData userData = new UserData();
            try
            {
                //First retrieve the information from the database and insert it
                SelectCommand = "SELECT	USR.*, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME FROM	TST_USER USR WHERE	RSS_TOKEN = '" + SqlEncode(rssToken) + "' AND ACTIVE_YN = 'Y'";
                Fill(userData, "User");

                //Make sure that we have a verified RSS token
                if (userData.User.Count == 0)
                {
                    throw new ArtifactNotExistsException("User with RSS token '" + rssToken + "' doesn't exist in the system.");
                }
            }
            catch (ArtifactNotExistsException exception)
            {
                // A missing token is logged as a warning rather than an error. This catch has to
                // stay before the general one, because C# rejects a catch clause that an earlier
                // clause already covers.
                Logger.LogWarningEvent(CLASS_NAME + "RetrieveByRssToken", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByRssToken", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByRssToken");
            return userData;
        }

        /// <summary>
        /// Changes the password of the specified user account, does not run the security check
        /// </summary>
        /// <param name="userId">The id of the user account to change</param>
        /// <param name="newPassword">The new password</param>
        /// <remarks>Used when a project admin clicked "reset user password" for a user</remarks>
        public void ChangePassword(int userId, string newPassword)
        {
            // No old-password check is made. LDAP accounts throw UserCannotResetLdapPassword
            // before anything is written, and an unknown id throws ArtifactNotExistsException.
            Logger.LogEnteringEvent(CLASS_NAME + "ChangePassword");

            try
            {
                //First get the existing password for the user
                UserData userData = RetrieveById(userId);
                
                //We don't allow resetting of LDAP accounts
                if (!userData.User[0].IsLdapDnNull())
                {
                    throw new UserCannotResetLdapPassword("You cannot reset the password of an LDAP-managed account through ElsaLix.");
                }

                //Build up the hashed password
                string newHashedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(newPassword, "md5");
                userData.User[0].Password = newHashedPassword;

                //Update the business entity, this will automatically save to the database
                Clear();
                // Password is the only column marked as update data, with UserId as the key, so no
                // other field of the fetched row is written here.
                PropertyItems.Add(new DataAccessProperty("Password", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey));

                //Update the user
                Update(userData, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "ChangePassword", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "ChangePassword");
        }

        /// <summary>
        /// Changes the password of the current logged in user
        /// </summary>
        /// <param name="userId">The id of the user account to change</param>
        /// <param name="oldPassword">The old password</param>
        /// <param name="newPassword">The new password</param>
        public void ChangePassword(int userId, string oldPassword, string newPassword)
        {
            // A wrong old password throws UserOldPasswordIncorrectException before anything is
            // written. Both passwords are hashed exactly as Authenticate hashes them, so the
            // stored value stays comparable there.
            Logger.LogEnteringEvent(CLASS_NAME + "ChangePassword");

            try
            {
                //First get the existing password for the user
                UserData userData = RetrieveById(userId);

                //Build up the old hashed password
                string oldHashedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(oldPassword, "md5");
                if (userData.User[0].Password != oldHashedPassword)
                {
                    throw new UserOldPasswordIncorrectException("Old Password Incorrect");
                }

                //Build up the new hashed password
                string newHashedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(newPassword, "md5");
                userData.User[0].Password = newHashedPassword;

                //Update the business entity, this will automatically save to the database
                Clear();
                PropertyItems.Add(new DataAccessProperty("Password", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                
                //Update the user
                Update(userData, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "ChangePassword", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "ChangePassword");
        }

        /// <summary>
        /// Updates a user's attributes
        /// </summary>
        /// <param name="userDataSet">The dataset to save</param>
        public void Update(UserData userDataSet)
        {
            // Password and LastLoginDate are not in this column list. Passwords change only
            // through ChangePassword, and login dates only through UpdateLastLoginDate.
            Logger.LogEnteringEvent(CLASS_NAME + "Update");

            try
            {
                Clear();
                PropertyItems.Add(new DataAccessProperty("FirstName", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("MiddleInitial", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("LastName", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("UserName", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("LastOpenedProjectId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("EmailAddress", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("LdapDn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("AdminYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("EmailEnabledYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Department", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("RssToken", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(userDataSet, "User");
            }
            catch (DataAccessConstraintViolationException)
            {
                // Any DataAccessConstraintViolationException becomes
                // UserDuplicateUserNameException, and this path is not logged.
                throw new UserDuplicateUserNameException("That user-name is already in use!");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Update", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Update");
        }

        /// <summary>
        /// Updates the last login date of the latest login
        /// </summary>
        /// <param name="userId">The callers user-id</param>
        protected void UpdateLastLoginDate(int userId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateLastLoginDate");

            try
            {
                // The date comes from DateTime.Now on the web server, not from the database
                // server's clock.
                string sql = "UPDATE TST_USER SET LAST_LOGIN_DATE = " + CultureInvariantDateTime(DateTime.Now) + " WHERE USER_ID = " + userId.ToString();
                ExecuteNonQuery(sql);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "UpdateLastLoginDate", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdateLastLoginDate");
        }

        /// <summary>
        /// Updates the last opened project during the callers session
        /// </summary>
        /// <param name="userId">The callers user-id</param>
        /// <param name="lastOpenedProjectId">The callers last project</param>
        public void UpdateLastOpenedProject(int userId, int lastOpenedProjectId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateLastOpenedProject");

            try
            {
                // The ids are written as given. An unknown userId updates no row and raises no
                // error.
                string sql = "UPDATE TST_USER SET LAST_OPENED_PROJECT_ID = " + lastOpenedProjectId.ToString() + " WHERE USER_ID = " + userId.ToString();
                ExecuteNonQuery(sql);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "UpdateLastOpenedProject", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdateLastOpenedProject");
        }

        /// <summary>
        /// Retrieves a list of items based on the passed in filters
        /// </summary>
        /// <param name="filters">The filters to use</param>
        /// <returns>Data Set</returns>
        public UserData Retrieve(Hashtable filters)
        {
            return Retrieve(filters, null, null);
        }

        /// <summary>
        /// Retrieves a list of items based on the passed in filters, but excludes users already in a project or group
        /// </summary>
        /// <param name="filters">The filters to use</param>
        /// <param name="excludeProjectMembersProjectId">The project-id to exclude project members from</param>
        /// <param name="excludeProjectGroupMembersProjectGroupId">The project-group-id to exclude project-group members from</param>
        /// <returns>Data Set</returns>
        /// <remarks>
        /// This is used in the application when they are adding team members to projects or groups - they need a list of users that
        /// aren't already members.
        /// </remarks>
        public UserData Retrieve(Hashtable filters, int? excludeProjectMembersProjectId, int? excludeProjectGroupMembersProjectGroupId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Retrieve");

            UserData userData = new UserData();
            try
            {
                string whereClause = "";
                // When filters is null there is no WHERE clause at all. Every user, active or not,
                // is returned, and both exclusion ids are ignored. To apply only the exclusions,
                // pass an empty Hashtable, which yields "WHERE 1=1".
                if (filters != null)
                {
                    whereClause += "WHERE ";
                    // Every filter value must be a string, because the (string) cast throws
                    // InvalidCastException for any other type, including a boxed int under UserId.
                    // FirstName, LastName and UserName match as prefixes, so "Sm" matches "Smith".
                    // The other filters must match exactly.
                    if (filters["FirstName"] != null)
                    {
                        whereClause = whereClause + "USR.FIRST_NAME LIKE '" + SqlEncode((string)filters["FirstName"]) + "%' AND ";
                    }
                    if (filters["MiddleInitial"] != null)
                    {
                        whereClause = whereClause + "USR.MIDDLE_INITIAL = '" + SqlEncode((string)filters["MiddleInitial"]) + "' AND ";
                    }
                    if (filters["LastName"] != null)
                    {
                        whereClause = whereClause + "USR.LAST_NAME LIKE '" + SqlEncode((string)filters["LastName"]) + "%' AND ";
                    }
                    if (filters["UserName"] != null)
                    {
                        whereClause = whereClause + "USR.USER_NAME LIKE '" + SqlEncode((string)filters["UserName"]) + "%' AND ";
                    }
                    if (filters["AdminYn"] != null)
                    {
                        whereClause = whereClause + "USR.ADMIN_YN = '" + SqlEncode((string)filters["AdminYn"]) + "' AND ";
                    }
                    if (filters["ActiveYn"] != null)
                    {
                        whereClause = whereClause + "USR.ACTIVE_YN = '" + SqlEncode((string)filters["ActiveYn"]) + "' AND ";
                    }
                    if (filters["EmailEnabledYn"] != null)
                    {
                        whereClause = whereClause + "USR.EMAIL_ENABLED_YN = '" + SqlEncode((string)filters["EmailEnabledYn"]) + "' AND ";
                    }
                    if (filters["Department"] != null)
                    {
                        whereClause = whereClause + "USR.DEPARTMENT = '" + SqlEncode((string)filters["Department"]) + "' AND ";
                    }
                    int userId;
                    // A UserId that does not parse as an Int32 is skipped, and the query then runs
                    // without that condition.
                    if (filters["UserId"] != null && Int32.TryParse((string)filters["UserId"], out userId))
                    {
                        whereClause = whereClause + "USR.USER_ID = " + userId + " AND ";
                    }
                    if (excludeProjectMembersProjectId.HasValue)
                    {
                        // Both exclusions also restrict the result to active users. If the
                        // ActiveYn filter is 'N' as well, no row can match.
                        whereClause = whereClause + "USR.USER_ID NOT IN (SELECT USER_ID FROM TST_PROJECT_USER WHERE PROJECT_ID = " + excludeProjectMembersProjectId.Value + ") AND USR.ACTIVE_YN = 'Y' AND ";
                    }
                    if (excludeProjectGroupMembersProjectGroupId.HasValue)
                    {
                        whereClause = whereClause + "USR.USER_ID NOT IN (SELECT USER_ID FROM TST_PROJECT_GROUP_USER WHERE PROJECT_GROUP_ID = " + excludeProjectGroupMembersProjectGroupId.Value + ") AND USR.ACTIVE_YN = 'Y'  AND ";
                    }
                    // Every clause above ends in "AND ", and this closing 1=1 keeps the SQL valid
                    // however many clauses were added, including none. For example, a LastName of
                    // "Sm" alone gives "WHERE USR.LAST_NAME LIKE 'Sm%' AND 1=1 ".
                    whereClause += "1=1 ";
                }

                //Select the data
                SelectCommand = "SELECT	USR.*, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME FROM TST_USER USR " + whereClause + " ORDER BY USR.FIRST_NAME, USR.LAST_NAME";
                Fill(userData, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Retrieve", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Retrieve");
            return userData;
        }

        /// <summary>
        /// Retrieves all the users in a project that have the Admin flag set
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <returns>Data Set</returns>
        public UserData RetrieveOwnersByProjectId(int projectId)
        {
            // Owners are members whose project role has ADMIN_YN = 'Y'. The user's own ADMIN_YN is
            // not consulted, and inactive users are not filtered out.
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveOwnersByProjectId");

            //First we need to retrieve the user data from the database
            UserData userData = new UserData();

            try
            {
                //Now lets get the data and post-process to save into the DataSet
                SelectCommand = "SELECT	USR.*, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME FROM	TST_USER USR INNER JOIN TST_PROJECT_USER PRU ON		USR.USER_ID = PRU.USER_ID INNER JOIN TST_PROJECT_ROLE PRR ON		PRU.PROJECT_ROLE_ID = PRR.PROJECT_ROLE_ID WHERE	PRU.PROJECT_ID = " + projectId.ToString() + " AND	PRR.ADMIN_YN = 'Y'";
                Fill(userData, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveOwnersByProjectId", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveOwnersByProjectId");
            return userData;
        }

        /// <summary>
        /// Retrieves all users that need to be notified of a workflow transition for a given project role
        /// </summary>
        /// <param name="workflowId">The workflow</param>
        /// <param name="inputIncidentStatusId">The transition start</param>
        /// <param name="outputIncidentStatusId">The transition end</param>
        /// <returns>Data Set</returns>
        /// <remarks>
        /// This is used to find out which users get automatically notified who might not otherwise (not directly involved in incident)
        /// </remarks>
        public UserData RetrieveNotifyListForWorkflowRole(int workflowId, int inputIncidentStatusId, int outputIncidentStatusId)
        {
            const string METHOD_NAME = CLASS_NAME + "RetrieveNotifyListForWorkflowRole";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First we need to retrieve the user data from the database
            UserData userData = new UserData();

            try
            {
                // Project users are matched on both the transition role and the workflow's own
                // project, so members holding the same role in other projects are left out. Only
                // transition roles of type Notify count, and GetHashCode on that enum yields its
                // underlying integer. Inactive users are excluded, and rows come in project role
                // order.
                SelectCommand = "SELECT	USR.*, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME FROM	TST_WORKFLOW_TRANSITION WTN INNER JOIN TST_WORKFLOW_TRANSITION_ROLE WTR ON	WTN.WORKFLOW_TRANSITION_ID = WTR.WORKFLOW_TRANSITION_ID INNER JOIN TST_WORKFLOW WRK ON	WRK.WORKFLOW_ID = WTN.WORKFLOW_ID INNER JOIN TST_PROJECT_USER PRU ON	WTR.PROJECT_ROLE_ID = PRU.PROJECT_ROLE_ID AND WRK.PROJECT_ID = PRU.PROJECT_ID INNER JOIN TST_USER USR ON	PRU.USER_ID = USR.USER_ID WHERE	WTN.WORKFLOW_ID = " + workflowId.ToString() + " AND	USR.ACTIVE_YN = 'Y' AND	WTN.INPUT_INCIDENT_STATUS_ID = " + inputIncidentStatusId.ToString() + " AND	WTN.OUTPUT_INCIDENT_STATUS_ID = " + outputIncidentStatusId.ToString() + " AND	WORKFLOW_TRANSITION_ROLE_TYPE_ID = " + Workflow.WorkflowTransitionRoleType.Notify.GetHashCode().ToString() + " ORDER BY WTR.PROJECT_ROLE_ID ";
                Fill(userData, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return userData;
        }

        /// <summary>
        /// Retrieves a list of users in a particular project with a particular project-role
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="projectRoleId">The ID of the project role</param>
        /// <returns>Data Set</returns>
        /// <remarks>
        /// This is used when executing project-wide workflow actions like setting all open incidents to 'closed at release close'
        /// </remarks>
        public UserData RetrieveByProjectRoleId(int projectId, int projectRoleId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByProjectRoleId");

            //First we need to retrieve the user data from the database
            UserData userData = new UserData();

            try
            {
                //Now lets get the data and post-process to save into the DataSet
                SelectCommand = "SELECT	USR.*, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME FROM	TST_USER USR INNER JOIN TST_PROJECT_USER PRU ON		USR.USER_ID = PRU.USER_ID WHERE	PRU.PROJECT_ID = " + projectId.ToString() + " AND	PRU.PROJECT_ROLE_ID = " + projectRoleId.ToString() + " AND	USR.ACTIVE_YN = 'Y'";
                Fill(userData, "User");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByProjectRoleId", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByProjectRoleId");
            return userData;
        }

        /// <summary>
        /// Retrieves the user info for the specified user
        /// </summary>
        /// <returns>User dataset</returns>
        public UserData RetrieveById(int userId)
        {
            // Inactive users are returned too. A missing id throws ArtifactNotExistsException,
            // which is why callers in this class read User[0] without checking the count.
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveById");

            UserData userData = new UserData();
            try
            {
                //First retrieve the information from the database and insert it
                SelectCommand = "SELECT	USR.*, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME FROM	TST_USER USR WHERE	USER_ID = " + userId.ToString();
                Fill(userData, "User");

                //Make sure that we have a verified user id
                if (userData.User.Count == 0)
                {
                    throw new ArtifactNotExistsException("User " + userId + " doesn't exist in the system.");
                }
            }
            catch (ArtifactNotExistsException exception)
            {
                // An unknown id is logged as a warning, not an error. As in RetrieveByRssToken,
                // this catch must precede the general one.
                Logger.LogWarningEvent(CLASS_NAME + "RetrieveById", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveById", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveById");
            return userData;
        }

        /// <summary>
        /// Retrieves the information for a set of specified users
        /// </summary>
        /// <param name="userIds">The ids of the users</param>
        /// <returns>User dataset</returns>
        public UserData RetrieveByIds(List<int> userIds)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByIds");

            UserData userData = new UserData();
            try
            {
                // An empty list returns an empty dataset without running a query, since "IN ()" is
                // not valid SQL. A null list throws NullReferenceException, which is logged and
                // rethrown.
                if (userIds.Count > 0)
                {
                    // Builds a comma-separated list: for example, {3, 7, 7} gives "3,7,7". IN
                    // matches each row only once, so a duplicate id still yields one row. Unknown
                    // ids are simply absent, with no exception. Rows come back in name order, not
                    // list order.
                    string idList = "";
                    for (int i=0; i<userIds.Count; i++)
                    {
                        int tempId = userIds[i];
                        if (idList == "")
                        {
                            idList = tempId.ToString();
                        }
                        else
                        {
                            idList = idList + "," + tempId.ToString();
                        }
                    }

                    //First retrieve the information from the database and insert it
                    SelectCommand = "SELECT	USR.*, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS FULL_NAME FROM	TST_USER USR WHERE	USER_ID IN (" + idList + ") ORDER BY USR.FIRST_NAME, USR.LAST_NAME";
                    Fill(userData, "User");
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByIds", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByIds");
            return userData;
        }

        /// <summary>
        /// Removes the demo account out of the system.
        /// </summary>
        /// <param name="userId">The id of the demo account</param>
        public void DeleteDemoAccount(int userId)
        {
            // The comparison with UserDemoFirstName is ordinal and case-sensitive, so only a first
            // name of exactly "demo" passes. Any other user throws
            // UserCannotDeleteRealUserException before anything is changed. An unknown id makes
            // RetrieveById throw ArtifactNotExistsException even earlier.
            Logger.LogEnteringEvent(CLASS_NAME + "DeleteDemoAccount");

            //First retrieve the information from the database and clear out all related artifacts
            UserData userData = RetrieveById(userId);

            //Only delete this account if it's the demo account
            if (userData.User[0].FirstName != UserDemoFirstName)
            {
                throw new UserCannotDeleteRealUserException("Cannot delete a real user account, you need to make it inactive instead");
            }

            //Purges all the Navigation data
            Requirement requirement = new Requirement();
            TestCase testCase = new TestCase();
            Release release = new Release();
            TestSet testSet = new TestSet();
            // Navigation data and project memberships are removed through the other business
            // classes before the SQL below runs. These calls sit outside the try, so a failure
            // here propagates without being logged by this method.
            requirement.DeleteUserNavigationData(userId);
            release.DeleteUserNavigationData(userId);
            testCase.DeleteUserNavigationData(userId);
            testSet.DeleteUserNavigationData(userId);

            //Now we need to remove any project-user associations (for all projects)
            Project project = new Project();
            project.DeleteUserMembership(userId, 1);

            try
            {
                //Next need to update the associated artifacts owned by the user
                ExecuteNonQuery("UPDATE TST_TASK SET CREATOR_ID = " + UserSystemAdministrator.ToString() + " WHERE CREATOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_TASK SET OWNER_ID = NULL WHERE OWNER_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_INCIDENT SET OPENER_ID = " + UserSystemAdministrator.ToString() + " WHERE OPENER_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_INCIDENT SET OWNER_ID = " + UserSystemAdministrator.ToString() + " WHERE OWNER_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_INCIDENT_RESOLUTION SET CREATOR_ID = " + UserSystemAdministrator.ToString() + " WHERE CREATOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_TEST_CASE SET OWNER_ID = " + UserSystemAdministrator.ToString() + " WHERE OWNER_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_TEST_CASE SET AUTHOR_ID = " + UserSystemAdministrator.ToString() + " WHERE AUTHOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_TEST_SET SET OWNER_ID = " + UserSystemAdministrator.ToString() + " WHERE OWNER_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_TEST_SET SET CREATOR_ID = " + UserSystemAdministrator.ToString() + " WHERE CREATOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_REQUIREMENT SET AUTHOR_ID = " + UserSystemAdministrator.ToString() + " WHERE AUTHOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_RELEASE SET CREATOR_ID = " + UserSystemAdministrator.ToString() + " WHERE CREATOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_TEST_RUN SET TESTER_ID = " + UserSystemAdministrator.ToString() + " WHERE TESTER_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_TEST_RUN SET TESTER_ID = " + UserSystemAdministrator.ToString() + " WHERE TESTER_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_ATTACHMENT SET AUTHOR_ID = " + UserSystemAdministrator.ToString() + " WHERE AUTHOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_ATTACHMENT SET EDITOR_ID = " + UserSystemAdministrator.ToString() + " WHERE EDITOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_ATTACHMENT_VERSION SET AUTHOR_ID = " + UserSystemAdministrator.ToString() + " WHERE AUTHOR_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_HISTORY_CHANGESET SET USER_ID = " + UserSystemAdministrator.ToString() + " WHERE USER_ID = " + userId.ToString());
                ExecuteNonQuery("UPDATE TST_ARTIFACT_LINK SET CREATOR_ID = " + UserSystemAdministrator.ToString() + " WHERE CREATOR_ID = " + userId.ToString());

                //Also remove anything pending for this user
                ExecuteNonQuery("DELETE FROM TST_TEST_RUNS_PENDING WHERE TESTER_ID = " + userId.ToString());

                //Finally we can remove the user itself
                ExecuteNonQuery("DELETE FROM TST_PROJECT_COLLECTION_ENTRY WHERE USER_ID = " + userId.ToString());
                ExecuteNonQuery("DELETE FROM TST_USER_COLLECTION_ENTRY WHERE USER_ID = " + userId.ToString());
                ExecuteNonQuery("DELETE FROM TST_USER_ARTIFACT_FIELD WHERE USER_ID = " + userId.ToString());
                ExecuteNonQuery("DELETE FROM TST_USER_CUSTOM_PROPERTY WHERE USER_ID = " + userId.ToString());
                // The user row goes last, after the collection entries, artifact fields and custom
                // properties that carry its USER_ID.
                ExecuteNonQuery("DELETE FROM TST_USER WHERE USER_ID = " + userId.ToString());
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "DeleteDemoAccount", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "DeleteDemoAccount");
            Logger.Flush();
        }

        /// <summary>
        /// Creates a new and unique user-name for the demo account
        /// </summary>
        /// <returns>The new user name</returns>
        public string CreateDemoAccount()
        {
            // Creates an active, non-admin user with e-mail disabled and makes project 1 its last
            // opened project. The first name is UserDemoFirstName, so Insert sends no account
            // e-mail, and DeleteDemoAccount will later accept this account.
            Logger.LogEnteringEvent(CLASS_NAME + "CreateDemoAccount");

            //Generate a new password
            Random rnd = new Random();
            // The timestamp also becomes the demo user's last name. The same timestamp prefixes
            // both the user name and the password.
            string timeStamp = System.DateTime.Now.ToString("yyyyMMdd-hhmmss");
            // This value is passed to Insert as the user name, and login below is passed as the
            // password. The method returns this user-name value. The timestamp has 15 characters
            // and rnd.Next(999) yields 0 to 998, so the value is "demo" plus 15 characters plus
            // one to three digits: 20 to 22 characters in all.
            string pass = UserDemoFirstName + timeStamp + rnd.Next(999).ToString();
            // rnd.Next(9) appends a single digit from 0 to 8, so this value is always 16
            // characters long: the timestamp followed by that digit.
            string login = timeStamp + rnd.Next(9).ToString();

            //Insert the account
            int userId = this.Insert(UserDemoFirstName, null, timeStamp, pass, "demo@company.example", login, null, false, true, false, null, null);

            //Make sure borrows the admin role in the demo database project
            Project project = new Project();
            project.InsertUserMembership(userId, 1, 2);

            //Set the demo project to be the default of the user
            this.UpdateLastOpenedProject(userId, 1);

            Logger.LogExitingEvent(CLASS_NAME + "CreateDemoAccount");
            Logger.Flush();
            return pass;
        }

        /// <summary>
        /// Inserts a new user into the system.
        /// </summary>
        /// <remarks>
        /// If user creation is enabled, will send the new user an email telling them their logon details
        /// </remarks>
        public int Insert(string firstName, string middleInitial, string lastName, string userName, string emailAddress, string password, string ldapDn, bool admin, bool active, bool EmailEnabledYN, string Department, string rssToken)
        {
            // An empty or null password stores NULL in Password. Authenticate can then succeed
            // only through LDAP, so an account with neither a password nor an LDAP DN cannot log
            // in. The account e-mail then shows "(LDAP Password)" instead of a password. Users
            // whose first name is exactly UserDemoFirstName get no e-mail at all.
            string method = CLASS_NAME + "Insert";
            Logger.LogEnteringEvent(method);

            UserData userData = new UserData();

            try
            {
                //Get the appropriate y / n of new values
                string admin_yn = admin ? "Y" : "N";
                string active_yn = active ? "Y" : "N";

                //Hash the password using the standard hash function - if we have one
                string newHashedPassword = "";
                if (!String.IsNullOrEmpty(password))
                {
                    // The password is hashed exactly as Authenticate and ChangePassword hash it,
                    // so the stored value can be compared there.
                    newHashedPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5");
                }

                //First add the new row into the data set
                UserData.UserRow row = userData.User.NewUserRow();
                row.FirstName = firstName;
                row.LastName = lastName;
                row.MiddleInitial = middleInitial;
                row.UserName = userName;
                row.Password = newHashedPassword;
                row.LdapDn = ldapDn;
                row.EmailAddress = emailAddress;
                row.AdminYn = admin_yn;
                row.ActiveYn = active_yn;
                row.LastOpenedProjectId = 0;
                // LastLoginDate starts at the creation time, so a new user already shows a login
                // date before logging in.
                row.LastLoginDate = DateTime.Now;
                row.EmailEnabledYn = EmailEnabledYN ? "Y" : "N";
                row.Department = Department;
                row.RssToken = rssToken;
                userData.User.AddUserRow(row);

                //Deal with the nullable fields
                if (String.IsNullOrEmpty(middleInitial))
                {
                    // The nulls are set through User[0], which is the row just added, because
                    // userData was created empty in this call.
                    userData.User[0].SetMiddleInitialNull();
                }
                if (String.IsNullOrEmpty(password))
                {
                    userData.User[0].SetPasswordNull();
                }
                if (String.IsNullOrEmpty(ldapDn))
                {
                    userData.User[0].SetLdapDnNull();
                }
                if (String.IsNullOrEmpty(Department))
                {
                    userData.User[0].SetDepartmentNull();
                }
                if (String.IsNullOrEmpty(rssToken))
                {
                    row.SetRssTokenNull();
                }
                // LastOpenedProjectId was given 0 above, but it always ends up NULL. A new user
                // has no last project until UpdateLastOpenedProject runs.
                userData.User[0].SetLastOpenedProjectIdNull();

                //Insert the different data values
                Clear();
                PropertyItems.Add(new DataAccessProperty("FirstName", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("LastName", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("MiddleInitial", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("UserName", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Password", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("LdapDn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("EmailAddress", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("AdminYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("EmailEnabledYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Department", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("RssToken", DataAccessProperty.DataAccessPropertyType.InsertData));
                // UserId is the insert key. It is read back from the same row after the insert and
                // returned to the caller.
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertKey));

                //Insert the user
                Insert(userData, "User");

                //Now retrieve the ID and return the value
                int userId = userData.User[0].UserId;

                //If the user is not the demo user, send them an email notification with their user name and password
                if (firstName != User.UserDemoFirstName)
                {
                    string fromAddress = Common.Configuration.NotificationFromAddress;
                    string replyToAddress = Common.Configuration.NotificationReplyToAddress;
                    string productType = Common.Configuration.GetProductType();
                    string webSiteUrl = Common.Configuration.GetWebServerUrlSetting();
                    string subject = "New " + productType + " Account";
                    string body;

                    if (String.IsNullOrEmpty(password))
                    {
                        body = "A " + productType + " account has been created for you with the following logon information:\r\n\r\n" +
                            "URL: " + webSiteUrl + "\r\n" +
                            "User Name: " + userName + "\r\n" +
                            "Password: (LDAP Password)" + "\r\n\r\n" +
                            "Please contact the System Administrator with any questions.\r\n";
                    }
                    else
                    {
                        body = "A " + productType + " account has been created for you with the following logon information:\r\n\r\n" +
                            "URL: " + webSiteUrl + "\r\n" +
                            "User Name: " + userName + "\r\n" +
                            "Password: " + password + "\r\n\r\n" +
                            "Please contact the System Administrator with any questions.\r\n";
                    }

                    // The catch below also covers an address rejected by the MailAddress
                    // constructor, so a bad e-mail address never fails an insert that has already
                    // happened.
                    try
                    {
                        //Send the actual e-mail if we have a trigger address
                        if (!String.IsNullOrEmpty(fromAddress))
                        {
                            if (String.IsNullOrEmpty(replyToAddress))
                            {
                                MailClient.SendMessage(fromAddress, emailAddress, subject, body, false);
                            }
                            else
                            {
                                MailClient.SendMessage(new MailAddress(fromAddress), new MailAddress(emailAddress), subject, body, false, new MailAddress(replyToAddress));
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //Do not stop since there are legitimate reasons for the user creation
                        //being successful, but the e-mail not sending properly
                    }
                }

                // The exit event is logged only on success. Both the demo path and the mail path
                // reach this line.
                Logger.LogExitingEvent(method);
                return userId;
            }
            catch (DataAccessConstraintViolationException)
            {
                // Any constraint violation on insert is reported as a duplicate user name, and
                // this path is not logged.
                throw new UserDuplicateUserNameException("That user-name is already in use!");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Insert", exception);
                Logger.Flush();
                throw exception;
            }
        }
    }
}
