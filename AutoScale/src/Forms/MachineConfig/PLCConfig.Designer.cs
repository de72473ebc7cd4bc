namespace AutoScale.Forms.MachineConfig
{
    partial class PLCConfig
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
            this.btnSave = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.txtMixerIP = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMachinID = new System.Windows.Forms.TextBox();
            this.txtHostIP = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(241, 220);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 28;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.txtMixerIP);
            this.groupBox7.Controls.Add(this.label1);
            this.groupBox7.Controls.Add(this.txtMachinID);
            this.groupBox7.Controls.Add(this.txtHostIP);
            this.groupBox7.Controls.Add(this.label16);
            this.groupBox7.Controls.Add(this.label18);
            this.groupBox7.Location = new System.Drawing.Point(12, 45);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(304, 140);
            this.groupBox7.TabIndex = 29;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "永宏PLC程序IP设置";
            // 
            // txtMixerIP
            // 
            this.txtMixerIP.Location = new System.Drawing.Point(102, 81);
            this.txtMixerIP.Name = "txtMixerIP";
            this.txtMixerIP.Size = new System.Drawing.Size(171, 21);
            this.txtMixerIP.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "密炼机PLC IP";
            // 
            // txtMachinID
            // 
            this.txtMachinID.Enabled = false;
            this.txtMachinID.Location = new System.Drawing.Point(101, 20);
            this.txtMachinID.Name = "txtMachinID";
            this.txtMachinID.Size = new System.Drawing.Size(171, 21);
            this.txtMachinID.TabIndex = 9;
            // 
            // txtHostIP
            // 
            this.txtHostIP.Location = new System.Drawing.Point(101, 47);
            this.txtHostIP.Name = "txtHostIP";
            this.txtHostIP.Size = new System.Drawing.Size(171, 21);
            this.txtHostIP.TabIndex = 9;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(30, 23);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(53, 12);
            this.label16.TabIndex = 8;
            this.label16.Text = "产线编号";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(30, 50);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(65, 12);
            this.label18.TabIndex = 8;
            this.label18.Text = "主磅PLC IP";
            // 
            // PLCConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(365, 263);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.btnSave);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PLCConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PLC 配置";
            this.Load += new System.EventHandler(this.PLCConfig_Load);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TextBox txtMixerIP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMachinID;
        private System.Windows.Forms.TextBox txtHostIP;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label18;
    }
}
