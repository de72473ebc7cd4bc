/*
 * Holds one line of a recipe as issued for a work order: the recipe and product, the batch with
 * its current target and starting batch, a skip flag, the bin channel, the material, and the set
 * weight with tolerance, drop and actual weight. ChannelNo is a string here but an int in the
 * bucket and weighing models, so values move between them only by conversion.
 */
namespace ControllerModel
{
    /// <summary>
    /// The weights are decimal, so 0.1 plus 0.2 equals 0.3 exactly, unlike the double values in the
    /// weighing recheck record.
    /// </summary>
    public class FormulaDetailModel
    {
        /// <summary>
        /// No member is validated. Numeric members start at 0 and IsJump starts false, so a batch
        /// counts as not skipped unless the flag is set.
        /// </summary>
        public int ID { set; get; }
        public long DenseRank { set; get; }
        /// <summary>
        /// 事业部代码
        /// </summary>
        public string BU_Code { set; get; }
        /// <summary>
        /// 工序唯一流标识
        /// </summary>
        public string WorkOrderNo { set; get; }
        /// <summary>
        /// 配方编号
        /// </summary>
        public string FormulaNo { set; get; }
        /// <summary>
        /// 配方名称
        /// </summary>
        public string FormulaName { set; get; }
        /// <summary>
        /// 产品编号
        /// </summary>
        public string ProductNo { set; get; }
        /// <summary>
        /// 批次
        /// </summary>
        public int Batch { set; get; }
        /// <summary>
        /// 当前批次目标批次
        /// </summary>
        public int CurrentBatch { set; get; }
        /// <summary>
        /// 当前批次起始批次
        /// </summary>
        public int StartBatch { set; get; }
        /// <summary>
        /// 必须跳过的批次
        /// </summary>
        public bool IsJump { set; get; }
        /// <summary>
        /// 料仓编号
        /// </summary>
        public string ChannelNo { set; get; }
        /// <summary>
        /// 原料编号
        /// </summary>
        public string MaterialNo { set; get; }
        /// <summary>
        /// 原料名称
        /// </summary>
        public string MaterialName { set; get; }
        /// <summary>
        /// 设定值
        /// </summary>
        public decimal SetValue { set; get; }
        /// <summary>
        /// 公差
        /// </summary>
        public decimal Tolerance { set; get; }
        /// <summary>
        /// 落差
        /// </summary>
        public decimal Drop { set; get; }
        /// <summary>
        /// 实重
        /// </summary>
        public decimal ActualValue { set; get; }
        /// <summary>
        /// 混合线体
        /// </summary>
        public int LineNo { set; get; }
    }
}
