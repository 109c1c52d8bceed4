/*
 * Exercises the v6.0 SOAP and REST services end to end against one project that a one-time setup
 * creates through ProjectManager, with both service hosts opened on loopback ports picked by
 * FreePort. Every test passes its body as a lambda to FreshThread.Run and works against those
 * shared hosts and that project id. SOAP tests get a channel from NewClient, most of them through
 * Connected, which authenticates the administrator and returns the credentials that each later
 * call carries. REST tests post JSON bodies through Rest or RestOk with Basic authentication. Many
 * tests check results against the database directly through the business managers or
 * ManagerBase.Scalar, so they see what was stored rather than what a service echoed. Every channel
 * factory is kept in a shared list so the one-time teardown can abort them all before it closes
 * the hosts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.Web.Services.Rest;
using NUnit.Framework;
using V6 = Branonor.ElsaLix.Web.Services.v6_0;
using D6 = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// One test per operation group of the v6.0 SOAP service (its own class, hosted in-process as the .svc hosts it)
    /// and of the v6.0 REST service: a client authenticates, passes its credentials to a project and creates, reads,
    /// updates and deletes through the operations the contract has for the group; a bad login or an unknown id
    /// gives the answer or fault the code gives
    /// </summary>
    [TestFixture]
    public class ServicesV6GroupTests
    {
        /// <summary>
        /// Login used by Connected and as the default for Rest; Connected expects it to
        /// authenticate as user id 1, and several tests rely on that id.
        /// </summary>
        private const string ADMIN_LOGIN = "administrator";
        /// <summary>
        /// Default password paired with ADMIN_LOGIN, both by Connected and by Rest when no other is
        /// given.
        /// </summary>
        private const string ADMIN_PASSWORD = "PleaseChange";

        /// <summary>
        /// Id of the project made once in HostTheServices; most tests create their artifacts inside
        /// it, and neither any test nor the teardown deletes it.
        /// </summary>
        private int projectId;
        /// <summary>
        /// Both hosts are opened in HostTheServices and closed in CloseTheHosts; they stay null if
        /// setup stops before creating them, which is why the teardown checks them.
        /// </summary>
        private ServiceHostBase soapHost;
        private ServiceHostBase restHost;
        /// <summary>
        /// Base addresses built with FreePort; NewClient points its channels at soapUri, and Rest
        /// appends the operation name to restUri.
        /// </summary>
        private Uri soapUri;
        private Uri restUri;
        /// <summary>
        /// Every factory made by NewClient is kept here because the tests never close their own
        /// channels; CloseTheHosts aborts each of them once all tests have run.
        /// </summary>
        private readonly List<ChannelFactory<V6.ISoapService>> factories = new List<ChannelFactory<V6.ISoapService>>();

        private static int FreePort()
        {
            // Binding to port 0 lets the operating system choose an unused port on the loopback
            // address.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The chosen port is only known after Start, read back from the bound local endpoint;
            // the listener is then stopped so a service host can take the port.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs once before any test: makes the shared project, then builds and opens the SOAP host
        /// and the REST host, in that order.
        /// </summary>
        [OneTimeSetUp]
        public void HostTheServices()
        {
            FreshThread.Run(() =>
            {
                // The name gets the first 8 of the 32 hex digits of a Guid in N format, so each
                // run makes a project with a distinct name; the returned id is the one every test
                // works in.
                this.projectId = new ProjectManager().Insert("V6 groups " + Guid.NewGuid().ToString("N").Substring(0, 8), null, "Made by a test", null, true, null, 1);

                // The path copies the service's .svc location; the factory receives the service
                // type's full name as its constructor string and this URI as the only base
                // address.
                this.soapUri = new Uri("http://127.0.0.1:" + FreePort() + "/Services/v6_0/SoapService.svc");
                this.soapHost = new TestFlatWsdlServiceHostFactory().CreateServiceHost(typeof(V6.SoapService).FullName, new Uri[] { this.soapUri });
                // Opened here so the SOAP endpoint is listening before the first test makes a
                // channel to it.
                this.soapHost.Open();

                this.restUri = new Uri("http://127.0.0.1:" + FreePort() + "/Services/v6_0/RestService.svc");
                // The REST service is hosted through RestServiceHostFactory instead, on a second
                // free port, with the same type-name and base-address pattern.
                this.restHost = new RestServiceHostFactory().CreateServiceHost(typeof(V6.RestService).FullName, new Uri[] { this.restUri });
                this.restHost.Open();
            });
        }

        /// <summary>
        /// Runs once after all tests: first the client factories are aborted, then each host that
        /// was created is closed.
        /// </summary>
        [OneTimeTearDown]
        public void CloseTheHosts()
        {
            FreshThread.Run(() =>
            {
                foreach (ChannelFactory<V6.ISoapService> factory in this.factories)
                {
                    // Abort ends each factory at once, without the graceful close exchange that
                    // Close would attempt, so a factory whose channel faulted during a test does
                    // not get in the way of the teardown.
                    factory.Abort();
                }
                // Null when setup failed before the host was created; closing only what exists
                // keeps the teardown from throwing over an earlier failure.
                if (this.soapHost != null)
                {
                    this.soapHost.Close();
                }
                if (this.restHost != null)
                {
                    this.restHost.Close();
                }
            });
        }

        private V6.ISoapService NewClient()
        {
            // Plain SOAP over HTTP with no security settings, for the http base address opened in
            // HostTheServices.
            BasicHttpBinding binding = new BasicHttpBinding();
            // Raises the receive quota from its default of 65536 bytes to the largest int, so long
            // answers such as the requirement list of up to 1000 rows are not refused for their
            // size.
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            ChannelFactory<V6.ISoapService> factory = new ChannelFactory<V6.ISoapService>(binding, new EndpointAddress(this.soapUri));
            // Recorded before the channel is created, so the teardown aborts the factory even if
            // the test fails straight after.
            this.factories.Add(factory);
            return factory.CreateChannel();
        }

        /// <summary>A client and the administrator's credentials</summary>
        private V6.ISoapService Connected(out D6.RemoteCredentials credentials)
        {
            V6.ISoapService client = NewClient();
            // The third argument is passed as it stands; the returned credentials are what every
            // later call of the test sends.
            credentials = client.Connection_Authenticate1(ADMIN_LOGIN, ADMIN_PASSWORD, "NUnit");
            // Authenticate returns null for a login it does not know (ConnectAndSystem relies on
            // this), so checking here stops a test at once instead of letting it fail later on a
            // null credential.
            Assert.IsNotNull(credentials);
            // The administrator is expected to be user 1; tests later use that id as tester, as
            // test case author and to find the owner's membership.
            Assert.AreEqual(1, credentials.UserId);
            return client;
        }

        private static string FaultType(TestDelegate call)
        {
            // Assert.Throws demands exactly this fault type, carrying a ServiceFaultMessage
            // detail; any other exception, a ValidationFaultMessage fault or no exception fails
            // the test here.
            FaultException<ServiceFaultMessage> fault = Assert.Throws<FaultException<ServiceFaultMessage>>(call);
            // The Type string from the detail is what callers compare, for example
            // SessionNotAuthenticated or OptimisticConcurrencyException.
            return fault.Detail.Type;
        }

        [Test]
        public void ConnectAndSystem()
        {
            FreshThread.Run(() =>
            {
                // A fresh channel that has not authenticated, used first for the refused calls.
                V6.ISoapService client = NewClient();
                //An unknown login: no credentials, and calls with them are refused
                Assert.IsNull(client.Connection_Authenticate1("nobody" + Guid.NewGuid().ToString("N").Substring(0, 6), "Wrong123", "NUnit"));
                // Credentials built by hand, never issued by Authenticate, stand for a client that
                // skipped a successful login.
                D6.RemoteCredentials wrong = new D6.RemoteCredentials { UserName = "nobody", Password = "Wrong123" };
                // The fault is checked for its type name, not only for being thrown, so an
                // unrelated server error cannot pass as a refused session.
                Assert.AreEqual("SessionNotAuthenticated", FaultType(() => client.Project_RetrieveById(wrong, this.projectId)));

                D6.RemoteCredentials credentials;
                // The variable is reused: an authenticated channel replaces the one used for the
                // refused calls.
                client = Connected(out credentials);
                Assert.AreEqual(this.projectId, client.Project_RetrieveById(credentials, this.projectId).ProjectId);
                // The product version call takes no credentials, and its Version must not be null.
                Assert.IsNotNull(client.System_GetProductVersion().Version);
            });
        }

        [Test]
        public void ProjectsUsersAndRoles()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // Null as the last argument makes a project from scratch; the copy test passes an
                // existing project id in that position instead.
                D6.RemoteProject project = client.Project_Create(credentials, new D6.RemoteProject { Name = "V6 made " + Guid.NewGuid().ToString("N").Substring(0, 6), Active = true }, null);
                // A project id that has a value means the project was saved and numbered by the
                // service.
                Assert.IsTrue(project.ProjectId.HasValue);
                Assert.AreEqual(project.Name, client.Project_RetrieveById(credentials, project.ProjectId.Value).Name);
                // Only checks that the role list is not empty.
                Assert.IsNotEmpty(client.ProjectRole_Retrieve(credentials));
                // The administrator can be looked up by login name; the false flag is passed as it
                // stands.
                Assert.AreEqual(ADMIN_LOGIN, client.User_RetrieveByUserName(credentials, ADMIN_LOGIN, false).UserName);
                // Removes the project made by this test; the shared project is left as it is.
                client.Project_Delete(credentials, project.ProjectId.Value);
            });
        }

        [Test]
        public void ProjectsUsersAndRoles_ACopyIsSavedWithTheGivenWorkingTime()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // The shared project's id as the last argument makes this a copy of it, while the
                // sent object carries its own active flag and working time values that the stored
                // copy is expected to keep.
                D6.RemoteProject project = client.Project_Create(credentials, new D6.RemoteProject { Name = "V6 copy " + Guid.NewGuid().ToString("N").Substring(0, 6), Active = false,
                    WorkingHours = 6, WorkingDays = 4, NonWorkingHours = 2 }, this.projectId);
                // Read back through the business layer rather than the service, so the check sees
                // what was stored.
                Project stored = new ProjectManager().RetrieveById(project.ProjectId.Value);
                // One assertion over four paired values, compared element by element, reports all
                // of them at once: inactive, 6 working hours, 4 working days and 2 non-working
                // hours.
                Assert.AreEqual(new object[] { false, 6, 4, 2 }, new object[] { stored.IsActive, stored.WorkingHours, stored.WorkingDays, stored.NonWorkingHours });
                client.Project_Delete(credentials, project.ProjectId.Value);
            });
        }

        [Test]
        public void ProjectsUsersAndRoles_TheMembershipNamesTheUsersAndTheirRoles()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                // Finds user 1's row among the project's members; the assertions below expect that
                // row to carry the login, full name, active flag and role name, not only ids.
                D6.RemoteProjectUser owner = Connected(out credentials).Project_RetrieveUserMembership(credentials, this.projectId).Find(u => u.UserId == 1);
                Assert.AreEqual(ADMIN_LOGIN, owner.UserName);
                Assert.AreEqual("System Administrator", owner.FullName);
                Assert.IsTrue(owner.Active);
                // The administrator is expected to hold the Project Owner role in the shared
                // project.
                Assert.AreEqual("Project Owner", owner.ProjectRoleName);
            });
        }

        /// <summary>A new text custom property of an artifact type in the template of the test's project (the next free number)</summary>
        private int NewTextProperty(Artifact.ArtifactTypeEnum artifactType)
        {
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Custom property definitions belong to the project's template rather than to the
            // project, so the template id is looked up first.
            int projectTemplateId = new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId;
            // One past the highest number already defined for the artifact type; DefaultIfEmpty(0)
            // makes the first one 1, so existing numbers 1, 2 and 5 give 6 and an empty list gives
            // 1.
            int number = 1 + customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, artifactType, false, true).Select(p => p.PropertyNumber).DefaultIfEmpty(0).Max();
            // Adds a Text-type definition named after its number, such as Notes 6; nothing removes
            // it afterwards, so each call leaves one more property on the template.
            customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, artifactType, (int)CustomProperty.CustomPropertyTypeEnum.Text, number, "Notes " + number, null);
            return number;
        }

        /// <summary>A new text custom property (see NewTextProperty) that takes at most three characters</summary>
        private int NewThreeCharacterTextProperty(Artifact.ArtifactTypeEnum artifactType)
        {
            // Starts from an ordinary text property made by NewTextProperty and returns that same
            // number.
            int number = NewTextProperty(artifactType);
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Read again by its number to get the definition's database id, which the option
            // needs; Single throws if no definition or more than one has that number.
            CustomProperty definition = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId, artifactType).Single(p => p.PropertyNumber == number);
            // A MaxLength option of 3: a value such as Much too long, 13 characters, breaks it,
            // which the validation tests rely on.
            customPropertyManager.CustomPropertyOptions_Add(new CustomPropertyOptionValue { CustomPropertyId = definition.CustomPropertyId, CustomPropertyOptionId = (int)CustomPropertyManager.CustomPropertyOptionEnum.MaxLength, Value = "3" });
            return number;
        }

        [Test]
        public void Requirements_CustomPropertyValuesComeBackByIdAndInTheList()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // A new text property on requirements, so the value checked below cannot come from
                // an earlier run's data.
                int number = NewTextProperty(Artifact.ArtifactTypeEnum.Requirement);
                D6.RemoteRequirement requirement = new D6.RemoteRequirement { ProjectId = this.projectId, Name = "With notes", StatusId = 1, RequirementTypeId = 1 };
                // A custom value is matched to its definition by PropertyNumber, not by the
                // definition's database id.
                requirement.CustomProperties = new List<D6.RemoteArtifactCustomProperty> { new D6.RemoteArtifactCustomProperty { PropertyNumber = number, StringValue = "Noted" } };
                // Null for the third argument creates the requirement without a parent; the
                // Requirements test passes the parent's id there.
                int requirementId = client.Requirement_Create2(credentials, requirement, null).RequirementId.Value;

                // The value must come back on the single-item read, found by the same property
                // number.
                Assert.AreEqual("Noted", client.Requirement_RetrieveById(credentials, this.projectId, requirementId).CustomProperties.Find(p => p.PropertyNumber == number).StringValue);
                // Then the same value must also be on the list read, where the requirement is
                // found by id among the project's rows.
                D6.RemoteRequirement listed = client.Requirement_Retrieve(credentials, this.projectId, null, 1, 1000).Find(r => r.RequirementId == requirementId);
                Assert.AreEqual("Noted", listed.CustomProperties.Find(p => p.PropertyNumber == number).StringValue);
            });
        }

        [Test]
        public void Requirements()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // Created with no parent; its returned id is used below to place the child.
                D6.RemoteRequirement parent = client.Requirement_Create2(credentials, new D6.RemoteRequirement { ProjectId = this.projectId, Name = "Log in", StatusId = 1, RequirementTypeId = 1 }, null);
                // The parent's id as last argument creates the child under it.
                D6.RemoteRequirement child = client.Requirement_Create2(credentials, new D6.RemoteRequirement { ProjectId = this.projectId, Name = "Log in by key", StatusId = 1, RequirementTypeId = 1 }, parent.RequirementId);
                // Expects ids handed out one after the other, e.g. a parent of 40 makes a child of
                // 41, so no other requirement may be created in between.
                Assert.AreEqual(parent.RequirementId.Value + 1, child.RequirementId.Value);

                // A fresh read gives the current state, including the concurrency date that the
                // first update sends back.
                D6.RemoteRequirement requirement = client.Requirement_RetrieveById(credentials, this.projectId, parent.RequirementId.Value);
                Assert.AreEqual("Log in", requirement.Name);
                Assert.AreEqual(1, requirement.StatusId);
                requirement.Name = "Log in safely";
                // The update succeeds because the object carries the concurrency date of the read
                // just made.
                client.Requirement_Update(credentials, requirement);
                Assert.AreEqual("Log in safely", client.Requirement_RetrieveById(credentials, this.projectId, parent.RequirementId.Value).Name);

                //The same concurrency date again: someone else changed it
                Assert.AreEqual("OptimisticConcurrencyException", FaultType(() => client.Requirement_Update(credentials, requirement)));

                // Only the child is deleted; the renamed parent stays in the shared project.
                client.Requirement_Delete(credentials, this.projectId, child.RequirementId.Value);
                //An unknown (or deleted) requirement is returned as null, as the code returns it
                Assert.IsNull(client.Requirement_RetrieveById(credentials, this.projectId, child.RequirementId.Value));
            });
        }

        [Test]
        public void ReleasesAndBuilds()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // Today's date in UTC at midnight, so start and end dates carry no time part.
                DateTime start = DateTime.UtcNow.Date;
                // The version number gets a 4-hex-digit suffix so repeated runs do not reuse one;
                // each child extends it, e.g. 1.ab12 gives 1.ab12.1 and 1.ab12.2.
                D6.RemoteRelease parent = client.Release_Create(credentials, new D6.RemoteRelease
                {
                    ProjectId = this.projectId, Name = "Spring", VersionNumber = "1." + Guid.NewGuid().ToString("N").Substring(0, 4), ReleaseStatusId = 1, ReleaseTypeId = 1,
                    StartDate = start, EndDate = start.AddDays(30), ResourceCount = 1
                }, null);
                // Two sprints of 14 days each under the 30-day parent, both starting on the
                // parent's start date.
                for (int i = 1; i <= 2; i++)
                {
                    client.Release_Create(credentials, new D6.RemoteRelease
                    {
                        ProjectId = this.projectId, Name = "Sprint " + i, VersionNumber = parent.VersionNumber + "." + i, ReleaseStatusId = 1, ReleaseTypeId = 1,
                        StartDate = start, EndDate = start.AddDays(14), ResourceCount = 1
                    }, parent.ReleaseId);
                }

                //The two children are under the parent, one after the other
                List<ReleaseView> releases = new ReleaseManager().RetrieveByProjectId(this.projectId, false);
                // The indent level is read from the business layer, since the check works on those
                // strings rather than on anything the service returns.
                ReleaseView top = releases.Find(r => r.ReleaseId == parent.ReleaseId.Value);
                // A direct child's level is taken as exactly three characters longer than the
                // parent's and starting with it: a parent level of length 6 makes children of
                // length 9 that share its first six characters.
                List<ReleaseView> children = releases.FindAll(r => r.IndentLevel.Length == top.IndentLevel.Length + 3 && r.IndentLevel.StartsWith(top.IndentLevel));
                Assert.AreEqual(2, children.Count);
                // Distinct levels show the two children hold separate positions under the parent.
                Assert.AreNotEqual(children[0].IndentLevel, children[1].IndentLevel);

                // Read again before the update so the object sent back carries the server's
                // current state.
                D6.RemoteRelease release = client.Release_RetrieveById(credentials, this.projectId, parent.ReleaseId.Value);
                release.Name = "Spring (late)";
                client.Release_Update(credentials, release);
                Assert.AreEqual("Spring (late)", client.Release_RetrieveById(credentials, this.projectId, parent.ReleaseId.Value).Name);
                // Deletes only the second sprint; the parent and the first sprint stay in the
                // shared project.
                client.Release_Delete(credentials, this.projectId, children[1].ReleaseId);
            });
        }

        [Test]
        public void ReleasesAndTestSets_AValueThatFailsItsCustomPropertyLeavesNoneMade()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // Each call adds a fresh three-character property to the given artifact type's
                // template and returns a one-item list whose value of 13 characters breaks it.
                Func<Artifact.ArtifactTypeEnum, List<D6.RemoteArtifactCustomProperty>> tooLong = artifactType =>
                    new List<D6.RemoteArtifactCustomProperty> { new D6.RemoteArtifactCustomProperty { PropertyNumber = NewThreeCharacterTextProperty(artifactType), StringValue = "Much too long" } };

                // The name ends in 6 hex digits so the row counts below only match this run's
                // attempts.
                string name = "Too long notes " + Guid.NewGuid().ToString("N").Substring(0, 6);
                // Substring(15) skips Too long notes and its trailing space, 15 characters, so the
                // version becomes 9. plus the 6 hex digits; the create must fail with a
                // ValidationFaultMessage fault, not a ServiceFaultMessage one.
                Assert.Throws<FaultException<ValidationFaultMessage>>(() => client.Release_Create(credentials, new D6.RemoteRelease { ProjectId = this.projectId, Name = name, VersionNumber = "9." + name.Substring(15),
                    ReleaseStatusId = 1, ReleaseTypeId = 1, StartDate = DateTime.UtcNow.Date, EndDate = DateTime.UtcNow.Date.AddDays(30), ResourceCount = 1, CustomProperties = tooLong(Artifact.ArtifactTypeEnum.Release) }, null));
                // Counts rows in the table by the unique name: 0 shows the failed create left no
                // release behind.
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_RELEASE WHERE NAME = @Name", new { Name = name }));
                // The same check for test sets: the create fails on its too-long value and no test
                // set row with that name may remain.
                Assert.Throws<FaultException<ValidationFaultMessage>>(() => client.TestSet_Create(credentials, new D6.RemoteTestSet { ProjectId = this.projectId, Name = name, TestSetStatusId = 1,
                    TestRunTypeId = 1, CustomProperties = tooLong(Artifact.ArtifactTypeEnum.TestSet) }));
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_TEST_SET WHERE NAME = @Name", new { Name = name }));
            });
        }

        [Test]
        public void Components()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                D6.RemoteComponent component = client.Component_Create(credentials, new D6.RemoteComponent { ProjectId = this.projectId, Name = "Front end", IsActive = true });
                // Read again before the update so the object sent back carries the server's
                // current state.
                component = client.Component_RetrieveById(credentials, this.projectId, component.ComponentId.Value);
                component.Name = "Front end 2";
                client.Component_Update(credentials, component);
                Assert.AreEqual("Front end 2", client.Component_RetrieveById(credentials, this.projectId, component.ComponentId.Value).Name);
                // Deletes the component this test made.
                client.Component_Delete(credentials, this.projectId, component.ComponentId.Value);
            });
        }

        [Test]
        public void TestCases()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                D6.RemoteTestCase testCase = client.TestCase_Create(credentials, new D6.RemoteTestCase { ProjectId = this.projectId, Name = "Log in works", TestCaseStatusId = 1, TestCaseTypeId = 1 });
                // Read again so the update below works from the stored state rather than the
                // object the create returned.
                testCase = client.TestCase_RetrieveById(credentials, this.projectId, testCase.TestCaseId.Value);
                testCase.Name = "Log in still works";
                client.TestCase_Update(credentials, testCase);
                Assert.AreEqual("Log in still works", client.TestCase_RetrieveById(credentials, this.projectId, testCase.TestCaseId.Value).Name);
                // Deletes the test case this test made.
                client.TestCase_Delete(credentials, this.projectId, testCase.TestCaseId.Value);
            });
        }

        [Test]
        public void TestCases_AValueThatFailsItsCustomPropertyLeavesNoTestCase()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // A three-character property on test cases, so the value set below fails
                // validation.
                int number = NewThreeCharacterTextProperty(Artifact.ArtifactTypeEnum.TestCase);

                string name = "Too long notes " + Guid.NewGuid().ToString("N").Substring(0, 6);
                D6.RemoteTestCase testCase = new D6.RemoteTestCase { ProjectId = this.projectId, Name = name, TestCaseStatusId = 1, TestCaseTypeId = 1 };
                testCase.CustomProperties = new List<D6.RemoteArtifactCustomProperty> { new D6.RemoteArtifactCustomProperty { PropertyNumber = number, StringValue = "Much too long" } };
                // The create must fail with a validation fault.
                Assert.Throws<FaultException<ValidationFaultMessage>>(() => client.TestCase_Create(credentials, testCase));
                // Looks up the name through the business layer, reading up to 100000 rows sorted
                // by Name, so any test case saved by the failed create would be found.
                Assert.IsFalse(new TestCaseManager().Retrieve(this.projectId, "Name", true, 1, 100000).Any(t => t.Name == name));
            });
        }

        [Test]
        public void TestCases_AStepMovedToMinusOneGoesToTheEnd()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                TestCaseManager testCaseManager = new TestCaseManager();
                // The test case and its steps are made directly through TestCaseManager, not the
                // service, so only the move goes through the service.
                int testCaseId = testCaseManager.Insert(1, this.projectId, 1, null, "Steps in order", null, null, TestCase.TestCaseStatusEnum.Active, null, null, null, null, null);
                // The first step's id is kept for the move; the second step is created after it.
                int first = testCaseManager.InsertStep(1, testCaseId, null, "First", null, null);
                testCaseManager.InsertStep(1, testCaseId, null, "Second", null, null);
                // A target position of -1 moves the step to the end: with steps First and Second,
                // First ends up after Second.
                client.TestCase_MoveStep(credentials, this.projectId, testCaseId, first, -1);
                // The assertion relies on the steps coming back in their position order.
                CollectionAssert.AreEqual(new[] { "Second", "First" }, testCaseManager.RetrieveStepsForTestCase(testCaseId).Select(s => s.Description).ToArray());
            });
        }

        [Test]
        public void TestCasesAndTasks_ThePrioritiesCarryTheirIds()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // Priorities are asked for by template id, not project id.
                int projectTemplateId = new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId;
                List<D6.RemoteTestCasePriority> testCasePriorities = client.TestCase_RetrievePriorities(credentials, projectTemplateId);
                List<D6.RemoteTaskPriority> taskPriorities = client.Task_RetrievePriorities(credentials, projectTemplateId);
                Assert.IsNotEmpty(testCasePriorities);
                Assert.IsNotEmpty(taskPriorities);
                // Every priority in both lists must carry an id.
                Assert.IsTrue(testCasePriorities.TrueForAll(p => p.PriorityId.HasValue) && taskPriorities.TrueForAll(p => p.PriorityId.HasValue));
            });
        }

        [Test]
        public void TestSetsAndRuns()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                D6.RemoteTestCase testCase = client.TestCase_Create(credentials, new D6.RemoteTestCase { ProjectId = this.projectId, Name = "Run me", TestCaseStatusId = 1, TestCaseTypeId = 1 });
                D6.RemoteTestSet testSet = client.TestSet_Create(credentials, new D6.RemoteTestSet { ProjectId = this.projectId, Name = "Smoke", TestSetStatusId = 1, TestRunTypeId = 1 });
                // Maps the new test case into the new test set; the two trailing nulls are passed
                // as they stand.
                List<D6.RemoteTestSetTestCaseMapping> mappings = client.TestSet_AddTestMapping(credentials, this.projectId,
                    new D6.RemoteTestSetTestCaseMapping { TestSetId = testSet.TestSetId.Value, TestCaseId = testCase.TestCaseId.Value }, null, null);
                // The call returns the mappings it made, one here.
                Assert.AreEqual(1, mappings.Count);
                Assert.AreEqual(testSet.Name, client.TestSet_RetrieveById(credentials, this.projectId, testSet.TestSetId.Value).Name);

                //A manual run not saved before is recorded, and its result reaches the test case
                List<D6.RemoteManualTestRun> saved = client.TestRun_Save(credentials, this.projectId, new List<D6.RemoteManualTestRun>
                {
                    new D6.RemoteManualTestRun
                    {
                        // No TestRunId is set, so the run is new; its start is five minutes before
                        // the DateTime.UtcNow passed to TestRun_Save, and user 1 is the tester.
                        ProjectId = this.projectId, TestCaseId = testCase.TestCaseId.Value, Name = "Run me", ExecutionStatusId = (int)ExecutionStatusEnum.Passed,
                        TestRunTypeId = (int)TestRunTypeEnum.Manual, StartDate = DateTime.UtcNow.AddMinutes(-5), TesterId = 1
                    }
                }, DateTime.UtcNow);
                Assert.AreEqual(1, saved.Count);
                // Saving gives the run its id, which the read below uses.
                Assert.IsTrue(saved[0].TestRunId.HasValue);
                D6.RemoteTestRun testRun = client.TestRun_RetrieveById(credentials, this.projectId, saved[0].TestRunId.Value);
                Assert.AreEqual(testCase.TestCaseId.Value, testRun.TestCaseId);
                Assert.AreEqual((int)ExecutionStatusEnum.Passed, testRun.ExecutionStatusId);
                // The test case's own execution status is expected to follow the run that passed.
                Assert.AreEqual((int)ExecutionStatusEnum.Passed, client.TestCase_RetrieveById(credentials, this.projectId, testCase.TestCaseId.Value).ExecutionStatusId);

                // Deletes the test set; the test case and its run stay.
                client.TestSet_Delete(credentials, this.projectId, testSet.TestSetId.Value);
            });
        }

        [Test]
        public void TestCases_UpdateStepAsRetrieved()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                TestCaseManager testCaseManager = new TestCaseManager();
                // The test case is made through TestCaseManager with user 1, so only the step read
                // and the update go through the service.
                int testCaseId = testCaseManager.Insert(1, this.projectId, 1, null, "Zooms", null, null, TestCase.TestCaseStatusEnum.Active, null, null, null, null, null);
                // The step is read through the service so that the object sent back matches what
                // the service returned for it.
                D6.RemoteTestStep testStep = client.TestCase_RetrieveStepById(credentials, this.projectId, testCaseManager.InsertStep(1, testCaseId, null, "Zoom", null, null));
                testStep.Description = "Zoom in";
                client.TestCase_UpdateStep(credentials, testStep);
                // Single both checks that there is still only one step and that its description
                // was saved.
                Assert.AreEqual("Zoom in", testCaseManager.RetrieveStepsForTestCase(testCaseId).Single().Description);
            });
        }

        [Test]
        public void TestCases_UpdateStepFromAStaleReadSavesNothing()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // A new text property on test steps, set only by the stale update below.
                int number = NewTextProperty(Artifact.ArtifactTypeEnum.TestStep);
                TestCaseManager testCaseManager = new TestCaseManager();
                int testCaseId = testCaseManager.Insert(1, this.projectId, 1, null, "Sorts", null, null, TestCase.TestCaseStatusEnum.Active, null, null, null, null, null);
                int testStepId = testCaseManager.InsertStep(1, testCaseId, null, "Sort", null, null);
                D6.RemoteTestStep testStep = client.TestCase_RetrieveStepById(credentials, this.projectId, testStepId);
                testStep.Description = "Sort by name";
                // The first update from the read succeeds and saves the new description.
                client.TestCase_UpdateStep(credentials, testStep);

                //A second update from the same read fails, and saves its custom property value no more than its description
                testStep.Description = "Sort by date";
                // The stale update also carries a custom property value, so the assertions show
                // that a refused update saves neither the field nor the custom value.
                testStep.CustomProperties = new List<D6.RemoteArtifactCustomProperty> { new D6.RemoteArtifactCustomProperty { PropertyNumber = number, StringValue = "Stale" } };
                // The same read is sent again after the first update, so the service refuses it
                // with an optimistic concurrency fault.
                Assert.AreEqual("OptimisticConcurrencyException", FaultType(() => client.TestCase_UpdateStep(credentials, testStep)));
                D6.RemoteTestStep readBack = client.TestCase_RetrieveStepById(credentials, this.projectId, testStepId);
                // The description is still the one saved by the first update.
                Assert.AreEqual("Sort by name", readBack.Description);
                // The ?? covers a read that returns no custom property list at all, which counts
                // as no stale value.
                Assert.IsFalse((readBack.CustomProperties ?? new List<D6.RemoteArtifactCustomProperty>()).Any(p => p.StringValue == "Stale"));
            });
        }

        [Test]
        public void TestRunsFromATestSet_SavedWithTheirStepResults()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                ManualTestRunCycle cycle = new ManualTestRunCycle(this.projectId);
                //The runs made from test cases, or read back, carry their steps
                D6.RemoteManualTestRun fromTestCase = client.TestRun_CreateFromTestCases(credentials, this.projectId, new List<int> { cycle.TestCaseIds[0] }, null).Single();
                // That run must carry its one step with that step's description.
                Assert.AreEqual("Click Opens", fromTestCase.TestRunSteps.Single().Description);
                // Reading the run back by id must return the same single step.
                Assert.AreEqual(1, client.TestRun_RetrieveManualById(credentials, this.projectId, fromTestCase.TestRunId.Value).TestRunSteps.Count);
                // The cycle gets two delegates, one making runs from a test set and one saving
                // runs with the current time, both going through this client and credentials.
                cycle.Run(testSetId => client.TestRun_CreateFromTestSet(credentials, this.projectId, testSetId), testRuns => client.TestRun_Save(credentials, this.projectId, testRuns, DateTime.UtcNow));
            });
        }

        [Test]
        public void AutomationHosts()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // The token gets a random 6-hex-digit suffix so each run's host has its own token.
                D6.RemoteAutomationHost host = client.AutomationHost_Create(credentials, new D6.RemoteAutomationHost
                {
                    ProjectId = this.projectId, Name = "Runner", Token = "runner" + Guid.NewGuid().ToString("N").Substring(0, 6), Active = true
                });
                // Read again before the update so the object sent back carries the server's
                // current state.
                host = client.AutomationHost_RetrieveById(credentials, this.projectId, host.AutomationHostId.Value);
                host.Description = "The build machine";
                client.AutomationHost_Update(credentials, host);
                Assert.AreEqual("The build machine", client.AutomationHost_RetrieveById(credentials, this.projectId, host.AutomationHostId.Value).Description);
                // Deletes the host this test made.
                client.AutomationHost_Delete(credentials, this.projectId, host.AutomationHostId.Value);
            });
        }

        [Test]
        public void Incidents()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                //No type given: the default type of the project's template
                D6.RemoteIncident incident = client.Incident_Create(credentials, new D6.RemoteIncident { ProjectId = this.projectId, Name = "Crash", Description = "It crashes" });
                // Read back so the type the service chose can be checked.
                incident = client.Incident_RetrieveById(credentials, this.projectId, incident.IncidentId.Value);
                // An incident created with no type must come back with one.
                Assert.IsTrue(incident.IncidentTypeId.HasValue);
                incident.Name = "Crash on start";
                client.Incident_Update(credentials, incident);
                Assert.AreEqual("Crash on start", client.Incident_RetrieveById(credentials, this.projectId, incident.IncidentId.Value).Name);
                // Deletes the incident this test made.
                client.Incident_Delete(credentials, this.projectId, incident.IncidentId.Value);
            });
        }

        [Test]
        public void Incidents_TheComponentIdsComeBackAndStayOnUpdate()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                List<int> components = new List<int>();
                foreach (string name in new string[] { "Engine", "Wheels" })
                {
                    // Two components made through the service, their ids kept in the order they
                    // were created.
                    components.Add(client.Component_Create(credentials, new D6.RemoteComponent { ProjectId = this.projectId, Name = name, IsActive = true }).ComponentId.Value);
                }
                // The incident is created with both component ids.
                D6.RemoteIncident incident = client.Incident_Create(credentials, new D6.RemoteIncident { ProjectId = this.projectId, Name = "Noise", ComponentIds = components });
                incident = client.Incident_RetrieveById(credentials, this.projectId, incident.IncidentId.Value);
                // CollectionAssert.AreEqual checks order too: the ids must come back in the order
                // they were given.
                CollectionAssert.AreEqual(components, incident.ComponentIds);

                //The incident as it was read is sent back: its components stay
                incident.Name = "Noise at speed";
                // The object read above is sent back unchanged apart from its name.
                client.Incident_Update(credentials, incident);
                // The component ids must still be there, in the same order, after the update.
                CollectionAssert.AreEqual(components, client.Incident_RetrieveById(credentials, this.projectId, incident.IncidentId.Value).ComponentIds);
            });
        }

        [Test]
        public void Tasks()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                D6.RemoteTask task = client.Task_Create(credentials, new D6.RemoteTask { ProjectId = this.projectId, Name = "Write the page", TaskStatusId = 1, TaskTypeId = 1 });
                // Read again before the update so the object sent back carries the server's
                // current state.
                task = client.Task_RetrieveById(credentials, this.projectId, task.TaskId.Value);
                task.Name = "Write the log-in page";
                client.Task_Update(credentials, task);
                Assert.AreEqual("Write the log-in page", client.Task_RetrieveById(credentials, this.projectId, task.TaskId.Value).Name);
                // Deletes the task this test made.
                client.Task_Delete(credentials, this.projectId, task.TaskId.Value);
            });
        }

        [Test]
        public void Documents()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // AddUrl stores a link, not a file; the address is held in FilenameOrUrl and must
                // come back unchanged.
                D6.RemoteDocument document = client.Document_AddUrl(credentials, new D6.RemoteDocument { ProjectId = this.projectId, FilenameOrUrl = "http://www.example.com/spec", Description = "The specification" });
                Assert.AreEqual("http://www.example.com/spec", client.Document_RetrieveById(credentials, this.projectId, document.AttachmentId.Value).FilenameOrUrl);
                // Deletes the document this test made.
                client.Document_Delete(credentials, this.projectId, document.AttachmentId.Value);
            });
        }

        [Test]
        public void CustomPropertiesAndLists()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                // Custom lists belong to the template, so the template id is looked up first.
                int projectTemplateId = new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId;
                // The returned list carries the new id that the value and the reads below use.
                D6.RemoteCustomList list = client.CustomProperty_AddCustomList(credentials, new D6.RemoteCustomList { ProjectTemplateId = projectTemplateId, Name = "Colours", Active = true });
                // Adds one value to the new list.
                client.CustomProperty_AddCustomListValue(credentials, projectTemplateId, new D6.RemoteCustomListValue { CustomPropertyListId = list.CustomPropertyListId.Value, Name = "Red", Active = true });
                list = client.CustomProperty_RetrieveCustomListById(credentials, projectTemplateId, list.CustomPropertyListId.Value);
                // The list read by id must carry exactly the one value added.
                Assert.AreEqual(1, list.Values.Count);
                list.Name = "Colors";
                // The list as read, values included, is sent back with only its name changed.
                client.CustomProperty_UpdateCustomList(credentials, list);
                Assert.AreEqual("Colors", client.CustomProperty_RetrieveCustomListById(credentials, projectTemplateId, list.CustomPropertyListId.Value).Name);
            });
        }

        [Test]
        public void Associations()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                D6.RemoteRequirement requirement = client.Requirement_Create2(credentials, new D6.RemoteRequirement { ProjectId = this.projectId, Name = "Linked", StatusId = 1, RequirementTypeId = 1 }, null);
                D6.RemoteTask task = client.Task_Create(credentials, new D6.RemoteTask { ProjectId = this.projectId, Name = "Linked task", TaskStatusId = 1, TaskTypeId = 1 });
                // Links the new requirement to the new task with link type 1; the returned
                // association carries the link id used below.
                D6.RemoteAssociation association = client.Association_Create(credentials, this.projectId, new D6.RemoteAssociation
                {
                    SourceArtifactId = requirement.RequirementId.Value,
                    SourceArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Requirement,
                    DestArtifactId = task.TaskId.Value,
                    DestArtifactTypeId = (int)Artifact.ArtifactTypeEnum.Task,
                    ArtifactLinkTypeId = 1,
                    Comment = "Made by a test"
                });
                // The object returned by create is updated directly, without reading it again
                // first.
                association.Comment = "Changed by a test";
                client.Association_Update(credentials, this.projectId, association);
                // Links are read from the requirement's side with a null filter, sorted by
                // creation date ascending.
                List<D6.RemoteAssociation> associations = client.Association_RetrieveForArtifact(credentials, this.projectId, (int)Artifact.ArtifactTypeEnum.Requirement, requirement.RequirementId.Value, null,
                    new D6.RemoteSort { PropertyName = "CreationDate", SortAscending = true });
                // The row is found by link id and must carry the changed comment.
                Assert.AreEqual("Changed by a test", associations.Find(a => a.ArtifactLinkId == association.ArtifactLinkId).Comment);
            });
        }

        [Test]
        public void HistoryAndSubscriptions()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                V6.ISoapService client = Connected(out credentials);
                D6.RemoteRequirement requirement = client.Requirement_Create2(credentials, new D6.RemoteRequirement { ProjectId = this.projectId, Name = "Tracked", StatusId = 1, RequirementTypeId = 1 }, null);
                // Read again so the update is made from the stored state.
                requirement = client.Requirement_RetrieveById(credentials, this.projectId, requirement.RequirementId.Value);
                requirement.Name = "Tracked and changed";
                client.Requirement_Update(credentials, requirement);
                // History for the requirement, sorted by change date descending, with the
                // arguments 1 and 10 passed as they stand.
                List<D6.RemoteHistoryChange> changes = client.History_RetrieveForArtifact(credentials, this.projectId, (int)Artifact.ArtifactTypeEnum.Requirement, requirement.RequirementId.Value, 1, 10,
                    new D6.RemoteSort { PropertyName = "ChangeDate", SortAscending = false }, null);
                // The history must record the Name change with its new value.
                Assert.IsTrue(changes.Exists(c => c.FieldName == "Name" && c.NewValue == "Tracked and changed"));
                // Only checks that subscriptions for the current user come back at all.
                Assert.IsNotNull(client.Subscription_RetrieveForUser(credentials));
            });
        }

        /// <summary>Makes a call to the REST service and returns the HTTP status and the body</summary>
        private HttpStatusCode Rest(string operation, string body, out string response, string login = ADMIN_LOGIN, string password = ADMIN_PASSWORD)
        {
            // The operation name becomes a path segment after the service address, and its
            // arguments go in the JSON body.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.restUri + "/" + operation);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Accept = "application/json";
            // HTTP Basic scheme: login and password joined by a colon, UTF-8 encoded, then Base64;
            // both default to the administrator's.
            request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            // The length is set before the request stream is opened, as HttpWebRequest needs for a
            // body of known size.
            request.ContentLength = bytes.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            HttpWebResponse httpResponse;
            try
            {
                // HttpWebRequest raises a WebException for error statuses such as 401 or 404.
                httpResponse = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception)
            {
                // The error response is taken from the exception so callers can assert on those
                // status codes too.
                httpResponse = (HttpWebResponse)exception.Response;
                // No response at all means no HTTP answer came back, and the test fails with the
                // exception's message.
                Assert.IsNotNull(httpResponse, exception.Message);
            }
            // Disposing the response releases the connection once its body is read.
            using (httpResponse)
            using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
            {
                response = reader.ReadToEnd();
                // The body and the status both go back, so callers can show the body when a status
                // check fails.
                return httpResponse.StatusCode;
            }
        }

        [Test]
        public void Rest_TasksAndIncidents()
        {
            FreshThread.Run(() =>
            {
                string response;
                // The project id goes as a quoted JSON string, e.g. "project_id":"42", as in every
                // REST body here.
                string project = "\"project_id\":\"" + this.projectId + "\"";
                // The response body is the assertion message, so a failure shows what the service
                // answered.
                Assert.AreEqual(HttpStatusCode.OK, Rest("Task_Create", "{" + project + ",\"remoteTask\":{\"Name\":\"Rest task\",\"TaskStatusId\":1,\"TaskTypeId\":1}}", out response), response);
                // The new id is read from the JSON with a regex: "TaskId":57 gives 57.
                int taskId = Int32.Parse(System.Text.RegularExpressions.Regex.Match(response, "\"TaskId\":([0-9]+)").Groups[1].Value);
                Assert.AreEqual(HttpStatusCode.OK, Rest("Task_RetrieveById", "{" + project + ",\"task_id\":\"" + taskId + "\"}", out response), response);
                StringAssert.Contains("\"Name\":\"Rest task\"", response);
                // Captures the whole ConcurrencyDate key and value, quotes included, so it can be
                // pasted unchanged into the update body.
                string concurrency = System.Text.RegularExpressions.Regex.Match(response, "\"ConcurrencyDate\":\"[^\"]*\"").Value;
                // The update sends the task's id, its new name and the concurrency date from the
                // read just made.
                Assert.AreEqual(HttpStatusCode.OK, Rest("Task_Update", "{" + project + ",\"remoteTask\":{\"TaskId\":" + taskId + ",\"Name\":\"Rest task 2\",\"TaskStatusId\":1,\"TaskTypeId\":1," + concurrency + "}}", out response), response);
                Assert.AreEqual(HttpStatusCode.OK, Rest("Task_RetrieveById", "{" + project + ",\"task_id\":\"" + taskId + "\"}", out response), response);
                StringAssert.Contains("\"Name\":\"Rest task 2\"", response);
                // Deletes the task; it is asked for again below with a wrong login.
                Assert.AreEqual(HttpStatusCode.OK, Rest("Task_Delete", "{" + project + ",\"task_id\":\"" + taskId + "\"}", out response), response);

                //An incident with no type takes the template's default; an unknown one is 404; a wrong login 401
                Assert.AreEqual(HttpStatusCode.OK, Rest("Incident_Create", "{" + project + ",\"remoteIncident\":{\"Name\":\"Rest bug\"}}", out response), response);
                StringAssert.IsMatch("\"IncidentId\":[0-9]+", response);
                // 999999 is used as an incident id not in the project, and the delete must answer
                // 404 rather than succeed.
                Assert.AreEqual(HttpStatusCode.NotFound, Rest("Incident_Delete", "{" + project + ",\"incident_id\":\"999999\"}", out response), response);
                // The task was deleted above, yet the answer must be 401 and not 404, so the wrong
                // login is refused before any lookup.
                Assert.AreEqual(HttpStatusCode.Unauthorized, Rest("Task_RetrieveById", "{" + project + ",\"task_id\":\"" + taskId + "\"}", out response, "nobody", "Wrong123"));
            });
        }

        /// <summary>Makes a call to the REST service that must succeed, returning its answer</summary>
        private string RestOk(string operation, string body)
        {
            string response;
            // The operation's name leads the failure message, so a failure inside a longer test
            // shows which call went wrong.
            Assert.AreEqual(HttpStatusCode.OK, Rest(operation, body, out response), operation + ": " + response);
            return response;
        }

        [Test]
        public void Rest_TasksAndIncidents_TheListsCarryTheCustomPropertyValues()
        {
            FreshThread.Run(() =>
            {
                string project = "\"project_id\":\"" + this.projectId + "\"";
                // NewTextProperty runs while the body is built, so the property exists before the
                // request is sent.
                RestOk("Task_Create", "{" + project + ",\"remoteTask\":{\"Name\":\"Noted task\",\"TaskStatusId\":1,\"TaskTypeId\":1," +
                    "\"CustomProperties\":[{\"PropertyNumber\":" + NewTextProperty(Artifact.ArtifactTypeEnum.Task) + ",\"StringValue\":\"Task note\"}]}}");
                // The same for incidents, with a property added to the incident type's template.
                RestOk("Incident_Create", "{" + project + ",\"remoteIncident\":{\"Name\":\"Noted bug\"," +
                    "\"CustomProperties\":[{\"PropertyNumber\":" + NewTextProperty(Artifact.ArtifactTypeEnum.Incident) + ",\"StringValue\":\"Bug note\"}]}}");

                // The task list is read from row 1, up to 1000 rows, sorted by Name ascending, and
                // must carry the task's custom value.
                StringAssert.Contains("\"StringValue\":\"Task note\"", RestOk("Task_Retrieve", "{" + project + ",\"starting_row\":\"1\",\"number_of_rows\":\"1000\",\"sort_field\":\"Name\",\"sort_direction\":\"ASC\"}"));
                // The incident list takes the project id alone as a bare JSON string body, and
                // must carry the incident's custom value.
                StringAssert.Contains("\"StringValue\":\"Bug note\"", RestOk("Incident_Retrieve1", "\"" + this.projectId + "\""));
            });
        }

        [Test]
        public void Rest_Projects_TheOwnerUpdatesTheProject()
        {
            FreshThread.Run(() =>
            {
                D6.RemoteCredentials credentials;
                // The project is made through SOAP, then updated and read back through REST.
                D6.RemoteProject project = Connected(out credentials).Project_Create(credentials, new D6.RemoteProject { Name = "V6 rest " + Guid.NewGuid().ToString("N").Substring(0, 6), Active = true }, null);
                string id = project.ProjectId.ToString();
                // The id appears twice: as a string in the wrapper and as a number inside
                // remoteProject; the new name includes it so it is unique to this project.
                RestOk("Project_Update", "{\"project_id\":\"" + id + "\",\"remoteProject\":{\"ProjectId\":" + id + ",\"Name\":\"Renamed " + id + "\",\"Active\":true}}");
                // The project read by id takes its id alone as a bare JSON string body.
                StringAssert.Contains("\"Name\":\"Renamed " + id + "\"", RestOk("Project_RetrieveById", "\"" + id + "\""));

                //The complement of a permission asks for a project administrator's role: an observer's is not
                Assert.AreEqual(Project.AuthorizationState.Prohibited, new ProjectManager().IsAuthorized((int)Project.ProjectRoleEnum.Observer, Artifact.ArtifactTypeEnum.None, ~Project.PermissionEnum.Create));
            });
        }

        [Test]
        public void Rest_Documents_AFileAndItsNewVersionAreAnswered()
        {
            FreshThread.Run(() =>
            {
                string project = "\"project_id\":\"" + this.projectId + "\"";
                // The file's content is sent as a JSON array of byte values in BinaryData.
                string document = RestOk("Document_AddFile", "{" + project + ",\"remoteDocument\":{\"FilenameOrUrl\":\"notes.txt\",\"Description\":\"Notes\",\"BinaryData\":[104,105]}}");
                // The new document's id is read from the answer with a regex, as for tasks.
                string documentId = System.Text.RegularExpressions.Regex.Match(document, "\"AttachmentId\":([0-9]+)").Groups[1].Value;
                StringAssert.Contains("\"FilenameOrUrl\":\"notes.txt\"", document);
                // The new version names the same attachment, is marked to become current, and
                // carries a longer byte array.
                string version = RestOk("Document_AddFileVersion", "{" + project + ",\"document_id\":\"" + documentId + "\",\"make_current\":\"true\"," +
                    "\"remoteDocumentVersion\":{\"AttachmentId\":" + documentId + ",\"FilenameOrUrl\":\"notes2.txt\",\"VersionNumber\":\"2.0\",\"BinaryData\":[104,105,33]}}");
                // The answer must carry the new version's id.
                StringAssert.IsMatch("\"AttachmentVersionId\":[0-9]+", version);
            });
        }

        [Test]
        public void Rest_Projects_ACopyIsSavedWithTheGivenWorkingTime()
        {
            FreshThread.Run(() =>
            {
                // existing_project_id makes this a copy of the shared project, the REST
                // counterpart of the SOAP copy test, with the same working time values.
                string copy = RestOk("Project_Create", "{\"existing_project_id\":\"" + this.projectId + "\",\"remoteProject\":{\"Name\":\"V6 rest copy " + Guid.NewGuid().ToString("N").Substring(0, 6) + "\"," +
                    "\"Active\":false,\"WorkingHours\":6,\"WorkingDays\":4,\"NonWorkingHours\":2}}");
                // The copy's id is read from the answer and the project is read back through the
                // business layer.
                Project stored = new ProjectManager().RetrieveById(Int32.Parse(System.Text.RegularExpressions.Regex.Match(copy, "\"ProjectId\":([0-9]+)").Groups[1].Value));
                // The stored copy must be inactive with 6 working hours, 4 working days and 2
                // non-working hours.
                Assert.AreEqual(new object[] { false, 6, 4, 2 }, new object[] { stored.IsActive, stored.WorkingHours, stored.WorkingDays, stored.NonWorkingHours });
            });
        }

        [Test]
        public void Rest_System_AParentPageUrlNeedsNoArtifactId()
        {
            FreshThread.Run(() =>
            {
                // The JSON serializer writes a forward slash as \/, so the URL must end with
                // Requirement\/List.aspx and the closing quote of the JSON string; navigation link
                // 1 is given with no artifact id.
                StringAssert.EndsWith("Requirement\\/List.aspx\"", RestOk("System_GetArtifactUrl", "{\"navigation_link_id\":\"1\",\"project_id\":\"" + this.projectId + "\"}"));
            });
        }

        [Test]
        public void Rest_TestSets_AValueThatFailsItsCustomPropertyLeavesNoTestSet()
        {
            FreshThread.Run(() =>
            {
                // A three-character property on test sets, so the value sent below fails
                // validation.
                int number = NewThreeCharacterTextProperty(Artifact.ArtifactTypeEnum.TestSet);

                string name = "Too long notes " + Guid.NewGuid().ToString("N").Substring(0, 6);
                string response;
                // Any status other than OK passes; what matters is the row count below.
                Assert.AreNotEqual(HttpStatusCode.OK, Rest("TestSet_Create", "{\"project_id\":\"" + this.projectId + "\",\"remoteTestSet\":{\"Name\":\"" + name + "\",\"TestSetStatusId\":1,\"TestRunTypeId\":1," +
                    "\"CustomProperties\":[{\"PropertyNumber\":" + number + ",\"StringValue\":\"Much too long\"}]}}", out response), response);
                // No test set with this run's unique name may be left after the refused create.
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_TEST_SET WHERE NAME = @Name", new { Name = name }));
            });
        }
    }
}
