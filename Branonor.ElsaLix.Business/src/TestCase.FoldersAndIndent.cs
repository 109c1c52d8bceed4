using System;
using System.Collections.Generic;
using System.Data;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.Business
{
	public partial class TestCase : HierarchicalList
	{
		/// <summary>
		/// Deletes the test case parameters belonging to the specified test case
		/// </summary>
		/// <param name="testCaseId">ID of the test case</param>
		protected void DeleteParametersByTestCaseId(int testCaseId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::DeleteParametersByTestCaseId");
			try
			{
				//Clear out existing parameters
				Clear();
				this.DeleteCustomCommand = "TESTCASE_DELETE_PARAMETER_BY_TEST";
				PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.DeleteKey, testCaseId));
				Delete("http://www.branonor.com/ElsaLix/DataSets/TestCaseDataSet.xsd", "TestCaseParameter");
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::DeleteParametersByTestCaseId", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}
			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::DeleteParametersByTestCaseId");
		}

		/// <summary>
		/// Adds a parameter to a test case
		/// </summary>
		/// <param name="testCaseId">The id of the test case</param>
		/// <param name="name">The name of the parameter</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The id of the new parameter</returns>
		public int InsertParameter(int testCaseId, string name, string defaultValue)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::InsertParameter");
			int returnValue = -1;

			TestCaseData dataSet = new TestCaseData();
			try
			{
				//Prepare the new data row
				TestCaseData.TestCaseParameterRow dataRow = dataSet.TestCaseParameter.AddTestCaseParameterRow(testCaseId, name.ToLower(), defaultValue);

				if (defaultValue == "")
				{
					dataRow.SetDefaultValueNull();
				}

				//Clear out existing items and add items for the insert
				Clear();
				PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("DefaultValue", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.InsertKey));

				//Insert into database
				Insert(dataSet, "TestCaseParameter");
				returnValue = dataRow.TestCaseParameterId;
			}
			catch (DataAccessConstraintViolationException)
			{
				//Raise a different exception if the parameter already exists in the table
				throw new TestCaseDuplicateParameterNameException("That parameter name is already in use!");
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::InsertParameter", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::InsertParameter");
			return returnValue;
		}

		/// <summary>
		/// Adds a new test step parameter to the database
		/// </summary>
		/// <param name="testStepId">The id of the test step</param>
		/// <param name="testCaseParameterId">The id of the test case parameter</param>
		/// <param name="value">The value</param>
		protected void InsertParameterValue(int testStepId, int testCaseParameterId, string value)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::InsertParameterValue");

			TestCaseData dataSet = new TestCaseData();
			try
			{
				dataSet.TestStepParameter.AddTestStepParameterRow(testStepId, testCaseParameterId, value, -1, "");

				//Clear out existing items and add items for the insert
				Clear();
				PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("TestCaseParameterId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("Value", DataAccessProperty.DataAccessPropertyType.InsertData));

				//Insert into database
				Insert(dataSet, "TestStepParameter");
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::InsertParameterValue", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::InsertParameterValue");
		}

		/// <summary>
		/// Inserts a new test step into an existing test case that links in the specified test case
		/// </summary>
		/// <param name="userId">The id of the user performing the action</param>
		/// <param name="testCaseId">The id of the existing test case to add to</param>
		/// <param name="position">The position to add it at (-1 = last)</param>
		/// <param name="linkedTestCaseId">The id of the test case being linked to</param>
		/// <param name="parameters">Any parameters to parameterize the linked test case with (name=>value)</param>
		/// <returns>The id of the new step</returns>
		public int InsertLink(int userId, int testCaseId, int position, int linkedTestCaseId, Dictionary<string, string> parameters)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::InsertLink");
			int returnValue = -1;

			TestCaseData dataSet = new TestCaseData();
			try
			{
				//First retrieve the data about the existing test case (without the steps)
				dataSet = this.RetrieveByIdWithSteps(userId, testCaseId, false);
				if (dataSet.TestCase.Count != 1)
				{
					throw new ArtifactNotExistsException("The passed in test case id doesn't correspond to a matching test case!");
				}

				//Now create the test step to indicate a link
				if (position == -1)
				{
					position = dataSet.TestStep.Count + 1;
				}
				TestCaseData.TestStepRow dataRow = dataSet.TestStep.AddTestStepRow(
					dataSet.TestCase[0],
					(int)ExecutionStatusEnum.NotApplicable,	//Execution Status										
                    GlobalResources.General.TestCase_Call,						//Step Description
					position,							//Position
					"",									//Sample Data
					"",									//Expected Result
					linkedTestCaseId,					//LinkedTestCase
					"N",								//Attachments Y/N
                    DateTime.Now,                       //Last Updated Date
                    //Custom Properties - Start
                    "",                                 //Custom-Property-1
                    "",                                 //Custom-Property-2
                    "",                                 //Custom-Property-3
                    "",                                 //Custom-Property-4
                    "",                                 //Custom-Property-5
                    "",                                 //Custom-Property-6
                    "",                                 //Custom-Property-7
                    "",                                 //Custom-Property-8
                    "",                                 //Custom-Property-9
                    "",                                 //Custom-Property-10
                    "",                                 //Custom-Property-11
                    "",                                 //Custom-Property-12
                    -1,                                 //Custom-Property-13
                    -1,                                 //Custom-Property-14
                    -1,                                 //Custom-Property-15
                    -1,                                 //Custom-Property-16
                    -1,                                 //Custom-Property-17
                    -1,                                 //Custom-Property-18
                    -1,                                 //Custom-Property-19
                    -1,                                 //Custom-Property-20
                    -1,                                 //Custom-Property-21
                    -1                                  //Custom-Property-22
					);
				dataRow.SetExpectedResultNull();
				dataRow.SetSampleDataNull();

				//Clear out existing items and add items for the insert
				Clear();
				PropertyItems.Add(new DataAccessProperty("TestCaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("ExecutionStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("Position", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("LinkedTestCaseId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("AttachmentsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("TestStepId", DataAccessProperty.DataAccessPropertyType.InsertKey));

				//Insert into database
				Insert(dataSet, "TestStep");
				returnValue = dataRow.TestStepId;

				//Now update the test case flag
				UpdateTestStepFlag(testCaseId, true);

				//Reposition
				foreach (TestCaseData.TestStepRow testStepRow in dataSet.TestStep.Rows)
				{
					//If the row that we've just added is being repositioned an extra time
					if (testStepRow.Position >= position && testStepRow.TestStepId != returnValue)
					{
						testStepRow.Position++;
					}
				}

				//Update the positions
				UpdateStepPositions(dataSet);

				//Now we need to insert any parameters into the database
				//If we don't have a linked parameter the default value gets used automatically
				if (parameters != null)
				{
					TestCaseData linkedTestCaseDataSet = this.RetrieveParameters(linkedTestCaseId, true, false);
					for (int i = 0; i < linkedTestCaseDataSet.TestCaseParameter.Count; i++)
					{
						if (parameters.ContainsKey(linkedTestCaseDataSet.TestCaseParameter[i].Name))
						{
							string value = parameters[linkedTestCaseDataSet.TestCaseParameter[i].Name];
							InsertParameterValue(returnValue, linkedTestCaseDataSet.TestCaseParameter[i].TestCaseParameterId, value);
						}
					}
				}
			}
			catch (DataAccessInfiniteRecursionException dairException)
			{
				//Delete the step we just added in as we may have succeeded in adding it in
				if (returnValue != -1)
				{
					this.DeleteStepFromDatabase(userId, returnValue, false);
				}
				//Rethrow so the message can be shown
				throw dairException;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::InsertLink", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::InsertLink");
			return returnValue;
		}

		/// <summary>
		/// Indents the artifact one level in the outline below the previous peer artifact
		/// </summary>
		/// <param name="userId">The user performing the action (used for historical tracking)</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="testCaseId">The artifact being indented</param>
		public void Indent(int userId, int projectId, int testCaseId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Indent()");

			try
			{
				//Retrieve the test case that has been dragged
				TestCaseData tcData = this.RetrieveById(userId, projectId, testCaseId, true);
				string oldTestCaseIndent = tcData.TestCase[0].IndentLevel;

				//Find the previous peer of the test case, if there is none the test case cannot be indented
				string parentTestCaseIndent = GetPreviousPeer(oldTestCaseIndent, projectId, false);
				if (string.IsNullOrWhiteSpace(parentTestCaseIndent))
				{
					return;
				}

				//Find and retrieve all of its children (if it is a folder)
				TestCaseData tcChildData = null;
				if (tcData.TestCase[0].FolderYn == "Y")
				{
					tcChildData = this.RetrieveChildren(userId, projectId, oldTestCaseIndent, true, true);
				}

				//Get the parent
				TestCaseData parentTestCaseData = this.RetrieveByIndentLevel(userId, projectId, parentTestCaseIndent, true);

				//Check the type is a folder
				if (parentTestCaseData.TestCase[0].FolderYn == "N")
				{
					throw new TestCaseChildrenException("Test Cases cannot have child test cases or folders.");
				}
				//Set the expanded flag
				parentTestCaseData.TestCase[0].ExpandedYn = "Y";

				//Use a transaction to ensure consistency
				string indentLevel;
				try
				{
					BeginTransaction();

					//Save this location within outer try to ensure at least one update occurs after repositioning.
					this.UpdatePositionalData(userId, parentTestCaseData);

					//Get the next available indent level for the incoming artifact
					TestCaseData foundData = Retrieve(userId, projectId,
						"SUBSTRING(INDENT_LEVEL, 1, " + parentTestCaseIndent.Length + ") = '" + parentTestCaseIndent + "'" +
						" AND LEN(INDENT_LEVEL) = " + (parentTestCaseIndent.Length + 3) +
						" ORDER BY INDENT_LEVEL DESC", 1, true);
					if (foundData.TestCase.Count == 0)
					{
						indentLevel = parentTestCaseIndent + "AAA";
					}
					else
					{
						string oldIndentLevel = foundData.TestCase[0].IndentLevel;
						indentLevel = IncrementIndentLevel(oldIndentLevel);
					}

					//Reposition the artifact
					tcData.TestCase[0].IndentLevel = indentLevel;
					UpdatePositionalData(userId, tcData);

					//Update the children too one level below as it's been shifted
					if (tcData.TestCase[0].FolderYn == "Y")
					{
						foreach (TestCaseData.TestCaseRow tcRow in tcChildData.TestCase.Rows)
						{
							string oldChildrenIndent = tcRow.IndentLevel;
							string newChildrenIndent = HierarchicalList.ReplaceIndentLevelBase(oldChildrenIndent, oldTestCaseIndent, indentLevel);
							tcRow.IndentLevel = newChildrenIndent;
						}

						//Now update the new positions
						UpdatePositionalData(userId, tcChildData);
					}

					//Finally reorder test cases for the deletion post-process
					this.ReorderTestCasesAfterDelete(userId, projectId, oldTestCaseIndent);

					//Commit the transaction
					CommitTransaction();
				}
				catch (Exception exception)
				{
					//Rollback the transaction
					RollbackTransaction();
					Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Indent()", exception);
					Logger.Flush();
					//Rethrow exception to UI
					throw exception;
				}

				//Re-calculate the new and old roll-up execution status
				RollupExecutionStatus(projectId, indentLevel);
			}
			catch (TestCaseChildrenException hlChildrenException)
			{
				//This is expected functionality, no need to log, just re-throw
				throw hlChildrenException;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Indent()", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Indent()");
		}

		/// <summary>
		/// A separate method to encapsulate retrieving  the preceding peer that works with 
		/// all test cases consistently.
		/// </summary>
		/// <param name="indentLevel">The indentLevel item peers should be level with</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="includeDeleted">Should we include deleted rows?</param>
		/// <returns>String containing indentLevel of the peer or null</returns>
		protected string GetPreviousPeer(string indentLevel, int projectId, bool includeDeleted = false)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::GetPreviousPeer()");

			//Find the test case that directly precedes the passed in indent level
			string parentTestCaseIndent = null;

			//Check we're not looking for the first item at its level, which has no previous peer
			if (Strings.SafeSubstring(indentLevel, indentLevel.Length - 3, -1) != "AAA")
			{
				SelectCommand = "SELECT TOP 1 INDENT_LEVEL FROM TST_TEST_CASE " +
				"WHERE LEN(INDENT_LEVEL) = " + indentLevel.Length.ToString() +
					(includeDeleted ? "" : " AND IS_DELETED = 0") +
				    " AND PROJECT_ID = " + projectId.ToString() +
					" AND INDENT_LEVEL < '" + indentLevel +
				    "'" +
				    " ORDER BY INDENT_LEVEL DESC";
				DataSet ds = new DataSet();
				Fill(ds, "Indents");
				if (ds.Tables["Indents"].Rows.Count > 0)
				{
					parentTestCaseIndent = (string)ds.Tables["Indents"].Rows[0]["INDENT_LEVEL"];
				}
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::GetPreviousPeer()");
			return parentTestCaseIndent;
		}

		/// <summary>
		/// Outdents the artifact one level in the outline below the previous peer artifact
		/// </summary>
		/// <param name="userId">The user performing the action (used for historical tracking)</param>
		/// <param name="projectId">Id of project to reorder</param>
		/// <param name="testCaseId">The artifact being outdented</param>
		public void Outdent(int userId, int projectId, int testCaseId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Outdent");

			try
			{
				//Retrieve the test case that has been dragged
				TestCaseData tcData = this.RetrieveById(userId, projectId, testCaseId, true);
				string indentLevel = tcData.TestCase[0].IndentLevel;

				//Exit if a top-level item that cannot be outdented an additional level
				if (indentLevel.Length <= 3)
				{
					return;
				}

				//Find and retrieve all of its children (if it is a folder)
				TestCaseData tcChildData = null;
				if (tcData.TestCase[0].FolderYn == "Y")
				{
					tcChildData = this.RetrieveChildren(userId, projectId, indentLevel, true, true);
				}

				//Find the parent and calculate the new indent level
				TestCaseData parentData = this.RetrieveParent(userId, projectId, indentLevel);
				string parentIndentLevel = parentData.TestCase[0].IndentLevel;
				string newIndentLevel = IncrementIndentLevel(parentIndentLevel);
				tcData.TestCase[0].IndentLevel = newIndentLevel;

                //Use a transaction to ensure consistency
                try
                {
                    BeginTransaction();

                    //Reposition artifacts to make space for new row
                    ReorderTestCasesBeforeInsert(userId, projectId, newIndentLevel);

                    //Save this location for test case.
                    UpdatePositionalData(userId, tcData);

                    //Save location for children too.
                    if (tcData.TestCase[0].FolderYn == "Y")
                    {
                        foreach (TestCaseData.TestCaseRow tcRow in tcChildData.TestCase.Rows)
                        {
                            string oldChildrenIndent = tcRow.IndentLevel;
                            string newChildrenIndent = HierarchicalList.ReplaceIndentLevelBase(oldChildrenIndent, indentLevel, newIndentLevel);
                            tcRow.IndentLevel = newChildrenIndent;
                        }

                        //Now update the new positions
                        UpdatePositionalData(userId, tcChildData);
                    }

                    //Finally reorder test cases for the deletion post-process
                    this.ReorderTestCasesAfterDelete(userId, projectId, indentLevel);

                    //Commit the transaction
                    CommitTransaction();
                }
                catch (Exception exception)
                {
                    //Rollback the transaction
                    RollbackTransaction();
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Outdent", exception);
                    Logger.Flush();
                    //Rethrow exception to UI
                    throw exception;
                }

                //Re-calculate the new and old roll-up execution status
                RollupExecutionStatus(projectId, indentLevel);
            }
            catch (TestCaseChildrenException hlChildrenException)
            {
                //This is expected functionality, no need to log, just re-throw
                throw hlChildrenException;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Outdent", exception);
                Logger.Flush();
                //Rethrow exception to UI
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Outdent");
        }

		/// <summary>
		/// Inserts a new folder into the tree
		/// </summary>
		/// <param name="userId">The id of the user performing the operation</param>
		/// <param name="projectId">The id of the project the test case belongs to</param>
		/// <param name="existingTestCaseId">The id of the existing item</param>
		/// <param name="authorId">The id of the user logging the test case</param>
		/// <param name="ownerId">The id of the owner</param>
		/// <param name="name">The name of the folder</param>
		/// <param name="description">The description</param>
		/// <param name="priorityId">The id of the priority</param>
		/// <returns>The id of the new folder</returns>
		public int InsertFolder(int userId, int projectId, int existingTestCaseId, int authorId, int ownerId, string name, string description, int priorityId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::InsertFolder");

			TestCaseData dataSet = new TestCaseData();
			try
			{
				//This version of insert works out the right hierarchical level and insert position for the new folder
				string indentLevel;
				if (existingTestCaseId == -1)
				{
					//Put at the top level after the last visible row
					TestCaseData tcData = this.Retrieve(userId, projectId, "(VISIBLE_YN = 'Y' OR VISIBLE_YN IS NULL) AND LEN(INDENT_LEVEL) = 3 ORDER BY INDENT_LEVEL DESC", 1, true);
					if (tcData.TestCase.Count > 0)
					{
						indentLevel = tcData.TestCase[0].IndentLevel;
						indentLevel = HierarchicalList.IncrementIndentLevel(indentLevel);
					}
					else
					{
						indentLevel = "AAA";
					}
				}
				else
				{
					//Retrieve the test case and insert the folder at its position
					TestCaseData tcExistingData = this.RetrieveById(userId, projectId, existingTestCaseId, true);
					if (tcExistingData.TestCase.Count == 0)
					{
						throw new Exception("Cannot retrieve existing test case");
					}
					indentLevel = tcExistingData.TestCase[0].IndentLevel;
				}

				//Call the other method to just do the insert now
				int testFolderId = InsertFolder(userId, projectId, indentLevel, authorId, ownerId, name, description, priorityId);
				Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::InsertFolder");
				return testFolderId;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::InsertFolder", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}
		}

		/// <summary>
		/// Inserts a new sub-folder into the tree
		/// </summary>
		/// <param name="userId">The id of the user performing the operation</param>
		/// <param name="projectId">The id of the project the test case belongs to</param>
		/// <param name="parentTestFolderId">The id of the parent test folder</param>
		/// <param name="authorId">The id of the user logging the test case</param>
		/// <param name="ownerId">The id of the owner</param>
		/// <param name="name">The name of the folder</param>
		/// <param name="description">The description</param>
		/// <param name="priorityId">The id of the priority</param>
		/// <returns>The id of the new folder</returns>
		public int InsertSubFolder(int userId, int projectId, int parentTestFolderId, int authorId, int ownerId, string name, string description, int priorityId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::InsertSubFolder");

			try
			{
				//Retrieve the indentLevel for the parent
				TestCaseData parentFolder = this.RetrieveById(userId, projectId, parentTestFolderId, true);

				//Find all the existing children. 
				TestCaseData tcChildData = this.RetrieveChildren(userId, projectId, parentFolder.TestCase[0].IndentLevel, false, true);
				if (tcChildData.TestCase.Count > 0)
				{
					string indentLevel = tcChildData.TestCase[tcChildData.TestCase.Count - 1].IndentLevel;
					indentLevel = HierarchicalList.IncrementIndentLevel(indentLevel);

					//Call the other method to just do the insert now
					int newFolderId = InsertFolder(userId, projectId, indentLevel, authorId, ownerId, name, description, priorityId);
					Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::InsertSubFolder");
					return newFolderId;
				}

				//Calculate the indent level of the next peer of the parent folder
				string newIndentLevel = HierarchicalList.IncrementIndentLevel(parentFolder.TestCase[0].IndentLevel);

				//Call the other method to just do the insert now
				int testFolderId = InsertFolder(userId, projectId, newIndentLevel, authorId, ownerId, name, description, priorityId);

				//Now do an indent operation to move it under the parent
				this.Indent(userId, projectId, testFolderId);

				Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::InsertSubFolder");
				return testFolderId;
			}
			catch (TestCaseChildrenException hlexception)
			{
				Logger.LogWarningEvent("Branonor.ElsaLix.Business.TestCase::InsertSubFolder", hlexception.Message);
				Logger.Flush();
				//Rethrow exception to UI
				throw hlexception;
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::InsertSubFolder", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}
		}

		/// <summary>
		/// Inserts a new folder into the tree at the indentlevel
		/// </summary>
		/// <param name="userId">The id of the user performing the operation</param>
		/// <param name="projectId">The id of the project the test case belongs to</param>
		/// <param name="indentLevel">Indent level for the new folder</param>
		/// <param name="authorId">The id of the user logging the test case</param>
		/// <param name="ownerId">The id of the owner</param>
		/// <param name="name">The name of the folder</param>
		/// <param name="description">The description</param>
		/// <param name="priorityId">The id of the priority</param>
		/// <returns>The id of the new folder</returns>
		public int InsertFolder(int userId, int projectId, string indentLevel, int authorId, int ownerId, string name, string description, int priorityId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::InsertFolder");
			int returnValue = -1;

			TestCaseData dataSet = new TestCaseData();
			try
			{
				//Reorder positions of test cases.
				BeginTransaction();
				ReorderTestCasesBeforeInsert(userId, projectId, indentLevel);

				//Prepare the new data row
				int folderCountsNotRun = 0;
				int folderCountsPassed = 0;
				int folderCountsFailed = 0;
				int folderCountsCaution = 0;
				int folderCountsBlocked = 0;
				int folderCountsNotApplicable = 0;
				dataSet.TestCase.AddTestCaseRow(
					projectId,                  //ProjectId
					(int)ExecutionStatusEnum.NotApplicable,	//Start off not-applicable, updated later to roll-up status
					authorId,                   //AuthorId
					ownerId,                    //OwnerId
					priorityId,                 //Test Case Priority
					-1,                         //Test Case Type
					-1,                         //Automation Status
					name,                       //Name
					description,                //Description
					indentLevel,                //IndentLevel
					DateTime.Now,               //Execution Date				
					DateTime.Now,               //Creation Date
                    DateTime.Now,               //Last Updated Date
					-1,                         //Project Group
					"Y",                        //Folder - Yes
					"Y",                        //Active Status - Yes
					"Y",                        //Folder Counts Pass/Fail
					"Y",                        //Folder Counts Resource/Not Run Counts
					"N",                        //Folder Attachment Y/N
					"N",                        //Steps y/n
					folderCountsPassed,					//Folder Counts
					folderCountsFailed,
					folderCountsCaution,
					folderCountsBlocked,
					folderCountsNotRun,
					folderCountsNotApplicable,
					"",                         //Custom Property 1
					"",                         //Custom Property 2
					"",                         //Custom Property 3
					"",                         //Custom Property 4
					"",                         //Custom Property 5
					"",                         //Custom Property 6
					"",                         //Custom Property 7
					"",                         //Custom Property 8
					"",                         //Custom Property 9
					"",                         //Custom Property 10
					"",                         //Custom Property 11
					"",                         //Custom Property 12
					"",                         //Custom Property 13
					"",                         //Custom Property 14
					"",                         //Custom Property 15
					"",                         //Custom Property 16
					-1,                         //Custom Property 17
					-1,                         //Custom Property 18
					-1,                         //Custom Property 19
					-1,                         //Custom Property 20
					-1,                         //Custom Property 21
					-1,                         //Custom Property 22
					-1,                         //Custom Property 23
					-1,                         //Custom Property 24
					-1,                         //Custom Property 25
					-1,                         //Custom Property 26
					false,                      //External HasAttachments
					false                      //External HasComments
					);
				dataSet.TestCase[0].SetExecutionDateNull();
				if (ownerId == -1)
				{
					dataSet.TestCase[0].SetOwnerIdNull();
				}
				if (description == "")
				{
					dataSet.TestCase[0].SetDescriptionNull();
				}
				if (priorityId == -1)
				{
					dataSet.TestCase[0].SetTestCasePriorityIdNull();
				}

				//Clear out existing items and add items for the insert
				Clear();
				this.InsertCustomCommand = "TESTCASE_INSERT_FOLDER";
				PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("ExecutionStatusId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("AuthorId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("OwnerId", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("Name", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("Description", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("ExecutionDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("CreationDate", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("LastUpdateDate", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("IndentLevel", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("FolderYn", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("ActiveYn", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("FolderCountPassed", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("FolderCountFailed", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("FolderCountCaution", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("FolderCountBlocked", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("FolderCountNotRun", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("FolderCountNotApplicable", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("AttachmentsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("TestStepsYn", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("TestCasePriorityId", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("ExpandedYn", DataAccessProperty.DataAccessPropertyType.InsertData));
                PropertyItems.Add(new DataAccessProperty("VisibleYn", DataAccessProperty.DataAccessPropertyType.InsertData));
				PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertData, userId));

				//Insert into database
				Insert(dataSet, "TestCase");
				returnValue = dataSet.TestCase[0].TestCaseId;
				CommitTransaction();

				//Record the history change
				new History().LogCreation(projectId, (authorId < 1) ? userId : authorId, DataAccess.ArtifactType.TestCase, returnValue, DateTime.Now);
			}
			catch (Exception exception)
			{
				RollbackTransaction();
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::InsertFolder", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::InsertFolder");
			return returnValue;
		}

		/// <summary>
		/// Expands a folder to show children test cases and folders
		/// </summary>
		/// <param name="userId">The users we're expanding as</param>
		/// <param name="projectId">The project the user is logged into</param>
		/// <param name="testCaseFolderId">The id of the test case folder to expand</param>
		public void Expand(int userId, int projectId, int testCaseFolderId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::Expand");

			try
			{
				//Get the data from the database
                TestCaseData dataSet = RetrieveById(userId, projectId, testCaseFolderId, false);
				if (dataSet.TestCase[0].FolderYn == "Y" && dataSet.TestCase[0].ExpandedYn == "N")
				{
					//Expand the current node
					dataSet.TestCase[0].ExpandedYn = "Y";

					//Save this location as test case is a node and can be expanded/collapsed.
					this.UpdatePositionalData(userId, dataSet);

					//Get the children (which includes all descendent items of the node)
                    TestCaseData tcChildrenData = RetrieveChildren(userId, projectId, dataSet.TestCase[0].IndentLevel, false, false);
					foreach (TestCaseData.TestCaseRow tcDataRow in tcChildrenData.TestCase.Rows)
					{
						tcDataRow.VisibleYn = "Y";
					}

					//Update all the test cases
					this.UpdatePositionalData(userId, tcChildrenData);
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::Expand", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}
			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::Expand");
		}

		/// <summary>
		/// Expands the test case and folder hierarchy to a specified level
		/// </summary>
		/// <param name="userId">The id of user performing the action</param>
		/// <param name="projectId">The id of the project</param>
		/// <param name="level">The level to expand to, 1 is the top level</param>
        public void ExpandToLevel(int userId, int projectId, int level)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::ExpandToLevel");

            //Client side is levels 1 to 3, 999 is used server side to generalise for a deep outline.
            if (level == -1)
            {
                level = 999;
            }

            try
            {
                //Get all the test cases
                TestCaseData dataSet = Retrieve(0, projectId, false);

                for (int i = 0; i < dataSet.TestCase.Count; i++)
                {
                    string indentLevel = dataSet.TestCase[i].IndentLevel;
                    if ((indentLevel.Length) <= (level * 3))
                    {
                        //Show the test cases up to the level
                        dataSet.TestCase[i].VisibleYn = "Y";
                    }
                    else
                    {
                        //Hide the deeper test cases
                        dataSet.TestCase[i].VisibleYn = "N";
                    }

                    //Set the expansion of the folders
                    if (dataSet.TestCase[i].FolderYn == "Y")
                    {
                        if ((indentLevel.Length) < (level * 3))
                        {
                            dataSet.TestCase[i].ExpandedYn = "Y";
                        }
                        else
                        {
                            dataSet.TestCase[i].ExpandedYn = "N";
                        }
                    }
                }

                //Update all test cases
                this.UpdatePositionalData(userId, dataSet);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::ExpandToLevel", exception);
                Logger.Flush();
                //Rethrow exception to UI
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::ExpandToLevel");
        }

		/// <summary>
		/// Adds/updates an automation script attachment to a test case
		/// </summary>
		/// <param name="userId">User adding the attachment</param>
		/// <param name="projectId">Project the user is adding it to</param>
		/// <param name="testCaseId">The test case script being updated</param>
		/// <param name="automationEngineId">The automation engine, null removes the script</param>
		/// <param name="urlOrFilename">The filename or URL</param>
		/// <param name="description">Description of the attachment</param>
		/// <param name="binaryData">The data if we have a file</param>
		/// <param name="version">The version number</param>
		/// <param name="projectAttachmentTypeId">The project attachment type</param>
		/// <param name="projectAttachmentFolderId">The project attachment folder</param>
		public void AddUpdateAutomationScript(int userId, int projectId, int testCaseId, int? automationEngineId, string urlOrFilename, string description, Byte[] binaryData, string version, int? projectAttachmentTypeId, int? projectAttachmentFolderId)
		{
			Logger.LogEnteringEvent("Branonor.ElsaLix.Business.TestCase::AddUpdateAutomationScript");

			try
			{
				//First we need to retrieve the existing test case
				TestCaseData testCaseData = this.RetrieveById(0, projectId, testCaseId, false);
				TestCaseData.TestCaseRow testCaseRow = testCaseData.TestCase[0];

                //See if we have an automation engine, if not we simply need to delete any existing attachment
                if (automationEngineId.HasValue)
				{
					//Set the engine id
					testCaseRow.AutomationEngineId = automationEngineId.Value;

					//Now we need to see if the script needs to be versioned or inserted
					Attachment attachmentController = new Attachment();

					//See if we don't have an existing attachment, if not create it
					if (testCaseRow.IsAutomationAttachmentIdNull())
					{
						int newAttachmentId;

						//Insert a new attachment
						if (binaryData == null)
						{
							newAttachmentId = attachmentController.Insert(projectId,
								urlOrFilename,
								description,
								userId,
								testCaseId,
								DataAccess.ArtifactType.TestCase,
                                version,
								"",
								projectAttachmentTypeId.HasValue ? projectAttachmentTypeId.Value : -1,
								projectAttachmentFolderId.HasValue ? projectAttachmentFolderId.Value : -1
								);
						}
						else
						{
							newAttachmentId = attachmentController.Insert(projectId,
								urlOrFilename,
								description,
								userId,
								binaryData,
								testCaseId,
								DataAccess.ArtifactType.TestCase,
                                version,
								"",
								projectAttachmentTypeId.HasValue ? projectAttachmentTypeId.Value : -1,
								projectAttachmentFolderId.HasValue ? projectAttachmentFolderId.Value : -1
								);

						}

						//Update the test case attachment id
						testCaseRow.AutomationAttachmentId = newAttachmentId;
					}
					else
					{
						//Create a new version, marking it as an auto-script
						if (binaryData == null)
						{
							attachmentController.InsertVersion(testCaseRow.AutomationAttachmentId, urlOrFilename, description, userId, version, true);
						}
						else
						{
							attachmentController.InsertVersion(testCaseRow.AutomationAttachmentId, urlOrFilename, description, userId, binaryData, version, true);
						}

						//Update any folder or type if passed in
						if (projectAttachmentTypeId.HasValue || projectAttachmentFolderId.HasValue)
						{
							//Update existing row
							AttachmentData attachmentData = attachmentController.RetrieveForProjectById(projectId, testCaseRow.AutomationAttachmentId);
							if (projectAttachmentFolderId.HasValue)
							{
								attachmentData.ProjectAttachment[0].ProjectAttachmentFolderId = projectAttachmentFolderId.Value;
							}
							if (projectAttachmentTypeId.HasValue)
							{
								attachmentData.ProjectAttachment[0].ProjectAttachmentTypeId = projectAttachmentTypeId.Value;
							}
							attachmentController.UpdateForProject(attachmentData);
						}
					}
				}
				else
				{
					testCaseRow.SetAutomationEngineIdNull();

					//See if we have an existing attachment, in which case we need to delete it
					if (!testCaseRow.IsAutomationAttachmentIdNull())
					{
						Attachment attachmentController = new Attachment();
						attachmentController.Delete(projectId, testCaseRow.AutomationAttachmentId);
						testCaseRow.SetAutomationAttachmentIdNull();
					}
				}

                //Because we are only updating the automation-properties we don't need to include any project/parent groups
				this.Update(testCaseData, userId, null, null);
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent("Branonor.ElsaLix.Business.TestCase::AddUpdateAutomationScript", exception);
				Logger.Flush();
				//Rethrow exception to UI
				throw exception;
			}

			Logger.LogExitingEvent("Branonor.ElsaLix.Business.TestCase::AddUpdateAutomationScript");
		}
    }
}
