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
    /// Builds the filtered, sorted and paged queries of the list methods of the incident, document and association
    /// managers: a filter or sort is given by property name (IncidentStatusId) and becomes the column of the same
    /// name (INCIDENT_STATUS_ID) when the entity of the list has that property; values are always parameters
    /// </summary>
    internal class ListQuery
    {
        private readonly StringBuilder where = new StringBuilder();
        private readonly List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
        private readonly Type entityType;

        /// <summary>
        /// Starts a query of the rows of an entity type
        /// </summary>
        /// <param name="entityType">The entity the rows map to (the filters and sorts are checked against its properties)</param>
        public ListQuery(Type entityType)
        {
            this.entityType = entityType;
        }

        /// <summary>The column of a property (ProjectId -> PROJECT_ID)</summary>
        public static string ColumnOf(string propertyName)
        {
            return Regex.Replace(propertyName, "(?<=[a-z0-9])(?=[A-Z])", "_").ToUpperInvariant();
        }

        /// <summary>Adds a condition with its own parameters (named @name in the condition)</summary>
        public ListQuery And(string condition, params KeyValuePair<string, object>[] values)
        {
            where.Append(" AND (").Append(condition).Append(")");
            foreach (KeyValuePair<string, object> value in values)
            {
                parameters.Add(new NpgsqlParameter(value.Key, value.Value ?? DBNull.Value));
            }
            return this;
        }

        /// <summary>A parameter for <see cref="And"/></summary>
        public static KeyValuePair<string, object> P(string name, object value)
        {
            if (value is Enum)
            {
                value = Convert.ToInt32(value);
            }
            return new KeyValuePair<string, object>(name, value);
        }

        /// <summary>
        /// Adds the filters the callers pass (property name -> value); a filter on a property the entity lacks is
        /// ignored. Numbers match exactly, text matches as a part (case-insensitive), MultiValueFilter matches any of
        /// its values (or no value when IsNone), DateRange matches the days of its range (shifted by the UTC offset)
        /// </summary>
        public ListQuery Filters(Hashtable filters, double utcOffset)
        {
            if (filters == null)
            {
                return this;
            }
            foreach (DictionaryEntry filter in filters)
            {
                string propertyName = filter.Key as string;
                if (String.IsNullOrEmpty(propertyName) || filter.Value == null)
                {
                    continue;
                }
                PropertyInfo property = entityType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !Entity.IsSimple(property.PropertyType))
                {
                    continue;
                }
                string column = ColumnOf(property.Name);
                string name = "f" + parameters.Count;
                Type propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value = filter.Value;

                if (value is MultiValueFilter)
                {
                    MultiValueFilter multiValueFilter = (MultiValueFilter)value;
                    if (multiValueFilter.IsNone)
                    {
                        And(column + " IS NULL");
                    }
                    else
                    {
                        And(column + " = ANY(@" + name + ")", P(name, multiValueFilter.Values.ToArray()));
                    }
                }
                else if (value is DateRange)
                {
                    DateRange range = (DateRange)value;
                    if (range.StartDate.HasValue)
                    {
                        DateTime start = range.ConsiderTimes ? range.StartDate.Value : range.StartDate.Value.Date;
                        And(column + " >= @" + name + "s", P(name + "s", start.AddHours(-utcOffset)));
                    }
                    if (range.EndDate.HasValue)
                    {
                        DateTime end = range.ConsiderTimes ? range.EndDate.Value : range.EndDate.Value.Date.AddDays(1).AddTicks(-1);
                        And(column + " <= @" + name + "e", P(name + "e", end.AddHours(-utcOffset)));
                    }
                }
                else if (propertyType == typeof(string))
                {
                    And(column + " ILIKE '%' || @" + name + " || '%'", P(name, value.ToString()));
                }
                else if (propertyType == typeof(bool))
                {
                    bool flag = (value is bool) ? (bool)value : (value.ToString() == "Y" || value.ToString().Equals("true", StringComparison.OrdinalIgnoreCase));
                    And(column + " = @" + name, P(name, flag));
                }
                else if (propertyType == typeof(DateTime))
                {
                    DateTime date = Convert.ToDateTime(value).Date.AddHours(-utcOffset);
                    And(column + " >= @" + name + " AND " + column + " < @" + name + "n", P(name, date), P(name + "n", date.AddDays(1)));
                }
                else if (propertyType == typeof(int) || propertyType == typeof(long) || propertyType.IsEnum)
                {
                    int number;
                    if (value is int || value is long || value is Enum)
                    {
                        And(column + " = @" + name, P(name, Convert.ToInt32(value)));
                    }
                    else if (Int32.TryParse(value.ToString(), out number))
                    {
                        And(column + " = @" + name, P(name, number));
                    }
                }
            }
            return this;
        }

        /// <summary>The ORDER BY of a sort property (the default when the entity has no such property)</summary>
        public string OrderBy(string sortProperty, bool sortAscending, string defaultColumn)
        {
            string column = defaultColumn;
            if (!String.IsNullOrEmpty(sortProperty))
            {
                PropertyInfo property = entityType.GetProperty(sortProperty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null && Entity.IsSimple(property.PropertyType))
                {
                    column = ColumnOf(property.Name);
                }
            }
            return " ORDER BY " + column + (sortAscending ? " ASC" : " DESC") + ", " + defaultColumn;
        }

        /// <summary>
        /// Returns a page of the rows of a table or view (startRow counts from 1)
        /// </summary>
        public List<T> Page<T>(string from, string sortProperty, bool sortAscending, string defaultColumn, int startRow, int numberOfRows) where T : new()
        {
            string sql = "SELECT * FROM " + from + " WHERE TRUE" + where + OrderBy(sortProperty, sortAscending, defaultColumn)
                + " OFFSET @startRow" + (numberOfRows < Int32.MaxValue ? " LIMIT @numberOfRows" : "");
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlCommand command = Command(connection, sql))
            {
                command.Parameters.AddWithValue("startRow", Math.Max(0, startRow - 1));
                command.Parameters.AddWithValue("numberOfRows", Math.Max(0, numberOfRows));
                return Read<T>(command);
            }
        }

        /// <summary>Returns all the rows of a table or view, sorted</summary>
        public List<T> All<T>(string from, string orderBy) where T : new()
        {
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlCommand command = Command(connection, "SELECT * FROM " + from + " WHERE TRUE" + where + " ORDER BY " + orderBy))
            {
                return Read<T>(command);
            }
        }

        /// <summary>Counts the rows of a table or view</summary>
        public int Count(string from)
        {
            using (NpgsqlConnection connection = ManagerBase.OpenConnection())
            using (NpgsqlCommand command = Command(connection, "SELECT COUNT(*) FROM " + from + " WHERE TRUE" + where))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        private NpgsqlCommand Command(NpgsqlConnection connection, string sql)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            foreach (NpgsqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter.Clone());
            }
            return command;
        }

        private static List<T> Read<T>(NpgsqlCommand command) where T : new()
        {
            List<T> items = new List<T>();
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    items.Add(ManagerBase.Map<T>(reader));
                }
            }
            return items;
        }
    }
}
