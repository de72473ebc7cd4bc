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
            Assert.Equal("1,1-1,1-2,1-3,1-4,2,2-1,2-2,2-3,2-4", string.Join(",", db.ExecuteDataTable("select ScaleNo from t_BAS_MachineParameter order by ScaleNo").Rows.Cast<DataRow>().Select(r => r[0])));
            Assert.Equal("C1", db.ExecuteScalar("select Corp from t_BAS_MachineParameter where ScaleNo=1"));

            Click(frm, "BindDefaultParameter");
            var dgv = Grid(frm, "dgvPara");
            ((DataTable)dgv.DataSource).Rows[0]["Speed1"] = 45m;
            Click(frm, "tsmiSave_Click");
            Assert.Equal(45m, Convert.ToDecimal(db.ExecuteScalar("select Speed1 from t_BAS_MachineParameter where ScaleNo=1")));
            Assert.Equal(new[] { "执行成功!", "执行成功" }, messages.Skip(1));
        }

        [Fact]
        public void MI0505_ProductionDataResetEmptiesTheProductionTablesAndLoadsTheShippedDefaults()
        {
            db.ExecuteNonQuery("insert into t_MFG_WorkOrder(WorkOrderNo) values('WO1') insert into t_SYS_AlarmLog(AlarmCode) values('A1') insert into t_BAS_Groups(GroupNo) values('X')");
            var frm = Open(new frm_FactoryConfig2(cfg, langs, formLangs, () => null));
            foreach (string cb in new[] { "cbOther", "cbProcessConfig", "cbWordBank" })
                ((CheckBox)frm.Controls.Find(cb, true)[0]).Checked = true;
            Click(frm, "btnClearDatabase_Click");
            Assert.Equal("执行成功!", messages.Last());
            Assert.Equal(0, Convert.ToInt32(db.ExecuteScalar("select count(*) from t_MFG_WorkOrder")) + Convert.ToInt32(db.ExecuteScalar("select count(*) from t_SYS_AlarmLog")));
            Assert.Equal("A,B", string.Join(",", db.ExecuteDataTable("select GroupNo from t_BAS_Groups order by GroupNo").Rows.Cast<DataRow>().Select(r => r[0])));
            DataRow shift = db.ExecuteDataTable("select Guid,IsDefault,IsEffect from t_BAS_Shifts").Rows.Cast<DataRow>().Single();
            Assert.True(Convert.ToBoolean(shift["IsDefault"]) && Convert.ToBoolean(shift["IsEffect"]));
            Assert.Equal(2, Convert.ToInt32(db.ExecuteScalar("select count(*) from t_BAS_ShiftsEntryHistory where ShiftGuid='" + shift["Guid"] + "'")));
            Assert.Equal("1920", db.ExecuteScalar("select EndTimeMinutes from t_BAS_ShiftsEntry where IsMorrow=1").ToString());
            Assert.Equal("混炼", db.ExecuteScalar("select [zh-CN] from t_MFG_ProcessConfig where ConfigGroup='A' and ConfigSN=2"));
            Assert.Equal("千克", db.ExecuteScalar("select [zh-CN] from t_SYS_WordBank where WordGroup='Units'"));
        }

        [Fact]
        public void MI0505_ParameterResetGivesMI0516TheRowsOfThePipelinesSetUpInMI0512()
        {
            var frm = Open(new frm_FactoryConfig2(cfg, langs, formLangs, () => null));
            ((CheckBox)frm.Controls.Find("cbMachineChannelsTemp", true)[0]).Checked = true;
            Click(frm, "btnClearRemoteDatabase_Click");   // the pipeline template
            var tanks = Open(new frm_TanksConfig(cfg, langs, formLangs));
            Click(tanks, "tsmiAdd_Click", d => { var add = (frm_TanksConfigAdd)d; add.txtBucketGroup.Text = "G1"; add.txtBucketNo.Text = "B1"; Ok(d); });
            DataTable channels = (DataTable)Grid(tanks, "dgvChannels").DataSource;
            Assert.Equal(8, channels.Rows.Count);
            channels.Select("ChannelType=1 and ChannelNo=2")[0]["BucketID"] = Convert.ToInt32(db.ExecuteScalar("select id from t_BAS_Buckets where BucketNo='B1'"));
            Click(tanks, "tsmiSave_Click");

            ((CheckBox)frm.Controls.Find("cbMachineParameter", true)[0]).Checked = true;
            Click(frm, "btnClearDatabase_Click");
            var param = Open(new frm_BucketParamSetting(cfg, langs, formLangs));
            DataRow row = ((DataTable)typeof(frm_BucketParamSetting).GetField("dtParameter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(param)).Rows.Cast<DataRow>().Single();
            Assert.Equal("1-2 50", row["ScaleNo"] + " " + Convert.ToInt32(row["Speed1"]));
        }
    }
}
