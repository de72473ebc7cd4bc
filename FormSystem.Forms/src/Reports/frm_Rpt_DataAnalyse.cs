/*
 * MI0409 数据报表: the weight weighed per day or per hour, or the use of each material, in a time
 * range (B_Rpt_DataAnalyse); "含空值" also lists the days or hours with nothing weighed. It has no
 * report viewer, so it offers Query and Export.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;
using Common;
using ComponentParts;
using FormSystem.BLL.Forms;

namespace FormSystem.Forms
{
    [ExportMetadata("name", "MI0409")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_DataAnalyse : frm_Rpt_Query
    {
        ComboBox cboType;
        CheckBox chkVoidValue;

        [ImportingConstructor]
        public frm_Rpt_DataAnalyse([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            cboType = AddCombo("cboType", "统计方式", "日产量", "时产量", "物料使用");
            chkVoidValue = AddCheck("chkVoidValue", "含空值");
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_DataAnalyse", "数据报表", false);
        }

        protected override DataTable GetData()
        {
            B_Rpt_DataAnalyse ba = ConnectionString == null ? new B_Rpt_DataAnalyse() : new B_Rpt_DataAnalyse(ConnectionString);
            string from = dtpFrom.Value.ToString(DateFormatConst.DBDateTimeFormat);
            string to = dtpTo.Value.ToString(DateFormatConst.DBDateTimeFormat);
            if (cboType.SelectedIndex == 0) return ba.GetDayCrop(from, to, chkVoidValue.Checked);
            if (cboType.SelectedIndex == 1) return ba.GetHourCrop(from, to, chkVoidValue.Checked);
            return ba.GetMaterialUseAnalyse(from, to);
        }
    }
}
