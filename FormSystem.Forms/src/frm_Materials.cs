/*
 * Loads the material list into a grid bound to dtPN, keeps a copy in OlddtPN as the before-image,
 * and lets the user delete or edit rows in memory through a right-click menu. Saving sends dtPN to
 * the business layer, writes an operation log that compares OlddtPN with dtPN, then reloads both
 * tables and flags a basic-data change. The load handler must create the three business objects
 * before bindDGV runs, and every reload replaces both tables. Two config switches on Veltevex can hide
 * the menu items, and one of them also makes the grid read-only.
 */
using System;
using Common;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FormSystem.Model;
using ComponentParts;
using FormSystem.BLL.AWS;
using FormSystem.BLL;
using FormSystem.Forms.frmTemplates;

namespace FormSystem.Forms
{
    [System.ComponentModel.Composition.Export(typeof(IFormManageCompose))]
    [System.ComponentModel.Composition.ExportMetadata("name", "MI0101")]
    public partial class frm_Materials : frmTemplates.FrmTemp3
    {


        B_WordBank b_WordBank;
        B_MaterialAndTanks b_MaterialAndTanks;
        /// <summary>
        /// Bound to dgvPN, so cell edits and row removals land here and stay only in memory until
        /// tsmSave_Click.
        /// </summary>
        DataTable dtPN = new DataTable();
        /// <summary>
        /// Copy of dtPN taken at each bind, used as the before-image when the save is logged.
        /// </summary>
        DataTable OlddtPN = new DataTable();
        B_Common b_Common;        
        public frm_Materials()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The composition container fills the four dictionaries by contract name; any failure is
        /// logged and shown rather than rethrown, so the form is still created.
        /// </summary>
        [System.ComponentModel.Composition.ImportingConstructor]
        public frm_Materials([System.ComponentModel.Composition.Import("SystemConfig")]Dictionary<string, string> dicConfig,
            [System.ComponentModel.Composition.Import("Languages")]Dictionary<string, Hashtable> dicLanguages,
            [System.ComponentModel.Composition.Import("FormLanguages")]Dictionary<string, Hashtable> dicFormLanguages,
            [System.ComponentModel.Composition.Import("LoginUser")]Dictionary<string, string> dicLoginUser)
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
                Log.GetIns().WriteErrorLog(ex);
                MessageBox.Show(ex.Message);
            }
        }
     
        private void frm_Materials_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(Controls);

                if (Veltevex.BasicInfoStoragePC == false)//如果不存储在PC,则不可编辑且隐藏表格右击菜单
                {
                    dgvPN.ReadOnly = true;
                    tsmAdd.Visible = tsmDelete.Visible = tsmSave.Visible = false;
                }
                // All three business objects get the same connection string, formatted from
                // "connstring" with DBIP and 15 as arguments; without both keys they fall back to
                // their parameterless constructors.
                if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                {
                    b_MaterialAndTanks = new B_MaterialAndTanks(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                    b_WordBank = new B_WordBank(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                    b_Common = new B_Common(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    b_MaterialAndTanks = new B_MaterialAndTanks();
                    b_WordBank = new B_WordBank();
                    b_Common = new B_Common();
                }                

                // With a null or empty config, nothing is bound and dtPN stays an empty table, so
                // delete and save then work on no rows.
                if (dicConfig != null && dicConfig.Count > 0)
                {
                    SetLanguage();
                    bindDGV();
                }
                // This hides the menu items no matter what the storage setting is, but the grid
                // stays editable unless the check above also set ReadOnly.
                if (Veltevex.MESExist)
                {
                    tsmAdd.Visible = false;
                    tsmDelete.Visible = false;
                    tsmSave.Visible = false;
                }
                SetDecimalDigit(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void bindDGV()
        {
            try
            {                
                // The Units combo column gets its list before the grid is bound, so stored unit
                // codes can be shown as names; a code missing from the list raises DataError.
                Units.DisplayMember = "WordName";
                Units.ValueMember = "WordCode";
                DataTable dtUnits = b_WordBank.GetWords("Units", 3);
                dtUnits.PrimaryKey = new DataColumn[] { dtUnits.Columns[0] };
                if (dtUnits.Columns.Contains("WordName") == true && dtUnits.Columns.Contains("LanguageWordCode") == true)
                {
                    foreach (DataRow dr in dtUnits.Rows)
                    {
                        // Each unit name is replaced by the text found for its LanguageWordCode,
                        // with the stored name as the fallback.
                        dr["WordName"] = GetWordByCode(dr["LanguageWordCode"].ToString(),dr["WordName"].ToString());
                    }                    
                }
                Units.DataSource = dtUnits;
                dtPN = b_MaterialAndTanks.GetMaterials(new List<string>(){ "2","5"});

                dgvPN.AutoGenerateColumns = false;
                dgvPN.DataSource = dtPN;
                // The snapshot is taken before PartClassName is filled in below, so it holds the
                // class names as the query returned them.
                OlddtPN = ((DataTable)dgvPN.DataSource).Copy();

                if (dtPN.Columns.Contains("PartClass") == true && dtPN.Columns.Contains("PartClassName") == true)
                {
                    foreach (DataRow dr in dtPN.Rows)
                    {
                        // A row with PartClass "2" gets the W0984 text and any other class gets
                        // W0983; for example, a row of class "5" shows W0983. If the form has no
                        // language entry for that key, the loaded name is kept.
                        if (dr["PartClass"].ToString() == "2" && dicFormLanguages.ContainsKey(Name) && dicFormLanguages[Name]["W0984"] != null && GetWordByCode(dicFormLanguages[Name]["W0984"].ToString(), dicFormLanguages[Name]["W0984"].ToString()) != null)
                        {
                            dr["PartClassName"] = GetWordByCode(dicFormLanguages[Name]["W0984"].ToString(), dicFormLanguages[Name]["W0984"].ToString()); //"半成品";
                        }
                        else if(dr["PartClass"].ToString() != "2" && dicFormLanguages.ContainsKey(Name) && dicFormLanguages[Name]["W0983"] != null && GetWordByCode(dicFormLanguages[Name]["W0983"].ToString(), dicFormLanguages[Name]["W0983"].ToString()) != null)
                        {
                            dr["PartClassName"] = GetWordByCode(dicFormLanguages[Name]["W0983"].ToString(), dicFormLanguages[Name]["W0983"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void tsmAdd_Click(object sender, EventArgs e)
        {
            var frm = new frm_MaterialsAdd(this.Text, tsmAdd.Text,  this.dicConfig, this.dicFormLanguages,this.dicLanguages,this.dicLoginUser);
            // After the add dialog reports a new part, the reload drops any unsaved grid edits and
            // replaces the snapshot, so those edits are never logged.
            frm.EndAddPart += name =>
            {
                bindDGV();
                b_Common.UpdateBasicDataChange();
            };
            frm.ShowDialog();
        }

        private void dgvPN_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right-click on a header or row margin gives index -1, so no menu is shown for
                // it.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)//防止用户点击右键时的列坐标为-1导致contextMenuStrip1.Show()无法正常调用
                {
                    if (!dgvPN.Rows[e.RowIndex].Selected)//如果当前没有被选中，则选中该行
                    {
                        dgvPN.ClearSelection();//清空现有的选中
                        dgvPN.Rows[e.RowIndex].Selected = true;
                    }
                    // MultiSelect is off, so after the selection above this check holds and the
                    // clicked cell becomes current.
                    if (dgvPN.SelectedRows.Count == 1)
                    {
                        dgvPN.CurrentCell = dgvPN.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }
                    CMS_PN.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
        }


        private void tsmDelete_Click(object sender, EventArgs e)
        {
            if (dgvPN.SelectedRows.Count <= 0) return;
            try
            {
                // Semi-finished rows (class "2") are refused before the database is asked about
                // recipe links.
                if (dgvPN.SelectedRows[0].Cells["PartClass"].Value.ToString() == "2")
                {
                    string msg = "该原料类别为半成品，无法删除!";
                    // Each message uses the form's translation when one exists and the built-in
                    // Chinese text otherwise.
                    if (dicFormLanguages.ContainsKey(Name) && dicFormLanguages[Name]["A563"] != null && GetWordByCode(dicFormLanguages[Name]["A563"].ToString(), "该原料类别为半成品，无法删除!") != null)
                        msg = GetWordByCode(dicFormLanguages[Name]["A563"].ToString(), "该原料类别为半成品，无法删除!");
                    MessageBox.Show(msg);
                    return;
                }
                if (b_MaterialAndTanks.CanBeDelete(dgvPN.SelectedRows[0].Cells["PartNo"].Value.ToString()) == false)
                {
                    string msg = "该料号已关联配方资料,无法删除!";
                    if (dicFormLanguages.ContainsKey(Name) && dicFormLanguages[Name]["W0017"] != null && GetWordByCode(dicFormLanguages[Name]["W0017"].ToString(), "该料号已关联配方资料,无法删除!") != null)
                        msg = GetWordByCode(dicFormLanguages[Name]["W0017"].ToString(), "该料号已关联配方资料,无法删除!");
                    MessageBox.Show(msg);
                    return;
                }
                // Only the grid row and its bound row in dtPN change here; nothing is written
                // until Save.
                dgvPN.Rows.RemoveAt(dgvPN.SelectedRows[0].Index);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits the cell still being edited into dtPN, so SaveParts sees it.
                Validate();
                b_MaterialAndTanks.SaveParts(dtPN, dgvPN);
                try
                {
                    // The log call must run before bindDGV, because bindDGV replaces both OlddtPN
                    // and dtPN. A logging failure is only written to the error log, so a save that
                    // succeeded is not shown as failed.
                    AddtOperationLog(OlddtPN, dtPN, dgvPN, "W0202", "PartNo",null,null);
                }
                catch(Exception ex){
                    Log.GetIns().WriteErrorLog(ex);
                }
                bindDGV();
                // Other parts of the program are told that basic data changed only after the save
                // and reload.
                b_Common.UpdateBasicDataChange();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void dgvPN_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // For example, a Units value not in the combo list shows up here as a message box.
            MessageBox.Show(e.Exception.Message);
        }

        private void dgvPN_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The edited row is stamped with the local time, and that stamp goes into dtPN and
                // is saved with the row.
                dgvPN.Rows[e.RowIndex].Cells["EditTime"].Value = DateTime.Now; 
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
