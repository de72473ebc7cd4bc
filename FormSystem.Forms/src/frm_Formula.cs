/*
 * 配方设置（MI0103）：上面是配方列表，可新增（编号已存在的不加）、复制（以输入的编号另存所选
 * 配方）、删除（已产生工单的不删，AllowDeleteFormula=2 时连同工单数据删除）、审核（先按
 * CheckFormulaProcess 检查工艺）；下面是所选配方的配料（新增时检查工步连续和重复）、工艺步骤
 * （新增到末尾、删除、上移下移、存档）和排料路由（存档）。
 */
using Common;
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.Model;
using FormSystem.Model.AWS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0103")]
    public partial class frm_Formula : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        private B_Formula bf;
        /// <summary>配料表</summary>
        private DataTable dtEntry = new DataTable();
        /// <summary>工艺表</summary>
        private DataTable dtProcess = new DataTable();
        /// <summary>排料路由表</summary>
        private DataTable dtBlowdown = new DataTable();

        [ImportingConstructor]
        public frm_Formula([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")] Dictionary<string, string> dicLoginUser)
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ErrorLog);
                MessageBox.Show(ex.Message);
            }
        }

        private void frm_Formula_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP"))
                    bf = new B_Formula(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                else
                    bf = new B_Formula();
                cboFormulaGroup.DisplayMember = "GroupNo";
                cboFormulaGroup.ValueMember = "GroupNo";
                cboFormulaGroup.DataSource = bf.GetFormulaGroup(true);
                BindFormula();
                //动作（ConfigGroup=A）
                cboAction.DisplayMember = "ConfigName";
                cboAction.ValueMember = "id";
                cboAction.DataSource = new DataView(bf.GetProcessConfig(), "ConfigGroup='A'", "ConfigSN", DataViewRowState.CurrentRows);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 所选行的指定列
        /// </summary>
        private static string Current(DataGridView dgv, string column)
        {
            return dgv.CurrentRow == null ? string.Empty : dgv.CurrentRow.Cells[column].Value.ToString();
        }

        /// <summary>
        /// 所选配方
        /// </summary>
        private FormulaModel CurrentFormula()
        {
            FormulaModel fm = new FormulaModel();
            fm.GUID = Current(dgvFormula, "GUID");
            return fm;
        }

        /// <summary>
        /// 输入的配方
        /// </summary>
        private FormulaModel InputFormula()
        {
            FormulaModel fm = CurrentFormula();
            fm.FormulaCode = txtFormulaCode.Text.Trim();
            fm.FormulaName = txtFormulaName.Text.Trim();
            fm.FormulaVersion = txtFormulaVersion.Text.Trim();
            fm.FormulaGroupNo = cboFormulaGroup.SelectedValue == null ? string.Empty : cboFormulaGroup.SelectedValue.ToString();
            fm.MachineCode = Veltevex.MachineID;
            return fm;
        }

        private void BindFormula()
        {
            dgvFormula.DataSource = bf.GetFormula();
            BindDetail();
        }

        /// <summary>
        /// 绑定所选配方的配料、工艺、排料路由
        /// </summary>
        private void BindDetail()
        {
            string guid = Current(dgvFormula, "GUID");
            FormulaEntryModel fem = new FormulaEntryModel();
            fem.MFormulaGUID = guid;
            dtEntry = bf.GetFormulaEntryParam(fem);
            dgvEntry.DataSource = dtEntry;
            dtProcess = bf.GetProcessEntry(guid);
            dgvProcess.DataSource = dtProcess;
            dtBlowdown = bf.GetBlowdownRouting(guid);
            dgvBlowdown.DataSource = dtBlowdown;
        }

        private void dgvFormula_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (bf != null) BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 新增配方；tsmiCopy 时复制所选配方
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                FormulaModel fm = InputFormula();
                if (fm.FormulaCode == string.Empty || (sender == tsmiCopy && fm.GUID == string.Empty)) return;
                if (bf.isFormulaExisting(fm))
                {
                    MessageBox.Show(LanguageTips(Name, "W0901", "配方编号已存在"));
                    return;
                }
                if (sender == tsmiCopy)
                    bf.CopyFormula(fm);
                else
                    bf.AddFormula(fm);
                BindFormula();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                FormulaModel fm = CurrentFormula();
                if (fm.GUID == string.Empty) return;
                if (Veltevex.AllowDeleteFormula != "2" && !bf.CanBeDeleteFormula(fm))
                {
                    MessageBox.Show(LanguageTips(Name, "W0902", "配方已产生工单，不能删除"));
                    return;
                }
                bf.DeleteFormula(fm);
                BindFormula();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 审核/取消审核
        /// </summary>
        private void tsmiVerify_Click(object sender, EventArgs e)
        {
            try
            {
                FormulaModel fm = CurrentFormula();
                if (fm.GUID == string.Empty) return;
                switch (bf.CheckFormulaProcess(fm))
                {
                    case 1: MessageBox.Show(LanguageTips(Name, "W0903", "工艺最后一步不是排胶")); return;
                    case 2: MessageBox.Show(LanguageTips(Name, "W0904", "配料的秤与秤类型不符")); return;
                    case 3: MessageBox.Show(LanguageTips(Name, "W0905", "工艺顺序号不连续")); return;
                }
                bf.VerifyFormula(fm);
                BindFormula();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 新增配料
        /// </summary>
        private void btnAddEntry_Click(object sender, EventArgs e)
        {
            try
            {
                FormulaEntryModel fem = new FormulaEntryModel();
                fem.MFormulaGUID = Current(dgvFormula, "GUID");
                fem.MaterialNo = txtMaterialNo.Text.Trim();
                fem.ScaleNo = (int)nudScaleNo.Value;
                fem.StepNo = (int)nudStepNo.Value;
                fem.MaterialWeight = nudWeight.Value;
                if (fem.MFormulaGUID == string.Empty || fem.MaterialNo == string.Empty) return;
                if (fem.StepNo > 1 && !bf.IsSerialStepNo(fem))
                {
                    MessageBox.Show(LanguageTips(Name, "W0906", "工步不连续"));
                    return;
                }
                if (bf.IsExistFormulaEntry(fem))
                {
                    MessageBox.Show(LanguageTips(Name, "W0907", "配料已存在"));
                    return;
                }
                bf.AddFormulaEntry(fem);
                BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void tsmiDelEntry_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvEntry.CurrentRow == null) return;
                FormulaEntryModel fem = new FormulaEntryModel();
                fem.id = Convert.ToInt32(Current(dgvEntry, "id"));
                fem.MFormulaGUID = Current(dgvEntry, "MFormulaGUID");
                fem.MaterialWeight = Convert.ToDecimal(Current(dgvEntry, "MaterialWeight"));
                bf.DelFormulaEntry(fem);
                BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void tsmiSaveEntry_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                bf.SaveFormulaEntry(dtEntry, dgvEntry, Current(dgvFormula, "GUID"));
                BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 新增工艺步骤（加到末尾）
        /// </summary>
        private void btnAddProcess_Click(object sender, EventArgs e)
        {
            try
            {
                string guid = Current(dgvFormula, "GUID");
                if (guid == string.Empty || cboAction.SelectedValue == null) return;
                bf.AddFormulaProcess(guid, cboAction.SelectedValue.ToString(), string.Empty);
                BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void tsmiDelProcess_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvProcess.CurrentRow == null) return;
                bf.DeleteFormulaProcess(Current(dgvProcess, "id"), Current(dgvProcess, "SN"), Current(dgvFormula, "GUID"));
                BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// 上移/下移：与上一行/下一行交换顺序号
        /// </summary>
        private void tsmiMove_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvProcess.CurrentRow == null) return;
                int i = dgvProcess.CurrentRow.Index;
                int j = sender == tsmiUp ? i - 1 : i + 1;
                if (j < 0 || j >= dtProcess.Rows.Count) return;
                DataRow r1 = dtProcess.Rows[i], r2 = dtProcess.Rows[j];
                bf.SortingFormulaProcess(Convert.ToInt32(r1["id"]), Convert.ToInt32(r1["SN"]), Convert.ToInt32(r2["id"]), Convert.ToInt32(r2["SN"]));
                BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void tsmiSaveProcess_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                bf.SaveFormulaProcess(dtProcess, dgvProcess);
                BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void tsmiSaveBlowdown_Click(object sender, EventArgs e)
        {
            try
            {
                this.Validate();
                bf.SaveBlowdownRouting(dtBlowdown, dgvBlowdown);
                BindDetail();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        { MessageBox.Show(e.Exception.Message); }
    }
}
