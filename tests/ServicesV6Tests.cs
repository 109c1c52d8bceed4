/*
 * Hosts a REST probe and a SOAP probe in-process, each on its own free loopback port, built by the
 * host factories the real services use, to test what the v6.0 service bases provide. A one-time
 * setup makes two projects, gives the administrator an API key and makes an observer of the first
 * project only. The tests then send requests with different credentials and bodies, through raw
 * HTTP for REST and a WCF client for SOAP, and assert status codes, fault types and response text.
 * Both hosts and the data made in setup are shared by every test. The remaining tests call the
 * v6.0 population, update and REST conversion functions directly, without the hosts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Text;
using System.Web.Security;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.Wsdl;
using V6 = Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    #region Services hosted by the tests

    /// <summary>An item sent to and returned by the REST test service</summary>
    [DataContract(Namespace = "http://www.branonor.com/ElsaLix/Services/Test/")]
    public class RestProbeItem
    {
        [DataMember]
        public int? ItemId { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>A REST contract made as the v6.0 IRestService makes its operations (wrapped requests, default addresses)</summary>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/Test/")]
    public interface IRestProbe
    {
        /// <summary>
        /// Wrapped request: the body holds one part per parameter, named as the parameters, in JSON
        /// or XML; a part left out arrives as null.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        RestProbeItem Item_Create(string project_id, RestProbeItem remoteItem, List<int> ids);

        /// <summary>
        /// The default body style is bare, so the whole body is the one item, and an empty body
        /// binds null.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        RestProbeItem Item_Echo(RestProbeItem remoteItem);

        /// <summary>
        /// Both ids arrive as strings in the wrapped body and are converted inside the method.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        void Item_Delete(string project_id, string item_id);
    }

    /// <summary>A REST service on RestServiceBase, checked as the v6.0 operations check a call</summary>
    public class RestProbe : RestServiceBase, IRestProbe
    {
        public RestProbeItem Item_Create(string project_id, RestProbeItem remoteItem, List<int> ids)
        {
            // Missing or wrong credentials answer a plain 401 before any part of the body is used.
            if (!IsAuthenticated)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A missing or unparsable project_id becomes a 400 whose text names project_id, as the
            // empty-body test asserts.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The role check for creating requirements: the observer fails it in its own project
            // and, as a non-member, in the other one.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
            {
                // Through the REST base this fault reaches the client as 401, with
                // AuthorizationViolation in the body.
                throw CreateFault("AuthorizationViolation", "Not authorized to create requirements");
            }
            RestProbeItem item = new RestProbeItem();
            // The caller's user id is echoed so the tests can see who was authenticated: 1 for the
            // administrator.
            item.ItemId = AuthenticatedUserId;
            // The name records what arrived; for project 15, item First and ids [3,4] it is
            // 15:First:3,4, and a part that is absent prints null.
            item.Name = projectId + ":" + (remoteItem == null ? "null" : remoteItem.Name) + ":" + (ids == null ? "null" : String.Join(",", ids));
            return item;
        }

        public RestProbeItem Item_Echo(RestProbeItem remoteItem)
        {
            if (!IsAuthenticated)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // A null item from an empty body is answered with a new item named empty.
            return remoteItem ?? new RestProbeItem { Name = "empty" };
        }

        public void Item_Delete(string project_id, string item_id)
        {
            if (!IsAuthenticated)
            {
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // The id is converted first, so a bad item_id gives 400 before the not-found path is
            // reached.
            int itemId = RestUtils.ConvertToInt32(item_id, "item_id");
            // ConvertExceptions turns the business exception into the HTTP answer; for this one
            // the tests expect 404.
            throw ConvertExceptions(new ArtifactNotExistsException("Item " + itemId + " does not exist"));
        }
    }

    /// <summary>A SOAP contract with credentials and faults as the v6.0 ISoapService has them</summary>
    [ServiceContract(Namespace = "http://www.branonor.com/ElsaLix/Services/Test/")]
    public interface ISoapProbe
    {
        [OperationContract]
        [FaultContract(typeof(ServiceFaultMessage))]
        int Project_Connect(string userName, string password, string apiKey, int projectId);

        [OperationContract]
        [FaultContract(typeof(ValidationFaultMessage))]
        void Item_Validate(string name);
    }

    /// <summary>A SOAP service on SoapServiceBase</summary>
    public class SoapProbe : SoapServiceBase, ISoapProbe
    {
        public int Project_Connect(string userName, string password, string apiKey, int projectId)
        {
            User user;
            // Either the password or the API key is given, the other null in the tests; false
            // means the login was not authenticated.
            if (!Authenticate(userName, password, apiKey, "Test Plug-In", out user))
            {
                throw CreateFault("SessionNotAuthenticated", "The session is not authenticated");
            }
            // The checks run in the order authentication, membership, permission, each with its
            // own fault type, so a non-member never reaches the permission check.
            if (!IsProjectMember(user.UserId, projectId))
            {
                throw CreateFault("NotConnectedToProject", "Not a member of project " + projectId);
            }
            if (!HasPermission(user.UserId, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                throw CreateFault("AuthorizationViolation", "Not authorized to view requirements");
            }
            // Returned so the tests can compare it with the user's own id.
            return user.UserId;
        }

        public void Item_Validate(string name)
        {
            // The dictionary key becomes the field name of the fault's message, and its text
            // appears in the summary, as the SOAP test asserts.
            Dictionary<string, string> messages = new Dictionary<string, string>();
            messages.Add("Name", "The name '" + name + "' is not valid");
            // Every call ends here, so the operation always answers with a validation fault.
            throw CreateValidationException(messages);
        }
    }

    /// <summary>The factory of the SOAP host, as the .svc files name it</summary>
    internal class TestFlatWsdlServiceHostFactory : FlatWsdlServiceHostFactory
    {
    }

    #endregion

    /// <summary>
    /// Tests the hosting and the base classes that the v6.0 (and v4.0/v5.0) services stand on: the hosts the .svc
    /// factories make (opened in-process on a free loopback port), the authentication of REST calls (login and API key
    /// or Basic) and SOAP calls (login and password or API key), the project role checks, the faults, and the reading
    /// of wrapped REST requests (JSON and XML parts, empty bodies)
    /// </summary>
    [TestFixture]
    public class ServicesV6Tests
    {
        private const string ADMIN_LOGIN = "administrator";
        private const string ADMIN_PASSWORD = "PleaseChange";

        /// <summary>
        /// A fresh upper-cased GUID each run, set on the administrator in setup.
        /// </summary>
        private string apiKey;
        private string observerLogin;
        private string observerApiKey;
        private int projectId;
        private int otherProjectId;
        /// <summary>
        /// Both hosts are opened once in setup and shared by every test.
        /// </summary>
        private ServiceHostBase restHost;
        private ServiceHostBase soapHost;
        private Uri restUri;
        private Uri soapUri;

        /// <summary>
        /// Binding port 0 lets the operating system pick an unused loopback port; the listener
        /// stops at once so that a host can take the port.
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
        public void HostTheServices()
        {
            //Two projects (the administrator is a member of every project), and an observer of the first one only
            ProjectManager projectManager = new ProjectManager();
            // Eight hex characters of a new GUID keep the names and the observer login of one run
            // apart from earlier runs.
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            this.projectId = projectManager.Insert("Services " + suffix, null, "Made by a test", null, true, null, 1);
            this.otherProjectId = projectManager.Insert("Services other " + suffix, null, "Made by a test", null, true, null, 1);

            //The administrator's API key
            this.apiKey = Guid.NewGuid().ToString().ToUpperInvariant();
            UserManager userManager = new UserManager();
            User admin = userManager.GetUserById(1);
            // Tracking starts before the key is assigned; Update then writes the changed user.
            admin.StartTracking();
            admin.RssToken = this.apiKey;
            userManager.Update(admin);

            this.observerLogin = "observer" + suffix;
            this.observerApiKey = Guid.NewGuid().ToString().ToUpperInvariant();
            MembershipCreateStatus status;
            // The observer's API key is given at creation, and the status check stops setup if the
            // user was not made.
            MembershipUser observer = ((SpiraMembershipProvider)Membership.Provider).CreateUser(this.observerLogin, "Observer123", this.observerLogin + "@example.com", null, null, true, null, this.observerApiKey, out status);
            Assert.AreEqual(MembershipCreateStatus.Success, status);
            projectManager.InsertUserMembership((int)observer.ProviderUserKey, this.projectId, (int)Project.ProjectRoleEnum.Observer);

            // Each host asks for its own free port.
            int port = FreePort();
            this.restUri = new Uri("http://127.0.0.1:" + port + "/Services/v6_0/RestProbe.svc");
            // RestServiceHostFactory builds the REST host from the probe's full type name, as it
            // does for the real REST service.
            this.restHost = new RestServiceHostFactory().CreateServiceHost(typeof(RestProbe).FullName, new Uri[] { this.restUri });
            this.restHost.Open();

            port = FreePort();
            this.soapUri = new Uri("http://127.0.0.1:" + port + "/Services/v6_0/SoapProbe.svc");
            this.soapHost = new TestFlatWsdlServiceHostFactory().CreateServiceHost(typeof(SoapProbe).FullName, new Uri[] { this.soapUri });
            this.soapHost.Open();
        }

        [OneTimeTearDown]
        public void CloseTheHosts()
        {
            // The null checks cover a setup that failed before a host was made.
            if (this.restHost != null)
            {
                this.restHost.Close();
            }
            if (this.soapHost != null)
            {
                this.soapHost.Close();
            }
        }

        /// <summary>Makes a REST call and returns the HTTP status and the body</summary>
        private HttpStatusCode Post(string operation, string query, string contentType, string body, out string response, string authorization = null, string accept = null)
        {
            // The operation name is the last path segment; the query carries any credentials, and
            // with none in the query or a header the call is anonymous.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.restUri + "/" + operation + query);
            request.Method = "POST";
            if (contentType != null)
            {
                request.ContentType = contentType;
            }
            if (accept != null)
            {
                request.Accept = accept;
            }
            // A Basic header is the other way to give credentials, in place of the query.
            if (authorization != null)
            {
                request.Headers["Authorization"] = authorization;
            }
            // A null body is sent as zero bytes, and ContentLength is set before the stream is
            // written.
            byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
            request.ContentLength = bytes.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            HttpWebResponse httpResponse;
            try
            {
                httpResponse = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception)
            {
                // GetResponse throws for an error status, but the response still comes with the
                // exception; only a failure with no HTTP answer at all fails the test here.
                httpResponse = (HttpWebResponse)exception.Response;
                Assert.IsNotNull(httpResponse, exception.Message);
            }
            using (httpResponse)
            using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
            {
                // The body is read for every status, so callers can assert on fault text as well
                // as on results.
                response = reader.ReadToEnd();
                return httpResponse.StatusCode;
            }
        }

        private string AdminQuery
        {
            // The administrator's login and API key as query parameters.
            get { return "?username=" + ADMIN_LOGIN + "&api-key=" + this.apiKey; }
        }

        [Test]
        public void Rest_ReadsTheJsonPartsOfAWrappedRequestAndAnswersInJson()
        {
            string response;
            // The parts are named as the parameters, and project_id is sent as a string because
            // the operation takes one.
            HttpStatusCode status = Post("Item_Create", AdminQuery, "application/json",
                "{\"project_id\":\"" + this.projectId + "\",\"remoteItem\":{\"Name\":\"First\"},\"ids\":[3,4]}", out response);
            Assert.AreEqual(HttpStatusCode.OK, status, response);
            // ItemId is the authenticated user's id, 1 for the administrator.
            StringAssert.Contains("\"ItemId\":1", response);
            StringAssert.Contains("\"Name\":\"" + this.projectId + ":First:3,4\"", response);
        }

        [Test]
        public void Rest_ReadsTheXmlPartsOfAWrappedRequest()
        {
            string response;
            // The XML wrapper is named after the operation, in the contract's namespace; ids is
            // left out, so the name ends in :null.
            HttpStatusCode status = Post("Item_Create", AdminQuery, "application/xml",
                "<Item_Create xmlns=\"http://www.branonor.com/ElsaLix/Services/Test/\"><project_id>" + this.projectId + "</project_id>" +
                "<remoteItem><Name>Second</Name></remoteItem></Item_Create>", out response);
            Assert.AreEqual(HttpStatusCode.OK, status, response);
            StringAssert.Contains(this.projectId + ":Second:null", response);
        }

        [Test]
        public void Rest_ReadsAnEmptyBodyAsNoPartsAndStaysUp()
        {
            string response;
            // An empty body to the bare operation reaches the method as null.
            Assert.AreEqual(HttpStatusCode.OK, Post("Item_Echo", AdminQuery, "application/json", "", out response), response);
            StringAssert.Contains("empty", response);

            //Without a project id the conversion fails with 400, and the host still answers afterwards
            Assert.AreEqual(HttpStatusCode.BadRequest, Post("Item_Create", AdminQuery, "application/json", "", out response), response);
            // The 400's text names the parameter that could not be converted.
            StringAssert.Contains("project_id", response);
            Assert.AreEqual(HttpStatusCode.OK, Post("Item_Echo", AdminQuery, "application/json", "{\"Name\":\"Bare\"}", out response), response);
            StringAssert.Contains("Bare", response);

            //A body that does not fit the parameter: 400, and the host still answers afterwards
            Assert.AreEqual(HttpStatusCode.BadRequest, Post("Item_Create", AdminQuery, "application/json", "{\"project_id\":{\"a\":1}}", out response), response);
            Assert.AreEqual(HttpStatusCode.OK, Post("Item_Echo", AdminQuery, "application/json", "{\"Name\":\"Again\"}", out response), response);
        }

        [Test]
        public void Rest_AuthenticatesByApiKeyOrBasicAndRefusesAWrongKey()
        {
            string response;
            string body = "{\"project_id\":\"" + this.projectId + "\"}";

            //Basic with the password, Basic with the API key
            string basicPassword = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(ADMIN_LOGIN + ":" + ADMIN_PASSWORD));
            // Basic with login and password, and no credentials in the query.
            Assert.AreEqual(HttpStatusCode.OK, Post("Item_Create", "", "application/json", body, out response, basicPassword), response);
            // Basic also takes the login with the API key in place of the password.
            string basicKey = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(this.observerLogin + ":" + this.observerApiKey));
            // Echo is called because it needs only authentication, and the observer may not
            // create.
            Assert.AreEqual(HttpStatusCode.OK, Post("Item_Echo", "", "application/json", "{\"Name\":\"x\"}", out response, basicKey), response);

            //A wrong key or no credentials: 401
            Assert.AreEqual(HttpStatusCode.Unauthorized, Post("Item_Create", "?username=" + ADMIN_LOGIN + "&api-key=" + Guid.NewGuid(), "application/json", body, out response));
            // With no credentials in the query or a header, the method refuses the call at its
            // first check.
            Assert.AreEqual(HttpStatusCode.Unauthorized, Post("Item_Create", "", "application/json", body, out response));
        }

        [Test]
        public void Rest_ChecksTheProjectRoleAndAnswersTheFaultOfTheCode()
        {
            string response;

            //The observer may not create requirements: the fault of CreateFault, as 401 with its type
            Assert.AreEqual(HttpStatusCode.Unauthorized, Post("Item_Create", "?username=" + this.observerLogin + "&api-key=" + this.observerApiKey, "application/json",
                "{\"project_id\":\"" + this.projectId + "\"}", out response, null, "application/json"), response);
            // The body names the fault type given to CreateFault.
            StringAssert.Contains("AuthorizationViolation", response);

            //The observer is no member of the other project
            Assert.AreEqual(HttpStatusCode.Unauthorized, Post("Item_Create", "?username=" + this.observerLogin + "&api-key=" + this.observerApiKey, "application/json",
                "{\"project_id\":\"" + this.otherProjectId + "\"}", out response, null, "application/json"), response);

            //An unknown id: the business exception becomes 404
            Assert.AreEqual(HttpStatusCode.NotFound, Post("Item_Delete", AdminQuery, "application/json",
                "{\"project_id\":\"" + this.projectId + "\",\"item_id\":\"999999\"}", out response, null, "application/json"), response);
            // The probe throws ArtifactNotExistsException, and the answer's body names
            // ArtifactNotFoundException.
            StringAssert.Contains("ArtifactNotFoundException", response);
        }

        private ISoapProbe SoapClient(out ChannelFactory<ISoapProbe> factory)
        {
            // Cookies are left off: each Project_Connect call brings its own credentials.
            BasicHttpBinding binding = new BasicHttpBinding();
            factory = new ChannelFactory<ISoapProbe>(binding, new EndpointAddress(this.soapUri));
            return factory.CreateChannel();
        }

        [Test]
        public void Soap_ServesOneFlatWsdl()
        {
            // The ?wsdl query asks the host for its metadata document.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.soapUri + "?wsdl");
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                string wsdl = reader.ReadToEnd();
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
                StringAssert.Contains("definitions", wsdl);
                StringAssert.Contains("Project_Connect", wsdl);
                //One document (what the documentation pages read): the service and the operations, no import
                StringAssert.Contains("<wsdl:service", wsdl);
                // A flat WSDL puts everything in the one document, so no import element may
                // appear.
                StringAssert.DoesNotContain("wsdl:import", wsdl);
            }
        }

        [Test]
        public void Soap_AuthenticatesConnectsAndAnswersFaults()
        {
            ChannelFactory<ISoapProbe> factory;
            ISoapProbe client = SoapClient(out factory);
            try
            {
                //Password or API key
                Assert.AreEqual(1, client.Project_Connect(ADMIN_LOGIN, ADMIN_PASSWORD, null, this.projectId));
                // The same user id comes back whether the password or the API key authenticates.
                Assert.AreEqual(1, client.Project_Connect(ADMIN_LOGIN, null, this.apiKey, this.projectId));

                //A wrong password (of the observer, so that the administrator is not locked out)
                FaultException<ServiceFaultMessage> fault = Assert.Throws<FaultException<ServiceFaultMessage>>(() => client.Project_Connect(this.observerLogin, "Wrong123", null, this.projectId));
                // The login fails, so the first of the probe's checks faults.
                Assert.AreEqual("SessionNotAuthenticated", fault.Detail.Type);

                //Not a member of the project
                Assert.AreEqual((int)Membership.GetUser(this.observerLogin).ProviderUserKey, client.Project_Connect(this.observerLogin, null, this.observerApiKey, this.projectId));
                // The observer passed all three checks in its own project; in the other project it
                // fails the membership check.
                fault = Assert.Throws<FaultException<ServiceFaultMessage>>(() => client.Project_Connect(this.observerLogin, null, this.observerApiKey, this.otherProjectId));
                Assert.AreEqual("NotConnectedToProject", fault.Detail.Type);

                //Validation faults carry the message of each field
                FaultException<ValidationFaultMessage> validation = Assert.Throws<FaultException<ValidationFaultMessage>>(() => client.Item_Validate("bad"));
                // The only message carries the dictionary key as its field name.
                Assert.AreEqual("Name", validation.Detail.Messages[0].FieldName);
                // The summary carries the message text, including the name given.
                StringAssert.Contains("'bad'", validation.Detail.Summary);
            }
            finally
            {
                // Abort releases the factory without the closing handshake and does not throw on a
                // faulted channel.
                factory.Abort();
            }
        }

        [Test]
        public void PopulationAndUpdateFunctions_ConvertBetweenEntitiesAndV6DataObjects()
        {
            //Entity to data object: the members of the same name, nullable and plain
            TestCase testCase = new TestCase();
            testCase.TestCaseId = 12;
            testCase.ProjectId = 3;
            testCase.Name = "Login works";
            testCase.OwnerId = null;
            testCase.ExecutionStatusId = 2;
            V6.RemoteTestCase remoteTestCase = new V6.RemoteTestCase();
            // Members of the same name are copied, OwnerId null stays null, and ArtifactTypeId is
            // filled with the test case type.
            V6.PopulationFunctions.PopulateTestCase(remoteTestCase, testCase);
            Assert.AreEqual(12, remoteTestCase.TestCaseId);
            Assert.AreEqual(3, remoteTestCase.ProjectId);
            Assert.AreEqual("Login works", remoteTestCase.Name);
            Assert.IsNull(remoteTestCase.OwnerId);
            Assert.AreEqual(2, remoteTestCase.ExecutionStatusId);
            Assert.AreEqual((int)Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.ArtifactTypeId);

            //Data object to entity: the project does not change, an owner is set
            remoteTestCase.ProjectId = 99;
            remoteTestCase.OwnerId = 5;
            remoteTestCase.Name = "Login still works";
            // ProjectId 99 is not taken: the entity keeps 3, while the owner and the name are
            // updated.
            V6.UpdateFunctions.UpdateTestCaseData(testCase, remoteTestCase);
            Assert.AreEqual(3, testCase.ProjectId);
            Assert.AreEqual(5, testCase.OwnerId);
            Assert.AreEqual("Login still works", testCase.Name);

            //Filters: integer, text, several ids and a date range
            V6.MultiValueFilter ids = new V6.MultiValueFilter(new Branonor.ElsaLix.Common.MultiValueFilter());
            ids.Internal.Values.Add(4);
            ids.Internal.Values.Add(7);
            List<V6.RemoteFilter> remoteFilters = new List<V6.RemoteFilter>
            {
                new V6.RemoteFilter { PropertyName = "OwnerId", IntValue = 5 },
                new V6.RemoteFilter { PropertyName = "Name", StringValue = "Login" },
                new V6.RemoteFilter { PropertyName = "TestCaseStatusId", MultiValue = ids },
                new V6.RemoteFilter { PropertyName = "CreationDate", DateRangeValue = new V6.DateRange { StartDate = new DateTime(2020, 1, 1) } }
            };
            // Keyed by PropertyName, each value typed by the member that was set: int, string, the
            // common multi-value filter and the common DateRange.
            System.Collections.Hashtable filters = V6.PopulationFunctions.PopulateFilters(remoteFilters);
            Assert.AreEqual(5, filters["OwnerId"]);
            Assert.AreEqual("Login", filters["Name"]);
            // The common filter's text joins its ids with commas.
            Assert.AreEqual("4,7", filters["TestCaseStatusId"].ToString());
            Assert.AreEqual(new DateTime(2020, 1, 1), ((Branonor.ElsaLix.Common.DateRange)filters["CreationDate"]).StartDate);
            // A null list gives an empty table rather than an exception.
            Assert.AreEqual(0, V6.PopulationFunctions.PopulateFilters(null).Count);
        }

        [Test]
        public void RestUtils_ConvertsParametersOrAnswersBadRequest()
        {
            // Leading space is accepted.
            Assert.AreEqual(12, RestUtils.ConvertToInt32(" 12", "id"));
            // Empty text means no value: null, not 0.
            Assert.IsNull(RestUtils.ConvertToInt32Nullable("", "id"));
            Assert.IsTrue(RestUtils.ConvertToBoolean("true", "active_only"));
            // A time with no offset is read as UTC.
            Assert.AreEqual(new DateTime(2020, 1, 31, 13, 45, 0, DateTimeKind.Utc), RestUtils.ConvertToDateTime("2020-01-31T13:45:00", "creation_date"));
            // A comma-separated list becomes a multi-value filter whose text is the same list.
            Assert.AreEqual("1,4,5", RestUtils.ConvertToMultiValueFilter("1,4,5", "ids").ToString());
            // Unparsable text gives WebFaultException<string> with status 400 and a detail that
            // names the parameter.
            WebFaultException<string> fault = Assert.Throws<WebFaultException<string>>(() => RestUtils.ConvertToInt32("x", "project_id"));
            Assert.AreEqual(HttpStatusCode.BadRequest, fault.StatusCode);
            StringAssert.Contains("project_id", fault.Detail);
        }
    }
}
