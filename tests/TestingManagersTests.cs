/*
 * Checks the test case, test set, test run and automation managers against a live database. Each
 * test first inserts its own project through ManagerBase.Scalar, with a random suffix on the
 * project name. It then creates releases, test cases and test sets through the managers, with the
 * administrator as owner and creator. Finally it reads the data back through the managers'
 * retrieval methods and checks the counts, statuses, positions and orders the managers derived
 * from what was written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Tests the testing managers: runs rolled up to test cases and test sets, test steps, parameters,
    /// exploratory run steps and automation hosts, against PostgreSQL
    /// </summary>
    [TestFixture]
    public class TestingManagersTests
    {
        /// <summary>
        /// The tests rely on a project template and a user with id 1 already being in the database;
        /// NewProject also hard-codes project group 1.
        /// </summary>
        private const int TEMPLATE_ID = 1;
        private const int ADMINISTRATOR_ID = 1;

        /// <summary>A new project of the default template and group</summary>
        private static int NewProject(string name)
        {
            // Appends the first 8 hex digits of a new GUID to the name, e.g. "Runs 3f9a0c1e", so
            // repeated runs against the same database get distinct project names; RETURNING hands
            // back the new key as the scalar.
            return ManagerBase.Scalar<int>("INSERT INTO TST_PROJECT (PROJECT_GROUP_ID, PROJECT_TEMPLATE_ID, NAME) VALUES (1, @TemplateId, @Name) RETURNING PROJECT_ID",
                new { TemplateId = TEMPLATE_ID, Name = name + " " + Guid.NewGuid().ToString("N").Substring(0, 8) });
        }

        /// <summary>A new release of a project</summary>
        private static int NewRelease(int projectId)
        {
            // One timestamp fills all five date columns, so the release starts and ends at the
            // same instant; the indent level and version are written as literals.
            DateTime now = DateTime.UtcNow;
            return ManagerBase.Scalar<int>("INSERT INTO TST_RELEASE (PROJECT_ID, CREATOR_ID, INDENT_LEVEL, NAME, VERSION_NUMBER, START_DATE, END_DATE, CREATION_DATE, LAST_UPDATE_DATE, CONCURRENCY_DATE) "
                + "VALUES (@ProjectId, @UserId, 'AAA', 'Release 1', '1.0', @Now, @Now, @Now, @Now, @Now) RETURNING RELEASE_ID", new { ProjectId = projectId, UserId = ADMINISTRATOR_ID, Now = now });
        }

        /// <summary>
        /// Creates an active test case with the administrator in every user argument and a
        /// description built from its name.
        /// </summary>
        private static int NewTestCase(TestCaseManager manager, int projectId, string name)
        {
            return manager.Insert(ADMINISTRATOR_ID, projectId, ADMINISTRATOR_ID, ADMINISTRATOR_ID, name, "The description of " + name, null, TestCase.TestCaseStatusEnum.Active,
                null, null, 10, null, null);
        }

        /// <summary>
        /// Creates a manual, not-started test set; releaseId may be null, as in the parameter test,
        /// and then no release is given to the set.
        /// </summary>
        private static int NewTestSet(TestSetManager manager, int projectId, int? releaseId, string name)
        {
            return manager.Insert(ADMINISTRATOR_ID, projectId, null, releaseId, ADMINISTRATOR_ID, ADMINISTRATOR_ID, TestSet.TestSetStatusEnum.NotStarted, name, null, null,
                TestRun.TestRunTypeEnum.Manual, null, null);
        }

        /// <summary>
        /// Records one failed run for the first of two cases in a set tied to a release. It then
        /// checks that the result reaches the case's status and date, the set's counts, the
        /// folder's counts, the folder's counts within the release, the run's release and the
        /// release listing.
        /// </summary>
        [Test]
        public void TestRun_RecordedFromATestSet_RollsUpToTheTestCaseTheTestSetAndTheRelease()
        {
            int projectId = NewProject("Runs");
            int releaseId = NewRelease(projectId);
            TestCaseManager testCaseManager = new TestCaseManager();
            TestSetManager testSetManager = new TestSetManager();
            int failingId = NewTestCase(testCaseManager, projectId, "Log in");
            TestCaseFolder folder = testCaseManager.TestCaseFolder_Create("Security", projectId, null, null);
            testCaseManager.TestCase_UpdateFolder(failingId, folder.TestCaseFolderId);
            int notRunId = NewTestCase(testCaseManager, projectId, "Log out");
            int testSetId = NewTestSet(testSetManager, projectId, releaseId, "Smoke");
            // The entry id of the failing case is kept because Record takes it to tie the run to
            // that row of the set.
            int entryId = testSetManager.AddTestCase(projectId, testSetId, failingId, null, null, null);
            testSetManager.AddTestCase(projectId, testSetId, notRunId, null, null, null);
            // Before any run, both entries count as not run.
            Assert.AreEqual(2, testSetManager.RetrieveById(projectId, testSetId).CountNotRun);

            DateTime end = DateTime.UtcNow;
            // The run ends now and started five minutes earlier; Failed is passed as the integer
            // value of the enum.
            int testRunId = new TestRunManager().Record(projectId, ADMINISTRATOR_ID, failingId, null, testSetId, entryId, end.AddMinutes(-5), end, (int)TestCase.ExecutionStatusEnum.Failed,
                "NUnit", "LogIn", 1, "Expected true", null, null, null, null, TestRun.TestRunFormatEnum.PlainText, null);

            TestCaseView testCase = testCaseManager.RetrieveById(projectId, failingId);
            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.Failed, testCase.ExecutionStatusId);
            Assert.IsNotNull(testCase.ExecutionDate);
            TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId);
            Assert.AreEqual(1, testSet.CountFailed);
            // The second case was never run, so after the run the set counts one failed and one
            // not run.
            Assert.AreEqual(1, testSet.CountNotRun);
            Assert.AreEqual(0, testSet.CountPassed);
            Assert.AreEqual(1, testCaseManager.TestCaseFolder_GetById(folder.TestCaseFolderId).CountFailed, "the folder counts its test cases");
            // The folder was created with no parent in a new project, so it is the only root
            // folder and Single() fails if the release view lists any other.
            TestCaseFolderReleaseView folderInRelease = testCaseManager.TestCaseFolder_GetByParentIdForRelease(projectId, null, releaseId).Single();
            Assert.AreEqual(1, folderInRelease.CountFailed);
            TestRunView testRun = new TestRunManager().RetrieveById(testRunId);
            Assert.AreEqual(releaseId, testRun.ReleaseId, "the run takes the release of its test set");
            // Single() requires the release listing to hold exactly one case, the one that was
            // run, carrying the Failed status.
            TestCaseReleaseView inRelease = testCaseManager.RetrieveByReleaseId(projectId, releaseId, "Name", true, 1, 10).Single();
            Assert.AreEqual(failingId, inRelease.TestCaseId);
            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.Failed, inRelease.ExecutionStatusId);
        }

        /// <summary>
        /// Runs a parameterized case from a test set whose entry overrides the parameter's default.
        /// It then passes the only step, saves the status and completes the pending runs.
        /// </summary>
        [Test]
        public void TestRun_ExecutedFromATestSet_UsesItsParametersAndCompletesThePendingRuns()
        {
            int projectId = NewProject("Pending");
            TestCaseManager testCaseManager = new TestCaseManager();
            TestSetManager testSetManager = new TestSetManager();
            TestRunManager testRunManager = new TestRunManager();
            int testCaseId = NewTestCase(testCaseManager, projectId, "Browse");
            testCaseManager.InsertParameter(testCaseId, "browser", "Firefox");
            // The step text embeds the parameter's token, which the run replaces with the value in
            // effect.
            testCaseManager.InsertStep(ADMINISTRATOR_ID, testCaseId, null, "Open " + TestCaseManager.CreateParameterToken("browser"), "It opens", null);
            int testSetId = NewTestSet(testSetManager, projectId, null, "Browsers");
            // The entry's value Chrome overrides the case's default Firefox, so the run step must
            // read "Open Chrome", not "Open Firefox".
            testSetManager.AddTestCase(projectId, testSetId, testCaseId, null, null, new Dictionary<string, string> { { "browser", "Chrome" } });

            TestRunsPending pending = testRunManager.CreateFromTestSet(ADMINISTRATOR_ID, projectId, testSetId);
            Assert.AreEqual(1, pending.TestRuns.Count);
            Assert.AreEqual("Open Chrome", pending.TestRuns[0].TestRunSteps.Single().Description);

            // Reloads the pending runs from the database, so the status change below is made on
            // the stored steps before being saved.
            pending = testRunManager.RetrievePendingById(pending.TestRunsPendingId, true);
            pending.TestRuns[0].TestRunSteps[0].ExecutionStatusId = (int)TestCase.ExecutionStatusEnum.Passed;
            testRunManager.UpdateExecutionStatus(projectId, ADMINISTRATOR_ID, pending, 0, DateTime.UtcNow, true, true, true);
            // After completion, the pending set no longer exists: RetrievePendingById throws, as
            // the last assertion checks.
            testRunManager.CompletePending(pending.TestRunsPendingId, ADMINISTRATOR_ID);

            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.Passed, testCaseManager.RetrieveById(projectId, testCaseId).ExecutionStatusId);
            Assert.AreEqual(1, testSetManager.RetrieveById(projectId, testSetId).CountPassed);
            Assert.Throws<ArtifactNotExistsException>(() => testRunManager.RetrievePendingById(pending.TestRunsPendingId));
        }

        /// <summary>
        /// Moves step four before step two, then moves step one with a null target. This checks
        /// that each move shifts only the moved step and renumbers the positions from 1 without
        /// gaps.
        /// </summary>
        [Test]
        public void TestStep_Moved_KeepsTheOrderOfTheOthers()
        {
            int projectId = NewProject("Steps");
            TestCaseManager manager = new TestCaseManager();
            int testCaseId = NewTestCase(manager, projectId, "Steps");
            int one = manager.InsertStep(ADMINISTRATOR_ID, testCaseId, null, "One", null, null);
            int two = manager.InsertStep(ADMINISTRATOR_ID, testCaseId, null, "Two", null, null);
            int three = manager.InsertStep(ADMINISTRATOR_ID, testCaseId, null, "Three", null, null);
            int four = manager.InsertStep(ADMINISTRATOR_ID, testCaseId, null, "Four", null, null);

            // Four goes in front of two, so the order one, two, three, four becomes one, four,
            // two, three.
            manager.MoveStep(testCaseId, four, two);
            Assert.AreEqual(new[] { one, four, two, three }, manager.RetrieveStepsForTestCase(testCaseId).Select(s => s.TestStepId).ToArray());
            // A null target puts the step last, so one, four, two, three becomes four, two, three,
            // one.
            manager.MoveStep(testCaseId, one, null);
            List<TestStepView> steps = manager.RetrieveStepsForTestCase(testCaseId);
            Assert.AreEqual(new[] { "Four", "Two", "Three", "One" }, steps.Select(s => s.Description).ToArray());
            // The positions are contiguous from 1 after the moves, not left with the gap the moved
            // step would leave.
            Assert.AreEqual(new[] { 1, 2, 3, 4 }, steps.Select(s => s.Position).ToArray());
            Assert.IsTrue(manager.RetrieveById(projectId, testCaseId).IsTestSteps);
        }

        /// <summary>
        /// CreateParameterToken wraps the name as ${name}. Names are compared without regard to
        /// case, so "browser" clashes with "Browser" and the first default, Firefox, stays the only
        /// parameter.
        /// </summary>
        [Test]
        public void TestCaseParameter_TokenMadeAndNameKeptUnique()
        {
            Assert.AreEqual("${Browser}", TestCaseManager.CreateParameterToken("Browser"));
            int projectId = NewProject("Parameters");
            TestCaseManager manager = new TestCaseManager();
            int testCaseId = NewTestCase(manager, projectId, "Parameters");
            manager.InsertParameter(testCaseId, "Browser", "Firefox");
            Assert.Throws<TestCaseDuplicateParameterNameException>(() => manager.InsertParameter(testCaseId, "browser", "Chrome"));
            Assert.AreEqual("Firefox", manager.RetrieveParameters(testCaseId).Single().DefaultValue);
        }

        /// <summary>
        /// Creates a run from a single test case, then adds a new exploratory step and a step
        /// cloned from a given description and expected result. Deleting the first step must leave
        /// the clone at position 1.
        /// </summary>
        [Test]
        public void ExploratoryTestRunStep_CreatedClonedAndDeleted()
        {
            int projectId = NewProject("Exploratory");
            TestCaseManager testCaseManager = new TestCaseManager();
            TestRunManager testRunManager = new TestRunManager();
            int testCaseId = NewTestCase(testCaseManager, projectId, "Explore");
            // The pending set holds one run, for the one case in the list.
            TestRunsPending pending = testRunManager.CreateFromTestCase(ADMINISTRATOR_ID, projectId, null, new List<int> { testCaseId });
            int testRunId = pending.TestRuns[0].TestRunId;

            int created = testRunManager.CreateNewExploratoryTestRunStep(testRunId, testCaseId);
            int cloned = testRunManager.CloneExploratoryTestRunStep(testRunId, testCaseId, "Click around", "Nothing breaks", "x");
            List<TestRunStepView> steps = testRunManager.TestRunStep_RetrieveForTestRun(testRunId);
            Assert.AreEqual(new[] { created, cloned }, steps.Select(s => s.TestRunStepId).ToArray());
            Assert.AreEqual("Click around", testRunManager.TestRunStep_RetrieveById(cloned).Description);

            // Deleting returns the id of the step after the deleted one, here the clone, which
            // then moves up to position 1.
            int? next = testRunManager.DeleteExploratoryTestRunStep(testRunId, created);
            Assert.AreEqual(cloned, next);
            TestRunStepView remaining = testRunManager.TestRunStep_RetrieveForTestRun(testRunId).Single();
            Assert.AreEqual(cloned, remaining.TestRunStepId);
            Assert.AreEqual(1, remaining.Position);
        }

        /// <summary>
        /// A host is found by its token within its project; an unknown token, and the token of a
        /// host marked as deleted, both throw ArtifactNotExistsException.
        /// </summary>
        [Test]
        public void AutomationHost_FoundByToken()
        {
            int projectId = NewProject("Automation");
            AutomationManager manager = new AutomationManager();
            int hostId = manager.InsertHost(projectId, "Build agent", "AGENT1", "Runs the nightly tests", true, ADMINISTRATOR_ID);

            AutomationHostView host = manager.RetrieveHostByToken(projectId, "AGENT1");
            Assert.AreEqual(hostId, host.AutomationHostId);
            Assert.AreEqual("Build agent", host.Name);
            Assert.Throws<ArtifactNotExistsException>(() => manager.RetrieveHostByToken(projectId, "AGENT2"));
            manager.MarkHostAsDeleted(projectId, hostId, ADMINISTRATOR_ID);
            Assert.Throws<ArtifactNotExistsException>(() => manager.RetrieveHostByToken(projectId, "AGENT1"));
        }
    }
}
