using System;
using System.Data;
using System.Web.Security;							//Needed For Security Hashing
using System.Collections;
using NUnit.Framework;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.AddOns.ElsaLixNUnitAddIn.ElsaLixFramework;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.TestSuite
{
	/// <summary>
	/// Unit-tests the Username class
	/// </summary>
	[TestFixture()]
    [ElsaLixConfiguration("https://tracker.example/Internal", "testrunner", "PASSWORD_PLACEHOLDER", 6, 22)]
    public class UserTest : DataAccess
	{
		/// <summary>
		/// These ids and names must match the seeded test database. Fred Bloggs is 2, Joe Smith is
		/// 3, and the System Administrator is 1 (see _09).
		/// </summary>
		private const int PROJECT_ID = 1;
		private const int USER_ID_FRED_BLOGGS = 2;
        private const int USER_ID_JOE_SMITH = 3;
		/// <summary>
		/// These fields are static so values set in one test stay visible to later ones;
		/// userDataSet and lookupDataSet are reassigned before each use.
		/// </summary>
		protected static User user;
		protected static UserData userDataSet;
		protected static DataSet lookupDataSet;
        /// <summary>
        /// userId is set by _07_CreateNewUser and read by _XX_CleanUp. It stays 0 if the insert
        /// never ran, so the cleanup then deletes only a row with USER_ID 0, if one exists.
        /// </summary>
        protected static int userId = 0;

		/// <summary>
		/// A fresh User object is built before every test, but the database rows are shared. Each
		/// test that edits seed data must restore it, or the fixed counts and values in later tests
		/// will fail.
		/// </summary>
		[SetUp()]
		public void Init()
		{
			// Initialize the current Username and test objects
            user = new User();
        }

        #region TC034 - Lookup

        /// <summary>
        /// TC034 - Tests that look-up data can be retrieved
        /// </summary>
        [Test()]
        [ElsaLixCase(34)]
        public void _01_LookupRetrieves()
        {
            //Retrieve all users and check
            lookupDataSet = user.RetrieveActiveLookup();
            // The seed data has three active users in the lookup and four rows in Retrieve(null).
            // Rows come back with Fred Bloggs first.
            Assert.AreEqual(3, lookupDataSet.Tables["User"].Rows.Count);
            Assert.AreEqual(UserTest.USER_ID_FRED_BLOGGS, lookupDataSet.Tables["User"].Rows[0]["UserId"]);
            Assert.AreEqual("Fred Bloggs", lookupDataSet.Tables["User"].Rows[0]["Name"]);

            //Retrieve users by project and check
            lookupDataSet = user.RetrieveActiveByProjectId(PROJECT_ID);
            Assert.AreEqual(3, lookupDataSet.Tables["User"].Rows.Count);
            Assert.AreEqual(UserTest.USER_ID_FRED_BLOGGS, lookupDataSet.Tables["User"].Rows[0]["UserId"]);
            Assert.AreEqual("Fred Bloggs", lookupDataSet.Tables["User"].Rows[0]["Name"]);
        }

        #endregion

        #region TC085 - Authentication

        /// <summary>
        /// TC085 - Tests that valid users can be authenticated and invalid ones rejected
        /// </summary>
        [Test()]
        [ElsaLixCase(85)]
        public void _02_Authentication()
        {
            //Users should be able to login with the the accounts administrator, fredbloggs, joesmith

            Assert.IsTrue(user.Authenticate("administrator", "PleaseChange"));
            // Username matching ignores case: "Administrator" and "JOESMITH" must succeed.
            // Password matching is case-sensitive, as the failures below show.
            Assert.IsTrue(user.Authenticate("Administrator", "PleaseChange"));
            Assert.IsTrue(user.Authenticate("fredbloggs", "fredbloggs"));
            Assert.IsTrue(user.Authenticate("joesmith", "joesmith"));
            Assert.IsTrue(user.Authenticate("JOESMITH", "joesmith"));

            Assert.IsFalse(user.Authenticate("administrator", "pleasechange"));
            // An empty password must fail even for an existing account.
            Assert.IsFalse(user.Authenticate("administrator", ""));
            Assert.IsFalse(user.Authenticate("rogerramjet", "rogerramjet"));
            Assert.IsFalse(user.Authenticate("fredbloggs", "joesmith"));
            Assert.IsFalse(user.Authenticate("joesmith", "fredbloggs"));
            // Same letters in a different case must not authenticate.
            Assert.IsFalse(user.Authenticate("fredbloggs", "FredBloggs"));
        }
        #endregion

        #region TC086 - Retrieval

        /// <summary>
        /// TC086 - Tests that users can be retrieved by id, name, project, for all users, with parameters, by email, etc
        /// </summary>
        [Test()]
        [ElsaLixCase(86)]
        public void _03_Retrieves()
        {
            //Check that the by-username retrieval works
            userDataSet = user.RetrieveByUserName("joesmith");
            Assert.AreEqual(USER_ID_JOE_SMITH, userDataSet.User[0].UserId);
            Assert.AreEqual("Joe", userDataSet.User[0].FirstName);
            Assert.AreEqual("Smith", userDataSet.User[0].LastName);
            Assert.AreEqual("P", userDataSet.User[0].MiddleInitial);
            Assert.AreEqual("joesmith", userDataSet.User[0].UserName);
            // Passwords are stored as FormsAuthentication's MD5 hash of the plain text, so the
            // expected value is computed the same way rather than written as a literal.
            Assert.AreEqual(FormsAuthentication.HashPasswordForStoringInConfigFile("joesmith", "md5"), userDataSet.User[0].Password);
            Assert.AreEqual("Joe P Smith", userDataSet.User[0].FullName);
            Assert.AreEqual("joesmith@testmail.example", userDataSet.User[0].EmailAddress);
            Assert.AreEqual(1, userDataSet.User[0].LastOpenedProjectId);
            Assert.AreEqual("N", userDataSet.User[0].AdminYn);
            Assert.AreEqual("Y", userDataSet.User[0].ActiveYn);
            Assert.IsFalse(userDataSet.User[0].IsLastLoginDateNull());
            Assert.IsTrue(userDataSet.User[0].IsLdapDnNull());

            //Check that the by-username retrieval works
            userDataSet = user.RetrieveByUserName("fredbloggs");
            Assert.AreEqual(USER_ID_FRED_BLOGGS, userDataSet.User[0].UserId);
            Assert.AreEqual("Fred", userDataSet.User[0].FirstName);
            Assert.AreEqual("Bloggs", userDataSet.User[0].LastName);
            Assert.IsTrue(userDataSet.User[0].IsMiddleInitialNull());
            Assert.AreEqual("fredbloggs", userDataSet.User[0].UserName);
            Assert.AreEqual(FormsAuthentication.HashPasswordForStoringInConfigFile("fredbloggs", "md5"), userDataSet.User[0].Password);
            Assert.AreEqual("Fred Bloggs", userDataSet.User[0].FullName);
            Assert.AreEqual("fredbloggs@testmail.example", userDataSet.User[0].EmailAddress);
            Assert.IsTrue(userDataSet.User[0].IsLastOpenedProjectIdNull());
            Assert.AreEqual("N", userDataSet.User[0].AdminYn);
            Assert.AreEqual("Y", userDataSet.User[0].ActiveYn);
            Assert.IsFalse(userDataSet.User[0].IsLastLoginDateNull());
            Assert.IsTrue(userDataSet.User[0].IsLdapDnNull());

            //Check that the retrieval by id works
            userDataSet = user.RetrieveById(USER_ID_JOE_SMITH);
            Assert.AreEqual(USER_ID_JOE_SMITH, userDataSet.User[0].UserId);
            Assert.AreEqual("Joe", userDataSet.User[0].FirstName);
            Assert.AreEqual("Smith", userDataSet.User[0].LastName);
            Assert.AreEqual("P", userDataSet.User[0].MiddleInitial);
            Assert.AreEqual("joesmith", userDataSet.User[0].UserName);
            Assert.AreEqual(FormsAuthentication.HashPasswordForStoringInConfigFile("joesmith", "md5"), userDataSet.User[0].Password);
            Assert.AreEqual("Joe P Smith", userDataSet.User[0].FullName);
            Assert.AreEqual("joesmith@testmail.example", userDataSet.User[0].EmailAddress);
            Assert.AreEqual(1, userDataSet.User[0].LastOpenedProjectId);
            Assert.AreEqual("N", userDataSet.User[0].AdminYn);
            Assert.AreEqual("Y", userDataSet.User[0].ActiveYn);
            Assert.IsFalse(userDataSet.User[0].IsLastLoginDateNull() );
            Assert.IsTrue(userDataSet.User[0].IsLdapDnNull());

            //Check that the retrieval by id works
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            Assert.AreEqual(USER_ID_FRED_BLOGGS, userDataSet.User[0].UserId);
            Assert.AreEqual("Fred", userDataSet.User[0].FirstName);
            Assert.AreEqual("Bloggs", userDataSet.User[0].LastName);
            Assert.IsTrue(userDataSet.User[0].IsMiddleInitialNull());
            Assert.AreEqual("fredbloggs", userDataSet.User[0].UserName);
            Assert.AreEqual(FormsAuthentication.HashPasswordForStoringInConfigFile("fredbloggs", "md5"), userDataSet.User[0].Password);
            Assert.AreEqual("Fred Bloggs", userDataSet.User[0].FullName);
            Assert.AreEqual("fredbloggs@testmail.example", userDataSet.User[0].EmailAddress);
            Assert.IsTrue(userDataSet.User[0].IsLastOpenedProjectIdNull());
            Assert.AreEqual("N", userDataSet.User[0].AdminYn);
            Assert.AreEqual("Y", userDataSet.User[0].ActiveYn);
            Assert.IsFalse(userDataSet.User[0].IsLastLoginDateNull());
            Assert.IsTrue(userDataSet.User[0].IsLdapDnNull());

            //Check that the retrieval of all users works
            userDataSet = user.Retrieve(null);
            // Expects exactly four users. This runs before _07 inserts jjones, and the test order
            // keeps that user out of the count.
            Assert.AreEqual(4, userDataSet.User.Count);
            Assert.AreEqual("Fred Bloggs", userDataSet.User[0].FullName);
            // Index 3 is the last of the four rows. The expected order has Fred first and the
            // System Administrator last.
            Assert.AreEqual("System Administrator", userDataSet.User[3].FullName);

            //Carry out a parameterized search
            Hashtable parameters = new Hashtable();
            // All criteria must hold at once. Only Joe P Smith matches every partial value given,
            // so one row is expected.
            parameters.Add("FirstName", "J");
            parameters.Add("MiddleInitial", "P");
            parameters.Add("LastName", "S");
            parameters.Add("UserName", "j");
            parameters.Add("AdminYn", "N");
            parameters.Add("ActiveYn", "Y");
            userDataSet = user.Retrieve(parameters);
            Assert.AreEqual(1, userDataSet.User.Count);
            Assert.AreEqual("Joe P Smith", userDataSet.User[0].FullName);

            //Carry out a multiple user retrieval
            System.Collections.ArrayList userIds = new ArrayList();
            userIds.Add(USER_ID_FRED_BLOGGS);
            userIds.Add(USER_ID_JOE_SMITH);
            // Rows are expected in the same order as the ids given: Fred (2) then Joe (3).
            userDataSet = user.RetrieveByIds(userIds);
            Assert.AreEqual(2, userDataSet.User.Count);
            Assert.AreEqual("fredbloggs", userDataSet.User[0].UserName);
            Assert.AreEqual("joesmith", userDataSet.User[1].UserName);
        }

        #endregion

        #region TC087 - Edit Profile

        /// <summary>
        /// TC087 - Tests that users can have their profile edited and passowrd modified
        /// </summary>
        [Test()]
        [ElsaLixCase(87)]
        public void _04_EditProfile()
        {
            //Retrieve the record and change it slightly
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            // Fred's row is changed here and put back below. If an assert fails between the two
            // updates, the restore is skipped and the later tests that expect the original Fred
            // will fail too.
            userDataSet.User[0].FirstName = "Samuel";
            userDataSet.User[0].MiddleInitial = "S";
            userDataSet.User[0].LastName = "Smithers";
            userDataSet.User[0].UserName = "samsmithers";
            userDataSet.User[0].LastOpenedProjectId = 2;
            userDataSet.User[0].EmailAddress = "samsmithers@testmail.example";
            userDataSet.User[0].AdminYn = "Y";
            userDataSet.User[0].ActiveYn = "N";
            userDataSet.User[0].LdapDn = "CN=samsmithers,CN=Users,CN=ElsaLix,O=Branonor,C=US";
            user.Update(userDataSet);

            //Retrieve and check the changed fields
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            Assert.AreEqual(USER_ID_FRED_BLOGGS, userDataSet.User[0].UserId);
            Assert.AreEqual("Samuel", userDataSet.User[0].FirstName);
            Assert.AreEqual("Smithers", userDataSet.User[0].LastName);
            Assert.IsFalse(userDataSet.User[0].IsMiddleInitialNull());
            Assert.AreEqual("samsmithers", userDataSet.User[0].UserName);
            Assert.AreEqual("Samuel S Smithers", userDataSet.User[0].FullName);
            Assert.AreEqual("samsmithers@testmail.example", userDataSet.User[0].EmailAddress);
            Assert.AreEqual(2, userDataSet.User[0].LastOpenedProjectId);
            Assert.AreEqual("Y", userDataSet.User[0].AdminYn);
            Assert.AreEqual("N", userDataSet.User[0].ActiveYn);
            Assert.AreEqual("CN=samsmithers,CN=Users,CN=ElsaLix,O=Branonor,C=US", userDataSet.User[0].LdapDn);

            //Restore back to the original values
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            userDataSet.User[0].FirstName = "Fred";
            // Null values are restored with the Set...Null methods. The typed row setters cannot
            // store DBNull, so assigning a value here would not bring back the original null
            // columns.
            userDataSet.User[0].SetMiddleInitialNull();
            userDataSet.User[0].LastName = "Bloggs";
            userDataSet.User[0].UserName = "fredbloggs";
            userDataSet.User[0].EmailAddress = "fredbloggs@testmail.example";
            userDataSet.User[0].AdminYn = "N";
            userDataSet.User[0].ActiveYn = "Y";
            // LastOpenedProjectId was set to 2 above. Clearing it restores Fred's seeded state,
            // which _03 expects to be null.
            userDataSet.User[0].SetLastOpenedProjectIdNull();
            userDataSet.User[0].SetLdapDnNull();
            user.Update(userDataSet);

            //Retrieve and check the changed fields
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            Assert.AreEqual(USER_ID_FRED_BLOGGS, userDataSet.User[0].UserId);
            Assert.AreEqual("Fred", userDataSet.User[0].FirstName);
            Assert.AreEqual("Bloggs", userDataSet.User[0].LastName);
            Assert.IsTrue(userDataSet.User[0].IsMiddleInitialNull());
            Assert.AreEqual("fredbloggs", userDataSet.User[0].UserName);
            Assert.AreEqual("Fred Bloggs", userDataSet.User[0].FullName);
            Assert.AreEqual("fredbloggs@testmail.example", userDataSet.User[0].EmailAddress);
            Assert.IsTrue(userDataSet.User[0].IsLastOpenedProjectIdNull());
            Assert.AreEqual("N", userDataSet.User[0].AdminYn);
            Assert.AreEqual("Y", userDataSet.User[0].ActiveYn);
            Assert.IsTrue(userDataSet.User[0].IsLdapDnNull());

            //Test that we get an error if we make a duplicate username
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            // The rename to an existing username must throw UserDuplicateUserNameException.
            // Because the update fails, Fred's stored row keeps "fredbloggs".
            userDataSet.User[0].UserName = "joesmith";
            bool exceptionThrown = false;
            try
            {
                user.Update(userDataSet);
            }
            catch (UserDuplicateUserNameException)
            {
                exceptionThrown = true;
            }
            Assert.IsTrue(exceptionThrown, "System shouldn't allow duplicate user-names to be updated");

            //Change the password and test we can log-in
            user.ChangePassword(USER_ID_FRED_BLOGGS, "fredbloggs", "fredbloggs2");
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            Assert.AreEqual(FormsAuthentication.HashPasswordForStoringInConfigFile("fredbloggs2", "md5"), userDataSet.User[0].Password);

            //Test an incorrect password change
            bool errorCaught = false;
            try
            {
                // "fredbloggs" is no longer current after the change above, so this call must be
                // rejected.
                user.ChangePassword(USER_ID_FRED_BLOGGS, "fredbloggs", "fredbloggs3");
            }
            catch (UserOldPasswordIncorrectException ex)
            {
                // Both the exception type and its exact message are checked. A reworded message
                // makes this test fail.
                errorCaught = (ex.Message == "Old Password Incorrect");
            }
            finally
            {
                // The assert is in finally, so any other exception type is replaced by this assert
                // failure instead of surfacing on its own.
                Assert.AreEqual(true, errorCaught, "Should not be able to change password if current one incorrectly supplied");
            }

            //The current password should still be fredbloggs2
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            Assert.AreEqual(FormsAuthentication.HashPasswordForStoringInConfigFile("fredbloggs2", "md5"), userDataSet.User[0].Password);

            //Change the password back and test we can log-in.
            user.ChangePassword(USER_ID_FRED_BLOGGS, "fredbloggs");
            userDataSet = user.RetrieveById(USER_ID_FRED_BLOGGS);
            Assert.AreEqual(FormsAuthentication.HashPasswordForStoringInConfigFile("fredbloggs", "md5"), userDataSet.User[0].Password);
        }

        #endregion

        #region TC088 - Update Last Opened Project

        /// <summary>
        /// TC088 - Tests that users can have their last opened project updated
        /// </summary>
        [Test()]
        [ElsaLixCase(88)]
        public void _05_UpdateLastOpenedProject()
        {
            //Retrieve the existing record
            userDataSet = user.RetrieveById(USER_ID_JOE_SMITH);
            // Joe's seeded last-opened project is 1. The test sets it to 2 and then back, so later
            // runs still start from 1.
            Assert.AreEqual(1, userDataSet.User[0].LastOpenedProjectId);

            //Change it to 2
            user.UpdateLastOpenedProject(USER_ID_JOE_SMITH, PROJECT_ID + 1);
            userDataSet = user.RetrieveById(USER_ID_JOE_SMITH);
            Assert.AreEqual(2, userDataSet.User[0].LastOpenedProjectId);

            //Change it back to 1
            user.UpdateLastOpenedProject(USER_ID_JOE_SMITH, PROJECT_ID);
            userDataSet = user.RetrieveById(USER_ID_JOE_SMITH);
            Assert.AreEqual(1, userDataSet.User[0].LastOpenedProjectId);
        }

        #endregion

        #region TC089 - Authorization

        /// <summary>
        /// TC089 - Tests that users can be authorized as administrators
        /// </summary>
        [Test()]
        [ElsaLixCase(89)]
        public void _06_Authorization()
        {
            bool authorized = false;

            //Check that Fred Bloggs (User id = 2) is authorized as an administrator
            authorized = user.Authorize(USER_ID_FRED_BLOGGS, USER_ID_JOE_SMITH);
            Assert.IsTrue(authorized, "Authorization failure");

            //Check that Joe Smith (User id = 3) is not authorized as an administrator
            authorized = user.Authorize(USER_ID_JOE_SMITH, USER_ID_JOE_SMITH);
            Assert.IsFalse(authorized, "Authorization failure");
        }

        #endregion

        #region TC090 - Create New User

        /// <summary>
        /// TC090 - Tests that new users can be created and duplicate user-names cannot be added
        /// </summary>
        [Test()]
        [ElsaLixCase(90)]
        public void _07_CreateNewUser()
        {
            //Create a new user
            userId = user.Insert("Jim", "", "Jones", "jjones", "jjones@testmail.example", "jonesrules", "", false, true);

            //Retrieve and test out
            userDataSet = user.RetrieveById(userId);
            Assert.AreEqual(userId, userDataSet.User[0].UserId);
            Assert.AreEqual("Jim", userDataSet.User[0].FirstName);
            Assert.AreEqual("Jones", userDataSet.User[0].LastName);
            Assert.IsTrue(userDataSet.User[0].IsMiddleInitialNull() );
            Assert.AreEqual("jjones", userDataSet.User[0].UserName);
            Assert.AreEqual("Jim Jones", userDataSet.User[0].FullName);
            Assert.AreEqual("jjones@testmail.example", userDataSet.User[0].EmailAddress);
            Assert.IsTrue(userDataSet.User[0].IsLastOpenedProjectIdNull());
            Assert.AreEqual("N", userDataSet.User[0].AdminYn);
            Assert.AreEqual("Y", userDataSet.User[0].ActiveYn);
            Assert.IsTrue(userDataSet.User[0].IsLdapDnNull());

            //Attempt to create a new user with the same username
            bool exceptionThrown = false;
            try
            {
                // The second insert reuses "jjones" and must throw. No second row is created, so
                // the cleanup only has to delete userId.
                user.Insert("Billy", "", "Bob", "jjones", "bbob@testmail.example", "billybob", "", false, true);
            }
            catch (UserDuplicateUserNameException)
            {
                exceptionThrown = true;
            }
            Assert.IsTrue(exceptionThrown, "System shouldn't allow duplicate user-names to be inserted");
        }

        #endregion

        #region TC091 - Demo Logins

        /// <summary>
        /// TC091 - Tests that the application can supply and delete demo login accounts
        /// </summary>
        [Test()]
        [ElsaLixCase(91)]
        public void _08_DemoLoginAccount()
        {
            //Call the function to create a demo login account
            string newDemoUsername = user.CreateDemoAccount();

            //Retrieve the details
            userDataSet = user.RetrieveByUserName(newDemoUsername);
            // The demo username is generated by CreateDemoAccount, so the id is looked up from the
            // returned name rather than fixed in advance.
            int demoUserId = userDataSet.User[0].UserId;

            //Demo accounts don't have anything associated with them (requirements,
            //test cases, etc.) so we can immediately delete them

            //First try a requirement collapse
            Requirement requirement = new Requirement();
            // Both collapse calls run for the demo user before DeleteDemoAccount, so the delete is
            // exercised after these calls were made with that user's id.
            requirement.Collapse(demoUserId, PROJECT_ID, 1);

            //Next a test case collapse
            TestCase testCase = new TestCase();
            testCase.Collapse(demoUserId, PROJECT_ID, 1);

            //Now attempt to delete it
            user.DeleteDemoAccount(demoUserId);

            //Finally attempt to delete a real user and make sure it fails
            bool exceptionThrown = false;
            try
            {
                // Joe Smith is a seeded real account. DeleteDemoAccount must refuse it with
                // UserCannotDeleteRealUserException.
                user.DeleteDemoAccount(USER_ID_JOE_SMITH);
            }
            catch (UserCannotDeleteRealUserException)
            {
                exceptionThrown = true;
            }
            Assert.IsTrue(exceptionThrown, "System shouldn't allow deletion of a real user account");
        }

        #endregion

        #region TC092 - Project Owners

        /// <summary>
        /// TC092 - Tests that users assigned to a project can be retrieved
        /// </summary>
        [Test()]
        [ElsaLixCase(92)]
        public void _09_RetrieveProjectOwners()
        {
            userDataSet = user.RetrieveOwnersByProjectId(1);
            Assert.AreEqual(1, userDataSet.User.Count);
            // Project 1 has exactly one owner in the seed data, the System Administrator with id
            // 1.
            Assert.AreEqual(1, userDataSet.User[0].UserId);
            Assert.AreEqual("System", userDataSet.User[0].FirstName);
            Assert.AreEqual("Administrator", userDataSet.User[0].LastName);
        }

        #endregion

        #region TC191 - Workflow Notify Lists

        /// <summary>
        /// TC191 - Tests that a notify list of people corresponding to different workflow roles can be retrieved
        /// </summary>
        [Test()]
        [ElsaLixCase(191)]
        public void _10_RetrieveWorkflowNotifyList()
        {
            userDataSet = user.RetrieveNotifyListForWorkflowRole(1, 3, 6);
            Assert.AreEqual(1, userDataSet.User.Count);
            Assert.AreEqual("Fred", userDataSet.User[0].FirstName);
            Assert.AreEqual("Bloggs", userDataSet.User[0].LastName);

            // A role combination with nobody to notify gives an empty table, not a null dataset,
            // so Count can be read directly.
            userDataSet = user.RetrieveNotifyListForWorkflowRole(1, 1, 2);
            Assert.AreEqual(0, userDataSet.User.Count);
        }

        #endregion

        #region TC327 - User's Persisted Settings

        /// <summary>
        /// TC327 - Tests that a user's settings can be stored and restored
        /// </summary>
        [Test()]
        [ElsaLixCase(327)]
        public void _11_StoreRetrieveUserSettings()
        {
            //Retrieve the settings
            UserSettingsCollection settings = new UserSettingsCollection(USER_ID_FRED_BLOGGS, "MyPage.MyProjects");
            // Restore loads the values saved for Fred under the "MyPage.MyProjects" key. The seed
            // data holds two entries.
            settings.Restore();

            Assert.AreEqual(2, settings.Count);
            Assert.AreEqual(true, (bool)settings["Visible"]);
            Assert.AreEqual(false, (bool)settings["Minimized"]);

            //Now update and save
            settings["Visible"] = false;
            // Removing a key and then calling Save drops it from storage, so the next Restore
            // returns only one entry.
            settings.Remove("Minimized");
            settings.Save();

            //Now check settings
            settings.Restore();
            Assert.AreEqual(1, settings.Count);
            Assert.AreEqual(false, (bool)settings["Visible"]);
            // Reading a key that is not present gives null rather than throwing.
            Assert.IsNull(settings["Minimized"]);

            //Update back to original
            settings["Visible"] = true;
            // Adding "Minimized" back and saving returns Fred's settings to the seeded two
            // entries, so the test can be run again.
            settings.Add("Minimized", false);
            settings.Save();

            //Now check settings
            settings.Restore();
            Assert.AreEqual(2, settings.Count);
            Assert.AreEqual(true, (bool)settings["Visible"]);
            Assert.AreEqual(false, (bool)settings["Minimized"]);
        }
        #endregion

        #region XX - Cleanup

        /// <summary>
        /// This test has no ElsaLixCase attribute, so its result is not reported to the tracking
        /// server. Its name sorts after _01 to _11, so it runs once the user created in _07 is no
        /// longer needed.
        /// </summary>
        [Test()]
        public void _XX_CleanUp()
        {
            //Delete the temporary record
            ExecuteNonQuery("DELETE FROM TST_USER WHERE USER_ID = " + userId.ToString());
        }

        #endregion
    }
}
