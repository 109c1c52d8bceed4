/*
 * Checks the log-in, log-out and password recovery pages over HTTP on a site run by start.sh,
 * which the fixture starts once and stops with stop.sh. Each test opens its own
 * AdministrationSiteClient, posts the form fields the pages expect and checks the URL it lands on
 * and the HTML it gets. Recovery inserts a user with an e-mail address straight into the site's
 * database, asks for a mail, and then looks for it in the folder where the site drops its mail
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branonor.ElsaLix.Common;
using Npgsql;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// The log-in pages through the site started by start.sh (on the port of the administration pages' tests; the tests' database)
    /// </summary>
    [TestFixture]
    public class LoginPagesTests
    {
        /// <summary>
        /// The port comes from an environment variable and falls back to 8193.
        /// </summary>
        private static readonly string PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_PORT") ?? "8193";
        /// <summary>
        /// Prefix of the posted field names of controls in the main content area; the field suffix
        /// completes each name.
        /// </summary>
        private const string CONTENT = "ctl00$cplMainContent$";
        private string root;

        [OneTimeSetUp]
        public void StartTheSite()
        {
            // The folder two levels above the test output folder, where start.sh and stop.sh are
            // run.
            this.root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            AdministrationPagesSiteTests.Run(this.root, "./start.sh", "");
        }

        [OneTimeTearDown]
        public void StopTheSite()
        {
            // The --web-only option is passed, so the stop is limited to what that option covers.
            AdministrationPagesSiteTests.Run(this.root, "./stop.sh", "--web-only");
        }

        private static AdministrationSiteClient LogIn(string userName, string password)
        {
            AdministrationSiteClient site = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            // Without a session, the start page is expected to redirect to the log-in page.
            site.Get("/");
            StringAssert.Contains("Login.aspx", site.Url);
            // Posts the user name, the password and the log-in button, so the page acts as if the
            // button was clicked.
            site.PostBack(new Dictionary<string, string>
            {
                { CONTENT + "LoginUser$UserName", userName },
                { CONTENT + "LoginUser$Password", password },
                { CONTENT + "LoginUser$LoginButton", "Login" }
            });
            return site;
        }

        [Test]
        public void LogIn_ReachesTheStartPage_AndLogOutEndsTheSession()
        {
            AdministrationSiteClient site = LogIn("administrator", "PleaseChange");
            // A good log-in is expected to land on the user's start page, which shows the user
            // name as a heading.
            StringAssert.EndsWith("/MyPage.aspx", site.Url);
            StringAssert.Contains("<h2>administrator</h2>", site.Body);

            site.Get("/Logout.aspx");
            // After log-out, a page that needs a session redirects to log-in again.
            site.Get("/Default.aspx");
            StringAssert.Contains("Login.aspx", site.Url);
        }

        [Test]
        public void LogIn_WithAWrongPassword_IsRefusedWithTheMessage()
        {
            // A random suffix makes sure the password is wrong.
            AdministrationSiteClient site = LogIn("administrator", "Wrong" + Guid.NewGuid().ToString("N"));
            StringAssert.Contains("Login.aspx", site.Url);
            StringAssert.Contains("<div class=\"Failure\">", site.Body);
            // The failure box must hold a message, not be empty.
            StringAssert.DoesNotContain("<div class=\"Failure\"></div>", site.Body);
        }

        [Test]
        public void PasswordRecovery_DropsAMailForAKnownUser()
        {
            //A user with an e-mail address in the site's database
            string userName = "recover" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Uses the same connection string setting as the site, so the site can find the
            // inserted user.
            string siteDatabase = Configuration.GetConnectionStringSetting();
            using (NpgsqlConnection connection = new NpgsqlConnection(siteDatabase))
            using (NpgsqlCommand command = new NpgsqlCommand(
                "INSERT INTO TST_USER (USER_NAME, PASSWORD, EMAIL_ADDRESS) VALUES (@Name, 'X', @Email) RETURNING USER_ID;", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("Name", userName);
                command.Parameters.AddWithValue("Email", userName + "@localhost");
                int userId = (int)command.ExecuteScalar();
                // A profile row is added too, with a first and last name.
                new NpgsqlCommand("INSERT INTO TST_USER_PROFILE (USER_ID, FIRST_NAME, LAST_NAME) VALUES (" + userId + ", 'Re', 'Cover')", connection).ExecuteNonQuery();
            }
            // Two seconds back, so a mail file written in the same second as this line still
            // passes the date filter below.
            DateTime before = DateTime.Now.AddSeconds(-2);

            AdministrationSiteClient site = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            site.Get("/EmailPassword.aspx");
            // The field's full name is read from the page's form, taking the first field ending in
            // $UserName.
            string userNameField = AdministrationSiteClient.Fields(site.Body).Keys.First(k => k.EndsWith("$UserName"));
            site.PostBack(new Dictionary<string, string>
            {
                { userNameField, userName },
                { userNameField.Replace("$UserName", "$SubmitButton"), "Send" }
            });

            // Only mail files written since before the request are read, and any one holding the
            // user's address passes.
            bool mailed = new DirectoryInfo("/tmp/elsalix/mail").GetFiles("*.eml")
                .Where(f => f.LastWriteTime >= before)
                .Any(f => File.ReadAllText(f.FullName).Contains(userName + "@localhost"));
            // On failure, the page's HTML is shown in the message.
            Assert.IsTrue(mailed, site.Body);
        }
    }
}
