using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class ReportViewTests : FormsTestBase
    {
        [Fact]
        public void MI0510_SavesAColumnHiddenAndTheReportHidesIt()
        {
            string file = Common.Veltevex.AssemblyDirectory + "/XML/ReportColumnDisplay.xml";
            string saved = File.ReadAllText(file);
            try
            {
                Shipped(langs, formLangs);
                var view = Open(new frm_ReportView(cfg, langs, formLangs));
                // the shipped mapping lists each report grid of ReportColumnDisplay.xml under its word
                Assert.Equal(new[] { "物料入库管理" }, ((ComboBox)view.Controls.Find("cmbReportNames", true)[0]).Items.Cast<System.Data.DataRowView>().Select(r => (string)r["ReportName"]));
                var dgv = Grid(view, "dgvReportColumnVisible");
                Assert.Equal("Weight", dgv.Rows[3].Cells["ColumnName"].Value);
                // the user's click on the tick: mouse button down and up at the cell's centre
                var cell = dgv.GetCellDisplayRectangle(dgv.Columns["ColumnVisible"].Index, 3, false);
                var at = (IntPtr)((cell.Y + cell.Height / 2) << 16 | (cell.X + cell.Width / 2));
                foreach (int msg in new[] { 0x201, 0x202 })
                    typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dgv, new object[] { Message.Create(dgv.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), at) });
                Assert.False((bool)dgv.Rows[3].Cells["ColumnVisible"].Value);

                var report = Grid(Open(new frm_Rpt_MaterialStoring(cfg, langs, formLangs)), "dgvMaterialStoring");
                Assert.False(report.Columns["Weight"].Visible);
                Assert.True(report.Columns["MaterialNo"].Visible);
            }
            finally { File.WriteAllText(file, saved); }
        }
    }
}
