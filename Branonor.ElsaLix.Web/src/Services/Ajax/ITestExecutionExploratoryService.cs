using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Ajax.Json;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Services used by the exploratory test execution page: the steps of the run are passed, failed, blocked,
    /// added, cloned, moved and deleted, and incidents and tasks are logged against them. The contract also
    /// carries the operations of the navigation and form contracts.
    /// </summary>
    [ServiceContract(Name = "TestExecutionExploratoryService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    public interface ITestExecutionExploratoryService : INavigationService, IFormService
    {
        /// <summary>
        /// Adds a number of incidents to an existing test-run step if the authorization is valid
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunStepId">The test run step id</param>
        /// <param name="incidentIds">List of incident ids</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void TestExecution_AddIncidentAssociation(Int32 projectId, Int32 testRunStepId, List<Int32> incidentIds);

        /// <summary>
        /// Retrieves a single test run step to show in the right-hand panel
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunStepId">The id of the run step to retrieve</param>
        /// <returns>The test run step data item (read-only)</returns>
        /// <remarks>
        /// We have to return this in our own DataItem format since we're displaying it read-only
        /// and can't use the full format EntityBase
        /// </remarks>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        DataItem RetrieveTestRunStep(Int32 projectId, Int32 testRunStepId);

        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as passed in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        JsonDictionaryOfStrings PassTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testRunStepId, String description, String expectedResult, String sampleData, String actualResult, DateTime startDate, DateTime endDate, int actualDuration, DataItem incidentDataItem);

        /// <summary>
        /// Marks all test run steps (which makes them a test-run step) as passed in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start and end dates of the recording</param>
        /// <param name="endDate">The start and end dates of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <returns>Used for JSON</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        JsonDictionaryOfStrings PassAllTestRunSteps(int projectId, int testRunsPendingId, int testRunId, string actualResult, int testRunStepId, DateTime startDate, DateTime endDate, int actualDuration);

        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as failed in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        JsonDictionaryOfStrings FailTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testRunStepId, String description, String expectedResult, String sampleData, String actualResult, DateTime startDate, DateTime endDate, int actualDuration, DataItem incidentDataItem);

        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as blocked in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result. Required for Blocked/Caution</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        JsonDictionaryOfStrings BlockTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testRunStepId, String description, String expectedResult, String sampleData, String actualResult, DateTime startDate, DateTime endDate, int actualDuration, DataItem incidentDataItem);

        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as NA in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        JsonDictionaryOfStrings NotApplicableTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testRunStepId, String description, String expectedResult, String sampleData, String actualResult, DateTime startDate, DateTime endDate, int actualDuration, DataItem incidentDataItem);

        /// <summary>
        /// Marks a test run step (which makes it a test-run step) as caution in ElsaLix
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or -1 if new</param>
        /// <param name="description">Description</param>
        /// <param name="expectedResult">Expected Results</param>
        /// <param name="sampleData">Sample Data</param>
        /// <param name="actualResult">Actual Result</param>
        /// <param name="startDate">The start date of the recording</param>
        /// <param name="endDate">The end date of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        JsonDictionaryOfStrings CautionTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testRunStepId, String description, String expectedResult, String sampleData, String actualResult, DateTime startDate, DateTime endDate, int actualDuration, DataItem incidentDataItem);

        /// <summary>
        /// We have a wizard that permits easy updating of text fields inside test run.  This function updates a single test run field (inside test run run)
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id or 0 if we're editing the test run itself</param>
        /// <param name="fieldToUpdate">The id of the field to update</param>
        /// <param name="textField">The text of the field to update</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void UpdateTestRunSingleField(int projectId, int testRunsPendingId, int testRunId, int? testRunStepId, int fieldToUpdate, string textField);

        /// <summary>
        /// Called when updating the individual test run step positions within the test-run as a result
        /// of dragging/dropping the steps
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test pending artifact</param>
        /// <param name="testRunId">The id of the test run containing the test case</param>
        /// <param name="testRunStepPositions">The list of position changes that have been dragged/dropped</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void UpdateTestRunStepPositions(int projectId, int testRunsPendingId, int testRunId, List<TestRunStepPosition> testRunStepPositions);

        /// <summary>
        /// Deletes a test run step and updates the positions of the remaining ones in response to user request in exploratory mode
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test pending artifact</param>
        /// <param name="testRunId">The id of the test run containing the test case</param>
        /// <param name="testRunStepId">The id of the test run step to delete and reassign</param>
        /// <returns>Returns the result of the delete operation</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        int? DeleteExploratoryTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testRunStepId);

        /// <summary>
        /// Adds a new test run step at the end of the test script and updates positions in response to user request in exploratory mode
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test pending artifact</param>
        /// <param name="testRunId">The id of the test run containing the test case</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <returns>Returns the new test run step Id</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        int? CreateNewExploratoryTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testCaseId);

        /// <summary>
        /// Adds a new test run step at the end of the test script based on the values of another step and updates positions in response to user request in exploratory mode
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test pending artifact</param>
        /// <param name="testRunId">The id of the test run containing the test case</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="description">The set of values for the new test step description</param>
        /// <param name="expectedResult">The set of values for the new test step expected result</param>
        /// <param name="sampleData">The set of values for the new test step sample data</param>
        /// <returns>Returns the new test run step Id</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        int? CloneExploratoryTestRunStep(int projectId, int testRunsPendingId, int testRunId, int testCaseId, string description, String expectedResult, String sampleData);

        /// <summary>
        /// Retrieves a set of test runs we wish to work with during exploratory testing
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test-run-pending</param>
        /// <returns>The dataset</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        TestRunsPendingModel TestExecution_RetrieveTestRunsPending(Int32 projectId, Int32 testRunsPendingId);

        /// <summary>
        /// Used for WPF project template when user need to report an incident with no test script available
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The id of the test run step</param>
        /// <param name="actualResult">The actual result text</param>
        /// <param name="incidentDataItem">If non-null, the data-item of an incident related to this test step</param>
        /// <returns>Used for JSON</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        JsonDictionaryOfStrings TestExecution_LogIncident(Int32 projectId, Int32 testRunsPendingId, Int32 testRunId, Int32 testRunStepId, string actualResult, DataItem incidentDataItem);

        /// <summary>
        /// Saves a newly-created task when logging or updating a test execution step.
        /// </summary>
        /// <param name="projectId">The id of the project the artifact belongs to</param>
        /// <param name="testCaseId">The id of the test case to link to</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The id of the test run step</param>
        /// <param name="name">The name of the task</param>
        /// <param name="description">The description of the task</param>
        /// <param name="ownerId">The owner of the task</param>
        /// <returns>The id of the new task</returns>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Int32 TestExecution_LogTask(Int32 projectId, Int32 testCaseId, Int32 testRunsPendingId, Int32 testRunId, Int32 testRunStepId, String name, String description, Nullable<Int32> ownerId);

        /// <summary>
        /// Records the timing information of a single test run step
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunsPendingId">The id of the test runs pending artifact</param>
        /// <param name="testRunId">The id of the test run</param>
        /// <param name="testRunStepId">The test run step id</param>
        /// <param name="startDate">The start and end dates of the recording</param>
        /// <param name="endDate">The start and end dates of the recording</param>
        /// <param name="actualDuration">The duration of the execution in seconds</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void TestExecution_LogStepTiming(Int32 projectId, Int32 testRunsPendingId, Int32 testRunId, Int32 testRunStepId, System.DateTime startDate, System.DateTime endDate, int actualDuration);

        /// <summary>
        /// We keep track of a user's last settings when navigating in Test Execution, to save incidental UI clicks later
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="showCaseDescription">User chose to show Case Description</param>
        /// <param name="showExpectedResult">User chose to show Expected Results</param>
        /// <param name="showSampleData">User chose to show Sample Data</param>
        /// <param name="showCustomProperties">User chose to show Custom Properties</param>
        /// <param name="showLastResult">User chose to show Last Result</param>
        /// <param name="guidedTourSeen">User has seen GuidedTour</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void TestExecution_LogDisplaySettings(Int32 projectId, Boolean showCaseDescription, Boolean showExpectedResult, Boolean showSampleData, Boolean showCustomProperties, Boolean showLastResult, Boolean guidedTourSeen);

        /// <summary>
        /// This function updates the current resumption point for the test run
        /// </summary>
        /// <param name="projectId">The project id</param>
        /// <param name="testRunStepId">The test run step the user was clicked on or null if last update unchanged</param>
        /// <param name="testRunId">The test run the user was clicked on or null if last update unchanged</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        void TestExecution_LogCurrentPosition(Int32 projectId, Int32? testRunStepId, Int32? testRunId);
    }
}
