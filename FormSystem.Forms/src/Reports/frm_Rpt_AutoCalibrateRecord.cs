/*
 * MI0411 自动校正记录: the automatic scale calibrations (B_WeighingRecord.GetAutoCheckScaleRecord)
 * that ended in a time range, optionally of one calibration type. It has no report viewer, so it
 * offers Query and Export.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;
using ComponentParts;
using FormSystem.BLL.AWS;

namespace FormSystem.Forms
{
    [ExportMetadata("name", "MI0411")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_AutoCalibrateRecord : frm_Rpt_Query
    {
        TextBox txtCalibrateType;

        [ImportingConstructor]
        public frm_Rpt_AutoCalibrateRecord([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages,
                                [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
        {
            txtCalibrateType = AddText("txtCalibrateType", "校正类型");
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_AutoCalibrateRecord", "自动校正记录", false);
            this.dicLoginUser = dicLoginUser;
        }

        protected override DataTable GetData()
        {
            B_WeighingRecord bw = ConnectionString == null ? new B_WeighingRecord() : new B_WeighingRecord(ConnectionString);
            return bw.GetAutoCheckScaleRecord(txtCalibrateType.Text.Trim(), dtpFrom.Value, dtpTo.Value);
        }
    }
}
