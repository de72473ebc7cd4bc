using FormSystem.Forms.frmTemplates;
namespace FormSystem.Forms
{
    partial class frm_WorkingParameterModify : FrmTemp4
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cms1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvWorkingParameter = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FormulaGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WorkOrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScaleNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StepNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PartName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaterialWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DropDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Inch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkingParameter)).BeginInit();
            this.SuspendLayout();
            // 
            // cms1
            // 
            this.cms1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cms1.Name = "cms1";
            this.cms1.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // dgvWorkingParameter
            // 
            this.dgvWorkingParameter.AllowUserToAddRows = false;
            this.dgvWorkingParameter.AllowUserToDeleteRows = false;
            this.dgvWorkingParameter.AllowUserToResizeRows = false;
            this.dgvWorkingParameter.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvWorkingParameter.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvWorkingParameter.BackgroundColor = System.Drawing.Color.White;
            this.dgvWorkingParameter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWorkingParameter.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.FormulaGUID,
            this.WorkOrderNo,
            this.ScaleNo,
            this.StepNo,
            this.MaterialNo,
            this.PartName,
            this.MaterialWeight,
            this.Speed1,
            this.DropDiff,
            this.Tolerance,
            this.Inch});
            this.dgvWorkingParameter.ContextMenuStrip = this.cms1;
            this.dgvWorkingParameter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWorkingParameter.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvWorkingParameter.Location = new System.Drawing.Point(0, 25);
            this.dgvWorkingParameter.Name = "dgvWorkingParameter";
            this.dgvWorkingParameter.RowHeadersVisible = false;
            this.dgvWorkingParameter.RowTemplate.Height = 23;
            this.dgvWorkingParameter.Size = new System.Drawing.Size(1079, 482);
            this.dgvWorkingParameter.TabIndex = 2;
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.MinimumWidth = 100;
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // FormulaGUID
            // 
            this.FormulaGUID.DataPropertyName = "FormulaGUID";
            this.FormulaGUID.HeaderText = "FormulaGUID";
            this.FormulaGUID.Name = "FormulaGUID";
            this.FormulaGUID.ReadOnly = true;
            this.FormulaGUID.Visible = false;
            // 
            // WorkOrderNo
            // 
            this.WorkOrderNo.DataPropertyName = "WorkOrderNo";
            this.WorkOrderNo.FillWeight = 374.3621F;
            this.WorkOrderNo.HeaderText = "工单编号";
            this.WorkOrderNo.MinimumWidth = 150;
            this.WorkOrderNo.Name = "WorkOrderNo";
            this.WorkOrderNo.ReadOnly = true;
            this.WorkOrderNo.Width = 150;
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.FillWeight = 26.83344F;
            this.ScaleNo.HeaderText = "磅秤序号";
            this.ScaleNo.MinimumWidth = 100;
            this.ScaleNo.Name = "ScaleNo";
            this.ScaleNo.ReadOnly = true;
            // 
            // StepNo
            // 
            this.StepNo.DataPropertyName = "StepNo";
            this.StepNo.FillWeight = 26.83344F;
            this.StepNo.HeaderText = "排料段序";
            this.StepNo.MinimumWidth = 100;
            this.StepNo.Name = "StepNo";
            this.StepNo.ReadOnly = true;
            // 
            // MaterialNo
            // 
            this.MaterialNo.DataPropertyName = "MaterialNo";
            this.MaterialNo.FillWeight = 26.83344F;
            this.MaterialNo.HeaderText = "物料编号";
            this.MaterialNo.MinimumWidth = 100;
            this.MaterialNo.Name = "MaterialNo";
            this.MaterialNo.ReadOnly = true;
            // 
            // PartName
            // 
            this.PartName.DataPropertyName = "PartName";
            this.PartName.FillWeight = 26.83344F;
            this.PartName.HeaderText = "物料名称";
            this.PartName.MinimumWidth = 100;
            this.PartName.Name = "PartName";
            this.PartName.ReadOnly = true;
            // 
            // MaterialWeight
            // 
            this.MaterialWeight.DataPropertyName = "MaterialWeight";
            dataGridViewCellStyle1.Format = "0.00";
            this.MaterialWeight.DefaultCellStyle = dataGridViewCellStyle1;
            this.MaterialWeight.FillWeight = 26.83344F;
            this.MaterialWeight.HeaderText = "重量";
            this.MaterialWeight.MinimumWidth = 100;
            this.MaterialWeight.Name = "MaterialWeight";
            this.MaterialWeight.ReadOnly = true;
            // 
            // Speed1
            // 
            this.Speed1.DataPropertyName = "Speed1";
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle2.Format = "0.00";
            this.Speed1.DefaultCellStyle = dataGridViewCellStyle2;
            this.Speed1.FillWeight = 26.83344F;
            this.Speed1.HeaderText = "一段速";
            this.Speed1.MinimumWidth = 100;
            this.Speed1.Name = "Speed1";
            // 
            // DropDiff
            // 
            this.DropDiff.DataPropertyName = "DropDiff";
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle3.Format = "0.00";
            this.DropDiff.DefaultCellStyle = dataGridViewCellStyle3;
            this.DropDiff.FillWeight = 26.83344F;
            this.DropDiff.HeaderText = "落差";
            this.DropDiff.MinimumWidth = 100;
            this.DropDiff.Name = "DropDiff";
            // 
            // Tolerance
            // 
            this.Tolerance.DataPropertyName = "Tolerance";
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle4.Format = "0.00";
            this.Tolerance.DefaultCellStyle = dataGridViewCellStyle4;
            this.Tolerance.FillWeight = 289.3401F;
            this.Tolerance.HeaderText = "允差";
            this.Tolerance.MinimumWidth = 100;
            this.Tolerance.Name = "Tolerance";
            // 
            // Inch
            // 
            this.Inch.DataPropertyName = "Inch";
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle5.Format = "0.00";
            this.Inch.DefaultCellStyle = dataGridViewCellStyle5;
            this.Inch.FillWeight = 148.4637F;
            this.Inch.HeaderText = "寸动";
            this.Inch.MinimumWidth = 100;
            this.Inch.Name = "Inch";
            // 
            // frm_WorkingParameterModify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1079, 507);
            this.Controls.Add(this.dgvWorkingParameter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "frm_WorkingParameterModify";
            this.ShowIcon = false;
            this.Text = "生产参数修改";
            this.Load += new System.EventHandler(this.frm_WorkingParameterModify_Load);
            this.Controls.SetChildIndex(this.dgvWorkingParameter, 0);
            this.cms1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvWorkingParameter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cms1;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.DataGridView dgvWorkingParameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn FormulaGUID;
        private System.Windows.Forms.DataGridViewTextBoxColumn WorkOrderNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScaleNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn StepNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn PartName;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaterialWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DropDiff;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tolerance;
        private System.Windows.Forms.DataGridViewTextBoxColumn Inch;
    }
}
