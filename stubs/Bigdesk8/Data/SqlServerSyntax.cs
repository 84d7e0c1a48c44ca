// Part of the Bigdesk8 operator stand-in: the few T-SQL forms that no PostgreSQL function can take,
// rewritten just before the SQL runs, one rule each. SQL Server's functions themselves are defined in
// the database by stubs/sqlserver-functions.sql. FOR XML PATH and PIVOT are not translated.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Bigdesk8.Data
{
    internal static class SqlServerSyntax
    {
        // Quoted text and comments, which no rule touches.
        private static readonly Regex Untouched = new Regex(@"'(?:[^']|'')*'|/\*.*?\*/|--[^\r\n]*", RegexOptions.Singleline);
        // [name] -> name
        private static readonly Regex Bracketed = new Regex(@"\[(\w+)\]");
        // CONVERT(varchar(n), x[, style]) -> convert_text(n, x[, style])
        private static readonly Regex ConvertToText = new Regex(@"\bconvert\s*\(\s*n?(?:var)?char\s*(?:\(\s*(\d+|max)\s*\))?\s*,", RegexOptions.IgnoreCase);
        // DATEDIFF(day, ...) -> DATEDIFF('day', ...), the same for DATEADD
        private static readonly Regex BareDatePart = new Regex(@"\b(datediff|dateadd)\s*\(\s*([a-z]+)\s*,", RegexOptions.IgnoreCase);
        // SELECT TOP n ... -> SELECT ... LIMIT n, the limit closing that SELECT
        private static readonly Regex Union = new Regex(@"\Gunion\b", RegexOptions.IgnoreCase);
        private static readonly Regex Top = new Regex(@"\bselect\s+(distinct\s+)?top\s*\(?\s*(\d+)\s*\)?\s", RegexOptions.IgnoreCase);

        public static string Translate(string sql)
        {
            List<string> kept = new List<string>();
            string text = Untouched.Replace(sql, m => { kept.Add(m.Value); return "\u0001" + (kept.Count - 1) + "\u0002"; });
            text = Bracketed.Replace(text, "$1");
            text = ConvertToText.Replace(text, m => "convert_text(" + (m.Groups[1].Success ? (m.Groups[1].Value.ToLower() == "max" ? "null" : m.Groups[1].Value) : "30") + ",");
            text = BareDatePart.Replace(text, "$1('$2',");
            for (Match m = Top.Match(text); m.Success; m = Top.Match(text))
            {
                int end = m.Index + m.Length, depth = 0;
                while (end < text.Length && (depth > 0 || (text[end] != ')' && !IsUnionAt(text, end))))
                {
                    if (text[end] == '(') depth++;
                    if (text[end] == ')') depth--;
                    end++;
                }
                // a branch of a UNION takes its LIMIT inside parentheses
                bool branch = end < text.Length && text[end] != ')' || Regex.IsMatch(text.Substring(0, m.Index), @"\bunion(\s+all)?\s*$", RegexOptions.IgnoreCase);
                string select = "select " + m.Groups[1].Value + text.Substring(m.Index + m.Length, end - m.Index - m.Length) + " limit " + m.Groups[2].Value;
                text = text.Substring(0, m.Index) + (branch ? "(" + select + ") " : select + " ") + text.Substring(end);
            }
            return Regex.Replace(text, "\u0001(\\d+)\u0002", m => kept[int.Parse(m.Groups[1].Value)]);
        }

        private static bool IsUnionAt(string text, int index)
        {
            return (index == 0 || !char.IsLetterOrDigit(text[index - 1]) && text[index - 1] != '_') && Union.Match(text, index).Success;
        }
    }
}
