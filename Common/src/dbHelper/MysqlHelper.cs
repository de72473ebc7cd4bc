using System.Collections;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace dbHelper
{
    /// <summary>
    /// MySQL 数据采集库 mixerdatacollection 的访问（DataCollectionUseMysql=Y 时使用）。
    /// 连接串取 appSettings 的 MysqlConnString，未配置时连本机。
    /// </summary>
    public class MysqlHelper
    {
        private readonly string connectionString;

        public MysqlHelper()
        {
            connectionString = ConfigurationManager.AppSettings["MysqlConnString"]
                ?? "Server=127.0.0.1;Database=mixerdatacollection;User ID=root;Password=;";
        }

        /// <summary>执行查询，返回结果集</summary>
        public DataSet Query(string sql)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlDataAdapter da = new MySqlDataAdapter(sql, conn))
            {
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
        }

        /// <summary>在一个事务中执行多条 SQL，失败时回滚并抛出</summary>
        public void ExecuteSqlTran(ArrayList sqlList)
        {
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                conn.Open();
                using (MySqlTransaction tran = conn.BeginTransaction())
                {
                    try
                    {
                        foreach (object sql in sqlList)
                            using (MySqlCommand cmd = new MySqlCommand(sql.ToString(), conn, tran)) cmd.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch
                    {
                        tran.Rollback();
                        throw;
                    }
                }
            }
        }
    }
}
