using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Branonor.ElsaLix.Business.DataAccessObjects;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Represents a single test case
    /// </summary>
    /// <remarks>
    /// This class is richly typed to use a strongly-typed dataset object <see cref="Branonor.ElsaLix.DataSets.TestCaseData"/>
    /// </remarks>
    public partial class TestCase : HierarchicalList
    {
        //Class constants
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.TestCase::";

        //Execution Status constants (subset of all - the ones we operate on)
        public const int ExecutionStatusFailed               =  1;
        public const int ExecutionStatusPassed               =  2;
        public const int ExecutionStatusNotRun               =  3;
        public const int ExecutionStatusNotApplicable        =  4;
        public const int ExecutionStatusBlocked                  =  5;
        public const int ExecutionStatusCaution                  = 6;
        public const string ExecutionStatusNotRunCaption = "Not Run";
        public const string ExecutionStatusNotApplicableCaption = "N/A";

        /// <summary>
        /// Constructs the class
        /// </summary>
        /// <remarks>
        /// Initializes the DataAccess object
        /// </remarks>
        public TestCase()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "TestCase");
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/TestCaseDataSet.xsd");
            Logger.LogExitingEvent(CLASS_NAME + "TestCase");
        }

        /// <summary>
        /// Returns the replacement token used to represent a specific parameter
        /// </summary>
        /// <param name="parameterName"></param>
        /// <returns></returns>
        public static string CreateParameterToken(string parameterName)
        {
            // For example, "Browser" becomes "${Browser}".
            return "${" + parameterName + "}";
        }

        /// <summary>
        /// Replaces any occurences of parameters in the input string
        /// </summary>
        /// <param name="input">The input string</param>
        /// <param name="parameters">The parameters</param>
        /// <returns>Substituted string</returns>
        public static string ReplaceParameters(string input, Dictionary<string, TestRunParameter> parameters)
        {
            string output = input;
            if (parameters != null)
            {
                //Now iterate through each replacement
                foreach (KeyValuePair<string, TestRunParameter> pair in parameters)
                {
                    // Entries with a null parameter are skipped, so their tokens stay in the
                    // output as literal text.
                    if (pair.Value != null)
                    {
                        string token = pair.Key;
                        string value = pair.Value.Value;
                        string replacementToken = CreateParameterToken(token);
                        // The replacement is case-sensitive and done in dictionary order, so a
                        // value that holds another token may or may not get expanded, depending on
                        // the order.
                        output = output.Replace(replacementToken, value);
                    }
                }
            }
            return output;
        }


        public static string GetExecutionStatusColor(int executionStatusId)
        {
            switch (executionStatusId)
            {
                case ExecutionStatusFailed:
                    return "f47457";

                case ExecutionStatusPassed:
                    return "7eff7a";

                case ExecutionStatusBlocked:
                    return "f4f356";

                case ExecutionStatusCaution:
                    return "f29e56";

                case ExecutionStatusNotApplicable:
                    return "d0d0d0";

                case ExecutionStatusNotRun:
                    return "e0e0e0";
            }

            // An unknown status returns an empty string, not a colour.
            return "";
        }

        /// <summary>
        /// Returns the pen color for a certain test case priority
        /// </summary>
        /// <param name="priorityId">The priority id</param>
        /// <returns>Hex value for color</returns>
        /// <remarks>
        /// Used by the Web UI and Reporting Services to place a colored bar to the left of the data grids and divs
        /// </remarks>
        public static string GetPriorityColor(int priorityId)
        {
            switch ((TestCasePriority)priorityId)
            {
                case TestCasePriority.Critical:
                    return "f47457";

                case TestCasePriority.High:
                    return "f29e56";

                case TestCasePriority.Medium:
                    return "f5d857";

                case TestCasePriority.Low:
                    return "f4f356";

                case TestCasePriority.None:
                    return "d0d0d0";
            }

            // Priorities outside the enum return an empty string.
            return "";
        }

        /// <summary>
        /// Allows you to retrieve all test cases in a particular project
        /// </summary>
        /// <param name="userId">The user id</param>
        /// <param name="projectId">Filter - the id of the project</param>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Standard dataset containing matching test cases</returns>
        /// <remarks>Normally should be used with caution since could be memory intensive, ideally called via Count first</remarks>
        public TestCaseData Retrieve(int userId, int projectId, bool includeDeleted = false)
        {
            // Start row 1 with int.MaxValue rows and no filters returns every row in one page.
            return Retrieve(userId, projectId, 1, int.MaxValue, null, includeDeleted);
        }

        /// <summary>
        /// Retrieves the test case id for a particular test step
        /// </summary>
        /// <param name="testStepId">The test step id</param>
        /// <returns>Test Case Id</returns>
        public int GetTestCaseIdForTestStep(int testStepId)
        {
            const string METHOD_NAME = CLASS_NAME + "GetTestCaseIdForTestStep";
            Logger.LogEnteringEvent(METHOD_NAME);

            int testCaseId = -1;

            try
            {
                DataSet outputDataSet = new DataSet();
                SelectCommandType = CommandType.Text;
                // The step ID is an int, so joining it into the SQL string cannot inject text.
                SelectCommand = @"SELECT TEST_CASE_ID AS TestCaseId FROM TST_TEST_STEP WHERE TEST_STEP_ID = " + testStepId;
                Fill(outputDataSet, "TestCaseLookup");

                // If there are no rows, the step is reported as missing instead of returning -1.
                if (outputDataSet.Tables["TestCaseLookup"].Rows.Count == 0)
                {
                    throw new ArtifactNotExistsException("Test Step " + testStepId + " doesn't exist in the system");
                }

                //We should only have one record
                testCaseId = (int)outputDataSet.Tables["TestCaseLookup"].Rows[0]["TestCaseId"];
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                Logger.Flush();
                // Writing "throw exception" restarts the stack trace at this point.
                throw exception;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(METHOD_NAME);

            return testCaseId;
        }

        /// <summary>
        /// Counts all the test cases in a project
        /// </summary>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Count of test cases</returns>
        public int Count(int userId, int projectId, Hashtable filters, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Count");

            DataSet outputDataSet = new DataSet();
            int artifactCount = 0;

            string filtersClause = CreateFiltersClause(filters);

            try
            {

                SelectCommandType = CommandType.Text;
                SelectCommand =
                    "SELECT	    COUNT(TST.TEST_CASE_ID) AS ArtifactCount " +
                    "FROM	    VW_TESTCASE_LIST TST " +
                    "LEFT JOIN     (SELECT * FROM TST_TEST_CASE_USER WHERE USER_ID = " + userId + ") AS TSU ON " +
                    "    TST.TEST_CASE_ID = TSU.TEST_CASE_ID " +
                    "WHERE		(TSU.VISIBLE_YN = 'Y' OR TSU.VISIBLE_YN IS NULL) " +
                    (includeDeleted ? "" : "AND IS_DELETED = 0 ") +
                    "AND    TST.PROJECT_ID = " + projectId + " " +
                    "AND    (TST.FOLDER_YN = 'Y' OR (1=1 " + filtersClause + "))";

                Fill(outputDataSet, "ArtfiactCountTable");
                artifactCount = (int)outputDataSet.Tables["ArtfiactCountTable"].Rows[0]["ArtifactCount"];
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Count", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Count");
            return artifactCount;
        }

        /// <summary>
        /// Counts the number of test cases in a project that are mapped to a release id
        /// </summary>
        /// <param name="projectId">Filter - the id of the project</param>
        /// <param name="releaseId">Filter - the id of the release</param>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Count of test cases</returns>
        public int CountByRelease(int projectId, int releaseId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CountByRelease");

            DataSet outputDataSet = new DataSet();
            int artifactCount = 0;

            try
            {

                // The release filter lets folders through, but the last condition FOLDER_YN = 'N'
                // then drops them again, so only mapped test cases are counted.
                SelectCommand =
                    "SELECT	    COUNT(TST.TEST_CASE_ID) AS ArtifactCount " +
                    "FROM	    TST_TEST_CASE AS TST " +
                    "WHERE       TST.PROJECT_ID = " + projectId +
                    //Filter according to the release we're viewing
                    " AND	(TST.FOLDER_YN = 'Y' OR " +
                        "TST.TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_RELEASE_TEST_CASE WHERE RELEASE_ID = " + releaseId + ")) " +
                    (includeDeleted ? "" : "AND IS_DELETED = 0 ") +
                    "AND    TST.FOLDER_YN = 'N'";

                Fill(outputDataSet, "ArtfiactCountTable");
                artifactCount = (int)outputDataSet.Tables["ArtfiactCountTable"].Rows[0]["ArtifactCount"];
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "CountByRelease", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "CountByRelease");
            return artifactCount;
        }

        /// <summary>
        /// Counts the number of test cases in a project (oposed to the number of folders) in
        /// hierarchical view
        /// </summary>
        /// <param name="projectId">The id of the project to count</param>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Count of test cases</returns>
        public int Count(int projectId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Count");

            DataSet outputDataSet = new DataSet();
            int artifactCount = 0;

            try
            {

                SelectCommandType = CommandType.Text;
                SelectCommand =
                    "SELECT	COUNT(TST.TEST_CASE_ID) AS ArtifactCount " +
                    "FROM	TST_TEST_CASE TST " +
                    "WHERE    TST.PROJECT_ID = " + projectId + " " +
                    (includeDeleted ? "" : "AND IS_DELETED = 0 ") +
                    "AND    TST.FOLDER_YN = 'N'";

                Fill(outputDataSet, "ArtfiactCountTable");
                artifactCount = (int)outputDataSet.Tables["ArtfiactCountTable"].Rows[0]["ArtifactCount"];
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Count", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Count");
            return artifactCount;
        }

        /// <summary>
        /// Allows you to retrieve test cases
        /// </summary>
        /// <param name="userId">The user id</param>
        /// <param name="projectId">Filter - the id of the project</param>
        /// <param name="startRow">The paging start row, use 1 to start at beginning</param>
        /// <param name="numberOfRows">The number of rows to retrieve for paging, use int.MaxValue for all rows</param>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Standard dataset containing matching test cases</returns>
        /// <remarks>Normally should be used with caution since could be memory intensive, ideally called via Count first</remarks>
        public TestCaseData Retrieve(int userId, int projectId, int startRow, int numberOfRows, Hashtable filters, bool includeDeleted = false)
        {
            const string METHOD_NAME = CLASS_NAME + "Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            TestCaseData dataSet = new TestCaseData();

            try
            {
                string filtersClause = CreateFiltersClause(filters);

                SelectCommandType = CommandType.StoredProcedure;
                SelectCommand = "TESTCASE_RETRIEVE";

                PropertyItems.Clear();
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.SelectData, userId));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.SelectData, projectId));
                PropertyItems.Add(new DataAccessProperty("Filters", DataAccessProperty.DataAccessPropertyType.SelectData, filtersClause));
                PropertyItems.Add(new DataAccessProperty("StartRow", DataAccessProperty.DataAccessPropertyType.SelectData, startRow));
                PropertyItems.Add(new DataAccessProperty("NumRows", DataAccessProperty.DataAccessPropertyType.SelectData, numberOfRows));
                PropertyItems.Add(new DataAccessProperty("OnlyExpanded", DataAccessProperty.DataAccessPropertyType.SelectData, "N"));
                PropertyItems.Add(new DataAccessProperty("IncludeDeleted", DataAccessProperty.DataAccessPropertyType.SelectData, (includeDeleted ? 1 : 0)));
                Fill(dataSet, "TestCase");
                PropertyItems.Clear();

            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return dataSet;
        }

        /// <summary>
        /// Allows you to retrieve test cases associated with a particular release (optionally with paging and filters)
        /// </summary>
        /// <param name="releaseId">The id of the release we're filtering on</param>
        /// <param name="userId">The user id</param>
        /// <param name="projectId">Filter - the id of the project</param>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Standard dataset containing matching test cases</returns>
        /// <remarks>
        /// It also calculates the respective execution status from the latest test run, not just the package 
        /// item. Normally should be used with caution since could be memory intensive, 
        /// ideally called via Count first
        /// </remarks>
        protected TestCaseData RetrieveByReleaseId(int userId, int projectId, int releaseId, string filtersClause, bool includeDeleted = false)
        {
            TestCaseData dataSet = new TestCaseData();

            // Get the release and iteration IDs
            Release releaseAdapter = new Release();
            // The IDs are put straight into the IN lists below, so this must return a
            // comma-separated list of integers that is not empty.
            string releaseAndIterationIds = releaseAdapter.GetSelfAndIterationList(projectId, releaseId, false);

            // SQL sub queries used here as inner joins do not seem to work
            SelectCommand = "SELECT	TST.TEST_CASE_ID, TST.PROJECT_ID, ISNULL(TRN.EXECUTION_STATUS_ID, " + ExecutionStatusNotRun + ") AS EXECUTION_STATUS_ID, " +
                    "TST.AUTHOR_ID, TST.OWNER_ID, TST.NAME, TST.DESCRIPTION, TRN.EXECUTION_DATE, TST.CREATION_DATE, TST.LAST_UPDATE_DATE, " +
                    "TST.INDENT_LEVEL, " +
                    "		ISNULL(TSU.EXPANDED_YN, CASE FOLDER_YN WHEN 'Y' THEN 'Y' ELSE 'N' END) AS EXPANDED_YN, ISNULL(TSU.VISIBLE_YN, 'Y') AS VISIBLE_YN, " +
                    "TST.FOLDER_YN, TST.ACTIVE_YN, TST.ATTACHMENTS_YN, TST.TEST_STEPS_YN, ISNULL(EXE.NAME, 'Not Run') AS EXECUTION_STATUS_NAME, " +
                    "		TST.ESTIMATED_DURATION, TST.TEST_CASE_PRIORITY_ID, TST.TEST_CASE_PRIORITY_NAME, " +
                    "		TST.FOLDER_COUNT_PASSED, TST.FOLDER_COUNT_FAILED, TST.FOLDER_COUNT_CAUTION, TST.FOLDER_COUNT_BLOCKED, TST.FOLDER_COUNT_NOT_RUN, TST.FOLDER_COUNT_NOT_APPLICABLE, " +
                    "		TST.AUTHOR_NAME, TST.OWNER_NAME, " +
                    "		TST.TEXT_01, TST.TEXT_02, TST.TEXT_03, TST.TEXT_04, TST.TEXT_05, TST.TEXT_06, TST.TEXT_07, TST.TEXT_08, TST.TEXT_09, TST.TEXT_10, " +
                    "		TST.LIST_01, TST.LIST_02, TST.LIST_03, TST.LIST_04, TST.LIST_05, TST.LIST_06, TST.LIST_07, TST.LIST_08, TST.LIST_09, TST.LIST_10 ";
            SelectCommand += "FROM	VW_TESTCASE_LIST AS TST LEFT JOIN (SELECT * FROM TST_TEST_CASE_USER WHERE USER_ID = " + userId + ") AS TSU ON TST.TEST_CASE_ID = TSU.TEST_CASE_ID ";
            // For each test case, this finds the run with the latest END_DATE across the release
            // and its iterations. MIN picks a single status when two runs share that date, and the
            // lowest id wins, so Failed (1) beats Passed (2).
            SelectCommand += "LEFT JOIN (SELECT RUN1.TEST_CASE_ID, MIN(RUN1.EXECUTION_STATUS_ID) AS EXECUTION_STATUS_ID, MIN(RUN1.END_DATE) AS EXECUTION_DATE ";
            SelectCommand += "FROM TST_TEST_RUN AS RUN1 ";
            SelectCommand += "INNER JOIN (SELECT TEST_CASE_ID, MAX(END_DATE) AS END_DATE FROM TST_TEST_RUN WHERE RELEASE_ID IN (" + releaseAndIterationIds + ") GROUP BY TEST_CASE_ID) AS RUN2 ";
            SelectCommand += "ON RUN1.TEST_CASE_ID = RUN2.TEST_CASE_ID AND RUN1.END_DATE = RUN2.END_DATE WHERE RUN1.RELEASE_ID IN (" + releaseAndIterationIds + ") ";
            SelectCommand += "GROUP BY RUN1.TEST_CASE_ID) AS TRN ON TST.TEST_CASE_ID = TRN.TEST_CASE_ID ";
            SelectCommand += "LEFT JOIN TST_EXECUTION_STATUS AS EXE ON TRN.EXECUTION_STATUS_ID = EXE.EXECUTION_STATUS_ID ";
            SelectCommand += "WHERE (VISIBLE_YN = 'Y' OR VISIBLE_YN IS NULL) ";
            SelectCommand += "AND TST.PROJECT_ID = " + projectId + " ";
            //Filter according to the release we're viewing
            SelectCommand += "AND (TST.FOLDER_YN = 'Y' OR ";
            SelectCommand += "TST.TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_RELEASE_TEST_CASE WHERE RELEASE_ID = " + releaseId + ")) ";
            SelectCommand += "AND (TST.FOLDER_YN = 'Y' OR (1=1 " + filtersClause + ")) ";
            SelectCommand += (includeDeleted ? "" : "AND TST.IS_DELETED = 0 ");
            SelectCommand += "ORDER BY TST.INDENT_LEVEL";

            // Fill the dataset
            Fill(dataSet, "TestCase");

            return dataSet;
        }

        /// <summary>
        /// Allows you to retrieve test cases associated with a particular release
        /// </summary>
        /// <param name="userId">The user id</param>
        /// <param name="projectId">Filter - the id of the project</param>
        /// <param name="releaseId">Filter - the id of the release</param>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Standard dataset containing matching test cases</returns>
        /// <remarks>It also calculates the respective execution status from the latest test run, not just the package item.</remarks>
        public TestCaseData RetrieveByReleaseId(int userId, int projectId, int releaseId, bool includeDeleted = false)
        {
            int artifactCount;
            return RetrieveByReleaseId(userId, projectId, releaseId, 1, int.MaxValue, null, out artifactCount, includeDeleted);
        }

        /// <summary>
        /// Allows you to retrieve test cases associated with a particular release (optionally with paging and filters)
        /// </summary>
        /// <param name="userId">The user id</param>
        /// <param name="projectId">Filter - the id of the project</param>
        /// <param name="releaseId">Filter - the id of the release</param>
        /// <param name="startRow">The paging start row, use 1 to start at beginning</param>
        /// <param name="numberOfRows">The number of rows to retrieve for paging, use int.MaxValue for all rows</param>
        /// <param name="artifactCount">The count of artifacts returned (only those being displayed in the dataset)</param>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Standard dataset containing matching test cases</returns>
        /// <remarks>This method calculates folder counts and only retrieves the expanded rows for performance reasons
        /// Normally should be used with caution since could be memory intensive, 
        /// ideally called via Count first</remarks>
        public TestCaseData RetrieveByReleaseId(int userId, int projectId, int releaseId, int startRow, int numberOfRows, Hashtable filters, out int artifactCount, bool includeDeleted = false)
        {
            const string METHOD_NAME = CLASS_NAME + "RetrieveByReleaseId";
            Logger.LogEnteringEvent(METHOD_NAME);

            TestCaseData dataSet = null;

            try
            {
                //First we need to see if we're look at the not run filter
                //There's no actual execution status called "Not Run" so it gets inferred
                bool notRunFilterSet = false;
                // Not Run has no stored status row, so the filter is taken out of the SQL here and
                // applied to the rows after paging; note that this changes the caller's Hashtable.
                if (filters != null && filters.ContainsKey("ExecutionStatusId") && filters["ExecutionStatusId"].GetType() == typeof(int) && ((int)filters["ExecutionStatusId"]) == TestCase.ExecutionStatusNotRun)
                {
                    filters.Remove("ExecutionStatusId");
                    notRunFilterSet = true;
                }

                //Get the filter
                string filtersClause = CreateFiltersClause(filters);

                //We have to replace the execution status
                filtersClause = filtersClause.Replace("TST.EXECUTION_STATUS_ID", "TRN.EXECUTION_STATUS_ID");

                //We need to calculate the parent folder counts on all the test cases (regardless of filter, since the actual count of the folder is for all)
                TestCaseData allTestCaseData = RetrieveByReleaseId(0, projectId, releaseId, "");

                //We also have to apply the filter to that dataset (need new connection to make sure not attached to the other dataset)
                dataSet = RetrieveByReleaseId(userId, projectId, releaseId, filtersClause, includeDeleted);

                //Now we need to calculate the overall counts in each nested folder
                TestCaseFolderExecutionStatuses statuses = new TestCaseFolderExecutionStatuses();

                //** FIRST WE NEED TO POPULATE THE SUMMARY COUNTS FOR ALL FOLDERS **
                for (int i = allTestCaseData.TestCase.Count - 1; i >= 0; i--)
                {
                    string folderYn = allTestCaseData.TestCase[i].FolderYn;
                    int indentLevel = allTestCaseData.TestCase[i].IndentLevel.Length / 3;
                    if (folderYn == "Y")
                    {
                        allTestCaseData.TestCase[i].ExecutionStatusId = TestCase.ExecutionStatusNotApplicable;
                        //Folders with no counted children get zero counts
                        if (statuses[indentLevel + 1] == null)
                        {
                            allTestCaseData.TestCase[i].FolderCountPassed = 0;
                            allTestCaseData.TestCase[i].FolderCountFailed = 0;
                            allTestCaseData.TestCase[i].FolderCountCaution = 0;
                            allTestCaseData.TestCase[i].FolderCountBlocked = 0;
                            allTestCaseData.TestCase[i].FolderCountNotRun = 0;
                            allTestCaseData.TestCase[i].FolderCountNotApplicable = 0;
                        }
                        else
                        {
                            //We have to add all the lower levels to this, and then reset the level above
                            allTestCaseData.TestCase[i].FolderCountPassed = statuses[indentLevel + 1].Passed;
                            allTestCaseData.TestCase[i].FolderCountFailed = statuses[indentLevel + 1].Failed;
                            allTestCaseData.TestCase[i].FolderCountCaution = statuses[indentLevel + 1].Caution;
                            allTestCaseData.TestCase[i].FolderCountBlocked = statuses[indentLevel + 1].Blocked;
                            allTestCaseData.TestCase[i].FolderCountNotRun = statuses[indentLevel + 1].NotRun;
                            allTestCaseData.TestCase[i].FolderCountNotApplicable = statuses[indentLevel + 1].NotApplicable;

                            //Update the level above
                            if (statuses[indentLevel] == null)
                            {
                                // The child totals object is reused as the parent's totals, not
                                // copied. This is fine because the child key is removed just
                                // below.
                                statuses.Add(indentLevel, statuses[indentLevel + 1]);
                            }
                            else
                            {
                                statuses[indentLevel].Passed += statuses[indentLevel + 1].Passed;
                                statuses[indentLevel].Failed += statuses[indentLevel + 1].Failed;
                                statuses[indentLevel].Blocked += statuses[indentLevel + 1].Blocked;
                                statuses[indentLevel].Caution += statuses[indentLevel + 1].Caution;
                                statuses[indentLevel].NotRun += statuses[indentLevel + 1].NotRun;
                                statuses[indentLevel].NotApplicable += statuses[indentLevel + 1].NotApplicable;
                            }

                            //remove the old group
                            statuses.Remove(indentLevel + 1);
                        }
                    }
                    else
                    {
                        // A case whose status is outside the six constants adds to no counter but
                        // still opens a slot for its level.
                        int executionStatus = allTestCaseData.TestCase[i].ExecutionStatusId;
                        if (statuses[indentLevel] == null)
                        {
                            TestCaseFolderExecutionStatus status = new TestCaseFolderExecutionStatus();
                            if (executionStatus == TestCase.ExecutionStatusPassed)
                            {
                                status.Passed += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusFailed)
                            {
                                status.Failed += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusCaution)
                            {
                                status.Caution += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusBlocked)
                            {
                                status.Blocked += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusNotRun)
                            {
                                status.NotRun += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusNotApplicable)
                            {
                                status.NotApplicable += 1;
                            }
                            statuses.Add(indentLevel, status);
                        }
                        else
                        {
                            TestCaseFolderExecutionStatus status = statuses[indentLevel];
                            if (executionStatus == TestCase.ExecutionStatusPassed)
                            {
                                status.Passed += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusFailed)
                            {
                                status.Failed += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusCaution)
                            {
                                status.Caution += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusBlocked)
                            {
                                status.Blocked += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusNotRun)
                            {
                                status.NotRun += 1;
                            }
                            if (executionStatus == TestCase.ExecutionStatusNotApplicable)
                            {
                                status.NotApplicable += 1;
                            }
                        }
                    }
                }

                //** NOW WE NEED TO REMOVE ANY EMPTY FOLDERS (AFTER FILTERS HAVE BEEN APPLIED) AND COUNT LINES
                if (filtersClause == "")
                {
                    RemoveEmptyFolders(dataSet.TestCase, "FolderYn", true);
                }
                else
                {
                    RemoveEmptyFolders(dataSet.TestCase, "FolderYn");
                }

                //** NOW WE HAVE TO FIGURE OUT THE PAGING, AND ONLY INCLUDE THE RECORDS THAT APPLY *
                bool dataTableChanged = false;
                // This count is taken before paging and before the Not Run rows are removed, so it
                // can be larger than the number of rows returned.
                artifactCount = dataSet.TestCase.Count;

                //handle any erroneously oversize offsets
                if (startRow > artifactCount)
                {
                    startRow = 1;
                }

                //Delete rows outside of paging dimensions
                for (int i = 0; i < dataSet.TestCase.Count; i++)
                {
                    // Rows are kept where the zero-based i is in [startRow-1,
                    // startRow+numberOfRows-1). For example, startRow 11 with 10 rows keeps i 10
                    // to 19. When numberOfRows is int.MaxValue, the sum can overflow and go
                    // negative.
                    if (i < startRow - 1 || i >= startRow + numberOfRows - 1)
                    {
                        //Outside paging dimensions so delete (since required request could have gone to a deleted offset)
                        dataSet.TestCase[i].Delete();
                        dataTableChanged = true;
                    }
                    else
                    {
                        //Now see if we have any stored folder status counts
                        if (dataSet.TestCase[i].FolderYn == "Y")
                        {
                            // The folder totals are taken from the unfiltered set, so a folder
                            // shows counts for all its cases and not only the ones that matched
                            // the filter.
                            TestCaseData.TestCaseRow parentTestCaseRow = allTestCaseData.TestCase.FindByTestCaseId(dataSet.TestCase[i].TestCaseId);

                            //Folders take the counts calculated above
                            dataSet.TestCase[i].ExecutionStatusId = TestCase.ExecutionStatusNotApplicable;
                            dataSet.TestCase[i].ExecutionStatusName = TestCase.ExecutionStatusNotApplicableCaption;
                            if (parentTestCaseRow == null)
                            {
                                dataSet.TestCase[i].FolderCountPassed = 0;
                                dataSet.TestCase[i].FolderCountFailed = 0;
                                dataSet.TestCase[i].FolderCountCaution = 0;
                                dataSet.TestCase[i].FolderCountBlocked = 0;
                                dataSet.TestCase[i].FolderCountNotRun = 0;
                                dataSet.TestCase[i].FolderCountNotApplicable = 0;
                            }
                            else
                            {
                                dataSet.TestCase[i].FolderCountPassed = parentTestCaseRow.FolderCountPassed;
                                dataSet.TestCase[i].FolderCountFailed = parentTestCaseRow.FolderCountFailed;
                                dataSet.TestCase[i].FolderCountCaution = parentTestCaseRow.FolderCountCaution;
                                dataSet.TestCase[i].FolderCountBlocked = parentTestCaseRow.FolderCountBlocked;
                                dataSet.TestCase[i].FolderCountNotRun = parentTestCaseRow.FolderCountNotRun;
                                dataSet.TestCase[i].FolderCountNotApplicable = parentTestCaseRow.FolderCountNotApplicable;
                            }
                        }

                        //What if we're looking at the not run filter
                        //There's no actual execution status called "Not Run" so it gets inferred
                        if (notRunFilterSet)
                        {
                            string folderYn = dataSet.TestCase[i].FolderYn;
                            // -1 stands in for a null count, so a folder with no count is kept and
                            // not removed.
                            int folderCountNotRun = -1;
                            if (!dataSet.TestCase[i].IsFolderCountNotRunNull())
                            {
                                folderCountNotRun = dataSet.TestCase[i].FolderCountNotRun;
                            }
                            int executionStatusId = dataSet.TestCase[i].ExecutionStatusId;

                            //Folders only count if they have folders that are not run...
                            if (folderYn == "Y" && folderCountNotRun == 0)
                            {
                                dataSet.TestCase[i].Delete();
                                dataTableChanged = true;
                            }

                            //And actual execution statuses that contain cases with not run manual instances
                            if (folderYn == "N" && executionStatusId != TestCase.ExecutionStatusNotRun)
                            {
                                dataSet.TestCase[i].Delete();
                                dataTableChanged = true;
                            }
                        }
                    }
                }

                //If have deleted some rows, needs to be accepted now
                if (dataTableChanged)
                {
                    // This commits the marked deletions so the returned table holds only the rows
                    // on the current page.
                    dataSet.TestCase.AcceptChanges();
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return dataSet;
        }

        /// <summary>
        /// Removes test cases with folder indent levels without any corresponding child test cases
        /// </summary>
        /// <param name="dataTable">The datatable object to work</param>
        /// <param name="folderFlagProperty">The property that represents test folder flag</param>
        /// <returns>Number of rows removed</returns>
        /// <remarks>
        /// Used when the merged release and package create test folders for iterations that no longer have
        /// test cases and need to be removed
        /// </remarks>
        protected int RemoveEmptyFolders(DataTable dataTable, string folderFlagProperty)
        {
            return RemoveEmptyFolders(dataTable, folderFlagProperty, false);
        }

        /// <summary>
        /// Removes test cases with folder indent levels without any corresponding child test cases
        /// </summary>
        /// <param name="dataTable">The datatable object to work</param>
        /// <param name="folderFlagProperty">The property that represents test folder flag</param>
        /// <param name="onlyExpanded">Should we only take into account rows that are expanded</param>
        /// <returns>Number of rows removed</returns>
        /// <remarks>
        /// Used when the merged release and package create test folders for iterations that no longer have
        /// test cases and need to be removed
        /// </remarks>
        protected int RemoveEmptyFolders(DataTable dataTable, string folderFlagProperty, bool onlyExpanded)
        {
            string lastLevel = "";
            int removeCount = 0;

            // The loop walks the rows in reverse, so lastLevel holds the level of the nearest row
            // already seen below this folder. If that level does not start with the folder's own
            // level, the folder has no children.
            for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
            {
                if ((string)dataTable.Rows[i][folderFlagProperty] == "Y")
                {
                    //Only remove the row if it's an expanded folder
                    //that doesn't have any children. We need to check the
                    //indent level to see if it has more than 3 characters
                    //which means children
                    string testCaseLevel = (string)dataTable.Rows[i]["IndentLevel"];
                    // For example, folder "AAA" followed by case "AAAAAA" truncates to "AAA",
                    // which is a match, so the folder is kept. If the next row is "AAB", it is not
                    // a child.
                    if (Truncate(lastLevel, (testCaseLevel.Length)) != testCaseLevel || lastLevel == "")
                    {
                        if (onlyExpanded)
                        {
                            if ((string)dataTable.Rows[i]["ExpandedYn"] == "Y")
                            {
                                dataTable.Rows[i].Delete();
                                removeCount++;
                            }
                            else
                            {
                                // A collapsed folder counts as content, so a collapsed folder that
                                // sits inside an expanded one keeps that parent.
                                lastLevel = (string)dataTable.Rows[i]["IndentLevel"];
                            }
                        }
                        else
                        {
                            dataTable.Rows[i].Delete();
                            removeCount++;
                        }
                    }
                }
                else
                {
                    // Only rows that survive update lastLevel. A folder that was deleted never
                    // makes its parent look non-empty.
                    lastLevel = (string)dataTable.Rows[i]["IndentLevel"];
                }
            }
            // Rows marked as deleted are committed here, so the caller sees the table already
            // shrunk.
            dataTable.AcceptChanges();

            return removeCount;
        }

        /// <summary>
        /// Allows you to retrieve a single test case
        /// </summary>
        /// <param name="userId">The user id</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testCaseId">The id of the test case you wish to retrieve</param>
        /// <returns>Standard dataset containing the test case</returns>
        public TestCaseData RetrieveById(int userId, int projectId, int testCaseId, bool includeDelete = false)
        {
            const string METHOD_NAME = CLASS_NAME + "RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            TestCaseData dataSet;

            try
            {
                string filtersClause = "TST.TEST_CASE_ID = " + testCaseId.ToString();
                dataSet = Retrieve(userId, projectId, filtersClause, includeDelete);
                if (dataSet.TestCase.Count == 0)
                {
                    throw new ArtifactNotExistsException("Test Case " + testCaseId + " doesn't exist in the system.");
                }
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return dataSet;
        }

        /// <summary>
        /// Retrieves all the deleted test cases for a given project
        /// </summary>
        /// <param name="projectId">The project we want to look at</param>
        /// <returns>The list of deleted items</returns>
        /// <remarks>Currently only called for administrators only</remarks>
        public TestCaseData RetrieveDeleted(int projectId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveDeleted()");
            TestCaseData outputDataSet = new TestCaseData();

            try
            {
                // On failure the error is logged but not thrown again, so the caller gets an empty
                // dataset back.
                outputDataSet = Retrieve(-1, projectId, "TST.IS_DELETED = 1", true);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveDeleted()", exception);
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveDeleted()");
            return outputDataSet;
        }

        /// <summary>
        /// Allows you to retrieve all the test cases associted with a particular owner
        /// </summary>
        /// <param name="ownerId">The id of the owner</param>
        /// <param name="projectId">The id of the project or -1 for all projects</param>
        /// <param name="includeDeleted">Should we also retrieve deleted test cases</param>
        /// <returns>Standard dataset containing the test cases</returns>
        public TestCaseData RetrieveByOwnerId(int ownerId, int projectId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByOwnerId");

            TestCaseData outputDataSet = new TestCaseData();

            try
            {
                string filterOnProjectId = "";
                string filterOnDeleted = "";
                // -1 widens the search to every project, but it still covers only projects whose
                // ACTIVE_YN is 'Y'.
                if (projectId != -1)
                {
                    filterOnProjectId = "AND TST.PROJECT_ID = " + projectId + " ";
                }
                if (!includeDeleted)
                {
                    filterOnDeleted = "AND TST.IS_DELETED = 0 ";
                }
                SelectCommand =
                    "SELECT TST.*, ISNULL(TSU.EXPANDED_YN, CASE FOLDER_YN WHEN 'Y' THEN 'Y' ELSE 'N' END) AS EXPANDED_YN, ISNULL(TSU.VISIBLE_YN, 'Y') AS VISIBLE_YN, EXE.NAME AS EXECUTION_STATUS_NAME, TP.NAME AS TEST_CASE_PRIORITY_NAME, " +
                    "(RTRIM(USR1.FIRST_NAME + ' ' + ISNULL(USR1.MIDDLE_INITIAL,'')) + ' ' + USR1.LAST_NAME) AS AUTHOR_NAME, " +
                    "(RTRIM(USR2.FIRST_NAME + ' ' + ISNULL(USR2.MIDDLE_INITIAL,'')) + ' ' + USR2.LAST_NAME) AS OWNER_NAME, " +
                    "PRJ.NAME AS PROJECT_NAME " +
                    "FROM	TST_TEST_CASE AS TST LEFT JOIN (SELECT * FROM TST_TEST_CASE_USER WHERE USER_ID = " + ownerId + ") AS TSU ON " +
                    "		TST.TEST_CASE_ID = TSU.TEST_CASE_ID " +
                    "INNER JOIN TST_EXECUTION_STATUS AS EXE ON " +
                    "		TST.EXECUTION_STATUS_ID = EXE.EXECUTION_STATUS_ID " +
                    "INNER JOIN TST_USER AS USR1 ON " +
                    "		TST.AUTHOR_ID = USR1.USER_ID " +
                    "LEFT JOIN TST_USER AS USR2 ON " +
                    "		TST.OWNER_ID = USR2.USER_ID " +
                    "INNER JOIN TST_PROJECT AS PRJ ON " +
                    "		TST.PROJECT_ID = PRJ.PROJECT_ID " +
                    "LEFT JOIN TST_TEST_CASE_PRIORITY TP ON " +
                    "		TST.TEST_CASE_PRIORITY_ID = TP.TEST_CASE_PRIORITY_ID " +
                    "WHERE	TST.OWNER_ID = " + ownerId + " " +
                    filterOnProjectId +
                    filterOnDeleted +
                    "AND	TST.FOLDER_YN = 'N' AND " +
                    "	PRJ.ACTIVE_YN = 'Y' " +
                    "ORDER BY TST.EXECUTION_STATUS_ID, TST.EXECUTION_DATE";
                Fill(outputDataSet, "TestCase");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByOwnerId", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByOwnerId");
            return outputDataSet;
        }

    }
}
