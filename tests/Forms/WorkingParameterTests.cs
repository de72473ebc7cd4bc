using System;
using System.Collections;
using System.Data;
using ComponentParts;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class WorkingParameterTests : FormsTestBase
    {
        [Fact]
        public void MI0303_SavesTheRunningOrdersParametersIntoOrderAndFormulaAndRaisesTheEvent()
        {
            db.ExecuteNonQuery(@"insert into t_BAS_Parts(PartNo,PartName) values('M1','Oil')
                insert into t_MFG_WorkOrder(WorkOrderNo,FormulaGUID) values('WO1','F1')
                insert into t_MFG_FormulaEntry(MFormulaGUID,ScaleNo,StepNo,MaterialNo,MaterialWeight,Speed1,DropDiff,Tolerance,Inch) values('F1',1,1,'M1',10,50,0.2,0.1,0)
                insert into t_MFG_WorkOrderFormula(WorkOrderNo,ScaleNo,StepNo,MaterialNo,MaterialWeight,Speed1,DropDiff,Tolerance,Inch) values('WO1',1,1,'M1',10,50,0.2,0.1,0)");
            var globalEvent = new DictionaryEx<string, Hashtable>();
            globalEvent.Add("RealTimeWorkOrder", new Hashtable { { "WorkOrderNo", "WO1" } });
            var frm = Open(new frm_WorkingParameterModify(cfg, langs, formLangs, user, globalEvent));
            var dgv = Grid(frm, "dgvWorkingParameter");
            Assert.Equal("Oil", dgv.Rows[0].Cells["PartName"].Value);

            ((DataTable)dgv.DataSource).Rows[0]["Speed1"] = 40m;
            Click(frm, "tsmiSave_Click");
            Assert.Equal(40m, Convert.ToDecimal(db.ExecuteScalar("select Speed1 from t_MFG_WorkOrderFormula")));
            Assert.Equal(40m, Convert.ToDecimal(db.ExecuteScalar("select Speed1 from t_MFG_FormulaEntry")));
            Assert.Equal("WO1", ((Hashtable)globalEvent["WorkingParameter"])["WorkOrderNo"]);
            Assert.Empty(messages);
        }

        [Fact]
        public void MI0303_SavesARowWhoseInchIsBlank()
        {
            db.ExecuteNonQuery(@"insert into t_BAS_Parts(PartNo,PartName) values('M1','Oil')
                insert into t_MFG_WorkOrder(WorkOrderNo,FormulaGUID) values('WO1','F1')
                insert into t_MFG_FormulaEntry(MFormulaGUID,ScaleNo,StepNo,MaterialNo,MaterialWeight,Speed1,DropDiff,Tolerance) values('F1',1,1,'M1',10,50,0.2,0.1)
                insert into t_MFG_WorkOrderFormula(WorkOrderNo,ScaleNo,StepNo,MaterialNo,MaterialWeight,Speed1,DropDiff,Tolerance) values('WO1',1,1,'M1',10,50,0.2,0.1)");
            var globalEvent = new DictionaryEx<string, Hashtable>();
            globalEvent.Add("RealTimeWorkOrder", new Hashtable { { "WorkOrderNo", "WO1" } });
            var frm = Open(new frm_WorkingParameterModify(cfg, langs, formLangs, user, globalEvent));
            ((DataTable)Grid(frm, "dgvWorkingParameter").DataSource).Rows[0]["Speed1"] = 40m;
            Click(frm, "tsmiSave_Click");
            Assert.Equal(40m, Convert.ToDecimal(db.ExecuteScalar("select Speed1 from t_MFG_WorkOrderFormula")));
            Assert.Empty(messages);
        }
    }
}
