using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace dbHelper
{
    /// <summary>
    /// 数据库访问类（ADO.NET）。连接由 DbProviderFactories 按 appSettings "DBProvider"（默认 System.Data.SqlClient）创建，
    /// 连接字符串为 string.Format(connstring, 服务器, 15)
    /// </summary>
    public class DB
    {
        private readonly DbProviderFactory factory;

        /// <summary>连接字符串</summary>
        public string ConnectionString { get; set; }

        /// <summary>命令超时（秒）</summary>
        public int CommandTimeout { get; set; } = 30;

        /// <summary>
        /// 默认连接：appSettings 的 connstring，服务器为 DBIP
        /// </summary>
        public DB() : this(DefaultConnectionString(ConfigurationManager.AppSettings["DBIP"])) { }

        public DB(string connectionString)
        {
            ConnectionString = connectionString;
            factory = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["DBProvider"] ?? "System.Data.SqlClient");
        }

        /// <summary>
        /// appSettings 的 connstring（由 ComponentParts.CryptionCommon 以 ConfigSetting 的密钥加密；解密后 {0}=服务器，{1}=超时）按给定服务器格式化
        /// </summary>
        public static string DefaultConnectionString(string server)
        {
            return string.Format(ComponentParts.CryptionCommon.Decrypt("AWSKEY26", ConfigurationManager.AppSettings["connstring"]), server, 15);
        }

        /// <summary>打开一个新连接</summary>
        public DbConnection Open()
        {
            DbConnection conn = factory.CreateConnection();
            conn.ConnectionString = ConnectionString;
            conn.Open();
            return conn;
        }

        private DbCommand Command(DbConnection conn, string sql, DbTransaction tran = null)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.CommandTimeout = CommandTimeout;
            cmd.Transaction = tran;
            return cmd;
        }

        private DbDataAdapter Adapter(DbConnection conn, string sql)
        {
            DbDataAdapter da = factory.CreateDataAdapter();
            da.SelectCommand = Command(conn, sql);
            return da;
        }

        /// <summary>
        /// 测试数据库连接，失败时抛出异常
        /// </summary>
        public void TestDBConn()
        {
            using (Open()) { }
        }

        /// <summary>
        /// 执行查询，返回第一个结果集
        /// </summary>
        public DataTable ExecuteDataTable(string sql)
        {
            DataTable dt = new DataTable();
            using (DbConnection conn = Open())
                Adapter(conn, sql).Fill(dt);
            return dt;
        }

        /// <summary>
        /// 执行查询，返回全部结果集
        /// </summary>
        public DataSet Query(string sql)
        {
            DataSet ds = new DataSet();
            using (DbConnection conn = Open())
                Adapter(conn, sql).Fill(ds);
            return ds;
        }

        /// <summary>
        /// 返回第一行第一列，无行时为 null
        /// </summary>
        public object ExecuteScalar(string sql)
        {
            using (DbConnection conn = Open())
                return Command(conn, sql).ExecuteScalar();
        }

        /// <summary>
        /// 执行语句，返回受影响的行数
        /// </summary>
        public int ExecuteNonQuery(string sql)
        {
            using (DbConnection conn = Open())
                return Command(conn, sql).ExecuteNonQuery();
        }

        /// <summary>
        /// 执行查询，返回读取器；读取器关闭时连接随之关闭
        /// </summary>
        public DbDataReader ExecuteReader(string sql)
        {
            DbConnection conn = Open();
            try { return Command(conn, sql).ExecuteReader(CommandBehavior.CloseConnection); }
            catch { conn.Close(); throw; }
        }

        /// <summary>
        /// 在一个事务中执行多条语句，失败时回滚并抛出异常
        /// </summary>
        public void ExecuteSqlTran(IList sqls)
        {
            using (DbConnection conn = Open())
            using (DbTransaction tran = conn.BeginTransaction())
            {
                try
                {
                    foreach (object sql in sqls)
                        Command(conn, sql.ToString(), tran).ExecuteNonQuery();
                    tran.Commit();
                }
                catch
                {
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 在一个事务中执行多条语句，成功返回 true，失败回滚并返回 false
        /// </summary>
        public bool ExecuteSqlTran_1(IList sqls)
        {
            try
            {
                ExecuteSqlTran(sqls);
                return true;
            }
            catch (Exception ex)
            {
                new Common.Log().WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// 将 DataTable 的行插入查询语句 selectSql 所指的表（按列名对应）
        /// </summary>
        public void SaveDataTableToDB(string selectSql, DataTable dt)
        {
            using (DbConnection conn = Open())
            {
                DbDataAdapter da = Adapter(conn, selectSql);
                da.InsertCommand = Builder(da).GetInsertCommand();
                DataTable target = new DataTable();
                da.FillSchema(target, SchemaType.Source);
                foreach (DataRow row in dt.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    DataRow r = target.NewRow();
                    foreach (DataColumn c in target.Columns)
                        if (dt.Columns.Contains(c.ColumnName) && !c.AutoIncrement) r[c] = row[c.ColumnName];
                    target.Rows.Add(r);
                }
                da.Update(target);
            }
        }

        /// <summary>
        /// 保存表格编辑后 DataTable 的新增、修改、删除到查询语句 selectSql 所指的表
        /// </summary>
        public void SaveDgvChg(string selectSql, DataTable dt, DataGridView dgv)
        {
            dgv?.EndEdit();
            using (DbConnection conn = Open())
            {
                DbDataAdapter da = Adapter(conn, selectSql);
                DbCommandBuilder cb = Builder(da);
                da.InsertCommand = cb.GetInsertCommand();
                da.UpdateCommand = cb.GetUpdateCommand();
                da.DeleteCommand = cb.GetDeleteCommand();
                da.Update(dt);
            }
        }

        private DbCommandBuilder Builder(DbDataAdapter da)
        {
            DbCommandBuilder cb = factory.CreateCommandBuilder();
            cb.DataAdapter = da;
            return cb;
        }
    }

    /// <summary>
    /// 本机数据库访问类
    /// </summary>
    public class DBLocal : DB
    {
        public DBLocal() : base(DefaultConnectionString(".")) { }

        public DBLocal(string connectionString) : base(connectionString) { }
    }
}
