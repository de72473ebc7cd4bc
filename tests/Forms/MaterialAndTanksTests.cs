using System.Windows.Forms;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class MaterialAndTanksTests : FormsTestBase
    {
        [Fact]
        public void MI0102_AssignsAPartToATankThroughTheSearchAndClearsIt()
        {
            db.ExecuteNonQuery(@"insert into t_BAS_Parts(PartNo,PartName,PartClass) values('M5','Oil',5),('M2','Batch',2)
                insert into t_BAS_Buckets(AreaNo,BucketGroup,BucketNo,PlcBucketNo) values(1,'G1','B1',1)");
            var frm = Open(new frm_MaterialAndTanks(cfg, langs, formLangs, user));
            DataGridView dgv = Grid(frm, "dgvBucket");
            dgv.Rows[0].Selected = true;
            Click(frm, "tsmiSelectPN_Click", d =>
            {
                var search = (frm_PartsSearch)d;
                Assert.Equal(1, search.dgvParts.Rows.Count);
                Ok(search);
            });
            Assert.Equal("M5", db.ExecuteScalar("select MaterialNo from t_BAS_Buckets"));
            Assert.Equal("M5-Oil", dgv.Rows[0].Cells["PartNo"].Value);
            Assert.Equal("M5", db.ExecuteScalar("select NewValue from t_SYS_OperationLog where OperatingType='W1232' and Field='W0003'"));

            dgv.Rows[0].Selected = true;
            Click(frm, "tsmiClearPN_Click");
            Assert.Equal(System.DBNull.Value, db.ExecuteScalar("select MaterialNo from t_BAS_Buckets"));
            Assert.Equal("M5-Oil", db.ExecuteScalar("select NewValue from t_SYS_OperationLog where OperatingType='W1233' and Field='W0003'"));
            Assert.Empty(messages);
        }
    }
}
