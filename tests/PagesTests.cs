using System;
using System.Collections.Generic;

using Branonor.ElsaLix.Common;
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
            Assert.AreEqual("~/5/Dev.aspx", UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, 5, 0, "Dev"));
            Assert.AreEqual("~/5/Requirement/List.aspx", UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.RequirementsList, 5));
            Assert.AreEqual("~/5/Incident/Board.aspx", UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.INCIDENTS, 5, -5));
            Assert.AreEqual("~/pg/7.aspx", UrlRewriterModule.RetrieveGroupRewriterURL(UrlRoots.NavigationLinkEnum.ProjectGroupHome, 7));
            Assert.AreEqual("~/pt/3/Administration/Default.aspx", UrlRewriterModule.RetrieveTemplateAdminUrl(3, "Default"));

            //The pages that serve them, when the page exists
            HashSet<string> pages = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "~/ProjectHome.aspx", "~/RequirementsList.aspx", "~/PlanningBoard.aspx", "~/Administration/ProjectTemplate/TaskWorkflows.aspx"
            };
            Predicate<string> exists = pages.Contains;
            Assert.AreEqual("~/ProjectHome.aspx?projectId=5&tab=Dev", UrlRewriterModule.RetrievePhysicalUrl("~/5/Dev.aspx", exists));
            Assert.AreEqual("~/ProjectHome.aspx?projectId=5", UrlRewriterModule.RetrievePhysicalUrl("~/5.aspx", exists));
            Assert.AreEqual("~/RequirementsList.aspx?projectId=5", UrlRewriterModule.RetrievePhysicalUrl("~/5/Requirement/List.aspx", exists));
            Assert.AreEqual("~/PlanningBoard.aspx?projectId=5", UrlRewriterModule.RetrievePhysicalUrl("~/5/Incident/Board.aspx", exists));
            Assert.AreEqual("~/Administration/ProjectTemplate/TaskWorkflows.aspx?projectTemplateId=3", UrlRewriterModule.RetrievePhysicalUrl("~/pt/3/Administration/TaskWorkflows.aspx", exists));

            //No page, or no rewriter address: nothing to rewrite
            Assert.IsNull(UrlRewriterModule.RetrievePhysicalUrl("~/5/Incident/12.aspx", exists));
            Assert.IsNull(UrlRewriterModule.RetrievePhysicalUrl("~/Login.aspx", exists));

            //The absolute path of an address
            Assert.AreEqual("/Login.aspx", UrlRewriterModule.ResolveUrl("~/Login.aspx"));
            Assert.AreEqual("http://example.org/", UrlRewriterModule.ResolveUrl("http://example.org/"));
        }

        [Test]
        public void ProjectSettingsCollection_KeepsTheTypedValuesOfAUserInAProject()
        {
            const int projectId = 900001;
            const int userId = 900002;
            const string collectionName = "PagesTests.Settings";

            ProjectSettingsCollection settings = new ProjectSettingsCollection(projectId, userId, collectionName);
            settings["Minimized"] = true;
            settings["Width"] = 175;
            settings["ProjectHomePage"] = "Board";
            settings["Since"] = new DateTime(2024, 3, 5, 14, 7, 9);
            settings.Save();

            ProjectSettingsCollection restored = new ProjectSettingsCollection(projectId, userId, collectionName);
            restored.Restore();
            Assert.AreEqual(4, restored.Count);
            Assert.AreEqual(true, restored["Minimized"]);
            Assert.AreEqual(175, restored["Width"]);
            Assert.AreEqual("Board", restored["ProjectHomePage"]);
            Assert.AreEqual(new DateTime(2024, 3, 5, 14, 7, 9), restored["Since"]);

            //An entry left out is deleted; another user in the same project has none
            restored.Remove("Width");
            restored.Save();
            ProjectSettingsCollection again = new ProjectSettingsCollection(projectId, userId, collectionName);
            again.Restore();
            Assert.IsFalse(again.ContainsKey("Width"));
            Assert.AreEqual(3, again.Count);
            ProjectSettingsCollection otherUser = new ProjectSettingsCollection(projectId, userId + 1, collectionName);
            otherUser.Restore();
            Assert.AreEqual(0, otherUser.Count);

            //Clean up
            again.Clear();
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
            int? lastOpenedProjectGroupId = profile.LastOpenedProjectGroupId;
            string department = profile.Department;

            //What the pages remember, read back by a new profile
            profile.LastOpenedProjectGroupId = 1;
            profile.Department = "Quality";
            profile.Save();
            ProfileEx reread = new ProfileEx("Administrator");
            Assert.AreEqual(1, reread.LastOpenedProjectGroupId);
            Assert.AreEqual("Quality", reread.Department);
            Assert.IsTrue(reread.IsAdmin);

            //Put back what was there
            reread.LastOpenedProjectGroupId = lastOpenedProjectGroupId;
            reread.Department = department;
            reread.Save();
            Assert.AreEqual(lastOpenedProjectGroupId, new ProfileEx("administrator").LastOpenedProjectGroupId);

            //No such user: an empty profile that cannot be saved
            ProfileEx nobody = new ProfileEx("no-such-user");
            Assert.AreEqual(0, nobody.UserId);
            Assert.Throws<InvalidOperationException>(nobody.Save);
        }
    }
}
