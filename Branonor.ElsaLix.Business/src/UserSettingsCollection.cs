using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Globalization;

namespace Branonor.ElsaLix.Business
{
	/// <summary>
	/// Hashtable keyed by setting name and scoped to one user and one collection name. Keys must be
	/// strings, because Save casts every key to string.
	/// </summary>
	public class UserSettingsCollection : System.Collections.Hashtable
	{
        #region Instance Variables
        
		protected int userId;
        protected string collectionName;

        #endregion

        #region Constructors
        public UserSettingsCollection(int userId, string collectionName)
        {
            this.userId = userId;
            this.collectionName = collectionName;
        }
        #endregion
        #region Instance Methods

        public int UserId
        {
            get            
            {
                return userId;
            }
        }

        /// <summary>
        /// Saves the current collecction of user-settings to the database
        /// </summary>
        public void Save()
        {
            UserManager adapter = new UserManager();
            //First retrieve all the current items from the database
            DataSet currentSettings = adapter.RetrieveSettings(this.userId, this.collectionName);

            //Serialize every item
            // Insert / Update every item in the database
            string entryKey;
            object entryValue;
            TypeCode entryTypeCode;
            string entryValueString;

            foreach (DictionaryEntry entry in this)
            {
                entryKey = (string)entry.Key;
                entryValue = entry.Value;
                if (entryValue == null)
                {
                    continue;
                }

                //Serialize
                entryValueString = SerializeValue(entryValue, out entryTypeCode);

                //Insert/Update into database
                bool existsInDb = false;
                // Updates are skipped when the stored string is unchanged, even if the type code
                // differs. A change from the string "5" to the int 5 therefore keeps the old type
                // code.
                for (int i = 0; i < currentSettings.Tables["UserCollection"].Rows.Count; i++)
                {
                    if ((string)currentSettings.Tables["UserCollection"].Rows[i]["EntryKey"] == entryKey)
                    {
                        existsInDb = true;
                        //Update
                        if (entryValueString != (string)currentSettings.Tables["UserCollection"].Rows[i]["EntryValue"])
                        {
                            adapter.UpdateSetting(this.userId, this.collectionName, entryKey, entryValueString, entryTypeCode);
                        }

                    }
                }
                if (!existsInDb)
                {
                    //Insert new
                    adapter.InsertSetting(this.userId, this.collectionName, entryKey, entryValueString, entryTypeCode);
                }
            }

            // Delete any settings that aren't part of this collection
            {
                int i;
                string entryKeyValue;
                for (i = 0; i < currentSettings.Tables["UserCollection"].Rows.Count; i++)
                {
                    entryKeyValue = (string)currentSettings.Tables["UserCollection"].Rows[i]["EntryKey"];
                    // The Hashtable indexer returns null for a missing key, so rows whose keys are
                    // no longer in the collection are deleted. An entry whose value is null would
                    // also count as missing here.
                    if (this[entryKeyValue] == null)
                    {
                        //Delete from database
                        adapter.DeleteSetting(this.userId, this.collectionName, entryKeyValue);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the entry value to a string, but it also saves enough type information
        /// so that the original type can be reconstructed when the collection is restored.
        /// </summary>
        protected string SerializeValue(object entryValue, out TypeCode typeCode)
        {
            // entryValue must not be null, since GetType on null throws. A Hashtable can hold null
            // values, so Save skips null entries before calling this method.
            typeCode = Type.GetTypeCode(entryValue.GetType());   
            if (typeCode == TypeCode.DateTime)
            {
                // Seconds are the finest unit kept. Milliseconds and DateTimeKind are dropped, so
                // 2024-03-05 14:07:09.250 is stored as "20240305T140709".
                return ((DateTime) entryValue).ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }
            else
            {
                return entryValue.ToString();
            }
            
        }

        /// <summary>
        /// Converts the string-converted entry value
        /// back to an object
        /// </summary>
        protected object DeSerializeValue(string entryValue, TypeCode typeCode)
        {
            if (typeCode == TypeCode.Boolean)
            {
                return Boolean.Parse(entryValue);
            }
            else if (typeCode == TypeCode.Int32)
            {
                return Int32.Parse(entryValue);
            }
            else if (typeCode == TypeCode.Int16)
            {
                return Int16.Parse(entryValue);
            }
            else if (typeCode == TypeCode.Int64)
            {
                return Int64.Parse(entryValue);
            }
            else if (typeCode == TypeCode.DateTime)
            {
                // Uses the same pattern as SerializeValue with the invariant culture, so a stored
                // date reads back the same under any current culture.
                return DateTime.ParseExact(entryValue, "yyyyMMddTHHmmss", CultureInfo.InvariantCulture );
            }
            else
            {
                // Any other type code, such as Double or Decimal, comes back as a string rather
                // than its original type.
                return entryValue;
            }
        }

        /// <summary>
        /// Restores the collection by retrieving all the values from the database
        /// </summary>
        public void Restore()
        {
            UserManager adapter = new UserManager();

            //First retrieve all the current items from the database
            DataSet currentSettings = adapter.RetrieveSettings(this.userId, this.collectionName);

            // The collection is cleared first so that entries not present in the database do not
            // survive the restore.
            this.Clear();
            for (int i = 0; i < currentSettings.Tables["UserCollection"].Rows.Count; i++)
            {
                string entryKey = (string)currentSettings.Tables["UserCollection"].Rows[i]["EntryKey"];
                string entryValue = (string)currentSettings.Tables["UserCollection"].Rows[i]["EntryValue"];
                TypeCode entryTypeCode = (TypeCode)currentSettings.Tables["UserCollection"].Rows[i]["EntryTypeCode"];
                // Add throws if the database returns two rows with the same key.
                this.Add(entryKey, DeSerializeValue(entryValue, entryTypeCode));
            }
        }
        #endregion
    }
}
