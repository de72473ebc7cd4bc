/*
 * 配方组设置（MI0109）：左边是配方组，可新增（已存在的不加）、删除（组下有配方时不删）；
 * 右边是全部配方，可把所选配方设到左边所选的组。
 */
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0109")]
    public partial class frm_FormulaGroup : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        private B_Formula bf;

        [ImportingConstructor]
        public frm_FormulaGroup([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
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

        private void frm_FormulaGroup_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                    bf = new B_Formula(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                else
                    bf = new B_Formula();
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 绑定配方组与配方
        /// </summary>
        private void BindDgv()
        {
            dgvGroups.DataSource = bf.GetFormulaGroup();
            dgvFormula.DataSource = bf.GetFormula();
        }

        /// <summary>
        /// 所选行的指定列
        /// </summary>
        private static string Current(DataGridView dgv, string column)
        {
            return dgv.CurrentRow == null ? string.Empty : dgv.CurrentRow.Cells[column].Value.ToString();
        }

        /// <summary>
        /// 新增配方组
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string groupNo = txtGroupNo.Text.Trim();
                if (groupNo == string.Empty) return;
                if (bf.isFormulaGroupExisting(groupNo))
                {
                    MessageBox.Show(LanguageTips(Name, "W0901", "配方组已存在"));
                    return;
                }
                bf.AddFormulaGroup(groupNo);
                txtGroupNo.Clear();
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 删除配方组
        /// </summary>
        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                string groupNo = Current(dgvGroups, "GroupNo");
                if (groupNo == string.Empty) return;
                //组下有配方时不能删除
                if (bf.CanDeleteFormulaGroup(groupNo))
                {
                    MessageBox.Show(LanguageTips(Name, "W0902", "配方组下有配方，不能删除"));
                    return;
                }
                bf.DeleteFormulaGroup(groupNo);
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 把所选配方设到所选配方组
        /// </summary>
        private void tsmiSetGroup_Click(object sender, EventArgs e)
        {
            try
            {
                FormulaModel fm = new FormulaModel();
                fm.FormulaCode = Current(dgvFormula, "FormulaCode");
                fm.FormulaGroupNo = Current(dgvGroups, "GroupNo");
                if (fm.FormulaCode == string.Empty) return;
                bf.UpdataFormulaGroup(fm);
                BindDgv();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }
    }
}
