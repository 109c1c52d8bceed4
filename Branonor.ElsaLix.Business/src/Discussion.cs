using System;
using System.Data;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// This class implements all custom functions that can be performed on the Discussion bussiness object,
    /// and that are not performed by the base class.
    /// </summary>
    public class Discussion : DataAccess
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.Discussion::";

        /// <summary>
        /// Constructor
        /// </summary>
        public Discussion()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::.ctor");

            //Set the strongly typed dataset schema
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/DiscussionDataSet.xsd");

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::.ctor");
        }

        /// <summary>
        /// Retrieves the list of all discussions stored in the system for a specific artifact
        /// </summary>
        /// <param name="IncludeDeleted">Include any items flagged as 'deleted' in the recordset (otherwise they are excluded by default)</param>
        /// <returns>A dataSet containing the discussion items for the specified artifact type</returns>
        public DiscussionData Retrieve(int ArtifactId, DataAccess.ArtifactType ArtifactType, bool includeDeleted = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::Retrieve(int,ArtifactType,bool)");

            DiscussionData retData;

            // The artifact id is passed by name so that DiscussionId keeps its -1 "not given"
            // default.
            retData = retrieveRecords(ArtifactType, includeDeleted, ArtifactId: ArtifactId);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::Retrieve(int,ArtifactType,bool)");

            return retData;
        }

        /// <summary>
        /// Retrieves the list of all discussions stored in the system for a specific artifact type
        /// </summary>
        /// <param name="ArtifactType">The type of artifact</param>
        /// <param name="includeDeleted">Include any items flagged as 'deleted' in the recordset</param>
        /// <returns>A dataSet containing the discussion items for the specified artifact type</returns>
        public DiscussionData Retrieve(DataAccess.ArtifactType ArtifactType, bool includeDeleted)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::Retrieve(ArtifactType,bool)");

            DiscussionData retData;

            retData = retrieveRecords(ArtifactType, includeDeleted);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::Retrieve(ArtifactType,bool)");

            return retData;
        }

        /// <summary>
        /// Retrieves a single Discussion entry from the system
        /// </summary>
        /// <param name="DiscussionId">The discussion id to retrieve</param>
        /// <param name="ArtifactType">The type of artifact</param>
        /// <returns>A dataset containing the discussion</returns>
        public DiscussionData RetrieveById(int DiscussionId, DataAccess.ArtifactType ArtifactType)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::RetrieveById(int,ArtifactType)");

            // Deleted comments are included, so a single comment can still be fetched after it has
            // been flagged as deleted.
            DiscussionData retData = retrieveRecords(ArtifactType, true, DiscussionId);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::RetrieveById(int,ArtifactType)");

            return retData;
        }

        /// <summary>
        /// Generalized function to retrive a series of  records based off the possible input arguments
        /// </summary>
        /// <param name="ArtifactType">The type of artifact we're retrieving discussions</param>
        /// <param name="IncludeDeleted">Include any items flagged as 'deleted' in the recordset (otherwise they are excluded by default)</param>
        /// <param name="DiscussionId">The discussion id we're retrieving (optional)</param>
        /// <param name="ArtifactId">The artifact id to filter any results by (optional)</param>
        /// <returns>DataSet containing results</returns>
        private DiscussionData retrieveRecords(DataAccess.ArtifactType ArtifactType, bool IncludeDeleted = false, int DiscussionId = -1, int ArtifactId = -1)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::retrieveRecords");

            //Declare the return dataset
            DiscussionData dataSet = new DiscussionData();

            try
            {
                //If we have no discussion or artifact information then return no records!
                if (DiscussionId == -1 && ArtifactId == -1)
                {
                    throw new ArgumentException("You need to provide either a discussion id or an artifact id to this function");
                }

                //First determine the table to select from, depending on the artifact type
                string tableName = getTableNameFromArtifactType(ArtifactType);

                // An artifact type without a discussion table runs no query and returns the empty
                // dataset.
                if (!String.IsNullOrWhiteSpace(tableName))
                {
                    //Clear any existing query info
                    Clear();
                    PropertyItems.Clear();

                    //Set the select command
                    SelectCommand = "SELECT TD.*, ";
                    // ISNULL around the concatenation drops both the space and the initial when
                    // MIDDLE_INITIAL is NULL, giving "First Last" rather than a doubled space.
                    SelectCommand += "TU.FIRST_NAME + ISNULL(' ' + TU.MIDDLE_INITIAL, '') + ' ' + TU.LAST_NAME AS CREATORNAME ";
                    SelectCommand += "FROM " + tableName + " AS TD ";
                    // The LEFT JOIN keeps comments whose creator has no user row; CREATORNAME is
                    // then NULL for those rows.
                    SelectCommand += "LEFT JOIN TST_USER AS TU ON TD.CREATOR_ID = TU.USER_ID ";
                    SelectCommand += "WHERE (";

                    //Now do the where clauses
                    string whereClause = "";
                    // " AND " is only prefixed once an earlier condition exists. For example,
                    // DiscussionId 5 with deleted rows excluded gives "TD.DISCUSSION_ID =
                    // @DiscussionId AND TD.DELETED = @IsDeleted".
                    if (DiscussionId > -1)
                    {
                        whereClause += ((String.IsNullOrWhiteSpace(whereClause)) ? "" : " AND ") + "TD.DISCUSSION_ID = @DiscussionId";
                    }
                    if (ArtifactId > -1)
                    {
                        whereClause += ((String.IsNullOrWhiteSpace(whereClause)) ? "" : " AND ") + "TD.ARTIFACT_ID = @ArtifactId";
                    }
                    if (!IncludeDeleted)
                    {
                        whereClause += ((String.IsNullOrWhiteSpace(whereClause)) ? "" : " AND ") + "TD.DELETED = @IsDeleted";
                    }

                    //Set and fixup
                    SelectCommand += whereClause.Replace("  ", " ").Trim();
                    SelectCommand += ")";

                    //Set the parameters
                    if (DiscussionId > -1)
                    {
                        PropertyItems.Add(new DataAccessProperty("DiscussionId", DataAccessProperty.DataAccessPropertyType.SelectKey, DiscussionId));
                    }
                    if (ArtifactId > -1)
                    {
                        PropertyItems.Add(new DataAccessProperty("ArtifactId", DataAccessProperty.DataAccessPropertyType.SelectKey, ArtifactId));
                    }
                    if (!IncludeDeleted)
                    {
                        // Excluding deleted rows means matching DELETED against false.
                        PropertyItems.Add(new DataAccessProperty("IsDeleted", DataAccessProperty.DataAccessPropertyType.SelectKey, false));
                    }

                    //Execute the select
                    Fill(dataSet, "Discussion");
                }
            }
            catch (Exception exception)
            {
                //Log and return to caller
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Discussion::retrieveRecords", exception);
                Logger.Flush();
                throw exception;
            }

            //Return to the caller
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::retrieveRecords");
            return dataSet;
        }

        /// <summary>
        /// Deletes a discussion associated with an artifact.
        /// </summary>
        /// <param name="discussionId">The Discussion Id</param>
        public void DeleteDiscussionId(int discussionId, DataAccess.ArtifactType artifactType)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::DeleteDiscussionId");

            try
            {
                TableName = getTableNameFromArtifactType(artifactType);

                if (!String.IsNullOrWhiteSpace(TableName))
                {
                    // RetrieveById includes flagged rows, so a comment that was already
                    // soft-deleted is found here as well.
                    DiscussionData dataSet = RetrieveById(discussionId, artifactType);
                    //Mark the row for deletion
                    if (dataSet.Discussion.Count == 1)
                    {
                        dataSet.Discussion[0].Delete();
                    }

                    //Set the delete parameters
                    Clear();
                    // DiscussionId is the key that identifies which row to delete.
                    PropertyItems.Add(new DataAccessProperty("DiscussionId", DataAccessProperty.DataAccessPropertyType.DeleteKey));

                    //Delete from the database
                    Delete(dataSet, "Discussion");
                }
            }
            catch (Exception exception)
            {
                //Log and return to caller
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Discussion::DeleteDiscussionId", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::DeleteDiscussionId");
        }

        /// <summary>
        /// A general purpose insert routine
        /// </summary>
        /// <param name="userId">Id of the user</param>
        /// <param name="artifactId">Artifact id to attach to</param>
        /// <param name="artifactType">What kind of artifact</param>
        /// <param name="text">the comment text</param>
        /// <param name="projectId">Id of the current project</param>
        /// <returns>The id of the newly created comment</returns>
        public int Insert(int userId, int artifactId, DataAccess.ArtifactType artifactType, string Text, int ProjectId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::Insert(int,int,ArtifactType,string)");
            // The submission time is the local server clock at the moment of the call.
            int discussionId = Insert(userId, artifactId, artifactType, Text, DateTime.Now, ProjectId);
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::Insert(int,int,ArtifactType,string)");
            return discussionId;
        }

        /// <summary>
        /// A general purpose insert routine
        /// </summary>
        /// <param name="userId">Id of the user</param>
        /// <param name="artifactId">Artifact id to attach to</param>
        /// <param name="artifactType">What kind of artifact</param>
        /// <param name="text">the comment text</param>
        /// <param name="dateSubmitted">The date entered</param>
        /// <param name="projectId">Id of the current project</param>
        /// <returns>The id of the newly created comment</returns>
        public int Insert(int userId, int artifactId, DataAccess.ArtifactType artifactType, string Text, DateTime dateSubmitted, int ProjectId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::Insert(int,int,ArtifactType,string,DateTime)");

            DiscussionData dataSet = new DiscussionData();

            try
            {
                TableName = getTableNameFromArtifactType(artifactType);

                if (!String.IsNullOrWhiteSpace(TableName))
                {
                    //Create a new row, add it to the data table and populate our input parameters
                    dataSet.Discussion.AddDiscussionRow(artifactId, userId, null, Text, dateSubmitted, false);

                    //Clear the select criteria
                    Clear();
                    PropertyItems.Add(new DataAccessProperty("ArtifactID", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("CreatorID", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("Text", DataAccessProperty.DataAccessPropertyType.InsertData));
                    PropertyItems.Add(new DataAccessProperty("CreationDate", DataAccessProperty.DataAccessPropertyType.InsertData));
                    // DiscussionID is the insert key, so the generated id is written back into the
                    // row after the insert.
                    PropertyItems.Add(new DataAccessProperty("DiscussionID", DataAccessProperty.DataAccessPropertyType.InsertKey));

                    //Insert the row
                    Insert(dataSet, "Discussion");
                    // The exit event is logged here because the method returns from inside the
                    // try.
                    Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::Insert(int,int,ArtifactType,string,DateTime)");
                    // This row is always the only row in the dataset.
                    return (dataSet.Discussion[0].DiscussionID);
                }
                else
                {
                    // Artifact types without a discussion table are rejected here rather than
                    // silently ignored. Unlike the retrieve and delete paths, this method reports
                    // the failure.
                    throw new Exception("Can not add a discussion for an artifact type of " + artifactType.ToString() + ".");
                }

            }
            catch (Exception exception)
            {
                //Log and return to caller
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Discussion::Insert(int,int,ArtifactType,string,DateTime)", exception);
                Logger.Flush();
                throw exception;
            }
        }

        /// <summary>
        /// Saves an existing discussions comments to the database
        /// </summary>
        /// <param name="dataSet">The strongly-typed discussions dataset</param>
        /// <remarks>This routine assumes that all parameters are set in the base class ready for the update to take place</remarks>
        public void Save(DiscussionData discussionDataSet, DataAccess.ArtifactType artifactType)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.Discussion::Save");

            try
            {
                //Set the update parameters
                Clear();
                PropertyItems.Clear();

                //Create a temporary data set that holds all modified discussions
                TableName = getTableNameFromArtifactType(artifactType);

                // If the artifact type has no discussion table, nothing is saved and no error is
                // raised.
                if (!String.IsNullOrEmpty(TableName))
                {
                    PropertyItems.Add(new DataAccessProperty("CreatorID", DataAccessProperty.DataAccessPropertyType.UpdateData));
                    PropertyItems.Add(new DataAccessProperty("Text", DataAccessProperty.DataAccessPropertyType.UpdateData));
                    PropertyItems.Add(new DataAccessProperty("CreationDate", DataAccessProperty.DataAccessPropertyType.UpdateData));
                    PropertyItems.Add(new DataAccessProperty("IsDeleted", DataAccessProperty.DataAccessPropertyType.UpdateData));
                    PropertyItems.Add(new DataAccessProperty("ArtifactID", DataAccessProperty.DataAccessPropertyType.UpdateData));
                    PropertyItems.Add(new DataAccessProperty("DiscussionID", DataAccessProperty.DataAccessPropertyType.UpdateKey));

                    // GetChanges returns a copy holding only the rows the caller deleted, or null
                    // when there are none. GetChanges itself does not alter the caller's dataset.
                    DiscussionData.DiscussionDataTable modifiedDataTable = (DiscussionData.DiscussionDataTable)discussionDataSet.Discussion.GetChanges(DataRowState.Deleted);
                    if (modifiedDataTable != null)
                    {
                        // RejectChanges turns the copied deleted rows back into unchanged rows so
                        // their columns can be written again. Setting IsDeleted below then makes
                        // them modified rows. The result is that removed comments are flagged in
                        // the database and the rows are not dropped.
                        modifiedDataTable.RejectChanges();
                        for (int i = 0; i < modifiedDataTable.Rows.Count; i++)
                        {
                            modifiedDataTable[i].IsDeleted = true;
                        }
                        DiscussionData modifiedDiscussions = new DiscussionData();
                        // The flagged rows are merged into a fresh dataset so that this first save
                        // sends only the soft deletions.
                        modifiedDiscussions.Discussion.Merge(modifiedDataTable);

                        //Update the database with all changes to the actual data repository
                        Save(modifiedDiscussions, "Discussion");

                        // The deleted rows are now stored as flagged, so they are accepted here and
                        // not sent again with the remaining changes.
                        for (int i = discussionDataSet.Discussion.Rows.Count - 1; i >= 0; i--)
                        {
                            if (discussionDataSet.Discussion.Rows[i].RowState == DataRowState.Deleted)
                            {
                                discussionDataSet.Discussion.Rows[i].AcceptChanges();
                            }
                        }
                    }

                    //Update the database with all changes
                    Save(discussionDataSet, "Discussion");
                }
            }
            catch (Exception exception)
            {
                //Log and return to caller
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.Discussion::Save", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.Discussion::Save");
        }

        /// <summary>
        /// Maps an artifact type to its discussion table. Only these five types have one; any other
        /// type gives null, and every caller checks for that before building SQL. The table name is
        /// later concatenated into SQL text, so it must only ever come from this fixed list and
        /// never from input.
        /// </summary>
        private string getTableNameFromArtifactType(DataAccess.ArtifactType artifactType)
        {
            string tableName = null;
            switch (artifactType)
            {
                case DataAccess.ArtifactType.Release:
                    tableName = "TST_RELEASE_DISCUSSION";
                    break;
                case DataAccess.ArtifactType.Requirement:
                    tableName = "TST_REQUIREMENT_DISCUSSION";
                    break;
                case DataAccess.ArtifactType.Task:
                    tableName = "TST_TASK_DISCUSSION";
                    break;
                case DataAccess.ArtifactType.TestCase:
                    tableName = "TST_TEST_CASE_DISCUSSION";
                    break;
                case DataAccess.ArtifactType.TestSet:
                    tableName = "TST_TEST_SET_DISCUSSION";
                    break;
                default:
                    return null;
            }
            return tableName;
        }
    }
}
