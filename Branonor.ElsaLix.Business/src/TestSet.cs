using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Web;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Business.GlobalResources;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Represents a collection of test sets
    /// </summary>
    public class TestSet : HierarchicalList
    {
        const string CLASS_NAME = "Branonor.ElsaLix.Business.TestSet::";

        /// <summary>
        /// These values are used as TEST_SET_STATUS_ID in SQL and in Update, so they must keep
        /// their numbers.
        /// </summary>
        public enum TestSetStatus
        {
            NotStarted = 1,
            InProgress = 2,
            Completed = 3,
            Blocked = 4,
            Deferred = 5
        };

        /// <summary>
        /// Used to hold the list of execution status filter options for test sets
        /// </summary>
        protected static SortedList<int, string> executionStatusFiltersList;

        /// <summary>
        /// The constructor
        /// </summary>
        public TestSet()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "TestSet");

            //Set up the DataSet.TableMapping() for this DataSet.
            //This will map all of the tables and columns together with the related properties
            //Therefore you can refer to them without using string literals.
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/TestSetDataSet.xsd");

            Logger.LogExitingEvent(CLASS_NAME + "TestSet");

        }

        /// <summary>
        /// Returns the list of execution status filters used to query test sets by test execution status
        /// </summary>
        /// <returns></returns>
        public SortedList<int, string> RetrieveExecutionStatusFiltersLookup()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveExecutionStatusFiltersLookup");
            try
            {
                //Most tables have a name/description lookup list that is static, this is cached
                //so it is only pulled down once from the database
                if (executionStatusFiltersList == null)
                {
                    executionStatusFiltersList = new SortedList<int, string>();
                    executionStatusFiltersList.Add(1, "=  0% Run");
                    executionStatusFiltersList.Add(2, "<= 50% Run");
                    executionStatusFiltersList.Add(3, "<  100% Run");
                    executionStatusFiltersList.Add(4, ">  0% Passed");
                    executionStatusFiltersList.Add(5, ">= 50% Passed");
                    executionStatusFiltersList.Add(6, "=  100% Passed");
                    executionStatusFiltersList.Add(7, ">  0% Failed");
                    executionStatusFiltersList.Add(8, ">= 50% Failed");
                    executionStatusFiltersList.Add(9, "=  100% Failed");
                    executionStatusFiltersList.Add(10, ">  0% Caution");
                    executionStatusFiltersList.Add(11, ">= 50% Caution");
                    executionStatusFiltersList.Add(12, "=  100% Caution");
                    executionStatusFiltersList.Add(13, ">  0% Blocked");
                    executionStatusFiltersList.Add(14, ">= 50% Blocked");
                    executionStatusFiltersList.Add(15, "=  100% Blocked");
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveExecutionStatusFiltersLookup", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveExecutionStatusFiltersLookup");

            return executionStatusFiltersList;
        }

        /// <summary>
        /// Returns a lookup of all the active test set statuses
        /// </summary>
        /// <returns>dataset</returns>
        /// <remarks>
        /// There are a number of tables that have a name/description
        /// and need to be returned to the client in a dataset
        /// Test Set Status
        /// </remarks>
        public DataSet RetrieveStatuses()
        {
            DataSet ds = new DataSet();

            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveStatuses");

            try
            {
                SelectCommand = "SELECT"
                                + "	TEST_SET_STATUS_ID AS TestSetStatusId, NAME AS Name, ACTIVE_YN AS ActiveYn FROM"
                                + "	TST_TEST_SET_STATUS WHERE"
                                + "	ACTIVE_YN = 'Y'"
                                + " ORDER BY TEST_SET_STATUS_ID";
                Fill(ds, "TestSetStatus");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveStatuses", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveStatuses");

            return ds;
        }

        /// <summary>
        /// Creates a new test set folder based upon one or more requirements
        /// </summary>
        /// <param name="userId">The user creating the folder</param>
        /// <param name="projectId">The project it is being created in</param>
        /// <param name="requirementIds">The ids of the requirements</param>
        /// <returns>The id of the new folder</returns>
        /// <remarks>Will not create a folder if no test cases mapped</remarks>
        public int CreateFromRequirements(int userId, int projectId, List<int> requirementIds)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CreateFromRequirements");

            int testSetFolderId = -1;
            int releaseId = -1;
            try
            {
                //First we need to find the list of all the tests mapped to any of the mapping requirements
                List<int> foundTestCaseIds = new List<int>();
                Requirement requirementManager = new Requirement();
                TestCase testCaseManager = new TestCase();
                foreach (int requirementId in requirementIds)
                {
                    try
                    {
                        DataSets.RequirementData requirementDataSet = requirementManager.RetrieveById(0, projectId, requirementId);

                        //Need to grab the release id if the count is 1
                        if (requirementIds.Count == 1 && !requirementDataSet.Requirement[0].IsReleaseIdNull())
                        {
                            releaseId = requirementDataSet.Requirement[0].ReleaseId;
                        }

                        DataSets.TestCaseData testCaseDataSet = testCaseManager.RetrieveCoveredByRequirementId(0, projectId, requirementDataSet.Requirement[0].RequirementId);
                        foreach (TestCaseData.TestCaseRow testCaseRow in testCaseDataSet.TestCase)
                        {
                            // A test case covered by several requirements, or by a summary and its
                            // children, is mapped only once.
                            if (!foundTestCaseIds.Contains(testCaseRow.TestCaseId))
                            {
                                foundTestCaseIds.Add(testCaseRow.TestCaseId);
                            }
                        }

                        if (requirementDataSet.Requirement[0].SummaryYn == "Y")
                        {
                            // For a summary requirement, the test cases covering its descendants
                            // are gathered too.
                            requirementDataSet = requirementManager.RetrieveChildren(0, projectId, requirementDataSet.Requirement[0].IndentLevel, true, false);
                            foreach (DataSets.RequirementData.RequirementRow childRow in requirementDataSet.Requirement)
                            {
                                testCaseDataSet = testCaseManager.RetrieveCoveredByRequirementId(0, projectId, childRow.RequirementId);
                                foreach (TestCaseData.TestCaseRow testCaseRow in testCaseDataSet.TestCase)
                                {
                                    if (!foundTestCaseIds.Contains(testCaseRow.TestCaseId))
                                    {
                                        foundTestCaseIds.Add(testCaseRow.TestCaseId);
                                    }
                                }
                            }
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //It is possible that if someone else deletes the requirement, while the test set is being created
                        //an exception will be thrown, so we just catch it and have no effect because it has no adverse
                        //impact on the newly created testset of requirement testcases
                    }
                }

                //Now create the folder
                if (foundTestCaseIds.Count > 0)
                {
                    testSetFolderId = Insert(userId, projectId, -1, releaseId, userId, -1, TestSetStatus.NotStarted, General.TestSet_NewTestSetBasedOnRequirements, "", DataAccess.NullParameterDateTime, TestRun.TestRunType.Manual, null, userId);

                    //Now we need to map all the test cases to the tests set
                    foreach (int testCaseId in foundTestCaseIds)
                    {
                        AddTestCase(projectId, testSetFolderId, testCaseId, null, null);
                    }
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "CreateFromRequirements", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "CreateFromRequirements");

            return testSetFolderId;
        }

        /// <summary>
        /// Creates a new test set folder based upon one or more releases
        /// </summary>
        /// <param name="releaseId">The release id to use</param>
        /// <param name="userId">The user creating the folder</param>
        /// <param name="projectId">The project it is being created in</param>
        /// <returns>The id of the new folder</returns>
        /// <remarks>Will not create a folder if no test cases mapped</remarks>
        public int CreateFromRelease(int projectId, int releaseId, int userId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CreateFromRelease");

            int testSetId = -1;
            try
            {
                Release releaseManager = new Release();
                DataSets.ReleaseData releaseDataSet = releaseManager.RetrieveById(0, projectId, releaseId, false);

                //Now create the test set folder
                testSetId = Insert(userId, projectId, -1, releaseId, releaseDataSet.Release[0].CreatorId, -1, TestSetStatus.NotStarted, General.TestSet_NewTestSetBasedOnRelease + " " + releaseDataSet.Release[0].VersionNumber, releaseDataSet.Release[0].Name, DataAccess.NullParameterDateTime, TestRun.TestRunType.Manual, null, userId);

                //Next we need to find the list of all the tests mapped to the release
                TestCase testcaseManager = new TestCase();
                DataSets.TestCaseData testCaseDataSet = testcaseManager.RetrieveMappedByReleaseId(0, projectId, releaseId);

                //Now we need to map all the test cases to the tests set
                foreach (TestCaseData.TestCaseRow row in testCaseDataSet.TestCase.Rows)
                {
                    AddTestCase(projectId, testSetId, row.TestCaseId, null, null);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "CreateFromRelease", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "CreateFromRelease");

            return testSetId;
        }

        /// <summary>
        /// Inserts a new test set with user supplied values as a child of an existing test set folder
        /// </summary>
        /// <param name="projectId">The project the test set belongs to</param>
        /// <param name="parentTestSetFolderId">The folder test set the new test set is being inserted under</param>
        /// <param name="userId">The user creating the test set</param>
        /// <param name="releaseId">The release the test set belongs to</param>
        /// <param name="creatorId">The creator of the test set</param>
        /// <param name="ownerId">The owner of the test set</param>
        /// <param name="testSetStatus">The current status of the test set</param>
        /// <param name="name">The name of the test set</param>
        /// <param name="description">The description of the test set</param>
        /// <param name="plannedDate">The planned dates for the test set</param>
        /// <returns>The test set id of the new test set</returns>
        /// <exception cref="TestSetChildrenException">Thrown if you try to add a test set as a child to a non-folder</exception>
        public int InsertChild(int userId, int projectId, int parentTestSetFolderId, int releaseId, int creatorId, int ownerId, TestSetStatus testSetStatus, string name, string description, DateTime plannedDate, TestRun.TestRunType testRunType, int? automationHostId, int creatorLogId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertChild()");

            try
            {
                int id;
                //First retrieve the folder being added to
                DataSets.TestSetData testSetDataSet = RetrieveById(userId, projectId, parentTestSetFolderId, false);
                if (testSetDataSet.TestSet[0].FolderYn == "N")
                {
                    //Throw exception
                    throw new TestSetChildrenException(Messages.TestSet_TestSetCannotHaveChildItems);
                }

                //Retrieve the indentation of the item being added to
                DataSets.TestSetData existingTestSetChildrenDataSet = RetrieveChildren(userId, projectId, testSetDataSet.TestSet[0].IndentLevel, false, false);
                //If there are no children then set the indent level to existing folder + 3
                if (existingTestSetChildrenDataSet.TestSet.Count > 0)
                {
                    string existingTestSetIndentLevel = existingTestSetChildrenDataSet.TestSet[existingTestSetChildrenDataSet.TestSet.Count - 1].IndentLevel;
                    existingTestSetIndentLevel = IncrementIndentLevel(existingTestSetIndentLevel);
                    id = Insert(userId, projectId, existingTestSetIndentLevel, releaseId, creatorId, ownerId, testSetStatus, name, description, plannedDate, testRunType, automationHostId, creatorLogId);
                }
                else
                {
                    //The test set being added has no children
                    string existingTestSetIndentLevel = IncrementIndentLevel(testSetDataSet.TestSet[0].IndentLevel);
                    id = Insert(userId, projectId, existingTestSetIndentLevel, releaseId, creatorId, ownerId, testSetStatus, name, description, plannedDate, testRunType, automationHostId, creatorLogId);
                    Indent(userId, projectId, id);
                }

                Logger.LogExitingEvent(CLASS_NAME + "InsertChild()");

                return id;
            }
            catch (TestSetChildrenException exception)
            {
                //Log the exception
                Logger.LogWarningEvent(CLASS_NAME + "InsertChild()", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "InsertChild()", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Inserts new test set with user supplied identifier
        /// </summary>
        /// <param name="userId">The user creating the test set</param>
        /// <param name="projectId">The project the test set belongs to</param>
        /// <param name="indentLevel">The indentation of the inserted test set</param>
        /// <param name="name">The name of the test set</param>
        /// <param name="description">The description of the test set</param>
        public int Insert(int userId, int projectId, string indentLevel, int releaseId, int creatorId, int ownerId, TestSetStatus testSetStatus, string name, string description, DateTime plannedDate, TestRun.TestRunType testRunType, int? automationHostId, int creatorLogId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Insert");

            int id = -1;
            //Create dataset to hold the new test set
            DataSets.TestSetData dataSet = new DataSets.TestSetData();

            try
            {
                try
                {
                    BeginTransaction();
                    // The room has to be made before the row is written, or the new level would
                    // collide with the item that holds it now.
                    ReorderTestSetsBeforeInsert(userId, projectId, indentLevel);

                    //Create a new test set row
                    DataSets.TestSetData.TestSetRow row = dataSet.TestSet.AddTestSetRow(projectId, (int)testSetStatus, creatorId, ownerId, (automationHostId.HasValue) ? automationHostId.Value : -1, releaseId, (int)testRunType, name, description, indentLevel, DataAccess.NullParameterDateTime,
                        plannedDate, DateTime.Now, DateTime.Now, -1, -1, "Y", "N", "N", "N", -1, -1, -1, -1, -1, -1, -1, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, false, false);

                    if (description == "")
                    {
                        row.SetDescriptionNull();
                    }
                    if (ownerId == -1)
                    {
                        row.SetOwnerIdNull();
                    }
                    if (releaseId == -1)
                    {
                        row.SetReleaseIdNull();
                    }
                    if (plannedDate == DataAccess.NullParameterDateTime)
                    {
                        row.SetPlannedDateNull();
                    }
                    if (!automationHostId.HasValue)
                    {
                        row.SetAutomationHostIdNull();
                    }

                    Clear();
                    InsertCustomCommand = "TESTSET_INSERT";
                    //Parameters for main data
                    PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("TestSetStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("CreatorId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("ReleaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("IndentLevel", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("CreationDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("PlannedDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("FolderYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("AttachmentsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("AutomationHostId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("TestRunTypeId", DataAccessProperty.DataAccessPropertyType.InsertData));

                    //Parameters for populating user navigation metadata
                    PropertyItems.Add(new DataAccessProperty("ExpandedYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("VisibleYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertData, userId));

                    //Do the insert and update database
                    Insert(dataSet, "TestSet");

                    //Set the identity back to the row
                    id = dataSet.TestSet[0].TestSetId;

                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    RollbackTransaction();
                    //Log the exception
                    Logger.LogErrorEvent(CLASS_NAME + "Insert", exception);
                    Logger.Flush();
                    throw exception;
                }

                //Record that we have created a new item
                History history = new History();
                history.LogCreation(projectId, creatorLogId, DataAccess.ArtifactType.TestSet, id, DateTime.Now);

                // The rollup runs after the commit, so the parent folder's status and planned date
                // include the new set.
                RollupStatusAndDates(projectId, indentLevel, userId);

                Project projectManager = new Project();
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Insert", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Insert");

            return id;
        }

        /// <summary>
        /// Inserts new test set with user supplied identifier
        /// </summary>
        /// <param name="userId">The user creating the test set</param>
        /// <param name="projectId">The project the test set belongs to</param>
        /// <param name="existingTestSetId">The existing test set you are adding the test set after</param>
        /// <param name="name">The name of the test set</param>
        /// <param name="description">The description of the test set</param>
        /// <remarks>If no existing test set id is defined, inserts a root level item (not a child of a folder)</remarks>
        public int Insert(int userId, int projectId, int existingTestSetId, int releaseId, int creatorId, int ownerId, TestSetStatus testSetStatus, string name, string description, DateTime plannedDate, TestRun.TestRunType testRunType, int? automationHostId, int creatorLogId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Insert");

            //Holds the existing and new test sets
            DataSets.TestSetData existingTestSetDataSet = new DataSets.TestSetData();

            try
            {
                string indentLevel;
                if (existingTestSetId == -1)
                {
                    //Get new test set at the end of the list
                    DataSets.TestSetData testSetDataSet = Retrieve(userId, projectId, "(TSU.VISIBLE_YN = 'Y' OR TSU.VISIBLE_YN IS NULL) AND LEN(TSE.INDENT_LEVEL) <= 3 ORDER BY TSE.INDENT_LEVEL DESC", 1, true);
                    if (testSetDataSet.TestSet.Count > 0)
                    {
                        indentLevel = testSetDataSet.TestSet[0].IndentLevel;
                        indentLevel = IncrementIndentLevel(indentLevel);
                    }
                    else
                    {
                        //Start DF at AAA
                        indentLevel = "AAA";
                    }
                }
                else
                {
                    //Retrieve the document in question
                    existingTestSetDataSet = RetrieveById(userId, projectId, existingTestSetId);

                    //Get the indent level to be used in the new document by incrementing the existing ttp_document
                    indentLevel = existingTestSetDataSet.TestSet[0].IndentLevel;
                }

                //Insert the new test set row
                int id = Insert(userId, projectId, indentLevel, releaseId, creatorId, ownerId, testSetStatus, name, description, plannedDate, testRunType, automationHostId, creatorLogId);

                Logger.LogExitingEvent(CLASS_NAME + "Insert");

                return id;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Insert", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Inserts new test set folder with user supplied identifier
        /// </summary>
        /// <param name="userId">The user creating the test set</param>
        /// <param name="projectId">The project the test set belongs to</param>
        /// <param name="existingTestSetId">The existing test set you are adding the test set after</param>
        /// <param name="name">The name of the test set</param>
        /// <param name="description">The description of the test set</param>
        /// <remarks>If no existing test set id is defined, inserts a root level item (not a child of a folder)</remarks>
        public int InsertFolder(int userId, int projectId, int existingTestSetId, int creatorId, int ownerId, string name, string description, int creatorLogId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertFolder");

            //Holds the existing and new test sets
            DataSets.TestSetData existingTestSetDataSet = new DataSets.TestSetData();

            try
            {
                string indentLevel;
                if (existingTestSetId == -1)
                {
                    //Get new test set at the end of the list
                    DataSets.TestSetData testSetDataSet = Retrieve(userId, projectId, "(TSU.VISIBLE_YN = 'Y' OR TSU.VISIBLE_YN IS NULL) AND LEN(TSE.INDENT_LEVEL) = 3 ORDER BY TSE.INDENT_LEVEL DESC", 1, true);
                    if (testSetDataSet.TestSet.Count > 0)
                    {
                        indentLevel = testSetDataSet.TestSet[0].IndentLevel;
                        indentLevel = IncrementIndentLevel(indentLevel);
                    }
                    else
                    {
                        //Start DF at AAA
                        indentLevel = "AAA";
                    }
                }
                else
                {
                    //Retrieve the document in question
                    existingTestSetDataSet = RetrieveById(userId, projectId, existingTestSetId, true);

                    //Get the indent level to be used in the new document by incrementing the existing ttp_document
                    indentLevel = existingTestSetDataSet.TestSet[0].IndentLevel;
                }

                //Insert the new test set row
                int id = InsertFolder(userId, projectId, indentLevel, creatorId, ownerId, name, description, creatorLogId);

                Logger.LogExitingEvent(CLASS_NAME + "InsertFolder");

                return id;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "InsertFolder", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Inserts new test set folder with user supplied identifier
        /// </summary>
        /// <param name="userId">The user creating the test set</param>
        /// <param name="projectId">The project the test set belongs to</param>
        /// <param name="indentLevel">The indentation of the inserted folder</param>
        /// <param name="name">The name of the test set</param>
        /// <param name="description">The description of the test set</param>
        public int InsertFolder(int userId, int projectId, string indentLevel, int creatorId, int ownerId, string name, string description, int creatorLogId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertFolder");
            int id = -1;

            //Create dataset to hold the new test folder
            DataSets.TestSetData dataSet = new DataSets.TestSetData();

            try
            {
                try
                {
                    BeginTransaction();
                    ReorderTestSetsBeforeInsert(userId, projectId, indentLevel);

                    //Create a new test set row
                    DataSets.TestSetData.TestSetRow row = dataSet.TestSet.AddTestSetRow(projectId, 1, creatorId, ownerId, -1, -1, -1, name, description, indentLevel, DataAccess.NullParameterDateTime,
                        DataAccess.NullParameterDateTime, DateTime.Now, DateTime.Now, -1, -1, "Y", "Y", "Y", "N", -1, -1, -1, -1, -1, -1, -1, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, false, false);

                    if (description == "")
                    {
                        row.SetDescriptionNull();
                    }
                    if (ownerId == -1)
                    {
                        row.SetOwnerIdNull();
                    }

                    //Null out the fields that are not applicable
                    row.SetReleaseIdNull();
                    row.SetPlannedDateNull();
                    row.SetAutomationHostIdNull();
                    row.SetTestRunTypeIdNull();

                    Clear();
                    InsertCustomCommand = "TESTSET_INSERT_FOLDER";
                    //Parameters for main data
                    PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("TestSetStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("CreatorId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("ReleaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("IndentLevel", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("CreationDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("PlannedDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("FolderYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("AttachmentsYn", DataAccessProperty.DataAccessPropertyType.InsertData));

                    //Parameters for populating user navigation metadata
                    PropertyItems.Add(new DataAccessProperty("ExpandedYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("VisibleYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertData, userId));

                    //Do the insert and update database
                    Insert(dataSet, "TestSet");

                    //Set the identity back to the row
                    id = dataSet.TestSet[0].TestSetId;

                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    RollbackTransaction();
                    //Log the exception
                    Logger.LogErrorEvent(CLASS_NAME + "InsertFolder", exception);
                    Logger.Flush();
                    throw exception;
                }

                //Record that we have created a new item
                History history = new History();
                history.LogCreation(projectId, userId, DataAccess.ArtifactType.TestSet, id, DateTime.Now);

                Project projectManager = new Project();
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "InsertFolder", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "InsertFolder");

            return id;
        }

        /// <summary>
        /// Inserts a new test set folder with user supplied values as a child to a test set folder
        /// </summary>
        /// <param name="userId">The user creating the test set</param>
        /// <param name="projectId">The project the test set belongs to</param>
        /// <param name="parentTestSetFolderId">The test set folder the new item is to be inserted under</param>
        /// <param name="creatorId">The user who created the test set</param>
        /// <param name="ownerId">The id of the user assigned to the test set</param>
        /// <param name="name">The name of the test set</param>
        /// <param name="description">The description of the test set</param>
        /// <returns>The id of the inserted test set folder</returns>
        /// <exception cref="TestSetChildrenException">Thrown if you try to add a test set as a child to a non-folder</exception>
        public int InsertSubFolder(int userId, int projectId, int parentTestSetFolderId, int creatorId, int ownerId, string name, string description, int creatorLogId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertSubFolder");

            try
            {
                int id;
                //First retrieve the folder being added to
                DataSets.TestSetData testSetDataSet = RetrieveById(userId, projectId, parentTestSetFolderId, true);
                if (testSetDataSet.TestSet[0].FolderYn == "N")
                {
                    //Throw exception
                    throw new TestSetChildrenException(Messages.TestSet_TestSetCannotHaveChildItems);
                }

                //Retrieve the indentation of the item being added to
                DataSets.TestSetData existingTestSetChildrenDataSet = RetrieveChildren(userId, projectId, testSetDataSet.TestSet[0].IndentLevel, false, true);
                //If there are no children then set the indent level to existing folder + 3
                if (existingTestSetChildrenDataSet.TestSet.Count > 0)
                {
                    string existingTestSetIndentLevel = existingTestSetChildrenDataSet.TestSet[existingTestSetChildrenDataSet.TestSet.Count - 1].IndentLevel;
                    existingTestSetIndentLevel = IncrementIndentLevel(existingTestSetIndentLevel);
                    id = InsertFolder(userId, projectId, existingTestSetIndentLevel, creatorId, ownerId, name, description, creatorLogId);
                }
                else
                {
                    //The test set being added has no children
                    string existingTestSetIndentLevel = IncrementIndentLevel(testSetDataSet.TestSet[0].IndentLevel);
                    id = InsertFolder(userId, projectId, existingTestSetIndentLevel, creatorId, ownerId, name, description, creatorLogId);
                    Indent(userId, projectId, id);
                }

                return id;
            }
            catch (TestSetChildrenException exception)
            {
                //Log the warning (not an error), and re-throw
                Logger.LogWarningEvent(CLASS_NAME + "InsertSubFolder", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "InsertSubFolder", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Retrieves a test set, its policies, and all its peer items and parent in a given project in one call
        /// </summary>
        /// <param name="userId">The user we're retrieving the view for</param>
        /// <param name="projectId">The project the test set belongs to</param>
        /// <param name="testSetId">The id of the test set to retrieve</param>
        /// <returns>The dataset</returns>
        public DataSets.TestSetData RetrievePeersChildrenAndParent(int userId, int projectId, int testSetId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrievePeersChildrenAndParent()");
            DataSets.TestSetData dataSet;
            try
            {
                //First get the target item
                dataSet = RetrieveById(userId, projectId, testSetId, includeDeleted);

                string indentLevel = dataSet.TestSet[0].IndentLevel;
                int indentLength = indentLevel.Length;
                string parentIndentLevel = indentLevel.Substring(0, indentLength - 3);

                //To get the peers, the hierarchical level needs to remain the same for that indent level
                //To get the children, the target indent level needs to remain the same, then the next sibling for that level
                //To get the parent, we need the one above that
                dataSet = Retrieve(userId, projectId, "(SUBSTRING(TSE.INDENT_LEVEL, 1, " + (indentLength - 3) + ") = '" + parentIndentLevel + "' " +
                    "AND ((LEN(TSE.INDENT_LEVEL) = " + (indentLength - 3) + ") " +
                    "OR (LEN(TSE.INDENT_LEVEL) = " + indentLength + ")) " +
                    "OR (LEN(TSE.INDENT_LEVEL) = " + (indentLength + 3) + " " +
                    "AND SUBSTRING(TSE.INDENT_LEVEL, 1, " + indentLength + ") = '" + indentLevel + "')) " +
                    "AND TSE.PROJECT_ID = " + projectId.ToString() + " " +
                    "ORDER BY TSE.INDENT_LEVEL", includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrievePeersChildrenAndParent()", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrievePeersChildrenAndParent()");
            return dataSet;
        }

        /// <summary>
        /// Makes room for a test set being inserted below all test sets greater than or equal to its IndentLevel
        /// </summary>
        /// <param name="projectId">The project we are inserting the test set into</param>
        /// <param name="indentLevel">The indent level the test set is going to be inserted at</param>
        private void ReorderTestSetsBeforeInsert(int userId, int projectId, string indentLevel)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "ReorderTestSetsBeforeInsert");

            //First get the indentation level of the item being added
            int indentLength = indentLevel.Length;
            string parentIndentLevel = indentLevel.Substring(0, indentLength - 3);
            string currentIndentLevel = indentLevel.Substring(indentLength - 3, 3);

            // The filter matches every row under the same parent whose segment at this depth is at
            // or after the new one, and that includes their descendants. Each row is pushed back
            // by one. Example: inserting at "AAB" moves "AAB" to "AAC", "AAC" to "AAD", and
            // "AABAAA" to "AACAAA". The descending order moves the last item first, so no level is
            // ever taken twice.
            DataSets.TestSetData dataSet = Retrieve(userId, projectId, "SUBSTRING(TSE.INDENT_LEVEL, 1, " + (indentLength - 3) + ") = '" + parentIndentLevel + "' AND SUBSTRING(TSE.INDENT_LEVEL, " + (indentLength - 3 + 1) + ", 3) >= '" + currentIndentLevel + "'  ORDER BY TSE.INDENT_LEVEL DESC", true);
            foreach (DataSets.TestSetData.TestSetRow row in dataSet.TestSet)
            {
                parentIndentLevel = row.IndentLevel.Substring(0, indentLength - 3);
                currentIndentLevel = row.IndentLevel.Substring(indentLength - 3, 3);
                // Everything after the shifted segment (a row's descendant path) is kept
                // unchanged, so whole subtrees move together.
                string childIndentLevel = row.IndentLevel.Substring(indentLength, row.IndentLevel.Length - indentLength);

                //Now increment the seventh and eighth characters
                currentIndentLevel = IncrementIndentLevel(currentIndentLevel);

                //Now replace back in the old indentation level
                row.IndentLevel = parentIndentLevel + currentIndentLevel + childIndentLevel;
            }
            UpdatePositionalData(userId, dataSet);

            Logger.LogExitingEvent(CLASS_NAME + "ReorderTestSetsBeforeInsert");
        }

        /// <summary>
        /// Closes the gap where a test set has been removed
        /// </summary>
        /// <param name="projectId">The project we are removing the test set from</param>
        /// <param name="indentLevel">The indent level the test set is being removed from</param>
        /// <remarks>Called after a test set has been deleted from the table</remarks>
        private void ReorderTestSetsAfterDelete(int userId, int projectId, string indentLevel)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "ReorderTestSetsAfterDelete");

            //First get the indentation level of the item being deleted
            int indentLength = indentLevel.Length;
            string parentIndentLevel = indentLevel.Substring(0, indentLength - 3);
            string currentIndentLevel = indentLevel.Substring(indentLength - 3, 3);

            // This mirrors the insert reorder but only takes rows strictly after the removed slot.
            // The ascending order moves each one into the slot just vacated. Example: removing
            // "AAB" turns "AAC" into "AAB" and "AACAAA" into "AABAAA".
            DataSets.TestSetData dataSet = Retrieve(userId, projectId, "SUBSTRING(TSE.INDENT_LEVEL, 1, " + (indentLength - 3) + ") = '" + parentIndentLevel + "' AND SUBSTRING(TSE.INDENT_LEVEL, " + (indentLength - 3 + 1) + ", 3) > '" + currentIndentLevel + "' ORDER BY TSE.INDENT_LEVEL ASC", true);
            foreach (DataSets.TestSetData.TestSetRow row in dataSet.TestSet)
            {
                parentIndentLevel = row.IndentLevel.Substring(0, indentLength - 3);
                currentIndentLevel = row.IndentLevel.Substring(indentLength - 3, 3);
                string childIndentLevel = row.IndentLevel.Substring(indentLength, row.IndentLevel.Length - indentLength);

                //Now decrement the seventh and eighth characters
                currentIndentLevel = DecrementIndentLevel(currentIndentLevel);

                //Now replace back in the old indentation level
                row.IndentLevel = parentIndentLevel + currentIndentLevel + childIndentLevel;
            }
            UpdatePositionalData(userId, dataSet);
            Logger.LogExitingEvent(CLASS_NAME + "ReorderTestSetsAfterDelete");
        }

        /// <summary>
        /// Moves the specified test set and makes it the child/sibling of a different test set
        /// </summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="projectId">The project we're working in</param>
        /// <param name="sourceTestSetId">The ID of the test set being moved</param>
        /// <param name="destTestSetId">The ID of the test set being dropped on (-1 = root node)</param>
        public void Move(int userId, int projectId, int sourceTestSetId, int destTestSetId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Move");

            try
            {
                //Will hold the ID of a test set left at the old location
                int oldSiblingTestSetId = -1;
                string destIndentLevel = "";
                string sourceIndentLevel = "";

                DataSets.TestSetData dataSet;
                DataSets.TestSetData testsetDataSet;
                try
                {
                    BeginTransaction();

                    //First get the row in question
                    dataSet = RetrieveById(userId, projectId, sourceTestSetId, true);
                    sourceIndentLevel = dataSet.TestSet[0].IndentLevel;

                    //We then calculate the new indentation level we need to apply to the test set based on the 
                    //of the test set being dropped on, if rootlevel we add it at the end of the list
                    if (destTestSetId == -1)
                    {
                        // Dropping on the root puts the item after the last root-level item,
                        // or at "AAA" when the root is empty.
                        testsetDataSet = Retrieve(userId, projectId, "LEN(TSE.INDENT_LEVEL) <= 3 ORDER BY TSE.INDENT_LEVEL DESC", 1, true);
                        if (testsetDataSet.TestSet.Count > 0)
                        {
                            destIndentLevel = IncrementIndentLevel(testsetDataSet.TestSet[0].IndentLevel);
                        }
                        else
                        {
                            destIndentLevel = "AAA";
                        }
                    }
                    else
                    {
                        //We need to make room in the table for the test set inserted above it and 
                        //increment all the test sets with that level or above
                        testsetDataSet = RetrieveById(userId, projectId, destTestSetId, true);
                        if (testsetDataSet.TestSet.Count == 0)
                        {
                            throw new Exception("Cannot retrieve destination testSet");
                        }

                        //Calculate new indentation level
                        destIndentLevel = testsetDataSet.TestSet[0].IndentLevel;
                        // The source takes the destination's level and the destination block is
                        // pushed down by one. The source is therefore re-read, since the shift may
                        // have changed its own level.
                        ReorderTestSetsBeforeInsert(userId, projectId, destIndentLevel);
                    }

                    //We now reload the source test set as its been moved, we will need to set it's values
                    dataSet = RetrieveById(userId, projectId, sourceTestSetId, true);

                    // the folder that's being moved
                    sourceIndentLevel = dataSet.TestSet[0].IndentLevel;

                    // Retrieve children of the folder level
                    DataSets.TestSetData childrenDataSet = null;
                    if (dataSet.TestSet[0].FolderYn == "Y")
                    {
                        // It is a folder so we need to update the children
                        childrenDataSet = RetrieveChildren(userId, projectId, sourceIndentLevel, true, true);
                        //We need to remove the current testset from the indent level
                        int sourceLength = sourceIndentLevel.Length - 3;

                        //Determine if this is the last chid of a folder, if so, store the id when we delete the child of the orginal folder.
                        DataSets.TestSetData tstListOfOtherFolders = Retrieve(userId, projectId, "TSE.TEST_SET_ID <> " + sourceTestSetId + " AND SUBSTRING(TSE.INDENT_LEVEL, 1, " + sourceLength + ") = '" + sourceIndentLevel.Substring(0, sourceLength) + "' AND LEN(TSE.INDENT_LEVEL) = " + (sourceLength + 3), true);
                        if (tstListOfOtherFolders.TestSet.Count > 0)
                        {
                            oldSiblingTestSetId = tstListOfOtherFolders.TestSet[0].TestSetId;
                        }
                    }
                    else
                    {
                        //We need to remove the current testset from the indent level
                        int sourceLength = sourceIndentLevel.Length - 3;
                        //Determine if this is the last chid of a folder, if so, store the id when we delete the child of the orginal folder.
                        DataSets.TestSetData tstListOfOtherFolders = Retrieve(userId, projectId, "TSE.FOLDER_YN = 'N' AND TSE.TEST_SET_ID <> " + sourceTestSetId + " AND SUBSTRING(TSE.INDENT_LEVEL, 1, " + sourceLength + ") = '" + sourceIndentLevel.Substring(0, sourceLength) + "' AND LEN(TSE.INDENT_LEVEL) = " + (sourceLength + 3), true);
                        if (tstListOfOtherFolders.TestSet.Count > 0)
                        {
                            oldSiblingTestSetId = tstListOfOtherFolders.TestSet[0].TestSetId;
                        }
                    }

                    //Assign the new indent level
                    dataSet.TestSet[0].IndentLevel = destIndentLevel;

                    UpdatePositionalData(userId, dataSet);

                    if (dataSet.TestSet[0].FolderYn == "Y")
                    {
                        foreach (DataSets.TestSetData.TestSetRow childrenRow in childrenDataSet.TestSet)
                        {
                            string childIndentLevel = childrenRow.IndentLevel;
                            //Now need to change the indent level of each child
                            //Replacing the instances of the original folder indent level by 
                            //the new one
                            string newIndentLevel = HierarchicalList.ReplaceIndentLevelBase(childIndentLevel, sourceIndentLevel, destIndentLevel);
                            childrenRow.IndentLevel = newIndentLevel;
                        }
                        UpdatePositionalData(userId, childrenDataSet);
                    }

                    //Now need to reorder the other test sets now the space is vacant
                    ReorderTestSetsAfterDelete(userId, projectId, sourceIndentLevel);

                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    RollbackTransaction();
                    //Log the exception
                    Logger.LogErrorEvent(CLASS_NAME + "Move", exception);
                    Logger.Flush();
                    throw exception;
                }

                // Levels are read again after the commit, because the reorder has shifted them.
                // The old and new branches are then rolled up from their current positions.
                if (oldSiblingTestSetId != -1)
                {
                    dataSet = RetrieveById(userId, projectId, oldSiblingTestSetId, true);
                    if (dataSet.TestSet.Count > 0)
                    {
                        sourceIndentLevel = dataSet.TestSet[0].IndentLevel;
                    }
                }
                if (destTestSetId != -1)
                {
                    dataSet = RetrieveById(userId, projectId, destTestSetId, true);
                    destIndentLevel = dataSet.TestSet[0].IndentLevel;
                }

                // Rollups run after the transaction has committed, so they see the final tree.
                RollupStatusAndDates(projectId, destIndentLevel, userId);
                RollupStatusAndDates(projectId, sourceIndentLevel, userId);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Move", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Move");
        }

        /// <summary>
        /// Copies a test set (and its children) and makes it the child/sibling of a different test set
        /// </summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="projectId">The project we're working in</param>
        /// <param name="sourceTestSetId">The ID of the test set being copied</param>
        /// <param name="destTestSetId">The ID of the test set being dropped on (-1 = root node)</param>
        /// <returns>The ID of the new topmost test set</returns>
        /// <remarks>
        /// The target test set will be prefixed by the copied artifact name prefix
        /// </remarks>
        public int Copy(int userId, int projectId, int sourceTestSetId, int destTestSetId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Copy");

            try
            {
                //First get the row in question
                DataSets.TestSetData dataSet = RetrieveById(userId, projectId, sourceTestSetId);
                string oldIndentLevel = dataSet.TestSet[0].IndentLevel;

                //If we have a folder, we will need to get its children as well
                DataSets.TestSetData childrenDataSet = null;
                if (dataSet.TestSet[0].FolderYn == "Y")
                {
                    childrenDataSet = RetrieveChildren(userId, projectId, oldIndentLevel, true);
                }

                //Copy the source test set using the current values
                DataSets.TestSetData.TestSetRow row = dataSet.TestSet[0];

                //Null ID fields have to be dealt with differently
                int releaseId = -1;
                if (!row.IsReleaseIdNull())
                {
                    releaseId = row.ReleaseId;
                }
                int ownerId = -1;
                if (!row.IsOwnerIdNull())
                {
                    ownerId = row.OwnerId;
                }
                string description = "";
                if (!row.IsDescriptionNull())
                {
                    description = row.Description;
                }
                DateTime plannedDate = DataAccess.NullParameterDateTime;
                if (!row.IsPlannedDateNull())
                {
                    plannedDate = row.PlannedDate;
                }
                TestRun.TestRunType testRunType = TestRun.TestRunType.Manual;
                if (!row.IsTestRunTypeIdNull())
                {
                    testRunType = (TestRun.TestRunType)row.TestRunTypeId;
                }
                int? automationHostId = null;
                if (!row.IsAutomationHostIdNull())
                {
                    automationHostId = row.AutomationHostId;
                }

                int newTestSetId;
                if (row.FolderYn == "Y")
                {
                    //Do folder insert
                    newTestSetId = InsertFolder(userId, projectId, destTestSetId, row.CreatorId, ownerId, CopiedArtifactNamePrefix + row.Name, description, userId);
                }
                else
                {
                    //Do plain test set insert
                    newTestSetId = Insert(userId, projectId, destTestSetId, releaseId, row.CreatorId, ownerId, (TestSetStatus)row.TestSetStatusId, CopiedArtifactNamePrefix + row.Name, description, plannedDate, testRunType, automationHostId, userId);

                    //Now copy the actual test cases that are mapped to the test set
                    CopyMappedTestCases(projectId, sourceTestSetId, newTestSetId);
                }

                //Copy name/value and multi-valued association custom properties
                CustomProperty customPropertyManager = new CustomProperty();
                customPropertyManager.Copy(row.ProjectId, sourceTestSetId, newTestSetId, DataAccess.ArtifactType.TestSet, row.CreatorId);

                // Also attachments
                Attachment attachmentManager = new Attachment();
                attachmentManager.Copy(projectId, DataAccess.ArtifactType.TestSet, sourceTestSetId, newTestSetId);

                //Now we need to create folders and sub-items based upon the items passed in
                DataSets.TestSetData newDataSet = RetrieveById(userId, projectId, newTestSetId, false);
                string newIndentLevel = newDataSet.TestSet[0].IndentLevel;
                if (dataSet.TestSet[0].FolderYn == "Y")
                {
                    // Children come in indent order, so each parent is created before its own
                    // children. Only the top item gets the copy name prefix.
                    foreach (DataSets.TestSetData.TestSetRow childrenRow in childrenDataSet.TestSet.Rows)
                    {
                        //Null ID fields have to be dealt with differently
                        releaseId = -1;
                        if (!childrenRow.IsReleaseIdNull())
                        {
                            releaseId = childrenRow.ReleaseId;
                        }
                        ownerId = -1;
                        if (!childrenRow.IsOwnerIdNull())
                        {
                            ownerId = childrenRow.OwnerId;
                        }
                        description = "";
                        if (!childrenRow.IsDescriptionNull())
                        {
                            description = childrenRow.Description;
                        }
                        plannedDate = DataAccess.NullParameterDateTime;
                        if (!childrenRow.IsPlannedDateNull())
                        {
                            plannedDate = childrenRow.PlannedDate;
                        }
                        testRunType = TestRun.TestRunType.Manual;
                        if (!childrenRow.IsTestRunTypeIdNull())
                        {
                            testRunType = (TestRun.TestRunType)childrenRow.TestRunTypeId;
                        }
                        automationHostId = null;
                        if (!childrenRow.IsAutomationHostIdNull())
                        {
                            automationHostId = childrenRow.AutomationHostId;
                        }

                        string childIndentLevel = childrenRow.IndentLevel;

                        int newChildTestSetId;
                        //Now need to determine if the child is a folder or type of set
                        //change its own indent level to reflect its new parent
                        string adjustedIndentLevel = HierarchicalList.ReplaceIndentLevelBase(childIndentLevel, oldIndentLevel, newIndentLevel);
                        if (childrenRow.FolderYn == "Y")
                        {
                            //Do folder insert
                            newChildTestSetId = InsertFolder(userId, projectId, adjustedIndentLevel, childrenRow.CreatorId, ownerId, childrenRow.Name, description, userId);
                        }
                        else
                        {
                            //Do plain test set insert
                            newChildTestSetId = Insert(userId, projectId, adjustedIndentLevel, releaseId, childrenRow.CreatorId, ownerId, (TestSetStatus)childrenRow.TestSetStatusId, childrenRow.Name, description, plannedDate, testRunType, automationHostId, userId);

                            //Now copy the actual test cases that are mapped to the test set
                            CopyMappedTestCases(projectId, childrenRow.TestSetId, newChildTestSetId);
                        }

                        //Copy name/value and multi-valued association custom properties
                        customPropertyManager.Copy(row.ProjectId, childrenRow.TestSetId, newChildTestSetId, DataAccess.ArtifactType.TestSet, row.CreatorId);

                        // Also attachments
                        attachmentManager.Copy(projectId, DataAccess.ArtifactType.TestSet, childrenRow.TestSetId, newChildTestSetId);
                    }
                }

                Logger.LogExitingEvent(CLASS_NAME + "Copy");

                //Return the ID
                return newTestSetId;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Copy", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Copies the test cases mapped to a source test set to a target
        /// </summary>
        /// <param name="projectId">The project the source belongs to</param>
        /// <param name="sourceTestSetId">The ID of the source set being copied</param>
        /// <param name="destTestSetId">The ID of the target test set</param>
        protected void CopyMappedTestCases(int projectId, int sourceTestSetId, int destTestSetId)
        {
            DataSets.TestSetData dataSet = RetrieveTestCases(sourceTestSetId);
            foreach (DataSets.TestSetData.TestSetTestCaseRow row in dataSet.TestSetTestCase.Rows)
            {
                // Each mapping keeps its owner and goes to the end of the target list. Parameter
                // values are not copied.
                AddTestCase(projectId, destTestSetId, row.TestCaseId, (!row.IsOwnerIdNull()) ? row.OwnerId : (int?)null, null);
            }
        }

        /// <summary>
        /// Deletes the user navigation data for a user
        /// </summary>
        /// <param name="userId">The user ID we're deleting the data for</param>
        /// <remarks>This is typically called at log in to cleanup the DB</remarks>
        public void DeleteUserNavigationData(int userId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "DeleteUserNavigationData");

            try
            {
                // Only this user's expanded and visible state is removed. The test sets themselves
                // are not touched.
                ExecuteNonQuery("DELETE FROM TST_TEST_SET_USER WHERE USER_ID = " + userId.ToString(), false);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "DeleteUserNavigationData", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "DeleteUserNavigationData");
        }

        /// <summary>
        /// Marks the test set as deleted in the database
        /// </summary>
        /// <param name="projectId">The project we are using</param>
        /// <param name="testCaseId">The ID of the test set being deleted</param>
        public void MarkAsDeleted(int userId, int projectId, int testCaseId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "MarkAsDeleted()");

            DataSets.TestSetData dataSet = RetrieveById(userId, projectId, testCaseId, true);
            if (dataSet.TestSet.Count > 0)
            {
                //Cascade delete all the sub-nodes giving them the same flag
                //This also adjusts last updated date, but not last updated user ID
                CascadeDeleteFlagChange(userId, projectId, dataSet.TestSet[0].IndentLevel, true);

                dataSet.TestSet[0].IsDeleted = true;

                Clear();
                PropertyItems.Add(new DataAccessProperty("IsDeleted", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(dataSet, "TestSet", DataAccess.ArtifactType.TestSet, userId, null, true, false, null);

                RollupStatusAndDates(projectId, dataSet.TestSet[0].IndentLevel, userId);

                //Record that we have deleted a test set
                History history = new History();
                history.LogDeletion(projectId, userId, DataAccess.ArtifactType.TestSet, testCaseId, DateTime.Now);
            }

            Logger.LogExitingEvent(CLASS_NAME + "MarkAsDeleted()");
        }

        /// <summary>
        /// Deletes a test set from the database. NOTE that this operation cannot be undone.
        /// Call MarkAsDeleted instead if you need the ability to undelete.
        /// </summary>
        /// <param name="testSetId">The ID of the test set being deleted</param>
        /// <param name="userId">The user performing the deletion</param>
        /// <remarks>If a folder is deleted then it will also delete all child items</remarks>
        public void DeleteFromDatabase(int testSetId, int userId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "DeleteFromDatabase()");
            try
            {
                DataSets.TestSetData dataSet = RetrieveById(-1, -1, testSetId, true);
                string indentLevel = dataSet.TestSet[0].IndentLevel;

                if (dataSet.TestSet.Count > 0)
                {
                    int projectId = dataSet.TestSet[0].ProjectId;

                    //Cascade down to delete all the children
                    if (dataSet.TestSet[0].FolderYn == "Y")
                    {
                        //Retrieve children
                        DataSets.TestSetData childrenDataSet = RetrieveChildren(userId, projectId, indentLevel, false, true);
                        // Children are deleted by id, depth first. Each delete reorders its peers,
                        // so the indent levels in this dataset soon go stale while the ids stay
                        // valid.
                        foreach (DataSets.TestSetData.TestSetRow row in childrenDataSet.TestSet)
                        {
                            DeleteFromDatabase(row.TestSetId, userId);
                        }
                    }

                    //Delete any attachments mapped to the test sets
                    Attachment attachmentManager = new Attachment();
                    attachmentManager.DeleteByArtifactId(testSetId, DataAccess.ArtifactType.TestSet);

                    //Delete any custom properties mapped to the test sets
                    CustomProperty customPropertyManager = new CustomProperty();
                    customPropertyManager.DeleteByArtifactId(testSetId, DataAccess.ArtifactType.TestSet);

                    //Now do a delete that fixes the positions of test sets after
                    try
                    {
                        BeginTransaction();

                        Clear();
                        DeleteCustomCommand = "TESTSET_DELETE";
                        PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.DeleteKey, testSetId));
                        Delete("http://www.branonor.com/ElsaLix/DataSets/TestSetDataSet.xsd", "TestSet");
                        // The gap left by the purged row is closed in the same transaction as the
                        // delete.
                        ReorderTestSetsAfterDelete(userId, projectId, indentLevel);

                        CommitTransaction();
                    }
                    catch (Exception exception)
                    {
                        RollbackTransaction();
                        //Log the exception
                        Logger.LogErrorEvent(CLASS_NAME + "DeleteFromDatabase()", exception);
                        Logger.Flush();
                        throw exception;
                    }


                    RollupStatusAndDates(projectId, indentLevel, userId);

                    //Record the purge in the history
                    History history = new History();
                    history.LogPurge(projectId, userId, DataAccess.ArtifactType.TestSet, testSetId, DateTime.Now);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "DeleteFromDatabase()", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "DeleteFromDatabase()");
        }

        /// <summary>
        /// Restores a test set that has previously been deleted
        /// </summary>
        /// <param name="testSetId">The ID of the test set being restored</param>
        public void UnDelete(int testSetId, int userId, int rollbackId, bool logHistory = true)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UnDelete()");

            //Clear the deleted flag on the row
            string customSQL = "UPDATE TST_TEST_SET SET IS_DELETED = 0 WHERE TEST_SET_ID = @id";
            Clear();
            PropertyItems.Add(new DataAccessProperty("id", DataAccessProperty.DataAccessPropertyType.UpdateKey, testSetId));

            try
            {
                //Execute the custom SQL
                ExecuteNonQuery(customSQL, true);

                //Retrieve the restored test set
                DataSets.TestSetData dataSet = RetrieveById(-1, -1, testSetId);
                if (dataSet.TestSet.Count == 1)
                {
                    int projectId = dataSet.TestSet[0].ProjectId;

                    //Cascade delete all the sub-nodes giving them the same flag (false)
                    //This also adjusts last updated date, but not last updated user ID
                    CascadeDeleteFlagChange(userId, projectId, dataSet.TestSet[0].IndentLevel, false);

                    RollupStatusAndDates(projectId, dataSet.TestSet[0].IndentLevel, userId);

                    if (logHistory)
                    {
                        //Record that we have restored a test set
                        History history = new History();
                        history.LogUnDeletion(projectId, userId, DataAccess.ArtifactType.TestSet, testSetId, rollbackId, DateTime.Now);
                    }
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "UnDelete()", exception);
                //Don't throw it further
            }

            Logger.LogExitingEvent(CLASS_NAME + "UnDelete()");
        }

        /// <summary>
        /// Moves a mapped test case from one position in a test set to a new position below an
        /// existing mapped test case
        /// </summary>
        /// <param name="sourceTestSetTestCaseId">The test set test case id</param>
        /// <param name="destTestSetTestCaseId">The new position, a null value indicates the item should be last</param>
        public void MoveTestCase(int testSetId, int sourceTestSetTestCaseId, int? destTestSetTestCaseId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "MoveTestCase");

            try
            {
                DataSets.TestSetData dataSet = RetrieveTestCases(testSetId, true);

                //Check that have something to move, else quit
                if (dataSet.TestSetTestCase.Count < 1)
                {
                    return;
                }

                //Find the test set test case that we are trying to move
                DataSets.TestSetData.TestSetTestCaseRow sourceRow = dataSet.TestSetTestCase.FindByTestSetTestCaseId(sourceTestSetTestCaseId);
                if (sourceRow == null)
                {
                    throw new ArtifactNotExistsException(Messages.TestSet_TestSetTestCaseIdNotExist);
                }

                //Get the initial and final position
                int initialPosition = sourceRow.Position;
                int finalPosition = dataSet.TestSetTestCase.Count;

                //Find the test set test case we are moving below (if any)
                DataSets.TestSetData.TestSetTestCaseRow destRow = null;
                if (destTestSetTestCaseId != null)
                {
                    destRow = dataSet.TestSetTestCase.FindByTestSetTestCaseId(destTestSetTestCaseId.Value);
                    if (destRow != null)
                    {
                        finalPosition = destRow.Position;
                    }
                }

                //Check that something is actually being moved
                if (initialPosition == finalPosition)
                {
                    return;
                }

                try
                {
                    BeginTransaction();

                    //To avoid constraint violations set the position of the source row (the one getting
                    //moved, to a temporary position that we'll update later
                    int newPosition = dataSet.TestSetTestCase[dataSet.TestSetTestCase.Count - 1].Position + 1;
                    sourceRow.Position = newPosition;
                    UpdateTestCasePositions(dataSet);

                    //Move the test cases that need to be displaced
                    bool movedRow = false;
                    // Moving down, the rows strictly after the source up to the target close up by
                    // one. Example: positions 1 to 5, moving the row at 2 below the row at 4:
                    // finalPosition drops to 3, the row at 3 becomes 2, and the source lands on 3.
                    // When no destination row was given, finalPosition is the row count, so the
                    // source ends up last.
                    if (finalPosition > initialPosition)
                    {
                        if (destRow != null)
                        {
                            //When moving down existing test case will move up one
                            finalPosition--;
                        }
                        for (int i = 0; i < dataSet.TestSetTestCase.Count; i++)
                        {
                            if (dataSet.TestSetTestCase[i].Position > initialPosition && dataSet.TestSetTestCase[i].Position <= finalPosition)
                            {
                                // The source is parked past the end, so it never falls inside this
                                // range and movedRow stays false in the shown flow.
                                if (dataSet.TestSetTestCase[i] == sourceRow)
                                {
                                    movedRow = true;
                                }
                                dataSet.TestSetTestCase[i].Position--;
                                UpdateTestCasePositions(dataSet);
                            }
                        }
                    }
                    else
                    {
                        // Moving up, the rows go backwards so each increment lands in a slot that
                        // is already free. Example: moving the row at 4 to the row at 2: 3 becomes
                        // 4, then 2 becomes 3, and the source takes 2.
                        for (int i = dataSet.TestSetTestCase.Count - 1; i >= 0; i--)
                        {
                            if (dataSet.TestSetTestCase[i].Position >= finalPosition && dataSet.TestSetTestCase[i].Position < initialPosition)
                            {
                                dataSet.TestSetTestCase[i].Position++;
                                UpdateTestCasePositions(dataSet);
                            }
                        }
                    }

                    //Update the position of the new row
                    if (!movedRow)
                    {
                        sourceRow.Position = finalPosition;
                        UpdateTestCasePositions(dataSet);
                    }

                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    RollbackTransaction();
                    throw exception;
                }

                UpdateLastUpdatedDate(testSetId);
            }
            catch (DataAccessConstraintViolationException exception)
            {
                //Log the exception
                Logger.LogWarningEvent(CLASS_NAME + "MoveTestCase", Messages.TestSet_TestCasePositionInUse);
                Logger.Flush();
                throw new TestSetDuplicateTestCasePositionException(Messages.TestSet_TestCasePositionInUse, exception);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "MoveTestCase", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "MoveTestCase");
        }

        /// <summary>
        /// Updates a test set in the database
        /// </summary>
        /// <param name="testSetDataSet">A dataset holding the details of the test set</param>
        /// <remarks>
        /// Handles cascading ownership and the rollup of status and dates
        /// </remarks>
        public void Update(DataSets.TestSetData testSetDataSet, int userId, int? intRollbackId = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Update()");

            try
            {
                foreach (TestSetData.TestSetRow testSetRow in testSetDataSet.TestSet)
                {
                    if (testSetRow.FolderYn == "Y")
                    {
                        // The owner is compared between the original and current row versions, so
                        // the cascade runs only when the owner actually changed. Cleared ownership
                        // (null) cascades as a null owner.
                        string originalOwnerId = testSetRow["OwnerId", DataRowVersion.Original].ToString();
                        string currentOwnerId = testSetRow["OwnerId", DataRowVersion.Current].ToString();
                        //Check to see if the owner has changed, if so, we need to
                        //cascade override it to child items
                        if (originalOwnerId != currentOwnerId)
                        {
                            int newOwnerId = -1;
                            if (!testSetRow.IsOwnerIdNull())
                            {
                                newOwnerId = testSetRow.OwnerId;
                            }
                            CascadeOwnershipChange(userId, testSetRow.ProjectId, testSetRow.IndentLevel, newOwnerId);
                        }
                    }
                    else
                    {
                        // A completed set whose planned date changes is reopened. Dates are
                        // compared by their string forms.
                        if (testSetRow.TestSetStatusId == (int)TestSetStatus.Completed && !testSetRow.IsPlannedDateNull() && testSetRow["PlannedDate", DataRowVersion.Original].ToString() != testSetRow["PlannedDate", DataRowVersion.Current].ToString())
                        {
                            //If the cycle had been completed, but the planned date change, set it back to not started
                            testSetRow.TestSetStatusId = (int)TestSetStatus.NotStarted;
                        }
                    }
                }

                Clear();
                PropertyItems.Add(new DataAccessProperty("TestSetStatusId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("CreatorId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ReleaseId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("PlannedDate", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("AutomationHostId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TestRunTypeId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(testSetDataSet, "TestSet", DataAccess.ArtifactType.TestSet, userId, "LastUpdateDate", true, true, intRollbackId);

                //Deal with any status and dates rollup
                for (int i = 0; i < testSetDataSet.TestSet.Count; i++)
                {
                    RollupStatusAndDates(testSetDataSet.TestSet[i].ProjectId, testSetDataSet.TestSet[i].IndentLevel, userId);
                }

                Project projectManager = new Project();

                //Read the creators and owners of the test sets
                for (int i = 0; i < testSetDataSet.TestSet.Count; i++)
                {
                    int creatorId = testSetDataSet.TestSet[i].CreatorId;
                    int ownerId;
                    if (!testSetDataSet.TestSet[0].IsOwnerIdNull())
                    {
                        ownerId = testSetDataSet.TestSet[0].OwnerId;
                    }
                }
            }
            catch (DataAccessConcurrencyException exception)
            {
                //Log the exception
                Logger.LogWarningEvent(CLASS_NAME + "Update()", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Update()", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Update()");
        }

        /// <summary>
        /// Cascades an ownership change among the children of a node
        /// </summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="projectId">The project we're updating</param>
        /// <param name="indentLevel">The parent indent level whose children to change</param>
        /// <param name="ownerId">The new owner ID</param>
        protected void CascadeOwnershipChange(int userId, int projectId, string indentLevel, int ownerId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CascadeOwnershipChange");

            try
            {
                DataSets.TestSetData dataSet = RetrieveChildren(userId, projectId, indentLevel, true);
                foreach (DataSets.TestSetData.TestSetRow row in dataSet.TestSet)
                {
                    // -1 stands for "no owner" and clears OwnerId on every descendant.
                    if (ownerId == -1)
                    {
                        row.SetOwnerIdNull();
                    }
                    else
                    {
                        row.OwnerId = ownerId;
                    }
                }
                Clear();
                PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(dataSet, "TestSet", DataAccess.ArtifactType.TestSet, userId, null, true, true, null);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "CascadeOwnershipChange", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "CascadeOwnershipChange");
        }


        /// <summary>
        /// Cascades a deletion flag change among the children of a node
        /// </summary>
        /// <param name="projectId">The project we're updating</param>
        /// <param name="indentLevel">The parent indent level whose children to change</param>
        /// <param name="isDeleted">Do we set to deleted or undeleted</param>
        /// <remarks>Also refreshes the test status of the mapped releases and the coverage of the mapped requirements</remarks>
        protected void CascadeDeleteFlagChange(int userId, int projectId, string indentLevel, bool isDeleted)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CascadeDeleteFlagChange()");

            try
            {
                //First retreieve all the children, including those that are deleted
                DataSets.TestSetData dataSet = RetrieveChildren(userId, projectId, indentLevel, true, true);
                for (int i = 0; i < dataSet.TestSet.Count; i++)
                {
                    dataSet.TestSet[i].IsDeleted = isDeleted;
                }

                //Now cascade down the chain, no point retrieving it all twice
                Clear();
                PropertyItems.Add(new DataAccessProperty("IsDeleted", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(dataSet, "TestSet", DataAccess.ArtifactType.TestSet, userId, null, false, false, null);

                //We also need to recalculate the test case execution statuses for the parent release(s) of the test set folder(s) affected
                for (int i = 0; i < dataSet.TestSet.Count; i++)
                {
                    // Each affected set has its release test counts and requirement coverage
                    // refreshed, because deletion changes what the set contributes to them.
                    RollupStatusAndDates(projectId, dataSet.TestSet[i].IndentLevel, userId);

                    //Loop through all the releases and refresh their test execution counts
                    Release releaseManager = new Release();
                    Requirement requirementManager = new Requirement();
                    DataSets.TestSetData testCasesDataSet = RetrieveTestCases(dataSet.TestSet[i].TestSetId, true);
                    foreach (DataSets.TestSetData.TestSetTestCaseRow testCaseRow in testCasesDataSet.TestSetTestCase)
                    {
                        DataSets.ReleaseData releaseDataSet = releaseManager.RetrieveMappedByTestCaseId(0, dataSet.TestSet[i].ProjectId, testCaseRow.TestCaseId, false);
                        foreach (DataSets.ReleaseData.ReleaseRow releaseRow in releaseDataSet.Release)
                        {
                            releaseManager.RefreshTestStatus(projectId, releaseRow.ReleaseId);
                        }

                        //Loop through all the requirements and refresh their coverage statuses
                        DataSets.RequirementData requirementDataSet = requirementManager.RetrieveCoveredByTestCaseId(0, dataSet.TestSet[i].ProjectId, testCaseRow.TestCaseId, false);
                        foreach (DataSets.RequirementData.RequirementRow requirementRow in requirementDataSet.Requirement)
                        {
                            requirementManager.RefreshCoverageStatus(projectId, requirementRow.RequirementId);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "CascadeDeleteFlagChange()", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "CascadeDeleteFlagChange()");
        }

        /// <summary>
        /// Goes through the parent peers of the test set and all child folders rolling up the status,
        /// this method is called when a testcase is mapped/unmapped, or a test set is added/removed from
        /// a folder
        /// </summary>
        protected internal void RollupStatusAndDates(int projectId, string testSetIndentLevel, int userId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RollupStatusAndDates");

            //Retrieve the parent and its peers (ordered by indentation level so that the parent
            //comes first), we then recurse upwards so that the rollup of the status goes up through the tree
            DataSets.TestSetData dataSet = RetrievePeersAndParent(0, projectId, testSetIndentLevel, true);
            // Rows are ordered by indent level, so a parent (which is a prefix of its children)
            // sorts first. At root level there is no parent row, so row 0 is a peer of the same
            // length and nothing is rolled up.
            if (dataSet.TestSet.Count > 0 && dataSet.TestSet[0].IndentLevel.Length < testSetIndentLevel.Length)
            {
                // To determine if a folders status should be NOT STARTED, IN PROGRESS or COMPLETED we use the following rules
                // if all children under the folder are COMPLETED, the folder == COMPLETED
                // if all children under the folder are NOT STARTED, the folder == NOT STARTED
                // otherwise the folder == IN PROGRESS

                //Keep track of the status of the children test sets and the planned dates
                TestSetStatus status = TestSetStatus.Completed;
                // NullParameterDateTime marks "no planned date found yet". It is turned back into
                // a real null before the parent is saved.
                DateTime startDate = DataAccess.NullParameterDateTime;

                //Loop through all the peers, we start at 1 as we don't need to rollup the parent
                for (int i = 1; i < dataSet.TestSet.Count; i++)
                {
                    // The status starts as Completed and only moves away from it on a NotStarted,
                    // InProgress or Blocked child. Deferred or Completed children therefore leave
                    // it Completed. Example: children Completed and Deferred give Completed.
                    if (status == TestSetStatus.Completed)
                    {
                        if (dataSet.TestSet[i].TestSetStatusId == (int)TestSetStatus.NotStarted || dataSet.TestSet[i].TestSetStatusId == (int)TestSetStatus.InProgress || dataSet.TestSet[i].TestSetStatusId == (int)TestSetStatus.Blocked)
                        {
                            // A NotStarted child keeps NotStarted only if it is the first child.
                            // After earlier completed children it means mixed progress, so the
                            // status becomes InProgress. Example: Completed then NotStarted gives
                            // InProgress.
                            if (i == 1 || dataSet.TestSet[i].TestSetStatusId != (int)TestSetStatus.NotStarted)
                            {
                                status = (TestSetStatus)dataSet.TestSet[i].TestSetStatusId;
                            }
                            else
                            {
                                status = TestSetStatus.InProgress;
                            }
                        }
                    }
                    if (status == TestSetStatus.NotStarted)
                    {
                        //We may have found all not started, but then a blocked or in-progress
                        //item, which takes precedence over not-started
                        if (dataSet.TestSet[i].TestSetStatusId == (int)TestSetStatus.Blocked || dataSet.TestSet[i].TestSetStatusId == (int)TestSetStatus.InProgress)
                        {
                            status = (TestSetStatus)dataSet.TestSet[i].TestSetStatusId;
                        }
                    }

                    // Blocked outranks InProgress. Example: InProgress, NotStarted, Blocked gives
                    // Blocked.
                    if (status == TestSetStatus.InProgress && dataSet.TestSet[i].TestSetStatusId == (int)TestSetStatus.Blocked)
                    {
                        //We need to set the status to blocked, if even one item is blocked
                        status = (TestSetStatus)dataSet.TestSet[i].TestSetStatusId;
                    }
                    // A completed child after only not-started ones makes the folder InProgress.
                    // Example: NotStarted then Completed gives InProgress.
                    if (status == TestSetStatus.NotStarted && dataSet.TestSet[i].TestSetStatusId == (int)TestSetStatus.Completed)
                    {
                        //We need to set the status to in-progress if we have in-consitent items
                        status = TestSetStatus.InProgress;
                    }

                    //If the child has a planned date set, see if it is before the least one we have found
                    if (!dataSet.TestSet[i].IsPlannedDateNull())
                    {
                        // The folder's planned date is the earliest child planned date. Example:
                        // children dated the 10th and the 3rd give the 3rd. Children with no date
                        // are ignored.
                        if (startDate == DataAccess.NullParameterDateTime || (dataSet.TestSet[i].PlannedDate < startDate))
                        {
                            startDate = dataSet.TestSet[i].PlannedDate;
                        }
                    }
                }

                //Finally do the update
                dataSet.TestSet[0].TestSetStatusId = (int)status;
                if (startDate == DataAccess.NullParameterDateTime)
                {
                    //If the start date is equal to the special empty date we need to actually set it as null
                    dataSet.TestSet[0].SetPlannedDateNull();
                }
                else
                {
                    dataSet.TestSet[0].PlannedDate = startDate;
                }
                UpdateStatusAndDates(dataSet, userId);
                
                //Check if we need to loop to rollup another level, we do this recursively to ensure that
                //all statuses get set throughout the tree
                if (dataSet.TestSet[0].IndentLevel.Length > 3)
                {
                    // The parent's own indent level is passed in, so the next call rolls up the
                    // grandparent using the parent and its peers.
                    RollupStatusAndDates(projectId, dataSet.TestSet[0].IndentLevel, userId);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + "RollupStatusAndDates");
        }

        /// <summary>
        /// Updates only the status and dates in a test-set record
        /// </summary>
        /// <param name="testSetDataSet">The test set details to use</param>
        /// <param name="userId">The user making the change</param>
        public void UpdateStatusAndDates(DataSets.TestSetData testSetDataSet, int userId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateStatusAndDates");

            try
            {
                Clear();
                PropertyItems.Add(new DataAccessProperty("TestSetStatusId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("PlannedDate", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(testSetDataSet, "TestSet", DataAccess.ArtifactType.TestSet, userId, null, true, true, null);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdateStatusAndDates", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdateStatusAndDates");
        }

        /// <summary>
        /// Returns the peers of the indentlevel and the parent
        /// </summary>
        public DataSets.TestSetData RetrievePeersAndParent(int userId, int projectId, string indentLevel, bool includeSubFolders, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrievePeersAndParent()");
            DataSets.TestSetData dataSet;
            try
            {
                int indentLength = indentLevel.Length;
                string parentIndentLevel = indentLevel.Substring(0, indentLength - 3);

                //To get the peers, the hierarchical level needs to remain the same for that indent level
                //To get the parent, we need the one above that
                if (includeSubFolders)
                {
                    //Also include sub-folders
                    dataSet = Retrieve(userId, projectId, "SUBSTRING(TSE.INDENT_LEVEL, 1, " + (indentLength - 3) + ") = '" + parentIndentLevel +
                        "' AND ((LEN(TSE.INDENT_LEVEL) = " + (indentLength - 3) + " AND TSE.FOLDER_YN = 'Y') OR (LEN(TSE.INDENT_LEVEL) = " + (indentLength) + ")) ORDER BY TSE.INDENT_LEVEL", includeDeleted);
                }
                else
                {
                    dataSet = Retrieve(userId, projectId, "SUBSTRING(TSE.INDENT_LEVEL, 1, " + (indentLength - 3) + ") = '" + parentIndentLevel +
                        "' AND ((LEN(TSE.INDENT_LEVEL) = " + (indentLength - 3) + " AND TSE.FOLDER_YN = 'Y') OR (LEN(TSE.INDENT_LEVEL) = " + (indentLength) + " AND TSE.FOLDER_YN = 'N')) ORDER BY TSE.INDENT_LEVEL", includeDeleted);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrievePeersAndParent()", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrievePeersAndParent()");
            return dataSet;
        }

        /// <summary>
        /// Retrieves the summary data for display in the testset browser view
        /// </summary>
        /// <param name="projectId">The project to retrieve it for</param>
        /// <param name="releaseId">The release to limit the results to (-1 = no release specified)</param>
        /// <returns>Dataset with one row per release active for project</returns>
        public DataSet RetrieveExecutionStatusSummary(int projectId, int releaseId, bool includeDeleted = false)
        {
            DataSet dataSet = new DataSet();

            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveExecutionStatusSummary");

            try
            {
                //Setup the command
                SelectCommand = "TESTSET_RETRIEVE_SUMMARY_DATA";
                SelectCommandType = CommandType.StoredProcedure;
                Clear();

                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.SelectKey, projectId));
                PropertyItems.Add(new DataAccessProperty("ReleaseId", DataAccessProperty.DataAccessPropertyType.SelectKey, releaseId));
                PropertyItems.Add(new DataAccessProperty("IncludeDeleted", DataAccessProperty.DataAccessPropertyType.SelectKey, includeDeleted));
                Fill(dataSet, "ExecutionStatusSummary");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveExecutionStatusSummary", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveExecutionStatusSummary");

            return dataSet;
        }

        /// <summary>
        /// Returns the number of test cases mapped to this test set
        /// </summary>
        /// <param name="testSetId">The test set ID</param>
        /// <returns>integer (count of test cases matching query)</returns>
        public int CountTestCases(int testSetId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CountTestCases");

            DataSet ds = new DataSet();
            int count = 0;

            try
            {
                //Count the test cases
                SelectCommand = "SELECT"
                                + "	COUNT(TEST_SET_TEST_CASE_ID) AS ArtifactCount FROM"
                                + "	TST_TEST_SET_TEST_CASE WHERE "
                                + " TEST_SET_ID = " + testSetId;

                //Fill the dataset
                Fill(ds, "ArtfiactCountTable");
                count = (int)ds.Tables["ArtfiactCountTable"].Rows[0]["ArtifactCount"];
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "CountTestCases", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "CountTestCases");

            return count;
        }

        /// <summary>
        /// Returns the test cases associated with the test set based on the releaseid
        /// </summary>
        /// <param name="testSetId">The test set id</param>
        /// <param name="releaseId">The release id</param>
        /// <returns>A testset dataset</returns>
        /// <remarks>Used for the execution status test set browser so need to pull back all attributes</remarks>
        public DataSets.TestSetData RetrieveTestCases(int projectId, int testSetId, int releaseId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTestCases");

            try
            {
                DataSets.TestSetData dataSet = new DataSets.TestSetData();
                string customReleaseFilter = "";
                string customTestRunReleaseFilter = "";

                //No built-in storedprocs, so run our own command
                if (releaseId != -1)
                {
                    Release releaseManager = new Release();
                    string selfAndIteration = releaseManager.GetSelfAndIterationList(projectId, releaseId);
                    customReleaseFilter = "AND RELEASE_ID IN (" + selfAndIteration + ")";
                    customTestRunReleaseFilter = "AND RUN1.RELEASE_ID IN (" + selfAndIteration + ")";
                }

                //This is based on the getTestSetCasesBrowser SQL.
                SelectCommandType = CommandType.Text;
                // A test case that was never run has no TRN row and is reported as status 3 with
                // the name 'Not Run'. When a release is given, only runs against that release and
                // the list returned by GetSelfAndIterationList are considered.
                SelectCommand = "SELECT" +
                        "	TSC.TEST_SET_TEST_CASE_ID, TSC.TEST_SET_ID, TST.TEST_CASE_ID, TSC.POSITION, TSC.OWNER_ID, ISNULL(TRN.EXECUTION_STATUS_ID, 3) AS EXECUTION_STATUS_ID, \r\n" +
                        "       TST.NAME, TST.DESCRIPTION, TST.PROJECT_ID, TST.AUTHOR_ID, TRN.EXECUTION_DATE, TRN.ACTUAL_DURATION, TST.CREATION_DATE, TST.LAST_UPDATE_DATE, TST.INDENT_LEVEL, \r\n" +
                        "		TST.ACTIVE_YN, TST.ATTACHMENTS_YN, TST.TEST_STEPS_YN, ISNULL(EXE.NAME, 'Not Run') AS EXECUTION_STATUS_NAME, \r\n" +
                        "		TST.ESTIMATED_DURATION, TST.TEST_CASE_PRIORITY_ID, TST.TEST_CASE_PRIORITY_NAME, TST.AUTHOR_NAME, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS OWNER_NAME, \r\n" +
                        "		TST.TEXT_01, TST.TEXT_02, TST.TEXT_03, TST.TEXT_04, TST.TEXT_05, TST.TEXT_06, TST.TEXT_07, TST.TEXT_08, TST.TEXT_09, TST.TEXT_10, \r\n" +
                        "		TST.LIST_01, TST.LIST_02, TST.LIST_03, TST.LIST_04, TST.LIST_05, TST.LIST_06, TST.LIST_07, TST.LIST_08, TST.LIST_09, TST.LIST_10 \r\n" +
                        "FROM	TST_TEST_SET_TEST_CASE TSC \r\n" +
                        "	LEFT JOIN \r\n" +
                        "			(SELECT RUN1.TEST_SET_TEST_CASE_ID, "
                            //The below is MIN() rather than MAX() because the enumeration of execution status (as defined) is
                            //arranged such that the worse a test is (e.g. failed) the lower the value becomes (e.g. 2)
                        + "MIN(RUN1.EXECUTION_STATUS_ID) AS EXECUTION_STATUS_ID, MIN(RUN1.END_DATE) AS EXECUTION_DATE, MIN(RUN1.ACTUAL_DURATION) AS ACTUAL_DURATION "
                        + "FROM TST_TEST_RUN RUN1 INNER JOIN (SELECT TEST_SET_TEST_CASE_ID, MAX(END_DATE) AS END_DATE FROM TST_TEST_RUN WHERE TEST_SET_ID = " + testSetId + " " + customReleaseFilter
                        + " GROUP BY TEST_SET_TEST_CASE_ID) RUN2 \r\n"
                        + "			ON RUN1.TEST_SET_TEST_CASE_ID = RUN2.TEST_SET_TEST_CASE_ID AND RUN1.END_DATE = RUN2.END_DATE \r\n" +
                        "			WHERE RUN1.TEST_SET_ID = " + testSetId + " " + customTestRunReleaseFilter
                        + " GROUP BY RUN1.TEST_SET_TEST_CASE_ID) TRN ON\r\n" +
                        "		TSC.TEST_SET_TEST_CASE_ID = TRN.TEST_SET_TEST_CASE_ID \r\n" +
                        "	LEFT JOIN TST_EXECUTION_STATUS EXE ON\r\n" +
                        "		TRN.EXECUTION_STATUS_ID = EXE.EXECUTION_STATUS_ID \r\n" +
                        "	INNER JOIN VW_TESTCASE_LIST TST ON\r\n" +
                        "	    TST.TEST_CASE_ID = TSC.TEST_CASE_ID \r\n" +
                        "	LEFT JOIN TST_USER USR ON\r\n" +
                        "		TSC.OWNER_ID = USR.USER_ID \r\n" +
                        "WHERE	TSC.TEST_SET_ID = " + testSetId + " \r\n" +
                        "    AND    TST.FOLDER_YN = 'N' " + ((!includeDeleted) ? "AND TST.IS_DELETED = 0 " : "") + "\r\n" +
                        "ORDER BY TSC.POSITION";

                Fill(dataSet, "TestSetTestCase");
                Logger.LogExitingEvent(CLASS_NAME + "RetrieveTestCases");
                return dataSet;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveTestCases", exception);
                Logger.Flush();

                throw exception;
            }
        }

        /// <summary>
        /// Retrieves a previously created test case and returns it
        /// </summary>
        /// <param name="testSetTestCaseId">The id of the test set test case to retrieve</param>
        /// <returns>A dataset with the test set test case details in it</returns>
        public DataSets.TestSetData RetrieveTestCaseById(int testSetTestCaseId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTestCaseById");

            try
            {
                DataSets.TestSetData dataSet = new DataSets.TestSetData();

                //This is based on the getTestSetCasesBrowser SQL but only retrieving details about
                //one specific test case in the test set
                SelectCommandType = CommandType.Text;
                SelectCommand = "SELECT" +
                        "	TSC.TEST_SET_TEST_CASE_ID, TSC.TEST_SET_ID, TST.TEST_CASE_ID, TSC.POSITION, TSC.OWNER_ID, " +
                        "       TST.NAME, TST.DESCRIPTION, TST.PROJECT_ID, TST.AUTHOR_ID, TST.CREATION_DATE, TST.LAST_UPDATE_DATE, TST.INDENT_LEVEL, \r\n" +
                        "		TST.ACTIVE_YN, TST.ATTACHMENTS_YN, TST.TEST_STEPS_YN, \r\n" +
                        "		TST.ESTIMATED_DURATION, TST.TEST_CASE_PRIORITY_ID, TST.TEST_CASE_PRIORITY_NAME, TST.AUTHOR_NAME, (RTRIM(USR.FIRST_NAME + ' ' + ISNULL(USR.MIDDLE_INITIAL,'')) + ' ' + USR.LAST_NAME) AS OWNER_NAME, \r\n" +
                        "		TST.TEXT_01, TST.TEXT_02, TST.TEXT_03, TST.TEXT_04, TST.TEXT_05, TST.TEXT_06, TST.TEXT_07, TST.TEXT_08, TST.TEXT_09, TST.TEXT_10, \r\n" +
                        "		TST.LIST_01, TST.LIST_02, TST.LIST_03, TST.LIST_04, TST.LIST_05, TST.LIST_06, TST.LIST_07, TST.LIST_08, TST.LIST_09, TST.LIST_10 \r\n" +
                        "FROM	VW_TESTCASE_LIST TST " +
                        "	INNER JOIN TST_TEST_SET_TEST_CASE TSC ON\r\n" +
                        "	    TST.TEST_CASE_ID = TSC.TEST_CASE_ID \r\n" +
                        "	LEFT JOIN TST_USER USR ON\r\n" +
                        "		TSC.OWNER_ID = USR.USER_ID \r\n" +
                        "WHERE	TSC.TEST_SET_TEST_CASE_ID = " + testSetTestCaseId;

                //Fill the dataset
                Fill(dataSet, "TestSetTestCase");

                //If there were no hits, throw an exception
                if (dataSet.TestSetTestCase.Count == 0)
                {
                    throw new ArtifactNotExistsException("TestSetTestCaseId " + testSetTestCaseId.ToString() + " doesn't exist in the system.");
                }
                Logger.LogExitingEvent(CLASS_NAME + "RetrieveTestCaseById");

                return dataSet;
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log the warning (not an error) and re-throw
                Logger.LogWarningEvent(CLASS_NAME + "RetrieveTestCaseById", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveTestCaseById", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Returns the test cases associated with the test set
        /// </summary>
        /// <param name="testSetId">The test set id</param>
        /// <returns>A testset dataset</returns>
        public DataSets.TestSetData RetrieveTestCases(int testSetId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveTestCases");

            DataSets.TestSetData dataSet = new DataSets.TestSetData();
            try
            {
                string deletedSql = "";
                if (!includeDeleted)
                {
                    deletedSql = " AND TST.IS_DELETED = 0";
                }

                //This is based on the getTestSetCasesBrowser SQL.
                SelectCommand = "SELECT" +
                        "	TSC.TEST_SET_TEST_CASE_ID, TSC.TEST_SET_ID, TSC.TEST_CASE_ID, TSC.POSITION, TSC.OWNER_ID FROM" +
                        "	TST_TEST_SET_TEST_CASE TSC INNER JOIN TST_TEST_CASE TST ON TSC.TEST_CASE_ID = TST.TEST_CASE_ID WHERE" +
                        "	TSC.TEST_SET_ID = " + testSetId + deletedSql + " ORDER BY TSC.POSITION";
                Fill(dataSet, "TestSetTestCase");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveTestCases", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveTestCases");

            return dataSet;
        }

        /// <summary>
        /// Returns the parameter values associated with a test set test case
        /// </summary>
        /// <param name="testSetTestCaseId">The test-set test case id</param>
        /// <returns>The list of parameter names/values</returns>
        public DataSets.TestSetData RetrieveParameterValues(int testSetTestCaseId)
        {
            DataSets.TestSetData dataSet = new DataSets.TestSetData();
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveParameterValues");

            try
            {
                SelectCommand = "SELECT" +
                        "	TSP.TEST_SET_TEST_CASE_ID, TSP.TEST_CASE_PARAMETER_ID, TSP.VALUE, TCP.TEST_CASE_ID, TCP.NAME FROM" +
                        "	TST_TEST_SET_TEST_CASE_PARAMETER TSP INNER JOIN TST_TEST_CASE_PARAMETER TCP ON" +
                        "		TSP.TEST_CASE_PARAMETER_ID = TCP.TEST_CASE_PARAMETER_ID WHERE" +
                        "	TSP.TEST_SET_TEST_CASE_ID = " + testSetTestCaseId +
                        " ORDER BY TCP.NAME";
                Fill(dataSet, "TestSetTestCaseParameter");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveParameterValues", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveParameterValues");

            return dataSet;
        }

        /// <summary>
        /// Saves changes to the parameter values for a specific test case
        /// </summary>
        /// <param name="testSetTestCaseParameterDataSet">The list of parameters/values to save</param>
        public void SaveParameterValues(DataSets.TestSetData testSetTestCaseParameterDataSet)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "SaveParameterValues");

            try
            {
                Clear();
                PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Value", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Value", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.DeleteKey));
                Save(testSetTestCaseParameterDataSet, "TestSetTestCaseParameter");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "SaveParameterValues", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "SaveParameterValues");
        }

        /// <summary>
        /// Inserts a test set test case parameter into the database
        /// </summary>
        /// <param name="testSetTestCaseId">The id of the test set's test case</param>
        /// <param name="testCaseParameterId">The id of the test parameter</param>
        /// <param name="value">The value of the parameter</param>
        protected void InsertParameterValue(int testSetTestCaseId, int testCaseParameterId, string value)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "InsertParameterValue");

            DataSets.TestSetData dataSetParameter = new DataSets.TestSetData();
            try
            {
                //Add the new row to the dataset
                dataSetParameter.TestSetTestCaseParameter.AddTestSetTestCaseParameterRow(testSetTestCaseId, testCaseParameterId, value, -1, "");

                Clear();
                PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("Value", DataAccessProperty.DataAccessPropertyType.InsertData));
                Insert(dataSetParameter, "TestSetTestCaseParameter");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "InsertParameterValue", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "InsertParameterValue");
        }

        /// <summary>
        /// Moves all test cases after a certain position down by a fixed amount to make room
        /// for inserted test cases
        /// </summary>
        /// <param name="existingTestSetCasesDataSet">The existing test cases</param>
        /// <param name="existingTestSetTestCaseId">The ID of the test case being positioned above (others will be moved down)</param>
        /// <param name="positionOffset">The number of spaces to move them down</param>
        /// <returns>The position of the existinItem</returns>
        protected int MoveTestCasesDown(DataSets.TestSetData existingTestSetCasesDataSet, int existingTestSetTestCaseId, int positionOffset)
        {
            const string METHOD_NAME = CLASS_NAME + "MoveTestCase";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Need to reposition any existing test cases with the new positions (going backwards to start with)
            int testSetTestCasePosition = 1;
            // Rows are walked from the last position backwards, so each shift moves into a
            // position that is already free. The walk stops once the anchor row itself has moved.
            for (int i = existingTestSetCasesDataSet.TestSetTestCase.Count - 1; i >= 0; i--)
            {
                testSetTestCasePosition = existingTestSetCasesDataSet.TestSetTestCase[i].Position;
                //By updating, current way, we shouldn't have foreign key update state
                existingTestSetCasesDataSet.TestSetTestCase[i].Position += positionOffset;
                UpdateTestCasePositions(existingTestSetCasesDataSet);

                if (existingTestSetCasesDataSet.TestSetTestCase[i].TestSetTestCaseId == existingTestSetTestCaseId)
                {
                    break;
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            // The anchor's old position is returned, so the new item takes the anchor's slot and
            // the anchor ends up below it. Example: positions 1 to 4, anchor at 2, offset 1: 4
            // goes to 5, 3 to 4, 2 to 3, and 2 is returned. If the anchor id is not found, every
            // row shifts and the first row's old position is returned.
            return testSetTestCasePosition;
        }

        /// <summary>
        /// Adds a test case to a specific test set
        /// </summary>
        /// <param name="testCaseId">The ID of the test case</param>
        /// <param name="testSetId">The ID of the test set</param>
        /// <param name="owner">The user ID of the owner (null if no owner)</param>
        /// <param name="existingTestSetTestCaseId">The existing test set test cases to insert the new test case below (or null to add at end)</param>
        public void AddTestCase(int projectId, int testSetId, int testCaseId, int? ownerId, int? existingTestSetTestCaseId)
        {
            AddTestCase(projectId, testSetId, testCaseId, ownerId, existingTestSetTestCaseId, null);
        }

        /// <summary>
        /// Adds a test case to a specific test set, optionally with pre-defined parameter values
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="testCaseId">The ID of the test case</param>
        /// <param name="testSetId">The ID of the test set</param>
        /// <param name="owner">The user ID of the owner (null if no owner)</param>
        /// <param name="existingTestSetTestCaseId">The existing test set test cases to insert the new test case below (or null to add at end)</param>
        /// <param name="parameterValues">An optional collection of parameter names and values</param>
        public void AddTestCase(int projectId, int testSetId, int testCaseId, int? ownerId, int? existingTestSetTestCaseId, Dictionary<string, string> parameterValues)
        {
            const string METHOD_NAME = CLASS_NAME + "AddTestCase";
            Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //Retrieve the test-set for editing
                DataSets.TestSetData testSetDataSet = RetrieveTestCases(testSetId, true);

                //See if it is a folder or not - if it is, retrieve each test case and add to the test set
                TestCase testCaseManager = new TestCase();
                TestCaseData testCaseDataSet = testCaseManager.RetrieveById(0, projectId, testCaseId);
                if (testCaseDataSet.TestCase.Count == 0)
                {
                    throw new ArtifactNotExistsException("The test case being added does not exist");
                }

                //Used for inserting parameters later, we cannot assume that they all need inserting
                int addedTestSetTestCaseId = -1;

                try
                {
                    BeginTransaction();

                    if (testCaseDataSet.TestCase[0].FolderYn == "Y")
                    {
                        testCaseDataSet = testCaseManager.RetrieveChildren(0, projectId, testCaseDataSet.TestCase[0].IndentLevel, true, false);
                        //Handle the position, if there isn't an existing test case to insert above, then just add to the end of the list
                        //otherwise we need to increment all the test cases up
                        int position = 1;
                        if (testSetDataSet.TestSetTestCase.Count > 0)
                        {
                            position = testSetDataSet.TestSetTestCase[testSetDataSet.TestSetTestCase.Count - 1].Position + 1;
                        }
                        if (existingTestSetTestCaseId != null)
                        {
                            // For a folder the gap equals the number of rows RetrieveChildren
                            // returned, sub-folders included, while only non-folder children are
                            // inserted below.
                            position = MoveTestCasesDown(testSetDataSet, (int)existingTestSetTestCaseId, testCaseDataSet.TestCase.Rows.Count);
                        }
                        //Loop through all the test cases of the folder, inserting those that are not folders
                        foreach (TestCaseData.TestCaseRow testCaseRow in testCaseDataSet.TestCase.Rows)
                        {
                            if (testCaseRow.FolderYn == "N")
                            {
                                // Positions go up by one for each inserted test case, starting at
                                // the end of the list or at the anchor's old slot.
                                DataSets.TestSetData.TestSetTestCaseRow row = testSetDataSet.TestSetTestCase.AddTestSetTestCaseRow(testSetId, testCaseRow.TestCaseId, position, (ownerId != null) ? (int)ownerId : -1, -1, -1, -1,
                                    "", "", -1, "", DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, -1, -1, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", -1, -1, -1, -1, -1, -1, -1, -1, -1, -1);
                                if (ownerId == null)
                                {
                                    row.SetOwnerIdNull();
                                }
                                position++;
                            }
                        }

                        Clear();
                        PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.InsertData));
                        PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
                        PropertyItems.Add(new DataAccessProperty("Position", DataAccessProperty.DataAccessPropertyType.InsertData));
                        PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.InsertData));
                        PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.InsertKey));
                        Insert(testSetDataSet, "TestSetTestCase");
                    }
                    else
                    {
                        //Handle the position, if there isn't an existing test case to insert above, then just add to the end of the list
                        //otherwise we need to increment all the test cases up
                        int position = 1;
                        if (testSetDataSet.TestSetTestCase.Count > 0)
                        {
                            position = testSetDataSet.TestSetTestCase[testSetDataSet.TestSetTestCase.Count - 1].Position + 1;
                        }
                        if (existingTestSetTestCaseId != null)
                        {
                            position = MoveTestCasesDown(testSetDataSet, (int)existingTestSetTestCaseId, 1);
                        }

                        DataSets.TestSetData.TestSetTestCaseRow row = testSetDataSet.TestSetTestCase.AddTestSetTestCaseRow(testSetId, testCaseId, position, (ownerId != null) ? (int)ownerId : -1, -1, -1, -1,
                           "", "", -1, "", DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, -1, -1, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", -1, -1, -1, -1, -1, -1, -1, -1, -1, -1);
                        if (ownerId == null)
                        {
                            row.SetOwnerIdNull();
                        }

                        Clear();
                        PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.InsertData));
                        PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
                        PropertyItems.Add(new DataAccessProperty("Position", DataAccessProperty.DataAccessPropertyType.InsertData));
                        PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.InsertData));
                        PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.InsertKey));
                        Insert(testSetDataSet, "TestSetTestCase");
                        addedTestSetTestCaseId = row.TestSetTestCaseId;
                    }

                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    RollbackTransaction();
                    throw exception;
                }

                //Do we need to insert parameter values
                if (parameterValues != null && addedTestSetTestCaseId != -1)
                {
                    //Get the parameters
                    DataSets.TestCaseData parametersDataSet = testCaseManager.RetrieveParameters(testCaseId, true, true);
                    for (int i = 0; i < parametersDataSet.TestCaseParameter.Count; i++)
                    {
                        // Only the parameters whose names appear in the dictionary get a stored
                        // value. The other parameters of the test case are left without one.
                        if (parameterValues.ContainsKey(parametersDataSet.TestCaseParameter[i].Name))
                        {
                            string parameterValue = parameterValues[parametersDataSet.TestCaseParameter[i].Name];

                            //Handle the insert
                            InsertParameterValue(addedTestSetTestCaseId, parametersDataSet.TestCaseParameter[i].TestCaseParameterId, parameterValue);

                        }
                    }
                }

                UpdateLastUpdatedDate(testSetId);
            }
            catch (DataAccessConstraintViolationException exception)
            {
                //Log the warning (not an error)
                Logger.LogWarningEvent(CLASS_NAME + "AddTestCase", Messages.TestSet_TestCasePositionInUse);
                Logger.Flush();
                throw new TestSetDuplicateTestCasePositionException(Messages.TestSet_TestCasePositionInUse, exception);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "AddTestCase", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Removes a test case from a test set
        /// </summary>
        /// <param name="testSetId">The test set (used to reorder items)</param>
        /// <param name="testSetTestCaseId">The ID of the test set test case</param>
        public void RemoveTestCase(int testSetId, int testSetTestCaseId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RemoveTestCase");

            try
            {
                DataSets.TestSetData dataSet = RetrieveTestCases(testSetId, true);

                //Find the index of the row
                DataSets.TestSetData.TestSetTestCaseRow deletedRow = dataSet.TestSetTestCase.FindByTestSetTestCaseId(testSetTestCaseId);
                if (deletedRow == null)
                {
                    throw new ArtifactNotExistsException(Messages.TestSet_TestSetTestCaseIdNotExist);
                }
                else
                {
                    // The row index works as a position index because RetrieveTestCases orders by
                    // POSITION. Each later row moves up by one and is saved on its own, so
                    // positions stay unique.
                    int index = dataSet.TestSetTestCase.Rows.IndexOf(deletedRow);
                    try
                    {
                        BeginTransaction();

                        //First we do a custom delete to delete any parameter values associated too
                        Clear();
                        DeleteCustomCommand = "TESTSET_DELETE_TESTCASE";
                        PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.DeleteKey, testSetTestCaseId));
                        Delete("http://www.branonor.com/ElsaLix/DataSets/TestSetDataSet.xsd", "TestSetTestCase");

                        //Need to reposition any existing test cases with the new positions (going backwards to start with)
                        for (int i = index + 1; i < dataSet.TestSetTestCase.Count; i++)
                        {
                            dataSet.TestSetTestCase[i].Position -= 1;
                            UpdateTestCasePositions(dataSet);
                        }

                        CommitTransaction();
                    }
                    catch (Exception exception)
                    {
                        RollbackTransaction();
                        throw exception;
                    }

                    UpdateLastUpdatedDate(testSetId);
                }
            }
            catch (DataAccessConstraintViolationException exception)
            {
                //Log the warning (not an error)
                Logger.LogWarningEvent(CLASS_NAME + "RemoveTestCase", Messages.TestSet_TestCasePositionInUse);
                Logger.Flush();
                throw new TestSetDuplicateTestCasePositionException(Messages.TestSet_TestCasePositionInUse, exception);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RemoveTestCase", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RemoveTestCase");
        }

        /// <summary>
        /// Updates the last update date in a test set
        /// </summary>
        /// <param name="testSetId">The ID of the test set to update</param>
        protected void UpdateLastUpdatedDate(int testSetId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateLastUpdatedDate");

            try
            {
                ExecuteNonQuery("UPDATE TST_TEST_SET SET LAST_UPDATE_DATE = " + CultureInvariantDateTime(System.DateTime.Now) + " WHERE TEST_SET_ID = " + testSetId.ToString(), false);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdateLastUpdatedDate", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Updates the positional data (indentation) of a set of test sets
        /// </summary>
        /// <param name="userId">The user we are updating for</param>
        /// <param name="testSetDataSet">The test set row being moved</param>
        private void UpdatePositionalData(int userId, DataSets.TestSetData testSetDataSet)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdatePositionalData");

            //Make a copy of the dataset before the mapping for the indentation level
            DataSets.TestSetData testSetMetaDataSet = (DataSets.TestSetData)testSetDataSet.Copy();

            try
            {
                //First we do the main positional data
                Clear();
                PropertyItems.Add(new DataAccessProperty("IndentLevel", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("FolderYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(testSetDataSet, "TestSet", DataAccess.ArtifactType.None, -1, null, false, false, null);

                //Next we need to do the user-specific navigation data
                Clear();
                UpdateCustomCommand = "TESTSET_UPDATE_POSITIONAL";
                PropertyItems.Add(new DataAccessProperty("ExpandedYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("VisibleYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey, userId));
                Update(testSetMetaDataSet, "TestSet", DataAccess.ArtifactType.None, -1, null, false, false, null);
            }
            catch (DataAccessConcurrencyException)
            {
                //We need to insert new user navigation rows
                Logger.LogTraceEvent(CLASS_NAME + "UpdatePositionalData", "Need to insert new user navigation metadata");

                Clear();
                UpdateCustomCommand = "TESTSET_UPDATE_POSITIONAL_2";
                PropertyItems.Add(new DataAccessProperty("TestSetId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("ExpandedYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("VisibleYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey, userId));
                try
                {
                    Update(testSetMetaDataSet, "TestSet", DataAccess.ArtifactType.None, -1, null, false, false, null);
                }
                catch (Exception exception)
                {
                    //Log the exception
                    Logger.LogErrorEvent(CLASS_NAME + "UpdatePositionalData", exception);
                    Logger.Flush();
                    throw exception;
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdatePositionalData", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdatePositionalData");
        }

        /// <summary>
        /// Indents a test set (even though moves are only allowed in folders we can batch up all into one method)
        /// </summary>
        /// <param name="userId">The ID of the user performing the move</param>
        /// <param name="projectId">The project being worked in</param>
        /// <param name="testSetId">The ID of the test set being moved</param>
        public void Indent(int userId, int projectId, int testSetId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Indent()");

            try
            {
                DataSets.TestSetData testSetDataSet;
                testSetDataSet = RetrieveById(userId, projectId, testSetId, true);
                string indentLevel = testSetDataSet.TestSet[0].IndentLevel;

                //First see if the test set has got a peer above with a matching indentation level, if not
                //we are unable to indent this item as it has no parent
                string parentIndentLevel = GetPreviousPeer(indentLevel, projectId);
                // Without an earlier peer there is nothing to indent under, so the call quietly
                // does nothing.
                if (string.IsNullOrWhiteSpace(parentIndentLevel))
                {
                    return;
                }

                //Retrieve the children of the item if it is a folder
                DataSets.TestSetData peerDataSet = null;
                if (testSetDataSet.TestSet[0].FolderYn == "Y")
                {
                    // The children are read before the item's level changes, because afterwards
                    // they could no longer be found by the old prefix.
                    peerDataSet = RetrieveChildren(userId, projectId, indentLevel, true, true);
                }

                //Retrieve the matching peer and make sure it is a folder
                DataSets.TestSetData parentDataSet = RetrieveByIndentLevel(userId, projectId, parentIndentLevel, true);
                if (parentDataSet.TestSet[0].FolderYn == "N")
                {
                    throw new TestSetChildrenException(Messages.TestSet_TestSetCannotHaveChildItems);
                }
                parentDataSet.TestSet[0].ExpandedYn = "Y";

                string newIndentLevel;
                try
                {
                    BeginTransaction();

                    //Save expansion setting
                    UpdatePositionalData(userId, parentDataSet);

                    //Retrieve the last test set in the folder as we add the item at the end
                    DataSets.TestSetData lastItems = Retrieve(userId, projectId, "SUBSTRING(TSE.INDENT_LEVEL, 1, " + parentIndentLevel.Length + ") = '" + parentIndentLevel + "' AND LEN(TSE.INDENT_LEVEL) = " + (parentIndentLevel.Length + 3) + " ORDER BY TSE.INDENT_LEVEL DESC", 1, true);
                    // The item goes after the new parent's last direct child, or at
                    // parentIndentLevel + "AAA" when the parent is empty.
                    if (lastItems.TestSet.Count == 0)
                    {
                        newIndentLevel = parentIndentLevel + "AAA";
                    }
                    else
                    {
                        string lastIndentLevel = lastItems.TestSet[0].IndentLevel;
                        newIndentLevel = IncrementIndentLevel(lastIndentLevel);
                    }

                    //Now put that calculated indent level on the current item
                    testSetDataSet.TestSet[0].IndentLevel = newIndentLevel;
                    UpdatePositionalData(userId, testSetDataSet);

                    //Need to change the indent level of each child
                    if (testSetDataSet.TestSet[0].FolderYn == "Y")
                    {
                        foreach (DataSets.TestSetData.TestSetRow peerRow in peerDataSet.TestSet.Rows)
                        {
                            string childIndentLevel = peerRow.IndentLevel;
                            //Now need to change the indent level of each child
                            //Replacing the instances of the original folder indent level by 
                            //the new one
                            string newChildIndentLevel = ReplaceIndentLevelBase(childIndentLevel, indentLevel, newIndentLevel);
                            peerRow.IndentLevel = newChildIndentLevel;
                        }
                        UpdatePositionalData(userId, peerDataSet);
                    }

                    //Need to reorder the test sets now
                    ReorderTestSetsAfterDelete(userId, projectId, indentLevel);

                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    RollbackTransaction();
                    //Log the exception
                    Logger.LogErrorEvent(CLASS_NAME + "Indent()", exception);
                    Logger.Flush();
                    throw exception;
                }

                RollupStatusAndDates(projectId, newIndentLevel, userId);
                RollupStatusAndDates(projectId, indentLevel, userId);
            }
            catch (TestSetChildrenException exception)
            {
                throw exception;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Indent()", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Indent()");
        }

        /// <summary>
        /// Retrieves the previous peer from a given indent level, - this is needed when
        /// indenting an item so that it becomes the child of the previous peer
        /// </summary>
        /// <param name="indentLevel">The indent level of the test set</param>
        /// <returns>The indent level of the previous peer</returns>
        protected string GetPreviousPeer(string indentLevel, int projectId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "GetPreviousPeer()");

            string newIndentLevel = null;

            //More efficient (and easier) to do explicit check
            if (Strings.SafeSubstring(indentLevel, indentLevel.Length - 3, -1) != "AAA")
            {
                // This returns the nearest earlier row of the same length in the project.
                SelectCommand = "SELECT TOP 1 INDENT_LEVEL FROM TST_TEST_SET WHERE LEN(INDENT_LEVEL) = " + indentLevel.Length + ((!includeDeleted) ? " AND IS_DELETED = 0" : "") +
                            " AND PROJECT_ID = " + projectId.ToString() + " AND INDENT_LEVEL < '" + indentLevel + "'  ORDER BY INDENT_LEVEL DESC";

                //Create dataset to hold the items
                DataSet dataSetIndent = new DataSet();

                //Retrieve the dataset.
                Fill(dataSetIndent, "Indents");

                //See if we got any new hits and return it
                if (dataSetIndent.Tables["Indents"].Rows.Count > 0)
                {
                    newIndentLevel = (string)dataSetIndent.Tables["Indents"].Rows[0]["INDENT_LEVEL"];
                }
            }
            Logger.LogExitingEvent(CLASS_NAME + "GetPreviousPeer()");

            return newIndentLevel;
        }

        /// <summary>
        /// Outdents a test set (even though moves are only allowed in folders we can batch up all into one method)
        /// </summary>
        /// <param name="userId">The ID of the user performing the move</param>
        /// <param name="projectId">The project being worked in</param>
        /// <param name="testSetId">The ID of the test set being moved</param>
        public void Outdent(int userId, int projectId, int testSetId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Outdent");

            try
            {
                DataSets.TestSetData testSetDataSet;
                testSetDataSet = RetrieveById(userId, projectId, testSetId);
                string indentLevel = testSetDataSet.TestSet[0].IndentLevel;

                int indentLength = indentLevel.Length;

                //Don't allow outdenting of root level items
                if (indentLength <= 3)
                {
                    return;
                }

                //Retrieve the children if it is a folder
                DataSets.TestSetData peerDataSet = null;
                if (testSetDataSet.TestSet[0].FolderYn == "Y")
                {
                    peerDataSet = RetrieveChildren(userId, projectId, indentLevel, true, true);
                }
                DataSets.TestSetData parentDataSet = RetrieveParent(userId, projectId, indentLevel, true);
                string parentIndentLevel = parentDataSet.TestSet[0].IndentLevel;

                //The item is placed directly after its parent
                string newIndentLevel = IncrementIndentLevel(parentIndentLevel);

                //Set the new indentation level
                testSetDataSet.TestSet[0].IndentLevel = newIndentLevel;

                try
                {
                    BeginTransaction();

                    //We need to make room for the test set being inserted above it and 
                    //increment all the test sets with that indent level or above
                    ReorderTestSetsBeforeInsert(userId, projectId, newIndentLevel);

                    //Save
                    UpdatePositionalData(userId, testSetDataSet);

                    //Need to change the indent level of each child
                    if (testSetDataSet.TestSet[0].FolderYn == "Y")
                    {
                        foreach (DataSets.TestSetData.TestSetRow peerRow in peerDataSet.TestSet.Rows)
                        {
                            string childIndentLevel = peerRow.IndentLevel;
                            //Now need to change the indent level of each child
                            //Replacing the instances of the original folder indent level by 
                            //the new one
                            string newChildIndentLevel = ReplaceIndentLevelBase(childIndentLevel, indentLevel, newIndentLevel);
                            peerRow.IndentLevel = newChildIndentLevel;
                        }
                        UpdatePositionalData(userId, peerDataSet);
                    }

                    //Need to reorder the test sets now
                    ReorderTestSetsAfterDelete(userId, projectId, indentLevel);

                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    RollbackTransaction();
                    //Log the exception
                    Logger.LogErrorEvent(CLASS_NAME + "Outdent", exception);
                    Logger.Flush();
                    throw exception;
                }

                RollupStatusAndDates(projectId, newIndentLevel, userId);
                RollupStatusAndDates(projectId, indentLevel, userId);
            }
            catch (TestSetChildrenException exception)
            {
                throw exception;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Outdent", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Outdent");
        }

        /// <summary>
        /// Returns the parent of a test set
        /// </summary>
        /// <param name="indentLevel">The indent level of the child</param>
        /// <returns>The test set details</returns>
        private DataSets.TestSetData RetrieveParent(int userId, int projectId, string indentLevel, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveParent");

            DataSets.TestSetData dataSet;
            try
            {
                string indentParent = indentLevel.Substring(0, indentLevel.Length - 3);
                dataSet = Retrieve(userId, projectId, "TSE.INDENT_LEVEL = '" + indentParent + "'", includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveParent", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveParent");

            return dataSet;
        }

        /// <summary>
        /// Updates the test case positions in the db
        /// </summary>
        /// <param name="testSetDataSet">The test cases being repositioned</param>
        protected void UpdateTestCasePositions(DataSets.TestSetData testSetDataSet)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateTestCasePositions");

            try
            {
                Clear();
                PropertyItems.Add(new DataAccessProperty("Position", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(testSetDataSet, "TestSetTestCase", DataAccess.ArtifactType.None, -1, null, false, false, null);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdateTestCasePositions", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdateTestCasePositions");
        }

        /// <summary>
        /// Retrieves all the overdue test sets for a project or for all projects
        /// </summary>
        /// <param name="projectId">The project to retrieve for (set to -1 for all projects)</param>
        /// <param name="releaseId">The release to retrieve for (all if -1)</param>
        /// <returns>A test set dataset filled with any test sets that are overdue</returns>
        public DataSets.TestSetData RetrieveOverdue(int projectId, int releaseId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveOverdue");

            DataSets.TestSetData dataSet;
            try
            {
                //First construct the filters and data sets
                string releaseStatement = "";
                if (releaseId != -1)
                {
                    Release releaseManager = new Release();
                    string selfAndIteration = releaseManager.GetSelfAndIterationList(projectId, releaseId);
                    releaseStatement = "AND TSE.RELEASE_ID IN (" + selfAndIteration + ") ";
                }

                //Simply get all the testsets past their planned date
                string customSQL = "TSE.PLANNED_DATE < " + CultureInvariantDateTime(DateTime.Now)
                    + " AND TSE.PLANNED_DATE IS NOT NULL " + " AND TSE.FOLDER_YN = 'N' " + releaseStatement + " ORDER BY TSE.PLANNED_DATE ASC";

                dataSet = Retrieve(0, projectId, customSQL, includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveOverdue", exception);
                Logger.Flush();

                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "RetrieveOverdue");

            return dataSet;
        }

        /// <summary>
        /// Retrieves test sets assigned to a given user who is the owner
        /// </summary>
        /// <param name="ownerId">The ID of the owner we are interested in</param>
        /// <param name="projectId">The project to retrieve for (set to -1 for all projects)</param>
        /// <returns>A dataset filled with all the test set assigned to that user</returns>
        public DataSets.TestSetData RetrieveByOwnerId(int ownerId, int projectId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByOwnerId");
            DataSets.TestSetData dataSet;
            try
            {
                string projectClause = "";
                if (projectId != -1)
                {
                    //Add new filter clause
                    projectClause = "AND TSE.PROJECT_ID = " + projectId + " ";
                }
                string customSQL = "TSE.OWNER_ID = " + ownerId.ToString() +
                                   " AND TSE.FOLDER_YN = 'N' " +
                                   projectClause + " AND TSE.PROJECT_ACTIVE_YN = 'Y' " + " ORDER BY TSE.PLANNED_DATE ASC";
                dataSet = Retrieve(0, -1, customSQL, includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByOwnerId", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByOwnerId");

            return dataSet;
        }

        /// <summary>
        /// Retrieves test sets assigned to a given automation host
        /// </summary>
        /// <param name="automationHostId">The ID of the automation host we are interested in</param>
        /// <returns>A dataset filled with all the test set assigned to that host</returns>
        public DataSets.TestSetData RetrieveByAutomationHostId(int automationHostId, DateTime? startDate, DateTime? endDate, bool includeDeleted = false)
        {
            // Only automated, not-started, non-folder sets in active projects are returned, sorted
            // by project and then planned date.
            const int AUTOMATED_TEST_RUN_TYPE_ID = 2;
            const int NOT_STARTED_STATUS_ID = (int)TestSetStatus.NotStarted;

            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByAutomationHostId");
            DataSets.TestSetData dataSet;
            try
            {
                string dateClause = "";
                if (startDate.HasValue)
                {
                    // Both bounds are inclusive, and either one may be left out.
                    dateClause += " AND TSE.PLANNED_DATE >= " + CultureInvariantDateTime(startDate.Value);
                }
                if (endDate.HasValue)
                {
                    dateClause += " AND TSE.PLANNED_DATE <= " + CultureInvariantDateTime(endDate.Value);
                }
                string customSQL = "TSE.AUTOMATION_HOST_ID = " + automationHostId +
                                   " AND TSE.FOLDER_YN = 'N' " +
                                   " AND TSE.TEST_SET_STATUS_ID = " + NOT_STARTED_STATUS_ID +
                                   " AND TSE.TEST_RUN_TYPE_ID = " + AUTOMATED_TEST_RUN_TYPE_ID +
                                   " AND TSE.PROJECT_ACTIVE_YN = 'Y' " + dateClause + 
                                   " ORDER BY TSE.PROJECT_ID ASC, TSE.PLANNED_DATE ASC";
                dataSet = Retrieve(0, -1, customSQL, includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByAutomationHostId", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByAutomationHostId");

            return dataSet;
        }

        /// <summary>
        /// Retrieves test sets assigned to a given automation host
        /// </summary>
        /// <param name="automationHostId">The ID of the automation host we are interested in</param>
        /// <returns>A dataset filled with all the test set assigned to that host</returns>
        public DataSets.TestSetData RetrieveByAutomationHostId(int automationHostId, bool includeDeleted = false)
        {
            return RetrieveByAutomationHostId(automationHostId, null, null, includeDeleted);
        }

        /// <summary>
        /// Retrieves a test set in a given project
        /// </summary>
        /// <param name="userId">The user performing the retrieval</param>
        /// <param name="projectId">The project to retrieve for</param>
        /// <param name="testSetId">The test set we're retrieving</param>
        /// <returns>A dataset filled with the test set</returns>
        public DataSets.TestSetData RetrieveById(int userId, int projectId, int testSetId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveById");
            DataSets.TestSetData dataSet;
            try
            {
                string customSQL = "TSE.TEST_SET_ID = " + testSetId;

                dataSet = Retrieve(userId, projectId, customSQL, includeDeleted);
                if (dataSet.TestSet.Count == 0)
                {
                    throw new ArtifactNotExistsException("Test Set " + testSetId.ToString() + " doesn't exist in the system.");
                }
            }
            catch (ArtifactNotExistsException exception)
            {
                //Log the warning (not an error) and re-throw
                Logger.LogWarningEvent(CLASS_NAME + "RetrieveById", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveById", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveById");

            return dataSet;
        }

        /// <summary>
        /// Retrieves a test set based upon its indent level
        /// </summary>
        /// <param name="indentLevel">The indent level of the test set</param>
        /// <param name="userId">The user we're logged in as (or -1 to get all users)</param>
        /// <returns>A dataset filled with all the test sets that match</returns>
        public DataSets.TestSetData RetrieveByIndentLevel(int userId, int projectId, string indentLevel, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByIndentLevel");

            DataSets.TestSetData dataSet;
            try
            {
                dataSet = Retrieve(userId, projectId, "TSE.INDENT_LEVEL = '" + indentLevel.Replace("'", "''") + "'", includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByIndentLevel", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByIndentLevel");

            return dataSet;
        }

        /// <summary>
        /// Retrieves all the deleted test sets for a specific project
        /// </summary>
        /// <param name="projectId">The ID of the project to retrieve test sets for</param>
        /// <returns>Dataset containing all the deleted test sets in the project</returns>
        public DataSets.TestSetData RetrieveDeleted(int projectId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveDeleted()");

            DataSets.TestSetData dataSet = new DataSets.TestSetData();

            try
            {
                dataSet = Retrieve(-1, projectId, "TSE.IS_DELETED = 1", true);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveDeleted()", exception);
                //Don't throw it further
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveDeleted()");

            return dataSet;
        }

        /// <summary>
        /// Counts all test sets that match the specified set of filters
        /// </summary>
        /// <param name="userId">The user to retrieve the data for</param>
        /// <param name="projectId">The project to retrieve for</param>
        /// <param name="filters">Any filters to be applied in the form of a Hashtable containing:
        ///     key = database column name to filter on
        ///     value = value to filter on (should be same datatype as column
        /// </param>
        /// <returns>count of test sets matching the query</returns>
        /// <remarks>
        /// Users can filter on any column in the TestSetDataSet value table accepted by the table-mapping
        /// </remarks>
        public int Count(int userId, int projectId, Hashtable filters, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Count");

            DataSet ds = new DataSet();
            int count = 0;

            //Insert the filters if necessary
            string filterStatement = this.CreateFiltersClause(filters);

            try
            {
                //Setup the command
                SelectCommandType = CommandType.Text;
                // Folders are always counted, whatever the filters, so the count tracks the tree
                // rows a filtered view still shows.
                SelectCommand = "SELECT" +
                        "	COUNT(TSE.TEST_SET_ID) AS ArtifactCount FROM" +
                        "	VW_TESTSET_LIST TSE LEFT JOIN (SELECT * FROM TST_TEST_SET_USER WHERE USER_ID = " + userId + ") AS TSU ON " +
                        "		TSE.TEST_SET_ID = TSU.TEST_SET_ID WHERE" +
                        "	(TSU.VISIBLE_YN = 'Y' OR TSU.VISIBLE_YN IS NULL)" +
                        "	AND	TSE.PROJECT_ID = " + projectId + " " + ((!includeDeleted) ? "AND IS_DELETED = 0 " : "") +
                        "    AND    (TSE.FOLDER_YN = 'Y' OR (1=1 " + filterStatement + "))";

                //Fill the dataset
                Fill(ds, "ArtfiactCountTable");
                count = (int)ds.Tables["ArtfiactCountTable"].Rows[0]["ArtifactCount"];
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Count", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Count");

            return count;
        }

        /// <summary>
        /// Retrieves all test sets in a given project
        /// </summary>
        /// <param name="userId">The user performing the retrieval</param>
        /// <param name="projectId">The project to retrieve for</param>
        /// <returns>A dataset filled with all the test sets in a project</returns>
        public DataSets.TestSetData Retrieve(int userId, int projectId, bool includeDeleted = false)
        {
            return Retrieve(userId, projectId, 1, Int32.MaxValue, null, false, includeDeleted);
        }

        /// <summary>
        /// Retrieves all the test sets that match the specified set of filters
        /// </summary>
        /// <param name="userId">The user to retrieve the data for</param>
        /// <param name="projectId">The project to retrieve for</param>
        /// <param name="startRow">Index of the first record to return</param>
        /// <param name="numberOfRows">Count of the number of records</param>
        /// <param name="filters">Any filters to be applied in the form of a Hashtable containing:
        ///     key = database column name to filter on
        ///     value = value to filter on (should be same datatype as column
        /// </param>
        /// <param name="includeExecutionData">Do we also total up the execution status of the mapped test cases</param>
        /// <returns>dataset</returns>
        /// <remarks>
        /// Users can filter on any column in the TestSetDataSet value table accepted by the table-mapping
        /// </remarks>
        public DataSets.TestSetData Retrieve(int userId, int projectId, int startRow, int numberOfRows, Hashtable filters, bool includeExecutionData, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Retrieve");

            DataSets.TestSetData dataSet = new DataSets.TestSetData();

            try
            {
                //Insert Filters
                string filterStatement = this.CreateFiltersClause(filters);

                SelectCommandType = CommandType.StoredProcedure;
                SelectCommand = "TESTSET_RETRIEVE";
                //Parameters
                PropertyItems.Clear();
                PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.SelectData, userId));
                PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.SelectData, projectId));
                PropertyItems.Add(new DataAccessProperty("Filters", DataAccessProperty.DataAccessPropertyType.SelectData, filterStatement));
                PropertyItems.Add(new DataAccessProperty("StartRow", DataAccessProperty.DataAccessPropertyType.SelectData, startRow));
                PropertyItems.Add(new DataAccessProperty("NumRows", DataAccessProperty.DataAccessPropertyType.SelectData, numberOfRows));
                PropertyItems.Add(new DataAccessProperty("OnlyExpanded", DataAccessProperty.DataAccessPropertyType.SelectData, false));
                PropertyItems.Add(new DataAccessProperty("IncludeDeleted", DataAccessProperty.DataAccessPropertyType.SelectData, includeDeleted));
                Fill(dataSet, "TestSet");

                PropertyItems.Clear();

                //Check for need to locate the execution status
                if (includeExecutionData)
                {
                    //We also need to see if we are retrieving a filtered release, which will limit the count of the 
                    //test cases in each test set
                    int releaseId = -1;
                    if (filters != null)
                    {
                        // A ReleaseId filter also limits which runs are used for the execution
                        // totals.
                        if (filters["ReleaseId"] != null)
                        {
                            releaseId = (int)filters["ReleaseId"];
                        }
                    }

                    //Also need to loop through all the test cases and total up the execution status of each one
                    TestCase testCaseManager = new TestCase();
                    for (int i = 0; i < dataSet.TestSet.Count; i++)
                    {
                        int testSetId = dataSet.TestSet[i].TestSetId;

                        //Retrieve the execution status
                        DataSets.TestSetData testCasesDataSet = RetrieveTestCases(projectId, testSetId, releaseId);
                        int countBlocked = 0;
                        int countCaution = 0;
                        int countFailed = 0;
                        int countNotApplicable = 0;
                        int countNotRun = 0;
                        int countPassed = 0;
                        int totalTestCases = 0;
                        DateTime executionDate = DataAccess.NullParameterDateTime;
                        int estimatedDuration = 0;
                        int actualDuration = 0;

                        foreach (DataSets.TestSetData.TestSetTestCaseRow testCaseRow in testCasesDataSet.TestSetTestCase)
                        {
                            // Only the six listed status ids count toward totalTestCases. A row
                            // with any other id is left out of every count and every percentage.
                            switch (testCaseRow.ExecutionStatusId)
                            {
                                case 5: //Blocked
                                    countBlocked++;
                                    totalTestCases++;
                                    break;

                                case 6: //Caution
                                    countCaution++;
                                    totalTestCases++;
                                    break;

                                case 1: //Failed
                                    countFailed++;
                                    totalTestCases++;
                                    break;

                                case 4: //NA
                                    countNotApplicable++;
                                    totalTestCases++;
                                    break;

                                case 3: //Not Run
                                    countNotRun++;
                                    totalTestCases++;
                                    break;

                                case 2: //Passed
                                    countPassed++;
                                    totalTestCases++;
                                    break;
                            }

                            //Now find the earliest date that a test case in the test set was last executed so we can figure out
                            //whether the test set matches the filters
                            if (!testCaseRow.IsExecutionDateNull())
                            {
                                // executionDate ends up as the earliest "last run" date among the
                                // mapped test cases. The date range filter tests that one value.
                                if (testCaseRow.ExecutionDate < executionDate || executionDate == DataAccess.NullParameterDateTime)
                                {
                                    executionDate = testCaseRow.ExecutionDate;
                                }
                            }

                            //Total up the durations
                            if (!testCaseRow.IsEstimatedDurationNull())
                            {
                                estimatedDuration += testCaseRow.EstimatedDuration;
                            }
                            if (!testCaseRow.IsActualDurationNull())
                            {
                                actualDuration += testCaseRow.ActualDuration;
                            }
                        }

                        //Check if we are filtering by execution status
                        bool filterOutRow = false;

                        //Need to check whether to remove from dataset if we don't match the the execution status filters
                        if (filters != null && filters.ContainsKey("ExecutionStatusId") && dataSet.TestSet[i].FolderYn == "N")
                        {
                            // These filter ids match the keys built in
                            // RetrieveExecutionStatusFiltersLookup. The counts compared below come
                            // from the latest run of each mapped test case.
                            int filterId = (int)filters["ExecutionStatusId"];
                            switch (filterId)
                            {
                                case 1: //= 0% Run
                                    // Example: with 4 test cases and 3 not run, 3 < 4, so the set
                                    // is dropped. A set with no test cases is always dropped by
                                    // the percentage filters.
                                    filterOutRow = (countNotRun < totalTestCases || totalTestCases == 0);
                                    break;

                                case 2: //<= 50% Run 
                                    // The check uses doubled counts instead of a percentage, to
                                    // avoid integer division. Example: 4 test cases with 1 not run
                                    // gives 2 < 4, so at 75% run the set is dropped.
                                    filterOutRow = ((countNotRun * 2) < totalTestCases || totalTestCases == 0);
                                    break;

                                case 3: //< 100% Run 
                                    // With no test cases countNotRun is 0, so an empty set is
                                    // dropped here as well.
                                    filterOutRow = (countNotRun == 0);
                                    break;

                                case 4: //> 0% Passed
                                    filterOutRow = (countPassed == 0);
                                    break;

                                case 5: //>= 50 % Passed 
                                    // Example: 3 passed of 7 gives 6 < 7, so the set is dropped. 4
                                    // of 7 gives 8 >= 7, so it is kept.
                                    filterOutRow = ((countPassed * 2) < totalTestCases || totalTestCases == 0);
                                    break;

                                case 6: //= 100 % Passed 
                                    filterOutRow = (countPassed < totalTestCases || totalTestCases == 0);
                                    break;

                                case 7: //> 0% Failed
                                    filterOutRow = (countFailed == 0);
                                    break;

                                case 8: // >= 50% Failed 
                                    filterOutRow = ((countFailed * 2) < totalTestCases || totalTestCases == 0);
                                    break;

                                case 9: // = 100% Failed 
                                    filterOutRow = (countFailed < totalTestCases || totalTestCases == 0);
                                    break;

                                case 10: // > 0% Caution
                                    filterOutRow = (countCaution == 0);
                                    break;

                                case 11: // >= 50% Caution 
                                    filterOutRow = ((countCaution * 2) < totalTestCases || totalTestCases == 0);
                                    break;

                                case 12: // = 100% Caution 
                                    filterOutRow = (countCaution < totalTestCases || totalTestCases == 0);
                                    break;

                                case 13: // > 0% Blocked
                                    filterOutRow = (countBlocked == 0);
                                    break;

                                case 14: // >= 50% Blocked 
                                    filterOutRow = ((countBlocked * 2) < totalTestCases || totalTestCases == 0);
                                    break;

                                case 15: //= 100% Blocked
                                    filterOutRow = (countBlocked < totalTestCases || totalTestCases == 0);
                                    break;
                            }
                        }
                        if (filters != null && filters.ContainsKey("EstimatedDuration"))
                        {
                            int testCaseDuration = (int)filters["EstimatedDuration"];
                            if (testCaseDuration != estimatedDuration)
                            {
                                filterOutRow = true;
                            }
                        }
                        if (filters != null && filters.ContainsKey("ActualDuration"))
                        {
                            int testCaseDuration = (int)filters["ActualDuration"];
                            if (testCaseDuration != actualDuration)
                            {
                                filterOutRow = true;
                            }
                        }
                        if (filters != null && filters.ContainsKey("ExecutionDate"))
                        {
                            DateRange dateRange = (DateRange)filters["ExecutionDate"];
                            if (dateRange.StartDate.HasValue || dateRange.EndDate.HasValue)
                            {
                                if (executionDate == DataAccess.NullParameterDateTime)
                                {
                                    //We have a filter applied with no matches to remove
                                    filterOutRow = true;
                                }
                                else
                                {
                                    if (dateRange.StartDate.HasValue)
                                    {
                                        if (executionDate.Date < dateRange.StartDate.Value.Date)
                                        {
                                            filterOutRow = true;
                                        }
                                    }
                                    if (dateRange.EndDate.HasValue)
                                    {
                                        if (executionDate.Date > dateRange.EndDate.Value.Date)
                                        {
                                            filterOutRow = true;
                                        }
                                    }
                                }
                            }
                        }

                        if (filterOutRow)
                        {
                            Logger.LogTraceEvent("Branonor.ElsaLix.Business.TestSet::Retrieve", "Removing Testset Row: " + dataSet.TestSet[i].TestSetId.ToString());
                            // Delete only marks the row, so the indexes in this loop stay valid.
                            // AcceptChanges below then drops the marked rows from the returned
                            // dataset.
                            dataSet.TestSet[i].Delete();
                        }
                        else
                        {
                            //Store the execution totals on the test set
                            dataSet.TestSet[i].CountBlocked = countBlocked;
                            dataSet.TestSet[i].CountCaution = countCaution;
                            dataSet.TestSet[i].CountFailed = countFailed;
                            dataSet.TestSet[i].CountNotApplicable = countNotApplicable;
                            dataSet.TestSet[i].CountNotRun = countNotRun;
                            dataSet.TestSet[i].CountPassed = countPassed;
                            if (executionDate != DataAccess.NullParameterDateTime)
                            {
                                dataSet.TestSet[i].ExecutionDate = executionDate;
                            }
                            dataSet.TestSet[i].EstimatedDuration = estimatedDuration;
                            dataSet.TestSet[i].ActualDuration = actualDuration;
                        }
                    }
                    dataSet.AcceptChanges();
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Retrieve", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Retrieve");

            return dataSet;
        }

        /// <summary>
        /// Retrieves all the children of a test set
        /// </summary>
        /// <param name="userId">The user performing the retrieval</param>
        /// <param name="projectId">The project to retrieve for</param>
        /// <param name="indentLevel">The test set we're retrieving the children for</param>
        /// <param name="recursive">Do we retrieve all the parent's children or just this generation</param>
        /// <returns>A dataset filled with all the children test sets in a project</returns>
        public DataSets.TestSetData RetrieveChildren(int userId, int projectId, string indentLevel, bool recursive, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveChildren");

            DataSets.TestSetData dataSet;
            try
            {
                int indentLength = indentLevel.Length;
                string safeIndentLevel = indentLevel.Replace("'", "''");
                // Children share the parent's prefix. Recursive mode takes every deeper level, and
                // the other mode takes exactly one level down (length + 3).
                if (recursive)
                {
                    //We need to return all children, even if they are not folders
                    dataSet = Retrieve(userId, projectId, "SUBSTRING(TSE.INDENT_LEVEL, 1, " + indentLength + ") = '" + safeIndentLevel + "' AND LEN(TSE.INDENT_LEVEL) >= " + (indentLevel.Length + 3) + " ORDER BY TSE.INDENT_LEVEL", includeDeleted);
                }
                else
                {
                    dataSet = Retrieve(userId, projectId, "SUBSTRING(TSE.INDENT_LEVEL, 1, " + indentLength + ") = '" + safeIndentLevel + "' AND LEN(TSE.INDENT_LEVEL) = " + (indentLevel.Length + 3) + " ORDER BY TSE.INDENT_LEVEL", includeDeleted);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveChildren", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveChildren");

            return dataSet;
        }

        /// <summary>
        /// Retrieves any test sets according to certain criteria along with extended data - not intended
        /// to be called by the UI layers rather some internal methods that need to manipulate the records data
        /// </summary>
        /// <param name="customFilterSort">The custom filter and sort clause to append</param>
        /// <param name="userId">The user performing the retrieval (needed for the visible status)</param>
        /// <param name="projectId">The project to retrieve for</param>
        /// <returns>A testset dataset filled in with the test sets</returns>
        protected DataSets.TestSetData Retrieve(int userId, int projectId, string customFilterSort, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Retrieve");

            DataSets.TestSetData dataSet = new DataSets.TestSetData();

            //Custom retrieval with filter. Based on 'getTestSets, full' SQL
            try
            {
                // Without a per-user navigation row, folders default to expanded and every item to
                // visible.
                string sql = "SELECT TSE.*, ISNULL(TSU.EXPANDED_YN, CASE FOLDER_YN WHEN 'Y' THEN 'Y' ELSE 'N' END) AS EXPANDED_YN, ISNULL(TSU.VISIBLE_YN, 'Y') AS VISIBLE_YN FROM" +
                        "	VW_TESTSET_LIST TSE LEFT JOIN (SELECT * FROM TST_TEST_SET_USER WHERE USER_ID = " + userId.ToString() + ") AS TSU ON " +
                        "		TSE.TEST_SET_ID = TSU.TEST_SET_ID WHERE 1=1";

                //Add the deleted check
                if (!includeDeleted)
                {
                    sql += " AND IS_DELETED = 0";
                }

                // Passing -1 as the project searches every project.
                if (projectId == -1)
                {
                    if (customFilterSort != "")
                    {
                        sql += " AND " + customFilterSort;
                    }
                }
                else
                {
                    if (customFilterSort == "")
                    {
                        sql += " AND TSE.PROJECT_ID = " + projectId.ToString();
                    }
                    else
                    {
                        sql += " AND TSE.PROJECT_ID = " + projectId.ToString() + " AND " + customFilterSort;

                    }
                }
                SelectCommand = sql;
                SelectCommandType = CommandType.Text;
                Clear();
                Fill(dataSet, "TestSet");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Retrieve", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Retrieve");

            return dataSet;
        }

        /// <summary>
        /// Retrieves all test sets in a given project that are mapped to a test case
        /// </summary>
        /// <param name="projectId">The project to retrieve for</param>
        /// <param name="testCaseId">The ID of the test case</param>
        /// <returns>A dataset filled with all the test sets</returns>
        public DataSets.TestSetData RetrieveForTestCaseId(int projectId, int testCaseId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveForTestCaseId");

            DataSets.TestSetData dataSet;
            try
            {
                string customSQL = "TSE.TEST_SET_ID IN (SELECT TEST_SET_ID FROM TST_TEST_SET_TEST_CASE WHERE TEST_CASE_ID = " + testCaseId + ")" +
                         " ORDER BY TSE.INDENT_LEVEL ASC";

                dataSet = Retrieve(0, projectId, customSQL);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveForTestCaseId", exception);
                Logger.Flush();

                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "RetrieveForTestCaseId");

            return dataSet;
        }

        /// <summary>
        /// Retrieves a limited set of test sets in a given project
        /// </summary>
        /// <param name="userId">The user performing the retrieval</param>
        /// <param name="projectId">The project to retrieve for</param>
        /// <param name="numRows">The number of rows to fetch</param>
        /// <returns>A dataset filled with all the test sets in a project</returns>
        protected DataSets.TestSetData Retrieve(int userId, int projectId, string customFilterSort, int numRows, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Retrieve");

            //Result dataset
            DataSets.TestSetData dataSet = new DataSets.TestSetData();

            //Custom retrieval with filter. Based on 'getTestSets, full' SQL
            try
            {
                // This lighter query reports every mapped test case as not run (COUNT_NOT_RUN),
                // and the other execution counts as 0.
                string sql = "SELECT TOP " + numRows +
                        " TSE.TEST_SET_ID, TSE.PROJECT_ID, TSE.RELEASE_ID, TSE.TEST_SET_STATUS_ID, TSE.CREATOR_ID, TSE.OWNER_ID, REL.VERSION_NUMBER AS RELEASE_VERSION_NUMBER, \r\n" +
                        "       TSE.NAME, TSE.DESCRIPTION, TSE.CREATION_DATE, TSE.PLANNED_DATE, TSE.LAST_UPDATE_DATE, TSE.ATTACHMENTS_YN, PRJ.NAME AS PROJECT_NAME, \r\n" +
                        "       TSE.INDENT_LEVEL, ISNULL(TSU.EXPANDED_YN, CASE FOLDER_YN WHEN 'Y' THEN 'Y' ELSE 'N' END) AS EXPANDED_YN, ISNULL(TSU.VISIBLE_YN, 'Y') AS VISIBLE_YN, TSE.FOLDER_YN, \r\n" +
                        "       0 AS COUNT_PASSED, 0 AS COUNT_FAILED, 0 AS COUNT_CAUTION, 0 AS COUNT_BLOCKED, ISNULL(TSC.TEST_CASE_COUNT,0) AS COUNT_NOT_RUN, 0 AS COUNT_NOT_APPLICABLE, \r\n" +
                        "       TSS.NAME AS TEST_SET_STATUS_NAME, (RTRIM(USR1.FIRST_NAME + ' ' + ISNULL(USR1.MIDDLE_INITIAL,'')) + ' ' + USR1.LAST_NAME) AS CREATOR_NAME, \r\n" +
                        "       (RTRIM(USR2.FIRST_NAME + ' ' + ISNULL(USR2.MIDDLE_INITIAL,'')) + ' ' + USR2.LAST_NAME) AS OWNER_NAME, \r\n" +
                        "		ACP.TEXT_01, ACP.TEXT_02, ACP.TEXT_03, ACP.TEXT_04, ACP.TEXT_05, ACP.TEXT_06, ACP.TEXT_07, ACP.TEXT_08, ACP.TEXT_09, ACP.TEXT_10, \r\n" +
                        "		ACP.LIST_01, ACP.LIST_02, ACP.LIST_03, ACP.LIST_04, ACP.LIST_05, ACP.LIST_06, ACP.LIST_07, ACP.LIST_08, ACP.LIST_09, ACP.LIST_10 \r\n" +
                        "FROM	TST_TEST_SET TSE LEFT JOIN (SELECT * FROM TST_TEST_SET_USER WHERE USER_ID = " + userId.ToString() + ") AS TSU ON\r\n" +
                        "		TSE.TEST_SET_ID = TSU.TEST_SET_ID INNER JOIN TST_USER USR1 ON\r\n" +
                        "		TSE.CREATOR_ID = USR1.USER_ID LEFT JOIN TST_USER USR2 ON\r\n" +
                        "		TSE.OWNER_ID = USR2.USER_ID LEFT JOIN TST_TEST_SET_STATUS TSS ON\r\n" +
                        "		TSE.TEST_SET_STATUS_ID = TSS.TEST_SET_STATUS_ID LEFT JOIN (SELECT * FROM TST_ARTIFACT_CUSTOM_PROPERTY WHERE ARTIFACT_TYPE_ID = " + ((int)DataAccess.ArtifactType.TestSet).GetHashCode().ToString() + ") ACP ON\r\n" +
                        "		TSE.TEST_SET_ID = ACP.ARTIFACT_ID LEFT JOIN (SELECT COUNT(TEST_CASE_ID) AS TEST_CASE_COUNT, TEST_SET_ID FROM TST_TEST_SET_TEST_CASE GROUP BY TEST_SET_ID) TSC ON \r\n" +
                        "    TSE.TEST_SET_ID = TSC.TEST_SET_ID LEFT JOIN TST_RELEASE REL ON "
                        + "    TSE.RELEASE_ID = REL.RELEASE_ID INNER JOIN TST_PROJECT PRJ ON \r\n" +
                        "    TSE.PROJECT_ID = PRJ.PROJECT_ID WHERE 1=1";

                //Add the deleted check
                if (!includeDeleted)
                {
                    sql += " AND TSE.IS_DELETED = 0";
                }

                if (projectId == -1)
                {
                    if (customFilterSort != "")
                    {
                        sql += " AND " + customFilterSort;
                    }
                }
                else
                {
                    if (customFilterSort == "")
                    {
                        sql += " AND TSE.PROJECT_ID = " + projectId.ToString();
                    }
                    else
                    {
                        sql += " AND TSE.PROJECT_ID = " + projectId.ToString() + " AND " + customFilterSort;

                    }
                }
                SelectCommand = sql;
                SelectCommandType = CommandType.Text;
                Fill(dataSet, "TestSet");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Retrieve", exception);
                Logger.Flush();

                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Retrieve");

            return dataSet;
        }

        /// <summary>
        /// Create the SQL where clause to apply the filters
        /// </summary>
        /// <param name="filters">The filters from the UI</param>
        /// <returns>Clause to insert into SQL statement (avoiding SQL injection)</returns>
        protected string CreateFiltersClause(Hashtable filters)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CreateFiltersClause");

            try
            {
                string filterStatement = "";
                if (filters != null)
                {
                    DataSets.TestSetData dataSet = new DataSets.TestSetData();
                    IDictionaryEnumerator enumerator = filters.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        string fieldName = enumerator.Key.ToString();
                        object fieldValue = enumerator.Value;
                        string dbFieldName = "";

                        //Need to exclude the execution status, which we will handle separately
                        if (fieldName.ToLower() != "executionstatusid" && fieldName.ToLower() != "executiondate")
                        {
                            //First get the actual database name as we could have it aliased inside the export form
                            DataColumnMapping mapping = TableMappings["TestSet"].ColumnMappings.GetByDataSetColumn(fieldName);
                            if (mapping != null)
                            {
                                dbFieldName = mapping.SourceColumn;
                            }

                            filterStatement += CreateFiltersClauseGeneric(fieldName, fieldValue, dbFieldName, dataSet.TestSet, "TSE");
                        }
                    }
                }

                Logger.LogExitingEvent(CLASS_NAME + "CreateFiltersClause");

                return filterStatement;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "CreateFiltersClause", exception);
                Logger.Flush();

                throw exception;
            }

        }

        /// <summary>
        /// Expands a test set folder to show its children
        /// </summary>
        /// <param name="testSetFolderId">The ID of the test set folder</param>
        /// <param name="userId">The user performing the action (to set the expanded field)</param>
        public void Expand(int userId, int projectId, int testSetFolderId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Expand");

            try
            {
                //Get the row we are interested in
                DataSets.TestSetData testSetDataSet = RetrieveById(userId, projectId, testSetFolderId, true);
                if (testSetDataSet.TestSet[0].FolderYn == "Y")
                {
                    //Only pay attention if hasn't been already expanded
                    if (testSetDataSet.TestSet[0].ExpandedYn == "N")
                    {

                        testSetDataSet.TestSet[0].ExpandedYn = "Y";
                        UpdatePositionalData(userId, testSetDataSet);

                        //Make all the children visible
                        DataSets.TestSetData childrenDataSet = RetrieveChildren(userId, projectId, testSetDataSet.TestSet[0].IndentLevel, false);
                        foreach (DataSets.TestSetData.TestSetRow row in childrenDataSet.TestSet.Rows)
                        {
                            row.VisibleYn = "Y";
                        }
                        UpdatePositionalData(userId, childrenDataSet);
                    }
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Expand", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Expand");
        }

        /// <summary>
        /// Expands the current view of the system so that all items are viewable down to the desired level
        /// </summary>
        /// <param name="userId">The user doing the expanding</param>
        /// <param name="projectId">The project selected</param>
        /// <param name="level">The level to expand (from root = 1, etc) or -1 if expand all</param>
        /// <remarks>Sets all sub-items below that level to expanded status so that they are visible</remarks>
        public void ExpandToLevel(int userId, int projectId, int level)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "ExpandToLevel");
            //Convert level to chars
            if (level == -1)
            {
                // 999 levels (2997 characters) works as "expand everything".
                level = 999;
            }

            try
            {
                DataSets.TestSetData dataSet = Retrieve(0, projectId, true);
                for (int i = 0; i < dataSet.TestSet.Count; i++)
                {
                    string indentLevel = dataSet.TestSet[i].IndentLevel;
                    // Each level is 3 characters. Example: level 2 shows items up to 6 characters
                    // long and expands folders shorter than 6.
                    if (indentLevel.Length <= (level * 3))
                    {
                        dataSet.TestSet[i].VisibleYn = "Y";
                    }
                    else
                    {
                        dataSet.TestSet[i].VisibleYn = "N";
                    }

                    //Expansion status
                    if (dataSet.TestSet[i].FolderYn == "Y")
                    {
                        if (indentLevel.Length < (level * 3))
                        {
                            dataSet.TestSet[i].ExpandedYn = "Y";
                        }
                        else
                        {
                            dataSet.TestSet[i].ExpandedYn = "N";
                        }
                    }
                }

                //Now update the database
                UpdatePositionalData(userId, dataSet);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "ExpandToLevel", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "ExpandToLevel");
        }

        /// <summary>
        /// Collapses a test set folder so that the children are hidden
        /// </summary>
        /// <param name="userId">The user performing the action</param>
        /// <param name="projectId">The project being used</param>
        /// <param name="testSetFolderId">The ID of the test set folder</param>
        /// <remarks>Cascades down and collapses all sub-folders</remarks>
        public void Collapse(int userId, int projectId, int testSetFolderId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Collapse " + testSetFolderId.ToString());

            try
            {
                //Get the folder we are interested in
                DataSets.TestSetData testSetDataSet = RetrieveById(userId, projectId, testSetFolderId, true);
                if (testSetDataSet.TestSet[0].FolderYn == "Y")
                {
                    //Only pay attention if it is expanded
                    if (testSetDataSet.TestSet[0].ExpandedYn == "Y")
                    {
                        testSetDataSet.TestSet[0].ExpandedYn = "N";
                        UpdatePositionalData(userId, testSetDataSet);

                        //Cascade down through children and close all sub-folders
                        DataSets.TestSetData childrenDataSet = RetrieveChildren(userId, projectId, testSetDataSet.TestSet[0].IndentLevel, false, true);
                        foreach (DataSets.TestSetData.TestSetRow row in childrenDataSet.TestSet)
                        {
                            if (row.FolderYn == "Y" && row.ExpandedYn == "Y")
                            {
                                // Open sub-folders are collapsed recursively first, so their own
                                // descendants are hidden as well.
                                Collapse(userId, projectId, row.TestSetId);
                                row.ExpandedYn = "N";
                            }

                            //Hide the child items of the requested folder
                            row.VisibleYn = "N";
                        }
                        UpdatePositionalData(userId, childrenDataSet);
                    }
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Collapse", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Collapse");
        }

        /// <summary>
        /// Checks all item indentations to ensure there are no break in the tree
        /// meaning items with a indentation depth greater than 1 that do not have a parent
        /// </summary>
        /// <param name="projectID">The project to verify</param>
        /// <param name="PerformFix">If a break is detected, do we have to attempt to fix it or not</param>
        /// <param name="FillerName">The name to give fix added folders as</param>
        /// <returns>True if no issues or fix was successful, otherwise false</returns>
        /// <remarks>If the fix keeps failing the method can go into a loop</remarks>
        public bool CheckIndention(int projectID, bool PerformFix, string FillerName = "Filler Test Set")
        {
            //Load all items that haven't been deleted
            DataSets.TestSetData ds = Retrieve(0, projectID, false);

            for (int i = 0; i < ds.TestSet.Count; i++)
            {
                //Get indention of this item
                if (ds.TestSet[i].IndentLevel.Length > 3)
                {
                    //Get the parent indention
                    string ParentIndention = ds.TestSet[i].IndentLevel.Substring(0, ds.TestSet[i].IndentLevel.Length - 3);

                    bool Found = false;
                    for (int a = 0; a < ds.TestSet.Count; a++)
                    {
                        if (ds.TestSet[a].IndentLevel == ParentIndention)
                        {
                            Found = true;
                            // Setting the index to Count ends the search once the parent has been
                            // found.
                            a = ds.TestSet.Count;
                        }
                    }

                    //Fix the indention
                    if (!Found)
                    {
                        if (PerformFix)
                        {
                            //Create a folder for the indention
                            string sql = @"INSERT INTO TST_TEST_SET (PROJECT_ID, TEST_SET_STATUS_ID, CREATOR_ID, NAME, INDENT_LEVEL, CREATION_DATE, LAST_UPDATE_DATE, FOLDER_YN, ATTACHMENTS_YN)
								VALUES (%proj%, 1, 1, '%name%', '%level%', GETDATE(), GETDATE(), 'Y', 'N');";
                            sql = sql.Replace("%name%", (FillerName ?? "").Replace("'", "''")).Replace("%level%", ParentIndention.Replace("'", "''")).Replace("%proj%", projectID.ToString());
                            try
                            {
                                ExecuteNonQuery(sql, false);

                                //Log warning
                                string msg = "Added missing parent '" + ParentIndention + "' to satisfy row #" + i.ToString();
                                Logger.LogInformationalEvent(CLASS_NAME + "CheckIndention", msg);

                                //Reload the dataset
                                ds = Retrieve(0, projectID, false);
                                // After a filler folder is added the list is reloaded and the scan
                                // starts over. The -1 becomes 0 after the loop increment.
                                i = -1; //Set back to the beginning

                            }
                            catch (Exception exception)
                            {
                                //Log problem
                                string msg = "Error while trying to correct indentations:" + Environment.NewLine;
                                msg += " - " + exception.Message;
                                while (exception.InnerException != null)
                                {
                                    exception = exception.InnerException;
                                    msg += Environment.NewLine + " - " + exception.Message;
                                }
                                Logger.LogWarningEvent(CLASS_NAME + "CheckIndention", msg);
                            }
                        }
                        else
                        {
                            //Quit with failure
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Updates the owners of test cases mapped to a test set
        /// </summary>
        /// <param name="testSetTestCaseDataSet">A test set test case dataset holding the details of the mapped test cases</param>
        public void UpdateTestCaseOwners(DataSets.TestSetData testSetTestCaseDataSet)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "UpdateTestCaseOwners");

            try
            {
                Clear();
                PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                PropertyItems.Add(new DataAccessProperty("TestSetTestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                Update(testSetTestCaseDataSet, "TestSetTestCase", DataAccess.ArtifactType.None, -1, null, false, false, null);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "UpdateTestCaseOwners", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "UpdateTestCaseOwners");
        }
    }
}
