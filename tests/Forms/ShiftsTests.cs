using System;
using System.Linq;
using System.Windows.Forms;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class ShiftsTests : FormsTestBase
    {
        private void AddSlot(Form frm, string name, int from, int to)
        {
            Click(frm, "tsmiEntryAdd_Click", d =>
            {
                ((TextBox)d.Controls.Find("txtShiftName", true)[0]).Text = name;
                ((DateTimePicker)d.Controls.Find("dtpStartTime", true)[0]).Value = DateTime.Today.AddHours(from);
                ((DateTimePicker)d.Controls.Find("dtpEndTime", true)[0]).Value = DateTime.Today.AddHours(to);
                ((ComboBox)d.Controls.Find("cmbGroups", true)[0]).SelectedValue = name == "Day" ? "A" : "B";
                Call(d, "btnSave_Click");
                d.Close();
            });
        }

        [Fact]
        public void MI0105_AddsAPlanWithSlotsRefusesAnOverlapAndSetsItDefaultAndEffective()
        {
            db.ExecuteNonQuery("insert into t_BAS_Groups(GroupNo) values('A'),('B')");
            var frm = Open(new frm_Shifts(cfg, langs, formLangs, user));
            Click(frm, "tsmiAdd_Click", d => { ((frm_ShiftsA)d).txtShiftNo.Text = "S1"; Ok(d); });
            DataGridView shifts = Grid(frm, "dgvShift");
            Assert.Equal("S1", shifts.Rows[0].Cells["ShiftNo"].Value);
            shifts.Rows[0].Selected = true;

            AddSlot(frm, "Day", 8, 20);
            AddSlot(frm, "Noon", 10, 12);
            Assert.Single(messages);
            Assert.Equal("Day", db.ExecuteScalar("select ShiftName from t_BAS_ShiftsEntry"));
            Assert.Equal(480, Convert.ToInt32(db.ExecuteScalar("select StartTimeMinutes from t_BAS_ShiftsEntry")));
            Assert.Equal("op1", db.ExecuteScalar("select Operator from t_SYS_OperationLog where OperatingType='W1229' and Field='W0918' and NewValue='Day'"));

            Click(frm, "tsmiSetDefault_Click");
            shifts.Rows[0].Selected = true;
            Click(frm, "tsmiEffect_Click");
            var row = db.ExecuteDataTable("select IsDefault,IsEffect,Guid from t_BAS_Shifts").Rows[0];
            Assert.Equal("True True", row["IsDefault"] + " " + row["IsEffect"]);
            Assert.Equal(row["Guid"], db.ExecuteScalar("select ShiftGuid from t_BAS_ShiftsEntryHistory"));
        }
    }
}
