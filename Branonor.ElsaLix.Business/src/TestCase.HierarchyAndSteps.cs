using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Branonor.ElsaLix.DataAccess;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Defines the Test Case Business Object between the UI and Data Access piece
    /// </summary>
    /// <remarks>
    /// This object reads/modifies the raw dataset
    /// </remarks>
    public partial class TestCase : DataAccess.HierarchicalList
    {
        /// <summary>
        /// Collapses a folder in the test case list
        /// </summary>
        /// <param name="userId">The user that wants to collapse the list</param>
        /// <param name="projectId">The project we are viewing</param>
        /// <param name="testCaseFolderId">The test case we want to collapse</param>
        /// <exception cref="ArtifactNotExistsException">Thrown if the object doesn't exist</exception>
        /// <exception cref="ExecutionFailedException">Thrown if the database can't be updated</exception>
        public void Collapse(int userId, int projectId, int testCaseFolderId)
        {
            //First make an entry in the event log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Collapse " + testCaseFolderId.ToString());

            try
            {
                //First get the test case itself
                TestCaseData dataSetParent = RetrieveById(userId, projectId, testCaseFolderId, true);

                // Only an expanded folder is changed. Collapsing a plain test case or an already
                // collapsed folder does nothing.
                if (dataSetParent.TestCase[0].FolderYn == "Y" && dataSetParent.TestCase[0].ExpandedYn == "Y")
                {
                    //The folder is currently expanded
                    dataSetParent.TestCase[0].ExpandedYn = "N";
                    //Make the change in the database
                    UpdatePositionalData(userId, dataSetParent);

                    //Now collapse the members
                    TestCaseData testCaseDataSet = RetrieveChildren(userId, projectId, dataSetParent.TestCase[0].IndentLevel, false, true);
                    // The children are loaded before the recursive calls. So each child row's
                    // ExpandedYn must be set here too, or the save below would write the old "Y"
                    // back over the recursive change.
                    foreach (TestCaseData.TestCaseRow childRow in testCaseDataSet.TestCase.Rows)
                    {
                        //First check for sub-folders
                        if (childRow.FolderYn == "Y" && childRow.ExpandedYn == "Y")
                        {
                            //Collapse all sub-folder (recursively)
                            Collapse(userId, projectId, childRow.TestCaseId);
                            // This keeps the in-memory row in line with what the recursive call
                            // already saved.
                            childRow.ExpandedYn = "N";
                        }
                        // Every direct child is hidden, whether it is a folder or a test case.
                        childRow.VisibleYn = "N";
                    }
                    //Make the change in the database
                    UpdatePositionalData(userId, testCaseDataSet);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Collapse", exception); Logger.Flush(); throw exception;
            }

            //Log the result with a parameter value
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Collapse");
        }

        /// <summary>
        /// Blocks a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case to block</param>
        /// <param name="userId">The id of the user doing the blocking</param>
        /// <exception cref="ArtifactNotExistsException">Thrown if the object doesn't exist</exception>
        /// <exception cref="ArtifactConcurrencyException">Thrown if the object was updated since user selected it</exception>
        /// <exception cref="ExecutionFailedException">Thrown if the database can't be updated</exception>
        public void Block(int userId, int projectId, int testCaseId)
        {
            //First make an entry in the event log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Block");

            // Blocking changes only active test cases. Inactive ones keep their current execution
            // status.
            try
            {
                //First get the test case itself
                TestCaseData dataSetTestCase = RetrieveById(userId, projectId, testCaseId, false);

                //If the case is active, then we need to update the execution status
                if (dataSetTestCase.TestCase[0].ActiveYn == "Y")
                {
                    //Update the execution status
                    UpdateTestCaseExecutionStatus(testCaseId, ExecutionStatusBlocked);
                }

                //Log the result with a parameter value
                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Block");
            }
            //just pass chatched exceptions through
            catch (ArtifactNotExistsException exception)
            { Logger.LogWarningEvent("Branonor.ElsaLix.Business.TestCase::Block", exception.Message); Logger.Flush(); throw exception; }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Block", exception); Logger.Flush(); throw exception;
            }
        }

        /// <summary>
        /// UnBlocks a test case
        /// </summary>
        /// <param name="testCaseId">The id of the test case to UnBlock</param>
        /// <param name="userId">The id of the user doing the UnBlocking</param>
        /// <exception cref="ArtifactNotExistsException">Thrown if the object doesn't exist</exception>
        /// <exception cref="ArtifactConcurrencyException">Thrown if the object was updated since user selected it</exception>
        /// <exception cref="ExecutionFailedException">Thrown if the database can't be updated</exception>
        public void UnBlock(int userId, int projectId, int testCaseId)
        {
            //First make an entry in the event log
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::UnBlock");

            // Unblocking only acts when the status is currently Blocked (5). Any other status is
            // left as it is.
            try
            {
                //First get the test case itself
                TestCaseData dataSetTestCase = RetrieveById(userId, projectId, testCaseId, false);

                //...if the case is blocked, then we need to update the execution status
                if (dataSetTestCase.TestCase[0].ExecutionStatusId == ExecutionStatusBlocked)
                {
                    //UnBlocking means that the test case goes Caution (or Not Run if n/a)
                    if (dataSetTestCase.TestCase[0].ActiveYn == "Y")
                    {
                        //Update the execution status
                        UpdateTestCaseExecutionStatus(testCaseId, ExecutionStatusNotRun);
                    }
                    else
                    {
                        // Inactive test cases return to Not Run instead of Caution.
                        UpdateTestCaseExecutionStatus(testCaseId, ExecutionStatusNotApplicable);
                    }
                }

                //Log the result with a parameter value
                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::UnBlock");
            }
            //just pass chatched exceptions through
            catch (ArtifactNotExistsException exception)
            { Logger.LogWarningEvent("Branonor.ElsaLix.Business.TestCase::UnBlock", exception.Message); Logger.Flush(); throw exception; }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::UnBlock", exception); Logger.Flush(); throw exception;
            }
        }

        /// <summary>
        /// Retrieves the parents of the passed in indentation level
        /// </summary>
        /// <param name="userId">The id of the current user</param>
        /// <param name="projectId">The id of the current project</param>
        /// <param name="indentLevel">The indent level</param>
        /// <returns>A list of the parents</returns>
        public TestCaseData RetrieveParents(int userId, int projectId, String indentLevel, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParents");

            TestCaseData dataSetTestCase;

            try
            {
                // Parent rows are those whose INDENT_LEVEL is a strict prefix of the passed level.
                // For "AAABBBCCC" the matches are "AAA" and "AAABBB", returned outermost first.
                // The row itself is left out by the strict length test.
                dataSetTestCase = Retrieve(userId, projectId, "SUBSTRING('" + indentLevel.Replace("'", "''") + "', 1, LEN(INDENT_LEVEL)) = INDENT_LEVEL AND LEN(INDENT_LEVEL) < " + indentLevel.Length + " ORDER BY INDENT_LEVEL", includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParents", exception); Logger.Flush(); throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParents");

            return dataSetTestCase;
        }

        /// <summary>
        /// Retrieves the children of the passed in indentation level
        /// </summary>
        /// <param name="userId">The id of the current user</param>
        /// <param name="projectId">The id of the current project</param>
        /// <param name="indentLevel">The indent level</param>
        /// <returns>A list of the children</returns>
        public TestCaseData RetrieveChildren(int userId, int projectId, String indentLevel, bool recursive, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveChildren");

            TestCaseData dataSetTestCase;

            try
            {
                // An empty level with recursive set gives a zero-length prefix, which matches
                // every row. An empty level without recursive falls through to the root-only query
                // below.
                if (!String.IsNullOrEmpty(indentLevel) || recursive)
                {
                    int index = indentLevel.Length;
                    if (recursive)
                    {
                        // Recursive mode matches every descendant at any depth. Each tree level
                        // adds three characters, so every row at least 3 characters longer that
                        // shares the prefix is included.
                        dataSetTestCase = Retrieve(userId, projectId, "SUBSTRING(INDENT_LEVEL, 1, " + index + ") = '" + indentLevel.Replace("'", "''") + "' AND LEN(INDENT_LEVEL) >= " + (indentLevel.Length + 3) + " ORDER BY INDENT_LEVEL", includeDeleted);
                    }
                    else
                    {
                        // Non-recursive mode returns only direct children, which are exactly 3
                        // characters longer than the parent. For "AAA" that means "AAABBB", but
                        // not "AAABBBCCC".
                        dataSetTestCase = Retrieve(userId, projectId, "SUBSTRING(INDENT_LEVEL, 1, " + index + ") = '" + indentLevel.Replace("'", "''") + "' AND LEN(INDENT_LEVEL) = " + (indentLevel.Length + 3) + " ORDER BY INDENT_LEVEL", includeDeleted);
                    }
                }
                else
                {
                    //This call is in the deletion to locate the root nodes
                    //We essentially need to return all entries where LEN INDENT_LEVEL = 3
                    dataSetTestCase = Retrieve(userId, projectId, "LEN(INDENT_LEVEL) = 3 ORDER BY INDENT_LEVEL", includeDeleted);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveChildren", exception); Logger.Flush(); throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveChildren");

            return dataSetTestCase;
        }

        /// <summary>
        /// Retrieves a test case, and all its children in 1 dataset
        /// </summary>
        /// <param name="userId">The id of the current user</param>
        /// <param name="projectId">The id of the current project</param>
        /// <param name="testCaseId">The test case being retrieved</param>
        /// <returns>A list of the children</returns>
        public TestCaseData RetrieveSelfAndChildrenWithSteps(int userId, int projectId, int testCaseId, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveSelfAndChildrenWithSteps");

            TestCaseData testCaseData;

            try
            {
                TestCaseData dataSetTestCase =  RetrieveById(userId, projectId, testCaseId, includeDeleted);
                String indentLevel = dataSetTestCase.TestCase[0].IndentLevel;

                int index = indentLevel.Length;
                // The prefix match includes the test case itself, since its own level is a prefix
                // of itself, along with all descendants at any depth.
                testCaseData = Retrieve(userId, projectId, "SUBSTRING(INDENT_LEVEL, 1, " + index + ") = '" + indentLevel.Replace("'", "''") + "' ORDER BY INDENT_LEVEL", includeDeleted);

                String deletedClause = "";
                // Deleted steps are excluded unless the caller asks for them, which keeps the
                // steps consistent with the test cases retrieved above.
                if (!includeDeleted)
                {
                    deletedClause = "AND STP.IS_DELETED = 0 ";
                }
                // The steps use the same prefix filter, so they belong to the test case and all
                // its descendants. They load into the TestStep table of the same dataset.
                SelectCommand = "SELECT " +
						"	STP.TEST_STEP_ID, " +
						"	STP.TEST_CASE_ID, " +
						"	STP.EXECUTION_STATUS_ID, " +
						"	STP.DESCRIPTION, " +
						"	STP.POSITION, " +
						"	STP.EXPECTED_RESULT, " +
						"	STP.SAMPLE_DATA, " +
						"	STP.LINKED_TEST_CASE_ID, " +
						"	STP.ATTACHMENTS_YN, " +
						"	STP.LAST_UPDATE_DATE, " +
						"	EXE.NAME AS EXECUTION_STATUS_NAME " +
						"FROM " +
						"	TST_TEST_STEP STP INNER JOIN TST_EXECUTION_STATUS EXE " +
						"		ON STP.EXECUTION_STATUS_ID = EXE.EXECUTION_STATUS_ID " +
						"	INNER JOIN TST_TEST_CASE TST " +
						"		ON STP.TEST_CASE_ID = TST.TEST_CASE_ID " +
						"WHERE " +
						"	TST.PROJECT_ID = " + projectId + " " +
                        "   AND SUBSTRING(INDENT_LEVEL, 1, " + index + ") = '" + indentLevel.Replace("'", "''") + "' " +
                        deletedClause +
						"ORDER BY STP.POSITION";
                // Fill adds the steps into the existing dataset instead of creating a new one.
                // This lets the test cases and their steps travel together.
                Fill(testCaseData, "TestStep");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveSelfAndChildrenWithSteps", exception); Logger.Flush(); throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveSelfAndChildrenWithSteps");

            return testCaseData;
        }

        /// <summary>
        /// Retrieves the peers and the parent of the indentation level
        /// </summary>
        /// <param name="projectId">The id of the current project</param>
        /// <param name="indentLevel">The indent level</param>
        /// <returns>A list of the peers and parent</returns>
        public TestCaseData RetrievePeersAndParent(int userId, int projectId, String indentLevel, bool includeSubFolders, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrievePeersAndParent");

            TestCaseData dataSetTestCase;

            try
            {
                int index = indentLevel.Length;
                // The level must be at least 3 characters long, or Substring throws. The parent
                // path is the level with its last 3-character segment removed.
                String path = indentLevel.Substring(0, index - 3);
                if (includeSubFolders)
                {
                    // This returns the parent folder plus every peer at the same depth, both
                    // folders and test cases.
                    dataSetTestCase = Retrieve(userId, projectId, "SUBSTRING(INDENT_LEVEL, 1, " + (index - 3) + ") = '" + path.Replace("'", "''") + "' AND ((LEN(INDENT_LEVEL) = " + (index - 3) + " AND FOLDER_YN = 'Y') OR (LEN(INDENT_LEVEL) = " + index + ")) ORDER BY INDENT_LEVEL", includeDeleted);
                }
                else
                {
                    // Same as above, but peers are limited to non-folder rows, so sibling folders
                    // are left out.
                    dataSetTestCase = Retrieve(userId, projectId, "SUBSTRING(INDENT_LEVEL, 1, " + (index - 3) + ") = '" + path.Replace("'", "''") + "' AND ((LEN(INDENT_LEVEL) = " + (index - 3) + " AND FOLDER_YN = 'Y') OR (LEN(INDENT_LEVEL) = " + index + " AND FOLDER_YN = 'N')) ORDER BY INDENT_LEVEL", includeDeleted);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrievePeersAndParent", exception); Logger.Flush(); throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrievePeersAndParent");

            return dataSetTestCase;
        }

        /// <summary>
        /// Retrieves the peers, children, and the parent of the indentation level
        /// </summary>
        /// <param name="projectId">The id of the current project</param>
        /// <param name="indentLevel">The indent level</param>
        /// <returns>A list of the peers, children, and parent</returns>
        public TestCaseData RetrievePeersChildrenAndParent(int userId, int projectId, String indentLevel, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrievePeersChildrenAndParent");

            TestCaseData dataSetTestCase;

            try
            {
                int index = indentLevel.Length;
                String path = indentLevel.Substring(0, index - 3);
                // This combines the parent, the peers at this depth, and the direct children of
                // this level (one segment deeper, under this exact prefix).
                dataSetTestCase = Retrieve(userId, projectId, "(SUBSTRING(TST.INDENT_LEVEL, 1, " + (index - 3) + ") = '" + path.Replace("'", "''") + "' AND ((LEN(TST.INDENT_LEVEL) = " + (index - 3) + ") OR (LEN(TST.INDENT_LEVEL) = " + index + ")) OR (LEN(TST.INDENT_LEVEL) = " + (index + 3) + " AND SUBSTRING(TST.INDENT_LEVEL, 1, " + index + ") = '" + indentLevel.Replace("'", "''") + "')) AND TST.PROJECT_ID = " + projectId.ToString() + " ORDER BY TST.INDENT_LEVEL", includeDeleted);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrievePeersChildrenAndParent", exception); Logger.Flush(); throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrievePeersChildrenAndParent");

            return dataSetTestCase;
        }

        /// <summary>
        /// A business object wrapper that calls the same wrapper in the datalayer
        /// which actually deletes the step from the database
        /// </summary>
        /// <param name="userId">the user deleting the step</param>
        /// <param name="testStepId">the id of the step to delete</param>
        /// <param name="logHistory">Should we log history (not logged when called recursively)</param>
        /// <remarks>This is called once for each step</remarks>
        public void DeleteStepFromDatabase(int userId, int testStepId, bool logHistory = true)
        {
            const string METHOD_NAME = "PurgeStepFromDatabase()";

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME);

            try
            {
                //First we need to call the wrapper
                TestCaseData testCaseData = RetrieveByStepIdWithSteps(userId, testStepId, true);
                int testCaseId = testCaseData.TestCase[0].TestCaseId;

                //We also use the opportunity to fix the step positions

                //Loop through all the steps after the deletion target; decrementing their Position value
                bool foundStep = false;
                // This assumes the steps come back in position order. Every step after the target
                // shifts down by one to close the gap. With positions 1..5 and step 3 deleted, the
                // old 4 and 5 become 3 and 4.
                foreach (TestCaseData.TestStepRow step in testCaseData.TestStep.Rows)
                {
                    if (foundStep)
                    {
                        step.Position = step.Position - 1;
                    }
                    if (step.TestStepId == testStepId)
                    {
                        foundStep = true;
                    }
                }
                // Positions are saved before the step row is removed, so the remaining steps stay
                // numbered without gaps.
                UpdateStepPositions(testCaseData);

                //Now, we need to delete artifact links, attachments, and custom for the Test Step
                new ArtifactLink().DeleteByArtifactId(ArtifactType.TestStep, testStepId);
                // The links, attachments and custom properties are removed before the step row
                // itself, so nothing is left pointing at a deleted step id.
                new Attachment().DeleteByArtifactId(testStepId, ArtifactType.TestStep);
                new CustomProperty().DeleteByArtifactId(testStepId, ArtifactType.TestStep);

                //Now we can clear
                Clear();

                //Set up the custom command
                DeleteCustomCommand = "TESTCASE_DELETE_STEP";
                // The property list is cleared just above, so only this key goes to the delete
                // command.
                PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.DeleteKey, testStepId));

                //Now call the delete operation
                Delete("http://www.branonor.com/ElsaLix/DataSets/TestCaseDataSet.xsd", "TestStep");

                //Now log the operation
                if (logHistory)
                {
                    // History is skipped when the method is called as part of a larger operation
                    // that logs its own entry.
                    History history = new History();
                    history.LogPurge(testCaseData.TestCase[0].ProjectId, userId, ArtifactType.TestStep, testStepId, DateTime.Now);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME, exception);
                Logger.Flush(); throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::" + METHOD_NAME);
        }

        /// <summary>
        /// Marks a step as deleted without removing it from the DB
        /// </summary>
        /// <param name="userId">The id of the user marking the step as deleted</param>
        /// <param name="testCaseId">The id of the test case that contains the step</param>
        /// <param name="testStepId">The id of the step being marked</param>
        public void MarkStepAsDeleted(int userId, int testCaseId, int testStepId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::MarkStepAsDeleted()");

            // Matching on both ids means a step id that belongs to a different test case is left
            // untouched.
            string query = "UPDATE TST_TEST_STEP SET IS_DELETED = 1 WHERE TEST_STEP_ID = @testStep AND TEST_CASE_ID = @testCase";
            Clear();
            PropertyItems.Add(new DataAccessProperty("testStep", DataAccessProperty.DataAccessPropertyType.DeleteKey, testStepId));
            PropertyItems.Add(new DataAccessProperty("testCase", DataAccessProperty.DataAccessPropertyType.DeleteKey, testCaseId));
            // The step is only flagged, so it can be restored later by UndeleteStep.
            ExecuteNonQuery(query, true);

            //update the test steps flag
            TestCaseData dsSteps = RetrieveByIdWithSteps(userId, testCaseId, false);
            // The steps flag is recomputed from the non-deleted steps, so it becomes false when
            // the last visible step is marked.
            UpdateTestStepFlag(testCaseId, dsSteps.TestStep.Count > 0);


            History history = new History();
            history.LogDeletion(dsSteps.TestCase[0].ProjectId, userId, ArtifactType.TestStep, testStepId, DateTime.Now);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::MarkStepAsDeleted()");
        }

        /// <summary>
        /// Marks a step as undeleted
        /// </summary>
        /// <param name="userId">The id of the user marking the step as undeleted</param>
        /// <param name="testCaseId">The id of the test case that contains the step</param>
        /// <param name="testStepId">The id of the step being marked</param>
        public void UndeleteStep(int userId, int testCaseId, int testStepId, int rollbackId, bool updHist = true)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::UndeleteStep()");

            // This clears the flag set by MarkStepAsDeleted, again only for a step that belongs to
            // this test case.
            string query = "UPDATE TST_TEST_STEP SET IS_DELETED = 0 WHERE TEST_STEP_ID = @testStep AND TEST_CASE_ID = @testCase";
            Clear();
            PropertyItems.Add(new DataAccessProperty("testStep", DataAccessProperty.DataAccessPropertyType.DeleteKey, testStepId));
            PropertyItems.Add(new DataAccessProperty("testCase", DataAccessProperty.DataAccessPropertyType.DeleteKey, testCaseId));
            ExecuteNonQuery(query, true);

            //update the test steps flag
            TestCaseData dsSteps = RetrieveByIdWithSteps(userId, testCaseId, false);
            // Restoring a step can turn the test case's steps flag back on.
            UpdateTestStepFlag(testCaseId, dsSteps.TestStep.Count > 0);

            // Passing false skips the history entry, for callers that record the restore
            // themselves.
            if (updHist)
            {
                History history = new History();
                history.LogUnDeletion(dsSteps.TestCase[0].ProjectId, userId, ArtifactType.TestStep, testStepId, rollbackId, DateTime.Now);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::UndeleteStep()");
        }

        /// <summary>
        /// Moves a test step from one place to another
        /// </summary>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="sourceTestStepId">The id of the test step to move</param>
        /// <param name="destTestStepId">The id of the test step we're moving to</param>
        public void MoveStep(int testCaseId, int sourceTestStepId, int destTestStepId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::MoveStep");

            try
            {
                //Get the test case together with all non-deleted test steps
                TestCaseData dataSetTestCase = RetrieveByIdWithSteps(0, testCaseId, false);

                //Find the source step
                TestCaseData.TestStepRow sourceStepRow = dataSetTestCase.TestStep.FindByTestStepId(sourceTestStepId);
                if (sourceStepRow == null)
                {
                    throw new ArtifactNotExistsException("The passed in test case id and test step id doesn't correspond to a matching test step in the test case!");
                }

                //Set this source step's position to be invalid so that we can renumber
                sourceStepRow.Position = -1;

                //Now find the destination step
                TestCaseData.TestStepRow destStepRow = null;
                if (destTestStepId != -1)
                {
                    destStepRow = dataSetTestCase.TestStep.FindByTestStepId(destTestStepId);
                }

                //If we've already got the right position exit
                if (sourceStepRow == destStepRow)
                {
                    return;
                }

                //Otherwise we need to modify the positions so that it fits in the right order

                //First we retrieve the current position of the last item in the sequence
                bool foundSourceStepRow = false;
                int oldLowestPosition = 0;
                // This closes the gap left by the source step, assuming the rows are in position
                // order. When the loop ends, oldLowestPosition holds the position of the last row
                // other than the source step.
                for (int counter = 0; counter < dataSetTestCase.TestStep.Count; counter++)
                {
                    if (foundSourceStepRow)
                    {
                        if (dataSetTestCase.TestStep[counter].Position != -1)
                        {
                            dataSetTestCase.TestStep[counter].Position = dataSetTestCase.TestStep[counter].Position - 1;
                        }
                    }
                    if (dataSetTestCase.TestStep[counter].TestStepId == sourceStepRow.TestStepId)
                    {
                        foundSourceStepRow = true;
                    }
                    if (dataSetTestCase.TestStep[counter].Position != -1)
                    {
                        oldLowestPosition = dataSetTestCase.TestStep[counter].Position;
                    }
                }

                //Now if we are moving to the end of the sequence, set the position accordingly
                if (destStepRow == null)
                {
                    //We will need to increment the position by 1 for the last one inserted
                    sourceStepRow.Position = oldLowestPosition + 1;
                }
                else
                {
                    //We are moving to a specific point
                    //So we need to increment all the items at and above that point
                    bool destFound = false;
                    // The target position is read after the gap has closed. Example: moving step 4
                    // before step 2 turns 5 into 4, then 2, 3 and 4 shift up to 3, 4 and 5, and
                    // the source step takes 2.
                    int insertPosition = destStepRow.Position;
                    for (int counter = 0; counter < dataSetTestCase.TestStep.Count; counter++)
                    {
                        if (dataSetTestCase.TestStep[counter].TestStepId == destStepRow.TestStepId)
                        {
                            destFound = true;
                        }
                        if (destFound)
                        {
                            if (dataSetTestCase.TestStep[counter].Position != -1)
                            {
                                dataSetTestCase.TestStep[counter].Position = dataSetTestCase.TestStep[counter].Position + 1;
                            }
                        }
                    }

                    //Now set the dest step position to be the old insertion value
                    sourceStepRow.Position = insertPosition;
                }

                //Perform the updates to all the test steps
                //We need to include into a transaction
                try
                {
                    // All position updates are saved together in one transaction, so a failure
                    // cannot leave duplicate or missing positions.
                    BeginTransaction();
                    UpdateStepPositions(dataSetTestCase);
                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    RollbackTransaction();
                    //Log the exception
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::MoveStep", exception); 
                    Logger.Flush(); throw exception;
                }
                
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::MoveStep", exception); Logger.Flush(); throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::MoveStep");
        }

        /// <summary>
        /// Deletes user navigation data for a user
        /// </summary>
        /// <param name="userId">
        /// The user that we are deleting nav data for
        /// </param>
        public void DeleteUserNavigationData(int userId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::DeleteUserNavigationData");

            try
            {
                //Delete the navigation entries for the user
                ExecuteNonQuery("DELETE FROM TST_TEST_CASE_USER WHERE USER_ID = " + userId.ToString(), false);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::DeleteUserNavigationData", exception); Logger.Flush(); throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::DeleteUserNavigationData");
        }

        /// <summary>
        /// This checks that every row deeper than the root has a row at its parent level (its level
        /// minus the last 3 characters). Without a fix it returns false at the first orphan. With a
        /// fix it inserts filler folders instead.
        /// </summary>
        public bool CheckIndention(int projectID, bool PerformFix, string FillerName = "Filler Test Case")
        {
            //Each parent needs a parent at indention-3
            TestCaseData dsData = Retrieve(0, projectID, true);
            for (int i = 0; i < dsData.TestCase.Count; i++)
            {
                if (dsData.TestCase[i].IndentLevel.Length > 3)
                {
                    string indent = dsData.TestCase[i].IndentLevel.Substring(0, dsData.TestCase[i].IndentLevel.Length - 3);
                    bool found = false;
                    for (int a = 0; a < dsData.TestCase.Count; a++)
                    {
                        if (dsData.TestCase[a].IndentLevel == indent)
                        {
                            found = true;
                            // Setting a to Count ends the inner search as soon as a match is
                            // found.
                            a = dsData.TestCase.Count;
                        }
                    }
                    if (!found)
                    {
                        if (PerformFix)
                        {
                            //Insert a parent
                            string sCommand = @"INSERT INTO TST_TEST_CASE ( EXECUTION_STATUS_ID, PROJECT_ID, AUTHOR_ID, NAME, INDENT_LEVEL, CREATION_DATE, LAST_UPDATE_DATE, FOLDER_YN, ACTIVE_YN, ATTACHMENTS_YN, TEST_STEPS_YN, FOLDER_COUNT_BLOCKED, FOLDER_COUNT_CAUTION, FOLDER_COUNT_FAILED, FOLDER_COUNT_NOT_APPLICABLE, FOLDER_COUNT_NOT_RUN, FOLDER_COUNT_PASSED) 
							VALUES (1, %proj%, 1, '%name%', '%level%', GETDATE(), GETDATE(), 'Y', 'Y', 'N', 'N', 0, 0, 0, 0, 0, 0)";
                            // Quotes in the name and level are doubled, because both are placed
                            // inside SQL string literals.
                            sCommand = sCommand.Replace("%name%", (FillerName ?? "").Replace("'", "''")).Replace("%level%", indent.Replace("'", "''")).Replace("%proj%", projectID.ToString());
                            try
                            {
                                this.ExecuteNonQuery(sCommand, false);
                                //Get an idea of the data in question here
                                string outMsg = "Added missing parent '" + indent + "' to satisfy row #" + i.ToString();
                                Logger.LogInformationalEvent("Branonor.ElsaLix.Business.TestCase::CheckIndention", outMsg);
                                //Refresh and keep checking
                                dsData = this.Retrieve(0, projectID, false);
                                // The data is reloaded and i is set to -1, so the scan starts
                                // again from row 0. The new filler folder may itself lack a
                                // parent: with "AAABBBCCC" present and "AAABBB" missing, the
                                // insert adds "AAABBB", and the rescan then checks for "AAA".
                                i = -1;
                            }
                            catch (Exception ex)
                            {
                                // A failed insert is logged as a warning with every inner
                                // exception message, and the scan carries on.
                                String outMsg = "Error while trying to correct indentations:" + Environment.NewLine;
                                outMsg += " - " + ex.Message;
                                while (ex.InnerException != null)
                                {
                                    ex = ex.InnerException;
                                    outMsg += Environment.NewLine + " - " + ex.Message;
                                }
                                Logger.LogWarningEvent("Branonor.ElsaLix.Business.TestCase::CheckIndention", outMsg);
                            } //End Try/Catch (Insert Missing Parent)
                        }
                        else
                        {
                            //Not performing the fix, so send back false
                            return false;
                        }
                    }
                }
            }
            //End FOR Loop

            //When we get here, everything is good
            return true;            
        }

        /// <summary>
        /// Copies a test step
        /// </summary>
        /// <param name="userId">The user doing the work</param>
        /// <param name="testCaseId">The test case to copy to</param>
        /// <param name="testStepId">The test step to copy from</param>
        /// <returns>The id of the new test step</returns>
        /// <exception cref="ArtifactNotExistsException">Thrown if test step doesn't exist</exception>
        public int CopyTestStep(int userId, int projectId, int testCaseId, int testStepId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::CopyTestStep");

            try
            {
                //Start by retrieving the test case
                TestCaseData dataSetTestCase = this.RetrieveByIdWithSteps(userId, testCaseId, false);

                //Find out test step we are copying
                TestCaseData.TestStepRow testStepRow = dataSetTestCase.TestStep.FindByTestStepId(testStepId);
                if (testStepRow == null)
                {
                    throw new ArtifactNotExistsException("Unable to locate test step " + testStepId + " in the project. It no longer exists!");
                }

                int newTestStepId = -1;
                // A step with no linked test case is copied as a regular step. Otherwise it is
                // copied as a link, together with its parameter values.
                if (testStepRow.IsLinkedTestCaseIdNull())
                {
                    //Insert regular step
                    string expectedResult = "";
                    // Null expected result and sample data are copied as empty strings.
                    if (!testStepRow.IsExpectedResultNull())
                    {
                        expectedResult = testStepRow.ExpectedResult;
                    }

                    string sampleData = "";
                    if (!testStepRow.IsSampleDataNull())
                    {
                        sampleData = testStepRow.SampleData;
                    }

                    //Insert a new step copy at the position of the source step
                    newTestStepId = this.InsertStep(userId, testCaseId, testStepRow.Position, testStepRow.Description, expectedResult, sampleData, false);

                    //Copy attachments
                    Attachment attachment = new Attachment();
                    attachment.Copy(projectId, ArtifactType.TestStep, testStepRow.TestStepId, newTestStepId);
                }
                else
                {
                    //Insert a test step ref
                    int linkedTestCaseId = testStepRow.LinkedTestCaseId;
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    TestCaseData parameterValuesSet = RetrieveParameterValues(testStepRow.TestStepId);
                    for (int i = 0; i < parameterValuesSet.TestStepParameter.Count; i++)
                    {
                        // Dictionary.Add throws if two parameters share the same name.
                        parameters.Add(parameterValuesSet.TestStepParameter[i].Name, parameterValuesSet.TestStepParameter[i].Value);
                    }
                    newTestStepId = this.InsertLink(userId, testCaseId, testStepRow.Position, linkedTestCaseId, parameters);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::CopyTestStep");

                return newTestStepId;
            }
            //just pass chatched exceptions through
            catch (ArtifactNotExistsException exception)
            { Logger.LogWarningEvent("Branonor.ElsaLix.Business.TestCase::CopyTestStep", exception.Message); Logger.Flush(); throw exception; }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::CopyTestStep", exception); Logger.Flush(); throw exception;
            }
        }
    }
}
