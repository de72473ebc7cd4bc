/*
 * Holds one mixer's setpoint and actual readings (temperature, pressure, speed, time, current and
 * power) as bindable decimal values. Each setter stores its value and then raises PropertyChanged
 * with the property's name, so a WPF binding refreshes the matching display field. OrderRank and
 * OrderRankTimeSpan are plain auto-properties and raise no change event. Dispose does not release
 * resources: it sets the ten readings back to zero through their setters, so bound views show 0
 * and the object stays usable.
 */
namespace ScreenMonitor.MModule.cControl
{
    using System;
    using System.ComponentModel;

    public class MixerRealTimeParameterNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Backing fields start at the decimal default of 0, so a new instance shows zeros until
        /// the first reading is assigned.
        /// </summary>
        private decimal _SetTemp;
        private decimal _ActTemp;
        private decimal _SetPressure;
        private decimal _ActPressure;
        private decimal _SetSpeed;
        private decimal _ActSpeed;
        private decimal _SetTime;
        private decimal _ActTime;
        private decimal _ActCurrent;
        private decimal _ActPower;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached; with no subscriber the call does
        /// nothing. The string passed must equal the property name exactly, because bindings look
        /// up the changed property by that name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Assigning this or OrderRank raises no change event, so a binding to them shows only the
        /// value present when the binding first read it.
        /// </summary>
        public TimeSpan OrderRankTimeSpan { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int OrderRank { get; set; }
        /// <summary>
        /// 炼胶工艺曲线温度
        /// </summary>
        public decimal SetTemp
        {
            get
            {
                return this._SetTemp;
            }
            set
            {
                // The event fires on every assignment, even when the value is unchanged, so
                // writing the same reading twice refreshes bound views twice.
                this._SetTemp = value;
                this.OnPropertyChanged("SetTemp");
            }
        }

        /// <summary>
        /// 炼胶实际温度
        /// </summary>
        public decimal ActTemp
        {
            get
            {
                return this._ActTemp;
            }
            set
            {
                this._ActTemp = value;
                this.OnPropertyChanged("ActTemp");
            }
        }

        /// <summary>
        /// 炼胶工艺曲线压力
        /// </summary>
        public decimal SetPressure
        {
            get
            {
                return this._SetPressure;
            }
            set
            {
                this._SetPressure = value;
                this.OnPropertyChanged("SetPressure");
            }
        }

        /// <summary>
        /// 压砣位置
        /// </summary>
        public decimal ActPressure
        {
            get
            {
                return this._ActPressure;
            }
            set
            {
                this._ActPressure = value;
                this.OnPropertyChanged("ActPressure");
            }
        }

        /// <summary>
        /// 炼胶工艺曲线转速
        /// </summary>
        public decimal SetSpeed
        {
            get
            {
                return this._SetSpeed;
            }
            set
            {
                this._SetSpeed = value;
                this.OnPropertyChanged("SetSpeed");
            }
        }
        /// <summary>
        /// 密炼转速
        /// </summary>
        public decimal ActSpeed
        {
            get
            {
                return this._ActSpeed;
            }
            set
            {
                this._ActSpeed = value;
                this.OnPropertyChanged("ActSpeed");
            }
        }

        /// <summary>
        /// 炼胶工艺曲线时间
        /// </summary>
        public decimal SetTime
        {
            get
            {
                return this._SetTime;
            }
            set
            {
                this._SetTime = value;
                this.OnPropertyChanged("SetTime");
            }
        }
        /// <summary>
        /// 混炼用时
        /// </summary>
        public decimal ActTime
        {
            get
            {
                return this._ActTime;
            }
            set
            {
                this._ActTime = value;
                this.OnPropertyChanged("ActTime");
            }
        }
        /// <summary>
        /// 混炼电流
        /// </summary>
        public decimal ActCurrent
        {
            get
            {
                return this._ActCurrent;
            }
            set
            {
                this._ActCurrent = value;
                this.OnPropertyChanged("ActCurrent");
            }
        }
        /// <summary>
        /// 混炼电压
        /// </summary>
        public decimal ActPower
        {
            get
            {
                return this._ActPower;
            }
            set
            {
                this._ActPower = value;
                this.OnPropertyChanged("ActPower");
            }
        }

        /// <summary>
        /// Each reset goes through the public setter, so ten change events fire in turn and bound
        /// fields drop to 0. OrderRank and OrderRankTimeSpan keep their values.
        /// </summary>
        public void Dispose()
        {
            SetTemp = 0;
            ActTemp = 0;
            SetPressure = 0;
            ActPressure = 0;
            SetSpeed = 0;
            ActSpeed = 0;

            SetTime = 0;
            ActTime = 0;

            ActCurrent = 0;
            ActPower = 0;
        }
    }
}
