// Stand-in for Microsoft SQL Server (which can't be had here): an ADO.NET provider (DbProviderFactory)
// that keeps one SQLite file per catalog (Mono.Data.Sqlite), creates a missing catalog from the T-SQL
// schema db/<Catalog>.sql, ATTACHes the other catalogs under their own names and runs each T-SQL batch
// through TSqlBatch (translation to SQLite plus variables, IF/WHILE blocks and stored procedures). The
// server's catalog views are temporary views of each connection: sysobjects/syscolumns/sysfiles of each
// catalog, master's sysdatabases (one row per catalog file) and sysprocesses (no other sessions: empty).
// Settings (appSettings): SqlStandInData = folder of the catalog files, SqlStandInSchema = folder of the
// db/*.sql scripts (both default to folders "data" and "db" beside the program).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class SqlStandInFactory : DbProviderFactory
    {
        public static readonly SqlStandInFactory Instance = new SqlStandInFactory();
        private static string dataFolder;
        private static readonly object creating = new object();

        static SqlStandInFactory() { TSqlFunctions.Register(); }

        /// <summary>Folder of the catalog files (setting SqlStandInData); a test may point it at a fresh folder.</summary>
        public static string DataFolder
        {
            get { return dataFolder ?? Setting("SqlStandInData", "data"); }
            set { dataFolder = value; }
        }

        public static string SchemaFolder { get { return Setting("SqlStandInSchema", "db"); } }

        private static string Setting(string key, string dflt)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[key] ?? dflt);
        }

        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbCommand CreateCommand() { return new StandInCommand(); }
        public override DbParameter CreateParameter() { return new SqliteParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new StandInDataAdapter(); }
        public override DbCommandBuilder CreateCommandBuilder() { return new StandInCommandBuilder(); }

        /// <summary>Catalogs that have a schema script.</summary>
        public static IEnumerable<string> Catalogs()
        {
            if (!Directory.Exists(SchemaFolder)) yield break;
            foreach (string f in Directory.GetFiles(SchemaFolder, "*.sql"))
                yield return Path.GetFileNameWithoutExtension(f);
        }

        /// <summary>Catalogs the stand-in holds: the catalog files in its data folder (master.dbo.sysdatabases).</summary>
        public static List<string> HeldCatalogs()
        {
            var names = new List<string>();
            if (Directory.Exists(DataFolder))
                foreach (string f in Directory.GetFiles(DataFolder, "*.db")) names.Add(Path.GetFileNameWithoutExtension(f));
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names;
        }

        /// <summary>Whether the stand-in holds the catalog or has a schema script for it.</summary>
        private static bool Exists(string catalog)
        {
            return HeldCatalogs().Contains(catalog, StringComparer.OrdinalIgnoreCase) || Catalogs().Contains(catalog, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The file of a catalog that BACKUP or DBCC names: one the stand-in holds or has a schema script for.</summary>
        public static string HeldCatalogFile(string catalog)
        {
            if (!Exists(catalog))
                throw new InvalidOperationException("Database '" + catalog + "' does not exist.");
            return CatalogFile(catalog);
        }

        /// <summary>CREATE DATABASE: a new empty catalog file, for a name the stand-in neither holds nor has a schema script for.</summary>
        public static void CreateCatalog(string catalog)
        {
            if (Exists(catalog))
                throw new InvalidOperationException("Database '" + catalog + "' already exists. Choose a different database name.");
            CatalogFile(catalog);
        }

        /// <summary>The file of a catalog, created from its schema script when missing.</summary>
        public static string CatalogFile(string catalog)
        {
            string file = Path.Combine(DataFolder, catalog + ".db");
            lock (creating)
            {
                if (File.Exists(file)) return file;
                Directory.CreateDirectory(DataFolder);
                string script = Path.Combine(SchemaFolder, catalog + ".sql");
                string tmp = file + ".new";
                File.Delete(tmp);
                using (var conn = new SqliteConnection("Data Source=" + tmp))
                {
                    conn.Open();
                    new SqliteCommand("create table __procs(name text primary key, body text)", conn).ExecuteNonQuery();
                    if (File.Exists(script))
                        foreach (string part in System.Text.RegularExpressions.Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$",
                                     System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            if (part.Trim().Length > 0) new TSqlBatch(conn, null, catalog).Run(part, null);
                }
                File.Move(tmp, file);
                return file;
            }
        }
    }

    public sealed class StandInConnection : DbConnection
    {
        private string catalog = "master";
        internal SqliteConnection Inner;

        public override string ConnectionString { get; set; }
        public override string Database { get { return catalog; } }
        public override string DataSource { get { return "127.0.0.1"; } }
        public override string ServerVersion { get { return "11.0"; } }
        public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }
        /// <summary>USE [X] of a catalog the stand-in holds: the connection reopened on X's file.</summary>
        public override void ChangeDatabase(string databaseName)
        {
            SqlStandInFactory.HeldCatalogFile(databaseName);
            Close();
            catalog = databaseName;
            Attach();
        }
        /// <summary>No schema collections: a command builder then names its parameters by position.</summary>
        public override DataTable GetSchema(string collectionName) { return new DataTable(collectionName); }

        public override void Open()
        {
            var csb = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            object c;
            if (csb.TryGetValue("Initial Catalog", out c) || csb.TryGetValue("Database", out c)) catalog = c.ToString();
            Attach();
        }

        private void Attach()
        {
            Inner = new SqliteConnection("Data Source=" + SqlStandInFactory.CatalogFile(catalog) + ";Default Timeout=30");
            Inner.Open();
            var cmd = Inner.CreateCommand();
            foreach (string other in SqlStandInFactory.Catalogs().Union(SqlStandInFactory.HeldCatalogs(), StringComparer.OrdinalIgnoreCase))
                if (!other.Equals(catalog, StringComparison.OrdinalIgnoreCase))
                {
                    cmd.CommandText = "ATTACH DATABASE @f AS [" + other + "]";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@f", SqlStandInFactory.CatalogFile(other));
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    cmd.CommandText = "CREATE TEMP VIEW [" + other + "_sysobjects] AS SELECT name AS id, name, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE type END AS xtype FROM [" + other + "].sqlite_master";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "CREATE TEMP VIEW [" + other + "_syscolumns] AS SELECT m.name AS id, p.name FROM [" + other + "].sqlite_master m, pragma_table_info(m.name, '" + other + "') p WHERE m.type='table'";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "CREATE TEMP VIEW [" + other + "_sysfiles] AS " + Files(other);
                    cmd.ExecuteNonQuery();
                }
            cmd.Parameters.Clear();
            cmd.CommandText = "CREATE TEMP VIEW sysobjects AS SELECT name AS id, name, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' ELSE type END AS xtype FROM sqlite_master";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "CREATE TEMP VIEW syscolumns AS SELECT m.name AS id, p.name FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type='table'";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "CREATE TEMP VIEW sysfiles AS " + Files(catalog);
            cmd.ExecuteNonQuery();
            // the server's catalog (master): one database per catalog file, with a Windows-style path; no other sessions
            var held = new System.Text.StringBuilder("CREATE TEMP VIEW sysdatabases AS SELECT NULL AS dbid, NULL AS name, NULL AS filename WHERE 0");
            int dbid = 0;
            foreach (string name in SqlStandInFactory.HeldCatalogs())
                held.Append(" UNION ALL SELECT " + ++dbid + ", " + Text(name) + ", " + Text(Path.GetFullPath(Path.Combine(SqlStandInFactory.DataFolder, name + ".db")).Replace(Path.DirectorySeparatorChar, '\\')));
            cmd.CommandText = held.ToString();
            cmd.ExecuteNonQuery();
            cmd.CommandText = "CREATE TEMP VIEW sysprocesses AS SELECT NULL AS spid, NULL AS dbid WHERE 0";
            cmd.ExecuteNonQuery();
        }

        private static string Text(string s) { return "'" + s.Replace("'", "''") + "'"; }

        /// <summary>sysfiles of a catalog: its file, size in 8 KB pages.</summary>
        private static string Files(string catalog)
        {
            return "SELECT " + Text(catalog) + " AS name, " + new FileInfo(SqlStandInFactory.CatalogFile(catalog)).Length / 8192 + " AS size";
        }

        public override void Close()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new StandInTransaction(this, Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand() { return new StandInCommand { Connection = this }; }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    public sealed class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection conn;
        internal readonly SqliteTransaction Inner;
        internal StandInTransaction(StandInConnection conn, SqliteTransaction inner) { this.conn = conn; Inner = inner; }
        protected override DbConnection DbConnection { get { return conn; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }

    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand parameterHolder = new SqliteCommand();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameterHolder.Parameters; } }
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqliteParameter(); }

        private TSqlBatch Run()
        {
            var conn = (StandInConnection)Connection;
            var tran = (StandInTransaction)Transaction;
            var batch = new TSqlBatch(conn.Inner, tran == null ? null : tran.Inner, conn.Database, conn);
            string sql = CommandType == CommandType.StoredProcedure ? "EXEC " + CommandText : CommandText;
            batch.Run(sql, parameterHolder.Parameters);
            return batch;
        }

        public override int ExecuteNonQuery() { return Run().RowsAffected; }

        public override object ExecuteScalar()
        {
            var results = Run().Results;
            if (results.Count == 0 || results[0].Rows.Count == 0) return null;
            return results[0].Rows[0][0];
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var batch = Run();
            if (batch.Results.Count == 0) batch.Results.Add(new DataTable());
            var reader = new DataTableReader(batch.Results.ToArray());
            if ((behavior & CommandBehavior.CloseConnection) != 0) return new ClosingReader(reader, Connection);
            return reader;
        }
    }

    /// <summary>A reader that closes its connection when it is closed (CommandBehavior.CloseConnection).</summary>
    internal sealed class ClosingReader : DbDataReader
    {
        private readonly DataTableReader r;
        private readonly DbConnection conn;
        public ClosingReader(DataTableReader r, DbConnection conn) { this.r = r; this.conn = conn; }
        public override void Close() { r.Close(); conn.Close(); }
        public override object this[int ordinal] { get { return r[ordinal]; } }
        public override object this[string name] { get { return r[name]; } }
        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return r.FieldCount; } }
        public override bool HasRows { get { return r.HasRows; } }
        public override bool IsClosed { get { return r.IsClosed; } }
        public override int RecordsAffected { get { return r.RecordsAffected; } }
        public override bool GetBoolean(int i) { return r.GetBoolean(i); }
        public override byte GetByte(int i) { return r.GetByte(i); }
        public override long GetBytes(int i, long o, byte[] b, int bo, int l) { return r.GetBytes(i, o, b, bo, l); }
        public override char GetChar(int i) { return r.GetChar(i); }
        public override long GetChars(int i, long o, char[] b, int bo, int l) { return r.GetChars(i, o, b, bo, l); }
        public override string GetDataTypeName(int i) { return r.GetDataTypeName(i); }
        public override DateTime GetDateTime(int i) { return r.GetDateTime(i); }
        public override decimal GetDecimal(int i) { return r.GetDecimal(i); }
        public override double GetDouble(int i) { return r.GetDouble(i); }
        public override System.Collections.IEnumerator GetEnumerator() { return r.GetEnumerator(); }
        public override Type GetFieldType(int i) { return r.GetFieldType(i); }
        public override float GetFloat(int i) { return r.GetFloat(i); }
        public override Guid GetGuid(int i) { return r.GetGuid(i); }
        public override short GetInt16(int i) { return r.GetInt16(i); }
        public override int GetInt32(int i) { return r.GetInt32(i); }
        public override long GetInt64(int i) { return r.GetInt64(i); }
        public override string GetName(int i) { return r.GetName(i); }
        public override int GetOrdinal(string name) { return r.GetOrdinal(name); }
        public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
        public override string GetString(int i) { return r.GetString(i); }
        public override object GetValue(int i) { return r.GetValue(i); }
        public override int GetValues(object[] values) { return r.GetValues(values); }
        public override bool IsDBNull(int i) { return r.IsDBNull(i); }
        public override bool NextResult() { return r.NextResult(); }
        public override bool Read() { return r.Read(); }
    }

    public sealed class StandInDataAdapter : DbDataAdapter { }

    /// <summary>Builds INSERT/UPDATE/DELETE for a DataAdapter from its single-table SELECT.</summary>
    public sealed class StandInCommandBuilder : DbCommandBuilder
    {
        public StandInCommandBuilder() { QuotePrefix = "["; QuoteSuffix = "]"; }
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
        protected override string GetParameterName(int parameterOrdinal) { return "@p" + parameterOrdinal; }
        protected override string GetParameterName(string parameterName) { return "@" + parameterName; }
        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "@p" + parameterOrdinal; }
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter) { }
        protected override DataTable GetSchemaTable(DbCommand sourceCommand)
        {
            var conn = (StandInConnection)sourceCommand.Connection;
            return new TSqlBatch(conn.Inner, null, conn.Database).SchemaOf(sourceCommand.CommandText);
        }
    }
}
