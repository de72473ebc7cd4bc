/*
 * Describes one rubber-adding step of a formula: its section and sequence, material identity and
 * scanned barcode, the set weight with drop and tolerance limits, the measured value, and the
 * barcode scan and metering states. The observable setters store the value and then raise
 * PropertyChanged on every write, so a bound row refreshes. StartTime, HighSpeedTime and
 * LowSpeedTime are plain properties that raise nothing. Dispose does not free resources; it
 * returns most values to their starting defaults through those setters.
 */
using ControllerLib.Business.Enum;
using System;
using System.ComponentModel;

namespace ControllerLib.Business.Model
{
    /// <summary>
    /// 加胶步骤
    /// </summary>
    public class RubberFormulaDetailModel : INotifyPropertyChanged, IDisposable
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
            // PropertyChanged is raised only when at least one handler is subscribed.
            if (this.PropertyChanged != null)
            {
                //通知属性值发生了变化
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 段号
        /// </summary>
        private int _Section = 0;
        public int Section
        {
            get { return this._Section; }
            set
            {
                this._Section = value;
                this.OnPropertyChanged("Section");
            }
        }
        /// <summary>
        /// 序号
        /// </summary>
        private long _Sequence = 0;
        public long Sequence
        {
            get { return this._Sequence; }
            set
            {
                this._Sequence = value;
                this.OnPropertyChanged("Sequence");
            }
        }

        /// <summary>
        /// 物料号
        /// </summary>
        private string _MaterialNo = "";
        public string MaterialNo
        {
            get { return this._MaterialNo; }
            set
            {
                this._MaterialNo = value;
                this.OnPropertyChanged("MaterialNo");
            }
        }
        /// <summary>
        /// 物料名
        /// </summary>
        private string _MaterialName = "";
        public string MaterialName
        {
            get { return this._MaterialName; }
            set
            {
                this._MaterialName = value;
                this.OnPropertyChanged("MaterialName");
            }
        }
        /// <summary>
        /// 原料条码
        /// </summary>
        private string _MaterialBarcode = "";
        public string MaterialBarcode
        {
            get { return this._MaterialBarcode; }
            set
            {
                this._MaterialBarcode = value;
                this.OnPropertyChanged("MaterialBarcode");
            }
        }

        /// <summary>
        /// 物料类型
        /// </summary>
        private string _MaterialType = "";
        public string MaterialType
        {
            get { return this._MaterialType; }
            set
            {
                this._MaterialType = value;
                this.OnPropertyChanged("MaterialType");
            }
        }
        /// <summary>
        /// 设定
        /// </summary>
        private double _SetValue = 0;
        /// <summary>
        /// Weights here are double, while FormulaDetailModel keeps its set and limit values as
        /// decimal, so copying between the two needs an explicit conversion.
        /// </summary>
        public double SetValue
        {
            get { return this._SetValue; }
            set
            {
                this._SetValue = value;
                this.OnPropertyChanged("SetValue");
            }
        }
        /// <summary>
        /// 吊重前的设定
        /// </summary>
        private double _Drop = 0;
        public double Drop
        {
            get { return this._Drop; }
            set
            {
                this._Drop = value;
                this.OnPropertyChanged("Drop");
            }
        }
        /// <summary>
        /// 配方设定值超多上限
        /// </summary>
        private double _OverproofUp = 0;
        /// <summary>
        /// Nothing in this class compares ActualValue with SetValue or with these limits; they are
        /// only stored for other code to check.
        /// </summary>
        public double OverproofUp
        {
            get { return this._OverproofUp; }
            set
            {
                this._OverproofUp = value;
                this.OnPropertyChanged("OverproofUp");
            }
        }
        /// <summary>
        /// 配方设定值下限
        /// </summary>
        private double _OverproofDown = 0;
        public double OverproofDown
        {
            get { return this._OverproofDown; }
            set
            {
                this._OverproofDown = value;
                this.OnPropertyChanged("OverproofDown");
            }
        }
        /// <summary>
        /// 实际
        /// </summary>
        private double _ActualValue = 0;
        public double ActualValue
        {
            get { return this._ActualValue; }
            set
            {
                this._ActualValue = value;
                this.OnPropertyChanged("ActualValue");
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 高速加料时间
        /// </summary>
        public int HighSpeedTime { get; set; }
        /// <summary>
        /// 低速加料时间
        /// </summary>
        public int LowSpeedTime { get; set; }

        /// <summary>
        /// 原料条形码扫描状态
        /// </summary>
        private RubberBarcodeScanEnum _RubberBarcodeScanEnum = RubberBarcodeScanEnum.NotScanning;

        /// <summary>
        /// Starts as NotScanning, and Dispose returns it to the same value.
        /// </summary>
        public RubberBarcodeScanEnum RubberBarcodeScanEnum
        {
            get { return this._RubberBarcodeScanEnum; }
            set
            {
                this._RubberBarcodeScanEnum = value;
                this.OnPropertyChanged("RubberBarcodeScanEnum");
            }
        }

        /// <summary>
        /// 吊重状态
        /// </summary>
        private MeteringEnum _MeteringEnum = MeteringEnum.WaitMetering;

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
        /// 扫码的错误信息
        /// </summary>
        private string _BarcodeErrorMessage = "";

        /// <summary>
        /// An empty string means there is no scan error to show; Dispose clears it back to empty.
        /// </summary>
        public string BarcodeErrorMessage
        {
            get { return this._BarcodeErrorMessage; }
            set
            {
                this._BarcodeErrorMessage = value;
                this.OnPropertyChanged("BarcodeErrorMessage");
            }
        }
        /// <summary>
        /// 原料扫描重量
        /// </summary>
        private string _BarcodeWeight = "";

        /// <summary>
        /// The scanned weight is kept as text, so it must be parsed before it can be compared with
        /// SetValue or ActualValue.
        /// </summary>
        public string BarcodeWeight
        {
            get { return this._BarcodeWeight; }
            set
            {
                this._BarcodeWeight = value;
                this.OnPropertyChanged("BarcodeWeight");
            }
        }

        /// <summary>
        /// Resets the step instead of releasing anything. Because each observable property is
        /// assigned through its setter, every bound field receives a PropertyChanged.
        /// </summary>
        public void Dispose()
        {
            ActualValue = 0;
            Drop = 0;
            // HighSpeedTime and LowSpeedTime are plain properties, so resetting them raises no
            // notification.
            HighSpeedTime = 0;
            LowSpeedTime = 0;
            MaterialName = "";
            MaterialNo = "";
            MaterialType = "";
            OverproofDown = 0;
            OverproofUp = 0;
            // Scan and metering states go back to their field initializers, NotScanning and
            // WaitMetering, so the step looks unstarted.
            RubberBarcodeScanEnum = RubberBarcodeScanEnum.NotScanning;
            MeteringEnum = MeteringEnum.WaitMetering;
            // Section is not part of this reset and keeps its value after Dispose.
            Sequence = 0;
            SetValue = 0;
            // StartTime becomes the current time, not the DateTime default, so a reset step
            // reports when it was reset. This assignment raises no notification.
            StartTime = DateTime.Now;
            BarcodeErrorMessage = "";
            MaterialBarcode = "";
            BarcodeWeight = "";
        }
    }
}
