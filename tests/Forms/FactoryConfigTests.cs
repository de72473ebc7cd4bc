using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class FactoryConfigTests : FormsTestBase
    {
        [Fact]
        public void MI0505_ResetsTheMachineParametersFromTheFactoryFileAndSavesEditedDefaults()
        {
            db.ExecuteNonQuery("insert into t_BAS_MachineParameter(MachineID,ScaleNo,Speed1) values(1,9,99)");
            var frm = Open(new frm_FactoryConfig2(cfg, langs, formLangs, () => null));
            ((CheckBox)frm.Controls.Find("cbMachineParameter", true)[0]).Checked = true;
            Click(frm, "btnClearDatabase_Click");
            Assert.Equal("1,2", string.Join(",", db.ExecuteDataTable("select ScaleNo from t_BAS_MachineParameter order by ScaleNo").Rows.Cast<DataRow>().Select(r => r[0])));
            Assert.Equal("C1", db.ExecuteScalar("select Corp from t_BAS_MachineParameter where ScaleNo=1"));

            Click(frm, "BindDefaultParameter");
            var dgv = Grid(frm, "dgvPara");
            ((DataTable)dgv.DataSource).Rows[0]["Speed1"] = 45m;
            Click(frm, "tsmiSave_Click");
            Assert.Equal(45m, Convert.ToDecimal(db.ExecuteScalar("select Speed1 from t_BAS_MachineParameter where ScaleNo=1")));
            Assert.Equal(new[] { "执行成功!", "执行成功" }, messages.Skip(1));
        }
    }
}
