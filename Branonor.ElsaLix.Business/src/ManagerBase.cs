using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The base of the business managers: runs parameterized SQL against the PostgreSQL database and maps rows to
    /// entities by name (column PROJECT_ID to property ProjectId)
    /// </summary>
    public abstract class ManagerBase
    {
        private static readonly ConcurrentDictionary<string, HashSet<string>> tableColumns = new ConcurrentDictionary<string, HashSet<string>>();

        /// <summary>Opens a connection to the database</summary>
        public static NpgsqlConnection OpenConnection()
        {
            NpgsqlConnection connection = new NpgsqlConnection(Common.Configuration.GetConnectionStringSetting());
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Makes a command; the public properties of <paramref name="parameters"/> (an anonymous object) become
        /// the parameters of the same name (@ProjectId, ...)
        /// </summary>
        private static NpgsqlCommand CreateCommand(NpgsqlConnection connection, string sql, object parameters)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            if (parameters != null)
            {
                foreach (PropertyInfo property in parameters.GetType().GetProperties())
                {
                    command.Parameters.AddWithValue(property.Name, ToDatabase(property.GetValue(parameters, null)));
                }
            }
            return command;
        }

        /// <summary>Returns the rows of a query as entities</summary>
        public static List<T> Query<T>(string sql, object parameters = null) where T : new()
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = CreateCommand(connection, sql, parameters))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                List<T> items = new List<T>();
                while (reader.Read())
                {
                    items.Add(Map<T>(reader));
                }
                return items;
            }
        }

        /// <summary>Returns the first row of a query as an entity, null if none</summary>
        public static T QueryFirst<T>(string sql, object parameters = null) where T : class, new()
        {
            return Query<T>(sql, parameters).FirstOrDefault();
        }

        /// <summary>Returns the first column of a query's rows</summary>
        public static List<TValue> QueryValues<TValue>(string sql, object parameters = null)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = CreateCommand(connection, sql, parameters))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                List<TValue> values = new List<TValue>();
                while (reader.Read())
                {
                    values.Add((TValue)FromDatabase(reader.GetValue(0), typeof(TValue)));
                }
                return values;
            }
        }

        /// <summary>Returns the first column of the first row (default when there is none)</summary>
        public static TValue Scalar<TValue>(string sql, object parameters = null)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = CreateCommand(connection, sql, parameters))
            {
                return (TValue)FromDatabase(command.ExecuteScalar(), typeof(TValue));
            }
        }

        /// <summary>Runs a statement, returning the number of rows it touched</summary>
        public static int Execute(string sql, object parameters = null)
        {
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts an entity into a table: every property that has a column, except the key, which the database
        /// makes and which is set on the entity. The entity's changes are then accepted.
        /// </summary>
        public static int Insert(Entity entity, string table, string keyColumn)
        {
            List<KeyValuePair<string, PropertyInfo>> columns = ColumnProperties(entity.GetType(), table).Where(c => c.Key != keyColumn).ToList();
            string sql = "INSERT INTO " + table + " (" + string.Join(", ", columns.Select(c => c.Key)) + ") VALUES ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ") RETURNING " + keyColumn;
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    command.Parameters.AddWithValue("p" + i, ToDatabase(columns[i].Value.GetValue(entity, null)));
                }
                int id = Convert.ToInt32(command.ExecuteScalar());
                PropertyInfo key = PropertyForColumn(entity.GetType(), keyColumn);
                if (key != null)
                {
                    key.SetValue(entity, FromDatabase(id, key.PropertyType), null);
                }
                entity.AcceptChanges();
                return id;
            }
        }

        /// <summary>
        /// Updates the row of an entity: every property that has a column, found by the key column. Returns the
        /// number of rows updated (0: the row is gone). The entity's changes are then accepted.
        /// </summary>
        public static int Update(Entity entity, string table, string keyColumn)
        {
            List<KeyValuePair<string, PropertyInfo>> columns = ColumnProperties(entity.GetType(), table).Where(c => c.Key != keyColumn).ToList();
            PropertyInfo key = PropertyForColumn(entity.GetType(), keyColumn);
            string sql = "UPDATE " + table + " SET " + string.Join(", ", columns.Select((c, i) => c.Key + " = @p" + i))
                + " WHERE " + keyColumn + " = @key";
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    command.Parameters.AddWithValue("p" + i, ToDatabase(columns[i].Value.GetValue(entity, null)));
                }
                command.Parameters.AddWithValue("key", ToDatabase(key.GetValue(entity, null)));
                int count = command.ExecuteNonQuery();
                entity.AcceptChanges();
                return count;
            }
        }

        /// <summary>Maps the current row of a reader to a new entity, column by column</summary>
        public static T Map<T>(IDataRecord record) where T : new()
        {
            T item = new T();
            for (int i = 0; i < record.FieldCount; i++)
            {
                PropertyInfo property = PropertyForColumn(typeof(T), record.GetName(i));
                if (property != null && property.CanWrite)
                {
                    property.SetValue(item, FromDatabase(record.GetValue(i), property.PropertyType), null);
                }
            }
            Entity entity = item as Entity;
            if (entity != null)
            {
                entity.AcceptChanges();
            }
            return item;
        }

        /// <summary>The property of a type that a column (PROJECT_ID) maps to (ProjectId; CUSTOM_01: Custom_01)</summary>
        public static PropertyInfo PropertyForColumn(Type type, string column)
        {
            string name = column.Replace("_", "");
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                ?? type.GetProperty(column, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        /// <summary>The columns of a table that the entity has properties for</summary>
        private static IEnumerable<KeyValuePair<string, PropertyInfo>> ColumnProperties(Type type, string table)
        {
            HashSet<string> columns = tableColumns.GetOrAdd(table.ToUpperInvariant(), t => new HashSet<string>(QueryValues<string>(
                "SELECT UPPER(column_name) FROM information_schema.columns WHERE UPPER(table_name) = @Table", new { Table = t })));
            foreach (string column in columns)
            {
                PropertyInfo property = PropertyForColumn(type, column);
                if (property != null && property.CanRead && Entity.IsSimple(property.PropertyType))
                {
                    yield return new KeyValuePair<string, PropertyInfo>(column, property);
                }
            }
        }

        /// <summary>A value as the database takes it</summary>
        private static object ToDatabase(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is Enum)
            {
                return Convert.ToInt32(value);
            }
            return value;
        }

        /// <summary>A database value as a property of the given type takes it</summary>
        private static object FromDatabase(object value, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (value == null || value is DBNull)
            {
                return (underlying != null || !type.IsValueType) ? null : Activator.CreateInstance(type);
            }
            Type target = underlying ?? type;
            if (target.IsEnum)
            {
                return Enum.ToObject(target, Convert.ToInt32(value));
            }
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            return Convert.ChangeType(value, target);
        }
    }
}
