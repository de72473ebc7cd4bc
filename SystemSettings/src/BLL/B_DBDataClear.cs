/*
 * Runs the SQL Server maintenance behind the clean-up dialog: listing user databases, backing them
 * up, deleting records older than a chosen number of months, shrinking them, and reporting AMMWS
 * file sizes. Each method builds T-SQL text in a StringBuilder and runs it through a new DB
 * instance. Backup, purge and shrink take ArrayLists of database names as strings. Failures are
 * logged and turned into an empty table or false, except in getAMMWSSize, which lets exceptions
 * reach its caller.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using FilesOperation;
using SystemSettings.dbHelper;

namespace SystemSettings.BLL
{
    /// <summary>
    /// 数据库清理
    /// </summary>
    public class B_DBDataClear
    {
        #region 函数

        /// <summary>
        /// 获取系统数据库
        /// </summary>
        /// <returns></returns>
        public DataTable GetSysDataBase()
        { 
            try
            {
                StringBuilder sbSql = new StringBuilder();
                // Reads master.dbo.sysdatabases so the result covers every database on the server,
                // returned as DBName and FileName columns sorted by name.
                sbSql.AppendLine(" select name DBName,[filename] [FileName] From master.dbo.sysdatabases  ");
                sbSql.AppendLine(" where name not in");
                // Excludes the SQL Server system databases, the Reporting Services databases of
                // the default and SQLEXPRESS instances, and AMMWS_Language.
                sbSql.AppendLine(" ('master','tempdb','model','msdb','ReportServer','ReportServerTempDB','ReportServer$SQLEXPRESS','ReportServer$SQLEXPRESSTempDB','AMMWS_Language') ");
                sbSql.AppendLine(" order by name ");
                return new DB().ExecuteDataTable(sbSql.ToString());
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                // On error, callers get an empty table, which they see as no databases rather than
                // an exception.
                return new DataTable();
            }
        }



        /// <summary>
        /// 数据备份
        /// </summary>
        /// <param name="DataBaseNameList"></param>
        /// <param name="BackupPath"></param>
        /// <returns></returns>
        public bool DBBackup(ArrayList DataBaseNameList, string BackupPath)
        {
            bool isSucess = false;
            try
            {
                StringBuilder sbSql = new StringBuilder();             
                // One timestamp is taken before the loop, so every backup file made in one call
                // shares the same suffix.
                DateTime time = DateTime.Now;
                string BackupFilePath = string.Empty; //备份文件保存路径
                foreach (string item in DataBaseNameList)
                { 
                    // BackupPath is joined without a separator, so it must end in one. For
                    // example, "D:\Bak\" and "AMMWS" give D:\Bak\AMMWS_yyMMdd_HHmmss.BAK, with the
                    // current date and time filled in.
                    BackupFilePath = BackupPath + item + "_" + time.ToString("yyMMdd") + "_" + time.ToString("HHmmss") + ".BAK";
                    // Closing brackets in the name and single quotes in the path are doubled, so
                    // they stay inside the bracketed identifier and the string literal.
                    sbSql.AppendLine(string.Format("  BACKUP DATABASE [{0}] TO DISK = '{1}' ", item.Replace("]", "]]"), BackupFilePath.Replace("'", "''")));
                } 

                DB db = new DB();  
                // All BACKUP statements go to the server as one batch in a single call.
                db.ExecuteNonQuery(sbSql.ToString());
                return true;
            }
            catch (Exception ex)
            {
                ArrayList li = new ArrayList();
                li.Add("数据库备份失败"); 
                Log.GetIns().WriteReadmeLog(li, Log.LogType.Debug);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Debug); 
                // Returns false after logging when building or running the batch throws.
                return isSucess;
            }
        }


        /// <summary>
        /// 数据清理
        /// </summary>
        /// <param name="DataBaseNameList"></param>
        /// <returns></returns>
        public bool DBDataClear(ArrayList DataBaseNameList,int dbClearMonth)
        {
            bool isSucess = false;
            try
            {
                DB db = new DB();
                ArrayList sqlList = new ArrayList();
                StringBuilder sql = new StringBuilder();
                // The cutoff is the current local date minus dbClearMonth months; with 3 it lies
                // three months back. Only the date part is kept, so rows before midnight of that
                // day are deleted. A value of 0 gives today's date.
                DateTime ReserveDate = DateTime.Now.AddMonths(dbClearMonth * -1);
                // The yyyy-MM-dd text is embedded as a string literal that SQL Server compares
                // against the date columns in every delete below.
                string Reserve = ReserveDate.ToString("yyyy-MM-dd");
                // Only AWS_V5, LineInventory and AMMWS have scripts; any other name in the list
                // adds nothing.
                foreach (string DBName in DataBaseNameList)
                {
                    // Assigns the static DB.DBName to the current name before this database's
                    // script is built.
                    DB.DBName = DBName;
                    {
                        if (DBName == "AWS_V5")
                        {
                            // The shared builder is cleared for each database, so each sqlList
                            // entry holds only that database's statements.
                            sql.Clear();

                            sql.AppendLine(" delete from AWS_V5.dbo.t_BAS_BucketStock");
                            // Only BucketStock rows with Validflag 0 are deleted; other rows stay
                            // regardless of age.
                            sql.AppendLine(" where Validflag=0");
                            sql.AppendLine(string.Format(" and CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete from AWS_V5.dbo.t_BAS_BucketStockAdjustment");
                            sql.AppendLine(string.Format(" where AdjustTime<'{0}'", Reserve));
                            sql.Append("");

                            // Child tables are purged by joining to t_MFG_WorkOrder on WorkOrderNo
                            // and testing the work order's CreateTime. They must therefore run
                            // before the work orders themselves are deleted; otherwise the join
                            // would find nothing and the child rows would remain.
                            sql.AppendLine(" delete t1 from AWS_V5.dbo.t_BAS_BucketStockWorkOrder t1,AWS_V5.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AWS_V5.dbo.t_MFG_WeighingRecord t1,AWS_V5.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AWS_V5.dbo.t_MFG_WeighingRecordBarcode t1,AWS_V5.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AWS_V5.dbo.t_MFG_WorkOrderCompletionBarcode t1,AWS_V5.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AWS_V5.dbo.t_MFG_WorkOrderFormula t1,AWS_V5.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            // Work orders are deleted only after every table that joins to them.
                            sql.AppendLine(" delete from AWS_V5.dbo.t_MFG_WorkOrder");
                            sql.AppendLine(string.Format(" where CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            // The alarm log is aged by its own AlarmTime, independent of the work
                            // orders.
                            sql.AppendLine(" delete from AWS_V5.dbo.t_SYS_AlarmLog ");
                            sql.AppendLine(string.Format(" where AlarmTime<'{0}'", Reserve));
                            sql.Append("");

                            // The whole AWS_V5 script becomes a single entry of sqlList.
                            sqlList.Add(sql.ToString());
                        }
                        else if (DBName == "LineInventory")
                        {
                            sql.Clear();

                            sql.AppendLine(" delete from LineInventory.dbo.t_BAS_BucketStock");
                            sql.AppendLine(" where Validflag=0");
                            sql.AppendLine(string.Format(" and CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete from LineInventory.dbo.t_BAS_BucketStockAdjustment");
                            sql.AppendLine(string.Format(" where AdjustTime<'{0}'", Reserve));
                            sql.Append("");
                            // LineInventory only purges stock and stock adjustments, using the
                            // same rules as AWS_V5.
                            sqlList.Add(sql.ToString());
                        }
                        else if (DBName == "AMMWS")
                        {
                            sql.Clear();

                            // Checks that the table exists before adding its delete. object_id
                            // resolves the unqualified name in the connection's current database,
                            // and a count above zero means it was found. These optional tables are
                            // skipped when absent.
                            if (int.Parse(db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_ProcessDataCollection]')").ToString()) > 0)
                            {
                                sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_ProcessDataCollection t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                                sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                                sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                                sql.Append("");
                            }
                            if (int.Parse(db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_ProcessTypeRecord]')").ToString()) > 0)
                            {
                                sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_ProcessTypeRecord t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                                sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                                sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                                sql.Append("");
                            }
                            if (int.Parse(db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_WorkingTimeRecord]')").ToString()) > 0)
                            {
                                sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WorkingTimeRecord t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                                sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                                sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                                sql.Append("");
                            }
                            if (int.Parse(db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_WeighingRecheckRecord]')").ToString()) > 0)
                            {
                                sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WeighingRecheckRecord t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                                sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                                sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                                sql.Append("");
                            }
                            if (int.Parse(db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_WorkingDataCollection]')").ToString()) > 0)
                            {
                                sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WorkingDataCollection t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                                sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                                sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                                sql.Append("");
                            }
                            if (int.Parse(db.ExecuteScalar("SELECT COUNT(*) FROM dbo.SysObjects WHERE ID = object_id(N'[t_MFG_WorkOrderPackingList]')").ToString()) > 0)
                            {
                                sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WorkOrderPackingList t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                                sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                                sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                                sql.Append("");
                            }

                            // From here on the deletes are added unconditionally, children first
                            // and t_MFG_WorkOrder after them, for the same join reason as in
                            // AWS_V5.
                            sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WeighingRecord t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WeighingRecordBarcode t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WorkOrderCompletionBarcode t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WorkOrderBlowdownRouting t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WorkOrderProcess t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete t1 from AMMWS.dbo.t_MFG_WorkOrderFormula t1,AMMWS.dbo.t_MFG_WorkOrder t2 ");
                            sql.AppendLine(" where  t1.WorkOrderNo=t2.WorkOrderNo  ");
                            sql.AppendLine(string.Format(" and t2.CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete from AMMWS.dbo.t_MFG_WorkOrder");
                            sql.AppendLine(string.Format(" where CreateTime<'{0}'", Reserve));
                            sql.Append("");

                            sql.AppendLine(" delete from AMMWS.dbo.t_SYS_AlarmLog ");
                            sql.AppendLine(string.Format(" where AlarmTime<'{0}'", Reserve));
                            sql.Append("");

                            sqlList.Add(sql.ToString());
                        }
                    }
                }
                // All collected scripts go to ExecuteSqlTran_1 together, and its result becomes
                // the return value. It is called even when no name matched and sqlList is empty.
                isSucess = db.ExecuteSqlTran_1(sqlList);
            }
            catch (Exception ex)
            {
                ArrayList li = new ArrayList();
                li.Add("数据库备份失败"); 
                Log.GetIns().WriteReadmeLog(li, Log.LogType.Debug);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Debug); 
                // Any exception while building or running the scripts is logged at Debug level and
                // reported as false.
                isSucess = false;
            }
            return isSucess;
        }


        /// <summary>
        /// 数据文件清理
        /// </summary>
        /// <param name="DataBaseNameList"></param>
        /// <returns></returns>
        public bool DBFileClear(ArrayList DataBaseNameList)
        {
            bool isSucess = false;
            try
            {
                StringBuilder sbSql = new StringBuilder(); 
                foreach (string item in DataBaseNameList)
                { 
                    // One DBCC SHRINKDATABASE per name, with closing brackets doubled so the name
                    // stays a single identifier; all of them run as one batch.
                    sbSql.AppendLine(string.Format("  DBCC SHRINKDATABASE([{0}]) ", item.Replace("]", "]]")));
                } 

                DB db = new DB();
                db.ExecuteNonQuery(sbSql.ToString());

                // True means only that the batch raised no exception.
                isSucess= true;
            }
            catch (Exception ex)
            {
                ArrayList li = new ArrayList();
                li.Add("数据库备份失败"); 
                Log.GetIns().WriteReadmeLog(li, Log.LogType.Debug);
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Debug); 
                isSucess = false;
            }
            return isSucess;
        }

        /// <summary>
        /// 查询当前数据库大小
        /// </summary>
        /// <returns></returns>
        public DataTable getAMMWSSize()
        {
            try
            {
                DataTable dt;
                DB db = new DB();
                StringBuilder sbSql = new StringBuilder();
                // The sysfiles size is counted in 8 KB pages, so size × 8192 / 1024 / 1024 gives
                // MB; for example, 131072 pages give 1024 MB. The float conversion keeps
                // fractional sizes. One row is returned per file, with the file's logical name in
                // the name column.
                sbSql.AppendLine("select name, convert(float,size) * (8192.0/1024.0)/1024. size  from AMMWS.dbo.sysfiles");

                dt = db.ExecuteDataTable(sbSql.ToString());
                return dt;
            }
            catch
            {
                // Rethrows, so the caller receives the original exception, unlike the other
                // methods here that return a default.
                throw;
            }
        }
        #endregion 函数
    }
}
