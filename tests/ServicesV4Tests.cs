/*
 * Hosts a SOAP probe service built on the v4.0 Import/Export service base on a free loopback port,
 * calls it through a WCF client, and exercises the v4.0 population and update helpers directly.
 * One-time setup inserts a project and opens the host; the tests reuse that project id and
 * address, and teardown closes the host. The connection test depends on call order, since each
 * call on a channel sees the session the earlier calls left. Setup, teardown and every test body
 * run their work through FreshThread.Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;
using NUnit.Framework;
using V4 = Branonor.ElsaLix.Web.Services.v4_0;
using V4Data = Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Tests
{
    #region Service hosted by the tests

    /// <summary>
    /// A SOAP contract with the connection operations of the v4.0 Import/Export service and a read of the session they fill
    /// </summary>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/Test/v4.0/")]
    public interface IV4SessionProbe
    {
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        bool Connection_Authenticate(string userName, string password);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        bool Connection_ConnectToProject(int projectId);

        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int Session_AuthorizedProject();
    }

    /// <summary>
    /// A service on the v4.0 base that checks a call as the v4.0 web methods check it
    /// </summary>
    public class V4SessionProbe : V4.ServiceBase, IV4SessionProbe
    {
        public bool Connection_Authenticate(string userName, string password)
        {
            // Hands the credentials to the base class's session authentication with null as the
            // third argument; the returned bool says whether they were accepted, as the
            // wrong-password call shows.
            return AuthenticateSession(userName, password, null);
        }

        public bool Connection_ConnectToProject(int projectId)
        {
            return ConnectSessionToProject(projectId);
        }

        public int Session_AuthorizedProject()
        {
            // Authentication is checked before project connection, so a fresh session reports
            // SessionNotAuthenticated rather than NotConnectedToProject even though neither holds.
            if (!IsAuthenticated)
            {
                // This fault is built from the fault-type enumeration while the next one uses a
                // ServiceErrorMessage value; the client sees both as the Type strings
                // SessionNotAuthenticated and NotConnectedToProject.
                throw CreateFault(V4Data.FaultExceptionTypeEnum.SessionNotAuthenticated, "The session is not authenticated");
            }
            if (!IsAuthorized)
            {
                throw CreateFault(V4.ServiceErrorMessage.NotConnectedToProject, "The session is not connected to a project");
            }
            return AuthorizedProject;
        }
    }

    #endregion

    /// <summary>
    /// Tests of the v4.0 Import/Export service's own parts: the session kept between calls, the faults it answers, the
    /// population of the v4.0 data objects and the update of entities from them
    /// </summary>
    [TestFixture]
    public class ServicesV4Tests
    {
        private const string ADMIN_LOGIN = "administrator";
        private const string ADMIN_PASSWORD = "PleaseChange";

        /// <summary>
        /// Id of the project inserted in the one-time setup and used by the later tests.
        /// </summary>
        private int projectId;
        private ServiceHostBase soapHost;
        /// <summary>
        /// Base address of the opened host, with the port picked by FreePort; every client channel
        /// connects to it.
        /// </summary>
        private Uri soapUri;

        /// <summary>
        /// Asks the OS for a free loopback port by binding a listener to port 0, reading the port
        /// it was given and releasing it for the service host.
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
            FreshThread.Run(() =>
            {
                // Eight hex digits of a new GUID make the project name differ on each run.
                string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
                this.projectId = new ProjectManager().Insert("V4 session " + suffix, null, "Made by a test", null, true, null, 1);

                this.soapUri = new Uri("http://127.0.0.1:" + FreePort() + "/Services/v4_0/ImportExport.svc");
                // The factory gets the probe's full type name and the single base address; the
                // host must be open before any client call.
                this.soapHost = new TestFlatWsdlServiceHostFactory().CreateServiceHost(typeof(V4SessionProbe).FullName, new Uri[] { this.soapUri });
                this.soapHost.Open();
            });
        }

        [OneTimeTearDown]
        public void CloseTheHost()
        {
            FreshThread.Run(() =>
            {
                // Null when setup failed before the host was created, so teardown does not throw
                // on top of the setup error.
                if (this.soapHost != null)
                {
                    this.soapHost.Close();
                }
            });
        }

        private IV4SessionProbe Client(out ChannelFactory<IV4SessionProbe> factory)
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            // Lets the channel keep cookies the service returns and send them back on later calls,
            // so any session cookie set by one call reaches the next on the same channel.
            binding.AllowCookies = true;
            // The factory is handed back so the caller can abort it, and its channel, once done.
            factory = new ChannelFactory<IV4SessionProbe>(binding, new EndpointAddress(this.soapUri));
            return factory.CreateChannel();
        }

        [Test]
        public void Connection_AuthenticatesAndConnectsOrAnswersTheFaultOfTheCode()
        {
            FreshThread.Run(() =>
            {
                ChannelFactory<IV4SessionProbe> factory;
                IV4SessionProbe client = Client(out factory);
                try
                {
                    //Before authenticating: the fault type the web methods name by enumeration
                    FaultException<ServiceFaultMessage> fault = Assert.Throws<FaultException<ServiceFaultMessage>>(() => client.Session_AuthorizedProject());
                    Assert.AreEqual("SessionNotAuthenticated", fault.Detail.Type);

                    Assert.IsFalse(client.Connection_Authenticate(ADMIN_LOGIN, "Wrong" + ADMIN_PASSWORD));
                    Assert.IsTrue(client.Connection_Authenticate(ADMIN_LOGIN, ADMIN_PASSWORD));

                    //Authenticated but not connected
                    fault = Assert.Throws<FaultException<ServiceFaultMessage>>(() => client.Session_AuthorizedProject());
                    Assert.AreEqual("NotConnectedToProject", fault.Detail.Type);

                    //An unknown project: not connected
                    Assert.IsFalse(client.Connection_ConnectToProject(-5));

                    Assert.IsTrue(client.Connection_ConnectToProject(this.projectId));
                    Assert.AreEqual(this.projectId, client.Session_AuthorizedProject());
                }
                finally
                {
                    // Abort rather than Close, so a channel left faulted by a failed assertion is
                    // torn down without another call to the service.
                    factory.Abort();
                }
            });
        }

        [Test]
        public void PopulationFunctions_FiltersAndSortAsTheManagersTakeThem()
        {
            FreshThread.Run(() =>
            {
                List<V4Data.RemoteFilter> remoteFilters = new List<V4Data.RemoteFilter>();
                remoteFilters.Add(new V4Data.RemoteFilter { PropertyName = "ReleaseId", IntValue = 7 });
                remoteFilters.Add(new V4Data.RemoteFilter { PropertyName = "Name", StringValue = "Build" });
                remoteFilters.Add(new V4Data.RemoteFilter { PropertyName = "CreationDate", DateRangeValue = new V4Data.DateRange { StartDate = new DateTime(2021, 3, 1), EndDate = new DateTime(2021, 3, 31) } });
                // A null entry in the list is skipped: four entries give three filters.
                remoteFilters.Add(null);

                Hashtable filters = V4Data.PopulationFunctions.PopulateFilters(remoteFilters);
                // Each filter is keyed by PropertyName and holds whichever typed value was set:
                // IntValue 7 as an int, StringValue as a string, and the DateRange as a
                // Common.DateRange with the same start and end.
                Assert.AreEqual(3, filters.Count);
                Assert.AreEqual(7, filters["ReleaseId"]);
                Assert.AreEqual("Build", filters["Name"]);
                Common.DateRange dateRange = (Common.DateRange)filters["CreationDate"];
                Assert.AreEqual(new DateTime(2021, 3, 1), dateRange.StartDate);
                Assert.AreEqual(new DateTime(2021, 3, 31), dateRange.EndDate);

                // A sort becomes the property name followed by ASC when ascending; a null sort
                // becomes an empty string.
                Assert.AreEqual("Name ASC", V4Data.PopulationFunctions.PopulateSort(new V4Data.RemoteSort { PropertyName = "Name", SortAscending = true }));
                Assert.AreEqual("", V4Data.PopulationFunctions.PopulateSort(null));
            });
        }

        [Test]
        public void PopulationFunctions_ProjectAndUserAsTheDataObjectsCarryThem()
        {
            FreshThread.Run(() =>
            {
                Project project = new ProjectManager().RetrieveById(this.projectId);
                V4Data.RemoteProject remoteProject = new V4Data.RemoteProject();
                V4Data.PopulationFunctions.PopulateProject(remoteProject, project);
                // The project inserted in setup maps through PopulateProject with its id, its name
                // and its active flag, which was passed as true on insert.
                Assert.AreEqual(this.projectId, remoteProject.ProjectId);
                Assert.AreEqual(project.Name, remoteProject.Name);
                Assert.IsTrue(remoteProject.Active);

                //The RSS token only for a system administrator
                User admin = new UserManager().GetUserById(1);
                // User 1 is expected to be the administrator account; PopulateUser is called with
                // false as its third argument and must leave RssToken null.
                V4Data.RemoteUser remoteUser = new V4Data.RemoteUser();
                V4Data.PopulationFunctions.PopulateUser(remoteUser, admin, false);
                Assert.AreEqual(ADMIN_LOGIN, remoteUser.UserName);
                Assert.IsTrue(remoteUser.Admin);
                Assert.IsNull(remoteUser.RssToken);
            });
        }

        [Test]
        public void UpdateFunctions_ParameterValuesComeFromTheTestSetTestCaseThenTheTestSetThenTheDefault()
        {
            FreshThread.Run(() =>
            {
                // Three parameters, each taking its value at a different level: browser has only
                // its default firefox, user gets tester from the test set, and language gets de
                // from the test set test case, so the run's values are firefox, tester and de.
                List<TestCaseParameter> testCaseParameters = new List<TestCaseParameter>
                {
                    new TestCaseParameter { TestCaseParameterId = 1, Name = "browser", DefaultValue = "firefox" },
                    new TestCaseParameter { TestCaseParameterId = 2, Name = "user", DefaultValue = "guest" },
                    new TestCaseParameter { TestCaseParameterId = 3, Name = "language", DefaultValue = "en" }
                };
                // Each override shares both TestCaseParameterId and Name with the test case
                // parameter it replaces, so the result holds whichever of the two the lookup
                // matches on.
                List<TestSetParameter> testSetParameters = new List<TestSetParameter> { new TestSetParameter { TestCaseParameterId = 2, Name = "user", Value = "tester" } };
                List<TestSetTestCaseParameter> testSetTestCaseParameters = new List<TestSetTestCaseParameter> { new TestSetTestCaseParameter { TestCaseParameterId = 3, Name = "language", Value = "de" } };

                V4Data.RemoteAutomatedTestRun remoteTestRun = new V4Data.RemoteAutomatedTestRun();
                V4Data.UpdateFunctions.AddParameterValues(remoteTestRun, testCaseParameters, testSetParameters, testSetTestCaseParameters);
                Assert.AreEqual(3, remoteTestRun.Parameters.Count);
                Assert.AreEqual("firefox", remoteTestRun.Parameters.Find(p => p.Name == "browser").Value);
                Assert.AreEqual("tester", remoteTestRun.Parameters.Find(p => p.Name == "user").Value);
                Assert.AreEqual("de", remoteTestRun.Parameters.Find(p => p.Name == "language").Value);
            });
        }

        [Test]
        public void UpdateFunctions_PendingRunTakesTheManualRunsWithTheirSteps()
        {
            FreshThread.Run(() =>
            {
                V4Data.RemoteManualTestRun remoteTestRun = new V4Data.RemoteManualTestRun();
                remoteTestRun.Name = "Login works";
                remoteTestRun.TestCaseId = 11;
                remoteTestRun.TesterId = 1;
                remoteTestRun.ExecutionStatusId = 2;
                remoteTestRun.StartDate = new DateTime(2022, 5, 4, 10, 0, 0);
                remoteTestRun.TestRunSteps = new List<V4Data.RemoteTestRunStep>
                {
                    new V4Data.RemoteTestRunStep { TestStepId = 21, Position = 1, Description = "Open the page", ExecutionStatusId = 2, ActualResult = "Opened" }
                };

                TestRunsPending testRunsPending = new TestRunsPending();
                // Builds the pending header from the list: the project id and tester id come from
                // the arguments, and the name matches that of the single run in the list.
                V4Data.UpdateFunctions.UpdatePendingTestRun(testRunsPending, new List<V4Data.RemoteManualTestRun> { remoteTestRun }, this.projectId, 1);
                Assert.AreEqual(this.projectId, testRunsPending.ProjectId);
                Assert.AreEqual(1, testRunsPending.TesterId);
                Assert.AreEqual("Login works", testRunsPending.Name);

                // Runs after UpdatePendingTestRun and adds one TestRun to the pending set,
                // carrying the same project id as the set and copying the test case id and each
                // step's id and actual result.
                V4Data.UpdateFunctions.UpdateManualTestRunData(testRunsPending, remoteTestRun);
                Assert.AreEqual(1, testRunsPending.TestRuns.Count);
                TestRun testRun = testRunsPending.TestRuns[0];
                Assert.AreEqual(11, testRun.TestCaseId);
                Assert.AreEqual(this.projectId, testRun.ProjectId);
                Assert.AreEqual(1, testRun.TestRunSteps.Count);
                Assert.AreEqual("Opened", testRun.TestRunSteps[0].ActualResult);
                Assert.AreEqual(21, testRun.TestRunSteps[0].TestStepId);
            });
        }
    }
}
