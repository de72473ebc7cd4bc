/*
 * Holds the machine and weighing-station status flags that a WPF view binds to, each one a
 * property whose setter raises PropertyChanged. Two setter patterns are mixed here. FactoryDog,
 * Running, Scram, ResetComplete and Loading notify on every assignment, while all the other
 * properties notify only when the value actually changes, so a poller that keeps writing the same
 * value refreshes bindings only for the first group. Scram also raises ValueChange when its value
 * really changes, which lets non-UI code react to it.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace ControllerLib.Business.Component
{
    public   class SystemState : INotifyPropertyChanged,IDisposable
    {

        #region 字段、属性
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when there is a subscriber; the string passed in must match
        /// the property name exactly, or bound views will not update.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 工厂狗
        /// </summary>
        public Visibility FactoryDog
        {
            get { return _FactoryDog; }
            // Typed as Visibility so a view can bind it directly without a converter.
            set
            {
                // The stored value is replaced only when it differs, but the notification below
                // runs regardless.
                if (_FactoryDog != value)
                {
                    _FactoryDog = value;
                }
                OnPropertyChanged("FactoryDog");
            }
        }
        Visibility _FactoryDog = Visibility.Collapsed;

        /// <summary>
        /// 运行中
        /// </summary>
        public bool Running
        {
            get { return _Running; }
            set
            {
                if (_Running != value)
                {
                    _Running = value;
                }
                // Notifies on every assignment, unlike Ready and most of the flags that follow.
                OnPropertyChanged("Running");
            }
        }
        bool _Running = false;

        /// <summary>
        /// 已就绪
        /// </summary>
        public bool Ready
        {
            get { return _Ready; }
            set
            {
                if (_Ready != value)
                {
                    _Ready = value;
                    // Ready, Pause, Auto, Manual, Loacl and Remote notify only on a real change,
                    // so assigning the current value again raises nothing.
                    OnPropertyChanged("Ready");
                }
            }
        }
        bool _Ready = false;

        /// <summary>
        /// 暂停
        /// </summary>
        public bool Pause
        {
            get { return _Pause; }
            set
            {
                if (_Pause != value)
                {
                    _Pause = value;
                    OnPropertyChanged("Pause");
                }
            }
        }
        bool _Pause = false;

        /// <summary>
        /// 自动
        /// </summary>
        public bool Auto
        {
            get { return _Auto; }
            set
            {
                if (_Auto != value)
                {
                    _Auto = value;
                    OnPropertyChanged("Auto");
                }
            }
        }
        bool _Auto = false;

        /// <summary>
        /// 手动
        /// </summary>
        public bool Manual
        {
            get { return _Manual; }
            set
            {
                // Auto and Manual are separate flags, so setting one does not clear the other.
                if (_Manual != value)
                {
                    _Manual = value;
                    OnPropertyChanged("Manual");
                }
            }
        }
        bool _Manual = false;

        /// <summary>
        /// 本地
        /// </summary>
        public bool Loacl
        {
            get { return _Loacl; }
            set
            {
                if (_Loacl != value)
                {
                    _Loacl = value;
                    OnPropertyChanged("Loacl");
                }
            }
        }
        bool _Loacl = false;

        /// <summary>
        /// 远程
        /// </summary>
        public bool Remote
        {
            get { return _Remote; }
            set
            {
                if (_Remote != value)
                {
                    // Independent of Loacl: nothing in this class keeps the two from being true at
                    // the same time.
                    _Remote = value;
                    OnPropertyChanged("Remote");
                }
            }
        }
        bool _Remote = false;

        /// <summary>
        /// 急停
        /// </summary>
        public bool Scram
        {
            get { return _Scram; }
            set
            {
                if (_Scram != value)
                {
                    // ValueChange fires only on a real change, and before PropertyChanged. It
                    // passes "Scram" and the new value boxed as object. PropertyChanged then fires
                    // on every assignment, so assigning true twice reaches bindings twice but
                    // reaches ValueChange subscribers only once.
                    _Scram = value;
                    if (ValueChange != null)
                    {
                        ValueChange("Scram", value);
                    }
                }
                OnPropertyChanged("Scram");
            }
        }
        bool _Scram = false;

        /// <summary>
        /// 复位完成
        /// </summary>
        public bool ResetComplete
        {
            get { return _ResetComplete; }
            set
            {
                if (_ResetComplete != value)
                {
                    _ResetComplete = value;
                }
                // Like Running and Loading, this notifies on every assignment, so rewriting the
                // same value still refreshes bindings.
                OnPropertyChanged("ResetComplete");
            }
        }
        /// <summary>
        /// Starts true, so the reset is reported as complete before any update arrives.
        /// </summary>
        bool _ResetComplete = true;

        /// <summary>
        /// 称量物料中
        /// </summary>
        public bool Loading
        {
            get { return _Loading; }
            set
            {
                if (_Loading != value)
                {
                    _Loading = value;
                }
                OnPropertyChanged("Loading");
            }
        }
        bool _Loading = false;

        /// <summary>
        /// PLC是否报警
        /// </summary>
        public bool PLCError
        {
            get { return _PLCError; }
            set
            {
                if (_PLCError != value)
                {
                    _PLCError = value;
                    OnPropertyChanged("PLCError");
                }
            }
        }
        /// <summary>
        /// Starts true, so an alarm is reported until the first update sets it false.
        /// </summary>
        bool _PLCError = true;

      

       

       

        /// <summary>
        /// 与配料单元通讯是否正常
        /// </summary>
        public bool AreaLinkOk
        {
            get { return _AreaLinkOk; }
            set
            {
                if (_AreaLinkOk != value)
                {
                    _AreaLinkOk = value;
                    OnPropertyChanged("AreaLinkOk");
                }
            }
        }
        /// <summary>
        /// Link state and area state both start false, so the unit reads as not connected and not
        /// OK until it is updated.
        /// </summary>
        bool _AreaLinkOk = false;

        /// <summary>
        /// 配料单元状态是否正常
        /// </summary>
        public bool AreaOk
        {
            get { return _AreaOk; }
            set
            {
                if (_AreaOk != value)
                {
                    _AreaOk = value;
                    OnPropertyChanged("AreaOk");
                }
            }
        }
        bool _AreaOk = false;

        #endregion
        

        /// <summary>
        /// 胶料称量去打铃
        /// </summary>
        public bool ACallLight
        {
            get { return _ACallLight; }
            set
            {
                // Each of the A and B indicator flags below uses this notify-on-change setter and
                // starts false.
                if (_ACallLight != value)
                {
                    _ACallLight = value;
                    OnPropertyChanged("ACallLight");
                }
            }
        }
        bool _ACallLight = false;

        /// <summary>
        /// 炭黑称量去打铃
        /// </summary>
        public bool BCallLight
        {
            get { return _BCallLight; }
            set
            {
                if (_BCallLight != value)
                {
                    _BCallLight = value;
                    OnPropertyChanged("BCallLight");
                }
            }
        }
        bool _BCallLight = false;

        /// <summary>
        /// 胶料称量可加料指示
        /// </summary>
        public bool AMeteringlLight
        {
            get { return _AMeteringlLight; }
            set
            {
                if (_AMeteringlLight != value)
                {
                    _AMeteringlLight = value;
                    OnPropertyChanged("AMeteringlLight");
                }
            }
        }
        bool _AMeteringlLight = false;

        /// <summary>
        /// 炭黑称量可加料指示
        /// </summary>
        public bool BMeteringlLight
        {
            get { return _BMeteringlLight; }
            set
            {
                if (_BMeteringlLight != value)
                {
                    _BMeteringlLight = value;
                    OnPropertyChanged("BMeteringlLight");
                }
            }
        }
        bool _BMeteringlLight = false;

        /// <summary>
        /// 胶料称量可出料指示
        /// </summary>
        public bool ADischargeLight
        {
            get { return _ADischargeLight; }
            set
            {
                if (_ADischargeLight != value)
                {
                    _ADischargeLight = value;
                    OnPropertyChanged("ADischargeLight");
                }
            }
        }
        bool _ADischargeLight = false;

        /// <summary>
        /// 炭黑称量可出料指示
        /// </summary>
        public bool BDischargeLight
        {
            get { return _BDischargeLight; }
            set
            {
                if (_BDischargeLight != value)
                {
                    _BDischargeLight = value;
                    OnPropertyChanged("BDischargeLight");
                }
            }
        }
        bool _BDischargeLight = false;

        /// <summary>
        /// 胶料称量就绪指示
        /// </summary>
        public bool AReadyLight
        {
            get { return _AReadyLight; }
            set
            {
                if (_AReadyLight != value)
                {
                    _AReadyLight = value;
                    OnPropertyChanged("AReadyLight");
                }
            }
        }
        bool _AReadyLight = false;

        /// <summary>
        /// 炭黑称量就绪指示
        /// </summary>
        public bool BReadyLight
        {
            get { return _BReadyLight; }
            set
            {
                if (_BReadyLight != value)
                {
                    _BReadyLight = value;
                    OnPropertyChanged("BReadyLight");
                }
            }
        }
        bool _BReadyLight = false;

       
        /// <summary>
        /// 远程数据库连接状态
        /// </summary>
        public bool RemoteDatabaseConnection
        {
            get { return _RemoteDatabaseConnection; }
            set
            {
                if (_RemoteDatabaseConnection != value)
                {
                    _RemoteDatabaseConnection = value;
                    // Starts false, so the connection is reported as down until a result is
                    // assigned.
                    OnPropertyChanged("RemoteDatabaseConnection");
                }
            }
        }

        bool _RemoteDatabaseConnection = false;

        
        /// <summary>
        /// 状态更改处理事件
        /// </summary>
        /// <param name="propertyName"></param>
        public delegate void ValueChangeEventArgs(string propertyName,Object Value);
        /// <summary>
        /// Only the Scram setter raises this event here. Handlers receive the property name and the
        /// new value as object, and they run synchronously inside that setter.
        /// </summary>
        public event ValueChangeEventArgs ValueChange;

        /// <summary>
        /// The class holds nothing to release, so calling this has no effect.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
