namespace AutoScale.Forms.ScaleConfig
{
    partial class UCManualScaleConfig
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cms = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSave = new System.Windows.Forms.ToolStripMenuItem();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblZeroLowerUnit = new System.Windows.Forms.Label();
            this.lblZeroUpperUnit = new System.Windows.Forms.Label();
            this.tbWeightStableTimes = new System.Windows.Forms.TextBox();
            this.tbZeroStableTimes = new System.Windows.Forms.TextBox();
            this.tbZeroLowerlimit = new System.Windows.Forms.TextBox();
            this.tbZeroUpperlimit = new System.Windows.Forms.TextBox();
            this.lbWeightStableTimes = new System.Windows.Forms.Label();
            this.lbZeroStableTimes = new System.Windows.Forms.Label();
            this.lbZeroLower = new System.Windows.Forms.Label();
            this.lbZeroUpper = new System.Windows.Forms.Label();
            this.ManualTareCheckBox = new System.Windows.Forms.CheckBox();
            this.cms.SuspendLayout();
            this.SuspendLayout();
            // 
            // cms
            // 
            this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSave});
            this.cms.Name = "cms";
            this.cms.Size = new System.Drawing.Size(116, 26);
            // 
            // tsmiSave
            // 
            this.tsmiSave.Name = "tsmiSave";
            this.tsmiSave.Size = new System.Drawing.Size(180, 22);
            this.tsmiSave.Text = "存档(&S)";
            this.tsmiSave.Click += new System.EventHandler(this.tsmiSave_Click);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(331, 114);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 24);
            this.label5.TabIndex = 26;
            this.label5.Text = "(s)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(331, 148);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 24);
            this.label3.TabIndex = 25;
            this.label3.Text = "(s)";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblZeroLowerUnit
            // 
            this.lblZeroLowerUnit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblZeroLowerUnit.Location = new System.Drawing.Point(331, 79);
            this.lblZeroLowerUnit.Name = "lblZeroLowerUnit";
            this.lblZeroLowerUnit.Size = new System.Drawing.Size(43, 24);
            this.lblZeroLowerUnit.TabIndex = 24;
            this.lblZeroLowerUnit.Text = "(kg)";
            this.lblZeroLowerUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblZeroUpperUnit
            // 
            this.lblZeroUpperUnit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblZeroUpperUnit.Location = new System.Drawing.Point(330, 44);
            this.lblZeroUpperUnit.Name = "lblZeroUpperUnit";
            this.lblZeroUpperUnit.Size = new System.Drawing.Size(43, 24);
            this.lblZeroUpperUnit.TabIndex = 23;
            this.lblZeroUpperUnit.Text = "(kg)";
            this.lblZeroUpperUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbWeightStableTimes
            // 
            this.tbWeightStableTimes.Location = new System.Drawing.Point(193, 154);
            this.tbWeightStableTimes.Name = "tbWeightStableTimes";
            this.tbWeightStableTimes.Size = new System.Drawing.Size(131, 21);
            this.tbWeightStableTimes.TabIndex = 17;
            // 
            // tbZeroStableTimes
            // 
            this.tbZeroStableTimes.Location = new System.Drawing.Point(193, 118);
            this.tbZeroStableTimes.Name = "tbZeroStableTimes";
            this.tbZeroStableTimes.Size = new System.Drawing.Size(131, 21);
            this.tbZeroStableTimes.TabIndex = 16;
            // 
            // tbZeroLowerlimit
            // 
            this.tbZeroLowerlimit.Location = new System.Drawing.Point(193, 82);
            this.tbZeroLowerlimit.Name = "tbZeroLowerlimit";
            this.tbZeroLowerlimit.Size = new System.Drawing.Size(131, 21);
            this.tbZeroLowerlimit.TabIndex = 15;
            // 
            // tbZeroUpperlimit
            // 
            this.tbZeroUpperlimit.Location = new System.Drawing.Point(193, 47);
            this.tbZeroUpperlimit.Name = "tbZeroUpperlimit";
            this.tbZeroUpperlimit.Size = new System.Drawing.Size(131, 21);
            this.tbZeroUpperlimit.TabIndex = 14;
            // 
            // lbWeightStableTimes
            // 
            this.lbWeightStableTimes.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbWeightStableTimes.Location = new System.Drawing.Point(4, 151);
            this.lbWeightStableTimes.Name = "lbWeightStableTimes";
            this.lbWeightStableTimes.Size = new System.Drawing.Size(180, 24);
            this.lbWeightStableTimes.TabIndex = 18;
            this.lbWeightStableTimes.Text = "称重稳定时间:";
            this.lbWeightStableTimes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbZeroStableTimes
            // 
            this.lbZeroStableTimes.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZeroStableTimes.Location = new System.Drawing.Point(4, 115);
            this.lbZeroStableTimes.Name = "lbZeroStableTimes";
            this.lbZeroStableTimes.Size = new System.Drawing.Size(180, 24);
            this.lbZeroStableTimes.TabIndex = 19;
            this.lbZeroStableTimes.Text = "零点稳定时间:";
            this.lbZeroStableTimes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbZeroLower
            // 
            this.lbZeroLower.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZeroLower.Location = new System.Drawing.Point(4, 79);
            this.lbZeroLower.Name = "lbZeroLower";
            this.lbZeroLower.Size = new System.Drawing.Size(180, 24);
            this.lbZeroLower.TabIndex = 20;
            this.lbZeroLower.Text = "零点下限:";
            this.lbZeroLower.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbZeroUpper
            // 
            this.lbZeroUpper.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZeroUpper.Location = new System.Drawing.Point(7, 44);
            this.lbZeroUpper.Name = "lbZeroUpper";
            this.lbZeroUpper.Size = new System.Drawing.Size(180, 24);
            this.lbZeroUpper.TabIndex = 21;
            this.lbZeroUpper.Text = "零点上限:";
            this.lbZeroUpper.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ManualTareCheckBox
            // 
            this.ManualTareCheckBox.AutoSize = true;
            this.ManualTareCheckBox.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ManualTareCheckBox.Location = new System.Drawing.Point(193, 181);
            this.ManualTareCheckBox.Name = "ManualTareCheckBox";
            this.ManualTareCheckBox.Size = new System.Drawing.Size(104, 23);
            this.ManualTareCheckBox.TabIndex = 22;
            this.ManualTareCheckBox.Text = "手工去皮";
            this.ManualTareCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ManualTareCheckBox.UseVisualStyleBackColor = true;
            // 
            // UCManualScaleConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblZeroLowerUnit);
            this.Controls.Add(this.lblZeroUpperUnit);
            this.Controls.Add(this.tbWeightStableTimes);
            this.Controls.Add(this.tbZeroStableTimes);
            this.Controls.Add(this.tbZeroLowerlimit);
            this.Controls.Add(this.tbZeroUpperlimit);
            this.Controls.Add(this.lbWeightStableTimes);
            this.Controls.Add(this.lbZeroStableTimes);
            this.Controls.Add(this.lbZeroLower);
            this.Controls.Add(this.lbZeroUpper);
            this.Controls.Add(this.ManualTareCheckBox);
            this.Name = "UCManualScaleConfig";
            this.Size = new System.Drawing.Size(383, 340);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UCManualScaleConfig_MouseDown);
            this.cms.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cms;
        private System.Windows.Forms.ToolStripMenuItem tsmiSave;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblZeroLowerUnit;
        private System.Windows.Forms.Label lblZeroUpperUnit;
        private System.Windows.Forms.TextBox tbWeightStableTimes;
        private System.Windows.Forms.TextBox tbZeroStableTimes;
        private System.Windows.Forms.TextBox tbZeroLowerlimit;
        private System.Windows.Forms.TextBox tbZeroUpperlimit;
        private System.Windows.Forms.Label lbWeightStableTimes;
        private System.Windows.Forms.Label lbZeroStableTimes;
        private System.Windows.Forms.Label lbZeroLower;
        private System.Windows.Forms.Label lbZeroUpper;
        private System.Windows.Forms.CheckBox ManualTareCheckBox;
    }
}
