namespace FormSystem.Forms
{
    partial class frm_FactoryConfig2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label lblDogExpiryDate;
        private System.Windows.Forms.Button btnTRCConfig;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnClearRemoteDatabase;
        private System.Windows.Forms.CheckBox cbOther2;
        private System.Windows.Forms.CheckBox cbMachineChannelsTemp;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbOther;
        private System.Windows.Forms.CheckBox cbWordBank;
        private System.Windows.Forms.CheckBox cbProcessConfig;
        private System.Windows.Forms.CheckBox cbMachineParameter;
        private System.Windows.Forms.Button btnClearDatabase;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView dgvPara;
        private System.Windows.Forms.ContextMenuStrip cms2;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScaleNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Speed1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DropDiff;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tolerance;
        private System.Windows.Forms.DataGridViewTextBoxColumn Inch;
        private System.Windows.Forms.CheckBox cbProcess;
        private System.Windows.Forms.Label lblDog;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lblDogExpiryDate = new System.Windows.Forms.Label();
            this.btnTRCConfig = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblDog = new System.Windows.Forms.Label();
            this.btnClearRemoteDatabase = new System.Windows.Forms.Button();
            this.cbOther2 = new System.Windows.Forms.CheckBox();
            this.cbMachineChannelsTemp = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbProcess = new System.Windows.Forms.CheckBox();
            this.cbOther = new System.Windows.Forms.CheckBox();
            this.cbWordBank = new System.Windows.Forms.CheckBox();
            this.cbProcessConfig = new System.Windows.Forms.CheckBox();
            this.cbMachineParameter = new System.Windows.Forms.CheckBox();
            this.btnClearDatabase = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dgvPara = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScaleNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Speed1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DropDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tolerance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Inch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cms2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPara)).BeginInit();
            this.cms2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 25);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(731, 417);
            this.tabControl1.TabIndex = 4;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lblDogExpiryDate);
            this.tabPage2.Controls.Add(this.btnTRCConfig);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(723, 391);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "恢复出厂设置";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lblDogExpiryDate
            // 
            this.lblDogExpiryDate.AutoSize = true;
            this.lblDogExpiryDate.Location = new System.Drawing.Point(411, 325);
            this.lblDogExpiryDate.Name = "lblDogExpiryDate";
            this.lblDogExpiryDate.Size = new System.Drawing.Size(0, 12);
            this.lblDogExpiryDate.TabIndex = 55;
            // 
            // btnTRCConfig
            // 
            this.btnTRCConfig.AutoSize = true;
            this.btnTRCConfig.Location = new System.Drawing.Point(13, 340);
            this.btnTRCConfig.Name = "btnTRCConfig";
            this.btnTRCConfig.Size = new System.Drawing.Size(194, 23);
            this.btnTRCConfig.TabIndex = 3;
            this.btnTRCConfig.TabStop = false;
            this.btnTRCConfig.Text = "恒温斜率控制参数配置...";
            this.btnTRCConfig.UseVisualStyleBackColor = true;
            this.btnTRCConfig.Visible = false;
            this.btnTRCConfig.Click += new System.EventHandler(this.btnTRCConfig_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.AutoSize = true;
            this.groupBox2.Controls.Add(this.lblDog);
            this.groupBox2.Controls.Add(this.btnClearRemoteDatabase);
            this.groupBox2.Controls.Add(this.cbOther2);
            this.groupBox2.Controls.Add(this.cbMachineChannelsTemp);
            this.groupBox2.Location = new System.Drawing.Point(351, 9);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(338, 304);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "共用数据库";
            // 
            // lblDog
            // 
            this.lblDog.AutoSize = true;
            this.lblDog.Location = new System.Drawing.Point(142, 203);
            this.lblDog.Name = "lblDog";
            this.lblDog.Size = new System.Drawing.Size(0, 12);
            this.lblDog.TabIndex = 11;
            // 
            // btnClearRemoteDatabase
            // 
            this.btnClearRemoteDatabase.AutoSize = true;
            this.btnClearRemoteDatabase.BackColor = System.Drawing.Color.Red;
            this.btnClearRemoteDatabase.ForeColor = System.Drawing.Color.White;
            this.btnClearRemoteDatabase.Location = new System.Drawing.Point(38, 258);
            this.btnClearRemoteDatabase.Name = "btnClearRemoteDatabase";
            this.btnClearRemoteDatabase.Size = new System.Drawing.Size(174, 23);
            this.btnClearRemoteDatabase.TabIndex = 10;
            this.btnClearRemoteDatabase.Text = "恢复共用数据库出厂设置";
            this.btnClearRemoteDatabase.UseVisualStyleBackColor = false;
            this.btnClearRemoteDatabase.Click += new System.EventHandler(this.btnClearRemoteDatabase_Click);
            // 
            // cbOther2
            // 
            this.cbOther2.AutoSize = true;
            this.cbOther2.Location = new System.Drawing.Point(19, 115);
            this.cbOther2.Name = "cbOther2";
            this.cbOther2.Size = new System.Drawing.Size(96, 16);
            this.cbOther2.TabIndex = 1;
            this.cbOther2.Tag = "Other";
            this.cbOther2.Text = "共用基础数据";
            this.cbOther2.UseVisualStyleBackColor = true;
            // 
            // cbMachineChannelsTemp
            // 
            this.cbMachineChannelsTemp.AutoSize = true;
            this.cbMachineChannelsTemp.Location = new System.Drawing.Point(15, 48);
            this.cbMachineChannelsTemp.Name = "cbMachineChannelsTemp";
            this.cbMachineChannelsTemp.Size = new System.Drawing.Size(192, 16);
            this.cbMachineChannelsTemp.TabIndex = 0;
            this.cbMachineChannelsTemp.Tag = "MachineChannelsTemp";
            this.cbMachineChannelsTemp.Text = "管道配置模板(仅限本机数据库)";
            this.cbMachineChannelsTemp.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.cbProcess);
            this.groupBox1.Controls.Add(this.cbOther);
            this.groupBox1.Controls.Add(this.cbWordBank);
            this.groupBox1.Controls.Add(this.cbProcessConfig);
            this.groupBox1.Controls.Add(this.cbMachineParameter);
            this.groupBox1.Controls.Add(this.btnClearDatabase);
            this.groupBox1.Location = new System.Drawing.Point(8, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(288, 314);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "本机数据库";
            // 
            // cbProcess
            // 
            this.cbProcess.AutoSize = true;
            this.cbProcess.Location = new System.Drawing.Point(49, 225);
            this.cbProcess.Name = "cbProcess";
            this.cbProcess.Size = new System.Drawing.Size(72, 16);
            this.cbProcess.TabIndex = 11;
            this.cbProcess.Tag = "Process";
            this.cbProcess.Text = "工艺数据";
            this.cbProcess.UseVisualStyleBackColor = true;
            // 
            // cbOther
            // 
            this.cbOther.AutoSize = true;
            this.cbOther.Location = new System.Drawing.Point(49, 174);
            this.cbOther.Name = "cbOther";
            this.cbOther.Size = new System.Drawing.Size(108, 16);
            this.cbOther.TabIndex = 4;
            this.cbOther.Tag = "Other";
            this.cbOther.Text = "配方及生产数据";
            this.cbOther.UseVisualStyleBackColor = true;
            // 
            // cbWordBank
            // 
            this.cbWordBank.AutoSize = true;
            this.cbWordBank.Location = new System.Drawing.Point(49, 127);
            this.cbWordBank.Name = "cbWordBank";
            this.cbWordBank.Size = new System.Drawing.Size(48, 16);
            this.cbWordBank.TabIndex = 3;
            this.cbWordBank.Tag = "WordBank";
            this.cbWordBank.Text = "词库";
            this.cbWordBank.UseVisualStyleBackColor = true;
            // 
            // cbProcessConfig
            // 
            this.cbProcessConfig.AutoSize = true;
            this.cbProcessConfig.Location = new System.Drawing.Point(49, 82);
            this.cbProcessConfig.Name = "cbProcessConfig";
            this.cbProcessConfig.Size = new System.Drawing.Size(72, 16);
            this.cbProcessConfig.TabIndex = 1;
            this.cbProcessConfig.Tag = "ProcessConfig";
            this.cbProcessConfig.Text = "工艺配置";
            this.cbProcessConfig.UseVisualStyleBackColor = true;
            // 
            // cbMachineParameter
            // 
            this.cbMachineParameter.AutoSize = true;
            this.cbMachineParameter.Location = new System.Drawing.Point(49, 34);
            this.cbMachineParameter.Name = "cbMachineParameter";
            this.cbMachineParameter.Size = new System.Drawing.Size(96, 16);
            this.cbMachineParameter.TabIndex = 0;
            this.cbMachineParameter.Tag = "MachineParameter";
            this.cbMachineParameter.Text = "默认下料参数";
            this.cbMachineParameter.UseVisualStyleBackColor = true;
            // 
            // btnClearDatabase
            // 
            this.btnClearDatabase.AutoSize = true;
            this.btnClearDatabase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btnClearDatabase.ForeColor = System.Drawing.Color.White;
            this.btnClearDatabase.Location = new System.Drawing.Point(14, 271);
            this.btnClearDatabase.Name = "btnClearDatabase";
            this.btnClearDatabase.Size = new System.Drawing.Size(174, 23);
            this.btnClearDatabase.TabIndex = 10;
            this.btnClearDatabase.Text = "恢复数据库出厂设置";
            this.btnClearDatabase.UseVisualStyleBackColor = false;
            this.btnClearDatabase.Click += new System.EventHandler(this.btnClearDatabase_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dgvPara);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(693, 391);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "出厂默认参数";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dgvPara
            // 
            this.dgvPara.AllowUserToAddRows = false;
            this.dgvPara.AllowUserToDeleteRows = false;
            this.dgvPara.AllowUserToResizeRows = false;
            this.dgvPara.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvPara.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvPara.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPara.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPara.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPara.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.ScaleNo,
            this.Speed2,
            this.Speed1,
            this.DropDiff,
            this.Tolerance,
            this.Inch});
            this.dgvPara.ContextMenuStrip = this.cms2;
            this.dgvPara.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPara.Location = new System.Drawing.Point(3, 3);
            this.dgvPara.Name = "dgvPara";
            this.dgvPara.RowTemplate.Height = 23;
            this.dgvPara.Size = new System.Drawing.Size(687, 385);
            this.dgvPara.TabIndex = 0;
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // ScaleNo
            // 
            this.ScaleNo.DataPropertyName = "ScaleNo";
            this.ScaleNo.FillWeight = 146.8891F;
            this.ScaleNo.HeaderText = "秤位号";
            this.ScaleNo.MinimumWidth = 80;
            this.ScaleNo.Name = "ScaleNo";
            this.ScaleNo.ReadOnly = true;
            this.ScaleNo.Width = 80;
            // 
            // Speed2
            // 
            this.Speed2.DataPropertyName = "Speed2";
            dataGridViewCellStyle2.Format = "0.00";
            this.Speed2.DefaultCellStyle = dataGridViewCellStyle2;
            this.Speed2.FillWeight = 142.4824F;
            this.Speed2.HeaderText = "停止重量";
            this.Speed2.MinimumWidth = 80;
            this.Speed2.Name = "Speed2";
            this.Speed2.Width = 80;
            // 
            // Speed1
            // 
            this.Speed1.DataPropertyName = "Speed1";
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle3.Format = "0.00";
            this.Speed1.DefaultCellStyle = dataGridViewCellStyle3;
            this.Speed1.FillWeight = 45.71668F;
            this.Speed1.HeaderText = "一段速";
            this.Speed1.MinimumWidth = 80;
            this.Speed1.Name = "Speed1";
            this.Speed1.Visible = false;
            this.Speed1.Width = 80;
            // 
            // DropDiff
            // 
            this.DropDiff.DataPropertyName = "DropDiff";
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle4.Format = "0.00";
            this.DropDiff.DefaultCellStyle = dataGridViewCellStyle4;
            this.DropDiff.FillWeight = 45.71668F;
            this.DropDiff.HeaderText = "落差";
            this.DropDiff.MinimumWidth = 80;
            this.DropDiff.Name = "DropDiff";
            this.DropDiff.Visible = false;
            this.DropDiff.Width = 80;
            // 
            // Tolerance
            // 
            this.Tolerance.DataPropertyName = "Tolerance";
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle5.Format = "0.00";
            this.Tolerance.DefaultCellStyle = dataGridViewCellStyle5;
            this.Tolerance.FillWeight = 45.71668F;
            this.Tolerance.HeaderText = "允差";
            this.Tolerance.MinimumWidth = 80;
            this.Tolerance.Name = "Tolerance";
            this.Tolerance.Visible = false;
            this.Tolerance.Width = 80;
            // 
            // Inch
            // 
            this.Inch.DataPropertyName = "Inch";
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.LemonChiffon;
            dataGridViewCellStyle6.Format = "0.00";
            this.Inch.DefaultCellStyle = dataGridViewCellStyle6;
            this.Inch.FillWeight = 173.4785F;
            this.Inch.HeaderText = "寸动";
            this.Inch.MinimumWidth = 80;
            this.Inch.Name = "Inch";
            this.Inch.Visible = false;
            this.Inch.Width = 80;
            // 
            // cms2
            // 
            this.cms2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cms2.Name = "cms2";
            this.cms2.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(115, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // frm_FactoryConfig2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(731, 442);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "frm_FactoryConfig2";
            this.ShowIcon = false;
            this.Text = "出厂参数设置2";
            this.Load += new System.EventHandler(this.frm_FactoryConfig2_Load);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPara)).EndInit();
            this.cms2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
