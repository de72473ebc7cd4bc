/*
 * 组别信息（MI0104）：维护班次使用的组别（t_BAS_Groups）。新增、删除只改表格，存档时整表写回
 * （集成数据库只替换本机台的组别）。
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
    [ExportMetadata("name", "MI0104")]
    public partial class frm_Groups : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        private B_Groups bg;
        /// <summary>组别表</summary>
        private DataTable dtGroups = new DataTable();

        [ImportingConstructor]
        public frm_Groups([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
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

        private void frm_Groups_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                    bg = new B_Groups(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                else
                    bg = new B_Groups();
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
            dtGroups = bg.GetGroups();
            dgvGroups.DataSource = dtGroups;
        }

        /// <summary>
        /// 新增组别（重复的组别不加）
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string groupNo = txtGroupNo.Text.Trim();
            if (groupNo == string.Empty) return;
            foreach (DataRow dr in dtGroups.Rows)
            {
                if (dr.RowState != DataRowState.Deleted && dr["GroupNo"].ToString() == groupNo)
                {
                    MessageBox.Show(LanguageTips(Name, "W0901", "组别已存在"));
                    return;
                }
            }
            DataRow row = dtGroups.NewRow();
            row["GroupNo"] = groupNo;
            dtGroups.Rows.Add(row);
            txtGroupNo.Clear();
        }

        /// <summary>
        /// 删除所选组别
        /// </summary>
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            if (dgvGroups.CurrentRow == null) return;
            ((DataRowView)dgvGroups.CurrentRow.DataBoundItem).Row.Delete();
        }

        /// <summary>
        /// 存档
        /// </summary>
        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                bg.SaveGroups(dtGroups);
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }
    }
}
