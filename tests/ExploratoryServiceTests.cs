using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Web.Security;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Ajax;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// The exploratory test execution Ajax service as its host factory creates it: the administrator (logged in by
    /// the forms ticket of the pages) passes, fails, adds, clones and deletes the steps of an exploratory run
    /// </summary>
    [TestFixture]
    public class ExploratoryServiceTests
    {
        private ServiceHostBase host;
        private Uri uri;
        private string authCookie;
        private int projectId;
        private int testCaseId;
        private int pendingId;
        private int testRunId;
        private List<int> stepIds;

        [OneTimeSetUp]
        public void HostTheService()
        {
            //A project with an exploratory test case of two steps, and its pending run by the administrator
            string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
            this.projectId = new ProjectManager().Insert("Exploratory " + suffix, null, "Made by a test", null, true, null, 1);
            int templateId = new TemplateManager().RetrieveForProject(this.projectId).ProjectTemplateId;
            TestCaseManager testCaseManager = new TestCaseManager();
            int exploratoryTypeId = testCaseManager.TestCaseType_Retrieve(templateId).First(t => t.IsExploratory).TestCaseTypeId;
            this.testCaseId = testCaseManager.Insert(1, this.projectId, 1, 1, "Explore " + suffix, null, exploratoryTypeId, TestCase.TestCaseStatusEnum.Draft, null, null, null, null, null);
            testCaseManager.InsertStep(1, this.testCaseId, null, "Open the page", "It opens", null);
            testCaseManager.InsertStep(1, this.testCaseId, null, "Log in", "Logged in", null);
            TestRunsPending pending = new TestRunManager().CreateFromTestCase(1, this.projectId, null, new List<int> { this.testCaseId });
            this.pendingId = pending.TestRunsPendingId;
            this.testRunId = pending.TestRuns[0].TestRunId;
            this.stepIds = pending.TestRuns[0].TestRunSteps.OrderBy(s => s.Position).Select(s => s.TestRunStepId).ToList();

            //The cookie of the administrator logged in to the pages
            this.authCookie = FormsAuthentication.FormsCookieName + "=" + FormsAuthentication.Encrypt(new FormsAuthenticationTicket("administrator", false, 60));

            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            this.uri = new Uri("http://127.0.0.1:" + port + "/Services/Ajax/TestExecutionExploratoryService.svc");
            this.host = new AjaxServiceHostFactory().CreateServiceHost(typeof(TestExecutionExploratoryService).FullName, new Uri[] { this.uri });
            this.host.Open();
        }

        [OneTimeTearDown]
        public void CloseTheHost()
        {
            if (this.host != null)
            {
                this.host.Close();
            }
        }

        /// <summary>Posts a JSON body to an operation and returns the HTTP status and the reply</summary>
        private HttpStatusCode Post(string operation, string json, out string response, bool loggedIn = true)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.uri + "/" + operation);
            request.Method = "POST";
            request.ContentType = "application/json";
            if (loggedIn)
            {
                request.Headers["Cookie"] = this.authCookie;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(json);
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
                httpResponse = (HttpWebResponse)exception.Response;
                Assert.IsNotNull(httpResponse, exception.Message);
            }
            using (httpResponse)
            using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
            {
                response = reader.ReadToEnd();
                return httpResponse.StatusCode;
            }
        }

        /// <summary>The JSON body of a step's result</summary>
        private string StepResult(int testRunStepId, string actualResult)
        {
            string now = "\"\\/Date(" + (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds + ")\\/\"";
            return "{\"projectId\":" + this.projectId + ",\"testRunsPendingId\":" + this.pendingId + ",\"testRunId\":" + this.testRunId + ",\"testRunStepId\":" + testRunStepId
                + ",\"description\":\"Step\",\"expectedResult\":null,\"sampleData\":null,\"actualResult\":" + (actualResult == null ? "null" : "\"" + actualResult + "\"")
                + ",\"startDate\":" + now + ",\"endDate\":" + now + ",\"actualDuration\":3,\"incidentDataItem\":null}";
        }

        private string RunIds
        {
            get { return "{\"projectId\":" + this.projectId + ",\"testRunsPendingId\":" + this.pendingId + ",\"testRunId\":" + this.testRunId; }
        }

        [Test]
        public void RetrievePending_GivesTheRunAndItsSteps()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.OK, Post("TestExecution_RetrieveTestRunsPending", "{\"projectId\":" + this.projectId + ",\"testRunsPendingId\":" + this.pendingId + "}", out response), response);
            StringAssert.Contains("\"TestRunId\":" + this.testRunId, response);
            StringAssert.Contains("\"TestRunStepId\":" + this.stepIds[0], response);
        }

        [Test]
        public void FormRetrieve_GivesThePendingRunsFields()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.OK, Post("Form_Retrieve", "{\"projectId\":" + this.projectId + ",\"artifactId\":" + this.pendingId + "}", out response), response);
            StringAssert.Contains("\"PrimaryKey\":" + this.pendingId, response);
            StringAssert.Contains("\"FieldName\":\"WizardTitle\"", response);
        }

        [Test]
        public void RetrieveStep_GivesTheStepAndItsRun()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.OK, Post("RetrieveTestRunStep", "{\"projectId\":" + this.projectId + ",\"testRunStepId\":" + this.stepIds[1] + "}", out response), response);
            StringAssert.Contains("\"TextValue\":\"TR" + this.testRunId + "\"", response);
            StringAssert.Contains("\"PrimaryKey\":" + this.stepIds[1], response);
        }

        [Test]
        public void PassStep_RecordsPassedAndNamesTheNextStep()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.OK, Post("PassTestRunStep", StepResult(this.stepIds[0], "It opened"), out response), response);
            StringAssert.Contains("\"TestRunId\":\"" + this.testRunId + "\"", response);
            StringAssert.Contains("\"nextNode\":\"ts" + this.stepIds[1] + "\"", response);
            TestRunStep step = new TestRunManager().TestRunStep_RetrieveById(this.stepIds[0]);
            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.Passed, step.ExecutionStatusId);
            Assert.AreEqual("It opened", step.ActualResult);
        }

        [Test]
        public void FailStep_RecordsFailed()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.OK, Post("FailTestRunStep", StepResult(this.stepIds[1], "Refused"), out response), response);
            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.Failed, new TestRunManager().TestRunStep_RetrieveById(this.stepIds[1]).ExecutionStatusId);
        }

        [Test]
        public void FailStep_WithoutActualResult_GivesTheServiceValidationError()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.InternalServerError, Post("FailTestRunStep", StepResult(this.stepIds[1], null), out response), response);
            StringAssert.Contains("DataValidationExceptionEx", response);
            StringAssert.Contains(global::Resources.ClientScript.TestCaseExecution_ActualResultNeededForFail, response);
        }

        [Test]
        public void AddStep_AppendsAnEmptyStep()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.OK, Post("CreateNewExploratoryTestRunStep", RunIds + ",\"testCaseId\":" + this.testCaseId + "}", out response), response);
            TestRunStep step = new TestRunManager().TestRunStep_RetrieveById(Int32.Parse(response));
            Assert.AreEqual(this.testRunId, step.TestRunId);
            Assert.AreEqual((int)TestCase.ExecutionStatusEnum.NotRun, step.ExecutionStatusId);
        }

        [Test]
        public void CloneStep_AppendsACopy()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.OK, Post("CloneExploratoryTestRunStep", RunIds + ",\"testCaseId\":" + this.testCaseId + ",\"description\":\"Log in again\",\"expectedResult\":\"Logged in\",\"sampleData\":\"admin\"}", out response), response);
            TestRunStep step = new TestRunManager().TestRunStep_RetrieveById(Int32.Parse(response));
            Assert.AreEqual("Log in again", step.Description);
            Assert.AreEqual("admin", step.SampleData);
        }

        [Test]
        public void DeleteStep_RemovesIt()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.OK, Post("CreateNewExploratoryTestRunStep", RunIds + ",\"testCaseId\":" + this.testCaseId + "}", out response), response);
            int newStepId = Int32.Parse(response);
            Assert.AreEqual(HttpStatusCode.OK, Post("DeleteExploratoryTestRunStep", RunIds + ",\"testRunStepId\":" + newStepId + "}", out response), response);
            Assert.Throws<ArtifactNotExistsException>(() => new TestRunManager().TestRunStep_RetrieveById(newStepId));
        }

        [Test]
        public void EmptyBody_GivesTheServiceAuthorizationError()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.InternalServerError, Post("CreateNewExploratoryTestRunStep", "", out response), response);
            StringAssert.Contains("\"Message\":\"Authorization failed\"", response);
        }

        [Test]
        public void NotLoggedIn_GivesTheServiceAuthenticationError()
        {
            string response;
            Assert.AreEqual(HttpStatusCode.InternalServerError, Post("PassTestRunStep", StepResult(this.stepIds[0], "x"), out response, false), response);
            StringAssert.Contains("Authentication failed.", response);
        }
    }
}
