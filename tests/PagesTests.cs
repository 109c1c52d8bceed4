/*
 * Checks the pieces the web pages rely on, in two fixtures. PagesTests calls code directly: the
 * rewriter's mapping between friendly and physical addresses, per-user settings of a project, and
 * the user profile, each written and read back. PagesSiteTests drives a site started by start.sh
 * over HTTP with users made through the membership provider. It checks that the current project
 * carries over to later pages and sessions, and that the administration pages and a project's
 * pages turn away users without the needed role. Those refused are redirected to MyPage.aspx with
 * an error message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Security;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web;
using Branonor.ElsaLix.Web.Classes;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Checks what the pages stand on: the addresses of the URL rewriter module and the settings a user keeps for a project
    /// </summary>
    [TestFixture]
    public class PagesTests
    {
        [Test]
        public void UrlRewriterModule_BuildsAndServesTheAddresses()
        {
            //The addresses the pages redirect to
            Assert.AreEqual("~/Login.aspx", UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.LOGIN, 0, 0));
            // A project page is built as "~/{projectId}/{tab}.aspx", here project 5 and tab Dev.
            Assert.AreEqual("~/5/Dev.aspx", UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, 5, 0, "Dev"));
            Assert.AreEqual("~/5/Requirement/List.aspx", UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.RequirementsList, 5));
            Assert.AreEqual("~/5/Incident/Board.aspx", UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.INCIDENTS, 5, -5));
            // Project group addresses start with "~/pg/", and template administration addresses
            // below start with "~/pt/".
            Assert.AreEqual("~/pg/7.aspx", UrlRewriterModule.RetrieveGroupRewriterURL(UrlRoots.NavigationLinkEnum.ProjectGroupHome, 7));
            Assert.AreEqual("~/pt/3/Administration/Default.aspx", UrlRewriterModule.RetrieveTemplateAdminUrl(3, "Default"));

            //The pages that serve them, when the page exists
            HashSet<string> pages = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "~/ProjectHome.aspx", "~/RequirementsList.aspx", "~/PlanningBoard.aspx", "~/Administration/ProjectTemplate/TaskWorkflows.aspx"
            };
            // A case-insensitive set stands for the pages on disk, so RetrievePhysicalUrl runs
            // without a web site.
            Predicate<string> exists = pages.Contains;
            // The tab segment becomes a tab query value: "~/5/Dev.aspx" gives ProjectHome.aspx
            // with projectId=5 and tab=Dev.
            Assert.AreEqual("~/ProjectHome.aspx?projectId=5&tab=Dev", UrlRewriterModule.RetrievePhysicalUrl("~/5/Dev.aspx", exists));
            // A bare project number opens the project home without a tab.
            Assert.AreEqual("~/ProjectHome.aspx?projectId=5", UrlRewriterModule.RetrievePhysicalUrl("~/5.aspx", exists));
            Assert.AreEqual("~/RequirementsList.aspx?projectId=5", UrlRewriterModule.RetrievePhysicalUrl("~/5/Requirement/List.aspx", exists));
            Assert.AreEqual("~/PlanningBoard.aspx?projectId=5", UrlRewriterModule.RetrievePhysicalUrl("~/5/Incident/Board.aspx", exists));
            // The number after "pt" becomes the projectTemplateId query value of the template's
            // page.
            Assert.AreEqual("~/Administration/ProjectTemplate/TaskWorkflows.aspx?projectTemplateId=3", UrlRewriterModule.RetrievePhysicalUrl("~/pt/3/Administration/TaskWorkflows.aspx", exists));

            //No page, or no rewriter address: nothing to rewrite
            Assert.IsNull(UrlRewriterModule.RetrievePhysicalUrl("~/5/Incident/12.aspx", exists));
            // A top-level page with no project number has no rewrite, so null is returned.
            Assert.IsNull(UrlRewriterModule.RetrievePhysicalUrl("~/Login.aspx", exists));

            //The absolute path of an address
            Assert.AreEqual("/Login.aspx", UrlRewriterModule.ResolveUrl("~/Login.aspx"));
            Assert.AreEqual("http://example.org/", UrlRewriterModule.ResolveUrl("http://example.org/"));
        }

        [Test]
        public void ProjectSettingsCollection_KeepsTheTypedValuesOfAUserInAProject()
        {
            // Fixed ids that no other test uses; the test creates no project or user for them.
            const int projectId = 900001;
            const int userId = 900002;
            const string collectionName = "PagesTests.Settings";

            // Each collection is keyed by project, user and collection name; values of four types
            // are stored.
            ProjectSettingsCollection settings = new ProjectSettingsCollection(projectId, userId, collectionName);
            settings["Minimized"] = true;
            settings["Width"] = 175;
            settings["ProjectHomePage"] = "Board";
            settings["Since"] = new DateTime(2024, 3, 5, 14, 7, 9);
            settings.Save();

            // A new instance reads the stored values only after Restore.
            ProjectSettingsCollection restored = new ProjectSettingsCollection(projectId, userId, collectionName);
            restored.Restore();
            // Exactly the four entries saved come back, each equal to what was stored.
            Assert.AreEqual(4, restored.Count);
            Assert.AreEqual(true, restored["Minimized"]);
            Assert.AreEqual(175, restored["Width"]);
            Assert.AreEqual("Board", restored["ProjectHomePage"]);
            Assert.AreEqual(new DateTime(2024, 3, 5, 14, 7, 9), restored["Since"]);

            //An entry left out is deleted; another user in the same project has none
            restored.Remove("Width");
            // Save writes the whole collection, so an entry removed before it is deleted from the
            // store.
            restored.Save();
            ProjectSettingsCollection again = new ProjectSettingsCollection(projectId, userId, collectionName);
            again.Restore();
            Assert.IsFalse(again.ContainsKey("Width"));
            Assert.AreEqual(3, again.Count);
            ProjectSettingsCollection otherUser = new ProjectSettingsCollection(projectId, userId + 1, collectionName);
            otherUser.Restore();
            // The settings belong to one user: the next user id in the same project has none.
            Assert.AreEqual(0, otherUser.Count);

            //Clean up
            again.Clear();
            // Clearing and saving leaves no stored entries for the next run.
            again.Save();
        }
        [Test]
        public void ProfileEx_ReadsAndKeepsTheProfileOfAUser()
        {
            //The system administrator of a fresh database
            ProfileEx profile = new ProfileEx("administrator");
            Assert.AreEqual(1, profile.UserId);
            Assert.IsTrue(profile.IsAdmin);
            Assert.AreEqual("System", profile.FirstName);
            Assert.AreEqual("Administrator", profile.LastName);
            // Both values are kept so the end of the test can put them back.
            int? lastOpenedProjectGroupId = profile.LastOpenedProjectGroupId;
            string department = profile.Department;

            //What the pages remember, read back by a new profile
            profile.LastOpenedProjectGroupId = 1;
            profile.Department = "Quality";
            profile.Save();
            // Opened with a different capitalisation; the test expects the same user to be found.
            ProfileEx reread = new ProfileEx("Administrator");
            Assert.AreEqual(1, reread.LastOpenedProjectGroupId);
            Assert.AreEqual("Quality", reread.Department);
            Assert.IsTrue(reread.IsAdmin);

            //Put back what was there
            reread.LastOpenedProjectGroupId = lastOpenedProjectGroupId;
            reread.Department = department;
            reread.Save();
            // A new profile is read to confirm the restore reached the store.
            Assert.AreEqual(lastOpenedProjectGroupId, new ProfileEx("administrator").LastOpenedProjectGroupId);

            //No such user: an empty profile that cannot be saved
            ProfileEx nobody = new ProfileEx("no-such-user");
            // An unknown user gives user id 0 rather than an exception, but Save then throws
            // InvalidOperationException.
            Assert.AreEqual(0, nobody.UserId);
            Assert.Throws<InvalidOperationException>(nobody.Save);
        }
    }

    /// <summary>
    /// What the base classes of the pages do before the page's own Load, through the site started by start.sh (the
    /// tests' database): the current project kept for the next page and session, the administration pages refused
    /// to the users they are not for, the pages of a project refused to its non-members
    /// </summary>
    [TestFixture]
    public class PagesSiteTests
    {
        /// <summary>
        /// Same port variable and default as the log-in pages tests.
        /// </summary>
        private static readonly string PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_PORT") ?? "8193";
        /// <summary>
        /// Where a refused user is expected to land: the start page, with the permission error
        /// named in the query.
        /// </summary>
        private const string TURNED_AWAY = "/MyPage.aspx?errorMessage=GlobalNavigation_NotHavePermissionToView";
        private string root;
        /// <summary>
        /// Eight hex digits shared by the project name and every user name of this run, so they do
        /// not clash with earlier runs.
        /// </summary>
        private string suffix;
        private int projectId;

        [OneTimeSetUp]
        public void StartTheSiteAndMakeAProject()
        {
            this.suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The project is made before the site starts, and all tests in the fixture share it.
            this.projectId = new ProjectManager().Insert("Pages " + this.suffix, null, null, null, true);
            this.root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            AdministrationPagesSiteTests.Run(this.root, "./start.sh", "");
        }

        [OneTimeTearDown]
        public void StopTheSite()
        {
            AdministrationPagesSiteTests.Run(this.root, "./stop.sh", "--web-only");
        }

        /// <summary>A new user (password Password123), member of the project in a role when one is given</summary>
        private string CreateUser(string prefix, int? projectRoleId, out int userId)
        {
            // The login is the prefix plus the run's suffix, and the e-mail is built from the
            // login.
            string login = prefix + this.suffix;
            MembershipCreateStatus status;
            // The provider's user key is cast to int and handed back as the new user's id.
            userId = (int)Membership.Provider.CreateUser(login, "Password123", login + "@example.com", null, null, true, null, out status).ProviderUserKey;
            // With no role the user belongs to no project, which the stranger test relies on.
            if (projectRoleId.HasValue)
            {
                new ProjectManager().InsertUserMembership(userId, this.projectId, projectRoleId.Value);
            }
            return login;
        }

        /// <summary>A new session of a user on the site</summary>
        private static AdministrationSiteClient LogIn(string login, string password)
        {
            const string form = "ctl00$cplMainContent$LoginUser$";
            AdministrationSiteClient site = new AdministrationSiteClient("http://127.0.0.1:" + PORT);
            site.Get("/Login.aspx");
            site.PostBack(new Dictionary<string, string> { { form + "UserName", login }, { form + "Password", password }, { form + "LoginButton", "Login" } });
            // Fails at once if the session stayed on the log-in page, so later asserts test pages,
            // not the log-in.
            StringAssert.DoesNotContain("Login.aspx", site.Url, "The log-in failed");
            return site;
        }

        private static void AssertOpens(AdministrationSiteClient site, string url)
        {
            // Opens a page and expects status 200 without being sent to MyPage.aspx.
            site.Get(url);
            Assert.AreEqual(200, site.Status, url + ": " + site.Body);
            StringAssert.DoesNotContain("MyPage.aspx", site.Url, url);
        }

        private static void AssertTurnedAway(AdministrationSiteClient site, string url)
        {
            site.Get(url);
            Assert.AreEqual(200, site.Status, url + ": " + site.Body);
            // Refusal is a redirect, so the final status is 200 but the URL ends with the error
            // address.
            StringAssert.EndsWith(TURNED_AWAY, site.Url, url);
            // The message box must show the danger style with the text of the permission message
            // resource.
            Assert.AreEqual("alert-danger: " + global::Resources.Messages.GlobalNavigation_NotHavePermissionToView, site.MessageBox(), url);
        }

        [Test]
        public void PageLayout_KeepsTheOpenedProjectForTheNextPageAndTheNextSession()
        {
            int userId;
            string login = CreateUser("developer", (int)Project.ProjectRoleEnum.Developer, out userId);
            // The page title shown for the project: "PR", the project id, then the project name.
            string title = "PR" + this.projectId + " - Pages " + this.suffix;
            AdministrationSiteClient site = LogIn(login, "Password123");
            site.Get("/ProjectHome.aspx?projectId=" + this.projectId);
            StringAssert.Contains(title, site.Body);

            //The next pages without the project's id
            site.Get("/ProjectHome.aspx");
            StringAssert.Contains(title, site.Body);
            AssertOpens(site, "/RequirementsList.aspx");
            site.Get("/IncidentSelector.ashx");
            // The incident selector is expected to redirect to the incident list of the current
            // project.
            StringAssert.EndsWith("/" + this.projectId + "/Incident/List.aspx", site.Url);

            //The profile's last opened project, and the next session
            Assert.AreEqual(this.projectId, new ProfileEx(login).LastOpenedProjectId);
            // A new session of the same user, which must open the same project without its id.
            site = LogIn(login, "Password123");
            site.Get("/ProjectHome.aspx");
            StringAssert.Contains(title, site.Body);
        }

        [Test]
        public void PageLayout_TurnsAwayANonMemberOfTheProjectWithTheMessage()
        {
            //A pending exploratory run of the administrator in the project
            int templateId = new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId;
            TestCaseManager testCaseManager = new TestCaseManager();
            int typeId = testCaseManager.TestCaseType_Retrieve(templateId).First(t => t.IsExploratory).TestCaseTypeId;
            int testCaseId = testCaseManager.Insert(1, this.projectId, 1, 1, "Explore " + this.suffix, null, typeId, TestCase.TestCaseStatusEnum.Draft, null, null, null, null, null);
            // The id of the pending run goes into the exploratory execution page's address.
            int pendingId = new TestRunManager().CreateFromTestCase(1, this.projectId, null, new List<int> { testCaseId }).TestRunsPendingId;
            string exploratory = "/TestCaseExecutionExploratory.aspx?projectId=" + this.projectId + "&testRunsPendingId=" + pendingId;

            int userId;
            AdministrationSiteClient stranger = LogIn(CreateUser("stranger", null, out userId), "Password123");
            AssertTurnedAway(stranger, exploratory);
            AssertTurnedAway(stranger, "/ProjectHome.aspx?projectId=" + this.projectId);
            AssertTurnedAway(stranger, "/RequirementsList.aspx?projectId=" + this.projectId);
            // A refused user's profile does not record the project as opened.
            Assert.IsNull(new ProfileEx("stranger" + this.suffix).LastOpenedProjectId);

            //The system administrator is let in
            AssertOpens(LogIn("administrator", "PleaseChange"), exploratory);
        }

        [Test]
        public void AdministrationBase_LetsInOnlyTheAdministratorsThePageIsFor()
        {
            int observerId;
            // The observer and the owner each have a project role, but neither is a system
            // administrator.
            AdministrationSiteClient observer = LogIn(CreateUser("observer", (int)Project.ProjectRoleEnum.Observer, out observerId), "Password123");
            int ownerId;
            AdministrationSiteClient owner = LogIn(CreateUser("owner", (int)Project.ProjectRoleEnum.ProjectOwner, out ownerId), "Password123");
            int templateId = new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId;
            string taskWorkflows = "/pt/" + templateId + "/Administration/TaskWorkflows.aspx";
            // Program membership page of project group 1.
            string membershipAdd = "/Administration/Program/MembershipAdd.aspx?projectGroupId=1";

            //A member of a project who is no administrator
            foreach (string url in new[] { "/Administration/TestingSettings.aspx", taskWorkflows, membershipAdd,
                "/pt/" + templateId + "/Administration/ReleaseWorkflowDetails.aspx?workflowId=1" })
            {
                // An observer is refused every page in the list, system and template pages alike.
                AssertTurnedAway(observer, url);
            }

            //The owner of a project administers its template, not the system
            AssertOpens(owner, taskWorkflows);
            AssertTurnedAway(owner, "/Administration/TestingSettings.aspx");

            //The owner of a program administers its members
            ProjectGroupUser groupOwner = new ProjectGroupUser { ProjectGroupId = 1, UserId = observerId, ProjectGroupRoleId = (int)ProjectGroupRole.ProjectGroupRoleEnum.GroupOwner };
            groupOwner.MarkAsAdded();
            new ProjectGroupManager().SaveUserMembership(new List<ProjectGroupUser> { groupOwner });
            AssertOpens(observer, membershipAdd);
            // The same object is marked as deleted and saved again, so the observer loses the
            // group role and later tests see the group unchanged.
            groupOwner.MarkAsDeleted();
            new ProjectGroupManager().SaveUserMembership(new List<ProjectGroupUser> { groupOwner });

            //The system administrator opens them all
            AdministrationSiteClient administrator = LogIn("administrator", "PleaseChange");
            // The system administrator opens each of the three pages without any role in the
            // project or the group.
            foreach (string url in new[] { "/Administration/TestingSettings.aspx", taskWorkflows, membershipAdd })
            {
                AssertOpens(administrator, url);
            }
        }
    }
}
