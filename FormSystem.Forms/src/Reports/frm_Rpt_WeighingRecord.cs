/*
 * MI0401 生产批次报表: the batches weighed (p_GetWeighingRecord and its variants through
 * B_Reports), filtered by work order, formula and, when "按时间" is checked, weighing time; "陪料"
 * lists the fractional weighing records instead, "不含胶料" leaves the rubber scale out. Print opens
 * frm_Rpt_RdlcWeighingRecord.
 */
using System;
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
    [ExportMetadata("name", "MI0401")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_WeighingRecord : frm_Rpt_Query
    {
        TextBox txtWorkOrderNo, txtFormulaCode, txtFormulaName;
        CheckBox chkTime, chkFractional, chkNotShowRubber;

        [ImportingConstructor]
        public frm_Rpt_WeighingRecord([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            txtWorkOrderNo = AddText("txtWorkOrderNo", "工单号");
            txtFormulaCode = AddText("txtFormulaCode", "配方编号");
            txtFormulaName = AddText("txtFormulaName", "配方名称");
            chkTime = AddCheck("chkTime", "按时间");
            chkTime.Checked = true;
            chkFractional = AddCheck("chkFractional", "陪料");
            chkNotShowRubber = AddCheck("chkNotShowRubber", "不含胶料");
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_WeighingRecord", "称量记录查询");
        }

        protected override DataTable GetData()
        {
            B_Reports br = ConnectionString == null ? new B_Reports() : new B_Reports(ConnectionString);
            DateTime? from = chkTime.Checked ? dtpFrom.Value : (DateTime?)null;
            DateTime? to = chkTime.Checked ? dtpTo.Value : (DateTime?)null;
            if (chkFractional.Checked)
                return br.GetFractionalWeighingRecord(txtWorkOrderNo.Text.Trim(), from, to, txtFormulaCode.Text.Trim(), chkNotShowRubber.Checked);
            return br.GetWeighingRecord(txtWorkOrderNo.Text.Trim(), from, to, txtFormulaCode.Text.Trim(), txtFormulaName.Text.Trim(), chkNotShowRubber.Checked);
        }

        protected override void Print(DataTable dtPrint)
        {
            new frm_Rpt_RdlcWeighingRecord(dtPrint, dicConfig, dicLanguages, dicFormLanguages).ShowDialog();
        }
    }
}
