/*
 * Holds twelve on/off valve flags for data binding. Each property setter stores the new value and
 * then raises PropertyChanged with that property's name, so a bound view refreshes only that
 * valve. All flags start false.
 */
using System;
using System.ComponentModel;


namespace AutoScale.Forms.Manual
{
    public class ValveNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Subscribers such as WPF bindings attach here; the event stays null until someone
        /// subscribes, which OnPropertyChanged checks for.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = null;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached; with no subscribers a
        /// setter just stores the value. The name passed must match the property name exactly, or a
        /// binding listening for that property will not update.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #region 标定阀
        /// <summary>
        /// The twelve valves repeat one pattern: a backing field initialized to false and a
        /// property whose setter notifies on every assignment, even when the new value equals the
        /// old one, so writing the same state twice raises two events.
        /// </summary>
        private bool _Valve_01 = false;
        public bool Valve_01
        {
            get
            {
                return this._Valve_01;
            }
            set
            {
                this._Valve_01 = value;
                // Notification runs after the field is written, so a handler that reads Valve_01
                // sees the new value.
                OnPropertyChanged("Valve_01");
            }
        }

        private bool _Valve_02 = false;
        public bool Valve_02
        {
            get
            {
                return this._Valve_02;
            }
            set
            {
                this._Valve_02 = value;
                OnPropertyChanged("Valve_02");
            }
        }

        private bool _Valve_03 = false;
        public bool Valve_03
        {
            get
            {
                return this._Valve_03;
            }
            set
            {
                this._Valve_03 = value;
                OnPropertyChanged("Valve_03");
            }
        }

        private bool _Valve_04 = false;
        public bool Valve_04
        {
            get
            {
                return this._Valve_04;
            }
            set
            {
                this._Valve_04 = value;
                OnPropertyChanged("Valve_04");
            }
        }

        private bool _Valve_05 = false;
        public bool Valve_05
        {
            get
            {
                return this._Valve_05;
            }
            set
            {
                this._Valve_05 = value;
                OnPropertyChanged("Valve_05");
            }
        }

        private bool _Valve_06 = false;
        public bool Valve_06
        {
            get
            {
                return this._Valve_06;
            }
            set
            {
                this._Valve_06 = value;
                OnPropertyChanged("Valve_06");
            }
        }

        private bool _Valve_07 = false;
        public bool Valve_07
        {
            get
            {
                return this._Valve_07;
            }
            set
            {
                this._Valve_07 = value;
                OnPropertyChanged("Valve_07");
            }
        }

        private bool _Valve_08 = false;
        public bool Valve_08
        {
            get
            {
                return this._Valve_08;
            }
            set
            {
                this._Valve_08 = value;
                OnPropertyChanged("Valve_08");
            }
        }

        private bool _Valve_09 = false;
        public bool Valve_09
        {
            get
            {
                return this._Valve_09;
            }
            set
            {
                this._Valve_09 = value;
                OnPropertyChanged("Valve_09");
            }
        }

        private bool _Valve_10 = false;
        public bool Valve_10
        {
            get
            {
                return this._Valve_10;
            }
            set
            {
                this._Valve_10 = value;
                OnPropertyChanged("Valve_10");
            }
        }

        private bool _Valve_11 = false;
        public bool Valve_11
        {
            get
            {
                return this._Valve_11;
            }
            set
            {
                this._Valve_11 = value;
                OnPropertyChanged("Valve_11");
            }
        }

        private bool _Valve_12 = false;
        public bool Valve_12
        {
            get
            {
                return this._Valve_12;
            }
            set
            {
                this._Valve_12 = value;
                // Valve_12 is the last flag; a further valve needs its own field, property and
                // matching name string in this same pattern.
                OnPropertyChanged("Valve_12");
            }
        }
        #endregion

        public void Dispose()
        {

        }
    }
}
