/*
 * 称重桶库存调整（MI0203）：列出有物料的料桶及其库存（Qty 可改，Qty2 为原值），存档时把改动的
 * 差额记成库存调整（Qty 为差额的绝对值，AdjustFlag 1=增加、0=减少），再发出全局事件
 * BucketStock 让主窗体刷新缸体数量。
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
    [ExportMetadata("name", "MI0203")]
    public partial class frm_BucketStockAdjust : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        private B_BucketStockAdjust bs;
        /// <summary>料桶库存表</summary>
        private DataTable dtStock = new DataTable();

        [ImportingConstructor]
        public frm_BucketStockAdjust([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")] Dictionary<string, string> dicLoginUser, [Import("GlobalEvent")] DictionaryEx<string, Hashtable> dicGlobalEvent)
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

        private void frm_BucketStockAdjust_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                    bs = new B_BucketStockAdjust(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                else
                    bs = new B_BucketStockAdjust();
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
            dtStock = bs.GetBucketStock();
            dgvStock.DataSource = dtStock;
            foreach (DataGridViewColumn col in dgvStock.Columns)
                col.ReadOnly = col.Name != "Qty";
            dgvStock.Columns["Qty2"].Visible = false;
        }

        /// <summary>
        /// 存档：Qty 与原值 Qty2 不同的行记一笔调整
        /// </summary>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                List<BucketStockAdjustmentModel> lt = new List<BucketStockAdjustmentModel>();
                foreach (DataRow dr in dtStock.Rows)
                {
                    decimal qty = dr["Qty"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["Qty"]);
                    decimal qty2 = dr["Qty2"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["Qty2"]);
                    if (qty == qty2) continue;
                    BucketStockAdjustmentModel model = new BucketStockAdjustmentModel();
                    model.AreaNo = Convert.ToInt32(dr["AreaNo"]);
                    model.BucketNo = dr["BucketNo"].ToString();
                    model.MaterialNo = dr["MaterialNo"].ToString();
                    model.Qty = Math.Abs(qty - qty2);
                    model.AdjustFlag = qty > qty2 ? 1 : 0;
                    lt.Add(model);
                }
                if (lt.Count == 0) return;
                bs.SaveBucketStockAdjustment(lt);
                //库存调整后发送全局事件刷新缸体数量
                Hashtable ht = new Hashtable();
                ht.Add("BucketStock", DateTime.Now.Ticks.ToString());
                if (GlobalEvent.ContainsKey("BucketStock"))
                    GlobalEvent["BucketStock"] = ht;
                else
                    GlobalEvent.Add("BucketStock", ht);
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void dgvStock_DataError(object sender, DataGridViewDataErrorEventArgs e)
        { MessageBox.Show(e.Exception.Message); }
    }
}
