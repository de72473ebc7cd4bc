using System;

namespace ControllerModel
{
    /// <summary>
    /// 混合机完成模型
    /// </summary>
    public class WorkOrderCompletionModel
    {

        /// <summary>
        /// 工单流ID
        /// </summary>
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// 批次
        /// </summary>
        public int Batch { get; set; }

        /// <summary>
        /// 产出物的公斤数
        /// </summary>
        public Decimal BatchWeight { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
