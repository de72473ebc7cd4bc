/*
 * Restores chosen sections of the local or shared database, edits the default per-scale stop
 * weights and shows the dongle expiry date on a form exported through MEF. Load builds the
 * B_Config data object from the injected configuration, and every later handler goes through it.
 * The grid and the save handler share dtPara, which BindDefaultParameter replaces on each reload.
 * Each clear button turns the Tag values of the checked boxes in its group into a list of section
 * names. Every handler catches its own exceptions and shows the message instead of letting them
 * escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using System.ComponentModel.Composition;
using ComponentParts;
using FormSystem.BLL;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0505")]
    public partial class frm_FactoryConfig2 : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        B_WordBank bw;
        /// <summary>
        /// Used for all grid and clear actions; it is null until Load runs, so the handlers depend
        /// on Load having run first.
        /// </summary>
        BLL.AWS.B_Config bc;

        /// <summary>
        /// Bound to dgvPara and kept as a field, so the save handler receives the same rows that
        /// grid edits were written into.
        /// </summary>
        System.Data.DataTable dtPara = new System.Data.DataTable();

        /// <summary>
        /// MEF calls this constructor and fills each parameter from the named export; a failure is
        /// logged and shown rather than thrown, so the form can still open with fields unset.
        /// </summary>
        [ImportingConstructor]
        public frm_FactoryConfig2(
            [Import("SystemConfig")] Dictionary<string, string> dicConfig,
            [Import("Languages")] Dictionary<string, Hashtable> dicLanguages,
            [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages,
            [Import("GetExpiryDateDog")] IComposeEvent.ActionReturnEventArgs getExpiryDateDog
            )
        {
            try
            {
                InitializeComponent();
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                this.getExpiryDateDog = getExpiryDateDog;
                SetFormSize();
            }
            catch (Exception ex)
            {
                Common.Log.GetIns().WriteErrorLog(ex, Log.LogType.TipDialog);
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Leaves dicConfig unset, so Load falls back to the parameterless data objects.
        /// </summary>
        public frm_FactoryConfig2()
        {
            InitializeComponent();
        }

        private void frm_FactoryConfig2_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(this.Controls);

                // Both keys must exist with non-null values; otherwise the parameterless
                // constructors are used.
                if (dicConfig != null
                    && dicConfig.ContainsKey("connstring")
                    && dicConfig.ContainsKey("DBIP")
                    && dicConfig["connstring"] != null
                    && dicConfig["DBIP"] != null)
                {
                    // string.Format puts DBIP into placeholder {0} and 15 into {1}; a template
                    // using only {0} simply ignores the 15.
                    bw = new B_WordBank(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                    bc = new BLL.AWS.B_Config(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                }
                else
                {
                    bw = new B_WordBank();
                    bc = new BLL.AWS.B_Config();
                }

                // The designer also starts this button hidden, so it appears only when
                // Veltevex.UseConstantTempMixing is set.
                if (Veltevex.UseConstantTempMixing)
                {
                    this.btnTRCConfig.Visible = true;
                }
                else
                {
                    this.btnTRCConfig.Visible = false;
                }

                this.BindDefaultParameter();

                // A null delegate or a null result leaves lblDog with its empty designer text.
                if (getExpiryDateDog != null)
                {
                    object dateTimeDog = getExpiryDateDog.Invoke();
                    if (dateTimeDog != null)
                    {
                        this.lblDog.Text = dateTimeDog.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void BindDefaultParameter()
        {
            try
            {
                // Each call replaces dtPara with a fresh table, so grid edits that were not saved
                // are discarded.
                dtPara = bc.GetDefaultParameter();
                // Only the designer's columns show, matched by DataPropertyName: id is hidden,
                // ScaleNo is read-only, Speed2 is editable and the rest are hidden.
                this.dgvPara.AutoGenerateColumns = false;
                this.dgvPara.DataSource = dtPara;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The match is on the tab's Name, so renaming tabPage3 stops the reload when that
                // tab is selected.
                if (this.tabControl1.SelectedTab.Name == "tabPage3")
                {
                    this.BindDefaultParameter();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void btnTRCConfig_Click(object sender, EventArgs e)
        {
            try
            {
                Common.TRCConfig frmTRC = new Common.TRCConfig();
                frmTRC.ShowDialog();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validate commits the cell being edited into dtPara; without it the last typed
                // value would be left out of the save.
                this.Validate();
                if (!Veltevex.IntegratedDbMode)
                {
                    this.bc.SaveDefaultParameter(dtPara, this.dgvPara);
                }
                else
                {
                    this.bc.SaveDefaultParameter(dtPara, this.dgvPara);
                }

                // Reloads so the grid shows the values as stored after the save.
                this.BindDefaultParameter();
                System.Windows.Forms.MessageBox.Show("执行成功");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void btnClearDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                if (System.Windows.Forms.MessageBox.Show("该操作将清除所有生产、配方及其他配置数据,请慎重考虑.\r\n确定执行此操作?", "清除数据库", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                    return;

                // The exact type check skips the button and any CheckBox subclass. Tags are
                // gathered in Controls order, so checking cbWordBank and cbMachineParameter yields
                // ["WordBank", "MachineParameter"]. With nothing checked, an empty list is still
                // passed on.
                List<string> listProject = new List<string>();
                foreach (System.Windows.Forms.Control c in groupBox1.Controls)
                {
                    if (c.GetType() == typeof(System.Windows.Forms.CheckBox))
                    {
                        System.Windows.Forms.CheckBox cbox = (System.Windows.Forms.CheckBox)c;
                        if (cbox.Checked)
                            listProject.Add(cbox.Tag.ToString());
                    }
                }
                this.bc.ClearDatabase(listProject);
                System.Windows.Forms.MessageBox.Show("执行成功!");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        private void btnClearRemoteDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                // A stronger warning is shown when cbOther2 is checked; otherwise a plain
                // confirmation is shown.
                string strMsg = this.cbOther2.Checked ? "该操作将清除整厂所有上辅机与原料区配置关系及所有机台的料号,请务必慎重考虑.\r\n确定执行此操作?" : "确定执行此操作?";
                if (System.Windows.Forms.MessageBox.Show(strMsg, "清除数据库", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                    return;

                List<string> listProject = new List<string>();
                // Same collection as the local handler, over groupBox2, yielding "Other" and/or
                // "MachineChannelsTemp"; lblDog and the button are skipped.
                foreach (System.Windows.Forms.Control c in groupBox2.Controls)
                {
                    if (c.GetType() == typeof(System.Windows.Forms.CheckBox))
                    {
                        System.Windows.Forms.CheckBox cbox = (System.Windows.Forms.CheckBox)c;
                        if (cbox.Checked)
                            listProject.Add(cbox.Tag.ToString());
                    }
                }
                this.bc.ClearRemoteDatabase(listProject);
                System.Windows.Forms.MessageBox.Show("执行成功!");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
