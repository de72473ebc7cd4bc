using FormSystem.Forms.frmTemplates;
namespace FormSystem.Forms
{
    partial class frm_Formula : FrmTemp4
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblFormulaCode = new System.Windows.Forms.Label();
            this.txtFormulaCode = new System.Windows.Forms.TextBox();
            this.lblFormulaName = new System.Windows.Forms.Label();
            this.txtFormulaName = new System.Windows.Forms.TextBox();
            this.lblFormulaVersion = new System.Windows.Forms.Label();
            this.txtFormulaVersion = new System.Windows.Forms.TextBox();
            this.lblFormulaGroup = new System.Windows.Forms.Label();
            this.cboFormulaGroup = new System.Windows.Forms.ComboBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.cmsFormula = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVerify = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvFormula = new System.Windows.Forms.DataGridView();
            this.tabDetail = new System.Windows.Forms.TabControl();
            this.tpEntry = new System.Windows.Forms.TabPage();
            this.pnlEntry = new System.Windows.Forms.Panel();
            this.lblMaterialNo = new System.Windows.Forms.Label();
            this.txtMaterialNo = new System.Windows.Forms.TextBox();
            this.lblScaleNo = new System.Windows.Forms.Label();
            this.nudScaleNo = new System.Windows.Forms.NumericUpDown();
            this.lblStepNo = new System.Windows.Forms.Label();
            this.nudStepNo = new System.Windows.Forms.NumericUpDown();
            this.lblWeight = new System.Windows.Forms.Label();
            this.nudWeight = new System.Windows.Forms.NumericUpDown();
            this.btnAddEntry = new System.Windows.Forms.Button();
            this.cmsEntry = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDelEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveEntry = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvEntry = new System.Windows.Forms.DataGridView();
            this.tpProcess = new System.Windows.Forms.TabPage();
            this.pnlProcess = new System.Windows.Forms.Panel();
            this.lblAction = new System.Windows.Forms.Label();
            this.cboAction = new System.Windows.Forms.ComboBox();
            this.btnAddProcess = new System.Windows.Forms.Button();
            this.cmsProcess = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDown = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelProcess = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveProcess = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvProcess = new System.Windows.Forms.DataGridView();
            this.tpBlowdown = new System.Windows.Forms.TabPage();
            this.cmsBlowdown = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveBlowdown = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvBlowdown = new System.Windows.Forms.DataGridView();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblFormulaCode);
            this.pnlTop.Controls.Add(this.txtFormulaCode);
            this.pnlTop.Controls.Add(this.lblFormulaName);
            this.pnlTop.Controls.Add(this.txtFormulaName);
            this.pnlTop.Controls.Add(this.lblFormulaVersion);
            this.pnlTop.Controls.Add(this.txtFormulaVersion);
            this.pnlTop.Controls.Add(this.lblFormulaGroup);
            this.pnlTop.Controls.Add(this.cboFormulaGroup);
            this.pnlTop.Controls.Add(this.btnAdd);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(900, 40);
            // 
            // lblFormulaCode
            // 
            this.lblFormulaCode.AutoSize = true;
            this.lblFormulaCode.Location = new System.Drawing.Point(10, 13);
            this.lblFormulaCode.Name = "lblFormulaCode";
            this.lblFormulaCode.Text = "配方编号";
            // 
            // txtFormulaCode
            // 
            this.txtFormulaCode.Location = new System.Drawing.Point(70, 10);
            this.txtFormulaCode.Name = "txtFormulaCode";
            this.txtFormulaCode.Size = new System.Drawing.Size(120, 21);
            // 
            // lblFormulaName
            // 
            this.lblFormulaName.AutoSize = true;
            this.lblFormulaName.Location = new System.Drawing.Point(200, 13);
            this.lblFormulaName.Name = "lblFormulaName";
            this.lblFormulaName.Text = "配方名称";
            // 
            // txtFormulaName
            // 
            this.txtFormulaName.Location = new System.Drawing.Point(260, 10);
            this.txtFormulaName.Name = "txtFormulaName";
            this.txtFormulaName.Size = new System.Drawing.Size(120, 21);
            // 
            // lblFormulaVersion
            // 
            this.lblFormulaVersion.AutoSize = true;
            this.lblFormulaVersion.Location = new System.Drawing.Point(390, 13);
            this.lblFormulaVersion.Name = "lblFormulaVersion";
            this.lblFormulaVersion.Text = "版本";
            // 
            // txtFormulaVersion
            // 
            this.txtFormulaVersion.Location = new System.Drawing.Point(425, 10);
            this.txtFormulaVersion.Name = "txtFormulaVersion";
            this.txtFormulaVersion.Size = new System.Drawing.Size(60, 21);
            // 
            // lblFormulaGroup
            // 
            this.lblFormulaGroup.AutoSize = true;
            this.lblFormulaGroup.Location = new System.Drawing.Point(495, 13);
            this.lblFormulaGroup.Name = "lblFormulaGroup";
            this.lblFormulaGroup.Text = "配方组";
            // 
            // cboFormulaGroup
            // 
            this.cboFormulaGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFormulaGroup.Location = new System.Drawing.Point(540, 10);
            this.cboFormulaGroup.Name = "cboFormulaGroup";
            this.cboFormulaGroup.Size = new System.Drawing.Size(100, 20);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(655, 8);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 25);
            this.btnAdd.Text = "新增配方";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Name = "scMain";
            this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.scMain.Panel1.Controls.Add(this.dgvFormula);
            this.scMain.Panel2.Controls.Add(this.tabDetail);
            this.scMain.SplitterDistance = 200;
            // 
            // cmsFormula
            // 
            this.cmsFormula.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCopy,
            this.tsmiDelete,
            this.tsmiVerify});
            this.cmsFormula.Name = "cmsFormula";
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Text = "复制为输入的编号";
            this.tsmiCopy.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Text = "删除(&D)";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // tsmiVerify
            // 
            this.tsmiVerify.Name = "tsmiVerify";
            this.tsmiVerify.Text = "审核";
            this.tsmiVerify.Click += new System.EventHandler(this.tsmiVerify_Click);
            // 
            // dgvFormula
            // 
            this.dgvFormula.AllowUserToAddRows = false;
            this.dgvFormula.AllowUserToDeleteRows = false;
            this.dgvFormula.BackgroundColor = System.Drawing.Color.White;
            this.dgvFormula.ContextMenuStrip = this.cmsFormula;
            this.dgvFormula.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFormula.Name = "dgvFormula";
            this.dgvFormula.RowHeadersVisible = false;
            this.dgvFormula.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_DataError);
            this.dgvFormula.ReadOnly = true;
            this.dgvFormula.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFormula.SelectionChanged += new System.EventHandler(this.dgvFormula_SelectionChanged);
            // 
            // tabDetail
            // 
            this.tabDetail.Controls.Add(this.tpEntry);
            this.tabDetail.Controls.Add(this.tpProcess);
            this.tabDetail.Controls.Add(this.tpBlowdown);
            this.tabDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDetail.Name = "tabDetail";
            // 
            // tpEntry
            // 
            this.tpEntry.Controls.Add(this.dgvEntry);
            this.tpEntry.Controls.Add(this.pnlEntry);
            this.tpEntry.Name = "tpEntry";
            this.tpEntry.Text = "配料";
            // 
            // pnlEntry
            // 
            this.pnlEntry.Controls.Add(this.lblMaterialNo);
            this.pnlEntry.Controls.Add(this.txtMaterialNo);
            this.pnlEntry.Controls.Add(this.lblScaleNo);
            this.pnlEntry.Controls.Add(this.nudScaleNo);
            this.pnlEntry.Controls.Add(this.lblStepNo);
            this.pnlEntry.Controls.Add(this.nudStepNo);
            this.pnlEntry.Controls.Add(this.lblWeight);
            this.pnlEntry.Controls.Add(this.nudWeight);
            this.pnlEntry.Controls.Add(this.btnAddEntry);
            this.pnlEntry.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlEntry.Name = "pnlEntry";
            this.pnlEntry.Size = new System.Drawing.Size(900, 40);
            // 
            // lblMaterialNo
            // 
            this.lblMaterialNo.AutoSize = true;
            this.lblMaterialNo.Location = new System.Drawing.Point(10, 13);
            this.lblMaterialNo.Name = "lblMaterialNo";
            this.lblMaterialNo.Text = "物料编号";
            // 
            // txtMaterialNo
            // 
            this.txtMaterialNo.Location = new System.Drawing.Point(70, 10);
            this.txtMaterialNo.Name = "txtMaterialNo";
            this.txtMaterialNo.Size = new System.Drawing.Size(100, 21);
            // 
            // lblScaleNo
            // 
            this.lblScaleNo.AutoSize = true;
            this.lblScaleNo.Location = new System.Drawing.Point(180, 13);
            this.lblScaleNo.Name = "lblScaleNo";
            this.lblScaleNo.Text = "秤";
            // 
            // nudScaleNo
            // 
            this.nudScaleNo.Location = new System.Drawing.Point(200, 10);
            this.nudScaleNo.Name = "nudScaleNo";
            this.nudScaleNo.Size = new System.Drawing.Size(50, 21);
            // 
            // lblStepNo
            // 
            this.lblStepNo.AutoSize = true;
            this.lblStepNo.Location = new System.Drawing.Point(260, 13);
            this.lblStepNo.Name = "lblStepNo";
            this.lblStepNo.Text = "段序";
            // 
            // nudStepNo
            // 
            this.nudStepNo.Location = new System.Drawing.Point(295, 10);
            this.nudStepNo.Name = "nudStepNo";
            this.nudStepNo.Size = new System.Drawing.Size(50, 21);
            // 
            // lblWeight
            // 
            this.lblWeight.AutoSize = true;
            this.lblWeight.Location = new System.Drawing.Point(355, 13);
            this.lblWeight.Name = "lblWeight";
            this.lblWeight.Text = "重量";
            // 
            // nudWeight
            // 
            this.nudWeight.Location = new System.Drawing.Point(390, 10);
            this.nudWeight.Name = "nudWeight";
            this.nudWeight.Size = new System.Drawing.Size(80, 21);
            this.nudWeight.DecimalPlaces = 3;
            this.nudWeight.Maximum = new decimal(new int[] {99999, 0, 0, 0});
            // 
            // btnAddEntry
            // 
            this.btnAddEntry.Location = new System.Drawing.Point(485, 8);
            this.btnAddEntry.Name = "btnAddEntry";
            this.btnAddEntry.Size = new System.Drawing.Size(90, 25);
            this.btnAddEntry.Text = "新增配料";
            this.btnAddEntry.Click += new System.EventHandler(this.btnAddEntry_Click);
            // 
            // cmsEntry
            // 
            this.cmsEntry.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDelEntry,
            this.tsmiSaveEntry});
            this.cmsEntry.Name = "cmsEntry";
            // 
            // tsmiDelEntry
            // 
            this.tsmiDelEntry.Name = "tsmiDelEntry";
            this.tsmiDelEntry.Text = "删除(&D)";
            this.tsmiDelEntry.Click += new System.EventHandler(this.tsmiDelEntry_Click);
            // 
            // tsmiSaveEntry
            // 
            this.tsmiSaveEntry.Name = "tsmiSaveEntry";
            this.tsmiSaveEntry.Text = "存档(&S)";
            this.tsmiSaveEntry.Click += new System.EventHandler(this.tsmiSaveEntry_Click);
            // 
            // dgvEntry
            // 
            this.dgvEntry.AllowUserToAddRows = false;
            this.dgvEntry.AllowUserToDeleteRows = false;
            this.dgvEntry.BackgroundColor = System.Drawing.Color.White;
            this.dgvEntry.ContextMenuStrip = this.cmsEntry;
            this.dgvEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvEntry.Name = "dgvEntry";
            this.dgvEntry.RowHeadersVisible = false;
            this.dgvEntry.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_DataError);
            // 
            // tpProcess
            // 
            this.tpProcess.Controls.Add(this.dgvProcess);
            this.tpProcess.Controls.Add(this.pnlProcess);
            this.tpProcess.Name = "tpProcess";
            this.tpProcess.Text = "工艺";
            // 
            // pnlProcess
            // 
            this.pnlProcess.Controls.Add(this.lblAction);
            this.pnlProcess.Controls.Add(this.cboAction);
            this.pnlProcess.Controls.Add(this.btnAddProcess);
            this.pnlProcess.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcess.Name = "pnlProcess";
            this.pnlProcess.Size = new System.Drawing.Size(900, 40);
            // 
            // lblAction
            // 
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new System.Drawing.Point(10, 13);
            this.lblAction.Name = "lblAction";
            this.lblAction.Text = "动作";
            // 
            // cboAction
            // 
            this.cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAction.Location = new System.Drawing.Point(50, 10);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new System.Drawing.Size(150, 20);
            // 
            // btnAddProcess
            // 
            this.btnAddProcess.Location = new System.Drawing.Point(215, 8);
            this.btnAddProcess.Name = "btnAddProcess";
            this.btnAddProcess.Size = new System.Drawing.Size(90, 25);
            this.btnAddProcess.Text = "新增工艺";
            this.btnAddProcess.Click += new System.EventHandler(this.btnAddProcess_Click);
            // 
            // cmsProcess
            // 
            this.cmsProcess.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiUp,
            this.tsmiDown,
            this.tsmiDelProcess,
            this.tsmiSaveProcess});
            this.cmsProcess.Name = "cmsProcess";
            // 
            // tsmiUp
            // 
            this.tsmiUp.Name = "tsmiUp";
            this.tsmiUp.Text = "上移";
            this.tsmiUp.Click += new System.EventHandler(this.tsmiMove_Click);
            // 
            // tsmiDown
            // 
            this.tsmiDown.Name = "tsmiDown";
            this.tsmiDown.Text = "下移";
            this.tsmiDown.Click += new System.EventHandler(this.tsmiMove_Click);
            // 
            // tsmiDelProcess
            // 
            this.tsmiDelProcess.Name = "tsmiDelProcess";
            this.tsmiDelProcess.Text = "删除(&D)";
            this.tsmiDelProcess.Click += new System.EventHandler(this.tsmiDelProcess_Click);
            // 
            // tsmiSaveProcess
            // 
            this.tsmiSaveProcess.Name = "tsmiSaveProcess";
            this.tsmiSaveProcess.Text = "存档(&S)";
            this.tsmiSaveProcess.Click += new System.EventHandler(this.tsmiSaveProcess_Click);
            // 
            // dgvProcess
            // 
            this.dgvProcess.AllowUserToAddRows = false;
            this.dgvProcess.AllowUserToDeleteRows = false;
            this.dgvProcess.BackgroundColor = System.Drawing.Color.White;
            this.dgvProcess.ContextMenuStrip = this.cmsProcess;
            this.dgvProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProcess.Name = "dgvProcess";
            this.dgvProcess.RowHeadersVisible = false;
            this.dgvProcess.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_DataError);
            this.dgvProcess.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // tpBlowdown
            // 
            this.tpBlowdown.Controls.Add(this.dgvBlowdown);
            this.tpBlowdown.Name = "tpBlowdown";
            this.tpBlowdown.Text = "排料路由";
            // 
            // cmsBlowdown
            // 
            this.cmsBlowdown.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveBlowdown});
            this.cmsBlowdown.Name = "cmsBlowdown";
            // 
            // tsmiSaveBlowdown
            // 
            this.tsmiSaveBlowdown.Name = "tsmiSaveBlowdown";
            this.tsmiSaveBlowdown.Text = "存档(&S)";
            this.tsmiSaveBlowdown.Click += new System.EventHandler(this.tsmiSaveBlowdown_Click);
            // 
            // dgvBlowdown
            // 
            this.dgvBlowdown.AllowUserToAddRows = false;
            this.dgvBlowdown.AllowUserToDeleteRows = false;
            this.dgvBlowdown.BackgroundColor = System.Drawing.Color.White;
            this.dgvBlowdown.ContextMenuStrip = this.cmsBlowdown;
            this.dgvBlowdown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvBlowdown.Name = "dgvBlowdown";
            this.dgvBlowdown.RowHeadersVisible = false;
            this.dgvBlowdown.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_DataError);
            // 
            // frm_Formula
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.scMain);
            this.Controls.Add(this.pnlTop);
            this.Controls.SetChildIndex(this.scMain, 0);   // docked last: below the inherited A+/A- toolstrip
            this.Name = "frm_Formula";
            this.ShowIcon = false;
            this.Text = "配方设置";
            this.Load += new System.EventHandler(this.frm_Formula_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblFormulaCode;
        private System.Windows.Forms.TextBox txtFormulaCode;
        private System.Windows.Forms.Label lblFormulaName;
        private System.Windows.Forms.TextBox txtFormulaName;
        private System.Windows.Forms.Label lblFormulaVersion;
        private System.Windows.Forms.TextBox txtFormulaVersion;
        private System.Windows.Forms.Label lblFormulaGroup;
        private System.Windows.Forms.ComboBox cboFormulaGroup;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.ContextMenuStrip cmsFormula;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiVerify;
        private System.Windows.Forms.DataGridView dgvFormula;
        private System.Windows.Forms.TabControl tabDetail;
        private System.Windows.Forms.TabPage tpEntry;
        private System.Windows.Forms.Panel pnlEntry;
        private System.Windows.Forms.Label lblMaterialNo;
        private System.Windows.Forms.TextBox txtMaterialNo;
        private System.Windows.Forms.Label lblScaleNo;
        private System.Windows.Forms.NumericUpDown nudScaleNo;
        private System.Windows.Forms.Label lblStepNo;
        private System.Windows.Forms.NumericUpDown nudStepNo;
        private System.Windows.Forms.Label lblWeight;
        private System.Windows.Forms.NumericUpDown nudWeight;
        private System.Windows.Forms.Button btnAddEntry;
        private System.Windows.Forms.ContextMenuStrip cmsEntry;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelEntry;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveEntry;
        private System.Windows.Forms.DataGridView dgvEntry;
        private System.Windows.Forms.TabPage tpProcess;
        private System.Windows.Forms.Panel pnlProcess;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.ComboBox cboAction;
        private System.Windows.Forms.Button btnAddProcess;
        private System.Windows.Forms.ContextMenuStrip cmsProcess;
        private System.Windows.Forms.ToolStripMenuItem tsmiUp;
        private System.Windows.Forms.ToolStripMenuItem tsmiDown;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelProcess;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveProcess;
        private System.Windows.Forms.DataGridView dgvProcess;
        private System.Windows.Forms.TabPage tpBlowdown;
        private System.Windows.Forms.ContextMenuStrip cmsBlowdown;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveBlowdown;
        private System.Windows.Forms.DataGridView dgvBlowdown;
    }
}
