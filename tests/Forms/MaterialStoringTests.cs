using System;
using System.IO;
using System.Linq;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class MaterialStoringTests : FormsTestBase
    {
        [Fact]
        public void MI0408_ListsBarcodeAndTankStockAndExportsItAsCsv()
        {
            db.ExecuteNonQuery(@"insert into t_BAS_Parts(PartNo,PartName) values('M1','Oil')
                insert into LineInventory.dbo.t_BAS_MaterialBarcode(Barcode,MaterialNo,UnitBarcodeWeight,BeUsed) values('S1','M1',10,0),('S2','M1',5,0),('S3','M1',7,1)
                insert into LineInventory.dbo.t_BAS_BucketStock(BucketNo,MaterialNo,SignedQty,Validflag) values('B1','M1',4,1)");
            Shipped(langs, formLangs);
            var frm = Open(new frm_Rpt_MaterialStoring(cfg, langs, formLangs));
            var dgv = Grid(frm, "dgvMaterialStoring");
            Assert.Equal(2, dgv.Rows.Count);
            Assert.Equal(15m, Convert.ToDecimal(dgv.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Single(r => r.Cells["BucketNo"].Value.ToString() == "").Cells["Weight"].Value));

            Click(frm.Controls.Find("btnExport", true).Single(), "PerformClick");
            string file = Directory.GetFiles(Path.Combine(cfg["WorkOrderCompletionPath"], "Export"), "*.csv").Single();
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(3, lines.Length);
            Assert.Contains("M1,Oil,B1,4,Y", lines[2]);

            // the print view shows the words of the Feedin codes
            string[] feedin = null;
            Click(frm.Controls.Find("btnPrint", true).Single(), "PerformClick", d =>
                feedin = ((System.Data.DataTable)Grid(d, "MaterialStoring").DataSource).Select("", "BucketNo").Select(r => (string)r["Feedin"]).ToArray());
            Assert.Equal(new[] { "否", "是" }, feedin);
        }
    }
}
