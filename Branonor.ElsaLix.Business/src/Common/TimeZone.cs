using System;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The time zone the application shows its dates in (the server's) and the conversions between it and UTC, in which dates are stored
    /// </summary>
    public static class TimeZone
    {
        /// <summary>The time zone dates are shown in</summary>
        internal static TimeZoneInfo Current
        {
            get
            {
                return TimeZoneInfo.Local;
            }
        }

        /// <summary>
        /// Converts a date shown to the user to UTC (a date already in UTC is kept)
        /// </summary>
        internal static DateTime ToUtc(DateTime date)
        {
            if (date.Kind == DateTimeKind.Utc)
            {
                return date;
            }
            DateTime unspecified = DateTime.SpecifyKind(date, DateTimeKind.Unspecified);
            TimeZoneInfo zone = Current;
            if (zone.IsInvalidTime(unspecified))
            {
                //A time skipped by a daylight-saving change: move it forward by the change
                unspecified = unspecified.AddHours(1);
            }
            return TimeZoneInfo.ConvertTimeToUtc(unspecified, zone);
        }

        /// <summary>
        /// Converts a stored (UTC) date to the time zone shown to the user
        /// </summary>
        internal static DateTime ToLocal(DateTime date)
        {
            DateTime utc = (date.Kind == DateTimeKind.Utc) ? date : DateTime.SpecifyKind(date, DateTimeKind.Utc);
            return DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(utc, Current), DateTimeKind.Local);
        }

        /// <summary>
        /// The current offset of the time zone from UTC, in hours
        /// </summary>
        internal static double CurrentUtcOffset
        {
            get
            {
                return Current.GetUtcOffset(DateTime.UtcNow).TotalHours;
            }
        }
    }
}
