/*
 * Queries weighing records between two dates and returns, per formula, the number of batches, the
 * number flagged with an error and their percentage, with the requested time window repeated in
 * each row. The SQL is built as text with the formatted dates placed in it, and run in one call
 * through the database helper created in the constructor.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;

namespace FormSystem.DAL.Forms
{
    /// <summary>
    /// 访问配方报表数据
    /// </summary>
    public class D_Rpt_WeighingRecord
    {
        private dbHelper.DB db;
        public D_Rpt_WeighingRecord()
        {
            db = new dbHelper.DB(); 
        }
        public D_Rpt_WeighingRecord(string connectionString)
        {
            db = new dbHelper.DB(connectionString); 
        }

        /// <summary>
        ///配方报表
        /// </summary>
        /// <param name="From">开始时间</param>
        /// <param name="To">结束时间</param>
        public DataTable GetProductionStatistics(DateTime From, DateTime To)
        {
            try
            {
                // From is cut to its date, so the window starts at midnight of that day.
                string sqlFrom = From.ToString("yyyy-MM-dd");
                // To is moved to the last second of its own day, so any time on a day becomes
                // 23:59:59 of that day and records from all of it are included.
                string sqlTo = To.AddDays(1).Date.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
                StringBuilder sbSql = new StringBuilder();

                #region
                sbSql.AppendLine("select FormulaCode,FormulaName, TotalBatch ,NGBatch,");
                // Percent of error batches rounded to two places, e.g. 3 of 40 gives 7.5; a null
                // result becomes 0.
                sbSql.AppendLine("cast(ISNULL( (Cast(CAST(NGBatch*100 AS FLOAT)/TotalBatch As decimal(16,2))),0 ) as real) as NGRate,");
                sbSql.AppendFormat("'{0}' as FromTime,'{1}' as ToTime ", sqlFrom, sqlTo);
                sbSql.AppendLine("from( ");
                sbSql.AppendLine("select  tt.FormulaCode, tt.FormulaName,SUM(tt.Batch) as TotalBatch ,SUM(tt.NGBatch) as NGBatch ");
                sbSql.AppendLine("from (select t3.FormulaCode ,t3.FormulaName,COUNT(Batch) as Batch,isnull (t6.NGBatch,0) as NGBatch ");
                // Distinct work order and batch pairs, so a batch weighed in several rows counts
                // once.
                sbSql.AppendFormat("from (select distinct WorkOrderNo,Batch from [dbo].[t_MFG_WeighingRecord] where [WeighTime] >='{0}' and [WeighTime]<='{1}' and IsValid=1) t1 ",sqlFrom,sqlTo);
                sbSql.AppendLine("left join (select WorkOrderNo,count(Batch) as NGBatch from ");
                // The same pairs restricted to rows with a nonzero error flag, counted per work
                // order.
                sbSql.AppendFormat("(select distinct WorkOrderNo,Batch from [dbo].[t_MFG_WeighingRecord] where [WeighTime] >='{0}' and [WeighTime]<='{1}' and IsError!=0 and IsValid=1  ) A ",sqlFrom,sqlTo);
                sbSql.AppendLine("group by WorkOrderNo)  t6 on  t6.WorkOrderNo =  t1.WorkOrderNo ");
                sbSql.AppendLine("left join  t_MFG_WorkOrder t2 on t2.WorkOrderNo = t1.WorkOrderNo ");
                sbSql.AppendLine("left join t_MFG_Formula t3 on t3.GUID = t2.FormulaGUID ");
                // Counts are first made per work order, then the outer query sums them per
                // formula; work orders with no matching formula fall into a group whose code and
                // name are null.
                sbSql.AppendLine("group by t1.WorkOrderNo,t3.FormulaCode,t3.FormulaName ,t6.NGBatch ");
                sbSql.AppendLine(") tt group by  FormulaCode,FormulaName)tn ");
                
                return db.ExecuteDataTable(sbSql.ToString());
                #endregion
            }
            catch
            {
                throw;
            }
        }

    }
}
