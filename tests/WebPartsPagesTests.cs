using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Branonor.ElsaLix.Common;
using Npgsql;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// The pages and web parts that wait on the web parts stand-in, through the site started by start.sh (on the
    /// port of the administration pages' tests; the tests' database): MembershipAdd adds a user to a
    /// program; LockedOutUsers and RecentBuilds, which no page places yet, on a page the test puts in the web root
    /// for its run (a WebPartManagerEx and a WebPartZoneEx holding the two controls)
    /// </summary>
    [TestFixture]
    public class WebPartsPagesTests
    {
        private static readonly string PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_PORT") ?? "8193";
        private const string CONTENT = "ctl00$cplMainContent$";
        private const string TEST_PAGE = "WebPartsTestPage.aspx";

        private const string TEST_PAGE_MARKUP =
            "<%@ Page Language=\"C#\" AutoEventWireup=\"true\" %>\n" +
            "<%@ Register TagPrefix=\"uc\" TagName=\"LockedOutUsers\" Src=\"~/UserControls/WebParts/Administration/LockedOutUsers.ascx\" %>\n" +
            "<%@ Register TagPrefix=\"uc\" TagName=\"RecentBuilds\" Src=\"~/UserControls/WebParts/ProjectGroupHome/RecentBuilds.ascx\" %>\n" +
            "<script runat=\"server\">\n" +
            "    protected void Page_Load(object sender, EventArgs e)\n" +
            "    {\n" +
            "        prtManager.WebPartDrillDown += delegate(object s, System.Web.UI.WebControls.WebParts.WebPartEventArgs a) { lblDrillDown.Text = \"DrillDown=\" + a.WebPart.Title; };\n" +
            "    }\n" +
            "</script>\n" +
            "<html><body><form id=\"frm\" runat=\"server\">\n" +
            "<asp:ScriptManager ID=\"ajxScriptManager\" runat=\"server\" />\n" +
            "<tstsc:WebPartManagerEx ID=\"prtManager\" runat=\"server\" />\n" +
            "<asp:Label ID=\"lblDrillDown\" runat=\"server\" />\n" +
            "<tstsc:WebPartZoneEx ID=\"prtZone\" runat=\"server\"><ZoneTemplate>\n" +
            "<uc:LockedOutUsers ID=\"ucLockedOutUsers\" runat=\"server\" Title=\"Locked Out Users\" />\n" +
            "<uc:RecentBuilds ID=\"ucRecentBuilds\" runat=\"server\" Title=\"Recent Builds\" />\n" +
            "</ZoneTemplate></tstsc:WebPartZoneEx>\n" +
            "</form></body></html>\n";

        private string root;
        private string testPage;
        private AdministrationSiteClient site;

        [OneTimeSetUp]
        public void StartTheSiteAndLogIn()
        {
            this.root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            this.testPage = Path.Combine(this.root, "003_BranonorElsaLixWeb", "src", TEST_PAGE);
            File.WriteAllText(this.testPage, TEST_PAGE_MARKUP);
            AdministrationPagesSiteTests.Run(this.root, "./start.sh", "");

            this.site = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            this.site.Get("/Login.aspx");
            this.site.PostBack(new Dictionary<string, string>
            {
                { CONTENT + "LoginUser$UserName", "administrator" },
                { CONTENT + "LoginUser$Password", "PleaseChange" },
                { CONTENT + "LoginUser$LoginButton", "Login" }
            });
            StringAssert.DoesNotContain("Login.aspx", this.site.Url, "The log-in failed");
        }

        [OneTimeTearDown]
        public void StopTheSite()
        {
            if (this.testPage != null)
            {
                File.Delete(this.testPage);
            }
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
            string siteDatabase = Configuration.GetConnectionStringSetting();
            using (NpgsqlConnection connection = new NpgsqlConnection(siteDatabase))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                return command.ExecuteScalar();
            }
        }

        /// <summary>A user in the site's database (his password matches nothing typed)</summary>
        private static int CreateUser(string prefix, out string userName)
        {
            userName = prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
            int userId = (int)Sql("INSERT INTO TST_USER (USER_NAME, PASSWORD, EMAIL_ADDRESS) VALUES (@p0, 'X', @p1) RETURNING USER_ID", userName, userName + "@localhost");
            Sql("INSERT INTO TST_USER_PROFILE (USER_ID, FIRST_NAME, LAST_NAME) VALUES (@p0, 'Web', 'Parts')", userId);
            return userId;
        }

        private static int CreateProgram()
        {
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
                this.site.PostBack(new Dictionary<string, string> { { CONTENT + "grdUserManagement$SubHeaderRow$txtUserNameFilter", userName }, { CONTENT + "btnFilter", "" } });
                StringAssert.Contains(userName, this.site.Body);
                List<string> roles = AdministrationSiteClient.Fields(this.site.Body).Keys.Where(k => k.EndsWith("$ddlProjectGroupRole")).ToList();
                Assert.AreEqual(1, roles.Count, "Only the filtered user is listed");
                Assert.AreEqual(userName, Sql("SELECT UCE.ENTRY_VALUE FROM TST_USER_COLLECTION_ENTRY UCE INNER JOIN TST_USER_COLLECTION UCL ON UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                    "WHERE UCE.USER_ID = 1 AND UCL.NAME = 'ProjectGroupMembershipAdd.Filters' AND UCE.ENTRY_KEY = 'UserName'"));

                //Add him as an executive (role 2)
                this.site.PostBack(new Dictionary<string, string> { { roles[0], "2" }, { CONTENT + "btnAdd", "" } });
                Assert.AreEqual(2, Sql("SELECT PROJECT_GROUP_ROLE_ID FROM TST_PROJECT_GROUP_USER WHERE PROJECT_GROUP_ID = @p0 AND USER_ID = @p1", programId, userId));

                //Clearing the filters empties the kept filter
                this.site.Get(url);
                this.site.PostBack(new Dictionary<string, string> { { CONTENT + "btnClearFilters", "" } });
                Assert.IsNull(Sql("SELECT UCE.ENTRY_VALUE FROM TST_USER_COLLECTION_ENTRY UCE INNER JOIN TST_USER_COLLECTION UCL ON UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                    "WHERE UCE.USER_ID = 1 AND UCL.NAME = 'ProjectGroupMembershipAdd.Filters' AND UCE.ENTRY_KEY = 'UserName'"));
            }
            finally
            {
                Sql("DELETE FROM TST_PROJECT_GROUP_USER WHERE PROJECT_GROUP_ID = @p0", programId);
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
                AdministrationSiteClient stranger = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
                stranger.Get("/Login.aspx");
                stranger.PostBack(new Dictionary<string, string>
                {
                    { CONTENT + "LoginUser$UserName", userName },
                    { CONTENT + "LoginUser$Password", "wrong" },
                    { CONTENT + "LoginUser$LoginButton", "Login" }
                });
            }
            Assert.AreEqual(true, Sql("SELECT IS_LOCKED FROM TST_USER WHERE USER_ID = @p0", userId));

            //The web part lists him in its zone, under its title, with a link to his details
            this.site.Get("/" + TEST_PAGE);
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.Contains(">Locked Out Users</a>", this.site.Body);
            StringAssert.Contains("UserDetailsEdit.aspx?userId=" + userId + "\">" + userName + "</a>", this.site.Body);

            //Unlocked (as the membership provider's UnlockUser does), he is no longer listed
            Sql("UPDATE TST_USER SET IS_LOCKED = FALSE, FAILED_PASSWORD_ATTEMPT_COUNT = 0 WHERE USER_ID = @p0", userId);
            this.site.Get("/" + TEST_PAGE);
            StringAssert.DoesNotContain(userName, this.site.Body);
        }

        [Test]
        public void RecentBuilds_ListsTheProgramsBuilds_AndItsTitleDrillsDown()
        {
            int programId = CreateProgram();
            int projectId = (int)Sql("INSERT INTO TST_PROJECT (PROJECT_GROUP_ID, PROJECT_TEMPLATE_ID, NAME) SELECT @p0, MIN(PROJECT_TEMPLATE_ID), 'Web parts project' FROM TST_PROJECT_TEMPLATE RETURNING PROJECT_ID", programId);
            int releaseId = (int)Sql("INSERT INTO TST_RELEASE (PROJECT_ID, CREATOR_ID, INDENT_LEVEL, NAME, VERSION_NUMBER, START_DATE, END_DATE, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, 1, 'AAA', 'Web parts release', '7.7.7', NOW(), NOW() + INTERVAL '30 days', NOW(), NOW(), NOW()) RETURNING RELEASE_ID", projectId);
            int buildId = (int)Sql("INSERT INTO TST_BUILD (PROJECT_ID, RELEASE_ID, BUILD_STATUS_ID, NAME, CREATION_DATE, LAST_UPDATE_DATE) VALUES (@p0, @p1, 7, 'Web parts build', NOW(), NOW()) RETURNING BUILD_ID", projectId, releaseId);
            try
            {
                //The program's build: its project, release, name linked to its page, failed status
                this.site.Get("/" + TEST_PAGE + "?projectGroupId=" + programId);
                Assert.AreEqual(200, this.site.Status, this.site.Body);
                StringAssert.Contains(">PR" + projectId + "</a>", this.site.Body);
                StringAssert.Contains("<td>7.7.7</td>", this.site.Body);
                StringAssert.Contains(projectId + "/Build/" + buildId + ".aspx\">Web parts build</a>", this.site.Body);
                StringAssert.Contains("<td class=\"BuildStatusFailed\">", this.site.Body);

                //Its title posts back and raises the manager's drill-down for the part
                Match title = Regex.Match(this.site.Body, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\\)\">Recent Builds</a>");
                Assert.IsTrue(title.Success, this.site.Body);
                this.site.PostBack(new Dictionary<string, string> { { "__EVENTARGUMENT", title.Groups[2].Value } }, title.Groups[1].Value);
                StringAssert.Contains("DrillDown=Recent Builds", this.site.Body);
            }
            finally
            {
                Sql("DELETE FROM TST_BUILD WHERE BUILD_ID = @p0", buildId);
                Sql("DELETE FROM TST_RELEASE WHERE RELEASE_ID = @p0", releaseId);
                Sql("DELETE FROM TST_PROJECT WHERE PROJECT_ID = @p0", projectId);
                Sql("DELETE FROM TST_PROJECT_GROUP WHERE PROJECT_GROUP_ID = @p0", programId);
            }
        }
    }
}
