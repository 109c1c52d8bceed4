/*
 * Drives a running copy of the site over HTTP to check the project home dashboard, the
 * requirements list, the source code pages, the planning board, the help link, the rich text
 * popups and the incident selector. The one-time setup inserts a project, a requirement, an
 * incident and a late task straight into the database through Sql. It then builds a two-commit git
 * repository with ProjectPagesTests.Git, points the SourceCode_RepositoryPath global setting at it
 * before running start.sh, and logs the shared client in as the administrator. The tests reuse
 * that client, project and suffix, and make further projects with NewProject when they need other
 * data. Teardown stops the web part, puts the setting back from its saved value and deletes the
 * repository folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Npgsql;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// The project home dashboard (ProjectHome.aspx and its widgets) and the requirements list page through the site
    /// started by start.sh (on the port of the administration pages' tests; the tests' database), on a project
    /// the test makes with a requirement, an open incident and a task late in starting, and a git repository of two
    /// revisions as its source code (a repository per project: the other projects have none; the setting it replaces
    /// is put back)
    /// </summary>
    [TestFixture]
    public class ProjectHomeTests
    {
        /// <summary>
        /// Taken from ELSALIX_TEST_PORT, falling back to 8193; every client URL is built from it,
        /// so it has to be the port start.sh serves on.
        /// </summary>
        private static readonly string PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_PORT") ?? "8193";
        /// <summary>
        /// Prefix of the posted names of controls in the page's main content placeholder; a field
        /// name is this prefix plus the control's own path, e.g. CONTENT + "LoginUser$UserName".
        /// </summary>
        private const string CONTENT = "ctl00$cplMainContent$";
        /// <summary>
        /// Prefix of the requirements grid's filter row fields: GRID + "Name" is the name box and
        /// GRID + "Filter" the button that applies the row.
        /// </summary>
        private const string GRID = CONTENT + "grdRequirementsList$";
        /// <summary>
        /// Prefix for the project home page, whose controls sit one placeholder deeper than
        /// CONTENT's, hence the doubled ctl00 and cplMainContent segments.
        /// </summary>
        private const string HOME = "ctl00$ctl00$cplMainContent$cplMainContent$";
        /// <summary>
        /// Folder two levels above the test binaries, where start.sh and stop.sh are run; it stays
        /// null if setup fails before it is set, and teardown checks that before stopping anything.
        /// </summary>
        private string root;
        /// <summary>
        /// The administrator's client, logged in once in setup and shared by all tests, so its
        /// session and its last fetched page carry from one call to the next.
        /// </summary>
        private AdministrationSiteClient site;
        private int projectId;
        private int requirementId;
        private int taskId;
        /// <summary>
        /// First eight hex digits of a new GUID, appended to every name this fixture inserts so
        /// that searches in page bodies match only this run's rows.
        /// </summary>
        private string suffix;
        /// <summary>
        /// The git repository of projectId; set only once setup reaches the repository step, which
        /// is how teardown knows the global setting was replaced and needs putting back.
        /// </summary>
        private string repositoryPath;
        /// <summary>
        /// The SourceCode_RepositoryPath value before setup overwrote it, or null when no such row
        /// existed, since ExecuteScalar returns null when there are no rows.
        /// </summary>
        private object savedRepositoryPath;

        /// <summary>Runs a statement on the site's database; returns the first value (null if none)</summary>
        private static object Sql(string sql, params object[] values)
        {
            // The connection string comes from configuration, so statements hit the same database
            // the site reads; each call opens and disposes its own connection, so every statement
            // commits on its own with no transaction across calls.
            string siteDatabase = Configuration.GetConnectionStringSetting();
            using (NpgsqlConnection connection = new NpgsqlConnection(siteDatabase))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                // Values bind by position as @p0, @p1 and so on, so the SQL must name them in the
                // order given; Sql("... WHERE TASK_ID = @p0", 12) binds 12 to @p0.
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                // First column of the first row, so a RETURNING clause yields the new id; the
                // callers' (int) casts unbox it and throw if the column is not a 32-bit integer or
                // no row came back.
                return command.ExecuteScalar();
            }
        }

        /// <summary>Makes a project (default template and group) of which the administrator is a member</summary>
        private int NewProject(string name)
        {
            // Group 1 and template 1, named with the run's suffix; the new PROJECT_ID comes back
            // through RETURNING.
            int newProjectId = (int)Sql("INSERT INTO TST_PROJECT (PROJECT_GROUP_ID, PROJECT_TEMPLATE_ID, NAME) VALUES (1, 1, @p0) RETURNING PROJECT_ID", name + " " + this.suffix);
            // Adds user 1 with role 1 as the membership the summary describes; without it the
            // logged-in client would not be a member of the new project.
            Sql("INSERT INTO TST_PROJECT_USER (PROJECT_ID, USER_ID, PROJECT_ROLE_ID) VALUES (@p0, 1, 1)", newProjectId);
            return newProjectId;
        }

        /// <summary>Makes a release of a project</summary>
        private static int NewRelease(int projectId)
        {
            // One timestamp for the start, creation, update and concurrency dates, with the end 30
            // days later, so the release is current when it is made.
            DateTime now = DateTime.UtcNow;
            return (int)Sql("INSERT INTO TST_RELEASE (PROJECT_ID, CREATOR_ID, INDENT_LEVEL, NAME, VERSION_NUMBER, START_DATE, END_DATE, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, 1, 'AAA', 'Release', '1.0', @p1, @p2, @p1, @p1, @p1) RETURNING RELEASE_ID", projectId, now, now.AddDays(30));
        }

        /// <summary>Makes a task of a release (or none) that should have started yesterday</summary>
        private static int NewTaskLateStarting(int projectId, int? releaseId, string name)
        {
            // Start date one day before now, so the task is already late in starting when
            // inserted, which is what puts it in the late-starting lists.
            DateTime now = DateTime.UtcNow;
            // Uses the lowest task type id of template 1; a null releaseId is sent as DBNull.Value
            // because ADO.NET parameters do not turn a C# null into SQL NULL.
            return (int)Sql("INSERT INTO TST_TASK (PROJECT_ID, RELEASE_ID, TASK_STATUS_ID, TASK_TYPE_ID, CREATOR_ID, NAME, START_DATE, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, @p1, 1, (SELECT MIN(TASK_TYPE_ID) FROM TST_TASK_TYPE WHERE PROJECT_TEMPLATE_ID = 1), 1, @p2, @p3, @p4, @p4, @p4) RETURNING TASK_ID",
                projectId, (object)releaseId ?? DBNull.Value, name, now.AddDays(-1), now);
        }

        /// <summary>
        /// Order matters: the data and the repository setting are written before start.sh so the
        /// site finds them, and the login comes after the site is up.
        /// </summary>
        [OneTimeSetUp]
        public void StartTheSiteMakeAProjectAndLogIn()
        {
            //A project (default template and group) of which the administrator is a member, with a requirement,
            //an incident opened 20 days ago and a task that should have started yesterday
            this.suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The fixture's main project, whose id names its repository folder and prefixes the
            // URLs of most tests.
            this.projectId = NewProject("Home");
            DateTime now = DateTime.UtcNow;
            // Status 1 and the lowest requirement type of template 1; the id is kept for the board
            // and column tests, which look for RQ plus this id.
            this.requirementId = (int)Sql("INSERT INTO TST_REQUIREMENT (PROJECT_ID, REQUIREMENT_STATUS_ID, REQUIREMENT_TYPE_ID, AUTHOR_ID, INDENT_LEVEL, NAME, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, 1, (SELECT MIN(REQUIREMENT_TYPE_ID) FROM TST_REQUIREMENT_TYPE WHERE PROJECT_TEMPLATE_ID = 1), 1, 'AAA', @p1, @p2, @p2, @p2) RETURNING REQUIREMENT_ID", this.projectId, "Req " + this.suffix, now);
            // Created 20 days ago, so the aging widget counts it in its 15-30 day band, which
            // ProjectHome_ShowsTheProjectsDataInItsWidgets checks.
            Sql("INSERT INTO TST_INCIDENT (PROJECT_ID, INCIDENT_STATUS_ID, INCIDENT_TYPE_ID, OPENER_ID, NAME, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) " +
                "VALUES (@p0, 1, (SELECT MIN(INCIDENT_TYPE_ID) FROM TST_INCIDENT_TYPE WHERE PROJECT_TEMPLATE_ID = 1), 1, @p1, @p2, @p3, @p3)", this.projectId, "Inc " + this.suffix, now.AddDays(-20), now);
            // In no release, which the planning board tests rely on for it to show in the backlog.
            this.taskId = NewTaskLateStarting(this.projectId, null, "Task " + this.suffix);

            //The source code: a file and a readme added, then the file changed (read by the site when it starts); the
            //other projects have no repository
            string repositoryPathOfEachProject = Path.Combine(Path.GetTempPath(), "elsalix-home-" + this.suffix + "-{ProjectId}");
            // The setting keeps the literal {ProjectId} token, and only this project's folder is
            // created; with project 42 the folder ends in "-42", while any other project's id
            // gives a folder that does not exist.
            this.repositoryPath = repositoryPathOfEachProject.Replace("{ProjectId}", this.projectId.ToString());
            Directory.CreateDirectory(Path.Combine(this.repositoryPath, "src"));
            File.WriteAllText(Path.Combine(this.repositoryPath, "src", "Hello.cs"), "class Hello { }\n");
            File.WriteAllText(Path.Combine(this.repositoryPath, "README.txt"), "Hello\n");
            // "-b main" names the branch explicitly, since the source code tests pass
            // sourceCodeBranch=main.
            ProjectPagesTests.Git(this.repositoryPath, "init", "-q", "-b", "main");
            ProjectPagesTests.Git(this.repositoryPath, "add", ".");
            // The author identity is given with -c on the command line, so the commit does not
            // depend on any git configuration of the machine; this commit adds both files.
            ProjectPagesTests.Git(this.repositoryPath, "-c", "user.name=Ada Tester", "-c", "user.email=ada@example.com", "commit", "-q", "-m", "First version " + this.suffix);
            // Changing Hello.cs and committing with -a records only that file, so Hello.cs ends
            // with two revisions and README.txt with one.
            File.WriteAllText(Path.Combine(this.repositoryPath, "src", "Hello.cs"), "class Hello { void Greet() { } }\n");
            ProjectPagesTests.Git(this.repositoryPath, "-c", "user.name=Bob Fixer", "-c", "user.email=bob@example.com", "commit", "-q", "-a", "-m", "Greet " + this.suffix);
            // Read before the upsert below overwrites it, so teardown can put it back or delete
            // the row.
            this.savedRepositoryPath = Sql("SELECT VALUE FROM TST_GLOBAL_SETTING WHERE NAME = 'SourceCode_RepositoryPath'");
            // Inserts the setting or, if a row with that name exists, overwrites its value with
            // the pattern.
            Sql("INSERT INTO TST_GLOBAL_SETTING (NAME, VALUE) VALUES ('SourceCode_RepositoryPath', @p0) ON CONFLICT (NAME) DO UPDATE SET VALUE = EXCLUDED.VALUE", repositoryPathOfEachProject);

            // Two levels up from the test binaries' folder, where the start and stop scripts are
            // expected.
            this.root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            AdministrationPagesSiteTests.Run(this.root, "./start.sh", "");
            this.site = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            // The login page is fetched first; the PostBack that follows is made against it.
            this.site.Get("/Login.aspx");
            this.site.PostBack(new System.Collections.Generic.Dictionary<string, string>
            {
                { CONTENT + "LoginUser$UserName", "administrator" },
                { CONTENT + "LoginUser$Password", "PleaseChange" },
                { CONTENT + "LoginUser$LoginButton", "Login" }
            });
            // A failed login leaves the client on Login.aspx, so the current URL is enough to
            // tell.
            StringAssert.DoesNotContain("Login.aspx", this.site.Url, "The log-in failed");
        }

        [OneTimeTearDown]
        public void StopTheSite()
        {
            // Null means setup failed before the site was started; --web-only stops the web part
            // only.
            if (this.root != null)
            {
                AdministrationPagesSiteTests.Run(this.root, "./stop.sh", "--web-only");
            }
            if (this.repositoryPath != null)
            {
                // Null means the row did not exist before setup, so the one setup inserted is
                // deleted rather than left with this run's pattern.
                if (this.savedRepositoryPath == null)
                {
                    Sql("DELETE FROM TST_GLOBAL_SETTING WHERE NAME = 'SourceCode_RepositoryPath'");
                }
                else
                {
                    Sql("UPDATE TST_GLOBAL_SETTING SET VALUE = @p0 WHERE NAME = 'SourceCode_RepositoryPath'", this.savedRepositoryPath);
                }
                // Recursive, so the .git folder and both files go too.
                Directory.Delete(this.repositoryPath, true);
            }
        }

        [Test]
        public void ProjectHome_ShowsTheProjectsDataInItsWidgets()
        {
            // The project home is served at /{projectId}.aspx.
            this.site.Get("/" + this.projectId + ".aspx");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            // The page shows the project's token, PR followed by its id.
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
            // Every assertion below reads the page this GET returns, then the pages of the two
            // filter postbacks.
            this.site.Get("/" + this.projectId + "/Requirement/List.aspx");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.Contains("QuickFilterPanel", this.site.Body);
            // The attributes the page's script reads: the project id, the artifact URL pattern
            // with an {art} token, and the RQ prefix.
            StringAssert.Contains("data-project-id=\"" + this.projectId + "\" data-base-url=\"/" + this.projectId + "/Requirement/{art}.aspx\" data-artifact-prefix=\"RQ\"", this.site.Body);

            //The grid lists the requirement (its RQ id linking to it, its name), and a filter on the name keeps it or removes it
            int requirementId = (int)Sql("SELECT REQUIREMENT_ID FROM TST_REQUIREMENT WHERE PROJECT_ID = @p0", this.projectId);
            // The grid renders the id as a link to the requirement's page, e.g. <a
            // href="/42/Requirement/7.aspx">RQ7</a>.
            string link = "<a href=\"/" + this.projectId + "/Requirement/" + requirementId + ".aspx\">RQ" + requirementId + "</a>";
            StringAssert.Contains(link, this.site.Body);
            StringAssert.Contains("Req " + this.suffix, this.site.Body);
            // Lowercase "req" still keeps the requirement named "Req ...", so the name filter
            // matches without regard to case.
            this.site.PostBack(new System.Collections.Generic.Dictionary<string, string> { { GRID + "Name", "req " + this.suffix }, { GRID + "Filter", "Filter" } });
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.Contains(link, this.site.Body);
            // The filter box is rendered again with the text typed, so the filter survives the
            // postback.
            StringAssert.Contains("value=\"req " + this.suffix + "\"", this.site.Body);
            // A name that no requirement of the project has must empty the grid of both the link
            // and the name.
            this.site.PostBack(new System.Collections.Generic.Dictionary<string, string> { { GRID + "Name", "other " + this.suffix }, { GRID + "Filter", "Filter" } });
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.DoesNotContain(link, this.site.Body);
            StringAssert.DoesNotContain("Req " + this.suffix, this.site.Body);
        }

        [Test]
        public void RequirementsList_AFilterOfLettersOnTheStatusGivesAMessage()
        {
            this.site.Get("/" + this.projectId + "/Requirement/List.aspx");
            // Letters in the status filter give a 200 page with the validation message, and the
            // requirement is still listed.
            this.site.PostBack(new System.Collections.Generic.Dictionary<string, string> { { GRID + "RequirementStatusId", "abc" }, { GRID + "Filter", "Filter" } });
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.Contains("Status must be an integer number.", this.site.Body);
            StringAssert.Contains("Req " + this.suffix, this.site.Body);
        }

        [Test]
        public void SourceCodePages_ListTheRevisionsOfAFileAndTheFilesOfARevision()
        {
            //The file's page lists the two revisions that changed it, each linked to its page through the redirect page
            this.site.Get("/SourceCodeFileDetails.aspx?projectId=" + this.projectId + "&sourceCodeFileKey=/src/Hello.cs");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            // The newest revision, with an eight-hex-digit short hash, the author of the second
            // commit and that commit's message.
            StringAssert.IsMatch("sourceCodeRevSessionId=\\d+\">\\d+</a></td><td>[0-9a-f]{8}</td><td>Bob Fixer</td><td>[^<]+</td><td>Greet " + this.suffix + "</td>", this.site.Body);
            // Captures the href of the first commit's row, which goes through the redirect page
            // with a sourceCodeRevSessionId.
            Match first = Regex.Match(this.site.Body, "href=\"([^\"]*sourceCodeRevSessionId=\\d+)\">\\d+</a></td><td>[0-9a-f]{8}</td><td>Ada Tester</td><td>[^<]+</td><td>First version " + this.suffix + "</td>");
            Assert.IsTrue(first.Success, this.site.Body);

            //The first revision's page lists the files it added, each linked to its file's page
            this.site.Get(HttpUtility.HtmlDecode(first.Groups[1].Value));
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            // The redirect ended on the revision details page.
            StringAssert.Contains("SourceCodeRevisionDetails.aspx", this.site.Url);
            // 16 and 6 are the byte lengths of the two files as first committed: "class Hello { }"
            // plus a newline is 16, "Hello" plus a newline is 6.
            StringAssert.IsMatch("sourceCodeFileSessionId=\\d+\">\\d+</a></td><td>Hello.cs</td><td>/src/Hello.cs</td><td>16</td><td>Added</td>", this.site.Body);
            StringAssert.IsMatch("sourceCodeFileSessionId=\\d+\">\\d+</a></td><td>README.txt</td><td>/README.txt</td><td>6</td><td>Added</td>", this.site.Body);

            //A name typed in the filter row keeps the files whose name has it
            this.site.PostBack(new System.Collections.Generic.Dictionary<string, string> { { CONTENT + "grdSourceCodeFileList$Name", "read" }, { CONTENT + "grdSourceCodeFileList$Filter", "Filter" } });
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.Contains("<td>README.txt</td>", this.site.Body);
            StringAssert.DoesNotContain("<td>Hello.cs</td>", this.site.Body);
        }

        [Test]
        public void SourceCodeFileDetails_ABranchChosenWithAnAmpersandKeepsItsWholeName()
        {
            this.site.Get("/SourceCodeFileDetails.aspx?projectId=" + this.projectId + "&sourceCodeFileKey=/src/Hello.cs");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            try
            {
                // The branch name goes in __EVENTARGUMENT and the menu is named as the event
                // target, as a click on a menu item would post it.
                this.site.PostBack(new System.Collections.Generic.Dictionary<string, string> { { "__EVENTARGUMENT", "release&fixes" } }, CONTENT + "mnuBranches");
                Assert.AreEqual(200, this.site.Status, this.site.Body);
                // Links of the chosen branch carry the ampersand encoded as %26, so the name is
                // not split into a second query value.
                StringAssert.Contains("sourceCodeBranch=release%26fixes", this.site.Body);
            }
            finally
            {
                // Runs even when an assertion fails, leaving the file page on the main branch for
                // the tests that open it next.
                this.site.Get("/SourceCodeFileDetails.aspx?projectId=" + this.projectId + "&sourceCodeFileKey=/src/Hello.cs&sourceCodeBranch=main");
            }
        }

        [Test]
        public void PlanningBoard_MovesATaskToThePriorityItIsDroppedOn()
        {
            //The product backlog grouped by priority (the default grouping), with the tasks: the requirement and the
            //task have no priority
            Sql("INSERT INTO TST_PROJECT_COLLECTION (NAME) VALUES ('IterationPlan.SelectedRelease') ON CONFLICT (NAME) DO NOTHING");
            // Saves IncludeTasks as True for user 1 in this project under that collection, so the
            // board lists tasks as well as requirements.
            Sql("INSERT INTO TST_PROJECT_COLLECTION_ENTRY (PROJECT_ID, USER_ID, PROJECT_COLLECTION_ID, ENTRY_KEY, ENTRY_VALUE, ENTRY_TYPE_CODE) " +
                "SELECT @p0, 1, PROJECT_COLLECTION_ID, 'IncludeTasks', 'True', 3 FROM TST_PROJECT_COLLECTION WHERE NAME = 'IterationPlan.SelectedRelease'", this.projectId);
            this.site.Get("/" + this.projectId + "/Requirement/Board.aspx");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            // (?s) lets dot match line breaks, and ((?!</td>).)* never crosses a cell end, so the
            // requirement and the task must both sit in the cell whose data-value is empty, the
            // one for no priority.
            StringAssert.IsMatch("(?s)data-value=\"\"((?!</td>).)*<b>RQ" + this.requirementId + "</b>((?!</td>).)*<b>TK" + this.taskId + "</b>", this.site.Body);

            //Dropped on the column of the "2 - High" priorities, the task gets the task priority of that name
            this.site.PostBack(new Dictionary<string, string> { { "__EVENTARGUMENT", "TK:" + this.taskId + ":2 - High" } }, CONTENT + "ajxPlanningBoard");
            // Compares ids in the database: the task's priority must be template 1's priority
            // named "2 - High".
            Assert.AreEqual(Sql("SELECT TASK_PRIORITY_ID FROM TST_TASK_PRIORITY WHERE PROJECT_TEMPLATE_ID = 1 AND NAME = '2 - High'"),
                Sql("SELECT TASK_PRIORITY_ID FROM TST_TASK WHERE TASK_ID = @p0", this.taskId));
            // The board is rendered again in the same response with the task in the "2 - High"
            // column, and no error alert.
            StringAssert.IsMatch("(?s)data-value=\"2 - High\"((?!</td>).)*<b>TK" + this.taskId + "</b>", this.site.Body);
            StringAssert.DoesNotContain("alert-danger", this.site.Body);
        }

        [Test]
        public void PlanningBoard_RefusesTheMovesOfAnObserver()
        {
            //An observer of the project may see the board, not modify its tasks
            string login = "observer" + this.suffix;
            // The password is stored hashed by the site's membership provider's HashPassword, so
            // the login below with the plain text can succeed.
            int userId = (int)Sql("INSERT INTO TST_USER (USER_NAME, PASSWORD, EMAIL_ADDRESS, IS_ACTIVE, IS_APPROVED) VALUES (@p0, @p1, @p2, TRUE, TRUE) RETURNING USER_ID",
                login, SpiraMembershipProvider.HashPassword("Password123"), login + "@example.com");
            Sql("INSERT INTO TST_USER_PROFILE (USER_ID, FIRST_NAME, LAST_NAME) VALUES (@p0, 'Observer', @p1)", userId, this.suffix);
            // Member of the project with role 5, the role this test treats as an observer.
            Sql("INSERT INTO TST_PROJECT_USER (PROJECT_ID, USER_ID, PROJECT_ROLE_ID) VALUES (@p0, @p1, 5)", this.projectId, userId);
            // A second client with its own session, so the administrator's shared client stays
            // logged in and on its page.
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
            // Read before the move so the value after it can be compared, whatever priority
            // earlier tests left.
            object priority = Sql("SELECT TASK_PRIORITY_ID FROM TST_TASK WHERE TASK_ID = @p0", this.taskId);

            observer.PostBack(new Dictionary<string, string> { { "__EVENTARGUMENT", "TK:" + this.taskId + ":1 - Critical" } }, CONTENT + "ajxPlanningBoard");
            Assert.AreEqual(200, observer.Status, observer.Body);
            // The refusal comes back as a 200 page with a danger alert holding the message key.
            StringAssert.IsMatch("alert-danger\" role=\"alert\">\\s*Services_NotAuthorizedModifyArtifact", observer.Body);
            Assert.AreEqual(priority, Sql("SELECT TASK_PRIORITY_ID FROM TST_TASK WHERE TASK_ID = @p0", this.taskId));
        }

        [Test]
        public void ProjectHome_ChoosingAReleaseShowsItsFiguresAndAWidgetThatCannotLoadGivesItsMessage()
        {
            //A project without source code repository, with a task late in starting in its release and one in no release
            int homeProjectId = NewProject("Home releases");
            int releaseId = NewRelease(homeProjectId);
            NewTaskLateStarting(homeProjectId, releaseId, "In release " + this.suffix);
            NewTaskLateStarting(homeProjectId, null, "In no release " + this.suffix);
            this.site.Get("/" + homeProjectId + ".aspx");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            // MessageBox gives the page's messages; the one checked is a danger message naming the
            // SourceCodeCommits widget.
            StringAssert.IsMatch("alert-danger: .*SourceCodeCommits", this.site.MessageBox());
            StringAssert.Contains("In no release " + this.suffix, this.site.Body);

            //The release chosen, the widgets show its tasks, and the source code widget its message again
            this.site.PostBack(new Dictionary<string, string> { { HOME + "ddlSelectRelease", releaseId.ToString() } }, HOME + "ddlSelectRelease");
            Assert.AreEqual(200, this.site.Status, this.site.Body);
            StringAssert.IsMatch("alert-danger: .*SourceCodeCommits", this.site.MessageBox());
            StringAssert.Contains("In release " + this.suffix, this.site.Body);
            // With the release chosen, the task in no release drops out of the widgets while the
            // one in the release shows.
            StringAssert.DoesNotContain("In no release " + this.suffix, this.site.Body);
        }

        /// <summary>A setting of the planning board kept for the administrator in a project</summary>
        private static object BoardSetting(int boardProjectId, string entryKey)
        {
            // User 1's saved value for the key in the board's collection for that project; null
            // when the board never saved it.
            return Sql("SELECT PCE.ENTRY_VALUE FROM TST_PROJECT_COLLECTION_ENTRY PCE INNER JOIN TST_PROJECT_COLLECTION PCO ON PCO.PROJECT_COLLECTION_ID = PCE.PROJECT_COLLECTION_ID " +
                "WHERE PCO.NAME = 'IterationPlan.SelectedRelease' AND PCE.PROJECT_ID = @p0 AND PCE.USER_ID = 1 AND PCE.ENTRY_KEY = @p1", boardProjectId, entryKey);
        }

        [Test]
        public void PlanningBoard_AnOptionChangedIsSavedAndTheBoardShowsIt()
        {
            int boardProjectId = NewProject("Board options");
            int releaseId = NewRelease(boardProjectId);
            int releaseTaskId = NewTaskLateStarting(boardProjectId, releaseId, "Board task " + this.suffix);
            this.site.Get("/" + boardProjectId + "/Requirement/Board.aspx");
            // -1 is what the board shows before a release has been chosen for a new project.
            StringAssert.Contains("data-release-id=\"-1\"", this.site.Body);
            // The release dropdown posts back on change through __doPostBack.
            StringAssert.IsMatch("name=\"ctl00\\$cplMainContent\\$ddlSelectRelease\" onchange=\"[^\"]*__doPostBack", this.site.Body);

            //The release, then the tasks included, then the grouping by status: each saved and shown
            this.site.PostBack(new Dictionary<string, string> { { CONTENT + "ddlSelectRelease", releaseId.ToString() } }, CONTENT + "ddlSelectRelease");
            // Settings are saved as text, so the release id is compared as a string.
            Assert.AreEqual(releaseId.ToString(), BoardSetting(boardProjectId, "SelectedReleaseId"));
            StringAssert.Contains("data-release-id=\"" + releaseId + "\"", this.site.Body);
            // A release chosen but tasks not yet included: the release's task is not on the board.
            StringAssert.DoesNotContain("<b>TK" + releaseTaskId + "</b>", this.site.Body);
            // A checked checkbox posts "on".
            this.site.PostBack(new Dictionary<string, string> { { CONTENT + "chkIncludeTasks", "on" } }, CONTENT + "chkIncludeTasks");
            Assert.AreEqual("True", BoardSetting(boardProjectId, "IncludeTasks"));
            StringAssert.Contains("<b>TK" + releaseTaskId + "</b>", this.site.Body);
            this.site.PostBack(new Dictionary<string, string> { { CONTENT + "ddlGroupBy", "2" } }, CONTENT + "ddlGroupBy");
            Assert.AreEqual("2", BoardSetting(boardProjectId, "GroupByOption"));
            // Status 1 is the status NewTaskLateStarting gives, so its name is the column the task
            // must be in once grouped by option 2.
            string status = (string)Sql("SELECT NAME FROM TST_TASK_STATUS WHERE TASK_STATUS_ID = 1");
            StringAssert.IsMatch("(?s)data-value=\"" + status + "\"((?!</td>).)*<b>TK" + releaseTaskId + "</b>", this.site.Body);

            //The board opens again as it was left
            this.site.Get("/" + boardProjectId + "/Requirement/Board.aspx");
            // A fresh GET shows all three saved choices, proving they are read back from the saved
            // settings.
            StringAssert.Contains("data-release-id=\"" + releaseId + "\" data-is-iteration=\"false\" data-group-by=\"2\" data-include-tasks=\"true\"", this.site.Body);
        }

        [Test]
        public void PlanningBoard_SaveCreatesTheRequirementOfTheDialogAndAnEmptyNameGetsTheMessage()
        {
            //A text custom property of the requirements (out of use at the end)
            int boardProjectId = NewProject("Board new requirement");
            // Takes the next property number after the highest one of requirements in template 1
            // that is not deleted; COALESCE gives 1 when there is none, and a highest of 3 gives
            // 4.
            int customPropertyId = (int)Sql("INSERT INTO TST_CUSTOM_PROPERTY (PROJECT_TEMPLATE_ID, ARTIFACT_TYPE_ID, CUSTOM_PROPERTY_TYPE_ID, NAME, PROPERTY_NUMBER) " +
                "SELECT 1, 1, 1, @p0, COALESCE(MAX(PROPERTY_NUMBER), 0) + 1 FROM TST_CUSTOM_PROPERTY WHERE PROJECT_TEMPLATE_ID = 1 AND ARTIFACT_TYPE_ID = 1 AND NOT IS_DELETED RETURNING CUSTOM_PROPERTY_ID", "Customer " + this.suffix);
            // Formats the number on two digits, so property 4 is stored in column Custom_04, the
            // name used both for the form field and the column read below.
            string customField = "Custom_" + ((int)Sql("SELECT PROPERTY_NUMBER FROM TST_CUSTOM_PROPERTY WHERE CUSTOM_PROPERTY_ID = @p0", customPropertyId)).ToString("00");
            try
            {
                this.site.Get("/" + boardProjectId + "/Requirement/Board.aspx");
                // A name of one space counts as empty.
                this.site.PostBack(new Dictionary<string, string> { { CONTENT + "txtRequirementName", " " }, { CONTENT + "btnCreateRequirement", "Save" } });
                Assert.AreEqual(200, this.site.Status, this.site.Body);
                StringAssert.Contains("alert-danger: The name of the requirement is required", this.site.MessageBox());
                // COUNT(*) comes back as a bigint, so it is compared with the long 0L rather than
                // the int 0.
                Assert.AreEqual(0L, Sql("SELECT COUNT(*) FROM TST_REQUIREMENT WHERE PROJECT_ID = @p0", boardProjectId));

                // The id of template 1's "1 - Critical" importance, posted as the dropdown's
                // value.
                object critical = Sql("SELECT IMPORTANCE_ID FROM TST_REQUIREMENT_IMPORTANCE WHERE PROJECT_TEMPLATE_ID = 1 AND NAME = '1 - Critical'");
                this.site.PostBack(new Dictionary<string, string>
                {
                    { CONTENT + "txtRequirementName", "Export " + this.suffix },
                    { CONTENT + "ddlImportance", critical.ToString() },
                    { CONTENT + "txtDescription", "<p>As a user</p>" },
                    { CONTENT + "customFieldsDefault_" + customField, "ACME" },
                    { CONTENT + "btnCreateRequirement", "Save" }
                });
                Assert.AreEqual(200, this.site.Status, this.site.Body);
                // The cast throws if no row matches, so this finds the requirement only if every
                // field posted was stored.
                int newRequirementId = (int)Sql("SELECT REQUIREMENT_ID FROM TST_REQUIREMENT WHERE PROJECT_ID = @p0 AND NAME = @p1 AND IMPORTANCE_ID = @p2 AND DESCRIPTION = '<p>As a user</p>' AND AUTHOR_ID = 1",
                    boardProjectId, "Export " + this.suffix, critical);
                // Reads the custom property's value from the column named after its property
                // number.
                Assert.AreEqual("ACME", Sql("SELECT " + customField + " FROM TST_ARTIFACT_CUSTOM_PROPERTY WHERE ARTIFACT_ID = @p0 AND ARTIFACT_TYPE_ID = 1", newRequirementId));
                // The new requirement is in the "1 - Critical" column with its name after its RQ
                // token.
                StringAssert.IsMatch("(?s)data-value=\"1 - Critical\"((?!</td>).)*<b>RQ" + newRequirementId + "</b> Export " + this.suffix, this.site.Body);
            }
            finally
            {
                // Marked deleted even after a failure, so later runs leave its number out when
                // computing theirs.
                Sql("UPDATE TST_CUSTOM_PROPERTY SET IS_DELETED = TRUE WHERE CUSTOM_PROPERTY_ID = @p0", customPropertyId);
            }
        }

        [Test]
        public void RequirementsList_AColumnChosenIsHiddenOrShownAgainForTheUser()
        {
            // The column header as the page renders it, with the caption taken from the database.
            string owner = "<th>" + Sql("SELECT CAPTION FROM TST_ARTIFACT_FIELD WHERE ARTIFACT_TYPE_ID = 1 AND NAME = 'OwnerId'") + "</th>";
            this.site.Get("/" + this.projectId + "/Requirement/List.aspx");
            StringAssert.Contains(owner, this.site.Body);
            StringAssert.IsMatch("name=\"ctl00\\$cplMainContent\\$ddlShowHideColumns\" onchange=\"[^\"]*__doPostBack", this.site.Body);
            // Choosing a shown column in the dropdown hides it; the requirement's link is still in
            // the grid.
            this.site.PostBack(new Dictionary<string, string> { { CONTENT + "ddlShowHideColumns", "OwnerId" } }, CONTENT + "ddlShowHideColumns");
            StringAssert.DoesNotContain(owner, this.site.Body);
            StringAssert.Contains("<a href=\"/" + this.projectId + "/Requirement/" + this.requirementId + ".aspx\">RQ" + this.requirementId + "</a>", this.site.Body);
            // A fresh GET still hides it, so the choice is saved for the user rather than kept
            // only on the page.
            this.site.Get("/" + this.projectId + "/Requirement/List.aspx");
            StringAssert.DoesNotContain(owner, this.site.Body);
            // Choosing the same column again shows it once more.
            this.site.PostBack(new Dictionary<string, string> { { CONTENT + "ddlShowHideColumns", "OwnerId" } }, CONTENT + "ddlShowHideColumns");
            StringAssert.Contains(owner, this.site.Body);
        }

        [Test]
        public void HelpLink_OpensTheGuideOfTheHelpViewer()
        {
            //The user manual from a project page, the administration guide from an administration page
            foreach (KeyValuePair<string, string> page in new Dictionary<string, string> { { "/" + this.projectId + "/Requirement/Board.aspx", "User-Manual&amp;section=Planning_Board" }, { "/Administration/TestingSettings.aspx", "Administration-Guide&amp;section=Users" } })
            {
                this.site.Get(page.Key);
                Match link = Regex.Match(this.site.Body, "<a id=\"[^\"]*lnkHelp\" href=\"([^\"]*)\"");
                Assert.IsTrue(link.Success, this.site.Body);
                // The href may be relative, so it is resolved against the page's URL after its
                // entities are decoded.
                this.site.Get(new Uri(new Uri(this.site.Url), HttpUtility.HtmlDecode(link.Groups[1].Value)).ToString());
                Assert.AreEqual(200, this.site.Status, this.site.Body);
                // The help viewer links to itself with the guide and section expected.
                StringAssert.Contains("href=\"Help.aspx?helpUrl=" + page.Value + "\"", this.site.Body);
            }
        }

        [Test]
        public void RichTextPopups_OpenWithTheirEditorScript()
        {
            foreach (string popup in new[] { "FullScreenIE", "FullScreenMz" })
            {
                this.site.Get("/RichText/popups/" + popup + ".aspx");
                Assert.AreEqual(200, this.site.Status, popup);
                // Each popup's head starts with a script served through WebResource.axd.
                StringAssert.Contains("<head><script src=\"/WebResource.axd?d=", this.site.Body, popup);
            }
        }

        [Test]
        public void IncidentSelector_SendsTheUserToTheProjectsIncidentList()
        {
            // The handler redirects, and the client's Url is where it ended up.
            this.site.Get("/IncidentSelector.ashx?projectId=" + this.projectId);
            StringAssert.EndsWith("/" + this.projectId + "/Incident/List.aspx", this.site.Url);
        }
    }
}
