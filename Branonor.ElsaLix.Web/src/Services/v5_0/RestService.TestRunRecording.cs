using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.Script.Serialization;
using System.Net;
using System.Data.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
	/// <summary>
	/// The RESTUL API service implementaion
	/// </summary>
	/// <remarks>This partial class file contains the web methods that implement the
	/// methods defined in the interface. The other methods are in the other partial class files, one
	/// for each business-entity type</remarks>
	public partial class RestService : RestServiceBase, IRestService
	{
		#region TestRun Operations

		/// <summary>
		/// Records one or more automated test runs. If the runs are associated with test cases, the automated
		/// test connector framework will automatically create a new test set, assign the test cases to it, and log
		/// the results. if the test runs are not associated with test cases, then the system will create a 'default'
		/// test case that will be used to store the results, as well as a new release - if a default one isn't already
		/// in place.
		/// <param name="project_id">The id of the project to record the test run in</param>
		/// <param name="remoteTestRuns">The list of test run results to record (and their associated steps)</param>
		/// </summary>
		/// <returns>The list of recorded test runs</returns>
		/// <remarks>Automatically populates the version number, the revision and the creator id fields - but can't be set from the client</remarks>
		/// <exception cref="FaultException{ExceptionDetail}">Returned if the record fails (validation, DB exception, etc.)</exception>
		/// <exception cref="WebFaultException">Thrown when the current user doesn't have access to the test run permissions</exception>
		public List<RemoteAutomatedTestRun> TestRun_RecordAutomated2(string project_id, List<RemoteAutomatedTestRun> remoteTestRuns)
		{
			const string METHOD_NAME = CLASS_NAME + "TestRun_RecordAutomated2";

			Logger.LogEnteringEvent(METHOD_NAME);

			//Check that each test run has a runner name sent in
			foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
			{
				// Every run is checked for a runner name before any sign-in check or write, so a
				// single run without one rejects the whole batch and nothing is recorded.
				if (String.IsNullOrEmpty(remoteTestRun.RunnerName))
				{
					Logger.LogExitingEvent(METHOD_NAME);
					Logger.Flush();
					throw CreateFault("ArgumentMissing", Resources.Messages.Services_RunnerNameMissing);
				}
			}

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)AuthenticatedUserId;

			//Make sure a user cannot access a project not associated with their account
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			ProjectManager projMgr = new ProjectManager();
			// Membership of the project is checked first, so a user cannot name another project's
			// id to reach IsAuthorized for it.
			if (!projMgr.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the current user has access to add to the test runs
			//The WCF layer will handle the project level permissions themselves, so we need to make
			//sure they can't come in through a different door
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Full))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
			}

			// Runs are recorded one at a time, so a failure partway through leaves the earlier
			// runs saved; the catch only logs the error and rethrows it.
			try
			{
				TestRunManager testRunMgr = new TestRunManager();
				CustomPropertyManager customPropManager = new CustomPropertyManager();
				TemplateManager templateManager = new TemplateManager();
				int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				//Loop through the test runs and record individually since they are separate
				foreach (RemoteAutomatedTestRun remoteTestRun in remoteTestRuns)
				{
					//Set some defaults that are not required by the service
					int testerId = userId;
					// The tester defaults to the signed-in user unless the client names a tester.
					if (remoteTestRun.TesterId.HasValue)
					{
						testerId = remoteTestRun.TesterId.Value;
					}
					// A format id of zero or less counts as unset and becomes 1 before it is cast
					// to TestRunFormatEnum below.
					if (remoteTestRun.TestRunFormatId < 1)
					{
						remoteTestRun.TestRunFormatId = 1;     //Default removeTestRun content format
					}

					//Set some other Nullable attributes to their non-null equivalent
					DateTime endDate = DateTime.UtcNow;
					// Record receives non-null values, so missing runner fields are replaced with
					// placeholder text, a zero assert count and an end date of now in UTC.
					string runnerTestName = "Unknown?";
					string runnerMessage = "Nothing Reported";
					string runnerStackTrace = "Nothing Reported";
					int runnerAssertCount = 0;
					if (remoteTestRun.EndDate.HasValue)
					{
						endDate = remoteTestRun.EndDate.Value;
					}
					if (!String.IsNullOrEmpty(remoteTestRun.RunnerTestName))
					{
						runnerTestName = remoteTestRun.RunnerTestName;
					}
					if (!String.IsNullOrEmpty(remoteTestRun.RunnerMessage))
					{
						runnerMessage = remoteTestRun.RunnerMessage;
					}
					if (!String.IsNullOrEmpty(remoteTestRun.RunnerStackTrace))
					{
						runnerStackTrace = remoteTestRun.RunnerStackTrace;
					}
					if (remoteTestRun.RunnerAssertCount.HasValue)
					{
						runnerAssertCount = remoteTestRun.RunnerAssertCount.Value;
					}

					//if we have test run steps, convert them to the format the business expects.
					List<TestRunStepInfo> testRunStepsInfo = null;
					// A null or empty step list is passed to Record as null, not as an empty list.
					if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
					{
						testRunStepsInfo = new List<TestRunStepInfo>();
						for (int i = 0; i < remoteTestRun.TestRunSteps.Count; i++)
						{
							RemoteTestRunStep testRunStep = remoteTestRun.TestRunSteps[i];
							TestRunStepInfo testRunStepInfo = new TestRunStepInfo();
							testRunStepInfo.TestStepId = testRunStep.TestStepId;
							testRunStepInfo.Description = testRunStep.Description;
							testRunStepInfo.ExpectedResult = testRunStep.ExpectedResult;
							testRunStepInfo.SampleData = testRunStep.SampleData;
							testRunStepInfo.ActualResult = testRunStep.ActualResult;
							testRunStepInfo.ExecutionStatusId = testRunStep.ExecutionStatusId;
							// A position below 1 is taken as unset and replaced by its one-based
							// index, so three unpositioned steps get 1, 2 and 3. The remote step
							// is changed as well, so the returned list shows the filled-in
							// position.
							if (testRunStep.Position < 1)
							{
								testRunStep.Position = i + 1;
							}
							testRunStepInfo.Position = testRunStep.Position;
							testRunStepsInfo.Add(testRunStepInfo);
						}
					}

					//Now record the test run and determine the artifact id
					int testRunId = testRunMgr.Record(
						projectId, testerId, remoteTestRun.TestCaseId, remoteTestRun.ReleaseId,
						remoteTestRun.TestSetId, remoteTestRun.TestSetTestCaseId, remoteTestRun.StartDate, endDate, remoteTestRun.ExecutionStatusId, remoteTestRun.RunnerName,
						runnerTestName, runnerAssertCount, runnerMessage, runnerStackTrace, remoteTestRun.AutomationHostId,
						remoteTestRun.AutomationEngineId, remoteTestRun.BuildId, (TestRun.TestRunFormatEnum)remoteTestRun.TestRunFormatId,
						testRunStepsInfo, false);

					//Now add any custom property values using the artifact id
					ArtifactCustomProperty artifactCustomProperty = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);
					// Custom properties are applied only after the run has been recorded, because
					// they are keyed by the new test run id. A validation failure throws here, so
					// runs earlier in the list, and this run itself, stay recorded.
					var validationResults = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestRun, projectId, Artifact.ArtifactTypeEnum.TestRun, testRunId, templateId);
					//If we have validation messages, throw exception now
					if (validationResults != null && validationResults.Count > 0)
					{
						throw CreateValidationException(validationResults);
					}
					customPropManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

					// Now update the return values with the test run id
					remoteTestRun.TestRunId = testRunId;

					//Update the steps within the collection with the record test run-step id (within the collection)
					if (remoteTestRun.TestRunSteps != null && remoteTestRun.TestRunSteps.Count > 0)
					{
						// testRunStepsInfo is non-null here because it was built under the same
						// condition; the step ids it carries are read back after Record has run,
						// so this loop must stay after the Record call.
						foreach (TestRunStepInfo testRunStep in testRunStepsInfo)
						{
							// Steps are matched back by Position, which is why positions below 1
							// were filled in as index + 1 earlier; if two steps share a position,
							// only the first matching remote step receives an id.
							RemoteTestRunStep existingTestRunStep = remoteTestRun.TestRunSteps.FirstOrDefault(r => r.Position == testRunStep.Position);
							if (existingTestRunStep != null)
							{
								existingTestRunStep.TestRunStepId = testRunStep.TestRunStepId;
							}
						}
					}
				}

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteTestRuns;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
		}

		/// <summary>
		/// Records one or more manual test runs into a new/next pending test run set. All test runs will get associated with the product (if not
		/// already in it) and a pending test run set.
		/// </summary>
		/// <param name="project_id">The id of the project to record the test runs in</param>
		/// <param name="end_date">
		/// The end-date to save the test runs with. This is used by the Windows Service when storing mobile
		/// offline test run packets where the tests have a date, and the associated resulting test set or test runs
		/// need to be set to the same date (or end of day date)
		/// </param>
		/// <param name="remoteTestRuns">The list of test runs to record (and their associated steps)</param>
		/// <returns>Refreshed list of test runs</returns>
		/// <exception cref="FaultException{ExceptionDetail}">Returned if the record fails (validation, DB exception, etc.)</exception>
		/// <exception cref="WebFaultException">Thrown when the current user doesn't have 
		/// permissions to update the test run</exception> 
		public List<RemoteManualTestRun> TestRun_Save(string project_id, string end_date, List<RemoteManualTestRun> remoteTestRuns)
		{
			const string METHOD_NAME = CLASS_NAME + "TestRun_Save";

			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Make sure we have a valid userId (so that we know the tester and also are authenticated)
			int? userId = AuthenticatedUserId;
			if (userId == null)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}

			//Make sure a user cannot access a project not associated with their account
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			// The end date is parsed before the project check, so a badly formed date fails even
			// for a project the user cannot access.
			DateTime? endDateConv = RestUtils.ConvertToDateTimeNullable(end_date, "end_date");
			ProjectManager projMgr = new ProjectManager();
			if (!projMgr.RetrieveForUser((int)userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the current user has access to change the test run
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Full))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
			}

			//Make sure we have a list
			if (remoteTestRuns == null || remoteTestRuns.Count == 0)
			{
				// Empty input is rejected only after the sign-in and permission checks, and before
				// anything is written.
				throw new WebFaultException<string>(Resources.Messages.Services_NoDataProvided, HttpStatusCode.BadRequest);
			}

			try
			{
				//We need the current project's template (for custom properties)
				TemplateManager templateManager = new TemplateManager();
				int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

				TestRunManager testRunMgr = new TestRunManager();
				CustomPropertyManager customPropManager = new CustomPropertyManager();

				//Convert to an internal TestRunsPending object. First populate a pending container with the data from the
				//first test run.
				TestRunsPending testRunsPending = new TestRunsPending();

				//The outgoing manual test run collection that we will return
				List<RemoteManualTestRun> testRunsOut = new List<RemoteManualTestRun>();

				// The pending container is first filled from the whole incoming list; the loop
				// below then applies each run's data by index, so list order must match the order
				// of testRunsPending.TestRuns.
				UpdateFunctions.UpdatePendingTestRun(testRunsPending, remoteTestRuns, projectId, (int)userId);

				//Now update the collection with the data from the remote test runs
				for (int i = 0; i < remoteTestRuns.Count; i++)
				{
					RemoteManualTestRun remoteTestRun = remoteTestRuns[i];

					//If the tester id is not set, assume it is the current user
					if (remoteTestRun.TesterId == null)
					{
						// A missing tester becomes the current user; this changes the caller's
						// object as well.
						remoteTestRun.TesterId = userId;
					}

					UpdateFunctions.UpdateManualTestRunData(testRunsPending, remoteTestRun);
					// The status of run i is updated by its index in the pending container, using
					// the optional end date so that the stored runs can carry the client's date.
					testRunMgr.UpdateExecutionStatus(projectId, (int)userId, testRunsPending, i, endDateConv, false, true, true);
				}

				//Save the pending test runs
				testRunMgr.Save(testRunsPending, projectId, false);

				//We need the id of the pending test run we created
				int testRunsPendingId = testRunsPending.TestRunsPendingId;

				// This second pass runs after Save because only then do the pending runs hold
				// their database test run ids.
				for (int i = 0; i < remoteTestRuns.Count; i++)
				{
					RemoteManualTestRun remoteTestRun = remoteTestRuns[i];

					//Add the test run id to the remote test run so that the calling code can reference the test runs
					remoteTestRun.TestRunId = testRunsPending.TestRuns[i].TestRunId;

					//Now add any custom property values using the artifact id
					ArtifactCustomProperty artifactCustomProperty = null;
					int testRunId = (int)remoteTestRun.TestRunId;
					var validationResults = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteTestRun, projectId, Artifact.ArtifactTypeEnum.TestRun, testRunId, templateId);

					//If we have validation messages, throw exception now
					if (validationResults != null && validationResults.Count > 0)
					{
						// Throwing here leaves the pending set saved and not completed, and runs
						// earlier in the list keep their custom properties.
						throw CreateValidationException(validationResults);
					}
					customPropManager.ArtifactCustomProperty_Save(artifactCustomProperty, (int)userId);

					//Now create the returned dataobject from the business-object
					RemoteManualTestRun remoteTestRunOut = new RemoteManualTestRun();
					PopulationFunctions.PopulateManualTestRun(remoteTestRunOut, testRunsPending.TestRuns[i], projectId);

					//Finally add to the returned collection
					testRunsOut.Add(remoteTestRunOut);
				}

				//Complete the pending test run set so that it's not shown in the UI
				testRunMgr.CompletePending(testRunsPendingId, (int)userId);

				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return testRunsOut;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(METHOD_NAME, exception);
				Logger.Flush();
				throw;
			}
		}

		/// <summary>
		/// Returns the specified test run
		/// </summary>
		/// <param name="project_id">The id of the project</param>
		/// <param name="test_run_id">The id of the test run to retrieve</param>
		/// <returns>The full representation of the test run</returns>
		/// <exception cref="WebFaultException">Thrown when the current user doesn't have access to 
		/// the test run requested or the test run requested does not exist</exception>
		public RemoteTestRun TestRun_RetrieveById(string project_id, string test_run_id)
		{
			const string METHOD_NAME = CLASS_NAME + "TestRun_RetrieveById";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)AuthenticatedUserId;

			//Make sure a user cannot access a project not associated with their account
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testRunId = RestUtils.ConvertToInt32(test_run_id, "test_run_id");
			ProjectManager projMgr = new ProjectManager();
			if (!projMgr.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the current user has access to view test runs
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
			}

			//Get the test run and linked custom properties
			TestRunManager testRunMgr = new TestRunManager();
			CustomPropertyManager customPropManager = new CustomPropertyManager();
			TemplateManager templateManager = new TemplateManager();
			int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

			try
			{
				//Get the test run
				TestRun testRun = testRunMgr.RetrieveByIdWithSteps(testRunId);

				//Make sure that the test run belongs to the specified project
				if (testRun == null || testRun.ProjectId != projectId)
				{
					Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test run");
					Logger.Flush();
					throw new WebFaultException<string>(Resources.Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
				}

				ArtifactCustomProperty artifactCustomProperty = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);
				RemoteTestRun remoteTestRun = new RemoteTestRun();
				PopulationFunctions.PopulateTestRun(remoteTestRun, testRun, projectId);
				PopulationFunctions.PopulateCustomProperties(remoteTestRun, artifactCustomProperty);
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteTestRun;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test run");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}

		/// <summary>
		/// Returns the specified test run with automated test run data
		/// </summary>
		/// <param name="project_id">The id of the project</param>
		/// <param name="test_run_id">The id of the test run to retrieve</param>
		/// <returns>The full representation of the test run</returns>
		/// <exception cref="WebFaultException">Thrown when the current user doesn't have access to 
		/// the test run requested or the test run requested does not exist</exception>
		public RemoteAutomatedTestRun TestRun_RetrieveAutomatedById(string project_id, string test_run_id)
		{
			const string METHOD_NAME = CLASS_NAME + "TestRun_RetrieveAutomatedById";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Make sure we are authenticated
			if (!IsAuthenticated)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			if (!AuthenticatedUserId.HasValue)
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException(HttpStatusCode.Unauthorized);
			}
			int userId = (int)AuthenticatedUserId;

			//Make sure a user cannot access a project not associated with their account
			int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
			int testRunId = RestUtils.ConvertToInt32(test_run_id, "test_run_id");
			ProjectManager projMgr = new ProjectManager();
			if (!projMgr.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
			}

			//Make sure the current user has access to view test runs
			if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.View))
			{
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestRuns, HttpStatusCode.Unauthorized);
			}

			//Get the test run and linked custom properties
			TestRunManager testRunMgr = new TestRunManager();
			CustomPropertyManager customPropManager = new CustomPropertyManager();
			TemplateManager templateManager = new TemplateManager();
			int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

			try
			{
				//Get the test run
				TestRun testRun = testRunMgr.RetrieveByIdWithSteps(testRunId);

				//Make sure that the test run belongs to the specified project
				if (testRun == null || testRun.ProjectId != projectId)
				{
					Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test run");
					Logger.Flush();
					throw new WebFaultException<string>(Resources.Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
				}

				ArtifactCustomProperty artifactCustomProperty = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, testRunId, Artifact.ArtifactTypeEnum.TestRun, true);
				RemoteAutomatedTestRun remoteTestRun = new RemoteAutomatedTestRun();
				PopulationFunctions.PopulateAutomatedTestRun(remoteTestRun, testRun, projectId);
				PopulationFunctions.PopulateCustomProperties(remoteTestRun, artifactCustomProperty);
				Logger.LogExitingEvent(METHOD_NAME);
				Logger.Flush();
				return remoteTestRun;
			}
			catch (ArtifactNotExistsException)
			{
				Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested test run");
				Logger.Flush();
				throw new WebFaultException<string>(Resources.Messages.TestRunDetails_ArtifactNotExists, HttpStatusCode.NotFound);
			}
		}

		#endregion TestRun Operations
	}
}
