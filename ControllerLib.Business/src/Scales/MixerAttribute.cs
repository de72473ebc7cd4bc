/*
 * Holds five boolean status flags for a mixer and tells listeners through INotifyPropertyChanged
 * when each one is set, so a bound UI or other observer can follow the running, ready, paused,
 * automatic and PLC-error states.
 */
using System;
using System.Data.Common;

namespace ControllerLib.Business.Scales
{
    public class MixerAttribute : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 通知属性值发生变化
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 通知属性值发生变化
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Skips raising when nobody has subscribed, since invoking a null delegate would
            // throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        private bool _Running = false;
        public bool Running
        {
            get
            {
                return _Running;
            }

            set
            {
                if (_Running != value)
                {
                    _Running = value;

                }
                // Unlike the other flags, Running raises the notification on every assignment,
                // even when the value is unchanged, so writing true twice notifies twice.
                OnPropertyChanged("Running");
            }
        }

        private bool _Ready = false;
        public bool Ready
        {
            get
            {
                return _Ready;
            }

            set
            {
                // Raises PropertyChanged only when the value actually changes; Pause, Auto and
                // PLCError follow the same pattern.
                if (_Ready != value)
                {
                    _Ready = value;
                    OnPropertyChanged("Ready");
                }
            }
        }
        private bool _Pause = false;
        public bool Pause
        {
            get
            {
                return _Pause;
            }

            set
            {
                if (_Pause != value)
                {
                    _Pause = value;
                    OnPropertyChanged("Pause");
                }
            }
        }
        private bool _Auto = false;
        public bool Auto
        {
            get
            {
                return _Auto;
            }

            set
            {
                if (_Auto != value)
                {
                    _Auto = value;
                    OnPropertyChanged("Auto");
                }
            }
        }
        /// <summary>
        /// Starts as true, so the flag reports an error until something sets it to false.
        /// </summary>
        private bool _PLCError = true;
        public bool PLCError
        {
            get
            {
                return _PLCError;
            }

            set
            {
                if (_PLCError != value)
                {
                    _PLCError = value;
                    OnPropertyChanged("PLCError");
                }
            }
        }
        public void Dispose()
        {
        }
    }
}
