/*
 * MI0413 生产统计: the batches and failed batches of each formula weighed in a date range
 * (B_Rpt_WeighingRecord.GetProductionStatistics). Print opens frm_Rpt_RdlcProductionStatistics.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using ComponentParts;
using FormSystem.BLL.Forms;
using FormSystem.Forms.ReportsForms;

namespace FormSystem.Forms
{
    [ExportMetadata("name", "MI0413")]
    [Export(typeof(IFormManageCompose))]
    public class frm_Rpt_ProductionStatistics : frm_Rpt_Query
    {
        [ImportingConstructor]
        public frm_Rpt_ProductionStatistics([Import("SystemConfig")] Dictionary<string, string> dicConfig,
                                [Import("LoginUser")] Dictionary<string, string> dicLoginUser,
                                [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
                                [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            Init(dicConfig, dicLanguages, dicFormLanguages, "frm_Rpt_ProductionStatistics", "产量统计功能");
            this.dicLoginUser = dicLoginUser;
        }

        protected override DataTable GetData()
        {
            B_Rpt_WeighingRecord bw = ConnectionString == null ? new B_Rpt_WeighingRecord() : new B_Rpt_WeighingRecord(ConnectionString);
            return bw.GetProductionStatistics(dtpFrom.Value, dtpTo.Value);
        }

        protected override void Print(DataTable dtPrint)
        {
            new frm_Rpt_RdlcProductionStatistics(dtPrint, dicConfig, dicLanguages, dicFormLanguages).ShowDialog();
        }
    }
}
