using ControllerLib.Business.Enum;
using ControllerModel;
using System.ComponentModel;

namespace ControllerLib.Business.Component.AttributeNotify
{
    public class ScaleSettingType
    {
        /// <summary>
        /// 秤号
        /// </summary>
        public int ScaleNo { get; set; }

        /// <summary>
        /// 取样号 （右克拉）是否加速
        /// </summary>
        public bool PL { get; set; }
        /// <summary>
        /// 放样方式 true的时候是卸料后判断 false的时候是卸料前判断
        /// </summary>

        public bool BlankingWay { get; set; }
        /// <summary>
        /// 是否有中桶
        /// </summary>

        public bool MiddleBucket { get; set; }
        /// <summary>
        /// 是否同一管线
        /// </summary>
        public bool SamePipeline { get; set; }


        public int DecimalDigit { get; set; }//小数位


    }
}
