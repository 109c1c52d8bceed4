using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The list queries of the testing managers (test cases, test sets, test runs, automation hosts): turns the
    /// filters the pages and services pass (property name -> value) into parameterized conditions on the columns
    /// of a view, and runs queries whose parameters are only known at run time
    /// </summary>
    internal class TestingQuery
    {
        /// <summary>The folder id that stands for "every folder" in the list calls (the callers pass -999)</summary>
        public const int FOLDER_ID_ALL = -999;

        private readonly Type entityType;
        private readonly StringBuilder where = new StringBuilder();

        /// <summary>The parameters of the query, by name</summary>
        public Dictionary<string, object> Parameters { get; private set; }

        /// <summary>Starts a query over rows that map to the given entity type</summary>
        public TestingQuery(Type entityType)
        {
            this.entityType = entityType;
            Parameters = new Dictionary<string, object>();
        }

        /// <summary>The conditions added so far (each begins with AND)</summary>
        public string Where
        {
            get { return where.ToString(); }
        }

        /// <summary>Adds a condition with its own parameter; {0} in the condition is replaced by the parameter</summary>
        public void Add(string condition, object value)
        {
            string name = "q" + Parameters.Count;
            Parameters[name] = value ?? DBNull.Value;
            where.Append(" AND ").Append(string.Format(condition, "@" + name));
        }

        /// <summary>Adds a condition that takes no parameter</summary>
        public void Add(string condition)
        {
            where.Append(" AND ").Append(condition);
        }

        /// <summary>The column of an entity property (ProjectId -> PROJECT_ID), null if the entity has no such property</summary>
        public string ColumnFor(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            PropertyInfo property = entityType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !Entity.IsSimple(property.PropertyType))
            {
                return null;
            }
            StringBuilder column = new StringBuilder();
            foreach (char c in property.Name)
            {
                if (char.IsUpper(c) && column.Length > 0)
                {
                    column.Append('_');
                }
                column.Append(char.ToUpperInvariant(c));
            }
            return column.ToString();
        }

        /// <summary>
        /// Adds the filters of a list page: each key is a property of the entity; an int or bool value must be equal,
        /// a text value is contained (case-insensitive) in a text column, a MultiValueFilter is one of its values
        /// (or empty with IsNone), a DateRange/IntRange bounds the value. Keys that are no property are skipped.
        /// </summary>
        public void AddFilters(Hashtable filters, double utcOffset)
        {
            if (filters == null)
            {
                return;
            }
            foreach (DictionaryEntry filter in filters)
            {
                string column = ColumnFor(filter.Key as string);
                object value = filter.Value;
                if (column == null || value == null)
                {
                    continue;
                }
                PropertyInfo property = entityType.GetProperty((string)filter.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                Type propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (value is MultiValueFilter)
                {
                    MultiValueFilter multiValueFilter = (MultiValueFilter)value;
                    if (multiValueFilter.IsNone)
                    {
                        Add(column + " IS NULL");
                    }
                    else if (multiValueFilter.Values != null && multiValueFilter.Values.Count > 0)
                    {
                        Add(column + " = ANY({0})", multiValueFilter.Values.ToArray());
                    }
                }
                else if (value is DateRange)
                {
                    DateRange dateRange = (DateRange)value;
                    if (dateRange.StartDate.HasValue)
                    {
                        DateTime start = dateRange.ConsiderTimes ? dateRange.StartDate.Value : dateRange.StartDate.Value.Date;
                        Add(column + " >= {0}", start.AddHours(-utcOffset));
                    }
                    if (dateRange.EndDate.HasValue)
                    {
                        DateTime end = dateRange.ConsiderTimes ? dateRange.EndDate.Value : dateRange.EndDate.Value.Date.AddDays(1).AddTicks(-1);
                        Add(column + " <= {0}", end.AddHours(-utcOffset));
                    }
                }
                else if (value is IntRange)
                {
                    IntRange intRange = (IntRange)value;
                    if (intRange.MinValue.HasValue)
                    {
                        Add(column + " >= {0}", intRange.MinValue.Value);
                    }
                    if (intRange.MaxValue.HasValue)
                    {
                        Add(column + " <= {0}", intRange.MaxValue.Value);
                    }
                }
                else if (value is IEnumerable && !(value is string))
                {
                    List<int> values = new List<int>();
                    foreach (object item in (IEnumerable)value)
                    {
                        values.Add(Convert.ToInt32(item));
                    }
                    if (values.Count > 0)
                    {
                        Add(column + " = ANY({0})", values.ToArray());
                    }
                }
                else if (value is string && propertyType == typeof(string))
                {
                    Add(column + " ILIKE {0}", "%" + ((string)value).Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%");
                }
                else if (value is string && propertyType == typeof(int))
                {
                    int number;
                    string text = ((string)value).Trim();
                    if (text.Length > 2 && char.IsLetter(text[0]) && char.IsLetter(text[1]))
                    {
                        text = text.Substring(2);
                    }
                    if (int.TryParse(text, out number))
                    {
                        Add(column + " = {0}", number);
                    }
                }
                else if (value is int || value is bool || value is long || value is Enum)
                {
                    Add(column + " = {0}", value is Enum ? Convert.ToInt32(value) : value);
                }
                else if (value is DateTime)
                {
                    DateTime date = ((DateTime)value).Date;
                    Add(column + " >= {0}", date.AddHours(-utcOffset));
                    Add(column + " < {0}", date.AddDays(1).AddHours(-utcOffset));
                }
            }
        }

        /// <summary>The ORDER BY and paging clause: by the column of the sort property (else the default), from the 1-based start row</summary>
        public string OrderAndPage(string sortProperty, bool sortAscending, string defaultOrder, int startRow, int numberOfRows)
        {
            string column = ColumnFor(sortProperty);
            string order = " ORDER BY " + (column == null ? defaultOrder : column + (sortAscending ? " ASC" : " DESC") + ", " + defaultOrder);
            int offset = Math.Max(startRow, 1) - 1;
            if (offset > 0)
            {
                order += " OFFSET " + offset;
            }
            if (numberOfRows > 0 && numberOfRows < int.MaxValue)
            {
                order += " LIMIT " + numberOfRows;
            }
            return order;
        }

        /// <summary>Runs the query (with this query's parameters) and maps its rows</summary>
        public List<T> Query<T>(string sql) where T : new()
        {
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlCommand command = CreateCommand(connection, sql))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                List<T> items = new List<T>();
                while (reader.Read())
                {
                    items.Add(ManagerBase.Map<T>(reader));
                }
                return items;
            }
        }

        /// <summary>Runs a query (with this query's parameters) that returns one number</summary>
        public int Count(string sql)
        {
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlCommand command = CreateCommand(connection, sql))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        private NpgsqlCommand CreateCommand(NpgsqlConnection connection, string sql)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            foreach (KeyValuePair<string, object> parameter in Parameters)
            {
                command.Parameters.AddWithValue(parameter.Key, parameter.Value);
            }
            return command;
        }

        /// <summary>
        /// Adds the folder condition of a list: FOLDER_ID_ALL (-999) is every folder; no folder is the root, unless
        /// allFoldersWhenNone asks for every folder
        /// </summary>
        public void AddFolder(string folderColumn, int? folderId, bool allFoldersWhenNone)
        {
            if (folderId == FOLDER_ID_ALL || (!folderId.HasValue && allFoldersWhenNone))
            {
                return;
            }
            if (folderId.HasValue)
            {
                Add(folderColumn + " = {0}", folderId.Value);
            }
            else
            {
                Add(folderColumn + " IS NULL");
            }
        }
    
        /// <summary>
        /// Checks that a row has not changed since it was read: its CONCURRENCY_DATE must still be the one the
        /// entity holds (to the millisecond, the database keeping microseconds)
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">The row is gone</exception>
        /// <exception cref="System.Data.OptimisticConcurrencyException">The row was changed meanwhile</exception>
        public static void CheckConcurrency(string table, string keyColumn, int id, DateTime concurrencyDate, string what)
        {
            List<DateTime> dates = ManagerBase.QueryValues<DateTime>("SELECT CONCURRENCY_DATE FROM " + table + " WHERE " + keyColumn + " = @Id", new { Id = id });
            if (dates.Count == 0)
            {
                throw new ArtifactNotExistsException("The " + what + " " + id + " doesn't exist in the system.");
            }
            if (Math.Abs((dates[0] - concurrencyDate).TotalMilliseconds) >= 1)
            {
                throw new System.Data.OptimisticConcurrencyException("The " + what + " " + id + " has been changed by another user since it was retrieved.");
            }
        }

        /// <summary>
        /// Tells the owner of a new artifact by e-mail that it was created (when the e-mail settings give a sender
        /// and the owner has an address and e-mail turned on). A failure is logged and does not undo the creation.
        /// </summary>
        /// <param name="source">The method sending it (for the log)</param>
        /// <param name="ownerId">The owner (nothing is sent without one)</param>
        /// <param name="subject">The subject</param>
        /// <param name="body">The body (plain text)</param>
        public static void SendCreationMail(string source, int? ownerId, string subject, string body)
        {
            try
            {
                string fromAddress = ConfigurationSettings.Default.EmailSettings_FromAddress;
                if (!ownerId.HasValue || string.IsNullOrWhiteSpace(fromAddress))
                {
                    return;
                }
                foreach (string address in ManagerBase.QueryValues<string>(
                    "SELECT USR.EMAIL_ADDRESS FROM TST_USER USR LEFT JOIN TST_USER_PROFILE PRF ON PRF.USER_ID = USR.USER_ID "
                    + "WHERE USR.USER_ID = @UserId AND COALESCE(USR.EMAIL_ADDRESS, '') <> '' AND COALESCE(PRF.IS_EMAIL_ENABLED, TRUE)",
                    new { UserId = ownerId.Value }))
                {
                    MailClient.SendMessage(fromAddress, address, subject, body, false);
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(source, exception);
            }
        }
    }
}
