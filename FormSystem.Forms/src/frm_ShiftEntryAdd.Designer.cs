namespace FormSystem.Forms
{
    partial class frm_ShiftEntryAdd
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbGroups = new System.Windows.Forms.ComboBox();
            this.lblGroups = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.txtShiftName = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.lblShiftName = new System.Windows.Forms.Label();
            this.txtShiftNo = new System.Windows.Forms.TextBox();
            this.lblShiftNo = new System.Windows.Forms.Label();
            this.chkIsMorrow = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbGroups
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cmbGroups, 4);
            this.cmbGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGroups.FormattingEnabled = true;
            this.cmbGroups.Location = new System.Drawing.Point(148, 176);
            this.cmbGroups.Name = "cmbGroups";
            this.cmbGroups.Size = new System.Drawing.Size(254, 20);
            this.cmbGroups.TabIndex = 4;
            // 
            // lblGroups
            // 
            this.lblGroups.AutoSize = true;
            this.lblGroups.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblGroups.Location = new System.Drawing.Point(89, 173);
            this.lblGroups.Name = "lblGroups";
            this.lblGroups.Size = new System.Drawing.Size(53, 26);
            this.lblGroups.TabIndex = 21;
            this.lblGroups.Text = "组别编号";
            this.lblGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(293, 131);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 27);
            this.label1.TabIndex = 19;
            this.label1.Text = "~";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.CustomFormat = "HH:mm";
            this.dtpEndTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEndTime.Location = new System.Drawing.Point(317, 134);
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            this.dtpEndTime.Size = new System.Drawing.Size(85, 21);
            this.dtpEndTime.TabIndex = 3;
            this.dtpEndTime.Value = new System.DateTime(2017, 2, 17, 11, 23, 0, 0);
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.CustomFormat = "HH:mm";
            this.dtpStartTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStartTime.Location = new System.Drawing.Point(202, 134);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(85, 21);
            this.dtpStartTime.TabIndex = 2;
            this.dtpStartTime.Value = new System.DateTime(2017, 2, 17, 11, 23, 0, 0);
            // 
            // txtShiftName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtShiftName, 4);
            this.txtShiftName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtShiftName.Location = new System.Drawing.Point(148, 92);
            this.txtShiftName.MaxLength = 20;
            this.txtShiftName.Name = "txtShiftName";
            this.txtShiftName.Size = new System.Drawing.Size(254, 21);
            this.txtShiftName.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = true;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnClose.Location = new System.Drawing.Point(317, 217);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 28);
            this.btnClose.TabIndex = 13;
            this.btnClose.TabStop = false;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = true;
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSave.Location = new System.Drawing.Point(67, 217);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 28);
            this.btnSave.TabIndex = 12;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblStartTime
            // 
            this.lblStartTime.AutoSize = true;
            this.lblStartTime.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblStartTime.Location = new System.Drawing.Point(89, 131);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(53, 27);
            this.lblStartTime.TabIndex = 8;
            this.lblStartTime.Text = "班次时间";
            this.lblStartTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblShiftName
            // 
            this.lblShiftName.AutoSize = true;
            this.lblShiftName.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblShiftName.Location = new System.Drawing.Point(89, 89);
            this.lblShiftName.Name = "lblShiftName";
            this.lblShiftName.Size = new System.Drawing.Size(53, 27);
            this.lblShiftName.TabIndex = 6;
            this.lblShiftName.Text = "班次名称";
            this.lblShiftName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtShiftNo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtShiftNo, 4);
            this.txtShiftNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtShiftNo.Enabled = false;
            this.txtShiftNo.Location = new System.Drawing.Point(148, 50);
            this.txtShiftNo.Name = "txtShiftNo";
            this.txtShiftNo.ReadOnly = true;
            this.txtShiftNo.Size = new System.Drawing.Size(254, 21);
            this.txtShiftNo.TabIndex = 10;
            this.txtShiftNo.TabStop = false;
            // 
            // lblShiftNo
            // 
            this.lblShiftNo.AutoSize = true;
            this.lblShiftNo.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblShiftNo.Location = new System.Drawing.Point(89, 47);
            this.lblShiftNo.Name = "lblShiftNo";
            this.lblShiftNo.Size = new System.Drawing.Size(53, 27);
            this.lblShiftNo.TabIndex = 4;
            this.lblShiftNo.Text = "班别编号";
            this.lblShiftNo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkIsMorrow
            // 
            this.chkIsMorrow.AutoSize = true;
            this.chkIsMorrow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkIsMorrow.Location = new System.Drawing.Point(148, 134);
            this.chkIsMorrow.Name = "chkIsMorrow";
            this.chkIsMorrow.Size = new System.Drawing.Size(48, 21);
            this.chkIsMorrow.TabIndex = 22;
            this.chkIsMorrow.Text = "次日";
            this.chkIsMorrow.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.Controls.Add(this.lblShiftNo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 5, 9);
            this.tableLayoutPanel1.Controls.Add(this.dtpEndTime, 5, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.label1, 4, 5);
            this.tableLayoutPanel1.Controls.Add(this.dtpStartTime, 3, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblShiftName, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.chkIsMorrow, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblStartTime, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.cmbGroups, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblGroups, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.txtShiftName, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtShiftNo, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 25);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 11;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(444, 298);
            this.tableLayoutPanel1.TabIndex = 23;
            // 
            // frm_ShiftEntryAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 323);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "frm_ShiftEntryAdd";
            this.ShowIcon = false;
            this.Text = "新增班别明细";
            this.Load += new System.EventHandler(this.frm_ShiftEntryAdd_Load);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtShiftNo;
        private System.Windows.Forms.Label lblShiftNo;
        private System.Windows.Forms.Label lblShiftName;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox txtShiftName;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblGroups;
        private System.Windows.Forms.ComboBox cmbGroups;
        private System.Windows.Forms.CheckBox chkIsMorrow;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
