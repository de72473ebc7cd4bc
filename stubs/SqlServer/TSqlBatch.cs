// Part of the SQL Server stand-in: runs one T-SQL batch on SQLite. Statements are split the way
// SQL Server reads them (no ';' needed), DECLARE/SET/SELECT @v= keep variables, IF/WHILE/BEGIN..END
// run here, EXEC runs a procedure stored from the schema, SET NOCOUNT/XACT_ABORT and BEGIN TRAN/COMMIT
// are accepted (the caller's ADO.NET transaction is the only one), as is USE master; cursors (DECLARE .. CURSOR
// FOR, OPEN, FETCH NEXT .. INTO, CLOSE, DEALLOCATE) run here, and CREATE/BACKUP/RESTORE DATABASE and DBCC
// SHRINKDATABASE work on the catalog files (ALTER DATABASE .. SET is accepted), USE [X] reopens the connection
// on catalog X, ALTER TABLE .. ADD DEFAULT .. FOR writes the default into the table's definition, SELECT .. INTO #t
// makes #t with the selected columns' declared types. Every other statement is translated
// to SQLite (TSqlTranslator) and run with the variables bound as parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal sealed class TSqlBatch
    {
        private static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "IF", "WHILE", "BEGIN", "END", "ELSE", "EXEC", "EXECUTE",
            "WITH", "CREATE", "ALTER", "DROP", "TRUNCATE", "USE", "COMMIT", "ROLLBACK", "PRINT", "RETURN", "GO", "BREAK", "CONTINUE",
            "OPEN", "FETCH", "CLOSE", "DEALLOCATE", "BACKUP", "RESTORE", "DBCC"
        };

        private SqliteConnection conn;
        private readonly SqliteTransaction tran;
        private string catalog;
        private readonly StandInConnection owner;
        private Dictionary<string, object> vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private List<Token> t;
        private int pos;
        private bool nocount, returned, breaking;
        private long lastCount;
        private int fetchStatus = -1;
        private readonly Dictionary<string, List<Token>> cursorQueries = new Dictionary<string, List<Token>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Queue<DataRow>> cursors = new Dictionary<string, Queue<DataRow>>(StringComparer.OrdinalIgnoreCase);

        public readonly List<DataTable> Results = new List<DataTable>();
        public int RowsAffected = -1;

        public TSqlBatch(SqliteConnection conn, SqliteTransaction tran, string catalog, StandInConnection owner = null)
        {
            this.owner = owner;
            this.conn = conn;
            this.tran = tran;
            this.catalog = catalog;
        }

        public void Run(string sql, DbParameterCollection parameters)
        {
            if (parameters != null)
                foreach (DbParameter p in parameters) vars[Name(p.ParameterName)] = p.Value;
            var saved = t;
            t = Token.Split(sql);
            pos = 0;
            while (pos < t.Count && !returned) Statement(true);
            t = saved;
        }

        private static string Name(string p) { return p.StartsWith("@") ? p : "@" + p; }

        private bool Is(int i, string word) { return i < t.Count && t[i].Is(word); }

        private void Statement(bool run)
        {
            if (t[pos].Text == ";") { pos++; return; }
            if (Is(pos, "BEGIN") && !Is(pos + 1, "TRAN") && !Is(pos + 1, "TRANSACTION"))
            {
                pos++;
                while (pos < t.Count && !Is(pos, "END")) Statement(run && !returned && !breaking);
                pos++;
                return;
            }
            if (Is(pos, "IF"))
            {
                pos++;
                int c = pos;
                SkipExpression();
                bool yes = run && Truth(c, pos);
                Statement(run && yes);
                while (pos < t.Count && t[pos].Text == ";") pos++;
                if (Is(pos, "ELSE")) { pos++; Statement(run && !yes); }
                return;
            }
            if (Is(pos, "WHILE"))
            {
                pos++;
                int c = pos;
                SkipExpression();
                int body = pos;
                while (run && !returned && !breaking && Truth(c, body)) { pos = body; Statement(true); }
                breaking = false;
                pos = body;
                Statement(false);
                return;
            }
            int start = pos;
            pos = Is(pos, "CREATE") && (Is(pos + 1, "PROC") || Is(pos + 1, "PROCEDURE")) ? t.Count : End(pos);
            if (run && !returned && !breaking) Simple(t.GetRange(start, pos - start));
        }

        /// <summary>Skips an IF/WHILE condition: up to the first statement keyword outside brackets.</summary>
        private void SkipExpression()
        {
            int depth = 0;
            while (pos < t.Count)
            {
                if (t[pos].Text == "(") depth++;
                else if (t[pos].Text == ")") depth--;
                else if (depth == 0 && t[pos].Kind == TokenKind.Word && Starts.Contains(t[pos].Text)) return;
                pos++;
            }
        }

        /// <summary>The end of a simple statement that starts at i.</summary>
        private int End(int i)
        {
            string first = t[i].Text.ToUpperInvariant();
            int depth = 0, cases = 0;
            bool setSeen = false, selectSeen = first == "SELECT", valuesSeen = false, mainSeen = false, cursor = first == "DECLARE" && Is(i + 2, "CURSOR");
            if (Is(i + 1, "TRAN") || Is(i + 1, "TRANSACTION")) i++;
            for (i++; i < t.Count; i++)
            {
                Token k = t[i];
                if (k.Text == "(") { depth++; continue; }
                if (k.Text == ")") { depth--; continue; }
                if (depth > 0) continue;
                if (k.Text == ";") return i;
                if (k.Kind != TokenKind.Word) continue;
                string w = k.Text.ToUpperInvariant();
                if (w == "CASE") { cases++; continue; }
                if (w == "END" && cases > 0) { cases--; continue; }
                if (w == "ELSE" && cases > 0) continue;
                if (w == "VALUES") valuesSeen = true;
                if (!Starts.Contains(w)) continue;
                string prev = t[i - 1].Text.ToUpperInvariant();
                if (w == "SELECT" && (prev == "UNION" || prev == "ALL" || prev == "EXCEPT" || prev == "INTERSECT")) continue;
                if (w == "SELECT" && (first == "INSERT" && !valuesSeen || cursor) && !selectSeen) { selectSeen = true; continue; }
                if (w == "WITH" && (first == "BACKUP" || first == "RESTORE")) continue;
                if (w == "SET" && (first == "UPDATE" || first == "ALTER") && !setSeen) { setSeen = true; continue; }
                if (first == "WITH" && !mainSeen && (w == "SELECT" || w == "INSERT" || w == "UPDATE" || w == "DELETE")) { mainSeen = true; first = w; continue; }
                if (w == "WITH" && i + 1 < t.Count && t[i + 1].Text == "(") continue;
                if (w == "EXEC" || w == "EXECUTE") { if (first == "INSERT" && !valuesSeen && !selectSeen) continue; }
                return i;
            }
            return i;
        }

        private bool Truth(int from, int to)
        {
            var cond = t.GetRange(from, to - from);
            var q = new List<Token>();
            q.AddRange(Token.Split("SELECT CASE WHEN ("));
            q.AddRange(cond);
            q.AddRange(Token.Split(") THEN 1 ELSE 0 END"));
            return Convert.ToInt64(Scalar(q)) == 1;
        }

        private object Scalar(List<Token> select)
        {
            var table = Query(select);
            return table.Rows.Count == 0 ? DBNull.Value : table.Rows[0][0];
        }

        private void Simple(List<Token> s)
        {
            string w = s[0].Text.ToUpperInvariant();
            switch (w)
            {
                case "DECLARE":
                    if (s.Count > 2 && s[2].Is("CURSOR")) { cursorQueries[s[1].Text] = s.Skip(s.FindIndex(x => x.Is("FOR")) + 1).ToList(); return; }
                    foreach (var part in SplitTop(s.Skip(1).ToList(), ","))
                    {
                        string name = part[0].Text;
                        int eq = part.FindIndex(x => x.Text == "=");
                        vars[name] = eq < 0 ? DBNull.Value : Eval(part.Skip(eq + 1).ToList());
                    }
                    return;
                case "SET":
                    if (s[1].Kind == TokenKind.Var)
                    {
                        int eq = s.FindIndex(x => x.Text == "=");
                        vars[s[1].Text] = Eval(s.Skip(eq + 1).ToList());
                    }
                    else if (s[1].Is("NOCOUNT")) nocount = s[2].Is("ON");
                    return;
                case "BEGIN": case "COMMIT": case "ROLLBACK": case "PRINT": case "GO":
                case "USE" when s.Count > 1 && (s[1].Value.Equals(catalog, StringComparison.OrdinalIgnoreCase) || s[1].Value.Equals("master", StringComparison.OrdinalIgnoreCase)):
                    return;
                case "USE" when owner != null && tran == null:
                    owner.ChangeDatabase(s[1].Value);
                    conn = owner.Inner;
                    catalog = owner.Database;
                    return;
                case "ALTER" when s[1].Is("DATABASE"): SqlStandInFactory.HeldCatalogFile(s[2].Value); return;
                case "ALTER" when s[1].Is("TABLE") && TSqlTranslator.TopLevel(s, "DEFAULT", 2) > 0: AddDefault(s); return;
                case "OPEN": cursors[s[1].Text] = new Queue<DataRow>(Query(cursorQueries[s[1].Text]).Rows.Cast<DataRow>()); return;
                case "FETCH":
                    int into = s.FindIndex(x => x.Is("INTO"));
                    var rows = cursors[s[into - 1].Text];
                    fetchStatus = rows.Count > 0 ? 0 : -1;
                    if (rows.Count > 0)
                    {
                        DataRow row = rows.Dequeue();
                        var targets = s.Skip(into + 1).Where(x => x.Kind == TokenKind.Var).ToList();
                        for (int i = 0; i < targets.Count; i++) vars[targets[i].Text] = row[i];
                    }
                    return;
                case "CLOSE": cursors.Remove(s[1].Text); return;
                case "DEALLOCATE": cursorQueries.Remove(s[1].Text); return;
                case "BACKUP": case "RESTORE": case "DBCC": Admin(s); return;
                case "RETURN": returned = true; return;
                case "BREAK": breaking = true; return;
                case "EXEC": case "EXECUTE": Procedure(s); return;
                case "CREATE":
                    if (s[1].Is("PROC") || s[1].Is("PROCEDURE")) { StoreProcedure(s); return; }
                    if (s[1].Is("DATABASE")) { SqlStandInFactory.CreateCatalog(s[2].Value); return; }   // ON/LOG ON files ignored, as RESTORE's MOVE
                    break;
                case "SELECT":
                    int a = 1;
                    if (s[a].Is("TOP")) a += s[a + 1].Text == "(" ? 4 : 2;
                    if (a + 1 < s.Count && s[a].Kind == TokenKind.Var && s[a + 1].Text == "=") { Assign(s); return; }
                    int selectInto = TSqlTranslator.TopLevel(s, "INTO", 1);
                    if (selectInto > 0) { SelectInto(s, selectInto); return; }
                    break;
            }
            Exec(s, true);
        }

        /// <summary>SELECT @a=x,@b=y FROM ...: the variables take the values of the last row.</summary>
        private void Assign(List<Token> s)
        {
            var names = new List<string>();
            var q = new List<Token>();
            int depth = 0;
            for (int i = 0; i < s.Count; i++)
            {
                if (s[i].Text == "(") depth++;
                if (s[i].Text == ")") depth--;
                bool item = depth == 0 && i > 0 && (t0(s, i - 1) == "SELECT" || s[i - 1].Text == "," || (i > 1 && t0(s, i - 2) == "TOP") || (i > 3 && t0(s, i - 4) == "TOP" && s[i - 1].Text == ")"));
                if (item && s[i].Kind == TokenKind.Var && i + 1 < s.Count && s[i + 1].Text == "=" && !names.Contains(s[i].Text))
                {
                    names.Add(s[i].Text);
                    i++;
                    if (i + 2 < s.Count && s[i + 1].Text == s[i - 1].Text && s[i + 2].Text == "+")
                    {
                        // @v = @v + x over rows appends x of every row: one aggregate row
                        int j = i + 3;
                        for (int d = 0; j < s.Count && !(d == 0 && (s[j].Text == "," || s[j].Is("FROM"))); j++)
                            d += s[j].Text == "(" ? 1 : s[j].Text == ")" ? -1 : 0;
                        q.Add(s[i + 1]);
                        q.AddRange(Token.Split("+ ifnull(group_concat(("));
                        q.AddRange(s.GetRange(i + 3, j - i - 3));
                        q.AddRange(Token.Split("), ''), '')"));
                        i = j - 1;
                    }
                    continue;
                }
                q.Add(s[i]);
            }
            var table = Query(q);
            foreach (DataRow row in table.Rows)
                for (int i = 0; i < names.Count; i++) vars[names[i]] = row[i];
            lastCount = table.Rows.Count;
        }

        /// <summary>SELECT .. INTO #t ..: #t a temporary table whose columns take the declared types of the selected columns (an expression's none, so its values keep theirs).</summary>
        private void SelectInto(List<Token> s, int into)
        {
            var select = s.Take(into).Concat(s.Skip(into + 2)).ToList();
            var columns = new List<string>();
            using (var cmd = Command(select))
            using (var r = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
                for (int i = 0; i < r.FieldCount; i++) columns.Add("[" + r.GetName(i).Replace("]", "]]") + "] " + r.GetDataTypeName(i));
            new SqliteCommand("CREATE TEMP TABLE " + s[into + 1].Text + " (" + string.Join(", ", columns) + ")", conn, tran).ExecuteNonQuery();
            Exec(Token.Split("INSERT INTO " + s[into + 1].Text).Concat(select).ToList(), false);
        }

        /// <summary>
        /// BACKUP DATABASE [X] TO DISK = 'f': a copy of X's catalog at f. RESTORE DATABASE [X] FROM DISK = 'f' (WITH
        /// REPLACE, MOVE ...: the stand-in keeps its catalogs in its own folder): f copied back as catalog X, a new catalog
        /// under a new name. DBCC SHRINKDATABASE([X]): X vacuumed. SQLite writes the copies (VACUUM INTO) and opens f
        /// itself, so f is the path as the server is given it, where the program's own folder calls put it.
        /// </summary>
        private void Admin(List<Token> s)
        {
            bool shrink = s[0].Is("DBCC") && s[1].Is("SHRINKDATABASE"), restore = s[0].Is("RESTORE");
            if (!shrink && !s[1].Is("DATABASE")) throw new NotSupportedException(s[0].Text + " " + s[1].Text);
            string name = shrink ? s[3].Value : s[2].Value;
            string disk = shrink ? null : Convert.ToString(Eval(s.GetRange(s.FindIndex(x => x.Is("DISK")) + 2, 1)));
            string file = restore ? Path.Combine(SqlStandInFactory.DataFolder, name + ".db") : SqlStandInFactory.HeldCatalogFile(name);
            using (var c = new SqliteConnection("Data Source=" + (restore ? disk + ";FailIfMissing=True;Read Only=True" : file)))
            {
                c.Open();
                var cmd = new SqliteCommand(shrink ? "VACUUM" : "VACUUM INTO @f", c);
                cmd.Parameters.AddWithValue("@f", restore ? file : disk);
                if (restore)
                {
                    new SqliteCommand("SELECT count(*) FROM sqlite_master", c).ExecuteScalar();   // a backup, before X is replaced
                    File.Delete(file);
                }
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// ALTER TABLE t ADD [CONSTRAINT c] DEFAULT (x) FOR col: SQLite keeps a default only in the table's CREATE text, so x
        /// is written into col's definition there (writable_schema and schema_version + 1, as SQLite's ALTER TABLE page does it).
        /// </summary>
        private void AddDefault(List<Token> s)
        {
            int d = TSqlTranslator.TopLevel(s, "DEFAULT", 2), f = TSqlTranslator.TopLevel(s, "FOR", d);
            var segs = Segments(s, 2, NameEnd(s, 2));
            string schema = segs.Count >= 3 ? TSqlTranslator.MapCatalog(segs[segs.Count - 3], catalog) : "main";
            var get = new SqliteCommand("SELECT sql FROM " + schema + ".sqlite_master WHERE type='table' AND name=@t COLLATE NOCASE", conn, tran);
            get.Parameters.AddWithValue("@t", segs.Last());
            var def = Token.Split(Convert.ToString(get.ExecuteScalar()));
            int col = 0, depth = 0;
            for (int i = 0; i < def.Count; i++)
            {
                depth += def[i].Text == "(" ? 1 : def[i].Text == ")" ? -1 : 0;
                if (depth == 1 && (def[i - 1].Text == "(" || def[i - 1].Text == ",") && def[i].Value.Equals(s[f + 1].Value, StringComparison.OrdinalIgnoreCase)) col = i;
                if (col > 0 && (depth == 0 || depth == 1 && def[i].Text == ",")) { col = i; break; }
            }
            if (col == 0) throw new InvalidOperationException("Invalid column name '" + s[f + 1].Value + "'.");
            def.InsertRange(col, Token.Split("DEFAULT " + TSqlTranslator.Translate(s.GetRange(d + 1, f - d - 1), catalog, lastCount, fetchStatus)));
            long version = (long)new SqliteCommand("PRAGMA " + schema + ".schema_version", conn, tran).ExecuteScalar();
            new SqliteCommand("PRAGMA writable_schema=ON", conn, tran).ExecuteNonQuery();
            var set = new SqliteCommand("UPDATE " + schema + ".sqlite_master SET sql=@s WHERE type='table' AND name=@t COLLATE NOCASE", conn, tran);
            set.Parameters.AddWithValue("@s", string.Join(" ", def.Select(x => x.Text)));
            set.Parameters.AddWithValue("@t", segs.Last());
            set.ExecuteNonQuery();
            new SqliteCommand("PRAGMA " + schema + ".schema_version=" + (version + 1) + "; PRAGMA writable_schema=OFF", conn, tran).ExecuteNonQuery();
        }

        private static string t0(List<Token> s, int i) { return i >= 0 && i < s.Count ? s[i].Text.ToUpperInvariant() : ""; }

        private object Eval(List<Token> expr)
        {
            var q = Token.Split("SELECT");
            q.AddRange(expr);
            return Scalar(q);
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

        private static int NameEnd(List<Token> s, int i)
        {
            int j = i + 1;
            while (j < s.Count && s[j].Text == ".")
                if (++j < s.Count && s[j].Kind == TokenKind.Word && s[j].Text != ".") j++;
            return j;
        }

        private static List<string> Segments(List<Token> s, int from, int to)
        {
            var segs = new List<string> { "" };
            for (int i = from; i < to; i++)
                if (s[i].Text == ".") segs.Add(""); else segs[segs.Count - 1] = s[i].Value;
            return segs;
        }

        private void StoreProcedure(List<Token> s)
        {
            var cmd = new SqliteCommand("insert or replace into __procs(name, body) values(@n, @b)", conn, tran);
            cmd.Parameters.AddWithValue("@n", Segments(s, 2, NameEnd(s, 2)).Last());
            cmd.Parameters.AddWithValue("@b", string.Join(" ", s.Select(x => x.Text)));
            cmd.ExecuteNonQuery();
        }

        private static bool IsOutput(Token x) { return x.Is("OUTPUT") || x.Is("OUT"); }

        /// <summary>EXEC [@r=] name args: runs a procedure of the schema with its parameters as variables.</summary>
        private void Procedure(List<Token> s)
        {
            int i = 1;
            string target = null;
            if (s.Count > 3 && s[1].Kind == TokenKind.Var && s[2].Text == "=") { target = s[1].Text; i = 3; }
            int e = NameEnd(s, i);
            var segs = Segments(s, i, e);
            string schema = segs.Count >= 3 ? TSqlTranslator.MapCatalog(segs[segs.Count - 3], catalog) : "main";
            if (segs.Last().Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var dynamic = new TSqlBatch(conn, tran, catalog) { nocount = nocount };
                dynamic.Run(Convert.ToString(Eval(SplitTop(s.Skip(e).ToList(), ",")[0])), null);
                Results.AddRange(dynamic.Results);
                return;
            }
            var find = new SqliteCommand("select body from " + schema + ".__procs where name=@n", conn, tran);
            find.Parameters.AddWithValue("@n", segs.Last());
            string body = find.ExecuteScalar() as string;
            if (body == null) throw new InvalidOperationException("Could not find stored procedure '" + segs.Last() + "'.");
            var def = Token.Split(body);
            int ne = NameEnd(def, 2), asAt = ne;
            for (int depth = 0; asAt < def.Count && !(depth == 0 && def[asAt].Is("AS")); asAt++)
                depth += def[asAt].Text == "(" ? 1 : def[asAt].Text == ")" ? -1 : 0;
            var ptoks = def.GetRange(ne, asAt - ne);
            if (ptoks.Count > 1 && ptoks[0].Text == "(" && ptoks.Last().Text == ")") ptoks = ptoks.GetRange(1, ptoks.Count - 2);
            var args = SplitTop(s.Skip(e).ToList(), ",");
            var inner = new TSqlBatch(conn, tran, catalog) { nocount = nocount };
            var outputs = new Dictionary<string, string>();
            var declared = SplitTop(ptoks, ",");
            for (int k = 0; k < declared.Count; k++)
            {
                var d = declared[k];
                string pname = d[0].Text;
                int eq = d.FindIndex(x => x.Text == "=");
                List<Token> expr = eq < 0 ? null : d.Skip(eq + 1).Where(x => !IsOutput(x)).ToList();
                var arg = args.FirstOrDefault(x => x.Count > 1 && x[0].Text.Equals(pname, StringComparison.OrdinalIgnoreCase) && x[1].Text == "=");
                if (arg != null) expr = arg.Skip(2).ToList();
                else if (k < args.Count && !(args[k].Count > 1 && args[k][0].Kind == TokenKind.Var && args[k][1].Text == "=")) expr = args[k];
                if (expr != null && IsOutput(expr.Last()))
                {
                    expr = expr.Take(expr.Count - 1).ToList();
                    outputs[pname] = expr[0].Text;
                }
                inner.vars[pname] = expr == null ? DBNull.Value : Eval(expr);
            }
            inner.t = def.Skip(asAt + 1).ToList();
            while (inner.pos < inner.t.Count && !inner.returned) inner.Statement(true);
            Results.AddRange(inner.Results);
            if (inner.RowsAffected >= 0) RowsAffected = Math.Max(RowsAffected, 0) + inner.RowsAffected;
            foreach (var o in outputs) vars[o.Value] = inner.vars[o.Key];
            if (target != null) vars[target] = 0;
        }

        /// <summary>Translates and runs one statement, keeping its result set or row count.</summary>
        private void Exec(List<Token> s, bool keep)
        {
            using (var cmd = Command(s))
            using (var r = cmd.ExecuteReader())
            {
                if (r.FieldCount > 0)
                {
                    var table = Table(r);
                    if (keep) Results.Add(table);
                    lastCount = table.Rows.Count;
                }
                else
                {
                    lastCount = Math.Max(r.RecordsAffected, 0);
                    if (keep && !nocount && TSqlTranslator.IsDml(s)) RowsAffected = Math.Max(RowsAffected, 0) + r.RecordsAffected;
                }
            }
        }

        private DataTable Query(List<Token> s)
        {
            using (var cmd = Command(s))
            using (var r = cmd.ExecuteReader()) return Table(r);
        }

        /// <summary>Schema of a single-table SELECT, for a command builder.</summary>
        public DataTable SchemaOf(string select)
        {
            using (var cmd = Command(Token.Split(select)))
            using (var r = cmd.ExecuteReader(CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly)) return r.GetSchemaTable();
        }

        private SqliteCommand Command(List<Token> s)
        {
            var cmd = new SqliteCommand(TSqlTranslator.Translate(s, catalog, lastCount, fetchStatus), conn, tran);
            foreach (var v in s.Where(x => x.Kind == TokenKind.Var && !x.Text.StartsWith("@@")).Select(x => x.Text).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                object value;
                if (!vars.TryGetValue(v, out value)) throw new InvalidOperationException("Must declare the scalar variable \"" + v + "\".");
                if (value is decimal) value = (double)(decimal)value;
                if (value is DateTime) value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff");
                cmd.Parameters.AddWithValue(v, value ?? DBNull.Value);
            }
            return cmd;
        }

        /// <summary>Reads a result set; columns without a declared type take the type of their values, as SQL Server gives them.</summary>
        private static DataTable Table(SqliteDataReader r)
        {
            var rows = new List<object[]>();
            var declared = new Type[r.FieldCount];
            var names = new string[r.FieldCount];
            for (int i = 0; i < r.FieldCount; i++)
            {
                names[i] = r.GetName(i);
                declared[i] = r.GetDataTypeName(i).Length > 0 ? r.GetFieldType(i) : null;
            }
            while (r.Read())
            {
                var v = new object[r.FieldCount];
                r.GetValues(v);
                rows.Add(v);
            }
            var table = new DataTable();
            for (int i = 0; i < names.Length; i++)
            {
                Type type = declared[i];
                if (type == null)
                {
                    var values = rows.Select(x => x[i]).Where(x => !(x is DBNull)).ToList();
                    if (values.Count == 0) type = typeof(string);
                    else if (values.All(x => "True".Equals(x) || "False".Equals(x))) type = typeof(bool);
                    else if (values.All(x => x is long && (long)x >= int.MinValue && (long)x <= int.MaxValue)) type = typeof(int);
                    else if (values.All(x => x is long)) type = typeof(long);
                    else if (values.All(x => x is long || x is double || x is decimal)) type = typeof(decimal);
                    else type = values.Select(x => x.GetType()).Distinct().Count() == 1 ? values[0].GetType() : typeof(string);
                }
                string name = names[i];
                while (table.Columns.Contains(name)) name += "1";
                table.Columns.Add(name, type);
            }
            foreach (var v in rows)
            {
                var row = table.NewRow();
                for (int i = 0; i < v.Length; i++)
                    row[i] = v[i] is DBNull ? v[i] : table.Columns[i].DataType == typeof(string) ? Convert.ToString(v[i]) : Convert.ChangeType(v[i], table.Columns[i].DataType);
                table.Rows.Add(row);
            }
            table.AcceptChanges();
            return table;
        }
    }
}
