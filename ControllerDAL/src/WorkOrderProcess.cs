/*
 * Reads mixer process steps for a work order and writes process type records and collected process
 * data through a dbHelper.DB instance held per object. Every method builds SQL text by
 * concatenation, passing string values through SqlText and placing numbers unquoted. The read
 * query joins step rows to configuration, work order and formula tables and keeps one work order
 * per line. The two insert methods build one INSERT per model and send the whole list to the
 * helper in a single call. Collected data goes to a database whose name DbName derives from the
 * current half-year.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace ControllerDAL
{
    public class WorkOrderProcess
    {
        /// <summary>
        /// Database helper used by every query and insert; the constructor chosen decides whether
        /// it gets an explicit connection string.
        /// </summary>
        dbHelper.DB dbo;
        public WorkOrderProcess()
        {
            this.dbo = new dbHelper.DB();
        }
        public WorkOrderProcess(string connectionString)
        {
            this.dbo = new dbHelper.DB(connectionString);
        }
        /// <summary>
        /// Turns any value into text for a single-quoted SQL literal by doubling each quote, so
        /// O'Brien becomes O''Brien; a null value gives an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        /// <summary>
        /// Returns the process steps ordered by SN, either for the given work order or, when the
        /// argument is null or whitespace, for work orders whose OrderState is 1.
        /// </summary>
        public DataSet GetWorkOrderMixerProcess(string WOrkOrderNo)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(" SELECT  * From ");
                sb.AppendLine(" (SELECT ");
                // Ranks rows within each LineID by WorkOrderNo; all steps of the same order tie,
                // so the outer DenseRank=1 filter keeps every step of the lowest work order number
                // on each line.
                sb.AppendLine("  rank() over(partition by LineID order by l.WorkOrderNo) as DenseRank ");
                sb.AppendLine("  ,LineID ");
                sb.AppendLine("  ,l.[WorkOrderNo] ");
                sb.AppendLine("  ,r4.FormulaName ");
                sb.AppendLine("  ,r3.ProductNo as FormulaNo ");
                sb.AppendLine("  ,r3.TargetBatchNum as  [Batch] ");
                // Next batch to run, one past the finished count: 4 finished batches give
                // CurrentBatch 5.
                sb.AppendLine("  ,r3.FinishBatchNum+1 as CurrentBatch ");
                sb.AppendLine("  ,cast(l.[SN] as int) as [SN]       ");
                // ISNULL with 0 makes missing numeric settings read as zero, so callers see 0
                // rather than DBNull.
                sb.AppendLine("  ,cast(ISNULL(l.[StepNo],0) as int) as [StepNo]    ");
                sb.AppendLine("  ,l.[ConfigCode]    ");
                sb.AppendLine("  ,cast(ISNULL(r.ConfigSN,0) as int) as [Type]    ");
                sb.AppendLine("  ,cast(ISNULL(l.[MixingTime],0) as decimal) as [MixingTime]    ");
                sb.AppendLine("  ,cast(ISNULL(l.MixingTemp,0) as decimal) as Temperature    ");
                sb.AppendLine("  ,cast(ISNULL(l.RotateSpeed,0) as decimal) as Speed    ");
                sb.AppendLine("  ,cast(ISNULL(l.Pressure,0) as decimal)as Pressure    ");
                sb.AppendLine("  ,cast(ISNULL(r1.ConfigSN,0) as int) as Condition    ");
                sb.AppendLine("  ,cast(ISNULL(l.[TurningTimes],0) as int) as TippingBucketTime    ");
                sb.AppendLine("  ,cast(ISNULL(l.[FallingTime],0) as decimal) as DownTime    ");
                sb.AppendLine("  ,cast(ISNULL(l.[RisingTime],0) as decimal) as UpTime    ");
                sb.AppendLine("   ,r.[zh-CN] as ProcessMassage ");
                // Joins the action's word code with the platform's, comma separated: codes A and B
                // give "A,B"; with no platform row only "A" is returned.
                sb.AppendLine("   ,r.LanguageWordCode+(case when r2.LanguageWordCode is null then '' else ','+r2.LanguageWordCode end ) as WordCode ");
                sb.AppendLine("   ,r1.[zh-CN] as ConditionMassage ");
                sb.AppendLine("   ,r1.LanguageWordCode as ConditionWordCode   ");
                // A missing platform row yields the text '0' here, not a number.
                sb.AppendLine("  ,ISNULL(r2.ConfigCode,'0') as  DischargeScale   ");
                sb.AppendLine("  ,ISNULL(r4.[P],0) as P  ");
                sb.AppendLine("  ,ISNULL(r4.[I],0) as I  ");
                sb.AppendLine("  ,ISNULL(r4.[D],0) as D  ");
                sb.AppendLine("  ,ISNULL(r4.[MinRotatingSpeed],0) as MinRotatingSpeed  ");
                sb.AppendLine("  ,ISNULL(r4.[MaxRotatingSpeed],0) as MaxRotatingSpeed  ");
                sb.AppendLine("  ,l.IsLowMixer ");
                sb.AppendLine("  ,isnull(r5.ConfigSN,0) HighLowSpeed ");
                sb.AppendLine("  FROM [dbo].[t_MFG_WorkOrderProcess] l     ");
                // ProcessConfig is joined four times under different aliases, once each for
                // action, closing condition, platform and high/low speed.
                sb.AppendLine("  left join [dbo].[t_MFG_ProcessConfig] r    ");
                sb.AppendLine("  on l.ActionID=r.id     ");
                sb.AppendLine("  left join [dbo].[t_MFG_ProcessConfig] r1     ");
                sb.AppendLine("  on l.ClosingConditionID=r1.id    ");
                sb.AppendLine("  left join [dbo].[t_MFG_ProcessConfig] r2     ");
                sb.AppendLine("  on l.PlatformID=r2.id     ");
                sb.AppendLine("  left join [dbo].[t_MFG_WorkOrder] r3  ");
                sb.AppendLine("  on l.WorkOrderNo=r3.WorkOrderNo  ");
                sb.AppendLine("  left join [dbo].[t_MFG_Formula] r4  ");
                sb.AppendLine("  on r3.FormulaGUID=r4.[GUID]  ");
                sb.AppendLine("  left join [dbo].[t_MFG_ProcessConfig] r5  ");
                sb.AppendLine("  on l.HighLowSpeedID=r5.id ");
                // Without a work order number the filter is on the work order table; rows with no
                // matching work order then drop out despite the left join.
                if (string.IsNullOrWhiteSpace(WOrkOrderNo))
                {
                    sb.AppendLine("    where r3.OrderState=1 ");
                }
                else
                {
                    // The number is quoted through SqlText so it can be embedded as a string
                    // literal.
                    sb.AppendLine(string.Format("    where l.WorkOrderNo='{0}'  ", SqlText(WOrkOrderNo)));
                }
                sb.AppendLine("    ) p ");
                // Applied outside the subquery because a window function result cannot be filtered
                // in the same SELECT's WHERE.
                sb.AppendLine("    where DenseRank=1 ");
                sb.AppendLine("    order by SN ");
                return dbo.Query(sb.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds one INSERT per model into t_MFG_ProcessTypeRecord and hands the full list to
        /// ExecuteSqlTran_1 in one call, returning its result; an empty list yields an empty batch.
        /// </summary>
        public bool AddProcessTypeRecord(List<ControllerModel.ProcessTypeRecordModel> ListProcessTypeRecordModels)
        {
            try
            {
                ArrayList sqllist = new ArrayList();
                StringBuilder strSql = new StringBuilder("");
                foreach (ControllerModel.ProcessTypeRecordModel _ProcessTypeRecordModel in ListProcessTypeRecordModels)
                {
                    // A fresh builder per model keeps each statement separate in the list.
                    strSql = new StringBuilder();
                    strSql.AppendLine(" INSERT INTO t_MFG_ProcessTypeRecord (  ");
                    strSql.AppendLine(" WorkOrderNo , ");
                    strSql.AppendLine(" Batch , ");
                    strSql.AppendLine(" ProcessType , ");
                    strSql.AppendLine(" ProcessSN , ");
                    strSql.AppendLine(" AttributeGroup , ");
                    strSql.AppendLine(" AttributeID , ");
                    strSql.AppendLine(" AttributeName , ");
                    strSql.AppendLine(" AttributeValue,  ");
                    strSql.AppendLine(" AttributeTime,  ");
                    strSql.AppendLine(" CreateTime) ");
                    strSql.AppendLine(" VALUES ( ");
                    strSql.AppendLine(string.Format(" '{0}' ", SqlText(_ProcessTypeRecordModel.WorkOrderNo)));
                    // Batch, ProcessType and ProcessSN are written unquoted as numeric literals;
                    // the text fields go through SqlText.
                    strSql.AppendLine(string.Format(" ,{0} ", _ProcessTypeRecordModel.Batch));
                    strSql.AppendLine(string.Format(" ,{0} ", _ProcessTypeRecordModel.ProcessType));
                    strSql.AppendLine(string.Format(" ,{0} ", _ProcessTypeRecordModel.ProcessSN));
                    strSql.AppendLine(string.Format(" ,'{0}' ", SqlText(_ProcessTypeRecordModel.AttributeGroup)));
                    strSql.AppendLine(string.Format(" ,'{0}' ", SqlText(_ProcessTypeRecordModel.AttributeID)));
                    strSql.AppendLine(string.Format(" ,'{0}' ", SqlText(_ProcessTypeRecordModel.AttributeName)));
                    strSql.AppendLine(string.Format(" ,'{0}' ", SqlText(_ProcessTypeRecordModel.AttributeValue)));
                    strSql.AppendLine(string.Format(" ,'{0}' ", SqlText(_ProcessTypeRecordModel.AttributeTime)));
                    // CreateTime is set by the database server clock, unlike
                    // AddProcessDataCollection, which takes it from the model.
                    strSql.AppendLine("            ,getdate()) ");
                    sqllist.Add(strSql.ToString());
                }
                return dbo.ExecuteSqlTran_1(sqllist);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds one INSERT per model into the half-year database named by DbName and passes the
        /// list to ExecuteSqlTran_1 in one call, returning its result.
        /// </summary>
        public bool AddProcessDataCollection(List<ControllerModel.ProcessDataCollectionModel> ListprocessDataCollectionModels)
        {
            try
            {
                ArrayList sqllist = new ArrayList();
                StringBuilder strSql = new StringBuilder("");
                foreach (ControllerModel.ProcessDataCollectionModel _ProcessDataCollectionModel in ListprocessDataCollectionModels)
                {
                    strSql = new StringBuilder();
                    // DbName is read again for each model, so statements built across the 1 July
                    // or new-year boundary could target different databases.
                    strSql.AppendLine(" INSERT INTO " + this.DbName + ".dbo.[t_MFG_ProcessDataCollection] ");
                    strSql.AppendLine("            (WorkOrderNo ");
                    strSql.AppendLine("            ,LineID ");
                    strSql.AppendLine("            ,Batch ");
                    strSql.AppendLine("            ,ProcessType ");
                    strSql.AppendLine("            ,MachineType ");
                    strSql.AppendLine("            ,AttributeID ");
                    strSql.AppendLine("            ,AttributeName ");
                    strSql.AppendLine("            ,AttributeValue ");
                    strSql.AppendLine("            ,CreateTime) ");
                    strSql.AppendLine("      VALUES ");
                    strSql.AppendLine(string.Format("            ('{0}' ", SqlText(_ProcessDataCollectionModel.WorkOrderNo)));
                    // The model's MachineID fills the LineID column.
                    strSql.AppendLine(string.Format("            ,{0} ", _ProcessDataCollectionModel.MachineID));
                    strSql.AppendLine(string.Format("            ,{0} ", _ProcessDataCollectionModel.Batch));
                    strSql.AppendLine(string.Format("            ,{0} ", _ProcessDataCollectionModel.ProcessType));
                    strSql.AppendLine(string.Format("            ,{0} ", _ProcessDataCollectionModel.MachineType));
                    strSql.AppendLine(string.Format("            ,'{0}' ", SqlText(_ProcessDataCollectionModel.AttributeID)));
                    strSql.AppendLine(string.Format("            ,'{0}' ", SqlText(_ProcessDataCollectionModel.AttributeName)));
                    strSql.AppendLine(string.Format("            ,'{0}' ", SqlText(_ProcessDataCollectionModel.AttributeValue)));
                    // CreateTime comes from the model's StrCreateTime text as a quoted literal, so
                    // its format must be one the server can convert.
                    strSql.AppendLine(string.Format("            ,'{0}') ", SqlText(_ProcessDataCollectionModel.StrCreateTime)));
                    sqllist.Add(strSql.ToString());
                }
                return dbo.ExecuteSqlTran_1(sqllist);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Static, so it is shared by every instance and overwritten on each DbName read; it only
        /// holds the last computed name.
        /// </summary>
        private static string _DbName;
        /// <summary>
        /// Picks the database by the local clock: in year Y any moment before 1 July gives
        /// AMMWSY0101, and from 1 July on gives AMMWSY0701.
        /// </summary>
        public string DbName { get
            {
                try
                {
                    DateTime n = DateTime.Now;
                    _DbName = "AMMWS" + n.Year + "0101";
                    if (n >= new DateTime(n.Year, 7, 1))
                    {
                        _DbName = "AMMWS" + n.Year + "0701";
                    }
                    return _DbName;
                }
                catch 
                {
                    
                    throw;
                }
            } }
    }
}
