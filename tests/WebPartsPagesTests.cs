/*
 * Drives the running web site over HTTP with an administrator session. The checks confirm that
 * pages showing web parts read and write the same database the tests query directly through
 * Npgsql. The one-time setup runs the start script from the folder two levels above the test
 * binaries, logs in, and keeps that client for every test; teardown runs the stop script with
 * --web-only. Each test seeds rows with Sql, acts through the pages, and checks both the returned
 * HTML and the database. Three of the four tests delete their program rows in a finally block.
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
    /// The pages and web parts that wait on the web parts stand-in, through the site started by start.sh (on the
    /// port of the administration pages' tests; the tests' database): MembershipAdd adds a user to a program; the
    /// administration home lists the locked-out users; the program home lists the program's recent builds
    /// </summary>
    [TestFixture]
    public class WebPartsPagesTests
    {
        /// <summary>
        /// The port can be overridden through ELSALIX_TEST_PORT, otherwise 8193 is used; the site
        /// started in setup must listen on the same port. CONTENT is the prefix ASP.NET gives the
        /// form field names of controls inside the main content placeholder.
        /// </summary>
        private static readonly string PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_PORT") ?? "8193";
        private const string CONTENT = "ctl00$cplMainContent$";

        private string root;
        private AdministrationSiteClient site;

        [OneTimeSetUp]
        public void StartTheSiteAndLogIn()
        {
            // Two levels above the test binaries' folder; both scripts are run from there.
            this.root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            AdministrationPagesSiteTests.Run(this.root, "./start.sh", "");

            this.site = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            this.site.Get("/Login.aspx");
            this.site.PostBack(new Dictionary<string, string>
            {
                { CONTENT + "LoginUser$UserName", "administrator" },
                { CONTENT + "LoginUser$Password", "PleaseChange" },
                { CONTENT + "LoginUser$LoginButton", "Login" }
            });
            // A successful log-in leaves the log-in page, so a URL still on Login.aspx means the
            // credentials were refused.
            StringAssert.DoesNotContain("Login.aspx", this.site.Url, "The log-in failed");
        }

        [OneTimeTearDown]
        public void StopTheSite()
        {
            // root stays null only if setup failed before setting it, and then nothing is stopped.
            if (this.root != null)
            {
                AdministrationPagesSiteTests.Run(this.root, "./stop.sh", "--web-only");
            }
        }

        /// <summary>
        /// Runs a statement on the site's database; returns the first value (null if none). It takes no part in an
        /// ambient transaction another test may have left on the thread.
        /// </summary>
        private static object Sql(string sql, params object[] values)
        {
            // Uses the same Configuration call as the site, so the checks see the site's database;
            // each call opens and disposes its own connection.
            string siteDatabase = Configuration.GetConnectionStringSetting();
            using (NpgsqlConnection connection = new NpgsqlConnection(siteDatabase))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                {
                    // The values are bound by index, so the SQL must refer to them as @p0, @p1 and
                    // so on, in argument order.
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                // ExecuteScalar gives the first column of the first row, null when no row comes
                // back, and DBNull.Value for an SQL NULL.
                return command.ExecuteScalar();
            }
        }

        /// <summary>A user in the site's database (his password matches nothing typed)</summary>
        private static int CreateUser(string prefix, out string userName)
        {
            // The user name is the prefix followed by 8 GUID hex digits, e.g. "member1a2b3c4d";
            // the email address reuses it with @localhost.
            userName = prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
            int userId = (int)Sql("INSERT INTO TST_USER (USER_NAME, PASSWORD, EMAIL_ADDRESS) VALUES (@p0, 'X', @p1) RETURNING USER_ID", userName, userName + "@localhost");
            // The profile row gives the user a first and last name alongside the login row.
            Sql("INSERT INTO TST_USER_PROFILE (USER_ID, FIRST_NAME, LAST_NAME) VALUES (@p0, 'Web', 'Parts')", userId);
            return userId;
        }

        private static int CreateProgram()
        {
            // Program names carry 6 GUID hex digits, so repeated runs create distinct programs.
            return (int)Sql("INSERT INTO TST_PROJECT_GROUP (NAME) VALUES (@p0) RETURNING PROJECT_GROUP_ID", "Web parts program " + Guid.NewGuid().ToString("N").Substring(0, 6));
        }

        [Test]
        public void MembershipAdd_FiltersAndAddsAUserToAProgram()
        {
            string userName;
            int userId = CreateUser("member", out userName);
            int programId = CreateProgram();
            string url = "/Administration/Program/MembershipAdd.aspx?projectGroupId=" + programId;
            try
            {
                //Filter the users on the new one's name (the filter is kept in the administrator's settings)
                this.site.Get(url);
                Assert.AreEqual(200, this.site.Status, this.site.Body);
                // Posts the filter box with the filter button, so the grid lists users by the new
                // name.
                this.site.PostBack(new Dictionary<string, string> { { CONTENT + "grdUserManagement$SubHeaderRow$txtUserNameFilter", userName }, { CONTENT + "btnFilter", "" } });
                StringAssert.Contains(userName, this.site.Body);
                // Each listed user row has a role dropdown whose field name ends in
                // $ddlProjectGroupRole, so counting those fields counts the rows.
                List<string> roles = AdministrationSiteClient.Fields(this.site.Body).Keys.Where(k => k.EndsWith("$ddlProjectGroupRole")).ToList();
                Assert.AreEqual(1, roles.Count, "Only the filtered user is listed");
                // The filter is stored as the UserName entry of the
                // ProjectGroupMembershipAdd.Filters collection of user 1.
                Assert.AreEqual(userName, Sql("SELECT UCE.ENTRY_VALUE FROM TST_USER_COLLECTION_ENTRY UCE INNER JOIN TST_USER_COLLECTION UCL ON UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                    "WHERE UCE.USER_ID = 1 AND UCL.NAME = 'ProjectGroupMembershipAdd.Filters' AND UCE.ENTRY_KEY = 'UserName'"));

                //Add him as an executive (role 2)
                this.site.PostBack(new Dictionary<string, string> { { roles[0], "2" }, { CONTENT + "btnAdd", "" } });
                // Choosing role 2 in the only row's dropdown and pressing Add must write that role
                // to the user's membership row in the program.
                Assert.AreEqual(2, Sql("SELECT PROJECT_GROUP_ROLE_ID FROM TST_PROJECT_GROUP_USER WHERE PROJECT_GROUP_ID = @p0 AND USER_ID = @p1", programId, userId));

                //Clearing the filters empties the kept filter
                this.site.Get(url);
                // The page is loaded again before clearing, so the post-back is made from a
                // freshly rendered form.
                this.site.PostBack(new Dictionary<string, string> { { CONTENT + "btnClearFilters", "" } });
                // A NULL column would come back as DBNull, not null, so this passes only when
                // clearing has removed the stored entry.
                Assert.IsNull(Sql("SELECT UCE.ENTRY_VALUE FROM TST_USER_COLLECTION_ENTRY UCE INNER JOIN TST_USER_COLLECTION UCL ON UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                    "WHERE UCE.USER_ID = 1 AND UCL.NAME = 'ProjectGroupMembershipAdd.Filters' AND UCE.ENTRY_KEY = 'UserName'"));
            }
            finally
            {
                // Membership rows are deleted before the program they point to; the created user
                // stays in the database.
                Sql("DELETE FROM TST_PROJECT_GROUP_USER WHERE PROJECT_GROUP_ID = @p0", programId);
                Sql("DELETE FROM TST_PROJECT_GROUP WHERE PROJECT_GROUP_ID = @p0", programId);
            }
        }

        /// <summary>
        /// Creates 16 users sharing a tag and moves to page 2 of the filtered grid, which must list
        /// fewer rows than page 1. Filtering again must then show page 1's row count.
        /// </summary>
        [Test]
        public void MembershipAdd_AFilterShowsTheFirstPageOfTheFilteredUsers()
        {
            string tag = "pg" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string userName;
            for (int i = 0; i < 16; i++)
            {
                CreateUser(tag, out userName);
            }
            int programId = CreateProgram();
            string filter = CONTENT + "grdUserManagement$SubHeaderRow$txtUserNameFilter";
            try
            {
                this.site.Get("/Administration/Program/MembershipAdd.aspx?projectGroupId=" + programId);
                this.site.PostBack(new Dictionary<string, string> { { filter, tag }, { CONTENT + "btnFilter", "" } });
                int firstPage = AdministrationSiteClient.Fields(this.site.Body).Keys.Count(k => k.EndsWith("$ddlProjectGroupRole"));

                //The second page of the 16 users
                this.site.PostBack(new Dictionary<string, string> { { "__EVENTARGUMENT", "Page$2" } }, CONTENT + "grdUserManagement");
                Assert.Less(AdministrationSiteClient.Fields(this.site.Body).Keys.Count(k => k.EndsWith("$ddlProjectGroupRole")), firstPage);

                //Filtering again shows the first page
                this.site.PostBack(new Dictionary<string, string> { { filter, tag }, { CONTENT + "btnFilter", "" } });
                Assert.AreEqual(firstPage, AdministrationSiteClient.Fields(this.site.Body).Keys.Count(k => k.EndsWith("$ddlProjectGroupRole")));
            }
            finally
            {
                // Clears the kept filter so later tests load the page without it; the 16 users
                // stay in the database.
                this.site.PostBack(new Dictionary<string, string> { { CONTENT + "btnClearFilters", "" } });
                Sql("DELETE FROM TST_PROJECT_GROUP WHERE PROJECT_GROUP_ID = @p0", programId);
            }
        }

        [Test]
        public void LockedOutUsers_ListsALockedOutUserUntilHeIsUnlocked()
        {
            string userName;
            int userId = CreateUser("locked", out userName);

            //Five wrong passwords on the log-in page lock the account
            for (int i = 0; i < 5; i++)
            {
                // Each attempt uses a new client, so the administrator's session is left out of
                // the failed log-ins.
                AdministrationSiteClient stranger = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
                stranger.Get("/Login.aspx");
                stranger.PostBack(new Dictionary<string, string>
                {
                    { CONTENT + "LoginUser$UserName", userName },
                    { CONTENT + "LoginUser$Password", "wrong" },
                    { CONTENT + "LoginUser$LoginButton", "Login" }
                });
            }
            // The test depends on five failed log-ins reaching the site's lockout limit.
            Assert.AreEqual(true, Sql("SELECT IS_LOCKED FROM TST_USER WHERE USER_ID = @p0", userId));

            //The administration home lists him in its web part, under its title, with a link to his details
            this.site.Get("/Administration/Default.aspx");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            // The web part's title comes from the site's resource strings, so the check follows
            // whatever text they hold.
            StringAssert.Contains(">" + global::Resources.Main.Admin_LockedOutUsers + "</a>", this.site.Body);
            StringAssert.Contains("UserDetailsEdit.aspx?userId=" + userId + "\">" + userName + "</a>", this.site.Body);

            //Unlocked (as the membership provider's UnlockUser does), he is no longer listed
            Sql("UPDATE TST_USER SET IS_LOCKED = FALSE, FAILED_PASSWORD_ATTEMPT_COUNT = 0 WHERE USER_ID = @p0", userId);
            this.site.Get("/Administration/Default.aspx");
            // Once unlocked, the user's name must not appear anywhere on the page.
            StringAssert.DoesNotContain(userName, this.site.Body);
        }

        [Test]
        public void ProgramHome_ListsTheProgramsRecentBuilds()
        {
            int programId = CreateProgram();
            // The project takes the lowest existing template id, so at least one template must
            // exist.
            int projectId = (int)Sql("INSERT INTO TST_PROJECT (PROJECT_GROUP_ID, PROJECT_TEMPLATE_ID, NAME) SELECT @p0, MIN(PROJECT_TEMPLATE_ID), 'Web parts project' FROM TST_PROJECT_TEMPLATE RETURNING PROJECT_ID", programId);
            int releaseId = (int)Sql("INSERT INTO TST_RELEASE (PROJECT_ID, CREATOR_ID, INDENT_LEVEL, NAME, VERSION_NUMBER, START_DATE, END_DATE, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, 1, 'AAA', 'Web parts release', '7.7.7', NOW(), NOW() + INTERVAL '30 days', NOW(), NOW(), NOW()) RETURNING RELEASE_ID", projectId);
            // Build status 7 is expected below to be rendered with the BuildStatusFailed class.
            int buildId = (int)Sql("INSERT INTO TST_BUILD (PROJECT_ID, RELEASE_ID, BUILD_STATUS_ID, NAME, CREATION_DATE, LAST_UPDATE_DATE) VALUES (@p0, @p1, 7, 'Web parts build', NOW(), NOW()) RETURNING BUILD_ID", projectId, releaseId);
            try
            {
                //The program's home lists its build: its project, release, name linked to its page, failed status
                this.site.Get("/pg/" + programId + ".aspx");
                Assert.AreEqual(200, this.site.Status, this.site.Body);
                // The project appears as a link whose text is PR followed by its id.
                StringAssert.Contains(">PR" + projectId + "</a>", this.site.Body);
                StringAssert.Contains("<td>7.7.7</td>", this.site.Body);
                StringAssert.Contains(projectId + "/Build/" + buildId + ".aspx\">Web parts build</a>", this.site.Body);
                StringAssert.Contains("<td class=\"BuildStatusFailed\">", this.site.Body);
                StringAssert.Contains(">" + global::Resources.Main.ProjectHome_RecentBuilds + "</a>", this.site.Body);
            }
            finally
            {
                // Child rows are deleted before their parents: build, release, project, then
                // program.
                Sql("DELETE FROM TST_BUILD WHERE BUILD_ID = @p0", buildId);
                Sql("DELETE FROM TST_RELEASE WHERE RELEASE_ID = @p0", releaseId);
                Sql("DELETE FROM TST_PROJECT WHERE PROJECT_ID = @p0", projectId);
                Sql("DELETE FROM TST_PROJECT_GROUP WHERE PROJECT_GROUP_ID = @p0", programId);
            }
        }
    }
}
