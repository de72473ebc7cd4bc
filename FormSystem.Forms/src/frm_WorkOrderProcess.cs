/*
 * Shows the mixing process steps of one work order in read-only grids. The constructor stores the
 * work order number and the config and language dictionaries. On Load, the form builds a
 * B_Formula, detaches the tab pages the mixer settings do not use, and fetches one DataTable per
 * kind: "" for general, "HM" and "LM". Each table goes through SetLang to swap codes for words
 * before it is bound. Decimal formatting is applied last, once every grid has its data.
 */
using FormSystem.BLL.AWS;
using FormSystem.Forms.frmTemplates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace FormSystem.Forms
{
    public partial class frm_WorkOrderProcess : FrmTemp4
    {
        /// <summary>
        /// Created in the Load handler, so it stays null until the form loads.
        /// </summary>
        private BLL.AWS.B_Formula b_Formula;
        /// <summary>
        /// Set only by the constructor and passed as the key to every GetProcessEntryByFormula
        /// call.
        /// </summary>
        private string WorkOrderNo = string.Empty;
        private TabControl tabControl1;
        private TabPage tabProcess;
        private DataGridView dgvProcessEntry;
        private DataGridViewTextBoxColumn SN;
        private DataGridViewTextBoxColumn StepNo;
        private DataGridViewTextBoxColumn ConfigCode;
        private DataGridViewTextBoxColumn ActionID;
        private DataGridViewTextBoxColumn MixingTime;
        private DataGridViewTextBoxColumn MixingTemp;
        private DataGridViewTextBoxColumn RotateSpeed;
        private DataGridViewTextBoxColumn Pressure;
        private DataGridViewTextBoxColumn ClosingConditionID;
        private DataGridViewTextBoxColumn ConditionID;
        private DataGridViewTextBoxColumn TurningTimes;
        private DataGridViewTextBoxColumn RisingTime;
        private DataGridViewTextBoxColumn FallingTime;
        private TabPage tabHProcess;
        private DataGridView dgvHMProcessEntry;
        private TabPage tabLProcess;
        private DataGridView dgvLMProcessEntry;
        private DataGridViewTextBoxColumn L_id;
        private DataGridViewTextBoxColumn L_MFormulaGUID;
        private DataGridViewTextBoxColumn L_SN;
        private DataGridViewTextBoxColumn L_ConfigCode;
        private DataGridViewTextBoxColumn L_ActionID;
        private DataGridViewTextBoxColumn L_MixingTime;
        private DataGridViewTextBoxColumn L_MixingTemp;
        private DataGridViewTextBoxColumn L_ClosingConditionID;
        private DataGridViewTextBoxColumn H_id;
        private DataGridViewTextBoxColumn H_MFormulaGUID;
        private DataGridViewTextBoxColumn H_SN;
        private DataGridViewTextBoxColumn H_StepNo;
        private DataGridViewTextBoxColumn H_ConfigCode;
        private DataGridViewTextBoxColumn H_ActionID;
        private DataGridViewTextBoxColumn H_MixingTime;
        private DataGridViewTextBoxColumn H_MixingTemp;
        private DataGridViewTextBoxColumn H_HighLowSpeedID;
        private DataGridViewTextBoxColumn H_PlatformID;
        private DataGridViewTextBoxColumn H_ClosingConditionID;

        public frm_WorkOrderProcess(string _WorkOrderNo, Dictionary<string, string> dicConfig, Dictionary<string, Hashtable> dicFormLanguages, Dictionary<string, Hashtable> dicLanguages)
        {
            this.WorkOrderNo = _WorkOrderNo;
            // The Load handler, wired inside InitializeComponent, reads dicConfig, so it must be
            // assigned before the form is shown.
            this.dicConfig = dicConfig;
            this.dicFormLanguages = dicFormLanguages;
            this.dicLanguages = dicLanguages;
            this.InitializeComponent();
            this.SetFormSize();
        }

        private void frm_WorkOrderProcess_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(Controls);
                if (this.dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") &&
                    this.dicConfig["connstring"] != null && this.dicConfig["DBIP"] != null)
                {
                    // The stored connection string acts as a format template: DBIP fills
                    // placeholder {0} and 15 fills {1}, wherever the template uses them.
                    this.b_Formula = new BLL.AWS.B_Formula(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else this.b_Formula = new BLL.AWS.B_Formula();

                // Only high-mixer control without automatic control drops the general tab; every
                // other setting drops both mixer tabs. Setting Parent to null only removes a page
                // from the TabControl, so its grid still exists and can still be bound.
                if (!Common.Veltevex.UseAutomaticControl && Common.Veltevex.UseHighMixerControl)
                    this.tabProcess.Parent = null;
                else
                {
                    this.tabHProcess.Parent = null;
                    this.tabLProcess.Parent = null;
                }

                if (Common.Veltevex.UseAutomaticControl || !Common.Veltevex.UseHighMixerControl)
                {
                    DataTable dtBatchProcess_New = this.b_Formula.GetProcessEntryByFormula(this.WorkOrderNo, "");
                    SetLang(dtBatchProcess_New);
                    // With AutoGenerateColumns off, only the designer columns appear, matched by
                    // DataPropertyName; any extra table columns stay out of the grid.
                    this.dgvProcessEntry.AutoGenerateColumns = false;
                    this.dgvProcessEntry.DataSource = dtBatchProcess_New;
                }
                else
                {
                    DataTable dtHMBatchProcess = this.b_Formula.GetProcessEntryByFormula(this.WorkOrderNo, "HM");
                    SetLang(dtHMBatchProcess);
                    this.dgvHMProcessEntry.AutoGenerateColumns = false;
                    this.dgvHMProcessEntry.DataSource = dtHMBatchProcess;
                    if (Common.Veltevex.UseLowMixerControl)
                    {
                        // The variable is reused for the "LM" table; the high-speed grid keeps its
                        // own reference to the first table.
                        dtHMBatchProcess = this.b_Formula.GetProcessEntryByFormula(this.WorkOrderNo, "LM");
                        SetLang(dtHMBatchProcess);
                        this.dgvLMProcessEntry.AutoGenerateColumns = false;
                        this.dgvLMProcessEntry.DataSource = dtHMBatchProcess;
                    }
                    else this.tabLProcess.Parent = null;
                }
                this.SetDecimalDigit(this);
            }
            catch (Exception ex)
            {
                // Any failure above is shown as a message. DialogResult is then set to Cancel,
                // which closes the form when it was opened with ShowDialog.
                MessageBox.Show(ex.Message);
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Rewrites code cells in place before the table is bound, passing each code as both
        /// arguments to GetWordByCode. The table changes only if all three columns exist. If the
        /// general table has no HighLowSpeedID column, none of its codes are translated.
        /// </summary>
        private void SetLang(DataTable dtFormulaProcess)
        {
            try
            {
                if (dtFormulaProcess.Columns.Contains("ClosingConditionID")
                    && dtFormulaProcess.Columns.Contains("HighLowSpeedID")
                    && dtFormulaProcess.Columns.Contains("ActionID"))
                {
                    foreach (DataRow r in dtFormulaProcess.Rows)
                    {
                        r["ClosingConditionID"] = GetWordByCode(r["ClosingConditionID"].ToString(), r["ClosingConditionID"].ToString());
                        r["HighLowSpeedID"] = GetWordByCode(r["HighLowSpeedID"].ToString(), r["HighLowSpeedID"].ToString());

                        // A compound action such as "A_B" becomes the word for A, then "_", then
                        // the word for B. Values with any other number of parts, such as "A_B_C",
                        // are left as they are.
                        if (r["ActionID"].ToString().Contains("_"))
                        {
                            string[] ActionIDs = r["ActionID"].ToString().Split('_');
                            if (ActionIDs != null && ActionIDs.Length == 2)
                            {
                                r["ActionID"] = GetWordByCode(ActionIDs[0], ActionIDs[0]) + "_" + GetWordByCode(ActionIDs[1], ActionIDs[1]);
                            }
                        }
                        else r["ActionID"] = GetWordByCode(r["ActionID"].ToString(), r["ActionID"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception on one row leaves earlier rows converted and later rows untouched,
                // and the caller still binds the table.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
