using System;
using System.Collections.Generic;
using System.Globalization;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// Reads and writes the values that the database keeps serialized as text (custom property values and
    /// options, lists of ids). Numbers and dates are written in the invariant culture, booleans as Y/N and
    /// lists of ids comma-separated (e.g. "1,2,3").
    /// </summary>
    public static class DatabaseExtensions
    {
        /// <summary>The format of a serialized date (ISO 8601, invariant)</summary>
        private const string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss.fff";

        /// <summary>
        /// Serializes a value for the database
        /// </summary>
        /// <param name="value">The value (string, number, bool, date or list of ints)</param>
        /// <returns>The text, null for null</returns>
        public static string ToDatabaseSerialization(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is string)
            {
                return (string)value;
            }
            if (value is bool)
            {
                return ((bool)value) ? "Y" : "N";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
            }
            if (value is IEnumerable<int>)
            {
                return String.Join(",", (IEnumerable<int>)value);
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        /// <summary>
        /// Reads a serialized boolean (Y/N, also True/False and 1/0)
        /// </summary>
        /// <param name="value">The text</param>
        /// <returns>The value, null if empty or not a boolean</returns>
        public static bool? FromDatabaseSerialization_Boolean(this string value)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            switch (value.Trim().ToUpperInvariant())
            {
                case "Y":
                case "TRUE":
                case "1":
                    return true;
                case "N":
                case "FALSE":
                case "0":
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads a serialized integer
        /// </summary>
        /// <param name="value">The text</param>
        /// <returns>The value, null if empty or not an integer</returns>
        public static int? FromDatabaseSerialization_Int32(this string value)
        {
            int result;
            if (!String.IsNullOrWhiteSpace(value) && Int32.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Reads a serialized decimal
        /// </summary>
        /// <param name="value">The text</param>
        /// <returns>The value, null if empty or not a number</returns>
        public static decimal? FromDatabaseSerialization_Decimal(this string value)
        {
            decimal result;
            if (!String.IsNullOrWhiteSpace(value) && Decimal.TryParse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Reads a serialized, comma-separated list of integers (e.g. the component ids of an incident)
        /// </summary>
        /// <param name="value">The text</param>
        /// <returns>The list (empty if the text is empty); entries that are not integers are skipped</returns>
        public static List<int> FromDatabaseSerialization_List_Int32(this string value)
        {
            List<int> values = new List<int>();
            if (!String.IsNullOrWhiteSpace(value))
            {
                foreach (string item in value.Split(','))
                {
                    int number;
                    if (Int32.TryParse(item.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    {
                        values.Add(number);
                    }
                }
            }
            return values;
        }
    }
}
