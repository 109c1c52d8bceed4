using System;
using System.Collections.Generic;
using System.IO;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Npgsql;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// The project home dashboard (ProjectHome.aspx and its widgets) and the requirements list page through the site
    /// started by start.sh (on the port of the administration pages' tests; the site's database elsalix), on a project
    /// the test makes with a requirement, an open incident and a task late in starting
    /// </summary>
    [TestFixture]
    public class ProjectHomeTests
    {
        private static readonly string PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_PORT") ?? "8193";
        private const string CONTENT = "ctl00$cplMainContent$";
        private string root;
        private AdministrationSiteClient site;
        private int projectId;
        private int requirementId;
        private int taskId;
        private string suffix;

        /// <summary>Runs a statement on the site's database; returns the first value (null if none)</summary>
        private static object Sql(string sql, params object[] values)
        {
            string siteDatabase = new NpgsqlConnectionStringBuilder(Configuration.GetConnectionStringSetting()) { Database = "elsalix" }.ConnectionString;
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

        [OneTimeSetUp]
        public void StartTheSiteMakeAProjectAndLogIn()
        {
            //A project (default template and group) of which the administrator is a member, with a requirement,
            //an incident opened 20 days ago and a task that should have started yesterday
            this.suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            this.projectId = (int)Sql("INSERT INTO TST_PROJECT (PROJECT_GROUP_ID, PROJECT_TEMPLATE_ID, NAME) VALUES (1, 1, @p0) RETURNING PROJECT_ID", "Home " + this.suffix);
            Sql("INSERT INTO TST_PROJECT_USER (PROJECT_ID, USER_ID, PROJECT_ROLE_ID) VALUES (@p0, 1, 1)", this.projectId);
            DateTime now = DateTime.UtcNow;
            this.requirementId = (int)Sql("INSERT INTO TST_REQUIREMENT (PROJECT_ID, REQUIREMENT_STATUS_ID, REQUIREMENT_TYPE_ID, AUTHOR_ID, INDENT_LEVEL, NAME, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, 1, (SELECT MIN(REQUIREMENT_TYPE_ID) FROM TST_REQUIREMENT_TYPE WHERE PROJECT_TEMPLATE_ID = 1), 1, 'AAA', @p1, @p2, @p2, @p2) RETURNING REQUIREMENT_ID", this.projectId, "Req " + this.suffix, now);
            Sql("INSERT INTO TST_INCIDENT (PROJECT_ID, INCIDENT_STATUS_ID, INCIDENT_TYPE_ID, OPENER_ID, NAME, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, 1, (SELECT MIN(INCIDENT_TYPE_ID) FROM TST_INCIDENT_TYPE WHERE PROJECT_TEMPLATE_ID = 1), 1, @p1, @p2, @p3, @p3)", this.projectId, "Inc " + this.suffix, now.AddDays(-20), now);
            this.taskId = (int)Sql("INSERT INTO TST_TASK (PROJECT_ID, TASK_STATUS_ID, TASK_TYPE_ID, CREATOR_ID, NAME, START_DATE, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, 1, (SELECT MIN(TASK_TYPE_ID) FROM TST_TASK_TYPE WHERE PROJECT_TEMPLATE_ID = 1), 1, @p1, @p2, @p3, @p3, @p3) RETURNING TASK_ID", this.projectId, "Task " + this.suffix, now.AddDays(-1), now);

            this.root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            AdministrationPagesSiteTests.Run(this.root, "./start.sh", "");
            this.site = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            this.site.Get("/Login.aspx");
            this.site.PostBack(new System.Collections.Generic.Dictionary<string, string>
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
            if (this.root != null)
            {
                AdministrationPagesSiteTests.Run(this.root, "./stop.sh", "--web-only");
            }
        }

        [Test]
        public void ProjectHome_ShowsTheProjectsDataInItsWidgets()
        {
            this.site.Get("/" + this.projectId + ".aspx");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.Contains("PR" + this.projectId, this.site.Body);
            //Open issues and the activity feed list the incident, the late starting tasks the task
            StringAssert.Contains("Inc " + this.suffix, this.site.Body);
            StringAssert.Contains("Task " + this.suffix, this.site.Body);
            StringAssert.Contains("Req " + this.suffix, this.site.Body);
            //The incident is counted in the 15-30 days band of the aging widget
            StringAssert.IsMatch("15-30 [^<]*</td><td>1</td>", this.site.Body.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace(" </td>", "</td>"));
        }

        [Test]
        public void RequirementsList_OpensWithItsFiltersAndTheGridSettings()
        {
            this.site.Get("/" + this.projectId + "/Requirement/List.aspx");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.Contains("QuickFilterPanel", this.site.Body);
            StringAssert.Contains("data-project-id=\"" + this.projectId + "\" data-base-url=\"/" + this.projectId + "/Requirement/{art}.aspx\" data-artifact-prefix=\"RQ\"", this.site.Body);
        }

        [Test]
        public void PlanningBoard_MovesATaskToThePriorityItIsDroppedOn()
        {
            //The product backlog grouped by priority (the default grouping), with the tasks: the requirement and the
            //task have no priority
            Sql("INSERT INTO TST_PROJECT_COLLECTION (NAME) VALUES ('IterationPlan.SelectedRelease') ON CONFLICT (NAME) DO NOTHING");
            Sql("INSERT INTO TST_PROJECT_COLLECTION_ENTRY (PROJECT_ID, USER_ID, PROJECT_COLLECTION_ID, ENTRY_KEY, ENTRY_VALUE, ENTRY_TYPE_CODE) " +
                "SELECT @p0, 1, PROJECT_COLLECTION_ID, 'IncludeTasks', 'True', 3 FROM TST_PROJECT_COLLECTION WHERE NAME = 'IterationPlan.SelectedRelease'", this.projectId);
            this.site.Get("/" + this.projectId + "/Requirement/Board.aspx");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.IsMatch("(?s)data-value=\"\"((?!</td>).)*<b>RQ" + this.requirementId + "</b>((?!</td>).)*<b>TK" + this.taskId + "</b>", this.site.Body);

            //Dropped on the column of the "2 - High" priorities, the task gets the task priority of that name
            this.site.PostBack(new Dictionary<string, string> { { "__EVENTARGUMENT", "TK:" + this.taskId + ":2 - High" } }, CONTENT + "ajxPlanningBoard");
            Assert.AreEqual(Sql("SELECT TASK_PRIORITY_ID FROM TST_TASK_PRIORITY WHERE PROJECT_TEMPLATE_ID = 1 AND NAME = '2 - High'"),
                Sql("SELECT TASK_PRIORITY_ID FROM TST_TASK WHERE TASK_ID = @p0", this.taskId));
            StringAssert.IsMatch("(?s)data-value=\"2 - High\"((?!</td>).)*<b>TK" + this.taskId + "</b>", this.site.Body);
            StringAssert.DoesNotContain("alert-danger", this.site.Body);
        }

        [Test]
        public void PlanningBoard_RefusesTheMovesOfAnObserver()
        {
            //An observer of the project may see the board, not modify its tasks
            string login = "observer" + this.suffix;
            int userId = (int)Sql("INSERT INTO TST_USER (USER_NAME, PASSWORD, EMAIL_ADDRESS, IS_ACTIVE, IS_APPROVED) VALUES (@p0, @p1, @p2, TRUE, TRUE) RETURNING USER_ID",
                login, SpiraMembershipProvider.HashPassword("Password123"), login + "@example.com");
            Sql("INSERT INTO TST_USER_PROFILE (USER_ID, FIRST_NAME, LAST_NAME) VALUES (@p0, 'Observer', @p1)", userId, this.suffix);
            Sql("INSERT INTO TST_PROJECT_USER (PROJECT_ID, USER_ID, PROJECT_ROLE_ID) VALUES (@p0, @p1, 5)", this.projectId, userId);
            AdministrationSiteClient observer = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            observer.Get("/Login.aspx");
            observer.PostBack(new Dictionary<string, string>
            {
                { CONTENT + "LoginUser$UserName", login },
                { CONTENT + "LoginUser$Password", "Password123" },
                { CONTENT + "LoginUser$LoginButton", "Login" }
            });
            observer.Get("/" + this.projectId + "/Requirement/Board.aspx");
            Assert.AreEqual(200, observer.Status, observer.Body);
            object priority = Sql("SELECT TASK_PRIORITY_ID FROM TST_TASK WHERE TASK_ID = @p0", this.taskId);

            observer.PostBack(new Dictionary<string, string> { { "__EVENTARGUMENT", "TK:" + this.taskId + ":1 - Critical" } }, CONTENT + "ajxPlanningBoard");
            Assert.AreEqual(200, observer.Status, observer.Body);
            StringAssert.IsMatch("alert-danger\" role=\"alert\">\\s*Services_NotAuthorizedModifyArtifact", observer.Body);
            Assert.AreEqual(priority, Sql("SELECT TASK_PRIORITY_ID FROM TST_TASK WHERE TASK_ID = @p0", this.taskId));
        }
    }
}
