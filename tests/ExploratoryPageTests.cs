using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using NUnit.Framework;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// The exploratory test execution page run in headless chromium (Debian's chromium and chromium-driver) against the
    /// site started by start.sh (on the port of the administration pages' tests; the tests' database): its script
    /// loads the pending run of a two-step exploratory test case through the page's service, records the steps' results,
    /// logs an incident and adds a step, and the page's End postback updates the test case
    /// </summary>
    [TestFixture]
    public class ExploratoryPageTests
    {
        private static readonly string PORT = Environment.GetEnvironmentVariable("ELSALIX_TEST_PORT") ?? "8193";
        private string root;
        private string profile;
        private IWebDriver browser;

        [OneTimeSetUp]
        public void StartTheSiteAndTheBrowser()
        {
            this.root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            AdministrationPagesSiteTests.Run(this.root, "./start.sh", "");

            this.profile = Path.Combine(Path.GetTempPath(), "elsalix-chromium-" + Guid.NewGuid().ToString("N"));
            ChromeOptions options = new ChromeOptions();
            options.BinaryLocation = "/usr/bin/chromium";
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run", "--disable-background-networking",
                "--disable-component-update", "--disable-sync", "--user-data-dir=" + this.profile);
            this.browser = new ChromeDriver(ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver"), options);
        }

        [OneTimeTearDown]
        public void StopTheBrowserAndTheSite()
        {
            if (this.browser != null)
            {
                this.browser.Quit();
            }
            if (this.profile != null && Directory.Exists(this.profile))
            {
                Directory.Delete(this.profile, true);
            }
            if (this.root != null)
            {
                AdministrationPagesSiteTests.Run(this.root, "./stop.sh", "--web-only");
            }
        }

        /// <summary>Waits (up to a minute) until a condition on the page holds</summary>
        private void Until(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!Holds(condition))
            {
                if (watch.Elapsed > TimeSpan.FromMinutes(1))
                {
                    Assert.Fail("Waited in vain for " + what + ". Message: " + this.browser.FindElement(By.Id("divMessage")).Text);
                }
                System.Threading.Thread.Sleep(200);
            }
        }

        /// <summary>Whether the condition holds; not yet while the script is redrawing the elements it reads</summary>
        private static bool Holds(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (StaleElementReferenceException)
            {
                return false;
            }
        }

        /// <summary>The element of a control of the page (by the end of its client id)</summary>
        private IWebElement Control(string id)
        {
            return this.browser.FindElement(By.CssSelector("[id$='" + id + "']"));
        }

        private void Type(string id, string text)
        {
            Control(id).Clear();
            Control(id).SendKeys(text);
        }

        private List<string> Steps()
        {
            return this.browser.FindElements(By.CssSelector("#lstSteps li")).Select(e => e.Text).ToList();
        }

        [Test]
        public void ExploratoryRun_ExecutedInTheBrowser_RecordsTheResultsAndUpdatesTheTestCase()
        {
            //A project with a release and an exploratory test case of two steps, and its pending run by the administrator
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            int projectId = new ProjectManager().Insert("Explore page " + suffix, null, "Made by a test", null, true, null, 1);
            int releaseId = new ReleaseManager().Insert(1, projectId, 1, "Release " + suffix, null, "1." + suffix, null, Release.ReleaseStatusEnum.InProgress,
                Release.ReleaseTypeEnum.MajorRelease, DateTime.UtcNow, DateTime.UtcNow.AddDays(30), 1, 0, null);
            TestCaseManager testCaseManager = new TestCaseManager();
            int templateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
            int exploratoryTypeId = testCaseManager.TestCaseType_Retrieve(templateId).First(t => t.IsExploratory).TestCaseTypeId;
            int testCaseId = testCaseManager.Insert(1, projectId, 1, 1, "Explore " + suffix, null, exploratoryTypeId, TestCase.TestCaseStatusEnum.Draft, null, null, null, null, null);
            testCaseManager.InsertStep(1, testCaseId, null, "Open the page", "It opens", null);
            testCaseManager.InsertStep(1, testCaseId, null, "Log in", "Logged in", "admin");
            TestRunManager testRunManager = new TestRunManager();
            TestRunsPending pending = testRunManager.CreateFromTestCase(1, projectId, null, new List<int> { testCaseId });
            int testRunId = pending.TestRuns[0].TestRunId;
            List<int> stepIds = pending.TestRuns[0].TestRunSteps.OrderBy(s => s.Position).Select(s => s.TestRunStepId).ToList();

            string site = "http://127.0.0.1:" + PORT;
            this.browser.Navigate().GoToUrl(site + "/Login.aspx");
            Control("LoginUser_UserName").SendKeys("administrator");
            Control("LoginUser_Password").SendKeys("PleaseChange");
            Control("LoginUser_LoginButton").Click();
            this.browser.Navigate().GoToUrl(site + "/TestCaseExecutionExploratory.aspx?projectId=" + projectId + "&testRunsPendingId=" + pending.TestRunsPendingId);

            //The first page loads the run's fields and saves its release through the form manager, then the run shows its two steps
            Until(() => Control("txtWizardTitle").Text != "", "the run's fields");
            Control("ddlRelease").FindElement(By.CssSelector("option[value='" + releaseId + "']")).Click();
            Control("btnSubmitRelease").Click();
            Until(() => Steps().Count == 2 && Control("txtName").GetAttribute("value") == "Explore " + suffix, "the run's test case and steps");
            Assert.AreEqual("1." + suffix, this.browser.FindElement(By.Id("spnReleaseVersion")).Text);

            //The first step passes, then the second is selected; failing it without an actual result gives the service's message
            Type("txtActualResult", "It opened");
            this.browser.FindElement(By.CssSelector("button[data-status='2']")).Click();
            Until(() => Control("txtStepDescription").GetAttribute("value") == "Log in", "the second step");
            this.browser.FindElement(By.CssSelector("button[data-status='1']")).Click();
            Until(() => this.browser.FindElement(By.Id("divMessage")).Text.Contains(global::Resources.ClientScript.TestCaseExecution_ActualResultNeededForFail), "the service's message");

            //It fails with an incident logged, then a step is added and described
            Type("txtActualResult", "Refused");
            Type("txtIncidentName", "Login refused " + suffix);
            this.browser.FindElement(By.CssSelector("button[data-status='1']")).Click();
            Until(() => Control("pnlTestExecution_Incidents").Text.Contains("Login refused " + suffix), "the incident");
            Control("gridAddBtn").Click();
            Until(() => Steps().Count == 3, "the new step");
            Type("txtStepDescription", "Log out");
            Control("txtActualResult").Click();
            Until(() => Steps()[2] == "Log out", "the new step's description");

            //The run ends with the test case updated from it
            Control("pbBtnFinish").Click();
            Control("endTestUpdateCase").Click();
            Until(() => !this.browser.Url.Contains("TestCaseExecutionExploratory"), "the end of the run");

            TestRun testRun = testRunManager.RetrieveByIdWithSteps(testRunId);
            Assert.AreEqual(releaseId, testRun.ReleaseId);
            Assert.IsNotNull(testRun.EndDate);
            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.Failed, testRun.ExecutionStatusId);
            TestRunStep passed = testRun.TestRunSteps.First(s => s.TestRunStepId == stepIds[0]);
            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.Passed, passed.ExecutionStatusId);
            Assert.AreEqual("It opened", passed.ActualResult);
            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.Failed, testRun.TestRunSteps.First(s => s.TestRunStepId == stepIds[1]).ExecutionStatusId);
            Assert.AreEqual("Login refused " + suffix, new IncidentManager().RetrieveByTestRunStepId(stepIds[1]).Single().Name);
            CollectionAssert.AreEqual(new[] { "Open the page", "Log in", "Log out" }, testCaseManager.RetrieveStepsForTestCase(testCaseId).OrderBy(s => s.Position).Select(s => s.Description));
            Assert.Throws<ArtifactNotExistsException>(() => testRunManager.RetrievePendingById(pending.TestRunsPendingId));
        }
    }
}
