using System;
using System.Data;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms
{
    [Collection("Db")]
    public class TanksConfigTests : FormsTestBase
    {
        [Fact]
        public void MI0512_AddsATankSavesItsPipelineAndRefusesDeletingItWhileUsed()
        {
            db.ExecuteNonQuery("insert into t_BAS_MachineChannelsTemp(ChannelType,ChannelNo) values(1,1),(1,2)");   // GetChannels copies them with BucketID ''
            var frm = Open(new frm_TanksConfig(cfg, langs, formLangs));
            Click(frm, "tsmiAdd_Click", d => { var add = (frm_TanksConfigAdd)d; add.txtBucketGroup.Text = "G1"; add.txtBucketNo.Text = "B1"; Ok(d); });
            object id = db.ExecuteScalar("select id from t_BAS_Buckets where BucketNo='B1'");
            db.ExecuteNonQuery("update t_BAS_Buckets set MaterialNo='M1'");

            var channels = Grid(frm, "dgvChannels");
            Assert.Equal(2, channels.Rows.Count);
            ((DataTable)channels.DataSource).Rows[0]["BucketID"] = Convert.ToInt32(id);
            Click(frm, "tsmiSave_Click");
            Assert.Empty(messages);
            DataRow ch = db.ExecuteDataTable("select BucketID,IsEnabled from t_BAS_MachineChannels where ChannelNo=1").Rows[0];
            Assert.Equal(id.ToString() + " 1", ch["BucketID"] + " " + Convert.ToInt32(ch["IsEnabled"]));

            Grid(frm, "dgvTanks").Rows[0].Selected = true;
            Click(frm, "tsmiDelete_Click");
            Assert.Contains("该桶号已关联机台管道,无法删除", messages);
            Assert.Equal(1, Convert.ToInt32(db.ExecuteScalar("select COUNT(*) from t_BAS_Buckets")));
        }

        [Fact]
        public void MI0512_SavesPipelinesWithoutATank()
        {
            db.ExecuteNonQuery("insert into t_BAS_MachineChannels(MachineID,ChannelType,ChannelNo,BucketID,SmallFlag) values(1,1,1,NULL,0),(1,1,2,NULL,0)");
            var frm = Open(new frm_TanksConfig(cfg, langs, formLangs));
            Click(frm, "tsmiSave_Click");
            Assert.Empty(messages);
        }
    }
}
