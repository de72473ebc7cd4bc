/*
 * 多缸料选择（MI0302）：列出同一物料放在多个料桶的料桶，勾选“不使用”的料桶存入
 * t_BAS_MultiTankChoice（工单配方下发时跳过这些料桶），存档后发出全局事件
 * RefreshWorkOrderList。
 */
using ComponentParts;
using FormSystem.BLL.AWS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0302")]
    public partial class frm_MultiTankChoice : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        private B_TanksConfig bt;
        /// <summary>多缸料料桶表</summary>
        private DataTable dtTanks = new DataTable();

        [ImportingConstructor]
        public frm_MultiTankChoice([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages, [Import("GlobalEvent")] DictionaryEx<string, Hashtable> dicGlobalEvent)
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                this.GlobalEvent = dicGlobalEvent;
                SetFormSize();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Common.Log.LogType.ErrorLog);
                MessageBox.Show(ex.Message);
            }
        }

        private void frm_MultiTankChoice_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                    bt = new B_TanksConfig(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                else
                    bt = new B_TanksConfig();
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 绑定表格，Choice=1 的料桶勾选为不使用
        /// </summary>
        private void BindDgv()
        {
            dtTanks = bt.GetMultiTankChoice();
            dtTanks.Columns.Add("NotUsed", typeof(bool));
            foreach (DataRow dr in dtTanks.Rows)
                dr["NotUsed"] = Convert.ToInt32(dr["Choice"]) == 1;
            dtTanks.AcceptChanges();
            dgvTanks.DataSource = dtTanks;
            foreach (DataGridViewColumn col in dgvTanks.Columns)
                col.ReadOnly = col.Name != "NotUsed";
            dgvTanks.Columns["Choice"].Visible = false;
            dgvTanks.Columns["NotUsed"].HeaderText = "不使用";
        }

        /// <summary>
        /// 存档
        /// </summary>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                bt.SaveMultiTankChoice(new DataView(dtTanks, "NotUsed = true", "", DataViewRowState.CurrentRows).ToTable());
                //料桶选择改变后刷新任务列表
                int count = 0;
                if (GlobalEvent.ContainsKey("RefreshWorkOrderList") && GlobalEvent["RefreshWorkOrderList"] != null && GlobalEvent["RefreshWorkOrderList"]["RefreshWorkOrderList"] != null)
                    count = Convert.ToInt32(GlobalEvent["RefreshWorkOrderList"]["RefreshWorkOrderList"]);
                Hashtable ht = new Hashtable();
                ht.Add("RefreshWorkOrderList", (count + 1).ToString());
                if (GlobalEvent.ContainsKey("RefreshWorkOrderList"))
                    GlobalEvent["RefreshWorkOrderList"] = ht;
                else
                    GlobalEvent.Add("RefreshWorkOrderList", ht);
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void dgvTanks_DataError(object sender, DataGridViewDataErrorEventArgs e)
        { MessageBox.Show(e.Exception.Message); }
    }
}
