using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Business
{
    public partial class TestCase : HierarchicalList
    {
        /// <summary>
        /// Updates a test case in the database. This overrides the standard Update method since we want to update the numerical ranking when updating
        /// </summary>
        /// <param name="testCaseDataSet">The typed dataset containing the list of test cases that are being updated</param>
        /// <param name="userId">The id of the user making the change</param>
        /// <param name="intRollbackId">Is this part of a rollback (and if so, what was the source id)?</param>
        /// <param name="testStepUpdate">Updating a test step?</param>
        /// <exception cref="DataAccessConcurrencyException">Thrown if the time when the artifact was loaded is out of sync with the last update time in database</exception>
        /// <exception cref="ApplicationException">Any error that is specific to the application</exception>
        public void Update(TestCaseData testCaseDataSet, int userId, int? intRollbackId = null, int? testStepUpdate = null)
        {
            const string METHOD_NAME = "Update()";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            try
            {
                //Iterate through all the rows in the passed in dataset
                for (int i = 0; i < testCaseDataSet.TestCase.Count; i++)
                {
                    if (testCaseDataSet.TestCase[i].FolderYn == "Y")
                    {
                        // The Original row version exists only for rows that were loaded and then
                        // changed. A row added to the dataset has no original version, and this
                        // indexer throws for it. Comparing the ToString() forms makes a null on
                        // both sides count as equal, while a change between null and a value
                        // counts as a change.
                        if (testCaseDataSet.TestCase[i]["OwnerId", DataRowVersion.Original].ToString() != testCaseDataSet.TestCase[i]["OwnerId", DataRowVersion.Current].ToString())
                        {
                            //Do we have to cascade down the ownership change
                            int ownerId = -1;
                            // -1 stands for "no owner". CascadeOwnershipChange turns -1 back into
                            // a null owner on every child, so a folder whose owner is cleared also
                            // clears its children's owner.
                            if (!testCaseDataSet.TestCase[i].IsOwnerIdNull())
                            {
                                ownerId = testCaseDataSet.TestCase[i].OwnerId;
                            }
                            // The cascade writes the children before base.Update writes this
                            // folder's own row further down. If that later update fails, the
                            // children already carry the new owner.
                            CascadeOwnershipChange(userId, testCaseDataSet.TestCase[i].ProjectId, testCaseDataSet.TestCase[i].IndentLevel, ownerId);
                        }
                        // A folder's active flag is pushed down to all of its children. The
                        // folder's own execution status is not changed here.
                        if (testCaseDataSet.TestCase[i]["ActiveYn", DataRowVersion.Original].ToString() != testCaseDataSet.TestCase[i]["ActiveYn", DataRowVersion.Current].ToString())
                        {
                            //Do we have to cascade down the active flag change
                            string active = testCaseDataSet.TestCase[i].ActiveYn;
                            // CascadeActiveFlagChange also resets the children's execution status
                            // and refreshes the rollups, releases and requirements for each child.
                            CascadeActiveFlagChange(userId, testCaseDataSet.TestCase[i].ProjectId, testCaseDataSet.TestCase[i].IndentLevel, active);
                        }
                        //We do not need to update the current execution status for empty folders
                    }
                    else
                    {
                        // For a test case, a change of the active flag also decides its execution
                        // status. Activating a case resets it to Not Run, which drops any earlier
                        // result. Deactivating it marks it Inactive.
                        if (testCaseDataSet.TestCase[i]["ActiveYn", DataRowVersion.Original].ToString() != testCaseDataSet.TestCase[i]["ActiveYn", DataRowVersion.Current].ToString())
                        {
                            string active = testCaseDataSet.TestCase[i].ActiveYn;
                            //Since we changed the active flag, need to set the new execution status accordingly
                            if (active == "Y")
                            {
                                //Set the execution status to "Not Run"
                                testCaseDataSet.TestCase[i].ExecutionStatusId = (int)ExecutionStatus.NotRun;
                            }
                            else
                            {
                                //Set the execution status to "Inactive"
                                testCaseDataSet.TestCase[i].ExecutionStatusId = (int)ExecutionStatus.Inactive;
                            }

                            //Next need to write a special query that updates both the status and the active flag directly in the database
                            string sqlStatement = "UPDATE TST_TEST_CASE SET EXECUTION_STATUS_ID = " + testCaseDataSet.TestCase[i].ExecutionStatusId + ", ACTIVE_YN = '" + active.Replace("'", "''") + "' WHERE TEST_CASE_ID = " + testCaseDataSet.TestCase[i].TestCaseId;
                            // Status and flag go straight to the database here because the rollup
                            // and coverage refreshes below read from the database, not from this
                            // dataset. If this statement moved after base.Update, the refreshes
                            // would still see the old status, since ExecutionStatusId is not among
                            // the properties that base.Update writes.
                            ExecuteNonQuery(sqlStatement, false);

                            // This runs once for every changed test case, so a batch of many
                            // toggled cases repeats the rollup and refresh work for each one.
                            int projectId = testCaseDataSet.TestCase[i].ProjectId;
                            //Refresh the parent execution status
                            RollupExecutionStatus(projectId, testCaseDataSet.TestCase[i].IndentLevel);

                            //Refresh the requirement coverage status
                            Requirement requirementBusinessObject = new Requirement();
                            // Each requirement covered by this test case is refreshed one by one,
                            // because its coverage counts depend on the status set above.
                            RequirementData requirementDataSet = requirementBusinessObject.RetrieveCoveredByTestCaseId(0, projectId, testCaseDataSet.TestCase[i].TestCaseId, false);
                            foreach (RequirementData.RequirementRow requirementRow in requirementDataSet.Requirement)
                            {
                                requirementBusinessObject.RefreshCoverageStatus(projectId, requirementRow.RequirementId);
                            }
                            //Refresh the parent release(s) coverage status
                            Release releaseBusinessObject = new Release();
                            // Each release mapped to this test case has its test status refreshed,
                            // for the same reason.
                            ReleaseData releaseDataSet = releaseBusinessObject.RetrieveMappedByTestCaseId(0, projectId, testCaseDataSet.TestCase[i].TestCaseId, false);
                            foreach (ReleaseData.ReleaseRow releaseRow in releaseDataSet.Release)
                            {
                                releaseBusinessObject.RefreshTestStatus(projectId, releaseRow.ReleaseId);
                            }
                        }
                    }
                }

                //Now create a second dataset that updates the attributes about the test case
                //This allows us to not worry about the execution status, do creation or last updated date
                this.Clear();
                // Only the columns listed here are written to TST_TEST_CASE. ExecutionStatusId,
                // IndentLevel, FolderYn and CreationDate are left out, so edits to them in the
                // dataset are not saved by this call. Status changes only reach the database
                // through the direct statement above.
                this.PropertyItems.Add(new DataAccessProperty("AuthorId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("TestCasePriorityId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("EstimatedDuration", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("AutomationEngineId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("AutomationAttachmentId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                // LastUpdateDate is given the current time for every row written. It is also
                // passed below as the concurrency column for the test case update.
                this.PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                // TestCaseId is the key, so every test case row in the dataset is matched by its
                // id.
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));

                // When testStepUpdate has a value, the test case rows are not written at all, and
                // only the step rows below are saved.
                if (!testStepUpdate.HasValue)
                    base.Update(testCaseDataSet, "TestCase", ArtifactType.TestCase, userId, "LastUpdateDate", true, true, intRollbackId);

                //Now create a second dataset that updates the steps about the test steps within the case
                //This allows us to not worry about the execution status, do creation or last updated date
                this.Clear();
                // The property list is cleared and rebuilt because the same object now updates the
                // TestStep table of the same dataset. Position and ExecutionStatusId are not
                // written here; UpdateStepPositions saves positions separately.
                this.PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("ExpectedResult", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("SampleData", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                this.PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.UpdateKey));

                //Audit also test step logging
                if (intRollbackId.HasValue && testStepUpdate.HasValue)
                {
                    // History for the steps is logged explicitly only when both a rollback id and
                    // a step update are given. In exactly that case the flag passed below becomes
                    // false, so the same change is not logged twice.
                    new History().LogChanges(testCaseDataSet, "TestStep", ArtifactType.TestStep, userId, intRollbackId, testStepUpdate);
                }
                // Step rows are written every time this method runs, including for folder rows
                // that have no steps.
                base.Update(testCaseDataSet, "TestStep", ArtifactType.TestStep, userId, "LastUpdateDate", (!intRollbackId.HasValue || !testStepUpdate.HasValue), false, intRollbackId);
            }
            catch (DataAccessConcurrencyException dace)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, dace.Message);
                Logger.Flush();
                // Concurrency conflicts are logged as warnings rather than errors and then
                // rethrown to the caller, so the caller can reload the data and try again.
                throw dace;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
        }

        /// <summary>
        /// Cascades the change of active flag to all the child items
        /// </summary>
        /// <param name="userId">The id of the user performing the operation</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="indentLevel">The parent's indent level</param>
        /// <param name="activeYn">The new value of the active flag</param>
        protected void CascadeActiveFlagChange(int userId, int projectId, string indentLevel, string activeYn)
        {
            const string METHOD_NAME = "CascadeActiveFlagChange";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            try
            {
                //Get the list of children
                TestCaseData testCaseDataSet = this.RetrieveChildren(userId, projectId, indentLevel, true, true);

                //Make sure the children are updated with the same active flag
                for (int i = 0; i < testCaseDataSet.TestCase.Count; i++)
                {
                    // Every child takes the parent's flag, folders included.
                    testCaseDataSet.TestCase[i].ActiveYn = activeYn;
                    // Only active test cases go back to Not Run. Folders get Inactive whatever the
                    // flag is, and so do test cases being deactivated.
                    if (activeYn == "Y" && testCaseDataSet.TestCase[i].FolderYn == "N")
                    {
                        //Since we changed the active flag, need to set the new execution status accordingly
                        //Set the execution status to "Not Run"
                        testCaseDataSet.TestCase[i].ExecutionStatusId = (int)ExecutionStatus.NotRun;
                    }
                    else
                    {
                        //Set the execution status to "Inactive"
                        testCaseDataSet.TestCase[i].ExecutionStatusId = (int)ExecutionStatus.Inactive;
                    }
                }

                this.Clear();
                this.PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                // ExecutionStatusId is written here, unlike in Update, so the statuses set in the
                // loop above are saved together with the flag.
                this.PropertyItems.Add(new DataAccessProperty("ExecutionStatusId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                // LastUpdateDate is not passed as the concurrency column, so children are
                // overwritten whatever their last update time is.
                base.Update(testCaseDataSet, "TestCase", ArtifactType.TestCase, userId, null, true, true);

                //Now rollup the execution status from the parent test cases
                for (int i = 0; i < testCaseDataSet.TestCase.Count; i++)
                {
                    //Refresh the parent execution status
                    RollupExecutionStatus(projectId, testCaseDataSet.TestCase[i].IndentLevel);

                    //Refresh the release coverage status
                    Release releaseBusinessObject = new Release();
                    // The child's own ProjectId is used for the lookup, while projectId is used
                    // for the refresh. Both are expected to name the same project.
                    ReleaseData releaseDataSet = releaseBusinessObject.RetrieveMappedByTestCaseId(0, testCaseDataSet.TestCase[i].ProjectId, testCaseDataSet.TestCase[i].TestCaseId, false);
                    foreach (ReleaseData.ReleaseRow releaseRow in releaseDataSet.Release)
                    {
                        releaseBusinessObject.RefreshTestStatus(projectId, releaseRow.ReleaseId);
                    }
                    //Refresh the requirement coverage status
                    Requirement requirementBusinessObject = new Requirement();
                    RequirementData requirementDataSet = requirementBusinessObject.RetrieveCoveredByTestCaseId(0, testCaseDataSet.TestCase[i].ProjectId, testCaseDataSet.TestCase[i].TestCaseId, false);
                    foreach (RequirementData.RequirementRow requirementRow in requirementDataSet.Requirement)
                    {
                        requirementBusinessObject.RefreshCoverageStatus(projectId, requirementRow.RequirementId);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
        }

        /// <summary>
        /// Cascades the change of delete flag to all the child items if a parent is deleted/undeleted
        /// </summary>
        /// <param name="userId">The id of the user performing the operation</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="indentLevel">The parent's indent level</param>
        /// <param name="isDeleted">Is the record deleted</param>
        protected void CascadeDeleteFlagChange(int userId, int projectId, string indentLevel, bool isDeleted)
        {
            const string METHOD_NAME = "CascadeDeleteFlagChange()";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            try
            {
                //Get the list of children
                TestCaseData testCaseDataSet = this.RetrieveChildren(userId, projectId, indentLevel, true, true);

                //Make sure the children are updated with the same delete flag
                for (int i = 0; i < testCaseDataSet.TestCase.Count; i++)
                {
                    // Folders and test cases below the parent all take the same deleted flag.
                    // Nothing in this method changes the flag of the parent itself.
                    testCaseDataSet.TestCase[i].IsDeleted = isDeleted;
                }

                this.Clear();
                this.PropertyItems.Add(new DataAccessProperty("IsDeleted", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                // Unlike the other cascades, both flags are false here, and no concurrency column
                // is passed.
                base.Update(testCaseDataSet, "TestCase", ArtifactType.TestCase, userId, null, false, false);

                //Now rollup the execution status from the parent
                for (int i = 0; i < testCaseDataSet.TestCase.Count; i++)
                {
                    //Refresh the parent
                    RollupExecutionStatus(projectId, testCaseDataSet.TestCase[i].IndentLevel);

                    //Refresh the release coverage status
                    Release releaseBusinessObject = new Release();
                    ReleaseData releaseDataSet = releaseBusinessObject.RetrieveMappedByTestCaseId(0, testCaseDataSet.TestCase[i].ProjectId, testCaseDataSet.TestCase[i].TestCaseId, false);
                    foreach (ReleaseData.ReleaseRow releaseRow in releaseDataSet.Release)
                    {
                        releaseBusinessObject.RefreshTestStatus(projectId, releaseRow.ReleaseId);
                    }
                    //Refresh the requirement coverage status
                    Requirement requirementBusinessObject = new Requirement();
                    RequirementData requirementDataSet = requirementBusinessObject.RetrieveCoveredByTestCaseId(0, testCaseDataSet.TestCase[i].ProjectId, testCaseDataSet.TestCase[i].TestCaseId, false);
                    foreach (RequirementData.RequirementRow requirementRow in requirementDataSet.Requirement)
                    {
                        requirementBusinessObject.RefreshCoverageStatus(projectId, requirementRow.RequirementId);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
        }


        /// <summary>
        /// Cascades the change of owner id to all the child items
        /// </summary>
        /// <param name="userId">The id of the user performing the operation</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="indentLevel">The parent's indent level</param>
        /// <param name="ownerId">The new owner id</param>
        protected void CascadeOwnershipChange(int userId, int projectId, string indentLevel, int ownerId)
        {
            const string METHOD_NAME = "CascadeOwnershipChange";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            try
            {
                //Get the list of children
                TestCaseData testCaseDataSet = this.RetrieveChildren(userId, projectId, indentLevel, true, false);

                //Detect any changes in the ownership and make sure the children are updated with the same value
                for (int i = 0; i < testCaseDataSet.TestCase.Count; i++)
                {
                    // -1 is the value for "no owner" used by Update. It is stored as a database
                    // null, never as -1.
                    if (ownerId == -1)
                    {
                        testCaseDataSet.TestCase[i].SetOwnerIdNull();
                    }
                    else
                    {
                        testCaseDataSet.TestCase[i].OwnerId = ownerId;
                    }
                }

                this.Clear();
                this.PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                // LastUpdateDate is not passed as the concurrency column here either, so the
                // cascade never fails on stale child rows.
                base.Update(testCaseDataSet, "TestCase", ArtifactType.TestCase, userId, null, true, true);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
        }

        /// <summary>
        /// Creates a test case and adds it to the requirement.
        /// </summary>
        /// <param name="userId">The id of the user updating the project.</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The id of the requirement that we're adding the test case to.</param>
        /// <param name="existingTestCaseId">The id of the test case that the new test case should be created after.</param>
        /// <returns>The id of the newly created test case.</returns>
        public int CreateFromRequirement(int userId, int projectId, int requirementId, int existingTestCaseId)
        {
            const string METHOD_NAME = "CreateFromRequirement";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            try
            {
                //First retrieve the requirement we're creating the test case from
                Requirement requirementBusinessObject = new Requirement();
                // Requirement[0] throws if the id matches no requirement in the project, and
                // nothing is created in that case.
                RequirementData requirementData = requirementBusinessObject.RetrieveById(0, projectId, requirementId, false);

                //Now insert a new test case after the existing one
                string newTestCaseName = GlobalResources.General.TestCase_NewTestCase + " (" + requirementData.Requirement[0].Name + ")";
                // The new case takes the indent level of existingTestCaseId, so it lands in that
                // case's slot and pushes the existing case down. The user becomes both author and
                // owner. Priority and duration are -1, which Insert stores as null, and a null
                // description is passed as "", which is also stored as null.
                int newTestCaseId = Insert(userId, projectId, existingTestCaseId, userId, userId, newTestCaseName, (requirementData.Requirement[0].IsDescriptionNull()) ? "" : requirementData.Requirement[0].Description, true, -1, -1, null, null);

                //Add a comment to the Test Case showing where it came from
                Discussion discussionBusinessObject = new Discussion();
                // The comment names the source requirement as "RQ" followed by its id, for example
                // RQ12.
                string discussionText = GlobalResources.General.TestCase_NewTestCaseComment + " RQ" + requirementData.Requirement[0].RequirementId;
                // The comment is added after the insert has committed. A failure here leaves the
                // new test case in place, with no comment and no requirement link.
                discussionBusinessObject.Insert(userId, newTestCaseId, ArtifactType.TestCase, discussionText, projectId);

                //Now add the link between the test case and the requirement.
                List<int> testCaseIds = new List<int>();
                testCaseIds.Add(newTestCaseId);
                // The link is added last, so coverage is only counted once the test case exists.
                this.AddToRequirement(projectId, requirementId, testCaseIds);

                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                return newTestCaseId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Adds a new test case
        /// </summary>
        /// <param name="userId">The id of the creating user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="existingTestCaseId">The ID of the existing Test Case to insert before (or -1 to add at the end)</param>
        /// <param name="authorId">The id of the test case author</param>
        /// <param name="ownerId">The id of the test case owner</param>
        /// <param name="name">The name of the test case</param>
        /// <param name="description">The description of the test case</param>
        /// <param name="active">Is the test case active or not</param>
        /// <param name="priorityId">The id of the priority associated with the test case</param>
        /// <param name="estimatedDuration">How many minutes it will take to complete</param>
        /// <param name="automationEngineId">The id of the automation engine (if any)</param>
        /// <param name="automationAttachmentId">The id of the uploaded attachment (if any)</param>
        /// <returns>The id of the newly inserted test case</returns>
        /// <exception cref="ApplicationException">Any error that is specific to the application</exception>
        public int Insert(int userId, int projectId, int existingTestCaseId, int authorId, int ownerId, string name, string description, bool active, int priorityId, int estimatedDuration, int? automationEngineId, int? automationAttachmentId)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            try
            {
                string indentLevel;
                // -1 means "append at the end", in which case the new indent level comes after the
                // last visible row.
                if (existingTestCaseId == -1)
                {
                    //First get the indent level of the last test case
                    TestCaseData testcaseDataSet = this.Retrieve(userId, projectId, "(VISIBLE_YN = 'Y' OR VISIBLE_YN IS NULL) ORDER BY INDENT_LEVEL DESC", 1, true);
                    // An empty project has no row to follow, so the tree starts at "AAA".
                    if (testcaseDataSet.TestCase.Count <= 0)
                    {
                        //This is the first test case so we use AAA as the indent level
                        indentLevel = "AAA";
                    }
                    else
                    {
                        //We take the last one and calculate the one after it
                        indentLevel = testcaseDataSet.TestCase[0].IndentLevel;
                        // The level after the last row keeps the same depth as that row, so the
                        // new case is added at the level of that last row.
                        indentLevel = IncrementIndentLevel(indentLevel);
                    }
                }
                else
                {
                    //First get the indent level of the existing test case
                    TestCaseData testcaseDataSet = this.RetrieveById(userId, projectId, existingTestCaseId, true);
                    // TestCase[0] throws when the existing id is not found.
                    indentLevel = testcaseDataSet.TestCase[0].IndentLevel;
                }

                //Now insert this at the indent level
                int testCaseId = this.Insert(userId, projectId, indentLevel, authorId, ownerId, name, description, active, priorityId, estimatedDuration, automationEngineId, automationAttachmentId);
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                return testCaseId;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Adds a new test case in the specified parent
        /// </summary>
        /// <param name="userId">The id of the creating user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="parentTestFolderId">The id of the parent folder</param>
        /// <param name="authorId">The id of the test case author</param>
        /// <param name="ownerId">The id of the test case owner</param>
        /// <param name="name">The name of the test case</param>
        /// <param name="description">The description of the test case</param>
        /// <param name="active">Is the test case active or not</param>
        /// <param name="priorityId">The id of the priority associated with the test case</param>
        /// <param name="estimatedDuration">How many minutes it will take to complete</param>
        /// <param name="automationEngineId">The id of the automation engine (if any)</param>
        /// <param name="automationAttachmentId">The id of the uploaded attachment (if any)</param>
        /// <returns>The id of the newly inserted test case</returns>
        /// <exception cref="ApplicationException">Any error that is specific to the application</exception>
        public int InsertChild(int userId, int projectId, int parentTestFolderId, int authorId, int ownerId, string name, string description, bool active, int priorityId, int estimatedDuration, int? automationEngineId, int? automationAttachmentId)
        {
            const string METHOD_NAME = "InsertChild";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            try
            {
                int testCaseId;

                //First retrieve the parent
                TestCaseData testCaseDataSet1 = this.RetrieveById(userId, projectId, parentTestFolderId, true);
                // The third argument is false here, unlike in the cascades, and the result is used
                // only to find the last child.
                TestCaseData testCaseDataSet2 = this.RetrieveChildren(userId, projectId, testCaseDataSet1.TestCase[0].IndentLevel, false, true);

                if (testCaseDataSet2.TestCase.Count > 0)
                {
                    //Now get the indent level of the last child
                    string indentLevel = testCaseDataSet2.TestCase[testCaseDataSet2.TestCase.Count - 1].IndentLevel;

                    //We take the last one and calculate the one after it
                    indentLevel = IncrementIndentLevel(indentLevel);
                    testCaseId = this.Insert(userId, projectId, indentLevel, authorId, ownerId, name, description, active, priorityId, estimatedDuration, automationEngineId, automationAttachmentId);
                }
                else
                {
                    //We add the first child after the parent
                    string indentLevel = IncrementIndentLevel(testCaseDataSet1.TestCase[0].IndentLevel);
                    testCaseId = this.Insert(userId, projectId, indentLevel, authorId, ownerId, name, description, active, priorityId, estimatedDuration, automationEngineId, automationAttachmentId);

                    //Now indent the item once making it a child of the folder
                    this.Indent(userId, projectId, testCaseId);
                }
                Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
                return testCaseId;
            }
            catch (TestCaseChildrenException tcce)
            {
                Logger.LogWarningEvent(CLASS_NAME + "::" + METHOD_NAME, tcce.Message);
                Logger.Flush();
                throw tcce;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Adds a new test case
        /// </summary>
        /// <param name="userId">The id of the creating user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="indentLevel">The indent level for the new test case</param>
        /// <param name="authorId">The id of the test case author</param>
        /// <param name="ownerId">The id of the test case owner</param>
        /// <param name="name">The name of the test case</param>
        /// <param name="description">The description of the test case</param>
        /// <param name="active">Is the test case active or not</param>
        /// <param name="priorityId">The id of the priority associated with the test case</param>
        /// <param name="estimatedDuration">How many minutes it will take to complete</param>
        /// <param name="automationEngineId">The id of the automation engine (if any)</param>
        /// <param name="automationAttachmentId">The id of the uploaded attachment (if any)</param>
        /// <returns>The id of the newly inserted test case</returns>
        /// <exception cref="ApplicationException">Any error that is specific to the application</exception>
        public int Insert(int userId, int projectId, string indentLevel, int authorId, int ownerId, string name, string description, bool active, int priorityId, int estimatedDuration, int? automationEngineId, int? automationAttachmentId)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            int testCaseId = -1;
            TestCaseData dataSet = new TestCaseData();

            try
            {
                //First we have to re-number the existing list items from the selected indent and below
                //since we are inserting a new row and want everything below that to be incremented
                try
                {
                    //Start the transaction
                    this.BeginTransaction();

                    //Since this is being called by an external method, we need to pass along the user id as well as the project id
                    this.ReorderTestCasesBeforeInsert(userId, projectId, indentLevel);

                    string activeYn = (active) ? "Y" : "N";
                    // The generated row method takes every column in order. The -1 and "" values
                    // are placeholders: the nullable ones among them are set to null below, and
                    // the others are not among the inserted properties.
                    dataSet.TestCase.AddTestCaseRow(projectId, (int)ExecutionStatus.NotRun, authorId, ownerId, priorityId, (automationEngineId.HasValue) ? automationEngineId.Value : -1, (automationAttachmentId.HasValue) ? automationAttachmentId.Value : -1, name, description, indentLevel, DateTime.Now, DateTime.Now, DateTime.Now, estimatedDuration, "Y", "N", "N", activeYn, "N", "N", -1, -1, -1, -1, -1, -1, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, false, false);
                    // A new test case has never run, so it has no execution date.
                    dataSet.TestCase[0].SetExecutionDateNull();
                    // -1 and "" are used as "none" markers by callers and are stored as nulls,
                    // never as -1 or an empty string.
                    if (ownerId == -1)
                        dataSet.TestCase[0].SetOwnerIdNull();
                    if (description == "")
                        dataSet.TestCase[0].SetDescriptionNull();
                    if (priorityId == -1)
                        dataSet.TestCase[0].SetTestCasePriorityIdNull();
                    if (estimatedDuration == -1)
                        dataSet.TestCase[0].SetEstimatedDurationNull();
                    if (!automationEngineId.HasValue)
                        dataSet.TestCase[0].SetAutomationEngineIdNull();
                    if (!automationAttachmentId.HasValue)
                        dataSet.TestCase[0].SetAutomationAttachmentIdNull();

                    // The folder counts apply only to folders, so they stay null on a newly
                    // inserted test case.
                    dataSet.TestCase[0].SetFolderCountPassedNull();
                    dataSet.TestCase[0].SetFolderCountFailedNull();
                    dataSet.TestCase[0].SetFolderCountCautionNull();
                    dataSet.TestCase[0].SetFolderCountBlockedNull();
                    dataSet.TestCase[0].SetFolderCountNotRunNull();
                    dataSet.TestCase[0].SetFolderCountNotApplicableNull();
                    this.Clear();
                    // Inserts go through the TESTCASE_INSERT command instead of a generated
                    // statement, and the creating user id is passed to it as an extra value.
                    this.InsertCustomCommand = "TESTCASE_INSERT";
                    this.PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("ExecutionStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("AuthorId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("ExecutionDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("CreationDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("IndentLevel", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("FolderYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("AttachmentsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("TestStepsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("TestCasePriorityId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("EstimatedDuration", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("AutomationEngineId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("AutomationAttachmentId", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("ExpandedYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("VisibleYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                    this.PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertData, userId));
                    this.Insert(dataSet, "TestCase");
                    // TestCaseId is read back from the row after the insert, so Insert is expected
                    // to fill in the new key.
                    testCaseId = dataSet.TestCase[0].TestCaseId;

                    // History is logged after the commit and outside the transaction, so a history
                    // failure leads to a rollback call on a transaction that has already
                    // committed.
                    this.CommitTransaction();
                    //Log the creation
                    new History().LogCreation(projectId, (authorId < 1) ? userId : authorId, ArtifactType.TestCase, testCaseId, DateTime.Now);
                }
                catch (Exception exception)
                {
                    // The rollback undoes the reorder together with the insert, so the tree stays
                    // consistent.
                    this.RollbackTransaction();
                    Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                    Logger.Flush();
                    throw exception;
                }
                //After we've commited the transaction, need to update the execution status of the parent folder
                RollupExecutionStatus(projectId, indentLevel);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            return testCaseId;
        }

        /// <summary>
        /// Inserts a new test step in a test case
        /// </summary>
        /// <param name="userId">The id of the user adding the step</param>
        /// <param name="testCaseId">The id of the test case</param>
        /// <param name="position">The position of the step (if = -1 add to end)</param>
        /// <param name="description">The description of the test step</param>
        /// <param name="expectedResult">The expected result after the step is executed</param>
        /// <param name="sampleData">The sample data necessary to execute the step</param>
        /// <param name="logHistory">Should we log the insert into history</param>
        /// <returns>The id of the newly inserted test step</returns>
        /// <exception cref="ApplicationException">Any error that is specific to the application</exception>
        public int InsertStep(int userId, int testCaseId, int position, string description, string expectedResult, string sampleData, bool logHistory = true)
        {
            const string METHOD_NAME = "InsertStep()";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            int testStepId = -1;
            TestCaseData dataSet = new TestCaseData();
            try
            {
                //First verify that the test case id is valid and current
                dataSet = this.RetrieveByIdWithSteps(userId, testCaseId, true);

                //Make sure we actually found one record
                if (dataSet.TestCase.Count != 1)
                {
                    // This is thrown when the id matches no current test case, before any step is
                    // inserted.
                    throw new ArtifactNotExistsException("The passed in test case id doesn't correspond to a matching test case!");
                }

                //Remember the current status
                int previousExecutionStatusId = dataSet.TestCase[0].ExecutionStatusId;

                if (position == -1)
                {
                    //Put this at the end of the list
                    position = dataSet.TestStep.Count + 1;
                }

                // The new row is added to the same table as the existing steps, so the renumbering
                // loop below skips it by id, not by position.
                TestCaseData.TestStepRow testStepRow = dataSet.TestStep.AddTestStepRow(dataSet.TestCase[0], (int)ExecutionStatus.NotRun, description, position, expectedResult, sampleData, -1, "N", DateTime.Now, "", "", "", "", "", "", "", "", "", "", "", "", -1, -1, -1, -1, -1, -1, -1, -1, -1, -1);

                // An empty expected result or sample data is stored as null. A new step is never
                // linked to another test case.
                if (expectedResult == "")
                    testStepRow.SetExpectedResultNull();
                if (sampleData == "")
                    testStepRow.SetSampleDataNull();
                testStepRow.SetLinkedTestCaseIdNull();

                this.Clear();
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("ExecutionStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("Position", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("ExpectedResult", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("SampleData", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("AttachmentsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                this.PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.InsertKey));

                // The step is inserted before the others are renumbered, so for a short time two
                // steps share the same position.
                this.Insert(dataSet, "TestStep");
                // The new step id is read from the row after the insert, which uses TestStepId as
                // the insert key.
                testStepId = testStepRow.TestStepId;

                //Also log the test step insert into history
                if (logHistory)
                {
                    new History().LogCreation(dataSet.TestCase[0].ProjectId, userId, ArtifactType.TestStep, testStepId, DateTime.Now);
                }

                //Set the test step flag on the test case record
                this.UpdateTestStepFlag(testCaseId, true);

                //renumber other test steps so the orders are not in conflict
                foreach (TestCaseData.TestStepRow otherTestStepRow in dataSet.TestStep.Rows)
                {
                    // With steps at 1, 2 and 3 and a new step at 2, the old steps 2 and 3 move to
                    // 3 and 4. Steps before the new position keep theirs.
                    if (otherTestStepRow.Position >= position && otherTestStepRow.TestStepId != testStepId)
                    {
                        otherTestStepRow.Position++;
                    }
                }
                //Save the other test steps since they've changed
                UpdateStepPositions(dataSet);

                //Need to update the case status if we are currently passed (and a test step means we are not passed)
                if (previousExecutionStatusId == (int)ExecutionStatus.Passed)
                {
                    this.UpdateTestCaseExecutionStatus(testCaseId, (int)ExecutionStatus.NotRun);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);

                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
            return testStepId;
        }

        /// <summary>
        /// Deletes a parameter from the database
        /// </summary>
        /// <param name="testCaseParameterId">The id of the parameter to delete</param>
        public void DeleteParameter(int testCaseParameterId)
        {
            const string METHOD_NAME = "DeleteParameter";
            Logger.LogEnteringEvent(CLASS_NAME + "::" + METHOD_NAME);

            try
            {
                this.Clear();
                // The delete goes through the TESTCASE_DELETE_PARAMETER command and matches on the
                // parameter id only, so one parameter row is removed per call.
                this.DeleteCustomCommand = "TESTCASE_DELETE_PARAMETER";
                this.PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.DeleteKey, testCaseParameterId));
                // The first argument names the dataset schema, and the second names the
                // TestCaseParameter table inside that schema.
                this.Delete("http://www.branonor.com/ElsaLix/DataSets/TestCaseDataSet.xsd", "TestCaseParameter");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent(CLASS_NAME + "::" + METHOD_NAME);
        }
    }
}
