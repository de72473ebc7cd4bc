/*
 * Holds the live state of one weighing scale so that listeners can follow it: the recipe set
 * value, the accumulated and current metered values, optional middle-scale readings, discharge,
 * valve and fan flags, and tank and material identity. Each backed property raises PropertyChanged
 * through OnPropertyChanged when it is assigned. The bool and double properties raise only on an
 * actual change, while the three string properties raise on every assignment. ScaleType and
 * DecimalDigit are plain auto-properties and never raise a notification. The class holds no
 * references to other objects: callers write values in, and subscribers react to the events.
 */
using System;

namespace ControllerLib.Business.Scales
{
    public class ScaleAttribute : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Subscribers receive only the name of the changed property, not its new value, and read
        /// the value back from the property itself.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached. The setters pass
        /// string literals that match their own property names, so renaming a property means
        /// changing its literal as well, or bound listeners will no longer see its changes.
        /// </summary>
        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        // 定義委託
        public delegate void ValueChangeEventArgs(String propertyName, Object Value);

        /// <summary>
        /// 秤 類型
        /// </summary>
        public ControllerLib.Business.Enum.ScaleTypeEnum ScaleType { get; set; }

        /// <summary>
        /// Defaults to true, unlike every other bool in this class, so a new instance reports PORL
        /// as true before anything assigns it.
        /// </summary>
        private bool _PORL = true;
        /// <summary>
        /// 秤種類(真假重)
        /// true(真重), false(假重)
        /// </summary>
        public bool PORL
        {
            get { return _PORL; }
            set
            {
                // Comparing before assigning means that setting the current value again raises no
                // event. Every bool and double property below uses the same guard.
                if (_PORL != value)
                {
                    _PORL = value;
                    OnPropertyChanged("PORL");
                }
            }
        }

        private bool _IsMiddleScale = false;
        /// <summary>
        /// 是否有中間秤
        /// </summary>
        public bool IsMiddleScale
        {
            get { return _IsMiddleScale; }
            set
            {
                if (_IsMiddleScale != value)
                {
                    _IsMiddleScale = value;
                    OnPropertyChanged("IsMiddleScale");
                }
            }
        }

        /// <summary>
        /// 小數位
        /// </summary>
        public int DecimalDigit { get; set; }

        /// <summary>
        /// Defaults to false, the manual mode named in the comment below, so automatic blanking has
        /// to be switched on by an assignment.
        /// </summary>
        private bool _BlankingWay = false;
        /// <summary>
        /// 空斗方式
        /// true 自動, false 手動
        /// </summary>
        public bool BlankingWay
        {
            get { return _BlankingWay; }
            set
            {
                if (_BlankingWay != value)
                {
                    _BlankingWay = value;
                    OnPropertyChanged("BlankingWay");
                }
            }
        }

        private bool _SharedPipeline = false;
        /// <summary>
        /// 此秤是否共用管道
        /// </summary>
        public bool SharedPipeline
        {
            get { return _SharedPipeline; }
            set
            {
                if (_SharedPipeline != value)
                {
                    _SharedPipeline = value;
                    OnPropertyChanged("SharedPipeline");
                }
            }
        }

        private bool _BucketAsking = false;
        /// <summary>
        /// 呼叫改變到此料斗
        /// </summary>
        public bool BucketAsking
        {
            get { return _BucketAsking; }
            set
            {
                if (_BucketAsking != value)
                {
                    _BucketAsking = value;
                    OnPropertyChanged("BucketAsking");
                }
            }
        }

        private double _SetValue = 0;
        /// <summary>
        /// 配方設定值
        /// </summary>
        public double SetValue
        {
            get { return _SetValue; }
            set
            {
                // The != comparison on doubles is exact: going from 10.0 to 10.0000001 raises an
                // event. NaN never equals itself, so assigning NaN raises PropertyChanged every
                // time, even when repeated.
                if (_SetValue != value)
                {
                    _SetValue = value;
                    OnPropertyChanged("SetValue");
                }
            }
        }

        /// <summary>
        /// Nothing in this class adds to this value or resets it; it changes only when a caller
        /// assigns it.
        /// </summary>
        private double _TotalMeteringValue = 0;
        /// <summary>
        /// 累計計量值
        /// </summary>
        public double TotalMeteringValue
        {
            get { return _TotalMeteringValue; }
            set
            {
                if (_TotalMeteringValue != value)
                {
                    _TotalMeteringValue = value;
                    OnPropertyChanged("TotalMeteringValue");
                }
            }
        }

        private double _ScaleValue = 0;
        /// <summary>
        /// 本桶计量值
        /// </summary>
        public double ScaleValue
        {
            get { return _ScaleValue; }
            set
            {
                if (_ScaleValue != value)
                {
                    _ScaleValue = value;
                    OnPropertyChanged("ScaleValue");
                }
            }
        }

        /// <summary>
        /// The setter does not check IsMiddleScale, so a middle-scale value is stored and announced
        /// even while IsMiddleScale is false.
        /// </summary>
        private double _MiddleScaleValue = 0;
        /// <summary>
        /// 中間秤計量值
        /// </summary>
        public double MiddleScaleValue
        {
            get { return _MiddleScaleValue; }
            set
            {
                if (_MiddleScaleValue != value)
                {
                    _MiddleScaleValue = value;
                    OnPropertyChanged("MiddleScaleValue");
                }
            }
        }

        private double _MiddleScaleZero = 0;
        /// <summary>
        /// 中間假秤清空
        /// </summary>
        public double MiddleScaleZero
        {
            get { return _MiddleScaleZero; }
            set
            {
                if (_MiddleScaleZero != value)
                {
                    _MiddleScaleZero = value;
                    OnPropertyChanged("MiddleScaleZero");
                }
            }
        }

        private bool _Discharge = false;
        /// <summary>
        /// 计量斗卸料
        /// </summary>
        public bool Discharge
        {
            get { return _Discharge; }
            set
            {
                if (_Discharge != value)
                {
                    _Discharge = value;
                    OnPropertyChanged("Discharge");
                }
            }
        }

        private bool _MiddleDischarge = false;
        /// <summary>
        /// 中間秤卸料
        /// </summary>
        public bool MiddleDischarge
        {
            get { return _MiddleDischarge; }
            set
            {
                if (_MiddleDischarge != value)
                {
                    _MiddleDischarge = value;
                    OnPropertyChanged("MiddleDischarge");
                }
            }
        }

        private bool _FanRun = false;
        /// <summary>
        /// 風機
        /// </summary>
        public bool FanRun
        {
            get { return _FanRun; }
            set
            {
                if (_FanRun != value)
                {
                    _FanRun = value;
                    OnPropertyChanged("FanRun");
                }
            }
        }

        private bool _DischargeValve = false;
        /// <summary>
        /// 閉風卸料活門(計量斗)
        /// </summary>
        public bool DischargeValve
        {
            get { return _DischargeValve; }
            set
            {
                if (_DischargeValve != value)
                {
                    _DischargeValve = value;
                    OnPropertyChanged("DischargeValve");
                }
            }
        }

        private bool _MiddleDischargeValve = false;
        /// <summary>
        /// 閉風卸料活門(中間秤)
        /// </summary>
        public bool MiddleDischargeValve
        {
            get { return _MiddleDischargeValve; }
            set
            {
                if (_MiddleDischargeValve != value)
                {
                    _MiddleDischargeValve = value;
                    OnPropertyChanged("MiddleDischargeValve");
                }
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so a read before the first assignment
        /// returns "".
        /// </summary>
        private string _TankNo = "";
        /// <summary>
        /// 暫存區編號
        /// </summary>
        public string TankNo
        {
            get { return _TankNo; }
            set
            {
                // Unlike the bool and double setters, there is no equality check here. Assigning
                // the same text again still raises PropertyChanged, and null is stored as given.
                _TankNo = value;
                OnPropertyChanged("TankNo");
            }
        }

        private string _MaterialNo = "";
        /// <summary>
        /// 物料編號
        /// </summary>
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set
            {
                _MaterialNo = value;
                OnPropertyChanged("MaterialNo");
            }
        }

        private string _MaterialName = "";
        /// <summary>
        /// 物料名稱
        /// </summary>
        public string MaterialName
        {
            get { return _MaterialName; }
            set
            {
                _MaterialName = value;
                OnPropertyChanged("MaterialName");
            }
        }

        /// <summary>
        /// Leaves every property at its field initializer: PORL true, the other bools false, the
        /// doubles 0, the strings empty, and ScaleType and DecimalDigit at their type defaults.
        /// </summary>
        public ScaleAttribute()
        {
        }

        public void Dispose()
        {
           
        }
    }
}
