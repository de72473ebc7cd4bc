/*
 * MI0406 返工复称报表: the recheck weighings (B_Reports.GetWeighingRecheckRecord) by work order,
 * formula and recheck time. Print opens frm_Rpt_RdlcWeighingRecheckRecord.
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
    [ExportMetadata("name", "MI0406")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_WeighingRecheckRecord : frm_Rpt_Query
    {
        TextBox txtWorkOrderNo, txtFormulaCode, txtFormulaName;

        [ImportingConstructor]
        public frm_Rpt_WeighingRecheckRecord([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            txtWorkOrderNo = AddText("txtWorkOrderNo", "工单号");
            txtFormulaCode = AddText("txtFormulaCode", "配方编号");
            txtFormulaName = AddText("txtFormulaName", "配方名称");
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_WeighingRecheckRecord", "返工复称报表");
        }

        protected override DataTable GetData()
        {
            B_Reports br = ConnectionString == null ? new B_Reports() : new B_Reports(ConnectionString);
            return br.GetWeighingRecheckRecord(txtWorkOrderNo.Text.Trim(), dtpFrom.Value, dtpTo.Value, txtFormulaCode.Text.Trim(), txtFormulaName.Text.Trim());
        }

        protected override void Print(DataTable dtPrint)
        {
            new frm_Rpt_RdlcWeighingRecheckRecord(dtPrint, dicConfig, dicLanguages, dicFormLanguages).ShowDialog();
        }
    }
}
