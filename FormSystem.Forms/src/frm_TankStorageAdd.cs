/*
 * 入库处理（MI0202）：列出本机台料桶及其库存；扫描（或输入后回车）物料条码，条码检查通过后
 * 记入该物料所在料桶的库存，发出全局事件 BucketStock 让主窗体刷新缸体数量。
 */
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0202")]
    public partial class frm_TankStorageAdd : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        private B_MainForm bm;
        private B_TanksConfig bt;
        /// <summary>料桶及库存表</summary>
        private DataTable dtTanks = new DataTable();

        [ImportingConstructor]
        public frm_TankStorageAdd([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")] Dictionary<string, string> dicLoginUser, [Import("GlobalEvent")] DictionaryEx<string, Hashtable> dicGlobalEvent)
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                this.dicLoginUser = dicLoginUser;
                this.GlobalEvent = dicGlobalEvent;
                SetFormSize();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorLog);
                MessageBox.Show(ex.Message);
            }
        }

        private void frm_TankStorageAdd_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                {
                    bm = new B_MainForm(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                    bt = new B_TanksConfig(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    bm = new B_MainForm();
                    bt = new B_TanksConfig();
                }
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 绑定表格
        /// </summary>
        private void BindDgv()
        {
            dtTanks = bt.GetTanksAndQty();
            dgvTanks.DataSource = dtTanks;
        }

        /// <summary>
        /// 扫描枪以回车结束条码
        /// </summary>
        private void txtBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) btnAdd_Click(sender, e);
        }

        /// <summary>
        /// 条码入库
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string barcode = txtBarcode.Text.Trim();
                if (barcode == string.Empty) return;
                int errorNo = 0;
                List<BarcodeScanningModel> list = bm.IsValidBarcode(barcode, ref errorNo);
                if (errorNo != 0)
                {
                    MessageBox.Show(frm_MaterialBarcode.BarcodeError(this, errorNo));
                    return;
                }
                DataRow[] rows = dtTanks.Select("PlcBucketNo=" + list[0].BucketNo);
                MaterialBarcodeModel mbm = new MaterialBarcodeModel();
                mbm.Barcode = barcode;
                mbm.BucketNo = rows.Length > 0 ? rows[0]["BucketNo"].ToString() : string.Empty;
                mbm.op1 = Common.Veltevex.UserName;
                bm.AddBarcodeToBucket(mbm);
                //入库后发送全局事件刷新缸体数量
                Hashtable ht = new Hashtable();
                ht.Add("BucketStock", barcode);
                if (GlobalEvent.ContainsKey("BucketStock"))
                    GlobalEvent["BucketStock"] = ht;
                else
                    GlobalEvent.Add("BucketStock", ht);
                txtBarcode.Clear();
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }
    }
}
