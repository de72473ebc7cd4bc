/*
 * Defines binding models for bucket drive and valve states, a single boolean flag, and a set of
 * other valves. Every setter raises PropertyChanged on each assignment, even when the value is
 * unchanged, so bound controls refresh whenever a state is written. BucketRealValueNotify builds
 * twelve bucket models numbered 1 to 12. Dispose on the bucket and flag models resets flags
 * through the setters, so listeners see the reset.
 */
using ControllerModel;
using System;

namespace AutoScale.Forms.Manual
{
    /// <summary>
    /// Holds one bucket's live flags plus its PLC bucket number and area number; each property's
    /// name is passed as a literal string when notifying.
    /// </summary>
    public class BucketRealTimeValueNotify : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private bool _HighSpeed = false;
        private bool _LowSpeed = false;
        private bool _Vibration = false;
        private bool _AbsorbingMaterialValve = false;
        private bool _AbsorbingMaterialValveSetting_01 = false;
        private bool _AbsorbingMaterialValveSetting_02 = false;
        private bool _AbsorbingMaterialValveSetting_03 = false;
        private int _PLCBucketNo = 0;
        private int _AreaNo = 0;
        /// <summary>
        /// BucketNo is set without notification, because it is a plain auto-property.
        /// </summary>
        public BucketRealTimeValueNotify(int BucketNo)
        {
            this.BucketNo = BucketNo;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when there are subscribers. The string passed must equal the bound
        /// property's name, or bindings on that property do not update.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Fixed at construction by BucketRealValueNotify to the slot's suffix number.
        /// </summary>
        public int BucketNo { get; set; }

        public bool HighSpeed {
            get { return _HighSpeed; }
            set
            {
                // The comparison guards only the assignment; the event below fires on every set,
                // so writing the same value still refreshes bindings. The other setters in this
                // class follow the same pattern.
                if (_HighSpeed != value)
                {
                    _HighSpeed = value;
                }
                OnPropertyChanged("HighSpeed");
            }
        }

        public bool LowSpeed {
            get { return _LowSpeed; }
            set
            {
                if (_LowSpeed != value)
                {
                    _LowSpeed = value;
                }
                OnPropertyChanged("LowSpeed");
            }
        }

        public bool Vibration{
            get { return _Vibration; }
            set
            {
                if (_Vibration != value)
                {
                    _Vibration = value;
                }
                OnPropertyChanged("Vibration");
            }
        }

        public bool AbsorbingMaterialValve
        {
            get { return _AbsorbingMaterialValve; }
            set
            {
                if (_AbsorbingMaterialValve != value)
                {
                    _AbsorbingMaterialValve = value;
                }
                OnPropertyChanged("AbsorbingMaterialValve");
            }
        }

        public bool AbsorbingMaterialValveSetting_01
        {
            get { return _AbsorbingMaterialValveSetting_01; }
            set
            {
                if (_AbsorbingMaterialValveSetting_01 != value)
                {
                    _AbsorbingMaterialValveSetting_01 = value;
                }
                OnPropertyChanged("AbsorbingMaterialValveSetting_01");
            }
        }


        public bool AbsorbingMaterialValveSetting_02
        {
            get { return _AbsorbingMaterialValveSetting_02; }
            set
            {
                if (_AbsorbingMaterialValveSetting_02 != value)
                {
                    _AbsorbingMaterialValveSetting_02 = value;
                }
                OnPropertyChanged("AbsorbingMaterialValveSetting_02");
            }
        }


        public bool AbsorbingMaterialValveSetting_03
        {
            get { return _AbsorbingMaterialValveSetting_03; }
            set
            {
                if (_AbsorbingMaterialValveSetting_03 != value)
                {
                    _AbsorbingMaterialValveSetting_03 = value;
                }
                OnPropertyChanged("AbsorbingMaterialValveSetting_03");
            }
        }

        public int PLCBucketNo
        {
            get { return _PLCBucketNo; }
            set
            {
                if (_PLCBucketNo != value)
                {
                    _PLCBucketNo = value;
                }

                OnPropertyChanged("PLCBucketNo");
            }
        }

        public int AreaNo
        {
            get { return _AreaNo; }
            set
            {
                if (_AreaNo != value)
                {
                    _AreaNo = value;
                }
                OnPropertyChanged("AreaNo");
            }
        }
        /// <summary>
        /// Resets only HighSpeed, LowSpeed, Vibration and AbsorbingMaterialValve, each through its
        /// setter so that subscribers are notified. The valve settings, PLCBucketNo and AreaNo keep
        /// their values, and subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            HighSpeed = false;
            LowSpeed = false;
            Vibration = false;
            AbsorbingMaterialValve = false;
        }
    }
    /// <summary>
    /// Holds twelve bucket models in fixed properties whose suffix equals the BucketNo given to
    /// each at construction.
    /// </summary>
    public class BucketRealValueNotify
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_01 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_02 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_03 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_04 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_05 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_06 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_07 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_08 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_09 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_10 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_11 { get; set; }
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_12 { get; set; }

        /// <summary>
        /// All twelve are created here, so none is null after construction. Replacing one later
        /// through its setter raises no event, so bindings to the old instance stay on it.
        /// </summary>
        public BucketRealValueNotify()
        {
            BucketRealTimeValueNotify_NO_01 = new BucketRealTimeValueNotify(1);
            BucketRealTimeValueNotify_NO_02 = new BucketRealTimeValueNotify(2);
            BucketRealTimeValueNotify_NO_03 = new BucketRealTimeValueNotify(3);
            BucketRealTimeValueNotify_NO_04 = new BucketRealTimeValueNotify(4);
            BucketRealTimeValueNotify_NO_05 = new BucketRealTimeValueNotify(5);
            BucketRealTimeValueNotify_NO_06 = new BucketRealTimeValueNotify(6);
            BucketRealTimeValueNotify_NO_07 = new BucketRealTimeValueNotify(7);
            BucketRealTimeValueNotify_NO_08 = new BucketRealTimeValueNotify(8);
            BucketRealTimeValueNotify_NO_09 = new BucketRealTimeValueNotify(9);
            BucketRealTimeValueNotify_NO_10 = new BucketRealTimeValueNotify(10);
            BucketRealTimeValueNotify_NO_11 = new BucketRealTimeValueNotify(11);
            BucketRealTimeValueNotify_NO_12 = new BucketRealTimeValueNotify(12);
        }
    }

    /// <summary>
    /// Wraps one boolean for binding. Dispose sets it to false through the setter, so subscribers
    /// see the reset and stay attached.
    /// </summary>
    public class FlagStateNotify : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private bool _Value = false;
        public bool Value {
            get { return _Value; }
            set
            {
                // As in the bucket model, the event is raised even when the new value equals the
                // old one.
                if (_Value != value)
                {
                    _Value = value;
                }
                OnPropertyChanged("Value");
            }
        }

        public void Dispose()
        {
            Value = false;
        }
    }

    /// <summary>
    /// Setters here assign without comparing and always notify, so the outcome matches the other
    /// models: every write raises PropertyChanged.
    /// </summary>
    public class OtherValveNotify : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The backing fields are public, and writing them directly changes the state without
        /// raising PropertyChanged.
        /// </summary>
        public bool _AirMachine = false;
        public bool AirMachine
        {
            get { return _AirMachine; }
            set {
                _AirMachine = value;
                OnPropertyChanged("AirMachine");
            }
        }

        public bool _BlowdownValve = false;
        public bool BlowdownValve
        {
            get { return _BlowdownValve; }
            set
            {
                _BlowdownValve = value;
                OnPropertyChanged("BlowdownValve");
            }
        }

        public bool _RelayTankBlowdownValve = false;
        public bool RelayTankBlowdownValve
        {
            get { return _RelayTankBlowdownValve; }
            set
            {
                _RelayTankBlowdownValve = value;
                OnPropertyChanged("RelayTankBlowdownValve");
            }
        }

        public bool _AirBlowingValveForLiquid = false;
        public bool AirBlowingValveForLiquid
        {
            get { return _AirBlowingValveForLiquid; }
            set
            {
                _AirBlowingValveForLiquid = value;
                OnPropertyChanged("AirBlowingValveForLiquid");
            }
        }

        public bool _ValveToA_P = false;
        public bool ValveToA_P
        {
            get { return _ValveToA_P; }
            set
            {
                _ValveToA_P = value;
                OnPropertyChanged("ValveToA_P");
            }
        }

        public bool _ValveToB_P = false;
        public bool ValveToB_P
        {
            get { return _ValveToB_P; }
            set
            {
                _ValveToB_P = value;
                OnPropertyChanged("ValveToB_P");
            }
        }

        public bool _ValveToA_L = false;
        public bool ValveToA_L
        {
            get { return _ValveToA_L; }
            set
            {
                _ValveToA_L = value;
                OnPropertyChanged("ValveToA_L");
            }
        }

        public bool _ValveToB_L = false;
        public bool ValveToB_L
        {
            get { return _ValveToB_L; }
            set
            {
                _ValveToB_L = value;
                OnPropertyChanged("ValveToB_L");
            }
        }
        /// <summary>
        /// Leaves all valve states and subscribers as they are.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
