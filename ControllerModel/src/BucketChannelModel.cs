/*
 * Tracks one weighing bucket's link to a receiving channel and its place on the line, and raises
 * PropertyChanged so listeners see changes. Only AreaNo, BucketNo, LineNo and ScaleType raise the
 * event. The setters of BucketChannel, PlcBucketNo, ChannelNo and BucketStatus are silent, so a
 * change to those reaches no listener.
 */
using System.ComponentModel;

namespace ControllerModel
{
    /// <summary>
    /// 桶与称量通道Model
    /// </summary>
    public class BucketChannelModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Each name equals the matching property name, so a PropertyChanged handler can compare
        /// e.PropertyName against these constants; if a property is renamed, its constant must
        /// change with it.
        /// </summary>
        public const string BucketChannelRedisName = "BucketChannel";
        public const string AreaNoRedisName = "AreaNo";
        public const string BucketNoRedisName = "BucketNo";
        public const string PlcBucketNoRedisName = "PlcBucketNo";
        public const string ChannelNoRedisName = "ChannelNo";
        public const string BucketStatusRedisName = "BucketStatus";
        public const string LineNoRedisName = "LineNo";
        public const string ScaleTypeRedisName = "ScaleType";

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name and does nothing when no handler is attached,
        /// so with no subscriber a setter only stores the value.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// 称量桶内部编号
        /// </summary>
        public string BucketChannel { get; set; }
        /// <summary>
        /// Starts at 0, and the setter raises a notice on every set, even when the new value equals
        /// the old one.
        /// </summary>
        private int _AreaNo = 0;
        /// <summary>
        /// 区域编号
        /// </summary>
        public int AreaNo
        {
            get { return _AreaNo; }
            set
            {
                _AreaNo = value;
                OnPropertyChanged(AreaNoRedisName);
            }
        }

        private string _BucketNo;
        /// <summary>
        /// 称量桶编号
        /// </summary>
        public string BucketNo
        {
            get { return _BucketNo; }
            set
            {
                _BucketNo = value;
                OnPropertyChanged(BucketNoRedisName);
            }
        }

        /// <summary>
        /// PLC存储的内部编号
        /// </summary>
        public int PlcBucketNo { get; set; }


        /// <summary>
        /// 接料口编号
        /// </summary>
        public int ChannelNo { get; set; }
        /// <summary>
        /// 称量桶状态 0：空闲 1：等待称量 2：称量中 3：完成称量 4：等待接料 5：正在接料  6：完成接料
        /// </summary>
        public int BucketStatus { get; set; }
        private int _LineNo = 0;
        /// <summary>
        /// 接配方线体号
        /// </summary>
        public int LineNo
        {
            get { return _LineNo; }
            set
            {
                _LineNo = value;
                OnPropertyChanged(LineNoRedisName);
            }
        }
        /// <summary>
        /// The default 0 is neither of the two documented scale types, so an unset instance matches
        /// no scale.
        /// </summary>
        private int _ScaleType = 0;
        /// <summary>
        /// 1 总分秤
        /// 2 手动称
        /// </summary>
        public int ScaleType
        {
            get { return _ScaleType; }
            set
            {
                _ScaleType = value;
                OnPropertyChanged(ScaleTypeRedisName);
            }
        }
    }
}
