using System;
using System.Globalization;
using System.Net;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.Rest
{
    /// <summary>
    /// Converts the string parameters of the REST operations (URL and query string values) to their types;
    /// a value that cannot be converted is answered with HTTP 400 (Bad Request) naming the parameter
    /// </summary>
    public static class RestUtils
    {
        /// <summary>
        /// Converts a parameter to an integer
        /// </summary>
        /// <param name="value">The value passed</param>
        /// <param name="parameterName">The name of the parameter (for the fault message)</param>
        /// <returns>The integer</returns>
        public static int ConvertToInt32(this string value, string parameterName)
        {
            int result;
            if (value == null || !Int32.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                throw BadParameter(parameterName, value);
            }
            return result;
        }

        /// <summary>
        /// Converts a parameter to an integer, null or empty giving null
        /// </summary>
        /// <param name="value">The value passed</param>
        /// <param name="parameterName">The name of the parameter (for the fault message)</param>
        /// <returns>The integer or null</returns>
        public static int? ConvertToInt32Nullable(this string value, string parameterName)
        {
            if (String.IsNullOrWhiteSpace(value) || value.Trim().Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return ConvertToInt32(value, parameterName);
        }

        /// <summary>
        /// Converts a parameter to a boolean ('true'/'false', also 'Y'/'N' and '1'/'0')
        /// </summary>
        /// <param name="value">The value passed</param>
        /// <param name="parameterName">The name of the parameter (for the fault message)</param>
        /// <returns>The boolean</returns>
        public static bool ConvertToBoolean(this string value, string parameterName)
        {
            if (value != null)
            {
                string trimmed = value.Trim();
                bool result;
                if (Boolean.TryParse(trimmed, out result))
                {
                    return result;
                }
                if (trimmed == "1" || trimmed.Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (trimmed == "0" || trimmed.Equals("N", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            throw BadParameter(parameterName, value);
        }

        /// <summary>
        /// Converts a parameter to a date-time (ISO 8601, e.g. 2020-01-31T13:45:00; read as UTC unless it names its offset)
        /// </summary>
        /// <param name="value">The value passed</param>
        /// <param name="parameterName">The name of the parameter (for the fault message)</param>
        /// <returns>The date-time in UTC</returns>
        public static DateTime ConvertToDateTime(this string value, string parameterName)
        {
            DateTime result;
            if (value == null || !DateTime.TryParse(value.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result))
            {
                throw BadParameter(parameterName, value);
            }
            return result;
        }

        /// <summary>
        /// Converts a parameter to a date-time, null or empty giving null
        /// </summary>
        /// <param name="value">The value passed</param>
        /// <param name="parameterName">The name of the parameter (for the fault message)</param>
        /// <returns>The date-time in UTC or null</returns>
        public static DateTime? ConvertToDateTimeNullable(this string value, string parameterName)
        {
            if (String.IsNullOrWhiteSpace(value) || value.Trim().Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return ConvertToDateTime(value, parameterName);
        }

        /// <summary>
        /// Converts a comma-separated list of ids (e.g. '1,4,5') to a multi-value filter
        /// </summary>
        /// <param name="value">The value passed</param>
        /// <param name="parameterName">The name of the parameter (for the fault message)</param>
        /// <returns>The filter</returns>
        public static MultiValueFilter ConvertToMultiValueFilter(this string value, string parameterName)
        {
            MultiValueFilter filter = new MultiValueFilter();
            if (String.IsNullOrWhiteSpace(value))
            {
                throw BadParameter(parameterName, value);
            }
            foreach (string item in value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                filter.Values.Add(ConvertToInt32(item, parameterName));
            }
            return filter;
        }

        private static WebFaultException<string> BadParameter(string parameterName, string value)
        {
            return new WebFaultException<string>(String.Format("The parameter '{0}' has a value that is not valid: '{1}'", parameterName, value), HttpStatusCode.BadRequest);
        }
    }
}
