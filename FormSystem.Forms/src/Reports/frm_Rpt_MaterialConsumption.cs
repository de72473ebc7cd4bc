/*
 * MI0407 物料消耗统计: the weight of each material weighed per year, month or day
 * (B_Reports.GetMainMaterialRecord), optionally of the materials whose number holds the text given.
 * Print opens frm_Rpt_RdlcMaterialConsumption.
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
    [ExportMetadata("name", "MI0407")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_MaterialConsumption : frm_Rpt_Query
    {
        TextBox txtMaterialNo;
        ComboBox cboType;

        [ImportingConstructor]
        public frm_Rpt_MaterialConsumption([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            txtMaterialNo = AddText("txtMaterialNo", "物料编号");
            cboType = AddCombo("cboType", "统计方式", "年", "月", "日");
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_MaterialConsumption", "原料耗用统计");
        }

        protected override DataTable GetData()
        {
            B_Reports br = ConnectionString == null ? new B_Reports() : new B_Reports(ConnectionString);
            return br.GetMainMaterialRecord(dtpFrom.Value, dtpTo.Value, cboType.SelectedIndex, txtMaterialNo.Text.Trim());
        }

        protected override void Print(DataTable dtPrint)
        {
            new frm_Rpt_RdlcMaterialConsumption(dtPrint, dicConfig, dicLanguages, dicFormLanguages).ShowDialog();
        }
    }
}
