namespace Branonor.ElsaLix.Business
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using Branonor.ElsaLix.Common;
    using Branonor.ElsaLix.DataSets;

    /// <summary>
    /// The History business class encapsulates all of the data logic
    /// necessary to manipulate artifact history in the database.
    ///
    /// This class inherits the base data wrapper class DataAccess
    /// </summary>
    public class History : DataAccess
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.History::";

        /// <summary>
        /// These numbers are stored as CHANGETYPE_ID values and matched against
        /// TST_HISTORY_CHANGESET_TYPE, so they must not be renumbered.
        /// </summary>
        public enum ChangeSetTypeEnum
        {
            Modified = 1,
            Deleted = 2,
            Added = 3,
            Purged = 4,
            Rollback = 5,
            Undelete = 6
        }

        /// <summary>
        /// Enumeration of the different types of rollback result
        /// </summary>
        public enum RollbackResultEnum
        {
            Success = 1,
            Warning = 2,
            Error = 3
        }

        /// <summary>
        /// Constructor for a history item
        /// </summary>
        public History()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "History");
            PopulateTableAndColumnMappings("http://www.branonor.com/ElsaLix/DataSets/HistoryDataSet.xsd");
            Logger.LogExitingEvent(CLASS_NAME + "History");
        }

        /// <summary>
        /// Returns the history items for a specified artifact
        /// </summary>
        /// <param name="artifactId">The id</param>
        /// <param name="artifactType">The artifact type</param>
        /// <returns>HistoryData dataset</returns>
        public HistoryData RetrieveByArtifactId(int artifactId, ArtifactType artifactType)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByArtifactId");

            HistoryData dataSet = new HistoryData();

            try
            {
                // Clearing first drops parameters left over from earlier calls on this instance
                // before the new ones are added.
                Clear();
                PropertyItems.Add(new DataAccessProperty("id", DataAccessProperty.DataAccessPropertyType.SelectData, artifactId));
                PropertyItems.Add(new DataAccessProperty("typeId", DataAccessProperty.DataAccessPropertyType.SelectData, (int)artifactType));
                SelectCommand = "SELECT * FROM VW_HISTORYCHANGE_LIST WHERE ARTIFACT_TYPE_ID = @typeId AND ARTIFACT_ID = @id ORDER BY CHANGESET_ID ASC";
                Fill(dataSet, "HistoryChangeSet");
                SelectCommand = "SELECT * FROM VW_HISTORY_LIST AS HIS WHERE HIS.ARTIFACT_ID = @id AND HIS.ARTIFACT_TYPE_ID = @typeId ORDER BY HIS.CHANGE_DATE DESC";
                Fill(dataSet, "ArtifactHistory");

                dataSet = RetrieveChangeSetTypes(dataSet);
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByArtifactId", exception);

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByArtifactId");
            return dataSet;
        }

        /// <summary>
        /// Returns the change set types
        /// </summary>
        /// <param name="inDataset">The dataset to include this in (optional)</param>
        /// <returns>Datset</returns>
        public HistoryData RetrieveChangeSetTypes(HistoryData inDataset = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveChangeSetTypes");

            HistoryData retDataset = new HistoryData();

            try
            {
                // Passing a dataset fills the types into it, so callers get a single dataset
                // holding all tables.
                if (inDataset != null)
                {
                    retDataset = inDataset;
                }

                Clear();

                SelectCommand = "SELECT * FROM TST_HISTORY_CHANGESET_TYPE ORDER BY CHANGETYPE_ID ASC";
                Fill(retDataset, "HistoryChangeSetType");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveChangeSetTypes", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveChangeSetTypes");
            return retDataset;
        }

        /// <summary>
        /// Creates the clauses to be added onto the SELECT statement for filtering records
        /// </summary>
        /// <param name="tableName">The name of the table being selected from</param>
        /// <param name="filters">hash table containing the key and value of filters</param>
        /// <returns>string representing the where clause</returns>
        protected string CreateFiltersClause(string tableName, Hashtable filters)
        {
            string filterClause = "";
            // A null filter table yields an empty clause.
            if (filters != null)
            {
                DataSet dataSetSchema = DataSetSchemas["http://www.branonor.com/ElsaLix/DataSets/HistoryDataSet.xsd"];

                //Now we need to iterate through the filters and add the appropriate clause
                IDictionaryEnumerator dictEnum = filters.GetEnumerator();
                while (dictEnum.MoveNext())
                {
                    string key = dictEnum.Key.ToString();
                    object filterValue = dictEnum.Value;

                    // Entries with an empty key are skipped.
                    if (key != "")
                    {
                        string sqlAttribute = "";

                        //See if there is a mapping for the source column, that takes precedence
                        DataColumnMapping dataColumnMapping = TableMappings[tableName].ColumnMappings.GetByDataSetColumn(key);
                        if (dataColumnMapping != null)
                        {
                            sqlAttribute = dataColumnMapping.SourceColumn;
                        }

                        //Add the generic filter clause for this field
                        filterClause += CreateFiltersClauseGeneric(key, filterValue, sqlAttribute, dataSetSchema.Tables["ArtifactHistory"], "HIS");
                    }
                }
            }

            return filterClause;
        }

        /// <summary>
        /// Gets the clause needed to sort the artifact history data
        /// </summary>
        /// <param name="sortProperty"></param>
        /// <returns></returns>
        protected string GetSortClauseInfo(string sortProperty)
        {
            // The default sort is CHANGE_DATE, used when sortProperty has no mapping.
            string sortClauseInfo = "CHANGE_DATE";

            //Now see if theres a column mapping
            DataColumnMapping columnMapping = null;
            try
            {
                columnMapping = TableMappings["ArtifactHistory"].ColumnMappings.GetByDataSetColumn(sortProperty);
            }
            catch (IndexOutOfRangeException)
            {
                //Intentionally left blank
            }

            //If we did have a mapping, use that field name, if not just use the generic sort method with the title
            if (columnMapping != null)
            {
                sortClauseInfo = columnMapping.SourceColumn;
            }

            return sortClauseInfo;
        }

        /// <summary>
        /// Counts the number of records in the artifact's history
        /// </summary>
        /// <param name="artifactId">The artifact's id</param>
        /// <param name="artifactType">The artifact type of the artifact</param>
        /// <param name="filters">The filters to use</param>
        /// <returns>The count</returns>
        public int Count(int artifactId, ArtifactType artifactType, Hashtable filters)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Count");
            DataSet dataSet = new DataSet();

            int itemCount = 0;
            // The filters are built before the try block, so a failure there is not logged here.
            string filterClause = CreateFiltersClause("ArtifactHistory", filters);

            try
            {
                SelectCommand =
                    "SELECT" +
                    "	COUNT(ARTIFACT_HISTORY_ID) AS HistoryCount " +
                    "FROM" +
                    "	VW_HISTORY_LIST HIS " +
                    "WHERE" +
                    "	HIS.ARTIFACT_TYPE_ID = " + (int)artifactType +
                    " AND HIS.ARTIFACT_ID = " + artifactId + " " + filterClause;

                Fill(dataSet, "ArtifactHistory");
                // COUNT always returns one row, so Rows[0] is present, and the value comes back as
                // an int.
                itemCount = (int)dataSet.Tables["ArtifactHistory"].Rows[0]["HistoryCount"];
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "Count", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Count");
            return itemCount;
        }

        /// <summary>
        /// Counts the number of history change sets in a project
        /// </summary>
        /// <param name="projectId">The project's id</param>
        /// <param name="filters">The filters to use</param>
        /// <returns>The count</returns>
        public int CountSet(int projectId, Hashtable filters)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "CountSet()");
            DataSet dataSet = new DataSet();

            int itemCount = 0;
            string filterClause = CreateFiltersClause("HistoryChangeSet", filters);

            try
            {
                SelectCommand =
                    "SELECT" +
                    "	COUNT(*) AS HistoryCount " +
                    "FROM" +
                    " TST_HISTORY_CHANGESET AS HIS " +
                    "WHERE" +
                    " HIS.PROJECT_ID = " + projectId + filterClause;

                Fill(dataSet, "ArtifactHistory");
                itemCount = (int)dataSet.Tables["ArtifactHistory"].Rows[0]["HistoryCount"];
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "CountSet()", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "CountSet()");
            return itemCount;
        }

        /// <summary>
        /// Returns the history items for a specified artifact with filtering,
        /// pagination and sorting
        /// </summary>
        /// <param name="artifactId">The id</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="sortProperty">The property to sort the data by</param>
        /// <param name="sortAscending">Should sorting be ascending</param>
        /// <param name="filterList">The Filters to use</param>
        /// <param name="startRow">The row to start</param>
        /// <param name="paginationSize">The number of items to return</param>
        /// <returns>HistoryData dataset</returns>
        public HistoryData RetrieveByArtifactId(int artifactId, ArtifactType artifactType, string sortProperty, bool sortAscending, Hashtable filterList, int startRow, int paginationSize)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByArtifactId");

            HistoryData dataSet = new HistoryData();

            try
            {
                string sortClauseInfo = GetSortClauseInfo(sortProperty);
                string filterClause = CreateFiltersClause("ArtifactHistory", filterList);

                string commonSelectClause =
                    "WITH HIS AS (SELECT ROW_NUMBER() OVER(ORDER BY " + sortClauseInfo + " " + (sortAscending ? "ASC" : "DESC") + ") AS ROWNUM, * FROM VW_HISTORY_LIST AS HIS " +
                    "WHERE HIS.ARTIFACT_ID = " + artifactId + " AND HIS.ARTIFACT_TYPE_ID = " + (int)artifactType + " " + filterClause + ") ";

                //Restrict to the requested page of rows
                string commonFromClauseWhere = " FROM HIS WHERE ROWNUM >= " + startRow + " AND ROWNUM < " + (startRow + paginationSize);

                string commonOrderByClauseWhere = " ORDER BY " + sortClauseInfo + " " + (sortAscending ? "ASC" : "DESC");

                // The headers are fetched only for changesets that appear on this page, and
                // nothing is filled when the page is empty.
                SelectCommand = commonSelectClause + "SELECT DISTINCT CHANGESET_ID" + commonFromClauseWhere;

                DataSet changeIds = new DataSet();
                Fill(changeIds, "ChangeIds");

                if (changeIds.Tables["ChangeIds"].Rows.Count > 0)
                {
                    SelectCommand = "SELECT * FROM VW_HISTORYCHANGE_LIST WHERE CHANGESET_ID IN (";
                    foreach (DataRow changeId in changeIds.Tables["ChangeIds"].Rows)
                    {
                        SelectCommand += changeId[0] + ", ";
                    }
                    // Trimming strips the trailing separator, so "IN (4, 7, " becomes "IN (4, 7)".
                    SelectCommand = SelectCommand.Trim(new char[] { ',', ' ' }) + ")";
                    Fill(dataSet, "HistoryChangeSet");

                    // The page range must be the same as in the id query, so the rows match the
                    // headers loaded above.
                    SelectCommand = commonSelectClause + "SELECT *" + commonFromClauseWhere + commonOrderByClauseWhere;
                    Fill(dataSet, "ArtifactHistory");
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByArtifactId", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByArtifactId");
            return dataSet;
        }

        /// <summary>
        /// Returns the history items for a specified changeset with filtering,
        /// pagination and sorting
        /// </summary>
        /// <param name="changeSetId">The id</param>
        /// <param name="sortProperty">The property to sort the data by</param>
        /// <param name="sortAscending">Should sorting be ascending</param>
        /// <param name="filterList">The Filters to use</param>
        /// <param name="startRow">The row to start</param>
        /// <param name="paginationSize">The number of items to return</param>
        /// <returns>HistoryData dataset</returns>
        public HistoryData RetrieveByChangeSetId(int changeSetId, string sortProperty, bool sortAscending, Hashtable filterList, int startRow, int paginationSize)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveByArtifactId");

            HistoryData dataSet = new HistoryData();

            try
            {
                string sortClauseInfo = " ORDER BY " + GetSortClauseInfo(sortProperty) + " " + (sortAscending ? "ASC" : "DESC");
                string filterClause = CreateFiltersClause("ArtifactHistory", filterList);

                string commonSelectClause =
                    "WITH HIS AS (SELECT ROW_NUMBER() OVER(" + sortClauseInfo + ") AS ROWNUM, * FROM VW_HISTORY_LIST AS HIS " +
                    "WHERE HIS.CHANGESET_ID = " + changeSetId.ToString() + " " + filterClause+ ") ";

                //Restrict to the requested page of rows
                string commonFromClauseWhere = " FROM HIS WHERE ROWNUM >= " + startRow + " AND ROWNUM < " + (startRow + paginationSize);

                //Get the change set header
                SelectCommand = "SELECT * FROM VW_HISTORYCHANGE_LIST WHERE CHANGESET_ID = " + changeSetId.ToString();
                Fill(dataSet, "HistoryChangeSet");

                //Now return the requested page of history items in the sort order
                SelectCommand = commonSelectClause + "SELECT *" + commonFromClauseWhere + sortClauseInfo;
                Fill(dataSet, "ArtifactHistory");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveByArtifactId", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveByArtifactId");
            return dataSet;
        }

        /// <summary>
        /// Returns the history changeset headers for an entire project
        /// </summary>
        /// <param name="projectId">The Id</param>
        /// <param name="sortProperty">The property to sort the data by</param>
        /// <param name="sortAscending">Should sorting be ascending</param>
        /// <param name="filterList">The Filters to use</param>
        /// <param name="startRow">The row to start</param>
        /// <param name="paginationSize">The number of items to return</param>
        /// <returns>HistoryData dataset</returns>
        public HistoryData RetrieveSetsByProjectId
            (int projectId, string sortProperty = null, bool sortAscending = true, Hashtable filterList = null, int startRow = 1, int paginationSize = -1)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveSetsByProjectId()");

            HistoryData dataSet = new HistoryData();

            try
            {
                string sortClauseInfo = GetSortClauseInfo(sortProperty) + (sortAscending ? " ASC" : " DESC");
                string filterClause = CreateFiltersClause("HistoryChangeSet", filterList);

                // The sort column is prefixed with the alias HIS inside the window function, so
                // GetSortClauseInfo must return a plain column name.
                SelectCommand =
                    "WITH HIS AS (SELECT ROW_NUMBER() OVER(ORDER BY HIS." + sortClauseInfo + ") AS ROWNUM, * " +
                    "FROM VW_HISTORYCHANGE_LIST AS HIS WHERE HIS.PROJECT_ID = " + projectId.ToString() + " " + filterClause + ") " +
                    "SELECT * FROM HIS WHERE ROWNUM >= " + startRow.ToString() + ((paginationSize < 0) ? "" : " AND ROWNUM < " + (startRow + paginationSize).ToString()) + " " + filterClause + " ORDER BY " + sortClauseInfo;

                Fill(dataSet, "HistoryChangeSet");
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveSetsByProjectId()", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveSetsByProjectId()");
            return dataSet;
        }

        /// <summary>
        /// Returns the id of the last history item recorded
        /// </summary>
        public void RetrieveLatest(ref int lastHistId, ref int lastSetId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RetrieveLatest");

            HistoryData dataSet = new HistoryData();

            try
            {
                //Load the change set types first
                dataSet = RetrieveChangeSetTypes(dataSet);

                //Get the latest change set info
                SelectCommand = "SELECT * FROM VW_HISTORYCHANGE_LIST WHERE CHANGESET_ID IN (SELECT TOP 1 CHANGESET_ID FROM VW_HISTORY_LIST ORDER BY ARTIFACT_HISTORY_ID DESC)";
                Fill(dataSet, "HistoryChangeSet");

                //Get the latest artifact history info
                SelectCommand = "SELECT TOP 1 * FROM VW_HISTORY_LIST ORDER BY ARTIFACT_HISTORY_ID DESC";
                Fill(dataSet, "ArtifactHistory");

                // On an empty history table, indexing [0] throws and the exception is rethrown to
                // the caller.
                lastHistId = dataSet.ArtifactHistory[0].ArtifactHistoryId;
                lastSetId = dataSet.HistoryChangeSet[0].ChangeSetId;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RetrieveLatest", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "RetrieveLatest");
        }

        /// <summary>
        /// Gets the value from a lookup
        /// </summary>
        /// <param name="lookupValue">The passed in integer</param>
        /// <param name="childTable">The (parent) lookup table to do the lookup from</param>
        /// <param name="childKeyColumn">The column that the passed in value will correlate to</param>
        /// <param name="lookupColumn">The column we want back</param>
        /// <returns>The value</returns>
        protected string GetLookupValue(int lookupValue, DataTable childTable, string childKeyColumn, string lookupColumn)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "GetLookupValue");
            string lookupOut = "";

            try
            {
                //Find out the table to work with
                if (childTable.ExtendedProperties[DataSetExtendedProperties_SourceTable] == null)
                {
                    throw new Exception("Cannot retrieve 'SourceTable extended property of table '" + childTable.TableName + "'");
                }
                string database = (string)childTable.ExtendedProperties[DataSetExtendedProperties_SourceTable];

                //Find out the relevant columns
                string key = (string)childTable.Columns[childKeyColumn].ExtendedProperties[DataSetExtendedProperties_SourceColumnAlias];
                string value = (string)childTable.Columns[lookupColumn].ExtendedProperties[DataSetExtendedProperties_SourceColumnAlias];

                //Build up and execute the query
                SelectCommand =
                    "SELECT " + value + " AS " + lookupColumn +
                    " FROM " + database +
                    " WHERE " + key + " = " + lookupValue.ToString();

                //Execute the query and return
                DataSet dataSet = new DataSet();
                Fill(dataSet, childTable.TableName);

                //Make sure we have this row
                if (dataSet.Tables[childTable.TableName].Rows.Count > 0)
                {
                    lookupOut = (string)dataSet.Tables[childTable.TableName].Rows[0][lookupColumn];
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "GetLookupValue", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "GetLookupValue");
            return lookupOut;
        }

        /// <summary>
        /// Records the history for changed custom properties of an artifact
        /// </summary>
        /// <param name="customPropertyDataSet">The custom properties DataSet (already updated and saved)</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="changerId">The user making the change</param>
        /// <param name="intRollbackId">The type of rollback (if its being logged as a revert)</param>
        internal void LogChanges(CustomPropertyData customPropertyDataSet, ArtifactType artifactType, int changerId, int? intRollbackId = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LogChanges");

            try
            {
                CustomProperty customProp = new CustomProperty();

                //See if we have any changes to track
                if (customPropertyDataSet.HasChanges())
                {
                    //***** Prepare the History Dataset for update **********
                    HistoryData HistoryDataSet = new HistoryData();

                    //Go through each loaded row
                    for (int i = 0; i < customPropertyDataSet.ArtifactCustomProperty.Count; i++)
                    {
                        //See if we have any modified, deleted(?) or added rows, if so, need to save
                        if (customPropertyDataSet.ArtifactCustomProperty[i].RowState == DataRowState.Modified ||
                            customPropertyDataSet.ArtifactCustomProperty[i].RowState == DataRowState.Added ||
                            customPropertyDataSet.ArtifactCustomProperty[i].RowState == DataRowState.Deleted)
                        {
                            bool isFirstChange = true;
                            //Go through each column in the table and test them
                            for (int j = 0; j < customPropertyDataSet.ArtifactCustomProperty.Columns.Count; j++)
                            {
                                //Get the row and column that we are examining
                                DataRow dataRow = customPropertyDataSet.ArtifactCustomProperty[i];
                                DataColumn dataCol = customPropertyDataSet.ArtifactCustomProperty.Columns[j];

                                //Get the primary key and source table
                                int key = -1;
                                int projectId = -1;
                                int artifactTypeId = -1;
                                if (customPropertyDataSet.ArtifactCustomProperty[i].RowState == DataRowState.Deleted)
                                {
                                    // Deleted rows only expose their Original version, so the key
                                    // fields are read from that version here.
                                    key = (int)customPropertyDataSet.ArtifactCustomProperty.Rows[i]["ArtifactId", DataRowVersion.Original];
                                    projectId = (int)customPropertyDataSet.ArtifactCustomProperty.Rows[i]["ProjectId", DataRowVersion.Original];
                                    artifactTypeId = (int)customPropertyDataSet.ArtifactCustomProperty.Rows[i]["ArtifactTypeId", DataRowVersion.Original];
                                }
                                else
                                {
                                    key = customPropertyDataSet.ArtifactCustomProperty[i].ArtifactId;
                                    projectId = customPropertyDataSet.ArtifactCustomProperty[i].ProjectId;
                                    artifactTypeId = customPropertyDataSet.ArtifactCustomProperty[i].ArtifactTypeId;
                                }

                                //See if we have a custom property table entry with the column name that we are prepared to log
                                customPropertyDataSet.ProjectCustomProperty.DefaultView.RowFilter = "CustomPropertyName = '" + customProp.GetColumnName(dataCol.ColumnName) + "' AND ProjectId = " + projectId + " AND ArtifactTypeId = " + artifactTypeId.ToString();

                                string customPropertyName = "";
                                int customPropertyId = -1;
                                int customTypeId = -1;
                                //See if we need to log it
                                if (customPropertyDataSet.ProjectCustomProperty.DefaultView.Count > 0)
                                {
                                    customPropertyName = (string)customPropertyDataSet.ProjectCustomProperty.DefaultView[0]["Alias"];
                                    customTypeId = (int)customPropertyDataSet.ProjectCustomProperty.DefaultView[0]["CustomPropertyTypeId"];
                                    customPropertyId = (int)customPropertyDataSet.ProjectCustomProperty.DefaultView[0]["CustomPropertyId"];
                                }

                                if (customPropertyName != "")
                                {
                                    //Get the original and new values
                                    object originalValue = DBNull.Value;
                                    // Added rows have no original value and deleted rows have no
                                    // current value. The missing side stays DBNull and is logged
                                    // as null.
                                    if (customPropertyDataSet.ArtifactCustomProperty[i].RowState != DataRowState.Added)
                                    {
                                        originalValue = dataRow[j, DataRowVersion.Original];
                                    }
                                    object modifiedValue = DBNull.Value;
                                    if (customPropertyDataSet.ArtifactCustomProperty[i].RowState != DataRowState.Deleted)
                                    {
                                        modifiedValue = dataRow[j, DataRowVersion.Current];
                                    }

                                    //Now find out if its a list lookup
                                    string originalText = "";
                                    string modifiedText = "";
                                    // For list properties the stored values are value ids. They
                                    // are shown by name when the id is found in
                                    // CustomPropertyValue, and otherwise by the raw id.
                                    if (customTypeId == CustomProperty.CustomPropertyType.List.GetHashCode())
                                    {
                                        //Find out the text values - look up the CustomPropertyValue DataSet (should have been reloaded at this point when
                                        //we did the update or insert, so this will be up-to-date)
                                        if (originalValue != DBNull.Value)
                                        {
                                            CustomPropertyData.CustomPropertyValueRow customPropertyValue = customPropertyDataSet.CustomPropertyValue.FindByCustomPropertyValueId((int)originalValue);
                                            if (customPropertyValue != null)
                                            {
                                                originalText = customPropertyValue.Name;
                                            }
                                        }
                                        if (modifiedValue != DBNull.Value)
                                        {
                                            CustomPropertyData.CustomPropertyValueRow customPropertyValue = customPropertyDataSet.CustomPropertyValue.FindByCustomPropertyValueId((int)modifiedValue);
                                            if (customPropertyValue != null)
                                            {
                                                modifiedText = customPropertyValue.Name;
                                            }
                                        }
                                    }

                                    // Trimmed, case-insensitive comparison: values differing only
                                    // in case or surrounding spaces are not logged.
                                    if (originalValue.ToString().Trim().ToLowerInvariant() != modifiedValue.ToString().Trim().ToLowerInvariant())
                                    {
                                        //If this is the first change being tracked, create the parent history changeset entry first
                                        if (isFirstChange)
                                        {
                                            // A failed name lookup is only logged. The changeset
                                            // is still written, with a null ArtifactDesc.
                                            string artifactName = "";
                                            try
                                            {
                                                //Need to retrieve the artifact name first
                                                switch (artifactType)
                                                {
                                                    case ArtifactType.Incident:

                                                        artifactName = new Incident().RetrieveById(key, true).Incident[0].Name;
                                                        break;

                                                    case ArtifactType.Project:

                                                        artifactName = new Project().RetrieveById(key).Project[0].Name;
                                                        break;

                                                    case ArtifactType.Release:

                                                        artifactName = new Release().RetrieveById(-1, projectId, key, true).Release[0].Name;
                                                        break;

                                                    case ArtifactType.Requirement:

                                                        artifactName = new Requirement().RetrieveById(-1, projectId, key, true).Requirement[0].Name;
                                                        break;

                                                    case ArtifactType.Task:

                                                        artifactName = new Task().RetrieveById(key, true).Task[0].Name;
                                                        break;

                                                    case ArtifactType.TestCase:

                                                        artifactName = new TestCase().RetrieveById(-1, projectId, key, true).TestCase[0].Name;
                                                        break;

                                                    case ArtifactType.TestSet:

                                                        artifactName = new TestSet().RetrieveById(-1, projectId, key, true).TestSet[0].Name;
                                                        break;
                                                }
                                            }
                                            catch (Exception exception)
                                            {
                                                //Log the exception
                                                Logger.LogErrorEvent(CLASS_NAME + "LogChanges", exception);
                                            }

                                            //Finally add this row, and apply the rollback id if we've been provided one (in which case this is changeset type 'Revert')
                                            HistoryData.HistoryChangeSetRow histRow = HistoryDataSet.HistoryChangeSet.AddHistoryChangeSetRow(projectId, changerId, artifactTypeId, key, artifactName, DateTime.Now, (intRollbackId.HasValue) ? ((int)History.ChangeSetTypeEnum.Rollback) : ((int)ChangeSetTypeEnum.Modified), intRollbackId.HasValue ? intRollbackId.Value : 0, null, null, null);

                                            //Make sure we apply null as the rollback id if we don't have anything being rolled back
                                            if (!intRollbackId.HasValue)
                                            {
                                                histRow.SetRollbackIdNull();
                                            }

                                            if (String.IsNullOrWhiteSpace(artifactName))
                                            {
                                                histRow.SetArtifactDescNull();
                                            }

                                            isFirstChange = false;
                                        }

                                        //Now add a child row with the actual field name and action
                                        HistoryData.ArtifactHistoryRow artHistoryRow = HistoryDataSet.ArtifactHistory.AddArtifactHistoryRow(
                                            0, 0, 0, DateTime.Now, dataCol.ColumnName, customPropertyName, (((originalValue is int) || (originalValue is DateTime)) && (!String.IsNullOrWhiteSpace(originalText))) ? originalText : originalValue.ToString(),
                                            (originalValue is int) ? ((int)originalValue) : -1, (originalValue is DateTime) ? ((DateTime)originalValue) : new DateTime(0), (((modifiedValue is int) || (modifiedValue is DateTime)) && (!String.IsNullOrWhiteSpace(modifiedText))) ? modifiedText : modifiedValue.ToString(),
                                            (modifiedValue is int) ? ((int)modifiedValue) : -1, (modifiedValue is DateTime) ? ((DateTime)modifiedValue) : new DateTime(0), -1, customPropertyId, null, HistoryDataSet.HistoryChangeSet[HistoryDataSet.HistoryChangeSet.Count - 1], null, 0);

                                        //Make sure we apply nulls instead of the default values for the integers and dates if the item was NULL
                                        if (String.IsNullOrWhiteSpace(artHistoryRow.OldValue))
                                        {
                                            artHistoryRow.SetOldValueNull();
                                        }
                                        if (artHistoryRow.OldValueInt == -1)
                                        {
                                            artHistoryRow.SetOldValueIntNull();
                                        }
                                        if (artHistoryRow.OldValueDate == new DateTime(0))
                                        {
                                            artHistoryRow.SetOldValueDateNull();
                                        }
                                        if (String.IsNullOrWhiteSpace(artHistoryRow.NewValue))
                                        {
                                            artHistoryRow.SetNewValueNull();
                                        }
                                        if (artHistoryRow.NewValueInt == -1)
                                        {
                                            artHistoryRow.SetNewValueIntNull();
                                        }
                                        if (artHistoryRow.NewValueDate == new DateTime(0))
                                        {
                                            artHistoryRow.SetNewValueDateNull();
                                        }
                                        // Custom rows always pass -1 as FieldId, so it is always
                                        // stored as null here. CustomFieldId carries the property
                                        // id instead.
                                        if (artHistoryRow.FieldId == -1)
                                        {
                                            artHistoryRow.SetFieldIdNull();
                                        }
                                        if (artHistoryRow.CustomFieldId == -1)
                                        {
                                            artHistoryRow.SetCustomFieldIdNull();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Save the dataset
                    Insert(HistoryDataSet);
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "LogChanges", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "LogChanges");
        }

        /// <summary>
        /// Records the history for a changed artifact
        /// </summary>
        /// <param name="dataSet">The dataset that was populated with the updated row</param>
        /// <param name="srcTable">The name of the table holding the changed rows</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="changerId">The user making the change</param>
        /// <param name="intRollbackId">The type of rollback (if its being logged as a revert)</param>
        /// <param name="alternateArtifactId">The artifact id to record for test steps (optional)</param>
        internal void LogChanges(DataSet dataSet, string srcTable, ArtifactType artifactType, int changerId, int? intRollbackId = null, int? alternateArtifactId = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LogChanges()");

            try
            {
                //See if we have any changes to track and we have a schema for this dataset
                if (dataSet.HasChanges(DataRowState.Modified) && DataSetSchemas[dataSet.Namespace] != null)
                {
                    //***** Find out the Key and the source table name for this dataset ********
                    //Load the correct dataset schema
                    DataSet dataSetSchema = DataSetSchemas[dataSet.Namespace];

                    int projectId = -1;

                    //Setup the new dataset
                    HistoryData historyDataSet = new HistoryData();

                    //Get the table from the updated dataset
                    DataTable dataTable = dataSet.Tables[srcTable];

                    //Now get the primary key so that we can retrieve it to be able to insert in the history record
                    DataColumn[] primaryKey = dataTable.PrimaryKey;
                    // Only the first primary key column is used as the artifact key. The table
                    // must have a primary key, or indexing [0] throws.
                    string key = primaryKey[0].ColumnName;

                    //Go through each loaded row
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        //See if we have any modified rows, if so, need to save
                        if (dataTable.Rows[i].RowState == DataRowState.Modified)
                        {
                            bool isFirstChange = true;
                            //Go through each column in the schema table and test them
                            for (int j = 0; j < dataSetSchema.Tables[srcTable].Columns.Count; j++)
                            {
                                //Get the column that we are examining
                                DataColumn dataCol = dataTable.Columns[j];

                                //Check to see if this column has the appropriate extended property value to indicate that it should be logged
                                if ((dataSetSchema.Tables[srcTable].Columns[j].ExtendedProperties[DataSetExtendedProperties_LogHistory] != null) &&
                                    (((string)dataSetSchema.Tables[srcTable].Columns[j].ExtendedProperties[DataSetExtendedProperties_LogHistory]).ToLower() == "true"))
                                {
                                    //Get the original and modified value
                                    object originalValue = dataTable.Rows[i][j, DataRowVersion.Original];
                                    object modifiedValue = dataTable.Rows[i][j, DataRowVersion.Current];

                                    //Now see if this is a lookup value
                                    string originalText = "";
                                    string modifiedText = "";
                                    // A lookup is made only for int columns that carry a LogLookup
                                    // property. The named lookup column must also carry both a
                                    // Relationship and a Column property; otherwise the raw id is
                                    // logged.
                                    if ((dataSetSchema.Tables[srcTable].Columns[j].DataType == typeof(int)) &&
                                        (dataSetSchema.Tables[srcTable].Columns[j].ExtendedProperties[DataSetExtendedProperties_LogLookup] != null))
                                    {
                                        //Find the name of the friendly property we need to use to get
                                        string lookupProperty = (string)dataSetSchema.Tables[srcTable].Columns[j].ExtendedProperties[DataSetExtendedProperties_LogLookup];

                                        //Check to see if this child column item has a 'Relationship' and 'Column'
                                        //The 'Relationship' is to workaround the issue of ambiguous foreign keys in the dataset
                                        if ((dataSetSchema.Tables[srcTable].Columns[lookupProperty].ExtendedProperties[DataSetExtendedProperties_LookupRelationship] != null) &&
                                            (dataSetSchema.Tables[srcTable].Columns[lookupProperty].ExtendedProperties[DataSetExtendedProperties_LookupColumn] != null))
                                        {
                                            string relationship = (string)dataSetSchema.Tables[srcTable].Columns[lookupProperty].ExtendedProperties[DataSetExtendedProperties_LookupRelationship];
                                            string lookupColumn = (string)dataSetSchema.Tables[srcTable].Columns[lookupProperty].ExtendedProperties[DataSetExtendedProperties_LookupColumn];

                                            DataRelation dr = dataSetSchema.Tables[srcTable].ChildRelations[relationship];
                                            DataTable childTable = dr.ChildTable;
                                            string childKeyColumn = dr.ChildColumns[0].ColumnName;

                                            //Do the lookup for the old value i.e. join the tables and get the lookup column out
                                            if ((originalValue != null) && (originalValue != DBNull.Value))
                                            {
                                                originalText = GetLookupValue((int)originalValue, childTable, childKeyColumn, lookupColumn);
                                            }

                                            //Do the lookup for the new value i.e. join the tables and get the lookup column out
                                            if ((modifiedValue != null) && (modifiedValue != DBNull.Value))
                                            {
                                                modifiedText = GetLookupValue((int)modifiedValue, childTable, childKeyColumn, lookupColumn);
                                            }
                                        }
                                    }

                                    // The header is created on the first logged column of a
                                    // modified row, before any values are compared. A row whose
                                    // logged columns are all unchanged still gets a header; that
                                    // header is saved only when there is a rollback id or at least
                                    // one history row in the set.
                                    if (isFirstChange)
                                    {
                                        //Record parent artifact name
                                        string artifactName = "";
                                        int artifactKey = (int)(dataTable.Rows[i][key]);

                                        if (srcTable == "TestStep")
                                        {
                                            //Test steps don't have a project id/unique artifact name - use their test case details
                                            projectId = (int)dataSet.Tables["TestCase"].Rows[0]["ProjectId"];
                                            artifactName = (string)dataSet.Tables["TestCase"].Rows[0]["Name"];
                                            if (alternateArtifactId.HasValue)
                                            {
                                                artifactKey = alternateArtifactId.Value;
                                            }
                                        }
                                        else
                                        {
                                            projectId = (int)dataSet.Tables[srcTable].Rows[i]["ProjectId"];
                                            // Every non-step source table must have ProjectId and
                                            // Name columns. Test steps take both from row 0 of the
                                            // TestCase table in the same dataset.
                                            artifactName = (string)dataTable.Rows[i]["Name"];
                                        }

                                        //Finally add this row, and apply the rollback id if we've been provided one (in which case this is changeset type 'Revert')
                                        HistoryData.HistoryChangeSetRow histRow = historyDataSet.HistoryChangeSet.AddHistoryChangeSetRow(projectId, changerId, (int)artifactType, (srcTable != "TestStep") ? (int)dataTable.Rows[i][key] : artifactKey, artifactName, DateTime.Now, (intRollbackId.HasValue) ? ((int)History.ChangeSetTypeEnum.Rollback) : ((int)ChangeSetTypeEnum.Modified), intRollbackId.HasValue ? intRollbackId.Value : 0, null, null, null);

                                        //Make sure we apply null as the rollback id if we don't have anything being rolled back
                                        if (!intRollbackId.HasValue)
                                        {
                                            histRow.SetRollbackIdNull();
                                        }

                                        if (String.IsNullOrWhiteSpace(artifactName))
                                        {
                                            histRow.SetArtifactDescNull();
                                        }

                                        isFirstChange = false;
                                    }

                                    //See if anything has changed, use string values to avoid type mismatches
                                    if (originalValue.ToString().Trim().ToLowerInvariant() != modifiedValue.ToString().Trim().ToLowerInvariant())
                                    {
                                        //Now add a child row with the actual field name and action
                                        HistoryData.ArtifactHistoryRow artHistoryRow = historyDataSet.ArtifactHistory.AddArtifactHistoryRow(
                                            0, 0, 0, DateTime.Now, dataCol.ColumnName, dataCol.Caption, (((originalValue is int) || (originalValue is DateTime)) && (!String.IsNullOrWhiteSpace(originalText))) ? originalText : originalValue.ToString(),
                                            (originalValue is int) ? ((int)originalValue) : -1, (originalValue is DateTime) ? ((DateTime)originalValue) : new DateTime(0), (((modifiedValue is int) || (modifiedValue is DateTime)) && (!String.IsNullOrWhiteSpace(modifiedText))) ? modifiedText : modifiedValue.ToString(),
                                            (modifiedValue is int) ? ((int)modifiedValue) : -1, (modifiedValue is DateTime) ? ((DateTime)modifiedValue) : new DateTime(0),
                                            RetrieveArtifactFieldIdByName(artifactType, dataCol.ColumnName), -1, null, historyDataSet.HistoryChangeSet[historyDataSet.HistoryChangeSet.Count - 1], null, 0);

                                        //Make sure we apply nulls instead of the default values for the integers and dates we we didn't have any values
                                        if (String.IsNullOrWhiteSpace(artHistoryRow.OldValue))
                                        {
                                            artHistoryRow.SetOldValueNull();
                                        }
                                        // -1 and new DateTime(0) serve as "no value" in the add
                                        // call. A real int value of -1 is therefore stored as null
                                        // as well.
                                        if (artHistoryRow.OldValueInt == -1)
                                        {
                                            artHistoryRow.SetOldValueIntNull();
                                        }
                                        if (artHistoryRow.OldValueDate == new DateTime(0))
                                        {
                                            artHistoryRow.SetOldValueDateNull();
                                        }
                                        if (String.IsNullOrWhiteSpace(artHistoryRow.NewValue))
                                        {
                                            artHistoryRow.SetNewValueNull();
                                        }
                                        if (artHistoryRow.NewValueInt == -1)
                                        {
                                            artHistoryRow.SetNewValueIntNull();
                                        }
                                        if (artHistoryRow.NewValueDate == new DateTime(0))
                                        {
                                            artHistoryRow.SetNewValueDateNull();
                                        }
                                        // FieldId values below 1, including the -1 lookup miss,
                                        // are stored as null. Here that marks the row as having no
                                        // fixed field.
                                        if (artHistoryRow.FieldId < 1)
                                        {
                                            artHistoryRow.SetFieldIdNull();
                                        }
                                        if (artHistoryRow.CustomFieldId < 1)
                                        {
                                            artHistoryRow.SetCustomFieldIdNull();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //See if we need to save the dataset
                    if ((intRollbackId.HasValue) || (historyDataSet.ArtifactHistory.Count > 0))
                    {
                        Insert(historyDataSet);
                    }
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "LogChanges()", exception);
                Logger.Flush();

                //Publish upwards
                throw exception;
            }

            Logger.LogExitingEvent(CLASS_NAME + "LogChanges()");
        }

        /// <summary>
        /// Records the history for a deleted artifact
        /// </summary>
        /// <param name="ProjectId">The project id</param>
        /// <param name="UserId">The user making the change</param>
        /// <param name="ArtType">The artifact type</param>
        /// <param name="ArtifactId">The artifact being deleted</param>
        /// <param name="ChangeDate">The date the change actually occurred</param>
        internal int LogDeletion(int ProjectId, int UserId, ArtifactType ArtType, int ArtifactId, DateTime? ChangeDate = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LogDeletion()");

            string artifactName = "";

            try
            {
                //Need to retrieve the artifact name first
                switch (ArtType)
                {
                    case ArtifactType.Incident:

                        artifactName = new Incident().RetrieveById(ArtifactId, true).Incident[0].Name;
                        break;

                    case ArtifactType.Project:

                        artifactName = new Project().RetrieveById(ArtifactId).Project[0].Name;
                        break;

                    case ArtifactType.Release:

                        artifactName = new Release().RetrieveById(-1, ProjectId, ArtifactId, true).Release[0].Name;
                        break;

                    case ArtifactType.Requirement:

                        artifactName = new Requirement().RetrieveById(-1, ProjectId, ArtifactId, true).Requirement[0].Name;
                        break;

                    case ArtifactType.Task:

                        artifactName = new Task().RetrieveById(ArtifactId, true).Task[0].Name;
                        break;

                    case ArtifactType.TestCase:

                        artifactName = new TestCase().RetrieveById(-1, ProjectId, ArtifactId, true).TestCase[0].Name;
                        break;

                    case ArtifactType.TestSet:

                        artifactName = new TestSet().RetrieveById(-1, ProjectId, ArtifactId, true).TestSet[0].Name;
                        break;
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "LogDeletion()", exception);
            }

            //Create the dataset
            HistoryData historyDataSet = new HistoryData();

            //Add a new row
            HistoryData.HistoryChangeSetRow seqRow = historyDataSet.HistoryChangeSet.AddHistoryChangeSetRow(ProjectId, UserId, (int)ArtType, ArtifactId, artifactName, (ChangeDate.HasValue) ? ChangeDate.Value : DateTime.Now, (int)ChangeSetTypeEnum.Deleted, 0, null, null, null);
            seqRow.SetRollbackIdNull();

            // If the name lookup above failed or returned blank, the changeset is still recorded,
            // with a null description.
            if (String.IsNullOrWhiteSpace(artifactName))
            {
                seqRow.SetArtifactDescNull();
            }

            //Projects themselves don't record a project id
            if (ArtType == ArtifactType.Project)
            {
                seqRow.SetProjectIdNull();
            }

            int changeSetId = Insert(historyDataSet);

            Logger.LogExitingEvent(CLASS_NAME + "LogDeletion()");
            return changeSetId;
        }

        /// <summary>
        /// Records the history for an undeleted artifact
        /// </summary>
        /// <param name="ProjectId">The project id</param>
        /// <param name="UserId">The user making the change</param>
        /// <param name="ArtType">The artifact type</param>
        /// <param name="ArtifactId">The artifact being undeleted</param>
        /// <param name="RollbackId">The deletion change being rolled back</param>
        /// <param name="ChangeDate">The date the change actually occurred</param>
        internal int LogUnDeletion(int ProjectId, int UserId, ArtifactType ArtType, int ArtifactId, int RollbackId, DateTime? ChangeDate = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LogUnDeletion()");

            string artifactName = "";

            try
            {
                //Need to retrieve the artifact name first
                switch (ArtType)
                {
                    case ArtifactType.Incident:

                        artifactName = new Incident().RetrieveById(ArtifactId, true).Incident[0].Name;
                        break;

                    case ArtifactType.Project:

                        artifactName = new Project().RetrieveById(ArtifactId).Project[0].Name;
                        break;

                    case ArtifactType.Release:

                        artifactName = new Release().RetrieveById(-1, ProjectId, ArtifactId, true).Release[0].Name;
                        break;

                    case ArtifactType.Requirement:

                        artifactName = new Requirement().RetrieveById(-1, ProjectId, ArtifactId, true).Requirement[0].Name;
                        break;

                    case ArtifactType.Task:

                        artifactName = new Task().RetrieveById(ArtifactId, true).Task[0].Name;
                        break;

                    case ArtifactType.TestCase:

                        artifactName = new TestCase().RetrieveById(-1, ProjectId, ArtifactId, true).TestCase[0].Name;
                        break;

                    case ArtifactType.TestSet:

                        artifactName = new TestSet().RetrieveById(-1, ProjectId, ArtifactId, true).TestSet[0].Name;
                        break;
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "LogUnDeletion()", exception);
            }

            //Create the dataset
            HistoryData historyDataSet = new HistoryData();

            //Add a new row
            HistoryData.HistoryChangeSetRow seqRow = historyDataSet.HistoryChangeSet.AddHistoryChangeSetRow(ProjectId, UserId, (int)ArtType, ArtifactId, artifactName, (ChangeDate.HasValue) ? ChangeDate.Value : DateTime.Now, (int)ChangeSetTypeEnum.Undelete, RollbackId, null, null, null);
            // A RollbackId below 1 is stored as null rather than as an id.
            if (RollbackId < 1)
            {
                seqRow.SetRollbackIdNull();
            }

            if (String.IsNullOrWhiteSpace(artifactName))
            {
                seqRow.SetArtifactDescNull();
            }

            //Projects themselves don't record a project id
            if (ArtType == ArtifactType.Project)
            {
                seqRow.SetProjectIdNull();
            }

            int changeSetId = Insert(historyDataSet);

            Logger.LogExitingEvent(CLASS_NAME + "LogUnDeletion()");
            return changeSetId;
        }

        /// <summary>
        /// Records the history for a artifact creation
        /// </summary>
        /// <param name="ProjectId">The project id</param>
        /// <param name="UserId">The user making the change</param>
        /// <param name="ArtType">The artifact type</param>
        /// <param name="ArtifactId">The artifact being created</param>
        /// <param name="ChangeDate">The date the change actually occurred</param>
        internal int LogCreation(int ProjectId, int UserId, ArtifactType ArtType, int ArtifactId, DateTime? ChangeDate = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LogCreation()");

            string artifactName = "";

            try
            {
                //Need to retrieve the artifact name first
                switch (ArtType)
                {
                    case ArtifactType.Incident:

                        artifactName = new Incident().RetrieveById(ArtifactId, true).Incident[0].Name;
                        break;

                    case ArtifactType.Project:

                        artifactName = new Project().RetrieveById(ArtifactId).Project[0].Name;
                        break;

                    case ArtifactType.Release:

                        artifactName = new Release().RetrieveById(-1, ProjectId, ArtifactId, true).Release[0].Name;
                        break;

                    case ArtifactType.Requirement:

                        artifactName = new Requirement().RetrieveById(-1, ProjectId, ArtifactId, true).Requirement[0].Name;
                        break;

                    case ArtifactType.Task:

                        artifactName = new Task().RetrieveById(ArtifactId, true).Task[0].Name;
                        break;

                    case ArtifactType.TestCase:

                        artifactName = new TestCase().RetrieveById(-1, ProjectId, ArtifactId, true).TestCase[0].Name;
                        break;

                    case ArtifactType.TestSet:

                        artifactName = new TestSet().RetrieveById(-1, ProjectId, ArtifactId, true).TestSet[0].Name;
                        break;
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "LogCreation()", exception);
            }

            //Create the dataset
            HistoryData historyDataSet = new HistoryData();

            //Add a new row
            HistoryData.HistoryChangeSetRow seqRow = historyDataSet.HistoryChangeSet.AddHistoryChangeSetRow(ProjectId, UserId, (int)ArtType, ArtifactId, artifactName, (ChangeDate.HasValue) ? ChangeDate.Value : DateTime.Now, (int)ChangeSetTypeEnum.Added, 0, null, null, null);
            seqRow.SetRollbackIdNull();

            //Projects themselves don't record a project id
            if (ArtType == ArtifactType.Project)
            {
                seqRow.SetProjectIdNull();
            }

            if (String.IsNullOrWhiteSpace(artifactName))
            {
                seqRow.SetArtifactDescNull();
            }

            int changeSetId = Insert(historyDataSet);

            Logger.LogExitingEvent(CLASS_NAME + "LogCreation()");
            return changeSetId;
        }

        /// <summary>
        /// Records the history for an artifact being purged
        /// </summary>
        /// <param name="ProjectId">The project id</param>
        /// <param name="UserId">The user making the change</param>
        /// <param name="ArtType">The artifact type</param>
        /// <param name="ArtifactId">The artifact being purged</param>
        /// <param name="ChangeDate">The date the change actually occurred</param>
        internal int LogPurge(int ProjectId, int UserId, ArtifactType ArtType, int ArtifactId, DateTime? ChangeDate = null)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LogPurge()");

            string artifactName = "";

            try
            {
                //Need to retrieve the artifact name first
                switch (ArtType)
                {
                    case ArtifactType.Incident:

                        artifactName = new Incident().RetrieveById(ArtifactId, true).Incident[0].Name;
                        break;

                    case ArtifactType.Project:

                        artifactName = new Project().RetrieveById(ArtifactId).Project[0].Name;
                        break;

                    case ArtifactType.Release:

                        artifactName = new Release().RetrieveById(-1, ProjectId, ArtifactId, true).Release[0].Name;
                        break;

                    case ArtifactType.Requirement:

                        artifactName = new Requirement().RetrieveById(-1, ProjectId, ArtifactId, true).Requirement[0].Name;
                        break;

                    case ArtifactType.Task:

                        artifactName = new Task().RetrieveById(ArtifactId, true).Task[0].Name;
                        break;

                    case ArtifactType.TestCase:

                        artifactName = new TestCase().RetrieveById(-1, ProjectId, ArtifactId, true).TestCase[0].Name;
                        break;

                    case ArtifactType.TestSet:

                        artifactName = new TestSet().RetrieveById(-1, ProjectId, ArtifactId, true).TestSet[0].Name;
                        break;
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "LogPurge()", exception);
            }

            //Create the dataset
            HistoryData historyDataSet = new HistoryData();

            //Now delete any other history items belonging to this artifact
            //should be done after above step as otherwise key need for above steps won't exist
            DeleteChangeSets(ArtType, ArtifactId);

            //Register a new change set
            HistoryData.HistoryChangeSetRow seqRow = historyDataSet.HistoryChangeSet.AddHistoryChangeSetRow(ProjectId, UserId, (int)ArtType, ArtifactId, artifactName, (ChangeDate.HasValue) ? ChangeDate.Value : DateTime.Now, (int)ChangeSetTypeEnum.Purged, 0, null, null, null);

            //Projects themselves don't record a project id
            if (ArtType == ArtifactType.Project)
            {
                seqRow.SetProjectIdNull();
            }

            seqRow.SetRollbackIdNull();

            if (String.IsNullOrWhiteSpace(artifactName))
            {
                seqRow.SetArtifactDescNull();
            }

            int changeSetId = Insert(historyDataSet);

            Logger.LogExitingEvent(CLASS_NAME + "LogPurge()");
            return changeSetId;
        }

        /// <summary>
        /// Deletes change sets for a specific artifact.  This should only be used when an artifact is purged
        /// from the system to clean up all references to it.
        /// </summary>
        /// <param name="artType">The artifact type</param>
        /// <param name="artifactId">The artifact id</param>
        internal void DeleteChangeSets(ArtifactType? artType, int artifactId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "DeleteChangeSets()");
            Clear();

            if (artType != null)
            {
                PropertyItems.Add(new DataAccessProperty("typeId", DataAccessProperty.DataAccessPropertyType.DeleteKey, (int)artType));
            }
            PropertyItems.Add(new DataAccessProperty("id", DataAccessProperty.DataAccessPropertyType.DeleteKey, artifactId));


            //First need to remove any Reverted changesets
            string query = "UPDATE TST_HISTORY_CHANGESET SET REVERT_ID = NULL WHERE REVERT_ID IN (SELECT CHANGESET_ID FROM TST_HISTORY_CHANGESET WHERE ";
            // With a null artType, artifactId is matched against PROJECT_ID, so every changeset of
            // that project is removed.
            if (artType != null)
            {
                query += " ARTIFACT_TYPE_ID = @typeId AND ARTIFACT_ID = @id)";
            }
            else
            {
                query += " PROJECT_ID = @id)";
            }
            ExecuteNonQuery(query, true);

            //Delete the History Changeset rows for this artifact
            query = "DELETE FROM TST_HISTORY_CHANGESET WHERE ";
            if (artType != null)
            {
                query += "ARTIFACT_TYPE_ID = @typeId AND ARTIFACT_ID = @id";
            }
            else
            {
                query += "PROJECT_ID = @id";
            }
            //Execute the query
            ExecuteNonQuery(query, true);

            Logger.LogExitingEvent(CLASS_NAME + "DeleteChangeSets()");
        }

        /// <summary>
        /// Attempts to rollback a particular history change
        /// </summary>
        /// <param name="artType">The type of the artifact</param>
        /// <param name="artifactId">The id of the artifact</param>
        /// <param name="changesetId">The id of the changeset (>= to this id will be rolled back)</param>
        /// <param name="userId">The user doing the rollback</param>
        /// <param name="rollbackLog">The reverted log</param>
        /// <returns>Result</returns>
        public RollbackResultEnum RollbackHistory(ArtifactType artType, int artifactId, int changesetId, int userId, ref string rollbackLog)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "RollbackHistory()");

            //Initial response is success
            RollbackResultEnum resultOut = RollbackResultEnum.Success;

            //Get the values of the artifact in its current state
            rollbackLog = rollbackLog + "- Getting current artifact data." + Environment.NewLine;
            DataSet artifactDataSet = null;

            //Also get the custom property data for the artifact
            CustomPropertyData artifactCustomPropDataSet = null;

            string artifactTypeName = "";
            string artifactRow = "";

            try
            {
                switch (artType)
                {
                    case ArtifactType.Incident:
                        artifactTypeName = "Incident";
                        artifactDataSet = new Incident().RetrieveById(artifactId, true);
                        break;

                    case ArtifactType.Task:
                        artifactTypeName = "Task";
                        artifactDataSet = new Task().RetrieveById(artifactId, true);
                        break;

                    case ArtifactType.TestCase:
                        artifactTypeName = "TestCase";
                        artifactDataSet = new TestCase().RetrieveById(-1, -1, artifactId, true);
                        break;

                    case ArtifactType.Release:
                        artifactTypeName = "Release";
                        artifactDataSet = new Release().RetrieveById(-1, -1, artifactId, true);
                        break;

                    case ArtifactType.TestSet:
                        artifactTypeName = "TestSet";
                        artifactDataSet = new TestSet().RetrieveById(-1, -1, artifactId, true);
                        break;

                    case ArtifactType.TestStep:
                        artifactTypeName = "TestStep";
                        artifactDataSet = new TestCase().RetrieveByStepIdWithSteps(userId, artifactId, true);
                        break;

                    case ArtifactType.Requirement:
                        artifactTypeName = "Requirement";
                        artifactDataSet = new Requirement().RetrieveById(-1, -1, artifactId, true);
                        break;

                    case ArtifactType.AutomationHost:
                        artifactTypeName = "AutomationHost";
                        artifactDataSet = new Automation().RetrieveHostById(artifactId, true);
                        break;
                }
            }
            catch
            {
            }

            // A test step has no row of its own in the found-check: its dataset is checked through
            // the parent TestCase table. Field values are still written to the TestStep table
            // below, through artifactTypeName.
            if (artifactTypeName == "TestStep")
            {
                artifactRow = "TestCase";
            }
            else
            {
                artifactRow = artifactTypeName;
            }

            try
            {
                // Exactly one artifact row must be present. Any retrieval failure above was
                // swallowed, which leaves artifactDataSet null and takes the "not found" branch.
                if ((artifactDataSet != null) && (artifactDataSet.Tables[artifactRow].Rows.Count == 1))
                {
                    //Get the artifact custom properties
                    try
                    {
                        artifactCustomPropDataSet = new CustomProperty().RetrieveByArtifactId((int)artifactDataSet.Tables[artifactRow].Rows[0]["ProjectId"], artifactId, artType);
                    }
                    catch (Exception exception)
                    {
                        //Log the exception
                        Logger.LogErrorEvent(CLASS_NAME + "RollbackHistory()", exception);
                        rollbackLog = rollbackLog + "! Could not get custom properties for artifact." + Environment.NewLine;
                    }

                    //Get the history records
                    HistoryData historyDataSet = new History().RetrieveByArtifactId(artifactId, artType);

                    //Needs to be in descending order
                    bool undeleteRow = false;
                    bool saveRow = false;
                    historyDataSet.HistoryChangeSet.DefaultView.Sort = "ChangeDate DESC";
                    foreach (DataRowView dataRowView in (historyDataSet.HistoryChangeSet.DefaultView))
                    {
                        HistoryData.HistoryChangeSetRow changeSetRow = (HistoryData.HistoryChangeSetRow)dataRowView.Row;

                        //Check if this change set should be processed, i.e. its a change set at or above the passed in number
                        if (changeSetRow.ChangeSetId >= changesetId)
                        {
                            //Check changeset type
                            rollbackLog = rollbackLog + "- Undoing Change #" + changeSetRow.ChangeSetId.ToString() + ":" + Environment.NewLine;
                            if (changeSetRow.ChangeTypeId == (int)ChangeSetTypeEnum.Modified)
                            {
                                try
                                {
                                    //Get the child change set(s)
                                    historyDataSet.ArtifactHistory.DefaultView.RowFilter = "ChangeSetId = " + changeSetRow.ChangeSetId.ToString();

                                    int numItems = historyDataSet.ArtifactHistory.DefaultView.Count;
                                    int numErrors = 0;
                                    foreach (DataRowView dataRowView2 in historyDataSet.ArtifactHistory.DefaultView)
                                    {
                                        string columnName = (string)dataRowView2["FieldName"];
                                        bool isCustomized = false;

                                        //Fields without a field id are custom properties
                                        bool isFixedField = dataRowView2["FieldId"] == DBNull.Value;
                                        if (isFixedField && artifactCustomPropDataSet != null && artifactCustomPropDataSet.ArtifactCustomProperty.Rows.Count > 0)
                                        {
                                            //Need to configure null values for dates and integers as these will error but won't matter for these fields
                                            try
                                            {
                                                // The typed columns take priority: int first, then
                                                // date, then the text value. A blank or null
                                                // OldValue clears the field rather than writing an
                                                // empty string.
                                                if (dataRowView2["OldValueInt"] != DBNull.Value || dataRowView2["NewValueInt"] != DBNull.Value)
                                                {
                                                    if (dataRowView2["OldValueInt"] == DBNull.Value)
                                                    {
                                                        artifactCustomPropDataSet.ArtifactCustomProperty.Rows[0][columnName] = DBNull.Value;
                                                    }
                                                    else
                                                    {
                                                        artifactCustomPropDataSet.ArtifactCustomProperty.Rows[0][columnName] = dataRowView2["OldValueInt"];
                                                    }
                                                }
                                                else if (dataRowView2["OldValueDate"] != DBNull.Value || dataRowView2["NewValueDate"] != DBNull.Value)
                                                {
                                                    if (dataRowView2["OldValueDate"] == DBNull.Value)
                                                    {
                                                        artifactCustomPropDataSet.ArtifactCustomProperty.Rows[0][columnName] = DBNull.Value;
                                                    }
                                                    else
                                                    {
                                                        artifactCustomPropDataSet.ArtifactCustomProperty.Rows[0][columnName] = dataRowView2["OldValueDate"];
                                                    }
                                                }
                                                else if ((dataRowView2["OldValue"] == DBNull.Value) || (String.IsNullOrWhiteSpace((string)dataRowView2["OldValue"])))
                                                {
                                                    artifactCustomPropDataSet.ArtifactCustomProperty.Rows[0][columnName] = DBNull.Value;
                                                }
                                                else
                                                {
                                                    artifactCustomPropDataSet.ArtifactCustomProperty.Rows[0][columnName] = dataRowView2["OldValue"];
                                                }
                                                isCustomized = true;
                                                saveRow = true;
                                                //Log the change
                                                rollbackLog = rollbackLog + "-- Successfully rolled back custom field '" + (string)dataRowView2["FieldName"] + "'" + Environment.NewLine;
                                            }
                                            catch (Exception exception)
                                            {
                                                //Log the exception
                                                Logger.LogErrorEvent(CLASS_NAME + "RollbackHistory()", exception);
                                                rollbackLog = rollbackLog + "-! Error setting custom field '" + (string)dataRowView2["FieldName"] + "'" + Environment.NewLine;
                                                numErrors++;
                                            }
                                        }

                                        // This also runs when the custom-property attempt above
                                        // threw. Such a field is counted as an error once for the
                                        // custom attempt and can be counted a second time here.
                                        if (!isCustomized)
                                        {
                                            //Need to configure null values for dates and integers as these will error but won't matter for these fields
                                            try
                                            {
                                                if (dataRowView2["OldValueInt"] != DBNull.Value || dataRowView2["NewValueInt"] != DBNull.Value)
                                                {
                                                    if (dataRowView2["OldValueInt"] == DBNull.Value)
                                                    {
                                                        artifactDataSet.Tables[artifactTypeName].Rows[0][columnName] = DBNull.Value;
                                                    }
                                                    else
                                                    {
                                                        artifactDataSet.Tables[artifactTypeName].Rows[0][columnName] = dataRowView2["OldValueInt"];
                                                    }
                                                }
                                                else if (dataRowView2["OldValueDate"] != DBNull.Value || dataRowView2["NewValueDate"] != DBNull.Value)
                                                {
                                                    if (dataRowView2["OldValueDate"] == DBNull.Value)
                                                    {
                                                        artifactDataSet.Tables[artifactTypeName].Rows[0][columnName] = DBNull.Value;
                                                    }
                                                    else
                                                    {
                                                        artifactDataSet.Tables[artifactTypeName].Rows[0][columnName] = dataRowView2["OldValueDate"];
                                                    }
                                                }
                                                else if ((dataRowView2["OldValue"] == DBNull.Value) || (String.IsNullOrWhiteSpace((string)dataRowView2["OldValue"])))
                                                {
                                                    artifactDataSet.Tables[artifactTypeName].Rows[0][columnName] = DBNull.Value;
                                                }
                                                else
                                                {
                                                    artifactDataSet.Tables[artifactTypeName].Rows[0][columnName] = dataRowView2["OldValue"];
                                                }
                                                saveRow = true;
                                                isCustomized = true;
                                                //Log the change
                                                rollbackLog = rollbackLog + "-- Successfully rolled back standard field '" + (string)dataRowView2["FieldCaption"] + "'" + Environment.NewLine;
                                            }
                                            catch (Exception exception)
                                            {
                                                //Log the exception
                                                Logger.LogErrorEvent(CLASS_NAME + "RollbackHistory()", exception);
                                                rollbackLog = rollbackLog + "-! Error setting standard field '" + (string)dataRowView2["FieldCaption"] + "'" + Environment.NewLine;
                                                numErrors++;
                                            }
                                        }
                                    }

                                    //See how many rollbacks failed
                                    if (numErrors >= numItems)
                                    {
                                        //Complete failure
                                        resultOut = RollbackResultEnum.Error;
                                    }
                                    else if ((numErrors > 0) && (numItems > numErrors) && resultOut == RollbackResultEnum.Success)
                                    {
                                        //Partial success
                                        resultOut = RollbackResultEnum.Warning;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    //Log the exception
                                    Logger.LogErrorEvent(CLASS_NAME + "RollbackHistory()", exception);
                                    rollbackLog = rollbackLog + "-! Error getting fields, could not restore this change.";
                                    resultOut = RollbackResultEnum.Error;
                                }
                            }
                            // Deleted changesets are only marked here. The actual undelete happens
                            // once, after all changesets have been visited.
                            if (changeSetRow.ChangeTypeId == (int)ChangeSetTypeEnum.Deleted)
                            {
                                undeleteRow = true;
                                rollbackLog = rollbackLog + "-- Marking artifact for undelete." + Environment.NewLine;
                            }
                        }
                    }

                    //See if we need to undelete the row (only perform the undeletion itself if we don't need to save it too, which would do
                    //the undeletion as a by-product)
                    if (undeleteRow)
                    {
                        try
                        {
                            // This is false whenever any field was also restored (saveRow), and
                            // true only for a pure undelete. The same flag and the same
                            // changesetId go to every UnDelete call below.
                            bool performUndeletion = (undeleteRow && !saveRow);
                            rollbackLog = rollbackLog + "- Undeleting artifact." + Environment.NewLine;
                            //Undelete it
                            switch (artType)
                            {
                                case ArtifactType.Incident:
                                    new Incident().UnDelete(artifactId, userId, changesetId, performUndeletion);
                                    break;

                                case ArtifactType.Task:
                                    new Task().UnDelete(artifactId, userId, changesetId, performUndeletion);
                                    break;

                                case ArtifactType.TestCase:
                                    new TestCase().UnDelete(artifactId, userId, changesetId, performUndeletion);
                                    break;

                                case ArtifactType.TestStep:
                                    new TestCase().UndeleteStep(userId, (int)artifactDataSet.Tables[artifactRow].Rows[0]["TestCaseId"], artifactId, changesetId, performUndeletion);
                                    break;

                                case ArtifactType.Release:
                                    new Release().UnDelete(artifactId, userId, changesetId, performUndeletion);
                                    break;

                                case ArtifactType.TestSet:
                                    new TestSet().UnDelete(artifactId, userId, changesetId, performUndeletion);
                                    break;

                                case ArtifactType.Requirement:
                                    new Requirement().UnDelete(artifactId, userId, changesetId, performUndeletion);
                                    break;

                                case ArtifactType.AutomationHost:
                                    new Automation().UnDeleteHost(artifactId, userId, changesetId, performUndeletion);
                                    break;
                            }
                        }
                        catch
                        {
                            resultOut = RollbackResultEnum.Error;
                        }
                    }

                    //Now save the artifact, also use the rollback id
                    if (saveRow)
                    {
                        //Save the custom properties first
                        rollbackLog = rollbackLog + "- Saving artifact custom properties." + Environment.NewLine;
                        try
                        {
                            // The custom properties are saved before the artifact. A failure here
                            // is logged but does not change resultOut.
                            new CustomProperty().SaveArtifactProperties(artifactCustomPropDataSet, artType, userId, changesetId);
                        }
                        catch (Exception exception)
                        {
                            //Log the exception
                            Logger.LogErrorEvent(CLASS_NAME + "RollbackHistory()", exception);
                            rollbackLog = rollbackLog + "! Error saving custom properties." + Environment.NewLine;
                        }

                        rollbackLog = rollbackLog + "- Saving artifact." + Environment.NewLine;
                        try
                        {
                            switch (artType)
                            {
                                case ArtifactType.Incident:
                                    new Incident().Update((IncidentData)artifactDataSet, userId, changesetId);
                                    break;

                                case ArtifactType.Task:
                                    new Task().Update((TaskData)artifactDataSet, userId, changesetId, true);
                                    break;

                                case ArtifactType.TestCase:
                                    new TestCase().Update((TestCaseData)artifactDataSet, userId, changesetId);
                                    break;

                                case ArtifactType.TestStep:
                                    new TestCase().Update((TestCaseData)artifactDataSet, userId, changesetId, artifactId);
                                    break;

                                case ArtifactType.Release:
                                    // Release and Requirement take the project id from the loaded
                                    // row, because it was retrieved with -1 ids.
                                    new Release().Update((ReleaseData)artifactDataSet, userId, ((ReleaseData)artifactDataSet).Release[0].ProjectId, changesetId);
                                    break;

                                case ArtifactType.TestSet:
                                    new TestSet().Update((TestSetData)artifactDataSet, userId, changesetId);
                                    break;

                                case ArtifactType.Requirement:
                                    new Requirement().Update(userId, ((RequirementData)artifactDataSet).Requirement[0].ProjectId, (RequirementData)artifactDataSet, changesetId, true);
                                    break;

                                case ArtifactType.AutomationHost:
                                    new Automation().UpdateHost((AutomationData)artifactDataSet, userId, changesetId);
                                    break;
                            }
                        }
                        catch (Exception exception)
                        {
                            //Log the exception
                            Logger.LogErrorEvent(CLASS_NAME + "RollbackHistory()", exception);
                            rollbackLog = rollbackLog + "! Error saving artifact." + Environment.NewLine;
                            resultOut = RollbackResultEnum.Error;
                        }
                    }
                }
                else
                {
                    rollbackLog = rollbackLog + "! Artifact not found, cannot be recovered.";
                    resultOut = RollbackResultEnum.Error;
                }
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent(CLASS_NAME + "RollbackHistory()", exception);
                rollbackLog = rollbackLog + "! Artifact not found, cannot be recovered.";
                resultOut = RollbackResultEnum.Error;
            }

            return resultOut;
        }

        /// <summary>
        /// Inserts a new history item into the database
        /// </summary>
        /// <param name="DataSet">The HistoryData dataset with the new row added</param>
        protected int Insert(HistoryData DataSet)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Insert");

            Clear();
            PropertyItems.Add(new DataAccessProperty("ChangeSetId", DataAccessProperty.DataAccessPropertyType.InsertKey));
            PropertyItems.Add(new DataAccessProperty("UserId", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("ArtifactTypeId", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("ArtifactId", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("ChangeDate", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("ChangeTypeId", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("ProjectId", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("RollbackId", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("ArtifactDesc", DataAccessProperty.DataAccessPropertyType.InsertData));
            // Headers are inserted before the history rows, which refer to them through
            // ChangeSetId.
            Insert(DataSet, "HistoryChangeSet");

            Clear();
            PropertyItems.Add(new DataAccessProperty("ArtifactHistoryId", DataAccessProperty.DataAccessPropertyType.InsertKey));
            PropertyItems.Add(new DataAccessProperty("FieldName", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("FieldCaption", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("OldValue", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("OldValueInt", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("OldValueDate", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("NewValue", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("NewValueInt", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("NewValueDate", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("ChangeSetId", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("FieldId", DataAccessProperty.DataAccessPropertyType.InsertData));
            PropertyItems.Add(new DataAccessProperty("CustomFieldId", DataAccessProperty.DataAccessPropertyType.InsertData));
            Insert(DataSet, "ArtifactHistory");

            // This returns the id of the first header, or -1 when the dataset has no headers. The
            // early return skips the exit log entry.
            int changeSetId = -1;
            if (DataSet.HistoryChangeSet.Count > 0)
            {
                return DataSet.HistoryChangeSet[0].ChangeSetId;
            }

            Logger.LogExitingEvent(CLASS_NAME + "Insert");
            return changeSetId;
        }

        /// <summary>
        /// Purges all the deleted artifacts in a project - called during Remote Restore (system admin feature)
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="userId">The user doing the purge</param>
        public void PurgeAllDeleted(int projectId, int userId)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "PurgeAllDeleted()");

            // Only successful purges are counted. A failing item is skipped and the run continues.
            int numberOfItems = 0;

            //Test Sets
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "Purging Test Sets..");
            TestSetData testSetData = new TestSet().RetrieveDeleted(projectId);
            numberOfItems = 0;
            foreach (TestSetData.TestSetRow testSetRecord in testSetData.TestSet.Rows)
            {
                try
                {
                    new TestSet().DeleteFromDatabase(testSetRecord.TestSetId, userId);
                    numberOfItems++;
                }
                catch
                {
                    //ignore errors
                }
            }
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "- " + numberOfItems.ToString() + " purged.");

            //Test Cases
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "Purging Test Cases..");
            TestCaseData testCaseData = new TestCase().RetrieveDeleted(projectId);
            numberOfItems = 0;
            foreach (TestCaseData.TestCaseRow testCaseRecord in testCaseData.TestCase.Rows)
            {
                try
                {
                    new TestCase().DeleteFromDatabase(testCaseRecord.TestCaseId, userId);
                    numberOfItems++;
                }
                catch
                {
                    //ignore errors
                }
            }
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "- " + numberOfItems.ToString() + " purged.");

            //Not Test Steps (they get purged with their parent test case)
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "Not purging Test Steps..");

            //Incidents
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "Purging Incidents..");
            IncidentData incidentData = new Incident().RetrieveDeleted(projectId);
            numberOfItems = 0;
            foreach (IncidentData.IncidentRow incidentRecord in incidentData.Incident.Rows)
            {
                try
                {
                    new Incident().DeleteFromDatabase(incidentRecord.IncidentId, userId);
                    numberOfItems++;
                }
                catch
                {
                    //ignore errors
                }
            }
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "- " + numberOfItems.ToString() + " purged.");

            //Tasks
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "Purging Tasks..");
            TaskData taskData = new Task().RetrieveDeleted(projectId);
            numberOfItems = 0;
            foreach (TaskData.TaskRow taskRecord in taskData.Task.Rows)
            {
                try
                {
                    new Task().DeleteFromDatabase(taskRecord.TaskId, userId);
                    numberOfItems++;
                }
                catch
                {
                    //ignore errors
                }
            }
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "- " + numberOfItems.ToString() + " purged.");

            //Requirements
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "Purging Requirements..");
            RequirementData requirementData = new Requirement().RetrieveDeleted(projectId);
            numberOfItems = 0;
            foreach (RequirementData.RequirementRow requirementRecord in requirementData.Requirement.Rows)
            {
                try
                {
                    new Requirement().DeleteFromDatabase(requirementRecord.RequirementId, userId);
                    numberOfItems++;
                }
                catch
                {
                    //ignore errors
                }
            }
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "- " + numberOfItems.ToString() + " purged.");

            //Releases
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "Purging Releases..");
            ReleaseData releaseData = new Release().RetrieveDeleted(projectId);
            numberOfItems = 0;
            foreach (ReleaseData.ReleaseRow releaseRecord in releaseData.Release.Rows)
            {
                try
                {
                    new Release().DeleteFromDatabase(releaseRecord.ReleaseId, userId);
                    numberOfItems++;
                }
                catch
                {
                    //ignore errors
                }
            }
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "- " + numberOfItems.ToString() + " purged.");

            //Automation Hosts
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "Purging Automation Hosts..");
            AutomationData hostData = new Automation().RetrieveDeletedHosts(projectId);
            numberOfItems = 0;
            foreach (AutomationData.AutomationHostRow hostRecord in hostData.AutomationHost.Rows)
            {
                try
                {
                    new Automation().DeleteHostFromDatabase(hostRecord.AutomationHostId, userId);
                    numberOfItems++;
                }
                catch
                {
                    //ignore errors
                }
            }
            Logger.LogTraceEvent(CLASS_NAME + "PurgeAllDeleted()", "- " + numberOfItems.ToString() + " purged.");

            Logger.LogExitingEvent(CLASS_NAME + "PurgeAllDeleted()");
        }
    }
}
