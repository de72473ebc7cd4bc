/*
 * Carries one alarm for a machine: its code, group, message in two languages and a note, plus the
 * work order and batch it belongs to. Every member is a plain auto-property, so Batch reads 0 and
 * the strings null until set.
 */
namespace ControllerModel
{
    public class SysAlarmModel
    {

        /// <summary>
        /// 报警代码
        /// </summary>
        public string AlarmCode { get; set; }

        /// <summary>
        /// 报警信息
        /// </summary>
        public string AlarmMsg { get; set; }

        /// <summary>
        /// 机台编号
        /// </summary>
        public int MachineID { get; set; }

        /// <summary>
        /// 报警分组
        /// </summary>
        public string AlarmGroup { get; set; }
        /// <summary>
        /// 报警信息英文
        /// </summary>
        public string AlarmMsgEn { get; set; }
        /// <summary>
        /// 报警备注
        /// </summary>
        public string AlarmNote { get; set; }

        public string WorkOrderNo { set; get; }

        public int Batch { set; get; }
    }
}
