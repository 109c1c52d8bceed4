/*
 * Runs the import web service end to end against a live server and database. Each test drives the
 * SOAP proxy to create, change or read data, then reads the stored result back, either through the
 * business-layer adapters or through the service itself, and asserts the values. The tests share
 * one static proxy, one cookie container and a set of static ids. Later tests read ids that
 * earlier ones store, so they rely on running in name order, _01_ through _19_. _XX_ sorts after
 * the digits, so _XX_CleanUp runs last and removes what the run created.
 */
using System;
using System.Configuration;
using System.Net;
using System.Text;
using System.Web.Services.Protocols;
using NUnit.Framework;
using System.Data;
using Branonor.ElsaLix.AddOns.ElsaLixNUnitAddIn.ElsaLixFramework;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.TestSuite
{
	/// <summary>
	/// Inherits from DataAccess so that _XX_CleanUp can run raw SQL through base.ExecuteNonQuery.
	/// The attribute that follows ties this fixture to a test-management server for reporting, and
	/// each ElsaLixCase number links one test to a case there.
	/// </summary>
	[TestFixture]
	[ElsaLixConfiguration("https://spira.example/Internal", "testrunner", "PASSWORD_PLACEHOLDER", 6, 22)]
	public class ImportExportTest : DataAccess
	{
		/// <summary>
		/// PROJECT_ID refers to an existing seeded project, not the one this fixture creates. The
		/// two user constants are ids of seeded accounts: USER_ID_FRED_BLOGGS is used when deleting
		/// the new project, and the value 3 passed as the test set owner in _11 matches
		/// USER_ID_JOE_SMITH.
		/// </summary>
		private const int PROJECT_ID = 1;
		private const int USER_ID_FRED_BLOGGS = 2;
		private const int USER_ID_JOE_SMITH = 3;

		/// <summary>
		/// Shared by every test. Its session state lives in cookieContainer, so Authenticate and
		/// ConnectToProject must be called before any other service call in a test.
		/// </summary>
		protected static SpiraImport.Import spiraImport;
		/// <summary>
		/// Holds the session cookie that the service issues. Because it is static and attached once
		/// in Init, the authenticated or connected state from one call carries over to the next,
		/// and even to the next test.
		/// </summary>
		protected static CookieContainer cookieContainer;

		//Data used by the automated tests
		protected static int newProjectId;
		/// <summary>
		/// Filled in by the import tests and read by later tests. For example, testCaseId3 comes
		/// from _06, gets steps in _07, coverage in _08 and a run in _09. Running any one of these
		/// tests alone leaves its inputs at zero.
		/// </summary>
		protected static int requirementId1;
		protected static int requirementId2;
		protected static int requirementId3;
		protected static int requirementId4;
		protected static int requirementId5;
		/// <summary>
		/// The folder ids are test case rows too: _06 reads them back with TestCase.RetrieveById,
		/// like ordinary test cases.
		/// </summary>
		protected static int testFolderId1;
		protected static int testFolderId2;
		protected static int testCaseId1;
		protected static int testCaseId2;
		protected static int testCaseId3;
		protected static int testCaseId4;
		protected static int testStepId1;
		protected static int testStepId2;
		protected static int testStepId3;
		protected static int testStepId4;
		protected static int testStepId5;
		protected static int testStepId6;
		protected static int testSetId1;
		protected static int testSetId2;
		protected static int incidentId1;
		protected static int incidentId2;
		protected static int incidentId3;
		protected static int userId1;
		protected static int userId2;
		/// <summary>
		/// Set from the saved run in _09. testRunStepId2, the failed step, is later linked to the
		/// closed incident in _10.
		/// </summary>
		protected static int testRunId;
		protected static int testRunStepId1;
		protected static int testRunStepId2;

		//Used for ensuring that deleted artifacts leave no trace
		protected static int lastArtifactHistoryId;

		/// <summary>
		/// Runs once before any test. The proxy URL is the configured base address with
		/// "Import.asmx" appended, so that setting has to end with a path separator.
		/// </summary>
		[TestFixtureSetUp]
		public void Init()
		{
			//Create a new instance of the import web service
			spiraImport = new SpiraImport.Import();
			//Set the URL of the target
			spiraImport.Url = ConfigurationSettings.AppSettings["ElsaLix.TestSuite.WebServiceUrl"] + "Import.asmx";

			/// Create a new cookie container
			cookieContainer = new CookieContainer();

			/// Tell the proxy class to use our cookie container
			spiraImport.CookieContainer = cookieContainer;

			//Also get the latest artifact_history_id to ensure that unused ones get removed
			History historyAdapter = new History();
			// Records the newest artifact history id before any test runs. _XX_CleanUp deletes
			// every history row above it, which clears the history that the imports and deletions
			// generate.
			lastArtifactHistoryId = historyAdapter.RetrieveLatest();
		}

		/// <summary>
		/// The first two logins are for seeded accounts and must return true. A wrong username and
		/// password must return false rather than throw.
		/// </summary>
		[Test]
		[ElsaLixCase(144)]
		public void _01_Authentication()
		{
			//Check with a normal user account
			bool response = spiraImport.Authenticate("fredbloggs", "fredbloggs");
			Assert.IsTrue(response, "Authentication 1 Failed");

			//Check with a Project Administrator account
			response = spiraImport.Authenticate("Administrator", "PleaseChange");
			Assert.IsTrue(response, "Authentication 2 Failed");

			//Check with an incorrect username/password
			response = spiraImport.Authenticate("testtest", "wrongwrong");
			Assert.IsFalse(response, "Authentication 3 Should Have Failed");
		}

		/// <summary>
		/// Checks that project listing needs a live session. After Disconnect, and again after a
		/// failed login, RetrieveProjectList must throw a SoapException whose message contains
		/// "Session Not Authenticated".
		/// </summary>
		[Test]
		[ElsaLixCase(18)]
		public void _02_RetrieveProjectList()
		{
			//First need to authenticate
			spiraImport.Authenticate("fredbloggs", "fredbloggs");

			//Get the project list
			SpiraImport.ProjectData projectData = spiraImport.RetrieveProjectList();
			// Both the normal user and the administrator are expected to see the same three seeded
			// projects, in this order.
			Assert.AreEqual(3, projectData.Project.Count, "Project List 1");
			Assert.AreEqual("Library Information System", projectData.Project[0].Name);
			Assert.AreEqual("Sample Application One", projectData.Project[1].Name);
			Assert.AreEqual("Sample Application Two", projectData.Project[2].Name);

			//Check with a Project Administrator account
			spiraImport.Authenticate("Administrator", "PleaseChange");

			//Check project list
			projectData = spiraImport.RetrieveProjectList();
			Assert.AreEqual(3, projectData.Project.Count, "Project List 2");
			Assert.AreEqual("Library Information System", projectData.Project[0].Name);
			Assert.AreEqual("Sample Application One", projectData.Project[1].Name);
			Assert.AreEqual("Sample Application Two", projectData.Project[2].Name);

			//Disconnect
			spiraImport.Disconnect();

			//Check that disconnected
			bool disconnectException = false;
			// A SoapException with any other message is only printed, so the flag stays false and
			// the assert below fails. Exceptions of other types are not caught and fail the test
			// directly.
			try
			{
				projectData = spiraImport.RetrieveProjectList();
			}
			catch (SoapException e)
			{
				//Check that it gives an authentication FaultString
				if (e.Message.IndexOf("Session Not Authenticated") > -1)
				{
					disconnectException = true;
				}
				else
				{
					Console.WriteLine(e.Message);
				}
			}
			Assert.IsTrue(disconnectException, "Should not retrieve unless authenticated");
			//Check incorrect login
			spiraImport.Authenticate("wrong", "wrong");
			// The flag is reset so that this second check cannot pass because of the first.
			disconnectException = false;
			try
			{
				projectData = spiraImport.RetrieveProjectList();
			}
			catch (SoapException e)
			{
				//Check that it gives an authentication FaultString
				if (e.Message.IndexOf("Session Not Authenticated") > -1)
				{
					disconnectException = true;
				}
				else
				{
					Console.WriteLine(e.Message);
				}
			}
			Assert.IsTrue(disconnectException, "Should not retrieve unless authenticated");
		}

		/// <summary>
		/// Creates the empty project that most later tests import into. Its id is kept in the
		/// static newProjectId.
		/// </summary>
		[Test]
		[ElsaLixCase(145)]
		public void _03_CreateProject()
		{
			//First need to authenticate
			spiraImport.Authenticate("fredbloggs", "fredbloggs");

			//Create a new empty project for testing import
			newProjectId = spiraImport.CreateProject("Imported Project", "This project was imported by the Importer Unit Test", "www.tempuri.org");

			//Check we can get at it
			bool authorized = spiraImport.ConnectToProject(PROJECT_ID);
			// Checks that the account can still reach the existing seeded project as well as the
			// one it just created.
			Assert.IsTrue(authorized, "Authorization 1 Failed");

			//Get it via its newly created project id.
			authorized = spiraImport.ConnectToProject(newProjectId);
			Assert.IsTrue(authorized, "Authorization 2 Failed");
		}

		/// <summary>
		/// Re-authenticates because each test must work from its own session. The same pattern
		/// recurs at the start of later tests.
		/// </summary>
		[Test]
		[ElsaLixCase(147)]
		public void _04_ImportUsers()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			// AddUser's last argument is the role in the connected project. The membership asserts
			// below expect role 3 for the first user and 4 for the second, matching the 3 and 4
			// passed in.
			spiraImport.ConnectToProject(newProjectId);

			//Add two test users to the system
			userId1 = spiraImport.AddUser("Adam", "", "Ant", "aant", "aant@mail.example", "aant", false, true, 3);
			userId2 = spiraImport.AddUser("Martha", "T", "Muffin", "mmuffin", "mmuffin@mail.example", "echobeach", true, true, 4);

			//Verify that they are in the database
			User userAdapter = new User();
			UserData userData = userAdapter.RetrieveById(userId1);
			Assert.AreEqual("Adam", userData.User[0].FirstName);
			Assert.AreEqual("Ant", userData.User[0].LastName);
			Assert.AreEqual("aant", userData.User[0].UserName);
			Assert.AreEqual("aant@mail.example", userData.User[0].EmailAddress);
			userData = userAdapter.RetrieveById(userId2);
			Assert.AreEqual("Martha", userData.User[0].FirstName);
			Assert.AreEqual("Muffin", userData.User[0].LastName);
			Assert.AreEqual("mmuffin", userData.User[0].UserName);
			Assert.AreEqual("mmuffin@mail.example", userData.User[0].EmailAddress);

			//Verify that their membership is set to the proper roles in the new project
			Project projectAdapter = new Project();
			// Membership is looked up per project and user, so these checks also show that AddUser
			// tied each user to newProjectId, the project connected above.
			ProjectData projectData = projectAdapter.RetrieveUserMembershipById(newProjectId, userId1);
			Assert.AreEqual(3, projectData.ProjectUser[0].ProjectRoleId);
			projectData = projectAdapter.RetrieveUserMembershipById(newProjectId, userId2);
			Assert.AreEqual(4, projectData.ProjectUser[0].ProjectRoleId);
		}

		/// <summary>
		/// Builds a requirement tree and checks the indent codes. Each level adds three letters,
		/// and siblings count up in the last letter.
		/// </summary>
		[Test]
		[ElsaLixCase(148)]
		public void _05_ImportRequirements()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Add a few test requirements using different hierarchies and formats
			requirementId1 = spiraImport.AddRequirement(-1, 1, -1, "Functionality Area", "", 0, -1);
			requirementId2 = spiraImport.AddRequirement(-1, 2, 1, "Requirement 1", "Requirement Description 1", 1, userId1);
			requirementId3 = spiraImport.AddRequirement(-1, 1, 2, "Requirement 2", "Requirement Description 2", 0, userId1);
			requirementId4 = spiraImport.AddRequirement(1, 4, 2, "Requirement 3", "Requirement Description 3", 1, userId2);
			requirementId5 = spiraImport.AddRequirement(1, 3, 3, "Requirement 4", "", -1, userId2);

			//Now check they've been imported okay
			Requirement requirementAdapter = new Requirement();
			RequirementData requirementData = requirementAdapter.RetrieveById(0, newProjectId, requirementId1);
			Assert.AreEqual("Functionality Area", requirementData.Requirement[0].Name);
			Assert.AreEqual("AAA", requirementData.Requirement[0].IndentLevel);
			Assert.AreEqual(3, requirementData.Requirement[0].ScopeLevelId);
			// Requirement 1 was added with -1 as its last argument, and its author comes back as
			// the logged-in account. So -1 falls back to the current user, while a real user id,
			// as for requirement 3, names that user as author.
			Assert.AreEqual("Fred Bloggs", requirementData.Requirement[0].AuthorName);
			Assert.IsTrue(requirementData.Requirement[0].IsImportanceIdNull());

			requirementData = requirementAdapter.RetrieveById(0, newProjectId, requirementId3);
			Assert.AreEqual("Requirement 2", requirementData.Requirement[0].Name);
			Assert.AreEqual("Requirement Description 2", requirementData.Requirement[0].Description);
			Assert.AreEqual("AAAAAB", requirementData.Requirement[0].IndentLevel);
			Assert.AreEqual(4, requirementData.Requirement[0].ScopeLevelId);
			Assert.AreEqual("Adam Ant", requirementData.Requirement[0].AuthorName);
			Assert.AreEqual(2, requirementData.Requirement[0].ImportanceId);

			requirementData = requirementAdapter.RetrieveById(0, newProjectId, requirementId4);
			Assert.AreEqual("Requirement 3", requirementData.Requirement[0].Name);
			Assert.AreEqual("Requirement Description 3", requirementData.Requirement[0].Description);
			Assert.AreEqual("AAAAABAAA", requirementData.Requirement[0].IndentLevel);
			Assert.AreEqual(4, requirementData.Requirement[0].ScopeLevelId);
			Assert.AreEqual("Martha T Muffin", requirementData.Requirement[0].AuthorName);
			Assert.AreEqual(2, requirementData.Requirement[0].ImportanceId);

			//Also test the ability to define a requirement as a highest order child in a parent
			int requirementId6 = spiraImport.AddRequirement2(-1, 3, 1, "Test Child 1", "", requirementId5, userId1);
			requirementData = requirementAdapter.RetrieveById(0, newProjectId, requirementId6);
			Assert.AreEqual("Test Child 1", requirementData.Requirement[0].Name);
			Assert.AreEqual("AAAAACAAA", requirementData.Requirement[0].IndentLevel);
			requirementData = requirementAdapter.RetrieveById(0, newProjectId, requirementId5);
			Assert.AreEqual("AAAAAC", requirementData.Requirement[0].IndentLevel);
			Assert.AreEqual("Y", requirementData.Requirement[0].SummaryYn);

			//And a lower order child
			int requirementId7 = spiraImport.AddRequirement2(-1, 3, 1, "Test Child 2", "Test Child Description 2", requirementId5, userId1);
			requirementData = requirementAdapter.RetrieveById(0, newProjectId, requirementId7);
			Assert.AreEqual("Test Child 2", requirementData.Requirement[0].Name);
			Assert.AreEqual("AAAAACAAB", requirementData.Requirement[0].IndentLevel);

			//Close the connection
			spiraImport.Disconnect();
		}

		/// <summary>
		/// Adds a two-level folder tree, A containing B. Test cases 1 and 2 go in folder A, and
		/// test cases 3 and 4 in folder B.
		/// </summary>
		[Test]
		[ElsaLixCase(149)]
		public void _06_ImportTestCases()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Add a couple of test folders and some sample test cases
			testFolderId1 = spiraImport.AddTestFolder("Test Folder A", "", -1, -1, -1, -1);
			testFolderId2 = spiraImport.AddTestFolder("Test Folder B", "", testFolderId1, userId1, userId2, -1);
			// The last two AddTestCase arguments are shown by test case 4 to be priority and
			// estimated duration. Passing -1 for them, as test cases 3 and 4 do, leaves both null.
			testCaseId1 = spiraImport.AddTestCase("Test Case 1", "Test Case Description 1", testFolderId1, -1, -1, true, 1, 30);
			testCaseId2 = spiraImport.AddTestCase("Test Case 2", "Test Case Description 2", testFolderId1, userId1, userId2, true, 2, 25);
			testCaseId3 = spiraImport.AddTestCase("Test Case 3", "Test Case Description 3", testFolderId2, userId2, userId1, true, -1, -1);
			testCaseId4 = spiraImport.AddTestCase("Test Case 4", "", testFolderId2, userId2, userId2, true, -1, -1);

			//Now check they've been imported okay
			TestCase testCaseAdapter = new TestCase();
			TestCaseData testCaseData = testCaseAdapter.RetrieveById(0, newProjectId, testFolderId1);
			Assert.AreEqual("Test Folder A", testCaseData.TestCase[0].Name);
			Assert.AreEqual("AAA", testCaseData.TestCase[0].IndentLevel);
			// Folder rows keep rolled-up counts. Folder A's not-run count of 4 includes the two
			// cases in folder B, and folder B's own count is 2.
			Assert.AreEqual(4, testCaseData.TestCase[0].ExecutionStatusId);
			Assert.AreEqual(4, testCaseData.TestCase[0].FolderCountNotRun);
			Assert.AreEqual(0, testCaseData.TestCase[0].FolderCountPassed);
			Assert.AreEqual(0, testCaseData.TestCase[0].FolderCountFailed);
			Assert.AreEqual(0, testCaseData.TestCase[0].FolderCountBlocked);
			Assert.AreEqual(0, testCaseData.TestCase[0].FolderCountCaution);
			Assert.AreEqual("Fred Bloggs", testCaseData.TestCase[0].AuthorName);
			Assert.AreEqual("Fred Bloggs", testCaseData.TestCase[0].OwnerName);

			testCaseData = testCaseAdapter.RetrieveById(0, newProjectId, testFolderId2);
			Assert.AreEqual("Test Folder B", testCaseData.TestCase[0].Name);
			Assert.AreEqual("AAAAAA", testCaseData.TestCase[0].IndentLevel);
			Assert.AreEqual(4, testCaseData.TestCase[0].ExecutionStatusId);
			Assert.AreEqual(2, testCaseData.TestCase[0].FolderCountNotRun);

			testCaseData = testCaseAdapter.RetrieveById(0, newProjectId, testCaseId4);
			Assert.AreEqual("Test Case 4", testCaseData.TestCase[0].Name);
			// Test case 4 was given an empty description, and it is stored as null rather than as
			// an empty string.
			Assert.IsTrue(testCaseData.TestCase[0].IsDescriptionNull());
			// "AAAAAAAAB" is the second child of folder B ("AAAAAA"), after test case 3 at
			// "AAAAAAAAA".
			Assert.AreEqual("AAAAAAAAB", testCaseData.TestCase[0].IndentLevel);
			Assert.AreEqual(3, testCaseData.TestCase[0].ExecutionStatusId);
			Assert.AreEqual("Martha T Muffin", testCaseData.TestCase[0].AuthorName);
			Assert.AreEqual("Martha T Muffin", testCaseData.TestCase[0].OwnerName);
			Assert.IsTrue(testCaseData.TestCase[0].IsTestCasePriorityNameNull());
			Assert.IsTrue(testCaseData.TestCase[0].IsEstimatedDurationNull());

			//Add some new parameters to a test case
			spiraImport.AddTestCaseParameter(testCaseId2, "param1", "nothing");
			// The second parameter has an empty default value. It is set on test case 2 so that
			// the step link in _07 can pass values for param1 and param2.
			spiraImport.AddTestCaseParameter(testCaseId2, "param2", "");

			//Close the connection
			spiraImport.Disconnect();
		}

		[Test]
		[ElsaLixCase(150)]
		public void _07_ImportTestSteps()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Add a few test steps
			testStepId1 = spiraImport.AddTestStep(testCaseId3, 1, "Test Step 1", "It should work", "test 123");
			testStepId2 = spiraImport.AddTestStep(testCaseId3, 2, "Test Step 2", "It should work", "");
			testStepId3 = spiraImport.AddTestStep(testCaseId4, 1, "Test Step 4", "It should work", "test 123");
			// Position 1 is used twice on test case 4. "Test Step 3" is inserted before "Test Step
			// 4", which moves to position 2, as the asserts on test case 4 below check.
			testStepId4 = spiraImport.AddTestStep(testCaseId4, 1, "Test Step 3", "It should work", "");

			//Now check they've been imported okay
			TestCase testCaseAdapter = new TestCase();
			TestCaseData testCaseData = testCaseAdapter.RetrieveByIdWithSteps(0, testCaseId3);
			Assert.AreEqual(2, testCaseData.TestStep.Count, "Test Step Count 1");
			Assert.AreEqual("Test Step 1", testCaseData.TestStep[0].Description);
			Assert.AreEqual(1, testCaseData.TestStep[0].Position, "Position 1");
			Assert.AreEqual("Test Step 2", testCaseData.TestStep[1].Description);
			Assert.AreEqual(2, testCaseData.TestStep[1].Position, "Position 2");

			testCaseData = testCaseAdapter.RetrieveByIdWithSteps(0, testCaseId4);
			Assert.AreEqual(2, testCaseData.TestStep.Count, "Test Step Count 2");
			Assert.AreEqual("Test Step 3", testCaseData.TestStep[0].Description);
			Assert.AreEqual(1, testCaseData.TestStep[0].Position, "Position 3");
			Assert.AreEqual("Test Step 4", testCaseData.TestStep[1].Description);
			Assert.AreEqual(2, testCaseData.TestStep[1].Position, "Position 4");

			//Add a couple of step-linkages
			testStepId5 = spiraImport.AddTestStepLink(testCaseId1, 1, testCaseId3, null);

			// Each SoapCollectionEntry pairs a name with a value. The names match the parameters
			// that _06 defined on test case 2.
			SpiraImport.SoapCollectionEntry[] parameters = new SpiraImport.SoapCollectionEntry[2];
			parameters[0] = new SpiraImport.SoapCollectionEntry();
			parameters[0].Name = "param1";
			parameters[0].Value = "value1";
			parameters[1] = new SpiraImport.SoapCollectionEntry();
			parameters[1].Name = "param2";
			parameters[1].Value = "value2";
			testStepId6 = spiraImport.AddTestStepLink(testCaseId1, 2, testCaseId2, parameters);


			//Now check the data saved correctly.
			testCaseData = testCaseAdapter.RetrieveByIdWithSteps(0, testCaseId1);
			Assert.AreEqual(2, testCaseData.TestStep.Count);
			Assert.AreEqual("Call", testCaseData.TestStep[0].Description);
			Assert.AreEqual(testCaseId3, testCaseData.TestStep[0].LinkedTestCaseId);
			Assert.AreEqual("Test Case 3", testCaseData.TestStep[0].LinkedTestCaseName);
			Assert.AreEqual("Call", testCaseData.TestStep[1].Description);
			Assert.AreEqual(testCaseId2, testCaseData.TestStep[1].LinkedTestCaseId);
			Assert.AreEqual("Test Case 2", testCaseData.TestStep[1].LinkedTestCaseName);

			//Close the connection
			spiraImport.Disconnect();
		}

		/// <summary>
		/// Links requirement 2 to test cases 1, 2 and 3. Test case 1 is added twice, and the count
		/// of 3 checks that the repeat does not create a second link.
		/// </summary>
		[Test]
		[ElsaLixCase(151)]
		public void _08_ImportCoverage()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Add some coverage
			spiraImport.AddRequirementTestCoverage(requirementId2, testCaseId1);
			spiraImport.AddRequirementTestCoverage(requirementId2, testCaseId2);
			spiraImport.AddRequirementTestCoverage(requirementId2, testCaseId3);
			spiraImport.AddRequirementTestCoverage(requirementId2, testCaseId1);

			//Now verify that it has been saved. It should only have three entries
			TestCase testCaseAdapter = new TestCase();
			// The results are expected in the order test case 1, 2, 3, matching the order in which
			// the links were first added.
			TestCaseData testCaseData = testCaseAdapter.RetrieveCoveredByRequirementId(0, newProjectId, requirementId2);
			Assert.AreEqual(3, testCaseData.TestCase.Count);
			Assert.AreEqual(testCaseId1, testCaseData.TestCase[0].TestCaseId);
			Assert.AreEqual(testCaseId2, testCaseData.TestCase[1].TestCaseId);
			Assert.AreEqual(testCaseId3, testCaseData.TestCase[2].TestCaseId);

			//Delete it and check that's removed
			spiraImport.RemoveRequirementTestCoverage(requirementId2, testCaseId1);
			spiraImport.RemoveRequirementTestCoverage(requirementId2, testCaseId2);
			spiraImport.RemoveRequirementTestCoverage(requirementId2, testCaseId3);
			testCaseData = testCaseAdapter.RetrieveCoveredByRequirementId(0, newProjectId, requirementId2);
			Assert.AreEqual(0, testCaseData.TestCase.Count);
		}

		/// <summary>
		/// CreateTestRun returns an unsaved run with one run step per step of test case 3, two
		/// here. The steps are filled in on the client and then sent back to SaveTestRun.
		/// </summary>
		[Test]
		[ElsaLixCase(152)]
		public void _09_ImportTestRun()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//First create a test run for test case #3
			SpiraImport.TestRunData testRunData = spiraImport.CreateTestRun(testCaseId3);

			//Make sure we record an outcome
			testRunData.TestRunStep[0].ActualResult = "passed";
			// Step outcomes are status ids: 2 passes the first step and 1 fails the second. The
			// failure then carries up to the run and the test case.
			testRunData.TestRunStep[0].ExecutionStatusId = 2; //PASSED
			testRunData.TestRunStep[1].ActualResult = "broke";
			testRunData.TestRunStep[1].ExecutionStatusId = 1; //FAILED

			//Need to save the test run, marking it as complete now
			testRunData = spiraImport.SaveTestRun(testRunData, DateTime.Now);

			//Save Ids for later testing
			testRunId = testRunData.TestRun[0].TestRunId;
			// The saved data is used rather than the data sent, because only the saved data has
			// the ids that the server assigned.
			testRunStepId1 = testRunData.TestRunStep[0].TestRunStepId;
			testRunStepId2 = testRunData.TestRunStep[1].TestRunStepId;

			//Verify that the test case has been marked as failed
			TestCase testCaseAdapter = new TestCase();
			TestCaseData testCaseData = testCaseAdapter.RetrieveById(0, newProjectId, testCaseId3);
			// One failed step is enough for test case 3 to show status 1 and to get an execution
			// date.
			Assert.AreEqual(1, testCaseData.TestCase[0].ExecutionStatusId, "TestCase");
			Assert.IsFalse(testCaseData.TestCase[0].IsExecutionDateNull());

			//Also verify that there's a new entry in the test run log
			TestRun testRunAdapter = new TestRun();
			TestRunData testRunDisplayData = testRunAdapter.RetrieveByTestCaseId(testCaseId3, 1, 20);
			Assert.AreEqual(1, testRunDisplayData.TestRun[0].ExecutionStatusId, "TestRun");

			//Get the data for the test run
			testRunDisplayData = testRunAdapter.RetrieveByIdWithSteps(testRunId);
			Assert.AreEqual("passed", testRunDisplayData.TestRunStep[0].ActualResult);
			Assert.AreEqual("broke", testRunDisplayData.TestRunStep[1].ActualResult);
			Assert.AreEqual(2, testRunDisplayData.TestRunStep[0].ExecutionStatusId, "TestRunStep 1");
			Assert.AreEqual(1, testRunDisplayData.TestRunStep[1].ExecutionStatusId, "TestRunStep 2");
		}

		/// <summary>
		/// Checks the seeded lookup counts, adds one custom type, status, priority and severity,
		/// and then imports three incidents that use them.
		/// </summary>
		[Test]
		[ElsaLixCase(153)]
		public void _10_ImportIncidents()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//First check the existing incident types, statuses, priorities and severities
			SpiraImport.IncidentData incidentData = spiraImport.RetrieveIncidentTypes();
			// These counts match the seeded lookup tables. The custom entries added next would
			// change these numbers on a later run if cleanup had not removed them.
			Assert.AreEqual(incidentData.IncidentType.Count, 8);
			incidentData = spiraImport.RetrieveIncidentStatuses();
			Assert.AreEqual(incidentData.IncidentStatus.Count, 8);
			incidentData = spiraImport.RetrieveIncidentPriorities();
			Assert.AreEqual(incidentData.IncidentPriority.Count, 4);
			incidentData = spiraImport.RetrieveIncidentSeverities();
			Assert.AreEqual(incidentData.IncidentSeverity.Count, 4);

			//Now create new entries
			int typeId1 = spiraImport.AddIncidentType("Problem");
			int statusId1 = spiraImport.AddIncidentStatus("Indeterminate");
			int priorityId1 = spiraImport.AddIncidentPriority("Not Good", "000000");
			int severityId1 = spiraImport.AddIncidentSeverity("Difficult", "000000");

			//Now some incidents, some closed, some not
			incidentId1 = spiraImport.AddIncident(typeId1, -1, -1, statusId1, "New Incident", "This is a test new incident", -1, -1, -1, DateTime.Now, false);
			incidentId2 = spiraImport.AddIncident(typeId1, priorityId1, -1, statusId1, "Open Issue", "This is a test open issue", -1, userId1, userId2, DateTime.Now, false);
			// The final true closes this incident, so it gets a closed date. It is also linked to
			// the failed run step saved in _09.
			incidentId3 = spiraImport.AddIncident(typeId1, priorityId1, severityId1, statusId1, "Closed Bug", "This is a test closed bug", testRunStepId2, userId1, userId2, DateTime.Now, true);

			//Now give the first incident a custom property value
			spiraImport.AddCustomProperties(incidentId1, 3, "test value", "", "", "", "", "", "", "", "", "", 1, -1, -1, -1, -1, -1, -1, -1, -1, -1);

			//Now give two different resolutions to the last incident
			spiraImport.AddIncidentResolution(incidentId3, "Resolution 1", DateTime.Now.AddSeconds(-2), 2);
			spiraImport.AddIncidentResolution(incidentId3, "Resolution 2", DateTime.Now.AddSeconds(2), 2);

			//Now retrieve them and verify that they were saved correctly
			incidentData = spiraImport.RetrieveIncidentById(incidentId1);
			Assert.AreEqual(typeId1, incidentData.Incident[0].IncidentTypeId, "IncidentTypeId");
			Assert.AreEqual(statusId1, incidentData.Incident[0].IncidentStatusId, "");
			Assert.AreEqual("New Incident", incidentData.Incident[0].Name, "Name");
			Assert.IsTrue(incidentData.Incident[0].IsClosedDateNull(), "IsClosedDateNull");
			Assert.AreEqual("Fred Bloggs", incidentData.Incident[0].OpenerName, "OpenerName");
			Assert.IsTrue(incidentData.Incident[0].IsOwnerNameNull(), "IsOwnerNameNull");
			Assert.AreEqual(0, incidentData.IncidentResolution.Count);

			incidentData = spiraImport.RetrieveIncidentById(incidentId2);
			Assert.AreEqual(typeId1, incidentData.Incident[0].IncidentTypeId, "IncidentTypeId");
			Assert.AreEqual(statusId1, incidentData.Incident[0].IncidentStatusId, "IncidentStatusId");
			Assert.AreEqual("Open Issue", incidentData.Incident[0].Name, "Name");
			Assert.IsTrue(incidentData.Incident[0].IsClosedDateNull(), "IsClosedDateNull");
			Assert.AreEqual("Adam Ant", incidentData.Incident[0].OpenerName, "OpenerName");
			Assert.AreEqual(incidentData.Incident[0].OwnerName, "Martha T Muffin", "OwnerName");
			Assert.AreEqual(0, incidentData.IncidentResolution.Count);

			incidentData = spiraImport.RetrieveIncidentById(incidentId3);
			Assert.AreEqual(typeId1, incidentData.Incident[0].IncidentTypeId, "IncidentTypeId");
			Assert.AreEqual(statusId1, incidentData.Incident[0].IncidentStatusId, "IncidentStatusId");
			Assert.AreEqual(priorityId1, incidentData.Incident[0].PriorityId, "PriorityId");
			Assert.AreEqual(severityId1, incidentData.Incident[0].SeverityId, "SeverityId");
			Assert.AreEqual("Closed Bug", incidentData.Incident[0].Name, "Name");
			Assert.IsFalse(incidentData.Incident[0].IsClosedDateNull(), "IsClosedDateNull");
			Assert.AreEqual("Adam Ant", incidentData.Incident[0].OpenerName, "OpenerName");
			Assert.AreEqual("Martha T Muffin", incidentData.Incident[0].OwnerName, "OwnerName");
			Assert.AreEqual(2, incidentData.IncidentResolution.Count);
			//Make sure resolutions are returned in reverse order
			Assert.AreEqual("Resolution 2", incidentData.IncidentResolution[0].Resolution);
			Assert.AreEqual("Resolution 1", incidentData.IncidentResolution[1].Resolution);

			//Close the connection
			spiraImport.Disconnect();
		}

		/// <summary>
		/// Adds two test sets and maps two test cases into the first one.
		/// </summary>
		[Test]
		[ElsaLixCase(353)]
		public void _11_ImportTestSets()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Now add some sample test sets
			testSetId1 = spiraImport.AddTestSet(-1, -1, 2, -1, 1, "Test Set 1", "", DateTime.Now, true);
			TestSet testSetAdapter = new TestSet();
			TestSetData testSetData = testSetAdapter.RetrieveById(testSetId1);
			Assert.AreEqual(testSetId1, testSetData.TestSet[0].TestSetId, "TestSetId");
			Assert.AreEqual(1, testSetData.TestSet[0].Position, "Position");
			Assert.AreEqual("Fred Bloggs", testSetData.TestSet[0].CreatorName, "CreatorName");
			Assert.AreEqual("Test Set 1", testSetData.TestSet[0].Name, "Name");
			Assert.AreEqual("Not Started", testSetData.TestSet[0].TestSetStatusName, "TestSetStatusName");
			Assert.IsTrue(testSetData.TestSet[0].IsDescriptionNull(), "Description");
			Assert.IsTrue(testSetData.TestSet[0].IsReleaseIdNull());
			Assert.IsTrue(testSetData.TestSet[0].IsOwnerNameNull(), "OwnerName");
			Assert.IsTrue(testSetData.TestSet[0].IsPlannedDateNull(), "PlannedDate");
			Assert.IsTrue(testSetData.TestSet[0].IsExecutionDateNull(), "ExecutionDate");

			// Passes 3 as the owner, matching USER_ID_JOE_SMITH, and a planned date one day ahead.
			// The owner name and a non-null planned date are asserted below.
			testSetId2 = spiraImport.AddTestSet(testSetId1, -1, 2, 3, 2, "Test Set 2", "Test Set 2 Description", DateTime.Now.AddDays(1), false);
			testSetData = testSetAdapter.RetrieveById(testSetId2);
			Assert.AreEqual(testSetId2, testSetData.TestSet[0].TestSetId, "TestSetId");
			Assert.AreEqual(1, testSetData.TestSet[0].Position, "Position");
			Assert.AreEqual("Fred Bloggs", testSetData.TestSet[0].CreatorName, "CreatorName");
			Assert.AreEqual("Test Set 2", testSetData.TestSet[0].Name, "Name");
			Assert.AreEqual("In Progress", testSetData.TestSet[0].TestSetStatusName, "TestSetStatusName");
			Assert.AreEqual("Test Set 2 Description", testSetData.TestSet[0].Description, "Description");
			Assert.IsTrue(testSetData.TestSet[0].IsReleaseIdNull());
			Assert.AreEqual("Joe P Smith", testSetData.TestSet[0].OwnerName, "OwnerName");
			Assert.IsFalse(testSetData.TestSet[0].IsPlannedDateNull(), "PlannedDate");
			Assert.IsTrue(testSetData.TestSet[0].IsExecutionDateNull(), "ExecutionDate");

			//Now add some test cases to the set
			spiraImport.AddTestSetTestCaseMapping(testSetId1, testCaseId1);
			spiraImport.AddTestSetTestCaseMapping(testSetId1, testCaseId2);
			TestCase testCaseAdapter = new TestCase();
			// The mapped cases are expected back in the order they were added.
			TestCaseData testCaseData = testCaseAdapter.RetrieveByTestSetId(newProjectId, testSetId1, -1);
			Assert.AreEqual(2, testCaseData.TestCase.Count);
			Assert.AreEqual("Test Case 1", testCaseData.TestCase[0].Name);
			Assert.AreEqual("Test Case 2", testCaseData.TestCase[1].Name);
		}

		/// <summary>
		/// Stores a small in-memory payload as an attachment of test case 1 and reads back its
		/// metadata.
		/// </summary>
		[Test]
		[ElsaLixCase(354)]
		public void _12_ImportAttachments()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Get a unicode byte array of some text to simulate attachment
			UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
			// UnicodeEncoding is UTF-16, so these 33 characters encode to 66 bytes; GetBytes adds
			// no byte-order mark. The stored Size is expected to be 1, not 66.
			byte[] fileContents = unicodeEncoding.GetBytes("Test Attachment Data To Be Stored");

			//Now add an attachment to an artifact
			spiraImport.AddAttachment("test_data.xls", "Sample Test Case Attachment", 2, fileContents, testCaseId1, 2);

			//Check the attachment was stored
			Attachment attachmentAdapter = new Attachment();
			AttachmentData attachmentData = attachmentAdapter.RetrieveByTestCaseId(testCaseId1);
			Assert.AreEqual(1, attachmentData.Attachment.Count);
			Assert.AreEqual("test_data.xls", attachmentData.Attachment[0].Filename);
			Assert.AreEqual("Sample Test Case Attachment", attachmentData.Attachment[0].Description);
			Assert.AreEqual("Fred Bloggs", attachmentData.Attachment[0].AuthorName);
			Assert.AreEqual(1, attachmentData.Attachment[0].Size);
		}

		/// <summary>
		/// Updates requirement 3, first imported in _05. The asserts show that the second and third
		/// arguments set the scope level and importance, 3 and 1 here, and the last argument the
		/// author.
		/// </summary>
		[Test]
		[ElsaLixCase(154)]
		public void _13_UpdateRequirements()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Update a requirement
			spiraImport.UpdateRequirement(requirementId3, 3, 1, "Modified Requirement 2", userId2);
			Requirement requirementAdapter = new Requirement();
			RequirementData requirementData = requirementAdapter.RetrieveById(0, newProjectId, requirementId3);
			Assert.AreEqual("Modified Requirement 2", requirementData.Requirement[0].Name);
			Assert.AreEqual(3, requirementData.Requirement[0].ScopeLevelId);
			Assert.AreEqual("Martha T Muffin", requirementData.Requirement[0].AuthorName);
			Assert.AreEqual(1, requirementData.Requirement[0].ImportanceId);
		}

		/// <summary>
		/// Test case 4's status stays 3 after the update, so renaming and reassigning do not touch
		/// its execution status.
		/// </summary>
		[Test]
		[ElsaLixCase(155)]
		public void _14_UpdateTestCases()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Update a test case
			spiraImport.UpdateTestCase(testCaseId4, "Modified Test Case 4", userId1, -1);

			//Now check they've been imported okay
			TestCase testCaseAdapter = new TestCase();
			TestCaseData testCaseData = testCaseAdapter.RetrieveById(0, newProjectId, testCaseId4);
			Assert.AreEqual("Modified Test Case 4", testCaseData.TestCase[0].Name);
			Assert.AreEqual(3, testCaseData.TestCase[0].ExecutionStatusId);
			Assert.AreEqual("Adam Ant", testCaseData.TestCase[0].AuthorName);
			// Passing -1 as the owner in an update leaves the owner null. Adding a folder with -1
			// in _06 gave the logged-in account instead.
			Assert.IsTrue(testCaseData.TestCase[0].IsOwnerNameNull());
		}

		/// <summary>
		/// Round-trips the dataset: the incident is read, its row is edited and a resolution row is
		/// added on the client, and then the whole dataset is passed to UpdateIncident.
		/// </summary>
		[Test]
		[ElsaLixCase(156)]
		public void _15_UpdateIncidents()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Amend a previously added incident
			SpiraImport.IncidentData incidentData = spiraImport.RetrieveIncidentById(incidentId2);
			incidentData.Incident[0].IncidentTypeId = 6;
			incidentData.Incident[0].IncidentStatusId = 4;
			incidentData.Incident[0].Name = "Fixed Issue";
			// The new resolution row is tied to the incident row, so it is saved under incident 2.
			// Incident 2 had no resolutions before.
			incidentData.IncidentResolution.AddIncidentResolutionRow(incidentData.Incident[0], 3, "Now needs to be retested", DateTime.Now, "");

			//Now update the incident
			spiraImport.UpdateIncident(incidentData);

			//Check that it was updated
			incidentData = spiraImport.RetrieveIncidentById(incidentId2);
			Assert.AreEqual(6, incidentData.Incident[0].IncidentTypeId);
			Assert.AreEqual(4, incidentData.Incident[0].IncidentStatusId);
			Assert.AreEqual("Fixed Issue", incidentData.Incident[0].Name);
			Assert.AreEqual("Now needs to be retested", incidentData.IncidentResolution[0].Resolution);
		}

		/// <summary>
		/// Reads from the seeded project 1, not the imported one, so the expected ids and values
		/// come from seed data.
		/// </summary>
		[Test]
		[ElsaLixCase(137)]
		public void _16_RetrieveNewIncidents()
		{
			//First need to authenticate and connect (use data from the LISA Sample Project)
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(1);
			// Only incidents newer than this date are expected: four are returned, and the first
			// is incident 57.
			SpiraImport.IncidentData incidentData = spiraImport.RetrieveNewIncidents(DateTime.Parse("12/9/2003"));

			//Check the returned dataset contents
			Assert.AreEqual(4, incidentData.Incident.Count);
			Assert.AreEqual(57, incidentData.Incident[0].IncidentId);
			Assert.AreEqual("Test Change Request", incidentData.Incident[0].Name);
			Assert.AreEqual(7, incidentData.Incident[0].IncidentTypeId);
			Assert.AreEqual(7, incidentData.Incident[0].IncidentStatusId);
			Assert.AreEqual(3, incidentData.Incident[0].PriorityId);
			Assert.AreEqual("Duplicate", incidentData.Incident[0].Description);
			Assert.IsTrue(incidentData.Incident[0].IsClosedDateNull());
			Assert.AreEqual(3, incidentData.Incident[0].OpenerId);
			Assert.AreEqual(0, incidentData.IncidentResolution.Count);

			incidentData = spiraImport.RetrieveIncidentById(59);
			Assert.AreEqual(59, incidentData.Incident[0].IncidentId);
			Assert.AreEqual("Sample Risk 1", incidentData.Incident[0].Name);
			Assert.AreEqual(8, incidentData.Incident[0].IncidentTypeId);
			Assert.AreEqual(2, incidentData.Incident[0].IncidentStatusId);
			Assert.AreEqual(1, incidentData.Incident[0].PriorityId);
			Assert.AreEqual("Description of Risk 1", incidentData.Incident[0].Description);
			Assert.IsTrue(incidentData.Incident[0].IsClosedDateNull());
			Assert.AreEqual(2, incidentData.Incident[0].OpenerId);
			Assert.AreEqual(0, incidentData.IncidentResolution.Count);

			spiraImport.Disconnect();
		}

		/// <summary>
		/// Defines two requirement custom properties in the new project, gives one of them a value
		/// list, and then sets, reads and updates values on requirement 2.
		/// </summary>
		[Test]
		[ElsaLixCase(270)]
		public void _17_ImportCustomProperties()
		{
			//First need to authenticate and connect
			spiraImport.Authenticate("fredbloggs", "fredbloggs");
			spiraImport.ConnectToProject(newProjectId);

			//Verify that no custom properties exist yet (only officially supported artifacts have default records)
			SpiraImport.CustomPropertyData customPropertyData = spiraImport.RetrieveProjectCustomProperties(SpiraImport.ArtifactType.Requirement, false);
			// The new project starts with no requirement custom properties, so the returned
			// dataset is empty and the new rows can be added straight to it.
			Assert.AreEqual(0, customPropertyData.ProjectCustomProperty.Count);

			//Create a couple of new custom properties
			customPropertyData.ProjectCustomProperty.AddProjectCustomPropertyRow(1, newProjectId, 1, "Source", "", -1, "");
			customPropertyData.ProjectCustomProperty.AddProjectCustomPropertyRow(11, newProjectId, 1, "Req Type", "", -1, "");
			spiraImport.SaveProjectCustomPropertiesProperties(customPropertyData);

			//Re-load project custom properties and verify that they are present
			customPropertyData = spiraImport.RetrieveProjectCustomProperties(SpiraImport.ArtifactType.Requirement, false);
			Assert.AreEqual(2, customPropertyData.ProjectCustomProperty.Count);

			//Add two custom property value entries (so we have a valid nvarchar value)
			int value01 = spiraImport.AddCustomPropertyValue(11, SpiraImport.ArtifactType.Requirement, "Feature", true);
			int value02 = spiraImport.AddCustomPropertyValue(11, SpiraImport.ArtifactType.Requirement, "Technical Quality", true);

			//Add custom property values to an existing artifact
			spiraImport.AddCustomProperties(requirementId2, 1, "End User", "", "", "", "", "", "", "", "", "", value02, -1, -1, -1, -1, -1, -1, -1, -1, -1);

			//Now verify that they are properly retrieved
			customPropertyData = spiraImport.RetrieveArtifactCustomProperties(requirementId2, 1);
			Assert.AreEqual(2, customPropertyData.ProjectCustomProperty.Count);
			Assert.AreEqual("Source", customPropertyData.ProjectCustomProperty[0].Alias);
			Assert.AreEqual("Req Type", customPropertyData.ProjectCustomProperty[1].Alias);
			Assert.AreEqual(2, customPropertyData.CustomPropertyValue.Count);
			Assert.AreEqual("Feature", customPropertyData.CustomPropertyValue[0].Name);
			Assert.AreEqual("Technical Quality", customPropertyData.CustomPropertyValue[1].Name);
			Assert.AreEqual(1, customPropertyData.ArtifactCustomProperty.Count);
			Assert.AreEqual("End User", customPropertyData.ArtifactCustomProperty[0].Text01);
			Assert.AreEqual(value02, customPropertyData.ArtifactCustomProperty[0].List01);

			//Now update the artifact, reloading the properties in between updates
			customPropertyData = spiraImport.RetrieveArtifactCustomProperties(requirementId2, 1);
			customPropertyData.ArtifactCustomProperty[0].Text01 = "Reseller";
			customPropertyData.ArtifactCustomProperty[0].List01 = value01;
			spiraImport.UpdateArtifactCustomProperties(customPropertyData, 1, 2);

			//Check that update worked correctly
			customPropertyData = spiraImport.RetrieveArtifactCustomProperties(requirementId2, 1);
			Assert.AreEqual(2, customPropertyData.ProjectCustomProperty.Count);
			Assert.AreEqual("Source", customPropertyData.ProjectCustomProperty[0].Alias);
			Assert.AreEqual("Req Type", customPropertyData.ProjectCustomProperty[1].Alias);
			Assert.AreEqual(2, customPropertyData.CustomPropertyValue.Count);
			Assert.AreEqual("Feature", customPropertyData.CustomPropertyValue[0].Name);
			Assert.AreEqual("Technical Quality", customPropertyData.CustomPropertyValue[1].Name);
			Assert.AreEqual(1, customPropertyData.ArtifactCustomProperty.Count);
			Assert.AreEqual("Reseller", customPropertyData.ArtifactCustomProperty[0].Text01);
			Assert.AreEqual(value01, customPropertyData.ArtifactCustomProperty[0].List01);

			//Close the connection
			spiraImport.Disconnect();
		}

		/// <summary>
		/// A collection name that is not stored yet comes back as one collection row with no
		/// entries. New entries are then added under that row and saved by name.
		/// </summary>
		[Test]
		[ElsaLixCase(273)]
		public void _18_DataMapping()
		{
			//Retrieve an unknown data collection (returns empty)
			SpiraImport.DataMappingData dataMappingData = spiraImport.RetrieveDataMappingEntries("ElsaLix.TestSuite");
			Assert.AreEqual(1, dataMappingData.DataMappingCollection.Count);
			Assert.AreEqual("ElsaLix.TestSuite", dataMappingData.DataMappingCollection[0].Name);
			Assert.AreEqual(0, dataMappingData.DataMappingEntry.Count);

			//Add a couple of data mapping entries
			dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int01", "ext01", "");
			dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int02", "ext02", "");
			spiraImport.SaveDataMappingEntries("ElsaLix.TestSuite", dataMappingData);

			//Reload and verify
			dataMappingData = spiraImport.RetrieveDataMappingEntries("ElsaLix.TestSuite");
			Assert.AreEqual(1, dataMappingData.DataMappingCollection.Count);
			Assert.AreEqual(2, dataMappingData.DataMappingEntry.Count);
			Assert.AreEqual("int01", dataMappingData.DataMappingEntry[0].InternalKey);
			Assert.AreEqual("ext01", dataMappingData.DataMappingEntry[0].ExternalKey);

			//Add a new mapping and save
			dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int03", "ext03", "");
			// After saving again, the reload must hold three entries, so the new entry is added to
			// the earlier ones.
			spiraImport.SaveDataMappingEntries("ElsaLix.TestSuite", dataMappingData);

			//Reload the data collection (returns 3 records)
			dataMappingData = spiraImport.RetrieveDataMappingEntries("ElsaLix.TestSuite");
			Assert.AreEqual(1, dataMappingData.DataMappingCollection.Count);
			Assert.AreEqual(3, dataMappingData.DataMappingEntry.Count);

			//Make sure we can't have non-unique keys
			bool nonUnique = false;
			// The duplicate checks run in the local DataSet. Its unique constraints on the
			// internal key and on the external key throw ConstraintException when the row is
			// added, with no service call involved.
			try
			{
				dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int01", "ext04", "");
			}
			catch (ConstraintException)
			{
				nonUnique = true;
			}
			Assert.IsTrue(nonUnique, "Should not allow non-unique internal keys");
			nonUnique = false;
			try
			{
				dataMappingData.DataMappingEntry.AddDataMappingEntryRow(dataMappingData.DataMappingCollection[0], "int04", "ext01", "");
			}
			catch (ConstraintException)
			{
				nonUnique = true;
			}
			Assert.IsTrue(nonUnique, "Should not allow non-unique external keys");
		}

		[Test]
		[ElsaLixCase(333)]
		public void _19_DataSyncLastRunInfo()
		{
			// Dates are compared through ToString, which leaves out milliseconds, so the stored
			// value only has to match to the second.
			DateTime currentDate = DateTime.Now;

			//Record a general update
			spiraImport.SaveRunSuccess("TestDataSync1", currentDate);
			Assert.AreEqual(currentDate.ToString(), spiraImport.RetrieveLastRunDate("TestDataSync1").ToString());
			currentDate = DateTime.Now;
			spiraImport.SaveRunSuccess("TestDataSync1", currentDate);
			Assert.AreEqual(currentDate.ToString(), spiraImport.RetrieveLastRunDate("TestDataSync1").ToString());

			//Record a warning
			currentDate = DateTime.Now;
			spiraImport.SaveRunWarning("TestDataSync2", currentDate);
			Assert.AreEqual(currentDate.ToString(), spiraImport.RetrieveLastRunDate("TestDataSync2").ToString());
			currentDate = DateTime.Now;
			spiraImport.SaveRunWarning("TestDataSync2", currentDate);
			Assert.AreEqual(currentDate.ToString(), spiraImport.RetrieveLastRunDate("TestDataSync2").ToString());

			//Record an error (always updates)
			currentDate = DateTime.Now;
			// For a system that has never recorded a success, a failure leaves the last run date
			// at 1/1/1990. After a success, a later failure keeps the success date.
			spiraImport.SaveRunFailure("TestDataSync3");
			DateTime defaultDate = DateTime.Parse("1/1/1990");
			Assert.AreEqual(defaultDate.ToString(), spiraImport.RetrieveLastRunDate("TestDataSync3").ToString());
			currentDate = DateTime.Now;
			spiraImport.SaveRunSuccess("TestDataSync3", currentDate);
			Assert.AreEqual(currentDate.ToString(), spiraImport.RetrieveLastRunDate("TestDataSync3").ToString());
			spiraImport.SaveRunFailure("TestDataSync3");
			Assert.AreEqual(currentDate.ToString(), spiraImport.RetrieveLastRunDate("TestDataSync3").ToString());

		}


		/// <summary>
		/// Runs last because _XX_ sorts after the numbered tests. The data mapping and sync tables
		/// are cleared whole, not just this fixture's rows.
		/// </summary>
		[Test]
		public void _XX_CleanUp()
		{
			base.ExecuteNonQuery("DELETE FROM TST_DATA_MAPPING_ENTRY");
			base.ExecuteNonQuery("DELETE FROM TST_DATA_MAPPING_COLLECTION");
			base.ExecuteNonQuery("DELETE FROM TST_DATA_SYNC_SYSTEM");
			Project projectAdapter = new Project();
			// The project is deleted before the users so that its rows, which reference the
			// imported users, are gone first.
			projectAdapter.Delete(USER_ID_FRED_BLOGGS, newProjectId);
			base.ExecuteNonQuery("DELETE FROM TST_USER WHERE USER_ID = " + userId1.ToString());
			base.ExecuteNonQuery("DELETE FROM TST_USER WHERE USER_ID = " + userId2.ToString());
			// Removes the history written since Init recorded its starting point, including
			// entries left by the deletions above.
			base.ExecuteNonQuery("DELETE FROM TST_ARTIFACT_HISTORY WHERE ARTIFACT_HISTORY_ID > " + lastArtifactHistoryId.ToString());
		}
	}
}
