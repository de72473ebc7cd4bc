/*
 * Reads and updates weighing work orders by building T-SQL text and running it through one shared
 * database helper. Three pending-order readers join each order's formula lines with parts,
 * blowdown intervals and one machine's enabled bucket channels. Two of them then keep, per line,
 * only the first open order that still has batches to run. Status methods set OrderState, stamp
 * start or finish times and record finished batches. The pending queries filter on these values,
 * so the updates decide what those queries return next. A queue-jump pair swaps SortID values so a
 * chosen order moves ahead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ControllerDAL
{
    /// <summary>
    /// 工单操作类
    /// </summary>
    public class WorkOrder
    {
        /// <summary>
        /// Shared by every method. Each query string is built fresh per call and run through this
        /// instance, so the class holds no other state.
        /// </summary>
        private dbHelper.DB dbo;
        /// <summary>
        /// The parameterless form leaves the connection choice to the helper's own constructor.
        /// </summary>
        public WorkOrder()
        {
            dbo = new dbHelper.DB();
        }
        /// <summary>
        /// Passes the connection string straight to the helper, so a caller can point this class at
        /// a different database.
        /// </summary>
        public WorkOrder(string connectionString)
        {
            dbo = new dbHelper.DB(connectionString);
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubling each single quote keeps a value inside the '...' literal it is spliced
            // into, so A'B becomes A''B. A null passes through as null, which string.Format then
            // renders as an empty literal ''.
            if (value == null) return null;
            return value.Replace("'", "''");
        }
        /// <summary>
        /// 获取未完成的工单数据
        /// </summary>
        /// <param name="LineNo">生产线</param>
        /// <returns></returns>
        public DataSet GetWorkOrder(string[] LineNo, int MachineID)
        {
            try
            {
                // The SQL has two parts: a CTE of the machine's enabled bucket channels, and an
                // outer query over open orders that ranks its rows twice.
                StringBuilder sbSql = new StringBuilder();
                //查询通道表
                sbSql.AppendLine(" with  bucketTable as ");
                // bucketTable lists each bucket with the channel that feeds it on one machine. The
                // WHERE tests r.IsEnabled and r.MachineID, so buckets with no matching channel row
                // fall out even though the join is a left join.
                sbSql.AppendLine(" (SELECT l.[BucketGroup] ");
                sbSql.AppendLine("       ,r.MachineID ");
                sbSql.AppendLine("       ,l.[BucketNo] ");
                sbSql.AppendLine(" \t  ,l.[AreaNo] ");
                sbSql.AppendLine("       ,l.[PlcBucketNo] ");
                sbSql.AppendLine(" \t  ,r.ChannelNo ");
                sbSql.AppendLine(" \t  ,r.ChannelType ");
                sbSql.AppendLine("       ,l.[MaterialNo] ");
                sbSql.AppendLine(" \t  ,r.IsEnabled ");
                sbSql.AppendLine(" \t  ,r.SharedPipeline ");
                sbSql.AppendLine(" \t  ,r.BucketChannel as BucketChannelNO");
                sbSql.AppendLine(" \t  ,r.SmallFlag ");
                // Builds a display key from the bucket number and channel; bucket B3 on channel 2
                // gives B3_(B3_2).
                sbSql.AppendLine("       ,cast(BucketNo as nvarchar)+'_('+ cast(BucketNo as nvarchar) +'_'+ cast(BucketChannel as nvarchar)+')' BucketChannel ");

                sbSql.AppendLine("   FROM [t_BAS_Buckets] l ");
                sbSql.AppendLine("   left join [t_BAS_MachineChannels] r ");
                sbSql.AppendLine("   on l.id=r.BucketID ");
                // AppendFormat adds no line break, so the next fragment's leading space is what
                // separates the closing parenthesis from select.
                sbSql.AppendFormat("   where r.IsEnabled=1 and r.MachineID={0}) ", MachineID);
                //查询工单
                sbSql.AppendLine(" select *    ");
                // Sequence orders the weighing steps inside one line, scale and section. Rows with
                // the higher SmallFlag come first, then rows sort by WeighingSequenceNo, PLC
                // barrel and material. Equal keys share a rank, and the next rank skips, as rank()
                // does.
                sbSql.AppendLine(" ,rank() over(partition by [LineNo],[ScaleNo],[Section] order by  SmallFlag desc,[WeighingSequenceNo],[BarrelNo],[MaterialNo]) as [Sequence]   ");
                sbSql.AppendLine(" from (select    ");
                // Ordering by SortID then WorkOrderNo gives every formula row of one order the
                // same rank, so DenseRank=1 later keeps all rows of the lowest-SortID open order
                // per line. Example: W1 with SortID 3 and four rows, and W2 with SortID 5, on one
                // line rank 1,1,1,1 and 5.
                sbSql.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                sbSql.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                sbSql.AppendLine(" ,l.LineID as [LineNo]   ");
                sbSql.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                sbSql.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                sbSql.AppendLine(" ,f.FormulaName ");
                sbSql.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                // CurrentBatch is the batch about to run; with FinishBatchNum 2 it is 3.
                sbSql.AppendLine(" ,l.FinishBatchNum+1 as CurrentBatch ");
                sbSql.AppendLine(" ,r.ScaleNo  as [ScaleNo]  ");
                // Area numbers become zero-based, and a row with no matching bucket gets -1 from
                // ISNULL(...,0)-1.
                sbSql.AppendLine(" ,cast(ISNULL(r3.AreaNo,0) as int)-1 as [AreaNo]   ");
                // Formats the channel as two digits: 7 gives NO.07 and no channel gives NO.00.
                // RIGHT keeps only the last two digits, so 112 gives NO.12.
                sbSql.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r3.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                sbSql.AppendLine(" ,ISNULL(r3.ChannelNo,0) as ChannelNo");
                sbSql.AppendLine(" ,cast(ISNULL(r3.PlcBucketNo,0) as int) as [BarrelNo]  ");
                sbSql.AppendLine(" ,ISNULL(r3.BucketNo,'') as BucketNo  ");
                sbSql.AppendLine(" ,ISNULL(r3.SmallFlag,0) as SmallFlag  ");
                sbSql.AppendLine(" ,ISNULL(r3.SharedPipeline,0) as SharedPipeline  ");
                sbSql.AppendLine(" ,ISNULL(r3.BucketChannelNO,0) as BucketChannelNO  ");
                sbSql.AppendLine(" ,ISNULL(r3.BucketChannel,'') as BucketChannel  ");
                // Falls back to the formula line's own BucketNo when no enabled channel matched,
                // then to an empty string.
                sbSql.AppendLine(" ,ISNULL(r3.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                sbSql.AppendLine(" ,r.StepNo as [Section]   ");
                sbSql.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                sbSql.AppendLine(" ,r1.PartName as [MaterialName]");
                // A missing material class defaults to 5. The numeric settings below default to 0,
                // so the caller never sees NULL in them.
                sbSql.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                sbSql.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [SetValue] ");
                sbSql.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]   ");
                sbSql.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]   ");
                sbSql.AppendLine(" ,ISNULL(r.Speed2,0) as [StopValue]   ");
                // Upper and lower tolerance both come from the single Tolerance column, so they
                // are always equal here.
                sbSql.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                sbSql.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                sbSql.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                // Interval comes from the blowdown routing matched on order, step and scale; no
                // routing row yields 0.
                sbSql.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                sbSql.AppendLine(" ,r.WeighingSequenceNo   ");
                // Left joins keep an order even without formula lines. Such an order yields one
                // row whose formula columns are NULL or their defaults.
                sbSql.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                sbSql.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                sbSql.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                sbSql.AppendLine("  left join t_BAS_Parts r1   ");
                sbSql.AppendLine("on r1.PartNo = r.MaterialNo  ");
                sbSql.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                sbSql.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                sbSql.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                sbSql.AppendLine(" left join bucketTable r3   ");
                // Channels match when ChannelType equals the formula's ScaleNo and the material is
                // the same. If several enabled channels of the machine carry the same material and
                // type, the formula line is returned once per channel.
                sbSql.AppendLine(" on (r.ScaleNo=r3.ChannelType and r.MaterialNo=r3.MaterialNo)   ");
                sbSql.AppendLine(" left join t_MFG_Formula f on f.[GUID] = l.FormulaGUID");
                // Line IDs are escaped and joined into an IN list, so L1 and L2 give in
                // ('L1','L2'). An empty array gives in (''), and a null array makes Select throw
                // ArgumentNullException before any SQL runs.
                sbSql.AppendLine(string.Format(" where  l.OrderState=1 and  l.LineID in ('{0}')) wo ", string.Join("','", LineNo.Select(EscapeSqlValue))));
                // The DenseRank filter sits outside the derived table because a window result
                // cannot be tested in the WHERE of the same select.
                sbSql.AppendLine(" where  DenseRank=1   ");

                // Drops an order once all target batches are done. Target 5 with FinishBatchNum 5
                // gives CurrentBatch 6, so its rows vanish; UpdateWorkOrderFinishBatch drives
                // this.
                sbSql.AppendLine(" and CurrentBatch<= Batch    ");


                return dbo.Query(sbSql.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取修改配料数据
        /// </summary>
        /// <param name="strWorkOrderNo"></param>
        /// <returns></returns>
        public DataSet GetUpdateFormulaDetail(string strWorkOrderNo, int MachineID)
        {
            // Uses the same joins as the pending-order query but selects by work order number
            // alone. There is no OrderState, DenseRank or batch filter, so running or finished
            // orders are returned too. The formula name, shared pipeline and bucket channel
            // columns are absent.
            try
            {
                StringBuilder sbSql = new StringBuilder();
                //查询通道表
                sbSql.AppendLine(" with  bucketTable as ");
                sbSql.AppendLine(" (SELECT l.[BucketGroup] ");
                sbSql.AppendLine("       ,r.MachineID ");
                sbSql.AppendLine("       ,l.[BucketNo] ");
                sbSql.AppendLine(" \t  ,l.[AreaNo] ");
                sbSql.AppendLine("       ,l.[PlcBucketNo] ");
                sbSql.AppendLine(" \t  ,r.ChannelNo ");
                sbSql.AppendLine(" \t  ,r.ChannelType ");
                sbSql.AppendLine("       ,l.[MaterialNo] ");
                sbSql.AppendLine(" \t  ,r.IsEnabled ");
                sbSql.AppendLine(" \t  ,r.SmallFlag ");
                sbSql.AppendLine("   FROM [t_BAS_Buckets] l ");
                sbSql.AppendLine("   left join [t_BAS_MachineChannels] r ");
                sbSql.AppendLine("   on l.id=r.BucketID ");
                sbSql.AppendFormat("   where r.IsEnabled=1 and r.MachineID={0}) ", MachineID);
                //查询工单
                sbSql.AppendLine(" select *    ");
                sbSql.AppendLine(" ,rank() over(partition by [LineNo],[ScaleNo],[Section] order by  SmallFlag desc,[WeighingSequenceNo],[BarrelNo],[MaterialNo]) as [Sequence]   ");
                sbSql.AppendLine(" from (select    ");
                // DenseRank is still computed, but only across the one order's rows, so every row
                // gets 1.
                sbSql.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                sbSql.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                sbSql.AppendLine(" ,l.LineID as [LineNo]   ");
                sbSql.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                sbSql.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                sbSql.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                sbSql.AppendLine(" ,l.FinishBatchNum+1 as CurrentBatch ");
                sbSql.AppendLine(" ,r.ScaleNo  as [ScaleNo]  ");
                sbSql.AppendLine(" ,cast(ISNULL(r3.AreaNo,0) as int)-1 as [AreaNo]   ");
                sbSql.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r3.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                sbSql.AppendLine(" ,ISNULL(r3.ChannelNo,0) as ChannelNo");
                sbSql.AppendLine(" ,cast(ISNULL(r3.PlcBucketNo,0) as int) as [BarrelNo]  ");
                sbSql.AppendLine(" ,ISNULL(r3.BucketNo,'') as BucketNo  ");
                sbSql.AppendLine(" ,ISNULL(r3.SmallFlag,0) as SmallFlag  ");
                sbSql.AppendLine(" ,ISNULL(r3.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                sbSql.AppendLine(" ,r.StepNo as [Section]   ");
                sbSql.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                sbSql.AppendLine(" ,r1.PartName as [MaterialName]");
                sbSql.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                sbSql.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [SetValue] ");
                sbSql.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]   ");
                sbSql.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]   ");
                sbSql.AppendLine(" ,ISNULL(r.Speed2,0) as [StopValue]   ");
                sbSql.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                sbSql.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                sbSql.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                sbSql.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                sbSql.AppendLine(" ,r.WeighingSequenceNo   ");
                sbSql.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                sbSql.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                sbSql.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                sbSql.AppendLine("  left join t_BAS_Parts r1   ");
                sbSql.AppendLine("on r1.PartNo = r.MaterialNo  ");
                sbSql.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                sbSql.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                sbSql.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                sbSql.AppendLine(" left join bucketTable r3   ");
                sbSql.AppendLine(" on (r.ScaleNo=r3.ChannelType and r.MaterialNo=r3.MaterialNo)   ");
                // The work order number is the only value spliced in as a literal; a number that
                // matches no order yields no rows.
                sbSql.AppendLine(string.Format(" where  l.WorkOrderNo='{0}') wo  ", EscapeSqlValue(strWorkOrderNo)));

                return dbo.Query(sbSql.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 获取未完成的工单数据 微粉
        /// </summary>
        /// <param name=" LineNo"> 生产线</param>
        /// <returns></returns>
        public DataSet GetWorkOrder(string[] LineNo, int MachineID, string SmallType)
        {
            // Variant for fine-powder materials. A formula line on scale 0 whose part GroupNo1
            // equals SmallType is reported as scale 1, channel 12 and barrel 12. Every other line
            // reads as in the first overload.
            try
            {
                StringBuilder sbSql = new StringBuilder();
                //查询通道表
                sbSql.AppendLine(" with  bucketTable as  ");
                sbSql.AppendLine(" (SELECT l.[BucketGroup]  ");
                sbSql.AppendLine(" ,r.MachineID  ");
                sbSql.AppendLine(" ,l.[BucketNo]  ");
                sbSql.AppendLine(" ,l.[AreaNo]  ");
                sbSql.AppendLine(" ,l.[PlcBucketNo]  ");
                sbSql.AppendLine(" ,r.ChannelNo  ");
                sbSql.AppendLine(" ,r.ChannelType  ");
                sbSql.AppendLine(" ,l.[MaterialNo]  ");
                sbSql.AppendLine(" ,r.IsEnabled  ");
                sbSql.AppendLine(" FROM [t_BAS_Buckets] l  ");
                sbSql.AppendLine(" left join [t_BAS_MachineChannels] r  ");
                sbSql.AppendLine(" on l.id=r.BucketID  ");
                sbSql.AppendFormat("   where r.IsEnabled=1 and r.MachineID={0}) ", MachineID);
                //查询工单
                sbSql.AppendLine(" select *     ");
                // Sequence here has no SmallFlag key. Because it runs on the outer columns, it
                // partitions by the rewritten ScaleNo, so redirected scale-0 lines rank together
                // with scale-1 lines of the same section.
                sbSql.AppendLine(" ,rank() over(partition by [LineNo],[ScaleNo],[Section] order by [WeighingSequenceNo],[BarrelNo],[MaterialNo]) as [Sequence]    ");
                sbSql.AppendLine(" from (select     ");
                sbSql.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank   ");
                sbSql.AppendLine(" ,l.BU_Code as [BU_Code]    ");
                sbSql.AppendLine(" ,l.LineID as [LineNo]    ");
                sbSql.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]    ");
                sbSql.AppendLine(" ,l.ProductNo as [FormulaNo]    ");
                sbSql.AppendLine(" ,f.FormulaName  ");
                sbSql.AppendLine(" ,l.TargetBatchNum as [Batch]    ");
                sbSql.AppendLine(" ,l.FinishBatchNum+1 as CurrentBatch  ");
                // ScaleNo 0 with GroupNo1 equal to SmallType gives ScaleNo 1. Scale 0 with another
                // group, or any other scale, keeps its value. The AppendLine() after each
                // AppendFormat ends that fragment's line.
                sbSql.AppendFormat(" ,(case r.ScaleNo when 0 then (case r1.GroupNo1 when '{0}' then 1 else r.ScaleNo end) else r.ScaleNo end)  as [ScaleNo] ", EscapeSqlValue(SmallType));
                sbSql.AppendLine();
                sbSql.AppendLine(" ,cast(ISNULL(r3.AreaNo,0) as int)-1 as [AreaNo]    ");
                sbSql.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r3.ChannelNo,0) as varchar(10)),2) as [ConduitNo] ");
                // ChannelNo and BarrelNo use the same test and become 12 for redirected lines.
                // ConduitNo above still formats the matched bucket channel, not 12.
                sbSql.AppendFormat(" ,(case r.ScaleNo when 0 then (case r1.GroupNo1 when '{0}' then 12 else ISNULL(r3.ChannelNo,0) end) else ISNULL(r3.ChannelNo,0) end)  as [ChannelNo] ", EscapeSqlValue(SmallType));
                sbSql.AppendLine();
                sbSql.AppendFormat(" ,(case r.ScaleNo when 0 then (case r1.GroupNo1 when '{0}' then 12 else cast(ISNULL(r3.PlcBucketNo,0) as int) end) else cast(ISNULL(r3.PlcBucketNo,0) as int) end)  as [BarrelNo] ", EscapeSqlValue(SmallType));
                sbSql.AppendLine();
                sbSql.AppendLine(" ,ISNULL(r3.BucketNo,'') as BucketNo   ");
                sbSql.AppendLine(" ,ISNULL(r3.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo   ");
                sbSql.AppendLine(" ,r.StepNo as [Section]    ");
                sbSql.AppendLine(" ,r.MaterialNo as [MaterialNo]    ");
                sbSql.AppendLine(" ,r1.PartName as [MaterialName] ");
                // MaterialType comes from the part's GroupNo1 and defaults to 11 when the part or
                // its group is missing.
                sbSql.AppendLine(" ,ISNULL(r1.GroupNo1,11) as [MaterialType]    ");
                sbSql.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [SetValue]  ");
                sbSql.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]    ");
                sbSql.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]    ");
                sbSql.AppendLine(" ,ISNULL(r.Speed2,0) as [StopValue]    ");
                sbSql.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]    ");
                sbSql.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown]  ");
                sbSql.AppendLine(" ,ISNULL(r.Inch,0) as [Inch]  ");
                sbSql.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]    ");
                sbSql.AppendLine(" ,r.WeighingSequenceNo    ");
                sbSql.AppendLine(" from [dbo].[t_MFG_WorkOrder] l    ");
                sbSql.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r    ");
                sbSql.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo    ");
                sbSql.AppendLine(" left join t_BAS_Parts r1    ");
                sbSql.AppendLine(" on r1.PartNo = r.MaterialNo   ");
                sbSql.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2    ");
                sbSql.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo    ");
                // The blowdown routing and bucket joins still use the unmodified r.ScaleNo, so
                // redirected lines look up scale-0 routing and channels of type 0.
                sbSql.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)   ");
                sbSql.AppendLine(" left join bucketTable r3    ");
                sbSql.AppendLine(" on (r.ScaleNo=r3.ChannelType and r.MaterialNo=r3.MaterialNo)    ");
                sbSql.AppendLine(" left join t_MFG_Formula f on f.[GUID] = l.FormulaGUID ");
                // Applies the same escaped IN list, DenseRank filter and remaining-batch filter as
                // the first overload.
                sbSql.AppendLine(string.Format(" where  l.OrderState=1 and  l.LineID in ('{0}')) wo ", string.Join("','", LineNo.Select(EscapeSqlValue))));
                sbSql.AppendLine(" where  DenseRank=1    ");
                sbSql.AppendLine(" and CurrentBatch<= Batch ");

                return dbo.Query(sbSql.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 获取指定的工单
        /// </summary>
        /// <param name="WorkOrderNo"></param>
        /// <returns></returns>
        public DataSet GetWorkOrder(string WorkOrderNo, int MachineID)
        {
            // Loads one open order by number with the first overload's columns, minus SmallFlag,
            // SharedPipeline and the bucket channel columns. Its Sequence has no SmallFlag key.
            try
            {
                StringBuilder sbSql = new StringBuilder();
                //查询通道表
                sbSql.AppendLine(" with  bucketTable as ");
                sbSql.AppendLine(" (SELECT l.[BucketGroup] ");
                sbSql.AppendLine("       ,r.MachineID ");
                sbSql.AppendLine("       ,l.[BucketNo] ");
                sbSql.AppendLine(" \t  ,l.[AreaNo] ");
                sbSql.AppendLine("       ,l.[PlcBucketNo] ");
                sbSql.AppendLine(" \t  ,r.ChannelNo ");
                sbSql.AppendLine(" \t  ,r.ChannelType ");
                sbSql.AppendLine("       ,l.[MaterialNo] ");
                sbSql.AppendLine(" \t  ,r.IsEnabled ");
                sbSql.AppendLine("   FROM [t_BAS_Buckets] l ");
                sbSql.AppendLine("   left join [t_BAS_MachineChannels] r ");
                sbSql.AppendLine("   on l.id=r.BucketID ");
                sbSql.AppendFormat("   where r.IsEnabled=1 and r.MachineID={0}) ", MachineID);
                //查询工单
                sbSql.AppendLine(" select *    ");
                sbSql.AppendLine(" ,rank() over(partition by [LineNo],[ScaleNo],[Section] order by [WeighingSequenceNo],[BarrelNo],[MaterialNo]) as [Sequence]   ");
                sbSql.AppendLine(" from (select    ");
                sbSql.AppendLine(" rank() over(partition by LineID order by l.SortID,l.WorkOrderNo) as DenseRank  ");
                sbSql.AppendLine(" ,l.BU_Code as [BU_Code]   ");
                sbSql.AppendLine(" ,l.LineID as [LineNo]   ");
                sbSql.AppendLine(" ,l.WorkOrderNo as [WorkOrderNo]   ");
                sbSql.AppendLine(" ,l.ProductNo as [FormulaNo]   ");
                sbSql.AppendLine(" ,f.FormulaName ");
                sbSql.AppendLine(" ,l.TargetBatchNum as [Batch]   ");
                sbSql.AppendLine(" ,l.FinishBatchNum+1 as CurrentBatch ");
                sbSql.AppendLine(" ,r.ScaleNo  as [ScaleNo]  ");
                sbSql.AppendLine(" ,cast(ISNULL(r3.AreaNo,0) as int)-1 as [AreaNo]   ");
                sbSql.AppendLine(" ,'NO.'+RIGHT('00'+CAST(ISNULL(r3.ChannelNo,0) as varchar(10)),2) as [ConduitNo]  ");
                sbSql.AppendLine(" ,ISNULL(r3.ChannelNo,0) as ChannelNo");
                sbSql.AppendLine(" ,cast(ISNULL(r3.PlcBucketNo,0) as int) as [BarrelNo]  ");
                sbSql.AppendLine(" ,ISNULL(r3.BucketNo,'') as BucketNo  ");
                sbSql.AppendLine(" ,ISNULL(r3.BucketGroup,ISNULL(r.BucketNo,'')) as BucketGroupNo  ");
                sbSql.AppendLine(" ,r.StepNo as [Section]   ");
                sbSql.AppendLine(" ,r.MaterialNo as [MaterialNo]   ");
                sbSql.AppendLine(" ,r1.PartName as [MaterialName]");
                sbSql.AppendLine(" ,ISNULL(r.MaterialClass,5) as [MaterialType]   ");
                sbSql.AppendLine(" ,ISNULL(r.MaterialWeight,0) as [SetValue] ");
                sbSql.AppendLine(" ,ISNULL(r.Speed1,0) as [Speed]   ");
                sbSql.AppendLine(" ,ISNULL(r.DropDiff,0) as [Drop]   ");
                sbSql.AppendLine(" ,ISNULL(r.Speed2,0) as [StopValue]   ");
                sbSql.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofUp]   ");
                sbSql.AppendLine(" ,ISNULL(r.Tolerance,0) as [OverproofDown] ");
                sbSql.AppendLine(" ,ISNULL(r.Inch,0) as [Inch] ");
                sbSql.AppendLine(" ,ISNULL(r2.Interval,0) as [Interval]   ");
                sbSql.AppendLine(" ,r.WeighingSequenceNo   ");
                sbSql.AppendLine(" from [dbo].[t_MFG_WorkOrder] l   ");
                sbSql.AppendLine(" left join [dbo].[t_MFG_WorkOrderFormula] r   ");
                sbSql.AppendLine(" on l.WorkOrderNo=r.WorkOrderNo   ");
                sbSql.AppendLine("  left join t_BAS_Parts r1   ");
                sbSql.AppendLine("on r1.PartNo = r.MaterialNo  ");
                sbSql.AppendLine(" left join [dbo].[t_MFG_WorkOrderBlowdownRouting] r2   ");
                sbSql.AppendLine(" on (l.WorkOrderNo=r2.WorkOrderNo   ");
                sbSql.AppendLine(" and r.StepNo=r2.StepNo and r.ScaleNo=r2.ScaleNo)  ");
                sbSql.AppendLine(" left join bucketTable r3   ");
                sbSql.AppendLine(" on (r.ScaleNo=r3.ChannelType and r.MaterialNo=r3.MaterialNo)   ");
                sbSql.AppendLine(" left join t_MFG_Formula f on f.[GUID] = l.FormulaGUID");
                // Only OrderState 1 qualifies, so an order already weighing or finished returns no
                // rows. No batch filter applies, and DenseRank is 1 for every row since only one
                // order remains.
                sbSql.AppendLine(string.Format(" where  l.OrderState=1 and  l.WorkOrderNo='{0}') wo ", EscapeSqlValue(WorkOrderNo)));

                return dbo.Query(sbSql.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 获取最近2个工单编号的总重量
        /// </summary>
        /// <returns></returns>
        public DataTable GetWorkOrderList(int FinishRows)
        {
            // Builds a progress table: today's two most recent finished orders plus all open and
            // weighing orders (up to 1000), each with its planned weight and the weight weighed so
            // far.
            try
            {
                StringBuilder sb = new StringBuilder();
                // The outer level adds FinishWeight as the sum of valid weighing records per
                // order, and an order with none gets 0. Joining the records after the inner
                // grouping keeps OrderWeight from being multiplied by the number of records.
                sb.AppendLine(" select tb.WorkOrderNo,OrderState,SortID,BatchNum,TargetBatchNum,ProductNo,OrderWeight,cast(SUM(ISNULL(WeighingValue,0)) as float) FinishWeight,LineID from ( ");
                // OrderWeight is one batch's formula weight times the target batch count; lines of
                // 10 and 15 with TargetBatchNum 4 give 100. An order with no formula lines gets
                // NULL.
                sb.AppendLine(" select tt.WorkOrderNo,OrderState,SortID,BatchNum,TargetBatchNum,ProductNo,SUM(tf.MaterialWeight)*tt.TargetBatchNum OrderWeight,tt.LineID from  ");
                // Top 2 by descending SortID picks today's last two state-3 orders. The date test
                // compares yyyy-mm-dd strings from style 120 cut to ten characters, so only
                // StartTime's calendar day counts.
                sb.AppendLine(" (select top 2 WorkOrderNo,OrderState,SortID,FinishBatchNum BatchNum,TargetBatchNum,ProductNo,LineID from t_MFG_WorkOrder   ");
                sb.AppendLine(" where CONVERT(varchar(10),StartTime,120)=CONVERT(varchar(10),getdate(),120) and OrderState=3 order by SortID desc )tt ");
                sb.AppendLine(" left join t_MFG_WorkOrderFormula tf on tf.WorkOrderNo=tt.WorkOrderNo  group by tt.WorkOrderNo,OrderState,SortID,BatchNum,TargetBatchNum,ProductNo,LineID ");
                sb.AppendLine(" union all  ");
                sb.AppendLine(" select tw.WorkOrderNo,OrderState,SortID,BatchNum,TargetBatchNum,ProductNo,SUM(tf.MaterialWeight)*tw.TargetBatchNum OrderWeight,LineID from  ");
                sb.AppendLine(" ( ");
                // TOP 1000 bounds the set of state 1 and 2 orders. The ORDER BY inside this
                // derived table only decides which rows are taken; the final order comes from the
                // outer ORDER BY.
                sb.AppendLine(" select top 1000 WorkOrderNo,OrderState,SortID,FinishBatchNum BatchNum,TargetBatchNum,ProductNo,LineID from t_MFG_WorkOrder ");
                sb.AppendLine(" where OrderState in (1,2) order by OrderState desc,SortID ");
                sb.AppendLine(" ) tw  ");
                sb.AppendLine(" left join t_MFG_WorkOrderFormula tf on tf.WorkOrderNo=tw.WorkOrderNo  group by tw.WorkOrderNo,OrderState,SortID,BatchNum,TargetBatchNum,ProductNo,tw.LineID ");
                sb.AppendLine("  ) tb left join t_MFG_WeighingRecord tb2 on tb.WorkOrderNo=tb2.WorkOrderNo and tb2.IsValid=1 ");
                // Rows come back with state 3 first, then 2, then 1, each group by SortID.
                sb.AppendLine(" group by tb.WorkOrderNo,OrderState,SortID,BatchNum,TargetBatchNum,ProductNo,OrderWeight,LineID order by OrderState desc,SortID ");

                return dbo.ExecuteDataTable(sb.ToString());
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 是否可以插队
        /// </summary>
        /// <returns></returns>
        public bool CanJumpOrderQueue()
        {
            // Returns true when at least one order is in state 1, meaning a queued order exists
            // that could be moved ahead.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("select count(id) from t_MFG_WorkOrder where OrderState=1 ");
                object obj = dbo.ExecuteScalar(sb.ToString());
                // count returns one row even on an empty table, so the scalar is parsed as an int,
                // and zero queued orders gives false.
                return int.Parse(obj.ToString()) > 0;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 获取下一个工单信息
        /// </summary>
        /// <returns></returns>
        public string GetJumpWorkOrderNo()
        {
            // Returns the lowest-SortID order in state 1 across all lines, or string.Empty when
            // none qualifies.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("select top 1 WorkOrderNo from t_MFG_WorkOrder where OrderState=1 order by SortID ");
                object obj = dbo.ExecuteScalar(sb.ToString());
                // A null scalar maps to string.Empty rather than throwing.
                if (obj != null) return obj.ToString();
                else return string.Empty;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 更新工单的插队状态
        /// </summary>
        /// <param name="WorkOrderNo">被插队的工单编号</param>
        /// <param name="jWorkOrderNo">插队的下一个工单编号</param>
        public void UpdateJumpState(string WorkOrderNo, string jWorkOrderNo)
        {
            // Swaps SortID between the two orders and marks WorkOrderNo as jumped, so the pair
            // trade places in every SortID-ordered query.
            try
            {
                string WorkOrderSortID = string.Empty;
                List<string> lstSql = new List<string>();
                StringBuilder sb = new StringBuilder();
                sb.Clear();
                sb.AppendLine(" select SortID from t_MFG_WorkOrder where WorkOrderNo='" + EscapeSqlValue(WorkOrderNo) + "'");
                // The current SortID must be read first, because the first update overwrites it
                // before the second statement needs it.
                object objSortID = dbo.ExecuteScalar(sb.ToString());
                if (objSortID != null) WorkOrderSortID = objSortID.ToString();
                sb.Clear();
                // Sets IsJump and copies jWorkOrderNo's SortID through a subquery, which is
                // evaluated when the statement runs.
                sb.AppendLine("update t_MFG_WorkOrder set IsJump=1 ,SortID=(select SortID  from t_MFG_WorkOrder where WorkOrderNo ='" + EscapeSqlValue(jWorkOrderNo) + "') where WorkOrderNo='" + EscapeSqlValue(WorkOrderNo) + "'");
                lstSql.Add(sb.ToString());
                sb.Clear();
                // The saved value is spliced unquoted, as a number. Example: W1 with SortID 4 and
                // W2 with SortID 7 end as W1 7 and W2 4.
                sb.AppendLine(" update t_MFG_WorkOrder set SortID= " + WorkOrderSortID + " where WorkOrderNo='" + EscapeSqlValue(jWorkOrderNo) + "'");
                lstSql.Add(sb.ToString());
                // Both updates are handed to ExecuteSqlTran together, in this order.
                dbo.ExecuteSqlTran(lstSql);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 更新某种工单状态 2为正在称量,3称量完成
        /// </summary>
        /// <returns></returns>
        public bool UpdateWorkOrderState(string WorkOrderNo, int OrderState)
        {
            // Sets the state and stamps a time: state 2 writes StartTime, and any other value
            // writes FinishTime.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("   update [dbo].[t_MFG_WorkOrder] ");
                sb.AppendLine(string.Format("   set [OrderState]={0} ", OrderState));
                sb.AppendLine(string.Format("   ,{0}=getdate()", OrderState == 2 ? "StartTime" : "FinishTime"));
                // A blank number makes the update target every order currently in state 2 instead
                // of one order. For example, (null, 3) moves all weighing orders to 3 and sets
                // their FinishTime.
                if (!string.IsNullOrWhiteSpace(WorkOrderNo))
                {
                    sb.AppendLine(string.Format("   where [WorkOrderNo]='{0}' ", EscapeSqlValue(WorkOrderNo)));
                }
                else
                {
                    sb.AppendLine(string.Format("   where [OrderState]='{0}' ", 2));
                }
                // Returns true when at least one row changed; an unknown order number gives false.
                int result = dbo.ExecuteNonQuery(sb.ToString());
                if (result > 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 更新工单完成批次数
        /// </summary>
        /// <returns></returns>
        public bool UpdateWorkOrderFinishBatch(string WorkOrderNo, int Batch)
        {
            // Stores the count of finished batches. The pending queries compute CurrentBatch as
            // this value plus one and drop the order once it passes TargetBatchNum.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("   update [dbo].[t_MFG_WorkOrder] ");
                sb.AppendLine(string.Format("   set [FinishBatchNum]={0} ", Batch));
                sb.AppendLine(string.Format("   where [WorkOrderNo]='{0}' ", EscapeSqlValue(WorkOrderNo)));
                // Returns false when no order has that number.
                int result = dbo.ExecuteNonQuery(sb.ToString());
                if (result > 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
