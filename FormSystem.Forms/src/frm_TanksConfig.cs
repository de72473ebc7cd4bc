/*
 * Shows a two-tab configuration form for material tanks and machine pipelines, found by MEF
 * through its export attributes. The Load handler builds the two business objects from the
 * connection settings, fills the read-only tank grid along with the tank lookup used by the
 * pipeline grid's bucket column, and then fills the editable pipeline grid. Adding or deleting a
 * tank reloads the tank grid and calls UpdateBasicDataChange. Saving checks that no pipeline type
 * is given the same tank twice, writes dtChannel through bt.SaveChannels, raises AfterModify and
 * reloads the pipeline grid. Choosing a tank channel opens a dialog sized by that tank's
 * ChannelNum.
 */
using ComponentParts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Common;
namespace FormSystem.Forms
{
    /// <summary>
    /// Exported as IFormManageCompose with the name metadata "MI0512", so a MEF container can
    /// create it with the three imported dictionaries below.
    /// </summary>
    [Export(typeof(IFormManageCompose))]
    [ExportMetadata("name", "MI0512")]
    public class frm_TanksConfig : FormSystem.Forms.frmTemplates.FrmTemp4
    {
        #region 变量定义
        /// <summary>
        /// 料桶Bll
        /// </summary>
        private BLL.AWS.B_TanksConfig bt;

        /// <summary>
        /// Both this field and bt are only assigned in the Load handler, so every method that uses
        /// them must run after Load.
        /// </summary>
        private BLL.B_Common b_Common;
        /// <summary>
        /// 管道
        /// </summary>
        protected DataTable dtChannel = new DataTable();
        /// <summary>
        /// 料桶
        /// </summary>
        protected DataTable dtTanks = new DataTable();
        /// <summary>
        /// 料桶 管道下拉列表关联表
        /// </summary>
        protected DataTable dtTanksForChannels = new DataTable();

        #endregion
        #region 事件类型
        /// <summary>
        /// Raised only after a successful pipeline save and before the grid reloads; the
        /// null-conditional call makes having no subscriber harmless.
        /// </summary>
        public event ParamEventArgs AfterModify;
        public delegate void ParamEventArgs();
        #endregion
        #region  构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dicConfig">登录页面赋值的系统参数、弹出框参数</param>
        /// <param name="dicLanguages">主Form多语言字典：key=FormName，Value=取得的语言字典</param>
        /// <param name="dicFormLanguages">本Form多语言字典：key=FormName，Value=取得的语言字典</param>
        [ImportingConstructor]
        public frm_TanksConfig([Import("SystemConfig")] Dictionary<string, string> dicConfig, [Import("Languages")] Dictionary<string, Hashtable> dicLanguages, [Import("FormLanguages")] Dictionary<string, Hashtable> dicFormLanguages)
        {
            // Exceptions are logged and shown rather than rethrown, so MEF still receives a form
            // instance even if setup fails.
            try
            {
                InitializeComponent();
                // These dictionaries are kept for Load and are passed unchanged to the add dialog
                // and the channel-select dialog.
                this.dicConfig = dicConfig;
                this.dicLanguages = dicLanguages;
                this.dicFormLanguages = dicFormLanguages;
                SetFormSize();
            }
            catch (Exception EE)
            {
                Log.GetIns().WriteErrorLog(EE, Log.LogType.AlarmInfo);
                MessageBox.Show(EE.Message);
            }
        }
        /// <summary>
        /// With this constructor the dictionaries stay null, so Load falls back to the
        /// parameterless business-object constructors.
        /// </summary>
        public frm_TanksConfig()
        {
            InitializeComponent();
        }
        #endregion

        private void frm_TanksConfig_Load(object sender, EventArgs e)
        {
            try
            {
                showStyle(Controls);          
                if(dicConfig != null)
                {
                    // The connection string is a format template: {0} receives DBIP and {1}
                    // receives 15. The fallback is used only when both keys exist and are
                    // non-null.
                    if (dicConfig.ContainsKey("connstring") && dicConfig.ContainsKey("DBIP") && dicConfig["connstring"] != null && dicConfig["DBIP"] != null)
                    {
                        bt = new BLL.AWS.B_TanksConfig(string.Format(dicConfig["connstring"], dicConfig["DBIP"],15));
                        b_Common = new BLL.B_Common(string.Format(dicConfig["connstring"], dicConfig["DBIP"], 15));
                    }
                    else
                    {
                        bt = new BLL.AWS.B_TanksConfig();
                        b_Common = new BLL.B_Common();
                    }
                }else
                {
                    bt = new BLL.AWS.B_TanksConfig();
                    b_Common = new BLL.B_Common();
                }
                // When this flag is false, only add and delete are hidden; the pipeline grid's
                // save and channel-select items stay available.
                if(!Common.Veltevex.BasicInfoStoragePC)
                {
                    tsmiAdd.Visible = false;
                    tsmiDelete.Visible = false;
                }

                // BindDGV also fills the BucketID combo lookup that the pipeline grid's values are
                // shown against, so it runs before BindChannels.
                BindDGV();
                BindChannels();
                SetLanguage();
            }
            catch (Exception EE)
            {
                MessageBox.Show(EE.Message);
            }
        }
        /// <summary>
        /// 绑定列表
        /// </summary>
        protected void BindDGV()
        {
            try
            {
                // Turning off auto-generation means only the designer columns, matched by
                // DataPropertyName, are shown, whatever extra columns the table returns.
                dgvTanks.AutoGenerateColumns = false;
                dtTanks = bt.GetTanks();
                dgvTanks.DataSource = dtTanks;
                dtTanksForChannels = bt.GetTanksForChannels();
                // The combo shows BucketNo but stores the tank id. A pipeline BucketID that is
                // missing from this lookup raises the grid's DataError, which
                // dgvChannels_DataError reports.
                BucketID.DisplayMember = "BucketNo";
                BucketID.ValueMember = "id";
                BucketID.DataSource = dtTanksForChannels;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }
        /// <summary>
        /// 绑定列表
        /// </summary>
        private void BindChannels()
        {
            try
            {
                dgvChannels.AutoGenerateColumns = false;
                // Replaces dtChannel entirely, so any unsaved pipeline edits are discarded; save
                // relies on this to show the stored state.
                dtChannel = bt.GetChannels();
                dgvChannels.DataSource = dtChannel;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }
        /// <summary>
        /// 右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvTanks_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Right-clicking selects the row under the cursor, so delete acts on the clicked tank.
            // Header clicks (index -1) are ignored.
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    if (!dgvTanks.Rows[e.RowIndex].Selected)
                    {
                        dgvTanks.ClearSelection();
                        dgvTanks.Rows[e.RowIndex].Selected = true;
                    }
                    // Because MultiSelect is off, this always moves the current cell to the
                    // clicked cell.
                    if (dgvTanks.SelectedRows.Count == 1)
                    {
                        dgvTanks.CurrentCell = this.dgvTanks.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    }
                    cms1.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
        }
        /// <summary>
        /// 新增料桶弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is modal. Its AfterAdd callback reloads the tank grid and lookup and
                // marks the basic data as changed.
                frm_TanksConfigAdd frm = new frm_TanksConfigAdd(dicConfig, dicLanguages, dicFormLanguages);
                frm.AfterAdd += delegate ()
                {
                    BindDGV();
                    b_Common.UpdateBasicDataChange();
                };
                frm.ShowDialog();
                frm.Dispose();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvTanks.SelectedRows.Count <= 0) return;
                // The key is the hidden id column, not the displayed BucketNo.
                string BucketNoID = dgvTanks.SelectedRows[0].Cells["id"].Value.ToString();
                string sFirm = LanguageTips(Name, "W0237", "确定删除?");
                if (MessageBox.Show(sFirm, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                // The first check runs against the in-memory pipeline grid, including unsaved
                // combo edits. For example, with tank id 7, any pipeline row whose BucketID is 7
                // blocks the delete. The server-side check follows.
                foreach (DataGridViewRow item in dgvChannels.Rows)
                {
                    if (item.Cells["BucketID"].Value.ToString() == BucketNoID)
                    {
                        string sMessage = LanguageTips(Name, "W0236", "该桶号已关联机台管道,无法删除");
                        MessageBox.Show(sMessage);
                        return;
                    }
                }

                if (!bt.BucketNoCanBeDelete(BucketNoID))
                {
                    string sMessage = LanguageTips(Name, "W0236", "该桶号已关联机台管道,无法删除");
                    MessageBox.Show(sMessage);
                }
                else
                {

                    // Delete, reload and change notification run only after both checks pass.
                    bt.DeleteBucketNo(BucketNoID);
                    BindDGV();
                    b_Common.UpdateBasicDataChange();
                }
            }
            catch (Exception ee)
            {
                Log.GetIns().WriteErrorLog(ee, Log.LogType.AlarmInfo);
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// Shows the data error message in place of the grid's default error dialog, for example
        /// when a bucket value is not in the combo lookup.
        /// </summary>
        private void dgvChannels_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(e.Exception.Message);
        }

        private void tsmiSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validates the focused control so that an in-progress cell edit reaches the row
                // values before they are read.
                this.Validate();
                List<string> listB = new List<string>();
                foreach (DataGridViewRow dgvr in dgvChannels.Rows)
                {
                    // The key is "ChannelType-BucketID", and List.Find returns null when there is
                    // no match. Rows (A,3) and (A,3) stop at the second row with W0238 and nothing
                    // is saved. Rows (A,3) and (B,3) pass.
                    if (!string.IsNullOrEmpty(listB.Find(o => (o == string.Format("{0}-{1}", dgvr.Cells["ChannelType"].Value.ToString(), dgvr.Cells["BucketID"].Value.ToString())))))
                    {
                        string sMessage = LanguageTips(Name, "W0238", "桶号重复");
                        MessageBox.Show(sMessage);
                        return;
                    }
                    // Keys with BucketID "0" or an empty (null) BucketID are never stored, so any number of unassigned
                    // pipelines can share a type without tripping the duplicate check.
                    if (dgvr.Cells["BucketID"].Value.ToString() != "0" && dgvr.Cells["BucketID"].Value.ToString() != "")
                        listB.Add(string.Format("{0}-{1}", dgvr.Cells["ChannelType"].Value.ToString(), dgvr.Cells["BucketID"].Value.ToString()));
                }
                // Receives both the bound table and the grid; AfterModify fires only if this call
                // does not throw.
                bt.SaveChannels(dtChannel, dgvChannels);
                AfterModify?.Invoke();
                BindChannels();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        private void dgvChannels_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Stamps the current time into EditTime2, which is bound to EditTime, whenever any
                // cell in the row finishes editing. The stamp is saved together with the row.
                dgvChannels.Rows[e.RowIndex].Cells["EditTime2"].Value = System.DateTime.Now;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        private void dgvChannels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void tsmiBucketChannel_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvChannels.SelectedRows.Count <= 0) return;
                // Looks up the selected row's tank in dtTanksForChannels by id. If no tank
                // matches, for example BucketID 0 with no tank 0, no dialog opens.
                string ID = dgvChannels.SelectedRows[0].Cells["BucketID"].Value.ToString();
                if (dtTanksForChannels != null)
                {
                    DataRow[] drs = dtTanksForChannels.Select("id=" + ID);
                    if (drs != null && drs.Count() > 0)
                    {
                        // The tank's ChannelNum is passed to the dialog; for a tank with id 5 and
                        // ChannelNum 4, the dialog is created with 4.
                        frm_TanksChannelSelect frm = new frm_TanksChannelSelect(int.Parse(drs[0]["ChannelNum"].ToString()), dicConfig, dicLanguages, dicFormLanguages);
                        frm.AfterAdd += delegate (int ChannelNo)
                        {
                            // Writing the value in code does not raise CellEndEdit, so EditTime2
                            // is not restamped on this path.
                            dgvChannels.SelectedRows[0].Cells["BucketChannel"].Value = ChannelNo;
                        };
                        frm.ShowDialog();
                        frm.Dispose();
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// Same right-click selection as the tank grid, so that channel select and save act on the
        /// clicked row. cms2 opens through the grid's ContextMenuStrip property.
        /// </summary>
        private void dgvChannels_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        if (!dgvChannels.Rows[e.RowIndex].Selected)
                        {
                            dgvChannels.ClearSelection();
                            dgvChannels.Rows[e.RowIndex].Selected = true;
                        }
                        if (dgvChannels.SelectedRows.Count == 1)
                        {
                            dgvChannels.CurrentCell = this.dgvChannels.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        #region 窗体设计器生成的代码
        private IContainer components = null;

        protected ContextMenuStrip cms1;
        protected ToolStripMenuItem tsmiAdd;
        protected ToolStripMenuItem tsmiDelete;
        protected ContextMenuStrip cms2;
        protected ToolStripMenuItem tsmiSave;
        protected TabPage tabPage2;
        protected DataGridView dgvChannels;
        protected TabPage tabPage1;
        protected DataGridView dgvTanks;
        protected TabControl tabControl1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private DataGridViewTextBoxColumn id;
        private DataGridViewTextBoxColumn AreaNo;
        private DataGridViewTextBoxColumn BucketGroup;
        private DataGridViewTextBoxColumn BucketNo;
        private DataGridViewTextBoxColumn PlcBucketNo;
        private DataGridViewTextBoxColumn ChannelNum;
        private DataGridViewTextBoxColumn EditTime;
        private ToolStripMenuItem tsmiBucketChannel;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private DataGridViewTextBoxColumn id2;
        private DataGridViewTextBoxColumn ChannelType;
        private DataGridViewTextBoxColumn ChannelNo;
        /// <summary>
        /// The items come from dtTanksForChannels in BindDGV; a null cell is displayed as "0".
        /// </summary>
        private DataGridViewComboBoxColumn BucketID;
        private DataGridViewTextBoxColumn BucketChannel;
        private DataGridViewCheckBoxColumn SharedPipeline;
        private DataGridViewCheckBoxColumn SmallFlag;
        private DataGridViewTextBoxColumn EditTime2;

        /// <summary>
        /// components owns both context menus, so disposing it releases them along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two tabs: a read-only tank grid with cms1 and an editable pipeline grid with
        /// cms2, and wires all the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.cms1 = new ContextMenuStrip(this.components);
            this.tsmiAdd = new ToolStripMenuItem();
            this.tsmiDelete = new ToolStripMenuItem();
            this.cms2 = new ContextMenuStrip(this.components);
            this.tsmiBucketChannel = new ToolStripMenuItem();
            this.tsmiSave = new ToolStripMenuItem();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.dgvTanks = new DataGridView();
            this.id = new DataGridViewTextBoxColumn();
            this.AreaNo = new DataGridViewTextBoxColumn();
            this.BucketGroup = new DataGridViewTextBoxColumn();
            this.BucketNo = new DataGridViewTextBoxColumn();
            this.PlcBucketNo = new DataGridViewTextBoxColumn();
            this.ChannelNum = new DataGridViewTextBoxColumn();
            this.EditTime = new DataGridViewTextBoxColumn();
            this.tabPage2 = new TabPage();
            this.dgvChannels = new DataGridView();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new DataGridViewTextBoxColumn();
            this.id2 = new DataGridViewTextBoxColumn();
            this.ChannelType = new DataGridViewTextBoxColumn();
            this.ChannelNo = new DataGridViewTextBoxColumn();
            this.BucketID = new DataGridViewComboBoxColumn();
            this.BucketChannel = new DataGridViewTextBoxColumn();
            this.SharedPipeline = new DataGridViewCheckBoxColumn();
            this.SmallFlag = new DataGridViewCheckBoxColumn();
            this.EditTime2 = new DataGridViewTextBoxColumn();
            this.cms1.SuspendLayout();
            this.cms2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((ISupportInitialize)(this.dgvTanks)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.SuspendLayout();
            // 
            // cms1
            // 
            this.cms1.Items.AddRange(new ToolStripItem[] {
            this.tsmiAdd,
            this.tsmiDelete});
            this.cms1.Name = "cms1";
            this.cms1.Size = new System.Drawing.Size(118, 48);
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new System.Drawing.Size(117, 22);
            this.tsmiAdd.Text = "新增(&A)";
            this.tsmiAdd.Click += new EventHandler(this.tsmiAdd_Click);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Size = new System.Drawing.Size(117, 22);
            this.tsmiDelete.Text = "删除(&D)";
            this.tsmiDelete.Click += new EventHandler(this.tsmiDelete_Click);
            // 
            // cms2
            // 
            this.cms2.Items.AddRange(new ToolStripItem[] {
            this.tsmiBucketChannel,
            this.tsmiSave});
            this.cms2.Name = "cms2";
            this.cms2.Size = new System.Drawing.Size(173, 48);
            // 
            // tsmiBucketChannel
            // 
            this.tsmiBucketChannel.Name = "tsmiBucketChannel";
            this.tsmiBucketChannel.Size = new System.Drawing.Size(172, 22);
            this.tsmiBucketChannel.Text = "选择料桶管道序号";
            this.tsmiBucketChannel.Click += new EventHandler(this.tsmiBucketChannel_Click);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(172, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new EventHandler(this.tsmiSave_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 25);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(690, 578);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dgvTanks);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(682, 552);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "料桶配置";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // dgvTanks
            // 
            this.dgvTanks.AllowUserToAddRows = false;
            this.dgvTanks.AllowUserToDeleteRows = false;
            this.dgvTanks.AllowUserToResizeRows = false;
            this.dgvTanks.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvTanks.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvTanks.BackgroundColor = System.Drawing.Color.White;
            this.dgvTanks.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTanks.Columns.AddRange(new DataGridViewColumn[] {
            this.id,
            this.AreaNo,
            this.BucketGroup,
            this.BucketNo,
            this.PlcBucketNo,
            this.ChannelNum,
            this.EditTime});
            this.dgvTanks.ContextMenuStrip = this.cms1;
            this.dgvTanks.Dock = DockStyle.Fill;
            this.dgvTanks.Location = new System.Drawing.Point(3, 3);
            this.dgvTanks.MultiSelect = false;
            this.dgvTanks.Name = "dgvTanks";
            this.dgvTanks.ReadOnly = true;
            this.dgvTanks.RowHeadersVisible = false;
            this.dgvTanks.RowTemplate.Height = 23;
            this.dgvTanks.Size = new System.Drawing.Size(676, 546);
            this.dgvTanks.TabIndex = 0;
            this.dgvTanks.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvTanks_CellMouseDown);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            this.id.Width = 23;
            // 
            // AreaNo
            // 
            this.AreaNo.DataPropertyName = "AreaNo";
            this.AreaNo.HeaderText = "区号";
            this.AreaNo.Name = "AreaNo";
            this.AreaNo.ReadOnly = true;
            this.AreaNo.Width = 54;
            // 
            // BucketGroup
            // 
            this.BucketGroup.DataPropertyName = "BucketGroup";
            this.BucketGroup.HeaderText = "料桶组号";
            this.BucketGroup.Name = "BucketGroup";
            this.BucketGroup.ReadOnly = true;
            this.BucketGroup.Visible = false;
            this.BucketGroup.Width = 78;
            // 
            // BucketNo
            // 
            this.BucketNo.DataPropertyName = "BucketNo";
            this.BucketNo.HeaderText = "桶号";
            this.BucketNo.Name = "BucketNo";
            this.BucketNo.ReadOnly = true;
            this.BucketNo.Width = 54;
            // 
            // PlcBucketNo
            // 
            this.PlcBucketNo.DataPropertyName = "PlcBucketNo";
            this.PlcBucketNo.HeaderText = "PLC桶号";
            this.PlcBucketNo.Name = "PlcBucketNo";
            this.PlcBucketNo.ReadOnly = true;
            this.PlcBucketNo.Width = 72;
            // 
            // ChannelNum
            // 
            this.ChannelNum.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.ChannelNum.DataPropertyName = "ChannelNum";
            this.ChannelNum.HeaderText = "管道数量";
            this.ChannelNum.Name = "ChannelNum";
            this.ChannelNum.ReadOnly = true;
            this.ChannelNum.Width = 78;
            // 
            // EditTime
            // 
            this.EditTime.DataPropertyName = "EditTime";
            this.EditTime.HeaderText = "编辑时间";
            this.EditTime.Name = "EditTime";
            this.EditTime.ReadOnly = true;
            this.EditTime.Width = 78;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dgvChannels);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(682, 552);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "管道配置";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowUserToAddRows = false;
            this.dgvChannels.AllowUserToDeleteRows = false;
            this.dgvChannels.AllowUserToResizeRows = false;
            this.dgvChannels.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvChannels.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvChannels.BackgroundColor = System.Drawing.Color.White;
            this.dgvChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvChannels.Columns.AddRange(new DataGridViewColumn[] {
            this.id2,
            this.ChannelType,
            this.ChannelNo,
            this.BucketID,
            this.BucketChannel,
            this.SharedPipeline,
            this.SmallFlag,
            this.EditTime2});
            this.dgvChannels.ContextMenuStrip = this.cms2;
            this.dgvChannels.Dock = DockStyle.Fill;
            this.dgvChannels.Location = new System.Drawing.Point(3, 3);
            this.dgvChannels.MultiSelect = false;
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.RowHeadersVisible = false;
            this.dgvChannels.RowTemplate.Height = 23;
            this.dgvChannels.Size = new System.Drawing.Size(676, 546);
            this.dgvChannels.TabIndex = 0;
            this.dgvChannels.CellEndEdit += new DataGridViewCellEventHandler(this.dgvChannels_CellEndEdit);
            this.dgvChannels.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvChannels_CellMouseDown);
            this.dgvChannels.CellValueChanged += new DataGridViewCellEventHandler(this.dgvChannels_CellValueChanged);
            this.dgvChannels.DataError += new DataGridViewDataErrorEventHandler(this.dgvChannels_DataError);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "id";
            this.dataGridViewTextBoxColumn1.HeaderText = "id";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 23;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "AreaNo";
            this.dataGridViewTextBoxColumn2.HeaderText = "区号";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 128;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "BucketGroup";
            this.dataGridViewTextBoxColumn3.HeaderText = "料桶组号";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Visible = false;
            this.dataGridViewTextBoxColumn3.Width = 78;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "BucketNo";
            this.dataGridViewTextBoxColumn4.HeaderText = "桶号";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Width = 129;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "PlcBucketNo";
            this.dataGridViewTextBoxColumn5.HeaderText = "PLC桶号";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Width = 128;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn6.DataPropertyName = "EditTime";
            this.dataGridViewTextBoxColumn6.HeaderText = "编辑时间";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "id";
            this.dataGridViewTextBoxColumn7.HeaderText = "id";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            this.dataGridViewTextBoxColumn7.Visible = false;
            this.dataGridViewTextBoxColumn7.Width = 78;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "ChannelType";
            this.dataGridViewTextBoxColumn8.HeaderText = "管道类型";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            this.dataGridViewTextBoxColumn8.Visible = false;
            this.dataGridViewTextBoxColumn8.Width = 103;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn9.DataPropertyName = "ChannelNo";
            this.dataGridViewTextBoxColumn9.HeaderText = "管道编号";
            this.dataGridViewTextBoxColumn9.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn10.DataPropertyName = "EditTime";
            this.dataGridViewTextBoxColumn10.HeaderText = "编辑时间";
            this.dataGridViewTextBoxColumn10.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            this.dataGridViewTextBoxColumn10.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn10.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn11.DataPropertyName = "EditTime";
            this.dataGridViewTextBoxColumn11.HeaderText = "编辑时间";
            this.dataGridViewTextBoxColumn11.MinimumWidth = 120;
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.ReadOnly = true;
            this.dataGridViewTextBoxColumn11.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn11.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn12.DataPropertyName = "EditTime";
            this.dataGridViewTextBoxColumn12.HeaderText = "编辑时间";
            this.dataGridViewTextBoxColumn12.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.ReadOnly = true;
            this.dataGridViewTextBoxColumn12.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn12.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // id2
            // 
            this.id2.DataPropertyName = "id";
            this.id2.HeaderText = "id";
            this.id2.Name = "id2";
            this.id2.ReadOnly = true;
            this.id2.Visible = false;
            // 
            // ChannelType
            // 
            this.ChannelType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.ChannelType.DataPropertyName = "ChannelType";
            this.ChannelType.HeaderText = "管道类型";
            this.ChannelType.MinimumWidth = 100;
            this.ChannelType.Name = "ChannelType";
            this.ChannelType.ReadOnly = true;
            // 
            // ChannelNo
            // 
            this.ChannelNo.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.ChannelNo.DataPropertyName = "ChannelNo";
            this.ChannelNo.HeaderText = "管道编号";
            this.ChannelNo.MinimumWidth = 100;
            this.ChannelNo.Name = "ChannelNo";
            this.ChannelNo.ReadOnly = true;
            // 
            // BucketID
            // 
            this.BucketID.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.BucketID.DataPropertyName = "BucketID";
            dataGridViewCellStyle1.NullValue = "0";
            this.BucketID.DefaultCellStyle = dataGridViewCellStyle1;
            this.BucketID.HeaderText = "桶号";
            this.BucketID.MinimumWidth = 80;
            this.BucketID.Name = "BucketID";
            this.BucketID.Width = 80;
            // 
            // BucketChannel
            // 
            this.BucketChannel.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.BucketChannel.DataPropertyName = "BucketChannel";
            this.BucketChannel.HeaderText = "料桶管道序号";
            this.BucketChannel.MinimumWidth = 120;
            this.BucketChannel.Name = "BucketChannel";
            this.BucketChannel.Resizable = DataGridViewTriState.True;
            this.BucketChannel.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.BucketChannel.Width = 120;
            // 
            // SharedPipeline
            // 
            this.SharedPipeline.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.SharedPipeline.DataPropertyName = "SharedPipeline";
            this.SharedPipeline.HeaderText = "共用管道";
            this.SharedPipeline.MinimumWidth = 80;
            this.SharedPipeline.Name = "SharedPipeline";
            this.SharedPipeline.Width = 80;
            // 
            // SmallFlag
            // 
            this.SmallFlag.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.SmallFlag.DataPropertyName = "SmallFlag";
            this.SmallFlag.HeaderText = "含小料包";
            this.SmallFlag.MinimumWidth = 80;
            this.SmallFlag.Name = "SmallFlag";
            this.SmallFlag.Width = 80;
            // 
            // EditTime2
            // 
            this.EditTime2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.EditTime2.DataPropertyName = "EditTime";
            this.EditTime2.HeaderText = "编辑时间";
            this.EditTime2.MinimumWidth = 100;
            this.EditTime2.Name = "EditTime2";
            this.EditTime2.ReadOnly = true;
            this.EditTime2.Resizable = DataGridViewTriState.True;
            this.EditTime2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // frm_TanksConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(690, 603);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.Name = "frm_TanksConfig";
            this.ShowIcon = false;
            this.Text = "料桶与管道";
            this.Load += new EventHandler(this.frm_TanksConfig_Load);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.cms1.ResumeLayout(false);
            this.cms2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvTanks)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvChannels)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
