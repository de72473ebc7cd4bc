using System.Data;
using System.Linq;
using System.Windows.Forms;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class MaterialsTests : FormsTestBase
    {
        [Fact]
        public void MI0101_AddsAPartRefusesDeletingOneInAFormulaAndSavesEdits()
        {
            Common.Veltevex.BasicInfoStoragePC = false;   // as before any form loaded the settings (BasicInfoStoragePC=Y)
            var frm = Open(new frm_Materials(cfg, langs, formLangs, user));
            Assert.False(frm.Controls.Find("dgvPN", true).OfType<DataGridView>().Single().ReadOnly);
            var add = new frm_MaterialsAdd(frm.Text, "新增", cfg, formLangs, langs, user);
            Open(add);   // its first field is laid out below the A+/A- toolstrip
            Assert.True(add.Controls.Find("toolStrip1", true)[0].Bottom <= add.txtPartNo.Parent.Top);
            string added = null;
            add.EndAddPart += p => added = p;
            add.txtPartNo.Text = "M1"; add.txtPartName.Text = "Carbon black"; add.txtUnits.Text = "KG";
            Assert.True(add.Save());
            Assert.Equal("M1", added);

            DataGridView dgv = frm.Controls.Find("dgvPN", true).OfType<DataGridView>().Single();
            Click(frm, "bindDGV");
            Assert.Equal("M1", dgv.Rows[0].Cells["PartNo"].Value);

            db.ExecuteNonQuery("insert into t_MFG_FormulaEntry(MFormulaGUID,MaterialNo,StepNo) values('F1','M1',1)");
            dgv.Rows[0].Selected = true;
            Click(frm, "tsmDelete_Click");
            Assert.Contains("该料号已关联配方资料,无法删除!", messages);

            ((DataTable)dgv.DataSource).Rows[0]["PartName"] = "Carbon black N330";
            Click(frm, "tsmSave_Click");
            Assert.Equal(new[] { "该料号已关联配方资料,无法删除!" }, messages);
            Assert.Equal("Carbon black N330", db.ExecuteScalar("select PartName from t_BAS_Parts where PartNo='M1'"));
        }
    }
}
