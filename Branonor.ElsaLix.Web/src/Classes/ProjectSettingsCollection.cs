using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Branonor.ElsaLix.Common;
using Npgsql;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// A named collection of settings that a user keeps for one project (e.g. the filters of a list),
    /// stored in the database (TST_PROJECT_COLLECTION_ENTRY) by <see cref="Save"/> and read back by <see cref="Restore"/>
    /// </summary>
    /// <remarks>
    /// The values keep their type (bool, int, long, short, DateTime, string); other types are read back as strings.
    /// Nothing is stored when the project or user id is -1.
    /// </remarks>
    public class ProjectSettingsCollection : Hashtable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.ProjectSettingsCollection::";

        /// <summary>The format of a stored date</summary>
        private const string FORMAT_DATE_STORED = "yyyyMMddTHHmmss";

        protected int projectId;
        protected int userId;
        protected string collectionName;

        /// <summary>
        /// Creates the (empty) collection of settings of a user in a project
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="userId">The id of the user</param>
        /// <param name="collectionName">The name of the collection</param>
        public ProjectSettingsCollection(int projectId, int userId, string collectionName)
        {
            this.projectId = projectId;
            this.userId = userId;
            this.collectionName = collectionName;
        }

        /// <summary>The id of the project</summary>
        public int ProjectId
        {
            get
            {
                return this.projectId;
            }
        }

        /// <summary>The id of the user</summary>
        public int UserId
        {
            get
            {
                return this.userId;
            }
        }

        /// <summary>The name of the collection</summary>
        public string CollectionName
        {
            get
            {
                return this.collectionName;
            }
        }

        /// <summary>
        /// Replaces the entries of the collection with the ones stored in the database
        /// </summary>
        public void Restore()
        {
            const string METHOD_NAME = CLASS_NAME + "Restore";
            try
            {
                this.Clear();
                using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
                {
                    connection.Open();
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "SELECT PCE.ENTRY_KEY, PCE.ENTRY_VALUE, PCE.ENTRY_TYPE_CODE " +
                        "FROM TST_PROJECT_COLLECTION_ENTRY PCE INNER JOIN TST_PROJECT_COLLECTION PCL ON PCE.PROJECT_COLLECTION_ID = PCL.PROJECT_COLLECTION_ID " +
                        "WHERE PCE.USER_ID = @userId AND PCE.PROJECT_ID = @projectId AND PCL.NAME = @collectionName " +
                        "ORDER BY PCE.ENTRY_KEY", connection))
                    {
                        command.Parameters.AddWithValue("userId", this.userId);
                        command.Parameters.AddWithValue("projectId", this.projectId);
                        command.Parameters.AddWithValue("collectionName", this.collectionName);
                        using (NpgsqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string entryValue = reader.IsDBNull(1) ? "" : reader.GetString(1);
                                this.Add(reader.GetString(0), DeserializeValue(entryValue, (TypeCode)reader.GetInt32(2)));
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw;
            }
        }

        /// <summary>
        /// Stores the entries of the collection in the database: new ones are added, changed ones updated and
        /// the stored ones no longer in the collection deleted
        /// </summary>
        public void Save()
        {
            const string METHOD_NAME = CLASS_NAME + "Save";

            //Nothing is stored for a missing project or user
            if (this.projectId == -1 || this.userId == -1)
            {
                return;
            }

            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
                {
                    connection.Open();
                    using (NpgsqlTransaction transaction = connection.BeginTransaction())
                    {
                        int collectionId = RetrieveCollectionId(connection, transaction);

                        using (NpgsqlCommand command = new NpgsqlCommand(
                            "DELETE FROM TST_PROJECT_COLLECTION_ENTRY WHERE PROJECT_ID = @projectId AND USER_ID = @userId AND PROJECT_COLLECTION_ID = @collectionId",
                            connection, transaction))
                        {
                            command.Parameters.AddWithValue("projectId", this.projectId);
                            command.Parameters.AddWithValue("userId", this.userId);
                            command.Parameters.AddWithValue("collectionId", collectionId);
                            command.ExecuteNonQuery();
                        }

                        foreach (DictionaryEntry entry in this)
                        {
                            //A null value counts as a missing entry
                            if (entry.Value == null)
                            {
                                continue;
                            }
                            TypeCode typeCode;
                            string entryValue = SerializeValue(entry.Value, out typeCode);
                            using (NpgsqlCommand command = new NpgsqlCommand(
                                "INSERT INTO TST_PROJECT_COLLECTION_ENTRY (PROJECT_ID, USER_ID, PROJECT_COLLECTION_ID, ENTRY_KEY, ENTRY_VALUE, ENTRY_TYPE_CODE) " +
                                "VALUES (@projectId, @userId, @collectionId, @entryKey, @entryValue, @typeCode)",
                                connection, transaction))
                            {
                                command.Parameters.AddWithValue("projectId", this.projectId);
                                command.Parameters.AddWithValue("userId", this.userId);
                                command.Parameters.AddWithValue("collectionId", collectionId);
                                command.Parameters.AddWithValue("entryKey", (string)entry.Key);
                                command.Parameters.AddWithValue("entryValue", entryValue);
                                command.Parameters.AddWithValue("typeCode", (int)typeCode);
                                command.ExecuteNonQuery();
                            }
                        }
                        transaction.Commit();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw;
            }
        }

        /// <summary>
        /// Returns the id of the collection's name, adding the name when it is new
        /// </summary>
        private int RetrieveCollectionId(NpgsqlConnection connection, NpgsqlTransaction transaction)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(
                "INSERT INTO TST_PROJECT_COLLECTION (NAME) VALUES (@collectionName) ON CONFLICT (NAME) DO NOTHING; " +
                "SELECT PROJECT_COLLECTION_ID FROM TST_PROJECT_COLLECTION WHERE NAME = @collectionName",
                connection, transaction))
            {
                command.Parameters.AddWithValue("collectionName", this.collectionName);
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Turns a value into the text stored for it
        /// </summary>
        /// <param name="entryValue">The value</param>
        /// <param name="typeCode">The type of the value</param>
        /// <returns>The text</returns>
        internal static string SerializeValue(object entryValue, out TypeCode typeCode)
        {
            typeCode = Type.GetTypeCode(entryValue.GetType());
            if (typeCode == TypeCode.DateTime)
            {
                return ((DateTime)entryValue).ToString(FORMAT_DATE_STORED, CultureInfo.InvariantCulture);
            }
            return Convert.ToString(entryValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Turns a stored text back into its value
        /// </summary>
        /// <param name="entryValue">The text</param>
        /// <param name="typeCode">The type of the value</param>
        /// <returns>The value</returns>
        internal static object DeserializeValue(string entryValue, TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    return Boolean.Parse(entryValue);
                case TypeCode.Int32:
                    return Int32.Parse(entryValue, CultureInfo.InvariantCulture);
                case TypeCode.Int16:
                    return Int16.Parse(entryValue, CultureInfo.InvariantCulture);
                case TypeCode.Int64:
                    return Int64.Parse(entryValue, CultureInfo.InvariantCulture);
                case TypeCode.DateTime:
                    return DateTime.ParseExact(entryValue, FORMAT_DATE_STORED, CultureInfo.InvariantCulture);
                default:
                    return entryValue;
            }
        }
    }
}
