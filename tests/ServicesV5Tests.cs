/*
 * Exercises the v5.0 SOAP session through a probe service hosted in-process. A one-time setup
 * makes two projects and an observer of the first one only, then opens the probe on a free
 * loopback port. Each connection test drives the probe through a cookie-keeping WCF client and
 * asserts the role, the create permission or the fault type the session gives after each
 * authenticate or connect call. The other tests call the v5.0 population and update functions
 * directly against the database. Setup, teardown and every test run their work through
 * FreshThread.Run, and all tests share the host opened in setup until teardown closes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Web.Security;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;
using NUnit.Framework;
using V5 = Branonor.ElsaLix.Web.Services.v5_0;
using V5Data = Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Runs the work of a services test on a thread of its own. Under Mono, opening a service host leaves the opening
    /// thread with an ambient transaction scope (completed once the host closes) that fails every later database
    /// connection made on that thread; a fresh thread has none, and leaves the test runner's thread clean.
    /// </summary>
    internal static class FreshThread
    {
        /// <summary>
        /// Blocks the caller until work has finished on a new thread, then rethrows whatever work
        /// threw, so an NUnit assertion that fails inside work still fails the calling test.
        /// </summary>
        public static void Run(Action work)
        {
            // Written only by the worker thread and read only after Join has returned, so the read
            // sees the worker's write.
            Exception failure = null;
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                // Catching here keeps the exception from going unhandled on the worker thread,
                // which would end the process instead of failing one test.
                try
                {
                    work();
                }
                catch (Exception exception)
                {
                    failure = exception;
                }
            });
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                // Capture and Throw rethrow the same exception object with its original stack
                // trace, so the report points at the failing line inside work rather than here.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }
    }

    #region Service hosted by the tests

    /// <summary>
    /// A SOAP contract with the connection operations of the v5.0 service and reads of the session they fill
    /// </summary>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/Test/v5.0/")]
    public interface IV5SessionProbe
    {
        /// <summary>
        /// Every operation declares ServiceFaultMessage, so a fault built by CreateFault reaches
        /// the client as FaultException&lt;ServiceFaultMessage&gt;, and the tests read its
        /// Detail.Type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        bool Connection_Authenticate(string userName, string password);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        bool Connection_ConnectToProject(int projectId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int Session_ProjectRoleId();

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        bool Session_MayCreate(int artifactTypeId);
    }

    /// <summary>
    /// A service on the v5.0 SOAP base that checks a call as the v5.0 web methods check it
    /// </summary>
    public class V5SessionProbe : V5.SoapServiceBase, IV5SessionProbe
    {
        public bool Connection_Authenticate(string userName, string password)
        {
            // The boolean result goes back to the client, and the base keeps the authenticated
            // state in the session that the client's later calls reach through their cookie.
            return AuthenticateSession(userName, password, null);
        }

        public bool Connection_ConnectToProject(int projectId)
        {
            // Returns false rather than faulting when the session is unauthenticated or the user
            // is no member of the project, as the tests assert; on success, later calls see that
            // project's role.
            return ConnectSessionToProject(projectId);
        }

        public int Session_ProjectRoleId()
        {
            // Authentication is checked first, so an unauthenticated session reports
            // SessionNotAuthenticated even though it is also unconnected; the bad-login test and
            // the second-client test expect that type.
            if (!IsAuthenticated)
            {
                throw CreateFault("SessionNotAuthenticated", "The session is not authenticated");
            }
            if (!IsAuthorized)
            {
                throw CreateFault("NotConnectedToProject", "The session is not connected to a project");
            }
            return ProjectRoleId;
        }

        public bool Session_MayCreate(int artifactTypeId)
        {
            // Only the connection is checked here, so this call never reports
            // SessionNotAuthenticated.
            if (!IsAuthorized)
            {
                throw CreateFault("NotConnectedToProject", "The session is not connected to a project");
            }
            // Yes only when a permission row exists for the current role, the given artifact type
            // and Create; a missing row or a null permission table gives false, as for an observer
            // asking about requirements.
            return ProjectRolePermissions != null && ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, artifactTypeId, (int)Project.PermissionEnum.Create) != null;
        }
    }

    #endregion

    /// <summary>
    /// Tests of the v5.0 SOAP service's own parts: the session kept between calls (authentication, connection to a
    /// project, the role's permissions, the faults of an unauthenticated or unconnected call), the population of the
    /// v5.0 data objects and the update of entities from them
    /// </summary>
    [TestFixture]
    public class ServicesV5Tests
    {
        /// <summary>
        /// Login of an account that setup does not create; the membership lookups in the tests take
        /// this account to be user 1.
        /// </summary>
        private const string ADMIN_LOGIN = "administrator";
        /// <summary>
        /// The bad-login test puts a prefix on this password so that the login fails.
        /// </summary>
        private const string ADMIN_PASSWORD = "PleaseChange";

        /// <summary>
        /// Ids of the two projects made in setup; the observer is a member of the first one only.
        /// </summary>
        private int projectId;
        private int otherProjectId;
        private string observerLogin;
        /// <summary>
        /// Opened once in setup and shared by every test; teardown closes it.
        /// </summary>
        private ServiceHostBase soapHost;
        private Uri soapUri;

        /// <summary>
        /// Binding port 0 lets the operating system pick an unused loopback port; the port is read
        /// back and the listener is stopped so that the service host can bind it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [OneTimeSetUp]
        public void HostTheService()
        {
            // Setup runs on a fresh thread as well, because opening the host is what leaves the
            // ambient scope behind on the opening thread.
            FreshThread.Run(() =>
            {
                ProjectManager projectManager = new ProjectManager();
                // Eight hex characters of a new GUID make the project names and the observer login
                // unique to each run, so repeated runs against one database do not clash.
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
                this.projectId = projectManager.Insert("V5 session " + suffix, null, "Made by a test", null, true, null, 1);
                this.otherProjectId = projectManager.Insert("V5 session other " + suffix, null, "Made by a test", null, true, null, 1);

                //An observer of the first project only
                this.observerLogin = "v5observer" + suffix;
                MembershipCreateStatus status;
                // The status check stops setup at once if the user was not made, before any test
                // depends on it; the tests log in with the password given here.
                MembershipUser observer = ((SpiraMembershipProvider)Membership.Provider).CreateUser(this.observerLogin, "Observer123", this.observerLogin + "@example.com", null, null, true, null, null, out status);
                Assert.AreEqual(MembershipCreateStatus.Success, status);
                // Observer role in the first project only; the non-member test then connects to
                // the other project and expects to be refused.
                projectManager.InsertUserMembership((int)observer.ProviderUserKey, this.projectId, (int)Project.ProjectRoleEnum.Observer);

                // The path follows the v5.0 service's address, served on the port just found.
                this.soapUri = new Uri("http://127.0.0.1:" + FreePort() + "/Services/v5_0/SoapService.svc");
                // The factory builds the host from the probe's full type name, as a .svc file
                // names its service.
                this.soapHost = new TestFlatWsdlServiceHostFactory().CreateServiceHost(typeof(V5SessionProbe).FullName, new Uri[] { this.soapUri });
                this.soapHost.Open();
            });
        }

        [OneTimeTearDown]
        public void CloseTheHost()
        {
            // Closing also runs on a fresh thread; the null check covers a setup that failed
            // before the host was made.
            FreshThread.Run(() =>
            {
                if (this.soapHost != null)
                {
                    this.soapHost.Close();
                }
            });
        }

        /// <summary>A client that keeps the session cookie, as a SOAP client of the service does (allowCookies)</summary>
        private IV5SessionProbe Client(out ChannelFactory<IV5SessionProbe> factory)
        {
            // AllowCookies makes the client return the session cookie the service sets, which is
            // how later calls on the same client see an earlier authentication; each call of this
            // method makes a new factory, and the second-client test expects two such clients not
            // to share a session.
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.AllowCookies = true;
            factory = new ChannelFactory<IV5SessionProbe>(binding, new EndpointAddress(this.soapUri));
            return factory.CreateChannel();
        }

        [Test]
        public void Connection_AuthenticatesConnectsAndKeepsTheSessionBetweenCalls()
        {
            FreshThread.Run(() =>
            {
                ChannelFactory<IV5SessionProbe> factory;
                IV5SessionProbe client = Client(out factory);
                try
                {
                    // The password here authenticates; the connection that follows depends on it,
                    // since an unauthenticated connect returns false.
                    Assert.IsTrue(client.Connection_Authenticate(ADMIN_LOGIN, ADMIN_PASSWORD));
                    Assert.IsTrue(client.Connection_ConnectToProject(this.projectId));

                    //The administrator is the project owner: the role of the project's creator, with its permissions
                    ProjectUserView membership = new ProjectManager().RetrieveUserMembershipById(this.projectId, 1);
                    // The expected role is read from the database for user 1 rather than fixed in
                    // the test, so the check holds whatever role the project's creator is given.
                    Assert.AreEqual(membership.ProjectRoleId, client.Session_ProjectRoleId());
                    Assert.IsTrue(client.Session_MayCreate((int)Artifact.ArtifactTypeEnum.Requirement));

                    //Connecting to another project switches the session to it
                    Assert.IsTrue(client.Connection_ConnectToProject(this.otherProjectId));
                    // The role now read is the one user 1 holds in the second project, which shows
                    // the session follows the latest connection.
                    Assert.AreEqual(new ProjectManager().RetrieveUserMembershipById(this.otherProjectId, 1).ProjectRoleId, client.Session_ProjectRoleId());
                }
                finally
                {
                    // Abort releases the factory and its channel without the closing handshake
                    // Close performs, and it does not throw when a channel is in the Faulted
                    // state.
                    factory.Abort();
                }
            });
        }

        [Test]
        public void Connection_ABadLoginGivesNoSessionAndTheCallsFault()
        {
            FreshThread.Run(() =>
            {
                ChannelFactory<IV5SessionProbe> factory;
                IV5SessionProbe client = Client(out factory);
                try
                {
                    // A wrong password makes Authenticate return false rather than fault, and the
                    // session stays unauthenticated.
                    Assert.IsFalse(client.Connection_Authenticate(ADMIN_LOGIN, "Wrong" + ADMIN_PASSWORD));
                    // Connecting an unauthenticated session also returns false instead of
                    // faulting.
                    Assert.IsFalse(client.Connection_ConnectToProject(this.projectId));
                    // With neither step done, the role read faults with the authentication type,
                    // because that check comes first.
                    FaultException<ServiceFaultMessage> fault = Assert.Throws<FaultException<ServiceFaultMessage>>(() => client.Session_ProjectRoleId());
                    Assert.AreEqual("SessionNotAuthenticated", fault.Detail.Type);
                }
                finally
                {
                    factory.Abort();
                }
            });
        }

        [Test]
        public void Connection_ANonMemberIsNotConnectedAndAnObserverMayNotCreate()
        {
            FreshThread.Run(() =>
            {
                ChannelFactory<IV5SessionProbe> factory;
                IV5SessionProbe client = Client(out factory);
                try
                {
                    // The observer logs in with the password given to it in setup.
                    Assert.IsTrue(client.Connection_Authenticate(this.observerLogin, "Observer123"));

                    //Not a member of the other project: not connected, and the calls that need a project fault
                    Assert.IsFalse(client.Connection_ConnectToProject(this.otherProjectId));
                    // After the refused connection the session is authenticated but unconnected,
                    // so the fault type is NotConnectedToProject.
                    FaultException<ServiceFaultMessage> fault = Assert.Throws<FaultException<ServiceFaultMessage>>(() => client.Session_ProjectRoleId());
                    Assert.AreEqual("NotConnectedToProject", fault.Detail.Type);

                    //An observer of the first project may view but not create
                    Assert.IsTrue(client.Connection_ConnectToProject(this.projectId));
                    // The role id read back is the Observer value passed to InsertUserMembership
                    // in setup.
                    Assert.AreEqual((int)Project.ProjectRoleEnum.Observer, client.Session_ProjectRoleId());
                    // The observer's role has no Create permission row for requirements, so
                    // MayCreate is false.
                    Assert.IsFalse(client.Session_MayCreate((int)Artifact.ArtifactTypeEnum.Requirement));
                }
                finally
                {
                    factory.Abort();
                }
            });
        }

        [Test]
        public void Connection_EachClientHasItsOwnSession()
        {
            FreshThread.Run(() =>
            {
                ChannelFactory<IV5SessionProbe> factory1;
                ChannelFactory<IV5SessionProbe> factory2;
                IV5SessionProbe client1 = Client(out factory1);
                IV5SessionProbe client2 = Client(out factory2);
                try
                {
                    Assert.IsTrue(client1.Connection_Authenticate(ADMIN_LOGIN, ADMIN_PASSWORD));
                    Assert.IsTrue(client1.Connection_ConnectToProject(this.projectId));
                    // Any positive role id shows client1 is connected; the exact role is checked
                    // in the first connection test.
                    Assert.Greater(client1.Session_ProjectRoleId(), 0);

                    // client2 never authenticated and does not carry client1's cookie, so the
                    // service finds an unauthenticated session for it.
                    FaultException<ServiceFaultMessage> fault = Assert.Throws<FaultException<ServiceFaultMessage>>(() => client2.Session_ProjectRoleId());
                    Assert.AreEqual("SessionNotAuthenticated", fault.Detail.Type);
                }
                finally
                {
                    factory1.Abort();
                    factory2.Abort();
                }
            });
        }

        /// <summary>Makes an empty project template (no lookups, no custom properties)</summary>
        private static int NewTemplate()
        {
            // The RETURNING clause hands back the new row's id as the scalar. The template starts
            // with no priorities and no custom property definitions until a test adds them.
            return ManagerBase.Scalar<int>("INSERT INTO TST_PROJECT_TEMPLATE (NAME, DESCRIPTION, IS_ACTIVE) VALUES (@Name, NULL, TRUE) RETURNING PROJECT_TEMPLATE_ID",
                new { Name = "Services test " + Guid.NewGuid().ToString("N").Substring(0, 8) });
        }

        [Test]
        public void PopulationFunctions_FiltersAndSortAsTheManagersTakeThem()
        {
            FreshThread.Run(() =>
            {
                // One filter of each kind; which value member is set decides the type stored in
                // the table.
                List<V5Data.RemoteFilter> remoteFilters = new List<V5Data.RemoteFilter>();
                remoteFilters.Add(new V5Data.RemoteFilter { PropertyName = "OwnerId", IntValue = 4 });
                remoteFilters.Add(new V5Data.RemoteFilter { PropertyName = "Name", StringValue = "Login" });
                V5Data.MultiValueFilter multiValue = new V5Data.MultiValueFilter();
                multiValue.Values = new int[] { 1, 3 };
                remoteFilters.Add(new V5Data.RemoteFilter { PropertyName = "RequirementStatusId", MultiValue = multiValue });
                remoteFilters.Add(new V5Data.RemoteFilter { PropertyName = "CreationDate", DateRangeValue = new V5Data.DateRange { StartDate = new DateTime(2020, 1, 1) } });

                // The Hashtable is keyed by PropertyName: IntValue stays an int, StringValue a
                // string, MultiValue becomes the common MultiValueFilter with the same ids, and
                // DateRangeValue becomes the common DateRange.
                Hashtable filters = V5Data.PopulationFunctions.PopulateFilters(remoteFilters);
                Assert.AreEqual(4, filters["OwnerId"]);
                Assert.AreEqual("Login", filters["Name"]);
                CollectionAssert.AreEqual(new int[] { 1, 3 }, ((Common.MultiValueFilter)filters["RequirementStatusId"]).Values);
                Assert.AreEqual(new DateTime(2020, 1, 1), ((Common.DateRange)filters["CreationDate"]).StartDate);

                // A RemoteSort becomes the property and direction string the managers take;
                // SortAscending false gives DESC.
                Assert.AreEqual("Name DESC", V5Data.PopulationFunctions.PopulateSort(new V5Data.RemoteSort { PropertyName = "Name", SortAscending = false }));
            });
        }

        [Test]
        public void UpdateFunctions_CustomPropertyValuesAreSetAndChecked()
        {
            FreshThread.Run(() =>
            {
                //A text and an integer property of test cases in a new template of its own
                int projectTemplateId = NewTemplate();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // A new template of its own keeps these definitions apart from any others. The 27
                // and 28 passed here are the property numbers; the remote values below address the
                // same numbers and land in Custom_27 and Custom_28.
                customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, (int)CustomProperty.CustomPropertyTypeEnum.Text, 27, "Notes", null);
                customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, (int)CustomProperty.CustomPropertyTypeEnum.Integer, 28, "Size", null);

                V5Data.RemoteTestCase remoteTestCase = new V5Data.RemoteTestCase();
                remoteTestCase.CustomProperties = new List<V5Data.RemoteArtifactCustomProperty>();
                remoteTestCase.CustomProperties.Add(new V5Data.RemoteArtifactCustomProperty { PropertyNumber = 27, StringValue = "Checked by hand" });
                remoteTestCase.CustomProperties.Add(new V5Data.RemoteArtifactCustomProperty { PropertyNumber = 28, IntegerValue = 42 });

                // Starts null: UpdateCustomPropertyData fills the ref with a row, which the
                // asserts then read.
                ArtifactCustomProperty artifactCustomProperty = null;
                // 12345 is written into the row's ArtifactId. The returned dictionary holds one
                // message per field that could not be set, and its values are joined into the
                // assertion text when it is not empty.
                Dictionary<string, string> messages = V5Data.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, this.projectId, Artifact.ArtifactTypeEnum.TestCase, 12345, projectTemplateId);
                Assert.AreEqual(0, messages.Count, String.Join("; ", messages.Values));
                Assert.AreEqual("Checked by hand", artifactCustomProperty.Custom_27);
                // Values are kept as text, so the integer 42 comes back as the string "42".
                Assert.AreEqual("42", artifactCustomProperty.Custom_28);
                Assert.AreEqual(12345, artifactCustomProperty.ArtifactId);

                //A property the type does not define is reported, not set
                remoteTestCase.CustomProperties.Add(new V5Data.RemoteArtifactCustomProperty { PropertyNumber = 30, StringValue = "x" });
                // Number 30 has no definition in this template, so the result holds a message
                // keyed Custom_30.
                messages = V5Data.UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestCase, this.projectId, Artifact.ArtifactTypeEnum.TestCase, 12345, projectTemplateId);
                Assert.IsTrue(messages.ContainsKey("Custom_30"));

                //The values read back into a data object, typed by their definitions
                V5Data.RemoteTestCase readBack = new V5Data.RemoteTestCase();
                // The definitions are read again here: the text in Custom_28 returns as
                // IntegerValue 42 because its definition is Integer, and each property carries its
                // definition, so the name Size can be read.
                V5Data.PopulationFunctions.PopulateCustomProperties(readBack, artifactCustomProperty);
                Assert.AreEqual("Checked by hand", readBack.CustomProperties.Find(p => p.PropertyNumber == 27).StringValue);
                Assert.AreEqual(42, readBack.CustomProperties.Find(p => p.PropertyNumber == 28).IntegerValue);
                Assert.AreEqual("Size", readBack.CustomProperties.Find(p => p.PropertyNumber == 28).Definition.Name);
            });
        }

        [Test]
        public void UpdateFunctions_LegacyPriorityIdsBecomeTheTemplatesOwn()
        {
            FreshThread.Run(() =>
            {
                //The default template numbers its test case priorities 1-4 by score
                V5Data.RemoteTestCase remoteTestCase = new V5Data.RemoteTestCase();
                // Priority 2 in the default template keeps its id; that template's priorities
                // already use the legacy numbers.
                remoteTestCase.TestCasePriorityId = 2;
                V5Data.UpdateFunctions.ConvertLegacyStaticIds(ProjectManager.DEFAULT_PROJECT_TEMPLATE_ID, remoteTestCase);
                Assert.AreEqual(2, remoteTestCase.TestCasePriorityId);

                //A template with priorities of its own: the legacy id becomes its priority of that score
                int projectTemplateId = NewTemplate();
                // A priority of score 2 in the new template; the database assigns its id.
                int templatePriorityId = ManagerBase.Scalar<int>(
                    "INSERT INTO TST_TEST_CASE_PRIORITY (PROJECT_TEMPLATE_ID, NAME, COLOR, IS_ACTIVE, SCORE) VALUES (@ProjectTemplateId, 'High', 'f29e56', TRUE, 2) RETURNING TEST_CASE_PRIORITY_ID",
                    new { ProjectTemplateId = projectTemplateId });
                // Guards the test: if the new row happened to get id 2, the next check would pass
                // with no conversion at all.
                Assert.AreNotEqual(2, templatePriorityId);
                remoteTestCase.TestCasePriorityId = 2;
                V5Data.UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteTestCase);
                // Legacy id 2 is replaced by the id of the template's priority whose score is 2.
                Assert.AreEqual(templatePriorityId, remoteTestCase.TestCasePriorityId);

                //An id outside the legacy range is kept
                remoteTestCase.TestCasePriorityId = 77;
                // 77 is outside the legacy numbers, so it is left as given.
                V5Data.UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteTestCase);
                Assert.AreEqual(77, remoteTestCase.TestCasePriorityId);
            });
        }
    }
}
