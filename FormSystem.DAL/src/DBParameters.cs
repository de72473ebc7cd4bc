using System.Data;
using System.Data.Common;
using dbHelper;

namespace FormSystem.DAL
{
    /// <summary>
    /// 以参数传值执行 SQL（参数名 @p0, @p1, ... 依次对应 values）
    /// </summary>
    internal static class DBParameters
    {
        private static DbCommand Command(DbConnection conn, string sql, object[] values)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? System.DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        public static DataTable ExecuteDataTable(this DB db, string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            using (DbConnection conn = db.Open())
            using (DbDataReader dr = Command(conn, sql, values).ExecuteReader())
                dt.Load(dr);
            foreach (DataColumn c in dt.Columns) { c.ReadOnly = false; c.AllowDBNull = true; }
            return dt;
        }

        public static object ExecuteScalar(this DB db, string sql, params object[] values)
        {
            using (DbConnection conn = db.Open())
                return Command(conn, sql, values).ExecuteScalar();
        }

        public static int ExecuteNonQuery(this DB db, string sql, params object[] values)
        {
            using (DbConnection conn = db.Open())
                return Command(conn, sql, values).ExecuteNonQuery();
        }
    }
}
