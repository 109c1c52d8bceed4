using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Business;
using System.Data.Common;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Business logic for Test Steps (Scripted Tests) module
    /// </summary>
    /// <remarks>
    /// Note that we're using a hierarchical list to manage the Test Cases
    /// </remarks>
    public partial class TestCase : HierarchicalList
    {
        /// <summary>
        /// Enumeration holds the possible priorities a test case can have
        /// </summary>
        public enum TestCasePriority
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,
            /// <summary>
            /// Critical
            /// </summary>
            Critical = 1,
            /// <summary>
            /// High
            /// </summary>
            High = 2,
            /// <summary>
            /// Medium
            /// </summary>
            Medium = 3,
            /// <summary>
            /// Low
            /// </summary>
            Low = 4
        }

        #region Public Methods

        /// <summary>
        /// Deletes a test case from the database - purging it forever
        /// </summary>
        /// <param name="testCaseId">The Id of the test case to purge</param>
        /// <param name="userId"></param>
        /// <remarks>
        /// This deletes the test case and all of its child test cases, any linked tests and the test parameters
        /// </remarks>
        public void DeleteFromDatabase(int testCaseId, int userId)
        {
            // Purges the test case and, for a folder, every descendant, along with its runs,
            // attachments, custom properties, parameters, steps and the steps in other test cases
            // that link to it. The row goes for good and only a purge event is logged. The name in
            // METHOD_NAME differs from the method name, so log entries appear under
            // PurgeFromDatabase.
            const string METHOD_NAME = "Branonor.ElsaLix.Business.TestCase::PurgeFromDatabase()";
            Logger.LogEnteringEvent(METHOD_NAME);

            try
            {
                //First we need to get the parent indent level from test case id
                DataSets.TestCaseData testCaseDataSet = this.RetrieveByIdWithSteps(userId, testCaseId, true);
                // The indent level is read first because the reorder and rollup later both need
                // it after the row is gone. It stays null when no test case comes back.
                string parentIndentLevel = (testCaseDataSet.TestCase.Count > 0) ? testCaseDataSet.TestCase[0].IndentLevel : null;

                // When no test case comes back, nothing is deleted and no history is logged.
                if (testCaseDataSet.TestCase.Count > 0)
                {
                    // The project id is captured now because the row no longer exists by the time
                    // the reorder, rollup and coverage refresh run.
                    int projectId = testCaseDataSet.TestCase[0].ProjectId;

                    //If it's a folder we also need to select all children, recursively. Naturally
                    //this can result in a very big delete job - can't take the chance on the user
                    //borking the server.
                    if (testCaseDataSet.TestCase[0].FolderYn == "Y")
                    {
                        //retrieve all test cases with a higher indent level than this indent level that belong to the same 
                        //project in one fell swoop
                        DataSets.TestCaseData childItemsDataSet = this.RetrieveChildren(userId, projectId, parentIndentLevel, false, true);

                        //Loop through the collection deleting them.  
                        foreach (DataSets.TestCaseData.TestCaseRow row in childItemsDataSet.TestCase.Rows)
                        {
                            // Each child is purged through a recursive call, so each one runs its
                            // own transaction, reorder, rollup and history entry. Only direct
                            // children are purged here. A child that is itself a folder purges
                            // its own descendants.
                            this.DeleteFromDatabase(row.TestCaseId, userId);
                        }
                    }

                    //Delete the artifact's test runs
                    TestRun testRun = new TestRun();
                    // Runs, attachments, custom properties and parameters are deleted before the
                    // transaction starts. If the transaction later rolls back, these deletions
                    // stay done.
                    testRun.DeleteByTestCaseId(testCaseId);

                    //Delete the artifact's attachments
                    Attachment attachment = new Attachment();
                    attachment.DeleteByArtifactId(testCaseId, DataAccess.ArtifactType.TestCase);

                    //Delete the artifact's custom properties
                    CustomProperty customProperty = new CustomProperty();
                    customProperty.DeleteByArtifactId(testCaseId, DataAccess.ArtifactType.TestCase);

                    //Now delete parameters from other tables
                    this.DeleteParametersByTestCaseId(testCaseId);

                    //Get coverage and mapping information to update status afterwards

                    Release mappedRelease = new Release();
                    // The mapped releases and covered requirements are read before the delete,
                    // because they cannot be looked up once the test case is gone. Each is
                    // refreshed after the commit.
                    ReleaseData mappedReleases = mappedRelease.RetrieveMappedByTestCaseId(0, -1, testCaseId, false);
                    Requirement coverage = new Requirement();
                    RequirementData coveredRequirements = coverage.RetrieveCoveredByTestCaseId(0, -1, testCaseId, false);

                    //Now finally delete the test case itself as well as any test steps
                    //Use a transaction to ensure integrity
                    try
                    {
                        // The linking steps, the own steps, the test case row and the sibling
                        // renumbering either all commit or all roll back together.
                        base.BeginTransaction();

                        //Retrieve the linking test steps (it needs to be done inside the transaction)
                        //so that all of the linking test cases can be resatured.
                        DataSet linkedTestSteps = this.RetrieveLinkingTestSteps(testCaseId);
                        // These are steps in other test cases that point at this one. They are
                        // purged so that no step is left referencing a missing test case.
                        for (int i = 0; i < linkedTestSteps.Tables["LinkingTestSteps"].Rows.Count; i++)
                        {
                            // linkedTestCaseId is read but never used. Only the step id drives the
                            // delete.
                            int linkedTestCaseId = (int)linkedTestSteps.Tables["LinkingTestSteps"].Rows[i]["TestCaseId"];
                            int linkedTestStepId = (int)linkedTestSteps.Tables["LinkingTestSteps"].Rows[i]["TestStepId"];

                            //Remove from the database 
                            this.DeleteStepFromDatabase(userId, linkedTestStepId, false);
                        }

                        //Delete all of the test steps associated with this test case - cascades to linking
                        //test steps, attachments, etc.

                        for (int i = 0; i < testCaseDataSet.TestStep.Count; i++)
                        {
                            // The steps are the ones loaded before the transaction by
                            // RetrieveByIdWithSteps.
                            this.DeleteStepFromDatabase(userId, testCaseDataSet.TestStep[i].TestStepId, false);
                        }

                        //Prepare the delete properties needed to delete the test case
                        this.Clear();
                        // A custom stored command deletes by key alone, so no dataset row is
                        // needed for this test case.
                        this.DeleteCustomCommand = "TESTCASE_DELETE";
                        this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.DeleteKey, testCaseId));
                        // The first argument is the XML namespace of the typed dataset. It is a
                        // schema identifier, not a network call.
                        this.Delete("http://www.branonor.com/ElsaLix/DataSets/TestCaseDataSet.xsd", "TestCase");

                        //We also need to update the positional and indent level properties of the
                        //other test cases below this one.
                        this.ReorderTestCasesAfterDelete(userId, projectId, parentIndentLevel);

                        // The reorder must run before the commit, so that sibling positions never
                        // show a gap left by the deleted row.
                        base.CommitTransaction();
                    }
                    catch (Exception exception)
                    {
                        // A rollback here does not undo the runs, attachments, custom properties
                        // or parameters deleted before the transaction.
                        base.RollbackTransaction();
                        Logger.LogErrorEvent(METHOD_NAME, exception);
                        Logger.Flush();
                        // Rethrowing with "throw exception" resets the stack trace to this line.
                        // The outer catch logs the same error a second time.
                        throw exception;
                    }

                    //Next we need to update the rollup (must be done outside transaction)
                    this.RollupExecutionStatus(projectId, parentIndentLevel);

                    //Refresh the requirement coverage for the covered requirements
                    foreach (DataSets.RequirementData.RequirementRow req in coveredRequirements.Requirement)
                    {
                        // A requirement's coverage status changes once a covering test case is
                        // removed, so each covered requirement is refreshed.
                        coverage.RefreshCoverageStatus(projectId, req.RequirementId);
                    }

                    //Refresh the release test status for the mapped releases
                    foreach (DataSets.ReleaseData.ReleaseRow rel in mappedReleases.Release)
                    {
                        // Each mapped release's test status is refreshed because this test case no
                        // longer counts toward it.
                        mappedRelease.RefreshTestStatus(projectId, rel.ReleaseId);
                    }

                    //Finally log history
                    History historyChangeSet = new History();
                    // The history entry is a purge, not a deletion, so no undelete is possible.
                    historyChangeSet.LogPurge(
                            projectId,
                            userId,
                            DataAccess.ArtifactType.TestCase,
                            testCaseId,
                            DateTime.Now
                        );
                }
            }
            catch (Exception exception)
            {
                // This is the outer handler. It also catches errors that the inner catch has
                // already logged and rethrown.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Marks the current test case for deletion - but does not actually delete it.
        /// </summary>
        /// <param name="userId">The id of the user marking it as deleted</param>
        /// <param name="projectId">The id of the project the test case belongs to</param>
        /// <param name="testCaseId">The id of the test case that is being marked as deleted</param>
        public void MarkAsDeleted(int userId, int projectId, int testCaseId)
        {
            // Soft delete: the row and all of its descendants get IsDeleted set, but nothing is
            // removed from the database.
            const string METHOD_NAME = "Branonor.ElsaLix.Business.TestCase::MarkAsDeleted()";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Retrieve the item that is to be marked as deleted
            DataSets.TestCaseData testCaseDataSet = this.RetrieveById(userId, projectId, testCaseId, true);
            // When the test case is not found, nothing happens at all, with no error and no
            // history.
            if (testCaseDataSet.TestCase.Count > 0)
            {
                //First make any necessary updates to be child items
                this.CascadeDeleteFlagChange(userId, projectId, testCaseDataSet.TestCase[0].IndentLevel, true);

                //Mark the item as deleted in the dataset
                testCaseDataSet.TestCase[0].IsDeleted = true;

                //Mark the item for update in the database
                this.Clear();
                // Only IsDeleted and LastUpdateDate are written back. The other columns in the row
                // are left as they are.
                this.PropertyItems.Add(new DataAccessProperty("IsDeleted", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.UpdateData, DateTime.Now));
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                // The children are flagged before the parent, using the parent's indent level as
                // the prefix for the subtree.
                this.Update(testCaseDataSet, "TestCase", DataAccess.ArtifactType.TestCase, userId, null, true, false, null);

                //Now log the deletion in the history table
                History historyChangeSet = new History();
                // A deletion, unlike a purge, is logged as an undeletable event.
                historyChangeSet.LogDeletion(
                        projectId,
                        userId,
                        DataAccess.ArtifactType.TestCase,
                        testCaseId,
                        DateTime.Now
                    );

                //Finally, recalculate rollups
                this.RollupExecutionStatus(projectId, testCaseDataSet.TestCase[0].IndentLevel);
            }

            // Rolling up from the deleted row's indent level recalculates the counts of its parent
            // folder chain.
            Logger.LogExitingEvent(METHOD_NAME);
        }

        /// <summary>
        /// Undeletes the specified test case
        /// </summary>
        /// <param name="testcaseId">the Id of the test case to undelete</param>
        /// <param name="userId">The current user who is performing the undelete action</param>
        /// <param name="rollbackId">The rollback Id of the event to be undeleted</param>
        /// <param name="logHistory">log the event in the history changeset</param>
        /// <remarks>
        /// The child items are undeleted together with the item and
        /// we also need to handle the rollup status in case the item being deleted was within a folder
        /// </remarks>
        public void UnDelete(int testcaseId, int userId, int rollbackId, bool logHistory = true)
        {
            // Reverses MarkAsDeleted. It clears the flag on this test case and its descendants,
            // then rolls the status up again. Errors are logged and swallowed, so callers never
            // see a failure.
            const string METHOD_NAME = "Branonor.ElsaLix.Business.TestCase::UnDelete()";
            Logger.LogEnteringEvent(METHOD_NAME);

            // The id is bound as a parameter. Only IS_DELETED is reset, so LastUpdateDate is not
            // touched.
            string cmd = "UPDATE TST_TEST_CASE SET IS_DELETED = 0 WHERE TEST_CASE_ID = @id";
            this.Clear();
            PropertyItems.Add(new DataAccessProperty("id", DataAccessProperty.DataAccessPropertyType.UpdateKey, testcaseId));

            try
            {
                // The flag is cleared before RetrieveById, which may otherwise leave the row out
                // as deleted.
                ExecuteNonQuery(cmd, true);

                // get the id of the project for history logging
                DataSets.TestCaseData testCaseDataSet = this.RetrieveById(-1, -1, testcaseId, false);
                // When the test case is not found, the update has still run, but there is no
                // cascade, rollup or history.
                if (testCaseDataSet.TestCase.Count == 1)
                {
                    int projectId = testCaseDataSet.TestCase[0].ProjectId;

                    // cascade the deletion state change to child items
                    this.CascadeDeleteFlagChange(userId, projectId, testCaseDataSet.TestCase[0].IndentLevel, false);

                    // rollup execution status changes to the parent items
                    this.RollupExecutionStatus(projectId, testCaseDataSet.TestCase[0].IndentLevel);

                    // Callers pass false when the undelete is part of a rollback that records its
                    // own history.
                    if (logHistory)
                    {
                        History historyChangeSet = new History();
                        historyChangeSet.LogUnDeletion(projectId, userId, DataAccess.ArtifactType.TestCase, testcaseId, rollbackId, DateTime.Now);
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is not rethrown, so a partial undelete goes unreported to the
                // caller.
                Logger.LogErrorEvent(METHOD_NAME, exception);
            }

            Logger.LogExitingEvent(METHOD_NAME);
        }


        #endregion

        #region Protected methods
        /// <summary>
        /// Copies the coverage for one test case to another test case
        /// </summary>
        /// <param name="userId">the current user id</param>
        /// <param name="projectId">The Id of the project</param>
        /// <param name="sourceTestCaseId">The source test case Id</param>
        /// <param name="destTestCaseId">The unique Id of the destination test case just created</param>
        protected void CopyCoverage(int userId, int projectId, int sourceTestCaseId, int destTestCaseId)
        {
            //Instantiate the requirement BO
            Requirement requirementList = new Requirement();

            //Get the list of requirements covered by the original test case and extract the Ids into
            //a collection we can pass to the other assign... function
            List<int> coveredRequirements = new List<int>();
            // An empty coverage list is still passed to AddToTestCase.
            DataSets.RequirementData requirements = requirementList.RetrieveCoveredByTestCaseId(userId, projectId, sourceTestCaseId, false);
            for (int i = 0; i < requirements.Requirement.Count; i++)
            {
                coveredRequirements.Add(requirements.Requirement[i].RequirementId);
            }

            //Now associate any requirements with the test case
            requirementList.AddToTestCase(projectId, destTestCaseId, coveredRequirements);
        }

        /// <summary>
        /// Exports a list of unique test cases that are linked (directly or indirectly) by a
        /// test step to be exported
        /// </summary>
        /// <param name="userId">the id of the current user</param>
        /// <param name="sourceProjectId">The original source project Id</param>
        /// <param name="sourceTestCaseId">The current test case being processed</param>
        /// <param name="destProjectId">The destination project Id</param>
        /// <param name="destTestCaseId">The destination test case Id</param>
        /// <param name="exportedTestCases">A semi-populated data table of test cases to exported
        /// and their source and destination ids</param>
        /// <remarks>
        /// We cannot allow the export to fail midway through meaning we've only export part of the chain. What should
        /// happen is to only include undeleted test cases and skip the deleted ones (resulting in test steps with no text).
        /// </remarks>
        protected void ExportLinkedTestCases(int userId, int sourceProjectId, int sourceTestCaseId, int destProjectId, int destTestCaseId, DataTable exportedTestCases)
        {
            // Exports every test case that this test case's steps link to, directly or through
            // further links, by way of Export. The exportedTestCases table, keyed by source id,
            // prevents duplicate exports and cycles.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::ExportLinkedTestCases()");

            //Retrieve a copy of the test case with its child test steps for navigation purposes
            DataSets.TestCaseData testCaseDataSet = this.RetrieveByIdWithSteps(userId, sourceTestCaseId, false);

            for (int i = 0; i < testCaseDataSet.TestStep.Count; i++)
            {
                DataSets.TestCaseData.TestStepRow stepRow = testCaseDataSet.TestStep[i];

                //We only need to export those test steps that are linked to other test cases that
                //haven't already been exported
                if (!stepRow.IsLinkedTestCaseIdNull() && exportedTestCases.Rows.Find(stepRow.LinkedTestCaseId) == null)
                {
                    //Use a recursive call to the export function without committing (commit already handled by exporter
                    //and expects the import to be written all-in-one operation)
                    //Don't need to delete param values as this is a new test case

                    //If we cannot find the linked test case because it's been deleted, just ignore it
                    //and go onto the next one - don't want the work undone.
                    try
                    {
                        // Export is expected to add a row to exportedTestCases before it recurses,
                        // so the skip check above stops any loop.
                        this.Export(userId, sourceProjectId, stepRow.LinkedTestCaseId, destProjectId, exportedTestCases);
                    }
                    catch (ArtifactNotExistsException)
                    {
                        Branonor.ElsaLix.Common.Logger.LogWarningEvent("Branonor.ElsaLix.Business.TestCase::ExportLinkedTestCases()", "TestCase #" + stepRow.LinkedTestCaseId + " marked as deleted. Not exporting.");
                        // A deleted linked test case is skipped, so steps that link to it are left
                        // out of the export by ExportTestSteps.
                        continue;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::ExportLinkedTestCases()", exception);
                        // Any other failure aborts the whole export chain.
                        throw exception;
                    }
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::ExportLinkedTestCases()");
        }

        /// <summary>
        /// Exports a test case within the same system
        /// </summary>
        /// <param name="userId">the id of the current user</param>
        /// <param name="sourceProjectId">The original source project Id</param>
        /// <param name="sourceTestCaseId">The current test case being processed</param>
        /// <param name="destProjectId">The destination project Id</param>
        /// <param name="destTestCaseId">The destination test case Id</param>
        /// <param name="exportedTestCases">A semi-populated data table of test cases to exported
        /// and their source and destination ids</param>
        protected void ExportTestSteps(int userId, int sourceProjectId, int sourceTestCaseId, int destProjectId, int destTestCaseId, DataTable exportedTestCases)
        {
            //Retrieve a copy of the test case with its child test steps
            DataSets.TestCaseData testCaseDataSet = this.RetrieveByIdWithSteps(userId, sourceTestCaseId, false);

            // Rebuilds the source steps in destTestCaseId. Plain steps are copied with their
            // attachments. Links are remapped to the exported copies of their targets.
            for (int i = 0; i < testCaseDataSet.TestStep.Count; i++)
            {
                DataSets.TestCaseData.TestStepRow stepRow = testCaseDataSet.TestStep[i];

                // A step with no linked id is a plain step. Otherwise it is a link to another test
                // case.
                if (stepRow.IsLinkedTestCaseIdNull())
                {
                    //Get the expected result
                    string expectedResult = "";
                    // A null expected result or null sample data is stored as an empty string in
                    // the copy.
                    if (!stepRow.IsExpectedResultNull())
                    {
                        expectedResult = stepRow.ExpectedResult;
                    }

                    //Get the sample data
                    string sampleData = "";
                    if (!stepRow.IsSampleDataNull())
                    {
                        sampleData = stepRow.SampleData;
                    }

                    //It's a regular step, so insert a copy of it into the destination test case
                    int testStepId = this.InsertStep(userId, destTestCaseId, stepRow.Position, stepRow.Description, expectedResult, sampleData, false);

                    //Copy all attachments that are attached to the source test step, to the destination test step
                    Attachment attachment = new Attachment();
                    // This Copy overload takes both projects, because the attachments move across
                    // projects.
                    attachment.Copy(sourceProjectId, DataAccess.ArtifactType.TestStep, stepRow.TestStepId, destProjectId, testStepId);
                }
                else if (exportedTestCases.Rows.Find(stepRow.LinkedTestCaseId) != null)
                {
                    //It's a link so we need to relink it, matching the linked ids up
                    int sourceTestLinkId = stepRow.LinkedTestCaseId;

                    //Map to the test case that has been exported (links to test cases that were not exported are skipped)
                    int destTestLinkId = (int)exportedTestCases.Rows.Find(sourceTestLinkId)["DestId"];

                    //Copy all of the parameters for the test step(s)
                    Dictionary<string, string> parameterList = new Dictionary<string, string>();
                    DataSets.TestCaseData parameterValuesDataSet = this.RetrieveParameterValues(stepRow.TestStepId);
                    for (int j = 0; j < parameterValuesDataSet.TestStepParameter.Count; j++)
                    {
                        // Dictionary.Add throws on a repeated parameter name. CopyTestSteps guards
                        // against that, but this path does not.
                        parameterList.Add(parameterValuesDataSet.TestStepParameter[j].Name, parameterValuesDataSet.TestStepParameter[j].Value);
                    }

                    //Now save the test link, passing in the list we've just constructed of any linked parameter values
                    this.InsertLink(userId, destTestCaseId, -1, destTestLinkId, parameterList);
                }
            }
        }

        /// <summary>
        /// Copies the test steps associated with one test case to another test case
        /// </summary>
        /// <param name="userId">the id of the current user</param>
        /// <param name="projectId">The project Id</param>
        /// <param name="sourceTestCaseId">The id of the test case being copied</param>
        /// <param name="destTestCaseId">The id of the newly-created test case</param>
        /// <remarks>Will need a nested call to Attachments to copy attachments</remarks>
        protected void CopyTestSteps(int userId, int projectId, int sourceTestCaseId, int destTestCaseId)
        {
            //Retrieve a copy of the test case with its child test steps
            DataSets.TestCaseData testCaseDataSet = this.RetrieveByIdWithSteps(userId, sourceTestCaseId, false);

            // Copies steps within the same project. Links keep pointing at the original linked
            // test case, because the target is still valid here.
            for (int i = 0; i < testCaseDataSet.TestStep.Count; i++)
            {
                DataSets.TestCaseData.TestStepRow stepRow = testCaseDataSet.TestStep[i];

                if (stepRow.IsLinkedTestCaseIdNull())
                {
                    //Get the expected result
                    string expectedResult = "";
                    if (!stepRow.IsExpectedResultNull())
                    {
                        expectedResult = stepRow.ExpectedResult;
                    }

                    //Get the sample data
                    string sampleData = "";
                    if (!stepRow.IsSampleDataNull())
                    {
                        sampleData = stepRow.SampleData;
                    }

                    //It's a regular step, so insert a copy of it into the destination test case.
                    //Need to keep the same test step ordinal position value as the source
                    int testStepId = this.InsertStep(userId, destTestCaseId, stepRow.Position, stepRow.Description, expectedResult, sampleData, false);

                    //Copy any attachments associated with the step
                    Attachment attachment = new Attachment();
                    // Same-project overload: the attachments are copied to the new step under
                    // projectId.
                    attachment.Copy(projectId, DataAccess.ArtifactType.TestStep, stepRow.TestStepId, testStepId);
                }
                else
                {
                    //It's a link so we need to relink it, keeping the same linked test case
                    int destLinkId = stepRow.LinkedTestCaseId;

                    //Copy all of the unique parameters for the test step(s)
                    Dictionary<string, string> parameterList = new Dictionary<string, string>();
                    DataSets.TestCaseData parameterValuesDataSet = this.RetrieveParameterValues(stepRow.TestStepId);
                    for (int j = 0; j < parameterValuesDataSet.TestStepParameter.Count; j++)
                    {
                        // The first value for a parameter name wins. Later duplicates are ignored
                        // rather than throwing.
                        if (!parameterList.ContainsKey(parameterValuesDataSet.TestStepParameter[j].Name))
                        {
                            parameterList.Add(parameterValuesDataSet.TestStepParameter[j].Name, parameterValuesDataSet.TestStepParameter[j].Value);
                        }
                    }

                    //Now save the test link, passing in the list we've just constructed of any parameter values that should be unique
                    this.InsertLink(userId, destTestCaseId, -1, destLinkId, parameterList);
                }
            }
        }
        
        /// <summary>
        /// Takes the customized filter collection and creates a SQL clause with it
        /// </summary>
        /// <param name="filters">The filter collection</param>
        /// <returns>SQL Clause</returns>
        protected string CreateFiltersClause(Hashtable filters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::CreateFiltersClause");

            try
            {
                // Builds the clause by appending each filter's fragment. A null or empty hashtable
                // gives an empty string, so no filtering happens.
                string filtersClause = "";
                if (filters != null)
                {
                    //Get the dataset timple describing the datatable we're filtering
                    TestCaseData dataSet = new TestCaseData();

                    IDictionaryEnumerator enumerator = filters.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        //Get the current filter
                        string datasetColumnName = enumerator.Key.ToString();
                        object datasetFilterValue = enumerator.Value;

                        //For custom properties don't map to the SQL column names as they're already SQL field names
                        string sqlColumnName = "";
                        // A key with no dataset mapping, such as a custom property, keeps an empty
                        // sqlColumnName, and the generic helper is expected to use the key itself.
                        if (this.TableMappings["TestCase"].ColumnMappings.GetByDataSetColumn(datasetColumnName) != null)
                        {
                            sqlColumnName = this.TableMappings["TestCase"].ColumnMappings.GetByDataSetColumn(datasetColumnName).SourceColumn;
                        }

                        //Create the filter clause
                        filtersClause += CreateFiltersClauseGeneric(datasetColumnName, datasetFilterValue, sqlColumnName, dataSet.TestCase, "TST");
                    }
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::CreateFiltersClause");
                return filtersClause;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::CreateFiltersClause", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Used to ensure we don't screw up insertion indent levels
        /// </summary>
        /// <param name="userId">The current user id</param>
        /// <param name="projectId">The project id</param>
        /// <param name="indentLevel">The current indent level</param>
        private void ReorderTestCasesBeforeInsert(int userId, int projectId, string indentLevel)
        {
            // Before inserting at indentLevel, this shifts that slot and every later sibling,
            // along with their subtrees, down by one. For example, inserting at AAB turns AAB into
            // AAC and AAC into AAD, while AABAAA moves to AACAAA.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::ReorderTestCasesBeforeInsert");

            // An indent level is 3 characters per tree level, so its length must be a multiple of
            // 3 and at least 3. Shorter values throw in Substring.
            int numDigits = indentLevel.Length;
            //Indent level is made up of parent indent + last 3 digits
            string parentIndentLevel = indentLevel.Substring(0, numDigits - 3);
            // The last 3 characters are this item's slot among its siblings.
            string currentIndentLevel = indentLevel.Substring(numDigits - 3, 3);

            //Retrieve all test cases with the same parent indent level as the one being created and whose
            //current indent level is the same or greater. Must use an explicit search clause and sort in descending order or it will 
            //generate a circular constraint

            DataSets.TestCaseData dataSet = this.Retrieve(
                userId,
                projectId,
                "SUBSTRING(INDENT_LEVEL, 1, " + (numDigits - 3) + ") = '" + parentIndentLevel.Replace("'", "''") + "' AND SUBSTRING(INDENT_LEVEL, " + (numDigits - 3 + 1) + ", 3) >= '" + currentIndentLevel.Replace("'", "''") + "'  ORDER BY TST.INDENT_LEVEL DESC",
                true
                );

            //Now loop through each of the items
            foreach (DataSets.TestCaseData.TestCaseRow row in dataSet.TestCase.Rows)
            {
                //First extract the indent level, parent indent level, etc
                parentIndentLevel = row.IndentLevel.Substring(0, numDigits - 3);
                // The parent and slot are cut at the inserted item's depth, so descendants keep
                // their own deeper suffix in childIndentLevel.
                currentIndentLevel = row.IndentLevel.Substring(numDigits - 3, 3);
                string childIndentLevel = row.IndentLevel.Substring(numDigits, row.IndentLevel.Length - numDigits);

                //Now increment the indent level
                currentIndentLevel = TestCase.IncrementIndentLevel(currentIndentLevel);

                //Save the new indent level back into the row
                row.IndentLevel = parentIndentLevel + currentIndentLevel + childIndentLevel;
            }

            //Now update the positional data
            this.UpdatePositionalData(userId, dataSet);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::ReorderTestCasesBeforeInsert");
        }

        /// <summary>
        /// Used to ensure we don't screw up deletion indent levels
        /// </summary>
        /// <param name="userId">The current user id</param>
        /// <param name="projectId">The project id</param>
        /// <param name="indentLevel">The current indent level</param>
        private void ReorderTestCasesAfterDelete(int userId, int projectId, string indentLevel)
        {
            // After deleting at indentLevel, this shifts every later sibling and its subtree up by
            // one slot to close the gap. For example, AAC becomes AAB once AAB has been deleted.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::ReorderTestCasesAfterDelete");

            int numDigits = indentLevel.Length;

            //Indent level is made up of parent indent + last 3 digits
            string parentIndentLevel = indentLevel.Substring(0, numDigits - 3);
            // An indent level shorter than 3 characters throws here.
            string currentIndentLevel = indentLevel.Substring(numDigits - 3, 3);

            //Retrieve all test cases with the same parent indent level as the one being deleted and whose
            //current indent level is greater
            DataSets.TestCaseData dataSet = this.Retrieve(
                userId,
                projectId,
                "SUBSTRING(INDENT_LEVEL, 1, " + (numDigits - 3) + ") = '" + parentIndentLevel.Replace("'", "''") + "' AND SUBSTRING(INDENT_LEVEL, " + (numDigits - 3 + 1) + ", 3) > '" + currentIndentLevel.Replace("'", "''") + "' ORDER BY TST.INDENT_LEVEL ASC",
                true
                );

            //Now loop through each of the items
            foreach (DataSets.TestCaseData.TestCaseRow row in dataSet.TestCase.Rows)
            {
                //First extract the indent level, parent indent level, etc
                parentIndentLevel = row.IndentLevel.Substring(0, numDigits - 3);
                currentIndentLevel = row.IndentLevel.Substring(numDigits - 3, 3);
                string childIndentLevel = row.IndentLevel.Substring(numDigits, row.IndentLevel.Length - numDigits);

                //Now decrement the indent level
                currentIndentLevel = TestCase.DecrementIndentLevel(currentIndentLevel);

                //Save the new indent level back into the row
                row.IndentLevel = parentIndentLevel + currentIndentLevel + childIndentLevel;
            }

            //Now update the positional data
            this.UpdatePositionalData(userId, dataSet);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::ReorderTestCasesAfterDelete");
        }

        /// <summary>
        /// Updates the execution status associated with the test case, and then causes a rollup all
        /// the way to the root node
        /// </summary>
        /// <param name="testCaseId">The test case to update</param>
        /// <param name="executionStatusId">The new execution status</param>
        protected void UpdateTestCaseExecutionStatus(int testCaseId, int executionStatusId)
        {
            //First update the status for the test case - obviously no paging
            base.ExecuteNonQuery("UPDATE TST_TEST_CASE SET EXECUTION_STATUS_ID = " + executionStatusId + " WHERE TEST_CASE_ID = " + testCaseId, false);
            // The status is written straight to the row before the rollup, because the rollup
            // reads the peers from the database.
            DataSets.TestCaseData dataSet = this.RetrieveByIdWithSteps(0, testCaseId, false);
            if (dataSet.TestCase.Count > 0)
            {
                // Nothing is rolled up when the test case is not found.
                this.RollupExecutionStatus(dataSet.TestCase[0].ProjectId, dataSet.TestCase[0].IndentLevel);
            }
        }

        /// <summary>
        /// Changes the Y/N flag for test step associated with the test case to
        /// match whether there are any more test steps associated or not.
        /// </summary>
        /// <param name="testCaseId">Test case to update</param>
        /// <param name="hasSteps">Whether there are any test steps associated</param>
        protected void UpdateTestStepFlag(int testCaseId, bool hasSteps)
        {
            //Update the step flag - obviously no paging
            string testStepFlag = (hasSteps) ? "Y" : "N";
            // The values are integers and a fixed Y or N, so the concatenated SQL needs no
            // quoting.
            base.ExecuteNonQuery("UPDATE TST_TEST_CASE SET TEST_STEPS_YN = '" + testStepFlag + "' WHERE TEST_CASE_ID = " + testCaseId, false);
        }

        /// <summary>
        /// Handles the saving of test step positions into the database
        /// </summary>
        /// <param name="testCaseDataSet">Contains the collection of test steps
        /// with the correct positional order</param>
        protected void UpdateStepPositions(DataSets.TestCaseData testCaseDataSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::UpdateStepPositions");

            try
            {
                //Update the data in the database
                this.Clear();
                // Only Position is written, keyed by TestStepId. The dataset's row order is not
                // what sets the order.
                this.PropertyItems.Add(new DataAccessProperty("Position", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                this.Update(testCaseDataSet, "TestStep", DataAccess.ArtifactType.None, -1, null, false, false, null);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::UpdateStepPositions", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::UpdateStepPositions");
        }

        /// <summary>
        /// Handles the saving of updated positional data and user metadata when positions change
        /// </summary>
        /// <param name="testCaseDataSet">Contains the collection of test cases with the correct positional order</param>
        private void UpdatePositionalData(int userId, DataSets.TestCaseData testCaseDataSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::UpdatePositionalData");

            //Make a copy of the dataset to update the user metadata from
            DataSets.TestCaseData testCaseDataSet2 = (DataSets.TestCaseData)testCaseDataSet.Copy();

            try
            {
                //Update the data in the database
                this.Clear();
                this.PropertyItems.Add(new DataAccessProperty("IndentLevel", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("FolderYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                // This writes the new IndentLevel and FolderYn for every modified row.
                this.Update(testCaseDataSet, "TestCase", DataAccess.ArtifactType.None, -1, null, false, false, null);

                //Update the user metadata in the database - need to use a customized method so that we can handle
                //concurrency errors here and restore the user navigation metadata
                this.Clear();
                // The per-user expanded and visible flags are stored separately, keyed by test
                // case and user. A missing row for the user shows up as a concurrency error.
                this.UpdateCustomCommand = "TESTCASE_UPDATE_POSITIONAL";
                this.PropertyItems.Add(new DataAccessProperty("ExpandedYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("VisibleYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                this.PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey, userId));
                this.Update(testCaseDataSet2, "TestCase", DataAccess.ArtifactType.None, -1, null, false, false, null);
            }
            catch (DataAccessConcurrencyException)
            {
                // The fallback inserts or restores the user's navigation rows for the items whose
                // update matched nothing.
                Logger.LogTraceEvent("Branonor.ElsaLix.Business.TestCase::UpdatePositionalData", "Need to insert new user navigation metadata");

                //Attempt to restore/insert the user navigation metadata with this specific test case
                this.Clear();
                this.UpdateCustomCommand = "TESTCASE_UPDATE_POSITIONAL_2";
                // TestCaseId is data here rather than a key, because the command creates the user
                // metadata row.
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("ExpandedYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("VisibleYn", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.UpdateKey, userId));
                try
                {
                    this.Update(testCaseDataSet2, "TestCase", DataAccess.ArtifactType.None, -1, null, false, false, null);
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::UpdatePositionalData", exception);
                    Logger.Flush();
                    throw exception;
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::UpdatePositionalData", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::UpdatePositionalData");
        }

        /// <summary>
        /// Used to list steps in test cases that are linked to a specific 
        /// linked test case id
        /// </summary>
        /// <param name="linkedTestCaseId">the linked test case id</param>
        /// <returns>dataset</returns>
        protected DataSet RetrieveLinkingTestSteps(int linkedTestCaseId)
        {
            // Returns a LinkingTestSteps table of TestStepId and TestCaseId for every step that
            // links to linkedTestCaseId, ordered by test case and then step.
            DataSet dataSet = new DataSet();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveLinkingTestSteps");

            try
            {
                this.SelectCommand = "SELECT" +
                     "\tTEST_STEP_ID AS TestStepId, TEST_CASE_ID AS TestCaseId" +
                     " FROM" +
                     "\tTST_TEST_STEP" +
                     " WHERE" +
                     "\tLINKED_TEST_CASE_ID = " + linkedTestCaseId + " ORDER BY TEST_CASE_ID, TEST_STEP_ID";
                // Deleted test cases are not filtered out, so a purge also removes steps in
                // soft-deleted test cases.
                this.Fill(dataSet, "LinkingTestSteps");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveLinkingTestSteps", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveLinkingTestSteps");
            return dataSet;
        }

        /// <summary>
        /// Retrieve the parent test case
        /// </summary>
        /// <param name="userId">The user id of the current user</param>
        /// <param name="projectId">The Id of the project</param>
        /// <param name="indentLevel">The indent level of the child item</param>
        private DataSets.TestCaseData RetrieveParent(int userId, int projectId, string indentLevel)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParent");
            DataSets.TestCaseData testCaseDataSet;
            try
            {
                // The parent's indent level is the child's minus its last 3 characters. For a
                // top-level item this is an empty string.
                string parentIndentLevel = indentLevel.Substring(0, indentLevel.Length - 3);
                testCaseDataSet = this.Retrieve(userId, projectId, "TST.INDENT_LEVEL = '" + parentIndentLevel.Replace("'", "''") + "'", true);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParent", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveParent");

            return testCaseDataSet;
        }

        /// <summary>
        /// Roll up the execution status of parent test cases
        /// </summary>
        /// <param name="projectId">the current project</param>
        /// <param name="testCaseIndentLevel">the indent level of the original element</param>
        /// <remarks>Scenarios
        /// If we're updating either JUST the execution status or moving/deleting/undeleting
        /// a test case to or from a folder then only the parent need be updated
        /// </remarks>
        internal protected void RollupExecutionStatus(int projectId, string testCaseIndentLevel)
        {
            // Recomputes a folder's status counts and earliest execution date from its direct
            // children, then recurses up to the root. Each level reads the counts already stored
            // in the level below.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RollupExecutionStatus");

            //We need the current test case and it's peers (for aggregation purposes)
            //up to and including the parent of the current test case
            DataSets.TestCaseData testCaseDataSet = this.RetrievePeersAndParent(0, projectId, testCaseIndentLevel, true, false);
            if (testCaseDataSet.TestCase.Count > 0)
            {
                //make sure the indent level is shorter than the original node - if not, can abort (at root)
                if (testCaseDataSet.TestCase[0].IndentLevel.Length < testCaseIndentLevel.Length)
                {
                    //Store the date and execution status values
                    DateTime executionDate = DataAccess.NullParameterDateTime;
                    // The counts restart at zero on every call. Stale values are replaced, never
                    // added to.
                    int folderCountPassed = 0;
                    int folderCountFailed = 0;
                    int folderCountCaution = 0;
                    int folderCountBlocked = 0;
                    int folderCountNotRun = 0;
                    int folderCountNotApplicable = 0;

                    // The loop starts at 1 to skip the parent row itself.
                    for (int i = 1; i < testCaseDataSet.TestCase.Count; i++)
                    {
                        //First get the earliest execution date of the child items
                        if (!testCaseDataSet.TestCase[i].IsExecutionDateNull())
                        {
                            // NullParameterDateTime marks "no date yet", so the first non-null
                            // child date is taken as is. A parent whose children have no dates
                            // ends up with a null date.
                            if (executionDate == DataAccess.NullParameterDateTime)
                            {
                                executionDate = testCaseDataSet.TestCase[i].ExecutionDate;
                            }
                            else
                            {
                                if (testCaseDataSet.TestCase[i].ExecutionDate < executionDate)
                                {
                                    executionDate = testCaseDataSet.TestCase[i].ExecutionDate;
                                }
                            }
                        }

                        //Now consider any folder child statuses
                        if (testCaseDataSet.TestCase[i].FolderYn == "Y")
                        {
                            // A subfolder adds in its own stored totals, so one test case three
                            // levels down still counts once at each ancestor.
                            folderCountPassed += testCaseDataSet.TestCase[i].FolderCountPassed;
                            folderCountFailed += testCaseDataSet.TestCase[i].FolderCountFailed;
                            folderCountCaution += testCaseDataSet.TestCase[i].FolderCountCaution;
                            folderCountBlocked += testCaseDataSet.TestCase[i].FolderCountBlocked;
                            folderCountNotRun += testCaseDataSet.TestCase[i].FolderCountNotRun;
                            folderCountNotApplicable += testCaseDataSet.TestCase[i].FolderCountNotApplicable;
                        }
                        else
                        {
                            // A status outside these six values is not counted anywhere. Its
                            // parent's totals then add up to fewer than its children.
                            switch (testCaseDataSet.TestCase[i].ExecutionStatusId)
                            {
                                case (int)Branonor.ElsaLix.Business.TestRun.TestRunStatusEnum.Passed:
                                    folderCountPassed++;
                                    break;

                                case (int)Branonor.ElsaLix.Business.TestRun.TestRunStatusEnum.Failed:
                                    folderCountFailed++;
                                    break;

                                case (int)Branonor.ElsaLix.Business.TestRun.TestRunStatusEnum.Caution:
                                    folderCountCaution++;
                                    break;

                                case (int)Branonor.ElsaLix.Business.TestRun.TestRunStatusEnum.Blocked:
                                    folderCountBlocked++;
                                    break;

                                case (int)Branonor.ElsaLix.Business.TestRun.TestRunStatusEnum.NotRun:
                                    folderCountNotRun++;
                                    break;

                                case (int)Branonor.ElsaLix.Business.TestRun.TestRunStatusEnum.NA:
                                    folderCountNotApplicable++;
                                    break;
                            }
                        }
                    }

                    //Now we need to update the parent row with the new statuses
                    testCaseDataSet.TestCase[0].FolderCountPassed = folderCountPassed;
                    testCaseDataSet.TestCase[0].FolderCountFailed = folderCountFailed;
                    testCaseDataSet.TestCase[0].FolderCountCaution = folderCountCaution;
                    testCaseDataSet.TestCase[0].FolderCountBlocked = folderCountBlocked;
                    testCaseDataSet.TestCase[0].FolderCountNotRun = folderCountNotRun;
                    testCaseDataSet.TestCase[0].FolderCountNotApplicable = folderCountNotApplicable;
                    if (executionDate == DataAccess.NullParameterDateTime)
                    {
                        testCaseDataSet.TestCase[0].SetExecutionDateNull();
                    }
                    else
                    {
                        testCaseDataSet.TestCase[0].ExecutionDate = executionDate;
                    }
                    // This writes the parent row, and any test steps in the dataset, before
                    // recursing, so the next level up reads the new totals.
                    UpdateExecutionData(testCaseDataSet);

                    //We need to recurse until we reach the root node
                    if (testCaseDataSet.TestCase[0].IndentLevel.Length > 3)
                    {
                        RollupExecutionStatus(projectId, testCaseDataSet.TestCase[0].IndentLevel);
                    }
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RollupExecutionStatus");
        }

        /// <summary>
        /// Writes the execution status, the six folder counts and the execution date for each
        /// changed test case row, then the execution status of any changed step rows. Only modified
        /// rows are sent.
        /// </summary>
        internal protected void UpdateExecutionData(DataSets.TestCaseData testCaseDataSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::UpdateExecutionData");

            try
            {
                //Update the data in the database
                this.Clear();
                this.PropertyItems.Add(new DataAccessProperty("ExecutionStatusId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("FolderCountPassed", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("FolderCountFailed", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("FolderCountCaution", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("FolderCountBlocked", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("FolderCountNotRun", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("FolderCountNotApplicable", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("ExecutionDate", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                // Unlike UpdatePositionalData, this call passes true as the seventh argument. Its
                // effect is decided inside Update.
                this.Update(testCaseDataSet, "TestCase", DataAccess.ArtifactType.TestCase, -1, null, false, true, null);

                //Update the test step(s) if they've changed
                this.Clear();
                this.PropertyItems.Add(new DataAccessProperty("ExecutionStatusId", DataAccessProperty.DataAccessPropertyType.UpdateData));
                this.PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.UpdateKey));
                // An empty TestStep table, as in the rollup dataset, makes this update a no-op.
                this.Update(testCaseDataSet, "TestStep", DataAccess.ArtifactType.None, -1, null, false, false, null);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::UpdateExecutionData", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::UpdateExecutionData");
        }
        #endregion
    }
}
