/*
 * Hosts the v5.0 REST service in-process on a free loopback port, and each test drives one
 * operation group with raw HTTP requests. Call sends Basic credentials on every request, so no
 * session is involved. It sends JSON bodies except for GET and returns the status code together
 * with the body text. Body builds wrapped request bodies with project_id first, then named string
 * parameters, then one serialized object. Most operations are posted by name under the base URI,
 * while test cases are read by GET and updated by POST at paths under the project id. Answers are
 * decoded with DataContractJsonSerializer, and some results are checked through managers or SQL
 * counts.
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
using D5 = Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// One test per operation group of the v5.0 REST service (its own class, hosted in-process as its .svc hosts
    /// it): a client authenticating each call creates, reads, updates and deletes through the operations of the
    /// group; no or wrong credentials give 401 and an unknown id the fault the code throws
    /// </summary>
    /// <remarks>Ignored when the service's class is not in the build (it then lacks its contract)</remarks>
    [TestFixture]
    public class ServicesV5RestTests
    {
        /// <summary>
        /// Sent in the Authorization header of every call. Tests override them with null or a wrong
        /// password to get 401.
        /// </summary>
        private const string ADMIN_LOGIN = "administrator";
        private const string ADMIN_PASSWORD = "PleaseChange";

        /// <summary>
        /// Made once in setup and put into every body built by Body and into the project-scoped
        /// test-case paths.
        /// </summary>
        private int projectId;
        private ServiceHostBase restHost;
        private Uri restUri;

        [OneTimeSetUp]
        public void HostTheService()
        {
            FreshThread.Run(() =>
            {
                // The class and its contract are both looked up by name. If either is missing, or
                // the class does not implement the contract, every test of the fixture is ignored.
                Type serviceType = typeof(D5.RemoteProject).Assembly.GetType("Branonor.ElsaLix.Web.Services.v5_0.RestService");
                Type contractType = typeof(D5.RemoteProject).Assembly.GetType("Branonor.ElsaLix.Web.Services.v5_0.IRestService");
                if (serviceType == null || contractType == null || !contractType.IsAssignableFrom(serviceType))
                {
                    Assert.Ignore("The v5.0 RestService class is not yet in the build");
                }

                //The project is made on a thread of its own: a thread that opened a service host keeps a finished ambient transaction
                Thread thread = new Thread(() => this.projectId = new ProjectManager().Insert("V5 REST " + Guid.NewGuid().ToString("N").Substring(0, 8), null, "Made by a test", null, true, null, 1));
                // Join waits until the insert on the other thread has finished, so projectId is
                // set before the host opens and before any test reads it.
                thread.Start();
                thread.Join();

                // Port 0 lets the OS pick a free port, which is read back and released for the
                // REST host to bind.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                this.restUri = new Uri("http://127.0.0.1:" + port + "/Services/v5_0/RestService.svc");
                this.restHost = new RestServiceHostFactory().CreateServiceHost(serviceType.FullName, new Uri[] { this.restUri });
                this.restHost.Open();
            });
        }

        [OneTimeTearDown]
        public void CloseTheHost()
        {
            FreshThread.Run(() =>
            {
                // restHost is null when setup stopped before creating it, so teardown then has
                // nothing to close.
                if (this.restHost != null)
                {
                    this.restHost.Close();
                }
            });
        }

        /// <summary>Calls an operation with a JSON body (none for GET), with the administrator's login (or the given one)</summary>
        private HttpStatusCode Call(string operation, string body, out string response, string login = ADMIN_LOGIN, string password = ADMIN_PASSWORD, string method = "POST")
        {
            // The operation is added after a slash. It is either an operation name such as
            // "Task_Create" or a path such as "7/test-cases/12".
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.restUri + "/" + operation);
            request.Method = method;
            request.Accept = "application/json";
            // A null login sends no Authorization header at all, the case that must be answered
            // 401.
            if (login != null)
            {
                // Basic authentication is "Basic " followed by the base64 of the UTF-8 text
                // "login:password".
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
            }
            // GET sends no body. Every other method sends one, an empty body when null is given,
            // with ContentLength set before the stream is written.
            if (method != "GET")
            {
                request.ContentType = "application/json";
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            HttpWebResponse httpResponse;
            // GetResponse throws WebException for error status codes. The response is then taken
            // from the exception so callers can assert codes such as 401. If there is no HTTP
            // answer at all, Response is null and the test fails with the exception's message.
            try
            {
                httpResponse = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception)
            {
                httpResponse = (HttpWebResponse)exception.Response;
                Assert.IsNotNull(httpResponse, exception.Message);
            }
            // The whole body is read before the status is returned, so callers get the fault text
            // even when the call failed.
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
            // The failure message carries the operation and the answer body, so a refused call
            // shows the service's fault text.
            Assert.AreEqual(HttpStatusCode.OK, Call(operation, body, out response), operation + ": " + response);
            return response;
        }

        /// <summary>
        /// Serializes by the static type T. FromJson reverses this for answers, so the data objects
        /// round-trip in the serializer's JSON form.
        /// </summary>
        private static string Json<T>(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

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
            // The project id is sent as a JSON string. Parts are read as name, value pairs, and an
            // odd last entry is dropped by the loop test. Values are quoted as written, so they
            // must not contain quotes. For example, project 7 with ("task_id", "12") gives
            // {"project_id":"7","task_id":"12"}.
            StringBuilder body = new StringBuilder("{\"project_id\":\"" + this.projectId + "\"");
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                body.Append(",\"" + parts[i] + "\":\"" + parts[i + 1] + "\"");
            }
            // The object part is added last as raw JSON, unquoted, for example
            // ,"remoteTask":{...}.
            if (objectName != null)
            {
                body.Append(",\"" + objectName + "\":" + objectJson);
            }
            return body.Append("}").ToString();
        }

        [Test]
        public void ConnectAndProjects()
        {
            FreshThread.Run(() =>
            {
                string response;
                // This operation's body is just the id as a JSON string, not a wrapped body.
                // Missing credentials and a wrong password must both give 401 before the good call
                // succeeds.
                Assert.AreEqual(HttpStatusCode.Unauthorized, Call("Project_RetrieveById", "\"" + this.projectId + "\"", out response, null, null));
                Assert.AreEqual(HttpStatusCode.Unauthorized, Call("Project_RetrieveById", "\"" + this.projectId + "\"", out response, ADMIN_LOGIN, "Wrong" + ADMIN_PASSWORD));
                D5.RemoteProject project = FromJson<D5.RemoteProject>(Ok("Project_RetrieveById", "\"" + this.projectId + "\""));
                Assert.AreEqual(this.projectId, project.ProjectId);
            });
        }

        [Test]
        public void Projects_ACopyIsSavedWithTheGivenWorkingTime()
        {
            FreshThread.Run(() =>
            {
                // The body is written by hand because it has existing_project_id, which makes the
                // new project a copy of the fixture's project, and no project_id.
                D5.RemoteProject project = FromJson<D5.RemoteProject>(Ok("Project_Create", "{\"existing_project_id\":\"" + this.projectId + "\",\"remoteProject\":"
                    + Json(new D5.RemoteProject { Name = "V5 REST copy " + Guid.NewGuid().ToString("N").Substring(0, 6), Active = false, WorkingHours = 6, WorkingDays = 4, NonWorkingHours = 2 }) + "}"));
                // The project is read back through ProjectManager, so the check covers what was
                // saved: inactive, 6, 4, 2 in that order.
                DataModel.Project stored = new ProjectManager().RetrieveById(project.ProjectId.Value);
                Assert.AreEqual(new object[] { false, 6, 4, 2 }, new object[] { stored.IsActive, stored.WorkingHours, stored.WorkingDays, stored.NonWorkingHours });
            });
        }

        [Test]
        public void Requirements()
        {
            FreshThread.Run(() =>
            {
                D5.RemoteRequirement requirement = FromJson<D5.RemoteRequirement>(Ok("Requirement_Create1", Body("remoteRequirement", Json(new D5.RemoteRequirement { Name = "Search", StatusId = 1, RequirementTypeId = 1 }))));
                // The nullable id is turned into its plain digits for use as a string part.
                string id = requirement.RequirementId.ToString();
                requirement = FromJson<D5.RemoteRequirement>(Ok("Requirement_RetrieveById", Body(null, null, "requirement_id", id)));
                requirement.Name = "Search by name";
                // The update sends only the object. Its id travels inside the serialized
                // requirement.
                Ok("Requirement_Update", Body("remoteRequirement", Json(requirement)));
                Assert.AreEqual("Search by name", FromJson<D5.RemoteRequirement>(Ok("Requirement_RetrieveById", Body(null, null, "requirement_id", id))).Name);

                //A step is added to the requirement of the address
                Ok("Requirement_AddStep", Body("remoteRequirementStep", Json(new D5.RemoteRequirementStep { Description = "Type a name" }),
                    "requirement_id", id, "existing_requirement_step_id", "", "creator_id", ""));
                // The step added through Requirement_AddStep must be the requirement's only stored
                // step. Single() fails if none or several were saved.
                Assert.AreEqual("Type a name", new RequirementManager().RetrieveSteps(requirement.RequirementId.Value).Single().Description);
                Ok("Requirement_Delete", Body(null, null, "requirement_id", id));

                string response;
                // -1 is an id no requirement has. Only "not OK" is checked, so any error status
                // passes.
                Assert.AreNotEqual(HttpStatusCode.OK, Call("Requirement_RetrieveById", Body(null, null, "requirement_id", "-1"), out response));
            });
        }

        [Test]
        public void Incidents()
        {
            FreshThread.Run(() =>
            {
                D5.RemoteIncident incident = FromJson<D5.RemoteIncident>(Ok("Incident_Create", Body("remoteIncident", Json(new D5.RemoteIncident { Name = "Slow", Description = "It is slow" }))));
                string id = incident.IncidentId.ToString();
                incident = FromJson<D5.RemoteIncident>(Ok("Incident_RetrieveById", Body(null, null, "incident_id", id)));
                incident.Name = "Slow search";
                // Unlike the requirement and task updates, the incident update also sends
                // incident_id beside the object.
                Ok("Incident_Update", Body("remoteIncident", Json(incident), "incident_id", id));
                // The read-back check is followed by a history check that matches raw JSON text,
                // so it depends on NewValue being written before OldValue.
                Assert.AreEqual("Slow search", FromJson<D5.RemoteIncident>(Ok("Incident_RetrieveById", Body(null, null, "incident_id", id))).Name);
                //The update is in the incident's history
                StringAssert.Contains("\"NewValue\":\"Slow search\",\"OldValue\":\"Slow\"", Ok("History_RetrieveForArtifact1", Body(null, null, "artifact_type_id", "3", "artifact_id", id,
                    "start_row", "1", "number_rows", "10", "sort_property", "ChangeDate", "sort_direction", "DESC")));
                Ok("Incident_Delete", Body(null, null, "incident_id", id));
            });
        }

        [Test]
        public void AutomationEngines_AnInactiveOneIsAnsweredAsCreated()
        {
            FreshThread.Run(() =>
            {
                string token = "off" + Guid.NewGuid().ToString("N").Substring(0, 8);
                // The create body is the bare serialized engine, with no wrapper and no
                // project_id.
                D5.RemoteAutomationEngine engine = FromJson<D5.RemoteAutomationEngine>(Ok("AutomationEngine_Create", Json(new D5.RemoteAutomationEngine { Name = "Idle engine", Token = token, Active = false })));
                Assert.AreEqual(token, engine.Token);
                // An inactive engine must still come back with an id and the token sent.
                Assert.IsTrue(engine.AutomationEngineId.HasValue);
            });
        }

        [Test]
        public void Tasks()
        {
            FreshThread.Run(() =>
            {
                D5.RemoteTask task = FromJson<D5.RemoteTask>(Ok("Task_Create", Body("remoteTask", Json(new D5.RemoteTask { Name = "Index the names", TaskStatusId = 1, TaskTypeId = 1 }))));
                string id = task.TaskId.ToString();
                task = FromJson<D5.RemoteTask>(Ok("Task_RetrieveById", Body(null, null, "task_id", id)));
                task.Name = "Index the names again";
                // The task update sends only the object, with the id inside it.
                Ok("Task_Update", Body("remoteTask", Json(task)));
                Assert.AreEqual("Index the names again", FromJson<D5.RemoteTask>(Ok("Task_RetrieveById", Body(null, null, "task_id", id))).Name);
                Ok("Task_Delete", Body(null, null, "task_id", id));
            });
        }

        [Test]
        public void TestCases()
        {
            FreshThread.Run(() =>
            {
                D5.RemoteTestCase testCase = FromJson<D5.RemoteTestCase>(Ok("TestCase_Create", Body("remoteTestCase", Json(new D5.RemoteTestCase { Name = "Searches", TestCaseStatusId = 1, TestCaseTypeId = 1 }))));
                string id = testCase.TestCaseId.ToString();
                //The v5.0 contract reads a test case at GET {project_id}/test-cases/{test_case_id} and updates it at POST {project_id}/test-cases
                string response;
                // A GET with a null body. The status message shows the answer, which is then
                // decoded as the test case.
                Assert.AreEqual(HttpStatusCode.OK, Call(this.projectId + "/test-cases/" + id, null, out response, ADMIN_LOGIN, ADMIN_PASSWORD, "GET"), response);
                testCase = FromJson<D5.RemoteTestCase>(response);
                testCase.Name = "Searches by name";
                // The update is a POST of the bare test case JSON to the project's test-cases
                // path, with no wrapper.
                Ok(this.projectId + "/test-cases", Json(testCase));
                Assert.AreEqual(HttpStatusCode.OK, Call(this.projectId + "/test-cases/" + id, null, out response, ADMIN_LOGIN, ADMIN_PASSWORD, "GET"), response);
                Assert.AreEqual("Searches by name", FromJson<D5.RemoteTestCase>(response).Name);
                Ok("TestCase_Delete", Body(null, null, "test_case_id", id));
            });
        }

        [Test]
        public void TestCases_UpdateSavesTheChangedSteps()
        {
            FreshThread.Run(() =>
            {
                D5.RemoteTestCase testCase = FromJson<D5.RemoteTestCase>(Ok("TestCase_Create", Body("remoteTestCase", Json(new D5.RemoteTestCase { Name = "Sorts", TestCaseStatusId = 1, TestCaseTypeId = 1 }))));
                // The step is inserted through TestCaseManager after the service created the test
                // case, so the GET below returns exactly this one step.
                new TestCaseManager().InsertStep(1, testCase.TestCaseId.Value, null, "Sort", null, null);
                string response;
                // The statuses of these GETs are not checked. A failed read shows up when its
                // answer is decoded or indexed.
                Call(this.projectId + "/test-cases/" + testCase.TestCaseId, null, out response, ADMIN_LOGIN, ADMIN_PASSWORD, "GET");
                testCase = FromJson<D5.RemoteTestCase>(response);
                testCase.TestSteps[0].Description = "Sort twice";
                Ok(this.projectId + "/test-cases", Json(testCase));
                Call(this.projectId + "/test-cases/" + testCase.TestCaseId, null, out response, ADMIN_LOGIN, ADMIN_PASSWORD, "GET");
                Assert.AreEqual("Sort twice", FromJson<D5.RemoteTestCase>(response).TestSteps[0].Description);
            });
        }

        [Test]
        public void TestCases_UpdateStepAsRetrieved()
        {
            FreshThread.Run(() =>
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                int testCaseId = testCaseManager.Insert(1, this.projectId, 1, null, "Filters", null, null, DataModel.TestCase.TestCaseStatusEnum.Active, null, null, null, null, null);
                int testStepId = testCaseManager.InsertStep(1, testCaseId, null, "Filter", null, null);
                // Reading a single step needs both the test case id and the step id.
                D5.RemoteTestStep testStep = FromJson<D5.RemoteTestStep>(Ok("TestCase_RetrieveStepById", Body(null, null, "test_case_id", testCaseId.ToString(), "test_step_id", testStepId.ToString())));
                testStep.Description = "Filter by name";
                // The step update sends the step object with its test case's id.
                Ok("TestCase_UpdateStep", Body("remoteTestStep", Json(testStep), "test_case_id", testCaseId.ToString()));
                Assert.AreEqual("Filter by name", testCaseManager.RetrieveStepsForTestCase(testCaseId).Single().Description);
            });
        }

        [Test]
        public void TestCases_UpdateStepFromAStaleReadSavesNothing()
        {
            FreshThread.Run(() =>
            {
                //A text property of test steps in the project's template
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The new definition takes one past the highest property number test steps already
                // have in the project's template, or 1 when there are none. For example, existing
                // numbers 1 and 2 give 3, so the new number never collides.
                int projectTemplateId = new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId;
                int number = 1 + customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestStep, false, true).Select(p => p.PropertyNumber).DefaultIfEmpty(0).Max();
                // A text property named after its number, for example "Notes 3".
                customPropertyManager.CustomPropertyDefinition_AddToArtifact(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestStep, (int)DataModel.CustomProperty.CustomPropertyTypeEnum.Text, number, "Notes " + number, null);

                TestCaseManager testCaseManager = new TestCaseManager();
                int testCaseId = testCaseManager.Insert(1, this.projectId, 1, null, "Sorts", null, null, DataModel.TestCase.TestCaseStatusEnum.Active, null, null, null, null, null);
                int testStepId = testCaseManager.InsertStep(1, testCaseId, null, "Sort", null, null);
                string read = Body(null, null, "test_case_id", testCaseId.ToString(), "test_step_id", testStepId.ToString());
                D5.RemoteTestStep testStep = FromJson<D5.RemoteTestStep>(Ok("TestCase_RetrieveStepById", read));
                testStep.Description = "Sort by name";
                // The first update from this read must succeed. The object is then reused as an
                // out-of-date copy.
                Ok("TestCase_UpdateStep", Body("remoteTestStep", Json(testStep), "test_case_id", testCaseId.ToString()));

                //A second update from the same read fails, and saves its custom property value no more than its description
                testStep.Description = "Sort by date";
                // The stale update also sends a value for the new property, so the test can check
                // that neither the value nor the description was saved.
                testStep.CustomProperties = new List<D5.RemoteArtifactCustomProperty> { new D5.RemoteArtifactCustomProperty { PropertyNumber = number, StringValue = "Stale" } };
                string response;
                Assert.AreNotEqual(HttpStatusCode.OK, Call("TestCase_UpdateStep", Body("remoteTestStep", Json(testStep), "test_case_id", testCaseId.ToString()), out response));
                D5.RemoteTestStep readBack = FromJson<D5.RemoteTestStep>(Ok("TestCase_RetrieveStepById", read));
                Assert.AreEqual("Sort by name", readBack.Description);
                // The answer may have no CustomProperties list, so null is treated as empty.
                Assert.IsFalse((readBack.CustomProperties ?? new List<D5.RemoteArtifactCustomProperty>()).Any(p => p.StringValue == "Stale"));
            });
        }

        [Test]
        public void TestSets_RetrievedForARelease()
        {
            FreshThread.Run(() =>
            {
                // The release runs from today's UTC date to 30 days later, and its version number
                // gets a random suffix.
                DateTime start = DateTime.UtcNow.Date;
                int releaseId = new ReleaseManager().Insert(1, this.projectId, 1, "Sets", null, "9." + Guid.NewGuid().ToString("N").Substring(0, 4), null,
                    DataModel.Release.ReleaseStatusEnum.Planned, DataModel.Release.ReleaseTypeEnum.Release, start, start.AddDays(30), 1, 0, null);
                // One test set is put in the release and one in no release. Names are "In " plus
                // the release id, for example "In 42", and just "In " for the null one.
                foreach (int? release in new int?[] { releaseId, null })
                {
                    new TestSetManager().Insert(1, this.projectId, null, release, 1, null, DataModel.TestSet.TestSetStatusEnum.NotStarted, "In " + release, null, null,
                        DataModel.TestRun.TestRunTypeEnum.Manual, null, null);
                }
                // Rows 1 to 50 sorted by name and filtered by release_id. Single() proves the set
                // with no release was left out.
                D5.RemoteTestSet[] testSets = FromJson<D5.RemoteTestSet[]>(Ok("TestSet_Retrieve1", Body(null, null, "starting_row", "1", "number_of_rows", "50",
                    "sort_field", "Name", "sort_direction", "ASC", "release_id", releaseId.ToString())));
                Assert.AreEqual("In " + releaseId, testSets.Single().Name);
            });
        }

        [Test]
        public void ReleasesAndTestSets_AValueOfAnUndefinedCustomPropertyLeavesNoneMade()
        {
            FreshThread.Run(() =>
            {
                string name = "Refused " + Guid.NewGuid().ToString("N").Substring(0, 6);
                List<D5.RemoteArtifactCustomProperty> values = new List<D5.RemoteArtifactCustomProperty> { new D5.RemoteArtifactCustomProperty { PropertyNumber = 99, StringValue = "Noted" } };
                string response;
                // A release create with a value for an undefined property must be refused, and the
                // count below must show no release with that unique name was saved.
                Assert.AreNotEqual(HttpStatusCode.OK, Call("Release_Create1", Body("remoteRelease", Json(new D5.RemoteRelease { Name = name, VersionNumber = name, ReleaseStatusId = 1, ReleaseTypeId = 1,
                    StartDate = DateTime.UtcNow.Date, EndDate = DateTime.UtcNow.Date.AddDays(30), CustomProperties = values })), out response));
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_RELEASE WHERE NAME = @Name", new { Name = name }));
                // The same refusal is checked for a test set with the same name and values.
                Assert.AreNotEqual(HttpStatusCode.OK, Call("TestSet_Create", Body("remoteTestSet", Json(new D5.RemoteTestSet { Name = name, TestSetStatusId = 1, TestRunTypeId = 1, CustomProperties = values })), out response));
                Assert.AreEqual(0, ManagerBase.Scalar<long>("SELECT COUNT(*) FROM TST_TEST_SET WHERE NAME = @Name", new { Name = name }));
            });
        }

        [Test]
        public void TestRunsFromATestSet_SavedWithTheirStepResults()
        {
            // The shared cycle gets REST delegates. Runs are created from a test set by id and
            // saved with an empty end_date.
            FreshThread.Run(() => new ManualTestRunCycle(this.projectId).Run(
                testSetId => FromJson<List<D5.RemoteManualTestRun>>(Ok("TestRun_CreateFromTestSet", Body(null, null, "test_set_id", testSetId.ToString()))),
                testRuns => Ok("TestRun_Save", Body("remoteTestRuns", Json(testRuns), "end_date", ""))));
        }

        [Test]
        public void Components()
        {
            FreshThread.Run(() =>
            {
                D5.RemoteComponent component = FromJson<D5.RemoteComponent>(Ok("Component_Create", Body("remoteComponent", Json(new D5.RemoteComponent { Name = "Search", IsActive = true }))));
                string id = component.ComponentId.ToString();
                component = FromJson<D5.RemoteComponent>(Ok("Component_RetrieveById", Body(null, null, "component_id", id)));
                component.Name = "Search engine";
                // Like incidents, the component update sends component_id beside the object.
                Ok("Component_Update", Body("remoteComponent", Json(component), "component_id", id));
                Assert.AreEqual("Search engine", FromJson<D5.RemoteComponent>(Ok("Component_RetrieveById", Body(null, null, "component_id", id))).Name);
                Ok("Component_Delete", Body(null, null, "component_id", id));
            });
        }
    }
}
