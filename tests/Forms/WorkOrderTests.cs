using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentParts;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class WorkOrderTests : FormsTestBase
    {
        private readonly DictionaryEx<string, Hashtable> globalEvent = new DictionaryEx<string, Hashtable>();

        private object State(string wo) { return db.ExecuteScalar("select OrderState from t_MFG_WorkOrder where WorkOrderNo='" + wo + "'"); }

        [Fact]
        public void MI0301_AddsImportsChangesSortsDeletesAndEndsWorkOrders()
        {
            db.ExecuteNonQuery(@"insert into t_BAS_Parts(PartNo,PartName,PartClass) values('M1','Oil',5)
                insert into t_BAS_Buckets(AreaNo,BucketGroup,BucketNo,PlcBucketNo,MaterialNo) values(1,'G1','B1',1,'M1')
                insert into t_BAS_MachineChannels(MachineID,ChannelType,ChannelNo,BucketID,IsEnabled) values(1,1,1,1,1)
                insert into t_MFG_Formula([GUID],FormulaCode,FormulaName,MaterialTotalWeight,ValidFlag,MachineCode) values('F1','FC1','Tread',10,1,1)
                insert into t_MFG_FormulaEntry(MFormulaGUID,ScaleNo,StepNo,MaterialNo,MaterialWeight) values('F1',1,1,'M1',10)");
            var frm = Open(new frm_WorkOrder(cfg, langs, formLangs, new List<MenuParamModel>(), globalEvent, user));
            DataGridView dgv = Grid(frm, "dgvWorkOrder");

            Click(frm, "tsmiAdd_Click", d => { var add = (frm_WorkOrderAdd)d; add.txtProductNo.Text = "P1"; add.numBatch.Value = 3; Ok(d); });
            Assert.Equal("1", ((Hashtable)globalEvent["RefreshWorkOrderList"])["RefreshWorkOrderList"].ToString());
            string csv = Path.Combine(cfg["WorkOrderCompletionPath"] + "wo.csv");
            File.WriteAllText(csv, "WorkOrderNo,FormDate,ProductNo,FormulaCode,Batch,Line\nWO-IMP,2026-12-18,P2,FC1,2,1\nWO-BAD,2026-12-18,P2,NOPE,2,1\n");
            Assert.Equal(1, new FormSystem.BLL.AWS.B_WorkOrder(cs).ImportWorkOrder(new Common.CSVFileHelper().OpenCSV(csv)));
            Assert.Equal(30m, Convert.ToDecimal(db.ExecuteScalar("select OrderWeight from t_MFG_WorkOrder where ProductNo='P1'")));
            Click(frm, "BindWorkOrder");
            Assert.Equal(2, dgv.Rows.Count);

            int imported = dgv.Rows.Cast<DataGridViewRow>().First(r => r.Cells["WorkOrderNo"].Value.ToString() == "WO-IMP").Index;
            dgv.ClearSelection(); dgv.Rows[imported].Selected = true;
            Click(frm, "tsmiModifyBatch_Click", d => { ((frm_WorkOrderModBatch)d).numTarget.Value = 5; Ok(d); });
            Assert.Equal(5, Convert.ToInt32(db.ExecuteScalar("select TargetBatchNum from t_MFG_WorkOrder where WorkOrderNo='WO-IMP'")));

            // the engine (002 WorkOrder.GetWorkOrder) takes the first open order of the shipped Lines: either order, as sorted
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoScale.exe.config") };
            string[] lines = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings["Lines"].Value.Split(',');
            Func<object> engineOrder = () => new ControllerDAL.WorkOrder(cs).GetWorkOrder(lines, 1).Tables[0].Rows[0]["WorkOrderNo"];
            var sorted = db.ExecuteDataTable("select WorkOrderNo from t_MFG_WorkOrder order by SortID,id");
            var before = sorted.Rows[1][0];
            Assert.Equal(sorted.Rows[0][0], engineOrder());
            Click(frm, "tsmiSort_Click", d => { var sort = (frm_WorkOrderModSort)d; sort.dgvSort.CurrentCell = sort.dgvSort.Rows[1].Cells[0]; sort.Move(-1); d.Close(); });
            Assert.Equal(before, db.ExecuteDataTable("select WorkOrderNo from t_MFG_WorkOrder order by SortID,id").Rows[0][0]);
            Assert.Equal(before, engineOrder());

            Click(frm, "BindWorkOrder");
            imported = dgv.Rows.Cast<DataGridViewRow>().First(r => r.Cells["WorkOrderNo"].Value.ToString() == "WO-IMP").Index;
            dgv.ClearSelection(); dgv.Rows[imported].Selected = true;
            db.ExecuteNonQuery("update t_MFG_WorkOrder set OrderState=2 where WorkOrderNo='WO-IMP'");   // the line is making it
            Click(frm, "tsmiEnd_Click");
            Assert.Equal(3, Convert.ToInt32(State("WO-IMP")));
            dgv.ClearSelection(); dgv.Rows.Cast<DataGridViewRow>().First(r => r.Cells["WorkOrderNo"].Value.ToString() != "WO-IMP").Selected = true;
            Click(frm, "tsmiDelete_Click");
            Assert.Equal(1, Convert.ToInt32(db.ExecuteScalar("select COUNT(*) from t_MFG_WorkOrder")));
        }
    }
}
