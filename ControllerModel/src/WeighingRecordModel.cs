/*
 * Carries one weighing event: work order and batch, scale, channel and step, the weighed value,
 * bucket and bucket group, area, material and barcode, measurement index, a last-addition flag,
 * start time as text, high and low speed discharge times, the operator, and for a linked process
 * the previous work order and batch. None of it is validated.
 */
namespace ControllerModel
{
    /// <summary>
    /// ScaleNo is a string and BucketNo an int here, while BucketChannelModel keeps BucketNo as a
    /// string, so moving values between them needs conversion.
    /// </summary>
    public class WeighingRecordModel
    {
        /// <summary>
        /// 工序流水号,暂时和批次号一样
        /// </summary>
        public string WorkOrderNo{ get; set; }

        /// <summary>
        /// 称量机台编号
        /// </summary>
        public string ScaleNo{ get; set; }

        /// <summary>
        /// 加料口编号
        /// </summary>
        public int ChannelNo{ get; set; }

        /// <summary>
        /// 工单下发批次
        /// </summary>
        public int Batch{ get; set; }

        /// <summary>
        /// 步序号
        /// </summary>
        public int StepNo{ get; set; }

        /// <summary>
        /// 称重值
        /// </summary>
        public double WeighingValue{ get; set; }
        /// <summary>
        /// 称量桶编号
        /// </summary>
        public int BucketNo{ get; set; }
        /// <summary>
        /// 同时接料的称桶分组
        /// </summary>
        public string BucketGroupNo{ get; set; }
        /// <summary>
        /// 区域编号
        /// </summary>
        public int AreaNo{ get; set; }

        /// <summary>
        /// 物料编号
        /// </summary>
        public string MaterialNo{ get; set; }

        /// <summary>
        /// 投入物料唯一条码
        /// </summary>
        public string Barcode{ get; set; }

        /// <summary>
        /// 测量点号
        /// </summary>
        public int MeasurementIndex{ get; set; }

        /// <summary>
        /// 是否为最后一次加料序列
        /// </summary>
        public bool isLastMeter{ get; set; }

        /// <summary>
        /// 称量开始时间
        /// </summary>
        public string StartTime { get; set; }
        /// <summary>
        /// 高速加料出料时间
        /// </summary>
        public int HighSpeedTime { get; set; }
        /// <summary>
        /// 低速加料出料时间
        /// </summary>
        public int LowSpeedTime { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        public string OperatorID { get; set; }
        /// <summary>
        /// 联动工序 条码称量时 关联的上一个工序流
        /// </summary>
        public string PreWorkOrderNo { get; set; }
        /// <summary>
        /// Pairs with PreWorkOrderNo, and when no earlier work order is set it stays 0 while
        /// PreWorkOrderNo stays null.
        /// </summary>
        public int PreBatch { get; set; }
    }
}
