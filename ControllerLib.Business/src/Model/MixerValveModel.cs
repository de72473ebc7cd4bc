/*
 * Holds the on/off state of a mixer's feed door, top ram, discharge door, discharge lock, main
 * motor and pause, as two groups: position feedback flags ending in Enough and a separate group of
 * valve flags. A string property holds a high/low speed output. Each setter stores its value and
 * then raises PropertyChanged on every assignment, even when the value is unchanged, so a layer
 * bound to the model sees every write. The class keeps no state beyond these fields and links none
 * of them, so callers can set them in any order.
 */
using System;
using System.ComponentModel;

namespace ControllerLib.Business.Model
{
    /// <summary>
    /// 炼胶机阀门,按钮状态
    /// </summary>
    public class MixerValveModel : INotifyPropertyChanged, IDisposable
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
            // attached, setters just store the value.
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

        #region 进料门
        //进料门
        /// <summary>
        /// 进料门已经打开到位
        /// </summary>
        private bool _FeedingDoorOpenEnough = false;
        /// <summary>
        /// 进料门已经打开到位
        /// </summary>
        public bool FeedingDoorOpenEnough
        {
            get { return this._FeedingDoorOpenEnough; }
            set
            {
                // The value is stored before notifying, so a handler that reads
                // FeedingDoorOpenEnough sees the new state.
                this._FeedingDoorOpenEnough = value;
                // The notification is not filtered by equality, so writing the same value again
                // still reaches subscribers.
                OnPropertyChanged("FeedingDoorOpenEnough");
            }
        }
        /// <summary>
        /// 进料门已经关闭到位
        /// </summary>
        private bool _FeedingDoorCloseEnough = false;
        /// <summary>
        /// 进料门已经关闭到位
        /// </summary>
        public bool FeedingDoorCloseEnough
        {
            // The open and close feedback flags are independent fields, and nothing here prevents
            // both being true or both false at once. A caller must not treat one as the negation
            // of the other.
            get { return this._FeedingDoorCloseEnough; }
            set
            {
                this._FeedingDoorCloseEnough = value;
                OnPropertyChanged("FeedingDoorCloseEnough");
            }
        }
        #endregion

        #region 上顶栓
        //上顶栓
        /// <summary>
        /// 上顶栓已经伸出到位
        /// </summary>
        private bool _TopRamUpEnough = false;
        /// <summary>
        /// 上顶栓已经伸出到位
        /// </summary>
        public bool TopRamUpEnough
        {
            // The up and middle ram feedback flags are also independent; setting one leaves the
            // other as it was.
            get { return this._TopRamUpEnough; }
            set
            {
                this._TopRamUpEnough = value;
                OnPropertyChanged("TopRamUpEnough");
            }
        }
        /// <summary>
        /// 上顶栓已经回退到位
        /// </summary>
        private bool _TopRamMiddleEnough = false;
        /// <summary>
        /// 上顶栓已经回退到位
        /// </summary>
        public bool TopRamMiddleEnough
        {
            get { return this._TopRamMiddleEnough; }
            set
            {
                this._TopRamMiddleEnough = value;
                OnPropertyChanged("TopRamMiddleEnough");
            }
        }
        #endregion

        #region 卸料门
        //卸料门
        /// <summary>
        /// 卸料门已经打开到位
        /// </summary>
        private bool _OpenDischargeDoorEnough = false;
        /// <summary>
        /// 卸料门已经打开到位
        /// </summary>
        public bool OpenDischargeDoorEnough
        {
            // Discharge door open and close feedback are separate fields with no rule linking
            // them, like the feed door pair.
            get { return this._OpenDischargeDoorEnough; }
            set
            {
                this._OpenDischargeDoorEnough = value;
                OnPropertyChanged("OpenDischargeDoorEnough");
            }
        }
        /// <summary>
        /// 卸料门已经关闭到位
        /// </summary>
        private bool _CloseDischargeDoorEnough = false;
        /// <summary>
        /// 卸料门已经关闭到位
        /// </summary>
        public bool CloseDischargeDoorEnough
        {
            get { return this._CloseDischargeDoorEnough; }
            set
            {
                this._CloseDischargeDoorEnough = value;
                OnPropertyChanged("CloseDischargeDoorEnough");
            }
        }
        #endregion
        /// <summary>
        /// 密炼机为自动操作模式
        /// </summary>
        private bool _MixerControlMode = false;
        /// <summary>
        /// Defaults to false. The field summary describes the true state as automatic operating
        /// mode.
        /// </summary>
        public bool MixerControlMode
        {
            get { return this._MixerControlMode; }
            set
            {
                this._MixerControlMode = value;
                OnPropertyChanged("MixerControlMode");
            }
        }
        /// <summary>
        /// 卸料锁已经到位
        /// </summary>
        private bool _DischargeDoorLockEnough = false;
        /// <summary>
        /// 卸料锁已经到位
        /// </summary>
        public bool DischargeDoorLockEnough
        {
            // The lock and unlock feedback flags are stored separately, so their combination must
            // be checked by the caller.
            get { return this._DischargeDoorLockEnough; }
            set
            {
                this._DischargeDoorLockEnough = value;
                OnPropertyChanged("DischargeDoorLockEnough");
            }
        }
        /// <summary>
        /// 卸料锁已经打开到位
        /// </summary>
        private bool _DischargeDoorUnLockEnough = false;
        /// <summary>
        /// 卸料锁已经打开到位
        /// </summary>
        public bool DischargeDoorUnLockEnough
        {
            get { return this._DischargeDoorUnLockEnough; }
            set
            {
                this._DischargeDoorUnLockEnough = value;
                OnPropertyChanged("DischargeDoorUnLockEnough");
            }
        }
        /// <summary>
        /// 主机停止
        /// </summary>
        private bool _HostMotorStop = false;
        /// <summary>
        /// 主机停止
        /// </summary>
        public bool HostMotorStop
        {
            // Stop and run are two independent flags rather than one motor state, and both start
            // false.
            get { return this._HostMotorStop; }
            set
            {
                this._HostMotorStop = value;
                OnPropertyChanged("HostMotorStop");
            }
        }
        /// <summary>
        /// 主机运行
        /// </summary>
        private bool _HostMotorRun = false;
        /// <summary>
        /// 主机运行
        /// </summary>
        public bool HostMotorRun
        {
            get { return this._HostMotorRun; }
            set
            {
                this._HostMotorRun = value;
                OnPropertyChanged("HostMotorRun");
            }
        }

        #region PLC阀门

        /// <summary>
        /// 暂停
        /// </summary>
        private bool _MixerPause = false;
        /// <summary>
        /// 暂停
        /// </summary>
        public bool MixerPause
        {
            // Defaults to false; setting it only stores the flag and notifies, with no effect on
            // the other fields.
            get { return this._MixerPause; }
            set
            {
                this._MixerPause = value;
                OnPropertyChanged("MixerPause");
            }
        }
        /// <summary>
        /// 进料门打开
        /// </summary>
        private bool _FeedingDoorOpen = false;
        /// <summary>
        /// 进料门打开
        /// </summary>
        public bool FeedingDoorOpen
        {
            // The valve flags in this group are separate from the position feedback flags above,
            // for example FeedingDoorOpen versus FeedingDoorOpenEnough; setting one never changes
            // the other.
            get { return this._FeedingDoorOpen; }
            set
            {
                this._FeedingDoorOpen = value;
                OnPropertyChanged("FeedingDoorOpen");
            }
        }
        /// <summary>
        /// 进料门关闭
        /// </summary>
        private bool _FeedingDoorClose = false;
        /// <summary>
        /// 进料门关闭
        /// </summary>
        public bool FeedingDoorClose
        {
            get { return this._FeedingDoorClose; }
            set
            {
                this._FeedingDoorClose = value;
                OnPropertyChanged("FeedingDoorClose");
            }
        }
        /// <summary>
        /// 上顶栓伸出
        /// </summary>
        private bool _TopRamUp = false;
        /// <summary>
        /// 上顶栓伸出
        /// </summary>
        public bool TopRamUp
        {
            // The retract flag is named TopRamDown, while the matching position feedback above is
            // TopRamMiddleEnough; they are distinct fields.
            get { return this._TopRamUp; }
            set
            {
                this._TopRamUp = value;
                OnPropertyChanged("TopRamUp");
            }
        }
        /// <summary>
        /// 上顶栓回退
        /// </summary>
        private bool _TopRamDown = false;
        /// <summary>
        /// 上顶栓回退
        /// </summary>
        public bool TopRamDown
        {
            get { return this._TopRamDown; }
            set
            {
                this._TopRamDown = value;
                OnPropertyChanged("TopRamDown");
            }
        }
        /// <summary>
        /// 卸料门打开
        /// </summary>
        private bool _OpenDischargeDoor = false;
        /// <summary>
        /// 卸料门打开
        /// </summary>
        public bool OpenDischargeDoor
        {
            get { return this._OpenDischargeDoor; }
            set
            {
                this._OpenDischargeDoor = value;
                OnPropertyChanged("OpenDischargeDoor");
            }
        }
        /// <summary>
        /// 卸料门关闭
        /// </summary>
        private bool _CloseDischargeDoor = false;
        /// <summary>
        /// 卸料门关闭
        /// </summary>
        public bool CloseDischargeDoor
        {
            get { return this._CloseDischargeDoor; }
            set
            {
                this._CloseDischargeDoor = value;
                OnPropertyChanged("CloseDischargeDoor");
            }
        }
        /// <summary>
        /// 卸料锁
        /// </summary>
        private bool _DischargeDoorLock = false;
        /// <summary>
        /// 卸料锁
        /// </summary>
        public bool DischargeDoorLock
        {
            // DischargeDoorLock and DischargeDoorUnLock are two flags rather than one, and both
            // can hold the same value at once.
            get { return this._DischargeDoorLock; }
            set
            {
                this._DischargeDoorLock = value;
                OnPropertyChanged("DischargeDoorLock");
            }
        }
        /// <summary>
        /// 卸料解锁
        /// </summary>
        private bool _DischargeDoorUnLock = false;
        /// <summary>
        /// 卸料解锁
        /// </summary>
        public bool DischargeDoorUnLock
        {
            get { return this._DischargeDoorUnLock; }
            set
            {
                this._DischargeDoorUnLock = value;
                OnPropertyChanged("DischargeDoorUnLock");
            }
        }
        /// <summary>
        /// 正反转
        /// </summary>
        private bool _ReverseOrFallen = false;
        /// <summary>
        /// 正反转
        /// </summary>
        public bool ReverseOrFallen
        {
            // A single flag is used for both directions, and it starts false.
            get { return this._ReverseOrFallen; }
            set
            {
                this._ReverseOrFallen = value;
                OnPropertyChanged("ReverseOrFallen");
            }
        }
        /// <summary>
        /// 压碎
        /// </summary>
        private bool _ExistLatch = false;
        /// <summary>
        /// 压碎
        /// </summary>
        public bool ExistLatch
        {
            get { return this._ExistLatch; }
            set
            {
                this._ExistLatch = value;
                OnPropertyChanged("ExistLatch");
            }
        }
        #endregion

        #region 终炼
        //高速 低速
        /// <summary>
        /// 输出值:高速 低速
        /// </summary>
        private string _HighMixerORBanburyMixer = "0";
        /// <summary>
        /// 输出值:高速 低速
        /// </summary>
        public string HighMixerORBanburyMixer
        {
            // This is a string that starts as "0", not a bool. Any text is accepted, so consumers
            // must compare or parse the string themselves.
            get { return this._HighMixerORBanburyMixer; }
            set
            {
                this._HighMixerORBanburyMixer = value;
                OnPropertyChanged("HighMixerORBanburyMixer");
            }
        }
        #endregion
    }
}
