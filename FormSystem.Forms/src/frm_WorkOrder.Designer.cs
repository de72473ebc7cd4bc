namespace FormSystem.Forms
{
    partial class frm_WorkOrder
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
            System.Windows.Forms.DataGridViewCellStyle formDateStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rejectsWeightStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle startTimeStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle finishTimeStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle createTimeStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle updateTimeStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.cms_WorkOrder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiQuery = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiModifyBatch = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSort = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFormulaAndPara = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPacking = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFormulaProcess = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvWorkOrder = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WorkOrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LineID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProductNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderBatchNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TargetBatchNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinishBatchNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinishWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RejectsWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FinishTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OrderState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UpdateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms_WorkOrder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkOrder)).BeginInit();
            this.SuspendLayout();
            // 
            // cms_WorkOrder
            // 
            this.cms_WorkOrder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAdd,
            this.tsmiImport,
            this.tsmiQuery,
            this.tsmiDelete,
            this.tsmiModifyBatch,
            this.tsmiSort,
            this.tsmiFormulaAndPara,
            this.tsmiEnd,
            this.tsmiPacking,
            this.tsmiFormulaProcess});
            this.cms_WorkOrder.Name = "cms_WorkOrder";
            this.cms_WorkOrder.Size = new System.Drawing.Size(181, 246);
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new System.Drawing.Size(180, 22);
            this.tsmiAdd.Text = "新建工单";
            this.tsmiAdd.Click += new System.EventHandler(this.tsmiAdd_Click);
            // 
            // tsmiImport
            // 
            this.tsmiImport.Name = "tsmiImport";
            this.tsmiImport.Size = new System.Drawing.Size(180, 22);
            this.tsmiImport.Text = "导入";
            this.tsmiImport.Click += new System.EventHandler(this.tsmiImport_Click);
            // 
            // tsmiQuery
            // 
            this.tsmiQuery.Name = "tsmiQuery";
            this.tsmiQuery.Size = new System.Drawing.Size(180, 22);
            this.tsmiQuery.Text = "查询工单";
            this.tsmiQuery.Click += new System.EventHandler(this.tsmiQuery_Click);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Size = new System.Drawing.Size(180, 22);
            this.tsmiDelete.Text = "删除工单";
            this.tsmiDelete.Click += new System.EventHandler(this.tsmiDelete_Click);
            // 
            // tsmiModifyBatch
            // 
            this.tsmiModifyBatch.Name = "tsmiModifyBatch";
            this.tsmiModifyBatch.Size = new System.Drawing.Size(180, 22);
            this.tsmiModifyBatch.Text = "修改生产批次";
            this.tsmiModifyBatch.Click += new System.EventHandler(this.tsmiModifyBatch_Click);
            // 
            // tsmiSort
            // 
            this.tsmiSort.Name = "tsmiSort";
            this.tsmiSort.Size = new System.Drawing.Size(180, 22);
            this.tsmiSort.Text = "派工顺序调整";
            this.tsmiSort.Click += new System.EventHandler(this.tsmiSort_Click);
            // 
            // tsmiFormulaAndPara
            // 
            this.tsmiFormulaAndPara.Name = "tsmiFormulaAndPara";
            this.tsmiFormulaAndPara.Size = new System.Drawing.Size(180, 22);
            this.tsmiFormulaAndPara.Tag = "FD";
            this.tsmiFormulaAndPara.Text = "查看配方及参数";
            this.tsmiFormulaAndPara.Click += new System.EventHandler(this.tsmiFormulaAndPara_Click);
            // 
            // tsmiEnd
            // 
            this.tsmiEnd.Name = "tsmiEnd";
            this.tsmiEnd.Size = new System.Drawing.Size(180, 22);
            this.tsmiEnd.Text = "工单结案";
            this.tsmiEnd.Click += new System.EventHandler(this.tsmiEnd_Click);
            // 
            // tsmiPacking
            // 
            this.tsmiPacking.Name = "tsmiPacking";
            this.tsmiPacking.ShowShortcutKeys = false;
            this.tsmiPacking.Size = new System.Drawing.Size(180, 22);
            this.tsmiPacking.Text = "包装称重";
            this.tsmiPacking.Click += new System.EventHandler(this.tsmiPacking_Click);
            // 
            // tsmiFormulaProcess
            // 
            this.tsmiFormulaProcess.Name = "tsmiFormulaProcess";
            this.tsmiFormulaProcess.Size = new System.Drawing.Size(180, 22);
            this.tsmiFormulaProcess.Tag = "FD";
            this.tsmiFormulaProcess.Text = "查看配方工艺";
            this.tsmiFormulaProcess.Click += new System.EventHandler(this.tsmiFormulaProcess_Click);
            // 
            // dgvWorkOrder
            // 
            this.dgvWorkOrder.AllowUserToAddRows = false;
            this.dgvWorkOrder.AllowUserToDeleteRows = false;
            this.dgvWorkOrder.AllowUserToResizeRows = false;
            this.dgvWorkOrder.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvWorkOrder.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvWorkOrder.BackgroundColor = System.Drawing.Color.White;
            this.dgvWorkOrder.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWorkOrder.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.WorkOrderNo,
            this.FormDate,
            this.LineID,
            this.ProductNo,
            this.OrderBatchNum,
            this.TargetBatchNum,
            this.OrderWeight,
            this.FinishBatchNum,
            this.FinishWeight,
            this.RejectsWeight,
            this.StartTime,
            this.FinishTime,
            this.OrderState,
            this.CreateTime,
            this.UpdateTime});
            this.dgvWorkOrder.ContextMenuStrip = this.cms_WorkOrder;
            this.dgvWorkOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWorkOrder.Location = new System.Drawing.Point(0, 25);
            this.dgvWorkOrder.MultiSelect = false;
            this.dgvWorkOrder.Name = "dgvWorkOrder";
            this.dgvWorkOrder.ReadOnly = true;
            this.dgvWorkOrder.RowHeadersWidth = 65;
            this.dgvWorkOrder.RowTemplate.Height = 23;
            this.dgvWorkOrder.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvWorkOrder.Size = new System.Drawing.Size(1061, 624);
            this.dgvWorkOrder.TabIndex = 2;
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            this.id.Width = 42;
            // 
            // WorkOrderNo
            // 
            this.WorkOrderNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.WorkOrderNo.DataPropertyName = "WorkOrderNo";
            this.WorkOrderNo.HeaderText = "工单号";
            this.WorkOrderNo.MinimumWidth = 61;
            this.WorkOrderNo.Name = "WorkOrderNo";
            this.WorkOrderNo.ReadOnly = true;
            this.WorkOrderNo.Width = 66;
            // 
            // FormDate
            // 
            this.FormDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.FormDate.DataPropertyName = "FormDate";
            formDateStyle.Format = "yyyy-MM-dd";
            this.FormDate.DefaultCellStyle = formDateStyle;
            this.FormDate.HeaderText = "单据日期";
            this.FormDate.MinimumWidth = 100;
            this.FormDate.Name = "FormDate";
            this.FormDate.ReadOnly = true;
            // 
            // LineID
            // 
            this.LineID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.LineID.DataPropertyName = "LineID";
            this.LineID.FillWeight = 90F;
            this.LineID.HeaderText = "产线";
            this.LineID.MinimumWidth = 50;
            this.LineID.Name = "LineID";
            this.LineID.ReadOnly = true;
            this.LineID.Width = 54;
            // 
            // ProductNo
            // 
            this.ProductNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ProductNo.DataPropertyName = "ProductNo";
            this.ProductNo.FillWeight = 80F;
            this.ProductNo.HeaderText = "产品编号";
            this.ProductNo.MinimumWidth = 100;
            this.ProductNo.Name = "ProductNo";
            this.ProductNo.ReadOnly = true;
            // 
            // OrderBatchNum
            // 
            this.OrderBatchNum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.OrderBatchNum.DataPropertyName = "OrderBatchNum";
            this.OrderBatchNum.FillWeight = 70F;
            this.OrderBatchNum.HeaderText = "工单批次";
            this.OrderBatchNum.MinimumWidth = 100;
            this.OrderBatchNum.Name = "OrderBatchNum";
            this.OrderBatchNum.ReadOnly = true;
            this.OrderBatchNum.Visible = false;
            // 
            // TargetBatchNum
            // 
            this.TargetBatchNum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TargetBatchNum.DataPropertyName = "TargetBatchNum";
            this.TargetBatchNum.FillWeight = 70F;
            this.TargetBatchNum.HeaderText = "工单批次";
            this.TargetBatchNum.MinimumWidth = 100;
            this.TargetBatchNum.Name = "TargetBatchNum";
            this.TargetBatchNum.ReadOnly = true;
            // 
            // OrderWeight
            // 
            this.OrderWeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.OrderWeight.DataPropertyName = "OrderWeight";
            this.OrderWeight.FillWeight = 80F;
            this.OrderWeight.HeaderText = "派工重量";
            this.OrderWeight.MinimumWidth = 100;
            this.OrderWeight.Name = "OrderWeight";
            this.OrderWeight.ReadOnly = true;
            // 
            // FinishBatchNum
            // 
            this.FinishBatchNum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.FinishBatchNum.DataPropertyName = "FinishBatchNum";
            this.FinishBatchNum.FillWeight = 70F;
            this.FinishBatchNum.HeaderText = "完工批次";
            this.FinishBatchNum.MinimumWidth = 100;
            this.FinishBatchNum.Name = "FinishBatchNum";
            this.FinishBatchNum.ReadOnly = true;
            // 
            // FinishWeight
            // 
            this.FinishWeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.FinishWeight.DataPropertyName = "FinishWeight";
            this.FinishWeight.FillWeight = 80F;
            this.FinishWeight.HeaderText = "完工重量";
            this.FinishWeight.MinimumWidth = 100;
            this.FinishWeight.Name = "FinishWeight";
            this.FinishWeight.ReadOnly = true;
            // 
            // RejectsWeight
            // 
            this.RejectsWeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.RejectsWeight.DataPropertyName = "RejectsWeight";
            rejectsWeightStyle.Format = "0.0";
            this.RejectsWeight.DefaultCellStyle = rejectsWeightStyle;
            this.RejectsWeight.FillWeight = 80F;
            this.RejectsWeight.HeaderText = "不良品重量";
            this.RejectsWeight.MinimumWidth = 100;
            this.RejectsWeight.Name = "RejectsWeight";
            this.RejectsWeight.ReadOnly = true;
            // 
            // StartTime
            // 
            this.StartTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.StartTime.DataPropertyName = "StartTime";
            startTimeStyle.Format = "yyyy-MM-dd HH:mm";
            this.StartTime.DefaultCellStyle = startTimeStyle;
            this.StartTime.FillWeight = 90F;
            this.StartTime.HeaderText = "开工时间";
            this.StartTime.MinimumWidth = 100;
            this.StartTime.Name = "StartTime";
            this.StartTime.ReadOnly = true;
            // 
            // FinishTime
            // 
            this.FinishTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.FinishTime.DataPropertyName = "FinishTime";
            finishTimeStyle.Format = "yyyy-MM-dd HH:mm";
            this.FinishTime.DefaultCellStyle = finishTimeStyle;
            this.FinishTime.FillWeight = 90F;
            this.FinishTime.HeaderText = "完工时间";
            this.FinishTime.MinimumWidth = 100;
            this.FinishTime.Name = "FinishTime";
            this.FinishTime.ReadOnly = true;
            // 
            // OrderState
            // 
            this.OrderState.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.OrderState.DataPropertyName = "OrderState";
            this.OrderState.FillWeight = 90F;
            this.OrderState.HeaderText = "工单状态";
            this.OrderState.MinimumWidth = 100;
            this.OrderState.Name = "OrderState";
            this.OrderState.ReadOnly = true;
            this.OrderState.Visible = false;
            // 
            // CreateTime
            // 
            this.CreateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.CreateTime.DataPropertyName = "CreateTime";
            createTimeStyle.Format = "yyyy-MM-dd HH:mm";
            this.CreateTime.DefaultCellStyle = createTimeStyle;
            this.CreateTime.FillWeight = 90F;
            this.CreateTime.HeaderText = "创建时间";
            this.CreateTime.MinimumWidth = 100;
            this.CreateTime.Name = "CreateTime";
            this.CreateTime.ReadOnly = true;
            // 
            // UpdateTime
            // 
            this.UpdateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.UpdateTime.DataPropertyName = "UpdateTime";
            updateTimeStyle.Format = "yyyy-MM-dd HH:mm";
            this.UpdateTime.DefaultCellStyle = updateTimeStyle;
            this.UpdateTime.FillWeight = 90F;
            this.UpdateTime.HeaderText = "修改时间";
            this.UpdateTime.MinimumWidth = 100;
            this.UpdateTime.Name = "UpdateTime";
            this.UpdateTime.ReadOnly = true;
            // 
            // frm_WorkOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1061, 649);
            this.Controls.Add(this.dgvWorkOrder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.Name = "frm_WorkOrder";
            this.ShowIcon = false;
            this.Text = "工单管理";
            this.Load += new System.EventHandler(this.frm_WorkOrder_Load);
            this.Controls.SetChildIndex(this.dgvWorkOrder, 0);
            this.cms_WorkOrder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkOrder)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cms_WorkOrder;
        private System.Windows.Forms.ToolStripMenuItem tsmiAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmiImport;
        private System.Windows.Forms.ToolStripMenuItem tsmiQuery;
        private System.Windows.Forms.ToolStripMenuItem tsmiDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiModifyBatch;
        private System.Windows.Forms.ToolStripMenuItem tsmiSort;
        private System.Windows.Forms.ToolStripMenuItem tsmiFormulaAndPara;
        private System.Windows.Forms.ToolStripMenuItem tsmiEnd;
        private System.Windows.Forms.ToolStripMenuItem tsmiPacking;
        private System.Windows.Forms.ToolStripMenuItem tsmiFormulaProcess;
        private System.Windows.Forms.DataGridView dgvWorkOrder;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn WorkOrderNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn LineID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProductNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderBatchNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn TargetBatchNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinishBatchNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinishWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn RejectsWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn FinishTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn OrderState;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn UpdateTime;
    }
}
