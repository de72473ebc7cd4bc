/*
 * Holds the manual scale's settings and fills five of them from the ManualScaleConfig section of
 * the XML configuration, reading only its first row. BucketAutoCloseTime and RotateTime are never
 * loaded here and keep whatever the caller set.
 */
using System;

namespace ControllerModel
{
    public class ManualScaleConfigModel
    {
        /// <summary>
        /// 零点值上限
        /// </summary>
        public decimal ZeroUpperlimit { get; set; }
        /// <summary>
        /// 零点值下限
        /// </summary>
        public decimal ZeroLowerlimit { get; set; }
        /// <summary>
        /// 零点值稳定次数
        /// </summary>
        public decimal ZeroStableTimes { get; set; }
        /// <summary>
        /// 重量值稳定次数
        /// </summary>
        public decimal WeightStableTimes { get; set; }
        /// <summary>
        /// 是否手动去皮
        /// </summary>
        public bool IsManualTare { get; set; }
        /// <summary>
        ///  放料后多长时间自动关料门
        /// </summary>
        public decimal BucketAutoCloseTime { get; set; }

        /// <summary>
        /// 放料后多长时间自动旋转平台
        /// </summary>
        public decimal RotateTime { get; set; }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        public void GetManualScaleConfigs()
        {
            try
            {

                // With ratio at 1 the limits stay exactly as read, and only the two zero limits
                // are multiplied by it.
                decimal ratio = 1;
                System.Data.DataTable dt = Common.XMLHelper.GetXmlToDataTable("ManualScaleConfig");
                // No table, or a table with no rows, leaves every property unchanged and raises no
                // error.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // A missing column or non-numeric text throws, and any property assigned
                    // before the failing line keeps its new value.
                    this.ZeroUpperlimit = Convert.ToDecimal(dt.Rows[0]["ZeroUpperlimit"].ToString()) * ratio;
                    this.ZeroLowerlimit = Convert.ToDecimal(dt.Rows[0]["ZeroLowerlimit"].ToString()) * ratio;
                    this.ZeroStableTimes = Convert.ToDecimal(dt.Rows[0]["ZeroStableTimes"].ToString());
                    this.WeightStableTimes = Convert.ToDecimal(dt.Rows[0]["WeightStableTimes"].ToString());
                    // Only the exact text "Y" gives true; "y", "Yes" or an empty value give false.
                    this.IsManualTare = dt.Rows[0]["IsManualTare"].ToString() == "Y" ? true : false;
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
