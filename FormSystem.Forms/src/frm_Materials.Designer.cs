namespace FormSystem.Forms
{
    partial class frm_Materials
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.CMS_PN = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSave = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvPN = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartClass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Units = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.UnitBagWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitBarcodeWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BarcodeFormat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UsefulLife = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Notes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartClassName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValidFlag = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.EditTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CMS_PN.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPN)).BeginInit();
            this.SuspendLayout();
            // 
            // CMS_PN
            // 
            this.CMS_PN.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAdd,
            this.tsmDelete,
            this.tsmSave});
            this.CMS_PN.Name = "CMS_PN";
            this.CMS_PN.Size = new System.Drawing.Size(118, 70);
            // 
            // tsmAdd
            // 
            this.tsmAdd.Name = "tsmAdd";
            this.tsmAdd.Size = new System.Drawing.Size(117, 22);
            this.tsmAdd.Text = "新增(&A)";
            this.tsmAdd.Click += new System.EventHandler(this.tsmAdd_Click);
            // 
            // tsmDelete
            // 
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Size = new System.Drawing.Size(117, 22);
            this.tsmDelete.Text = "删除(&D)";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // tsmSave
            // 
            this.tsmSave.Name = "tsmSave";
            this.tsmSave.Size = new System.Drawing.Size(117, 22);
            this.tsmSave.Text = "存档(&S)";
            this.tsmSave.Click += new System.EventHandler(this.tsmSave_Click);
            // 
            // dgvPN
            // 
            this.dgvPN.AllowUserToAddRows = false;
            this.dgvPN.AllowUserToDeleteRows = false;
            this.dgvPN.AllowUserToResizeRows = false;
            this.dgvPN.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
            this.dgvPN.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvPN.BackgroundColor = System.Drawing.Color.White;
            this.dgvPN.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPN.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.PartNo,
            this.PartName,
            this.PartClass,
            this.Units,
            this.UnitBagWeight,
            this.UnitBarcodeWeight,
            this.BarcodeFormat,
            this.UsefulLife,
            this.Notes,
            this.PartClassName,
            this.ValidFlag,
            this.EditTime});
            this.dgvPN.ContextMenuStrip = this.CMS_PN;
            this.dgvPN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPN.Location = new System.Drawing.Point(0, 25);
            this.dgvPN.MultiSelect = false;
            this.dgvPN.Name = "dgvPN";
            this.dgvPN.RowTemplate.Height = 23;
            this.dgvPN.Size = new System.Drawing.Size(1082, 566);
            this.dgvPN.TabIndex = 2;
            this.dgvPN.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPN_CellEndEdit);
            this.dgvPN.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvPN_CellMouseDown);
            this.dgvPN.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvPN_DataError);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.Frozen = true;
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            this.id.Width = 5;
            // 
            // PartNo
            // 
            this.PartNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.PartNo.DataPropertyName = "PartNo";
            this.PartNo.Frozen = true;
            this.PartNo.HeaderText = "物料编号";
            this.PartNo.Name = "PartNo";
            this.PartNo.ReadOnly = true;
            this.PartNo.Width = 78;
            // 
            // PartName
            // 
            this.PartName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.PartName.DataPropertyName = "PartName";
            this.PartName.Frozen = true;
            this.PartName.HeaderText = "物料名称";
            this.PartName.Name = "PartName";
            this.PartName.Width = 78;
            // 
            // PartClass
            // 
            this.PartClass.DataPropertyName = "PartClass";
            this.PartClass.Frozen = true;
            this.PartClass.HeaderText = "物料类别";
            this.PartClass.Name = "PartClass";
            this.PartClass.ReadOnly = true;
            this.PartClass.Visible = false;
            this.PartClass.Width = 5;
            // 
            // Units
            // 
            this.Units.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Units.DataPropertyName = "Units";
            this.Units.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.Units.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Units.Frozen = true;
            this.Units.HeaderText = "单位";
            this.Units.Name = "Units";
            this.Units.ReadOnly = true;
            this.Units.Width = 35;
            // 
            // UnitBagWeight
            // 
            this.UnitBagWeight.DataPropertyName = "UnitBagWeight";
            dataGridViewCellStyle1.Format = "N1";
            this.UnitBagWeight.DefaultCellStyle = dataGridViewCellStyle1;
            this.UnitBagWeight.HeaderText = "每包重量";
            this.UnitBagWeight.Name = "UnitBagWeight";
            this.UnitBagWeight.Visible = false;
            this.UnitBagWeight.Width = 5;
            // 
            // UnitBarcodeWeight
            // 
            this.UnitBarcodeWeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.UnitBarcodeWeight.DataPropertyName = "UnitBarcodeWeight";
            dataGridViewCellStyle2.Format = "N1";
            this.UnitBarcodeWeight.DefaultCellStyle = dataGridViewCellStyle2;
            this.UnitBarcodeWeight.FillWeight = 150F;
            this.UnitBarcodeWeight.Frozen = true;
            this.UnitBarcodeWeight.HeaderText = "单位条码重量";
            this.UnitBarcodeWeight.MinimumWidth = 100;
            this.UnitBarcodeWeight.Name = "UnitBarcodeWeight";
            this.UnitBarcodeWeight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BarcodeFormat
            // 
            this.BarcodeFormat.DataPropertyName = "BarcodeFormat";
            this.BarcodeFormat.HeaderText = "条码编号格式";
            this.BarcodeFormat.Name = "BarcodeFormat";
            this.BarcodeFormat.Visible = false;
            this.BarcodeFormat.Width = 5;
            // 
            // UsefulLife
            // 
            this.UsefulLife.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.UsefulLife.DataPropertyName = "UsefulLife";
            this.UsefulLife.Frozen = true;
            this.UsefulLife.HeaderText = "质保期(天)";
            this.UsefulLife.Name = "UsefulLife";
            this.UsefulLife.Width = 147;
            // 
            // Notes
            // 
            this.Notes.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Notes.DataPropertyName = "Notes";
            this.Notes.HeaderText = "备注";
            this.Notes.Name = "Notes";
            this.Notes.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Notes.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Notes.Visible = false;
            // 
            // PartClassName
            // 
            this.PartClassName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.PartClassName.DataPropertyName = "PartClassName";
            this.PartClassName.Frozen = true;
            this.PartClassName.HeaderText = "原料类别";
            this.PartClassName.Name = "PartClassName";
            this.PartClassName.ReadOnly = true;
            this.PartClassName.Width = 78;
            // 
            // ValidFlag
            // 
            this.ValidFlag.DataPropertyName = "ValidFlag";
            this.ValidFlag.HeaderText = "有效";
            this.ValidFlag.Name = "ValidFlag";
            this.ValidFlag.ReadOnly = true;
            this.ValidFlag.Visible = false;
            this.ValidFlag.Width = 5;
            // 
            // EditTime
            // 
            this.EditTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.EditTime.DataPropertyName = "EditTime";
            this.EditTime.HeaderText = "编辑时间";
            this.EditTime.Name = "EditTime";
            this.EditTime.ReadOnly = true;
            this.EditTime.Width = 130;
            // 
            // frm_Materials
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1082, 591);
            this.Controls.Add(this.dgvPN);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_Materials";
            this.ShowIcon = false;
            this.Text = "物料基本资料";
            this.Load += new System.EventHandler(this.frm_Materials_Load);
            this.Controls.SetChildIndex(this.dgvPN, 0);
            this.CMS_PN.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPN)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip CMS_PN;
        private System.Windows.Forms.ToolStripMenuItem tsmAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmSave;
        private System.Windows.Forms.DataGridView dgvPN;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartClass;
        private System.Windows.Forms.DataGridViewComboBoxColumn Units;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitBagWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitBarcodeWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn BarcodeFormat;
        private System.Windows.Forms.DataGridViewTextBoxColumn UsefulLife;
        private System.Windows.Forms.DataGridViewTextBoxColumn Notes;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartClassName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ValidFlag;
        private System.Windows.Forms.DataGridViewTextBoxColumn EditTime;
    }
}
