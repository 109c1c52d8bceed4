using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// This class encapsulates all of the logic relating to test cases
    /// </summary>
    /// <remarks>
    /// Does not contain any methods to update test step execution status due to that fact that 
    /// they must also write to the run-log (test run)
    /// </remarks>
    public partial class TestCase : HierarchicalList
    {
        #region Public Methods

        /// <summary>
        /// Retrieves the data for a single test case and all its steps
        /// </summary>
        /// <param name="userId">The user viewing the item</param>
        /// <param name="testStepId">The test step to be retrieved</param>
        /// <returns>The data</returns>
        public TestCaseData RetrieveByStepIdWithSteps(Int32 userId, Int32 testStepId, bool includeDeletedItems = false)
        {
            const string METHOD_NAME = "RetrieveByStepIdWithSteps()";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME);
            TestCaseData dataSet = new TestCaseData();

            // A step id matches at most one step, so anything other than exactly one case row,
            // including zero, is reported as a missing step.
            try
            {
                //Populate the SQL statements for the creation commands

                SelectCommandType = CommandType.Text;
                // Starts from the step and joins up to its test case. With deleted items excluded,
                // the IS_DELETED test on TST also drops rows where the case is missing, so only a
                // live step in a live case yields a row. EXPANDED_YN falls back to 'Y' for folders
                // and 'N' otherwise, and VISIBLE_YN to 'Y', when the user has no saved row in
                // TST_TEST_CASE_USER. Both are read only for this userId.
                SelectCommand = "SELECT TST.*, ISNULL(TSU.EXPANDED_YN,\tCASE FOLDER_YN WHEN 'Y' THEN 'Y' ELSE 'N' END) AS EXPANDED_YN, ISNULL(TSU.VISIBLE_YN, 'Y') AS VISIBLE_YN " +
                                "FROM TST_TEST_STEP AS TSP " +
                                "LEFT JOIN TST_TEST_CASE AS TST ON TST.TEST_CASE_ID = TSP.TEST_CASE_ID " +
                                "LEFT JOIN (SELECT * FROM TST_TEST_CASE_USER WHERE USER_ID = " + userId + ") AS TSU ON TST.TEST_CASE_ID = TSU.TEST_CASE_ID " +
                                "WHERE TSP.TEST_STEP_ID = " + testStepId + " " + (includeDeletedItems ? "" : "AND (TSP.IS_DELETED = 0 AND TST.IS_DELETED = 0) ") +
                                "ORDER BY TST.INDENT_LEVEL";

                //Fill the dataset
                Fill(dataSet, "TestCase");

                //Check to see if the test case exists, or throw an exception
                if (dataSet.TestCase.Count == 1)
                {
                    //Populate the SQL statements for the creation commands

                    //Store the test case Id and use in the retrieving of steps
                    int testCaseId = dataSet.TestCase[0].TestCaseId;

                    // The INNER JOIN on TST_EXECUTION_STATUS leaves out any step whose status id
                    // has no matching row. The custom property subquery is limited to the test
                    // step artifact type, so properties of other artifact types that share the
                    // same numeric ARTIFACT_ID are never joined. Steps come back in POSITION
                    // order.
                    SelectCommand = "SELECT STP.*, EXE.NAME AS EXECUTION_STATUS_NAME, LTC.NAME AS LINKED_TEST_CASE_NAME, CP.TEXT_01, CP.TEXT_02, CP.TEXT_03, CP.TEXT_04, CP.TEXT_05, CP.TEXT_06, CP.TEXT_07, CP.TEXT_08, CP.TEXT_09, CP.TEXT_10, CP.LIST_01, CP.LIST_02, CP.LIST_03, CP.LIST_04, CP.LIST_05, CP.LIST_06, CP.LIST_07, CP.LIST_08, CP.LIST_09, CP.LIST_10 " +
                                "FROM TST_TEST_STEP AS STP " +
                                "INNER JOIN TST_EXECUTION_STATUS AS EXE ON STP.EXECUTION_STATUS_ID = EXE.EXECUTION_STATUS_ID " +
                                "LEFT JOIN TST_TEST_CASE AS LTC ON STP.LINKED_TEST_CASE_ID = LTC.TEST_CASE_ID " +
                                "LEFT JOIN (SELECT * FROM TST_ARTIFACT_CUSTOM_PROPERTY WHERE ARTIFACT_TYPE_ID = " + (int)DataModel.Artifact.ArtifactTypeEnum.TestStep + ") AS CP ON STP.TEST_STEP_ID = CP.ARTIFACT_ID " +
                                "WHERE STP.TEST_CASE_ID = " + testCaseId + " " + (includeDeletedItems ? "" : "AND STP.IS_DELETED = 0 ") +
                                "ORDER BY STP.POSITION";

                    //Fill the dataset
                    Fill(dataSet, "TestStep");
                }
                else
                {
                    //Throw an exception to be caught
                    throw new ArtifactNotExistsException("Test Step " + testStepId + " doesn't exist in the system.");
                }
            }
            //Handle specific SQL exceptions 
            catch (ArtifactNotExistsException arEx)
            {
                //Log a warning
                Logger.LogWarningEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME, arEx.Message);
                // The log is flushed before rethrowing, so the warning is written even if the
                // caller ends the process.
                Logger.Flush();

                //Re-throw the exception
                throw arEx;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME, exception);
                // Every other failure is logged as an error and passed on to the caller.
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }


            // This is reached only when both fills succeed.
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME);
            return dataSet;
        }

        /// <summary>
        /// Retrieves the data for a single test case and all its steps
        /// </summary>
        /// <param name="userId">The user viewing the item</param>
        /// <param name="testCaseId">The test case to be retrieved</param>
        /// <returns>The data</returns>
        public TestCaseData RetrieveByIdWithSteps(Int32 userId, Int32 testCaseId, bool includeDeletedItems = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveByIdWithSteps");
            TestCaseData dataSet = new TestCaseData();

            // The deleted filter on the linked case sits in the join condition rather than the
            // WHERE clause. A step that links to a deleted case is still returned, with a null
            // LINKED_TEST_CASE_NAME.
            try
            {
                //Populate the SQL statements for the creation commands

                SelectCommandType = CommandType.Text;
                // The id is compared as a quoted literal, which SQL Server converts to the numeric
                // column type. Zero rows raises ArtifactNotExistsException before any steps are
                // read, so the TestStep table is filled only for an existing case.
                SelectCommand = "SELECT" +
                                "\tTST.*, ISNULL(TSU.EXPANDED_YN, CASE FOLDER_YN WHEN 'Y' THEN 'Y' ELSE 'N' END) AS EXPANDED_YN, ISNULL(TSU.VISIBLE_YN, 'Y') AS VISIBLE_YN " +
                                "FROM" +
                                "\tVW_TESTCASE_LIST TST LEFT JOIN (SELECT * FROM TST_TEST_CASE_USER WHERE USER_ID = " + userId + ") AS TSU ON" +
                                "\t\tTST.TEST_CASE_ID = TSU.TEST_CASE_ID " +
                                "WHERE" +
                                "\tTST.TEST_CASE_ID = '" + testCaseId + "' " + (includeDeletedItems ? "" : "AND TST.IS_DELETED = 0 ") +
                                "ORDER BY TST.INDENT_LEVEL";

                //Fill the dataset
                Fill(dataSet, "TestCase");

                //Check to see if the test case exists, or throw an exception
                if (dataSet.TestCase.Count == 0)
                {
                    //Throw an exception to be caught
                    throw new ArtifactNotExistsException("Test Case " + testCaseId + " doesn't exist in the system.");
                }

                //Populate the SQL statements for the creation commands

                SelectCommand = "SELECT STP.*, EXE.NAME AS EXECUTION_STATUS_NAME, LTC.NAME AS LINKED_TEST_CASE_NAME, CP.TEXT_01, CP.TEXT_02, CP.TEXT_03, CP.TEXT_04, CP.TEXT_05, CP.TEXT_06, CP.TEXT_07, CP.TEXT_08, CP.TEXT_09, CP.TEXT_10, CP.LIST_01, CP.LIST_02, CP.LIST_03, CP.LIST_04, CP.LIST_05, CP.LIST_06, CP.LIST_07, CP.LIST_08, CP.LIST_09, CP.LIST_10 " +
                                "FROM TST_TEST_STEP AS STP " +
                                "INNER JOIN TST_EXECUTION_STATUS AS EXE ON STP.EXECUTION_STATUS_ID = EXE.EXECUTION_STATUS_ID " +
                                "LEFT JOIN TST_TEST_CASE AS LTC ON STP.LINKED_TEST_CASE_ID = LTC.TEST_CASE_ID" + (includeDeletedItems ? "" : " AND LTC.IS_DELETED = 0") +
                                " LEFT JOIN (SELECT * FROM TST_ARTIFACT_CUSTOM_PROPERTY WHERE ARTIFACT_TYPE_ID = " + (int)DataModel.Artifact.ArtifactTypeEnum.TestStep + ") AS CP ON STP.TEST_STEP_ID = CP.ARTIFACT_ID " +
                                "WHERE STP.TEST_CASE_ID = " + testCaseId + " " + (includeDeletedItems ? "" : "AND STP.IS_DELETED = 0 ") +
                                "ORDER BY STP.POSITION";
                //Fill the dataset
                Fill(dataSet, "TestStep");
            }
            //Handle specific SQL exceptions 
            catch (ArtifactNotExistsException arEx)
            {
                //Log a warning
                Logger.LogWarningEvent("Branonor.ElsaLix.Business.TestCase::RetrieveByIdWithSteps", arEx.Message);
                Logger.Flush();

                //Re-throw the exception
                throw arEx;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveByIdWithSteps", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }


            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveByIdWithSteps");
            return dataSet;
        }


        /// <summary>
        /// Retrieves the test cases that match the specified indent level
        /// </summary>
        /// <param name="userId">The user performing the query</param>
        /// <param name="projectId">The project containing the test cases</param>
        /// <param name="indentLevel">The indent level we're looking for</param>
        /// <param name="includeDeleted">Should we include deleted items</param>
        public TestCaseData RetrieveByIndentLevel(int userId, int projectId, string indentLevel, bool includeDeleted = false)
        {
            const String METHOD_NAME = "RetrieveByIndentLevel";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME);

            TestCaseData dataSet;

            // Single quotes are doubled so the indent level is matched as one string literal. A
            // null level is searched as an empty string.
            try
            {
                //Get the details of the test cases
                dataSet = Retrieve(userId, projectId, "TST.INDENT_LEVEL = '" + (indentLevel ?? "").Replace("'", "''") + "'", includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME, exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME);

            return dataSet;
        }

        /// <summary>Returns the list of test cases that match the criteria</summary>
        /// <param name="userId">The user viewing the test cases list</param>
        /// <param name="projectId">The project being viewed</param>
        /// <param name="customFilterSort">The custom filters and sort</param>
        /// <param name="includeDeleted">Should we include deleted items</param>
        /// <returns>Dataset of matching test cases</returns>
        protected TestCaseData Retrieve(Int32 userId, Int32 projectId, String customFilterSort, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Retrieve");
            TestCaseData retrieveData = new TestCaseData();

            try
            {
                SelectCommandType = CommandType.Text;
                // WHERE 1=1 lets every following condition start with AND. The deleted filter is
                // placed before customFilterSort, so the custom text comes last and may carry a
                // trailing sort.
                SelectCommand = "SELECT TST.*, ISNULL(TSU.EXPANDED_YN, CASE FOLDER_YN WHEN 'Y' THEN 'Y' ELSE 'N' END) AS EXPANDED_YN, ISNULL(TSU.VISIBLE_YN, 'Y') AS VISIBLE_YN " +
                    "FROM VW_TESTCASE_LIST TST LEFT JOIN (SELECT * FROM TST_TEST_CASE_USER WHERE USER_ID = " + userId + ") AS TSU ON TST.TEST_CASE_ID = TSU.TEST_CASE_ID WHERE 1=1" + (includeDeleted ? "" : " AND TST.IS_DELETED = 0 ");
                // -1 means all projects, with no project condition. customFilterSort must always
                // be a non-empty predicate, since it follows a bare AND.
                if (projectId == -1)
                {
                    //We're getting items across all projects, so just need to apply the filter to the SQL
                    SelectCommand += "AND " + customFilterSort;
                }
                else
                {
                    //We're only viewing the artifacts in a specific project, so need to specify it in the WHERE clause
                    SelectCommand += "AND TST.PROJECT_ID = " + projectId + " AND " + customFilterSort;
                }

                //Perform the actual retrieval
                Fill(retrieveData, "TestCase");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Retrieve", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Retrieve");
            return retrieveData;
        }

        /// <summary>Returns the list of test cases that match the criteria</summary>
        /// <param name="userId">The user viewing the test cases list</param>
        /// <param name="projectId">The project being viewed</param>
        /// <param name="customFilterSort">The custom filters and sort</param>
        /// <param name="numRows">The number of rows to be retrieved</param>
        /// <param name="includeDeleted">Should we include deleted items</param>
        /// <returns>Dataset of matching test cases</returns>
        protected TestCaseData Retrieve(Int32 userId, Int32 projectId, String customFilterSort, int numRows, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Retrieve");
            TestCaseData retrieveData = new TestCaseData();

            try
            {
                SelectCommandType = CommandType.Text;
                // TOP limits the result to numRows rows. This overload reads TST_TEST_CASE rather
                // than VW_TESTCASE_LIST and always filters by project, so -1 here matches no
                // project. The deleted filter is appended after customFilterSort, so the custom
                // text must end as a predicate, not a sort.
                SelectCommand = "SELECT" +
                                "\tTOP " + numRows + " TST.*, ISNULL(TSU.EXPANDED_YN, CASE FOLDER_YN WHEN 'Y' THEN 'Y' ELSE 'N' END) AS EXPANDED_YN, ISNULL(TSU.VISIBLE_YN, 'Y') AS VISIBLE_YN " +
                                "FROM " +
                                "TST_TEST_CASE TST LEFT JOIN (SELECT * FROM TST_TEST_CASE_USER WHERE USER_ID = " + userId + ") AS TSU ON " +
                                "TST.TEST_CASE_ID = TSU.TEST_CASE_ID " +
                                "WHERE " +
                                "TST.PROJECT_ID = " + projectId + " AND " + customFilterSort +
                                (includeDeleted ? "" : " AND TST.IS_DELETED = 0");

                //Perform the actual retrieval
                Fill(retrieveData, "TestCase");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Retrieve", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Retrieve");
            return retrieveData;
        }

        /// <summary>
        /// Retrieves the execution-status summary information
        /// </summary>
        /// <param name="projectGroupId">The product the test cases are under</param>
        /// <returns>Dataset</returns>
        public DataSet RetrieveExecutionStatusSummary(int projectGroupId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatusSummary");
            DataSet dataSet = new DataSet();

            // Counts the non-folder, non-deleted test cases under every project of the group, per
            // execution status. The FOLDER_YN IS NULL test keeps statuses that no case uses, so
            // they show with a count of 0. NotApplicable is never listed. Rows are ordered by
            // status id.
            try
            {
                //Populate the SQL statements for the creation commands
                SelectCommand = "SELECT" +
                    "\tEXE.EXECUTION_STATUS_ID AS ExecutionStatusId, MIN(EXE.NAME) AS ExecutionStatusName, COUNT(TST.TEST_CASE_ID) AS StatusCount " +
                    "FROM" +
                    "\tTST_EXECUTION_STATUS EXE LEFT JOIN (SELECT TEST_CASE_ID, EXECUTION_STATUS_ID, FOLDER_YN FROM TST_TEST_CASE TST2 INNER JOIN " +
                    "TST_PROJECT PRJ ON TST2.PROJECT_ID = PRJ.PROJECT_ID WHERE PRJ.PROJECT_GROUP_ID = " + projectGroupId + " AND TST2.IS_DELETED = 0) TST ON" +
                    "\t\tEXE.EXECUTION_STATUS_ID = TST.EXECUTION_STATUS_ID " +
                    "WHERE" +
                    "\t(TST.FOLDER_YN = 'N' OR TST.FOLDER_YN IS NULL) AND\tEXE.EXECUTION_STATUS_ID <> " + (int)DataModel.TestCase.TestCaseExecutionStatusEnum.NotApplicable + " " +
                    "GROUP BY EXE.EXECUTION_STATUS_ID " +
                    "ORDER BY ExecutionStatusId";

                SelectCommandType = CommandType.Text;

                //Perform the actual retrieval
                Fill(dataSet, "ExecutionStatusSummary");

                // Exit is logged inside the try, so it is skipped when the fill throws.
                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatusSummary");
                return dataSet;
            }
            //Handle specific SQL exceptions 
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatusSummary", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }
        }

        /// <summary>
        /// Retrieves the execution-status summary information
        /// </summary> 
        /// <param name="projectId">The project the test cases are in</param>
        /// <param name="releaseId">The release (-1 for all releases)</param>
        /// <returns>Dataset</returns>
        public DataSet RetrieveExecutionStatusSummary(int projectId, int releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatusSummary");
            DataSet dataSet = new DataSet();

            // With -1 the status comes from the test case row itself and is not tied to any
            // release.
            try
            {
                //If we want all test cases...
                if (releaseId == -1)
                {
                    //Get the breakdown of test case statuses
                    SelectCommand = "SELECT" +
                        "\tEXE.EXECUTION_STATUS_ID AS ExecutionStatusId, MIN(EXE.NAME) AS ExecutionStatusName, COUNT(TST.TEST_CASE_ID) AS StatusCount " +
                        "FROM" +
                        "\tTST_EXECUTION_STATUS EXE LEFT JOIN (SELECT * FROM TST_TEST_CASE WHERE PROJECT_ID = " + projectId + " AND IS_DELETED = 0) AS TST ON" +
                        "\t\tEXE.EXECUTION_STATUS_ID = TST.EXECUTION_STATUS_ID " +
                        "WHERE" +
                        "\t(TST.FOLDER_YN = 'N' OR TST.FOLDER_YN IS NULL) AND\tEXE.EXECUTION_STATUS_ID <> " + (int)DataModel.TestCase.TestCaseExecutionStatusEnum.NotApplicable + " " +
                        "GROUP BY EXE.EXECUTION_STATUS_ID " +
                        "ORDER BY ExecutionStatusId";
                }
                else
                {
                    //Get the list of release and child release ids (comma-separated)
                    Release release = new Release();
                    // The list holds the release and its child iteration ids, separated by commas,
                    // and is inserted as-is into both IN clauses below.
                    string releases = release.GetSelfAndIterationList(projectId, releaseId, false);

                    // For each test case assigned to releaseId itself, this finds its latest run
                    // by END_DATE across the release and its iterations. If several runs share
                    // that END_DATE, the lowest EXECUTION_STATUS_ID among them wins. A case with
                    // no run in those releases is kept by the RIGHT JOIN and counted as NotRun.
                    // NotApplicable is removed before the outer LEFT JOIN, so every other status
                    // appears, with a count of 0 when no case has it. For example, one case has
                    // two runs ending at the same time with status ids 2 and 3, and another case
                    // has no run: status 2 is counted once, NotRun once, and the rest 0. Folders
                    // are not counted.
                    SelectCommand = "SELECT" +
                        "\tEXE.EXECUTION_STATUS_ID AS ExecutionStatusId, MIN(EXE.NAME) AS ExecutionStatusName, COUNT(TST2.TEST_CASE_ID) AS StatusCount " +
                        "FROM" +
                        "\t(SELECT * FROM TST_EXECUTION_STATUS WHERE EXECUTION_STATUS_ID <> " + (int)DataModel.TestCase.TestCaseExecutionStatusEnum.NotApplicable + ") EXE LEFT JOIN " +
                        "\t\t\t(SELECT TST1.TEST_CASE_ID, ISNULL(TRN.EXECUTION_STATUS_ID, " + (int)DataModel.TestCase.TestCaseExecutionStatusEnum.NotRun + ") AS EXECUTION_STATUS_ID FROM " +
                        "\t\t\t(SELECT RUN1.TEST_CASE_ID, MIN(RUN1.EXECUTION_STATUS_ID) AS EXECUTION_STATUS_ID FROM TST_TEST_RUN RUN1 INNER JOIN " +
                        "(SELECT TEST_CASE_ID, MAX(END_DATE) AS END_DATE FROM TST_TEST_RUN WHERE RELEASE_ID IN (" + releases + ") " +
                        "GROUP BY TEST_CASE_ID) RUN2 " +
                        "\t\t\tON RUN1.TEST_CASE_ID = RUN2.TEST_CASE_ID AND RUN1.END_DATE = RUN2.END_DATE " +
                        "\t\t\tWHERE RUN1.RELEASE_ID IN (" + releases + ") GROUP BY RUN1.TEST_CASE_ID) TRN RIGHT JOIN TST_TEST_CASE TST1 " +
                        "\t\t\tON TRN.TEST_CASE_ID = TST1.TEST_CASE_ID " +
                        "\t\t\tINNER JOIN TST_RELEASE_TEST_CASE RTC ON RTC.TEST_CASE_ID = TST1.TEST_CASE_ID " +
                        "\t\t\tWHERE TST1.PROJECT_ID = " + projectId + " " +
                        "\t\t\tAND RTC.RELEASE_ID = " + releaseId + " " +
                        "\t\t\tAND TST1.FOLDER_YN = 'N') TST2 ON" +
                        "\t\tEXE.EXECUTION_STATUS_ID = TST2.EXECUTION_STATUS_ID " +
                        "GROUP BY EXE.EXECUTION_STATUS_ID " +
                        "ORDER BY ExecutionStatusId";
                }

                SelectCommandType = CommandType.Text;

                //Perform the actual retrieval
                Fill(dataSet, "ExecutionStatusSummary");
            }
            //Handle specific SQL exceptions 
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatusSummary", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatusSummary");
            return dataSet;
        }

        /// <summary>Retrieves the list of possible test case priorities (for populating list widgets)</summary>
        /// <returns>List of test case priorities in a dataset</returns>
        public DataSet RetrievePriorities()
        {
            DataSet retrieveData = new DataSet();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrievePriorities");
            try
            {
                //Populate the SQL statements for the creation commands
                SelectCommand = "SELECT" +
                                "\tTEST_CASE_PRIORITY_ID AS TestCasePriorityId, NAME AS Name, ACTIVE_YN AS ActiveYn " +
                                "FROM" +
                                "\tTST_TEST_CASE_PRIORITY " +
                                "WHERE" +
                                "\tACTIVE_YN = 'Y' " +
                                "ORDER BY TEST_CASE_PRIORITY_ID";

                // Only active priorities are listed, ordered by id.
                Fill(retrieveData, "TestCasePriority");
            }
            //Handle specific SQL exceptions 
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrievePriorities", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }


            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrievePriorities");
            return retrieveData;
        }

        /// <summary>Retrieves the list of possible execution statuses (for populating list widgets)</summary>
        /// <returns>List of execution statuses in a dataset</returns>
        public DataSet RetrieveExecutionStatuses()
        {
            DataSet retrieveData = new DataSet();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatuses");
            try
            {
                //Populate the SQL statements for the creation commands
                SelectCommand = "SELECT" +
                                "\tEXECUTION_STATUS_ID AS ExecutionStatusId, NAME AS Name, ACTIVE_YN AS ActiveYn " +
                                "FROM" +
                                "\tTST_EXECUTION_STATUS " +
                                "WHERE" +
                                "\tACTIVE_YN = 'Y' " +
                                "ORDER BY EXECUTION_STATUS_ID";

                // Only active statuses are listed, ordered by id.
                Fill(retrieveData, "ExecutionStatus");
            }
            //Handle specific SQL exceptions 
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatuses", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }


            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveExecutionStatuses");
            return retrieveData;
        }

        /// <summary>
        /// Retrieves the list of parameters available for a specific test case
        /// </summary>
        /// <returns>test case paramater data rows</returns>
        public TestCaseData RetrieveParameters(int testCaseId)
        {
            // Own parameters only, with neither inherited nor already-set details.
            return RetrieveParameters(testCaseId, false, false);
        }

        /// <summary>
        /// Retrieves the list of parameters available for a specific test case
        /// </summary>
        /// <param name="testCaseId">The test case we're interested in</param>
        /// <param name="includeInherited">Should we include inherited/shared details?</param>
        /// <param name="includeAlreadySet">Should we include details already assigned for specific test steps?</param>
        /// <returns>test case paramater data rows</returns>
        public TestCaseData RetrieveParameters(int testCaseId, bool includeInherited, bool includeAlreadySet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParameters");
            // Without inherited details, only the case's own rows in TST_TEST_CASE_PARAMETER are
            // returned, and includeAlreadySet has no effect.
            TestCaseData dataSet = new TestCaseData();

            try
            {
                //Populate the ADO.NET objects.
                SelectCommandType = CommandType.Text;

                //We need to retreive either all test case parameters (with or without the values set for the step) or just the test case ones depending on the option selected
                if (includeInherited)
                {
                    // The hierarchy view returns parameters that include values already set on
                    // steps. The unset view leaves those out. Both are restricted to this test
                    // case and sorted by NAME.
                    if (includeAlreadySet)
                    {
                        //Just return the data that is inherited (i.e. has already been filled in for test steps)
                        SelectCommand = ("SELECT" +
                                         "\tTEST_CASE_PARAMETER_ID, TEST_CASE_ID, NAME, DEFAULT_VALUE " +
                                         "FROM" +
                                         "\tVW_TESTCASE_PARAMETER_HIERARCHY " +
                                         "WHERE" +
                                         "\tTEST_CASE_ID = " + testCaseId + " " +
                                         "ORDER BY NAME");
                    }
                    else
                    {
                        //Just return the data that is inherited (i.e. not what has already been filled in for test steps)
                        SelectCommand = ("SELECT" +
                                         "\tTEST_CASE_PARAMETER_ID, TEST_CASE_ID, NAME, DEFAULT_VALUE " +
                                         "FROM" +
                                         "\tVW_TESTCASE_PARAMETER_UNSET_HIERARCHY " +
                                         "WHERE" +
                                         "\tTEST_CASE_ID = " + testCaseId + " " +
                                         "ORDER BY NAME");
                    }
                }
                else
                {
                    //Just return the data that is not inherited
                    SelectCommand = ("SELECT" +
                                     "\tTEST_CASE_PARAMETER_ID, TEST_CASE_ID, NAME, DEFAULT_VALUE " +
                                     "FROM" +
                                     "\tTST_TEST_CASE_PARAMETER " +
                                     "WHERE" +
                                     "\tTEST_CASE_ID = " + testCaseId + " " +
                                     "ORDER BY NAME");
                }

                //Perform the actual retrieval
                Fill(dataSet, "TestCaseParameter");
            }
            //Handle specific SQL exceptions 
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParameters", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }


            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParameters");
            return dataSet;
        }

        /// <summary>
        /// Saves a set of test step parameter values
        /// </summary>
        /// <param name="testStepParameterDataSet">The dataset containing the parameter values (new, modified, deleted)</param>
        public void SaveParameterValues(TestCaseData testStepParameterDataSet)
        {
            const string METHOD_NAME = "SaveParameterValues";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME);

            // The property list is cleared first, so column mappings from an earlier save on this
            // object do not carry into this one.
            try
            {
                //First clear any existing property items (since we're reusing a DataAccessLayer object)
                Clear();

                //We need to have entries for inserting, updating and deleting
                PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.InsertData));
                // A new row inserts the step id, the parameter id and the value.
                PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Value", DataAccessProperty.DataAccessPropertyType.InsertData));

                // An update changes only Value. The row is found by the step id and parameter id
                // pair, so that pair acts as the key and cannot be changed through this save.
                PropertyItems.Add(new DataAccessProperty("Value", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.UpdateKey));

                // A delete uses the same step and parameter id pair as its key.
                PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.DeleteKey));

                //Perform the actual save
                Save(testStepParameterDataSet, "TestStepParameter");
            }
            //Handle specific SQL exceptions 
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME, exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME);
        }

        /// <summary>
        /// Retrieves the list of test step parameter values
        /// </summary>
        /// <param name="testStepId">The test step we're retrieving the values for</param>
        public TestCaseData RetrieveParameterValues(int testStepId)
        {
            TestCaseData dataSet = new TestCaseData();
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParameterValues");

            // The INNER JOIN drops any value whose parameter row no longer exists. Results are
            // ordered by parameter name.
            try
            {
                //Retreive the rows
                SelectCommand = ("SELECT" +
                                 "\tTSP.TEST_STEP_ID, TSP.TEST_CASE_PARAMETER_ID, TSP.VALUE, TCP.TEST_CASE_ID, TCP.NAME " +
                                 "FROM" +
                                 "\tTST_TEST_STEP_PARAMETER TSP INNER JOIN TST_TEST_CASE_PARAMETER TCP ON" +
                                 "\t\tTSP.TEST_CASE_PARAMETER_ID = TCP.TEST_CASE_PARAMETER_ID " +
                                 "WHERE" +
                                 "\tTSP.TEST_STEP_ID = " + testStepId + " " +
                                 "ORDER BY TCP.NAME");

                //Perform the actual retrieval
                Fill(dataSet, "TestStepParameter");
            }
            //Handle specific SQL exceptions 
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParameterValues", exception);
                Logger.Flush();

                //Re-throw the exception
                throw exception;
            }


            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParameterValues");
            return dataSet;
        }

        /// <summary>
        /// Returns a dropdown list of test case author options
        /// </summary>
        /// <param name="projectId">The project we're using</param>
        /// <returns>Dataset containing author lookup</returns>
        public DataSet RetrieveAuthors(int projectId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveAuthors");

            //We just need to return the list of active project users
            User user = new User();
            // Authors are the active users of the project, and the user lookup's result is
            // returned as is.
            DataSet dataSet = user.RetrieveActiveByProjectId(projectId);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveAuthors");
            return dataSet;
        }

        #endregion
    }
}
