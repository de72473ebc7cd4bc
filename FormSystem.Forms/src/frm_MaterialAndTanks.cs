/*
 * Shows raw-material tanks in a read-only grid and lets the user assign or clear a tank's part or
 * change its group number. Load builds the business objects and fills the grid from GetBuckets. On
 * a station where Veltevex.BasicInfoStoragePC is true, a double-click or the context menu opens a
 * search or group dialog. That dialog's callback calls SaveMaterial or SaveBucketGroup, which
 * update the database, add OperationLog entries to the shared listOper, write them with
 * AddOperationLogs, reload the grid and call UpdateBasicDataChange. Every handler assumes Load has
 * already run, because the business objects stay null until then.
 */
using FormSystem.BLL.AWS;
using ComponentParts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Common;
using System.Data;
using System.Windows.Forms;
using FormSystem.Forms.frmTemplates;
using FormSystem.Model;

namespace FormSystem.Forms
{
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0102")]
    public partial class frm_MaterialAndTanks : FrmTemp3
    {
        /// <summary>
        /// Replaced on every BindTanksMaterial call and bound as the grid's DataSource.
        /// </summary>
        DataTable dtBucket = new DataTable();
        /// <summary>
        /// Created in Load with the same connection string as b_MaterialAndTanks.
        /// </summary>
        BLL.B_Common b_Common;
        BLL.AWS.B_MaterialAndTanks b_MaterialAndTanks;

        /// <summary>
        /// This constructor leaves the config dictionaries unset, so Load falls back to the
        /// default-constructed business objects.
        /// </summary>
        public frm_MaterialAndTanks()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The MEF-composed constructor stores the imported dictionaries in base fields that
        /// SetLanguage and the child dialogs read. A failure is logged and shown, not thrown, so
        /// composition still returns a form.
        /// </summary>
        [ImportingConstructor]
        public frm_MaterialAndTanks([Import("SystemConfig")]Dictionary<string, string> dicConfig,
    [Import("Languages")]Dictionary<string, Hashtable> dicLanguages,
    [Import("FormLanguages")]Dictionary<string, Hashtable> dicFormLanguages, [Import("LoginUser")]Dictionary<string, string> dicLoginUser)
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

        private void frm_MaterialAndTanks_Load(object sender, EventArgs e)
        {
            showStyle(Controls);
            // The double-click handler checks the same flag, so hiding these items closes every
            // edit path.
            if (!Veltevex.BasicInfoStoragePC)
            {
                tsmiSelectPN.Visible = false;
                tsmiClearPN.Visible = false;
                tsmiModifyMGN.Visible = false;
            }


            // Both keys must exist and be non-null. connstring is a format string: {0} receives
            // DBIP and {1} receives 15.
            if (dicConfig != null && dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP")
                && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
            {
                b_MaterialAndTanks = new BLL.AWS.B_MaterialAndTanks(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                b_Common = new BLL.B_Common(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
            }
            else
            {
                b_MaterialAndTanks = new BLL.AWS.B_MaterialAndTanks();
                b_Common = new BLL.B_Common();
            }
            SetLanguage();
            // This must run after the business objects are created above.
            BindTanksMaterial();

            SetDecimalDigit(this);
        }

        private void BindTanksMaterial()
        {
            try
            {
                dtBucket = b_MaterialAndTanks.GetBuckets();
                // Only the designer's columns are shown, matched to table columns by
                // DataPropertyName.
                dgvBucket.AutoGenerateColumns = false;
                dgvBucket.DataSource = dtBucket;
            }
            catch (Exception ex)
            {
                // If loading fails, the grid keeps its previous table.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The tsmiSelectPN menu item also calls this with null arguments, which is harmless
        /// because neither argument is read.
        /// </summary>
        private void dgvBucket_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!Veltevex.BasicInfoStoragePC)
                return;
            if (dgvBucket.SelectedRows.Count > 0)
            {
                try
                {
                    // The id is captured here for the callback, but SaveMaterial reads its log
                    // values from whatever row is selected when it runs.
                    string MGN = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                    string sid = dgvBucket.SelectedRows[0].Cells["id"].Value.ToString();
                    List<string> listType = new List<string>();
                    listType.Add("5");
                    frm_PartsSearch frm = new frm_PartsSearch(listType, sid, MGN, dicConfig, dicFormLanguages, dicLanguages);
                    // The callback receives the chosen part number and saves it against the
                    // captured id.
                    frm.FinishSearch += s => 
                    { 
                        SaveMaterial(sid, s); 
                    };
                    frm.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// A blank spn clears the tank's part and a non-blank spn assigns it. Each branch logs the
        /// group, the tank number and the part.
        /// </summary>
        private void SaveMaterial(string sid, string spn)
        {
            try
            {
                b_MaterialAndTanks.UpdateTanksMaterial(sid, spn);
                if (!string.IsNullOrWhiteSpace(spn))
                {
                    OperationLog operLog = new OperationLog(); //添加操作日志

                    operLog.Field = "W0555";
                    operLog.NewValue = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                    listOper.Add(operLog);

                    operLog = new OperationLog();
                    operLog.Field = "W0013";
                    operLog.NewValue = dgvBucket.SelectedRows[0].Cells["BucketNo"].Value.ToString();
                    listOper.Add(operLog);

                    operLog = new OperationLog();
                    operLog.Field = "W0003";
                    operLog.OldValve = dgvBucket.SelectedRows[0].Cells["PartNo"].Value.ToString();
                    operLog.NewValue = spn;
                    listOper.Add(operLog);

                    // The old part number is split on '-'. If it has a dash and the text before
                    // the first dash equals spn, the log is dropped. For example, old "A100-2" and
                    // new "A100" give ["A100","2"], which matches. This return also skips the
                    // reload and UpdateBasicDataChange below, although the update at the top has
                    // already been saved.
                    List<string> listOld = new List<string>(operLog.OldValve.Split(new char[] { '-' }));
                    if (listOld.Count > 1)
                    {
                        if (listOld[0] == spn)
                        {
                            listOper.Clear();
                            return;
                        }
                    }

                    AddOperationLogs("W0414", "W1232", "W0414", listOper);
                    listOper.Clear();
                }
                else
                {
                    // Clearing a tank that already has no part logs nothing and returns before the
                    // reload.
                    if (string.IsNullOrWhiteSpace(dgvBucket.SelectedRows[0].Cells["PartNo"].Value.ToString()))
                        return;

                    OperationLog operLog = new OperationLog(); //添加操作日志

                    operLog.Field = "W0555";
                    operLog.NewValue = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                    listOper.Add(operLog);

                    operLog = new OperationLog();
                    operLog.Field = "W0013";
                    operLog.NewValue = dgvBucket.SelectedRows[0].Cells["BucketNo"].Value.ToString();
                    listOper.Add(operLog);

                    operLog = new OperationLog();
                    operLog.Field = "W0003";
                    // The part being removed is recorded as the NewValue of field W0003.
                    operLog.NewValue = dgvBucket.SelectedRows[0].Cells["PartNo"].Value.ToString();
                    listOper.Add(operLog);

                    AddOperationLogs("W0414", "W1233", "W0414", listOper);
                    listOper.Clear();
                }
                // The reload comes after logging because the log values are read from the selected
                // row, which the rebind replaces.
                BindTanksMaterial();
                b_Common.UpdateBasicDataChange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiSelectPN_Click(object sender, EventArgs e)
        {
            dgvBucket_CellMouseDoubleClick(null,null);
        }

        private void tsmiClearPN_Click(object sender, EventArgs e)
        {
            // No station check is done here; the menu item is hidden in Load instead.
            if (dgvBucket.SelectedRows.Count > 0)
            {
                try
                {
                    // The empty string sends SaveMaterial down its clear branch.
                    SaveMaterial(dgvBucket.SelectedRows[0].Cells["id"].Value.ToString(), "");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// A right-click first selects the row under the cursor so the menu actions act on it.
        /// Header cells, with index -1, are ignored.
        /// </summary>
        private void dgvBucket_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    if (!dgvBucket.Rows[e.RowIndex].Selected)
                    {
                        dgvBucket.ClearSelection();
                        dgvBucket.Rows[e.RowIndex].Selected = true;
                    }
                    if (dgvBucket.SelectedRows.Count == 1)
                    {
                        // Moves the current cell to the clicked cell so it matches the new
                        // selection.
                        dgvBucket.CurrentCell = dgvBucket.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }
                    cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
        }

        /// <summary>
        /// Here spn carries the new group number, not a part.
        /// </summary>
        private void SaveBucketGroup(string sid, string spn)
        {
            try
            {
                b_MaterialAndTanks.UpdateBucketGroup(sid, spn);
                OperationLog operLog = new OperationLog(); //添加操作日志

                operLog.Field = "W0555";
                // The old group is read before BindTanksMaterial reloads the row.
                operLog.OldValve = dgvBucket.SelectedRows[0].Cells["BucketGroup"].Value.ToString();
                operLog.NewValue = spn;
                listOper.Add(operLog);

                AddOperationLogs("W0414", "W0563", "W0414", listOper);

                BindTanksMaterial();
                b_Common.UpdateBasicDataChange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tsmiModifyMGN_Click(object sender, EventArgs e)
        {
            if (dgvBucket.SelectedRows.Count > 0)
            {
                try
                {
                    string sid = dgvBucket.SelectedRows[0].Cells["id"].Value.ToString();
                    string spn = dgvBucket.SelectedRows[0].Cells["PartNo"].Value.ToString();
                    // The dialog receives the row's id and part, and FinishModify returns the new
                    // group number.
                    frm_BucketGroupModify frm = new frm_BucketGroupModify(sid, spn, dicConfig, dicFormLanguages, dicLanguages);
                    frm.FinishModify += s =>
                    {
                        SaveBucketGroup(sid, s);
                    };
                    frm.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
