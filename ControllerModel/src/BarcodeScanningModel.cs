/*
 * Tells where a scanned barcode belongs: the channel type (1 manual scale, 2 automatic discharge)
 * and the bucket, kept both as a number and as a string.
 */
namespace ControllerModel
{
    public class BarcodeScanningModel
    {
        /// <summary>
        /// 通道类型 1手动称2自动放料
        /// </summary>
        public int ChannelType { get; set; }

        /// <summary>
        /// 称量桶编号
        /// </summary>
        public int BucketNo { get; set; }
        /// <summary>
        /// 称量桶编号2
        /// </summary>
        public string BucketNo2 { get; set; }
    }
}
