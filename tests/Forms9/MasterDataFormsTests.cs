// 005 的配方、组别、条码、库存、多缸料、称重桶参数窗体（MI0103/0104/0109/0201/0202/0203/0302/0516）：
// 在 Xvfb 上打开窗体、填字段、点命令，数据落在数据库替身（SQLite）里。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentParts;
using FormSystem.Forms;
using Xunit;

namespace Tests.Forms9
{
    [Collection("Db")]
    public class MasterDataFormsTests
    {
        const string ConnStr = "Data Source={0};Initial Catalog=AMMWS;Connect Timeout={1}";
        readonly dbHelper.DB db = new dbHelper.DB(string.Format(ConnStr, "127.0.0.1", 15));
        readonly Dictionary<string, string> cfg = new Dictionary<string, string>();
        readonly Dictionary<string, string> user = new Dictionary<string, string> { { "UserName", "tester" } };
        readonly Dictionary<string, Hashtable> langs = new Dictionary<string, Hashtable>();
        readonly DictionaryEx<string, Hashtable> events = new DictionaryEx<string, Hashtable>();
        readonly List<string> raised = new List<string>();

        public MasterDataFormsTests()
        {
            Tests.Db.Catalog.Fresh();
            foreach (string k in "AllowDeleteFormula BasicInfoStoragePC CommType DataCollectionUseMysql FanSupplySystem FormulaNeedVerify IntegratedDbMode LEDboard MESExist MultiLanguageUseXml PackingScaleExist RubberScaleExist ShowFormulaName ShowPartName TransferDataToERP UseAutomaticControl UseConstantTempMixing UseElectValvePosit UseModbusInterface".Split(' '))
                cfg[k] = "N";
            cfg["LanguageDB"] = cfg["LEDboardIP"] = cfg["WorkOrderCompletionPath"] = "";
            cfg["connstring"] = ConnStr; cfg["DBIP"] = "127.0.0.1"; cfg["Language"] = "zh-CN"; cfg["BU_Code"] = "A1"; cfg["MachineID"] = "1"; cfg["LineNo"] = "1";
            cfg["ScaleType"] = "PP"; cfg["HighMixerORBanburyMixer"] = "0"; cfg["WeighingType"] = "1"; cfg["FoolProofing"] = "Y-1-N-0-0"; cfg["HighLowMixerConfig"] = "N-N-0-N";
            cfg["AutoCheckScaleParam"] = "N-20,10-0.5"; cfg["FingerConfig"] = "N-N"; cfg["DecimalDigit"] = "2-2-2-2";
            events.ValueChanged += (s, e) => raised.Add(s.ToString());
        }

        /// <summary>运行 action，关掉其间弹出的消息框并返回其文字</summary>
        static List<string> Messages(Action action)
        {
            var texts = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
            };
            timer.Start();
            try { action(); } finally { timer.Dispose(); }
            return texts;
        }

        static T Show<T>(T form) where T : Form
        {
            Assert.Empty(Messages(form.Show));
            return form;
        }

        static T Get<T>(Form form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>调用窗体的命令（事件处理方法），返回弹出的消息</summary>
        static List<string> Click(Form form, string handler)
        {
            MethodInfo m = form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            return Messages(() => m.Invoke(form, new object[] { null, EventArgs.Empty }));
        }

        static void Select(Form form, string grid, int row)
        {
            DataGridView dgv = Get<DataGridView>(form, grid);
            dgv.CurrentCell = dgv.Rows[row].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        }

        string Scalar(string sql) { return Convert.ToString(db.ExecuteScalar(sql)); }

        void SeedBuckets()
        {
            db.ExecuteNonQuery("insert into t_BAS_Buckets(id,AreaNo,BucketNo,PlcBucketNo,MaterialNo) values(1,1,'B1',3,'M1'),(2,1,'B2',4,'M1'),(3,1,'B3',5,'M2')");
            db.ExecuteNonQuery("insert into t_BAS_MachineChannels(MachineID,ChannelType,ChannelNo,BucketID) values(1,1,1,1),(1,1,2,2),(1,1,3,3)");
            db.ExecuteNonQuery("insert into LineInventory.dbo.t_BAS_MaterialBarcode(Barcode,MaterialNo,UnitBarcodeWeight,BeUsed,ExpirationDate) values('BC1','M1',25,0,'2099-01-01')");
        }

        [Fact]
        public void Formula_SavedWithEntriesAndProcess_DuplicateCodeRefused()
        {
            db.ExecuteNonQuery("insert into t_MFG_ProcessConfig(id,ConfigSN,ConfigGroup,ConfigCode,[zh-CN]) values(1,5,'A','MIX','混炼'),(2,1,'B','T','时间')");
            var f = Show(new frm_Formula(cfg, langs, langs, user));
            Get<TextBox>(f, "txtFormulaCode").Text = "F1";
            Get<TextBox>(f, "txtFormulaName").Text = "Formula 1";
            Assert.Empty(Click(f, "btnAdd_Click"));
            Assert.Equal(new[] { "配方编号已存在" }, Click(f, "btnAdd_Click"));
            Assert.Equal("1", Scalar("select count(*) from t_MFG_Formula where FormulaCode='F1'"));

            Get<TextBox>(f, "txtMaterialNo").Text = "M1";
            Get<NumericUpDown>(f, "nudScaleNo").Value = 1;
            Get<NumericUpDown>(f, "nudStepNo").Value = 1;
            Get<NumericUpDown>(f, "nudWeight").Value = 12.5m;
            Assert.Empty(Click(f, "btnAddEntry_Click"));
            Get<ComboBox>(f, "cboAction").SelectedIndex = 0;
            Assert.Empty(Click(f, "btnAddProcess_Click"));
            f.Close();

            var g = Show(new frm_Formula(cfg, langs, langs, user));
            DataRow entry = Get<DataTable>(g, "dtEntry").Rows.Cast<DataRow>().Single();
            Assert.Equal("M1", entry["MaterialNo"]);
            Assert.Equal(12.5m, Convert.ToDecimal(entry["MaterialWeight"]));
            Assert.Equal("1", Get<DataTable>(g, "dtProcess").Rows.Cast<DataRow>().Single()["ActionID"].ToString());
            g.Close();
        }

        [Fact]
        public void Groups_AddedAndDeleted()
        {
            var f = Show(new frm_Groups(cfg, langs, langs, user));
            foreach (string g in new[] { "A", "B" })
            {
                Get<TextBox>(f, "txtGroupNo").Text = g;
                Assert.Empty(Click(f, "btnAdd_Click"));
            }
            Assert.Empty(Click(f, "tsmiSave_Click"));
            Assert.Equal("2", Scalar("select count(*) from t_BAS_Groups"));
            Select(f, "dgvGroups", 0);
            Click(f, "tsmiDelete_Click");
            Assert.Empty(Click(f, "tsmiSave_Click"));
            Assert.Equal("B", Scalar("select GroupNo from t_BAS_Groups"));
            f.Close();
        }

        [Fact]
        public void FormulaGroup_AddedAndDeleted()
        {
            var f = Show(new frm_FormulaGroup(cfg, langs, langs, user));
            Get<TextBox>(f, "txtGroupNo").Text = "G1";
            Assert.Empty(Click(f, "btnAdd_Click"));
            Get<TextBox>(f, "txtGroupNo").Text = "G1";
            Assert.Equal(new[] { "配方组已存在" }, Click(f, "btnAdd_Click"));
            Assert.Equal("1", Scalar("select count(*) from t_SYS_FormulaGroup where GroupNo='G1'"));
            Select(f, "dgvGroups", 0);
            Assert.Empty(Click(f, "tsmiDelete_Click"));
            Assert.Equal("0", Scalar("select count(*) from t_SYS_FormulaGroup"));
            f.Close();
        }

        [Fact]
        public void MaterialBarcode_BookedIntoBucket()
        {
            SeedBuckets();
            var f = Show(new frm_MaterialBarcode(cfg, langs, langs, user));
            Get<TextBox>(f, "txtBarcode").Text = "BC1";
            Get<ComboBox>(f, "cboBucketNo").SelectedValue = "B1";
            Assert.Empty(Click(f, "btnAdd_Click"));
            Assert.Equal("B1 25", Scalar("select BucketNo+' '+cast(cast(Qty as int) as varchar) from LineInventory.dbo.t_BAS_BucketStock where Barcode='BC1'"));
            Click(f, "btnCheck_Click");
            Assert.Equal("条码已使用", Get<Label>(f, "lblResult").Text);
            f.Close();
        }

        [Fact]
        public void TankStorage_BarcodeBookedAndBucketStockRaised_UnknownRefused()
        {
            SeedBuckets();
            var f = Show(new frm_TankStorageAdd(cfg, langs, langs, user, events));
            Get<TextBox>(f, "txtBarcode").Text = "XX";
            Assert.Equal(new[] { "条码不存在" }, Click(f, "btnAdd_Click"));
            Get<TextBox>(f, "txtBarcode").Text = "BC1";
            Assert.Empty(Click(f, "btnAdd_Click"));
            Assert.Equal("B1", Scalar("select BucketNo from LineInventory.dbo.t_BAS_BucketStock where Barcode='BC1'"));
            Assert.Equal(25m, Convert.ToDecimal(Get<DataTable>(f, "dtTanks").Select("AreaNoBucketNo='1-B1'")[0]["Qty"]));   // the tank shows its stock
            Assert.Equal(new[] { "BucketStock" }, raised);
            f.Close();
        }

        [Fact]
        public void BucketStockAdjust_DifferenceRecordedAndStockMoved()
        {
            SeedBuckets();
            db.ExecuteNonQuery("insert into LineInventory.dbo.t_BAS_BucketStock(MaterialNo,AreaNo,BucketNo,Qty,SignedQty,Validflag) values('M1',1,'B1',10,10,1),('M1',1,'B2',10,10,1)");
            var f = Show(new frm_BucketStockAdjust(cfg, langs, langs, user, events));
            Get<DataTable>(f, "dtStock").Select("BucketNo='B1'")[0]["Qty"] = 15;
            Get<DataTable>(f, "dtStock").Select("BucketNo='B2'")[0]["Qty"] = 4;
            Assert.Empty(Click(f, "tsmiSave_Click"));
            Assert.Equal("M1 B1 5 1 1", Scalar("select MaterialNo+' '+BucketNo+' '+cast(cast(Qty as int) as varchar)+' '+cast(AdjustFlag as varchar)+' '+cast(AreaNo as varchar) from LineInventory.dbo.t_BAS_BucketStockAdjustment where BucketNo='B1'"));
            Assert.Equal("0", Scalar("select count(*) from LineInventory.dbo.t_BAS_BucketStockAdjustment where AdjustTime is null"));
            // the stock the forms read moves: 10 -> 15 and 10 -> 4, as the reloaded grid and tank list show
            Assert.Equal(new[] { 15m, 4m }, Get<DataTable>(f, "dtStock").Select("BucketNo in ('B1','B2')", "BucketNo").Select(r => Convert.ToDecimal(r["Qty"])));
            Assert.Equal(15m, Convert.ToDecimal(new FormSystem.BLL.AWS.B_TanksConfig(string.Format(ConnStr, "127.0.0.1", 15)).GetTanksAndQty().Select("BucketNo='B1'")[0]["Qty"]));
            Assert.Equal(new[] { "BucketStock" }, raised);
            f.Close();
        }

        [Fact]
        public void MultiTankChoice_Saved()
        {
            SeedBuckets();
            var f = Show(new frm_MultiTankChoice(cfg, langs, langs, events));
            DataTable dt = Get<DataTable>(f, "dtTanks");
            Assert.Equal(new[] { "B1", "B2" }, dt.Rows.Cast<DataRow>().Select(r => r["BucketNo"].ToString()));
            dt.Rows[1]["NotUsed"] = true;
            Assert.Empty(Click(f, "tsmiSave_Click"));
            Assert.Equal("1 B2 4", Scalar("select cast(AreaNo as varchar)+' '+BucketNo+' '+cast(PlcBucketNo as varchar) from t_BAS_MultiTankChoice"));
            Assert.Equal("1", events["RefreshWorkOrderList"]["RefreshWorkOrderList"]);
            Assert.Equal(new[] { false, true }, Get<DataTable>(f, "dtTanks").Rows.Cast<DataRow>().Select(r => (bool)r["NotUsed"]));
            f.Close();
        }

        [Fact]
        public void BucketParameters_Saved()
        {
            SeedBuckets();
            db.ExecuteNonQuery("insert into t_BAS_MachineParameter(id,Corp,MachineID,ScaleNo,Speed2,Speed1,DropDiff,Tolerance,Inch) values(1,'A1',1,'1',1,1,1,1,1),(2,'A1',1,'1-1',1,10,1,1,1)");
            var f = Show(new frm_BucketParamSetting(cfg, langs, langs));
            DataTable dt = Get<DataTable>(f, "dtParameter");
            Assert.Equal("1-1", dt.Rows.Cast<DataRow>().Single()["ScaleNo"]);
            dt.Rows[0]["Speed1"] = 20;
            Assert.Empty(Click(f, "tsmiSave_Click"));
            Assert.Equal("20", Scalar("select cast(Speed1 as int) from t_BAS_MachineParameter where ScaleNo='1-1'"));
            f.Close();
        }
    }
}
