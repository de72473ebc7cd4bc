/*
 * Carries one collected process attribute for a work order and batch on a given line and machine:
 * its code, display name and value. The value is a string whatever its kind.
 */
using System;

namespace ControllerModel
{
    /// <summary>
    /// CreateTime and StrCreateTime are separate properties with no link between them, so both must
    /// be filled to agree.
    /// </summary>
    public class ProcessDataCollectionModel
    {
        /// <summary>
        /// 工序流唯一标识
        /// </summary>
        public string WorkOrderNo{ get; set; }

        /// <summary>
        /// 产线编号
        /// </summary>
        public int LineID{ get; set; }

        /// <summary>
        /// 机台编号
        /// </summary>
        public int MachineID{ get; set; }

        /// <summary>
        /// 工单下发批次
        /// </summary>
        public int Batch{ get; set; }

        /// <summary>
        /// 工序类型,暂时不用
        /// </summary>
        public int ProcessType{ get; set; }

        /// <summary>
        /// 机台类型
        /// </summary>
        public int MachineType{ get; set; }

        /// <summary>
        /// 属性英文名
        /// </summary>
        public string AttributeID{ get; set; }

        /// <summary>
        /// 属性中文名
        /// </summary>
        public string AttributeName{ get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public string AttributeValue{ get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime{ get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string StrCreateTime{ get; set; }
    }
}
