using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FormSystem.Forms;
using Xunit;

namespace Tests.Reports
{
    /// <summary>MI0405's viewers on a batch whose process the mixer recorded and whose weighing has a decimal row.</summary>
    [Collection("Db")]
    public class PrintDataTests : Tests.Forms.FormsTestBase
    {
        public PrintDataTests()
        {
            cfg["MultiLanguageUseXml"] = "Y";   // the shipped setting
            db.ExecuteNonQuery(@"
insert into t_MFG_Formula([GUID],FormulaCode,FormulaName) values('g1','F1','Red')
insert into t_MFG_WorkOrder(WorkOrderNo,LineID,FormulaGUID) values('WO1','L1','g1')
insert into t_MFG_WorkOrderFormula(WorkOrderNo,ScaleNo,StepNo,MaterialNo,MaterialWeight) values('WO1',1,1,'M001',10),('WO1',1,2,'M002',5),('WO1',1,3,'M003',2.5)
insert into t_MFG_WeighingRecord(WorkOrderNo,ScaleNo,StepNo,Batch,MaterialNo,WeighingValue,IsError,IsValid,WeighTime) values
 ('WO1','1',1,1,'M001',10,0,1,'2026-03-10 08:00:00'),('WO1','1',2,1,'M002',5,0,1,'2026-03-10 08:01:00'),('WO1','1',3,1,'M003',2.5,0,1,'2026-03-10 08:02:00')
insert into t_MFG_WorkOrderCompletionBarcode(WorkOrderNo,Batch,CreateTime) values('WO1',1,'2026-03-10 08:05:00')
insert into t_MFG_ProcessConfig(ConfigGroup,ConfigSN,LanguageWordCode) values('A',1,'Mix')
insert into t_MFG_ProcessTypeRecord(WorkOrderNo,Batch,ProcessType,ProcessSN,AttributeGroup,AttributeID,AttributeValue,AttributeTime) values
 ('WO1',1,1,1,'ProcessTime','Start','','2026-03-10 08:10:00'),('WO1',1,1,1,'ProcessTime','End','','2026-03-10 08:11:30'),('WO1',1,1,1,'Time','Setting','90','2026-03-10 08:10:00'),
 ('WO1',1,1,1,'Condition','Setting','0','2026-03-10 08:10:00')");
        }

        /// <summary>Queries work order WO1, clicks the button and returns the rows of the dialog's DataSet1.</summary>
        DataTable Shown(string button)
        {
            var f = Open(new frm_Rpt_WorkOrderBatch(cfg, langs, formLangs, user));
            f.Controls.Find("txtWorkOrderNo", true)[0].Text = "WO1";
            Press(f, "btnQuery");
            DataTable rows = null;
            Press(f, button, d => rows = (DataTable)d.Controls.Find("DataSet1", true).OfType<DataGridView>().Single().DataSource);
            Assert.Empty(messages);
            return rows;
        }

        [Fact]
        public void Process_viewer_shows_the_steps_of_the_recorded_groups()
        {
            DataRow step = Assert.Single(Shown("btnProcess").Select());
            Assert.Equal("Mix 90 90", step["ProcessTypeName"] + " " + step["UseTime"] + " " + step["Time_SetValue"]);
        }

        [Fact]
        public void Print_keeps_the_decimals_of_the_weighing_and_its_totals()
        {
            Assert.Equal(new[] { "M001:10", "M002:5", "M003:2.5", "Sub SUM:17.5", "Total SUM:17.5" },
                Array.ConvertAll(Shown("btnPrint").Select("", "MaterialNo"), r => r["MaterialNo"] + ":" + Convert.ToDecimal(r["WeighingValue"])));
        }
    }
}
