/*
 * MI0412 操作记录报表: the operation log (B_Reports.GetOperationLog) of a time range, by operator,
 * form and operation. Print opens frm_Rpt_RdlcOperationLog.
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
    [ExportMetadata("name", "MI0412")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_OperationLog : frm_Rpt_Query
    {
        TextBox txtOperator, txtOperatingForm, txtOperatingType;

        [ImportingConstructor]
        public frm_Rpt_OperationLog([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            txtOperator = AddText("txtOperator", "操作人");
            txtOperatingForm = AddText("txtOperatingForm", "操作窗体");
            txtOperatingType = AddText("txtOperatingType", "操作类型");
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_OperationLog", "操作记录报表");
        }

        protected override DataTable GetData()
        {
            B_Reports br = ConnectionString == null ? new B_Reports() : new B_Reports(ConnectionString);
            return br.GetOperationLog(txtOperator.Text.Trim(), dtpFrom.Value, dtpTo.Value, txtOperatingForm.Text.Trim(), txtOperatingType.Text.Trim());
        }

        protected override void Print(DataTable dtPrint)
        {
            new frm_Rpt_RdlcOperationLog(dtPrint, dicConfig, dicLanguages, dicFormLanguages).ShowDialog();
        }
    }
}
