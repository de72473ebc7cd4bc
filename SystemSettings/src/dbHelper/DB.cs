using System.Collections;
using System.Data;
using System.Data.Common;
using SystemSettings.Common;

namespace SystemSettings.dbHelper
{
    /// <summary>
    /// 数据维护数据库访问：每次执行时按 Veltevex.ConnString 与当前的 DBIP（未设置时用 Veltevex.DBIP）、DBName 连接，
    /// 命令超时较长（备份、还原、收缩）
    /// </summary>
    public class DB : global::dbHelper.DB
    {
        /// <summary>数据库服务器</summary>
        public static string DBIP;

        /// <summary>数据库名，空时用连接串中的</summary>
        public static string DBName;

        public DB() : base("")
        {
            CommandTimeout = 3600;
        }

        private void Connect()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = string.Format(Veltevex.ConnString, string.IsNullOrEmpty(DBIP) ? Veltevex.DBIP : DBIP, 15);
            if (!string.IsNullOrEmpty(DBName)) builder["Initial Catalog"] = DBName;
            ConnectionString = builder.ConnectionString;
        }

        public new DataTable ExecuteDataTable(string sql) { Connect(); return base.ExecuteDataTable(sql); }

        public new int ExecuteNonQuery(string sql) { Connect(); return base.ExecuteNonQuery(sql); }

        public new object ExecuteScalar(string sql) { Connect(); return base.ExecuteScalar(sql); }

        public bool ExecuteSqlTran_1(ArrayList sqls) { Connect(); return base.ExecuteSqlTran_1(sqls); }
    }
}
