using System;
using System.Data;

// 业务层：报表查询窗体（MI0401..MI0413）所用的方法，直接转给 FormSystem.DAL 的 D_ 类
namespace FormSystem.BLL.AWS
{
    public partial class B_Reports
    {
        public DataTable GetWeighingRecord(string WorkOrderNo, DateTime? FromTime, DateTime? ToTime, string FormulaCode, string FormulaName, bool NotShowRubber) { return d.GetWeighingRecord(WorkOrderNo, FromTime, ToTime, FormulaCode, FormulaName, NotShowRubber); }
        public DataTable GetFractionalWeighingRecord(string WorkOrderNo, DateTime? FromTime, DateTime? ToTime, string FormulaCode, bool NotShowRubber) { return d.GetFractionalWeighingRecord(WorkOrderNo, FromTime, ToTime, FormulaCode, NotShowRubber); }
        public DataTable GetAlarmLog(DateTime DateFrom, DateTime DateTo, string AlarmGroup) { return d.GetAlarmLog(DateFrom, DateTo, AlarmGroup); }
        public DataTable GetWeighingRecheckRecord(string WorkOrderNo, DateTime From, DateTime To, string FormulaCode, string FormulaName) { return d.GetWeighingRecheckRecord(WorkOrderNo, From, To, FormulaCode, FormulaName); }
        public DataTable GetMainMaterialRecord(DateTime From, DateTime To, int iType, string MaterialNo) { return d.GetMainMaterialRecord(From, To, iType, MaterialNo); }
        public DataTable GetOperationLog(string Operator, DateTime From, DateTime To, string OperatingForm, string OperatingType) { return d.GetOperationLog(Operator, From, To, OperatingForm, OperatingType); }
    }

    public class B_WeighingRecord
    {
        private FormSystem.DAL.AWS.D_WeighingRecord d;
        public B_WeighingRecord() { d = new FormSystem.DAL.AWS.D_WeighingRecord(); }
        public B_WeighingRecord(string connectionString) { d = new FormSystem.DAL.AWS.D_WeighingRecord(connectionString); }
        public DataTable GetAutoCheckScaleRecord(string CalibrateType, DateTime From, DateTime To) { return d.GetAutoCheckScaleRecord(CalibrateType, From, To); }
    }
}

namespace FormSystem.BLL.Forms
{
    public partial class B_Rpt_WorkOrderBatch
    {
        public DataTable GetWorkOrder(string WorkOrderNo, string FormulaCode, string FormulaName, DateTime? From, DateTime? To) { return d.GetWorkOrder(WorkOrderNo, FormulaCode, FormulaName, From, To); }
        public DataTable GetWeighingRecord(string pWorkOrderNo, int pBatch) { return d.GetWeighingRecord(pWorkOrderNo, pBatch); }
        public DataTable GetAlarm(string pWorkOrderNo, int pBatch) { return d.GetAlarm(pWorkOrderNo, pBatch); }
        public DataTable GetProcess(string pWorkOrderNo, int pBatch) { return d.GetProcess(pWorkOrderNo, pBatch); }
        public void GetBatchInfo(string pWorkOrderNo, int pBatch, ref string pStartTime, ref string pFinishTime, ref int pUseTime, ref int pMixTime, ref string pActualTotalWeight) { d.GetBatchInfo(pWorkOrderNo, pBatch, ref pStartTime, ref pFinishTime, ref pUseTime, ref pMixTime, ref pActualTotalWeight); }
    }

    public class B_Rpt_DataAnalyse
    {
        private FormSystem.DAL.Forms.D_Rpt_DataAnalyse d;
        public B_Rpt_DataAnalyse() { d = new FormSystem.DAL.Forms.D_Rpt_DataAnalyse(); }
        public B_Rpt_DataAnalyse(string connectionString) { d = new FormSystem.DAL.Forms.D_Rpt_DataAnalyse(connectionString); }
        public DataTable GetDayCrop(string STime, string FTime, bool IsAddVoidValueData = false) { return d.GetDayCrop(STime, FTime, IsAddVoidValueData); }
        public DataTable GetHourCrop(string StartTime, string FinishTime, bool IsAddVoidValueData = false) { return d.GetHourCrop(StartTime, FinishTime, IsAddVoidValueData); }
        public DataTable GetMaterialUseAnalyse(string STime, string FTime, bool SortByPercent = true) { return d.GetMaterialUseAnalyse(STime, FTime, SortByPercent); }
    }

    public class B_Rpt_WeighingRecord
    {
        private FormSystem.DAL.Forms.D_Rpt_WeighingRecord d;
        public B_Rpt_WeighingRecord() { d = new FormSystem.DAL.Forms.D_Rpt_WeighingRecord(); }
        public B_Rpt_WeighingRecord(string connectionString) { d = new FormSystem.DAL.Forms.D_Rpt_WeighingRecord(connectionString); }
        public DataTable GetProductionStatistics(DateTime From, DateTime To) { return d.GetProductionStatistics(From, To); }
    }
}
