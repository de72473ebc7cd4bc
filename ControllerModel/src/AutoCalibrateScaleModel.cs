/*
 * Records one automatic scale calibration run: the machine and scale, the kind of calibration, the
 * set weight and its tolerance, the value actually read, when the run started and ended, and
 * whether it failed.
 */
using System;

namespace ControllerModel
{
    /// <summary>
    /// All members are plain auto-properties, and CalibrateTypeTxt is not derived from
    /// CalibrateType, so both must be set to agree.
    /// </summary>
    public class AutoCalibrateScaleModel
    {
        /// <summary>
        /// 事业部代码
        /// </summary>
        public string BU_Code { get; set; }
        /// <summary>
        /// 设备编码
        /// </summary>
        public int MachineID { get; set; }
        /// <summary>
        /// 校秤类型
        /// </summary>
        public int CalibrateType { get; set; }
        /// <summary>
        /// 校秤类型文本
        /// </summary>
        public string CalibrateTypeTxt { get; set; }
        /// <summary>
        /// 秤编号
        /// </summary>
        public int ScaleNo { get; set; }
        /// <summary>
        /// 校秤值
        /// </summary>
        public decimal SetValue { get; set; }
        /// <summary>
        /// 公差
        /// </summary>
        public decimal Tolerance { get; set; }
        /// <summary>
        /// 校准结果
        /// </summary>
        public decimal CalibrateRealValue { get; set; }
        /// <summary>
        /// 校准 开始时间
        /// </summary>
        public DateTime CalibrateStartTime { get; set; }
        /// <summary>
        /// 校准 结束时间
        /// </summary>
        public DateTime CalibrateEndTime { get; set; }
        /// <summary>
        /// 是否出错
        /// </summary>
        public bool IsError { get; set; }
    }
}
