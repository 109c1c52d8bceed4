using System;
using System.Collections;

using Branonor.ElsaLix.Common;
using Npgsql;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// A named collection of settings that a user keeps (e.g. the guided tours seen), stored in the database
    /// (TST_USER_COLLECTION_ENTRY) by <see cref="Save"/> and read back by <see cref="Restore"/>, the way
    /// <see cref="ProjectSettingsCollection"/> keeps the settings of a user in a project
    /// </summary>
    /// <remarks>
    /// The pages (e.g. the popups' culture) read the user's settings through this class: the business layer's
    /// collection of the same name is bound to the old data access layer (SQL Server), which is not built here
    /// </remarks>
    public class UserSettingsCollection : Hashtable
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserSettingsCollection::";

        protected int userId;
        protected string collectionName;

        /// <summary>
        /// Creates the (empty) collection of settings of a user
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <param name="collectionName">The name of the collection</param>
        public UserSettingsCollection(int userId, string collectionName)
        {
            this.userId = userId;
            this.collectionName = collectionName;
        }

        /// <summary>The id of the user</summary>
        public int UserId
        {
            get
            {
                return this.userId;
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
                        "SELECT UCE.ENTRY_KEY, UCE.ENTRY_VALUE, UCE.ENTRY_TYPE_CODE " +
                        "FROM TST_USER_COLLECTION_ENTRY UCE INNER JOIN TST_USER_COLLECTION UCL ON UCE.USER_COLLECTION_ID = UCL.USER_COLLECTION_ID " +
                        "WHERE UCE.USER_ID = @userId AND UCL.NAME = @collectionName " +
                        "ORDER BY UCE.ENTRY_KEY", connection))
                    {
                        command.Parameters.AddWithValue("userId", this.userId);
                        command.Parameters.AddWithValue("collectionName", this.collectionName);
                        using (NpgsqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string entryValue = reader.IsDBNull(1) ? "" : reader.GetString(1);
                                this.Add(reader.GetString(0), ProjectSettingsCollection.DeserializeValue(entryValue, (TypeCode)reader.GetInt32(2)));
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
        /// Stores the entries of the collection in the database, in place of the stored ones
        /// </summary>
        public void Save()
        {
            const string METHOD_NAME = CLASS_NAME + "Save";
            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
                {
                    connection.Open();
                    using (NpgsqlTransaction transaction = connection.BeginTransaction())
                    {
                        int collectionId;
                        using (NpgsqlCommand command = new NpgsqlCommand(
                            "INSERT INTO TST_USER_COLLECTION (NAME) VALUES (@collectionName) ON CONFLICT (NAME) DO NOTHING; " +
                            "SELECT USER_COLLECTION_ID FROM TST_USER_COLLECTION WHERE NAME = @collectionName",
                            connection, transaction))
                        {
                            command.Parameters.AddWithValue("collectionName", this.collectionName);
                            collectionId = Convert.ToInt32(command.ExecuteScalar());
                        }

                        using (NpgsqlCommand command = new NpgsqlCommand(
                            "DELETE FROM TST_USER_COLLECTION_ENTRY WHERE USER_ID = @userId AND USER_COLLECTION_ID = @collectionId",
                            connection, transaction))
                        {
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
                            string entryValue = ProjectSettingsCollection.SerializeValue(entry.Value, out typeCode);
                            using (NpgsqlCommand command = new NpgsqlCommand(
                                "INSERT INTO TST_USER_COLLECTION_ENTRY (USER_ID, USER_COLLECTION_ID, ENTRY_KEY, ENTRY_VALUE, ENTRY_TYPE_CODE) " +
                                "VALUES (@userId, @collectionId, @entryKey, @entryValue, @typeCode)",
                                connection, transaction))
                            {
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
    }
}
