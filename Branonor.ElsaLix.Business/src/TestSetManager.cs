using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the test sets of a project and their folders, the test cases in them with their parameter values,
    /// and the execution counts they keep (see RefreshTestSet)
    /// </summary>
    public class TestSetManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.TestSetManager::";

        /// <summary>The statement that puts the stored execution data of a test set in step with the last runs of its test cases</summary>
        private const string SQL_REFRESH_TEST_SET =
            "UPDATE TST_TEST_SET TSE SET EXECUTION_DATE = CNT.EXECUTION_DATE, ACTUAL_DURATION = CNT.ACTUAL_DURATION, ESTIMATED_DURATION = CNT.ESTIMATED_DURATION,"
            + " COUNT_FAILED = CNT.COUNT_FAILED, COUNT_PASSED = CNT.COUNT_PASSED, COUNT_NOT_RUN = CNT.COUNT_NOT_RUN, COUNT_NOT_APPLICABLE = CNT.COUNT_NOT_APPLICABLE,"
            + " COUNT_BLOCKED = CNT.COUNT_BLOCKED, COUNT_CAUTION = CNT.COUNT_CAUTION"
            + " FROM (SELECT MAX(EXECUTION_DATE) AS EXECUTION_DATE, SUM(ACTUAL_DURATION) AS ACTUAL_DURATION, SUM(ESTIMATED_DURATION) AS ESTIMATED_DURATION,"
            + " COUNT(*) FILTER (WHERE EXECUTION_STATUS_ID = 1) AS COUNT_FAILED, COUNT(*) FILTER (WHERE EXECUTION_STATUS_ID = 2) AS COUNT_PASSED,"
            + " COUNT(*) FILTER (WHERE EXECUTION_STATUS_ID = 3) AS COUNT_NOT_RUN, COUNT(*) FILTER (WHERE EXECUTION_STATUS_ID = 4) AS COUNT_NOT_APPLICABLE,"
            + " COUNT(*) FILTER (WHERE EXECUTION_STATUS_ID = 5) AS COUNT_BLOCKED, COUNT(*) FILTER (WHERE EXECUTION_STATUS_ID = 6) AS COUNT_CAUTION"
            + " FROM VW_TEST_SET_TEST_CASE_LIST WHERE TEST_SET_ID = @Id AND NOT IS_DELETED) CNT WHERE TSE.TEST_SET_ID = @Id";

        /// <summary>The condition on the release list of the test sets: the test sets of the release, with their execution data in it</summary>
        private const string SQL_RELEASE_TEST_SETS = "RELEASE_ID = {0} AND TEST_SET_ID IN (SELECT TEST_SET_ID FROM TST_TEST_SET WHERE RELEASE_ID = {0})";

        /// <summary>The statement that puts the columns of TST_TEST_SET_FOLDER in step with the test sets in each folder and its sub-folders</summary>
        private const string SQL_REFRESH_FOLDERS =
            "WITH RECURSIVE TREE (ANCESTOR_ID, TEST_SET_FOLDER_ID) AS ("
            + " SELECT TEST_SET_FOLDER_ID, TEST_SET_FOLDER_ID FROM TST_TEST_SET_FOLDER WHERE PROJECT_ID = @ProjectId"
            + " UNION ALL SELECT TRE.ANCESTOR_ID, CHD.TEST_SET_FOLDER_ID FROM TST_TEST_SET_FOLDER CHD INNER JOIN TREE TRE ON CHD.PARENT_TEST_SET_FOLDER_ID = TRE.TEST_SET_FOLDER_ID),"
            + " CNT AS (SELECT TRE.ANCESTOR_ID, MAX(TSE.EXECUTION_DATE) AS EXECUTION_DATE, SUM(TSE.ESTIMATED_DURATION) AS ESTIMATED_DURATION, SUM(TSE.ACTUAL_DURATION) AS ACTUAL_DURATION,"
            + " SUM(TSE.COUNT_FAILED) AS COUNT_FAILED, SUM(TSE.COUNT_PASSED) AS COUNT_PASSED, SUM(TSE.COUNT_NOT_RUN) AS COUNT_NOT_RUN,"
            + " SUM(TSE.COUNT_NOT_APPLICABLE) AS COUNT_NOT_APPLICABLE, SUM(TSE.COUNT_BLOCKED) AS COUNT_BLOCKED, SUM(TSE.COUNT_CAUTION) AS COUNT_CAUTION"
            + " FROM TREE TRE INNER JOIN TST_TEST_SET TSE ON TSE.TEST_SET_FOLDER_ID = TRE.TEST_SET_FOLDER_ID AND NOT TSE.IS_DELETED GROUP BY TRE.ANCESTOR_ID)"
            + " UPDATE TST_TEST_SET_FOLDER FLD SET EXECUTION_DATE = CNT.EXECUTION_DATE, ESTIMATED_DURATION = CNT.ESTIMATED_DURATION, ACTUAL_DURATION = CNT.ACTUAL_DURATION,"
            + " COUNT_FAILED = COALESCE(CNT.COUNT_FAILED, 0), COUNT_PASSED = COALESCE(CNT.COUNT_PASSED, 0), COUNT_NOT_RUN = COALESCE(CNT.COUNT_NOT_RUN, 0),"
            + " COUNT_NOT_APPLICABLE = COALESCE(CNT.COUNT_NOT_APPLICABLE, 0), COUNT_BLOCKED = COALESCE(CNT.COUNT_BLOCKED, 0), COUNT_CAUTION = COALESCE(CNT.COUNT_CAUTION, 0)"
            + " FROM TST_TEST_SET_FOLDER ALL_FLD LEFT JOIN CNT ON CNT.ANCESTOR_ID = ALL_FLD.TEST_SET_FOLDER_ID"
            + " WHERE ALL_FLD.PROJECT_ID = @ProjectId AND FLD.TEST_SET_FOLDER_ID = ALL_FLD.TEST_SET_FOLDER_ID";

        #region Test sets

        /// <summary>Inserts a new test set</summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="projectId">The project</param>
        /// <param name="testSetFolderId">The folder (null: the root)</param>
        /// <param name="releaseId">The release it runs against</param>
        /// <param name="creatorId">The creator</param>
        /// <param name="ownerId">The owner</param>
        /// <param name="testSetStatus">The status</param>
        /// <param name="name">The name</param>
        /// <param name="description">The description</param>
        /// <param name="plannedDate">When it is planned to run</param>
        /// <param name="testRunType">Manual or automated</param>
        /// <param name="automationHostId">The automation host that runs it</param>
        /// <param name="recurrence">How often it recurs</param>
        /// <param name="isAutoScheduled">Is it scheduled after each build</param>
        /// <param name="isDynamic">Are its test cases chosen by a query</param>
        /// <param name="buildExecuteTimeInterval">The seconds after a build at which it runs</param>
        /// <param name="dynamicQuery">The query that chooses its test cases</param>
        /// <param name="importedArtifactId">The id the test set had in the system it is imported from (kept for the callers; not stored)</param>
        /// <returns>The id of the new test set</returns>
        public int Insert(int userId, int projectId, int? testSetFolderId, int? releaseId, int creatorId, int? ownerId, TestSet.TestSetStatusEnum testSetStatus, string name, string description,
            DateTime? plannedDate, TestRun.TestRunTypeEnum testRunType, int? automationHostId, TestSet.RecurrenceEnum? recurrence, bool isAutoScheduled = false, bool isDynamic = false,
            int? buildExecuteTimeInterval = null, string dynamicQuery = null, int? importedArtifactId = null)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of a test set is required.");
            }
            DateTime now = DateTime.UtcNow;
            TestSet testSet = new TestSet
            {
                ProjectId = projectId,
                TestSetFolderId = testSetFolderId,
                ReleaseId = releaseId,
                TestSetStatusId = (int)testSetStatus,
                CreatorId = creatorId,
                OwnerId = ownerId,
                AutomationHostId = automationHostId,
                TestRunTypeId = (int)testRunType,
                RecurrenceId = recurrence.HasValue ? (int?)Convert.ToInt32(recurrence.Value) : null,
                Name = name.Trim(),
                Description = description,
                IsAutoScheduled = isAutoScheduled,
                IsDynamic = isDynamic,
                DynamicQuery = dynamicQuery,
                BuildExecuteTimeInterval = buildExecuteTimeInterval,
                PlannedDate = plannedDate,
                CreationDate = now,
                LastUpdateDate = now,
                ConcurrencyDate = now
            };
            int testSetId = Insert(testSet, "TST_TEST_SET", "TEST_SET_ID");
            new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.TestSet, testSetId, testSet.Name, HistoryChangeSet.ChangeSetTypeEnum.Added, now);
            RefreshFolders(projectId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return testSetId;
        }

        /// <summary>Saves the changes made to a test set</summary>
        /// <param name="testSet">The test set (from RetrieveById2)</param>
        /// <param name="userId">The user making the change</param>
        /// <param name="rollbackId">The history change set being rolled back, if any</param>
        /// <param name="updHistory">Record the change in the history</param>
        /// <exception cref="OptimisticConcurrencyException">Someone else changed the test set since it was retrieved</exception>
        public void Update(TestSet testSet, int userId, long? rollbackId = null, bool updHistory = true)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (string.IsNullOrWhiteSpace(testSet.Name))
            {
                throw new DataValidationException("The name of a test set is required.");
            }
            TestingQuery.CheckConcurrency("TST_TEST_SET", "TEST_SET_ID", testSet.TestSetId, testSet.ConcurrencyDate, "test set");
            DateTime now = DateTime.UtcNow;
            if (updHistory)
            {
                new HistoryManager().RecordChanges(testSet.ProjectId, userId, Artifact.ArtifactTypeEnum.TestSet, testSet.TestSetId, testSet.Name, testSet, null, now);
            }
            testSet.LastUpdateDate = now;
            testSet.ConcurrencyDate = now;
            Update(testSet, "TST_TEST_SET", "TEST_SET_ID");
            RefreshTestSet(testSet.TestSetId);
            RefreshFolders(testSet.ProjectId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>Puts a test set in the recycle bin</summary>
        /// <exception cref="ArtifactNotExistsException">No such test set in the project</exception>
        public void MarkAsDeleted(int userId, int projectId, int testSetId)
        {
            DateTime now = DateTime.UtcNow;
            if (Execute("UPDATE TST_TEST_SET SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TEST_SET_ID = @Id AND PROJECT_ID = @ProjectId",
                new { Now = now, Id = testSetId, ProjectId = projectId }) == 0)
            {
                throw new ArtifactNotExistsException("Test set " + testSetId + " doesn't exist in project " + projectId + ".");
            }
            new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.TestSet, testSetId,
                Scalar<string>("SELECT NAME FROM TST_TEST_SET WHERE TEST_SET_ID = @Id", new { Id = testSetId }), HistoryChangeSet.ChangeSetTypeEnum.Deleted, now);
            RefreshFolders(projectId);
        }

        /// <summary>Retrieves a test set with the names of its lookups</summary>
        /// <param name="projectId">The project it must belong to (null: any)</param>
        /// <param name="testSetId">The id of the test set</param>
        /// <param name="includeDeleted">Also a test set in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No such test set (or deleted)</exception>
        public TestSetView RetrieveById(int? projectId, int testSetId, bool includeDeleted = false)
        {
            TestSetView testSet = QueryFirst<TestSetView>(
                "SELECT * FROM VW_TEST_SET_LIST WHERE TEST_SET_ID = @Id AND (PROJECT_ID = @ProjectId OR @ProjectId IS NULL) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { Id = testSetId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (testSet == null)
            {
                throw new ArtifactNotExistsException("Test set " + testSetId + " doesn't exist in the system.");
            }
            return testSet;
        }

        /// <summary>Retrieves a test set, ready to be changed and saved with Update</summary>
        /// <param name="projectId">The project it must belong to (null: any)</param>
        /// <param name="testSetId">The id of the test set</param>
        /// <param name="includeDeleted">Also a test set in the recycle bin</param>
        /// <param name="includeTestCases">Kept for the callers; the test cases of a set are read with RetrieveTestCases</param>
        /// <exception cref="ArtifactNotExistsException">No such test set (or deleted)</exception>
        public TestSet RetrieveById2(int? projectId, int testSetId, bool includeDeleted = false, bool includeTestCases = false)
        {
            TestSet testSet = QueryFirst<TestSet>(
                "SELECT * FROM TST_TEST_SET WHERE TEST_SET_ID = @Id AND (PROJECT_ID = @ProjectId OR @ProjectId IS NULL) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { Id = testSetId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (testSet == null)
            {
                throw new ArtifactNotExistsException("Test set " + testSetId + " doesn't exist in the system.");
            }
            testSet.StartTracking();
            return testSet;
        }

        /// <summary>Retrieves the test sets of a project, filtered, sorted and paged</summary>
        /// <param name="projectId">The project</param>
        /// <param name="sortProperty">The property to sort by</param>
        /// <param name="sortAscending">Sort ascending</param>
        /// <param name="startRow">The first row (1-based)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (property name, value)</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours)</param>
        /// <param name="testSetFolderId">The folder (-999: every folder; null: the root)</param>
        /// <param name="includeDeleted">Also the test sets in the recycle bin</param>
        /// <param name="allFoldersWhenNone">With no folder, take every folder rather than the root</param>
        public List<TestSetView> Retrieve(int projectId, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters = null, double utcOffset = 0,
            int? testSetFolderId = TestingQuery.FOLDER_ID_ALL, bool includeDeleted = false, bool allFoldersWhenNone = true)
        {
            TestingQuery query = ListQuery(typeof(TestSetView), projectId, filters, utcOffset, testSetFolderId, includeDeleted, allFoldersWhenNone);
            return query.Query<TestSetView>("SELECT * FROM VW_TEST_SET_LIST WHERE TRUE" + query.Where
                + query.OrderAndPage(sortProperty, sortAscending, "NAME, TEST_SET_ID", startRow, numberOfRows));
        }

        /// <summary>Counts the test sets of a project that the filters let through (see Retrieve)</summary>
        public int Count(int projectId, Hashtable filters, double utcOffset = 0, int? testSetFolderId = TestingQuery.FOLDER_ID_ALL, bool includeDeleted = false, bool allFoldersWhenNone = true)
        {
            TestingQuery query = ListQuery(typeof(TestSetView), projectId, filters, utcOffset, testSetFolderId, includeDeleted, allFoldersWhenNone);
            return query.Count("SELECT COUNT(*) FROM VW_TEST_SET_LIST WHERE TRUE" + query.Where);
        }

        /// <summary>Retrieves the test sets of a release with their execution data in it, filtered, sorted and paged (see Retrieve)</summary>
        public List<TestSetReleaseView> RetrieveByReleaseId(int projectId, int releaseId, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters = null,
            double utcOffset = 0, int? testSetFolderId = TestingQuery.FOLDER_ID_ALL, bool includeDeleted = false, bool allFoldersWhenNone = true)
        {
            TestingQuery query = ListQuery(typeof(TestSetReleaseView), projectId, filters, utcOffset, testSetFolderId, includeDeleted, allFoldersWhenNone);
            query.Add(SQL_RELEASE_TEST_SETS, releaseId);
            return query.Query<TestSetReleaseView>("SELECT * FROM VW_TEST_SET_RELEASE_LIST WHERE TRUE" + query.Where
                + query.OrderAndPage(sortProperty, sortAscending, "NAME, TEST_SET_ID", startRow, numberOfRows));
        }

        /// <summary>Counts the test sets of a release that the filters let through (see RetrieveByReleaseId)</summary>
        public int CountByRelease(int projectId, int releaseId, Hashtable filters, double utcOffset = 0, int? testSetFolderId = TestingQuery.FOLDER_ID_ALL, bool includeDeleted = false, bool allFoldersWhenNone = true)
        {
            TestingQuery query = ListQuery(typeof(TestSetReleaseView), projectId, filters, utcOffset, testSetFolderId, includeDeleted, allFoldersWhenNone);
            query.Add(SQL_RELEASE_TEST_SETS, releaseId);
            return query.Count("SELECT COUNT(*) FROM VW_TEST_SET_RELEASE_LIST WHERE TRUE" + query.Where);
        }

        /// <summary>The conditions common to the test set lists</summary>
        private static TestingQuery ListQuery(Type viewType, int projectId, Hashtable filters, double utcOffset, int? testSetFolderId, bool includeDeleted, bool allFoldersWhenNone)
        {
            TestingQuery query = new TestingQuery(viewType);
            query.Add("PROJECT_ID = {0}", projectId);
            if (!includeDeleted)
            {
                query.Add("NOT IS_DELETED");
            }
            query.AddFolder("TEST_SET_FOLDER_ID", testSetFolderId, allFoldersWhenNone);
            query.AddFilters(filters, utcOffset);
            return query;
        }

        /// <summary>Retrieves the test sets a user owns (in any project, or in one)</summary>
        public List<TestSetView> RetrieveByOwnerId(int ownerId, int? projectId = null, bool includeDeleted = false)
        {
            return Query<TestSetView>(
                "SELECT * FROM VW_TEST_SET_LIST WHERE OWNER_ID = @OwnerId AND (PROJECT_ID = @ProjectId OR @ProjectId IS NULL) AND (NOT IS_DELETED OR @IncludeDeleted) "
                + "ORDER BY PROJECT_ID, PLANNED_DATE NULLS LAST, NAME, TEST_SET_ID",
                new { OwnerId = ownerId, ProjectId = projectId, IncludeDeleted = includeDeleted });
        }

        /// <summary>
        /// Retrieves the test sets an automation host is to run: those not started yet that are assigned to the host,
        /// planned in the date range (when one is given), in the order of their planned date
        /// </summary>
        /// <param name="automationHostId">The host</param>
        /// <param name="startDate">The start of the range (UTC), or null</param>
        /// <param name="endDate">The end of the range (UTC), or null</param>
        /// <param name="includeDeleted">Also the test sets in the recycle bin</param>
        public List<TestSetView> RetrieveByAutomationHostId(int automationHostId, DateTime? startDate, DateTime? endDate, bool includeDeleted = false)
        {
            return Query<TestSetView>(
                "SELECT * FROM VW_TEST_SET_LIST WHERE AUTOMATION_HOST_ID = @HostId AND TEST_SET_STATUS_ID = @NotStarted AND (NOT IS_DELETED OR @IncludeDeleted) "
                + "AND (PLANNED_DATE >= @StartDate OR @StartDate IS NULL) AND (PLANNED_DATE <= @EndDate OR @EndDate IS NULL) ORDER BY PLANNED_DATE NULLS LAST, TEST_SET_ID",
                new { HostId = automationHostId, NotStarted = (int)TestSet.TestSetStatusEnum.NotStarted, IncludeDeleted = includeDeleted, StartDate = startDate, EndDate = endDate });
        }

        /// <summary>Moves a test set into a folder</summary>
        /// <param name="testSetId">The test set</param>
        /// <param name="testSetFolderId">The folder (null: the root)</param>
        /// <param name="logHistory">Record the change in the history</param>
        public void TestSet_UpdateFolder(int testSetId, int? testSetFolderId, bool logHistory = true)
        {
            int? projectId = Scalar<int?>("SELECT PROJECT_ID FROM TST_TEST_SET WHERE TEST_SET_ID = @Id", new { Id = testSetId });
            if (!projectId.HasValue)
            {
                throw new ArtifactNotExistsException("Test set " + testSetId + " doesn't exist in the system.");
            }
            if (testSetFolderId.HasValue && Scalar<long>("SELECT COUNT(*) FROM TST_TEST_SET_FOLDER WHERE TEST_SET_FOLDER_ID = @Id AND PROJECT_ID = @ProjectId",
                new { Id = testSetFolderId.Value, ProjectId = projectId.Value }) == 0)
            {
                throw new ArtifactNotExistsException("Test set folder " + testSetFolderId + " doesn't exist in project " + projectId + ".");
            }
            DateTime now = DateTime.UtcNow;
            Execute("UPDATE TST_TEST_SET SET TEST_SET_FOLDER_ID = @FolderId, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TEST_SET_ID = @Id",
                new { FolderId = testSetFolderId, Now = now, Id = testSetId });
            RefreshFolders(projectId.Value);
        }

        /// <summary>Tells the owner of a new test set by e-mail that it was created</summary>
        public void SendCreationNotification(int testSetId, ArtifactCustomProperty artifactCustomProperty, string newComment = null)
        {
            const string METHOD_NAME = "SendCreationNotification";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TestSetView testSet = RetrieveById(null, testSetId);
            string body = "[" + testSet.ArtifactToken + "] " + testSet.Name + "\n\n" + testSet.Description + (string.IsNullOrEmpty(newComment) ? "" : "\n\n" + newComment);
            TestingQuery.SendCreationMail(CLASS_NAME + METHOD_NAME, testSet.OwnerId, "[" + testSet.ArtifactToken + "] " + testSet.Name, body);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Puts the stored execution data of a test set (counts by status, last execution, durations) in step with
        /// the last runs of its test cases
        /// </summary>
        internal static void RefreshTestSet(int testSetId)
        {
            Execute(SQL_REFRESH_TEST_SET, new { Id = testSetId });
        }

        /// <summary>Puts the stored execution data of the test set folders of a project in step with their test sets</summary>
        internal static void RefreshFolders(int projectId)
        {
            Execute(SQL_REFRESH_FOLDERS, new { ProjectId = projectId });
        }

        #endregion

        #region Test cases of a test set

        /// <summary>
        /// Adds a test case to a test set, in front of an entry of the set (or at the end), with the values it gives
        /// the parameters of the test case
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="testSetId">The test set</param>
        /// <param name="testCaseId">The test case</param>
        /// <param name="ownerId">The user who runs it in the set (null: the owner of the set)</param>
        /// <param name="existingTestSetTestCaseId">The entry to put it in front of (null: at the end)</param>
        /// <param name="parameterValues">The parameter values (parameter name, value), or null</param>
        /// <returns>The id of the new entry (TEST_SET_TEST_CASE_ID)</returns>
        public int AddTestCase(int projectId, int testSetId, int testCaseId, int? ownerId, int? existingTestSetTestCaseId, Dictionary<string, string> parameterValues)
        {
            const string METHOD_NAME = "AddTestCase";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (Scalar<long>("SELECT COUNT(*) FROM TST_TEST_SET WHERE TEST_SET_ID = @Id AND PROJECT_ID = @ProjectId", new { Id = testSetId, ProjectId = projectId }) == 0)
            {
                throw new ArtifactNotExistsException("Test set " + testSetId + " doesn't exist in project " + projectId + ".");
            }
            if (Scalar<long>("SELECT COUNT(*) FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id AND NOT IS_DELETED", new { Id = testCaseId }) == 0)
            {
                throw new ArtifactNotExistsException("Test case " + testCaseId + " doesn't exist in the system.");
            }
            int position;
            if (existingTestSetTestCaseId.HasValue)
            {
                int? existingPosition = Scalar<int?>("SELECT POSITION FROM TST_TEST_SET_TEST_CASE WHERE TEST_SET_TEST_CASE_ID = @Id AND TEST_SET_ID = @TestSetId",
                    new { Id = existingTestSetTestCaseId.Value, TestSetId = testSetId });
                if (!existingPosition.HasValue)
                {
                    throw new ArtifactNotExistsException("Test set entry " + existingTestSetTestCaseId + " doesn't exist in test set " + testSetId + ".");
                }
                position = existingPosition.Value;
                Execute("UPDATE TST_TEST_SET_TEST_CASE SET POSITION = POSITION + 1 WHERE TEST_SET_ID = @TestSetId AND POSITION >= @Position", new { TestSetId = testSetId, Position = position });
            }
            else
            {
                position = Scalar<int>("SELECT COALESCE(MAX(POSITION), 0) + 1 FROM TST_TEST_SET_TEST_CASE WHERE TEST_SET_ID = @TestSetId", new { TestSetId = testSetId });
            }
            int testSetTestCaseId = Scalar<int>("INSERT INTO TST_TEST_SET_TEST_CASE (TEST_SET_ID, TEST_CASE_ID, OWNER_ID, POSITION) VALUES (@TestSetId, @TestCaseId, @OwnerId, @Position) RETURNING TEST_SET_TEST_CASE_ID",
                new { TestSetId = testSetId, TestCaseId = testCaseId, OwnerId = ownerId, Position = position });
            if (parameterValues != null)
            {
                foreach (KeyValuePair<string, string> parameterValue in parameterValues)
                {
                    Execute("INSERT INTO TST_TEST_SET_TEST_CASE_PARAMETER (TEST_SET_TEST_CASE_ID, TEST_CASE_PARAMETER_ID, VALUE) SELECT @EntryId, TEST_CASE_PARAMETER_ID, @Value "
                        + "FROM TST_TEST_CASE_PARAMETER WHERE TEST_CASE_ID = @TestCaseId AND NAME = @Name",
                        new { EntryId = testSetTestCaseId, Value = parameterValue.Value, TestCaseId = testCaseId, Name = parameterValue.Key });
                }
            }
            RefreshTestSet(testSetId);
            RefreshFolders(projectId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return testSetTestCaseId;
        }

        /// <summary>Takes an entry (a test case) out of a test set; the entries after it move up one</summary>
        /// <exception cref="ArtifactNotExistsException">No such entry in the test set</exception>
        public void RemoveTestCase(int projectId, int testSetId, int testSetTestCaseId)
        {
            int? position = Scalar<int?>(
                "SELECT TSC.POSITION FROM TST_TEST_SET_TEST_CASE TSC INNER JOIN TST_TEST_SET TSE ON TSE.TEST_SET_ID = TSC.TEST_SET_ID "
                + "WHERE TSC.TEST_SET_TEST_CASE_ID = @Id AND TSC.TEST_SET_ID = @TestSetId AND TSE.PROJECT_ID = @ProjectId",
                new { Id = testSetTestCaseId, TestSetId = testSetId, ProjectId = projectId });
            if (!position.HasValue)
            {
                throw new ArtifactNotExistsException("Test set entry " + testSetTestCaseId + " doesn't exist in test set " + testSetId + ".");
            }
            Execute("DELETE FROM TST_TEST_SET_TEST_CASE WHERE TEST_SET_TEST_CASE_ID = @Id", new { Id = testSetTestCaseId });
            Execute("UPDATE TST_TEST_SET_TEST_CASE SET POSITION = POSITION - 1 WHERE TEST_SET_ID = @TestSetId AND POSITION > @Position", new { TestSetId = testSetId, Position = position.Value });
            RefreshTestSet(testSetId);
            RefreshFolders(projectId);
        }

        /// <summary>Retrieves the entries (test cases) of a test set in their order, with the status of their last run in the set</summary>
        /// <param name="testSetId">The test set</param>
        /// <param name="includeDeleted">Also the test cases in the recycle bin</param>
        public List<TestSetTestCaseView> RetrieveTestCases(int testSetId, bool includeDeleted = false)
        {
            return Query<TestSetTestCaseView>("SELECT * FROM VW_TEST_SET_TEST_CASE_LIST WHERE TEST_SET_ID = @Id AND (NOT IS_DELETED OR @IncludeDeleted) ORDER BY POSITION, TEST_SET_TEST_CASE_ID",
                new { Id = testSetId, IncludeDeleted = includeDeleted });
        }

        /// <summary>
        /// Retrieves the entries (test cases) of a test set of a project in their order; with a release, the status and
        /// date are those of their last run in the set against that release
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="testSetId">The test set</param>
        /// <param name="releaseId">The release (null: the last run in any release)</param>
        /// <param name="includeDeleted">Also the test cases in the recycle bin</param>
        public List<TestSetTestCaseView> RetrieveTestCases3(int projectId, int testSetId, int? releaseId = null, bool includeDeleted = false)
        {
            return Query<TestSetTestCaseView>(
                "SELECT TSC.TEST_SET_TEST_CASE_ID, TSC.TEST_SET_ID, TSC.TEST_CASE_ID, TSC.OWNER_ID, TSC.POSITION, TSC.PROJECT_ID, TSC.NAME, TSC.DESCRIPTION, "
                + "CASE WHEN @ReleaseId IS NULL THEN TSC.EXECUTION_STATUS_ID ELSE COALESCE(STS.EXECUTION_STATUS_ID, 3) END AS EXECUTION_STATUS_ID, "
                + "CASE WHEN @ReleaseId IS NULL THEN TSC.EXECUTION_DATE ELSE STS.EXECUTION_DATE END AS EXECUTION_DATE, "
                + "TSC.TEST_CASE_PRIORITY_ID, TSC.AUTOMATION_ENGINE_ID, TSC.AUTOMATION_ATTACHMENT_ID, TSC.ESTIMATED_DURATION, TSC.ACTUAL_DURATION, TSC.IS_TEST_STEPS, TSC.IS_DELETED, "
                + "TSC.OWNER_NAME, EXE.NAME AS EXECUTION_STATUS_NAME "
                + "FROM VW_TEST_SET_TEST_CASE_LIST TSC INNER JOIN TST_TEST_SET TSE ON TSE.TEST_SET_ID = TSC.TEST_SET_ID "
                + "LEFT JOIN VW_TEST_SET_TEST_CASE_RELEASE_STATUS STS ON STS.TEST_SET_TEST_CASE_ID = TSC.TEST_SET_TEST_CASE_ID AND STS.RELEASE_ID = @ReleaseId "
                + "INNER JOIN TST_EXECUTION_STATUS EXE ON EXE.EXECUTION_STATUS_ID = CASE WHEN @ReleaseId IS NULL THEN TSC.EXECUTION_STATUS_ID ELSE COALESCE(STS.EXECUTION_STATUS_ID, 3) END "
                + "WHERE TSC.TEST_SET_ID = @Id AND TSE.PROJECT_ID = @ProjectId AND (NOT TSC.IS_DELETED OR @IncludeDeleted) ORDER BY TSC.POSITION, TSC.TEST_SET_TEST_CASE_ID",
                new { Id = testSetId, ProjectId = projectId, ReleaseId = releaseId, IncludeDeleted = includeDeleted });
        }

        /// <summary>Retrieves an entry (a test case) of a test set</summary>
        /// <param name="testSetTestCaseId">The entry</param>
        /// <param name="includeDeleted">Also if its test case is in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No such entry</exception>
        public TestSetTestCaseView RetrieveTestCaseById2(int testSetTestCaseId, bool includeDeleted = false)
        {
            TestSetTestCaseView testSetTestCase = QueryFirst<TestSetTestCaseView>("SELECT * FROM VW_TEST_SET_TEST_CASE_LIST WHERE TEST_SET_TEST_CASE_ID = @Id AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { Id = testSetTestCaseId, IncludeDeleted = includeDeleted });
            if (testSetTestCase == null)
            {
                throw new ArtifactNotExistsException("Test set entry " + testSetTestCaseId + " doesn't exist in the system.");
            }
            return testSetTestCase;
        }

        /// <summary>Retrieves the values a test set gives the parameters of its test cases</summary>
        public List<TestSetParameter> RetrieveParameterValues(int testSetId)
        {
            return Query<TestSetParameter>("SELECT * FROM VW_TEST_SET_PARAMETER_LIST WHERE TEST_SET_ID = @Id ORDER BY NAME", new { Id = testSetId });
        }

        /// <summary>Retrieves the values an entry (a test case) of a test set gives the parameters of its test case</summary>
        public List<TestSetTestCaseParameter> RetrieveTestCaseParameterValues(int testSetTestCaseId)
        {
            return Query<TestSetTestCaseParameter>("SELECT * FROM VW_TEST_SET_TEST_CASE_PARAMETER_LIST WHERE TEST_SET_TEST_CASE_ID = @Id ORDER BY NAME", new { Id = testSetTestCaseId });
        }

        #endregion

        #region Folders

        /// <summary>Creates a test set folder</summary>
        public TestSetFolder TestSetFolder_Create(string name, int projectId, string description, int? parentTestSetFolderId)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of a folder is required.");
            }
            if (parentTestSetFolderId.HasValue && TestSetFolder_GetById(parentTestSetFolderId.Value) == null)
            {
                throw new ArtifactNotExistsException("Test set folder " + parentTestSetFolderId + " doesn't exist in the system.");
            }
            DateTime now = DateTime.UtcNow;
            TestSetFolder folder = new TestSetFolder
            {
                ProjectId = projectId,
                ParentTestSetFolderId = parentTestSetFolderId,
                Name = name.Trim(),
                Description = description,
                CreationDate = now,
                LastUpdateDate = now
            };
            Insert(folder, "TST_TEST_SET_FOLDER", "TEST_SET_FOLDER_ID");
            folder.StartTracking();
            return folder;
        }

        /// <summary>Retrieves a test set folder, null if there is none</summary>
        public TestSetFolder TestSetFolder_GetById(int testSetFolderId)
        {
            TestSetFolder folder = QueryFirst<TestSetFolder>("SELECT * FROM TST_TEST_SET_FOLDER WHERE TEST_SET_FOLDER_ID = @Id", new { Id = testSetFolderId });
            if (folder != null)
            {
                folder.StartTracking();
            }
            return folder;
        }

        /// <summary>Retrieves the folders of a project in one folder (null: at the top), filtered and sorted</summary>
        public List<TestSetFolder> TestSetFolder_GetByParentId(int projectId, int? parentTestSetFolderId, string sortProperty = null, bool sortAscending = true, Hashtable filters = null, double utcOffset = 0)
        {
            TestingQuery query = new TestingQuery(typeof(TestSetFolder));
            query.Add("PROJECT_ID = {0}", projectId);
            query.AddFolder("PARENT_TEST_SET_FOLDER_ID", parentTestSetFolderId, false);
            query.AddFilters(filters, utcOffset);
            return query.Query<TestSetFolder>("SELECT * FROM TST_TEST_SET_FOLDER WHERE TRUE" + query.Where + query.OrderAndPage(sortProperty, sortAscending, "NAME, TEST_SET_FOLDER_ID", 1, int.MaxValue));
        }

        /// <summary>Retrieves the folders of a project in one folder (null: at the top) with the execution data of a release</summary>
        public List<TestSetFolderReleaseView> TestSetFolder_GetByParentIdForRelease(int projectId, int? parentTestSetFolderId, int releaseId, string sortProperty = null, bool sortAscending = true,
            Hashtable filters = null, double utcOffset = 0)
        {
            TestingQuery query = new TestingQuery(typeof(TestSetFolderReleaseView));
            query.Add("PROJECT_ID = {0}", projectId);
            query.Add("RELEASE_ID = {0}", releaseId);
            query.AddFolder("PARENT_TEST_SET_FOLDER_ID", parentTestSetFolderId, false);
            query.AddFilters(filters, utcOffset);
            return query.Query<TestSetFolderReleaseView>("SELECT * FROM VW_TEST_SET_FOLDER_RELEASE_LIST WHERE TRUE" + query.Where
                + query.OrderAndPage(sortProperty, sortAscending, "NAME, TEST_SET_FOLDER_ID", 1, int.MaxValue));
        }

        /// <summary>Retrieves all the folders of a project in the order of the folder tree</summary>
        public List<TestSetFolderHierarchyView> TestSetFolder_GetList(int projectId)
        {
            return Query<TestSetFolderHierarchyView>("SELECT * FROM VW_TEST_SET_FOLDER_HIERARCHY WHERE PROJECT_ID = @ProjectId ORDER BY INDENT_LEVEL", new { ProjectId = projectId });
        }

        /// <summary>Saves the changes made to a test set folder</summary>
        /// <exception cref="DataValidationException">The folder would be put inside itself</exception>
        public void TestSetFolder_Update(TestSetFolder testSetFolder)
        {
            if (string.IsNullOrWhiteSpace(testSetFolder.Name))
            {
                throw new DataValidationException("The name of a folder is required.");
            }
            for (int? parentId = testSetFolder.ParentTestSetFolderId; parentId.HasValue;
                parentId = Scalar<int?>("SELECT PARENT_TEST_SET_FOLDER_ID FROM TST_TEST_SET_FOLDER WHERE TEST_SET_FOLDER_ID = @Id", new { Id = parentId.Value }))
            {
                if (parentId.Value == testSetFolder.TestSetFolderId)
                {
                    throw new DataValidationException("A folder cannot be put inside itself.");
                }
            }
            testSetFolder.LastUpdateDate = DateTime.UtcNow;
            if (Execute("UPDATE TST_TEST_SET_FOLDER SET PARENT_TEST_SET_FOLDER_ID = @ParentId, NAME = @Name, DESCRIPTION = @Description, LAST_UPDATE_DATE = @Now WHERE TEST_SET_FOLDER_ID = @Id",
                new { ParentId = testSetFolder.ParentTestSetFolderId, Name = testSetFolder.Name, Description = testSetFolder.Description, Now = testSetFolder.LastUpdateDate, Id = testSetFolder.TestSetFolderId }) == 0)
            {
                throw new ArtifactNotExistsException("Test set folder " + testSetFolder.TestSetFolderId + " doesn't exist in the system.");
            }
            testSetFolder.AcceptChanges();
            RefreshFolders(testSetFolder.ProjectId);
        }

        /// <summary>Deletes a test set folder with its sub-folders; their test sets go to the recycle bin</summary>
        public void TestSetFolder_Delete(int projectId, int testSetFolderId, int userId)
        {
            List<int> folderIds = QueryValues<int>(
                "WITH RECURSIVE TREE (TEST_SET_FOLDER_ID, DEPTH) AS (SELECT TEST_SET_FOLDER_ID, 0 FROM TST_TEST_SET_FOLDER WHERE TEST_SET_FOLDER_ID = @Id AND PROJECT_ID = @ProjectId "
                + "UNION ALL SELECT CHD.TEST_SET_FOLDER_ID, TRE.DEPTH + 1 FROM TST_TEST_SET_FOLDER CHD INNER JOIN TREE TRE ON CHD.PARENT_TEST_SET_FOLDER_ID = TRE.TEST_SET_FOLDER_ID) "
                + "SELECT TEST_SET_FOLDER_ID FROM TREE ORDER BY DEPTH DESC", new { Id = testSetFolderId, ProjectId = projectId });
            if (folderIds.Count > 0)
            {
                DateTime now = DateTime.UtcNow;
                Execute("UPDATE TST_TEST_SET SET IS_DELETED = TRUE, TEST_SET_FOLDER_ID = NULL, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TEST_SET_FOLDER_ID = ANY(@Ids)",
                    new { Now = now, Ids = folderIds.ToArray() });
                foreach (int folderId in folderIds)
                {
                    Execute("DELETE FROM TST_TEST_SET_FOLDER WHERE TEST_SET_FOLDER_ID = @Id", new { Id = folderId });
                }
                RefreshFolders(projectId);
            }
        }

        #endregion
    }
}
