using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the test cases of a project and their folders, steps, parameters, links to other test cases,
    /// coverage of requirements and releases and automation scripts
    /// </summary>
    public class TestCaseManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.TestCaseManager::";

        /// <summary>The statement that puts the columns of TST_TEST_CASE_FOLDER in step with the test cases in each folder and its sub-folders</summary>
        private const string SQL_REFRESH_FOLDERS =
            "WITH RECURSIVE TREE (ANCESTOR_ID, TEST_CASE_FOLDER_ID) AS ("
            + " SELECT TEST_CASE_FOLDER_ID, TEST_CASE_FOLDER_ID FROM TST_TEST_CASE_FOLDER WHERE PROJECT_ID = @ProjectId"
            + " UNION ALL SELECT TRE.ANCESTOR_ID, CHD.TEST_CASE_FOLDER_ID FROM TST_TEST_CASE_FOLDER CHD INNER JOIN TREE TRE ON CHD.PARENT_TEST_CASE_FOLDER_ID = TRE.TEST_CASE_FOLDER_ID),"
            + " CNT AS (SELECT TRE.ANCESTOR_ID, MAX(TST.EXECUTION_DATE) AS EXECUTION_DATE, SUM(TST.ESTIMATED_DURATION) AS ESTIMATED_DURATION, SUM(TST.ACTUAL_DURATION) AS ACTUAL_DURATION,"
            + " COUNT(*) FILTER (WHERE TST.EXECUTION_STATUS_ID = 1) AS COUNT_FAILED, COUNT(*) FILTER (WHERE TST.EXECUTION_STATUS_ID = 2) AS COUNT_PASSED,"
            + " COUNT(*) FILTER (WHERE TST.EXECUTION_STATUS_ID = 3) AS COUNT_NOT_RUN, COUNT(*) FILTER (WHERE TST.EXECUTION_STATUS_ID = 4) AS COUNT_NOT_APPLICABLE,"
            + " COUNT(*) FILTER (WHERE TST.EXECUTION_STATUS_ID = 5) AS COUNT_BLOCKED, COUNT(*) FILTER (WHERE TST.EXECUTION_STATUS_ID = 6) AS COUNT_CAUTION"
            + " FROM TREE TRE INNER JOIN TST_TEST_CASE TST ON TST.TEST_CASE_FOLDER_ID = TRE.TEST_CASE_FOLDER_ID AND NOT TST.IS_DELETED GROUP BY TRE.ANCESTOR_ID)"
            + " UPDATE TST_TEST_CASE_FOLDER FLD SET EXECUTION_DATE = CNT.EXECUTION_DATE, ESTIMATED_DURATION = CNT.ESTIMATED_DURATION, ACTUAL_DURATION = CNT.ACTUAL_DURATION,"
            + " COUNT_FAILED = COALESCE(CNT.COUNT_FAILED, 0), COUNT_PASSED = COALESCE(CNT.COUNT_PASSED, 0), COUNT_NOT_RUN = COALESCE(CNT.COUNT_NOT_RUN, 0),"
            + " COUNT_NOT_APPLICABLE = COALESCE(CNT.COUNT_NOT_APPLICABLE, 0), COUNT_BLOCKED = COALESCE(CNT.COUNT_BLOCKED, 0), COUNT_CAUTION = COALESCE(CNT.COUNT_CAUTION, 0)"
            + " FROM TST_TEST_CASE_FOLDER ALL_FLD LEFT JOIN CNT ON CNT.ANCESTOR_ID = ALL_FLD.TEST_CASE_FOLDER_ID"
            + " WHERE ALL_FLD.PROJECT_ID = @ProjectId AND FLD.TEST_CASE_FOLDER_ID = ALL_FLD.TEST_CASE_FOLDER_ID";

        #region Test cases

        /// <summary>Inserts a new test case</summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="projectId">The project</param>
        /// <param name="authorId">The author</param>
        /// <param name="ownerId">The owner</param>
        /// <param name="name">The name</param>
        /// <param name="description">The description</param>
        /// <param name="testCaseTypeId">The type (null: the default type of the project's template)</param>
        /// <param name="testCaseStatus">The status</param>
        /// <param name="testCasePriorityId">The priority</param>
        /// <param name="testCaseFolderId">The folder (null: the root)</param>
        /// <param name="estimatedDuration">The estimated duration (minutes)</param>
        /// <param name="automationEngineId">The automation engine</param>
        /// <param name="automationAttachmentId">The attachment holding the automation script</param>
        /// <param name="logHistory">Record the creation in the history</param>
        /// <param name="isSuspect">Is it suspect from the start</param>
        /// <param name="componentIds">Its components</param>
        /// <returns>The id of the new test case</returns>
        public int Insert(int userId, int projectId, int authorId, int? ownerId, string name, string description, int? testCaseTypeId, TestCase.TestCaseStatusEnum testCaseStatus,
            int? testCasePriorityId, int? testCaseFolderId, int? estimatedDuration, int? automationEngineId, int? automationAttachmentId, bool logHistory = true, bool isSuspect = false, List<int> componentIds = null)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of a test case is required.");
            }
            if (!testCaseTypeId.HasValue)
            {
                testCaseTypeId = Scalar<int?>(
                    "SELECT TYP.TEST_CASE_TYPE_ID FROM TST_TEST_CASE_TYPE TYP INNER JOIN TST_PROJECT PRJ ON PRJ.PROJECT_TEMPLATE_ID = TYP.PROJECT_TEMPLATE_ID "
                    + "WHERE PRJ.PROJECT_ID = @ProjectId AND TYP.IS_ACTIVE ORDER BY TYP.IS_DEFAULT DESC, TYP.POSITION, TYP.TEST_CASE_TYPE_ID LIMIT 1", new { ProjectId = projectId });
                if (!testCaseTypeId.HasValue)
                {
                    throw new DataValidationException("The project " + projectId + " has no test case type.");
                }
            }
            DateTime now = DateTime.UtcNow;
            TestCase testCase = new TestCase
            {
                ProjectId = projectId,
                ExecutionStatusId = (int)TestCase.ExecutionStatusEnum.NotRun,
                AuthorId = authorId,
                OwnerId = ownerId,
                TestCasePriorityId = testCasePriorityId,
                TestCaseTypeId = testCaseTypeId.Value,
                TestCaseStatusId = (int)testCaseStatus,
                TestCaseFolderId = testCaseFolderId,
                AutomationEngineId = automationEngineId,
                AutomationAttachmentId = automationAttachmentId,
                ComponentIds = (componentIds == null || componentIds.Count == 0) ? null : DatabaseExtensions.ToDatabaseSerialization(componentIds),
                Name = name.Trim(),
                Description = description,
                IsSuspect = isSuspect,
                EstimatedDuration = estimatedDuration,
                CreationDate = now,
                LastUpdateDate = now,
                ConcurrencyDate = now
            };
            int testCaseId = Insert(testCase, "TST_TEST_CASE", "TEST_CASE_ID");
            if (logHistory)
            {
                new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.TestCase, testCaseId, testCase.Name, HistoryChangeSet.ChangeSetTypeEnum.Added, now);
            }
            RefreshFolders(projectId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return testCaseId;
        }

        /// <summary>Saves the changes made to a test case</summary>
        /// <param name="testCase">The test case (from RetrieveById or RetrieveByIdWithSteps)</param>
        /// <param name="UserId">The user making the change</param>
        /// <param name="rollbackId">The history change set being rolled back, if any</param>
        /// <param name="returnOriginalCustomProperty">Keep the original values on the entity after the save (for the notifications)</param>
        /// <exception cref="OptimisticConcurrencyException">Someone else changed the test case since it was retrieved</exception>
        public void Update(TestCase testCase, int UserId, long? rollbackId = null, bool returnOriginalCustomProperty = false)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (string.IsNullOrWhiteSpace(testCase.Name))
            {
                throw new DataValidationException("The name of a test case is required.");
            }
            Dictionary<string, object> originalValues = testCase.ExtractChanges();
            TestingQuery.CheckConcurrency("TST_TEST_CASE", "TEST_CASE_ID", testCase.TestCaseId, testCase.ConcurrencyDate, "test case");
            DateTime now = DateTime.UtcNow;
            new HistoryManager().RecordChanges(testCase.ProjectId, UserId, Artifact.ArtifactTypeEnum.TestCase, testCase.TestCaseId, testCase.Name, testCase, null, now);
            testCase.LastUpdateDate = now;
            testCase.ConcurrencyDate = now;
            Update(testCase, "TST_TEST_CASE", "TEST_CASE_ID");
            //The steps the caller changed on the entity are saved with it
            foreach (TestStep testStep in testCase.TestSteps.Where(s => s.ChangeTracker.State == ObjectState.Modified))
            {
                UpdateStep(testStep, UserId, rollbackId);
            }
            //The execution data and the steps flag are the runs' and the steps': put back what they give
            TestRunManager.RefreshTestCase(testCase.TestCaseId);
            RefreshHasSteps(testCase.TestCaseId);
            RefreshFolders(testCase.ProjectId);
            if (returnOriginalCustomProperty)
            {
                testCase.ApplyChanges(originalValues);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>Puts a test case in the recycle bin</summary>
        /// <exception cref="ArtifactNotExistsException">No such test case in the project</exception>
        public void MarkAsDeleted(int userId, int projectId, int testCaseId)
        {
            const string METHOD_NAME = "MarkAsDeleted";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            DateTime now = DateTime.UtcNow;
            if (Execute("UPDATE TST_TEST_CASE SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TEST_CASE_ID = @Id AND PROJECT_ID = @ProjectId",
                new { Now = now, Id = testCaseId, ProjectId = projectId }) == 0)
            {
                throw new ArtifactNotExistsException("Test case " + testCaseId + " doesn't exist in project " + projectId + ".");
            }
            new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.TestCase, testCaseId,
                Scalar<string>("SELECT NAME FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id", new { Id = testCaseId }), HistoryChangeSet.ChangeSetTypeEnum.Deleted, now);
            RefreshFolders(projectId);
            foreach (int testSetId in QueryValues<int>("SELECT DISTINCT TEST_SET_ID FROM TST_TEST_SET_TEST_CASE WHERE TEST_CASE_ID = @Id", new { Id = testCaseId }))
            {
                TestSetManager.RefreshTestSet(testSetId);
            }
            TestSetManager.RefreshFolders(projectId);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>Retrieves a test case with the names of its lookups</summary>
        /// <param name="projectId">The project it must belong to (null: any)</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="includeDeleted">Also a test case in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No such test case (or deleted)</exception>
        public TestCaseView RetrieveById(int? projectId, int testCaseId, bool includeDeleted = false)
        {
            TestCaseView testCase = QueryFirst<TestCaseView>(
                "SELECT * FROM VW_TEST_CASE_LIST WHERE TEST_CASE_ID = @Id AND (PROJECT_ID = @ProjectId OR @ProjectId IS NULL) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { Id = testCaseId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (testCase == null)
            {
                throw new ArtifactNotExistsException("Test case " + testCaseId + " doesn't exist in the system.");
            }
            return testCase;
        }

        /// <summary>Retrieves a test case with the names of its lookups and, if asked, its type</summary>
        /// <param name="projectId">The project it must belong to (null: any)</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="includeDeleted">Also a test case in the recycle bin</param>
        /// <param name="includeType">Fill the Type of the test case</param>
        /// <exception cref="ArtifactNotExistsException">No such test case (or deleted)</exception>
        public TestCaseView RetrieveById2(int? projectId, int testCaseId, bool includeDeleted, bool includeType)
        {
            TestCaseView testCase = RetrieveById(projectId, testCaseId, includeDeleted);
            if (includeType)
            {
                testCase.Type = QueryFirst<TestCaseType>("SELECT * FROM TST_TEST_CASE_TYPE WHERE TEST_CASE_TYPE_ID = @Id", new { Id = testCase.TestCaseTypeId });
            }
            return testCase;
        }

        /// <summary>Retrieves a test case with its steps (in their order, without the deleted ones)</summary>
        /// <param name="projectId">The project it must belong to (null: any)</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="includeDeleted">Also a test case in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No such test case (or deleted)</exception>
        public TestCase RetrieveByIdWithSteps(int? projectId, int testCaseId, bool includeDeleted = false)
        {
            TestCase testCase = QueryFirst<TestCase>(
                "SELECT * FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id AND (PROJECT_ID = @ProjectId OR @ProjectId IS NULL) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { Id = testCaseId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (testCase == null)
            {
                throw new ArtifactNotExistsException("Test case " + testCaseId + " doesn't exist in the system.");
            }
            foreach (TestStep testStep in Query<TestStep>("SELECT * FROM TST_TEST_STEP WHERE TEST_CASE_ID = @Id AND NOT IS_DELETED ORDER BY POSITION, TEST_STEP_ID", new { Id = testCaseId }))
            {
                testStep.TestCase = testCase;
                testStep.StartTracking();
                testCase.TestSteps.Add(testStep);
            }
            testCase.StartTracking();
            return testCase;
        }

        /// <summary>Retrieves the test cases of a project, filtered, sorted and paged</summary>
        /// <param name="projectId">The project</param>
        /// <param name="sortProperty">The property to sort by</param>
        /// <param name="sortAscending">Sort ascending</param>
        /// <param name="startRow">The first row (1-based)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (property name, value)</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours)</param>
        /// <param name="testCaseFolderId">The folder (-999: every folder; null: the root)</param>
        /// <param name="includeDeleted">Also the test cases in the recycle bin</param>
        /// <param name="allFoldersWhenNone">With no folder, take every folder rather than the root</param>
        public List<TestCaseView> Retrieve(int projectId, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters = null, double utcOffset = 0,
            int? testCaseFolderId = TestingQuery.FOLDER_ID_ALL, bool includeDeleted = false, bool allFoldersWhenNone = true)
        {
            TestingQuery query = ListQuery(typeof(TestCaseView), projectId, filters, utcOffset, testCaseFolderId, includeDeleted, allFoldersWhenNone);
            return query.Query<TestCaseView>("SELECT * FROM VW_TEST_CASE_LIST WHERE TRUE" + query.Where
                + query.OrderAndPage(sortProperty, sortAscending, "NAME, TEST_CASE_ID", startRow, numberOfRows));
        }

        /// <summary>Counts the test cases of a project that the filters let through (see Retrieve)</summary>
        public int Count(int projectId, Hashtable filters, double utcOffset = 0, int? testCaseFolderId = TestingQuery.FOLDER_ID_ALL, bool includeDeleted = false, bool allFoldersWhenNone = true)
        {
            TestingQuery query = ListQuery(typeof(TestCaseView), projectId, filters, utcOffset, testCaseFolderId, includeDeleted, allFoldersWhenNone);
            return query.Count("SELECT COUNT(*) FROM VW_TEST_CASE_LIST WHERE TRUE" + query.Where);
        }

        /// <summary>
        /// Counts the test cases of a folder that the filters let through, in the form the v4.0 services call: the folder
        /// before the offset, which they give as the whole number 0 (see Count)
        /// </summary>
        public int Count(int projectId, Hashtable filters, int testCaseFolderId, byte utcOffset, bool includeDeleted, bool allFoldersWhenNone)
        {
            return Count(projectId, filters, utcOffset, testCaseFolderId, includeDeleted, allFoldersWhenNone);
        }

        /// <summary>Retrieves the test cases of a release with their execution data in it, filtered, sorted and paged (see Retrieve)</summary>
        public List<TestCaseReleaseView> RetrieveByReleaseId(int projectId, int releaseId, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters = null,
            double utcOffset = 0, int? testCaseFolderId = TestingQuery.FOLDER_ID_ALL, bool includeDeleted = false, bool allFoldersWhenNone = true)
        {
            TestingQuery query = ListQuery(typeof(TestCaseReleaseView), projectId, filters, utcOffset, testCaseFolderId, includeDeleted, allFoldersWhenNone);
            query.Add("RELEASE_ID = {0}", releaseId);
            return query.Query<TestCaseReleaseView>("SELECT * FROM VW_TEST_CASE_RELEASE_LIST WHERE TRUE" + query.Where
                + query.OrderAndPage(sortProperty, sortAscending, "NAME, TEST_CASE_ID", startRow, numberOfRows));
        }

        /// <summary>Counts the test cases of a release that the filters let through (see RetrieveByReleaseId)</summary>
        public int CountByRelease(int projectId, int releaseId, Hashtable filters, double utcOffset = 0, int? testCaseFolderId = TestingQuery.FOLDER_ID_ALL, bool includeDeleted = false, bool allFoldersWhenNone = true)
        {
            TestingQuery query = ListQuery(typeof(TestCaseReleaseView), projectId, filters, utcOffset, testCaseFolderId, includeDeleted, allFoldersWhenNone);
            query.Add("RELEASE_ID = {0}", releaseId);
            return query.Count("SELECT COUNT(*) FROM VW_TEST_CASE_RELEASE_LIST WHERE TRUE" + query.Where);
        }

        /// <summary>The conditions common to the test case lists</summary>
        private static TestingQuery ListQuery(Type viewType, int projectId, Hashtable filters, double utcOffset, int? testCaseFolderId, bool includeDeleted, bool allFoldersWhenNone)
        {
            TestingQuery query = new TestingQuery(viewType);
            query.Add("PROJECT_ID = {0}", projectId);
            if (!includeDeleted)
            {
                query.Add("NOT IS_DELETED");
            }
            query.AddFolder("TEST_CASE_FOLDER_ID", testCaseFolderId, allFoldersWhenNone);
            query.AddFilters(filters, utcOffset);
            return query;
        }

        /// <summary>Retrieves the test cases a user owns (in any project, or in one), sorted by project and name</summary>
        /// <param name="ownerId">The user</param>
        /// <param name="projectId">Only this project (null: all)</param>
        /// <param name="includeDeleted">Also the test cases in the recycle bin</param>
        public List<TestCaseView> RetrieveByOwnerId(int ownerId, int? projectId = null, bool includeDeleted = false)
        {
            return Query<TestCaseView>(
                "SELECT * FROM VW_TEST_CASE_LIST WHERE OWNER_ID = @OwnerId AND (PROJECT_ID = @ProjectId OR @ProjectId IS NULL) AND (NOT IS_DELETED OR @IncludeDeleted) ORDER BY PROJECT_ID, NAME, TEST_CASE_ID",
                new { OwnerId = ownerId, ProjectId = projectId, IncludeDeleted = includeDeleted });
        }

        /// <summary>Retrieves the test cases of a project that cover a requirement</summary>
        public List<TestCase> RetrieveCoveredByRequirementId(int projectId, int requirementId)
        {
            return Query<TestCase>(
                "SELECT TST.* FROM TST_TEST_CASE TST INNER JOIN TST_REQUIREMENT_TEST_CASE RTC ON RTC.TEST_CASE_ID = TST.TEST_CASE_ID "
                + "WHERE RTC.REQUIREMENT_ID = @RequirementId AND TST.PROJECT_ID = @ProjectId AND NOT TST.IS_DELETED ORDER BY TST.NAME, TST.TEST_CASE_ID",
                new { RequirementId = requirementId, ProjectId = projectId });
        }

        /// <summary>Retrieves the test cases of a project planned for a release</summary>
        public List<TestCase> RetrieveMappedByReleaseId(int projectId, int releaseId)
        {
            return Query<TestCase>(
                "SELECT TST.* FROM TST_TEST_CASE TST INNER JOIN TST_RELEASE_TEST_CASE RTC ON RTC.TEST_CASE_ID = TST.TEST_CASE_ID "
                + "WHERE RTC.RELEASE_ID = @ReleaseId AND TST.PROJECT_ID = @ProjectId AND NOT TST.IS_DELETED ORDER BY TST.NAME, TST.TEST_CASE_ID",
                new { ReleaseId = releaseId, ProjectId = projectId });
        }

        /// <summary>Retrieves the test case statuses</summary>
        public List<TestCaseStatus> RetrieveStatuses()
        {
            return Query<TestCaseStatus>("SELECT * FROM TST_TEST_CASE_STATUS WHERE IS_ACTIVE ORDER BY POSITION, TEST_CASE_STATUS_ID");
        }

        /// <summary>Retrieves the test case priorities of a project template</summary>
        public List<TestCasePriority> TestCasePriority_Retrieve(int projectTemplateId, bool activeOnly = true)
        {
            return Query<TestCasePriority>("SELECT * FROM TST_TEST_CASE_PRIORITY WHERE PROJECT_TEMPLATE_ID = @TemplateId AND (IS_ACTIVE OR NOT @ActiveOnly) ORDER BY SCORE, NAME, TEST_CASE_PRIORITY_ID",
                new { TemplateId = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>Retrieves the test case types of a project template</summary>
        public List<TestCaseType> TestCaseType_Retrieve(int projectTemplateId, bool activeOnly = true)
        {
            return Query<TestCaseType>("SELECT * FROM TST_TEST_CASE_TYPE WHERE PROJECT_TEMPLATE_ID = @TemplateId AND (IS_ACTIVE OR NOT @ActiveOnly) ORDER BY POSITION, NAME, TEST_CASE_TYPE_ID",
                new { TemplateId = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>Returns the name of an execution status</summary>
        /// <param name="executionStatusId">The id of the status (see TestCase.ExecutionStatusEnum)</param>
        public string GetExecutionStatusName(int executionStatusId)
        {
            string name = Scalar<string>("SELECT NAME FROM TST_EXECUTION_STATUS WHERE EXECUTION_STATUS_ID = @Id", new { Id = executionStatusId });
            if (name == null)
            {
                throw new ArtifactNotExistsException("Execution status " + executionStatusId + " doesn't exist in the system.");
            }
            return name;
        }

        /// <summary>Moves a test case into a folder</summary>
        /// <param name="testCaseId">The test case</param>
        /// <param name="testCaseFolderId">The folder (null: the root)</param>
        /// <param name="logHistory">Record the change in the history</param>
        public void TestCase_UpdateFolder(int testCaseId, int? testCaseFolderId, bool logHistory = true)
        {
            DateTime now = DateTime.UtcNow;
            int? projectId = Scalar<int?>("SELECT PROJECT_ID FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id", new { Id = testCaseId });
            if (!projectId.HasValue)
            {
                throw new ArtifactNotExistsException("Test case " + testCaseId + " doesn't exist in the system.");
            }
            if (testCaseFolderId.HasValue && Scalar<long>("SELECT COUNT(*) FROM TST_TEST_CASE_FOLDER WHERE TEST_CASE_FOLDER_ID = @Id AND PROJECT_ID = @ProjectId",
                new { Id = testCaseFolderId.Value, ProjectId = projectId.Value }) == 0)
            {
                throw new ArtifactNotExistsException("Test case folder " + testCaseFolderId + " doesn't exist in project " + projectId + ".");
            }
            Execute("UPDATE TST_TEST_CASE SET TEST_CASE_FOLDER_ID = @FolderId, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TEST_CASE_ID = @Id",
                new { FolderId = testCaseFolderId, Now = now, Id = testCaseId });
            RefreshFolders(projectId.Value);
        }

        /// <summary>Tells the owner of a new test case by e-mail that it was created</summary>
        /// <param name="testCaseId">The test case</param>
        /// <param name="artifactCustomProperty">Its custom property values (or null)</param>
        /// <param name="newComment">A comment to add (or null)</param>
        public void SendCreationNotification(int testCaseId, ArtifactCustomProperty artifactCustomProperty, string newComment = null)
        {
            const string METHOD_NAME = "SendCreationNotification";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TestCaseView testCase = RetrieveById(null, testCaseId);
            string body = "[" + testCase.ArtifactToken + "] " + testCase.Name + "\n\n" + testCase.Description + (string.IsNullOrEmpty(newComment) ? "" : "\n\n" + newComment);
            TestingQuery.SendCreationMail(CLASS_NAME + METHOD_NAME, testCase.OwnerId, "[" + testCase.ArtifactToken + "] " + testCase.Name, body);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Puts the stored execution data of the test case folders of a project in step with their test cases
        /// (each folder counts the test cases in it and in its sub-folders)
        /// </summary>
        internal static void RefreshFolders(int projectId)
        {
            Execute(SQL_REFRESH_FOLDERS, new { ProjectId = projectId });
        }

        #endregion

        #region Coverage

        /// <summary>Plans test cases of a project for a release (those already planned stay as they are)</summary>
        public void AddToRelease(int projectId, int releaseId, List<int> testCaseIds, int? userId = null)
        {
            CheckRelease(projectId, releaseId);
            foreach (int testCaseId in testCaseIds.Distinct())
            {
                Execute("INSERT INTO TST_RELEASE_TEST_CASE (RELEASE_ID, TEST_CASE_ID, EXECUTION_STATUS_ID) SELECT @ReleaseId, TST.TEST_CASE_ID, @NotRun FROM TST_TEST_CASE TST "
                    + "WHERE TST.TEST_CASE_ID = @TestCaseId AND TST.PROJECT_ID = @ProjectId ON CONFLICT (RELEASE_ID, TEST_CASE_ID) DO NOTHING",
                    new { ReleaseId = releaseId, NotRun = (int)TestCase.ExecutionStatusEnum.NotRun, TestCaseId = testCaseId, ProjectId = projectId });
                TestRunManager.RefreshReleaseTestCase(releaseId, testCaseId);
            }
        }

        /// <summary>Takes test cases of a project out of a release</summary>
        public void RemoveFromRelease(int projectId, int releaseId, List<int> testCaseIds, int? userId = null)
        {
            CheckRelease(projectId, releaseId);
            Execute("DELETE FROM TST_RELEASE_TEST_CASE WHERE RELEASE_ID = @ReleaseId AND TEST_CASE_ID = ANY(@Ids)", new { ReleaseId = releaseId, Ids = testCaseIds.ToArray() });
        }

        /// <summary>Makes test cases of a project cover a requirement</summary>
        public void AddToRequirement(int projectId, int requirementId, List<int> testCaseIds, int? userId = null)
        {
            CheckRequirement(projectId, requirementId);
            foreach (int testCaseId in testCaseIds.Distinct())
            {
                Execute("INSERT INTO TST_REQUIREMENT_TEST_CASE (REQUIREMENT_ID, TEST_CASE_ID) SELECT @RequirementId, TST.TEST_CASE_ID FROM TST_TEST_CASE TST "
                    + "WHERE TST.TEST_CASE_ID = @TestCaseId AND TST.PROJECT_ID = @ProjectId ON CONFLICT (REQUIREMENT_ID, TEST_CASE_ID) DO NOTHING",
                    new { RequirementId = requirementId, TestCaseId = testCaseId, ProjectId = projectId });
            }
        }

        /// <summary>Makes test cases no longer cover a requirement</summary>
        public void RemoveFromRequirement(int projectId, int requirementId, List<int> testCaseIds, int? userId = null)
        {
            CheckRequirement(projectId, requirementId);
            Execute("DELETE FROM TST_REQUIREMENT_TEST_CASE WHERE REQUIREMENT_ID = @RequirementId AND TEST_CASE_ID = ANY(@Ids)", new { RequirementId = requirementId, Ids = testCaseIds.ToArray() });
        }

        private static void CheckRelease(int projectId, int releaseId)
        {
            if (Scalar<long>("SELECT COUNT(*) FROM TST_RELEASE WHERE RELEASE_ID = @Id AND PROJECT_ID = @ProjectId", new { Id = releaseId, ProjectId = projectId }) == 0)
            {
                throw new ArtifactNotExistsException("Release " + releaseId + " doesn't exist in project " + projectId + ".");
            }
        }

        private static void CheckRequirement(int projectId, int requirementId)
        {
            if (Scalar<long>("SELECT COUNT(*) FROM TST_REQUIREMENT WHERE REQUIREMENT_ID = @Id AND PROJECT_ID = @ProjectId", new { Id = requirementId, ProjectId = projectId }) == 0)
            {
                throw new ArtifactNotExistsException("Requirement " + requirementId + " doesn't exist in project " + projectId + ".");
            }
        }

        #endregion

        #region Steps

        /// <summary>Retrieves a test step with its test case</summary>
        /// <param name="projectId">The project its test case must belong to (null: any)</param>
        /// <param name="testStepId">The id of the step</param>
        /// <param name="includeDeleted">Also a step in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No such step (or deleted)</exception>
        public TestStep RetrieveStepById(int? projectId, int testStepId, bool includeDeleted = false)
        {
            TestStep testStep = QueryFirst<TestStep>(
                "SELECT STP.* FROM TST_TEST_STEP STP INNER JOIN TST_TEST_CASE TST ON TST.TEST_CASE_ID = STP.TEST_CASE_ID "
                + "WHERE STP.TEST_STEP_ID = @Id AND (TST.PROJECT_ID = @ProjectId OR @ProjectId IS NULL) AND (NOT STP.IS_DELETED OR @IncludeDeleted)",
                new { Id = testStepId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (testStep == null)
            {
                throw new ArtifactNotExistsException("Test step " + testStepId + " doesn't exist in the system.");
            }
            testStep.TestCase = QueryFirst<TestCase>("SELECT * FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id", new { Id = testStep.TestCaseId });
            testStep.StartTracking();
            return testStep;
        }

        /// <summary>Retrieves a test step with the names of its lookups</summary>
        /// <param name="testCaseId">The test case it must belong to (null: any)</param>
        /// <param name="testStepId">The id of the step</param>
        /// <param name="includeDeleted">Also a step in the recycle bin</param>
        /// <exception cref="ArtifactNotExistsException">No such step (or deleted)</exception>
        public TestStepView RetrieveStepById2(int? testCaseId, int testStepId, bool includeDeleted = false)
        {
            TestStepView testStep = QueryFirst<TestStepView>(
                "SELECT * FROM VW_TEST_STEP_LIST WHERE TEST_STEP_ID = @Id AND (TEST_CASE_ID = @TestCaseId OR @TestCaseId IS NULL) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { Id = testStepId, TestCaseId = testCaseId, IncludeDeleted = includeDeleted });
            if (testStep == null)
            {
                throw new ArtifactNotExistsException("Test step " + testStepId + " doesn't exist in the system.");
            }
            return testStep;
        }

        /// <summary>Retrieves the steps of a test case in their order</summary>
        public List<TestStepView> RetrieveStepsForTestCase(int testCaseId, bool includeDeleted = false)
        {
            return Query<TestStepView>("SELECT * FROM VW_TEST_STEP_LIST WHERE TEST_CASE_ID = @Id AND (NOT IS_DELETED OR @IncludeDeleted) ORDER BY POSITION, TEST_STEP_ID",
                new { Id = testCaseId, IncludeDeleted = includeDeleted });
        }

        /// <summary>Inserts a step into a test case</summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="testCaseId">The test case</param>
        /// <param name="position">The position (the steps from there move down one); null: at the end</param>
        /// <param name="description">What to do</param>
        /// <param name="expectedResult">What should happen</param>
        /// <param name="sampleData">The data to use</param>
        /// <param name="logHistory">Record the change in the history</param>
        /// <param name="executionStatusId">The execution status it starts with (null: not run)</param>
        /// <returns>The id of the new step</returns>
        public int InsertStep(int userId, int testCaseId, int? position, string description, string expectedResult, string sampleData, bool logHistory = true, int? executionStatusId = null)
        {
            const string METHOD_NAME = "InsertStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (string.IsNullOrWhiteSpace(description))
            {
                throw new DataValidationException("The description of a test step is required.");
            }
            int testStepId = InsertStepAt(testCaseId, position, description, expectedResult, sampleData, null, executionStatusId);
            if (logHistory)
            {
                RecordStepChangeSet(userId, testCaseId, testStepId, description, HistoryChangeSet.ChangeSetTypeEnum.Added);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return testStepId;
        }

        /// <summary>
        /// Inserts into a test case a link step that calls another test case, with the values it gives the
        /// parameters of the linked test case
        /// </summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="testCaseId">The test case</param>
        /// <param name="position">The position (null: at the end)</param>
        /// <param name="linkedTestCaseId">The test case called</param>
        /// <param name="parameters">The parameter values (parameter name, value), or null</param>
        /// <param name="logHistory">Record the change in the history</param>
        /// <returns>The id of the new link step</returns>
        public int InsertLink(int userId, int testCaseId, int? position, int linkedTestCaseId, Dictionary<string, string> parameters, bool logHistory = true)
        {
            const string METHOD_NAME = "InsertLink";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (linkedTestCaseId == testCaseId || LinksTo(linkedTestCaseId, testCaseId, new HashSet<int>()))
            {
                throw new DataValidationException("A test case cannot call itself, directly or through other test cases.");
            }
            string linkedName = Scalar<string>("SELECT NAME FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id AND NOT IS_DELETED", new { Id = linkedTestCaseId });
            if (linkedName == null)
            {
                throw new ArtifactNotExistsException("Test case " + linkedTestCaseId + " doesn't exist in the system.");
            }
            int testStepId = InsertStepAt(testCaseId, position, linkedName, null, null, linkedTestCaseId, null);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    Execute("INSERT INTO TST_TEST_STEP_PARAMETER (TEST_STEP_ID, TEST_CASE_PARAMETER_ID, VALUE) SELECT @TestStepId, TEST_CASE_PARAMETER_ID, @Value "
                        + "FROM TST_TEST_CASE_PARAMETER WHERE TEST_CASE_ID = @LinkedTestCaseId AND NAME = @Name",
                        new { TestStepId = testStepId, Value = parameter.Value, LinkedTestCaseId = linkedTestCaseId, Name = parameter.Key });
                }
            }
            if (logHistory)
            {
                RecordStepChangeSet(userId, testCaseId, testStepId, linkedName, HistoryChangeSet.ChangeSetTypeEnum.Added);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return testStepId;
        }

        /// <summary>Records in the history a change set (added, deleted) of a test step</summary>
        private static void RecordStepChangeSet(int userId, int testCaseId, int testStepId, string description, HistoryChangeSet.ChangeSetTypeEnum changeType)
        {
            int projectId = Scalar<int>("SELECT PROJECT_ID FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id", new { Id = testCaseId });
            new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.TestStep, testStepId, description, changeType);
        }

        /// <summary>Does a test case call another one, directly or through its link steps</summary>
        private static bool LinksTo(int fromTestCaseId, int toTestCaseId, HashSet<int> visited)
        {
            if (!visited.Add(fromTestCaseId))
            {
                return false;
            }
            foreach (int linkedId in QueryValues<int>("SELECT DISTINCT LINKED_TEST_CASE_ID FROM TST_TEST_STEP WHERE TEST_CASE_ID = @Id AND LINKED_TEST_CASE_ID IS NOT NULL AND NOT IS_DELETED",
                new { Id = fromTestCaseId }))
            {
                if (linkedId == toTestCaseId || LinksTo(linkedId, toTestCaseId, visited))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Inserts a step at a position, moving the steps from there down one</summary>
        private int InsertStepAt(int testCaseId, int? position, string description, string expectedResult, string sampleData, int? linkedTestCaseId, int? executionStatusId)
        {
            if (Scalar<long>("SELECT COUNT(*) FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id", new { Id = testCaseId }) == 0)
            {
                throw new ArtifactNotExistsException("Test case " + testCaseId + " doesn't exist in the system.");
            }
            int lastPosition = Scalar<int>("SELECT COALESCE(MAX(POSITION), 0) FROM TST_TEST_STEP WHERE TEST_CASE_ID = @Id", new { Id = testCaseId });
            int newPosition = (position.HasValue && position.Value >= 1 && position.Value <= lastPosition) ? position.Value : lastPosition + 1;
            Execute("UPDATE TST_TEST_STEP SET POSITION = POSITION + 1 WHERE TEST_CASE_ID = @Id AND POSITION >= @Position", new { Id = testCaseId, Position = newPosition });
            DateTime now = DateTime.UtcNow;
            TestStep testStep = new TestStep
            {
                TestCaseId = testCaseId,
                ExecutionStatusId = executionStatusId ?? (int)TestCase.ExecutionStatusEnum.NotRun,
                Position = newPosition,
                Description = description,
                ExpectedResult = expectedResult,
                SampleData = sampleData,
                LinkedTestCaseId = linkedTestCaseId,
                CreationDate = now,
                LastUpdateDate = now,
                ConcurrencyDate = now
            };
            int testStepId = Insert(testStep, "TST_TEST_STEP", "TEST_STEP_ID");
            RefreshHasSteps(testCaseId);
            return testStepId;
        }

        /// <summary>Saves the changes made to a test step</summary>
        /// <param name="testStep">The step (from RetrieveStepById)</param>
        /// <param name="userId">The user making the change</param>
        /// <param name="rollbackId">The history change set being rolled back, if any</param>
        /// <exception cref="OptimisticConcurrencyException">Someone else changed the step since it was retrieved</exception>
        public void UpdateStep(TestStep testStep, int userId, long? rollbackId = null)
        {
            if (string.IsNullOrWhiteSpace(testStep.Description))
            {
                throw new DataValidationException("The description of a test step is required.");
            }
            TestingQuery.CheckConcurrency("TST_TEST_STEP", "TEST_STEP_ID", testStep.TestStepId, testStep.ConcurrencyDate, "test step");
            DateTime now = DateTime.UtcNow;
            int projectId = Scalar<int>("SELECT PROJECT_ID FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id", new { Id = testStep.TestCaseId });
            new HistoryManager().RecordChanges(projectId, userId, Artifact.ArtifactTypeEnum.TestStep, testStep.TestStepId, testStep.Description, testStep, null, now);
            testStep.LastUpdateDate = now;
            testStep.ConcurrencyDate = now;
            Update(testStep, "TST_TEST_STEP", "TEST_STEP_ID");
            RefreshHasSteps(testStep.TestCaseId);
        }

        /// <summary>
        /// Moves a step of a test case in front of another step (or to the end); the steps are numbered again
        /// from 1 in their new order
        /// </summary>
        /// <param name="testCaseId">The test case</param>
        /// <param name="sourceTestStepId">The step to move</param>
        /// <param name="destinationTestStepId">The step to put it in front of (null: at the end)</param>
        /// <exception cref="TestStepMovingException">A step is not a step of the test case</exception>
        public void MoveStep(int testCaseId, int sourceTestStepId, int? destinationTestStepId)
        {
            const string METHOD_NAME = "MoveStep";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<int> stepIds = QueryValues<int>("SELECT TEST_STEP_ID FROM TST_TEST_STEP WHERE TEST_CASE_ID = @Id ORDER BY POSITION, TEST_STEP_ID", new { Id = testCaseId });
            if (!stepIds.Contains(sourceTestStepId) || (destinationTestStepId.HasValue && !stepIds.Contains(destinationTestStepId.Value)))
            {
                throw new TestStepMovingException("The test steps to move are not steps of test case " + testCaseId + ".");
            }
            if (destinationTestStepId != sourceTestStepId)
            {
                stepIds.Remove(sourceTestStepId);
                int index = destinationTestStepId.HasValue ? stepIds.IndexOf(destinationTestStepId.Value) : stepIds.Count;
                stepIds.Insert(index, sourceTestStepId);
                DateTime now = DateTime.UtcNow;
                Execute("UPDATE TST_TEST_STEP STP SET POSITION = ORD.POSITION, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now "
                    + "FROM UNNEST(@Ids) WITH ORDINALITY AS ORD(TEST_STEP_ID, POSITION) WHERE STP.TEST_STEP_ID = ORD.TEST_STEP_ID AND STP.POSITION <> ORD.POSITION",
                    new { Now = now, Ids = stepIds.ToArray() });
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>Puts a step of a test case in the recycle bin</summary>
        /// <exception cref="ArtifactNotExistsException">No such step in the test case</exception>
        public void MarkStepAsDeleted(int userId, int testCaseId, int testStepId)
        {
            DateTime now = DateTime.UtcNow;
            if (Execute("UPDATE TST_TEST_STEP SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TEST_STEP_ID = @Id AND TEST_CASE_ID = @TestCaseId",
                new { Now = now, Id = testStepId, TestCaseId = testCaseId }) == 0)
            {
                throw new ArtifactNotExistsException("Test step " + testStepId + " doesn't exist in test case " + testCaseId + ".");
            }
            RecordStepChangeSet(userId, testCaseId, testStepId, Scalar<string>("SELECT DESCRIPTION FROM TST_TEST_STEP WHERE TEST_STEP_ID = @Id", new { Id = testStepId }),
                HistoryChangeSet.ChangeSetTypeEnum.Deleted);
            RefreshHasSteps(testCaseId);
        }

        /// <summary>Puts the "has steps" flag of a test case in step with its steps</summary>
        private static void RefreshHasSteps(int testCaseId)
        {
            Execute("UPDATE TST_TEST_CASE SET IS_TEST_STEPS = EXISTS (SELECT 1 FROM TST_TEST_STEP WHERE TEST_CASE_ID = @Id AND NOT IS_DELETED) WHERE TEST_CASE_ID = @Id", new { Id = testCaseId });
        }

        #endregion

        #region Parameters

        /// <summary>Makes the token that stands for a parameter in the text of a test case ("Browser" -> "${Browser}")</summary>
        public static string CreateParameterToken(string parameterName)
        {
            return "${" + parameterName + "}";
        }

        /// <summary>Adds a parameter to a test case</summary>
        /// <returns>The id of the new parameter</returns>
        /// <exception cref="TestCaseDuplicateParameterNameException">The test case already has a parameter of that name</exception>
        public int InsertParameter(int testCaseId, string name, string defaultValue)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of a parameter is required.");
            }
            name = name.Trim();
            if (Scalar<long>("SELECT COUNT(*) FROM TST_TEST_CASE_PARAMETER WHERE TEST_CASE_ID = @Id AND LOWER(NAME) = LOWER(@Name)", new { Id = testCaseId, Name = name }) > 0)
            {
                throw new TestCaseDuplicateParameterNameException("Test case " + testCaseId + " already has a parameter named '" + name + "'.");
            }
            TestCaseParameter parameter = new TestCaseParameter { TestCaseId = testCaseId, Name = name, DefaultValue = defaultValue };
            return Insert(parameter, "TST_TEST_CASE_PARAMETER", "TEST_CASE_PARAMETER_ID");
        }

        /// <summary>Retrieves the parameters of a test case, sorted by name</summary>
        /// <param name="testCaseId">The test case</param>
        /// <param name="includeInherited">Also the parameters of the test cases it calls through its link steps</param>
        /// <param name="includeAlreadySet">With includeInherited, also those a link step already gives a value</param>
        public List<TestCaseParameter> RetrieveParameters(int testCaseId, bool includeInherited = false, bool includeAlreadySet = false)
        {
            List<TestCaseParameter> parameters = Query<TestCaseParameter>("SELECT * FROM TST_TEST_CASE_PARAMETER WHERE TEST_CASE_ID = @Id ORDER BY NAME, TEST_CASE_PARAMETER_ID", new { Id = testCaseId });
            if (includeInherited)
            {
                foreach (TestCaseParameter parameter in Query<TestCaseParameter>(
                    "SELECT DISTINCT PRM.* FROM TST_TEST_STEP STP INNER JOIN TST_TEST_CASE_PARAMETER PRM ON PRM.TEST_CASE_ID = STP.LINKED_TEST_CASE_ID "
                    + "WHERE STP.TEST_CASE_ID = @Id AND NOT STP.IS_DELETED AND (@IncludeAlreadySet OR NOT EXISTS (SELECT 1 FROM TST_TEST_STEP_PARAMETER TSP "
                    + "WHERE TSP.TEST_STEP_ID = STP.TEST_STEP_ID AND TSP.TEST_CASE_PARAMETER_ID = PRM.TEST_CASE_PARAMETER_ID)) ORDER BY PRM.NAME, PRM.TEST_CASE_PARAMETER_ID",
                    new { Id = testCaseId, IncludeAlreadySet = includeAlreadySet }))
                {
                    if (!parameters.Any(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        parameters.Add(parameter);
                    }
                }
            }
            return parameters;
        }

        /// <summary>Retrieves the values a link step gives the parameters of the test case it calls</summary>
        public List<TestStepParameter> RetrieveParameterValues(int testStepId)
        {
            return Query<TestStepParameter>("SELECT * FROM VW_TEST_STEP_PARAMETER_LIST WHERE TEST_STEP_ID = @Id ORDER BY NAME", new { Id = testStepId });
        }

        #endregion

        #region Automation

        /// <summary>
        /// Gives a test case its automation script: a new (or new version of its) attachment holding the script
        /// file or its URL, run by an automation engine. With no engine the test case is no longer automated.
        /// </summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="projectId">The project</param>
        /// <param name="testCaseId">The test case</param>
        /// <param name="automationEngineId">The engine (null: not automated)</param>
        /// <param name="urlOrFilename">The URL of the script, or the name of its file</param>
        /// <param name="description">The description of the script</param>
        /// <param name="binaryData">The contents of the file (null: a URL)</param>
        /// <param name="version">The version number</param>
        /// <param name="projectAttachmentTypeId">The document type (null: the default of the project's template)</param>
        /// <param name="projectAttachmentFolderId">The document folder (null: the first folder of the project)</param>
        public void AddUpdateAutomationScript(int userId, int projectId, int testCaseId, int? automationEngineId, string urlOrFilename, string description, byte[] binaryData,
            string version, int? projectAttachmentTypeId, int? projectAttachmentFolderId)
        {
            const string METHOD_NAME = "AddUpdateAutomationScript";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            TestCase testCase = QueryFirst<TestCase>("SELECT * FROM TST_TEST_CASE WHERE TEST_CASE_ID = @Id AND PROJECT_ID = @ProjectId", new { Id = testCaseId, ProjectId = projectId });
            if (testCase == null)
            {
                throw new ArtifactNotExistsException("Test case " + testCaseId + " doesn't exist in project " + projectId + ".");
            }
            DateTime now = DateTime.UtcNow;
            if (!automationEngineId.HasValue)
            {
                Execute("UPDATE TST_TEST_CASE SET AUTOMATION_ENGINE_ID = NULL, AUTOMATION_ATTACHMENT_ID = NULL, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TEST_CASE_ID = @Id",
                    new { Now = now, Id = testCaseId });
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return;
            }
            if (string.IsNullOrWhiteSpace(urlOrFilename))
            {
                throw new DataValidationException("The URL or file name of the automation script is required.");
            }
            int attachmentTypeId = (binaryData == null) ? 2 : 1;
            int size = (binaryData == null) ? 0 : binaryData.Length;
            string versionNumber = string.IsNullOrWhiteSpace(version) ? "1.0" : version;
            int? attachmentId = testCase.AutomationAttachmentId;
            if (attachmentId.HasValue)
            {
                Execute("UPDATE TST_ATTACHMENT SET ATTACHMENT_TYPE_ID = @TypeId, FILENAME = @Filename, DESCRIPTION = @Description, EDITOR_ID = @UserId, EDITED_DATE = @Now, "
                    + "CONCURRENCY_DATE = @Now, SIZE = @Size, CURRENT_VERSION = @Version WHERE ATTACHMENT_ID = @Id",
                    new { TypeId = attachmentTypeId, Filename = urlOrFilename, Description = description, UserId = userId, Now = now, Size = size, Version = versionNumber, Id = attachmentId.Value });
                Execute("UPDATE TST_ATTACHMENT_VERSION SET IS_CURRENT = FALSE WHERE ATTACHMENT_ID = @Id", new { Id = attachmentId.Value });
            }
            else
            {
                int documentTypeId = projectAttachmentTypeId ?? Scalar<int>(
                    "SELECT DOC.DOCUMENT_TYPE_ID FROM TST_DOCUMENT_TYPE DOC INNER JOIN TST_PROJECT PRJ ON PRJ.PROJECT_TEMPLATE_ID = DOC.PROJECT_TEMPLATE_ID "
                    + "WHERE PRJ.PROJECT_ID = @ProjectId ORDER BY DOC.IS_DEFAULT DESC, DOC.DOCUMENT_TYPE_ID LIMIT 1", new { ProjectId = projectId });
                int? folderId = projectAttachmentFolderId ?? Scalar<int?>(
                    "SELECT PROJECT_ATTACHMENT_FOLDER_ID FROM TST_PROJECT_ATTACHMENT_FOLDER WHERE PROJECT_ID = @ProjectId ORDER BY (PARENT_PROJECT_ATTACHMENT_FOLDER_ID IS NULL) DESC, PROJECT_ATTACHMENT_FOLDER_ID LIMIT 1",
                    new { ProjectId = projectId });
                if (!folderId.HasValue)
                {
                    folderId = Scalar<int>("INSERT INTO TST_PROJECT_ATTACHMENT_FOLDER (PROJECT_ID, NAME) VALUES (@ProjectId, 'Root Folder') RETURNING PROJECT_ATTACHMENT_FOLDER_ID",
                        new { ProjectId = projectId });
                }
                attachmentId = Scalar<int>("INSERT INTO TST_ATTACHMENT (ATTACHMENT_TYPE_ID, DOCUMENT_TYPE_ID, AUTHOR_ID, EDITOR_ID, FILENAME, DESCRIPTION, UPLOAD_DATE, EDITED_DATE, "
                    + "CONCURRENCY_DATE, SIZE, CURRENT_VERSION) VALUES (@TypeId, @DocumentTypeId, @UserId, @UserId, @Filename, @Description, @Now, @Now, @Now, @Size, @Version) RETURNING ATTACHMENT_ID",
                    new { TypeId = attachmentTypeId, DocumentTypeId = documentTypeId, UserId = userId, Filename = urlOrFilename, Description = description, Now = now, Size = size, Version = versionNumber });
                Execute("INSERT INTO TST_PROJECT_ATTACHMENT (PROJECT_ID, ATTACHMENT_ID, PROJECT_ATTACHMENT_FOLDER_ID) VALUES (@ProjectId, @AttachmentId, @FolderId)",
                    new { ProjectId = projectId, AttachmentId = attachmentId.Value, FolderId = folderId.Value });
                Execute("INSERT INTO TST_ARTIFACT_ATTACHMENT (ARTIFACT_ID, ARTIFACT_TYPE_ID, ATTACHMENT_ID, PROJECT_ID) VALUES (@TestCaseId, @ArtifactTypeId, @AttachmentId, @ProjectId)",
                    new { TestCaseId = testCaseId, ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestCase, AttachmentId = attachmentId.Value, ProjectId = projectId });
            }
            int versionId = Scalar<int>("INSERT INTO TST_ATTACHMENT_VERSION (ATTACHMENT_ID, AUTHOR_ID, FILENAME, DESCRIPTION, UPLOAD_DATE, SIZE, VERSION_NUMBER, IS_CURRENT) "
                + "VALUES (@AttachmentId, @UserId, @Filename, @Description, @Now, @Size, @Version, TRUE) RETURNING ATTACHMENT_VERSION_ID",
                new { AttachmentId = attachmentId.Value, UserId = userId, Filename = urlOrFilename, Description = description, Now = now, Size = size, Version = versionNumber });
            if (binaryData != null)
            {
                //The file of the version is kept in the attachment folder, under the id of the version
                string folder = Configuration.GetAttachmentFolderSetting();
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, versionId + ".dat"), binaryData);
            }
            Execute("UPDATE TST_TEST_CASE SET AUTOMATION_ENGINE_ID = @EngineId, AUTOMATION_ATTACHMENT_ID = @AttachmentId, IS_ATTACHMENTS = TRUE, LAST_UPDATE_DATE = @Now, "
                + "CONCURRENCY_DATE = @Now WHERE TEST_CASE_ID = @Id", new { EngineId = automationEngineId.Value, AttachmentId = attachmentId.Value, Now = now, Id = testCaseId });
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion

        #region Folders

        /// <summary>Creates a test case folder</summary>
        /// <param name="name">The name</param>
        /// <param name="projectId">The project</param>
        /// <param name="description">The description</param>
        /// <param name="parentTestCaseFolderId">The parent folder (null: at the top)</param>
        /// <returns>The new folder</returns>
        public TestCaseFolder TestCaseFolder_Create(string name, int projectId, string description, int? parentTestCaseFolderId)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of a folder is required.");
            }
            if (parentTestCaseFolderId.HasValue && TestCaseFolder_GetById(parentTestCaseFolderId.Value) == null)
            {
                throw new ArtifactNotExistsException("Test case folder " + parentTestCaseFolderId + " doesn't exist in the system.");
            }
            DateTime now = DateTime.UtcNow;
            TestCaseFolder folder = new TestCaseFolder
            {
                ProjectId = projectId,
                ParentTestCaseFolderId = parentTestCaseFolderId,
                Name = name.Trim(),
                Description = description,
                CreationDate = now,
                LastUpdateDate = now
            };
            Insert(folder, "TST_TEST_CASE_FOLDER", "TEST_CASE_FOLDER_ID");
            folder.StartTracking();
            return folder;
        }

        /// <summary>Retrieves a test case folder, null if there is none</summary>
        public TestCaseFolder TestCaseFolder_GetById(int testCaseFolderId)
        {
            TestCaseFolder folder = QueryFirst<TestCaseFolder>("SELECT * FROM TST_TEST_CASE_FOLDER WHERE TEST_CASE_FOLDER_ID = @Id", new { Id = testCaseFolderId });
            if (folder != null)
            {
                folder.StartTracking();
            }
            return folder;
        }

        /// <summary>Retrieves the folders of a project in one folder (null: at the top)</summary>
        /// <param name="projectId">The project</param>
        /// <param name="parentTestCaseFolderId">The parent folder (null: the top)</param>
        /// <param name="sortProperty">The property to sort by (null: the name)</param>
        /// <param name="sortAscending">Sort ascending</param>
        /// <param name="filters">The filters (property name -> value), null for none</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours), for date filters</param>
        public List<TestCaseFolder> TestCaseFolder_GetByParentId(int projectId, int? parentTestCaseFolderId, string sortProperty = null, bool sortAscending = true, Hashtable filters = null, double utcOffset = 0)
        {
            TestingQuery query = new TestingQuery(typeof(TestCaseFolder));
            query.Add("PROJECT_ID = {0}", projectId);
            query.AddFolder("PARENT_TEST_CASE_FOLDER_ID", parentTestCaseFolderId, false);
            query.AddFilters(filters, utcOffset);
            return query.Query<TestCaseFolder>("SELECT * FROM TST_TEST_CASE_FOLDER WHERE TRUE" + query.Where + query.OrderAndPage(sortProperty, sortAscending, "NAME, TEST_CASE_FOLDER_ID", 1, int.MaxValue));
        }

        /// <summary>Retrieves the folders of a project in one folder (null: at the top) with the execution data of a release</summary>
        public List<TestCaseFolderReleaseView> TestCaseFolder_GetByParentIdForRelease(int projectId, int? parentTestCaseFolderId, int releaseId, string sortProperty = null, bool sortAscending = true,
            Hashtable filters = null, double utcOffset = 0)
        {
            TestingQuery query = new TestingQuery(typeof(TestCaseFolderReleaseView));
            query.Add("PROJECT_ID = {0}", projectId);
            query.Add("RELEASE_ID = {0}", releaseId);
            query.AddFolder("PARENT_TEST_CASE_FOLDER_ID", parentTestCaseFolderId, false);
            query.AddFilters(filters, utcOffset);
            return query.Query<TestCaseFolderReleaseView>("SELECT * FROM VW_TEST_CASE_FOLDER_RELEASE_LIST WHERE TRUE" + query.Where
                + query.OrderAndPage(sortProperty, sortAscending, "NAME, TEST_CASE_FOLDER_ID", 1, int.MaxValue));
        }

        /// <summary>Retrieves all the folders of a project in the order of the folder tree</summary>
        public List<TestCaseFolderHierarchyView> TestCaseFolder_GetList(int projectId)
        {
            return Query<TestCaseFolderHierarchyView>("SELECT * FROM VW_TEST_CASE_FOLDER_HIERARCHY WHERE PROJECT_ID = @ProjectId ORDER BY INDENT_LEVEL", new { ProjectId = projectId });
        }

        /// <summary>Saves the changes made to a test case folder</summary>
        /// <exception cref="DataValidationException">The folder would be put inside itself</exception>
        public void TestCaseFolder_Update(TestCaseFolder testCaseFolder)
        {
            if (string.IsNullOrWhiteSpace(testCaseFolder.Name))
            {
                throw new DataValidationException("The name of a folder is required.");
            }
            for (int? parentId = testCaseFolder.ParentTestCaseFolderId; parentId.HasValue;
                parentId = Scalar<int?>("SELECT PARENT_TEST_CASE_FOLDER_ID FROM TST_TEST_CASE_FOLDER WHERE TEST_CASE_FOLDER_ID = @Id", new { Id = parentId.Value }))
            {
                if (parentId.Value == testCaseFolder.TestCaseFolderId)
                {
                    throw new DataValidationException("A folder cannot be put inside itself.");
                }
            }
            testCaseFolder.LastUpdateDate = DateTime.UtcNow;
            if (Execute("UPDATE TST_TEST_CASE_FOLDER SET PARENT_TEST_CASE_FOLDER_ID = @ParentId, NAME = @Name, DESCRIPTION = @Description, LAST_UPDATE_DATE = @Now WHERE TEST_CASE_FOLDER_ID = @Id",
                new { ParentId = testCaseFolder.ParentTestCaseFolderId, Name = testCaseFolder.Name, Description = testCaseFolder.Description, Now = testCaseFolder.LastUpdateDate, Id = testCaseFolder.TestCaseFolderId }) == 0)
            {
                throw new ArtifactNotExistsException("Test case folder " + testCaseFolder.TestCaseFolderId + " doesn't exist in the system.");
            }
            testCaseFolder.AcceptChanges();
            RefreshFolders(testCaseFolder.ProjectId);
        }

        /// <summary>Deletes a test case folder with its sub-folders; their test cases go to the recycle bin</summary>
        /// <param name="projectId">The project</param>
        /// <param name="testCaseFolderId">The folder</param>
        /// <param name="userId">The user making the change</param>
        public void TestCaseFolder_Delete(int projectId, int testCaseFolderId, int userId)
        {
            const string METHOD_NAME = "TestCaseFolder_Delete";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            List<int> folderIds = QueryValues<int>(
                "WITH RECURSIVE TREE (TEST_CASE_FOLDER_ID, DEPTH) AS (SELECT TEST_CASE_FOLDER_ID, 0 FROM TST_TEST_CASE_FOLDER WHERE TEST_CASE_FOLDER_ID = @Id AND PROJECT_ID = @ProjectId "
                + "UNION ALL SELECT CHD.TEST_CASE_FOLDER_ID, TRE.DEPTH + 1 FROM TST_TEST_CASE_FOLDER CHD INNER JOIN TREE TRE ON CHD.PARENT_TEST_CASE_FOLDER_ID = TRE.TEST_CASE_FOLDER_ID) "
                + "SELECT TEST_CASE_FOLDER_ID FROM TREE ORDER BY DEPTH DESC", new { Id = testCaseFolderId, ProjectId = projectId });
            if (folderIds.Count > 0)
            {
                DateTime now = DateTime.UtcNow;
                int[] ids = folderIds.ToArray();
                Execute("UPDATE TST_TEST_CASE SET IS_DELETED = TRUE, TEST_CASE_FOLDER_ID = NULL, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TEST_CASE_FOLDER_ID = ANY(@Ids)",
                    new { Now = now, Ids = ids });
                foreach (int folderId in folderIds)
                {
                    Execute("DELETE FROM TST_TEST_CASE_FOLDER WHERE TEST_CASE_FOLDER_ID = @Id", new { Id = folderId });
                }
                RefreshFolders(projectId);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion
    }
}
