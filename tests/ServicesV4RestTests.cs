/*
 * Runs the v4.0 REST service over real HTTP against a host opened in the same process. Setup finds
 * the service class and its contract by name, makes a project on a thread of its own, and opens a
 * host on a free loopback port; teardown closes that host. Call sends one request with Basic
 * authentication and an optional JSON body and returns the status even for errors, while Ok also
 * requires 200. Body builds the wrapped JSON most operations take, starting with the fixture's
 * project id, and Json and FromJson convert data objects with DataContractJsonSerializer. Several
 * tests set up data through the business managers and check it through the service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Rest;
using NUnit.Framework;
using D4 = Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// One test per operation group of the v4.0 REST service (its own class, hosted in-process as its .svc hosts
    /// it): a client authenticating each call creates, reads, updates and deletes through the operations of the
    /// group; no or wrong credentials give 401 and an unknown id the fault the code throws
    /// </summary>
    /// <remarks>Ignored when the service's class is not in the build (it then lacks its contract)</remarks>
    [TestFixture]
    public class ServicesV4RestTests
    {
        /// <summary>
        /// Sent in the Basic header of every call unless a test passes others; a prefix on the
        /// password gives the failed login.
        /// </summary>
        private const string ADMIN_LOGIN = "administrator";
        private const string ADMIN_PASSWORD = "PleaseChange";

        private int projectId;
        private ServiceHostBase restHost;
        private Uri restUri;

        [OneTimeSetUp]
        public void HostTheService()
        {
            FreshThread.Run(() =>
            {
                // The class and its contract are both looked up by name in the assembly that holds
                // the data objects. A missing one, or a class that does not implement the
                // contract, makes the fixture ignored.
                Type serviceType = typeof(D4.RemoteProject).Assembly.GetType("Branonor.ElsaLix.Web.Services.v4_0.RestService");
                Type contractType = typeof(D4.RemoteProject).Assembly.GetType("Branonor.ElsaLix.Web.Services.v4_0.IRestService");
                if (serviceType == null || contractType == null || !contractType.IsAssignableFrom(serviceType))
                {
                    Assert.Ignore("The v4.0 RestService class is not yet in the build");
                }

                //The project is made on a thread of its own: a thread that opened a service host keeps a finished ambient transaction
                Thread thread = new Thread(() => this.projectId = new ProjectManager().Insert("V4 REST " + Guid.NewGuid().ToString("N").Substring(0, 8), null, "Made by a test", null, true, null, 1));
                // Join waits for the insert, so projectId is set before the host opens and before
                // any test reads it.
                thread.Start();
                thread.Join();

                // Port 0 makes the OS assign a free loopback port. The listener is stopped at once
                // so the host can bind it.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                this.restUri = new Uri("http://127.0.0.1:" + port + "/Services/v4_0/RestService.svc");
                // The host is built from the class's full name and the base address, as its .svc
                // would name it.
                this.restHost = new RestServiceHostFactory().CreateServiceHost(serviceType.FullName, new Uri[] { this.restUri });
                this.restHost.Open();
            });
        }

        [OneTimeTearDown]
        public void CloseTheHost()
        {
            FreshThread.Run(() =>
            {
                // Stays null when setup ignored the fixture or failed before the host was built.
                if (this.restHost != null)
                {
                    this.restHost.Close();
                }
            });
        }

        /// <summary>Calls an operation with a JSON body (none for GET), with the administrator's login (or the given one)</summary>
        private HttpStatusCode Call(string operation, string body, out string response, string login = ADMIN_LOGIN, string password = ADMIN_PASSWORD, string method = "POST")
        {
            // The operation goes after a slash on the .svc address, for example
            // RestService.svc/projects/12.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.restUri + "/" + operation);
            request.Method = method;
            request.Accept = "application/json";
            // A null login sends no Authorization header, which ConnectAndProjects uses for the
            // unauthenticated case.
            if (login != null)
            {
                // Basic scheme: the login and password joined by a colon, encoded as UTF-8, then
                // Base64.
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
            }
            // Only non-GET requests carry a body. A null body goes out as zero bytes with
            // ContentLength 0.
            if (method != "GET")
            {
                request.ContentType = "application/json";
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                // ContentLength is set before GetRequestStream opens the stream it describes.
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            HttpWebResponse httpResponse;
            try
            {
                // GetResponse throws WebException for error statuses such as 401 or 400.
                httpResponse = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception)
            {
                // The exception's Response still holds the answer, so its status and body are
                // returned instead. A null Response means no HTTP answer came, which fails the
                // test with the exception's message.
                httpResponse = (HttpWebResponse)exception.Response;
                Assert.IsNotNull(httpResponse, exception.Message);
            }
            // Disposing the response and its reader frees the connection for the next call.
            using (httpResponse)
            using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
            {
                response = reader.ReadToEnd();
                return httpResponse.StatusCode;
            }
        }

        /// <summary>Calls an operation that must succeed, returning its JSON answer</summary>
        private string Ok(string operation, string body)
        {
            string response;
            // A failure reports the operation's name and the body the service answered with.
            Assert.AreEqual(HttpStatusCode.OK, Call(operation, body, out response), operation + ": " + response);
            return response;
        }

        /// <summary>
        /// Serialises a data object to the JSON text placed in a Body part, as UTF-8 like the
        /// requests Call sends.
        /// </summary>
        private static string Json<T>(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Reads an answer into a data object. A body that is not the expected JSON makes
        /// ReadObject throw, failing the test.
        /// </summary>
        private static T FromJson<T>(string json)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }

        /// <summary>The body of a wrapped request: the project id and other string parts, then an object part</summary>
        private string Body(string objectName, string objectJson, params string[] parts)
        {
            // Every part is a JSON string, so ids are quoted too: in project 3, Body(null, null,
            // "incident_id", "5") gives {"project_id":"3","incident_id":"5"}.
            StringBuilder body = new StringBuilder("{\"project_id\":\"" + this.projectId + "\"");
            // Parts come as name and value pairs. The i + 1 bound drops a last name that has no
            // value.
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                // Values are written without escaping, so each must be plain text with no quotes
                // or backslashes.
                body.Append(",\"" + parts[i] + "\":\"" + parts[i + 1] + "\"");
            }
            if (objectName != null)
            {
                // The object part is appended as it is, already serialised, after the string
                // parts.
                body.Append(",\"" + objectName + "\":" + objectJson);
            }
            return body.Append("}").ToString();
        }

        [Test]
        public void ConnectAndProjects()
        {
            FreshThread.Run(() =>
            {
                //The v4.0 contract reads a project at GET projects/{project_id}
                string response;
                // No header, a wrong password and the right one go to the same GET; only the last
                // may give 200.
                Assert.AreEqual(HttpStatusCode.Unauthorized, Call("projects/" + this.projectId, null, out response, null, null, "GET"));
                Assert.AreEqual(HttpStatusCode.Unauthorized, Call("projects/" + this.projectId, null, out response, ADMIN_LOGIN, "Wrong" + ADMIN_PASSWORD, "GET"));
                Assert.AreEqual(HttpStatusCode.OK, Call("projects/" + this.projectId, null, out response, ADMIN_LOGIN, ADMIN_PASSWORD, "GET"), response);
                // The answer must be the fixture's own project.
                Assert.AreEqual(this.projectId, FromJson<D4.RemoteProject>(response).ProjectId);
            });
        }

        [Test]
        public void Requirements()
        {
            FreshThread.Run(() =>
            {
                //The v4.0 REST contract creates no requirements: an unknown one gives the fault the code throws
                string response;
                // The requirement id is -1; any status other than 200 passes.
                Assert.AreNotEqual(HttpStatusCode.OK, Call("Requirement_RetrieveById", Body(null, null, "requirement_id", "-1"), out response));
            });
        }

        [Test]
        public void Releases_TestMappingReadsTheIdsOfAJsonBody()
        {
            FreshThread.Run(() =>
            {
                // The release and test cases are inserted through the managers, since only the
                // mapping goes through the service.
                int releaseId = new ReleaseManager().Insert(1, this.projectId, 1, "Mapped", null, "1." + Guid.NewGuid().ToString("N").Substring(0, 4), null,
                    DataModel.Release.ReleaseStatusEnum.Planned, DataModel.Release.ReleaseTypeEnum.MajorRelease, DateTime.UtcNow.Date, DateTime.UtcNow.Date.AddDays(10), 1, 0, null);
                TestCaseManager testCaseManager = new TestCaseManager();
                int first = testCaseManager.Insert(1, this.projectId, 1, null, "Mapped one", null, null, DataModel.TestCase.TestCaseStatusEnum.Draft, null, null, null, null, null);
                int second = testCaseManager.Insert(1, this.projectId, 1, null, "Mapped two", null, null, DataModel.TestCase.TestCaseStatusEnum.Draft, null, null, null, null, null);
                // Built by hand rather than with Body, because testCaseIds must be a JSON array of
                // numbers: with ids 41 and 42 it ends "testCaseIds":[41,42]}.
                Ok("Release_AddTestMapping", "{\"project_id\":\"" + this.projectId + "\",\"release_id\":\"" + releaseId + "\",\"testCaseIds\":[" + first + "," + second + "]}");
                string mappings = Ok("Release_RetrieveTestMapping", Body(null, null, "release_id", releaseId.ToString()));
                // The closing brace after each id keeps 4 from matching inside 41. This takes
                // TestCaseId to be the last member of each mapping object.
                StringAssert.Contains("\"TestCaseId\":" + first + "}", mappings);
                StringAssert.Contains("\"TestCaseId\":" + second + "}", mappings);

                //Ids that cannot be read: the client is told so
                string response;
                // Body quotes every value, so testCaseIds arrives as the string "some", which must
                // give 400.
                Assert.AreEqual(HttpStatusCode.BadRequest, Call("Release_AddTestMapping", Body(null, null, "release_id", releaseId.ToString(), "testCaseIds", "some"), out response), response);
            });
        }

        [Test]
        public void CustomPropertiesAsTheProjectOwner()
        {
            FreshThread.Run(() =>
            {
                //The project owner may change the lists and definitions of the project's template
                D4.RemoteCustomList list = FromJson<D4.RemoteCustomList>(Ok("CustomProperty_AddCustomList", Body("remoteCustomList", Json(new D4.RemoteCustomList { Name = "Sizes", Active = true }))));
                // The list id is also sent as a custom_list_id part in the later calls.
                string listId = list.CustomPropertyListId.ToString();
                Ok("CustomProperty_AddCustomListValue", Body("remoteCustomListValue", Json(new D4.RemoteCustomListValue { CustomPropertyListId = list.CustomPropertyListId.Value, Name = "Large" }), "custom_list_id", listId));
                list.Name = "Sizes and more";
                // The update sends the list whole, with the fixture's project id set on it.
                list.ProjectId = this.projectId;
                Ok("CustomProperty_UpdateCustomList", Body("remoteCustomList", Json(list), "custom_list_id", listId));

                // The next free property number for incidents in the project's template: one above
                // the highest defined, or 1 through DefaultIfEmpty(0) when none is. With 1, 2 and
                // 5 defined it gives 6.
                int number = 1 + new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId,
                    DataModel.Artifact.ArtifactTypeEnum.Incident, false, true).Select(p => p.PropertyNumber).DefaultIfEmpty(0).Max();
                D4.RemoteCustomProperty property = FromJson<D4.RemoteCustomProperty>(Ok("CustomProperty_AddDefinition", Body("remoteCustomProperty",
                    Json(new D4.RemoteCustomProperty { ProjectId = this.projectId, ArtifactTypeId = 3, Name = "Size", CustomPropertyTypeId = 1, PropertyNumber = number }))));
                property.Name = "Sizing";
                string propertyId = property.CustomPropertyId.ToString();
                // The definition returned by create is renamed and sent back with its id as a
                // separate part; it is then deleted by that id.
                Ok("CustomProperty_UpdateDefinition", Body("remoteCustomProperty", Json(property), "custom_property_id", propertyId));
                Ok("CustomProperty_DeleteDefinition", Body(null, null, "custom_property_id", propertyId));
            });
        }

        [Test]
        public void Incidents()
        {
            FreshThread.Run(() =>
            {
                D4.RemoteIncident incident = FromJson<D4.RemoteIncident>(Ok("Incident_Create", Body("remoteIncident", Json(new D4.RemoteIncident { Name = "Slow", Description = "It is slow" }))));
                string id = incident.IncidentId.ToString();
                // Re-read so the update sends the incident as stored.
                incident = FromJson<D4.RemoteIncident>(Ok("Incident_RetrieveById", Body(null, null, "incident_id", id)));
                incident.Name = "Slow search";
                // Incident_Update takes the id both as a part and inside the object.
                Ok("Incident_Update", Body("remoteIncident", Json(incident), "incident_id", id));
                Assert.AreEqual("Slow search", FromJson<D4.RemoteIncident>(Ok("Incident_RetrieveById", Body(null, null, "incident_id", id))).Name);
                Ok("Incident_Delete", Body(null, null, "incident_id", id));
            });
        }

        [Test]
        public void Tasks()
        {
            FreshThread.Run(() =>
            {
                D4.RemoteTask task = FromJson<D4.RemoteTask>(Ok("Task_Create", Body("remoteTask", Json(new D4.RemoteTask { Name = "Index the names", TaskStatusId = 1 }))));
                string id = task.TaskId.ToString();
                task = FromJson<D4.RemoteTask>(Ok("Task_RetrieveById", Body(null, null, "task_id", id)));
                task.Name = "Index the names again";
                // Unlike Incident_Update, Task_Update gets no task_id part; the id travels only
                // inside the object.
                Ok("Task_Update", Body("remoteTask", Json(task)));
                Assert.AreEqual("Index the names again", FromJson<D4.RemoteTask>(Ok("Task_RetrieveById", Body(null, null, "task_id", id))).Name);
                Ok("Task_Delete", Body(null, null, "task_id", id));
            });
        }

        [Test]
        public void TestCases_UpdateSavesTheChangedSteps()
        {
            FreshThread.Run(() =>
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                // The test case and its one step are made through the manager, then read through
                // the service.
                string id = testCaseManager.Insert(1, this.projectId, 1, null, "Exports", null, null, DataModel.TestCase.TestCaseStatusEnum.Active, null, null, null, null, null).ToString();
                testCaseManager.InsertStep(1, int.Parse(id), null, "Export", null, null);
                D4.RemoteTestCase testCase = FromJson<D4.RemoteTestCase>(Ok("TestCase_RetrieveById", Body(null, null, "test_case_id", id)));
                testCase.TestSteps[0].Description = "Export twice";
                // The whole test case is sent back, steps included; the step's description is the
                // only change.
                Ok("TestCase_Update", Body("remoteTestCase", Json(testCase)));
                Assert.AreEqual("Export twice", FromJson<D4.RemoteTestCase>(Ok("TestCase_RetrieveById", Body(null, null, "test_case_id", id))).TestSteps[0].Description);
            });
        }

        [Test]
        public void TestCases_CountedInTheirFolder()
        {
            FreshThread.Run(() =>
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                int folderId = testCaseManager.TestCaseFolder_Create("Exports", this.projectId, null, null).TestCaseFolderId;
                // Three test cases: two in the folder and one outside it, so a correct count is 2,
                // not 3.
                foreach (int? folder in new int?[] { folderId, folderId, null })
                {
                    testCaseManager.Insert(1, this.projectId, 1, null, "Exports " + folder, null, null, DataModel.TestCase.TestCaseStatusEnum.Active, null, folder, null, null, null);
                }
                // Both count operations answer with a bare JSON number, so the body is compared as
                // the text "2". The second gets an empty filter array as a raw object part.
                Assert.AreEqual("2", Ok("TestCase_CountForFolder1", Body(null, null, "test_folder_id", folderId.ToString())));
                Assert.AreEqual("2", Ok("TestCase_CountForFolder2", Body("remoteFilters", "[]", "test_folder_id", folderId.ToString())));
            });
        }

        [Test]
        public void TestSets_AValueOfAnUndefinedCustomPropertyLeavesNoTestSet()
        {
            FreshThread.Run(() =>
            {
                string name = "Refused " + Guid.NewGuid().ToString("N").Substring(0, 6);
                // A test set without custom values must be created first, so the refusal below
                // comes from the property value. The " not" suffix keeps it out of the count by
                // exact name.
                Ok("TestSet_Create", Body("remoteTestSet", Json(new D4.RemoteTestSet { Name = name + " not", TestSetStatusId = 1 })));
                D4.RemoteTestSet testSet = new D4.RemoteTestSet { Name = name, TestSetStatusId = 1 };
                testSet.CustomProperties = new List<D4.RemoteArtifactCustomProperty> { new D4.RemoteArtifactCustomProperty { PropertyNumber = 99, StringValue = "Noted" } };
                string response;
                // Any status other than 200 passes. The count then shows that no test set with
                // this name was stored.
                Assert.AreNotEqual(HttpStatusCode.OK, Call("TestSet_Create", Body("remoteTestSet", Json(testSet)), out response));
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_TEST_SET WHERE NAME = @Name", new { Name = name }));
            });
        }

        [Test]
        public void TestRunsFromATestSet_SavedWithTheirStepResults()
        {
            // The same cycle as the SOAP test, through JSON: the runs are sent whole as
            // remoteTestRuns, and end_date goes as an empty string.
            FreshThread.Run(() => new ManualTestRunCycle(this.projectId).Run(
                testSetId => FromJson<List<D4.RemoteManualTestRun>>(Ok("TestRun_CreateFromTestSet", Body(null, null, "test_set_id", testSetId.ToString()))),
                testRuns => Ok("TestRun_Save", Body("remoteTestRuns", Json(testRuns), "end_date", ""))));
        }
    }
}
