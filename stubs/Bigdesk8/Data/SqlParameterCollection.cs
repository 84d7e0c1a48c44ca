// Stand-in for Bigdesk8.Data.SqlParameterCollection: named parameters (@name) handed to PostgreSQL through Npgsql.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace Bigdesk8.Data
{
    public class SqlParameterCollection
    {
        private readonly List<KeyValuePair<string, object>> _items = new List<KeyValuePair<string, object>>();

        public void Add(string name, object value)
        {
            _items.Add(new KeyValuePair<string, object>(name, value));
        }

        internal bool Contains(string name)
        {
            return _items.Exists(i => string.Equals(i.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Whole numbers (enums as their numbers) and decimals go typed; text, dates and flags go as untyped
        /// text, so PostgreSQL reads each as the type of the column it meets, as SQL Server converts them;
        /// byte arrays go as bytea. Text that is empty or that sql joins with + goes as text, as SQL Server
        /// reads a string parameter (so '' compared with a number reads as 0, stubs/sqlserver-functions.sql).
        /// </summary>
        internal void CopyTo(NpgsqlParameterCollection parameters, string sql)
        {
            foreach (KeyValuePair<string, object> item in _items)
            {
                object value = item.Value;
                string name = Regex.Escape(item.Key.StartsWith("@") ? item.Key : "@" + item.Key);
                if (value is string text && (text.Length == 0 || Regex.IsMatch(sql, @"\+\s*" + name + @"\b|" + name + @"\s*\+")))
                    parameters.Add(new NpgsqlParameter(item.Key, NpgsqlDbType.Text) { Value = text });
                else if (value is byte[])
                    parameters.Add(new NpgsqlParameter(item.Key, NpgsqlDbType.Bytea) { Value = value });
                else if (value is int || value is short || value is byte || value is Enum)
                    parameters.Add(new NpgsqlParameter(item.Key, NpgsqlDbType.Integer) { Value = Convert.ToInt32(value) });
                else if (value is long)
                    parameters.Add(new NpgsqlParameter(item.Key, NpgsqlDbType.Bigint) { Value = value });
                else if (value is decimal || value is double || value is float)
                    parameters.Add(new NpgsqlParameter(item.Key, NpgsqlDbType.Numeric) { Value = Convert.ToDecimal(value) });
                else
                    parameters.Add(new NpgsqlParameter(item.Key, NpgsqlDbType.Unknown) { Value = ToText(value) });
            }
        }

        private static object ToText(object value)
        {
            if (value == null || value is DBNull) return DBNull.Value;
            if (value is bool flag) return flag ? "1" : "0";
            if (value is DateTime date) return date.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            if (value is IFormattable formattable) return formattable.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }
}
