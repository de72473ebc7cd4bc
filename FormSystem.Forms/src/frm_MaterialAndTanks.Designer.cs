namespace FormSystem.Forms
{
    partial class frm_MaterialAndTanks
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cms1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSelectPN = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClearPN = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiModifyMGN = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvBucket = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AreaNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BucketGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BucketNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBucket)).BeginInit();
            this.SuspendLayout();
            // 
            // cms1
            // 
            this.cms1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSelectPN,
            this.tsmiClearPN,
            this.tsmiModifyMGN});
            this.cms1.Name = "cms1";
            this.cms1.Size = new System.Drawing.Size(169, 70);
            // 
            // tsmiSelectPN
            // 
            this.tsmiSelectPN.Name = "tsmiSelectPN";
            this.tsmiSelectPN.Size = new System.Drawing.Size(180, 22);
            this.tsmiSelectPN.Text = "选取物料(&S)";
            this.tsmiSelectPN.Click += new System.EventHandler(this.tsmiSelectPN_Click);
            // 
            // tsmiClearPN
            // 
            this.tsmiClearPN.Name = "tsmiClearPN";
            this.tsmiClearPN.Size = new System.Drawing.Size(180, 22);
            this.tsmiClearPN.Text = "清空物料(&C)";
            this.tsmiClearPN.Click += new System.EventHandler(this.tsmiClearPN_Click);
            // 
            // tsmiModifyMGN
            // 
            this.tsmiModifyMGN.Name = "tsmiModifyMGN";
            this.tsmiModifyMGN.Size = new System.Drawing.Size(180, 22);
            this.tsmiModifyMGN.Text = "料桶组号修改(M)";
            this.tsmiModifyMGN.Click += new System.EventHandler(this.tsmiModifyMGN_Click);
            // 
            // dgvBucket
            // 
            this.dgvBucket.AllowUserToAddRows = false;
            this.dgvBucket.AllowUserToDeleteRows = false;
            this.dgvBucket.AllowUserToResizeRows = false;
            this.dgvBucket.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvBucket.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvBucket.BackgroundColor = System.Drawing.Color.White;
            this.dgvBucket.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBucket.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.AreaNo,
            this.BucketGroup,
            this.BucketNo,
            this.PartNo});
            this.dgvBucket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvBucket.Location = new System.Drawing.Point(0, 25);
            this.dgvBucket.MultiSelect = false;
            this.dgvBucket.Name = "dgvBucket";
            this.dgvBucket.ReadOnly = true;
            this.dgvBucket.RowHeadersVisible = false;
            this.dgvBucket.RowTemplate.Height = 23;
            this.dgvBucket.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBucket.Size = new System.Drawing.Size(554, 532);
            this.dgvBucket.TabIndex = 3;
            this.dgvBucket.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvBucket_CellMouseDoubleClick);
            this.dgvBucket.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvBucket_CellMouseDown);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.Frozen = true;
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // AreaNo
            // 
            this.AreaNo.DataPropertyName = "AreaNo";
            this.AreaNo.HeaderText = "原料区号";
            this.AreaNo.Name = "AreaNo";
            this.AreaNo.ReadOnly = true;
            this.AreaNo.Width = 78;
            // 
            // BucketGroup
            // 
            this.BucketGroup.DataPropertyName = "BucketGroup";
            this.BucketGroup.HeaderText = "料桶组号";
            this.BucketGroup.Name = "BucketGroup";
            this.BucketGroup.ReadOnly = true;
            this.BucketGroup.Width = 78;
            // 
            // BucketNo
            // 
            this.BucketNo.DataPropertyName = "BucketNo";
            this.BucketNo.HeaderText = "料桶编号";
            this.BucketNo.Name = "BucketNo";
            this.BucketNo.ReadOnly = true;
            this.BucketNo.Width = 78;
            // 
            // PartNo
            // 
            this.PartNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PartNo.DataPropertyName = "PartNo";
            this.PartNo.HeaderText = "物料编号";
            this.PartNo.Name = "PartNo";
            this.PartNo.ReadOnly = true;
            this.PartNo.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.PartNo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // frm_MaterialAndTanks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 557);
            this.Controls.Add(this.dgvBucket);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "frm_MaterialAndTanks";
            this.ShowIcon = false;
            this.Text = "原料和料桶";
            this.Load += new System.EventHandler(this.frm_MaterialAndTanks_Load);
            this.Controls.SetChildIndex(this.dgvBucket, 0);
            this.cms1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvBucket)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ContextMenuStrip cms1;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectPN;
        private System.Windows.Forms.ToolStripMenuItem tsmiClearPN;
        private System.Windows.Forms.ToolStripMenuItem tsmiModifyMGN;
        private System.Windows.Forms.DataGridView dgvBucket;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn AreaNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn BucketGroup;
        private System.Windows.Forms.DataGridViewTextBoxColumn BucketNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartNo;
    }
}
