// Part of the SQL Server stand-in: turns one T-SQL statement into SQLite. Names lose "dbo" and the
// linked-server part (a catalog other than the connection's is the ATTACHed file of that name), TOP n
// becomes LIMIT n, + between strings becomes ||, T-SQL functions become SQLite ones or the functions of
// TSqlFunctions, UPDATE/DELETE ... FROM joins become SQLite forms, #t tables become temporary tables
// (TSqlBatch makes those of SELECT INTO #t).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    internal enum TokenKind { Word, Var, String, Number, Punct }

    internal sealed class Token
    {
        public readonly TokenKind Kind;
        public readonly string Text;
        public readonly string Value;
        public Token(TokenKind kind, string text, string value = null) { Kind = kind; Text = text; Value = value ?? text; }
        public bool Is(string word) { return Kind == TokenKind.Word && Text.Equals(word, StringComparison.OrdinalIgnoreCase); }
        public override string ToString() { return Text; }

        public static List<Token> Split(string sql)
        {
            var list = new List<Token>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*') { int e = sql.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
                int s = i;
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    int b = i++;
                    while (i < n && !(sql[i] == '\'' && (i + 1 >= n || sql[i + 1] != '\''))) i += sql[i] == '\'' ? 2 : 1;
                    i++;
                    list.Add(new Token(TokenKind.String, sql.Substring(b, Math.Min(i, n) - b)));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    var v = new StringBuilder();
                    for (i++; i < n; i++)
                    {
                        if (sql[i] == close) { if (i + 1 < n && sql[i + 1] == close) { v.Append(close); i++; continue; } break; }
                        v.Append(sql[i]);
                    }
                    i++;
                    list.Add(new Token(TokenKind.Word, "[" + v.ToString().Replace("]", "]]") + "]", v.ToString()));
                }
                else if (c == '@' || c == '#' || char.IsLetter(c) || c == '_')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    string w = sql.Substring(s, i - s);
                    if (c == '@') list.Add(new Token(TokenKind.Var, w));
                    else if (c == '#') list.Add(new Token(TokenKind.Word, "[" + w + "]", w));
                    else list.Add(new Token(TokenKind.Word, w));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.' || ((sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && char.IsDigit(sql[i + 1])))) i++;
                    list.Add(new Token(TokenKind.Number, sql.Substring(s, i - s)));
                }
                else
                {
                    string two = i + 1 < n ? sql.Substring(i, 2) : "";
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" || two == "+=" || two == "-=") i += 2; else i++;
                    list.Add(new Token(TokenKind.Punct, sql.Substring(s, i - s)));
                }
            }
            return list;
        }
    }

    internal static class TSqlTranslator
    {
        private static readonly Dictionary<string, string> Renames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ISNULL", "ifnull" }, { "LEN", "length" }, { "SUBSTRING", "substr" }, { "NEWID", "tsql_newid" }, { "CHARINDEX", "tsql_charindex" },
            { "LEFT", "tsql_left" }, { "RIGHT", "tsql_right" }, { "YEAR", "tsql_year" }, { "MONTH", "tsql_month" }, { "DAY", "tsql_day" },
            { "OBJECT_ID", "tsql_object_id" }, { "SCOPE_IDENTITY", "last_insert_rowid" }, { "CEILING", "tsql_ceiling" }, { "FLOOR", "tsql_floor" },
            { "DATEADD", "tsql_dateadd" }, { "DATEDIFF", "tsql_datediff" }, { "DATEPART", "tsql_datepart" }, { "CONVERT", "tsql_convert" }, { "DB_ID", "tsql_db_id" }
        };

        private static readonly HashSet<string> StringFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "tsql_left", "tsql_right", "substr", "ltrim", "rtrim", "replace", "upper", "lower", "trim", "tsql_newid" };

        private static readonly HashSet<string> ChainBreaks = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ",", "=", "<", ">", "<=", ">=", "<>", "!=", ";", "AS", "FROM", "WHERE", "THEN", "ELSE", "WHEN", "END", "AND", "OR", "ON", "SELECT",
            "SET", "IN", "LIKE", "IS", "NOT", "BETWEEN", "ORDER", "GROUP", "BY", "HAVING", "UNION", "VALUES", "CASE", "DESC", "ASC", "JOIN"
        };

        public static string MapCatalog(string db, string catalog)
        {
            return db.Equals(catalog, StringComparison.OrdinalIgnoreCase) ? "main" : "[" + db + "]";
        }

        public static bool IsDml(List<Token> s)
        {
            return s[0].Is("INSERT") || s[0].Is("UPDATE") || s[0].Is("DELETE") || s[0].Is("TRUNCATE") || s[0].Is("WITH") || s[0].Is("MERGE");
        }

        public static string Translate(List<Token> stmt, string catalog, long lastCount, int fetchStatus)
        {
            var s = Names(stmt, catalog);
            if (s.Count > 1 && s[0].Is("INSERT") && !s[1].Is("INTO")) s.Insert(1, new Token(TokenKind.Word, "INTO"));   // T-SQL's INSERT without INTO
            Top(s);
            s = Statement(s);
            Aliases(s);
            var o = new List<Token>();
            for (int i = 0; i < s.Count; i++)
            {
                Token k = s[i];
                bool call = i + 1 < s.Count && s[i + 1].Text == "(";
                if (k.Is("WITH") && call && i + 2 < s.Count && s[i + 2].Is("NOLOCK")) { i += 3; continue; }
                if (k.Text == "(" && i + 2 < s.Count && s[i + 1].Is("NOLOCK") && s[i + 2].Text == ")") { i += 2; continue; }
                if (k.Is("max") && !call && i > 0 && s[i - 1].Text == "(") { o.Add(new Token(TokenKind.Number, "2147483647")); continue; }
                if (k.Text.Equals("@@ROWCOUNT", StringComparison.OrdinalIgnoreCase)) { o.Add(new Token(TokenKind.Number, lastCount.ToString())); continue; }
                if (k.Text.Equals("@@FETCH_STATUS", StringComparison.OrdinalIgnoreCase)) { o.Add(new Token(TokenKind.Number, fetchStatus.ToString())); continue; }
                if (k.Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)) { o.AddRange(Token.Split("last_insert_rowid()")); continue; }
                if (k.Is("GETDATE") && call) { o.AddRange(Token.Split("strftime('%Y-%m-%d %H:%M:%f','now','localtime')")); i += 2; continue; }
                if (k.Kind == TokenKind.Word && call && k.Text[0] != '[' && Renames.ContainsKey(k.Text))
                {
                    string f = Renames[k.Text];
                    o.Add(new Token(TokenKind.Word, f));
                    o.Add(s[++i]);
                    if (f == "tsql_convert" || f.StartsWith("tsql_date"))
                    {
                        var part = new StringBuilder();
                        int depth = 0;
                        for (i++; i < s.Count && !(depth == 0 && s[i].Text == ","); i++)
                        {
                            depth += s[i].Text == "(" ? 1 : s[i].Text == ")" ? -1 : 0;
                            part.Append(s[i].Value);
                        }
                        o.Add(new Token(TokenKind.String, "'" + part + "'"));
                        o.Add(s[i]);
                    }
                    continue;
                }
                if (k.Is("CAST") && call)
                {
                    int close = Close(s, i + 1), at = close;
                    for (int j = i + 2, depth = 0; j < close; j++)
                    {
                        depth += s[j].Text == "(" ? 1 : s[j].Text == ")" ? -1 : 0;
                        if (depth == 0 && s[j].Is("AS")) at = j + 1;
                    }
                    if (at < close && new[] { "datetime", "date", "smalldatetime", "datetime2", "bit", "decimal", "numeric" }.Any(x => s[at].Value.Equals(x, StringComparison.OrdinalIgnoreCase)))
                    {
                        string type = string.Concat(s.GetRange(at, close - at).Select(x => x.Value));
                        var inner = s.GetRange(i + 2, at - 1 - (i + 2));
                        var rewritten = new List<Token>(s.Take(i));
                        rewritten.AddRange(Token.Split("tsql_convert('" + type + "', "));
                        rewritten.AddRange(inner);
                        rewritten.AddRange(s.Skip(close));
                        s = rewritten;
                        i--;
                        continue;
                    }
                }
                o.Add(k);
            }
            Concat(o);
            OrderAliases(o);
            var sql = new StringBuilder();
            for (int i = 0; i < o.Count; i++)
            {
                string x = o[i].Text;
                if (i > 0 && !(o[i].Kind == TokenKind.Punct && (x == "(" || x == ")" || x == "," || x == ".")) && o[i - 1].Text != "(" && o[i - 1].Text != ".") sql.Append(' ');
                sql.Append(x);
            }
            return sql.ToString();
        }

        /// <summary>
        /// ORDER BY names a select-list column by its name, as SQL Server allows ("select t1.AreaNo ... order by
        /// AreaNo"): a single SELECT with ORDER BY gets "AS name" on its unaliased t.name items.
        /// </summary>
        private static void OrderAliases(List<Token> o)
        {
            int depth = 0, order = -1, from = -1, selects = 0;
            for (int i = 0; i < o.Count; i++)
            {
                depth += o[i].Text == "(" ? 1 : o[i].Text == ")" ? -1 : 0;
                if (depth != 0) continue;
                if (o[i].Is("SELECT")) selects++;
                if (o[i].Is("FROM") && from < 0) from = i;
                if (o[i].Is("ORDER") && i + 1 < o.Count && o[i + 1].Is("BY")) order = i;
            }
            if (order < 0 || from < 0 || selects != 1 || !o[0].Is("SELECT")) return;
            for (int i = from - 1; i > 2; i--)
                if (o[i].Kind == TokenKind.Word && o[i - 1].Text == "." && (o[i + 1].Text == "," || i + 1 == from)
                    && (o[i - 3].Text == "," || o[i - 3].Is("SELECT") || o[i - 3].Is("DISTINCT")))
                    o.InsertRange(i + 1, new[] { new Token(TokenKind.Word, "AS"), o[i] });
        }

        private static int Close(List<Token> s, int open)
        {
            int depth = 0;
            for (int i = open; i < s.Count; i++)
            {
                if (s[i].Text == "(") depth++;
                else if (s[i].Text == ")" && --depth == 0) return i;
            }
            return s.Count - 1;
        }

        /// <summary>dbo.x, db.dbo.x, db..x, server.db.dbo.x: x in the main file or in the ATTACHed catalog db; sys.x (the catalog views): x.</summary>
        private static List<Token> Names(List<Token> s, string catalog)
        {
            var o = new List<Token>();
            for (int i = 0; i < s.Count; i++)
            {
                if (s[i].Kind != TokenKind.Word || i + 1 >= s.Count || s[i + 1].Text != ".") { o.Add(s[i]); continue; }
                var segs = new List<Token> { s[i] };
                int j = i + 1;
                while (j < s.Count && s[j].Text == ".")
                {
                    if (j + 1 < s.Count && s[j + 1].Kind == TokenKind.Word) { segs.Add(s[j + 1]); j += 2; }
                    else { segs.Add(null); j++; }
                }
                string db = null;
                Token obj = segs.Last();
                if (segs.Count == 4) db = segs[1].Value;
                else if (segs.Count == 3 && (segs[1] == null || segs[1].Value.Equals("dbo", StringComparison.OrdinalIgnoreCase))) db = segs[0].Value;
                else if (!(segs.Count == 2 && (segs[0].Value.Equals("dbo", StringComparison.OrdinalIgnoreCase) || segs[0].Value.Equals("sys", StringComparison.OrdinalIgnoreCase))) || obj == null)
                {
                    o.AddRange(s.GetRange(i, j - i));
                    i = j - 1;
                    continue;
                }
                if (db != null && !db.Equals(catalog, StringComparison.OrdinalIgnoreCase) && (obj.Is("SYSOBJECTS") || obj.Is("SYSCOLUMNS") || obj.Is("SYSFILES")))
                    obj = new Token(TokenKind.Word, "[" + db + "_" + obj.Value.ToLowerInvariant() + "]");   // the other catalog's views (StandInConnection.Open)
                else if (db != null && !db.Equals(catalog, StringComparison.OrdinalIgnoreCase) && !obj.Is("SYSDATABASES") && !obj.Is("SYSPROCESSES"))
                {
                    o.Add(new Token(TokenKind.Word, "[" + db + "]", db));
                    o.Add(new Token(TokenKind.Punct, "."));
                }
                o.Add(obj);
                i = j - 1;
            }
            return o;
        }

        /// <summary>SELECT [DISTINCT] TOP n ... becomes SELECT ... LIMIT n.</summary>
        private static void Top(List<Token> s)
        {
            for (int i = s.Count - 1; i >= 0; i--)
            {
                if (!s[i].Is("TOP") || i == 0) continue;
                int sel = s[i - 1].Is("DISTINCT") ? i - 2 : i - 1;
                if (sel < 0 || !s[sel].Is("SELECT")) continue;
                int end = s[i + 1].Text == "(" ? Close(s, i + 1) : i + 1;
                var n = s.GetRange(i + 1, end - i);
                s.RemoveRange(i, end - i + 1);
                int depth = 0, at = i;
                for (; at < s.Count; at++)
                {
                    if (s[at].Text == "(") depth++;
                    else if (s[at].Text == ")" && --depth < 0) break;
                    else if (depth == 0 && s[at].Text == ";") break;
                }
                s.Insert(at, new Token(TokenKind.Word, "LIMIT"));
                s.InsertRange(at + 1, n);
            }
        }

        /// <summary>A select item t.col is named col, so that ORDER BY col finds it as SQL Server does.</summary>
        private static void Aliases(List<Token> s)
        {
            for (int i = s.Count - 1; i >= 0; i--)
            {
                if (!s[i].Is("SELECT")) continue;
                int depth = 0, start = i + 1;
                for (int j = i + 1; j <= s.Count; j++)
                {
                    bool end = j == s.Count || (depth == 0 && (s[j].Is("FROM") || s[j].Text == ")" || s[j].Is("UNION") || s[j].Is("INTO")));
                    if (j < s.Count && s[j].Text == "(") depth++;
                    else if (j < s.Count && s[j].Text == ")" && depth > 0) { depth--; continue; }
                    if (end || (depth == 0 && s[j].Text == ","))
                    {
                        if (j - start > 2 && s[start].Kind == TokenKind.Word && s[start + 1].Text == "=")
                        {
                            // T-SQL's item "name = expr" is "expr AS name"
                            Token name = s[start];
                            s.RemoveRange(start, 2);
                            s.Insert(j - 2, new Token(TokenKind.Word, "AS"));
                            s.Insert(j - 1, name);
                        }
                        else if (j - start == 3 && s[start].Kind == TokenKind.Word && s[start + 1].Text == "." && s[start + 2].Kind == TokenKind.Word)
                        {
                            s.Insert(j, new Token(TokenKind.Word, "AS"));
                            s.Insert(j + 1, new Token(TokenKind.Word, "[" + s[start + 2].Value + "]", s[start + 2].Value));
                            j += 2;
                        }
                        start = j + 1;
                        if (end) break;
                    }
                }
            }
        }

        /// <summary>The FROM items of a clause: (table tokens, alias).</summary>
        private static List<KeyValuePair<List<Token>, string>> FromItems(List<Token> from)
        {
            var items = new List<KeyValuePair<List<Token>, string>>();
            int depth = 0;
            bool expect = true;
            for (int i = 0; i < from.Count; i++)
            {
                Token k = from[i];
                if (k.Text == "(") depth++;
                if (k.Text == ")") depth--;
                if (depth > 0 || k.Text == ")") { expect = false; continue; }
                if (k.Text == "," || k.Is("JOIN")) { expect = true; continue; }
                if (!expect || k.Kind != TokenKind.Word) continue;
                int j = i + 1;
                while (j + 1 < from.Count && from[j].Text == ".") j += 2;
                var table = from.GetRange(i, j - i);
                string alias = table.Last().Value;
                if (j < from.Count && from[j].Is("AS")) j++;
                if (j < from.Count && from[j].Kind == TokenKind.Word && !from[j].Is("ON") && !from[j].Is("LEFT") && !from[j].Is("RIGHT")
                    && !from[j].Is("INNER") && !from[j].Is("JOIN") && !from[j].Is("WHERE") && !from[j].Is("CROSS") && !from[j].Is("FULL") && !from[j].Is("OUTER"))
                    alias = from[j].Value;
                items.Add(new KeyValuePair<List<Token>, string>(table, alias));
                expect = false;
            }
            return items;
        }

        internal static int TopLevel(List<Token> s, string word, int from)
        {
            int depth = 0;
            for (int i = from; i < s.Count; i++)
            {
                if (s[i].Text == "(") depth++;
                else if (s[i].Text == ")") depth--;
                else if (depth == 0 && s[i].Is(word)) return i;
            }
            return -1;
        }

        /// <summary>
        /// (source) a PIVOT(AGG(value) FOR col IN ([x], [y])) AS p becomes (SELECT other columns of the source,
        /// AGG(CASE WHEN col = 'x' THEN value END) AS [x], ... FROM (source) a GROUP BY the other columns) AS p.
        /// </summary>
        private static List<Token> Pivot(List<Token> s)
        {
            int at = TopLevel(s, "PIVOT", 1);
            if (at < 2 || s[at - 2].Text != ")") return s;
            int open = at - 2;
            for (int depth = 0; open >= 0; open--)
                if (s[open].Text == ")") depth++;
                else if (s[open].Text == "(" && --depth == 0) break;
            var source = s.GetRange(open + 1, at - 2 - open - 1);
            int close = Close(s, at + 1), fn = at + 2, valOpen = at + 3, valClose = Close(s, valOpen);
            var value = s.GetRange(valOpen + 1, valClose - valOpen - 1);
            Token col = s[valClose + 2];
            var values = SplitTop(s.GetRange(valClose + 5, close - 1 - (valClose + 5)), ",");
            var others = new List<string>();
            int from = TopLevel(source, "FROM", 1);
            foreach (var item in SplitTop(source.GetRange(1, from - 1), ","))
            {
                string name = item.Last().Value;
                if (!name.Equals(col.Value, StringComparison.OrdinalIgnoreCase) && !(value.Count == 1 && name.Equals(value[0].Value, StringComparison.OrdinalIgnoreCase)))
                    others.Add("[" + name + "]");
            }
            var sb = new StringBuilder("SELECT " + string.Join(", ", others));
            foreach (var v in values)
                sb.Append(", " + s[fn].Text + "(CASE WHEN " + col.Text + " = '" + v[0].Value.Replace("'", "''") + "' THEN "
                    + string.Join(" ", value.Select(x => x.Text)) + " END) AS " + v[0].Text);
            var o = s.Take(open + 1).ToList();
            o.AddRange(Token.Split(sb.ToString() + " FROM ("));
            o.AddRange(source);
            o.AddRange(Token.Split(") " + s[at - 1].Text + " GROUP BY " + string.Join(", ", others)));
            o.AddRange(s.Skip(at - 2).Take(1));
            o.AddRange(s.Skip(close + 1));
            return o;
        }

        private static List<List<Token>> SplitTop(List<Token> s, string sep)
        {
            var parts = new List<List<Token>> { new List<Token>() };
            int depth = 0;
            foreach (var k in s)
            {
                if (k.Text == "(") depth++;
                if (k.Text == ")") depth--;
                if (depth == 0 && k.Text == sep) { parts.Add(new List<Token>()); continue; }
                parts[parts.Count - 1].Add(k);
            }
            return parts.Where(p => p.Count > 0).ToList();
        }

        private static List<Token> Statement(List<Token> s)
        {
            var o = new List<Token>();
            if (s[0].Is("TRUNCATE")) return Token.Split("DELETE FROM").Concat(s.Skip(2)).ToList();
            if (s[0].Is("CREATE")) s = Storage(s);
            if (s[0].Is("CREATE") && s.Count > 2 && s[1].Is("TABLE") && s[2].Value.StartsWith("#"))
                return Token.Split("CREATE TEMP TABLE").Concat(s.Skip(2)).ToList();
            if (s[0].Is("CREATE") && s[1].Is("TABLE")) return Identity(s);
            if (s[0].Is("SELECT"))
            {
                return Pivot(s);
            }
            if (s[0].Is("DELETE"))
            {
                if (s[1].Is("FROM")) return s;
                int from = TopLevel(s, "FROM", 2);
                if (from < 0) return Token.Split("DELETE FROM").Concat(s.Skip(1)).ToList();
                int where = TopLevel(s, "WHERE", from);
                var fromClause = s.GetRange(from + 1, (where < 0 ? s.Count : where) - from - 1);
                var item = FromItems(fromClause).First(x => x.Value.Equals(s[1].Value, StringComparison.OrdinalIgnoreCase));
                o.AddRange(Token.Split("DELETE FROM"));
                o.AddRange(item.Key);
                o.AddRange(Token.Split("WHERE rowid IN (SELECT " + s[1].Text + ".rowid FROM"));
                o.AddRange(s.Skip(from + 1));
                o.Add(new Token(TokenKind.Punct, ")"));
                return o;
            }
            if (s[0].Is("UPDATE"))
            {
                int set = TopLevel(s, "SET", 1);
                int from = TopLevel(s, "FROM", set);
                int where = TopLevel(s, "WHERE", set);
                int setEnd = from >= 0 ? from : where >= 0 ? where : s.Count;
                var assigns = SetList(s.GetRange(set + 1, setEnd - set - 1));
                if (from < 0) return s.Take(set + 1).Concat(assigns).Concat(s.Skip(setEnd)).ToList();
                var fromClause = s.GetRange(from + 1, (where < 0 ? s.Count : where) - from - 1);
                var target = s.GetRange(1, set - 1);
                var items = FromItems(fromClause);
                bool first = items.Count > 0 && (items[0].Value.Equals(target.Last().Value, StringComparison.OrdinalIgnoreCase)
                    || items[0].Key.Last().Value.Equals(target.Last().Value, StringComparison.OrdinalIgnoreCase));
                o.Add(s[0]);
                if (!first)
                {
                    o.AddRange(target);
                    o.Add(s[set]);
                    o.AddRange(assigns);
                    o.AddRange(s.Skip(from));
                    return o;
                }
                // UPDATE a SET .. FROM t a JOIN b ON c WHERE w  =>  UPDATE t AS a SET .. FROM b WHERE (c) AND (w)
                int k = items[0].Key.Count, n = fromClause.Count;
                if (k < n && fromClause[k].Is("AS")) k++;
                if (k < n && fromClause[k].Kind == TokenKind.Word && fromClause[k].Value.Equals(items[0].Value, StringComparison.OrdinalIgnoreCase)) k++;
                var rest = new List<Token>();
                var cond = new List<Token>();
                if (k < n && fromClause[k].Text == ",") rest.AddRange(fromClause.Skip(k + 1));
                else if (k < n)
                {
                    int j = k;
                    while (j < n && !fromClause[j].Is("JOIN")) j++;
                    int on = TopLevel(fromClause, "ON", j + 1), next = on;
                    while (++next < n && !(fromClause[next].Is("LEFT") || fromClause[next].Is("RIGHT") || fromClause[next].Is("INNER")
                        || fromClause[next].Is("JOIN") || fromClause[next].Is("CROSS") || fromClause[next].Is("FULL"))) { }
                    rest.AddRange(fromClause.GetRange(j + 1, on - j - 1));
                    rest.AddRange(fromClause.Skip(next));
                    cond.AddRange(fromClause.GetRange(on + 1, next - on - 1));
                }
                if (where >= 0)
                {
                    if (cond.Count > 0) cond.Add(new Token(TokenKind.Word, "AND"));
                    cond.Add(new Token(TokenKind.Punct, "("));
                    cond.AddRange(s.Skip(where + 1));
                    cond.Add(new Token(TokenKind.Punct, ")"));
                }
                o.AddRange(items[0].Key);
                o.Add(new Token(TokenKind.Word, "AS"));
                o.Add(new Token(TokenKind.Word, "[" + items[0].Value + "]", items[0].Value));
                o.Add(s[set]);
                o.AddRange(assigns);
                if (rest.Count > 0) { o.Add(s[from]); o.AddRange(rest); }
                if (cond.Count > 0) { o.Add(new Token(TokenKind.Word, "WHERE")); o.AddRange(cond); }
                return o;
            }
            return s;
        }

        /// <summary>SET t.col = x: SQLite names the column alone.</summary>
        private static List<Token> SetList(List<Token> s)
        {
            var o = new List<Token>();
            int depth = 0;
            for (int i = 0; i < s.Count; i++)
            {
                if (s[i].Text == "(") depth++;
                if (s[i].Text == ")") depth--;
                bool lhs = depth == 0 && (i == 0 || s[i - 1].Text == ",");
                if (lhs && i + 2 < s.Count && s[i + 1].Text == "." && s[i + 2].Kind == TokenKind.Word) { i++; continue; }
                o.Add(s[i]);
            }
            return o;
        }

        /// <summary>CREATE TABLE/INDEX: the storage clauses CLUSTERED, NONCLUSTERED, WITH (..) and ON [PRIMARY] dropped.</summary>
        private static List<Token> Storage(List<Token> s)
        {
            var o = new List<Token>();
            for (int i = 0; i < s.Count; i++)
            {
                if (s[i].Is("CLUSTERED") || s[i].Is("NONCLUSTERED")) continue;
                if (s[i].Is("WITH") && i + 1 < s.Count && s[i + 1].Text == "(") { i = Close(s, i + 1); continue; }
                if (s[i].Is("ON") && i + 1 < s.Count && s[i + 1].Text.Equals("[PRIMARY]", StringComparison.OrdinalIgnoreCase)) { i++; continue; }
                o.Add(s[i]);
            }
            return o;
        }

        /// <summary>
        /// CREATE TABLE: "bigint IDENTITY(1,1) PRIMARY KEY" becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT (a CONSTRAINT ..
        /// PRIMARY KEY (..) beside it, on that column, is dropped); a type in brackets ([int]) loses them.
        /// </summary>
        private static List<Token> Identity(List<Token> s)
        {
            var o = new List<Token>();
            bool identity = false;
            for (int i = 0; i < s.Count; i++)
            {
                if (identity && s[i].Is("CONSTRAINT") && i + 4 < s.Count && s[i + 2].Is("PRIMARY") && s[i + 4].Text == "(")
                {
                    o.RemoveAt(o.Count - 1);
                    i = Close(s, i + 4);
                    continue;
                }
                if (i > 1 && (s[i - 2].Text == "(" || s[i - 2].Text == ",") && s[i].Kind == TokenKind.Word && s[i].Text[0] == '[' && !s[i - 1].Is("CONSTRAINT"))
                {
                    o.Add(new Token(TokenKind.Word, s[i].Value));
                    continue;
                }
                if (s[i].Is("IDENTITY"))
                {
                    identity = true;
                    o.RemoveAt(o.Count - 1);
                    o.AddRange(Token.Split("INTEGER PRIMARY KEY AUTOINCREMENT"));
                    i = s[i + 1].Text == "(" ? Close(s, i + 1) : i;
                    while (i + 1 < s.Count && s[i + 1].Text != "," && s[i + 1].Text != ")") i++;
                    continue;
                }
                o.Add(s[i]);
            }
            // SQL Server stores '' in an int or bit column as 0, and a datetime by its value whatever literal it came as
            // (one text form here, which compares and sorts by value); triggers do the same here
            string table = s[s.FindIndex(t => t.Text == "(") - 1].Text;
            var fixes = new List<string>();
            for (int i = 1; i + 1 < s.Count; i++)
            {
                if (s[i - 1].Text != "(" && s[i - 1].Text != ",") continue;
                string c = s[i].Text, type = s[i + 1].Value.ToLowerInvariant();
                if (new[] { "int", "bigint", "smallint", "tinyint", "bit" }.Contains(type)) fixes.Add(c + " = 0 WHERE rowid = new.rowid AND " + c + " = ''");
                else if (new[] { "datetime", "smalldatetime", "datetime2", "date" }.Contains(type))
                    fixes.Add(c + " = tsql_convert('" + type + "', " + c + ") WHERE rowid = new.rowid AND " + c + " IS NOT tsql_convert('" + type + "', " + c + ")");
            }
            foreach (string ev in fixes.Count > 0 ? new[] { "INSERT", "UPDATE" } : new string[0])
                o.AddRange(Token.Split("; CREATE TRIGGER [" + table.Trim('[', ']') + "_" + ev + "] AFTER " + ev + " ON " + table + " BEGIN "
                    + string.Concat(fixes.Select(f => "UPDATE " + table + " SET " + f + "; ")) + "END"));
            return o;
        }

        /// <summary>+ chains with a string operand become ||.</summary>
        private static void Concat(List<Token> o)
        {
            var chains = new Stack<List<int>>();
            var groups = new List<List<int>>();
            chains.Push(new List<int>());
            groups.Add(chains.Peek());
            for (int i = 0; i < o.Count; i++)
            {
                string x = o[i].Text;
                if (x == "(") { chains.Push(new List<int>()); groups.Add(chains.Peek()); }
                else if (x == ")") { if (chains.Count > 1) chains.Pop(); }
                else if (x == "+") chains.Peek().Add(i);
                else if (o[i].Kind == TokenKind.Punct ? ChainBreaks.Contains(x) : o[i].Kind == TokenKind.Word && o[i].Text[0] != '[' && ChainBreaks.Contains(x))
                {
                    var next = new List<int>();
                    var top = chains.Pop();
                    chains.Push(next);
                    groups.Add(next);
                }
            }
            foreach (var chain in groups)
                if (chain.Any(p => Stringy(o, p - 1, -1) || Stringy(o, p + 1, 1)))
                    foreach (int p in chain) o[p] = new Token(TokenKind.Punct, "||");
        }

        private static bool Stringy(List<Token> o, int i, int dir)
        {
            if (i < 0 || i >= o.Count) return false;
            if (o[i].Kind == TokenKind.String) return true;
            int open, close;
            if (dir < 0 && o[i].Text == ")")
            {
                close = i;
                int depth = 0;
                for (open = i; open >= 0; open--)
                {
                    if (o[open].Text == ")") depth++;
                    else if (o[open].Text == "(" && --depth == 0) break;
                }
                if (open < 0) return false;
            }
            else if (dir > 0 && (o[i].Text == "(" || (i + 1 < o.Count && o[i + 1].Text == "(" && o[i].Kind == TokenKind.Word)))
            {
                open = o[i].Text == "(" ? i : i + 1;
                close = Close(o, open);
            }
            else return false;
            string f = open > 0 && o[open - 1].Kind == TokenKind.Word ? o[open - 1].Text.ToLowerInvariant() : "";
            var inner = o.GetRange(open + 1, close - open - 1);
            if (StringFunctions.Contains(f)) return true;
            if (f == "cast") return inner.Any(x => x.Is("varchar") || x.Is("nvarchar") || x.Is("char") || x.Is("nchar"));
            if (f == "tsql_convert") return inner.Count > 0 && inner[0].Text.ToLowerInvariant().Contains("char");
            if (f == "ifnull" || f == "coalesce" || f == "") return inner.Count > 0 && (f != "" || inner[0].Is("CASE")) && inner.Any(x => x.Kind == TokenKind.String);
            return false;
        }
    }
}
