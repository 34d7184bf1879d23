/*
 * Converts between DateTime, Unix seconds and the invariant "yyyy-MM-dd HH:mm:ss" text form, and
 * relabels values as UTC. SpecifyKind only changes the Kind tag and never shifts the clock time,
 * so a local value keeps its wall-clock digits. The parse helpers return null instead of throwing,
 * or DateTime.MinValue in ParseDateOrMin.
 */
using System;
using System.Globalization;

namespace App
{
    public static class DateTimeHelper
    {
        public static long ToUnixSeconds(DateTime current)
        {
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Because the value is relabelled rather than converted, its wall-clock digits are
            // read as UTC. For example, 1970-01-02 00:00:00 of any kind gives 86400.
            TimeSpan diff = DateTime.SpecifyKind(current, DateTimeKind.Utc) - origin;

            // Convert.ToInt64 rounds fractional seconds to the nearest whole number, and exact
            // halves go to the even number.
            return Convert.ToInt64(diff.TotalSeconds);
        }

        public static DateTime FromUnixSeconds(long timestamp)
        {
            // Unix timestamp is seconds past epoch
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The result has Kind Utc. A timestamp outside DateTime's range throws
            // ArgumentOutOfRangeException.
            return origin.AddSeconds(timestamp);
        }

        public static string ToIsoString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string NormalizeDate(string date)
        {
            // Valid input round-trips through the exact format and comes back as the same text.
            // Anything that fails to parse gives null.
            DateTime? dt1 = ParseExactOrNull(date);
            if (dt1 != null)
            {
                return dt1.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return null;
        }

        public static DateTime? ParseExactOrNull(string date)
        {
            if (!string.IsNullOrEmpty(date))
            {
                DateTime dt1;
                // Only text in exactly this pattern parses. Null or empty input skips parsing and
                // returns null.
                if (DateTime.TryParseExact(date, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dt1))
                {
                    return dt1;
                }
            }
            return null;
        }

        public static string FormatUnixDate(long timestamp)
        {
            DateTime dt = FromUnixSeconds(timestamp);
            return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static DateTime? ToNullableUtc(object uptime)
        {
            object upTimeObj = uptime;

            DateTime nReturn;
            if (upTimeObj != null)
            {
                // Convert.ToDateTime throws when the object cannot be converted to a date.
                nReturn = ToUtcDateTime(uptime);
                return nReturn;
            }

            return null;
        }

        public static DateTime ToUtcDateTime(object uptime)
        {
            return DateTime.SpecifyKind(Convert.ToDateTime(uptime), DateTimeKind.Utc);
        }

        public static DateTime AsUtc(DateTime datetime)
        {
            return DateTime.SpecifyKind(datetime, DateTimeKind.Utc);
        }

        public static DateTime UtcDate(int year, int month, int day)
        {
            DateTime dt = new DateTime(year, month, day);
            return DateTime.SpecifyKind(dt, DateTimeKind.Utc); 
        }

        public static DateTime UtcDateTime(int year, int month, int day, int hour, int minute, int second)
        {
            DateTime dt = new DateTime(year, month, day, hour, minute, second);
            return DateTime.SpecifyKind(dt, DateTimeKind.Utc); 
        }

        public static DateTime ParseDateOrMin(string date)
        {
            // DateTime.MinValue is the failure value, so callers cannot tell it apart from a real
            // minimum date.
            DateTime? dt1 = ParseLenientOrNull(date);
            if (dt1.HasValue)
            {
                return dt1.GetValueOrDefault();
            }
            return DateTime.MinValue;
        }

        public static DateTime? ParseLenientOrNull(string date)
        {
            DateTime dt1;
            // This lenient parse accepts any invariant-culture date form. Text carrying an offset
            // or Z is converted to UTC, and null input fails and returns null.
            if (DateTime.TryParse(date, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AdjustToUniversal, out dt1))
            {
                return dt1;
            }
            return null;
        }
    }
}
