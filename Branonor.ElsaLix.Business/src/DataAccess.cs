using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;
using System.Linq;
using Branonor.ElsaLix.Business.GlobalResources;
using System.Threading.Tasks;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// This class is the base data access layer from which all ElsaLix data components inherit;
    /// Contains the base methods for inserting, updating, and deleting database entities using
    /// the strongly-typed dataset as a means of transferring between business objects at a record-level.
    /// </summary>
    public class DataAccess
    {
        //A private constant to support logging that specifies the name of the current class
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.DataAccess::";

        //Holds the code used to specify null int parameters (-1)
        public const int NullParameterInt = -1;

        //Holds the code used to specify null Date parameters
        public static DateTime NullParameterDateTime = DateTime.MinValue;

        //Holds the code used to specify null string parameters
        public const string NullParameterString = "";

        //Holds the code to encode the 'None' flter value used in multivalue filters
        public const int NoneFilterValue = -999;

        //These are used to hold the extended properties that the generated typed datasets specify
        protected const string DataSetExtendedProperties_LogHistory = "LogHistory";
        protected const string DataSetExtendedProperties_SourceColumnAlias = "SourceColumnAlias";
        protected const string DataSetExtendedProperties_SourceColumnPhysical = "SourceColumnPhysical";
        protected const string DataSetExtendedProperties_LookupRelationship = "LookupRelationship";
        protected const string DataSetExtendedProperties_LookupColumn = "LookupColumn";
        protected const string DataSetExtendedProperties_SourceTable = "SourceTable";
        protected const string DataSetExtendedProperties_LogLookup = "LogLookup";
        protected const string DataSetExtendedProperties_Length = "Length";
        protected const string DataSetExtendedProperties_SourceColumnGroupBy = "SourceColumnGroupBy";

        private SqlDataAdapter dataAdapter;
        private SqlCommand selectCommand;
        private SqlCommand insertCommand;
        private SqlCommand updateCommand;
        private SqlCommand deleteCommand;
        private SqlConnection tstDbConnection;
        private SqlTransaction transaction;

        //The list and dictionary of active flags used in various UI functions
        protected SortedList<string, string> activeFlags;
        protected Dictionary<string, string> activeFlagsDic;

        //The list of pagination options used in various UI functions
        protected SortedList<int, int> paginationOptions;

        private DataAccessPropertyCollection propertyItems;
        private string updateAdditionalConstraints;
        private string deleteAdditionalConstraints;
        private string insertCustomCommand;
        private string updateCustomCommand;
        private string deleteCustomCommand;

        //This cache stores the schema information about the data set namespaces involved
        //so that we don't have to reload the schema information from disk during every update/insert/delete
        //operation etc. The schema information does not contain the actual database data
        private static Dictionary<string, DataSet> dataSetSchemas = new Dictionary<string, DataSet>();
        public const string FORMAT_DATE = "{0:d-MMM-yyyy}";

        #region Protected Properties

        /// <summary>
        /// Gets the string that used to prefix all artifact names that are copied
        /// </summary>
        protected string CopiedArtifactNamePrefix
        {
            get
            {
                return General.Global_CopyOf + " ";
            }
        }

        /// <summary>
        /// Gets the string that used to suffix all artifact names that are copied
        /// </summary>
        protected string CopiedArtifactNameSuffix
        {
            get
            {
                return " - " + General.Global_Copy;
            }
        }

        /// <summary>
        /// Returns the current table mapping collection used by the ADO.NET data-adapter
        /// </summary>
        protected System.Data.Common.DataTableMappingCollection TableMappings
        {
            get
            {
                return this.dataAdapter.TableMappings;
            }
        }

        /// <summary>
        /// The select command - set to either text or StoredProc
        /// </summary>
        protected string SelectCommand
        {
            get
            {
                return selectCommand.CommandText;
            }
            set
            {
                selectCommand.CommandText = value;
            }
        }

        /// <summary>
        /// How to interpret the select command parameter CommandTest or Text
        /// </summary>
        protected System.Data.CommandType SelectCommandType
        {
            get
            {
                return selectCommand.CommandType;
            }
            set
            {
                selectCommand.CommandType = value;
            }
        }

        /// <summary>
        /// The command text or the procedure name to use during inserts
        /// </summary>
        protected string InsertCustomCommand
        {
            get
            {
                return insertCustomCommand;
            }
            set
            {
                insertCustomCommand = value;
            }
        }

        /// <summary>
        /// The command text or the procedure name to use during updates
        /// </summary>
        protected string UpdateCustomCommand
        {
            get
            {
                return updateCustomCommand;
            }
            set
            {
                updateCustomCommand = value;
            }
        }

        /// <summary>
        /// The command text or the procedure name to use during deletes
        /// </summary>
        protected string DeleteCustomCommand
        {
            get
            {
                return deleteCustomCommand;
            }
            set
            {
                deleteCustomCommand = value;
            }
        }

        /// <summary>
        /// Any additional constraints that should be added to delete commands
        /// </summary>
        protected string DeleteAdditionalConstraints
        {
            get
            {
                return deleteAdditionalConstraints;
            }
            set
            {
                deleteAdditionalConstraints = value;
            }
        }

        /// <summary>
        /// Any additional constraints that should be added to update commands
        /// </summary>
        protected string UpdateAdditionalConstraints
        {
            get
            {
                return updateAdditionalConstraints;
            }
            set
            {
                updateAdditionalConstraints = value;
            }
        }

        /// <summary>
        /// The collection of dynamically loaded data properties
        /// </summary>
        protected DataAccessPropertyCollection PropertyItems
        {
            get
            {
                return propertyItems;
            }
        }

        /// <summary>
        /// Returns the dataset schemas as retrieved from the XSD files on disk
        /// </summary>
        protected static Dictionary<string, DataSet> DataSetSchemas
        {
            get
            {
                return dataSetSchemas;
            }
        }

        /// <summary>
        /// The name of the table to update, delete or insert into or from.
        /// </summary>
        /// <remarks>
        /// If left blank, the first table in the core dataset will be selected
        /// </remarks>
        protected string TableName
        {
            get;
            set;
        }

        #endregion

        #region Public Enums
        //Contains constants that specify the type of artifact
        public enum ArtifactType
        {
            Project = -1,                      //(Used in Messaging and other areas)
            None = 0,
            Requirement = 1,
            TestCase = 2,
            Incident = 3,
            Release = 4,
            TestRun = 5,
            Task = 6,
            TestStep = 7,
            TestSet = 8,
            AutomationHost = 9,
            AutomationEngine = 10
        }

        //Contains constants that refer to the various custom field types
        public enum ArtifactFieldType
        {
            Text = 1,
            Lookup = 2,
            DateTime = 3,
            Identifier = 4,
            Equalizer = 5,
            NameDescription = 6,
            CustomPropertyLookup = 7, //This a lookup to a List Custom Property
            Integer = 8,
            TimeInterval = 9,
            Flag = 10,
            HierarchyLookup = 11,
            Html = 12
        }

        public enum FlagValues
        {
            No = 0,
            Yes = 1
        }
        #endregion
        #region Public Delegates

        /// <summary>
        /// This class represents the delegate for providing background synchronization
        /// progress and status updates
        /// </summary>
        /// <param name="progress">The current progress (from 0-100)</param>
        /// <param name="message">The message to report</param>
        public delegate void UpdateBackgroundProcessStatus(int progress, string message);

        #endregion Public Delegates

        /// <summary>
        /// This static constructor is used to initialize a static cache of the schema information
        /// related to the strongly-typed DataSet in .NET. As we're using dynamic properties and
        /// passing the datasets instances into functions as parameters, we need to be able to discover
        /// the table and column names at run-time.
        /// This class caches these values at startup, and throws appropriate exceptions
        /// when trying to determine what the values to use are.
        /// </summary>
        static DataAccess()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::DataAccess(static)");

            //Load in all of the dataset schemas from the given path
            var schemaFilenames = Directory.GetFiles(Branonor.ElsaLix.Common.Configuration.GetDataSetSchemasSetting(), "*.xsd");
            foreach (string schemaFile in schemaFilenames)
            {
                string filename = Path.GetFileName(schemaFile);
                Logger.LogTraceEvent("Branonor.ElsaLix.Business.DataAccess::DataAccess(static)", "Loading '" + filename + "' into DataSet schema cache");

                //Load the file into a dataset
                DataSet dataSetTemp = new DataSet();
                // Only the schema is read, not data. Tables, columns and their extended properties
                // drive the builders above.
                dataSetTemp.ReadXmlSchema(schemaFile);

                //Cache the dataset using the namespace as the key
                string key = dataSetTemp.Namespace;
                // A second XSD with the same namespace makes Add throw, which fails type
                // initialisation and leaves the class unusable for the rest of the process.
                DataSetSchemas.Add(key, dataSetTemp);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::DataAccess(static)");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DataAccess()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::DataAccess");

            this.tstDbConnection = new SqlConnection();
            this.dataAdapter = new SqlDataAdapter();
            this.deleteCommand = new SqlCommand();
            this.insertCommand = new SqlCommand();
            this.selectCommand = new SqlCommand();
            this.updateCommand = new SqlCommand();
            this.propertyItems = new DataAccessPropertyCollection();

            //Set the connection details for the data adapter
            tstDbConnection.ConnectionString = Branonor.ElsaLix.Common.Configuration.GetConnectionStringSetting();
            // The base handler does nothing; a derived class overrides it to receive PRINT and
            // other informational messages.
            tstDbConnection.InfoMessage += new SqlInfoMessageEventHandler(tstDbConnection_InfoMessage);

            this.dataAdapter.DeleteCommand = this.deleteCommand;
            this.dataAdapter.InsertCommand = this.insertCommand;
            this.dataAdapter.SelectCommand = this.selectCommand;
            this.dataAdapter.UpdateCommand = this.updateCommand;

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::DataAccess");
        }

        /// <summary>
        /// This function can be used to check if the different artifact types are supported
        /// by the current license
        /// </summary>
        /// <param name="artifactType">The artifact type to check</param>
        /// <returns>True or False</returns>
        public static bool IsSupportedByLicense(DataAccess.ArtifactType artifactType)
        {
            bool supported = true;

            //Tasks not supported by requirements edition
            if (License.LicenseProductName == LicenseProductNameEnum.Requirements && artifactType == ArtifactType.Task)
            {
                supported = false;
            }

            //Only Requirements and Incidents supported by the defect tracking license
            if (License.LicenseProductName == LicenseProductNameEnum.Defect)
            {
                // Requirements and Incidents stay supported here, and so do Releases, Tasks and
                // the automation types, because they are not listed.
                if (artifactType == ArtifactType.TestCase || artifactType == ArtifactType.TestRun
                    || artifactType == ArtifactType.TestSet || artifactType == ArtifactType.TestStep)
                {
                    supported = false;
                }
            }

            return supported;
        }

        #region Private Functions

        /// <summary>
        /// This method gets the source column to use for a particular strongly-typed dataset column.
        /// We use the preferred physical source column if it exists, else we go with the alias column name
        /// </summary>
        /// <param name="dataSetColumn">The strongly-typed column</param>
        /// <returns>The source column</returns>
        private string GetSourceColumn(DataColumn dataSetColumn)
        {
            //Make sure a column alias and physical exists
            if (dataSetColumn.ExtendedProperties[DataSetExtendedProperties_SourceColumnAlias] == null)
            {
                //We can't find an entry, so no update
                throw new Exception("Cannot locate the source column for dataset property '" + dataSetColumn.ColumnName + "'");
            }
            // The physical name is preferred when present, but the alias must always exist.
            if (dataSetColumn.ExtendedProperties[DataSetExtendedProperties_SourceColumnPhysical] == null)
            {
                //We can't find an entry, so use the alias instead
                return (string)dataSetColumn.ExtendedProperties[DataSetExtendedProperties_SourceColumnAlias];
            }
            else
            {
                return (string)dataSetColumn.ExtendedProperties[DataSetExtendedProperties_SourceColumnPhysical];
            }
        }

        /// <summary>
        /// Truncates a string to the correct length
        /// </summary>
        /// <param name="input">String to truncate</param>
        /// <param name="maxLength">Max number of characters</param>
        /// <returns>Truncated string</returns>
        protected string Truncate(string input, int maxLength)
        {
            // A null input throws; maxLength must be between 0 and the length of the input.
            if (input.Length > maxLength)
            {
                string output = input.Substring(0, maxLength);
                return output;
            }
            else
            {
                return input;
            }
        }

        /// <summary>
        /// Calculates effort bucket for the hours & minute componenets
        /// </summary>
        /// <param name="hours">Hours component</param>
        /// <param name="minutes">Minutes component</param>
        /// <returns>Effort (minutes)</returns>
        public static int GetEffortInMinutes(int hours, int minutes)
        {
            // For example, 2 hours and 15 minutes gives 135 minutes.
            return (hours * 60) + minutes;
        }

        /// <summary>
        /// Calculates the hours bucket from the effort bucket
        /// </summary>
        /// <param name="minutes">Effort (minutes)</param>
        /// <returns>Hours component</returns>
        public static int GetEffortHoursComponent(int minutes)
        {
            // Integer division truncates toward zero: 135 minutes gives 2, and -75 gives -1.
            return (int)(minutes / 60);
        }

        /// <summary>
        /// Calculates the minutes bucket from the effort bucket
        /// </summary>
        /// <param name="minutes">Effort (minutes)</param>
        /// <returns>Minutes component</returns>
        public static int GetEffortMinutesComponent(int minutes)
        {
            // 135 gives 15, and -75 gives -15, because the remainder keeps the sign of the input.
            return minutes % 60;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Fills a strongly-typed .NET (Typed) dataset with the results of the selectQuery
        /// </summary>
        /// <param name="dataSet">The instance of the strongly-typed dataset to return</param>
        /// <param name="srcTable">A string indicating the table name used in the .NET (Typed) dataset to hold the records</param>
        /// <remarks>
        /// Designed for use by inherited (derived) classes to update the dataset that they hold
        /// </remarks>
        protected void Fill(DataSet dataSet, string srcTable)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::Fill");

            try
            {
                // If the connection is closed, the adapter opens it for the fill and closes it
                // afterwards. If it is already open, for example inside a transaction, the adapter
                // leaves it open.
                selectCommand.Connection = tstDbConnection;
                selectCommand.CommandType = SelectCommandType;
                Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::Fill");
                BuildSelectCommand();

                //Log the command
                Logger.LogDataCommandEvent(selectCommand);

                //See how many rows we get in the query
                int rowCount = dataAdapter.Fill(dataSet, srcTable);
                Logger.LogTraceEvent("Branonor.ElsaLix.Business.DataAccess::Fill", rowCount + " rows refreshed");

                Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::Fill");
            }
            catch (SqlException sqlException)
            {
                // SQL Server error 530 is raised when a recursive query exhausts its recursion
                // limit.
                if (sqlException.Number == 530)
                {
                    throw new DataAccessInfiniteRecursionException("A recursive query has encountered an infinite loop condition");
                }
                else
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Fill", "SqlException " + sqlException.Number + ": " + sqlException.Message);
                    //Don't attempt to log any of the database parameters because they
                    //are binary and we don't want unreadable binary to write to the log
                    throw sqlException;
                }
            }
        }

        /// <summary>
        /// Updates the DataSet with new values from the database
        /// </summary>
        /// <param name="dataSet">The data set to refresh</param>
        protected void Fill(DataSet dataSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::Fill");

            selectCommand.Connection = tstDbConnection;
            selectCommand.CommandType = SelectCommandType;
            BuildSelectCommand();

            //Log the command
            Logger.LogDataCommandEvent(selectCommand);

            //See how many rows we get in the query
            int rowCount = dataAdapter.Fill(dataSet);
            Logger.LogTraceEvent("Branonor.ElsaLix.Business.DataAccess::Fill", rowCount + " rows refreshed");

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::Fill");
        }

        /// <summary>
        /// Updates a row or rows in the specified table based on the state of the selected data set
        /// </summary>
        /// <param name="dataSet">The data set holding the changes</param>
        /// <param name="table">The dataset table</param>
        /// <param name="artifactType">The artifact type that's getting updated (for detecting changes)</param>
        /// <param name="changerId">The userId making the change</param>
        /// <param name="concurrencyColumn">The concurency column to use for optimistic concurrency (leave blank if none)</param>
        /// <param name="updateHistory">Should we update history at the same time</param>
        /// <param name="sendNotification">Should we send notifications at same time?</param>
        /// <returns>the number of rows updated</returns>
        /// <exception type="DataAccessConcurrencyException">Thrown if a concurrency conflict is detected</exception>
        protected int Update(DataSet dataSet, string table, DataAccess.ArtifactType artifactType = DataAccess.ArtifactType.None, int changerId = -1,
            string concurrencyColumn = null, bool updateHistory = false, bool sendNotification = false, int? intRollbackId = null)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::Update");

            updateCommand.Connection = tstDbConnection;

            //Before we start make a copy of the change set of the dataset (data set before the updates applied)
            //We do this so that we can pass it to the notification engine as well as the updated set and determine
            //what the changes were if necessary (as the row version IDs will have been reset by the adapter
            DataSet changedData = dataSet.Copy();

            //Build the SQL Statement
            BuildUpdateCommand(dataSet, table, concurrencyColumn);

            //Log the command
            Logger.LogDataCommandEvent(updateCommand);

            int rowCount = 0;
            try
            {
                //Update the database
                rowCount = dataAdapter.Update(dataSet, table);
            }
            catch (DBConcurrencyException dbConcurrencyException)
            {
                throw new DataAccessConcurrencyException("Database concurrency condition detected", dbConcurrencyException);
            }
            catch (SqlException sqlException)
            {
                // Errors 2601 and 2627 are duplicate key errors. They become
                // DataAccessConstraintViolationException, which is logged here only as a warning
                // by callers such as Save and Insert.
                if (sqlException.Number == 2601 || sqlException.Number == 2627)
                {
                    //Unique constraint violated
                    throw new DataAccessConstraintViolationException("Database constraint violation occurred", sqlException);
                }
                // Error 547 is a constraint conflict. It is logged before rethrowing so that it
                // reaches the log even if a caller swallows the exception.
                if (sqlException.Number == 547)
                {
                    //Foreign key constraint violated
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Update", sqlException); //We need to ensure this gets logged
                    throw new DataAccessForeignKeyException("Database foreign key violation occurred", sqlException);
                }
                else
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Update", "SqlException " + sqlException.Number + ": " + sqlException.Message);
                    //Don't attempt to log any of the database parameters because they
                    //are binary and we don't want unreadable binary to write to the log
                    throw sqlException;
                }
            }

            //History
            if (artifactType != DataAccess.ArtifactType.None)
            {
                if (updateHistory)
                {
                    //See if there have been any changes (need to pass in the copy of the earlier data set state)
                    History history = new History();
                    history.LogChanges(changedData, table, artifactType, changerId, intRollbackId);
                }
            }

            //Notifications
            if (sendNotification)
            {
                Notification notification = new Notification();
                notification.SendNotificationFor(changedData, artifactType);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::Update");
            return rowCount;
        }

        /// <summary>
        /// Builds inserts command based on the object property, it's values and
        /// associated mapping information in the dataset. This ensures that the column used here
        /// will match those used by the read and update methods in the main class
        /// </summary>
        private void BuildInsertCommand(DataSet dataSet, string table)
        {
            if (PropertyItems.Count > 0)
            {
                DataSet schema = DataSetSchemas[dataSet.Namespace];

                string sourceTable = null;
                if (String.IsNullOrEmpty(this.TableName))
                {
                    //Make sure dataset table exists
                    if (schema.Tables[table].ExtendedProperties[DataSetExtendedProperties_SourceTable] == null)
                    {
                        throw new Exception("Cannot locate the source table for dataset table '" + table + "'");
                    }
                    sourceTable = (string)schema.Tables[table].ExtendedProperties[DataSetExtendedProperties_SourceTable];
                }
                else
                {
                    //Use dynamic table name
                    sourceTable = this.TableName;
                }

                insertCommand.Parameters.Clear();

                string insertKeys = "";
                string insertValues = "";
                string keyColumn = "";
                foreach (DataAccessProperty item in PropertyItems)
                {
                    if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.InsertKey)
                    {
                        //Get the value that will be generated during the insert
                        keyColumn = GetSourceColumn(schema.Tables[table].Columns[item.Name]);
                    }
                    if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.InsertData)
                    {
                        // For a stored procedure, a property with a fixed value is passed as-is
                        // and takes no part in the generated column list. Otherwise the parameter
                        // is bound to the row's source column.
                        if (item.PropertyValue != null && insertCustomCommand != "")
                        {
                            insertCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                        }
                        else
                        {
                            //Get the column to use in the insert command
                            string dataColumn = GetSourceColumn(schema.Tables[table].Columns[item.Name]);

                            //Create a parameter based on that column
                            Type parameterType = schema.Tables[table].Columns[item.Name].DataType;
                            SqlDbType sqlDbType = SqlDbType.Int;
                            int parameterSize = 4;
                            if (parameterType == typeof(int))
                            {
                                sqlDbType = System.Data.SqlDbType.Int;
                                parameterSize = 4;
                            }
                            if (parameterType == typeof(DateTime))
                            {
                                sqlDbType = System.Data.SqlDbType.DateTime;
                                parameterSize = 8;
                            }
                            if (parameterType == typeof(string))
                            {
                                if (schema.Tables[table].Columns[item.Name].ExtendedProperties[DataSetExtendedProperties_Length] == null)
                                {
                                    throw new Exception("Cannot get the length information for dataset property '" + item.Name + "'");
                                }
                                parameterSize = Convert.ToInt32((string)schema.Tables[table].Columns[item.Name].ExtendedProperties[DataSetExtendedProperties_Length]);
                                // Any source column whose name contains "_YN" is sent as Char,
                                // whatever its length.
                                if (dataColumn.ToUpperInvariant().IndexOf("_YN") != -1)
                                {
                                    sqlDbType = System.Data.SqlDbType.Char;
                                }
                                else
                                {
                                    // A Length of -1 marks an unbounded column. It is sent as
                                    // NText with a very large fixed size, because NText parameters
                                    // need a size.
                                    if (parameterSize == -1)
                                    {
                                        sqlDbType = System.Data.SqlDbType.NText;
                                        //Text types need a large fixed size
                                        parameterSize = 1073000000;
                                    }
                                    else
                                    {
                                        sqlDbType = System.Data.SqlDbType.NVarChar;
                                    }
                                }
                            }

                            //Create the parameters and values
                            if (item.PropertyValue == null)
                            {
                                // A parameter built with a source column gets each row's own value
                                // when the adapter runs. A parameter with a fixed value sends the
                                // same value for every row.
                                insertCommand.Parameters.Add(new SqlParameter(item.Name, sqlDbType, parameterSize, dataColumn));
                            }
                            else
                            {
                                insertCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                            }

                            //Now build the insert query
                            if (insertKeys == "")
                            {
                                insertKeys = insertKeys + dataColumn;
                                insertValues = insertValues + "@" + item.Name;
                            }
                            else
                            {
                                insertKeys = insertKeys + ", " + dataColumn;
                                insertValues = insertValues + ", @" + item.Name;
                            }
                        }
                    }
                }

                //Setup the insert command
                if (insertCustomCommand == "")
                {
                    this.insertCommand.CommandType = System.Data.CommandType.Text;
                    insertCommand.CommandText = "INSERT INTO " + sourceTable + " (" + insertKeys + ") VALUES (" + insertValues + "); ";
                    if (keyColumn != "")
                    {
                        // This SELECT runs in the same batch as the INSERT. The adapter reads the
                        // returned row back into the DataRow, which is how the generated key and
                        // the inserted values reach the dataset.
                        insertCommand.CommandText += "SELECT " + keyColumn + ", " + insertKeys + " FROM " + sourceTable + " WHERE " + keyColumn + " = @@IDENTITY";
                    }
                }
                else
                {
                    this.insertCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    this.insertCommand.CommandText = insertCustomCommand;
                }
            }
        }

        /// <summary>
        /// Builds deletes command based on the object property, it's values and
        /// associated mapping information in the dataset. This ensures that the column used here
        /// will match those used by the read and update methods in the main class
        /// </summary>
        private void BuildDeleteCommand(DataSet dataSet, string table)
        {
            if (PropertyItems.Count > 0)
            {
                DataSet schema = DataSetSchemas[dataSet.Namespace];

                string sourceTable = null;
                if (String.IsNullOrEmpty(this.TableName))
                {
                    if (schema.Tables[table].ExtendedProperties[DataSetExtendedProperties_SourceTable] == null)
                    {
                        throw new Exception("Cannot locate the source table for dataset table '" + table + "'");
                    }
                    sourceTable = (string)schema.Tables[table].ExtendedProperties[DataSetExtendedProperties_SourceTable];
                }
                else
                {
                    //Use dynamic table name
                    sourceTable = this.TableName;
                }

                deleteCommand.Parameters.Clear();

                string identKeys = "";
                foreach (DataAccessProperty item in PropertyItems)
                {
                    if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.DeleteKey)
                    {
                        //Build the where clause appropriately
                        if (item.PropertyValue != null && this.deleteCustomCommand != "")
                        {
                            deleteCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                        }
                        else
                        {
                            //Get the column to use in the where clause
                            string dataColumn = GetSourceColumn(schema.Tables[table].Columns[item.Name]);

                            //Create a parameter based on that column
                            Type parameterType = schema.Tables[table].Columns[item.Name].DataType;
                            SqlDbType sqlDbType = SqlDbType.Int;
                            int parameterSize = 4;
                            if (parameterType == typeof(int))
                            {
                                sqlDbType = System.Data.SqlDbType.Int;
                                parameterSize = 4;
                            }
                            if (parameterType == typeof(DateTime))
                            {
                                sqlDbType = System.Data.SqlDbType.DateTime;
                                parameterSize = 8;
                            }
                            if (parameterType == typeof(string))
                            {
                                if (schema.Tables[table].Columns[item.Name].ExtendedProperties[DataSetExtendedProperties_Length] == null)
                                {
                                    throw new Exception("Cannot get the length information for dataset property '" + item.Name + "'");
                                }
                                parameterSize = Convert.ToInt32((string)schema.Tables[table].Columns[item.Name].ExtendedProperties[DataSetExtendedProperties_Length]);
                                if (dataColumn.ToUpperInvariant().IndexOf("_YN") != -1)
                                {
                                    sqlDbType = System.Data.SqlDbType.Char;
                                }
                                else
                                {
                                    if (parameterSize == -1)
                                    {
                                        sqlDbType = System.Data.SqlDbType.NText;
                                        //Text types need a large fixed size
                                        parameterSize = 1073000000;
                                    }
                                    else
                                    {
                                        sqlDbType = System.Data.SqlDbType.NVarChar;
                                    }
                                }
                            }

                            //Create the parameters and values
                            if (item.PropertyValue == null)
                            {
                                deleteCommand.Parameters.Add(new SqlParameter(item.Name, sqlDbType, parameterSize, dataColumn));
                            }
                            else //create a parameter anyway
                            {
                                deleteCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                            }

                            //Now build the where clause
                            if (identKeys == "")
                            {
                                identKeys = identKeys + dataColumn + " = @" + item.Name;
                            }
                            else
                            {
                                identKeys = identKeys + " AND " + dataColumn + " = @" + item.Name;
                            }
                        }
                    }
                }

                //Setup the delete command
                if (DeleteCustomCommand == "")
                {
                    this.deleteCommand.CommandType = System.Data.CommandType.Text;
                    this.deleteCommand.CommandText = "DELETE FROM " + sourceTable +
                        " WHERE " + identKeys + " " +
                        deleteAdditionalConstraints;
                }
                else
                {
                    this.deleteCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    this.deleteCommand.CommandText = DeleteCustomCommand;
                }
            }
        }

        /// <summary>
        /// Builds selects command based on the property, it's values and
        /// </summary>
        private void BuildSelectCommand()
        {
            selectCommand.Parameters.Clear();
            foreach (DataAccessProperty item in PropertyItems)
            {
                if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.SelectKey || item.PropertyType == DataAccessProperty.DataAccessPropertyType.SelectData)
                {
                    if (item.PropertyValue != null)
                    {
                        selectCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                    }
                }
            }
        }

        /// <summary>
        /// Builds updates command based on the object property, it's values and
        /// associated mapping information in the dataset
        /// </summary>
        private void BuildUpdateCommand(DataSet dataSet, string table, string concurrencyColumn)
        {
            if (PropertyItems.Count > 0)
            {
                DataSet schema = DataSetSchemas[dataSet.Namespace];
                string sourceTable = null;
                if (String.IsNullOrEmpty(this.TableName))
                {
                    //Make sure dataset table exists
                    if (schema.Tables[table].ExtendedProperties[DataSetExtendedProperties_SourceTable] == null)
                    {
                        throw new Exception("Cannot locate the source table for dataset table '" + table + "'");
                    }
                    sourceTable = (string)schema.Tables[table].ExtendedProperties[DataSetExtendedProperties_SourceTable];
                }
                else
                {
                    //Use dynamic table name
                    sourceTable = this.TableName;
                }

                updateCommand.Parameters.Clear();

                string dataItems = "";
                foreach (DataAccessProperty item in PropertyItems)
                {
                    if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.UpdateData)
                    {
                        if (item.PropertyValue != null && updateCustomCommand != "")
                        {
                            updateCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                        }
                        else
                        {
                            //Get the column to use in the update command
                            string dataColumn = GetSourceColumn(schema.Tables[table].Columns[item.Name]);

                            //Create a parameter based on that column
                            Type parameterType = schema.Tables[table].Columns[item.Name].DataType;
                            SqlDbType sqlDbType = SqlDbType.Int;
                            int parameterSize = 4;
                            if (parameterType == typeof(int))
                            {
                                sqlDbType = System.Data.SqlDbType.Int;
                                parameterSize = 4;
                            }
                            if (parameterType == typeof(DateTime))
                            {
                                sqlDbType = System.Data.SqlDbType.DateTime;
                                parameterSize = 8;
                            }
                            if (parameterType == typeof(string))
                            {
                                if (schema.Tables[table].Columns[item.Name].ExtendedProperties[DataSetExtendedProperties_Length] == null)
                                {
                                    throw new Exception("Cannot get the length information for dataset property '" + item.Name + "'");
                                }
                                parameterSize = Convert.ToInt32((string)schema.Tables[table].Columns[item.Name].ExtendedProperties[DataSetExtendedProperties_Length]);
                                if (dataColumn.ToUpperInvariant().IndexOf("_YN") != -1)
                                {
                                    sqlDbType = System.Data.SqlDbType.Char;
                                }
                                else
                                {
                                    if (parameterSize == -1)
                                    {
                                        sqlDbType = System.Data.SqlDbType.NText;
                                        //Text types need a large fixed size
                                        parameterSize = 1073000000;
                                    }
                                    else
                                    {
                                        sqlDbType = System.Data.SqlDbType.NVarChar;
                                    }
                                }
                            }

                            //Create the parameters and values
                            if (item.PropertyValue == null)
                            {
                                updateCommand.Parameters.Add(new SqlParameter(item.Name, sqlDbType, parameterSize, dataColumn));
                            }
                            else
                            {
                                updateCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                            }

                            //Now build the update clause
                            if (dataItems == "")
                            {
                                dataItems = dataItems + "SET " + dataColumn + " = @" + item.Name;
                            }
                            else
                            {
                                dataItems = dataItems + ", " + dataColumn + " = @" + item.Name;
                            }
                        }
                    }
                }

                //Add in the concurrency column if we have one to ensure that we overwrite the right record
                if (!String.IsNullOrEmpty(concurrencyColumn))
                {
                    string concurrencyDataColumn = GetSourceColumn(schema.Tables[table].Columns[concurrencyColumn]);
                    SqlDbType concurrencySqlDbType = System.Data.SqlDbType.DateTime;
                    int concurrencyParameterSize = 8;
                    // This parameter takes its value from the row's concurrency column when the
                    // adapter runs. If no row matches the key plus this value, the adapter raises
                    // DBConcurrencyException, and Update turns that into
                    // DataAccessConcurrencyException.
                    updateCommand.Parameters.Add(new SqlParameter("ConcurrencyValue", concurrencySqlDbType, concurrencyParameterSize, concurrencyDataColumn));
                }

                string identKeys = "";
                // Keys are collected in a second pass so that the SET list above always comes
                // before the WHERE clause in the text, whatever order the properties were added
                // in.
                foreach (DataAccessProperty item in PropertyItems)
                {
                    if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.UpdateKey)
                    {
                        //Build the where clause appropriately
                        if (item.PropertyValue != null && updateCustomCommand != "")
                        {
                            updateCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                        }
                        else
                        {
                            //Get the column to use in the update command
                            string dataColumn = GetSourceColumn(schema.Tables[table].Columns[item.Name]);

                            //Create a parameter based on that column
                            Type parameterType = schema.Tables[table].Columns[item.Name].DataType;
                            SqlDbType sqlDbType = SqlDbType.Int;
                            int parameterSize = 4;
                            if (parameterType == typeof(int))
                            {
                                sqlDbType = System.Data.SqlDbType.Int;
                                parameterSize = 4;
                            }
                            if (parameterType == typeof(DateTime))
                            {
                                sqlDbType = System.Data.SqlDbType.DateTime;
                                parameterSize = 8;
                            }
                            if (parameterType == typeof(string))
                            {
                                if (schema.Tables[table].Columns[item.Name].ExtendedProperties[DataSetExtendedProperties_Length] == null)
                                {
                                    throw new Exception("Cannot get the length information for dataset property '" + item.Name + "'");
                                }
                                parameterSize = Convert.ToInt32((string)schema.Tables[table].Columns[item.Name].ExtendedProperties[DataSetExtendedProperties_Length]);
                                if (dataColumn.ToUpperInvariant().IndexOf("_YN") != -1)
                                {
                                    sqlDbType = System.Data.SqlDbType.Char;
                                }
                                else
                                {
                                    // Unlike the SET columns, key columns are never sent as NText;
                                    // a Length of -1 here is passed as the NVarChar size.
                                    sqlDbType = System.Data.SqlDbType.NVarChar;
                                }
                            }

                            //Create the parameters and values
                            if (item.PropertyValue == null)
                            {
                                updateCommand.Parameters.Add(new SqlParameter(item.Name, sqlDbType, parameterSize, dataColumn));
                            }
                            else
                            {
                                updateCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                            }

                            //Now build the clause
                            if (identKeys == "")
                            {
                                identKeys = identKeys + "WHERE " + dataColumn + " = @" + item.Name;
                            }
                            else
                            {
                                identKeys = identKeys + " AND " + dataColumn + " = @" + item.Name;
                            }
                        }
                    }
                }

                //Now add in the extra where clause for the concurrency column
                if (!String.IsNullOrEmpty(concurrencyColumn))
                {
                    string concurrencyDataColumn = GetSourceColumn(schema.Tables[table].Columns[concurrencyColumn]);
                    // With no UpdateKey properties, the concurrency column alone forms the WHERE
                    // clause.
                    if (identKeys == "")
                    {
                        identKeys += "WHERE " + concurrencyDataColumn + " = @ConcurrencyValue";
                    }
                    else
                    {
                        identKeys += " AND " + concurrencyDataColumn + " = @ConcurrencyValue";
                    }
                }

                //Setup the update command
                if (UpdateCustomCommand == "")
                {
                    this.updateCommand.CommandType = System.Data.CommandType.Text;
                    // UpdateAdditionalConstraints is appended as raw SQL right after the key
                    // clause, so it has to continue that clause.
                    this.updateCommand.CommandText = "UPDATE " + sourceTable + " " + dataItems + " " + identKeys + " " + UpdateAdditionalConstraints;
                }
                else
                {
                    this.updateCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    this.updateCommand.CommandText = UpdateCustomCommand;
                }
            }
        }

        /// <summary>
        /// Closes the database
        /// </summary>
        public void CloseActiveConnection()
        {
            if (tstDbConnection != null)
            {
                tstDbConnection.Close();
            }
        }

        /// <summary>
        /// Updates or inserts a row or rows in the specified table based on the state of the selected data set
        /// </summary>
        /// <param name="dataSet">The data set holding the changes</param>
        /// <param name="table">The dataset table</param>
        /// <remarks>
        /// This is designed to be used in dynamic tables not real ones. We don't use the configured update/insert/
        /// delete commands but rather build them up ourselves dynamically based on the dataset
        /// </remarks>
        protected void Save(DataSet dataSet, string table)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::Save");

            try
            {
                insertCommand.Connection = tstDbConnection;
                deleteCommand.Connection = tstDbConnection;
                updateCommand.Connection = tstDbConnection;

                //Build the CRUD commands
                BuildInsertCommand(dataSet, table);
                BuildDeleteCommand(dataSet, table);
                // All three commands are built so the adapter can pick insert, update or delete
                // according to each row's state. No concurrency column is used here.
                BuildUpdateCommand(dataSet, table, null);

                //Execute as normal
                try
                {
                    dataAdapter.Update(dataSet, table);
                }
                catch (SqlException sqlException)
                {
                    if (sqlException.Number == 2601 || sqlException.Number == 2627)
                    {
                        //Unique constraint violated
                        throw new DataAccessConstraintViolationException("Database constraint violation occurred", sqlException);
                    }
                    if (sqlException.Number == 547)
                    {
                        //Foreign key constraint violated
                        Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Save", sqlException); //We need to ensure this gets logged
                        throw new DataAccessForeignKeyException("Database foreign key violation occurred", sqlException);
                    }
                    else
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Save", "SqlException " + sqlException.Number + ": " + sqlException.Message);
                        //Don't attempt to log any of the database parameters because they
                        //are binary and we don't want unreadable binary to write to the log
                        throw sqlException;
                    }
                }

                //We need to log the CRUD commands
                Logger.LogDataCommandEvent(insertCommand);
                Logger.LogDataCommandEvent(deleteCommand);
                Logger.LogDataCommandEvent(updateCommand);
            }
            catch (DataAccessConstraintViolationException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Business.DataAccess::Save", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Save", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::Save");
        }

        /// <summary>
        /// Starts a series of transacted actions using ADO.NET managed connection
        /// </summary>
        protected void BeginTransaction()
        {
            //First assign a transaction to all commands
            if (this.tstDbConnection.State == ConnectionState.Closed)
            {
                // The transaction keeps the connection open until CommitTransaction or
                // RollbackTransaction closes it. In between, the Fill and ExecuteNonQuery calls
                // leave it open.
                this.tstDbConnection.Open();
            }
            this.transaction = tstDbConnection.BeginTransaction();
            this.selectCommand.Transaction = this.transaction;
            this.insertCommand.Transaction = this.transaction;
            this.updateCommand.Transaction = this.transaction;
            this.deleteCommand.Transaction = this.transaction;
        }

        /// <summary>
        /// Commits the transaction
        /// </summary>
        /// <remarks>For use when all actions were successful</remarks>
        protected void CommitTransaction()
        {
            if (this.transaction != null)
            {
                this.transaction.Commit();
            }
            // The transaction references are cleared and the connection closed even when no
            // transaction was active, so both methods can be called safely more than once.
            this.transaction = null;
            this.selectCommand.Transaction = null;
            this.insertCommand.Transaction = null;
            this.updateCommand.Transaction = null;
            this.deleteCommand.Transaction = null;
            this.tstDbConnection.Close();
        }

        /// <summary>
        /// Rolls back a transaction
        /// </summary>
        /// <remarks>For use when we get an error and need to rollback</remarks>
        protected void RollbackTransaction()
        {
            if (this.transaction != null)
            {
                this.transaction.Rollback();
            }
            this.transaction = null;
            this.selectCommand.Transaction = null;
            this.insertCommand.Transaction = null;
            this.updateCommand.Transaction = null;
            this.deleteCommand.Transaction = null;
            this.tstDbConnection.Close();
        }

        /// <summary>
        /// Inserts a row or rows in the system based on the state of the selected data set
        /// </summary>
        /// <param name="dataSet">The data set holding the changes</param>
        /// <param name="table">The dataset table</param>
        protected void Insert(DataSet dataSet, string table)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::Insert");

            try
            {
                insertCommand.Connection = tstDbConnection;

                //Build the Insert Command
                BuildInsertCommand(dataSet, table);

                //Log the command
                Logger.LogDataCommandEvent(insertCommand);

                //Before we start make a copy of the change set of the dataset (data set before the updates applied)
                //We do this so that we can pass it to the notification engine as well as the updated set and determine
                //what the changes were if necessary (as the row version IDs will have been reset by the adapter
                DataSet changedData = dataSet.Copy();

                //Determine the artifact type
                ArtifactType artifactType = GetArtifactTypefromDataSet(changedData);

                //Update the database
                try
                {
                    dataAdapter.Update(dataSet, table);
                }
                catch (SqlException sqlException)
                {
                    if (sqlException.Number == 2601 || sqlException.Number == 2627)
                    {
                        //Unique constraint violated
                        throw new DataAccessConstraintViolationException("Database constraint violation occurred", sqlException);
                    }
                    if (sqlException.Number == 547)
                    {
                        //Foreign key constraint violated
                        Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Insert", sqlException); //We need to ensure this gets logged
                        throw new DataAccessForeignKeyException("Database foreign key violation occurred", sqlException);
                    }
                    else
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Insert", "SqlException " + sqlException.Number + ": " + sqlException.Message);
                        //Don't attempt to log any of the database parameters because they
                        //are binary and we don't want unreadable binary to write to the log
                        throw sqlException;
                    }
                }

                //Send notifications
                if (dataSet is Branonor.ElsaLix.DataSets.IncidentData)
                {
                    //User can submit incidents without comments, so don't check rows
                    DataSet dataSetTemp = dataSet.Copy();

                    //All rows added for 'insert'
                    for (int i = 0; i < changedData.Tables[table].Rows.Count; i++)
                    {
                        if (changedData.Tables[table].Rows[i].RowState == DataRowState.Added)
                        {
                            dataSetTemp.Tables[table].Rows[i].SetAdded();
                        }
                    }

                    Notification notification = new Notification();
                    notification.SendNotificationFor(dataSetTemp, artifactType);
                }
                else
                {
                    Notification notification = new Notification();
                    notification.SendNotificationFor(changedData, artifactType);
                }
            }
            catch (DataAccessConstraintViolationException exception)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Business.DataAccess::Insert", exception.Message);
                Logger.Flush();
                throw exception;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Insert", exception);
                Logger.Flush();
                throw exception;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::Insert");
        }

        /// <summary>
        /// Encodes a SQL string before we use it
        /// </summary>
        /// <param name="input">The string to encode</param>
        /// <returns>Encoded string</returns>
        protected string SqlEncode(string input)
        {
            // Doubling single quotes lets the value be placed inside a quoted SQL literal.
            return input.Replace("'", "''");
        }

        /// <summary>
        /// This function is used to generate a culture invariant string to use for caching when a UI culture is selected
        /// as we need to use a universal time and not a localized value
        /// <param name="dateTime">The date time value to return</param>
        /// </summary>
        protected string CultureInvariantDateTime(DateTime dateTime)
        {
            string dateTimeString = dateTime.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
            // The date is written as an ODBC timestamp escape in an invariant format, so the SQL
            // text does not depend on the current culture.
            return "{ts'" + dateTimeString + "'}";
        }

        /// <summary>
        /// Creates the additional filters sql clause 
        /// </summary>
        /// <param name="filterProperty">the name of the filter property</param>
        /// <param name="filterValue">the value of the filter to apply</param>
        /// <param name="filterColumn">the physical column in the database that this filter is bound to</param>
        /// <param name="dataTable">The core table from the dataset schema</param>
        /// <param name="tablePrefix">the prefix to apply to all filter tables</param>
        /// <returns>The SQL Fragment</returns>
        /// <exception cref="System.Exception">Thrown if there are any errors</exception>
        protected string CreateFiltersClauseGeneric(string filterProperty, object filterValue, string filterColumn, DataTable dataTable, string tablePrefix)
        {
            string filtersClause = "";
            //See what type of filter they are using, what column we're filtering by and the data type of the column
            if (filterValue is DateRange)
            {
                //Its a custom filter containing a From and To property that we need to access
                DateRange dateRange = (DateRange)filterValue;

                //From..
                if (dateRange.StartDate != null)
                {
                    //See if we're filtering on times or just dates
                    if (dateRange.ConsiderTimes)
                    {
                        filtersClause = filtersClause + "AND " + tablePrefix + "." + filterColumn + " >= " + CultureInvariantDateTime(dateRange.StartDate.Value) + " ";
                    }
                    else
                    {
                        // Casting to FLOAT, flooring and casting back drops the time of day. For
                        // example, a value at 15:30 on a given day compares as midnight of that
                        // day, so only dates are compared.
                        filtersClause = filtersClause + "AND CAST(FLOOR(CAST(" + tablePrefix + "." + filterColumn + " AS FLOAT))AS DATETIME) >= " + CultureInvariantDateTime(dateRange.StartDate.Value) + " ";
                    }
                }

                //To...
                if (dateRange.EndDate != null)
                {
                    //See if we're filtering on times or just dates
                    if (dateRange.ConsiderTimes)
                    {
                        filtersClause = filtersClause + "AND " + tablePrefix + "." + filterColumn + " <= " + CultureInvariantDateTime(dateRange.EndDate.Value) + " ";
                    }
                    else
                    {
                        filtersClause = filtersClause + "AND CAST(FLOOR(CAST(" + tablePrefix + "." + filterColumn + " AS FLOAT))AS DATETIME) <= " + CultureInvariantDateTime(dateRange.EndDate.Value) + " ";
                    }
                }
            }
            else if (filterValue is MultiValueFilter)
            {
                //It's a custom object containing one or more integer values
                //which we assume are for a foreign table. We also have to handle the 'None' entries for null values
                MultiValueFilter multiValueFilter = (MultiValueFilter)filterValue;
                // IsNone takes precedence over any values, and an empty value list adds no
                // condition.
                if (multiValueFilter.IsNone)
                {
                    filtersClause = filtersClause + "AND " + tablePrefix + "." + filterColumn + " IS NULL ";
                }
                else if (!String.IsNullOrEmpty(multiValueFilter.ToString()))
                {
                    filtersClause = filtersClause + "AND " + tablePrefix + "." + filterColumn + " IN (" + multiValueFilter.ToString() + ") ";
                }
            }
            else
            {
                if (dataTable.Columns[filterProperty].DataType == typeof(String))
                {
                    // NAME, INCIDENT_NAME and FILENAME filters also match the DESCRIPTION column,
                    // and FILENAME also matches TAGS.
                    if (filterColumn == "NAME")
                    {
                        //Special case - this corresponds to two columns NAME and DESCRIPTION
                        //Just search on NAME or DESCRIPTION of table
                        filtersClause = filtersClause + "AND (" + tablePrefix + "." + filterColumn + " LIKE '%" + SqlEncode((string)filterValue) + "%' OR " + tablePrefix + ".DESCRIPTION LIKE '%" + SqlEncode((string)filterValue) + "%') ";
                    }
                    else if (filterColumn == "INCIDENT_NAME")
                    {
                        //Special case - this corresponds to two columns INCIDENT_NAME and DESCRIPTION
                        //Just search on INCIDENT_NAME or DESCRIPTION of table
                        filtersClause = filtersClause + "AND (" + tablePrefix + "." + filterColumn + " LIKE '%" + SqlEncode((string)filterValue) + "%' OR " + tablePrefix + ".DESCRIPTION LIKE '%" + SqlEncode((string)filterValue) + "%') ";

                    }
                    else if (filterColumn == "FILENAME")
                    {
                        //Special case - this corresponds to three columns NAME, TAGS and DESCRIPTION
                        //Just search on the FILENAME, TAGS or DESCRIPTION of table
                        filtersClause = filtersClause + "AND (" + tablePrefix + ".FILENAME LIKE '%" + SqlEncode((string)filterValue) + "%' OR " + tablePrefix + ".TAGS LIKE '%" + SqlEncode((string)filterValue) + "%' OR " + tablePrefix + ".DESCRIPTION LIKE '%" + SqlEncode((string)filterValue) + "%') ";
                    }
                    else
                    {
                        //We need to make this case-insensitive in order to handle custom cultures
                        filtersClause = filtersClause + "AND " + tablePrefix + "." + filterColumn + " LIKE '%" + SqlEncode((string)filterValue) + "%' ";
                    }
                }
                if (dataTable.Columns[filterProperty].DataType == typeof(int))
                {
                    //This is just a one value foreign value, we need to check for the 'None' case
                    int filterIntValue = -1;
                    if (filterValue.GetType() == typeof(int))
                    {
                        filterIntValue = (int)filterValue;
                    }
                    else
                    {
                        // Int filters may come in as strings. A string that is not numeric makes
                        // Int32.Parse throw.
                        filterIntValue = Int32.Parse((string)filterValue);
                    }

                    // NoneFilterValue (-999) stands for "None" and becomes IS NULL, not an
                    // equality test.
                    if (filterIntValue == DataAccess.NoneFilterValue)
                    {
                        filtersClause = filtersClause + "AND " + tablePrefix + "." + filterColumn + " IS NULL ";
                    }
                    else
                    {
                        filtersClause = filtersClause + "AND " + tablePrefix + "." + filterColumn + " = " + filterIntValue + " ";
                    }
                }
            }
            return filtersClause;
        }

        /// <summary>
        /// Deletes the row(s) from the database
        /// </summary>
        /// <param name="dataSet">The current dataset</param>
        /// <param name="table">The name of the table</param>
        /// <returns>The count of rows removed</returns>
        protected int Delete(DataSet dataSet, string table)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::Delete");

            deleteCommand.Connection = tstDbConnection;

            //Build the Delete Command
            BuildDeleteCommand(dataSet, table);

            //Before we start make a copy of the change set of the dataset (data set before the updates applied)
            //We do this so that we can pass it to the notification engine as well as the updated set and determine
            //what the changes were if necessary (as the row version IDs will have been reset by the adapter
            DataSet changedData = dataSet.Copy();

            ArtifactType artifactType = GetArtifactTypefromDataSet(changedData);

            //Log the command
            Logger.LogDataCommandEvent(deleteCommand);

            int rowCount = 0;
            //Update the database
            try
            {
                rowCount = dataAdapter.Update(dataSet, table);
            }
            catch (SqlException sqlException)
            {
                if (sqlException.Number == 2601 || sqlException.Number == 2627)
                {
                    //Unique constraint violated
                    throw new DataAccessConstraintViolationException("Database constraint violation occurred", sqlException);
                }
                if (sqlException.Number == 547)
                {
                    //Foreign key constraint violated
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Delete", sqlException); //We need to ensure this gets logged
                    throw new DataAccessForeignKeyException("Database foreign key violation occurred", sqlException);
                }
                else
                {
                    Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::Delete", "SqlException " + sqlException.Number + ": " + sqlException.Message);
                    //Don't attempt to log any of the database parameters because they
                    //are binary and we don't want unreadable binary to write to the log
                    throw sqlException;
                }
            }
            catch (DBConcurrencyException dbConcurrencyException)
            {
                throw new DataAccessConcurrencyException("Database concurrency condition detected", dbConcurrencyException);
            }

            //Send notifications
            Notification notification = new Notification();
            notification.SendNotificationFor(changedData, artifactType);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::Delete");
            return rowCount;
        }

        /// <summary>
        /// Clears out all of the SQL and parameters collected so far
        /// </summary>
        protected void Clear()
        {
            this.PropertyItems.Clear();
            // The builders compare these values with "", not null. Until Clear runs they are null,
            // and the insert, update and delete builders then take their stored-procedure
            // branches.
            this.UpdateAdditionalConstraints = "";
            this.DeleteAdditionalConstraints = "";
            this.InsertCustomCommand = "";
            this.UpdateCustomCommand = "";
            this.DeleteCustomCommand = "";
        }

        /// <summary>
        /// Deletes the row(s) from the database
        /// </summary>
        /// <param name="DataSetNamespace">The current dataset</param>
        /// <param name="table">The name of the table</param>
        protected void Delete(string dataSetNamespace, string table)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::Delete");
            deleteCommand.Connection = tstDbConnection;

            if (PropertyItems.Count > 0)
            {
                DataSet schema = DataSetSchemas[dataSetNamespace];

                string sourceTable = null;
                if (String.IsNullOrEmpty(this.TableName))
                {
                    if (schema.Tables[table].ExtendedProperties[DataSetExtendedProperties_SourceTable] == null)
                    {
                        throw new Exception("Cannot locate the source table for dataset table '" + table + "'");
                    }
                    sourceTable = (string)schema.Tables[table].ExtendedProperties[DataSetExtendedProperties_SourceTable];
                }
                else
                {
                    //Use dynamic table name
                    sourceTable = this.TableName;
                }

                deleteCommand.Parameters.Clear();

                string identKeys = "";
                foreach (DataAccessProperty item in PropertyItems)
                {
                    if (item.PropertyType == DataAccessProperty.DataAccessPropertyType.DeleteKey)
                    {
                        //Build the where clause appropriately
                        if (DeleteCustomCommand == "")
                        {
                            //Get the column to use in the where clause
                            string dataColumn = GetSourceColumn(schema.Tables[table].Columns[item.Name]);

                            //Now build the where clause
                            if (identKeys == "")
                            {
                                identKeys = identKeys + dataColumn + " = @" + item.Name;
                            }
                            else
                            {
                                identKeys = identKeys + " AND " + dataColumn + " = @" + item.Name;
                            }
                        }

                        //SQL (Encode the parameter for security)
                        deleteCommand.Parameters.Add(new SqlParameter(item.Name, item.PropertyValue));
                    }
                }

                //Setup the delete command
                if (DeleteCustomCommand == "")
                {
                    this.deleteCommand.CommandType = System.Data.CommandType.Text;
                    this.deleteCommand.CommandText = "DELETE FROM " + sourceTable +
                        " WHERE " + identKeys + " " +
                        deleteAdditionalConstraints;
                }
                else
                {
                    deleteCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    deleteCommand.CommandText = DeleteCustomCommand;
                }
            }

            //Execute command
            Logger.LogDataCommandEvent(deleteCommand);
            // True means the connection was already open, for example inside a transaction. Only a
            // connection opened here is closed again.
            bool connectionOpened = true;
            if (this.tstDbConnection.State == ConnectionState.Closed)
            {
                this.tstDbConnection.Open();
                connectionOpened = false;
            }
            // This runs directly rather than through the adapter, so no notification or history is
            // raised.
            deleteCommand.ExecuteNonQuery();

            if (!connectionOpened)
            {
                this.tstDbConnection.Close();
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::Delete");
        }

        /// <summary>
        /// Populates the table and column mappings to use for the table instances and corresponding columns
        /// mappings in the strongly-typed DatSet to use when updating, inserting or deleting
        /// </summary>
        /// <param name="DataSetNamespace">The namespace of the passed in dataset</param>
        protected void PopulateTableAndColumnMappings(string dataSetNamespace)
        {
            //Retrieve the typed dataset loaded into cache from disk, we use the namespace to get the correct one
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::PopulateTableAndColumnMappings");
            // The schema must have been loaded by the static constructor under this namespace.
            if (DataSetSchemas[dataSetNamespace] == null)
            {
                throw new Exception("DataSet namespace not found in the cached meta-data");
            }
            DataSet schema = DataSetSchemas[dataSetNamespace];

            //Now we need to loop through all the tables so that they can be mapped to the SQL source tables
            foreach (DataTable dataTable in schema.Tables)
            {
                // Each schema table maps to a source table of the same name. The columns map from
                // the SQL alias (the name the SELECT returns through AS) to the dataset property.
                System.Data.Common.DataTableMapping mapping = new System.Data.Common.DataTableMapping(dataTable.TableName, dataTable.TableName);
                dataAdapter.TableMappings.Add(mapping);

                //Need to loop through all the column mappings and add to the table
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    //Make sure source column holds actual column name, and local holds the dataset property name
                    if (dataColumn.ExtendedProperties[DataSetExtendedProperties_SourceColumnAlias] == null)
                    {
                        throw new Exception("Cannot find source column alias property for column '" + dataColumn.ColumnName + "'");
                    }
                    mapping.ColumnMappings.Add((string)dataColumn.ExtendedProperties[DataSetExtendedProperties_SourceColumnAlias], dataColumn.ColumnName);
                }
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::PopulateTableAndColumnMappings");
        }

        /// <summary>
        /// Runs a streaming SELECT (DataReader) command against the database
        /// </summary>
        /// <param name="commandBehavior">How should the reader be processed?</param>
        /// <returns>a DataReader</returns>
        /// <remarks>
        /// This is used when we are reading a LOT of data because it is both faster and less memory
        /// intensive than the ADO.NET approach of loading into a dataset
        /// </remarks>
        protected System.Data.Common.DbDataReader ExecuteReader(CommandBehavior commandBehavior)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteReader");

            //Open the connection if not already
            if (tstDbConnection.State == ConnectionState.Closed)
            {
                tstDbConnection.Open();
            }

            //Log the command
            Logger.LogTraceEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteReader", this.SelectCommand);

            //We're going to reuse the selectCommand for this
            selectCommand.CommandText = this.SelectCommand;
            selectCommand.CommandType = this.SelectCommandType;
            selectCommand.Connection = tstDbConnection;
            this.BuildSelectCommand();
            // Commands on a connection with an open transaction must join that transaction or SQL
            // Server rejects them.
            if (transaction != null)
            {
                selectCommand.Transaction = transaction;
            }

            // The caller owns the reader and must dispose it. The connection is closed with it
            // only if commandBehavior includes CloseConnection.
            SqlDataReader reader = selectCommand.ExecuteReader(commandBehavior);

            //Log the command
            Logger.LogDataCommandEvent(selectCommand);

            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteReader");
            return reader;
        }

        /// <summary>
        /// Executes a command (typically a stored proc) that returns no results
        /// </summary>
        protected void ExecuteNonQuery()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteNonQuery");
            bool state = true;
            //Open the connection
            if (this.tstDbConnection.State == ConnectionState.Closed)
            {
                this.tstDbConnection.Open();
                state = false;
            }

            //Log the command
            Logger.LogTraceEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteNonQuery", this.SelectCommand);

            //We're going to reuse the selectCommand for this
            selectCommand.CommandText = this.SelectCommand;
            selectCommand.CommandType = this.SelectCommandType;
            selectCommand.Connection = this.tstDbConnection;
            this.BuildSelectCommand();

            if (transaction != null)
            {
                selectCommand.Transaction = transaction;
            }

            selectCommand.ExecuteNonQuery();

            //Log the command
            Logger.LogDataCommandEvent(selectCommand);

            if (!state)
            {
                this.tstDbConnection.Close();
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteNonQuery");
        }

        /// <summary>
        /// Executes a command (typically a direct sql command) no results
        /// </summary>
        protected void ExecuteNonQuery(string sqlCommand, bool useParam = false)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteNonQuery");

            //Open the connection
            bool state = true;
            if (this.tstDbConnection.State == ConnectionState.Closed)
            {
                this.tstDbConnection.Open();
                state = false;
            }

            //Log the command
            Logger.LogTraceEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteNonQuery", sqlCommand);

            //We're going to use a new command
            SqlCommand cmd = new SqlCommand(sqlCommand);
            cmd.Connection = this.tstDbConnection;

            if (transaction != null)
            {
                cmd.Transaction = transaction;
            }

            // Every property item is added, whatever its type, as a parameter named after the
            // property.
            if (useParam)
            {
                foreach (DataAccessProperty item in PropertyItems)
                {
                    cmd.Parameters.AddWithValue(item.Name, item.PropertyValue);
                }
            }

            cmd.ExecuteNonQuery();

            //Close if not already open
            if (!state)
            {
                this.tstDbConnection.Close();
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::ExecuteNonQuery");
        }
        #endregion

        #region Project Functions

        /// <summary>
        /// This method retrieves a list of artifact types
        /// </summary>
        /// <returns>The typed dataset of artifact types</returns>
        public virtual DataSet RetrieveArtifactTypes()
        {
            //Create a dataset that will hold the values
            DataSet dataSet = new DataSet();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactTypes");
            try
            {
                //Prepare the query
                this.SelectCommand =
                    "SELECT" +
                    "	ARTIFACT_TYPE_ID AS ArtifactTypeId, " +
                    "	NAME AS Name, " +
                    "	PREFIX AS Prefix, " +
                    "	NOTIFY_YN AS NotifyYn, " +
                    "	ACTIVE_YN AS ActiveYn, " +
                    "	DATA_SYNC_YN AS DataSyncYn " +
                    "FROM" +
                    "	TST_ARTIFACT_TYPE " +
                    "WHERE" +
                    "	ACTIVE_YN = 'Y' " +
                    "ORDER BY ARTIFACT_TYPE_ID";

                Fill(dataSet, "ArtifactType");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactTypes", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactTypes");

            //Fill the dataset and return it
            return dataSet;
        }

        /// <summary>
        /// This method retrieves the list of artifact types
        /// </summary>
        /// <param name="artifactType">The id of the artifact type</param>
        public DataSet RetrieveArtifactTypeById(DataAccess.ArtifactType artifactType)
        {
            //Create a dataset that will hold the values
            DataSet dataSet = new DataSet();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactTypeById");
            try
            {
                //Prepare the query
                this.SelectCommand =
                    "SELECT" +
                    "	ARTIFACT_TYPE_ID AS ArtifactTypeId, " +
                    "	NAME AS Name, " +
                    "	PREFIX AS Prefix, " +
                    "	NOTIFY_YN AS NotifyYn, " +
                    "	ACTIVE_YN AS ActiveYn, " +
                    "	DATA_SYNC_YN AS DataSyncYn " +
                    "FROM" +
                    "	TST_ARTIFACT_TYPE " +
                    "WHERE" +
                    "	ARTIFACT_TYPE_ID = " + (int)artifactType;
                Fill(dataSet, "ArtifactType");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactTypeById", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactTypeById");

            //Fill the dataset and return it
            return dataSet;
        }

        /// <summary>
        /// Toggles the user's personal preference for showing/hiding a particular field in the artifact list.
        /// </summary>
        /// <param name="projectId">The ID of the current project.</param>
        /// <param name="userId">The ID of the user.</param>
        /// <param name="artifactType">The artifact type to be toggled.</param>
        /// <param name="fieldName">The name of the field to be toggled.</param>
        public void ToggleArtifactFieldListVisibility(int projectId, int userId, DataAccess.ArtifactType artifactType, string fieldName)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::ToggleArtifactFieldListVisibility");
            try
            {
                DataSet dataSet = new DataSet();

                //Query appropriate field (if exists)
                SelectCommand =
                    "SELECT" +
                    "	ARF.ARTIFACT_FIELD_ID AS ArtifactFieldId, " +
                    "	ARF.NAME AS Name, " +
                    "	ARF.CAPTION AS Caption, " +
                    "   UAF.VISIBLE_YN VisibleYn, " +
                    "	ARF.LIST_DEFAULT_YN AS ListDefaultYn " +
                    "FROM" +
                    "	TST_ARTIFACT_FIELD ARF LEFT JOIN " +
                    "	(SELECT ARTIFACT_FIELD_ID, VISIBLE_YN FROM TST_USER_ARTIFACT_FIELD WHERE PROJECT_ID = " + projectId + " AND USER_ID = " + userId + ") UAF ON" +
                    "	ARF.ARTIFACT_FIELD_ID = UAF.ARTIFACT_FIELD_ID " +
                    "WHERE " +
                    "	ARF.ACTIVE_YN = 'Y' AND " +
                    "	ARF.LIST_CONFIG_YN = 'Y' AND " +
                    "	ARF.ARTIFACT_TYPE_ID = " + ((int)artifactType).GetHashCode() + " AND" +
                    "	ARF.NAME = '" + SqlEncode(fieldName ?? "") + "'";
                Fill(dataSet, "ArtifactField");

                // Rows[0] requires the field to exist, be active and be list-configurable;
                // otherwise this throws. DBNull means the LEFT JOIN found no per-user setting.
                if (dataSet.Tables["ArtifactField"].Rows[0]["VisibleYn"] == System.DBNull.Value)
                {
                    //Required field (insert a 'Y' into the entry)
                    int artifactFieldId = (int)dataSet.Tables["ArtifactField"].Rows[0]["ArtifactFieldId"];
                    // With no per-user row, the field currently shows its default, so the new row
                    // stores the opposite of ListDefaultYn.
                    string newVisibleYn = (((string)dataSet.Tables["ArtifactField"].Rows[0]["ListDefaultYn"]) == "Y") ? "N" : "Y";
                    ExecuteNonQuery("INSERT INTO TST_USER_ARTIFACT_FIELD (ARTIFACT_FIELD_ID, PROJECT_ID, USER_ID, VISIBLE_YN) VALUES(" + artifactFieldId + ", " + projectId + ", " + userId + ", '" + newVisibleYn + "')");
                }
                else
                {
                    int artifactFieldId = (int)dataSet.Tables["ArtifactField"].Rows[0]["ArtifactFieldId"];
                    string newVisibleYn = (((string)dataSet.Tables["ArtifactField"].Rows[0]["VisibleYn"]) == "Y") ? "N" : "Y";
                    ExecuteNonQuery("UPDATE TST_USER_ARTIFACT_FIELD SET VISIBLE_YN = '" + newVisibleYn + "' WHERE ARTIFACT_FIELD_ID = " + artifactFieldId + " AND PROJECT_ID = " + projectId + " AND USER_ID = " + userId);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::ToggleArtifactFieldListVisibility", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::ToggleArtifactFieldListVisibility");
        }

        /// <summary>
        /// This method is used to retrieve the name of the lookup associated with a dataset property (if any)
        /// </summary>
        /// <param name="dataSetNamespace">The namespace of the dataset in the schema cache</param>
        /// <param name="table">The name of the table</param>
        /// <param name="propertyName">The name of the property (or column) in the table</param>
        /// <returns>The name of the lookup, or empty string</returns>
        public string GetLookupField(string dataSetNamespace, string table, string propertyName)
        {
            string lookup = "";
            DataSet schema = DataSetSchemas[dataSetNamespace];
            if (schema != null)
            {
                if (schema.Tables[table].Columns[propertyName] != null)
                {
                    if (schema.Tables[table].Columns[propertyName].ExtendedProperties[DataSetExtendedProperties_LogLookup] != null)
                    {
                        lookup = (string)schema.Tables[table].Columns[propertyName].ExtendedProperties[DataSetExtendedProperties_LogLookup];
                    }
                }
            }
            return lookup;
        }

        /// <summary>
        /// This method is used to retrieve the name of the data type of a particular dataset property
        /// </summary>
        /// <param name="dataSetNamespace">The namespace of the dataset in the schema cache</param>
        /// <param name="table">The name of the table</param>
        /// <param name="propertyName">The name of the property (or column) in the table</param>
        /// <returns>The data type of the property</returns>
        public Type GetFieldDataType(string dataSetNamespace, string table, string propertyName)
        {
            DataSet schema = DataSetSchemas[dataSetNamespace];
            Type dataType = schema.Tables[table].Columns[propertyName].DataType;
            return dataType;
        }

        /// <summary>
        /// This method retrieves a list of artifact fields for an artifact type
        /// </summary>
        /// <param name="artifactType">The artifact type</param>
        /// <returns>The list of artifact fields</returns>
        protected DataSet RetrieveArtifactFields(DataAccess.ArtifactType artifactType)
        {
            //Create a dataset that will hold the values
            DataSet dataSet = new DataSet();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFields");
            try
            {
                //Prepare the query
                this.SelectCommand =
                    "SELECT" +
                    "	ARTIFACT_FIELD_ID AS ArtifactFieldId, " +
                    "	ARTIFACT_FIELD_TYPE_ID AS ArtifactFieldTypeId, " +
                    "	NAME AS Name, " +
                    "	CAPTION AS Caption, " +
                    "	LIST_DEFAULT_YN AS ListDefaultYn, " +
                    "	LIST_DEFAULT_POSITION AS ListDefaultPosition, " +
                    "	ACTIVE_YN AS ActiveYn " +
                    "FROM" +
                    "	TST_ARTIFACT_FIELD " +
                    "WHERE" +
                    "	ACTIVE_YN = 'Y' AND" +
                    "	ARTIFACT_TYPE_ID = " + ((int)artifactType).ToString() + " AND" +
                    "   (ARTIFACT_FIELD_TYPE_ID = " + (int)ArtifactFieldType.Lookup + " OR ARTIFACT_FIELD_TYPE_ID = " + (int)ArtifactFieldType.HierarchyLookup + ") " +
                    "ORDER BY CAPTION";
                Fill(dataSet, "ArtifactField");
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFields", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFields");

            //Fill the dataset and return it
            return dataSet;
        }

        /// <summary>
        /// This method retrieves an artifact field Id by name
        /// </summary>
        /// <param name="artifactType">The artifact type</param>
        /// <returns>The id of the artifact field, or -1 if not found</returns>
        protected int RetrieveArtifactFieldIdByName(DataAccess.ArtifactType artifactType, string fieldName)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFieldIdByName()");

            DataSet dataSet = new DataSet();
            int artifactFieldId = -1;

            try
            {
                //Now get the specific artifact type
                this.SelectCommand =
                    "SELECT" +
                    "	ARTIFACT_FIELD_ID AS ArtifactFieldId, " +
                    "	ARTIFACT_FIELD_TYPE_ID AS ArtifactFieldTypeId, " +
                    "	NAME AS Name, " +
                    "	CAPTION AS Caption, " +
                    "	LIST_DEFAULT_YN AS ListDefaultYn, " +
                    "	LIST_DEFAULT_POSITION AS ListDefaultPosition, " +
                    "	ACTIVE_YN AS ActiveYn " +
                    "FROM" +
                    "	TST_ARTIFACT_FIELD " +
                    "WHERE" +
                    "	ACTIVE_YN = 'Y' AND" +
                    "	ARTIFACT_TYPE_ID = " + ((int)artifactType).ToString() + " AND" +
                    "   NAME = '" + SqlEncode(fieldName ?? "") + "' " +
                    "ORDER BY CAPTION";
                Fill(dataSet, "ArtifactField");

                // Only exactly one match yields an id; zero or several matches leave -1.
                if (dataSet.Tables["ArtifactField"].DefaultView.Count == 1)
                {
                    artifactFieldId = (int)dataSet.Tables["ArtifactField"].DefaultView[0]["ArtifactFieldId"];
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFieldIdByName()", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFieldIdByName()");

            //Return result
            return artifactFieldId;
        }

        /// <summary>
        /// This method retrieves a list of artifact fields used in lists for an artifact type,
        /// including any customer-defined custom properties.
        /// </summary>
        /// <param name="projectId">The ID of the project to retrieve.</param>
        /// <param name="userId">The ID of the user to retrieve.</param>
        /// <param name="artifactType">The artifact type</param>
        /// <returns>The list of artifact fields</returns>
        public DataSet RetrieveArtifactFieldsForLists(int projectId, int userId, DataAccess.ArtifactType artifactType)
        {
            //Create a dataset that will hold the values
            DataSet dataSet = new DataSet();

            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFieldsForLists");
            try
            {
                //Prepare the query
                this.SelectCommand =
                    "SELECT" +
                    "	ARF.NAME AS Name, " +
                    "	ARF.CAPTION AS Caption, " +
                    "	ARTIFACT_FIELD_TYPE_ID AS ArtifactFieldTypeId, " +
                    "   ISNULL(UAF.VISIBLE_YN, ARF.LIST_DEFAULT_YN) AS VisibleYn, " +
                    "	ARF.LIST_DEFAULT_POSITION AS ListPosition " +
                    "FROM" +
                    "	TST_ARTIFACT_FIELD ARF LEFT JOIN " +
                    "	(SELECT ARTIFACT_FIELD_ID, VISIBLE_YN FROM TST_USER_ARTIFACT_FIELD WHERE PROJECT_ID = " + projectId + " AND USER_ID = " + userId + ") UAF ON" +
                    "		ARF.ARTIFACT_FIELD_ID = UAF.ARTIFACT_FIELD_ID " +
                    "WHERE " +
                    "	ARF.ACTIVE_YN = 'Y' AND " +
                    "	ARF.LIST_CONFIG_YN = 'Y' AND" +
                    "	ARF.ARTIFACT_TYPE_ID = " + ((int)artifactType).GetHashCode() + " " +
                    "UNION " +
                    "SELECT" +
                    "	CPR.NAME AS Name, " +
                    "	PCP.ALIAS AS Caption, " +
                    "	(CASE CPR.CUSTOM_PROPERTY_TYPE_ID WHEN " + 1 + //Text custom property type
	                "                THEN " + (int)ArtifactFieldType.Text +
                    "                ELSE " + (int)ArtifactFieldType.CustomPropertyLookup + 
                    "		END) AS ArtifactFieldTypeId, " +
                    "        ISNULL(UCP.VISIBLE_YN, 'N') AS VisibleYn, " +
                    "	(CPR.CUSTOM_PROPERTY_ID + 50) AS ListPosition " +
                    "FROM" +
                    "	TST_PROJECT_CUSTOM_PROPERTY PCP INNER JOIN " +
                    "	TST_CUSTOM_PROPERTY CPR ON" +
                    "		PCP.CUSTOM_PROPERTY_ID = CPR.CUSTOM_PROPERTY_ID LEFT JOIN" +
                    "   (SELECT * FROM TST_USER_CUSTOM_PROPERTY WHERE PROJECT_ID = " + projectId + " AND USER_ID = " + userId + ") UCP ON" +
                    "       UCP.CUSTOM_PROPERTY_ID = PCP.CUSTOM_PROPERTY_ID AND UCP.PROJECT_ID = PCP.PROJECT_ID AND UCP.ARTIFACT_TYPE_ID = PCP.ARTIFACT_TYPE_ID " +
                    "WHERE " +
                    "	CPR.ACTIVE_YN = 'Y' AND" +
                    "	PCP.PROJECT_ID = " + projectId + " AND" +
                    "	PCP.ARTIFACT_TYPE_ID = " + ((int)artifactType).GetHashCode() + " " +
                    "ORDER BY VisibleYn, ListPosition";
                Fill(dataSet, "ArtifactFields");

                //Now add in any missing custom properties
                CustomProperty customPropertyBll = new CustomProperty();

                //Make sure the fields are name-mapped for known UI elements
                for (int i = 0; i < dataSet.Tables["ArtifactFields"].Rows.Count; i++)
                {
                    // Custom property column names are mapped to the property names the UI
                    // expects.
                    dataSet.Tables["ArtifactFields"].Rows[i]["Name"] = customPropertyBll.GetPropertyName((string)dataSet.Tables["ArtifactFields"].Rows[i]["Name"]);
                }

                //See if the current license type supports the artifact
                if (!IsSupportedByLicense(ArtifactType.TestCase))
                {
                    //We need to remove the coverage column
                    foreach (DataRow row in dataSet.Tables["ArtifactFields"].Rows)
                    {
                        //Find the row and delete
                        if ((string)row["Name"] == "CoverageId")
                        {
                            // Delete only marks an Unchanged row as Deleted, so the enumeration
                            // stays valid. AcceptChanges then removes the marked rows.
                            row.Delete();
                        }
                    }
                    // Without AcceptChanges the deleted rows would stay in the Rows collection in
                    // the Deleted state.
                    dataSet.Tables["ArtifactFields"].AcceptChanges();
                }

                //See if the current license type supports the artifact
                if (!IsSupportedByLicense(ArtifactType.Task))
                {
                    //We need to remove the progress column
                    foreach (DataRow row in dataSet.Tables["ArtifactFields"].Rows)
                    {
                        //Find the row and delete
                        if ((string)row["Name"] == "ProgressId")
                        {
                            row.Delete();
                        }
                    }
                    dataSet.Tables["ArtifactFields"].AcceptChanges();
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFieldsForLists", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveArtifactFieldsForLists");

            //Fill the dataset and return it
            return dataSet;
        }

        /// <summary>
        /// This function retrieves the list of active flag values
        /// </summary>
        /// <returns>The sorted list containing the values and captions</returns>
        public SortedList<string, string> RetrieveFlagLookup()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveFlagLookup");

            try
            {
                // The list is built once per instance and returned as the same object, so callers
                // that change it affect later calls.
                if (activeFlags == null)
                {
                    //Create the list and add the values
                    activeFlags = new SortedList<string, string>();
                    activeFlags.Add("Y", General.Global_Yes);
                    activeFlags.Add("N", General.Global_No);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveFlagLookup", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveFlagLookup");

            return activeFlags;
        }

        /// <summary>
        /// This function retrieves the dictionary of active flag values
        /// </summary>
        /// <returns>The dictionary containing the values and captions</returns>
        public Dictionary<string, string> RetrieveFlagLookupDictionary()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveFlagLookupDictionary");

            try
            {
                if (activeFlagsDic == null)
                {
                    //Create the list and add the values
                    activeFlagsDic = new Dictionary<string, string>();
                    activeFlagsDic.Add("Y", General.Global_Yes);
                    activeFlagsDic.Add("N", General.Global_No);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveFlagLookupDictionary", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::RetrieveFlagLookupDictionary");

            return activeFlagsDic;
        }

        /// <summary>
        /// This function retrieves the list of pagination options for listing large lists of artifacts in chunks
        /// </summary>
        /// <returns>The sorted list containing the values and captions</returns>
        public SortedList<int, int> RetrievePaginationOptions()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Business.DataAccess::RetrievePaginationOptions");

            try
            {
                if (paginationOptions == null)
                {
                    paginationOptions = new SortedList<int, int>();
                    // Each key equals its value, so both can serve as the option value and its
                    // caption.
                    paginationOptions.Add(15, 15);
                    paginationOptions.Add(30, 30);
                    paginationOptions.Add(50, 50);
                    paginationOptions.Add(100, 100);
                    paginationOptions.Add(250, 250);
                    paginationOptions.Add(500, 500);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Business.DataAccess::RetrievePaginationOptions", exception);
                Logger.Flush();
                throw exception;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Business.DataAccess::RetrievePaginationOptions");

            return paginationOptions;
        }
        #endregion

        /// <summary>
        /// Handler for informational messages (such as PRINT output) raised by the database connection.
        /// The base implementation does nothing; derived classes can override it to log the messages
        /// </summary>
        protected virtual void tstDbConnection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
        }

        /// <summary>
        /// This method determines the artifact type based on the dataset namespace
        /// </summary>
        /// <param name="DataSet"> The dataset containing the changes</param>
        /// <returns>Returns the artifact type</returns>
        private ArtifactType GetArtifactTypefromDataSet(DataSet DataSet)
        {
            // The first namespace that matches wins, and a namespace that matches none of these
            // gives None.
            if (DataSet.Namespace.Contains("RequirementDataSet.xsd"))
            {
                return ArtifactType.Requirement;
            }
            if (DataSet.Namespace.Contains("TestCaseDataSet.xsd"))
            {
                return ArtifactType.TestCase;
            }
            if (DataSet.Namespace.Contains("IncidentDataSet.xsd"))
            {
                return ArtifactType.Incident;
            }
            if (DataSet.Namespace.Contains("ReleaseDataSet.xsd"))
            {
                return ArtifactType.Release;
            }
            if (DataSet.Namespace.Contains("TestRunDataSet.xsd"))
            {
                return ArtifactType.TestRun;
            }
            if (DataSet.Namespace.Contains("TaskDataSet.xsd"))
            {
                return ArtifactType.Task;
            }
            if (DataSet.Namespace.Contains("TestStepDataSet.xsd"))
            {
                return ArtifactType.TestStep;
            }
            if (DataSet.Namespace.Contains("TestSetDataSet.xsd"))
            {
                return ArtifactType.TestSet;
            }
            if (DataSet.Namespace.Contains("AutomationHostDataSet.xsd"))
            {
                return ArtifactType.AutomationHost;
            }

            return ArtifactType.None;
        }
    }
}
