// Part of the Bigdesk8 operator stand-in: the T-SQL forms that no PostgreSQL function can take,
// rewritten just before the SQL runs, one rule each. SQL Server's functions themselves are defined in
// the database by stubs/sqlserver-functions.sql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace Bigdesk8.Data
{
    /// <summary>The '' and NULL of a statement that T-SQL reads in the type of the other branches of their CASE or UNION.</summary>
    internal class Blanks
    {
        /// <summary>The parameters standing for THEN '' and ELSE ''.</summary>
        public readonly List<string> InCase = new List<string>();
        /// <summary>Each bare '' or NULL item of a UNION branch: its text, its UNION and its column.</summary>
        public readonly List<Tuple<string, int, int>> InUnion = new List<Tuple<string, int, int>>();
        /// <summary>The branches of each UNION.</summary>
        public readonly List<List<string>> Unions = new List<List<string>>();
    }

    internal static class SqlServerSyntax
    {
        private const RegexOptions Ci = RegexOptions.IgnoreCase;
        // Quoted text and comments, which no rule touches; while the rules run, "\u0001n\u0002" stands for the n-th.
        private static readonly Regex Untouched = new Regex(@"'(?:[^']|'')*'|/\*.*?\*/|--[^\r\n]*", RegexOptions.Singleline);
        private const string Kept = "\u0001(\\d+)\u0002";
        // [name] -> name; [0] -> "0"
        private static readonly Regex Bracketed = new Regex(@"\[(\w+)\]");
        // CONVERT(varchar(n), x[, style]) -> convert_text(n, x[, style])
        private static readonly Regex ConvertToText = new Regex(@"\bconvert\s*\(\s*n?(?:var)?char\s*(?:\(\s*(\d+|max)\s*\))?\s*,", Ci);
        // CONVERT(type, x[, style]) to any other type -> CAST(x AS type)
        private static readonly Regex ConvertToType = new Regex(@"\bconvert\s*\(\s*(\w+(?:\s*\([^()]*\))?)\s*,", Ci);
        // nvarchar(n) -> varchar(n), nchar(n) -> char(n); (n)varchar(max) -> text
        private static readonly Regex NationalText = new Regex(@"\bn((?:var)?char)\b", Ci);
        private static readonly Regex MaxText = new Regex(@"\b(?:var)?char\s*\(\s*max\s*\)", Ci);
        // DATEDIFF(day, ...) -> DATEDIFF('day', ...), the same for DATEADD
        private static readonly Regex BareDatePart = new Regex(@"\b(datediff|dateadd)\s*\(\s*([a-z]+)\s*,", Ci);
        // x!=-1 -> x!= -1 (T-SQL ends the operator at the sign, PostgreSQL reads !=- as one operator)
        private static readonly Regex SignAfterOperator = new Regex(@"!=(?=[-+])");
        // DELETE table WHERE ... -> DELETE FROM table WHERE ...
        private static readonly Regex DeleteWithoutFrom = new Regex(@"\b(delete)\s+(?!from\b)(?=[\w.]+\s*(?:where\b|;|\z))", Ci);
        // x AS 'name' and x 'name' -> x AS "name", x "name"
        private static readonly Regex QuotedAlias = new Regex(@"(\b\w+|\))(\s+)" + Kept + @"(?=\s*(?:,|\bfrom\b|\)|\z))", Ci);
        private static readonly Regex AliasKeyword = new Regex(@"^(?:then|else|when|like|is|and|or|not|select|distinct|all|by|in|escape|return|values|set|where|on|having|case|between|exists|top|union)$", Ci);
        // a select list item name = x -> x AS name
        private static readonly Regex AliasEquals = new Regex(@"^(\s*)(\w+)\s*=(?![=<>])(.*?)(\s*)$", RegexOptions.Singleline);
        // (SELECT x FROM ... FOR XML PATH('')) -> (SELECT for_xml_path((x)::text) FROM ...)
        private static readonly Regex ForXmlPath = new Regex(@"\bfor\s+xml\s+path\s*\(\s*" + Kept + @"\s*\)", Ci);
        // THEN '' / ELSE '' in a CASE and a bare '' or NULL item of a UNION branch: T-SQL reads them as the type of
        // the other branches ('' as 0, 1900-01-01 or ''), so they take the type PostgreSQL finds for the others
        private static readonly Regex CaseBlank = new Regex(@"\b(then|else)(\s+)" + Kept + @"(?=\s*(?:when|else|end)\b)", Ci);
        private static readonly Regex ItemBlank = new Regex(@"^\s*(?:" + Kept + @"|(null))(?:\s*as\s+\w+|\s+\w+)?\s*$", Ci);
        private const string Mark = "\u0003(\\d+)\u0004";
        private static readonly string[] Precedence = { "timestamp without time zone", "timestamp with time zone", "date", "double precision", "real", "numeric", "bigint", "integer", "smallint", "boolean" };
        // <source> [AS] p PIVOT (agg(x) FOR col IN ([v], ...)) [AS] t -> (SELECT <the source's other columns>,
        // agg(x) FILTER (WHERE col = 'v') AS [v], ... FROM <source> AS p GROUP BY <the other columns>) AS t
        private static readonly Regex Pivot = new Regex(@"\)((?:\s|" + Kept + @")*)(?:as\s+)?(\w+)\s*pivot\s*\(", Ci);
        private static readonly Regex PivotBody = new Regex(@"^(.*?)\bfor\s+(.*?)\s+in\s*\((.*)\)\s*$", Ci | RegexOptions.Singleline);
        // DECLARE @v type [= x]; SELECT @v = x [FROM ...]; SET @v = x; then statements reading @v
        private static readonly Regex Declare = new Regex(@"^(?:\s|" + Kept + @")*declare\s+@(\w+)\s+(?:as\s+)?(\w+(?:\s*\([^()]*\))?)\s*(?:=(.*))?$", Ci | RegexOptions.Singleline);
        private static readonly Regex Assign = new Regex(@"^(?:\s|" + Kept + @")*(?:select|set)\s+@(\w+)\s*=", Ci);
        private static readonly Regex SelectStart = new Regex(@"\Gselect\b\s*(?:(?:distinct|all)\b\s*)?(?:top\s*\(?\s*\d+\s*\)?\s*)?", Ci);
        private static readonly Regex SelectWord = new Regex(@"\bselect\b", Ci);
        private static readonly Regex ListStop = new Regex(@"\G(?:from|where|group|order|having|union|except|intersect|into|for|limit)\b", Ci);
        private static readonly Regex SetStop = new Regex(@"\G(?:union|except|intersect)\b", Ci);
        private static readonly Regex LastName = new Regex(@"(\w+)\s*$");
        private static readonly Regex Union = new Regex(@"\Gunion\b", Ci);
        // SELECT TOP n ... -> SELECT ... LIMIT n, the limit closing that SELECT
        private static readonly Regex Top = new Regex(@"\bselect\s+(distinct\s+)?top\s*\(?\s*(\d+)\s*\)?\s", Ci);
        // a UNION's ORDER BY keys -> ORDER BY keys, 1, ..., n, and a UNION without ORDER BY -> ORDER BY 1, ..., n: SQL Server
        // drops the UNION's duplicates in a sort over the columns in turn (NULL first), which the ORDER BY goes on from
        private static readonly Regex OrderBy = new Regex(@"\Gorder\s+by\b", Ci);
        private static readonly Regex OrderEnd = new Regex(@"\G(?:limit|offset|for)\b", Ci);
        // ... DELETE/INSERT/UPDATE at the top level after a complete statement -> ...; DELETE/INSERT/UPDATE (T-SQL needs no ";")
        private static readonly Regex NextStatement = new Regex(@"\G(?:delete|insert|update)\b", Ci);

        // ... FROM t WITH (TABLOCKX[, HOLDLOCK]) -> LOCK TABLE t IN EXCLUSIVE MODE; ... FROM t (in a transaction, held to its end)
        private static readonly Regex TableLock = new Regex(@"\bfrom\s+(\w+)\s+with\s*\(\s*tablockx\b[^()]*\)", Ci);

        /// <summary>The statement in PostgreSQL's words; its '' and NULL whose type comes from other branches go into blanks.</summary>
        public static string Translate(string sql, Blanks blanks)
        {
            List<string> kept = new List<string>();
            string text = Untouched.Replace(sql, m => { kept.Add(m.Value); return "\u0001" + (kept.Count - 1) + "\u0002"; });
            text = Statements(text);
            text = Variables(text);
            for (Match m = Pivot.Match(text); m.Success; m = Pivot.Match(text)) text = PivotAt(text, m, kept);
            text = Bracketed.Replace(text, m => char.IsDigit(m.Groups[1].Value[0]) ? "\"" + m.Groups[1].Value + "\"" : m.Groups[1].Value);
            text = ConvertToText.Replace(text, m => "convert_text(" + (m.Groups[1].Success ? (m.Groups[1].Value.ToLower() == "max" ? "null" : m.Groups[1].Value) : "30") + ",");
            for (Match m = ConvertToType.Match(text); m.Success; m = ConvertToType.Match(text))
            {
                int open = text.IndexOf('(', m.Index), close = Close(text, open);
                List<int> commas = Commas(text, m.Index + m.Length, close);
                string x = text.Substring(m.Index + m.Length, (commas.Count > 0 ? commas[0] : close) - m.Index - m.Length);
                text = text.Substring(0, m.Index) + "cast(" + x + " as " + m.Groups[1].Value + ")" + text.Substring(close + 1);
            }
            text = MaxText.Replace(NationalText.Replace(text, "$1"), "text");
            text = BareDatePart.Replace(text, "$1('$2',");
            text = SignAfterOperator.Replace(text, "!= ");
            text = DeleteWithoutFrom.Replace(text, "$1 from ");
            text = QuotedAlias.Replace(text, m => !kept[int.Parse(m.Groups[3].Value)].StartsWith("'") || AliasKeyword.IsMatch(m.Groups[1].Value) ? m.Value
                : m.Groups[1].Value + m.Groups[2].Value + "\"" + kept[int.Parse(m.Groups[3].Value)].Trim('\'').Replace("''", "'").Replace("\"", "\"\"") + "\"");
            for (Match m = LastMatch(ForXmlPath, text, kept); m != null; m = LastMatch(ForXmlPath, text, kept))
            {
                int open = Open(text, m.Index);
                List<int> bounds = Items(text, SelectWord.Match(text, open + 1).Index);
                int start = bounds[0] + 1, end = Math.Min(bounds[bounds.Count - 1], m.Index);
                text = text.Substring(0, start) + "for_xml_path((" + text.Substring(start, end - start) + ")::text) " + text.Substring(end, m.Index - end) + text.Substring(m.Index + m.Length);
            }
            text = CaseBlank.Replace(text, m => kept[int.Parse(m.Groups[3].Value)] != "''" ? m.Value : m.Groups[1].Value + m.Groups[2].Value + Blank(blanks.InCase));
            for (Match m = Top.Match(text); m.Success; m = Top.Match(text))
            {
                int end = ClauseEnd(text, m.Index + m.Length, Union);
                // a branch of a UNION takes its LIMIT inside parentheses
                bool branch = end < text.Length && text[end] != ')' || Regex.IsMatch(text.Substring(0, m.Index), @"\bunion(\s+all)?\s*$", Ci);
                string select = "select " + m.Groups[1].Value + text.Substring(m.Index + m.Length, end - m.Index - m.Length) + " limit " + m.Groups[2].Value;
                text = text.Substring(0, m.Index) + (branch ? "(" + select + ") " : select + " ") + text.Substring(end);
            }
            text = UnionOrder(text);
            text = SelectLists(text, kept, blanks);
            for (int i = 0; i < blanks.Unions.Count; i++)
                for (int j = 0; j < blanks.Unions[i].Count; j++)
                    blanks.Unions[i][j] = Regex.Replace(blanks.Unions[i][j], Kept, m => kept[int.Parse(m.Groups[1].Value)]);
            Match tableLock = TableLock.Match(text);
            if (tableLock.Success) text = "lock table " + tableLock.Groups[1].Value + " in exclusive mode; " + TableLock.Replace(text, "from $1");
            return Regex.Replace(text, Kept, m => kept[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>
        /// Gives each column of a UNION with bare '' or NULL items the highest type of its branches in SQL Server's order
        /// (dates, then numbers, then text), found from a schema-only read of the branches: such an item becomes a value
        /// of that type ('' as 0 or 1900-01-01), and a branch whose column is text (a NULL of a derived table) converts
        /// it. Then each THEN '' / ELSE '' parameter gets the value T-SQL reads '' as in the type PostgreSQL derives for
        /// it: 0 for a number or flag, 1900-01-01 for a date, '' for text.
        /// </summary>
        public static void Resolve(NpgsqlCommand command, Blanks blanks)
        {
            List<string[]> types = new List<string[]>();
            for (int u = 0; u < blanks.Unions.Count; u++)
            {
                List<string> branches = blanks.Unions[u];
                types.Add(null);
                if (!blanks.InUnion.Exists(item => item.Item2 == u)) continue;
                string sql = "select * from (" + Regex.Replace(branches[0], Mark, "null") + ") as tsql_b0";
                for (int i = 1; i < branches.Count; i++) sql += ", (" + Regex.Replace(branches[i], Mark, "null") + ") as tsql_b" + i;
                using (NpgsqlCommand describe = new NpgsqlCommand(sql, command.Connection, command.Transaction))
                {
                    foreach (NpgsqlParameter parameter in command.Parameters) describe.Parameters.Add(parameter.Clone());
                    foreach (string name in blanks.InCase) describe.Parameters.Add(new NpgsqlParameter(name, NpgsqlDbType.Unknown) { Value = DBNull.Value });
                    using (NpgsqlDataReader reader = describe.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        string[] columns = new string[reader.FieldCount / branches.Count];
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            int rank = Array.IndexOf(Precedence, reader.GetDataTypeName(i)), column = i % columns.Length;
                            if (rank >= 0 && (columns[column] == null || rank < Array.IndexOf(Precedence, columns[column]))) columns[column] = Precedence[rank];
                        }
                        for (int b = 0; b < branches.Count; b++)
                        {
                            List<string> list = new List<string>(), names = new List<string>();
                            for (int c = 0; c < columns.Length; c++)
                            {
                                string name = "\"" + reader.GetName(b * columns.Length + c).Replace("\"", "\"\"") + "\"";
                                names.Add("c" + c);
                                list.Add(columns[c] != null && Array.IndexOf(Precedence, reader.GetDataTypeName(b * columns.Length + c)) < 0
                                    ? "cast(tsql_u.c" + c + " as " + columns[c] + ") as " + name : "tsql_u.c" + c + " as " + name);
                            }
                            if (list.Exists(item => item.StartsWith("cast(")))
                                command.CommandText = command.CommandText.Replace(branches[b], "select " + string.Join(", ", list) + " from (" + branches[b] + ") as tsql_u(" + string.Join(", ", names) + ")");
                        }
                        types[u] = columns;
                    }
                }
            }
            command.CommandText = Regex.Replace(command.CommandText, Mark, m =>
            {
                Tuple<string, int, int> item = blanks.InUnion[int.Parse(m.Groups[1].Value)];
                string type = types[item.Item2][item.Item3];
                return type == null ? item.Item1 : "cast(" + (item.Item1 != "''" ? "null" : Array.IndexOf(Precedence, type) < 3 ? "'1900-01-01'" : "0") + " as " + type + ")";
            });
            if (blanks.InCase.Count == 0) return;
            using (NpgsqlCommand describe = new NpgsqlCommand(command.CommandText, command.Connection, command.Transaction))
            {
                NpgsqlCommandBuilder.DeriveParameters(describe);
                foreach (string blank in blanks.InCase)
                {
                    NpgsqlDbType type = describe.Parameters[blank.Substring(1)].NpgsqlDbType;
                    string value = type == NpgsqlDbType.Date || type == NpgsqlDbType.Timestamp || type == NpgsqlDbType.TimestampTz ? "1900-01-01"
                        : type == NpgsqlDbType.Smallint || type == NpgsqlDbType.Integer || type == NpgsqlDbType.Bigint || type == NpgsqlDbType.Numeric
                          || type == NpgsqlDbType.Real || type == NpgsqlDbType.Double || type == NpgsqlDbType.Boolean ? "0" : "";
                    command.Parameters.Add(new NpgsqlParameter(blank, NpgsqlDbType.Unknown) { Value = value });
                }
            }
        }

        private static string Blank(List<string> blanks)
        {
            blanks.Add("@tsql_blank" + blanks.Count);
            return blanks[blanks.Count - 1];
        }

        /// <summary>
        /// In each select list (innermost first): name = x becomes x AS name, and in a branch of a UNION a bare '' or
        /// NULL item becomes a mark that Resolve writes in the type of the other branches.
        /// </summary>
        private static string SelectLists(string text, List<string> kept, Blanks blanks)
        {
            Dictionary<int, int> unions = new Dictionary<int, int>();
            MatchCollection selects = SelectWord.Matches(text);
            for (int s = selects.Count - 1; s >= 0; s--)
            {
                List<int> bounds = Items(text, selects[s].Index);
                int next = ClauseEnd(text, bounds[bounds.Count - 1], SetStop), scope = Open(text, selects[s].Index), union = -1;
                if (next < text.Length && SetStop.Match(text, next).Success
                    || Regex.IsMatch(text.Substring(0, selects[s].Index), @"\b(?:union|except|intersect)(?:\s+all)?(?:\s|\(|" + Kept + @")*$", Ci))
                {
                    if (!unions.TryGetValue(scope, out union)) blanks.Unions.Add(new List<string>());
                    union = unions[scope] = union < 0 ? blanks.Unions.Count - 1 : union;
                }
                for (int i = bounds.Count - 2; i >= 0; i--)
                {
                    string item = text.Substring(bounds[i] + 1, bounds[i + 1] - bounds[i] - 1);
                    Match alias = AliasEquals.Match(item), blank = ItemBlank.Match(item);
                    if (alias.Success && !Regex.IsMatch(alias.Groups[2].Value, @"^\d"))
                        item = alias.Groups[1].Value + alias.Groups[3].Value + " as " + alias.Groups[2].Value + " " + alias.Groups[4].Value;
                    else if (union >= 0 && blank.Success && (blank.Groups[2].Success || kept[int.Parse(blank.Groups[1].Value)] == "''"))
                    {
                        blanks.InUnion.Add(Tuple.Create(blank.Groups[2].Success ? "null" : "''", union, i));
                        item = Regex.Replace(item, @"^(\s*)(?:" + Kept + @"|null)", "$1\u0003" + (blanks.InUnion.Count - 1) + "\u0004 ", Ci);
                    }
                    else continue;
                    text = text.Substring(0, bounds[i] + 1) + item + text.Substring(bounds[i + 1]);
                }
                if (union >= 0) blanks.Unions[union].Insert(0, text.Substring(selects[s].Index, ClauseEnd(text, Items(text, selects[s].Index)[0] + 1, SetStop) - selects[s].Index));
            }
            return text;
        }

        /// <summary>The ORDER BY of a statement whose SELECTs are joined by UNION, with the columns after its keys.</summary>
        private static string UnionOrder(string text)
        {
            bool union = false;
            int order = -1, end = text.Length;
            for (int i = 0, depth = 0; i < end; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (depth == 0 && text[i] == ';') end = i;
                else if (depth > 0) continue;
                else if (IsWordAt(text, i, Union)) union |= !Regex.IsMatch(text.Substring(i, Math.Min(20, text.Length - i)), @"^union\s+all\b", Ci);
                else if (IsWordAt(text, i, OrderBy)) order = i;
            }
            if (!union) return text;
            if (order >= 0) end = ClauseEnd(text, order + OrderBy.Match(text, order).Length, OrderEnd);
            List<string> columns = new List<string>();
            for (int c = 1; c < Items(text, SelectWord.Match(text).Index).Count; c++) columns.Add(c + " nulls first");
            return text.Substring(0, end).TrimEnd() + (order >= 0 ? ", " : " order by ") + string.Join(", ", columns) + " " + text.Substring(end);
        }

        /// <summary>A ";" before each DELETE, INSERT or UPDATE at the top level that follows a statement without one.</summary>
        private static string Statements(string text)
        {
            for (int i = 0, depth = 0, start = 0; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (depth == 0 && text[i] == ';') start = i + 1;
                else if (depth == 0 && IsWordAt(text, i, NextStatement) && Regex.Replace(text.Substring(start, i - start), Kept, "").Trim().Length > 0)
                {
                    text = text.Insert(i, ";");
                    start = ++i;
                }
            }
            return text;
        }

        /// <summary>The PIVOT matched by m (at the ")" closing its derived-table source) as a grouped select.</summary>
        private static string PivotAt(string text, Match m, List<string> kept)
        {
            int sourceOpen = Open(text, m.Index), open = m.Index + m.Length - 1, close = Close(text, open);
            string source = text.Substring(sourceOpen, m.Index + 1 - sourceOpen), p = m.Groups[3].Value;
            Match body = PivotBody.Match(Regex.Replace(text.Substring(open + 1, close - open - 1), Kept, m2 => kept[int.Parse(m2.Groups[1].Value)].StartsWith("'") ? m2.Value : " "));
            Match alias = new Regex(@"\G\s*(?:as\s+)?(\w+)", Ci).Match(text, close + 1);
            string aggregate = body.Groups[1].Value.Trim(), column = body.Groups[2].Value.Trim();
            // the source's columns other than the aggregated and the pivoted one
            List<int> bounds = Items(text, SelectWord.Match(text, sourceOpen + 1).Index);
            List<string> groups = new List<string>();
            string aggregated = LastName.Match(Regex.Replace(aggregate.Substring(aggregate.IndexOf('(') + 1).TrimEnd(')', ' '), Kept, " ")).Groups[1].Value;
            string pivoted = LastName.Match(column).Groups[1].Value;
            for (int i = 0; i + 1 < bounds.Count; i++)
            {
                string name = LastName.Match(text.Substring(bounds[i] + 1, bounds[i + 1] - bounds[i] - 1)).Groups[1].Value;
                if (name.Length > 0 && !name.Equals(aggregated, StringComparison.OrdinalIgnoreCase) && !name.Equals(pivoted, StringComparison.OrdinalIgnoreCase)) groups.Add(name);
            }
            List<string> columns = new List<string>(groups);
            foreach (string value in body.Groups[3].Value.Split(','))
            {
                kept.Add("'" + value.Trim().Trim('[', ']').Replace("'", "''") + "'");
                columns.Add(aggregate + " filter (where " + column + " = \u0001" + (kept.Count - 1) + "\u0002) as " + value.Trim());
            }
            return text.Substring(0, sourceOpen) + "(select " + string.Join(", ", columns) + " from " + source + " as " + p
                + (groups.Count > 0 ? " group by " + string.Join(", ", groups) : "") + ") as " + alias.Groups[1].Value + text.Substring(alias.Index + alias.Length);
        }

        /// <summary>
        /// A batch that declares T-SQL variables: the DECLARE, SELECT @v = and SET @v = statements go, and each @v after
        /// them becomes its value as an expression (SELECT @v = x FROM ... keeps the old value when it reads no row).
        /// </summary>
        private static string Variables(string text)
        {
            if (!Declare.IsMatch(text.Split(';')[0])) return text;
            Dictionary<string, string[]> variables = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            List<string> statements = new List<string>();
            int from = 0;
            List<int> ends = Commas(text, 0, text.Length, ';');
            ends.Add(text.Length);
            Func<string, string> values = sql => Regex.Replace(sql, @"@(\w+)", v => variables.ContainsKey(v.Groups[1].Value) ? "(" + variables[v.Groups[1].Value][1] + ")" : v.Value);
            foreach (int to in ends)
            {
                string statement = text.Substring(from, to - from);
                from = to + 1;
                Match declare = Declare.Match(statement), assign = Assign.Match(statement);
                if (declare.Success)
                    variables[declare.Groups[2].Value] = new[] { declare.Groups[3].Value, "cast(" + (declare.Groups[4].Success ? values(declare.Groups[4].Value) : "null") + " as " + declare.Groups[3].Value + ")" };
                else if (assign.Success && variables.ContainsKey(assign.Groups[2].Value))
                {
                    string[] variable = variables[assign.Groups[2].Value];
                    string rest = values(statement.Substring(assign.Index + assign.Length));
                    int end = ClauseEnd(rest, 0, ListStop);
                    string value = "cast(" + rest.Substring(0, end) + " as " + variable[0] + ")";
                    variable[1] = end == rest.Length ? value : "select tsql_v.v from (select 1 as o, " + value + " as v " + rest.Substring(end)
                        + " union all select 0, " + variable[1] + ") as tsql_v order by tsql_v.o desc limit 1";
                }
                else if (statement.Trim().Length > 0) statements.Add(values(statement));
            }
            return string.Join(";", statements);
        }

        private static Match LastMatch(Regex regex, string text, List<string> kept)
        {
            Match last = null;
            foreach (Match m in regex.Matches(text))
                if (kept[int.Parse(m.Groups[1].Value)] == "''") last = m;
            return last;
        }

        /// <summary>The bounds of the items of the select list of the SELECT at index: the index before the first,
        /// the commas between them and the index after the last.</summary>
        private static List<int> Items(string text, int index)
        {
            Match select = SelectStart.Match(text, index);
            int start = select.Index + select.Length, end = ClauseEnd(text, start, ListStop);
            List<int> bounds = Commas(text, start, end);
            bounds.Insert(0, start - 1);
            bounds.Add(end);
            return bounds;
        }

        /// <summary>The index of the ")" closing the "(" at open, or the end.</summary>
        private static int Close(string text, int open)
        {
            for (int i = open, depth = 0; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')' && --depth == 0) return i;
            }
            return text.Length;
        }

        /// <summary>The index of the "(" around index, or -1.</summary>
        private static int Open(string text, int index)
        {
            for (int i = index - 1, depth = 0; i >= 0; i--)
            {
                if (text[i] == ')') depth++;
                else if (text[i] == '(' && depth-- == 0) return i;
            }
            return -1;
        }

        /// <summary>From start at the same depth: where stop matches a word, or an unmatched ")" or a ";"; else the end.</summary>
        private static int ClauseEnd(string text, int start, Regex stop)
        {
            for (int i = start, depth = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '(') depth++;
                else if (c == ')' && depth-- == 0) return i;
                else if (depth == 0 && (c == ';' || IsWordAt(text, i, stop))) return i;
            }
            return text.Length;
        }

        /// <summary>The indexes of the separators between start and end that are outside parentheses.</summary>
        private static List<int> Commas(string text, int start, int end, char separator = ',')
        {
            List<int> found = new List<int>();
            for (int i = start, depth = 0; i < end; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (text[i] == separator && depth == 0) found.Add(i);
            }
            return found;
        }

        /// <summary>Whether word matches at index at the start of a word.</summary>
        private static bool IsWordAt(string text, int index, Regex word)
        {
            return (index == 0 || !char.IsLetterOrDigit(text[index - 1]) && text[index - 1] != '_') && word.Match(text, index).Success;
        }
    }
}
