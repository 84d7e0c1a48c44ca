// Stand-in for Bigdesk8.Utilities and its extension methods: the library's lenient conversions.
using System;
using System.Collections;
using System.Data;
using System.Globalization;

namespace Bigdesk8
{
    /// <summary>
    /// Converts loosely typed values: null and DBNull read as empty text, zero or
    /// DateTime.MinValue, and UtilitiesExtensions offers the same conversions as extension methods.
    /// Whole-number reads go through TryToInt64. It takes enums, bools and numeric types directly,
    /// and otherwise parses the trimmed text with the invariant culture, first as an integer and
    /// then as a decimal cut toward zero, so "12.9" gives 12.
    /// </summary>
    public static class Utilities
    {
        /// <summary>null and DBNull give ""; anything else its ToString() (an enum its name).</summary>
        public static string ToString2(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            return value.ToString();
        }

        /// <summary>Formats a date, number or text that parses as a date; other values as ToString2.</summary>
        public static string ToString(object value, string format)
        {
            if (value is string text)
            {
                DateTime date;
                if (DateTime.TryParse(text, out date)) return date.ToString(format);
                return text;
            }
            if (value is IFormattable formattable) return formattable.ToString(format, null);
            return ToString2(value);
        }

        public static int ToInt32(object value)
        {
            return ToInt32(value, 0);
        }

        /// <summary>An enum gives its number; empty or unreadable values give defaultValue.</summary>
        public static int ToInt32(object value, int defaultValue)
        {
            long result;
            return TryToInt64(value, out result) ? (int)result : defaultValue;
        }

        public static long ToInt64(object value)
        {
            long result;
            return TryToInt64(value, out result) ? result : 0L;
        }

        /// <summary>null, DBNull and unreadable text give DateTime.MinValue.</summary>
        public static DateTime ToDateTime(object value)
        {
            if (value is DateTime dateTime) return dateTime;
            DateTime result;
            return DateTime.TryParse(ToString2(value), out result) ? result : DateTime.MinValue;
        }

        public static bool HasData(DataTable dataTable)
        {
            return dataTable != null && dataTable.Rows.Count > 0;
        }

        /// <summary>null, DBNull, blank text and empty collections are empty.</summary>
        public static bool IsEmpty(object value)
        {
            if (value == null || value is DBNull) return true;
            if (value is string text) return text.Trim().Length == 0;
            if (value is ICollection collection) return collection.Count == 0;
            return false;
        }

        private static bool TryToInt64(object value, out long result)
        {
            result = 0;
            if (value == null || value is DBNull) return false;
            if (value is Enum) { result = Convert.ToInt64(value); return true; }
            if (value is bool flag) { result = flag ? 1 : 0; return true; }
            if (value is IConvertible && !(value is string) && !(value is DateTime) && !(value is char))
            {
                try { result = Convert.ToInt64(value); return true; }
                catch (OverflowException) { return false; }
            }
            string text = value.ToString().Trim();
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return true;
            decimal number;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                && number >= long.MinValue && number <= long.MaxValue)
            {
                result = (long)number;
                return true;
            }
            return false;
        }
    }

    /// <summary>The same conversions as extension methods.</summary>
    public static class UtilitiesExtensions
    {
        public static string ToString2(this object value) { return Utilities.ToString2(value); }
        public static int ToInt32(this object value) { return Utilities.ToInt32(value); }
        public static int ToInt32(this object value, int defaultValue) { return Utilities.ToInt32(value, defaultValue); }
        public static long ToInt64(this object value) { return Utilities.ToInt64(value); }
        public static long ToLong(this object value) { return Utilities.ToInt64(value); }
        public static DateTime ToDateTime(this object value) { return Utilities.ToDateTime(value); }
        public static bool HasData(this DataTable dataTable) { return Utilities.HasData(dataTable); }
        public static bool IsEmpty(this object value) { return Utilities.IsEmpty(value); }
        public static bool IsNullOrWhiteSpace(this string value) { return string.IsNullOrWhiteSpace(value); }
        public static bool IsNotNullAndWhiteSpace(this string value) { return !string.IsNullOrWhiteSpace(value); }
    }
}
