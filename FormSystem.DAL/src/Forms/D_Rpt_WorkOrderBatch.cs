/*
 * Builds and runs SQL report queries for work orders and their batches: a work order list with
 * planned and weighed totals, per-batch weighing detail with per-scale subtotals, alarms, mixing
 * process steps, batch timing, and whole-order export tables. Each public method escapes its text
 * input with EscapeSql and picks one of two query forms by Veltevex.IntegratedDbMode; the
 * integrated form reads database-qualified tables, mostly Z-prefixed, and mostly filters them by
 * Corp = BU_Code and MachineID. The SQL string goes through the shared db helper, and the
 * resulting DataTable is returned as is or reshaped in memory. The process methods pivot attribute
 * rows into one row per step, resolve condition numbers through config group B, and append the
 * work order's process names by step number. Names are either returned as word-bank codes,
 * translated in SQL for Veltevex.Language, or translated in memory from the multi-language word
 * bank, depending on the method and on what _dwx reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using dbHelper;
using Common;

/// <summary>
///数据访问类:D_Rpt_WorkOrderBatch
/// </summary>
/// 
namespace FormSystem.DAL.Forms
{
    /// <summary>
    /// Holds one db helper and one D_WordBank_XML helper and no other state. Every query method
    /// reads the global settings in Common.Veltevex at call time, so the same instance builds
    /// different SQL after those settings change. Those settings are IntegratedDbMode, BU_Code,
    /// MachineID, Language, UseHighMixerControl, DecimalDigit_J and the word bank.
    /// </summary>
    public class D_Rpt_WorkOrderBatch
    {
        /// <summary>
        /// Runs every SQL string built here through ExecuteDataTable. It is created once per
        /// instance by the constructor and used by all methods.
        /// </summary>
        private dbHelper.DB db;
        /// <summary>
        /// Consulted through IfUseXmlWordBank by GetAlarm and GetProcess to choose between
        /// code-based and SQL-translated names. The two export methods that translate call
        /// _ReadXmlToDtMultiWordBank on it to load the word bank from file when the shared table is
        /// null.
        /// </summary>
        private D_WordBank_XML _dwx;

        #region 构造函数

        /// <summary>
        /// Both helpers are built with their parameterless constructors, so the connection comes
        /// from whatever default they use.
        /// </summary>
        public D_Rpt_WorkOrderBatch()
        {
            db = new dbHelper.DB();
            _dwx = new D_WordBank_XML();
        }

        /// <summary>
        /// Passes one connection string to both helpers, so the report queries and the word-bank
        /// helper reach the same database.
        /// </summary>
        public D_Rpt_WorkOrderBatch(string connectionString)
        {
            db = new dbHelper.DB(connectionString);
            _dwx = new D_WordBank_XML(connectionString);
        }

        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
        /// ab'c becomes ab''c. Null stays null, and string.IsNullOrWhiteSpace later treats it as a
        /// blank filter. Only text parameters pass through here; the batch number and global
        /// settings are formatted into the SQL directly.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns one row per distinct work order found in the completion barcodes. Each row
        /// carries the line, target and finished batch counts, start, finish and order date,
        /// formula code and name, the planned material total, and the summed weighed value (0 when
        /// nothing was weighed). The From/To window limits barcodes by CreateTime only when all
        /// three text filters are blank. Any non-blank text filter switches to substring matching
        /// and ignores the dates.
        /// </summary>
        public DataTable GetWorkOrder(string WorkOrderNo, string FormulaCode,string FormulaName,DateTime? From, DateTime? To)
        {
            try
            {
                // Escaping never turns a blank value into a non-blank one, so the filter choices
                // below are the same as for the raw input.
                WorkOrderNo = EscapeSql(WorkOrderNo);
                FormulaCode = EscapeSql(FormulaCode);
                FormulaName = EscapeSql(FormulaName);

                StringBuilder sb = new StringBuilder();
                // A null From or To reaches Convert.ToDateTime as a null object, which yields
                // DateTime.MinValue. Both bounds are then formatted with
                // DateFormatConst.DBDateTimeFormat for embedding in the SQL text.
                string strFrom = Convert.ToDateTime(From).ToString(DateFormatConst.DBDateTimeFormat);
                string strTo = Convert.ToDateTime(To).ToString(DateFormatConst.DBDateTimeFormat);

                // The non-integrated form reads the local barcode and weighing tables with no Corp
                // or MachineID filter.
                if (!Veltevex.IntegratedDbMode )
                {
                    sb.Append(" select t1.WorkOrderNo,t2.LineID,t2.TargetBatchNum,t2.FinishBatchNum,t2.StartTime,t2.FinishTime,t2.FormDate WorkOrderDate,t3.FormulaCode,t3.FormulaName");
                    sb.Append(" ,t5.MaterialTotalWeight,ISNULL(t4.TotalWeight,0) FinishWeight ");
                    // Subquery t1 supplies the distinct work order numbers that drive the whole
                    // report. The CreateTime window is inclusive at both ends and is added only
                    // when every text filter is blank. In this branch strFrom and strTo are parsed
                    // back and reformatted with the same format before insertion.
                    sb.AppendFormat(" from (select distinct WorkOrderNo from t_MFG_WorkOrderCompletionBarcode {0}) t1 ",
                            (string.IsNullOrWhiteSpace(WorkOrderNo) && string.IsNullOrWhiteSpace(FormulaCode) && string.IsNullOrWhiteSpace(FormulaName)) ?
                            string.Format("where CreateTime >= '{0}' and CreateTime <= '{1}'", Convert.ToDateTime(strFrom).ToString(DateFormatConst.DBDateTimeFormat), Convert.ToDateTime(strTo).ToString(DateFormatConst.DBDateTimeFormat))
                            : "");
                    // Left joins keep every work order from t1 even when its header, formula or
                    // weights are missing; those columns then come back as DBNull.
                    sb.Append(" left join t_MFG_WorkOrder t2 on t1.WorkOrderNo = t2.WorkOrderNo ");
                    sb.Append(" left join t_MFG_Formula t3 on t2.FormulaGUID=t3.GUID ");
                    // t4 sums every weighing record of the work order across all batches, with no
                    // IsValid test. ISNULL in the select list turns a work order with no records
                    // into FinishWeight 0.
                    sb.Append(" left join (select WorkOrderNo,Sum(isnull(WeighingValue,0)) TotalWeight from t_MFG_WeighingRecord group by WorkOrderNo) t4 on t1.WorkOrderNo = t4.WorkOrderNo ");
                    // t5 sums the planned MaterialWeight of all formula lines of the work order,
                    // so MaterialTotalWeight is per work order, not per batch.
                    sb.Append(" left join (select sum(MaterialWeight) MaterialTotalWeight,WorkOrderNo from [t_MFG_WorkOrderFormula] ");
                    sb.Append(" group by WorkOrderNo) t5 on t1.WorkOrderNo=t5.WorkOrderNo ");
                    // The first non-blank filter, in the order WorkOrderNo, FormulaCode,
                    // FormulaName, opens the where clause, and later ones add 'and'. For example,
                    // a blank WorkOrderNo with FormulaCode X1 and FormulaName M gives: where
                    // t3.FormulaCode like '%X1%' and t3.FormulaName like '%M%'.
                    if (!string.IsNullOrWhiteSpace(WorkOrderNo))
                    {
                        // The formula filters test t3 columns from the left join, so once a
                        // formula filter is set, work orders with no matching formula row drop
                        // out.
                        sb.AppendFormat(" where t1.WorkOrderNo like '%{0}%'", WorkOrderNo);
                        if (!string.IsNullOrWhiteSpace(FormulaCode))
                        {
                            sb.AppendFormat(" and t3.FormulaCode like '%{0}%'", FormulaCode);
                        }
                        if (!string.IsNullOrWhiteSpace(FormulaName))
                        {
                            sb.AppendFormat(" and t3.FormulaName like '%{0}%'", FormulaName);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(FormulaCode))
                    {
                        sb.AppendFormat(" where t3.FormulaCode like '%{0}%'", FormulaCode);
                        if (!string.IsNullOrWhiteSpace(FormulaName))
                        {
                            sb.AppendFormat(" and t3.FormulaName like '%{0}%'", FormulaName);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(FormulaName))
                    {                   
                        sb.AppendFormat(" where t3.FormulaName like '%{0}%'", FormulaName);                   
                    }
                }
                else
                {
                    // The integrated form builds the same columns line by line. Completion
                    // barcodes and weighing records come from the database-qualified Z tables,
                    // restricted to this Corp and MachineID. The header, formula and formula-line
                    // tables are read unqualified.
                    sb.AppendLine(" select t1.WorkOrderNo,t2.LineID,t2.TargetBatchNum,t2.FinishBatchNum,t2.StartTime,t2.FinishTime");
                    sb.AppendLine(" ,t2.FormDate WorkOrderDate,t3.FormulaCode,t3.FormulaName");
                    sb.AppendLine(" ,t5.MaterialTotalWeight,ISNULL(t4.TotalWeight,0) FinishWeight ");
                    sb.AppendLine(" from");
                    sb.AppendLine(" (");
                    sb.AppendLine("     select distinct WorkOrderNo ");
                    sb.AppendLine("     from [PMS].[dbo].[t_MFG_ZWorkOrderCompletionBarcode] ");
                    // BU_Code is placed in quotes, while MachineID is inserted without quotes, so
                    // its text enters the SQL as a number literal.
                    sb.AppendLine(string.Format("     where Corp='{0}' and MachineID={1}",Common.Veltevex.BU_Code ,Common.Veltevex.MachineID ));
                    // The same rule as the other branch applies: the CreateTime window is added
                    // only when every text filter is blank. Here strFrom and strTo are used
                    // exactly as formatted above.
                    if(string.IsNullOrWhiteSpace(WorkOrderNo) && string.IsNullOrWhiteSpace(FormulaCode) && string.IsNullOrWhiteSpace(FormulaName))
                        sb.AppendLine(string.Format("   and CreateTime >= '{0}' and CreateTime <= '{1}'", strFrom.ToString(), strTo.ToString()));
                    sb.AppendLine(" ) t1");
                    sb.AppendLine(" left join t_MFG_WorkOrder t2 on t1.WorkOrderNo = t2.WorkOrderNo ");
                    sb.AppendLine(" left join t_MFG_Formula t3 on t2.FormulaGUID=t3.GUID ");
                    sb.AppendLine(" left join ");
                    sb.AppendLine(" (");
                    sb.AppendLine("     select WorkOrderNo,Sum(isnull(WeighingValue,0)) TotalWeight");
                    sb.AppendLine("     from [PMS].[dbo].[t_MFG_ZWeighingRecord] ");
                    // The weighing sums are also limited to this Corp and MachineID, so records
                    // from another machine under the same work order number are not counted.
                    sb.AppendLine(string.Format("   where Corp='{0}' and MachineID={1}", Common.Veltevex.BU_Code, Common.Veltevex.MachineID));
                    sb.AppendLine("     group by WorkOrderNo");
                    sb.AppendLine(" ) t4 on t1.WorkOrderNo = t4.WorkOrderNo ");
                    sb.AppendLine(" left join (select sum(MaterialWeight) MaterialTotalWeight,WorkOrderNo from [t_MFG_WorkOrderFormula] ");
                    sb.AppendLine(" group by WorkOrderNo) t5 on t1.WorkOrderNo=t5.WorkOrderNo ");
                    // The filter clauses are built exactly as in the non-integrated branch. They
                    // follow the t5 join, so the where applies to the outer select.
                    if (!string.IsNullOrWhiteSpace(WorkOrderNo))
                    {
                        sb.AppendFormat(" where t1.WorkOrderNo like '%{0}%'", WorkOrderNo);
                        if (!string.IsNullOrWhiteSpace(FormulaCode))
                        {
                            sb.AppendFormat(" and t3.FormulaCode like '%{0}%'", FormulaCode);
                        }
                        if (!string.IsNullOrWhiteSpace(FormulaName))
                        {
                            sb.AppendFormat(" and t3.FormulaName like '%{0}%'", FormulaName);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(FormulaCode))
                    {
                        sb.AppendFormat(" where t3.FormulaCode like '%{0}%'", FormulaCode);
                        if (!string.IsNullOrWhiteSpace(FormulaName))
                        {
                            sb.AppendFormat(" and t3.FormulaName like '%{0}%'", FormulaName);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(FormulaName))
                    {
                        sb.AppendFormat(" where t3.FormulaName like '%{0}%'", FormulaName);
                    }
                }

                // Runs the assembled statement once. The catch rethrows unchanged, so callers see
                // the original exception and stack.
                return db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the valid weighing rows of one batch of a work order, with planned weight, error
        /// and error rate, grouped by scale. A subtotal row follows each scale's rows and a grand
        /// total row comes last. The SQL batch fills temp table #t1, selects from it and drops it,
        /// all in one ExecuteDataTable call.
        /// </summary>
        public DataTable GetWeighingRecord(string pWorkOrderNo, int pBatch)
        {
            try
            {
                pWorkOrderNo = EscapeSql(pWorkOrderNo);

                StringBuilder sb = new StringBuilder();

                // Scale sections are written in the order ScaleNo 1, 2, 3, 0, then the grand
                // total. A scale with no rows gets no subtotal, because a grouped sum over no rows
                // returns no row. The ungrouped grand total always returns one row, with null sums
                // when the batch has no valid records.
                if (!Veltevex.IntegratedDbMode)
                {
                    // Placeholders: {0} is the escaped work order, {1} the batch, {2} the label
                    // written into MaterialNo of each subtotal row, {3}-{6} the scale labels
                    // written into PartName of the subtotal rows, and {7} the total label in both
                    // columns. ErrorValue is weighed minus planned, and ErrorRate is that as a
                    // percentage of planned, or null at planned 0: 50 planned and 51 weighed give
                    // 1 and 2. Subtotal rates divide summed error by summed planned weight: errors
                    // 1 and -1 on 50 and 150 give 0. EndTime adds HighSpeedTime plus LowSpeedTime
                    // seconds to StartTime, with null counted as 0: 08:00:00 with 12 and 3 gives
                    // 08:00:15.
                    sb.AppendFormat(@"
                                select t1.MaterialNo,t3.PartName,t2.MaterialWeight,t1.WeighingValue,
                                (t1.WeighingValue - t2.MaterialWeight) ErrorValue,t1.op1,
                                (case t2.MaterialWeight when 0 then null else ((t1.WeighingValue-t2.MaterialWeight)/t2.MaterialWeight * 100) end) ErrorRate,
                                t1.StepNo ,t1.WeighTime,t1.ScaleNo,t1.StartTime,t1.HighSpeedTime,t1.LowSpeedTime	
                                into #t1
                                from (select * from t_MFG_WeighingRecord	
                                    where WorkOrderNo='{0}' and Batch={1} and IsValid=1	)  t1	
                                left join t_MFG_WorkOrderFormula t2 on t1.WorkOrderNo=t2.WorkOrderNo and t1.MaterialNo=t2.MaterialNo and t1.StepNo=t2.StepNo	
                                left join t_BAS_Parts t3 on t1.MaterialNo=t3.PartNo	
                                where t1.WorkOrderNo='{0}' and t1.Batch={1} and t1.IsValid=1	
                                order by t1.WeighTime,t1.StepNo,t1.MaterialNo

	                            --主磅
	                            select StepNo,MaterialNo,PartName,MaterialWeight,WeighingValue,ErrorValue,ErrorRate,op1,WeighTime,StartTime,HighSpeedTime,LowSpeedTime,dateadd(ss,isnull([HighSpeedTime],0)+isnull([LowSpeedTime],0),[StartTime]) EndTime from #t1 where ScaleNo=1
	                            union all
	                            select null,'{2}','{3}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end),null ,null ,null,null,null,null
	                            from #t1 where ScaleNo=1 group by ScaleNo

	                            --副磅
	                            union all
	                            select StepNo,MaterialNo,PartName,MaterialWeight,WeighingValue,ErrorValue,ErrorRate,op1,WeighTime,StartTime,HighSpeedTime,LowSpeedTime,dateadd(ss,isnull([HighSpeedTime],0)+isnull([LowSpeedTime],0),[StartTime]) EndTime from #t1 where ScaleNo=2
	                            union all
	                            select null,'{2}','{4}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end ),null ,null ,null,null,null,null
	                            from #t1 where ScaleNo=2 group by ScaleNo

                                --液磅
	                            union all
	                            select StepNo,MaterialNo,PartName,MaterialWeight,WeighingValue,ErrorValue,ErrorRate,op1,WeighTime,StartTime,HighSpeedTime,LowSpeedTime,dateadd(ss,isnull([HighSpeedTime],0)+isnull([LowSpeedTime],0),[StartTime]) EndTime from #t1 where ScaleNo=3
	                            union all
	                            select null,'{2}','{5}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end ),null ,null ,null,null,null,null
	                            from #t1 where ScaleNo=3 group by ScaleNo

	                            --胶料秤（胶料、小料包）
	                            union all
	                            select StepNo,MaterialNo,PartName,MaterialWeight,WeighingValue,ErrorValue,ErrorRate,op1,WeighTime,StartTime,HighSpeedTime,LowSpeedTime,dateadd(ss,isnull([HighSpeedTime],0)+isnull([LowSpeedTime],0),[StartTime]) EndTime from #t1 where ScaleNo=0
	                            union all
	                            select null,'{2}','{6}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end ),null ,null ,null,null,null,null
	                            from #t1 where ScaleNo=0 group by ScaleNo

	                            --总计
	                            union all
	                            select null,'{7}','{7}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end ),null ,null ,null,null,null,null
	                            from #t1

	                            truncate table #t1
	                            drop table #t1
                            ", pWorkOrderNo,pBatch
                            , "Sub SUM", "Main Scale", "Sub Scale", "Liquid Scale", "Rubber Scale"
                            , "Total SUM");
                }
                else
                {
                    // Integrated variant of the same batch. Weighing records come from the Z
                    // weighing table filtered by Corp ({9}) and MachineID ({8}), and part names
                    // come from the parts table of the LineInventory database. Placeholders {0} to
                    // {7} mean the same as in the branch above.
                    sb.AppendFormat(@"
                                select t1.MaterialNo,t3.PartName,t2.MaterialWeight,t1.WeighingValue,
                                (t1.WeighingValue - t2.MaterialWeight) ErrorValue,	t1.op1,
                                (case t2.MaterialWeight when 0 then null else ((t1.WeighingValue-t2.MaterialWeight)/t2.MaterialWeight * 100) end) ErrorRate,
                                t1.StepNo ,t1.WeighTime,t1.ScaleNo,t1.StartTime,t1.HighSpeedTime,t1.LowSpeedTime	
                                into #t1
                                from (select * from [PMS].[dbo].[t_MFG_ZWeighingRecord]	
                                where Corp='{9}' and MachineID={8} and WorkOrderNo='{0}' and Batch={1} and IsValid=1	)  t1	
                                left join t_MFG_WorkOrderFormula t2 on t1.WorkOrderNo=t2.WorkOrderNo and t1.MaterialNo=t2.MaterialNo and t1.StepNo=t2.StepNo	
                                left join LineInventory.dbo.t_BAS_Parts t3 on t1.MaterialNo=t3.PartNo	
                                where t1.WorkOrderNo='{0}' and t1.Batch={1} and t1.IsValid=1	
                                order by t1.WeighTime,t1.StepNo,t1.MaterialNo

	                            --主磅
	                            select StepNo,MaterialNo,PartName,MaterialWeight,WeighingValue,ErrorValue,ErrorRate,op1,WeighTime,StartTime,HighSpeedTime,LowSpeedTime,dateadd(ss,isnull([HighSpeedTime],0)+isnull([LowSpeedTime],0),[StartTime]) EndTime from #t1 where ScaleNo=1
	                            union all
	                            select null,'{2}','{3}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end),null ,null ,null,null,null,null
	                            from #t1 where ScaleNo=1 group by ScaleNo

	                            --副磅
	                            union all
	                            select StepNo,MaterialNo,PartName,MaterialWeight,WeighingValue,ErrorValue,ErrorRate,op1,WeighTime,StartTime,HighSpeedTime,LowSpeedTime,dateadd(ss,isnull([HighSpeedTime],0)+isnull([LowSpeedTime],0),[StartTime]) EndTime from #t1 where ScaleNo=2
	                            union all
	                            select null,'{2}','{4}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end ),null ,null ,null,null,null,null
	                            from #t1 where ScaleNo=2 group by ScaleNo

                                --液磅
	                            union all
	                            select StepNo,MaterialNo,PartName,MaterialWeight,WeighingValue,ErrorValue,ErrorRate,op1,WeighTime,StartTime,HighSpeedTime,LowSpeedTime,dateadd(ss,isnull([HighSpeedTime],0)+isnull([LowSpeedTime],0),[StartTime]) EndTime from #t1 where ScaleNo=3
	                            union all
	                            select null,'{2}','{5}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end ),null ,null ,null,null,null,null
	                            from #t1 where ScaleNo=3 group by ScaleNo

	                            --胶料秤（胶料、小料包）
	                            union all
	                            select StepNo,MaterialNo,PartName,MaterialWeight,WeighingValue,ErrorValue,ErrorRate,op1,WeighTime,StartTime,HighSpeedTime,LowSpeedTime,dateadd(ss,isnull([HighSpeedTime],0)+isnull([LowSpeedTime],0),[StartTime]) EndTime from #t1 where ScaleNo=0
	                            union all
	                            select null,'{2}','{6}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end ),null ,null ,null,null,null,null
	                            from #t1 where ScaleNo=0 group by ScaleNo

	                            --总计
	                            union all
	                            select null,'{7}','{7}',sum(MaterialWeight) MaterialWeight,sum(WeighingValue) WeighingValue,sum(ErrorValue) ErrorValue,(case sum(MaterialWeight) when 0 then null else (sum(ErrorValue)/sum(MaterialWeight) * 100) end ),null ,null ,null,null,null,null
	                            from #t1

	                            truncate table #t1
	                            drop table #t1
                            ", pWorkOrderNo, pBatch
                            , "Sub SUM", "Main Scale", "Sub Scale", "Liquid Scale", "Rubber Scale"
                            , "Total SUM",Common.Veltevex.MachineID,Common.Veltevex.BU_Code);
                }

                return db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the alarms logged for one batch of a work order. Four query forms come from two
        /// switches. IntegratedDbMode chooses between the local alarm log and the Z alarm log
        /// filtered by Corp and MachineID. IfUseXmlWordBank chooses between returning codes and
        /// returning text translated in SQL for Veltevex.Language.
        /// </summary>
        public DataTable GetAlarm(string pWorkOrderNo, int pBatch) 
        {
            try
            {
                pWorkOrderNo = EscapeSql(pWorkOrderNo);

                StringBuilder sb = new StringBuilder();

                if (!Veltevex.IntegratedDbMode)
                {
                    // In the code form, AlarmMsg is returned as stored, and AlarmGroup becomes the
                    // word bank's LanguageWordCode, matched on WordCode within WordGroup
                    // 'AlarmGroup'. An unmatched group yields null, and the alarm is still
                    // returned.
                    if (_dwx.IfUseXmlWordBank())
                    {
                        sb.AppendFormat(@"
                                      select t1.[AlarmTime],t1.[AlarmMsg]     
	                                  ,t2.LanguageWordCode AlarmGroup
                                      FROM [t_SYS_AlarmLog] t1
                                      left join (select * from t_SYS_WordBank where WordGroup='AlarmGroup') t2 on t1.AlarmGroup=t2.WordCode
                                        where t1.WorkOrderNo = '{0}' and t1.Batch = {1} 
                                ", pWorkOrderNo, pBatch);

                        DataTable dtXml = db.ExecuteDataTable(sb.ToString());
                        return dtXml;
                    }
                    else
                    {
                        // The translated form joins t_SYS_WordBank on its AlarmGroup column, then
                        // maps both the message code and the group's word code through the
                        // multi-language words table. Because both LanguageCode tests sit in the
                        // where clause, an alarm whose message or group has no text in the current
                        // language is not returned.
                        sb.AppendFormat(@"
                                    select t1.[AlarmTime] ,t3.LanguageText AlarmMsg  ,t4.LanguageText AlarmGroup
                                    FROM [t_SYS_AlarmLog] t1
                                    left join [t_SYS_WordBank] t2 on t1.AlarmGroup=t2.AlarmGroup
	                                left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t3 on t1.AlarmMsg=t3.WordCode
	                                left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t4 on t2.LanguageWordCode = t4.WordCode
                                    where t1.WorkOrderNo = '{0}' and t1.Batch = {1} and t3.LanguageCode='{2}' and t4.LanguageCode='{2}'
                            ", pWorkOrderNo, pBatch, Common.Veltevex.Language);

                        return db.ExecuteDataTable(sb.ToString());
                    }
                }
                else
                {
                    // Integrated code form: same columns as above, with Corp ({3}) and MachineID
                    // ({2}) limiting the Z alarm log.
                    if (_dwx.IfUseXmlWordBank())
                    {
                        sb.AppendFormat(@"
                                      select t1.[AlarmTime],t1.[AlarmMsg]     
	                                  ,t2.LanguageWordCode AlarmGroup
                                      FROM [PMS].[dbo].[t_SYS_ZAlarmLog] t1
                                      left join (select * from t_SYS_WordBank where WordGroup='AlarmGroup') t2 on t1.AlarmGroup=t2.WordCode
                                        where  t1.Corp='{3}' and t1.MachineID={2} and t1.WorkOrderNo = '{0}' and t1.Batch = {1} 
                                ", pWorkOrderNo, pBatch,Common.Veltevex.MachineID,Common.Veltevex.BU_Code);

                        var dtXml = db.ExecuteDataTable(sb.ToString());
                        return dtXml;
                    }
                    else
                    {
                        // Integrated translated form. Placeholder {2} is the language, {3}
                        // MachineID and {4} BU_Code. The same where-clause rule drops alarms
                        // lacking text in that language.
                        sb.AppendFormat(@"
                                    select t1.[AlarmTime] ,t3.LanguageText AlarmMsg  ,t4.LanguageText AlarmGroup
                                    FROM [PMS].[dbo].[t_SYS_ZAlarmLog] t1
                                    left join [t_SYS_WordBank] t2 on t1.AlarmGroup=t2.AlarmGroup
	                                left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t3 on t1.AlarmMsg=t3.WordCode
	                                left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t4 on t2.LanguageWordCode = t4.WordCode
                                    where  t1.Corp='{4}' and t1.MachineID={3} and t1.WorkOrderNo = '{0}' and t1.Batch = {1} and t3.LanguageCode='{2}' and t4.LanguageCode='{2}'
                            ", pWorkOrderNo, pBatch, Common.Veltevex.Language,Common.Veltevex.MachineID,Common.Veltevex.BU_Code);

                        return db.ExecuteDataTable(sb.ToString());
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the process steps of one batch, in one of two shapes chosen by IfUseXmlWordBank.
        /// With the XML word bank, it pivots the group A attribute rows into one all-string row per
        /// ProcessSN with set and actual values, resolves Condition through group B, and appends
        /// the work order's process name. Without it, it returns the flat attribute rows with names
        /// translated in SQL. The two shapes have different columns, so callers must handle both.
        /// </summary>
        public DataTable GetProcess(string pWorkOrderNo, int pBatch) 
        {
            try
            {
                pWorkOrderNo = EscapeSql(pWorkOrderNo);

                DataTable dtRetval = null;

                StringBuilder sb = new StringBuilder();

                // The word-bank choice is made per call and comes before the integrated-mode
                // check, so four SQL forms are possible in total.
                if (_dwx.IfUseXmlWordBank())
                {
                    // Config group of the ordinary process steps. The literal 'A' in the non-XML
                    // queries below names the same group.
                    string ProcessConfigGroup_Xml = "A";

                    // The SQL copies the batch's group A attribute rows into #t1 ({0} work order,
                    // {1} batch, {2} group). It then keeps each row whose AttributeTime equals the
                    // latest time of some ProcessSN, AttributeGroup and AttributeID combination,
                    // so repeated writes of one attribute collapse to the newest. The where test
                    // on t2.ConfigGroup also drops records with no config row, so the left join
                    // only keeps matched rows.
                    if (!Veltevex.IntegratedDbMode)
                    {
                        //获取处理工序数据 -A
                        sb.AppendFormat(@"
                                      select t1.ProcessType,t2.LanguageWordCode ProcessTypeName
                                          ,[ProcessSN]
                                          ,[AttributeGroup]
                                          ,[AttributeID]
                                          --,[AttributeName]
                                          ,[AttributeValue]
                                          ,[AttributeTime] into #t1
                                      from [t_MFG_ProcessTypeRecord] t1
                                      left join [t_MFG_ProcessConfig] t2 on t1.ProcessType = t2.ConfigSN
                                      where t2.ConfigGroup='{2}'
                                      and WorkOrderNo='{0}' and Batch={1}
                                      order by ProcessSN

                                      select * from #t1 where AttributeTime in (select max(AttributeTime) from #t1 group by ProcessSN,AttributeGroup,AttributeID having count(*)>0) 
                                      -- and AttributeGroup = 'ProcessTime' 
                                      order by ProcessSN

                                      truncate table #t1
                                      drop table #t1
                                    ", pWorkOrderNo, pBatch, ProcessConfigGroup_Xml);
                    }
                    else
                    {
                        //获取处理工序数据 -A
                        sb.AppendFormat(@"
                                      select t1.ProcessType,t2.LanguageWordCode ProcessTypeName
                                          ,[ProcessSN]
                                          ,[AttributeGroup]
                                          ,[AttributeID]
                                          --,[AttributeName]
                                          ,[AttributeValue]
                                          ,[AttributeTime] into #t1
                                      from PMS.dbo.[t_MFG_ProcessTypeRecord] t1
                                      left join [t_MFG_ProcessConfig] t2 on t1.ProcessType = t2.ConfigSN
                                      where t1.Corp='{2}' and  t1.MachineID={3} and t2.ConfigGroup='{4}'
                                      and WorkOrderNo='{0}' and Batch={1}
                                      order by ProcessSN

                                      select * from #t1 where AttributeTime in (select max(AttributeTime) from #t1 group by ProcessSN,AttributeGroup,AttributeID having count(*)>0) 
                                      -- and AttributeGroup = 'ProcessTime' 
                                      order by ProcessSN

                                      truncate table #t1
                                      drop table #t1
                                    ", pWorkOrderNo, pBatch,Common.Veltevex.BU_Code,Common.Veltevex.MachineID,ProcessConfigGroup_Xml);
                    }

                    // ProcessType, ProcessSN and AttributeTime must be non-null in every returned
                    // row, because Field<int> and Field<DateTime> below throw on DBNull.
                    var dtProcess = db.ExecuteDataTable(sb.ToString());

                    // Columns are added without a type, so every column holds strings. An
                    // attribute that a step lacks is stored as an empty string.
                    dtRetval = new DataTable();
                    dtRetval.Columns.Add("ProcessType");
                    dtRetval.Columns.Add("ProcessTypeName");
                    dtRetval.Columns.Add("StartTime");
                    dtRetval.Columns.Add("FinishTime");
                    dtRetval.Columns.Add("UseTime");
                    dtRetval.Columns.Add("Current_SetValue");
                    dtRetval.Columns.Add("Current_ActualValue");
                    dtRetval.Columns.Add("Power_SetValue");
                    dtRetval.Columns.Add("Power_ActualValue");
                    dtRetval.Columns.Add("Pressure_SetValue");
                    dtRetval.Columns.Add("Pressure_ActualValue");
                    dtRetval.Columns.Add("Speed_SetValue");
                    dtRetval.Columns.Add("Speed_ActualValue");
                    dtRetval.Columns.Add("Time_SetValue");
                    dtRetval.Columns.Add("Time_ActualValue");
                    dtRetval.Columns.Add("Temperature_SetValue");
                    dtRetval.Columns.Add("Temperature_ActualValue");
                    dtRetval.Columns.Add("TippingBucketTime_SetValue");
                    dtRetval.Columns.Add("TippingBucketTime_ActualValue");
                    dtRetval.Columns.Add("UpTime_SetValue");
                    dtRetval.Columns.Add("UpTime_ActualValue");
                    dtRetval.Columns.Add("DownTime_SetValue");
                    dtRetval.Columns.Add("DownTime_ActualValue");
                    dtRetval.Columns.Add("DischargingTime_Start");
                    dtRetval.Columns.Add("DischargingTime_End");
                    dtRetval.Columns.Add("Condition");
                    dtRetval.Columns.Add("ProcessSN");

                    // Enumerable.OrderBy is stable, so rows of one step keep the query's order.
                    // That order decides which value wins when one AttributeID appears twice in a
                    // group, since each later assignment overwrites the earlier one.
                    var processData = from p in dtProcess.AsEnumerable()
                               orderby p.Field<int>("ProcessSN")
                               select new
                               {
                                   ProcessType = p.Field<int>("ProcessType"),
                                   ProcessTypeName = p.Field<string>("ProcessTypeName"),
                                   AttributeGroup = p.Field<string>("AttributeGroup"),
                                   AttributeID = p.Field<string>("AttributeID"),
                                   AttributeValue = p.Field<string>("AttributeValue"),
                                   AttributeTime = p.Field<DateTime>("AttributeTime"),
                                   ProcessSN = p.Field<int>("ProcessSN"),
                               };

                    // GroupBy yields groups in first-seen order, which after the sort is ascending
                    // ProcessSN, so output rows follow the step sequence.
                    var processGroup = from l in processData
                                       group l by l.ProcessSN into g
                                       select g;

                    // Each ProcessSN group becomes exactly one output row. ProcessType and
                    // ProcessTypeName are taken from its first row, and every other value starts
                    // as an empty string.
                    processGroup.ToList().ForEach(q =>
                    {
                        var groupA = (from p in q
                                      group p by p.AttributeGroup into g
                                      select g);

                        string ptype = q.First().ProcessType.ToString();
                        string ptypeName = q.First().ProcessTypeName;
                        string startTime = "";
                        string finishTime = "";
                        string useTime = "";
                        string Current_SetValue = "";
                        string Current_ActualValue = "";
                        string Power_SetValue = "";
                        string Power_ActualValue = "";
                        string Pressure_SetValue = "";
                        string Pressure_ActualValue = "";
                        string Speed_SetValue = "";
                        string Speed_ActualValue = "";
                        string Time_SetValue = "";
                        string Time_ActualValue = "";
                        string Temperature_SetValue = "";
                        string Temperature_ActualValue = "";
                        string TippingBucketTime_SetValue = "";
                        string TippingBucketTime_ActualValue = "";
                        string UpTime_SetValue = "";
                        string UpTime_ActualValue = "";
                        string DownTime_SetValue = "";
                        string DownTime_ActualValue = "";
                        string DischargingTime_Start = "";
                        string DischargingTime_End = "";
                        string condition = "";
                        // Each attribute group is handled by its name, and groups with any other
                        // name are ignored. Inside a group, AttributeID Setting fills the set
                        // value and Actual fills the actual value; other IDs are skipped.
                        groupA.ToList().ForEach(p =>
                        {
                            switch (p.First().AttributeGroup)
                            {
                                // Start and End use AttributeTime, not AttributeValue, written
                                // with ToString and parsed back. A duration is computed only when
                                // both are present, and it sums the span's hours, minutes and
                                // seconds. For example, Start 10:00:00 and End 10:02:05 give
                                // useTime 125.
                                case "ProcessTime":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Start")
                                        {
                                            startTime = pp.AttributeTime.ToString();
                                        }
                                        else if (pp.AttributeID == "End")
                                        {
                                            finishTime = pp.AttributeTime.ToString();
                                        }
                                    });
                                    if (!string.IsNullOrWhiteSpace(startTime) && !string.IsNullOrWhiteSpace(finishTime))
                                    {
                                        TimeSpan ts = DateTime.Parse(finishTime) - DateTime.Parse(startTime);
                                        useTime = (ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds).ToString();
                                    }
                                    break;
                                case "Current":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            Current_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            Current_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                case "Power":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            Power_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            Power_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                case "Pressure":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            Pressure_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            Pressure_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                case "Speed":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            Speed_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            Speed_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                case "Time":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            Time_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            Time_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                case "Temperature":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            Temperature_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            Temperature_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                case "TippingBucketTime":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            TippingBucketTime_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            TippingBucketTime_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                case "UpTime":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            UpTime_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            UpTime_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                case "DownTime":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            DownTime_SetValue = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "Actual")
                                        {
                                            DownTime_ActualValue = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                // Unlike ProcessTime, this group reads AttributeValue for Start
                                // and End, so the columns carry the stored text rather than the
                                // record time.
                                case "DischargingTime":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Start")
                                        {
                                            DischargingTime_Start = pp.AttributeValue;
                                        }
                                        else if (pp.AttributeID == "End")
                                        {
                                            DischargingTime_End = pp.AttributeValue;
                                        }
                                    });
                                    break;
                                // Only the Setting value counts. If the step has a Condition group
                                // but no non-blank Setting, condition becomes 0 and is later
                                // looked up as ConfigSN 0. A step with no Condition group at all
                                // keeps an empty string.
                                case "Condition":
                                    p.ToList().ForEach(pp =>
                                    {
                                        if (pp.AttributeID == "Setting")
                                        {
                                            condition = pp.AttributeValue;
                                        }
                                    });
                                    if (string.IsNullOrWhiteSpace(condition))
                                        condition = "0";
                                    break;
                            }
                        });

                        // Values are matched to columns by position, not by name. A new column
                        // therefore needs its value inserted at the same place in this list.
                        dtRetval.Rows.Add(ptype, ptypeName, startTime, finishTime, useTime, Current_SetValue, Current_ActualValue, Power_SetValue, Power_ActualValue
                            , Pressure_SetValue, Pressure_ActualValue, Speed_SetValue, Speed_ActualValue, Time_SetValue, Time_ActualValue, Temperature_SetValue
                            , Temperature_ActualValue, TippingBucketTime_SetValue, TippingBucketTime_ActualValue, UpTime_SetValue, UpTime_ActualValue, DownTime_SetValue
                            , DownTime_ActualValue, DischargingTime_Start, DischargingTime_End, condition,q.First().ProcessSN.ToString());
                    });
                    

                    // The builder is reused for the next query and must be cleared first, or the
                    // new SQL would be appended to the old text.
                    sb.Clear();                    

                    //获取处理工序操作项
                    sb.Append(@"
    SELECT [ConfigSN]   ,[LanguageWordCode]
    FROM [t_MFG_ProcessConfig]
    where ConfigGroup='B'
");
                    // Loads all config group B entries once, then resolves every row's Condition
                    // against them in memory.
                    var dtCondition = db.ExecuteDataTable(sb.ToString());
                    foreach (DataRow dr in dtRetval.Rows)
                    {
                        // A blank Condition skips the lookup. Otherwise it is placed unquoted into
                        // the filter ConfigSN=n, so it must be numeric text. A match replaces it
                        // with that entry's LanguageWordCode; for example, Condition 3 with
                        // ConfigSN 3 holding code C3 becomes C3. No match gives an empty string.
                        var dr2 = string.IsNullOrWhiteSpace(dr["Condition"].ToString()) ? new DataRow[0] : dtCondition.Select(string.Format("ConfigSN={0}",dr["Condition"].ToString()));
                        if (dr2.Length > 0)
                        {
                            dr["Condition"] = dr2[0]["LanguageWordCode"].ToString();
                        }
                        else
                        {
                            dr["Condition"] = "";
                        }
                    }


                    //获取双混工序数据 -H
                    sb.Clear();
                    // Reads the work order's process list, skipping entries whose PlatformID is 0,
                    // and takes the config LanguageWordCode for each platform id. This query has
                    // no batch, Corp or MachineID filter and is the same in both database modes.
                    sb.AppendFormat(@"
      select SN,t2.LanguageWordCode from [t_MFG_WorkOrderProcess] t1
        left join [t_MFG_ProcessConfig] t2 
        on t1.PlatformID = t2.id
        where WorkOrderNo='{0}' and PlatformID != 0
", pWorkOrderNo);
                    var dtWOProcess = db.ExecuteDataTable(sb.ToString());

                    // Sorted by SN, so if an SN appears twice, the match below uses the first row
                    // in that order. SN must be non-null for Field<int>.
                    var dtWOProcessWordBank = (from p in dtWOProcess.AsEnumerable()
                                               orderby p.Field<int>("SN")
                                               select new
                                               {
                                                   SN = p.Field<int>("SN"),
                                                   LanguageText = p.Field<string>("LanguageWordCode")
                                               });

                    DataTable dtWOProcessText = new DataTable();
                    dtWOProcessText.Columns.Add("SN");
                    dtWOProcessText.Columns.Add("LanguageText");              
                    dtWOProcessWordBank.ToList().ForEach(q =>
                    {
                        dtWOProcessText.Rows.Add(q.SN,q.LanguageText);
                    });

                    // For each step, the first SN equal to its ProcessSN appends an underscore and
                    // the code; both sides are compared as text formatted from ints. For example,
                    // name X with SN code Y becomes X_Y. Steps without a matching SN keep their
                    // name.
                    foreach (DataRow dr in dtRetval.Rows)
                    {
                        foreach (DataRow dr2 in dtWOProcessText.Rows)
                        {
                            if (dr["ProcessSN"].ToString() == dr2["SN"].ToString())
                            {
                                dr["ProcessTypeName"] = dr["ProcessTypeName"].ToString() + "_" + dr2["LanguageText"].ToString();
                                break;
                            }
                        }
                    }

                }
                else
                {
                    // Non-XML path: returns the group A attribute rows directly, with
                    // ProcessTypeName translated in SQL for Veltevex.Language. There is no
                    // latest-time reduction and no pivot. The LanguageCode test in the where
                    // clause drops rows with no text in that language.
                    if (!Veltevex.IntegratedDbMode)
                    {
                        sb.AppendFormat(@"
                                  select t1.ProcessType,t3.LanguageText ProcessTypeName
                                  ,[ProcessSN]
                                  ,[AttributeGroup]
                                  ,[AttributeID]
                                  --,[AttributeName]
                                  ,[AttributeValue]
                                  ,[AttributeTime]
                              from [t_MFG_ProcessTypeRecord] t1
                              left join [t_MFG_ProcessConfig] t2 on t1.ProcessType = t2.ConfigSN
                              left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t3 on t2.LanguageWordCode=t3.WordCode
                              where t2.ConfigGroup='A' and t3.LanguageCode='{0}'
                              and WorkOrderNo='{1}' and Batch={2}
                              order by ProcessSN
                            ", Common.Veltevex.Language, pWorkOrderNo, pBatch);
                    }
                    else
                    {
                        // Integrated variant, reading the database-qualified process record table
                        // and limiting it by BU_Code ({3}) and MachineID ({4}).
                        sb.AppendFormat(@"
                                  select t1.ProcessType,t3.LanguageText ProcessTypeName
                                  ,[ProcessSN]
                                  ,[AttributeGroup]
                                  ,[AttributeID]
                                  --,[AttributeName]
                                  ,[AttributeValue]
                                  ,[AttributeTime]
                              from PMS.dbo.[t_MFG_ProcessTypeRecord] t1
                              left join [t_MFG_ProcessConfig] t2 on t1.ProcessType = t2.ConfigSN
                              left join [AMMWS_Language].[dbo].[t_SYS_MultiLanguageWords] t3 on t2.LanguageWordCode=t3.WordCode
                              where t1.Corp='{3}' and t1.MachineID={4} and t2.ConfigGroup='A' and t3.LanguageCode='{0}'
                              and WorkOrderNo='{1}' and Batch={2}
                              order by ProcessSN
                            ", Common.Veltevex.Language, pWorkOrderNo, pBatch,Common.Veltevex.BU_Code,Common.Veltevex.MachineID);
                    }

                    dtRetval = db.ExecuteDataTable(sb.ToString());
                }

                return dtRetval;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns config group H steps of one batch with ProcessType below 26, pivoted into one
        /// row per ProcessSN with times, current, time and temperature values. Names are always
        /// returned as word-bank codes, whatever IfUseXmlWordBank reports. Condition and the work
        /// order's process names are then resolved as in GetProcess.
        /// </summary>
        public DataTable GetHighProcess(string pWorkOrderNo, int pBatch)
        {
            try
            {
                pWorkOrderNo = EscapeSql(pWorkOrderNo);

                DataTable dtRetval = null;

                StringBuilder sb = new StringBuilder();

                string ProcessConfigGroup_Xml = "H";

                // Same #t1 latest-time reduction as in GetProcess, with the extra ProcessType < 26
                // filter. The integrated variant adds the Corp and MachineID filters.
                if (!Veltevex.IntegratedDbMode)
                {
                    //获取处理工序数据 -H
                    sb.AppendFormat(@"
                                      select t1.ProcessType,t2.LanguageWordCode ProcessTypeName
                                          ,[ProcessSN]
                                          ,[AttributeGroup]
                                          ,[AttributeID]
                                          --,[AttributeName]
                                          ,[AttributeValue]
                                          ,[AttributeTime] into #t1
                                      from [t_MFG_ProcessTypeRecord] t1
                                      left join [t_MFG_ProcessConfig] t2 on t1.ProcessType = t2.ConfigSN
                                      where t2.ConfigGroup='{2}'
                                      and WorkOrderNo='{0}' and Batch={1}
                                      and t1.ProcessType < 26
                                      order by ProcessSN

                                      select * from #t1 where AttributeTime in (select max(AttributeTime) from #t1 group by ProcessSN,AttributeGroup,AttributeID having count(*)>0) 
                                      -- and AttributeGroup = 'ProcessTime' 
                                      order by ProcessSN

                                      truncate table #t1
                                      drop table #t1
                                    ", pWorkOrderNo, pBatch, ProcessConfigGroup_Xml);
                }
                else
                {
                    //获取处理工序数据 -H
                    sb.AppendFormat(@"
                                      select t1.ProcessType,t2.LanguageWordCode ProcessTypeName
                                          ,[ProcessSN]
                                          ,[AttributeGroup]
                                          ,[AttributeID]
                                          --,[AttributeName]
                                          ,[AttributeValue]
                                          ,[AttributeTime] into #t1
                                      from PMS.dbo.[t_MFG_ProcessTypeRecord] t1
                                      left join [t_MFG_ProcessConfig] t2 on t1.ProcessType = t2.ConfigSN
                                      where t1.Corp='{2}' and  t1.MachineID={3} and t2.ConfigGroup='{4}'
                                      and WorkOrderNo='{0}' and Batch={1}
                                      and t1.ProcessType < 26
                                      order by ProcessSN

                                      select * from #t1 where AttributeTime in (select max(AttributeTime) from #t1 group by ProcessSN,AttributeGroup,AttributeID having count(*)>0) 
                                      -- and AttributeGroup = 'ProcessTime' 
                                      order by ProcessSN

                                      truncate table #t1
                                      drop table #t1
                                    ", pWorkOrderNo, pBatch,Common.Veltevex.BU_Code,Common.Veltevex.MachineID,ProcessConfigGroup_Xml);
                }

                // The same non-null requirement on ProcessType, ProcessSN and AttributeTime
                // applies as in GetProcess.
                var dtProcess = db.ExecuteDataTable(sb.ToString());

                // A narrower set of string columns. Their order must match the Rows.Add call at
                // the end of each step group.
                dtRetval = new DataTable();
                dtRetval.Columns.Add("ProcessType");
                dtRetval.Columns.Add("ProcessTypeName");
                dtRetval.Columns.Add("StartTime");
                dtRetval.Columns.Add("FinishTime");
                dtRetval.Columns.Add("UseTime");
                dtRetval.Columns.Add("Current_SetValue");
                dtRetval.Columns.Add("Current_ActualValue");
                dtRetval.Columns.Add("Time_SetValue");
                dtRetval.Columns.Add("Time_ActualValue");
                dtRetval.Columns.Add("Temperature_SetValue");
                dtRetval.Columns.Add("Temperature_ActualValue");
                dtRetval.Columns.Add("Condition");
                dtRetval.Columns.Add("ProcessSN");

                var processData = from p in dtProcess.AsEnumerable()
                                  orderby p.Field<int>("ProcessSN")
                                  select new
                                  {
                                      ProcessType = p.Field<int>("ProcessType"),
                                      ProcessTypeName = p.Field<string>("ProcessTypeName"),
                                      AttributeGroup = p.Field<string>("AttributeGroup"),
                                      AttributeID = p.Field<string>("AttributeID"),
                                      AttributeValue = p.Field<string>("AttributeValue"),
                                      AttributeTime = p.Field<DateTime>("AttributeTime"),
                                      ProcessSN = p.Field<int>("ProcessSN"),
                                  };

                var processGroup = from l in processData
                                   group l by l.ProcessSN into g
                                   select g;

                processGroup.ToList().ForEach(q =>
                {
                    var groupA = (from p in q
                                  group p by p.AttributeGroup into g
                                  select g);

                    string ptype = q.First().ProcessType.ToString();
                    string ptypeName = q.First().ProcessTypeName;
                    string startTime = "";
                    string finishTime = "";
                    string useTime = "";
                    string Current_SetValue = "";
                    string Current_ActualValue = "";
                   
                    string Time_SetValue = "";
                    string Time_ActualValue = "";
                    string Temperature_SetValue = "";
                    string Temperature_ActualValue = "";
                    
                    string condition = "";
                    
                    // Only ProcessTime, Current, Time, Temperature and Condition are read here;
                    // Power, Pressure, Speed and any other groups are ignored.
                    groupA.ToList().ForEach(p =>
                    {
                        switch (p.First().AttributeGroup)
                        {
                            case "ProcessTime":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.AttributeID == "Start")
                                    {
                                        startTime = pp.AttributeTime.ToString();
                                    }
                                    else if (pp.AttributeID == "End")
                                    {
                                        finishTime = pp.AttributeTime.ToString();
                                    }
                                });
                                if (!string.IsNullOrWhiteSpace(startTime) && !string.IsNullOrWhiteSpace(finishTime))
                                {
                                    TimeSpan ts = DateTime.Parse(finishTime) - DateTime.Parse(startTime);
                                    useTime = (ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds).ToString();
                                }
                                break;
                            case "Current":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.AttributeID == "Setting")
                                    {
                                        Current_SetValue = pp.AttributeValue;
                                    }
                                    else if (pp.AttributeID == "Actual")
                                    {
                                        Current_ActualValue = pp.AttributeValue;
                                    }
                                });
                                break;                           
                            case "Time":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.AttributeID == "Setting")
                                    {
                                        Time_SetValue = pp.AttributeValue;
                                    }
                                    else if (pp.AttributeID == "Actual")
                                    {
                                        Time_ActualValue = pp.AttributeValue;
                                    }
                                });
                                break;
                            case "Temperature":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.AttributeID == "Setting")
                                    {
                                        Temperature_SetValue = pp.AttributeValue;
                                    }
                                    else if (pp.AttributeID == "Actual")
                                    {
                                        Temperature_ActualValue = pp.AttributeValue;
                                    }
                                });
                                break;                           
                            // Unlike GetProcess, a missing Setting leaves condition empty instead
                            // of 0, so such a step ends with an empty Condition after the lookup.
                            case "Condition":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.AttributeID == "Setting")
                                    {
                                        condition = pp.AttributeValue;
                                    }
                                });
                                break;
                        }
                    });

                    // Thirteen values in column order, ending with ProcessSN, which the name match
                    // below uses.
                    dtRetval.Rows.Add(ptype, ptypeName, startTime, finishTime, useTime, Current_SetValue, Current_ActualValue
                        , Time_SetValue, Time_ActualValue, Temperature_SetValue, Temperature_ActualValue
                        , condition,q.First().ProcessSN.ToString());
                });


                // Same group B lookup as in GetProcess; the builder is cleared before reuse.
                sb.Clear();

                //获取处理工序操作项
                sb.Append(@"
    SELECT [ConfigSN]   ,[LanguageWordCode]
    FROM [t_MFG_ProcessConfig]
    where ConfigGroup='B'
");
                var dtCondition = db.ExecuteDataTable(sb.ToString());
                foreach (DataRow dr in dtRetval.Rows)
                {
                    // A blank Condition gives no match. Otherwise the numeric value is looked up
                    // and replaced by its word code, or by an empty string when no entry matches.
                    var dr2 = string.IsNullOrWhiteSpace(dr["Condition"].ToString()) ? new DataRow[0] : dtCondition.Select(string.Format("ConfigSN={0}", dr["Condition"].ToString()));
                    if (dr2.Length > 0)
                    {
                        dr["Condition"] = dr2[0]["LanguageWordCode"].ToString();
                    }
                    else
                    {
                        dr["Condition"] = "";
                    }
                }


                //获取双混工序数据 -H
                sb.Clear();
                // The process-name query is identical to the one in GetProcess: no batch or
                // machine filter, and PlatformID 0 is excluded.
                sb.AppendFormat(@"
      select SN,t2.LanguageWordCode from [t_MFG_WorkOrderProcess] t1
        left join [t_MFG_ProcessConfig] t2 
        on t1.PlatformID = t2.id
        where WorkOrderNo='{0}' and PlatformID != 0
", pWorkOrderNo);
                var dtWOProcess = db.ExecuteDataTable(sb.ToString());

                var dtWOProcessWordBank = (from p in dtWOProcess.AsEnumerable()
                                           orderby p.Field<int>("SN")
                                           select new
                                           {
                                               SN = p.Field<int>("SN"),
                                               LanguageText = p.Field<string>("LanguageWordCode")
                                           });

                DataTable dtWOProcessText = new DataTable();
                dtWOProcessText.Columns.Add("SN");
                dtWOProcessText.Columns.Add("LanguageText");
                dtWOProcessWordBank.ToList().ForEach(q =>
                {
                    dtWOProcessText.Rows.Add(q.SN, q.LanguageText);
                });

                // Appends an underscore and the code of the first SN equal to the step's
                // ProcessSN.
                foreach (DataRow dr in dtRetval.Rows)
                {
                    foreach (DataRow dr2 in dtWOProcessText.Rows)
                    {
                        if (dr["ProcessSN"].ToString() == dr2["SN"].ToString())
                        {
                            dr["ProcessTypeName"] = dr["ProcessTypeName"].ToString() + "_" + dr2["LanguageText"].ToString();
                            break;
                        }
                    }
                }

                return dtRetval;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Fills five outputs for one batch: start and finish time text, total seconds between
        /// them, mixing seconds, and the summed valid weight. Outputs are reset first, so any value
        /// that cannot be found keeps the defaults of empty times, 0 seconds and weight text 0. Up
        /// to five queries run in sequence, and the mixing end query runs only when a mixing start
        /// was found.
        /// </summary>
        public void GetBatchInfo(string pWorkOrderNo, int pBatch, ref string pStartTime, ref string pFinishTime, ref int pUseTime,ref int pMixTime ,ref string pActualTotalWeight)
        {
            try
            {
                pWorkOrderNo = EscapeSql(pWorkOrderNo);

                // Resetting matters because ref arguments bring the caller's previous values in;
                // without it, a query that finds nothing would leave stale results.
                pStartTime = "";
                pFinishTime = "";
                pUseTime = 0;
                pMixTime = 0;
                pActualTotalWeight = "0";

                DateTime? tstart = null;
                DateTime? tfinish = null;

                //获取起始结束时刻
                StringBuilder sb = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {

                    // Start time: ordering by ProcessSN ascending and then AttributeTime
                    // descending takes the latest Start of the lowest step number that has one.
                    // For example, step 1 Starts at 08:00 and 08:01 and step 2 at 08:05 gives
                    // 08:01.
                    sb.AppendFormat(@"
                                SELECT top(1) [AttributeTime]
                                FROM [t_MFG_ProcessTypeRecord]
                                where  WorkOrderNo='{0}' and Batch={1}
                                and AttributeGroup='ProcessTime' and AttributeID='Start'                                  
                                ", pWorkOrderNo, pBatch);
                    // With UseHighMixerControl, steps whose ProcessType maps to config group H
                    // with ConfigCode L0 or L1 are left out. The clause is appended after the
                    // where conditions and before the order by, which must stay last.
                    if (Veltevex.UseHighMixerControl)
                        sb.AppendLine(" and ProcessType not in (select ConfigSN from t_MFG_ProcessConfig where ConfigGroup='H' and ConfigCode in ('L0','L1'))");

                    sb.AppendLine("  order by ProcessSN,AttributeTime desc");
                }
                else
                {
                    sb.AppendFormat(@"
                                SELECT top(1) [AttributeTime]
                                FROM PMS.dbo.[t_MFG_ProcessTypeRecord]
                                where Corp='{2}' and MachineID={3} and  WorkOrderNo='{0}' and Batch={1}
                                and AttributeGroup='ProcessTime' and AttributeID='Start'
                                ", pWorkOrderNo, pBatch,Common.Veltevex.BU_Code,Common.Veltevex.MachineID);
                    if (Veltevex.UseHighMixerControl)
                        sb.AppendLine(" and ProcessType not in (select ConfigSN from t_MFG_ProcessConfig where ConfigGroup='H' and ConfigCode in ('L0','L1'))");

                    sb.AppendLine(" order by ProcessSN,AttributeTime desc");
                }
                // An empty result leaves pStartTime empty and tstart null, which skips the
                // total-duration step.
                var dtT1 = db.ExecuteDataTable(sb.ToString());
                if (dtT1 == null || dtT1.Rows.Count < 1)
                {

                }
                else
                {
                    // The value is turned into text, parsed back into a DateTime, and formatted
                    // again with ToString for pStartTime.
                    tstart = DateTime.Parse(dtT1.Rows[0]["AttributeTime"].ToString());
                    pStartTime = tstart.Value.ToString();
                }
                sb.Clear();
                if (!Veltevex.IntegratedDbMode)
                {
                    // Finish time: ordering by ProcessSN descending and then AttributeTime
                    // descending takes the latest End of the highest step number that has one.
                    sb.AppendFormat(@"
                                SELECT top(1) [AttributeTime]
                                FROM [t_MFG_ProcessTypeRecord]
                                where  WorkOrderNo='{0}' and Batch={1}
                                and AttributeGroup='ProcessTime' and AttributeID='End'
                                ", pWorkOrderNo, pBatch);
                    if (Veltevex.UseHighMixerControl)
                        sb.AppendLine(" and ProcessType not in (select ConfigSN from t_MFG_ProcessConfig where ConfigGroup='H' and ConfigCode in ('L0','L1'))");

                    sb.AppendLine(" order by ProcessSN desc,AttributeTime desc");
                }
                else
                {
                    sb.AppendFormat(@"
                                SELECT top(1) [AttributeTime]
                                FROM [PMS].[dbo].[t_MFG_ProcessTypeRecord]
                                where Corp='{2}' and MachineID={3} and WorkOrderNo='{0}' and Batch={1}
                                and AttributeGroup='ProcessTime' and AttributeID='End'                                   
                                ", pWorkOrderNo, pBatch,Common.Veltevex.BU_Code,Common.Veltevex.MachineID);
                    if (Veltevex.UseHighMixerControl)
                        sb.AppendLine(" and ProcessType not in (select ConfigSN from t_MFG_ProcessConfig where ConfigGroup='H' and ConfigCode in ('L0','L1'))");

                    sb.AppendLine(" order by ProcessSN desc,AttributeTime desc");
                }
                dtT1 = db.ExecuteDataTable(sb.ToString());
                if (dtT1 == null || dtT1.Rows.Count < 1)
                {

                }
                else
                {
                    tfinish = DateTime.Parse(dtT1.Rows[0]["AttributeTime"].ToString());
                    pFinishTime = tfinish.Value.ToString();
                }

                // Needs both times. The total counts whole days: a span of 1 day 0:01:30 gives
                // 86400 + 90 = 86490.
                if (tstart != null && tfinish != null)
                {
                    //计算班次总时长
                    TimeSpan ts = tfinish.Value - tstart.Value;
                    pUseTime = ts.Days * 24 * 3600 + ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds;
                }

                //获取混炼起始结束时刻
                sb.Clear();
                DataTable dtT2, dtT3;
                if (!Veltevex.IntegratedDbMode)
                {
                    // Mixing window: with UseHighMixerControl only ProcessType 24 counts,
                    // otherwise types 4, 5 and 6. No AttributeGroup is tested, so any attribute
                    // with ID Start on those steps qualifies, and the latest Start of the lowest
                    // such step is used.
                    sb.AppendLine(" SELECT top 1 [AttributeTime] FROM [t_MFG_ProcessTypeRecord] ");
                    sb.AppendLine(string.Format(" where  WorkOrderNo='{0}' and Batch={1} ", pWorkOrderNo, pBatch));
                    if (Veltevex.UseHighMixerControl)
                        sb.AppendLine(" and ProcessType in (24)");
                    else
                        sb.AppendLine(" and ProcessType in (4,5,6)");
                    sb.AppendLine(" and AttributeID='Start'");
                    sb.AppendLine(" order by ProcessSN asc,AttributeTime desc ");
                }
                else
                {
                    sb.AppendLine(" SELECT top 1 [AttributeTime] FROM [PMS].[dbo].[t_MFG_ProcessTypeRecord] ");
                    // Only placeholders {0} to {3} are used here: work order, batch, BU_Code and
                    // MachineID.
                    sb.AppendLine(string.Format(" where Corp='{2}' and MachineID={3} and  WorkOrderNo='{0}' and Batch={1} ", pWorkOrderNo, pBatch,Common.Veltevex.BU_Code,Common.Veltevex.MachineID));
                    if (Veltevex.UseHighMixerControl)
                        sb.AppendLine(" and ProcessType in (24)");
                    else
                        sb.AppendLine(" and ProcessType in (4,5,6)");
                    sb.AppendLine(" and AttributeID='Start'");
                    sb.AppendLine(" order by ProcessSN asc,AttributeTime desc");
                }
                dtT2 = db.ExecuteDataTable(sb.ToString());
                // With no mixing start, the end query is skipped and pMixTime stays 0.
                if (dtT2 == null || dtT2.Rows.Count < 1)
                {

                }
                else
                {
                    sb.Clear();
                    if (!Veltevex.IntegratedDbMode)
                    {
                        // Mixing end: the latest End of the highest qualifying step, again with no
                        // AttributeGroup test.
                        sb.AppendLine(" SELECT top 1 [AttributeTime] FROM [t_MFG_ProcessTypeRecord] ");
                        sb.AppendLine(string.Format(" where  WorkOrderNo='{0}' and Batch={1} ", pWorkOrderNo, pBatch));
                        if (Veltevex.UseHighMixerControl)
                            sb.AppendLine(" and ProcessType in (24)");
                        else
                            sb.AppendLine(" and ProcessType in (4,5,6)");
                        sb.AppendLine(" and AttributeID='End'");
                        sb.AppendLine(" order by ProcessSN desc,AttributeTime desc ");
                    }
                    else
                    {
                        // Integrated mixing-end query. The type filter and the order by are
                        // appended as separate lines so that order by stays last.
                        sb.AppendFormat(@"
                                    SELECT top(1) [AttributeTime]
                                    FROM [PMS].[dbo].[t_MFG_ProcessTypeRecord]
                                    where Corp='{2}' and  MachineID={3} and  WorkOrderNo='{0}' and Batch={1}
                                    and AttributeID='End'
                                    ", pWorkOrderNo, pBatch,Common.Veltevex.BU_Code,Common.Veltevex.MachineID);
                        if (Veltevex.UseHighMixerControl)
                            sb.AppendLine(" and ProcessType in (24)");
                        else
                            sb.AppendLine(" and ProcessType in (4,5,6)");
                        sb.AppendLine(" order by ProcessSN desc,AttributeTime desc");
                    }
                    dtT3 = db.ExecuteDataTable(sb.ToString());

                    if (dtT3 == null || dtT3.Rows.Count < 1)
                    {

                    }
                    else
                    {
                        // pMixTime is End minus Start in whole seconds, including days, as for
                        // pUseTime. For example, 08:02:00 to 08:05:30 gives 210.
                        TimeSpan ts = DateTime.Parse(dtT3.Rows[0]["AttributeTime"].ToString()) - DateTime.Parse(dtT2.Rows[0]["AttributeTime"].ToString());
                        pMixTime = ts.Days * 24 * 3600 + ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds;
                    }
                }

                //获取实际称量总重量
                sb.Clear();
                if (!Veltevex.IntegratedDbMode)
                {
                    // The non-integrated total is cast to a decimal with Veltevex.DecimalDigit_J
                    // decimal places; the integrated form below always uses 2. Only records with
                    // IsValid 1 are summed.
                    sb.AppendFormat(@"
                                  select cast(sum(isnull(WeighingValue,0)) as decimal(18,{2})) ActualTotalWeight from t_MFG_WeighingRecord where IsValid =1
                                  and WorkOrderNo='{0}' and Batch={1}
                                ", pWorkOrderNo, pBatch, Common.Veltevex.DecimalDigit_J);
                }
                else
                {
                    sb.AppendFormat(@"
                                  select cast(sum(isnull(WeighingValue,0)) as decimal(18,2)) ActualTotalWeight from [PMS].[dbo].[t_MFG_ZWeighingRecord] where Corp='{3}' and MachineID={2} and IsValid =1
                                  and WorkOrderNo='{0}' and Batch={1}
                                ", pWorkOrderNo, pBatch,Common.Veltevex.MachineID,Common.Veltevex.BU_Code);
                }
                var dt = db.ExecuteDataTable(sb.ToString());
                // The aggregate always returns one row. When the batch has no valid records, the
                // sum is null, so pActualTotalWeight becomes an empty string instead of keeping 0.
                if (dt != null && dt.Rows.Count > 0)
                {
                    pActualTotalWeight= dt.Rows[0]["ActualTotalWeight"].ToString();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns weighing detail for every batch of a work order, with line, formula code and
        /// name, planned and weighed values, error and error rate, ordered by batch. Formula lines
        /// join weighing records on work order, material, scale and step. The IsValid test in the
        /// where clause keeps only lines that have a valid record, so unweighed lines do not
        /// appear.
        /// </summary>
        public DataTable GetWeighingRecordExport(string pWorkOrderNo)
        {
            try
            {
                pWorkOrderNo = EscapeSql(pWorkOrderNo);

                StringBuilder sb = new StringBuilder();

                if (!Veltevex.IntegratedDbMode)
                {
                    // ErrorRate is a percentage of the planned SettingValue and is null when that
                    // is 0, as in GetWeighingRecord.
                    sb.AppendFormat(@"
                              select t1.WorkOrderNo,t1.LineID,t5.FormulaCode,t5.FormulaName,t4.Batch
	                            ,t2.MaterialNo,t3.PartName MaterialName,t2.MaterialWeight SettingValue,t4.WeighingValue,
	                            (t4.WeighingValue-t2.MaterialWeight) ErrorValue,(case t2.MaterialWeight when 0 then null else (t4.WeighingValue-t2.MaterialWeight)/t2.MaterialWeight * 100 end) ErrorRate,t4.WeighTime
	                            ,t4.ScaleNo,t4.StartTime,t4.HighSpeedTime,t4.LowSpeedTime 
	                            from t_MFG_WorkOrder t1
	                            left join t_MFG_WorkOrderFormula t2
	                            on t1.WorkOrderNo=t2.WorkOrderNo
	                            left join t_BAS_Parts t3 
	                            on t2.MaterialNo=t3.PartNo
	                            left join t_MFG_WeighingRecord t4
	                            on  t1.WorkOrderNo=t4.WorkOrderNo and t2.MaterialNo=t4.MaterialNo and t2.ScaleNo=t4.ScaleNo and t2.StepNo=t4.StepNo
                                left join t_MFG_Formula t5 on t1.FormulaGUID=t5.GUID
	                            where t1.WorkOrderNo='{0}' and t4.IsValid=1
                                order by t4.Batch
                            ", pWorkOrderNo);
                }
                else
                {
                    // Integrated variant: weighing records come from the Z table and part names
                    // from the LineInventory parts table. The only filters are the work order
                    // number and IsValid.
                    sb.AppendFormat(@"
                              select t1.WorkOrderNo,t1.LineID,t5.FormulaCode,t5.FormulaName,t4.Batch
	                            ,t2.MaterialNo,t3.PartName MaterialName,t2.MaterialWeight SettingValue,t4.WeighingValue,
	                            (t4.WeighingValue-t2.MaterialWeight) ErrorValue,(case t2.MaterialWeight when 0 then null else (t4.WeighingValue-t2.MaterialWeight)/t2.MaterialWeight * 100 end) ErrorRate,t4.WeighTime
	                            ,t4.ScaleNo,t4.StartTime,t4.HighSpeedTime,t4.LowSpeedTime 
	                            from t_MFG_WorkOrder t1
	                            left join t_MFG_WorkOrderFormula t2
	                            on t1.WorkOrderNo=t2.WorkOrderNo
	                            left join  LineInventory.dbo.t_BAS_Parts t3 
	                            on t2.MaterialNo=t3.PartNo
	                            left join [PMS].[dbo].[t_MFG_ZWeighingRecord] t4
	                            on  t1.WorkOrderNo=t4.WorkOrderNo and t2.MaterialNo=t4.MaterialNo and t2.ScaleNo=t4.ScaleNo and t2.StepNo=t4.StepNo
                                left join t_MFG_Formula t5 on t1.FormulaGUID=t5.GUID
	                            where t1.WorkOrderNo='{0}' and t4.IsValid=1
                                order by t4.Batch
                            ", pWorkOrderNo);
                }
                // The query result is returned with no in-memory changes.
                return db.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns all alarms of a work order across batches, with its line and formula. The
        /// AlarmMsg and AlarmGroup codes are then replaced with text for Veltevex.Language from the
        /// in-memory multi-language word bank. A code with no text in that language is kept as it
        /// is.
        /// </summary>
        public DataTable GetAlarmExport(string pWorkOrderNo)
        {
            try
            {
                pWorkOrderNo = EscapeSql(pWorkOrderNo);

                StringBuilder sb = new StringBuilder();
                if (!Veltevex.IntegratedDbMode)
                {
                    // The escaped work order number is assigned once to the SQL variable @wo and
                    // reused by all three filters.
                    sb.AppendFormat(@"
                            declare @wo varchar(100)
	                          set @wo = '{0}'
	                          select t5.WorkOrderNo,t5.LineID,t6.FormulaCode,t6.FormulaName,t1.Batch
	                        ,t1.[AlarmTime] ,t1.AlarmMsg ,t2.LanguageWordCode AlarmGroup
                              FROM (select * from [t_SYS_AlarmLog] where WorkOrderNo=@wo) t1
                              left join (select WordCode,LanguageWordCode from [t_SYS_WordBank] where WordGroup='AlarmGroup')
	                           t2 on t1.AlarmGroup=t2.WordCode
	                          left join (select WorkOrderNo,LineID,FormulaGUID from t_MFG_WorkOrder where WorkOrderNo=@wo
	                          ) t5 on t1.WorkOrderNo=t5.WorkOrderNo
	                          left join t_MFG_Formula t6 on t5.FormulaGUID=t6.GUID
                              where t1.WorkOrderNo = @wo
                        ", pWorkOrderNo);
                }
                else
                {
                    // Integrated variant, with MachineID ({1}) and BU_Code ({2}) limiting the Z
                    // alarm log.
                    sb.AppendFormat(@"
                            declare @wo varchar(100)
	                          set @wo = '{0}'
	                          select t5.WorkOrderNo,t5.LineID,t6.FormulaCode,t6.FormulaName,t1.Batch
	                        ,t1.[AlarmTime] ,t1.AlarmMsg ,t2.LanguageWordCode AlarmGroup
                              FROM (select * from [PMS].[dbo].[t_SYS_ZAlarmLog] where Corp='{2}' and MachineID={1} and WorkOrderNo=@wo) t1
                              left join (select WordCode,LanguageWordCode from [t_SYS_WordBank] where WordGroup='AlarmGroup')
	                           t2 on t1.AlarmGroup=t2.WordCode
	                          left join (select WorkOrderNo,LineID,FormulaGUID from t_MFG_WorkOrder where WorkOrderNo=@wo
	                          ) t5 on t1.WorkOrderNo=t5.WorkOrderNo
	                          left join t_MFG_Formula t6 on t5.FormulaGUID=t6.GUID
                              where t1.WorkOrderNo = @wo
                        ", pWorkOrderNo,Common.Veltevex.MachineID,Common.Veltevex.BU_Code);
                }

                // Uses the shared word bank when it is loaded. Otherwise the table is read from
                // Veltevex.filePathWordBank into this local variable through the ref argument.
                var dtMultiLanguageWordBank = Common.Veltevex.dtMultiLanguageWordBank;

                if (dtMultiLanguageWordBank == null)
                {
                    _dwx._ReadXmlToDtMultiWordBank(Common.Veltevex.filePathWordBank, ref dtMultiLanguageWordBank);
                }

                var dtExport = db.ExecuteDataTable(sb.ToString());

                // Translation edits the query result's rows in place; the columns keep the names
                // given in the SQL.
                foreach (DataRow dr in dtExport.Rows)
                {
                    // The filter matches WordCode and LanguageCode exactly. With several matches
                    // the first row's LanguageText is used; with none, the message code stays.
                    var dr2 = dtMultiLanguageWordBank.Select(string.Format("WordCode='{0}' and LanguageCode='{1}'", dr["AlarmMsg"].ToString(), Common.Veltevex.Language));
                    dr["AlarmMsg"] = dr2.Length > 0 ? dr2[0]["LanguageText"].ToString() : dr["AlarmMsg"].ToString();

                    // AlarmGroup holds the LanguageWordCode returned by the SQL and is translated
                    // the same way. A group left DBNull by the SQL join is looked up as an empty
                    // code.
                    var dr3 = dtMultiLanguageWordBank.Select(string.Format("WordCode='{0}' and LanguageCode='{1}'", dr["AlarmGroup"].ToString(), Common.Veltevex.Language));
                    dr["AlarmGroup"] = dr3.Length > 0 ? dr3[0]["LanguageText"].ToString() : dr["AlarmGroup"].ToString();
                }

                return dtExport;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the group A process steps of every batch of a work order, one row per batch and
        /// step, with header and formula columns, pivoted values, translated names and conditions.
        /// Export column names are applied at the end. The reduction and pivot follow GetProcess,
        /// but grouping is by batch and step, and names and conditions go through the word bank.
        /// Three columns are dropped before returning.
        /// </summary>
        public DataTable GetProcessExport(string pWorkOrderNo) 
        {
            try
            {
                pWorkOrderNo = EscapeSql(pWorkOrderNo);

                DataTable dtRetval = null;

                StringBuilder sb = new StringBuilder();

                if (!Veltevex.IntegratedDbMode)
                {
                    // The latest-time reduction also groups by Batch, so each batch keeps its own
                    // newest values.
                    sb.AppendFormat(@"
                                 select t1.WorkOrderNo,t3.LineID,t4.FormulaCode,t4.FormulaName,t1.Batch
		                                , t1.ProcessType,t2.LanguageWordCode ProcessTypeName
                                      ,[ProcessSN]
                                      ,[AttributeGroup]
                                      ,[AttributeID]
                                      --,[AttributeName]
                                      ,[AttributeValue]
                                      ,[AttributeTime] into #t1
                                  from [t_MFG_ProcessTypeRecord] t1
                                  left join [t_MFG_ProcessConfig] t2 on t1.ProcessType = t2.ConfigSN
                                  left join t_MFG_WorkOrder t3 on t1.WorkOrderNo=t3.WorkOrderNo
                                  left join t_MFG_Formula t4 on t3.FormulaGUID=t4.GUID
                                  where t2.ConfigGroup='A'
                                  and t1.WorkOrderNo='{0}' 
                                  -- and Batch=1
                                  order by t1.Batch, ProcessSN

                                   select * from #t1 where AttributeTime in (select max(AttributeTime) from #t1 group by Batch,ProcessSN,AttributeGroup,AttributeID having count(*)>0) 
                                 order by Batch,ProcessSN

                                 truncate table #t1
                                 drop table #t1
                                ", pWorkOrderNo);

                }
                else
                {
                    // Integrated variant, with BU_Code ({1}) and MachineID ({2}) limiting the
                    // process records; header and formula tables are read unqualified.
                    sb.AppendFormat(@"
                                 select t1.WorkOrderNo,t3.LineID,t4.FormulaCode,t4.FormulaName,t1.Batch
		                                , t1.ProcessType,t2.LanguageWordCode ProcessTypeName
                                      ,[ProcessSN]
                                      ,[AttributeGroup]
                                      ,[AttributeID]
                                      --,[AttributeName]
                                      ,[AttributeValue]
                                      ,[AttributeTime] into #t1
                                  from PMS.dbo.[t_MFG_ProcessTypeRecord] t1
                                  left join [t_MFG_ProcessConfig] t2 on t1.ProcessType = t2.ConfigSN
                                  left join t_MFG_WorkOrder t3 on t1.WorkOrderNo=t3.WorkOrderNo
                                  left join t_MFG_Formula t4 on t3.FormulaGUID=t4.GUID
                                  where t1.Corp='{1}' and t1.MachineID={2} and t2.ConfigGroup='A'
                                  and t1.WorkOrderNo='{0}' 
                                  -- and Batch=1
                                  order by t1.Batch, ProcessSN

                                   select * from #t1 where AttributeTime in (select max(AttributeTime) from #t1 group by Batch,ProcessSN,AttributeGroup,AttributeID having count(*)>0) 
                                 order by Batch,ProcessSN

                                 truncate table #t1
                                 drop table #t1
                                ", pWorkOrderNo, Common.Veltevex.BU_Code, Common.Veltevex.MachineID);
                }

                var dtProcess = db.ExecuteDataTable(sb.ToString());

                // Column order must match the Rows.Add list below. ElapsedTime takes the elapsed
                // seconds, RotateSpeed takes Speed, TurnTime takes TippingBucketTime, RisingTime
                // takes UpTime and FallingTime takes DownTime.
                dtRetval = new DataTable();
                dtRetval.Columns.Add("WorkOrderNo");
                dtRetval.Columns.Add("LineID");
                dtRetval.Columns.Add("FormulaCode");
                dtRetval.Columns.Add("FormulaName");
                dtRetval.Columns.Add("Batch");
                dtRetval.Columns.Add("ProcessSN");
                dtRetval.Columns.Add("ProcessType");
                dtRetval.Columns.Add("ProcessTypeName");
                dtRetval.Columns.Add("StartTime");
                dtRetval.Columns.Add("FinishTime");
                dtRetval.Columns.Add("ElapsedTime");

                dtRetval.Columns.Add("Time_SetValue");
                dtRetval.Columns.Add("Time_ActualValue");
                dtRetval.Columns.Add("Temperature_SetValue");
                dtRetval.Columns.Add("Temperature_ActualValue");
                dtRetval.Columns.Add("Current_SetValue");
                dtRetval.Columns.Add("Current_ActualValue");
                dtRetval.Columns.Add("Power_SetValue");
                dtRetval.Columns.Add("Power_ActualValue");
                dtRetval.Columns.Add("Pressure_SetValue");
                dtRetval.Columns.Add("Pressure_ActualValue");
                dtRetval.Columns.Add("RotateSpeed_SetValue");
                dtRetval.Columns.Add("RotateSpeed_ActualValue");
                dtRetval.Columns.Add("TurnTime_SetValue");
                dtRetval.Columns.Add("TurnTime_ActualValue");
                dtRetval.Columns.Add("RisingTime_SetValue");
                dtRetval.Columns.Add("RisingTime_ActualValue");
                dtRetval.Columns.Add("FallingTime_SetValue");
                dtRetval.Columns.Add("FallingTime_ActualValue");
                dtRetval.Columns.Add("DischargingTime_Start");
                dtRetval.Columns.Add("DischargingTime_End");
                dtRetval.Columns.Add("Condition");

                // Groups on the pair Batch and ProcessSN after sorting on both, so rows come out
                // by batch, then by step. Batch, ProcessSN, ProcessType and AttributeTime must be
                // non-null.
                var processGroup = from l in dtProcess.AsEnumerable()
                                  orderby l.Field<int>("Batch"),l.Field<int>("ProcessSN")
                                  group l by new { Batch = l.Field<int>("Batch"), ProcessSN = l.Field<int>("ProcessSN") } into g
                                  select g;

                processGroup.ToList().ForEach(q =>
                {
                    var groupA = (from p in q
                                  group p by p.Field<string>("AttributeGroup") into g
                                  select g);

                    string ptype = q.First().Field<int>("ProcessType").ToString();
                    string ptypeName = q.First().Field<string>("ProcessTypeName");
                    string startTime = "";
                    string finishTime = "";
                    string useTime = "";
                    string Current_SetValue = "";
                    string Current_ActualValue = "";
                    string Power_SetValue = "";
                    string Power_ActualValue = "";
                    string Pressure_SetValue = "";
                    string Pressure_ActualValue = "";
                    string Speed_SetValue = "";
                    string Speed_ActualValue = "";
                    string Time_SetValue = "";
                    string Time_ActualValue = "";
                    string Temperature_SetValue = "";
                    string Temperature_ActualValue = "";
                    string TippingBucketTime_SetValue = "";
                    string TippingBucketTime_ActualValue = "";
                    string UpTime_SetValue = "";
                    string UpTime_ActualValue = "";
                    string DownTime_SetValue = "";
                    string DownTime_ActualValue = "";
                    string DischargingTime_Start = "";
                    string DischargingTime_End = "";
                    string condition = "";
                    groupA.ToList().ForEach(p =>
                    {
                        switch (p.First().Field<string>("AttributeGroup"))
                        {
                            case "ProcessTime":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Start")
                                    {
                                        startTime = pp.Field<DateTime>("AttributeTime").ToString();
                                    }
                                    else if (pp.Field<string>("AttributeID") == "End")
                                    {
                                        finishTime = pp.Field<DateTime>("AttributeTime").ToString();
                                    }
                                });
                                if (!string.IsNullOrWhiteSpace(startTime) && !string.IsNullOrWhiteSpace(finishTime))
                                {
                                    TimeSpan ts = DateTime.Parse(finishTime) - DateTime.Parse(startTime);
                                    useTime = (ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds).ToString();
                                }
                                break;
                            case "Current":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        Current_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        Current_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            case "Power":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        Power_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        Power_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            case "Pressure":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        Pressure_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        Pressure_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            case "Speed":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        Speed_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        Speed_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            case "Time":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        Time_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        Time_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            case "Temperature":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        Temperature_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        Temperature_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            case "TippingBucketTime":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        TippingBucketTime_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        TippingBucketTime_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            case "UpTime":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        UpTime_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        UpTime_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            case "DownTime":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        DownTime_SetValue = pp.Field<string>("AttributeValue");
                                    }
                                    else if (pp.Field<string>("AttributeID") == "Actual")
                                    {
                                        DownTime_ActualValue = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                            // In this export, DischargingTime Start and End take the record's
                            // AttributeTime, although both columns are removed before returning.
                            case "DischargingTime":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Start")
                                    {
                                        DischargingTime_Start = pp.Field<DateTime>("AttributeTime").ToString();
                                    }
                                    else if (pp.Field<string>("AttributeID") == "End")
                                    {
                                        DischargingTime_End = pp.Field<DateTime>("AttributeTime").ToString();
                                    }
                                });
                                break;

                            // No default is set here: a missing Setting leaves condition empty,
                            // and the step ends with an empty CompletionCondition.
                            case "Condition":
                                p.ToList().ForEach(pp =>
                                {
                                    if (pp.Field<string>("AttributeID") == "Setting")
                                    {
                                        condition = pp.Field<string>("AttributeValue");
                                    }
                                });
                                break;
                        }
                    });

                    // Header values come from the group's first row. Batch and ProcessSN are read
                    // as int and stored as text, and the remaining values follow the column order.
                    dtRetval.Rows.Add(q.First().Field<string>("WorkOrderNo"), q.First().Field<string>("LineID"), q.First().Field<string>("FormulaCode")
                        , q.First().Field<string>("FormulaName"), q.First().Field<int>("Batch").ToString(), q.First().Field<int>("ProcessSN").ToString(), ptype, ptypeName
                        , startTime, finishTime, useTime,Time_SetValue, Time_ActualValue, Temperature_SetValue, Temperature_ActualValue
                        , Current_SetValue, Current_ActualValue, Power_SetValue, Power_ActualValue, Pressure_SetValue
                        , Pressure_ActualValue, Speed_SetValue, Speed_ActualValue, TippingBucketTime_SetValue, TippingBucketTime_ActualValue
                        , UpTime_SetValue, UpTime_ActualValue, DownTime_SetValue, DownTime_ActualValue, DischargingTime_Start
                        , DischargingTime_End, condition);
                });

                //处理工序操作名			
                var dtMultiLanguageWordBank = Common.Veltevex.dtMultiLanguageWordBank;

                // Same word-bank fallback as in GetAlarmExport: when the shared table is null, the
                // file is read into the local variable.
                if (dtMultiLanguageWordBank == null)
                {
                    _dwx._ReadXmlToDtMultiWordBank(Common.Veltevex.filePathWordBank, ref dtMultiLanguageWordBank);
                }

                // ProcessTypeName holds a word-bank code from the SQL. It is replaced by its text
                // in the current language, or kept when no text exists.
                foreach (DataRow dr in dtRetval.Rows)
                {
                    var dr2 = dtMultiLanguageWordBank.Select(string.Format("WordCode='{0}' and LanguageCode='{1}'", dr["ProcessTypeName"].ToString(), Common.Veltevex.Language));
                    dr["ProcessTypeName"] = dr2.Length > 0 ? dr2[0]["LanguageText"].ToString() : dr["ProcessTypeName"].ToString();
                }

                sb.Clear();
                sb.Append(@"
    SELECT [ConfigSN]   ,[LanguageWordCode]
    FROM [t_MFG_ProcessConfig]
    where ConfigGroup='B'
");
                // Config group B entries map numeric Condition values to word-bank codes.
                var dtOpItemDetail = db.ExecuteDataTable(sb.ToString());

                foreach (DataRow dr in dtRetval.Rows)
                {
                    //处理工序操作项名
                    var dr2 = string.IsNullOrWhiteSpace(dr["Condition"].ToString()) ? new DataRow[0] : dtOpItemDetail.Select(string.Format("ConfigSN={0}", dr["Condition"].ToString()));

                    // A Condition resolves in two steps: number to code through group B, then code
                    // to text through the word bank. A miss at either step leaves
                    // CompletionCondition empty.
                    if (dr2.Length > 0)
                    {
                        var dr3 = dtMultiLanguageWordBank.Select(string.Format("WordCode='{0}' and LanguageCode='{1}'", dr2[0]["LanguageWordCode"].ToString(), Common.Veltevex.Language));

                        dr["Condition"] = dr3.Length > 0 ? dr3[0]["LanguageText"].ToString() : "";
                    }
                    else
                    {
                        dr["Condition"] = "";
                    }
                }

                //获取双混工序数据 -H
                sb.Clear();
                // Same process-name query as in GetProcess; here its codes are translated before
                // use.
                sb.AppendFormat(@"
      select SN,t2.LanguageWordCode from [t_MFG_WorkOrderProcess] t1
        left join [t_MFG_ProcessConfig] t2 
        on t1.PlatformID = t2.id
        where WorkOrderNo='{0}' and PlatformID != 0
", pWorkOrderNo);
                var dtWOProcess = db.ExecuteDataTable(sb.ToString());

                // An inner join on the trimmed LanguageWordCode against the word bank, limited to
                // the current language, yields SN and text. SN entries with no text in that
                // language are dropped, and their steps keep the plain name. LanguageWordCode must
                // be non-null for Trim.
                var dtWOProcessWordBank = (from a in dtWOProcess.AsEnumerable().Join(dtMultiLanguageWordBank.AsEnumerable(),
                                    p => p.Field<string>("LanguageWordCode").Trim(),
                                    w => w.Field<string>("WordCode"),
                                    (p, w) => new { p, w })
                                   where a.w.Field<string>("LanguageCode") == Common.Veltevex.Language
                                   orderby a.p.Field<int>("SN")
                                   select new
                                   {
                                       SN = a.p.Field<int>("SN"),
                                       LanguageText = a.w.Field<string>("LanguageText")
                                   });

                DataTable dtWOProcessText = new DataTable();
                dtWOProcessText.Columns.Add("SN");
                dtWOProcessText.Columns.Add("LanguageText");
                dtWOProcessWordBank.ToList().ForEach(q =>
                {
                    dtWOProcessText.Rows.Add(q.SN, q.LanguageText);
                });

                // Appends an underscore and the translated name to each step whose ProcessSN
                // equals an SN. The list has no batch column, so the same suffix applies in every
                // batch.
                foreach (DataRow dr in dtRetval.Rows)
                {
                    foreach (DataRow dr2 in dtWOProcessText.Rows)
                    {
                        if (dr["ProcessSN"].ToString() == dr2["SN"].ToString())
                        {
                            dr["ProcessTypeName"] = dr["ProcessTypeName"].ToString() + "_" + dr2["LanguageText"].ToString();
                            break;
                        }
                    }
                }

                // Drops ProcessType and both discharging columns and renames three columns, so the
                // exported schema differs from GetProcess even where the values match.
                dtRetval.Columns.Remove("ProcessType");
                dtRetval.Columns.Remove("DischargingTime_Start");
                dtRetval.Columns.Remove("DischargingTime_End");
                dtRetval.Columns["ProcessTypeName"].ColumnName = "StepSequenceName";
                dtRetval.Columns["ProcessSN"].ColumnName = "StepSequence";
                dtRetval.Columns["Condition"].ColumnName = "CompletionCondition";
                return dtRetval;
            }
            catch
            {
                throw;
            }
        }
    }
}
