/*
 * MI0403 错投补料统计表: the alarm log (B_Reports.GetAlarmLog) of a time range, optionally of one
 * alarm group. Print opens frm_Rpt_RdlcErrorLog.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Forms.ReportsForms;

namespace FormSystem.Forms
{
    [ExportMetadata("name", "MI0403")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_ErrorLog : frm_Rpt_Query
    {
        TextBox txtAlarmGroup;

        [ImportingConstructor]
        public frm_Rpt_ErrorLog([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            txtAlarmGroup = AddText("txtAlarmGroup", "异常类别");
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_ErrorLog", "异常记录查询");
        }

        protected override DataTable GetData()
        {
            B_Reports br = ConnectionString == null ? new B_Reports() : new B_Reports(ConnectionString);
            return br.GetAlarmLog(dtpFrom.Value, dtpTo.Value, txtAlarmGroup.Text.Trim());
        }

        protected override void Print(DataTable dtPrint)
        {
            new frm_Rpt_RdlcErrorLog(dtPrint, dicConfig, dicLanguages, dicFormLanguages).ShowDialog();
        }
    }
}
