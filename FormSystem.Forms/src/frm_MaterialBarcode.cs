/*
 * 物料条码（MI0201）：输入条码可检查其是否可用（未知、物料无料桶/管道、已使用、已过期），
 * 也可把条码记入所选料桶的库存（反修入桶：库存中已有该条码时加回其单包重量）。
 */
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Forms.frmTemplates;
using FormSystem.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0201")]
    public partial class frm_MaterialBarcode : FrmTemp4
    {
        private B_MainForm bm;
        private B_TanksConfig bt;

        [ImportingConstructor]
        public frm_MaterialBarcode([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                this.dicLoginUser = dicLoginUser;
                SetFormSize();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorLog);
                MessageBox.Show(ex.Message);
            }
        }

        private void frm_MaterialBarcode_Load(object sender, EventArgs e)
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
                cboBucketNo.DisplayMember = "BucketNo";
                cboBucketNo.ValueMember = "BucketNo";
                cboBucketNo.DataSource = bt.GetTanks();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 条码检查错误代码（D_MainForm.IsValidBarcode）对应的提示
        /// </summary>
        internal static string BarcodeError(FrmTemp4 frm, int errorNo)
        {
            switch (errorNo)
            {
                case 91: return frm.LanguageTips(frm.Name, "W0991", "条码不存在");
                case 92: return frm.LanguageTips(frm.Name, "W0992", "物料未配置料桶或管道");
                case 93: return frm.LanguageTips(frm.Name, "W0993", "条码已使用");
                default: return frm.LanguageTips(frm.Name, "W0994", "条码已过期");
            }
        }

        /// <summary>
        /// 检查条码
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            try
            {
                int errorNo = 0;
                List<BarcodeScanningModel> list = bm.IsValidBarcode(txtBarcode.Text.Trim(), ref errorNo);
                lblResult.Text = errorNo != 0 ? BarcodeError(this, errorNo)
                    : LanguageTips(Name, "W0990", "条码可用，料桶：") + string.Join(",", list.Select(o => o.BucketNo.ToString()).ToArray());
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 条码入桶
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(txtBarcode.Text) || cboBucketNo.SelectedValue == null) return;
                MaterialBarcodeModel mbm = new MaterialBarcodeModel();
                mbm.Barcode = txtBarcode.Text.Trim();
                mbm.BucketNo = cboBucketNo.SelectedValue.ToString();
                mbm.op1 = Common.Veltevex.UserName;
                bm.AddBarcodeToBucket(mbm);
                lblResult.Text = LanguageTips(Name, "W0995", "已入桶");
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }
    }
}
