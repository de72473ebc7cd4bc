/*
 * Records a recheck of one weighing for a work order: the scale, step and batch, each of which may
 * be null, the set, weighed and recheck values, a flag and the recheck time. IsValid starts true
 * and RecheckingTime starts at construction time, so a new record keeps both until they are set
 * otherwise.
 */
using System;

namespace ControllerModel
{
    public class WeighingRecheckRecordModel
    {
        /// <summary>
        /// ID
        /// </summary>
        private long _id;
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 配方编号
        /// </summary>
        private string _workorderno;
        public string WorkOrderNo
        {
            get { return _workorderno; }
            set { _workorderno = value; }
        }
        /// <summary>
        /// 秤编号
        /// </summary>
        private Nullable<int> _scaleno;
        /// <summary>
        /// ScaleNo, StepNo and Batch are nullable, so check HasValue before reading Value, which
        /// throws InvalidOperationException when the value is null.
        /// </summary>
        public int? ScaleNo
        {
            get { return _scaleno; }
            set { _scaleno = value; }
        }

        /// <summary>
        /// 步序编号
        /// </summary>
        private Nullable<int> _stepno;

        public int? StepNo
        {
            get { return _stepno; }
            set { _stepno = value; }
        }

        /// <summary>
        /// 批次
        /// </summary>
        private Nullable<int> _batch;
        public int? Batch
        {
            get { return _batch; }
            set { _batch = value; }
        }
        /// <summary>
        /// 设定值
        /// </summary>
        private double _settingvalue;

        /// <summary>
        /// The values are double, so decimal fractions are approximate: 0.1 + 0.2 gives
        /// 0.30000000000000004. Weights should therefore be compared within a tolerance rather than
        /// with ==.
        /// </summary>
        public double SettingValue
        {
            get { return _settingvalue; }
            set { _settingvalue = value; }
        }

        /// <summary>
        /// 称重值
        /// </summary>
        private double _weighingvalue;

        public double WeighingValue
        {
            get { return _weighingvalue; }
            set { _weighingvalue = value; }
        }

        /// <summary>
        /// 复核值
        /// </summary>
        private double _recheckingvalue;

        public double RecheckingValue
        {
            get { return _recheckingvalue; }
            set { _recheckingvalue = value; }
        }

        /// <summary>
        /// 是否手动修改称重值
        /// </summary>
        private bool _isvalid = true;
        public bool IsValid
        {
            get { return _isvalid; }
            set { _isvalid = value; }
        }

        /// <summary>
        /// 复核时间
        /// </summary>
        private Nullable<DateTime> _recheckingtime = DateTime.Now;
        /// <summary>
        /// Nullable but set from the start, so it reads null only after an explicit null is
        /// assigned.
        /// </summary>
        public DateTime? RecheckingTime
        {
            get { return _recheckingtime; }
            set { _recheckingtime = value; }
        }
    }
}
