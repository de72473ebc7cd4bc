namespace AutoScale.Forms.MachineConfig
{
    partial class OtherConfig
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.chkUseModbusInterface = new System.Windows.Forms.CheckBox();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.txtAutoCheckScaleSet = new System.Windows.Forms.TextBox();
            this.lblAutoCheckScaleSet = new System.Windows.Forms.Label();
            this.txtAutoCheckScaleTolerance = new System.Windows.Forms.TextBox();
            this.lblAutoCheckScaleTolerance = new System.Windows.Forms.Label();
            this.cbIsAutoCheck = new System.Windows.Forms.CheckBox();
            this.txtWorkOrderCompletionPath = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.cbPrintPackingLabel = new System.Windows.Forms.CheckBox();
            this.cbPackingScaleExist = new System.Windows.Forms.CheckBox();
            this.txtLEDboardIP = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.txtPrintName = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.cbLEDboard = new System.Windows.Forms.CheckBox();
            this.groupBox15.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.chkUseModbusInterface);
            this.groupBox15.Location = new System.Drawing.Point(12, 127);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(297, 54);
            this.groupBox15.TabIndex = 19;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "MODBUS接口";
            // 
            // chkUseModbusInterface
            // 
            this.chkUseModbusInterface.AutoSize = true;
            this.chkUseModbusInterface.Location = new System.Drawing.Point(20, 23);
            this.chkUseModbusInterface.Name = "chkUseModbusInterface";
            this.chkUseModbusInterface.Size = new System.Drawing.Size(132, 16);
            this.chkUseModbusInterface.TabIndex = 0;
            this.chkUseModbusInterface.Text = "是否使用MODBUS接口";
            this.chkUseModbusInterface.UseVisualStyleBackColor = true;
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.txtAutoCheckScaleSet);
            this.groupBox17.Controls.Add(this.lblAutoCheckScaleSet);
            this.groupBox17.Controls.Add(this.txtAutoCheckScaleTolerance);
            this.groupBox17.Controls.Add(this.lblAutoCheckScaleTolerance);
            this.groupBox17.Controls.Add(this.cbIsAutoCheck);
            this.groupBox17.Location = new System.Drawing.Point(16, 12);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(293, 109);
            this.groupBox17.TabIndex = 20;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "自动校秤";
            // 
            // txtAutoCheckScaleSet
            // 
            this.txtAutoCheckScaleSet.Location = new System.Drawing.Point(124, 51);
            this.txtAutoCheckScaleSet.Name = "txtAutoCheckScaleSet";
            this.txtAutoCheckScaleSet.Size = new System.Drawing.Size(148, 21);
            this.txtAutoCheckScaleSet.TabIndex = 14;
            // 
            // lblAutoCheckScaleSet
            // 
            this.lblAutoCheckScaleSet.AutoSize = true;
            this.lblAutoCheckScaleSet.Location = new System.Drawing.Point(6, 54);
            this.lblAutoCheckScaleSet.Name = "lblAutoCheckScaleSet";
            this.lblAutoCheckScaleSet.Size = new System.Drawing.Size(113, 12);
            this.lblAutoCheckScaleSet.TabIndex = 13;
            this.lblAutoCheckScaleSet.Text = "自动校秤设定值(kg)";
            // 
            // txtAutoCheckScaleTolerance
            // 
            this.txtAutoCheckScaleTolerance.Location = new System.Drawing.Point(124, 78);
            this.txtAutoCheckScaleTolerance.Name = "txtAutoCheckScaleTolerance";
            this.txtAutoCheckScaleTolerance.Size = new System.Drawing.Size(148, 21);
            this.txtAutoCheckScaleTolerance.TabIndex = 12;
            // 
            // lblAutoCheckScaleTolerance
            // 
            this.lblAutoCheckScaleTolerance.AutoSize = true;
            this.lblAutoCheckScaleTolerance.Location = new System.Drawing.Point(17, 83);
            this.lblAutoCheckScaleTolerance.Name = "lblAutoCheckScaleTolerance";
            this.lblAutoCheckScaleTolerance.Size = new System.Drawing.Size(101, 12);
            this.lblAutoCheckScaleTolerance.TabIndex = 11;
            this.lblAutoCheckScaleTolerance.Text = "自动校秤允差(kg)";
            // 
            // cbIsAutoCheck
            // 
            this.cbIsAutoCheck.AutoSize = true;
            this.cbIsAutoCheck.Location = new System.Drawing.Point(124, 20);
            this.cbIsAutoCheck.Name = "cbIsAutoCheck";
            this.cbIsAutoCheck.Size = new System.Drawing.Size(120, 16);
            this.cbIsAutoCheck.TabIndex = 0;
            this.cbIsAutoCheck.Text = "是否使用自动校秤";
            this.cbIsAutoCheck.UseVisualStyleBackColor = true;
            // 
            // txtWorkOrderCompletionPath
            // 
            this.txtWorkOrderCompletionPath.Location = new System.Drawing.Point(121, 195);
            this.txtWorkOrderCompletionPath.Name = "txtWorkOrderCompletionPath";
            this.txtWorkOrderCompletionPath.Size = new System.Drawing.Size(171, 21);
            this.txtWorkOrderCompletionPath.TabIndex = 9;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(14, 198);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(101, 12);
            this.label20.TabIndex = 8;
            this.label20.Text = "数据导入导出路径";
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.cbLEDboard);
            this.groupBox12.Controls.Add(this.cbPrintPackingLabel);
            this.groupBox12.Controls.Add(this.cbPackingScaleExist);
            this.groupBox12.Controls.Add(this.txtLEDboardIP);
            this.groupBox12.Controls.Add(this.label28);
            this.groupBox12.Controls.Add(this.txtPrintName);
            this.groupBox12.Controls.Add(this.label27);
            this.groupBox12.Location = new System.Drawing.Point(16, 231);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(304, 252);
            this.groupBox12.TabIndex = 21;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "包装及看板";
            // 
            // cbPrintPackingLabel
            // 
            this.cbPrintPackingLabel.AutoSize = true;
            this.cbPrintPackingLabel.Location = new System.Drawing.Point(113, 42);
            this.cbPrintPackingLabel.Name = "cbPrintPackingLabel";
            this.cbPrintPackingLabel.Size = new System.Drawing.Size(120, 16);
            this.cbPrintPackingLabel.TabIndex = 1;
            this.cbPrintPackingLabel.Text = "需要打印包装标签";
            this.cbPrintPackingLabel.UseVisualStyleBackColor = true;
            // 
            // cbPackingScaleExist
            // 
            this.cbPackingScaleExist.AutoSize = true;
            this.cbPackingScaleExist.Location = new System.Drawing.Point(113, 20);
            this.cbPackingScaleExist.Name = "cbPackingScaleExist";
            this.cbPackingScaleExist.Size = new System.Drawing.Size(84, 16);
            this.cbPackingScaleExist.TabIndex = 0;
            this.cbPackingScaleExist.Text = "使用包装秤";
            this.cbPackingScaleExist.UseVisualStyleBackColor = true;
            // 
            // txtLEDboardIP
            // 
            this.txtLEDboardIP.Location = new System.Drawing.Point(113, 182);
            this.txtLEDboardIP.Name = "txtLEDboardIP";
            this.txtLEDboardIP.Size = new System.Drawing.Size(171, 21);
            this.txtLEDboardIP.TabIndex = 3;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(24, 185);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(83, 12);
            this.label28.TabIndex = 8;
            this.label28.Text = "LED看板模块IP";
            // 
            // txtPrintName
            // 
            this.txtPrintName.Location = new System.Drawing.Point(113, 64);
            this.txtPrintName.Name = "txtPrintName";
            this.txtPrintName.Size = new System.Drawing.Size(171, 21);
            this.txtPrintName.TabIndex = 2;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(42, 67);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(65, 12);
            this.label27.TabIndex = 8;
            this.label27.Text = "打印机名称";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(245, 512);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 26;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cbLEDboard
            // 
            this.cbLEDboard.AutoSize = true;
            this.cbLEDboard.Location = new System.Drawing.Point(113, 160);
            this.cbLEDboard.Name = "cbLEDboard";
            this.cbLEDboard.Size = new System.Drawing.Size(60, 16);
            this.cbLEDboard.TabIndex = 9;
            this.cbLEDboard.Text = "有看板";
            this.cbLEDboard.UseVisualStyleBackColor = true;
            // 
            // OtherConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 576);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.groupBox12);
            this.Controls.Add(this.txtWorkOrderCompletionPath);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.groupBox17);
            this.Controls.Add(this.groupBox15);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OtherConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "其他配置";
            this.Load += new System.EventHandler(this.OtherConfig_Load);
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.CheckBox chkUseModbusInterface;
        private System.Windows.Forms.GroupBox groupBox17;
        private System.Windows.Forms.TextBox txtAutoCheckScaleSet;
        private System.Windows.Forms.Label lblAutoCheckScaleSet;
        private System.Windows.Forms.TextBox txtAutoCheckScaleTolerance;
        private System.Windows.Forms.Label lblAutoCheckScaleTolerance;
        private System.Windows.Forms.CheckBox cbIsAutoCheck;
        private System.Windows.Forms.TextBox txtWorkOrderCompletionPath;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.CheckBox cbPrintPackingLabel;
        private System.Windows.Forms.CheckBox cbPackingScaleExist;
        private System.Windows.Forms.TextBox txtLEDboardIP;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtPrintName;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.CheckBox cbLEDboard;
    }
}
