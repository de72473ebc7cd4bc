/*
 * Holds one step of a mixing process: set-points (time, temperature, speed, pressure, PID gains),
 * live readings (actual time, temperature, speed, pressure, power, current), a metering state and
 * display text. Most values are backed by fields whose setters store the value and then raise
 * PropertyChanged, so a bound view refreshes on every write, even when the value is the same. SN
 * behaves differently: it notifies only on a real change and also raises IntValueChange with the
 * old and new step numbers, so a listener can react to step transitions. Plain auto-properties
 * such as StepNo, Condition and StartTime raise nothing.
 */
using System;
using System.ComponentModel;
using ControllerLib.Business.Enum;

namespace ControllerLib.Business.Model
{
    /// <summary>
    /// 炼胶工艺
    /// </summary>
    public class MixerProcessModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        ///  当有属性改动时 将改动的这个属性传入OnPropertyChanged方法
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 构建方法
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged is raised only when at least one handler is subscribed; with none
            // attached, the call returns without doing anything.
            if (this.PropertyChanged != null)
            {
                //通知属性值发生了变化
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose()
        {

        }
        /// <summary>
        /// This and the other auto-properties in the class raise no PropertyChanged, so a view
        /// bound to them does not refresh when they change.
        /// </summary>
        public TimeSpan OrderRankTimeSpan { get; set; }
        /// <summary>
        /// 序号排名
        /// </summary>
        public int OrderRank { get; set; }
        #region 工艺步骤

        /// <summary>
        /// 工单号
        /// </summary>
        private string _WorkOrderNo = "";

        /// <summary>
        /// Starts as an empty string rather than null, so a binding shows blank text before a work
        /// order is assigned.
        /// </summary>
        public string WorkOrderNo
        {
            get { return this._WorkOrderNo; }
            set
            {
                this._WorkOrderNo = value;
                this.OnPropertyChanged("WorkOrderNo");
            }
        }
        /// <summary>
        /// 配方号
        /// </summary>
        private string _FormulaNo = "";

        public string FormulaNo
        {
            get { return this._FormulaNo; }
            set
            {
                this._FormulaNo = value;
                this.OnPropertyChanged("FormulaNo");
            }
        }
        /// <summary>
        /// 配方名
        /// </summary>
        private string _FormulaName = "";

        public string FormulaName
        {
            get { return this._FormulaName; }
            set
            {
                this._FormulaName = value;
                this.OnPropertyChanged("FormulaName");
            }
        }
        /// <summary>
        /// 计划炼胶数量
        /// </summary>
        private int _Batch = 0;

        /// <summary>
        /// Nothing ties Batch, FinishBatch and CurrentBatch together; a current or finished count
        /// above the planned count, or below zero, is stored and reported as it is.
        /// </summary>
        public int Batch
        {
            get { return this._Batch; }
            set
            {
                this._Batch = value;
                this.OnPropertyChanged("Batch");
            }
        }
        /// <summary>
        /// 完成炼胶数量
        /// </summary>
        private int _FinishBatch = 0;

        public int FinishBatch
        {
            get { return this._FinishBatch; }
            set
            {
                this._FinishBatch = value;
                this.OnPropertyChanged("FinishBatch");
            }
        }
        /// <summary>
        /// 当前炼胶数量
        /// </summary>
        private int _CurrentBatch = 0;

        public int CurrentBatch
        {
            get { return this._CurrentBatch; }
            set
            {
                this._CurrentBatch = value;
                this.OnPropertyChanged("CurrentBatch");
            }
        }
        /// <summary>
        /// 事件
        /// </summary>
        /// <param name="OldValue"></param>
        /// <param name="Value"></param>
        public delegate void IntChangeEventArgs(int OldValue, int Value);
        /// <summary>
        /// 事件对象
        /// </summary>
        public event IntChangeEventArgs IntValueChange;
        /// <summary>
        /// 流程步序
        /// </summary>
        private int _SN = 0;
        /// <summary>
        /// Assigning the value SN already holds does nothing. Otherwise, for example going from 3
        /// to 4 stores 4, raises PropertyChanged for SN and then calls IntValueChange(3, 4).
        /// </summary>
        public int SN
        {
            get { return _SN; }
            set
            {
                // The equality check stops repeated writes of the same step from firing either
                // notification.
                if (_SN != value)
                {
                    try
                    {
                        // The old value is captured before the field is overwritten so that
                        // handlers receive both the previous step and the new one.
                        int OldValue = this._SN;
                        // The field is updated before any handler runs, so handlers that read SN
                        // see the new step, and the new value stays stored even if a handler
                        // throws.
                        this._SN = value;
                        this.OnPropertyChanged("SN");
                        // IntValueChange runs only after PropertyChanged returns; if a
                        // PropertyChanged handler throws, control jumps to the catch and
                        // IntValueChange is skipped for that change.
                        if (IntValueChange != null)
                        {
                            IntValueChange(OldValue, value);
                        }
                    }
                    /*异常捕获*/
                    catch (Exception ex)
                    {
                        // Exceptions from either handler are logged under the mixer log type and
                        // not rethrown, so this setter does not throw to its caller.
                        Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.MixerType);
                    }
                    /*简而言之，当SN被赋值的时候监视被赋的值是否与现存储的值不相同*/
                }
            }
        }
        /// <summary>
        /// 步号
        /// </summary>
        public int StepNo { get; set; }
        /// <summary>
        /// 配方工艺
        /// </summary>
        public string ConfigCode { get; set; }
        /// <summary>
        /// 工艺类型
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 设定混炼时间
        /// </summary>
        private decimal _MixingTime = 0;

        /// <summary>
        /// The set-point properties from here on notify unconditionally and apply no unit or range
        /// checks to the value they store.
        /// </summary>
        public decimal MixingTime
        {
            get { return this._MixingTime; }
            set
            {
                this._MixingTime = value;
                this.OnPropertyChanged("MixingTime");
            }
        }
        /// <summary>
        /// 设定温度
        /// </summary>
        private decimal _Temperature = 0;

        public decimal Temperature
        {
            get { return this._Temperature; }
            set
            {
                this._Temperature = value;
                this.OnPropertyChanged("Temperature");
            }
        }
        /// <summary>
        /// 设定转速
        /// </summary>
        private decimal _Speed = 0;

        public decimal Speed
        {
            get { return this._Speed; }
            set
            {
                this._Speed = value;
                this.OnPropertyChanged("Speed");
            }
        }
        /// <summary>
        /// 设定压力
        /// </summary>
        private decimal _Pressure = 0;

        public decimal Pressure
        {
            get { return this._Pressure; }
            set
            {
                this._Pressure = value;
                this.OnPropertyChanged("Pressure");
            }
        }
        /// <summary>
        /// 实际混炼时间
        /// </summary>
        private decimal _ActualMixingTime = 0;

        public decimal ActualMixingTime
        {
            get { return this._ActualMixingTime; }
            set
            {
                this._ActualMixingTime = value;
                this.OnPropertyChanged("ActualMixingTime");
            }
        }
        /// <summary>
        /// 实际温度
        /// </summary>
        private decimal _ActualTemperature = 0;

        /// <summary>
        /// The actual readings are written separately from the set-points above, and nothing in
        /// this class compares the two.
        /// </summary>
        public decimal ActualTemperature
        {
            get { return this._ActualTemperature; }
            set
            {
                this._ActualTemperature = value;
                this.OnPropertyChanged("ActualTemperature");
            }
        }
        /// <summary>
        /// 实际转速
        /// </summary>
        private decimal _ActualSpeed = 0;

        public decimal ActualSpeed
        {
            get { return this._ActualSpeed; }
            set
            {
                this._ActualSpeed = value;
                this.OnPropertyChanged("ActualSpeed");
            }
        }
        /// <summary>
        /// 实际压力
        /// </summary>
        private decimal _ActualPressure = 0;

        public decimal ActualPressure
        {
            get { return this._ActualPressure; }
            set
            {
                this._ActualPressure = value;
                this.OnPropertyChanged("ActualPressure");
            }
        }

        /// <summary>
        /// 实际能量积分
        /// </summary>
        private decimal _ActualPower = 0;

        public decimal ActualPower
        {
            get { return this._ActualPower; }
            set
            {
                this._ActualPower = value;
                this.OnPropertyChanged("ActualPower");
            }
        }
        /// <summary>
        /// 实际电流
        /// </summary>
        private decimal _ActualCurrent = 0;

        public decimal ActualCurrent
        {
            get { return this._ActualCurrent; }
            set
            {
                this._ActualCurrent = value;
                this.OnPropertyChanged("ActualCurrent");
            }
        }
        /// <summary>
        /// 是否在计量
        /// </summary>
        private MeteringEnum _MeteringEnum = MeteringEnum.WaitMetering;

        /// <summary>
        /// Starts at WaitMetering until a caller assigns another state.
        /// </summary>
        public MeteringEnum MeteringEnum
        {
            get { return this._MeteringEnum; }
            set
            {
                this._MeteringEnum = value;
                this.OnPropertyChanged("MeteringEnum");
            }
        }
        /// <summary>
        /// 条件类型
        /// </summary>
        public int Condition { get; set; }
        /// <summary>
        /// 拉沙(打胶)持续时间
        /// </summary>
        public int TippingBucketTime { get; set; }
        /// <summary>
        /// 加胶完成后剪胶刀下降时间
        /// </summary>
        public decimal DownTime { get; set; }
        /// <summary>
        /// 加胶完成后剪胶刀上升时间
        /// </summary>
        public decimal UpTime { get; set; }
        /// <summary>
        /// 显示步骤信息
        /// </summary>
        private string _ProcessMassage = "";

        /// <summary>
        /// Step text for display. WordCode below is a plain property, so changing it does not
        /// refresh this text or notify anything.
        /// </summary>
        public string ProcessMassage
        {
            get { return this._ProcessMassage; }
            set
            {
                this._ProcessMassage = value;
                this.OnPropertyChanged("ProcessMassage");
            }
        }
        /// <summary>
        /// 配方对应的字符串
        /// </summary>
        public string WordCode { get; set; }
        /// <summary>
        /// 显示步骤详细信息
        /// </summary>
        private string _ConditionMassage = "";

        /// <summary>
        /// ConditionMassage follows the same pattern, and ConditionWordCode below, as a plain
        /// property, does not notify when it changes.
        /// </summary>
        public string ConditionMassage
        {
            get { return this._ConditionMassage; }
            set
            {
                this._ConditionMassage = value;
                this.OnPropertyChanged("ConditionMassage");
            }
        }
        /// <summary>
        /// 条件对应的字符串
        /// </summary>
        public string ConditionWordCode { get; set; }
        /// <summary>
        /// 下料口称计量清零步骤使用的变量 存储料口
        /// </summary>
        public string DischargeScale { get; set; }
        /// <summary>
        /// 比例系数
        /// </summary>
        public decimal _P = 0;
        public decimal P
        {
            get { return this._P; }
            set
            {
                this._P = value;
                this.OnPropertyChanged("P");
            }
        }
        /// <summary>
        /// 积分系数
        /// </summary>
        public decimal _I = 0;
        public decimal I
        {
            get { return this._I; }
            set
            {
                this._I = value;
                this.OnPropertyChanged("I");
            }
        }
        /// <summary>
        /// 微分系数
        /// </summary>
        public decimal _D = 0;
        public decimal D
        {
            get { return this._D; }
            set
            {
                this._D = value;
                this.OnPropertyChanged("D");
            }
        }
        /// <summary>
        /// 开始4段参数 储存最低转速值
        /// </summary>
        public decimal MinRotatingSpeed { get; set; }
        /// <summary>
        /// 结束4段参数 储存最大转速值
        /// </summary>
        public decimal MaxRotatingSpeed { get; set; }
        /// <summary>
        /// 结束4段参数 储存排胶口合门信号 1合，2不合
        /// </summary>
        public char[] ArrDischargeScale { get; set; }
        /// <summary>
        /// 高速，低速时间
        /// </summary>
        public int HighLowSpeed { get; set; }
        /// <summary>
        /// 是否是密炼机
        /// </summary>
        public bool IsLowMixer { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        #endregion

    }
}
