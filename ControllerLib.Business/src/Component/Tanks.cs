/*
 * Models the weighing bins as change-notifying objects. TanksNotify builds a fixed set of 20
 * TankNotify instances and relays each bin's cover-closed signal to its own subscribers. A
 * TankNotify raises bucketCoverClosed when its BucketLock flag changes to false. TanksNotify's
 * private handler then raises BucketCoverClosed with the same channel type and bin number plus a
 * null third argument, so a single subscription there hears about every bin.
 */
using ControllerLib.Business.Model;
using System;
using System.ComponentModel;

namespace ControllerLib.Business.Component
{
    public class TanksNotify : INotifyPropertyChanged
    {
        public TankNotify[] TankNotify;

        public TanksNotify()
        {
            // Array index maps to (ChannelType, BucketNo): indexes 0–11 give type 1 with bins
            // 1–12, and indexes 12–19 give type 3 with bins 1–8. For example, index 12 gives (3,
            // 1) and index 19 gives (3, 8).
            TankNotify = new TankNotify[20];
            for (int i = 0; i < TankNotify.Length; i++)
            {
                if (i < 12)

                {
                    TankNotify[i] = new TankNotify(1, i + 1);
                }
                else
                {
                    TankNotify[i] = new TankNotify(3, i - 11);
                }
                TankNotify[i].bucketCoverClosed += bucketCoverClosed;

            }
        }
        public delegate void BucketCoverClosedEventArgs(int ChannelType, int BucketNO, object obj);
        public event BucketCoverClosedEventArgs BucketCoverClosed;
        /// <summary>
        /// Forwards the tank's arguments unchanged and passes null as the object. The catch
        /// rethrows, so an exception from a subscriber propagates back into the BucketLock setter
        /// that raised it.
        /// </summary>
        private void bucketCoverClosed(int ChannelType, int BucketNo)
        {
            try
            {
                if (BucketCoverClosed != null)
                {
                    BucketCoverClosed(ChannelType, BucketNo, null);
                }
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// 防误开打开
        /// </summary>
        public bool FoolProofingOpen
        {
            get { return _FoolProofingOpen; }
            // Notifies on every assignment, including assignments that leave the value unchanged.
            set
            {
                if (_FoolProofingOpen != value)
                {
                    _FoolProofingOpen = value;
                }
                OnPropertyChanged("FoolProofingOpen");
            }
        }

        bool _FoolProofingOpen = false;

        #region 
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    public class TankNotify : INotifyPropertyChanged, IDisposable
    {

        #region 料仓事件
        public delegate void BucketCoverClosed(int ChannelType, int BucketNo);
        public event BucketCoverClosed bucketCoverClosed;
        /// <summary>
        /// ChannelType and BucketNo identify the bin and are passed with every cover-closed event.
        /// </summary>
        public TankNotify(int ChannelType, int BucketNo)
        {
            this.ChannelType = ChannelType;
            this.BucketNo = BucketNo;
        }
        public int ChannelType { get; set; }
        public int BucketNo { get; set; }
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set
            {
                if (_MaterialNo != value)
                {
                    _MaterialNo = value;
                }
                OnPropertyChanged("MaterialNo");
            }
        }
        string _MaterialNo = "";

        /// <summary>
        /// 称量仓门关闭状态（运行中物料消耗时，定时器扫描一遍秤门关闭状态，对秤门由开到关的状态作处理（见实例））
        /// </summary>
        public bool BucketLock
        {
            get { return _BucketLock; }
            set
            {
                // The event fires only on a change to false: true followed by false raises it
                // once, while false followed by false raises nothing. Listeners run synchronously
                // within the setter, before PropertyChanged.
                if (_BucketLock != value)
                {
                    _BucketLock = value;
                    //仓门关闭事件触发
                    if (value == false)
                    {
                        if (bucketCoverClosed != null)
                        {
                            bucketCoverClosed(ChannelType, BucketNo);
                        }
                    }
                }
                OnPropertyChanged("BucketLock");
            }
        }
        /// <summary>
        /// Because the flag starts false, a first assignment of false fires no event.
        /// </summary>
        bool _BucketLock = false;

        /// <summary>
        /// 称量仓库存
        /// </summary>
        public string BucketStock
        {
            get { return _BucketStock; }
            set
            {
                if (_BucketStock != value)
                {
                    _BucketStock = value;
                }
                OnPropertyChanged("BucketStock");
            }
        }
        string _BucketStock = "";

        /// <summary>
        /// 低料位（该仓物料是否可用）
        /// </summary>
        public bool LowLevel
        {
            get { return _LowLevel; }
            set
            {
                if (_LowLevel != value)
                {
                    _LowLevel = value;
                }
                OnPropertyChanged("LowLevel");
            }
        }
        bool _LowLevel = false;

        /// <summary>
        /// 称量通道号
        /// </summary>
        public string ChannelNo
        {
            get { return _ChannelNo; }
            set
            {
                if (_ChannelNo != value)
                {
                    _ChannelNo = value;
                }
                OnPropertyChanged("ChannelNo");
            }
        }
        string _ChannelNo = "";

        #endregion


        /// <summary>
        /// Resets the bin number and the text fields through their setters, so each one raises
        /// PropertyChanged. ChannelType, BucketLock and existing event subscriptions stay as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            BucketNo = 0;
            MaterialNo = "";
            LowLevel = false;
            BucketStock = "";
            ChannelNo = "";
        }

        #region 
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
