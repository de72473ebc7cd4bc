using ControllerModel;
using System;

namespace ControllerLib.Business.Enum
{
    /// <summary>
    /// 称量枚举类
    /// </summary>
    public enum MeteringEnum
    {
        /// <summary>
        /// 称量状态：等待称量
        /// </summary>
        WaitMetering = 0,
        /// <summary>
        /// 称量状态：正在称量
        /// </summary>
        Metering = 1,
        /// <summary>
        /// 称量状态：称量完成
        /// </summary>
        MeteringComplete = 2
    }

    public enum MeteringFlagEnum
    {
        /// <summary>
        /// 称量状态：称量回归零
        /// </summary>
        MeteringEnd = 0,
        /// <summary>
        /// 称量过程中的物料超出的范围
        /// </summary>
        MeteringOver = 1,
        /// <summary>
        /// 称量过程中的物料低于设定值
        /// </summary>
        MeteringLow = 2,
        /// <summary>
        /// 称量状态：称量数据正确
        /// </summary>
        MeteringOK = 3
    }

    /// <summary>
    /// 橡胶条码扫描枚举
    /// </summary>
    public enum RubberBarcodeScanEnum
    {
        /// <summary>
        /// 未扫描
        /// </summary>
        NotScanning = 0,
        /// <summary>
        /// 扫描完成
        /// </summary>
        ScanComplete = 1,
        /// <summary>
        /// 等待扫描
        /// </summary>
        WaitScanning = 2
    }

    /// <summary>
    /// 工单生产枚举
    /// </summary>
    public enum WorkOrderProductionEnum
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default,
        /// <summary>
        /// 等待生产
        /// </summary>
        WaitProduction = 1,
        /// <summary>
        /// 生产中
        /// </summary>
        InProduction = 2,
    }

    /// <summary>
    /// 秤类型枚举
    /// </summary>
    public enum ScaleTypeEnum
    {
        RubberScale,         //胶料秤
        HostScale,//主炭黑秤
        DeputyScale,//副炭黑秤
        LiquidScale,//液体秤
        AllPool,//全部料仓（不属于某一台秤）
        None = -1,//无
    }

    /// <summary>
    /// 段次/料包生产枚举，中间值表示段次/料包进行中，0表示等待生产/生产中，2表示已生产
    /// </summary>
    public enum SectionProductionEnum
    {
        /// <summary>
        /// 等待生产
        /// </summary>
        WaitingMeasuring = 0,
        /// <summary>
        /// 生产中
        /// </summary>
        InMeasurement = 1,
        /// <summary>
        /// 生产完成
        /// </summary>
        Complete = 2
    }

    /// <summary>
    /// 段次/料包卸料枚举，中间值表示段次/料包进行中，0表示等待卸料/卸料中，2表示已卸料
    /// </summary>
    public enum SectionDischargeEnum
    {
        /// <summary>
        /// 等待卸料
        /// </summary>
        WaitingDischarge = 0,
        /// <summary>
        /// 正在卸料
        /// </summary>
        Discharging = 1,
        /// <summary>
        /// 已经卸料
        /// </summary>
        Complete = 2
    }
}
