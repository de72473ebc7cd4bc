/*
 * Runs the upload stored procedure and reports whether the Tanks linked server points to the local
 * machine, which decides the table prefix used in SQL text.
 */
using System;
using System.Text;           //加上此命名空間方可支持 StringBuilder操作
namespace FormSystem.DAL.CommonClass
{
    public class D_Veltevex
    {
        dbHelper.DB _db;
        static dbHelper.DB db = new dbHelper.DB();

        //初始化數據庫
        public D_Veltevex()
        {
            _db = new dbHelper.DB();
            // Every construction replaces the shared static helper that ExecuteUploadTasks uses.
            db = new dbHelper.DB();
        }
        private static object lockf = new object();
        public static void ExecuteUploadTasks()
        {
            try
            {
                // The static lock lets only one thread at a time run the procedure through this
                // class.
                lock (lockf)
                {
                    db.ExecuteNonQuery("EXEC p_ExecuteUploadTasks");
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Gives a blank prefix when Tanks is local and " Tanks." otherwise, ready to place before
        /// a table name.
        /// </summary>
        public string GetTanks()
        {
            string TakeReceiveHase = string.Empty;
            if (TanksIsLocal())
                TakeReceiveHase = " ";
            else
                TakeReceiveHase = " Tanks.";

            return TakeReceiveHase;
        }

        public  bool TanksIsLocal()
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select data_source from sys.servers where name='Tanks'");

                object o = _db.ExecuteScalar(strSql.ToString());
                // If no server is named Tanks, the scalar is null and the result is false.
                if (o != null && o.ToString().Contains("127.0.0.1"))

                    return true;
                else
                    return false;
            }

            catch
            {
                throw;
            }
        }
    }
}
