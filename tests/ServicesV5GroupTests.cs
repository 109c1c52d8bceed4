/*
 * Hosts the v5.0 SOAP service in-process on a free loopback port once for the fixture, and each
 * test drives one operation group through a WCF channel. NewClient makes a cookie-keeping channel
 * and Connected logs it in as the administrator and connects it to the project made in setup, so
 * artifacts created without a project id end up there. Setup, teardown and every test body run
 * through FreshThread.Run. Every channel factory goes into one shared list that teardown aborts
 * before it closes the host. Some tests check what was stored through the business managers or a
 * direct SQL count instead of the service.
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
using V5 = Branonor.ElsaLix.Web.Services.v5_0;
using D5 = Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// One test per operation group of the v5.0 SOAP service (its own class, hosted in-process as the .svc hosts it):
    /// a client authenticates, connects to a project and creates, reads, updates and deletes through the operations
    /// the contract has for the group; a bad login or an unknown id gives the fault the code throws
    /// </summary>
    /// <remarks>Ignored when the service's class is not in the build (it then lacks its contract)</remarks>
    [TestFixture]
    public class ServicesV5GroupTests
    {
        /// <summary>
        /// Used by Connected and by the failed-login checks, which put "Wrong" in front of the
        /// password so the login must fail.
        /// </summary>
        private const string ADMIN_LOGIN = "administrator";
        private const string ADMIN_PASSWORD = "PleaseChange";

        /// <summary>
        /// Made once in setup and used by every test: Connected joins each client to it, and some
        /// tests insert rows into it directly through managers.
        /// </summary>
        private int projectId;
        private ServiceHostBase soapHost;
        private Uri soapUri;
        /// <summary>
        /// Holds every factory NewClient creates across all tests, so CloseTheHost can abort them
        /// together.
        /// </summary>
        private readonly List<ChannelFactory<V5.ISoapService>> factories = new List<ChannelFactory<V5.ISoapService>>();

        [OneTimeSetUp]
        public void HostTheService()
        {
            FreshThread.Run(() =>
            {
                // The service class is looked up by name so the fixture still compiles without it.
                // If it is missing or does not implement ISoapService, Assert.Ignore in one-time
                // setup ignores every test of the fixture before any project or host is made.
                Type serviceType = typeof(V5.ISoapService).Assembly.GetType("Branonor.ElsaLix.Web.Services.v5_0.SoapService");
                if (serviceType == null || !typeof(V5.ISoapService).IsAssignableFrom(serviceType))
                {
                    Assert.Ignore("The v5.0 SoapService class is not yet in the build");
                }

                // Eight hex characters of a new GUID keep the project name distinct between runs.
                this.projectId = new ProjectManager().Insert("V5 groups " + Guid.NewGuid().ToString("N").Substring(0, 8), null, "Made by a test", null, true, null, 1);

                // Binding to port 0 lets the OS pick a free port. The port is read back and the
                // listener is stopped so the service host can bind that port next.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                // The URI uses the loopback port just found and the .svc path the service is
                // deployed under.
                this.soapUri = new Uri("http://127.0.0.1:" + port + "/Services/v5_0/SoapService.svc");
                // The host is built from the type's full name and the single base address, then
                // opened. Clients can only reach soapUri after Open returns.
                this.soapHost = new TestFlatWsdlServiceHostFactory().CreateServiceHost(serviceType.FullName, new Uri[] { this.soapUri });
                this.soapHost.Open();
            });
        }

        [OneTimeTearDown]
        public void CloseTheHost()
        {
            FreshThread.Run(() =>
            {
                // Abort tears a factory down without the graceful close, which could throw on a
                // channel that a test left faulted, for example after a fault assertion.
                foreach (ChannelFactory<V5.ISoapService> factory in this.factories)
                {
                    factory.Abort();
                }
                // soapHost is null when setup stopped before creating it, for example after
                // Assert.Ignore, so teardown skips the close.
                if (this.soapHost != null)
                {
                    this.soapHost.Close();
                }
            });
        }

        /// <summary>A client that keeps the session cookie, not yet authenticated</summary>
        private V5.ISoapService NewClient()
        {
            // AllowCookies is what carries the session. Without it, the login made by
            // Connection_Authenticate and the project chosen by Connection_ConnectToProject would
            // not reach later calls. MaxReceivedMessageSize is raised so large answers do not
            // exceed the binding's default limit.
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.AllowCookies = true;
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            // Each client has its own factory and therefore its own cookies, so the sessions of
            // two clients in one test never mix.
            ChannelFactory<V5.ISoapService> factory = new ChannelFactory<V5.ISoapService>(binding, new EndpointAddress(this.soapUri));
            this.factories.Add(factory);
            return factory.CreateChannel();
        }

        /// <summary>A client authenticated as the administrator and connected to the test's project</summary>
        private V5.ISoapService Connected()
        {
            V5.ISoapService client = NewClient();
            // Both calls report success as a boolean. The asserts stop the test here if the login
            // or the project connection is refused.
            Assert.IsTrue(client.Connection_Authenticate(ADMIN_LOGIN, ADMIN_PASSWORD));
            Assert.IsTrue(client.Connection_ConnectToProject(this.projectId));
            return client;
        }

        /// <summary>
        /// Assert.Throws passes only for exactly FaultException&lt;ServiceFaultMessage&gt;. The
        /// helper returns the detail's Type string so tests can compare fault kinds by name, such
        /// as "SessionNotAuthenticated".
        /// </summary>
        private static string FaultType(TestDelegate call)
        {
            FaultException<ServiceFaultMessage> fault = Assert.Throws<FaultException<ServiceFaultMessage>>(call);
            return fault.Detail.Type;
        }

        [Test]
        public void ConnectAndSystem()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = NewClient();
                // A wrong password is answered with false, not a fault. The client stays
                // unauthenticated, so the next call faults with SessionNotAuthenticated.
                Assert.IsFalse(client.Connection_Authenticate(ADMIN_LOGIN, "Wrong" + ADMIN_PASSWORD));
                Assert.AreEqual("SessionNotAuthenticated", FaultType(() => client.Project_RetrieveById(this.projectId)));

                // A fresh client replaces the one whose login failed.
                client = Connected();
                Assert.IsNotNull(client.System_GetProductVersion().Version);
                Assert.IsNotNull(client.System_GetSettings());
            });
        }

        [Test]
        public void ProjectsUsersAndRoles()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // The second argument is null here, while the copy test passes the fixture's
                // project as the project to copy from.
                D5.RemoteProject project = client.Project_Create(new D5.RemoteProject { Name = "V5 made " + Guid.NewGuid().ToString("N").Substring(0, 6), Active = true }, null);
                Assert.IsTrue(project.ProjectId.HasValue);
                Assert.AreEqual(project.Name, client.Project_RetrieveById(project.ProjectId.Value).Name);
                Assert.IsNotEmpty(client.ProjectRole_Retrieve());
                Assert.AreEqual(ADMIN_LOGIN, client.User_RetrieveByUserName(ADMIN_LOGIN, false).UserName);
                // The project made by the test is deleted at the end, after every check has
                // passed.
                client.Project_Delete(project.ProjectId.Value);
            });
        }

        [Test]
        public void Projects_ACopyIsSavedWithTheGivenWorkingTime()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // Giving the fixture's project as the second argument makes this project a copy.
                // The test checks that the Active flag and working-time values sent with it are
                // the ones stored.
                D5.RemoteProject project = client.Project_Create(new D5.RemoteProject { Name = "V5 copy " + Guid.NewGuid().ToString("N").Substring(0, 6), Active = false,
                    WorkingHours = 6, WorkingDays = 4, NonWorkingHours = 2 }, this.projectId);
                // The project is read back through ProjectManager, not the service, so the values
                // compared are the ones actually saved. The four values are compared in order:
                // inactive, 6, 4, 2.
                Project stored = new ProjectManager().RetrieveById(project.ProjectId.Value);
                Assert.AreEqual(new object[] { false, 6, 4, 2 }, new object[] { stored.IsActive, stored.WorkingHours, stored.WorkingDays, stored.NonWorkingHours });
                client.Project_Delete(project.ProjectId.Value);
            });
        }

        [Test]
        public void Requirements()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // No ProjectId is set, so the requirement is created in the project the session is
                // connected to.
                D5.RemoteRequirement requirement = client.Requirement_Create1(new D5.RemoteRequirement { Name = "Log in", StatusId = 1, RequirementTypeId = 1 }, 0);
                requirement = client.Requirement_RetrieveById(requirement.RequirementId.Value);
                Assert.AreEqual("Log in", requirement.Name);
                requirement.Name = "Log in safely";
                client.Requirement_Update(requirement);
                Assert.AreEqual("Log in safely", client.Requirement_RetrieveById(requirement.RequirementId.Value).Name);

                //An update that leaves out the project id is saved in the connected project
                requirement = client.Requirement_RetrieveById(requirement.RequirementId.Value);
                // The project id is cleared on the object sent, so the check below relies on the
                // connected project being used when it is missing.
                requirement.ProjectId = null;
                requirement.Name = "Log in by mail";
                client.Requirement_Update(requirement);
                Assert.AreEqual("Log in by mail", client.Requirement_RetrieveById(requirement.RequirementId.Value).Name);
                // The requirement is deleted before the unknown-id check, which uses -1, an id no
                // created artifact has.
                client.Requirement_Delete(requirement.RequirementId.Value);

                //An unknown requirement is returned as null, as the code returns it
                Assert.IsNull(client.Requirement_RetrieveById(-1));
            });
        }

        [Test]
        public void Components()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                D5.RemoteComponent component = client.Component_Create(new D5.RemoteComponent { Name = "Front end", IsActive = true });
                component = client.Component_RetrieveById(component.ComponentId.Value);
                component.Name = "Front end 2";
                client.Component_Update(component);
                Assert.AreEqual("Front end 2", client.Component_RetrieveById(component.ComponentId.Value).Name);
                // The id is kept after the delete so the next line can ask for the removed
                // component and expect a fault of any FaultException<ServiceFaultMessage> kind.
                client.Component_Delete(component.ComponentId.Value);

                //A deleted (or unknown) component is a fault
                Assert.Throws<FaultException<ServiceFaultMessage>>(() => client.Component_RetrieveById(component.ComponentId.Value));
            });
        }

        [Test]
        public void TestCases()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                D5.RemoteTestCase testCase = client.TestCase_Create(new D5.RemoteTestCase { Name = "Log in works", TestCaseStatusId = 1, TestCaseTypeId = 1 });
                testCase = client.TestCase_RetrieveById(testCase.TestCaseId.Value);
                testCase.Name = "Log in still works";
                client.TestCase_Update(testCase);
                Assert.AreEqual("Log in still works", client.TestCase_RetrieveById(testCase.TestCaseId.Value).Name);
                client.TestCase_Delete(testCase.TestCaseId.Value);
            });
        }

        [Test]
        public void TestCases_UpdateSavesTheChangedSteps()
        {
            FreshThread.Run(() =>
            {
                // The test case and its step are made through TestCaseManager, not the service, so
                // TestCase_RetrieveById must load steps the service did not create itself.
                TestCaseManager testCaseManager = new TestCaseManager();
                int testCaseId = testCaseManager.Insert(1, this.projectId, 1, null, "Signs out", null, null, TestCase.TestCaseStatusEnum.Active, null, null, null, null, null);
                testCaseManager.InsertStep(1, testCaseId, null, "Sign out", null, null);
                V5.ISoapService client = Connected();
                D5.RemoteTestCase testCase = client.TestCase_RetrieveById(testCaseId);
                // TestSteps[0] is the one step inserted above. The update must carry the changed
                // step back to storage.
                testCase.TestSteps[0].Description = "Sign out twice";
                client.TestCase_Update(testCase);
                // Single() also fails the test if the update added or duplicated a step instead of
                // changing the existing one.
                Assert.AreEqual("Sign out twice", testCaseManager.RetrieveStepsForTestCase(testCaseId).Single().Description);
            });
        }

        [Test]
        public void TestRuns_RecordedWithTheirOwnLoginByAClientWithoutSession()
        {
            FreshThread.Run(() =>
            {
                // The test case is made with a connected client, but the run is recorded by a new
                // client that never authenticated.
                D5.RemoteTestCase testCase = Connected().TestCase_Create(new D5.RemoteTestCase { Name = "Recorded", TestCaseStatusId = 1, TestCaseTypeId = 1 });
                V5.ISoapService client = NewClient();
                // RecordAutomated2 carries the login, password and project id in its arguments, so
                // it needs no prior session. The run's status is Failed.
                int testRunId = client.TestRun_RecordAutomated2(ADMIN_LOGIN, ADMIN_PASSWORD, this.projectId, null, testCase.TestCaseId.Value, null, null, null, null,
                    DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow, (int)ExecutionStatusEnum.Failed, "NUnit", "Recorded", 1, "Failed", null, 1);
                //The client goes on in the session the call started
                Assert.AreEqual((int)ExecutionStatusEnum.Failed, client.TestRun_RetrieveById(testRunId).ExecutionStatusId);
                // The same client now has a session from the previous call, yet a wrong password
                // still faults with SessionNotAuthenticated, so the credentials given with the
                // call are checked each time.
                Assert.AreEqual("SessionNotAuthenticated", FaultType(() => client.TestRun_RecordAutomated2(ADMIN_LOGIN, "Wrong" + ADMIN_PASSWORD, this.projectId, null,
                    testCase.TestCaseId.Value, null, null, null, null, DateTime.UtcNow, DateTime.UtcNow, 2, "NUnit", "Recorded", 1, null, null, 1)));
            });
        }

        [Test]
        public void TestRunsFromATestSet_SavedWithTheirStepResults()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // ManualTestRunCycle is given two delegates, one that makes runs from a test set
                // id and one that saves runs. Here both call the SOAP operations on the connected
                // client.
                new ManualTestRunCycle(this.projectId).Run(testSetId => client.TestRun_CreateFromTestSet(testSetId), testRuns => client.TestRun_Save(testRuns, DateTime.UtcNow));
            });
        }

        [Test]
        public void TestSetsAndRuns()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                D5.RemoteTestCase testCase = client.TestCase_Create(new D5.RemoteTestCase { Name = "Run me", TestCaseStatusId = 1, TestCaseTypeId = 1 });
                D5.RemoteTestSet testSet = client.TestSet_Create(new D5.RemoteTestSet { Name = "Smoke", TestSetStatusId = 1, TestRunTypeId = 1 });
                // The test set is only checked for an assigned id. The automated run below is
                // recorded against the test case alone.
                Assert.IsTrue(testSet.TestSetId.HasValue);

                // Unlike RecordAutomated2, this overload takes the run as one object and relies on
                // the session's login and project.
                D5.RemoteAutomatedTestRun testRun = client.TestRun_RecordAutomated1(new D5.RemoteAutomatedTestRun
                {
                    TestCaseId = testCase.TestCaseId.Value,
                    ExecutionStatusId = 2,
                    StartDate = DateTime.UtcNow.AddMinutes(-1),
                    EndDate = DateTime.UtcNow,
                    RunnerName = "NUnit",
                    RunnerTestName = "Run me",
                    TestRunFormatId = 1
                });
                // The stored run must point back at the test case it was recorded for.
                Assert.AreEqual(testCase.TestCaseId.Value, client.TestRun_RetrieveById(testRun.TestRunId.Value).TestCaseId);
            });
        }

        [Test]
        public void TestSets_AValueOfAnUndefinedCustomPropertyLeavesNoneMade()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                string name = "Refused " + Guid.NewGuid().ToString("N").Substring(0, 6);
                // The value names property number 99, which the test expects the project to have
                // no definition for.
                List<D5.RemoteArtifactCustomProperty> values = new List<D5.RemoteArtifactCustomProperty> { new D5.RemoteArtifactCustomProperty { PropertyNumber = 99, StringValue = "Noted" } };
                // Assert.Catch accepts FaultException or any subclass, so any fault type passes
                // here, unlike FaultType.
                Assert.Catch<FaultException>(() => client.TestSet_Create(new D5.RemoteTestSet { Name = name, TestSetStatusId = 1, TestRunTypeId = 1, CustomProperties = values }));
                // The GUID suffix makes the name unique to this attempt. A count of 0 straight
                // from TST_TEST_SET shows the refused create left no test set behind.
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_TEST_SET WHERE NAME = @Name", new { Name = name }));
            });
        }

        [Test]
        public void AutomationEngines_AnInactiveOneIsAnsweredAsCreated()
        {
            FreshThread.Run(() =>
            {
                // The token gets a GUID suffix so it is new on every run. The engine is created
                // inactive.
                string token = "off" + Guid.NewGuid().ToString("N").Substring(0, 8);
                D5.RemoteAutomationEngine engine = Connected().AutomationEngine_Create(new D5.RemoteAutomationEngine { Name = "Idle engine", Token = token, Active = false });
                // The answer must carry the same token that was sent, even though the engine is
                // inactive.
                Assert.AreEqual(token, engine.Token);
            });
        }

        [Test]
        public void AutomationHosts()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // The host token gets a GUID suffix so it is new on every run.
                D5.RemoteAutomationHost host = client.AutomationHost_Create(new D5.RemoteAutomationHost { Name = "Runner", Token = "runner" + Guid.NewGuid().ToString("N").Substring(0, 6), Active = true });
                host = client.AutomationHost_RetrieveById(host.AutomationHostId.Value);
                host.Description = "The build machine";
                client.AutomationHost_Update(host);
                Assert.AreEqual("The build machine", client.AutomationHost_RetrieveById(host.AutomationHostId.Value).Description);
                client.AutomationHost_Delete(host.AutomationHostId.Value);
            });
        }

        [Test]
        public void Incidents()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // The incident is created with only a name and a description, while tasks and test
                // cases here also send status and type ids.
                D5.RemoteIncident incident = client.Incident_Create(new D5.RemoteIncident { Name = "Crash", Description = "It crashes" });
                incident = client.Incident_RetrieveById(incident.IncidentId.Value);
                incident.Name = "Crash on start";
                client.Incident_Update(incident);
                Assert.AreEqual("Crash on start", client.Incident_RetrieveById(incident.IncidentId.Value).Name);
                client.Incident_Delete(incident.IncidentId.Value);
            });
        }

        [Test]
        public void Tasks()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                D5.RemoteTask task = client.Task_Create(new D5.RemoteTask { Name = "Write the page", TaskStatusId = 1, TaskTypeId = 1 });
                task = client.Task_RetrieveById(task.TaskId.Value);
                task.Name = "Write the log-in page";
                client.Task_Update(task);
                Assert.AreEqual("Write the log-in page", client.Task_RetrieveById(task.TaskId.Value).Name);
                client.Task_Delete(task.TaskId.Value);

                //A task that does not exist is not updated silently
                Assert.AreEqual("ArtifactNotFoundException", FaultType(() => client.Task_Update(new D5.RemoteTask { TaskId = -1, Name = "Nobody's", TaskStatusId = 1, TaskTypeId = 1 })));
            });
        }

        [Test]
        public void Documents()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // A document is added as a URL, not a file. It is read back by its AttachmentId.
                D5.RemoteDocument document = client.Document_AddUrl(new D5.RemoteDocument { FilenameOrUrl = "http://www.example.com/spec", Description = "The specification" });
                Assert.AreEqual("http://www.example.com/spec", client.Document_RetrieveById(document.AttachmentId.Value).FilenameOrUrl);
                client.Document_Delete(document.AttachmentId.Value);
            });
        }

        [Test]
        public void CustomPropertiesAndLists()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // A list is created, one value is added by the list's id, and the list is read
                // back so Values reflects what is stored.
                D5.RemoteCustomList list = client.CustomProperty_AddCustomList(new D5.RemoteCustomList { Name = "Colours", Active = true });
                client.CustomProperty_AddCustomListValue(new D5.RemoteCustomListValue { CustomPropertyListId = list.CustomPropertyListId.Value, Name = "Red", Active = true });
                list = client.CustomProperty_RetrieveCustomListById(list.CustomPropertyListId.Value);
                // The list is new, so exactly the one added value must be there.
                Assert.AreEqual(1, list.Values.Count);
                list.Name = "Colors";
                client.CustomProperty_UpdateCustomList(list);
                Assert.AreEqual("Colors", client.CustomProperty_RetrieveCustomListById(list.CustomPropertyListId.Value).Name);
            });
        }

        [Test]
        public void DataSyncSystems()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                D5.RemoteDataSyncSystem system = client.DataSyncSystem_Create(new D5.RemoteDataSyncSystem { Name = "Sync" + Guid.NewGuid().ToString("N").Substring(0, 6), DisplayName = "Sync", ConnectionString = "http://tracker", Login = "sync", TimeOffsetHours = 0 });
                // DataSyncSystemId is used without .Value, unlike the nullable ids of the other
                // data objects.
                system = client.DataSyncSystem_RetrieveById(system.DataSyncSystemId);
                system.Description = "The tracker";
                client.DataSyncSystem_Update(system);
                Assert.AreEqual("The tracker", client.DataSyncSystem_RetrieveById(system.DataSyncSystemId).Description);
            });
        }

        [Test]
        public void Associations()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                // Both artifacts are created in the connected project so they can be linked.
                D5.RemoteRequirement requirement = client.Requirement_Create1(new D5.RemoteRequirement { Name = "Linked", StatusId = 1, RequirementTypeId = 1 }, 0);
                D5.RemoteTask task = client.Task_Create(new D5.RemoteTask { Name = "Linked task", TaskStatusId = 1, TaskTypeId = 1 });
                // The association links the requirement, as source, to the task, as destination,
                // with both artifact types given explicitly.
                D5.RemoteAssociation association = client.Association_Create(new D5.RemoteAssociation
                {
                    SourceArtifactId = requirement.RequirementId.Value,
                    SourceArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Requirement,
                    DestArtifactId = task.TaskId.Value,
                    DestArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Task,
                    ArtifactLinkTypeId = 1,
                    Comment = "Made by a test"
                });
                association.Comment = "Changed by a test";
                client.Association_Update(association);
                // All associations of the requirement are retrieved, oldest first. If the updated
                // link were missing, Find would return null and the test would fail on .Comment.
                List<D5.RemoteAssociation> associations = client.Association_RetrieveForArtifact((int)Artifact.ArtifactTypeEnum.Requirement, requirement.RequirementId.Value, null, new D5.RemoteSort { PropertyName = "CreationDate", SortAscending = true });
                Assert.AreEqual("Changed by a test", associations.Find(a => a.ArtifactLinkId == association.ArtifactLinkId).Comment);
            });
        }

        [Test]
        public void HistoryAndMessages()
        {
            FreshThread.Run(() =>
            {
                V5.ISoapService client = Connected();
                D5.RemoteTask task = client.Task_Create(new D5.RemoteTask { Name = "Tracked", TaskStatusId = 1, TaskTypeId = 1 });
                // The task is re-read and renamed so its history has a change entry before history
                // is retrieved. Only a non-null answer is checked.
                task = client.Task_RetrieveById(task.TaskId.Value);
                task.Name = "Tracked and changed";
                client.Task_Update(task);
                Assert.IsNotNull(client.History_RetrieveForArtifact((int)Artifact.ArtifactTypeEnum.Task, task.TaskId.Value, 1, 10, new D5.RemoteSort { PropertyName = "ChangeDate", SortAscending = false }, null));
                // Posting a message must return a positive value. Message_GetInfo only has to
                // answer.
                Assert.Greater(client.Message_PostNew(1, "A note to myself"), 0);
                Assert.IsNotNull(client.Message_GetInfo());
            });
        }
    }
}
