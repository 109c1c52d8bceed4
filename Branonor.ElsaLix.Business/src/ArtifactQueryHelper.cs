/*
 * Turns the filter tables and sort names of list screens into PostgreSQL fragments and runs the
 * commands built with them through Npgsql. FilterClause resolves each filter key to a public
 * property of the listed type and converts the property name with ColumnOf. It appends one AND
 * condition per filter and adds the values as parameters on the caller's command. SortColumn
 * resolves sort names the same way. Query and Count then bind that same command to a new
 * connection and run it. CheckConcurrency compares a stored CONCURRENCY_DATE with the one an
 * entity was read with.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The filters, sorting and paging of the artifact lists (requirements, releases, builds, tasks): a filter is
    /// keyed by the property name of the listed entity (ReleaseId, Name, CreationDate, ...), which is its column in
    /// UPPER_SNAKE; its value is a plain value, a MultiValueFilter, a DateRange, an IntRange or an EffortRange.
    /// Values always become parameters.
    /// </summary>
    internal static class ArtifactQueryHelper
    {
        /// <summary>The column of a property (ReleaseId: RELEASE_ID)</summary>
        public static string ColumnOf(string propertyName)
        {
            // An underscore goes before each capital that follows a lowercase letter or digit:
            // ConcurrencyDate gives CONCURRENCY_DATE, while a run of capitals such as URLName gets
            // none and gives URLNAME.
            return Regex.Replace(propertyName, "(?<=[a-z0-9])([A-Z])", "_$1").ToUpperInvariant();
        }

        /// <summary>
        /// Adds the conditions of the filters to a WHERE clause (each one as " AND ..."), for the properties that
        /// the listed entity has; the values go to the parameters
        /// </summary>
        public static string FilterClause(Hashtable filters, Type entityType, string alias, NpgsqlCommand command, double utcOffset)
        {
            StringBuilder clause = new StringBuilder();
            // A null table yields an empty string, so callers can append the result
            // unconditionally.
            if (filters == null)
            {
                return "";
            }
            // The counter gives each accepted filter its own parameter name (f0, f1, ...);
            // two-sided filters add s and e suffixes, as in f2s and f2e.
            int index = 0;
            foreach (DictionaryEntry filter in filters)
            {
                string propertyName = filter.Key as string;
                // Entries with a null or empty key, or a null value, add no condition.
                if (String.IsNullOrEmpty(propertyName) || filter.Value == null)
                {
                    continue;
                }
                // The case-insensitive lookup lets "releaseid" match ReleaseId, and the column
                // comes from the property's real name. Keys that are not a simple property of the
                // entity are dropped, so only the entity's property names reach the SQL text.
                PropertyInfo property = entityType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !Entity.IsSimple(property.PropertyType))
                {
                    continue;
                }
                string column = (String.IsNullOrEmpty(alias) ? "" : alias + ".") + ColumnOf(property.Name);
                // The index only advances for filters that passed the checks above.
                string parameter = "f" + (index++);
                // Nullable property types are unwrapped so that an int? filter is treated like an
                // int one.
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value = filter.Value;

                if (value is MultiValueFilter)
                {
                    MultiValueFilter multiValue = (MultiValueFilter)value;
                    // IsNone asks for rows with no value and ignores any listed values; with no
                    // values and not IsNone, no condition is added.
                    if (multiValue.IsNone)
                    {
                        clause.Append(" AND " + column + " IS NULL");
                    }
                    else if (multiValue.Values.Count > 0)
                    {
                        clause.Append(" AND " + column + " = ANY(@" + parameter + ")");
                        // Duplicates are removed and the values are sent as one array parameter
                        // matched with = ANY.
                        command.Parameters.AddWithValue(parameter, multiValue.Values.Distinct().ToArray());
                    }
                }
                else if (value is DateRange)
                {
                    DateRange range = (DateRange)value;
                    if (range.StartDate.HasValue)
                    {
                        // Without ConsiderTimes the start is cut to midnight. Both bounds are
                        // shifted by -utcOffset from the user's time to UTC, so a start at 00:00
                        // with utcOffset 2 becomes 22:00 of the previous day.
                        DateTime start = range.ConsiderTimes ? range.StartDate.Value : range.StartDate.Value.Date;
                        clause.Append(" AND " + column + " >= @" + parameter + "s");
                        command.Parameters.AddWithValue(parameter + "s", start.AddHours(-utcOffset));
                    }
                    if (range.EndDate.HasValue)
                    {
                        // Without ConsiderTimes the end becomes the last tick before the next
                        // midnight, so <= covers the whole end day.
                        DateTime end = range.ConsiderTimes ? range.EndDate.Value : range.EndDate.Value.Date.AddDays(1).AddTicks(-1);
                        clause.Append(" AND " + column + " <= @" + parameter + "e");
                        command.Parameters.AddWithValue(parameter + "e", end.AddHours(-utcOffset));
                    }
                }
                else if (value is IntRange)
                {
                    // Either bound may be missing; a range with neither adds no condition.
                    IntRange range = (IntRange)value;
                    if (range.MinValue.HasValue)
                    {
                        clause.Append(" AND " + column + " >= @" + parameter + "s");
                        command.Parameters.AddWithValue(parameter + "s", range.MinValue.Value);
                    }
                    if (range.MaxValue.HasValue)
                    {
                        clause.Append(" AND " + column + " <= @" + parameter + "e");
                        command.Parameters.AddWithValue(parameter + "e", range.MaxValue.Value);
                    }
                }
                else if (value is EffortRange)
                {
                    // Effort bounds work like IntRange, with the values passed unchanged.
                    EffortRange range = (EffortRange)value;
                    if (range.MinValue.HasValue)
                    {
                        clause.Append(" AND " + column + " >= @" + parameter + "s");
                        command.Parameters.AddWithValue(parameter + "s", range.MinValue.Value);
                    }
                    if (range.MaxValue.HasValue)
                    {
                        clause.Append(" AND " + column + " <= @" + parameter + "e");
                        command.Parameters.AddWithValue(parameter + "e", range.MaxValue.Value);
                    }
                }
                else if (type == typeof(string))
                {
                    // ILIKE gives a case-insensitive substring match. The backslash is escaped
                    // first so that the escapes added for % and _ are not doubled: a_b is sent as
                    // %a\_b%.
                    clause.Append(" AND " + column + " ILIKE @" + parameter);
                    command.Parameters.AddWithValue(parameter, "%" + value.ToString().Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%");
                }
                else if (type == typeof(DateTime))
                {
                    // A single date matches the whole user-local day, from its midnight up to, but
                    // not including, the next one, both shifted to UTC.
                    DateTime date = Convert.ToDateTime(value);
                    clause.Append(" AND " + column + " >= @" + parameter + "s AND " + column + " < @" + parameter + "e");
                    command.Parameters.AddWithValue(parameter + "s", date.Date.AddHours(-utcOffset));
                    command.Parameters.AddWithValue(parameter + "e", date.Date.AddDays(1).AddHours(-utcOffset));
                }
                else if (type == typeof(bool))
                {
                    // A string counts as true only when it is "Y" or "true" in any case; every
                    // other string is false, and non-strings go through Convert.ToBoolean.
                    bool flag = (value is string) ? ((string)value == "Y" || String.Equals((string)value, "true", StringComparison.OrdinalIgnoreCase)) : Convert.ToBoolean(value);
                    clause.Append(" AND " + column + " = @" + parameter);
                    command.Parameters.AddWithValue(parameter, flag);
                }
                else if (type == typeof(int) || type.IsEnum)
                {
                    // Enum properties are compared as their Int32 value, so a filter may hold an
                    // enum, a number or a numeric string.
                    clause.Append(" AND " + column + " = @" + parameter);
                    command.Parameters.AddWithValue(parameter, Convert.ToInt32(value));
                }
                else
                {
                    clause.Append(" AND " + column + " = @" + parameter);
                    // Other simple types are converted to the property type; a value that cannot
                    // be converted throws here.
                    command.Parameters.AddWithValue(parameter, Convert.ChangeType(value, type));
                }
            }
            return clause.ToString();
        }

        /// <summary>The ORDER BY column of a sort property of the listed entity (null if it has none)</summary>
        public static string SortColumn(string sortProperty, Type entityType)
        {
            // Null tells the caller to use its own default ordering.
            if (String.IsNullOrEmpty(sortProperty))
            {
                return null;
            }
            PropertyInfo property = entityType.GetProperty(sortProperty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !Entity.IsSimple(property.PropertyType))
            {
                return null;
            }
            return ColumnOf(property.Name);
        }

        /// <summary>
        /// Checks that a row has not changed since the entity was read (its CONCURRENCY_DATE is the entity's);
        /// else throws System.Data.OptimisticConcurrencyException, as the callers catch it
        /// </summary>
        /// <exception cref="ArtifactNotExistsException">The row is gone</exception>
        public static void CheckConcurrency(string table, string keyColumn, int id, DateTime concurrencyDate)
        {
            // Getting no value back is treated as the row being gone.
            DateTime? stored = ManagerBase.Scalar<DateTime?>("SELECT CONCURRENCY_DATE FROM " + table + " WHERE " + keyColumn + " = @Id", new { Id = id });
            if (!stored.HasValue)
            {
                throw new ArtifactNotExistsException("Item " + id + " does not exist in " + table);
            }
            //To the millisecond: the database keeps microseconds, the services' JSON dates milliseconds
            if (Math.Abs((stored.Value - concurrencyDate).TotalMilliseconds) >= 1)
            {
                throw new System.Data.OptimisticConcurrencyException("Item " + id + " of " + table + " was changed by someone else since it was read");
            }
        }

        /// <summary>Runs a query made with its parameters, mapping the rows</summary>
        public static List<T> Query<T>(NpgsqlCommand command) where T : new()
        {
            // The command arrives without a connection; it is bound here to a new one that the
            // using block closes after the rows are read.
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            {
                command.Connection = connection;
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    List<T> items = new List<T>();
                    while (reader.Read())
                    {
                        // Each row is mapped into a new T by ManagerBase.Map.
                        items.Add(ManagerBase.Map<T>(reader));
                    }
                    return items;
                }
            }
        }

        /// <summary>Runs a query made with its parameters, returning its first value</summary>
        public static long Count(NpgsqlCommand command)
        {
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            {
                command.Connection = connection;
                // Only the first column of the first row is used, converted to long whatever
                // numeric type the query returns.
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }
    }
}
