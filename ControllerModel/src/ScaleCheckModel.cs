/*
 * Records one scale check for a machine and business unit: the scale number, the standard weight,
 * its tolerance and the value read, with start and end times. Every numeric figure here is a
 * string. Comparing the reading with the standard and tolerance therefore means parsing first, and
 * null or empty text has to be handled by the caller.
 */
using System;

namespace ControllerModel
{
    public class ScaleCheckModel
    {
        /// <summary>
        /// 分率编号
        /// </summary>
        private string _ScaleNo;
        public string ScaleNo
        {
            get { return _ScaleNo; }
            set { _ScaleNo = value; }
        }
        /// <summary>
        /// 标准值
        /// </summary>
        private string _StandardValue;
        /// <summary>
        /// Text such as "10.00" and "10" is unequal as strings, so values must be compared as
        /// parsed numbers.
        /// </summary>
        public string StandardValue
        {
            get { return _StandardValue; }
            set { _StandardValue = value; }
        }
        /// <summary>
        /// 公差
        /// </summary>
        private string _Tolerance;
        public string Tolerance
        {
            get { return _Tolerance; }
            set { _Tolerance = value; }
        }
        /// <summary>
        /// 实际值
        /// </summary>
        private string _RealValue;
        public string RealValue
        {
            get { return _RealValue; }
            set { _RealValue = value; }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        private DateTime _StartTime;
        /// <summary>
        /// Neither time is initialised, so an unset start or end time reads as DateTime.MinValue.
        /// </summary>
        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        private DateTime _EndTime;

        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        /// <summary>
        /// 设备编号
        /// </summary>
        private int _MachineID;
        public int MachineID
        {
            get { return _MachineID; }
            set { _MachineID = value; }
        }
        /// <summary>
        /// 事业部代码
        /// </summary>
        private string _BU_Code;
        public string BU_Code
        {
            get { return _BU_Code; }
            set { _BU_Code = value; }
        }
    }
}
