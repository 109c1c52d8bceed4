using System;
using System.Data;
using System.Web;
using System.Collections.Generic;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataAccess;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.Business
{
    public partial class TestCase : HierarchicalList
    {
        /// <summary>
        /// Exports the specified test case into the destination project (preserving indent levels)
        /// </summary>
        /// <param name="userId">The user we're impersonating</param>
        /// <param name="sourceProjectId">The source project</param>
        /// <param name="destProjectId">The destination project</param>
        /// <param name="sourceTestCaseId">The ID of the test case in the source project</param>
        /// <remarks>If the test case is in a folder, we want to copy all the items in that folder as well</remarks>
        public int Export(int userId, int sourceProjectId, int sourceTestCaseId, int destProjectId)
        {
            //Create a DataTable to track exported folders
            DataTable exportedTestCases = new DataTable();
            // SourceId is the primary key, so a test case reaching this table twice throws a
            // ConstraintException rather than being exported twice.
            DataColumn sourceIdColumn = exportedTestCases.Columns.Add("SourceId", typeof(int));
            exportedTestCases.Columns.Add("DestId", typeof(int));
            // The table maps each source test case ID to its new ID in the destination project. It
            // is filled by the recursive overload and then read to remap the steps and links.
            exportedTestCases.PrimaryKey = new DataColumn[] { sourceIdColumn };

            //Export the test case and its children
            int newTestCaseId = Export(userId, sourceProjectId, sourceTestCaseId, destProjectId, exportedTestCases);

            //Now copy across the test steps we exported
            for (int i = 0; i < exportedTestCases.Rows.Count; i++)
			{
                int sourceTestCaseId2 = (int)exportedTestCases.Rows[i]["SourceId"];
                int destTestCaseId2 = (int)exportedTestCases.Rows[i]["DestId"];

                //Copy across the test steps
                this.ExportTestSteps(userId, sourceProjectId, sourceTestCaseId2, destProjectId, destTestCaseId2, exportedTestCases);
			}

            return newTestCaseId;
        }

        /// <summary>
        /// Responsible for recursively exporting a test case and all its descendants (if folder)
        /// </summary>
        /// <param name="userId">The user we're impersonating</param>
        /// <param name="sourceProjectId">The source project we're exporting from</param>
        /// <param name="destProjectId">The destination project we're exporting to</param>
        /// <param name="sourceTestCaseId">The ID of the test case in the source project</param>
        /// <param name="exportedTestCases">The datatable containing the list of already exported artifacts</param>
        /// <returns>The new id of the source test case in the new project</returns>
        protected int Export(int userId, int sourceProjectId, int sourceTestCaseId, int destProjectId, DataTable exportedTestCases)
        {
            // Exports one test case, or one folder with all of its descendants. Every item created
            // is recorded in exportedTestCases. Steps are copied by the public overload, not here.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Export()");

            try
            {
                //First we need to get the details of the source test case
                TestCaseData sourceTestCases = this.RetrieveById(userId, sourceProjectId, sourceTestCaseId, false);
                // This indent level is the base that is stripped from each descendant's indent
                // level and replaced with the new folder's base.
                string sourceIndentLevel = sourceTestCases.TestCase[0].IndentLevel;

                //Retrieve all the child artifacts for that test case
                TestCaseData destTestCases = null;
                if (sourceTestCases.TestCase[0].FolderYn == "Y")
                {
                    // Descendants are only fetched for folders. For a plain test case
                    // destTestCases stays null and the loop over it further down is skipped.
                    destTestCases = this.RetrieveChildren(userId, sourceProjectId, sourceIndentLevel, true, false);
                }

                //Now we need to create a new destination test case and then copy all of the sub-artifects
                int authorId = sourceTestCases.TestCase[0].AuthorId;
                // A null owner, priority or duration is passed as -1, and a null description as an
                // empty string. These are the values Insert and InsertFolder receive when a field
                // is absent.
                int ownerId = ((sourceTestCases.TestCase[0].IsOwnerIdNull()) ? -1 : sourceTestCases.TestCase[0].OwnerId);
                string description = ((sourceTestCases.TestCase[0].IsDescriptionNull()) ? "" : sourceTestCases.TestCase[0].Description);
                int priorityId = ((sourceTestCases.TestCase[0].IsTestCasePriorityIdNull()) ? -1 : sourceTestCases.TestCase[0].TestCasePriorityId);
                int estimatedDuration = ((sourceTestCases.TestCase[0].IsEstimatedDurationNull()) ? -1 : sourceTestCases.TestCase[0].EstimatedDuration);

                //The workflow data cannot be exported, since the target project may have a difference set of workflows!

                //Insert into the new project, windows user and override creator
                int newTestCaseId;
                // Workflow data is not carried over. Folders use InsertFolder, which takes no
                // active flag or estimated duration.
                if (sourceTestCases.TestCase[0].FolderYn == "Y")
                {
                    // -1 as the parent places the exported item at the top level of the
                    // destination project. The descendants below are then positioned relative to
                    // its new indent level.
                    newTestCaseId = InsertFolder(userId, destProjectId, -1, authorId, ownerId, sourceTestCases.TestCase[0].Name, description, priorityId);
                }
                else
                {
                    newTestCaseId = this.Insert(userId, destProjectId, -1, authorId, ownerId, sourceTestCases.TestCase[0].Name, description, (sourceTestCases.TestCase[0].ActiveYn == "Y"), priorityId, estimatedDuration);
                }
                
                //Now create a new row in the exported artifact data table
                DataRow exportedTestCase = exportedTestCases.NewRow();
                // The top-level item is recorded before its descendants, so it is the first row
                // the public overload processes.
                exportedTestCase["SourceId"] = sourceTestCaseId;
                exportedTestCase["DestId"] = newTestCaseId;
                exportedTestCases.Rows.Add(exportedTestCase);

                //Now we need to copy the parameters
                TestCaseData testCaseParameters = RetrieveParameters(sourceTestCaseId);
                // Parameters are copied only for the top-level item. The descendants inserted in
                // the loop below get no parameter copy here.
                for (int i = 0; i < testCaseParameters.TestCaseParameter.Count; i++)
                {
                    string defaultValue = "";
                    if (!testCaseParameters.TestCaseParameter[i].IsDefaultValueNull())
                    {
                        defaultValue = testCaseParameters.TestCaseParameter[i].DefaultValue;
                    }
                    InsertParameter(newTestCaseId, testCaseParameters.TestCaseParameter[i].Name, defaultValue);
                }
                
                //Now we need to copy the attachments associated with the test case
                Attachment attachmentManager = new Attachment();
                // This overload of Copy takes both project IDs because the attachments move across
                // projects.
                attachmentManager.Copy(sourceProjectId, ArtifactType.TestCase, sourceTestCaseId, destProjectId, newTestCaseId);

                //Now we need to get the details of the newly inserted test case so we can substitute the new indent level rep
                TestCaseData destTestCase = this.RetrieveById(userId, destProjectId, newTestCaseId, false);
                string destIndentLevel = destTestCase.TestCase[0].IndentLevel;
                
                //Now we need loop through each of the sub-artifacts (if folder) - the sql retrieve procedures return them in order
                if (sourceTestCases.TestCase[0].FolderYn == "Y")
                {
                    // The rows arrive ordered by indent level, so each parent folder is created
                    // before any child that is placed under it.
                    foreach (TestCaseData.TestCaseRow testCaseRow in destTestCases.TestCase)
                    {
                        string description2 = ((testCaseRow.IsDescriptionNull()) ? "" : testCaseRow.Description);
                        int ownerId2 = ((testCaseRow.IsOwnerIdNull()) ? -1 : testCaseRow.OwnerId);
                        int priorityId2 = ((testCaseRow.IsTestCasePriorityIdNull()) ? -1 : testCaseRow.TestCasePriorityId);
                        int estimatedDuration2 = ((testCaseRow.IsEstimatedDurationNull()) ? -1 : testCaseRow.EstimatedDuration);
                        // This is the descendant's full indent level in the source tree, which
                        // starts with the folder's own level sourceIndentLevel.
                        string sourceIndentLevel2 = testCaseRow.IndentLevel;

                        //Now we need to replace the root indent with the indent of the new test case
                        string destIndentLevel2 = HierarchicalList.ReplaceIndentLevelBase(sourceIndentLevel2, sourceIndentLevel, destIndentLevel);

                        //Insert into the destination project
                        int exportedTestCaseId2;
                        // The child is inserted at an explicit indent level rather than under a
                        // parent ID. This relies on the rebased level being free in the
                        // destination tree.
                        if (testCaseRow.FolderYn == "Y")
                        {
                            exportedTestCaseId2 = InsertFolder(userId, destProjectId, destIndentLevel2, testCaseRow.AuthorId, ownerId2, testCaseRow.Name, description2, priorityId2);
                        }
                        else
                        {
                            exportedTestCaseId2 = this.Insert(userId, destProjectId, destIndentLevel2, testCaseRow.AuthorId, ownerId2, testCaseRow.Name, description2, (testCaseRow.ActiveYn == "Y"), priorityId2, estimatedDuration2);
                        }

                        //Add into the exported artifacts datatable
                        DataRow exportedTestCase2 = exportedTestCases.NewRow();
                        // Descendants are recorded too, so their steps and links are remapped once
                        // the whole tree exists.
                        exportedTestCase2["SourceId"] = testCaseRow.TestCaseId;
                        exportedTestCase2["DestId"] = exportedTestCaseId2;
                        exportedTestCases.Rows.Add(exportedTestCase2);

                        //Now we need to copy the attachments associated with the test case
                        attachmentManager.Copy(sourceProjectId, ArtifactType.TestCase, testCaseRow.TestCaseId, destProjectId, exportedTestCaseId2);
                    }
                }

                //Now we need to loop through and copy across all the coverage, but only for those test cases that we exported
                for (int i = 0; i < exportedTestCases.Rows.Count; i++)
                {
                    int sourceTestCaseId2 = (int)exportedTestCases.Rows[i]["SourceId"];
                    int destTestCaseId2 = (int)exportedTestCases.Rows[i]["DestId"];

                    //Copy across the linked test cases
                    this.ExportLinkedTestCases(userId, sourceProjectId, sourceTestCaseId2, destProjectId, destTestCaseId2, exportedTestCases);
                }
                
                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Export()");
                return newTestCaseId;
            }
            catch(Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Export()", exception);
                Logger.Flush();
                // `throw exception` resets the stack trace to this method. The error has already
                // been logged and flushed with the original trace.
                throw exception;
            }
        }

        /// <summary>
        /// Allows a test case to be copied in the same project
        /// </summary>
        /// <param name="destTestCaseId">The destination test case to add the copy under (-1 for top level)</param>
        public int Copy(int userId, int projectId, int sourceTestCaseId, int destTestCaseId)
        {
            // Copies a test case, or a folder and its descendants, within the same project. The
            // top-level copy's name gets CopiedArtifactNamePrefix, while descendants keep their
            // names. Returns the new top-level ID.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Copy");

            try
            {
                TestCaseData sourceTestCase = RetrieveById(userId, projectId, sourceTestCaseId, false);
                string indentLevel = sourceTestCase.TestCase[0].IndentLevel;
                
                //Retrieve all the descendants if a folder
                TestCaseData testCases = null;
                if (sourceTestCase.TestCase[0].FolderYn == "Y")
                {
                    // The descendant list is taken before any insert, so the copies created below
                    // never show up in the set being copied.
                    testCases = RetrieveChildren(userId, projectId, indentLevel, true, false);
                }

                //Create the new test case
                int authorId = sourceTestCase.TestCase[0].AuthorId;
                int ownerId = ((sourceTestCase.TestCase[0].IsOwnerIdNull()) ? -1 : sourceTestCase.TestCase[0].OwnerId);
                string description = ((sourceTestCase.TestCase[0].IsDescriptionNull()) ? "" : sourceTestCase.TestCase[0].Description);
                int priorityId = ((sourceTestCase.TestCase[0].IsTestCasePriorityIdNull()) ? -1 : sourceTestCase.TestCase[0].TestCasePriorityId);
                int estimatedDuration = ((sourceTestCase.TestCase[0].IsEstimatedDurationNull()) ? -1 : sourceTestCase.TestCase[0].EstimatedDuration);
                //The workflow data cannot be copied, since it may conflict with the new workflow details.

                int copiedTestCaseId;
                if (sourceTestCase.TestCase[0].FolderYn == "Y")
                {
                    // destTestCaseId is the parent to insert under, and -1 means top level.
                    copiedTestCaseId = InsertFolder(userId, projectId, destTestCaseId, authorId, ownerId, CopiedArtifactNamePrefix + sourceTestCase.TestCase[0].Name, description, priorityId);
                }
                else
                {
                    copiedTestCaseId = this.Insert(userId, projectId, destTestCaseId, authorId, ownerId, CopiedArtifactNamePrefix + sourceTestCase.TestCase[0].Name, description, (sourceTestCase.TestCase[0].ActiveYn == "Y"), priorityId, estimatedDuration);
                }

                //Get the parameters for the new test case and insert them
                TestCaseData testCaseParameters = RetrieveParameters(sourceTestCaseId);
                for (int i = 0; i < testCaseParameters.TestCaseParameter.Count; i++)
                {
                    string defaultValue = "";
                    if (!testCaseParameters.TestCaseParameter[i].IsDefaultValueNull())
                    {
                        defaultValue = testCaseParameters.TestCaseParameter[i].DefaultValue;
                    }
                    InsertParameter(copiedTestCaseId, testCaseParameters.TestCaseParameter[i].Name, defaultValue);
                }

                //Copy across the coverage
                CopyCoverage(userId, projectId, sourceTestCaseId, copiedTestCaseId);

                // Copy across the test steps.
                this.CopyTestSteps(userId, projectId, sourceTestCaseId, copiedTestCaseId);

                //Copy across the properties
                CustomProperty customPropertyManager = new CustomProperty();
                customPropertyManager.Copy(projectId, sourceTestCaseId, copiedTestCaseId, ArtifactType.TestCase, userId);

                //Copy across the attachments
                Attachment attachmentManager = new Attachment();
                // The single-project overload of Attachment.Copy is used here because source and
                // destination share a project.
                attachmentManager.Copy(projectId, ArtifactType.TestCase, sourceTestCaseId, copiedTestCaseId);

                //Now need to update the indent levels of the new test case and all its descendents

                //Retrieve the new folder and its indent level
                TestCaseData newTestCase = RetrieveById(userId, projectId, copiedTestCaseId, false);
                string newIndentLevel = newTestCase.TestCase[0].IndentLevel;
                if (sourceTestCase.TestCase[0].FolderYn == "Y")
                {
                    // The variables ownerId, description, priorityId and estimatedDuration from
                    // the top-level item are reused for each child. Every field is reassigned
                    // first, so no value leaks across iterations.
                    foreach (TestCaseData.TestCaseRow testCaseRow in testCases.TestCase)
                    {
                        ownerId = ((testCaseRow.IsOwnerIdNull()) ? -1 : testCaseRow.OwnerId);
                        description = ((testCaseRow.IsDescriptionNull()) ? "" : testCaseRow.Description);
                        priorityId = ((testCaseRow.IsTestCasePriorityIdNull()) ? -1 : testCaseRow.TestCasePriorityId);
                        estimatedDuration = ((testCaseRow.IsEstimatedDurationNull()) ? -1 : testCaseRow.EstimatedDuration);

                        string currentIndentLevel = testCaseRow.IndentLevel;
                        // This rebases each descendant from the source folder's level onto the
                        // copy's level, keeping its position relative to the folder.
                        string newRelIndentLevel = HierarchicalList.ReplaceIndentLevelBase(currentIndentLevel, indentLevel, newIndentLevel);

                        int newChildTestCaseId;
                        if (testCaseRow.FolderYn == "Y")
                        {
                            newChildTestCaseId = InsertFolder(userId, projectId, newRelIndentLevel, testCaseRow.AuthorId, ownerId, testCaseRow.Name, description, priorityId);
                        }
                        else
                        {
                            newChildTestCaseId = this.Insert(userId, projectId, newRelIndentLevel, testCaseRow.AuthorId, ownerId, testCaseRow.Name, description, (testCaseRow.ActiveYn == "Y"), priorityId, estimatedDuration);
                        }

                        //Copy across the coverage
                        CopyCoverage(userId, projectId, testCaseRow.TestCaseId, newChildTestCaseId);
                        
                        // Copy across the test steps.
                        this.CopyTestSteps(userId, projectId, testCaseRow.TestCaseId, newChildTestCaseId);

                        //Copy across the properties
                        customPropertyManager.Copy(projectId, testCaseRow.TestCaseId, newChildTestCaseId, ArtifactType.TestCase, userId);

                        //Copy across the attachments
                        attachmentManager.Copy(projectId, ArtifactType.TestCase, testCaseRow.TestCaseId, newChildTestCaseId);
                    }
                }
                
                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Copy");
                return copiedTestCaseId;
            }
            catch(Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Copy", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Moves an test case from its current location to directly after the specified
        /// location. The specified folder can be in a completely different location in
        /// the tree - it will be moved automatically.
        /// </summary>
        /// <param name="projectId">The id of the containing project</param>
        /// <param name="sourceTestCaseId">The source test case</param>
        /// <param name="destTestCaseId">The destination test case (-1 for top level)</param>
        /// <remarks>It's assumed that all items already have valid indentLevels</remarks>
        public void Move(int userId, int projectId, int sourceTestCaseId, int destTestCaseId)
        {
            // Moves a test case, or a folder with its descendants, to the position of
            // destTestCaseId, or after the last top-level folder (or first at top level if there
            // is none) when that is -1. All indent
            // changes happen in one transaction, and the rollups run after the commit.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Move");

            try
            {
                // This is the ID of an item left at the old location, used after the commit to
                // recalculate the rollup at the old position. It stays -1 if no such item is
                // found.
                int oldSiblingTestCaseId = -1;
                string newIndentLevel = "";
                string oldIndentLevel = "";

                //Everything is done inside a transaction going forward
                TestCaseData testCase;
                TestCaseData destinationTestCase;

                try
                {
                    // The destination reorder, the rebasing of the moved item and the closing of
                    // the gap are committed or rolled back together, so the tree is never left
                    // with duplicate or missing levels.
                    BeginTransaction();

                    testCase = this.RetrieveById(userId, projectId, sourceTestCaseId, true);
                    oldIndentLevel = testCase.TestCase[0].IndentLevel;

                    //Calculate the new indent level of the moved item based on the destination
                    if (destTestCaseId == -1)
                    {
                        //See if we have any top level folders currently
                        destinationTestCase = this.Retrieve(
                            userId,
                            projectId,
                            "VISIBLE_YN = 'Y' AND FOLDER_YN = 'Y'  AND LEN(INDENT_LEVEL) <= 3 " +
                            "ORDER BY INDENT_LEVEL DESC",
                            1,
                            true);
                        if (destinationTestCase.TestCase.Count > 0)
                        {
                            //Place it after the last top level folder
                            newIndentLevel = HierarchicalList.IncrementIndentLevel(destinationTestCase.TestCase[0].IndentLevel);
                            this.ReorderTestCasesBeforeInsert(userId, projectId, newIndentLevel);
                        }
                        else
                        {
                            //No top level folders, so place it before the first top level item
                            destinationTestCase = this.Retrieve(
                                userId,
                                projectId,
                                "LEN(INDENT_LEVEL) <= 3 ORDER BY INDENT_LEVEL ASC",
                                1,
                                true);
                            newIndentLevel = destinationTestCase.TestCase[0].IndentLevel;
                            this.ReorderTestCasesBeforeInsert(userId, projectId, newIndentLevel);
                        }
                    }
                    else
                    {
                        //Reorder the remaining test cases
                        destinationTestCase = this.RetrieveById(userId, projectId, destTestCaseId, true);
                        if (destinationTestCase.TestCase.Count == 0)
                        {
                            throw new Exception("Cannot retrieve destination testCase");
                        }
                        else
                        {
                            newIndentLevel = destinationTestCase.TestCase[0].IndentLevel;
                        }
                        // Items from the destination level onward are shifted to free that level
                        // for the moved item, which then takes newIndentLevel exactly.
                        this.ReorderTestCasesBeforeInsert(userId, projectId, newIndentLevel);
                    }

                    //Calculate the old indent level of the item
                    //If we are moving backwards to an earlier position (and the same parent),
                    //we need to get the newIndentLevel AFTER the new position has been reordered first
                    testCase = this.RetrieveById(userId, projectId, sourceTestCaseId, true);
                    oldIndentLevel = testCase.TestCase[0].IndentLevel;


                    //Now get the list of subitems
                    TestCaseData testCases = null;
                    if (testCase.TestCase[0].FolderYn == "Y")
                    {
                        // The descendants are fetched using the source's level after the shift, so
                        // they match what is currently stored.
                        testCases = this.RetrieveChildren(userId, projectId, oldIndentLevel, true, true);

                        //Need to find the highest level item that is not in the same indent level
                        //(where a sibling of the moving item or its descendants were)                    
                        int newRootIndentLevel = oldIndentLevel.Length - 3;
                        // Single quotes in the prefix are doubled so it stays inside the SQL
                        // string literal. The IDs and lengths are ints, so only digits are
                        // concatenated.
                        TestCaseData testCaseLink = this.Retrieve(userId, projectId, "TST.TEST_CASE_ID <> " + sourceTestCaseId.ToString() + " AND SUBSTRING(TST.INDENT_LEVEL, 1, " + newRootIndentLevel.ToString() + ") = '" + oldIndentLevel.Substring(0, newRootIndentLevel).Replace("'", "''") + "' AND LEN(TST.INDENT_LEVEL) = " + (newRootIndentLevel + 3).ToString(), true);
                        if (testCaseLink.TestCase.Count > 0)
                        {
                            oldSiblingTestCaseId = testCaseLink.TestCase[0].TestCaseId;
                        }
                    }
                    else
                    {
                        //Need to find the highest level item that is not in the same indent level
                        //(where a sibling of the moving item or its descendants were)                    
                        int newRootIndentLevel = oldIndentLevel.Length - 3;
                        // For a plain test case only non-folder siblings are considered when
                        // picking the item to re-roll at the old location.
                        TestCaseData testCaseLink = this.Retrieve(userId, projectId, "TST.FOLDER_YN = 'N' AND TST.TEST_CASE_ID <> " + sourceTestCaseId.ToString() + " AND SUBSTRING(TST.INDENT_LEVEL, 1, " + newRootIndentLevel.ToString() + ") = '" + oldIndentLevel.Substring(0, newRootIndentLevel).Replace("'", "''") + "' AND LEN(TST.INDENT_LEVEL) = " + (newRootIndentLevel + 3).ToString(), true);
                        if (testCaseLink.TestCase.Count > 0)
                        {
                            oldSiblingTestCaseId = testCaseLink.TestCase[0].TestCaseId;
                        }
                    }

                    //OK, now we need to update each indent level replacing the appropriate characters
                    testCase.TestCase[0].IndentLevel = newIndentLevel;
                    this.UpdatePositionalData(userId, testCase);
                    if (testCase.TestCase[0].FolderYn == "Y")
                    {
                        foreach (TestCaseData.TestCaseRow testCaseRow in testCases.TestCase)
                        {
                            string currentIndentLevel = testCaseRow.IndentLevel;

                            //We may have multi-level indenting going on for the descendants if completely different
                            //folder in the moved folder was created since the last refresh - need to be careful here
                            string newTestCaseIndentLevel = HierarchicalList.ReplaceIndentLevelBase(currentIndentLevel, oldIndentLevel, newIndentLevel);
                            testCaseRow.IndentLevel = newTestCaseIndentLevel;
                        }
                        this.UpdatePositionalData(userId, testCases);
                    }

                    //Reorder the remaining test cases
                    this.ReorderTestCasesAfterDelete(userId, projectId, oldIndentLevel);

                    this.CommitTransaction();
                }
                catch(Exception exception)
                {
                    // The rollback undoes both the reorders and the positional updates, then the
                    // exception is logged and rethrown.
                    this.RollbackTransaction();
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Move", exception);
                    Logger.Flush();
                    throw exception;
                }

                //Find the old item, need to make sure it gets recalcuated too
                if (oldSiblingTestCaseId != -1)
                {
                    // The sibling's level is read again after the commit, because the gap closing
                    // may have shifted it.
                    testCase = this.RetrieveById(userId, projectId, oldSiblingTestCaseId, true);
                    if (testCase.TestCase.Count > 0)
                    {
                        oldIndentLevel = testCase.TestCase[0].IndentLevel;
                    }
                }

                //Find the new dest item if folder, need to make sure it gets recalcuated too
                if (destTestCaseId != -1)
                {
                    // The destination's level is also read again, since the reorder before insert
                    // may have moved it from the level captured earlier.
                    destinationTestCase = this.RetrieveById(userId, projectId, destTestCaseId, true);
                    newIndentLevel = destinationTestCase.TestCase[0].IndentLevel;
                }

                //Recalculate the rollup status (failing, passing)
                this.RollupExecutionStatus(projectId, newIndentLevel);
                this.RollupExecutionStatus(projectId, oldIndentLevel);
            }
            catch(Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Move", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Move");
        }

        /// <summary>
        /// Refreshes the test execution pass/fail status
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        public void RefreshFolderCounts(int projectId)
        {
            // Recalculates every folder's pass/fail rollup by rolling up from each non-folder test
            // case. The cost grows with the number of test cases, and userId 0 is passed for the
            // retrieval.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RefreshFolderCounts");

            try
            {
                //Loop through all the test cases that are not folders
                TestCaseData testCases = this.Retrieve(0, projectId, "TST.FOLDER_YN = 'N'", false);
                foreach (TestCaseData.TestCaseRow testCaseRow in testCases.TestCase)
                {
                    // Each leaf's indent level is passed so its ancestors are recalculated.
                    // Folders reached from several leaves are recalculated more than once.
                    this.RollupExecutionStatus(projectId, testCaseRow.IndentLevel);
                }
            }
            catch(Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RefreshFolderCounts", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RefreshFolderCounts");
        }

        /// <summary>
        /// Adds a list of test cases to an existing requirement
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <param name="testCaseIds">The IDs of the list of test cases to associate</param>
        /// <returns>The list that were actually associated (some may not be since they may already exist)</returns>
        public List<int> AddToRequirement(int projectId, int requirementId, List<int> testCaseIds)
        {
            // Links test cases to a requirement. Folders expand to their non-folder descendants.
            // IDs that are already covered, repeated or missing are skipped. Returns only the IDs
            // actually inserted.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::AddToRequirement");

            try
            {
                //Get the list of test cases currently covering the specified requirement
                TestCaseData coveredTestCases = this.RetrieveCoveredByRequirementId(0, projectId, requirementId);
                List<int> actuallyAdded = new List<int>();

                //Loop through the list of test cases, skipping unneccessary ones
                foreach (int testCaseId in testCaseIds)
                {
                    try
                    {
                        //Get the test case
                        TestCaseData testCases = this.RetrieveById(0, projectId, testCaseId, false);

                        //Check if we have a folder, if so we need to expand to the individual test cases in the folder
                        if (testCases.TestCase[0].FolderYn == "Y")
                        {
                            //See if this folder has any children
                            TestCaseData testCaseDescendants = RetrieveChildren(0, projectId, testCases.TestCase[0].IndentLevel, true, false);
                            foreach (TestCaseData.TestCaseRow testCaseRow in testCaseDescendants.TestCase)
                            {
                                // Only non-folder descendants are linked, because coverage applies
                                // to individual test cases, not folders.
                                if (testCaseRow.FolderYn == "N" && coveredTestCases.TestCase.FindByTestCaseId(testCaseRow.TestCaseId) == null)
                                {
                                    //If its not already in the list, add it
                                    if (!actuallyAdded.Contains(testCaseRow.TestCaseId))
                                    {
                                        actuallyAdded.Add(testCaseRow.TestCaseId);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //It's not a folder, so just add it to the already associated folder if not already added
                            if (coveredTestCases.TestCase.FindByTestCaseId(testCaseId) == null && !actuallyAdded.Contains(testCaseId))
                            {
                                actuallyAdded.Add(testCaseId);
                            }
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Ignore it, the user must be aware of this though
                    }
                }

                //Now loop through the test cases that we actually are adding
                foreach (int testCaseId in actuallyAdded)
                {
                    //Create the command class
                    this.Clear();
                    this.SelectCommand = "TESTCASE_SAVE_REQ_COVERAGE_INSERT";
                    this.SelectCommandType = CommandType.StoredProcedure;

                    //Add the parameters
                    this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.SelectKey, testCaseId));
                    this.PropertyItems.Add(new DataAccessProperty("RequirementId", DataAccessProperty.DataAccessPropertyType.SelectKey, requirementId));

                    //Execute
                    this.ExecuteNonQuery();
                }

                //Update the coverage status of the requirement
                if (actuallyAdded.Count > 0)
                {
                    Requirement requirement = new Requirement();
                    requirement.RefreshCoverageStatus(projectId, requirementId);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::AddToRequirement");

                return actuallyAdded;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::AddToRequirement", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Removes a list of test cases from an existing requirement
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <param name="testCaseIds">The IDs of the list of test cases to disassociate</param>
        public void RemoveFromRequirement(int projectId, int requirementId, List<int> testCaseIds)
        {
            // Unlinks test cases from a requirement. IDs not currently covering it are ignored,
            // and folders are not expanded here.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RemoveFromRequirement");

            try
            {
                //Get the list of test cases currently covering the specified requirement
                TestCaseData coveredTestCases = this.RetrieveCoveredByRequirementId(0, projectId, requirementId);
                List<int> actuallyRemoved = new List<int>();

                //Loop through the list of test cases skipping non-existant ones
                foreach (int testCaseId in testCaseIds)
                {
                    // Only IDs that are currently linked are deleted. A repeated ID in the input
                    // is still added again and deleted a second time.
                    if (coveredTestCases.TestCase.FindByTestCaseId(testCaseId) != null)
                    {
                        //It's currently associated, so remove it
                        actuallyRemoved.Add(testCaseId);
                    }
                }

                //Now loop through the test cases that we actually are removing
                foreach (int testCaseId in actuallyRemoved)
                {
                    //Create the command class
                    this.Clear();
                    this.SelectCommand = "TESTCASE_SAVE_REQ_COVERAGE_DELETE";
                    this.SelectCommandType = CommandType.StoredProcedure;

                    //Add the parameters
                    this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.SelectKey, testCaseId));
                    this.PropertyItems.Add(new DataAccessProperty("RequirementId", DataAccessProperty.DataAccessPropertyType.SelectKey, requirementId));

                    //Execute
                    this.ExecuteNonQuery();
                }

                //Update the coverage status of the requirement
                if (actuallyRemoved.Count > 0)
                {
                    Requirement requirement = new Requirement();
                    requirement.RefreshCoverageStatus(projectId, requirementId);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RemoveFromRequirement", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RemoveFromRequirement");
        }

        /// <summary>
        /// Adds a list of test cases to an existing release
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="releaseId">The ID of the release</param>
        /// <param name="testCaseIds">The IDs of the list of test cases to associate</param>
        /// <returns>The list that were actually associated (some may not be since they may already exist)</returns>
        public List<int> AddToRelease(int projectId, int releaseId, List<int> testCaseIds)
        {
            // Maps test cases to a release, with the same rules as AddToRequirement: folders
            // expand to non-folder descendants, and existing, repeated or missing IDs are skipped.
            // Returns the inserted IDs.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::AddToRelease");

            try
            {
                //Get the list of all the test cases currently mapped to the specified release
                TestCaseData mappedTestCases = this.RetrieveMappedByReleaseId(0, projectId, releaseId);
                List<int> actuallyAdded = new List<int>();

                //Loop through the list of test cases, skipping unnecessary ones
                foreach (int testCaseId in testCaseIds)
                {
                    try
                    {
                        //Get the test case
                        TestCaseData testCases = this.RetrieveById(0, projectId, testCaseId, false);

                        //Check if we have a folder, if so we need to expand to the individual test cases in the folder
                        if (testCases.TestCase[0].FolderYn == "Y")
                        {
                            //See if this folder has any children
                            TestCaseData testCaseDescendants = RetrieveChildren(0, projectId, testCases.TestCase[0].IndentLevel, true, false);
                            foreach (TestCaseData.TestCaseRow testCaseRow in testCaseDescendants.TestCase)
                            {
                                if (testCaseRow.FolderYn == "N" && mappedTestCases.TestCase.FindByTestCaseId(testCaseRow.TestCaseId) == null)
                                {
                                    //If its not already in the list, add it
                                    if (!actuallyAdded.Contains(testCaseRow.TestCaseId))
                                    {
                                        actuallyAdded.Add(testCaseRow.TestCaseId);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //It's not a folder, so just add it to the already associated folder if not already added
                            if (mappedTestCases.TestCase.FindByTestCaseId(testCaseId) == null && !actuallyAdded.Contains(testCaseId))
                            {
                                actuallyAdded.Add(testCaseId);
                            }
                        }
                    }
                    catch (ArtifactNotExistsException)
                    {
                        //Ignore it, the user must be aware of this though
                    }
                }

                //Now loop through the test cases that we actually are adding
                foreach (int testCaseId in actuallyAdded)
                {
                    //Create the command class
                    this.Clear();
                    this.SelectCommand = "TESTCASE_SAVE_RELEASE_MAPPING_INSERT";
                    this.SelectCommandType = CommandType.StoredProcedure;

                    //Add the parameters
                    this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.SelectKey, testCaseId));
                    this.PropertyItems.Add(new DataAccessProperty("ReleaseId", DataAccessProperty.DataAccessPropertyType.SelectKey, releaseId));

                    //Execute
                    this.ExecuteNonQuery();
                }

                //Update the coverage status of the release
                if (actuallyAdded.Count > 0)
                {
                    Release release = new Release();
                    release.RefreshTestStatus(projectId, releaseId);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::AddToRelease");

                return actuallyAdded;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::AddToRelease", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Removes a list of test cases from an existing release
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="releaseId">The ID of the release</param>
        /// <param name="testCaseIds">The IDs of the list of test cases to disassociate</param>
        public void RemoveFromRelease(int projectId, int releaseId, List<int> testCaseIds)
        {
            // Unmaps test cases from a release. Only IDs that are currently mapped are deleted,
            // and folders are not expanded.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RemoveFromRelease");

            try
            {
                //Get the list of test cases currently mapped to the specified release
                TestCaseData mappedTestCases = this.RetrieveMappedByReleaseId(0, projectId, releaseId);
                List<int> actuallyRemoved = new List<int>();

                //Loop through the list of test cases skipping non-existant ones
                foreach (int testCaseId in testCaseIds)
                {
                    if (mappedTestCases.TestCase.FindByTestCaseId(testCaseId) != null)
                    {
                        //It's currently mapped, so remove it
                        actuallyRemoved.Add(testCaseId);
                    }
                }

                //Now loop through the test cases that we actually are removing
                foreach (int testCaseId in actuallyRemoved)
                {
                    //Create the command class
                    this.Clear();
                    this.SelectCommand = "TESTCASE_SAVE_RELEASE_MAPPING_DELETE";
                    this.SelectCommandType = CommandType.StoredProcedure;

                    //Add the parameters
                    this.PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.SelectKey, testCaseId));
                    this.PropertyItems.Add(new DataAccessProperty("ReleaseId", DataAccessProperty.DataAccessPropertyType.SelectKey, releaseId));

                    //Execute
                    this.ExecuteNonQuery();
                }

                //Update the test status of the release
                if (actuallyRemoved.Count > 0)
                {
                    Release release = new Release();
                    release.RefreshTestStatus(projectId, releaseId);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RemoveFromRelease", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RemoveFromRelease");
        }

        /// <summary>
        /// Retrieves a list of the test cases that cover a specific requirement
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="requirementId">The ID of the requirement</param>
        /// <returns>Dataset with the test case data</returns>
        public TestCaseData RetrieveCoveredByRequirementId(int userId, int projectId, int requirementId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveCoveredByRequirementId");

            TestCaseData testCases;
            try
            {
                // requirementId is an int, so only digits go into the filter. The results are
                // ordered by indent level, which follows the tree order.
                testCases = this.Retrieve(userId, projectId, "TST.TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_REQUIREMENT_TEST_CASE WHERE REQUIREMENT_ID = " + requirementId.ToString() + ") ORDER BY TST.INDENT_LEVEL ASC", false);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveCoveredByRequirementId", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveCoveredByRequirementId");
            return testCases;
        }

        /// <summary>
        /// Retrieves a list of the test cases that are mapped to a release
        /// </summary>
        /// <param name="projectId">The ID of the project</param>
        /// <param name="releaseId">The ID of the release</param>
        /// <returns>Dataset with the test case data</returns>
        public TestCaseData RetrieveMappedByReleaseId(int userId, int projectId, int releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::RetrieveMappedByReleaseId");

            TestCaseData testCases;
            try
            {
                // releaseId is an int, so only digits go into the filter. Unlike the requirement
                // lookup, these results are ordered by name.
                testCases = this.Retrieve(userId, projectId, "TST.TEST_CASE_ID IN (SELECT TEST_CASE_ID FROM TST_RELEASE_TEST_CASE WHERE RELEASE_ID = " + releaseId.ToString() + ") ORDER BY TST.NAME ASC", false);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::RetrieveMappedByReleaseId", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::RetrieveMappedByReleaseId");
            return testCases;
        }
    }
}
