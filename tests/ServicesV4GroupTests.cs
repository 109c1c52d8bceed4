/*
 * Runs the v4.0 Import/Export SOAP contract end to end against a host opened in the same process.
 * The one-time setup finds the service class by name, makes a project, picks a free loopback port
 * and opens the host there. The teardown aborts every recorded channel factory and then closes
 * that host. Each test builds a client with NewClient, or with Connected after setup, drives one
 * group of operations, and checks the results through the service or, where the service cannot
 * show them, through the business managers or SQL counts. ManualTestRunCycle runs the same manual
 * test-run check for any version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;
using NUnit.Framework;
using V4 = Branonor.ElsaLix.Web.Services.v4_0;
using D4 = Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// One test per operation group of the v4.0 Import/Export SOAP service (its own class, hosted in-process as the
    /// .svc hosts it): a client authenticates, connects to a project and creates, reads, updates and deletes through the
    /// operations the contract has for the group; a bad login or an unknown id gives the fault the code throws
    /// </summary>
    /// <remarks>Ignored when the service's class is not in the build (it then lacks its contract)</remarks>
    [TestFixture]
    public class ServicesV4GroupTests
    {
        /// <summary>
        /// Credentials of the built-in administrator. Connected logs in with them, and
        /// ConnectAndSystem prefixes the password to force a failed login.
        /// </summary>
        private const string ADMIN_LOGIN = "administrator";
        private const string ADMIN_PASSWORD = "PleaseChange";

        /// <summary>
        /// Id of the project made in setup. Connected joins every client to it, and the run-cycle
        /// test builds its test set in it.
        /// </summary>
        private int projectId;
        /// <summary>
        /// Stays null when setup ignores the fixture or fails before the host is built, which is
        /// why teardown checks it.
        /// </summary>
        private ServiceHostBase soapHost;
        /// <summary>
        /// Loopback address with the port picked in setup; every channel factory targets it.
        /// </summary>
        private Uri soapUri;
        /// <summary>
        /// Tests never close their channels, so every factory NewClient makes is kept here for
        /// teardown to abort.
        /// </summary>
        private readonly List<ChannelFactory<V4.IImportExport>> factories = new List<ChannelFactory<V4.IImportExport>>();

        [OneTimeSetUp]
        public void HostTheService()
        {
            FreshThread.Run(() =>
            {
                // Looking the class up by its full name lets this test assembly build without it.
                // IsAssignableFrom then rejects a class of that name that does not implement the
                // contract.
                Type serviceType = typeof(V4.IImportExport).Assembly.GetType("Branonor.ElsaLix.Web.Services.v4_0.ImportExport");
                if (serviceType == null || !typeof(V4.IImportExport).IsAssignableFrom(serviceType))
                {
                    // Assert.Ignore throws, so setup stops here: no project or host is made and
                    // the fixture's tests are reported as ignored.
                    Assert.Ignore("The v4.0 ImportExport class is not yet in the build");
                }

                // The eight-hex-digit Guid suffix keeps this project's name apart from those of
                // other runs against the same database.
                this.projectId = new ProjectManager().Insert("V4 groups " + Guid.NewGuid().ToString("N").Substring(0, 8), null, "Made by a test", null, true, null, 1);

                // Port 0 makes the OS assign a free loopback port. The listener is stopped at once
                // so the host can bind that same port.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // The path mirrors the .svc address; only the port changes between runs.
                this.soapUri = new Uri("http://127.0.0.1:" + port + "/Services/v4_0/ImportExport.svc");
                // The host is built from the class's full name and the base address, as the .svc
                // would name it. Open starts listening until teardown closes the host.
                this.soapHost = new TestFlatWsdlServiceHostFactory().CreateServiceHost(serviceType.FullName, new Uri[] { this.soapUri });
                this.soapHost.Open();
            });
        }

        [OneTimeTearDown]
        public void CloseTheHost()
        {
            FreshThread.Run(() =>
            {
                // Abort drops each factory and its channels at once, without a graceful close.
                // This happens before the host closes.
                foreach (ChannelFactory<V4.IImportExport> factory in this.factories)
                {
                    factory.Abort();
                }
                if (this.soapHost != null)
                {
                    this.soapHost.Close();
                }
            });
        }

        /// <summary>
        /// Gives a channel that is not yet logged in; its factory is recorded so teardown can abort
        /// it.
        /// </summary>
        private V4.IImportExport NewClient()
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            // Keeps the cookies the service returns, so the login and project connection made on
            // this channel carry over to its later calls.
            binding.AllowCookies = true;
            // Lifts the default 65536-byte limit on received messages, so large answers such as
            // long lists do not fail.
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            ChannelFactory<V4.IImportExport> factory = new ChannelFactory<V4.IImportExport>(binding, new EndpointAddress(this.soapUri));
            this.factories.Add(factory);
            return factory.CreateChannel();
        }

        /// <summary>
        /// Logs a new channel in as administrator and joins it to the fixture's project. Either
        /// assertion fails the calling test if the service answers false.
        /// </summary>
        private V4.IImportExport Connected()
        {
            V4.IImportExport client = NewClient();
            Assert.IsTrue(client.Connection_Authenticate(ADMIN_LOGIN, ADMIN_PASSWORD));
            Assert.IsTrue(client.Connection_ConnectToProject(this.projectId));
            return client;
        }

        [Test]
        public void ConnectAndSystem()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = NewClient();
                // A wrong password gives false, not a fault. The next call on the same channel
                // must then fault with SessionNotAuthenticated as the detail's Type.
                Assert.IsFalse(client.Connection_Authenticate(ADMIN_LOGIN, "Wrong" + ADMIN_PASSWORD));
                FaultException<ServiceFaultMessage> fault = Assert.Throws<FaultException<ServiceFaultMessage>>(() => client.Requirement_RetrieveById(1));
                Assert.AreEqual("SessionNotAuthenticated", fault.Detail.Type);

                // A new channel is used for the good login instead of retrying on the one that
                // failed.
                client = Connected();
                Assert.IsNotNull(client.System_GetProductVersion().Version);
            });
        }

        [Test]
        public void ProjectsUsersAndRoles()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // The second argument is null here. Projects_ACopyIsSavedWithTheGivenActiveFlag
                // passes an existing project id there instead.
                D4.RemoteProject project = client.Project_Create(new D4.RemoteProject { Name = "V4 made " + Guid.NewGuid().ToString("N").Substring(0, 6), Active = true }, null);
                // ProjectId is nullable on the data object; if create returned none, Value throws
                // and the test fails.
                Assert.AreEqual(project.Name, client.Project_RetrieveById(project.ProjectId.Value).Name);
                Assert.IsNotEmpty(client.ProjectRole_Retrieve());
                client.Project_Delete(project.ProjectId.Value);
            });
        }

        [Test]
        public void Projects_ACopyIsSavedWithTheGivenActiveFlag()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // The fixture's project is the second argument and Active is false. The check
                // reads the stored row through ProjectManager, so it sees what was saved rather
                // than what the service echoed.
                D4.RemoteProject project = client.Project_Create(new D4.RemoteProject { Name = "V4 copy " + Guid.NewGuid().ToString("N").Substring(0, 6), Active = false }, this.projectId);
                Assert.IsFalse(new ProjectManager().RetrieveById(project.ProjectId.Value).IsActive);
                client.Project_Delete(project.ProjectId.Value);
            });
        }

        [Test]
        public void Requirements()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // Created with 0 as the second argument. The read-back after it checks the stored
                // name, not the one create returned.
                D4.RemoteRequirement requirement = client.Requirement_Create1(new D4.RemoteRequirement { Name = "Export", StatusId = 1 }, 0);
                requirement = client.Requirement_RetrieveById(requirement.RequirementId.Value);
                Assert.AreEqual("Export", requirement.Name);
                requirement.Name = "Export to CSV";
                // The renamed object is sent whole and then read again, so the update must reach
                // storage.
                client.Requirement_Update(requirement);
                Assert.AreEqual("Export to CSV", client.Requirement_RetrieveById(requirement.RequirementId.Value).Name);
                client.Requirement_Delete(requirement.RequirementId.Value);
            });
        }

        [Test]
        public void Releases()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // The Guid suffix keeps the version number distinct between runs. The dates span
                // thirty days from today's UTC date.
                D4.RemoteRelease release = client.Release_Create(new D4.RemoteRelease { Name = "1.0", VersionNumber = "1.0." + Guid.NewGuid().ToString("N").Substring(0, 4), Active = true, StartDate = DateTime.UtcNow.Date, EndDate = DateTime.UtcNow.Date.AddDays(30) }, null);
                Assert.IsTrue(release.ReleaseId.HasValue);
            });
        }

        [Test]
        public void ReleasesAndTestSets_AValueOfAnUndefinedCustomPropertyLeavesNoneMade()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                string name = "Refused " + Guid.NewGuid().ToString("N").Substring(0, 6);
                // The test's name treats property 99 as undefined in the project, so each create
                // carrying this value must fault.
                List<D4.RemoteArtifactCustomProperty> values = new List<D4.RemoteArtifactCustomProperty> { new D4.RemoteArtifactCustomProperty { PropertyNumber = 99, StringValue = "Noted" } };
                // Assert.Catch accepts FaultException or any subclass of it, so a typed fault also
                // passes.
                Assert.Catch<FaultException>(() => client.Release_Create(new D4.RemoteRelease { Name = name, VersionNumber = name, Active = true, StartDate = DateTime.UtcNow.Date, EndDate = DateTime.UtcNow.Date.AddDays(30), CustomProperties = values }, null));
                // Counting rows by the random name in the table itself shows that the fault left
                // no partly saved release behind.
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_RELEASE WHERE NAME = @Name", new { Name = name }));
                Assert.Catch<FaultException>(() => client.TestSet_Create(new D4.RemoteTestSet { Name = name, TestSetStatusId = 1, CustomProperties = values }, null));
                // The same check for test sets, with the same undefined value.
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_TEST_SET WHERE NAME = @Name", new { Name = name }));
            });
        }

        [Test]
        public void TestCases()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                D4.RemoteTestCase testCase = client.TestCase_Create(new D4.RemoteTestCase { Name = "Exports a file", Active = true }, null);
                // Re-read before renaming, so the update sends the object as stored.
                testCase = client.TestCase_RetrieveById(testCase.TestCaseId.Value);
                testCase.Name = "Exports a CSV file";
                client.TestCase_Update(testCase);
                Assert.AreEqual("Exports a CSV file", client.TestCase_RetrieveById(testCase.TestCaseId.Value).Name);
                client.TestCase_Delete(testCase.TestCaseId.Value);
            });
        }

        [Test]
        public void TestCases_UpdateSavesTheChangedSteps()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                D4.RemoteTestCase testCase = client.TestCase_Create(new D4.RemoteTestCase { Name = "Prints", Active = true }, null);
                // The step is added through its own operation, and the test case is re-read so
                // that TestSteps holds it.
                client.TestCase_AddStep(new D4.RemoteTestStep { Description = "Print", Position = 1 }, testCase.TestCaseId.Value);
                testCase = client.TestCase_RetrieveById(testCase.TestCaseId.Value);
                // Only the step's description changes. Update must save step changes carried on
                // the test case, and Single fails if the update added or dropped a step.
                testCase.TestSteps[0].Description = "Print twice";
                client.TestCase_Update(testCase);
                Assert.AreEqual("Print twice", client.TestCase_RetrieveById(testCase.TestCaseId.Value).TestSteps.Single().Description);
            });
        }

        [Test]
        public void TestCases_CountedInTheirFolder()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // The folder comes back as a RemoteTestCase, and the code negates its TestCaseId
                // to get the folder id: an answer of -7 gives folder 7.
                int folderId = -client.TestCase_CreateFolder(new D4.RemoteTestCase { Name = "Printing" }, null).TestCaseId.Value;
                client.TestCase_Create(new D4.RemoteTestCase { Name = "Prints in colour", Active = true }, folderId);
                client.TestCase_Create(new D4.RemoteTestCase { Name = "Prints in grey", Active = true }, folderId);
                // A third test case outside the folder shows the count is limited to the folder:
                // 2, not 3.
                client.TestCase_Create(new D4.RemoteTestCase { Name = "Not in the folder", Active = true }, null);
                Assert.AreEqual(2, client.TestCase_CountForFolder(null, folderId));
            });
        }

        [Test]
        public void TestRuns_OfTheTestSetsOfAnAutomationHost()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // The host's token is random. The engine's token is the same with a "run" prefix,
                // so the run's engine token can be told apart from the host's.
                string token = "host" + Guid.NewGuid().ToString("N").Substring(0, 6);
                D4.RemoteAutomationHost host = client.AutomationHost_Create(new D4.RemoteAutomationHost { Name = "Night agent", Token = token, Active = true });
                D4.RemoteAutomationEngine engine = client.AutomationEngine_Create(new D4.RemoteAutomationEngine { Name = "Runner", Token = "run" + token, Active = true });
                D4.RemoteTestCase testCase = client.TestCase_Create(new D4.RemoteTestCase { Name = "Runs itself", Active = true }, null);
                // Gives the test case a script on the engine; the run is expected to carry that
                // engine's token back.
                client.TestCase_AddUpdateAutomationScript(testCase.TestCaseId.Value, engine.AutomationEngineId, "http://scripts/run.py", null, null, "1.0", null, null);
                // The test set is assigned to the host, and the run is then asked for by that
                // host's token.
                D4.RemoteTestSet testSet = client.TestSet_Create(new D4.RemoteTestSet { Name = "Nightly", TestSetStatusId = 1, AutomationHostId = host.AutomationHostId }, null);
                // Puts the one test case in the set, so exactly one run is expected.
                client.TestSet_AddTestMapping(new D4.RemoteTestSetTestCaseMapping { TestSetId = testSet.TestSetId.Value, TestCaseId = testCase.TestCaseId.Value }, null, null);

                // Single fails unless exactly one run comes back for the host's token.
                D4.RemoteAutomatedTestRun testRun = client.TestRun_CreateForAutomationHost2(token).Single();
                Assert.AreEqual(testCase.TestCaseId.Value, testRun.TestCaseId);
                Assert.AreEqual("run" + token, testRun.AutomationEngineToken);
            });
        }

        [Test]
        public void TestRunsFromATestSet_SavedWithTheirStepResults()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // The two delegates wrap the SOAP operations. The REST fixture runs the same cycle
                // through JSON calls.
                new ManualTestRunCycle(this.projectId).Run(testSetId => client.TestRun_CreateFromTestSet(testSetId), testRuns => client.TestRun_Save(testRuns, DateTime.UtcNow));
            });
        }

        [Test]
        public void TestSetsAndRuns()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                D4.RemoteTestSet testSet = client.TestSet_Create(new D4.RemoteTestSet { Name = "Regression", TestSetStatusId = 1 }, null);
                testSet = client.TestSet_RetrieveById(testSet.TestSetId.Value);
                testSet.Name = "Full regression";
                client.TestSet_Update(testSet);
                Assert.AreEqual("Full regression", client.TestSet_RetrieveById(testSet.TestSetId.Value).Name);

                D4.RemoteTestCase testCase = client.TestCase_Create(new D4.RemoteTestCase { Name = "Run by hand", Active = true }, null);
                // One run is made per listed test case, so the single id must give one run.
                List<D4.RemoteManualTestRun> testRuns = client.TestRun_CreateFromTestCases(new List<int> { testCase.TestCaseId.Value }, null);
                Assert.AreEqual(1, testRuns.Count);
                testRuns[0].ExecutionStatusId = 2;
                // The second argument is the current UTC time. Each run in the answer must carry a
                // TestRunId after saving.
                List<D4.RemoteManualTestRun> saved = client.TestRun_Save(testRuns, DateTime.UtcNow);
                Assert.IsTrue(saved[0].TestRunId.HasValue);

                client.TestSet_Delete(testSet.TestSetId.Value);
            });
        }

        [Test]
        public void AutomationEngines_AnInactiveOneIsAnsweredAsCreated()
        {
            FreshThread.Run(() =>
            {
                string token = "off" + Guid.NewGuid().ToString("N").Substring(0, 8);
                // Active is false, yet the answer must still carry the token it was given.
                D4.RemoteAutomationEngine engine = Connected().AutomationEngine_Create(new D4.RemoteAutomationEngine { Name = "Idle engine", Token = token, Active = false });
                Assert.AreEqual(token, engine.Token);
            });
        }

        [Test]
        public void AutomationHosts()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                D4.RemoteAutomationHost host = client.AutomationHost_Create(new D4.RemoteAutomationHost { Name = "Agent", Token = "agent" + Guid.NewGuid().ToString("N").Substring(0, 6), Active = true });
                // Re-read so the update sends the host as stored, with only its description
                // changed.
                host = client.AutomationHost_RetrieveById(host.AutomationHostId.Value);
                host.Description = "The nightly agent";
                client.AutomationHost_Update(host);
                Assert.AreEqual("The nightly agent", client.AutomationHost_RetrieveById(host.AutomationHostId.Value).Description);
                client.AutomationHost_Delete(host.AutomationHostId.Value);
            });
        }

        [Test]
        public void Incidents()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // Incident_Create takes just the object, with no second argument like the other
                // creates.
                D4.RemoteIncident incident = client.Incident_Create(new D4.RemoteIncident { Name = "Hangs", Description = "It hangs" });
                incident = client.Incident_RetrieveById(incident.IncidentId.Value);
                incident.Name = "Hangs on export";
                client.Incident_Update(incident);
                // The name is read back after the update to show it was stored.
                Assert.AreEqual("Hangs on export", client.Incident_RetrieveById(incident.IncidentId.Value).Name);
                client.Incident_Delete(incident.IncidentId.Value);
            });
        }

        [Test]
        public void Tasks()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // Arguments are null, a sort by Name ascending, 1 and 10. Only a non-null answer
                // is checked, so a project without tasks still passes.
                List<D4.RemoteTask> tasks = client.Task_Retrieve(null, new D4.RemoteSort { PropertyName = "Name", SortAscending = true }, 1, 10);
                Assert.IsNotNull(tasks);
            });
        }

        [Test]
        public void Documents()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                // A document given by URL rather than an uploaded file; its id comes back as
                // AttachmentId.
                D4.RemoteDocument document = client.Document_AddUrl(new D4.RemoteDocument { FilenameOrUrl = "http://www.example.com/manual", Description = "The manual" });
                Assert.AreEqual("http://www.example.com/manual", client.Document_RetrieveById(document.AttachmentId.Value).FilenameOrUrl);
                client.Document_Delete(document.AttachmentId.Value);
            });
        }

        [Test]
        public void CustomPropertiesAndLists()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                D4.RemoteCustomList list = client.CustomProperty_AddCustomList(new D4.RemoteCustomList { Name = "Sizes", Active = true });
                // The value is added through its own operation, so the list is re-read before its
                // values are counted.
                client.CustomProperty_AddCustomListValue(new D4.RemoteCustomListValue { CustomPropertyListId = list.CustomPropertyListId.Value, Name = "Large" });
                list = client.CustomProperty_RetrieveCustomListById(list.CustomPropertyListId.Value);
                // Exactly one value: the one just added.
                Assert.AreEqual(1, list.Values.Count);
                list.Name = "Shirt sizes";
                client.CustomProperty_UpdateCustomList(list);
                Assert.AreEqual("Shirt sizes", client.CustomProperty_RetrieveCustomListById(list.CustomPropertyListId.Value).Name);
            });
        }

        [Test]
        public void Associations()
        {
            FreshThread.Run(() =>
            {
                V4.IImportExport client = Connected();
                D4.RemoteRequirement requirement = client.Requirement_Create1(new D4.RemoteRequirement { Name = "Linked", StatusId = 1 }, 0);
                D4.RemoteIncident incident = client.Incident_Create(new D4.RemoteIncident { Name = "Linked bug", Description = "d" });
                // A link from the requirement to the incident. The artifact types are sent as the
                // integer values of Artifact.ArtifactTypeEnum.
                D4.RemoteAssociation association = client.Association_Create(new D4.RemoteAssociation
                {
                    SourceArtifactId = requirement.RequirementId.Value,
                    SourceArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Requirement,
                    DestArtifactId = incident.IncidentId.Value,
                    DestArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Incident,
                    Comment = "Made by a test"
                });
                // Only the comment changes on the object create returned.
                association.Comment = "Changed by a test";
                client.Association_Update(association);
                // Listed from the source requirement's side, with null as the third argument and
                // sorted by CreationDate ascending.
                List<D4.RemoteAssociation> associations = client.Association_RetrieveForArtifact((int)Artifact.ArtifactTypeEnum.Requirement, requirement.RequirementId.Value, null, new D4.RemoteSort { PropertyName = "CreationDate", SortAscending = true });
                // Find returns null when the link is missing; .Comment then throws and the test
                // fails.
                Assert.AreEqual("Changed by a test", associations.Find(a => a.ArtifactLinkId == association.ArtifactLinkId).Comment);
            });
        }
    }

    /// <summary>
    /// The manual test-run cycle the service tests run through each version: a test set holding two test cases of one
    /// step each; its runs are made and saved by the service, the first with its step failed, the second given Passed
    /// without its steps
    /// </summary>
    internal class ManualTestRunCycle
    {
        /// <summary>
        /// Set on the failed step, then read back from the stored run.
        /// </summary>
        private const string ACTUAL_RESULT = "It stops";

        private readonly int projectId;
        public readonly int TestSetId;
        /// <summary>
        /// Kept in the order of the names, "Opens" then "Closes". Run matches runs to test cases by
        /// that order.
        /// </summary>
        public readonly int[] TestCaseIds;

        /// <summary>Makes the test set and its test cases in the project</summary>
        public ManualTestRunCycle(int projectId)
        {
            this.projectId = projectId;
            TestCaseManager testCaseManager = new TestCaseManager();
            TestSetManager testSetManager = new TestSetManager();
            // The test set is inserted through the manager, not a service, as a manual set in
            // NotStarted status.
            this.TestSetId = testSetManager.Insert(1, projectId, null, null, 1, 1, TestSet.TestSetStatusEnum.NotStarted, "Manual cycle", null, null, TestRun.TestRunTypeEnum.Manual, null, null);
            // Each name gives one test case with exactly one step, added to the set in turn.
            // ToArray forces the lazy Select, so the inserts run here and only once.
            this.TestCaseIds = new[] { "Opens", "Closes" }.Select(name =>
            {
                int testCaseId = testCaseManager.Insert(1, projectId, 1, 1, name, null, null, TestCase.TestCaseStatusEnum.Active, null, null, null, null, null);
                testCaseManager.InsertStep(1, testCaseId, null, "Click " + name, "It " + name, null);
                testSetManager.AddTestCase(projectId, this.TestSetId, testCaseId, null, null, null);
                return testCaseId;
            }).ToArray();
        }

        /// <summary>
        /// Makes the runs of the test set through a service (its manual runs, of any version), gives them their results
        /// and saves them through the service; the saved runs kept the step results, their test cases, test steps and
        /// test set took them, and the pending set is completed
        /// </summary>
        public void Run<T>(Func<int, List<T>> createFromTestSet, Action<List<T>> save)
        {
            // The service makes the runs from the set. The checks below take the first run to
            // belong to the first test case.
            List<T> testRuns = createFromTestSet(this.TestSetId);
            // Reflection reads TestRunSteps so that one method serves every version's run type.
            // Single fails unless the first run has exactly the one step made in the constructor.
            object step = ((System.Collections.IList)Field(testRuns[0], "TestRunSteps")).Cast<object>().Single();
            Field(step, "ExecutionStatusId", (int)ExecutionStatusEnum.Failed);
            Field(step, "ActualResult", ACTUAL_RESULT);
            // The second run loses its steps and gets Passed on the run itself. The checks below
            // expect that status to reach its test case and that test case's step.
            Field(testRuns[1], "TestRunSteps", null);
            Field(testRuns[1], "ExecutionStatusId", (int)ExecutionStatusEnum.Passed);
            save(testRuns);

            TestCaseManager testCaseManager = new TestCaseManager();
            // The run is read with its steps through TestRunManager, so the actual result is
            // checked where it was stored. TestRunId is taken from the run object passed to save.
            Assert.AreEqual(ACTUAL_RESULT, new TestRunManager().RetrieveByIdWithSteps((int)Field(testRuns[0], "TestRunId")).TestRunSteps.Single().ActualResult);
            // A failed step fails its test case; a run passed without steps passes both its test
            // case and that case's one step.
            Assert.AreEqual((int)ExecutionStatusEnum.Failed, testCaseManager.RetrieveById(this.projectId, this.TestCaseIds[0]).ExecutionStatusId);
            Assert.AreEqual((int)ExecutionStatusEnum.Passed, testCaseManager.RetrieveById(this.projectId, this.TestCaseIds[1]).ExecutionStatusId);
            Assert.AreEqual((int)ExecutionStatusEnum.Passed, testCaseManager.RetrieveStepsForTestCase(this.TestCaseIds[1]).Single().ExecutionStatusId);
            TestSetView testSet = new TestSetManager().RetrieveById(this.projectId, this.TestSetId);
            // The set's counts of failed, passed and not run are compared as one array, so a
            // mismatch shows all three.
            Assert.AreEqual(new[] { 1, 1, 0 }, new[] { testSet.CountFailed, testSet.CountPassed, testSet.CountNotRun });
            // No pending-run row may remain for the set once its runs are saved.
            Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_TEST_RUNS_PENDING WHERE TEST_SET_ID = @Id", new { Id = this.TestSetId }));
        }

        /// <summary>Reads a field of a data object</summary>
        private static object Field(object dataObject, string name)
        {
            // The data objects are read through public fields, not properties. A name that is not
            // a public field makes GetField return null and the call throw.
            return dataObject.GetType().GetField(name).GetValue(dataObject);
        }

        /// <summary>Sets a field of a data object</summary>
        private static void Field(object dataObject, string name, object value)
        {
            // Sets a value the same way. The value must suit the field's type, so null works only
            // for a reference or nullable field.
            dataObject.GetType().GetField(name).SetValue(dataObject, value);
        }
    }
}
