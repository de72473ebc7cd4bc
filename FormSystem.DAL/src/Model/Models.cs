using System;
using System.Collections.Generic;

namespace FormSystem.Model
{
    /// <summary>操作日志 t_SYS_OperationLog</summary>
    public class OperationLog
    {
        public string Operator { get; set; }
        public string OperatingForm { get; set; }
        public string OperatingType { get; set; }
        public string OperatingContent { get; set; }
        public string Field { get; set; }
        public string OldValve { get; set; }
        public string NewValue { get; set; }
        public DateTime OperatingTime { get; set; }
    }

    /// <summary>工单 t_MFG_WorkOrder</summary>
    public class WorkOrderModel
    {
        public int id { get; set; }
        public string WorkOrderNo { get; set; }
        public string ProductNo { get; set; }
        public string FormulaGUID { get; set; }
        public string LineID { get; set; }
        public DateTime? FormDate2 { get; set; }
        public int OrderBatchNum { get; set; }
        public int TargetBatchNum { get; set; }
        public int? FinishBatchNum { get; set; }
        public decimal OrderWeight { get; set; }
        public int OrderState { get; set; }
    }

    /// <summary>班次 t_BAS_Shifts</summary>
    public class ShiftsModel
    {
        public string GUID { get; set; }
        public string ShiftNo { get; set; }
        public string Notes { get; set; }
    }

    /// <summary>班次时段 t_BAS_ShiftsEntry</summary>
    public class ShiftsEntryModel
    {
        public int ID { get; set; }
        public string ShiftGuid { get; set; }
        public string ShiftName { get; set; }
        /// <summary>HH:mm</summary>
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public int StartTimeMinutes { get; set; }
        public int EndTimeMinutes { get; set; }
        public bool IsMorrow { get; set; }
        public string GroupNo { get; set; }
    }

    /// <summary>配方 t_MFG_Formula</summary>
    public class FormulaModel
    {
        public string GUID { get; set; }
        public string FormulaCode { get; set; }
        public string FormulaName { get; set; }
        public string FormulaVersion { get; set; }
        public string FormulaGroupNo { get; set; }
        public string MachineCode { get; set; }
        public string ProcCode { get; set; }
        public List<FormSystem.Model.AWS.FormulaEntryModel> FormulaEntryList { get; set; }
    }

    public class ProcessModel
    {
        public int id { get; set; }
        public string ProcCode { get; set; }
    }

    public class ProcessEntryModel
    {
        public int ProcID { get; set; }
    }

    /// <summary>料罐 t_BAS_Buckets</summary>
    public class BucketsModel
    {
        public int AreaNo { get; set; }
        public string BucketGroup { get; set; }
        public string BucketNo { get; set; }
        public int PlcBucketNo { get; set; }
        public int ChannelNum { get; set; }
    }

    public class BucketStockAdjustmentModel
    {
        public string MaterialNo { get; set; }
        public string BucketNo { get; set; }
        public decimal Qty { get; set; }
        public int AdjustFlag { get; set; }
        public int AreaNo { get; set; }
    }

    /// <summary>恒温混炼 PID 参数</summary>
    public class ConstantTemperatureParamModel
    {
        public string FormulaGUID { get; set; }
        public decimal P { get; set; }
        public decimal I { get; set; }
        public decimal D { get; set; }
        public decimal MinRotatingSpeed { get; set; }
        public decimal MaxRotatingSpeed { get; set; }
    }

    /// <summary>报警 t_SYS_AlarmLog</summary>
    public class AlarmModel
    {
        public string AlarmGroup { get; set; }
        public string AlarmCode { get; set; }
        public string AlarmMsg { get; set; }
        public string AlarmNote { get; set; }
    }

    public class TRS_Parameter
    {
        public string TRS_WorkOrderNo { get; set; }
        public int TRS_Batch { get; set; }
        public decimal TRS_C, TRS_Gn, TRS_HighSpeed, TRS_HighTime, TRS_LowSpeed, TRS_LowTime, TRS_IntervalTime, TRS_RotateSpeedChangeRange;
    }

    public class TRS_DataCollection
    {
        public string TRS_WorkOrderNo { get; set; }
        public int TRS_Batch { get; set; }
        public decimal TRS_Sn, TRS_Time, TRS_SetTemperature, TRS_SetTime, TRS_TargetSpeed, TRS_CurrentRPM, TRS_Gan, TRS_Gen, TRS_Gon, TRS_tin, TRS_tipn, TRS_tisn;
    }

    public class TRS_StepData
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public decimal CurrentTime, SetTime, SetTemperature, CurrentTemperature, CurrentRotateSpeed, OutPutRotateSpeed, RotateSpeedAdd,
            TemperatureDeviation, TemperatureRiseSpeed, TemperatureRiseSpeedDeviation, TheoreticalRotateSpeed, TheoreticalTemperature, TheoreticalTemperatureRiseSpeed;
    }

    // 以下与 006 ControllerModel 同名同义，沿用其定义
    public class AutoCalibrateScaleModel : ControllerModel.AutoCalibrateScaleModel { }
    public class BarcodeScanningModel : ControllerModel.BarcodeScanningModel { }
    public class MaterialBarcodeModel : ControllerModel.MaterialBarcodeModel { }
    public class ProcessDataCollectionModel : ControllerModel.ProcessDataCollectionModel { }
    public class ProcessTypeRecordModel : ControllerModel.ProcessTypeRecordModel { }
}

namespace FormSystem.Model.AWS
{
    /// <summary>配方明细 t_MFG_FormulaEntry / 工单配方 t_MFG_WorkOrderFormula</summary>
    public class FormulaEntryModel
    {
        public int id { get; set; }
        public string MFormulaGUID { get; set; }
        public string MaterialNo { get; set; }
        public int ScaleNo { get; set; }
        public int? StepNo { get; set; }
        public decimal? MaterialWeight { get; set; }
        public decimal Speed1 { get; set; }
        public decimal DropDiff { get; set; }
        public decimal Tolerance { get; set; }
        public decimal Inch { get; set; }
    }

    public class ManHours
    {
        public string WorkOrderNo { get; set; }
        public int Batch { get; set; }
        public string Corp { get; set; }
        public string MachineID { get; set; }
    }

    public class DataCollectionModel
    {
        public string WorkOrderNo { get; set; }
        public int LineID { get; set; }
        public int Batch { get; set; }
        public int MachineType { get; set; }
        public string AttributeID { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
        public decimal DischargeTemp { get; set; }
    }

    // 以下与 006 ControllerModel 同名同义，沿用其定义
    public class WeighingRecordModel : ControllerModel.WeighingRecordModel { }
    public class WorkOrderCompletionModel : ControllerModel.WorkOrderCompletionModel { }
    public class WeighingRecheckRecordModel : ControllerModel.WeighingRecheckRecordModel { }
}
