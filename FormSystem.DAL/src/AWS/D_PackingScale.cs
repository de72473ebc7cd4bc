/*
 * Builds T-SQL text for a packing-scale station and runs it through DB. It records packed weights,
 * reads work-order progress (batch, planned weight and achieved weight), reads the mixer schedule,
 * checks whether an order is complete, and pushes status to procedures on the MES linked server.
 * String arguments pass through EscapeSql before being placed inside quoted literals.
 * Veltevex.IntegratedDbMode only chooses where the packing-list rows are read from, and
 * Veltevex.MachineID tags each stored-procedure call with this station. Every method rethrows any
 * failure unchanged to its caller.
 */
using System;
using System.Data;
using System.Text;
using dbHelper;
using Common;
using FormSystem.DAL.CommonClass;

namespace FormSystem.DAL.AWS
{
    /// <summary>
    /// Holds no fields, so every instance behaves the same, and a new one can be created per use.
    /// </summary>
    public class D_PackingScale
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubling each quote keeps a value inside its literal, so "AB'C" becomes 'AB''C' in
            // the statement; null stays null, and AppendFormat then writes nothing between the
            // quotes.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 生产包装记录
        /// </summary>
        public DataTable AddPackingList(string WorkOrderNo, decimal PackingWeight)
        {
            try
            {
                StringBuilder Strbuf = new StringBuilder();
                // The "N" format gives 32 hex digits with no hyphens, producing a fresh id for
                // each call; the weight is written unquoted, as a number, while every other
                // argument is quoted.
                Strbuf.AppendFormat("exec p_CreatePackingList '{0}','{1}',{2},'{3}'", Guid.NewGuid().ToString("N"), EscapeSql(WorkOrderNo), PackingWeight, Veltevex.MachineID);

                return new DB().ExecuteDataTable(Strbuf.ToString());
            }
            catch
            {
                // A bare throw keeps the original stack trace, so callers see the database
                // exception exactly as if no handler were present.
                throw;
            }
        }

        /// <summary>
        /// 获取未开始或正在进行的工单
        /// </summary>
        public DataTable GetPackingWorkOrder1(string WorkOrderNo)
        {
            try
            {
                StringBuilder Strbuf = new StringBuilder();

                // Both branches send the same query text except for the packing-list table, which
                // is local in one and the [PMS].[dbo] copy in the other.
                if (!Veltevex.IntegratedDbMode)
                {
                    // The left join keeps an order that has no packing rows yet; in that case
                    // BatchNo falls back to 1 and AchieveWT to 0. PlanWT is TargetBatchNum times
                    // MaterialTotalWeight, so 10 batches of 500 give 5000. The product is repeated
                    // in GROUP BY so it can be selected beside the aggregates.
                    Strbuf.AppendLine("select t1.WorkOrderNo,t2.FormulaCode,ISNULL(MAX(t3.Batch),1) BatchNo,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight PlanWT,ISNULL(SUM(t3.PackingWeight),0) AchieveWT from t_MFG_WorkOrder t1 ");
                    Strbuf.AppendLine(" left join t_MFG_Formula t2 on t1.FormulaGUID=t2.[GUID] left join t_MFG_WorkOrderPackingList t3 on t1.WorkOrderNo=t3.WorkOrderNo ");
                    Strbuf.AppendFormat(" where t1.WorkOrderNo='{0}' group by t1.WorkOrderNo,t2.FormulaCode,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight", EscapeSql(WorkOrderNo));
                }
                else
                {
                    Strbuf.AppendLine("select t1.WorkOrderNo,t2.FormulaCode,ISNULL(MAX(t3.Batch),1) BatchNo,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight PlanWT,ISNULL(SUM(t3.PackingWeight),0) AchieveWT from t_MFG_WorkOrder t1 ");
                    Strbuf.AppendLine(" left join t_MFG_Formula t2 on t1.FormulaGUID=t2.[GUID] left join [PMS].[dbo].[t_MFG_WorkOrderPackingList] t3 on t1.WorkOrderNo=t3.WorkOrderNo ");
                    Strbuf.AppendFormat(" where t1.WorkOrderNo='{0}' group by t1.WorkOrderNo,t2.FormulaCode,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight", EscapeSql(WorkOrderNo));
                }

                return new DB().ExecuteDataTable(Strbuf.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取未开始或正在进行的工单前一工单
        /// </summary>
        public DataTable GetPackingWorkOrder2(string WorkOrderNo)
        {
            try
            {
                StringBuilder Strbuf = new StringBuilder();

                if (!Veltevex.IntegratedDbMode)
                {
                    Strbuf.AppendLine("select t1.WorkOrderNo,t2.FormulaCode,ISNULL(MAX(t3.Batch),1) BatchNo,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight PlanWT,ISNULL(SUM(t3.PackingWeight),0) AchieveWT from ");
                    // Selects the single order with the smallest SortID above that of the given
                    // order among those with OrderState above 1. This is the next one in sort
                    // order, not an earlier one. If the given number is unknown, the cross join
                    // with an empty subquery leaves no rows and the method returns an empty table.
                    Strbuf.AppendFormat(" (select top 1 t1.WorkOrderNo,t1.FormulaGUID,t1.TargetBatchNum from t_MFG_WorkOrder t1,(select SortID from t_MFG_WorkOrder where WorkOrderNo='{0}') t2 where t1.SortID>t2.SortID and OrderState>1 order by t1.SortID) t1 ", EscapeSql(WorkOrderNo));
                    Strbuf.AppendLine(" left join t_MFG_Formula t2 on t1.FormulaGUID=t2.[GUID] ");
                    Strbuf.AppendLine(" left join t_MFG_WorkOrderPackingList t3 on t1.WorkOrderNo=t3.WorkOrderNo ");
                    Strbuf.AppendLine(" group by t1.WorkOrderNo,t2.FormulaCode,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight ");
                }
                else
                {
                    Strbuf.AppendLine("select t1.WorkOrderNo,t2.FormulaCode,ISNULL(MAX(t3.Batch),1) BatchNo,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight PlanWT,ISNULL(SUM(t3.PackingWeight),0) AchieveWT from ");
                    Strbuf.AppendFormat(" (select top 1 t1.WorkOrderNo,t1.FormulaGUID,t1.TargetBatchNum from t_MFG_WorkOrder t1,(select SortID from t_MFG_WorkOrder where WorkOrderNo='{0}') t2 where t1.SortID>t2.SortID and OrderState>1 order by t1.SortID) t1 ", EscapeSql(WorkOrderNo));
                    Strbuf.AppendLine(" left join t_MFG_Formula t2 on t1.FormulaGUID=t2.[GUID] ");
                    Strbuf.AppendLine(" left join [PMS].[dbo].[t_MFG_WorkOrderPackingList] t3 on t1.WorkOrderNo=t3.WorkOrderNo ");
                    Strbuf.AppendLine(" group by t1.WorkOrderNo,t2.FormulaCode,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight ");
                }

                return new DB().ExecuteDataTable(Strbuf.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取正在进行的工单
        /// </summary>
        public DataTable GetPackingWorkOrder3()
        {
            try
            {
                StringBuilder Strbuf = new StringBuilder();

                if (!Veltevex.IntegratedDbMode)
                {
                    // Filters on OrderState=2 and keeps one row; with no ORDER BY, the query does
                    // not say which order is chosen when several are in that state.
                    Strbuf.AppendLine("select top 1 t1.WorkOrderNo,t2.FormulaCode,ISNULL(MAX(t3.Batch),1) BatchNo,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight PlanWT,ISNULL(SUM(t3.PackingWeight),0) AchieveWT from t_MFG_WorkOrder t1 ");
                    Strbuf.AppendLine(" left join t_MFG_Formula t2 on t1.FormulaGUID=t2.[GUID] left join t_MFG_WorkOrderPackingList t3 on t1.WorkOrderNo=t3.WorkOrderNo ");
                    Strbuf.AppendLine(" where OrderState=2 group by t1.WorkOrderNo,t2.FormulaCode,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight");
                }
                else
                {
                    Strbuf.AppendLine("select top 1 t1.WorkOrderNo,t2.FormulaCode,ISNULL(MAX(t3.Batch),1) BatchNo,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight PlanWT,ISNULL(SUM(t3.PackingWeight),0) AchieveWT from t_MFG_WorkOrder t1 ");
                    Strbuf.AppendLine(" left join t_MFG_Formula t2 on t1.FormulaGUID=t2.[GUID] left join [PMS].[dbo].[t_MFG_WorkOrderPackingList] t3 on t1.WorkOrderNo=t3.WorkOrderNo ");
                    Strbuf.AppendLine(" where OrderState=2 group by t1.WorkOrderNo,t2.FormulaCode,t1.TargetBatchNum,t1.TargetBatchNum*MaterialTotalWeight");
                }

                return new DB().ExecuteDataTable(Strbuf.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 获取混合机工单计划
        /// </summary>
        public DataTable GetMixerWorkOrderSchedule()
        {
            try
            {
                StringBuilder Strbuf = new StringBuilder();
                // Returns up to three rows: first the completed order (state 3) with the highest
                // SortID, then at most two unfinished orders, with higher states first and then
                // lower SortID. Unlike the other reads, this one ignores IntegratedDbMode and
                // reads no packing table.
                Strbuf.AppendLine("select * from (select top 1 t1.WorkOrderNo,t2.FormulaCode,t2.MaterialTotalWeight,t1.FinishBatchNum,t1.TargetBatchNum,t1.OrderState,t1.SortID from t_MFG_WorkOrder t1 ");
                Strbuf.AppendLine(" left join t_MFG_Formula t2 on t1.FormulaGUID=t2.[GUID] where OrderState=3 order by t1.SortID desc) t union all ");
                Strbuf.AppendLine(" select * from ( select top 2 t1.WorkOrderNo,t2.FormulaCode,t2.MaterialTotalWeight,t1.FinishBatchNum,t1.TargetBatchNum,t1.OrderState,t1.SortID from t_MFG_WorkOrder t1 ");
                Strbuf.AppendLine(" left join t_MFG_Formula t2 on t1.FormulaGUID=t2.[GUID] where OrderState<3 order by OrderState desc,SortID) tt");

                return new DB().ExecuteDataTable(Strbuf.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 工单是否已完成
        /// </summary>
        public bool IsWorkOrderCompleted(string WorkOrderNo)
        {
            try
            {
                // Counts rows for this number that are in state 3 and parses the scalar as an int;
                // any count above zero means completed.
                return int.Parse(new DB().ExecuteScalar("select COUNT(id) from t_MFG_WorkOrder where WorkOrderNo='" + EscapeSql(WorkOrderNo) + "' and OrderState=3").ToString()) > 0;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 上传称量包装数据
        /// </summary>
        public void UploadPackingList()
        {
            try
            {
                // Issues no SQL here; the upload is delegated entirely to
                // D_Veltevex.ExecuteUploadTasks, and its exceptions reach the caller.
                D_Veltevex.ExecuteUploadTasks();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 更新生产监控工单的完成状态
        /// </summary>
        public void UpdateWorkingStateForMES(string WorkOrderNo, string ProductNo, string Batches, string Plan, string Achieve)
        {
            try
            {
                StringBuilder Strbuf = new StringBuilder();
                // Uses a four-part name, so the procedure runs on the MES linked server through
                // this connection. All six arguments, including the numeric-looking ones, are sent
                // as quoted strings, and MachineID comes last.
                Strbuf.AppendFormat("exec MES.PY_SFIS.dbo.p_mfg_UpdateWorkingStateForMonitor '{0}','{1}','{2}','{3}','{4}','{5}'", EscapeSql(WorkOrderNo), EscapeSql(ProductNo), EscapeSql(Batches), EscapeSql(Plan), EscapeSql(Achieve), Veltevex.MachineID);
                new DB().ExecuteNonQuery(Strbuf.ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 更新生产监控当前工单信息
        /// </summary>
        public void UpdateWorkOrderInfoForMES(string MaterialNo, string Weight, string Batch, string MachineType)
        {
            try
            {
                StringBuilder Strbuf = new StringBuilder();
                // The argument order differs from the other MES call: MachineID is fourth and
                // MachineType fifth, so the positions must match this procedure's parameter list.
                Strbuf.AppendFormat("exec MES.PY_SFIS.dbo.p_mfg_UpdateWorkOrderInfoForMonitor '{0}','{1}','{2}','{3}','{4}'", EscapeSql(MaterialNo), EscapeSql(Weight), EscapeSql(Batch), Veltevex.MachineID, EscapeSql(MachineType));
                new DB().ExecuteNonQuery(Strbuf.ToString());
            }
            catch
            {
                throw;
            }
        }
    }
}
