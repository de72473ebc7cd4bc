namespace FormSystem.Forms
{
    partial class frm_WorkOrderProcess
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabProcess = new System.Windows.Forms.TabPage();
            this.dgvProcessEntry = new System.Windows.Forms.DataGridView();
            this.SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StepNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConfigCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ActionID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MixingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MixingTemp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RotateSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Pressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClosingConditionID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConditionID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TurningTimes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RisingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FallingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabHProcess = new System.Windows.Forms.TabPage();
            this.dgvHMProcessEntry = new System.Windows.Forms.DataGridView();
            this.H_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_MFormulaGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_StepNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_ConfigCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_ActionID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_MixingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_MixingTemp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_HighLowSpeedID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_PlatformID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.H_ClosingConditionID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabLProcess = new System.Windows.Forms.TabPage();
            this.dgvLMProcessEntry = new System.Windows.Forms.DataGridView();
            this.L_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_MFormulaGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_ConfigCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_ActionID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_MixingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_MixingTemp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.L_ClosingConditionID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabControl1.SuspendLayout();
            this.tabProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcessEntry)).BeginInit();
            this.tabHProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHMProcessEntry)).BeginInit();
            this.tabLProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLMProcessEntry)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabProcess);
            this.tabControl1.Controls.Add(this.tabHProcess);
            this.tabControl1.Controls.Add(this.tabLProcess);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(956, 483);
            this.tabControl1.TabIndex = 3;
            // 
            // tabProcess
            // 
            this.tabProcess.Controls.Add(this.dgvProcessEntry);
            this.tabProcess.Location = new System.Drawing.Point(4, 22);
            this.tabProcess.Name = "tabProcess";
            this.tabProcess.Padding = new System.Windows.Forms.Padding(3);
            this.tabProcess.Size = new System.Drawing.Size(948, 457);
            this.tabProcess.TabIndex = 0;
            this.tabProcess.Text = "生产工艺";
            this.tabProcess.UseVisualStyleBackColor = true;
            // 
            // dgvProcessEntry
            // 
            this.dgvProcessEntry.AllowUserToAddRows = false;
            this.dgvProcessEntry.AllowUserToDeleteRows = false;
            this.dgvProcessEntry.AllowUserToResizeRows = false;
            this.dgvProcessEntry.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvProcessEntry.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvProcessEntry.BackgroundColor = System.Drawing.Color.White;
            this.dgvProcessEntry.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProcessEntry.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SN,
            this.StepNo,
            this.ConfigCode,
            this.ActionID,
            this.MixingTime,
            this.MixingTemp,
            this.RotateSpeed,
            this.Pressure,
            this.ClosingConditionID,
            this.ConditionID,
            this.TurningTimes,
            this.RisingTime,
            this.FallingTime});
            this.dgvProcessEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProcessEntry.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvProcessEntry.Location = new System.Drawing.Point(3, 3);
            this.dgvProcessEntry.MultiSelect = false;
            this.dgvProcessEntry.Name = "dgvProcessEntry";
            this.dgvProcessEntry.ReadOnly = true;
            this.dgvProcessEntry.RowHeadersVisible = false;
            this.dgvProcessEntry.RowTemplate.Height = 23;
            this.dgvProcessEntry.Size = new System.Drawing.Size(942, 451);
            this.dgvProcessEntry.TabIndex = 3;
            // 
            // SN
            // 
            this.SN.DataPropertyName = "SN";
            this.SN.HeaderText = "步序";
            this.SN.Name = "SN";
            this.SN.ReadOnly = true;
            this.SN.Width = 54;
            // 
            // StepNo
            // 
            this.StepNo.DataPropertyName = "StepNo";
            this.StepNo.HeaderText = "StepNo";
            this.StepNo.Name = "StepNo";
            this.StepNo.ReadOnly = true;
            this.StepNo.Visible = false;
            this.StepNo.Width = 66;
            // 
            // ConfigCode
            // 
            this.ConfigCode.DataPropertyName = "ConfigCode";
            this.ConfigCode.HeaderText = "ConfigCode";
            this.ConfigCode.Name = "ConfigCode";
            this.ConfigCode.ReadOnly = true;
            this.ConfigCode.Visible = false;
            this.ConfigCode.Width = 90;
            // 
            // ActionID
            // 
            this.ActionID.DataPropertyName = "ActionID";
            this.ActionID.HeaderText = "动作";
            this.ActionID.Name = "ActionID";
            this.ActionID.ReadOnly = true;
            this.ActionID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ActionID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ActionID.Width = 35;
            // 
            // MixingTime
            // 
            this.MixingTime.DataPropertyName = "MixingTime";
            this.MixingTime.HeaderText = "混炼时间";
            this.MixingTime.Name = "MixingTime";
            this.MixingTime.ReadOnly = true;
            this.MixingTime.Width = 78;
            // 
            // MixingTemp
            // 
            this.MixingTemp.DataPropertyName = "MixingTemp";
            this.MixingTemp.HeaderText = "混炼温度";
            this.MixingTemp.Name = "MixingTemp";
            this.MixingTemp.ReadOnly = true;
            this.MixingTemp.Width = 78;
            // 
            // RotateSpeed
            // 
            this.RotateSpeed.DataPropertyName = "RotateSpeed";
            this.RotateSpeed.HeaderText = "主机转速";
            this.RotateSpeed.Name = "RotateSpeed";
            this.RotateSpeed.ReadOnly = true;
            this.RotateSpeed.Width = 78;
            // 
            // Pressure
            // 
            this.Pressure.DataPropertyName = "Pressure";
            this.Pressure.HeaderText = "上顶栓压力";
            this.Pressure.Name = "Pressure";
            this.Pressure.ReadOnly = true;
            this.Pressure.Width = 90;
            // 
            // ClosingConditionID
            // 
            this.ClosingConditionID.DataPropertyName = "ClosingConditionID";
            this.ClosingConditionID.HeaderText = "完成条件";
            this.ClosingConditionID.Name = "ClosingConditionID";
            this.ClosingConditionID.ReadOnly = true;
            this.ClosingConditionID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ClosingConditionID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ClosingConditionID.Width = 59;
            // 
            // ConditionID
            // 
            this.ConditionID.DataPropertyName = "ConditionID";
            this.ConditionID.HeaderText = "ConditionID";
            this.ConditionID.Name = "ConditionID";
            this.ConditionID.ReadOnly = true;
            this.ConditionID.Visible = false;
            this.ConditionID.Width = 96;
            // 
            // TurningTimes
            // 
            this.TurningTimes.DataPropertyName = "TurningTimes";
            this.TurningTimes.HeaderText = "翻转次数";
            this.TurningTimes.Name = "TurningTimes";
            this.TurningTimes.ReadOnly = true;
            this.TurningTimes.Width = 78;
            // 
            // RisingTime
            // 
            this.RisingTime.DataPropertyName = "RisingTime";
            this.RisingTime.HeaderText = "上升时间";
            this.RisingTime.Name = "RisingTime";
            this.RisingTime.ReadOnly = true;
            this.RisingTime.Width = 78;
            // 
            // FallingTime
            // 
            this.FallingTime.DataPropertyName = "FallingTime";
            this.FallingTime.HeaderText = "下降时间";
            this.FallingTime.Name = "FallingTime";
            this.FallingTime.ReadOnly = true;
            this.FallingTime.Width = 78;
            // 
            // tabHProcess
            // 
            this.tabHProcess.Controls.Add(this.dgvHMProcessEntry);
            this.tabHProcess.Location = new System.Drawing.Point(4, 22);
            this.tabHProcess.Name = "tabHProcess";
            this.tabHProcess.Padding = new System.Windows.Forms.Padding(3);
            this.tabHProcess.Size = new System.Drawing.Size(948, 457);
            this.tabHProcess.TabIndex = 1;
            this.tabHProcess.Text = "高混工艺";
            this.tabHProcess.UseVisualStyleBackColor = true;
            // 
            // dgvHMProcessEntry
            // 
            this.dgvHMProcessEntry.AllowDrop = true;
            this.dgvHMProcessEntry.AllowUserToAddRows = false;
            this.dgvHMProcessEntry.AllowUserToDeleteRows = false;
            this.dgvHMProcessEntry.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvHMProcessEntry.BackgroundColor = System.Drawing.Color.White;
            this.dgvHMProcessEntry.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHMProcessEntry.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.H_id,
            this.H_MFormulaGUID,
            this.H_SN,
            this.H_StepNo,
            this.H_ConfigCode,
            this.H_ActionID,
            this.H_MixingTime,
            this.H_MixingTemp,
            this.H_HighLowSpeedID,
            this.H_PlatformID,
            this.H_ClosingConditionID});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvHMProcessEntry.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvHMProcessEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvHMProcessEntry.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvHMProcessEntry.Location = new System.Drawing.Point(3, 3);
            this.dgvHMProcessEntry.MultiSelect = false;
            this.dgvHMProcessEntry.Name = "dgvHMProcessEntry";
            this.dgvHMProcessEntry.ReadOnly = true;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvHMProcessEntry.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvHMProcessEntry.RowTemplate.Height = 23;
            this.dgvHMProcessEntry.Size = new System.Drawing.Size(942, 451);
            this.dgvHMProcessEntry.TabIndex = 2;
            // 
            // H_id
            // 
            this.H_id.DataPropertyName = "id";
            this.H_id.Frozen = true;
            this.H_id.HeaderText = "id";
            this.H_id.Name = "H_id";
            this.H_id.ReadOnly = true;
            this.H_id.Visible = false;
            this.H_id.Width = 42;
            // 
            // H_MFormulaGUID
            // 
            this.H_MFormulaGUID.DataPropertyName = "MFormulaGUID";
            this.H_MFormulaGUID.Frozen = true;
            this.H_MFormulaGUID.HeaderText = "MFormulaGUID";
            this.H_MFormulaGUID.Name = "H_MFormulaGUID";
            this.H_MFormulaGUID.ReadOnly = true;
            this.H_MFormulaGUID.Visible = false;
            this.H_MFormulaGUID.Width = 102;
            // 
            // H_SN
            // 
            this.H_SN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.H_SN.DataPropertyName = "SN";
            this.H_SN.Frozen = true;
            this.H_SN.HeaderText = "步序";
            this.H_SN.Name = "H_SN";
            this.H_SN.ReadOnly = true;
            this.H_SN.Width = 60;
            // 
            // H_StepNo
            // 
            this.H_StepNo.DataPropertyName = "StepNo";
            this.H_StepNo.Frozen = true;
            this.H_StepNo.HeaderText = "StepNo";
            this.H_StepNo.Name = "H_StepNo";
            this.H_StepNo.ReadOnly = true;
            this.H_StepNo.Visible = false;
            this.H_StepNo.Width = 66;
            // 
            // H_ConfigCode
            // 
            this.H_ConfigCode.DataPropertyName = "ConfigCode";
            this.H_ConfigCode.Frozen = true;
            this.H_ConfigCode.HeaderText = "ConfigCode";
            this.H_ConfigCode.Name = "H_ConfigCode";
            this.H_ConfigCode.ReadOnly = true;
            this.H_ConfigCode.Visible = false;
            this.H_ConfigCode.Width = 90;
            // 
            // H_ActionID
            // 
            this.H_ActionID.DataPropertyName = "ActionID";
            this.H_ActionID.Frozen = true;
            this.H_ActionID.HeaderText = "动作";
            this.H_ActionID.Name = "H_ActionID";
            this.H_ActionID.ReadOnly = true;
            this.H_ActionID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.H_ActionID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.H_ActionID.Width = 32;
            // 
            // H_MixingTime
            // 
            this.H_MixingTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.H_MixingTime.DataPropertyName = "MixingTime";
            this.H_MixingTime.HeaderText = "混合时间(s)";
            this.H_MixingTime.Name = "H_MixingTime";
            this.H_MixingTime.ReadOnly = true;
            // 
            // H_MixingTemp
            // 
            this.H_MixingTemp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.H_MixingTemp.DataPropertyName = "MixingTemp";
            this.H_MixingTemp.HeaderText = "混合温度(℃)";
            this.H_MixingTemp.Name = "H_MixingTemp";
            this.H_MixingTemp.ReadOnly = true;
            this.H_MixingTemp.Width = 110;
            // 
            // H_HighLowSpeedID
            // 
            this.H_HighLowSpeedID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.H_HighLowSpeedID.DataPropertyName = "HighLowSpeedID";
            this.H_HighLowSpeedID.HeaderText = "混合高低速";
            this.H_HighLowSpeedID.Name = "H_HighLowSpeedID";
            this.H_HighLowSpeedID.ReadOnly = true;
            this.H_HighLowSpeedID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // H_PlatformID
            // 
            this.H_PlatformID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.H_PlatformID.DataPropertyName = "PlatformID";
            this.H_PlatformID.HeaderText = "磅秤";
            this.H_PlatformID.Name = "H_PlatformID";
            this.H_PlatformID.ReadOnly = true;
            this.H_PlatformID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.H_PlatformID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.H_PlatformID.Visible = false;
            // 
            // H_ClosingConditionID
            // 
            this.H_ClosingConditionID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.H_ClosingConditionID.DataPropertyName = "ClosingConditionID";
            this.H_ClosingConditionID.HeaderText = "完成条件";
            this.H_ClosingConditionID.Name = "H_ClosingConditionID";
            this.H_ClosingConditionID.ReadOnly = true;
            this.H_ClosingConditionID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.H_ClosingConditionID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tabLProcess
            // 
            this.tabLProcess.Controls.Add(this.dgvLMProcessEntry);
            this.tabLProcess.Location = new System.Drawing.Point(4, 22);
            this.tabLProcess.Name = "tabLProcess";
            this.tabLProcess.Size = new System.Drawing.Size(948, 457);
            this.tabLProcess.TabIndex = 2;
            this.tabLProcess.Text = "低混工艺";
            this.tabLProcess.UseVisualStyleBackColor = true;
            // 
            // dgvLMProcessEntry
            // 
            this.dgvLMProcessEntry.AllowDrop = true;
            this.dgvLMProcessEntry.AllowUserToAddRows = false;
            this.dgvLMProcessEntry.AllowUserToDeleteRows = false;
            this.dgvLMProcessEntry.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvLMProcessEntry.BackgroundColor = System.Drawing.Color.White;
            this.dgvLMProcessEntry.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLMProcessEntry.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.L_id,
            this.L_MFormulaGUID,
            this.L_SN,
            this.L_ConfigCode,
            this.L_ActionID,
            this.L_MixingTime,
            this.L_MixingTemp,
            this.L_ClosingConditionID});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLMProcessEntry.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvLMProcessEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLMProcessEntry.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvLMProcessEntry.Location = new System.Drawing.Point(0, 0);
            this.dgvLMProcessEntry.MultiSelect = false;
            this.dgvLMProcessEntry.Name = "dgvLMProcessEntry";
            this.dgvLMProcessEntry.ReadOnly = true;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLMProcessEntry.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvLMProcessEntry.RowTemplate.Height = 23;
            this.dgvLMProcessEntry.Size = new System.Drawing.Size(948, 457);
            this.dgvLMProcessEntry.TabIndex = 2;
            // 
            // L_id
            // 
            this.L_id.DataPropertyName = "id";
            this.L_id.Frozen = true;
            this.L_id.HeaderText = "id";
            this.L_id.Name = "L_id";
            this.L_id.ReadOnly = true;
            this.L_id.Visible = false;
            this.L_id.Width = 42;
            // 
            // L_MFormulaGUID
            // 
            this.L_MFormulaGUID.DataPropertyName = "MFormulaGUID";
            this.L_MFormulaGUID.Frozen = true;
            this.L_MFormulaGUID.HeaderText = "MFormulaGUID";
            this.L_MFormulaGUID.Name = "L_MFormulaGUID";
            this.L_MFormulaGUID.ReadOnly = true;
            this.L_MFormulaGUID.Visible = false;
            this.L_MFormulaGUID.Width = 102;
            // 
            // L_SN
            // 
            this.L_SN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.L_SN.DataPropertyName = "SN";
            this.L_SN.Frozen = true;
            this.L_SN.HeaderText = "步序";
            this.L_SN.Name = "L_SN";
            this.L_SN.ReadOnly = true;
            this.L_SN.Width = 60;
            // 
            // L_ConfigCode
            // 
            this.L_ConfigCode.DataPropertyName = "ConfigCode";
            this.L_ConfigCode.Frozen = true;
            this.L_ConfigCode.HeaderText = "ConfigCode";
            this.L_ConfigCode.Name = "L_ConfigCode";
            this.L_ConfigCode.ReadOnly = true;
            this.L_ConfigCode.Visible = false;
            this.L_ConfigCode.Width = 90;
            // 
            // L_ActionID
            // 
            this.L_ActionID.DataPropertyName = "ActionID";
            this.L_ActionID.Frozen = true;
            this.L_ActionID.HeaderText = "动作";
            this.L_ActionID.Name = "L_ActionID";
            this.L_ActionID.ReadOnly = true;
            this.L_ActionID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.L_ActionID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.L_ActionID.Width = 32;
            // 
            // L_MixingTime
            // 
            this.L_MixingTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.L_MixingTime.DataPropertyName = "MixingTime";
            this.L_MixingTime.HeaderText = "混合时间(s)";
            this.L_MixingTime.Name = "L_MixingTime";
            this.L_MixingTime.ReadOnly = true;
            // 
            // L_MixingTemp
            // 
            this.L_MixingTemp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.L_MixingTemp.DataPropertyName = "MixingTemp";
            this.L_MixingTemp.HeaderText = "混合温度(℃)";
            this.L_MixingTemp.Name = "L_MixingTemp";
            this.L_MixingTemp.ReadOnly = true;
            this.L_MixingTemp.Width = 110;
            // 
            // L_ClosingConditionID
            // 
            this.L_ClosingConditionID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.L_ClosingConditionID.DataPropertyName = "ClosingConditionID";
            this.L_ClosingConditionID.HeaderText = "完成条件";
            this.L_ClosingConditionID.Name = "L_ClosingConditionID";
            this.L_ClosingConditionID.ReadOnly = true;
            this.L_ClosingConditionID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.L_ClosingConditionID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // frm_WorkOrderProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(956, 483);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "frm_WorkOrderProcess";
            this.ShowIcon = false;
            this.Text = "配方工艺";
            this.Load += new System.EventHandler(this.frm_WorkOrderProcess_Load);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcessEntry)).EndInit();
            this.tabHProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHMProcessEntry)).EndInit();
            this.tabLProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvLMProcessEntry)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
